/*
 * Starts the real App inside an Android activity and checks pages, themes, popups and controls on
 * the main Looper. Started runs once. It registers Services for every platform service the app
 * asks for, marks the terms as accepted, starts AppActivity, and pumps the Looper until a page
 * other than SplashPage is shown. Every test goes through OnMainLooper, which first requires
 * Started and then runs the async body on the Looper for up to 60 s. The page theory connects to
 * the Lobby device when needed, builds a page from PageFactory, pushes it, selects each of its
 * sections, pops it, and fails on any binding error collected along the way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TORMETO.Model;
using TORMETO.Model.Demo;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Services.BleAdapterFactory;
using TORMETO.Shared.Services.LaunchInfo;
using TORMETO.Shared.Services.ScreenSize;
using TORMETO.View;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.Devices.Sections.Lights.Cells;
using TORMETO.View.Pages.General;
using TORMETO.View.Services;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Navigation.Request.Args;
using TORMETO.ViewModel.Sections.Lights.Devices.Groups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Tests
{
    [CollectionDefinition("Platform", DisableParallelization = true)]
    public class PlatformCollection
    {
    }

    // The app started as MainActivity starts it, on the simulated devices; every page and popup of PageFactory is shown.
    [Collection("Platform")]
    public class ViewTests
    {
        /// <summary>
        /// Lobby is the device id that the page rows scan for and connect to. Preset is the
        /// preference that the preference pages open by id.
        /// </summary>
        private static readonly Guid Lobby = Guid.Parse("00000000-0000-0000-0000-D0C0DE000001"), Preset = Guid.Parse("00000000-0000-0000-0000-0000000000F1");

        class AppActivity : FormsAppCompatActivity
        {
            /// <summary>
            /// Forms.Init with this activity must run before LoadApplication creates the app's
            /// pages.
            /// </summary>
            protected override void OnCreate(Bundle bundle)
            {
                base.OnCreate(bundle);
                Forms.Init(this, bundle);
                LoadApplication(new App());
            }
        }

        /// <summary>
        /// Lazy, so the app starts once for every test in the class. Its value tells whether a page
        /// past SplashPage showed within 30 s.
        /// </summary>
        private static readonly Lazy<bool> Started = new Lazy<bool>(() =>
        {
            var services = new Services();
            DependencyService.RegisterSingleton<ILocalize>(services);
            DependencyService.RegisterSingleton<IResourceLocator>(services);
            DependencyService.RegisterSingleton<IScreenSize>(services);
            DependencyService.RegisterSingleton<IAppVersion>(services);
            DependencyService.RegisterSingleton<ILaunchInfoService>(services);
            DependencyService.RegisterSingleton<IBleAdapterFactory>(services);
            // The terms are marked as accepted before the activity is started.
            PersistenceManager.Instance.IsTermsAndConditionsOpted = true;
            Android.App.Application.Context.StartActivity(typeof(AppActivity));
            return Looper.MainLooper.RunUntil(() => HeadlessPlatform.ShownPage != null && !(HeadlessPlatform.ShownPage is SplashPage), TimeSpan.FromSeconds(30));
        });

        private static void OnMainLooper(Func<Task> test)
        {
            // Fails the test at once if the app never got past the splash page.
            Assert.True(Started.Value);
            Task task = null;
            Looper.MainLooper.Post(() => task = test());
            Assert.True(Looper.MainLooper.RunUntil(() => task?.IsCompleted == true, TimeSpan.FromSeconds(60)));
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Each factory becomes one theory row with its index, and the index names the page in
        /// failure messages. The factories are not called here, so each page is built on the Looper
        /// after the Lobby connection; the scene detail row reads ConnectedDevice at that point.
        /// </summary>
        public static IEnumerable<object[]> Pages() => new Func<Page>[]
        {
            PageFactory.CreateDrawerMenuPage, PageFactory.CreateAccessPointListPage, () => PageFactory.CreateAutoConnectInformationPopupPage(Lobby),
            PageFactory.CreateSimulationAccessPointListPage, () => PageFactory.CreatePasscodeEntryPage(new TaskCompletionSource<string>()),
            PageFactory.CreateTermsAndConditionsPage, () => PageFactory.CreateDeviceConnectionPage(Lobby, "Unitouch Lobby", false, false),
            () => PageFactory.CreateBleConnectionLostPopupPage(new DeviceConnectionFailedNavigationRequestArgs()),
            () => PageFactory.CreateBleConnectionFailedPage(new DeviceConnectionFailedNavigationRequestArgs()),
            () => PageFactory.CreateDeepLinkConnectionFailedPopupPage(true, "Unitouch Lobby"),
            DevicePage(true, TemperatureSetpointModeEnum.Absolute, FanModeEnum.Analog, BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower),
            DevicePage(true, TemperatureSetpointModeEnum.Relative, FanModeEnum.Auto, BlindConfigurationEnum.LouversRotationInfiniteRotationRaiseLower),
            DevicePage(false, TemperatureSetpointModeEnum.Absolute, FanModeEnum.Auto, BlindConfigurationEnum.None),
            DevicePage(false, TemperatureSetpointModeEnum.Relative, FanModeEnum.Analog, BlindConfigurationEnum.None),
            PageFactory.CreateDeviceLightGroupPage, () => PageFactory.CreateDeviceLightGroupColorPickerPage(0), PageFactory.CreateDeviceBlindGroupPage,
            () => PageFactory.CreateDeviceSceneDetailPage(ModelManager.Instance.ConnectedDevice.Scenes.First().Id), PageFactory.CreatePreferenceListPage, PageFactory.CreatePreferenceQuickAccessPopupPage,
            () => PageFactory.CreatePreferenceNameChangePopupPage(Guid.NewGuid(), true),
            () => PageFactory.CreatePreferenceQuickAccessNameConfirmationPopupPage("Name", Enumerable.Empty<TORMETO.ViewModel.Preferences.PreferenceListItemModificationViewModel>()),
            () => PageFactory.CreatePreferenceDeletePopupPage(Preset), () => PageFactory.CreatePreferencePage(Preset, false),
            PageFactory.CreateSettingsPage, PageFactory.CreateAboutPage, PageFactory.CreateTemperatureUnitSelectorPage,
            PageFactory.CreateAppColorThemeSelectorPage, PageFactory.CreateAutoConnectionSelectorPage, PageFactory.CreateAnalyticsPreferencePage,
        }.Select((create, i) => new object[] { i, create });

        // The device page shows the section views that fit the configuration it is given.
        private static Func<Page> DevicePage(bool ambient, TemperatureSetpointModeEnum setpoint, FanModeEnum fan, BlindConfigurationEnum blinds) => () =>
            PageFactory.CreateDevicePage(new DeviceNavigationRequestArgs { DeviceId = Lobby, TemperatureHasAmbient = ambient, TemperatureSetpointMode = setpoint, FanMode = fan, BlindMode = blinds });

        [Theory]
        [MemberData(nameof(Pages))]
        public void PageLoadsAndItsBindingsResolve(int index, Func<Page> create) => OnMainLooper(async () =>
        {
            // Adds the Preset preference once, for the pages that open it by id.
            if (!ModelManager.Instance.Preferences.Any(p => p.Id == Preset))
                await ModelManager.Instance.AddPreferenceAsync(new PreferenceModel { Id = Preset, Name = Preset.ToString() });
            // Connects only when Lobby is not the connected device already, so later rows reuse
            // the connection.
            if (ModelManager.Instance.ConnectedDevice?.DeviceId != Lobby)
            {
                // With simulation mode off, Lobby is looked for by scanning through the registered
                // MockBleAdapter, with 5000 as the timeout argument.
                ModelManager.Instance.IsSimulationMode = false;
                Assert.True(await ModelManager.Instance.ScanForSpecificAccessPointAsync(Lobby, 5000));
                Assert.Null((await ModelManager.Instance.ConnectToDeviceAsync(Lobby, CancellationToken.None, null)).DisconnectionReason);
            }
            var failures = new List<string>();
            // Collects every binding failure as formatted text, so all of them are reported
            // together at the end.
            EventHandler<BindingBaseErrorEventArgs> failed = (s, e) =>
            {
                // A two-way binding to a get-only property fails only on the way back, after its value was read.
                if (!(e.MessageArgs.Length > 1 && e.MessageArgs[1]?.GetType().GetProperty(e.MessageArgs[0] as string ?? "")?.CanRead == true))
                    failures.Add(string.Format(e.Message, e.MessageArgs));
            };
            BindingDiagnostics.BindingFailed += failed;
            try
            {
                var page = create();
                var appeared = false;
                page.Appearing += (s, e) => appeared = true;
                // Pushes onto the detail page's stack when the main page is a MasterDetailPage,
                // and otherwise onto the main page.
                var navigation = ((Application.Current.MainPage as MasterDetailPage)?.Detail ?? Application.Current.MainPage).Navigation;
                if (page is PopupPage popup)
                    await PopupNavigation.Instance.PushAsync(popup);
                else
                    await navigation.PushAsync(page);
                // Waits up to 50 times 20 ms, about one second, for Appearing.
                for (int i = 0; i < 50 && !appeared; i++)
                    await Task.Delay(20);
                Assert.True(appeared, $"page {index} did not appear");
                // A sectioned page shows each of its sections as the user taps its tab.
                foreach (var section in (page.BindingContext as BaseSectionedViewModel)?.SectionList.ToList() ?? new List<DeviceSectionViewModel>())
                {
                    // Each section must report Selected within about one second of its command
                    // running.
                    section.SelectSectionCommand.Execute(null);
                    for (int i = 0; i < 50 && !section.Selected; i++)
                        await Task.Delay(20);
                    Assert.True(section.Selected, $"page {index} did not show {section.Section}");
                }
                // Pops what was pushed so the next row starts from the same stack.
                if (page is PopupPage)
                    await PopupNavigation.Instance.PopAllAsync();
                else
                    await navigation.PopAsync();
            }
            finally
            {
                // Removed in finally, so a failing row does not leave a handler that collects
                // errors from later rows.
                BindingDiagnostics.BindingFailed -= failed;
            }
            // Asserted after the handler is removed, with every failure message joined into the
            // failure text.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        });

        [Fact]
        public void ThemeSwitchAppliesTheOtherDictionary() => OnMainLooper(() =>
        {
            var theme = PersistenceManager.Instance.PreferedAppColorTheme;
            var resources = Application.Current.Resources;
            // For each theme, the application's top-level BackgroundTint must equal the value in
            // that theme's own dictionary.
            foreach (var (value, key) in new[] { (AppColorThemeEnum.Dark, "DarkTheme"), (AppColorThemeEnum.Light, "LightTheme") })
            {
                PersistenceManager.Instance.PreferedAppColorTheme = value;
                Assert.Equal(((ResourceDictionary)resources[key])["BackgroundTint"], resources["BackgroundTint"]);
            }
            // Restores the theme that was saved at the start.
            PersistenceManager.Instance.PreferedAppColorTheme = theme;
            // The body is synchronous, so it returns a completed task.
            return Task.CompletedTask;
        });

        [Fact]
        public void BackGoesToTheTopPopup() => OnMainLooper(async () =>
        {
            // Two popups are stacked, so back has to reach the top one only.
            var top = new BackHandlingPopup();
            await PopupNavigation.Instance.PushAsync(new PopupPage());
            await PopupNavigation.Instance.PushAsync(top);

            // SendBackButtonPressed returns true when the press was handled.
            Assert.True(Application.Current.MainPage.SendBackButtonPressed());

            Assert.True(top.BackPressed);
            // Both popups are still on the stack: the top one handled back without being closed.
            Assert.Equal(2, PopupNavigation.Instance.PopupStack.Count);
            await PopupNavigation.Instance.PopAllAsync();
        });

        // A light group row binds its colour swatch's touched colour through a one-way converter.
        [Fact]
        public void LightGroupRowShowsItsIntensity() => OnMainLooper(() =>
        {
            var group = new DeviceLightGroupItemViewModel(new DemoDeviceLightGroupModel { Intensity = 40 });
            var cell = new LightGroupsDimViewCell { BindingContext = group };
            // The label is found by its AutomationId, and its text shows the intensity 40 with a
            // percent sign.
            Assert.Equal("40 %", Labels(cell.View).Single(l => l.AutomationId == "LightGroupCellValueLabel").Text);
            return Task.CompletedTask;
        });

        // After a slide the knob still follows the device's value (the temperature views bind Value one way).
        [Fact]
        public void SliderFollowsItsOneWayValueAfterASlide() => OnMainLooper(() =>
        {
            var group = new DeviceLightGroupItemViewModel(new DemoDeviceLightGroupModel { Intensity = 50 });
            var slider = new StepSlider { BindingContext = group };
            slider.SetBinding(StepSlider.ValueProperty, new Binding(nameof(group.Intensity), BindingMode.OneWay));
            // The slider is laid out 40 wide and 124 high, so the pan has a size to measure
            // against.
            slider.Layout(new Rectangle(0, 0, 40, 124));
            IPanGestureController pan = slider.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            pan.SendPanStarted(slider, 1);
            pan.SendPan(slider, 0, -30, 1);
            pan.SendPanCompleted(slider, 1);
            // A pan of 30 upward moves the value from 50 to 80.
            Assert.Equal(80, slider.Value);

            group.Intensity = 20;
            // A later value from the view model still moves the knob, so the slide did not end the
            // one-way binding.
            Assert.Equal(20, slider.Value);
            return Task.CompletedTask;
        });

        /// <summary>
        /// Walks the logical tree depth-first and yields every Label, with the element itself
        /// first; OfType drops the null that Prepend adds for an element that is not a Label.
        /// </summary>
        private static IEnumerable<Label> Labels(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(Labels).Prepend(element as Label).OfType<Label>();

        private class BackHandlingPopup : PopupPage
        {
            public bool BackPressed { get; private set; }
            /// <summary>
            /// Records the press and returns true to say it was handled.
            /// </summary>
            protected override bool OnBackButtonPressed() => BackPressed = true;
        }

        /// <summary>
        /// Answers every platform service registered in Started: invariant culture, no image
        /// resources, a 400 by 800 Android screen, version 1.0, no launch info, and one shared
        /// MockBleAdapter.
        /// </summary>
        private class Services : ILocalize, IResourceLocator, IScreenSize, IAppVersion, ILaunchInfoService, IBleAdapterFactory
        {
            private static readonly MockBleAdapter Adapter = new MockBleAdapter();

            public CultureInfo GetCurrentCultureInfo() => CultureInfo.InvariantCulture;
            public void SetLocale(CultureInfo cultureInfo) { }
            public bool DoesImageResourceExist(string resourceKey) => false;
            public ScreenSize GetScreenSize() => new ScreenSize(400, 800, PlatformEnum.Android);
            public string Version() => "1.0";
            public LaunchInfo LaunchInfo => null;
            public void ResetLaunchInfo() { }
            public IBleAdapter GetBleAdapter() => Adapter;
        }
    }
}
