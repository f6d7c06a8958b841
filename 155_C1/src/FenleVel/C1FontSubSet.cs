// In no part: C1FontSubSet, the font data an EmbeddedFont (017) embeds in a document, an XPS package or a PDF:
// the TrueType data of a GDI font (read through the GDI), what its licence lets a document do with it (the OS/2
// table's embedding type), its weight and slant, and the code ranges the document's text needs. Written from
// 017's EmbeddedFont and 019's native serializers (CodeRange, saved under the alias "Range"). The output keeps
// every glyph of the font (the code ranges say which characters the text needs; the data is the whole font, which
// covers them).
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
    internal partial class C1FontSubSet
    {
        /// <summary>A range of character codes, both ends in it.</summary>
        public class CodeRange
        {
            public ushort First;
            public ushort Last;

            public CodeRange(ushort first, ushort last)
            {
                if (last < first)
                    throw new ArgumentException("The last code of a range is below its first.");
                First = first;
                Last = last;
            }

            public bool Contains(ushort code)
            {
                return First <= code && code <= Last;
            }

            public override string ToString()
            {
                return string.Format("{0:X4}-{1:X4}", First, Last);
            }
        }

        // the OS/2 table's fsType bits
        private const ushort RestrictedLicense = 0x0002;
        private const ushort PreviewAndPrint = 0x0004;
        private const ushort NoSubsetting = 0x0100;
        private const ushort BitmapOnly = 0x0200;

        private readonly byte[] _data;
        private readonly List<CodeRange> _ranges = new List<CodeRange>();
        private ushort _fsType;
        private bool _hasOs2;
        private bool _bold;
        private bool _italic;

        /// <summary>The font of a GDI+ font.</summary>
        public C1FontSubSet(Font font)
        {
            if (font == null)
                throw new ArgumentNullException(nameof(font));
            _bold = font.Bold;
            _italic = font.Italic;
            IntPtr hFont = font.ToHfont();
            try
            {
                _data = ReadFontData(hFont);
            }
            finally
            {
                DeleteObject(hFont);
            }
            ReadTables();
        }

        /// <summary>The font of a GDI font handle (the handle stays the caller's).</summary>
        public C1FontSubSet(IntPtr hFont)
        {
            _data = ReadFontData(hFont);
            ReadTables();
        }

        /// <summary>A font's data as it is (a font file's bytes).</summary>
        public C1FontSubSet(byte[] fontData)
        {
            _data = fontData ?? new byte[0];
            ReadTables();
        }

        /// <summary>Whether the font may be embedded at all (there is data, and the licence is no restricted or
        /// bitmap-only one).</summary>
        public bool CanEmbed
        {
            get { return _data.Length > 0 && (_fsType & (RestrictedLicense | BitmapOnly)) == 0; }
        }

        /// <summary>Whether only part of the font may be embedded.</summary>
        public bool CanSubset
        {
            get { return (_fsType & NoSubsetting) == 0; }
        }

        /// <summary>Whether the embedded font may only be used to view and print the document (preview and
        /// print embedding).</summary>
        public bool MustRestrict
        {
            get { return (_fsType & PreviewAndPrint) != 0; }
        }

        /// <summary>Whether the embedded font must be obfuscated (a restricted one).</summary>
        public bool MustObfuscate
        {
            get { return MustRestrict; }
        }

        /// <summary>Whether the embedded font should be obfuscated: any font that is not installable.</summary>
        public bool ShouldObfuscate
        {
            get { return !_hasOs2 || _fsType != 0; }
        }

        public bool IsBold
        {
            get { return _bold; }
        }

        public bool IsItalic
        {
            get { return _italic; }
        }

        /// <summary>The character codes the document's text needs, as added.</summary>
        public IList<CodeRange> CodeRanges
        {
            get { return _ranges.AsReadOnly(); }
        }

        public void AddCodeRange(CodeRange range)
        {
            if (range == null)
                throw new ArgumentNullException(nameof(range));
            _ranges.Add(range);
        }

        /// <summary>The font data to embed (empty when the font cannot be embedded).</summary>
        public byte[] OutputBuffer
        {
            get { return CanEmbed ? (byte[])_data.Clone() : new byte[0]; }
        }

        /// <summary>Reads the embedding type (OS/2 fsType) and the weight and slant (OS/2 fsSelection, else
        /// head macStyle) from the font's table directory; a font of no readable tables keeps what it was given.</summary>
        private void ReadTables()
        {
            int os2 = FindTable("OS/2");
            if (os2 >= 0 && os2 + 64 <= _data.Length)
            {
                _hasOs2 = true;
                _fsType = ReadUInt16(os2 + 8);
                ushort fsSelection = ReadUInt16(os2 + 62);
                _italic |= (fsSelection & 0x0001) != 0;
                _bold |= (fsSelection & 0x0020) != 0;
                return;
            }
            int head = FindTable("head");
            if (head >= 0 && head + 46 <= _data.Length)
            {
                ushort macStyle = ReadUInt16(head + 44);
                _bold |= (macStyle & 0x0001) != 0;
                _italic |= (macStyle & 0x0002) != 0;
            }
        }

        /// <summary>The offset of a table in a TrueType/OpenType font file (its directory follows the 12-byte
        /// header, 16 bytes a table), or -1.</summary>
        private int FindTable(string tag)
        {
            if (_data.Length < 12)
                return -1;
            int count = ReadUInt16(4);
            for (int i = 0; i < count; i++)
            {
                int entry = 12 + i * 16;
                if (entry + 16 > _data.Length)
                    break;
                if (_data[entry] == tag[0] && _data[entry + 1] == tag[1] && _data[entry + 2] == tag[2] && _data[entry + 3] == tag[3])
                    return (int)ReadUInt32(entry + 8);
            }
            return -1;
        }

        private ushort ReadUInt16(int offset)
        {
            return (ushort)((_data[offset] << 8) | _data[offset + 1]);
        }

        private uint ReadUInt32(int offset)
        {
            return ((uint)_data[offset] << 24) | ((uint)_data[offset + 1] << 16) | ((uint)_data[offset + 2] << 8) | _data[offset + 3];
        }

        /// <summary>The whole font file of a GDI font, selected into a memory context; empty where the GDI
        /// gives none (no such font, or no GDI on this system).</summary>
        private static byte[] ReadFontData(IntPtr hFont)
        {
            if (hFont == IntPtr.Zero)
                return new byte[0];
            try
            {
                IntPtr dc = CreateCompatibleDC(IntPtr.Zero);
                if (dc == IntPtr.Zero)
                    return new byte[0];
                IntPtr old = SelectObject(dc, hFont);
                try
                {
                    uint size = GetFontData(dc, 0, 0, null, 0);
                    if (size == GDI_ERROR || size == 0)
                        return new byte[0];
                    byte[] data = new byte[size];
                    return GetFontData(dc, 0, 0, data, size) == size ? data : new byte[0];
                }
                finally
                {
                    SelectObject(dc, old);
                    DeleteDC(dc);
                }
            }
            catch (DllNotFoundException)
            {
                return new byte[0];
            }
            catch (EntryPointNotFoundException)
            {
                return new byte[0];
            }
        }

        private const uint GDI_ERROR = 0xFFFFFFFF;

        [DllImport("gdi32.dll")]
        private static extern uint GetFontData(IntPtr hdc, uint table, uint offset, byte[] buffer, uint length);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr obj);
    }
}
