/*
 * Loads the saved color theme into the app resources and reapplies it whenever that preference
 * changes. It also registers the blind-rotation image source and automation id arrays as app
 * resources, and shows a splash page first. When the app goes to sleep or resumes, it first waits
 * for ViewModelManager to suspend or resume, then notifies the content page on top of the detail
 * navigation stack. To apply a theme, it copies the entries of the Light or Dark nested
 * ResourceDictionary into the top-level resources, then pushes the theme to the current navigation
 * page and the page on top of its stack.
 */
using TORMETO.ViewModel;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.Model.Shared.Logging;
using System.Linq;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using System.Collections.Generic;
using TORMETO.View.Navigation;
using TORMETO.View.Pages;
using TORMETO.View.Pages.General;

namespace TORMETO.View
{
    public partial class App : Application
    {
#region Private Constants

        /// <summary>
        /// ApplyTheme looks these keys up in Resources and uses the value only if it is a
        /// ResourceDictionary; Light maps to LIGHT_THEME_KEY, and every other enum value maps to
        /// DARK_THEME_KEY.
        /// </summary>
        private const string LIGHT_THEME_KEY = "LightTheme";
        private const string DARK_THEME_KEY = "DarkTheme";

        /// <summary>
        /// Keys under which the constructor registers the four-step BlindsHelper arrays, so XAML
        /// can reference them as resources.
        /// </summary>
        private const string APPRESOURCE_BLINDROTATION_FOUR_UNSELECTED_KEY = "FourStepUnselectedImageSources";
        private const string APPRESOURCE_BLINDROTATION_FOUR_UNSELECTED_AUTO_KEY = "FourStepUnselectedAutoImageSources";
        private const string APPRESOURCE_BLINDROTATION_FOUR_SELECTED_KEY = "FourStepSelectedImageSources";
        private const string APPRESOURCE_BLINDROTATION_FOUR_SELECTED_AUTO_KEY = "FourStepSelectedAutoImageSources";
        private const string APPRESOURCE_BLINDROTATION_FOUR_SELECTED_PREFERENCE_KEY = "FourStepSelectedPreferenceImageSources";
        private const string APPRESOURCE_BLINDROTATION_FOUR_AUTOMATIONID_KEY = "FourStepAutomationIds";

        /// <summary>
        /// Same set of keys for the five-step arrays.
        /// </summary>
        private const string APPRESOURCE_BLINDROTATION_FIVE_UNSELECTED_KEY = "FiveStepUnselectedImageSources";
        private const string APPRESOURCE_BLINDROTATION_FIVE_UNSELECTED_AUTO_KEY = "FiveStepUnselectedAutoImageSources";
        private const string APPRESOURCE_BLINDROTATION_FIVE_SELECTED_KEY = "FiveStepSelectedImageSources";
        private const string APPRESOURCE_BLINDROTATION_FIVE_SELECTED_AUTO_KEY = "FiveStepSelectedAutoImageSources";
        private const string APPRESOURCE_BLINDROTATION_FIVE_SELECTED_PREFERENCE_KEY = "FiveStepSelectedPreferenceImageSources";
        private const string APPRESOURCE_BLINDROTATION_FIVE_AUTOMATIONID_KEY = "FiveStepAutomationIds";

#endregion


#region Private Members

        /// <summary>
        /// Asks LogProvider for an App logger on every read; nothing is cached in this class.
        /// </summary>
        private ILog Log
        {
            get
            {
                return LogProvider.For<App>();
            }
        }

        /// <summary>
        /// Static so that it outlives any one App instance within the same process, which is what
        /// the Android branch in the constructor relies on.
        /// </summary>
        private static bool _hasBeenStarted = false;

#endregion

#region Constructors

