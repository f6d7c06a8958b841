/*
 * Represents a Type0 (composite) PDF font made of a descendant CID font, an encoding CMap and an
 * optional ToUnicode CMap. The constructor resolves all three and throws AppException when the
 * descendant font or the encoding can't be found. DecodeBytes and MeasureText both walk the bytes
 * with Encoding.TryReadCode, which reads codes of varying length. Each code is then mapped to a
 * CID. Text comes from ToUnicode or, failing that, from a standard UCS2 CMap chosen by character
 * collection. Widths and vertical metrics come from the descendant font, with a fallback to the
 * encoding's notdef CID.
 */
using System.Collections.Generic;
using System.Text;

internal class CompositeFont : PdfFontBase
{
    /// <summary>
    /// Not null once the constructor returns; the constructor throws instead.
    /// </summary>
    public CidFont DescendantFont;

    /// <summary>
    /// Not null once the constructor returns. It is either a predefined CMap looked up by name or
    /// one parsed from an embedded stream.
    /// </summary>
    public CMap Encoding;
    public CMap ToUnicode;
    public CompositeFont(PdfObject props) : base(props)
    {
        // Only the first entry of /DescendantFonts is used. It may be a PdfObject or an inline
        // dictionary, which is wrapped so CreateFont can read it.
        var descendentFonts = props.GetList("/DescendantFonts");
        if (descendentFonts != null)
        {
            var descendentFontObj = descendentFonts[0] as PdfObject;
            if (descendentFontObj == null)
            {
                var dictObj = descendentFonts[0] as Dictionary<string, object>;
                if (dictObj != null)
                {
                    descendentFontObj = new PdfObject(this.FontDictionary.Reader, -1, -1);
                    descendentFontObj.Value = dictObj;
                }
            }
            if (descendentFontObj != null)
            {
                // CreateFont picks the class from /Subtype and throws NotSupportedException for
                // unknown subtypes. The cast throws InvalidCastException when the result is not a
                // CidFont.
                DescendantFont = (CidFont)PdfFontBase.CreateFont(descendentFontObj);
            }
        }

        if (DescendantFont == null)
        {
            throw new AppException(string.Format("Can not get descendant CID font for Type0 font [{0}].", BaseFontName));
        }

        // /Encoding is either a name of a predefined CMap or an embedded CMap stream. Any other
        // value leaves Encoding null and ends in the exception below.
        var encodingObj = props.GetObject("/Encoding");
        if (encodingObj != null)
        {
            var nameObj = encodingObj as string;
            if (!string.IsNullOrEmpty(nameObj))
            {
                this.Encoding = CMap.GetStandard(nameObj);
            }
            else
            {
                var streamObj = encodingObj as PdfObject;
                if (streamObj != null)
                {
                    this.Encoding = CMap.Parse(streamObj);
                }
            }
        }
        if (this.Encoding == null)
        {
            throw new AppException(string.Format("Can not get /Encoding for Type0 font [{0}].", BaseFontName));
        }
        // ToUnicode is optional; when it is missing, GetUnicode falls back to the standard UCS2
        // CMaps.
        var toUnicodeObj = props.GetObject("/ToUnicode") as PdfObject;
        if (toUnicodeObj != null)
        {
            this.ToUnicode = CMap.Parse(toUnicodeObj);
        }
    }

    public override FontInfo GetFontInfo()
    {
        return this.DescendantFont.GetFontInfo();
    }

