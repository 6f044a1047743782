namespace TORMETO.Shared.Tasks
{
    /// <summary>
    /// What a request needs to run; the subclasses add their own members.
    /// </summary>
    public abstract class BaseRequestConfig
    {
    }
}
