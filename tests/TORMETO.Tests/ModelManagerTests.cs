/*
 * Runs ModelManager end to end on an Android test host. It covers the demo, the BLE model talking
 * to the MockBleAdapter's simulated panels, and the database. The static constructor registers a
 * factory so every ModelManager gets the one TestBleAdapter, which a test can power off. Each test
 * body runs on the main Looper through OnMainLooper and starts from NewModelManagerAsync. That
 * call initializes a ModelManager, waits until Studio is advertised and resets the favorites of
 * the three panels, so that the shared database state left by earlier tests does not leak in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Model;
using TORMETO.Model.Database;
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Services.BleAdapterFactory;
using TORMETO.Shared.Services.LaunchInfo;
using Xamarin.Forms;
using Android.OS;
using ZalviRen.Foundation.BluetoothLE;
using Xunit;

namespace TORMETO.Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other test
    /// collection, not only among its own tests.
    /// </summary>
    [CollectionDefinition(nameof(ModelManagerTests), DisableParallelization = true)]
    public class ModelManagerCollection
    {
    }

    // ModelManager through the parts it joins: the demo, the BLE model on the MockBleAdapter's simulated
    // panels, and the database. Each test takes a ModelManager of its own; they share the database file, the
    // demo's connected device and the main Looper with other tests, so they run alone.
    [Collection(nameof(ModelManagerTests))]
    public class ModelManagerTests
    {
        /// <summary>
        /// Fixed access point ids: the demo's Unified device and three simulated BLE panels. Studio
        /// is the one NewModelManagerAsync scans for.
        /// </summary>
        private static readonly Guid DemoUnified = Guid.Parse("00000000-0000-0000-0000-000000000001");
        private static readonly Guid Lobby = Guid.Parse("00000000-0000-0000-0000-D0C0DE000001");
        private static readonly Guid Office = Guid.Parse("00000000-0000-0000-0000-D0C0DE000002");
        private static readonly Guid Studio = Guid.Parse("00000000-0000-0000-0000-D0C0DE000003");
        /// <summary>
        /// One adapter for every ModelManager the factory serves, so a test can change the radio
        /// state that the connected ModelManager sees.
        /// </summary>
        private static readonly TestBleAdapter Adapter = new TestBleAdapter();

        /// <summary>
        /// Runs once before the first test here; Forms and the dependency service must be ready
        /// before any ModelManager is created.
        /// </summary>
        static ModelManagerTests()
        {
            Forms.Init(Android.App.Application.Context, null);
            DependencyService.RegisterSingleton<IBleAdapterFactory>(new TestBleAdapterFactory());
        }

        // ModelManager hands BLE callbacks to the main thread, as on the phone: a test runs on the main Looper.
        private static void OnMainLooper(Func<Task> test)
        {
            // Stays null until the posted callback runs, which is why the wait condition tests for
            // null.
            Task task = null;
            Looper.MainLooper.Post(() => task = test());
            // RunUntil pumps the Looper, so the test and the callbacks it posts make progress; the
            // assertion fails if the task has not finished within 60 seconds.
            Assert.True(Looper.MainLooper.RunUntil(() => task?.IsCompleted == true, TimeSpan.FromSeconds(60)));
            // Rethrows the test's own exception, if any, unwrapped instead of as an
            // AggregateException.
            task.GetAwaiter().GetResult();
        }

        private static async Task<ModelManager> NewModelManagerAsync(params Guid[] favorites)
        {
            // ModelManager's constructor is not public; the true argument lets Activator call it,
            // giving each test a fresh instance.
            var modelManager = (ModelManager)Activator.CreateInstance(typeof(ModelManager), true);
            await modelManager.InitializeAsync();
            // Waits up to 5000 for Studio to be advertised, so the simulated panels are known
            // before a test connects to them.
            Assert.True(await modelManager.ScanForSpecificAccessPointAsync(Studio, 5000));
            foreach (var id in new[] { Lobby, Office, Studio })
                await modelManager.SetFavoriteForAccessPointAsync(id, favorites.Contains(id) ? FavoriteEnum.Favorite : FavoriteEnum.None);
            return modelManager;
        }

        [Fact]
        public void DemoConnectAndSetLights() => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync();
            // Simulation mode must be on before connecting, or the demo id is not among the access
            // points to connect to.
            modelManager.IsSimulationMode = true;

            // A null DisconnectionReason on the result means the connection succeeded.
            Assert.Null((await modelManager.ConnectToDeviceAsync(DemoUnified, CancellationToken.None, null)).DisconnectionReason);
            await modelManager.SetConnectedDeviceGlobalLightIntensityAsync(30);

            Assert.Equal(30, modelManager.ConnectedDevice.GlobalLights.Intensity);
            await modelManager.DisconnectAsync();
        });

        [Fact]
        public void BleConnectAndSetLights() => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync();

            Assert.Null((await modelManager.ConnectToDeviceAsync(Lobby, CancellationToken.None, null)).DisconnectionReason);
            await modelManager.SetConnectedDeviceGlobalLightIntensityAsync(30);

            // Over BLE the new intensity arrives back from the panel asynchronously, so the test
            // polls up to 50 times, 100 ms apart, before asserting.
            for (int i = 0; i < 50 && modelManager.ConnectedDevice.GlobalLights.Intensity != 30; i++)
                await Task.Delay(100);
            Assert.Equal(30, modelManager.ConnectedDevice.GlobalLights.Intensity);
            await modelManager.DisconnectAsync();
        });

        [Fact]
        public void FavoriteSurvivesRestartOutOfRange() => OnMainLooper(async () =>
        {
            // Only writes Office as a favorite to the database; this ModelManager is not used
            // again.
            await NewModelManagerAsync(Office);

            var restarted = (ModelManager)Activator.CreateInstance(typeof(ModelManager), true);
            // The restarted manager is initialized but does not scan, so Office is known only from
            // the database.
            await restarted.InitializeAsync();

            // A saved favorite that is not advertised appears as an OutOfRangeAccessPointModel
            // keeping its Favorite value.
            var office = Assert.IsType<OutOfRangeAccessPointModel>(restarted.AccessPoints.Single(ap => ap.Id == Office));
            Assert.Equal(FavoriteEnum.Favorite, office.Favorite);
            // Clearing the favorite removes the out-of-range entry from the list, as nothing else
            // keeps it there.
            await restarted.SetFavoriteForAccessPointAsync(Office, FavoriteEnum.None);
            Assert.DoesNotContain(office, restarted.AccessPoints);
        });

        [Fact]
        public void PresetAddRenameApplyDelete() => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync();
            modelManager.IsSimulationMode = true;
            await modelManager.ConnectToDeviceAsync(DemoUnified, CancellationToken.None, null);
            var id = Guid.NewGuid();
            var changes = new List<Guid>();
            // Collects the id of each PreferenceChanged event to count which calls raise it.
            modelManager.PreferenceChanged += (s, e) => changes.Add(e.PreferenceId);

            await modelManager.AddPreferenceAsync(new PreferenceModel { Id = id, Name = "Evening" });
            await modelManager.UpsertPreferenceModificationAsync(id, new LightsModificationModel(new[] { new LightIntensityModificationItemModel { Value = 20 } }));
            await modelManager.UpdatePreferenceNameAsync(id, "Night");
            // Read back from the database before applying, so the name and modification count are
            // what the calls stored.
            var stored = (await TormetoAsyncDataService.Instance.GetPreferenceListAsync()).Single(p => p.Id == id);
            await modelManager.ApplyPreferenceToDeviceAsync(id);

            Assert.Equal(("Night", 1), (stored.Name, stored.Modifications.Count));
            // Two events for the upsert and the rename; adding the preference raises none.
            Assert.Equal(new[] { id, id }, changes);
            // Applying the stored preset to the connected demo device sets its lights to the
            // stored 20.
            Assert.Equal(20, modelManager.ConnectedDevice.GlobalLights.Intensity);
            await modelManager.DeletePreferenceAsync(id);
            Assert.DoesNotContain(await TormetoAsyncDataService.Instance.GetPreferenceListAsync(), p => p.Id == id);
            await modelManager.DisconnectAsync();
        });

        [Theory]
        [InlineData(AutoConnectionEnum.Disabled, false)]
        [InlineData(AutoConnectionEnum.FirstDeviceFound, true)]
        [InlineData(AutoConnectionEnum.SingleDeviceOnly, false)]
        public void AutoConnectionPicksAFavoriteByTheSetting(AutoConnectionEnum method, bool connects) => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync(Office, Studio);
            // The auto connection method is a persisted setting shared by every test, so it is
            // saved here and put back after the scan.
            var saved = PersistenceManager.Instance.PreferedAutoConnectionMethod;
            PersistenceManager.Instance.PreferedAutoConnectionMethod = method;

            var id = await modelManager.StartAccessPointScanForAutoConnectionAsync(null);
            modelManager.StopAccessPointScan();
            PersistenceManager.Instance.PreferedAutoConnectionMethod = saved;

            // Office and Studio are both favorites. Only FirstDeviceFound returns one of them;
            // with two favorites in range SingleDeviceOnly returns null, as does Disabled.
            Assert.Equal(connects, id == Office || id == Studio);
            Assert.Equal(connects, id != null);
        });

        [Fact]
        public void DeepLinkMatchingTwoDevicesThrowsDuplicate() => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync();

            // A deep link with only a minimum signal strength of -70 matches more than one
            // simulated panel, which the scan reports as a duplicate.
            await Assert.ThrowsAsync<DeepLinkDuplicateDeviceFoundException>(() => modelManager.StartAccessPointScanForAutoConnectionAsync(new LaunchInfo { MinRssi = -70 }));
            modelManager.StopAccessPointScan();
        });

        [Fact]
        public void DeepLinkToAnAbsentNameThrowsNotFound() => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync();

            // No advertised device has this name, so the scan ends with a not found exception.
            await Assert.ThrowsAsync<DeepLinkDeviceNotFoundException>(() => modelManager.StartAccessPointScanForAutoConnectionAsync(new LaunchInfo { DeviceName = "Nowhere" }));
            // Stops the scan whether or not the assertion passed, since the next test scans again.
            modelManager.StopAccessPointScan();
        });

        [Fact]
        public void OnlyALostLinkIsReportedAsUnexpected() => OnMainLooper(async () =>
        {
            var modelManager = await NewModelManagerAsync();
            var reasons = new List<DisconnectionReasonEnum>();
            modelManager.ConnectedDeviceUnexpectedlyDisconnected += (s, e) => reasons.Add(e.DisconnectionReason);

            // A connection closed by DisconnectAsync is expected and must not raise the event.
            await modelManager.ConnectToDeviceAsync(Lobby, CancellationToken.None, null);
            await modelManager.DisconnectAsync();
            await modelManager.ConnectToDeviceAsync(Lobby, CancellationToken.None, null);
            // Powering the radio off drops the second connection; the delay lets ModelManager
            // handle the state change before power returns.
            Adapter.SetState(BleAdapterState.PoweredOff);
            await Task.Delay(100);
            Adapter.SetState(BleAdapterState.PoweredOn);

            // Exactly one event, for the radio loss, and ModelManager does not reconnect once
            // power is back.
            Assert.Equal(new[] { DisconnectionReasonEnum.BluetoothNotAvaliable }, reasons);
            Assert.False(modelManager.IsConnected);
        });

        private class TestBleAdapterFactory : IBleAdapterFactory
        {
            /// <summary>
            /// Always the shared static adapter, whichever ModelManager asks.
            /// </summary>
            public IBleAdapter GetBleAdapter() => Adapter;
        }

        // The MockBleAdapter's radio, which the test can switch off.
        private class TestBleAdapter : IBleAdapter
        {
            /// <summary>
            /// Scanning and advertisements are passed through to the mock's simulated panels, while
            /// the power state is kept here.
            /// </summary>
            private readonly MockBleAdapter _radio = new MockBleAdapter();

            public BleAdapterState State { get; private set; } = BleAdapterState.PoweredOn;
            public event EventHandler<BleAdapterState> StateChanged;
            public event EventHandler<BleScanResultEventArgs> DeviceAdvertised
            {
                add => _radio.DeviceAdvertised += value;
                remove => _radio.DeviceAdvertised -= value;
            }

            public void StartScan(Guid[] serviceUuids) => _radio.StartScan(serviceUuids);
            public void StopScan() => _radio.StopScan();

            /// <summary>
            /// Assigns State before raising the event, so handlers that read State see the new
            /// value.
            /// </summary>
            public void SetState(BleAdapterState state) => StateChanged?.Invoke(this, State = state);
        }
    }
}
