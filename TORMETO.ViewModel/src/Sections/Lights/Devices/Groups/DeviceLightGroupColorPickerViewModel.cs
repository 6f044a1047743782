/*
 * Lets the user pick a color for one light group of the connected device and send it to the
 * device. The constructor captures the connected device through a weak reference and copies its
 * id, name, RSSI, EcoVue and the group's color into both Color and OriginalColor. The commands
 * edit Color locally, revert it to OriginalColor, or push it to the device with telemetry.
 * RegisterEvents subscribes to connection-restored and unexpected-disconnect events and calls
 * RegenerateModels, which points the weak reference at the current device and mirrors its RSSI and
 * EcoVue changes. UnregisterEvents removes all three subscriptions, and a failed restore or a
 * disconnect navigates to the access point list.
 */
namespace TORMETO.ViewModel.Sections.Lights.Devices.Groups
{
    using Model;
    using Model.Shared.Interfaces;
    using Model.Shared.Interfaces.Sections;
    using Shared.Enums;
    using Shared.Telemetry;
    using Shared.Telemetry.Events;
    using System;
    using System.Linq;
    using Xamarin.Forms;
    using TORMETO.Model.Shared.Logging;

    /// <summary>
    /// Represents the device light group color picker view model.
    /// </summary>
    public partial class DeviceLightGroupColorPickerViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public Guid DeviceId { get; }

        /// <summary>
        /// Gets or sets the rssi.
        /// </summary>
        /// <value>
        /// The rssi.
        /// </value>
        public int RSSI
        {
            get { return this._rssi; }
            set { this.SetProperty(ref this._rssi, value); }
        }

