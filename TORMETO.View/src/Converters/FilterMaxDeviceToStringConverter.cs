/*
 * Shows a device-count filter value as text, where 0, null or a non-int value is replaced by a
 * localized default string looked up through LocalizationManager.
 */
using System;
using System.Globalization;
using TORMETO.View.Services.Managers;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class FilterMaxDeviceToStringConverter : IValueConverter
	{
		#region IValueConverter implementation

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string returnValue;

			// For example 5 gives "5", while 0 takes the localized default.
			if (value is int intValue && intValue != 0)
			{
				returnValue = intValue.ToString();
			} 
			else
			{
				returnValue = LocalizationManager.Instance.Localize("accesspoint_list_filter_maxdevices_default_string");
			}

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
