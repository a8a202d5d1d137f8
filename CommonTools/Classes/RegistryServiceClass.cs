/*
 * Reads single values from one registry key. Its path is built once in the constructor, and the
 * key is opened anew, read-only, on each read.
 */
using System.IO;
using Microsoft.Win32;

namespace CommonTools.Classes
{
    /// <summary>
    /// Reads values of one registry key, rootKey\topKey\subKey, or rootKey\topKey\Wow6432Node\subKey for 32-bit entries
    /// </summary>
    public class RegistryServiceClass
    {
        private readonly RegistryKey rootKey;
        private readonly string keyPath;

        public RegistryServiceClass(bool wow6432Node, RegistryKey rootKey, string topKey, string subKey)
        {
            this.rootKey = rootKey;
            this.keyPath = wow6432Node ? Path.Combine(topKey, "Wow6432Node", subKey) : Path.Combine(topKey, subKey);
            // Path.Combine may join with a slash on other platforms, and the registry needs
            // backslashes.
            this.keyPath = this.keyPath.Replace('/', '\\');
        }

        public object GetRegistryValue(string name)
        {
            using (var key = this.rootKey.OpenSubKey(this.keyPath))
            {
                // A missing key or value gives null instead of an exception.
                return key == null ? null : key.GetValue(name);
            }
        }
    }
}
