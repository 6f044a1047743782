/*
 * Filled by ActionConfigurationParser.ParseAction; Enabled stays false unless the enabled tag
 * appears in the group.
 */
namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class ActionConfigurationEntity
    {
        public int Index { get; set; }
        public string DisplayName { get; set; }
        public bool Enabled { get; set; }
    }
}
