/*
 * Types the user's gestures into the started program: slides as name=value lines, several taps on
 * one line, pulls, swipes and taps on a popup's background. A name before a > picks the element
 * inside the row that has that name. Each test reads the printed page to check what the device
 * list, the favourite filter, the presets and the panels show afterwards. Sleeps wait out the
 * first ten-second scan wherever starring or counting devices depends on it having ended.
 */
using System.Threading;
using Xunit;

namespace TORMETO.Tests
{
    // The screen's inputs from the start: slides, taps in a row, swipes, pulls and a popup's background, as the user types them.
    public class StartScreenTests
    {
        [Fact]
        public void EmptyDeviceListPullsToRefreshHelpClosesOnItsBackgroundAndALimitKeepsAStarredDevice()
        {
            using var host = Host.Start();
            Thread.Sleep(12000); // the first refresh scans for ten seconds
            // Opens the filter, its summary and the favourite-only filter in a row. With nothing
            // starred yet, no device is listed.
            host.Type("FilterToolbarItem", "FilterSummaryLayout", "FavoriteFilterImage");
            host.See("[NoDeviceLabel]");
            // A pull starts a new scan, which the summary reports while it runs.
            host.Type("<pull>");
            host.See("[FilterSummaryString] Scanning...");
            // Switches the favourite filter back off and stars Studio from its own row.
            host.Type("FavoriteFilterImage", "Unitouch Studio > AccessPointFavoriteContainer");
            host.See("[AccessPointFavoriteSelected]");
            host.Type("MaxDeviceShownFilterStepSlider=4");
            // With the limit at 4, the summary is expected to read 4 of 4 devices shown.
            host.See("[MaxDeviceShownFilterStepSlider] 4", "[FilterSummaryString] Filter: 4 / 4 devices shown");
            host.Tap("HelpToolbarItem", "popup: HelpContainerPopupPage");
            host.Type("<background>");
            // The help toolbar item is listed again, which shows that the tap on the popup's
            // background closed the popup.
            host.See("[HelpToolbarItem]");
        }

        [Fact]
        public void SecondFavouriteShowsTheAutoConnectionInformationAndAPullConnectsToAFavourite()
        {
            using var host = Host.Start();
            host.Type("<drawer>");
            host.Tap("DrawerMenuSettingsContainer", "page: SettingsPage");
            host.Tap("SettingsAutoConnectContainer", "page: AutoConnectionSelectorPage");
            // Picks the first-device-found mode and leaves both pages with two backs.
            host.Type("First device found", "<back>", "<back>");
            host.Expect("page: AccessPointListPage");
            Thread.Sleep(15000); // favourites starred while the list scans (10 s) would be connected to at once
            // Lobby is starred first without any popup; only starring Studio, the second
            // favourite, brings up the auto-connection information.
            host.Type("Unitouch Lobby > AccessPointFavoriteContainer");
            host.Tap("Unitouch Studio > AccessPointFavoriteContainer", "popup: AutoConnectInformationPopupPage");
            host.Type("AutoConnectConfirmButton");
            host.See("[HelpToolbarItem]");
            host.Type("<pull>");
            // With two favourites the pull is expected to connect to Lobby, the one starred first.
            host.Expect("popup: DeviceConnectionPopupPage", "page: DevicePage");
            host.See("[PageTitleText] Unitouch Lobby");
        }

        [Fact]
        public void SlidesSetThePanelsLightsGroupsSetpointFanAndBlindsAndARowOpensTheSecondScene()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            host.Type("LightSlider=30");
            host.Tap("LightsDetailButton", "page: DeviceLightGroupsPage");
            // Each row's slider is set through its group name: Downlights to 20 and Cove to 25.
            host.Type("Downlights > LightGroupCellContentSlider=20", "Cove > LightGroupCellContentSlider=25");
            // Cove's label shows a colour temperature (3650K) rather than a percentage.
            host.See("[LightGroupCellValueLabel] 20 %", "[LightGroupCellValueLabel] 3650K");
            host.Tap("<back>", "page: DevicePage");
            host.Type("TemperatureSection");
            host.See("[TemperatureSlider]");
            host.Type("TemperatureSlider=22");
            // An absolute setpoint shows the slider's value, 22, as it is.
            host.See("[SetpointValueLabel] 22");
            host.Type("FanSection");
            host.See("[FanSlider]");
            host.Type("FanSlider=2");
            // Fan speed 2 shows the middle image.
            host.See("[FanMidImage]");
            host.Type("ScenesSection");
            host.See("[SceneItemNameLabel] Scene 2");
            // Tapping the scene's own navigation container opens its detail page.
            host.Tap("Scene 2 > SceneDetailNavigationContainer", "page: DeviceSceneDetailPage");
            host.See("[SceneNameLabel] Scene 2");
            // The panel kept the intensity through its polls.
            host.Tap("<back>", "page: DevicePage");
            host.Type("LightsSection");
            host.See("[LightSlider] 30");
            // The global blinds of a panel with no rotation, read again on a new connection.
            host.Type("BlindsSection");
            host.See("[BlindsLevelControlSlider]");
            host.Type("BlindsLevelControlSlider=60");
            host.See("[BlindsLevelControlSlider] 60");
            // The first back only shows the toast that a second back disconnects; the second back
            // returns to the list.
            host.Type("<back>", "<back>");
            host.Expect("page: AccessPointListPage");
            host.Connect("Unitouch Lobby");
            host.Type("BlindsSection");
            // 60 again after reconnecting, so the level came from the panel and not from the old
            // page.
            host.See("[BlindsLevelControlSlider] 60");
        }

