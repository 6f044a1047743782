/*
 * Declares no members, so code holding only this type can call nothing on it.
 */
namespace TORMETO.Shared.Services.BackgroundTaskExecutor
{
    public interface IBackgroundTaskExecutor
    {
    }
}
