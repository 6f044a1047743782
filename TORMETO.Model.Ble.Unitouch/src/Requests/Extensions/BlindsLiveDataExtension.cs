/*
 * Reads blind values from a live-data buffer as little-endian floats. The four global values sit
 * at fixed 4-byte steps, offsets 0, 4, 8 and 12. Each group value is read at an offset
 * LiveDataOffsetHelper derives from the group index.
 */
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Shared.Extensions;

namespace TORMETO.Model.Ble.Unitouch.Requests.Extensions
{
    public static class BlindsLiveDataExtension
    {
        public static float GetGlobalBlindLevel(this byte[] data)
            => data.ParseLittleEndianDataToSingle(0);

        public static float GetGlobalBlindLevelFeedback(this byte[] data)
            => data.ParseLittleEndianDataToSingle(4);

        public static float GetGlobalBlindRotation(this byte[] data)
            => data.ParseLittleEndianDataToSingle(8);

        public static float GetGlobalBlindRotationFeedback(this byte[] data)
            => data.ParseLittleEndianDataToSingle(12);

        /// <summary>
        /// The helper's offset is cast to int before the read, and each group getter follows this
        /// pattern with a different helper method.
        /// </summary>
        public static float GetBlindGroupLevel(this byte[] data, int index)
            => data.ParseLittleEndianDataToSingle((int)LiveDataOffsetHelper.GetBlindGroupLevelOffset(index));
        
        public static float GetBlindGroupLevelFeedback(this byte[] data, int index)
            => data.ParseLittleEndianDataToSingle((int)LiveDataOffsetHelper.GetBlindGroupLevelFeedbackOffset(index));
        
        public static float GetBlindGroupRotation(this byte[] data, int index)
            => data.ParseLittleEndianDataToSingle((int)LiveDataOffsetHelper.GetBlindGroupRotationOffset(index));
        
        public static float GetBlindGroupRotationFeedback(this byte[] data, int index)
            => data.ParseLittleEndianDataToSingle((int)LiveDataOffsetHelper.GetBlindGroupRotationFeedbackOffset(index));
    }
}
