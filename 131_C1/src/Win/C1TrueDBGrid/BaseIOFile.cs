/*
 * Wraps one file stream, opened from a stored path, with optional text and binary readers and
 * writers that all share it, so every read, write and seek moves a single file position. Callers
 * set the path, call one of the Open methods, which route to OpenFile, and then either let
 * OpenFile build the wrappers that match the access mode (initSettings true) or build them
 * afterwards with the Init methods. Binary reads and writes seek to an explicit offset, and text
 * writes always append at the end. Close releases writers before readers and then the stream.
 */
using System;
using System.Text;

using System.IO;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
	// -*- Base Class

	internal class BaseIOFile
	{
		#region IO
		/// <summary>
		/// The single stream every wrapper below is built on; its position is shared by all of
		/// them.
		/// </summary>
		private FileStream		_baseIOFileStream		= null;

		private StreamReader	_baseIOStreamReader		= null;
		private BinaryReader    _baseIOBinaryReader		= null;

		private BinaryWriter    _baseIOBinaryWriter		= null;
		private StreamWriter    _baseIOStreamWriter		= null;
		private string			_filePath;
		/// <summary>
		/// Read by OpenFile to decide whether to build the readers and writers; each Open method
		/// overwrites it before calling OpenFile.
		/// </summary>
		private bool            _initSettings;
		private Encoding        _encoding;

		/// <summary>
		/// Leaves the path empty, so FilePath must be set before opening or OpenFile throws.
		/// </summary>
		internal BaseIOFile()
		{
			InitToNull();
		}

		internal BaseIOFile(string filePath)
		{
			InitToNull();

			this._filePath = filePath;
		}

		internal BaseIOFile(string filePath, Encoding enc)
		{
			InitToNull();

			this._filePath = filePath;
			this._encoding = enc;
		}

		/// <summary>
		/// The path-taking constructors also run this before assigning their path; _encoding and
		/// _initSettings keep their field defaults here.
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

		internal FileOpenResult OpenFile( FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
		{
			if(_filePath=="")
			{
				throw new Exception(C1Localizer.GetString("File path is not initialized."));
			}

			// Check if file exist or not?
			bool mode = false;
			// These modes create the file when it is missing, so the existence check is skipped
			// for them; for Open or Truncate a missing file yields CanNotFindFile without an
			// exception.
			if( fileMode == FileMode.Create || fileMode == FileMode.CreateNew || fileMode == FileMode.Append || fileMode == FileMode.OpenOrCreate)
			{
				mode = true;
			}		
			if ( !System.IO.File.Exists(_filePath) && !mode )
			{
				return FileOpenResult.CanNotFindFile;
			}

			// Open File Handle
			try
			{
				// Any exception from the constructor, such as a sharing conflict or missing
				// rights, becomes CanNotOpenFile rather than being rethrown.
				_baseIOFileStream = new FileStream(_filePath, fileMode, fileAccess, fileShare);
			}
			catch
			{
				if(_baseIOFileStream!=null)
				{
					_baseIOFileStream.Close();
				}
				return FileOpenResult.CanNotOpenFile;
			}

			// With initSettings false only the raw stream exists, and the caller must call the
			// Init methods it needs before reading or writing.
			if(_initSettings == false )
				return FileOpenResult.Success; 

			// InitStreamReader and StreamWriter
			switch( fileAccess )
			{
				// Wrappers are built only for the directions the access mode allows. For example,
				// Read yields only the two readers, so the write methods then throw their
				// not-initialized message.
				case FileAccess.Read:
					_baseIOStreamReader = new StreamReader( _baseIOFileStream );
					_baseIOBinaryReader = new BinaryReader( _baseIOFileStream );
					break;
				case FileAccess.ReadWrite:
					_baseIOStreamReader = new StreamReader( _baseIOFileStream );
					_baseIOBinaryReader = new BinaryReader( _baseIOFileStream );
					InitStreamWriter();
					_baseIOBinaryWriter = new BinaryWriter( _baseIOFileStream );
					break;
				case FileAccess.Write:
					InitStreamWriter();
					_baseIOBinaryWriter = new BinaryWriter( _baseIOFileStream );
					break;
			}
			return FileOpenResult.Success;
		}

		internal FileOpenResult OpenExistReadOnlyFile( bool initSettings )
		{
			// FileShare.Read lets other readers open the file while this handle holds it.
			_initSettings			= initSettings;
			FileOpenResult result	= OpenFile( System.IO.FileMode.Open, System.IO.FileAccess.Read,
				System.IO.FileShare.Read);
			return result;
		}

		internal FileOpenResult OpenExistForWriteFile( bool initSettings )
		{
			// Open mode returns CanNotFindFile if the file is missing; existing bytes are kept and
			// overwritten in place by later writes.
			_initSettings			= initSettings;
			FileOpenResult result	= OpenFile( System.IO.FileMode.Open, System.IO.FileAccess.Write,
				System.IO.FileShare.Write);
			return result;
		}

		internal FileOpenResult OpenOrCreateFile( bool initSettings )
		{
			_initSettings			= initSettings;
			FileOpenResult result	= OpenFile( System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite,
				System.IO.FileShare.ReadWrite);
			return result;
		}

		internal FileOpenResult OpenOrCreateForWriteFile( bool initSettings )
		{
			// FileMode.Create truncates an existing file to zero length, so any previous content
			// is lost. The call is the same as CreateForWriteFile.
			_initSettings			= initSettings;
			FileOpenResult result	= OpenFile( System.IO.FileMode.Create, System.IO.FileAccess.Write,
				System.IO.FileShare.Write);
			return result;
		}

		internal FileOpenResult CreateForWriteFile(bool initSettings)
		{
			_initSettings = initSettings;
			FileOpenResult result = OpenFile(System.IO.FileMode.Create, System.IO.FileAccess.Write,
				System.IO.FileShare.Write);
			return result;
		}

		/// <summary>
		/// Seeks the stream under the text reader and reads from it directly, bypassing the
		/// reader's text buffer. The array always has Size entries and readSize tells how many were
		/// filled; for example, Size 100 with 40 bytes left gives readSize 40 and 60 trailing
		/// zeros. Returns null when nothing is read, such as when startPos is at or past the end.
		/// </summary>
		internal byte[] ReadBytes( long startPos, long Size, out long readSize)
		{
			if ( startPos<0 || Size<0 ) 
			{
				throw new System.ArgumentOutOfRangeException();
			}

			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			byte[] bytes = new byte[Size];

			_baseIOStreamReader.BaseStream.Seek( startPos, System.IO.SeekOrigin.Begin );
			readSize = _baseIOStreamReader.BaseStream.Read(bytes, 0, (int)Size);

			if( readSize<=0 )
				return null;

			return bytes;
		}

		/// <summary>
		/// Same as the positioned overload but reads from wherever the shared stream currently
		/// stands.
		/// </summary>
		internal byte[] ReadBytes ( long Size, out long readSize )
		{
			if ( Size<0 ) 
			{
				throw new System.ArgumentOutOfRangeException();
			}

			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			byte[] bytes = new byte[Size];

			readSize = _baseIOStreamReader.BaseStream.Read(bytes, 0, (int)Size);

			if( readSize<=0 )
				return null;

			return bytes;
		}

		internal byte[] ReadBinaryBytes( long startPos, int count )
		{
			return (byte[])ReadValue( startPos, count, ValueType.vBytes );
		}

		/// <summary>
		/// -1 is the no-seek marker: ReadValue only seeks when startPos is zero or more, so every
		/// parameterless overload reads from the current position.
		/// </summary>
		internal byte[] ReadBinaryBytes( int count )
		{
			return ReadBinaryBytes( -1, count );
		}

		internal char[] ReadBinaryChars( long startPos, int count )
		{
			return (char[])ReadValue( startPos, count, ValueType.vChars );
		}

		internal char[] ReadBinaryChars( int count )
		{
			return ReadBinaryChars( -1, count );
		}

		internal short ReadShort( long startPos )
		{
			// The count argument only matters for the array types and is ignored for scalars.
			return (short)ReadValue( startPos, (int)0, ValueType.vShort );
		}

		internal short ReadShort()
		{
			return ReadShort( -1 );
		}

		internal int ReadInt( long startPos )		
		{
			return (int)ReadValue( startPos, (int)0, ValueType.vInt );
		}

		internal int ReadInt()
		{
			return ReadInt( -1 );
		}

		internal long ReadLong( long startPos )		
		{
			return (long)ReadValue( startPos, (int)0, ValueType.vLong );
		}

		internal long ReadLong()
		{
			return ReadLong( -1 );
		}
   
		internal bool ReadBool( long startPos )
		{
			return (bool)ReadValue( startPos, (int)0, ValueType.vBool );
		}

		internal bool ReadBool()
		{
			return ReadBool( -1 );
		}

		internal float ReadSingle( long startPos )
		{
			return (float)ReadValue( startPos, (int)0, ValueType.vSingle );
		}

		internal float ReadSingle()
		{
			return ReadSingle( -1 );
		}

		internal double ReadDouble( long startPos )
		{
			return (double)ReadValue( startPos, (int)0, ValueType.vDouble );
		}

		internal double ReadDouble()
		{
			return ReadDouble( -1 );
		}

		internal byte ReadBinaryByte( long startPos )
		{
			return (byte)ReadValue( startPos, (int)0, ValueType.vByte );
		}

		internal byte ReadBinaryByte()
		{
			return ReadBinaryByte( -1 );
		}

		internal char ReadBinaryChar( long startPos )
		{
			return (char)ReadValue( startPos, (int)0, ValueType.vChar );
		}

		internal char ReadBinaryChar()
		{
			return ReadBinaryChar( -1 );
		}

		/// <summary>
		/// The typed callers unbox the returned object, so each case must store exactly the type
		/// its caller casts to. BinaryReader reads little-endian values and advances the shared
		/// position; for example, ReadInt(8) reads bytes 8 to 11 and leaves the position at 12.
		/// Scalar reads past the end throw EndOfStreamException, while the array reads return fewer
		/// items.
		/// </summary>
		private object ReadValue( long startPos, int count, ValueType type )
		{
			if (_baseIOBinaryReader == null)
			{
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));
			}
			if(startPos>=0)
				_baseIOBinaryReader.BaseStream.Seek( startPos, System.IO.SeekOrigin.Begin );

			object result = new object();

			switch( type )
			{
				case ValueType.vBool:
					result = _baseIOBinaryReader.ReadBoolean();
					break;
				case ValueType.vInt:
					result = _baseIOBinaryReader.ReadInt32();
					break;
				case ValueType.vLong:
					result = _baseIOBinaryReader.ReadInt64();
					break;
				case ValueType.vShort:
					result = _baseIOBinaryReader.ReadInt16();
					break;
				case ValueType.vSingle:
					result = _baseIOBinaryReader.ReadSingle();
					break;
				case ValueType.vDouble:
					result = _baseIOBinaryReader.ReadDouble();
					break;
				case ValueType.vByte:
					result = _baseIOBinaryReader.ReadByte();
					break;
				case ValueType.vChar:
					result = _baseIOBinaryReader.ReadChar();
					break;
				case ValueType.vBytes:
					result = _baseIOBinaryReader.ReadBytes(count);
					break;
				case ValueType.vChars:
					result = _baseIOBinaryReader.ReadChars(count);
					break;
			}
			return result;
		}

		internal bool IsBinaryEndOfFile()
		{
			// PeekChar decodes the next character without moving the position and returns -1 at
			// end of stream; the binary reader must already exist.
			if (_baseIOBinaryReader.PeekChar() != -1)
				return false;
			else 
				return true;
		}

		internal long GetCurrentBinaryPosition()
		{
			// Reflects every wrapper's activity because all share one stream. After text reads it
			// may be ahead of the last line returned, because StreamReader reads ahead into its
			// buffer.
			return _baseIOBinaryReader.BaseStream.Position;
		}

		internal void WriteShort ( long startPos, short writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vShort );
		}

		internal void WriteInt ( long startPos, int writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vInt );
		}

		internal void WriteLong ( long startPos, long writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vLong );
		}

		internal void WriteBool (long startPos, bool writeValue)
		{
			WriteValue( startPos, writeValue, ValueType.vBool );
		}

		internal void WriteBinaryByte( long startPos, byte writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vByte );
		}

		internal void WriteBinaryBytes( long startPos, byte[] writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vBytes );
		}

		internal void WriteBinaryChar( long startPos, char writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vChar );
		}

		internal void WriteBinaryChars( long startPos, char[] writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vChars );
		}

		internal void WriteDouble( long startPos, double writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vDouble );
		} 

		internal void WriteFloat( long startPos, float writeValue )
		{
			WriteValue( startPos, writeValue, ValueType.vSingle );
		}

		/// <summary>
		/// Unlike ReadValue there is no current-position mode: a negative startPos throws. Writing
		/// inside existing data overwrites it and writing past the end extends the file; for
		/// example, WriteInt(4, 7) replaces bytes 4 to 7.
		/// </summary>
		private void WriteValue ( long startPos, object writeValue, ValueType type )
		{
			if ( startPos<0 ) 
			{
				throw new System.ArgumentOutOfRangeException();
			}
			if( _baseIOBinaryWriter == null) 
			{
				throw new Exception(C1Localizer.GetString("BinaryWriter is not initialized."));
			}

			_baseIOBinaryWriter.BaseStream.Seek( startPos, System.IO.SeekOrigin.Begin );

			switch( type )
			{
				case ValueType.vShort:
					_baseIOBinaryWriter.Write( (short)writeValue );
					break;
				case ValueType.vInt:
					_baseIOBinaryWriter.Write( (int)writeValue );
					break;
				case ValueType.vLong:
					_baseIOBinaryWriter.Write( (long)writeValue );
					break;
				case ValueType.vBool:
					_baseIOBinaryWriter.Write( (bool)writeValue );
					break;
				case ValueType.vByte:
					_baseIOBinaryWriter.Write( (byte)writeValue );
					break;
				case ValueType.vBytes:
					_baseIOBinaryWriter.Write( (byte[])writeValue );
					break;
				case ValueType.vChar:
					_baseIOBinaryWriter.Write( (char)writeValue );
					break;
				case ValueType.vChars:
					_baseIOBinaryWriter.Write( (char[])writeValue );
					break;
				case ValueType.vDouble:
					_baseIOBinaryWriter.Write( (double)writeValue );
					break;
				case ValueType.vSingle:
					_baseIOBinaryWriter.Write( (float)writeValue );
					break;			
			}
			// Flushing after every value pushes the bytes into the file stream before any other
			// wrapper seeks or reads it.
			_baseIOBinaryWriter.Flush();
		}

		internal long BinaryMoveToBeginning()
		{
			if (_baseIOBinaryReader == null)
			{
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));
			}

			// Returns the new position, which is 0.
			return _baseIOBinaryReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
		}

		internal long BinaryMoveToEnd()
		{
			if (_baseIOBinaryReader == null)
			{
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));
			}

			// The returned position equals the file length.
			return _baseIOBinaryReader.BaseStream.Seek(0, System.IO.SeekOrigin.End);
		}

		internal long BinaryMoveToPos( long pos )
		{
			if( pos<0 )
				throw new System.ArgumentOutOfRangeException();

			if (_baseIOBinaryReader == null)
			{
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));
			}

			return _baseIOBinaryReader.BaseStream.Seek( pos, System.IO.SeekOrigin.Begin );
		}

		internal long MoveToStreamBeginning()
		{
			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			// StreamReader reads ahead into a buffer; discarding it makes the next ReadLine start
			// at the new position instead of returning text from the old one.
			_baseIOStreamReader.DiscardBufferedData();
			return _baseIOStreamReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
		}

		internal long MoveToStreamEnd()
		{
			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			_baseIOStreamReader.DiscardBufferedData();
			return _baseIOStreamReader.BaseStream.Seek(0, System.IO.SeekOrigin.End);
		}

		internal long MoveToStreamPos( long pos )
		{
			if( pos<0 )
				throw new System.ArgumentOutOfRangeException();

			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			_baseIOStreamReader.DiscardBufferedData();
			return _baseIOStreamReader.BaseStream.Seek( pos, System.IO.SeekOrigin.Begin );
		}      

		internal bool HasFurtherLine()
		{
			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			// Peek returns -1 only at end of stream, so true means at least one character remains,
			// and nothing is consumed.
			if (_baseIOStreamReader.Peek() > -1)
				return true;
			else
				return false;
		}

		internal string ReadFirstLine()
		{
			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			// Seeking and discarding the buffer together restart decoding at byte 0; ReadLine
			// returns null for an empty file.
			_baseIOStreamReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
			_baseIOStreamReader.DiscardBufferedData();
			return _baseIOStreamReader.ReadLine();
		}

		internal string ReadNextLine()
		{
			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			// Continues from the reader's buffered position and returns null once the end is
			// reached.
			return _baseIOStreamReader.ReadLine();
		}

		internal long GetFileSize()
		{
			if (_baseIOStreamReader == null)
			{
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));
			}

			// Finds the length by seeking to the end, which leaves the shared position there;
			// callers must reposition before reading again.
			return _baseIOStreamReader.BaseStream.Seek(0L, System.IO.SeekOrigin.End);
		}

		internal void WriteLine()
		{
			if (_baseIOStreamWriter == null)
			{
				throw new Exception(C1Localizer.GetString("StreamWriter is not initialized."));
			}

			// Text writes always append: each call seeks to the end first, whatever position
			// binary calls left. Because every call flushes, the writer holds no buffered text
			// when the next call seeks.
			_baseIOStreamWriter.BaseStream.Seek(0L, System.IO.SeekOrigin.End);
			_baseIOStreamWriter.WriteLine();

			_baseIOStreamWriter.Flush();
		}

		internal void WriteLine( string str )
		{
			if (_baseIOStreamWriter == null)
			{
				throw new Exception(C1Localizer.GetString("StreamWriter is not initialized."));
			}

			_baseIOStreamWriter.BaseStream.Seek(0L, System.IO.SeekOrigin.End);
			_baseIOStreamWriter.WriteLine(str);

			_baseIOStreamWriter.Flush();
		}

		internal void Write( byte[] bytes )
		{
			if (_baseIOStreamWriter == null)
			{
				throw new Exception(C1Localizer.GetString("StreamWriter is not initialized."));
			}

			_baseIOStreamWriter.BaseStream.Seek( 0L, System.IO.SeekOrigin.End );
			// Raw bytes go straight to the stream and skip the writer's encoding. They land in the
			// right order only because the writer's buffer is empty after the previous flush.
			_baseIOStreamWriter.BaseStream.Write( bytes, 0, bytes.Length );

			_baseIOStreamWriter.Flush();
		}

		internal void WriteLine( byte[] bytes )
		{
			if (_baseIOStreamWriter == null)
			{
				throw new Exception(C1Localizer.GetString("StreamWriter is not initialized."));
			}

			_baseIOStreamWriter.BaseStream.Seek( 0L, System.IO.SeekOrigin.End );
			_baseIOStreamWriter.BaseStream.Write( bytes, 0, bytes.Length );
			// The writer encodes this newline and places it after the raw bytes when Flush runs.
			_baseIOStreamWriter.WriteLine();

			_baseIOStreamWriter.Flush();
		}
		#endregion


		// -*- property
		#region property

		internal string FilePath
		{
			// get their value
			get
			{
				return _filePath;
			}
			set
			{
				// Lets an instance made with the default constructor receive its path before
				// OpenFile.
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
                // Any Open method overwrites this value with its own argument.
                _initSettings = value;
            }
        }

		#endregion


		#region Method

		/// <summary>
		/// The Init methods are for instances opened with initSettings false. Each wraps the
		/// current file stream, so calling one before a successful open passes null and the wrapper
		/// constructor throws.
		/// </summary>
		internal void InitStreamReader()
		{
			_baseIOStreamReader = new StreamReader(_baseIOFileStream);
		}

		internal void InitBinaryReader()
		{
			_baseIOBinaryReader = new BinaryReader( _baseIOFileStream );
		}

		internal void InitStreamWriter()
		{
			// Without an explicit encoding, StreamWriter uses its default, UTF-8 without a byte
			// order mark.
			if ( _encoding != null )
			{
				_baseIOStreamWriter = new StreamWriter( _baseIOFileStream, _encoding );
			}
			else
			{
				_baseIOStreamWriter = new StreamWriter( _baseIOFileStream );
			}			
		}

		internal void InitBinaryWriter()
		{
			_baseIOBinaryWriter = new BinaryWriter( _baseIOFileStream );
		}

		internal void CloseStreamReader()
		{
			if(_baseIOStreamReader!=null)
			{
				_baseIOStreamReader.Close();
				// Clearing the field makes later calls report the not-initialized error and leaves
				// repeated Close calls with nothing to do.
				_baseIOStreamReader = null;
			}
		}

		internal void CloseBinaryReader()
		{
			if(_baseIOBinaryReader!=null)
			{
				_baseIOBinaryReader.Close();
				_baseIOBinaryReader = null;
			}
		}

		internal void CloseStreamWriter()
		{
			if(_baseIOStreamWriter!=null)
			{
				_baseIOStreamWriter.Close();
				_baseIOStreamWriter = null;
			}
		}

		internal void CloseBinaryWriter()
		{
			if(_baseIOBinaryWriter!=null)
			{
				_baseIOBinaryWriter.Close();
				_baseIOBinaryWriter = null;
			}
		}

		internal void Close()
		{
			// Writers are closed first so their buffered data is flushed while the stream is still
			// open. Closing a wrapper also closes the shared stream, and the final check covers
			// the case where no wrapper was built.
			CloseStreamWriter();
			CloseBinaryWriter();
			CloseStreamReader();
			CloseBinaryReader();
			if(_baseIOFileStream!=null)
			{
				_baseIOFileStream.Close();
				_baseIOFileStream = null;
			}
		}
		#endregion
	}
}
