namespace TORMETO.ViewModel.Navigation
{
    /// <summary>
    /// Lets view models navigate without knowing pages; the view implements it.
    /// </summary>
    public interface IViewModelNavigationService
    {
        void Navigate<TNavigationRequest>(TNavigationRequest request) where TNavigationRequest : INavigationRequest;
    }
}
