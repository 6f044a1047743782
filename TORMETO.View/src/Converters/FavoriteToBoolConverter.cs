/*
 * Returns true only when the bound FavoriteEnum matches the FavoriteEnum given as converter
 * parameter, so a view can react to one specific favorite value; any other case yields false and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class FavoriteToBoolConverter : IValueConverter
	{
		#region IValueConverter implementation

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var isTrueValue = false;

			if (value is FavoriteEnum)
			{
				var favoriteValue = (FavoriteEnum)value;

				if (parameter is FavoriteEnum)
				{
					var favoriteParameter = (FavoriteEnum)parameter;

					isTrueValue = favoriteValue == favoriteParameter;
				}
			}

			return isTrueValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
