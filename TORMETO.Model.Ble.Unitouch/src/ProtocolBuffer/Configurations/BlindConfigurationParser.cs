/*
 * Decodes a byte payload into a list of blind settings entries, one per group record. Parse checks
 * the list tag, steps over its length field, then walks consecutive group records, reading each
 * one's length prefix and passing exactly that many body bytes to ParseGroup. ParseGroup scans the
 * body byte by byte, treating a known byte as a tag and reading the value that follows it. Both
 * methods stop at the first length that would run past their buffer and return whatever was
 * decoded up to that point, so a truncated payload gives a shorter list or a partly filled entry.
 */
using System;
using System.Collections.Generic;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class BlindConfigurationParser : BaseParser
    {
        /// <summary>
        /// Only the first byte is compared with this value. The list's length field is read from
        /// index 2, so index 1 is stepped over without being checked.
        /// </summary>
        private const byte LIST_TAG_INDEX = 0x80;
        private const byte GROUP_TAG_INDEX = 0x08;
        private const byte INDEX_TAG_INDEX = 0x05;
        private const byte DISPLAY_NAME_TAG_INDEX = 0x0A;
        private const byte ROTATION_MODE_TAG_INDEX = 0x15;
        private const byte HAS_AUTO_TAG_INDEX = 0x1F;
        private const byte ENABLED_TAG_INDEX = 0x27;

        public List<BlindConfigurationEntity> Parse(byte[] payload)
        {
            List<BlindConfigurationEntity> blindConfigurationEntities = new List<BlindConfigurationEntity>();

            // A payload of three bytes or fewer, or one starting with any other byte, gives an
            // empty list.
            if (payload.Length > 3 && payload[0] == LIST_TAG_INDEX)
            {
                // Skips the tag at index 0, the byte at index 1 and the length field at index 2,
                // leaving offset on the first group tag. With a one-byte length field, offset is
                // 3.
                int offset = GetVariablePayloadSize(payload, 2) + 2;

                // Stops at the first byte that is not a group tag, or when fewer than two bytes
                // remain for a tag and its length prefix.
                while (payload.Length > offset + 1 && payload[offset] == GROUP_TAG_INDEX)
                {
                    // This is the width in bytes of the group's length prefix, not the size of the
                    // group itself.
                    int blindConfigurationGroupLength = GetVariablePayloadSize(payload, offset + 1);

                    if (!IsWithinPayload(payload, offset + 1, blindConfigurationGroupLength))
                    {
                        break;
                    }

                    int sizeInBytes = ParsingHelper.ToUnsignedInt(GetPayloadChunk(payload, offset + 1, blindConfigurationGroupLength));

                    // offset now sits on the last byte of the prefix, so the group body begins at
                    // offset + 1.
                    offset += blindConfigurationGroupLength;

                    if (!IsWithinPayload(payload, offset + 1, sizeInBytes))
                    {
                        break;
                    }

                    blindConfigurationEntities.Add(ParseGroup(GetPayloadChunk(payload, offset + 1, sizeInBytes)));

                    // Worked example: a group tag at 3 with a one-byte prefix holding 6 moves
                    // offset to 4. The body is then bytes 5 to 10, and offset ends at 11, the next
                    // group tag.
                    offset += sizeInBytes + 1;

                }
            }

            return blindConfigurationEntities;
        }

        /// <summary>
        /// Any field whose tag is absent from the group keeps its default of 0, null or false.
        /// </summary>
        private BlindConfigurationEntity ParseGroup(byte[] payload)
        {
            BlindConfigurationEntity blindConfigurationEntity = new BlindConfigurationEntity();

            // Each pass reads a tag at i, and offset counts the value bytes after it, so i +=
            // offset plus the loop's i++ lands on the next tag. Bytes that match no tag leave
            // offset at 0 and are stepped over one at a time.
            for (int i = 0; i < payload.Length; i++)
            {
                int offset = 0;

                switch (payload[i])
                {
                    case INDEX_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return blindConfigurationEntity;
                        }
                        offset = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, offset))
                        {
                            return blindConfigurationEntity;
                        }
                        byte[] indexByteArray = GetPayloadChunk(payload, i + 1, offset);
                        blindConfigurationEntity.Index = ParsingHelper.ToSignedInt(indexByteArray);
                        break;
                    case DISPLAY_NAME_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return blindConfigurationEntity;
                        }
                        int displayNameSize = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, displayNameSize))
                        {
                            return blindConfigurationEntity;
                        }
                        int displayNameLength = ParsingHelper.ToUnsignedInt(GetPayloadChunk(payload, i + 1, displayNameSize));
                        // A declared length of 0 ends the group. For a length n, only the first n
                        // − 1 bytes after the prefix are decoded into the name.
                        if (displayNameLength < 1 || !IsWithinPayload(payload, i + displayNameSize + 1, displayNameLength - 1))
                        {
                            return blindConfigurationEntity;
                        }
                        // Skips the prefix and all n declared bytes. With a one-byte prefix and n
                        // = 5, the name comes from bytes i + 2 to i + 5 and the next tag is read
                        // at i + 7.
                        offset = displayNameSize + displayNameLength;
                        byte[] displayNameByteArray = GetPayloadChunk(payload, i + displayNameSize + 1, displayNameLength - 1);
                        blindConfigurationEntity.DisplayName = ParsingHelper.ToUTF8String(displayNameByteArray);
                        break;
                    case ROTATION_MODE_TAG_INDEX:
                        if (i + 1 >= payload.Length)
                        {
                            return blindConfigurationEntity;
                        }
                        offset = GetVariablePayloadSize(payload, i + 1);
                        if (!IsWithinPayload(payload, i + 1, offset))
                        {
                            return blindConfigurationEntity;
                        }
                        byte[] rotationModeByteArray = GetPayloadChunk(payload, i + 1, offset);
                        blindConfigurationEntity.BlindConfiguration = (BlindConfigurationEnum)ParsingHelper.ToSignedInt(rotationModeByteArray);
                        break;
                    // Flag tags carry no value, so their presence alone sets the property and
                    // offset stays 0.
                    case HAS_AUTO_TAG_INDEX:
                        blindConfigurationEntity.HasAuto = true;
                        break;
                    case ENABLED_TAG_INDEX:
                        blindConfigurationEntity.Enabled = true;
                        break;
                }

                i += offset;
            }

            return blindConfigurationEntity;
        }

        private static bool IsWithinPayload(byte[] payload, int start, int length)
        {
            // Accepts a zero-length range that ends exactly at the payload's end. Comparing length
            // with payload.Length - start avoids computing start + length, which could overflow
            // int.
            return start >= 0 && length >= 0 && start <= payload.Length && length <= payload.Length - start;
        }
    }
}
