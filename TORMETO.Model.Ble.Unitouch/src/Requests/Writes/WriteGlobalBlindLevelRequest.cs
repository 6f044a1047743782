/*
 * Writes the global blind level from the argument as a float to characteristic index 514 at offset
 * 0 and completes with the cloned argument. Any exception faults the returned task.
 */
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using System;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    public class WriteGlobalBlindLevelRequest : BaseWriteRequest<WriteBlindRequestArgs>
    {
        private const short CHARACTERISTIC_INDEX = 514;

        public bool HasRotation { get; set; }

        public WriteGlobalBlindLevelRequest(BleRequestConfig requestConfig) : base(requestConfig)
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
                    // The clone is taken when the background run starts. Its Level, cast to float
                    // to pick the float overload, is the value that gets written and returned.
                    WriteBlindRequestArgs dataToWrite = Data.Clone() as WriteBlindRequestArgs;

                    // level value
                    await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.WriteServiceResponselessRequestCharacteristicUuid).WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 0, (float)dataToWrite.Level));

                    // The result is set only after the level write completes, so a failed write
                    // never reports success.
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
