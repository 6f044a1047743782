/*
 * Empty marker request whose type alone asks to dismiss the quick access name confirmation.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class DismissQuickAccessNameConfirmationNavigationRequest : INavigationRequest
    {
    }
}
