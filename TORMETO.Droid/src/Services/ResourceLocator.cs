/*
 * Reports whether a drawable with the given name exists in the app package. GetIdentifier returns
 * 0 for an unknown name, which is what NO_RESOURCE compares against.
 */
using Android.App;
using TORMETO.View.Services;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.ResourceLocator))]

namespace TORMETO.Droid.Services
{
    public class ResourceLocator : IResourceLocator
    {
        const string DRAWABLE_IDENTIFIER_TYPE = "drawable";
        public const int NO_RESOURCE = 0;

        public bool DoesImageResourceExist(string resourceKey)
        {
            return Application.Context.Resources.GetIdentifier(resourceKey, DRAWABLE_IDENTIFIER_TYPE, Application.Context.PackageName) != NO_RESOURCE;
        }
    }
}
