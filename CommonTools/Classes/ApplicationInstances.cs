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
            return Process.GetProcesses().Any(process => process.Id != currentProcessId && (process.ProcessName == applicationName || runsAssembly(process.Id, applicationName)));
        }

        /// <summary>
        /// Under Mono a program runs in a process of the runtime, whose command line names the runtime, then the program's assembly
        /// </summary>
        private static bool runsAssembly(int processId, string applicationName)
        {
            try
            {
                string[] arguments = File.ReadAllText(Path.Combine("/proc", processId.ToString(), "cmdline")).Split('\0');
                string assembly = arguments.Skip(1).FirstOrDefault(argument => !argument.StartsWith("-"));
                return Path.GetFileName(arguments[0]).StartsWith("mono") && Path.GetFileNameWithoutExtension(assembly) == applicationName;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
