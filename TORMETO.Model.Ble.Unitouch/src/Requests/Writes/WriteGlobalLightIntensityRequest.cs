/*
 * Sends the global light intensity to the device by writing to the responseless request
 * characteristic, then completes the task with the args that were written. The work runs inside
 * Task.Run, so ExecuteRequest returns at once and the caller sees success or failure only through
 * the completion source.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes;

/// <summary>
///     Request to write the global light intensity.
/// </summary>
public class WriteGlobalLightIntensityRequest : BaseWriteRequest<WriteLightRequestArgs>
{
    private const short CHARACTERISTIC_INDEX = 513;

    /// <summary>
    ///     Initializes a new instance of the <see cref="WriteGlobalLightIntensityRequest" /> class.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    public WriteGlobalLightIntensityRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<WriteLightRequestArgs> requestTCS)
    {
        Task.Run(async () =>
        {
            try
            {
                // Clone copies Intensity and Auto into a new object, so the value written and the
                // value handed back stay identical even if Data is changed afterwards.
                WriteLightRequestArgs dataToWrite = (WriteLightRequestArgs)Data.Clone();
                await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider
                    .WriteServiceResponselessRequestCharacteristicUuid)
                    .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 0, (float)dataToWrite.Intensity));
                requestTCS.SetResult(dataToWrite);
            }
            catch (Exception e)
            {
                requestTCS.SetException(e);
            }
        });
    }
}
