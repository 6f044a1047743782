/*
 * View model for a connected device's global lights. It mirrors the model's control scheme,
 * intensity and auto mode, and sends user actions to ModelManager.Instance. A lazily built adapter
 * sends whole-model reloads to Refresh and single property changes to HandleModelPropertyChanged.
 * Each command awaits its ModelManager call and records a telemetry event that carries the
 * simulation-mode flag. NullReferenceException is swallowed and any other exception is logged, so
 * no command rethrows.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using System.Windows.Input;
using Xamarin.Forms;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System.ComponentModel;

namespace TORMETO.ViewModel.Sections.Lights.Devices.Global
{
    public class DeviceGlobalLightsViewModel : DeviceLightSectionViewModel<IDeviceGlobalLightsModel>
    {
        private DeviceGlobalLightsModelAdapter _sectionModelAdapter;
        private GlobalControlSchemeEnum _controlScheme;

        /// <summary>
        /// The logger is fetched from LogProvider on every access; it is not cached.
        /// </summary>
        private static ILog Log
        {
            get { return LogProvider.For<DeviceGlobalLightsViewModel>(); }
        }

        protected override ISectionModelAdapter<IDeviceGlobalLightsModel> SectionModelAdapter
        {
            // The adapter is created on first read and reused after that; the two callbacks passed
            // here are the only way model updates reach this view model.
            get { return _sectionModelAdapter ?? (_sectionModelAdapter = new DeviceGlobalLightsModelAdapter(HandleModelPropertyChanged, Refresh)); }
        }

        #region Properties

        protected GlobalControlSchemeEnum ControlScheme
        {
            get { return _controlScheme; }
            set
            {
                // IsInRaiseLowerMode and IsInSliderMode are computed from this value and have no
                // fields of their own, so both are notified after every set.
                SetProperty(ref _controlScheme, value);
                NotifyPropertyChanged("IsInRaiseLowerMode");
                NotifyPropertyChanged("IsInSliderMode");
            }
        }

        public bool IsInRaiseLowerMode
        {
            get { return ControlScheme == GlobalControlSchemeEnum.RaiseLower; }
        }

        public bool IsInSliderMode
        {
            // If ControlScheme is neither RaiseLower nor SliderMode, this flag and
            // IsInRaiseLowerMode are both false.
            get { return ControlScheme == GlobalControlSchemeEnum.SliderMode; }
        }

        #endregion

        #region Commands

        public override System.Windows.Input.ICommand ToggleAutoCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // The command only switches Auto off; if Auto is in any other state,
                        // nothing is sent and no telemetry is recorded.
                        if (Auto == AutoModeEnum.Auto)
                        {
                            // need to do this so the button does not revert back when if turns Off - needs to wait for the response from firmware then call model to update
                            // when a user changes the value optimistically update the UI then run in thread to update the value after
                            Auto = AutoModeEnum.Off;

                            await ModelManager.Instance.SetConnectedDeviceGlobalLightAutoAsync(AutoModeEnum.Off);

                            // Telemetry is recorded only after the call succeeds; if the call
                            // throws, the local Auto value stays Off and the error is only logged.
                            Tracker.TrackEvent(new GlobalLightsAutoChangedTelemetryEvent(AutoModeEnum.Off, ModelManager.Instance.IsSimulationMode));
                        }
                    }
                    catch (NullReferenceException)
                    {
                        // ignore, it's ok that nobody responded because they might not subscribe to this event
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorException(ex.Message, ex);
                    }
                });
            }
        }

        public ICommand RaiseOrLowerCommand
        {
            get
            {
                return new Command<bool>(async raise =>
                {
                    try
                    {
                        // true raises the intensity and false lowers it; both paths record the
                        // raise flag in telemetry after the model call finishes.
                        if (raise)
                        {
                            // Range guarded on control level
                            await ModelManager.Instance.RaiseConnectedDeviceGlobalLightIntensityAsync();
                            Tracker.TrackEvent(new GlobalLightsRaiseLowerTelemetryEvent(raise, ModelManager.Instance.IsSimulationMode));
                            // Returning here makes the lower call below run only when raise is
                            // false.
                            return;
                        }

                        await ModelManager.Instance.LowerConnectedDeviceGlobalLightIntensityAsync();
                        Tracker.TrackEvent(new GlobalLightsRaiseLowerTelemetryEvent(raise, ModelManager.Instance.IsSimulationMode));
                    }
                    catch (NullReferenceException)
                    {
                        // ignore, it's ok that nobody responded because they might not subscribe to this event
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorException(ex.Message, ex);
                    }
                });
            }
        }

        public Command ToggleLightsOnCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // On and off are separate commands rather than one toggle, so each one
                        // states its target directly.
                        await ModelManager.Instance.ToggleGlobalLightsOnAsync();
                        Tracker.TrackEvent(new GlobalLightsToggleOnTelemetryEvent(ModelManager.Instance.IsSimulationMode));
                    }
                    catch (NullReferenceException)
                    {
                        // ignore, it's ok that nobody responded because they might not subscribe to this event
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorException(ex.Message, ex);
                    }
                });
            }
        }

        public Command ToggleLightsOffCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await ModelManager.Instance.ToggleGlobalLightsOffAsync();
                        Tracker.TrackEvent(new GlobalLightsToggleOffTelemetryEvent(ModelManager.Instance.IsSimulationMode));
                    }
                    catch (NullReferenceException)
                    {
                        // ignore, it's ok that nobody responded because they might not subscribe to this event
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorException(ex.Message, ex);
                    }
                });
            }
        }

        #endregion

        protected void Refresh(IDeviceGlobalLightsModel globalLightsModel)
        {
            ControlScheme = globalLightsModel.ControlScheme;
            // LiveIntensity is assigned first, then Intensity gets the same value, so both
            // bindings agree after a reload.
            Intensity = (LiveIntensity = globalLightsModel.Intensity);
            Auto = globalLightsModel.Auto;
        }

        protected override async Task HandleIntensityChanged(double intensity)
        {
            try
            {
                // Convert.ToInt32 rounds to the nearest whole number with ties going to even, so
                // 42.5 becomes 42 and 43.5 becomes 44; the device and telemetry receive the same
                // rounded value.
                await ModelManager.Instance.SetConnectedDeviceGlobalLightIntensityAsync(System.Convert.ToInt32(intensity));
                Tracker.TrackEvent(new GlobalLightsIntensityChangedTelemetryEvent(System.Convert.ToInt32(intensity), ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException)
            {
                // ignore, it's ok that nobody responded because they might not subscribe to this event
            }
            catch (Exception ex)
            {
                Log.ErrorException(ex.Message, ex);
            }
        }

        protected void HandleModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from a sender that is not a global-lights model are ignored.
            var globalLightsModel = sender as IDeviceGlobalLightsModel;
            if (globalLightsModel == null)
            {
                return;
            }

            // Only Intensity and Auto are mirrored here; ControlScheme and any other property name
            // fall through, and ControlScheme is set only in Refresh.
            switch (e.PropertyName)
            {
                case "Intensity":
                    // The model's intensity is converted to double and copied into both
                    // LiveIntensity and Intensity, matching Refresh.
                    Intensity = (LiveIntensity = Convert.ToDouble(globalLightsModel.Intensity));
                    break;
                case "Auto":
                    Auto = globalLightsModel.Auto;
                    break;
                default:
                    break;
            }
        }
    }
}