        [Fact]
        public void DemoGlobalBlindsSlideOutOfAutoAndMoveTheBlindGroups()
        {
            using var host = Host.Start();
            host.Type("<drawer>");
            host.Tap("DrawerMenuDemoContainer", "page: AccessPointListDemoPage");
            host.Connect("Unified Sim");
            host.Type("BlindsSection");
            host.See("[BlindsLevelControlSlider]");
            host.Type("BlindsLevelControlSlider=30");
            // Besides the level, a line starting with Off is expected, as the blinds leave auto
            // once slid.
            host.See("[BlindsLevelControlSlider] 30", "Off");
            host.Tap("BlindsDetailButton", "page: DeviceBlindGroupsPage");
            // The groups follow the global slide to 30 %.
            host.See("[BlindGroupCellValueLabel] 30 %");
        }

        [Fact]
        public void RelativeSetpointBlindsAndTheSecondBlindGroupSlideAndTheRelativeModeIsKeptOnTheNextStart()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Office");
            host.Type("TemperatureSection");
            host.See("[TemperatureSlider]");
            // On this panel the setpoint is relative, and the slider at 2 shows as +1.
            host.Type("TemperatureSlider=2");
            host.See("[SetpointValueLabel] +1");
            host.Type("BlindsSection");
            host.See("[BlindsLevelControlSlider]");
            host.Type("BlindsLevelControlSlider=30");
            host.See("[BlindsLevelControlSlider] 30");
            host.Tap("BlindsDetailButton", "page: DeviceBlindGroupsPage");
            host.Type("Blackout > BlindGroupCellContentSlider=40");
            host.See("[BlindGroupCellValueLabel] 40 %");

            // The second connection reads the configuration the first one stored.
            using var next = host.Restart();
            next.Expect("page: AccessPointListPage");
            next.Connect("Unitouch Office");
            next.Type("TemperatureSection");
            // The relative mode is kept, with slider and label both at 0 rather than an absolute
            // value.
            next.See("[TemperatureSlider] 0", "[SetpointValueLabel] 0");
        }

        [Fact]
        public void PresetEditedBySlidesAndCarouselSwipesIsAppliedToThePanel()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            host.Tap("ApplyPreferenceToolbarItem", "popup: PreferenceQuickAccessPopupPage");
            host.Tap("PreferenceCreateImage", "popup: PreferenceQuickAccessNameConfirmationPopupPage");
            // Names the preset Evening and saves it, as the next line's list entry shows.
            host.Type("=Evening", "Save");
            host.See("[PreferenceItemName] Evening");
            host.Type("Close", "<drawer>");
            host.Tap("DrawerMenuPreferenceContainer", "page: PreferenceListPage");
            host.Tap("Evening", "page: PreferencePage");
            host.See("[LightSlider]");
            host.Type("LightSlider=30", "TemperatureSection");
            host.See("[TemperatureHeaderLabel] Setpoint");
            // A left swipe moves the temperature carousel from Setpoint to Offset.
            host.Type("<swipe left>");
            host.See("[TemperatureHeaderLabel] Offset");
            host.Type("TemperatureSlider=2");
            host.See("[SetpointValueLabel] +2");
            host.Type("BlindsSection");
            host.See("[BlindsLevelControlSlider]");
            // Two left swipes reach the rotation step minus45, and one right swipe then goes back
            // to 30.
            host.Type("<swipe left>", "<swipe left>");
            host.See("[BlindRotationStepminus45]");
            host.Type("<swipe right>", "BlindsLevelControlSlider=40");
            host.See("[BlindRotationStep30]", "[BlindsLevelControlSlider] 40");

            host.Tap("<back>", "page: PreferenceListPage");
            host.Tap("<back>", "page: DevicePage");
            host.Tap("ApplyPreferenceToolbarItem", "popup: PreferenceQuickAccessPopupPage");
            host.Type("Evening");
            // Applying Evening from the device page restores the light slider to 30.
            host.See("[LightSlider] 30");
        }
    }
}
