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
	/// 
	/// From that document:
	/// 
	///	   "ADLER32 (Adler-32 checksum)
	///		This contains a checksum value of the uncompressed data
	///		(excluding any dictionary data) computed according to Adler-32
	///		algorithm. This algorithm is a 32-bit extension and improvement
	///		of the Fletcher algorithm, used in the ITU-T X.224 / ISO 8073
	///		standard.
	///
	///		Adler-32 is composed of two sums accumulated per byte: s1 is
	///		the sum of all bytes, s2 is the sum of all s1 values. Both sums
	///		are done modulo 65521. s1 is initialized to 1, s2 to zero.  The
	///		Adler-32 checksum is stored as s2*65536 + s1 in most-
	///		significant-byte first (network) order."
	/// </summary>
	/// 
	internal sealed class Adler32Checksum : IChecksum
	{
		/// <summary>
		/// Packed as s2 &lt;&lt; 16 | s1; the start value 1 means s1 = 1 and s2 = 0.
		/// </summary>
		private long _checkSum = 1;

		/// <summary>
		/// Resets the Adler32 checksum to the initial value.
		/// </summary>
		private void Reset()
		{
			_checkSum = 1;
		}

		/// <summary>
		/// Returns the Adler32 data checksum computed so far.
		/// </summary>
		private long GetValue()
		{
			return _checkSum;
		}

		private const int BASE = 65521;	// largest prime smaller than 65536
		/// <summary>
		/// With n = 5552, 255*5552*5553/2 + 5553*65520 = 3,930,857,640 + 363,832,560 =
		/// 4,294,690,200, below 2^32 - 1 = 4,294,967,295; one more byte could overflow a 32-bit
		/// sum, so the modulo is applied at least every NMAX bytes.
		/// </summary>
		private const int NMAX = 5552;  // NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1

		/// <summary>
		/// Updates the checksum with the bytes taken from the array.
		/// </summary>
		/// <param name="buffer">
		/// an array of bytes
		/// </param>
		private void Update(byte[] buffer, int offset, int len)
		{
            string msg;
			if (buffer == null || offset < 0 || len < 0 || offset + len > buffer.Length)
			{ 
                msg = Localizer.GetString("Bad parameters in call to Adler.update.");
                throw new System.ArgumentException(msg); 
			}

			// A prior value continues the running sums, so data may be passed in several calls.
			long s1 = _checkSum & 0xffff;
			long s2 = (_checkSum >> 16) & 0xffff;

			while (len > 0)
			{
				int k = len < NMAX ? len : NMAX;
				len -= k;

				// Unrolled by 16 for speed; the tail loop below handles the remaining 0 to 15
				// bytes.
				while (k >= 16)
				{
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					s2 += (s1 += (buffer[offset++] & 0xff));
					k -= 16;
				}

				if (k != 0)
				{
					do
					{
						s2 += (s1 += (buffer[offset++] & 0xff));
					} while (--k != 0);
				}
				// Taking the remainder once per block is valid because of the NMAX bound.
				s1 %= BASE;
				s2 %= BASE;
			}

			_checkSum = (s2 << 16) | s1;
		}

		/// <summary>
		/// Computes the Adler32 checksum based on the specified parameters.
		/// </summary>
		/// <param name="seed">
		/// The starting value for this checksum. A value of 1 (or a null buffer) resets the checksum.
		/// </param>
		/// <param name="buf">
		/// array of byte. The data over which to compute the checksum. 
		/// </param>
		/// <param name="offSet">
		/// the position in the byte array at which to start computing the checksum.
		/// </param>
		/// <param name="cnt">
		/// the number of bytes, beginning at the offset, to include in the checksum.
		/// </param>
		/// <returns>
		/// a 32-bit value indicating the computed checksum, using the adler 32 algorithm.
		/// </returns>
		public long Update (long seed, byte[] buf, int offSet, int cnt)
		{
			// A seed of 1 restarts; any other seed is ignored and the running value is continued.
			if (seed == 1 || buf == null)
				Reset();
			if (buf != null)
				Update ( buf, offSet, cnt );
			return GetValue ();
		}
	}

    
    internal sealed class Crc32Checksum : IChecksum
	{
		/// <summary>
		/// Set elsewhere; Update needs it filled with 256 entries before the first call.
		/// </summary>
		internal static uint[] crcTable;

		// Reset the CRC-32 accumulator
		private void Reset()
		{
			_crc32_value = 0;
		}

		// Return the current CRC-32 value
		private long GetValue()
		{
			return _crc32_value;
		}

		private void Update(byte[] b, int offset, int len)
		{
            string msg;
			if (b == null || offset < 0 || len < 0 || offset + len > b.Length)
			{ 
                msg = Localizer.GetString("Bad parameters in call to CRC32.update.");
                throw new System.ArgumentException(msg); 
			}

			// Pre- and post-inversion with all ones is standard CRC-32; inverting at both ends
			// lets the stored value chain across calls.
			_crc32_value = _crc32_value ^ 0xffffffff;
			while (len >= 16)
			{
				// Table-driven reflected CRC: the low byte of crc XOR the data byte selects the
				// entry, which is XORed with crc shifted right by 8.
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				_crc32_value = crcTable[(_crc32_value ^ b[offset++]) & 0xff] ^ (_crc32_value >> 8);
				len -= 16;
			}

			for (int i = 0; i < len; i++)
				_crc32_value = crcTable[(_crc32_value ^ b[offset + i]) & 0xff] ^ (_crc32_value >> 8);

			_crc32_value = _crc32_value ^ 0xffffffff;
		}

		/// <summary>
		/// Zero is the empty-data CRC; the inversions in Update turn it into the working start
		/// value of all ones.
		/// </summary>
		private uint _crc32_value = 0;

		/// <summary>
		/// Computes the CRC32 checksum based on the specified parameters.
		/// </summary>
		/// <param name="seed">
		/// The starting value for this checksum. A value of 1 (or a null buffer) resets the checksum.
		/// </param>
		/// <param name="buf">
		/// array of byte. The data over which to compute the CRC. 
		/// </param>
		/// <param name="offSet">
		/// the position in the byte array at which to start computing the CRC.
		/// </param>
		/// <param name="cnt">
		/// the number of bytes, beginning at the offset, to include in the checksum.
		/// </param>
		/// <returns>
		/// a 32-bit value indicating the computed checksum, using the CRC-32 algorithm.
		/// </returns>
		public long Update(long seed, byte[] buf, int offSet, int cnt)
		{
			if (seed == 1 || buf == null)
				Reset();
			if (buf != null)
				Update ( buf, offSet, cnt );
			return GetValue ();
		}
	}
}
