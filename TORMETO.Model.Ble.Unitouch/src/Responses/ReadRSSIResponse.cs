namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// The response returned from calling `Control Point Request` (RSSI) with <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadRSSIRequest"/>.
    /// </summary>
    public class ReadRSSIResponse : IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value` from requesting <see cref="TORMETO.Model.Ble.Unitouch.Requests.Reads.ReadRSSIRequest"/>.
        /// </summary>
        public int PayloadSize => 4;

        /// <summary>
        /// The RSSI (Received Signal Strength Indicator) value, also known as the received signal level (RSL) value.  
        /// </summary>
        public int RSSI { get; set; }
    }
}
