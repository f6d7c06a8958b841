/// <summary>
/// Parses the fixed sfnt header at the start of the font: a four-byte version tag, then the table
/// count and three binary-search fields. The first four bytes are read twice: once as text to
/// detect the OTTO signature that marks CFF outlines, and again as the two version numbers.
/// </summary>
internal class SfntHeader : BinaryRecord
{
    private ushort majorVersion = default(ushort);

    private ushort minorVersion = default(ushort);

    private ushort tableCount = default(ushort);

    private ushort searchRange = default(ushort);

    private ushort entrySelector = default(ushort);

    private ushort rangeShift = default(ushort);

    private bool hasOttoSignature = default(bool);

    public ushort MajorVersion
    {
        get
        {
            return majorVersion;
        }
        set
        {
            majorVersion = value;
        }
    }

    public ushort MinorVersion
    {
        get
        {
            return minorVersion;
        }
        set
        {
            minorVersion = value;
        }
    }

    public ushort TableCount
    {
        get
        {
            return tableCount;
        }
        set
        {
            tableCount = value;
        }
    }

    public ushort SearchRange
    {
        get
        {
            return searchRange;
        }
        set
        {
            searchRange = value;
        }
    }

    public ushort EntrySelector
    {
        get
        {
            return entrySelector;
        }
        set
        {
            entrySelector = value;
        }
    }

    public ushort RangeShift
    {
        get
        {
            return rangeShift;
        }
        set
        {
            rangeShift = value;
        }
    }

    public bool HasOttoSignature
    {
        get
        {
            return hasOttoSignature;
        }
        set
        {
            hasOttoSignature = value;
        }
    }

    public override void Read(FontDataReader reader)
    {
        // Read rewinds to this position after the tag check, so it must be called with the reader
        // at the header's first byte. It leaves the reader just past the twelve header bytes,
        // where the table directory starts.
        long start = reader.Position;
        this.HasOttoSignature = ((FontValueConverter.TagToString(reader.ReadUInt32()) == "OTTO") ? true : false);
        reader.Position = start;
        this.MajorVersion = reader.ReadUInt16();
        this.MinorVersion = reader.ReadUInt16();
        // OpenTypeFont sizes its table directory from this count.
        this.TableCount = reader.ReadUInt16();
        this.SearchRange = reader.ReadUInt16();
        this.EntrySelector = reader.ReadUInt16();
        this.RangeShift = reader.ReadUInt16();
    }
}
