/*
 * Drives the app's view models on ModelManager.Instance in simulation mode, and checks what they
 * show and what reaches the demo devices. The static constructor initializes Xamarin.Forms for
 * Android and registers Services for localization, image themes, navigation and the BLE adapter.
 * Each test runs through OnMainLooper, which posts its async body to the main Looper and pumps
 * that Looper until the body finishes. Most tests first await the shared Initialized task, and
 * tests that need a device connect to one of three demo ids through ConnectAsync. Tests that
 * change persisted settings, favorites or preferences put them back or delete them before they
 * return.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using TORMETO.Model;
using TORMETO.Model.Demo;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Services.BleAdapterFactory;
using TORMETO.Shared.Services.ImageTheme;
using TORMETO.Shared.Services.Localization;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Navigation;
using TORMETO.ViewModel.Preferences;
using TORMETO.ViewModel.Sections.Blinds.Devices.Groups;
using TORMETO.ViewModel.Sections.Fan.Devices;
using TORMETO.ViewModel.Sections.Fan.Preferences;
using TORMETO.ViewModel.Sections.Lights.Devices.Groups;
using TORMETO.ViewModel.Sections.Temperature.Devices.Relative;
using Xamarin.Forms;
using Xunit;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Tests
{
    [CollectionDefinition(nameof(ViewModelTests), DisableParallelization = true)]
    public class ViewModelCollection
    {
    }

    // The view models on ModelManager.Instance in simulation mode, as the app joins them; they share the demo
    // device, the database file and the main Looper with other tests, so they run alone.
    [Collection(nameof(ViewModelTests))]
    public class ViewModelTests
    {
        /// <summary>
        /// The ids of the three demo access points. They are parsed with Guid.Parse wherever a test
        /// connects to a demo device or marks one as a favorite.
        /// </summary>
        private const string Unified = "00000000-0000-0000-0000-000000000001", NLight = "00000000-0000-0000-0000-000000000002", Hvac = "00000000-0000-0000-0000-000000000003";
        /// <summary>
        /// Lazy, so ModelManager is initialized only once, by whichever test reads Value first, and
        /// every later test awaits the same task.
        /// </summary>
        private static readonly Lazy<Task> Initialized;

        static ViewModelTests()
        {
            Forms.Init(Android.App.Application.Context, null);
            // Keeps an adapter factory that is already registered, and only registers this class's
            // factory when none is registered.
            if (DependencyService.Get<IBleAdapterFactory>() == null)
                DependencyService.RegisterSingleton<IBleAdapterFactory>(new Services());
            DependencyService.RegisterSingleton<ILocalizationService>(new Services());
            DependencyService.RegisterSingleton<IImageThemeService>(new Services());
            DependencyService.RegisterSingleton<IViewModelNavigationService>(new Services());
            // Only creates the Lazy. InitializeAsync starts when a test first reads Value on the
            // main Looper.
            Initialized = new Lazy<Task>(() => ModelManager.Instance.InitializeAsync());
        }

        /// <summary>
        /// Posts the test body to the main Looper and pumps the Looper for up to 60 s until the
        /// task completes. GetResult then rethrows the test's own exception instead of leaving it
        /// on the task.
        /// </summary>
        private static void OnMainLooper(Func<Task> test)
        {
            Task task = null;
            Looper.MainLooper.Post(() => task = test());
            // task stays null until the posted callback has run, which is why the check uses ?.
            Assert.True(Looper.MainLooper.RunUntil(() => task?.IsCompleted == true, TimeSpan.FromSeconds(60)));
            task.GetAwaiter().GetResult();
        }

        private static async Task ConnectAsync(string id)
        {
            await Initialized.Value;
            // Simulation mode is switched on before connecting, so the id is looked up among the
            // demo devices. A null DisconnectionReason is taken to mean the connection succeeded.
            ModelManager.Instance.IsSimulationMode = true;
            Assert.Null((await ModelManager.Instance.ConnectToDeviceAsync(Guid.Parse(id), CancellationToken.None, null)).DisconnectionReason);
        }

        /// <summary>
        /// Checks every 100 ms, up to 50 times, then asserts the condition, so a condition that
        /// never holds fails after about five seconds.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition());
        }

        /// <summary>
        /// Each row sets favorites-only, a device cap and an RSSI floor. shown lists the in-range
        /// names expected, in order, while the filters are on. HVAC is the only favorite during
        /// this test.
        /// </summary>
        [Theory]
        [InlineData(false, 1, -120, "HVAC Sim,Unified Sim")]
        [InlineData(false, 0, -70, "Unified Sim,HVAC Sim")]
        [InlineData(true, 0, -120, "HVAC Sim")]
        public void DeviceListFiltersPutsFavoritesFirstAndShowsAllWithFiltersOff(bool favoritesOnly, int maxDevices, int minRssi, string shown) => OnMainLooper(async () =>
        {
            await Initialized.Value;
            ModelManager.Instance.IsSimulationMode = true;
            var demo = ModelManager.Instance.AccessPoints.Cast<DemoAccessPointModel>().ToList();
            (demo[0].RSSI, demo[1].RSSI, demo[2].RSSI) = (-50, -90, -95);
            var hvac = new AccessPointListInRangeItemViewModel(Guid.Parse(Hvac));
            // Marks HVAC as a favorite. The second Execute at the end toggles it back.
            hvac.ToggleFavoriteCommand.Execute(null);
            // The persisted filter switch is saved here so it can be restored after FiltersActive
            // is set on the list.
            var filtersActive = PersistenceManager.Instance.ListFiltersActive;

            var list = new AccessPointListViewModel { IsFilteringFavorite = favoritesOnly, MaxDevicesShown = maxDevices, MinRssiShown = minRssi, FiltersActive = true };

            // Only in-range items are compared, because the list can also hold items of other
            // types.
            Assert.Equal(shown, string.Join(",", list.AccessPoints.OfType<AccessPointListInRangeItemViewModel>().Select(ap => ap.Name)));
            list.FiltersActive = false;
            // With filters off, all three demo access points are listed whatever the favorite, cap
            // and RSSI settings are.
            Assert.Equal(3, list.AccessPoints.OfType<AccessPointListInRangeItemViewModel>().Count());
            PersistenceManager.Instance.ListFiltersActive = filtersActive;
            hvac.ToggleFavoriteCommand.Execute(null);
            demo.ForEach(ap => ap.RSSI = 0);
        });

        [Fact]
        public void FilterSummaryIsRaisedAfterTheListIsRebuilt() => OnMainLooper(async () =>
        {
            await Initialized.Value;
            ModelManager.Instance.IsSimulationMode = true;
            var filtersActive = PersistenceManager.Instance.ListFiltersActive;
            var list = new AccessPointListViewModel { IsBusy = false, FiltersActive = true };
            string shown = null;
            // Captures FilterSummary at the moment its change is raised, so the check sees the
            // value that was sent out, not a value computed later.
            list.PropertyChanged += (sender, e) => shown = e.PropertyName == nameof(list.FilterSummary) ? list.FilterSummary : shown;

            list.IsFilteringFavorite = true;

            // With favorites-only on and no favorite set, none of the three is shown. The summary
            // raised must already read 0 / 3, which only holds if it is raised after the list is
            // rebuilt.
            Assert.Contains("0 / 3", shown);
            PersistenceManager.Instance.ListFiltersActive = filtersActive;
        });

        /// <summary>
        /// # becomes a fresh suffix, so the names never collide with preferences from other runs. "
        /// Taken# " has to be trimmed to match taken, and a preference keeping its own name counts
        /// as valid.
        /// </summary>
        [Theory]
        [InlineData(" ", ValidationEnum.Empty)]
        [InlineData(" Taken# ", ValidationEnum.Duplicate)]
        [InlineData("Own#", ValidationEnum.Valid)]
        public void PresetNameMustBeFilledAndUnique(string name, ValidationEnum validation) => OnMainLooper(async () =>
        {
            await Initialized.Value;
            var suffix = Guid.NewGuid().ToString();
            var own = new PreferenceModel { Id = Guid.NewGuid(), Name = "Own" + suffix };
            var taken = new PreferenceModel { Id = Guid.NewGuid(), Name = "Taken" + suffix };
            await ModelManager.Instance.AddPreferenceAsync(own);
            await ModelManager.Instance.AddPreferenceAsync(taken);

            // The suffix replaces # before Name is set, so the validation runs on the final name.
            var nameChange = new PreferenceNameChangeViewModel(own.Id, false) { Name = name.Replace("#", suffix) };

            Assert.Equal(validation, nameChange.Validation);
            // Both preferences are deleted so the shared database stays as it was.
            await ModelManager.Instance.DeletePreferenceAsync(own.Id);
            await ModelManager.Instance.DeletePreferenceAsync(taken.Id);
        });

        [Fact]
        public void PresetShowsItsSetpointsInTheChosenUnitAndItsFanRunning() => OnMainLooper(async () =>
        {
            await Initialized.Value;
            var unit = PersistenceManager.Instance.PreferedTemperatureUnit;
            // The unit is saved and set to Fahrenheit, then restored at the end.
            PersistenceManager.Instance.PreferedTemperatureUnit = TemperatureUnitEnum.Fahrenheit;
            var preset = new PreferenceModel { Id = Guid.NewGuid(), Name = "Shown" + Guid.NewGuid() };
            preset.Modifications.Add(new TemperatureModificationModel(new IModificationItemModel[] { new TemperatureAbsoluteSetpointModificationItemModel { Value = 23.0 }, new TemperatureRelativeSetpointModificationItemModel { Value = -5.0 / 6 } }));
            preset.Modifications.Add(new FanModificationModel(new IModificationItemModel[] { new FanSpeedModificationItemModel { Value = 67 } }));
            await ModelManager.Instance.AddPreferenceAsync(preset);

            var shown = new PreferenceListViewModel().Preferences.Single(p => p.Id == preset.Id).PreferenceModifications;
            // Shown in Fahrenheit, 23.0 °C is 73.4 °F and is shown as 73.5. The relative -5/6 °C
            // times 1.8 is -1.5 °F. The fan percentage 67 is shown unchanged.
            Assert.Equal(new[] { "73.5", "-1.5", "67" }, shown.Select(m => m.StringValue));
            var fan = new PreferenceFanAnalogSectionViewModel(preset.Id);
            var raised = new System.Collections.Generic.List<string>();
            fan.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // OnAppearing has to raise LiveSpeedGreaterThanZero, not just set it, so the list of
            // raised names is checked as well as the value.
            fan.OnAppearing();
            Assert.True(fan.LiveSpeedGreaterThanZero);
            Assert.Contains(nameof(fan.LiveSpeedGreaterThanZero), raised);

            PersistenceManager.Instance.PreferedTemperatureUnit = unit;
            await ModelManager.Instance.DeletePreferenceAsync(preset.Id);
        });

        [Fact]
        public void RelativeSetpointSnapsToTheStepOfTheShownUnit() => OnMainLooper(async () =>
        {
            // The HVAC demo is in Fahrenheit with a relative setpoint and a 0.5 step; it is shown in Celsius.
            await ConnectAsync(Hvac);
            var unit = PersistenceManager.Instance.PreferedTemperatureUnit;
            // The unit is saved and set to Celsius, then restored at the end.
            PersistenceManager.Instance.PreferedTemperatureUnit = TemperatureUnitEnum.Celsius;
            var temperature = new DeviceRelativeTemperatureAmbientSectionViewModel();
            temperature.OnAppearing();

            // +2.3 °F is +1.28 °C, snapped to +1.5 °C, which is +2.7 °F.
            temperature.SetpointChangedCommand.Execute(2.3);

            // The expected text is formatted with the same pattern and culture as the displayed
            // one.
            await WaitFor(() => temperature.DisplayedSetpointString == 1.5.ToString("+0.0"));
            // 1.5 °C times 1.8 gives 2.7 °F. Six decimal places allow for rounding in the
            // conversion.
            Assert.Equal(2.7, ModelManager.Instance.ConnectedDevice.Temperature.Setpoint, 6);
            PersistenceManager.Instance.PreferedTemperatureUnit = unit;
        });

        [Fact]
        public void FanStepShowsTheRoundedStepAndReachesTheDevice() => OnMainLooper(async () =>
        {
            await ConnectAsync(Unified);
            var fan = new DeviceFanStepViewModel();
            fan.OnAppearing();

            // ChangingFanSpeedCommand only updates what is shown: 2.5 is taken as step 2, shown as
            // 66 % and two dashes.
            fan.ChangingFanSpeedCommand.Execute(2.5);
            Assert.Equal((66.0, 2), (fan.LiveSpeedPercentage, fan.LiveDashesVisible));

            // ChangeFanSpeedCommand is the command that sends the step to the device.
            fan.ChangeFanSpeedCommand.Execute(1.0);
            await WaitFor(() => ModelManager.Instance.ConnectedDevice.Fan.Speed == 1);
        });

        [Fact]
        public void AnalogFanShowsItRunsAtTheDevicesSpeed() => OnMainLooper(async () =>
        {
            await ConnectAsync(Hvac);
            var fan = new DeviceFanAnalogViewModel();
            var raised = new System.Collections.Generic.List<string>();
            fan.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            // The fan is checked after OnAppearing, which has to both set the flag and raise its
            // change.
            fan.OnAppearing();

            Assert.True(fan.LiveSpeedGreaterThanZero);
            Assert.Contains(nameof(fan.LiveSpeedGreaterThanZero), raised);
        });

        [Fact]
        public void CctSliderSpansTheGroupsKelvinRange() => OnMainLooper(async () =>
        {
            await ConnectAsync(NLight);
            var model = ModelManager.Instance.ConnectedDevice.LightGroups.Single(lg => lg.Index == 1);
            var group = new DeviceLightGroupItemViewModel(model);
            // Group 1 of the NLight demo spans 3000 to 5000 K.
            Assert.Equal((3000, 5000, 50), (group.MinCCT, group.MaxCCT, group.CurrentSliderIntervalForCCT));

            // 75 % of the 2000 K span, added to 3000, gives 4500 K, and the model reports the
            // result through Intensity.
            group.CCTChangedCommand.Execute(75.0);

            await WaitFor(() => model.Intensity == 4500);
            group.Intensity = 9000;
            // The slider interval follows the current value: it is 50 at first and 100 once
            // Intensity is 9000.
            Assert.Equal(100, group.CurrentSliderIntervalForCCT);
        });

        [Fact]
        public void LightGroupAutoToggleTakesBackAutoAfterAManualLevel() => OnMainLooper(async () =>
        {
            await ConnectAsync(Unified);
            var model = ModelManager.Instance.ConnectedDevice.LightGroups.First();
            var group = new DeviceLightGroupItemViewModel(model);
            group.OnAppearing();

            group.IntensityChangedCommand.Execute(40.0);
            // A manual level turns the group's auto mode off. Toggling it afterwards has to write
            // Auto back to the model.
            await WaitFor(() => group.Auto == AutoModeEnum.Off);
            group.ToggleAutoCommand.Execute(null);

            await WaitFor(() => model.Auto == AutoModeEnum.Auto);
        });

        [Fact]
        public void BlindGroupWithoutRotationShowsItsLevelAuto() => OnMainLooper(async () =>
        {
            await ConnectAsync(Unified);
            var model = ModelManager.Instance.ConnectedDevice.BlindGroups.First();
            var group = new DeviceBlindGroupItemNoRotationViewModel(model);
            group.OnAppearing();
            // The Unified demo's first blind starts with its level in auto.
            Assert.Equal(AutoModeEnum.Auto, group.Auto);

            group.ChangeLevelCommand.Execute(20.0);
            await WaitFor(() => group.Auto == AutoModeEnum.Off);
            group.ToggleAutoCommand.Execute(null);

            await WaitFor(() => model.LevelAuto == AutoModeEnum.Auto);
            // Turning level auto back on keeps the manual level of 20.
            Assert.Equal(20, model.Level);
        });

        /// <summary>
        /// Answers all four services: keys are returned as they are, navigation requests are
        /// ignored, and every request for an adapter gets the same MockBleAdapter.
        /// </summary>
        private class Services : ILocalizationService, IImageThemeService, IViewModelNavigationService, IBleAdapterFactory
        {
            private static readonly MockBleAdapter Adapter = new MockBleAdapter();

            public string LocalizeKey(string key) => key;
            public string ResolveImageResourceKey(string key) => key;
            public void Navigate<TNavigationRequest>(TNavigationRequest request) where TNavigationRequest : INavigationRequest { }
            public IBleAdapter GetBleAdapter() => Adapter;
        }
    }
}
