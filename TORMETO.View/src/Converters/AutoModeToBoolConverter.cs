/*
 * Yields true only when the bound AutoModeEnum equals the AutoModeEnum passed as converter
 * parameter; a null or differently typed value or parameter yields false, and ConvertBack throws.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class AutoModeToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool isTrueValue = false;

			if (value is AutoModeEnum)
			{
				AutoModeEnum autoModeEnumValue = (AutoModeEnum)value;

				if (parameter is AutoModeEnum)
				{
					AutoModeEnum autoModeEnumAskingParameter = (AutoModeEnum)parameter;

					// Example: value Off with parameter Off gives true.
					isTrueValue = autoModeEnumValue == autoModeEnumAskingParameter;
				}
			}

			return isTrueValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
