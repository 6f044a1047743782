/*
 * Settings page that lists the three auto-connection choices as selectable cells, with the stored
 * preference marked. Tapping a cell writes its value to the persistence manager, re-marks each
 * cell against the value read back, and sends a telemetry event. The list's selection is reset on
 * each change so the same row can be tapped again.
 */
using System.Collections.ObjectModel;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.View.Cells;
using TORMETO.View.Services.Managers;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoConnectionSelectorPage : TORMETOContentPage
    {
        /// <summary>
        /// Localization keys for the option labels, resolved once when the page is built.
        /// </summary>
        public const string AUTOCONNECT_OPTIONS_CONNECT_DISABLE = "settings_auto_connect_disabled";
        public const string AUTOCONNECT_OPTIONS_CONNECT_FIRST_FOUND = "settings_auto_connect_collision_connect_to_first";
        public const string AUTOCONNECT_OPTIONS_CONNECT_SINGLE_ONLY = "settings_auto_connect_collision_connect_single_only";

        /// <summary>
        /// Read from persistence on every access, so comparisons made after a write see the new
        /// value.
        /// </summary>
        private AutoConnectionEnum SelectedPreference
        {
            get => PersistenceManager.Instance.PreferedAutoConnectionMethod;
        }

        public ObservableCollection<SelectableCell<AutoConnectionEnum>> AutoConnectionOptions { get; set; }

        public AutoConnectionSelectorPage()
        {
            // Each cell starts selected only when its value equals the stored preference.
            AutoConnectionOptions = new ObservableCollection<SelectableCell<AutoConnectionEnum>>()
            {
                new SelectableCell<AutoConnectionEnum>(AutoConnectionEnum.Disabled, LocalizationManager.Instance.Localize(AUTOCONNECT_OPTIONS_CONNECT_DISABLE), SelectedPreference == AutoConnectionEnum.Disabled),
                new SelectableCell<AutoConnectionEnum>(AutoConnectionEnum.FirstDeviceFound, LocalizationManager.Instance.Localize(AUTOCONNECT_OPTIONS_CONNECT_FIRST_FOUND), AutoConnectionEnum.FirstDeviceFound == SelectedPreference),
                new SelectableCell<AutoConnectionEnum>(AutoConnectionEnum.SingleDeviceOnly, LocalizationManager.Instance.Localize(AUTOCONNECT_OPTIONS_CONNECT_SINGLE_ONLY), AutoConnectionEnum.SingleDeviceOnly == SelectedPreference),
            };

            // The page is its own binding source, so the XAML list can bind to
            // AutoConnectionOptions.
            BindingContext = this;

            InitializeComponent();
        }

        void OnAutoConnectionOptionTapped(object sender, ItemTappedEventArgs e)
        {
            // The telemetry event below fires even when the tapped item is not a cell, and then
            // reports the unchanged preference.
            if (e.Item is SelectableCell<AutoConnectionEnum> selectedCell)
            {
                // Persist first, because the loop compares against the stored value. For example,
                // tapping FirstDeviceFound leaves only that cell selected.
                PersistenceManager.Instance.PreferedAutoConnectionMethod = selectedCell.Value;
                foreach (var option in AutoConnectionOptions)
                {
                    option.IsSelected = option.Value == SelectedPreference;
                }
            }
            // Log the preference change
            Tracker.TrackEvent(new AutoConnectPreferenceChangedTelemetryEvent(SelectedPreference));
        }

        void OnAutoConnectionOptionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // deselect the item so that the next auto-connection value can be selected
            ((ListView)sender).SelectedItem = null;
        }
    }
}
