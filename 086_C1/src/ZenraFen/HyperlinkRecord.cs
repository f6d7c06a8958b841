/*
 * Stores a hyperlink's inclusive cell range and its target, and converts them to and from the
 * binary hyperlink layout. Read takes four 16-bit bounds, then ReadAddress parses the body: a
 * fixed GUID, a flags word, then optional display text, frame name, a UNC or relative path, and a
 * location that becomes the part after '#'. SerializeParts writes the same layout, choosing flags
 * from the URL's form through CreateResldType. Strings are UTF-16 units, usually with a
 * terminating zero counted in their length.
 */
using System;
using System.Text;
using System.IO;


namespace C1.ZenraFen
{
    internal class HyperlinkRecord
    {
        #region members
        /// <summary>
        /// Bounds are inclusive: a single cell has first equal to last.
        /// </summary>
        internal int firstRow;
        internal int lastRow;
        internal int firstColumn;
        internal int lastColumn;
        internal string address;
        internal string displayText;
        internal string frameName;
        #endregion

        #region ctors
        internal HyperlinkRecord(int row, int col, string url) 
        {
            firstRow = lastRow = row;
            firstColumn = lastColumn = col;
            address = url;
        }

        /// <summary>
        /// Counts below 1 are treated as 1, so row 5 with rowCount 3 covers rows 5 to 7, and
        /// rowCount 0 covers row 5 only.
        /// </summary>
        internal HyperlinkRecord(int row, int col, int rowCount, int colCount, string url)
        {
            firstRow = row;
            lastRow = row + Math.Max(1, rowCount) - 1;
            firstColumn = col;
            lastColumn = col + Math.Max(1, colCount) - 1;
            address = url;
        }
        #endregion

        internal HyperlinkRecord(BiffReader br)
        { 
            Read(br);
        }

        public string Address
        {
            get { return address; }
        }

        internal void Read(BiffReader br)
        {
            this.firstRow = br.ReadUInt16();
            this.lastRow = br.ReadUInt16();
            this.firstColumn = br.ReadUInt16();
            this.lastColumn = br.ReadUInt16();
            address = ReadAddress(br, out displayText, out frameName);
        }

        /// <summary>
        /// For callers that only need the URL; display text and frame name are still read so the
        /// reader ends in the right place, then discarded.
        /// </summary>
        internal static string ReadAddress(BiffReader br)
        {
            string r1, r2;
            return ReadAddress(br, out r1, out r2);
        }

        private static string ReadAddress(BiffReader br, out string ref1, out string ref2)
        {
            string url = string.Empty;
            ref1 = ref2 = null;

            // These leading bytes and the following 32-bit value are read only to advance the
            // reader; guid is reused below.
            byte[] guid = br.ReadBytes(u16.Length);
            br.ReadInt32();
            HyperlinkFlags rld = (HyperlinkFlags)br.ReadInt32(); // hyperlink options

            // Each optional string is a 32-bit character count followed by that many UTF-16 units
            // including a trailing zero, which ReadHlinkString drops.
            if ((rld & HyperlinkFlags.HasDisplayText) == HyperlinkFlags.HasDisplayText)
            {
                ref1 = ReadHlinkString(br, br.ReadInt32(), true);
            }
            if ((rld & HyperlinkFlags.HasFrameName) == HyperlinkFlags.HasFrameName)
            {
                ref2 = ReadHlinkString(br, br.ReadInt32(), true);
            }

            // A UNC path takes precedence; the relative-path branch runs only when HasUncPath is
            // clear, the same rule SerializeParts follows.
            if ((rld & HyperlinkFlags.HasUncPath) == HyperlinkFlags.HasUncPath)
            {
                url = ReadHlinkString(br, br.ReadInt32(), true);
            }
            else if ((rld & HyperlinkFlags.HasRelativePath) == HyperlinkFlags.HasRelativePath)
            {
                // This second GUID picks the path layout; a value matching neither FILEnURI nor
                // uRelTargetFrame leaves url empty.
                guid = br.ReadBytes(16);
                if (IsGUID(guid, FILEnURI))
                {
                    // The 16-bit count becomes that many "..\" prefixes: a count of 2 gives
                    // "..\..\".
                    string upPrefix = new StringBuilder().Insert(0, "..\\", br.ReadInt16()).ToString();
                    // The ANSI path and the 24 bytes after it are always read, even when extension
                    // data replaces the path.
                    int ansiLen = br.ReadInt32();
                    byte[] ansiPath = ReadHlinkBytes(br, ansiLen);
                    br.ReadBytes(24);
                    int extLen = br.ReadInt32();
                    // With extension data, its UTF-16 path of controlledLen bytes, so
                    // controlledLen / 2 characters with no trailing zero, is used; otherwise the
                    // ANSI bytes are decoded as ASCII with trailing zeros trimmed.
                    if (extLen > 0)
                    {
                        int controlledLen = br.ReadInt32();
                        br.ReadInt16();
                        url = "file:///" + upPrefix + ReadHlinkString(br, controlledLen / 2, false);
                    }
                    else
                    {
                        url = "file:///" + upPrefix + Encoding.ASCII.GetString(ansiPath).TrimEnd('\0');
                    }
                }
                else if (IsGUID(guid, uRelTargetFrame))
                {
                    // The count is in bytes, so it is halved to get characters; anything after the
                    // first embedded zero is dropped.
                    int cchUrl = br.ReadInt32();
                    url = ReadHlinkString(br, cchUrl / 2, true);
                    string[] parts = url.Split(new char[] {'\0'});
                    url = parts[0];
                }
            }

            // The location is appended after '#', so a location-only link becomes "#" followed by
            // the location.
            if ((rld & HyperlinkFlags.HasLocation) == HyperlinkFlags.HasLocation)   // Text mark flags
            {
                url = url + "#" + ReadHlinkString(br, br.ReadInt32(), true);
            }
            return url;
        }

