/*
 * A plain settable record for one blind group of a device, with no logic: an Index, an enabled
 * flag, a Name, a BlindConfigurationEnum value and a HasAuto flag.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Configurations
{
    public class BlindGroupConfigurationModel : IBlindGroupConfigurationModel
    {
        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        public BlindConfigurationEnum BlindConfiguration { get; set; }

        public bool HasAuto { get; set; }
    }
}
