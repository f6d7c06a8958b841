/*
 * Abstract base for PDF fonts. It provides a factory that picks the subclass from /Subtype and a
 * resolver that turns a base font name plus an optional descriptor into a FontInfo. The static
 * constructor fills a list of style keywords and two case-insensitive maps of installed family
 * names, one of them keyed by the name with spaces removed. Any failure while listing fonts is
 * swallowed, leaving the maps as far as they got. ResolveFont fills missing style values from
 * keywords after the name. It then maps the family to an installed one through aliases, exact
 * names, names without spaces, and substring matches.
 */
using C1.TorveRex.Reader;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

internal abstract class PdfFontBase
{
    /// <summary>
    /// A null field means the keyword says nothing about that property.
    /// </summary>
    private class FontStyleAlias
    {
        public string Keyword;
        public PdfFontWeight? Weight;
        public PdfFontStretch? Stretch;
        public bool? Italic;

        public FontStyleAlias(string keyword, PdfFontWeight? weight, PdfFontStretch? stretch, bool? italic)
        {
            this.Keyword = keyword;
            this.Weight = weight;
            this.Stretch = stretch;
            this.Italic = italic;
        }
    }

    /// <summary>
    /// Checked in list order. A property is only set while it is still null, so the first matching
    /// keyword wins for each property.
    /// </summary>
    static readonly List<FontStyleAlias> _Metrics = new List<FontStyleAlias>();
    static readonly Dictionary<string, bool> _InstalledFontNames = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<string, string> _InstalledFontNameWithoutSpace = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public PdfObject FontDictionary;
    public string BaseFontName;

    public abstract FontInfo GetFontInfo();
    public abstract string DecodeBytes(byte[] source);
    public abstract void MeasureText(byte[] source, out double effectiveMeasurement, out int bytesCouldMeasured, out int bytesCouldBlank);

    static PdfFontBase()
    {
        // Keywords are matched case-sensitively with Contains. "It" therefore also matches
        // "Italic", and "Ob" matches "Oblique".
        _Metrics.Add(new FontStyleAlias("Bold", PdfFontWeight.Bold, null, null));
        _Metrics.Add(new FontStyleAlias("Gras", PdfFontWeight.Bold, null, null));
        _Metrics.Add(new FontStyleAlias("-Bd", PdfFontWeight.Bold, null, null));
        _Metrics.Add(new FontStyleAlias("It", null, null, true));
        _Metrics.Add(new FontStyleAlias("Ob", null, null, true));

        try
        {
            using (var installedFonts = new InstalledFontCollection())
            {
                foreach (FontFamily fontFamily in installedFonts.Families)
                {
                    string fontFamilyName = fontFamily.Name;
                    // Because the comparer ignores case, families that differ only in case share
                    // one key.
                    _InstalledFontNames[fontFamilyName] = true;
                    string strippedName = fontFamilyName.Replace(" ", string.Empty);
                    // Maps a name without spaces back to the real family, for example
                    // "TimesNewRoman" to "Times New Roman". A later family with the same stripped
                    // name overwrites an earlier one.
                    _InstalledFontNameWithoutSpace[strippedName] = fontFamilyName;
                }
            }
        }
        catch
        {
        }
    }

