/*
 * Lets callers read and set the current culture through an implementing service.
 */
using System.Globalization;

namespace TORMETO.View.Services
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo cultureInfo);
    }
}
