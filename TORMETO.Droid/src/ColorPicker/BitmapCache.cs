/*
 * Holds a Canvas, a Bitmap and a float Value as one settable group.
 */
using Android.Graphics;

namespace TORMETO.Droid.ColorPicker
{
    public class BitmapCache
    {
        public Canvas Canvas { get; set; }

        public Bitmap Bitmap { get; set; }

        public float Value { get; set; }
    }
}
