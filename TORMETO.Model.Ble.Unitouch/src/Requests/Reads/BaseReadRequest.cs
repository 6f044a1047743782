using TORMETO.Shared.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads;

/// <summary>
///     The base read request.
/// </summary>
/// <typeparam name="TReadResponse">The read model type.</typeparam>
public abstract class BaseReadRequest<TReadResponse> : BaseRequest<TReadResponse>
    where TReadResponse : Responses.IReadResponse
{
    /// <summary>
    ///     The request configuration
    /// </summary>
    public BleRequestConfig RequestConfig { get; set; }

    /// <summary>
    ///     Initializes the base read request.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    public BaseReadRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
        // Kept in a public property so derived reads can reach the connection and UUID provider
        // when they run.
        RequestConfig = requestConfig;
    }
}