        internal void Write(BiffWriter bw)
        {
            bw.WriteUInt16((ushort)firstRow);
            bw.WriteUInt16((ushort)lastRow);
            bw.WriteUInt16((ushort)firstColumn);
            bw.WriteUInt16((ushort)lastColumn);
            bw.WriteBytes(SerializeParts(address, displayText, frameName));
        }

        internal static byte[] Serialize(string url)
        {
            return SerializeParts(url, null, null);
        }

        internal static byte[] SerializeParts(string url, string ref1, string ref2)
        {
            BiffWriter br = new BiffWriter(null);
            br.BeginRecord(RecordType.ID_BLANK);
            br.WriteBytes(u16); // standard hlink GUID
            br.WriteInt32(2);
            HyperlinkFlags rld = CreateResldType(url, ref1, ref2);
            br.WriteInt32((int)rld);
            if ((rld & HyperlinkFlags.HasDisplayText) == HyperlinkFlags.HasDisplayText)
            {
                // Lengths count characters plus the zero WriteString appends: "Top" writes a count
                // of 4 and 8 bytes.
                br.WriteInt32(ref1.Length + 1);
                WriteString(br, ref1, true);
            }
            if ((rld & HyperlinkFlags.HasFrameName) == HyperlinkFlags.HasFrameName)
            {
                br.WriteInt32(ref2.Length + 1);
                WriteString(br, ref2, true);
            }
            string fragment = string.Empty;
            string furl = url != null ? url : string.Empty;

            // Only the last '#' splits: "a.xls#S!A1" gives path "a.xls" and location "S!A1".
            int ifragment = furl.LastIndexOf('#');
            if (ifragment > -1)
            {
                fragment = furl.Substring(ifragment + 1);
                furl = furl.Substring(0, ifragment);
            }

            if ((rld & HyperlinkFlags.HasUncPath) == HyperlinkFlags.HasUncPath)
            {
                br.WriteInt32(furl.Length + 1);
                WriteString(br, furl, true);
            }
            else if ((rld & HyperlinkFlags.HasRelativePath) == HyperlinkFlags.HasRelativePath)
            {
                // Web-style targets are written as a UTF-16 URL with a byte count; other non-empty
                // text is written as a file path, and an empty path writes neither.
                if (IsFilesUrl(furl))
                {
                    br.WriteBytes(uRelTargetFrame);
                    br.WriteInt32(2 * (furl.Length + 1));
                    WriteString(br, furl, true);
                }
                else if (furl.Length > 0)
                {
                    br.WriteBytes(FILEnURI);
                    // Slashes become backslashes and each leading "..\" is stripped and counted:
                    // "../../x.xls" gives chars "x.xls" and a count of 2, which ReadAddress turns
                    // back into prefixes.
                    furl = furl.Replace('/', '\\');
                    int short_cdUp = 0;
                    string chars = furl;
                    while (chars.StartsWith("..\\"))
                    {
                        chars = chars.Substring(3);
                        short_cdUp++;
                    }
                    br.WriteInt16((short)short_cdUp);
                    byte[] bytes = Encoding.Default.GetBytes(chars);
                    br.WriteInt32(bytes.Length + 1);
                    br.WriteBytes(bytes);
                    br.WriteByte((byte)0);
                    br.WriteBytes(new byte[] {0xFF, 0xFF, 0xAD, 0xDE});
                    for (int k = 0; k < 20; k++) br.WriteByte((byte)0);
                    // The outer length covers the 4-byte and 2-byte values written next plus 2
                    // bytes per character; for "x.xls" the two lengths are 16 and 10, and
                    // ReadAddress reads 10 / 2 = 5 characters.
                    br.WriteInt32(6 + 2 * chars.Length);
                    br.WriteInt32(2 * chars.Length);
                    br.WriteInt16((short)3);
                    WriteString(br, chars, false);
                }
            }
            if ((rld & HyperlinkFlags.HasLocation) == HyperlinkFlags.HasLocation)
            {
                br.WriteInt32(fragment.Length + 1);
                WriteString(br, fragment, true);
            }
            // The serialized bytes are taken from the MemoryStream behind RecordWriter.
            MemoryStream bfhlink = br.RecordWriter.BaseStream as MemoryStream;
            byte[] res = bfhlink.ToArray();
            bfhlink.Dispose();
            return res;
        }

