/*
 * Returns true when the bound precision is a double of at least 1.0, and false otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// convert temperature precision to bool if >= 1
    /// </summary>
    public class TemperaturePrecisionToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = false;

            // Only a boxed double passes: 0.5 gives false and 1.0 gives true, while an int 1 or
            // null gives false.
            if (value is double)
            {
                var doubleValue = (double)value;
                converted = (doubleValue >= 1.0);
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
