/*
 * Temperature scene entry holding a setpoint with the unit and display precision used to show it.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceSceneDetailTemperature : IDeviceSceneDetail
    {
        TemperatureUnitEnum TemperatureUnit { get; }
        double TemperatureSetpoint { get; }
        double DisplayPrecision { get; }
    }
}
