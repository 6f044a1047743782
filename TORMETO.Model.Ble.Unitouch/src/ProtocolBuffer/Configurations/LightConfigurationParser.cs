/*
 * Decodes a byte payload into a list of light settings entries, one per group record. It uses the
 * blind parser's layout except for the list header and two extra fields, MinCCT and MaxCCT. Parse
 * verifies the list tag, steps over the list's length field, then reads each group's length prefix
 * and hands exactly that many body bytes to ParseGroup. ParseGroup scans those bytes, treating
 * each known byte as a tag followed by its value, and fills one LightConfigurationEntity. Every
 * length is checked before use, and a failing check ends the list or the group while keeping what
 * was decoded so far.
 */
using TORMETO.Shared.Enums;
using System;
using System.Collections.Generic;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class LightConfigurationParser : BaseParser
    {
        /// <summary>
        /// Only payload[0] is compared with this value, and the list's length field starts right
        /// after it at index 1.
        /// </summary>
        private const byte LIST_TAG_INDEX = 0x78;
        private const byte GROUP_TAG_INDEX = 0x08;
        private const byte INDEX_TAG_INDEX = 0x05;
        private const byte DISPLAY_NAME_TAG_INDEX = 0x0A;
        private const byte CAPABILITIES_TAG_INDEX = 0x15;
        private const byte HAS_AUTO_TAG_INDEX = 0x1F;
        private const byte ENABLED_TAG_INDEX = 0x27;
        private const byte MIN_CCT_TAG_INDEX = 0x2C;
        private const byte MAX_CCT_TAG_INDEX = 0x34;

        public List<LightConfigurationEntity> Parse(byte[] payload)
        {
            List<LightConfigurationEntity> lightConfigurationEntities = new List<LightConfigurationEntity>();

            // At least three bytes are required; a shorter payload or any other first byte gives
            // an empty list.
            if (payload.Length > 2 && payload[0] == LIST_TAG_INDEX)
            {
                // Lands offset on the first group tag. With a one-byte length field at index 1,
                // offset is 2.
                int offset = GetVariablePayloadSize(payload, 1) + 1;

                while (payload.Length > offset + 1 && payload[offset] == GROUP_TAG_INDEX)
                {
                    int lightConfigurationGroupLength = GetVariablePayloadSize(payload, offset + 1);

                    if (!IsWithinPayload(payload, offset + 1, lightConfigurationGroupLength))
                    {
                        break;
                    }

                    // This is the value of the group's length prefix, which is the number of body
                    // bytes handed to ParseGroup.
                    int sizeInBytes = ParsingHelper.ToUnsignedInt(GetPayloadChunk(payload, offset + 1, lightConfigurationGroupLength));

                    offset += lightConfigurationGroupLength;

                    // offset now points at the prefix's last byte. A body that would pass the
                    // payload's end stops the loop, keeping the groups already added.
                    if (!IsWithinPayload(payload, offset + 1, sizeInBytes))
                    {
                        break;
                    }

                    lightConfigurationEntities.Add(ParseGroup(GetPayloadChunk(payload, offset + 1, sizeInBytes)));

                    // Moves past the body to the next group tag. For a tag at 2 with a one-byte
                    // prefix at 3 holding 8, the body is bytes 4 to 11 and offset becomes 12.
                    offset += sizeInBytes + 1;
                }
            }

            return lightConfigurationEntities;
        }

        private LightConfigurationEntity ParseGroup(byte[] payload)
        {
            LightConfigurationEntity lightConfigurationEntity = new LightConfigurationEntity();

            // Each pass reads a tag at i and sets offset to the number of bytes its value takes,
            // so i += offset plus i++ reaches the next tag. Unmatched bytes are skipped one at a
            // time, and absent tags leave their fields at 0, null or false.
            for (int i = 0; i < payload.Length; i++)
            {
                int offset = 0;

                switch (payload[i])
                {
                    case INDEX_TAG_INDEX:
                        // A tag in the last byte has no room for a value, so the entity is
                        // returned as it stands.
                        if (i + 1 >= payload.Length)
                        {
                            return lightConfigurationEntity;
                        }
                        offset = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, offset))
                        {
                            return lightConfigurationEntity;
                        }
                        byte[] indexByteArray = GetPayloadChunk(payload, i + 1, offset);
                        lightConfigurationEntity.Index = ParsingHelper.ToSignedInt(indexByteArray);
                        break;
                    case DISPLAY_NAME_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return lightConfigurationEntity;
                        }
                        int displayNameSize = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, displayNameSize))
                        {
                            return lightConfigurationEntity;
                        }
                        int displayNameLength = ParsingHelper.ToUnsignedInt(GetPayloadChunk(payload, i + 1, displayNameSize));
                        // A length of zero ends the group. For a length n, the name is decoded
                        // from the first n − 1 bytes after the prefix, while offset below skips
                        // all n.
                        if (displayNameLength < 1 || !IsWithinPayload(payload, i + displayNameSize + 1, displayNameLength - 1))
                        {
                            return lightConfigurationEntity;
                        }
                        // Example: a one-byte prefix holding 4 at i + 1 gives a name from bytes i
                        // + 2 to i + 4, and the next tag is read at i + 6.
                        offset = displayNameSize + displayNameLength;
                        byte[] displayNameByteArray = GetPayloadChunk(payload, i + displayNameSize + 1, displayNameLength - 1);
                        lightConfigurationEntity.DisplayName = ParsingHelper.ToUTF8String(displayNameByteArray);
                        break;
                    case CAPABILITIES_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return lightConfigurationEntity;
                        }
                        offset = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, offset))
                        {
                            return lightConfigurationEntity;
                        }
                        byte[] capabilitiesDimmerByteArray = GetPayloadChunk(payload, i + 1, offset);
                        lightConfigurationEntity.LightConfiguration = (LightConfigurationEnum)ParsingHelper.ToSignedInt(capabilitiesDimmerByteArray);
                        break;
                    case HAS_AUTO_TAG_INDEX:
                        lightConfigurationEntity.HasAuto = true;
                        break;
                    case ENABLED_TAG_INDEX:
                        lightConfigurationEntity.Enabled = true;
                        break;
                    // MinCCT and MaxCCT are read with ToUnsignedInt, unlike Index and
                    // LightConfiguration, which use ToSignedInt.
                    case MIN_CCT_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return lightConfigurationEntity;
                        }
                        offset = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, offset))
                        {
                            return lightConfigurationEntity;
                        }
                        byte[] minCCTByteArray = GetPayloadChunk(payload, i + 1, offset);
                        lightConfigurationEntity.MinCCT = ParsingHelper.ToUnsignedInt(minCCTByteArray);
                        break;
                    case MAX_CCT_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return lightConfigurationEntity;
                        }
                        offset = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, offset))
                        {
                            return lightConfigurationEntity;
                        }
                        byte[] maxCCTByteArray = GetPayloadChunk(payload, i + 1, offset);
                        lightConfigurationEntity.MaxCCT = ParsingHelper.ToUnsignedInt(maxCCTByteArray);
                        break;
                }

                i += offset;
            }

            return lightConfigurationEntity;
        }

        private static bool IsWithinPayload(byte[] payload, int start, int length)
        {
            // True only when the range from start to start + length fits inside the payload.
            // Comparing against payload.Length - start keeps a large length from overflowing the
            // sum.
            return start >= 0 && length >= 0 && start <= payload.Length && length <= payload.Length - start;
        }
    }
}
