/*
 * Controls a BLE device's fan speed and auto mode. The constructor creates separate speed and auto
 * write requests. Setting Mode tells both requests whether the fan is analog. Each write sends the
 * full pair of values: the new value for the setting being changed, plus the model's current value
 * for the other. The device's echo is compared on the changed field only, with one retry on a
 * mismatch. Callbacks report the outcome, and telemetry records the duration. Neither write method
 * updates Speed or Auto itself.
 */
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model.Ble.Unitouch.Requests.Writes;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System;
using System.Threading;
using System.Diagnostics;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model.Ble.Unitouch.Models
{
    public class UnitouchDeviceFanModel : ObservableObject, IDeviceFanModel
    {
        //*** FIELDS ***
        
        private readonly Guid _deviceId;
        private FanModeEnum _mode;
        private int _speed;
        private bool _hasAuto;
        private AutoModeEnum _auto;

        private static ILog Log => LogProvider.For<UnitouchDeviceFanModel>();

        
        //*** PROPERTIES ***

        public FanModeEnum Mode
        {
            get => this._mode;
            internal set
            {
                this._mode = value;
                // Mode has no change notification. Instead, every assignment pushes the analog
                // flag into both requests, so later writes are encoded for the current mode.
                WriteFanAutoRequest.FanIsAnalog = this.Mode == FanModeEnum.Analog;
                WriteFanSpeedRequest.FanIsAnalog = this.Mode == FanModeEnum.Analog;
            }
        }

        /// <inheritdoc cref="IDeviceFanModel"/>
        public int Speed
        {
            get => this._speed;
            set => SetProperty(ref this._speed, value);
        }

        /// <inheritdoc cref="IDeviceFanModel.HasAuto"/>
        public bool HasAuto
        {
            get => this._hasAuto;
            set
            {
                this._hasAuto = value;
                // Every assignment resets Auto, even when the value is unchanged. True sets Off
                // and false sets Disabled, so any earlier auto state is discarded. _hasAuto is set
                // first so that Auto's getter already reflects the new value.
                this.Auto = this._hasAuto ? AutoModeEnum.Off : AutoModeEnum.Disabled;
            }
        }
        
        /// <inheritdoc cref="IDeviceFanModel.Auto"/>
        public AutoModeEnum Auto
        {
            // When HasAuto is false, the getter returns Disabled whatever _auto holds. For
            // example, with _auto equal to Off and HasAuto false, Auto reads Disabled.
            get => this.HasAuto ? this._auto : AutoModeEnum.Disabled;
            set => SetProperty(ref _auto, value);
        }
        
        /// <inheritdoc cref="IDeviceFanModel"/>
        public Action WriteSuccessCallback { get; set; }

        /// <inheritdoc cref="IDeviceFanModel"/>
        public Action<Exception> WriteFailedCallback { get; set; }


        //*** WRITE REQUESTS ***

        private WriteFanSpeedRequest WriteFanSpeedRequest { get; }
        private WriteFanAutoRequest WriteFanAutoRequest { get; }

        
        //*** MISC ***

        private readonly Stopwatch _stopwatch = new Stopwatch();


        //*** METHODS ***

        public UnitouchDeviceFanModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId)
        {
            this._deviceId = deviceId;
            this.WriteFanSpeedRequest = new WriteFanSpeedRequest(new BleRequestConfig(connection, uuidProvider));
            this.WriteFanAutoRequest = new WriteFanAutoRequest(new BleRequestConfig(connection, uuidProvider));
        }

        /// <inheritdoc cref="IDeviceFanModel.SetFanSpeedAsync"/>
        public async Task SetFanSpeedAsync(int speed, CancellationToken cancellationToken)
        {
            this._stopwatch.Restart();
            try
            {
                // The current Auto goes out alongside the new speed, so a speed write also
                // reasserts the auto setting the model holds.
                var requestArgs = new WriteFanRequestArgs()
                {
                    FanSpeed = speed,
                    Auto = this.Auto,
                };
                WriteFanRequestArgs responseArgs = await this.WriteFanSpeedRequest.GetRequestTask(requestArgs, cancellationToken);
                // Only FanSpeed is checked. Sending speed 3 and reading back 2 causes one resend
                // with the same args.
                if (speed != responseArgs.FanSpeed)
                {
                    responseArgs = await this.WriteFanSpeedRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                // A second mismatch invokes no callback, and the method continues on to telemetry.
                if (speed == responseArgs.FanSpeed)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                // Only a missing characteristic is handled here. Other exceptions propagate and
                // skip the telemetry below.
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }

        /// <inheritdoc cref="IDeviceFanModel.SetFanAutoAsync"/>
        public async Task SetFanAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            this._stopwatch.Restart();
            try
            {
                // This mirrors the speed write: the current Speed is sent with the new auto value,
                // and only Auto is verified in the response.
                var requestArgs = new WriteFanRequestArgs()
                {
                    FanSpeed = this.Speed,
                    Auto = auto,
                };
                WriteFanRequestArgs responseArgs = await this.WriteFanAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                if (auto != responseArgs.Auto)
                {
                    responseArgs = await this.WriteFanAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (auto == responseArgs.Auto)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            // This duration includes both attempts when a retry happened.
            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }
    }
}
