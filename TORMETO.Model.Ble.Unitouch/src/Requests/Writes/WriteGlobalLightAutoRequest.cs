/*
 * Writes NaN to the global light slot, offset 0 on characteristic index 513, and completes with a
 * clone of the light argument, whose fields are not read.
 */
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteGlobalLightAutoRequest : BaseWriteRequest<WriteLightRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 513;

        public WriteGlobalLightAutoRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
        }

        protected override void ExecuteRequest(TaskCompletionSource<WriteLightRequestArgs> requestTCS)
        {
            // In this case, iOS would be better off with "await Task.Run outside of try/catch" but Android is
            // completely fine with this approach...  Fantastic.
#pragma warning disable CS4014
            Task.Run(async () =>
            {
                try
                {
#pragma warning restore CS4014
                    WriteLightRequestArgs dataToWrite = Data.Clone() as WriteLightRequestArgs;

                    // The payload is 8 bytes: 513 as 01 02 on a little-endian host, offset 00 00,
                    // then the 4 bytes of float.NaN. A failed write faults the task instead of
                    // completing it.
                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid).WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, (short)0, float.NaN));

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
