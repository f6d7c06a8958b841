/// <summary>
/// Binary record that remembers where it starts, so FontDataReader.ParseAt can jump there and read
/// it.
/// </summary>
internal abstract class OffsetEntry : BinaryRecord
{
    private long offset = default(long);

    public long Offset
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

    public OffsetEntry(long offset)
    {
        this.Offset = offset;
    }
}
