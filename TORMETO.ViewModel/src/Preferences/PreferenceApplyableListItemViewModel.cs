/*
 * Applies one preference to the device by Id. IsBusy makes a call return at once while another is
 * running. The method records telemetry with the modification pairs, asks the model manager to
 * apply the preference, then waits half a second before clearing IsBusy.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Shared.Logging;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceApplyableListItemViewModel : BasePreferenceListItemViewModel
    {
        private static ILog Log
        {
            get { return LogProvider.For<PreferenceApplyableListItemViewModel>(); }
        }

        public async Task ApplyAsync()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                Tracker.TrackEvent(new ApplyPreferenceTelemetryEvent(GetKeyedModificationStringList()));
                await Model.ModelManager.Instance.ApplyPreferenceToDeviceAsync(Id);
                // Keeps IsBusy set for 500 ms after the apply finishes.
                await Task.Delay(500);

                // Reset on success; the catch blocks reset it after an exception.
                IsBusy = false;
            }
            catch (NullReferenceException)
            {
                // A null reference error is dropped without logging, while any other error is
                // logged. Neither is rethrown.
                IsBusy = false;
                return;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Log.ErrorException(ex.Message, ex);
            }
        }
    }
}
