using System;
using System.Collections.Generic;
using System.IO;

namespace GrapeCity.Documents.Text
{
    // Written from its callers (FontWriter): the font subsetter's table set and the options and character set it
    // takes.

    /// <summary>
    /// Which optional tables a subset keeps. The glyph tables (head, hhea, hmtx, maxp, loca, glyf, the hinting
    /// programs cvt/fpgm/prep, post, OS/2, the vertical metrics) are always kept; glyph IDs stay as they are, so the
    /// layout tables stay valid unless a minimal subset drops them.
    /// </summary>
    [Flags]
    internal enum FontSubsetFlags
    {
        None = 0,
        /// <summary>Keeps the character map and the names (a text field shows characters through them).</summary>
        CmapName = 1,
        /// <summary>Keeps the device metrics (hdmx, VDMX, LTSH).</summary>
        DeviceMetrics = 2,
        /// <summary>Keeps the bitmap glyphs (EBDT, EBLC, EBSC, CBDT, CBLC).</summary>
        BitmapGlyphs = 4,
        /// <summary>Keeps the SVG glyphs.</summary>
        Svg = 8,
        /// <summary>Drops the layout tables (GSUB, GPOS, GDEF, kern, BASE, JSTF, MATH).</summary>
        MinimalSubset = 16,
        /// <summary>The PDF renderer draws by glyph ID: the glyphs alone.</summary>
        PdfRenderer = MinimalSubset,
        /// <summary>A PDF text field maps its characters through the font.</summary>
        PdfTextField = CmapName | MinimalSubset,
    }

    /// <summary>
    /// A set of UTF-32 code points.
    /// </summary>
    internal class Utf32CodeSet
    {
        readonly HashSet<int> _codes;

        public Utf32CodeSet(IEnumerable<int> codePoints)
        {
            _codes = new HashSet<int>(codePoints);
        }

        public HashSet<int> ToHashSet() => new HashSet<int>(_codes);
    }

    /// <summary>
    /// A font's tables, written out whole or as a subset: the glyphs outside the subset are emptied (loca points
    /// them at no data), the composite glyphs' components are kept with them, and the file's checksums are made
    /// anew. A CFF-based font's 'CFF ' table is written whole (its charstrings are not subset).
    /// </summary>
    internal partial class FontTables
    {
        static readonly string[] s_required = { "head", "hhea", "hmtx", "maxp", "loca", "glyf", "cvt ", "fpgm", "prep", "post", "OS/2", "vhea", "vmtx", "gasp" };
        static readonly string[] s_cmapName = { "cmap", "name" };
        static readonly string[] s_deviceMetrics = { "hdmx", "VDMX", "LTSH" };
        static readonly string[] s_bitmaps = { "EBDT", "EBLC", "EBSC", "CBDT", "CBLC" };
        static readonly string[] s_layout = { "GSUB", "GPOS", "GDEF", "kern", "BASE", "JSTF", "MATH" };

        readonly Font _font;
        readonly byte[] _data;

        public FontTables(Font font)
        {
            _font = font;
            _data = font.FileData;
        }

        public void SerializeGlyphs(FontWriter writer, HashSet<ushort> glyphIDs, FontSubsetFlags subsetFlags)
            => Serialize(writer, glyphIDs, null, subsetFlags);

        public void SerializeChars(FontWriter writer, HashSet<int> utf32Chars, FontSubsetFlags subsetFlags)
            => Serialize(writer, null, utf32Chars, subsetFlags);

        public void SerializeGlyphsAndChars(FontWriter writer, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars, FontSubsetFlags subsetFlags)
            => Serialize(writer, glyphIDs, utf32Chars, subsetFlags);

        public void SerializeCffGlyphs(FontWriter writer, HashSet<ushort> glyphIDs) => WriteCff(writer);

        public void SerializeCffChars(FontWriter writer, HashSet<int> utf32Chars) => WriteCff(writer);

        public void SerializeCffGlyphsAndChars(FontWriter writer, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars) => WriteCff(writer);

        /// <summary>
        /// Writes the bytes of the font's 'CFF ' table.
        /// </summary>
        internal void WriteCff(FontWriter writer)
        {
            if (!_font.TryGetTableData("CFF ", out int offset, out int length))
                Err.NoCffTableInFont();
            var cff = new byte[length];
            Array.Copy(_data, offset, cff, 0, length);
            writer.WriteDATA(cff);
        }

