/*
 * Converts the system's information icon into a WPF image source.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CommonTools.Classes
{
    public static class SystemIconLoader
    {
        public static ImageSource Information
        {
            get
            {
                // Each read builds a new bitmap of the whole icon from its handle.
                return Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Information.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }
    }
}
