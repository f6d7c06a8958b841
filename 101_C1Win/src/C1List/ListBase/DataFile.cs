using System;
using System.IO;
using System.Text;
using C1.Util.Localization;


namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Wraps one file stream with optional text and binary readers and writers. All of them share
	/// the single FileStream, so seeking through any one moves the position seen by all the others.
	/// </summary>
	internal class DataFile
	{	

		#region file system variables

		// file system variables
		private System.IO.FileStream fileStream;
		private System.IO.StreamReader streamReader;
		private System.IO.BinaryReader binaryReader;
		private System.IO.BinaryWriter binaryWriter;
		private System.IO.StreamWriter streamWriter;

		// file info
		private string filePath;
		/// <summary>
		/// When true, OpenFile creates the readers and writers that match the requested access.
		/// When false, only the FileStream is opened and the caller must use the Create* methods.
		/// </summary>
		private bool bShared;

		#endregion

		#region constructor and destructor
		internal DataFile()
		{
			InitializeFileStreams();
		}

		internal DataFile(string filePath)
		{
			// set member variables
			InitializeFileStreams();
			this.filePath = filePath;
		}


		/// <summary>
		/// Resets filePath to empty, so the path must be assigned after this call, as the path
		/// constructor does.
		/// </summary>
		private void InitializeFileStreams()
		{
			fileStream = null;
			streamReader = null;
			binaryReader = null;
			binaryWriter = null;
			streamWriter = null;
			filePath = "";
		} 
		#endregion

		#region file processing special functions

		/// <summary>
		/// OpenFile() is the master open function which allows all combinations of FileMode and FileAccess
		/// Use the appropriate permissions for the file to conduct the desired file operations.
		/// If the readers and writers are to be created on opening, set AutoCreateStreams to true first.
		/// </summary>
		/// <param name="fileMode">How the file is to be opened.</param>
		/// <param name="access">The permissions to be applied to the opened file.</param>
		/// <param name="shared">The access to other threads and processses permitted for the file.</param>
		internal ListBaseScrollMode OpenFile(System.IO.FileMode fileMode,System.IO.FileAccess access,System.IO.FileShare shared)
		{
			// first verify variables
			if (filePath == "")
				throw new Exception(C1Localizer.GetString("File path is not initialized."));

			// Create File if Non-Existent ...
			bool createFile = false;

			// These modes may create the file, so a missing file is not an error for them. Open
			// and Truncate require the file to exist already.
			if ((fileMode == System.IO.FileMode.Create) || (fileMode == System.IO.FileMode.CreateNew) ||
				(fileMode == System.IO.FileMode.OpenOrCreate) || (fileMode == System.IO.FileMode.Append))
				createFile = true;

			// true for OpenOrCreate, Append, Create, CreateNew, 
			if (System.IO.File.Exists(filePath)==false && createFile == false)			
					return ListBaseScrollMode.FILE_DOES_NOT_EXIST;		

			try
			{	
				fileStream = new System.IO.FileStream(filePath,fileMode,access,shared);			
			}
			catch
			{				
				// If the constructor threw, fileStream keeps its earlier value, so this check
				// closes whatever stream that field still holds.
				if ( this.fileStream != null)
					this.fileStream.Close();
				return ListBaseScrollMode.WINDOWS_ERROR;
			}

			// if the readers and writers are not to be created then return now
			if (this.bShared == false)
				return ListBaseScrollMode.FILE_OPENED_SUCCESSFULLY;

			// Any other access value leaves every reader and writer null, and the later read or
			// write calls throw.
			switch (access)
			{				
				case System.IO.FileAccess.Read:
					streamReader = new System.IO.StreamReader(fileStream);				
					binaryReader = new System.IO.BinaryReader(fileStream);					
					break;
				case System.IO.FileAccess.ReadWrite:
					streamReader = new System.IO.StreamReader(fileStream);					
					binaryReader = new System.IO.BinaryReader(fileStream);					
					streamWriter = new System.IO.StreamWriter(fileStream);				
					binaryWriter = new System.IO.BinaryWriter(fileStream);					
					break;				
				case System.IO.FileAccess.Write:								
					streamWriter = new System.IO.StreamWriter(fileStream);					
					binaryWriter = new System.IO.BinaryWriter(fileStream);					
					break;
			}

			return ListBaseScrollMode.FILE_OPENED_SUCCESSFULLY;			
		}

		/// <summary>
		/// OpenRead() opens file for reading.
		/// </summary>
		/// <param name="shared">Sets whether the readers and writers are created on opening.</param>
		internal ListBaseScrollMode OpenRead(bool shared)
		{
			this.bShared = shared;
			return OpenFile(System.IO.FileMode.Open, 
				System.IO.FileAccess.Read,System.IO.FileShare.Read);
		}

		/// <summary>
		/// OpenWrite() opens file for writing.
		/// if the file does not exist, it will result in an error
		/// </summary>
		/// <param name="shared">Sets whether the readers and writers are created on opening.</param>
		internal ListBaseScrollMode OpenWrite(bool shared)
		{
			this.bShared = shared;
			// Uses FileMode.Open, so this returns FILE_DOES_NOT_EXIST instead of creating the
			// file.
			return OpenFile(System.IO.FileMode.Open, System.IO.FileAccess.Write,System.IO.FileShare.Write);		
		}

		/// <summary>
		/// OpenReadWrite() opens file for reading and writing.
		/// creates file if it does not exist.
		/// </summary>
		/// <param name="shared">Sets whether the readers and writers are created on opening.</param>
		internal ListBaseScrollMode OpenReadWrite(bool shared)
		{
			this.bShared = shared;
			return OpenFile(System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.ReadWrite,System.IO.FileShare.ReadWrite);		
		}

		/// <summary>
		/// OpenOrCreateWrite() opens file for writing.
		/// creates file if it does not exist.
		/// </summary>
		/// <param name="shared">Sets whether the readers and writers are created on opening.</param>
		internal ListBaseScrollMode OpenOrCreateWrite(bool shared)
		{
			this.bShared = shared;
			return OpenFile(System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.Write,System.IO.FileShare.Write);		
		}

		/// <summary>
		/// CreateWrite() creates the file, overwriting an existing one, and opens it for writing.
		/// </summary>
		/// <param name="shared">Sets whether the readers and writers are created on opening.</param>
		internal ListBaseScrollMode CreateWrite(bool shared)
		{
			this.bShared = shared;
			return OpenFile(System.IO.FileMode.Create,System.IO.FileAccess.Write,System.IO.FileShare.Write);		
		}
		#endregion

		#region reading from file functions
		/// <summary>
		/// Reads up to bufferSize raw bytes starting at the absolute offset index. It returns null
		/// when nothing was read. The buffer may be only partly filled, so the caller must use
		/// count, not buffer.Length.
		/// </summary>
		internal byte[] ReadBlockAt(long index,long bufferSize,out long count)
		{
			if(index < 0 || bufferSize < 0)
				throw new ArgumentOutOfRangeException();

			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

			// A bufferSize above int.MaxValue passes the range check but fails here or at the
			// (int) cast below.
			byte[] buffer = new byte[(uint)bufferSize];
			// This seeks the base stream directly, so any text the StreamReader has already
			// buffered no longer matches the new position.
			streamReader.BaseStream.Seek(index,System.IO.SeekOrigin.Begin);
			count = streamReader.BaseStream.Read(buffer,0,(int)bufferSize);

			if (count <= 0)
				return null;

			return buffer;
		}    

		/// <summary>
		/// Reads from the current stream position. The position is shared with the binary reader
		/// and writer.
		/// </summary>
		internal byte[] ReadBlock(long bufferSize,out long count)
		{
			if(bufferSize < 0)
				throw new ArgumentOutOfRangeException();

			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

			byte[] buffer = new byte[(uint)bufferSize];
			count = streamReader.BaseStream.Read(buffer,0,(int)bufferSize);

			if (count <= 0)
				return null;

			return buffer;
		}    

		internal byte[] ReadBytesAt(long index,int bufferSize)
		{		
			// An index of -1 means "read at the current position". The typed Read* overloads all
			// pass -1 this way.
			return (byte[])ReadFileValue(index,bufferSize,ListBaseAction.BinaryByte);
		}    

		internal byte[] ReadBytes(int bufferSize)
		{		
			return ReadBytesAt(-1,bufferSize);			
		}    

		internal char[] ReadCharsAt(long index,int bufferSize)
		{			
			return (char[])ReadFileValue(index,bufferSize,ListBaseAction.BinaryWChar);
		}

		internal char[] ReadChars(int bufferSize)
		{		
			return ReadCharsAt(-1,bufferSize);			
		}

		internal short ReadInt16At(long index) // 2 bytes
		{			
			return (short)ReadFileValue(index,0,ListBaseAction.BinaryInt16);
		}

		internal short ReadInt16()
		{		
			return ReadInt16At(-1);			
		}

		internal int ReadInt32At(long index)	// 4 bytes
		{			
			return (int)ReadFileValue(index,0,ListBaseAction.BinaryInt32);
		}    

		internal int ReadInt32()
		{		
			return ReadInt32At(-1);			
		}    

		internal long ReadInt64At(long index) // 8 bytes
		{			
			return (long)ReadFileValue(index,0,ListBaseAction.BinaryInt64);
		}    

		internal long ReadInt64()
		{		
			return ReadInt64At(-1);			
		}    

		internal bool ReadBooleanAt(long index)
		{			
			return (bool)ReadFileValue(index,0,ListBaseAction.Boolean);
		}

		internal bool ReadBoolean()
		{		
			return ReadBooleanAt(-1);			
		}

		internal float ReadSingleAt(long index)
		{			
			return (float)ReadFileValue(index,0,ListBaseAction.Single);
		}

		internal float ReadSingle()
		{		
			return ReadSingleAt(-1);			
		}

		internal double ReadDoubleAt(long index)	// 8 bytes
		{			
			return (double)ReadFileValue(index,0,ListBaseAction.Double);
		}

		internal double ReadDouble()
		{		
			return ReadDoubleAt(-1);			
		}

		internal byte ReadByteAt(long index)	// 1 byte
		{			
			return (byte)ReadFileValue(index,0,ListBaseAction.Byte);
		}

		internal byte ReadByte()
		{		
			return ReadByteAt(-1);			
		}

		internal char ReadCharAt(long index)
		{			
			return (char)ReadFileValue(index,0,ListBaseAction.BinaryChar);
		}

		internal char ReadChar()
		{		
			return  ReadCharAt(-1);			
		}

		/// <summary>
		/// returns true when it can't read a character => EOF, false otherwise.
		/// doesn't advance the position
		/// </summary>
		internal bool IsBinaryEnd()
		{			
			// PeekChar returns -1 at end of stream. It also returns -1 when the stream cannot
			// seek, which this method treats as the end.
			if (binaryReader.PeekChar() != -1)
				return false;
			return true;
		}

		internal long GetBinaryPosition()
		{    			
			return binaryReader.BaseStream.Position;
		}
		#endregion

		#region writing to file functions

		internal void WriteInt16At(long index,short value)
		{
			WriteFileValue(index,value,ListBaseAction.BinaryInt16);
		}

		internal void WriteInt32At(long index,int value)
		{
			WriteFileValue(index,value,ListBaseAction.BinaryInt32);
		}

		internal void WriteInt64At(long index,long value)
		{
			WriteFileValue(index,value,ListBaseAction.BinaryInt64);
		}

		internal void WriteBooleanAt(long index,bool value)
		{
			WriteFileValue(index,value,ListBaseAction.Boolean);
		}

		internal void WriteByteAt(long index,byte value)
		{
			WriteFileValue(index,value,ListBaseAction.Byte);
		}

		internal void WriteBytesAt(long index,byte[] value)
		{
			WriteFileValue(index,value,ListBaseAction.BinaryByte);
		}

		internal void WriteCharAt(long index,char value)
		{
			WriteFileValue(index,value,ListBaseAction.BinaryChar);
		}

		internal void WriteCharsAt(long index,char[] value)
		{
			WriteFileValue(index,value,ListBaseAction.BinaryWChar);
		}

		internal void WriteDoubleAt(long index,double value)
		{
			WriteFileValue(index,value,ListBaseAction.Double);
		}

		internal void WriteSingleAt(long index,float value)
		{
			WriteFileValue(index,value,ListBaseAction.Single);
		}
		#endregion

		#region read and write helper functions

		/// <summary>
		/// Seeks only when index is non-negative. A negative index reads from wherever the shared
		/// stream currently is.
		/// </summary>
		private object ReadFileValue(long index,int bufferSize,ListBaseAction binaryFileType)
		{
			if(binaryReader == null)
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));

			if(index >= 0)
				binaryReader.BaseStream.Seek(index,System.IO.SeekOrigin.Begin);

			object value;

			switch(binaryFileType)
			{
				case ListBaseAction.Boolean:
					value = binaryReader.ReadBoolean();
					break;
				case ListBaseAction.BinaryInt32:
					value = binaryReader.ReadInt32();
					break;
				case ListBaseAction.BinaryInt64:
					value = binaryReader.ReadInt64();
					break;
				case ListBaseAction.BinaryInt16:
					value = binaryReader.ReadInt16();
					break;
				case ListBaseAction.Single:
					value = binaryReader.ReadSingle();
					break;
				case ListBaseAction.Double:
					value = binaryReader.ReadDouble();
					break;
				case ListBaseAction.Byte:
					value = binaryReader.ReadByte();
					break;
				case ListBaseAction.BinaryChar:
					value = binaryReader.ReadChar();
					break;
				case ListBaseAction.BinaryByte:									
					// ReadBytes and ReadChars can return fewer items than bufferSize near the end
					// of the file.
					value = binaryReader.ReadBytes((int)(bufferSize)); 
					break;
				case ListBaseAction.BinaryWChar:									
					value = binaryReader.ReadChars((int)(bufferSize)); 
					break;
				default:
					// An unknown action yields a plain object. The typed callers' casts then throw
					// InvalidCastException.
					value = new object();
					break;
			}			

			return value;
		}

		/// <summary>
		/// Writes always need an explicit non-negative offset; there is no "current position" form.
		/// The value must be exactly the boxed type that matches the action, or the unboxing cast
		/// throws.
		/// </summary>
		private void WriteFileValue(long index,object value,ListBaseAction binaryFileType)
		{
			if(index < 0)
				throw new ArgumentOutOfRangeException();

			if(binaryWriter == null)
				throw new Exception(C1Localizer.GetString("BinaryWriter is not initialized."));

			binaryWriter.BaseStream.Seek(index,System.IO.SeekOrigin.Begin);

			switch(binaryFileType)
			{
				case ListBaseAction.BinaryInt16:
					binaryWriter.Write((short)value);
					break;
				case ListBaseAction.BinaryInt32:
					binaryWriter.Write((Int32)value);
					break;
				case ListBaseAction.BinaryInt64:
					binaryWriter.Write((Int64)value);
					break;
				case ListBaseAction.Boolean:
					binaryWriter.Write((Boolean)value);
					break;
				case ListBaseAction.Byte:
					binaryWriter.Write((byte)value); 
					break;
				case ListBaseAction.BinaryByte:
					binaryWriter.Write((byte[])value); 
					break;
				case ListBaseAction.BinaryChar:					
					binaryWriter.Write((char)value); 
					break;
				case ListBaseAction.BinaryWChar:					
					binaryWriter.Write((char[])value);
					break;
				case ListBaseAction.Double:					
					binaryWriter.Write((double)value);
					break;
				case ListBaseAction.Single:					
					binaryWriter.Write((float)value);
					break;
			}

			// Flushes after every value so the bytes reach the stream before any other reader or
			// writer seeks or reads.
			binaryWriter.Flush();
		}
		#endregion

		#region moving the file pointer functions
		/// <summary>
		/// The next BinaryRead or BinaryWrite will read or write at the beginning of the file.
		/// </summary>
		internal long SeekBinaryStart()
		{
			// Seeking checks binaryReader, not binaryWriter, so a write-only DataFile cannot use
			// these seeks even though the doc comments mention writes.
			if (binaryReader == null)
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));

			return binaryReader.BaseStream.Seek(0,System.IO.SeekOrigin.Begin);
		}

		/// <summary>
		/// The next BinaryRead or BinaryWrite will read or write at the end of the file.
		/// </summary>
		internal long SeekBinaryEnd()
		{
			if (binaryReader == null)
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));

            return binaryReader.BaseStream.Seek(0, System.IO.SeekOrigin.End);
		}

		/// <summary>
		/// The next BinaryRead or BinaryWrite will begin at the index position in the file.
		/// </summary>
		internal long SeekBinary(long index)	
		{
			if(index < 0)
				throw new ArgumentOutOfRangeException();

			if (binaryReader == null)
				throw new Exception(C1Localizer.GetString("BinaryReader is not initialized."));

			return binaryReader.BaseStream.Seek(index,System.IO.SeekOrigin.Begin);
		}    

		internal long SeekTextStart()
		{
            if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

			streamReader.DiscardBufferedData();
			return streamReader.BaseStream.Seek(0,System.IO.SeekOrigin.Begin);
		}

		internal long SeekTextEnd()
		{
            if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

            return streamReader.BaseStream.Seek(0, System.IO.SeekOrigin.End);
		}

		internal long SeekText(long index)
		{
            if (index < 0)
				throw new ArgumentOutOfRangeException();

			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

			streamReader.DiscardBufferedData();
			return streamReader.BaseStream.Seek(index,System.IO.SeekOrigin.Begin);
		}
		#endregion

		#region reading and writing text data functions
		/// <summary>
		/// returns true while there is more text to read.
		/// doesn't advance the position
		/// </summary>
		internal bool HasMoreText()
		{
			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

            // Peek returns -1 both at the end of the stream and when the stream cannot seek.
            if (streamReader.Peek() <= -1)
				return false;

			return true;
		}

		internal string ReadFirstLine()
		{
			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

			// Seeking the base stream does not clear text the StreamReader has already buffered,
			// so that buffer is discarded before reading the first line.
			streamReader.DiscardBufferedData();
			streamReader.BaseStream.Seek(0,System.IO.SeekOrigin.Begin);
			return streamReader.ReadLine();
		}

		internal string ReadLine2()
		{
			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

			return streamReader.ReadLine();
		}

		internal long GetTextEndPosition()
		{
			if (streamReader == null)
				throw new Exception(C1Localizer.GetString("StreamReader is not initialized."));

            return streamReader.BaseStream.Seek(0, System.IO.SeekOrigin.End);
		}

		/// <summary>  
		/// Appends a line break to end of file.
		/// </summary>
		internal void WriteNewLine()
		{
			if (streamWriter == null)
				throw new Exception("StreamWriter is not initialized.");

			// Always appends at the end of the file, whatever position earlier seeks left behind.
			streamWriter.BaseStream.Seek(0,System.IO.SeekOrigin.End);
			streamWriter.WriteLine();
			// Flushes so the next Seek on the shared stream does not leave unwritten text behind.
			streamWriter.Flush();
		}

		/// <summary>
		/// Appends string with a carriage return to end of file.
		/// </summary>
		internal void WriteLine2(string appendItem)
		{
			if (streamWriter == null)
				throw new Exception("StreamWriter is not initialized.");

			streamWriter.BaseStream.Seek(0,System.IO.SeekOrigin.End);
			streamWriter.WriteLine(appendItem);
			streamWriter.Flush();
		}

		#endregion

		#region properties
		internal string FilePath
		{
			get{return filePath;}
			set{filePath = value;}
		}

		internal bool AutoCreateStreams
		{
			get{return bShared;}
			set{bShared = value;}
		}
		#endregion

		#region Text Stream Reader Functions		
		/// <summary>
		/// These create readers and writers over the current fileStream and need OpenFile to have
		/// succeeded first. Calling one again replaces the old reader or writer without closing it.
		/// </summary>
		internal void CreateTextReader()
		{			
			streamReader = new System.IO.StreamReader(fileStream);			
		}

		internal void CreateBinaryReader()
		{
			binaryReader = new System.IO.BinaryReader(fileStream);		
		}

		internal void CreateTextWriter()
		{
			streamWriter = new System.IO.StreamWriter(fileStream);		
		}

		internal void CreateBinaryWriter()
		{
			binaryWriter = new System.IO.BinaryWriter(fileStream);
		}

		internal void CloseTextReader()
		{
			if (streamReader != null)
			{
				// Closing a reader or writer also closes the shared FileStream underneath, so
				// every other reader or writer on this file becomes unusable.
				streamReader.Close();
				streamReader = null;
			}
		}

		internal void CloseBinaryReader()
		{
			if (binaryReader != null)
			{
				binaryReader.Close();
				binaryReader = null;
			}
		}

		internal void CloseTextWriter()
		{
			if (streamWriter != null)
			{
				streamWriter.Close();
				streamWriter = null;
			}
		}

		internal void CloseBinaryWriter()
		{
			if (binaryWriter != null)
			{
				binaryWriter.Close();
				binaryWriter = null;
			}
		}

		/// <summary>
		/// Closes the readers and writers first and then the stream itself; each field is reset to
		/// null.
		/// </summary>
		internal void CloseAll()
		{
			CloseTextWriter();
			CloseBinaryWriter();
			CloseTextReader();
			CloseBinaryReader();

			if (fileStream != null)
			{
				fileStream.Close();
				fileStream = null;
			}
		}
		#endregion

	}
} 
