/*
 * Looks up localized strings in the assembly's AppResources resource set for a single culture,
 * fixed when the singleton is built. On iOS and Android that culture comes from the platform
 * ILocalize service, and elsewhere it is the current culture. The ResourceManager is created
 * lazily on the first lookup and shared by all calls.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

namespace TORMETO.View.Services.Managers
{
    /// <summary>
    /// Localization manager.
    /// </summary>
    public class LocalizationManager
    {
        private const string RESOURCE_NAME = "TORMETO.View.Resources.AppResources";

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode is thread-safe, so concurrent first lookups build only
        /// one ResourceManager.
        /// </summary>
        private static readonly Lazy<ResourceManager> _resourceManager =
            new Lazy<ResourceManager>(() => new ResourceManager(RESOURCE_NAME, typeof(LocalizationManager).GetTypeInfo().Assembly));

        /// <summary>
        /// Initialized eagerly by the static initializer, so Instance finds it already set and the
        /// locked branch is not taken.
        /// </summary>
        private static LocalizationManager _instance = new LocalizationManager();
        private static object _syncLock = new object();

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        /// <value>The shared instance.</value>
        public static LocalizationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new LocalizationManager();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Read once in the constructor, so a later change of the device language does not reach
        /// this instance.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationManager"/> class.
        /// </summary>
        private LocalizationManager()
        {
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                _cultureInfo = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
            else
            {
                _cultureInfo = CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Localizes the key.
        /// </summary>
        /// <returns>The key.</returns>
        /// <param name="key">Key.</param>
        public string Localize(string key)
        {
            // When GetString returns null for an absent key, the method throws an
            // ArgumentException naming the key, the resource set and the culture, instead of
            // returning null or the key itself.
            return _resourceManager.Value.GetString(key, _cultureInfo)
                   ?? throw new ArgumentException($"Key '{key}' was not found in resources '{RESOURCE_NAME}' for culture '{_cultureInfo.Name}'.Text");
        }
    }
}
