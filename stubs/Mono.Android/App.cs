// Stand-in for Mono.Android's Android.App and Android.Content: the application, activities, intents, receivers,
// the package's version and resources. An activity starts on the main Looper: StartActivity posts its launch.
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

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public void SetTheme(int resid) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public void Finish() => Application.Instance.Activities.Remove(this);

        // As on Android: this instance goes, and a new one of its class starts with the same intent and a saved state.
        public void Recreate() => Looper.MainLooper.Post(() => { Finish(); Launch(Intent, new Bundle()); });

        internal static void Launch(Intent intent, Bundle savedInstanceState)
        {
            var activities = Application.Instance.Activities;
            var top = activities.LastOrDefault();
            if (top != null && top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                top.Finish();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activities.Add(activity);
            activity.OnCreate(savedInstanceState);
        }
    }

    public class Application : Context
    {
        internal static readonly Application Instance = new Application();
        internal readonly List<Activity> Activities = new List<Activity>();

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

        // Nothing broadcasts here: this machine has no Bluetooth radio whose state could change.
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => null;
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public void StartActivity(Intent intent) => Looper.MainLooper.Post(() => App.Activity.Launch(intent, null));
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        readonly Bundle _extras = new Bundle();

        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type) : this(packageContext, type) { Action = action; Data = uri; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        internal Type Component { get; }

        public bool HasExtra(string name) => _extras.ContainsKey(name);
        public Bundle GetBundleExtra(string name) => _extras.Values.GetValueOrDefault(name) as Bundle;
        public int GetIntExtra(string name, int defaultValue) => _extras.Values.GetValueOrDefault(name) is int value ? value : defaultValue;
    }

    public class IntentFilter
    {
        public IntentFilter(string action) { }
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
