using System;
using Microsoft.Win32;

namespace GarriVel.GraphicsAmplifier.Domain.Classes.Helpers
{
    /// <summary>
    /// Registry writes that need the rights of the Windows service, which hosts this object
    /// </summary>
    public class GraphicsAmplifierUACRegistryHelper : MarshalByRefObject
    {
        public void SetupGraphicsAmplifierWindowsLaunch(string commandLine)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(GraphicsAmplifierRegistryHelper.WindowsLaunchKey))
            {
                key.SetValue(GraphicsAmplifierRegistryHelper.WindowsLaunchName, commandLine);
            }
        }
    }
}
