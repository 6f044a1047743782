/*
 * Formats a double as a whole-number percentage label, falling back to "0 %" for null or
 * non-double input.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class DoubleToPercentageStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string doubleToPercentageStringResult = "0 %";

			if (value is double doubleValue)
			{
				// Convert.ToInt32 rounds half to even, so 42.5 shows "42 %" and 43.5 shows "44 %";
				// values beyond the int range throw.
				doubleToPercentageStringResult = string.Format("{0} %", System.Convert.ToInt32(doubleValue));
			}

			return doubleToPercentageStringResult;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
