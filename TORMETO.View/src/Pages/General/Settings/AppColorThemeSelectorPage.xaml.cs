/*
 * Settings page that lets the user choose a light or dark app color theme. The constructor builds
 * two selectable cells, each marked selected when it matches the persisted preference. Tapping a
 * cell stores its value, re-syncs every cell's selection flag from persistence, records a
 * telemetry event and, on iOS, reinitializes master-detail navigation.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.View.Cells;
using TORMETO.View.Services.Managers;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppColorThemeSelectorPage : TORMETOContentPage
    {
        public const string APPCOLORTHEME_OPTIONS_LIGHT = "appcolortheme_selector_option_light";
        public const string APPCOLORTHEME_OPTIONS_DARK = "appcolortheme_selector_option_dark";

        /// <summary>
        /// Read from persistence on every access, so after the write in the tap handler it returns
        /// the newly stored theme.
        /// </summary>
        private AppColorThemeEnum SelectedPreference => PersistenceManager.Instance.PreferedAppColorTheme;

        public ObservableCollection<SelectableCell<AppColorThemeEnum>> AppColorThemes { get; set; }

        public AppColorThemeSelectorPage()
        {
            this.AppColorThemes = new ObservableCollection<SelectableCell<AppColorThemeEnum>>()
            {
                new SelectableCell<AppColorThemeEnum>(AppColorThemeEnum.Light, LocalizationManager.Instance.Localize(APPCOLORTHEME_OPTIONS_LIGHT), SelectedPreference == AppColorThemeEnum.Light),
                new SelectableCell<AppColorThemeEnum>(AppColorThemeEnum.Dark, LocalizationManager.Instance.Localize(APPCOLORTHEME_OPTIONS_DARK), AppColorThemeEnum.Dark == SelectedPreference)
            };
            // The binding context is set before the XAML loads, so its bindings resolve against
            // this page's AppColorThemes.
            this.BindingContext = this;
            InitializeComponent();
        }

        private void OnAppColorThemeOptionTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is SelectableCell<AppColorThemeEnum> selectableCell)
            {
                PersistenceManager.Instance.PreferedAppColorTheme = selectableCell.Value;
                foreach (var item in AppColorThemes)
                {
                    // Every cell is recomputed, so the previously selected cell is cleared and
                    // only the stored theme stays marked.
                    item.IsSelected = item.Value == SelectedPreference;
                }
            }

            // This runs even when the tapped item is not a theme cell, and then it reports the
            // unchanged preference.
            Tracker.TrackEvent(new AppColorThemePreferenceChangedTelemetryEvent(SelectedPreference));

            if (Device.RuntimePlatform == Device.iOS)
            {
                TORMETO.View.Navigation.MasterDetailNavigationManager.Instance.Initialize();
            }
        }

        private void OnAppColorThemeOptionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
