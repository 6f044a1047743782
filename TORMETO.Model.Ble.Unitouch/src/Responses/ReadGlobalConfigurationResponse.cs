using TORMETO.Model.Shared.Interfaces.Configurations;

namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// Response returned from <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadGlobalConfigurationRequest"/>.
    /// </summary>
    public class ReadGlobalConfigurationResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadGlobalConfigurationRequest"/>.
        /// </summary>
        public int PayloadSize { get; internal set; }

        /// <summary>
        /// The device's temperature configuration iventory.
        /// </summary>
        public ITemperatureConfigurationModel TemperatureConfiguration { get; set; }
        /// <summary>
        /// The device's fan configuration iventory.
        /// </summary>
        public IFanConfigurationModel FanConfiguration { get; set; }


    }
}
