/*
 * Reads varint integers, 7 bits per byte with the lowest group first, and zigzag-decodes signed
 * values.
 */
using System;
using System.Text;
using SimpleJson;

namespace PomeloProtobuf
{
	public class Decoder {
		public Decoder () {}

		/// <summary>
		/// e.g. {0xAC,0x02} gives 44 + 2*128 = 300, with length 2.
		/// </summary>
		public static UInt32 decodeUInt32(int offset, byte[] bytes, out int length) {
			uint n = 0;
			length = 0;
			for (int i = offset; i < bytes.Length; i++) {
				length++;
				var m = Convert.ToUInt32(bytes[i]);
				n = n + Convert.ToUInt32((m & 0x7f) * Math.Pow(2, (7 * (i - offset))));
				if (m < 128) {
					break;
				}
			}
			return n;
		}
		public static UInt32 decodeUInt32(byte[] bytes) {
			int length;
			return decodeUInt32(0, bytes, out length);
		}
		public static Int32 decodeSInt32(byte[] bytes) {
			var n = decodeUInt32(bytes);
			// Zigzag: n=3 is odd, giving (1+3)/2 * -1 = -2; n=4 gives 2.
			var flag = (n % 2 == 1) ? -1 : 1;
			var r = Convert.ToInt32(((n % 2 + n) / 2) * flag);
			return r;
		}
	}
}
