/*
 * Converts a Xamarin.Forms color to a packed ARGB integer through its Android color.
 */
using Xamarin.Forms.Platform.Android;
using FormsColor = Xamarin.Forms.Color;

namespace TORMETO.Droid.Extensions
{
    public static class ColorExtensions
    {
        public static int ColorToArgb(this FormsColor color)
        {
            return color.ToAndroid().ToArgb();
        }
    }
}
