/*
 * Base view model for a temperature section bound to the connected device. On construction it
 * reads the device model's unit, setpoint range, step, precision and sensor flags through a lazily
 * built adapter. It takes the display unit from persisted preferences. Afterwards the adapter
 * calls Refresh with a whole model, and HandleModelPropertyChanged for single property changes.
 * These copy setpoint, humidity, CO2 level and HVAC mode into notifying properties. User edits go
 * the other way through SetpointChangedCommand, which snaps the value, sends it to the device and
 * records telemetry.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using Xamarin.Forms;
using System.Threading;

using TORMETO.Shared.Persistence;

using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;

namespace TORMETO.ViewModel.Sections.Temperature.Devices
{
    public abstract class BaseDeviceTemperatureSectionViewModel : BaseTemperatureSectionViewModel<IDeviceTemperatureModel>
    {
        private int _humidity;
        private int _co2Level;
        private HVACModeEnum _HVACMode;
        /// <summary>
        /// Created on the first read of SectionModelAdapter and reused for every later read.
        /// </summary>
        private ISectionModelAdapter<IDeviceTemperatureModel> _sectionModelAdapter;

        /// <summary>
        /// Calls LogProvider.For on every access instead of holding a logger in a field.
        /// </summary>
        private static ILog Log => LogProvider.For<BaseDeviceTemperatureSectionViewModel>();

        // Properties
        public bool HasHumidity { get; set; }
        public int Humidity
        {
            get { return _humidity; }
            set { SetProperty(ref _humidity, value); }
        }

        /// <summary>
        /// HasHumidity and HasCO2 are plain auto-properties that raise no change notification; they
        /// are set only in the constructor, so bindings see the values read there.
        /// </summary>
        public bool HasCO2 { get; set; }
        public int CO2Level
        {
            get { return _co2Level; }
            set { SetProperty(ref _co2Level, value); }
        }

        public HVACModeEnum HVACMode
        {
            get { return _HVACMode; }
            set { SetProperty(ref _HVACMode, value); }
        }

        protected override ISectionModelAdapter<IDeviceTemperatureModel> SectionModelAdapter
        {
            get {
                // The constructor reads this property, so the adapter exists by the end of
                // construction, with both callbacks pointing at this instance.
                if (_sectionModelAdapter == null)
                {
                    _sectionModelAdapter = new DeviceTemperatureModelAdapter(HandleModelPropertyChanged, Refresh);
                }
                return _sectionModelAdapter;
            }
        }

        public override ICommand SetpointChangedCommand => new Command<double>(async (setpoint) => {
            try
            {
                // The value is snapped before it is sent, and telemetry records the snapped value,
                // not the raw one.
                setpoint = CalculateDeviceUnitStepFormattedSetpoint(setpoint);
                // A new CancellationToken() can never be cancelled, so the request runs until it
                // completes or fails.
                await ModelManager.Instance.SetConnectedDeviceTemperatureSetpointAsync(setpoint, new CancellationToken());
                // Reached only when the send did not throw, so failed sends are not tracked.
                Tracker.TrackEvent(new TemperatureSetpointChangedTelemetryEvent(setpoint, DisplayTemperatureUnit, HVACMode.ToString(), ModelManager.Instance.IsSimulationMode));
            }
            catch(NullReferenceException)
            { /* Don't worry about NullReferenceExceptions thrown from the model */ }
            catch(Exception ex)
            {
                // Any other failure is logged and dropped; nothing is raised to the view, and
                // Setpoint is not reverted here.
                Log.ErrorException(ex.Message, ex);
            }
        }); 

        // Constructor
        public BaseDeviceTemperatureSectionViewModel()
        {
            // When no device is connected the model is null, and the range, step, precision and
            // sensor flags keep their default values.
            IDeviceTemperatureModel model = SectionModelAdapter.GetModel();
            if (model != null)
            {
                DeviceTemperatureUnit = model.TemperatureUnit;
                MinimumSetpoint = model.MinimumSetpoint;
                MaximumSetpoint = model.MaximumSetpoint;
                SetpointStep = model.SetpointStep;
                DisplayPrecision = model.DisplayPrecision;
                HasHumidity = model.HasHumidity;
                HasCO2 = model.HasCO2;
            }
            // Set whether or not a model was found.
            DisplayTemperatureUnit = PersistenceManager.Instance.PreferedTemperatureUnit; 
        }

        protected virtual void Refresh(IDeviceTemperatureModel temperatureModel)
        {
            DisplayTemperatureUnit = PersistenceManager.Instance.PreferedTemperatureUnit;
            // Setpoint and LiveSetpoint both receive the model's value, so a view showing either
            // one agrees after a refresh.
            Setpoint = LiveSetpoint = temperatureModel.Setpoint;
            Humidity = temperatureModel.Humidity;
            CO2Level = temperatureModel.CO2Level;
            HVACMode = temperatureModel.HVACMode;
        }

        protected virtual void HandleModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events from senders of any other type are ignored.
            if (sender is IDeviceTemperatureModel model)
            {
                switch (args.PropertyName)
                {
                    case "Setpoint":
                        // Unlike Refresh, this updates only Setpoint and leaves LiveSetpoint
                        // untouched.
                        Setpoint = model.Setpoint;
                        break;
                    case "Humidity":
                        Humidity = model.Humidity;
                        break;
                    case "CO2Level":
                        CO2Level = model.CO2Level;
                        break;
                    case "HVACMode":
                        HVACMode = model.HVACMode;
                        break;
                    // Any other property name, such as a change of unit or setpoint range, is not
                    // copied after construction.
                    default:
                        break;
                }
            }
        }
    }
}
