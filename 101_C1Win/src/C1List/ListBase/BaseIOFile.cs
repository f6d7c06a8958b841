/*
 * Wraps one file on disk in a FileStream and, on request, text and binary readers and writers that
 * all share that stream. A caller sets the path, opens the file through OpenFile or one of its
 * shortcut methods, then reads or writes either line by line or as typed binary values at byte
 * offsets, and finally calls Close. Opening with initSettings true creates the wrappers that match
 * the access mode. With false, only the stream opens and the caller must attach wrappers through
 * the Init methods before reading or writing. Each read and write first checks that its wrapper
 * exists and throws if it does not.
 */
using System;
using System.IO;

namespace C1.Win.C1List.ListBase
{

	/// <summary>
	/// All readers and writers wrap the single _baseIOFileStream, so moving the position through
	/// any one of them moves it for all the others.
	/// </summary>
	internal class BaseIOFile
	{


		#region Declare
			private FileStream _baseIOFileStream;
			private StreamReader _baseIOStreamReader;
			private BinaryReader _baseIOBinaryReader;
			private BinaryWriter _baseIOBinaryWriter;
			private StreamWriter _baseIOStreamWriter;
			private string _filePath;
			/// <summary>
			/// When true, OpenFile builds the readers and writers that match the requested
			/// FileAccess; when false, it opens only the stream.
			/// </summary>
			private bool _initSettings;
		#endregion
    
		#region constructor

			internal BaseIOFile() 
			{
				InitToNull();
			}

			internal BaseIOFile(string filePath) 
			{
				InitToNull();
				_filePath = filePath;
			}

			/// <summary>
			/// Resets every wrapper to null and the path to empty; OpenFile rejects an empty path,
			/// so a path must be set before any open.
			/// </summary>
			private void InitToNull()
			{
				_baseIOFileStream = null;
				_baseIOStreamReader = null;
				_baseIOBinaryReader = null;
				_baseIOBinaryWriter = null;
				_baseIOStreamWriter = null;
				_filePath = "";
			}

		#endregion

		#region Open and Close

