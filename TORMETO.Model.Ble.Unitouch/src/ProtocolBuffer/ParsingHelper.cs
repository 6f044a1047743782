using System;
using System.Text;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer
{
    public static class ParsingHelper
    {
        /// <summary>
        /// This method is used to remove all the MSB of the bytes variables.
        /// This is necessary, because we chunk the variable payload with the MSB, so the actual variable value is these bytes with the MSB removed.
        /// Example:
        /// For INT64, 64bit payload = 8 bytes
        /// [11111111][10010110][11110100][11000111][10110001][11010010][11010111][10101101]
        /// The actual value is [111111 1001011 1110100 1100011 1110001 1010010 1010111 0101101], with all the first MSB removed => 8 bytes
        /// To recreate the actual number, we need to use each byte, shift them from 7 bits, and add the actual value.
        /// Example:
        /// 0:  111111111001011111101001100011111100010110101001010111110101101 // all the variable value sets together
        /// 1:         1111111001011111101001100011111000101101010010101111010110 // shift 1 to the left to get the next byte.
        /// 2:              111111001011111101001100011111000101101010010101111010110 // etc...
        /// 3:                  111110010111110100110001111000101101010010101111010110
        /// 4:                      111100101111101001100011110001011010100101011110101101
        /// 5:                          111001011111010011000111100010110101001010111101011010 // packets of 1s are because the last chunk of the previous byte && the first chunk of the next, are the same.
        /// 6:                              110010111110100110001111000101101010010101111010110111
        /// 7:                                  100101111101001100011110001011010100101011110101101111
        /// SUM = 111111000101110111100010110101000110001000001100001011110101101
        /// </summary>
        /// <param name="payload">Payload of the entity</param>
        /// <returns></returns>
        private static byte[] RemoveMsbFromVariablePayload(this byte[] payload)
        {
            long decimalValue = 0;
            for (int i = 0; i < payload.Length; i++)
            {
                decimalValue += (long) (payload[i] & -129) << (i * 7);
            }

            return BitConverter.GetBytes(decimalValue);
        }

        /// <summary>
        /// For Int32 and Int64, we are using the lsb of the payload to know the sign of the number.
        /// We need to take the payloads, check if the lsb of the first byte, and if it is 1, use the 2s complement to definethe actual value.
        /// Example:
        /// 1011 is the 2s complement of 0100, as 1100 is the 2s complement of 0011.
        /// So we shift to the right do remove the sign bit from the entity, then we do the 2s complement for all the bytes to get the actual value, and then the sign.
        /// </summary>
        /// <param name="payload">Payload of the entity</param>
        /// <returns></returns>
        private static byte[] XorIfLsbSet(this byte[] payload)
        {
            var isSignSet = (payload[0] & 0b0000001) == 0b0000001;
            for (int i = 0; i < payload.Length; i++)
            {
                var carry = i + 1 < payload.Length ? payload[i + 1] << 7 : 0;
                payload[i] = (byte) ((payload[i] >> 1) | carry);
            }

            if (isSignSet)
            {
                for (int i = 0; i < payload.Length; i++)
                {
                    payload[i] = (byte) (payload[i] ^ 0b_1111_1111);
                }
            }

            return payload;
        }

        public static short ToByte(this byte[] payload)
        {
            return payload.RemoveMsbFromVariablePayload()[0];
        }

        public static short ToUnsignedShort(this byte[] payload)
        {
            return BitConverter.ToInt16(payload.RemoveMsbFromVariablePayload(), 0);
        }

        public static short ToSignedShort(this byte[] payload)
        {
            return BitConverter.ToInt16(payload.RemoveMsbFromVariablePayload().XorIfLsbSet(), 0);
        }

        public static int ToUnsignedInt(this byte[] payload)
        {
            return BitConverter.ToInt32(payload.RemoveMsbFromVariablePayload(), 0);
        }

        public static int ToSignedInt(this byte[] payload)
        {
            return BitConverter.ToInt32(payload.RemoveMsbFromVariablePayload().XorIfLsbSet(), 0);
        }
        
        public static long ToUnsignedLong(this byte[] payload)
        {
            return BitConverter.ToInt64(payload.RemoveMsbFromVariablePayload(), 0);
        }

        public static long ToSignedLong(this byte[] payload)
        {
            return BitConverter.ToInt64(payload.RemoveMsbFromVariablePayload().XorIfLsbSet(), 0);
        }

        public static float ToFloat(this byte[] payload)
        {
            return BitConverter.ToSingle(payload, 0);
        }

        public static string ToUTF8String(this byte[] payload)
        {
            return Encoding.UTF8.GetString(payload);
        }
    }
}
