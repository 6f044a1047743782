/*
 * Shows the scenes of the connected device and watches for that device dropping its connection.
 * The constructor copies the device's id, name and scenes once from ModelManager, wrapping each
 * scene in its own item view model. OnAppearing and OnDisappearing pass the page lifecycle on to
 * every item after the base call. While events are registered, an unexpected disconnection stops
 * listening and then navigates to the access point list. Failure details are attached only when
 * neither the user nor the application caused the disconnection.
 */
using System;
using System.Linq;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.EventArguments;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneListViewModel : BaseViewModel
    {
        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Copied from the connected device at construction and later placed in the failure details
        /// sent on disconnection.
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Filled once in the constructor; nothing here reloads it from the device afterwards.
        /// </summary>
        public ObservableRangeCollection<DeviceSceneListItemViewModel> Scenes { get; }

        #endregion

        #region Constructors

        public DeviceSceneListViewModel()
        {
            // A connected device must be present when this view model is built, because all three
            // reads below go through ModelManager.Instance.ConnectedDevice.
            DeviceId = ModelManager.Instance.ConnectedDevice.DeviceId;

            // Title also serves as the device name in the failure details.
            Title = ModelManager.Instance.ConnectedDevice.Name;

            // One item view model per scene, in the order the device lists them.
            this.Scenes = new ObservableRangeCollection<DeviceSceneListItemViewModel>(
                ModelManager.Instance.ConnectedDevice.Scenes.Select(s => new DeviceSceneListItemViewModel(s)));
        }

        #endregion

        #region Life Cycle Methods

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Each item runs its own appearing logic after the base class has run its own.
            foreach (DeviceSceneListItemViewModel scene in this.Scenes)
            {
                scene.OnAppearing();
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // Pairs with the removal in UnregisterEvents; both use the same method group so the
            // handler can be detached.
            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected += HandleUnexpectedDisconnection;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            foreach (DeviceSceneListItemViewModel scene in this.Scenes)
            {
                scene.OnDisappearing();
            }
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected -= HandleUnexpectedDisconnection;
        }

        #endregion

        #region Event Handlers

        private void HandleUnexpectedDisconnection(object sender, DisconnectionEventArgs e)
        {
            // Detaching first means a further disconnection event cannot start a second navigation
            // while this one is under way.
            UnregisterEvents();

            // The request is always sent; only its failure details depend on the reason. For
            // example, UserDisconnect gives a plain request with no details.
            AccessPointListNavigationRequest accessPointListNavigationRequest = new AccessPointListNavigationRequest();
            // Only propagate error if not requested by user or application
            if ((e.DisconnectionReason != Shared.Enums.DisconnectionReasonEnum.UserDisconnect)
                && (e.DisconnectionReason != Shared.Enums.DisconnectionReasonEnum.ApplicationClosed))
            {
                // The id and name are the values captured at construction, not values read again
                // from the device.
                accessPointListNavigationRequest.DeviceConnectionFailedNavigationRequestArgs =
                    new DeviceConnectionFailedNavigationRequestArgs()
                    {
                        DeviceId = this.DeviceId,
                        DeviceName = this.Title,
                        DisconnectionReason = e.DisconnectionReason
                    };
            }

            NavigationService.Navigate(accessPointListNavigationRequest);
        }

        #endregion

        #region Inner Types

        #endregion
    }
}
