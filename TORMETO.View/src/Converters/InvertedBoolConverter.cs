using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class InvertedBoolConverter : IValueConverter
	{
		/// <summary>
		/// A non-bool value counts as false, so it gives true.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !(value is bool boolValue && boolValue);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert(value, targetType, parameter, culture);
		}
	}
}
