/*
 * Maps an int to true only when it equals TrueValue, and maps a bool back to TrueValue or
 * FalseValue.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class IntToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Result of ConvertBack for false or non-bool input; it defaults to 0.
        /// </summary>
        public int FalseValue { get; set; }

        /// <summary>
        /// Only this value converts to true. With the default of 100, both 0 and 99 give false.
        /// </summary>
        public int TrueValue { get; set; } = 100;

        #region IValueConverter implementation
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool converted = false;

            if (value is int)
            {
                int val = (int)value;
                converted = (val == this.TrueValue ? true : false);
            }

            return converted;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool boolValue = false;
            int convertedValue = 0;

            if (value is bool)
            {
                boolValue = (bool)value;
                convertedValue = 1;
            }
            
            // convertedValue is 1 only for bool input, and the second operand is 1 only for true,
            // so the AND is 1 only for a boxed true. True gives 100 by default; false or null
            // gives FalseValue.
            return ((convertedValue & (boolValue ? 1 : 0)) == 1 ? this.TrueValue : this.FalseValue);
        }
        #endregion
    }
}