			/// <summary>
			/// Returns CanNotFindFile without touching the disk further when the file is missing
			/// and the mode cannot create it. It returns CanNotOpenFile when the FileStream
			/// constructor throws. Otherwise it returns Success, whether or not wrappers were
			/// built.
			/// </summary>
			internal FileOpenResult OpenFile(FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
			{
				if (_filePath == "")
					throw new Exception("File path is not initialized.");

				bool toCreateFile = false;
				// Only these four modes may create a file; Open and Truncate need the file to
				// exist already, so for them the existence check below short-circuits.
				switch (fileMode)
				{
					case FileMode.Create:
					case FileMode.CreateNew:
					case FileMode.Append:
					case FileMode.OpenOrCreate:
					{
						toCreateFile = true;
						break;
					}
					default:
						break;
				}


				if (!File.Exists(_filePath) && !toCreateFile)
					return FileOpenResult.CanNotFindFile;

				try 
				{
					_baseIOFileStream = new FileStream(_filePath, fileMode, fileAccess, fileShare);
				}
				catch
				{
					if (_baseIOFileStream != null)
						_baseIOFileStream.Close();

					return FileOpenResult.CanNotOpenFile;
				}

				// Without initSettings the caller owns wrapper setup through InitStreamReader,
				// InitBinaryReader and the other Init methods.
				if (!_initSettings)
					return FileOpenResult.Success;

				// Read builds only readers, Write builds only writers, and ReadWrite builds all
				// four, so a text or binary call that does not fit the access mode finds a null
				// wrapper and throws.
				switch (fileAccess)
				{
					case FileAccess.Read:
					{
						_baseIOStreamReader = new StreamReader(_baseIOFileStream);
						_baseIOBinaryReader = new BinaryReader(_baseIOFileStream);
						break;
					}
					case FileAccess.ReadWrite:
					{
						_baseIOStreamReader = new StreamReader(_baseIOFileStream);
						_baseIOBinaryReader = new BinaryReader(_baseIOFileStream);
						_baseIOStreamWriter = new StreamWriter(_baseIOFileStream);
						_baseIOBinaryWriter = new BinaryWriter(_baseIOFileStream);
						break;
					}
					case FileAccess.Write:
					{
						_baseIOStreamWriter = new StreamWriter(_baseIOFileStream);
						_baseIOBinaryWriter = new BinaryWriter(_baseIOFileStream);
						break;
					}
				}

				return FileOpenResult.Success;
			}

			/// <summary>
			/// Each shortcut stores initSettings before calling OpenFile, because OpenFile reads
			/// _initSettings to decide whether to build wrappers.
			/// </summary>
			internal FileOpenResult OpenExistReadOnlyFile(bool initSettings)
			{
				_initSettings = initSettings;
				return OpenFile(FileMode.Open, FileAccess.Read, FileShare.Read);
			}


			internal FileOpenResult OpenExistForWriteFile(bool initSettings)
			{
				_initSettings = initSettings;
				return OpenFile(FileMode.Open, FileAccess.Write, FileShare.Write);
			}

			/// <summary>
			/// The only shortcut that opens for ReadWrite, so it is the only one that yields
			/// readers and writers together.
			/// </summary>
			internal FileOpenResult OpenOrCreateFile(bool initSettings)
			{
				_initSettings = initSettings;
				return OpenFile(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			}

			internal FileOpenResult OpenOrCreateForWriteFile(bool initSettings)
			{
				_initSettings = initSettings;
				return OpenFile(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write);
			}

			internal FileOpenResult CreateForWriteFile(bool initSettings)
			{
				_initSettings = initSettings;
				return OpenFile(FileMode.Create, FileAccess.Write, FileShare.Write);
			}

		#endregion

		#region General Read Method

		#region Binary Read

			// Below Read Method is same with Binary Read! Use Seek method to read. 
			internal byte[] ReadBytes(long startPos, long Size, out long readSize)
			{
				if ((startPos < 0) || (Size < 0))
					throw new ArgumentOutOfRangeException();

				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
					
				// The checked cast throws OverflowException for a Size beyond the uint range; Size
				// below zero has already been rejected above.
				byte[] buffer = new byte[checked((uint)Size)];
				_baseIOStreamReader.BaseStream.Seek(startPos, SeekOrigin.Begin);
				readSize =  _baseIOStreamReader.BaseStream.Read(buffer, 0, (int)Size); 
				return (readSize > 0) ? buffer : null;
			}

			/// <summary>
			/// Same as the overload above, but reads from wherever the stream currently stands.
			/// </summary>
			internal byte[] ReadBytes(long Size, out long readSize)
			{
				if (Size < 0)
					throw new ArgumentOutOfRangeException();
	            
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
					
				byte[] buffer = new byte[checked((uint)Size)];
				readSize =  _baseIOStreamReader.BaseStream.Read(buffer, 0, (int)Size); 
				return (readSize > 0) ? buffer : null;
			}
		
			internal byte[] ReadBinaryBytes(long startPos, int count)
			{
				return (byte[])(ReadValue(startPos, count, ValueType.vBytes));
			}

			/// <summary>
			/// Every overload without a position passes -1, which ReadValue takes to mean read at
			/// the current position with no seek.
			/// </summary>
			internal byte[] ReadBinaryBytes(int count)
			{
				return ReadBinaryBytes(-1, count);
			}

			internal char[] ReadBinaryChars(long startPos, int count)
			{
				return (char[])(ReadValue(startPos, count, ValueType.vChars));
			}

			internal char[] ReadBinaryChars(int count)
			{
				return ReadBinaryChars(-1, count);
			}

			internal short ReadShort(long startPos)
			{    
				return (short)(ReadValue(startPos, 0, ValueType.vShort));
			}

			internal short ReadShort()
			{    
				return ReadShort(-1);
			}

			internal int ReadInt(long startPos)
			{    
				return (int)(ReadValue(startPos, 0, ValueType.vInt));
			}

			internal int ReadInt()
			{    
				return ReadInt(-1);
			}


			internal long ReadLong(long startPos)
			{    
				return (long)(ReadValue(startPos, 0, ValueType.vLong));
			}

			internal long ReadLong()
			{    
				return ReadLong(-1);
			}

			internal bool ReadBool(long startPos)
			{    
				return (bool)(ReadValue(startPos, 0, ValueType.vBool));
			}

			internal bool ReadBool()
			{    
				return ReadBool(-1);
			}

			internal float ReadSingle(long startPos)
			{    
				return (float)(ReadValue(startPos, 0, ValueType.vSingle));
			}

			internal float ReadSingle()
			{    
				return ReadSingle(-1);
			}


			internal double ReadDouble(long startPos)
			{    
				return (double)(ReadValue(startPos, 0, ValueType.vDouble));
			}

			internal double ReadDouble()
			{    
				return ReadDouble(-1);
			}

			internal byte ReadBinaryByte(long startPos)
			{    
				return (byte)(ReadValue(startPos, 0, ValueType.vByte));
			}

			internal byte ReadBinaryByte()
			{    
				return ReadBinaryByte(-1);
			}

			internal char ReadBinaryChar(long startPos)
			{    
				return (char)(ReadValue(startPos, 0, ValueType.vChar));
			}

			internal char ReadBinaryChar()
			{    
				return ReadBinaryChar(-1);
			}

			/// <summary>
			/// Reads one value through the BinaryReader and returns it boxed. Each public caller
			/// unboxes to the exact type of the case it chose, so a case and its cast must stay
			/// paired. For example, vInt reads 4 bytes as Int32 and ReadInt unboxes it as int,
			/// moving the position forward by 4.
			/// </summary>
			private object ReadValue(long startPos, int count, ValueType type)
			{    
				if (_baseIOBinaryReader == null)
					throw new Exception("BinaryReader is not initialized.");
					
				// Only a position of zero or above seeks, so a negative value keeps sequential
				// reads going from the current position.
				if (startPos >= 0)
					_baseIOBinaryReader.BaseStream.Seek(startPos, SeekOrigin.Begin);

				object result = new object();
				switch (type)
				{
					case ValueType.vBool:
					{  
						result = _baseIOBinaryReader.ReadBoolean();
						break;
					}
					case ValueType.vInt:
					{
						result = _baseIOBinaryReader.ReadInt32();
						break;
					}
					case ValueType.vLong:
					{
						result = _baseIOBinaryReader.ReadInt64();
						break;
					}
					case ValueType.vShort:
					{
						result = _baseIOBinaryReader.ReadInt16();
						break;
					}
					case ValueType.vSingle:
					{
						result = _baseIOBinaryReader.ReadSingle();
						break;
					}
					case ValueType.vDouble:
					{
						result = _baseIOBinaryReader.ReadDouble();
						break;
					}
					case ValueType.vByte:
					{
						result = _baseIOBinaryReader.ReadByte();
						break;
					}
					case ValueType.vChar:
					{
						result = _baseIOBinaryReader.ReadChar();
						break;
					}
					case ValueType.vBytes:
					{
						// For vBytes and vChars, count is the number of items to read; every other
						// case ignores it.
						result = _baseIOBinaryReader.ReadBytes(count);
						break;
					}
					case ValueType.vChars:
					{
						result = _baseIOBinaryReader.ReadChars(count);
						break;
					}
				}

				return result;
			}

			/// <summary>
			/// PeekChar returns -1 at the end of the stream and does not move the position, so it
			/// can test for the end between sequential reads.
			/// </summary>
			internal bool IsBinaryEndOfFile()
			{
				if (_baseIOBinaryReader.PeekChar() == -1)
					return true;

				return false;
			}

			internal long GetCurrentBinaryPosition()
			{
				return _baseIOBinaryReader.BaseStream.Position;
			}

			#endregion

		#region Binary Write

			internal void WriteShort(long startPos, short writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vShort);
			}

			internal void WriteInt(long startPos, int writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vInt);
			}

