/*
 * Unboxes a FavoriteEnum to its underlying int for the control and casts an int back to
 * FavoriteEnum; null or any other type makes either cast throw.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class FavoriteToIntConverter : IValueConverter
	{
		#region IValueConverter implementation

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (int)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (FavoriteEnum)value;
		}

		#endregion
	}
}
