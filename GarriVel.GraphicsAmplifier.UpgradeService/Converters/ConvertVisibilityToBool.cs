using System;
using System.Windows;
using System.Windows.Data;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Converters
{
    /// <summary>
    /// Provide a generic mechanism to change visibility to be bool
    /// </summary>
    public class ConvertVisibilityToBool : IValueConverter
    {
        /// <summary>
        /// Provide convert mechanism
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {            
            return ((Visibility)value == Visibility.Visible);
        }

        /// <summary>
        /// Provide convert back mechanism - not supported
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
