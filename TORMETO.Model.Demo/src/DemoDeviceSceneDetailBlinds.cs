/*
 * Demo scene detail that holds one blind group's saved settings: its index, configuration,
 * optional level and rotation, and auto mode. Each property is set only from inside the assembly,
 * and all but BlindConfiguration go through the base SetProperty.
 */
namespace TORMETO.Model.Demo
{
    using TORMETO.Model.Shared;
    using TORMETO.Model.Shared.Interfaces.Sections;
    using TORMETO.Shared.Enums;

    public class DemoDeviceSceneDetailBlinds : DeviceSceneDetailBase, IDeviceSceneDetailBlinds
    {
        private int _groupIndex;
        private int? _blindLevel;
        private int? _blindRotation;
        private AutoModeEnum _autoMode;

        public BlindConfigurationEnum BlindConfiguration
        {
            get;
            internal set;
        }

        public int GroupIndex
        {
            get => this._groupIndex;
            internal set => this.SetProperty(ref this._groupIndex, value);
        }

        /// <summary>
        /// Level and rotation are nullable, so a detail can carry either one, both or neither.
        /// </summary>
        public int? BlindLevel
        {
            get => this._blindLevel;
            internal set => this.SetProperty(ref this._blindLevel, value);
        }

        public int? BlindRotation
        {
            get => this._blindRotation;
            internal set => this.SetProperty(ref this._blindRotation, value);
        }

        public AutoModeEnum AutoMode
        {
            get => this._autoMode;
            internal set => this.SetProperty(ref this._autoMode, value);
        }
    }
}
