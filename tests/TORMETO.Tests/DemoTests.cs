/*
 * Drives the three simulated demo devices through their models and checks the values each control
 * settles on. The tests cover clamping to a range, the step of raise and lower, how a global
 * control spreads to its groups, how groups feed back a global mean and auto state, fan steps or
 * percent, setpoint drift, custom actions and applying a preset. Each test reaches a device
 * through ConnectAsync, which disconnects the previous device first, and Dispose disconnects
 * whatever is left when the test ends. Several expected numbers, such as the means, rest on the
 * values a demo device holds once connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Model.Demo;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using Xunit;

namespace TORMETO.Tests
{
    // The demo sections find their siblings through the one connected demo device, so these tests
    // run one at a time and each disconnects its device.
    [Collection("DemoDevice")]
    public class DemoTests : IDisposable
    {
        /// <summary>
        /// Shortens the many calls that take a token; no test cancels anything.
        /// </summary>
        private static readonly CancellationToken None = CancellationToken.None;
        /// <summary>
        /// The device the current test is connected to, or null before the first ConnectAsync; only
        /// one may be connected at a time.
        /// </summary>
        private DemoDeviceModel _device;

        /// <summary>
        /// xUnit makes a new instance per test and disposes it afterwards, so each test leaves no
        /// demo device connected; Wait blocks because Dispose cannot be async.
        /// </summary>
        public void Dispose() => _device?.DisconnectAsync().Wait();

        /// <summary>
        /// Looks up the demo access point by its exact name and connects a fresh device model from
        /// it. Single throws if no access point, or more than one, has that name.
        /// </summary>
        private async Task<DemoDeviceModel> ConnectAsync(string name)
        {
            // A test may connect twice, as the lights and fan tests do, and the sections resolve
            // their siblings through the one connected device, so the old one must go first.
            if (_device != null)
            {
                await _device.DisconnectAsync();
            }
            _device = (DemoDeviceModel)DemoModelManager.Instance.AccessPoints.Single(a => a.Name == name).CreateDeviceFromAccessPoint();
            // ConnectAsync returns null on success; anything else is taken as a failure reason.
            Assert.Null(await _device.ConnectAsync());
            return _device;
        }

        /// <summary>
        /// Needs no connection: it checks the access point list and the device models built from it
        /// before ConnectAsync.
        /// </summary>
        [Fact]
        public void DemoListHasThreeDevicesWithoutScenesOrPasscode()
        {
            var accessPoints = DemoModelManager.Instance.AccessPoints;

            Assert.Equal(new[] { "Unified Sim", "nLight Sim", "HVAC Sim" }, accessPoints.Select(a => a.Name));
            Assert.All(accessPoints, a => Assert.False(a.RequiresPasscode || a.DeviceSection.HasFlag(DeviceSectionEnum.Scenes)));
            // Scenes must be absent from both the model's property and its section order, so the
            // UI never shows a scenes page for a demo device.
            Assert.All(accessPoints.Select(a => (DemoDeviceModel)a.CreateDeviceFromAccessPoint()), d => Assert.True(d.Scenes == null && !d.OrderedDeviceSections.Contains(DeviceSectionEnum.Scenes)));
        }

        [Fact]
        public async Task GlobalLightsClampTurnAutoOffAndDriveTheDimmableGroups()
        {
            var device = await ConnectAsync("nLight Sim");
            var lights = device.GlobalLights;

            // 120 is out of range; one raise from the clamped value stays at 100, so the clamp is
            // the upper limit.
            await lights.SetIntensityAsync(120, None);
            await lights.ApplyRaiseAsync(None);
            Assert.Equal(100, lights.Intensity);
            // One lower from 100 gives 95, so raise and lower move by 5.
            await lights.ApplyLowerAsync(None);
            Assert.Equal(95, lights.Intensity);
            // Seven groups on this device. The two left at 4000 are not dimmable and keep their
            // value, while every other group takes the global 95.
            Assert.Equal(new[] { 95, 4000, 95, 4000, 95, 95, 95 }, device.LightGroups.Select(g => g.Intensity));

            device = await ConnectAsync("Unified Sim");
            // Below zero clamps to 0, and a direct set turns auto off on the global control and on
            // every group it drives.
            await device.GlobalLights.SetIntensityAsync(-10, None);
            Assert.Equal(0, device.GlobalLights.Intensity);
            Assert.Equal(AutoModeEnum.Off, device.GlobalLights.Auto);
            Assert.All(device.LightGroups, g => Assert.Equal((0, AutoModeEnum.Off), (g.Intensity, g.Auto)));
        }

        [Fact]
        public async Task LightGroupSetsTheGlobalMeanAndAutoOnlyWhenAllGroupsAreAuto()
        {
            var device = await ConnectAsync("Unified Sim");
            var groups = device.LightGroups.ToList();

            // 101 is above the range; the group takes the set value as manual, so its auto and the
            // global auto both drop to Off, and the global intensity is recomputed as the groups'
            // mean, giving 62 here.
            await groups[7].SetIntensityAsync(101, None);
            Assert.Equal(62, device.GlobalLights.Intensity);
            Assert.Equal((AutoModeEnum.Off, AutoModeEnum.Off), (groups[7].Auto, device.GlobalLights.Auto));

            // Global auto stays Off while group 7 is still manual. By the rule in the test's name,
            // the global turning Auto after the next call means the remaining groups were already
            // in Auto.
            await groups[6].SetAutoAsync(AutoModeEnum.Auto, None);
            Assert.Equal(AutoModeEnum.Off, device.GlobalLights.Auto);
            await groups[7].SetAutoAsync(AutoModeEnum.Auto, None);
            Assert.Equal(AutoModeEnum.Auto, device.GlobalLights.Auto);
        }

        [Fact]
        public async Task CctGroupClampsToItsRangeAndStaysOutOfTheMean()
        {
            var device = await ConnectAsync("nLight Sim");
            // Index 1 on the nLight device is a colour temperature group with its own range
            // instead of 0–100.
            var cct = device.LightGroups.Single(g => g.Index == 1);

            // 9000 clamps to 5000, lower steps by 5 to 4995, and 0 clamps up to 3000, so the range
            // is 3000–5000.
            await cct.SetIntensityAsync(9000, None);
            Assert.Equal(5000, cct.Intensity);
            await cct.ApplyLowerAsync(None);
            Assert.Equal(4995, cct.Intensity);
            await cct.SetIntensityAsync(0, None);
            Assert.Equal(3000, cct.Intensity);
            // The global value is 55 after all these changes, so the colour temperature group is
            // left out of the mean.
            Assert.Equal(55, device.GlobalLights.Intensity);
        }

        [Fact]
        public async Task GlobalBlindsClampAndDriveAllGroups()
        {
            var device = await ConnectAsync("Unified Sim");
            var blinds = device.GlobalBlinds;

            // 98 plus one raise lands on 100, not above, so raise clamps at the top of the level
            // range.
            await blinds.SetLevelAsync(98, None);
            await blinds.ApplyRaiseAsync(None);
            await blinds.SetRotationAsync(-45, None);
            // Setting level and rotation directly leaves both auto flags Off, on the global
            // control and on every blind group.
            Assert.Equal((100, -45, AutoModeEnum.Off, AutoModeEnum.Off), (blinds.Level, blinds.Rotation, blinds.LevelAuto, blinds.RotationAuto));
            Assert.All(device.BlindGroups, g => Assert.Equal((100, -45, AutoModeEnum.Off, AutoModeEnum.Off), (g.Level, g.Rotation, g.LevelAuto, g.RotationAuto)));

            // SetAllAutoAsync turns on both level auto and rotation auto in one call for each
            // group.
            await blinds.SetAllAutoAsync(AutoModeEnum.Auto, None);
            Assert.All(device.BlindGroups, g => Assert.Equal((AutoModeEnum.Auto, AutoModeEnum.Auto), (g.LevelAuto, g.RotationAuto)));
        }

        [Fact]
        public async Task BlindGroupSetsTheGlobalMeanAndAutoOnlyWhenAllGroupsAreAuto()
        {
            var device = await ConnectAsync("Unified Sim");
            var groups = device.BlindGroups.ToList();

            // Lowering group 0 gives 45, -20 clamps group 1 to 0, and group 2's rotation change
            // feeds a global rotation of 10; the global level becomes the groups' mean, 43 here.
            await groups[0].ApplyLowerAsync(None);
            await groups[1].SetLevelAsync(-20, None);
            await groups[2].SetRotationAsync(80, None);
            Assert.Equal((45, 0), (groups[0].Level, groups[1].Level));
            Assert.Equal(43, device.GlobalBlinds.Level);
            Assert.Equal(10, device.GlobalBlinds.Rotation);
            Assert.Equal((AutoModeEnum.Off, AutoModeEnum.Off), (device.GlobalBlinds.LevelAuto, device.GlobalBlinds.RotationAuto));

            // Groups 1 and 2 are still manual, so neither global flag turns Auto yet.
            await groups[0].SetAllAutoAsync(AutoModeEnum.Auto, None);
            Assert.Equal((AutoModeEnum.Off, AutoModeEnum.Off), (device.GlobalBlinds.LevelAuto, device.GlobalBlinds.RotationAuto));
            // Level auto and rotation auto are tracked apart: group 2 changed only its rotation,
            // so the global level flag can turn Auto before the rotation flag does.
            await groups[1].SetLevelAutoAsync(AutoModeEnum.Auto, None);
            Assert.Equal(AutoModeEnum.Auto, device.GlobalBlinds.LevelAuto);
            await groups[2].SetRotationAutoAsync(AutoModeEnum.Auto, None);
            Assert.Equal(AutoModeEnum.Auto, device.GlobalBlinds.RotationAuto);
        }

        [Fact]
        public async Task FanClampsToStepsOrPercentAndTurnsAutoOff()
        {
            // The Unified fan counts in steps, so 5 clamps to its top step, 3, and a direct set
            // turns auto off.
            var unified = (await ConnectAsync("Unified Sim")).Fan;
            await unified.SetFanSpeedAsync(5, None);
            Assert.Equal((3, AutoModeEnum.Off), (unified.Speed, unified.Auto));
            await unified.SetFanAutoAsync(AutoModeEnum.Auto, None);
            Assert.Equal(AutoModeEnum.Auto, unified.Auto);

            // The HVAC fan counts in percent: 150 clamps to 100 and -1 to 0, and its auto reads
            // Disabled rather than Off.
            var hvac = (await ConnectAsync("HVAC Sim")).Fan;
            await hvac.SetFanSpeedAsync(150, None);
            Assert.Equal(100, hvac.Speed);
            await hvac.SetFanSpeedAsync(-1, None);
            Assert.Equal((0, AutoModeEnum.Disabled), (hvac.Speed, hvac.Auto));
        }

        [Fact]
        public async Task SetpointIsClampedAndTemperatureDriftsTowardIt()
        {
            var temperature = (await ConnectAsync("Unified Sim")).Temperature;

            // 35 clamps to 30 and 10 clamps to 20, so the setpoint range is 20–30.
            await temperature.SetSetpointAsync(35, None);
            Assert.Equal(30, temperature.Setpoint);
            await temperature.SetSetpointAsync(10, None);
            Assert.Equal(20, temperature.Setpoint);
            // With the setpoint at the bottom of the range, the simulated temperature should fall
            // toward it.
            var before = temperature.Temperature;
            // A step every 25 ms; a busy machine may take longer.
            for (var waited = 0; waited < 5000 && temperature.Temperature > before - 0.01; waited += 50)
                await Task.Delay(50);
            // The temperature must have dropped by at least 0.01 and must not have gone below the
            // setpoint of 20.
            Assert.InRange(temperature.Temperature, 20, before - 0.01);
        }

        [Fact]
        public async Task ToggleActionsFlipAndOthersBecomeActive()
        {
            // ToDictionary throws if two actions share an index; the Unified device has no action
            // with index 1.
            var actions = (await ConnectAsync("Unified Sim")).CustomActions.ToDictionary(a => a.Index);

            Assert.DoesNotContain(1, actions.Keys);
            // The value passed is not simply stored: action 3 ends inactive after being set
            // active, and action 4 ends active after being set inactive. By the test's name, a
            // toggle flips its state and any other action becomes active.
            await actions[2].SetActiveAsync(true, None);
            await actions[3].SetActiveAsync(true, None);
            await actions[4].SetActiveAsync(false, None);
            Assert.Equal((true, false, true), (actions[2].IsActive, actions[3].IsActive, actions[4].IsActive));
        }

        /// <summary>
        /// Builds an unsaved preference with a new id from the given modifications, in the order
        /// they are given, for ApplyPreferenceAsync.
        /// </summary>
        private static PreferenceModel Preset(params IModificationModel[] modifications) => new PreferenceModel { Id = Guid.NewGuid(), Name = "Preset", Modifications = new List<IModificationModel>(modifications) };

        [Fact]
        public async Task PresetSetsLightsSetpointFanStepAndSnappedRotation()
        {
            var device = await ConnectAsync("Unified Sim");

            // One preset touches every section the Unified device has: lights 40, an absolute and
            // a relative setpoint, fan 34 percent, blind level 30 and rotation -30.
            await device.ApplyPreferenceAsync(Preset(
                new LightsModificationModel(new IModificationItemModel[] { new LightIntensityModificationItemModel { Value = 40 } }),
                new TemperatureModificationModel(new IModificationItemModel[] { new TemperatureAbsoluteSetpointModificationItemModel { Value = 25f }, new TemperatureRelativeSetpointModificationItemModel { Value = 2f } }),
                new FanModificationModel(new IModificationItemModel[] { new FanSpeedModificationItemModel { Value = 34 } }),
                new BlindsModificationModel(new IModificationItemModel[] { new BlindLevelModificationItemModel { Value = 30 }, new BlindRotationModificationItemModel { Value = -30 } })));

            // A preset sets lights like a direct set, with auto Off.
            Assert.Equal((40, AutoModeEnum.Off), (device.GlobalLights.Intensity, device.GlobalLights.Auto));
            // The setpoint ends at the absolute 25; the relative item does not move it on this
            // device.
            Assert.Equal(25, device.Temperature.Setpoint);
            // The preset's 34 percent becomes step 2 of the Unified fan's three steps.
            Assert.Equal(2, device.Fan.Speed);
            // Rotation -30 snaps to -45 on the global control and on every group, while level 30
            // is kept as given.
            Assert.Equal((30, -45), (device.GlobalBlinds.Level, device.GlobalBlinds.Rotation));
            Assert.All(device.BlindGroups, g => Assert.Equal((30, -45), (g.Level, g.Rotation)));
        }

        [Fact]
        public async Task PresetConvertsARelativeSetpointAndSkipsMissingSections()
        {
            // The HVAC device has no lights, so the lights modification must be skipped without
            // failing.
            var device = await ConnectAsync("HVAC Sim");

            await device.ApplyPreferenceAsync(Preset(
                new LightsModificationModel(new IModificationItemModel[] { new LightIntensityModificationItemModel { Value = 40 } }),
                new TemperatureModificationModel(new IModificationItemModel[] { new TemperatureAbsoluteSetpointModificationItemModel { Value = 25f }, new TemperatureRelativeSetpointModificationItemModel { Value = 2f } }),
                new FanModificationModel(new IModificationItemModel[] { new FanSpeedModificationItemModel { Value = 34 } })));

            // The setpoint is 3.6, or 2 × 1.8, checked to three decimal places, rather than the
            // absolute 25 or 25 + 2.
            Assert.Equal(3.6, device.Temperature.Setpoint, 3);
            // The HVAC fan keeps the preset value as a percent instead of converting it to steps.
            Assert.Equal(34, device.Fan.Speed);
        }
    }
}
