/*
 * Shows the access points of simulation mode as selectable list items and opens the connection
 * page for the one the user picks. When the page appears, it switches the model into simulation
 * mode, rebuilds the list from the model's current access points, and passes OnAppearing on to
 * each item. When the page disappears, it passes OnDisappearing to each item before the base class
 * runs.
 */
using System.Linq;

using TORMETO.Model;
using TORMETO.Model.Shared;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Model.Shared.Logging;
using TORMETO.ViewModel.Navigation.Request;

using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    public class AccessPointListDemoViewModel : BaseViewModel
    {
        #region Properties

        private static ILog Log => LogProvider.For<AccessPointListDemoViewModel>();

        #endregion

        #region ViewModel Commands

        /// <summary>
        /// Command when clicking on a Demo-Access Point
        /// </summary>
        public Command<AccessPointListBaseItemViewModel> ConnectToDeviceCommand
        {
            // A new Command is built each time this property is read.
            get =>
                new Command<AccessPointListBaseItemViewModel>(itemBaseViewModel =>
                {
                    // Only in-range items react to a tap, so any other item type does nothing. A
                    // favorite is opened with ShouldConnectImmediately set, while other items are
                    // only navigated to.
                    if (itemBaseViewModel is AccessPointListInRangeItemViewModel accessPoint)
                    {
                        // navigate to device details page
                        NavigationService.Navigate(new DeviceConnectionNavigationRequest
                        {
                            DeviceId = accessPoint.Id,
                            DeviceName = accessPoint.Name,
                            ShouldConnectImmediately = accessPoint.Favorite == FavoriteEnum.Favorite,
                        });

                        // The event gets a fixed true as its second argument, along with the
                        // item's id, name and favorite state.
                        Tracker.TrackEvent(new AccessPointSelectTelemetryEvent(accessPoint.Id, true, accessPoint.Name, accessPoint.Favorite));
                    }
                });
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Access Points (Simulation Mode)
        /// </summary>
        public ObservableRangeCollection<AccessPointListBaseItemViewModel> SimulationAccessPoints { get; } = new ObservableRangeCollection<AccessPointListBaseItemViewModel>();

        #endregion

        #region Overrides of BaseViewModel

        /// <summary>
        /// Simulation mode is switched on before the access points are read, so the list copies
        /// what ModelManager holds after the switch. ResetCollectionWith replaces every earlier
        /// item with a freshly built one.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            // enable simulation mode
            ModelManager.Instance.IsSimulationMode = true;

            // copy simulation access points
            SimulationAccessPoints.ResetCollectionWith(ModelManager.Instance.AccessPoints.Select(ap => new AccessPointListInRangeItemViewModel(ap.Id)));

            // load viewmodels for access points
            foreach (var accessPointVm in SimulationAccessPoints)
            {
                accessPointVm.OnAppearing();
            }
        }

        /// <summary>
        /// Mirrors OnAppearing in reverse order: the items first, then the base class.
        /// </summary>
        public override void OnDisappearing()
        {
            // unload viewmodels for access points
            foreach (var accessPointVm in SimulationAccessPoints)
            {
                accessPointVm.OnDisappearing();
            }

            base.OnDisappearing();
        }

        #endregion
    }
}
