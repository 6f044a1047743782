/*
 * Writes NaN to the global blind level slot, offset 0 on characteristic index 514. When
 * HasRotation is set, it also writes NaN to offset 8, the slot the global rotation request writes.
 * It completes with a clone of the argument, and both writes share one characteristic lookup.
 */
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteGlobalBlindAutoRequest : BaseWriteRequest<WriteBlindRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 514;

        public bool HasRotation { get; set; }

        public WriteGlobalBlindAutoRequest(BleRequestConfig requestConfig) : base(requestConfig)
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

                    BleCharacteristicBase characteristic = RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid);

                    // This write is awaited first, so level is sent before rotation. If it throws,
                    // the rotation write is skipped and the exception faults the task.
                    await characteristic.WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 0, float.NaN));

                    if (HasRotation)
                    {
                        await characteristic.WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 8, float.NaN));
                    }
                    // This line is reached only after every write the method issued has finished.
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
