/*
 * Exposes the image theme lookup through the shared IImageThemeService, registered with the
 * Xamarin.Forms dependency service, by forwarding each key to the ImageThemeManager singleton.
 */
using TORMETO.Shared.Services.ImageTheme;
using TORMETO.View.Services.Managers;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.View.Services.Implementors.ImageThemeServiceImplementor))]

namespace TORMETO.View.Services.Implementors
{
    public class ImageThemeServiceImplementor : IImageThemeService
    {
        public string ResolveImageResourceKey(string key)
        {
            return ImageThemeManager.Instance.GetThemeImageFromResourceKey(key);
        }
    }
}
