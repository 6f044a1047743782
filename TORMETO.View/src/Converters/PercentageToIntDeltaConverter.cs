/*
 * Integer version of the linear percentage map onto Minimum..Maximum, with optional reversal.
 * Input that is not an int returns Minimum.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// Maps a 0-100% percentage to a given integer value range
    /// </summary>
    public class PercentageToIntDeltaConverter : IValueConverter
    {
        #region Properties
        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public bool Inversed { get; set; }
        #endregion

        #region IValueConverter implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = this.Minimum;

            if (value is int)
            {
                var intValue = (int)value;

                if (this.Inversed)
                {
                    // Multiplying before dividing keeps precision, but the division truncates.
                    // With Minimum 0 and Maximum 255, 33 reversed gives 67 * 255 / 100 = 170, down
                    // from 170.85.
                    converted = (intValue == 100) ? this.Minimum : this.Minimum + (100 - intValue) * (this.Maximum - this.Minimum) / 100;
                }
                else
                {
                    // Direct map: 33 gives 33 * 255 / 100 = 84, down from 84.15, and 100 returns
                    // Maximum exactly. Negative intermediate results truncate toward zero.
                    converted = (intValue == 100) ? this.Maximum : this.Minimum + intValue * (this.Maximum - this.Minimum) / 100;
                }
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
