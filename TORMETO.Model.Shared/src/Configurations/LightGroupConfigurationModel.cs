/*
 * A plain settable record for one light group, with no logic: an Index, an enabled flag, a Name, a
 * LightConfigurationEnum value, a HasAuto flag and a MinCCT and MaxCCT pair.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Configurations
{
    public class LightGroupConfigurationModel : ILightGroupConfigurationModel
    {
        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        public LightConfigurationEnum Configuration { get; set; }

        public bool HasAuto { get; set; }

        public int MinCCT { get; set; }
        public int MaxCCT { get; set; }
    }
}
