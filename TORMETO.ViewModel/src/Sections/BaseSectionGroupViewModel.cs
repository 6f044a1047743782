/*
 * Base for a device screen that lists groups and also shows the connected device's signal strength
 * and EcoVue state. It follows the device model's property changes for those two values, and swaps
 * to the manager's current connected device when that differs from the one it captured. On
 * appearing it first asks the manager to reconnect after a suspension. An unexpected disconnect
 * unregisters everything and navigates to the access point list, and a failed re-registration
 * after a reconnect makes the list base navigate there too.
 */
using System;
using System.ComponentModel;
using TORMETO.Model;
using TORMETO.Model.Shared;
using TORMETO.ViewModel.Navigation;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using TORMETO.Shared.Enums;
using TORMETO.Shared.EventArguments;
using TORMETO.Model.Shared.Interfaces;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseSectionGroupViewModel<TGroupItemViewModel> : BaseSectionListViewModel<TGroupItemViewModel> where TGroupItemViewModel : BaseViewModel
    {

        #region Fields

        int _rssi;
        EcoVueEnum _ecovue;

        #endregion

        #region Properties

        public int RSSI
        {
            get => _rssi;
            set => SetProperty(ref _rssi, value);
        }

        public EcoVueEnum EcoVue
        {
            get => _ecovue;
            set => SetProperty(ref _ecovue, value);
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Runs after the list base constructor has captured the connected device; with none,
        /// Title, RSSI and EcoVue keep their defaults.
        /// </summary>
        protected BaseSectionGroupViewModel()
        {
            if (DeviceModel.TryGetTarget(out IDeviceModel deviceModel))
            {
                Title = deviceModel.Name;
                RSSI = deviceModel.RSSI;
                EcoVue = deviceModel.EcoVue;
            }
        }

        #endregion


        #region Public Methods
        /// <summary>
        /// The reconnect attempt is made before the base appearance logic and the item
        /// notifications run.
        /// </summary>
        public override void OnAppearing()
        {
            ViewModelManager.Instance.AttemptRestoreConnection(DeviceId, Title);

            base.OnAppearing();
        }

        #endregion


        #region Protected Methods

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected += HandleUnexpectedDisconnection;

            RegisterToDevice();
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected -= HandleUnexpectedDisconnection;

            // The base removes the connection-restored handler; only the device property handler
            // is detached here.
            if (DeviceModel.TryGetTarget(out IDeviceModel deviceModel))
            {
                deviceModel.PropertyChanged -= DeviceModel_PropertyChanged;
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits: if the device cannot be re-registered, items are not
        /// rebuilt, and the false result makes the list base navigate away with a ConnectionFailed
        /// reason.
        /// </summary>
        protected override bool OnConnectionRestored()
        {
            return RegisterToDevice() && base.OnConnectionRestored();
        }

        #endregion


        #region Private Methods

        bool RegisterToDevice()
        {
            bool isSuccess = false;

            if (ModelManager.Instance.IsConnected && DeviceModel.TryGetTarget(out IDeviceModel deviceModel))
            {
                // After a reconnect the manager may hold a new device object, so the handler moves
                // from the old object to that one.
                if (deviceModel != ModelManager.Instance.ConnectedDevice)
                {
                    deviceModel.PropertyChanged -= DeviceModel_PropertyChanged;
                    DeviceModel = new WeakReference<IDeviceModel>(ModelManager.Instance.ConnectedDevice);
                    DeviceModel.TryGetTarget(out deviceModel);
                }
                
                // Removed before attaching so a repeated call on the same instance keeps a single
                // handler.
                deviceModel.PropertyChanged -= DeviceModel_PropertyChanged;
                deviceModel.PropertyChanged += DeviceModel_PropertyChanged;
                RSSI = deviceModel.RSSI;
                EcoVue = deviceModel.EcoVue;

                isSuccess = true;
            }

            return isSuccess;
        }

        void HandleUnexpectedDisconnection(object sender, DisconnectionEventArgs e)
        {
            // Unregistering first stops further device and connection events from reaching this
            // view model while it navigates away.
            UnregisterEvents();

            AccessPointListNavigationRequest navigationRequest = new AccessPointListNavigationRequest();

            // Only a specific reason is passed to the access point list; for Unspecified or
            // Unknown the request carries no failure details.
            if (e.DisconnectionReason != DisconnectionReasonEnum.Unspecified &&
                e.DisconnectionReason != DisconnectionReasonEnum.Unknown)
            {
                navigationRequest.DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs
                {
                    DeviceId = DeviceId,
                    DeviceName = Title,
                    DisconnectionReason = e.DisconnectionReason
                };
            }

            NavigationService.Navigate<AccessPointListNavigationRequest>(navigationRequest);
        }

        void DeviceModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DeviceModel.TryGetTarget(out IDeviceModel deviceModel))
            {
                // The names must match the device model's property names exactly; any other
                // property change is ignored.
                switch (e.PropertyName)
                {
                    case "RSSI":
                        RSSI = deviceModel.RSSI;
                        break;

                    case "EcoVue":
                        EcoVue = deviceModel.EcoVue;
                        break;
                }
            }
        }

        #endregion
    }
}