        /// <summary>
        /// Compares byte by byte; arrays that are not exactly 16 bytes long never match.
        /// </summary>
        private static bool IsGUID(byte[] guid1, byte[] guid2)
        {
            if (guid1.Length != 16 || guid2.Length != 16) return false;
            for (int i = 0; i < 16; i++)
            {
                if (guid1[i] != guid2[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Reads UTF-16 characters and returns them as a string.
        /// </summary>
        static private string ReadHlinkString(BiffReader br, int count, bool removeZero)
        {
            // With removeZero the last character is dropped whatever its value, on the assumption
            // that it is the terminator; a count of 0 gives an empty string.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append((char)br.ReadUInt16());
            }
            if (removeZero && sb.Length > 0)
            {
                sb.Length = sb.Length - 1;
            }
            var res = sb.ToString();
            return res;
        }

        static private byte[] ReadHlinkBytes(BiffReader br, int count)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                for (int i = 0; i < count; i++)
                {
                    ms.WriteByte((byte)br.ReadByte());
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Each char is one 16-bit unit, plus a zero unit when addZero is set, so "ab" with addZero
        /// writes 6 bytes.
        /// </summary>
        static private void WriteString(BiffWriter bw, string str, bool addZero)
        {
            char[] chars = str.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                bw.WriteUInt16((ushort)chars[i]);
            }
            if (addZero)
            {
                bw.WriteUInt16((ushort)0);
            }
        }

        /// <summary>
        /// Case-insensitive match for an http, https, mailto, ftp or file scheme, or for a trailing
        /// slash or a web page extension; null or empty gives false.
        /// </summary>
        static private bool IsFilesUrl(string url)
        {
            if (url == null || url.Length == 0) return false;
            string urll = url.ToLower();
            if (urll.StartsWith("http:") || urll.StartsWith("https:") ||
                urll.StartsWith("mailto:") || urll.StartsWith("ftp:") ||
                urll.StartsWith("file:"))
            { 
                return true;
            }
            if (urll.EndsWith("/") || urll.EndsWith(".htm") || urll.EndsWith(".html") ||
                urll.EndsWith(".asp") || urll.EndsWith(".aspx"))
            {
                return true;
            }
            return false;
        }

        static private HyperlinkFlags CreateResldType(string url, string ref1, string ref2)
        {
            if (url == null) url = string.Empty;

            HyperlinkFlags rld = 0;
            if (!url.StartsWith("#")) rld = rld | HyperlinkFlags.HasRelativePath;
            if (url.StartsWith(@"\\")) rld = rld | HyperlinkFlags.IsAbsolute | HyperlinkFlags.HasUncPath;
            if (url != null && url.IndexOf("#") > -1) rld = rld | HyperlinkFlags.HasLocation;
            if (IsFilesUrl(url)) rld = rld | HyperlinkFlags.IsAbsolute;
            if (url.Length >= 3 && url[1] == ':')
            {
                if (url[2] == '\\' || url[2] == '/')
                {
                    rld = rld | HyperlinkFlags.IsAbsolute;
                }
            }
            if (url.Length >= 3 && url[0] == '.' && url[1] == '.')
            {
                if (url[2] == '\\' || url[2] == '/')
                {
                    rld = rld | HyperlinkFlags.IsAbsolute;
                }
            }
            if (!string.IsNullOrEmpty(ref1)) rld = rld | HyperlinkFlags.HasDisplayText;
            if (!string.IsNullOrEmpty(ref2)) rld = rld | HyperlinkFlags.HasFrameName;
            return rld;

        }
 
        [Flags]
        private enum HyperlinkFlags
        {
            HasRelativePath = 0x01,
            IsAbsolute = 0x02,
            HasDisplayText = 0x14,
            HasLocation = 0x08,
            HasFrameName = 0x80,
            HasUncPath = 0x100
        }

        /// <summary>
        /// Written at the start of every serialized hyperlink; ReadAddress reads the same number of
        /// bytes back.
        /// </summary>
        static private byte[] u16 = new byte[] 
        { 
            0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 
            0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B 
        };
        
        /// <summary>
        /// Compared with the second GUID in ReadAddress to choose the URL layout, and written by
        /// SerializeParts for web-style targets.
        /// </summary>
        static private byte[] uRelTargetFrame = new byte[]
        { 
            0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 
            0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B 
        };
        
        /// <summary>
        /// Marks the file-path layout in both ReadAddress and SerializeParts.
        /// </summary>
        static private byte[] FILEnURI = new byte[] 
        { 
            0x03, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
            0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 
        };
    }
}