			internal void WriteLong(long startPos, long writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vLong);
			}

			internal void WriteBool(long startPos, bool writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vBool);
			}

			internal void WriteBinaryByte(long startPos, byte writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vByte);
			}

			internal void WriteBinaryBytes(long startPos, byte[] writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vBytes);
			}

			internal void WriteBinaryChar(long startPos, char writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vChar);
			}

			internal void WriteBinaryChars(long startPos, char[] writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vChars);
			}

			internal void WriteDouble(long startPos, double writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vDouble);
			}

			internal void WriteFloat(long startPos, float writeValue)
			{
				WriteValue(startPos, writeValue, ValueType.vSingle);
			}

			/// <summary>
			/// Unlike ReadValue, this needs a real position, so there is no write at the current
			/// position. Each public writer boxes its value with the same type that its case
			/// unboxes, for example WriteFloat passes a float that vSingle unboxes as float.
			/// </summary>
			private void WriteValue(long startPos, object writeValue, ValueType type)
			{
				if (startPos < 0)
					throw new ArgumentOutOfRangeException();

				if (_baseIOBinaryWriter == null)
					throw new Exception("BinaryWriter is not initialized.");
				
                          
				_baseIOBinaryWriter.BaseStream.Seek(startPos, SeekOrigin.Begin);
				switch (type)
				{
					case ValueType.vShort:
					{  
						_baseIOBinaryWriter.Write((short)writeValue);
						break;
					}
					case ValueType.vInt:
					{
						_baseIOBinaryWriter.Write((int)writeValue);
						break;
					}
					case ValueType.vLong:
					{
						_baseIOBinaryWriter.Write((long)writeValue);
						break;
					}
					case ValueType.vBool:
					{
						_baseIOBinaryWriter.Write((bool)writeValue);
						break;
					}
					case ValueType.vByte:
					{
						_baseIOBinaryWriter.Write((byte)writeValue);
						break;
					}
					case ValueType.vBytes:
					{
						_baseIOBinaryWriter.Write((byte[])writeValue);
						break;
					}
					case ValueType.vChar:
					{
						_baseIOBinaryWriter.Write((char)writeValue);
						break;
					}
					case ValueType.vChars:
					{
						_baseIOBinaryWriter.Write((char[])writeValue);
						break;
					}
					case ValueType.vDouble:
					{
						_baseIOBinaryWriter.Write((double)writeValue);
						break;
					}
					case ValueType.vSingle:
					{
						_baseIOBinaryWriter.Write((float)writeValue);
						break;
					}
				}

				// Flushing after every value pushes it to the FileStream at once, so a read at the
				// same offset right after it sees the new bytes.
				_baseIOBinaryWriter.Flush();
			}

		#endregion

		#region Seek

			/// <summary>
			/// The three binary moves return the new position; BinaryMoveToEnd therefore returns
			/// the file length in bytes.
			/// </summary>
			internal long BinaryMoveToBeginning()
			{
				if (_baseIOBinaryReader == null)
					throw new Exception("BinaryReader is not initialized.");

				return _baseIOBinaryReader.BaseStream.Seek(0, SeekOrigin.Begin);
			}

			internal long BinaryMoveToEnd()
			{
				if (_baseIOBinaryReader == null)
					throw new Exception("BinaryReader is not initialized.");
				
				return _baseIOBinaryReader.BaseStream.Seek(0, SeekOrigin.End);

			}

			internal long BinaryMoveToPos(long pos)
			{
				if (pos < 0)
					throw new ArgumentOutOfRangeException();

				if (_baseIOBinaryReader == null)
					throw new Exception("BinaryReader is not initialized.");
					
				return _baseIOBinaryReader.BaseStream.Seek(pos, SeekOrigin.Begin);
			}

		#endregion

		#endregion

		#region General Write Method

			/// <summary>
			/// DiscardBufferedData drops text the StreamReader read ahead from the old position;
			/// without it, the next ReadLine would return that stale text instead of text at the
			/// new offset.
			/// </summary>
			internal long MoveToStreamBeginning()
			{
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");

				_baseIOStreamReader.DiscardBufferedData();
				return _baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
			}

			internal long MoveToStreamEnd()
			{
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
				_baseIOStreamReader.DiscardBufferedData();
				
				return _baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.End);

			}

			internal long MoveToStreamPos(long pos)
			{
				if (pos < 0)
					throw new ArgumentOutOfRangeException();

				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
					
				_baseIOStreamReader.DiscardBufferedData();
				return _baseIOStreamReader.BaseStream.Seek(pos, SeekOrigin.Begin);
			}

			/// <summary>
			/// Peek returns -1 only at the end of the stream, so this tells a ReadNextLine loop
			/// whether another line remains.
			/// </summary>
			internal bool HasFurtherLine()
			{
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");

				if (_baseIOStreamReader.Peek() > -1)
					return true;

				return false;
			}

			/// <summary>
			/// Rewinds before reading, so it always returns the first line whatever was read
			/// before, and later ReadNextLine calls go on from line two.
			/// </summary>
			internal string ReadFirstLine()
			{
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
					
				_baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
				_baseIOStreamReader.DiscardBufferedData();
				return _baseIOStreamReader.ReadLine();
			}

			internal string ReadNextLine()
			{
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
					
				return _baseIOStreamReader.ReadLine();
			}

			internal long GetFileSize()
			{
				if (_baseIOStreamReader == null)
					throw new Exception("StreamReader is not initialized.");
					
				// Seeking to the end to get the length also leaves the position there, so a caller
				// must move back before reading again.
				return _baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.End);
			}


			/// <summary>
			/// Both WriteLine overloads seek to the end first, so lines are always appended
			/// regardless of where earlier reads or binary writes left the position, and each
			/// flushes at once.
			/// </summary>
			internal void WriteLine()
			{
				if (_baseIOStreamWriter == null)
					throw new Exception("StreamWriter is not initialized.");
                 
				_baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
				_baseIOStreamWriter.WriteLine();
				_baseIOStreamWriter.Flush();
			}

			internal void WriteLine(string str)
			{
			
				if (_baseIOStreamWriter == null)
					throw new Exception("StreamWriter is not initialized.");
				
				_baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
				_baseIOStreamWriter.WriteLine(str);
				_baseIOStreamWriter.Flush();
			}

		#endregion

		#region Get or Set
			internal string FilePath
			{
				get
				{
					return _filePath;
				}
				// A new path takes effect only on the next OpenFile; a stream that is already open
				// stays on the old file.
				set
				{
					_filePath = value;
				}
			}

			internal bool InitSettings
			{
				get
				{
					return _initSettings;
				}
				set
				{
					_initSettings = value;
				}
			}
		#endregion

		#region Init and Close Agent

			/// <summary>
			/// The four Init methods wrap whatever _baseIOFileStream currently holds, so they must
			/// follow a successful OpenFile, usually one made with initSettings false. Each
			/// replaces any existing wrapper of its kind without closing it.
			/// </summary>
			internal void InitStreamReader()
			{
				_baseIOStreamReader = new StreamReader(_baseIOFileStream);
			}

			internal void InitBinaryReader()
			{
				_baseIOBinaryReader = new BinaryReader(_baseIOFileStream);
			}

			internal void InitStreamWriter()
			{
				_baseIOStreamWriter = new StreamWriter(_baseIOFileStream);
			}

			internal void InitBinaryWriter()
			{
				_baseIOBinaryWriter = new BinaryWriter(_baseIOFileStream);
			}

			
			/// <summary>
			/// Each Close helper sets its field to null, so calling it twice is harmless and later
			/// use of that wrapper fails with the not-initialized exception.
			/// </summary>
			internal void CloseStreamReader()
			{
				if (_baseIOStreamReader != null)
				{
					_baseIOStreamReader.Close();
					_baseIOStreamReader = null;
				}
			}

			internal void CloseBinaryReader()
			{
				if (_baseIOBinaryReader != null)
				{
					_baseIOBinaryReader.Close();
					_baseIOBinaryReader = null;
				}
			}

			internal void CloseStreamWriter()
			{
				if (_baseIOStreamWriter != null)
				{
					_baseIOStreamWriter.Close();
					_baseIOStreamWriter = null;
				}
			}

			internal void CloseBinaryWriter()
			{
				if (_baseIOBinaryWriter != null)
				{
					_baseIOBinaryWriter.Close();
					_baseIOBinaryWriter = null;
				}
			}

			/// <summary>
			/// Writers close first so that their buffered output is flushed before a reader's Close
			/// also closes the shared FileStream. Every field ends up null, so Close can be called
			/// repeatedly and the object can be opened again.
			/// </summary>
			internal void Close()
			{
				CloseStreamWriter();
				CloseBinaryWriter();

				CloseStreamReader();
				CloseBinaryReader();

				if (_baseIOFileStream != null)
				{
					_baseIOFileStream.Close();
					_baseIOFileStream = null;
				}
			}

		#endregion
	}


}
