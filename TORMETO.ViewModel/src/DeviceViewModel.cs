using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Xamarin.Forms;

using TORMETO.Model.Shared.Logging;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Shared.EventArguments;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces;

namespace TORMETO.ViewModel
{
    /// <summary>
    /// Provides control over the behavior of the Device including status, properties controls and overrides.
    /// </summary>
    public class DeviceViewModel : BaseSectionedViewModel
    {
        #region Private Members

        /// <summary>
        /// Unable to use GetLogger from the static logger generator so doing this as a singleton property
        /// </summary>
        private static ILog Log { get { return LogProvider.For<DeviceViewModel>(); } }

        /// <summary>
        /// Weak reference to Device Model
        /// </summary>
        private System.WeakReference<IDeviceModel> _deviceModel;

        /// <summary>
        /// Device's RSSI
        /// </summary>
        private int _rssi;

        /// <summary>
        /// Device's EcoVue
        /// </summary>
        private EcoVueEnum _ecovue;

        #endregion

        #region Public Properties

        /// <summary>
        /// Device's ID
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Device's RSSI
        /// </summary>
        public int RSSI
        {
            get { return _rssi; }
            set { SetProperty(ref _rssi, value); }
        }

        /// <summary>
        /// Device's Name
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// Device's EcoVue
        /// </summary>
        public EcoVueEnum EcoVue
        {
            get { return _ecovue; }
            set { SetProperty(ref _ecovue, value); }
        }
        
