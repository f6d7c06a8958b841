/*
 * Keeps a running Adler-32 checksum over byte ranges, storing both sums packed in one field
 * between calls. Update resets that state when passed 1 or a null buffer, folds any given bytes
 * into it, and returns the packed value.
 */
using System;

namespace C1.C1Zip.ZLib
{
	internal class Adler32Checksum : AdlerImpl
	{
		// largest prime smaller than 65536
		const int BASE=65521;
		// NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
		const int NMAX=5552;

		/// <summary>
		/// High 16 bits hold s2 and low 16 bits hold s1; 1 is the value for no input.
		/// </summary>
		private long _A = 1L;

		public long Update(long adler, byte []buf, int index, int len)
		{
			if(adler==1L || buf==null) {
				ALDER32_Reset();
			}
			if (buf!=null){
				ALDER32_Update(buf, index, len);
			}
			return ALDER32_Getvalue();
		}
		
		private void ALDER32_Reset()
		{
			_A=1L;
		}

		private long ALDER32_Getvalue()
		{
			return _A;
		}

		private void ALDER32_Update(byte[] buf, int index, int len)
		{
			if (buf == null || index < 0 || len < 0 || index + len > buf.Length) 
			{
				string str = "Bad parameters in call to Adler.update.";
				throw new ArgumentException(C1.C1Zip.StringTables.GetString(str));
			}
			long s2 = ((_A >> 16) & 0xffff);
			long s1 = (_A & 0xffff);
			while (len > 0) 
			{
				// Chunks of at most NMAX bytes let the sums grow freely, so the modulo runs only
				// once per chunk.
				int innerLen = len < NMAX ? len : NMAX;
				len -= innerLen;
				while (innerLen >= 16) 
				{
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;

					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;

					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;

					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					innerLen -= 16;
				}
				while (innerLen > 0)
				{
					s1 += (buf[index++]& (long)0xff); s2 += s1;
					innerLen--;
				}
				s1 %= BASE;
				s2 %= BASE;
			}
			// Example: starting from 1 with the single byte 1, s1=2 and s2=2, giving 0x00020002.
			_A = (s2 << 16) | s1;
		}
	}
}
