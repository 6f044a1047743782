/*
 * Plain data for the global settings decoded by GlobalConfigurationParser. Any property whose tag
 * is missing from the payload keeps its default value.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class GlobalConfigurationEntity
    {
        public TemperatureUnitEnum TemperatureUnit { get; set; }
        /// <summary>
        /// Each of the four temperature floats is filled from a fixed four-byte value.
        /// </summary>
        public float TemperatureMinimumSetpoint { get; set; }
        public float TemperatureMaximumSetpoint { get; set; }
        public float TemperatureSetpointStep { get; set; }
        public float TemperatureDisplayPrecision { get; set; }
        public TemperatureSetpointModeEnum TemperatureSetpointMode { get; set; }
        /// <summary>
        /// Set to true only when its tag is present. The parser never sets this flag, or the other
        /// Has and FanHasAuto flags, to false.
        /// </summary>
        public bool HasGlobalLightControls { get; set; }
        public int FanStepCount { get; set; }
        public bool FanHasAuto { get; set; }
        public BlindConfigurationEnum BlindConfiguration { get; set; }
        public bool HasHumidity { get; set; }
        public bool HasCO2 { get; set; }
        public bool HasAmbientTemperature { get; set; }
        public bool HasEcovue { get; set; }
        public GlobalControlSchemeEnum GlobalLightControlScheme { get; set; }
        public GlobalControlSchemeEnum GlobalBlindControlScheme { get; set; }
    }
}