    public override string DecodeBytes(byte[] source)
    {
        var sb = new StringBuilder();
        var index = 0;
        uint code;
        // Stops as soon as TryReadCode can't read another code from the remaining bytes.
        while (this.Encoding.TryReadCode(source, ref index, out code))
        {
            uint cid;
            // The return value is ignored, so a code with no CID goes on with whatever cid
            // TryGetCid produced.
            this.Encoding.TryGetCid(code, out cid);
            // When GetUnicode returns null, StringBuilder.Append adds nothing, so that code is
            // dropped from the text.
            sb.Append(GetUnicode(code, cid));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Tries the font's own ToUnicode CMap first, then the standard UCS2 CMap of the character
    /// collection, looked up by CID. It returns null when neither gives text.
    /// </summary>
    public string GetUnicode(uint charCode, uint cid)
    {
        string text;
        if (this.ToUnicode != null && this.ToUnicode.TryGetUnicode(charCode, out text))
        {
            return text;
        }

        string unicodeCMapIdentifier;
        // Identity or non-standard encodings say nothing about the collection, so the descendant
        // font's CIDSystemInfo is used instead. Only four Adobe collections are accepted. Registry
        // "Adobe" with Ordering "Japan1", for example, gives "/Adobe-Japan1-UCS2".
        if (this.Encoding == null || !this.Encoding.IsStandard || this.Encoding.CMapName == "/Identity-H" || this.Encoding.CMapName == "/Identity-V")
        {
            var collection = this.DescendantFont.SystemInfo.Registry + "-" + this.DescendantFont.SystemInfo.Ordering;
            switch (collection)
            {
                case "Adobe-GB1":
                case "Adobe-CNS1":
                case "Adobe-Japan1":
                case "Adobe-Korea1":
                    break;
                default:
                    return null;
            }
            unicodeCMapIdentifier = "/" + collection + "-UCS2";
        }
        else
        {
            // For a standard named encoding, the collection comes from the encoding CMap's own
            // SystemInfo, and both parts must be present.
            if (this.Encoding.SystemInfo == null
                || string.IsNullOrEmpty(this.Encoding.SystemInfo.Registry)
                || string.IsNullOrEmpty(this.Encoding.SystemInfo.Ordering))
            {
                return null;
            }
            unicodeCMapIdentifier = string.Format("/{0}-{1}-UCS2", this.Encoding.SystemInfo.Registry, this.Encoding.SystemInfo.Ordering);
        }
        var ucs2CMap = CMap.GetStandard(unicodeCMapIdentifier);
        if (ucs2CMap == null || !ucs2CMap.TryGetUnicode(cid, out text))
        {
            return null;
        }
        return text;
    }

    /// <summary>
    /// An unmapped code is treated as CID 0. A missing width or vertical metric is retried with the
    /// encoding's notdef CID for that code, and the glyph id comes from the descendant font's
    /// CID-to-GID mapping.
    /// </summary>
    public void GetGlyphMetrics(uint charCode, out uint cid, out double glyphWidth, out GlyphMetrics verticalMetrics, out ushort glyphId)
    {
        if (!this.Encoding.TryGetCid(charCode, out cid))
        {
            cid = 0;
        }

        uint cidForWidth;
        if (!this.DescendantFont.TryGetWidth(cid, out glyphWidth) && this.Encoding.TryGetNotdefCid(charCode, out cidForWidth))
        {
            this.DescendantFont.TryGetWidth(cidForWidth, out glyphWidth);
        }
        uint cidForMetrics;
        if (!this.DescendantFont.TryGetVerticalMetrics(cid, out verticalMetrics) && this.Encoding.TryGetNotdefCid(charCode, out cidForMetrics))
        {
            this.DescendantFont.TryGetVerticalMetrics(cidForMetrics, out verticalMetrics);
        }
        this.DescendantFont.MapCidToGid(cid, out glyphId);
    }

    public override void MeasureText(byte[] source, out double effectiveMeasurement, out int bytesCouldMeasured, out int bytesCouldBlank)
    {
        var index = 0;
        uint charCode;
        effectiveMeasurement = 0;
        bytesCouldMeasured = 0;
        bytesCouldBlank = 0;
        // Byte offset where the current code started. The difference from index after a read is
        // the code's byte length.
        int lastIndex = 0;
        while (this.Encoding.TryReadCode(source, ref index, out charCode))
        {
            uint cid;
            double glyphWidth;
            GlyphMetrics verticalMetrics;
            ushort glyphId;
            this.GetGlyphMetrics(charCode, out cid, out glyphWidth, out verticalMetrics, out glyphId);
            // Only the single-byte code 32 counts as a blank. bytesCouldMeasured counts
            // codes, not bytes.
            if (index - lastIndex == 1)
            {
                if (charCode == 32)
                {
                    ++bytesCouldBlank;
                }
            }

            // Widths are summed exactly as the descendant font returns them, with no scaling here.
            effectiveMeasurement += glyphWidth;
            ++bytesCouldMeasured;
            lastIndex = index;
        }
    }

    public override bool IsVertical
    {
        // Vertical only when the encoding's WMode is 1; a missing WMode counts as 0, which is
        // horizontal.
        get { return this.Encoding != null && this.Encoding.WMode.GetValueOrDefault() == 1; }
    }
}
