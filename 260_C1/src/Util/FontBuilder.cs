// Written for this build from its caller (PdfFont.WriteSubSet, which embeds a TrueType font as FontFile2): no UWP part
// holds it. It builds a TrueType font file from the tables the font subset reads. The glyph outlines are kept whole
// (every glyph stays at its index, so the Identity CID-to-glyph mapping of the caller holds); with subset set only
// the tables a PDF renderer reads for an embedded CID font are written.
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
            foreach (var t in tables)
            {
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
            return ms.ToArray();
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
