/*
 * Maps a key to localized text through one method.
 */
namespace TORMETO.Shared.Services.Localization
{
    public interface ILocalizationService
    {
        string LocalizeKey(string key);
    }
}
