/*
 * Read-only global light settings: whether global light controls are shown and their control
 * scheme.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface ILightConfigurationModel
    {
        bool ShouldDisplayGlobalLightControls { get; }
        GlobalControlSchemeEnum ControlScheme { get; }
    }
}
