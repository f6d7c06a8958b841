/*
 * Wraps one file path in a single FileStream with optional text and binary readers and writers,
 * and reads or writes primitive values, text lines and raw bytes at given positions. A constructor
 * stores the path and optionally an encoding; one of the Open variants then opens the FileStream,
 * and Open builds the readers and writers only when createStreams is true; otherwise the caller
 * adds them with the Create methods. Every reader and writer wraps the same FileStream, so a seek
 * through any of them moves the position for all. Close2 releases the readers, the writers and
 * then the stream.
 */
using System;
using System.IO;
using System.Text;

namespace C1.Win.C1TrueDBGrid
{
    internal class FileStreamHelper
    {
        /// <summary>
        /// Empty after Reset; Open throws while it is still empty, so a path must be given by a
        /// constructor or FilePath before opening.
        /// </summary>
        private string path;							// FileName with path	= FilePath
        /// <summary>
        /// Decides whether Open builds readers and writers itself; each Open wrapper overwrites it
        /// with its withStreams argument.
        /// </summary>
        private bool createStreams;							// StreamType 

        private FileStream fileStream;
        private StreamReader streamReader;
        private BinaryReader binaryReader;
        private BinaryWriter binaryWriter;
        private StreamWriter streamWriter;
        /// <summary>
        /// Used only by CreateStreamWriter; the writers Open builds use the StreamWriter default
        /// encoding, and null here also means that default.
        /// </summary>
        private Encoding encoding = null;

        // constructors
        internal FileStreamHelper()
        {
            Reset();
        }

        internal FileStreamHelper(string filePath)
        {
            // Reset sets path to an empty string, so it must run before the path is assigned or
            // the path would be lost.
            Reset();
            path = filePath;
        }

        internal FileStreamHelper(string filePath, Encoding enc)
        {
            // Reset leaves encoding alone, so the order matters only for path.
            Reset();
            path = filePath;
            encoding = enc;
        }

        /// <summary>
        /// Only clears references and the path; it closes nothing and keeps encoding and
        /// createStreams, so releasing an open file is Close2's job.
        /// </summary>
        private void Reset()
        {
            fileStream = null;
            streamReader = null;
            binaryReader = null;
            binaryWriter = null;
            streamWriter = null;
            path = "";
        }
        #region General open methods

        /// <summary>
        /// Reports a missing file or a failed open as a SortOrder status rather than an exception;
        /// the only throw is for an unset path.
        /// </summary>
        internal SortOrder Open(FileMode mode, FileAccess access, FileShare share)
        {
            if (path == "")
                throw new Exception(C1.Util.Localization.Localizer.ZQ("File path is not initialized."));
            bool canCreate = false;
            // Create, CreateNew, OpenOrCreate and Append may make the file, so a missing file is
            // fine for them; Open and Truncate need it to exist.
            if (mode == FileMode.Create || mode == FileMode.CreateNew || mode == FileMode.OpenOrCreate || mode == FileMode.Append)
                canCreate = true;
            // For example OpenForReading on a path with no file returns FileNotFound here without
            // constructing a FileStream.
            if (!File.Exists(path) && !canCreate)
                return SortOrder.FileNotFound;
            // open file stream
            try
            {
                // Any exception from the FileStream constructor, such as a sharing violation or
                // denied access, becomes OpenFailed.
                fileStream = new FileStream(path, mode, access, share);
            }
            catch
            {
                if (fileStream != null)
                    fileStream.Close();
                return SortOrder.OpenFailed;
            }
            // if no need for Stream object do not create it
            if (!createStreams)
                return SortOrder.OK;
            // create Reader, Writer for file and open it
            switch (access)
            {
                // Readers are made only for read access and writers only for write access, so a
                // method needing the other kind finds a null field and throws.
                case FileAccess.Read:
                    streamReader = new StreamReader(fileStream);
                    binaryReader = new BinaryReader(fileStream);
                    break;
                case FileAccess.ReadWrite:
                    streamReader = new StreamReader(fileStream);
                    binaryReader = new BinaryReader(fileStream);
                    streamWriter = new StreamWriter(fileStream);
                    binaryWriter = new BinaryWriter(fileStream);
                    break;
                case FileAccess.Write:
                    streamWriter = new StreamWriter(fileStream);
                    binaryWriter = new BinaryWriter(fileStream);
                    break;
            }
            return SortOrder.OK;
        }

