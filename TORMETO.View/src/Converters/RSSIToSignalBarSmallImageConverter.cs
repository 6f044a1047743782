/*
 * Turns an int RSSI reading into the small-image resource string that
 * RssiHelper.GetRssiBarImageSmallResourceString returns for it.
 */
using System;
using System.Globalization;
using TORMETO.View.Utils;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class RSSIToSignalBarSmallImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not an int, null included, gives an empty string, so no image is
            // named.
            var converted = string.Empty;

            if (value is int)
            {
                int intValue = (int)value;
                converted = RssiHelper.GetRssiBarImageSmallResourceString(intValue);
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
