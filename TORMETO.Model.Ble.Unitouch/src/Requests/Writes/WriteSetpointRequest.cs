/*
 * Writes the temperature setpoint as a single-precision float at offset 14 and completes the task
 * with the original double.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Helper;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes;

/// <summary>
///     Request to write the temperature setpoint.
/// </summary>
public class WriteSetpointRequest : BaseWriteRequest<double>
{
    private const short CHARACTERISTIC_INDEX = 512;

    /// <summary>
    ///     Initializes a new instance of the <see cref="WriteSetpointRequest" /> class.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    public WriteSetpointRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<double> requestTCS)
    {
        Task.Run(async () =>
        {
            try
            {
                double dataToWrite = Data;
                // Convert.ToSingle narrows the double, so a value such as 21.1 is sent as the
                // nearest float while the result still reports 21.1 exactly as it was in Data.
                await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider
                    .WriteServiceResponselessRequestCharacteristicUuid)
                    .WriteAsync(ParseDataToBytes(CHARACTERISTIC_INDEX, 14,
                        Convert.ToSingle(dataToWrite)));
                requestTCS.SetResult(dataToWrite);
            }
            catch (Exception e)
            {
                // Failures from the characteristic lookup or the write fault the task instead of
                // escaping the background Task.Run.
                requestTCS.SetException(e);
            }
        });
    }
}
