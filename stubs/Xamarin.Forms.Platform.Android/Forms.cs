// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: it installs a headless Android platform. Nothing is drawn;
// BeginInvokeOnMainThread, timers and the animation ticker run on the main Looper, which the host or a test pumps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;
using AContext = Android.Content.Context;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static bool _initialized;

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(AContext activity, Bundle bundle)
        {
            Looper.PrepareMainLooper();
            if (_initialized)
                return;
            _initialized = true;
            Device.PlatformServices = new Platform.Android.PlatformServices();
            // Always a phone in this stub; Xamarin.Forms on Android picks Phone or Tablet from the
            // device's screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            // The app's assemblies are all loaded first, as in an installed app, so the scan below finds their
            // [assembly: ExportRenderer], ExportEffect and Dependency attributes.
            Load(activity.GetType().Assembly, new HashSet<string>());
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        static void Load(Assembly assembly, HashSet<string> seen)
        {
            foreach (var name in assembly.GetReferencedAssemblies())
                if (seen.Add(name.Name) && !name.Name.StartsWith("System") && !name.Name.StartsWith("Microsoft") && name.Name != "netstandard" && name.Name != "mscorlib")
                    Load(Assembly.Load(name), seen);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
        /// <summary>
        /// Always Light here, unlike the platform, which reads the device's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);
        public Ticker CreateTicker() => new LooperTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// An empty size here; the platform measures the view's native renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        // Android's sizes, in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Caption => 12,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 14
        };

        // No browser here: the link that would open is written out.
        public void OpenUriAction(Uri uri) => Console.WriteLine($"Open {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Looper.MainLooper.PostDelayed(() => { if (callback()) StartTimer(interval, callback); }, (long)interval.TotalMilliseconds);

        /// <summary>
        /// Throws in this stub, where the platform computes the hash.
        /// </summary>
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        /// <summary>
        /// Throws here instead of downloading the stream as the platform does.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }

    // Sends the animation frames, about 60 a second, on the main Looper; one frame waits there at most.
    sealed class LooperTicker : Ticker
    {
        Timer _timer;
        int _pending;

        protected override void EnableTimer() => _timer = new Timer(_ =>
        {
            if (Interlocked.Exchange(ref _pending, 1) == 0)
                Looper.MainLooper.Post(() => { _pending = 0; SendSignals(); });
        }, null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here; the platform's holds the styles behind Device.Styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
