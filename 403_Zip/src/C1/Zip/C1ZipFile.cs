// Written for this build from its callers (C1ZipEntry, C1ZipEntryCollection, ZipEntryWriter,
// ZipDecryptionStream, the workbook's OpenXmlReader/OpenXmlWriter): the zip file, on disk or in a stream,
// that owns the entries. It reads the central directory of an archive,
// adds entries through ZipEntryWriter, rewrites the central directory and end record after each change,
// and reads entries back (inflated by System.IO.Compression.DeflateStream, decrypted with the password by
// ZipDecryptionStream).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace C1.Zip
{
	/// <summary>
	/// Represents a zip file on disk: create or open it, then add, read and remove its entries through
	/// <see cref="Entries"/>.
	/// </summary>
	public class C1ZipFile : IDisposable
	{
		//------------------------------------------------------------------------------------------
		#region ** fields
		internal const int EndOfCentralDirSize = 22;
		internal static byte[] EndSignature = { 0x50, 0x4b, 0x05, 0x06 };
		internal static byte[] Zip64EndSignature = { 0x50, 0x4b, 0x06, 0x06 };
		internal static byte[] Zip64LocatorSignature = { 0x50, 0x4b, 0x06, 0x07 };

		C1ZipEntryCollection _entries;
		string _fileName = string.Empty;
		internal string p = string.Empty;           // password
		internal Encoding encoding = Encoding.UTF8;  // encoding of entry names and comments
		internal long cenAnchor;                    // bytes before the archive (e.g. a self-extractor)
		internal long CentralDirOffset;             // start of the central directory
		Stream _stream;                             // the archive, when it is held in a stream
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZipFile"/> class.
		/// </summary>
		public C1ZipFile()
		{
			_entries = new C1ZipEntryCollection(this);
			CompressionLevel = CompressionLevelEnum.DefaultCompression;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZipFile"/> class and opens a zip file.
		/// </summary>
		public C1ZipFile(string fileName) : this(fileName, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZipFile"/> class and creates (when <paramref name="create"/>
		/// is true) or opens a zip file.
		/// </summary>
		public C1ZipFile(string fileName, bool create) : this()
		{
			if (create)
				Create(fileName);
			else
				Open(fileName);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZipFile"/> class and opens the zip file held in a stream.
		/// </summary>
		public C1ZipFile(Stream stream) : this(stream, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZipFile"/> class and creates (when <paramref name="create"/>
		/// is true: the stream is emptied) or opens the zip file held in a stream. The stream stays open.
		/// </summary>
		public C1ZipFile(Stream stream, bool create) : this()
		{
			_stream = stream;
			if (create)
			{
				stream.SetLength(0);
				WriteCentralDir(stream);
			}
			else
				ReadCentralDir(stream, string.Empty);
		}

		/// <summary>
		/// Lets go of the stream that holds the archive (a zip file on disk is held open by no call).
		/// </summary>
		public void Dispose()
		{
			_stream = null;
		}

		/// <summary>
		/// Closes the archive; the same as <see cref="Dispose"/>.
		/// </summary>
		public void Close() => Dispose();
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** object model
		/// <summary>
		/// Gets the name of the zip file, or an empty string if none is open.
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
		}

		/// <summary>
		/// Gets the entries of the zip file.
		/// </summary>
		public C1ZipEntryCollection Entries
		{
			get { return _entries; }
		}

		/// <summary>
		/// Gets or sets the password used to encrypt the entries added and to read encrypted entries.
		/// An empty string adds entries without encryption.
		/// </summary>
		public string Password
		{
			get { return p; }
			set { p = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the compression level of the entries added.
		/// </summary>
		public CompressionLevelEnum CompressionLevel { get; set; }

		/// <summary>
		/// Gets or sets the temporary file that buffers an entry while it is compressed; when empty,
		/// a new file in the system temporary folder is used.
		/// </summary>
		public string TempPath { get; set; }

		/// <summary>
		/// Creates a new, empty zip file (an existing file is overwritten).
		/// </summary>
		/// <param name="fileName">Name of the zip file to create.</param>
		public void Create(string fileName)
		{
			_entries.Clear();
			cenAnchor = 0;
			CentralDirOffset = 0;
			using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
			{
				WriteCentralDir(stream);
			}
			_fileName = fileName;
		}

		/// <summary>
		/// Opens an existing zip file and reads its entries.
		/// </summary>
		/// <param name="fileName">Name of the zip file to open.</param>
		public void Open(string fileName)
		{
			_stream = null;
			_entries.Clear();
			using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				ReadCentralDir(stream, fileName);
			}
			_fileName = fileName;
		}
		public static bool IsZipFile(Stream stream)
		{
			long pos = stream.Position;
			try { new C1ZipFile(stream); return true; }
			catch { return false; }
			finally { stream.Position = pos; }
		}
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** add
		internal Stream OpenWriter(string entryName, DateTime dateTime, bool useMemory)
		{
			return new ZipEntryWriter(this, null, entryName, dateTime, useMemory);
		}

		internal void Add(Stream stream, string entryName, DateTime dateTime)
		{
			AddAsync(new ZipEntryWriter(this, null, entryName, dateTime, false), stream, false).GetAwaiter().GetResult();
		}

		internal Task AddAsync(Stream stream, string entryName, DateTime dateTime)
		{
			return AddAsync(new ZipEntryWriter(this, null, entryName, dateTime, false), stream, true);
		}

		internal void Add(string fileName, string entryName, DateTime dateTime)
		{
			AddAsync(fileName, entryName, dateTime, false).GetAwaiter().GetResult();
		}

		internal Task AddAsync(string fileName, string entryName, DateTime dateTime)
		{
			return AddAsync(fileName, entryName, dateTime, true);
		}

		async Task AddAsync(string fileName, string entryName, DateTime dateTime, bool async)
		{
			// a folder is stored as an empty entry whose name ends with '/'
			if (Directory.Exists(fileName))
			{
				if (!entryName.EndsWith("/") && !entryName.EndsWith("\\"))
					entryName += "/";
				new ZipEntryWriter(this, fileName, entryName, dateTime, true).Close();
				return;
			}
			using (Stream source = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				await AddAsync(new ZipEntryWriter(this, fileName, entryName, dateTime, false), source, async);
			}
		}

		// compresses the source into the writer; closing the writer adds the entry, unless copying failed
		static async Task AddAsync(ZipEntryWriter writer, Stream source, bool async)
		{
			try
			{
				if (async)
					await source.CopyToAsync(writer);
				else
					source.CopyTo(writer);
			}
			catch
			{
				writer.Discard();
				throw;
			}
			finally
			{
				writer.Close();
			}
		}
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** remove
		internal void Remove(C1ZipEntry entry)
		{
			RemoveAt(_entries.IndexOf(entry));
		}

		internal void Remove(int index)
		{
			RemoveAt(index);
		}

		internal void Remove(int[] indices)
		{
			// highest index first, so the lower ones stay valid
			int[] sorted = (int[])indices.Clone();
			Array.Sort(sorted);
			for (int i = sorted.Length - 1; i >= 0; i--)
			{
				if (i == sorted.Length - 1 || sorted[i] != sorted[i + 1])
					RemoveAt(sorted[i]);
			}
		}

		// removes the local header and data of an entry, moving the data after it down
		internal void RemoveAt(int index)
		{
			C1ZipEntry entry = _entries[index];
			Stream stream = GetArchiveStream(FileName);
			try
			{
				long start = entry.HeaderOffset;
				long end = CentralDirOffset;
				foreach (C1ZipEntry e in _entries)
				{
					if (e.HeaderOffset > start && e.HeaderOffset < end)
						end = e.HeaderOffset;
				}
				long size = end - start;
				byte[] buffer = new byte[64 * 1024];
				for (long done = 0; done < CentralDirOffset - end; )
				{
					stream.Position = cenAnchor + end + done;
					int read = StreamHelper.m_a(stream, buffer, 0, (int)Math.Min(buffer.Length, CentralDirOffset - end - done));
					if (read == 0)
						break;
					stream.Position = cenAnchor + start + done;
					stream.Write(buffer, 0, read);
					done += read;
				}
				foreach (C1ZipEntry e in _entries)
				{
					if (e.HeaderOffset > start)
						e.HeaderOffset -= size;
				}
				CentralDirOffset -= size;
				_entries.RemoveAt(index);
				RewriteCentralDir(stream);
			}
			finally
			{
				CloseArchiveStream(stream);
			}
		}
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** read & extract
		internal Stream OpenReader(C1ZipEntry entry)
		{
			byte[] data;
			Stream stream = _stream ?? new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			try
			{
				ZipDecryptionStream decryptor = OpenEntryData(entry, stream);
				long size = entry.CompressedSize;
				if (decryptor != null)
				{
					if (!decryptor.VerifyPassword())
						throw new ZipFileException(Localizer.GetString("Invalid password."), entry.FileName);
					size -= ZipDecryptionStream.HeaderSize;
				}
				data = new byte[size];
				if (StreamHelper.m_a(stream, data, 0, data.Length) != data.Length)
					throw new ZipFileException(Localizer.GetString("Zip file is corrupted (entry data is truncated)."), entry.FileName);
				if (decryptor != null)
					decryptor.DecryptBuffer(data, 0, data.Length);
			}
			finally
			{
				CloseArchiveStream(stream);
			}
			Stream ms = new MemoryStream(data, false);
			switch (entry.CompressionMethod)
			{
				case 0: // stored
					return ms;
				case 8: // deflate
					return new DeflateStream(ms, CompressionMode.Decompress);
			}
			throw new ZipFileException(Localizer.GetString("Unsupported compression method."), entry.FileName);
		}

		internal bool CheckEntryPassword(C1ZipEntry entry)
		{
			Stream stream = _stream ?? new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			try
			{
				ZipDecryptionStream decryptor = OpenEntryData(entry, stream);
				return decryptor == null || decryptor.VerifyPassword();
			}
			finally
			{
				CloseArchiveStream(stream);
			}
		}

		// positions the stream at the data of the entry; returns the decryptor of an encrypted entry
		ZipDecryptionStream OpenEntryData(C1ZipEntry entry, Stream stream)
		{
			if (!entry.ReadLocalHeader(stream))
				throw new ZipFileException(Localizer.GetString("Zip file is corrupted (local header not found)."), entry.FileName);
			return entry.IsEncrypted ? new ZipDecryptionStream(entry, stream) : null;
		}

		internal void Extract(int index, string destFileName)
		{
			Extract(_entries[index], destFileName);
		}

		internal Task ExtractAsync(int index, string destFileName)
		{
			return ExtractAsync(_entries[index], destFileName, true);
		}

		internal void Extract(C1ZipEntry entry, string destFileName)
		{
			ExtractAsync(entry, destFileName, false).GetAwaiter().GetResult();
		}

		async Task ExtractAsync(C1ZipEntry entry, string destFileName, bool async)
		{
			// a folder entry becomes a folder
			if (entry.FileName.EndsWith("/"))
			{
				Directory.CreateDirectory(destFileName);
				return;
			}
			using (Stream source = OpenReader(entry))
			using (Stream target = new FileStream(destFileName, FileMode.Create, FileAccess.Write))
			{
				if (async)
					await source.CopyToAsync(target);
				else
					source.CopyTo(target);
			}
		}

		internal void UpdateComment(string entryName, string comment)
		{
			_entries[entryName].CommentText = comment;
			Stream stream = GetArchiveStream(FileName);
			try
			{
				RewriteCentralDir(stream);
			}
			finally
			{
				CloseArchiveStream(stream);
			}
		}
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** archive stream
		internal long ArchiveOffset
		{
			get { return cenAnchor; }
		}

		internal Stream GetArchiveStream(string fileName)
		{
			return _stream ?? new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
		}

		internal void CloseArchiveStream(Stream stream)
		{
			if (stream != null && stream != _stream)
				stream.Close();
		}

		internal static bool MemCmp(byte[] buffer, byte[] signature, int offset)
		{
			for (int i = 0; i < signature.Length; i++)
			{
				if (buffer[offset + i] != signature[i])
					return false;
			}
			return true;
		}

		// copies count bytes (or up to the end of the source) from source to target
		internal static void CopyStream(Stream target, Stream source, long count)
		{
			byte[] buffer = new byte[64 * 1024];
			while (count > 0)
			{
				int read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
				if (read == 0)
					break;
				target.Write(buffer, 0, read);
				count -= read;
			}
		}

		void RewriteCentralDir(Stream stream)
		{
			stream.SetLength(cenAnchor + CentralDirOffset);
			stream.Position = stream.Length;
			WriteCentralDir(stream);
		}

		// writes the central directory and the end records at the position of the stream
		internal void WriteCentralDir(Stream stream)
		{
			long size = 0;
			bool zip64 = _entries.Count >= 0xffff || CentralDirOffset >= 0xffffffff;
			foreach (C1ZipEntry entry in _entries)
			{
				size += entry.WriteCentralHeader(stream);
				zip64 |= entry.RequiresZip64();
			}
			BinaryWriter bw = new BinaryWriter(stream);
			if (zip64)
			{
				long zip64End = stream.Position - cenAnchor;
				bw.Write(Zip64EndSignature);
				bw.Write((long)44);                      // size of the rest of this record
				bw.Write(C1ZipEntry.Zip64Version);
				bw.Write(C1ZipEntry.Zip64Version);
				bw.Write(0);                             // this disk
				bw.Write(0);                             // disk of the central directory
				bw.Write((long)_entries.Count);
				bw.Write((long)_entries.Count);
				bw.Write(size);
				bw.Write(CentralDirOffset);
				bw.Write(Zip64LocatorSignature);
				bw.Write(0);                             // disk of the zip64 end record
				bw.Write(zip64End);
				bw.Write(1);                             // total disks
			}
			bw.Write(EndSignature);
			bw.Write((short)0);                          // this disk
			bw.Write((short)0);                          // disk of the central directory
			bw.Write((ushort)Math.Min(_entries.Count, 0xffff));
			bw.Write((ushort)Math.Min(_entries.Count, 0xffff));
			bw.Write((uint)Math.Min(size, 0xffffffff));
			bw.Write(zip64 ? 0xffffffff : (uint)CentralDirOffset);
			bw.Write((short)0);                          // comment length
			bw.Flush();
		}

		// finds the end records and reads the central directory into the entries
		void ReadCentralDir(Stream stream, string fileName)
		{
			int tail = (int)Math.Min(stream.Length, EndOfCentralDirSize + 0xffff + 20);
			byte[] buffer = new byte[tail];
			stream.Position = stream.Length - tail;
			StreamHelper.m_a(stream, buffer, 0, tail);
			int end = tail - EndOfCentralDirSize;
			while (end >= 0 && !MemCmp(buffer, EndSignature, end))
				end--;
			if (end < 0)
				throw new ZipFileException(Localizer.GetString("Not a zip file (end of central directory not found)."), fileName);
			long count = BitConverter.ToUInt16(buffer, end + 10);
			long size = BitConverter.ToUInt32(buffer, end + 12);
			long offset = BitConverter.ToUInt32(buffer, end + 16);
			long cdEnd = stream.Length - tail + end;
			if (end >= 20 && MemCmp(buffer, Zip64LocatorSignature, end - 20))
			{
				// zip64: the counts and offsets are in the zip64 end record
				byte[] record = new byte[56];
				cdEnd = stream.Length - tail + end - 20 - record.Length;
				stream.Position = cdEnd;
				if (StreamHelper.m_a(stream, record, 0, record.Length) != record.Length || !MemCmp(record, Zip64EndSignature, 0))
					throw new ZipFileException(Localizer.GetString("Zip file is corrupted (zip64 end of central directory not found)."), fileName);
				count = BitConverter.ToInt64(record, 32);
				size = BitConverter.ToInt64(record, 40);
				offset = BitConverter.ToInt64(record, 48);
			}
			cenAnchor = cdEnd - size - offset;
			CentralDirOffset = offset;
			stream.Position = cenAnchor + offset;
			for (long i = 0; i < count; i++)
			{
				C1ZipEntry entry = new C1ZipEntry(this);
				if (!entry.ReadCentralHeader(stream))
					throw new ZipFileException(Localizer.GetString("Zip file is corrupted (central directory entry not found)."), fileName);
				_entries.Add(entry);
			}
		}
		#endregion
	}

	/// <summary>
	/// Provides data for the progress of a zip file's work: the position reached and the length of the file.
	/// </summary>
	public class ZipProgressEventArgs : EventArgs
	{
		public ZipProgressEventArgs(long position, long fileLength)
		{
			PositionLong = position;
			FileLengthLong = fileLength;
		}

		public long PositionLong { get; }

		public long FileLengthLong { get; }
	}
}
