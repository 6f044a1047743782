/*
 * One light entry decoded by LightConfigurationParser.ParseGroup; fields whose tag is absent keep
 * their defaults, and MinCCT and MaxCCT come from unsigned reads.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class LightConfigurationEntity
    {
        public int Index { get; set; }
        public string DisplayName { get; set; }
        public LightConfigurationEnum LightConfiguration { get; set; }
        public bool HasAuto { get; set; }
        public bool Enabled { get; set; }
        public int MinCCT { get; set; }
        public int MaxCCT { get; set; }
    }
}
