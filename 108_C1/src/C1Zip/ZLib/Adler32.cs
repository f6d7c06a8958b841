using System;

namespace C1.C1Zip.ZLib
{
	/// <summary>
	/// Computes Adler32 checksum for a stream of data. An Adler32
	/// checksum is not as reliable as a CRC32 checksum, but a lot faster to
	/// compute.
	/// 
	/// The specification for Adler32 may be found in RFC 1950.
	/// ZLIB Compressed Data Format Specification version 3.3) 
	/// 
	///From that document:
	///      
	///         "ADLER32 (Adler-32 checksum)
	///          This contains a checksum value of the uncompressed data
	///          (excluding any dictionary data) computed according to Adler-32
	///          algorithm. This algorithm is a 32-bit extension and improvement
	///          of the Fletcher algorithm, used in the ITU-T X.224 / ISO 8073
	///          standard.
	///
	///          Adler-32 is composed of two sums accumulated per byte: s1 is
	///          the sum of all bytes, s2 is the sum of all s1 values. Both sums
	///          are done modulo 65521. s1 is initialized to 1, s2 to zero.  The
	///          Adler-32 checksum is stored as s2*65536 + s1 in most-
	///          significant-byte first (network) order."
	///
	///  "8.2. The Adler-32 algorithm
	///
	///    The Adler-32 algorithm is much faster than the CRC32 algorithm yet
	///    still provides an extremely low probability of undetected errors.
	///
	///    The modulo on unsigned long accumulators can be delayed for 5552
	///    bytes, so the modulo operation time is negligible.  If the bytes
	///    are a, b, c, the second sum is 3a + 2b + c + 3, and so is a good
	///    checksum.  It is expected that Adler-32 has a hit rate of 1 in
	///    65521, compared to 1 in 232 for CRC-32."
	/// </summary>

	internal class Adler32 : IChecksum
	{
		/// largest prime smaller than 65536
		private const int BASE = 65521;
		/// NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
		private const int NMAX = 5552;

		public long checkSum(long value, byte[] buf, int index, int len)
		{
			// Only a value of 1 or a null buffer restarts; otherwise the instance's own running
			// sum continues, whatever value holds.
			if (value == 1 || buf == null)
				reset();

			// With a null buffer the result is the initial checksum, 1.
			if( buf != null )
				update(buf, index, len);

			return getValue();
		}

		private void reset() 
		{
			_adler = 1;
		}

		/// <summary>
		/// returns the current checksum value
		/// </summary>
		private long getValue() 
		{
			return _adler;
		}

		private long _adler = 1;


		private void update(byte[] b, int off, int len) 
		{
			if (b == null || off < 0 || len < 0 || off + len > b.Length) {
				throw new ArgumentException("Bad parameters in call to Adler.update");
			}

			// s1 sits in the low 16 bits and s2 in the high 16.
			long s1 = _adler & 0xffff;
			long s2 = (_adler >> 16) & 0xffff;
			while(len>0) {
				// At most NMAX bytes are summed before reducing, keeping both sums within 32 bits.
				int n = len<NMAX?len:NMAX;
				len -= n;
				while(n>=16){
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					s2 +=(s1 +=(b[off++]&0xff));
					n-=16;
				}
				while(n>0){
					s2+=(s1+=(b[off++]&0xff));
					n--;
				}
				// Reduce modulo 65521 after each block so the next block starts from small sums.
				s1 %= BASE;
				s2 %= BASE;
			}

			// Example: a single byte 97 from the start gives s1 = 98, s2 = 98, so 0x00620062.
			_adler = (s2 << 16) | s1;
		}
	}
}
