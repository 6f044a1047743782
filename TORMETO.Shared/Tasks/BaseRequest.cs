using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Shared.Tasks
{
    /// <summary>
    /// A reusable request. Every GetRequestTask call makes a fresh TaskCompletionSource, hands it to
    /// ExecuteRequest and returns its task; only ExecuteRequest completes it.
    /// </summary>
    public abstract class BaseRequest<TData>
    {
        protected BaseRequest(BaseRequestConfig requestConfig)
        {
        }

        public Task<TData> GetRequestTask()
        {
            var requestTCS = new TaskCompletionSource<TData>();
            ExecuteRequest(requestTCS);
            return requestTCS.Task;
        }

        /// <summary>
        /// The returned task ends cancelled (awaiting it throws TaskCanceledException) as soon as
        /// the token fires, without waiting for the request. With the token already cancelled the
        /// request is not started.
        /// </summary>
        public async Task<TData> GetRequestTask(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return await Task.FromCanceled<TData>(cancellationToken);
            }

            var cancelTCS = new TaskCompletionSource<TData>();
            using (cancellationToken.Register(() => cancelTCS.TrySetCanceled(cancellationToken)))
            {
                return await await Task.WhenAny(GetRequestTask(), cancelTCS.Task);
            }
        }

        protected abstract void ExecuteRequest(TaskCompletionSource<TData> requestTCS);
    }
}
