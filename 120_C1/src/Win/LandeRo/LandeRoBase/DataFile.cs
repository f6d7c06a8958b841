namespace C1.Win.LandeRo.LandeRoBase
{
	using System;
	using System.IO;
	using System.Text;

	/// <summary>
	/// A file handling class.
	/// </summary>
	internal class DataFile
	{
		/// <summary>
		/// One FileStream is shared by every reader and writer below. Seeking through any of them
		/// moves the position for all of them.
		/// </summary>
		private FileStream         _sFSystem;
		private StreamReader       _srReader;
		private BinaryReader       _brReader;
		private BinaryWriter       _bwWriter;
		private StreamWriter       _swWriter;
		private string             _strfilePath;
		/// <summary>
		/// When false, Open creates only the FileStream. The Create* methods must then be called
		/// before any read or write, or those calls throw "not initialized".
		/// </summary>
		private bool               _bSharingFollow;

		#region Constructors / Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public DataFile()
		{
			this.InitClass();
		}

		/// <summary>
		/// Constructor with initialize the path of the file.
		/// </summary>
		/// <param name="filePath">path string</param>
		public DataFile(string filePath)
		{
			this.InitClass();
			_strfilePath = filePath;
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Initialize of the all private variable.
		/// </summary>
		private void InitClass()
		{
			_sFSystem        = null;
			_srReader        = null;
			_brReader        = null;
			_bwWriter        = null;
			_swWriter        = null ;
			// An empty path makes Open throw, so a path must be set through the constructor or
			// FilePath before opening.
			_strfilePath     = "";
		}

		#endregion
		
		#region File Open Methods
		
		/// <summary>
		/// Open the file.
		/// </summary>
		/// <param name="mode">The <see cref="System.IO.FileMode"></see> enumeration that specifies modes for opening a file. </param>
		/// <param name="access">The <see cref="System.IO.FileAccess"></see> enumeration that contains attributes that determine the ways in which the file can be accessed. </param>
		/// <param name="share">The <see cref="System.IO.FileShare"></see> enumeration that determines how this file will be shared by processes. </param>
		/// <returns>An <see cref="C1.Win.LandeRo.LandeRoBase.SpellBaseKind"></see> enumeration indicates what error occured while doing internal operations. </returns>
		public SpellBaseKind Open(FileMode mode, FileAccess access, FileShare share)
		{
			// This check only catches an empty path. A null path would fail on Length with
			// NullReferenceException.
			if(_strfilePath.Length == 0)
			{
				throw new Exception("File path is not initialized.");
			}

			bool bIsCreateFile = false;
			
			// In these modes the file may legitimately not exist yet, so the lookup for a missing
			// file is skipped.
			if(mode == FileMode.Create    ||
				mode == FileMode.CreateNew ||
				mode == FileMode.Append    ||
				mode == FileMode.OpenOrCreate)
			{
				bIsCreateFile = true;
			}

			#region File Existance Check

			// A file that will be created needs no existance check.
			if(!File.Exists(_strfilePath) && !bIsCreateFile)
			{
				// 1. Check in the Application Folder.
				string     strFileName =  FileNameFormatter.GetFileName(_strfilePath); // Extract file name.
				// The lookup runs only when the path is a bare file name. A missing file given
				// with a directory part falls through to FileStream and ends up as Third. The
				// folders are tried in order: the system directory, then the current directory,
				// then a path built from the assembly location. Each attempt overwrites
				// _strfilePath, so after a failed lookup FilePath holds the last path tried, not
				// the name passed in.
				if(strFileName.Length == _strfilePath.Length)
				{    // Only a file name is given, so search the known folders.

					// 2. System Folder.
					_strfilePath = System.Environment.SystemDirectory + @"\" + strFileName;
					if(!File.Exists(_strfilePath))
					{
						// 3. Current Directory
						_strfilePath = System.Environment.CurrentDirectory + @"\" + strFileName;
						if(!File.Exists(_strfilePath))
						{
							// 4. Assembly Folder
							_strfilePath = System.Reflection.Assembly.GetAssembly(this.GetType()).Location;
							// The name is joined to whatever GetDriveName returns for the assembly
							// location. It is not joined to the assembly's own file path.
							_strfilePath = FileNameFormatter.GetDriveName(_strfilePath) + @"\" + strFileName;
							if(!File.Exists(_strfilePath))
							{
								// Second means the bare name was found in none of the places
								// searched.
								return SpellBaseKind.Second;
							}
						}
					}
				}
			}

			#endregion

			// Any failure to open, such as access denied, a sharing conflict, or a bad mode for
			// the access, returns Third instead of throwing.
			try 
			{
				// create the file stream in required mode.
				_sFSystem = new FileStream(_strfilePath, mode, access, share) ;
			}
			catch 
			{
				if(_sFSystem != null)
				{
					_sFSystem.Close();
				}
				return SpellBaseKind.Third;
			}

			// A successful open returns First whether or not the readers and writers were
			// attached.
			if(!_bSharingFollow)
				return SpellBaseKind.First;
			
			// Attach the Stream to Reader and Writer.
			switch(access)
			{
				case FileAccess.Read      :
					// Every reader and writer uses Encoding.Default, the system ANSI code page.
					// Files written on one machine may read differently on a machine with another
					// code page.
					_srReader = new StreamReader(_sFSystem, Encoding.Default);
					_brReader = new BinaryReader(_sFSystem,Encoding.Default);
					break;
				
				// Text and binary objects all wrap the same stream. StreamReader reads ahead into
				// its own buffer, so mixing text and binary reads without a seek and
				// DiscardBufferedData can skip data.
				case FileAccess.ReadWrite :
					_srReader = new StreamReader(_sFSystem, Encoding.Default);
					_brReader = new BinaryReader(_sFSystem, Encoding.Default);

					_swWriter = new StreamWriter(_sFSystem, Encoding.Default);
					_bwWriter = new BinaryWriter(_sFSystem, Encoding.Default);
					break;

				case FileAccess.Write  :
					_swWriter = new StreamWriter(_sFSystem, Encoding.Default);
					_bwWriter = new BinaryWriter(_sFSystem, Encoding.Default);
					break;
			}

			// Return the Right Status.
			return SpellBaseKind.First;
		}

		/// <summary>
		/// Opens the file with read-only access.
		/// </summary>
		/// <param name="bSharingFollow">True to attach the readers to the stream; False otherwise.</param>
		/// <returns>An <see cref="C1.Win.LandeRo.LandeRoBase.SpellBaseKind"></see> enumeration indicates what error occured while doing internal operations.</returns>
		public SpellBaseKind OpenForRead(bool bSharingFollow)
		{
			_bSharingFollow = bSharingFollow;
			return this.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		/// <summary>
		/// Opens the file with write access.
		/// </summary>
		/// <param name="bSharingFollow">True to attach the writers to the stream; False otherwise.</param>
		/// <returns>An <see cref="C1.Win.LandeRo.LandeRoBase.SpellBaseKind"></see> enumeration indicates what error occured while doing internal operations.</returns>
		public SpellBaseKind OpenForWrite(bool bSharingFollow)
		{
			_bSharingFollow = bSharingFollow;
			return this.Open(FileMode.Open, FileAccess.Write, FileShare.Write);
		}

		/// <summary>
		/// Opens or creates the file with read and write access.
		/// </summary>
		/// <param name="bSharingFollow">True to attach the readers and writers to the stream; False otherwise.</param>
		/// <returns>An <see cref="C1.Win.LandeRo.LandeRoBase.SpellBaseKind"></see> enumeration indicates what error occured while doing internal operations.</returns>
		public SpellBaseKind OpenForReadWrite(bool bSharingFollow)
		{
			_bSharingFollow = bSharingFollow;
			return this.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, 
				FileShare.ReadWrite);
		}
		
		/// <summary>
		/// Creates a new file or opens an existing file for write operations.
		/// </summary>
		/// <param name="bSharingFollow">True to attach the writers to the stream; False otherwise.</param>
		/// <returns>An <see cref="C1.Win.LandeRo.LandeRoBase.SpellBaseKind"></see> enumeration indicates what error occured while doing internal operations. </returns>
		public SpellBaseKind OpenOrCreateForWrite(bool bSharingFollow)
		{
			_bSharingFollow = bSharingFollow;
			return this.Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write);
		}
		
		/// <summary>
		/// Just Creating the new file for write operations.
		/// </summary>
		/// <remarks>If the file already exists, it is overwritten</remarks> 
		/// <param name="bSharingFollow">True to attach the writers to the stream; False otherwise.</param>
		/// <returns>An <see cref="C1.Win.LandeRo.LandeRoBase.SpellBaseKind"></see> enumeration indicates what error occured while doing internal operations.</returns>
		public SpellBaseKind CreateForWrite(bool bSharingFollow)
		{
			_bSharingFollow = bSharingFollow;
			return this.Open(FileMode.Create, FileAccess.Write, FileShare.Write);
		}
		
		#endregion
		
		/// <summary>
		/// Read the bytes block from a file.
		/// </summary>
		/// <param name="lOffset">Number of bytes from the beginning of the file </param>
		/// <param name="lNoOfBytes">Number of Bytes to Read</param>
		/// <param name="lBytesRead">returns the byte read count value through the out parameter.</param>
		/// <returns>An array of byte (bit) block that read from current file.</returns>
		public byte[] ReadBytesRange(long lOffset, long lNoOfBytes, out long lBytesRead)
		{
			// A negative length would fail the array allocation, so both values are rejected here.
			// A length over int.MaxValue is narrowed by the cast at the Read call.
			if(lOffset < 0 || lNoOfBytes < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
 
			// Only the StreamReader is checked, but the bytes come straight from its BaseStream.
			// This bypasses the reader's character buffer.
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
  
			byte[] btData = new byte[lNoOfBytes];    

			// Move to the specified location (offset start).
			_srReader.BaseStream.Seek(lOffset, SeekOrigin.Begin);
     
			// Stream.Read may return fewer bytes than asked. The tail of btData is then left as
			// zero, so callers must use lBytesRead and not btData.Length.
			lBytesRead = _srReader.BaseStream.Read(btData, 0, (int) lNoOfBytes);

			// At end of file this returns null instead of an empty array, and lBytesRead is 0.
			if(lBytesRead <= 0) // No Datas
			{
				return null;
			}

			return btData;
		}

		/// <summary>
		/// Read the bytes (bit) block from the current position of the stream.
		/// </summary>
		/// <param name="lNoOfBytes">Number of Bytes to Read</param>
		/// <param name="lBytesRead">returns the byte read count value through the out parameter.</param>
		/// <returns>An array of byte (bit) block that read from current file.</returns>
		public byte[] ReadBytesFromStream(long lNoOfBytes, out long lBytesRead)
		{
			if(lNoOfBytes < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
 
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
  
			byte[] btData = new byte[lNoOfBytes];    
     
			// Reading continues from the shared stream position, wherever the last seek or read on
			// any reader or writer left it.
			lBytesRead = _srReader.BaseStream.Read(btData, 0, (int) lNoOfBytes);

			if(lBytesRead <= 0) // No Datas
			{
				return null;
			}

			return btData;
		}

		/// <summary>
		/// Reads the bytes first - last and returns the resultant array.
		/// </summary>
		/// <param name="lOffset">Number of bytes from the beginning of the file </param>
		/// <param name="iNoOfBytes">Number of bytes that want to read a current file.</param>
		/// <returns>An array of byte (bit) block that read from current file.</returns>
		public byte[] ReadByteArrayAt(long lOffset, int iNoOfBytes)
		{
			return (byte[]) this.Read(lOffset, iNoOfBytes, 
									  SpellBaseCode.Code8);
		}

		/// <summary>
		/// Reads the bytes first - last and returns the resultant array.
		/// </summary>
		/// <param name="iNoOfBytes">Number of bytes that want to read a current file.</param>
		/// <returns>An array of byte (bit) block that read from current file.</returns>
		public byte[] ReadByteArray(int iNoOfBytes)
		{
			// The -1 offset reads from the current position. Any negative offset is treated the
			// same way by Read.
			return this.ReadByteArrayAt(-1, iNoOfBytes);
		}
		
		/// <summary>
		/// Reads the characters first - last and returns the resultant array.
		/// </summary>
		/// <param name="lOffset">Number of bytes from the beginning of the file </param>
		/// <param name="iNoOfChars">Number of characters that want to read a current file.</param>
		/// <returns>An array of character (char) block that read from current file.</returns>
		public char[] ReadCharArrayAt(long lOffset, int iNoOfChars)
		{
			return (char[]) this.Read(lOffset, iNoOfChars, 
									  SpellBaseCode.Code9);
		}

		/// <summary>
		/// Reads the characters first - last and returns the resultant array.
		/// </summary>
		/// <param name="iNoOfChars">Number of characters that want to read a current file.</param>
		/// <returns>An array of character (char) block that read from current file.</returns>
		public char[] ReadCharArray(int iNoOfChars)
		{
			return this.ReadCharArrayAt(-1, iNoOfChars);
		}
		
		#region Intact Values Read Operations ( Int16 - Boolean )

		// All Read Operations: an offset of -1 reads from the current position.

		public short ReadInt16At(long lOffset)
		{
			return 	(short) this.Read(lOffset, 0, SpellBaseCode.Code0);
		}
		public short ReadInt16()
		{
			return this.ReadInt16At(-1);
		}
		public int ReadInt32At(long lOffset)
		{
			return 	(int) this.Read(lOffset, 0, SpellBaseCode.Brisaren);
		}
		public int ReadInt32()
		{
			return this.ReadInt32At(-1);
		}
		public long ReadInt64At(long lOffset)
		{
			return 	(long) this.Read(lOffset, 0, SpellBaseCode.Code2);
		}
		public long ReadInt64()
		{
			return this.ReadInt64At(-1);
		}
		public bool ReadBooleanAt(long lOffset)
		{
			return 	(bool) this.Read(lOffset, 0, SpellBaseCode.Code3);
		}
		public bool ReadBoolean()
		{
			return this.ReadBooleanAt(-1);
		}
		public float ReadSingleAt(long lOffset)
		{
			return (float) this.Read(lOffset, 0, SpellBaseCode.Code4);
		}
		public float ReadSingle()
		{
			return this.ReadSingleAt(-1);
		}
		public double ReadDoubleAt(long lOffset)
		{
			return (double) this.Read(lOffset, 0, SpellBaseCode.Code5);
		}
		public double ReadDouble()
		{
			return this.ReadDoubleAt(-1);
		}
		public byte ReadByteAt(long lOffset)
		{
			return 	(byte) this.Read(lOffset, 0, SpellBaseCode.Code6);
		}
		public byte ReadByte()
		{
			return this.ReadByteAt(-1);
		}
		public char ReadCharAt(long lOffset)
		{
			return 	(char) this.Read(lOffset, 0, SpellBaseCode.Code7);
		}
		public char ReadChar()
		{
			return this.ReadCharAt(-1);
		}
		
		/// <summary>
		/// Resturns the Specific value from the Specific position: Based on the SpellBaseCode (enum)
		/// </summary>
		/// <param name="lOffset">Number of bytes from the beginning of the file </param>
		/// <param name="iLen">Param for Read Byte array Block or Character array Block.</param>
		/// <param name="dType">SpellBaseCode (enum)</param>
		/// <returns>Returns the datatype value that based on param dType</returns>
		private object Read(long lOffset, int iLen, SpellBaseCode dType)
		{			
			if(_brReader == null)
			{
				throw new Exception("BinaryReader is not initialized.");
			}

			// Unlike Write, a negative offset here is not an error; it means "do not seek".
			if(lOffset >= 0)
			{
				_brReader.BaseStream.Seek(lOffset, SeekOrigin.Begin);
			}
			
			// Every shown SpellBaseCode value is handled. An unhandled code would return a plain
			// object, and the typed callers' casts would then throw InvalidCastException.
			object returnValue = new object();

			switch(dType)
			{
				case SpellBaseCode.Code3       :
					returnValue = _brReader.ReadBoolean();
					break;

				case SpellBaseCode.Brisaren         :
					returnValue = _brReader.ReadInt32();
					break;

				case SpellBaseCode.Code2         :
					returnValue = _brReader.ReadInt64();
					break;

				case SpellBaseCode.Code0         :
					returnValue = _brReader.ReadInt16();
					break;

				case SpellBaseCode.Code4        :
					returnValue = _brReader.ReadSingle();
					break;

				case SpellBaseCode.Code5        :
					returnValue = _brReader.ReadDouble();
					break;

				case SpellBaseCode.Code6          :
					returnValue = _brReader.ReadByte();
					break;

				case SpellBaseCode.Code7     :
					returnValue = _brReader.ReadChar();
					break;

				case SpellBaseCode.Code8  :
					// ReadBytes and ReadChars return fewer elements than iLen at end of file. The
					// fixed-size reads above throw EndOfStreamException instead.
					returnValue = _brReader.ReadBytes(iLen);
					break;

				case SpellBaseCode.Code9  :
					// iLen counts characters, not bytes. The bytes consumed depend on
					// Encoding.Default.
					returnValue = _brReader.ReadChars(iLen);
					break;
			}

			return returnValue;
		}
		#endregion
	

		/// <summary>
		/// Gets the value indicating whether End of file is reached or not.
		/// </summary>
		/// <returns>True: If End of file, False: Otherwise.</returns>
		public bool IsBinaryAtEnd()
		{
			// End of file is judged on the raw stream position. BinaryReader holds no look-ahead
			// for this, so the check is exact only for binary reads. This needs an attached
			// BinaryReader.
			return ((_brReader.BaseStream.Position == _brReader.BaseStream.Length) ? true : false);
		}

		/// <summary>
		/// Gets the current of stream in BinaryReader.
		/// </summary>
		/// <returns>Current position.</returns>
		public long GetBinaryPosition()
		{
			return _brReader.BaseStream.Position;
		}

		#region Intact Values of Write Operations (Int16 - Boolean)

		// All Write Operations: the value is written at the given offset.
		public void WriteInt16At(long lOffset, short value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code0);
		}
		public void WriteInt32At(long lOffset, int value)
		{
			this.Write(lOffset, value, SpellBaseCode.Brisaren);
		}
		public void WriteInt64At(long lOffset, long value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code2);
		}
		public void WriteBooleanAt(long lOffset, bool value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code3);
		}
		public void WriteByteAt(long lOffset, byte value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code6);
		}
		public void WriteByteArrayAt(long lOffset, byte[] value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code8);
		}
		public void WriteCharAt(long lOffset, char value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code7);
		}
		public void WriteCharArrayAt(long lOffset, char[] value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code9);
		}
		public void WriteDoubleAt(long lOffset, double value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code5);
		}
		public void WriteSingleAt(long lOffset, float value)
		{
			this.Write(lOffset, value, SpellBaseCode.Code4);
		}

		/// <summary>
		/// Used for write the Specific value to the Specific position.: Based on the SpellBaseCode (enum)
		/// </summary>
		/// <param name="lOffset">Number of bytes from the beginning of the file </param>
		/// <param name="value">The value to write; its type is given by param dType</param>
		/// <param name="dType">SpellBaseCode (enum)</param>
		private void Write(long lOffset, object value, SpellBaseCode dType)
		{
			// Writes always seek to an explicit offset. There is no current-position form, so a
			// negative offset is rejected.
			if(lOffset < 0)
			{
				throw new ArgumentOutOfRangeException(); 
			}
			
			if(_bwWriter == null)
			{
				throw new Exception("BinaryWriter is not initialized.");
			}

			// move to the specified location.
			_bwWriter.BaseStream.Seek(lOffset, SeekOrigin.Begin);

			// update the specified value.			
			switch(dType)
			{
				// The boxed value must be exactly the type named by dType. For example, an int
				// boxed with Code0 throws InvalidCastException when unboxed as short. The typed
				// Write*At wrappers guarantee the match.
				case SpellBaseCode.Code0         :
					_bwWriter.Write((short)value);
					break;
				
				case SpellBaseCode.Brisaren         :
					_bwWriter.Write((int)value);
					break;
				
				case SpellBaseCode.Code2         :
					_bwWriter.Write((long)value);
					break;
				
				case SpellBaseCode.Code3       :
					_bwWriter.Write((bool)value);
					break;
				
				case SpellBaseCode.Code6          :
					_bwWriter.Write((byte)value);
					break;
				
				// Arrays are written without a length prefix, so the reader must already know the
				// element count.
				case SpellBaseCode.Code8  :
					_bwWriter.Write((byte[])value);
					break;
				
				case SpellBaseCode.Code7     :
					_bwWriter.Write((char)value);
					break;
				
				case SpellBaseCode.Code9  :
					// Characters are written encoded with Encoding.Default, so the byte count may
					// differ from the array length.
					_bwWriter.Write((char[])value);
					break;
				
				case SpellBaseCode.Code5        :
					_bwWriter.Write((double)value);
					break;

				case SpellBaseCode.Code4        :
					_bwWriter.Write((float)value);
					break;
			}

			// The data is flushed after each value so it reaches the file stream before any reader
			// on the same stream seeks and reads it.
			_bwWriter.Flush();
		}
		#endregion
		
		#region File Manipulation Operation Commands

		/// <summary>
		/// For binary reader positioning on the beginning of the file. 
		/// </summary>
		public long RewindBinary()
		{
			if(_brReader == null)
			{
				throw new Exception("BinaryReader is not initialized.");
			}
            			
			// This returns the new position, which is always 0 here.
			return _brReader.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		/// <summary>
		/// For binary reader end the file. 
		/// </summary>
		public long SeekBinaryEnd()
		{
			if(_brReader == null)
			{
				throw new Exception("BinaryReader is not initialized.");
			}
            
			// This returns the new position, which equals the file length in bytes.
			return _brReader.BaseStream.Seek(0, SeekOrigin.End);
		}
		
		/// <summary>
		/// Moves the binary reader to the given position.
		/// </summary>
		/// <param name="lOffset">Number of bytes from the beginning of the file </param>
		/// <returns>The new position in the stream.</returns>
		public long SeekBinary(long lOffset)
		{
			if(lOffset < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			if(_brReader == null)
			{
				throw new Exception("BinaryReader is not initialized.");
			}

			return _brReader.BaseStream.Seek(lOffset, SeekOrigin.Begin);
		}
		/// <summary>
		/// This method always set the _srReader at Start position.
		/// </summary>
		public long RewindText()
		{
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
			
			_srReader.DiscardBufferedData();
			return _srReader.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		/// <summary>
		/// Moves the _srReader to the end of the file.
		/// </summary>
		public long SeekTextEnd()
		{
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
			
			_srReader.DiscardBufferedData();
			return _srReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// Moves the _srReader to the given position.
		/// </summary>
		public long SeekText(long lOffset)
		{
			if(lOffset < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
			
			_srReader.DiscardBufferedData();
			return _srReader.BaseStream.Seek(lOffset, SeekOrigin.Begin);
		}

		/// <summary>
		/// Gets a value indicating whether there are more characters to read from the stream.
		/// </summary>
		/// <returns>True if there are more characters to read; False otherwise.</returns>
		public bool HasMoreText()
		{
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}

			// Peek returns -1 at end of stream. The text reader's buffer is consulted first, so
			// this can disagree with IsBinaryAtEnd after a raw seek.
			if(_srReader.Peek() <= -1)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Moves the stream position to the start of the first line in the stream and reads the line from the underlying stream.
		/// </summary>
		/// <returns>String line read from the Underlining stream.</returns>
		public string ReadFirstLine()
		{
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
            
			_srReader.BaseStream.Seek(0,SeekOrigin.Begin);
			// Seeking only the base stream would leave earlier read-ahead characters in the
			// reader's buffer. They are discarded so that ReadLine really starts at byte 0.
			_srReader.DiscardBufferedData();
			
			// This returns null when the file is empty.
			return _srReader.ReadLine();			
		}
				
		/// <summary>
		/// Reads the line from the underlying stream.
		/// </summary>
		/// <returns>String line read from the Underlining stream.</returns>
		public string ReadLine()
		{
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
						            			
			// This continues from the reader's buffered position and returns null at end of file.
			return _srReader.ReadLine();			
		}
		
		/// <summary>
		/// For text reader end the file. 
		/// </summary>
		public long GetTextLength()
		{
			if(_srReader == null)
			{
				throw new Exception("StreamReader is not initialized.");
			}
			
			// The length is found by seeking to the end, which leaves the shared position there.
			// Rewind or seek before reading again.
			return _srReader.BaseStream.Seek(0,SeekOrigin.End);
		}
		
		/// <summary>
		/// Move to the end of the file then write the lines finally move the end of the file.
		/// </summary>
		public void AppendNewLine()
		{
			if(_swWriter == null)
			{
				throw new Exception("StreamWriter is not initialized.");
			}

			// Each append seeks to the end first, so lines never overwrite existing content, even
			// after binary writes moved the position.
			_swWriter.BaseStream.Seek(0, SeekOrigin.End);	
			// The line terminator is StreamWriter's NewLine, which is CRLF by default.
			_swWriter.WriteLine();
			// Text is flushed right away so that later seeks or binary writes on the shared stream
			// do not reorder or lose it.
			_swWriter.Flush();
		}

		/// <summary>
		/// Move to the end of the file then write the line finally move the end of the file.
		/// </summary>
		/// <param name="line">String value that need to write in the FileStream.</param>
		public void AppendLine(string line)
		{
			if(_swWriter == null)
			{
				throw new Exception("StreamWriter is not initialized.");
			}
			
			_swWriter.BaseStream.Seek(0, SeekOrigin.End);		
			_swWriter.WriteLine(line);
			_swWriter.Flush();
		}
				
		#endregion

		/// <summary>
		/// Gets or sets the path of the current file.
		/// </summary>
		public string FilePath
		{
			get { return _strfilePath; }
			set { _strfilePath = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the readers and writers are attached when the file is opened.
		/// </summary>
		public bool InitializeReaders
		{
			get { return _bSharingFollow; }
			set { _bSharingFollow = value; }
		}

		#region Open All the Readen / Writter
		
		/// <summary>
		/// Open the StreamReader for Character Read Operations.
		/// </summary>
		public void CreateStreamReader()
		{
			// These assume the file was opened. With no open stream, the reader or writer
			// constructor throws.
			_srReader = new StreamReader(_sFSystem, Encoding.Default);
		}

		/// <summary>
		/// Open the BinaryReader for Binary Read Operations.
		/// </summary>
		public void CreateBinaryReader()
		{
			_brReader = new BinaryReader(_sFSystem,Encoding.Default);
		}

		/// <summary>
		/// Open the StreamWriter for Character Write Operations.
		/// </summary>
		public void CreateStreamWriter()
		{
			_swWriter = new StreamWriter(_sFSystem, Encoding.Default);
		}

		/// <summary>
		/// Open the BinaryWriter for Binary Write Operations.
		/// </summary>
		public void CreateBinaryWriter()
		{
			_bwWriter = new BinaryWriter(_sFSystem, Encoding.Default);
		}

		#endregion

		#region Close All the Reader / Writer

		/// <summary>
		/// Close the StreamReader.
		/// </summary>
		public void CloseStreamReader()
		{
			// Closing any of these readers or writers also closes the shared FileStream, so after
			// one Close the others cannot be used.
			if (_srReader != null)
			{
				_srReader.Close();
				_srReader = null;
			}
		}

		/// <summary>
		/// Close the BinaryReader.
		/// </summary>
		public void CloseBinaryReader()
		{
			if (_brReader != null)
			{
				_brReader.Close();
				_brReader = null;
			}
		}
		
		/// <summary>
		/// CLose the StreamWriter.
		/// </summary>
		public void CloseStreamWriter()
		{
			if (_swWriter != null)
			{
				_swWriter.Close();
				_swWriter = null;
			}
		}
		
		/// <summary>
		/// Close the BinaryWriter.
		/// </summary>
		public void CloseBinaryWriter()
		{
			if (_bwWriter != null)
			{
				_bwWriter.Close();
				_bwWriter = null;
			}
		}

		#endregion

		/// <summary>
		/// Close the all Readers / Writers / Filestream etc., 
		/// </summary>
		public void CloseAll()
		{
			//Close the other stream readers/writers if they exist
			this.CloseStreamWriter();
			// The other Close calls still run and only release their wrappers. A second Close on
			// an already-closed stream does nothing.
			this.CloseBinaryWriter();
			this.CloseStreamReader();
			this.CloseBinaryReader();

			// Finally Close the File stream.
			if (_sFSystem != null)
			{
				// The stream is closed last and set to null so that the instance can be opened
				// again with Open.
				_sFSystem.Close();
				_sFSystem = null;
			}
		}
	}
}
