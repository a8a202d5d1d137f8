/*
 * Entry point that passes a single GraphicsAmplifierWindowsService to ServiceBase.Run, which
 * blocks until the service stops.
 */
using System.ServiceProcess;
using GarriVel.GraphicsAmplifier.WindowsService;
using GarriVel.GraphicsAmplifier.RemotingService;
using System.Configuration.Install;



namespace GarriVel.GraphicsAmplifier.WindowsService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] servicesToRun = new ServiceBase[] { new GraphicsAmplifierWindowsService() };
            ServiceBase.Run(servicesToRun);
        }
    }
}
