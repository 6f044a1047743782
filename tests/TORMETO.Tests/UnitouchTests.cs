/*
 * Exercises the Unitouch BLE model against MockBleAdapter's simulated panels. A panel is found by
 * the complete local name in its advertisement, turned into an access point by
 * UnitouchAccessPointFactory, and then connected as a device. The tests check what the
 * configuration read puts into the section and group models, and what the live-data polling adds
 * after that. The helpers chain ScanAsync, AccessPointAsync and ConnectAsync, and each device they
 * connect is recorded in _devices so that Dispose disconnects it. Writes are checked with
 * WaitUntil, because a change only shows after a later poll reads it back. The last tests wrap the
 * link so it can be lost on demand, and feed raw payloads to the configuration parsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Ble.Unitouch.Models;
using TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using Xunit;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Tests
{
    // Each scan makes a new MockBleAdapter, so every test talks to panels in their initial state.
    public class UnitouchTests : IDisposable
    {
        /// <summary>
        /// Shorthand for the cancellation token passed to every setter and toggle call below.
        /// </summary>
        private static readonly CancellationToken None = CancellationToken.None;
        /// <summary>
        /// The devices that Dispose disconnects. xUnit makes a new instance of the class for each
        /// test, so the list only holds the devices of the test being run.
        /// </summary>
        private readonly List<IDeviceModel> _devices = new List<IDeviceModel>();

        /// <summary>
        /// Runs after each test and blocks on each device's disconnect in turn, so a test's
        /// connections are closed before the next test starts.
        /// </summary>
        public void Dispose() => _devices.ForEach(d => d.DisconnectAsync().Wait());

        /// <summary>
        /// Completes with the first advertisement whose complete local name equals name. There is
        /// no timeout, so it waits until such an advertisement arrives.
        /// </summary>
        private static async Task<BleScanResultEventArgs> ScanAsync(string name)
        {
            var adapter = new MockBleAdapter();
            // RunContinuationsAsynchronously stops the code awaiting found.Task from running
            // inside the DeviceAdvertised handler at the moment TrySetResult is called.
            var found = new TaskCompletionSource<BleScanResultEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            adapter.DeviceAdvertised += (s, e) =>
            {
                // Single throws if an advertisement has no complete local name or has more than
                // one. TrySetResult ignores matches that arrive after the first, so repeated
                // advertisements do no harm.
                if (Encoding.UTF8.GetString(e.Values.Single(v => v.Type == AdvertisingDataType.CompleteLocalName).Data) == name)
                    found.TrySetResult(e);
            };
            // The scan is filtered by the same service UUIDs that the factory works with.
            adapter.StartScan(new UnitouchAccessPointFactory().ServiceUuids);
            var result = await found.Task;
            // The scan is stopped once a match is found. The result keeps the device, RSSI and
            // advertisement values that the factory needs.
            adapter.StopScan();
            return result;
        }

        private static async Task<IAccessPointModel> AccessPointAsync(string name)
        {
            var scan = await ScanAsync(name);
            // Builds the access point from the device, RSSI and advertisement values of the
            // matching scan result.
            return new UnitouchAccessPointFactory().CreateAccessPoint(scan.Device, scan.Rssi, scan.Values);
        }

        /// <summary>
        /// The device is recorded before it connects, so Dispose still disconnects it if
        /// ConnectAsync throws. linkLost is handed on as the callback for a connection lost without
        /// the user asking.
        /// </summary>
        private async Task<IDeviceModel> ConnectAsync(IDeviceModel device, Action<DisconnectionReasonEnum> linkLost = null)
        {
            _devices.Add(device);
            await device.ConnectAsync(linkLost);
            return device;
        }

        /// <summary>
        /// Does the scan, the access point, the device and the connection in one step, for tests
        /// that only need a connected panel.
        /// </summary>
        private async Task<IDeviceModel> ConnectAsync(string name) => await ConnectAsync((await AccessPointAsync(name)).CreateDeviceFromAccessPoint());

        // The live data is polled about once a second.
        private static async Task WaitUntil(Func<bool> condition)
        {
            // Checks every 100 ms for at most 50 rounds, about five seconds, which spans several
            // polls. The final Assert turns a timeout into a failure.
            for (int i = 0; i < 50 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition());
        }

        [Fact]
        public async Task FactoryAcceptsASimulatedPanelAndRejectsAWeakOrForeignOne()
        {
            // An RSSI of -85 is accepted and -86 is rejected, so the signal cut-off lies between
            // them. Each With variant is rejected even at a strong -52.
            var factory = new UnitouchAccessPointFactory();
            var scan = await ScanAsync("Unitouch Lobby");
            var ap = (UnitouchAccessPointModel)factory.CreateAccessPoint(scan.Device, scan.Rssi, scan.Values);
            // Local function that copies the scan's values and appends one extra entry. Each
            // rejection case then differs from the accepted advertisement in that one entry only.
            IList<BleAdvertisementValue> With(AdvertisingDataType type, params byte[] data) => scan.Values.Append(new BleAdvertisementValue(type, data)).ToList();

            Assert.True(factory.ShouldCreateAccessPoint(scan.Values, -85));
            // The id comes from the scanned device. The name, the configuration revision and the
            // section set come from the advertisement.
            Assert.Equal((scan.Device.Id, "Unitouch Lobby", 3, (DeviceSectionEnum)63), (ap.Id, ap.Name, ap.ConfigurationRevision, ap.DeviceSection));
            // This simulated panel is given the V2 UUID provider.
            Assert.IsType<UnitouchV2UuidProvider>(ap.UuidProvider);
            Assert.False(factory.ShouldCreateAccessPoint(scan.Values, -86));
            Assert.False(factory.ShouldCreateAccessPoint(With(AdvertisingDataType.CompleteList128BitServices, new byte[16]), -52));
            Assert.False(factory.ShouldCreateAccessPoint(With(AdvertisingDataType.CompleteList128BitServices, 1, 2, 3), -52));
            Assert.False(factory.ShouldCreateAccessPoint(With(AdvertisingDataType.ManufacturerSpecificData, 0xFF, 0xFF, 0x0C, 0x01), -52));
        }

        [Fact]
        public async Task ConnectingReadsTheConfigurationIntoTheSectionsAndGroupsAndPollsTheLiveData()
        {
            var ap = await AccessPointAsync("Unitouch Lobby");
            var lobby = ap.CreateDeviceFromAccessPoint();
            // The device is added by hand because this test needs the configuration that
            // ConnectAsync returns, and the helper only returns the device.
            _devices.Add(lobby);
            var configuration = await lobby.ConnectAsync();

            Assert.Equal((3, "Unitouch Lobby"), (configuration.Revision, configuration.Name));
            // OrderedDeviceSections has to yield exactly this sequence, not just the same members.
            Assert.Equal(new[] { DeviceSectionEnum.Lights, DeviceSectionEnum.Temperature, DeviceSectionEnum.Fan, DeviceSectionEnum.Blinds, DeviceSectionEnum.Scenes, DeviceSectionEnum.CustomActions }, lobby.OrderedDeviceSections);
            Assert.Equal(new[] { (0, "Downlights", LightConfigurationEnum.Dim, 0), (1, "Cove", LightConfigurationEnum.CCT, 6500) },
                lobby.LightGroups.Select(g => (g.Index, g.Name, g.LightConfiguration, g.MaxCCT)));
            Assert.Equal((16.0, 30.0, TemperatureSetpointModeEnum.Absolute, true), (lobby.Temperature.MinimumSetpoint, lobby.Temperature.MaximumSetpoint, lobby.Temperature.SetpointMode, lobby.Temperature.HasAmbientTemperature));
            Assert.Equal((FanModeEnum.Auto, AutoModeEnum.Off), (lobby.Fan.Mode, lobby.Fan.Auto));
            Assert.Equal(BlindConfigurationEnum.None, lobby.GlobalBlinds.BlindConfiguration);
            Assert.Equal(new[] { "Shades" }, lobby.BlindGroups.Select(g => g.Name));
            Assert.Equal(new[] { "Night mode", "Away" }, lobby.CustomActions.Select(a => a.Name));
            Assert.Equal(3, lobby.Scenes.Count());
            // These values come from polling, not from the configuration read, so the test waits
            // for them instead of asserting them at once.
            await WaitUntil(() => lobby.EcoVue == EcoVueEnum.Level_1 && lobby.Temperature.Temperature == 21.5 && lobby.Scenes.First().IsActive && lobby.LightGroups.Last().Intensity == 4600);

            // A relative, analog panel without actions.
            var office = await ConnectAsync("Unitouch Office");
            Assert.Equal((FanModeEnum.Analog, TemperatureSetpointModeEnum.Relative, TemperatureUnitEnum.Fahrenheit), (office.Fan.Mode, office.Temperature.SetpointMode, office.Temperature.TemperatureUnit));
            // A panel without custom actions leaves CustomActions null, not an empty list.
            Assert.Null(office.CustomActions);

            // A configuration cached for the revision is used as it is, without reading it again.
            configuration.LightGroupConfigurations.RemoveAt(1);
            // The second light group is removed first so the reused configuration can be
            // recognised: a fresh read of the panel would bring Cove back.
            var cached = ap.CreateDeviceFromAccessPoint(configuration);
            _devices.Add(cached);
            // Assert.Same checks that the configuration instance passed in is the one returned, so
            // the panel's configuration was not read again.
            Assert.Same(configuration, await cached.ConnectAsync());
            Assert.Equal(new[] { "Downlights" }, cached.LightGroups.Select(g => g.Name));
        }

        [Fact]
        public async Task WritesReachThePanelAndTheModelShowsThemAfterTheNextPoll()
        {
            var lobby = await ConnectAsync("Unitouch Lobby");
            // Two panels are connected at once, so the studio's blind write is checked alongside
            // the lobby's writes.
            var studio = await ConnectAsync("Unitouch Studio");

            await lobby.LightGroups.First().SetIntensityAsync(80, None);
            await lobby.Fan.SetFanSpeedAsync(2, None);
            await lobby.Temperature.SetSetpointAsync(23.5, None);
            // Activating the last custom action should leave the first one inactive, as the wait
            // below checks.
            await lobby.CustomActions.Last().SetActiveAsync(true, None);
            await studio.BlindGroups.First().SetRotationAsync(45, None);

            // All writes are checked in one wait, since none of them shows in the model until a
            // poll has read it back.
            await WaitUntil(() => lobby.LightGroups.First().Intensity == 80 && lobby.Fan.Speed == 2 && lobby.Temperature.Setpoint == 23.5
                && lobby.CustomActions.Last().IsActive && !lobby.CustomActions.First().IsActive && studio.BlindGroups.First().Rotation == 45);
        }

        [Fact]
        public async Task ToggleActivatesOneSceneAloneAndTogglingTheActiveSceneClearsAll()
        {
            var lobby = await ConnectAsync("Unitouch Lobby");
            var scenes = lobby.Scenes.ToList();
            // The lobby panel starts with its first scene active.
            await WaitUntil(() => scenes[0].IsActive);

            // Toggling an inactive scene activates it and clears the scene that was active before.
            await scenes[1].ToggleSceneAsync(None);
            await WaitUntil(() => scenes[1].IsActive && !scenes[0].IsActive);
            // Toggling the scene that is now active leaves no scene active.
            await scenes[1].ToggleSceneAsync(None);
            await WaitUntil(() => !scenes.Any(s => s.IsActive));
        }

        [Fact]
        public async Task PreferenceAppliesTheSetpointOfTheDevicesModeInItsUnitAndFanPercentAsSteps()
        {
            var lobby = await ConnectAsync("Unitouch Lobby");
            var preference = new PreferenceModel
            {
                Modifications =
                {
                    new LightsModificationModel(new IModificationItemModel[] { new LightIntensityModificationItemModel { Value = 30 } }),
                    new TemperatureModificationModel(new IModificationItemModel[] { new TemperatureAbsoluteSetpointModificationItemModel { Value = 20.0 }, new TemperatureRelativeSetpointModificationItemModel { Value = 2.0 } }),
                    new FanModificationModel(new IModificationItemModel[] { new FanSpeedModificationItemModel { Value = 50 } })
                }
            };

            // The lobby uses absolute setpoints, so of the two temperature items only the absolute
            // 20.0 should apply and the relative +2.0 should not.
            await lobby.ApplyPreferenceAsync(preference);

            // A setpoint of 20 shows that the absolute item won. The 50 % fan value arrives as
            // speed step 2, and the 30 % light intensity arrives unchanged.
            await WaitUntil(() => lobby.GlobalLights.Intensity == 30 && lobby.Temperature.Setpoint == 20 && lobby.Fan.Speed == 2);
        }

        [Fact]
        public async Task ALostLinkIsReportedButTheUsersDisconnectIsNot()
        {
            // Wraps the scanned device so the test holds the connection and can raise a loss
            // itself.
            var link = new LinkDevice((await ScanAsync("Unitouch Lobby")).Device);
            var reasons = new List<DisconnectionReasonEnum>();
            // Built directly, around the wrapping device, instead of through the factory.
            var device = new UnitouchDeviceModel(link, "Lobby", 3, DeviceSectionEnum.Temperature, -52, new UnitouchV2UuidProvider());

            await ConnectAsync(device, reasons.Add);
            // A loss while connected has to reach the callback.
            link.Connection.Lose();
            // Reconnecting gives LinkDevice a new LinkConnection, so the next Lose acts on that
            // new connection.
            await device.ConnectAsync(reasons.Add);
            await device.DisconnectAsync();
            // This loss comes after the user's own disconnect and must not be reported. That is
            // why exactly one Unforeseen entry is expected.
            link.Connection.Lose();

            Assert.Equal(new[] { DisconnectionReasonEnum.Unforeseen }, reasons);
        }

        [Fact]
        public void ParsersKeepWhatWasReadBeforeABadFieldButAMalformedActionListThrows()
        {
            // Group index 1 "A" enabled; group index 2 with a zero name length; a group longer than the payload.
            var lights = new LightConfigurationParser().Parse(new byte[] { 0x78, 0x14, 0x08, 0x07, 0x05, 0x02, 0x0A, 0x02, 0x41, 0x00, 0x27, 0x08, 0x05, 0x05, 0x04, 0x0A, 0x00, 0x27, 0x08, 0x09, 0x05, 0x04 });
            // The group read before the bad field is kept. The zero-length name gives a null
            // DisplayName and a disabled group, and the group that runs past the payload is not
            // added.
            Assert.Equal(new[] { (1, "A", true), (2, null, false) }, lights.Select(g => (g.Index, g.DisplayName, g.Enabled)));
            // This blind payload gives an empty list instead of an exception.
            Assert.Empty(new BlindConfigurationParser().Parse(new byte[] { 0x78, 0x01, 0x00, 0x08 }));
            // Unit Fahrenheit, minimum 16, then a maximum cut short.
            var global = new GlobalConfigurationParser().Parse(new byte[] { 0x0D, 0x02, 0x16, 0x00, 0x00, 0x80, 0x41, 0x1E, 0x00, 0x00 });
            // Fields read before the cut are kept. The maximum that was cut short stays at its
            // default of 0.
            Assert.Equal((TemperatureUnitEnum.Fahrenheit, 16f, 0f), (global.TemperatureUnit, global.TemperatureMinimumSetpoint, global.TemperatureMaximumSetpoint));
            // The action parser is the exception to this: a malformed action list throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ActionConfigurationParser().Parse(new byte[] { 0x88, 0x01, 0x05, 0x08, 0x09, 0x05, 0x02 }));
        }

        // Hands on to a simulated panel, with a link that the test can lose.
        private class LinkDevice : BleDeviceBase
        {
            /// <summary>
            /// The simulated panel that every connect is passed on to.
            /// </summary>
            private readonly BleDeviceBase _device;

            public LinkDevice(BleDeviceBase device)
            {
                _device = device;
                // Copies the wrapped device's Id so the model sees the same panel.
                Id = device.Id;
            }

            /// <summary>
            /// Replaced on each connect, so it refers to the latest connection.
            /// </summary>
            public LinkConnection Connection { get; private set; }

            public override async Task<BleConnection> ConnectAsync(IEnumerable<BleServiceDefinition> services, CancellationToken ct) =>
                Connection = new LinkConnection(await _device.ConnectAsync(services, ct));
        }

        /// <summary>
        /// Passes every call on to the real connection. Lose adds a way to raise a disconnection
        /// without the panel dropping the link.
        /// </summary>
        private class LinkConnection : BleConnection
        {
            private readonly BleConnection _connection;

            public LinkConnection(BleConnection connection) => _connection = connection;

            /// <summary>
            /// Calls the base OnDisconnected without closing the wrapped connection.
            /// </summary>
            public void Lose() => OnDisconnected();

            public override BleCharacteristicBase GetCharacteristic(Guid characteristicUuid) => _connection.GetCharacteristic(characteristicUuid);
            public override Task<int> GetConnectedRSSI() => _connection.GetConnectedRSSI();
            /// <summary>
            /// A disconnect goes to the real connection underneath.
            /// </summary>
            public override Task DisconnectAsync() => _connection.DisconnectAsync();
        }
    }
}
