// Written for this build from its callers ZipEntryWriter and the workbook's OpaqueCreator: a write-only stream that deflates what is written
// to it (System.IO.Compression.DeflateStream does the deflate work) into a base stream, counting the
// compressed and uncompressed sizes and keeping the CRC-32 of the uncompressed data.
using System;
using System.IO;
using System.IO.Compression;

namespace C1.Zip
{
	/// <summary>
	/// Compresses the data written to it into an underlying stream.
	/// </summary>
	public class C1ZStreamWriter : Stream
	{
		Stream _baseStream;
		DeflateStream _deflate;
		Crc32Tracker _crcTracker;
		long _crc;
		long _start;
		long _sizeCompressed;
		long _sizeUncompressed;
		bool _closed;
		bool _zlib;
		uint _adlerA = 1, _adlerB;

		internal C1ZStreamWriter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZStreamWriter"/> class that deflates into a stream
		/// (closed with this one).
		/// </summary>
		public C1ZStreamWriter(Stream baseStream)
		{
			Init(baseStream, CompressionLevelEnum.DefaultCompression, true, false);
			// a zlib stream, the form C1ZStreamReader and a PDF's FlateDecode read: header, deflate data, Adler-32
			_zlib = true;
			baseStream.WriteByte(0x78);
			baseStream.WriteByte(0x9C);
		}

		// ownsBaseStream: close the base stream with this one; crc32: keep the CRC-32 of the data
		internal void Init(Stream baseStream, CompressionLevelEnum level, bool ownsBaseStream, bool crc32)
		{
			_baseStream = baseStream;
			OwnsBaseStream = ownsBaseStream;
			_crcTracker = crc32 ? new Crc32Tracker() : null;
			_start = baseStream.Position;
			CompressionLevel deflateLevel = CompressionLevel.Optimal;
			if (level == CompressionLevelEnum.NoCompression)
				deflateLevel = CompressionLevel.NoCompression;
			else if (level == CompressionLevelEnum.BestSpeed)
				deflateLevel = CompressionLevel.Fastest;
			_deflate = new DeflateStream(baseStream, deflateLevel, true);
		}

		/// <summary>
		/// Gets the stream that receives the compressed data.
		/// </summary>
		public Stream BaseStream
		{
			get { return _baseStream; }
		}

		/// <summary>
		/// Gets or sets whether closing this stream also closes the <see cref="BaseStream"/>.
		/// </summary>
		public bool OwnsBaseStream { get; set; }

		/// <summary>
		/// Gets the number of compressed bytes written to the <see cref="BaseStream"/>.
		/// </summary>
		public long SizeCompressedLong
		{
			get { return _closed ? _sizeCompressed : _baseStream.Position - _start; }
		}

		/// <summary>
		/// Gets the number of bytes written to this stream.
		/// </summary>
		public long SizeUncompressedLong
		{
			get { return _sizeUncompressed; }
		}

		/// <summary>
		/// Gets the CRC-32 checksum of the data written to this stream.
		/// </summary>
		public int Checksum
		{
			get { return (int)_crc; }
		}

		public override bool CanRead => false;

		public override bool CanSeek => false;

		public override bool CanWrite => !_closed;

		public override long Length => _sizeUncompressed;

		public override long Position
		{
			get { return _sizeUncompressed; }
			set { throw new NotSupportedException(); }
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (_crcTracker != null)
				_crc = _crcTracker.Checksum(_crc, buffer, offset, count);
			_sizeUncompressed += count;
			if (_zlib)
				for (int i = offset; i < offset + count; i++)
				{
					_adlerA = (_adlerA + buffer[i]) % 65521;
					_adlerB = (_adlerB + _adlerA) % 65521;
				}
			_deflate.Write(buffer, offset, count);
		}

		public override void Flush()
		{
			_deflate.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !_closed)
			{
				// closing the deflate stream writes its last block
				_deflate.Close();
				if (_zlib)
				{
					uint adler = (_adlerB << 16) | _adlerA;
					_baseStream.Write(new byte[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
				}
				_sizeCompressed = _baseStream.Position - _start;
				_closed = true;
				if (OwnsBaseStream)
					_baseStream.Close();
			}
			base.Dispose(disposing);
		}
	}
}
