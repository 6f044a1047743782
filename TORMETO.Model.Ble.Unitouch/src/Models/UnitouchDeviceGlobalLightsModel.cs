/*
 * Mirrors a device's global light intensity and auto mode as observable properties and writes
 * changes to the device over a BLE connection. Each write method restarts one shared stopwatch,
 * sends a request, sends it once more if the returned value differs from the one asked for, and
 * invokes WriteSuccessCallback only on a match. A missing characteristic is logged and reported
 * through WriteFailedCallback, and the elapsed time is then recorded as telemetry for the device
 * id. The write methods never assign Intensity or Auto themselves.
 */
using System;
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
    public class UnitouchDeviceGlobalLightsModel : ObservableObject, IDeviceGlobalLightsModel
    {
        /// <summary>
        /// Resolved through LogProvider on every access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogProvider.For<UnitouchDeviceGlobalLightsModel>();

        /// <summary>
        /// Used only to tag the write-time telemetry events.
        /// </summary>
        private readonly Guid _deviceId;
        private int _intensity;
        private bool _hasAuto;
        private AutoModeEnum _auto;

        public int Intensity
        {
            get => _intensity;
            set => SetProperty(ref _intensity, value);
        }

        /// <summary>
        /// Whether or not this device supports Auto
        /// </summary>
        public bool HasAuto
        {
            get => _hasAuto;
            set
            {
                // The field is assigned before Auto so that the Auto getter already sees the new
                // flag; enabling support resets the mode to Off and disabling it stores Disabled,
                // so any earlier mode is discarded either way.
                _hasAuto = value;
                Auto = _hasAuto ? AutoModeEnum.Off : AutoModeEnum.Disabled;
            }
        }

        public AutoModeEnum Auto
        {
            // Without auto support this reports Disabled even if _auto holds another value.
            get => HasAuto ? _auto : AutoModeEnum.Disabled;
            set => SetProperty(ref _auto, value);
        }

        public bool ShouldDisplayGlobalLightControls { get; internal set; }

        public GlobalControlSchemeEnum ControlScheme { get; set; }

        /// <summary>
        /// Write request success callback.
        /// </summary>
        public Action WriteSuccessCallback { get; set; }

        /// <summary>
        /// Write request failure callback.
        /// </summary>
        public Action<Exception> WriteFailedCallback { get; set; }

        private WriteGlobalLightIntensityRequest WriteLightIntensityRequest { get; }

        private WriteGlobalLightAutoRequest WriteLightAutoRequest { get; }

        /// <summary>
        /// One stopwatch serves all four write methods; each call restarts it, so the reported time
        /// runs from the most recent Restart.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public UnitouchDeviceGlobalLightsModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId)
        {
            _deviceId = deviceId;
            // Each request gets its own BleRequestConfig built from the same connection and UUID
            // provider.
            WriteLightIntensityRequest = new WriteGlobalLightIntensityRequest(new BleRequestConfig(connection, uuidProvider));
            WriteLightAutoRequest = new WriteGlobalLightAutoRequest(new BleRequestConfig(connection, uuidProvider));
        }

        public async Task SetIntensityAsync(int intensity, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // The current Auto (Disabled when unsupported) is sent together with the new
                // intensity.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = intensity,
                    Auto = Auto
                };

                var output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                // The result carries the intensity the request returned; a mismatch triggers
                // exactly one resend with the same args. Example: asking for 40 and getting 35
                // sends 40 again, and if the second reply is still 35, neither callback runs.
                if (intensity != output.Intensity)
                {
                    output = await WriteLightIntensityRequest.GetRequestTask(requestArgs);
                }

                if (intensity == output.Intensity)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException bleGattNotFoundException)
            {
                // Only a missing characteristic is handled; the failure callback gets a new
                // WriteFailedException rather than the caught one, and any other exception leaves
                // the method before the stopwatch stops, so no telemetry is recorded.
                Log.ErrorException(bleGattNotFoundException.Message, bleGattNotFoundException);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            // Reached after a match, after an unmatched second reply and after the caught failure,
            // so each of these outcomes is timed.
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        public async Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            _stopwatch.Restart();
            try
            {
                // Only Intensity is set, to the RAISE_SINGLE constant rather than a level, and
                // success means the request returns that same constant.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = WriteLightRequestArgs.RAISE_SINGLE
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
                // Mirrors ApplyRaiseAsync using LOWER_SINGLE.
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
                // Goes through the auto request with the current Intensity alongside the requested
                // mode; only the returned Auto is checked.
                var requestArgs = new WriteLightRequestArgs()
                {
                    Intensity = Intensity,
                    Auto = auto,
                };
                var output = await WriteLightAutoRequest.GetRequestTask(requestArgs);
                if (auto != output.Auto)
                {
                    output = await WriteLightAutoRequest.GetRequestTask(requestArgs);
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
    }
}
