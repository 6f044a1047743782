/*
 * Requests the preference list with a read-only flag, set at construction, saying whether a
 * preference was deleted.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class PreferenceListNavigationRequest : INavigationRequest
    {
        public bool PreferenceWasDeleted { get; }

        public PreferenceListNavigationRequest(bool preferenceWasDeleted)
        {
            PreferenceWasDeleted = preferenceWasDeleted;
        }
    }
}
