/*
 * Lets the user choose Celsius or Fahrenheit. The constructor builds one cell per unit, flagged
 * from the stored preference. A tap writes the tapped unit to the persistence manager and then
 * resets every cell's flag. The selection handler clears the list's own highlight.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.View.Cells;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperatureUnitSelectorPage : TORMETOContentPage
    {
        /// <summary>
        /// Reads the persisted value on every access, so after the tap handler writes it this
        /// returns the new unit.
        /// </summary>
        TemperatureUnitEnum SelectedPreference => PersistenceManager.Instance.PreferedTemperatureUnit;

        public ObservableCollection<TemperatureUnitCell> TemperatureUnits { get; set; }

        public TemperatureUnitSelectorPage()
        {
            TemperatureUnits = new ObservableCollection<TemperatureUnitCell>
            {
                new TemperatureUnitCell(TemperatureUnitEnum.Celsius, SelectedPreference == TemperatureUnitEnum.Celsius),
                new TemperatureUnitCell(TemperatureUnitEnum.Fahrenheit, TemperatureUnitEnum.Fahrenheit == SelectedPreference)
            };

            BindingContext = this;

            InitializeComponent();
        }

        void OnTemperatureUnitTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is TemperatureUnitCell cell)
            {
                PersistenceManager.Instance.PreferedTemperatureUnit = cell.TemperatureUnit;

                foreach (var tempUnit in TemperatureUnits)
                {
                    // Compares against the re-read stored value. For example, tapping Fahrenheit
                    // leaves Fahrenheit true and Celsius false.
                    tempUnit.IsSelected = tempUnit.TemperatureUnit == SelectedPreference;
                }
            }

            // Runs even when the tapped item is not a cell, and then reports the unchanged stored
            // unit.
            Tracker.TrackEvent(new TemperatureUnitPreferenceChangedTelemetryEvent(PersistenceManager.Instance.PreferedTemperatureUnit));
        }

        /// <summary>
        /// Clearing SelectedItem removes the row highlight, so the shown choice comes only from
        /// each cell's IsSelected flag.
        /// </summary>
        void OnTemperatureUnitSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
