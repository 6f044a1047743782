/*
 * Holds the state of one blind group on a Bluetooth LE controller and sends the writes that change
 * its level, rotation and auto modes. Every Set and Apply method does the same steps: it restarts
 * the shared stopwatch, sends a request, resends once if the echo differs, and reports the result
 * through the success or failure callback. It then records the elapsed time as telemetry.
 * BlindConfiguration must be assigned before level or auto writes, because its setter sets
 * HasRotation on the requests that encode them. Writes do not update the Level, Rotation or auto
 * properties.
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
    /// <summary>
    /// One blind group on a controller. Each write sends a request, checks the echoed value, and
    /// resends once if it differs. Every write records its duration as telemetry.
    /// </summary>
    public class UnitouchDeviceBlindGroupModel : ObservableObject, IDeviceBlindGroupModel
    {
        #region Private fields, constants, statics
        
        /// <summary>
        /// Used only to tag each telemetry event with the device the write went to.
        /// </summary>
        private readonly Guid _deviceId;
        
        /// <summary>
        /// Backing fields for the observable properties. They change only through the property
        /// setters, never as a side effect of a successful write.
        /// </summary>
        private int _level;
        private int _rotation;
        private BlindConfigurationEnum _blindConfiguration;
        private AutoModeEnum _levelAuto;
        private AutoModeEnum _rotationAuto;

        /// <summary>
        /// Expression-bodied, so LogProvider.For is called again on every access rather than
        /// cached.
        /// </summary>
        private static ILog Log => LogProvider.For<UnitouchDeviceBlindGroupModel>();

        #endregion
        
        /// <summary>
        /// Fixed at construction and passed to all three requests, so one model only ever addresses
        /// this group.
        /// </summary>
        public int Index { get; }
        public string Name { get; internal set; }
        public bool IsEnabled { get; internal set; }
        public int Level
        {
            get => _level;
            set => SetProperty(ref _level, value, true);
        }
        public int Rotation
        {
            get => _rotation;
            set => SetProperty(ref _rotation, value, true);
        }
        public BlindConfigurationEnum BlindConfiguration
        {
            get => _blindConfiguration;
            internal set
            {
                _blindConfiguration = value;
                // A BlindConfiguration of 0 means the group has no rotation. The level and auto
                // requests must know this before they encode a write.
                WriteBlindAutoRequest.HasRotation = _blindConfiguration != 0;
                WriteBlindLevelRequest.HasRotation = _blindConfiguration != 0;
            }
        }
        public bool HasAuto { get; internal set; }
        public AutoModeEnum LevelAuto
        {
            // Reads as 0 when the group has no auto support. The stored value is kept and
            // reappears if HasAuto becomes true.
            get => HasAuto ? _levelAuto : 0;
            set => SetProperty(ref _levelAuto, value, true);
        }
        public AutoModeEnum RotationAuto
        {
            get => HasAuto ? _rotationAuto : 0;
            set => SetProperty(ref _rotationAuto, value, true);
        }

        /// <summary>
        /// Both callbacks may be null. A write invokes success only when an echo matches, and
        /// failure only when a BleCharacteristicNotFoundException is caught. If the echo differs
        /// twice, neither runs.
        /// </summary>
        public Action WriteSuccessCallback { get; set; }
        public Action<Exception> WriteFailedCallback { get; set; }
        
        #region Private Properties
        
        /// <summary>
        /// The auto request serves SetLevelAutoAsync, SetRotationAutoAsync and SetAllAutoAsync. The
        /// level request serves SetLevelAsync, ApplyRaiseAsync and ApplyLowerAsync.
        /// </summary>
        private WriteBlindGroupAutoRequest WriteBlindAutoRequest { get; }
        private WriteBlindGroupLevelRequest WriteBlindLevelRequest { get; }
        private WriteBlindGroupRotationRequest WriteBlindRotationRequest { get; }
        
        /// <summary>
        /// One stopwatch is shared by every write, so its timing is only meaningful when writes on
        /// this model are not overlapped.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();
        
        #endregion

        /// <summary>
        /// Each request is bound to this group's Index, and the three requests share one connection
        /// and UUID provider.
        /// </summary>
        public UnitouchDeviceBlindGroupModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId, int index)
        {
            _deviceId = deviceId;
            Index     = index;

            // HasRotation is not set here. The level and auto requests keep their initial
            // HasRotation until BlindConfiguration is first assigned.
            WriteBlindAutoRequest      = new WriteBlindGroupAutoRequest(new BleRequestConfig(connection, uuidProvider), Index);
            WriteBlindLevelRequest     = new WriteBlindGroupLevelRequest(new BleRequestConfig(connection, uuidProvider), Index);
            WriteBlindRotationRequest  = new WriteBlindGroupRotationRequest(new BleRequestConfig(connection, uuidProvider), Index);
        }

        /// <summary>
        /// The level is inverted before sending, so 30 goes out as 70, and the echoed level is
        /// compared in that inverted form.
        /// </summary>
        public async Task SetLevelAsync(int level, CancellationToken cancellationToken)
        {
            // Restart zeroes the elapsed time, so the reading covers only this call.
            _stopwatch.Restart();
            // The inversion maps the ends of the range onto each other, so 0 goes out as 100 and
            // 100 goes out as 0.
            var reversedLevel = 100 - level;
            
            try
            {
                var requestArgs = new WriteBlindRequestArgs { Level = reversedLevel };
                var response = await WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);

                // If the echo differs, the request is sent once more; success needs a matching
                // echo.
                if (reversedLevel != response.Level)
                {
                    response = await WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                // If the resent echo still differs, the method ends without calling either
                // callback. Only the telemetry below records that the write happened.
                if (reversedLevel == response.Level)
                {
                    WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException e)
            {
                // The caller sees a new WriteFailedException, and the original exception reaches
                // only the log. Any other exception, including cancellation, escapes this method
                // and skips the telemetry below.
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            // The timing covers both attempts and the failure path.
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }
        
        /// <summary>
        /// Unlike SetLevelAsync, the rotation is sent as given, and the echo is compared with that
        /// raw value.
        /// </summary>
        public async Task SetRotationAsync(int rotation, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();

            try
            {
                var requestArgs = new WriteBlindRequestArgs { Rotation = rotation };
                var response = await WriteBlindRotationRequest.GetRequestTask(requestArgs, cancellationToken);

                // A mismatched echo triggers exactly one resend with the same arguments.
                if (rotation != response.Rotation)
                {
                    response = await WriteBlindRotationRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (rotation == response.Rotation)
                {
                    WriteSuccessCallback?.Invoke(); 
                }
            }
            catch (BleCharacteristicNotFoundException e)
            {
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            _stopwatch.Stop();
            // Telemetry is recorded whether or not a callback ran, as long as no uncaught
            // exception escaped.
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Only LevelAuto is filled in the arguments, and only LevelAuto in the echo decides the
        /// resend and success.
        /// </summary>
        public async Task SetLevelAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();

            try
            {
                var requestArgs = new WriteBlindRequestArgs { LevelAuto = auto };
                var response = await WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);

                // For example, sending one auto mode and getting a different one back causes a
                // second send. If the second echo matches, success is reported once.
                if (auto != response.LevelAuto)
                {
                    response = await WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (auto == response.LevelAuto)
                {
                    WriteSuccessCallback?.Invoke(); 
                }
            }
            catch (BleCharacteristicNotFoundException e)
            {
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Uses the same auto request as SetLevelAutoAsync but fills and checks RotationAuto alone.
        /// </summary>
        public async Task SetRotationAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();

            try
            {
                // RotationAuto is the only value set here. This request does not carry or check a
                // level auto value.
                var requestArgs = new WriteBlindRequestArgs { RotationAuto = auto };
                var response = await WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);

                if (auto != response.RotationAuto)
                {
                    response = await WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (auto == response.RotationAuto)
                {
                    WriteSuccessCallback?.Invoke(); 
                }
            }
            catch (BleCharacteristicNotFoundException e)
            {
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Sends the fixed level 101 without inverting it.
        /// </summary>
        public async Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            _stopwatch.Restart();

            try
            {
                // The constant goes into Level as is. The 100 - level inversion in SetLevelAsync
                // is skipped, so it reaches the request unchanged.
                var requestArgs = new WriteBlindRequestArgs { Level = WriteBlindRequestArgs.RAISE_SINGLE };
                var response = await WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);

                // The echo is compared with the same constant, so success needs the controller to
                // echo it exactly.
                if (WriteBlindRequestArgs.RAISE_SINGLE != response.Level)
                {
                    response = await WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (WriteBlindRequestArgs.RAISE_SINGLE == response.Level)
                {
                    WriteSuccessCallback?.Invoke(); 
                }
            }
            catch (BleCharacteristicNotFoundException e)
            {
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Sends the fixed level 102 without inverting it.
        /// </summary>
        public async Task ApplyLowerAsync(CancellationToken cancellationToken)
        {
            _stopwatch.Restart();

            try
            {
                // Same pattern as ApplyRaiseAsync, with the lower constant placed directly in
                // Level.
                var requestArgs = new WriteBlindRequestArgs { Level = WriteBlindRequestArgs.LOWER_SINGLE };
                var response = await WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);

                if (WriteBlindRequestArgs.LOWER_SINGLE != response.Level)
                {
                    response = await WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (WriteBlindRequestArgs.LOWER_SINGLE == response.Level)
                {
                    WriteSuccessCallback?.Invoke(); 
                }
                
            }
            catch (BleCharacteristicNotFoundException e)
            {
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            _stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Sets both auto modes in a single request instead of calling the two single-mode writes
        /// one after the other.
        /// </summary>
        public async Task SetAllAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            _stopwatch.Restart();

            try
            {
                var requestArgs = new WriteBlindRequestArgs { LevelAuto = auto, RotationAuto = auto };
                var response = await WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                
                // Resends once if either auto value in the echo differs from the requested one.
                if (auto != response.LevelAuto || auto != response.RotationAuto)
                {
                    response = await WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                // Success needs both echoed values to match after any resend. If only one matches,
                // neither callback runs.
                if (auto == response.LevelAuto && auto == response.RotationAuto)
                {
                    WriteSuccessCallback?.Invoke(); 
                }
            }
            catch (BleCharacteristicNotFoundException e)
            {
                Log.ErrorException(e.Message, e);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }
            _stopwatch.Stop();
            // Elapsed time here covers the single combined request and its possible resend, not
            // two separate writes.
            Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
        }
    }
}
