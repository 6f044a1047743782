/*
 * Registers an ILocalizationService with the Xamarin.Forms dependency service that forwards each
 * key to the LocalizationManager singleton, so a missing key throws there just as it does when
 * that manager is called directly.
 */
using TORMETO.Shared.Services.Localization;
using TORMETO.View.Services.Managers;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.View.Services.Implementors.LocalizationServiceImplementor))]

namespace TORMETO.View.Services.Implementors
{
    public class LocalizationServiceImplementor : ILocalizationService
    {
        public string LocalizeKey(string key)
        {
            return LocalizationManager.Instance.Localize(key);
        }
    }
}
