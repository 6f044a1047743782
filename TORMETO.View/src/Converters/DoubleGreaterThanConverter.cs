using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// Converter that validates if when passing a double, if it is greater than a passed double as parameter.
    /// </summary>
    public class DoubleGreaterThanConverter : IValueConverter
    {
        /// <summary>
        /// Double reference that is used to compare against the value.
        /// </summary>
        public double TrueWhenGreaterThan { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool compareResult = false;
            if (value is double doubleValue)
            {
                // Strictly greater, so a value equal to TrueWhenGreaterThan gives false. A boxed
                // int is not a double, so it also gives false.
                compareResult = doubleValue > TrueWhenGreaterThan;
            }

            return compareResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
