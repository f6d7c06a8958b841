/*
 * Holds the metadata of one zip entry: name, flags, method, DOS time stamp, CRC, sizes,
 * attributes, offset and comment. It also forwards stream, extraction, password and removal
 * requests to its owning C1ZipFile. ReadCentralHeader fills the fields from a central directory
 * record. ReadLocalHeader then seeks to the entry's local header and may override the CRC and
 * sizes. ParseExtraField replaces 32-bit values saturated at 0xFFFFFFFF with 64-bit ones from a
 * ZIP64 block. When writing, GetExtraFieldInfo decides whether such a block is needed, and the
 * header writers emit saturated 32-bit fields plus the block.
 */
namespace C1.C1Zip
{
    using System;
    using System.IO;
    using System.Text;
    using C1.C1Zip.ZLib;

	// ZipEntry is a read-only object, which represents a single entry in .zip file
	// also it's a factory for streams to read/write zip-format data.
	
	internal class C1ZipEntry
	{
		/// <summary>
		/// Fixed byte lengths of the central and local headers before their variable name, extra
		/// and comment parts. The header writers add these to the variable lengths to report how
		/// many bytes they wrote.
		/// </summary>
		internal const int HEADERSIZE = 46;
		internal const int LOCALHEADERSIZE = 30;

		/// <summary>
		/// Block id looked for by ParseExtraField and emitted by GetExtraFieldInfo.
		/// </summary>
		internal const ushort HDR_ZIP64 = 0x0001;

		internal const ushort ZIPVERSION = 20;
		/// <summary>
		/// Written in place of ZIPVERSION whenever an extra field is produced.
		/// </summary>
		internal const ushort ZIPVERSION64 = 45;

		internal C1ZipFile _owner;

		/// <summary>
		/// Bit 0 marks encryption (IsEncrypted) and bit 3 marks a trailing data descriptor
		/// (HasDataDescriptor).
		/// </summary>
		internal short	_flags;
		internal short	_modTime;
		internal short	_modDate;
		internal int	_crc32;
		internal short	_method;
		/// <summary>
		/// Sizes and offset are longs so that 64-bit values from a ZIP64 block fit. Values read
		/// from 32-bit header fields are widened as unsigned.
		/// </summary>
		internal long	_szOriginal;
		internal long	_szComp;
		internal short	_attInternal;
		internal int	_attExternal;
		/// <summary>
		/// Position of the local header relative to the zip data. ReadLocalHeader adds the owner's
		/// _bytesBeforeZip to it.
		/// </summary>
		internal long	_offset;
		internal string	_fileName;
		internal string	_comment;

        internal static byte[] CENTRAL_SIGN = new byte[] { 0x50, 0x4B, 0x01, 0x02 };
        internal static byte[] LOCAL_SIGN = new byte[] { 0x50, 0x4B, 0x03, 0x04 };

		#region Properties and methods

		internal C1ZipEntry(C1ZipFile owner)
		{
			_owner = owner;
		}

		public string FileName
		{
			get	{ return _fileName; }
		}

		/// <summary>
		/// Throws instead of truncating when the size exceeds Int32.MaxValue.
		/// </summary>
		public int SizeUncompressed
		{
			get	
			{
				if (_szOriginal > Int32.MaxValue)
				{
					throw new ZipFileException(StringTables.GetString("Size is too large to be represented as an Int32, use SizeUncompressedLong instead."), FileName);
				}
				return (int)_szOriginal; 
			}
		}

		public int SizeCompressed
		{
			get
			{
				if (_szComp > Int32.MaxValue)
				{
					throw new ZipFileException(StringTables.GetString("Size is too large to be represented as an Int32, use SizeCompressedLong instead."), FileName);
				}
				return (int)_szComp; 
			}
		}

		public long SizeUncompressedLong
		{
			get	{ return _szOriginal; }
		}

		public long SizeCompressedLong
		{
			get	{ return _szComp; }
		}

		public int CRC32
		{
			get { return _crc32; }
		}

		public DateTime Date
		{
            get { return ToDateTime(_modDate, _modTime); }
		}

		public string Comment
		{
			get { return _comment; }
			// The setter goes through the owner by file name rather than assigning _comment here.
			set { _owner.SetEntryComment(this.FileName, value); }
		}

		public System.IO.FileAttributes Attributes
		{
			get { return (System.IO.FileAttributes)_attExternal; }
		}

		public bool IsEncrypted
		{
			get { return ((_flags & 1) != 0); }
		}

