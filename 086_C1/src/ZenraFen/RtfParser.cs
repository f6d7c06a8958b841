/*
 * Converts between RTF markup and plain text plus a map of formatting runs, where each run maps a
 * character offset in the text to an index into the workbook's FontRecords list. Setting RtfText
 * scans the markup once, reading the font table, color table and style sheet and keeping one saved
 * format per brace group. It appends text only after a \pard has been seen, and adds a FontRecords
 * entry whenever a new format first appears. Setting PlainText goes the other way: formatText
 * inserts control words at each run offset, escapes the text between them through encodeText, and
 * wraps the result in an \rtf1 header with generated font and color tables. The small readers at
 * the end all advance or rewind the shared position field over sbRtfText, and peekKeyword consumes
 * its keyword only on a match, which lets long if-chains test one keyword after another.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Globalization;

namespace C1.ZenraFen
{
	/// <summary>
	/// One instance holds the state of the last conversion; both directions read and write the same
	/// runs, text and sbRtfText fields, so the two properties are two views of one result.
	/// </summary>
	internal class RtfParser
	{
	    #region Fields
	    /// <summary>
	    /// Run starts: key is a character offset into text, value an index into
	    /// fileData.FontRecords. Parsing adds keys in rising order, and formatText walks them in
	    /// enumeration order as if ascending.
	    /// </summary>
	    private Dictionary<int, int> runs;
	    /// <summary>
	    /// Culture from the last \lang, \langfe or \deflang keyword; its ANSI code page is the
	    /// fallback whenever codePage is reset.
	    /// </summary>
	    private CultureInfo cultureInfo;
	    private Encoding codePage;
	    /// <summary>
	    /// The RTF buffer: the input being parsed, or the output built by formatText. It is null
	    /// after formatText when there is no text or no run.
	    /// </summary>
	    private StringBuilder sbRtfText;
	    /// <summary>
	    /// Supplies DefaultFont and the FontRecords list that runs index into; parsing appends new
	    /// fonts to that list.
	    /// </summary>
	    private Workbook fileData;
	    private string text;
	    /// <summary>
	    /// Cursor into sbRtfText shared by every reader method; reset to 0 at the start of each
	    /// parse.
	    /// </summary>
	    private int position;
	    #endregion

	    #region Constructors

	    /// <summary>
	    /// Starts with the current culture's ANSI code page so \'hh escapes decode even before any
	    /// \lang keyword is met.
	    /// </summary>
	    public RtfParser(Workbook fileData)
	    {
	        this.runs = new Dictionary<int, int>();
	        cultureInfo = CultureInfo.CurrentCulture;
	        codePage = Encoding.GetEncoding(cultureInfo.TextInfo.ANSICodePage);
	        this.fileData = fileData;
	    }
	    #endregion

	    #region Properties

	    #region Runs

	    /// <summary>
	    /// Returns the live dictionary. A parse may replace the field with a new dictionary when it
	    /// prepends a run at offset 0, so fetch it again after setting RtfText.
	    /// </summary>
	    public Dictionary<int, int> FontIndexes
	    {
	        get { return runs; }
	    }
	    #endregion
	    #region RTF

	    public string RtfText
	    {
	        get
	        {
	            // Falls back to the plain text when no RTF has been built, for example after
	            // PlainText was set while no runs were held.
	            if (sbRtfText != null && sbRtfText.Length != 0) return sbRtfText.ToString();
	            return PlainText;
	        }
	        set
	        {
	            // Setting the markup parses it at once, replacing text and, unless the markup is
	            // empty, the runs.
	            sbRtfText = new StringBuilder(value);
	            parseRtfText();
	        }
	    }
	    #endregion
	    #region Text

	    public string PlainText
	    {
	        get
	        {
	            return text == null ? string.Empty : text;
	        }
	        set
	        {
	            // formatText uses the runs already held, so set or edit FontIndexes before
	            // assigning the text.
	            text = value;
	            formatText();
	        }
	    }
	    #endregion
	    #endregion

	    #region Methods

	    #region MainMethods

	    #region parseRtfText
	    /// <summary>
	    /// Braces push and pop a copy of the current TextStyle; control words either read a table,
	    /// mark a destination to skip, change the current format, or are dropped; other characters
	    /// are read as text by getName, but only once a \pard has set FootnoteOverrideDepth. Each
	    /// time text follows a format change, a run is recorded at the text's current length.
	    /// </summary>
	    private void parseRtfText()
	    {
	        // Empty input clears the text but leaves the runs of the previous parse as they were.
	        if (sbRtfText == null || sbRtfText.Length == 0)
	        {
	            text = string.Empty;
	            return;
	        }
	        StringBuilder sbText = new StringBuilder();
	        // Pending line break: set by \par and by each \pard after the first, written before
	        // the next text, or written at once if already pending when another \par or \pard
	        // arrives.
	        bool firstParagraph = false;
	        // True from a backslash until the next character handled as text; lets the space that
	        // ends a control word be dropped instead of read as text.
	        bool afterKeyword = false;
	        position = 0;
	        runs.Clear();
	        List<Color> colorTable = new List<Color>();
	        Dictionary<int, string> fontTable = new Dictionary<int, string>();
	        // Highest font index seen, used to number font entries that have no \f and to bound \f
	        // lookups.
	        int maxFontIndex = -1;
	        Font defaultFont = fileData.DefaultFont;
	        TextStyle currentFormat = new TextStyle(defaultFont);
	        TextStyle defaultFormat = currentFormat.Clone();
	        // lastFormat is the format of the last recorded run; starting it equal to the default
	        // means text in the default format gets no run at offset 0.
	        TextStyle lastFormat = currentFormat.Clone();
	        // Key, "s" plus the style number, of the style sheet entry being defined; empty when
	        // none is pending.
	        string styLe = string.Empty;
	        Dictionary<string, TextStyle> styles = new Dictionary<string, TextStyle>();
	        // Current brace depth; raised on every '{', lowered on '}' only when a saved format
	        // can be popped.
	        int RtfDepth = 0;
	        // Depth of the group being skipped; while it is above 0, every non-brace character at
	        // that depth or deeper is ignored. -1 or 0 means nothing is skipped.
	        int SkipDestinationIfUnknown = -1;
	        // Depth of the last \pard; while it is -1, text is not collected and most format
	        // keywords are ignored, which keeps header tables and info groups out of the text.
	        int FootnoteOverrideDepth = -1;
	        // Depth of the \stylesheet group; while set, format keywords apply to the style being
	        // defined.
	        int StyleSheetDepth = -1;
	        // One saved TextStyle per open group; '}' restores the saved one.
	        Stack<TextStyle> formatHistory = new Stack<TextStyle>();
	        while (position < sbRtfText.Length)
	        {
	            char chTok = getByte();
	            // getByte returns '\0' at the end, so a NUL character in the input also ends the
	            // parse.
	            if (chTok == '\0') break;
	            if (chTok == '{')
	            {
	                formatHistory.Push(currentFormat.Clone());
	                RtfDepth++;
	            }
	            else if (chTok == '}')
	            {
	                // The check runs before the decrement, so a \pard at depth d stays in force
	                // until a '}' is met at depth d-1, one level outside its own group.
	                if (FootnoteOverrideDepth > RtfDepth)
	                    FootnoteOverrideDepth = -1;
	                // A style defined in its own group inside the style sheet is stored when that
	                // group closes, before its attributes are restored.
	                if (StyleSheetDepth >= 0 && StyleSheetDepth + 1 == RtfDepth && styLe != string.Empty)
	                {
	                    // Cloned because currentFormat is replaced by the pop below and the stored
	                    // style must keep its own values.
	                    styles.Add(styLe, currentFormat.Clone());
	                    styLe = string.Empty;
	                }
	                // The style sheet group itself is closing: store any pending style and leave
	                // style sheet mode.
	                if (StyleSheetDepth >= RtfDepth)
	                {
	                    if (styLe != string.Empty)
	                    {
	                        styles.Add(styLe, currentFormat);
	                        styLe = string.Empty;
	                    }
	                    StyleSheetDepth = -1;
	                }
	                // Skipping ends when the group in which it began closes.
	                if (SkipDestinationIfUnknown >= RtfDepth)
	                    SkipDestinationIfUnknown = -1;
	                // An unmatched '}' with nothing saved is ignored and leaves the depth
	                // unchanged.
	                if (formatHistory.Count > 0)
	                {
	                    // The restored format keeps the font name from inside the group, so an \f
	                    // inside braces stays in effect after them; other attributes return to
	                    // their values from before the '{'.
	                    string itm = currentFormat.FontName;
	                    currentFormat = formatHistory.Pop();
	                    currentFormat.FontName = itm;
	                    RtfDepth--;
	                }
	            }
	            else if (SkipDestinationIfUnknown <= 0 || SkipDestinationIfUnknown > RtfDepth)
	            {
	                if (chTok == '\\')
	                {
	                    afterKeyword = true;
	                    // The font table is read by its own loop, which tracks depth but pushes no
	                    // formats; it ends after the '}' that closes the table, and the Pop below
	                    // undoes the push made for the table's opening '{'.
	                    if (peekKeyword("fonttbl"))
	                    {
	                        int tableDepth = RtfDepth;
	                        SkipDestinationIfUnknown = -1;
	                        int fontIndex = -1;
	                        byte charSet = 0;
	                        string fontName = string.Empty;
	                        string familyName = string.Empty;
	                        while (RtfDepth >= tableDepth)
	                        {
	                            // An entry is committed once a name has been read: under its \f
	                            // number, or after the highest index so far when it had none.
	                            // Entries are stored as name|charset for the \f handler to split.
	                            // Example: {\f0\fswiss\fcharset0 Arial;} sets index 0 and charset
	                            // 0, getName reads " Arial" up to the ';', trimming leaves Arial,
	                            // and fontTable[0] becomes Arial|0.
	                            if (!string.IsNullOrEmpty(fontName))
	                            {
	                                if (fontIndex >= 0)
	                                {
	                                    if (fontIndex > maxFontIndex)
	                                        maxFontIndex = fontIndex;
	                                    fontTable[fontIndex] = string.Format("{0}|{1}", fontName, charSet);
	                                }
	                                else
	                                {
	                                    maxFontIndex++;
	                                    fontTable[maxFontIndex] = string.Format("{0}|{1}", fontName, charSet);
	                                }
	                                fontName = familyName = string.Empty;
	                                fontIndex = -1;
	                            }
	                            chTok = getByte();
	                            if (chTok == '\0') break;
	                            if (chTok == '{')
	                            {
	                                RtfDepth++;
	                            }
	                            else if (chTok == '}')
	                            {
	                                // Inside the table a skip ends when the closing brace is at
	                                // exactly the skip depth, checked before the decrement.
	                                if (SkipDestinationIfUnknown == RtfDepth)
	                                    SkipDestinationIfUnknown = -1;
	                                RtfDepth--;
	                            }
	                            else if (SkipDestinationIfUnknown <= 0 || SkipDestinationIfUnknown > RtfDepth)
	                            {
	                                // ';' ends an entry; a family keyword's default name is used
	                                // when no name text was read.
	                                if (chTok == ';')
	                                {
	                                    if (string.IsNullOrEmpty(fontName) && !string.IsNullOrEmpty(familyName))
	                                        fontName = familyName;
	                                }
	                                else if (peekKeyword("*\\fname"))
	                                {
	                                    // \*\fname gives the font's name; the rest of that group
	                                    // is then skipped.
	                                    fontName = getName().Trim(' ', ';').Replace(Environment.NewLine, string.Empty);
	                                    SkipDestinationIfUnknown = RtfDepth;
	                                }
	                                else if (peekKeyword("*\\falt") || peekKeyword("*\\panose"))
	                                {
	                                    // Alternate names and panose data are skipped with their
	                                    // group.
	                                    SkipDestinationIfUnknown = RtfDepth;
	                                }
	                                else if (chTok != '\\')
	                                {
	                                    // Any other character starts the name text: step back so
	                                    // getName reads it too.
	                                    position--;
	                                    fontName = getName().Trim(' ', ';').Replace(Environment.NewLine, string.Empty);
	                                }
	                                else if (peekKeyword("froman"))//FontFamily Roman
	                                {
	                                    familyName = "Times New Roman";
	                                }
	                                else if (peekKeyword("fswiss"))//FontFamily Swiss
	                                {
	                                    familyName = "Arial";
	                                }
	                                else if (peekKeyword("fmodern"))//FontFamily Modern
	                                {
	                                    familyName = "Courier New";
	                                }
	                                else if (!peekKeyword("fnil") && !peekKeyword("fbidi") && !peekKeyword("flomajor") &&
	                                    !peekKeyword("fdbmajor") && !peekKeyword("fhimajor") && !peekKeyword("fbimajor") &&
	                                    !peekKeyword("flominor") && !peekKeyword("fdbminor") && !peekKeyword("fhiminor") &&
	                                    !peekKeyword("fbiminor"))
	                                {
	                                    if (peekKeyword("fprq"))
	                                        parseInteger();
	                                    else if (peekKeyword("fcharset"))
	                                        charSet = (byte)parseInteger();
	                                    else if (peekKeyword("f"))
	                                        fontIndex = parseInteger();
	                                }
	                            }
	                        }
	                        formatHistory.Pop();
	                        continue;
	                    }
	                    if (peekKeyword("colortbl"))
	                    {
	                        // Each ';' adds the red, green and blue values read so far. They are
	                        // not reset between entries, so an entry that omits a component
	                        // repeats the previous value, and a ';' with nothing before it adds
	                        // black. Reading stops at the first '}'.
	                        int red = 0;
	                        int green = 0;
	                        int blue = 0;
	                        while ((chTok = getByte()) != '}' && chTok != '\0')
	                        {
	                            if (chTok == ';')
	                                colorTable.Add(Color.FromArgb(255, (byte)red, (byte)green, (byte)blue));
	                            if (chTok == '\\')
	                            {
	                                if (peekKeyword("red"))
	                                    red = parseInteger();
	                                else if (peekKeyword("green"))
	                                    green = parseInteger();
	                                else if (peekKeyword("blue"))
	                                    blue = parseInteger();
	                            }
	                        }
	                        continue;
	                    }
	                    if (peekKeyword("stylesheet"))
	                    {
	                        // Only marks the style sheet depth; its entries are read by the main
	                        // loop, where format keywords apply while StyleSheetDepth is set.
	                        StyleSheetDepth = RtfDepth;
	                        continue;
	                    }
	                    // \fldrslt is dropped and its group's contents go through the normal path,
	                    // so the field's result text is kept while \*\fldinst below is skipped.
	                    if (peekKeyword("fldrslt"))
	                    {
	                        continue;
	                    }
	                    if (peekKeyword("*\\fldinst"))
	                    {
	                        SkipDestinationIfUnknown = RtfDepth;
	                        continue;
	                    }
	                    if (peekKeyword("*\\generator") || peekKeyword("info") ||
	                        peekKeyword("pict") || peekKeyword("object") ||
	                        peekKeyword("header") || peekKeyword("footer") ||
	                        peekKeyword("headerl") || peekKeyword("headerc") ||
	                        peekKeyword("headerr") || peekKeyword("footerl") ||
	                        peekKeyword("footerc") || peekKeyword("footerr") ||
	                        peekKeyword("*\\hyphen2") || peekKeyword("*\\fldinst") ||
	                        peekKeyword("*\\ftnsep") || peekKeyword("*\\ftnsepc") ||
	                        peekKeyword("*\\aftnsep") || peekKeyword("*\\aftnsepc") ||
	                        peekKeyword("*\\pnseclvl") || peekKeyword("*\\bkmkstart") ||
	                        peekKeyword("*\\bkmkend"))
	                    {
	                        // Destinations whose contents are not text: the whole group is
	                        // skipped.
	                        SkipDestinationIfUnknown = RtfDepth;
	                        continue;
	                    }
	                    if (peekKeyword("*\\themedata") || peekKeyword("*\\latentstyles") || peekKeyword("*\\datastore"))
	                    {
	                        SkipDestinationIfUnknown = RtfDepth;
	                        // These also stop text collection until the next \pard.
	                        FootnoteOverrideDepth = -1;
	                        continue;
	                    }
	                    if (FootnoteOverrideDepth >= 0)
	                    {
	                        if (peekKeyword("ulc") || peekKeyword("ulc"))
	                        {
	                            // The parameter is read and dropped.
	                            parseInteger();
	                            continue;
	                        }
	                    }
	                    if (peekKeyword("langfe") || peekKeyword("deflang") ||
	                        peekKeyword("lang"))
	                    {
	                        // A missing number gives -1 and is ignored like 0. An LCID the runtime
	                        // rejects, or a code page it cannot supply, falls back to the current
	                        // culture and the default encoding.
	                        int lcid = parseInteger();
	                        if (lcid <= 0) continue;
	                        try
	                        {
	                            cultureInfo = new CultureInfo(lcid, true);
	                            codePage = Encoding.GetEncoding(cultureInfo.TextInfo.ANSICodePage);
	                        }
	                        catch
	                        {
	                            cultureInfo = CultureInfo.CurrentCulture;
	                            codePage = Encoding.Default;
	                        }
	                        continue;
	                    }
	                    //Paragrafos
	                    if (peekKeyword("pard"))
	                    {
	                        // A \pard deeper than the one already in force ends the whole parse,
	                        // keeping the text read so far. At the same or a shallower depth it
	                        // marks a pending line break.
	                        if (FootnoteOverrideDepth >= 0)
	                        {
	                            if (FootnoteOverrideDepth < RtfDepth)
	                                break;
	                            if (firstParagraph)
	                                sbText.Append(Environment.NewLine);
	                            firstParagraph = true;
	                        }
	                        // The first \pard starts text collection without any line break.
	                        FootnoteOverrideDepth = RtfDepth;
	                        continue;
	                    }
	                    if (FootnoteOverrideDepth >= 0)
	                    {
	                        // \par marks a pending break; a second \par with one already pending
	                        // writes it at once, so text\par\par more gives text, an empty line,
	                        // then more.
	                        if (peekKeyword("par"))
	                        {
	                            if (firstParagraph)
	                                sbText.Append(Environment.NewLine);
	                            firstParagraph = true;
	                            continue;
	                        }
	                    }

	                    //Textoss
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("cf"))//Color
	                        {
	                            // Index into the table read from \colortbl; an out-of-range or
	                            // missing number is ignored.
	                            int param = parseInteger();
	                            if (param < 0 || param >= colorTable.Count) continue;
	                            currentFormat.Color = colorTable[param];
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("fs"))//Size
	                        {
	                            int fontSize = parseInteger();
	                            if (fontSize < 0) continue;
	                            // Sizes are in half points: \fs21 gives 10.5.
	                            currentFormat.FontSize = fontSize / 2f;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("f"))//FontName
	                        {
	                            int param = parseInteger();
	                            // An index above the highest table entry is ignored; a gap in the
	                            // table falls back to Arial with charset 0.
	                            if (param < 0 || param > maxFontIndex) continue;
	                            string fontEntry;
	                            if (!fontTable.TryGetValue(param, out fontEntry))
	                                fontEntry = "Arial|0";
	                            string[] font = fontEntry.Split('|');
	                            currentFormat.FontName = font[0];
	                            currentFormat.Charset = Convert.ToByte(font[1]);
	                            // The font's charset picks the code page used to decode later \'hh
	                            // bytes; charsets not listed fall back to the culture's ANSI code
	                            // page.
	                            switch (currentFormat.Charset)
	                            {
	                                case 128:
	                                    //Shift JIS
	                                    codePage = Encoding.GetEncoding(932);
	                                    break;
	                                case 129:
	                                    //Hangul
	                                    codePage = Encoding.GetEncoding(949);
	                                    break;
	                                case 130:
	                                    //Johab
	                                    codePage = Encoding.GetEncoding(1361);
	                                    break;
	                                case 134:
	                                    //GB2312
	                                    codePage = Encoding.GetEncoding(936);
	                                    break;
	                                case 136:
	                                    //Big5
	                                    codePage = Encoding.GetEncoding(950);
	                                    break;
	                                case 161:
	                                    //Greek
	                                    codePage = Encoding.GetEncoding(1253);
	                                    break;
	                                case 162:
	                                    //Turkish
	                                    codePage = Encoding.GetEncoding(1254);
	                                    break;
	                                case 163:
	                                    //Vietnamese
	                                    codePage = Encoding.GetEncoding(1258);
	                                    break;
	                                case 177:
	                                    //Hebrew
	                                    codePage = Encoding.GetEncoding(1255);
	                                    break;
	                                case 178:
	                                    //Arabic
	                                    codePage = Encoding.GetEncoding(1256);
	                                    break;
	                                case 186:
	                                    //Baltic
	                                    codePage = Encoding.GetEncoding(1257);
	                                    break;
	                                case 204:
	                                    //Russian (Cyrillic)
	                                    codePage = Encoding.GetEncoding(1251);
	                                    break;
	                                case 222:
	                                    //Thai
	                                    codePage = Encoding.GetEncoding(874);
	                                    break;
	                                case 238:
	                                    //Eastern European
	                                    codePage = Encoding.GetEncoding(1250);
	                                    break;
	                                default:
	                                    codePage = Encoding.GetEncoding(cultureInfo.TextInfo.ANSICodePage);
	                                    break;
	                            }
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("b"))//Bold
	                        {
	                            // With no number parseInteger returns -1, so a bare \b turns bold
	                            // on and \b0 turns it off; \i and \strike below work the same way.
	                            currentFormat.Bold = parseInteger() != 0;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("i"))//Italic
	                        {
	                            currentFormat.Italic = parseInteger() != 0;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("sub"))//Subscript
	                        {
	                            // Script numbers are cast straight to XLFontScript when the run's
	                            // ExcelFont is built.
	                            currentFormat.Script = 2;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("super"))//Superscript
	                        {
	                            currentFormat.Script = 1;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("nosupersub"))//No Superscript or Subscript
	                        {
	                            currentFormat.Script = 0;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("strike"))//Strikeout
	                        {
	                            currentFormat.Strikeout = parseInteger() != 0;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("s"))//Overrides
	                        {
	                            // Inside the style sheet, \sN starts a new style definition and
	                            // stores the previous pending one with the current format;
	                            // elsewhere it replaces the whole current format with a copy of
	                            // the stored style, if that number was defined. Each style number
	                            // may be stored only once, because Dictionary.Add throws on a
	                            // repeated key.
	                            int param = parseInteger();
	                            string sStyle = string.Format("s{0}", param);
	                            if (StyleSheetDepth >= 0)
	                            {
	                                if (styLe != string.Empty)
	                                    styles.Add(styLe, currentFormat.Clone());
	                                styLe = sStyle;
	                                continue;
	                            }
	                            if (!styles.ContainsKey(sStyle)) continue;
	                            currentFormat = styles[sStyle].Clone();
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("*\\cs"))//Character Style
	                        {
	                            // Character and table style definitions are skipped with their
	                            // group after their number is read.
	                            SkipDestinationIfUnknown = RtfDepth;
	                            parseInteger();
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("*\\ts"))//Table Style
	                        {
	                            SkipDestinationIfUnknown = RtfDepth;
	                            parseInteger();
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0)
	                    {
	                        if (peekKeyword("ql"))
	                        {
	                            // Alignment words are consumed; alignment is not kept.
	                            parseInteger();
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0)
	                    {
	                        if (peekKeyword("qr"))
	                        {
	                            parseInteger();
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0)
	                    {
	                        if (peekKeyword("uc"))//Translate to Unicode
	                        {
	                            if (parseInteger() == 2)
	                                codePage = Encoding.Unicode;
	                            else codePage = Encoding.GetEncoding(cultureInfo.TextInfo.ANSICodePage);
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("ulnone"))//None Underline
	                        {
	                            currentFormat.Underline = 0;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("ulw"))//Underline without spaces
	                        {
	                            currentFormat.Underline = 2;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("uldb"))//Double underlined
	                        {
	                            currentFormat.Underline = 3;
	                            continue;
	                        }
	                    }
	                    if (FootnoteOverrideDepth >= 0 || StyleSheetDepth >= 0)
	                    {
	                        if (peekKeyword("ul"))//Underline
	                        {
	                            currentFormat.Underline = 1;
	                            continue;
	                        }
	                    }
	                    if (!peekKeyword("u") && !peekKeyword("'"))
	                    {
	                        while (char.IsLetterOrDigit(peekByte()))
	                            getByte();
	                        continue;
	                    }
	                    if (FootnoteOverrideDepth < 0)
	                        continue;
	                    position--;
	                }
	                if (FootnoteOverrideDepth >= 0)
	                {
	                    // A space right after a control word is its delimiter: it was already read
	                    // as chTok, so getByte reads the next character and the step back below
	                    // lands on it, leaving the space out.
	                    if (chTok == ' ' && afterKeyword)
	                        getByte();
	                    position--;
	                    // getName reads text up to the next control word or brace, decoding
	                    // escapes on the way.
	                    string s = getName();
	                    // Line breaks in the source are not text; leading ones are removed.
	                    while (s.StartsWith(Environment.NewLine))
	                        s = s.Substring(2);
	                    // A lone '*' before a backslash is the \* marker of a destination not
	                    // handled above; it is dropped.
	                    if (s.Equals("*") && peekByte() == '\\')
	                        continue;
	                    // Empty text: a control character next is left for the main loop, anything
	                    // else is stepped over so the loop keeps moving. In a;} getName stops at
	                    // the ';' because a brace follows, the next call returns nothing, and this
	                    // step skips the ';'.
	                    if (string.IsNullOrEmpty(s))
	                    {
	                        char next = peekByte();
	                        if (next == '\\' || next == '{' || next == '}')
	                            continue;
	                        position++;
	                        continue;
	                    }
	                    if (firstParagraph)
	                    {
	                        sbText.Append(Environment.NewLine);
	                        firstParagraph = false;
	                    }
	                    // A format different from the last run's starts a new run at the current
	                    // text length. It is matched against FontRecords with TextStyle.Equals,
	                    // and a new ExcelFont is appended when none matches, so the workbook's
	                    // list grows by one for each distinct format.
	                    if (!lastFormat.Equals(currentFormat))
	                    {
	                        int CodeFormat = -1;
	                        for (int i = 0; i < fileData.FontRecords.Count; i++)
	                        {
	                            if (currentFormat.Equals(fileData.FontRecords[i]))
	                            {
	                                CodeFormat = i;
	                                break;
	                            }
	                        }
	                        if (CodeFormat < 0)
	                        {
	                            ExcelFont RtfFormat = new ExcelFont(currentFormat.FontName, currentFormat.FontSize, currentFormat.Bold, currentFormat.Italic, currentFormat.Strikeout, (XLFontScript)currentFormat.Script, (XLUnderlineStyle)currentFormat.Underline, currentFormat.Color);
	                            CodeFormat = fileData.FontRecords.Count;
	                            fileData.FontRecords.Add(RtfFormat);
	                        }
	                        // Keys rise strictly, since non-empty text is appended after every new
	                        // run.
	                        runs.Add(sbText.Length, CodeFormat);
	                        lastFormat = currentFormat.Clone();
	                    }
	                    sbText.Append(s);
	                }
	                afterKeyword = false;
	            }
	        }
	        // When the text ends in a non-default format and has no run at 0, a run at 0 pointing
	        // to the first FontRecords entry equal to the default format is inserted before the
	        // copied runs. If no record matches, the runs are only copied.
	        if (!defaultFormat.Equals(lastFormat) && !runs.ContainsKey(0))
	        {
	            Dictionary<int, int> newRuns = new Dictionary<int, int>();
	            for (short i = 0; i < fileData.FontRecords.Count; i++)
	            {
	                if (defaultFormat.Equals(fileData.FontRecords[i]))
	                {
	                    newRuns.Add(0, i);
	                    break;
	                }
	            }
	            foreach (int j in runs.Keys)
	            {
	                if (!newRuns.ContainsKey(j))
	                    newRuns.Add(j, runs[j]);
	            }
	            runs = newRuns;
	        }
	        text = sbText.ToString();
	    }
	    #endregion
	    #region formatText

	    #region FormatRtf
	    /// <summary>
	    /// Starting with the plain text in sbRtfText, it inserts at each run offset only the
	    /// control words for attributes that differ from the previous run. Offset holds the total
	    /// length inserted so far, so each later run offset still lands on its character.
	    /// </summary>
	    private void formatText()
	    {
	        if (runs.Count == 0 || string.IsNullOrEmpty(text))
	        {
	            sbRtfText = null;
	            return;
	        }
	        sbRtfText = new StringBuilder(text);
	        List<Color> colorTable = new List<Color>();
	        List<string> fontTable = new List<string>();
	        // Index 0 of each table is the default that the header selects with \cf0 and \f0; the
	        // current state starts there, so the first run writes only what differs from the
	        // default font.
	        colorTable.Add(SystemColors.WindowText);
	        Font defaultFont = fileData.DefaultFont;
	        fontTable.Add(defaultFont.Name);
	        int currentFont = 0; //default
	        int currentColor = 0; //default
	        byte currentUnderline = 0;
	        bool currentBold = defaultFont.Bold;
	        bool currentItalic = defaultFont.Italic;
	        bool currentStrikethru = defaultFont.Strikeout;
	        byte currentScript = 0;
	        float currentSize = defaultFont.Size;
	        int Offset = 0;
	        int PreviousOffset = 0;
	        Dictionary<int, int> testRuns = new Dictionary<int, int>();
	        StringBuilder sbTextRun;
	        int fmtp;
	        ExcelFont fmt;
	        Color clr;
	        foreach (int idx in runs.Keys)
	        {
	            sbTextRun = new StringBuilder();
	            fmtp = runs[idx];
	            // Indexes at or above 32767, or outside FontRecords, use record 0.
	            if (fmtp >= 32767) fmtp = 0;
	            if (fmtp < 0 || fmtp >= fileData.FontRecords.Count) fmtp = 0;
	            fmt = fileData.FontRecords[fmtp];
	            if (currentBold != fmt.IsBold)
	            {
	                // \b turns bold on and \b0 off; italic and strike follow the same pattern.
	                sbTextRun.AppendFormat("\\b{0}", fmt.IsBold ? string.Empty : "0");
	                currentBold = fmt.IsBold;
	            }
	            if (currentItalic != fmt.IsItalic)
	            {
	                sbTextRun.AppendFormat("\\i{0}", fmt.IsItalic ? string.Empty : "0");
	                currentItalic = fmt.IsItalic;
	            }
	            if (currentStrikethru != fmt.IsStrikeout)
	            {
	                sbTextRun.AppendFormat("\\strike{0}", fmt.IsStrikeout ? string.Empty : "0");
	                currentStrikethru = fmt.IsStrikeout;
	            }
	            if (currentScript != (byte)fmt.Script)
	            {
	                switch (fmt.Script)
	                {
	                    case XLFontScript.Subscript:
	                        sbTextRun.Append("\\sub");
	                        break;
	                    case XLFontScript.Superscript:
	                        sbTextRun.Append("\\super");
	                        break;
	                    case XLFontScript.None:
	                    default:
	                        sbTextRun.Append("\\nosupersub");
	                        break;
	                }
	                currentScript = (byte)fmt.Script;
	            }
	            if (currentUnderline != (byte)fmt.Underline)
	            {
	                switch (fmt.Underline)
	                {
	                    case XLUnderlineStyle.None:
	                        sbTextRun.Append("\\ulnone");
	                        break;
	                    case XLUnderlineStyle.Double:
	                        sbTextRun.Append("\\uldb");
	                        break;
	                    case XLUnderlineStyle.Single:
	                    default:
	                        sbTextRun.Append("\\ul");
	                        break;
	                }
	                currentUnderline = (byte)fmt.Underline;
	            }
	            clr = fmt.FontColor;
	            // Colors and fonts get table indexes in order of first use; the tables are written
	            // into the header at the end.
	            fmtp = colorTable.IndexOf(clr);
	            if (fmtp == -1)
	            {
	                fmtp = colorTable.Count;
	                colorTable.Add(clr);
	            }
	            if (fmtp != currentColor)
	            {
	                sbTextRun.AppendFormat("\\cf{0}", fmtp.ToString());
	                currentColor = fmtp;
	            }
	            if (currentSize != fmt.FontSize)
	            {
	                // Half points, rounded: 10.5 gives \fs21.
	                sbTextRun.AppendFormat("\\fs{0}", (int)Math.Round(fmt.FontSize * 2f));
	                currentSize = fmt.FontSize;
	            }
	            fmtp = fontTable.IndexOf(fmt.FontName);
	            if (fmtp == -1)
	            {
	                fmtp = fontTable.Count;
	                fontTable.Add(fmt.FontName);
	            }
	            if (fmtp != currentFont)
	            {
	                sbTextRun.AppendFormat("\\f{0}", fmtp.ToString());
	                currentFont = fmtp;
	            }
	            // A trailing space ends the last control word so the following text is not read as
	            // part of it.
	            if (sbTextRun.Length > 0)
	                sbTextRun.Append(' ');
	            sbRtfText.Insert(idx + Offset, sbTextRun.ToString());
	            // testRuns records each stretch of text between inserted control words as start
	            // and length in sbRtfText, so encodeText escapes text only. Example: for abcdef
	            // with runs at 0 and 3 writing \b and \i, "\b " goes in at 0 and "\i " at 3+3=6,
	            // giving stretches (0,0) and (3,3); the final Add below gives (9,3) for def.
	            if (sbTextRun.Length > 0 && !testRuns.ContainsKey(PreviousOffset))
	                testRuns.Add(PreviousOffset, idx + Offset - PreviousOffset);
	            Offset += sbTextRun.Length;
	            PreviousOffset = idx + Offset;
	        }
	        // The last stretch runs to the end of the buffer.
	        testRuns.Add(PreviousOffset, sbRtfText.Length - PreviousOffset);
	        encodeText(testRuns);
	        // Adds the space that ends \fsN below when the body does not begin with a control
	        // word.
	        if (sbRtfText[0] != '\\')
	            sbRtfText.Insert(0, " ");
	        sbRtfText.Insert(0, string.Format("\\cf0\\f0\\fs{0}", (int)Math.Round(defaultFont.Size * 2f)));
	        // The \pard before the body matters to the parser: it only collects text after a
	        // \pard.
	        sbRtfText.Insert(0, "\\pard").Append("\\par");
	        // The header is built by inserting at the front in reverse order, giving
	        // {\rtf1{\fonttbl{\f0\fnil Name;}...}{\colortbl
	        // \red..\green..\blue..;...}\pard\cf0\f0\fsN body\par}.
	        sbRtfText.Insert(0, "}");
	        // Tables are inserted from the last entry back so they end up in index order.
	        for (int i = colorTable.Count; i > 0; i--)
	        {
	            clr = colorTable[i - 1];
	            sbRtfText.Insert(0, string.Format("\\red{0}\\green{1}\\blue{2};", clr.R, clr.G, clr.B));
	        }
	        sbRtfText.Insert(0, @"{\colortbl ");
	        sbRtfText.Insert(0, "}");
	        for (int i = fontTable.Count; i > 0; i--)
	        {
	            sbRtfText.Insert(0, "}");
	            sbRtfText.Insert(0, string.Format(@"\f{0}\fnil {1};", i - 1, fontTable[i - 1]));
	            sbRtfText.Insert(0, "{");
	        }
	        sbRtfText.Insert(0, @"{\fonttbl");
	        sbRtfText.Insert(0, @"\rtf1");
	        sbRtfText.Insert(0, "{").Append("}");
	    }
	    #endregion
	    /// <summary>
	    /// Escapes text in place within the given start and length stretches of sbRtfText. Each
	    /// escape turns one character into a backslash and inserts a word after it, so offset adds
	    /// each word's length to shift later positions; the stretches must be enumerated in rising
	    /// order.
	    /// </summary>
	    private void encodeText(Dictionary<int, int> inuse)
	    {
	        int offset = 0;
	        foreach (int idx in inuse.Keys)
	        {
	            for (int i = 0; i < inuse[idx]; i++)
	            {
	                int t = idx + offset + i;
	                char ch1 = sbRtfText[t];
	                string cp = string.Empty;
	                switch (ch1)
	                {
	                    case '\t':
	                        cp = "tab";
	                        break;
	                    case '\\':
	                    case '{':
	                    case '}':
	                        cp = new string(ch1, 1);
	                        break;
	                    case '\u0091':
	                        cp = "lquote";
	                        break;
	                    case '\u0092':
	                        cp = "rquote";
	                        break;
	                    case '\u0095':
	                        cp = "bullet";
	                        break;
	                    case '\u0096':
	                        cp = "endash";
	                        break;
	                    case '\u0097':
	                        cp = "emdash";
	                        break;
	                    default:
	                        if (ch1 > 0x7f)
	                            cp += string.Format("u{0} ?", (ushort)ch1);
	                        break;
	                }
	                if (cp.Length > 0)
	                {
	                    // A word ending in a letter needs a delimiting space when a letter
	                    // follows, and also when a space follows, because peekWord swallows one
	                    // space after the word: a tab before x gives \tab x.
	                    if (char.IsLetter(cp[cp.Length - 1]) && t + 1 < sbRtfText.Length && (char.IsLetter(sbRtfText[t + 1]) || sbRtfText[t + 1] == ' '))
	                        cp += " ";
	                    // The character itself becomes the backslash; for \, { and } the inserted
	                    // word is the character, giving the escaped form.
	                    sbRtfText[t] = '\\';
	                    sbRtfText.Insert(t + 1, cp);
	                    offset += cp.Length;
	                }
	            }
	        }
	    }
	    #endregion
	    #region Parse

	    /// <summary>
	    /// Reads text until a control word, a brace, or a ';' followed by a brace or backslash,
	    /// leaving the cursor on that stopping character. Escapes decoded by peekString, and \{,
	    /// \}, \\, become their characters. One leading space is held aside and put back at the
	    /// front. At the end of input it returns empty even if text was read.
	    /// </summary>
	    private string getName()
	    {
	        bool firstSpace = false;
	        StringBuilder sbStr = new StringBuilder();
	        while (true)
	        {
	            char chTok = getByte();
	            if (chTok == '\0')
	                return string.Empty;
	            if (chTok == ' ' && !firstSpace && sbStr.Length == 0)
	            {
	                firstSpace = true;
	                continue;
	            }
	            // peekString consumes an escape it decodes; when it fails it leaves the cursor
	            // just after the backslash for the check below.
	            if (chTok == '\\' && peekString(sbStr))
	                continue;
	            if (chTok == '\\')
	            {
	                char next = peekByte();
	                if (next != '{' && next != '}' && next != '\\')
	                {
	                    position--;
	                    break;
	                }
	                chTok = getByte();
	            }
	            else if (chTok == '{' || chTok == '}')
	            {
	                position--;
	                break;
	            }
	            // A ';' directly before a brace or backslash, as at the end of a font table entry,
	            // is left unread and ends the text.
	            if (chTok == ';')
	            {
	                char c = peekByte();
	                if (c == '{' || c == '}' || c == '\\')
	                {
	                    position--;
	                    break;
	                }
	            }
	            sbStr.Append(chTok);
	        }
	        if (firstSpace)
	            sbStr.Insert(0, " ");
	        return sbStr.ToString();
	    }
	    private char peekByte()
	    {
	        // '\0' stands for any position outside the buffer.
	        return ((position >= 0) && (position < sbRtfText.Length)) ? sbRtfText[position] : '\0';
	    }
	    private char getByte()
	    {
	        // Past the end it returns '\0' without moving the cursor.
	        if ((position < 0) || (position >= sbRtfText.Length)) return '\0';
	        char ch = sbRtfText[position];
	        position++;
	        return ch;
	    }

	    /// <summary>
	    /// Parses the Stream for a Number
	    /// </summary>
	    /// <returns>The Integer from the RTF Stream</returns>
	    private int parseInteger()
	    {
	        int val;

	        // Returns -1 when no number is present, which callers treat as a missing parameter.
	        if (tryParseInteger(0, out val))
	            return val;

	        return -1;
	    }

	    /// <summary>
	    /// Parse for a Number
	    /// </summary>
	    private bool tryParseInteger(int width, out int val)
	    {
	        // Width 0 reads an optional leading '-' and decimal digits, stopping before the first
	        // other character; a width above 0 reads exactly that many characters as hexadecimal,
	        // so e9 gives 233. With nothing read, the cursor is restored and false returned.
	        val = -1;
	        int save = position;

	        // initial parameter value
	        StringBuilder sbNumeric = new StringBuilder();

	        // check for digit
	        while (position < sbRtfText.Length)
	        {
	            char ch1 = getByte();
	            if (ch1 == '-' || char.IsDigit(ch1))
	            {
	                // A '-' after digits ends the number and is left unread.
	                if (ch1 == '-' && sbNumeric.Length > 0)
	                {
	                    position--;
	                    break;
	                }
	                sbNumeric.Append(ch1);
	                if (width > 0 && width == sbNumeric.Length)
	                    break;
	            }
	            else if (width > 0 && sbNumeric.Length < width)
	            {
	                // In hex mode letters count too, since any character fills the width.
	                sbNumeric.Append(ch1);
	                if (width == sbNumeric.Length)
	                    break;
	            }
	            else
	            {
	                if (sbNumeric.Length > 0)
	                {
	                    position--;
	                    break;
	                }
	                position = save;
	                return false;
	            }
	        }

	        val = Convert.ToInt32(sbNumeric.ToString(), width > 0 ? 16 : 10);
	        return true;
	    }

	    /// <summary>
	    /// Peak if Keyword Exists
	    /// </summary>
	    private bool peekKeyword(string keyword)
	    {
	        // On a match the keyword is consumed; on a miss the cursor goes back. A keyword
	        // containing a letter also fails when a letter follows, so f matches \f1 but not \fs,
	        // and b does not match \bullet.
	        int save = position;
	        bool isChar = false;
	        for (int i = 0; i < keyword.Length; i++)
	        {
	            char ch1 = getByte();
	            if (ch1 != keyword[i])
	            {
	                position = save;
	                return false;
	            }
	            if (char.IsLetter(ch1))
	                isChar = true;
	        }
	        if (isChar && char.IsLetter(peekByte()))
	        {
	            position = save;
	            return false;
	        }
	        return true;
	    }

	    /// <summary>
	    /// Matches a control word whose first letter ch1 is already read. A single space after
	    /// the word is its delimiter and is read with it.
	    /// </summary>
	    private bool peekWord(char ch1, string keyword)
	    {
	        // ch1 stays read on a miss; peekString steps back over it when nothing matches.
	        if (ch1 != keyword[0] || !peekKeyword(keyword.Substring(1)))
	            return false;
	        if (peekByte() == ' ')
	            getByte();
	        return true;
	    }

	    /// <summary>
	    /// Called with the cursor just after a backslash. Decodes one escape into sb and returns
	    /// true, or returns false with the cursor back just after the backslash.
	    /// </summary>
	    private bool peekString(StringBuilder sb)
	    {
	        char ch1 = getByte();
	        if (ch1 == '\\')
	        {
	            sb.Append(ch1);
	            return true;
	        }
	        if (peekWord(ch1, "tab"))
	        {
	            sb.Append('\t');
	            return true;
	        }
	        if (peekWord(ch1, "emdash"))
	        {
	            sb.Append('\u0097');
	            return true;
	        }
	        if (peekWord(ch1, "endash"))
	        {
	            sb.Append('\u0096');
	            return true;
	        }
	        if (peekWord(ch1, "bullet"))
	        {
	            sb.Append('\u0095');
	            return true;
	        }
	        if (peekWord(ch1, "lquote"))
	        {
	            sb.Append('\u0091');
	            return true;
	        }
	        if (peekWord(ch1, "rquote"))
	        {
	            sb.Append('\u0092');
	            return true;
	        }
	        if (ch1 == '\'')
	        {
	            int encoded;
	            List<byte> bc = new List<byte>();
	            // Consecutive \'hh bytes are collected and decoded together, so a character spread
	            // over two bytes in a multi-byte code page comes out whole.
	            do
	            {
	                if (!tryParseInteger(2, out encoded))
	                    return false;
	                bc.Add((byte)encoded);
	            } while (peekKeyword(@"\'"));
	            char[] ce = codePage.GetChars(bc.ToArray());
	            // While codePage is Unicode these bytes are read but dropped.
	            if (codePage != Encoding.Unicode)
	                sb.Append(ce);
	            return true;
	        }
	        if (ch1 == 'u')
	        {
	            int encoded;
	            if (!tryParseInteger(0, out encoded))
	            {
	                position--;
	                return false;
	            }
	            sb.Append((char)encoded);
	            ch1 = peekByte();
	            // After the number one delimiting space is skipped, then one fallback: a \'hh
	            // escape, or the next character when a space was present. Without a space and
	            // escape nothing more is consumed.
	            if (ch1 == ' ')
	                getByte();
	            if (peekKeyword(@"\'"))
	                tryParseInteger(2, out encoded);
	            else if (ch1 == ' ')
	                getByte();
	            return true;
	        }
	        position--;
	        return false;
	    }
	    #endregion

	    #endregion
	    #endregion

	    /// <summary>
	    /// The parser's current format; Clone gives an independent copy because every member is a
	    /// value type or an immutable string.
	    /// </summary>
	    private class TextStyle
	    {
	        public string FontName { get; set; }
	        public float FontSize { get; set; }
	        public Color Color { get; set; }
	        public bool Bold { get; set; }
	        public bool Italic { get; set; }
	        public byte Script { get; set; }
	        public bool Strikeout { get; set; }
	        public byte Underline { get; set; }
	        public byte Charset { get; set; }

	        /// <summary>
	        /// Defaults used before a font is applied; color is the system window text color.
	        /// </summary>
	        public TextStyle()
	        {
	            FontName = "Arial";
	            FontSize = 10f;
	            Color = SystemColors.WindowText;
	            Bold = false;
	            Italic = false;
	            Script = 0;
	            Strikeout = false;
	            Underline = 0;
	            Charset = 0;
	        }

	        public TextStyle(Font font) : this()
	        {
	            FontName = font.Name;
	            FontSize = font.Size;
	            Bold = font.Bold;
	            Italic = font.Italic;
	            Strikeout = font.Strikeout;
	            Underline = font.Underline ? (byte)1 : (byte)0;
	            Charset = font.GdiCharSet;
	        }

	        public TextStyle(ExcelFont font) : this()
	        {
	            FontName = font.FontName;
	            FontSize = font.FontSize;
	            Bold = font.IsBold;
	            Italic = font.IsItalic;
	            Script = (byte)font.Script;
	            Strikeout = font.IsStrikeout;
	            Underline = (byte)font.Underline;
	            if (font.Underline == XLUnderlineStyle.Single && Underline == 0)
	                Underline = 1;
	            Color = font.FontColor;
	        }

	        public override int GetHashCode()
	        {
	            // Hashing stays by reference; the parser compares styles only through Equals.
	            return base.GetHashCode();
	        }

	        /// <summary>
	        /// Accepts a TextStyle or an ExcelFont. Name, size, bold, italic, strike, script and
	        /// underline must match exactly, charset is not compared, and colors match on red,
	        /// green and blue alone, ignoring alpha, or when SellaRex2.ColorToIndex gives the same
	        /// result for both.
	        /// </summary>
	        public override bool Equals(object obj)
	        {
	            TextStyle other = obj as TextStyle;
	            if (other == null && obj is ExcelFont)
	                other = new TextStyle((ExcelFont)obj);
	            if (other == null)
	                return false;
	            if (other.FontName.Equals(FontName) && other.FontSize == FontSize && other.Bold == Bold &&
	                other.Italic == Italic && other.Strikeout == Strikeout && other.Script == Script &&
	                other.Underline == Underline)
	            {
	                if (other.Color.R == Color.R && other.Color.G == Color.G && other.Color.B == Color.B)
	                    return true;
	                if (SellaRex2.ColorToIndex(other.Color) == SellaRex2.ColorToIndex(Color))
	                    return true;
	            }
	            return false;
	        }

	        public TextStyle Clone()
	        {
	            return (TextStyle)MemberwiseClone();
	        }
	    }
	}
}
