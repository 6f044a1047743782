/*
 * Shows a settings page whose bound AnalyticsPreference starts from the stored opt-in flag; on a
 * toggle change it applies the choice to analytics, tracks a telemetry event and saves the flag
 * behind a loading dialog.
 */
using Acr.UserDialogs;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.View.Services.Managers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticsPreferencePage : TORMETOContentPage
    {
        public bool AnalyticsPreference { get; set; }

        public AnalyticsPreferencePage()
        {
            // The stored value is read before binding and InitializeComponent, so the page first
            // binds to it.
            AnalyticsPreference = PersistenceManager.Instance.IsAnalyticsOpted;
            BindingContext = this;

            InitializeComponent();
        }

        private async void OnAnalyticsPreferenceChangedAsync(object sender, ToggledEventArgs e)
        {
            // Acts only when the bound value differs from the stored flag.
            if (!AnalyticsPreference.Equals(PersistenceManager.Instance.IsAnalyticsOpted))
            {
                UserDialogs.Instance.ShowLoading(LocalizationManager.Instance.Localize("settings_analytics_off_popup_message"));

                // Opting in enables analytics before the event is tracked; opting out tracks the
                // event while analytics is still on and waits 3500 ms before turning it off.
                if (AnalyticsPreference)
                {
                    await AnalyticsManager.Instance.SetAnalyticsPreference(AnalyticsPreference);
                    Tracker.TrackEvent(new AnalyticsPreferenceChangedTelemetryEvent(AnalyticsPreference));
                }
                else
                {
                    Tracker.TrackEvent(new AnalyticsPreferenceChangedTelemetryEvent(AnalyticsPreference));

                    await Task.Delay(3500);

                    await AnalyticsManager.Instance.SetAnalyticsPreference(AnalyticsPreference);
                }

                // Saved only after the manager call has completed.
                PersistenceManager.Instance.IsAnalyticsOpted = AnalyticsPreference;

                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
