using System;

namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Defines bit operations commentary.
	/// </summary>
	internal class BitParser
	{
		/// <summary>
		/// Transform byte to bits array.
		/// </summary>
		public static byte[] ToBits(byte b)
		{
			// Bit j goes to index j, so index 0 is the least significant bit, e.g. 0x05 gives
			// {1,0,1,0,0,0,0,0}.
			int i, j;

			const int L = 8;
			var array = new byte[L];
			for(i = 0; i < L; i++)
			{
				j = L - i - 1;
				//Byte b is unsigned
				array[j] = (byte)((b >> j) & 1);
			}
			return array;
		}

        /// <summary>
        /// Transform bits array to byte.
        /// </summary>
        public static byte ToByte(int[] bits)
        {
            byte result = 0;
            for (int j = 0; j < bits.Length; j++)
            {
                // The first element is the most significant bit, the reverse of ToBits, e.g.
                // {1,0,1} gives 5. Bits beyond the eighth are lost in the byte cast.
                result |= (byte)(bits[j] << (bits.Length - j - 1));
            }
            return result;
        }

		/// <summary>
		/// Optimized conversion from bits array to byte.
		/// </summary>
		/// <param name="bits">Bits array to read from.</param>
		/// <param name="offset">Position in the bits array to start reading from.</param>
		/// <param name="count">Number of bit to read starting from bit0. Must be in range from 0 to 8.</param>
		internal static byte ToByte(byte[] bits, int offset, int count)
		{
			// This reads least significant bit first, matching ToBits, so ToByte(ToBits(b), 0, 8)
			// returns b.
			byte result = 0;
			int bit = 1;
			for (int i = 0; i < count; i++)
			{
				result += (byte)(bits[offset + i] * bit);
				bit *= 2;
			}
			return result;
		}

		internal static bool GetBit(int n, byte bit)
		{
			// Bit 0 is the least significant, e.g. GetBit(6, 1) is true.
			return (n & (1 << bit)) != 0;
		}
	}
}
