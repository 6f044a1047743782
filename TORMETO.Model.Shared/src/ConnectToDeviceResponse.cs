using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared
{
    /// <summary>
    /// A default instance reports no new cached configuration and no disconnection.
    /// </summary>
    public class ConnectToDeviceResponse
    {
        /// <summary>
        /// Flag to determine if a newly cached configuration set occurred
        /// </summary>
        public bool CachedNewConfiguration { get; set; }

        /// <summary>
        /// Reason the device was disconnected during the ConnectToDevice request, if applicable
        /// </summary>
        public DisconnectionReasonEnum? DisconnectionReason { get; set; }
    }
}
