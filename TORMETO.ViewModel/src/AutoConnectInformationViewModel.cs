/*
 * Lets the user choose how auto-connection behaves. The view starts from the stored preference.
 * The three selection commands only change AutoConnection in memory. ConfirmCommand writes the
 * chosen value to PersistenceManager and dismisses the screen. CancelCommand sets the favorite
 * state of the given access point to None and then dismisses, leaving the stored preference as it
 * was.
 */
#region Using Directives

using System;
using Xamarin.Forms;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Enums;
using TORMETO.Model;
using TORMETO.ViewModel.Navigation.Request;

#endregion

namespace TORMETO.ViewModel
{
    public class AutoConnectInformationViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once in the constructor and read only by CancelCommand.
        /// </summary>
        private readonly Guid _accessPointId;
        private AutoConnectionEnum _autoConnection;

        public AutoConnectionEnum AutoConnection
        {
            get => _autoConnection;
            set => SetProperty(ref _autoConnection, value);
        }

        /// <summary>
        /// Each read of a command property builds a new Command. Nothing is saved until
        /// ConfirmCommand runs.
        /// </summary>
        public Command SelectDisabledCommand
        {
            get
            {
                return new Command(() => 
                {
                    AutoConnection = AutoConnectionEnum.Disabled;
                });
            }
        }

        public Command SelectFirstDeviceFoundCommand
        {
            get
            {
                return new Command(() =>
                {
                    AutoConnection = AutoConnectionEnum.FirstDeviceFound;
                });
            }
        }

        public Command SelectSingleDeviceOnlyCommand
        {
            get
            {
                return new Command(() =>
                {
                    AutoConnection = AutoConnectionEnum.SingleDeviceOnly;
                });
            }
        }

        public Command ConfirmCommand
        {
            get
            {
                return new Command(() => 
                {
                    // The value is stored before dismissing, so the preference is already updated
                    // when the dismiss request is made.
                    PersistenceManager.Instance.PreferedAutoConnectionMethod = AutoConnection;
                    NavigationService.Navigate(new DismissAutoConnectionInformationNavigationRequest());
                });
            }
        }

        public Command CancelCommand
        {
            get
            {
                return new Command(async () => 
                {
                    // Awaited so that the favorite is reset to None before the dismiss request is
                    // sent.
                    await ModelManager.Instance.SetFavoriteForAccessPointAsync(_accessPointId, FavoriteEnum.None);
                    NavigationService.Navigate(new DismissAutoConnectionInformationNavigationRequest());
                });
            }
        }

        public AutoConnectInformationViewModel(Guid accessPointId)
        {
            _accessPointId = accessPointId;
            // Set through the property so that bound views get a change notification for the
            // initial value.
            AutoConnection = PersistenceManager.Instance.PreferedAutoConnectionMethod;
        }
    }
}
