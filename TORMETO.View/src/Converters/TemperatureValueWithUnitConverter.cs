/*
 * Appends the unit text for the stored preferred temperature unit to a temperature that is already
 * formatted as a string.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Util;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// convert temperature value into temperature value with unit string
    /// </summary>
    public class TemperatureValueWithUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = string.Empty;

            // Only string input is handled; a boxed number or null returns an empty string.
            var str = value as string;
            if (str != null)
            {
                // The preference is read from PersistenceManager.Instance on every conversion, so
                // the suffix matches the setting at the moment the binding converts.
                converted = str + TemperatureHelper.TemperatureUnit(PersistenceManager.Instance.PreferedTemperatureUnit, false);
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
