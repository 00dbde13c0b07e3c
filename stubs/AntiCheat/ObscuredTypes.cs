// Stand-in of the Anti-Cheat Toolkit's obscured types: plain value wrappers that convert to and from the plain type.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredByte
	{
		/// <summary>
		/// The value is held as it is; the toolkit's obscured types keep it encrypted in memory and
		/// decrypt it on each read.
		/// </summary>
		readonly byte value;

		ObscuredByte(byte value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredByte(byte value)
		{
			return new ObscuredByte(value);
		}

		public static implicit operator byte(ObscuredByte obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredUShort
	{
		readonly ushort value;

		ObscuredUShort(ushort value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredUShort(ushort value)
		{
			return new ObscuredUShort(value);
		}

		public static implicit operator ushort(ObscuredUShort obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredUInt
	{
		readonly uint value;

		ObscuredUInt(uint value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredUInt(uint value)
		{
			return new ObscuredUInt(value);
		}

		public static implicit operator uint(ObscuredUInt obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredULong
	{
		readonly ulong value;

		ObscuredULong(ulong value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredULong(ulong value)
		{
			return new ObscuredULong(value);
		}

		public static implicit operator ulong(ObscuredULong obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredFloat
	{
		readonly float value;

		ObscuredFloat(float value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredDouble
	{
		readonly double value;

		ObscuredDouble(double value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredDouble(double value)
		{
			return new ObscuredDouble(value);
		}

		public static implicit operator double(ObscuredDouble obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredString
	{
		readonly string value;

		ObscuredString(string value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredString(string value)
		{
			return new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value ?? string.Empty;
		}
	}
}
