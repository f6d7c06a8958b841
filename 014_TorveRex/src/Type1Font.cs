/// <summary>
/// A Type 1 simple font that, when /Widths is absent, takes widths from built-in metrics found by
/// base font name without its leading slash, going through the encoding's glyph names; Encoding
/// defaults to Standard. With no matching metrics, Widths stays null until SimpleFont fills in
/// defaults.
/// </summary>
internal class Type1Font : SimpleFont
{
    public Type1Font(PdfObject props) : base(props)
    {
    }

    protected override void InitializeWidths()
    {
        if (this.Widths != null)
        {
            return;
        }
        if (this.Encoding == null)
        {
            this.Encoding = SymbolTables.Standard;
        }
        var metrics = CidDefinitions.FromFontName(this.BaseFontName.Substring(1));
        if (metrics == null)
        {
            return;
        }
        // Codes whose glyph name is not in the metrics keep the MissingWidth or zero default.
        this.Widths = CreateDefaultWidths();
        SymbolTables encoding = this.Encoding;
        for (int code = 0; code < 256; ++code)
        {
            string glyphName = encoding.Labels[code];
            var record = metrics.FindRecord(glyphName);
            if (record != null)
            {
                this.Widths[code] = record.Number;
            }
        }
    }
}
