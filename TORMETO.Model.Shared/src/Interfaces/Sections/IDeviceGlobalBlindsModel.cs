/*
 * Extends the blind contract with a GlobalControlSchemeEnum control scheme.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceGlobalBlindsModel : IDeviceBlindModel
    {
        GlobalControlSchemeEnum ControlScheme { get; }
    }
}