        public App()
        {
            // ApplyTheme reads Resources, so the XAML-declared resources are loaded first; if the
            // theme key is absent, no theme entries are copied.
            InitializeComponent();
            // MainPage is still null here, so ApplyTheme only copies resources and skips both page
            // branches.
            ApplyTheme(PersistenceManager.Instance.PreferedAppColorTheme);
            // Keeps the resources in step with later changes to the saved theme; see
            // PersistenceManager_PropertyChanged.
            PersistenceManager.Instance.PropertyChanged += PersistenceManager_PropertyChanged;

#region Add CONSTANTS Image Sources

            // Add, unlike the indexer used in ApplyTheme, rejects a key that is already present,
            // so none of these keys may also come from the XAML or from a theme dictionary copied
            // above.
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FOUR_UNSELECTED_KEY, Shared.Util.BlindsHelper.ROTATION_FOUR_UNSELECTED_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FOUR_UNSELECTED_AUTO_KEY, Shared.Util.BlindsHelper.ROTATION_FOUR_UNSELECTED_AUTO_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FOUR_SELECTED_KEY, Shared.Util.BlindsHelper.ROTATION_FOUR_SELECTED_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FOUR_SELECTED_AUTO_KEY, Shared.Util.BlindsHelper.ROTATION_FOUR_SELECTED_AUTO_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FOUR_SELECTED_PREFERENCE_KEY, Shared.Util.BlindsHelper.ROTATION_FOUR_SELECTED_PREFERENCE_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FOUR_AUTOMATIONID_KEY, Shared.Util.BlindsHelper.ROTATION_FOUR_AUTOMATIONID_VALUES);

            this.Resources.Add(APPRESOURCE_BLINDROTATION_FIVE_UNSELECTED_KEY, Shared.Util.BlindsHelper.ROTATION_FIVE_UNSELECTED_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FIVE_UNSELECTED_AUTO_KEY, Shared.Util.BlindsHelper.ROTATION_FIVE_UNSELECTED_AUTO_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FIVE_SELECTED_KEY, Shared.Util.BlindsHelper.ROTATION_FIVE_SELECTED_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FIVE_SELECTED_AUTO_KEY, Shared.Util.BlindsHelper.ROTATION_FIVE_SELECTED_AUTO_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FIVE_SELECTED_PREFERENCE_KEY, Shared.Util.BlindsHelper.ROTATION_FIVE_SELECTED_PREFERENCE_IMAGESOURCES);
            this.Resources.Add(APPRESOURCE_BLINDROTATION_FIVE_AUTOMATIONID_KEY, Shared.Util.BlindsHelper.ROTATION_FIVE_AUTOMATIONID_VALUES);

#endregion

            // While the splash page is MainPage, no page type check in OnSleep, OnResume or
            // ApplyTheme matches, so no page gets a notification or a theme.
            MainPage = new SplashPage();

            // Other platforms resume only through OnResume.
            if (Device.RuntimePlatform == Device.Android)
            {
                // Fix to prevent event OnResume occurs automatically when the app starts on Android
                if(_hasBeenStarted)
                {
                    // The static flag outlives this App instance, so only a second or later
                    // construction in the same process triggers a resume. The first start only
                    // sets the flag. The resume starts on this thread, so the device list that
                    // follows sees the app resumed; it is not awaited, so the constructor returns
                    // before the resume finishes.
                    _ = ViewModelManager.Instance.ResumeAsync(DependencyService.Get<Shared.Services.LaunchInfo.ILaunchInfoService>().LaunchInfo);
                }
                else
                {
                    // First construction in this process: record it, with no resume.
                    _hasBeenStarted = true;
                }
            }

            
        }

#endregion


#region Protected Methods

        /// <summary>
        /// As async void it is not awaited by Xamarin; the page notification and base.OnResume run
        /// only after ResumeAsync completes, and an exception from ResumeAsync skips both.
        /// </summary>
        protected override async void OnResume()
        {
            // Called when transitioning out of the sleeping state (background app to foreground app)

            // This will also retrieve the current instance of the LaunchInfo service, should have been set
            // already when the app first started.
            var launchInfo = DependencyService.Get<Shared.Services.LaunchInfo.ILaunchInfoService>().LaunchInfo;
            // Resume finishes before any page is told, so pages see the resumed view-model state.
            await ViewModelManager.Instance.ResumeAsync(launchInfo);

            // When launch info exists, navigation is reinitialized instead of notifying the
            // current page.
            if(launchInfo != null)
            {
                MasterDetailNavigationManager.Instance.Initialize();
            }
            else if (MainPage is MasterDetailPage mainPage)
            {
                // Any other page type at either level means no page is notified.
                if (mainPage.Detail is TORMETONavigationPage contentPage)
                {
                    if (contentPage.CurrentPage is TORMETOContentPage currentPage)
                    {
                        currentPage.OnAppResumed();
                    }
                }
            }
            // Runs after the awaited resume, not at the moment the platform calls OnResume.
            base.OnResume();
        }

