/*
 * Simulates a thermostat for the demo. Each setpoint change cancels the running temperature
 * simulation and starts a new one. That simulation moves Temperature in small timed steps toward
 * the target. From construction onward, a second background loop makes humidity and CO2 drift at
 * random. Two cancellation sources, one per loop, let a later change or CancelSimulation stop
 * them.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Demo
{
  public class DemoDeviceTemperatureModel : ObservableObject, IDeviceTemperatureModel
  {
    // Backing Fields
    private double _setpoint;
    private double _temperature;
    private int _humidity;
    private int _CO2Level;
    private HVACModeEnum _HVACMode;
    private TemperatureSetpointModeEnum _setpointMode;

    // Cancellation Token Sources
    private CancellationTokenSource _setpointChangedCTS;
    /// <summary>
    /// Created in the constructor, so the humidity and CO2 loop runs for the whole life of the
    /// object.
    /// </summary>
    private CancellationTokenSource _humidityCo2CTS;

    #region IDeviceTemperatureModel

    /// <inheritdoc/>
    public TemperatureUnitEnum TemperatureUnit { get; internal set; }
    /// <inheritdoc/>
    public double MinimumSetpoint { get; internal set; }
    /// <inheritdoc/>
    public double MaximumSetpoint { get; internal set; }
    /// <inheritdoc/>
    public double SetpointStep { get; internal set; }
    /// <inheritdoc/>
    public double DisplayPrecision { get; internal set; }
    /// <inheritdoc/>
    public bool HasAmbientTemperature { get; internal set; }
    /// <inheritdoc/>
    public double Temperature
    {
      get { return _temperature; }
      set
      {
        SetProperty(ref _temperature, value);
      }
    }
    /// <inheritdoc/>
    public double Setpoint
    {
      get { return _setpoint; }
      set
      {
        // Passes OnSetpointChangedAsync to SetProperty so that a setpoint change starts a new
        // temperature simulation.
        SetProperty(ref _setpoint, value, nameof(Setpoint), OnSetpointChangedAsync);
      }
    }
    /// <inheritdoc/>
    public bool HasHumidity { get; set; }
    /// <inheritdoc/>
    public int Humidity
    {
      get { return _humidity; }
      set { SetProperty(ref _humidity, value); }
    }
    /// <inheritdoc/>
    public bool HasCO2 { get; set; }
    /// <inheritdoc/>
    public int CO2Level
    {
      get { return _CO2Level; }
      set { SetProperty(ref _CO2Level, value); }
    }
    /// <inheritdoc/>
    public HVACModeEnum HVACMode
    {
      get { return _HVACMode; }
      set { SetProperty(ref _HVACMode, value); }
    }
    /// <inheritdoc/>
    public TemperatureSetpointModeEnum SetpointMode
    {
      get { return _setpointMode; }
      set { SetProperty(ref _setpointMode, value); }
    }

    /// <summary>
    /// Base that a relative setpoint is added to: 68 in Fahrenheit and 20 otherwise.
    /// </summary>
    double ReferenceTemperature => TemperatureUnit == TemperatureUnitEnum.Fahrenheit ? 68 : 20;

    public DemoDeviceTemperatureModel()
    {
      _humidityCo2CTS = new CancellationTokenSource();
      SimulateHumidityCo2(_humidityCo2CTS.Token);
    }

    /// <inheritdoc/>
    public async Task SetSetpointAsync(double setpoint, CancellationToken cancellationToken)
    {
      // If the requested temperature exceeds/falls below min/max adjust it to the min/max.
      setpoint = setpoint > MaximumSetpoint ? MaximumSetpoint : setpoint < MinimumSetpoint ? MinimumSetpoint : setpoint;

      // Example: with a minimum of 16 and a maximum of 30, a request of 35 arrives here as 30. The
      // assignment runs on the thread pool and goes through the Setpoint setter.
      await Task.Run(() => Setpoint = setpoint, cancellationToken);
    }

    /// <inheritdoc/>
    public void CancelSimulation() 
    {
      // Each source is cancelled only when the CanResetCancellationTokenSource extension returns
      // false for it.
      if(!_setpointChangedCTS.CanResetCancellationTokenSource()) _setpointChangedCTS.Cancel();
      if(!_humidityCo2CTS.CanResetCancellationTokenSource()) _humidityCo2CTS.Cancel();
    }

    #endregion

    /// <summary>Resets the <see cref="_setpointChangedCTS"/> and updates <see cref="Temperature" /> according to the set <see cref="Setpoint" />.</summary>
    private void OnSetpointChangedAsync()
    {
      // If previous setpoint adjustment simulating is running force it to cancel.
      if (!_setpointChangedCTS.CanResetCancellationTokenSource()) _setpointChangedCTS.Cancel();
      // A fresh source for each change lets the old loop stop while a new loop heads for the
      // latest setpoint.
      _setpointChangedCTS = new CancellationTokenSource();
      SimulateTemperature(_setpointChangedCTS.Token);
    }

    /// <summary>Simulates adjusting the <see cref="Temperature" /> according to the set <see cref="Setpoint" />.</summary>
    /// <param name="token">Cancellation to abort the simulation.</param>
    private void SimulateTemperature(CancellationToken token)
    {
      // The target is captured once, when the loop starts. Example: in Celsius with a relative
      // Setpoint of -2, the target is 20 + (-2) = 18. In absolute mode the target is Setpoint
      // itself.
      double setpoint = SetpointMode == TemperatureSetpointModeEnum.Relative ? ReferenceTemperature + Setpoint : Setpoint;
      _ = Task.Run(async () =>
      {
        // Exact equality is enough because the steps below clamp onto the target. The outer loop
        // ends when the target is reached or the token is cancelled.
        while (Temperature != setpoint && !token.IsCancellationRequested)
        {
          try
          {
            if (Temperature < setpoint)
            {
              while (Temperature < setpoint && !token.IsCancellationRequested)
              {
                await Task.Delay(25, token);
                // Moves 0.01 every 25 ms, so going from 20 to 21 takes 100 steps, at least 2.5
                // seconds. Math.Min lands exactly on the target instead of overshooting it.
                Temperature = Math.Min(Temperature + 0.01, setpoint);
              }
            }
            else if (Temperature > setpoint)
            {
              while (Temperature > setpoint && !token.IsCancellationRequested)
              {
                await Task.Delay(25, token);
                // Mirror of the rising branch: Math.Max stops exactly at the target.
                Temperature = Math.Max(Temperature - 0.01, setpoint);
              }
            }
          }
          catch (TaskCanceledException) { /* Task was canceled, do nothing */ }
        }
      }, token);
    }

    /// <summary>Simulates changes to <see cref="Humidity" /> and <see cref="CO2Level" />.</summary>
    /// <param name="token">Cancellation to abort the simulation.</param>
    private void SimulateHumidityCo2(CancellationToken token)
    {
      _ = Task.Run(async () =>
      {
        var rand = new Random();
        while (!token.IsCancellationRequested)
        {
          // Humidity changes only while it is above zero. Once it reaches 0, this branch stops
          // running.
          if (Humidity > 0)
          {
            // The delay is not given the token, so a cancellation is noticed only after the
            // current wait finishes.
            await Task.Delay(3000);
            // Next(-7, 7) returns -7 to 6. Only draws from -3 to 3 are applied, which is 7 of the
            // 14 values, and 0 among them changes nothing. The result is floored at 0.
            var random = rand.Next(-7, 7);
            if (random >= -3 && random <= 3)
              Humidity = Math.Max(Humidity + random, 0);
          }
          if (CO2Level > 0)
          {
            await Task.Delay(2000);
            // Next(-13, 13) returns -13 to 12. Only -7 to 7 is applied, which is 15 of the 26
            // values, and the level is floored at 0.
            var random = rand.Next(-13, 13);
            if (random >= -7 && random <= 7)
              CO2Level = Math.Max(CO2Level + random, 0);
          }
        }
      }, token);
    }
  }
}
