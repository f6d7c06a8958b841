using System;
using System.Xml;
using System.Text;
#if WINDOWS_UWP
using C1.Xaml.Word;
using FontStyle = C1.Xaml.Word.RtfFontStyle;
#else
using System.Drawing;
#endif
#if !ELBELIO // the Windows Forms word library C1.ElbeLio measures through GDI and holds no font subset
using C1.Util;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
    using C1RtfDocument = C1.Xaml.Word.ElbeLioDocument;
#elif ELBELIO
namespace C1.ElbeLio.Objects
{
    using C1RtfDocument = C1.ElbeLio.ElbeLioDocument;
#else
namespace C1.C1Rtf.Objects
{
#endif
    /// <summary>
    /// This object is used for describing font in the RTF document.
    /// <seealso cref="RtfString"/>
    /// </summary>
    public class RtfFont : RtfObject
    {
        private Font _font;
        private int _number;
        private string _fontName;
        private byte _charSet;

        private string _panose;
        private string _family;
        private bool _fixedPitch;

        private string _falt;

#if !ELBELIO
        private FontSubSet _fss;
#endif
        /// <summary>Initialize a new instance of RtfFont with the specified Font. </summary>
        /// <param name="font">The <see cref="System.Drawing.Font">Font</see> of the new RtfFont.</param>
        public RtfFont(Font font)
        {
#if !ELBELIO
            // test existance
            if (_fss == null)
            {
                _fss = GetFontSubSet(font);
            }
#endif

            // The name must be stored before SetFontMetrics runs, because the metrics are measured
            // from a font created from _fontName.
            _fontName = font.Name;
            _font = font;
            SetFontMetrics(font.Style);
        }
        internal RtfFont()
        {
        }
#if !ELBELIO
        /// <summary>
        /// The chained constructor has already measured metrics and looked up a subset, so the
        /// supplied subset overwrites that lookup.
        /// </summary>
        internal RtfFont(Font font, FontSubSet fss)
            : this(font)
        {
            _fss = fss;
        }
#endif

        /// <summary>Gets the Number of an RtfFont. </summary>
        public int Number
        {
            get
            {
                return _number;
            }
#if WINDOWS_UWP || ELBELIO
            internal set
            {
                _number = value;
            }
#endif
        }
        /// <summary>Gets or sets the CharSet property of an RtfFont. This gets or sets a value indicating the native character set of the RtfFont.</summary>
        public int CharSet
        {
            get
            {
                return _charSet;
            }
            internal set
            {
                _charSet = (byte)value;
            }
        }

        /// <summary>
        /// Falls back to the name read from the font table when no Font has been created yet.
        /// </summary>
        internal string Name
        {
            get
            {
                if (_font == null)
                {
                    return _fontName;
                }
                return _font.Name;
            }
            set
            {
                _fontName = value;
            }
        }

        internal int NumberInternal
        {
            set
            {
                _number = value;
            }
        }
        /// <summary>
        /// Created on first access at 12 points. If constructing the regular style throws, bold is
        /// tried instead. An exception from that second attempt is not caught.
        /// </summary>
        internal Font Font
        {
            get
            {
                if (_font == null)
                {
                    try
                    {
                        _font = GetAproximateFont(12f, FontStyle.Regular);
                    }
                    catch
                    {
                        _font = GetAproximateFont(12f, FontStyle.Bold);
                    }
                }
                return _font;
            }
            private set
            {
                _font = value;
            }
        }

        /// <summary>Returns instance of <see cref="System.Drawing.Font"/> class with specified attributes.</summary>
        /// <param name="fontSize">The size of the new Font in points.</param>
        /// <param name="style">An enumeration of the new Font style matrics</param>
        public Font GetAproximateFont(float fontSize, FontStyle style)
        {
            SetFontMetrics(style);
#if WINDOWS_UWP
            return new Font(Name, fontSize, style) { GdiCharSet = _charSet };
#else
            return new Font(Name, fontSize, style, GraphicsUnit.Point, _charSet);
#endif
        }
        /// <summary>
        /// Only a font with the same face name may be attached. Any other font throws
        /// ArgumentException.
        /// </summary>
        internal void SetFont(Font font)
        {
            if (!Matches(font))
            {
                throw new ArgumentException();
            }
            SetFontMetrics(font.Style);
            Font = font;
        }

