/*
 * Lets the user name a preference: it checks that the trimmed name is not empty and not already
 * used by another preference, then saves the name and navigates to that preference. Cancelling
 * deletes the preference only when it was just created, then returns to the list; for an existing
 * preference cancel does nothing.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceNameChangeViewModel : BaseViewModel
    {
        #region Fields and Properties

        private string _name;
        private ValidationEnum _validation;

        public Guid PreferenceId { get; set; }

        public bool IsNewPreference { get; }

        public string Name
        {
            get => _name;
            // Hands ValidateName to SetProperty so that validation can follow a new value.
            set => SetProperty(ref _name, value, ValidateName);
        }

        public ValidationEnum Validation
        {
            get => _validation;
            set => SetProperty(ref _validation, value);
        }

        #endregion

        #region Constructor

        public PreferenceNameChangeViewModel(Guid preferenceId, bool isNewPreference)
        {
            // Starts empty rather than null so that the Trim calls in validation and confirm do
            // not throw before the user types.
            _name = string.Empty;
            PreferenceId = preferenceId;
            IsNewPreference = isNewPreference;
        }

        #endregion

        #region Commands

        public ICommand ConfirmCommand => new Command(async () =>
        {
            // Run again here because the name may never have been set, or another preference may
            // have taken it since the last check.
            ValidateName();

            if (Validation != ValidationEnum.Valid) return;

            // The trimmed name is saved, matching what the duplicate check compared against.
            await ModelManager.Instance.UpdatePreferenceNameAsync(PreferenceId, Name.Trim());
            Tracker.TrackEvent(new PreferenceNameChangedTelemetryEvent(Name.Trim()));
            NavigationService.Navigate(new PreferenceNavigationRequest(PreferenceId, false));
        });

        public ICommand CancelCommand => new Command(async () =>
        {
            // Only a newly created preference is removed, since the list page added it before
            // navigating here; for an existing one the name is left unchanged.
            if (IsNewPreference)
            {
                await ModelManager.Instance.DeletePreferenceAsync(PreferenceId);
                Tracker.TrackEvent(new PreferenceDeleteTelemetryEvent());
                NavigationService.Navigate(new PreferenceListNavigationRequest(true));
            }
        });

        #endregion

        #region Validation

        private void ValidateName()
        {
            if (Name.Trim() == string.Empty)
            {
                Validation = ValidationEnum.Empty;
                return;
            }

            // The preference's own Id is left out, so confirming its current name is allowed. The
            // comparison is exact and case-sensitive: the stored names are not trimmed, only the
            // input is.
            if (ModelManager.Instance.Preferences.Any(p => p.Id != PreferenceId && p.Name == Name.Trim()))
            {
                Validation = ValidationEnum.Duplicate;
                return;
            }

            Validation = ValidationEnum.Valid;
        }

        #endregion
    }
}
