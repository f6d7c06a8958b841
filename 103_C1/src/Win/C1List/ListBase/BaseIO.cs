/*
 * Wraps one FileStream together with an optional StreamReader, BinaryReader, StreamWriter and
 * BinaryWriter, all built over that same stream, so they share one position. Usage follows a fixed
 * order. First a path is set through the constructor or FilePath. Then one of the Open* methods
 * runs, and its initSettings flag decides whether the helpers matching the access are created at
 * once or later through the Init* methods. Reads and writes follow, and Close releases the helpers
 * before the stream. ExportDelimitedFile builds on this to write the rows and columns of a
 * C1ListBase as delimited text lines.
 */
namespace C1.Win.C1List.ListBase
{
	using System;
	using System.IO;
	using System.Data;
	using System.Windows.Forms;
	using System.Drawing;
	using C1.Util.Localization;

	internal class BaseIOFile
	{
		#region Private Members

		/// <summary>
		/// The one stream every helper wraps; null until an open succeeds and set back to null by
		/// Close.
		/// </summary>
		private FileStream _baseIOFileStream;
		private StreamReader _baseIOStreamReader;
		private BinaryReader _baseIOBinaryReader;
		private BinaryWriter _baseIOBinaryWriter;
		private StreamWriter _baseIOStreamWriter;
		private string _filePath;
		/// <summary>
		/// When true, OpenFile creates the helpers that match the requested access. When false,
		/// only the stream is opened, and each read or write method throws "not initialized" until
		/// its matching Init* call.
		/// </summary>
		private bool _initSettings;
		#endregion

		#region Constructor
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
		/// The path becomes empty here, and OpenFile rejects an empty path, so an instance built
		/// with the parameterless constructor needs FilePath set before it is opened.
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

		#region Internal Methods