    public PdfFontBase(PdfObject props)
    {
        FontDictionary = props;
        BaseFontName = props.GetName("/BaseFont");
    }
    public virtual bool IsVertical { get { return false; } }
    public static FontInfo ResolveFont(string baseFont, FontDescriptor2 descriptor)
    {
        FontInfo d;
        if (descriptor != null)
        {
            d = descriptor.ToFontInfo();
        }
        else
        {
            d = default(FontInfo);
        }

        // Returns at once when the descriptor already supplied the family and all three style
        // values.
        if (!string.IsNullOrEmpty(d.FontFamily) && d.IsItalic.HasValue && d.Stretch.HasValue && d.Weight.HasValue)
            return d;

        if (string.IsNullOrEmpty(baseFont))
            return d;

        // Drops a subset tag: "/ABCDEF+Arial,Bold" becomes "Arial,Bold". Without a '+', only the
        // leading '/' is removed.
        var fontNameStartIndex = baseFont.IndexOf('+');
        if (fontNameStartIndex >= 0)
            baseFont = baseFont.Substring(fontNameStartIndex + 1);
        else if (baseFont.StartsWith("/"))
            baseFont = baseFont.Substring(1);

        // The family name is the run of leading letters and digits, and the rest is style text.
        // "Arial,Bold" splits into "Arial" and ",Bold", which sets Weight to Bold.
        // "Arial-BoldItalic" matches both "Bold" and "It".
        fontNameStartIndex = 0;
        while (fontNameStartIndex < baseFont.Length && char.IsLetterOrDigit(baseFont[fontNameStartIndex]))
            ++fontNameStartIndex;
        if (fontNameStartIndex < baseFont.Length)
        {
            string styleText = baseFont.Substring(fontNameStartIndex);
            baseFont = baseFont.Substring(0, fontNameStartIndex);

            if (!d.IsItalic.HasValue || !d.Stretch.HasValue || !d.Weight.HasValue)
            {
                foreach (var metric in _Metrics)
                {
                    if (!styleText.Contains(metric.Keyword))
                        continue;
                    if (metric.Italic.HasValue && !d.IsItalic.HasValue)
                        d.IsItalic = metric.Italic;
                    if (metric.Stretch.HasValue && !d.Stretch.HasValue)
                        d.Stretch = metric.Stretch;
                    if (metric.Weight.HasValue && !d.Weight.HasValue)
                        d.Weight = metric.Weight;
                }
            }
        }

        // The name is used as the family only when the descriptor gave none.
        bool isFontFamilyUnknown = string.IsNullOrEmpty(d.FontFamily);
        if (isFontFamilyUnknown)
        {
            d.FontFamily = baseFont;
        }

        // These aliases apply even to a family taken from the descriptor, and they ignore case.
        // "Times-Roman" is cut to "Times" above and so becomes "Times New Roman".
        if (string.Compare(d.FontFamily, "Times", true) == 0)
        {
            d.FontFamily = "Times New Roman";
            return d;
        }
        if (string.Compare(d.FontFamily, "Helvetica", true) == 0)
        {
            d.FontFamily = "Arial";
            return d;
        }

        // A family that came from the descriptor is returned as it is; only a family taken from
        // the name is matched against installed fonts below.
        if (!isFontFamilyUnknown)
            return d;

        bool isInstalled;
        if (_InstalledFontNames.TryGetValue(d.FontFamily, out isInstalled))
            return d;

        string fontFamily;
        if (_InstalledFontNameWithoutSpace.TryGetValue(d.FontFamily, out fontFamily))
        {
            d.FontFamily = fontFamily;
            return d;
        }
        // Last resort: a match in either direction, first with the installed name as is and then
        // with its spaces removed. The first key met while enumerating wins, so "ArialMT" can
        // resolve to an installed "Arial".
        foreach (var kv in _InstalledFontNames)
        {
            var fontName = kv.Key;
            if (string.IsNullOrWhiteSpace(fontName))
                continue;
            if (d.FontFamily.IndexOf(fontName, StringComparison.OrdinalIgnoreCase) >= 0
                || fontName.IndexOf(d.FontFamily, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                d.FontFamily = fontName;
                return d;
            }
            var fontNameWithoutSpace = fontName.Replace(" ", string.Empty);
            if (d.FontFamily.IndexOf(fontNameWithoutSpace, StringComparison.OrdinalIgnoreCase) >= 0
                || fontNameWithoutSpace.IndexOf(d.FontFamily, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                d.FontFamily = fontName;
                return d;
            }
        }

        // With no match, the family stays the stripped name taken from the font.
        return d;
    }

    /// <summary>
    /// /CIDFontType0 maps to IdentityCidFont and /CIDFontType2 to CidToGidFont. Any other or
    /// missing subtype throws NotSupportedException.
    /// </summary>
    public static PdfFontBase CreateFont(PdfObject props)
    {
        switch (props.GetName("/Subtype"))
        {
            case "/Type1":
                return new Type1Font(props);
            case "/MMType1":
                return new MultipleMasterType1Font(props);
            case "/TrueType":
                return new TrueTypeFont(props);
            case "/Type0":
                return new CompositeFont(props);
            case "/CIDFontType0":
                return new IdentityCidFont(props);
            case "/CIDFontType2":
                return new CidToGidFont(props);
            case "/Type3":
                return new Type3Font(props);
            default:
                throw new NotSupportedException();
        }
    }
}
