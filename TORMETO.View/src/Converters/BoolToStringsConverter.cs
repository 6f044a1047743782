/*
 * Swaps a bool for one of two configurable strings and maps a string back to a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class BoolToStringsConverter : IValueConverter
	{
        public string TrueString { get; set; }
        public string FalseString { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct unboxing cast throws on null or any non-bool value.
            if (!(bool)value)
            {
                return FalseString;
            }

            return TrueString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any string not equal to TrueString, including FalseString and unrelated text,
            // converts back to false; a non-string value makes the cast throw.
            if ((string)value == TrueString)
            {
                return true;
            }

            return false;
        }
    }
}
