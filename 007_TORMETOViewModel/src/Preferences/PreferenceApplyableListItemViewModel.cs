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
                // IsBusy guards against re-entry while an apply is running.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                Tracker.TrackEvent(new ApplyPreferenceTelemetryEvent(GetKeyedModificationStringList()));
                await Model.ModelManager.Instance.ApplyPreferenceToDeviceAsync(Id);
                // Keeps IsBusy set for half a second after applying, so repeated taps are ignored.
                await Task.Delay(500);

                // Reset only on success; after any exception IsBusy stays true and later
                // ApplyAsync calls return at once.
                IsBusy = false;
            }
            catch (NullReferenceException)
            {
                return;
            }
            catch (Exception ex)
            {
                Log.ErrorException(ex.Message, ex);
            }
        }
    }
}
