/// <summary>
/// One sixteen-byte table directory entry: tag, checksum, offset and length, each a big-endian uint
/// read in that order.
/// </summary>
internal class TableRecord : BinaryRecord
{
    private uint tagCode = default(uint);

    private uint checksum = default(uint);

    private uint offset = default(uint);

    private uint length = default(uint);

    /// <summary>
    /// Computed from TagCode on every access, so setting TagCode changes Tag; FindTable compares
    /// this text exactly.
    /// </summary>
    public string Tag
    {
        get
        {
            return FontValueConverter.TagToString(this.TagCode);
        }
    }

    public uint TagCode
    {
        get
        {
            return tagCode;
        }
        set
        {
            tagCode = value;
        }
    }

    public uint Checksum
    {
        get
        {
            return checksum;
        }
        set
        {
            checksum = value;
        }
    }

    public uint Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }

    public uint Length
    {
        get
        {
            return length;
        }
        set
        {
            length = value;
        }
    }

    public override void Read(FontDataReader reader)
    {
        this.TagCode = reader.ReadUInt32();
        this.Checksum = reader.ReadUInt32();
        // Offset counts from the start of the file, and OpenTypeFont assigns it straight to its
        // reader's Position.
        this.Offset = reader.ReadUInt32();
        this.Length = reader.ReadUInt32();
    }
}
