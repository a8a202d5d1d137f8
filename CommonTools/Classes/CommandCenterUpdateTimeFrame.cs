/*
 * Stores in the current user's registry how many days lie between update checks and when the last
 * check happened. Reads go through RegistryServiceClass, which gives null for a missing key or
 * value, so each getter falls back to a default. Writes create the key first when it is absent.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace CommonTools.Classes
{
    public interface IDaysToNotifyUpdatesReader
    {
        int GetNotificationDays();

        DateTime GetLastCheckDate();
    }

    public interface IDaysToNotifyUpdatesSetter
    {
        void SetNotificationDays(int days);

        void SetLastCheckDate(DateTime date);
    }

    /// <summary>
    /// Days between update checks and the last check's date, kept under HKCU\Software\Cyberel\GraphicsAmplifier
    /// </summary>
    public class CommandCenterUpdateTimeFrame : IDaysToNotifyUpdatesReader, IDaysToNotifyUpdatesSetter
    {
        private const string KeyPath = @"Software\Cyberel\GraphicsAmplifier";
        private const string NotificationDaysName = "DaysToNotifyUpdates";
        private const string LastCheckDateName = "LastUpdateCheckDate";
        private const int DefaultNotificationDays = 31;

        public int GetNotificationDays()
        {
            var value = readValue(NotificationDaysName);
            // A missing value, or one stored with a kind other than DWORD, gives 31 days.
            return value is int ? (int)value : DefaultNotificationDays;
        }

        public DateTime GetLastCheckDate()
        {
            var value = readValue(LastCheckDateName) as string;
            DateTime date;
            // The round-trip format written by SetLastCheckDate parses back with its DateTimeKind;
            // a missing or unreadable value gives DateTime.MinValue.
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date) ? date : DateTime.MinValue;
        }

        public void SetNotificationDays(int days)
        {
            setValue(NotificationDaysName, days, RegistryValueKind.DWord);
        }

        public void SetLastCheckDate(DateTime date)
        {
            setValue(LastCheckDateName, date.ToString("o", CultureInfo.InvariantCulture), RegistryValueKind.String);
        }

        private static object readValue(string name)
        {
            return new RegistryServiceClass(false, Registry.CurrentUser, "Software", @"Cyberel\GraphicsAmplifier").GetRegistryValue(name);
        }

        private static void setValue(string name, object value, RegistryValueKind kind)
        {
            // CreateSubKey opens the key or creates it, so the first write also works on a fresh
            // profile.
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, value, kind);
            }
        }
    }
}
