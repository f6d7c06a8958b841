// Written for this build from its callers (C1ZipEntry.CheckCRC32, ZipDecryptionStream, C1ZStreamWriter):
// the CRC-32 of the zip format (polynomial 0xEDB88320), kept running over successive buffers, and its
// table, which the traditional zip encryption also uses to update its keys.
namespace C1.Zip
{
	internal interface ICrc32Tracker
	{
		long m_d(long crc, byte[] buffer, int offset, int count);
	}

	internal class Crc32Tracker : ICrc32Tracker
	{
		internal static readonly uint[] b = MakeTable();

		static uint[] MakeTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				table[n] = c;
			}
			return table;
		}

		// the running value starts at 0 and is passed back in for the next buffer
		public long Checksum(long crc, byte[] buffer, int offset, int count)
		{
			uint c = ~(uint)crc;
			for (int i = 0; i < count; i++)
				c = b[(c ^ buffer[offset + i]) & 0xFF] ^ (c >> 8);
			return ~c;
		}

		long ICrc32Tracker.m_d(long crc, byte[] buffer, int offset, int count)
		{
			return Checksum(crc, buffer, offset, count);
		}
	}
}
