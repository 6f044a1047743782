/*
 * Turns the bundle stored by SplashActivity into a LaunchInfo, URL-decoding each value first. The
 * object is rebuilt on every read. It is null when no bundle is stored, for example after
 * ResetLaunchInfo. A missing or unparsable key leaves its field at the default.
 */
using System.Net;
using System.Text.RegularExpressions;
using ZalviRen.Foundation.Android.BluetoothLE;
using TORMETO.Shared.Services.LaunchInfo;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.LaunchInformation.LaunchInfoImplementor))]

namespace TORMETO.Droid.Services.LaunchInformation
{
    public class LaunchInfoImplementor : ILaunchInfoService
    {
        /// <summary>
        /// Matches six colon-separated pairs of hex digits, such as AA:BB:CC:DD:EE:FF. The
        /// lookahead rejects a match followed by a further hex digit or colon, and IgnoreCase also
        /// admits lowercase.
        /// </summary>
        const string MAC_REGEX = @"((?:[0-9A-F][0-9A-F]:){5}(?:[0-9A-F][0-9A-F]))(?![:0-9A-F])";

        public Shared.Services.LaunchInfo.LaunchInfo LaunchInfo
        {
            get
            {
                Shared.Services.LaunchInfo.LaunchInfo launchInfo = null;

                var bundle = LaunchInfoManager.Instance.LaunchInfoBundle;
                if (bundle != null)
                {
                    launchInfo = new Shared.Services.LaunchInfo.LaunchInfo();

                    if (bundle.ContainsKey("Id"))
                    {
                        var macRegex = new Regex(MAC_REGEX, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                        var id = WebUtility.UrlDecode(bundle.GetCharSequence("Id"));
                        // An id with no address in it leaves DeviceId unset.
                        if (macRegex.Match(id).Success)
                            launchInfo.DeviceId = AndroidBleDevice.GetIdFromAddress(id);
                    }

                    if (bundle.ContainsKey("Name"))
                        launchInfo.DeviceName = WebUtility.UrlDecode(bundle.GetCharSequence("Name"));

                    // For example, "-70" sets MinRssi to -70, while "abc" fails TryParse and
                    // leaves MinRssi unchanged.
                    if (bundle.ContainsKey("MinRssi") && int.TryParse(WebUtility.UrlDecode(bundle.GetCharSequence("MinRssi")), out var minrssi))
                        launchInfo.MinRssi = minrssi;

                    // bool.TryParse accepts "true" or "false" in any letter case; any other value
                    // leaves the flag unchanged.
                    if (bundle.ContainsKey("ConnectFirstFound") && bool.TryParse(WebUtility.UrlDecode(bundle.GetCharSequence("ConnectFirstFound")), out var connectFirstFound))
                        launchInfo.ShouldConnectToFirstFound = connectFirstFound;
                }

                return launchInfo;
            }
        }

        public void ResetLaunchInfo()
        {
            LaunchInfoManager.Instance.LaunchInfoBundle = null;
        }
    }
}
