/*
 * Byte-array extensions that read booleans, 16- and 32-bit integers and single-precision floats at
 * an offset, in little- or big-endian order, and test whether a 16-byte span matches a Guid. Every
 * parse copies the requested bytes into a new array through a private slicing helper. It reverses
 * that copy when the wanted order differs from the machine's, then hands it to BitConverter at
 * offset zero, so the caller's buffer is not modified. Overloads without a startIndex read from
 * offset zero.
 */
using System;
using System.Linq;

namespace TORMETO.Model.Shared.Extensions
{
	public static class ByteParsingExtension
	{
		/// <summary>
		/// Reverses the whole array in place, and only on a big-endian machine, so little-endian
		/// data ends up in host order for BitConverter; the caller's array itself is changed.
		/// </summary>
		public static void ReverseIfBigEndian(this byte[] bytes)
		{
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
		}

		/// <summary>
		/// Reverses the whole array in place, and only on a little-endian machine, turning
		/// big-endian data into host order; the caller's array itself is changed.
		/// </summary>
		public static void ReverseIfLittleEndian(this byte[] bytes)
		{
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
		}

		/// <summary>
		/// Copies length bytes from startIndex into a new array, then treats the source as
		/// little-endian. Buffer.BlockCopy throws ArgumentOutOfRangeException for a negative index
		/// or length and ArgumentException when the range runs past the end; neither is caught, so
		/// they surface from every Parse method.
		/// </summary>
		private static byte[] SliceAndPrepareLittleEndianData(this byte[] advertisingData, int startIndex, int length)
		{
			byte[] serviceData = new byte[length];

			Buffer.BlockCopy(advertisingData, startIndex, serviceData, 0, length);

			ReverseIfBigEndian(serviceData);

			return serviceData;
		}

		/// <summary>
		/// Example: big-endian {0x01, 0x02} is copied, reversed on a little-endian host to {0x02,
		/// 0x01}, and ToInt16 then yields 0x0102 = 258.
		/// </summary>
		private static byte[] SliceAndPrepareBigEndianData(this byte[] advertisingData, int startIndex, int length)
		{
			byte[] serviceData = new byte[length];

			Buffer.BlockCopy(advertisingData, startIndex, serviceData, 0, length);

			ReverseIfLittleEndian(serviceData);

			return serviceData;
		}

