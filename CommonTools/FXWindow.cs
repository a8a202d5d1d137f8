using System.Windows;

namespace CommonTools
{
    /// <summary>
    /// Base window of the product's dialogs
    /// </summary>
    public class FXWindow : Window
    {
        public FXWindow()
        {
            ShowInTaskbar = false;
            Topmost = true;
        }
    }
}
