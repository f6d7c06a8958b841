/*
 * Parses the fixed 54-byte header table, tagged head, and keeps its fields; only UnitsPerEm and
 * IndexToLocFormat are exposed to other classes.
 */
using C1.Win.Interop;

internal class OpenTypeFotnHeaderTable : NamedRecord
{
    private FontVersion _version;
    private int _fontRevision;
    private uint _checkSumAdjustment, _magicNumber;
    private ushort _flags, _unitsPerEm;
    private long _created, _modified;
    private Rect _bounds; // xMin ,yMin , xMax ,yMax
    private ushort _macStyle, _lowestRecPPEM;
    private short _fontDirectionHint;
    private short _indexToLocFormat;
    private short _glyphDataFormat;

    public OpenTypeFotnHeaderTable()
    {
        Name = "head";
    }

    private FontVersion Version
    {
        get { return _version; }
        set { _version = value; }
    }

    private int FontRevision
    {
        get { return _fontRevision; }
        set { _fontRevision = value; }
    }

    private ushort Flags
    {
        get { return _flags; }
        
        set { _flags = value; }
    }
    
    /// <summary>
    /// Design units per em, the scale between glyph coordinates and the em size.
    /// </summary>
    public ushort UnitsPerEm
    {
        get { return _unitsPerEm; }
        
        set { _unitsPerEm = value; }
    }

    private Rect Bounds
    {
        get { return _bounds; }

        set { _bounds = value; }
    }

    private ushort MacStyle
    {
        get { return _macStyle; }
        
        set { _macStyle = value; }
    }
    
    /// <summary>
    /// 0 means 16-bit offsets stored as half their value, and any other value means 32-bit offsets,
    /// which is how OpenTypeIndexToLocationTable reads its own setting.
    /// </summary>
    public short IndexToLocFormat
    {
        get { return _indexToLocFormat; }
        
        set { _indexToLocFormat = value; }
    }

    public override void Read(FontDataReader reader)
    {
        // Fields are read in file order, so the order of these calls must match the table layout:
        // version, revision, checksum adjustment, magic number, flags, units per em, two 64-bit
        // timestamps, the four bounds, then the trailing 16-bit fields.
        ushort temp = reader.ReadUInt16();
        ushort tempb = reader.ReadUInt16();
        // The version is two 16-bit halves kept together in a FontVersion.
        Version = new FontVersion(temp, tempb);
        FontRevision = reader.ReadInt32();
        _checkSumAdjustment = reader.ReadUInt32();
        _magicNumber = reader.ReadUInt32();
        Flags = reader.ReadUInt16();
        UnitsPerEm = reader.ReadUInt16();
        _created = reader.ReadInt64();
        _modified = reader.ReadInt64();
        short xMin = reader.ReadInt16();
        short yMin = reader.ReadInt16();
        short xMax = reader.ReadInt16();
        short yMax = reader.ReadInt16();
        // The bounds are built from the (xMin, yMin) and (xMax, yMax) corners.
        Bounds = new Rect(new Point(xMin, yMin), new Point(xMax, yMax));
        MacStyle = reader.ReadUInt16();
        _lowestRecPPEM = reader.ReadUInt16();
        _fontDirectionHint = reader.ReadInt16();
        IndexToLocFormat = reader.ReadInt16();
        _glyphDataFormat = reader.ReadInt16();
    }
}
