/*
 * Exposes read-only blind settings: the blind configuration kind and the global control scheme.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface IBlindConfigurationModel
    {
        BlindConfigurationEnum BlindConfiguration { get; }
        GlobalControlSchemeEnum ControlScheme { get; }
    }
}
