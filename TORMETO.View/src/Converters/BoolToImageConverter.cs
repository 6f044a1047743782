/*
 * Chooses between two image names set as properties in XAML, returning TrueImage only for a boxed
 * true and FalseImage for false, null or any non-bool value; ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class BoolToImageConverter : IValueConverter
	{
        public string TrueImage { get; set; }
        public string FalseImage { get; set; }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string image;

            // The type test comes first so that null or another type never reaches the unboxing
            // cast.
            if (value is bool && (bool)value) {
                image = TrueImage;
            } else {
                image = FalseImage;
            }

            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
