// Written for this build from its callers (ZipDecryptionStream, C1ZipEntry): reads a given number of bytes,
// looping over short reads, and stops early only at the end of the stream.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Zip
{
	internal static class StreamHelper
	{
		// returns the number of bytes read (less than count only at the end of the stream)
		internal static int m_a(Stream stream, byte[] buffer, int offset, int count)
		{
			int total = 0;
			while (total < count)
			{
				int read = stream.Read(buffer, offset + total, count - total);
				if (read == 0)
					break;
				total += read;
			}
			return total;
		}

		internal static async Task<int> ReadAsync(Stream stream, byte[] buffer, int offset, int count, CancellationToken cancellationToken)
		{
			int total = 0;
			while (total < count)
			{
				int read = await stream.ReadAsync(buffer, offset + total, count - total, cancellationToken);
				if (read == 0)
					break;
				total += read;
			}
			return total;
		}
	}
}