        void Serialize(FontWriter writer, HashSet<ushort> glyphIDs, HashSet<int> utf32Chars, FontSubsetFlags flags)
        {
            var keep = new List<string>(s_required);
            if ((flags & FontSubsetFlags.CmapName) != 0) keep.AddRange(s_cmapName);
            if ((flags & FontSubsetFlags.DeviceMetrics) != 0) keep.AddRange(s_deviceMetrics);
            if ((flags & FontSubsetFlags.BitmapGlyphs) != 0) keep.AddRange(s_bitmaps);
            if ((flags & FontSubsetFlags.Svg) != 0) keep.Add("SVG ");
            if ((flags & FontSubsetFlags.MinimalSubset) == 0) keep.AddRange(s_layout);

            var tables = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (var tag in keep)
                if (_font.TryGetTableData(tag, out int offset, out int length))
                {
                    var bytes = new byte[length];
                    Array.Copy(_data, offset, bytes, 0, length);
                    tables[tag] = bytes;
                }
            var glyphs = CollectGlyphs(glyphIDs, utf32Chars);
            if ((flags & FontSubsetFlags.BitmapGlyphs) != 0)
            {
                SubsetBitmaps(tables, glyphs, "EBLC", "EBDT", false);
                SubsetBitmaps(tables, glyphs, "CBLC", "CBDT", true);
            }
            if (tables.ContainsKey("glyf") && tables.ContainsKey("loca") && tables.ContainsKey("head") && tables.ContainsKey("maxp"))
                SubsetGlyphs(tables, glyphs);
            writer.WriteDATA(WriteFile(tables));
        }

        HashSet<int> CollectGlyphs(HashSet<ushort> glyphIDs, HashSet<int> utf32Chars)
        {
            var glyphs = new HashSet<int> { 0 };
            if (glyphIDs != null)
                foreach (var g in glyphIDs)
                    glyphs.Add(g);
            if (utf32Chars != null)
                foreach (var c in utf32Chars)
                    glyphs.Add(_font.GetGlyphId(c));
            return glyphs;
        }

        // The bitmap strikes keep only the subset's glyphs (with the components of composite bitmaps, which join the
        // subset); a strike left with none is dropped, and the tables with it when no strike is left.
        unsafe void SubsetBitmaps(SortedDictionary<string, byte[]> tables, HashSet<int> glyphs, string locTag, string dataTag, bool color)
        {
            if (!tables.TryGetValue(locTag, out var loc) || !tables.TryGetValue(dataTag, out var dat))
                return;
            tables.Remove(locTag);
            tables.Remove(dataTag);
            var ids = new HashSet<ushort>();
            foreach (var g in glyphs)
                ids.Add((ushort)g);
            EmbeddedBitmapDataTable bitmaps;
            fixed (byte* pLC = loc, pDT = dat)
                bitmaps = new EmbeddedBitmapDataTable(pDT, pLC, color);
            bitmaps.AppendComponentGlyphIDs(ids);
            foreach (var id in ids)
                glyphs.Add(id);
            var fw = new FontWriter();
            var records = new List<TU.TableRec>();
            if (!bitmaps.Serialize(fw, records, ids))
                return;
            foreach (var rec in records)
                tables[rec.Tag.ToString()] = fw.GetSlice(rec.Offset, rec.Length);
        }

        static void SubsetGlyphs(SortedDictionary<string, byte[]> tables, HashSet<int> glyphs)
        {
            byte[] head = tables["head"], glyf = tables["glyf"], loca = tables["loca"];
            bool longOffsets = Font.ReadUInt16(head, 50) != 0;
            int numGlyphs = Font.ReadUInt16(tables["maxp"], 4);
            int Offset(int gid) => longOffsets ? (int)Font.ReadUInt32(loca, gid * 4) : Font.ReadUInt16(loca, gid * 2) * 2;

            // a composite glyph draws its components: keep them too
            var pending = new Stack<int>(glyphs);
            while (pending.Count > 0)
            {
                int gid = pending.Pop();
                if (gid >= numGlyphs)
                    continue;
                int start = Offset(gid), end = Offset(gid + 1);
                if (end - start < 10 || (short)Font.ReadUInt16(glyf, start) >= 0)
                    continue;
                int p = start + 10;
                while (true)
                {
                    int compFlags = Font.ReadUInt16(glyf, p);
                    int component = Font.ReadUInt16(glyf, p + 2);
                    if (glyphs.Add(component))
                        pending.Push(component);
                    p += 4 + ((compFlags & 1) != 0 ? 4 : 2);
                    if ((compFlags & 8) != 0) p += 2;
                    else if ((compFlags & 0x40) != 0) p += 4;
                    else if ((compFlags & 0x80) != 0) p += 8;
                    if ((compFlags & 0x20) == 0)
                        break;
                }
            }

            var newGlyf = new MemoryStream();
            var newLoca = new byte[(numGlyphs + 1) * (longOffsets ? 4 : 2)];
            for (int gid = 0; gid <= numGlyphs; gid++)
            {
                int at = (int)newGlyf.Length;
                if (longOffsets)
                    WriteUInt32(newLoca, gid * 4, (uint)at);
                else
                    WriteUInt16(newLoca, gid * 2, at / 2);
                if (gid == numGlyphs || !glyphs.Contains(gid))
                    continue;
                int start = Offset(gid), end = Offset(gid + 1);
                newGlyf.Write(glyf, start, end - start);
                while (newGlyf.Length % 4 != 0)
                    newGlyf.WriteByte(0);
            }
            tables["glyf"] = newGlyf.ToArray();
            tables["loca"] = newLoca;
        }

