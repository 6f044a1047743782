/*
 * Shows one light group of the connected device as a bindable item. The constructor copies the
 * group's fixed identity and configuration, and Refresh loads its changing values. After that, the
 * adapter sends single property changes to HandlePropertyChanged and full reloads to Refresh. User
 * commands call ModelManager with this group's Index and then record a telemetry event. For CCT
 * groups the inherited Intensity holds a colour temperature kept within MinCCT..MaxCCT, and the
 * slider uses a 0–100 scale mapped linearly onto that range.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Input;

using Xamarin.Forms;

using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Model.Shared.Logging;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.ViewModel.Navigation.Request;

namespace TORMETO.ViewModel.Sections.Lights.Devices.Groups
{
    public class DeviceLightGroupItemViewModel : DeviceLightSectionViewModel<IDeviceLightGroupModel>
    {
        #region Logging

        private static ILog Log => LogProvider.For<DeviceLightGroupItemViewModel>();

        #endregion

        #region Fields

        private DeviceLightGroupItemModelAdapter _sectionModelAdapter;
        private Color _color;

        #endregion

        #region Public Properties

        public int Index { get; }

        public string Name { get; }

        public bool HasColorSupport { get; }

        public LightConfigurationEnum LightConfiguration { get; }

        public int MinCCT { get; private set; }

        public int MaxCCT { get; private set; }

        public override double Intensity
        {
            get => base.Intensity; set
            {
                // For CCT groups the value is clamped to the current range; with MinCCT 2700 and
                // MaxCCT 6500, a value of 7000 becomes 6500 and 2000 becomes 2700. Other groups
                // take the value unchanged.
                base.Intensity = IsCCTGroup ? Math.Min(Math.Max(value, MinCCT), MaxCCT) : value;
                // The slider position is derived from Intensity, so bindings must be told it
                // changed whenever Intensity does.
                NotifyPropertyChanged(nameof(CurrentSliderIntervalForCCT));
            }
        }

        public int CurrentSliderIntervalForCCT
        {
            get => CctToInterval((int)Intensity); set 
            {
                Intensity = IntervalToCct(value);
                NotifyPropertyChanged(nameof(CurrentSliderIntervalForCCT));
            } 
        }

        /// <summary>
        /// Integer arithmetic truncates. With range 2700..6500, a cct of 4600 gives 1900*100/3800 =
        /// 50. A zero-width range returns 0 instead of dividing by zero.
        /// </summary>
        private int CctToInterval(int cct) => (MaxCCT - MinCCT != 0) ? ((cct - MinCCT) * 100 / (MaxCCT - MinCCT)) : 0;

        /// <summary>
        /// This is the inverse of CctToInterval. With range 2700..6500, interval 50 gives
        /// 50*3800/100 + 2700 = 4600.
        /// </summary>
        private int IntervalToCct(int interval) => (interval * (MaxCCT - MinCCT) / 100) + MinCCT;

        public bool HasDimSupport => LightConfiguration.HasFlag(LightConfigurationEnum.Dim);

        public Color Color { get => _color; set => SetProperty(ref _color, value); }

        public bool IsCCTGroup => LightConfiguration.HasFlag(LightConfigurationEnum.CCT);

        protected override ISectionModelAdapter<IDeviceLightGroupModel> SectionModelAdapter
        {
            get
            {

                if (_sectionModelAdapter is null)
                {
                    // The adapter is created on first access and captures Index. It is given
                    // HandlePropertyChanged for single property updates and Refresh for full
                    // reloads.
                    _sectionModelAdapter = new DeviceLightGroupItemModelAdapter(Index, HandlePropertyChanged, Refresh);
                }

                return _sectionModelAdapter;
            }
        }

        /// <summary>
        /// On maps to 100 and off to 0, both passed through the inherited IntensityChangedCommand.
        /// </summary>
        public Command<bool> ToggleIntensityCommand => new Command<bool>(isToggled => IntensityChangedCommand.Execute(isToggled ? 100.0 : 0.0));

        public Command NavigateToColorPickerCommand => new Command(() => ViewModelManager.Instance.NavigationService.Navigate<DeviceLightGroupColorPickerNavigationRequest>(new DeviceLightGroupColorPickerNavigationRequest { Index = Index }));

        /// <summary>
        /// While the slider moves, its 0–100 position is converted to kelvin before being handed to
        /// the in-progress change handling.
        /// </summary>
        public ICommand CCTChangingCommand => new Command<double>(interval => HandleIntensityChanging(IntervalToCct(Convert.ToInt32(interval))));

        public ICommand CCTChangedCommand => new Command<double>(async (interval) =>
        {
            try
            {
                int kelvin = IntervalToCct(Convert.ToInt32(interval));

                // The kelvin value goes through the same group intensity call that dimmable groups
                // use for brightness.
                await Model.ModelManager.Instance.SetConnectedDeviceLightGroupIntensityAsync(Index, kelvin);

                Tracker.TrackEvent(new LightsGroupChangedTelemetryEvent("Cct", $"{kelvin}", Index, Name, Model.ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException) { }
            catch (Exception ex) { Log.ErrorException(ex.Message, ex); }
            finally 
            {
                // This runs in finally so the changing state is cleared even when the send fails
                // or throws.
                HandleChanging(false);
            }

        }); 
        
        public override ICommand ToggleAutoCommand => new Command(async () =>
        {
            try
            {
                // Only manual (Off) switches to Auto. In any other state the command does nothing.
                if (Auto == AutoModeEnum.Off)
                {
                    // Auto is set locally before the device call is awaited, so the bound state
                    // updates at once.
                    Auto = AutoModeEnum.Auto;
                    await Model.ModelManager.Instance.SetConnectedDeviceLightGroupAutoAsync(Index, AutoModeEnum.Auto);

                    Tracker.TrackEvent(new LightsGroupChangedTelemetryEvent("Auto", $"{AutoModeEnum.Auto}", Index, Name, Model.ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException) { }
            catch (Exception ex) { Log.ErrorException(ex.Message, ex); }
        });

        public ICommand RaiseOrLowerCommand => new Command<bool>(async (raise) =>
        {
            try
            {
                if (raise)
                {
                    await Model.ModelManager.Instance.RaiseConnectedDeviceLightGroupIntensityAsync(Index);

                    // Raise and lower are relative steps, so no value is recorded with the event.
                    Tracker.TrackEvent(new LightsGroupChangedTelemetryEvent("Raise", "", Index, Name, Model.ModelManager.Instance.IsSimulationMode));
                }
                else
                {
                    await Model.ModelManager.Instance.LowerConnectedDeviceLightGroupIntensityAsync(Index);

                    Tracker.TrackEvent(new LightsGroupChangedTelemetryEvent("Lower", "", Index, Name, Model.ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException) { }
            catch (Exception ex) { Log.ErrorException(ex.Message, ex); }
        });

        #endregion

        #region Construction

        public DeviceLightGroupItemViewModel(IDeviceLightGroupModel lightGroupModel)
        {
            Index = lightGroupModel.Index;
            Name = lightGroupModel.Name;
            // Colour support is fixed once here, from whether the model has a colour at
            // construction.
            HasColorSupport = lightGroupModel.Color.HasValue;
            LightConfiguration = lightGroupModel.LightConfiguration;

            // Refresh also sets MinCCT and MaxCCT, which the Intensity clamp and the slider
            // mapping depend on.
            Refresh(lightGroupModel);
        }

        #endregion

        #region Private Methods

        private void Refresh(IDeviceLightGroupModel lightGroupModel)
        {
            // The range is assigned before Intensity, so the clamp on the next line uses the new
            // bounds and not the old ones.
            MinCCT = lightGroupModel.MinCCT;
            MaxCCT = lightGroupModel.MaxCCT;
            Intensity = LiveIntensity = lightGroupModel.Intensity;
            // Color.Default stands in when the model has no colour.
            Color = lightGroupModel.Color ?? Color.Default;
            Auto = lightGroupModel.Auto;
        }

        protected async override Task HandleIntensityChanged(double intensity)
        {
            try
            {
                // Convert.ToInt32 rounds halves to the nearest even number, so 48.5 is sent as 48
                // and 49.5 as 50.
                await Model.ModelManager.Instance.SetConnectedDeviceLightGroupIntensityAsync(Index, Convert.ToInt32(intensity));

                Tracker.TrackEvent(new LightsGroupChangedTelemetryEvent("Intensity", $"{intensity}", Index, Name, Model.ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException) { }
            catch (Exception ex) { Log.ErrorException(ex.Message, ex); }
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IDeviceLightGroupModel lightGroupModel)
            {
                // Property names other than these three are ignored.
                switch (e.PropertyName)
                {
                    case nameof(lightGroupModel.Intensity):

                        Intensity = lightGroupModel.Intensity;

                        // While a change is in progress, LiveIntensity is left alone so a device
                        // update does not overwrite it partway through.
                        if (!Changing)
                        {
                            LiveIntensity = Intensity;
                        }
                        break;

                    case nameof(lightGroupModel.Color):

                        Color = lightGroupModel.Color ?? Color.Default;

                        break;

                    case nameof(lightGroupModel.Auto):

                        Auto = lightGroupModel.Auto;

                        break;
                }
            }
        }

        #endregion
    }
}
