/*
 * Linear map of a 0–100 percentage onto Minimum..Maximum, optionally reversed. Input that is not a
 * double returns Minimum.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// Maps a 0-100% percentage to a given double range
    /// </summary>
    public class PercentageToDoubleDeltaConverter : IValueConverter
    {
        #region Properties
        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public bool Inversed { get; set; }
        #endregion

        #region IValueConverter implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = this.Minimum;

            if (value is double)
            {
                var doubleValue = (double)value;

                if (this.Inversed)
                {
                    // Reversed map. With Minimum 10 and Maximum 30, an input of 25 gives 10 + 75 *
                    // 20 / 100 = 25, and 100 gives Minimum.
                    converted = (doubleValue == 100) ? this.Minimum : this.Minimum + (100 - doubleValue) * (this.Maximum - this.Minimum) / 100;
                }
                else
                {
                    // Direct map. The same range turns 25 into 10 + 25 * 20 / 100 = 15, and 100
                    // returns Maximum exactly. Inputs outside 0–100 extrapolate past the range.
                    converted = (doubleValue == 100) ? this.Maximum : this.Minimum + doubleValue * (this.Maximum - this.Minimum) / 100;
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
