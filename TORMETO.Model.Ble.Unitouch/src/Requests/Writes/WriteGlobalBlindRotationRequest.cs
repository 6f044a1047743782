/*
 * Writes the global blind rotation from the argument as a float to characteristic index 514 at
 * offset 8, next to the level slot at offset 0, and completes with the cloned argument.
 */
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteGlobalBlindRotationRequest : BaseWriteRequest<WriteBlindRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 514;

        public bool HasRotation { get; set; }

        public WriteGlobalBlindRotationRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
        }

        protected override void ExecuteRequest(TaskCompletionSource<WriteBlindRequestArgs> requestTCS)
        {
            // In this case, iOS would be better off with "await Task.Run outside of try/catch" but Android is
            // completely fine with this approach...  Fantastic.
#pragma warning disable CS4014
            Task.Run(async () =>
            {
                try
                {
#pragma warning restore CS4014
                    WriteBlindRequestArgs dataToWrite = Data.Clone() as WriteBlindRequestArgs;

                    // The float cast selects the float overload. On a little-endian host this
                    // gives 8 bytes: 514 as 02 02, offset 8 as 08 00, then the rotation's 4 float
                    // bytes.
                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid).WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 8, (float)dataToWrite.Rotation));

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
