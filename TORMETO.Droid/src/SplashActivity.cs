/*
 * Launcher activity that records connect parameters from the starting intent and then opens
 * MainActivity; NoHistory keeps it off the back stack. A connect action copies the launchInfo
 * bundle extra, and a tormeto URI has its query parameters copied into a new bundle. Any other
 * action clears the stored bundle, so connect data from an earlier launch is not reused.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using TORMETO.Droid.Services.LaunchInformation;

namespace TORMETO.Droid
{
    [Activity(Theme = "@style/tormeto.splash",
    MainLauncher = true, NoHistory = true, Name = "com.zalviren.tormeto.droid.SplashActivity")]
    [IntentFilter(new[] { DEEPLINK_INTENT_ACTION })]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
    Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
    DataScheme = DEEPLINK_URI_SCHEME)]
    public class SplashActivity : Activity
    {
        const string DEEPLINK_INTENT_ACTION = "com.zalviren.tormeto.droid.connect";
        const string DEEPLINK_URI_SCHEME = "tormeto";
        const string LAUNCH_INFO_KEY = "launchInfo";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            switch (Intent.Action)
            {
                case DEEPLINK_INTENT_ACTION:
                    ParseConnectIntent();
                    break;
                case Android.Content.Intent.ActionView:
                    // Only "tormeto:" URIs are treated as connect requests. Other view intents leave
                    // the stored bundle untouched.
                    if (Intent.Data.Scheme == DEEPLINK_URI_SCHEME)
                        ParseUriConnectIntent();
                    break;
                default:
                    // Clearing here makes LaunchInfoImplementor return null for an ordinary
                    // launch.
                    LaunchInfoManager.Instance.LaunchInfoBundle = null;
                    break;
            }

            StartActivity(typeof(MainActivity));
        }

        private void ParseConnectIntent()
        {
            // Without the extra, the bundle stored earlier stays in place.
            if (Intent.HasExtra(LAUNCH_INFO_KEY))
                LaunchInfoManager.Instance.LaunchInfoBundle = Intent.GetBundleExtra(LAUNCH_INFO_KEY);
        }

        private void ParseUriConnectIntent()
        {
            var bundle = new Bundle();

            // For example, the query Name=Lamp&MinRssi=-70 yields string entries Name and MinRssi.
            // LaunchInfoImplementor later reads these entries by those exact key names.
            foreach (var key in Intent.Data.QueryParameterNames)
                bundle.PutCharSequence(key, Intent.Data.GetQueryParameter(key));

            LaunchInfoManager.Instance.LaunchInfoBundle = bundle;
        }
    }
}
