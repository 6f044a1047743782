/*
 * Abstract view model for the device's global blinds section that keeps level, auto mode and
 * control scheme in step with the connected device. The constructor pulls the model through a
 * lazily built adapter and seeds state via Refresh, after which the adapter routes model
 * notifications into HandlePropertyChanged. User actions go to ModelManager.Instance and are
 * followed by a telemetry event. Derived classes extend Refresh and HandlePropertyChanged with
 * rotation.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Global
{
    public abstract class BaseDeviceGlobalBlindsSectionViewModel : BaseDeviceBlindSectionViewModel<IDeviceGlobalBlindsModel>
    {
        private DeviceGlobalBlindsModelAdapter _sectionModelAdapter;

        private GlobalControlSchemeEnum _controlScheme;

        private static ILog Log => LogProvider.For<BaseDeviceGlobalBlindsSectionViewModel>();

        /// <summary>
        /// Built on first access, which happens in the constructor; Refresh and
        /// HandlePropertyChanged are virtual, so these delegates reach derived overrides.
        /// </summary>
        protected override ISectionModelAdapter<IDeviceGlobalBlindsModel> SectionModelAdapter =>
            _sectionModelAdapter ??= new DeviceGlobalBlindsModelAdapter(HandlePropertyChanged, Refresh);

        protected GlobalControlSchemeEnum ControlScheme
        {
            get => _controlScheme;
            set
            {
                SetProperty(ref _controlScheme, value);

                // IsInRaiseLowerMode is computed from ControlScheme, so its change has to be
                // raised here by hand.
                NotifyPropertyChanged(nameof(IsInRaiseLowerMode));
            }
        }

        public bool IsInRaiseLowerMode => ControlScheme == GlobalControlSchemeEnum.RaiseLower;

        /// <summary>
        /// A new Command is built on each read, and it can only switch auto off: when Auto is Auto,
        /// level and rotation auto are cleared locally before the device call, and in any other
        /// state nothing happens. NullReferenceException is swallowed unlogged; other errors are
        /// logged.
        /// </summary>
        public override ICommand ToggleAutoCommand => new Command(async () =>
        {
            try
            {
                if (Auto == AutoModeEnum.Auto)
                {
                    LevelAuto = AutoModeEnum.Off;

                    RotationAuto = AutoModeEnum.Off;

                    await ModelManager.Instance.SetConnectedDeviceGlobalBlindsAutoAsync(AutoModeEnum.Off);

                    Tracker.TrackEvent(new BlindsChangedTelemetryEvent("Auto", AutoModeEnum.Off.ToString(),
                        ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        });

        /// <summary>
        /// The bool argument picks the direction, true raising and false lowering, and each is
        /// tracked as a RaiseLowerEvent.
        /// </summary>
        public ICommand RaiseOrLowerCommand => new Command<bool>(async raise =>
        {
            try
            {
                if (raise)
                {
                    await ModelManager.Instance.RaiseConnectedDeviceGlobalBlindsLevelAsync();

                    Tracker.TrackEvent(new BlindsChangedTelemetryEvent("RaiseLowerEvent", "Raised", ModelManager.Instance.IsSimulationMode));
                }
                else
                {
                    await ModelManager.Instance.LowerConnectedDeviceGlobalBlindsLevelAsync();

                    Tracker.TrackEvent(new BlindsChangedTelemetryEvent("RaiseLowerEvent", "Lowered", ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        });

        /// <summary>
        /// A connected device must be present, because GetModel returns null otherwise and reading
        /// BlindConfiguration throws. Refresh is virtual, so a derived override loads rotation
        /// state here as well.
        /// </summary>
        protected BaseDeviceGlobalBlindsSectionViewModel()
        {
            var model = SectionModelAdapter.GetModel();

            BlindConfiguration = model.BlindConfiguration;

            ControlScheme = model.ControlScheme;

            Refresh(model);
        }

        protected override void Refresh(IDeviceGlobalBlindsModel blindModel)
        {
            LiveLevel = Level = blindModel.Level;

            LevelAuto = blindModel.LevelAuto;
        }

        protected override async Task HandleLevelChangedAsync(double level)
        {
            try
            {
                // Convert.ToInt32 rounds to nearest with ties to even, so 42.5 is sent as 42 and
                // 43.5 as 44, while the telemetry below records the unrounded value.
                await ModelManager.Instance.SetConnectedDeviceGlobalBlindsLevelAsync(Convert.ToInt32(level));

                Tracker.TrackEvent(new BlindsChangedTelemetryEvent("level", level.ToString(), ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        }

        protected override void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications from other senders are ignored, and only Level and LevelAuto are
            // handled here.
            if (!(sender is IDeviceGlobalBlindsModel deviceGlobalBlindsModel))
            {
                return;
            }

            switch (e.PropertyName)
            {
                case nameof(IDeviceGlobalBlindsModel.Level):
                {
                    LiveLevel = Level = deviceGlobalBlindsModel.Level;

                    break;
                }
                case nameof(IDeviceGlobalBlindsModel.LevelAuto):
                {
                    LevelAuto = deviceGlobalBlindsModel.LevelAuto;

                    break;
                }
            }
        }
    }
}
