using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace TORMETO.Shared.Tasks
{
    /// <summary>
    /// Runs ExecuteRepeatableTaskAsync over and over on a background task, DelayBetweenRepeat
    /// apart, from Start until Stop. An exception that escapes a run is logged and the next run
    /// goes ahead.
    /// </summary>
    public abstract class BaseRepeatableTask
    {
        private readonly bool _runImmediately;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// With runImmediately the first run starts at once, otherwise after one delay.
        /// </summary>
        protected BaseRepeatableTask(bool runImmediately)
        {
            _runImmediately = runImmediately;
        }

        public TimeSpan DelayBetweenRepeat { get; set; } = TimeSpan.FromSeconds(1);

        public void Start()
        {
            Stop();
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            Task.Run(() => RepeatAsync(cancellationToken));
        }

        public void Stop()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = null;
        }

        private async Task RepeatAsync(CancellationToken cancellationToken)
        {
            try
            {
                if (!_runImmediately)
                {
                    await Task.Delay(DelayBetweenRepeat, cancellationToken);
                }
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        await ExecuteRepeatableTaskAsync(cancellationToken);
                    }
                    catch (Exception exception) when (!(exception is OperationCanceledException && cancellationToken.IsCancellationRequested))
                    {
                        Log.Error(exception, exception.Message);
                    }
                    await Task.Delay(DelayBetweenRepeat, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                // Stopped.
            }
        }

        protected abstract Task ExecuteRepeatableTaskAsync(CancellationToken cancellationToken);
    }
}
