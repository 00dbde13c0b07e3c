// Stand-in of Pomelo protobuf: the varint writers that match Decoder's readers (base-128 varint, ZigZag for signed values).
using System;
using System.Collections.Generic;

namespace PomeloProtobuf
{
	public class Encoder
	{
		/// <summary>
		/// Base-128 varint, least significant group first, high bit set on every byte but the last:
		/// 300 gives {0xAC, 0x02}.
		/// </summary>
		public static byte[] encodeUInt32(uint n)
		{
			List<byte> bytes = new List<byte>(5);
			do
			{
				byte b = (byte)(n & 0x7f);
				n >>= 7;
				if (n != 0)
				{
					b |= 0x80;
				}
				bytes.Add(b);
			}
			while (n != 0);
			return bytes.ToArray();
		}

		/// <summary>ZigZag then varint: 0, -1, 1, -2, 2 become 0, 1, 2, 3, 4.</summary>
		public static byte[] encodeSInt32(int n)
		{
			return encodeUInt32((uint)((n << 1) ^ (n >> 31)));
		}
	}
}
