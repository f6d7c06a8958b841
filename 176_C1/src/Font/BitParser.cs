/*
 * Converts between bytes and arrays of single bit values; ToBits and the offset overload of ToByte
 * put the least significant bit first, while the int-array ToByte reads its first element as the
 * most significant bit.
 */
namespace C1.Font {
	internal class BitParser {
		 public static byte[] ToBits(byte b) {
			 int count = 8;
			 byte[] bits = new byte[count];
			 for (int i = 0; i < count; i++) {
				 bits[i] = (byte)((b >> i) & 1);
			 }
			 return bits;
		 }
		 public static byte ToByte(int[] bits) {
			 byte value = 0;
			 for (int i = 0; i < bits.Length; i++) {
				 value |= (byte)(bits[i] << (bits.Length - i - 1));
			 }
			 return value;
		 }
		 internal static byte ToByte(byte[] bits, int offset, int count) {
			 byte value = 0;
			 int shift = 1;
			 for (int i = 0; i < count; i++) {
				 value += (byte)(bits[offset + i] * shift);
				 shift *= 2;
			 }
			 return value;
		 }
		 internal static bool GetBit(int n, byte bit) {
			 var value = ((n & (1 << bit)) != 0);
			 return value;
		 }
	}
}
