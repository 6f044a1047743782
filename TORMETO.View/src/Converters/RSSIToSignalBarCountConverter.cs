/*
 * Turns an int RSSI reading into the number of signal bars that RssiHelper.GetRssiBarCount reports
 * for it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using TORMETO.View.Utils;

namespace TORMETO.View.Converters
{
    public class RSSIToSignalBarCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not an int, null included, yields zero bars.
            var converted = 0;

            if (value is int)
            {
                int intValue = (int)value;
                converted = RssiHelper.GetRssiBarCount(intValue);
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
