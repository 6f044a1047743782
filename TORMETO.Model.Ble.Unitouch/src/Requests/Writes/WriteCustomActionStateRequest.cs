/*
 * Turns a custom action on or off by writing its bool state as an integer to characteristic index
 * 515, at the offset for the constructor's index, then completes with the same bool.
 */
using TORMETO.Model.Ble.Unitouch.Helper;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteCustomActionStateRequest : BaseWriteRequest<bool>
    {
        private const short CHARACTERISTIC_INDEX = 515;
        private readonly int _index;

        public WriteCustomActionStateRequest(BleRequestConfig requestConfig, int index)
            : base(requestConfig)
        {
            _index = index;
        }

        protected override void ExecuteRequest(TaskCompletionSource<bool> requestTCS)
        {
            // In this case, iOS would be better off with "await Task.Run outside of try/catch" but Android is
            // completely fine with this approach...  Fantastic.
#pragma warning disable CS4014
            Task.Run(async () =>
            {
                try
                {
#pragma warning restore CS4014
                    // This is a bool copy, so the result is the value read when the run starts.
                    bool dataToWrite = Data;
                    // Convert.ToInt32 maps true to 1 and false to 0, so the int overload is used.
                    // For true on a little-endian host, the last four bytes are 01 00 00 00.
                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid)
                        .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX,
                                                LiveDataOffsetHelper.GetCustomActionStateOffset(_index), Convert.ToInt32(dataToWrite)));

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
