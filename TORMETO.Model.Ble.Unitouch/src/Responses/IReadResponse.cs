namespace TORMETO.Model.Ble.Unitouch.Responses
{
    /// <summary>
    /// A read request's result.
    /// </summary>
    public interface IReadResponse
    {
    }
}
