/*
 * Light scene entry for one group with a dim-support flag; intensity and color are nullable, so
 * either may be absent.
 */
using TORMETO.Shared.Enums;
using System.Drawing;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceSceneDetailLights : IDeviceSceneDetail
    {
        bool HasDimSupport { get; }
        int GroupIndex { get; }
        int? LightIntensity { get; }
        Color? LightColor { get; }
        AutoModeEnum AutoMode { get;}
    }
}
