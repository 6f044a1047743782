/*
 * Maps an AutoModeEnum to a theme-resolved image name: Disabled, or a value that is not an
 * AutoModeEnum, gives an empty string, Off gives the manual icon key and every other mode gives
 * the full icon key, each resolved through ImageThemeManager.
 */
using System;
using System.Globalization;
using TORMETO.View.Services.Managers;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class AutoModeToImageConverter : IValueConverter
	{
		const string AUTO_MANUAL = "ic_device_auto_manual";
		const string AUTO_FULL = "ic_device_auto_full";

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string image = string.Empty;
			if (value is AutoModeEnum)
			{
				AutoModeEnum autoMode = (AutoModeEnum)value;

				if (autoMode != AutoModeEnum.Disabled)
				{
					image = ImageThemeManager.Instance.GetThemeImageFromResourceKey(autoMode == AutoModeEnum.Off ? AUTO_MANUAL : AUTO_FULL);
				}
			}

			return image;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
