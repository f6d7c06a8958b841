/*
 * Reads a byte-encoding cmap subtable: 256 glyph indices of one byte each, stored after the length
 * and language fields that the base class reads.
 */
using System;

internal class CmapFormat0 : CmapSubtable
{
    private byte[] _arrayGlyphId = new byte[256];

    public override void Read(FontDataReader reader)
    {
        base.Read(reader);
        for (int i = 0; i < this._arrayGlyphId.Length; i++)
        {
            this._arrayGlyphId[i] = reader.ReadByte();
        }
    }

    public override ushort GetGlyphIndex(ushort code)
    {
        ushort gid = 0;
        // Codes 256 and above fall outside the table and map to glyph 0; for example, code 300
        // returns 0.
        if (code >= 0 && code < this._arrayGlyphId.Length)
        {
            gid = this._arrayGlyphId[code];
        }

        return gid;
    }

    public override ushort FirstCode
    {
        // FirstCode is not provided for this format and throws.
        get { throw new NotSupportedException(); }
    }
}
