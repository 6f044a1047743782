using System.Threading.Tasks;

namespace TORMETO.Shared.Services.BackgroundTaskExecutor
{
    public interface IBackgroundTaskExecutor
    {
        Task ExecuteAsync(Task task);
    }
}
