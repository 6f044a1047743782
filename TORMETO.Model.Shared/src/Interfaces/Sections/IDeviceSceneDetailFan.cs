/*
 * Fan scene entry with a non-nullable speed and an auto mode.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceSceneDetailFan : IDeviceSceneDetail
    {
        int FanSpeed { get; }
        AutoModeEnum AutoMode { get; }
    }
}
