// Stand-in for the Graphics Amplifier's BIOS and its hotkey/button hardware, which can't run here.
// It is not the device: it keeps the dock state in a small text file of Name=Value lines, at the path
// of the setting GraphicsAmplifierDeviceStateFile (relative to the temp folder), so that the product's code runs.
// Flags (0 or 1): Connected, Present, CardTypeSupported, SurpriseRemoval, UndockRequest; MState: a number;
// Input: the next raw input event (Connected, HotKeyUndock, ButtonUndock, SurpriseRemoval); ReadyToUndock: set by the BIOS call.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Stubs
{
    public static class GraphicsAmplifierDevice
    {
        private static readonly string[] dockingReportFlags = { "Connected", "Present", "CardTypeSupported", "SurpriseRemoval", "UndockRequest" };

        private static readonly object sync = new object();

        public static string StateFile
        {
            get
            {
                return Path.Combine(Path.GetTempPath(), ConfigurationManager.AppSettings["GraphicsAmplifierDeviceStateFile"] ?? "GraphicsAmplifierDevice.state");
            }
        }

        /// <summary>
        /// Docking report: bit n is set when the n-th flag is 1
        /// </summary>
        public static int ReadDockingReport()
        {
            var state = readState();
            int report = 0;
            for (int bit = 0; bit < dockingReportFlags.Length; bit++)
            {
                string value;
                if (state.TryGetValue(dockingReportFlags[bit], out value) && value == "1")
                {
                    report |= 1 << bit;
                }
            }

            return report;
        }

        public static int ReadMState()
        {
            string value;
            int mState;
            return readState().TryGetValue("MState", out value) && int.TryParse(value, out mState) ? mState : 0;
        }

        public static void ReadyToUndock()
        {
            writeValue("ReadyToUndock", "1");
        }

        public static bool RegisterRawInput(IntPtr windowHandle)
        {
            return windowHandle != IntPtr.Zero;
        }

        /// <summary>
        /// Takes the pending raw input event, or null
        /// </summary>
        public static string ReadRawInput(IntPtr rawInputHandle)
        {
            lock (sync)
            {
                string value;
                readState().TryGetValue("Input", out value);
                writeValue("Input", string.Empty);
                return string.IsNullOrEmpty(value) ? null : value;
            }
        }

        private static Dictionary<string, string> readState()
        {
            lock (sync)
            {
                if (!File.Exists(StateFile))
                {
                    return new Dictionary<string, string>();
                }

                return File.ReadAllLines(StateFile)
                    .Select(line => line.Split(new[] { '=' }, 2))
                    .Where(parts => parts.Length == 2)
                    .GroupBy(parts => parts[0].Trim())
                    .ToDictionary(group => group.Key, group => group.Last()[1].Trim());
            }
        }

        private static void writeValue(string name, string value)
        {
            lock (sync)
            {
                var state = readState();
                state[name] = value;
                File.WriteAllLines(StateFile, state.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }
}
