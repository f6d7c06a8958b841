/// <summary>
/// Immutable pair of version numbers; ToString joins them with a dot, so major 1 and minor 0 print
/// as 1.0.
/// </summary>
internal struct FontVersion
{
    private ushort major;

    private ushort minor;

    public FontVersion(ushort major, ushort minor)
    {
        this.major = major;
        this.minor = minor;
    }

    public ushort Major
    {
        get
        {
            return major;
        }
    }

    public ushort Minor
    {
        get
        {
            return minor;
        }
    }

    public override string ToString()
    {
        return this.Major.ToString() + "." + this.Minor.ToString();
    }
}
