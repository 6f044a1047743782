/*
 * A list row whose selection opens the quick-access create-preference screen, passing its
 * modifications and an empty string. IsBusy is set only around the Navigate call, so it blocks
 * re-entry only during that call.
 */
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceCreatableListItemViewModel : BasePreferenceListItemViewModel
    {
        public override System.Windows.Input.ICommand SelectedCommand => new Command(() =>
        {
            if (!IsBusy)
            {
                IsBusy = true;
                NavigationService.Navigate(new PreferenceQuickAccessCreatePreferenceNavigationRequest("") { PreferenceModifications = PreferenceModifications });
                IsBusy = false;
            }
        });
    }
}
