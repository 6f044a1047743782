/*
 * Returns true only when the bound value and the converter parameter are both HVACModeEnum values
 * and are equal. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class HVACModeToBoolConverter : IValueConverter
    {
        #region IValueConverter implementation
        public object Convert(object hvacMode, System.Type targetType, object HVACModeRequested, System.Globalization.CultureInfo culture)
        {
            bool converted = false;

            // The type tests make a null or mismatched value or parameter, such as a parameter
            // written as plain text, yield false instead of throwing.
            if (hvacMode is HVACModeEnum)
            {
                HVACModeEnum currentHVACMode = (HVACModeEnum)hvacMode;

                if (HVACModeRequested is HVACModeEnum)
                {
                    HVACModeEnum requestedHVACMode = (HVACModeEnum)HVACModeRequested;
                    converted = (currentHVACMode == requestedHVACMode);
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
