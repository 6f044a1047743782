/*
 * Read-only temperature settings: unit, setpoint bounds and step, display precision, and flags for
 * which readings exist, with no member to change any of them.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface ITemperatureConfigurationModel
    {
        TemperatureUnitEnum TemperatureUnit { get; }
        double MinimumSetpoint { get; }
        double MaximumSetpoint { get; }
        double SetpointStep { get; }
        double DisplayPrecision { get; }
        bool IsTemperatureRelative { get; }
        bool HasAmbientTemperature { get; }
        bool HasHumidity { get; }
        bool HasCO2 { get; }
    }
}
