/*
 * Converts a System.Drawing.Color into the equivalent Xamarin.Forms Color, returning Transparent
 * for null or any other type.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class DrawingColorToFormsColorConverter : IValueConverter
	{
		#region IValueConverter implementation

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Color colorToReturn = Color.Transparent;

			if(value is System.Drawing.Color)
			{
				var drawingColor = (System.Drawing.Color)value;
				// The byte channels bind to the int overload of FromRgba, which scales 0 to 255
				// into the 0 to 1 range Forms stores.
				colorToReturn = Color.FromRgba(drawingColor.R, drawingColor.G, drawingColor.B, drawingColor.A);
			}

			return colorToReturn;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
