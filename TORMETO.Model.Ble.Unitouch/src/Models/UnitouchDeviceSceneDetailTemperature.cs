/*
 * Holds a temperature scene detail with its unit, setpoint and display precision. All setters are
 * internal, and only the setpoint goes through SetProperty.
 */
using TORMETO.Model.Shared.Interfaces.Sections;

using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  public class UnitouchDeviceSceneDetailTemperature : TORMETO.Model.Shared.DeviceSceneDetailBase, IDeviceSceneDetailTemperature
  {
    public TemperatureUnitEnum TemperatureUnit { get; internal set; }

    public double TemperatureSetpoint
    {
      get => _temperatureSetpoint;
      internal set => SetProperty(ref _temperatureSetpoint, value);
    }
    private double _temperatureSetpoint;

    public double DisplayPrecision { get; internal set; }
  }
}
