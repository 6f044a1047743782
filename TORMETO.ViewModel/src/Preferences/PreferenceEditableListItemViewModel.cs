/*
 * A list row for an existing preference. Selecting it records an edit telemetry event and
 * navigates to that preference by Id, with false as the second request argument.
 */
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceEditableListItemViewModel : BasePreferenceListItemViewModel
    {
        public override System.Windows.Input.ICommand SelectedCommand => new Command(() =>
        {
            Tracker.TrackEvent(new EditPreferenceTelemetryEvent());
            NavigationService.Navigate(new PreferenceNavigationRequest(Id, false));
        });
    }
}
