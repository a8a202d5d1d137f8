/*
 * Checks and sets the autostart entry of the service controller and reads the configured
 * undock-by-button behavior. Reads go straight to the local machine's registry, while the
 * autostart write is sent over remoting to an object in the Windows service.
 */
using CommonTools.Classes;
using Microsoft.Win32;

namespace GarriVel.GraphicsAmplifier.Domain.Classes.Helpers
{
    /// <summary>
    /// Registry settings of the Graphics Amplifier; the machine-wide writes go through the Windows service
    /// </summary>
    public class GraphicsAmplifierRegistryHelper
    {
        internal const string WindowsLaunchKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        internal const string WindowsLaunchName = "GraphicsAmplifierServiceController";

        public bool IsGraphicsAmplifierWindowsLaunchSetup()
        {
            return new RegistryServiceClass(false, Registry.LocalMachine, "SOFTWARE", @"Microsoft\Windows\CurrentVersion\Run").GetRegistryValue(WindowsLaunchName) != null;
        }

        public void SetupGraphicsAmplifierWindowsLaunch(string commandLine)
        {
            GraphicsAmplifierRemoting.Connect<GraphicsAmplifierUACRegistryHelper>("GraphicsAmplifierUACRegistryHelper_Echo_SERVER").SetupGraphicsAmplifierWindowsLaunch(commandLine);
        }

        public string GetUndockByButtonEvent()
        {
            // Null when the value is missing or isn't a string.
            return new RegistryServiceClass(false, Registry.LocalMachine, "Software", @"Cyberel\GraphicsAmplifier").GetRegistryValue("UndockByButtonEvent") as string;
        }
    }
}