        /// <summary>
        /// Gets or sets whether the EcoVue feature is enabled or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is active; otherwise, <c>false</c>.
        /// </value>
        public EcoVueEnum EcoVue
        {
            get { return this._ecovue; }
            set { this.SetProperty(ref this._ecovue, value); }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        public Color Color
        {
            get { return this._color; }
            set { this.SetProperty(ref this._color, value); }
        }

        /// <summary>
        /// Gets or sets the original color.
        /// </summary>
        /// <value>
        /// The original color.
        /// </value>
        public Color OriginalColor
        {
            get { return this._originalColor; }
            set { this.SetProperty(ref this._originalColor, value); }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Light group index this picker edits; it is matched against each group's Index in the
        /// constructor and passed to the device call and telemetry on save.
        /// </summary>
        private int _index;
        private int _rssi;

        private EcoVueEnum _ecovue;

        private Color _color;
        private Color _originalColor;

        /// <summary>
        /// Holds the device model without keeping it alive; every use goes through TryGetTarget, so
        /// once the target is gone, handler changes and property updates are skipped.
        /// </summary>
        private WeakReference<IDeviceModel> _deviceModel;

        #endregion

        #region Commands

        /// <summary>
        /// Gets the color changed command.
        /// </summary>
        /// <value>
        /// The color changed command.
        /// </value>
        public Command<Xamarin.Forms.Color> ColorChangedCommand => new Command<Xamarin.Forms.Color>(color =>
        {
            // Only the local Color changes here; nothing reaches the device until SaveColorCommand
            // runs.
            this.Color = color;
        });

        /// <summary>
        /// Gets the reset selected color command.
        /// </summary>
        /// <value>
        /// The reset selected color command.
        /// </value>
        public Command ResetSelectedColorCommand => new Command(() =>
        {
            // OriginalColor is set only in the constructor within this class, so after a save this
            // still reverts to the color read at construction.
            this.Color = this.OriginalColor;
        });

        /// <summary>
        /// Gets the save color command.
        /// </summary>
        /// <value>
        /// The save color command.
        /// </value>
        public Command SaveColorCommand => new Command(async () =>
        {
            // The async lambda runs detached from the caller, so failures are handled here: a
            // NullReferenceException is dropped without logging, any other exception is logged,
            // and in both cases Color keeps the edited value.
            try
            {
                // Converts the Xamarin.Forms color to System.Drawing.Color, the type the model
                // call takes.
                await ModelManager.Instance.SetConnectedDeviceLightGroupColorAsync(this._index, (System.Drawing.Color)this.Color);

                // Runs only after the device call completed without throwing.
                Tracker.TrackEvent(new LightsGroupChangedTelemetryEvent("Color", this.Color.ToString(), this._index, this.Title, ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception ex)
            {
                Log.ErrorException(ex.Message, ex);
            }
        });

        #endregion

        /// <summary>
        /// Fetches the logger from LogProvider on every access.
        /// </summary>
        private static ILog Log
        {
            get { return LogProvider.For<DeviceLightGroupColorPickerViewModel>(); }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceLightGroupColorPickerViewModel" /> class.
        /// </summary>
        /// <param name="index">The index.</param>
        public DeviceLightGroupColorPickerViewModel(int index)
        {
            this._index = index;
            // If no device is connected, the reference holds null, TryGetTarget fails, and
            // DeviceId, RSSI, EcoVue and the colors keep their defaults.
            this._deviceModel = new WeakReference<IDeviceModel>(ModelManager.Instance.ConnectedDevice);

            if (this._deviceModel.TryGetTarget(out var model))
            {
                this.DeviceId = model.DeviceId;
                this.Title = model.Name;
                this.RSSI = model.RSSI;
                this.EcoVue = model.EcoVue;

                // Takes the first group with this index that has a color; if LightGroups is null
                // or no such group exists, both colors stay at their default.
                var deviceLightGroupModel = model.LightGroups?.FirstOrDefault(lg => lg.Index == this._index && lg.Color.HasValue);
                if (deviceLightGroupModel != null)
                {
                    // Both colors start equal, so ResetSelectedColorCommand changes nothing until
                    // another color is picked.
                    this.OriginalColor = this.Color = (Color) deviceLightGroupModel.Color.Value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [appearing].
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            // The ConnectionRestored subscription made in RegisterEvents is what reacts if a
            // restore is signalled for this device.
            ViewModelManager.Instance.AttemptRestoreConnection(this.DeviceId, this.Title);
        }

        /// <summary>
        /// Registers the events.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // Each subscription here is matched by a removal in UnregisterEvents, so the instance
            // stops receiving these events once unregistered.
            ViewModelManager.Instance.ConnectionRestored += this.ViewModelManager_ConnectionRestored;
            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected += this.HandleUnexpectedDisconnection;

            // The return value is ignored here; only the ConnectionRestored handler acts on a
            // failure.
            this.RegenerateModels();
        }

        /// <summary>
        /// Unregisters the events.
        /// </summary>
        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ViewModelManager.Instance.ConnectionRestored -= this.ViewModelManager_ConnectionRestored;
            ModelManager.Instance.ConnectedDeviceUnexpectedlyDisconnected -= this.HandleUnexpectedDisconnection;

            // Only the current target can be detached; if it has been collected, there is nothing
            // left to detach.
            if (this._deviceModel.TryGetTarget(out var model))
            {
                model.PropertyChanged -= this.DeviceModel_PropertyChanged;
            }
        }

        private void ViewModelManager_ConnectionRestored(object sender, EventArgs e)
        {
            // A false result means there is no connection or no light groups, so the picker cannot
            // continue.
            if (!this.RegenerateModels())
            {
                this.NavigationService.Navigate<Navigation.Request.AccessPointListNavigationRequest>(new Navigation.Request.AccessPointListNavigationRequest()
                {
                    DeviceConnectionFailedNavigationRequestArgs = new Navigation.Request.Args.DeviceConnectionFailedNavigationRequestArgs
                    {
                        DeviceId = this.DeviceId,
                        DeviceName = this.Title,
                        DisconnectionReason = Shared.Enums.DisconnectionReasonEnum.ConnectionFailed
                    }
                });
            }
        }

        private bool RegenerateModels()
        {
            var result = false;

            // The result becomes true once both conditions hold, even if the weak target is gone
            // and no handler gets attached.
            if (ModelManager.Instance.IsConnected && ModelManager.Instance.ConnectedDevice.LightGroups != null)
            {
                result = true;

                if (this._deviceModel.TryGetTarget(out var model))
                {
                    // A different device model object has replaced the tracked one, so the handler
                    // moves from the old object to the new one.
                    if (model != ModelManager.Instance.ConnectedDevice)
                    {
                        model.PropertyChanged -= this.DeviceModel_PropertyChanged;

                        // The assignment inside the call also updates the local model, so the
                        // attach below targets the new device.
                        this._deviceModel = new WeakReference<IDeviceModel>(model = ModelManager.Instance.ConnectedDevice);
                    }

                    // Detached first so attaching again on the same model does not double
                    // the handler.
                    model.PropertyChanged -= this.DeviceModel_PropertyChanged;
                    model.PropertyChanged += this.DeviceModel_PropertyChanged;
                }
            }

            return result;
        }

        private void HandleUnexpectedDisconnection(object sender, Shared.EventArguments.DisconnectionEventArgs e)
        {
            // Unsubscribes first, so no further connection or device events reach this instance
            // while it navigates away.
            this.UnregisterEvents();
            var requestArgs = new Navigation.Request.AccessPointListNavigationRequest();

            // For WrongTvVersion and UserDisconnect, the request carries no failure details; every
            // other reason is passed on together with the device id and name.
            if (e.DisconnectionReason != Shared.Enums.DisconnectionReasonEnum.WrongTvVersion
                && e.DisconnectionReason != Shared.Enums.DisconnectionReasonEnum.UserDisconnect)
            {
                requestArgs.DeviceConnectionFailedNavigationRequestArgs = new Navigation.Request.Args.DeviceConnectionFailedNavigationRequestArgs
                {
                    DeviceId = this.DeviceId,
                    DeviceName = this.Title,
                    DisconnectionReason = e.DisconnectionReason
                };
            }

            this.NavigationService.Navigate<Navigation.Request.AccessPointListNavigationRequest>(requestArgs);
        }

        private void DeviceModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Values are read from the weakly held model, not from sender, and only RSSI and
            // EcoVue are mirrored; other property names fall through the switch.
            if (this._deviceModel.TryGetTarget(out var model))
            {
                switch (e.PropertyName)
                {
                    case nameof(IDeviceModel.RSSI):
                        this.RSSI = model.RSSI;
                        break;
                    case nameof(IDeviceModel.EcoVue):
                        this.EcoVue = model.EcoVue;
                        break;
                }
            }
        }

        #endregion
    }
}
