// Stand-in for Mono.Android's Android.OS: Bundle, Build, and the main thread's message loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void PutCharSequence(string key, string value) => Values[key] = value;
        public string GetCharSequence(string key) => Values.GetValueOrDefault(key) as string;
        public bool ContainsKey(string key) => Values.ContainsKey(key);
    }

    public static class Build
    {
        // A phone's, not an emulator's: the app takes its Bluetooth radio (which the simulated panels stand behind).
        public static string Fingerprint { get; } = "google/oriole/oriole:12/SQ1D.220105.007/8030436:user/release-keys";
    }

    // Stand-in for the main Looper and its Handler in one: Post queues work for the main thread, and the thread that
    // pumps the queue (the host's Loop, a test's RunUntil) is the main thread, with a SynchronizationContext that posts here.
    public sealed class Looper
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        Thread _thread;

        Looper() { }

        public static Looper MainLooper { get; } = new Looper();
        public bool IsCurrentThread => _thread == Thread.CurrentThread;

        public static void PrepareMainLooper() => MainLooper._thread = Thread.CurrentThread;
        public void Post(Action action) => _queue.Add(action);
        public void PostDelayed(Action action, long delayMillis) => Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Post(action));
        public void Loop(CancellationToken token) => RunUntil(() => token.IsCancellationRequested, Timeout.InfiniteTimeSpan);

        // Runs the posted work on this thread until done() holds (true) or the timeout has passed (false).
        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var previous = SynchronizationContext.Current;
            var watch = Stopwatch.StartNew();
            PrepareMainLooper();
            SynchronizationContext.SetSynchronizationContext(new LooperContext());
            try
            {
                while (!done())
                {
                    if (timeout != Timeout.InfiniteTimeSpan && watch.Elapsed > timeout)
                        return false;
                    if (_queue.TryTake(out var action, 10))
                        action();
                }
                return true;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        sealed class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLooper.Post(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
