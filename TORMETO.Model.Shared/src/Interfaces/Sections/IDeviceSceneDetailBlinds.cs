/*
 * Blind scene entry whose level and rotation are nullable, so either may be absent.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceSceneDetailBlinds : IDeviceSceneDetail
    {
        BlindConfigurationEnum BlindConfiguration { get; }
        int GroupIndex { get; }
        int? BlindLevel { get; }
        int? BlindRotation { get; }
        AutoModeEnum AutoMode { get; }
    }
}
