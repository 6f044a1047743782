/*
 * Turns a percentage into a full-width rectangle whose height shrinks as the percentage grows.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class PercentDoubleToLayoutBoundsConverter : IValueConverter
    {
        #region IValueConverter implementation
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input that is not a double keeps this full rectangle, with height 1.
            var converted = new Rectangle(0, 0, 1, 1);

            if (value is double)
            {
                double doubleValue = (double)value;

                // Height is the remaining fraction: 25 gives 0.75 and 100 gives 0. Values above
                // 100 give a negative height.
                converted.Height = ((100 - doubleValue) / 100);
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
