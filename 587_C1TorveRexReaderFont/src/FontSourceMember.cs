/*
 * Defines small font-model types: an abstract member that fills itself from a FontSourceReader, a
 * glyph record, a table with a tag, the sfnt header reader, and a container that attaches a
 * transform to glyph outline geometry.
 */
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader.Font
{
    internal abstract class FontSourceMember
    {
        public abstract void Parser(FontSourceReader reader);
    }

    internal class GlyphObject
    {
        public ushort GlyphIndex { get; set; }

        public C1PathGeometry Outlines { get; set; }

        public double FontSize { get; set; }
    }

    internal abstract class TableMember : FontSourceMember
    {
        public string TableName { get; set; }
    }

    internal class OffsetTable : FontSourceMember
    {

        public OffsetTable()
        {
        }

        public ushort MajorVersion { get; set; }

        public ushort MinorVersion { get; set; }

        public ushort NumTables { get; set; }

        public ushort SearchRange { get; set; }

        public ushort EntrySelector { get; set; }

        public ushort RangeShift { get; set; }
        public bool HasCFFData { get; set; }
        /// <summary>
        /// Reads the first four bytes as a tag to detect an "OTTO" signature, then rewinds so the
        /// version and count fields are read from the same start.
        /// </summary>
        public override void Parser(FontSourceReader reader)
        {
            var off = reader.Offset;
            HasCFFData = Util.IntToString(reader.GetULong()) == "OTTO";
            reader.Offset = off;

            MajorVersion = reader.GetUShort();
            MinorVersion = reader.GetUShort();
            NumTables = reader.GetUShort();
            SearchRange = reader.GetUShort();
            EntrySelector = reader.GetUShort();
            RangeShift = reader.GetUShort();
        }
    }

    internal class GlyphOutlines
    {
        public int? Width { get; set; }
        public C1PathGeometry Data { get; private set; }
        public GlyphOutlines(C1PathGeometry data, C1Matrix matrix, int? width)
        {
            Data = data;
            Width = width;
            // The 1000× scale is applied before the given matrix, because AppendMatrix applies its
            // first argument first; with null data no transform is set.
            C1Matrix m = new C1Matrix(1000, 0, 0, 1000, 0, 0);
            if (Data != null)
            {
                Data.SetTransforMatrix(C1Matrix.AppendMatrix(m, matrix));
            }
        }
    }
}
