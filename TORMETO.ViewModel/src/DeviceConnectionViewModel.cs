/*
 * Drives the screen that connects to one access point, from the first connection attempt through
 * to navigating to the device page or back to the access point list. The constructor reads the
 * device's supported sections from the model and can start ConnectCommand itself. ConnectCommand
 * may scan for the device first, then resolves a passcode, connects, and navigates according to
 * the response. CancelCommand and the BLE and resume handlers share one cancellation token source
 * and the _hasBeenCancelled flag with the connect path. The shared flag keeps a user cancel from
 * also showing a connection-failed navigation.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Model;
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Extensions;
using TORMETO.Shared.Services.Passcode;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    public class DeviceConnectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Read by the constructor, to decide whether to connect at once, and by HandleResuming, to
        /// decide whether an idle screen should be cancelled on resume.
        /// </summary>
        private readonly bool _connectImmediately;
        private readonly bool _isRestoringConnection;
        private Guid DeviceId { get; }

        /// <summary>
        /// Shared by ConnectCommand, which recreates it before an attempt, and CancelCommand, which
        /// cancels it, disposes it and sets it to null.
        /// </summary>
        private CancellationTokenSource _connectionCancellationTokenSource;
        /// <summary>
        /// Set by CancelCommand and cleared at the start of each attempt; ConnectToDeviceAsync
        /// reads it to skip the failure navigation once the user has cancelled.
        /// </summary>
        private bool _hasBeenCancelled;

        private IPasscodeService _passcodeService;

        public string Name { get; }
        
        public bool SupportLights { get; }

        public bool SupportTemperature { get; }

        public bool SupportFan { get; }

        public bool SupportBlinds { get; }

        public bool SupportScenes { get; }

        public bool SupportActions { get; }

        /// <summary>
        /// A new Command is built on every read, so the IsBusy check is the only thing that stops
        /// overlapping attempts. Execute runs the async lambda without awaiting it.
        /// </summary>
        public Command ConnectCommand
        {
            get
            {
                return new Command(async () => {
                    var shouldConnect = true;
                    if (!IsBusy)
                    {
                        try
                        {
                            IsBusy = true;

                            // Cleared here so a cancel from an earlier attempt does not hide a
                            // failure in this one.
                            _hasBeenCancelled = false;
                            
                            // Disposes the previous source and creates a fresh one when the
                            // extension check allows it, so this attempt gets a token that has not
                            // been cancelled.
                            if (_connectionCancellationTokenSource.CanResetCancellationTokenSource())
                            {
                                _connectionCancellationTokenSource?.Dispose();
                                _connectionCancellationTokenSource = new CancellationTokenSource();
                            }

                            // A restore scans for the device first. When the scan fails,
                            // ScanForDeviceAsync has already navigated to the list, and no
                            // connection is attempted.
                            if (_isRestoringConnection)
                            {
                                shouldConnect = await ScanForDeviceAsync();
                            }
                            
                            // Connects only if the scan step allowed it and the token source
                            // passes the extension check again.
                            if (shouldConnect && !_connectionCancellationTokenSource.CanResetCancellationTokenSource())
                            {
                                await ConnectToDeviceAsync(DeviceId, Name, _connectionCancellationTokenSource.Token, _isRestoringConnection);

                                // A restored connection has no section flags to report, because
                                // the constructor leaves them all false on that path.
                                if (_isRestoringConnection)
                                {
                                    Tracker.TrackEvent(new DeviceConnectConfirmTelemetryEvent(DeviceId, Name));
                                }
                                else
                                {
                                    Tracker.TrackEvent(new DeviceConnectConfirmTelemetryEvent(DeviceId, ModelManager.Instance.IsSimulationMode, Name,SupportLights, SupportTemperature, SupportFan, SupportBlinds));
                                }
                            }
                        }
                        catch (NullReferenceException)
                        {
                        }
                        finally
                        {
                            // Runs even after an exception, so the screen never stays busy and
                            // blocks later attempts.
                            IsBusy = false;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Cancels the token only while an attempt is running. The screen navigates away in every
        /// case.
        /// </summary>
        public Command CancelCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy)
                    {
                        // Set before cancelling, so a failure that the cancellation triggers is
                        // not reported as a connection failure.
                        _hasBeenCancelled = true;
                        if (!_connectionCancellationTokenSource.CanResetCancellationTokenSource())
                        {
                            _connectionCancellationTokenSource.Cancel();
                            _connectionCancellationTokenSource.Dispose();
                            _connectionCancellationTokenSource = null;
                        }
                    }

                    // The request records simulation mode so the receiver can tell where the
                    // cancel came from.
                    NavigationService.Navigate(new DeviceConnectionCancelNavigationRequest
                    {
                         CanceledFromSimulation = ModelManager.Instance.IsSimulationMode
                    });
                });
            }
        }

        /// <summary>
        /// With isRestoringConnection set, connecting starts at once and the access point lookup is
        /// skipped. Otherwise the device must be found in ModelManager.AccessPoints, or the screen
        /// navigates back to the list with DeviceNotFound.
        /// </summary>
        public DeviceConnectionViewModel(Guid deviceId, string deviceName, bool connectImmediately, bool isRestoringConnection, IPasscodeService passcodeService)
        {
            DeviceId = deviceId;
            Name = deviceName;
            _connectImmediately = connectImmediately;
            _isRestoringConnection = isRestoringConnection;

            _passcodeService = passcodeService;

            if (isRestoringConnection)
            {
                ConnectCommand.Execute(null);
            }
            else
            {
                // The first access point whose Id matches deviceId; null when none matches.
                var accessPoint = ModelManager.Instance.AccessPoints.FirstOrDefault(ap => ap.Id == deviceId);
                if (accessPoint != null)
                {
                    // Each Support flag is true when DeviceSection contains that section's bit;
                    // for example, Lights|Fan sets only SupportLights and SupportFan.
                    SupportLights = accessPoint.DeviceSection.HasFlag(DeviceSectionEnum.Lights);
                    SupportTemperature = accessPoint.DeviceSection.HasFlag(DeviceSectionEnum.Temperature);
                    SupportFan = accessPoint.DeviceSection.HasFlag(DeviceSectionEnum.Fan);
                    SupportBlinds = accessPoint.DeviceSection.HasFlag(DeviceSectionEnum.Blinds);
                    SupportScenes = accessPoint.DeviceSection.HasFlag(DeviceSectionEnum.Scenes);
                    SupportActions = accessPoint.DeviceSection.HasFlag(DeviceSectionEnum.CustomActions);

                    if (_connectImmediately)
                    {
                        ConnectCommand.Execute(null);
                    }
                }
                else
                {
                    // No access point was found, so no name is known and an empty DeviceName is
                    // sent.
                    NavigationService.Navigate(new AccessPointListNavigationRequest
                    {
                        DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs
                        {
                            DeviceId = deviceId,
                            DeviceName = string.Empty,
                            DisconnectionReason = DisconnectionReasonEnum.DeviceNotFound
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Subscribes to app resume and model property changes; UnregisterEvents removes the same
        /// two handlers.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ViewModelManager.Instance.Resuming += HandleResuming;
            ModelManager.Instance.PropertyChanged += HandleModelPropertyChanged;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ViewModelManager.Instance.Resuming -= HandleResuming;
            ModelManager.Instance.PropertyChanged -= HandleModelPropertyChanged;
        }

        /// <summary>
        /// On resume, cancels when BLE is gone, or when this screen was meant to connect at once
        /// but no attempt is running.
        /// </summary>
        private void HandleResuming(object sender, EventArgs e)
        {
            if(!ModelManager.Instance.IsBleAvailable ||
               (_connectImmediately && !IsBusy))
            {
               CancelCommand.Execute(null);
            }
        }

        /// <summary>
        /// Returns whether the model found the device. An exception counts as not found, and a
        /// not-found result navigates to the list with reason Unknown.
        /// </summary>
        private async Task<bool> ScanForDeviceAsync()
        {
            bool deviceFound = false;

            try
            {
                deviceFound = await ModelManager.Instance.ScanForSpecificAccessPointAsync(DeviceId, 10000);
            }
            catch (Exception)
            {
            }

            if (!deviceFound)
            {
                //No device found, navigate back to List page
                NavigationService.Navigate(new AccessPointListNavigationRequest
                {
                    DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs
                    {
                        DeviceId = DeviceId,
                        DeviceName = Name,
                        DisconnectionReason = DisconnectionReasonEnum.Unknown
                    }
                });
            }

            return deviceFound;
        }

        /// <summary>
        /// Leaves the screen in every outcome except a cancel: success goes to the device page, and
        /// any other failure goes back to the list with its reason.
        /// </summary>
        private async Task ConnectToDeviceAsync(Guid deviceId, string deviceName, CancellationToken cancellationToken, bool isRestoringConnection = false)
        {
            // Starts as Unknown, so an exception thrown before the model replies still leads to
            // the failure path below.
            ConnectToDeviceResponse response = new ConnectToDeviceResponse { DisconnectionReason = DisconnectionReasonEnum.Unknown };
            string deviceCachedPasscode = null;

            try
            {
                var accessPoint = ModelManager.Instance.AccessPoints.FirstOrDefault(ap => ap.Id == deviceId);
                deviceCachedPasscode = string.Empty;
                // A cached passcode is used first. Only when none is stored is the user asked
                // through the passcode service, which throws PasscodeCanceledException if they
                // back out.
                if (accessPoint.RequiresPasscode)
                {
                    if (!ModelManager.Instance.TryGetDevicePasscode(deviceId, out deviceCachedPasscode))
                    {
                        deviceCachedPasscode = await _passcodeService.GetPasscodeAsync();
                    }
                }

                response = await ModelManager.Instance.ConnectToDeviceAsync(deviceId, cancellationToken, deviceCachedPasscode);

                // A passcode is stored only when the connection succeeded, shown by the absence of
                // a disconnection reason, so a wrong passcode is never cached.
                if (accessPoint.RequiresPasscode)
                {
                    if (!response.DisconnectionReason.HasValue)
                    {
                        ModelManager.Instance.SaveDevicePasscode(deviceId, deviceCachedPasscode);
                    }
                }
                deviceCachedPasscode = null;
            }
            catch(PasscodeCanceledException)
            {
                // A declined passcode prompt counts as a cancel, so no failure navigation follows.
                response.DisconnectionReason = DisconnectionReasonEnum.Canceled;
            }
            catch (Exception)
            {
            }

            if (response.DisconnectionReason != null)
            {
                // A reason of Canceled, or a cancel requested by the user, ends the attempt on
                // this screen without navigating.
                if (response.DisconnectionReason.Value != DisconnectionReasonEnum.Canceled && !_hasBeenCancelled)
                {
                    // Connection failed, navigate back to List page
                    NavigationService.Navigate(new AccessPointListNavigationRequest
                    {
                        DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs
                        {
                            DeviceId = deviceId,
                            DeviceName = deviceName,
                            DisconnectionReason = response.DisconnectionReason.Value
                        }
                    });
                }
            }
            else
            {
                // Navigate to Device page
                var deviceNavigationRequest = new DeviceNavigationRequest
                {
                    Args = new DeviceNavigationRequestArgs
                    {
                        DeviceId = deviceId,
                        TemperatureHasAmbient = ModelManager.Instance.ConnectedDevice.Temperature?.HasAmbientTemperature ?? false,
                        TemperatureSetpointMode = ModelManager.Instance.ConnectedDevice.Temperature?.SetpointMode ?? 0,
                        FanMode = ModelManager.Instance.ConnectedDevice.Fan?.Mode ?? 0,
                        BlindMode = ModelManager.Instance.ConnectedDevice.GlobalBlinds?.BlindConfiguration ?? 0
                    }
                };

                // On a restore, a configuration newly cached by the connection forces a new device
                // page. Otherwise the connection-restored event is raised for the existing page to
                // reload.
                if (isRestoringConnection)
                {
                    if (response.CachedNewConfiguration)
                    {
                        // Force creation of new page if we're restoring a connection and the provisioned configuration has been updated in cache
                        deviceNavigationRequest.Args.ShouldCreateNewPage = true;
                    }
                    else
                    {
                        // Call method to restore new configuration from cache
                        ViewModelManager.Instance.InvokeConnectionRestored();
                    }
                }

                // The request's temperature, fan and blind fields fall back to false or 0 when the
                // connected device lacks that section.
                NavigationService.Navigate(deviceNavigationRequest);
            }
        }

        /// <summary>
        /// Reacts only to IsBleAvailable. Losing BLE cancels the screen, except in simulation mode.
        /// </summary>
        private void HandleModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ModelManager.Instance.IsBleAvailable):
                    if (!ModelManager.Instance.IsBleAvailable &&
                        !ModelManager.Instance.IsSimulationMode)
                    {
                        CancelCommand.Execute(null);
                    }
                    break;
            }
        }
    }
}
