/*
 * Reports the current activity's display size in density-independent units, tagged as Android, for
 * the shared screen-size service.
 */
using Android.Util;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Services.ScreenSize;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.ScreenSizeImplementor))]

namespace TORMETO.Droid.Services
{
    public class ScreenSizeImplementor : IScreenSize
    {
        /// <summary>
        /// Returns sizes in density-independent units, e.g. 1080 px at density 3.0 gives 360.
        /// </summary>
        public ScreenSize GetScreenSize()
        {
            var metrics = new DisplayMetrics();
            // GetMetrics fills the new DisplayMetrics in place from the current activity's default
            // display.
            CrossCurrentActivity.Current.Activity.WindowManager.DefaultDisplay.GetMetrics(metrics);

            // Density is a float, so the division keeps fractions, e.g. 2340 px at density 2.75
            // gives about 850.9.
            var height = metrics.HeightPixels / metrics.Density;

            return new ScreenSize(metrics.WidthPixels / metrics.Density, height, PlatformEnum.Android);
        }
    }
}
