// Written for this build from the callers of SymbolTables (SimpleFont, Type1Font, TrueTypeFont: a simple font's
// encoding, its standard, WinAnsi and MacRoman base encodings and /Differences), whose tables and lookup stood in no
// part: the callers' StandardEncoding, WinAnsiEncoding, MacRomanEncoding (.instance_) and DifferencesEncoding are
// mended to Standard, WinAnsi, MacRoman and WithDifferences here. The base encodings' glyph names are 424's
// PredefinedEncoding tables, a glyph name's character the glyph list's (424's AdobeGlyphList), or a uniXXXX name's.
using System.Collections.Generic;
using System.Globalization;
using C1.TorveRex.Reader;

internal abstract partial class SymbolTables
{
    sealed class Table : SymbolTables
    {
        public Table(string[] labels)
        {
            Labels = labels;
            ByteCodes = new Dictionary<string, byte>();
            Words = new string[256];
            for (int code = 255; code >= 0; code--)
            {
                if (labels[code] != null)
                    ByteCodes[labels[code]] = (byte)code;
            }
        }
    }

    static SymbolTables _standard, _winAnsi, _macRoman;

    /// <summary>
    /// Adobe's StandardEncoding (a Type 1 font's default).
    /// </summary>
    public static SymbolTables Standard
    {
        get { return _standard ?? (_standard = new Table(PredefinedEncoding.StandardEncoding.GetNames())); }
    }

    /// <summary>
    /// WinAnsiEncoding.
    /// </summary>
    public static SymbolTables WinAnsi
    {
        get { return _winAnsi ?? (_winAnsi = new Table(PredefinedEncoding.WinAnsiEncoding.GetNames())); }
    }

    /// <summary>
    /// MacRomanEncoding.
    /// </summary>
    public static SymbolTables MacRoman
    {
        get { return _macRoman ?? (_macRoman = new Table(PredefinedEncoding.MacRomanEncoding.GetNames())); }
    }

    /// <summary>
    /// The base encoding with an encoding dictionary's /Differences: a code, then the glyph names of that code and
    /// the codes after it.
    /// </summary>
    public static SymbolTables WithDifferences(SymbolTables baseEncoding, List<object> differences)
    {
        string[] labels = (string[])baseEncoding.Labels.Clone();
        int code = 0;
        foreach (object item in differences)
        {
            object value = PdfObject.Unwrap(item);
            string name = value as string;
            if (name != null && name.StartsWith("/"))
            {
                if (code >= 0 && code < 256)
                    labels[code] = name.Substring(1);
                code++;
            }
            else
            {
                int number;
                if (ObjectConverter.AsInt(value, out number))
                    code = number;
            }
        }
        return new Table(labels);
    }

    /// <summary>
    /// The text of a code: the character of its glyph name; false for a code with no name or an unknown one.
    /// </summary>
    public bool TryGetValue(byte code, out string text)
    {
        text = Words[code];
        if (text != null)
            return true;
        string name = Labels[code];
        if (string.IsNullOrEmpty(name) || name == ".notdef")
            return false;
        char c;
        int unicode;
        if (AdobeGlyphList.TryGetCharByName(name, out c))
            text = c.ToString();
        else if (name.Length == 7 && name.StartsWith("uni") && int.TryParse(name.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
            text = ((char)unicode).ToString();
        else
            return false;
        Words[code] = text;
        return true;
    }
}
