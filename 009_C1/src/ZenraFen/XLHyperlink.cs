#if (WINFORMS || WPF)
using System;
using System.IO;
using System.Text;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents a hyperlink in an Excel worksheet.
    /// </summary>
    internal class XLHyperlink
    {
        #region internal data

        internal int _rowFirst;
        internal int _colFirst;
        internal int _rowLast;
        internal int _colLast;
        internal string _link;
        internal string _description;
        internal string _targetFrame;
        private static byte[] guid_StdHLink = new byte[]
        { 0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
        private static byte[] guid_UrlMoniker = new byte[]
        { 0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
        private static byte[] guid_FileMoniker = new byte[]
        { 0x03, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };

        [Flags]
        private enum Options
        {
            Link = 0x1,
            Absolute = 0x2,
            Description = 0x4 | 0x10,
            TextMark = 0x8,
            TargetFrame = 0x0080,
            UncPath = 0x0100,
        }

        #endregion

        #region ctor

        internal XLHyperlink(int row, int col, string link)
        {
            _rowFirst = _rowLast = row;
            _colFirst = _colLast = col;
            _link = link;
        }

        internal XLHyperlink(int row, int col, int rows, int cols, string link)
        {
            _rowFirst = row;
            _rowLast = row + Math.Max(1, rows) - 1;
            _colFirst = col;
            _colLast = col + Math.Max(1, cols) - 1;
            _link = link;
        }

        internal XLHyperlink(BiffReader br)
        {
            Load(br);
        }
        #endregion

        #region public properties
        public string Link
        {
            get { return _link; }
        }
        #endregion

        #region object model
        internal void Load(BiffReader br)
        {
            _rowFirst = br.ReadUInt16();
            _rowLast = br.ReadUInt16();
            _colFirst = br.ReadUInt16();
            _colLast = br.ReadUInt16();
            _link = GetLoadedLink(br, out _description, out _targetFrame);
        }

        internal static string GetLoadedLink(BiffReader br)
        {
            string description, targetFrame;
            return GetLoadedLink(br, out description, out targetFrame);
        }
        private static string GetLoadedLink(BiffReader br, out string description, out string targetFrame)
        {
            string link = string.Empty;
            description = null;
            targetFrame = null;

            byte[] guid = br.ReadBytes(guid_StdHLink.Length);
            br.ReadInt32();
            Options options = (Options)br.ReadInt32();

            if ((options & Options.Description) == Options.Description)
            {
                int n = br.ReadInt32();
                description = ReadString(br, n, true);
            }
            if ((options & Options.TargetFrame) == Options.TargetFrame)
            {
                int n = br.ReadInt32();
                targetFrame = ReadString(br, n, true);
            }
            if ((options & Options.UncPath) == Options.UncPath)
            {
                int n = br.ReadInt32();
                link = ReadString(br, n, true);
            }
            else if ((options & Options.Link) == Options.Link)
            {
                guid = br.ReadBytes(16);
                if (EqualGuids(guid, guid_FileMoniker))
                {
                    string up = new StringBuilder().Insert(0, "..\\", br.ReadInt16()).ToString();
                    int nSize = br.ReadInt32();
                    byte[] buffer = ReadBytes(br, nSize);
                    br.ReadBytes(24);
                    if (br.ReadInt32() > 0)
                    {
                        int nSize2 = br.ReadInt32();
                        br.ReadInt16();
                        link = "file:///" + up + ReadString(br, nSize2 / 2, false);
                    }
                    else
                    {
                        link = "file:///" + up + Encoding.ASCII.GetString(buffer).TrimEnd('\0');
                    }
                }
                else if (EqualGuids(guid, guid_UrlMoniker))
                {
                    link = ReadString(br, br.ReadInt32() / 2, true);
                    link = link.Split('\0')[0];
                }
            }
            if ((options & Options.TextMark) == Options.TextMark)
            {
                link = link + "#" + ReadString(br, br.ReadInt32(), true);
            }

            return link;
        }

        internal void Save(BiffWriter bw)
        {
            bw.Write((UInt16)_rowFirst);
            bw.Write((UInt16)_rowLast);
            bw.Write((UInt16)_colFirst);
            bw.Write((UInt16)_colLast);
            bw.Write(GetLinkBuffer(_link, _description, _targetFrame));
        }

        internal static byte[] GetLinkBuffer(string link)
        {
            return GetLinkBuffer(link, null, null);
        }

        internal static byte[] GetLinkBuffer(string link, string description, string targetFrame)
        {
            BiffWriter bw = new BiffWriter(null);
            bw.Open(BiffCode.BLANK);

            bw.Write(guid_StdHLink);
            bw.Write(2); // version

            Options options = GetOptions(link, description, targetFrame);
            bw.Write((int)options);

            if ((options & Options.Description) == Options.Description)
            {
                bw.Write(description.Length + 1);
                WriteString(bw, description, true);
            }
            if ((options & Options.TargetFrame) == Options.TargetFrame)
            {
                bw.Write(targetFrame.Length + 1);
                WriteString(bw, targetFrame, true);
            }
            string linkAddress = link != null ? link : string.Empty;
            string textMark = string.Empty;
            int iTextMark = linkAddress.LastIndexOf('#');
            if (iTextMark > -1)
            {
                textMark = linkAddress.Substring(iTextMark + 1);
                linkAddress = linkAddress.Substring(0, iTextMark);
            }
            if ((options & Options.UncPath) == Options.UncPath)
            {
                bw.Write(linkAddress.Length + 1);
                WriteString(bw, linkAddress, true);
            }
            else if ((options & Options.Link) == Options.Link)
            {
                if (IsUrl(linkAddress))
                {
                    bw.Write(guid_UrlMoniker);
                    bw.Write(2 * (linkAddress.Length + 1));
                    WriteString(bw, linkAddress, true);
                }
                else if (linkAddress.Length > 0)
                {
                    // file moniker:
                    bw.Write(guid_FileMoniker);

                    linkAddress = linkAddress.Replace('/', '\\');
                    int nLevels = 0;
                    string linkRelative = linkAddress;
                    while (linkRelative.StartsWith("..\\"))
                    {
                        linkRelative = linkRelative.Substring(3);
                        nLevels++;
                    }

                    bw.Write((Int16)nLevels);

                    byte[] buffer = Encoding.Default.GetBytes(linkRelative);
                    bw.Write(buffer.Length + 1);
                    bw.Write(buffer);
                    bw.Write((byte)0);
                    bw.Write(new byte[] { 0xFF, 0xFF, 0xAD, 0xDE });
                    for (int i = 0; i < 20; i++)
                        bw.Write((byte)0);

                    bw.Write(6 + 2 * linkRelative.Length);
                    bw.Write(2 * linkRelative.Length);
                    bw.Write((Int16)3);

                    WriteString(bw, linkRelative, false);
                }
            }
            if ((options & Options.TextMark) == Options.TextMark)
            {
                bw.Write(textMark.Length + 1);
                WriteString(bw, textMark, true);
            }

            MemoryStream ms = (bw._bw.BaseStream as MemoryStream);
            var val = ms.ToArray();
            ms.Dispose();
            return val;
        }

        private static bool EqualGuids(byte[] guid1, byte[] guid2)
        {
            if (guid1.Length != 16 || guid2.Length != 16) return false;
            for (int i = 0; i < 16; i++)
            {
                if (guid1[i] != guid2[i]) return false;
            }
            return true;
        }

        private static string ReadString(BiffReader br, int length, bool nullTerminated)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                sb.Append((char)br.ReadUInt16());
            }
            if (nullTerminated && sb.Length > 0)
                sb.Length--;
            return sb.ToString();
        }

        private static byte[] ReadBytes(BiffReader br, int count)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                while (count > 0)
                {
                    byte[] chunk = br.ReadBytes(Math.Min(count, 4096));
                    if (chunk == null || chunk.Length == 0)
                        break;
                    ms.Write(chunk, 0, chunk.Length);
                    count -= chunk.Length;
                }
                return ms.ToArray();
            }
        }

        private static void WriteString(BiffWriter bw, string text, bool nullTerminated)
        {
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                bw.Write((UInt16)chars[i]);
            }
            if (nullTerminated)
                bw.Write((UInt16)0);
        }

        static bool IsUrl(string link)
        {
            if (link == null || link.Length == 0) return false;
            string link_check = link.ToLower();
            if ((link_check.StartsWith("http:")) ||
                (link_check.StartsWith("https:")) ||
                (link_check.StartsWith("mailto:")) ||
                (link_check.StartsWith("ftp:")) ||
                (link_check.StartsWith("file:")))
            {
                return true;
            }
            if (
                (link_check.EndsWith("/")) ||
                (link_check.EndsWith(".htm")) ||
                (link_check.EndsWith(".html")) ||
                (link_check.EndsWith(".asp")) ||
                (link_check.EndsWith(".aspx"))
                )
            {
                return true;
            }
            return false;
        }

        static Options GetOptions(string link, string description, string targetFrame)
        {
            if (link == null) link = string.Empty;
            Options options = 0;
            if (!link.StartsWith("#"))
                options |= Options.Link;

            //network path
            if (link.StartsWith(@"\\"))
            {
                options |= Options.Absolute | Options.UncPath;
            }

            //has text mark
            if (link != null && link.IndexOf("#") > -1)
                options |= Options.TextMark;

            // absolute paths:
            if (IsUrl(link))
                options |= Options.Absolute;
            if (link.Length >= 3 && link[1] == ':')
            {
                if (link[2] == '\\' || link[2] == '/')
                    options |= Options.Absolute;
            }
            if (link.Length >= 3 && link[0] == '.' && link[1] == '.')
            {
                if (link[2] == '\\' || link[2] == '/')
                    options |= Options.Absolute;
            }
            if (!string.IsNullOrEmpty(description))
                options |= Options.Description;
            if (!string.IsNullOrEmpty(targetFrame))
                options |= Options.TargetFrame;

            return options;
        }
        #endregion
    }
}
#endif