        internal bool Matches(Font font)
        {
            // This is an ordinal, case-sensitive comparison, so "Arial" and "arial" do not match.
            return _fontName.Equals(font.Name);
        }
        /// <summary>
        /// Reads one font-table entry. Control words nested deeper than the entry's own level carry
        /// panose, falt and fname. Plain text at the entry's level is the face name and is kept
        /// only if no fname was seen.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            _fontName = "";
            try
            {
                // The entry's content sits one level below the current reader depth, so this value
                // separates direct text from nested groups.
                int depth = reader.Depth + 1;
                while (reader.Read())
                {
                    switch (reader.ElementType)
                    {
                        case RtfElementType.NameAttribure:
                            RtfNameElement name = (RtfNameElement)reader.Element;
                            if (depth != reader.Depth)
                            {
                                switch (name.Name)
                                {
                                    case "panose":
                                        if (!reader.Read()) return;
                                        _panose = reader.Value;
                                        break;
                                    case "falt":
                                        if (!reader.Read()) return;
                                        _falt = reader.Value;
                                        break;
                                    case "fname":
                                        if (!reader.Read()) return;
                                        _fontName = reader.Value;
                                        break;
                                }
                            }
                            break;
                        case RtfElementType.TextAttribute:
                            RtfTextElement text = (RtfTextElement)reader.Element;
                            if (depth == reader.Depth)
                            {
                                if (_fontName == "")
                                    _fontName = text.Text;
                            }
                            break;
                        case RtfElementType.NumberAttribure:
                            RtfNumberElement number = (RtfNumberElement)reader.Element;
                            switch (reader.Name)
                            {
                                case "fprq":
                                    break;
                                case "f":
                                    _number = number.Number;
                                    break;
                                case "fcharset":
                                    // The reader's charset is set too, so the name text that
                                    // follows is decoded with this font's charset. The finally
                                    // block puts it back to 0.
                                    reader.CharSet = _charSet = (byte)number.Number;
                                    break;
                            }
                            break;
                        case RtfElementType.OrdinaryGroup:
                            RtfGroupElement group = (RtfGroupElement)reader.Element;
                            // When the group enclosing the entry closes, the entry is complete.
                            // Only then is the Font built and measured, so the metrics reflect the
                            // final name and charset.
                            if (depth - 1 == reader.Depth && group.Clossed)
                            {
#if WINDOWS_UWP
                                Font = new Font(_fontName, 12f, FontStyle.Regular) { GdiCharSet = _charSet };
#else
                                Font = new Font(_fontName, 12f, FontStyle.Regular, GraphicsUnit.Point, _charSet);
#endif
                                // Recalculate panose and family after actual loading.
                                SetFontMetrics(Font.Style);
                                return;
                            }
                            else
                            {
                                C1RtfDocument.RtfTest(depth >= reader.Depth);
                            }
                            break;
                        case RtfElementType.SpecificGroup:
                            break;
                        case RtfElementType.NewLine:
                            break;
                        case RtfElementType.Semicolon:
                            break;
                        default:
                            // default inner document processing.
                            RtfInnerDocument.RtfFormat(reader);
                            break;
                    }
                }
            }
            finally
            {
                // Restored even on an early return or an exception, so later text is not decoded
                // with this font's charset.
                reader.CharSet = 0;
            }
        }
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();

            writer.WriteNumber("f", _number);
            // Produces control words such as \froman or \fswiss. RtfFamily computes the family on
            // demand when it is missing.
            writer.WriteName("f" + RtfFamily);

            writer.WriteNumber("fcharset", _charSet);

            // The stored _panose is tested here but RtfPanose is written. Both are non-null after
            // measuring, so panose is normally present.
            if (_panose != null)
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("panose");
                writer.WriteText(RtfPanose);
                writer.WriteEndGroup();
            }

            // The face name is followed by the optional alternative name and then the semicolon
            // terminator.
            writer.WriteText(_fontName);

            // Alternative name
            if (_falt != null)
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("falt");
                writer.WriteText(_falt);
                writer.WriteEndGroup();
            }

            writer.WriteText(";");
            writer.WriteEndGroup();
        }
        internal override void Read(XmlReader reader)
        {
        }
        internal override void Write(XmlWriter writer)
        {
            string wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "font", wordNS);

            writer.WriteAttributeString("w", "name", wordNS, this.Name);

            // The family name is taken in the neutral language (0). An altNames element is emitted
            // only when it differs from the stored name.
#if WINDOWS_UWP
            string aleterName = Name;
#else
            string aleterName = Font.FontFamily.GetName(0);
