/*
 * Turns CSS text into per-tag tables of typed settings and applies those settings to Style
 * objects. The constructor parses a built-in default sheet. Later calls to ParseSheet, and any
 * @import targets they reach through ParseSheetUrl, merge into the same instance table, so a later
 * rule overwrites earlier values key by key. ParseStyle splits a declaration block into name/value
 * pairs, and ParseAttribute converts each pair into a StyleAttribute entry using the static
 * keyword tables and unit helpers. GetStyleAttributes fetches one tag's table, which ModifyStyle
 * or GetNewStyle then apply. The static tables are built once and shared by every instance; only
 * the rule table and the import guard belong to an instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Framework.Html
{
    /// <summary>
    /// An instance holds one merged style sheet. The static members are conversion helpers that
    /// need no instance, such as ParseStyle for inline style text or ParseBrush for color
    /// attributes.
    /// </summary>
    internal class Css
    {
        #region ** fields

        /// <summary>
        /// Built-in rules that every instance parses before any author sheet, so author rules
        /// override these values one attribute at a time rather than replacing whole tags.
        /// </summary>
        static string _defaultSheet;
        
        /// <summary>
        /// The keyword tables use case-insensitive string keys, so "Center" and "center" match.
        /// Looking up an unknown word returns null, and callers use that null to skip the
        /// declaration instead of storing a bad value.
        /// </summary>
        static Hashtable _htAlignment;
        static Hashtable _htVAlignment;
        /// <summary>
        /// Values are point sizes. "larger" and "smaller" map to fixed sizes, not sizes relative to
        /// the parent font.
        /// </summary>
        static Hashtable _htFontSizes;
        static Hashtable _htFontStyles;
        static Hashtable _htFontWeights;
        /// <summary>
        /// Keyed by boxed ints 1 to 7, the range of the HTML size attribute. ParseFontSize clamps
        /// to that range before the lookup, so the lookup always finds an entry.
        /// </summary>
        static Hashtable _htDigitFontSizes;
        /// <summary>
        /// In the shown code only key membership is tested, to tell style words apart from colors
        /// in border shorthands; the numeric values are not read.
        /// </summary>
        static Hashtable _htBorderStyles;
        /// <summary>
        /// Values are kept as strings because ParseThickness substitutes them for the value text
        /// and later int.Parses them or hands them to the unit parser.
        /// </summary>
        static Hashtable _htBorderWidths;
        static Hashtable _htCursors;
        static Regex _rxComments;
        static Regex _rxImport;
        /// <summary>
        /// Created lazily by ParseBrush; after that, every "lighter" or "darker" request returns
        /// the same shared brush instance.
        /// </summary>
        static Brush _brLighter;
        static Brush _brDarker;
        /// <summary>
        /// One converter shared by all color parsing, handling both named colors and hex strings.
        /// </summary>
        static readonly ColorConverter _cc = new ColorConverter();

        /// <summary>
        /// Maps a lowercased selector string, exactly as written before '{', to a Hashtable of
        /// StyleAttribute keys and typed values. Compound selectors such as "div p" are stored as
        /// plain keys.
        /// </summary>
        Hashtable _htStyleAttributes;
        string _url;
        bool _connected;
        /// <summary>
        /// Holds the URLs whose import is still in progress, so a sheet that imports itself,
        /// directly or through a cycle, stops instead of recursing without end.
        /// </summary>
        Hashtable _htImports = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        #endregion

        #region ** static ctor

        /// <summary>
        /// Fills the shared tables once, before any instance or static helper can use them.
        /// </summary>
        static Css()
        {
            // default style sheet
            _defaultSheet = @"H1,H2,H3,H4,H5,H6 { font-weight:bold; }
              H1 		        { font-size:24pt; }
              H2                { font-size:18pt; }
              H3,BIG 		    { font-size:14pt; }
              H4 		        { font-size:12pt; }
              H5		        { font-size:10pt; }
              H6,SMALL		    { font-size:8pt; }
              PRE,XMP,LISTING   { white-space:pre;font-family:Courier New; }
              LISTING           { font-size:8pt; }
              CENTER            { text-align:center; }
              BLOCKQUOTE        { margin-left:30pt;margin-right:20pt; }
              OL,UL,DIR,MENU    { margin-left:30pt; }
              A                 { color:blue;text-decoration:underline;cursor:hand; }
              DT                { margin-left:0pt; }
              DD                { margin-left:30pt; }

              B,STRONG                      { font-weight:bold; }
              I,EM,ADDRESS,CITE,DFN,VAR     { font-style:italic; }
              U,INS                         { text-decoration:underline; }
              S,STRIKE,DEL                  { text-decoration:line-through; }
              CODE,TT,KBD,SAMP              { font-family:Courier New; }";
                
            // Comments are stripped first so that braces, colons or semicolons inside them cannot
            // split rules or declarations.
            _rxComments = new Regex(@"/\*[^*]*\*/", RegexOptions.Compiled);
            // Group 1 holds the import target, quoted with single or double quotes or wrapped in
            // url(...); the match ends after the optional closing ';'.
            _rxImport = new Regex("@import\\s*(?:url\\(\\s*)?[\"']?([^\"'();]*[^\"'()\\s;])[\"']?\\s*\\)?\\s*;?", RegexOptions.Compiled);

            _htAlignment = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // "middle" and "center" both give Center, and "justify" maps to Spread.
            _htAlignment["left"] = Alignment.Near;
            _htAlignment["center"] = Alignment.Center;
            _htAlignment["middle"] = Alignment.Center;
            _htAlignment["right"] = Alignment.Far;
            _htAlignment["justify"] = Alignment.Spread;

            _htVAlignment = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _htVAlignment["middle"] = Alignment.Center;
            _htVAlignment["top"] = Alignment.Near;
            _htVAlignment["bottom"] = Alignment.Far;
            // text-top and text-bottom are treated the same as top and bottom.
            _htVAlignment["text-top"] = Alignment.Near;
            _htVAlignment["text-bottom"] = Alignment.Far;

            _htFontSizes = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _htFontSizes["xx-small"] = 8f;
            _htFontSizes["x-small"] = 10f;
            _htFontSizes["small"] = 12f;
            _htFontSizes["medium"] = 14f;
            _htFontSizes["large"] = 18f;
            _htFontSizes["x-large"] = 24f;
            _htFontSizes["xx-large"] = 36f;
            _htFontSizes["larger"] = 24f;
            _htFontSizes["smaller"] = 10f;
            
            _htFontStyles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // The value says whether italic is on; ParseFont stores it directly as FontItalic.
            _htFontStyles["normal"] = false;
            _htFontStyles["oblique"] = true;
            _htFontStyles["italic"] = true;
          
            _htFontWeights = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // "lighter" counts as not bold. Numeric weights do not use this table; ParseFont and
            // ParseFontBold handle them.
            _htFontWeights["normal"] = false;
            _htFontWeights["bold"] = true;
            _htFontWeights["bolder"] = true;
            _htFontWeights["lighter"] = false;

            _htDigitFontSizes = new Hashtable();
            // For example, size 3 gives 12pt and size 7 gives 36pt.
            _htDigitFontSizes[1] = 8f;
            _htDigitFontSizes[2] = 10f;
            _htDigitFontSizes[3] = 12f;
            _htDigitFontSizes[4] = 14f;
            _htDigitFontSizes[5] = 18f;
            _htDigitFontSizes[6] = 24f;
            _htDigitFontSizes[7] = 36f;

            _htBorderStyles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _htBorderStyles["dashed"] = 0;
            _htBorderStyles["dotted"] = 1;
            _htBorderStyles["double"] = 2;
            _htBorderStyles["groove"] = 3;
            _htBorderStyles["hidden"] = 4;
            _htBorderStyles["inset"] = 5;
            _htBorderStyles["none"] = 6;
            _htBorderStyles["outset"] = 7;
            _htBorderStyles["ridge"] = 8;
            _htBorderStyles["solid"] = 9;
            _htBorderStyles["inherit"] = 10;

            _htBorderWidths = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // CSS width keywords as pixel counts; for example, "thick" becomes a border of 6 on
            // every side.
            _htBorderWidths["thin"] = "2";
            _htBorderWidths["medium"] = "4";
            _htBorderWidths["thick"] = "6";
            _htBorderWidths["inherit"] = "1";

            _htCursors = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // Several CSS names share one system cursor; for example, "pointer" and "hand" both
            // give Cursors.Hand.
            _htCursors["all-scroll"] = Cursors.NoMove2D;
            _htCursors["col-resize"] = Cursors.VSplit;
            _htCursors["crosshair"] = Cursors.Cross;
            _htCursors["default"] = Cursors.Default;
            _htCursors["e-resize"] = Cursors.SizeWE;
            _htCursors["hand"] = Cursors.Hand;
            _htCursors["help"] = Cursors.Help;
            _htCursors["move"] = Cursors.SizeAll;
            _htCursors["n-resize"] = Cursors.SizeNS;
            _htCursors["ne-resize"] = Cursors.SizeNESW;
            _htCursors["no-drop"] = Cursors.No;
            _htCursors["not-allowed"] = Cursors.No;
            _htCursors["nw-resize"] = Cursors.SizeNWSE;
            _htCursors["pointer"] = Cursors.Hand;
            _htCursors["progress"] = Cursors.WaitCursor;
            _htCursors["row-resize"] = Cursors.HSplit;
            _htCursors["s-resize"] = Cursors.SizeNS;
            _htCursors["se-resize"] = Cursors.SizeNWSE;
            _htCursors["sw-resize"] = Cursors.SizeNESW;
            _htCursors["text"] = Cursors.IBeam;
            _htCursors["vertical-text"] = Cursors.IBeam;
            _htCursors["w-resize"] = Cursors.SizeWE;
            _htCursors["wait"] = Cursors.WaitCursor;
        }
        #endregion

        #region ** ctor

        public Css(string url, bool connected)
        {
            // The table must exist before the ParseSheet call below writes the default rules into
            // it.
            _htStyleAttributes = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _url = url;
            _connected = connected;

            // preload style sheet with defaults
            ParseSheet(_defaultSheet);
        }
        #endregion

        #region ** methods

        /// <summary>
        /// The lookup ignores case, and the result is null when no rule named this tag. The
        /// returned table is the stored one itself, so changing it changes the sheet.
        /// </summary>
        public Hashtable GetStyleAttributes(string tagName)
        {
            return _htStyleAttributes[tagName] as Hashtable;
        }

        // create a new style 
        public static Style CreateNewStyle()
        {
            Style s = new Style();
            // New styles start with clipping off.
            s.Clip = false;
            return s;
        }

        // create a new style, apply modifications
        public static Style GetNewStyle(Style s, Element e, Hashtable atts)
        {
            // The parent style is cloned rather than changed, so styles shared by sibling elements
            // keep their values; with no parent, the result starts from a fresh style.
            Style rv = (s != null) ? s.Clone() : CreateNewStyle();
            ModifyStyle(rv, e, atts);
            return rv;
        }

        // modify a given style 
        public static void ModifyStyle(Style s, Element e, Hashtable atts)
        {
            // A null table leaves the style untouched.
            if (atts != null)
            {
                // The font is only assigned back when at least one font key was seen, so a style
                // without font settings keeps its font reference as it was.
                bool changedFont = false;

                // get font (or create one)
                Font font = s.Font;
                // Font changes build on the style's own font, or on the element's font when the
                // style has none.
                if (font == null)
                    font = Style.GetFont(e);

                // apply attributes to style
                foreach (StyleAttribute att in atts.Keys)
                {
                    // Each key is cast to StyleAttribute, so the table may hold only
                    // StyleAttribute keys. Null values are skipped, and keys without a case here
                    // (BackImage, ListStyle*) are ignored.
                    object val = atts[att];
                    if (val != null)
                    {
                        switch (att)
                        {
                            // fonts
                            case StyleAttribute.FontName:
                                changedFont = true;
                                // Each font case replaces only its own part (name, size or one
                                // style bit) and keeps the rest of the current font. The final
                                // font is therefore the same whatever order the Hashtable yields
                                // keys in.
                                font = new Font((string)val, font.Size, font.Style);
                                break;
                            case StyleAttribute.FontSize:
                                changedFont = true;
                                font = new Font(font.Name, (float)val, font.Style);
                                break;
                            case StyleAttribute.FontBold:
                                changedFont = true;
                                // ChangeFontStyle returns the same Font object when the bit is
                                // already in the requested state, so repeated bold settings do not
                                // allocate new fonts.
                                font = ChangeFontStyle(font, FontStyle.Bold, (bool)val) as Font;
                                break;
                            case StyleAttribute.FontItalic:
                                changedFont = true;
                                font = ChangeFontStyle(font, FontStyle.Italic, (bool)val) as Font;
                                break;
                            case StyleAttribute.FontUnderline:
                                changedFont = true;
                                font = ChangeFontStyle(font, FontStyle.Underline, (bool)val) as Font;
                                break;
                            case StyleAttribute.FontStrikeout:
                                changedFont = true;
                                font = ChangeFontStyle(font, FontStyle.Strikeout, (bool)val) as Font;
                                break;

                            // colors
                            case StyleAttribute.BackBrush:
                                s.BackBrush = (Brush)val;
                                break;
                            case StyleAttribute.ForeBrush:
                                s.ForeBrush = (Brush)val;
                                break;

                            // general
                            case StyleAttribute.HorizontalAlignment:
                                s.HorizontalAlignment = (Alignment)val;
                                break;
                            case StyleAttribute.VerticalAlignment:
                                s.VerticalAlignment = (Alignment)val;
                                break;
                            case StyleAttribute.WordWrap:
                                s.WordWrap = (bool)val;
                                break;
                            case StyleAttribute.Indent:
                                // Indent, Width and Height come from ParseUnitPixels, so they can
                                // be -1 when the CSS value was a percentage or could not be
                                // parsed.
                                s.Indent = (int)val;
                                break;
                            case StyleAttribute.Width:
                                s.Width = (int)val;
                                break;
                            case StyleAttribute.Height:
                                s.Height = (int)val;
                                break;

                            // box model
                            case StyleAttribute.BorderBrush:
                                s.BorderBrush = (Brush)val;
                                break;
                            case StyleAttribute.Border:
                                s.Border = (Thickness)val;
                                break;
                            case StyleAttribute.Margin:
                                s.Margins = (Thickness)val;
                                break;
                            case StyleAttribute.Padding:
                                s.Padding = (Thickness)val;
                                break;

                            // other
                            case StyleAttribute.Cursor:
                                s.Cursor = (Cursor)val;
                                break;
                            case StyleAttribute.LineHeight:
                                // Line height only becomes vertical spacing between children; the
                                // horizontal spacing is set to 0.
                                s.ChildSpacing = new Size(0, (int)val);
                                break;
                            case StyleAttribute.PageBreakBefore:
                                // Page break flags can only be set here, never cleared, because
                                // ParseAttribute stores them only as true.
                                if ((bool)val)
                                    s.Flags |= StyleFlags.PageBreakBefore;
                                break;
                            case StyleAttribute.PageBreakAfter:
                                if ((bool)val)
                                    s.Flags |= StyleFlags.PageBreakAfter;
                                break;
                            case StyleAttribute.RightToLeft:
                                // Holds the RightToLeft value chosen by ParseAttribute, which can
                                // be Inherit for any direction other than rtl or ltr.
                                s.RightToLeft = (RightToLeft)val;
                                break;
                        }
                    }
                }

                // update font only if modified
                if (changedFont)
                    s.Font = font;
            }
        }

        // parse style sheet into tag names/attribute dictionaries
        public void ParseSheet(string styleSheet)
        {
            // done?
            if (styleSheet == null || styleSheet.Length == 0)
                return;

            // remove comments  
            styleSheet = _rxComments.Replace(styleSheet, string.Empty);

            // process imports
            if (styleSheet.IndexOf("@import") > -1)
            {
                // Imports are loaded before this sheet's own rules, so the rules written here
                // override imported values. For example, @import url("a.css"); yields a.css in
                // group 1.
                foreach (Match m in _rxImport.Matches(styleSheet))
                {
                    string url = m.Groups[1].Value;
                    ParseSheetUrl(url);
                }
                // The import statements are then removed so they are not read as part of the next
                // selector.
                styleSheet = _rxImport.Replace(styleSheet, string.Empty);
            }

            // parse the style sheet (exiting when there's nothing left)
            int start = 0;
            Hashtable htCurrent;
            // Each pass reads one "selectors { declarations }" block and moves start past its
            // closing brace.
            while (start < styleSheet.Length)
            {
                // find styles
                int open = styleSheet.IndexOf('{', start);
                // Text with no further '{' (trailing whitespace or stray text) ends parsing.
                if (open < 0)
                    return;

                // get element names
                string[] tags = styleSheet.Substring(start, open - start).Split(',');
                // A selector list such as "H1, H2" becomes {"h1","h2"}, and each name gets the
                // same declarations.
                for (int i = 0; i < tags.Length; i++)
                    tags[i] = tags[i].Trim().ToLower();

                // get style definition
                start = open + 1;
                int close = styleSheet.IndexOf('}', start);
                // A block without a closing brace is dropped, together with everything after it.
                if (close < 0)
                    return;

                // parse style definition to dictionary
                string st = styleSheet.Substring(start, close - start);
                // The block is parsed once and then shared by every selector in the list.
                Hashtable ht = ParseStyle(st);

                // assign definition to each named tag
                foreach (string tag in tags)
                {
                    // find class styles
                    htCurrent = _htStyleAttributes[tag] as Hashtable;
                    // A new tag gets a clone, not ht itself. Otherwise every selector in the list
                    // would share one table, and a later merge into one tag would change the
                    // others too.
                    if (htCurrent == null)
                    {
                        // not present, add
                        _htStyleAttributes[tag] = ht.Clone();
                    }
                    else
                    {
                        // present, merge
                        foreach (object key in ht.Keys)
                        {
                            // Merging overwrites single keys, so "A { color:red }" after the
                            // default A rule changes the color but keeps the underline and cursor.
                            htCurrent[key] = ht[key];
                        }
                    }
                }

                // The next selector text starts right after '}'.
                start = close + 1;
            }
        }

        // parse a style sheet URL
        public void ParseSheetUrl(string url)
        {
            // a sheet already being imported is not imported again
            if (_htImports.Contains(url))
                return;
            // The URL is marked before fetching so that a nested @import of the same URL during
            // ParseSheet returns at once.
            _htImports[url] = true;
            // A sheet that fails to load or parse adds nothing to the table, and the exception
            // does not reach the caller.
            try
            {
                // The text is fetched through HtmlLoader using this sheet's base URL and connected
                // flag, then merged like inline CSS.
                string css = HtmlLoader.GetText(_url, url, _connected);
                ParseSheet(css);
            }
            catch (Exception)
            {
                // nop
            }
            finally
            {
                // The mark is removed in finally even after a failure, so the same URL can be
                // imported again later by a separate @import once this one is done.
                _htImports.Remove(url);
            }
        }

        // parse a raw style definition into a dictionary
        // note: used by Style.Clone, too
        public static Hashtable ParseStyle(string styleDefinition)
        {
            // Returns a fresh table for each call. Unknown properties add no entry, so an empty or
            // unrecognised definition gives an empty table.
            var h = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

            int start = 0;
            // For example, "color:red; font-size:12pt" gives two pairs, which become ForeBrush and
            // FontSize=12.
            while (start < styleDefinition.Length)
            {
                // get name
                int ePos = styleDefinition.IndexOf(':', start);
                // Text after the last declaration that has no ':' is ignored.
                if (ePos < 0)
                    break;

                // get value
                int iPos = styleDefinition.IndexOf(';', ePos);
                // The last declaration may omit its ';'; its value then runs to the end of the
                // string.
                if (iPos < 0)
                    iPos = styleDefinition.Length;

                // get name from style string
                string name = styleDefinition.Substring(start, ePos - start).Trim().ToLower();
                // The name is lowercased for the switch in ParseAttribute; the value keeps its
                // case for font and color names.
                string value = styleDefinition.Substring(ePos + 1, iPos - ePos - 1).Trim();

                // drop quote delimiters                               
                if (value.Length > 1)
                {
                    if (value[0] == '"' || value[0] == '\'')
                    {
                        // Only matching outer quotes are removed, so "'Arial'" becomes Arial but
                        // "'Arial" stays as written.
                        if (value[0] == value[value.Length - 1])
                            value = value.Substring(1, value.Length - 2).Trim();
                    }
                }

                // move next
                start = iPos + 1;
                ePos = start;

                // parse name/value
                ParseAttribute(h, name, value);
            }
            // Later declarations in the same block overwrite earlier ones with the same
            // StyleAttribute key.
            return h;
        }

        // parse a style attribute, add to dictionary
        private static void ParseAttribute(Hashtable ht, string name, string value)
        {
            object val;
            // Unrecognised property names fall through the switch and add nothing.
            switch (name)
            {
                // font attributes:
                case "font":
                    // The font shorthand can set italic, bold, size and name in one declaration.
                    ParseFont(ht, value);
                    break;
                case "font-family":
                    ht[StyleAttribute.FontName] = ParseFontName(value);
                    break;
                case "font-size":
                    // Sizes that did not parse (-1, as for percentages) are not stored, so an
                    // inherited size stays in effect.
                    float size = ParseFontSize(value);
                    if (size > 0)
                        ht[StyleAttribute.FontSize] = size;
                    break;
                case "font-style":
                    ht[StyleAttribute.FontItalic] = ParseFontItalic(value);
                    break;
                case "font-weight":
                    ht[StyleAttribute.FontBold] = ParseFontBold(value);
                    break;
                // Both flags are always written, so "underline" also clears strikeout, and "none"
                // clears both.
                case "text-decoration":
                    ht[StyleAttribute.FontUnderline] = ParseFontUnderline(value);
                    ht[StyleAttribute.FontStrikeout] = ParseFontStrikeout(value);
                    break;

                // colors
                case "color":
                    // An unparseable color stores nothing instead of a null entry.
                    val = ParseBrush(value);
                    if (val != null)
                        ht[StyleAttribute.ForeBrush] = val;
                    break;
                // The background shorthand is only read as a single color; any other text fails
                // ParseBrush and is skipped.
                case "background":
                case "background-color":
                    val = ParseBrush(value);
                    if (val != null)
                        ht[StyleAttribute.BackBrush] = val;
                    break;

                // general
                case "text-align":
                    val = ParseAlignment(value);
                    if (val != null)
                        ht[StyleAttribute.HorizontalAlignment] = val;
                    break;
                case "vertical-align":
                    val = ParseVerticalAlignment(value);
                    if (val != null)
                        ht[StyleAttribute.VerticalAlignment] = val;
                    break;
                case "white-space":
                    ht[StyleAttribute.WordWrap] = ParseWordWrap(value);
                    break;

                // box model attributes
                case "margin":
                case "margin-left":
                case "margin-right":
                case "margin-top":
                case "margin-bottom":
                    // Side-specific properties start from the margin already collected in this
                    // block, so "margin:10px; margin-left:0" keeps 10 on the top, right and bottom
                    // and 0 on the left.
                    val = ht[StyleAttribute.Margin];
                    if (val == null)
                        val = Thickness.Empty;
                    ht[StyleAttribute.Margin] = ParseThickness(name, value, val);
                    break;
                case "padding":
                case "padding-left":
                case "padding-right":
                case "padding-top":
                case "padding-bottom":
                    val = ht[StyleAttribute.Padding];
                    if (val == null)
                        val = new Thickness(0);
                    ht[StyleAttribute.Padding] = ParseThickness(name, value, val);
                    break;
                case "border":
                case "border-left":
                case "border-right":
                case "border-top":
                case "border-bottom":
                    // A border shorthand sets both the width and, if a color word is present, the
                    // border brush; for example, "1px solid red" gives width 1 and a red brush.
                    val = ht[StyleAttribute.Border];
                    if (val == null)
                        val = new Thickness(0);
                    ht[StyleAttribute.Border] = ParseThickness(name, value, val);
                    val = ParseBorderBrush(value);
                    if (val != null)
                        ht[StyleAttribute.BorderBrush] = val;
                    break;
                case "border-width":
                case "border-left-width":
                case "border-right-width":
                case "border-top-width":
                case "border-bottom-width":
                    // No default is supplied here; ParseThickness falls back to default(Thickness)
                    // when the block has no border yet.
                    val = ht[StyleAttribute.Border];
                    ht[StyleAttribute.Border] = ParseThickness(name, value, val);
                    break;
                case "border-color":
                case "border-left-color":
                case "border-right-color":
                case "border-top-color":
                case "border-bottom-color":
                    val = ParseBorderBrush(value);
                    if (val != null)
                        ht[StyleAttribute.BorderBrush] = val;
                    break;

                // miscellaneous attributes
                case "text-indent":
                    // Stores -1 when the value is a percentage or cannot be parsed.
                    ht[StyleAttribute.Indent] = ParseUnitPixels(value);
                    break;
                case "width":
                    // The exact lowercase "auto" is skipped so the layout keeps its own size.
                    if (value != "auto")
                        ht[StyleAttribute.Width] = ParseUnitPixels(value);
                    break;
                case "height":
                    if (value != "auto")
                        ht[StyleAttribute.Height] = ParseUnitPixels(value);
                    break;
                case "cursor":
                    val = ParseCursor(value);
                    if (val != null)
                        ht[StyleAttribute.Cursor] = val;
                    break;
                case "line-height":
                    if (value != "auto")
                        ht[StyleAttribute.LineHeight] = ParseUnitPixels(value);
                    break;
                case "page-break-before":
                    // Only "always" sets a break; other values leave the key absent.
                    if (value == "always")
                        ht[StyleAttribute.PageBreakBefore] = true;
                    break;
                case "page-break-after":
                    if (value == "always")
                        ht[StyleAttribute.PageBreakAfter] = true;
                    break;

                case "direction":
                    // The comparison ignores case; any value other than rtl or ltr maps to
                    // Inherit.
                    ht[StyleAttribute.RightToLeft] =  value.ToLower() == "rtl" ? RightToLeft.Yes : (value.ToLower() == "ltr" ? RightToLeft.No : RightToLeft.Inherit);
                    break;
            }
        }

        // parse font
        private static void ParseFont(Hashtable ht, string value)
        {
            // found1 and found2 make only the first style word and the first weight word count, so
            // in "normal normal" the first word sets italic off and the second sets bold off.
            bool found1 = false;
            bool found2 = false;

            // split font in affixes
            string[] affixes = value.Split(' ', '\t', '\r', '\n');
            foreach (string affix in affixes)
            {
                // Consecutive separators produce empty items, which are skipped.
                if (affix.Length < 1)
                    continue;

                // skip small caps, not supported
                if (string.Compare(affix, "small-caps", true) == 0)
                    continue;

                // parse font style
                var fs = _htFontStyles[affix];
                // A word is first tested as a style word; words already used up or not listed
                // there fall through to the weight test.
                if (fs != null && !found1)
                {
                    ht[StyleAttribute.FontItalic] = (bool)fs;
                    found1 = true;
                }
                else
                {
                    // parse font weight
                    fs = _htFontWeights[affix];
                    // Words that are neither style nor weight, and do not start with a digit, are
                    // passed over until the size is reached.
                    if (fs != null && !found2)
                    {
                        ht[StyleAttribute.FontBold] = (bool)fs;
                        found2 = true;
                    }
                    else
                    {
                        // parse font size
                        if (char.IsDigit(affix[0]))
                        {
                            // Try to parse font weight here in case if it always comes after font size
                            double fontWeight;
                            // A bare integer such as 700 is read as a numeric weight, where 700 or
                            // more means bold. A word with a unit such as "12pt" fails this parse
                            // and is taken as the size.
                            if (double.TryParse(affix, NumberStyles.Integer, CultureInfo.InvariantCulture, out fontWeight))
                            {
                                ht[StyleAttribute.FontBold] = fontWeight >= 700.0;
                                found2 = true;
                            }
                            else
                            {
                                // ParseFontSize also removes a "/line-height" suffix, so
                                // "12pt/14pt" gives 12.
                                float size = ParseFontSize(affix);
                                if (size > 0)
                                    ht[StyleAttribute.FontSize] = size;

                                // we're done: everything following the font size is the font name
                                int pos = value.IndexOf(affix);
                                // Everything after the size word is the family list. For example,
                                // "bold 12pt Times, serif" gives bold, size 12 and the name Times.
                                value = value.Substring(pos + affix.Length);
                                ht[StyleAttribute.FontName] = ParseFontName(value.Trim());
                                // Parsing stops once the name is taken, because the name itself
                                // may contain spaces.
                                break;
                            }
                        }
                    }
                }
            }
        }

        // parse border-color, border-left-color, border-right-color, border-top-color, border-bottom-color
        private static Brush ParseBorderBrush(string value)
        {
            // handle border statements
            if (value.IndexOf(' ') > -1)
            {
                // Border shorthand: style words, width keywords and numbers are passed over, and
                // the first other word is the color.
                string[] items = value.Split(' ');
                foreach (string item in items)
                {
                    // is it a border style attribute?
                    if (_htBorderStyles.Contains(item))
                    {
                        // Only the exact lowercase "none" gives a transparent brush; other style
                        // words are simply passed over.
                        if (item == "none")
                            return Brushes.Transparent;
                    }
                    else if (_htBorderWidths.Contains(item))
                    {
                        // is it a border size attribute?
                    }
                    else if (item.Length > 0 && char.IsDigit(item, 0))
                    {
                        // is it a number?
                    }
                    else
                    {
                        // everything else is a color
                        return ParseBrush(item);
                    }
                }
                // A shorthand with only a style and a width, such as "1px solid", gives no color,
                // and the caller keeps any earlier border brush.
                return null;
            }

            // standard color handling
            return ParseBrush(value);
        }

        // parse identical values like margin and border settings
        internal static Thickness ParseThickness(string name, string value, object defVal)
        {
            // get result
            Thickness rv = defVal != null ? (Thickness)defVal : default(Thickness);

            // border width plus some munging

            if (name.IndexOf("border") > -1)
            {
                // A border shorthand is reduced to its width word: the first item that starts with
                // a digit or is a width keyword. For example, "thin solid red" becomes "2".
                if (value.IndexOf(' ') > -1)
                {
                    // handle border statements
                    string[] items = value.Split(' ');
                    foreach (string item in items)
                    {
                        // examining border here
                        if (item.Length > 0 && char.IsDigit(item, 0))
                        {
                            // The numeric item, unit included, becomes the whole value; for
                            // example, "3px solid" becomes "3px".
                            value = item;
                            break;
                        }
                        if (_htBorderWidths.Contains(item))
                        {
                            value = (string)_htBorderWidths[item];
                            break;
                        }
                    }
                }
                // A value that does not start with a digit here is either a width keyword or has
                // no width at all.
                if (value.Length == 0 || !char.IsDigit(value, 0))
                {
                    if (_htBorderWidths.Contains(value))
                    {
                        // A keyword width gives a uniform thickness on every side, even for a side
                        // property such as border-left.
                        int bw = int.Parse((string)_htBorderWidths[value]);
                        return new Thickness(bw);
                    }
                    // With no usable width, such as "solid red", the thickness collected so far is
                    // returned unchanged.
                    return rv;
                }
            }

            // handle 1-to-4 item sizing shortcuts
            if (value.IndexOf(' ') > -1)
            {
                // CSS 1 to 4 value shorthand. Split(' ') returns at least two items here, and more
                // than four leaves rv unchanged.
                string[] items = value.Split(' ');
                switch (items.Length)
                {
                    case 1:
                        rv = new Thickness(ParseUnitPixels(items[0], 0));
                        break;
                    // "10px 20px" gives Top=Bottom=10 and Left=Right=20. An item that fails to
                    // parse falls back to the value named as its default, here Top.
                    case 2:
                        rv.Top = rv.Bottom = ParseUnitPixels(items[0], 0);
                        rv.Right = rv.Left = ParseUnitPixels(items[1], rv.Top);
                        break;
                    // An empty item from a double space parses to its default, so "10px  20px"
                    // gives Right=10 (copied from Top) and Left=20.
                    case 3:
                        rv.Top = rv.Bottom = ParseUnitPixels(items[0], 0);
                        rv.Right = ParseUnitPixels(items[1], rv.Top);
                        rv.Left = ParseUnitPixels(items[2], rv.Right);
                        break;
                    // The order is top, right, bottom, left; an unparseable bottom copies top, and
                    // an unparseable left copies right.
                    case 4:
                        rv.Top = ParseUnitPixels(items[0], 0);
                        rv.Right = ParseUnitPixels(items[1], rv.Top);
                        rv.Bottom = ParseUnitPixels(items[2], rv.Top);
                        rv.Left = ParseUnitPixels(items[3], rv.Right);
                        break;
                }
                return rv;
            }
            else
            {
                // get unit and parse
                int val = ParseUnitPixels(value);

                // add value to appropiate thickness component
                if (name.IndexOf("left") > -1)
                {
                    // The side comes from the property name. "left" is tested first, so
                    // "margin-left" sets only Left and keeps the other sides from defVal.
                    rv.Left = val;
                }
                else if (name.IndexOf("top") > -1)
                {
                    rv.Top = val;
                }
                else if (name.IndexOf("right") > -1)
                {
                    rv.Right = val;
                }
                else if (name.IndexOf("bottom") > -1)
                {
                    rv.Bottom = val;
                }
                else
                {
                    // A plain name such as "margin" or "padding" with one value sets all four
                    // sides; for example, "5px" gives 5 on every side.
                    rv = new Thickness(val);
                }
                return (rv);
            }
        }

        // parse alignment
        internal static object ParseAlignment(string value)
        {
            // The lookup ignores case and returns a boxed Alignment, or null for unknown words
            // such as "inherit".
            return _htAlignment[value];
        }

        // parse vertical alignment
        internal static object ParseVerticalAlignment(string value)
        {
            return _htVAlignment[value];
        }

        // parse a font-family list, pick the first font
        internal static string ParseFontName(string value)
        {
            // look for ','
            var pos = value.IndexOf(',');
            // Only the first family is used; for example, "\"My Font\", serif" becomes My Font
            // after the quotes are removed.
            if (pos > -1) // there is more fonts
            {
                // take first one
                value = value.Substring(0, pos);
            }

            // look for quote delimiters                               
            pos = value.IndexOfAny(new char[] { '"', '\'' });
            if (pos > -1)
            {
                // no quotes for font names
                value = value.Replace("\"", string.Empty).Replace("'", string.Empty);
            }

            // this should be it
            return value.Trim();
        }

        // special version of ParseFontSize called with baseElement (HtmlElement or TableCell)
        internal static float ParseFontSize(string value, Style baseStyle, Element baseElement)
        {
            // is this a defined size?
            var size = _htFontSizes[value];
            // Keyword sizes such as "large" are checked before any number parsing.
            if (size != null)
            {
                return (float)size;
            }

            // nada
            if (value == null || value.Length == 0)
                return -1f;

            // extract number value
            int d = 0;
            // Leading digits are collected, after an optional sign; parsing stops at the first
            // other character, so "+2px" gives 2.
            for (int i = 0; i < value.Length; i++)
            {
                // get char
                char c = value[i];
                if (char.IsDigit(c))
                {
                    // This accumulates the decimal value: "12" gives 1, then 1*10+2 = 12.
                    d *= 10;
                    d += c - '0';
                    continue;
                }

                // allow + and - only at the beginning
                if (i == 0 && (c == '+' || c == '-'))
                    continue;

                // done
                break;
            }

            // set sign
            if (value[0] == '-')
                d = -d;

            // +1..+7, -1..-7
            if (value[0] == '+' || value[0] == '-')
            {
                // retrieve current font
                Font font = null;
                // A relative size starts from the base style's font when it has one, and otherwise
                // from the element's font.
                if (baseStyle != null)
                    font = baseStyle.Font;
                if (font == null)
                    font = Style.GetFont(baseElement);

                // increment by 2, as in other browsers
                var newSize = font.Size + (d * 2);

                // keep within 4..48
                newSize = Math.Max(4, Math.Min(48, newSize));

                // done
                return newSize;
            }

            // 1..7 --> font size
            if (d < 1) d = 1;
            // Absolute sizes are clamped to 1..7 so the table lookup always hits; for example, "0"
            // gives size 1 (8pt) and "9" gives size 7 (36pt).
            if (d > 7) d = 7;

            // done
            return (float)_htDigitFontSizes[d];
        }

        // parse font size
        private static float ParseFontSize(string value)
        {
            // is this a defined size?
            var size = _htFontSizes[value];
            // Keyword sizes come first; anything else is read as a length in points.
            if (size != null)
            {
                return (float)size;
            }

            // font-size / line-height 
            var pos = value.IndexOf('/');
            // The font shorthand may carry "size/line-height"; only the part before '/' is used.
            if (pos > -1) // trim font-size
            {
                value = value.Substring(0, pos);
            }

            // parse pts (but also the rest?)
            return ParseUnitPoints(value);
        }

        // parse font bold
        private static bool ParseFontBold(string value)
        {
            // SameString ignores case, so "BOLD" counts.
            if (SameString(value, "bold") || SameString(value, "bolder"))
                return true;
            // Numeric weights compare only their first digit, so "700" and "800" are bold and
            // "600" is not.
            if (value.Length > 0 && char.IsDigit(value, 0))
                return value[0] >= '7';
            return false;
        }

        private static bool ParseFontItalic(string value)
        {
            return SameString(value, "italic") || SameString(value, "oblique");
        }
        private static bool ParseFontUnderline(string value)
        {
            return SameString(value, "underline");
        }
        private static bool ParseFontStrikeout(string value)
        {
            return SameString(value, "line-through");
        }
        private static bool ParseWordWrap(string value)
        {
            // Word wrap is on unless the value is pre or nowrap; the default sheet uses this for
            // PRE, XMP and LISTING.
            return !SameString(value, "pre") && !SameString(value, "nowrap");
        }

        // parse margins from body attributes
        internal static Thickness ParseBodyMargins(System.Collections.Hashtable atts, Thickness defVal)
        {
            // read attributes
            var s = (string)atts["leftmargin"];
            // Reads the HTML body margin attributes; only the ones present override the matching
            // side of defVal, and unparseable values give -1.
            if (s != null)
            {
                defVal.Left = ParseUnitPixels(s);
            }
            s = (string)atts["topmargin"];
            if (s != null)
            {
                defVal.Top = ParseUnitPixels(s);
            }
            s = (string)atts["rightmargin"];
            if (s != null)
            {
                defVal.Right = ParseUnitPixels(s);
            }
            s = (string)atts["bottommargin"];
            if (s != null)
            {
                defVal.Bottom = ParseUnitPixels(s);
            }
            return defVal;
        }

        // parse a brush
        internal static Brush ParseBrush(string value)
        {
            // "none", null and empty strings give no brush, so callers leave the color unset.
            if (value != null && value.Length > 0 && value != "none")
            {
                // handle grey/gray
                if (SameString(value, "grey"))
                {
                    // Handled here as the "grey" spelling of the gray color.
                    return Brushes.Gray;
                }
                if (SameString(value, "darker"))
                {
                    if (_brDarker == null)
                    {
                        // Alpha 80 of 255 gives a translucent black overlay that darkens whatever
                        // is beneath it.
                        _brDarker = new SolidBrush(Color.FromArgb(80, Color.Black));
                    }
                    return _brDarker;
                }
                if (SameString(value, "lighter"))
                {
                    if (_brLighter == null)
                    {
                        _brLighter = new SolidBrush(Color.FromArgb(80, Color.White));
                    }
                    return _brLighter;
                }
                // and try to convert 'rgb(25, 25, 25)' to a color
                if (value.StartsWith("rgb(", StringComparison.InvariantCultureIgnoreCase) && value.EndsWith(")"))
                {
                    // "rgb(25, 25, 25)" becomes "25, 25, 25", which is handed to the converter as
                    // a comma-separated list of components.
                    value = value.Substring(4, value.Length - 5); //trim
                    try
                    {
                        // If the rgb text cannot be converted, the code falls through and tries
                        // the trimmed text once more below.
                        Color c = (Color)_cc.ConvertFromInvariantString(value);
                        return new SolidBrush(c);
                    }
                    catch
                    {
                    }
                }

                // #rgb is handled as #rrggbb
                if (value.Length == 4 && value[0] == '#') //#rgb
                {
                    // Each digit is doubled, so "#f80" becomes "#ff8800" before conversion.
                    value = string.Format("#{0}{0}{1}{1}{2}{2}", value[1], value[2], value[3]);
                }

                // Named colors and #rrggbb strings go through the converter; text it rejects gives
                // null instead of an exception.
                try
                {
                    Color c = (Color)_cc.ConvertFromInvariantString(value);
                    return new SolidBrush(c);
                }
                catch
                {
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null for cursor names not in the table, and callers then leave the cursor unset.
        /// </summary>
        public static Cursor ParseCursor(string value)
        {
            return _htCursors[value] as Cursor;
        }

        // unit parsing
        public static int ParseUnitPixels(string value)
        {
            // -1 means unset or unparseable; callers such as ParseAttribute store it as it is.
            return ParseUnitPixels(value, -1);
        }
        public static int ParseUnitPixels(string value, int defVal)
        {
            // The exact lowercase "auto", null and empty values return defVal without parsing.
            if (value != null && value.Length > 0 && value != "auto")
            {
                // Only the first space-separated token is parsed, so "10px 20px" reads as 10px. A
                // value that starts with a space keeps its full text.
                var i = value.IndexOf(' ');
                if (i > 0)
                {
                    value = value.Substring(0, i);
                }
    
                try
                {
                    // Any exception from Unit.Parse or the conversion is caught, and defVal is
                    // returned.
                    Unit unit = Unit.Parse(value, CultureInfo.InvariantCulture);
                    return UnitToPixels(unit);
                }
                catch
                {
                }
            }
            return defVal;
        }
        public static float ParseUnitPoints(string value)
        {
            if (value != null && value.Length > 0)
            {
                try
                {
                    // As in ParseUnitPixels, only the first token is used; unlike it, "auto" is
                    // not special-cased and simply fails to parse.
                    var i = value.IndexOf(' ');
                    if (i > 0)
                    {
                        value = value.Substring(0, i);
                    }
                    
                    Unit unit = Unit.Parse(value, CultureInfo.InvariantCulture);
                    return UnitToPoints(unit);
                }
                catch { }
            }
            // -1 marks a size that did not parse, and callers test for size > 0 before storing.
            return -1f;
        }
        private static float UnitToPoints(Unit unit)
        {
            // Converts at 72 points per inch; for example, 1cm is 72/2.54 ≈ 28.35pt and 12px is
            // 9pt.
            switch (unit.Type)
            {
                case UnitType.Point:
                    return (float)unit.Value;
                case UnitType.Inch:
                    return (float)(unit.Value * 72);
                case UnitType.Cm:
                    return (float)(unit.Value * 72 / 2.54f);
                case UnitType.Mm:
                    return (float)(unit.Value * 72 / 25.4f);
                case UnitType.Pica:
                    return (float)(unit.Value * 72 / 12);
                // Em and ex are both taken as 10 points per unit, not relative to the current
                // font; for example, 1.5em gives 15pt.
                case UnitType.Em:
                    return (float)(unit.Value * 10);
                case UnitType.Ex:
                    return (float)(unit.Value * 10);
                case UnitType.Pixel:
                    return (float)(unit.Value * 72 / 96);
                case UnitType.Percentage:
                    return -1f;
            }
            // Unit types not listed here return their raw number as points.
            return (float)unit.Value;
        }
        private static int UnitToPixels(Unit unit)
        {
            // Pixels are used directly; percentages give -1 because there is no base size to
            // resolve them against.
            switch (unit.Type)
            {
                case UnitType.Pixel:
                    return (int)unit.Value;
                case UnitType.Percentage:
                    return -1;
            }
            float pt = UnitToPoints(unit);
            // Points become pixels at 96 per 72, rounded half up; for example, 12pt gives 16px,
            // and 1cm gives 28.35pt, about 37.8, which rounds to 38px.
            return (int)((pt * 96 / 72) + 0.5f);
        }

        // generalized fontstyle adder/subtractor
        static private Font ChangeFontStyle(Font baseFont, FontStyle fontStyle, bool set)
        {
            FontStyle newstyle;

            // Setting ORs the bit in and clearing masks it out, leaving the other style bits as
            // they were.
            if (set)
                newstyle = baseFont.Style | fontStyle;
            else
                newstyle = baseFont.Style & ~fontStyle;

            // When the bit is already in the requested state, the same Font is returned and no new
            // one is made.
            if (newstyle == baseFont.Style)
            {
                return baseFont;
            }
            return new Font(baseFont, newstyle);        // make new style
        }

        /// <summary>
        /// The length check rejects most mismatches cheaply before the case-insensitive compare,
        /// which uses the current culture.
        /// </summary>
        static bool SameString(string s1, string s2)
        {
            if (s1.Length != s2.Length)
                return false;
            return string.Compare(s1, s2, true) == 0;
        }
        #endregion

        #region ** types

        /// <summary>
        /// Keys of the per-tag tables. Each value's type depends on the key: strings, floats,
        /// bools, brushes, Alignment, Thickness, Cursor, ints or RightToLeft, as cast in
        /// ModifyStyle.
        /// </summary>
        internal enum StyleAttribute
        {
            FontName,
            FontSize,
            FontItalic,
            FontBold,
            FontUnderline,
            FontStrikeout,
            LineHeight,
            ForeBrush,
            BackBrush,
            /// <summary>
            /// No shown parser writes this key, and ModifyStyle has no case for it.
            /// </summary>
            BackImage,
            BorderBrush,
            Border,
            Margin,
            Padding,
            /// <summary>
            /// Like BackImage, the list style keys have no parser or ModifyStyle case in the shown
            /// code.
            /// </summary>
            ListStyleType,
            ListStylePosition,
            Cursor,
            HorizontalAlignment,
            VerticalAlignment,
            WordWrap,
            Indent,
            Width,
            Height,
            PageBreakBefore,
            PageBreakAfter,
            RightToLeft
        }
        #endregion
    }
}
