/*
 * Maps the Android default locale to a .NET CultureInfo and applies a culture to the current
 * thread. The locale string, with underscores turned into hyphens, first goes through a small
 * rename table. If that culture is unknown, the language code is tried; if that fails too, English
 * is used.
 */
using System;
using System.Globalization;
using System.Threading;
using Java.Util;
using TORMETO.View.Services;
using TORMETO.View.Services.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.Localize))]

namespace TORMETO.Droid.Services
{
    public class Localize : ILocalize
    {
        private const string DEFAULT_LANGUAGE_CODE = "en";

        public CultureInfo GetCurrentCultureInfo()
        {
            CultureInfo ci = null;

            // For example, "in_ID" becomes "in-ID" and then "id-ID", and "ms_MY" becomes "ms". A
            // locale not in the table passes through unchanged.
            string androidLanguage = ToDotnetLanguage(Locale.Default.ToString().Replace("_", "-"));

            try
            {
                ci = new CultureInfo(androidLanguage);
            }
            catch (CultureNotFoundException)
            {
                try // fallback to the language code
                { 
                    ci = new CultureInfo(ToDotnetFallbackLanguage(new PlatformCulture(androidLanguage)));
                }
                catch (CultureNotFoundException)
                {
                    ci = new CultureInfo(DEFAULT_LANGUAGE_CODE);
                }
            }

            return ci;
        }

        /// <summary>
        /// Only the calling thread's culture and UI culture change; other threads keep theirs.
        /// </summary>
        public void SetLocale(CultureInfo cultureInfo)
        {
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        string ToDotnetLanguage(string androidLanguage)
        {
            var netLanguage = androidLanguage;

            // Each case renames an Android code to one .NET accepts; every other string is
            // returned as given.
            switch (androidLanguage)
            {
                case "ms-BN":
                case "ms-MY":
                case "ms-SG":
                    netLanguage = "ms";
                    break;
                case "in-ID":
                    netLanguage = "id-ID";
                    break;
                case "gsw-CH":
                    netLanguage = "de-CH";
                    break;
            }

            return netLanguage;
        }

        string ToDotnetFallbackLanguage(PlatformCulture platformCulture)
        {
            var netLanguage = platformCulture.LanguageCode;

            // A bare "gsw" is sent to de-CH here too, in line with the full gsw-CH case above.
            switch (platformCulture.LanguageCode)
            {
                case "gsw":
                    netLanguage = "de-CH";
                    break;
            }

            return netLanguage;
        }
    }
}