		/// <summary>
		/// Returns CanNotFindFile without touching the disk when the file is missing and the mode
		/// cannot create it, and CanNotOpenFile when the FileStream constructor throws for any
		/// reason. Success means the stream is open, and the helpers are open as well only if
		/// _initSettings was set.
		/// </summary>
		internal FileOpenResult OpenFile(FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
		{
			if (_filePath == "")
			{
				throw (new Exception(C1Localizer.GetString("File path is not initialized.")));
			}

			bool bCreateFile = false;
			// Only these modes may create a missing file, so they skip the existence check. For
			// example, Open on a missing file returns CanNotFindFile, while OpenOrCreate goes on
			// to build the stream.
			if (fileMode == FileMode.Create
				|| fileMode == FileMode.CreateNew
				|| fileMode == FileMode.Append
				|| fileMode == FileMode.OpenOrCreate)
			{
				bCreateFile = true;
			}

			if (!File.Exists(_filePath) && !bCreateFile)
			{
				return FileOpenResult.CanNotFindFile;
			}

			try
			{
				_baseIOFileStream = new FileStream(_filePath, fileMode, fileAccess, fileShare);
			}
			catch
			{
				// A throwing constructor assigns nothing, so a non-null stream here is one left
				// from an earlier open on this instance, and it is closed.
				if (_baseIOFileStream != null)
				{
					_baseIOFileStream.Close();
				}

				return FileOpenResult.CanNotOpenFile;
			}

			if (!_initSettings)
			{
				return FileOpenResult.Success;
			}

			// Read gets both readers, Write gets both writers and ReadWrite gets all four, each
			// wrapping the same stream.
			switch (fileAccess)
			{
				case FileAccess.Read :
					_baseIOStreamReader = new StreamReader(_baseIOFileStream);
					_baseIOBinaryReader = new BinaryReader(_baseIOFileStream);
					break;

				case FileAccess.ReadWrite :
					_baseIOStreamReader = new StreamReader(_baseIOFileStream);
					_baseIOBinaryReader = new BinaryReader(_baseIOFileStream);
					_baseIOStreamWriter = new StreamWriter(_baseIOFileStream);
					_baseIOBinaryWriter = new BinaryWriter(_baseIOFileStream);
					break;

				case FileAccess.Write :
					_baseIOStreamWriter = new StreamWriter(_baseIOFileStream);
					_baseIOBinaryWriter = new BinaryWriter(_baseIOFileStream);
					break;
			}

			return FileOpenResult.Success;
		}


		/// <summary>
		/// Read sharing lets other readers open the file at the same time; a missing file yields
		/// CanNotFindFile.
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
		/// OpenOrCreate keeps any existing content and positions the stream at its start.
		/// </summary>
		internal FileOpenResult  OpenOrCreateFile(bool initSettings)
		{
			_initSettings = initSettings;
			return OpenFile(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		}

		internal FileOpenResult  OpenOrCreateForWriteFile(bool initSettings)
		{
			_initSettings = initSettings;
			return OpenFile(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write);
		}

		/// <summary>
		/// Create truncates an existing file to zero length before writing.
		/// </summary>
		internal FileOpenResult CreateForWriteFile(bool initSettings)
		{
			_initSettings = initSettings;
			return OpenFile(FileMode.Create, FileAccess.Write, FileShare.Write);
		}

		/// <summary>
		/// Seeks the underlying stream directly, so the StreamReader's text buffer is bypassed. The
		/// array always has Size elements, and readSize tells how many are real. For example, with
		/// a 10-byte file, startPos 8 and Size 4, readSize is 2 and the last two bytes stay zero.
		/// Null is returned when nothing was read.
		/// </summary>
		internal byte[] ReadBytes(long startPos, long Size, out long readSize)
		{
			if (startPos < 0 || Size < 0)
			{
				throw (new ArgumentOutOfRangeException());
			}

			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			byte[] byRes = new byte[Size];
			_baseIOStreamReader.BaseStream.Seek(startPos, SeekOrigin.Begin);
			readSize =_baseIOStreamReader.BaseStream.Read(byRes, 0, (int)Size);

			if (readSize <= 0)
			{
				return null;
			}

			return byRes;
		}


		/// <summary>
		/// Same as the positioned overload, but reads from wherever the shared stream currently
		/// stands.
		/// </summary>
		internal byte[] ReadBytes(long Size, out long readSize)
		{
			if (Size < 0)
			{
				throw (new ArgumentOutOfRangeException());
			}

			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			byte[] byRes = new byte[Size];
			readSize = _baseIOStreamReader.BaseStream.Read(byRes, 0, (int)Size);

			if (readSize <= 0)
			{
				return null;
			}

			return byRes;
		}


		/// <summary>
		/// Unlike the fixed-size reads, BinaryReader.ReadBytes returns a shorter array near the end
		/// of the stream instead of throwing.
		/// </summary>
		internal byte[] ReadBinaryBytes(long startPos, int count)
		{
			return (byte[])ReadValue(startPos, count, ValueType.vBytes);
		}

		internal byte[] ReadBinaryBytes(int count)
		{
			// A startPos of -1 tells ReadValue to skip the seek and read at the current position;
			// every parameterless reader below relies on this.
			return ReadBinaryBytes(-1, count);
		}

		internal char[] ReadBinaryChars(long startPos, int count)
		{
			return (char[])ReadValue(startPos, count, ValueType.vChars);
		}

		internal char[] ReadBinaryChars(int count)
		{
			return ReadBinaryChars(-1, count);
		}

		internal short ReadShort(long startPos)
		{
			return (short)ReadValue(startPos, 0, ValueType.vShort);
		}

		internal short ReadShort()
		{
			return ReadShort(-1);
		}

		internal int ReadInt(long startPos)
		{
			return (int)ReadValue(startPos, 0, ValueType.vInt);
		}

		internal int ReadInt()
		{
			return ReadInt(-1);
		}

		internal long  ReadLong(long startPos)
		{
			return (long)ReadValue(startPos, 0, ValueType.vLong);
		}

		internal long ReadLong()
		{
			return ReadLong(-1);
		}

		internal bool ReadBool(long startPos)
		{
			return (bool)ReadValue(startPos, 0, ValueType.vBool);
		}

		internal bool ReadBool()
		{
			return ReadBool(-1);
		}

		internal float ReadSingle(long startPos)
		{
			return (float)ReadValue(startPos, 0, ValueType.vSingle);
		}

		internal float ReadSingle()
		{
			return ReadSingle(-1);
		}

		internal double  ReadDouble(long startPos)
		{
			return (double)ReadValue(startPos, 0, ValueType.vDouble);
		}

		internal double ReadDouble()
		{
			return ReadDouble(-1);
		}


		internal byte ReadBinaryByte(long startPos)
		{
			return (byte)ReadValue(startPos, 0, ValueType.vByte);
		}

		internal byte ReadBinaryByte()
		{
			return ReadBinaryByte(-1);
		}

		internal char ReadBinaryChar(long startPos)
		{
			return (char)ReadValue(startPos, 0, ValueType.vChar);
		}

		internal char ReadBinaryChar()
		{
			return ReadBinaryChar(-1);
		}

		/// <summary>
		/// Seeks only when startPos is zero or more. It then reads one value of the requested kind
		/// and returns it boxed, and each public wrapper unboxes it with the matching cast. count
		/// is used only by the vBytes and vChars cases.
		/// </summary>
		private object ReadValue(long startPos, int count, ValueType type)
		{
			if (_baseIOBinaryReader == null)
			{
				throw (new Exception(C1Localizer.GetString("BinaryReader is not initialized.")));
			}

			if (startPos >= 0)
			{
				_baseIOBinaryReader.BaseStream.Seek(startPos, SeekOrigin.Begin);
			}

			// Placeholder returned as is if type matches no case.
			object readValue = new object();

			switch (type)
			{
				case ValueType.vBool :
					readValue = _baseIOBinaryReader.ReadBoolean();
					break;

				case ValueType.vInt :
					readValue = _baseIOBinaryReader.ReadInt32();
					break;

				case ValueType.vLong :
					readValue = _baseIOBinaryReader.ReadInt64();
					break;

				case ValueType.vShort :
					readValue = _baseIOBinaryReader.ReadInt16();
					break;

				case ValueType.vSingle :
					readValue = _baseIOBinaryReader.ReadSingle();
					break;

				case ValueType.vDouble :
					readValue = _baseIOBinaryReader.ReadDouble();
					break;

				case ValueType.vByte :
					readValue = _baseIOBinaryReader.ReadByte();
					break;

				case ValueType.vChar :
					readValue = _baseIOBinaryReader.ReadChar();
					break;

				case ValueType.vBytes :
					readValue = _baseIOBinaryReader.ReadBytes(count);
					break;

				case ValueType.vChars :
					readValue = _baseIOBinaryReader.ReadChars(count);
					break;
			}

			return readValue;
		}


		/// <summary>
		/// PeekChar gives -1 when no further character can be decoded. This method needs the binary
		/// reader to exist, since it does no null check of its own.
		/// </summary>
		internal bool IsBinaryEndOfFile()
		{
			if (_baseIOBinaryReader.PeekChar() != -1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The position is that of the shared FileStream, so the text and writer helpers move it
		/// too.
		/// </summary>
		internal long GetCurrentBinaryPosition()
		{
			return _baseIOBinaryReader.BaseStream.Position;
		}


		/// <summary>
		/// The write wrappers all take an explicit position; unlike the reads, there is no "current
		/// position" form.
		/// </summary>
		internal void WriteShort(long startPos, short writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vShort);
		}

		internal void  WriteInt(long startPos, int writeValue)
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

		internal void  WriteDouble(long startPos, double writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vDouble);
		}

		internal void  WriteFloat(long startPos, float writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vSingle);
		}


		/// <summary>
		/// Rejects negative positions, then seeks, writes the value in BinaryWriter's encoding for
		/// its type and flushes. Each typed wrapper passes a value whose runtime type matches the
		/// cast chosen here.
		/// </summary>
		private void WriteValue(long startPos, object writeValue, ValueType type)
		{
			if (startPos < 0)
			{
				throw (new ArgumentOutOfRangeException());
			}

			if (_baseIOBinaryWriter == null)
			{
				throw (new Exception(C1Localizer.GetString("BinaryWriter is not initialized.")));
			}

			_baseIOBinaryWriter.BaseStream.Seek(startPos, SeekOrigin.Begin);

			switch (type)
			{
				case ValueType.vShort :
					_baseIOBinaryWriter.Write((short)writeValue);
					break;

				case ValueType.vInt :
					_baseIOBinaryWriter.Write((int)writeValue);
					break;

				case ValueType.vLong :
					_baseIOBinaryWriter.Write((long)writeValue);
					break;

				case ValueType.vBool :
					_baseIOBinaryWriter.Write((bool)writeValue);
					break;

				case ValueType.vByte :
					_baseIOBinaryWriter.Write((byte)writeValue);
					break;

				case ValueType.vBytes :
					_baseIOBinaryWriter.Write((byte[])writeValue);
					break;

				case ValueType.vChar :
					_baseIOBinaryWriter.Write((char)writeValue);
					break;

				case ValueType.vChars :
					_baseIOBinaryWriter.Write((char[])writeValue);
					break;

				case ValueType.vDouble :
					_baseIOBinaryWriter.Write((Double)writeValue);
					break;

				case ValueType.vSingle :
					_baseIOBinaryWriter.Write((Single)writeValue);
					break;
			}

			// Flushing after every value pushes it into the file stream at once, so a later read
			// through the shared stream sees it.
			_baseIOBinaryWriter.Flush();
		}


		/// <summary>
		/// The Binary* moves return the new absolute position that Seek reports.
		/// </summary>
		internal long BinaryMoveToBeginning()
		{
			if (_baseIOBinaryReader == null)
			{
				throw (new Exception(C1Localizer.GetString("BinaryReader is not initialized.")));
			}

			return _baseIOBinaryReader.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		internal long BinaryMoveToEnd()
		{
			if (_baseIOBinaryReader == null)
			{
				throw (new Exception(C1Localizer.GetString("BinaryReader is not initialized.")));
			}

			return _baseIOBinaryReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		internal long BinaryMoveToPos(long pos)
		{
			if (pos < 0)
			{
				throw (new ArgumentOutOfRangeException());
			}

			if (_baseIOBinaryReader == null)
			{
				throw (new Exception(C1Localizer.GetString("BinaryReader is not initialized.")));
			}

			return _baseIOBinaryReader.BaseStream.Seek(pos, SeekOrigin.Begin);
		}

		/// <summary>
		/// These seek the same FileStream through the StreamReader's base stream, so they also move
		/// the binary helpers.
		/// </summary>
		internal long MoveToStreamBeginning()
		{
			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			return _baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		internal long MoveToStreamEnd()
		{
			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			return _baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		internal long MoveToStreamPos(long pos)
		{
			if (pos < 0)
			{
				throw (new ArgumentOutOfRangeException());
			}

			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			return _baseIOStreamReader.BaseStream.Seek(pos, SeekOrigin.Begin);
		}

		internal bool HasFurtherLine()
		{
			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			// Peek returns -1 at end of stream; any other value means at least one more character
			// remains.
			if (_baseIOStreamReader.Peek() > -1)
			{
				return true;
			}

			return false;
		}

		internal string ReadFirstLine()
		{
			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			// Rewinds before reading, so this always reads from the start of the file wherever
			// earlier reads left off.
			_baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
			return _baseIOStreamReader.ReadLine();
		}

		internal string ReadNextLine()
		{
			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			return _baseIOStreamReader.ReadLine();
		}


		/// <summary>
		/// Seeking to the end both returns the length and leaves the shared position there, so
		/// callers must seek back before they read again.
		/// </summary>
		internal long GetFileSize()
		{
			if (_baseIOStreamReader == null)
			{
				throw (new Exception(C1Localizer.GetString("StreamReader is not initialized.")));
			}

			return _baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		internal void WriteLine()
		{
			if (_baseIOStreamWriter == null)
			{
				throw (new Exception("StreamWriter is not initialized."));
			}

			// Always appends at the end of the file, whatever the current position, and flushes so
			// that each line is written out immediately.
			_baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
			_baseIOStreamWriter.WriteLine();
			_baseIOStreamWriter.Flush();
		}

		internal void WriteLine(string str)
		{
			if (_baseIOStreamWriter == null)
			{
				throw (new Exception("StreamWriter is not initialized."));
			}

			_baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
			_baseIOStreamWriter.WriteLine(str);
			_baseIOStreamWriter.Flush();
		}


		internal string FilePath
		{
			get
			{
				return _filePath;
			}
			set
			{
				_filePath = value;
			}
		}

		/// <summary>
		/// Read by OpenFile; the Open* helpers overwrite it with their argument each time.
		/// </summary>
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

		/// <summary>
		/// Each Init* method wraps the current stream, so it belongs after a successful open that
		/// was made with initSettings false.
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
		/// The helpers are closed before the stream, and every step sets its field to null, so a
		/// second Close finds nothing left to close.
		/// </summary>
		internal void Close()
		{
			CloseStreamReader();
			CloseBinaryReader();
			CloseStreamWriter();
			CloseBinaryWriter();
			

			if (_baseIOFileStream != null)
			{
				_baseIOFileStream.Close();
				_baseIOFileStream = null;
			}
		}

		#endregion

	}

	#region Class ExportDelimitedFile

	/// <summary>
	/// Writes list rows as text lines, with every field wrapped in a prefix and suffix and followed
	/// by a delimiter.
	/// </summary>
	internal class ExportDelimitedFile : BaseIOFile
	{
		internal ExportDelimitedFile(string filePath) : base(filePath){}

		/// <summary>
		/// Creates or truncates the file, then builds only the StreamWriter. This must succeed
		/// before an export runs, otherwise WriteLine throws "not initialized".
		/// </summary>
		internal bool OpenFile()
		{
			FileOpenResult res = CreateForWriteFile(false);
			if (res != FileOpenResult.Success)
			{
				return false;
			}

			InitStreamWriter();
			return true;
		}
		#region Private GeneralExport Method

		/// <summary>
		/// Writes one optional header line, then one line per chosen row, walking every split and
		/// its visible columns in order. Each field becomes Prefix + text + Suffix + Delim, so
		/// every line ends with a delimiter. For example, Delim ",", Prefix and Suffix "'" and two
		/// columns A and B give 'A','B',. The file is closed at the end, so a further export needs
		/// OpenFile again.
		/// </summary>
		private void GeneralExport(C1ListBase grid, RowSelectorEnum Selector,
			string Delim, string Prefix, string Suffix, bool Headers)
		{
			int nCount;
			bool bHeaders = Headers;
			int nSplits = grid.Splits.Count;
			int nMaxRow = grid.getMaxRows();

			// Output Headers, if wanted...
			if (bHeaders)
			{
				string sHead = "";
				for (int nThisSplit = 0; nThisSplit < nSplits; nThisSplit++)
				{
					// Splits with no visible columns add nothing to either the header or the row
					// lines.
					if (grid.Splits[nThisSplit].VisibleCols > 0)
					{
						if (grid.Splits[nThisSplit]._bShowColHeaders)
						{
							int nColLast = grid.Splits[nThisSplit].m_columns.Count;
							for (int nThisCol = 0; nThisCol < nColLast; nThisCol++)
							{
								if (grid.Splits[nThisSplit].m_columns[nThisCol].Visible)
								{
									string s = grid.Splits[nThisSplit].m_columns[nThisCol].m_dataCol.Caption;
									sHead += Prefix + s + Suffix + Delim;
								}
							}
						}
					}
				}
				// No header line is written when no split shows column headers.
				if (sHead != "")
				{
					WriteLine(sHead);
				}
			}

			int nRowFirst=0;
			int nRowLast=0;

			// This sets an inclusive index range. AllRows spans 0 to max - 1, SelectedRows spans
			// positions inside SelectedIndices, and CurrentRow covers just grid.Row. With nothing
			// selected, nRowLast is -1, so the loop below runs zero times.
			switch (Selector)
			{
				case RowSelectorEnum.AllRows:
					nRowFirst = 0;
					nRowLast = grid.getMaxRows() - 1;
					break;

				case RowSelectorEnum.SelectedRows:
					nRowFirst = 0;
					nCount = grid.SelectedIndices.Count;
					if (nCount == 0)
					{
						nRowLast = -1;
					}
					else
					{
						nRowLast = grid.SelectedIndices.Count - 1;
					}
					break;

				case RowSelectorEnum.CurrentRow:
					nRowFirst = nRowLast = grid.Row;
					break;
			}

			// Build the data export strings and write them out...
			for (int nRow = nRowFirst; nRow < (nRowLast + 1); nRow++)
			{
				// Get the true row.
				int nTrueRow;
				// For SelectedRows, nRow is a position in SelectedIndices, not a row number. For
				// example, selected indices {3, 7} give nRow 0 and 1, which map to rows 3 and 7.
				if (Selector == RowSelectorEnum.SelectedRows)
				{
					nTrueRow = grid.SelectedIndices[nRow];
				}
				else
				{
					nTrueRow = nRow;
				}
				string sRow = "";
				for (int nThisSplit = 0; nThisSplit < nSplits; nThisSplit++)
				{
					if (grid.Splits[nThisSplit].VisibleCols > 0)
					{
						int nColLast = grid.Splits[nThisSplit].m_columns.Count;
						for (int nThisCol = 0; nThisCol < nColLast; nThisCol++)
						{
							if (grid.Splits[nThisSplit].m_columns[nThisCol].Visible)
							{
							// The header takes its text from the data column's Caption, while each
							// cell comes through the split's getData for the true row.
							string sData = grid.Splits[nThisSplit].getData(nTrueRow, grid.Splits[nThisSplit].m_columns[nThisCol]);
							sRow += Prefix + sData + Suffix + Delim;
							}
						}
					}
				}
				// A line is written for every chosen row, even one whose split columns are all
				// hidden, and such a row becomes an empty line.
				WriteLine(sRow);
			} //end outer for

			Close();
		}

		#endregion

		internal void ExportToDelimitedFile(C1List
			.C1ListBase grid, RowSelectorEnum Selector)
		{
			// The shortest overload uses a single space as the delimiter, with no prefix, no
			// suffix and no header line.
			GeneralExport(grid, Selector, " ", "", "", false);
		}

		internal void ExportToDelimitedFile(C1List
			.C1ListBase grid, 
			RowSelectorEnum Selector, string Delim)
		{
			GeneralExport(grid, Selector, Delim, "", "", false);
		}

		internal void ExportToDelimitedFile(C1List
			.C1ListBase grid, 
			RowSelectorEnum Selector, string Delim, string Prefix)
		{
			GeneralExport(grid, Selector, Delim, Prefix, "", false);
		}

		internal void ExportToDelimitedFile(C1List
			.C1ListBase grid, 
			RowSelectorEnum Selector, string Delim, string Prefix, string Suffix)
		{
			GeneralExport(grid, Selector, Delim, Prefix, Suffix, false);
		}

		internal void ExportToDelimitedFile(C1List
			.C1ListBase grid, 
			RowSelectorEnum Selector, string Delim, string Prefix, string Suffix, bool Headers)
		{
			GeneralExport
				(grid, Selector, Delim, Prefix, Suffix, Headers);
		}

	}
	#endregion
}
