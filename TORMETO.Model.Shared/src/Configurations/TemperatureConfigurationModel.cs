/*
 * A plain settable record of a device's temperature settings: the unit, the setpoint minimum,
 * maximum and step, the display precision, whether temperatures are relative, and flags for
 * ambient temperature, humidity and CO2 readings.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Configurations
{
    public class TemperatureConfigurationModel : ITemperatureConfigurationModel
    {
        public TemperatureUnitEnum TemperatureUnit { get; set; }

        public double MinimumSetpoint { get; set; }

        public double MaximumSetpoint { get; set; }

        public double SetpointStep { get; set; }

        public double DisplayPrecision { get; set; }

        public bool IsTemperatureRelative { get; set; }

        public bool HasAmbientTemperature { get; set; }

        public bool HasHumidity { get; set; }

        public bool HasCO2 { get; set; }
    }
}
