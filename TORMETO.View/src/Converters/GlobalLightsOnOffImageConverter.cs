/*
 * Returns true when a lights setpoint and the requested on/off state in the parameter agree. A
 * setpoint at or below zero matches false and a positive setpoint matches true; for example,
 * setpoint 0 with false gives true, and setpoint 40 with false gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class GlobalLightsOnOffImageConverter : IValueConverter
    {
        #region IValueConverter implementation
        public virtual object Convert(object setpoint, System.Type targetType, object isOnRequested, System.Globalization.CultureInfo culture)
        {
            var converted = false;

            // Both arguments are unboxed directly, so input that is not a boxed double and bool
            // throws instead of returning false.
            if ((double)setpoint <= 0 && !(bool)isOnRequested)
            {
                converted = true;
            }
            else if ((double)setpoint > 0 && (bool)isOnRequested)
            {
                converted = true;
            }
            return converted;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
