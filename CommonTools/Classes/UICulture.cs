/*
 * Picks the UI culture from a name stored in the current user's registry, falling back to the
 * installed UI culture of the system.
 */
using System.Globalization;
using Microsoft.Win32;

namespace CommonTools.Classes
{
    public static class UICulture
    {
        /// <summary>
        /// The culture chosen for the product (UICulture under HKCU\Software\Cyberel\GraphicsAmplifier), else the system's
        /// </summary>
        public static CultureInfo Current
        {
            get
            {
                var name = new RegistryServiceClass(false, Registry.CurrentUser, "Software", @"Cyberel\GraphicsAmplifier").GetRegistryValue("UICulture") as string;
                try
                {
                    // A missing or empty name, and a name that .NET doesn't know, both give the
                    // installed UI culture.
                    return string.IsNullOrEmpty(name) ? CultureInfo.InstalledUICulture : CultureInfo.GetCultureInfo(name);
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InstalledUICulture;
                }
            }
        }
    }
}
