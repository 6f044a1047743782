/*
 * Represents one scene of a Unitouch device and lets the user toggle it over BLE. Each instance
 * owns a WriteActiveScenesRequest bound to the given connection and UUID provider.
 * ToggleSceneAsync writes an active-scenes value through that request, reports a missing
 * characteristic through WriteFailedCallback and records the write duration as telemetry. Name,
 * IsActive and SceneDetails are filled from inside the assembly through internal setters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using ZalviRen.Foundation.BluetoothLE;

using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Writes;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Model.Shared.Logging;

using TORMETO.Shared;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  public class UnitouchDeviceSceneModel : ObservableObject, IDeviceSceneModel
  {
    public int Id { get; internal set; }

    public int Index { get; internal set; }

    public string Name
    {
      get => _name;
      internal set => SetProperty(ref _name, value);
    }
    private string _name;

    public bool IsActive
    {
      get => _isActive;
      internal set => SetProperty(ref _isActive, value, invokeExpensiveProperty: true);
    }
    private bool _isActive;

    /// <summary>
    /// Invoked when the toggle finds no write characteristic.
    /// </summary>
    public Action<Exception> WriteFailedCallback { get; set; }

    public IList<IDeviceSceneDetail> SceneDetails
    {
      get => _sceneDetails;
      internal set => SetProperty(ref _sceneDetails, value, invokeExpensiveProperty: true);
    }
    private IList<IDeviceSceneDetail> _sceneDetails;

    private static ILog Log => LogProvider.For<UnitouchDeviceSceneModel>();

    private readonly Guid _deviceId;
    private readonly Stopwatch _stopwatch = new Stopwatch();

    private WriteActiveScenesRequest WriteActiveScenesRequest { get; }

    public UnitouchDeviceSceneModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId, int index)
    {
      _deviceId = deviceId;
      // Id and Index both hold the scene's position, which also selects its bit in the
      // active-scenes value.
      Id = Index = index;
      WriteActiveScenesRequest = new WriteActiveScenesRequest(new BleRequestConfig(connection, uuidProvider));
    }

    /// <summary>
    /// One scene is active at a time: activating this scene writes its bit alone, toggling the
    /// active scene clears them all. IsActive follows on the next live read.
    /// </summary>
    public async Task ToggleSceneAsync(CancellationToken token)
    {
      // The stopwatch belongs to the instance and is restarted on each toggle.
      _stopwatch.Restart();
      try
      {
        // Example: for Index 3, an inactive scene writes 1 << 3 = 8 (binary 1000), and an active
        // one writes 0. C# uses only the low five bits of an int shift count, so Index 32 would
        // write 1.
        await WriteActiveScenesRequest.GetRequestTask(IsActive ? 0 : 1 << Index, token);
      }
      catch (BleCharacteristicNotFoundException ex)
      {
        // The original exception is logged, while the callback receives a new
        // WriteFailedException. Other exceptions, including cancellation, propagate and skip the
        // telemetry below.
        Log.ErrorException(ex.Message, ex);
        WriteFailedCallback?.Invoke(new WriteFailedException());
      }
      _stopwatch.Stop();
      // Reached after a successful write or after a missing characteristic, so both cases are
      // timed.
      Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
    }
  }
}
