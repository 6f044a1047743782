/*
 * Appends the converter parameter to the bound value's text; for example, value 5 with parameter "
 * min" gives "5 min".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class StringConcatEndConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueString = value?.ToString();
            string parameterString = parameter?.ToString();
            // A null on either side adds nothing, since string concatenation treats null as empty,
            // so two nulls give an empty string.
            return valueString + parameterString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
