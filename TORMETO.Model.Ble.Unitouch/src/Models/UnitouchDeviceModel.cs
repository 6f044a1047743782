using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Reads;
using TORMETO.Model.Ble.Unitouch.Tasks;
using TORMETO.Model.Shared.Configurations;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.Model.Ble.Unitouch.Models
{
    /// <summary>
    /// A connected panel. Connecting reads its configuration (unless one was cached for its
    /// revision), builds the section models and polls their live data until disconnected.
    /// </summary>
    public class UnitouchDeviceModel : ObservableObject, IDeviceModel
    {
        /// <summary>
        /// The active-scenes bits of the global live data name three scenes.
        /// </summary>
        private const int SCENE_COUNT = 3;

        private static readonly DeviceSectionEnum[] SECTIONS =
        {
            DeviceSectionEnum.Lights, DeviceSectionEnum.Temperature, DeviceSectionEnum.Fan,
            DeviceSectionEnum.Blinds, DeviceSectionEnum.Scenes, DeviceSectionEnum.CustomActions
        };

        private readonly BleDeviceBase _deviceBase;
        private readonly IUuidProvider _uuidProvider;
        private IDeviceConfigurationModel _configuration;
        private BleConnection _connection;
        private ReadLiveDataRepeatableTask _liveDataTask;
        private Action<DisconnectionReasonEnum> _transientDisconnectionCallback;
        private int _rssi;
        private EcoVueEnum _ecoVue;

        private readonly int _revision;

        public Guid DeviceId { get; }
        public string Name { get; }

        public int RSSI
        {
            get => _rssi;
            private set => SetProperty(ref _rssi, value);
        }

        public EcoVueEnum EcoVue
        {
            get => _ecoVue;
            private set => SetProperty(ref _ecoVue, value);
        }

        public IList<DeviceSectionEnum> OrderedDeviceSections { get; }

        public IDeviceTemperatureModel Temperature { get; private set; }
        public IDeviceGlobalLightsModel GlobalLights { get; private set; }
        public IEnumerable<IDeviceLightGroupModel> LightGroups { get; private set; }
        public IDeviceFanModel Fan { get; private set; }
        public IDeviceGlobalBlindsModel GlobalBlinds { get; private set; }
        public IEnumerable<IDeviceBlindGroupModel> BlindGroups { get; private set; }
        public IEnumerable<IDeviceSceneModel> Scenes { get; private set; }
        public IEnumerable<IDeviceCustomActionModel> CustomActions { get; private set; }

        /// <summary>
        /// Without a configuration: it is read from the panel on connect. The sections are the
        /// advertised capabilities.
        /// </summary>
        public UnitouchDeviceModel(BleDeviceBase deviceBase, string name, int configurationRevision, DeviceSectionEnum deviceSection, int rssi, IUuidProvider uuidProvider)
        {
            _deviceBase = deviceBase;
            _uuidProvider = uuidProvider;
            DeviceId = deviceBase.Id;
            Name = name;
            _revision = configurationRevision;
            _rssi = rssi;
            OrderedDeviceSections = SECTIONS.Where(s => deviceSection.HasFlag(s)).ToList();
        }

        /// <summary>
        /// With the configuration cached for the advertised revision: nothing is read on connect.
        /// </summary>
        public UnitouchDeviceModel(BleDeviceBase deviceBase, IDeviceConfigurationModel configuration, int rssi, IUuidProvider uuidProvider)
        {
            _deviceBase = deviceBase;
            _uuidProvider = uuidProvider;
            _configuration = configuration;
            DeviceId = deviceBase.Id;
            Name = configuration.Name;
            _revision = configuration.Revision;
            _rssi = rssi;
            OrderedDeviceSections = configuration.OrderedDeviceSections;
        }

        /// <summary>
        /// Returns the configuration the sections were built from. The panel has no passcode, so
        /// the passcode is not used.
        /// </summary>
        public async Task<IDeviceConfigurationModel> ConnectAsync(Action<DisconnectionReasonEnum> transientDisconnectionCallback = null, string passcode = null, CancellationToken cancellationToken = default)
        {
            bool hasActions = OrderedDeviceSections.Contains(DeviceSectionEnum.CustomActions);
            _connection = await _deviceBase.ConnectAsync(new[]
            {
                _uuidProvider.GetConfigServiceDefinition(hasActions),
                _uuidProvider.GetLiveServiceDefinition(hasActions),
                _uuidProvider.GetWriteServiceDefinition()
            }, cancellationToken);
            _transientDisconnectionCallback = transientDisconnectionCallback;
            _connection.Disconnected += Connection_Disconnected;
            try
            {
                if (_configuration == null)
                {
                    var response = await new ReadConfigurationsRequest(new BleRequestConfig(_connection, _uuidProvider))
                    {
                        DeviceId = DeviceId,
                        IncludeCustomActions = hasActions
                    }.GetRequestTask(cancellationToken);
                    _configuration = new DeviceConfigurationModel
                    {
                        Revision = _revision,
                        Name = Name,
                        OrderedDeviceSections = OrderedDeviceSections,
                        TemperatureConfiguration = response.TemperatureConfiguration,
                        LightConfiguration = response.LightConfiguration,
                        LightGroupConfigurations = response.LightGroupConfigurations,
                        FanConfiguration = response.FanConfiguration,
                        BlindConfiguration = response.BlindConfiguration,
                        BlindGroupConfigurations = response.BlindGroupConfigurations,
                        CustomActionConfigurations = response.CustomActionConfigurations
                    };
                }
                CreateSections();
            }
            catch (Exception)
            {
                // A failed connect leaves no link open.
                await DisconnectAsync();
                throw;
            }
            // A link lost while connecting has been reported already; nothing is polled then.
            if (_connection != null)
            {
                StartLiveData();
            }
            return _configuration;
        }

        /// <summary>
        /// The user's disconnect: the link loss it causes is not reported.
        /// </summary>
        public async Task DisconnectAsync()
        {
            var connection = _connection;
            _connection = null;
            _liveDataTask?.Stop();
            if (connection != null)
            {
                connection.Disconnected -= Connection_Disconnected;
                await connection.DisconnectAsync();
            }
        }

        private void Connection_Disconnected(object sender, EventArgs e)
        {
            ((BleConnection)sender).Disconnected -= Connection_Disconnected;
            _connection = null;
            _liveDataTask?.Stop();
            _transientDisconnectionCallback?.Invoke(DisconnectionReasonEnum.Unforeseen);
        }

        /// <summary>
        /// Applies each item the device has a section for. Setpoints are stored in Celsius, fan
        /// speeds as percentages.
        /// </summary>
        public async Task ApplyPreferenceAsync(PreferenceModel preference, CancellationToken cancellationToken = default)
        {
            foreach (var item in preference.Modifications.SelectMany(m => m.Items))
            {
                switch (item)
                {
                    case LightIntensityModificationItemModel light when GlobalLights != null:
                        await GlobalLights.SetIntensityAsync(light.IntValue, cancellationToken);
                        break;
                    case TemperatureAbsoluteSetpointModificationItemModel absolute when Temperature?.SetpointMode == TemperatureSetpointModeEnum.Absolute:
                        await Temperature.SetSetpointAsync(TemperatureHelper.ConvertTemperature(absolute.FloatValue, TemperatureUnitEnum.Celsius, Temperature.TemperatureUnit), cancellationToken);
                        break;
                    case TemperatureRelativeSetpointModificationItemModel relative when Temperature?.SetpointMode == TemperatureSetpointModeEnum.Relative:
                        await Temperature.SetSetpointAsync(TemperatureHelper.ConvertTemperature(relative.FloatValue, TemperatureUnitEnum.Celsius, Temperature.TemperatureUnit, true), cancellationToken);
                        break;
                    case FanSpeedModificationItemModel fan when Fan != null:
                        // A step fan takes steps 0 to 3: 0 stays 0, 1..33 gives 1, 34..67 gives 2,
                        // anything above gives 3.
                        int speed = Fan.Mode == FanModeEnum.Analog ? fan.IntValue : fan.IntValue == 0 ? 0 : fan.IntValue <= 33 ? 1 : fan.IntValue <= 67 ? 2 : 3;
                        await Fan.SetFanSpeedAsync(speed, cancellationToken);
                        break;
                    case BlindLevelModificationItemModel level when GlobalBlinds != null:
                        await GlobalBlinds.SetLevelAsync(level.IntValue, cancellationToken);
                        break;
                    case BlindRotationModificationItemModel rotation when GlobalBlinds != null && GlobalBlinds.BlindConfiguration != BlindConfigurationEnum.None:
                        await GlobalBlinds.SetRotationAsync(rotation.IntValue, cancellationToken);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a model for each section the device has; the others stay null. Only enabled
        /// groups and actions are offered. The global lights and blinds have auto when a group has.
        /// </summary>
        private void CreateSections()
        {
            var c = _configuration;
            bool Has(DeviceSectionEnum section) => OrderedDeviceSections.Contains(section);

            if (Has(DeviceSectionEnum.Lights))
            {
                var groups = c.LightGroupConfigurations.Where(g => g.IsEnabled).ToList();
                GlobalLights = new UnitouchDeviceGlobalLightsModel(_connection, _uuidProvider, DeviceId)
                {
                    HasAuto = groups.Any(g => g.HasAuto),
                    ShouldDisplayGlobalLightControls = c.LightConfiguration.ShouldDisplayGlobalLightControls,
                    ControlScheme = c.LightConfiguration.ControlScheme
                };
                LightGroups = groups.Select(g => new UnitouchDeviceLightGroupModel(_connection, _uuidProvider, DeviceId, g.Index)
                {
                    HasAuto = g.HasAuto,
                    Name = g.Name,
                    IsEnabled = g.IsEnabled,
                    LightConfiguration = g.Configuration,
                    MinCCT = g.MinCCT,
                    MaxCCT = g.MaxCCT
                }).ToList();
            }
            if (Has(DeviceSectionEnum.Temperature))
            {
                var t = c.TemperatureConfiguration;
                Temperature = new UnitouchDeviceTemperatureModel(_connection, _uuidProvider, DeviceId)
                {
                    TemperatureUnit = t.TemperatureUnit,
                    MinimumSetpoint = t.MinimumSetpoint,
                    MaximumSetpoint = t.MaximumSetpoint,
                    SetpointStep = t.SetpointStep,
                    DisplayPrecision = t.DisplayPrecision,
                    HasAmbientTemperature = t.HasAmbientTemperature,
                    HasHumidity = t.HasHumidity,
                    HasCO2 = t.HasCO2,
                    SetpointMode = t.IsTemperatureRelative ? TemperatureSetpointModeEnum.Relative : TemperatureSetpointModeEnum.Absolute
                };
            }
            if (Has(DeviceSectionEnum.Fan))
            {
                // A fan with steps is a step fan (FanModeEnum.Auto), one without is analog.
                Fan = new UnitouchDeviceFanModel(_connection, _uuidProvider, DeviceId)
                {
                    Mode = c.FanConfiguration.StepCount > 0 ? FanModeEnum.Auto : FanModeEnum.Analog,
                    HasAuto = c.FanConfiguration.HasAuto
                };
            }
            if (Has(DeviceSectionEnum.Blinds))
            {
                var groups = c.BlindGroupConfigurations.Where(g => g.IsEnabled).ToList();
                GlobalBlinds = new UnitouchDeviceGlobalBlindsModel(_connection, _uuidProvider, DeviceId)
                {
                    HasAuto = groups.Any(g => g.HasAuto),
                    BlindConfiguration = c.BlindConfiguration.BlindConfiguration,
                    ControlScheme = c.BlindConfiguration.ControlScheme
                };
                BlindGroups = groups.Select(g => new UnitouchDeviceBlindGroupModel(_connection, _uuidProvider, DeviceId, g.Index)
                {
                    HasAuto = g.HasAuto,
                    Name = g.Name,
                    IsEnabled = g.IsEnabled,
                    BlindConfiguration = g.BlindConfiguration
                }).ToList();
            }
            if (Has(DeviceSectionEnum.Scenes))
            {
                Scenes = Enumerable.Range(0, SCENE_COUNT).Select(i => new UnitouchDeviceSceneModel(_connection, _uuidProvider, DeviceId, i)
                {
                    Name = $"Scene {i + 1}",
                    SceneDetails = new List<IDeviceSceneDetail>()
                }).ToList();
            }
            if (Has(DeviceSectionEnum.CustomActions))
            {
                CustomActions = c.CustomActionConfigurations.Where(a => a.IsEnabled).Select(a => new UnitouchDeviceCustomActionModel(_connection, _uuidProvider, DeviceId, a.Index)
                {
                    Name = a.Name,
                    IsEnabled = a.IsEnabled
                }).ToList();
            }
        }

        /// <summary>
        /// Polls RSSI and every section the device has, copying each response into its models.
        /// </summary>
        private void StartLiveData()
        {
            var config = new BleRequestConfig(_connection, _uuidProvider);
            var lightGroups = LightGroups?.Cast<UnitouchDeviceLightGroupModel>().ToList();
            var blindGroups = BlindGroups?.Cast<UnitouchDeviceBlindGroupModel>().ToList();
            var actions = CustomActions?.Cast<UnitouchDeviceCustomActionModel>().ToList();
            var fan = (UnitouchDeviceFanModel)Fan;
            var temperature = (UnitouchDeviceTemperatureModel)Temperature;
            var globalLights = (UnitouchDeviceGlobalLightsModel)GlobalLights;
            var globalBlinds = (UnitouchDeviceGlobalBlindsModel)GlobalBlinds;
            var scenes = Scenes?.Cast<UnitouchDeviceSceneModel>().ToList();
            DateTime lastGlobal = default, lastLights = default, lastBlinds = default, lastActions = default;

            _liveDataTask = new ReadLiveDataRepeatableTask(ref lastGlobal, ref lastLights, ref lastBlinds, ref lastActions)
            {
                RSSIReadRequest = new ReadRSSIRequest(config),
                RSSIResponseProcessor = r => RSSI = r.RSSI,
                GlobalReadRequest = new ReadGlobalLiveDataRequest(config)
                {
                    DeviceId = DeviceId,
                    HasFan = fan != null,
                    FanIsAnalog = fan?.Mode == FanModeEnum.Analog,
                    FanHasAuto = fan?.HasAuto == true
                },
                GlobalResponseProcessor = g =>
                {
                    EcoVue = g.Ecovue;
                    if (temperature != null)
                    {
                        temperature.Temperature = g.Temperature;
                        temperature.Setpoint = g.Setpoint;
                        temperature.Humidity = g.Humidity;
                        temperature.CO2Level = g.CO2;
                        temperature.HVACMode = g.HVACMode;
                    }
                    if (fan != null)
                    {
                        fan.Speed = g.FanSpeed;
                        fan.Auto = g.FanSpeedAuto;
                    }
                    scenes?.ForEach(s => s.IsActive = g.ActiveScenes[s.Index]);
                },
                LightsReadRequest = globalLights == null ? null : new ReadLightsLiveDataRequest(config)
                {
                    DeviceId = DeviceId,
                    HasAuto = globalLights.HasAuto,
                    GroupList = lightGroups
                },
                LightsResponseProcessor = l =>
                {
                    globalLights.Intensity = l.GlobalIntensity;
                    globalLights.Auto = l.GlobalAuto;
                    for (int i = 0; i < lightGroups.Count; i++)
                    {
                        lightGroups[i].Intensity = l.GroupList[i].Intensity;
                        lightGroups[i].Color = l.GroupList[i].Color;
                        lightGroups[i].Auto = l.GroupList[i].Auto;
                    }
                },
                BlindsReadRequest = globalBlinds == null ? null : new ReadBlindsLiveDataRequest(config)
                {
                    DeviceId = DeviceId,
                    HasAuto = globalBlinds.HasAuto,
                    HasRotation = globalBlinds.BlindConfiguration != BlindConfigurationEnum.None,
                    GroupList = blindGroups
                },
                BlindsResponseProcessor = b =>
                {
                    globalBlinds.Level = b.GlobalLevel;
                    globalBlinds.Rotation = b.GlobalRotation;
                    globalBlinds.LevelAuto = b.GlobalLevelAuto;
                    globalBlinds.RotationAuto = b.GlobalRotationAuto;
                    for (int i = 0; i < blindGroups.Count; i++)
                    {
                        blindGroups[i].Level = b.GroupList[i].Level;
                        blindGroups[i].Rotation = b.GroupList[i].Rotation;
                        blindGroups[i].LevelAuto = b.GroupList[i].LevelAuto;
                        blindGroups[i].RotationAuto = b.GroupList[i].RotationAuto;
                    }
                },
                ActionsReadRequest = actions == null ? null : new ReadActionsLiveDataRequest(config)
                {
                    DeviceId = DeviceId,
                    ActionList = actions
                },
                ActionsResponseProcessor = a =>
                {
                    for (int i = 0; i < actions.Count; i++)
                    {
                        actions[i].IsActive = a.ActionList[i].IsActive;
                    }
                }
            };
            _liveDataTask.Start();
        }
    }
}
