/*
 * A plain settable record of device-wide light settings: whether global light controls are shown
 * and which global control scheme applies.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Configurations
{
    public class LightConfigurationModel : ILightConfigurationModel
    {
        public bool ShouldDisplayGlobalLightControls { get; set; }

        public GlobalControlSchemeEnum ControlScheme { get; set; }
    }
}
