/*
 * Returns only the fractional part of a value's text, prefixed by the current UI culture's decimal
 * separator. For example, 21.5 under a culture that uses a dot gives ".5".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class TemperatureDecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = string.Empty;

            if (value != null)
            {
                // split into two strings
                var separator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.ToCharArray();
                // Each character of the separator string splits the text. A value with no
                // separator, such as 21, produces one piece, so the result stays empty.
                var splitted = value.ToString().Split(separator);

                if (splitted.Length > 1)
                {
                    // Only the piece after the first separator is kept.
                    returnValue = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator + splitted[1];
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
