/*
 * Inverse of an equality check: returns true when the bound AutoModeEnum differs from the
 * AutoModeEnum parameter.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class AutoModeToInvertedBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unlike a plain negation, a missing or wrongly typed value or parameter still yields
			// false, not true.
			bool isTrueValue = false;

			if (value is AutoModeEnum)
			{
				AutoModeEnum autoModeEnumValue = (AutoModeEnum)value;

				if (parameter is AutoModeEnum)
				{
					AutoModeEnum autoModeEnumAskingParameter = (AutoModeEnum)parameter;

					isTrueValue = autoModeEnumValue != autoModeEnumAskingParameter;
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
