/*
 * Writes a blind group's rotation as a float to characteristic index 514, at the rotation offset
 * LiveDataOffsetHelper computes from the constructor's index, and completes the task with the
 * cloned argument. Errors fault the task rather than escaping the background run.
 */
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteBlindGroupRotationRequest : BaseWriteRequest<WriteBlindRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 514;
        private readonly int _index;

        public bool HasRotation { get; set; }

        public WriteBlindGroupRotationRequest(BleRequestConfig requestConfig, int index)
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

                    // Casting Rotation to float selects the float overload, which gives 2 index
                    // bytes, 2 offset bytes and 4 float bytes. The result is set only after this
                    // write finishes.
                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid).WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, LiveDataOffsetHelper.GetBlindGroupRotationOffset(_index), (float)dataToWrite.Rotation));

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
