/*
 * Reads light values from a live-data buffer. Global intensity and its feedback are floats at
 * offsets 0 and 4. Per-group intensity, feedback and color are read at offsets
 * LiveDataOffsetHelper derives from the group index.
 */
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Shared.Extensions;

namespace TORMETO.Model.Ble.Unitouch.Requests.Extensions
{
    public static class LightsLiveDataExtension
    {
        public static float GetGlobalLightIntensity(this byte[] data)
            => data.ParseLittleEndianDataToSingle(0);
        
        public static float GetGlobalLightIntensityFeedback(this byte[] data)
            => data.ParseLittleEndianDataToSingle(4);

        public static float GetLightGroupIntensity(this byte[] data, int index)
            => data.ParseLittleEndianDataToSingle((int)LiveDataOffsetHelper.GetLightGroupIntensityOffset(index));
        
        public static float GetLightGroupIntensityFeedback(this byte[] data, int index)
            => data.ParseLittleEndianDataToSingle((int)LiveDataOffsetHelper.GetLightGroupIntensityFeedbackOffset(index));
        
        /// <summary>
        /// Color is read as a 4-byte integer, not a float, and is later handed to Color.FromArgb.
        /// </summary>
        public static int GetLightGroupColor(this byte[] data, int index)
            => data.ParseLittleEndianDataToInt((int)LiveDataOffsetHelper.GetLightGroupColorOffset(index));
    }
}
