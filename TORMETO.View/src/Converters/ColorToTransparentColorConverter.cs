/*
 * Returns the bound Forms Color with its alpha replaced by Alpha read as a percentage; non-Color
 * values pass through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class ColorToTransparentColorConverter : IValueConverter
    {
        /// <summary>
        /// Percentage from 0 to 100; the default 75 gives alpha 0.75, and a value outside that
        /// range leaves the color untouched.
        /// </summary>
        public double Alpha { get; set; } = 75;


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			object returnValue = value;

			if (value is Color)
			{
				Color colorValue = (Color)value;

				if (Alpha >= 0 && Alpha <= 100)
				{
                    returnValue = new Color(colorValue.R, colorValue.G, colorValue.B, Alpha / 100);
                }
			}

			return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
