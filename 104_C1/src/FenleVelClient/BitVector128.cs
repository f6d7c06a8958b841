/*
 * Stores 128 flag bits in two 64-bit words, reads and writes them either bit by bit or as one
 * decimal number, and serializes both words under property ids. Bits 0 to 63 live in high and bits
 * 64 to 127 in low, and GetValue and SetValue use the same split, so high is treated as the less
 * significant word.
 */
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	// 128-bit bit-vector
	internal struct BitVector128 : IC1NativeSerializable
	{
		ulong	low;
		ulong	high;

		const int PID_HIGH = 1;
		const int PID_LOW = 2;

		internal bool ShouldSerialize()
		{
			return low != 0 || high != 0;
		}
		
		public override string ToString()
		{
			return GetValue().ToString();
		}
		
		public void Clear()
		{
			low = 0;
			high = 0;
		}

		public bool IsBitSet(int bit)
		{
			// Example: bit 70 maps to bit 6 of low, which GetValue counts as 2^70.
			if (bit >= 64)
				return ((low & (((ulong)1) << bit - 64)) != 0);

			return ((high & (((ulong)1) << bit)) != 0);
		}
		
		public void SetBit(int bit, bool value)
		{
			if (bit >= 64)
			{
				if (value)
					low |= (((ulong)1) << bit - 64);
				else
					low &= ~(((ulong)1) << bit - 64);
			}
			else
			{
				if (value)
					high |= (((ulong)1) << bit);
				else
					high &= ~(((ulong)1) << bit);
			}
		}

		public decimal GetValue()
		{
			// The value is high plus low times 2^64. SetValue splits a value by the same
			// base.
			if (low > 0)
				return ((decimal)high + ((decimal)low * ((decimal)ulong.MaxValue + 1)));
			else
				return (decimal)high;
		}
		
		public void SetValue(decimal value)
		{
			// Example: 2^64 + 5 splits into low = 1 and high = 5. The decimal-to-ulong casts drop
			// any fractional part.
			if (value > (decimal)ulong.MaxValue)
			{
				low = (ulong)(value / ((decimal)ulong.MaxValue + 1));
				high = (ulong)(value % ((decimal)ulong.MaxValue + 1));
			}
			else
			{
				low = 0;
				high = (ulong)value;
			}
		}

		// IC1NativeSerializable implementation -----------------------------------
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteUint64Prop(PID_HIGH, high, 0);
			writer.WriteUint64Prop(PID_LOW, low, 0);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			// Unknown property ids are skipped, and a word missing from the stream keeps its
			// current value.
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
				case PID_HIGH:
					high = reader.ReadUint64();
					break;

				case PID_LOW:
					low = reader.ReadUint64();
					break;
				}
			}
		}
	} // struct BitVector128
}
