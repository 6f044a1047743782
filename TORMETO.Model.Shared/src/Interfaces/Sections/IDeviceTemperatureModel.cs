/*
 * Temperature section contract: it repeats every field of ITemperatureConfigurationModel except
 * IsTemperatureRelative, adds live readings plus HVAC and setpoint modes, and exposes only
 * SetSetpointAsync for changes.
 */
using TORMETO.Shared.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceTemperatureModel : ISectionModel
    {
        TemperatureUnitEnum TemperatureUnit { get; }
        double MinimumSetpoint { get; }
        double MaximumSetpoint { get; }
        double SetpointStep { get; }
        double DisplayPrecision { get; }
        bool HasAmbientTemperature { get; }
        double Temperature { get; }
        double Setpoint { get; }
        bool HasHumidity { get; }
        /// <summary>
        /// Humidity and CO2Level are plain ints, paired with the HasHumidity and HasCO2 flags.
        /// </summary>
        int Humidity { get; }
        bool HasCO2 { get; }
        int CO2Level { get; }
        HVACModeEnum HVACMode { get; }
        TemperatureSetpointModeEnum SetpointMode { get; }

        Task SetSetpointAsync(double setpoint, CancellationToken cancellationToken);
    }
}
