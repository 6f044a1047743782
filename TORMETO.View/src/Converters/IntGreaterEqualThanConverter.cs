using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class IntGreaterEqualThanConverter : IValueConverter
    {
        #region IValueConverter implementation
        /// <summary>
        /// convert integer to bool if comparing first int parameter to the converted int is included, e.g. 
        /// value > int converted parameter or value = converted int parameter, return true, false otherwise
        /// </summary>
        /// <param name="value">int to convert</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"> int parameter</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool converted = false;

            // Both checks need boxed ints, so a string parameter from markup fails the test and
            // gives false rather than throwing. Example: value 3, parameter 3 gives true.
            if (value is int)
            {
                int val = (int)value;

                if (parameter is int)
                {
                    int param = (int)parameter;
                    converted = (val >= param);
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
