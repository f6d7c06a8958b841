/*
 * Exposes the tables of a TrueType font held in a byte array, so that the shared subset logic in
 * FontSubSet can read them by tag. The factory checks the array length and constructs the object.
 * Its Init first parses the table directory into a map from tag to entry, then probes for a byte
 * offset at which the cmap table parses. Base initialization runs after that, and the font key is
 * built last. GetFontTableStream serves each table as a read-only view over the same array,
 * shifted by the probed offset; if no offset works, the directory is dropped and every lookup
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    /// <summary>
    /// Font subset built from raw TrueType font data.
    /// </summary>
    internal class RawFontSubSet : FontSubSet
    {
        #region ** Fields
        /// <summary>
        /// Directory of tables in TrueType font.
        /// </summary>
        private Dictionary<string, int[]> _directory;
        /// <summary>
        /// Whole font file. Table streams are views into this array rather than copies, so changes
        /// to it would show through them.
        /// </summary>
        private byte[] _data;
        private int _offset;
        #endregion

        #region ** Constructors
        /// <summary>
        /// This constructor cannot be accessed from the outside because we are using Factory Pattern.
        /// </summary>
        /// <param name="data">Contains font information. The TTF slice should start from the first byte.</param>
        protected RawFontSubSet(byte[] data)
        {
            _data = data;
            Init();
        }
        #endregion

        #region ** Factory Pattern
        /// <summary>
        /// This function returns a font subset object from raw font data.  Use this when you know that the data is a TrueType font.
        /// </summary>
        public static FontSubSet GetFontSubSet(byte[] data)
        {
            // Arrays shorter than 3072 bytes (twice s_ttcMaxOffset) are rejected along with null,
            // and both cases are reported as ArgumentNullException.
            if (data == null || data.Length < (2 * s_ttcMaxOffset))
            {
                throw new ArgumentNullException("data");
            }
            return new RawFontSubSet(data);
        }
        #endregion

        protected override void Init()
        {
            // The directory is filled before base.Init, so any table lookups made through
            // GetFontTableStream during base initialization can succeed.
            ReadDirectory();
            base.Init();
            _fontKey = new FontKey(BaseFont2Name, CoreFontBold, CoreFontItalic);
        }

        /// <summary>
        /// Gets font table stream.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override Stream GetFontTableStream(string name)
        {
            if (_directory != null)
            {
                int[] x;
                if (_directory.TryGetValue(name, out x) == true)
                {
                    // Entries hold checksum, offset and length, and the stored offset has _offset
                    // subtracted to map it into _data. For example, an entry at 512 with _offset 4
                    // maps to index 508.
                    int offset = x[1] - _offset;
                    int strLen = x[2];
                    // The offset must be strictly positive and the table must end within the
                    // array; otherwise null is returned instead of a partial stream.
                    if (offset > 0 && offset + strLen <= DataLength)
                    {
                        // A non-writable view over the shared array, made without copying; the
                        // caller disposes it.
                        Stream stream = new MemoryStream(_data, offset, strLen, false);
                        return stream;
                    }
                }
            }
            return null;
        }

        private int DataLength
        {
            get
            {
                return _data.Length;
            }
        }

        private byte[] BeginData
        {
            get
            {
                return _data;
            }
        }
        

        private static readonly int s_ttcMaxOffset = 1536;
        
        /// <summary>
        /// Reads TrueType directory.  
        /// Assumes BigEndian ordering.
        /// </summary>
        void ReadDirectory()
        {
            using (MemoryStream memStm = new MemoryStream(this.BeginData))
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(memStm))
                {
                    _directory = new Dictionary<string, int[]>();
                    // The first 4 bytes must equal 0x00010000 (65536); any other value throws.
                    int version = br.ReadInt32();
                    if (version != 65536)
                    {
                        throw new Exception("Font is not a TrueType font.");
                    }
                    int numTables = br.ReadUInt16();
                    // Skips the three 16-bit fields that follow numTables.
                    br.BaseStream.Position += 6;

                    for (int i = 0; i < numTables; i++)
                    {
                        // Each 16-byte record is a 4-character tag followed by checksum, offset
                        // and length; a repeated tag makes Dictionary.Add throw.
                        string name = ReadFontString(br, 4);
                        int[] table = new int[]
                            {
                                br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), 
                            };
                        _directory.Add(name, table);
                    }
                }
            }

            // offset might not always be zero due to the Ttc encapsulation
            _offset = 0;
            // Tries offsets 0, 4, 8 and so on up to 1532, at most 384 candidates, and keeps the
            // first at which cmap parses. Read errors at a wrong offset are swallowed.
            while (_offset < s_ttcMaxOffset)
            {
                try
                {
                    if (IsCMap())
                    {
                        break;
                    }
                }
                catch
                {
                }
                _offset += 4;
            }
            if (_offset >= s_ttcMaxOffset)
            {
                // With no usable offset the directory is cleared, so GetFontTableStream returns
                // null for every tag.
                _directory = null;
            }
        }

        /// <summary>
        /// Reads cmap through GetFontTableStream, so the result depends on the current _offset; a
        /// wrong offset gives null or implausible bytes.
        /// </summary>
        bool IsCMap()
        {
            using (Stream cmapStm = GetFontTableStream("cmap"))
            {
                if (cmapStm != null)
                {
                    using (BigEndianBinaryReader cmapReader = new BigEndianBinaryReader(cmapStm))
                    {
                        if (cmapStm.Length >= 9)
                        {
                            int version = cmapReader.ReadUInt16();
                            int noOfTables = cmapReader.ReadUInt16();
                            // The header must have version 0 and between 1 and 9 encoding records.
                            if (version == 0 && noOfTables > 0 && noOfTables <= 9)
                            {
                                int coffset31 = 0;
                                int coffset30 = 0;
                                int coffset10 = 0;
                                for (int i = 0; i < noOfTables; i++)
                                {
                                    int platformId = cmapReader.ReadUInt16();
                                    int platformEncodingId = cmapReader.ReadUInt16();
                                    int offset = cmapReader.ReadInt32();
                                    // Records the subtable offsets for platform/encoding pairs
                                    // 3/0, 3/1 and 1/0. A later duplicate overwrites an earlier
                                    // one, and 0 counts as absent.
                                    if (platformId == 3 && platformEncodingId == 0)
                                    {
                                        coffset30 = offset;
                                    }
                                    else if (platformId == 3 && platformEncodingId == 1)
                                    {
                                        coffset31 = offset;
                                    }
                                    if (platformId == 1 && platformEncodingId == 0)
                                    {
                                        coffset10 = offset;
                                    }
                                }
                                // Pairs are checked in the order 3/1, 3/0, 1/0. Each needs an
                                // offset inside the table and an accepted format: 0, 4 or 6 for
                                // 3/1, only 4 for 3/0, and 0 or 4 for 1/0.
                                if (coffset31 > 0 && coffset31 < cmapStm.Length)
                                {
                                    cmapReader.BaseStream.Position = coffset31;
                                    int format = cmapReader.ReadUInt16();
                                    switch (format)
                                    {
                                        case 0:
                                        case 4:
                                        case 6:
                                            return true;
                                    }
                                }
                                if (coffset30 > 0 && coffset30 < cmapStm.Length)
                                {
                                    cmapReader.BaseStream.Position = coffset30;
                                    int format = cmapReader.ReadUInt16();
                                    if (format == 4)
                                    {
                                        return true;
                                    }
                                }
                                if (coffset10 > 0 && coffset10 < cmapStm.Length)
                                {
                                    cmapReader.BaseStream.Position = coffset10;
                                    int format = cmapReader.ReadUInt16();
                                    if (format == 0 || format == 4)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Widens each byte to one char, so the 4 tag bytes become a 4-character string.
        /// </summary>
        static string ReadFontString(BinaryReader br, int length)
        {
            byte[] ba = new byte[length];
            br.Read(ba, 0, ba.Length);
            char[] ca = new char[ba.Length];
            for (int i = 0; i < ba.Length; i++)
            {
                ca[i] = (char)ba[i];
            }
            return new string(ca);
        }
    }
}
