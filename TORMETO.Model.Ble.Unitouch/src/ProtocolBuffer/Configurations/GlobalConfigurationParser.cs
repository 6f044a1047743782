/*
 * Decodes a flat payload of tagged fields into one GlobalConfigurationEntity. Parse walks the
 * bytes once: at each position it reads a variable-width tag, matches its integer value against
 * the constants below, reads the value that follows and advances past it. Flag tags, and tags that
 * match no constant, consume no value bytes, so the scan resumes at the byte right after the tag.
 * A field whose width would pass the end of the payload ends parsing, and the entity is returned
 * with what was decoded so far. An empty payload yields an entity with all defaults.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations
{
    public class GlobalConfigurationParser : BaseParser
    {
        /// <summary>
        /// Unlike the light and blind group parsers, which compare single bytes, these constants
        /// are compared with the integer read from the whole tag field. Values above 0x7F, such as
        /// 0xAC and 0xB4, are therefore matched as whole integers.
        /// </summary>
        private const int TEMPERATURE_UNIT_TAG_INDEX = 0x0D;
        private const int TEMPERATURE_SETPOINT_MINIMUM_TAG_INDEX = 0x16;
        private const int TEMPERATURE_SETPOINT_MAXIMUM_TAG_INDEX = 0x1E;
        private const int TEMPERATURE_SETPOINT_STEP_TAG_INDEX = 0x26;
        private const int TEMPERATURE_DISPLAY_PRECISION_TAG_INDEX = 0x2E;
        private const int TEMPERATURE_SETPOINT_MODE_TAG_INDEX = 0x35;
        private const int HAS_GLOBAL_LIGHT_CONTROLS_TAG_INDEX = 0x3F;
        private const int FAN_STEP_COUNT_TAG_INDEX = 0x45;
        private const int FAN_HAS_AUTO_TAG_INDEX = 0x4F;
        private const int GLOBAL_BLIND_ROTATION_MODE_TAG_INDEX = 0x55;
        private const int HAS_HUMIDITY_TAG_INDEX = 0x5F;
        private const int HAS_CO2_TAG_INDEX = 0x67;
        private const int HAS_AMBIENT_TEMPERATURE_TAG_INDEX = 0x6F;
        private const int HAS_ECOVUE_TAG_INDEX = 0x77;
        private const int GLOBAL_LIGHT_CONTROL_TAG_INDEX = 0xAC;
        private const int GLOBAL_BLIND_CONTROL_TAG_INDEX = 0xB4;

        public GlobalConfigurationEntity Parse(byte[] payload)
        {
            GlobalConfigurationEntity globalConfigurationEntity = new GlobalConfigurationEntity();

            for (int i = 0; i < payload.Length; i++)
            {
                int offset = 0;

                // This is the width in bytes of the tag field at i, and the tag's value is read
                // from exactly that many bytes.
                int tagSize = GetVariablePayloadSize(payload, i);
                if (!IsWithinPayload(payload, i, tagSize))
                {
                    return globalConfigurationEntity;
                }
                int tagIndex = ParsingHelper.ToUnsignedInt(GetPayloadChunk(payload, i, tagSize));

                // i now points at the first byte of the value, or just past the tag when the tag
                // has no value.
                i += tagSize;

                switch (tagIndex)
                {
                    case TEMPERATURE_UNIT_TAG_INDEX:
                        // Variable-width values get their width from GetVariablePayloadSize. The
                        // setpoint floats below instead use a fixed sizeof(float) of four bytes,
                        // read with ParsingHelper.ToFloat.
                        offset = GetVariablePayloadSize(payload, i);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] temperatureUnitByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.TemperatureUnit = (TemperatureUnitEnum)ParsingHelper.ToSignedInt(temperatureUnitByteArray);
                        break;
                    case TEMPERATURE_SETPOINT_MINIMUM_TAG_INDEX:
                        // Example: a one-byte tag at 0 leaves i at 1, so the float is bytes 1 to
                        // 4. Then i += 3 followed by the loop's i++ puts the next tag at 5.
                        offset = sizeof(float);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] temperatureMinimumSetpointByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.TemperatureMinimumSetpoint = ParsingHelper.ToFloat(temperatureMinimumSetpointByteArray);
                        break;
                    case TEMPERATURE_SETPOINT_MAXIMUM_TAG_INDEX:
                        offset = sizeof(float);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] temperatureMaximumSetpointByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.TemperatureMaximumSetpoint = ParsingHelper.ToFloat(temperatureMaximumSetpointByteArray);
                        break;
                    case TEMPERATURE_SETPOINT_STEP_TAG_INDEX:
                        offset = sizeof(float);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] temperatureSetpointStepByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.TemperatureSetpointStep = ParsingHelper.ToFloat(temperatureSetpointStepByteArray);
                        break;
                    case TEMPERATURE_DISPLAY_PRECISION_TAG_INDEX:
                        offset = sizeof(float);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] temperatureDisplayPrecisionByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.TemperatureDisplayPrecision = ParsingHelper.ToFloat(temperatureDisplayPrecisionByteArray);
                        break;
                    case TEMPERATURE_SETPOINT_MODE_TAG_INDEX:
                        offset = GetVariablePayloadSize(payload, i);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] temperatureUnsSetpointModeByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.TemperatureSetpointMode = (TemperatureSetpointModeEnum)ParsingHelper.ToSignedInt(temperatureUnsSetpointModeByteArray);
                        break;
                    // Flag tags leave offset at 0. Then i += -1 and the loop's i++ together bring
                    // i back to the byte right after the tag.
                    case HAS_GLOBAL_LIGHT_CONTROLS_TAG_INDEX:
                        globalConfigurationEntity.HasGlobalLightControls = true;
                        break;
                    case FAN_STEP_COUNT_TAG_INDEX:
                        offset = GetVariablePayloadSize(payload, i);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] fanStepCountByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.FanStepCount = ParsingHelper.ToSignedInt(fanStepCountByteArray);
                        break;
                    case FAN_HAS_AUTO_TAG_INDEX:
                        globalConfigurationEntity.FanHasAuto = true;
                        break;
                    case GLOBAL_BLIND_ROTATION_MODE_TAG_INDEX:
                        offset = GetVariablePayloadSize(payload, i);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] globalConfigurationByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.BlindConfiguration = (BlindConfigurationEnum)ParsingHelper.ToSignedInt(globalConfigurationByteArray);
                        break;
                    case HAS_HUMIDITY_TAG_INDEX:
                        globalConfigurationEntity.HasHumidity = true;
                        break;
                    case HAS_CO2_TAG_INDEX:
                        globalConfigurationEntity.HasCO2 = true;
                        break;
                    case HAS_AMBIENT_TEMPERATURE_TAG_INDEX:
                        globalConfigurationEntity.HasAmbientTemperature = true;
                        break;
                    case HAS_ECOVUE_TAG_INDEX:
                        globalConfigurationEntity.HasEcovue = true;
                        break;
                    // The two control schemes are read with ToUnsignedInt, whereas every other
                    // enum here uses ToSignedInt.
                    case GLOBAL_LIGHT_CONTROL_TAG_INDEX:
                        offset = GetVariablePayloadSize(payload, i);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] globalLightControlByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.GlobalLightControlScheme = (GlobalControlSchemeEnum)ParsingHelper.ToUnsignedInt(globalLightControlByteArray);
                        break;
                    case GLOBAL_BLIND_CONTROL_TAG_INDEX:
                        offset = GetVariablePayloadSize(payload, i);
                        if (!IsWithinPayload(payload, i, offset))
                        {
                            return globalConfigurationEntity;
                        }
                        byte[] globalBlindControlByteArray = GetPayloadChunk(payload, i, offset);
                        globalConfigurationEntity.GlobalBlindControlScheme = (GlobalControlSchemeEnum)ParsingHelper.ToUnsignedInt(globalBlindControlByteArray);
                        break;
                }

                // Subtracts one because the for loop adds one, so the next tag is read at the
                // first byte after this field's value.
                i += offset - 1;
            }

            return globalConfigurationEntity;
        }

        private static bool IsWithinPayload(byte[] payload, int start, int length)
        {
            // Zero-length ranges at the end of the payload pass this check. Using subtraction
            // keeps start + length from overflowing.
            return start >= 0 && length >= 0 && start <= payload.Length && length <= payload.Length - start;
        }
    }
}
