using TORMETO.Model.Ble.Unitouch.Models;
using TORMETO.Model.Ble.Unitouch.Requests.Extensions;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Model.Ble.Unitouch.Responses.Data;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads;

/// <summary>
///     Request to read the actions live data.
/// </summary>
public class ReadActionsLiveDataRequest : BaseReadRequest<ReadActionsLiveDataResponse>
{
    /// <summary>
    ///     The device identifier
    /// </summary>
    public Guid DeviceId { get; set; }

    /// <summary>
    ///     The action list.
    /// </summary>
    public List<UnitouchDeviceCustomActionModel> ActionList { get; set; }

    /// <summary>
    /// One stopwatch per request instance; it is restarted on each run, so overlapping runs of the
    /// same instance would share and overwrite its timing.
    /// </summary>
    private readonly Stopwatch _stopwatch = new Stopwatch();

    /// <summary>
    ///     Initializes the read actions live data request.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    public ReadActionsLiveDataRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<ReadActionsLiveDataResponse> requestTCS)
    {
        // Runs in the background; results and errors reach the caller only through requestTCS.
        Task.Run(async () =>
        {
            try
            {
                // Timing starts before the read so the tracked time includes the radio round trip.
                _stopwatch.Restart();
                // Read all the characteristic raw data
                byte[] data = await RequestConfig.Connection
                    .GetCharacteristic(RequestConfig.UuidProvider.LiveServiceActionsCharacteristicUuid)
                    .SafeReadAsync();
                // Parse the custom actions from the raw data
                var actionList = ActionList?
                    .Select(a => new ActionLiveData(data.GetCustomActionState(a.Index)))
                    .ToList() ?? [];
                // Set the TCS result
                requestTCS.SetResult(new ReadActionsLiveDataResponse
                {
                    PayloadSize = data.Length,
                    ActionList = actionList,
                });
                // The result is already set, so the caller may continue before the telemetry event
                // is tracked.
                _stopwatch.Stop();
                // Telemetry records the raw payload size and elapsed time for this device.
                Tracker.TrackEvent(new BleReadTelemetryEvent(DeviceId, data.Length, _stopwatch.ElapsedMilliseconds));
            }
            catch (Exception e)
            {
                // A read or parse failure fails the caller's task; no telemetry is sent then.
                requestTCS.SetException(e);
            }
        });
    }
}
