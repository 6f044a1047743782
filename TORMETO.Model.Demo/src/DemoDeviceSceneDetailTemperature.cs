/*
 * Holds the temperature part of a demo scene: the setpoint, its unit and a display precision. All
 * three are set only from inside this assembly, and only the setpoint goes through SetProperty.
 */
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Demo
{
  public class DemoDeviceSceneDetailTemperature : DeviceSceneDetailBase, IDeviceSceneDetailTemperature
  {
    // Backing Fields
    private double _temperatureSetpoint;

    #region IDeviceSceneDetailTemperature

    /// <inheritdoc/>
    public TemperatureUnitEnum TemperatureUnit { get; internal set; }
    /// <inheritdoc/>
    public double TemperatureSetpoint
    {
      get { return _temperatureSetpoint; }
      internal set { SetProperty(ref _temperatureSetpoint, value); }
    }
    /// <summary>
    /// Plain auto-property without an inheritdoc, assigned directly.
    /// </summary>
    public double DisplayPrecision { get; internal set; }
    
    #endregion
  }
}
