/*
 * Reads the Windows power status through the kernel32 GetSystemPowerStatus call and reports
 * whether the machine is running on AC power.
 */
namespace GarriVel.GraphicsAmplifier.ServiceController.Classes
{
    using System.Runtime.InteropServices;

    public class SystemPowerHelper
    {
        private enum ACLineStatus : byte
        {
            Offline = 0,
            Online = 1,
            Unknown = 255
        }

        private enum BatteryFlag : byte
        {
            High = 1,
            Low = 2,
            Critical = 4,
            Charging = 8,
            NoSystemBattery = 128,
            Unknown = 255
        }

        /// <summary>
        /// Field order and sizes mirror the native SYSTEM_POWER_STATUS layout, four bytes followed
        /// by two 32-bit ints; reordering them breaks marshalling.
        /// </summary>
        private struct SystemPowerStatus
        {
            public ACLineStatus LineStatus;

            public BatteryFlag BatteryFlag;

            public byte BatteryLifePercent;

            public byte Reserved1;

            public int BatteryLifeTime;

            public int BatteryFullLifeTime;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetSystemPowerStatus(out SystemPowerStatus sps);

        public static bool IsACPowerPluggedIn()
        {
            SystemPowerStatus status;
            GetSystemPowerStatus(out status);
            // Only Online counts as plugged in, so Offline (0) and Unknown (255) both yield false.
            return status.LineStatus == ACLineStatus.Online;
        }
    }
}