		/// <summary>
		/// Example: 1000 bytes compressed to 250 gives 1 - 0.25 = 0.75. A zero or negative original
		/// size yields 0.
		/// </summary>
		public double CompressionRatio
		{
			get
			{
				if (_szOriginal <= 0)
					return 0.0;
				return 1 - ((double)_szComp / (double)_szOriginal);
			}
		}

        /// <summary>
        /// Decompresses the entry through OpenReader in 256 KB chunks, up to _szOriginal bytes,
        /// stopping early if the stream ends. It then compares the computed CRC with the stored
        /// one. The reader is closed in every case, and any exception is rethrown to the caller.
        /// </summary>
        public bool CheckCRC32()
        {
            long actualCrc = 0;
            Stream stream = null;
            try
            {
                stream = OpenReader();
                CRC32 crc = new CRC32();
                long count = _szOriginal;

                byte[] buffer = new byte[64 * 4 * 1024];
                while (count > 0)
                {
                    int n = (int)Math.Min(buffer.Length, count);
                    int bytesRead = stream.Read(buffer, 0, n);
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    count -= bytesRead;
                    actualCrc = crc.checkSum(actualCrc, buffer, 0, bytesRead);
                }
            }
            catch
            {
                // crc is computed on fly while file is decompressed -
                // so make sure it will never be the same in case of file is actually corrupted
                actualCrc = _crc32 + 1;
                throw;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            // The cast keeps the low 32 bits so they can be compared with the signed stored CRC.
            return ((int)actualCrc == _crc32);
        }

		public bool CheckPassword()
		{
			return _owner.CheckPassword(this);
		}

		public Stream OpenReader()
		{
			return _owner.OpenReader(this);
		}

		public void Extract(string destFileName)
		{
			_owner.Extract(this, destFileName);
		}

		/// <summary>
		/// Removes an entry from the zip file.
		/// </summary>
		public void Remove()
		{
			_owner.Remove(this);
		}

		/// <summary>
		/// Walks the blocks of id, size and data. In a ZIP64 block it reads a 64-bit value only for
		/// each field still equal to 0xFFFFFFFF, in the order original size, compressed size,
		/// offset. It therefore has to run after those 32-bit fields are set. Example: with both
		/// sizes saturated and a block size of 16, two longs are read, and the remaining size 0
		/// means nothing more is skipped.
		/// </summary>
		void ParseExtraField(byte[] extra)
		{// parse the extra field, find ZIP64 structure, return data sizes
			// Four bytes or fewer can hold at most a block id and size with no data, so such
			// arrays are ignored.
			if (extra == null || extra.Length <= 4)
				return;

			using (MemoryStream ms = new MemoryStream(extra))
			using (BinaryReader r = new BinaryReader(ms))
			{
				while (ms.Length - ms.Position >= 4)	// many headers may be present
				{
					ushort headerId = r.ReadUInt16();	// ReadUInt16()
					ushort dataSize = r.ReadUInt16();
					if (headerId == HDR_ZIP64)			// found zipconst.DATA_SIZE64
					{
						// A size above 28 bytes is rejected as inconsistent.
						if (dataSize > 7 * 4)
							throw new ZipFileException(StringTables.GetString("Inconsistent datasize for ZIP64 extra field."), FileName);
						if (_szOriginal == 0xFFFFFFFF)
						{
							CheckDataSize(dataSize);
							_szOriginal = r.ReadInt64();
							dataSize -= 8;
						}
						if (_szComp == 0xFFFFFFFF)
						{
							CheckDataSize(dataSize);
							_szComp = r.ReadInt64();
							dataSize -= 8;
						}
						if (_offset == 0xFFFFFFFF)
						{
							CheckDataSize(dataSize);
							_offset = r.ReadInt64();
							dataSize -= 8;
						}
					}
					// Skips any unread data in the block, which for a non-ZIP64 block is all of
					// it.
					ms.Position += dataSize;
				}
			}	// disposing binary reader, memory stream & extra array
		}

		/// <summary>
		/// Each 64-bit value needs at least 8 bytes left in the block.
		/// </summary>
		private void CheckDataSize(int dataSize)
		{
			if (dataSize < 8)
				throw new ZipFileException(StringTables.GetString("Missing data for ZIP64 extra field"), FileName);
		}
        	    
        /// <summary>
        /// Gets the Zip64 Extra Field Information 
        /// </summary>
        /// <param name="central">central direcotory header</param>
        /// <param name="size64">is 32stream no longer valid</param>
        /// <param name="offset64">is 32offset no longer valid</param>
        /// <returns>the extra data as byte array which contains the information of ZIP64 extra field</returns>
        internal byte[] GetExtraFieldInfo(bool central, out bool size64, out bool offset64)
        {
            // Values equal to uint.MaxValue also count as 64-bit, because that value is the
            // saturation marker. A 64-bit offset forces size64, so both sizes are always written
            // too. The offset is added only for the central header. Example: for a large offset,
            // the central block data is 24 bytes and the local block data is 16 bytes.
            offset64 = (_offset >= uint.MaxValue);
            size64 = offset64 ||
                     (SizeUncompressedLong >= uint.MaxValue) ||
                     (SizeCompressedLong >= uint.MaxValue);

            if (size64 || offset64)
            {
                using (MemoryStream ms = new MemoryStream())
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    writer.Write((ushort)HDR_ZIP64);

                    int dataSize = 0;
                    if (size64) 
                    {
                        dataSize += 2*8;
                    }
                    if (offset64 && central)
                    {
                        dataSize += 8;
                    }

                    writer.Write((short)dataSize);

                    if (size64)
                    {
                        writer.Write(_szOriginal);
                        writer.Write(_szComp);
                    }

                    if (offset64 && central)
                    {
                        writer.Write(_offset);
                    }

                    writer.Flush();

                    return ms.ToArray();
                }
            }
            else
            {
                return null;
            }
        }
		
