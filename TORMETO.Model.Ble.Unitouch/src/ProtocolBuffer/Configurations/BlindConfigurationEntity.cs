/*
 * Plain data holder for one blind entry: index, display name, configuration kind, auto support and
 * enabled flag, with no logic of its own.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class BlindConfigurationEntity
    {
        public int Index { get; set; }
        public string DisplayName { get; set; }
        public BlindConfigurationEnum BlindConfiguration { get; set; }
        public bool HasAuto { get; set; }
        public bool Enabled { get; set; }
    }
}
