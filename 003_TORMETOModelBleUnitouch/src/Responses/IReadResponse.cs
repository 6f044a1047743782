namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// A read request's result.
    /// </summary>
    public interface IReadResponse
    {
        /// <summary>
        /// The number of bytes returned in the `characteristic value`.
        /// </summary>
        int PayloadSize { get; }
    }
}