        static byte[] WriteFile(SortedDictionary<string, byte[]> tables)
        {
            int numTables = tables.Count;
            int entrySelector = 0;
            while ((2 << entrySelector) <= numTables)
                entrySelector++;
            int searchRange = (1 << entrySelector) * 16;
            int headerLength = Const.OffsetTableSize + Const.TableRecordSize * numTables;
            int fileLength = headerLength;
            foreach (var t in tables.Values)
                fileLength += (t.Length + 3) & ~3;

            var file = new byte[fileLength];
            WriteUInt32(file, 0, Const.TrueTypeTag);
            WriteUInt16(file, 4, numTables);
            WriteUInt16(file, 6, searchRange);
            WriteUInt16(file, 8, entrySelector);
            WriteUInt16(file, 10, numTables * 16 - searchRange);
            int record = Const.OffsetTableSize, offset = headerLength, headOffset = -1;
            foreach (var pair in tables)
            {
                var bytes = pair.Value;
                if (pair.Key == "head")
                {
                    headOffset = offset;
                    WriteUInt32(bytes, 8, 0); // checkSumAdjustment, set below
                }
                Array.Copy(bytes, 0, file, offset, bytes.Length);
                for (int i = 0; i < 4; i++)
                    file[record + i] = (byte)pair.Key[i];
                WriteUInt32(file, record + 4, Checksum(file, offset, bytes.Length));
                WriteUInt32(file, record + 8, (uint)offset);
                WriteUInt32(file, record + 12, (uint)bytes.Length);
                record += Const.TableRecordSize;
                offset += (bytes.Length + 3) & ~3;
            }
            if (headOffset >= 0)
                WriteUInt32(file, headOffset + 8, 0xB1B0AFBA - Checksum(file, 0, fileLength));
            return file;
        }

        internal static uint Checksum(byte[] data, int offset, int length)
        {
            uint sum = 0;
            for (int i = 0; i < length; i += 4)
            {
                uint v = 0;
                for (int j = 0; j < 4; j++)
                    v = v << 8 | (uint)(i + j < length ? data[offset + i + j] : 0);
                sum += v;
            }
            return sum;
        }

        static void WriteUInt16(byte[] data, int i, int v)
        {
            data[i] = (byte)(v >> 8);
            data[i + 1] = (byte)v;
        }

        static void WriteUInt32(byte[] data, int i, uint v)
        {
            data[i] = (byte)(v >> 24);
            data[i + 1] = (byte)(v >> 16);
            data[i + 2] = (byte)(v >> 8);
            data[i + 3] = (byte)v;
        }
    }
}

namespace GrapeCity.Documents.Text
{
    // Written from its callers (the CFF entry points of FontWriter, which fall back to the whole program when a font
    // may not be subset): the font's CFF program written whole.
    internal partial class FontWriter
    {
        int WholeCffToStream(Stream stream, Font font)
        {
            var cff = WholeCffToArray(font);
            stream.Write(cff, 0, cff.Length);
            return cff.Length;
        }

        byte[] WholeCffToArray(Font font)
        {
            if (!font.HasCFF)
                Err.NoCffTableInFont();
            _streamLength = _nextPosition = 0;
            new FontTables(font).WriteCff(this);
            return GetSlice(0, _streamLength);
        }
    }
}
