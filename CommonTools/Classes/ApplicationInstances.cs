using System.Diagnostics;
using System.IO;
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
            return Process.GetProcesses().Any(process => process.Id != currentProcessId
                && (process.ProcessName == applicationName || (process.ProcessName.StartsWith("mono") && runsAssembly(process.Id, applicationName))));
        }

        /// <summary>
        /// Under Mono a program runs in a process of the runtime, whose command line names the program's assembly after the runtime's options
        /// </summary>
        private static bool runsAssembly(int processId, string applicationName)
        {
            try
            {
                string assembly = File.ReadAllText(Path.Combine("/proc", processId.ToString(), "cmdline")).Split('\0')
                    .Skip(1).FirstOrDefault(argument => !argument.StartsWith("-"));
                return Path.GetFileNameWithoutExtension(assembly) == applicationName;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
