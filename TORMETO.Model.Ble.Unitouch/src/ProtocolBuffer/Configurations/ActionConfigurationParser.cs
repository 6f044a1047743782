using System.Collections.Generic;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class ActionConfigurationParser : BaseParser
    {
        private const byte LIST_TAG_INDEX = 0x88;
        private const byte GROUP_TAG_INDEX = 0x08;
        private const byte INDEX_TAG_INDEX = 0x05;
        private const byte DISPLAY_NAME_TAG_INDEX = 0x0A;
        private const byte ENABLED_TAG_INDEX = 0x27;

        /*
        136    <= List of Action Groups
        ======
            8    <= Action Group type
            ======
            24 <= payload size
                5         <= Group Index type
            Action 0            3 <= payload size  
                               -1 <= Group index actual value (coded with 0x80 to indicate that the value is negative)
                10          <= Display Name type
            Custom action 1     5 <= payload size                                                                                                              
                               "C", "u", "s", "t", "o", "m", " ", "1" <-- Display Name actual value
            -------------------------
            26 <= payload size
                5         <= Group Index type
            Action 0            3 <= payload size  
                             -15  <= Group index actual value (coded with 0x80 to indicate that the value is negative)
                10          <= Display Name type
            Custom action 2     5 <= payload size                                                                                                              
                               "C", "u", "s", "t", "o", "m", " ", "2" <-- Display Name actual value                                                                           

         */
        public List<ActionConfigurationEntity> Parse(byte[] payload)
        {
            var result = new List<ActionConfigurationEntity>();

            //3 = LIST_TAG_INDEX, global payload size and at least 1 GROUP_TAG_INDEX
            if (payload.Length > 3 && payload[0] == LIST_TAG_INDEX)
            {
                // The list length starts at offset 2. Adding 2 gives the offset of the first group
                // tag, so a one-byte length puts it at 3.
                int size = GetVariablePayloadSize(payload, 2) + 2;

                // Parsing stops at the end of data or at the first byte that is not a group tag.
                while (payload.Length > size && payload[size] == GROUP_TAG_INDEX)
                {
                    // size points at the group tag. The group length follows at size+1, and the
                    // group body follows that length.
                    int payloadSize = GetVariablePayloadSize(payload, size + 1);
                    int groupTagSize= GetPayloadChunk(payload, size + 1, payloadSize).ToUnsignedInt();
                    size+=payloadSize;
                    result.Add(ParseAction(GetPayloadChunk(payload, size+1, groupTagSize)));
                    // Moves size onto the next group tag. For example, a tag at 3 with a one-byte
                    // length of 24 gives a body at 5..28 and the next tag at 29.
                    size+=groupTagSize+1;
                }
            }

            return result;
        }

        /// <summary>
        /// Unknown tags advance i by one byte only, as if they carried no payload.
        /// </summary>
        private ActionConfigurationEntity ParseAction(byte[] payload)
        {
            var result = new ActionConfigurationEntity();
            int payloadSize = 0;
            for (int i = 0; i < payload.Length; i += (1 + payloadSize))
            {
                payloadSize = 0;

                switch (payload[i])
                {
                    case INDEX_TAG_INDEX:
                        payloadSize =  GetVariablePayloadSize(payload, i + 1);
                        byte[] indexBytes = GetPayloadChunk(payload, i + 1, payloadSize);
                        // The index bytes are decoded as signed, so negative group indexes are
                        // kept.
                        result.Index = indexBytes.ToSignedInt();
                        break;
                    case DISPLAY_NAME_TAG_INDEX:
                        int size = GetVariablePayloadSize(payload, i + 1);
                        int displayNameTagPayloadSize = GetPayloadChunk(payload, i + 1, size).ToUnsignedInt();
                        // Skips both the length bytes and the name bytes, so i lands on the next
                        // tag.
                        payloadSize = size + displayNameTagPayloadSize;
                        byte[] displayNameBytes = GetPayloadChunk(payload, i + 1 + size, displayNameTagPayloadSize-1);
                        result.DisplayName = displayNameBytes.ToUTF8String();
                        break;

                    case ENABLED_TAG_INDEX:
                        //Enabled property is sent only for enabled Actions
                        result.Enabled = true;
                        break;
                }
            }

            return result;
        }
    }
}
