namespace GrapeCity.Documents.Text.TU
{
    // Written from its callers (the embedded bitmap tables' subsetter, FontFileReader.EBDT.cs): the record of a
    // written table.

    /// <summary>
    /// A table written into a font file: its tag and where its bytes stand.
    /// </summary>
    internal class TableRec
    {
        public TableTag Tag;
        public int Offset;
        public int Length;
    }
}

namespace GrapeCity.Documents.Text
{
    /// <summary>
    /// A font table's tag, as the four ASCII bytes read big-endian: the tables the subsetter writes and those
    /// a font's <see cref="Font.CreateFontTables"/> loads.
    /// </summary>
    internal enum TableTag : uint
    {
        EBDT = 0x45424454, // 'EBDT'
        EBLC = 0x45424C43, // 'EBLC'
        CBDT = 0x43424454, // 'CBDT'
        CBLC = 0x43424C43, // 'CBLC'
        hmtx = 0x686D7478, // 'hmtx'
        vmtx = 0x766D7478, // 'vmtx'
        cmap = 0x636D6170, // 'cmap'
        glyf = 0x676C7966, // 'glyf'
        post = 0x706F7374, // 'post'
        CFF = 0x43464620, // 'CFF '
    }

    // Written from their callers (FontFileReader.EBDT.cs): the embedded bitmap tables' records as the OpenType
    // EBLC/EBDT (and colour CBLC/CBDT) formats lay them out, each read from its bytes and written back as it was.

    /// <summary>
    /// A font table the subsetter reads and writes.
    /// </summary>
    internal interface IFontTable
    {
    }

    /// <summary>
    /// A glyph bitmap's small metrics (5 bytes): height, width, bearings and advance in one direction.
    /// </summary>
    internal class SmallGlyphMetrics
    {
        internal unsafe SmallGlyphMetrics(byte* p)
        {
            Height = p[0];
            Width = p[1];
            BearingX = (sbyte)p[2];
            BearingY = (sbyte)p[3];
            Advance = p[4];
        }

        public byte Height { get; }
        public byte Width { get; }
        public sbyte BearingX { get; }
        public sbyte BearingY { get; }
        public byte Advance { get; }

        internal void Serialize(FontWriter fw)
        {
            fw.WriteBYTE(Height);
            fw.WriteBYTE(Width);
            fw.WriteSBYTE(BearingX);
            fw.WriteSBYTE(BearingY);
            fw.WriteBYTE(Advance);
        }
    }

    /// <summary>
    /// A glyph bitmap's big metrics (8 bytes): height, width, the horizontal and the vertical bearings and advances.
    /// </summary>
    internal class BigGlyphMetrics
    {
        internal unsafe BigGlyphMetrics(byte* p)
        {
            Height = p[0];
            Width = p[1];
            HoriBearingX = (sbyte)p[2];
            HoriBearingY = (sbyte)p[3];
            HoriAdvance = p[4];
            VertBearingX = (sbyte)p[5];
            VertBearingY = (sbyte)p[6];
            VertAdvance = p[7];
        }

        public byte Height { get; }
        public byte Width { get; }
        public sbyte HoriBearingX { get; }
        public sbyte HoriBearingY { get; }
        public byte HoriAdvance { get; }
        public sbyte VertBearingX { get; }
        public sbyte VertBearingY { get; }
        public byte VertAdvance { get; }

        internal void Serialize(FontWriter fw)
        {
            fw.WriteBYTE(Height);
            fw.WriteBYTE(Width);
            fw.WriteSBYTE(HoriBearingX);
            fw.WriteSBYTE(HoriBearingY);
            fw.WriteBYTE(HoriAdvance);
            fw.WriteSBYTE(VertBearingX);
            fw.WriteSBYTE(VertBearingY);
            fw.WriteBYTE(VertAdvance);
        }
    }

    /// <summary>
    /// A strike's line metrics in one direction (12 bytes, the last two padding).
    /// </summary>
    internal class SbitLineMetrics
    {
        readonly byte[] _bytes = new byte[12];

        internal unsafe SbitLineMetrics(byte* p)
        {
            for (int i = 0; i < 12; i++)
                _bytes[i] = p[i];
        }

        public sbyte Ascender => (sbyte)_bytes[0];
        public sbyte Descender => (sbyte)_bytes[1];
        public byte WidthMax => _bytes[2];

        internal void Serialize(FontWriter fw)
        {
            fw.WriteDATA(_bytes);
        }
    }

    /// <summary>
    /// A component of a composite bitmap glyph (formats 8 and 9): the component glyph and its offset.
    /// </summary>
    internal struct GlyphComponent
    {
        internal const int Size = 4;

        internal unsafe GlyphComponent(ref byte* p)
        {
            GlyphCode = BE.ReadUSHORT(p);
            XOffset = (sbyte)p[2];
            YOffset = (sbyte)p[3];
            p += Size;
        }

        public ushort GlyphCode;
        public sbyte XOffset;
        public sbyte YOffset;

        internal void Serialize(FontWriter fw)
        {
            fw.WriteUSHORT(GlyphCode);
            fw.WriteSBYTE(XOffset);
            fw.WriteSBYTE(YOffset);
        }
    }
}
