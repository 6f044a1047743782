/*
 * Drives the simulated panels through their lights, fan, blinds and setpoint sections by typed
 * taps, reading each result off the printed page. Host.See keeps printing the page until the
 * expected lines show, so values that arrive with a later poll are waited for rather than read at
 * once.
 */
using Xunit;

namespace TORMETO.Tests
{
    // The simulated panels' kinds of section and group from the start, by taps (see MockBleAdapter for which panel has what).
    public class StartPanelTests
    {
        // The colour picker opens with the group's colour and Accept sends what was typed; the global lights off shows a
        // poll after both writes.
        [Fact]
        public void RelayGroupTogglesOffAndTheColourGroupTakesTheColourTypedInThePicker()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Office");
            host.Tap("LightsDetailButton", "page: DeviceLightGroupsPage");
            // Waits for both groups to load before the switch is typed, since typing before the
            // page lists them would tap nothing.
            host.See("[LightGroupCellContentSwitch] on", "[LightGroupColor]");
            // Typed without an expected line because the switch stays on the same page; the result
            // is checked only after the global lights off.
            host.Type("LightGroupCellContentSwitch");
            host.Tap("LightGroupColor", "page: DeviceLightGroupColorPickerPage");
            host.See("[ColorPickerRGBPickerViewRedEntry] 32", "[ColorPickerRGBPickerViewGreenEntry] 128");
            // The name=value form sets the green entry to 120, while red stays at 32.
            host.Type("ColorPickerRGBPickerViewGreenEntry=120");
            host.Tap("ColorPickerSaveButton", "page: DeviceLightGroupsPage");
            host.Tap("<back>", "page: DevicePage");
            host.Type("StripControlsLightsOffImage");
            host.See("[GlobalLightsOffImage]");
            host.Tap("LightsDetailButton", "page: DeviceLightGroupsPage");
            // The relay group now reads off, and the colour group is expected to keep its colour
            // after the global off.
            host.See("[LightGroupCellContentSwitch] off", "[LightGroupColor]");
            host.Tap("LightGroupColor", "page: DeviceLightGroupColorPickerPage");
            // Reopening the picker shows 32 and 120, so the typed colour was sent and read back
            // rather than reset.
            host.See("[ColorPickerRGBPickerViewRedEntry] 32", "[ColorPickerRGBPickerViewGreenEntry] 120");
        }

        [Fact]
        public void GlobalLightsAndFanShowTheAutoThePanelReports()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Office");
            host.See("[LightsAutoFullImage]");
            host.Type("FanSection");
            host.See("[FanAutoFullImage]");
        }

        [Fact]
        public void RaiseAndLowerMoveTheGlobalLightsAndTheGroupsAndShowOnTheGlobalBlinds()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Studio");
            // Lowering the global lights is expected to turn them off.
            host.Type("GlobalLightsLowerButton");
            host.See("[GlobalLightsOffImage]");
            host.Tap("LightsDetailButton", "page: DeviceLightGroupsPage");
            host.Type("LightGroupLightsRaiseImage");
            // Raising one group shows it at 100 %.
            host.See("[LightGroupCellValueLabel] 100 %");
            host.Tap("<back>", "page: DevicePage");
            host.Type("BlindsSection");
            // Both blinds buttons are expected once the section opens; the group page below is
            // then checked at 100 % after a raise.
            host.See("[GlobalBlindsRaiseButton]", "[GlobalBlindsLowerButton]");
            host.Tap("BlindsDetailButton", "page: DeviceBlindGroupsPage");
            host.Type("BlindGroupBlindsRaiseImage");
            host.See("[BlindGroupCellValueLabel] 100 %");
        }

        [Fact]
        public void RelativeSetpointShowsWithTheAmbientReading()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lounge");
            // The relative setpoint reads 0 in °C. The ambient 21.5 is split into a whole part and
            // a decimal label that keeps its point.
            host.See("[SetpointValueLabel] 0", "[SetpointUnitLabel] °C", "[TemperatureValueLabel] 21", "[TemperatureDecimalLabel] .5");
        }
    }
}
