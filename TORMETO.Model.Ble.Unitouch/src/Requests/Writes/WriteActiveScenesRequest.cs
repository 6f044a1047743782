using System;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Helper;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes;

/// <summary>
///     Request to write the active scenes, one bit per scene, into the global block.
/// </summary>
public class WriteActiveScenesRequest : BaseWriteRequest<int>
{
    private const short CHARACTERISTIC_INDEX = 512;

    public WriteActiveScenesRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<int> requestTCS)
    {
        Task.Run(async () =>
        {
            try
            {
                int dataToWrite = Data;
                // Sent as an int, the way the global live data holds the active scenes.
                await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider
                    .WriteServiceResponselessRequestCharacteristicUuid)
                    .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX,
                        LiveDataOffsetHelper.LIVEDATA_ARRAY_GLOBAL_OFFSET_ACTIVESCENES, dataToWrite));
                requestTCS.SetResult(dataToWrite);
            }
            catch (Exception e)
            {
                requestTCS.SetException(e);
            }
        });
    }
}
