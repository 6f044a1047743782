/*
 * Provides one lazily created shared instance that reads the screen size once from the platform
 * IScreenSize service and classifies its width into a small, medium or large form factor.
 * FormFactor reads ScreenSize, so the first call to either one triggers the platform lookup.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Services.ScreenSize;
using Xamarin.Forms;

namespace TORMETO.View.Services.Helpers
{
    public class ScreenSizeHelper
    {
        private static ScreenSizeHelper _instance;
        private static readonly object _syncLock = new object();

        public static ScreenSizeHelper Instance
        {
            get
            {
                // This first check skips the lock on every access after the instance exists.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        // This second check runs inside the lock, so two threads that both passed
                        // the outer check still create only one instance.
                        if (_instance == null)
                        {
                            _instance = new ScreenSizeHelper();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// The private constructor keeps Instance as the only way to get an object.
        /// </summary>
        private ScreenSizeHelper()
        {
        }

        /// <summary>
        /// Iphone X width
        /// </summary>
        private const double IPHONEX_WIDTH = 375;
        /// <summary>
        /// Iphone X height
        /// </summary>
        private const double IPHONEX_HEIGHT = 812;

        /// <summary>
        /// All screen with <= MAX_SMALL_WIDTH are small
        /// </summary>
        private const double MAX_SMALL_WIDTH = 350;
        /// <summary>
        /// All screen with >= MIN_LARGE_WIDTH are large
        /// </summary>
        private const double MIN_LARGE_WIDTH = 400;

        /// <summary>
        /// Current screen size
        /// </summary>
        private ScreenSize _screenSize;
        /// <summary>
        /// Current screen size
        /// </summary>
        public ScreenSize ScreenSize
        {
            get
            {
                // The size is fetched on first access and cached. A null result is not cached, so
                // the lookup runs again on the next read.
                if (_screenSize == null)
                {
                    // This needs an IScreenSize implementation registered with Xamarin.Forms
                    // DependencyService.
                    _screenSize = DependencyService.Get<IScreenSize>().GetScreenSize();
                }

                return _screenSize;
            }
        }

        /// <summary>
        /// Current formfactor
        /// </summary>
        public FormFactorEnum FormFactor
        {
            get
            {
                // Large is tested first. Widths strictly between 350 and 400 are Medium, so 320 is
                // Small, 375 is Medium and 414 is Large.
                if (ScreenSize.Width >= MIN_LARGE_WIDTH)
                {
                    return FormFactorEnum.Large;
                }

                if (ScreenSize.Width <= MAX_SMALL_WIDTH)
                {
                    return FormFactorEnum.Small;
                }

                return FormFactorEnum.Medium;
            }
        }
    }
}
