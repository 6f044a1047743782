/*
 * Reads the global live-data buffer, whose fields are packed without padding. It holds a 4-byte
 * scene value at 0, single bytes at 4 and 9, 2-byte values at 5 and 7, and 4-byte floats at 10,
 * 14, 18 and 22, so the layout spans 26 bytes.
 */
using TORMETO.Model.Shared.Extensions;

namespace TORMETO.Model.Ble.Unitouch.Requests.Extensions
{
    public static class GlobalLiveDataExtension
    {
        public static int GetActiveScenes(this byte[] data)
            => data.ParseLittleEndianDataToInt(0);

        /// <summary>
        /// Raw byte with no decoding; the caller converts it and clamps it.
        /// </summary>
        public static byte GetEcovue(this byte[] data) 
            => data[4];

        public static short GetHumidity(this byte[] data)
            => data.ParseLittleEndianDataToShort(5);

        public static short GetCO2(this byte[] data)
            => data.ParseLittleEndianDataToShort(7);
        
        public static byte GetHVACMode(this byte[] data)
            => data[9];

        public static float GetAmbientTemperature(this byte[] data)
            => data.ParseLittleEndianDataToSingle(10);
        
        public static float GetTemperatureSetpoint(this byte[] data)
            => data.ParseLittleEndianDataToSingle(14);

        public static float GetFanSpeed(this byte[] data)
            => data.ParseLittleEndianDataToSingle(18);

        public static float GetFanSpeedFeedback(this byte[] data)
            => data.ParseLittleEndianDataToSingle(22);
    }
}
