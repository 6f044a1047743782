/*
 * Shows the user's current preferences as read-only bindable properties and opens a selector page
 * when a row is tapped. Temperature unit and analytics opt-in come straight from
 * PersistenceManager, while auto-connect and color theme values are turned into localized labels
 * through the resource keys declared below. The page is its own binding context, and each time it
 * appears it raises change notifications for all four properties so values changed on a selector
 * page show when the user returns.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;

using TORMETO.View.Extensions;
using TORMETO.View.Services.Managers;
using TORMETO.View.Navigation;

namespace TORMETO.View.Pages.General.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : TORMETOContentPage
    {
        /// <summary>
        /// Localization keys used by PreferedAutoConnectionMethod to build the auto-connect label.
        /// </summary>
        public const string AUTOCONNECT_OPTIONS_CONNECT_DISABLE = "settings_auto_connect_disabled";
        public const string AUTOCONNECT_OPTIONS_CONNECT_FIRST_FOUND = "settings_auto_connect_collision_connect_to_first";
        public const string AUTOCONNECT_OPTIONS_CONNECT_SINGLE_ONLY = "settings_auto_connect_collision_connect_single_only";

        /// <summary>
        /// Localization keys used by PreferedAppColorTheme to build the theme label.
        /// </summary>
        public const string APPCOLORTHEME_OPTIONS_LIGHT = "settings_prefered_appcolortheme_light_label";
        public const string APPCOLORTHEME_OPTIONS_DARK = "settings_prefered_appcolortheme_dark_label";

        public TemperatureUnitEnum PreferedTemperatureUnit
        {
            get
            {
                return PersistenceManager.Instance.PreferedTemperatureUnit;
            }
        }

        public string PreferedAppColorTheme
        {
            get
            {
                string res = string.Empty;
                // Any AppColorTheme value other than Dark gets the light label.
                if (AppColorTheme == AppColorThemeEnum.Dark)
                {
                    res = LocalizationManager.Instance.Localize(APPCOLORTHEME_OPTIONS_DARK);
                }
                else
                {
                    res = LocalizationManager.Instance.Localize(APPCOLORTHEME_OPTIONS_LIGHT);
                }
                return res;
            }
        }

        public string PreferedAutoConnectionMethod
        {
            get
            {
                string res = string.Empty;
                // Disabled and SingleDeviceOnly have their own labels; every other value,
                // including any added later to the enum, falls to the default and shows the
                // first-found label.
                switch (PersistenceManager.Instance.PreferedAutoConnectionMethod)
                {
                    case AutoConnectionEnum.Disabled:
                        res = LocalizationManager.Instance.Localize(AUTOCONNECT_OPTIONS_CONNECT_DISABLE);
                        break;
                    case AutoConnectionEnum.SingleDeviceOnly:
                        res = LocalizationManager.Instance.Localize(AUTOCONNECT_OPTIONS_CONNECT_SINGLE_ONLY);
                        break;
                    default:
                        res = LocalizationManager.Instance.Localize(AUTOCONNECT_OPTIONS_CONNECT_FIRST_FOUND);
                        break;
                }
                return res;
            }
        }

        public bool IsAnalyticsOpted
        {
            get
            {
                return PersistenceManager.Instance.IsAnalyticsOpted;
            }
        }

        public SettingsPage()
        {
            // Set before InitializeComponent so bindings created while the XAML loads already
            // resolve against this page's properties.
            BindingContext = this;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Turns off the drawer swipe while this page shows; nothing in this page turns it back
            // on.
            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false;

            // The getters have no change events of their own, so these calls make the bindings
            // re-read them; each string must match its property name exactly.
            OnPropertyChanged("PreferedTemperatureUnit");
            OnPropertyChanged("PreferedAppColorTheme");
            OnPropertyChanged("PreferedAutoConnectionMethod");
            OnPropertyChanged("IsAnalyticsOpted");
        }

        /// <summary>
        /// Each tap handler only awaits navigation to its selector page; the stored value is read
        /// again in OnAppearing on return.
        /// </summary>
        private async void TemperatureUnitStackLayoutGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToTemperatureUnitSelectorAsync();
        }

        private async void AppColorThemeStackLayoutGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToAppColorThemeSelectorAsync();
        }

        private async void AutoConnectionStackLayoutGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToAutoConnectionSelectorAsync();
        }

        private async void AnalyticsPreferenceStackLayoutGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToAnalyticsPreferenceSelectorAsync();
        }
    }
}
