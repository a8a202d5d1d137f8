/*
 * Binding converter that shows a string in upper case using the current culture's rules; a null or
 * non-string value becomes an empty string, and converting back is not supported and returns null.
 */
namespace GarriVel.GraphicsAmplifier.ServiceController.Classes.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    [ValueConversion(typeof(string), typeof(string))]
    internal class ToUpperCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = string.Empty;
            if (value is string)
            {
                str = (string)value;
            }

            return str.ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
