/*
 * Switches one light group, chosen by the index fixed at construction, to auto by writing NaN
 * instead of an intensity at that group's intensity offset. Only the offset and NaN reach the
 * device; the Intensity and Auto values held in Data are not sent, though a clone of Data is still
 * returned once the write completes.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes;

/// <summary>
///     Request to write the light group intensity auto.
/// </summary>
public class WriteLightGroupAutoRequest : BaseWriteRequest<WriteLightRequestArgs>
{
    private const short CHARACTERISTIC_INDEX = 513;
    private readonly int _index;

    /// <summary>
    ///     Initializes a new instance of the <see cref="WriteLightGroupAutoRequest" /> class.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    /// <param name="index">The index.</param>
    public WriteLightGroupAutoRequest(BleRequestConfig requestConfig, int index) : base(requestConfig)
    {
        _index = index;
    }


    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<WriteLightRequestArgs> requestTCS)
    {
        Task.Run(async () =>
        {
            try
            {
                WriteLightRequestArgs dataToWrite = (WriteLightRequestArgs)Data.Clone();
                // The offset comes from the same helper used by WriteLightGroupIntensityRequest,
                // so both requests address the same slot and differ only in the value written.
                await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider
                    .WriteServiceResponselessRequestCharacteristicUuid)
                    .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX,
                        LiveDataOffsetHelper.GetLightGroupIntensityOffset(_index), float.NaN));
                requestTCS.SetResult(dataToWrite);
            }
            catch (Exception e)
            {
                requestTCS.SetException(e);
            }
        });
    }
}
