/*
 * Turns an AutoConnectionEnum binding value into a bool that is true only when it equals the
 * AutoConnectionEnum given as the converter parameter, so each option of a selector can show
 * whether it is the current one; ConvertBack throws.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	/// <summary>
	/// Auto connection mode to bool converter.
	/// </summary>
	class AutoConnectionModeToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Stays false when the value or the parameter is null or is not an AutoConnectionEnum.
			bool isTrueValue = false;

			if (value is AutoConnectionEnum)
			{
				AutoConnectionEnum autoConnectionEnumValue = (AutoConnectionEnum)value;

				if (parameter is AutoConnectionEnum)
				{
					AutoConnectionEnum autoConnectionEnumAskingParameter = (AutoConnectionEnum)parameter;

					isTrueValue = autoConnectionEnumValue == autoConnectionEnumAskingParameter;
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
