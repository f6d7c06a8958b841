// The RTF parser of the word library: RtfReader, the RtfElementFormater (src/RtfReader.cs) that
// ElbeLioDocument.Load/ParseRtfText and every object's Read(RtfReader) walk. No UWP part declares it (types.tsv);
// written from its callers and as the mirror of RtfWriter (src/RtfWriter.cs): the same elements (groups, names,
// names with numbers, text, semicolons, new lines), the same depth rule (an element's depth is the number of
// groups open around it; a closing brace reports the depth of its opening one), and text decoded as the writer
// encodes it (\\ \{ \}, \'hh in the charset's code page, \uN with its \ucN fallback characters, \tab and the
// typographic symbols). The space that ends a control word is part of the word (so a picture's hexadecimal data
// reads clean); a text of spaces only is IsSpace. Raw line breaks inside text are dropped (RTF ignores them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
#if WINDOWS_UWP
using Windows.UI;
using Real = System.Double;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
using Real = System.Single;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    internal class RtfReader : RtfElementFormater
    {
        Stream _stream;
        int _peek = -1;
        bool _end;
        readonly Stack<RtfElement> _repeat = new Stack<RtfElement>();
        int _unicodeSkip = 1;
        readonly Stack<int> _ucStack = new Stack<int>();
        Font _font;
        Color _foreColor;
        readonly Dictionary<int, Font> _savedFonts = new Dictionary<int, Font>();
        readonly Stack<Tuple<Font, Color>> _groupAttributes = new Stack<Tuple<Font, Color>>();

        public RtfReader(ElbeLioDocument document, Stream stream)
            : base(document)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            _stream = stream;
            _foreColor = document.DefaultForeColor;
        }

        /// <summary>Gets whether the whole stream has been read.</summary>
        public bool IsEnd
        {
            get { return _end && _repeat.Count == 0; }
        }

        /// <summary>Gets or sets the font of the text being read (the document's current font while none was set).</summary>
        public Font Font
        {
            get { return _font ?? _document.CurrentFont; }
            set { _font = value; }
        }

        /// <summary>Gets or sets the colour of the text being read.</summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>Gets whether the current element is a text of spaces only.</summary>
        public bool IsSpace
        {
            get
            {
                var text = Element as RtfTextElement;
                return text != null && text.Text.Length > 0 && text.Text.Trim(' ').Length == 0;
            }
        }

        /// <summary>Gets whether the current element is text with more than spaces.</summary>
        public bool IsTextContent
        {
            get
            {
                var text = Element as RtfTextElement;
                return text != null && text.Text.Trim(' ').Length > 0;
            }
        }

        /// <summary>Gets whether the current element is a closing brace.</summary>
        public bool IsClosedGroup
        {
            get
            {
                var group = Element as RtfGroupElement;
                return group != null && group.Closed;
            }
        }

        /// <summary>Keeps the current font as the one in force at the current depth (see <see cref="GetFont"/>).</summary>
        public void SaveAttributes()
        {
            _savedFonts[Depth] = Font;
        }

        /// <summary>
        /// Gets the font in force at a depth: the one saved at that depth or the nearest one outside it; the current
        /// font when none was saved.
        /// </summary>
        public Font GetFont(int depth)
        {
            for (int d = depth; d >= 0; d--)
            {
                Font font;
                if (_savedFonts.TryGetValue(d, out font) && font != null)
                    return font;
            }
            return Font;
        }

        /// <summary>Gives the current element back, so that the next Read returns it again.</summary>
        public void Repeat()
        {
            var element = Element;
            if (element != null)
                _repeat.Push(element);
        }

        public bool Read()
        {
            return Read(false, false);
        }

        public bool Read(bool skipNewLines)
        {
            return Read(skipNewLines, false);
        }

        /// <summary>
        /// Reads the next element. Returns false at the end of the stream.
        /// </summary>
        /// <param name="skipNewLines">Whether line breaks between elements are passed over.</param>
        /// <param name="skipSpaces">Whether texts of spaces only are passed over.</param>
        public bool Read(bool skipNewLines, bool skipSpaces)
        {
            while (true)
            {
                RtfElement element = _repeat.Count > 0 ? _repeat.Pop() : Next();
                if (element == null)
                    return false;
                if (skipNewLines && element is RtfNewLineElement)
                    continue;
                if (skipSpaces && element is RtfTextElement && ((RtfTextElement)element).Text.Trim(' ').Length == 0)
                    continue;
                SetCurrent(element);
                return true;
            }
        }

        // The current element is the stack's only one; each element carries its depth from the tokenizer (a closing
        // brace is its opening group element, with the depth where that group opened).
        void SetCurrent(RtfElement element)
        {
            _stack.Clear();
            _stack.Push(element);
        }

        // Open groups, as the tokenizer sees them (repeated elements don't change them).
        readonly Stack<RtfGroupElement> _open = new Stack<RtfGroupElement>();

        RtfElement Next()
        {
            int c = ReadByte();
            while (c == '\r' || c == '\n')
            {
                int n = PeekByte();
                if (n != '\r' && n != '\n')
                    return Depthed(new RtfNewLineElement());
                c = ReadByte();
            }
            switch (c)
            {
                case -1:
                    _end = true;
                    return null;
                case '{':
                    {
                        RtfGroupElement group;
                        long position = _stream.CanSeek ? _stream.Position - 1 : 0;
                        if (PeekByte() == '\\' && PeekSecond() == '*')
                        {
                            ReadByte();
                            ReadByte();
                            group = new RtfSpecificGroupElement(position);
                        }
                        else
                            group = new RtfGroupElement(position);
                        group.Depth = _open.Count;
                        _open.Push(group);
                        _ucStack.Push(_unicodeSkip);
                        _groupAttributes.Push(Tuple.Create(_font, _foreColor));
                        return group;
                    }
                case '}':
                    {
                        if (_open.Count == 0)
                            return Next(); // an unbalanced brace is passed over
                        var group = _open.Pop();
                        group.Closed = true;
                        if (_ucStack.Count > 0)
                            _unicodeSkip = _ucStack.Pop();
                        if (_groupAttributes.Count > 0)
                        {
                            var saved = _groupAttributes.Pop();
                            _font = saved.Item1;
                            _foreColor = saved.Item2;
                        }
                        foreach (var d in new List<int>(_savedFonts.Keys))
                            if (d > _open.Count)
                                _savedFonts.Remove(d);
                        return group;
                    }
                case ';':
                    return Depthed(new RtfSemicolonElement());
                case '\\':
                    {
                        int n = PeekByte();
                        if (IsLetter(n))
                            return ReadControlWord();
                        // a control symbol: an escaped character, a special character or \* outside a group start
                        string text = ControlSymbol();
                        if (text == null)
                            return Next();
                        return ReadText(new StringBuilder(text));
                    }
                default:
                    return ReadText(new StringBuilder().Append((char)c));
            }
        }

        RtfElement Depthed(RtfElement element)
        {
            element.Depth = _open.Count;
            return element;
        }

        static bool IsLetter(int c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        // After a backslash that no letter follows.
        string ControlSymbol()
        {
            int c = ReadByte();
            switch (c)
            {
                case '\\':
                case '{':
                case '}':
                    return ((char)c).ToString();
                case '~':
                    return "\u00A0";
                case '_':
                    return "\u2011";
                case '-':
                    return "\u00AD";
                case '\'':
                    {
                        var bytes = new List<byte>();
                        bytes.Add(ReadHexByte());
                        // a character of a multibyte code page comes as several \'hh in a row
                        while (PeekByte() == '\\' && PeekSecond() == '\'')
                        {
                            ReadByte();
                            ReadByte();
                            bytes.Add(ReadHexByte());
                        }
                        return Decode(bytes.ToArray());
                    }
                case '\r':
                case '\n':
                    return "\n";
                default:
                    return null; // \* met out of place, \: and others: nothing to read
            }
        }

        string Decode(byte[] bytes)
        {
            int charset = CharSet;
            if (charset == 0 && _font != null)
                charset = _font.GdiCharSet;
            // ANSI or default charset: the byte is the character, as RtfWriter writes it
            if (charset <= 1 || charset == 2)
            {
                var sb = new StringBuilder(bytes.Length);
                foreach (var b in bytes)
                    sb.Append((char)b);
                return sb.ToString();
            }
            return GetEncoding(charset).GetString(bytes);
        }

        byte ReadHexByte()
        {
            int hi = HexValue(ReadByte());
            int lo = HexValue(ReadByte());
            if (hi < 0 || lo < 0)
                throw new FormatException("Bad RTF hexadecimal character.");
            return (byte)(hi * 16 + lo);
        }

        static int HexValue(int c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            return -1;
        }

        // A control word's letters and its optional signed number, after the backslash.
        string ReadWord(out bool hasNumber, out long number)
        {
            var name = new StringBuilder();
            while (IsLetter(PeekByte()))
                name.Append((char)ReadByte());
            bool negative = false;
            if (PeekByte() == '-')
            {
                ReadByte();
                negative = true;
            }
            hasNumber = false;
            number = 0;
            while (PeekByte() >= '0' && PeekByte() <= '9')
            {
                hasNumber = true;
                number = number * 10 + (ReadByte() - '0');
            }
            if (negative)
                number = -number;
            return name.ToString();
        }

        RtfElement ReadControlWord()
        {
            bool hasNumber;
            long number;
            string word = ReadWord(out hasNumber, out number);

            // the words that stand for characters are read as text
            string text = SpecialCharacter(word, hasNumber, (int)number);
            if (text != null)
            {
                if (PeekByte() == ' ')
                    ReadByte();
                return ReadText(new StringBuilder(text));
            }
            if (word == "uc" && hasNumber)
            {
                _unicodeSkip = (int)number;
            }
            ApplyCharacterFormat(word, hasNumber, (int)number);
            // the space that ends the word belongs to it
            if (PeekByte() == ' ')
                ReadByte();
            RtfElement element = hasNumber
                ? (RtfElement)new RtfNumberElement(word, (int)number)
                : new RtfNameElement(word);
            return Depthed(element);
        }

        // The character formatting in force follows the words as they are read (and each group restores the one
        // around it): the text's font and colour, which RtfParagraphContent.ReadText gives a new run.
        void ApplyCharacterFormat(string word, bool hasNumber, int number)
        {
            switch (word)
            {
                case "plain":
                    _font = _document.DefaultFont;
                    _foreColor = _document.DefaultForeColor;
                    break;
                case "f":
                    if (hasNumber)
                    {
                        var fonts = _document.Inner.Fonts;
                        var rtfFont = fonts != null ? fonts.GetFontByNumber(number) : null;
                        if (rtfFont != null && rtfFont.Font != null)
                        {
                            var font = Font;
#if WINDOWS_UWP
                            _font = new Font(rtfFont.Font.Name, font.Size, font.Style) { GdiCharSet = (byte)rtfFont.CharSet };
#else
                            _font = new Font(rtfFont.Font.Name, font.Size, font.Style, GraphicsUnit.Point, (byte)rtfFont.CharSet);
#endif
                        }
                    }
                    break;
                case "fs":
                    if (hasNumber && number > 0)
                    {
                        var font = Font;
#if WINDOWS_UWP
                        _font = new Font(font.Name, (Real)(number / 2.0), font.Style)
                        {
                            GdiCharSet = font.GdiCharSet,
                            GdiVerticalFont = font.GdiVerticalFont
                        };
#else
                        _font = new Font(font.Name, (Real)(number / 2.0), font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
#endif
                    }
                    break;
                case "b":
                    SetStyle(RtfFontStyle.Bold, !hasNumber || number != 0);
                    break;
                case "i":
                    SetStyle(RtfFontStyle.Italic, !hasNumber || number != 0);
                    break;
                case "strike":
                    SetStyle(RtfFontStyle.Strikeout, !hasNumber || number != 0);
                    break;
                case "ul":
                    SetStyle(RtfFontStyle.Underline, !hasNumber || number != 0);
                    break;
                case "ulnone":
                    SetStyle(RtfFontStyle.Underline, false);
                    break;
                case "cf":
                    if (hasNumber)
                        _foreColor = number > 0 ? _document.GetColorByIndex(number - 1) : _document.DefaultForeColor;
                    break;
            }
        }

        void SetStyle(RtfFontStyle style, bool on)
        {
            var font = Font;
            var newStyle = on ? font.Style | style : font.Style & ~style;
            if (newStyle != font.Style)
#if WINDOWS_UWP
                _font = new Font(font.Name, font.Size, newStyle)
                {
                    GdiCharSet = font.GdiCharSet,
                    GdiVerticalFont = font.GdiVerticalFont
                };
#else
                _font = new Font(font.Name, font.Size, newStyle, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
#endif
        }

        string SpecialCharacter(string word, bool hasNumber, int number)
        {
            switch (word)
            {
                case "u":
                    if (!hasNumber)
                        return null;
                    {
                        char ch = (char)(short)number;
                        if (PeekByte() == ' ')
                            ReadByte();
                        SkipFallback(_unicodeSkip);
                        return ch.ToString();
                    }
                case "tab": return "\t";
                case "emdash": return "\u2014";
                case "endash": return "\u2013";
                case "emspace": return "\u2003";
                case "enspace": return "\u2002";
                case "bullet": return "\u2022";
                case "lquote": return "\u2018";
                case "rquote": return "\u2019";
                case "ldblquote": return "\u201C";
                case "rdblquote": return "\u201D";
                default: return null;
            }
        }

        // The characters written after \uN for readers that don't know it.
        void SkipFallback(int count)
        {
            for (int i = 0; i < count; i++)
            {
                int c = PeekByte();
                if (c == -1 || c == '{' || c == '}')
                    return;
                ReadByte();
                if (c == '\\')
                {
                    if (PeekByte() == '\'')
                    {
                        ReadByte();
                        ReadHexByte();
                    }
                    else if (IsLetter(PeekByte()))
                    {
                        while (IsLetter(PeekByte()) || PeekByte() == '-' || (PeekByte() >= '0' && PeekByte() <= '9'))
                            ReadByte();
                        if (PeekByte() == ' ')
                            ReadByte();
                    }
                    else
                        ReadByte();
                }
            }
        }

        // Reads text up to the next brace, ending semicolon or control word, with the escaped and special characters in it.
        RtfElement ReadText(StringBuilder sb)
        {
            while (true)
            {
                int c = PeekByte();
                if (c == -1 || c == '{' || c == '}')
                    break;
                if (c == ';')
                {
                    // A semicolon that ends a text (before a brace, a control word, a line break or the end: a font's or
                    // style's "Arial;}") is an element of its own; one inside a text stays in it (a shape property's
                    // list "8;5;(0,0);...", which RtfParamCollection parses whole; keywords "a;b").
                    int n = PeekSecond();
                    if (n == -1 || n == '{' || n == '}' || n == '\\' || n == '\r' || n == '\n')
                        break;
                }
                if (c == '\r' || c == '\n')
                {
                    ReadByte();
                    continue;
                }
                if (c == '\\')
                {
                    int n = PeekSecond();
                    if (n == '\\' || n == '{' || n == '}' || n == '~' || n == '_' || n == '-' || n == '\'')
                    {
                        ReadByte();
                        sb.Append(ControlSymbol());
                        continue;
                    }
                    if (n == 'u' || n == 't' || n == 'e' || n == 'b' || n == 'l' || n == 'r')
                    {
                        // a word that stands for a character continues the text
                        string text = TrySpecialWord();
                        if (text != null)
                        {
                            sb.Append(text);
                            continue;
                        }
                    }
                    break;
                }
                sb.Append((char)ReadByte());
            }
            return Depthed(new RtfTextElement(sb.ToString()));
        }

        // Reads a character word (\u, \tab, \emdash...) at the stream's position, or leaves the stream as it was.
        string TrySpecialWord()
        {
            if (!_stream.CanSeek)
                return null;
            long start = _stream.Position;
            int peek = _peek;
            ReadByte(); // the backslash
            bool hasNumber;
            long number;
            string name = ReadWord(out hasNumber, out number);
            string text = SpecialCharacter(name, hasNumber, (int)number);
            if (text != null)
            {
                if (name != "u" && PeekByte() == ' ')
                    ReadByte();
                return text;
            }
            _stream.Position = start;
            _peek = peek;
            return null;
        }

        int ReadByte()
        {
            if (_peek != -1)
            {
                int c = _peek;
                _peek = -1;
                return c;
            }
            return _stream.ReadByte();
        }

        int PeekByte()
        {
            if (_peek == -1)
                _peek = _stream.ReadByte();
            return _peek;
        }

        // The byte after the peeked one (the stream must seek; else nothing is seen).
        int PeekSecond()
        {
            PeekByte();
            if (!_stream.CanSeek)
                return -1;
            long position = _stream.Position;
            int c = _stream.ReadByte();
            _stream.Position = position;
            return c;
        }

        public override void Dispose()
        {
            _stream = null;
        }
    }
}
