/*
 * Covers the main paths from a first start: the simulated device list, a demo device, light
 * control and polling, the double back to disconnect, a custom action, presets, kept settings and
 * a deep link. Each test starts its own process and home, so no state passes between tests except
 * through Restart in the same home.
 */
using Xunit;

namespace TORMETO.Tests
{
    // The program as the README starts it: the stand-in host in a process of its own, with a new home (a first start);
    // the user reads its output and types the taps. The simulated panels start afresh with each process.
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheTermsThenAfterAcceptanceTheDrawerAndTheSimulatedDevices()
        {
            using var host = Host.Start();
            // All three simulated panels are expected in the list once the scan finds them.
            host.See("[AccessPointNameLabel] Unitouch Lobby", "[AccessPointNameLabel] Unitouch Office", "[AccessPointNameLabel] Unitouch Studio");
        }

        [Fact]
        public void DemoDeviceLightsTurnOffFromItsPage()
        {
            using var host = Host.Start();
            host.Type("<drawer>");
            host.Tap("DrawerMenuDemoContainer", "page: AccessPointListDemoPage");
            host.Connect("nLight Sim");
            // See matches by prefix, so any ecovue icon name passes.
            host.See("[GlobalLightsOnImage]", "[EcovueToolbarItem] ic_ecovue_");
            host.Type("GlobalLightsOnImage");
            host.See("[GlobalLightsOffImage]");
            // Its relay group, off with the other lights, is named "LG-04 ", with a space at its end.
            host.Tap("LightsDetailButton", "page: DeviceLightGroupsPage");
            host.See("[EcovueToolbarItem] ic_ecovue_", "[LightGroupCellContentSwitch] off");
            // The row is picked by its name before the >, and its switch then turns this relay
            // group on.
            host.Type("LG-04 > LightGroupCellContentSwitch");
            host.See("[LightGroupCellContentSwitch] on");
        }

        [Fact]
        public void SimulatedPanelConnectsAndReportsItsLightsOffOnTheNextPoll()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            host.See("[GlobalLightsOnImage]");
            host.Type("StripControlsLightsOffImage");
            host.See("[GlobalLightsOffImage]");
            host.Tap("LightsDetailButton", "page: DeviceLightGroupsPage");
            // After the global off, the next poll shows the group at 0 %.
            host.See("[LightGroupCellValueLabel] 0 %");
        }

        [Fact]
        public void FirstBackOnTheDevicePageTellsThatASecondOneDisconnects()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            // Tap waits for the toast line itself, which gives its duration of 2 s.
            host.Tap("<back>", "[toast 2 s] Press back again to disconnect from the device");
            host.Tap("<back>", "page: AccessPointListPage");
        }

        [Fact]
        public void SimulatedPanelRunsACustomActionAndShowsItActiveOnTheNextPoll()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            host.Type("CustomActionsSection");
            host.See("[ActionItemNameLabel] Night mode");
            // The action is tapped by its name, and its checkmark shows once a poll reports it
            // active.
            host.Type("Night mode");
            host.See("[ActionItemCheckmarkImage]");
        }

        [Fact]
        public void PresetCreatedFromTheDeviceIsAppliedThenDeleted()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            host.See("[GlobalLightsOnImage]");
            host.Tap("ApplyPreferenceToolbarItem", "popup: PreferenceQuickAccessPopupPage");
            host.Tap("PreferenceCreateImage", "popup: PreferenceQuickAccessNameConfirmationPopupPage");
            host.Type("=Evening", "Save");
            host.See("[PreferenceItemName] Evening");
            host.Type("Close");
            // Waits for the device page's controls after the popup closes, before turning the
            // lights off.
            host.See("[StripControlsLightsOffImage]");
            host.Type("StripControlsLightsOffImage");
            host.See("[GlobalLightsOffImage]");

            host.Tap("ApplyPreferenceToolbarItem", "popup: PreferenceQuickAccessPopupPage");
            host.Type("Evening");
            // Applying the preset saved with the lights on turns them back on.
            host.See("[GlobalLightsOnImage]");

            host.Type("<drawer>");
            host.Tap("DrawerMenuPreferenceContainer", "page: PreferenceListPage");
            host.Tap("Evening", "page: PreferencePage");
            host.Tap("DeletePreferenceToolbarItem", "popup: PreferenceDeletePopupPage");
            host.Type("Delete");
            // Deleting the only preset leaves the list's empty label.
            host.See("[PreferenceListEmptyLabel]");
        }

        [Fact]
        public void EachSettingChangedIsKeptOnTheNextStart()
        {
            using var host = Host.Start();
            host.Type("<drawer>");
            host.Tap("DrawerMenuSettingsContainer", "page: SettingsPage");
            // Each choice on its own page, left with the back button.
            host.Tap("SettingsPreferredTemperatureUnitsContainer", "page: TemperatureUnitSelectorPage");
            host.Type("Fahrenheit");
            host.Tap("<back>", "page: SettingsPage");
            host.Tap("SettingsAutoConnectContainer", "page: AutoConnectionSelectorPage");
            host.Type("Single device only");
            host.Tap("<back>", "page: SettingsPage");
            host.Tap("SettingsAppColorThemeContainer", "page: AppColorThemeSelectorPage");
            host.Type("Dark");
            host.Tap("<back>", "page: SettingsPage");
            host.Tap("SettingsAnalyticsLabel", "page: AnalyticsPreferencePage");
            // Tap waits for the analytics log line reporting the opt-in.
            host.Tap("AnalyticsOptInSwitch", "[Analytics] AnalyticsPreferenceChanged IsOpted=True");
            // The loading indicator is awaited before the restart, so the program is ended only
            // after the opt-in has finished.
            host.Expect("[loading] hidden");

            using var next = host.Restart();
            next.Expect("page: AccessPointListPage");
            next.Type("<drawer>");
            next.Tap("DrawerMenuSettingsContainer", "page: SettingsPage");
            // After the restart all four settings page labels show the chosen values.
            next.See("[SettingsCurrentPreferredTemperatureUnitLabel] Fahrenheit", "[PreferedAutoConnectionMethodLabel] Single device only",
                "[PreferedAppColorThemeLabel] Dark", "[SettingsAnalyticsPreferenceLabel] Yes");
        }

        [Fact]
        public void DeepLinkOpensTheConnectionToItsDevice()
        {
            // Start still passes through the splash, the terms and the list before the link's
            // connection opens.
            using var host = Host.Start("tormeto://connect?Id=D0:C0:DE:00:00:01&Name=Unitouch%20Lobby");
            host.Expect("popup: DeviceConnectionPopupPage", "page: DevicePage");
            host.See("[PageTitleText] Unitouch Lobby");
        }
    }
}
