/*
 * Models one blind group whose changes roll up into the GlobalBlinds of
 * DemoModelManager.Instance.DemoConnectedDevice, which must be a DemoDeviceGlobalBlindsModel. Each
 * public setter runs on Task.Run, updates this group first and then recomputes the global value
 * from every group in BlindGroups. Level and rotation become the rounded average, and an auto mode
 * becomes Auto only when all groups report Auto. A manual level or rotation change switches that
 * axis's auto mode to Off, so SetLevelAsync and SetRotationAsync call the auto setters before they
 * write the global average.
 */
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Demo
{
    public class DemoDeviceBlindGroupModel : ObservableObject, IDeviceBlindGroupModel
    {
        public int Index { get; internal set; }
        public string Name { get; internal set; }
        private int _level;
        public int Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }
        private int _rotation;
        public int Rotation
        {
            get => _rotation;
            set => SetProperty(ref _rotation, value);
        }
        public BlindConfigurationEnum BlindConfiguration { get; internal set; }
        public bool HasAuto { get; internal set; }
        private AutoModeEnum _levelAuto;
        public AutoModeEnum LevelAuto
        {
            // Reports Disabled whenever HasAuto is false, while the setter still stores the value.
            // The auto setters below read back through this getter, so such a group pushes
            // Disabled to GlobalBlinds.
            get { if (!HasAuto) { return AutoModeEnum.Disabled; } return _levelAuto; }
            set => SetProperty(ref _levelAuto, value);
        }
        private AutoModeEnum _rotationAuto;
        public AutoModeEnum RotationAuto
        {
            get { if (!HasAuto) { return AutoModeEnum.Disabled; } return _rotationAuto; }
            set => SetProperty(ref _rotationAuto, value);
        }
        public bool IsEnabled { get; internal set; } = true;


        /// <summary>
        /// The token passed to Task.Run stops the work only if it is cancelled before the delegate
        /// starts.
        /// </summary>
        public async Task SetLevelAsync(int level, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                // Clamps to 0..100, so 130 becomes 100 and -5 becomes 0. The global level is then
                // the average of all groups, and Convert.ToInt32 rounds halves to even, so levels
                // 40 and 45 give 42.
                this.Level = level > 100 ? 100 : level < 0 ? 0 : level;
                await SetLevelAutoAsync(AutoModeEnum.Off, cancellationToken);
                ((DemoModelManager.Instance.DemoConnectedDevice.GlobalBlinds) as DemoDeviceGlobalBlindsModel).Level = Convert.ToInt32(DemoModelManager.Instance.DemoConnectedDevice.BlindGroups.ToList().Select(bg => bg.Level).Average());
            }, cancellationToken);
        }
        public async Task SetRotationAsync(int rotation, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                // Rotation is stored as given, without the 0..100 clamp that level gets.
                this.Rotation = rotation;
                await SetRotationAutoAsync(AutoModeEnum.Off, cancellationToken);
                ((DemoModelManager.Instance.DemoConnectedDevice.GlobalBlinds) as DemoDeviceGlobalBlindsModel).Rotation = Convert.ToInt32(DemoModelManager.Instance.DemoConnectedDevice.BlindGroups.ToList().Select(bg => bg.Rotation).Average());
            }, cancellationToken);
        }
        public async Task SetLevelAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                this.LevelAuto = auto;
                // Read back through the getter instead of using auto, so a group without HasAuto
                // yields Disabled here.
                AutoModeEnum autoMode = this.LevelAuto;
                if (LevelAuto == AutoModeEnum.Auto)
                {
                    // Any group not in Auto downgrades the global mode to Off. For example, three
                    // groups with two in Auto and one in Off give Off.
                    foreach (var bg in DemoModelManager.Instance.DemoConnectedDevice.BlindGroups)
                    {
                        if (bg.LevelAuto != AutoModeEnum.Auto)
                        {
                            autoMode = AutoModeEnum.Off;
                            break;
                        }
                    }
                }
                (DemoModelManager.Instance.DemoConnectedDevice.GlobalBlinds as DemoDeviceGlobalBlindsModel).LevelAuto = autoMode;
            }, cancellationToken);
        }
        public async Task SetRotationAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                this.RotationAuto = auto;
                AutoModeEnum autoMode = this.RotationAuto;
                if (RotationAuto == AutoModeEnum.Auto)
                {
                    foreach (var bg in DemoModelManager.Instance.DemoConnectedDevice.BlindGroups)
                    {
                        if (bg.RotationAuto != AutoModeEnum.Auto)
                        {
                            autoMode = AutoModeEnum.Off;
                            break;
                        }
                    }
                }
                (DemoModelManager.Instance.DemoConnectedDevice.GlobalBlinds as DemoDeviceGlobalBlindsModel).RotationAuto = autoMode;
            }, cancellationToken);
        }
        /// <summary>
        /// Steps of 5 pass through SetLevelAsync's clamp, so raising 98 gives 100 and lowering 3
        /// gives 0. Both also turn level auto Off.
        /// </summary>
        public Task ApplyRaiseAsync(CancellationToken cancellationToken) => SetLevelAsync(Level + 5, cancellationToken);
        public Task ApplyLowerAsync(CancellationToken cancellationToken) => SetLevelAsync(Level - 5, cancellationToken);
        /// <summary>
        /// Applies one mode to both axes and recomputes both global modes with the same all-groups
        /// rule. Both results are written to GlobalBlinds together at the end.
        /// </summary>
        public async Task SetAllAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                this.LevelAuto = auto;
                this.RotationAuto = auto;
                AutoModeEnum levelAutoMode = this.LevelAuto;
                AutoModeEnum rotationAutoMode = this.RotationAuto;
                if (LevelAuto == AutoModeEnum.Auto)
                {
                    foreach (var bg in DemoModelManager.Instance.DemoConnectedDevice.BlindGroups)
                    {
                        if (bg.LevelAuto != AutoModeEnum.Auto)
                        {
                            levelAutoMode = AutoModeEnum.Off;
                            break;
                        }
                    }
                }
                if (RotationAuto == AutoModeEnum.Auto)
                {
                    foreach (var bg in DemoModelManager.Instance.DemoConnectedDevice.BlindGroups)
                    {
                        if (bg.RotationAuto != AutoModeEnum.Auto)
                        {
                            rotationAutoMode = AutoModeEnum.Off;
                            break;
                        }
                    }
                }
                var gb = DemoModelManager.Instance.DemoConnectedDevice.GlobalBlinds as DemoDeviceGlobalBlindsModel;
                gb.LevelAuto = levelAutoMode;
                gb.RotationAuto = rotationAutoMode;
            }, cancellationToken);
        }
    }
}
