/*
 * Picks the unselected-favorite icon key for FavoriteEnum.None and the selected icon key for any
 * other FavoriteEnum, then resolves that key against the current theme through ImageThemeManager.
 */
using System;
using System.Globalization;
using TORMETO.View.Services.Managers;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class FavoriteToImageConverter : IValueConverter
	{
		const string FAVORITE_NONE_IMAGE = "ic_favorite_unselected";
		const string FAVORITE_FAV_IMAGE = "ic_favorite_selected";

		#region IValueConverter implementation

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var image = string.Empty;

			if (value is FavoriteEnum)
			{
				var favorite = (FavoriteEnum)value;
				image = favorite == FavoriteEnum.None ? FAVORITE_NONE_IMAGE : FAVORITE_FAV_IMAGE;
			}

			// A value that is not a FavoriteEnum still reaches the theme lookup, with an empty
			// key, instead of skipping the call as AutoModeToImageConverter does.
			return ImageThemeManager.Instance.GetThemeImageFromResourceKey(image);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
