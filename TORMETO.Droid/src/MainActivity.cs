/*
 * Starts the Android app: it sets up logging, loads stored preferences to choose a light or dark
 * theme, registers a Bluetooth state receiver, initialises the UI plugins and then loads the
 * shared App. Logging and preferences are set up before base.OnCreate so the theme and toolbar
 * choice can depend on stored settings. Permission results are passed on to the permissions
 * plugin, and the back button is filtered through the current page.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ZalviRen.Foundation.Droid;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Acr.UserDialogs;
using Rg.Plugins.Popup;
using TORMETO.Droid.Receivers;
using Serilog;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Enums;
using Refractored.XamForms.PullToRefresh.Droid;
using System.Diagnostics;
using Serilog.Events;
using CarouselView.FormsPlugin.Android;
using Serilog.Sinks.RollingFileAlternate;
using TORMETO.View;
using TORMETO.View.Utils;
using Android.Content.PM;
using TORMETO.View.Pages;
using Plugin.Permissions;

namespace TORMETO.Droid
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled here, so rotating the device
    /// does not recreate the activity or rerun OnCreate.
    /// </summary>
    [Activity(Label = "Personify", Icon = "@mipmap/ic_logo_app", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        private const string FAST_RENDERER_FLAG = "FastRenderers_Experimental";
        private const string LOGGER_NAME = "SilentLogger";
        private const string LOGGER_ENRICH_PROP_SOURCECONTEXT = "SourceContext";

        /// <summary>
        /// Static, so it keeps its value when the activity is recreated within the same process,
        /// and the receiver is registered only once per process.
        /// </summary>
        private static bool _receiverRegistered;

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;

            ConfigureLogging();
            // Must run before the theme check below, which reads a stored preference through this
            // manager.
            PersistenceManager.Instance.Initialize();
            // Only the Dark value selects the dark style and toolbar; every other stored value
            // falls back to the light pair.
            if (PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Dark)
            {
                SetTheme(Resource.Style.TORMETOThemeDark);
                ToolbarResource = Resource.Layout.Toolbar;
            }
            else
            {
                SetTheme(Resource.Style.TORMETOThemeLight);
                ToolbarResource = Resource.Layout.ToolbarWhite;
            }

            // The theme and the tab and toolbar layouts are all set before this call, so the base
            // activity sees them when it builds its views.
            base.OnCreate(bundle);

            if (!_receiverRegistered)
            {
                // The receiver is registered on the application context rather than the activity,
                // so it is tied to the application and not to this activity instance.
                ApplicationContext.RegisterReceiver(new BleStateBroadcastReceiver(), new IntentFilter(Android.Bluetooth.BluetoothAdapter.ActionStateChanged));
                _receiverRegistered = true;
            }
            CrossCurrentActivity.Current.Init(this.Application);
            UserDialogs.Init(() => this);

            Popup.Init(this, bundle);

            // Xamarin.Forms flags must be set before Forms.Init or they have no effect.
            Forms.SetFlags(FAST_RENDERER_FLAG);

            Forms.Init(this, bundle);
            CarouselViewRenderer.Init();
            PullToRefreshLayoutRenderer.Init();

            // Runs last, after every renderer and plugin above has been initialised.
            LoadApplication(new App());

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Passes the result on to the permissions plugin so that its pending permission
            // requests can complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // Back is honoured only when the main page is a MasterDetailPage whose detail shows a
            // TORMETOContentPage that allows it; in every other case the press is ignored.
            MasterDetailPage masterDetailPage = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
            if (masterDetailPage != null)
            {
                TORMETONavigationPage detail = masterDetailPage.Detail as TORMETONavigationPage;
                if (detail != null)
                {
                    TORMETOContentPage currentPage = detail.CurrentPage as TORMETOContentPage;
                    if (currentPage != null)
                    {
                        if (currentPage.AllowBackButtonPress())
                        {
                            // The base handler runs only after the page's own check has agreed to
                            // the back press.
                            base.OnBackPressed();
                        }
                    }
                }
            }
        }

        private void ConfigureLogging()
        {
            // Check that we didn't already initializedthe logger
            bool loggerConfigured = Log.Logger.GetType().Name != LOGGER_NAME;
            // Serilog's default static logger is the silent one. Configuration happens only while
            // that default is still in place, so a repeated OnCreate keeps the logger that is
            // already set up.
            if (!loggerConfigured)
            {
                string messageTemplate = "{Timestamp:yyyy-MM-dd HH:mm:ss.fffff}|[{Level}]|{SourceContext}|{Message}{NewLine}{Exception}";
                // With a debugger attached, logs go to the debug console at Verbose level.
                // Otherwise they go to rolling files under LogFiles.FolderPath. Both set-ups also
                // write to the AppCenterError sink.
                if (Debugger.IsAttached)
                {
                    Log.Logger = new LoggerConfiguration()
                        .MinimumLevel.Verbose()
                        .Enrich.WithProperty(LOGGER_ENRICH_PROP_SOURCECONTEXT, "")
                        .WriteTo.DebugConsoleLogSink(
                            LogEventLevel.Verbose,
                            messageTemplate
                        )
                        .WriteTo.AppCenterError()
                        .CreateLogger();
                }
                else
                {
                    // Delete old logfiles (5 days or older)
                    TORMETO.View.Utils.LogFiles.DeleteOldLogs(-5);

                    LogEventLevel logLevel = LogEventLevel.Information;

                    Log.Logger = new LoggerConfiguration()
                        .MinimumLevel.Verbose()
                        .Enrich.WithProperty(LOGGER_ENRICH_PROP_SOURCECONTEXT, "")
                        .WriteTo.RollingFileAlternate(
                            LogFiles.FolderPath,
                            logLevel,
                            messageTemplate,
                            null,
                            7340032L
                        )
                        .WriteTo.AppCenterError()
                        .CreateLogger();
                }
            }
        }
    }
}
