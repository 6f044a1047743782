using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Database;
using TORMETO.Model.Database.Entities;
using TORMETO.Model.Demo;
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Ble;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.EventArguments;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Services.BleAdapterFactory;
using TORMETO.Shared.Services.LaunchInfo;
using Xamarin.Forms;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model
{
    /// <summary>
    /// The one model the view models talk to. It lists access points (the demo ones in simulation
    /// mode, otherwise those a BLE scan finds plus the stored favourites out of range), holds the
    /// connected device and forwards commands to its sections, and keeps favourites and
    /// preferences in the database.
    /// </summary>
    public class ModelManager : ObservableObject
    {
        #region Singleton

        public static ModelManager Instance
        {
            get
            {
                // Double-checked locking, as in DemoModelManager.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                            _instance = new ModelManager();
                    }
                }
                return _instance;
            }
        }

        private static ModelManager _instance;
        private static readonly object _syncLock = new object();

        private ModelManager()
        {
        }

        #endregion

        /// <summary>
        /// How long an auto-connection scan looks before it decides; the list's refresh lasts as
        /// long.
        /// </summary>
        private const int AUTO_CONNECTION_SCAN_MILLISECONDS = 10000;
        private const int SCAN_POLL_MILLISECONDS = 100;

        private readonly IAccessPointFactory _accessPointFactory = new UnitouchAccessPointFactory();
        private readonly Dictionary<Guid, string> _devicePasscodes = new Dictionary<Guid, string>();
        private Dictionary<Guid, FavoriteEntity> _favorites = new Dictionary<Guid, FavoriteEntity>();
        private IBleAdapter _bleAdapter;
        private bool _isScanning;
        private bool _isSimulationMode;
        private bool _isBleAvailable;
        private IDeviceModel _connectedDevice;

        private TormetoAsyncDataService Database => TormetoAsyncDataService.Instance;

        #region Properties

        public bool IsSimulationMode
        {
            get => _isSimulationMode;
            set
            {
                if (_isSimulationMode == value)
                    return;

                StopAccessPointScan();
                // A demo device must not stay connected in real mode, nor a real one in the demo.
                _ = DisconnectAsync();
                SetProperty(ref _isSimulationMode, value);
                AccessPoints.ResetCollectionWith(value ? DemoModelManager.Instance.AccessPoints : CreateOutOfRangeAccessPoints());
            }
        }

        public bool IsBleAvailable
        {
            get => _isBleAvailable;
            private set => SetProperty(ref _isBleAvailable, value);
        }

        public bool IsConnected => ConnectedDevice != null;

        public IDeviceModel ConnectedDevice
        {
            get => _connectedDevice;
            private set => SetProperty(ref _connectedDevice, value);
        }

        /// <summary>
        /// One collection for the app's life: the view models subscribe to it once, so a mode
        /// switch or a new scan replaces its content, never the collection.
        /// </summary>
        public ObservableRangeCollection<IAccessPointModel> AccessPoints { get; } = new ObservableRangeCollection<IAccessPointModel>();

        public ObservableRangeCollection<PreferenceModel> Preferences { get; } = new ObservableRangeCollection<PreferenceModel>();

        #endregion

        #region Events

        public event EventHandler<AccessPointUpdatedEventArgs> AccessPointUpdated;
        public event EventHandler<PreferenceChangedEventArgs> PreferenceChanged;

        /// <summary>
        /// Raised for a link lost without the user asking, never for DisconnectAsync.
        /// </summary>
        public event EventHandler<DisconnectionEventArgs> ConnectedDeviceUnexpectedlyDisconnected;

        #endregion

        #region Lifecycle

        public async Task InitializeAsync()
        {
            await Database.InitializeAsync();
            Preferences.ResetCollectionWith(await Database.GetPreferenceListAsync());
            _favorites = (await Database.GetFavoriteEntityListAsync()).ToDictionary(f => f.Id);
            AccessPoints.ResetCollectionWith(CreateOutOfRangeAccessPoints());

            _bleAdapter = DependencyService.Get<IBleAdapterFactory>().GetBleAdapter();
            _bleAdapter.StateChanged += HandleBleAdapterStateChanged;
            _bleAdapter.DeviceAdvertised += HandleDeviceAdvertised;
            IsBleAvailable = _bleAdapter.State == BleAdapterState.PoweredOn;
        }

        /// <summary>
        /// A deep link leaves any connection and the demo: the list that follows scans for the
        /// linked device.
        /// </summary>
        public async Task ResumeAsync(LaunchInfo launchInfo)
        {
            IsBleAvailable = _bleAdapter.State == BleAdapterState.PoweredOn;
            if (launchInfo != null)
            {
                await DisconnectAsync();
                IsSimulationMode = false;
            }
        }

        /// <summary>
        /// A real link is closed while the app sleeps, without the unexpected-disconnection event;
        /// the device page reconnects on resume. The demo device stays connected.
        /// </summary>
        public async Task SuspendAsync()
        {
            StopAccessPointScan();
            if (!IsSimulationMode)
            {
                await DisconnectAsync();
            }
        }

        #endregion

        #region Scanning and access points

        /// <summary>
        /// Starts a scan that goes on until StopAccessPointScan, and returns the id of the access
        /// point to connect to: the deep-linked one, else the one the auto-connection setting picks
        /// among the favourites, else null.
        /// </summary>
        public async Task<Guid?> StartAccessPointScanForAutoConnectionAsync(LaunchInfo launchInfo)
        {
            if (IsSimulationMode)
                return null;

            StartAccessPointScan();

            var autoConnection = PersistenceManager.Instance.PreferedAutoConnectionMethod;
            if (launchInfo == null && autoConnection == AutoConnectionEnum.Disabled)
                return null;

            Func<IAccessPointModel, bool> isCandidate = launchInfo == null
                ? (Func<IAccessPointModel, bool>)(ap => ap.Favorite == FavoriteEnum.Favorite)
                : ap => (launchInfo.DeviceId == null || ap.Id == launchInfo.DeviceId)
                    && (string.IsNullOrEmpty(launchInfo.DeviceName) || ap.Name == launchInfo.DeviceName)
                    && (launchInfo.MinRssi == null || ap.RSSI >= launchInfo.MinRssi);
            // A link naming the device by id has one match at most, so it need not wait.
            bool takeFirst = launchInfo == null ? autoConnection == AutoConnectionEnum.FirstDeviceFound : launchInfo.ShouldConnectToFirstFound == true || launchInfo.DeviceId != null;

            var candidates = new List<IAccessPointModel>();
            for (var end = DateTime.Now.AddMilliseconds(AUTO_CONNECTION_SCAN_MILLISECONDS); _isScanning && DateTime.Now < end; await Task.Delay(SCAN_POLL_MILLISECONDS))
            {
                candidates = GetInRangeAccessPoints().Where(isCandidate).ToList();
                if (takeFirst && candidates.Any())
                    return candidates[0].Id;
            }

            if (launchInfo != null)
            {
                if (candidates.Count == 0)
                    throw new DeepLinkDeviceNotFoundException();
                if (candidates.Count > 1)
                    throw new DeepLinkDuplicateDeviceFoundException { DeviceName = launchInfo.DeviceName };
            }
            return candidates.Count == 1 ? candidates[0].Id : (Guid?)null;
        }

        public void StopAccessPointScan()
        {
            if (_isScanning)
            {
                _isScanning = false;
                _bleAdapter.StopScan();
            }
        }

        /// <summary>
        /// Scans until the access point advertises again, so that it holds a fresh BLE handle, or
        /// until the timeout. The demo access points are always there.
        /// </summary>
        public async Task<bool> ScanForSpecificAccessPointAsync(Guid accessPointId, int timeoutMilliseconds)
        {
            if (IsSimulationMode)
                return AccessPoints.Any(ap => ap.Id == accessPointId);

            StartAccessPointScan();
            bool found = false;
            for (var end = DateTime.Now.AddMilliseconds(timeoutMilliseconds); !found && _isScanning && DateTime.Now < end; await Task.Delay(SCAN_POLL_MILLISECONDS))
            {
                found = GetInRangeAccessPoints().Any(ap => ap.Id == accessPointId);
            }
            StopAccessPointScan();
            return found;
        }

        /// <summary>
        /// Favourites are stored in real mode only: the demo ids must not come back as out-of-range
        /// favourites. An out-of-range access point that stops being a favourite leaves the list.
        /// </summary>
        public async Task SetFavoriteForAccessPointAsync(Guid accessPointId, FavoriteEnum favorite)
        {
            var accessPoint = AccessPoints.First(ap => ap.Id == accessPointId);
            accessPoint.Favorite = favorite;

            if (!IsSimulationMode)
            {
                // As the database does, a known row changes only its Favorite. The favourites are
                // kept in the order they were starred, whichever write ends first.
                if (_favorites.TryGetValue(accessPointId, out var favoriteEntity))
                    favoriteEntity.Favorite = favorite;
                else
                    _favorites[accessPointId] = new FavoriteEntity { Id = accessPointId, Name = accessPoint.Name, ConfigurationRevision = accessPoint.ConfigurationRevision, Favorite = favorite, DeviceSection = accessPoint.DeviceSection };
                await Database.UpsertFavoriteAsync(accessPoint);
            }

            if (accessPoint is OutOfRangeAccessPointModel)
            {
                if (favorite != FavoriteEnum.Favorite)
                    AccessPoints.Remove(accessPoint);
            }
            else
            {
                AccessPointUpdated?.Invoke(this, new AccessPointUpdatedEventArgs(accessPointId));
            }
        }

        /// <summary>
        /// A new scan starts from the stored favourites, each out of range until it advertises.
        /// </summary>
        private void StartAccessPointScan()
        {
            StopAccessPointScan();
            AccessPoints.ResetCollectionWith(CreateOutOfRangeAccessPoints());
            _isScanning = true;
            _bleAdapter.StartScan(_accessPointFactory.ServiceUuids);
        }

        private IEnumerable<IAccessPointModel> GetInRangeAccessPoints() => AccessPoints.Where(ap => !(ap is OutOfRangeAccessPointModel));

        private IEnumerable<IAccessPointModel> CreateOutOfRangeAccessPoints() =>
            _favorites.Values.Where(f => f.Favorite == FavoriteEnum.Favorite)
                .Select(f => new OutOfRangeAccessPointModel { Id = f.Id, Name = f.Name, ConfigurationRevision = f.ConfigurationRevision, Favorite = f.Favorite, DeviceSection = f.DeviceSection });

        /// <summary>
        /// The BLE callbacks arrive on worker threads; the lists and pages they change are the UI's.
        /// </summary>
        private void HandleDeviceAdvertised(object sender, BleScanResultEventArgs e) => Device.BeginInvokeOnMainThread(() =>
        {
            if (!_isScanning || IsSimulationMode || !_accessPointFactory.ShouldCreateAccessPoint(e.Values, e.Rssi))
                return;

            var accessPoint = _accessPointFactory.CreateAccessPoint(e.Device, e.Rssi, e.Values);
            if (accessPoint == null)
                return;

            var existing = AccessPoints.FirstOrDefault(ap => ap.Id == accessPoint.Id);
            if (existing is OutOfRangeAccessPointModel)
            {
                accessPoint.Favorite = existing.Favorite;
                AccessPoints[AccessPoints.IndexOf(existing)] = accessPoint;
            }
            else if (existing != null)
            {
                existing.UpdateAccessPoint(accessPoint);
                existing.RSSI = accessPoint.RSSI;
                AccessPointUpdated?.Invoke(this, new AccessPointUpdatedEventArgs(accessPoint.Id));
            }
            else
            {
                accessPoint.Favorite = _favorites.TryGetValue(accessPoint.Id, out var favoriteEntity) ? favoriteEntity.Favorite : FavoriteEnum.None;
                AccessPoints.Add(accessPoint);
            }
        });

        private void HandleBleAdapterStateChanged(object sender, BleAdapterState state) => Device.BeginInvokeOnMainThread(() =>
        {
            IsBleAvailable = state == BleAdapterState.PoweredOn;
            if (!IsBleAvailable)
            {
                _isScanning = false;
                if (!IsSimulationMode)
                    HandleLinkLost(ConnectedDevice, DisconnectionReasonEnum.BluetoothNotAvaliable);
            }
        });

        #endregion

        #region Connection

        public bool TryGetDevicePasscode(Guid deviceId, out string passcode) => _devicePasscodes.TryGetValue(deviceId, out passcode);

        public void SaveDevicePasscode(Guid deviceId, string passcode) => _devicePasscodes[deviceId] = passcode;

        /// <summary>
        /// Connects to a listed access point. A failure is returned as a reason, not thrown. A real
        /// device is built from its cached configuration while the revision it advertises still
        /// matches, and a configuration read from the device is cached.
        /// </summary>
        public async Task<ConnectToDeviceResponse> ConnectToDeviceAsync(Guid deviceId, CancellationToken cancellationToken, string passcode)
        {
            StopAccessPointScan();
            await DisconnectAsync();

            var response = new ConnectToDeviceResponse();
            var accessPoint = AccessPoints.FirstOrDefault(ap => ap.Id == deviceId);
            if (accessPoint == null || accessPoint is OutOfRangeAccessPointModel)
            {
                response.DisconnectionReason = DisconnectionReasonEnum.DeviceNotFound;
                return response;
            }

            IDeviceModel device = null;
            bool connected = false;
            try
            {
                IDeviceConfigurationModel cachedConfiguration = null;
                if (!IsSimulationMode)
                {
                    try
                    {
                        cachedConfiguration = await Database.GetDeviceConfigurationModelForDeviceIdAsync(deviceId);
                    }
                    catch (NoDeviceConfigurationEntityException)
                    {
                    }
                }

                device = cachedConfiguration?.Revision == accessPoint.ConfigurationRevision
                    ? accessPoint.CreateDeviceFromAccessPoint(cachedConfiguration)
                    : accessPoint.CreateDeviceFromAccessPoint();

                // A link lost before the connect returns fails the connect with that reason.
                var configuration = await device.ConnectAsync(reason =>
                {
                    if (connected)
                        HandleLinkLost(device, reason);
                    else
                        response.DisconnectionReason = reason;
                }, passcode, cancellationToken);

                if (configuration != null && !IsSimulationMode)
                {
                    response.CachedNewConfiguration = cachedConfiguration?.Revision != configuration.Revision;
                    await Database.UpsertDeviceConfigurationAsync(deviceId, configuration);
                }
            }
            catch (ConnectionFailedException ex)
            {
                response.DisconnectionReason = ex.AuthenticationFailed ? DisconnectionReasonEnum.AuthenticationFailed : DisconnectionReasonEnum.ConnectionFailed;
            }
            catch (OperationCanceledException)
            {
                response.DisconnectionReason = DisconnectionReasonEnum.Canceled;
            }
            catch (Exception)
            {
                response.DisconnectionReason = DisconnectionReasonEnum.ConnectionFailed;
            }

            if (response.DisconnectionReason == DisconnectionReasonEnum.AuthenticationFailed)
            {
                // A refused passcode is asked again next time.
                _devicePasscodes.Remove(deviceId);
            }
            else if (response.DisconnectionReason == null)
            {
                connected = true;
                ConnectedDevice = device;
            }
            return response;
        }

        /// <summary>
        /// The user's disconnect: does nothing when no device is connected. The device is let go
        /// before its link closes, so the link loss it may report is not taken as unexpected.
        /// </summary>
        public async Task DisconnectAsync()
        {
            var device = ConnectedDevice;
            if (device == null)
                return;

            ConnectedDevice = null;
            await device.DisconnectAsync();
        }

        /// <summary>
        /// A link that drops as Bluetooth is switched off is reported as Bluetooth off.
        /// </summary>
        private void HandleLinkLost(IDeviceModel device, DisconnectionReasonEnum reason) => Device.BeginInvokeOnMainThread(() =>
        {
            if (device == null || device != ConnectedDevice)
                return;

            ConnectedDevice = null;
            if (_bleAdapter.State != BleAdapterState.PoweredOn)
                reason = DisconnectionReasonEnum.BluetoothNotAvaliable;
            ConnectedDeviceUnexpectedlyDisconnected?.Invoke(this, new DisconnectionEventArgs(reason));
        });

        #endregion

        #region Connected device commands

        public Task ToggleGlobalLightsOnAsync() => ConnectedDevice.GlobalLights.SetIntensityAsync(100, CancellationToken.None);

        public Task ToggleGlobalLightsOffAsync() => ConnectedDevice.GlobalLights.SetIntensityAsync(0, CancellationToken.None);

        public Task SetConnectedDeviceGlobalLightIntensityAsync(int intensity) => ConnectedDevice.GlobalLights.SetIntensityAsync(intensity, CancellationToken.None);

        public Task RaiseConnectedDeviceGlobalLightIntensityAsync() => ConnectedDevice.GlobalLights.ApplyRaiseAsync(CancellationToken.None);

        public Task LowerConnectedDeviceGlobalLightIntensityAsync() => ConnectedDevice.GlobalLights.ApplyLowerAsync(CancellationToken.None);

        public Task SetConnectedDeviceGlobalLightAutoAsync(AutoModeEnum auto) => ConnectedDevice.GlobalLights.SetAutoAsync(auto, CancellationToken.None);

        /// <summary>
        /// For a CCT group the value is a colour temperature in kelvin.
        /// </summary>
        public Task SetConnectedDeviceLightGroupIntensityAsync(int index, int intensity) => ConnectedDevice.LightGroups.First(lg => lg.Index == index).SetIntensityAsync(intensity, CancellationToken.None);

        public Task RaiseConnectedDeviceLightGroupIntensityAsync(int index) => ConnectedDevice.LightGroups.First(lg => lg.Index == index).ApplyRaiseAsync(CancellationToken.None);

        public Task LowerConnectedDeviceLightGroupIntensityAsync(int index) => ConnectedDevice.LightGroups.First(lg => lg.Index == index).ApplyLowerAsync(CancellationToken.None);

        public Task SetConnectedDeviceLightGroupAutoAsync(int index, AutoModeEnum auto) => ConnectedDevice.LightGroups.First(lg => lg.Index == index).SetAutoAsync(auto, CancellationToken.None);

        public Task SetConnectedDeviceLightGroupColorAsync(int index, System.Drawing.Color color) => ConnectedDevice.LightGroups.First(lg => lg.Index == index).SetColorAsync(color, CancellationToken.None);

        public Task SetConnectedDeviceTemperatureSetpointAsync(double setpoint, CancellationToken cancellationToken) => ConnectedDevice.Temperature.SetSetpointAsync(setpoint, cancellationToken);

        public Task SetConnectedDeviceFanSpeedAsync(int speed, CancellationToken cancellationToken) => ConnectedDevice.Fan.SetFanSpeedAsync(speed, cancellationToken);

        public Task SetConnectedDeviceFanAutoAsync(AutoModeEnum auto) => ConnectedDevice.Fan.SetFanAutoAsync(auto, CancellationToken.None);

        public Task SetConnectedDeviceGlobalBlindsLevelAsync(int level) => ConnectedDevice.GlobalBlinds.SetLevelAsync(level, CancellationToken.None);

        public Task SetConnectedDeviceGlobalBlindsRotationAsync(int rotation) => ConnectedDevice.GlobalBlinds.SetRotationAsync(rotation, CancellationToken.None);

        public Task RaiseConnectedDeviceGlobalBlindsLevelAsync() => ConnectedDevice.GlobalBlinds.ApplyRaiseAsync(CancellationToken.None);

        public Task LowerConnectedDeviceGlobalBlindsLevelAsync() => ConnectedDevice.GlobalBlinds.ApplyLowerAsync(CancellationToken.None);

        public Task SetConnectedDeviceGlobalBlindsAutoAsync(AutoModeEnum auto) => ConnectedDevice.GlobalBlinds.SetAllAutoAsync(auto, CancellationToken.None);

        public Task SetConnectedDeviceBlindGroupLevelAsync(int index, int level) => ConnectedDevice.BlindGroups.First(bg => bg.Index == index).SetLevelAsync(level, CancellationToken.None);

        public Task SetConnectedDeviceBlindGroupRotationAsync(int index, int rotation) => ConnectedDevice.BlindGroups.First(bg => bg.Index == index).SetRotationAsync(rotation, CancellationToken.None);

        public Task RaiseConnectedDeviceBlindGroupLevelAsync(int index) => ConnectedDevice.BlindGroups.First(bg => bg.Index == index).ApplyRaiseAsync(CancellationToken.None);

        public Task LowerConnectedDeviceBlindGroupLevelAsync(int index) => ConnectedDevice.BlindGroups.First(bg => bg.Index == index).ApplyLowerAsync(CancellationToken.None);

        public Task SetConnectedDeviceBlindGroupAutoAsync(int index, AutoModeEnum auto) => ConnectedDevice.BlindGroups.First(bg => bg.Index == index).SetAllAutoAsync(auto, CancellationToken.None);

        /// <summary>
        /// Scenes are found by their Id, not their Index.
        /// </summary>
        public Task ToggleConnectedDeviceSceneAsync(int sceneId) => ConnectedDevice.Scenes.First(s => s.Id == sceneId).ToggleSceneAsync(CancellationToken.None);

        public Task SetConnectedDeviceCustomActionStateAsync(int index, bool isActive) => ConnectedDevice.CustomActions.First(ca => ca.Index == index).SetActiveAsync(isActive, CancellationToken.None);

        #endregion

        #region Preferences

        public async Task AddPreferenceAsync(PreferenceModel preference)
        {
            await Database.UpsertPreferenceAsync(preference);
            Preferences.Add(preference);
        }

        public async Task<PreferenceModel> CreatePreferenceModelFromConnectedDevice(string name, IList<IModificationModel> modifications)
        {
            var preference = new PreferenceModel { Id = Guid.NewGuid(), Name = name, Modifications = modifications };
            await AddPreferenceAsync(preference);
            return preference;
        }

        public async Task UpdatePreferenceNameAsync(Guid preferenceId, string name)
        {
            var preference = Preferences.First(p => p.Id == preferenceId);
            preference.Name = name;
            await SavePreferenceAsync(preference, true);
        }

        public async Task DeletePreferenceAsync(Guid preferenceId)
        {
            await Database.DeletePreferenceAsync(preferenceId);
            Preferences.Remove(Preferences.First(p => p.Id == preferenceId));
        }

        /// <summary>
        /// A preference holds one modification of each type: the new one replaces the old.
        /// </summary>
        public async Task UpsertPreferenceModificationAsync<TModificationModel>(Guid preferenceId, TModificationModel modification)
            where TModificationModel : class, IModificationModel
        {
            var preference = RemovePreferenceModifications<TModificationModel>(preferenceId);
            preference.Modifications.Add(modification);
            await SavePreferenceAsync(preference, true);
        }

        /// <summary>
        /// notify is false only for a discard that an upsert follows at once: that step is not
        /// reported.
        /// </summary>
        public async Task DiscardPreferenceModificationAsync<TModificationModel>(Guid preferenceId, bool notify)
            where TModificationModel : class, IModificationModel
        {
            await SavePreferenceAsync(RemovePreferenceModifications<TModificationModel>(preferenceId), notify);
        }

        public Task ApplyPreferenceToDeviceAsync(Guid preferenceId) => ConnectedDevice.ApplyPreferenceAsync(Preferences.First(p => p.Id == preferenceId), CancellationToken.None);

        private PreferenceModel RemovePreferenceModifications<TModificationModel>(Guid preferenceId)
            where TModificationModel : class, IModificationModel
        {
            var preference = Preferences.First(p => p.Id == preferenceId);
            foreach (var modification in preference.Modifications.OfType<TModificationModel>().ToList())
            {
                preference.Modifications.Remove(modification);
            }
            return preference;
        }

        private async Task SavePreferenceAsync(PreferenceModel preference, bool notify)
        {
            await Database.UpsertPreferenceAsync(preference);
            if (notify)
                PreferenceChanged?.Invoke(preference, new PreferenceChangedEventArgs(preference.Id));
        }

        #endregion
    }
}
