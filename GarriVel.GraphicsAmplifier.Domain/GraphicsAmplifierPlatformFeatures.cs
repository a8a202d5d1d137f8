/*
 * Classifies a PC model by case-insensitive substring tests, and tells whether the system runs
 * Windows NT version 10 or later.
 */
using System;

namespace GarriVel.GraphicsAmplifier.Domain
{
    /// <summary>
    /// Platform traits read from the PC model string
    /// </summary>
    public static class GraphicsAmplifierPlatformFeatures
    {
        public static bool IsDesktopSystem(string pcModel)
        {
            return contains(pcModel, "Desktop");
        }

        public static bool IsEchoFirstGen(string pcModel)
        {
            // A model with both markers counts only as MLK, never as first generation.
            return contains(pcModel, "Echo") && !contains(pcModel, "MLK");
        }

        public static bool IsEchoMLK(string pcModel)
        {
            return contains(pcModel, "Echo") && contains(pcModel, "MLK");
        }

        public static bool IsEcho13MLK(string pcModel)
        {
            // Any 13 in the name counts, even inside a longer number.
            return IsEchoMLK(pcModel) && contains(pcModel, "13");
        }

        public static bool IsWindows10()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10;
        }

        private static bool contains(string pcModel, string part)
        {
            // A null model matches nothing.
            return pcModel != null && pcModel.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
