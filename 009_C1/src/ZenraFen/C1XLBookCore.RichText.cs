/*
 * Converts between RTF markup and a plain string paired with a map of formatting runs, using the
 * font list and default font of the C1XLBook it is given. Assigning Rtf runs ParseRtf. It scans
 * the markup with the shared cursor _pos through NextChar, PeekChar, IsToken, GetNumber, GetString
 * and GetHexaEncoded, reads the font, color and style tables, and tracks group nesting with
 * stacks. Each change of formatting is recorded as a run from a text offset to an index in the
 * book's font list, and fonts the list lacks are added to it. Assigning Text runs ParseText, which
 * goes the other way: it walks the runs, inserts only the control words whose attributes change,
 * escapes special characters and prepends font and color tables. Both directions share _runs, so
 * the runs must describe the text before Text is assigned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// All parsing state lives in instance fields, above all the cursor _pos, so one instance reads
    /// or builds one string at a time, and each assignment to Rtf or Text replaces the results of
    /// the previous one.
    /// </summary>
    internal class XLRichText
    {
        #region ** fields
        /// <summary>
        /// Maps a character offset in the plain text to an index into the book's font list; each
        /// run lasts until the next larger offset.
        /// </summary>
        Dictionary<int, int> _runs;
        /// <summary>
        /// RTF source, either as assigned or as built by ParseText; null until set and whenever
        /// ParseText finds no runs or no text, in which case Rtf falls back to Text.
        /// </summary>
        StringBuilder _rtf;
        /// <summary>
        /// Plain text without markup, produced by ParseRtf or assigned directly.
        /// </summary>
        string _text;
        CultureInfo _culture;
        Encoding _encoding;
        C1XLBook _book;

        /// <summary>
        /// Charset of the font last selected with \f, kept so that a later language word can
        /// rebuild the encoding for the same charset.
        /// </summary>
        byte _charset;
        /// <summary>
        /// Read position in _rtf shared by every reading helper; each helper either advances it
        /// past what it consumed or puts it back, and ParseRtf resets it to 0 before each parse.
        /// </summary>
        int _pos;
        #endregion

        #region ** ctor
        /// <summary>
        /// Starts with the current culture and its ANSI code page so \' bytes decode even before
        /// the markup names a language or a font.
        /// </summary>
        public XLRichText(C1XLBook book)
        {
            _runs = new Dictionary<int, int>();
            _culture = CultureInfo.CurrentCulture;
            _encoding = Encoding.GetEncoding(_culture.TextInfo.ANSICodePage);
            _book = book;
        }
        #endregion

        #region ** object model
        public Dictionary<int, int> Runs
        {
            get { return _runs; }
        }

        /// <summary>
        /// The getter returns the stored RTF when there is any, otherwise the plain text, so a
        /// value without formatting reads back as plain text.
        /// </summary>
        public string Rtf
        {
            get 
            {
                if ((_rtf != null) && (_rtf.Length > 0))
                {
                    return _rtf.ToString();
                }
                else
                {
                    return this.Text;
                }
            }

            set 
            {
                // Parsing happens at once on assignment: for non-empty markup _runs is cleared and
                // rebuilt, _text is replaced, and fonts not yet in the book's list are appended to
                // it; empty markup only sets the text to empty.
                _rtf = new StringBuilder(value);
                ParseRtf();
            }
        }


        public string Text
        {
            get
            {
                // Never returns null; an unset or null text reads as an empty string.
                if (_text == null)
                {
                    return string.Empty;
                }
                return _text;
            }
            set
            {
                // ParseText builds the RTF from this text and the current _runs, so Runs has to be
                // filled for the new text first; with no runs the RTF is dropped and Rtf returns
                // the plain text.
                _text = value;
                ParseText();
            }
        }
        #endregion

        #region ** consts
        /// <summary>
        /// Maps a GDI charset byte, as read from \fcharset in a font table, to the encoding of a
        /// Windows code page; ParseRtf calls it whenever the charset or the culture changes, so \'
        /// bytes decode with the code page of the current font.
        /// </summary>
        public static Encoding GetEncoding(int charSet, CultureInfo culture)
        {
            switch (charSet)
            {
                case 128: //SHIFTJIS_CHARSET
                    return Encoding.GetEncoding(932);
                case 129: //HANGEUL_CHARSET
                    return Encoding.GetEncoding(949);
                case 130: //JOHAB_CHARSET
                    return Encoding.GetEncoding(1361);
                case 134: //GB2312_CHARSET
                    return Encoding.GetEncoding(936);
                case 136: //CHINESEBIG5_CHARSET
                    return Encoding.GetEncoding(950);
                case 161: //GREEK_CHARSET
                    return Encoding.GetEncoding(1253);
                case 162: //TURKISH_CHARSET
                    return Encoding.GetEncoding(1254);
                case 163: //VIETNAMESE_CHARSET
                    return Encoding.GetEncoding(1258);
                case 177: //HEBREW_CHARSET
                    return Encoding.GetEncoding(1255);
                case 178: //ARABIC_CHARSET
                    return Encoding.GetEncoding(1256);
                case 186: //BALTIC_CHARSET
                    return Encoding.GetEncoding(1257);
                case 204: //RUSSIAN_CHARSET
                    return Encoding.GetEncoding(1251);
                case 222: //THAI_CHARSET
                    return Encoding.GetEncoding(874);
                case 238: //EASTEUROPE_CHARSET
                    return Encoding.GetEncoding(1250);
                // Charset 0 and any value not listed use the ANSI code page of the culture passed
                // in.
                default:
                    //ANSI_CHARSET etc
                    return Encoding.GetEncoding(culture.TextInfo.ANSICodePage);
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Turns _rtf into _text and _runs. A single loop reads one character per pass and
        /// dispatches on braces, control words and text. A word gathered in one pass is written out
        /// at the start of the next pass, after any pending paragraph break and, when the
        /// formatting differs from the last run, after a new run entry. Braces push and pop the
        /// current formatting, and the depth counters below decide whether a control word applies
        /// and whether text is kept.
        /// </summary>
        private void ParseRtf()
        {
            // Empty or missing markup yields empty text and leaves _runs as it is.
            if ((_rtf == null) || (_rtf.Length == 0))
            {
                _text = string.Empty;
                return;
            }

            StringBuilder sb = new StringBuilder();
            string word = string.Empty;
            // info is set while inside a paragraph opened by \pard, startPara holds a paragraph
            // break not yet written, and attributes marks that a control word was just read so the
            // space that ends it is not taken as text.
            bool info = false, startPara = false, attributes = false;
            _pos = 0;
            _runs.Clear();

            List<Color> colors = new List<Color>();
            List<string> fonts = new List<string>();

            // Formatting of the book's default font, the starting point for parsing and the
            // reference for the run fix-up after the loop.
            ExFont dxFont = new ExFont(_book.DefaultFont);
            // curFont is the formatting in effect at _pos and lastFont that of the last recorded
            // run; both begin as the default, so text in default formatting gets no run until
            // something changes.
            ExFont curFont = dxFont.Clone(), lastFont = dxFont.Clone();
            string style = string.Empty;
            // Style definitions from the stylesheet, keyed as s followed by the style number, e.g.
            // s2 for \s2, and applied when the same \s word appears in the body.
            Dictionary<string, ExFont> styles = new Dictionary<string, ExFont>();

            // braces is the current group depth; skipGrp, attrGrp and styleGrp hold the depth at
            // which a skipped destination, the text region opened by \pard and the stylesheet
            // began, or -1 when not active.
            int braces = 0;
            int skipGrp = -1;
            int attrGrp = -1;
            int styleGrp = -1;
            // Each opening brace saves attrGrp and a copy of curFont on these stacks, and the
            // matching closing brace restores both, so formatting and a \pard region set inside a
            // group end with it.
            Stack<int> attrGrps = new Stack<int>();            
            Stack<ExFont> fontStack = new Stack<ExFont>();
            // Each pass first writes out any word gathered in the previous pass, then reads one
            // more character.
            while (_pos < _rtf.Length)
            {
                // words (text)
                if (!string.IsNullOrEmpty(word))
                {
                    // A deferred paragraph break is written only once more text follows it.
                    if (startPara)
                    {
                        sb.Append(Environment.NewLine);
                        startPara = false;
                    }

                    // When the formatting changed since the last run, the book's font list is
                    // searched with ExFont.Equals, which also accepts XLFont values, and a
                    // matching index is reused.
                    if (!lastFont.Equals(curFont))
                    {
                        int fi = -1;
                        for (short f = 0; f < _book._fonts.Count; f++)
                        {
                            if (curFont.Equals(_book._fonts[f]))
                            {
                                fi = f;
                                break;
                            }
                        }
                        // No matching font: a new XLFont built from curFont is appended, and its
                        // index is the count before the append.
                        if (fi < 0)
                        {
                            XLFont xlf = new XLFont(curFont.Name, curFont.Size, curFont.Bold, curFont.Italic, curFont.Strikeout, (XLFontScript)curFont.Script, (XLUnderlineStyle)curFont.Underline, curFont.Color);
                            fi = _book._fonts.Count;
                            _book._fonts.Add(xlf);
                        }
                        // The run starts at the current output length. Each entry is followed by a
                        // non-empty word, so offsets strictly increase and Add never meets a key
                        // twice within one parse.
                        _runs.Add(sb.Length, fi);
                        // A copy is stored because curFont keeps being changed by later control
                        // words.
                        lastFont = curFont.Clone();
                    }
                    sb.Append(word);
                    word = string.Empty;
                }

                char c = NextChar;
                if (c == '\0')
                {
                    break;
                }
                // begin group
                else if (c == '{')
                {
                    attrGrps.Push(attrGrp);
                    fontStack.Push(curFont.Clone());
                    braces++;
                }
                // end group
                else if (c == '}')
                {
                    if (attrGrp >= braces)
                    {
                        attrGrp = -1;
                    }
                    // A style defined in its own group is saved when that group closes, before
                    // its formatting is restored.
                    if (styleGrp >= 0 && styleGrp + 1 == braces && style != string.Empty)
                    {
                        styles.Add(style, curFont.Clone());
                        style = string.Empty;
                    }
                    // Closing the stylesheet group itself saves a style still pending and ends
                    // stylesheet mode.
                    if (styleGrp >= braces)
                    {
                        if (style != string.Empty)
                        {
                            styles.Add(style, curFont);
                            style = string.Empty;
                        }
                        styleGrp = -1;
                    }
                    // Closing the skipped destination's group resumes normal processing.
                    if (skipGrp >= braces)
                    {
                        skipGrp = -1;
                    }

                    // An unmatched closing brace finds an empty stack and leaves the depth and the
                    // formatting unchanged.
                    if (fontStack.Count > 0)
                    {
                        // The font name is carried over the restore, so a \f inside a group keeps
                        // applying after the group closes while size, color and the other
                        // attributes revert; closing a group also ends the \pard paragraph state.
                        string fn = curFont.Name;
                        info = false;
                        attrGrp = attrGrps.Pop();
                        curFont = fontStack.Pop();
                        curFont.Name = fn;
                        braces--;
                    }
                }
                // outside skip group    
                else if (skipGrp <= 0 || skipGrp > braces)
                {
                    // \ - command
                    if (c == '\\')
                    {
                        // A backslash starts a control word; flag it so the space that may end it
                        // is dropped before the next text.
                        attributes = true;
                        // font table
                        if (IsToken(""))
                        {
                            // Reads table entries with its own brace counting until the depth
                            // drops below the one it started at, that is, until the group holding
                            // the table closes. Each entry's \fN index, \fcharset value and name
                            // are stored in fonts as name|charset at position N. For
                            // {\f1\fswiss\fcharset0 Arial;} the loop sets index 1, fallback Arial
                            // and charset 0, reads the name Arial and stores Arial|0 at position
                            // 1, first padding position 0 with Arial|0.
                            int startGrp = braces;
                            skipGrp = -1;
                            int curFontChar = -1;
                            byte charset = 0;
                            string name = string.Empty;
                            string falt = string.Empty;
                            while (braces >= startGrp)
                            {
                                // An entry is stored as soon as a name has been read, at its \f
                                // index when one was given, otherwise appended; name, fallback and
                                // index are then cleared for the next entry.
                                if (!string.IsNullOrEmpty(name))
                                {
                                    if (curFontChar >= 0)
                                    {
                                        // Indices can be sparse, so missing positions are padded
                                        // with Arial and charset 0, which keeps every \fN usable
                                        // as a list index.
                                        while (curFontChar >= fonts.Count)
                                        {
                                            fonts.Add("Arial" + "|" + "0");
                                        }
                                        fonts[curFontChar] = name + "|" + charset;
                                    }
                                    else
                                    {
                                        fonts.Add(name + "|" + charset);
                                    }
                                    name = falt = string.Empty;
                                    curFontChar = -1;
                                }
                                c = NextChar;
                                if (c == '{')
                                {
                                    braces++;
                                }
                                else if (c == '}')
                                {
                                    if (skipGrp == braces)
                                    {
                                        skipGrp = -1;
                                    }
                                    braces--;
                                }
                                else if (skipGrp <= 0 || skipGrp > braces)
                                {
                                    // At the end of an entry with no name read, the family
                                    // fallback, if any, becomes the name.
                                    if (c == ';')
                                    {
                                        if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(falt))
                                        {
                                            name = falt;
                                        }
                                    }
                                    else if (IsToken("*\\fname"))
                                    {
                                        // The name is read from the \*\fname group, and the rest
                                        // of that group is skipped.
                                        name = GetString().Trim(new char[] { ' ', ';' }).Replace(Environment.NewLine, string.Empty);
                                        skipGrp = braces;
                                    }
                                    else if (IsToken("*\\falt") || IsToken("*\\panose"))
                                    {
                                        // Alternate-name and panose groups are ignored until they
                                        // close.
                                        skipGrp = braces;
                                    }
                                    else if (c != '\\')
                                    {
                                        // Any other plain character starts the font name, so it is
                                        // put back and the name is read as text, trimmed of
                                        // surrounding spaces and semicolons and with line breaks
                                        // removed.
                                        _pos--;
                                        name = GetString().Trim(new char[] { ' ', ';' }).Replace(Environment.NewLine, string.Empty);
                                    }
                                    else if (IsToken("froman"))
                                    {
                                        // Family words only give a fallback name for an entry that
                                        // names no font.
                                        falt = "Times New Roman";
                                    }
                                    else if (IsToken("fswiss"))
                                    {
                                        falt = "Arial";
                                    }
                                    else if (IsToken("fmodern"))
                                    {
                                        falt = "Courier New";
                                    }
                                    else if (!IsToken("fnil") && !IsToken("fbidi") && !IsToken("flomajor") && !IsToken("fdbmajor") && !IsToken("fhimajor") && !IsToken("fbimajor") && !IsToken("flominor") && !IsToken("fdbminor") && !IsToken("fhiminor") && !IsToken("fbiminor"))
                                    {
                                        // Reached only when no family word in the list above
                                        // matched; a listed word is consumed by the IsToken that
                                        // matched it and otherwise ignored. The pitch number of
                                        // \fprq is read and dropped.
                                        if (IsToken("fprq"))
                                        {
                                            GetNumber();
                                        }
                                        else if (IsToken("fcharset"))
                                        {
                                            charset = (byte)GetNumber();
                                        }
                                        else if (IsToken("f"))
                                        {
                                            curFontChar = GetNumber();
                                        }
                                    }
                                }
                            }
                            // The table's closing brace was consumed inside this loop, so the font
                            // copy pushed for that group's opening brace is removed here.
                            fontStack.Pop();
                            continue;
                        }
                        else if (IsToken("colortbl"))
                        {
                            // Colors are added in table order, so \cfN indexes this list directly.
                            // Components are not reset between entries, so an entry missing one
                            // reuses the previous value, and an entry before any component, such
                            // as a leading semicolon, becomes black at index 0. For example
                            // \red255\green0\blue0; adds an opaque red.
                            int red = 0;
                            int green = 0;
                            int blue = 0;
                            // Reading stops at the table's closing brace or at the end of the
                            // input.
                            while ((c = NextChar) != '}' && c != '\0')
                            {
                                if (c == ';')
                                {
                                    colors.Add(Color.FromArgb(255, (byte)red, (byte)green, (byte)blue));
                                }
                                if (c == '\\')
                                {
                                    if (IsToken("red"))
                                    {
                                        red = GetNumber();
                                    }
                                    else if (IsToken("green"))
                                    {
                                        green = GetNumber();
                                    }
                                    else if (IsToken("blue"))
                                    {
                                        blue = GetNumber();
                                    }
                                }                                
                            }
                            continue;
                        }
                        else if (IsToken("stylesheet"))
                        {
                            // Marks the stylesheet depth so formatting words apply to curFont
                            // while style definitions are read; text is only gathered while
                            // attrGrp is set by \pard.
                            styleGrp = braces;
                            continue;
                        }                        
                        // unprocessed commands skip rules
                        if (IsToken("") || IsToken("listtext"))
                        {
                            continue;
                        }
                        else if (IsToken("*\\generator") ||
                            IsToken("info") ||
                            IsToken("pict") ||
                            IsToken("object") ||
                            IsToken("header") ||
                            IsToken("footer") ||
                            IsToken("headerl") ||
                            IsToken("headerc") ||
                            IsToken("headerr") ||
                            IsToken("footerl") ||
                            IsToken("footerc") ||
                            IsToken("footerr") ||
                            IsToken("*\\hyphen2") ||
                            IsToken("*\\fldinst") ||
                            IsToken("*\\ftnsep") ||
                            IsToken("*\\ftnsepc") ||
                            IsToken("*\\aftnsep") ||
                            IsToken("*\\aftnsepc") ||
                            IsToken("*\\pnseclvl") ||
                            IsToken("*\\bkmkstart") ||
                            IsToken("*\\bkmkend")
                            )
                        {
                            // Destinations whose content is not text are skipped until their group
                            // closes. For {\*\generator X;} opened at depth 2, skipGrp becomes 2,
                            // and the closing brace, seen while braces is still 2, clears it.
                            skipGrp = braces;
                            continue;
                        }
                        else if (
                            IsToken("*\\themedata") ||
                            IsToken("*\\latentstyles") ||
                            IsToken("*\\datastore") ||
                            IsToken("*\\colorschememapping")
                            )
                        {
                            // These groups are skipped as well, with text gathering switched off.
                            skipGrp = braces;
                            attrGrp = -1;
                            continue;
                        }                        
                        else if ((attrGrp >= 0) && (IsToken("ulc") || IsToken("ulc")))
                        {
                            GetNumber();
                            continue;
                        }

                        // language commands
                        if (IsToken("langfe") || IsToken("deflang") || IsToken("lang"))
                        {
                            // A positive language ID switches the culture and rebuilds the
                            // encoding for the current charset; zero and a missing number (-1)
                            // change nothing.
                            int langID = GetNumber();
                            if (langID > 0)
                            {
                                try
                                {
                                    _culture = new CultureInfo(langID, true);
                                    _encoding = GetEncoding(_charset, _culture);
                                }
                                catch
                                {
                                    // An ID the platform does not know makes the CultureInfo
                                    // constructor throw, and the current UI culture is used
                                    // instead.
                                    _culture = CultureInfo.CurrentUICulture;
                                    _encoding = GetEncoding(_charset, _culture);
                                }
                            }
                            continue;
                        }

                        // paragraph/attribute commands
                        if (IsToken("pard")) //reset paragraph attributes to default 
                        {
                            // Any pending paragraph break is written before the paragraph
                            // attributes reset.
                            if (startPara)
                            {
                                sb.Append(Environment.NewLine);
                            }
                            startPara = false;

                            // A further \pard inside a paragraph: if it comes at a deeper depth
                            // than the region began, parsing stops and keeps the text so far; at
                            // the same depth or shallower it starts a new paragraph with a pending
                            // break.
                            if ((attrGrp >= 0) && info)
                            {
                                if (attrGrp < braces)
                                {
                                    break;
                                }
                                else
                                {
                                    startPara = true;
                                }
                            }
                            // Text gathering now covers this depth and the groups inside it.
                            attrGrp = braces;
                            info = true;
                            continue;
                        }

                        else if ((attrGrp >= 0) && IsToken("tab"))
                        {
                            // Tab characters go straight into the output and use the formatting of
                            // the current run.
                            sb.Append('\t');
                            continue;
                        }

                        else if ((attrGrp >= 0) && IsToken("line"))
                        {
                            // \line writes a pending break and leaves a new one pending, without
                            // ending the paragraph.
                            if (startPara)
                            {
                                sb.Append(Environment.NewLine);
                            }
                            startPara = true;
                            continue;
                        }

                        else if ((attrGrp >= 0) && IsToken("par"))
                        {
                            // The break is deferred: text A, a \par, text B and a final \par give
                            // A, a newline and B, since the last \par only leaves startPara set.
                            if (startPara)
                            {
                                sb.Append(Environment.NewLine);
                            }
                            info = false;
                            if (lastFont.Equals(curFont))
                            {
                                startPara = true;
                            }
                            else
                            {
                                // When the formatting has changed, the newline itself becomes the
                                // pending word, so it is written after a run entry for the new
                                // formatting.
                                word = Environment.NewLine;
                            }
                            continue;
                        }

                        // text attributes
                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("cf"))
                        {
                            // Indices outside the color table, including -1 when the number is
                            // missing, leave the color unchanged.
                            int colorNum = GetNumber();
                            if ((colorNum < 0) || (colorNum >= colors.Count))
                            {
                                continue;
                            }
                            curFont.Color = colors[colorNum];
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("highlight"))
                        {
                            int colorNum = GetNumber();
                            if ((colorNum < 0) || (colorNum >= colors.Count))
                            {
                                continue;
                            }
                            Color foreColor = curFont.Color;
                            Color backColor = colors[colorNum];
                            // Highlighting is folded into the text color by averaging each
                            // channel: black text with a highlight of 255,255,0 becomes 127,127,0.
                            curFont.Color = Color.FromArgb(255, (byte)((foreColor.R + backColor.R) / 2), (byte)((foreColor.G + backColor.G) / 2), (byte)((foreColor.B + backColor.B) / 2));
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("fs"))
                        {
                            // Sizes are in half-points, so \fs24 sets 12 points; a missing number
                            // gives -1 and is ignored.
                            int fsize = GetNumber();
                            if (fsize < 0)
                            {
                                continue;
                            }
                            curFont.Size = fsize / 2f;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("f"))
                        {
                            int fontNum = GetNumber();
                            if ((fontNum < 0) || (fontNum >= fonts.Count))
                            {
                                continue;
                            }
                            // Each table entry is stored as name|charset and split here to set the
                            // name and the charset and to rebuild the encoding for \' bytes;
                            // unknown indices are ignored.
                            string[] fParts = fonts[fontNum].Split('|');
                            curFont.Name = fParts[0];
                            _charset = curFont.CharSet = Convert.ToByte(fParts[1]);
                            _encoding = GetEncoding(_charset, _culture);
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("b"))
                        {
                            // A bare \b has no number, so GetNumber returns -1 and bold is turned
                            // on, while \b0 turns it off; \i and \strike follow the same rule.
                            curFont.Bold = (GetNumber() != 0);
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("i"))
                        {
                            curFont.Italic = (GetNumber() != 0);
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("sub"))
                        {
                            curFont.Script = (byte)XLFontScript.Subscript;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("super"))
                        {
                            curFont.Script = (byte)XLFontScript.Superscript;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("nosupersub"))
                        {
                            curFont.Script = (byte)XLFontScript.None;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("strike"))
                        {
                            curFont.Strikeout = (GetNumber() != 0);
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("s"))
                        {
                            // The style name is s plus the number, or s-1 when the number is
                            // missing. Inside the stylesheet, a new \s word saves the style being
                            // defined and starts the next one; in the body it replaces curFont
                            // with a copy of the saved style, and unknown styles are ignored.
                            int styleNum = GetNumber();
                            string styleName = string.Format("s{0}", styleNum);
                            if (styleGrp >= 0) //inside stylesheet commands
                            {
                                if (style != string.Empty)
                                {
                                    styles.Add(style, curFont.Clone());
                                }
                                style = styleName;
                            }
                            else
                            {
                                if (styles.ContainsKey(styleName))
                                {
                                    curFont = styles[styleName].Clone();
                                }
                            }
                            continue;
                        }
                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("*\\cs"))
                        {
                            // Character-style and table-style groups are skipped after their
                            // number is read.
                            skipGrp = braces;                            
                            GetNumber(); //char style                            
                            continue;
                        }
                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("*\\ts"))
                        {
                            skipGrp = braces;
                            GetNumber(); //table style                            
                            continue;
                        }
                        // paragraph attributes
                        else if ((attrGrp >= 0) && IsToken("ql"))
                        {
                            // Alignment numbers are consumed and not kept.
                            GetNumber();
                            continue;
                        }

                        else if ((attrGrp >= 0) && IsToken("qr"))
                        {
                            GetNumber();
                            continue;
                        }

                        else if ((attrGrp >= 0) && IsToken("uc"))
                        {
                            if (GetNumber() == 2)
                            {
                                _encoding = Encoding.Unicode;
                            }
                            else
                            {
                                _encoding = Encoding.GetEncoding(_culture.TextInfo.ANSICodePage);
                            }
                            continue;
                        }
                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("ulnone"))
                        {
                            curFont.Underline = (byte)XLUnderlineStyle.None;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("ulw"))
                        {
                            // Word underline and double underline are stored as the raw values 2
                            // and 3.
                            curFont.Underline = 2;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("uldb"))
                        {
                            curFont.Underline = 3;
                            continue;
                        }

                        else if ((attrGrp >= 0 || styleGrp >= 0) && IsToken("ul"))
                        {
                            curFont.Underline = (byte)XLUnderlineStyle.Single;
                            continue;
                        }

                        else if (IsToken("u") || IsToken("'"))
                        {
                            // Outside a text region the escape is dropped. Inside one, stepping
                            // back over the u or apostrophe here, and over the backslash in the
                            // text step below, leaves GetString to decode the whole escape as
                            // text.
                            if (attrGrp < 0)
                            {
                                continue;
                            }
                            _pos--;
                        }
                        else
                        {
                            // Any other control word is skipped together with its letters, digits
                            // and minus sign; the space that may end it is left for the attributes
                            // check.
                            while (true)
                            {
                                char pc = PeekChar();
                                if ((pc == '-') || char.IsLetterOrDigit(pc))
                                {
                                    c = NextChar;
                                    continue;
                                }
                                break;
                            }
                            continue;
                        }
                    }
                    // text
                    if (attrGrp >= 0)
                    {
                        // A space right after a control word is its delimiter and is dropped;
                        // stepping back one character then leaves _pos on the first character of
                        // the text.
                        if ((c == ' ') && attributes)
                        {
                            c = NextChar;
                        }
                        _pos--;
                        word = GetString();
                        // Line breaks in the source are not text and are removed; a U+0010
                        // character is then turned into a newline.
                        word = word.Replace(Environment.NewLine, "\n").Replace("\n", string.Empty);
                        word = word.Replace("\x0010", Environment.NewLine);

                        if (word.Equals("*") && (PeekChar() == '\\'))
                        {
                            continue;
                        }

                        // GetString can stop without consuming anything. Before a backslash or a
                        // brace, the main loop handles that character next; otherwise one
                        // character is skipped so the loop always advances, for example a
                        // semicolon right before a brace.
                        if (string.IsNullOrEmpty(word))
                        {
                            char nc = PeekChar();
                            if ((nc == '\\') || (nc == '{') || (nc == '}'))
                            {
                                continue;
                            }
                            _pos++;
                            continue;
                        }
                    }
                    // Any character that was not a control word ends the delimiter window.
                    attributes = false;
                }
            }

            // If the last run's formatting differs from the default and no run starts at offset 0,
            // a run for the default font is put first, when the book's list holds an equal font,
            // and the existing runs are copied after it, so text before the first change is tied
            // to the default font.
            if (!dxFont.Equals(lastFont) && !_runs.ContainsKey(0))
            {
                Dictionary<int, int> runsNew = new Dictionary<int, int>();
                for (short f = 0; f < _book._fonts.Count; f++)
                {
                    if (dxFont.Equals(_book._fonts[f]))
                    {
                        runsNew.Add(0, f);
                        break;
                    }
                }
                foreach (int start in _runs.Keys)
                {
                    if (!runsNew.ContainsKey(start))
                    {
                        runsNew.Add(start, _runs[start]);
                    }
                }
                _runs = runsNew;
            }

            if (!dxFont.Equals(lastFont) && !_runs.ContainsKey(0))
            {
                Dictionary<int, int> runsNew = new Dictionary<int, int>();
                for (short f = 0; f < _book._fonts.Count; f++)
                {
                    if (dxFont.Equals(_book._fonts[f]))
                    {
                        runsNew.Add(0, f);
                        break;
                    }
                }
                foreach (int start in _runs.Keys)
                {
                    if (!runsNew.ContainsKey(start))
                    {
                        runsNew.Add(start, _runs[start]);
                    }
                }
                _runs = runsNew;
            }

            _text = sb.ToString();
        }
        // read text
        private string GetString()
        {
            bool wsFlag = false;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                char c = NextChar;
                if (c == '\0')
                {
                    return string.Empty;
                }
                else if (c == ' ' && !wsFlag && sb.Length == 0)
                {
                    wsFlag = true;
                    continue;
                }
                else if (c == '\\' && GetHexaEncoded(sb))
                {
                    continue;
                }
                else if (c == '\\')
                {
                    // A backslash that GetHexaEncoded did not take: before a brace it escapes that
                    // brace, which is appended; otherwise the backslash is put back so the caller
                    // reads the control word.
                    char n = PeekChar();
                    if (n == '{' || n == '}' || n == '\\')
                    {
                        c = NextChar;
                    }
                    else
                    {
                        _pos--;
                        break;
                    }
                }
                else if (c == '{' || c == '}')
                {
                    _pos--;
                    break;
                }
                else if (c == ';')
                {
                    // A semicolon ends the text, unread, only when markup follows it, as at the
                    // end of a table entry; elsewhere it is ordinary text.
                    char n = PeekChar();
                    if (n == '{' || n == '}' || n == '\\')
                    {
                        _pos--;
                        break;
                    }
                }
                sb.Append(c);
            }
            if (wsFlag)
            {
                sb.Insert(0, " ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the character at _pos without moving, or \0 past either end.
        /// </summary>
        private char PeekChar()
        {
            if ((_pos >= 0) && (_pos < _rtf.Length))
            {
                return _rtf[_pos];
            }
            return '\0';
        }
        /// <summary>
        /// Returns the character at _pos and advances; past the end it returns \0 without moving,
        /// which the loops treat as the end of input.
        /// </summary>
        private char NextChar
        {
            get
            {
                if ((_pos >= 0) && (_pos < _rtf.Length))
                {
                    char c = _rtf[_pos];
                    _pos++;
                    return c;
                }
                return '\0';
            }
        }

        /// <summary>
        /// Returns -1 when no number follows, which callers take as a missing or invalid parameter.
        /// </summary>
        private int GetNumber()
        {
            int n;
            if (GetNumber_IntErr(0, out n))
            {
                return n;
            }
            return -1;
        }

        /// <summary>
        /// With maxLen 0 it reads an optional leading minus and decimal digits, stops before the
        /// first other character or before a second minus, and parses base 10: at 24 followed by a
        /// space it returns 24 with _pos on the space. With maxLen above zero it takes up to that
        /// many characters, letters included, and parses base 16, so e9 with maxLen 2 gives 233. In
        /// decimal mode, a first character that is neither digit nor minus puts _pos back and
        /// returns false with n set to -1.
        /// </summary>
        private bool GetNumber_IntErr(int maxLen, out int n)
        {
            n = -1;
            int startPos = _pos;
            StringBuilder sb = new StringBuilder();
            while (_pos < _rtf.Length)
            {
                char c = NextChar;
                if ((c != '-') && !char.IsDigit(c))
                {
                    if ((maxLen > 0) && (sb.Length < maxLen))
                    {
                        sb.Append(c);
                        if (maxLen == sb.Length)
                        {
                            break;
                        }
                        continue;
                    }
                    else if (sb.Length > 0)
                    {
                        _pos--;
                        break;
                    }
                    _pos = startPos;
                    return false;
                }
                else if ((c == '-') && (sb.Length > 0))
                {
                    _pos--;
                    break;
                }
                else
                {
                    sb.Append(c);
                    if ((maxLen > 0) && (maxLen == sb.Length))
                    {
                        break;
                    }
                }
            }
            n = Convert.ToInt32(sb.ToString(), (maxLen > 0) ? 16 : 10);
            return true;
        }

        // commands handling
        private bool IsToken(string token)
        {
            // Tries to match token at _pos and consumes it on success; any mismatch restores _pos,
            // so a chain of failed calls leaves the cursor unmoved. If the token contains a
            // letter, a lowercase letter right after it means a longer control word, and the match
            // is undone: at \bold, IsToken("b") fails because o follows, while at \b0 it succeeds
            // and leaves _pos on the 0. Tokens without letters, such as \', skip that check.
            int startPos = _pos;
            bool fLetterFound = false;
            for (int i = 0; i < token.Length; i++)
            {
                char c = NextChar;
                if (c != token[i])
                {
                    _pos = startPos;
                    return false;
                }
                if (char.IsLetter(c))
                {
                    fLetterFound = true;
                }
            }

            if (fLetterFound)
            {
                char c = PeekChar();
                if (char.IsLetter(c) && char.IsLower(c))
                {
                    _pos = startPos;
                    return false;
                }
            }
            return true;
        }

        private bool GetHexaEncoded(StringBuilder sb)
        {
            char c = NextChar;
            if (c == '\\')
            {
                sb.Append(c);
                return true;
            }
            // The control words are tested from their first letter, so c is put back for them.
            _pos--;
            if (IsToken("tab"))
            {
                sb.Append('\t');
                return true;
            }
            if (IsToken("emdash"))
            {
                sb.Append('\x0097');
                return true;
            }
            if (IsToken("endash"))
            {
                sb.Append('\x0096');
                return true;
            }
            if (IsToken("bullet"))
            {
                sb.Append('\x0095');
                return true;
            }
            if (IsToken("lquote"))
            {
                sb.Append('\x0091');
                return true;
            }
            if (IsToken("rquote"))
            {
                sb.Append('\x0092');
                return true;
            }
            // Moves past c again so the checks below look at what follows it.
            _pos++;
            if (c == '\'')
            {
                int i;
                // Consecutive \'hh escapes are collected and decoded together, so a character
                // stored in two bytes, as in double-byte code pages, comes out whole. While the
                // encoding is UTF-16, the bytes are read and nothing is appended.
                List<byte> bytes = new List<byte>();
                do
                {
                    if (!GetNumber_IntErr(2, out i))
                    {
                        return false;
                    }
                    bytes.Add((byte)i);

                } while (IsToken("\\'"));
                char[] chars = _encoding.GetChars(bytes.ToArray());
                if (_encoding != Encoding.Unicode)
                {
                    sb.Append(chars);
                }
                return true;
            }
            if (c == 'u')
            {
                int c2;
                if (!GetNumber_IntErr(0, out c2))
                {
                    _pos--;
                    return false;
                }
                sb.Append((char)c2);
                c = PeekChar();
                if (c == ' ')
                {
                    _pos++;
                }
                if (IsToken("\\'"))
                {
                    GetNumber_IntErr(2, out c2);
                }
                else if (c == ' ')
                {
                    c = NextChar;
                }
                return true;
            }
            _pos--;
            return false;
        }
        #endregion

        #region ** Text helpers
        /// <summary>
        /// Builds _rtf from _text and _runs. Runs are taken in the dictionary's enumeration order,
        /// which the offset arithmetic expects to be ascending start positions, as ParseRtf
        /// produces them. For each run, only the attributes that differ from the previous run are
        /// written, starting from the default font with color index 0 and font index 0. The control
        /// string is inserted at the run's start, shifted by everything inserted so far.
        /// </summary>
        private void ParseText()
        {
            // Without runs or text there is nothing to format, so no RTF is kept and Rtf returns
            // the plain text.
            if ((_runs.Count == 0) ||
                string.IsNullOrEmpty(_text))
            {
                _rtf = null;
                return;
            }

            _rtf = new StringBuilder(_text);

            List<Color> colors = new List<Color>();
            List<string> fonts = new List<string>();

            // Index 0 of each table is the default, matching the \cf0 and \f0 written in the
            // header below.
            Color defColor = SystemColors.WindowText;
            colors.Add(defColor);
            Font defFont = _book.DefaultFont;
            fonts.Add(defFont.Name);

            int curFontInx = 0;
            int curClrInx = 0;
            byte curUnderline = 0;
            bool curBold = defFont.Bold;
            bool curItalic = defFont.Italic;
            bool curStrikeout = defFont.Strikeout;
            byte curScript = 0;
            float curSize = defFont.Size;
            // offset counts the characters inserted so far, which turns a plain-text position into
            // a buffer position. lastRunPoint is the buffer position where the current stretch of
            // original text begins, and encodedStarts maps each such start to its length, so only
            // original text is escaped, not the inserted control words.
            int offset = 0;
            int lastRunPoint = 0;
            Dictionary<int, int> encodedStarts = new Dictionary<int, int>();
            // For Hello World with a run in default formatting at 0 and a bold run at 6, the first
            // run writes nothing. The second inserts \b and a space at 6, records the stretch 0
            // with length 6, raises offset to 3 and moves lastRunPoint to 9; the entry after the
            // loop records 9 with length 5 for World.
            foreach (int start in _runs.Keys)
            {
                StringBuilder sb = new StringBuilder();
                int runIndex = _runs[start];
                // Indices out of range, including those at or above short.MaxValue, fall back to
                // the font at index 0; runIndex is later reused for the color and font-name
                // indices.
                if (runIndex >= short.MaxValue)
                {
                    runIndex = 0;
                }
                if ((runIndex < 0) || (runIndex >= _book._fonts.Count))
                {
                    runIndex = 0;
                }
                XLFont font = _book._fonts[runIndex];

                // skip bold
                if (curBold != font.Bold)
                {
                    // A bold font writes \b and a regular one \b0; the italic and strikeout pairs
                    // below work the same way.
                    sb.AppendFormat("\\b{0}", font.Bold ? string.Empty : "0");
                    curBold = font.Bold;
                }
                // skip italic
                if (curItalic != font.Italic)
                {
                    sb.AppendFormat("\\i{0}", font.Italic ? string.Empty : "0");
                    curItalic = font.Italic;
                }
                // skip strikeout
                if (curStrikeout != font.Strikeout)
                {
                    sb.AppendFormat("\\strike{0}", font.Strikeout ? string.Empty : "0");
                    curStrikeout = font.Strikeout;
                }
                // skip super/subscript
                if (curScript != (byte)font.Script)
                {
                    // Any script value other than subscript or superscript is written as
                    // \nosupersub.
                    switch (font.Script)
                    {
                        case XLFontScript.Subscript:
                            sb.Append("\\sub");
                            break;
                        case XLFontScript.Superscript:
                            sb.Append("\\super");
                            break;
                        case XLFontScript.None:
                        default:
                            sb.Append("\\nosupersub");
                            break;
                    }
                    curScript = (byte)font.Script;
                }
                // skip underline
                if (curUnderline != (byte)font.Underline)
                {
                    switch (font.Underline)
                    {
                        case XLUnderlineStyle.None:
                            sb.Append("\\ulnone");
                            break;
                        case XLUnderlineStyle.Single:
                        default:
                            sb.Append("\\ul");
                            break;
                        case XLUnderlineStyle.Double:
                            sb.Append("\\uldb");
                            break;
                    }
                    curUnderline = (byte)font.Underline;
                }
                // skip font color
                Color clr = font.Color;
                // Colors get table indices in order of first use, so equal colors share one entry.
                runIndex = colors.IndexOf(clr);
                if (runIndex == -1)
                {
                    runIndex = colors.Count;
                    colors.Add(clr);
                }
                if (runIndex != curClrInx)
                {
                    sb.AppendFormat("\\cf{0}", runIndex.ToString());
                    curClrInx = runIndex;
                }
                // skip font size
                if (curSize != font.FontSize)
                {
                    // Sizes go out in half-points: 10.5 points becomes \fs21.
                    sb.AppendFormat("\\fs{0}", (int)Math.Round(font.FontSize * 2));
                    curSize = font.FontSize;
                }
                // skip font name
                runIndex = fonts.IndexOf(font.FontName);
                if (runIndex == -1)
                {
                    runIndex = fonts.Count;
                    fonts.Add(font.FontName);
                }
                if (runIndex != curFontInx)
                {
                    sb.AppendFormat("\\f{0}", runIndex.ToString());
                    curFontInx = runIndex;
                }

                // A space ends the last control word, so text starting with a letter or digit is
                // not read as part of it.
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                _rtf.Insert(start + offset, sb.ToString());
                // When something was inserted, the original text between the previous insertion
                // and this one is recorded for escaping. lastRunPoint moves past each insertion,
                // so with ascending runs each key is new, including the final one after the loop.
                if ((sb.Length > 0) && !encodedStarts.ContainsKey(lastRunPoint))
                {
                    encodedStarts.Add(lastRunPoint, start + offset - lastRunPoint);
                }

                offset += sb.Length;
                if (sb.Length > 0)
                {
                    lastRunPoint = start + offset;
                }
            }
            // The text after the last insertion, up to the end, is the final stretch.
            encodedStarts.Add(lastRunPoint, _rtf.Length - lastRunPoint);

            // Escaping runs after all insertions, so the recorded positions still match the
            // buffer.
            EscapeSpecialCh(encodedStarts);

            // The header ends with \fsN, so text starting with a digit would extend that number: 2
            // apples would read as \fs202 apples without this space.
            if (_rtf[0] != '\\')
            {
                //protect first foreColor of first run
                _rtf.Insert(0, " ");
            }
            // Every piece is inserted at 0, so the innermost part comes first. For one Arial font
            // at 10 points and a black default color the result reads {\rtf1{\fonttbl{\f0\fnil
            // Arial;}}{\colortbl \red0\green0\blue0;}\pard\cf0\f0\fs20 Hello \b World\par}.
            _rtf.Insert(0, string.Format(@"\cf0\f0\fs{0}", (int)Math.Round(defFont.Size * 2)));
            _rtf.Insert(0, @"\pard").Append(@"\par");
            _rtf.Insert(0, "}");

            // Colors are inserted from last to first at the front so they end up in table order;
            // the brace inserted just before closes the color table.
            for (int ic = colors.Count; ic > 0; ic--)
            {
                Color clr = colors[ic - 1];
                _rtf.Insert(0, string.Format(@"\red{0}\green{1}\blue{2};", clr.R, clr.G, clr.B));
            }
            _rtf.Insert(0, "{\\colortbl ");

            _rtf.Insert(0, "}");
            // Fonts are inserted the same way, each as {\fN\fnil name;}, after the brace that
            // closes the font table.
            for (int infc = fonts.Count; infc > 0; infc--)
            {
                _rtf.Insert(0, "}");
                _rtf.Insert(0, string.Format(@"\f{0}\fnil {1};", infc - 1, fonts[infc - 1]));
                _rtf.Insert(0, "{");
            }
            _rtf.Insert(0, "{\\fonttbl");

            _rtf.Insert(0, @"\rtf1");
            _rtf.Insert(0, "{").Append("}");
        }

        private void EscapeSpecialCh(Dictionary<int, int> encodedStarts)
        {
            // offset counts the characters added by earlier replacements; the stretch lengths in
            // encodedStarts are those before escaping, so each stretch is walked by its original
            // length.
            int offset = 0;

            foreach (int encodedStart in encodedStarts.Keys)
            {
                for (int inx = 0; inx < encodedStarts[encodedStart]; inx++)
                {
                    int index = encodedStart + offset + inx;
                    char c = _rtf[index];
                    string alias = string.Empty;
                    bool spacedAlias = false;
                    switch (c)
                    {
                        case '\\':
                        case '{':
                        case '}':
                            alias = new string(c, 1);
                            break;
                        case '\t':
                            alias = "tab";
                            spacedAlias = true;
                            break;
                        case '\n':
                            alias = "par";
                            spacedAlias = true;
                            break;
                        case '\x0091':
                            alias = "lquote";
                            spacedAlias = true;
                            break;
                        case '\x0092':
                            alias = "rquote";
                            spacedAlias = true;
                            break;
                        case '\x0095':
                            alias = "bullet";
                            spacedAlias = true;
                            break;
                        case '\x0096':
                            alias = "endash";
                            spacedAlias = true;
                            break;
                        case '\x0097':
                            alias = "emdash";
                            spacedAlias = true;
                            break;
                        default:
                            if (c > 127)
                            {
                                alias = alias + string.Format("u{0} ?", (ushort)c);
                            }
                            break;
                    }
                    if (alias.Length > 0)
                    {
                        // Word aliases need a trailing space unless a control word follows at once
                        // or the character is the last in the buffer, so a tab before text reads
                        // as \tab text rather than \tabtext.
                        if (spacedAlias && (index < (_rtf.Length - 1)) && (_rtf[index + 1] != '\\'))
                        {
                            alias = alias + " ";
                        }
                        // The character itself is overwritten by the backslash and the alias goes
                        // after it, so { becomes \{ and a tab becomes \tab.
                        _rtf[index] = '\\';
                        _rtf.Insert(index + 1, alias);
                        offset = offset + alias.Length;
                    }
                }
            }
        }
        #endregion

        #region ** private classes
        /// <summary>
        /// Mutable description of the formatting in effect while parsing; it carries more than is
        /// compared, since CharSet takes no part in Equals.
        /// </summary>
        private class ExFont
        {
            public string Name { get; set; }
            public float Size { get; set; }
            public Color Color { get; set; }
            public bool Bold { get; set; }
            public bool Italic { get; set; }
            public byte Script { get; set; }
            public bool Strikeout { get; set; }
            public byte Underline { get; set; }
            public byte CharSet { get; set; }

            public ExFont()
            {
                Name = "Arial";
                Size = 10;
                Color = SystemColors.WindowText;
                Bold = false;
                Italic = false;
                Script = (byte)XLFontScript.None;
                Strikeout = false;
                Underline = (byte)XLUnderlineStyle.None;
                CharSet = 0;
            }

            /// <summary>
            /// Copies the default font's attributes; Color keeps the window-text default from the
            /// parameterless constructor, and Underline becomes 1 when the font is underlined, else
            /// 0.
            /// </summary>
            public ExFont(Font defaultFont)
                : this()
            {
                Name = defaultFont.Name;
                Size = defaultFont.Size;
                Bold = defaultFont.Bold;
                Italic = defaultFont.Italic;
                Strikeout = defaultFont.Strikeout;
                Underline = (byte)(defaultFont.Underline ? 1 : 0);
                CharSet = defaultFont.GdiCharSet;
            }
            
            /// <summary>
            /// Converts an XLFont so Equals can compare a parse font with the entries of the book's
            /// font list.
            /// </summary>
            public ExFont(XLFont xlf)
                : this()
            {
                Name = xlf.FontName;
                Size = xlf.FontSize;
                Bold = xlf.Bold;
                Italic = xlf.Italic;
                Script = (byte)xlf.Script;
                Strikeout = xlf.Strikeout;
                Underline = (byte)xlf.Underline;
                if ((xlf.Underline == XLUnderlineStyle.Single) && (Underline == (byte)XLUnderlineStyle.None))
                {
                    Underline = (byte)XLUnderlineStyle.Single;
                }
                Color = xlf.Color;
            }


            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Accepts another ExFont or an XLFont, which is converted first; anything else is
            /// unequal. Name, compared case-sensitively, size, bold, italic, strikeout, script and
            /// underline must all match, and colors match when red, green and blue agree, ignoring
            /// alpha, or when XLStyle.IndexFromColor gives the same value for both.
            /// </summary>
            public override bool Equals(object obj)
            {
                ExFont finf = obj as ExFont;
                if ((finf == null) && (obj is XLFont))
                {
                    finf = new ExFont((XLFont)obj);
                }
                if (finf == null)
                {
                    return false;
                }
                if (finf.Name.Equals(Name) &&
                    (finf.Size == Size) &&
                    (finf.Bold == Bold) &&
                    (finf.Italic == Italic) &&
                    (finf.Strikeout == Strikeout) &&
                    (finf.Script == Script) &&
                    (finf.Underline == Underline) &&
                    (((finf.Color.R == Color.R)                            
                    && (finf.Color.G == Color.G)
                    && (finf.Color.B == Color.B))
                    || (XLStyle.IndexFromColor(finf.Color) == XLStyle.IndexFromColor(Color))))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// A memberwise copy is a full copy here: the members are value types and an immutable
            /// string, so later changes to the copy never affect the original.
            /// </summary>
            public ExFont Clone()
            {
                ExFont newInfo = (ExFont)MemberwiseClone();
                return newInfo;
            }
        }
        #endregion
    }

}
