/*
 * Wraps one FileStream opened on filePath, plus up to four readers and writers built on it: a
 * StreamReader and StreamWriter for text lines, and a BinaryReader and BinaryWriter for typed
 * values. Callers set the path, open the file through one of the Open methods, read or write, and
 * then call Close. The initSettings flag, chosen at open time, decides whether the readers and
 * writers that fit the requested access are created automatically; if it is false, the Init
 * methods must be called before any read or write. All four objects share the one stream and
 * therefore one file position, which is why the text-positioning methods discard the
 * StreamReader's buffer after they seek.
 */
using System;
using System.IO;

namespace C1.Win.C1List.ListBase
{
	internal class BaseIOFile
	{
		private FileStream io;
		private StreamReader sr;
		private BinaryReader br;
		private BinaryWriter bw;
        private StreamWriter sw;
		private string filePath;
		/// <summary>
		/// Read by OpenFile once the stream is open. Each Open wrapper sets it first, so the flag
		/// passed on the latest open call is the one that applies.
		/// </summary>
		private bool initSettings;
		
		/// <summary>
		/// Without a path, OpenFile throws until FilePath is set, because InitDefault leaves
		/// filePath empty.
		/// </summary>
		internal BaseIOFile()
		{
			InitDefault();
		}

		internal BaseIOFile(string filePath)
		{
			InitDefault();
			this.filePath = filePath;
		}

		private void InitDefault()
		{
			this.io = null;
			this.sr = null;
			this.br = null;
			this.bw = null;
			this.sw = null;
			this.filePath = "";
		}