        /// <summary>
        /// Mirrors OnResume: suspend is awaited before the top page is told, and base.OnSleep runs
        /// last.
        /// </summary>
        protected override async void OnSleep()
        {
            // Called when the app is sent to the background

            await ViewModelManager.Instance.SuspendAsync();

            if (MainPage is MasterDetailPage mainPage)
            {
                if (mainPage.Detail is TORMETONavigationPage contentPage)
                {
                    if (contentPage.CurrentPage is TORMETOContentPage currentPage)
                    {
                        currentPage.OnAppSuspended();
                    }
                }
            }
            base.OnSleep();
        }
#endregion

#region Private Methods

#region Theme Logic and Public APIs

        /// <summary>
        /// Only a change to PreferedAppColorTheme reapplies the theme; every other property change
        /// is ignored.
        /// </summary>
        void PersistenceManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PersistenceManager.PreferedAppColorTheme):
                    {
                        ApplyTheme(PersistenceManager.Instance.PreferedAppColorTheme);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: for Dark, the key is DarkTheme; if that dictionary holds PrimaryColor, the
        /// top-level PrimaryColor is overwritten. Keys that exist only in the previously applied
        /// theme keep their old values, because nothing is removed.
        /// </summary>
        private void ApplyTheme(AppColorThemeEnum appColorTheme)
        {
            string resourceDictionaryKey = appColorTheme == AppColorThemeEnum.Light ? App.LIGHT_THEME_KEY : App.DARK_THEME_KEY;

            // Determine if the requested theme can be found
            if (Resources.ContainsKey(resourceDictionaryKey))
            {
                // Attempt to cast it as a resource dictionary
                if(Resources[resourceDictionaryKey] is ResourceDictionary resources)
                {
                    // Check if this resource dictionary has anything to apply
                    if(resources.Any())
                    {
                        // Add each item in the dictionary to the applications resources dictionary
                        foreach (KeyValuePair<string, object> pair in resources)
                        {
                            // The indexer overwrites existing keys, so reapplying a theme never
                            // fails on duplicates.
                            Resources[pair.Key] = pair.Value;
                        }
                    }
                }
            }

            // If the app is currently running, then we need to explicitly change the value of the visuals
            if (MainPage is MasterDetailPage mainPage)
            {
                // Only the detail navigation page of a MasterDetailPage is updated; the master
                // page is left as is.
                if (mainPage.Detail is TORMETONavigationPage contentPage)
                {
                    ChangeCurrentPageAppColorTheme(contentPage, appColorTheme);
                }
            }
            else if(MainPage is TORMETONavigationPage navPage)
            {
                // Covers a navigation page shown directly as MainPage.
                ChangeCurrentPageAppColorTheme(navPage, appColorTheme);
            }
        }

        /// <summary>
        /// Expects at least one page on the navigation stack, since Last() throws on an empty
        /// sequence.
        /// </summary>
        private void ChangeCurrentPageAppColorTheme(TORMETONavigationPage tormetoNavigationPage, AppColorThemeEnum appColorTheme)
        {
            // Explicitly set the color themes
            tormetoNavigationPage.AppColorTheme = appColorTheme;

            // Only the top page gets the theme set explicitly; pages lower in the stack are not
            // touched here.
            if (tormetoNavigationPage.Navigation.NavigationStack.Last() is TORMETOContentPage currentPage)
            {
                currentPage.AppColorTheme = appColorTheme;
            }
        }
#endregion
#endregion
    }
}
