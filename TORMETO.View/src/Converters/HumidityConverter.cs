using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// convert humidity value into humidity value with unit string
    /// </summary>
    public class HumidityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value still yields "%" alone, since concatenating null gives an empty string.
            return value?.ToString() + "%";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
