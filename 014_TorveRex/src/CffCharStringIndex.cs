/// <summary>
/// Lazily turns each index entry into a CffFont2. Read sizes the cache array from Count. GetFont
/// parses entry i on first request, starting at Offset plus Offsets[i] and spanning
/// GetDataLength(i) bytes, then returns the cached object on later calls.
/// </summary>
internal class CffCharStringIndex : CffIndexBase
{
    private CffFont2[] _cffFonts;

    public CffFont2[] CffFonts
    {
        get { return _cffFonts; }
        private set { _cffFonts = value; }
    }

    public CffCharStringIndex(long offset)
        : base(offset)
    {
    }

    public CffFont2 GetFont(FontDataReader reader, ushort i)
    {
        if (CffFonts[i] == null)
        {
            CffFonts[i] = CreateFont(reader, i);
        }

        return CffFonts[i];
    }

    private CffFont2 CreateFont(FontDataReader reader, ushort i)
    {
        CffFont2 data = new CffFont2(Offset + Offsets[i], GetDataLength(i), reader);
        reader.ParseAt(data);
        return data;
    }

    public override void Read(FontDataReader reader)
    {
        base.Read(reader);
        if (Count != 0)
        {
            // When Count is zero the array stays null, so GetFont must not be called on an empty
            // index.
            CffFonts = new CffFont2[Count];
        }
    }
}
