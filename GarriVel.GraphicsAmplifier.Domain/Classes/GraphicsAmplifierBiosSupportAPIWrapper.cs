using System;
using Stubs;

namespace GarriVel.GraphicsAmplifier.Domain.Classes
{
    /// <summary>
    /// BIOS calls of the Graphics Amplifier, hosted by the Windows service for the programs of the user
    /// </summary>
    public class GraphicsAmplifierBiosSupportAPIWrapper : MarshalByRefObject
    {
        public int ReadDockingReport()
        {
            return GraphicsAmplifierDevice.ReadDockingReport();
        }

        public int ReadMState()
        {
            return GraphicsAmplifierDevice.ReadMState();
        }

        public void ReadyToUndock()
        {
            GraphicsAmplifierDevice.ReadyToUndock();
        }
    }
}