#endif
            if (!aleterName.Equals(Name))
            {
                writer.WriteStartElement("w", "altNames", wordNS);
                writer.WriteAttributeString("w", "val", wordNS, aleterName);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("w", "panose-1", wordNS);
            writer.WriteAttributeString("w", "val", wordNS, RtfPanose);
            writer.WriteEndElement();

            writer.WriteStartElement("w", "charset", wordNS);
            // GdiCharSet is written as two hex digits; for example 204 becomes "CC".
            writer.WriteAttributeString("w", "val", wordNS, ((int)this.Font.GdiCharSet).ToString("X2"));
            writer.WriteEndElement();

            writer.WriteStartElement("w", "family", wordNS);
            writer.WriteAttributeString("w", "val", wordNS, "Auto");
            writer.WriteEndElement();

            writer.WriteStartElement("w", "pitch", wordNS);
            writer.WriteAttributeString("w", "val", wordNS, "variable");
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

#if WINDOWS_UWP || ELBELIO // C1.ElbeLio: from the face names (gdi32's outline metrics are no part of the build)
        /// <summary>
        /// Takes the pitch, the RTF family keyword, the panose string and, if still unset, the charset from the
        /// face's TrueType tables (260's font reader), where it has them; else from well-known face names.
        /// </summary>
        private void SetFontMetrics(FontStyle fontStyle)
        {
            string name = _fontName ?? "";
#if WINDOWS_UWP
            FontSubSet fss = string.IsNullOrEmpty(name) ? null :
                FontSubSet.GetFontSubSet(name, (fontStyle & FontStyle.Bold) != 0, (fontStyle & FontStyle.Italic) != 0) ??
                FontSubSet.GetFontSubSet(name, false, false);
            if (fss != null)
            {
                _fixedPitch = fss.IsFixedPitch;
                _family = _fixedPitch ? "modern" : fss.IsSansSerif ? "swiss" : "roman";
                var panose = fss.Panose;
                _panose = panose != null && panose.Length > 0 ? BitConverter.ToString(panose).Replace("-", "") : "00000000000000000000";
                return;
            }
#endif
            _fixedPitch = name.StartsWith("Courier", StringComparison.OrdinalIgnoreCase) ||
                name.IndexOf("Mono", StringComparison.OrdinalIgnoreCase) >= 0 || name == "Consolas";
            if (name.StartsWith("Times", StringComparison.OrdinalIgnoreCase) || name == "Cambria" || name == "Georgia")
                _family = "roman";
            else if (name == "Arial" || name == "Calibri" || name == "Verdana" || name == "Tahoma" || name == "Segoe UI")
                _family = "swiss";
            else if (_fixedPitch)
                _family = "modern";
            else if (name == "Symbol" || name.StartsWith("Wingdings", StringComparison.OrdinalIgnoreCase))
                _family = "tech";
            else
                _family = "nil";
            _panose = "00000000000000000000";
        }

#endif
#if WINDOWS_UWP || ELBELIO
        /// <summary>Gets the face name as the table gives it.</summary>
        public string OriginalName
        {
            get { return string.IsNullOrEmpty(_fontName) ? Name : _fontName; }
        }

        /// <summary>Gets the face name under which a font stands in the table.</summary>
        internal static string GetFontName(Font font)
        {
            return font != null ? font.Name : string.Empty;
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }
#endif
#if !WINDOWS_UWP && !ELBELIO
        /// <summary>
        /// Measures the face through GDI to derive the pitch, the RTF family keyword, the panose
        /// string and, if still unset, the charset.
        /// </summary>
        private void SetFontMetrics(FontStyle fontStyle)
        {
            Win32.OUTLINETEXTMETRIC metric = new Win32.OUTLINETEXTMETRIC();
            // GDI needs the size of the receiving structure to be given in advance, and this value
            // has to match the size of Win32.OUTLINETEXTMETRIC.
            metric.otmSize = 212;

            using (Bitmap img = new Bitmap(1, 1))
            {
                using (Graphics gr = Graphics.FromImage(img))
                {
                    // 72000 divided by the DPI, in points, comes to 1000 pixels; for example at 96
                    // DPI it is 750pt. A large em gives precise outline metrics.
                    using (Font font = new Font(_fontName, 72000.0f / gr.DpiX, fontStyle, GraphicsUnit.Point))
                    {
                        IntPtr hdc = gr.GetHdc();
                        // The native font is selected into the DC. The finally block reselects the
                        // previous object before deleting the handle, because a GDI object cannot
                        // be deleted while it is selected.
                        IntPtr handle = CreateFontHandle(font);
                        IntPtr prevObject = Win32.SelectObject(hdc, handle);
                        try
                        {
                            Win32.GetOutlineTextMetrics(hdc, metric.otmSize, ref metric);
                        }
                        finally
                        {
                            Win32.SelectObject(hdc, prevObject);
                            Win32.DeleteObject(handle);
                            gr.ReleaseHdc(hdc);
                        }
                    }
                }
            }
            // Bit 0 of tmPitchAndFamily is set for variable-pitch fonts, so a clear bit means fixed pitch.
            _fixedPitch = (metric.otmTextMetrics.tmPitchAndFamily & 1) == 0;
            // The high nibble holds the family: 16 is roman, 32 swiss, 48 modern, 64 script and 80
            // decor.
            if ((metric.otmTextMetrics.tmPitchAndFamily & 0xF0) == 16)
            {
                _family = "roman";
            }
            else if ((metric.otmTextMetrics.tmPitchAndFamily & 0xF0) == 32)
            {
                _family = "swiss";
            }
            else if ((metric.otmTextMetrics.tmPitchAndFamily & 0xF0) == 48)
            {
                _family = "modern";
            }
            else if ((metric.otmTextMetrics.tmPitchAndFamily & 0xF0) == 64)
            {
                _family = "script";
            }
            else if ((metric.otmTextMetrics.tmPitchAndFamily & 0xF0) == 80)
            {
                _family = "decor";
            }
            else if (metric.otmTextMetrics.tmCharSet == 2)
            {
                _family = "tech";
            }
            else _family = "nil";

            // Panose
            StringBuilder sb = new StringBuilder();
            Win32.PANOSE p = metric.otmPanoseNumber;
            sb.Append(p.bFamilyType.ToString("X2"));
            sb.Append(p.bSerifStyle.ToString("X2"));
            sb.Append(p.bWeight.ToString("X2"));
            sb.Append(p.bProportion.ToString("X2"));
            sb.Append(p.bContrast.ToString("X2"));
            sb.Append(p.bStrokeVariation.ToString("X2"));
            sb.Append(p.bArmStyle.ToString("X2"));
            sb.Append(p.bLetterform.ToString("X2"));
            sb.Append(p.bMidline.ToString("X2"));
            sb.Append(p.bXHeight.ToString("X2"));
            _panose = sb.ToString();

            // Charset auto calculate if it was not explicitly specified.
            if (_charSet == 0)
            {
                _charSet = metric.otmTextMetrics.tmCharSet;
            }
        }
        /// <summary>
        /// Converts a managed Font into a native HFONT. The caller owns the handle and must
        /// DeleteObject it.
        /// </summary>
        private static IntPtr CreateFontHandle(Font font)
        {
            Win32.LOGFONT logFont = new Win32.LOGFONT();
            using (Image img = new Bitmap(1, 1))
            {
                using (Graphics gr = Graphics.FromImage(img))
                {
                    font.ToLogFont(logFont, gr);
                }
            }
            return Win32.CreateFontIndirect(logFont);
        }

#endif
        internal bool IsFixedPitch
        {
            get
            {
                return _fixedPitch;
            }
        }

        /// <summary>
        /// Measures the font lazily at the regular style when no family is known yet.
        /// </summary>
        internal string RtfFamily
        {
            get
            {
                if (string.IsNullOrEmpty(_family))
                {
                    SetFontMetrics(FontStyle.Regular);
                }
                return _family;
            }
            set
            {
                _family = value;
            }
        }
        /// <summary>
        /// Measures the font lazily at the regular style when no panose is known yet.
        /// </summary>
        internal string RtfPanose
        {
            get
            {
                if (string.IsNullOrEmpty(_panose))
                {
                    SetFontMetrics(FontStyle.Regular);
                }
                return _panose;
            }
            set
            {
                _panose = value;
            }
        }

#if !ELBELIO
        internal static FontSubSet GetFontSubSet(Font font)
        {
#if WINDOWS_UWP
            if (font == null || string.IsNullOrEmpty(font.Name))
                return null;
            return FontSubSet.GetFontSubSet(font.Name, font.Bold, font.Italic) ?? FontSubSet.GetFontSubSet(font.Name, false, false);
#else
            return FontSubSet.GetFontSubSet(new FontKey(font.Name, font.Bold, font.Italic));
#endif
        }
#endif

        /// <summary>Defines an implicit conversion of an <see cref="C1.C1Rtf.Objects.RtfFont"/> to a <see cref="System.Drawing.Font"/>.</summary>
        /// <param name="rtfFont">The <see cref="C1.C1Rtf.Objects.RtfFont"/> that to convert.</param>
#if WINDOWS_UWP
        public static implicit operator Font(RtfFont rtfFont)
#else
        public static implicit operator System.Drawing.Font(RtfFont rtfFont)
#endif
        {
            return rtfFont.Font;
        }
    }

}
