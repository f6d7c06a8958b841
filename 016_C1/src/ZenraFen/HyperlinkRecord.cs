/*
 * Reads and writes a hyperlink that covers a rectangle of cells, stored as four 16-bit bounds
 * followed by an encoded address. The address is kept as one string: a link, optionally followed
 * by '#' and a bookmark. ReadAddress parses a 16-byte header, a version and a flag set, then the
 * optional parts the flags select. EncodeAddress derives the flags from the string with GetFlags
 * and writes the same parts in the same order, using IsUrl to choose between the URL and file-path
 * forms.
 */
using System;
using System.IO;

namespace C1.ZenraFen
{
    internal class HyperlinkRecord
    {
        #region ** Fields
        /// <summary>
        /// Three 16-byte identifiers: the first is written as the header, and the other two tell
        /// URL and file parts apart and are compared only through BytesEqual.
        /// </summary>
        static byte[] StdLinkGuid = new byte[] { 0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
        static byte[] UrlMonikerGuid = new byte[] { 0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
        static byte[] FileMonikerGuid = new byte[] { 0x03, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };
        internal int RowFrom;
        internal int ColumnFrom;
        internal int RowTo;
        internal int ColumnTo;
        internal string Address;

        /// <summary>
        /// Flags are tested with (flags &amp; X) == X, so HasDescription, whose value 20 spans bits
        /// 4 and 16, matches only when both bits are set.
        /// </summary>
        [Flags]
        enum HyperlinkFlags
        {
            FileLink = 1,
            AbsoluteLink = 2,
            HasDescription = 20,
            HasTextMark = 8,
            HasFrameName = 128,
            HasLocation = 256
        }
        
        #endregion

        #region ** Constructors

        /// <summary>
        /// A single-cell range: the from and to coordinates are equal.
        /// </summary>
        internal HyperlinkRecord(int row, int col, string link)
        {
            this.RowFrom = RowTo = row;
            this.ColumnFrom = ColumnTo = col;
            this.Address = link;
        }

        internal HyperlinkRecord(BiffReader br)
        {
            this.ReadFrom(br);
        }

        #endregion

        #region ** Methods
        internal void ReadFrom(BiffReader reader)
        {
            this.RowFrom = reader.ReadUInt16();
            this.RowTo = reader.ReadUInt16();
            this.ColumnFrom = reader.ReadUInt16();
            this.ColumnTo = reader.ReadUInt16();
            this.Address = ReadAddress(reader);
        }

        /// <summary>
        /// The leading 16 bytes and the version are read only to move past them and are not
        /// checked. Parts are read in a fixed order: description, frame name, then either a
        /// location string or a file link, and last the text mark, which is appended after '#'.
        /// </summary>
        internal static string ReadAddress(BiffReader reader)
        {
            string result = String.Empty;

            byte[] fileName = reader.ReadBytes(StdLinkGuid.Length);
            int version = reader.ReadInt32();
            HyperlinkFlags linkType = (HyperlinkFlags)reader.ReadInt32();
            string parentLink = String.Empty;


            if ((linkType & HyperlinkFlags.HasDescription) == HyperlinkFlags.HasDescription)
            {
                // Length prefixes of these strings count characters including the terminating
                // zero, which ReadUnicodeChars drops.
                parentLink = ReadUnicodeChars(reader, reader.ReadInt32(), true);
            }
            string stringMarker = String.Empty;

            if ((linkType & HyperlinkFlags.HasFrameName) == HyperlinkFlags.HasFrameName)
            {
                stringMarker = ReadUnicodeChars(reader, reader.ReadInt32(), true);
            }

            if ((linkType & HyperlinkFlags.HasLocation) == HyperlinkFlags.HasLocation)
            { //unicode file name
                result = ReadUnicodeChars(reader, reader.ReadInt32(), true);
            }
            else if ((linkType & HyperlinkFlags.FileLink) == HyperlinkFlags.FileLink)
            {
                // When these 16 bytes match neither identifier, nothing more of the link is read
                // and the result stays empty unless a text mark follows.
                fileName = reader.ReadBytes(16);
                // File form: an up-level count rebuilt as repeated '..\' (2 gives '..\..\'), then
                // an 8-bit name and 24 skipped bytes. An optional UTF-16 name follows and, when
                // present, replaces the 8-bit one.
                if (BytesEqual(fileName, FileMonikerGuid))
                {
                    //file moniker
                    //number of up-levels in path, put back as one ..\ a level
                    string up = new System.Text.StringBuilder().Insert(0, "..\\", reader.ReadInt16()).ToString();
                    int characters = reader.ReadInt32();
                    byte[] resultBytes = ReadByteChars(reader, characters);
                    //unknown bytes
                    byte[] unknown = reader.ReadBytes(24);
                    //number of extra bytes at the end for unicode name
                    int additionalChars = reader.ReadInt32();
                    if (additionalChars > 0)
                    {
                        // The extended length is in bytes, so it is halved to a character count;
                        // the encoding value is read only to advance.
                        int extendedLength = reader.ReadInt32();
                        int encoding = reader.ReadInt16();
                        result = up + ReadUnicodeChars(reader, extendedLength / 2, false);
                    }
                    else
                        result = up + System.Text.Encoding.ASCII.GetString(resultBytes).TrimEnd('\0');
                }
                else if (BytesEqual(fileName, UrlMonikerGuid))
                {
                    // This length is in bytes, hence the division by two; anything from the first
                    // zero character on is cut off.
                    result = ReadUnicodeChars(reader, reader.ReadInt32() / 2, true);
                    result = result.Split(new char[] { '\0' })[0];
                }
            }
            if ((linkType & HyperlinkFlags.HasTextMark) == HyperlinkFlags.HasTextMark)
            {
                result += "#" + ReadUnicodeChars(reader, reader.ReadInt32(), true);
            }
            return result;
        }

        internal void WriteTo(RecordWriter writer)
        {
            // Coordinates are cast to ushort, so values above 65535 wrap around.
            writer.RC((ushort)this.RowFrom);
            writer.RC((ushort)this.RowTo);
            writer.RC((ushort)this.ColumnFrom);
            writer.RC((ushort)this.ColumnTo);
            writer.R9(EncodeAddress(this.Address));
        }

        internal static byte[] EncodeAddress(string url)
        {
            // Writes into a writer created with null; the finished bytes are taken from its
            // underlying MemoryStream at the end.
            RecordWriter writer = new RecordWriter(null);

            writer.R6(RecordType.bgc);
            writer.R9(StdLinkGuid);
            // Version value, which ReadAddress reads back and ignores.
            writer.RB((int)2);
            HyperlinkFlags linkType = GetFlags(url);

            //write flags
            writer.RB((int)linkType);

            if ((linkType & HyperlinkFlags.HasDescription) == HyperlinkFlags.HasDescription)
            {
                writer.RB(url.Length +1);
                WriteUnicodeChars(writer, url, true);
            }
            if ((linkType & HyperlinkFlags.HasFrameName) == HyperlinkFlags.HasFrameName)
            {
                writer.RB(url.Length +1);
                WriteUnicodeChars(writer, url, true);
            }

            //separate link and bookmark
            string link = String.Empty;
            string bookmark = String.Empty;
            if (url != null)
                link = url;
            
            // Only the last '#' splits the address; the bookmark is stored without its '#', so
            // "a.xls#Sheet1!A1" gives link "a.xls" and bookmark "Sheet1!A1".
            int idx = link.LastIndexOf('#');
            if (idx > -1)
            {
                bookmark = link.Substring(idx + 1);
                link = link.Substring(0, idx);
            }
            
            // A UNC path (leading '\\') takes this branch, written as its character count plus one
            // with a terminator, and never reaches the file form below.
            if ((linkType & HyperlinkFlags.HasLocation) == HyperlinkFlags.HasLocation)
            {
                writer.RB((int)(link.Length +1));
                WriteUnicodeChars(writer, link, true);
            }
            else if ((linkType & HyperlinkFlags.FileLink) == HyperlinkFlags.FileLink)
            {
                // An empty link sets FileLink yet writes nothing here, since IsUrl and the length
                // test both fail.
                if (IsUrl(link))
                {
                    writer.R9(UrlMonikerGuid);
                    writer.RB((int)((link.Length+1) * 2));
                    WriteUnicodeChars(writer, link, true);
                }
                else if (link.Length > 0)
                {
                    writer.R9(FileMonikerGuid);
                    link = link.Replace('/', '\\');
                    //count up-levels
                    int downLevels = 0;
                    string rest = link;
                    // Counts leading up-levels after slashes have become backslashes:
                    // '../../a.xls' gives 2.
                    while (rest.StartsWith("..\\"))
                    {
                        rest = rest.Substring(3);
                        downLevels++;
                    }
                    writer.RA((short)downLevels);
                    // The 8-bit name uses the system default code page, with a length that
                    // includes the zero byte written after it.
                    byte[] utfLink = System.Text.Encoding.Default.GetBytes(link);
                    writer.RB((int)(utfLink.Length + 1));
                    writer.R9(utfLink);
                    writer.R8((byte)0);

                    // These 4 bytes and 20 zeros fill the 24 bytes that ReadAddress skips.
                    writer.R9(new byte[] { 0xff, 0xff, 0xAD, 0xDE });
                    for (int i = 0; i < 20; i++)
                        writer.R8((byte)0);
                    // The first value is nonzero for any nonempty link, so ReadAddress takes its
                    // UTF-16 branch. The second value, 2 bytes per character, becomes the
                    // character count: 'a.xls' writes 16 and 10, read back as 5 characters.
                    writer.RB((int)(6 + (2 * link.Length)));//length2
                    writer.RB((int)(2 * link.Length));//length1						
                    writer.RA(3); //encoding
                    WriteUnicodeChars(writer, link, false);
                }
            }

            if ((linkType & HyperlinkFlags.HasTextMark) == HyperlinkFlags.HasTextMark)
            {
                // The bookmark is written without its '#', which ReadAddress adds back.
                writer.RB((int)(bookmark.Length + 1));
                WriteUnicodeChars(writer, bookmark, true);
            }


            MemoryStream mstr = writer.bcb.BaseStream as MemoryStream;
            byte[] data = mstr.ToArray();
            mstr.Close();
            return data;
        }

        /// <summary>
        /// Returns false for any array that is not exactly 16 bytes long.
        /// </summary>
        static bool BytesEqual(byte[] arrOne, byte[] arrTwo)
        {
            if (arrOne.Length != 16 || arrTwo.Length != 16)
                return false;
            for (int i = 0; i < 16; i++)
            {
                if (arrOne[i] != arrTwo[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one UTF-16 unit per character; with zeroTerm the last unit is dropped whatever its
        /// value. A count of zero or less yields an empty string.
        /// </summary>
        static string ReadUnicodeChars(BiffReader reader, int characters, bool zeroTerm)
        {
            System.Text.StringBuilder unicodeChars = new System.Text.StringBuilder();
            for (int i = 0; i < characters; ++i)
                unicodeChars.Append((char)reader.ReadUInt16());
            if (zeroTerm && unicodeChars.Length > 0)
                unicodeChars.Length = unicodeChars.Length - 1;
            return unicodeChars.ToString();
        }

        static byte[] ReadByteChars(BiffReader reader, int count)
        {
            MemoryStream bytes = new MemoryStream();
            for (int i = 0; i < count; ++i)
                bytes.WriteByte(reader.ReadByte());
            return bytes.ToArray();
        }

        /// <summary>
        /// Writes each UTF-16 code unit, plus a zero unit when zeroTerm is set; callers count that
        /// unit in their length prefixes.
        /// </summary>
        static void WriteUnicodeChars(RecordWriter writer, string textValue, bool zeroTerm)
        {
            char[] chars = textValue.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                writer.RC(chars[i]);
            }
            if (zeroTerm)
                writer.RC(0);
        }

        /// <summary>
        /// Case-insensitive; true for a known scheme prefix or a web-like ending, so
        /// 'docs/index.html' counts as a URL without a scheme.
        /// </summary>
        static bool IsUrl(string link)
        {
            if (link == null || link.Length == 0)
                return false;
            string l = link.ToLower();
            if (l.StartsWith("http:") ||
                l.StartsWith("https:") ||
                l.StartsWith("mailto:") ||
                l.StartsWith("ftp:") ||
                l.StartsWith("file:"))
                return true;
            if (l.EndsWith("/") ||
                l.EndsWith(".htm") ||
                l.EndsWith(".html") ||
                l.EndsWith(".asp") ||
                l.EndsWith(".aspx"))
                return true;
            return false;
        }

        static HyperlinkFlags GetFlags(string link)
        {
            if (link == null)
                link = string.Empty;
            //If file link then add the flag
            HyperlinkFlags result = 0;
            if (!link.StartsWith("#"))
                result |= HyperlinkFlags.FileLink;
            //if starts with \\ then include unicode string flag
            if (link.StartsWith("\\\\"))
                result |= (HyperlinkFlags.HasLocation | HyperlinkFlags.AbsoluteLink);
            if (link != null && link.IndexOf("#") > -1)
                result |= HyperlinkFlags.HasTextMark;
            //if it is a url then include absolute flag
            if (IsUrl(link))
                result |= HyperlinkFlags.AbsoluteLink;

            if (link.Length >= 3 && link[1] == ':' && link[2] == '\\')
                result |= HyperlinkFlags.AbsoluteLink;
            return result;
        }
        #endregion //methods
    }
}
