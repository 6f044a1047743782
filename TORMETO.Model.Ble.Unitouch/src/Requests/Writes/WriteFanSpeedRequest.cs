/*
 * Writes the fan speed from the argument to characteristic index 512 at offset 18, the same slot
 * the fan auto request uses, and completes with the cloned argument.
 */
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteFanSpeedRequest : BaseWriteRequest<WriteFanRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 512;

        public bool FanIsAnalog { get; set; }

        public WriteFanSpeedRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
        }

        protected override void ExecuteRequest(TaskCompletionSource<WriteFanRequestArgs> requestTCS)
        {
            // In this case, iOS would be better off with "await Task.Run outside of try/catch" but Android is
            // completely fine with this approach...  Fantastic.
#pragma warning disable CS4014
            Task.Run(async () =>
            {
                try
                {
#pragma warning restore CS4014
                    WriteFanRequestArgs dataToWrite = Data.Clone() as WriteFanRequestArgs;

                    // Analog fans send FanSpeed as it is; other fans send FanSpeed + 2.0f, so
                    // speed 3 goes out as 5.0f. The sum is a float, so the float overload encodes
                    // it in 4 bytes after the index and offset.
                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid)
                        .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 18, FanIsAnalog ? dataToWrite.FanSpeed : (dataToWrite.FanSpeed + 2.0f)));

                    requestTCS.SetResult(dataToWrite);
                }
                catch (Exception e)
                {
                    requestTCS.SetException(e);
                }
            });
        }
    }
}
