// Written for this build from its caller, Type1Font (a standard font's widths by glyph name): the lookup of the
// standard 14 fonts' metrics. Its table is CidDefinitions.StandardFonts.cs' itemsByName, filled by its static constructor with
// CidDefinitions.a()…p(), which stood in no part: they are generated from Adobe's Core 14 AFM files in
// CidDefinitions.Metrics.cs, on the constructor below.
using System.Collections.Generic;

internal partial class CidDefinitions
{
    readonly Dictionary<string, CidRecord> records = new Dictionary<string, CidRecord>();

    /// <summary>
    /// A standard font's metrics: each glyph name's width (in 1/1000 em), the two lists in the same order.
    /// </summary>
    CidDefinitions(string name, string[] labels, int[] numbers)
    {
        this.name = name;
        for (int i = 0; i < labels.Length; i++)
            records.Add(labels[i], new CidRecord { Label = labels[i], Number = numbers[i] });
    }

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
