/*
 * Converts a preference-modification enum value into one of five string keys held in settable
 * properties, for use in a Xamarin.Forms binding. The keys are set on the converter instance
 * before it converts, and each conversion just reads the property for the matching case. The
 * conversion runs one way only.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class PreferenceModificationEnumToImageConverter : IValueConverter
    {
        #region Properties
        /// <summary>
        /// Read at every conversion, so a key changed after binding affects only later conversions.
        /// </summary>
        public string LightIntensityImageKey { get; set; }
        public string TemperatureSetpointImageKey { get; set; }
        public string FanSpeedImageKey { get; set; }
        public string BlindLevelImageKey { get; set; }
        public string BlindRotationImageKey { get; set; }
        #endregion

        #region IValueConverter implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unmatched enum members and non-enum values yield an empty string, as does a key
            // property left unset (null).
            var converted = string.Empty;

            // The type test needs a boxed enum: a boxed int with the same numeric value, or null,
            // fails it and falls through to the empty string.
            if (value is PreferenceModificationEnum)
            {
                switch (((PreferenceModificationEnum)value))
                {
                    case PreferenceModificationEnum.LightIntensity:
                        converted = this.LightIntensityImageKey;
                        break;
                    // Absolute and relative setpoints deliberately share a single image key.
                    case PreferenceModificationEnum.TemperatureSetpoint:
                    case PreferenceModificationEnum.TemperatureSetpointRelative:
                        converted = this.TemperatureSetpointImageKey;
                        break;
                    case PreferenceModificationEnum.FanSpeed:
                        converted = this.FanSpeedImageKey;
                        break;
                    case PreferenceModificationEnum.BlindLevel:
                        converted = this.BlindLevelImageKey;
                        break;
                    case PreferenceModificationEnum.BlindRotation:
                        converted = this.BlindRotationImageKey;
                        break;
                }
            }

            return converted;
        }

        /// <summary>
        /// Any binding that writes back from target to source throws here, so bindings using this
        /// converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
