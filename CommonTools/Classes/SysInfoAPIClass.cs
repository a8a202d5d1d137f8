/*
 * Reports the machine's model, read from the BIOS product name in the registry, and whether the
 * operating system is 32-bit or 64-bit.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace CommonTools.Classes
{
    public static class SysInfoAPIClass
    {
        public static string PCModel
        {
            get
            {
                // Never null: an unknown model becomes an empty string.
                return ReadPCModel() ?? string.Empty;
            }
        }

        public static ProcessorArchitecture Platform
        {
            get
            {
                // Follows the operating system, not the process, so a 32-bit process on 64-bit
                // Windows still gets Amd64.
                return Environment.Is64BitOperatingSystem ? ProcessorArchitecture.Amd64 : ProcessorArchitecture.X86;
            }
        }

        /// <summary>
        /// The system's product name as the BIOS reports it, or null when unknown
        /// </summary>
        public static string ReadPCModel()
        {
            var registryServiceClass = new RegistryServiceClass(false, Registry.LocalMachine, "HARDWARE", @"DESCRIPTION\System\BIOS");
            var model = registryServiceClass.GetRegistryValue("SystemProductName") as string;
            return string.IsNullOrWhiteSpace(model) ? null : model.Trim();
        }
    }
}
