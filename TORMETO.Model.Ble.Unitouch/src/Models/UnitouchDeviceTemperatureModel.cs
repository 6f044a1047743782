/*
 * Models a Unitouch device's climate readings and limits, and writes a new temperature setpoint
 * over BLE. Readings such as temperature, humidity, CO2 level, HVAC mode and setpoint mode have
 * public setters that go through SetProperty. Limits and display settings are plain properties set
 * inside the assembly. SetSetpointAsync clamps the request to the limits and writes it through
 * WriteSetpointRequest. It retries once if the device answers with a different value, reports the
 * outcome through the two callbacks and then records the write time as telemetry.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using ZalviRen.Foundation.BluetoothLE;

//TORMETO Shared
using TORMETO.Shared.Enums;
using TORMETO.Shared;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

//TORMETO Models
using TORMETO.Model.Shared.Interfaces.Sections;

//TORMETO Unitouch (BLE)
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Writes;

using Stopwatch = System.Diagnostics.Stopwatch;

using TORMETO.Model.Shared.Logging;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  public class UnitouchDeviceTemperatureModel : ObservableObject, IDeviceTemperatureModel
  {
    public TemperatureUnitEnum TemperatureUnit { get; internal set; }

    public double MinimumSetpoint { get; internal set; }

    public double MaximumSetpoint { get; internal set; }

    public double SetpointStep { get; internal set; }

    public double DisplayPrecision { get; internal set; }
    
    public bool HasAmbientTemperature { get; internal set; }

    public double Temperature
    {
      get => _temperature;
      set => SetProperty(ref _temperature, value);
    }
    private double _temperature;

    public double Setpoint
    {
      get => _setpoint;
      set => SetProperty(ref _setpoint, value);
    }
    private double _setpoint;
    
    public bool HasHumidity { get; set; }

    public int Humidity
    {
      get => _humidity;
      set => SetProperty(ref _humidity, value);
    }
    private int _humidity;

    public bool HasCO2 { get; set; }

    public int CO2Level
    {
      get => _CO2Level;
      set => SetProperty(ref _CO2Level, value);
    }
    private int _CO2Level;

    public HVACModeEnum HVACMode
    {
      get => _HVACMode;
      set => SetProperty(ref _HVACMode, value);
    }
    private HVACModeEnum _HVACMode;

    public TemperatureSetpointModeEnum SetpointMode
    {
      get => _setpointMode;
      set => SetProperty(ref _setpointMode, value);
    }
    private TemperatureSetpointModeEnum _setpointMode;
    
    public Action WriteSuccessCallback { get; set; }

    public Action<Exception> WriteFailedCallback { get; set; }


    private WriteSetpointRequest WriteSetpointRequest { get; }

    private readonly Guid _deviceId;
    private readonly Stopwatch _stopwatch = new Stopwatch();

    private static ILog Log => LogProvider.For<UnitouchDeviceTemperatureModel>();

    public UnitouchDeviceTemperatureModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId) : base()
    {
      _deviceId = deviceId;
      this.WriteSetpointRequest = new WriteSetpointRequest(new BleRequestConfig(connection, uuidProvider));
    }

    public async Task SetSetpointAsync(double setpoint, CancellationToken cancellationToken)
    {
      _stopwatch.Restart();
      try
      {
        // Example: with limits of 16 and 28, a request of 30 is written as 28 and a request of 10
        // as 16.
        if (setpoint > this.MaximumSetpoint)
          setpoint = this.MaximumSetpoint;
        else if (setpoint < this.MinimumSetpoint)
          setpoint = this.MinimumSetpoint;

        double clampedSetpoint = await this.WriteSetpointRequest.GetRequestTask(setpoint, cancellationToken); // clamped setpoint (from device)
        // The comparison is an exact double match, so writing 21.5 and getting back 21.0 triggers
        // one more write of the same value.
        if (setpoint != clampedSetpoint)
        {
          clampedSetpoint = await this.WriteSetpointRequest.GetRequestTask(setpoint, cancellationToken); // write again to ensure success
        }

        // If the second answer still differs, neither callback runs and the method ends silently.
        // This method never assigns the Setpoint property.
        if (setpoint == clampedSetpoint)
        {
          WriteSuccessCallback?.Invoke();
        }
      }
      catch (BleCharacteristicNotFoundException ex)
      {
        Log.ErrorException(ex.Message, ex);
        // Only a missing characteristic is caught here, and the callback gets a new
        // WriteFailedException instead of the original.
        WriteFailedCallback?.Invoke(new WriteFailedException());
      }
      _stopwatch.Stop();
      // When a retry happened, one telemetry event covers both writes.
      Tracker.TrackEvent(new BleWriteTelemetryEvent(_deviceId, _stopwatch.ElapsedMilliseconds));
    }
  }
}