		/// <summary>
		/// Gets if the entry need the ZIP64 format extension
		/// </summary>
		/// <returns>true means need</returns>
		internal bool IsZip64()
		{ 
			// Uses the same thresholds as GetExtraFieldInfo.
			if ((SizeUncompressedLong >= uint.MaxValue) ||
				(SizeCompressedLong   >= uint.MaxValue))
			{
				return true;
			}
			
            if (_offset >= uint.MaxValue)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the byte count in the owner's encoding, not the character count, or 0 for null
		/// or empty text.
		/// </summary>
		short WriteNameLenA(string s)
		{
            if (!string.IsNullOrEmpty(s))
                return (short)Encoding.GetByteCount(s);
            
            return 0;
		}

		/// <summary>
		/// Returns false when the next four bytes are not a central header signature, which lets a
		/// caller stop scanning. It throws if the name or comment is shorter than its declared
		/// length. The reader is not disposed, so the stream remains usable afterwards.
		/// </summary>
		internal bool ReadCentralHeader(Stream fs)
		{
          
            BinaryReader reader = new BinaryReader(fs);

            byte[] sign = reader.ReadBytes(CENTRAL_SIGN.Length);
            if (sign.Length != CENTRAL_SIGN.Length || !C1ZipFile.Match(sign, CENTRAL_SIGN, 0))
                return false;

            reader.ReadInt16();	// ver copied
            reader.ReadInt16();	// ver needed
            _flags = reader.ReadInt16();
            _method = reader.ReadInt16();
            _modTime = reader.ReadInt16();
            _modDate = reader.ReadInt16();
            _crc32 = reader.ReadInt32();
            // Sizes and offset are read as unsigned. Any 0xFFFFFFFF value stays in place until
            // ParseExtraField replaces it.
            _szComp = (long)reader.ReadUInt32();
            _szOriginal = (long)reader.ReadUInt32();
            short nameLen = reader.ReadInt16();
            short extraLen = reader.ReadInt16();
            short commLen = reader.ReadInt16();
            reader.ReadInt16();	// disk
            _attInternal = reader.ReadInt16();
            _attExternal = reader.ReadInt32();
            _offset = (long)reader.ReadUInt32();

            byte[] buf = reader.ReadBytes((int)nameLen);
            if (buf.Length != nameLen)
                throw new ZipFileException(StringTables.GetString("Zip file is corrupted (wrong entry name size)."), FileName);
            _fileName = Encoding.GetString(buf, 0, buf.Length);

			// The extra field is parsed only after the sizes and offset are read, so saturated
			// values can be replaced.
			if (extraLen > 0)
			{
                byte[] extra = reader.ReadBytes((int)extraLen);
                ParseExtraField(extra);
			}

			_comment = String.Empty;
			if (commLen > 0)
			{
                buf = reader.ReadBytes((int)commLen);
                if (buf.Length != commLen)
                    throw new ZipFileException(StringTables.GetString("Zip file is corrupted (wrong entry comment size)."), FileName);
                _comment = Encoding.GetString(buf, 0, buf.Length);
			}
            
            return true;
		}

		/// <summary>
		/// Returns the number of bytes written: HEADERSIZE plus the encoded name, comment and extra
		/// lengths.
		/// </summary>
		internal uint WriteCentralHeader(Stream fs)
		{
            long prevPos = fs.Position;

            bool size64;
            bool offset64;
            byte[] extra = GetExtraFieldInfo(true, out size64, out offset64);
            
            BinaryWriter writer = new BinaryWriter(fs);

            writer.Write(CENTRAL_SIGN);
            // increase version number if need ZIP64 or encryption
            writer.Write(ZIPVERSION64);
            writer.Write(extra == null ? ZIPVERSION : ZIPVERSION64);
            writer.Write(_flags);
            writer.Write(_method);
            writer.Write(_modTime);
            writer.Write(_modDate);
            writer.Write(_crc32);
            // When size64 is set, the 32-bit field gets 0xFFFFFFFF and the real value goes into
            // the extra block.
            writer.Write(toUint32(_szComp, size64));
            writer.Write(toUint32(_szOriginal, size64));
            writer.Write(WriteNameLenA(FileName));
            writer.Write(extra == null ? (short)0 : (short)extra.Length);
            writer.Write(WriteNameLenA(Comment));
            writer.Write((short)0);			// disk number where file begins
            writer.Write(_attInternal);
            writer.Write(_attExternal);
            writer.Write(toUint32(_offset, offset64));
            
            if (!String.IsNullOrEmpty(FileName))
                writer.Write(Encoding.GetBytes(FileName));
            if (extra != null)
                writer.Write(extra);
            if (!String.IsNullOrEmpty(Comment))
                writer.Write(Encoding.GetBytes(Comment));

			int res = HEADERSIZE + WriteNameLenA(FileName) + WriteNameLenA(Comment);
			if (extra != null)
				res += extra.Length;

			return (uint)(res);
		}

		/// <summary>
		/// Seeks to the local header itself. Returns false if the signature is wrong.
		/// </summary>
		internal bool ReadLocalHeader(Stream fs)
		{
            fs.Position = _owner._bytesBeforeZip + _offset; // skip to local header
            BinaryReader reader = new BinaryReader(fs);

            byte[] sign = reader.ReadBytes(LOCAL_SIGN.Length);
            if (sign.Length != LOCAL_SIGN.Length || !C1ZipFile.Match(sign, LOCAL_SIGN, 0))
                return false;

            reader.ReadInt16();	// version
            _flags = reader.ReadInt16();
            _method = reader.ReadInt16();
            _modTime = reader.ReadInt16();
            _modDate = reader.ReadInt16();
            int crc32 = reader.ReadInt32();
            uint cmp = reader.ReadUInt32();
            uint src = reader.ReadUInt32();
            short nameLen = reader.ReadInt16();
            short extraLen = reader.ReadInt16();

            // With a data descriptor, the local CRC and sizes are not used and the central values
            // are kept. Otherwise a zero CRC or saturated size still leaves the central value
            // unchanged.
            if (!HasDataDescriptor)
            {
                if (crc32 != 0)
                {
                    _crc32 = crc32;
                }

                if (cmp != 0xFFFFFFFF)
                {
                    _szComp = cmp;
                }

                if (src != 0xFFFFFFFF)
                { 
                    _szOriginal = src;
                }
            }

			// read bytes to move stream pointer, don't actually need them
            reader.ReadBytes((int)nameLen);
            if (extraLen > 0)
			{
                byte[] extra = reader.ReadBytes((int)extraLen);
                ParseExtraField(extra);
			}

            return true;
		}

		/// <summary>
		/// Returns the header length as LOCALHEADERSIZE plus the encoded name and extra lengths.
		/// The extra block never carries the offset here.
		/// </summary>
		internal int WriteLocalHeader(Stream fs)
		{
            bool size64;
            bool offset64;
            byte[] extra = GetExtraFieldInfo(false, out size64, out offset64);

            BinaryWriter writer = new BinaryWriter(fs);
            writer.Write(LOCAL_SIGN);
            // increase version number if need ZIP64 or encryption
			writer.Write(extra == null ? ZIPVERSION : ZIPVERSION64);
            writer.Write(_flags);
            writer.Write(_method);
            writer.Write(_modTime);
            writer.Write(_modDate);
            writer.Write(_crc32);
            writer.Write(toUint32(_szComp, size64));
            writer.Write(toUint32(_szOriginal, size64));
            writer.Write(WriteNameLenA(FileName));
            writer.Write(extra == null ? (short)0 : (short)extra.Length);
            
            if (!String.IsNullOrEmpty(FileName))
                writer.Write(Encoding.GetBytes(FileName));
            if (extra != null)
                writer.Write(extra);

			int res = LOCALHEADERSIZE + WriteNameLenA(FileName);
			if (extra != null)
				res += extra.Length;

			return res;
		}

		static uint toUint32(long val, bool use64)
		{
			// With use64 set, the saturation marker is written instead of casting a value that may
			// not fit in 32 bits.
			return (use64 ? 0xFFFFffff : (uint)val);
		}

		#endregion

		#region Internal fun

		/// <summary>
		/// Uses method 8 (deflated) and takes the flags from the owner. Attributes default to 32
		/// (FileAttributes.Archive) and are replaced by the real attributes when fileName exists on
		/// disk as a file or directory.
		/// </summary>
		internal void SetNameAndFlags(string fileName, string entryName, DateTime dateTime)
		{
			_fileName	= CorrectSlash(entryName);
			_comment	= String.Empty;

			_method = 8;	// deflated

			FlagsFromOwner();
			SetModTimeDate(dateTime);

			_attExternal = 32;
			if (fileName != null)
				if (File.Exists(fileName) || Directory.Exists(fileName))
				{
					FileInfo fi = new FileInfo(fileName);
					_attExternal = (int)fi.Attributes;
				}
		}

		internal bool HasDataDescriptor
		{
            // See APPNOTE.TXT section 4.3.4 for details.
            get { return ((_flags & (1 << 3)) != 0); }
		}

		#endregion
		
		private Encoding Encoding
		{
			get { return _owner.Encoding; }
		}

		private static DateTime ToDateTime(int modDate, int modTime)
		{
			// In the time word, bits 0-4 hold seconds divided by 2, bits 5-10 minutes and bits
			// 11-15 hours. Example: 29642 decodes to 14:30:20. In the date word, bits 0-4 hold the
			// day, 5-8 the month and 9-15 the years after 1980. A zero month or day, or a
			// combination DateTime rejects, yields DateTime.MinValue.
			ushort us = unchecked((ushort)modTime);
			ushort ud = unchecked((ushort)modDate);

			int sec	    =  (us & 0x1F) << 1;
			int min	    =  (us>>5) & 0x3F;
			int hour    =  (us>>11) & 0x1F;

			int day		=   ud & 0x1F;
			int month	=  (ud>>5) & 0xF;
			int year    = ((ud>>9) & 0x7F) + 1980;

			DateTime res = DateTime.MinValue;

			if (month > 0 && day > 0)
				try
				{
					res = new DateTime(year, month, day, hour, min, sec);
				}
                catch { }

			return res;
		}

		/// <summary>
		/// Years before 1980 clamp to 0. Seconds are halved, so odd seconds round down to the even
		/// value below.
		/// </summary>
		private void SetModTimeDate(DateTime dateTime)
		{ 
			int year	 =  Math.Max (dateTime.Year-1980, 0);

			_modDate =(short)(dateTime.Day | (dateTime.Month<<5) | (year<<9));
			_modTime =(short)((dateTime.Second>>1) | (dateTime.Minute<<5) | (dateTime.Hour<<11));
		}

		/// <summary>
		/// Bits 1 and 2 encode the compression level, and a normal level sets neither. A non-empty
		/// password sets bits 0 and 3. 0x800 is set only when the owner encodes names in UTF-8.
		/// </summary>
		private void FlagsFromOwner()
		{
			_flags = 0;
			switch (_owner.CompressionLevel)
			{
				case CompressionLevelEnum.BestSpeed:
					_flags |=  4;			// see zip spec
					break;
				
				case CompressionLevelEnum.NoCompression:
					_flags |= 2 + 4;
					break;
				
				case CompressionLevelEnum.BestCompression:
					_flags |= 2;
					break;
			}

			if (_owner.Password.Length > 0)
				_flags |= 1 | 8;		// see zip spec version 2.0

			if (Encoding == System.Text.Encoding.UTF8)
				_flags |= 0x800;	// rfc2279
		}

		/// <summary>
		/// Both platform separator characters become '/', so entry names use forward slashes
		/// whatever the platform.
		/// </summary>
		internal static string CorrectSlash(string name)
		{
			name = name.Replace(Path.DirectorySeparatorChar, '/');
			return name.Replace(Path.AltDirectorySeparatorChar, '/');
		}
	}
}
