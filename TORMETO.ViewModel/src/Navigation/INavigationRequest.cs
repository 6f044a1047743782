namespace TORMETO.ViewModel.Navigation
{
    /// <summary>
    /// Marks a request that view models hand to the navigation service.
    /// </summary>
    public interface INavigationRequest
    {
    }
}
