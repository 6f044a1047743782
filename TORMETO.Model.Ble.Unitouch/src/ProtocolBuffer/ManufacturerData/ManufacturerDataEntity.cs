/*
 * Result of ManufacturerDataParser; each property keeps its default value when its tag is absent
 * from the bytes.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.ManufacturerData
{
    public class ManufacturerDataEntity
    {
        public bool IsInCommissioningMode { get; set; }
        public int Revision { get; set; }
        public DeviceSectionEnum Capabilities { get; set; }
    }
}
