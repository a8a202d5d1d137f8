/*
 * Maps the values of a multi-binding to a Visibility: Visible only when every value is a Boolean
 * true, Collapsed otherwise.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Converters
{
    /// <summary>
    /// Provides a mechanism to have visibility to a button, awaiting all boolean conditions to be true.
    /// </summary>
    [ValueConversion(typeof(object[]), typeof(Visibility))]
    public class BooleanAndMultiValueToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-Boolean entry, including null, counts as false, so {true, "true"} gives
            // Collapsed; an empty array keeps the seed true and yields Visible.
            var result = values.Aggregate(true, (current, val) => current && val is Boolean && (Boolean)val);

            if (result)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a binding that writes back gets this exception.
            throw new NotSupportedException();
        }
    }
}
