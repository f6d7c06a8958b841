/*
 * Shared base for single-byte PDF fonts, where each byte is one character code from 0 to 255. The
 * constructor reads the descriptor, the encoding (a named base encoding, or a dictionary with an
 * optional base and /Differences), an optional ToUnicode CMap and /Widths. It then calls
 * InitializeWidths so a subclass can supply widths, and as a last step fills a default table.
 * Because InitializeWidths runs inside the base constructor, an override runs before the subclass
 * constructor body. DecodeBytes and MeasureText work byte by byte using these tables.
 */
using System.Linq;
using System.Text;

internal abstract class SimpleFont : PdfFontBase
{
    #region ctor, fields
    /// <summary>
    /// char code (0~255) -> widths
    /// </summary>
    public double[] Widths;
    public FontDescriptor2 Descriptor;
    public SymbolTables Encoding;
    public CMap ToUnicode;

    public SimpleFont(PdfObject props) : base(props)
    {
        // Descriptor is null when /FontDescriptor is missing or is neither a PdfObject nor a
        // dictionary.
        Descriptor = FontDescriptor2.Create(props.Reader, props.GetObject("/FontDescriptor"));
        object encodingObj = props.GetObject("/Encoding");
        if (encodingObj != null)
        {
            var encodingObjName = encodingObj as string;
            if (encodingObjName != null)
            {
                // Only the MacRoman and WinAnsi names are recognised; any other name leaves
                // Encoding null.
                Encoding = GetBaseEncoding(encodingObjName);
            }
            else
            {
                var encodingObjDict = encodingObj as PdfObject;
                if (encodingObjDict != null)
                {
                    var baseEncodingName = encodingObjDict.GetName("/BaseEncoding");
                    if (!string.IsNullOrEmpty(baseEncodingName))
                    {
                        Encoding = GetBaseEncoding(baseEncodingName);
                    }
                    // A dictionary without a usable /BaseEncoding starts from Standard, and
                    // /Differences is applied on top of it.
                    if (Encoding == null)
                    {
                        Encoding = SymbolTables.Standard;
                    }
                    var differences = encodingObjDict.GetList("/Differences");
                    if (differences != null && differences.Count > 0)
                    {
                        Encoding = SymbolTables.WithDifferences(Encoding, differences);
                    }
                }
            }
        }
        var toUnicodeObj = props.GetObject("/ToUnicode") as PdfObject;
        if (toUnicodeObj != null)
        {
            this.ToUnicode = CMap.Parse(toUnicodeObj);
        }

        var widthsArray = props.GetList("/Widths");
        if (widthsArray != null)
        {
            // Entry i of /Widths belongs to code FirstChar + i. With FirstChar 32, the first width
            // goes to code 32.
            int firstChar = props.GetInt("/FirstChar");
            int lastChar = props.GetInt("/LastChar");
            this.Widths = CreateDefaultWidths();
            for (int iWidth = 0; iWidth < widthsArray.Count; ++iWidth)
            {
                // The sum is done in long so that a huge FirstChar can't wrap around to a small
                // index. Codes outside 0–255 are skipped, and codes not covered keep the default
                // width.
                long code = (long)iWidth + firstChar;
                if (code < 0 || code >= this.Widths.Length)
                {
                    continue;
                }
                this.Widths[code] = ObjectConverter.AsDouble(widthsArray[iWidth]);
            }
        }
        // Runs after /Widths is read so that an override can tell whether Widths is already set.
        InitializeWidths();

        if (this.Widths == null)
        {
            // Every path shown builds Widths with CreateDefaultWidths, so it has 256 entries and
            // MeasureText can index it with any byte.
            this.Widths = CreateDefaultWidths();
        }
    }
    /// <summary>
    /// Each entry starts as the descriptor's MissingWidth, or zero when there is none.
    /// </summary>
    protected double[] CreateDefaultWidths()
    {
        var missingWidth = 0.0;
        if (Descriptor != null && Descriptor.MissingWidth.HasValue)
        {
            missingWidth = Descriptor.MissingWidth.Value;
        }
        var result = new double[256];
        for (int i = 0; i < 256; ++i)
        {
            result[i] = missingWidth;
        }
        return result;
    }

    /// <summary>
    /// get <see cref="SymbolTables"/> via PDF name object.
    /// </summary>
    SymbolTables GetBaseEncoding(string name)
    {
        switch (name)
        {
            case "/MacRomanEncoding": return SymbolTables.MacRoman;
            case "/WinAnsiEncoding": return SymbolTables.WinAnsi;
            // Any other name gives null, and the caller decides the fallback.
            default: return null;
        }
    }

    /// <summary>
    /// Hook for subclasses to fill Widths when /Widths is absent; the base does nothing.
    /// </summary>
    protected virtual void InitializeWidths()
    {
    }

    #endregion


    public override FontInfo GetFontInfo()
    {
        return PdfFontBase.ResolveFont(BaseFontName, this.Descriptor);
    }

    public override string DecodeBytes(byte[] source)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < source.Length; ++i)
        {
            sb.Append(DecodeByte(source[i]));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Tries the ToUnicode CMap first, then the encoding table. Failing both, the byte becomes the
    /// char with the same value, so 0xE9 gives U+00E9.
    /// </summary>
    public virtual string DecodeByte(byte source_i)
    {
        string charcode;
        if (this.ToUnicode != null && this.ToUnicode.TryGetUnicode(source_i, out charcode))
        {
            return charcode;
        }
        if (this.Encoding != null && this.Encoding.TryGetValue(source_i, out charcode))
        {
            return charcode;
        }
        return new string(new char[] { (char)source_i });
    }

    public override void MeasureText(byte[] source, out double effectiveMeasurement, out int bytesCouldMeasured, out int bytesCouldBlank)
    {
        effectiveMeasurement = 0;
        bytesCouldMeasured = 0;
        bytesCouldBlank = 0;

        if (source == null || source.Length == 0)
        {
            return;
        }

        // Every byte is one code here, so the measured count equals the byte count.
        bytesCouldMeasured = source.Length;

        for (int i = 0; i < source.Length; ++i)
        {
            // Widths are summed unscaled. Only byte 32 counts as a blank.
            effectiveMeasurement += Widths[source[i]];

            if (source[i] == ' ')
            {
                bytesCouldBlank += 1;
            }
        }
    }
}
