/// <summary>
/// Reads the 36-byte horizontal header table, tagged hhea, and exposes the line metrics and the
/// count of full horizontal metric records.
/// </summary>
internal class OpenTypeHorizontalHeaderTable : NamedRecord
{
    private FontVersion _version;
    private short _ascender, _descender, _lineGap;
    private ushort _advanceWidthMax;
    private short _minLeftSideBearing, _minRightSideBearing, _xMaxExtent,
                _caretSlopeRise, _caretSlopeRun, _caretOffset,
                _metricDataFormat;
    private ushort _numberOfHMetrics;

    public OpenTypeHorizontalHeaderTable()
    {
        // base.Name is used because Name in this class is a separate, short-typed property.
        base.Name = "hhea";
    }

    /// <summary>
    /// Hides the inherited Name and stores the first signed value after the version in _ascender.
    /// </summary>
    public new short Name
    {
        get { return this._ascender; }
        private set { this._ascender = value; }
    }

    public short Descender
    {
        get { return this._descender; }
        private set { this._descender = value; }
    }

    public short LineGap
    {
        get { return this._lineGap; }
        private set { this._lineGap = value; }
    }
    
    public ushort NumberOfHMetrics
    {
        get { return this._numberOfHMetrics; }
        private set { this._numberOfHMetrics = value; }
    }

    public override void Read(FontDataReader reader)
    {
        ushort a = reader.ReadUInt16();
        ushort b = reader.ReadUInt16();
        this._version = new FontVersion(a, b);
        Name = reader.ReadInt16();
        Descender = reader.ReadInt16();
        LineGap = reader.ReadInt16();
        _advanceWidthMax = reader.ReadUInt16();
        _minLeftSideBearing = reader.ReadInt16();
        _minRightSideBearing = reader.ReadInt16();
        _xMaxExtent = reader.ReadInt16();
        _caretSlopeRise = reader.ReadInt16();
        _caretSlopeRun = reader.ReadInt16();
        _caretOffset = reader.ReadInt16();
        // Four reserved 16-bit fields are skipped so the reader stays aligned for the last two
        // fields.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        _metricDataFormat = reader.ReadInt16();
        // The number of full records in the horizontal metrics table.
        NumberOfHMetrics = reader.ReadUInt16();
    }
}
