/*
 * Checks that the app's data service keeps favorites, device configurations and preferences in its
 * database file and applies its update rules there. Each test writes through the shared singleton
 * service, then goes through ReopenAsync before reading, so the assertions see what was stored in
 * the file rather than what the open connection still holds. Every row uses a fresh Guid, so the
 * tests never depend on how many rows earlier runs left behind. The xUnit collection keeps these
 * tests from running in parallel, so one test can't close the connection while another is using
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TORMETO.Model.Database;
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Configurations;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using Xunit;

namespace TORMETO.Tests
{
    // The service is one per process with its file in MyDocuments: each test closes its connection
    // and initializes it again, so what is read back comes from the file. Fresh ids keep the rows
    // of earlier runs apart.
    [Collection("TormetoDatabase")]
    public class DatabaseTests
    {
        /// <summary>
        /// Closes the current connection, if there is one, and initializes the service again. The
        /// database file must exist in MyDocuments under DatabaseName. The same Instance is
        /// returned, so later calls through TormetoAsyncDataService.Instance use the reopened
        /// connection.
        /// </summary>
        private static async Task<TormetoAsyncDataService> ReopenAsync()
        {
            var service = TormetoAsyncDataService.Instance;
            // Early in a process the service may not have a connection yet, so there is nothing to
            // close.
            if (service.ConnectionAsync != null)
            {
                await service.ConnectionAsync.CloseAsync();
            }
            await service.InitializeAsync();
            Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), service.DatabaseName)));
            return service;
        }

        [Fact]
        public async Task FavoriteSurvivesReopeningAndOnlyItsFlagIsUpdated()
        {
            // DeviceSection combines two flags, so the round trip also checks that a combined
            // flags value comes back whole.
            var accessPoint = new OutOfRangeAccessPointModel { Id = Guid.NewGuid(), Name = "Hall", ConfigurationRevision = 7, Favorite = FavoriteEnum.Favorite, DeviceSection = DeviceSectionEnum.Lights | DeviceSectionEnum.Blinds };
            await (await ReopenAsync()).UpsertFavoriteAsync(accessPoint);

            var stored = (await (await ReopenAsync()).GetFavoriteEntityListAsync()).Single(f => f.Id == accessPoint.Id);
            Assert.Equal(("Hall", 7, FavoriteEnum.Favorite, DeviceSectionEnum.Lights | DeviceSectionEnum.Blinds), (stored.Name, stored.ConfigurationRevision, stored.Favorite, stored.DeviceSection));

            // Upserting a favorite that is already stored doesn't replace its name, so the stored
            // entry stays "Hall" after the rename.
            accessPoint.Name = "Kitchen";
            await TormetoAsyncDataService.Instance.UpsertFavoriteAsync(accessPoint);
            Assert.Equal("Hall", (await (await ReopenAsync()).GetFavoriteEntityListAsync()).Single(f => f.Id == accessPoint.Id).Name);

            // Once the flag is set to None and upserted, the favorite list no longer contains this
            // id.
            accessPoint.Favorite = FavoriteEnum.None;
            await TormetoAsyncDataService.Instance.UpsertFavoriteAsync(accessPoint);
            Assert.DoesNotContain((await (await ReopenAsync()).GetFavoriteEntityListAsync()), f => f.Id == accessPoint.Id);
        }

        /// <summary>
        /// Lists Blinds, Lights, Temperature and CustomActions in that order but leaves out Fan,
        /// even though a fan configuration is set; the test below shows that sections left out
        /// aren't stored. No group or action sets an Index, and Ceiling and Projector leave
        /// IsEnabled at its default.
        /// </summary>
        private static DeviceConfigurationModel CreateConfiguration(int revision, string name) => new DeviceConfigurationModel
        {
            Revision = revision,
            Name = name,
            OrderedDeviceSections = new List<DeviceSectionEnum> { DeviceSectionEnum.Blinds, DeviceSectionEnum.Lights, DeviceSectionEnum.Temperature, DeviceSectionEnum.CustomActions },
            TemperatureConfiguration = new TemperatureConfigurationModel { TemperatureUnit = TemperatureUnitEnum.Fahrenheit, MinimumSetpoint = 50, MaximumSetpoint = 90, SetpointStep = 0.5, DisplayPrecision = 0.1, HasAmbientTemperature = true, HasCO2 = true, IsTemperatureRelative = true },
            LightConfiguration = new LightConfigurationModel { ShouldDisplayGlobalLightControls = true, ControlScheme = GlobalControlSchemeEnum.RaiseLower },
            LightGroupConfigurations = new List<ILightGroupConfigurationModel>
            {
                new LightGroupConfigurationModel { IsEnabled = true, Name = "Desk", Configuration = LightConfigurationEnum.Dim, HasAuto = true },
                new LightGroupConfigurationModel { Name = "Ceiling", Configuration = LightConfigurationEnum.CCT, MinCCT = 2700, MaxCCT = 6500 },
            },
            FanConfiguration = new FanConfigurationModel { StepCount = 3, HasAuto = true },
            BlindConfiguration = new BlindConfigurationModel { BlindConfiguration = BlindConfigurationEnum.Venetian, ControlScheme = GlobalControlSchemeEnum.RaiseLower },
            BlindGroupConfigurations = new List<IBlindGroupConfigurationModel> { new BlindGroupConfigurationModel { IsEnabled = true, Name = "South", BlindConfiguration = BlindConfigurationEnum.Venetian, HasAuto = true } },
            CustomActionConfigurations = new List<ICustomActionConfigurationModel> { new CustomActionConfigurationModel { Name = "Projector" }, new CustomActionConfigurationModel { IsEnabled = true, Name = "Screen" } },
        };

        [Fact]
        public async Task DeviceConfigurationSurvivesReopeningInItsOrder()
        {
            var deviceId = Guid.NewGuid();
            await (await ReopenAsync()).UpsertDeviceConfigurationAsync(deviceId, CreateConfiguration(3, "Office"));

            // Reads from a newly opened connection, so every value asserted below must have come
            // from the file.
            var loaded = await (await ReopenAsync()).GetDeviceConfigurationModelForDeviceIdAsync(deviceId);

            Assert.Equal((3, "Office"), (loaded.Revision, loaded.Name));
            Assert.Equal(new[] { DeviceSectionEnum.Blinds, DeviceSectionEnum.Lights, DeviceSectionEnum.Temperature, DeviceSectionEnum.CustomActions }, loaded.OrderedDeviceSections);
            var t = loaded.TemperatureConfiguration;
            // HasHumidity is never set, so it comes back false while the other flags come back
            // true.
            Assert.Equal((TemperatureUnitEnum.Fahrenheit, 50d, 90d, 0.5, 0.1, true, false, true, true), (t.TemperatureUnit, t.MinimumSetpoint, t.MaximumSetpoint, t.SetpointStep, t.DisplayPrecision, t.HasAmbientTemperature, t.HasHumidity, t.HasCO2, t.IsTemperatureRelative));
            Assert.Equal((true, GlobalControlSchemeEnum.RaiseLower), (loaded.LightConfiguration.ShouldDisplayGlobalLightControls, loaded.LightConfiguration.ControlScheme));
            // Indexes come from list position: Desk is 0 and Ceiling is 1. Desk has no CCT bounds,
            // so both print as 0. Ceiling's IsEnabled and HasAuto were never set, so both are
            // False.
            Assert.Equal(new[] { "0 True Desk Dim True 0 0", "1 False Ceiling CCT False 2700 6500" },
                loaded.LightGroupConfigurations.Select(g => $"{g.Index} {g.IsEnabled} {g.Name} {g.Configuration} {g.HasAuto} {g.MinCCT} {g.MaxCCT}"));
            Assert.Equal((BlindConfigurationEnum.Venetian, GlobalControlSchemeEnum.RaiseLower), (loaded.BlindConfiguration.BlindConfiguration, loaded.BlindConfiguration.ControlScheme));
            Assert.Equal("0 True South Venetian True", loaded.BlindGroupConfigurations.Select(g => $"{g.Index} {g.IsEnabled} {g.Name} {g.BlindConfiguration} {g.HasAuto}").Single());
            // Projector never set IsEnabled, so it reads back False. Screen set it, so it reads
            // True.
            Assert.Equal(new[] { "0 False Projector", "1 True Screen" }, loaded.CustomActionConfigurations.Select(a => $"{a.Index} {a.IsEnabled} {a.Name}"));
            // The fan section is not listed, so its configuration is neither stored nor read back.
            Assert.Equal((0, false), (loaded.FanConfiguration.StepCount, loaded.FanConfiguration.HasAuto));
        }

        [Fact]
        public async Task DeviceConfigurationIsRewrittenOnlyForANewRevision()
        {
            var deviceId = Guid.NewGuid();
            var service = await ReopenAsync();
            await service.UpsertDeviceConfigurationAsync(deviceId, CreateConfiguration(1, "Before"));

            // Uses the same connection with no reopen. An upsert with the already stored revision
            // 1 is ignored, so the name stays "Before".
            await service.UpsertDeviceConfigurationAsync(deviceId, CreateConfiguration(1, "Same revision"));
            Assert.Equal("Before", (await service.GetDeviceConfigurationModelForDeviceIdAsync(deviceId)).Name);

            // Revision 2 lists only CustomActions. After it is stored, the light groups saved
            // under revision 1 are gone while both actions remain, so the new revision replaces
            // the earlier rows instead of merging with them.
            var newer = CreateConfiguration(2, "After");
            newer.OrderedDeviceSections = new List<DeviceSectionEnum> { DeviceSectionEnum.CustomActions };
            await service.UpsertDeviceConfigurationAsync(deviceId, newer);
            var loaded = await (await ReopenAsync()).GetDeviceConfigurationModelForDeviceIdAsync(deviceId);
            Assert.Equal("After", loaded.Name);
            Assert.Empty(loaded.LightGroupConfigurations);
            Assert.Equal(2, loaded.CustomActionConfigurations.Count);
        }

        [Fact]
        public async Task UnknownDeviceHasNoConfiguration()
        {
            var id = Guid.NewGuid();
            // Looking up an id that was never stored throws, and the exception carries the
            // requested id.
            var exception = await Assert.ThrowsAsync<NoDeviceConfigurationEntityException>(async () => await (await ReopenAsync()).GetDeviceConfigurationModelForDeviceIdAsync(id));
            Assert.Equal(id, exception.Id);
        }

        [Fact]
        public async Task PreferenceWithModificationsSurvivesReopening()
        {
            // Holds one modification of each kind. The absolute setpoint is given as a float and
            // the relative one as a double; both are read back as floats, and -1.5 converts
            // exactly.
            var preference = new PreferenceModel
            {
                Id = Guid.NewGuid(),
                Name = "Evening",
                Modifications = new List<IModificationModel>
                {
                    new LightsModificationModel(new IModificationItemModel[] { new LightIntensityModificationItemModel { Value = 40 } }),
                    new TemperatureModificationModel(new IModificationItemModel[] { new TemperatureAbsoluteSetpointModificationItemModel { Value = 21.5f }, new TemperatureRelativeSetpointModificationItemModel { Value = -1.5 } }),
                    new FanModificationModel(new IModificationItemModel[] { new FanSpeedModificationItemModel { Value = 67 } }),
                    new BlindsModificationModel(new IModificationItemModel[] { new BlindLevelModificationItemModel { Value = 30 }, new BlindRotationModificationItemModel { Value = -45 } }),
                }
            };
            await (await ReopenAsync()).UpsertPreferenceAsync(preference);

            var loaded = (await (await ReopenAsync()).GetPreferenceListAsync()).Single(p => p.Id == preference.Id);

            Assert.Equal("Evening", loaded.Name);
            // Stored values are read back through IntValue or FloatValue, whatever type they were
            // given in.
            Assert.Equal(40, loaded.Modifications.OfType<LightsModificationModel>().Single().Items.Cast<LightIntensityModificationItemModel>().Single().IntValue);
            var temperature = loaded.Modifications.OfType<TemperatureModificationModel>().Single().Items;
            Assert.Equal(21.5f, temperature.OfType<TemperatureAbsoluteSetpointModificationItemModel>().Single().FloatValue);
            Assert.Equal(-1.5f, temperature.OfType<TemperatureRelativeSetpointModificationItemModel>().Single().FloatValue);
            Assert.Equal(67, loaded.Modifications.OfType<FanModificationModel>().Single().Items.Cast<FanSpeedModificationItemModel>().Single().IntValue);
            var blinds = loaded.Modifications.OfType<BlindsModificationModel>().Single().Items;
            Assert.Equal(30, blinds.OfType<BlindLevelModificationItemModel>().Single().IntValue);
            Assert.Equal(-45, blinds.OfType<BlindRotationModificationItemModel>().Single().IntValue);
        }

        [Fact]
        public async Task UpdatedPreferenceKeepsOnlyItsCurrentModificationsAndDeleteRemovesIt()
        {
            var service = await ReopenAsync();
            var preference = new PreferenceModel { Id = Guid.NewGuid(), Name = "Morning" };
            // Calling Add on a freshly built PreferenceModel requires its Modifications list to
            // exist before anything is assigned.
            preference.Modifications.Add(new FanModificationModel(new IModificationItemModel[] { new FanSpeedModificationItemModel { Value = 10 } }));
            await service.UpsertPreferenceAsync(preference);

            preference.Name = "Dawn";
            // Swaps the fan modification for a lights modification. After the second upsert only
            // the lights one is left, so the modifications from the earlier upsert are not kept.
            preference.Modifications = new List<IModificationModel> { new LightsModificationModel(new IModificationItemModel[] { new LightIntensityModificationItemModel { Value = 5 } }) };
            await service.UpsertPreferenceAsync(preference);
            var loaded = await (await ReopenAsync()).GetPreferenceByIdAsync(preference.Id);
            Assert.Equal("Dawn", loaded.Name);
            Assert.IsType<LightsModificationModel>(Assert.Single(loaded.Modifications));

            // Deletes through the singleton, then reopens to confirm that the preference is gone
            // from the file as well.
            await TormetoAsyncDataService.Instance.DeletePreferenceAsync(preference.Id);
            Assert.DoesNotContain(await (await ReopenAsync()).GetPreferenceListAsync(), p => p.Id == preference.Id);
        }
    }
}
