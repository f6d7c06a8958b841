/*
 * Parses CSS style sheets and inline declarations into tables keyed by StyleAttribute, and copies
 * those typed values onto HtmlAttributes objects. The constructor seeds each instance's selector
 * table from a built-in sheet. ParseStyleSheet strips comments, then follows @import rules through
 * ImportStyleSheet, which fetches the text and parses it recursively with a cycle guard. It then
 * splits the remaining text into rules and merges them per selector. ParseDeclarations and
 * ResolveAttribute turn each name:value pair into fonts, brushes, alignments, pixel sizes,
 * TextSize thicknesses or cursors, using static lookup tables shared by all instances. CreateStyle
 * and ApplyStyle clone a parent style and write those values onto it.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections;
using System.Globalization;
using System.Web.UI.WebControls;
using C1.Framework;

namespace Markup.Framework.Html
{
    /// <summary>
    /// Handles CSS-attributes for style tags that are stored in seperate StyleRules.
    /// </summary>
    internal class StyleParser
    {
        /// <summary>
        /// Basic supported attributes by style tags handled by this class.
        /// </summary>
        internal enum StyleAttribute
        {
            /// <summary>
            /// Members serve as the keys of the declaration tables built by ParseDeclarations, and
            /// ApplyStyle switches on them to pick the HtmlAttributes property each value is
            /// written to.
            /// </summary>
            FontFamily,
            FontSize,
            FontItalic,
            FontBold,
            Underline,
            Strikeout,
            ForeColor,
            BackColor,
            Unused8,
            BorderColor,
            BorderWidth,
            BorderStyle,
            Padding,
            Unused13,
            Unused14,
            Cursor,
            HorizontalAlign,
            VerticalAlign,
            WhiteSpace,
            TextIndent,
            Width,
            Height
        }

        #region Shared variables

        /// <summary>
        /// The constructor parses this sheet before any other sheet, so every instance starts with
        /// these rules. Later sheets merge over them property by property.
        /// </summary>
        static string DefaultStyle = @"H1,H2,H3,H4,H5,H6 { font-weight:bold; }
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
        /// <summary>
        /// Matches a slash-star comment whose body holds no asterisk. Such comments are removed
        /// before selectors are scanned, so any braces inside them cannot split a rule.
        /// </summary>
        static Regex RxBlockComment = new Regex(@"/\*[^*]*\*/", RegexOptions.Compiled);
        /// <summary>
        /// The path may be quoted with single or double quotes or wrapped in url(...); the match
        /// ends after the optional closing ';'.
        /// </summary>
        static Regex RxImport = new Regex(@"@import\s*(?:url\(\s*)?[""']?([^""'();]*[^""'()\s;])[""']?\s*\)?\s*;?", RegexOptions.Compiled);
        /// <summary>
        /// These lookup tables are filled once in the static constructor and shared by every
        /// instance. All but _fontSizeSizes compare keys case-insensitively, so "Center" and
        /// "center" both resolve.
        /// </summary>
        static Hashtable _align;
        static Hashtable _vertAlign;
        static Hashtable _fontSize;
        static Hashtable _fontStyle;
        static Hashtable _fontBold;
        static Hashtable _fontSizeSizes;
        static Hashtable _borderStyles;
        static Hashtable _borderWidths;
        static Hashtable _cursorMap;
        /// <summary>
        /// A single converter is shared by all ParseBrush calls. It turns names, #rrggbb strings
        /// and comma-separated components into Color values.
        /// </summary>
        static System.Drawing.ColorConverter _colorConverter = new ColorConverter();
        /// <summary>
        /// ParseBrush creates these on first use and then returns the same objects to every caller,
        /// so a caller that disposed one would affect all later styles.
        /// </summary>
        static System.Drawing.Brush _LighterBrush;
        static System.Drawing.Brush _DarkerBrush;
        #endregion

        #region Instance variables
        /// <summary>
        /// Maps lowercased selector text such as "h1" or "a" to a Hashtable of StyleAttribute keys
        /// and typed values. Selector lookups ignore case.
        /// </summary>
        private Hashtable _StyleRules;
        private string _BaseUrl;
        /// <summary>
        /// Holds the files whose import is in progress. If a.css imports b.css and b.css imports
        /// a.css, the inner request for a.css is skipped. Entries are removed when an import
        /// finishes, so a later, separate import of the same file still runs.
        /// </summary>
        private Hashtable _ImportStack = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Passed unchanged to HtmlUtil.GetHtml when an imported sheet is fetched.
        /// </summary>
        private bool _IsTrusted;
        #endregion

        #region Shared initialization & methods
        static StyleParser()
        {
            _align = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _align["left"] = TextAlignment.Near;
            _align["center"] = TextAlignment.Center;
            _align["middle"] = TextAlignment.Center;
            _align["right"] = TextAlignment.Far;
            _align["justify"] = TextAlignment.Justify;

            _vertAlign = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _vertAlign["middle"] = TextAlignment.Center;
            _vertAlign["top"] = TextAlignment.Near;
            _vertAlign["bottom"] = TextAlignment.Far;
            _vertAlign["text-top"] = TextAlignment.Near;
            _vertAlign["text-bottom"] = TextAlignment.Far;

            _fontSize = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // These are point sizes for CSS keywords. "larger" and "smaller" map to fixed values
            // here, not to sizes relative to the parent.
            _fontSize["xx-small"] = 8f;
            _fontSize["x-small"] = 10f;
            _fontSize["small"] = 12f;
            _fontSize["medium"] = 14f;
            _fontSize["large"] = 18f;
            _fontSize["x-large"] = 24f;
            _fontSize["xx-large"] = 36f;
            _fontSize["larger"] = 24f;
            _fontSize["smaller"] = 10f;

            _fontStyle = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _fontStyle["normal"] = false;
            _fontStyle["oblique"] = true;
            _fontStyle["italic"] = true;

            _fontBold = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _fontBold["normal"] = false;
            _fontBold["bold"] = true;
            _fontBold["bolder"] = true;
            _fontBold["lighter"] = false;

            _fontSizeSizes = new Hashtable();
            // Maps the HTML font size scale 1 to 7 to points. The keys are boxed ints, so a lookup
            // must use an int. ParseFontSize clamps to 1..7 before looking up, so every lookup
            // finds a value.
            _fontSizeSizes[1] = 8f;
            _fontSizeSizes[2] = 10f;
            _fontSizeSizes[3] = 12f;
            _fontSizeSizes[4] = 14f;
            _fontSizeSizes[5] = 18f;
            _fontSizeSizes[6] = 24f;
            _fontSizeSizes[7] = 36f;

            _borderStyles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // Only membership in this table is tested, by ResolveBorderAttribute and
            // ParseThickness, so that style keywords are skipped when a border shorthand is
            // scanned for its width and color. The numbers are never read.
            _borderStyles["dashed"] = 0;
            _borderStyles["dotted"] = 1;
            _borderStyles["double"] = 2;
            _borderStyles["groove"] = 3;
            _borderStyles["hidden"] = 4;
            _borderStyles["inset"] = 5;
            _borderStyles["none"] = 6;
            _borderStyles["outset"] = 7;
            _borderStyles["ridge"] = 8;
            _borderStyles["solid"] = 9;
            _borderStyles["inherit"] = 10;

            _borderWidths = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // The values are strings because ParseThickness substitutes them for the keyword and
            // then parses them as pixels. For example, "thin" becomes "2", which Unit.Parse reads
            // as 2 pixels.
            _borderWidths["thin"] = "2";
            _borderWidths["medium"] = "4";
            _borderWidths["thick"] = "6";
            _borderWidths["inherit"] = "1";

            _cursorMap = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // Maps CSS cursor names to WinForms cursors. Several names share one cursor; for
            // example, "hand" and "pointer" both give Cursors.Hand.
            _cursorMap["all-scroll"] = Cursors.NoMove2D;
            _cursorMap["col-resize"] = Cursors.VSplit;
            _cursorMap["crosshair"] = Cursors.Cross;
            _cursorMap["default"] = Cursors.Default;
            _cursorMap["e-resize"] = Cursors.SizeWE;
            _cursorMap["hand"] = Cursors.Hand;
            _cursorMap["help"] = Cursors.Help;
            _cursorMap["move"] = Cursors.SizeAll;
            _cursorMap["n-resize"] = Cursors.SizeNS;
            _cursorMap["ne-resize"] = Cursors.SizeNESW;
            _cursorMap["no-drop"] = Cursors.No;
            _cursorMap["not-allowed"] = Cursors.No;
            _cursorMap["nw-resize"] = Cursors.SizeNWSE;
            _cursorMap["pointer"] = Cursors.Hand;
            _cursorMap["progress"] = Cursors.WaitCursor;
            _cursorMap["row-resize"] = Cursors.HSplit;
            _cursorMap["s-resize"] = Cursors.SizeNS;
            _cursorMap["se-resize"] = Cursors.SizeNWSE;
            _cursorMap["sw-resize"] = Cursors.SizeNESW;
            _cursorMap["text"] = Cursors.IBeam;
            _cursorMap["vertical-text"] = Cursors.IBeam;
            _cursorMap["w-resize"] = Cursors.SizeWE;
            _cursorMap["wait"] = Cursors.WaitCursor;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="baseurl"></param>
        public StyleParser(string baseurl, bool isTrusted)
        {
            // The table must exist before ParseStyleSheet runs at the end of the constructor,
            // because parsing merges into it.
            _StyleRules = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

            _BaseUrl = baseurl;
            _IsTrusted = isTrusted;

            // The default sheet holds no @import, so this call never triggers a fetch from
            // _BaseUrl.
            ParseStyleSheet(DefaultStyle);
        }

        /// <summary>
        /// Gets a <see cref="Hashtable"/> containing the CSS-properties.
        /// </summary>
        /// <returns>A hashmap containig style mapped by <see cref="StyleAttribute"/></returns>
        public Hashtable GetRules(string tag)
        {
            // Returns null for a selector that no sheet defined. The returned table is the live
            // entry in _StyleRules, so changes made to it show up in later lookups.
            return this._StyleRules[tag] as Hashtable;
        }

        /// <summary>
        /// Retrieve the empty style.
        /// </summary>
        /// <returns>A copy of a style with default values applied</returns>
        public static HtmlAttributes CreateDefaultStyle()
        {
            HtmlAttributes style = new HtmlAttributes();
            style.Deflate(false);
            return style;
        }

        /// <summary>
        /// Initialize a clone from a style.
        /// </summary>
        /// <param name="parentStyle">Any valid style (for use as inherited attributes)</param>
        /// <param name="fontSizes">A list of various possible font sizes.</param>
        /// <param name="inlineStyles">Attributes defined with the style attribute</param>
        /// <returns>A copy of <paramref name="parentStyle"/> with <paramref name="inlineStyles"/> applied</returns>
        public static HtmlAttributes CreateStyle(HtmlAttributes parentStyle, HtmlNode fontSizes, Hashtable inlineStyles)
        {
            // The parent is cloned so that applying inline values never changes the parent's own
            // attributes.
            HtmlAttributes style = (parentStyle != null) ? parentStyle.Clone() : CreateDefaultStyle();
            StyleParser.ApplyStyle(style, fontSizes, inlineStyles);
            return style;
        }

        /// <summary>
        /// Apply a set of styles to an existing style.
        /// </summary>
        /// <param name="style">Any valid style</param>
        /// <param name="fontSizes">A list of various possible font sizes.</param>
        /// <param name="inlineStyles">Attributes defined with the style attribute</param>
        public static void ApplyStyle(HtmlAttributes style, HtmlNode fontSizes, Hashtable inlineStyles)
        {
            // A null table leaves the style untouched.
            if (inlineStyles != null)
            {
                bool bChangedFont = false;

                // The font is built up in a local and assigned once at the end. Each font case
                // keeps the family, size and other flags it is not changing, so a FontFamily key
                // followed by a FontSize key gives the same font as the reverse order.
                System.Drawing.Font newFont = style.Font;
                if (newFont == null)
				{
                    newFont = HtmlAttributes.GetDefaultFont(fontSizes);
				}

                // Keys are cast to StyleAttribute, so the table must hold only enum keys, as
                // tables from ParseDeclarations do. Each value must have the type ResolveAttribute
                // stores for its key: float, bool, Brush, TextAlignment, int, TextSize or Cursor.
                foreach (StyleAttribute styleType in inlineStyles.Keys)
                {
                    // A null value for a key is skipped rather than cast.
                    if (inlineStyles[styleType] == null) continue;

                    switch (styleType)
                    {
                        case StyleAttribute.FontFamily:
                            bChangedFont = true;
                            newFont = new System.Drawing.Font((string)inlineStyles[styleType], newFont.Size, newFont.Style);
                            break;
                        case StyleAttribute.FontSize:
                            bChangedFont = true;
                            newFont = new System.Drawing.Font(newFont.Name, (float)inlineStyles[styleType], newFont.Style);
                            break;
                        case StyleAttribute.FontBold:
                            bChangedFont = true;
                            newFont = ChangeFontStyle(newFont, FontStyle.Bold, (bool)inlineStyles[styleType]);
                            break;
                        case StyleAttribute.FontItalic:
                            bChangedFont = true;
                            newFont = ChangeFontStyle(newFont, FontStyle.Italic, (bool)inlineStyles[styleType]);
                            break;
                        case StyleAttribute.Underline:
                            bChangedFont = true;
                            newFont = ChangeFontStyle(newFont, FontStyle.Underline, (bool)inlineStyles[styleType]);
                            break;
                        case StyleAttribute.Strikeout:
                            bChangedFont = true;
                            newFont = ChangeFontStyle(newFont, FontStyle.Strikeout, (bool)inlineStyles[styleType]);
                            break;
                        case StyleAttribute.BackColor:
                            style.BackgroundColor = (Brush)inlineStyles[styleType];
                            break;
                        case StyleAttribute.ForeColor:
                            style.ForeColor = (Brush)inlineStyles[styleType];
                            break;
                        case StyleAttribute.HorizontalAlign:
                            style.ParagraphAlign = (TextAlignment)inlineStyles[styleType];
                            break;
                        case StyleAttribute.VerticalAlign:
                            style.VerticalAlign = (TextAlignment)inlineStyles[styleType];
                            break;
                        case StyleAttribute.WhiteSpace:
                            // ResolveInvisible stored true unless white-space was exactly "pre" or
                            // "nowrap", and that flag is written to Invisible.
                            style.Invisible = (bool)inlineStyles[styleType];
                            break;
                        case StyleAttribute.Height:
                            // Height, Width and TextIndent may hold -1, the value ParsePixels
                            // returns when it cannot read the value, and it is copied as is.
                            style.Height = (int)inlineStyles[styleType];
                            break;
                        case StyleAttribute.Width:
                            style.Width = (int)inlineStyles[styleType];
                            break;
                        case StyleAttribute.TextIndent:
                            style.TextIndent = (int)inlineStyles[styleType];
                            break;
                        case StyleAttribute.BorderColor:
                            style.BorderColor = (Brush)inlineStyles[styleType];
                            break;
                        case StyleAttribute.BorderWidth:
                            style.BorderWidth = (TextSize)inlineStyles[styleType];
                            break;
                        case StyleAttribute.BorderStyle:
                            // ResolveAttribute collects margin declarations in the BorderStyle
                            // slot, so this slot carries margins into style.Size.
                            style.Size = (TextSize)inlineStyles[styleType];
                            break;
                        case StyleAttribute.Padding:
                            style.Padding = (TextSize)inlineStyles[styleType];
                            break;
                        case StyleAttribute.Cursor:
                            style.Cursor = (Cursor)inlineStyles[styleType];
                            break;
                    }
                }

                // The font is replaced only when a font key was present, so a style whose font was
                // null keeps null instead of receiving the default font.
                if (bChangedFont)
                {
                    style.Font = newFont;
                }
            }
        }

        /// <summary>
        /// Parse the given css text and merge it into the StyleRules
        /// </summary>
        /// <param name="css">The css text to parse; @import-rules load further style sheets</param>
        public void ParseStyleSheet(string css)
        {
            // A null or empty sheet is a no-op.
            if (css == null || css.Length == 0)
            {
                return;
            }

            // Remove comments.
            css = RxBlockComment.Replace(css, string.Empty);

            // May or may not have @import
            if (css.IndexOf("@import") > -1)
            {
                // Avoid unnecessary RE on large documents
                MatchCollection matches = RxImport.Matches(css);

                // Get the @import-sheets
                foreach (Match m in matches)
                {
                    // Group 1 holds the import path without quotes or the url( ) wrapper.
                    string cssImport = m.Groups[1].Value;
                    // Imported rules are merged before this sheet's own rules, so for the same
                    // selector and property the importing sheet's value wins.
                    ImportStyleSheet(cssImport);
                }
                // The @import text is removed so that it is not read as part of the first
                // selector.
                css = RxImport.Replace(css, string.Empty);
            }

            // pos marks the start of the next rule. Each pass reads the selector text up to '{'
            // and the declarations up to the matching '}'.
            int pos = 0;
            for (; ;)
            {
                int ps = css.IndexOf('{', pos);
                // When no '{' is left, parsing ends and any trailing text is ignored.
                if (ps < 0) return;

                // Grouped selectors are split on commas, then trimmed and lowercased. For example,
                // "H3,BIG" gives "h3" and "big".
                string[] vsSel = css.Substring(pos, ps - pos).Split(new char[]{','});
                for (int i=0; i<vsSel.Length; ++i)
                {
                    vsSel[i] = vsSel[i].Trim().ToLower();
                }

                pos = ps + 1;
                ps = css.IndexOf('}', pos);

                // A '{' with no closing '}' ends parsing, and that last partial rule is dropped.
                if (ps < 0) return;

                string properties = css.Substring(pos, ps - pos);
                // The declarations are parsed once and then shared by every selector in the group.
                Hashtable oAttrs = ParseDeclarations(properties);

                foreach (string sel in vsSel)
                {
                    Hashtable temp = _StyleRules[sel] as Hashtable;
                    if (temp == null)
                    {
                        // Each new selector gets its own clone, so a later merge into "h3" cannot
                        // change "big".
                        _StyleRules[sel] = (Hashtable)oAttrs.Clone();
                    }
                    else
                    {
                        // An existing selector is merged one property at a time. For example, A
                        // {color:blue;text-decoration:underline} followed by A {color:red} gives
                        // red text that is still underlined.
                        foreach (object key in oAttrs.Keys)
                        {
                            temp[key] = oAttrs[key];
                        }
                    }
                }

                // Scanning resumes after the '}', at the next rule.
                pos = ps + 1;
            }
        }

        public void ImportStyleSheet(string file)
        {
            // An import already in progress is skipped, which stops recursive @import cycles.
            if (_ImportStack.Contains(file)) return;
            _ImportStack[file] = true;
            try
            {
                // The text is fetched relative to _BaseUrl and parsed into this same instance, so
                // its rules land in _StyleRules. Any @import inside it recurses through this
                // method.
                string css = HtmlUtil.GetHtml(this._BaseUrl, file, this._IsTrusted);
                this.ParseStyleSheet(css);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The entry is removed in finally, so a failed fetch does not block later imports
                // of the same file. Any exception from the fetch or the parse is swallowed, and
                // rules merged before the failure stay in place.
                _ImportStack.Remove(file);
            }
        }

        /// <summary>
        /// Convert a css-copmatible string to a hashmap containing CSS-values.
        /// </summary>
        /// <param name="cssStatement">Any valid css-string.</param>
        /// <returns>A hashmap containging a mapping of <see cref="StyleAttribute"/></returns>
        public static Hashtable ParseDeclarations(string cssStatement)
        {
            // cssStatement must not be null. Each declaration runs from the current position to
            // the next ';' after its colon.
            Hashtable retVal = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

            int iProps = 0;

            while (iProps < cssStatement.Length)
            {
                // Get the name
                int prop = cssStatement.IndexOf(':', iProps);
                // Text left over with no colon holds no declaration, so parsing stops there.
                if (prop < 0)
                {
                    break;
                }

                // A ';' inside a quoted value would end the declaration at that point, because the
                // search does not skip quotes.
                int iEnd = cssStatement.IndexOf(';', prop);
                if (iEnd < 0)
                {
                    // Be kind to people that don't add a ';' at the end!
                    iEnd = cssStatement.Length;
                }

                // The name is lowercased so that it matches the lowercase cases in
                // ResolveAttribute. The value keeps its case.
                string name = cssStatement.Substring(iProps, prop - iProps).Trim().ToLower();
                // While the new value should NOT be wrapped in quotes or double-quotes, it
                // doesn't hurt to check and remove any that might be there.
                string val = cssStatement.Substring(prop + 1, iEnd - prop - 1).Trim();
                // Surrounding quotes are removed only when the first and last characters are the
                // same quote, so 'Arial' becomes Arial while "Arial' stays as written.
                if (val.Length > 1)
                {
                    if (val[0] == '"' || val[0] == '\'')
                    {
                        if (val[0] == val[val.Length - 1])
                        {
                            val = val.Substring(1, val.Length - 2).Trim();
                        }
                    }
                }

                ResolveAttribute(retVal, name, val);
                // For "color:red; font-weight:bold", the first pass stops at the ';' and this
                // moves the position past it to read the second declaration.
                iProps = iEnd + 1;
            }
            return retVal;
        }

        /// <summary>
        /// Writes zero or more StyleAttribute entries for one declaration. Unknown property names
        /// reach the default case and add nothing.
        /// </summary>
        private static void ResolveAttribute(Hashtable retVal, string name, string val)
        {
            object tmpObject;

            switch (name)
            {
                default:
                    break;

                case "font":
                    ResolveFontAttribute(retVal, val);
                    break;

                case "font-family":
                    retVal[StyleAttribute.FontFamily] = ParseFontFamily(val);
                    break;

                case "font-size":
                    // Percentages and unreadable sizes come back as -1, so only positive sizes are
                    // stored.
                    float fSize = ResolveFontSizeAttribute(val);
                    if (fSize > 0)
                    {
                        retVal[StyleAttribute.FontSize] = fSize;
                    }
                    break;

                case "font-style":
                    retVal[StyleAttribute.FontItalic] = ResolveFontStyle(val);
                    break;

                case "font-weight":
                    retVal[StyleAttribute.FontBold] = ResolveFontWeight(val);
                    break;

                case "text-decoration":
                    // Both flags are written each time. Because AttributeEquals compares the whole
                    // value, "underline" sets Underline true and Strikeout false, and "underline
                    // line-through" sets both false.
                    retVal[StyleAttribute.Underline] = ResolveUnderline(val);
                    retVal[StyleAttribute.Strikeout] = ResolveLineThrough(val);
                    break;

                case "color":
                    tmpObject = ParseBrush(val);
                    if (tmpObject == null)
                        break;
                    retVal[StyleAttribute.ForeColor] = tmpObject;
                    break;

                case "background":
                case "background-color":
                    tmpObject = ParseBrush(val);
                    if (tmpObject == null)
                        break;
                    retVal[StyleAttribute.BackColor] = tmpObject;
                    break;

                case "text-align":
                    tmpObject = GetHorizontalAlign(val);
                    if (tmpObject == null)
                        break;
                    retVal[StyleAttribute.HorizontalAlign] = tmpObject;
                    break;

                case "vertical-align":
                    tmpObject = GetVerticalAlign(val);
                    if (tmpObject == null)
                        break;
                    retVal[StyleAttribute.VerticalAlign] = tmpObject;
                    break;

                case "white-space":
                    retVal[StyleAttribute.WhiteSpace] = ResolveInvisible(val);
                    break;

                case "margin":
                case "margin-left":
                case "margin-right":
                case "margin-top":
                case "margin-bottom":
                    // Every margin declaration updates one TextSize stored under BorderStyle. For
                    // example, margin-left:30pt sets Left to 40 (30pt * 96 / 72 = 40, plus 0.5,
                    // truncated) and keeps the other sides.
                    tmpObject = retVal[StyleAttribute.BorderStyle];
                    if (tmpObject == null)
                    {
                        tmpObject = TextSize.Empty;
                    }
                    retVal[StyleAttribute.BorderStyle] = ParseThickness(name, val, tmpObject);
                    break;

                case "padding":
                case "padding-left":
                case "padding-right":
                case "padding-top":
                case "padding-bottom":
                    // Padding declarations build up in one TextSize in the same way, starting from
                    // TextSize(0).
                    tmpObject = retVal[StyleAttribute.Padding];
                    if (tmpObject == null)
                    {
                        tmpObject = new TextSize(0);
                    }
                    retVal[StyleAttribute.Padding] = ParseThickness(name, val, tmpObject);
                    break;

                case "border":
                case "border-left":
                case "border-right":
                case "border-top":
                case "border-bottom":
                    {
                        // A border shorthand sets both width and color. For "1px solid red",
                        // ParseThickness takes 1 from "1px", and ResolveBorderAttribute skips
                        // "solid" and "1px" and returns a red brush.
                        tmpObject = retVal[StyleAttribute.BorderWidth];
                        if (tmpObject == null)
                        {
                            tmpObject = new TextSize(0);
                        }
                        retVal[StyleAttribute.BorderWidth] = ParseThickness(name, val, tmpObject);
                        Brush bsh = ResolveBorderAttribute(val);
                        if (bsh != null)
                            retVal[StyleAttribute.BorderColor] = bsh;
                    }
                    break;

                case "border-width":
                case "border-left-width":
                case "border-right-width":
                case "border-top-width":
                case "border-bottom-width":
                    // The stored width may be null here, and ParseThickness then starts from a new
                    // TextSize.
                    tmpObject = retVal[StyleAttribute.BorderWidth];
                    retVal[StyleAttribute.BorderWidth] = ParseThickness(name, val, tmpObject);
                    break;

                case "border-color":
                case "border-left-color":
                case "border-right-color":
                case "border-top-color":
                case "border-bottom-color":
                    tmpObject = ResolveBorderAttribute(val);
                    if (tmpObject == null)
                        break;
                    retVal[StyleAttribute.BorderColor] = tmpObject;
                    break;

                case "text-indent":
                    // Unlike width and height, an unreadable text-indent is stored as -1.
                    retVal[StyleAttribute.TextIndent] = ParsePixels(val);
                    break;

                case "width":
                    // Only the exact lowercase "auto" is skipped. ParsePixelsOrDefault would also
                    // reject it, but a -1 would then be stored.
                    if (val != "auto")
                    {
                        retVal[StyleAttribute.Width] = ParsePixels(val);
                    }
                    break;
                case "height":
                    if (val != "auto")
                        retVal[StyleAttribute.Height] = ParsePixels(val);
                    break;
                case "cursor":
                    // An unknown cursor name is not stored, so any earlier cursor in the same
                    // block stays in effect.
                    tmpObject = GetCursor(val);
                    if (tmpObject != null)
                        retVal[StyleAttribute.Cursor] = tmpObject;
                    break;
            }
        }


        /// <summary>
        /// Handles the font shorthand token by token. The first style keyword sets italic and the
        /// first weight keyword sets bold. Because "normal" is in both tables, a first "normal"
        /// counts as the style. The first other token that starts with a digit is taken as an
        /// integer weight or as the size, and the text after it becomes the family. The family is
        /// set only in the size case.
        /// </summary>
        private static void ResolveFontAttribute(Hashtable retVal, string val)
        {
            bool hasStyle = false;
            bool hasWeigth = false;
            string[] tmpFontAttributes = val.Split(new char[] { ' ', '\t', '\n', '\r' });
            foreach (string fontAttribute in tmpFontAttributes)
            {
                if (fontAttribute.Length < 1)
                    continue;
                // small-caps has no StyleAttribute, so the token is dropped.
                if (String.Compare(fontAttribute, "small-caps", true) == 0)
                    continue;
                object fontStyle = _fontStyle[fontAttribute];
                if (fontStyle != null && !hasStyle)
                {
                    retVal[StyleAttribute.FontItalic] = (bool)fontStyle;
                    hasStyle = true;
                    continue;
                }
                object fontweigth = _fontBold[fontAttribute];
                if (fontweigth != null && !hasWeigth)
                {
                    retVal[StyleAttribute.FontBold] = (bool)fontweigth;
                    hasWeigth = true;
                    continue;
                }
                if (Char.IsDigit(fontAttribute[0]))
                {
                    double fontweightNum = 0;
                    // Only plain integers such as "700" count as weights. For "12pt" this parse
                    // fails and the token is treated as a size.
                    if (double.TryParse(fontAttribute, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out fontweightNum))
                    {
                        // numeric font weights below 700 are "normal", 700 and above are "bold"
                        retVal[StyleAttribute.FontBold] = fontweightNum >= 700;
                        hasWeigth = true;
                        continue;
                    }

                    // For "italic bold 12pt/14pt Arial, sans-serif", the size is 12, because
                    // ResolveFontSizeAttribute cuts at '/'. The text after the token is " Arial,
                    // sans-serif", which ParseFontFamily reduces to "Arial".
                    float fontsize = ResolveFontSizeAttribute(fontAttribute);
                    if (fontsize > 0)
                        retVal[StyleAttribute.FontSize] = fontsize;

                    // The first occurrence of the token's text in val marks where the family
                    // starts.
                    int pos = val.IndexOf(fontAttribute);
                    val = val.Substring(pos + fontAttribute.Length);
                    retVal[StyleAttribute.FontFamily] = ParseFontFamily(val.Trim());
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the color part of a border value. With several space-separated tokens, "none"
        /// gives a transparent brush, while other style keywords, width keywords and tokens
        /// starting with a digit are skipped. The first remaining token is parsed as the color, and
        /// if that parse fails no later token is tried.
        /// </summary>
        private static Brush ResolveBorderAttribute(string val)
        {
            if (val.IndexOf(' ') > -1)
            {
                foreach (string attribute in val.Split(' '))
                {
                    if (_borderStyles.Contains(attribute))
                    {
                        if (attribute == "none")
                        {
                            return Brushes.Transparent;
                        }
                        continue;
                    }
                    if (_borderWidths.Contains(attribute))
                        continue;
                    if (attribute.Length > 0 && Char.IsDigit(attribute, 0))
                        continue;
                    return ParseBrush(attribute);
                }
                // A value with no color token returns null, and the caller then leaves BorderColor
                // unchanged.
                return null;
            }
            // A single token goes straight to ParseBrush, so "none" alone returns null there
            // rather than the transparent brush.
            return ParseBrush(val);
        }

        /// <summary>
        /// Updates the TextSize passed in, or a new one when it is null. For border names the width
        /// token is found first. Then either a list of 1 to 4 values is spread over the sides in
        /// CSS order (top, right, bottom, left), or a single value goes to the side named in the
        /// property name.
        /// </summary>
        internal static TextSize ParseThickness(string name, string val, object oMargin)
        {
            TextSize retVal;
            if (oMargin != null)
            {
                retVal = (TextSize)oMargin;
            }
            else
            {
                retVal = new TextSize();
            }

            if (name.IndexOf("border") > -1)
            {
                // From a multi-token border value, the first token starting with a digit is kept,
                // or the first width keyword is replaced by its pixel string. For example, "thin
                // solid" becomes "2".
                if (val.IndexOf(' ') > -1)
				{
                    foreach (string top in val.Split(' '))
                    {
                        if (top.Length > 0 && Char.IsDigit(top, 0))
						{
                            val = top;
                            break;
						}
                        if (_borderWidths.Contains(top))
						{
                            val = (string)_borderWidths[top];
                            break;
						}
                    }
				}

                // A border value with no numeric width returns the thickness unchanged, as for
                // "solid red".
                if (val.Length == 0 || !Char.IsDigit(val, 0))
                {
                    return retVal;
                }
            }

            if (val.IndexOf(' ') > -1)
            {
                string[] margins = val.Split(' ');
                switch (margins.Length)
                {
                    case 1:
                        retVal = new TextSize(ParsePixelsOrDefault(margins[0], 0));
                        break;
                    case 2:
                        int mmm;
                        // Two values set Top and Bottom from the first and Left and Right from the
                        // second. For example, "10px 20px" gives Top = Bottom = 10 and Left =
                        // Right = 20. An unreadable first value becomes 0, and an unreadable later
                        // value keeps that side's current value.
                        retVal.Top = mmm = ParsePixelsOrDefault(margins[0], 0);
                        retVal.Bottom = mmm;
                        int qqq;
                        retVal.Right = qqq = ParsePixelsOrDefault(margins[1], retVal.Right);
                        retVal.Left = qqq;
                        break;
                    case 3:
                        retVal.Top = mmm = ParsePixelsOrDefault(margins[0], 0);
                        retVal.Bottom = mmm;
                        retVal.Right = ParsePixelsOrDefault(margins[1], retVal.Right);
                        retVal.Left = ParsePixelsOrDefault(margins[2], retVal.Left);
                        break;
                    case 4:
                        // For four values, "1px 2px 3px 4px" sets Top 1, Right 2, Bottom 3 and
                        // Left 4. A list of more than four values matches no case and leaves the
                        // thickness unchanged.
                        retVal.Top = ParsePixelsOrDefault(margins[0], 0);
                        retVal.Right = ParsePixelsOrDefault(margins[1], retVal.Right);
                        retVal.Bottom = ParsePixelsOrDefault(margins[2], retVal.Right);
                        retVal.Left = ParsePixelsOrDefault(margins[3], retVal.Left);
                        break;
                }
            }
            else
            {
                int iVal = ParsePixels(val);
                // The side is chosen by a substring of the name, tested in the order left, top,
                // right, bottom. So "margin-left" and "border-left-width" both set Left, while
                // plain "margin" or "padding" sets all four sides.
                if (name.IndexOf("left") > -1)
                {
                    retVal.Left = iVal;
                }
                else if (name.IndexOf("top") > -1)
                {
                    retVal.Top = iVal;
                }
                else if (name.IndexOf("right") > -1)
                {
                    retVal.Right = iVal;
                }
                else if (name.IndexOf("bottom") > -1)
                {
                    retVal.Bottom = iVal;
                }
                else
                {
                    retVal = new TextSize(iVal);
                }
            }
            return retVal;
        }

        internal static object GetHorizontalAlign(string val)
        {
            // Returns null for an unknown value, which ResolveAttribute checks before storing.
            return _align[val];
        }

        internal static object GetVerticalAlign(string val)
        {
            return _vertAlign[val];
        }

        /// <summary>
        /// Keeps only the first family in a comma list and removes every quote character. For
        /// example, "'Courier New', monospace" becomes Courier New.
        /// </summary>
        internal static string ParseFontFamily(string val)
        {
            // Attributes may be comma-separated lists of alternatives
            int pos = val.IndexOf(',');
            if (pos > -1)
            {
                val = val.Substring(0, pos);
            }
            // Fonts might be more than one word and quoted
            pos = val.IndexOfAny(new char[] { '"', '\'' });
            if (pos > -1)
            {
                // Removes any quotes and leave, for example, Courier New
                val = val.Replace("\"", string.Empty).Replace("'", string.Empty);
            }
            return val.Trim();
        }

        /// <summary>
        /// Resolves an HTML font size value. A keyword maps to its point size. "+n" or "-n" adds 2
        /// points per step to the style's font, or the default font, and the result is clamped to
        /// 4..48. A bare number is clamped to 1..7 and looked up in _fontSizeSizes. For example,
        /// with a 10pt parent, "+2" gives 14 and "3" gives 12.
        /// </summary>
        internal static float ParseFontSize(string val, HtmlAttributes style, HtmlNode sizes)
        {
            object o = _fontSize[val];
            if (o != null)
            {
                return (float)o;
            }

            // Relative to parent element, up to 4 steps ranem 1 - 7 
            if (val == null || val.Length == 0)
            {
                return -1;
            }

            int num = 0;
            for (int i = 0; i < val.Length; ++i)
            {
                char c = val[i];
                if (Char.IsDigit(c))
                {
                    num = 10 * num + (c - '0');
                }
                else if (!(i == 0) || (c != '+' && c != '-'))
                {
                    break;
                }
            }

            if (val[0] == '-')
            {
                num = -num;
            }

            if (val[0] == '+' || val[0] == '-')
            {
                Font font = null;
                if (style != null)
                    font = style.Font;
                if (font == null)
                    font = HtmlAttributes.GetDefaultFont(sizes);
                float fPoints = font.Size + (num * 2);
                fPoints = Math.Max(4, Math.Min(48, fPoints));
                return fPoints;
            }
            else
            {
                if (num < 1)
                {
                    num = 1;
                }
                if (num > 7)
                {
                    num = 7;
                }

                return (float)_fontSizeSizes[num];
            }
        }

        /// <summary>
        /// Returns points for a CSS size, or -1 for a percentage or an unreadable value. Keywords
        /// are checked first, then any "/line-height" part is cut off. For example, "14px" gives
        /// 10.5 and "12pt/14pt" gives 12.
        /// </summary>
        private static float ResolveFontSizeAttribute(string val)
        {
            object o = _fontSize[val];
            if (o != null)
            {
                return (float)o;
            }
            int pos = val.IndexOf('/');
            if (pos > -1)
            {
                val = val.Substring(0, pos);
            }
            return ParsePoints(val);
        }

        private static bool ResolveFontWeight(string val)
        {
            if (AttributeEquals(val, "bold") || AttributeEquals(val, "bolder")) return true;
            // A value starting with the digit 7, 8 or 9 counts as bold, so "700" and "900" are
            // bold and "600" is not.
            if (val.Length > 0 && Char.IsDigit(val, 0) && !(val[0] < '7')) return true;
            return false;
        }

        private static bool ResolveFontStyle(string val)
        {
            return AttributeEquals(val, "italic") || AttributeEquals(val, "oblique");
        }

        private static bool ResolveUnderline(string val)
        {
            return AttributeEquals(val, "underline");
        }

        private static bool ResolveLineThrough(string val)
        {
            return AttributeEquals(val, "line-through");
        }

        private static bool ResolveInvisible(string val)
        {
            // The result is true unless the value is exactly "pre" or "nowrap", ignoring case.
            return (!AttributeEquals(val, "pre") && !AttributeEquals(val, "nowrap"));
        }

        /// <summary>
        /// Reads HTML margin attributes from a string-keyed table. Each present attribute
        /// overwrites one side, and an unreadable value sets that side to -1. Callers should use
        /// the returned value.
        /// </summary>
        internal static TextSize ApplyMargins(Hashtable props, TextSize margin)
        {
            String tmp;
            if ((tmp = (String)props["leftmargin"]) != null)
                margin.Left = ParsePixels(tmp);

            if ((tmp = (String)props["topmargin"]) != null)
                margin.Top = ParsePixels(tmp);

            if ((tmp = (String)props["rightmargin"]) != null)
                margin.Right = ParsePixels(tmp);

            if ((tmp = (String)props["bottommargin"]) != null)
                margin.Bottom = ParsePixels(tmp);

            return margin;
        }

        /// <summary>
        /// Resolve any valid color-string to a <see cref="Brush"/>.
        /// </summary>
        /// <param name="val">Any valid color defination string.</param>
        /// <returns>Requested <see cref="Brush"/>, or <c>null</c> if the value is "none" or cannot be resolved.</returns>
        public static Brush ParseBrush(string val)
        {
            // The check for "none" is case-sensitive, unlike the keyword checks below.
            if (val != null && val.Length > 0 &&
                val != "none")
            {
                // recognize certain textual values
                if (AttributeEquals(val, "grey"))
                    return Brushes.Gray;

                // "darker" and "lighter" give black or white at alpha 80 of 255, which shades
                // whatever lies beneath instead of replacing it.
                if (AttributeEquals(val, "darker"))
				{
                    if (_DarkerBrush == null)
                        _DarkerBrush = new System.Drawing.SolidBrush(Color.FromArgb(80, Color.Black));
                    return _DarkerBrush;
				}

                if (AttributeEquals(val, "lighter"))
				{
                    if (_LighterBrush == null)
                        _LighterBrush = new System.Drawing.SolidBrush(Color.FromArgb(80, Color.White));
                    return _LighterBrush;
				}

                // there doesn't seem to be a native way of resolving rgb-values in the old color converters,
                if (val.StartsWith("rgb(", StringComparison.InvariantCultureIgnoreCase) &&
                    val.EndsWith(")"))
				{
                    // "rgb(255, 0, 0)" becomes "255, 0, 0", which the converter reads as
                    // comma-separated components. If that fails, the stripped text goes on to the
                    // general parse below, and the result there is null.
                    val = val.Substring(4, val.Length - 5);
                    try
                    {
                        Color c = (Color)_colorConverter.ConvertFromInvariantString(val);
                        return new System.Drawing.SolidBrush(c);
                    }
                    catch
					{;}
				}

                // some browsers support short color values in css
                if (val.Length == 4 && val[0] == '#')
                {
                    // The short form is widened by doubling each digit, so "#f0a" becomes
                    // "#ff00aa".
                    val = string.Format("#{0}{0}{1}{1}{2}{2}", val[1], val[2], val[3]);
                }

                try
                {
                    // Named colors and #rrggbb values are handled here. Every successful parse
                    // returns a new SolidBrush, and a failed parse returns null.
                    Color c = (Color)_colorConverter.ConvertFromInvariantString(val);
                    return new System.Drawing.SolidBrush(c);
                }
                catch
                {
                    // ignore exception and return null
                }
            }
            return null;
        }

        /// <summary>
        /// Resolve any valid cursor-string to a <see cref="Cursor"/>.
        /// </summary>
        /// <param name="val">Any valid cursor defination string, used in css.</param>
        /// <returns>Requested <see cref="Cursor"/>, or <c>null</c> if <paramref name="val"/> is not recognized.</returns>
        public static Cursor GetCursor(string val)
        {
            // Returns null for an unknown name, and ResolveAttribute then stores nothing.
            return _cursorMap[val] as Cursor;
        }

        /// <summary>
        /// Resolve the given value to an integer
        /// </summary>
        /// <param name="val"></param>
        /// <returns>Returns -1, if not present</returns>
        public static int ParsePixels(string val)
        {
            // -1 is the failure value, so callers cannot tell it apart from a value that really is
            // -1.
            return ParsePixelsOrDefault(val, -1);
        }

        /// <summary>
        /// Resolve the given value to an integer, or return def if it cannot be resolved
        /// </summary>
        /// <param name="val"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static int ParsePixelsOrDefault(string val, int def)
        {
            // Returns pixels. Null, empty and "auto" give def, and only the first space-separated
            // token is read. A bare number counts as pixels, and "12pt" gives 16. A percentage
            // gives -1, not def, because UnitToInt returns -1 for it.
            if (val != null && val.Length > 0 && val != "auto")
            {
                int n = val.IndexOf(' ');
                if (n > 0)
                    val = val.Substring(0, n);

                try
                {
                    Unit oUnit = Unit.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
                    return UnitToInt(oUnit);
                }
                catch
                {
                    // Ignore exception, just use default
                }
            }
            return def;
        }

        /// <summary>
        /// Resolve the given value to a floating point number
        /// </summary>
        public static float ParsePoints(string val)
        {
            // Works like ParsePixelsOrDefault but returns points, with -1 for a failure or a
            // percentage. For example, "12px" gives 9.
            if (val != null && val.Length > 0)
            {
                try
                {
                    int n = val.IndexOf(' ');
                    if (n > 0)
                        val = val.Substring(0, n);

                    Unit oUnit = Unit.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
                    return UnitToFloat(oUnit);
                }
                catch 
                {
                    // Ignore exception, just use default
                }
            }
			return -1;
        }

        static float UnitToFloat(Unit oUnit)
        {
			// Converts to points at 72 per inch. For example, 2.54cm gives 72 and 12px gives 9,
			// taking pixels at 96 per inch. Em and ex are fixed at 10 points each, not relative to
			// the parent font.
			switch (oUnit.Type)
			{
				case UnitType.Point:
                    return (float)oUnit.Value;
				case UnitType.Inch:
					return (float)(oUnit.Value * 72f);
				case UnitType.Cm:
					return (float)(oUnit.Value * 72d / 2.54f);
				case UnitType.Mm:
					return (float)(oUnit.Value * 72d / 25.4f);
				case UnitType.Pica:
					return (float)(oUnit.Value * 72d / 12d);
				case UnitType.Em:
					return (float)(oUnit.Value * 10d);
				case UnitType.Ex:
					return (float)(oUnit.Value * 10d);
				case UnitType.Pixel:
					return (float)(oUnit.Value * 72d / 96d);
				case UnitType.Percentage:
					return -1;
				default:
					return (float)oUnit.Value;
			}
        }

        static int UnitToInt(Unit oUnit)
        {
            // Pixel values are truncated directly. Other units go through points and are converted
            // at 96/72 with rounding half up. For example, 10pt gives 13.33, plus 0.5, then
            // truncated to 13.
            switch (oUnit.Type)
            {
                case UnitType.Pixel:
                    return (int)oUnit.Value;
                case UnitType.Percentage:
                    return -1;
                default:
                    float f = UnitToFloat(oUnit);
                    return (int)(f * 96f / 72f + 0.5f);
            }
        }

        private static Font ChangeFontStyle(Font val, FontStyle sbMod, bool bFlag)
        {
            // Sets or clears one flag and keeps the rest. For example, Regular with Bold true
            // gives Bold. The same Font is returned when nothing changes, so no new font is
            // created.
            FontStyle fs = (FontStyle)(bFlag ? ((int)val.Style) | ((int)sbMod) : ((int)val.Style) & ~((int)sbMod));
            if (fs == val.Style) return val;

            return new Font(val, fs);
        }

        static bool AttributeEquals(string val, string what)
        {
            // The length check rejects quickly before the case-insensitive comparison. val must
            // not be null.
            if (val.Length != what.Length) return false;
            return (String.Compare(val, what, true) == 0);
        }
        #endregion
    }
}