        /// <summary>
        /// Indicates if the device has global lights control
        /// </summary>
        public bool HasGlobalLightControls { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Weak reference to device model
        /// </summary>
        private WeakReference<IDeviceModel> DeviceModel
        {
            get
            {
                // Created lazily from whatever device is connected on first access; it stays
                // pinned to that device until RegenerateDeviceModel replaces it.
                if (_deviceModel == null)
                    _deviceModel = new WeakReference<IDeviceModel>(ModelManager.Instance.ConnectedDevice);

                return _deviceModel;
            }
        }

        #endregion

        #region Command Properties

        /// <summary>
        /// Toggle Global Lights On
        /// </summary>
        public Command LightsOnCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Awaited first so that telemetry and the section switch happen only after
                        // the model call returns without throwing.
                        await ModelManager.Instance.ToggleGlobalLightsOnAsync();
                        //tracking user-initiated Global lights ON event
                        Tracker.TrackEvent(new DeviceGlobalLightsOnTelemetryEvent(ModelManager.Instance.IsSimulationMode, DeviceName));
                        // Brings the lighting section forward so the user sees the result of the
                        // global toggle; it is skipped when that section is already active.
                        ActivateLightSection();
                    }
                    catch (System.NullReferenceException)
                    {
                    }
                    catch (System.Exception excp)
                    {
                        Log.ErrorException(excp.Message, excp);
                    }
                });
            }
        }

        /// <summary>
        /// Toggle Global Lights Off
        /// </summary>
        public Command LightsOffCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Same order as the lights-on command: toggle, track, then show the
                        // lighting section.
                        await ModelManager.Instance.ToggleGlobalLightsOffAsync();
                        //tracking user-initiated Global lights OFF event
                        Tracker.TrackEvent(new DeviceGlobalLightsOffTelemetryEvent(ModelManager.Instance.IsSimulationMode, DeviceName));
                        ActivateLightSection();
                    }
                    catch (System.NullReferenceException)
                    {
                    }
                    catch (System.Exception excp)
                    {
                        Log.ErrorException(excp.Message, excp);
                    }
                });
            }
        }

        /// <summary>
        /// Disconnect from device
        /// </summary>
        public Command DisconnectCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // A failed disconnect is logged but never blocks leaving the screen,
                        // because the finally block always navigates away.
                        await ModelManager.Instance.DisconnectAsync();
                    }
                    catch (Exception excp)
                    {
                        Log.ErrorException(excp.Message, excp);
                    }
                    finally
                    {
                        // Called with no reason, so the access point list shows no
                        // connection-failure report after a user-initiated disconnect.
                        NavigationToAccessPointList();
                    }
                });
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceViewModel()
        {
            IDeviceModel device;
            // If the weak target is gone or was never set, DeviceId stays empty, DeviceName null
            // and HasGlobalLightControls false for the life of this view model.
            if (DeviceModel.TryGetTarget(out device))
            {
                DeviceId = device.DeviceId;
                RSSI = device.RSSI;
                DeviceName = device.Name;
                EcoVue = device.EcoVue;

                // SectionList comes from the base class, which builds it from
                // GetSupportedDeviceSectionViewModels, so it reflects the same device read here.
                HasGlobalLightControls = SectionList.Any(ds => ds.Section == DeviceSectionEnum.Lights);
            }
        }

        /// <summary>
        /// When OnAppearing is called, try to restore connection
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            // Simulation mode needs no radio, so only a real session with Bluetooth unavailable is
            // sent back to the list, with a reason that suppresses the failure report.
            if(!ModelManager.Instance.IsSimulationMode && !ModelManager.Instance.IsBleAvailable)
            {
                NavigationToAccessPointList(DisconnectionReasonEnum.BluetoothNotAvaliable);
                return;
            }

            // Restoration reports back through the ConnectionRestored event registered below,
            // which re-attaches to the device model.
            ViewModelManager.Instance.AttemptRestoreConnection(DeviceId, DeviceName);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Register the events
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected += HandleUnexpectedDisconnection;
            ViewModelManager.Instance.ConnectionRestored += ViewModelManager_ConnectionRestored;

            // Runs after the handlers are attached so a device swap that happened while the view
            // was away is picked up before any event arrives.
            RegenerateDeviceModel();
        }

        /// <summary>
        /// Unregister the events
        /// </summary>
        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected -= HandleUnexpectedDisconnection;
            ViewModelManager.Instance.ConnectionRestored -= ViewModelManager_ConnectionRestored;

            IDeviceModel device;
            // Detaches from the device only if it is still alive; a collected device holds no
            // handler to remove.
            if (DeviceModel.TryGetTarget(out device))
                device.PropertyChanged -= DeviceModel_PropertyChanged;
        }

        /// <summary>
        /// Get the supported device section view models
        /// </summary>
        /// <returns>An enumerable containing the supported device section view models.</returns>
        protected override IEnumerable<DeviceSectionViewModel> GetSupportedDeviceSectionViewModels()
        {
            var supportedSections = new List<DeviceSectionViewModel>();

            IDeviceModel device;
            if (DeviceModel.TryGetTarget(out device))
                supportedSections.AddRange(device.OrderedDeviceSections.Select(dc => new DeviceSectionViewModel(dc, SectionSelected)));

            return supportedSections;
        }

        /// <summary>
        /// OVERRIDE: Returns an activation event depending on the active section
        /// </summary>
        protected override BaseTelemetryEvent GetActivationTelemetryEvent(DeviceSectionEnum activeSection)
        {
            // Includes simulation mode so demo and real section activations can be told apart.
            return new DeviceSectionActivatedTelemetryEvent(activeSection, ModelManager.Instance.IsSimulationMode);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handle an unexpected disconnection by unregistering events and navigating to the access point list.
        /// </summary>
        private void HandleUnexpectedDisconnection(object sender, DisconnectionEventArgs e)
        {
            // Unregistered before navigating so that a later restore or property change cannot act
            // on this view after it has been left.
            UnregisterEvents();
            NavigationToAccessPointList(e.DisconnectionReason);
        }

        /// <summary>
        /// Connection restored, regenerate device
        /// </summary>
        private void ViewModelManager_ConnectionRestored(object sender, EventArgs e)
        {
            // Restored but no longer connected counts as a failed connection and is reported on
            // the access point list.
            if (!RegenerateDeviceModel())
                NavigationToAccessPointList(DisconnectionReasonEnum.ConnectionFailed);
        }

        /// <summary>
        /// Regenerate Device Model
        /// </summary>
        private bool RegenerateDeviceModel()
        {
            bool connected = false;

            // When not connected, nothing is attached and the caller treats false as a failed
            // connection.
            if (ModelManager.Instance.IsConnected)
            {
                connected = true;

                IDeviceModel device;
                if (DeviceModel.TryGetTarget(out device))
                {
                    //check if device has changed
                    if (device != ModelManager.Instance.ConnectedDevice)
                    {
                        device.PropertyChanged -= DeviceModel_PropertyChanged;
                        _deviceModel = new WeakReference<IDeviceModel>(device = ModelManager.Instance.ConnectedDevice);
                    }

                    // Removed before attaching so repeated calls for the same device keep a
                    // single handler.
                    device.PropertyChanged -= DeviceModel_PropertyChanged;
                    device.PropertyChanged += DeviceModel_PropertyChanged;
                }
            }

            return connected;
        }

        /// <summary>
        /// Update device RSSI or Ecovue value when device model changes.
        /// </summary>
        private void DeviceModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Values are read from the current weak target rather than the sender, so events from
            // a replaced device still copy the current device's values.
            IDeviceModel device;
            if (DeviceModel.TryGetTarget(out device))
            {
                switch (e.PropertyName)
                {
                    case "RSSI":
                        RSSI = device.RSSI;
                        break;
                    case "EcoVue":
                        EcoVue = device.EcoVue;
                        break;
                }
            }
        }

        /// <summary>
        /// Activate the light section if its not already activated
        /// </summary>
        private void ActivateLightSection()
        {
            if (ActiveSection != DeviceSectionEnum.Lights)
                SectionSelected(DeviceSectionEnum.Lights);
        }

        /// <summary>
        /// Initialize a navigation request to return to Access Point List view
        /// </summary>
        public void NavigationToAccessPointList(DisconnectionReasonEnum? disconnectionReason = null)
        {
            var request = new AccessPointListNavigationRequest();

            // there are a few cases in which no connection failure should be reported
            if (disconnectionReason.HasValue 
                && disconnectionReason != DisconnectionReasonEnum.Transferred 
                && disconnectionReason != DisconnectionReasonEnum.BluetoothNotAvaliable)
            {
                request.DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs()
                {
                    DeviceId = DeviceId,
                    DeviceName = DeviceName,
                    DisconnectionReason = disconnectionReason.Value,
                };
            }

            NavigationService.Navigate(request);
        }

        #endregion
    }
}
