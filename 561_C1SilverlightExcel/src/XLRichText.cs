/*
 * Converts between a plain string with font runs and an RTF string for a workbook cell. Assigning
 * Text rebuilds the RTF from the current Runs map, where each key is a character offset into the
 * text and each value is an index into the owning book's font list. Assigning Rtf parses the RTF
 * back into Text and a fresh Runs map, appending to the book's list any font it does not already
 * hold. LoadText writes the font and colour tables plus only the control words that change between
 * runs, then escapes the text with TextToRtf. LoadRtf walks the RTF with a cursor shared by small
 * reading helpers, tracking group depth and the current font. Runs must be filled before Text is
 * set, because LoadText reads them at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Globalization;

namespace C1.Silverlight.Excel
{
    /// <summary>
    /// Represents RTF string.
    /// </summary>
    internal class XLRichText
    {
        /// <summary>
        /// Represents extended font.
        /// </summary>
        private class ExFont
        {
            /// <summary>
            /// Mirrors the XLFont properties LoadRtf tracks while parsing; Script and Underline
            /// hold the numeric values of XLFontScript and XLUnderlineStyle, so they can be cast
            /// back when a matching XLFont is created.
            /// </summary>
            public string Name { get; set; }
            public float Size { get; set; }
            public Color Color { get; set; }
            public bool Bold { get; set; }
            public bool Italic { get; set; }
            public byte Script { get; set; }
            public bool Strikeout { get; set; }
            public byte Underline { get; set; }
            /// <summary>
            /// Records the \fcharset of the selected font table entry; Equals ignores it, so fonts
            /// that differ only in character set match the same book font.
            /// </summary>
            public byte CharSet { get; set; }

            /// <summary>
            /// The constructor of the ExFont class.
            /// </summary>
            public ExFont()
            {
                // Defaults used before any font is applied; the colour is the system window-text
                // colour as returned by XLStyle.GetSysColor.
                Name = "Arial";
                Size = 10.0f;
                Color = XLStyle.GetSysColor(System.Windows.SystemColors.WindowTextColor);
                Bold = false;
                Italic = false;
                Script = 0;
                Strikeout = false;
                Underline = 0;
                CharSet = 0;
            }

            /// <summary>
            /// The constructor of the ExFont class.
            /// </summary>
            public ExFont(XLFont xlf)
                : this()
            {
                // Copies every property that Equals compares from the workbook font; CharSet keeps
                // the 0 set by the chained constructor.
                Name = xlf.FontName;
                Size = xlf.FontSize;
                Bold = xlf.Bold;
                Italic = xlf.Italic;
                Script = (byte)xlf.Script;
                Strikeout = xlf.Strikeout;
                Underline = (byte)xlf.Underline;
                if (xlf.Underline == XLUnderlineStyle.Single && Underline == 0)
                {
                    Underline = 1;
                }
                Color = xlf.Color;
            }

            /// <summary>
            /// Gets a hash code for the ExFont class.
            /// </summary>
            /// <returns>A hash code.</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Determines whether the ExFont class equals specific object.
            /// </summary>
            /// <param name="obj">An object.</param>
            /// <returns>True if is equal, otherwise falses.</returns>
            public override bool Equals(object obj)
            {
                // Accepts either another ExFont or an XLFont; an XLFont is converted first, which
                // lets LoadRtf compare a parsed font directly against entries of the book's font
                // list.
                ExFont f2 = obj as ExFont;
                if (f2 == null && obj is XLFont)
                {
                    f2 = new ExFont((XLFont)obj);
                }
                if (f2 == null)
                {
                    return false;
                }
                // The name comparison is ordinal and case-sensitive. Colours match when their red,
                // green and blue channels agree, ignoring alpha, or when XLStyle.IndexFromColor
                // returns the same index for both.
                if (f2.Name.Equals(Name)
                    && f2.Size == Size
                    && f2.Bold == Bold
                    && f2.Italic == Italic
                    && f2.Strikeout == Strikeout
                    && f2.Script == Script
                    && f2.Underline == Underline
                    && (f2.Color.R == Color.R
                        && f2.Color.G == Color.G
                        && f2.Color.B == Color.B
                        || XLStyle.IndexFromColor(f2.Color) == XLStyle.IndexFromColor(Color)))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Clones an ExFont object.
            /// </summary>
            /// <returns>Returns cloned object.</returns>
            public ExFont Clone()
            {
                // Every property is a value type or a string, so changing the copy's properties
                // leaves this instance unchanged; LoadRtf relies on this when it saves fonts on
                // its group stack.
                return (ExFont)MemberwiseClone();
            }
        }

        /// <summary>
        /// The constructor of the XLRichText class.
        /// </summary>
        /// <param name="book">The owner workbook.</param>
        public XLRichText(C1XLBook book)
        {
            // Starts with no runs, UTF-8 decoding and the current culture; LoadRtf may change the
            // encoding and culture while parsing, and those values carry over to later parses on
            // this instance.
            _rts = new Dictionary<int, int>();
            _culture = CultureInfo.CurrentCulture;
            _encoding = Encoding.UTF8;
            _book = book;
        }

        #region Internal implementation

        /// <summary>
        /// Maps the blocks of texts. The key increases. When a value of the key is greater than 0, it means this block is a beginning part of whole rich text, the vale is its font's index.
        /// </summary>
        private Dictionary<int, int> _rts;  
        /// <summary>
        /// Gets the blocks of text.
        /// </summary>
        public Dictionary<int, int> Runs
        {
            get
            {
                // Returns the live map, so changes made through it affect the next LoadText;
                // LoadRtf clears it and may replace the instance when it adds a run at offset 0,
                // so a reference held from before a parse can go stale.
                return _rts;
            }
        }

        /// <summary>
        /// Culture used to read rtf data.
        /// </summary>
        private CultureInfo _culture;

        /// <summary>
        /// Text encoding.
        /// </summary>
        private Encoding _encoding;

        /// <summary>
        /// Current character set.
        /// </summary>
        private byte _charSet;

        /// <summary>
        /// Current reading position in the rtf string.
        /// </summary>
        private int _position;

        /// <summary>
        /// Serves for holding RTF string.
        /// </summary>
        private StringBuilder _rtf;
        /// <summary>
        /// Gets or sets the rtf string.
        /// </summary>
        public string Rtf
        {
            get
            {
                // An empty or missing RTF falls back to the plain text, so a value with no runs
                // reads back as its text.
                if (_rtf != null && _rtf.Length > 0)
                {
                    return _rtf.ToString();
                }
                return Text;
            }
            set
            {
                // Parsing happens immediately: Text and Runs are replaced, and fonts not found in
                // the book's list are appended to it.
                _rtf = new StringBuilder(value);
                LoadRtf();
            }
        }

        /// <summary>
        /// The reference of the owner workbook.
        /// </summary>
        private C1XLBook _book;
        /// <summary>
        /// Holds the Text string.
        /// </summary>
        private string _text;
        /// <summary>
        /// Gets or sets the text string.
        /// </summary>
        public string Text
        {
            get
            {
                if (_text == null)
                {
                    return string.Empty;
                }
                return _text;
            }
            set
            {
                // LoadText uses the runs present now; with no runs or an empty text the RTF is
                // cleared and Rtf then returns this text.
                _text = value;
                LoadText();
            }
        }

        /// <summary>
        /// Gets the encoding from character set and culture.
        /// </summary>
        /// <param name="charSet">Character set.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>Encoding.</returns>
        public static Encoding GetEncoding(int charSet, CultureInfo culture)
        {
            // Only charSet decides the result; the culture argument is not consulted. The five
            // listed character sets map to UTF-16, and every other value, including 0, maps to
            // UTF-8.
            switch (charSet)
            {
                case 128:   // Kanji
                case 129:   // Hangul
                case 130:   // Johab
                case 134:   // GB2312
                case 136:   // Big5
                    return Encoding.GetEncoding("utf-16");
                default:
                    return Encoding.GetEncoding("utf-8");
            }
        }

        /// <summary>
        /// Escapes the text portions of _rtf in place. Each entry of blocks is a start offset and a
        /// length measured before any escaping, so inc, the count of characters inserted so far, is
        /// added to every position. Blocks must therefore be enumerated in ascending offset order
        /// for that running total to land on the right characters.
        /// </summary>
        private void TextToRtf(Dictionary<int, int> blocks)
        {
            int inc = 0;
            int charIndex;
            for (int i = 0; i < blocks.Keys.Count; i++)
            {
                int thisIndex = blocks.Keys.ElementAt(i);
                for (charIndex = 0; charIndex < blocks[thisIndex]; charIndex++)
                {
                    int pos = thisIndex + inc + charIndex;
                    char pc = _rtf[pos];
                    string replacement = string.Empty;
                    // For example, '{' becomes \{, a tab becomes \tab and a newline becomes \par,
                    // which ReadEscape and LoadRtf read back.
                    switch (pc)
                    {
                        case '\\':
                        case '{':
                        case '}':
                            replacement = new string(pc, 1);
                            break;
                        case '\t':
                            replacement = "tab";
                            break;
                        case '\n':
                            replacement = "par";
                            break;
                        case '\u0097':
                            replacement = "emdash";
                            break;
                        case '\u0096':
                            replacement = "endash";
                            break;
                        case '\u0095':
                            replacement = "bullet";
                            break;
                        case '\u0091':
                            replacement = "lquote";
                            break;
                        case '\u0092':
                            replacement = "rquote";
                            break;
                        default:
                            if (pc > 127)
                            {
                                replacement += string.Format("u{0} ?", (ushort)pc);
                            }
                            break;
                    }
                    if (replacement.Length > 0)
                    {
                        // Overwriting the original character with the backslash and inserting the
                        // replacement after it keeps the block's remaining characters at thisIndex
                        // + inc + charIndex once inc has grown by the replacement length.
                        _rtf[pos] = '\\';
                        _rtf.Insert(pos + 1, replacement);
                        inc += replacement.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a complete RTF document from _text and the runs. For each run key, an offset in
        /// _text, control words are inserted at that offset plus moved, the number of characters
        /// inserted so far. Words are written only for properties that differ from the last emitted
        /// state, which starts from the book's default font, colour index 0 and font index 0.
        /// </summary>
        private void LoadText()
        {
            // With nothing to format, the RTF is cleared and the Rtf getter falls back to the
            // plain text.
            if (_rts.Count == 0 || string.IsNullOrEmpty(_text))
            {
                _rtf = null;
                return;
            }
            _rtf = new StringBuilder(_text);
            List<Color> colors = new List<Color>();
            List<string> fonts = new List<string>();
            // Index 0 of both tables is reserved for the default colour and font, matching the
            // \cf0\f0 written at the start of the body below.
            colors.Add(XLStyle.GetSysColor(System.Windows.SystemColors.WindowTextColor));
            XLFont defaultFont = _book.DefaultFont;
            fonts.Add(defaultFont.FontName);
            int nextFonts = 0;
            int nextColors = 0;
            // script tracks the last emitted underline style, starting at 0, while scriptFont
            // tracks subscript and superscript.
            byte script = 0;
            bool boldFont = defaultFont.Bold;
            bool italicFont = defaultFont.Italic;
            bool strikeFont = defaultFont.Strikeout;
            byte scriptFont = (byte)defaultFont.Script;
            float sizeFont = defaultFont.FontSize;
            int moved = 0;
            int start = 0;
            // Collects the stretches of original text between inserted control words, as start
            // offset and length in _rtf, so TextToRtf escapes the text but never the control words
            // themselves.
            Dictionary<int, int> blocks = new Dictionary<int, int>();
            foreach (int i in _rts.Keys)
            {
                StringBuilder sb = new StringBuilder();
                int inx = _rts[i];
                // Any index outside the book's font list falls back to font 0, so a run never
                // refers to a missing font.
                if (inx >= short.MaxValue)
                {
                    inx = 0;
                }
                if (inx < 0 || inx >= _book._fonts.Count)
                {
                    inx = 0;
                }
                XLFont xlf = _book._fonts[inx];
                if (boldFont != xlf.Bold)
                {
                    // \b turns bold on and \b0 turns it off; LoadRtf reads a missing number as -1,
                    // which counts as on.
                    sb.AppendFormat("\\b{0}", xlf.Bold ? string.Empty : "0");
                    boldFont = xlf.Bold;
                }
                if (italicFont != xlf.Italic)
                {
                    sb.AppendFormat("\\i{0}", xlf.Italic ? string.Empty : "0");
                    italicFont = xlf.Italic;
                }
                if (strikeFont != xlf.Strikeout)
                {
                    sb.AppendFormat("\\strike{0}", xlf.Strikeout ? string.Empty : "0");
                    strikeFont = xlf.Strikeout;
                }
                if (scriptFont != (byte)xlf.Script)
                {
                    switch (xlf.Script)
                    {
                        case XLFontScript.Subscript: sb.Append("\\sub"); break;
                        case XLFontScript.Superscript: sb.Append("\\super"); break;
                        case XLFontScript.None:
                        default: sb.Append("\\nosupersub"); break;
                    }
                    scriptFont = (byte)xlf.Script;
                }
                if (script != (byte)xlf.Underline)
                {
                    switch (xlf.Underline)
                    {
                        case XLUnderlineStyle.None: sb.Append("\\ulnone"); break;
                        case XLUnderlineStyle.Single: sb.Append("\\ul"); break;
                        case XLUnderlineStyle.Double: sb.Append("\\uldb"); break;
                        default: sb.Append("\\ul"); break;
                    }
                    script = (byte)xlf.Underline;
                }
                Color color = xlf.Color;
                // Each colour is added to the table on first use, so its index stays fixed for the
                // whole document; \cf is written only when the index differs from the previous
                // run's.
                inx = colors.IndexOf(color);
                if (inx == -1)
                {
                    inx = colors.Count;
                    colors.Add(color);
                }
                if (inx != nextColors)
                {
                    sb.AppendFormat("\\cf{0}", inx.ToString());
                    nextColors = inx;
                }
                if (sizeFont != xlf.FontSize)
                {
                    // RTF sizes are in half-points, so a 10.5-point font is written as \fs21.
                    sb.AppendFormat("\\fs{0}", (int)Math.Round(xlf.FontSize * 2.0f));
                    sizeFont = xlf.FontSize;
                }
                inx = fonts.IndexOf(xlf.FontName);
                if (inx == -1)
                {
                    inx = fonts.Count;
                    fonts.Add(xlf.FontName);
                }
                if (inx != nextFonts)
                {
                    sb.AppendFormat("\\f{0}", inx.ToString());
                    nextFonts = inx;
                }
                // A space ends the last control word so the following text is not read as part of
                // it; LoadRtf drops that space again when parsing.
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                // For text "ab" where the run at 0 needs no control words and the run at 1 only
                // turns bold on, nothing is inserted at 0. Then "\b " goes in at 1, giving "a\b
                // b"; blocks gets (0, 1), moved becomes 3 and start becomes 4, and the final block
                // added after the loop is (4, 1).
                _rtf.Insert(i + moved, sb.ToString());
                if (sb.Length > 0 && !blocks.ContainsKey(start))
                {
                    blocks.Add(start, i + moved - start);
                }
                moved += sb.Length;
                if (sb.Length > 0)
                {
                    start = i + moved;
                }
            }
            // The last block runs from the end of the final control-word insertion to the end of
            // the text.
            blocks.Add(start, _rtf.Length - start);
            TextToRtf(blocks);
            // Keeps the body's first word from merging with the \fs control word inserted in front
            // of it; a body that already starts with a backslash needs no separator.
            if (_rtf[0] != '\\')
            {
                _rtf.Insert(0, ' ');
            }
            // The header parts are prepended in reverse, so the result reads
            // {\rtf1{\fonttbl{\f0\fnil Name;}...}{\colortbl
            // \red..\green..\blue..;...}\pard\cf0\f0\fsN body\par}. For a 10-point default font, N
            // is 20.
            _rtf.Insert(0, string.Format("\\cf0\\f0\\fs{0}", (int)Math.Round(defaultFont.FontSize * 2.0f)));
            _rtf.Insert(0, "\\pard").Append("\\par");
            _rtf.Insert(0, '}');
            // Colours are prepended from last to first so they end up in table order, matching the
            // indexes written by \cf above.
            for (int i = colors.Count; i > 0; i--)
            {
                Color color = colors[i - 1];
                _rtf.Insert(0, string.Format("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B));
            }
            _rtf.Insert(0, "{\\colortbl ");
            _rtf.Insert(0, '}');
            // Fonts are likewise prepended in reverse so entry i is written as \fi, matching the
            // \f indexes written above.
            for (int i = fonts.Count; i > 0; i--)
            {
                _rtf.Insert(0, '}');
                _rtf.Insert(0, string.Format("\\f{0}\\fnil {1};", i - 1, fonts[i - 1]));
                _rtf.Insert(0, '{');
            }
            _rtf.Insert(0, "{\\fonttbl");
            _rtf.Insert(0, "\\rtf1");
            _rtf.Insert(0, '{').Append('}');
        }

        /// <summary>
        /// Returns the character at the cursor without moving it, or '\0' when the cursor is
        /// outside the RTF; the parsing loops treat '\0' as the end of the data.
        /// </summary>
        private char PeekChar()
        {
            if (_position >= 0 && _position < _rtf.Length)
            {
                return _rtf[_position];
            }
            return '\0';
        }

        /// <summary>
        /// Works like PeekChar but advances the cursor; at the end of the data it returns '\0' and
        /// leaves the cursor in place.
        /// </summary>
        private char ReadChar()
        {
            if (_position >= 0 && _position < _rtf.Length)
            {
                return _rtf[_position++];
            }
            return '\0';
        }

        /// <summary>
        /// Reads an integer at the cursor. With hexCount 0 it reads an optional leading '-' and
        /// decimal digits and stops before any other character, so "24x" yields 24 with the cursor
        /// left on 'x'; a '-' after digits also ends the number. With hexCount above 0 it takes up
        /// to that many characters of any kind and parses them as hexadecimal, so the "e9" after \'
        /// gives 233. When no digit starts the text, the cursor is restored and false is returned.
        /// </summary>
        private bool ReadInt(int hexCount, out int value)
        {
            value = -1;
            int start = _position;
            StringBuilder sb = new StringBuilder();
            while (_position < _rtf.Length)
            {
                char c = ReadChar();
                if (c == '-' || char.IsDigit(c))
                {
                    if (c == '-' && sb.Length > 0)
                    {
                        _position--;
                        break;
                    }
                    sb.Append(c);
                    if (hexCount > 0 && hexCount == sb.Length)
                    {
                        break;
                    }
                }
                else
                {
                    if (hexCount > 0 && sb.Length < hexCount)
                    {
                        sb.Append(c);
                        if (hexCount == sb.Length)
                        {
                            break;
                        }
                        continue;
                    }
                    if (sb.Length > 0)
                    {
                        _position--;
                        break;
                    }
                    _position = start;
                    return false;
                }
            }
            value = Convert.ToInt32(sb.ToString(), hexCount > 0 ? 16 : 10);
            return true;
        }
        /// <summary>
        /// Shorthand for a decimal read that returns -1 when no number follows, so a bare \b yields
        /// -1, which callers testing for non-zero treat as on.
        /// </summary>
        private int ReadInt()
        {
            int value;
            if (ReadInt(0, out value))
            {
                return value;
            }
            return -1;
        }

        /// <summary>
        /// Matches text at the cursor and consumes it only on success. When the pattern contains a
        /// letter, the match also fails if another letter follows, so ReadTest("b") accepts \b0 and
        /// \b but rejects \bullet and \blue. Patterns without letters, such as "'", have no such
        /// boundary.
        /// </summary>
        private bool ReadTest(string text)
        {
            int start = _position;
            bool tested = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = ReadChar();
                if (c != text[i])
                {
                    _position = start;
                    return false;
                }
                if (char.IsLetter(c))
                {
                    tested = true;
                }
            }
            if (tested && char.IsLetter(PeekChar()))
            {
                _position = start;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decodes one escape into sb and returns true. Otherwise it returns false, normally with
        /// the cursor back on the character after the backslash, so the caller can treat it as a
        /// control word or an escaped brace. The symbolic words it accepts are the inverse of
        /// TextToRtf's replacements.
        /// </summary>
        private bool ReadEscape(StringBuilder sb)
        {
            // This is called after the backslash has been consumed; c is the first character of
            // the control word.
            char c = ReadChar();
            if (c == '\\')
            {
                sb.Append(c);
                return true;
            }
            // The control words are tested from their first letter, so c is put back for them.
            _position--;
            if (ReadTest("tab"))
            {
                sb.Append('\t');
                return true;
            }
            if (ReadTest("emdash"))
            {
                sb.Append('\u0097');
                return true;
            }
            if (ReadTest("endash"))
            {
                sb.Append('\u0096');
                return true;
            }
            if (ReadTest("bullet"))
            {
                sb.Append('\u0095');
                return true;
            }
            if (ReadTest("lquote"))
            {
                sb.Append('\u0091');
                return true;
            }
            if (ReadTest("rquote"))
            {
                sb.Append('\u0092');
                return true;
            }
            _position++;
            if (c == '\'')
            {
                int value;
                List<byte> buffer = new List<byte>();
                do
                {
                    if (!ReadInt(2, out value))
                    {
                        return false;
                    }
                    buffer.Add((byte)value);
                }
                while (ReadTest("\\'"));
                char[] chars = _encoding.GetChars(buffer.ToArray());
                if (_encoding != Encoding.Unicode)
                {
                    sb.Append(chars);
                }
                return true;
            }
            if (c == 'u')
            {
                int intChar;
                if (!ReadInt(0, out intChar))
                {
                    _position--;
                    return false;
                }
                sb.Append((char)intChar);
                // A space after the number is followed by the single fallback character TextToRtf
                // writes, so both are skipped; when no space follows, nothing further is consumed.
                if (PeekChar() == ' ')
                {
                    ReadChar();
                    c = ReadChar();
                }
                return true;
            }
            _position--;
            return false;
        }

        /// <summary>
        /// Collects literal text up to the next control word, group brace, or ';' that precedes a
        /// brace or backslash, leaving the cursor on that stopper. Escapes decoded by ReadEscape,
        /// and escaped braces and backslashes, become text. If the end of the data is reached
        /// first, the collected text is discarded and an empty string is returned.
        /// </summary>
        private string ReadText()
        {
            bool space = false;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                char c = ReadChar();
                if (c == '\0')
                {
                    return string.Empty;
                }
                if (c == ' ' && !space && sb.Length == 0)
                {
                    space = true;
                    continue;
                }
                if (c == '\\')
                {
                    if (ReadEscape(sb))
                    {
                        continue;
                    }
                    // After a failed escape, only \{, \} and \\ are literal; anything else starts
                    // a control word, so the backslash is put back and the text ends before it.
                    char next = PeekChar();
                    if (next != '{' && next != '}' && next != '\\')
                    {
                        _position--;
                        break;
                    }
                    c = ReadChar();
                }
                else if (c == '{' || c == '}')
                {
                    _position--;
                    break;
                }
                // In a table entry such as Arial;} the ';' is left for the caller, so the returned
                // name has no separator.
                if (c == ';')
                {
                    char next = PeekChar();
                    if (next == '{' || next == '}' || next == '\\')
                    {
                        _position--;
                        break;
                    }
                }
                sb.Append(c);
            }
            if (space)
            {
                sb.Insert(0, " ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses _rtf into _text and a new run map. scope counts open braces. level is the depth
        /// of the last \pard and stays -1 until one is seen, so text and most formatting outside a
        /// paragraph are ignored. styleLevel marks the stylesheet group, and textLevel marks a
        /// group whose content is skipped. Text is held in text and appended at the top of the next
        /// pass.
        /// </summary>
        private void LoadRtf()
        {
            if (_rtf == null || _rtf.Length == 0)
            {
                _text = string.Empty;
                return;
            }
            StringBuilder sb = new StringBuilder();
            string text = string.Empty;
            bool newline = false;
            bool defpard = false;
            bool textspace = false;
            _position = 0;
            _rts.Clear();
            List<Color> colors = new List<Color>();
            Dictionary<int, string> fonts = new Dictionary<int, string>();
            // Holds the highest font table index seen; \f words above it are ignored, and a table
            // entry without its own \f takes the next index.
            int lastFont = -1;
            XLFont defaultFont = _book.DefaultFont;
            // oldFont keeps the book's default font for the final shift to offset 0; prevFont is
            // the font of the last recorded run, so text before any font change needs no run.
            ExFont font = new ExFont(defaultFont);
            ExFont oldFont = font.Clone();
            ExFont prevFont = font.Clone();
            string savedStyle = string.Empty;
            Dictionary<string, ExFont> styles = new Dictionary<string, ExFont>();
            int scope = 0;
            int level = -1;
            int styleLevel = -1;
            int textLevel = -1;
            //  Parsing RTF ...
            Stack<int> levelStack = new Stack<int>();
            Stack<ExFont> fontStack = new Stack<ExFont>();
            while (_position < _rtf.Length)
            {
                #region  Adds new text ...
                // Because flushing happens at the top of the loop, a pending \line or \par break
                // is written before the next text, and a break still pending at the end of the
                // data is never written.
                if (!string.IsNullOrEmpty(text))
                {
                    if (newline)
                    {
                        sb.Append(Environment.NewLine);
                        newline = false;
                    }
                    // A new run starts only when the font changes. The book's list is searched
                    // with ExFont.Equals, so a parsed font reuses any entry that matches in every
                    // compared property; otherwise a new XLFont is appended and its index used.
                    // Keys keep increasing because each recorded run is followed by a non-empty
                    // append.
                    if (!prevFont.Equals(font))
                    {
                        //  Adds a new font ...
                        int i = -1;
                        for (short ino = 0; ino < _book._fonts.Count; ino++)
                        {
                            if (font.Equals(_book._fonts[ino]))
                            {
                                i = ino;
                                break;
                            }
                        }
                        if (i < 0)
                        {
                            XLFont xlf = new XLFont(font.Name,
                                font.Size, font.Bold, font.Italic, font.Strikeout,
                                (XLFontScript)font.Script, (XLUnderlineStyle)font.Underline, font.Color);
                            i = _book._fonts.Count;
                            _book._fonts.Add(xlf);
                        }
                        _rts.Add(sb.Length, i);
                        prevFont = font.Clone();
                    }
                    sb.Append(text);
                    text = string.Empty;
                }
                #endregion

                char c = ReadChar();
                if (c == '\0')
                {
                    break;
                }
                if (c == '{')
                {
                    // Each '{' saves the enclosing paragraph depth and a copy of the font, which
                    // the matching '}' restores.
                    levelStack.Push(level);
                    fontStack.Push(font.Clone());
                    scope++;
                    continue;
                }
                if (c == '}')
                {
                    // Settings tied to a depth at or above the closing group end with it; when a
                    // style definition group closes, its font is stored under its \s key.
                    if (level >= scope)
                    {
                        level = -1;
                    }
                    if (styleLevel >= scope)
                    {
                        if (savedStyle != string.Empty)
                        {
                            styles.Add(savedStyle, font);
                            savedStyle = string.Empty;
                        }
                        styleLevel = -1;
                    }
                    if (textLevel >= scope)
                    {
                        textLevel = -1;
                    }
                    // Restores level and font from the enclosing group, but the font name chosen
                    // inside the group carries out of it, while the other properties revert.
                    if (fontStack.Count > 0)
                    {
                        string name = font.Name;
                        defpard = false;
                        level = levelStack.Pop();
                        font = fontStack.Pop();
                        font.Name = name;
                        scope--;
                    }
                    continue;
                }
                // Inside a skipped group, everything except braces is ignored; the braces are
                // still counted above so the group's end is found.
                if (textLevel > 0 && textLevel <= scope)
                {
                    continue;
                }
                if (c == '\\')
                {
                    // Marks that a control word has just been read, so a single space that
                    // delimits it is not taken as text.
                    textspace = true;
                    if (ReadTest("fonttbl"))
                    {
                        //  Fonts table ...
                        int l = scope;
                        textLevel = -1;
                        int inx = -1;
                        byte charset = 0;
                        string fontname = string.Empty;
                        string fontstr = string.Empty;
                        while (scope >= l)
                        {
                            //  End register of the next font ...
                            if (!string.IsNullOrEmpty(fontname))
                            {
                                if (inx < 0)
                                {
                                    inx = lastFont + 1;
                                }
                                fonts[inx] = string.Format("{0}|{1}", fontname, charset);
                                if (inx > lastFont)
                                {
                                    lastFont = inx;
                                }
                                fontname = fontstr = string.Empty;
                                inx = -1;
                            }
                            c = ReadChar();
                            if (c == '\0')
                            {
                                break;
                            }
                            if (c == '{')
                            {
                                scope++;
                                continue;
                            }
                            if (c == '}')
                            {
                                if (textLevel == scope)
                                {
                                    textLevel = -1;
                                }
                                scope--;
                                continue;
                            }
                            if (textLevel > 0 && textLevel <= scope)
                            {
                                continue;
                            }
                            if (c == ';')
                            {
                                // An entry with no name text falls back to the family name set by
                                // \froman, \fswiss or \fmodern.
                                if (string.IsNullOrEmpty(fontname) && !string.IsNullOrEmpty(fontstr))
                                {
                                    fontname = fontstr;
                                }
                                continue;
                            }
                            // For \fname, the text supplies the entry's name and the rest of the
                            // group is skipped; \falt and \panose groups are skipped entirely.
                            if (ReadTest("*\\fname"))
                            {
                                fontname = ReadText().Trim(' ', ';').Replace(Environment.NewLine, string.Empty);
                                textLevel = scope;
                                continue;
                            }
                            if (ReadTest("*\\falt") || ReadTest("*\\panose"))
                            {
                                textLevel = scope;
                                continue;
                            }
                            // Plain text in an entry is its name; the trim removes spaces and a
                            // trailing ';'.
                            if (c != '\\')
                            {
                                _position--;
                                fontname = ReadText().Trim(' ', ';').Replace(Environment.NewLine, string.Empty);
                                continue;
                            }
                            if (ReadTest("froman"))
                            {
                                fontstr = "Times New Roman";
                                continue;
                            }
                            if (ReadTest("fswiss"))
                            {
                                fontstr = "Arial";
                                continue;
                            }
                            if (ReadTest("fmodern"))
                            {
                                fontstr = "Courier New";
                                continue;
                            }
                            if (ReadTest("fnil")
                                || ReadTest("fbidi")
                                || ReadTest("flomajor")
                                || ReadTest("fdbmajor")
                                || ReadTest("fhimajor")
                                || ReadTest("fbimajor")
                                || ReadTest("flominor")
                                || ReadTest("fdbminor")
                                || ReadTest("fhiminor")
                                || ReadTest("fbiminor"))
                            {
                                continue;
                            }
                            if (ReadTest("fprq"))
                            {
                                ReadInt();
                                continue;
                            }
                            if (ReadTest("fcharset"))
                            {
                                charset = (byte)ReadInt();
                                continue;
                            }
                            // ReadTest's letter check keeps "f" from matching the longer \f words
                            // tested above, so \f3 sets the entry index to 3.
                            if (ReadTest("f"))
                            {
                                inx = ReadInt();
                                continue;
                            }
                        }
                        // The '}' closing the table was consumed by the loop above, so the font
                        // saved for the table's '{' is discarded here instead of by the normal
                        // brace handling.
                        fontStack.Pop();
                        continue;
                    }
                    if (ReadTest("colortbl"))
                    {
                        //  Color table ...
                        int red = 0, green = 0, blue = 0;
                        // Channel values carry over between entries, and each ';' adds the current
                        // values. A leading bare ';' therefore gives black, and
                        // \red255\green0\blue0; gives red. The loop stops at the table's closing
                        // brace.
                        while ((c = ReadChar()) != '}' && c != '\0')
                        {
                            if (c == ';')
                            {
                                colors.Add(Color.FromArgb(0xFF, (byte)red, (byte)green, (byte)blue));
                            }
                            else if (c == '\\')
                            {
                                if (ReadTest("red"))
                                {
                                    red = ReadInt();
                                }
                                else if (ReadTest("green"))
                                {
                                    green = ReadInt();
                                }
                                else if (ReadTest("blue"))
                                {
                                    blue = ReadInt();
                                }
                            }
                        }
                        continue;
                    }
                    if (ReadTest("stylesheet"))
                    {
                        // From here until the group closes, formatting words change font even
                        // outside a paragraph, so each \sN definition can be captured.
                        styleLevel = scope;
                        continue;
                    }
                    if (ReadTest("fldrslt") || ReadTest("listtext"))
                    {
                        // Only the word itself is skipped; the group's text is read like any other
                        // paragraph text.
                        continue;
                    }
                    if (ReadTest("*\\generator") || ReadTest("info") || ReadTest("pict") || ReadTest("object")
                        || ReadTest("header") || ReadTest("footer") || ReadTest("headerl") || ReadTest("headerc")
                        || ReadTest("headerr") || ReadTest("footerl") || ReadTest("footerc") || ReadTest("footerr")
                        || ReadTest("*\\hyphen2") || ReadTest("*\\fldinst") || ReadTest("*\\ftnsep")
                        || ReadTest("*\\ftnsepc") || ReadTest("*\\aftnsep") || ReadTest("*\\aftnsepc")
                        || ReadTest("*\\pnseclvl") || ReadTest("*\\bkmkstart") || ReadTest("*\\bkmkend"))
                    {
                        // Skips everything else in these groups by recording the current depth in
                        // textLevel.
                        textLevel = scope;
                        continue;
                    }
                    if (ReadTest("*\\themedata") || ReadTest("*\\latentstyles") || ReadTest("*\\datastore") || ReadTest("*\\colorschememapping"))
                    {
                        textLevel = scope;
                        level = -1;
                        continue;
                    }
                    if (level >= 0)
                    {
                        if (ReadTest("ulc") || ReadTest("ulc"))
                        {
                            ReadInt();
                            continue;
                        }
                    }
                    if (ReadTest("langfe") || ReadTest("deflang") || ReadTest("lang"))
                    {
                        // A positive language id recomputes the encoding from the current font's
                        // character set; if that throws, the UI culture is used instead.
                        int i = ReadInt();
                        if (i > 0)
                        {
                            try
                            {
                                _encoding = GetEncoding(_charSet, _culture);
                            }
                            catch
                            {
                                _culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                                _encoding = GetEncoding(_charSet, _culture);
                            }
                        }
                        continue;
                    }
                    // Starts paragraph text at the current depth, writing any pending break first.
                    // When a second \pard follows with no \par or closing brace between them, it
                    // adds a break if it is at the same or a shallower depth, and ends parsing
                    // altogether if it is deeper.
                    if (ReadTest("pard"))
                    {
                        if (newline)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        newline = false;
                        if (level >= 0)
                        {
                            if (defpard)
                            {
                                if (level < scope)
                                {
                                    break;
                                }
                                newline = true;
                            }
                        }
                        level = scope;
                        defpard = true;
                        continue;
                    }
                    if (level >= 0 && ReadTest("tab"))
                    {
                        sb.Append('\t');
                        continue;
                    }
                    // \line only sets a pending break, writing any break already pending first, so
                    // two \line words give two line breaks.
                    if (level >= 0 && ReadTest("line"))
                    {
                        if (newline)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        newline = true;
                        continue;
                    }
                    // When the font is unchanged, the break is left pending, so a final \par adds
                    // nothing to Text. Otherwise the break is queued as text, so it is written in
                    // the new font and starts the new run. For example, \pard a\par b\par} yields
                    // "a", a line break, and "b".
                    if (level >= 0 && ReadTest("par"))
                    {
                        if (newline)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        defpard = false;
                        if (prevFont.Equals(font))
                        {
                            newline = true;
                            continue;
                        }
                        text = Environment.NewLine;
                        continue;
                    }
                    if (level >= 0 || styleLevel >= 0)
                    {
                        // \cfN picks colour N of the table; an index outside the table, including
                        // a missing number, is ignored.
                        if (ReadTest("cf"))
                        {
                            int i = ReadInt();
                            if (i < 0 || i >= colors.Count)
                            {
                                continue;
                            }
                            font.Color = colors[i];
                            continue;
                        }
                        // The highlight is approximated by averaging each channel of the text
                        // colour with the highlight colour, so black text with a (255, 255, 0)
                        // highlight becomes (127, 127, 0).
                        if (ReadTest("highlight"))
                        {
                            int i = ReadInt();
                            if (i < 0 || i >= colors.Count)
                            {
                                continue;
                            }
                            Color f1 = font.Color;
                            Color c1 = colors[i];
                            font.Color = Color.FromArgb(0xFF,
                                (byte)((f1.R + c1.R) / 2),
                                (byte)((f1.G + c1.G) / 2),
                                (byte)((f1.B + c1.B) / 2));
                            continue;
                        }
                        // \fs is in half-points, so \fs24 gives 12 points; a missing number reads
                        // as -1 and is ignored.
                        if (ReadTest("fs"))
                        {
                            int i = ReadInt();
                            if (i < 0)
                            {
                                continue;
                            }
                            font.Size = 0.5f * i;
                            continue;
                        }
                        // Takes the name and character set from the table entry and switches
                        // decoding to the matching encoding; an index within range but absent from
                        // the table uses Arial with character set 0.
                        if (ReadTest("f"))
                        {
                            int i = ReadInt();
                            if (i < 0 || i > lastFont)
                            {
                                continue;
                            }
                            string fontEntry;
                            if (!fonts.TryGetValue(i, out fontEntry))
                            {
                                fontEntry = "Arial|0";
                            }
                            string[] fi = fontEntry.Split('|');
                            font.Name = fi[0];
                            _charSet = (font.CharSet = Convert.ToByte(fi[1]));
                            _encoding = GetEncoding(_charSet, _culture);
                            continue;
                        }
                        // ReadInt returns -1 for a bare word, so \b, \i and \strike turn the
                        // property on, and only an explicit 0 turns it off.
                        if (ReadTest("b"))
                        {
                            font.Bold = ReadInt() != 0;
                            continue;
                        }
                        if (ReadTest("i"))
                        {
                            font.Italic = ReadInt() != 0;
                            continue;
                        }
                        if (ReadTest("sub"))
                        {
                            font.Script = (byte)XLFontScript.Subscript;
                            continue;
                        }
                        if (ReadTest("super"))
                        {
                            font.Script = (byte)XLFontScript.Superscript;
                            continue;
                        }
                        if (ReadTest("nosupersub"))
                        {
                            font.Script = (byte)XLFontScript.None;
                            continue;
                        }
                        if (ReadTest("strike"))
                        {
                            font.Strikeout = ReadInt() != 0;
                            continue;
                        }

                        // Within the stylesheet, \sN starts a new style definition, first storing
                        // a copy of the font under the previous pending key. In the body, it
                        // replaces the current font with a copy of the stored style, and an
                        // unknown key is ignored.
                        if (ReadTest("s"))
                        {
                            int i = ReadInt();
                            string key = string.Format("s{0}", i);
                            if (styleLevel >= 0)
                            {
                                if (savedStyle != string.Empty)
                                {
                                    styles.Add(savedStyle, font.Clone());
                                }
                                savedStyle = key;
                                continue;
                            }
                            if (!styles.ContainsKey(key))
                            {
                                continue;
                            }
                            font = styles[key].Clone();
                            continue;
                        }
                        // Character and table style definitions are skipped along with the rest of
                        // their group.
                        if (ReadTest("*\\cs") || ReadTest("*\\ts"))
                        {
                            textLevel = scope;
                            ReadInt();
                            continue;
                        }
                    }
                    if (level >= 0)
                    {
                        // Only the alignment word and any number are consumed; alignment does not
                        // affect the text or the runs.
                        if (ReadTest("ql") || ReadTest("qr"))
                        {
                            ReadInt();
                            continue;
                        }
                        if (ReadTest("uc"))
                        {
                            if (ReadInt() == 2)
                            {
                                _encoding = Encoding.Unicode;
                            }
                            else
                            {
                                _encoding = Encoding.UTF8;
                            }
                            continue;
                        }
                    }
                    if (level >= 0 || styleLevel >= 0)
                    {
                        // These values are stored in ExFont's Underline as 0 none, 1 single, 2
                        // word and 3 double, and are cast to XLUnderlineStyle when a book font is
                        // created.
                        if (ReadTest("ulnone"))
                        {
                            font.Underline = 0;
                            continue;
                        }
                        if (ReadTest("ulw"))
                        {
                            font.Underline = 2;
                            continue;
                        }
                        if (ReadTest("uldb"))
                        {
                            font.Underline = 3;
                            continue;
                        }
                        if (ReadTest("ul"))
                        {
                            font.Underline = 1;
                            continue;
                        }
                    }
                    if (ReadTest("u") || ReadTest("'"))
                    {
                        if (level < 0)
                        {
                            continue;
                        }
                        _position--;
                    }
                    else
                    {
                        // Any other control word is skipped together with its letters, digits and
                        // '-' sign, as in \sl-240.
                        while (true)
                        {
                            c = PeekChar();
                            if (c == '-' || char.IsLetterOrDigit(c))
                            {
                                ReadChar();
                                continue;
                            }
                            break;
                        }
                        continue;
                    }
                }
                if (level >= 0)
                {
                    // c has already been read. When it is the space delimiting a control word, one
                    // more character is read, and the step back below leaves the cursor past the
                    // space; otherwise the step back returns c to ReadText.
                    if (c == ' ')
                    {
                        if (textspace)
                        {
                            ReadChar();
                        }
                    }

                    _position--;
                    // Raw line breaks in the RTF source are removed, so breaks in Text come from
                    // \par, \line and U+0010 characters, which are turned into Environment.NewLine
                    // here.
                    text = ReadText().Replace(Environment.NewLine, "\n").Replace("\n", string.Empty).Replace("\x10", Environment.NewLine);
                    // A lone '*' before a backslash marks an unrecognised destination and is
                    // dropped rather than kept as text.
                    if (text.Equals("*") && PeekChar() == '\\')
                    {
                        continue;
                    }
                    // Nothing was read. A following brace or backslash is handled on the next
                    // pass, and any other character, such as a ';' left by ReadText, is skipped so
                    // the loop always advances.
                    if (string.IsNullOrEmpty(text))
                    {
                        c = PeekChar();
                        if (c == '{' || c == '\\' || c == '}')
                        {
                            continue;
                        }
                        _position++;
                        continue;
                    }
                }
                textspace = false;
            }

            // When the last run's font differs from the default and no run starts at 0, a run for
            // the default font is placed at 0, provided the book holds a matching font. A new
            // dictionary is built so key 0 is inserted first, keeping the ascending key order that
            // LoadText's offset arithmetic relies on.
            if (!oldFont.Equals(prevFont) && !_rts.ContainsKey(0))
            {
                //  Shifts rich text at top ...
                Dictionary<int, int> d = new Dictionary<int, int>();
                for (short rno = 0; rno < _book._fonts.Count; rno++)
                {
                    if (oldFont.Equals(_book._fonts[rno]))
                    {
                        d.Add(0, rno);
                        break;
                    }
                }
                foreach (int key in _rts.Keys)
                {
                    if (!d.ContainsKey(key))
                    {
                        d.Add(key, _rts[key]);
                    }
                }
                _rts = d;
            }

            _text = sb.ToString();
        }

        #endregion
    }
}
