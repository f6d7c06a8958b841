/*
 * Gives on-demand access to glyph outlines. GetGlyph looks up a glyph's offset in the location
 * table, moves the shared reader there, creates and reads the glyph record, and caches it by
 * index. Read is unsupported because the table is never parsed as a whole.
 */
using System;
using System.Collections.Generic;

internal class OpenTypeGlyphTable : NamedRecord
{
    private OpenTypeIndexToLocationTable _locationTable;
    private TableRecord _indexToLocTable;
    private FontDataReader _reader;
    private Dictionary<ushort, OpenTypeGlyphDataBase> _glyphBase;

    public OpenTypeGlyphTable(OpenTypeIndexToLocationTable locationTable, TableRecord indexToLocTable, FontDataReader reader)
    {
        Name = "glyf";
        this._locationTable = locationTable;
        this._indexToLocTable = indexToLocTable;
        this._reader = reader;
        _glyphBase = new Dictionary<ushort, OpenTypeGlyphDataBase>();
    }

    public OpenTypeGlyphDataBase GetGlyph(ushort glyphIndex)
    {
        OpenTypeGlyphDataBase glyph = null;
        if (!_glyphBase.TryGetValue(glyphIndex, out glyph))
        {
            // Empty glyphs, indices outside the location table and offsets past the table's length
            // return null and are not cached, so they are looked up again on the next call.
            long glyphOffset = _locationTable.GetGlyphOffset(glyphIndex);
            if (glyphOffset == -1 || _indexToLocTable == null || glyphOffset >= (long)this._indexToLocTable.Length)
            {
                return null;
            }

            // Location offsets are relative to the table start, so the table's own offset is
            // added.
            glyphOffset = glyphOffset + this._indexToLocTable.Offset;
            // This moves the shared reader and does not restore its position.
            _reader.Position = glyphOffset;

            glyph = OpenTypeGlyphDataBase.CreateGlyph(_reader, this);
            if (glyph == null)
            {
                return null;
            }

            glyph.Read(_reader);
            _glyphBase[glyphIndex] = glyph;
        }

        return glyph;
    }

    public override void Read(FontDataReader reader)
    {
        throw new NotSupportedException();
    }
}
