/*
 * Abstracts how the app's version string is obtained; implementations supply it.
 */
namespace TORMETO.View.Services
{
    public interface IAppVersion
    {
        string Version();
    }
}
