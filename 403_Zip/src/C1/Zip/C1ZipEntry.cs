using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Zip
{
	/// <summary>
	/// Contains information about a single entry within a zip file.
	/// </summary>
	/// <remarks>
	/// Entry is a compressed file stored within the zip file.
	/// While file can be viewed as a sequence of bytes, each entry additionally has name, comment, modification date, etc...
	/// </remarks>
	public class C1ZipEntry
    {
        // constants
        internal const int CentralHeaderSize = 46;
        internal const int LocalHeaderSize = 30;
        internal const UInt16 Zip64ExtraId = 1;

        internal const UInt16 VersionToExtract = 20; // PKWare ZIP specification, 6.3.3
        internal const UInt16 Zip64Version = 45; // for zip64 support

        /// <summary>
        /// Central directory header signature.
        /// </summary>
        internal static byte[] CentralHeaderSignature = { 0x50, 0x4b, 0x01, 0x02 };

        /// <summary>
        /// Local file header signature.
        /// </summary>
        internal static byte[] LocalHeaderSignature = { 0x50, 0x4b, 0x03, 0x04 };

        // properties
        internal C1ZipFile Owner;
        internal Int16 GeneralPurposeFlags;
        internal Int16 CompressionMethod;
        internal Int16 LastModifiedDate;
        internal Int32 Crc32Value;
        internal Int16 LastModifiedTime;
        internal Int64 CompressedSize;
        internal Int64 UncompressedSize;
        internal Int16 InternalAttributes;
        internal Int32 ExternalAttributes;
        internal Int64 HeaderOffset;
        internal string EntryName;
        internal string CommentText;

        internal C1ZipEntry(C1ZipFile owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Gets the file name (including folder path) of this file within the zip file.
        /// </summary>
        /// <remarks>
        /// Entries within zip files usually have their names stored in the form like: <c>sub-folder/filename.ext</c>.
        /// This includes the folder path of the file inside the zip file, the file name, and its extension.
        /// </remarks>
        public string FileName
        {
            get
            {
                return EntryName;
            }
        }

		/// <summary>
		/// Gets the uncompressed size of the entry.
		/// </summary>
		/// <remarks>
		/// Uncompressed size is the size of the file when extracted from the zip archive.
		/// Use <see cref="SizeCompressed"/> to get the compressed size - the size of the file stored in the zip archive, and <see cref="C1ZipEntry.CompressionRatio"/> to get the coefficient of compression.
		/// </remarks>
        public int SizeUncompressed
        {
            get
            {
                // With ZIP64 the size may exceed Int32.MaxValue.
                // To get the real file size use SizeUncompressedLong.

                if (UncompressedSize > Int32.MaxValue)
                    throw new ZipFileException(Localizer.GetString("Size is too large to be represented as an Int32, use SizeUncompressedLong instead."), FileName);
                return (Int32)UncompressedSize;
            }
        }

		/// <summary>
		/// Gets the compressed size of the entry.
		/// </summary>
		/// <remarks>
		/// Compressed size is the size of the file when it is stored in the zip archive.
		/// Use <see cref="SizeUncompressed"/> to get the original size - the size of the extracted file, and <see cref="C1ZipEntry.CompressionRatio"/> to get the coefficient of compression.
		/// </remarks>
        public int SizeCompressed
        {
            get
            {
                // With ZIP64 the size may exceed Int32.MaxValue.
                // To get the real file size use SizeCompressedLong.

                if (CompressedSize > Int32.MaxValue)
                    throw new ZipFileException(Localizer.GetString("Size is too large to be represented as an Int32, use SizeCompressedLong instead."), FileName);
                return (Int32)CompressedSize;
            }
        }

		/// <summary>
		/// Gets the uncompressed size of the entry as Int64 type.
		/// </summary>
		/// <remarks>
		/// Uncompressed size is the size of the file when extracted from the zip archive.
		/// </remarks>
		public Int64 SizeUncompressedLong
        {
            get
            {
                return UncompressedSize;
            }
        }

		/// <summary>
		/// Gets the compressed size of the entry as Int64 type.
		/// </summary>
		/// <remarks>
		/// Compressed size is the file size when it is stored in the zip archive.
		/// </remarks>
		public Int64 SizeCompressedLong
        {
            get
            {
                return CompressedSize;
            }
        }

		/// <summary>
		/// Gets the 32-bit Cyclic Redundancy Check checksum for the data.
		/// </summary>
		/// <remarks>
		/// This property returns the CRC of the uncompressed, original data.
		/// Use <see cref="C1ZipEntry.CheckCRC32"/> to verify it.
		/// </remarks>
        public int CRC32
        {
            get
            {
                return Crc32Value;
            }
        }

		/// <summary>
		/// Gets the date and time of the last modification of this entry.
		/// </summary>
        public DateTime Date
        {
            get
            {
                return DosDateTimeToDateTime((Int32)(LastModifiedTime), (Int32)(LastModifiedDate));
            }
        }

		/// <summary>
		/// Gets or sets the comment of the entry.
		/// </summary>
		/// <remarks>
		/// The comment is text, which is not part of the compressed data. It is a simple string value stored
		/// in the central directory record of the entry.
		/// </remarks>
		public string Comment
        {
            get
            {
                return CommentText;
            }
            set
            {
                // The owner rewrites the entry by name, so CommentText here is refreshed by the
                // owner, not by this setter.
                Owner.UpdateComment(FileName, value);
            }
        }

		/// <summary>
		/// Gets the <see cref="System.IO.FileAttributes"/> of the entry.
		/// </summary>
		/// <remarks>
		/// When a file is being added, these are the attributes of the source file.
		/// </remarks>
        public FileAttributes Attributes
        {
            get
            {
                return (FileAttributes)(ExternalAttributes);
            }
        }

		/// <summary>
		/// Returns <b>true</b> if the entry is encrypted.
		/// </summary>
		/// <remarks>
		/// The entries are encrypted when you set the <see cref="C1ZipFile.Password"/> property.
		/// </remarks>
		public bool IsEncrypted
        {
            get
            {
                // Bit 0 of the general purpose flags marks encryption.
                return (GeneralPurposeFlags & 0x0001) != 0;
            }
        }

		/// <summary>
		/// Gets the compression ratio.
		/// </summary>
		/// <remarks>
		/// This property returns the value of the compression coefficient, which is the amount of space saved by compression.
		/// For empty entries the value is 0.0.
		/// </remarks>
		public double CompressionRatio
        {
            get
            {
                // Ratio is the fraction saved: 1000 bytes compressed to 250 gives 0.75. Stored
                // data that grew gives a negative value, and an empty entry gives 0.
                return (UncompressedSize <= 0) ? 0 : 1.0 - (double)CompressedSize / (double)UncompressedSize;
            }
        }

        // public methods

		/// <summary>
		/// Re-calculates the CRC of entry and checks it against the one stored within.
		/// </summary>
		/// <returns><b>True</b> if the CRC is valid, <b>false</b> otherwise.</returns>
        /// <remarks>
        /// The entry data is read with <see cref="C1ZipEntry.OpenReader"/>; read errors are passed on to the caller.
        /// </remarks>
		public bool CheckCRC32()
        {
            // The checksum is built incrementally over at most UncompressedSize bytes; a stream
            // that ends early stops the loop, and the partial CRC then simply fails to match.
            long crc = 0;
            Stream fin = null;

            try
            {
                fin = OpenReader();
                var crcCalculator = new Crc32Tracker();
                Int64 bytesLeft = UncompressedSize;
                var b = new byte[256 * 1024]; // spend some memory for speed: 256K buffer
                while (bytesLeft > 0)
                {
                    int bytesAmount = (int)Math.Min(b.Length, bytesLeft);
                    int actuallyRead = fin.Read(b, 0, bytesAmount);
                    if (actuallyRead == 0)
                        break;
                    bytesLeft -= actuallyRead;
                    crc = crcCalculator.Checksum(crc, b, 0, actuallyRead);
                }
            }
            finally
            {
                if (fin != null)
                    fin.Close();
            }

            // Only the low 32 bits are compared against the stored signed value.
            return ((int)crc == Crc32Value);
        }
       
        /// <summary>
        /// Checks if the password protecting the content of the entry is valid.
        /// </summary>
        /// <returns><b>True</b> is the password is valid or the entry is not encrypted, <b>false</b> otherwise.</returns>
        /// <remarks>
        /// Entries within zip files may be encrypted with a password.
        /// This method checks if the password currently set in the owner <see cref="C1ZipFile"/> is valid for this entry.
        /// </remarks>
		public bool CheckPassword()
        {
            return Owner.CheckEntryPassword(this);
        }

		/// <summary>
		/// Opens the stream for reading from the <c>C1ZipEntry</c>.
		/// </summary>
		/// <returns>A <c>Stream</c> instance that can be used to read the content pointed to by this entry.</returns>
		/// <remarks>
		/// <para>The syntax:</para>
		/// <code>using (Stream sr = ze.OpenReader())</code>
		/// guarantees the stream will be closed when you are finished using it, even if you do not explicitly call <c>Close</c> on it.
		/// </remarks>
          public Stream OpenReader()
		  {
            return Owner.OpenReader(this);
		  }

		/// <summary>
		/// Extracts a file with the specified name.
		/// </summary>
		/// <param name="destFileName">The name of a file to create.</param>
		/// <remarks>
		/// This method extracts this zip entry into the specified file.
		/// </remarks>
		public void Extract(string destFileName)
        {
            Owner.Extract(this, destFileName);
        }

		/// <summary>
		/// Removes this <c>C1ZipEntry</c> from a zip archive.
		/// </summary>
		public void Remove()
        {
            Owner.Remove(this);
        }

        // Parses the extra fields of a record,
        // picks up the ZIP64 sizes and offset
        void ReadExtraFields(byte[] extraFields)
        {
            // A block needs at least a 2-byte id and a 2-byte size, so 4 bytes or fewer are not
            // parsed at all.
            if ((extraFields != null) && (extraFields.Length > 4))
            {
                using (var s = new MemoryStream(extraFields))
                {
                    using (var br = new BinaryReader(s))
                    {
                        // The loop ends when fewer bytes are left than a block id and size
                        // need.
                        while (s.Length - s.Position >= 4)  // not end of stream: 
                        {
                            UInt16 headerID = br.ReadUInt16();
                            UInt16 datasize = br.ReadUInt16();
                            if (headerID == 1) // ZIP64 extra filed
                            {
                                // 28 bytes is three 8-byte values plus the 4-byte disk number, the
                                // largest this block can hold.
                                if (datasize > 28) // maximum of 3 UInt64 and 1 UInt32
                                    throw new ZipFileException(Localizer.GetString("Inconsistent datasize for ZIP64 extra field."),FileName);
                                // The ZIP64 extra field only carries the values whose 32-bit
                                // header slot held the 0xFFFFFFFF marker, in the fixed order
                                // uncompressed, compressed, offset. The fields must therefore
                                // already hold the header values before this runs, and the order
                                // of these three checks must not change.
                                if (UncompressedSize == 0xffffffff)
                                {
                                    CheckEntryFieldSize(datasize);
                                    UncompressedSize = br.ReadInt64();
                                    datasize -= 8;
                                }
                                if (CompressedSize == 0xffffffff)
                                {
                                    CheckEntryFieldSize(datasize);
                                    CompressedSize = br.ReadInt64();
                                    datasize -= 8;
                                }
                                if (HeaderOffset == 0xffffffff)
                                {
                                    CheckEntryFieldSize(datasize);
                                    HeaderOffset = br.ReadInt64();
                                    datasize -= 8;
                                }
                                // 4 bytes for disk number omitted intentionally
                            }
                            // datasize was reduced by every value consumed above, so this skips
                            // only what is left of the ZIP64 block (such as the disk number) or
                            // the whole of any other block.
                            s.Position += datasize; // skip unknown blocks
                        }
                    }
                }
            }
        }
        
        void CheckEntryFieldSize(int dataSize)
        {
            if (dataSize < 8)
                throw new ZipFileException(Localizer.GetString("Missing data for ZIP64 extra field"), FileName);
        }

        // zip64 extensions, used when size is too big
        // 10.12.1.   Zip64 extended information extra field (0x0001)
        // data size:
        // Size       Uncompressed File Size        8 bytes
        // Size       Compressed File Size   8 bytes
        // Size       Offset to local header record 8 bytes
        // Size of Start of current disk number     4 bytes 
        internal byte[] BuildZip64ExtraField(bool includeCompressedSize, out bool tooBigForZip32, out bool offsetTooBig)
        {
            // The offset is compared against 0xFFFFFFFF itself because that value is reserved as
            // the marker, so a real value equal to it must also go into the extra field.
            offsetTooBig = (HeaderOffset >= 0xffffffff);
            // Any oversize offset also forces both sizes into the extra field, since
            // tooBigForZip32 includes offsetTooBig.
            tooBigForZip32 = offsetTooBig || this.SizeUncompressedLong >= 0xffffffff
                             || SizeCompressedLong >= 0xffffffff;
            if ((tooBigForZip32 | offsetTooBig))
            {
                using (var s = new MemoryStream())
                {
                    using (var wr = new BinaryWriter(s))
                    {
                        //----------------------------------
                        wr.Write((UInt16)0x0001);
                        int size = 0;
                        if (tooBigForZip32)
                            size += 8 + 8;
                        // The local header passes includeCompressedSize as false and so never gets
                        // the offset, which only the central directory record carries. Example:
                        // central header with a large offset gives size 8+8+8 = 24 and a 28-byte
                        // field with its 4-byte id and size prefix.
                        if (offsetTooBig && includeCompressedSize)
                            size += 8;
                        wr.Write((Int16)size);
                        if (tooBigForZip32)
                        {
                            wr.Write(UncompressedSize);
                            wr.Write(CompressedSize);
                        }
                        if (offsetTooBig && includeCompressedSize)
                        {
                            wr.Write(HeaderOffset);
                        }
                        // disc number omitted intentionally
                        //----------------------------------
                        wr.Flush();
                        return s.ToArray();
                    }
                }
            }
            return null;
        }

        internal bool RequiresZip64()
        {
            // Same thresholds as BuildZip64ExtraField, so this agrees with whether a header will
            // get an extra field.
            if (this.SizeUncompressedLong >= 0xffffffff || this.SizeCompressedLong >= 0xffffffff)
                return true;
            if (this.HeaderOffset >= 0xffffffff)
                return true;
            return false;
        }

        /// <summary>
        /// Counted in the encoding of the owner, not in characters, since headers store byte
        /// lengths; the cast to short limits this to 32767 bytes.
        /// </summary>
        short GetStringLengthInBytes(string s)
        {
            if (!String.IsNullOrEmpty(s))
                return (short)encoding.GetByteCount(s);
            return 0;
        }
        //---------------------------------------------------------
        // Processes "central directory header" from the zip file 
        // returns false if not found
        internal bool ReadCentralHeader(Stream zipFile)
        {
            var br = new BinaryReader(zipFile);
            //-------------------------
            // first, look for the magic at the expected position
            byte[] hdrMagic = br.ReadBytes(CentralHeaderSignature.Length);
            if ((hdrMagic.Length != CentralHeaderSignature.Length) || !C1ZipFile.MemCmp(hdrMagic, CentralHeaderSignature, 0))
            {
                // Returning false, not throwing, lets the caller treat a missing signature as the
                // end of the central directory.
                return false;   // magic not there - we have falied (should not normally happed)
            }
            //-------------------------
            int fileNameLength;
            int extraFieldSize;
            int commentSize;
            ReadCentralHeaderFields(br, out fileNameLength, out extraFieldSize, out commentSize);
            //-------------------------
            byte[] fileName = br.ReadBytes(fileNameLength);
            if (fileName.Length != fileNameLength)
                throw new ZipFileException(Localizer.GetString("Zip file is corrupted (wrong entry name size)."), FileName);
            EntryName = encoding.GetString(fileName, 0, fileName.Length);
            //-------------------------
            if (extraFieldSize > 0)
            {
                byte[] extraField = br.ReadBytes(extraFieldSize);
                ReadExtraFields(extraField);
            }
            //-------------------------
            CommentText = string.Empty;
            if (commentSize > 0)
            {
                fileName = br.ReadBytes(commentSize);
                if (fileName.Length != commentSize)
                    throw new ZipFileException(Localizer.GetString("Zip file is corrupted (wrong entry comment size)."), FileName);
                CommentText = encoding.GetString(fileName, 0, fileName.Length);
            }
            //
            return true;
        }


        internal async Task<bool> ReadCentralHeaderAsync(Stream zipFile) {
            var firstBuff = new byte[CentralHeaderSignature.Length];
            await StreamHelper.ReadAsync(zipFile, firstBuff, 0, firstBuff.Length, default(CancellationToken));
            if ((firstBuff.Length != CentralHeaderSignature.Length) || !C1ZipFile.MemCmp(firstBuff, CentralHeaderSignature, 0))
            {
                return false;   // magic not there - we have falied (should not normally happed)
            }
            //-------------------------
            byte[] buffEx = null;
            int fileNameLength, extraFieldSize, commentSize;
            // A MemoryStream can be read synchronously without blocking, so it is parsed in place.
            // Other streams read the fixed 42 bytes remaining after the signature asynchronously
            // into a buffer first.
            if (zipFile is MemoryStream)
                ReadCentralHeaderFields(new BinaryReader(zipFile), out fileNameLength, out extraFieldSize, out commentSize);
            else
            {
                var buff = new byte[CentralHeaderSize - firstBuff.Length];
                await StreamHelper.ReadAsync(zipFile, buff, 0, buff.Length, default(CancellationToken));
                // if source is not memory stream, we need to make it, so BinaryReader will not need awaitable ReadByte() (which is not supported there) 
                using (var ms = new MemoryStream(buff))
                {
                    using (var br = new BinaryReader(ms))
                    {
                        ReadCentralHeaderFields(br, out fileNameLength, out extraFieldSize, out commentSize);
                    }
                }
            }
            //-------------------------
            buffEx = new byte[fileNameLength];
            await StreamHelper.ReadAsync(zipFile, buffEx, 0, buffEx.Length, default(CancellationToken));
            try
            {
                EntryName = encoding.GetString(buffEx, 0, buffEx.Length);
            }
            catch
            {
                throw new ZipFileException(Localizer.GetString("Zip file is corrupted (wrong entry comment size)."), FileName);
            }
            //-------------------------
            if (extraFieldSize > 0)
            {
                var buffField = new byte[extraFieldSize];
                await StreamHelper.ReadAsync(zipFile, buffField, 0, buffField.Length, default(CancellationToken));
                ReadExtraFields(buffField);
            }
            //-------------------------
            CommentText = string.Empty;
            if (commentSize > 0)
            {
                buffEx = new byte[commentSize];
                await StreamHelper.ReadAsync(zipFile, buffEx, 0, buffEx.Length, default(CancellationToken));
                try
                {
                    CommentText = encoding.GetString(buffEx, 0, buffEx.Length);
                }
                catch
                {
                    throw new ZipFileException(Localizer.GetString("Zip file is corrupted (wrong entry comment size)."), FileName);
                }
            }
            //
            return true;
        }

		
		//---------------------------------------------------------
		// parse Central Directory entry (the signature is already read)
        internal void ReadCentralHeaderFields(BinaryReader br, out int fileNameLength, out int extraFieldSize, out int commentSize)
		{
			br.ReadInt16(); // version made by
			br.ReadInt16(); // version needed to extract
			GeneralPurposeFlags = br.ReadInt16();
			CompressionMethod = br.ReadInt16();
			LastModifiedTime = br.ReadInt16();
			LastModifiedDate = br.ReadInt16();
			Crc32Value = br.ReadInt32();
            CompressedSize = br.ReadUInt32();
            UncompressedSize = br.ReadUInt32();
            fileNameLength = br.ReadInt16();
            extraFieldSize = br.ReadInt16();
            commentSize = br.ReadInt16();
            br.ReadInt16(); // disk number start
            InternalAttributes = br.ReadInt16();
            ExternalAttributes = br.ReadInt32();
            HeaderOffset = br.ReadUInt32();
        }
		//---------------------------------------------------------
		// Writes the central directory entry;
		// returns number of bytes written
        internal uint WriteCentralHeader(Stream inStream)
		{
            bool offsetTooBig, tooBigForZip32;
            byte[] extraField = BuildZip64ExtraField(true, out tooBigForZip32, out offsetTooBig);
            // The returned size must equal the bytes written by WriteCentralHeaderFields: 46 fixed
            // bytes plus the encoded name, the extra field and the encoded comment.
            int centralDirEntrySize = CentralHeaderSize
                                     + GetStringLengthInBytes(FileName) + GetStringLengthInBytes(Comment)
                                     + (extraField != null ? extraField.Length : 0);
            WriteCentralHeaderFields(new BinaryWriter(inStream), tooBigForZip32, offsetTooBig, extraField);
            return (uint)centralDirEntrySize;
        }

        /// <summary>
        /// Asynchronously writes the central directory entry.
        /// </summary>
        /// <param name="inStream">The target stream to write.</param>
        /// <returns>The task that will return the number of bytes written</returns>
        internal async Task<uint> WriteCentralHeaderAsync(Stream inStream)
        {
            var ms = (MemoryStream)null;
            try {
                bool offsetTooBig, tooBigForZip32;
                byte[] extraField = BuildZip64ExtraField(true, out tooBigForZip32, out offsetTooBig);
                int centralDirEntrySize = CentralHeaderSize
                                         + GetStringLengthInBytes(FileName) + GetStringLengthInBytes(Comment)
                                         + (extraField != null ? extraField.Length : 0);
                // Other streams get the header built in memory and then written with one
                // asynchronous call; the buffer is presized to the exact header length.
                if (inStream is MemoryStream)
                {
                    WriteCentralHeaderFields(new BinaryWriter(inStream), tooBigForZip32, offsetTooBig, extraField);
                }
                else
                {
                    // if target is not memory stream, we need to make it, so BinaryWriter will not need awaitable WriteByte() (which is not supported there) 
                    ms = new MemoryStream(centralDirEntrySize);
                    using (var wr = new BinaryWriter(ms))
                    {
                        WriteCentralHeaderFields(wr, tooBigForZip32, offsetTooBig, extraField);
                        byte[] buff = ms.ToArray();
                        await inStream.WriteAsync(buff, 0, buff.Length);
                    }
                    // Cleared because the using block has already disposed the writer and its
                    // stream, so the finally does not dispose it a second time.
                    ms = null;
                }
                return (uint)centralDirEntrySize;
            }
            finally { ms?.Dispose();  }

        }

        internal void WriteCentralHeaderFields(BinaryWriter output, bool zip64TooBigForZip32, bool zip64OffsetTooBig, byte[] extraField)
        {
            output.Write(CentralHeaderSignature);
            // Version made by is always written as the ZIP64 version; version needed is raised
            // only when an extra field is present.
            output.Write(Zip64Version);
            output.Write(extraField != null ? Zip64Version : VersionToExtract);
            output.Write(GeneralPurposeFlags);
            output.Write(CompressionMethod);
            output.Write(LastModifiedTime);
            output.Write(LastModifiedDate);
            output.Write(Crc32Value);
            // When the marker is used the real size goes in the extra field, which readers find
            // through the 0xFFFFFFFF value.
            output.Write(GetLengthOrMarker(CompressedSize, zip64TooBigForZip32));
            output.Write(GetLengthOrMarker(UncompressedSize, zip64TooBigForZip32));
            output.Write(GetStringLengthInBytes(FileName));
            output.Write((Int16)(extraField != null ? extraField.Length : 0));
            output.Write(GetStringLengthInBytes(Comment));
            // Disk number start is always zero; multi-disk archives are not written.
            output.Write((Int16)0);
            output.Write(InternalAttributes);
            output.Write(ExternalAttributes);
            output.Write(GetLengthOrMarker(HeaderOffset, zip64OffsetTooBig));
            //-------------------------------------
            if (!String.IsNullOrEmpty(FileName)){
                output.Write(encoding.GetBytes(FileName));
            }
            if (extraField != null)
                output.Write(extraField);
            //
            if (!String.IsNullOrEmpty(Comment))
                output.Write(encoding.GetBytes(Comment));
        }

        static uint GetLengthOrMarker(long length, bool useMarker)
		{
            // 0xFFFFFFFF tells readers to look for the real value in the ZIP64 extra field.
            if (useMarker)
                return UInt32.MaxValue;     // use the marker instead of real value
            else
                return (uint)length;
		}

		//---------------------------------------------------------
		// reads the local file header of the entry
        internal bool ReadLocalHeader(Stream zipFile)
		{
            // HeaderOffset is taken relative to cenAnchor on the owner, not to the start of the
            // stream.
            zipFile.Position = Owner.cenAnchor + this.HeaderOffset;
			BinaryReader br = new BinaryReader(zipFile);
			//-------------------------
			// first, look for the magic at the expected position
			byte[] hdrMagic = br.ReadBytes(LocalHeaderSignature.Length);
            if ((hdrMagic.Length != LocalHeaderSignature.Length) || !C1ZipFile.MemCmp(hdrMagic, LocalHeaderSignature, 0))
			{
				return false;   // magic not there - we have falied (should not normally happed)
			}
			//-------------------------
			int fileNameLength;
			int extraFieldSize;
			//
			ReadLocalHeaderFields(br, out fileNameLength, out extraFieldSize);
			//-------------------------
			br.ReadBytes(fileNameLength);
			//-------------------------
			if (extraFieldSize > 0)
			{
				byte[] extraField = br.ReadBytes(extraFieldSize);
				ReadExtraFields(extraField);
			}
			return true;
		}

        internal async Task<bool> ReadLocalHeaderAsync(Stream zipFile) {
            zipFile.Position = Owner.cenAnchor + this.HeaderOffset;
            var firstBuff = new byte[LocalHeaderSignature.Length];
            await StreamHelper.ReadAsync(zipFile, firstBuff, 0, firstBuff.Length, default(CancellationToken));
            if ((firstBuff.Length != LocalHeaderSignature.Length) || !C1ZipFile.MemCmp(firstBuff, LocalHeaderSignature, 0))
            {
                return false;   // magic not there - we have falied (should not normally happed)
            }
            //-------------------------
            int fileNameLength, extraFieldSize;
            if (zipFile is MemoryStream)
                ReadLocalHeaderFields(new BinaryReader(zipFile), out fileNameLength, out extraFieldSize);
            else
            {
                var buff = new byte[LocalHeaderSize - firstBuff.Length];
                await StreamHelper.ReadAsync(zipFile, buff, 0, buff.Length, default(CancellationToken));
                // if source is not memory stream, we need to make it, so BinaryReader will not need awaitable ReadByte() (which is not supported there) 
                using (var ms = new MemoryStream(buff))
                {
                    using (var br = new BinaryReader(ms))
                    {
                        ReadLocalHeaderFields(br, out fileNameLength, out extraFieldSize);
                    }
                }
            }
            zipFile.Position += fileNameLength;
            //-------------------------
            if (extraFieldSize > 0)
            {
                var buff = new byte[extraFieldSize];
                await StreamHelper.ReadAsync(zipFile, buff, 0, buff.Length, default(CancellationToken));
                ReadExtraFields(buff);
            }
            return true;
        }

        // writes the local file header,
        // returns number of bytes written
        internal int WriteLocalHeader(Stream outStream)
        {
            bool offsetTooBig;
            bool tooBigForZip32;
            byte[] extraField = BuildZip64ExtraField(false, out tooBigForZip32, out offsetTooBig);
            int localHeaderSize = LocalHeaderSize + GetStringLengthInBytes(this.FileName) 
                + (extraField != null ? extraField.Length : 0);
            WriteLocalHeaderFields(new BinaryWriter(outStream), tooBigForZip32, offsetTooBig, extraField);
            return localHeaderSize;
        }

        /// <summary>
        /// Asynchronously writes the local header of the zip entry.
        /// </summary>
        /// <param name="outStream">The target stream.</param>
        /// <returns>The number of bytes written</returns>
        internal async Task<int> WriteLocalHeaderAsync(Stream outStream)
        {
            var ms = (MemoryStream)null;
            try {
                bool offsetTooBig;
                bool tooBigForZip32;
                byte[] extraField = BuildZip64ExtraField(false, out tooBigForZip32, out offsetTooBig);
                int localHeaderSize = LocalHeaderSize + GetStringLengthInBytes(FileName)
                    + (extraField != null ? extraField.Length : 0);
                if (outStream is MemoryStream)
                {
                    WriteLocalHeaderFields(new BinaryWriter(outStream), tooBigForZip32, offsetTooBig, extraField);
                }
                else
                {
                    // if target is not memory stream, we need to make it, so BinaryWriter will not need awaitable WriteByte() (which is not supported there) 
                    ms = new MemoryStream(localHeaderSize);
                    using (var wr = new BinaryWriter(ms))
                    {
                        WriteLocalHeaderFields(wr, tooBigForZip32, offsetTooBig, extraField);
                        byte[] buff = ms.ToArray();
                        await outStream.WriteAsync(buff, 0, buff.Length);
                    }
                    ms = null;
                }
                return localHeaderSize;
            }
            finally { ms?.Dispose(); }
        }
        //
        internal void WriteLocalHeaderFields(BinaryWriter output, bool zip64TooBigForZip32, bool zip64OffsetTooBig, byte[] extraField)
        {
            //-------------------------
            output.Write(LocalHeaderSignature);
            output.Write(extraField != null ? Zip64Version : VersionToExtract);
            output.Write(GeneralPurposeFlags);
            output.Write(CompressionMethod);
            output.Write(LastModifiedTime);
            output.Write(LastModifiedDate);
            output.Write(Crc32Value);
            output.Write(GetLengthOrMarker(CompressedSize, zip64TooBigForZip32));
            output.Write(GetLengthOrMarker(UncompressedSize, zip64TooBigForZip32));
            output.Write(GetStringLengthInBytes(FileName));
            output.Write((Int16)(extraField != null ? extraField.Length : 0));
            //-------------------------
            if (!String.IsNullOrEmpty(FileName)) {
                output.Write(encoding.GetBytes(FileName));
            }
            //
            if (extraField != null) {
                output.Write(extraField);
            }
        }

        // parse Local Directory Header entry (the signature is already read)
        internal void ReadLocalHeaderFields(BinaryReader br, out int fileNameLength, out int extraFieldSize)
        {
            br.ReadInt16(); // version needed to extract
            GeneralPurposeFlags		= br.ReadInt16();
            CompressionMethod		= br.ReadInt16();
            LastModifiedTime		= br.ReadInt16();
            LastModifiedDate		= br.ReadInt16();
            var crc					= br.ReadInt32();
            var compressedSize		= br.ReadUInt32();
            var uncompressedSize	= br.ReadUInt32();
            fileNameLength			= br.ReadInt16();
            extraFieldSize			= br.ReadInt16();
            //-------------------------
            // EXTENDED COMPRESSION INFO
            if (!UsesDataDescriptor)
            {
                if (crc != 0) Crc32Value = crc;
                if (compressedSize != 0xffffffff) this.CompressedSize = compressedSize;
                if (uncompressedSize != 0xffffffff) this.UncompressedSize = uncompressedSize;
            }
        }

        internal void InitializeFromFile(string zipFileName, string entryName, DateTime modifDate)
		{
            //-------------------------
            entryName=EntryNameToZipEntryName(entryName);
            this.EntryName = entryName;
			this.CommentText = String.Empty;
			// Method 8 is deflate; the flags set next depend on the compression level of the
			// owner.
			this.CompressionMethod = 8; // deflate
			this.ApplyCompressionSetting();
			SetDateTime(modifDate);
			//-----------------------------------
			this.ExternalAttributes = (int)FileAttributes.Archive;
			if (zipFileName != null)
			{
				if (File.Exists(zipFileName) || Directory.Exists(zipFileName))
				{
					FileInfo fi = new FileInfo(zipFileName);
					this.ExternalAttributes = (int)(fi.Attributes);
				}
			}
		}

		void ApplyCompressionSetting()
		{
			// sets the general purpose flags according to
			// the compression level, the password and the encoding

            this.GeneralPurposeFlags = 0;
            CompressionLevelEnum compression = this.Owner.CompressionLevel;
            switch (compression)
            {
                case CompressionLevelEnum.BestSpeed:
                    // Bits 1-2 record the deflate option: 01 maximum, 10 fast, 11 super fast (used
                    // here for NoCompression); Normal leaves them at 00.
                    this.GeneralPurposeFlags |= (2 << 1);
                    break;
                case CompressionLevelEnum.NoCompression:
                    this.GeneralPurposeFlags |= (3 << 1);
                    break;
                case CompressionLevelEnum.BestCompression:
                    this.GeneralPurposeFlags |= (1 << 1);
                    break;
            }

			// 9 sets bit 0 (encrypted) and bit 3 (sizes and CRC in a data descriptor after the
			// data).
			if (this.Owner.Password.Length > 0)
				this.GeneralPurposeFlags |= 9;
            // Bit 11 tells readers that name and comment are UTF-8; it must match the encoding
            // actually used by GetStringLengthInBytes and the writers.
            if (encoding == Encoding.UTF8)
                this.GeneralPurposeFlags |= 0x800;// use UTF-8 string in zip archive. Description from http://www.winzip.com/wz54.htm: 
                                                // Language Encoding Flag (EFS).  If bit 11 of the general purpose bit flag is set,
                                                // the filename and comment fields for this file
                                                // MUST be encoded using UTF-8. (see APPENDIX D)

		}

		// Change the file date/time
		void SetDateTime(DateTime dd) 
		{
			// DOS dates count years from 1980 in 7 bits, so earlier years are clamped to 1980.
			// Seconds are stored halved (0-29), so odd seconds round down: 14:37:09 on 2021-03-05
			// gives time (9/2)+(37<<5)+(14<<11) = 4+1184+28672 = 29860 and date 5+(3<<5)+(41<<9) =
			// 5+96+20992 = 21093.
			int year = Math.Max(1980,dd.Year);
			this.LastModifiedDate = (Int16)(dd.Day + (dd.Month << 5) + ((year- 1980) << 9));
			this.LastModifiedTime = (Int16)((dd.Second / 2) + (dd.Minute << 5) + (dd.Hour << 11));
		}

        // replaces the path separator '\\' with '/'. 
        // The net zip format and other zip readers require forward slash
        static string EntryNameToZipEntryName(string entryName)
        {
            // Both separators of the platform are turned into '/', the form zip names use.
            entryName = entryName.Replace(System.IO.Path.DirectorySeparatorChar, '/');
            return entryName.Replace(System.IO.Path.AltDirectorySeparatorChar, '/');
        }


        internal bool UsesDataDescriptor
        {
            get { return (GeneralPurposeFlags & 0x0008) != 0; }
        }

        // Encoding of the names and comments, taken from the owner
        Encoding encoding
        {
			get { return Owner.encoding; }
        }

        //---------------------------------------------------------
		// Conversion: DOS DateTime (Int16+Int16; 1 stands for low part) <-> DateTime
		static DateTime DosDateTimeToDateTime(Int32 dosTime, Int32 dosDate)
		{
			UInt16 dTime = (UInt16)dosTime;
			UInt16 dDate = (UInt16)dosDate;
			// Inverse of SetDateTime: seconds are doubled back, so the result always has an even
			// second. Casting to UInt16 first keeps the shifts from smearing the sign bit of the
			// Int16 fields into the hour and year.
			int sec			= (dTime & 0x1F) << 1;
			int min			= (dTime >> 5) & 0x3F;
			int hour		= (dTime >> 11) & 0x1F;
			int day			= (dDate & 0x1F);
			int month		= (dDate >> 5) & 0x0F;
			int year		= ((dDate >> 9)  & 0x7F) + 1980;
			DateTime ret = DateTime.MinValue;
			// A zero month or day means no date was stored; DateTime.MinValue is returned instead,
			// and out-of-range fields that still pass this test are swallowed by the catch below
			// with the same result.
			if ( month > 0 && day > 0 ) // valid dat
			{
				try
				{
					ret = new DateTime(year, month, day, hour, min, sec);
				}
				catch{}// NOTE: If we get some rubbish in HEX, we will get invalid date
			}
			return ret;
		}
    }
}
