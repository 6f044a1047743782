/*
 * Maps an image resource key to its dark variant when the user prefers the dark theme and that
 * variant exists, and otherwise returns the key unchanged. The singleton fetches the platform
 * IResourceLocator once, when it is constructed, from the dependency service.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using Xamarin.Forms;

namespace TORMETO.View.Services.Managers
{
    public class ImageThemeManager
    {
        private static readonly object _syncLock = new object();

        private static ImageThemeManager _instance;
        public static ImageThemeManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ImageThemeManager();
                        }
                    }
                }
                return _instance;
            }
        }

        public const string DARK_THEME_SUFFIX = "_dark";

        private ImageThemeManager()
        {
            ResourceLocator = DependencyService.Get<IResourceLocator>(DependencyFetchTarget.GlobalInstance);
        }

        public IResourceLocator ResourceLocator { get; }

        public string GetThemeImageFromResourceKey(string resourceKey)
        {
            var given = resourceKey;
            var dark = given + DARK_THEME_SUFFIX;

            // Example: with the Dark preference, "ic_signal_bars_1" becomes
            // "ic_signal_bars_1_dark" only if the locator reports that image exists. A null or
            // empty key is returned as given without querying the locator.
            if (!string.IsNullOrEmpty(resourceKey) && PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Dark && ResourceLocator.DoesImageResourceExist(dark))
            {
                return dark;
            }

            return given;
        }
    }
}
