using System;

namespace C1.C1Zip.ZLib
{
	/// <summary>
	/// Provides the interface for cyclic redundancy check (CRC) checksum generators.
	/// </summary>
	/// <remarks>	
	/// When turned on by SetStreamKind(StreamCRC32), the checksum computed by the pipeline is 
	/// stored as trailer at the end of streams of compressed data, and checked when decompressing.
	/// Adler32 is usually faster than CRC32 but has less checking power.
	/// </remarks>
	internal interface IChecksum
	{
		/// <summary>
		/// Returns the Crc as a value type long[checkSum].
		/// </summary>
		/// <param name="value">Prior initial value of CRC.</param>
		/// <param name="buf">Depending upon the ChecksumReferences(Buffer) referenced buffer and its significant length.</param>
		/// <param name="index">Index in referenced Buffer.</param>
		/// <param name="len">Length of referenced Buffer.</param>
		/// <returns>Long value of CheckSum.</returns>
		long checkSum(long value,byte[] buf, int index, int len);
		
	}
}
