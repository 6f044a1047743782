/*
 * Awaits the given task and swallows a TaskCanceledException. Any other exception, including a
 * plain OperationCanceledException, still propagates.
 */
using System.Threading.Tasks;
using TORMETO.Shared.Services.BackgroundTaskExecutor;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.BackgroundTaskExecutor))]

namespace TORMETO.Droid.Services
{
    public class BackgroundTaskExecutor : IBackgroundTaskExecutor
    {
        public async Task ExecuteAsync(Task task)
        {
            try
            {
                await task;
            }
            catch (TaskCanceledException) { } // Do Nothing
        }
    }
}
