/*
 * Maps validation results to configurable message strings and back. Empty maps to EmptyString and
 * Duplicate to DuplicateString; every other result and any non-enum input map to an empty string.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class ValidationToStringConverter : IValueConverter
    {
        #region Properties
        /// <summary>
        /// Both messages default to empty. While the two are equal, ConvertBack can only return
        /// Empty or Valid.
        /// </summary>
        public string EmptyString { get; set; } = string.Empty;
        public string DuplicateString { get; set; } = string.Empty;      
        #endregion

        #region IValueConverter implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = string.Empty;

            if (value is ValidationEnum)
            {
                switch((ValidationEnum)value)
                {
                    case ValidationEnum.Empty:
                        converted = this.EmptyString;
                        break;
                    case ValidationEnum.Duplicate:
                        converted = this.DuplicateString;
                        break;
                    default:
                        // valid case
                        break;
                }
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Strings that match neither message, and input that is not a string, map back to
            // Valid.
            var converted = ValidationEnum.Valid;

            string stringValue = value as string;

            if (stringValue != null)
            {
                // EmptyString is checked first, so when both messages are the same string, a match
                // yields Empty. With the defaults, an empty string converts back to Empty.
                if (stringValue == this.EmptyString)
                {
                    converted = ValidationEnum.Empty;
                }
                else if (stringValue == this.DuplicateString)
                {
                    converted = ValidationEnum.Duplicate;
                }
            }

            return converted;
        }
        #endregion
    }
}
