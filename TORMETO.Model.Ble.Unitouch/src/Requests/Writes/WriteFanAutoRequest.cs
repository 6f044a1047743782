/*
 * Writes a fan-mode value to characteristic index 512 at offset 18 and completes with a clone of
 * the fan argument. The argument's fields are not read; only FanIsAnalog decides the value.
 */
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteFanAutoRequest : BaseWriteRequest<WriteFanRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 512;

        public bool FanIsAnalog { get; set; }

        public WriteFanAutoRequest(BleRequestConfig requestConfig) : base(requestConfig)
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

                    // Analog fans get NaN and other fans get 1.0f. Both go out through the float
                    // overload as the last 4 of the 8 bytes.
                    float convertedData = FanIsAnalog ? float.NaN : 1.0f;

                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid)
                        .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 18, convertedData));

                    // The task completes only after the write is awaited, so callers see success
                    // only once WriteAsync has returned.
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
