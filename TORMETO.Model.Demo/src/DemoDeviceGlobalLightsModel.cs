/*
 * Demo global lights control that stores an overall intensity and auto state and fans changes out
 * to the connected device's light groups. Intensity goes only to groups without the CCT flag,
 * while auto goes to every group. A manual intensity change first turns auto off everywhere
 * through SetAutoAsync.
 */
namespace TORMETO.Model.Demo
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Shared;
    using TORMETO.Shared.Enums;

    public class DemoDeviceGlobalLightsModel : ObservableObject, IDeviceGlobalLightsModel
    {
        private int _intensity;
        private AutoModeEnum _auto;

        public int Intensity
        {
            get => this._intensity;
            set => this.SetProperty(ref this._intensity, value);
        }

        public bool HasAuto
        {
            get;
            internal set;
        }

        public AutoModeEnum Auto
        {
            // Reports Disabled whenever HasAuto is false, even though the setter keeps storing the
            // value.
            get => this.HasAuto ? this._auto : AutoModeEnum.Disabled;
            set => this.SetProperty(ref this._auto, value);
        }

        public bool ShouldDisplayGlobalLightControls
        {
            get;
            internal set;
        }

        public GlobalControlSchemeEnum ControlScheme
        {
            get;
            internal set;
        }

        public async Task SetIntensityAsync(int intensity, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                // Clamped to 0..100 first, and each group receives the clamped value; for example,
                // -10 stores 0.
                this.Intensity = intensity > 100 ? 100 : intensity < 0 ? 0 : intensity;
                await this.SetAutoAsync(AutoModeEnum.Off, cancellationToken);
                // Groups flagged CCT are skipped. Their intensity is clamped to MinCCT..MaxCCT in
                // the group model, so the global 0..100 value does not overwrite it.
                foreach (DemoDeviceLightGroupModel lg in DemoModelManager.Instance.DemoConnectedDevice.LightGroups?.Where(lg => !lg.LightConfiguration.HasFlag(LightConfigurationEnum.CCT)) ?? Enumerable.Empty<IDeviceLightGroupModel>())
                {
                    lg.Intensity = this.Intensity;
                }
            }, cancellationToken);
        }

        public Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            // Raise and lower step by 5 and rely on SetIntensityAsync for clamping, so 97 raised
            // gives 100.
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
                foreach (DemoDeviceLightGroupModel lg in DemoModelManager.Instance.DemoConnectedDevice?.LightGroups ?? Enumerable.Empty<IDeviceLightGroupModel>())
                {
                    lg.Auto = auto;
                }
            }, cancellationToken);
        }
    }
}
