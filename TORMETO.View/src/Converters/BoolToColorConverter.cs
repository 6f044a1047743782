using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// Maps a bool to one of two colours set in XAML. Both default to the default Color when not
    /// set.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the color to show when true.
        /// </summary>
        /// <value>The color of the true.</value>
        public Color TrueColor { get; set; }

        /// <summary>
        /// Gets or sets the color to show when false.
        /// </summary>
        /// <value>The color of the false.</value>
        public Color FalseColor { get; set; }

        /// <summary>
        /// Converts the bound bool value to the true or false color.
        /// </summary>
        /// <returns>The color matching the value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is cast directly, so null or a non-bool throws instead of falling back to
            // FalseColor.
            return (bool)value ? TrueColor : FalseColor;
        }

        /// <summary>
        /// Converts back a color to bool (not used, always throws <seealso cref="NotImplementedException"/>).
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
