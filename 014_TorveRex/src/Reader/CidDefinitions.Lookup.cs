// Written for this build from its caller, Type1Font (a standard font's widths by glyph name): the lookup of the
// standard 14 fonts' metrics. Its table is CidDefinitions.cs' itemsByName; the metrics that CidDefinitions.2.cs'
// static constructor adds (CidDefinitions.a()…p(), with the 14 fonts' widths) stand in no part, so that file stays out
// and no standard font is found: such a font keeps its /Widths or the descriptor's missing width.
using System.Collections.Generic;

internal partial class CidDefinitions
{
    readonly Dictionary<string, CidRecord> records = new Dictionary<string, CidRecord>();

    /// <summary>
    /// The metrics of a standard font by its name (Helvetica-Bold…), or null.
    /// </summary>
    public static CidDefinitions FromFontName(string fontName)
    {
        CidDefinitions metrics;
        return fontName != null && itemsByName.TryGetValue(fontName, out metrics) ? metrics : null;
    }

    /// <summary>
    /// The record (width) of a glyph name, or null.
    /// </summary>
    public CidRecord FindRecord(string label)
    {
        CidRecord record;
        return label != null && records.TryGetValue(label, out record) ? record : null;
    }
}
