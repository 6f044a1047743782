/*
 * Demo fan that keeps its mode, speed and auto state in memory and applies speed and auto requests
 * on a worker task instead of on a device.
 */
namespace TORMETO.Model.Demo
{
    using System.Threading;
    using System.Threading.Tasks;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Shared;
    using TORMETO.Shared.Enums;

    public class DemoDeviceFanModel : ObservableObject, IDeviceFanModel
    {
        private int _speed;
        private AutoModeEnum _auto;

        public FanModeEnum Mode
        {
            get;
            internal set;
        }

        public int Speed
        {
            get => this._speed;
            set => this.SetProperty(ref this._speed, value);
        }

        public bool HasAuto
        {
            get;
            internal set;
        }

        public AutoModeEnum Auto
        {
            get => this.HasAuto ? this._auto : AutoModeEnum.Disabled;
            set => this.SetProperty(ref this._auto, value);
        }

        public async Task SetFanSpeedAsync(int speed, CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                // The allowed range depends on Mode. Analog clamps to 0..100 and any other mode to
                // 0..3, so 150 becomes 100 in Analog and 3 otherwise, and -4 becomes 0 in both. A
                // manual speed also switches auto off.
                this.Speed = this.Mode == FanModeEnum.Analog ? speed > 100 ? 100 : speed < 0 ? 0 : speed : speed > 3 ? 3 : speed < 0 ? 0 : speed;
                this.Auto = AutoModeEnum.Off;
            });
        }

        public async Task SetFanAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            await Task.Run(() => this.Auto = auto);
        }
    }
}
