using System;

namespace TORMETO.Model.Ble.Unitouch.ProtocolBuffer
{
    /// <summary>
    /// Base for the tag-based parsers; every offset indexes the raw payload array passed in.
    /// </summary>
    public abstract class BaseParser
    {
        protected int GetVariablePayloadSize(byte[] globalPayload, int startOffset)
        {
            //This method is used to get the chunk size of the next payload to parse from a
            //variable length payload.
            
            //Set to 1 as the minimum payload size by default.
            int payloadSize = 1;
            
            //We are checking iteratively if the MSB of a byte is 0.
            //If yes, we stop the iteration.
            //If no, we take the next byte to continue our iteration.
            //Example:
            //[10000101][10110101][00110101][01110101]  ...
            //^^^^^^^^^^^^^^^^^^^^^                        ==> 3 byte payload size
            while ((globalPayload[startOffset+(payloadSize - 1)] & (byte)128) == (byte)128)
            {
                // Each byte with its high bit set adds one more byte to the size, so the result is
                // always at least 1.
                payloadSize ++;
            }

            return payloadSize;
        }

        protected byte[] GetPayloadChunk(byte[] bytes, int startOffset, int chunkSize)
        {
            // Rejects any range that does not fit inside bytes. A chunkSize of 0 returns an empty
            // array.
            if (startOffset < 0 || chunkSize < 0 || chunkSize > bytes.Length - startOffset)
            {
                throw new ArgumentOutOfRangeException(nameof(chunkSize));
            }

            var payload = new byte[chunkSize];

            for (int i = 0; i < chunkSize; i++)
            {
                payload[i] = bytes[i + startOffset];
            }

            return payload;
        }
        
    }
}
