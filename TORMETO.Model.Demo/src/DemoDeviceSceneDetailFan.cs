/*
 * Demo scene detail that stores a fan speed and an auto mode for a scene; both are set only from
 * inside the assembly through the base SetProperty.
 */
namespace TORMETO.Model.Demo
{
    using TORMETO.Model.Shared;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Shared.Enums;

    public class DemoDeviceSceneDetailFan : DeviceSceneDetailBase, IDeviceSceneDetailFan
    {
        private int _fanSpeed;
        private AutoModeEnum _autoMode;

        public int FanSpeed
        {
            get => this._fanSpeed;
            internal set => this.SetProperty(ref this._fanSpeed, value);
        }

        public AutoModeEnum AutoMode
        {
            get => this._autoMode;
            internal set => this.SetProperty(ref this._autoMode, value);
        }
    }
}
