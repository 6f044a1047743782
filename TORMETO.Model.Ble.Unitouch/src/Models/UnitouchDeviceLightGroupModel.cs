/*
 * Holds one indexed light group of a device as observable state, including its name, enabled flag,
 * intensity, optional color, CCT bounds and auto mode, and writes intensity, single-step raise or
 * lower, auto mode and color to it over BLE. The index given to the constructor is handed to each
 * of the three requests it builds. Every write runs the same cycle: restart the shared stopwatch,
 * send, send once more if the returned value differs, invoke WriteSuccessCallback only on a match,
 * report a missing characteristic through WriteFailedCallback, then record the elapsed time as
 * telemetry for the device id. None of the writes assign the local properties.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Writes;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Model.Ble.Unitouch.Models
{
    public class UnitouchDeviceLightGroupModel : ObservableObject, IDeviceLightGroupModel
    {
        private static ILog Log => LogProvider.For<UnitouchDeviceLightGroupModel>();

        private readonly Guid _deviceId;
        private int _intensity;
        /// <summary>
        /// Nullable, unlike the Color that SetColorAsync takes; that method never assigns this
        /// property.
        /// </summary>
        private Color? _color;
        private bool _hasAuto;
        private AutoModeEnum _auto;

        public int Index { get; internal set; }

        public string Name { get; internal set; }

        public bool IsEnabled { get; internal set; }

        public int Intensity
        {
            get => _intensity;
            set => SetProperty(ref _intensity, value);
        }

        public LightConfigurationEnum LightConfiguration { get; internal set; }

        public Color? Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public int MinCCT { get; internal set; }

        public int MaxCCT { get; internal set; }

        /// <summary>
        /// Whether or not this device supports Auto
        /// </summary>
        public bool HasAuto
        {
            get => _hasAuto;
            set
            {
                // The field is set before Auto so that the Auto getter sees the new flag; enabling
                // support resets the mode to Off and disabling it stores Disabled, discarding any
                // earlier mode.
                _hasAuto = value;
                Auto = _hasAuto ? AutoModeEnum.Off : AutoModeEnum.Disabled;
            }
        }

        public AutoModeEnum Auto
        {
            // Reports Disabled whenever auto is unsupported, whatever _auto holds.
            get => HasAuto ? _auto : AutoModeEnum.Disabled;
            set => SetProperty(ref _auto, value);
        }

        /// <summary>
        /// Write request success callback.
        /// </summary>
        public Action WriteSuccessCallback { get; set; }

        /// <summary>
        /// Write request failure callback.
        /// </summary>
        public Action<Exception> WriteFailedCallback { get; set; }

        private WriteLightGroupIntensityRequest WriteLightIntensityRequest { get; }

        private WriteLightGroupAutoRequest WriteLightAutoRequest { get; }

        private WriteLightGroupColorRequest WriteLightColorRequest { get; }

        /// <summary>
        /// Shared by all five write methods; each call restarts it, so a measured time always
        /// starts at the latest Restart.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public UnitouchDeviceLightGroupModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId, int index)
        {
            _deviceId = deviceId;
            // Index is assigned first because each request constructor below is given Index.
            Index = index;
            WriteLightIntensityRequest = new WriteLightGroupIntensityRequest(new BleRequestConfig(connection, uuidProvider), Index);

            WriteLightAutoRequest = new WriteLightGroupAutoRequest(new BleRequestConfig(connection, uuidProvider), Index);

            WriteLightColorRequest = new WriteLightGroupColorRequest(new BleRequestConfig(connection, uuidProvider), Index);
        }

        public async Task SetIntensityAsync(int intensity, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // The group's current Auto value is sent together with the requested intensity.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = intensity,
                    Auto = Auto,
                };
                var output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                // A returned intensity that differs from the requested one causes exactly one
                // resend. Example: requesting 70 and getting 68 sends 70 again; a second 68 ends
                // the method without either callback.
                if (intensity != output.Intensity)
                {
                    output = await WriteLightIntensityRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (intensity == output.Intensity)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException bleGattNotFoundException)
            {
                // Only a missing characteristic is caught; the failure callback receives a new
                // WriteFailedException, not the caught one, and any other exception escapes before
                // the stopwatch stops, so no telemetry event is sent.
                Log.ErrorException(bleGattNotFoundException.Message, bleGattNotFoundException);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            // Runs after a match, after an unmatched second reply and after the caught failure, so
            // all three are timed.
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        public async Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // Only Intensity is set, to the RAISE_SINGLE constant instead of a level, and the
                // write counts as successful when the request returns that same constant.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = WriteLightRequestArgs.RAISE_SINGLE,
                };
                var output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                if (WriteLightRequestArgs.RAISE_SINGLE != output.Intensity)
                {
                    output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                }

                if (WriteLightRequestArgs.RAISE_SINGLE == output.Intensity)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException bleGattNotFoundException)
            {
                Log.ErrorException(bleGattNotFoundException.Message, bleGattNotFoundException);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        public async Task ApplyLowerAsync(CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // Same pattern as ApplyRaiseAsync, using LOWER_SINGLE.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = WriteLightRequestArgs.LOWER_SINGLE
                };
                var output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                if (WriteLightRequestArgs.LOWER_SINGLE != output.Intensity)
                {
                    output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                }

                if (WriteLightRequestArgs.LOWER_SINGLE == output.Intensity)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException bleGattNotFoundException)
            {
                Log.ErrorException(bleGattNotFoundException.Message, bleGattNotFoundException);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        public async Task SetAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // Uses the auto request, sending the group's current Intensity with the requested
                // mode; only the returned Auto decides success or the resend.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = Intensity,
                    Auto = auto,
                };
                var output = await WriteLightAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                if (auto != output.Auto)
                {
                    output = await WriteLightAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (auto == output.Auto)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException bleGattNotFoundException)
            {
                Log.ErrorException(bleGattNotFoundException.Message, bleGattNotFoundException);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        public async Task SetColorAsync(Color color, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // The result is compared with the requested color using Color's equality operator;
                // a mismatch sends the same color once more, and a second mismatch ends the method
                // without invoking either callback.
                var output = await WriteLightColorRequest.GetRequestTask(color, cancellationToken);
                if (color != output)
                {
                    output = await WriteLightColorRequest.GetRequestTask(color, cancellationToken);
                }

                if (color == output)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException bleGattNotFoundException)
            {
                Log.ErrorException(bleGattNotFoundException.Message, bleGattNotFoundException);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }
    }
}
