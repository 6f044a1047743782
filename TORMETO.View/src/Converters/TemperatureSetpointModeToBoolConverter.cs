/*
 * Returns true only when the bound setpoint mode and the converter parameter are both
 * TemperatureSetpointModeEnum values and are equal. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class TemperatureSetpointModeToBoolConverter : IValueConverter
    {
        #region IValueConverter implementation
        public object Convert(object temperatureSetpointMode, System.Type targetType, object temperatureSetpointModeRequested, System.Globalization.CultureInfo culture)
        {
            bool converted = false;

            // The type tests let null or other types, such as a parameter written as plain text,
            // fall through to false without throwing.
            if (temperatureSetpointMode is TemperatureSetpointModeEnum)
            {
                TemperatureSetpointModeEnum currentTemperatureSetpointMode = (TemperatureSetpointModeEnum)temperatureSetpointMode;

                if (temperatureSetpointModeRequested is TemperatureSetpointModeEnum)
                {
                    TemperatureSetpointModeEnum requestedTemperatureSetpointMode = (TemperatureSetpointModeEnum)temperatureSetpointModeRequested;
                    // The same member given as both value and parameter yields true; any two
                    // different members yield false.
                    converted = (currentTemperatureSetpointMode == requestedTemperatureSetpointMode);
                }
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
