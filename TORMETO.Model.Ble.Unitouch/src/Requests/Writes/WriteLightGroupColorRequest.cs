using System;
using System.Drawing;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Helper;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes;

/// <summary>
///     Request to write the light group color.
/// </summary>
public class WriteLightGroupColorRequest : BaseWriteRequest<Color>
{
    /// <summary>
    /// Colour shares the light block index; the colour slot for a group is found by the offset
    /// helper.
    /// </summary>
    private const short CHARACTERISTIC_INDEX = 513;
    private readonly int _index;

    /// <summary>
    ///     Initializes a new instance of the <see cref="WriteLightGroupColorRequest" /> class.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    /// <param name="index">The index.</param>
    public WriteLightGroupColorRequest(BleRequestConfig requestConfig, int index) : base(requestConfig)
    {
        // Kept as given; mapped to a byte offset when the request runs.
        _index = index;
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<Color> requestTCS)
    {
        Task.Run(async () =>
        {
            try
            {
                // Color is a value type, so this local copy needs no clone.
                Color dataToWrite = Data;
                // The colour is sent as a 32-bit ARGB integer; for example opaque red is
                // 0xFFFF0000.
                await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider
                    .WriteServiceResponselessRequestCharacteristicUuid)
                    .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX,
                        LiveDataOffsetHelper.GetLightGroupColorOffset(_index), dataToWrite.ToArgb()));
                // Completes with the colour that was sent; nothing is read back.
                requestTCS.SetResult(dataToWrite);
            }
            catch (Exception e)
            {
                // Errors from the write or the characteristic lookup surface here for the caller.
                requestTCS.SetException(e);
            }
        });
    }
}
