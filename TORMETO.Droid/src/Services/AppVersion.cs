/*
 * Returns the installed package's version name and version code joined by a dot. For example, name
 * 1.2 and code 34 give 1.2.34.
 */
using Android.App;
using Android.Content.PM;
using TORMETO.View.Services;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.AppVersion))]

namespace TORMETO.Droid.Services
{
    public class AppVersion : IAppVersion
    {
        public string Version()
        {
            var context = Application.Context;
            var info = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            return $"{info.VersionName}.{info.VersionCode}";
        }
    }
}
