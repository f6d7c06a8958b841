/*
 * Holds the entries of a PDF font descriptor, read in the constructor, and loads the embedded font
 * program only when it is first needed. The FileKind, FileData and FontProgram properties each
 * call LoadFontFile on first access. A non-null fileKind_ marks that loading has already happened.
 * LoadFontFile tries /FontFile, then /FontFile2, then /FontFile3, and keeps the first one with
 * bytes. Create builds an instance from either a PdfObject or an inline dictionary and returns
 * null for anything else.
 */
using C1.TorveRex.Reader;
using C1.Win.Interop;
using System;
using System.Collections.Generic;

internal class FontDescriptor2
{
    public PdfObject Dictionary;
    public string FontName;
    public string FontFamily;
    public PdfFontStretch? Stretch;
    public PdfFontWeight? Weight;
    public FontFlags Flags;
    public Rect? BoundingBox;
    public double ItalicAngle;
    public double? Ascent;
    public double? Descent;
    public double? Leading;
    public double? CapHeight;
    public double? XHeight;
    public double? MissingWidth;
    /// <summary>
    /// Null until LoadFontFile runs; after that it always has a value, which stops a second load.
    /// </summary>
    private FontFileKind? fileKind_;
    private byte[] fileData_;
    private FontProgram fontProgram_;
    public string CharSet;

    protected FontDescriptor2(PdfObject props)
    {
        Dictionary = props;
        FontName = props.GetName("/FontName");
        FontFamily = props.GetName("/FontFamily");
        // A stretch name that does not parse, once the leading '/' that PDF names carry is
        // dropped, leaves Stretch null rather than failing.
        string stretchName = props.GetName("/FontStretch");
        int weight;
        if (string.IsNullOrEmpty(stretchName))
        {
            this.Stretch = null;
        }
        else
        {
            PdfFontStretch stretch;
            if (Enum.TryParse<PdfFontStretch>(stretchName.TrimStart('/'), out stretch))
            {
                this.Stretch = stretch;
            }
            else
            {
                this.Stretch = null;
            }
        }
        // The integer is cast directly, so a weight such as 450 is kept even when PdfFontWeight
        // names no such value.
        if (props.TryGetInt("/FontWeight", out weight))
        {
            this.Weight = (PdfFontWeight)weight;
        }
        else
        {
            this.Weight = null;
        }
        this.Flags = (FontFlags)props.GetInt("/Flags");
        this.BoundingBox = props.GetRectOrNull("/FontBBox");
        this.ItalicAngle = props.GetDouble("/ItalicAngle");
        this.Ascent = props.GetDoubleOrNull("/Ascent");
        this.Descent = props.GetDoubleOrNull("/Descent");
        this.Leading = props.GetDoubleOrNull("/Leading");
        this.CapHeight = props.GetDoubleOrNull("/CapHeight");
        this.XHeight = props.GetDoubleOrNull("/XHeight");
        this.MissingWidth = props.GetDoubleOrNull("/MissingWidth");
        this.CharSet = props.GetName("/CharSet");
    }

    private void LoadFontFile()
    {
        // A /FontFile program is marked Type1 and keeps its bytes, but no FontProgram object is
        // built for it.
        this.fileData_ = Dictionary.GetBytes("/FontFile");
        if (this.fileData_ != null && this.fileData_.Length != 0)
        {
            this.fileKind_ = FontFileKind.Type1;
            this.fontProgram_ = null;
            return;
        }
        this.fileData_ = Dictionary.GetBytes("/FontFile2");
        if (this.fileData_ != null && this.fileData_.Length != 0)
        {
            this.fileKind_ = FontFileKind.TrueType;
            this.fontProgram_ = new OpenTypeFont(this.fileData_);
            return;
        }
        // /FontFile3 is read from the referenced stream with decoding, and its /Subtype decides
        // the parser.
        PdfObject fontFile3 = Dictionary.GetObjectReference("/FontFile3");
        if (fontFile3 != null)
        {
            this.fileData_ = fontFile3.GetDecodedBytes();
            if (this.fileData_ != null && this.fileData_.Length != 0)
            {
                // Both CFF subtypes share the CffFont parser. An unrecognised subtype keeps the
                // bytes but is marked Unknown, with no program.
                switch (fontFile3.GetName("/Subtype"))
                {
                    case "/Type1C":
                    case "/CIDFontType0C":
                        this.fileKind_ = FontFileKind.Cff;
                        this.fontProgram_ = new CffFont(this.fileData_);
                        return;
                    case "/OpenType":
                        this.fileKind_ = FontFileKind.OpenType;
                        this.fontProgram_ = new OpenTypeFont(this.fileData_);
                        return;
                    default:
                        this.fileKind_ = FontFileKind.Unknown;
                        this.fontProgram_ = null;
                        return;
                }
            }
        }
        // Reached when no entry has bytes. fileData_ is cleared because an earlier attempt may
        // have left an empty array in it.
        this.fileKind_ = FontFileKind.None;
        this.fileData_ = null;
        this.fontProgram_ = null;
    }

    public FontInfo ToFontInfo()
    {
        // IsItalic is always set, to true for any non-zero angle such as -12. Weight and Stretch
        // may stay null, and ResolveFont then fills them from the font name.
        return new FontInfo
        {
            FontFamily = FontFamily,
            IsItalic = ItalicAngle != 0,
            Weight = this.Weight,
            Stretch = this.Stretch,
        };
    }

    public FontFileKind FileKind
    {
        get
        {
            if (!this.fileKind_.HasValue)
            {
                this.LoadFontFile();
            }
            // LoadFontFile assigns fileKind_ on every path, so Value is present here.
            return this.fileKind_.Value;
        }
    }

    public byte[] FileData
    {
        get
        {
            if (!this.fileKind_.HasValue)
            {
                this.LoadFontFile();
            }
            return this.fileData_;
        }
    }

    public FontProgram FontProgram
    {
        get
        {
            if (!this.fileKind_.HasValue)
            {
                this.LoadFontFile();
            }
            return this.fontProgram_;
        }
    }

    /// <summary>
    /// Returns null for a null argument or any other type, so callers must allow a null descriptor.
    /// </summary>
    public static FontDescriptor2 Create(PdfDocument document, object dictionaryOrStreamObj)
    {
        var streamObj = dictionaryOrStreamObj as PdfObject;
        if (streamObj != null)
        {
            return new FontDescriptor2(streamObj);
        }
        var dictionaryObj = dictionaryOrStreamObj as System.Collections.Generic.Dictionary<string, object>;
        if (dictionaryObj != null)
        {
            // dictionary can be converted to stream
            var dict = new PdfObject(document, -1, -1);
            dict.Value = dictionaryObj;
            return new FontDescriptor2(dict);
        }
        return null;
    }
}
