/*
 * Holds the device-wide blind settings: which blind configuration applies and which global control
 * scheme drives the blinds.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Configurations
{
    public class BlindConfigurationModel : IBlindConfigurationModel
    {
        public BlindConfigurationEnum BlindConfiguration { get; set; }

        public GlobalControlSchemeEnum ControlScheme { get; set; }
    }
}
