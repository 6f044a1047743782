/*
 * Decodes manufacturer data by walking it from index 2 and treating each byte as a tag. The
 * commissioning tag has no value and only sets a flag. The revision and capabilities tags are
 * followed by a variable-length value, whose size comes from GetVariablePayloadSize and whose
 * number comes from ToUnsignedInt. Any other byte is skipped as a one-byte tag.
 */
using TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.ManufacturerData
{
    public class ManufacturerDataParser : BaseParser
    {
        private const byte COMMISSIONINGMODE_TAG_INDEX = 0x07;
        private const byte REVISION_TAG_INDEX = 0x0C;
        private const byte CAPABILITIES_TAG_INDEX = 0x14;

        public ManufacturerDataEntity Parse(byte[] manufacturerData)
        {
            var builder = new ManufacturerDataEntity();
            // Holds the value length of the tag just read, because the loop advances by 1 +
            // payload.
            int payload = 0;

            //Start at 2 because 0 and 1 are the length of the data and the adv data type
            for (int i = 2; i < manufacturerData.Length; i += (1 + payload))
            {
                // Reset so value-less and unknown tags advance by exactly one byte.
                payload = 0;

                switch (manufacturerData[i])
                {
                    case COMMISSIONINGMODE_TAG_INDEX:
                        builder.IsInCommissioningMode = true;
                        break;
                    case REVISION_TAG_INDEX:
                        // Example: tag 0x0C followed by 0x85 0x01 gives a 2-byte value because
                        // 0x85 has its top bit set. ToUnsignedInt then yields 5 + (1 << 7) = 133,
                        // and i moves on by 3.
                        payload = GetVariablePayloadSize(manufacturerData, i + 1);
                        byte[] byterevisionPayload = GetPayloadChunk(manufacturerData, i + 1, payload);
                        builder.Revision = byterevisionPayload.ToUnsignedInt();
                        break;
                    case CAPABILITIES_TAG_INDEX:
                        payload = GetVariablePayloadSize(manufacturerData, i + 1);
                        byte[] bytecapabilitiesPayload = GetPayloadChunk(manufacturerData, i + 1, payload);
                        builder.Capabilities = (DeviceSectionEnum) bytecapabilitiesPayload.ToUnsignedInt();
                        break;
                }
            }

            return builder;
        }
    }
}
