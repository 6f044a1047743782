/*
 * Writes NaN to a blind group's level slot on characteristic index 514 and, when HasRotation is
 * set, to its rotation slot as well, then completes with a clone of the argument. The group comes
 * from the index given to the constructor, which LiveDataOffsetHelper turns into offsets. The
 * request runs once GetRequestTask(data) has stored Data.
 */
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteBlindGroupAutoRequest : BaseWriteRequest<WriteBlindRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 514;
        private readonly int _index;

        public bool HasRotation { get; set; }

        public WriteBlindGroupAutoRequest(BleRequestConfig requestConfig, int index)
            : base(requestConfig)
        {
            _index = index;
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

                    // This write is awaited before the rotation write, so level goes first, and a
                    // failure here skips rotation and faults the task. Each write is 8 bytes: the
                    // index, the offset, then the 4-byte float.
                    await characteristic.WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, LiveDataOffsetHelper.GetBlindGroupLevelOffset(_index), float.NaN));

                    if (HasRotation)
                    {
                        await characteristic.WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, LiveDataOffsetHelper.GetBlindGroupRotationOffset(_index), float.NaN));
                    }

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
