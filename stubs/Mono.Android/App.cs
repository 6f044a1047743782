// Stand-in for Mono.Android's Android.App and Android.Content: the application, activities, intents, receivers,
// the package's version and resources. An activity starts on the main Looper: StartActivity posts its launch. Activities
// get Android's lifecycle calls as they come to the front and leave it (one task); a launcher (MAIN) intent brings a
// running task to the front; registered receivers get the broadcasts sent, on the main Looper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public Application Application => Application.Instance;
        public IWindowManager WindowManager { get; } = new WindowManager();

        bool _started, _resumed, _stopped;

        // In front, taking the user's touches.
        public bool HasWindowFocus => _resumed;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        public void SetTheme(int resid) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        // The activity below comes back to the front if this one was there.
        public void Finish()
        {
            var resumed = _resumed;
            Destroy();
            if (resumed)
                Application.Instance.TopActivity?.Show();
        }

        // As the home button does: the task's activity in front pauses and stops.
        public bool MoveTaskToBack(bool nonRoot)
        {
            Application.Instance.TopActivity?.Hide();
            return true;
        }

        // As on Android: this instance goes, and a new one of its class starts with the same intent and a saved state.
        public void Recreate() => Looper.MainLooper.Post(() => { Destroy(); Launch(Intent, new Bundle()); });

        void Show()
        {
            if (!_started)
            {
                if (_stopped)
                    OnRestart();
                _started = true;
                OnStart();
            }
            if (!_resumed)
            {
                _resumed = true;
                OnResume();
            }
        }

        void Pause()
        {
            if (_resumed)
            {
                _resumed = false;
                OnPause();
            }
        }

        void Hide()
        {
            Pause();
            if (_started)
            {
                _started = false;
                _stopped = true;
                OnStop();
            }
        }

        void Destroy()
        {
            Hide();
            Application.Instance.Activities.Remove(this);
        }

        // The activity on top pauses; a single-top one of the intent's class comes back to the front, else a new one starts and
        // the one below stops (or finishes, if it keeps no history). A launcher intent brings a running task to the front.
        internal static void Launch(Intent intent, Bundle savedInstanceState)
        {
            var top = Application.Instance.TopActivity;
            if (top != null && intent.Action == Intent.ActionMain)
            {
                top.Show();
                return;
            }
            top?.Pause();
            if (top?.GetType() == intent.Component && intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
            {
                top.Show();
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Application.Instance.Activities.Add(activity);
            activity.OnCreate(savedInstanceState);
            activity.Show();
            if (top?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                top.Destroy();
            else
                top?.Hide();
        }
    }

    public class Application : Context
    {
        internal static readonly Application Instance = new Application();
        internal readonly List<Activity> Activities = new List<Activity>();
        internal readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();

        public static Context Context => Instance;

        // Stand-in only: the activity on top, which Plugin.CurrentActivity reports.
        public Activity TopActivity => Activities.LastOrDefault();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public Context ApplicationContext => App.Application.Context;
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => PackageManager.Manifest("package");
        public Resources Resources { get; } = new Resources();
        public Resources.Theme Theme { get; } = new Resources.Theme();

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            App.Application.Instance.Receivers.Add((receiver, filter));
            return null;
        }

        public void SendBroadcast(Intent intent) => Looper.MainLooper.Post(() =>
        {
            foreach (var (receiver, filter) in App.Application.Instance.Receivers.Where(r => r.Filter.Action == intent.Action).ToList())
                receiver.OnReceive(this, intent);
        });

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public void StartActivity(Intent intent) => Looper.MainLooper.Post(() => App.Activity.Launch(intent, null));
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        readonly Bundle _extras = new Bundle();

        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type) : this(packageContext, type) { Action = action; Data = uri; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        internal Type Component { get; }

        public bool HasExtra(string name) => _extras.ContainsKey(name);
        public Bundle GetBundleExtra(string name) => _extras.Values.GetValueOrDefault(name) as Bundle;
        public int GetIntExtra(string name, int defaultValue) => _extras.Values.GetValueOrDefault(name) is int value ? value : defaultValue;
        public Intent PutExtra(string name, int value)
        {
            _extras.Values[name] = value;
            return this;
        }
    }

    public class IntentFilter
    {
        public IntentFilter(string action) { Action = action; }

        internal string Action { get; }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        // The app's AndroidManifest.xml, read from the program's folder where the build puts it.
        static readonly string ManifestPath = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
        static readonly XElement Root = File.Exists(ManifestPath) ? XDocument.Load(ManifestPath).Root : new XElement("manifest");

        internal static string Manifest(string name) => (string)Root.Attribute(name) ?? (string)Root.Attribute(XName.Get(name, "http://schemas.android.com/apk/res/android"));

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { VersionName = Manifest("versionName") ?? "1.0", VersionCode = int.Parse(Manifest("versionCode") ?? "1") };
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public enum PackageInfoFlags { }
    public enum Permission { }
    public enum LaunchMode { SingleTop = 1 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics
        {
            get { var metrics = new DisplayMetrics(); new Display().GetMetrics(metrics); return metrics; }
        }

        public Drawable GetDrawable(int id, Theme theme) => new Drawable();

        // As the app's generated Resource class lists them (e.g. TORMETO.Droid.Resource.Drawable.name); 0 when there is none.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var kind = char.ToUpperInvariant(defType[0]) + defType.Substring(1);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                if (assembly.GetType(assembly.GetName().Name + ".Resource+" + kind)?.GetField(name)?.GetValue(null) is int id)
                    return id;
            return 0;
        }

        public class Theme { }
    }

    public class ColorStateList
    {
        public static ColorStateList ValueOf(Color color) => new ColorStateList();
    }
}
