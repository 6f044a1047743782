/*
 * Demo device that stands in for a real one. Connecting registers it as DemoModelManager's
 * connected device, which the demo section models read to reach their siblings, and starts a
 * background loop that changes EcoVue at random. Its section models are assigned from outside
 * through internal setters. ApplyPreferenceAsync walks a preference's modifications and routes
 * each supported item to the section models' async setters, converting values to the section's
 * units or steps on the way. Disconnecting stops the temperature simulation and the EcoVue loop
 * and clears the registration.
 */
namespace TORMETO.Model.Demo
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using TORMETO.Model.Shared.Interfaces;
    using TORMETO.Model.Shared.Interfaces.Configurations;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Model.Shared.Preferences;
    using TORMETO.Model.Shared.Preferences.Modifications;
    using TORMETO.Model.Shared.Preferences.Modifications.Items;
    using TORMETO.Shared;
    using TORMETO.Shared.Enums;
    using TORMETO.Shared.Util;

    public class DemoDeviceModel : ObservableObject, IDeviceModel
    {
        /// <summary>
        /// Milliseconds between random EcoVue changes, as passed to Task.Delay.
        /// </summary>
        private const int ECOVUE_SIMULATION_DELAY = 3000;

        private int _rssi;
        private EcoVueEnum _ecovue;
        /// <summary>
        /// Read by the EcoVue loop on a worker thread; clearing it in DisconnectAsync ends the loop
        /// after its current delay.
        /// </summary>
        private bool _connected;

        public Guid DeviceId
        {
            get;
            internal set;
        }

        public string DeviceMac
        {
            get;
            set;
        }

        public int RSSI
        {
            get => this._rssi;
            set => this.SetProperty(ref this._rssi, value);
        }

        public string Name
        {
            get;
            internal set;
        }

        public EcoVueEnum EcoVue
        {
            get => _ecovue;
            set => this.SetProperty(ref this._ecovue, value);
        }

        public IList<DeviceSectionEnum> OrderedDeviceSections
        {
            get;
            set;
        }

        public IDeviceTemperatureModel Temperature
        {
            get;
            internal set;
        }

        public IDeviceGlobalLightsModel GlobalLights
        {
            get;
            internal set;
        }

        public IEnumerable<IDeviceLightGroupModel> LightGroups
        {
            get;
            internal set;
        }

        public IDeviceFanModel Fan
        {
            get;
            internal set;
        }

        public IDeviceGlobalBlindsModel GlobalBlinds
        {
            get;
            internal set;
        }

        public IEnumerable<IDeviceBlindGroupModel> BlindGroups
        {
            get;
            internal set;
        }

        public IEnumerable<IDeviceSceneModel> Scenes
        {
            get;
            internal set;
        }

        public IEnumerable<IDeviceCustomActionModel> CustomActions
        {
            get;
            internal set;
        }

        public DemoDeviceModel()
        {
            this._rssi = -120;
        }

        public virtual async Task<IDeviceConfigurationModel> ConnectAsync(Action<DisconnectionReasonEnum> transientDisconnectionCallback = null, string passcode = null, CancellationToken cancellationToken = default)
        {
            await Task.Delay(10);
            // Must run before SimulateEcoVue and before any section call, because the demo section
            // models look up sibling models through this registration.
            DemoModelManager.Instance.DemoConnectedDevice = this;
            this._connected = true;

            this.SimulateEcoVue();

            // No configuration model is produced in demo mode, so callers receive null.
            return null;
        }

        public async Task DisconnectAsync()
        {
            await Task.Delay(10);

            (this.Temperature as DemoDeviceTemperatureModel)?.CancelSimulation();
            DemoModelManager.Instance.DemoConnectedDevice = null;
            this._connected = false;
        }

        public async Task ApplyPreferenceAsync(PreferenceModel preference, CancellationToken cancellationToken = default)
        {
            foreach (IModificationModel modification in preference.Modifications)
            {
                // Each modification is tried against the sections in a fixed order, and a section
                // handles it only if that section exists. Once the matching type is handled,
                // continue moves on to the next modification.
                if (this.GlobalLights != null)
                {
                    if (modification is LightsModificationModel lightsModification)
                    {
                        foreach (IModificationItemModel item in lightsModification.Items)
                        {
                            if (item is LightIntensityModificationItemModel lightsItemMod)
                            {
                                await this.GlobalLights.SetIntensityAsync(lightsItemMod.IntValue, cancellationToken);
                            }
                        }

                        continue;
                    }
                }

                if (this.Temperature != null)
                {
                    if (modification is TemperatureModificationModel tempModification)
                    {
                        foreach (IModificationItemModel item in tempModification.Items)
                        {
                            // Preference temperatures are in Celsius and are converted to the
                            // section's unit. Absolute items apply only in Absolute setpoint mode
                            // and relative ones only in Relative mode; other items are ignored.
                            if (item is TemperatureAbsoluteSetpointModificationItemModel absTempItemMod && this.Temperature.SetpointMode == TemperatureSetpointModeEnum.Absolute)
                            {
                                await this.Temperature.SetSetpointAsync(TemperatureHelper.ConvertTemperature(absTempItemMod.FloatValue, TemperatureUnitEnum.Celsius, this.Temperature.TemperatureUnit), cancellationToken);
                            }
                            else if (item is TemperatureRelativeSetpointModificationItemModel relTempItemMod && this.Temperature.SetpointMode == TemperatureSetpointModeEnum.Relative)
                            {
                                await this.Temperature.SetSetpointAsync(TemperatureHelper.ConvertTemperature(relTempItemMod.FloatValue, TemperatureUnitEnum.Celsius, this.Temperature.TemperatureUnit, true), cancellationToken);
                            }
                        }

                        continue;
                    }
                }

                if (this.Fan != null)
                {
                    if (modification is FanModificationModel fanModification)
                    {
                        foreach (IModificationItemModel item in fanModification.Items)
                        {
                            if (item is FanSpeedModificationItemModel fanItemMod)
                            {
                                // Non-analog fans take a 0..3 step, so the preference value is
                                // bucketed: 0 stays 0, anything else up to 33 gives 1, 34..67
                                // gives 2, and anything higher gives 3; for example, 50 gives 2.
                                // Analog fans receive the value unchanged.
                                int fanSpeed = this.Fan.Mode == FanModeEnum.Analog ? fanItemMod.IntValue : fanItemMod.IntValue == 0 ? 0 : fanItemMod.IntValue <= 33 ? 1 : fanItemMod.IntValue <= 67 ? 2 : 3;
                                await this.Fan.SetFanSpeedAsync(fanSpeed, cancellationToken);
                            }
                        }
                        continue;
                    }
                }

                if (this.GlobalBlinds != null)
                {
                    if (modification is BlindsModificationModel blindsModification)
                    {
                        foreach (IModificationItemModel item in blindsModification.Items)
                        {
                            if (item is BlindLevelModificationItemModel blindLevelItemMod)
                            {
                                await this.GlobalBlinds.SetLevelAsync(blindLevelItemMod.IntValue, cancellationToken);
                            }
                            else if (item is BlindRotationModificationItemModel blindRotationItemMod)
                            {
                                // Direct blinds ignore rotation items entirely, while their level
                                // items still apply.
                                if (this.GlobalBlinds.BlindConfiguration != BlindConfigurationEnum.Direct)
                                {
                                    int blindRotation = blindRotationItemMod.IntValue;
                                    if (this.GlobalBlinds.BlindConfiguration == BlindConfigurationEnum.Venetian)
                                    {
                                        // Venetian rotation snaps to 0, 30, 60 or 90 around the
                                        // midpoints: 14 gives 0, 15 gives 30, 50 gives 60 and 80
                                        // gives 90.
                                        blindRotation = blindRotation <= 14 ? 0 : blindRotation <= 44 ? 30 : blindRotation <= 74 ? 60 : 90;
                                    }
                                    else
                                    {
                                        // Other configurations snap to -90, -45, 0, 45 or 90: -70
                                        // gives -90, -30 gives -45, 20 gives 0, 40 gives 45 and 70
                                        // gives 90.
                                        blindRotation = blindRotation <= -68 ? -90 : blindRotation <= -23 ? -45 : blindRotation <= 22 ? 0 : blindRotation <= 67 ? 45 : 90;
                                    }

                                    await this.GlobalBlinds.SetRotationAsync(blindRotation, cancellationToken);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SimulateEcoVue()
        {
            // The task is started and not awaited, so ConnectAsync returns without waiting for the
            // loop.
            Task.Run(async () =>
            {
                Random rand = new Random();
                // The loop starts only if EcoVue is not None at connect time, and it stops once
                // the device is disconnected or EcoVue becomes None. Each pass waits three
                // seconds, then picks the enum value 1, 2 or 3.
                while (this._connected && this.EcoVue != EcoVueEnum.None)
                {
                    await Task.Delay(ECOVUE_SIMULATION_DELAY);
                    this.EcoVue = (EcoVueEnum)rand.Next(1, 4);
                }
            });
        }
    }
}
