using System.Collections.Generic;
using TORMETO.Model.Ble.Unitouch.Responses.Data;

namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// Response returned from <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadActionsLiveDataRequest"/>.
    /// </summary>
    public class ReadActionsLiveDataResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadActionsLiveDataRequest"/>.
        /// </summary>
        public int PayloadSize { get; internal set; }

        /// <summary>
        /// A list of <see cref="ActionLiveData"/> objects.
        /// </summary>
        public IList<ActionLiveData> ActionList { get; set; }
    }
}
