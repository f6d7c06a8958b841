// Written for this build from its caller (PdfFont.WriteSubSet, which embeds a TrueType font as FontFile2): no UWP part
// holds it. It builds a TrueType font file from the tables the font subset reads. Every glyph stays at its index, so
// the Identity CID-to-glyph mapping of the caller holds; with subset set only the tables a PDF renderer reads for an
// embedded CID font are written, and the outlines of the glyphs not drawn (nor named by a composite glyph drawn) are
// emptied in glyf and loca.
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    internal class FontBuilder
    {
        // the tables a renderer needs to draw the glyphs (a CIDFontType2 needs no cmap), in tag order
        static readonly string[] _subsetTables = { "OS/2", "cvt ", "fpgm", "glyf", "head", "hhea", "hmtx", "loca", "maxp", "prep" };
        static readonly string[] _allTables = { "OS/2", "cmap", "cvt ", "fpgm", "glyf", "head", "hhea", "hmtx", "loca", "maxp", "name", "post", "prep" };

        internal byte[] GetFontData(FontSubSet fss, IEnumerable<GlyphMetrics> glyphs, bool subset)
        {
            List<KeyValuePair<string, byte[]>> tables = new List<KeyValuePair<string, byte[]>>();
            foreach (string tag in subset ? _subsetTables : _allTables)
            {
                byte[] data = ReadTable(fss, tag);
                if (data != null)
                {
                    tables.Add(new KeyValuePair<string, byte[]>(tag, data));
                }
            }
            if (subset)
            {
                SubsetGlyphs(tables, glyphs);
            }
            // head's checksum in the directory is taken with its checkSumAdjustment (offset 8) zeroed
                        int head = tables.FindIndex(t => t.Key == "head");
            bool adjustHead = head >= 0 && tables[head].Value.Length >= 12;
            if (adjustHead)
            {
                byte[] h = (byte[])tables[head].Value.Clone();
                Array.Clear(h, 8, 4);
                tables[head] = new KeyValuePair<string, byte[]>("head", h);
            }

            MemoryStream ms = new MemoryStream();
            int count = tables.Count;
            int entrySelector = 0;
            while ((2 << entrySelector) <= count)
            {
                entrySelector++;
            }
            int searchRange = (1 << entrySelector) * 16;
            WriteUInt32(ms, 0x00010000);
            WriteUInt16(ms, count);
            WriteUInt16(ms, searchRange);
            WriteUInt16(ms, entrySelector);
            WriteUInt16(ms, count * 16 - searchRange);

            // the table directory, then each table on a four-byte boundary
                        long offset = 12 + 16 * count;
            long headOffset = 0;
            foreach (var t in tables)
            {
                if (t.Key == "head")
                {
                    headOffset = offset;
                }
                foreach (char c in t.Key)
                {
                    ms.WriteByte((byte)c);
                }
                WriteUInt32(ms, CheckSum(t.Value));
                WriteUInt32(ms, (uint)offset);
                WriteUInt32(ms, (uint)t.Value.Length);
                offset += (t.Value.Length + 3) & ~3;
            }
            foreach (var t in tables)
            {
                ms.Write(t.Value, 0, t.Value.Length);
                for (int pad = t.Value.Length; (pad & 3) != 0; pad++)
                {
                    ms.WriteByte(0);
                }
            }
            byte[] font = ms.ToArray();
            // head's checkSumAdjustment: 0xB1B0AFBA less the sum of the whole file, taken with it zeroed
                        if (adjustHead)
            {
                int at = (int)headOffset;
                uint adjust = 0xB1B0AFBA - CheckSum(font);
                font[at + 8] = (byte)(adjust >> 24);
                font[at + 9] = (byte)(adjust >> 16);
                font[at + 10] = (byte)(adjust >> 8);
                font[at + 11] = (byte)adjust;
            }
            return font;
        }

        // Keeps in glyf the outlines of glyph 0 (.notdef), of the glyphs drawn and of the components of the composite
        // ones among them; the others become empty glyphs (two equal loca entries). loca keeps head's format.
        static void SubsetGlyphs(List<KeyValuePair<string, byte[]>> tables, IEnumerable<GlyphMetrics> glyphs)
        {
            int iglyf = tables.FindIndex(t => t.Key == "glyf");
            int iloca = tables.FindIndex(t => t.Key == "loca");
            int ihead = tables.FindIndex(t => t.Key == "head");
            if (iglyf < 0 || iloca < 0 || ihead < 0 || tables[ihead].Value.Length < 54)
            {
                return;
            }
            byte[] glyf = tables[iglyf].Value;
            byte[] loca = tables[iloca].Value;
            bool longOffsets = ReadUInt16(tables[ihead].Value, 50) != 0;
            int numGlyphs = loca.Length / (longOffsets ? 4 : 2) - 1;
            if (numGlyphs <= 0)
            {
                return;
            }
            Func<int, int> offset = g => longOffsets ? (int)ReadUInt32(loca, g * 4) : ReadUInt16(loca, g * 2) * 2;

            var keep = new bool[numGlyphs];
            var todo = new Stack<int>();
            todo.Push(0);
            foreach (GlyphMetrics gm in glyphs)
            {
                todo.Push(gm.Index);
            }
            while (todo.Count > 0)
            {
                int g = todo.Pop();
                if (g < 0 || g >= numGlyphs || keep[g])
                {
                    continue;
                }
                keep[g] = true;
                int start = offset(g), end = offset(g + 1);
                // a composite glyph (numberOfContours < 0) names its components: flags, glyph index, arguments, scale
                if (end - start < 10 || end > glyf.Length || (short)ReadUInt16(glyf, start) >= 0)
                {
                    continue;
                }
                int p = start + 10;
                while (p + 4 <= end)
                {
                    int flags = ReadUInt16(glyf, p);
                    todo.Push(ReadUInt16(glyf, p + 2));
                    p += 4 + ((flags & 0x0001) != 0 ? 4 : 2);
                    if ((flags & 0x0008) != 0) p += 2;
                    else if ((flags & 0x0040) != 0) p += 4;
                    else if ((flags & 0x0080) != 0) p += 8;
                    if ((flags & 0x0020) == 0)
                    {
                        break;
                    }
                }
            }

            var newGlyf = new MemoryStream();
            var newLoca = new MemoryStream();
            for (int g = 0; g <= numGlyphs; g++)
            {
                if (longOffsets)
                {
                    WriteUInt32(newLoca, (uint)newGlyf.Length);
                }
                else
                {
                    WriteUInt16(newLoca, (int)(newGlyf.Length / 2));
                }
                if (g < numGlyphs && keep[g])
                {
                    int start = offset(g), end = Math.Min(offset(g + 1), glyf.Length);
                    if (end > start)
                    {
                        newGlyf.Write(glyf, start, end - start);
                        // short offsets count words: each glyph starts on an even byte
                        while ((newGlyf.Length & (longOffsets ? 3 : 1)) != 0)
                        {
                            newGlyf.WriteByte(0);
                        }
                    }
                }
            }
            tables[iglyf] = new KeyValuePair<string, byte[]>("glyf", newGlyf.ToArray());
            tables[iloca] = new KeyValuePair<string, byte[]>("loca", newLoca.ToArray());
        }

        static int ReadUInt16(byte[] b, int at)
        {
            return (b[at] << 8) | b[at + 1];
        }

        static uint ReadUInt32(byte[] b, int at)
        {
            return ((uint)b[at] << 24) | ((uint)b[at + 1] << 16) | ((uint)b[at + 2] << 8) | b[at + 3];
        }

        static byte[] ReadTable(FontSubSet fss, string tag)
        {
            Stream s;
            try
            {
                s = fss.GetFontTableStream(tag);
            }
            catch (NotSupportedException)
            {
                return null;
            }
            if (s == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream();
            s.CopyTo(ms);
            return ms.ToArray();
        }

        static uint CheckSum(byte[] data)
        {
            uint sum = 0;
            for (int i = 0; i < data.Length; i += 4)
            {
                uint v = 0;
                for (int j = 0; j < 4; j++)
                {
                    v = (v << 8) | (i + j < data.Length ? data[i + j] : (byte)0);
                }
                sum += v;
            }
            return sum;
        }

        static void WriteUInt16(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static void WriteUInt32(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }
    }
}
