using TORMETO.Model.Ble.Unitouch.Responses.Data;
using TORMETO.Shared.Enums;
using System.Collections.Generic;

namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// Response returned from <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadBlindsLiveDataRequest"/>.
    /// </summary>
    public class ReadBlindsLiveDataResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadBlindsLiveDataRequest"/>.
        /// </summary>
        public int PayloadSize { get; internal set; }

        /// <summary>
        /// Provides the global blind's level.
        /// </summary>
        public int GlobalLevel { get; set; }

        /// <summary>
        /// Provide the global blind's rotation.
        /// </summary>
        public int GlobalRotation { get; set; }

        /// <summary>
        /// The global blind's level is set in a state of auto(enabled) or not.
        /// </summary>
        public AutoModeEnum GlobalLevelAuto { get; set; }

        /// <summary>
        /// The global blind's rotation is set in a state of auto(enabled) or not.
        /// </summary>
        public AutoModeEnum GlobalRotationAuto { get; set; }

        /// <summary>
        /// A list of <see cref="BlindLiveData"/> objects.
        /// </summary>
        public IList<BlindLiveData> GroupList { get; set; }
    }
}
