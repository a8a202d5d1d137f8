using Microsoft.Win32;

namespace CommonTools.Classes
{
    /// <summary>
    /// Windows holds the SafeBoot\Option key only while the system runs in safe mode
    /// </summary>
    public class SafeModeDetectorClass
    {
        private const string SafeBootOptionKey = @"SYSTEM\CurrentControlSet\Control\SafeBoot\Option";

        public bool IsSystemRunningInSafeMode
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(SafeBootOptionKey))
                {
                    return key != null && key.GetValue("OptionValue") != null;
                }
            }
        }
    }
}
