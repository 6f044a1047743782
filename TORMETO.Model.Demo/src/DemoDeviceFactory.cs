/*
 * Builds in-memory access-point and device models filled with fixed values. CreateDemoAccessPoints
 * returns a list of access points. CreateDemoDevice takes one of those access points and builds a
 * full device model for it, choosing the builder by comparing the access point's Id with the four
 * GUID constants. Each device builder assembles its sections from private helpers that build light
 * groups, blind groups, scenes, scene details and custom actions. Groups and actions are filtered
 * through IsEnabled before they reach the device. Every builder creates new objects with new, so
 * models from separate calls share no instances.
 */
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TORMETO.Model.Demo
{
    /// <summary>
    /// Holds only static members: the Id constants, the access-point and device builders with their
    /// list helpers, and a static Random.
    /// </summary>
    public static class DemoDeviceFactory
    {
        /// <summary>
        /// Each constant ties an access point to its device builder. Both switches compare these
        /// strings with Guid.ToString(), whose default format is lowercase and hyphenated, and
        /// these digit-only strings already have that form. If one constant changes, both switches
        /// still agree because they reference the same constant.
        /// </summary>
        private const string ID_UNIFIED = "00000000-0000-0000-0000-000000000001";
        private const string ID_NLIGHT  = "00000000-0000-0000-0000-000000000002";
        private const string ID_HVAC    = "00000000-0000-0000-0000-000000000003";
        private const string ID_WRC     = "00000000-0000-0000-0000-000000000004";

        public static IList<IAccessPointModel> CreateDemoAccessPoints()
        {
            // Kept in its own variable so that this exact instance can be passed to Remove once
            // the list exists.
            var wrcPoint = CreateWRCAccessPoint(Guid.Parse(ID_WRC),      "2029bba9-0826-42ad-b71e-2d53513d0e09", 0, FavoriteEnum.None);
            // The list order fixes the order of the result: Unified, nLight and HVAC, with WRC
            // appended last.
            var aqInfo = new List<IAccessPointModel>
            {
                CreateUnifiedAccessPoint (Guid.Parse(ID_UNIFIED), "Unified Sim", 0, FavoriteEnum.None),
                CreateNLightAccessPoint  (Guid.Parse(ID_NLIGHT),  "nLight Sim",  0, FavoriteEnum.None),
                CreateHVACAccessPoint    (Guid.Parse(ID_HVAC),    "HVAC Sim",    0, FavoriteEnum.None),
                wrcPoint,
            };
            // Takes the WRC point back out of the list, so the method returns three entries.
            aqInfo.Remove(wrcPoint);

            // Overwrites the DeviceSection value that each builder set. For HVAC, the builder's
            // Scenes flag is lost because this arm gives Temperature, Fan and CustomActions.
            // ID_UNIFIED has no arm, so the Unified point falls to the discard arm, which also
            // leaves out Scenes. As a result, none of the returned points carries the Scenes flag.
            foreach (var aqPoint in aqInfo)
                aqPoint.DeviceSection = aqPoint.Id.ToString() switch
                {
                    ID_NLIGHT => DeviceSectionEnum.Lights | DeviceSectionEnum.Blinds | DeviceSectionEnum.CustomActions,
                    ID_HVAC   => DeviceSectionEnum.Temperature | DeviceSectionEnum.Fan | DeviceSectionEnum.CustomActions,
                    ID_WRC    => DeviceSectionEnum.Lights,
                    _ => DeviceSectionEnum.Lights | DeviceSectionEnum.Fan | DeviceSectionEnum.Blinds | DeviceSectionEnum.Temperature | DeviceSectionEnum.CustomActions
                };

            // A new List is built on every call, so a caller can add or remove entries without
            // affecting later calls.
            return aqInfo;
        }

        /// <summary>
        /// Each access-point builder copies its four arguments into a new DemoAccessPointModel with
        /// ConfigurationRevision 1 and its own DeviceSection flags. CreateDemoAccessPoints then
        /// replaces those flags on every point it returns.
        /// </summary>
        private static IAccessPointModel CreateUnifiedAccessPoint(Guid deviceId, string name, int rssi, FavoriteEnum favorite) =>
            new DemoAccessPointModel
            {
                Id = deviceId, Name = name, RSSI = rssi, ConfigurationRevision = 1, Favorite = favorite,
                DeviceSection = DeviceSectionEnum.Lights | DeviceSectionEnum.Blinds | DeviceSectionEnum.Fan | DeviceSectionEnum.Temperature | DeviceSectionEnum.Scenes | DeviceSectionEnum.CustomActions,
            };

        /// <summary>
        /// Sets the same three flags that CreateDemoAccessPoints later assigns to this Id, so the
        /// overwrite leaves this point unchanged.
        /// </summary>
        private static IAccessPointModel CreateNLightAccessPoint(Guid deviceId, string name, int rssi, FavoriteEnum favorite) =>
            new DemoAccessPointModel
            {
                Id = deviceId, Name = name, RSSI = rssi, ConfigurationRevision = 1, Favorite = favorite,
                DeviceSection = DeviceSectionEnum.Lights | DeviceSectionEnum.Blinds | DeviceSectionEnum.CustomActions,
            };

        /// <summary>
        /// Includes Scenes among its flags, but CreateDemoAccessPoints drops that flag when it
        /// overwrites DeviceSection.
        /// </summary>
        private static IAccessPointModel CreateHVACAccessPoint(Guid deviceId, string name, int rssi, FavoriteEnum favorite) =>
            new DemoAccessPointModel
            {
                Id = deviceId, Name = name, RSSI = rssi, ConfigurationRevision = 1, Favorite = favorite,
                DeviceSection = DeviceSectionEnum.Temperature | DeviceSectionEnum.Fan | DeviceSectionEnum.Scenes | DeviceSectionEnum.CustomActions,
            };

        /// <summary>
        /// This is the only access-point builder that sets RequiresPasscode. Its device
        /// counterpart, CreateWRCDevice, builds a DemoDeviceWithPasscodeModel rather than a
        /// DemoDeviceModel.
        /// </summary>
        private static IAccessPointModel CreateWRCAccessPoint(Guid deviceId, string name, int rssi, FavoriteEnum favorite) =>
            new DemoAccessPointModel
            {
                Id = deviceId, Name = name, RSSI = rssi, ConfigurationRevision = 1, Favorite = favorite,
                DeviceSection = DeviceSectionEnum.Lights, RequiresPasscode = true
            };

        /// <summary>
        /// Only Id, Name and RSSI carry over from the access point. Every other value comes from
        /// the chosen builder. Calling this twice with the same access point yields two independent
        /// device objects.
        /// </summary>
        public static IDeviceModel? CreateDemoDevice(IAccessPointModel accessPoint)
        {
            // An Id that matches none of the constants, including ID_UNIFIED, takes the discard
            // arm and gets a Unified device. Because of that arm, the switch yields an object for
            // any input, even though the return type is nullable.
            IDeviceModel device = accessPoint.Id.ToString() switch
            {
                ID_NLIGHT => CreateNLightDevice (accessPoint.Id, accessPoint.Name, accessPoint.RSSI),
                ID_HVAC   => CreateHVACDevice   (accessPoint.Id, accessPoint.Name, accessPoint.RSSI),
                ID_WRC    => CreateWRCDevice    (accessPoint.Id, accessPoint.Name, accessPoint.RSSI),
                _ => CreateUnifiedDevice(accessPoint.Id, accessPoint.Name, accessPoint.RSSI),
            };
            
            // For DemoDeviceModel results, the Scenes section is stripped after building. The
            // scene list that the builder made is thrown away here.
            if(device is DemoDeviceModel ddevice)
            {
                // Removes Scenes from the display order. The nLight and WRC orders never contain
                // Scenes, so for them the List's Remove finds nothing and the order stays as
                // built. For Unified, the order becomes Lights, Temperature, Fan, Blinds,
                // CustomActions.
                ddevice.OrderedDeviceSections.Remove(DeviceSectionEnum.Scenes);
                // Clears the scenes along with the order entry, so the section list and the scene
                // data stay consistent.
                ddevice.Scenes = null;
            }
            return device;
        }


        /// <summary>
        /// Fills every section. Setpoint 23.5 lies inside the range 20 to 30 and sits 35 steps of
        /// 0.1 above the minimum. LightGroups, BlindGroups and CustomActions are deferred Where
        /// queries over lists built once at this point. Each enumeration therefore re-checks
        /// IsEnabled on the same objects, and an item whose IsEnabled changes later appears or
        /// disappears accordingly.
        /// </summary>
        private static IDeviceModel CreateUnifiedDevice(Guid id, string name, int rssi) =>
            new DemoDeviceModel
            {
                DeviceId = id, RSSI = rssi, Name = name,
                OrderedDeviceSections = new List<DeviceSectionEnum> { DeviceSectionEnum.Lights, DeviceSectionEnum.Temperature, DeviceSectionEnum.Fan, DeviceSectionEnum.Blinds, DeviceSectionEnum.Scenes, DeviceSectionEnum.CustomActions },
                Temperature = new DemoDeviceTemperatureModel
                {
                    TemperatureUnit = TemperatureUnitEnum.Celsius, MinimumSetpoint = 20, MaximumSetpoint = 30, SetpointStep = 0.1, DisplayPrecision = 0.1, HasAmbientTemperature = false, Temperature = 23,
                    HasHumidity = true, Humidity = 50,
                    HasCO2 = true, CO2Level = 200,
                    SetpointMode = TemperatureSetpointModeEnum.Absolute, Setpoint = 23.5, HVACMode =  HVACModeEnum.Cool
                },
                GlobalLights = new DemoDeviceGlobalLightsModel
                {
                    Intensity = 50,
                    HasAuto = true,
                    Auto = AutoModeEnum.Auto,
                    ControlScheme = GlobalControlSchemeEnum.SliderMode
                },
                LightGroups = (CreateUnifiedLightGroups()).Where(lg => lg.IsEnabled),
                Fan = new DemoDeviceFanModel
                {
                    Mode = FanModeEnum.Auto, HasAuto = true, Auto = AutoModeEnum.Auto, Speed = 2
                },
                GlobalBlinds = new DemoDeviceGlobalBlindsModel
                {
                    BlindConfiguration = BlindConfigurationEnum.ALwaysRotate,
                    Level = 70,
                    Rotation = 60,
                    HasAuto = true,
                    LevelAuto = AutoModeEnum.Auto,
                    RotationAuto = AutoModeEnum.Auto
                },
                BlindGroups = CreateUnifiedBlindGroups(BlindConfigurationEnum.ALwaysRotate).Where(bg => bg.IsEnabled),
                Scenes = CreateUnifiedScenes(),
                CustomActions = CreateUnifiedCustomActions().Where(ca => ca.IsEnabled),
                EcoVue = EcoVueEnum.Eco32
            };

        /// <summary>
        /// Sets no Temperature or Fan, in line with its three-section order. Both GlobalLights and
        /// GlobalBlinds use the RaiseLower control scheme. GlobalBlinds is UpOnly, while the
        /// individual blind groups each carry their own configuration.
        /// </summary>
        private static IDeviceModel CreateNLightDevice(Guid id, string name, int rssi) =>
            new DemoDeviceModel
            {
                DeviceId = id, RSSI = rssi, Name = name,
                OrderedDeviceSections = new List<DeviceSectionEnum> { DeviceSectionEnum.Lights, DeviceSectionEnum.Blinds, DeviceSectionEnum.CustomActions },
                GlobalLights = new DemoDeviceGlobalLightsModel
                {
                    Intensity = 68,
                    ControlScheme = GlobalControlSchemeEnum.RaiseLower,
                },
                LightGroups = (CreateNLightLightGroups()).Where(lg => lg.IsEnabled),
                GlobalBlinds = new DemoDeviceGlobalBlindsModel
                {
                    BlindConfiguration = BlindConfigurationEnum.UpOnly,
                    ControlScheme = GlobalControlSchemeEnum.RaiseLower,
                    Level = 50
                },
                BlindGroups = (CreateNLightBlindGroups(BlindConfigurationEnum.UpOnly)).Where(bg => bg.IsEnabled),
                Scenes = CreateNLightScenes(),
                CustomActions = CreateNLightCustomActions().Where(ca => ca.IsEnabled),
                EcoVue = EcoVueEnum.Eco16
            };

        /// <summary>
        /// Uses Relative setpoint mode. Setpoint -1.5 sits inside the range -18 to 18 and is three
        /// steps of 0.5 below zero, while the ambient Temperature of 75.2 is given in Fahrenheit.
        /// Lights and blinds are not set, in line with its order. The Scenes entry in that order is
        /// removed again by CreateDemoDevice.
        /// </summary>
        private static IDeviceModel CreateHVACDevice(Guid id, string name, int rssi) =>
            new DemoDeviceModel
            {
                DeviceId = id, RSSI = rssi, Name = name,
                OrderedDeviceSections = new List<DeviceSectionEnum> { DeviceSectionEnum.Temperature, DeviceSectionEnum.Fan, DeviceSectionEnum.Scenes, DeviceSectionEnum.CustomActions },
                Temperature = new DemoDeviceTemperatureModel
                {
                    TemperatureUnit = TemperatureUnitEnum.Fahrenheit, MinimumSetpoint = -18, MaximumSetpoint = 18, SetpointStep = 0.5, DisplayPrecision = 0.1, HasAmbientTemperature = true, Temperature = 75.2,
                    HasHumidity = true, Humidity = 50,
                    HasCO2 = false, CO2Level = 200,
                    SetpointMode = TemperatureSetpointModeEnum.Relative, Setpoint = -1.5, HVACMode =  HVACModeEnum.HeatCool
                },
                Fan = new DemoDeviceFanModel
                {
                    Mode = FanModeEnum.Analog, Speed = 50
                },
                Scenes = CreateHVACScenes(),
                CustomActions = CreateHVACCustomActions().Where(ca => ca.IsEnabled),
                EcoVue = EcoVueEnum.Eco32
            };
        
        /// <summary>
        /// Builds a DemoDeviceWithPasscodeModel with Lights as its only section. It sets no Scenes
        /// and no Scenes entry, so CreateDemoDevice has nothing of that kind to strip from it.
        /// </summary>
        private static IDeviceModel CreateWRCDevice(Guid id, string name, int rssi) =>
            new DemoDeviceWithPasscodeModel
            {
                DeviceId = id, RSSI = rssi, Name = name,
                OrderedDeviceSections = new List<DeviceSectionEnum> { DeviceSectionEnum.Lights },
                GlobalLights = new DemoDeviceGlobalLightsModel
                {
                    Intensity = 50,
                    HasAuto = true,
                    Auto = AutoModeEnum.Auto,
                    ControlScheme = GlobalControlSchemeEnum.SliderMode
                },
                LightGroups = (CreateWRCLightGroups()).Where(lg => lg.IsEnabled)
            };

        /// <summary>
        /// Eight groups indexed 0 to 7. The first four set LightConfiguration to Dim; the last four
        /// leave it at the model's default. All eight set HasAuto with Auto mode. Intensities run
        /// 100, 100, 50, 50, 0, 50, 50, 0.
        /// </summary>
        private static IList<IDeviceLightGroupModel> CreateUnifiedLightGroups() => new List<IDeviceLightGroupModel>
        {
            new DemoDeviceLightGroupModel { Index = 0, Name = "LG-01", Intensity = 100, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 1, Name = "LG-02", Intensity = 100, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 2, Name = "LG-03", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 3, Name = "LG-04", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 4, Name = "LG-05", Intensity = 0, HasAuto = true, Auto = AutoModeEnum.Auto },
            new DemoDeviceLightGroupModel { Index = 5, Name = "LG-06", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto},                
            new DemoDeviceLightGroupModel { Index = 6, Name = "LG-07", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto },
            new DemoDeviceLightGroupModel { Index = 7, Name = "LG-08", Intensity = 0, HasAuto = true, Auto = AutoModeEnum.Auto, },                
        };
        
        /// <summary>
        /// The Dim and RelayOnly groups use Intensity values from 25 to 100. The two CCT groups put
        /// 4000 in Intensity, which lies inside their MinCCT of 3000 to MaxCCT of 5000. The
        /// RaiseLower group at index 6 sets no Intensity. No group here sets HasAuto.
        /// </summary>
        private static IList<IDeviceLightGroupModel> CreateNLightLightGroups() => new List<IDeviceLightGroupModel>
        {
            new DemoDeviceLightGroupModel { Index = 0, Name = "LG-01", Intensity = 75, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 1, Name = "LG-01 CCT", Intensity = 4000, MinCCT = 3000, MaxCCT = 5000, LightConfiguration = LightConfigurationEnum.CCT },
            new DemoDeviceLightGroupModel { Index = 2, Name = "LG-02", Intensity = 75, LightConfiguration = LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 3, Name = "LG-02 CCT", Intensity = 4000, MinCCT = 3000, MaxCCT = 5000, LightConfiguration = LightConfigurationEnum.CCT },
            new DemoDeviceLightGroupModel { Index = 4, Name = "LG-03", Intensity = 25, LightConfiguration = LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 5, Name = "LG-04 ", Intensity = 100, LightConfiguration = LightConfigurationEnum.RelayOnly },
            new DemoDeviceLightGroupModel { Index = 6, Name = "Raise", LightConfiguration = LightConfigurationEnum.RaiseLower },
        };
        
        /// <summary>
        /// Has the same eight entries as CreateUnifiedLightGroups but builds them as separate
        /// objects, so the Unified and WRC devices never share a group.
        /// </summary>
        private static IList<IDeviceLightGroupModel> CreateWRCLightGroups() => new List<IDeviceLightGroupModel>
        {
            new DemoDeviceLightGroupModel { Index = 0, Name = "LG-01", Intensity = 100, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 1, Name = "LG-02", Intensity = 100, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 2, Name = "LG-03", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 3, Name = "LG-04", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto, LightConfiguration =  LightConfigurationEnum.Dim },
            new DemoDeviceLightGroupModel { Index = 4, Name = "LG-05", Intensity = 0, HasAuto = true, Auto = AutoModeEnum.Auto },
            new DemoDeviceLightGroupModel { Index = 5, Name = "LG-06", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto},                
            new DemoDeviceLightGroupModel { Index = 6, Name = "LG-07", Intensity = 50, HasAuto = true, Auto = AutoModeEnum.Auto },
            new DemoDeviceLightGroupModel { Index = 7, Name = "LG-08", Intensity = 0, HasAuto = true, Auto = AutoModeEnum.Auto, },                
        };

        /// <summary>
        /// All eight groups take the configuration passed in, with Level 50 and both auto modes on
        /// Auto. CreateUnifiedDevice passes ALwaysRotate, the same value as its GlobalBlinds.
        /// </summary>
        private static IList<IDeviceBlindGroupModel> CreateUnifiedBlindGroups(BlindConfigurationEnum rotation)
        {
            return new List<IDeviceBlindGroupModel>
            {
                new DemoDeviceBlindGroupModel { Index = 0, Name = "BG-01", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
                new DemoDeviceBlindGroupModel { Index = 1, Name = "BG-02", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
                new DemoDeviceBlindGroupModel { Index = 2, Name = "BG-03", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
                new DemoDeviceBlindGroupModel { Index = 3, Name = "BG-04", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
                new DemoDeviceBlindGroupModel { Index = 4, Name = "BG-05", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
                new DemoDeviceBlindGroupModel { Index = 5, Name = "BG-06", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },                
                new DemoDeviceBlindGroupModel { Index = 6, Name = "BG-07", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
                new DemoDeviceBlindGroupModel { Index = 7, Name = "BG-08", Level = 50, HasAuto = true, LevelAuto = AutoModeEnum.Auto, RotationAuto = AutoModeEnum.Auto, BlindConfiguration = rotation },
            };
        }
        
        /// <summary>
        /// Six groups with Level 50, each given a different BlindConfiguration in the initializer.
        /// None of them sets HasAuto.
        /// </summary>
        private static IList<IDeviceBlindGroupModel> CreateNLightBlindGroups(BlindConfigurationEnum rotation)
        {
            return new List<IDeviceBlindGroupModel>
            {
                new DemoDeviceBlindGroupModel { Index = 0, Name = "BG-01", Level = 50, BlindConfiguration = BlindConfigurationEnum.RelayOnly },
                new DemoDeviceBlindGroupModel { Index = 1, Name = "BG-02", Level = 50, BlindConfiguration = BlindConfigurationEnum.UpOnly },
                new DemoDeviceBlindGroupModel { Index = 2, Name = "BG-03", Level = 50, BlindConfiguration = BlindConfigurationEnum.ALwaysRotate },
                new DemoDeviceBlindGroupModel { Index = 3, Name = "BG-04", Level = 50, BlindConfiguration = BlindConfigurationEnum.RotateOnly },
                new DemoDeviceBlindGroupModel { Index = 4, Name = "BG-05", Level = 50, BlindConfiguration = BlindConfigurationEnum.RelayUpOnly },
                new DemoDeviceBlindGroupModel { Index = 5, Name = "BG-06", Level = 50, BlindConfiguration = BlindConfigurationEnum.RelayAlwaysRotate },
            };
        }

        /// <summary>
        /// Four scenes whose Id equals their Index. Only Scene-01 sets IsActive. Each scene calls
        /// CreateUnifiedSceneDetails on its own, so no two scenes share detail objects. On the
        /// DemoDeviceModel path, CreateDemoDevice sets Scenes to null, which discards this list.
        /// </summary>
        private static IList<IDeviceSceneModel> CreateUnifiedScenes() => new List<IDeviceSceneModel>
        {
            new DemoDeviceSceneModel
            {
                Id = 0, Index = 0, Name = "Scene-01", SceneDetails = CreateUnifiedSceneDetails(),
                IsActive = true
            },
            new DemoDeviceSceneModel
            {
                Id = 1, Index = 1, Name = "Scene-02", SceneDetails = CreateUnifiedSceneDetails(),
            },
            new DemoDeviceSceneModel
            {
                Id = 2, Index = 2, Name = "Scene-03", SceneDetails = CreateUnifiedSceneDetails(),
            },
            new DemoDeviceSceneModel
            {
                Id = 3, Index = 3, Name = "Scene-04", SceneDetails = CreateUnifiedSceneDetails(),
            },
        };
        
        /// <summary>
        /// Follows the Unified scene layout, but only Scene-02 sets IsActive, and its details come
        /// from CreateNLightSceneDetails.
        /// </summary>
        private static IList<IDeviceSceneModel> CreateNLightScenes() => new List<IDeviceSceneModel>
        {
            new DemoDeviceSceneModel
            {
                Id = 0, Index = 0, Name = "Scene-01", SceneDetails = CreateNLightSceneDetails()
            },
            new DemoDeviceSceneModel
            {
                Id = 1, Index = 1, Name = "Scene-02", SceneDetails = CreateNLightSceneDetails(), IsActive = true
            },
            new DemoDeviceSceneModel
            {
                Id = 2, Index = 2, Name = "Scene-03", SceneDetails = CreateNLightSceneDetails(),
            },
            new DemoDeviceSceneModel
            {
                Id = 3, Index = 3, Name = "Scene-04", SceneDetails = CreateNLightSceneDetails(),
            },
        };

        /// <summary>
        /// Only Scene-03 sets IsActive. Each of the four scenes gets its own fan and temperature
        /// detail objects.
        /// </summary>
        private static IList<IDeviceSceneModel> CreateHVACScenes() => new List<IDeviceSceneModel>
        {
            new DemoDeviceSceneModel
            {
                Id = 0, Index = 0, Name = "Scene-01", SceneDetails = CreateHVACSceneDetails()
            },
            new DemoDeviceSceneModel
            {
                Id = 1, Index = 1, Name = "Scene-02", SceneDetails = CreateHVACSceneDetails()
            },
            new DemoDeviceSceneModel
            {
                Id = 2, Index = 2, Name = "Scene-03", SceneDetails = CreateHVACSceneDetails(), IsActive = true
            },
            new DemoDeviceSceneModel
            {
                Id = 3, Index = 3, Name = "Scene-04", SceneDetails = CreateHVACSceneDetails()
            },
        };

        /// <summary>
        /// GroupIndex lines up with the Index values from the Unified group builders. The light
        /// details cover groups 0, 1, 3 and 4, with no entry for group 2, and the blind details
        /// cover groups 0 through 7. The fields each entry sets follow its ChangeType: Intensity
        /// entries set LightIntensity, Color entries set LightColor, and Both entries set the two.
        /// </summary>
        private static IList<IDeviceSceneDetail> CreateUnifiedSceneDetails() => new List<IDeviceSceneDetail>
        {
            new DemoDeviceSceneDetailLights
            {
                // HasDimSupport is set per light detail. It is true here, false for groups 3 and
                // 4, and left unset on the Color entry for group 1.
                Section = DeviceSectionEnum.Lights, GroupIndex = 0, ChangeType = SceneChangeTypeEnum.Intensity, LightIntensity = 75, HasDimSupport = true
            },
            new DemoDeviceSceneDetailLights
            {
                Section = DeviceSectionEnum.Lights, GroupIndex = 1, ChangeType = SceneChangeTypeEnum.Color, LightColor = Color.Yellow
            },
            new DemoDeviceSceneDetailLights
            {
                Section = DeviceSectionEnum.Lights, GroupIndex = 3, ChangeType = SceneChangeTypeEnum.Both, LightIntensity = 100, HasDimSupport =  false, LightColor = Color.LightBlue
            },
            new DemoDeviceSceneDetailLights
            {
                Section = DeviceSectionEnum.Lights, GroupIndex = 4, ChangeType = SceneChangeTypeEnum.Intensity, LightIntensity = 0, HasDimSupport =  false
            },
            new DemoDeviceSceneDetailFan
            {
                Section = DeviceSectionEnum.Fan, ChangeType = SceneChangeTypeEnum.Auto, AutoMode = AutoModeEnum.Off
            },
            new DemoDeviceSceneDetailTemperature
            {
                Section = DeviceSectionEnum.Temperature, ChangeType = SceneChangeTypeEnum.TemperatureContactClosure, TemperatureUnit = TemperatureUnitEnum.Celsius, TemperatureSetpoint = 22, DisplayPrecision = 1
            },
            new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 0, ChangeType = SceneChangeTypeEnum.LevelAndRotation,  BlindRotation = 30, BlindLevel = 10, BlindConfiguration = BlindConfigurationEnum.ALwaysRotate
            },
            new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 1, ChangeType = SceneChangeTypeEnum.LevelAndRotation,  BlindRotation = 60, BlindLevel = 25, BlindConfiguration = BlindConfigurationEnum.ALwaysRotate
            },
            new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 2, ChangeType = SceneChangeTypeEnum.LevelAndRotation,  BlindRotation = 90, BlindLevel = 30, BlindConfiguration = BlindConfigurationEnum.ALwaysRotate
            },
                        new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 3, ChangeType = SceneChangeTypeEnum.LevelContactClosure, BlindLevel = 40, BlindConfiguration = BlindConfigurationEnum.UpOnly
            },
                        new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 4, ChangeType = SceneChangeTypeEnum.RotateContactClosure,  BlindRotation = -90, BlindConfiguration = BlindConfigurationEnum.RelayOnly
            },
                        new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 5, ChangeType = SceneChangeTypeEnum.LevelAndRotation,  BlindRotation = -45, BlindLevel = 50, BlindConfiguration = BlindConfigurationEnum.RelayOnly
            },
                        new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 6, ChangeType = SceneChangeTypeEnum.LevelAndRotation,  BlindRotation = 0, BlindLevel = 75, BlindConfiguration = BlindConfigurationEnum.RelayOnly
            },
                        new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 7, ChangeType = SceneChangeTypeEnum.LevelAndRotation,  BlindRotation = 45, BlindLevel = 100, BlindConfiguration = BlindConfigurationEnum.RelayOnly
            },
        };

        /// <summary>
        /// Covers light groups 1 and 3 and blind groups 0 to 2. The entry for blind group 1 sets
        /// AutoMode Off and no BlindLevel, while the other two blind entries set level 75 with
        /// UpOnly.
        /// </summary>
        private static IList<IDeviceSceneDetail> CreateNLightSceneDetails() => new List<IDeviceSceneDetail>
        {
            new DemoDeviceSceneDetailLights
            {
                Section = DeviceSectionEnum.Lights, GroupIndex = 1, ChangeType = SceneChangeTypeEnum.Intensity, LightIntensity = 75, HasDimSupport = true
            },
            new DemoDeviceSceneDetailLights
            {
                Section = DeviceSectionEnum.Lights, GroupIndex = 3, ChangeType = SceneChangeTypeEnum.Intensity, LightIntensity = 100, HasDimSupport =  false
            },
            new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 0, ChangeType = SceneChangeTypeEnum.LevelContactClosure,  BlindLevel = 75, BlindConfiguration = BlindConfigurationEnum.UpOnly
            },
            new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 1, ChangeType = SceneChangeTypeEnum.LevelContactClosure, AutoMode = AutoModeEnum.Off
            },
            new DemoDeviceSceneDetailBlinds
            {
                Section = DeviceSectionEnum.Blinds, GroupIndex = 2, ChangeType = SceneChangeTypeEnum.LevelContactClosure,  BlindLevel = 75, BlindConfiguration = BlindConfigurationEnum.UpOnly
            },
        };

        /// <summary>
        /// Two details per HVAC scene: a fan entry with FanSpeed 50, and a Fahrenheit temperature
        /// entry with setpoint 71.6 at DisplayPrecision 0.1.
        /// </summary>
        private static IList<IDeviceSceneDetail> CreateHVACSceneDetails() => new List<IDeviceSceneDetail>
        {
            new DemoDeviceSceneDetailFan
            {
                Section = DeviceSectionEnum.Fan, ChangeType = SceneChangeTypeEnum.Auto, FanSpeed = 50
            },
            new DemoDeviceSceneDetailTemperature
            {
                Section = DeviceSectionEnum.Temperature, ChangeType = SceneChangeTypeEnum.TemperatureContactClosure, TemperatureUnit = TemperatureUnitEnum.Fahrenheit, TemperatureSetpoint = 71.6, DisplayPrecision = 0.1
            },
        };

        /// <summary>
        /// Eight actions. Index 1 sets IsEnabled false, so the Where in CreateUnifiedDevice drops
        /// it; the others pass or fail according to the model's default IsEnabled. Indexes 2 and 3
        /// are toggles with opposite IsActive values.
        /// </summary>
        private static IList<IDeviceCustomActionModel> CreateUnifiedCustomActions() => new List<IDeviceCustomActionModel>
        {                    
            new DemoDeviceCustomActionModel
            {
                Index = 0, Name = "Simple Action-01", IsActive = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 1, Name = "Simple Action-02", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 2, Name = "Simple Action-03 (toggle)", IsActive = false, IsToggle = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 3, Name = "Simple Action-04 (toggle)", IsActive = true, IsToggle = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 4, Name = "Simple Action-05", IsActive = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 5, Name = "Simple Action-06", IsActive = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 6, Name = "Simple Action-07", IsActive = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 7, Name = "Simple Action-08", IsActive = true
            },
        };
        
        /// <summary>
        /// Indexes 4 to 7 set IsEnabled false and are filtered out by CreateNLightDevice, so at
        /// most the four actions 0 to 3 reach the device. Of these, 2 and 3 are toggles, one active
        /// and one not.
        /// </summary>
        private static IList<IDeviceCustomActionModel> CreateNLightCustomActions() => new List<IDeviceCustomActionModel>
        {                    
            new DemoDeviceCustomActionModel
            {
                Index = 0, Name = "Simple Action-01", IsActive = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 1, Name = "Simple Action-02", IsActive = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 2, Name = "Simple Action-03 (toggle)", IsActive = true, IsToggle = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 3, Name = "Simple Action-04 (toggle)", IsActive = false, IsToggle = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 4, Name = "Simple Action-05", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 5, Name = "Simple Action-06", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 6, Name = "Simple Action-07", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 7, Name = "Simple Action-08", IsActive = false, IsEnabled = false
            },
        };

        /// <summary>
        /// Reverses the nLight pattern. Indexes 0 to 3 are disabled, so at most actions 4 to 7
        /// reach the HVAC device, with 6 and 7 as toggles. Only 5 and 7 start with IsActive true.
        /// </summary>
        private static IList<IDeviceCustomActionModel> CreateHVACCustomActions() => new List<IDeviceCustomActionModel>
        {                    
            new DemoDeviceCustomActionModel
            {
                Index = 0, Name = "Simple Action-01", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 1, Name = "Simple Action-02", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 2, Name = "Simple Action-03", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 3, Name = "Simple Action-04", IsActive = false, IsEnabled = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 4, Name = "Simple Action-05", IsActive = false
            },
            new DemoDeviceCustomActionModel
            {
                Index = 5, Name = "Simple Action-06", IsActive = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 6, Name = "Simple Action-07 (toggle)", IsActive = false, IsToggle = true
            },
            new DemoDeviceCustomActionModel
            {
                Index = 7, Name = "Simple Action-08 (toggle)", IsActive = true, IsToggle = true
            },
        };

        /// <summary>
        /// Being a static field, it is created once when the class initializes and is shared by all
        /// callers.
        /// </summary>
        private static Random _rng = new Random();
    }
}
