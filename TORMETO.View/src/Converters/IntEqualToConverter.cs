/*
 * Compares the bound int with an int converter parameter and returns the result as a bool in both
 * directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class IntEqualToConverter : IValueConverter
    {
        #region IValueConverter implementation
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // These are unboxing casts, so a null, a string parameter or any non-int value throws
            // instead of giving false.
            return (int)value == (int)parameter;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack repeats the same equality test, so it returns a bool, not an int.
            return (int)value == (int)parameter;
        }
        #endregion
    }
}
