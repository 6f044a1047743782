using System;

namespace TORMETO.View.Services.Helpers
{
    /// <summary>
    /// Splits a platform culture name such as "de-CH" into its parts; LanguageCode is "de".
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            if (string.IsNullOrEmpty(platformCultureString))
                throw new ArgumentException("Expected culture identifier", nameof(platformCultureString));

            LanguageCode = platformCultureString.Replace("_", "-").Split('-')[0];
        }

        public string LanguageCode { get; }
    }
}
