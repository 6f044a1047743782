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
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Services.BleAdapterFactory;
using TORMETO.Shared.Services.LaunchInfo;
using TORMETO.Shared.Services.ScreenSize;
using TORMETO.View;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.General;
using TORMETO.View.Services;
using TORMETO.ViewModel.Navigation.Request.Args;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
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
        private const string Unified = "00000000-0000-0000-0000-000000000001";

        class AppActivity : FormsAppCompatActivity
        {
            protected override void OnCreate(Bundle bundle)
            {
                base.OnCreate(bundle);
                Forms.Init(this, bundle);
                LoadApplication(new App());
            }
        }

        private static readonly Lazy<bool> Started = new Lazy<bool>(() =>
        {
            var services = new Services();
            DependencyService.RegisterSingleton<ILocalize>(services);
            DependencyService.RegisterSingleton<IResourceLocator>(services);
            DependencyService.RegisterSingleton<IScreenSize>(services);
            DependencyService.RegisterSingleton<IAppVersion>(services);
            DependencyService.RegisterSingleton<ILaunchInfoService>(services);
            DependencyService.RegisterSingleton<IBleAdapterFactory>(services);
            Android.App.Application.Context.StartActivity(typeof(AppActivity));
            return Looper.MainLooper.RunUntil(() => HeadlessPlatform.ShownPage != null && !(HeadlessPlatform.ShownPage is SplashPage), TimeSpan.FromSeconds(30));
        });

        private static void OnMainLooper(Func<Task> test)
        {
            Assert.True(Started.Value);
            Task task = null;
            Looper.MainLooper.Post(() => task = test());
            Assert.True(Looper.MainLooper.RunUntil(() => task?.IsCompleted == true, TimeSpan.FromSeconds(60)));
            task.GetAwaiter().GetResult();
        }

        public static IEnumerable<object[]> Pages() => new Func<Page>[]
        {
            PageFactory.CreateDrawerMenuPage, PageFactory.CreateAccessPointListPage, () => PageFactory.CreateAutoConnectInformationPopupPage(Guid.Parse(Unified)),
            PageFactory.CreateSimulationAccessPointListPage, () => PageFactory.CreatePasscodeEntryPage(new TaskCompletionSource<string>()),
            PageFactory.CreateTermsAndConditionsPage, () => PageFactory.CreateDeviceConnectionPage(Guid.Parse(Unified), "Unified Sim", false, false),
            () => PageFactory.CreateBleConnectionLostPopupPage(new DeviceConnectionFailedNavigationRequestArgs()),
            () => PageFactory.CreateBleConnectionFailedPage(new DeviceConnectionFailedNavigationRequestArgs()),
            () => PageFactory.CreateDeepLinkConnectionFailedPopupPage(true, "Unified Sim"),
            () => PageFactory.CreateDevicePage(new DeviceNavigationRequestArgs { DeviceId = Guid.Parse(Unified) }),
            PageFactory.CreateDeviceLightGroupPage, () => PageFactory.CreateDeviceLightGroupColorPickerPage(0), PageFactory.CreateDeviceBlindGroupPage,
            () => PageFactory.CreateDeviceSceneDetailPage(1), PageFactory.CreatePreferenceListPage, PageFactory.CreatePreferenceQuickAccessPopupPage,
            () => PageFactory.CreatePreferenceNameChangePopupPage(Guid.NewGuid(), true),
            () => PageFactory.CreatePreferenceQuickAccessNameConfirmationPopupPage("Name", Enumerable.Empty<TORMETO.ViewModel.Preferences.PreferenceListItemModificationViewModel>()),
            () => PageFactory.CreatePreferenceDeletePopupPage(Guid.NewGuid()), () => PageFactory.CreatePreferencePage(Guid.NewGuid(), true),
            PageFactory.CreateSettingsPage, PageFactory.CreateAboutPage, PageFactory.CreateTemperatureUnitSelectorPage,
            PageFactory.CreateAppColorThemeSelectorPage, PageFactory.CreateAutoConnectionSelectorPage, PageFactory.CreateAnalyticsPreferencePage,
        }.Select((create, i) => new object[] { i, create });

        [Theory]
        [MemberData(nameof(Pages))]
        public void PageLoadsAndItsBindingsResolve(int index, Func<Page> create) => OnMainLooper(async () =>
        {
            ModelManager.Instance.IsSimulationMode = true;
            if (ModelManager.Instance.ConnectedDevice == null)
                Assert.Null((await ModelManager.Instance.ConnectToDeviceAsync(Guid.Parse(Unified), CancellationToken.None, null)).DisconnectionReason);
            var failures = new BindingFailures();
            Log.Listeners.Add(failures);
            try
            {
                var page = create();
                var appeared = false;
                page.Appearing += (s, e) => appeared = true;
                var navigation = Application.Current.MainPage.Navigation;
                if (page is PopupPage popup)
                    await PopupNavigation.Instance.PushAsync(popup);
                else
                    await navigation.PushModalAsync(page);
                Assert.True(appeared || page is PopupPage, $"page {index} did not appear");
                if (page is PopupPage)
                    await PopupNavigation.Instance.PopAllAsync();
                else
                    await navigation.PopModalAsync();
            }
            finally
            {
                Log.Listeners.Remove(failures);
            }
            Assert.Empty(failures.Messages);
        });

        [Fact]
        public void ThemeSwitchAppliesTheOtherDictionary() => OnMainLooper(() =>
        {
            var theme = PersistenceManager.Instance.PreferedAppColorTheme;
            var resources = Application.Current.Resources;
            foreach (var (value, key) in new[] { (AppColorThemeEnum.Dark, "DarkTheme"), (AppColorThemeEnum.Light, "LightTheme") })
            {
                PersistenceManager.Instance.PreferedAppColorTheme = value;
                Assert.Equal(((ResourceDictionary)resources[key])["BackgroundTint"], resources["BackgroundTint"]);
            }
            PersistenceManager.Instance.PreferedAppColorTheme = theme;
            return Task.CompletedTask;
        });

        private class BindingFailures : LogListener
        {
            public List<string> Messages { get; } = new List<string>();
            public override void Warning(string category, string message)
            {
                if (category == "Binding")
                    Messages.Add(message);
            }
        }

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
            public BleAdapterState GetAdapterState() => Adapter.State;
        }
    }
}
