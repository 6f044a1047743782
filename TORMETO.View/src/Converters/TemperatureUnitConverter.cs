/*
 * Turns a TemperatureUnitEnum into the unit text that TemperatureHelper.TemperatureUnit returns
 * when its second argument is false.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// convert temperature precision value into temperature unit string
    /// </summary>
    public class TemperatureUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = string.Empty;

            // Values that are not a TemperatureUnitEnum, null included, give an empty string.
            if (value is TemperatureUnitEnum)
            {
                var unit = (TemperatureUnitEnum)value;
                converted = TemperatureHelper.TemperatureUnit(unit, false);
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
