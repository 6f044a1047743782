using System.Collections.Generic;
using TORMETO.Model.Shared.Interfaces.Configurations;

namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// Response returned from <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadConfigurationsRequest"/>.
    /// </summary>
    public class ReadConfigurationsResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadConfigurationsRequest"/>.
        /// </summary>
        public int PayloadSize { get; internal set; }

        /// <summary>
        /// The device's temperature configuration iventory.
        /// </summary>
        public ITemperatureConfigurationModel TemperatureConfiguration { get; set; }

        /// <summary>
        /// The device's lights configuration iventory.
        /// </summary>
        public ILightConfigurationModel LightConfiguration { get; set; }

        /// <summary>
        /// A list of light-group configurations.
        /// </summary>
        public IList<ILightGroupConfigurationModel> LightGroupConfigurations { get; set; }

        /// <summary>
        /// The device's fan configuration iventory.
        /// </summary>
        public IFanConfigurationModel FanConfiguration { get; set; }

        /// <summary>
        /// The device's blind configuration iventory.
        /// </summary>
        public IBlindConfigurationModel BlindConfiguration { get; set; }

        /// <summary>
        /// A list of blind-group configurations.
        /// </summary>
        public IList<IBlindGroupConfigurationModel> BlindGroupConfigurations { get; set; }

        /// <summary>
        /// A list of custom actions configurations.
        /// </summary>
        public IList<ICustomActionConfigurationModel> CustomActionConfigurations { get; set; }
    }
}
