/*
 * Keeps a fan section view model in step with the connected device's fan and sends the user's
 * changes back to the device. A lazily built adapter is given HandlePropertyChanged and Refresh as
 * callbacks: single property updates arrive through the first, whole-model reloads through the
 * second, and both copy Speed and Auto into this view model. User speed changes reach
 * HandleSpeedChanged, which writes to the device through ModelManager and then records telemetry.
 * The toggle command can only switch automatic mode off. Derived classes react to mode changes by
 * overriding AutoChanged.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Model.Shared.Logging;

namespace TORMETO.ViewModel.Sections.Fan.Devices
{
    public abstract class BaseDeviceFanSectionViewModel : BaseFanSectionViewModel<IDeviceFanModel>
    {
        private static ILog Log => LogProvider.For<BaseDeviceFanSectionViewModel>();
        private DeviceFanModelAdapter _sectionModelAdapter;
        /// <summary>
        /// The adapter is created on first access and then reused, so the callbacks are bound once
        /// for the life of this view model.
        /// </summary>
        protected override ISectionModelAdapter<IDeviceFanModel> SectionModelAdapter
        {
            get
            {
                if (_sectionModelAdapter == null)
                {
                    _sectionModelAdapter = new DeviceFanModelAdapter(HandlePropertyChanged, Refresh);
                }
                return _sectionModelAdapter;
            }
        }

        private AutoModeEnum _auto;
        public AutoModeEnum Auto
        {
            get => _auto;
            // AutoChanged is passed to SetProperty, which lets derived view models refresh values
            // that depend on the mode.
            set => SetProperty(ref _auto, value, AutoChanged);
        }

        public ICommand ToggleAutoCommand
        {
            get
            {
                // A new Command is built on every get; it does nothing unless Auto is currently
                // Auto.
                return new Command(async () =>
                {
                    try
                    {
                        if (Auto == AutoModeEnum.Auto)
                        {
                            // The local value is switched before the device call is awaited, so
                            // the view shows Off right away even if the call later fails.
                            Auto = AutoModeEnum.Off;
                            await ModelManager.Instance.SetConnectedDeviceFanAutoAsync(AutoModeEnum.Off);

                            // When no device is connected, GetModel returns null and reading Mode
                            // throws NullReferenceException, which the catch below ignores.
                            Tracker.TrackEvent(new FanAutoChangedTelemetryEvent(AutoModeEnum.Off, SectionModelAdapter.GetModel().Mode, ModelManager.Instance.IsSimulationMode));
                        }
                    }
                    catch (NullReferenceException)
                    {
                        //ignore
                    }
                    catch (Exception exception)
                    {
                        Log.ErrorException(exception.Message, exception);
                    }
                });
            }
        }

        private void Refresh(IDeviceFanModel fanModel)
        {
            // Both values are updated together so the shown speed matches the device's speed; the live
            // speed goes through HandleSpeedChanging so the fan images that follow it are told too.
            HandleSpeedChanging(Speed = fanModel.Speed);
            Auto = fanModel.Auto;
        }

        protected override async Task HandleSpeedChanged(double speed)
        {
            try
            {
                // Convert.ToInt32 rounds half to even, so 2.5 is sent as 2 and 3.5 as 4, while
                // telemetry records the unrounded value.
                await ModelManager.Instance.SetConnectedDeviceFanSpeedAsync(Convert.ToInt32(speed), CancellationToken.None);

                Tracker.TrackEvent(new FanSpeedChangedTelemetryEvent(speed, SectionModelAdapter.GetModel().Mode, ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException)
            {
                //ignore
            }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Notifications from senders that are not IDeviceFanModel, and properties other than Speed
        /// and Auto, are ignored.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IDeviceFanModel fanModel)
            {
                switch (e.PropertyName)
                {
                    case nameof(IDeviceFanModel.Speed):
                        HandleSpeedChanging(Speed = fanModel.Speed);
                        break;
                    case nameof(IDeviceFanModel.Auto):
                        Auto = fanModel.Auto;
                        break;
                }
            }
        }

        /// <summary>
        /// Empty by default; override it to react after Auto changes.
        /// </summary>
        protected virtual void AutoChanged()
        {

        }
    }
}