		/// <summary>
		/// Returns CanNotFindFile or CanNotOpenFile instead of throwing, except when no path has
		/// been set.
		/// </summary>
		internal FileOpenResult OpenFile(FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
		{
			if(this.filePath == "")
				throw new Exception(C1.Win.C1List.Localization.Strings.FilePathNotInitialized);

			// These modes may create the file. Open and Truncate need an existing file, so for
			// those a missing file returns CanNotFindFile before any FileStream is attempted.
			bool bCreate = false;
			if(fileMode == FileMode.Create || fileMode == FileMode.CreateNew ||
				fileMode == FileMode.Append || fileMode == FileMode.OpenOrCreate)
				bCreate = true;

			if(!File.Exists(this.filePath) && !bCreate)
				return FileOpenResult.CanNotFindFile;

			try
			{
				io = new FileStream(this.filePath, fileMode, fileAccess, fileShare);
			}
			catch
			{
				// A failed FileStream constructor assigns nothing, so io still holds its previous
				// value, and any stream held there is closed before failure is reported.
				if(io != null)
					io.Close();
				
				return FileOpenResult.CanNotOpenFile;
			}
			
			// Builds only the readers and writers that fit the access granted. Read creates the
			// two readers, Write creates the two writers, and ReadWrite creates all four, all on
			// the same stream.
			if(initSettings)
			{
				switch(fileAccess)
				{
					case FileAccess.Read:
						sr = new StreamReader(io);
						br = new BinaryReader(io);
						break;
					case FileAccess.ReadWrite:
						sr = new StreamReader(io);
						br = new BinaryReader(io);
						sw = new StreamWriter(io);
						bw = new BinaryWriter(io);
						break;
					case FileAccess.Write:
						sw = new StreamWriter(io);
						bw = new BinaryWriter(io);
						break;
				}
			}
			return FileOpenResult.Success;
		}

		/// <summary>
		/// Each of these wrappers pairs a fixed mode, access and sharing setting with the caller's
		/// initSettings choice. For example, CreateForWriteFile truncates any existing file, while
		/// OpenExistForWriteFile fails when the file is missing.
		/// </summary>
		internal FileOpenResult OpenExistReadOnlyFile(bool initSettings)
		{
			this.initSettings = initSettings;
			return OpenFile(FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		internal FileOpenResult OpenExistForWriteFile(bool initSettings)
		{
			this.initSettings = initSettings;
			return OpenFile(FileMode.Open, FileAccess.Write, FileShare.Write);
		}

		internal FileOpenResult OpenOrCreateFile(bool initSettings)
		{
			this.initSettings = initSettings;
			return OpenFile(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		}

		internal FileOpenResult OpenOrCreateForWriteFile(bool initSettings)
		{
			this.initSettings = initSettings;
			return OpenFile(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write);
		}

		internal FileOpenResult CreateForWriteFile(bool initSettings)
		{
			this.initSettings = initSettings;
			return OpenFile(FileMode.Create, FileAccess.Write, FileShare.Write);
		}

		/// <summary>
		/// Reads up to Size bytes starting at absolute offset startPos. It goes through the
		/// StreamReader's base stream, so it bypasses that reader's text buffer.
		/// </summary>
		internal byte[] ReadBytes(long startPos, long Size, out long readSize)
		{
			if(startPos < 0 || Size < 0)
				throw new ArgumentOutOfRangeException();

			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);

			// The buffer is always Size bytes long, and readSize tells how many of them were
			// filled. For example, with Size 10 and 4 bytes left, readSize is 4 and the last 6
			// bytes stay zero.
			byte[] bufBytes = new byte[Size];
			sr.BaseStream.Seek(startPos, SeekOrigin.Begin);
			readSize = sr.BaseStream.Read(bufBytes, 0, (int)Size);
			// Returns null when nothing was read, which happens at end of file or when Size is 0.
			if(readSize <= 0)
				return null;
			else
				return bufBytes;
		}

		/// <summary>
		/// Same as the overload above, but it reads from the current stream position instead of
		/// seeking first.
		/// </summary>
		internal byte[] ReadBytes(long Size, out long readSize)
		{
			if(Size < 0)
				throw new ArgumentOutOfRangeException();

			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);

			byte[] bufBytes = new byte[Size];
			readSize = sr.BaseStream.Read(bufBytes, 0, (int)Size);
			if(readSize <= 0)
				return null;
			else
				return bufBytes;
		}

		internal byte[] ReadBinaryBytes(long startPos, int count)
		{
			return (byte[])this.GetReadValue(startPos, count, ValueType.vBytes);
		}

		/// <summary>
		/// The overloads without a position pass -1, which GetReadValue takes to mean read at the
		/// current position.
		/// </summary>
		internal byte[] ReadBinaryBytes(int count)
		{
			return this.ReadBinaryBytes(-1, count);
		}

		internal char[] ReadBinaryChars(long startPos, int count)
		{
			return (char[])this.GetReadValue(startPos, count, ValueType.vChars);
		}

		internal char[] ReadBinaryChars(int count)
		{
			return this.ReadBinaryChars(-1, count);
		}

		internal short ReadShort(long startPos)
		{
			return (short)this.GetReadValue(startPos, 0, ValueType.vShort);
		}

		internal short ReadShort()
		{
			return this.ReadShort(-1);
		}

		internal int ReadInt(long startPos)
		{
			return (int)this.GetReadValue(startPos, 0, ValueType.vInt);
		}

		internal int ReadInt()
		{
			return this.ReadInt(-1);
		}

		internal long ReadLong(long startPos)
		{
			return (long)this.GetReadValue(startPos, 0, ValueType.vLong);
		}

		internal long ReadLong()
		{
			return this.ReadLong(-1);
		}

		internal bool ReadBool(long startPos)
		{
			return (bool)this.GetReadValue(startPos, 0, ValueType.vBool);
		}

		internal bool ReadBool()
		{
			return this.ReadBool(-1);
		}

		internal float ReadSingle(long startPos)
		{
			return (float)this.GetReadValue(startPos, 0, ValueType.vSingle);
		}

		internal float ReadSingle()
		{
			return this.ReadSingle(-1);
		}

		internal double ReadDouble(long startPos)
		{
			return (double)this.GetReadValue(startPos, 0, ValueType.vDouble);
		}

		internal double ReadDouble()
		{
			return this.ReadDouble(-1);
		}

		internal byte ReadBinaryByte(long startPos)
		{
			return (byte)this.GetReadValue(startPos, 0, ValueType.vByte);
		}

		internal byte ReadBinaryByte()
		{
			return this.ReadBinaryByte(-1);
		}

		internal char ReadBinaryChar(long startPos)
		{
			return (char)this.GetReadValue(startPos, 0, ValueType.vChar);
		}

		internal char ReadBinaryChar()
		{
			return this.ReadBinaryChar(-1);
		}
	
		/// <summary>
		/// All binary reads come through here. A non-negative readPos seeks to that absolute offset
		/// first, and a negative one reads wherever the stream currently stands. The value comes
		/// back boxed, and each caller unboxes it to its own type.
		/// </summary>
		private object GetReadValue(long readPos, int count, ValueType readValueType)
		{
			if(this.br == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.BinaryReaderNotInitialized);

			if(readPos >= 0)
				br.BaseStream.Seek(readPos, SeekOrigin.Begin);

			object retObj = new object();
			switch(readValueType)
			{
				case ValueType.vBool:
					retObj = br.ReadBoolean();
					break;
				case ValueType.vInt:
					retObj = br.ReadInt32();
					break;
				case ValueType.vLong:
					retObj = br.ReadInt64();
					break;
				case ValueType.vShort:
					retObj = br.ReadInt16();
					break;
				case ValueType.vSingle:
					retObj = br.ReadSingle();
					break;
				case ValueType.vDouble:
					retObj = br.ReadDouble();
					break;
				case ValueType.vByte:
					retObj = br.ReadByte();
					break;
				// BinaryReader built with only a stream decodes characters as UTF-8, so one char
				// may take more than one byte. ReadBytes and ReadChars return fewer items than
				// count near the end of the file.
				case ValueType.vChar:
					retObj = br.ReadChar();
					break;
				case ValueType.vBytes:
					retObj = br.ReadBytes(count);
					break;
 				case ValueType.vChars:
					retObj = br.ReadChars(count);
					break;
			}
			return retObj;
		}

		/// <summary>
		/// Peeks one character through the BinaryReader without moving the position. The result is
		/// -1 only when no further character can be read.
		/// </summary>
		internal bool IsBinaryEndOfFile()
		{
			if(this.br.PeekChar() != -1)
				return false;
			else
				return true;
		}

		internal long GetCurrentBinaryPosition()
		{
			return this.br.BaseStream.Position;
		}

		internal void WriteShort(long startPos, short writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vShort);
		}
		
		internal void WriteInt(long startPos, int writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vInt);
		}

