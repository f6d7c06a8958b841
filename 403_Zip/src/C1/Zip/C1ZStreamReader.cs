// Written for this build from its caller, the workbook's OpaqueParser (compressed metafile pictures of .xls
// files): a read-only stream that inflates a zlib stream (a 2-byte header, then deflate data, which
// System.IO.Compression.DeflateStream inflates; the Adler-32 trailer is not checked).
using System.IO;
using System.IO.Compression;

namespace C1.Zip
{
	/// <summary>
	/// Decompresses the zlib data read from an underlying stream.
	/// </summary>
	public class C1ZStreamReader : DeflateStream
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZStreamReader"/> class that inflates the data of a stream
		/// from its position.
		/// </summary>
		public C1ZStreamReader(Stream baseStream) : base(SkipHeader(baseStream), CompressionMode.Decompress)
		{
		}

		static Stream SkipHeader(Stream baseStream)
		{
			baseStream.ReadByte();
			baseStream.ReadByte();
			return baseStream;
		}
	}
}
