/*
 * Demo light group that stores intensity, color and auto state, and after each intensity or auto
 * change recomputes the matching state on the connected device's global lights model. Intensity is
 * clamped to MinCCT..MaxCCT for groups with the CCT flag and to 0..100 otherwise. The global
 * intensity becomes the rounded average of the non-CCT groups. The global auto is Auto only when
 * every group is in Auto.
 */
namespace TORMETO.Model.Demo
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Shared;
    using TORMETO.Shared.Enums;

    public class DemoDeviceLightGroupModel : ObservableObject, IDeviceLightGroupModel
    {
        private int _intensity;
        private Color? _color;
        private AutoModeEnum _autoMode;

        public int Index
        {
            get;
            internal set;
        }

        public string Name
        {
            get;
            internal set;
        }

        public int Intensity
        {
            get => this._intensity;
            set => this.SetProperty(ref this._intensity, value);
        }

        public bool IsEnabled
        {
            get;
            internal set;
        } = true;

        public LightConfigurationEnum LightConfiguration
        {
            get;
            internal set;
        }

        public Color? Color
        {
            get => this._color;
            set => this.SetProperty(ref this._color, value);
        }

        public int MinCCT
        {
            get;
            internal set;
        }

        public int MaxCCT
        {
            get;
            internal set;
        }

        public bool HasAuto
        {
            get;
            internal set;
        }

        public AutoModeEnum Auto
        {
            // With HasAuto false this reports Disabled, which also counts as not Auto in the
            // all-groups check in SetAutoAsync.
            get => this.HasAuto ? this._autoMode : AutoModeEnum.Disabled;
            set => this.SetProperty(ref this._autoMode, value);
        }

        public async Task SetIntensityAsync(int intensity, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                if (this.LightConfiguration.HasFlag(LightConfigurationEnum.CCT))
                {
                    // For a CCT group with MinCCT 20 and MaxCCT 80, a request of 90 stores 80 and
                    // a request of 10 stores 20.
                    this.Intensity = intensity > this.MaxCCT ? this.MaxCCT : intensity < this.MinCCT ? this.MinCCT : intensity;
                }
                else
                {
                    this.Intensity = intensity > 100 ? 100 : intensity < 0 ? 0 : intensity;
                }

                // A manual intensity turns this group's auto off. Through SetAutoAsync this also
                // passes Off on to the global auto, or Disabled when HasAuto is false.
                await this.SetAutoAsync(AutoModeEnum.Off, cancellationToken);

                DemoDeviceGlobalLightsModel m = DemoModelManager.Instance.DemoConnectedDevice.GlobalLights as DemoDeviceGlobalLightsModel;
                // Only non-CCT groups count toward the global intensity, and this group's new
                // value is already stored, so it is included. With no such groups the global
                // intensity is left unchanged.
                var lightGroupsWithIntensities = DemoModelManager.Instance.DemoConnectedDevice.LightGroups.Where(lg => !lg.LightConfiguration.HasFlag(LightConfigurationEnum.CCT)).ToList();
                if (lightGroupsWithIntensities.Any())
                {
                    // Convert.ToInt32 rounds halves to even: groups at 40 and 61 average 50.5 and
                    // give 50, while groups at 41 and 62 average 51.5 and give 52.
                    m.Intensity = Convert.ToInt32(lightGroupsWithIntensities.Average(lg => lg.Intensity));
                }
            }, cancellationToken);
        }

        public Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            return this.SetIntensityAsync(this.Intensity + 5, cancellationToken);
        }

        public Task ApplyLowerAsync(CancellationToken cancellationToken)
        {
            return this.SetIntensityAsync(this.Intensity - 5, cancellationToken);
        }

        public async Task SetAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                this.Auto = auto;
                // Reads the getter back, so a group without auto support sends Disabled instead of
                // the requested mode.
                AutoModeEnum modeToSendToGlobalLights = this.Auto;
                if (this.Auto == AutoModeEnum.Auto)
                {
                    foreach (DemoDeviceLightGroupModel lg in DemoModelManager.Instance.DemoConnectedDevice.LightGroups)
                    {
                        if (lg.Auto != AutoModeEnum.Auto)
                        {
                            modeToSendToGlobalLights = AutoModeEnum.Off;
                            break;
                        }
                    }
                }

                (DemoModelManager.Instance.DemoConnectedDevice.GlobalLights as DemoDeviceGlobalLightsModel).Auto = modeToSendToGlobalLights;
            }, cancellationToken);
        }

        public async Task SetColorAsync(Color color, CancellationToken cancellationToken)
        {
            await Task.Run(() => this.Color = color, cancellationToken);
        }
    }
}
