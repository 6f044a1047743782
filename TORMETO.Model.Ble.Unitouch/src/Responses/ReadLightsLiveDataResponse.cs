using TORMETO.Model.Ble.Unitouch.Responses.Data;
using TORMETO.Shared.Enums;
using System.Collections.Generic;

namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// Response returned from <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadLightsLiveDataRequest"/>.
    /// </summary>
    public class ReadLightsLiveDataResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadLightsLiveDataRequest"/>.
        /// </summary>
        public int PayloadSize { get; internal set; }

        /// <summary>
        /// Provide the global light intensity percentage.
        /// </summary>
        public int GlobalIntensity { get; set; }

        /// <summary>
        /// Indicates that the global light intensity is set in a state of auto(enabled) or not.
        /// </summary>
        public AutoModeEnum GlobalAuto { get; set; }

        /// <summary>
        /// A list of <see cref="LightLiveData"/> objects.
        /// </summary>
        public IList<LightLiveData> GroupList { get; set; }
    }
}