		internal void WriteLong(long startPos, long writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vLong);
		}

		internal void WriteBool(long startPos, bool writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vBool);
		}

		internal void WriteBinaryByte(long startPos, byte writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vByte);
		}

		internal void WriteBinaryBytes(long startPos, byte[] writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vBytes);
		}

		internal void WriteBinaryChar(long startPos, char writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vChar);
		}

		internal void WriteBinaryChars(long startPos, char[] writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vChars);
		}

		internal void WriteDouble(long startPos, double writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vDouble);
		}

		internal void WriteFloat(long startPos, float writeValue)
		{
			this.WriteValue(startPos, writeValue, ValueType.vSingle);
		}

		/// <summary>
		/// All binary writes come through here. Unlike reads, the position is required: a negative
		/// writePos throws instead of meaning the current position.
		/// </summary>
		private void WriteValue(long writePos, object writeValue, ValueType writeValueType)
		{
			if(writePos < 0)
				throw new ArgumentOutOfRangeException();

			if(this.bw == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.BinaryWriterNotInitialized);

			// The seek is absolute, so each write overwrites bytes at writePos, or extends the
			// file when writePos is at or past its end.
			bw.BaseStream.Seek(writePos, SeekOrigin.Begin);

			switch(writeValueType)
			{
				case ValueType.vShort:
					bw.Write((short)writeValue);
					break;
				case ValueType.vInt:
					bw.Write((int)writeValue);
					break;
				case ValueType.vLong:
					bw.Write((long)writeValue);
					break;
				case ValueType.vBool:
					bw.Write((bool)writeValue);
					break;
				case ValueType.vByte:
					bw.Write((byte)writeValue);
					break;
				case ValueType.vBytes:
					// Byte and char arrays are written without any length prefix, so a reader must
					// already know the count to call ReadBinaryBytes or ReadBinaryChars.
					bw.Write((byte[])writeValue);
					break;
				case ValueType.vChar:
					bw.Write((char)writeValue);
					break;
				case ValueType.vChars:
					bw.Write((char[])writeValue);
					break;
				case ValueType.vDouble:
					bw.Write((double)writeValue);
					break;
				case ValueType.vSingle:
					bw.Write((float)writeValue);
					break;
			}
			// Flushing after every value pushes it to the file at once, so a later read through
			// the shared stream sees it.
			bw.Flush();
		}

		internal long BinaryMoveToBeginning()
		{
			if(this.br == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.BinaryReaderNotInitialized);

			return br.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		internal long BinaryMoveToEnd()
		{
			if(this.br == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.BinaryReaderNotInitialized);
			
			return br.BaseStream.Seek(0, SeekOrigin.End);
		}

		internal long BinaryMoveToPos(long pos)
		{
			if(pos < 0)
				throw new ArgumentOutOfRangeException();
			
			if(this.br == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.BinaryReaderNotInitialized);
			
			return br.BaseStream.Seek(pos, SeekOrigin.Begin);
		}

		/// <summary>
		/// The StreamReader reads ahead into its own buffer. Discarding that buffer makes the next
		/// ReadLine start at the new stream position rather than at text already buffered.
		/// </summary>
		internal long MoveToStreamBeginning()
		{
			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);

			this.sr.DiscardBufferedData();
			return this.sr.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		internal long MoveToStreamEnd()
		{
			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);

			this.sr.DiscardBufferedData();
			return this.sr.BaseStream.Seek(0, SeekOrigin.End);
		}

		internal long MoveToStreamPos(long pos)
		{
			if(pos < 0)
				throw new ArgumentOutOfRangeException();

			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);

			sr.DiscardBufferedData();
			return sr.BaseStream.Seek(pos, SeekOrigin.Begin);
		}

		/// <summary>
		/// Peek returns -1 only when the StreamReader has no more characters, either buffered or in
		/// the stream.
		/// </summary>
		internal bool HasFurtherLine()
		{
			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);
			
			if(sr.Peek() > -1)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Seeks before discarding the buffer, so ReadLine starts fresh from offset 0 whatever was
		/// read before.
		/// </summary>
		internal string ReadFirstLine()
		{
			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);
			
			sr.BaseStream.Seek(0, SeekOrigin.Begin);
			sr.DiscardBufferedData();
			return sr.ReadLine();
		}

		internal string ReadNextLine()
		{
			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);
			
			return sr.ReadLine();
		}

		/// <summary>
		/// The length comes from seeking to the end, so afterward the shared stream is positioned
		/// there. It does not discard the StreamReader buffer.
		/// </summary>
		internal long GetFileSize()
		{
			if(this.sr == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamReaderNotInitialized);
			
			return this.sr.BaseStream.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// Both WriteLine overloads seek to the end first, so text is always appended whatever
		/// position earlier reads or writes left behind, and they flush each line at once.
		/// </summary>
		internal void WriteLine()
		{
		    if(this.sw == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamWriterNotInitialized);
			
			this.sw.BaseStream.Seek(0, SeekOrigin.End);
            this.sw.WriteLine();
            this.sw.Flush();
		}

		internal void WriteLine(string str)
		{
			if(this.sw == null)
				throw new Exception(C1.Win.C1List.Localization.Strings.StreamWriterNotInitialized);
			
			this.sw.BaseStream.Seek(0, SeekOrigin.End);
		    this.sw.WriteLine(str);
            this.sw.Flush();
		}
		#region Properties

		internal string FilePath
		{
			set{filePath = value;}
			get{return filePath;}
		}

		internal bool InitSettings
		{
			set{initSettings = value;}
			get{return initSettings;}
		}
		#endregion

		/// <summary>
		/// These create a reader or writer on the current stream, for files opened with
		/// initSettings false. They must be called after a successful open, while io is set.
		/// </summary>
		internal void InitStreamReader()
		{
			this.sr = new StreamReader(io);
		}

		internal void InitBinaryReader()
		{
			this.br = new BinaryReader(io);
		}

		internal void InitStreamWriter()
		{
			this.sw = new StreamWriter(io);
		}

		internal void InitBinaryWriter()
		{
			this.bw = new BinaryWriter(io);
		}

		/// <summary>
		/// Each Close method disposes its object and clears the field, so calling it again, or
		/// calling Close afterward, is a no-op for that object.
		/// </summary>
		internal void CloseStreamReader()
		{
			if(this.sr != null)
			{
				this.sr.Close();
				this.sr = null;
			}
		}

		internal void CloseBinaryReader()
		{
			if(this.br != null)
			{
				this.br.Close();
				this.br = null;
			}
		}

		internal void CloseStreamWriter()
		{
			if(this.sw != null)
			{
				this.sw.Close();
				this.sw = null;
			}
		}

		internal void CloseBinaryWriter()
		{
			if(this.bw != null)
			{
				this.bw.Close();
				this.bw = null;
			}
		}

		internal void Close()
		{
			// Writers are closed before readers and the stream, so any text still buffered in them
			// is written out while the file is open.
			this.CloseStreamWriter();
			this.CloseBinaryWriter();
			this.CloseStreamReader();
			this.CloseBinaryReader();
			if(this.io != null)
			{
				this.io.Close();
				this.io = null;
			}
		}
	}
}
