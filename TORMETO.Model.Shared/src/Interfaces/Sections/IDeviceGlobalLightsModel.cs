/*
 * Extends the light contract with a control scheme and a flag about showing global light controls.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceGlobalLightsModel : IDeviceLightModel
    {
        bool ShouldDisplayGlobalLightControls { get; }
        GlobalControlSchemeEnum ControlScheme { get; }
    }
}
