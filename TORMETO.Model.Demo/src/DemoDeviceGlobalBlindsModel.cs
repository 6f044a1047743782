/*
 * Demo global blinds control that keeps level, rotation and two auto states, and pushes each
 * change down to every blind group of the device that DemoModelManager marks as connected. The
 * level and rotation setters go through the matching auto setter first, so a manual change turns
 * auto off both globally and on each group. The group values are then written straight to their
 * properties. When no device is connected, the group loops run over an empty sequence and only the
 * global values change.
 */
namespace TORMETO.Model.Demo
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Shared;
    using TORMETO.Shared.Enums;

    public class DemoDeviceGlobalBlindsModel : ObservableObject, IDeviceGlobalBlindsModel
    {
        private int _level;
        private int _rotation;
        private AutoModeEnum _levelAuto;
        private AutoModeEnum _rotationAuto;

        public BlindConfigurationEnum BlindConfiguration
        {
            get;
            internal set;
        }

        public GlobalControlSchemeEnum ControlScheme
        {
            get;
            internal set;
        }

        public int Level
        {
            get => this._level;
            set => this.SetProperty(ref this._level, value);
        }

        public int Rotation
        {
            get => this._rotation;
            set => this.SetProperty(ref this._rotation, value);
        }

        public bool HasAuto
        {
            get;
            internal set;
        }

        public AutoModeEnum LevelAuto
        {
            // While HasAuto is false the getter reports Disabled whatever is stored. The setter
            // still stores the value, so it reappears if HasAuto later becomes true.
            get => this.HasAuto ? this._levelAuto : AutoModeEnum.Disabled;
            set => this.SetProperty(ref this._levelAuto, value);
        }

        public AutoModeEnum RotationAuto
        {
            get => this.HasAuto ? this._rotationAuto : AutoModeEnum.Disabled;
            set => this.SetProperty(ref this._rotationAuto, value);
        }

        public async Task SetLevelAsync(int level, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                // Clamps to 0..100 before storing, and the groups receive the clamped value rather
                // than the argument; for example, 120 becomes 100 for the global model and for
                // every group.
                this.Level = level > 100 ? 100 : level < 0 ? 0 : level;
                await this.SetLevelAutoAsync(AutoModeEnum.Off, cancellationToken);
                // Each group is cast to DemoDeviceBlindGroupModel so its properties can be
                // written; a group of any other type would make the cast throw.
                foreach (DemoDeviceBlindGroupModel bg in DemoModelManager.Instance.DemoConnectedDevice?.BlindGroups ?? Enumerable.Empty<IDeviceBlindGroupModel>())
                {
                    bg.Level = this.Level;
                }
            }, cancellationToken);
        }

        public async Task SetRotationAsync(int rotation, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                // Unlike level, rotation is stored and forwarded exactly as given.
                // ApplyPreferenceAsync on the device snaps preference rotations to fixed steps
                // before calling this.
                this.Rotation = rotation;
                await this.SetRotationAutoAsync(AutoModeEnum.Off, cancellationToken);
                foreach (DemoDeviceBlindGroupModel bg in DemoModelManager.Instance.DemoConnectedDevice?.BlindGroups ?? Enumerable.Empty<IDeviceBlindGroupModel>())
                {
                    bg.Rotation = rotation;
                }
            }, cancellationToken);
        }

        public async Task SetLevelAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                this.LevelAuto = auto;
                foreach (DemoDeviceBlindGroupModel bg in DemoModelManager.Instance.DemoConnectedDevice?.BlindGroups ?? Enumerable.Empty<IDeviceBlindGroupModel>())
                {
                    bg.LevelAuto = auto;
                }
            }, cancellationToken);
        }

        public async Task SetRotationAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                this.RotationAuto = auto;
                foreach (DemoDeviceBlindGroupModel bg in DemoModelManager.Instance.DemoConnectedDevice?.BlindGroups ?? Enumerable.Empty<IDeviceBlindGroupModel>())
                {
                    bg.RotationAuto = auto;
                }
            }, cancellationToken);
        }

        public Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            // Steps by 5 through SetLevelAsync, so the clamp and the auto-off both apply: at 98 a
            // raise gives 100, and at 3 a lower gives 0.
            return this.SetLevelAsync(this.Level + 5, cancellationToken);
        }

        public Task ApplyLowerAsync(CancellationToken cancellationToken)
        {
            return this.SetLevelAsync(this.Level - 5, cancellationToken);
        }

        public async Task SetAllAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                // Sets both auto states on the global model, then on every group, in one pass.
                this.LevelAuto = this.RotationAuto = auto;
                foreach (DemoDeviceBlindGroupModel bg in DemoModelManager.Instance.DemoConnectedDevice?.BlindGroups ?? Enumerable.Empty<IDeviceBlindGroupModel>())
                {
                    bg.LevelAuto = bg.RotationAuto = auto;
                }
            }, cancellationToken);
        }
    }
}
