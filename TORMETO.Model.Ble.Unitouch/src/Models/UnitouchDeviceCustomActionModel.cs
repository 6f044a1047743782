/*
 * Controls the on/off state of one indexed custom action on a BLE device. The constructor binds a
 * WriteCustomActionStateRequest to the action's index. SetActiveAsync sends the requested state
 * and compares it with the state the device echoes back, retrying once on a mismatch. It reports
 * the outcome through WriteSuccessCallback or WriteFailedCallback, then records the write duration
 * as a telemetry event.
 */
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Writes;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model.Ble.Unitouch.Models
{
    public class UnitouchDeviceCustomActionModel : ObservableObject, IDeviceCustomActionModel
    {
        //*** FIELDS ***
        
        private readonly Guid _deviceId;
        private bool _isActive;

        private static ILog Log => LogProvider.For<UnitouchDeviceCustomActionModel>();


        //*** PROPERTIES ***

        public int Index { get; internal set; }
        public String Name { get; internal set; }
        public bool IsEnabled { get; internal set; } 
        public bool IsActive
        {
            get => this._isActive;
            // Only IsActive goes through SetProperty; Name and IsEnabled are assigned directly.
            internal set => SetProperty(ref this._isActive, value);
        }
        
        /// <inheritdoc cref="IDeviceCustomActionModel"/>
        public Action WriteSuccessCallback { get; set; }

        /// <inheritdoc cref="IDeviceCustomActionModel"/>
        public Action<Exception> WriteFailedCallback { get; set; }


        //*** WRITE REQUESTS ***

        private WriteCustomActionStateRequest WriteActionStateRequest { get; }


        //*** MISC ***

        private readonly Stopwatch _stopwatch = new Stopwatch();


        //*** METHODS ***
        
        public UnitouchDeviceCustomActionModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId, int index)
        {
            this._deviceId = deviceId;
            this.Index = index;
            // The request is built with Index, which is set on the line above, so every write
            // targets this action's slot.
            this.WriteActionStateRequest = new WriteCustomActionStateRequest(new BleRequestConfig(connection, uuidProvider), this.Index);
        }
        
        /// <inheritdoc cref="IDeviceCustomActionModel.SetActiveAsync"/>
        public async Task SetActiveAsync(bool isActive, CancellationToken cancellationToken = default)
        {
            // The stopwatch is restarted on each call, so the tracked duration covers every
            // attempt made within this call.
            this._stopwatch.Restart();
            try
            {
                bool responseIsActive = await this.WriteActionStateRequest.GetRequestTask(isActive, cancellationToken);
                // A mismatched echo, such as requesting true and reading false, triggers exactly
                // one more write with the same arguments.
                if (isActive != responseIsActive)
                {
                    responseIsActive = await this.WriteActionStateRequest.GetRequestTask(isActive, cancellationToken);
                }

                // If the second attempt still disagrees, neither callback runs and the method
                // returns normally after tracking telemetry.
                if (isActive == responseIsActive)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                // Only a missing characteristic is caught here, and it is reported as a
                // WriteFailedException. Any other exception leaves the method before the stopwatch
                // stops, so no telemetry event is tracked.
                Log.ErrorException(ex.Message, ex);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }
    }
}
