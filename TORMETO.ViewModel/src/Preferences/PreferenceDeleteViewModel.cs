/*
 * Confirms the deletion of one preference, whose id is fixed at construction. DeleteCommand
 * deletes it through the model manager, then records telemetry and navigates to the preference
 * list.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceDeleteViewModel : BaseViewModel
    {
        private readonly Guid _preferenceId;

        /// <summary>
        /// A new Command is built on each read. If the delete throws, no telemetry is recorded and
        /// no navigation happens.
        /// </summary>
        public ICommand DeleteCommand => new Command(async () => 
        {
            await Model.ModelManager.Instance.DeletePreferenceAsync(_preferenceId);
            Tracker.TrackEvent(new PreferenceDeleteTelemetryEvent());
            NavigationService.Navigate(new PreferenceListNavigationRequest(true));
        });

        public PreferenceDeleteViewModel(Guid preferenceId)
        {
            _preferenceId = preferenceId;
        }
    }
}
