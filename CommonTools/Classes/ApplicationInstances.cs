using System.Diagnostics;
using System.Linq;

namespace CommonTools.Classes
{
    public static class ApplicationInstances
    {
        /// <summary>
        /// Whether another process than the current one runs under the given name
        /// </summary>
        public static bool IsApplicationInstanceRunning(string applicationName)
        {
            int currentProcessId = Process.GetCurrentProcess().Id;
            return Process.GetProcessesByName(applicationName).Any(process => process.Id != currentProcessId);
        }
    }
}
