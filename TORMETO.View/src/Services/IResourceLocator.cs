/*
 * Reports whether an image resource exists for the given key.
 */
namespace TORMETO.View.Services
{
    public interface IResourceLocator
    {
        bool DoesImageResourceExist(string resourceKey);
    }
}