		/// <summary>
		/// Compares 16 bytes with a Guid, working on a copy so the caller's array is untouched. On
		/// a little-endian host the whole copy is reversed, so input holding the UUID's last byte
		/// first comes out in textual order. If the input is longer than 16 bytes, that reversal
		/// means its last 16 bytes are the ones compared.
		/// </summary>
		public static bool ByteArrayIsGuid(this byte[] bytes, Guid guid)
		{
			const byte SVC_UUID_SIZE = 16;  // 128-bit service ID.

			bool result;

			try
			{
				bytes = bytes.ToArray();
				bytes.ReverseIfLittleEndian();

				// Guid(byte[]) reads its first field as a little-endian 32-bit value and the next
				// two as little-endian 16-bit values, so those bytes are swapped here. Example:
				// textual-order bytes 00 11 22 33 44 55 66 77 88 … become 33 22 11 00 55 44 77 66
				// 88 …, which Guid reads back as 00112233-4455-6677-8899-….
				byte[] guidBytes = new byte[SVC_UUID_SIZE] { bytes[3],  bytes[2],  bytes[1],  bytes[0],  // 1st 32 bits are reversed.
															 bytes[5],  bytes[4],  bytes[7],  bytes[6],  // 2nd 16 bits are reversed.
															 bytes[8],  bytes[9],  bytes[10], bytes[11], // The rest are fine.
															 bytes[12], bytes[13], bytes[14], bytes[15] };

				Guid guidFromBytes = new Guid(guidBytes);

				result = guidFromBytes == guid;
			}
			catch (Exception ex) when (ex is InvalidOperationException || ex is IndexOutOfRangeException)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Reads one byte; BitConverter.ToBoolean returns true for any nonzero byte, and byte order
		/// makes no difference for a single byte, so all four bool overloads agree.
		/// </summary>
		public static bool ParseLittleEndianDataToBool(this byte[] data)
		{
			return BitConverter.ToBoolean(data.SliceAndPrepareLittleEndianData(0, 1), 0);
		}

		public static bool ParseLittleEndianDataToBool(this byte[] data, int startIndex)
		{
			return BitConverter.ToBoolean(data.SliceAndPrepareLittleEndianData(startIndex, 1), 0);
		}

		public static bool ParseBigEndianDataToBool(this byte[] data)
		{
			return BitConverter.ToBoolean(data.SliceAndPrepareBigEndianData(0, 1), 0);
		}

		public static bool ParseBigEndianDataToBool(this byte[] data, int startIndex)
		{
			return BitConverter.ToBoolean(data.SliceAndPrepareBigEndianData(startIndex, 1), 0);
		}

		/// <summary>
		/// Example: {0x34, 0x12} read little-endian gives 0x1234 = 4660, while the big-endian
		/// overloads give 0x3412 for the same bytes.
		/// </summary>
		public static short ParseLittleEndianDataToShort(this byte[] data)
		{
			return BitConverter.ToInt16(data.SliceAndPrepareLittleEndianData(0, 2), 0);
		}

		public static short ParseLittleEndianDataToShort(this byte[] data, int startIndex)
		{
			return BitConverter.ToInt16(data.SliceAndPrepareLittleEndianData(startIndex, 2), 0);
		}

		public static short ParseBigEndianDataToShort(this byte[] data)
		{
			return BitConverter.ToInt16(data.SliceAndPrepareBigEndianData(0, 2), 0);
		}

		public static short ParseBigEndianDataToShort(this byte[] data, int startIndex)
		{
			return BitConverter.ToInt16(data.SliceAndPrepareBigEndianData(startIndex, 2), 0);
		}

		/// <summary>
		/// Reads four bytes as a signed 32-bit integer; {0xFF, 0xFF, 0xFF, 0xFF} yields -1 in
		/// either order.
		/// </summary>
		public static int ParseLittleEndianDataToInt(this byte[] data)
		{
			return BitConverter.ToInt32(data.SliceAndPrepareLittleEndianData(0, 4), 0);
		}

		public static int ParseLittleEndianDataToInt(this byte[] data, int startIndex)
		{
			return BitConverter.ToInt32(data.SliceAndPrepareLittleEndianData(startIndex, 4), 0);
		}

		public static int ParseBigEndianDataToInt(this byte[] data)
		{
			return BitConverter.ToInt32(data.SliceAndPrepareBigEndianData(0, 4), 0);
		}

		public static int ParseBigEndianDataToInt(this byte[] data, int startIndex)
		{
			return BitConverter.ToInt32(data.SliceAndPrepareBigEndianData(startIndex, 4), 0);
		}

		/// <summary>
		/// Interprets four bytes as an IEEE 754 single; little-endian {0x00, 0x00, 0x80, 0x3F} is
		/// 1.0f.
		/// </summary>
		public static float ParseLittleEndianDataToSingle(this byte[] data)
		{
			return BitConverter.ToSingle(data.SliceAndPrepareLittleEndianData(0, 4), 0);
		}

		public static float ParseLittleEndianDataToSingle(this byte[] data, int startIndex)
		{
			return BitConverter.ToSingle(data.SliceAndPrepareLittleEndianData(startIndex, 4), 0);
		}

		/// <summary>
		/// Big-endian {0x3F, 0x80, 0x00, 0x00} is likewise 1.0f.
		/// </summary>
		public static float ParseBigEndianDataToSingle(this byte[] data)
		{
			return BitConverter.ToSingle(data.SliceAndPrepareBigEndianData(0, 4), 0);
		}

		public static float ParseBigEndianDataToSingle(this byte[] data, int startIndex)
		{
			return BitConverter.ToSingle(data.SliceAndPrepareBigEndianData(startIndex, 4), 0);
		}
	}
}
