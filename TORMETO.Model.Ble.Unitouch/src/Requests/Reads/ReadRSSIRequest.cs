/*
 * Reads the connection's current RSSI on the thread pool and returns it in a ReadRSSIResponse,
 * without timing or telemetry.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Responses;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads
{
    public class ReadRSSIRequest : BaseReadRequest<ReadRSSIResponse>
    {
        public ReadRSSIRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
        }

        protected override void ExecuteRequest(TaskCompletionSource<ReadRSSIResponse> requestTCS)
        {
            Task.Run(async () =>
            {
                try
                {
                    var rssiValue = await RequestConfig.Connection.GetConnectedRSSI();
                    requestTCS.SetResult(new ReadRSSIResponse()
                    {
                        RSSI = rssiValue
                    });
                }
                catch (Exception ex)
                {
                    // TrySetException does not throw if the task has already completed, unlike the
                    // SetException used by the other read requests.
                    requestTCS.TrySetException(ex);
                }
            });
        }
    }
}