        /// <summary>
        /// FileShare.Read lets other handles read the file while it is open here, but not write it.
        /// </summary>
        internal SortOrder OpenForReading(bool withStreams)
        {
            createStreams = withStreams;
            return (Open(FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        internal SortOrder OpenForWriting(bool withStreams)
        {
            createStreams = withStreams;
            // FileMode.Open does not truncate, so positioned writes overwrite bytes in place and a
            // missing file gives FileNotFound.
            return (Open(FileMode.Open, FileAccess.Write, FileShare.Write));
        }

        internal SortOrder OpenOrCreateReadWrite(bool withStreams)
        {
            createStreams = withStreams;
            return (Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite));

        }

        internal SortOrder OpenOrCreateForWriting(bool withStreams)
        {
            createStreams = withStreams;
            // Existing content is kept; the text write methods seek to the end, so their output is
            // appended after it.
            return (Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write));
        }

        internal SortOrder CreateForWriting(bool withStreams)
        {
            createStreams = withStreams;
            // FileMode.Create truncates an existing file to zero length.
            return (Open(FileMode.Create, FileAccess.Write, FileShare.Write));
        }

        #endregion
        #region Raw Sequencing

        /// <summary>
        /// Seeks to an absolute position and reads at most count bytes; the buffer is always count
        /// long, so only the first bytesRead entries are data. With a 10-byte file, position 8 and
        /// count 5 give bytesRead 2; position 10 gives null.
        /// </summary>
        internal byte[] ReadBytesAt(long position, long count, out long bytesRead)
        {
            if (position < 0 || count < 0)
                throw new ArgumentOutOfRangeException();
            // The bytes come from BaseStream, yet a StreamReader is required, so this works only
            // on a helper opened with read access and text streams.
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            byte[] buffer = new byte[count];
            streamReader.BaseStream.Seek(position, SeekOrigin.Begin);
            // Stream.Read takes an int count, so count is narrowed here.
            bytesRead = streamReader.BaseStream.Read(buffer, 0, (int)count);
            if (bytesRead <= 0)
                return null;
            return buffer;
        }

        /// <summary>
        /// Reads from wherever the shared stream currently is, for example just after ReadBytesAt
        /// or a seek.
        /// </summary>
        internal byte[] ReadBlock(long count, out long bytesRead)
        {
            if (count < 0)
                throw new ArgumentOutOfRangeException();
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            byte[] buffer = new byte[count];
            bytesRead = streamReader.BaseStream.Read(buffer, 0, (int)count);
            if (bytesRead <= 0)
                return null;
            return buffer;
        }

        #endregion

        #region Binary Sequencing

        /// <summary>
        /// A position below zero means the current position, because ReadValue seeks only when
        /// position is zero or more.
        /// </summary>
        internal byte[] ReadByteArray(long position, int count)
        {
            return (byte[])ReadValue(position, count, GridPhase.ByteArray);
        }

        internal byte[] ReadByteArray(int count)
        {
            return ReadByteArray(-1, count);
        }

        internal char[] ReadCharArray(long position, int count)
        {
            return (char[])ReadValue(position, count, GridPhase.CharArray);
        }

        internal char[] ReadCharArray(int count)
        {
            return ReadCharArray(-1, count);
        }

        internal short ReadInt16(long position)
        {
            return (short)ReadValue(position, 0, GridPhase.Int16);
        }

        internal short ReadInt16()
        {
            return ReadInt16(-1);
        }

        internal int ReadInt32(long position)
        {
            return (int)ReadValue(position, 0, GridPhase.Int32);
        }

        internal int ReadInt32()
        {
            return ReadInt32(-1);
        }

        internal long ReadInt64(long position)
        {
            return (long)ReadValue(position, 0, GridPhase.Int64);
        }

        internal long ReadInt64()
        {
            return ReadInt64(-1);
        }

        internal bool ReadBoolean(long position)
        {
            return (bool)ReadValue(position, 0, GridPhase.Boolean);
        }

        internal bool ReadBoolean()
        {
            return ReadBoolean(-1);
        }

        internal float ReadSingle(long position)
        {
            return (float)ReadValue(position, 0, GridPhase.Single);
        }

        internal float ReadSingle()
        {
            return ReadSingle(-1);
        }

        internal double ReadDouble(long position)
        {
            return (double)ReadValue(position, 0, GridPhase.Double);
        }

        internal double ReadDouble()
        {
            return ReadDouble(-1);
        }

        internal byte ReadByte(long position)
        {
            return (byte)ReadValue(position, 0, GridPhase.Byte);
        }

        internal byte ReadByte()
        {
            return ReadByte(-1);
        }

        internal char ReadChar(long position)
        {
            return (char)ReadValue(position, 0, GridPhase.Char);
        }

        internal char ReadChar()
        {
            return ReadChar(-1);
        }

        /// <summary>
        /// Returns the value boxed; each typed caller unboxes it with a cast that must match the
        /// kind, or an InvalidCastException follows.
        /// </summary>
        private object ReadValue(long position, int count, GridPhase kind)
        {
            if (binaryReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("BinaryReader is not initialized."));
            // Skipping the seek for negative positions lets successive calls without a position
            // read consecutive values.
            if (position >= 0)
                binaryReader.BaseStream.Seek(position, SeekOrigin.Begin);
            object value = new object();
            switch (kind)
            {
                // For fixed-size values BinaryReader throws EndOfStreamException past the end,
                // while ReadBytes and ReadChars just return shorter arrays.
                case GridPhase.Boolean: value = binaryReader.ReadBoolean(); break;
                case GridPhase.Int32: value = binaryReader.ReadInt32(); break;
                case GridPhase.Int64: value = binaryReader.ReadInt64(); break;
                case GridPhase.Int16: value = binaryReader.ReadInt16(); break;
                case GridPhase.Single: value = binaryReader.ReadSingle(); break;
                case GridPhase.Double: value = binaryReader.ReadDouble(); break;
                case GridPhase.Byte: value = binaryReader.ReadByte(); break;
                case GridPhase.Char: value = binaryReader.ReadChar(); break;
                case GridPhase.ByteArray: value = binaryReader.ReadBytes(count); break;
                case GridPhase.CharArray: value = binaryReader.ReadChars(count); break;
            }
            return value;
        }

        // used for reading data until the end of file
        internal bool IsBinaryAtEnd()
        {
            // PeekChar returns -1 at the end of the stream; unlike the other binary methods this
            // does not check binaryReader for null first.
            if (binaryReader.PeekChar() != -1)
                return false;
            return true;
        }

        internal long BinaryPosition()
        {
            // The position of the shared FileStream, so it also reflects seeks and reads made
            // through the text reader or the writers.
            return binaryReader.BaseStream.Position;
        }

        #endregion
        #region Binary Writing

        internal void WriteInt16(long position, short value)
        {
            WriteValue(position, value, GridPhase.Int16);
        }

        internal void WriteInt32(long position, int value)
        {
            WriteValue(position, value, GridPhase.Int32);
        }

        internal void WriteInt64(long position, long value)
        {
            WriteValue(position, value, GridPhase.Int64);
        }

        internal void WriteBoolean(long position, bool value)
        {
            WriteValue(position, value, GridPhase.Boolean);
        }

        internal void WriteByte(long position, byte value)
        {
            WriteValue(position, value, GridPhase.Byte);
        }

        internal void WriteBytes(long position, byte[] value)
        {
            WriteValue(position, value, GridPhase.ByteArray);
        }

        internal void WriteChar(long position, char value)
        {
            WriteValue(position, value, GridPhase.Char);
        }

        internal void WriteChars(long position, char[] value)
        {
            WriteValue(position, value, GridPhase.CharArray);
        }

        internal void WriteDouble(long position, double value)
        {
            WriteValue(position, value, GridPhase.Double);
        }

        internal void WriteSingle(long position, float value)
        {
            WriteValue(position, value, GridPhase.Single);
        }

        /// <summary>
        /// Writes need an explicit non-negative position; there is no current-position form as
        /// there is for reads.
        /// </summary>
        private void WriteValue(long position, object value, GridPhase kind)
        {
            if (position < 0)
                throw new ArgumentOutOfRangeException();
            if (binaryWriter == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("BinaryWriter is not initialized."));
            binaryWriter.BaseStream.Seek(position, SeekOrigin.Begin);
            switch (kind)
            {
                // BinaryWriter writes little-endian, so WriteInt32(4, 7) puts the four bytes 7, 0,
                // 0, 0 at offsets 4 to 7.
                case GridPhase.Int16: binaryWriter.Write((System.Int16)(value)); break;
                case GridPhase.Int32: binaryWriter.Write((System.Int32)(value)); break;
                case GridPhase.Int64: binaryWriter.Write((System.Int64)(value)); break;
                case GridPhase.Boolean: binaryWriter.Write((System.Boolean)(value)); break;
                case GridPhase.Byte: binaryWriter.Write((System.Byte)(value)); break;
                // Arrays are written without a length prefix, so a reader must know the count to
                // pass to ReadByteArray or ReadCharArray.
                case GridPhase.ByteArray: binaryWriter.Write((System.Byte[])(value)); break;
                case GridPhase.Char: binaryWriter.Write((System.Char)(value)); break;
                case GridPhase.CharArray: binaryWriter.Write((System.Char[])(value)); break;
                case GridPhase.Double: binaryWriter.Write((System.Double)(value)); break;
                case GridPhase.Single: binaryWriter.Write((System.Single)(value)); break;
            }
            // Flushing after every value pushes the bytes into the shared FileStream before any
            // reader on it reads them back.
            binaryWriter.Flush();
        }

        #endregion
        #region Position Methods

        internal long SeekBinaryStart()
        {
            if (binaryReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("BinaryReader is not initialized."));
            // The returned value is the new position, so SeekBinaryEnd yields the file length in
            // bytes.
            return (binaryReader.BaseStream.Seek(0, SeekOrigin.Begin));
        }

        internal long SeekBinaryEnd()
        {
            if (binaryReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("BinaryReader is not initialized."));
            return (binaryReader.BaseStream.Seek(0, SeekOrigin.End));
        }

        internal long SeekBinary(long position)
        {
            if (position < 0)
                throw new ArgumentOutOfRangeException();
            if (binaryReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("BinaryReader is not initialized."));
            return (binaryReader.BaseStream.Seek(position, SeekOrigin.Begin));
        }

        /// <summary>
        /// Only the underlying stream moves; characters the StreamReader has already buffered are
        /// not discarded here.
        /// </summary>
        internal long SeekTextStart()
        {
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            return (streamReader.BaseStream.Seek(0, SeekOrigin.Begin));
        }

        internal long SeekTextEnd()
        {
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            return (streamReader.BaseStream.Seek(0, SeekOrigin.End));
        }

        internal long SeekText(long position)
        {
            if (position < 0)
                throw new ArgumentOutOfRangeException();
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            return (streamReader.BaseStream.Seek(position, SeekOrigin.Begin));
        }

        #endregion
        #region String Methods

        /// <summary>
        /// Peek returns -1 when no characters remain.
        /// </summary>
        internal bool HasMoreText()
        {
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            if (streamReader.Peek() <= -1)
                return false;
            return true;
        }

        internal string ReadFirstLine()
        {
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            // Moves the shared stream to the start before reading, and ReadLine returns null for
            // an empty file.
            streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            return (streamReader.ReadLine());
        }

        /// <summary>
        /// Continues from the reader's current place and returns null at the end of the file.
        /// StreamReader reads ahead, so BaseStream may already be past the returned line.
        /// </summary>
        internal string ReadTextLine()
        {
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            return (streamReader.ReadLine());
        }

        internal long GetTextLength()
        {
            if (streamReader == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamReader is not initialized."));
            // Returns the length in bytes and leaves the shared stream positioned at the end as a
            // side effect.
            return (streamReader.BaseStream.Seek(0, SeekOrigin.End));
        }

        internal void WriteNewLine()
        {
            if (streamWriter == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamWriter is not initialized."));
            // Every text write seeks to the end first, so text is always appended whatever
            // position earlier binary writes left behind.
            streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            streamWriter.WriteLine();
            streamWriter.Flush();
        }

        internal void WriteTextLine(string line)
        {
            if (streamWriter == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamWriter is not initialized."));
            streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            streamWriter.WriteLine(line);
            streamWriter.Flush();
        }

        internal void WriteBytesToText(byte[] data)
        {
            if (streamWriter == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamWriter is not initialized."));
            streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            // The bytes go straight to the stream and skip the StreamWriter encoder; because every
            // text method flushes, no pending text can land after them.
            streamWriter.BaseStream.Write(data, 0, data.Length);
            streamWriter.Flush();
        }

        internal void WriteBytesWithNewLine(byte[] data)
        {
            if (streamWriter == null)
                throw new Exception(C1.Util.Localization.Localizer.ZQ("StreamWriter is not initialized."));
            streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            streamWriter.BaseStream.Write(data, 0, data.Length);
            // The line break is encoded by the StreamWriter, so it follows the raw bytes in the
            // writer's encoding.
            streamWriter.WriteLine();
            streamWriter.Flush();
        }

        #endregion

        // property get / set
        internal string FilePath
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Read by Open only; the Open wrappers overwrite it, so it matters only for a direct Open
        /// call.
        /// </summary>
        internal bool AutoInitialize
        {
            get { return createStreams; }
            set { createStreams = value; }
        }


        // client streams

        internal void CreateStreamReader()
        {
            // Wraps the current fileStream, so it must follow a successful Open; a reader already
            // stored here is replaced without being closed.
            streamReader = new StreamReader(fileStream);
        }

        internal void CreateBinaryReader()
        {
            binaryReader = new BinaryReader(fileStream);
        }

        internal void CreateStreamWriter()
        {
            // The encoding given at construction is applied only here.
            if (encoding != null)
                streamWriter = new StreamWriter(fileStream, encoding);
            else
                streamWriter = new StreamWriter(fileStream);
        }

        internal void CreateBinaryWriter()
        {
            binaryWriter = new BinaryWriter(fileStream);
        }

        /// <summary>
        /// Closing a StreamReader or BinaryReader also closes the FileStream they share, so the
        /// other readers and writers cannot be used afterwards.
        /// </summary>
        internal void CloseStreamReader()
        {
            if (streamReader != null)
            {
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

        internal void CloseStreamWriter()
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
        /// Each Close method nulls its field after closing, so a second Close2 call finds nothing
        /// to close and does nothing.
        /// </summary>
        internal void Close2()
        {
            CloseStreamReader();
            CloseBinaryReader();
            CloseStreamWriter();
            CloseBinaryWriter();
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
        }
    }
}
