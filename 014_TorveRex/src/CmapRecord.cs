/// <summary>
/// Holds one cmap encoding record, read as platform ID, encoding ID and a 32-bit offset. SfntFont
/// adds the offset to the cmap table's own offset to find the subtable, and matches the platform
/// and encoding pair in FindSubtable.
/// </summary>
internal class CmapRecord : BinaryRecord
{
    private CmapPlatform _platformId;
    private ushort _encodingId;
    private uint _offset;

    public CmapPlatform Platform
    {
        get
        {
            return this._platformId;
        }
        set
        {
            this._platformId = value;
        }
    }

    public ushort EncodingId
    {
        get
        {
            return this._encodingId;
        }
        set
        {
            this._encodingId = value;
        }
    }

    public uint Offset
    {
        get
        {
            return this._offset;
        }
        set
        {
            this._offset = value;
        }
    }

    public override void Read(FontDataReader reader)
    {
        this.Platform = (CmapPlatform)reader.ReadUInt16();
        this.EncodingId = reader.ReadUInt16();
        this.Offset = reader.ReadUInt32();
    }
}
