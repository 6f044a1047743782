/*
 * Yields true when the bound double is at or below the double converter parameter, so 20 against
 * 50 gives true; a null value, or a parameter that is not a double, such as a plain XAML string,
 * gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class GlobalBlindsLevelToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var returnValue = false;

			if(value is double v1)
            {
                if (parameter is double v2)
                {
                    returnValue = v1 <= v2;
                }
            }

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
