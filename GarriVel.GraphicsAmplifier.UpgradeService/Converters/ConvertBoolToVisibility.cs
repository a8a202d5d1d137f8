using System;
using System.Windows;
using System.Windows.Data;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Converters
{
    /// <summary>
    /// Provides a generic mechanism to convert bool to visibility
    /// </summary>
    public class ConvertBoolToVisibility : IValueConverter
    {
        /// <summary>
        /// Provides convert mechanism
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool val;
            if (value is string)
            {
                val = bool.Parse((string)value);
            }
            else if (value is bool)
            {
                val = (bool)value;
            }
            else
            {
                return Visibility.Collapsed;
            }

            if (val)
            {
                return Visibility.Visible;
            }
            else if ((string)parameter == "Hidden")
            {
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Provides the convert back mechanism - Not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not supported");
        }       
    }
}
