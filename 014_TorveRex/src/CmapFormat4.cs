/// <summary>
/// Parses a segmented cmap subtable and maps codes through its segments. Read reads the parallel
/// endCode, startCode, idDelta and idRangeOffset arrays, records the smallest start code as
/// FirstCode, and builds one segment per entry. For segments whose idRangeOffset is non-zero, it
/// also copies their glyph IDs. GetGlyphIndex scans the segments in stored order and uses the first
/// one whose range contains the code.
/// </summary>
internal class CmapFormat4 : CmapSubtable
{
    private CmapFormat4Segment[] _segments = null;
    private ushort _firstCode;

    public override void Read(FontDataReader reader)
    {
        base.Read(reader);
        // The stored count is the segment count times two, so it is halved.
        ushort segumentCount = (ushort)(reader.ReadUInt16() / 2);
        reader.ReadUInt16(); // searchRange
        reader.ReadUInt16(); // entrySelector
        reader.ReadUInt16(); // rangeShift

        this._segments = new CmapFormat4Segment[segumentCount];

        ushort[] endCode = new ushort[segumentCount];
        ushort[] startCode = new ushort[segumentCount];
        short[] idDelta = new short[segumentCount];
        ushort[] idRangeOffset = new ushort[segumentCount];

        for (int i = 0; i < segumentCount; i++)
        {
            endCode[i] = reader.ReadUInt16();
        }

        // reservedPad
        reader.ReadUInt16();

        // Starts at the maximum so that the loop keeps the smallest start code.
        this._firstCode = ushort.MaxValue;
        for (int i = 0; i < segumentCount; i++)
        {
            startCode[i] = reader.ReadUInt16();
            if (this._firstCode > startCode[i])
            {
                this._firstCode = startCode[i];
            }
        }

        for (int i = 0; i < segumentCount; i++)
        {
            idDelta[i] = reader.ReadInt16();
        }

        for (int i = 0; i < segumentCount; i++)
        {
            idRangeOffset[i] = reader.ReadUInt16();
            // idRangeOffset is unsigned, so this branch runs only for zero, where the glyph is the
            // code plus idDelta.
            if (idRangeOffset[i] <= 0)
            {
                this._segments[i] = new CmapFormat4Segment(startCode[i], endCode[i], idDelta[i]);
                continue;
            }

            // idRangeOffset counts bytes from its own entry. Position has already moved past that
            // two-byte entry, so 2 is subtracted; an entry at 1000 holding 40 points to 1040.
            int offset = (int)(reader.Position - 2) + idRangeOffset[i];
            int count = endCode[i] - startCode[i] + 1;
            ushort[] glyphIdArray = new ushort[count];

            // The reader jumps into the glyph ID array and is restored afterwards, so the next
            // idRangeOffset is read from the right place.
            long position = reader.Position;
            for (int j = 0; j < count; j++)
            {
                reader.Position = offset + j * 2;
                glyphIdArray[j] = reader.ReadUInt16();
            }

            reader.Position = position;
            this._segments[i] = new CmapFormat4Segment(startCode[i], endCode[i], idDelta[i], glyphIdArray);
        }
    }

    public override ushort GetGlyphIndex(ushort code)
    {
        ushort gid = 0;
        foreach (CmapFormat4Segment segment in this._segments)
        {
            if (segment.startCode <= code && code <= segment.endCode)
            {
                if (segment.hasGlyphIdArray)
                {
                    gid = (ushort)(segment.glyphIds[code - segment.startCode] + segment.idDelta);
                }
                else
                {
                    // Example: code 65 in a segment with idDelta -29 gives glyph 36.
                    gid = (ushort)(code + segment.idDelta);
                }

                break;
            }
        }

        // Codes that fall in no segment return 0.
        return gid;
    }

    public override ushort FirstCode
    {
        get
        {
            return this._firstCode;
        }
    }
}
