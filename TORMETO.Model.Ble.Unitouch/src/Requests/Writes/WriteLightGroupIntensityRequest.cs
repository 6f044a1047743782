/*
 * Writes one light group's intensity, addressed by the index fixed at construction and turned into
 * an offset by LiveDataOffsetHelper. The int intensity is cast to float before ParseDataToBytes,
 * so 75 is sent as 75.0f. The write runs inside Task.Run, and the outcome reaches the caller only
 * through the completion source, with any thrown exception forwarded by SetException.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes;

/// <summary>
///     Request to write the light group intensity.
/// </summary>
public class WriteLightGroupIntensityRequest : BaseWriteRequest<WriteLightRequestArgs>
{
    private const short CHARACTERISTIC_INDEX = 513;
    private readonly int _index;

    /// <summary>
    ///     Initializes a new instance of the <see cref="WriteLightGroupIntensityRequest" /> class.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    /// <param name="index">The index.</param>
    public WriteLightGroupIntensityRequest(BleRequestConfig requestConfig, int index) : base(requestConfig)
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
                // Cloning first means the returned args match what was written even if Data
                // changes while the write is awaited.
                WriteLightRequestArgs dataToWrite = (WriteLightRequestArgs)Data.Clone();
                await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider
                    .WriteServiceResponselessRequestCharacteristicUuid)
                    .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX,
                        LiveDataOffsetHelper.GetLightGroupIntensityOffset(_index), (float)dataToWrite.Intensity));
                requestTCS.SetResult(dataToWrite);
            }
            catch (Exception e)
            {
                requestTCS.SetException(e);
            }
        });
    }
}
