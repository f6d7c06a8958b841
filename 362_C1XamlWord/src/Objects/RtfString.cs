using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
#if WINDOWS_UWP
using Windows.UI.Xaml.Media;
using RctColor = Windows.UI.Color;
using RctText = Windows.UI.Xaml.Documents.Run;
#else
using RctColor = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// ElbeLioDocument에 쓰거나C1WordDocument에서 읽을 수 있는 형식이 있는 문자열을 나타냅니다.
    /// </summary>
    public class RtfString : RtfObject, IParagraphContent, IContent
    {
        #region Fields

        internal Font _font;
        string _text;
        CultureInfo _culture;
        bool _outline;
        bool _subscript;
        bool _superscript;
        RtfUnderlineStyle _underline;
        float _expand;
        RctColor _foreColor;
        RctColor _backColor;
        float _borderWidth;
        RctColor _borderColor;
        int _fontNumber;
        float _fontSize;
        RtfFontStyle _fontStyle;
        RtfBorderStyle _borderStyle;

        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// RtfString class의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="text">String.</param>
        public RtfString(string text)
            : this(null, text, null, RtfUnderlineStyle.None)
        {
        }

        /// <summary>
        /// RtfString class의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="text">String.</param>
        /// <param name="font">폰트</param>
        public RtfString(string text, Font font)
            : this(null, text, font, RtfUnderlineStyle.None)
        {
        }

        /// <summary>
        /// RtfString class의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="text">String.</param>
        /// <param name="font">폰트</param>
        /// <param name="underline">밑줄 스타일</param>
        public RtfString(string text, Font font, RtfUnderlineStyle underline)
            : this(null, text, font, underline)
        {
        }

        internal RtfString(RtfObject owner)
            : this(owner, string.Empty, null, RtfUnderlineStyle.None)
        {
        }

        RtfString(RtfObject owner, string text, Font font, RtfUnderlineStyle underline)
            : base(owner)
        {
            Init();

            _text = text;
            _font = font;
            _underline = underline;

            // When a font with underline is given but no underline kind, the run uses a single
            // underline so the underline is not lost when written.
            if (_font != null && _underline == RtfUnderlineStyle.None && _font.Underline)
                _underline = RtfUnderlineStyle.Single;
        }

        void Init()
        {
            _borderStyle = RtfBorderStyle.Single;
            _underline = RtfUnderlineStyle.None;
            _fontStyle = RtfFontStyle.Regular;
            // A zero alpha marks the colour as unset. The foreground getter then falls back to the
            // paragraph colour or black, and writers skip transparent backgrounds.
            _backColor = RctColor.FromArgb(0, 255, 255, 255);
            _borderColor = RctColor.FromArgb(0xff, 0, 0, 0);
            _foreColor = RctColor.FromArgb(0x00, 0, 0, 0);
            _borderWidth = 0;
            // -1 means no font-table number has been read yet.
            _fontNumber = -1;
            _fontSize = 12;
        }

        #endregion

        #region Methods

        /// <summary>
        /// RtfString 비교
        /// </summary>
        /// <param name="other">하나의 class의 인스턴스를 다른 인스턴스 하나와 비교합니다.</param>
        /// <returns>다른 class의 모든 결과를 비교하십시오.</returns>
        public bool IsEqualAttributes(RtfString other)
        {
            // Fonts are compared by reference, so two equal fonts held in separate instances count
            // as different attributes.
            if (_font != other._font)
                return false;

            if (_underline != other._underline)
                return false;

            if (_foreColor != other._foreColor)
                return false;

            if (_backColor != other._backColor)
                return false;

            if (_superscript != other._superscript)
                return false;

            if (_subscript != other._subscript)
                return false;

            if (_outline != other._outline)
                return false;

            if (_expand != other._expand)
                return false;

            if (_borderWidth != other._borderWidth)
                return false;

            if (_borderColor != other._borderColor)
                return false;

            if (_borderStyle != other._borderStyle)
                return false;

            // Direction checks run only after all formatting matches. When either text is
            // right-to-left, both texts must be right-to-left and contain punctuation or
            // whitespace for the runs to count as equal.
            bool left1 = IsRightToLeft(_text);
            bool left2 = IsPunctuation(_text);
            bool right1 = IsRightToLeft(other._text);
            bool right2 =IsPunctuation(other._text);

            if (left1)
            {
                if (!right1 || !right2)
                    return false;
            }

            if (right1)
            {
                if(!left1 || !left2)
                    return false;
            }

            return true;
        }

        internal void SetHtmlText(string html)
        {
        }

        /// <summary>
        /// The effective font comes from the font table when a font number has been read, with the
        /// read size and style laid over it. The document font and the reader font are updated only
        /// when this font differs from the document's current font.
        /// </summary>
        internal void SetFont(RtfReader reader, Font font)
        {
            string name = RtfFont.GetFontName(font);

            // -1 means no font number has been read for this run; Init and Read both set it. In
            // that case the font passed in and its name are used.
            if (_fontNumber != -1)
            {
                RtfFont rtfFont = reader.Document.Inner.Fonts.GetFontByNumber(_fontNumber);
                name = rtfFont.OriginalName;
                font = rtfFont.Font;
            }

            if (_fontSize > 0)
            {
                // A new Font is made only when size or style actually differ, and it keeps the
                // character set and vertical flag of the source font, so non-Latin fonts keep
                // their encoding.
                if (font.Size != _fontSize || font.Style != _fontStyle)
                {
#if WINDOWS_UWP
                    font = new Font(name, _fontSize, _fontStyle)
                    {
                        GdiCharSet = font.GdiCharSet,
                        GdiVerticalFont = font.GdiVerticalFont
                    };
#else
                    font = new Font(name, _fontSize, _fontStyle, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
#endif
                }
            }

            if (font != reader.Document.CurrentFont)
            {
                reader.Document.SetFont(font, false);
                reader.Font = _font = font;
            }

            // The getter is used so that an unset, empty colour falls back to the paragraph colour
            // or black before the reader gets it.
            reader.ForeColor = ForeColor;
        }

        internal bool ReadAttribure(RtfReader reader)
        {
            if (reader.Element is RtfNumberElement)
            {
                var element = (RtfNumberElement)reader.Element;

                switch (reader.Name)
                {
                    case "f":
                        _fontNumber = element.Number;
                        return true;

                    case "fs":
                        // Font size is stored in half-points, so fs24 gives 12.
                        _fontSize = (float)element.Number / 2;
                        return true;

                    case "b":
                        // b0 turns bold off and any other number turns it on; italic and strikeout
                        // follow the same rule below.
                        if (element.Number == 0)
                            _fontStyle &= ~RtfFontStyle.Bold;
                        else
                            _fontStyle |= RtfFontStyle.Bold;
                        return true;

                    case "i":
                        if (element.Number == 0)
                            _fontStyle &= ~RtfFontStyle.Italic;
                        else
                            _fontStyle |= RtfFontStyle.Italic;
                        return true;

                    case "strike":
                        if (element.Number == 0)
                            _fontStyle &= ~RtfFontStyle.Strikeout;
                        else
                            _fontStyle |= RtfFontStyle.Strikeout;
                        return true;

                    case "up":
                        _superscript = (element.Number != 0);
                        return true;

                    case "dn":
                        _subscript = (element.Number != 0);
                        return true;

                    case "lang":
                        var culture = ElbeLioDocument.GetCultureInfo(element.Number);
                        // The language is also set as the document's current culture and saved
                        // with the reader's attributes, so later runs that do not name a language
                        // inherit it.
                        reader.Document.CurrentCulture = _culture = culture;
                        reader.SaveAttributes();
                        return true;

                    // These language and marker words are accepted so they count as handled, but
                    // their values are ignored.
                    case "langfe":
                    case "langnp":
                    case "langfenp":
                        return true;

                    case "cf":
                        // A colour index of 0 means the default colour and leaves the colour
                        // unchanged; a positive index is 1-based in the colour table.
                        if (element.Number > 0)
                            ForeColor = Document.GetColorByIndex(element.Number - 1);
                        return true;

                    case "highlight":
                        if (element.Number > 0)
                            BackColor = Document.GetColorByIndex(element.Number - 1);
                        return true;

                    case "expnd":
                        return true;

                    case "expndtw":
                        // Spacing comes in twips and is stored in points; expndtw40 gives 2.
                        _expand = (float)element.Number / 20f;
                        return true;

                    case "insrsid":
                        return true;
                }
            }
            else if (reader.Element is RtfNameElement)
            {
                switch (reader.Name)
                {
                    case "b":
                        _fontStyle |= RtfFontStyle.Bold;
                        return true;

                    case "i":
                        _fontStyle |= RtfFontStyle.Italic;
                        return true;

                    case "strike":
                        _fontStyle |= RtfFontStyle.Strikeout;
                        return true;

                    case "ul":
                        _underline = RtfUnderlineStyle.Single;
                        _fontStyle |= RtfFontStyle.Underline;
                        // Every underline kind also sets the Underline flag in the style. Only
                        // ulnone clears it again, so the style flag and the underline kind change
                        // together.
                        return true;

                    case "ulw":
                        _underline = RtfUnderlineStyle.ByWord;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "v":
                        // v means hidden text, but it is stored as an underline kind, which is the
                        // same value that IsInvisible checks.
                        _underline = RtfUnderlineStyle.Hidden;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulth":
                        _underline = RtfUnderlineStyle.Thick;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "uld":
                        _underline = RtfUnderlineStyle.Dotted;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulthd":
                        _underline = RtfUnderlineStyle.DottedHeavy;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "uldb":
                        _underline = RtfUnderlineStyle.Double;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "uldash":
                        _underline = RtfUnderlineStyle.Dash;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulthdash":
                        _underline = RtfUnderlineStyle.DashedHeavy;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulldash":
                        _underline = RtfUnderlineStyle.DashLong;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulthldash":
                        _underline = RtfUnderlineStyle.DashLongHeavy;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "uldashd":
                        _underline = RtfUnderlineStyle.DotDash;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulthdashd":
                        _underline = RtfUnderlineStyle.DotDashHeavy;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "uldashdd":
                        _underline = RtfUnderlineStyle.DotDotDash;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulthdashdd":
                        _underline = RtfUnderlineStyle.DotDotDashHeavy;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulwave":
                        _underline = RtfUnderlineStyle.Wave;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulhwave":
                        _underline = RtfUnderlineStyle.WavyHeavy;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ululdbwave":
                        _underline = RtfUnderlineStyle.WavyDouble;
                        _fontStyle |= RtfFontStyle.Underline;
                        return true;

                    case "ulnone":
                        _underline = RtfUnderlineStyle.None;
                        _fontStyle &= ~RtfFontStyle.Underline;
                        return true;

                    case "outl":
                        _outline = true;
                        return true;

                    case "super":
                        _superscript = true;
                        return true;

                    case "sub":
                        _subscript = true;
                        return true;

                    case "cgrid":
                    case "hich":
                        return true;
                }
            }

            // False tells the caller the word is not character formatting, so SetFont is not
            // called for it.
            return false;
        }

        internal override void Read(RtfReader reader)
        {
            // The group depth is captured before reading so the loop can tell when the reader has
            // left this run's group and closed it, and stop there.
            var depth = reader.Depth;

            // Reset calls Init, which clears every field to its defaults, so any formatting set
            // before Read is discarded and rebuilt from the current font and reader state.
            Reset();

            _culture = Document.CurrentCulture;

            if (_font == null)
                _font = Font;

            _fontStyle = _font.Style;
            _fontSize = (float)_font.Size;
            _fontNumber = -1;
            _foreColor = reader.ForeColor;

            // Only runs owned by a paragraph content have a text length; for any other owner it is
            // 0, and that value is passed as the second argument to every reader.Read call at the
            // bottom of the loop.
            var length = Owner is RtfParagraphContent ? ((RtfParagraphContent)Owner).TextLength : 0;

            // read new and individual runs
            // stop as soon as we reached the text end and don't read anymore
            while (true)
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        var value = reader.Value;

                        if (value.Length > 0)
                        {
                            // The reader has already taken the space that ends a control word: a leading space
                            // here is text (after a brace, or the second space after a word).
                            for (var i = 0; i < value.Length; i++)
                                _text += value[i];

                            // The text ends at the first non-text element: a following text chunk
                            // continues the run, a semicolon is kept as text, and anything else is
                            // pushed back with Repeat so the owner reads it next.
                            if (reader.Read(false, false))
                            {
                                // the parser doesn't differ between string and attributes
                                // so we check if the next read is still a string and just
                                // leave this function if we're finished

                                if (reader.ElementType == RtfElementType.TextAttribute)
                                    continue;

                                if (reader.ElementType == RtfElementType.Semicolon)
                                {
                                    _text += ";";
                                    return;
                                }

                                reader.Repeat();
                            }

                            return;
                        }
                        // An empty text chunk does not end the run; reading moves on to the next
                        // element.
                        break;
                    case RtfElementType.NameAttribure:
                        {
                            switch (reader.Name)
                            {
                                case "chbrdr":
                                    // chbrdr must be followed directly by the border style word;
                                    // RtfTest checks that the read succeeded before that name is
                                    // turned into a style.
                                    ElbeLioDocument.RtfTest(reader.Read(false, false));
                                    _borderStyle = ElbeLioDocument.GetBorderStyle(reader.Name);
                                    break;

                                case "listtext":
                                case "bkmkstart":
                                case "bkmkend":
                                case "cell":
                                case "page":
                                case "field":
                                case "pict":
                                case "shpgrp":
                                case "shppict":
                                case "column":
                                case "line":
                                case "par":
                                    // These control words begin content that belongs to the owner,
                                    // such as a new paragraph, cell, field or picture. Repeat
                                    // gives the element back so the caller sees it, and the run
                                    // ends.
                                    reader.Repeat();
                                    return;

                                // fix paragraph attributes
                                // a paragraph can be stored in an inline attribute
                                case "ql":
                                case "qc":
                                case "qr":
                                case "qj":
                                    // An alignment word found inside a run is paragraph
                                    // formatting. It is pushed back and read by the owning
                                    // paragraph. When the owner is not paragraph content the run
                                    // ends and the caller handles it.
                                    reader.Repeat();
                                    if (Owner is RtfParagraphContent)
                                    {
                                        if (((RtfParagraphContent)Owner).ParagraphOwner.ReadAttribure(reader))
                                            reader.Read(false, false);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    break;
                                default:
                                    // Only control words that ReadAttribure understands cause the
                                    // font to be rebuilt; other words are skipped here without
                                    // changing the font.
                                    if (ReadAttribure(reader))
                                        SetFont(reader, _font);
                                    break;
                            }
                        }
                        break;

                    case RtfElementType.NumberAttribure:
                        {
                            var element = (RtfNumberElement)reader.Element;

                            switch (reader.Name)
                            {
                                case "brdrw":
                                    // Border width arrives in twips and is stored in points; 20
                                    // twips make a point, so brdrw30 gives 1.5.
                                    _borderWidth = (float)element.Number / 20f;
                                    break;

                                case "brdrcf":
                                    // Colour numbers in the input are 1-based into the colour
                                    // table, hence the minus one. Write uses the same rule in
                                    // reverse by adding one.
                                    _borderColor = Document.GetColorByIndex(element.Number - 1);
                                break;

                                default:
                                    if (ReadAttribure(reader))
                                        SetFont(reader, _font);
                                    break;
                            }
                        }
                        break;

                    case RtfElementType.NewLine:
                    case RtfElementType.Semicolon:
                        RtfInnerDocument.RtfFormat(reader);
                        break;

                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var element2 = (RtfGroupElement)reader.Element;

                        // Once the depth drops below the starting depth and the group is closed,
                        // the run's enclosing group has ended. A depth above the starting depth is
                        // a nested group, and reading goes on.
                        if (depth > reader.Depth)
                        {
                            if(element2.Closed)
                                return;
                        }

                        // The reader is not expected to rise above the starting depth without
                        // first passing the closed-group return above.
                        ElbeLioDocument.RtfTest(depth <= reader.Depth);
                        break;

                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }

                if (!reader.Read(false, length > 0))
                    break;
            }
        }

        /// <summary>
        /// Output is one group. When the paragraph has no named style, the full formatting is
        /// written. List text takes the list level's formatting. With a styled paragraph, only what
        /// differs from the style is written.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();

            var text = (_text != null) ? _text : string.Empty;

            var paragraph = ParagraphOwner;
            // For list text, the style belongs to the paragraph that owns the list text, so it is
            // looked up one level higher.
            var listText = paragraph as RtfListText;

            if (listText != null)
                paragraph = listText.ParagraphOwner;

            var style = paragraph != null ? paragraph.Style : null;

            if (string.IsNullOrEmpty(style?.Name))
            {
                WriteFont(writer);

                if (_outline)
                    writer.WriteName("outl");

                WriteAttributes(writer);
                WriteLanguage(writer);
            }
            else if (listText != null)
            {
                var listLevel = listText.GetListLevel(Document);

                if (listLevel != null)
                {
                    listLevel.Text.WriteFont(writer);
                    listLevel.Text.WriteAttributes(writer);

                    var sb = new StringBuilder(text);
                    for (var i = 0; i < sb.Length; i++)
                    {
                        var c = sb[i];

                        // doesn't know how to write symbols fonts
                        if (c > 0xf000 && c <= 0xf0ff)
                            sb[i] = (char)(c & 0xff);
                    }

                    text = sb.ToString();
                }
            }
            else if (style is RtfParagraphStyle rtfStyle && rtfStyle.Paragraph != null)
            {
                var rtf = rtfStyle.Paragraph;

                if (!Font.Equals(rtf.Font))
                     WriteFont(writer);

                // The colour is written only when it is set, is not black and differs from the
                // style's colour, or when the background differs, or when spacing is positive.
                if ((!RtfColor.IsEmpty(_foreColor) && !RtfColor.IsBlack(_foreColor)) && _foreColor != rtf.ForeColor ||
                    BackColor != rtf.BackFilling || Expand > 0)
                    WriteAttributes(writer);
            }

            // A border is written only when the width is positive. The default black border colour
            // is not written, so it falls back to the reader's default.
            if (_borderWidth > 0)
            {
                writer.WriteName("chbrdr");
                writer.WriteName(ElbeLioDocument.GetBorderStyleText(_borderStyle));
                writer.WriteNumber("brdrw", _borderWidth);

                if (!RtfColor.IsBlack(_borderColor))
                    writer.WriteNumber("brdrcf", (1 + Document.GetColorIndex(_borderColor)));
            }

            // an empty run is written as a paragraph mark
            if (text.Length > 0)
            {
                // These font names are written in symbol mode so their characters keep their byte
                // codes instead of being escaped as Unicode.
                var isSymbol = Font.Name.StartsWith("Symbol") || Font.Name.Equals("Wingdings");
                writer.CharSet = Font.GdiCharSet;
                writer.WriteText(text, true, isSymbol);
            }
            else
            {
                // An empty run is written as a paragraph mark, so an RtfString with empty text
                // adds a paragraph break in the output.
                writer.WriteName("par");
            }

            writer.WriteEndGroup();
        }

        internal void WriteFont(RtfWriter writer)
        {
            WriteFont(writer, Document, Font, Underline);
        }

        internal static void WriteFont(RtfWriter writer, ElbeLioDocument document, Font font, RtfUnderlineStyle underline = RtfUnderlineStyle.None)
        {
            // font styles

            if (font.Bold)
                writer.WriteName("b");

            if (font.Italic)
                writer.WriteName("i");

            if (font.Strikeout)
                writer.WriteName("strike");

            // underline

            switch (underline)
            {
                case RtfUnderlineStyle.Single:
                    writer.WriteName("ul");
                    break;

                case RtfUnderlineStyle.ByWord:
                    writer.WriteName("ulw");
                    break;

                case RtfUnderlineStyle.Hidden:
                    writer.WriteName("v");
                    break;

                case RtfUnderlineStyle.Thick:
                    writer.WriteName("ulth");
                    break;

                case RtfUnderlineStyle.Dotted:
                    writer.WriteName("uld");
                    break;

                case RtfUnderlineStyle.DottedHeavy:
                    writer.WriteName("ulthd");
                    break;

                case RtfUnderlineStyle.Double:
                    writer.WriteName("uldb");
                    break;

                case RtfUnderlineStyle.Dash:
                    writer.WriteName("uldash");
                    break;

                case RtfUnderlineStyle.DashedHeavy:
                    writer.WriteName("ulthdash");
                    break;

                case RtfUnderlineStyle.DashLong:
                    writer.WriteName("ulldash");
                    break;

                case RtfUnderlineStyle.DashLongHeavy:
                    writer.WriteName("ulthldash");
                    break;

                case RtfUnderlineStyle.DotDash:
                    writer.WriteName("uldashd");
                    break;

                case RtfUnderlineStyle.DotDashHeavy:
                    writer.WriteName("ulthdashd");
                    break;

                case RtfUnderlineStyle.DotDotDash:
                    writer.WriteName("uldashdd");
                    break;

                case RtfUnderlineStyle.DotDotDashHeavy:
                    writer.WriteName("ulthdashdd");
                    break;

                case RtfUnderlineStyle.Wave:
                    writer.WriteName("ulwave");
                    break;

                case RtfUnderlineStyle.WavyHeavy:
                    writer.WriteName("ulhwave");
                    break;

                case RtfUnderlineStyle.WavyDouble:
                    writer.WriteName("ululdbwave");
                    break;
            }

            // font name

            writer.WriteNumber("f", document.Inner.Fonts.GetNumberByFont(font));

            // font size in half-points

            writer.WriteNumber("fs", (int)(font.Size * 2));
        }

        internal void WriteAttributes(RtfWriter writer, bool list = false)
        {
            var paragraph = ParagraphOwner;

            if (IsRightToLeft(_text))
                writer.WriteName("rtlch");

            if (_superscript)
                writer.WriteName("super");

            if (_subscript)
                writer.WriteName("sub");

            var color = ForeColor;

            // && is evaluated before ||, so this branch is taken for black text in lists or for
            // any transparent colour. In that branch no cf is written, and only a transparent,
            // non-empty colour is written as hidden text.
            if (list && RtfColor.IsBlack(color) || RtfColor.IsTransparent(color))
            {
                // The text hiding will give greater priority to the value set the \v.
                if (!RtfColor.IsEmpty(color) && RtfColor.IsTransparent(color))
                    writer.WriteName("v");
            }
            else
            {
                writer.WriteNumber("cf", (1 + Document.GetColorIndex(color)));
            }

            // A background equal to the paragraph filling is not written again; a transparent
            // background is never written.
            if (paragraph == null || !RtfColor.IsEqual(paragraph.BackFilling, _backColor))
            {
                if (!RtfColor.IsTransparent(_backColor))
                    writer.WriteNumber("highlight", (1 + Document.GetColorIndex(_backColor)));
            }

            // Character spacing is not written for text that contains CJK characters.
            if (_expand != 0 && !IsCJK(_text))
            {
                // expnd is in quarter points, limited to the range -7 to 56; spacing 20 gives 80,
                // which is cut to 56. The exact value is written next as expndtw.
                writer.WriteNumber("expnd", Math.Max(Math.Min((int)(4f * _expand), 56), -7));
                writer.WriteNumber("expndtw", _expand);
            }
        }

        internal void WriteLanguage(RtfWriter writer)
        {
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            string uri = "http://schemas.microsoft.com/office/word/2003/wordml";

            // <w:r>
            writer.WriteStartElement("w", "r", uri);

            // <w:rPr>
            XmlProperty(writer, Document, new RtfString[] { this });

            // <w:t>
            writer.WriteStartElement("w", "t", uri);

            // Document content
            writer.WriteString(Text);

            // <w:t> Close
            writer.WriteEndElement();

            // <w:r> Close
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one w:rPr for all the runs given, using only the properties they all share. The
        /// array must have at least one element, because the first run sets the starting value for
        /// each check.
        /// </summary>
        internal static void XmlProperty(XmlWriter writer, ElbeLioDocument doc, RtfString[] strs)
        {
            string uri = "http://schemas.microsoft.com/office/word/2003/wordml";

            writer.WriteStartElement("w", "rPr", uri);

            // font - face
            Font currentFont = strs[0].Font;

            foreach (RtfString str in strs)
            {
                // The font family is written only when every run has the same font name. If not,
                // currentFont becomes null, and that also suppresses the size below.
                if (str.Font.Name.Equals(currentFont.Name))
                    continue;

                currentFont = null;
                break;
            }

            if (currentFont != null)
            {
                writer.WriteStartElement("w", "rFonts", uri);
                writer.WriteAttributeString("w", "ascii", uri, currentFont.Name);
                writer.WriteAttributeString("w", "h-ansi", uri, currentFont.Name);
                writer.WriteEndElement();

                string uri2 = "http://schemas.microsoft.com/office/word/2003/auxHint";

                writer.WriteStartElement("wx", "font", uri2);
                writer.WriteAttributeString("wx", "val", uri2, currentFont.Name);
                writer.WriteEndElement();
            }

            // Bold
            bool currentBold = true;

            foreach (RtfString str in strs)
            {
                if (str.Font.Bold)
                    continue;

                currentBold = false;
                break;
            }

            if (currentBold)
            {
                writer.WriteStartElement("w", "b", uri);
                writer.WriteEndElement();
            }

            // Italic
            bool currentItalic = true;

            foreach (RtfString str in strs)
            {
                if (str.Font.Italic)
                    continue;

                currentItalic = false;
                break;
            }

            if (currentItalic)
            {
                writer.WriteStartElement("w", "i", uri);
                writer.WriteEndElement();
            }

            // Strikeout
            bool currentStrikeout = true;

            foreach (RtfString str in strs)
            {
                if (str.Font.Strikeout)
                    continue;

                currentStrikeout = false;
                break;
            }

            if (currentStrikeout)
            {
                writer.WriteStartElement("w", "strike", uri);
                writer.WriteEndElement();
            }

            // Underline
            var currentUnderline = strs[0].Underline;

            foreach (RtfString str in strs)
            {
                // An underline is written only when every run's font has Underline set and all
                // runs share one underline kind. Kinds without a case here write nothing.
                if (!str.Font.Underline || str.Underline != currentUnderline)
                {
                    currentUnderline = RtfUnderlineStyle.None;
                    break;
                }
            }

            switch (currentUnderline)
            {
                case RtfUnderlineStyle.Single:
                    writer.WriteStartElement("w", "single", uri);
                    writer.WriteEndElement();
                    break;

                case RtfUnderlineStyle.ByWord:
                    writer.WriteStartElement("w", "byword", uri);
                    writer.WriteEndElement();
                    break;

                case RtfUnderlineStyle.Hidden:
                    writer.WriteStartElement("w", "hidden", uri);
                    writer.WriteEndElement();
                    break;

                case RtfUnderlineStyle.Dotted:
                    writer.WriteStartElement("w", "dotted", uri);
                    writer.WriteEndElement();
                    break;

                case RtfUnderlineStyle.Double:
                    writer.WriteStartElement("w", "double", uri);
                    writer.WriteEndElement();
                    break;

                case RtfUnderlineStyle.None:
                    break;
            }

            // font - foreColor
            var currentForeColor = strs[0].ForeColor;

            foreach (RtfString str in strs)
            {
                // A colour equal to the document default is treated as not shared and is left out,
                // so inherited text keeps the default.
                if (currentForeColor == str.ForeColor && currentForeColor != doc.DefaultForeColor)
                    continue;

                // An all-zero colour counts as empty, and this is how "not shared" is signalled to
                // the check below.
                currentForeColor = RctColor.FromArgb(0, 0, 0, 0);
                break;
            }

            if (!RtfColor.IsEmpty(currentForeColor))
            {
                // The leading character of the colour name is removed, and the rest is used as the
                // value.
                var color = ElbeLioDocument.GetColorName(currentForeColor).Substring(1);

                writer.WriteStartElement("w", "color", uri);
                writer.WriteAttributeString("w", "val", uri, color);
                writer.WriteEndElement();
            }

            // font - backColor
            var backForeColor = strs[0].BackColor;

            foreach (RtfString str in strs)
            {
                // The background is compared with the default foreground colour, not a default
                // background colour.
                if (backForeColor == str.BackColor && backForeColor != doc.DefaultForeColor)
                    continue;

                backForeColor = RctColor.FromArgb(0, 0, 0, 0);
                break;
            }

            if (!RtfColor.IsEmpty(backForeColor))
            {
                var color = ElbeLioDocument.GetColorName(backForeColor).Substring(1);

                writer.WriteStartElement("w", "highlight", uri);
                writer.WriteAttributeString("w", "val", uri, color);
                writer.WriteEndElement();
            }

            // font - font-size
            if (currentFont != null)
            {
                // The size is written in half-points, rounded down, both for normal and
                // complex-script text. It is written only when the font name is shared, and the
                // first run's size is used.
                int size = (int)(currentFont.Size * 2);
                var sizeString = size.ToString();
                writer.WriteStartElement("w", "sz", uri);
                writer.WriteAttributeString("w", "val", uri, sizeString);
                writer.WriteEndElement();

                writer.WriteStartElement("w", "sz-cs", uri);
                writer.WriteAttributeString("w", "val", uri, sizeString);
                writer.WriteEndElement();
            }

            // font - culture
            var currentCulture = strs[0].Culture;

            foreach (RtfString str in strs)
            {
                // Cultures are compared by reference. The getter returns the document default when
                // none is set, so runs with no culture of their own count as sharing it.
                if (currentCulture == str.Culture)
                    continue;

                currentCulture = null;
                break;
            }

            if (currentCulture != null)
            {
                writer.WriteStartElement("w", "lang", uri);
                writer.WriteAttributeString("w", "val", uri, currentCulture.Name.ToUpper());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
            writer.Write(Text);
        }

        internal override void Reset()
        {
            base.Reset();
            Init();
        }

        /// <summary>
        /// Adds the font and colours to the document tables before writing, so the indices that
        /// Write looks up already exist. Transparent colours are not added; the border colour is
        /// always added.
        /// </summary>
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (_font != null)
                document.SetFont(_font, true);

            // just add them
            var foreColor = ForeColor;
            if (!RtfColor.IsTransparent(foreColor))
                document.GetColorIndex(foreColor);

            if (!RtfColor.IsTransparent(_backColor))
                document.GetColorIndex(_backColor);

            document.GetColorIndex(_borderColor);
        }
        #endregion

        #region Unity

        /// <summary>
        /// Unity 문자열을 확인합니다.
        /// </summary>
        /// <param name="text">문자열.</param>
        /// <returns>Unity 문자열을 포함한 문자열의 경우 TRUE, 그렇지 않으면 FALSE.</returns>
        public static bool IsUnicode(string text)
        {
            // This is true for any character above 0xFF, meaning it cannot be held in one Latin-1
            // byte. For an empty string it returns false.
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] > 0xff)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 문자열에 CJK(중국어, 일본어, 한국어) 문자열이 있는지 확인합니다.
        /// </summary>
        /// <param name="text">문자열.</param>
        /// <returns>문자열에 CJK 기준 문자열이 있는 경우 TRUE, 그렇지 않으면 FALSE.</returns>
        public static bool IsCJK(string text)
        {
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];

                // https://en.wikipedia.org/wiki/Kangxi_radical
                if (c >= 0x2E80 && c <= 0xD7FF)
                    return true;

                // https://en.wikipedia.org/wiki/CJK_Compatibility_Ideographs
                if (c >= 0xF900 && c <= 0xFAFF)
                    return true;

                // https://en.wikipedia.org/wiki/CJK_Compatibility_Forms
                if (c >= 0xFE30 && c <= 0xFE4F)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 문자열에 RightToLeft 문자열이 있는지 확인합니다.
        /// </summary>
        /// <param name="text">문자열.</param>
        /// <returns>문자열에 오른쪽에서 왼쪽으로 문자열이 있는 경우 TRUE, 그렇지 않으면 FALSE.</returns>
        public static bool IsRightToLeft(string text)
        {
            if ((text == null) || (text.Length == 0))
                return false;
            
            var countHebrew = 0;
            var countArabic = 0;
            
            foreach (var c in text)
            {
                // Hebrew				0590 - 05FF
                if (c >= 0x590 && c <= 0x5ff)
                {
                    // We've found a character in range, so tally it and test our current stream length
                    countHebrew++;
					
                    if (countHebrew > 1)
                        return true;
                }
                // Arabic				0600 - 06FF
                // Arabic Presentation	FB50 - FDFF
                // Arabic Presentation	FE70 - FEFE
                else if ((c >= 0x600 && c <= 0x6ff) || (c >= 0xfb50 && c <= 0xfdff) || (c >= 0xfe70 && c <= 0xfefe))
                {
                    // We've found a character in range, so tally it and test our current stream length
                    countArabic++;
					
                    if (countArabic > 1)
                        return true;
                }
                else
                {
                    // Non-Arabic and Non-Hebrew character-so reset the counters
                    countArabic = countHebrew = 0;
                }
            }
            
            return false;
        }

        /// <summary>
        /// 문자열에 문장부호가 있는지 확인합니다.
        /// </summary>
        /// <param name="text">문자열.</param>
        /// <returns>문장부호 또는 공백이 문자열에 있는 경우 TRUE, 그렇지 않으면 FALSE.</returns>
        public static bool IsPunctuation(string text)
        {
            for (var i = 0; i < text.Length; i++)
            {
                // A character counts if it is punctuation or whitespace; an empty string returns
                // false.
                if (char.IsPunctuation(text, i) || char.IsWhiteSpace(text, i))
                    return true;
            }

            return false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 텍스트를 가져오거나 설정합니다.
        /// </summary>
        /// <value>형식이 있는 텍스트가 포함된 String.</value>
        public string Text
        {
            // A null text reads as empty, although the implicit string conversion still returns
            // the raw field, which may be null.
            get { return _text != null ? _text : string.Empty; }
            set { _text = value; }
        }

        /// <summary>
        /// 폰트를 가져오거나 설정합니다.
        /// </summary>
        /// <value>문자열 출력에 사용되는 폰트.</value>
        public Font Font
        {
            get
            {
                if (_font == null)
                    return ParagraphOwner != null ? ParagraphOwner.Font : Document.CurrentFont;

                return _font;
            }

            set { _font = value; }
        }

        /// <summary>
        /// 컬처를 가져오거나 설정합니다.
        /// </summary>
        public CultureInfo Culture
        {
            get { return _culture ?? Document.DefaultCulture; }
            set { _culture = value; }
        }

        /// <summary>
        /// 밑줄 스타일을 가져오거나 설정합니다.
        /// </summary>
        /// <value>문자열의 출력에 사용되는 밑줄 스타일.</value>
        public RtfUnderlineStyle Underline
        {
            get { return _underline; }
            set { _underline = value; }
        }

        /// <summary>
        /// EastAsia 파일을 가져오거나 설정합니다.
        /// </summary>
        public bool IsEastAsia { get; set; }

        /// <summary>
        /// 윤곽선 값을 가져오거나 설정합니다.
        /// </summary>
        /// <value>TRUE The range of outlined text increases and the original size does not increase. The default is FALSE</value>
        public bool IsOutline
        {
            get { return _outline; }
            set { _outline = value; }
        }

        /// <summary>
        /// 숨김 값을 가져오거나 설정합니다.
        /// </summary>
        /// <value>TRUE Hidden by the original range by registering a new running range with invisible attributes, FALSE Set to visible. The default is FALSE</value>
        public bool IsInvisible
        {
            get { return _underline == RtfUnderlineStyle.Hidden; }
            set
            {
                // Turning visibility back on clears the underline completely, so an earlier
                // underline kind is lost.
                if (value)
                    _underline = RtfUnderlineStyle.Hidden;
                else
                    _underline = RtfUnderlineStyle.None;
            }
        }

        /// <summary>
        /// 픽셀 간격을 가져오거나 설정합니다.
        /// </summary>
        /// <value>수평 픽셀 간격. 기본값은 0입니다.</value>
        public float Expand
        {
            get { return _expand; }
            set { _expand = value; }
        }

        /// <summary>
        /// 위 첨자 문자 표시 여부를 가져오거나 설정합니다.
        /// </summary>
        /// <value>TRUE 텍스트 문자 아래의 텍스트를 표시하고 FALSE를 표시하지 않음. 기본 값은 FALSE입니다.</value>
        public bool Superscript
        {
            get { return _superscript; }
            set { _superscript = value; }
        }

        /// <summary>
        /// 아래 첨자 문자 표시 여부를 가져오거나 설정합니다.
        /// </summary>
        /// <value>TRUE의 텍스트 문자 앞에 표시된 텍스트 및 표시되지 않는 FALSE. 기본 값은 FALSE입니다.</value>
        public bool Subscript
        {
            get { return _subscript; }
            set { _subscript = value; }
        }

        /// <summary>
        /// 텍스트 색상을 가져오거나 설정합니다.
        /// </summary>
        /// <value>물체의 앞면의 색상.</value>
        public RctColor ForeColor
        {
            get
            {
                // return default if not set...
                if (RtfColor.IsEmpty(_foreColor))
                {
                    var paragraph = ParagraphOwner;

                    return paragraph != null ? paragraph.ForeColor : RctColor.FromArgb(0xff, 0, 0, 0);
                }

                return _foreColor;
            }

            set { _foreColor = value; }
        }

        /// <summary>
        /// 배경 색상을 가져오거나 설정합니다.
        /// </summary>
        /// <value>객체의 배경.</value>
        public RctColor BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// 경계선 두께를 가져오거나 설정합니다.
        /// </summary>
        public float BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        /// <summary>
        /// 경계선 색상을 가져오거나 설정합니다.
        /// </summary>
        public RctColor BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// 경계선 스타일을 가져오거나 설정합니다.
        /// </summary>
        public RtfBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        #endregion

        #region Operators

        public static implicit operator string(RtfString str)
        {
            return str._text;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Converts text for writing: a leading space is dropped unless begin is set, and
        /// typographic quotes, bullet and dashes are mapped to their single-byte codes 0x91 to
        /// 0x97.
        /// </summary>
        internal static string GetInside(string text, bool begin = false)
        {
            var sb = new StringBuilder(text.Length);

            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];

                switch (c)
                {
                    case ' ':
                        // Only the space at position 0 is dropped; spaces later in the text are
                        // kept.
                        if (i > 0 || begin)
                            sb.Append(c);
                        break;

                    case '‘':
                        sb.Append('\x91');
                        break;

                    case '’':
                        sb.Append('\x92');
                        break;

                    case '“':
                        sb.Append('\x93');
                        break;

                    case '”':
                        sb.Append('\x94');
                        break;

                    case '•':
                        sb.Append('\x95');
                        break;

                    case '–':
                        sb.Append('\x96');
                        break;

                    case '—':
                        sb.Append('\x97');
                        break;

                    case '―':
                    case '‖':
                    case '‗':
                    case '‚':
                    case '‛':
                        sb.Append(c);
                        break;

                    default:
                        sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The reverse of GetInside for the codes 0x91 to 0x97. It also turns every control
        /// character below a space, including tab and newline, into a pilcrow, so the round trip
        /// does not give back the original text.
        /// </summary>
        internal static string GetOutside(string text)
        {
            var sb = new StringBuilder(text.Length);

            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];

                if (c < ' ')
                {
                    sb.Append('¶');
                }
                else if (c == '\x91')
                {
                    sb.Append('‘');
                }
                else if (c == '\x92')
                {
                    sb.Append('’');
                }
                else if (c == '\x93')
                {
                    sb.Append('“');
                }
                else if (c == '\x94')
                {
                    sb.Append('”');
                }
                else if (c == '\x95')
                {
                    sb.Append('•');
                }
                else if (c == '\x96')
                {
                    sb.Append('–');
                }
                else if (c == '\x97')
                {
                    sb.Append('—');
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        #endregion
    }
}
