/// <summary>
/// Reads the horizontal metrics table and answers advance width queries by glyph index.
/// </summary>
internal class OpenTypeHoriMetricsTable : NamedRecord
{
    private Metrics[] hMetrics;
    private short[] leftSideBearing;
    private ushort _numOfHmetrics;
    private ushort _numGlyphs;
    public OpenTypeHoriMetricsTable()
    {
        Name = "hmtx";
    }

    /// <summary>
    /// NumberOfHMetrics and NumGlyphs must be set before Read, since they size both arrays.
    /// </summary>
    public ushort NumberOfHMetrics
    {
        get { return _numOfHmetrics; }
        set { _numOfHmetrics = value; }
    }

    public ushort NumGlyphs
    {
        get { return _numGlyphs; }
        set { _numGlyphs = value; }
    }

    public override void Read(FontDataReader reader)
    {
        hMetrics = new Metrics[NumberOfHMetrics];
        for (int i = 0; i < NumberOfHMetrics; i++)
        {
            Metrics m = new Metrics();
            m.Read(reader);
            hMetrics[i] = m;
        }
        // Glyphs past the last full metric record have only a left side bearing; the count is
        // clamped at zero when NumGlyphs is smaller.
        int lsbCount = System.Math.Max(0, NumGlyphs - NumberOfHMetrics);
        leftSideBearing = new short[lsbCount];
        for (int i = 0; i < lsbCount; i++)
        {
            leftSideBearing[i] = reader.ReadInt16();
        }
    }

    public ushort GetAdvanceWidth(int gid)
    {
        // Glyphs beyond the records share the last advance width: with 3 records, glyph 10 returns
        // the width of record 2. At least one record is assumed.
        if (gid < hMetrics.Length)
        {
            return hMetrics[gid].AdvanceWidth;
        }

        return hMetrics[(hMetrics.Length - 1)].AdvanceWidth;
    }
}

/// <summary>Metrics</summary>
internal class Metrics : BinaryRecord
{
    private ushort _advanceWidth;
    private short _lsb;

    /// <summary>advanceWidth</summary>
    public ushort AdvanceWidth
    {
        get { return _advanceWidth; }
        private set { _advanceWidth = value; }
    }
    
    /// <summary>lsb</summary>
    public short LeftSideBearing
    {
        get { return _lsb; }
        private set { _lsb = value; }
    }

    /// <summary>
    /// Each record is four bytes: an unsigned advance width, then a signed left side bearing.
    /// </summary>
    public override void Read(FontDataReader reader)
    {
        AdvanceWidth = reader.ReadUInt16();
        LeftSideBearing = reader.ReadInt16();
    }
}
