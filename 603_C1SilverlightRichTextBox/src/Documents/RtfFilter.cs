/*
 * Converts RTF text into a BeldaTor document tree and writes such a tree back out as RTF. Both
 * directions share the font, color and charset tables held in fields. Import reads tokens from
 * RtfParser in a loop: opening and closing braces push and pop style snapshots, keywords change
 * paragraph, run, table, picture and field state, and text is appended to the current run. Tables
 * are built by moving finished paragraphs into cells, then tidied up once the whole input has been
 * read. Export first walks the tree to number every font and solid color, then writes the header,
 * the tables and the content recursively, emitting only formatting that differs from what was last
 * written. Each public call clears the tables before using them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.Silverlight.RichTextBox.Documents
{
    /// <summary>
    /// The RTF format converter.
    /// </summary>
    public class RtfFilter
    {
        /// <summary>
        /// Twips per pixel at 96 pixels per inch: 1440 twips per inch divided by 96 gives 15, so a
        /// 2-pixel border is written as 30 twips.
        /// </summary>
        private const float PIXEL_TO_TWIP = 15f;
        /// <summary>
        /// Inverse of PIXEL_TO_TWIP, used on import: \sb240 gives 240 × 0.0667 ≈ 16 pixels, and a
        /// page width of 12240 twips gives 816 pixels.
        /// </summary>
        private const float TWIP_TO_PIXEL = 0.06666667f;

        private static readonly Dictionary<string, string> ExtensionMimetype = new Dictionary<string, string>() {
            { ".bmp", "image/bmp" },
            { ".cod", "image/cis-cod" },
            { ".gif", "image/gif" },
            { ".ief", "image/ief" },
            { ".jpe", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".jpg", "image/jpeg" },
            { ".jfif", "image/pipeg" },
            { ".png", "image/png" },
            { ".svg", "image/svg+xml" },
            { ".tif", "image/tiff" },
            { ".tiff", "image/tiff" },
            { ".ras", "image/x-cmu-raster" },
            { ".cmx", "image/x-cmx" },
            { ".ico", "image/x-icon" },
            { ".pnm", "image/x-portable-anymap" },
            { ".pbm", "image/x-portable-bitmap" },
            { ".pgm", "image/x-portable-graymap" },
            { ".ppm", "image/x-portable-pixmap" },
            { ".rgb", "image/x-rgb" },
            { ".xbm", "image/x-xbitmap" },
            { ".xpm", "image/x-xpixmap" },
            { ".xwd", "image/x-xwindowdump" }
        };

        // format information
        private BeldaTor _doc;
        /// <summary>
        /// Tokenizer for the current import. The keyword handlers also pull and peek tokens from it
        /// directly, so they consume input the main loop never sees. Its Level tracks brace depth.
        /// </summary>
        private RtfParser _parser;
        /// <summary>
        /// Colors in table order. On import the RTF color number indexes this list; on export
        /// FillTables builds it and GetColorKey turns a color back into its position.
        /// </summary>
        private List<Color> _colorTable = new List<Color>();
        /// <summary>
        /// Font number to family name. On export the numbers are assigned in first-seen order,
        /// starting at 0.
        /// </summary>
        private Dictionary<int, string> _fontTable = new Dictionary<int, string>();
        /// <summary>
        /// Font number to charset, null when the font table entry gave no \fcharset. Its keys are
        /// kept in step with _fontTable.
        /// </summary>
        private Dictionary<int, int?> _fontCharset = new Dictionary<int, int?>();
        /// <summary>
        /// One snapshot paragraph per open brace, holding the paragraph and run style in force when
        /// the group opened. A closing brace that brings its depth to zero ends the import.
        /// </summary>
        private Stack<C1Paragraph> _stateStack = new Stack<C1Paragraph>();
        /// <summary>
        /// Maps byte values of \' escapes to characters. It starts as code page 1252 and is
        /// replaced whenever \ansicpg names another code page.
        /// </summary>
        private Dictionary<int, char> _codePage = CodePage.GetCodePage("1252");
        /// <summary>
        /// Export only: the formatting already written to the output. Each element is compared
        /// against it so that only changes are emitted, and it is reset at each paragraph and table
        /// row.
        /// </summary>
        private C1Paragraph _currentStyle;
        /// <summary>
        /// Last \sl value in twips, read by the following \slmult to set the line height; negative
        /// values are taken by magnitude.
        /// </summary>
        private int _lineSpacingParameter;

        /// <summary>
        /// Hyperlink whose result text is still being read, and the parser level at its \fldrslt.
        /// PopState closes the link once the level falls below that value.
        /// </summary>
        private C1Hyperlink _pendingLink;
        private int _pendingLinkLevel;

        /// <summary>
        /// Page size and padding in pixels. ParseDocument seeds them with defaults, and \paperw,
        /// \paperh and the \marg keywords overwrite them.
        /// </summary>
        private C1PageLayout _printPageLayout;

        /// <summary>
        /// Position of the current cell in the row. It is reset by \trowd, by \row and by the first
        /// \cell after a row definition.
        /// </summary>
        private int _cellIndex;
        private int _nestedCellIndex;
        /// <summary>
        /// Right edge in twips of the previous \cellx, used as the left edge of the next defined
        /// cell and as the base of its width. It returns to 0 for each outer row.
        /// </summary>
        private int _preColsWidth;

        /// <summary>
        /// Per nesting depth, how many paragraphs the next \cell or \nestcell will move into its
        /// cell. A value of 0 at depth one means no cell content is pending; \itap adds entries for
        /// deeper tables.
        /// </summary>
        private List<int> _blocksInCell = new List<int>() { 0 };

        /// <summary>
        /// Set when a table is created and cleared by a paragraph break that occurs outside cell
        /// content. It decides whether the next \trowd starts a new table or adds a row.
        /// </summary>
        private bool _isTableStart;
        /// <summary>
        /// Set by \cellx and cleared by the first \cell, marking that cell definitions have just
        /// been read.
        /// </summary>
        private bool _isCellDefStart;
        /// <summary>
        /// True between a row's creation and its \row or \nestrow. A second \trowd in that span
        /// only resets the cell indexes.
        /// </summary>
        private bool _isRowStart;
        /// <summary>
        /// Cells of the outer row being built. \cellx and \cell fill it, \row hands the cells to
        /// the row and then clears the list.
        /// </summary>
        private List<C1TableCell> _cells = new List<C1TableCell>();
        /// <summary>
        /// Vertical merge start cells of the outer table that are still open. Each \trowd adds one
        /// to their RowSpan, and an unmerged cell that follows in the same column takes it back and
        /// closes the merge.
        /// </summary>
        private List<C1TableCell> _mergedRowCells = new List<C1TableCell>();

        /// <summary>
        /// Set by \nesttableprops and cleared by \nestrow; while set, cell handling switches to the
        /// nested lists below.
        /// </summary>
        private bool _isNestedTable;
        /// <summary>
        /// Cells and open merge starts of the nested row being built, used in place of _cells and
        /// _mergedRowCells while _isNestedTable is set.
        /// </summary>
        private List<C1TableCell> _nestedCells = new List<C1TableCell>();
        private List<C1TableCell> _nestedMergedCells = new List<C1TableCell>();

        /// <summary>
        /// True while HandlePicture runs. This lets SkipGroup record any http or https text inside
        /// the picture group as _uriPicture.
        /// </summary>
        private bool _isPicture;
        private Uri _uriPicture;

        private ManualResetEvent _manualReset = new ManualResetEvent(false);
        private int _unicodeSkipCount;

        /// <summary>
        /// Current insertion points during import. New text, runs and paragraphs are attached
        /// relative to these, and table handling moves _lastParagraph or _lastBlock into cells.
        /// </summary>
        private C1Paragraph _lastParagraph;
        private C1Block _lastBlock;
        private C1Inline _lastInline;
        private C1Run _lastRun;
        private C1Table _lastTable;
        private C1TableRow _lastRow;
        /// <summary>
        /// Paragraph that received the latest \pntext. It is held until the next list item or the
        /// end of input, so HandleListItemHeader can adjust its marker run.
        /// </summary>
        private C1Paragraph _lastListItem;

        /// <summary>
        /// Convert RTF string to BeldaTor Object.
        /// </summary>
        /// <param name="rtf">The RTF string.</param>
        /// <returns>The document.</returns>
        public BeldaTor ConvertToDocument(string rtf)
        {
            // Each call builds a fresh BeldaTor and clears the font, color and state tables, so
            // one instance can serve successive conversions that do not overlap.
            return ParseDocument(rtf);
        }

        /// <summary>
        /// Convert BeldaTor Object to RTF string.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>The RTF string.</returns>
        public string ConvertFromDocument(BeldaTor doc)
        {
            // Only reads the document, except that table export records merge origins on merged
            // cells (see RenderTable).
            return GetRtf(doc);
        }

        private BeldaTor ParseDocument(string rtf)
        {
            _unicodeSkipCount = 0;

            // Default print layout in pixels. 816 × 1056 is 8.5 × 11 inches at 96 pixels per inch,
            // with 1.25-inch side padding and 1-inch top and bottom padding. Page keywords in the
            // input overwrite these values.
            _printPageLayout = new C1PageLayout();
            _printPageLayout.Height = 1056;
            _printPageLayout.Width = 816;
            _printPageLayout.Padding = new System.Windows.Thickness(120d, 96d, 120d, 96d);
            _printPageLayout.Background = new SolidColorBrush(Colors.White);
            _printPageLayout.Margin = new System.Windows.Thickness(4d);

            // The document starts with one paragraph holding one empty run, so text arriving
            // before any \par has somewhere to go. PreventCollectionChanged brackets each
            // insertion into the tree.
            _doc = new BeldaTor();
            _doc.FontSize = 11;
            C1Paragraph p = new C1Paragraph();
            p.Margin = new System.Windows.Thickness(10);
            _doc.PreventCollectionChanged = true;
            _doc.Blocks.Add(p);
            _doc.PreventCollectionChanged = false;
            C1Run run = new C1Run();
            p.PreventCollectionChanged = true;
            p.Inlines.Add(run);
            p.PreventCollectionChanged = false;

            // All four insertion points begin at this first paragraph and run.
            _lastBlock = p;
            _lastParagraph = p;
            _lastInline = run;
            _lastRun = run;

            // The font, color and charset tables are shared with export, so they are emptied
            // before the RTF's own tables are read.
            _colorTable.Clear();
            _fontTable.Clear();
            _fontCharset.Clear();
            _stateStack.Clear();
            _parser = new RtfParser(rtf);

            // Main dispatch loop. Braces push or pop a style snapshot, while text, control symbols
            // and keywords go to their handlers, which may consume further tokens themselves.
            RtfToken token = _parser.GetToken();
            while (token != null && token.Type != RtfTokenType.Eof)
            {
                switch (token.Type)
                {
                    case RtfTokenType.GroupStart:
                        PushState();
                        break;
                    case RtfTokenType.GroupEnd:
                        PopState();
                        break;
                    case RtfTokenType.Text:
                        HandleText(token);
                        break;
                    case RtfTokenType.Control:
                        HandleControl(token);
                        break;
                    case RtfTokenType.Keyword:
                        HandleKeyword(token);
                        break;
                }

                // A closing brace that empties the state stack ends the outermost group, so
                // anything after the document's final brace is ignored.
                if (token.Type == RtfTokenType.GroupEnd && _stateStack.Count == 0)
                {
                    break;
                }

                token = _parser.GetToken();
            }

            // A list item still pending at the end of input gets the same marker adjustment that
            // the next \pntext would have given it.
            if (_lastListItem != null)
            {
                HandleListItemHeader();
                _lastListItem = null;
            }

            // Drops a trailing paragraph whose only run is empty, such as the one the last \par
            // creates.
            p = _lastBlock as C1Paragraph;
            if (p != null && p.Inlines.Count == 1)
            {
                run = p.Inlines[0] as C1Run;
                if (run != null && string.IsNullOrEmpty(run.Text))
                {
                    _doc.Blocks.Remove(_lastBlock);
                }
            }

            // Post-processes every top-level table. Cell widths from \cellx become column
            // definitions, and rows with fewer cells get column spans.
            var tables = from e in _doc.Blocks where e is C1Table select e;
            foreach (C1Table table in tables)
            {
                var rows = table.RowGroups[0].Rows;

                // The row with the most cells serves as the column reference; when several rows
                // tie, the first one is used.
                int colCount = rows.Max(e => e.Cells.Count);

                C1TableRow first = rows.Where(e => e.Cells.Count == colCount).First();
                var last = rows.Where(e => e.Cells.Count != colCount);

                // Cells of shorter rows are compared pairwise, by position, with the reference
                // row; a matching left edge with a different width grows the span by one. Example:
                // reference cells sit at left 0, 1440 and 2880, each 96 pixels wide, and a shorter
                // row has cells at left 0 (192 wide) and at 2880. The first pair matches on left
                // edge but not width, so its span grows. The second pair compares 2880 with 1440
                // and is left alone.
                if (last.Count() > 0)
                {
                    foreach (var l in last)
                    {
                        int lj = 0;
                        for (int i = 0; i < first.Cells.Count; i++)
                        {
                            if (lj == l.Cells.Count) break;
                            C1TableCell c = l.Cells[lj];
                            C1TableCell fc = first.Cells[i];
                            if (c.Left == fc.Left && c.Width != fc.Width)
                            {
                                c.ColumnSpan += 1;
                            }
                            lj++;
                        }
                    }
                }

                // Adds one column per reference cell, carrying that cell's pixel width. Afterwards
                // every cell width becomes Auto, so layout follows the columns.
                foreach (var cell in first.Cells)
                {
                    table.PreventCollectionChanged = true;
                    table.Columns.Add(new C1TableColumn() { Width = cell.Width });
                    table.PreventCollectionChanged = false;
                }

                foreach (var r in rows)
                {
                    foreach (var c in r.Cells)
                    {
                        c.Width = C1Length.Auto;
                    }
                }
            }

            // Attached last, so page keywords anywhere in the input have already been applied.
            _doc.PrintPageLayout = _printPageLayout;

            return _doc;
        }

        /// <summary>
        /// Text tokens always extend the current run; see AddText.
        /// </summary>
        private void HandleText(RtfToken token)
        {
            AddText(token.Value);
        }

        private void HandleControl(RtfToken token)
        {
            switch (token.Value)
            {
                // Hex escape \'hh. Values of 128 and above go through the current code page when
                // it maps them; lower or unmapped values become the Unicode character with the
                // same number.
                case "'":
                    char mapped;
                    if (token.Parameter >= 128 && _codePage != null && _codePage.TryGetValue(token.Parameter, out mapped))
                    {
                        AddText(mapped.ToString());
                    }
                    else
                    {
                        AddText(((char)token.Parameter).ToString());
                    }
                    break;
                // A control symbol for a line break is handled as a paragraph break. Inside cell
                // content it counts one more paragraph for the pending \cell; outside a table it
                // ends table mode.
                case "\n":
                    if (_blocksInCell[_blocksInCell.Count - 1] != 0)
                    {
                        _blocksInCell[_blocksInCell.Count - 1]++;
                    }
                    else
                    {
                        _isTableStart = false;
                    }

                    // While still in table mode, the new paragraph does not inherit the previous
                    // paragraph and run style.
                    if (_isTableStart)
                    {
                        this.GetNewParagraph(false);
                    }
                    else
                    {
                        this.GetNewParagraph();
                    }
                    break;
                default:
                    // Other control symbols are only echoed to the console and add nothing to the
                    // document.
                    Console.WriteLine(token.Value);
                    break;
            }
        }

        private void HandleKeyword(RtfToken token)
        {
            switch (token.Value)
            {
                // Switches the byte-to-character table used by later \' escapes.
                case "ansicpg": // Code page
                    _codePage = CodePage.GetCodePage(token.Parameter.ToString());
                    break;
                case "colortbl": // Color table
                    HandleColorTable(token);
                    break;
                // After the font table has been read, font 0 becomes the document's default family
                // and charset.
                case "fonttbl": // Font table
                    HandleFontTable(token);
                    string fontFamily;
                    if (_fontTable.TryGetValue(0, out fontFamily))
                    {
                        _doc.FontFamily = new FontFamily(fontFamily);
                        _doc.Charset = GetCharset(0);
                    }
                    break;
                case "field":
                    HandleField(token);
                    break;
                // \pntext marks the current paragraph as a list item; the previous item, if any,
                // is finished first.
                case "pntext":
                    if (_lastListItem == null)
                    {
                        _lastListItem = _lastParagraph;
                    }
                    else
                    {
                        HandleListItemHeader();
                        _lastListItem = _lastParagraph;
                    }
                    break;
                case "pict":
                    HandlePicture(token);
                    break;
                // \par counts one more paragraph for the pending cell when cell content is open,
                // and otherwise ends table mode. It then starts a paragraph styled like the last
                // one.
                case "par":
                    if (_blocksInCell[_blocksInCell.Count - 1] != 0)
                    {
                        _blocksInCell[_blocksInCell.Count - 1]++;
                    }
                    else
                    {
                        _isTableStart = false;
                    }
                    GetNewParagraph();
                    break;
                // Paragraph background from the color table; out-of-range numbers fall back as
                // GetColor describes.
                case "cbpat":
                    _lastParagraph.Background = new SolidColorBrush(GetColor(token.Parameter));
                    break;
                // Character formatting changes start a new run unless the current run is still
                // empty, so earlier text keeps its old formatting.
                case "super":
                    GetNewRun().VerticalAlignment = C1VerticalAlignment.Super;
                    break;
                case "sub":
                    GetNewRun().VerticalAlignment = C1VerticalAlignment.Sub;
                    break;
                case "nosupersub":
                    GetNewRun().VerticalAlignment = C1VerticalAlignment.Baseline;
                    break;
                // paragraph handling
                case "ql": // align left
                    _lastParagraph.TextAlignment = C1TextAlignment.Left;
                    break;
                case "qc": // align center
                    _lastParagraph.TextAlignment = C1TextAlignment.Center;
                    break;
                case "qr": // align right
                    _lastParagraph.TextAlignment = C1TextAlignment.Right;
                    break;
                case "qj": // align justified
                    _lastParagraph.TextAlignment = C1TextAlignment.Justify;
                    break;
                // Paragraph spacing and indents arrive in twips and become pixel margins on the
                // current paragraph, one side at a time: \sb240 sets the top margin to about 16
                // pixels and keeps the other three.
                case "sb": // space before paragraph (twips)
                    Thickness mb = _lastParagraph.Margin;
                    float top = token.Parameter * TWIP_TO_PIXEL;
                    _lastParagraph.Margin = new Thickness(mb.Left, top, mb.Right, mb.Bottom);
                    break;
                case "sa": // space after paragraph (twips)
                    Thickness ma = _lastParagraph.Margin;
                    float bottom = token.Parameter * TWIP_TO_PIXEL;
                    _lastParagraph.Margin = new Thickness(ma.Left, ma.Top, ma.Right, bottom);
                    break;
                case "li": // left indent (twips)
                    Thickness mai = _lastParagraph.Margin;
                    float li = token.Parameter * TWIP_TO_PIXEL;
                    _lastParagraph.Margin = new Thickness(li, mai.Top, mai.Right, mai.Bottom);
                    break;
                case "ri": // right indent (twips)
                    Thickness mi = _lastParagraph.Margin;
                    float ri = token.Parameter * TWIP_TO_PIXEL;
                    _lastParagraph.Margin = new Thickness(mi.Left, mi.Top, ri, mi.Bottom);
                    break;
                // Only remembered here; the line height is applied when \slmult follows.
                case "sl": // line spacing (twips)
                    _lineSpacingParameter = token.Parameter;
                    break;
                // \slmult1 treats \sl as a multiple of 240 twips, so \sl360\slmult1 gives 1.5. Any
                // other parameter treats it as an exact height: 360 twips is 18 points, or 24
                // pixels, and divided by a 16-pixel font size on the current inline this gives
                // 1.5. Nothing happens while the last \sl read was 0 or none has been read.
                case "slmult":
                    if (_lineSpacingParameter != 0)
                    {
                        var p = _lastParagraph;
                        if (token.Parameter == 1) // multiple
                        {
                            p.LineHeight = Math.Abs(_lineSpacingParameter / 240f);
                        }
                        else // exactly
                        {
                            double h = (Math.Abs(_lineSpacingParameter) / 20f) / 72 * 96;
                            p.LineHeight = h / _lastInline.FontSize;
                        }
                    }
                    break;
                // character handling
                case "f": // font
                    var run = GetNewRun();
                    run.FontFamily = new FontFamily(GetFont(token.Parameter));
                    run.Charset = GetCharset(token.Parameter);
                    break;
                // \fs is in half-points: \fs24 is 12 points, and 12 / 72 × 96 gives 16 pixels.
                case "fs": // font size
                    GetNewRun().FontSize = (token.Parameter / 2f) / 72 * 96;
                    break;
                case "cf": // foreground color
                    GetNewRun().Foreground = new SolidColorBrush(GetColor(token.Parameter));
                    break;
                // \highlight0 clears the run background; a positive number picks a color table
                // entry.
                case "highlight":
                    var run2 = GetNewRun();
                    var color = token.Parameter > 0 ? new SolidColorBrush(GetColor(token.Parameter)) : null;
                    run2.Background = color;
                    break;
                // Toggle keywords: a bare \b or \b1 turns bold on and \b0 turns it off; \i works
                // the same way.
                case "b": // bold
                    GetNewRun().FontWeight = token.HasParameter && token.Parameter == 0 ? FontWeights.Normal : FontWeights.Bold;
                    break;
                case "i": // italic
                    GetNewRun().FontStyle = token.HasParameter && token.Parameter == 0 ? FontStyles.Normal : FontStyles.Italic;
                    break;
                // All underline variants map to a single plain underline, and \strike maps to
                // strikethrough. A zero parameter removes the decoration instead of adding it.
                case "ul": case "uld": case "uldash": case "uldashd": case "uldashdd": case "uldb": case "strike":
                    C1TextDecorationCollection decorations = token.Value == "strike" ? C1TextDecorations.Strikethrough : C1TextDecorations.Underline;
                    ChangeTextDecorations(decorations, token.HasParameter && token.Parameter == 0);
                    break;
                case "ulnone":
                    ChangeTextDecorations(C1TextDecorations.Underline, true);
                    break;
                // default settings
                case "pard":
                    // \pard clears the current paragraph's own formatting and restores the
                    // 10-pixel bottom margin that new paragraphs get.
                    _lastParagraph.Style.Clear();
                    _lastParagraph.Margin = new Thickness(0, 0, 0, 10);
                    break;
                case "plain":
                    // \plain clears the style of the current inline itself rather than starting a
                    // new run.
                    _lastInline.Style.Clear();
                    break;
                // unicode
                case "uc":
                    _unicodeSkipCount = token.Parameter - 1;
                    break;
                case "u": // unicode
                    AddText(new string((char)token.Parameter, 1));
                    for (int i = 0; i < _unicodeSkipCount; i++)
                    {
                        token = _parser.GetToken();
                    }
                    break;
                case "tab":
                    AddText("\t");
                    break;
                case "line":
                // Line and page breaks both become a newline inside the current run, not a new
                // paragraph.
                case "page":
                    AddText("\n");
                    break;
                case "emdash":
                    AddText("—");
                    break;
                case "endash":
                case "_":
                    AddText("-");
                    break;
                case "emspace":
                case "enspace":
                case "~":
                    AddText(" ");
                    break;
                case "bullet":
                    AddText("●");
                    break;
                case "lquote":
                    AddText("‘");
                    break;
                case "rquote":
                    AddText("’");
                    break;
                case "ldblquote":
                    AddText("“");
                    break;
                case "rdblquote":
                    AddText("”");
                    break;
                case "chdate":
                case "chdpa":
                    // Date and time fields are replaced by the time of parsing, in the current
                    // culture's short or long formats.
                    AddText(DateTime.Today.ToShortDateString());
                    break;
                case "chdpl":
                    AddText(DateTime.Today.ToLongDateString());
                    break;
                case "chtime":
                    AddText(DateTime.Now.ToShortTimeString());
                    break;
                case "*":
                    // Destination groups marked \* are skipped entirely unless the next token is
                    // \shppict. In that case the contents are read normally, so pictures inside it
                    // are kept.
                    RtfToken tgroup = _parser.PeekToken();
                    if (tgroup == null || tgroup.Value != "shppict")
                    {
                        SkipGroup();
                        // The group's opening brace pushed a state, which its skipped end pops.
                        PopState();
                    }
                    break;
                // ignored groups
                case "nonshppict":
                case "stylesheet":
                case "info":
                case "header": case "footer": case "headerl": case "headerr": case "headerf": case "footerl": case "footerr": case "footerf":
                    // These groups' content is never imported. Each is skipped through its closing
                    // brace, and the state pushed by its opening brace is then popped.
                    SkipGroup();
                    PopState();
                    break;
                // print page layout
                case "paperw":
                    // Page size and margins arrive in twips and are truncated to whole pixels:
                    // \paperw12240 gives 816 and \margl1800 gives 120.
                    _printPageLayout.Width = (int)(token.Parameter * TWIP_TO_PIXEL);
                    break;
                case "paperh":
                    _printPageLayout.Height = (int)(token.Parameter * TWIP_TO_PIXEL);
                    break;
                case "margl":
                    {
                        Thickness m = _printPageLayout.Padding;
                        int margin = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(margin, m.Top, m.Right, m.Bottom);
                        break;
                    }
                case "margt":
                    {
                        Thickness m = _printPageLayout.Padding;
                        int margin = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(m.Left, margin, m.Right, m.Bottom);
                        break;
                    }
                case "margr":
                    {
                        Thickness m = _printPageLayout.Padding;
                        int margin = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(m.Left, m.Top, margin, m.Bottom);
                        break;
                    }
                case "margb":
                    {
                        Thickness m = _printPageLayout.Padding;
                        int margin = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(m.Left, m.Top, m.Right, margin);
                        break;
                    }
                // table
                case "trowd": // start row definition
                    // \trowd opens a row definition. If a row is already open, it only resets the
                    // cell indexes. Otherwise outer rows restart the \cellx origin, and a table in
                    // progress gets a new row while anything else starts a new table with cleared
                    // merge tracking. Every open merge start then grows by one row.
                    _cellIndex = 0;
                    _nestedCellIndex = 0;
                    if (_isRowStart) break;
                    if (!_isNestedTable)
                    {
                        _preColsWidth = 0;
                    }
                    if (_isTableStart == false)
                    {
                        _mergedRowCells.Clear();
                        GetNewTable();
                    }
                    else
                    {
                        GetNewRow();
                    }
                    // Merge starts have IsEndMerged false, cells that were never merged keep null,
                    // and continuation cells have true, so only starts are extended here.
                    var mergedCells = _isNestedTable ? _nestedMergedCells : _mergedRowCells;
                    if (mergedCells.Count > 0)
                    {
                        foreach (var mc in mergedCells)
                        {
                            if (mc.IsEndMerged == false && mc.IsEndMerged != null)
                            {
                                mc.RowSpan += 1;
                            }
                        }
                    }
                    break;

                case "trql": // table row alignment - left
                    // Row alignment applies to the row created by the latest \trowd.
                    _lastRow.TextAlignment = C1TextAlignment.Left;
                    break;
                case "trqc": // table row alignment - center
                    _lastRow.TextAlignment = C1TextAlignment.Center;
                    break;
                case "trqr": // table row alignment - right
                    _lastRow.TextAlignment = C1TextAlignment.Right;
                    break;
                case "trqj": // table row alignment - justified
                    _lastRow.TextAlignment = C1TextAlignment.Justify;
                    break;
                case "trrh": // table row height
                    // Row height in twips, converted to a pixel length.
                    _lastRow.Height = new C1Length(token.Parameter * TWIP_TO_PIXEL);
                    break;
                case "clbrdrt": // table cell border top
                case "clbrdrr": // table cell border right
                case "clbrdrb": // table cell border bottom
                case "clbrdrl": // table cell border left
                    // All four border keywords share one handler. It reads the side from the
                    // keyword's last letter, and the width and color from the \brdr keywords that
                    // follow.
                    HandleCellBorder(token);
                    break;
                case "clvertalc": // vertical align - center
                    // Vertical alignment keywords apply to the cell being defined, creating it if
                    // needed.
                    GetCell(_cellIndex, false).VerticalAlignment = C1VerticalAlignment.Middle;
                    break;
                case "clvertalb": // vertical align - bottom
                    GetCell(_cellIndex, false).VerticalAlignment = C1VerticalAlignment.Bottom;
                    break;
                case "clvertalt": // vertical align - top
                    GetCell(_cellIndex, false).VerticalAlignment = C1VerticalAlignment.Top;
                    break;
                case "cellx": // table cellx
                    // \cellx gives the cell's right edge in twips, measured from the row's left. A
                    // cell without a width yet gets left = previous edge and width = the
                    // difference in pixels: \cellx2880 then \cellx5760 yield cells at left 0 and
                    // 2880, each 192 pixels wide. A fresh cell is then appended to the list and
                    // the index moves on.
                    _isCellDefStart = true;
                    var defCell = GetCell(_cellIndex, false);
                    var width = defCell.Width;
                    if (width.IsAuto)
                    {
                        defCell.Left = _preColsWidth;
                        defCell.Width = new C1Length((int)((token.Parameter - _preColsWidth) * TWIP_TO_PIXEL));
                        _preColsWidth = token.Parameter;
                    }
                    GetNewCell(false);
                    _cellIndex++;
                    break;
                case "intbl":
                    // \intbl marks the paragraph as cell content of the outer table, so the next
                    // \cell moves at least this paragraph. It has no effect inside nested tables.
                    if (_isNestedTable == true) break;
                    _blocksInCell[0] = 1;
                    break;
                case "itap":
                    // \itapN is the nesting depth. A depth beyond the list's length adds one entry
                    // starting at 1; otherwise the count for depth N grows by one. Values of 0 or
                    // less are ignored.
                    if (token.Parameter <= 0) break;
                    if (_blocksInCell.Count < token.Parameter)
                    {
                        _blocksInCell.Add(1);
                    }
                    else
                    {
                        _blocksInCell[token.Parameter - 1] += 1;
                    }
                    break;

                case "clvmgf": // merge cell start
                    var startCell = GetCell(_cellIndex, false);
                    if (_mergedRowCells.Contains(startCell)) break;
                    startCell.IsEndMerged = false;
                    startCell.BeginIndexOfColSpan = _cellIndex;
                    // A new merge in the same column ends the previous one, which this row was
                    // counted in.
                    var previousStart = _mergedRowCells.Where(e => e.BeginIndexOfColSpan == _cellIndex).FirstOrDefault();
                    if (previousStart != null)
                    {
                        previousStart.RowSpan -= 1;
                        _mergedRowCells.Remove(previousStart);
                    }
                    _mergedRowCells.Add(startCell);
                    break;
                case "clvmrg": // merge cell
                    var mergeCell = GetCell(_cellIndex, false);
                    if (_mergedRowCells.Contains(mergeCell)) break;
                    mergeCell.IsEndMerged = true;
                    // The start cell stays tracked, so each later row extends it until a cell
                    // without a merge flag, or a new merge start, in its column ends it.
                    break;

                case "cell": // table cell
                case "nestcell": // nested table cell
                    // \cell and \nestcell close a cell. The last N blocks, where N is the pending
                    // count at the current depth (at least 1), move from the document into the
                    // cell. A new paragraph then starts and the count returns to 1.
                    bool nested = token.Value == "nestcell";
                    // Cellx and cell have to be paired.
                    if (_isCellDefStart == true)
                    {
                        _isCellDefStart = false;
                        _cellIndex = 0;
                        _nestedCellIndex = 0;
                    }
                    if (nested)
                    {
                        GetNewCell(true);
                    }
                    else
                    {
                        // Content may arrive for a cell that no \cellx defined, so a cell is added
                        // to hold it.
                        if (_cells.Count < (_cellIndex + 1))
                        {
                            GetNewCell(false);
                        }
                    }
                    if (_blocksInCell[_blocksInCell.Count - 1] == 0)
                    {
                        _blocksInCell[_blocksInCell.Count - 1] = 1;
                    }
                    // Each pass removes the newest block and inserts it at the front of the cell,
                    // so several paragraphs keep their order. The insertion points then move back
                    // to whatever remains at the end of the document. Outer cells take the last
                    // paragraph, nested cells the last block of any kind.
                    for (int lj = 0; lj < _blocksInCell[_blocksInCell.Count - 1]; lj++)
                    {
                        C1Block bk = null;
                        if (_isNestedTable)
                        {
                            bk = _lastBlock;
                        }
                        else
                        {
                            bk = _lastParagraph;
                        }
                        if (bk != null)
                        {
                            _doc.Children.Remove(bk);
                            if (nested)
                            {
                                GetCell(_nestedCellIndex, true).Children.Insert(0, bk);
                            }
                            else
                            {
                                GetCell(_cellIndex, false).Children.Insert(0, bk);
                            }
                        }
                        _lastBlock = _doc.Blocks.LastOrDefault();
                        _lastParagraph = GetLastParagraph();
                    }
                    GetNewParagraph();
                    _blocksInCell[_blocksInCell.Count - 1] = 1;
                    // When the next token starts a new row definition, the indexes are reset here;
                    // otherwise the next cell's content goes to the following index.
                    if (_parser.PeekToken().Value == "trowd")
                    {
                        _cellIndex = 0;
                        _nestedCellIndex = 0;
                    }
                    else
                    {
                        if (nested)
                        {
                            _nestedCellIndex++;
                        }
                        else
                        {
                            _cellIndex++;
                        }
                    }
                    break;
                case "row": // table row
                case "nestrow": // table row
                    // \row and \nestrow hand the collected cells to the current row in order, up
                    // to the number of cells closed, leaving out merge continuations. An unmerged
                    // cell in a column whose merge is open ends that merge: RowSpan drops by the
                    // one this row's \trowd added, and tracking stops. Example: a start in row 0
                    // spans 1, and the \trowd of rows 1 and 2 raise it to 3. Row 1's cell is a
                    // continuation and row 2's is plain, so the span ends at 2.
                    if (!_isNestedTable)
                    {
                        _preColsWidth = 0;
                        _blocksInCell[0] = 0;
                    }
                    _isRowStart = false;
                    var refCells = _isNestedTable ? _nestedCells : _cells;
                    for (int i = 0; i < _cellIndex && i < refCells.Count; i++)
                    {
                        if (refCells[i].IsEndMerged == false || refCells[i].IsEndMerged == null)
                        {
                            _lastRow.PreventCollectionChanged = true;
                            _lastRow.Children.Add(refCells[i]);
                            _lastRow.PreventCollectionChanged = false;
                            var fc = _mergedRowCells.Where(e => e.BeginIndexOfColSpan == i).FirstOrDefault();
                            if (fc != null)
                            {
                                if (refCells[i].IsEndMerged == null)
                                {
                                    fc.RowSpan -= 1;
                                    if (_isNestedTable)
                                    {
                                        _nestedMergedCells.Remove(fc);
                                    }
                                    else
                                    {
                                        _mergedRowCells.Remove(fc);
                                    }
                                }
                            }
                        }
                    }
                    // Leaving a nested row returns to outer-table mode; the list of used cells is
                    // emptied either way.
                    if (token.Value == "nestrow")
                    {
                        _nestedCellIndex = 0;
                        _isNestedTable = false;
                    }
                    else
                    {
                        _cellIndex = 0;
                    }
                    refCells.Clear();
                    break;
                case "nesttableprops":
                    // \nesttableprops counts the nested table as one more block for the enclosing
                    // cell and switches to nested mode.
                    if (_blocksInCell.Count > 1)
                    {
                        _blocksInCell[_blocksInCell.Count - 2] += 1;
                    }
                    _isNestedTable = true;
                    break;
                case "nonesttables":
                    // The content of \nonesttables is discarded up to, but not including, its
                    // closing brace, which the main loop then pops.
                    while (_parser.PeekToken().Type != RtfTokenType.GroupEnd)
                    {
                        _parser.GetToken();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the color table group after \colortbl. Color keywords accumulate components, and
        /// each text token (the ';' that ends an entry) appends an opaque color and resets the
        /// components to black. An entry with no keywords, such as a leading ';', therefore becomes
        /// black at index 0. The closing brace ends the table and pops the state that the group's
        /// brace pushed.
        /// </summary>
        private void HandleColorTable(RtfToken token)
        {
            Byte red = 0, green = 0, blue = 0;
            bool done = false;
            while (!done)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "red":
                                red = (byte)token.Parameter;
                                break;
                            case "green":
                                green = (byte)token.Parameter;
                                break;
                            case "blue":
                                blue = (byte)token.Parameter;
                                break;
                        }
                        break;

                    case RtfTokenType.Eof:
                    case RtfTokenType.GroupEnd:
                        done = true;
                        PopState();
                        break;

                    case RtfTokenType.Text:
                        _colorTable.Add(Color.FromArgb(255, red, green, blue));
                        red = green = blue = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the font table that follows \fonttbl, tracking brace depth relative to the level
        /// on entry. \fN starts an entry and \fcharsetN records its charset. Text at the table or
        /// entry level, stripped of trailing ';', names the font. Deeper groups are skipped, and a
        /// closing brace that drops below the entry level ends the table and pops its state.
        /// </summary>
        private void HandleFontTable(RtfToken token)
        {
            int start = _parser.Level;
            int key = 0;
            bool done = false;
            while (!done)
            {
                token = _parser.GetToken();

                switch (token.Type)
                {
                    case RtfTokenType.Keyword:
                        if (token.Value == "f")
                        {
                            key = token.Parameter;
                            // A new entry starts with no charset, so entries without \fcharset are
                            // exported without one.
                            _fontCharset[key] = null;
                        }
                        if (token.Value == "fcharset")
                        {
                            _fontCharset[key] = token.Parameter;
                        }
                        break;

                    case RtfTokenType.Text:
                        // add font name to dictionary; also removes separating semicolons
                        if ((_parser.Level == start + 1) || (_parser.Level == start))
                        {
                            string fontName = token.Value.TrimEnd(';');
                            // Empty names, such as a lone ';', leave the entry unchanged. A later
                            // piece of text for the same key replaces the earlier name.
                            if (!string.IsNullOrEmpty(fontName))
                            {
                                _fontTable[key] = fontName;
                            }
                        }
                        break;

                    case RtfTokenType.GroupEnd:
                        if (_parser.Level < start)
                        {
                            done = true;
                            PopState();
                        }
                        break;

                    case RtfTokenType.GroupStart:
                        if (_parser.Level > start + 1)
                        {
                            SkipGroup();
                        }
                        break;

                    case RtfTokenType.Eof:
                        done = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a \field group up to its \fldrslt. After \fldinst, it collects the first non-empty
        /// trimmed text and any text tokens directly behind it. For a HYPERLINK instruction a link
        /// is created and styled like the current inline. The link is inserted before the
        /// paragraph's last inline and remembered as pending, so PopState can move the result text
        /// into it. Groups opened inside are pushed and popped to keep the state stack in step.
        /// </summary>
        private void HandleField(RtfToken token)
        {
            bool found = false;
            var result = new List<string>();

            bool done = false;
            while (!done)
            {
                token = _parser.GetToken();

                switch (token.Type)
                {
                    case RtfTokenType.Text:
                        if (found)
                        {
                            string val = token.Value.Trim();
                            if (val.Length > 0)
                            {
                                result.Add(val);
                                while (_parser.PeekToken().Type == RtfTokenType.Text)
                                {
                                    token = _parser.GetToken();
                                    result.Add(token.Value.Trim());
                                }
                                found = false;
                            }
                        }
                        break;
                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "fldinst":
                                found = true;
                                break;
                            case "fldrslt":
                                if (result.Count > 0 && result[0].StartsWith("HYPERLINK", StringComparison.OrdinalIgnoreCase))
                                {
                                    var link = new C1Hyperlink();
                                    // The address is the instruction after its nine-letter
                                    // keyword, trimmed of spaces and quotes; a colon makes it
                                    // absolute, anything else relative. A third collected piece
                                    // supplies the target name after its first three characters
                                    // are dropped. Errors while building the address are
                                    // swallowed, and the link keeps whatever was set before the
                                    // error.
                                    string url = result[0].Substring(9).Trim(' ', '"');
                                    if (url.Length > 0)
                                    {
                                        try
                                        {
                                            if (url.IndexOf(':') > -1)
                                            {
                                                link.NavigateUri = new Uri(url, UriKind.Absolute);
                                            }
                                            else
                                            {
                                                link.NavigateUri = new Uri(url, UriKind.Relative);
                                            }
                                            if (result.Count == 3)
                                            {
                                                link.TargetName = result[2].Substring(3).Trim(' ', '"');
                                            }
                                        }
                                        catch { }
                                    }
                                    CopyStyle(link, _lastInline);
                                    _pendingLink = link;
                                    _pendingLinkLevel = _parser.Level;
                                    ProxyCollection<C1Inline> inlines = _lastParagraph.Inlines;
                                    // Inserting before the paragraph's last inline keeps the
                                    // current run after the link, so the result text that follows
                                    // can later be moved into it.
                                    inlines.Insert(inlines.Count - 1, link);
                                }
                                done = true;
                                break;
                        }
                        break;
                    case RtfTokenType.GroupStart:
                        PushState();
                        break;
                    case RtfTokenType.GroupEnd:
                        PopState();
                        break;
                    case RtfTokenType.Eof:
                        done = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a \pict group into an image container added to the current paragraph. Goal sizes
        /// become the container's pixel size, and nested groups are skipped while _isPicture lets
        /// SkipGroup pick up an image address. The first text token is decoded as hex image data.
        /// The image loads from that address when one was found, otherwise from the decoded bytes,
        /// and the bytes and format are attached to it for export.
        /// </summary>
        private void HandlePicture(RtfToken token)
        {
            var container = new C1InlineUIContainer();
            container.ContentTemplate = ImageAttach.ImageTemplate;
            CopyStyle(container, _lastInline);
            container.IsEditable = false;
            _isPicture = true;
            _uriPicture = null;

            bool done = false;
            while (!done)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "picwgoal":
                                container.Width = new C1Length(token.Parameter * TWIP_TO_PIXEL);
                                break;
                            case "pichgoal":
                                container.Height = new C1Length(token.Parameter * TWIP_TO_PIXEL);
                                break;
                        }
                        break;
                    case RtfTokenType.Text:
                        string text = token.Value;
                        bool isPng = true;
                        // The data is cut at the first match of a hex signature. The first pattern
                        // marks it as PNG and the other two as JPEG; with no match, no image is
                        // built from the text.
                        int n = text.IndexOf("89504e470d0a1a0a", StringComparison.OrdinalIgnoreCase);
                        if (n < 0)
                        {
                            isPng = false;
                            n = text.IndexOf("ffd8ffe000104a464946", StringComparison.OrdinalIgnoreCase);
                        }
                        if (n < 0)
                        {
                            n = text.IndexOf("ffd8", StringComparison.OrdinalIgnoreCase);
                        }
                        if (n > -1)
                        {
                            text = text.Substring(n);
                            // Two hex digits make one byte, starting at the match; an odd trailing
                            // digit is dropped by the integer division.
                            byte[] picdata = new byte[text.Length / 2];
                            for (int i = 0; i < picdata.Length; i++)
                            {
                                picdata[i] = GetByte(text, i << 1);
                            }
                            // Decoding failures are swallowed and leave the container empty.
                            try
                            {
                                BitmapImage bmp = new BitmapImage();
                                if (_isPicture && _uriPicture != null)
                                {
                                    bmp.UriSource = _uriPicture;
                                    bmp.SetValue(ImageAttach.IsUriSourceProperty, true);
                                }
                                else
                                {
                                    bmp.SetSource(new MemoryStream(picdata));
                                }
                                ImageAttach.SetStream(bmp, picdata);
                                ImageAttach.SetFormat(bmp, isPng ? "image/png" : "image/jpeg");
                                container.Content = bmp;
                            }
                            catch { }
                        }
                        // The first text token ends the loop; the group's closing brace is then
                        // handled by the main loop.
                        done = true;
                        break;
                    case RtfTokenType.GroupStart:
                        SkipGroup();
                        break;
                    case RtfTokenType.GroupEnd:
                        PopState();
                        done = true;
                        break;
                    case RtfTokenType.Eof:
                        done = true;
                        break;
                }
            }
            // When an address was found but no image was built from the data, the image is loaded
            // from the address alone.
            if (_isPicture && _uriPicture != null && container.Content == null)
            {
                try
                {
                    BitmapImage bmp = new BitmapImage();
                    bmp.UriSource = _uriPicture;
                    bmp.SetValue(ImageAttach.IsUriSourceProperty, true);
                    container.Content = bmp;
                }
                catch { }
            }
            // The container becomes the current inline, so any following text starts a new run
            // after it.
            var p = _lastParagraph;

            _lastInline = container;
            p.PreventCollectionChanged = true;
            p.Inlines.Add(container);
            p.PreventCollectionChanged = false;
            _isPicture = false;
            _uriPicture = null;
        }

        /// <summary>
        /// Handles cell border.
        /// <see cref="http://www.biblioscape.com/rtf15_spec.htm#Heading45"/>
        /// </summary>
        /// <param name="token">RtfToken</param>
        private void HandleCellBorder(RtfToken token)
        {
            // The side is the keyword's last letter: t, r, b or l. The loop consumes every
            // following token whose value begins with brd. \brdrw sets that side's width (\brdrw15
            // gives 1 pixel), \brdrcf sets the cell's single border color for all sides, and other
            // \brdr keywords have no effect.
            string borderType = token.Value.Substring(token.Value.Length - 1);
            while (_parser.PeekToken().Value == null || _parser.PeekToken().Value.StartsWith("brd"))
            {
                var cell = GetCell(_cellIndex, false);
                token = _parser.GetToken();
                if (token.Value == "brdrw") // brdrw – Border width
                {
                    var m = cell.BorderThickness;
                    float thickness = token.Parameter * TWIP_TO_PIXEL;
                    switch (borderType)
                    {
                        case "t":
                            cell.BorderThickness = new Thickness(m.Left, thickness, m.Right, m.Bottom);
                            break;
                        case "r":
                            cell.BorderThickness = new Thickness(m.Left, m.Top, thickness, m.Bottom);
                            break;
                        case "b":
                            cell.BorderThickness = new Thickness(m.Left, m.Top, m.Right, thickness);
                            break;
                        case "l":
                            cell.BorderThickness = new Thickness(thickness, m.Top, m.Right, m.Bottom);
                            break;
                    }
                }
                else if (token.Value == "brdrcf")
                {
                    cell.BorderBrush = new SolidColorBrush(GetColor(token.Parameter));
                }
            }
        }

        /// <summary>
        /// Adds or removes one decoration on the current run, or on a new run when the current one
        /// has text. It builds a new collection instead of editing the run's existing one, and uses
        /// only the first entry of the collection passed in. Removing the last decoration leaves
        /// null, and adding one already present keeps the old collection. The run is only assigned
        /// when the result differs.
        /// </summary>
        private void ChangeTextDecorations(C1TextDecorationCollection decorations, bool isRemoved)
        {
            var tds = new C1TextDecorationCollection();
            var run = GetNewRun();
            if (isRemoved)
            {
                if (run.TextDecorations != null && run.TextDecorations.Count > 0)
                {
                    foreach (var td in run.TextDecorations)
                    {
                        tds.Add(td);
                    }
                    tds.Remove(decorations[0]);
                }

                if (tds.Count == 0) tds = null;
            }
            else
            {
                if (run.TextDecorations == null)
                {
                    tds.Add(decorations[0]);
                }
                else if (!run.TextDecorations.Contains(decorations[0]))
                {
                    foreach (var td in run.TextDecorations)
                    {
                        tds.Add(td);
                    }
                    tds.Add(decorations[0]);
                }
                else
                {
                    tds = run.TextDecorations;
                }
            }
            if (run.TextDecorations != tds)
            {
                run.TextDecorations = tds;
            }
        }

        /// <summary>
        /// When both the first and last children of the list item are runs, the first run (its
        /// marker text from \pntext) takes the font size of the last.
        /// </summary>
        private void HandleListItemHeader()
        {
            C1Run firstRun = _lastListItem.Children.FirstOrDefault() as C1Run;
            C1Run lastRun = _lastListItem.Children.LastOrDefault() as C1Run;

            if (firstRun != null && lastRun != null)
            {
                firstRun.FontSize = lastRun.FontSize;
            }
        }

        /// <summary>
        /// Decodes the two hex digits at s[i] and s[i+1] into one byte: "3f" gives 3 × 16 + 15 =
        /// 63.
        /// </summary>
        private static byte GetByte(string s, int i)
        {
            return (byte)((GetByte(s[i]) << 4) | GetByte(s[i + 1]));
        }

        /// <summary>
        /// Digits give 0 to 9; any other character is lowercased and counted from 'a' as 10, so 'F'
        /// gives 15.
        /// </summary>
        private static byte GetByte(char c)
        {
            if (Char.IsDigit(c))
                return (byte)(c - '0');
            return (byte)(Char.ToLower(c) - 'a' + 10);
        }

        /// <summary>
        /// Text joins the current run when the current inline is a run. After a picture or a link,
        /// a new run styled like that inline is started.
        /// </summary>
        private void AddText(String text)
        {
            C1Run r = _lastInline as C1Run;
            if (r != null)
            {
                r.Text = r.Text + text;
            }
            else
            {
                GetNewRun().Text = text;
            }
        }

        /// <summary>
        /// Returns the current run if it is still empty, so consecutive formatting keywords change
        /// one run instead of piling up empty ones. Otherwise it appends a new run to the current
        /// paragraph.
        /// </summary>
        private C1Run GetNewRun()
        {
            return GetNewRun(true);
        }

        /// <summary>
        /// PopState passes copyStyle false and then applies the saved style itself.
        /// </summary>
        private C1Run GetNewRun(bool copyStyle)
        {
            var lastInline = _lastInline;
            C1Run run = lastInline as C1Run;
            if (run != null && string.IsNullOrEmpty(run.Text))
            {
                return run;
            }
            var newRun = new C1Run();
            var p = _lastParagraph;
            p.PreventCollectionChanged = true;
            p.Inlines.Add(newRun);
            p.PreventCollectionChanged = false;
            if (copyStyle)
            {
                CopyStyle(newRun, lastInline);
            }
            _lastInline = newRun;
            _lastRun = newRun;
            return newRun;
        }

        private C1Paragraph GetNewParagraph()
        {
            return GetNewParagraph(true);
        }

        /// <summary>
        /// Appends a paragraph holding one empty run and makes both current. With copyStyle, the
        /// run takes the last inline's style, and the paragraph gets a 10-pixel bottom margin and
        /// the last paragraph's style. Without it, both start plain.
        /// </summary>
        private C1Paragraph GetNewParagraph(bool copyStyle)
        {
            var run = new C1Run();
            if (copyStyle)
            {
                CopyStyle(run, _lastInline);
            }
            var p = new C1Paragraph();
            if (copyStyle)
            {
                p.Margin = new Thickness(0, 0, 0, 10);
                CopyStyle(p, _lastParagraph);
            }
            _doc.PreventCollectionChanged = true;
            _doc.Blocks.Add(p);
            p.PreventCollectionChanged = true;
            p.Inlines.Add(run);
            p.PreventCollectionChanged = false;
            _doc.PreventCollectionChanged = false;
            _lastBlock = p;
            _lastParagraph = p;
            _lastRun = run;
            _lastInline = run;
            return p;
        }

        /// <summary>
        /// Appends a table with one row group and one row to the document and makes them current,
        /// switching table and row mode on. A cell is pre-created when none exists at the current
        /// index. The current paragraph stays as it is, so cell content keeps flowing into ordinary
        /// paragraphs until \cell moves it.
        /// </summary>
        private C1Table GetNewTable()
        {
            if (_cells.Count < (_cellIndex + 1))
            {
                GetNewCell();
            }

            var row = new C1TableRow();

            C1TableRowGroup rg = new C1TableRowGroup();
            rg.PreventCollectionChanged = true;
            rg.Children.Add(row);
            rg.PreventCollectionChanged = false;
            
            var table = new C1Table();
            table.BorderCollapse = true;            
            table.PreventCollectionChanged = true;
            table.Children.Add(rg);
            table.PreventCollectionChanged = false;
            _doc.PreventCollectionChanged = true;
            _doc.Blocks.Add(table);
            _doc.PreventCollectionChanged = false;
            _isTableStart = true;
            _isRowStart = true;
            _lastBlock = table;
            _lastTable = table;
            _lastRow = row;
            return table;                       
        }

        /// <summary>
        /// Adds a row to the current table's first row group. Every row of a table lives in that
        /// one group, which the table post-processing in ParseDocument reads.
        /// </summary>
        private C1TableRow GetNewRow()
        {
            var row = new C1TableRow();

            if (_cells.Count < (_cellIndex + 1))
            {
                GetNewCell();
            }

            _lastTable.PreventCollectionChanged = true;
            _lastTable.Children[0].PreventCollectionChanged = true;
            _lastTable.Children[0].Children.Add(row);
            _lastTable.Children[0].PreventCollectionChanged = false;
            _lastTable.PreventCollectionChanged = false;
            _isRowStart = true;
            _lastRow = row;

            return row;
        }

        /// <summary>
        /// New cells get 7 pixels of horizontal padding and go to the nested or the outer list,
        /// depending on isNested.
        /// </summary>
        private C1TableCell GetNewCell(bool isNested = false)
        {
            var cell = new C1TableCell();
            cell.Padding = new Thickness(7, 0, 7, 0);
            if (isNested)
            {
                _nestedCells.Add(cell);
            }
            else
            {
                _cells.Add(cell);
            }
            return cell;
        }

        /// <summary>
        /// Pads the list with new cells until the index exists, so keywords can address a cell
        /// before its \cellx.
        /// </summary>
        private C1TableCell GetCell(int index, bool isNested)
        {
            var cells = isNested ? _nestedCells : _cells;
            while (cells.Count <= index)
            {
                GetNewCell(isNested);
            }
            return cells[index];
        }

        /// <summary>
        /// Scans blocks from the end for the newest paragraph; returns null when the document holds
        /// none.
        /// </summary>
        private C1Paragraph GetLastParagraph()
        {
            for (int i = _doc.Blocks.Count; i > 0; i--)
            {
                C1Paragraph bk = _doc.Blocks[i - 1] as C1Paragraph;
                if (bk != null)
                {
                    return bk;
                }
            }
            return null;
        }

        /// <summary>
        /// Out-of-range numbers, including any color used before a color table is read, fall back
        /// to entry 0, or to opaque black while the table is empty.
        /// </summary>
        private Color GetColor(int index)
        {
            if (index < 0 || index >= _colorTable.Count)
            {
                return _colorTable.Count > 0 ? _colorTable[0] : Color.FromArgb(255, 0, 0, 0);
            }
            return _colorTable[index];
        }

        /// <summary>
        /// Falls back to font 0 and then to an empty name.
        /// </summary>
        private string GetFont(int index)
        {
            string fontFamily;
            if (!_fontTable.TryGetValue(index, out fontFamily) && !_fontTable.TryGetValue(0, out fontFamily))
            {
                fontFamily = "";
            }
            return fontFamily;
        }

        /// <summary>
        /// Null when the number has no font table entry or the entry had no \fcharset.
        /// </summary>
        private int? GetCharset(int index)
        {
            int? charset;
            _fontCharset.TryGetValue(index, out charset);
            return charset;
        }

        /// <summary>
        /// Snapshots the style at an opening brace as a detached paragraph with one run, copied
        /// from the current paragraph and inline. When there is no current paragraph yet, the
        /// snapshot is added to the document instead and becomes the insertion point.
        /// </summary>
        private void PushState()
        {
            C1Paragraph p = new C1Paragraph();
            p.Margin = new Thickness(0, 0, 0, 10);
            C1Run run = new C1Run();
            p.PreventCollectionChanged = true;
            p.Inlines.Add(run);
            p.PreventCollectionChanged = false;
            if (_lastParagraph == null)
            {
                _doc.PreventCollectionChanged = true;
                _doc.Blocks.Add(p);
                _doc.PreventCollectionChanged = false;
                _lastParagraph = p;
                _lastBlock = p;
                _lastRun = run;
                _lastInline = run;
            }
            else
            {
                CopyStyle(p, _lastParagraph);
                CopyStyle(run, _lastInline);
            }
            _stateStack.Push(p);
        }

        /// <summary>
        /// At a closing brace, restores the snapshot: a new unstyled run, or the current one if it
        /// is empty, takes the saved run style, so formatting set inside the group ends with it. A
        /// pending hyperlink is closed once the parser level falls below its \fldrslt level. Does
        /// nothing when the stack is empty.
        /// </summary>
        private void PopState()
        {
            if (_stateStack.Count > 0)
            {
                var state = _stateStack.Pop();
                var run = (C1Run)state.Inlines[0];
                var newRun = GetNewRun(false);
                CopyStyle(newRun, run);
                var parent = (C1Paragraph)run.Parent;
                if (parent != state)
                {
                    CopyStyle(parent, state);
                }

                // Every inline after the link in its paragraph is moved into the link, except
                // empty runs, which are dropped. If the dropped run was the current run, the link
                // becomes the current inline, so AddText starts a fresh run after the link.
                if (_pendingLink != null && _parser.Level < _pendingLinkLevel)
                {
                    C1Paragraph hp = _pendingLink.Parent as C1Paragraph;
                    ProxyCollection<C1Inline> inlines = hp.Inlines;
                    int count = inlines.IndexOf(_pendingLink) + 1;
                    while (count < inlines.Count)
                    {
                        C1Inline inline = inlines[count];
                        inlines.RemoveAt(count);
                        newRun = inline as C1Run;
                        if (newRun == null || newRun.Text.Length > 0)
                        {
                            _pendingLink.PreventCollectionChanged = true;
                            _pendingLink.Inlines.Add(inline);
                            _pendingLink.PreventCollectionChanged = false;
                        }
                        else if (newRun == _lastRun)
                        {
                            _lastInline = _pendingLink;
                            _lastRun = null;
                        }
                    }
                    _pendingLink = null;
                }
            }
        }

        /// <summary>
        /// Replaces dest's style with a copy of every entry in source's style; a null source leaves
        /// dest with an empty style.
        /// </summary>
        private void CopyStyle(C1TextElement dest, C1TextElement source)
        {
            dest.Style.Clear();
            if (source != null && source.Style.Keys.Count > 0)
            {
                foreach (StyleProperty sp in source.Style.Keys)
                {
                    dest.Style[sp] = source.Style[sp];
                }
            }
        }

        private void SkipGroup()
        {
            int level = _parser.Level;
            int stateCount = _stateStack.Count;
            bool done = false;
            while (!done)
            {
                RtfToken nextToken = _parser.GetToken();
                if (nextToken.Type == RtfTokenType.Eof || nextToken == null)
                {
                    done = true;
                }
                if (nextToken.Type == RtfTokenType.GroupEnd && _parser.Level < level)
                {
                    done = true;
                }

                if (_isPicture && nextToken.Type == RtfTokenType.Text)
                {
                    if (nextToken.Value.StartsWith("http://") || nextToken.Value.StartsWith("https://"))
                    {
                        _uriPicture = new Uri(nextToken.Value, UriKind.Absolute);
                    }
                }
            }
            while (_stateStack.Count < stateCount)
            {
                PopState();
            }
        }

        /// <summary>
        /// Writes the document as one RTF group. The header declares code page 1252 and font 0 as
        /// the default. The font table follows, with charsets where known, then the color table.
        /// The color table has no leading empty entry, so color 0 is the first color collected. The
        /// content comes last.
        /// </summary>
        private string GetRtf(BeldaTor doc)
        {
            _doc = doc;
            BuildFontAndColorTables();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"{\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033");
            // save fonts
            sb.AppendLine(@"{\fonttbl");
            foreach (var key in _fontTable.Keys)
            {
                // Entries whose charset is known are written with \fcharset; each font name
                // follows a space and ends with ';'.
                if ((int?)_fontCharset[key] != null)
                {
                    sb.AppendFormat(@"{{\f{0}\fcharset{1} {2};}}" + "\r\n", key, _fontCharset[key], _fontTable[key]);
                }
                else
                {
                    sb.AppendFormat(@"{{\f{0} {1};}}" + "\r\n", key, _fontTable[key]);
                }
            }
            sb.AppendLine("}");
            // save colors
            sb.AppendLine(@"{\colortbl");
            for (int i = 0; i < _colorTable.Count; i++)
            {
                Color c = _colorTable[i];
                // Each color entry is its three components followed by ';'.
                sb.AppendFormat(@"\red{0}\green{1}\blue{2};" + "\r\n", c.R, c.G, c.B);
            }
            sb.AppendLine("}");
            // start document
            _currentStyle = new C1Paragraph();
            RenderContent(doc, sb);
            sb.AppendLine("}");

            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds the three tables from the document tree, so the numbers written in the content
        /// match those in the header.
        /// </summary>
        private void BuildFontAndColorTables()
        {
            _colorTable.Clear();
            _fontTable.Clear();
            _fontCharset.Clear();
            FillTables(_doc);
        }

        /// <summary>
        /// Walks the tree depth first. Each new family gets the next font number, with the charset
        /// of the element where it first appears. Each new solid background, foreground and border
        /// color is added in first-seen order; brushes that are not solid are ignored.
        /// </summary>
        private void FillTables(C1TextElement e)
        {
            FontFamily ff = e.FontFamily;
            if (ff != null && !_fontTable.ContainsValue(ff.Source))
            {
                _fontTable.Add(_fontTable.Count, ff.Source);
                _fontCharset.Add(_fontCharset.Count, e.Charset);
            }
            SolidColorBrush brush = e.Background as SolidColorBrush;
            if (brush != null && !_colorTable.Contains(brush.Color))
            {
                _colorTable.Add(brush.Color);
            }
            brush = e.Foreground as SolidColorBrush;
            if (brush != null && !_colorTable.Contains(brush.Color))
            {
                _colorTable.Add(brush.Color);
            }
            brush = e.BorderBrush as SolidColorBrush;
            if (brush != null && !_colorTable.Contains(brush.Color))
            {
                _colorTable.Add(brush.Color);
            }
            foreach (C1TextElement child in e)
            {
                FillTables(child);
            }
        }

        /// <summary>
        /// Writes one element according to its type, and the first matching check wins. The
        /// document writes its children. List items, tables, hyperlinks and containers have their
        /// own writers. Blocks open a paragraph group, spans write their formatting and children,
        /// and runs write their formatting and escaped text. With ignoreNewParagraph a block writes
        /// only its children, which cells and list items use because they supply their own
        /// paragraph markers.
        /// </summary>
        private void RenderContent(C1TextElement e, StringBuilder sb, bool ignoreNewParagraph = false)
        {
            BeldaTor doc = e as BeldaTor;
            if (doc != null)
            {
                foreach (var child in e)
                {
                    RenderContent((C1TextElement)child, sb);
                }
                return;
            }

            C1ListItem listItem = e as C1ListItem;
            if (listItem != null)
            {
                RenderListItem(listItem, sb);
                return;
            }

            C1Table table = e as C1Table;
            if (table != null)
            {
                RenderTable(table, sb);
                return;
            }

            C1Block b = e as C1Block;
            if (b != null)
            {
                if (ignoreNewParagraph == false)
                {
                    // \pard and a cleared baseline make each paragraph restate its formatting from
                    // the defaults.
                    _currentStyle.Style.Clear();
                    sb.AppendLine(@"{\pard");
                    RenderFormat(e, sb);
                }
                foreach (var child in e)
                {
                    RenderContent((C1TextElement)child, sb);
                }
                // A list closes its group without \par, since each list item already ends with
                // one.
                if (b is C1List)
                {
                    sb.AppendLine("}");
                    return;
                }
                if (ignoreNewParagraph == false)
                {
                    sb.AppendLine(@"\par}");
                }
                return;
            }

            C1Hyperlink link = e as C1Hyperlink;
            if (link != null)
            {
                RenderHyperlink(link, sb);
                return;
            }

            C1Span span = e as C1Span;
            if (span != null)
            {
                RenderFormat(e, sb);
                foreach (var child in e)
                {
                    RenderContent((C1TextElement)child, sb);
                }
                return;
            }

            C1Run run = e as C1Run;
            if (run != null)
            {
                bool hasHighlight = BackgroundDiffers(e);
                RenderFormat(e, sb);
                RenderText(run.Text, sb);
                // A run whose solid background differs from the paragraph's opens an extra brace
                // in SetBackground, and this closes it.
                if (hasHighlight)
                {
                    sb.Append("}");
                }
                return;
            }

            C1InlineUIContainer container = e as C1InlineUIContainer;
            if (container != null)
            {
                RenderUIContainer(container, sb);
            }
        }

        /// <summary>
        /// Writes the link's formatting and then a field group. Its \fldinst holds HYPERLINK with
        /// the quoted address and, when a target is set, a \t switch with the quoted target name.
        /// Its \fldrslt holds the rendered children, and the doubled braces in the format strings
        /// produce a balanced group.
        /// </summary>
        private void RenderHyperlink(C1Hyperlink link, StringBuilder sb)
        {
            RenderFormat(link, sb);
            sb.Append(@"{\field");
            sb.AppendFormat(@"{{\*\fldinst{{HYPERLINK ""{0}""", link.NavigateUri);
            if (!string.IsNullOrEmpty(link.TargetName))
            {
                // The doubled backslash is an RTF escape, so readers see the switch as \t.
                sb.AppendFormat(@" \\t ");
                sb.AppendFormat("\"{0}\"", link.TargetName);
            }
            sb.AppendFormat(@"}}}}");
            sb.Append(@"{\fldrslt{");
            foreach (var child in link)
            {
                RenderContent((C1TextElement)child, sb);
            }
            sb.Append("}}}");
        }

        /// <summary>
        /// Writes a picture when the content, directly or through an Image, is a bitmap with stored
        /// bytes or an http or https address. The address goes in an \*\imageuri destination, which
        /// the importer's SkipGroup reads back. \picw and \pich are pixel sizes, and the goal sizes
        /// are twips taken from the container size, or from the pixel size when that is Auto: 200
        /// pixels gives \picwgoal3000. The bytes follow as two lowercase hex digits each. Anything
        /// else becomes an empty placeholder.
        /// </summary>
        private void RenderUIContainer(C1InlineUIContainer container, StringBuilder sb)
        {
            BitmapImage image = container.Content as BitmapImage;
            if (image == null)
            {
                // Web Image
                Image img = container.Content as Image;
                if (img != null)
                {
                    image = img.Source as BitmapImage;
                }
            }
            if (image != null)
            {
                var uri = image.UriSource;
                bool haveUri = uri != null && uri.IsAbsoluteUri && (uri.Scheme == "http" || uri.Scheme == "https");
                byte[] imgdata = ImageAttach.GetStream(image);
                if (imgdata != null || haveUri)
                {
                    sb.Append(@"{\pict");
                    if (haveUri)
                    {
                        sb.Append(@"{\*\imageuri ");
                        sb.Append(uri.OriginalString);
                        sb.Append("}");
                    }
                    string fmt = ImageAttach.GetFormat(image);
                    // Only PNG and JPEG get a blip keyword; other formats are written without one.
                    switch (fmt)
                    {
                        case "image/png":
                            sb.Append(@"\pngblip");
                            break;
                        case "image/jpeg":
                            sb.Append(@"\jpegblip");
                            break;
                    }
                    sb.Append(@"\picw");
                    sb.Append(image.PixelWidth);
                    sb.Append(@"\picwgoal");
                    if (container.Width.IsAuto)
                    {
                        sb.Append((int)(image.PixelWidth * PIXEL_TO_TWIP));
                    }
                    else
                    {
                        sb.Append((int)(container.Width.Value * PIXEL_TO_TWIP));
                    }
                    sb.Append(@"\pich");
                    sb.Append(image.PixelHeight);
                    sb.Append(@"\pichgoal");
                    if (container.Height.IsAuto)
                    {
                        sb.Append((int)(image.PixelHeight * PIXEL_TO_TWIP));
                    }
                    else
                    {
                        sb.Append((int)(container.Height.Value * PIXEL_TO_TWIP));
                    }
                    sb.Append(" ");
                    if (imgdata != null && imgdata.Length > 0)
                    {
                        foreach (byte bt in imgdata)
                        {
                            sb.Append(string.Format("{0:x2}", bt));
                        }
                    }
                    sb.Append("}");
                    return;
                }
            }
            RenderEmptyContainer(container, sb);
        }

        /// <summary>
        /// Placeholder picture with no data; goal sizes appear only when the container has absolute
        /// sizes.
        /// </summary>
        private void RenderEmptyContainer(C1InlineUIContainer container, StringBuilder sb)
        {
            sb.Append(@"{\pict\wmetafile8");
            if (container.Width.IsAbsolute)
            {
                sb.AppendFormat(@"\picwgoal{0}", (int)(container.Width.Value * PIXEL_TO_TWIP));
            }
            if (container.Height.IsAbsolute)
            {
                sb.AppendFormat(@"\pichgoal{0}", (int)(container.Height.Value * PIXEL_TO_TWIP));
            }
            sb.AppendLine("}");
        }

        /// <summary>
        /// Writes a list item inside its list's group: its formatting, a marker, its children
        /// without paragraph groups, then \par. Bullet styles write \bullet, and numbered styles
        /// write the item's 1-based position and a period, so roman and letter styles also come out
        /// as digits. Other styles write no marker, and items outside a list are skipped.
        /// </summary>
        private void RenderListItem(C1ListItem item, StringBuilder sb)
        {
            var parentList = item.Parent as C1List;
            if (parentList != null)
            {
                RenderFormat(item, sb);
                switch (parentList.MarkerStyle)
                {
                    case TextMarkerStyle.Disc:
                    case TextMarkerStyle.Circle:
                    case TextMarkerStyle.Square:
                    case TextMarkerStyle.Box:
                        sb.Append(@"\bullet\tab ");
                        break;
                    case TextMarkerStyle.LowerRoman:
                    case TextMarkerStyle.UpperRoman:
                    case TextMarkerStyle.LowerLatin:
                    case TextMarkerStyle.UpperLatin:
                    case TextMarkerStyle.Decimal:
                        int index = parentList.ListItems.IndexOf(item);
                        sb.AppendFormat(@"{0}.\tab ", index + 1);
                        break;
                }
                foreach (var i in item)
                {
                    RenderContent((C1TextElement)i, sb, true);
                }
                sb.AppendLine(@"\par");
            }
        }

        /// <summary>
        /// Writes each row as its own group: the row definition, one \cellx per visible cell, then
        /// the cell contents. Column widths come from the on-screen table view when one can be
        /// found; otherwise each column counts as 100 pixels.
        /// </summary>
        private void RenderTable(C1Table table, StringBuilder sb)
        {
            C1TableHelper table_helper = new C1TableHelper(table, false);

            List<C1TableView.Column> columns = null;
            if (_doc.RichTextBox != null && _doc.RichTextBox.ViewManager != null)
            {
                C1TableView tableView = null;
                var view = _doc.RichTextBox.ViewManager.GetView(table);
                if (view != null && view.Content != null)
                {
                    tableView = view.Content as C1TableView;
                }
                // When the table has no view of its own, a table in the rich text box with the
                // same Style, Id and Name stands in for it.
                if (tableView == null)
                {
                    var table_find = _doc.RichTextBox.Document.ContentRange.Tables
                                     .Where(e => e != null && e.Style == table.Style && e.Id == table.Id && e.Name == table.Name)
                                     .FirstOrDefault();
                    if (table_find != null)
                    {
                        view = _doc.RichTextBox.ViewManager.GetView(table_find);
                        if (view != null && view.Content != null)
                        {
                            tableView = view.Content as C1TableView;
                        }
                    }
                }
                if (tableView != null)
                {
                    columns = tableView.Columns.ToList();
                }
            }

            C1TableRowGroup trg = table.Children[0] as C1TableRowGroup;

            int colWidth = 0;
            for (int k = 0; k < trg.Rows.Count; k++)
            {
                _currentStyle.Style.Clear();
                colWidth = 0;
                C1TableRow row = trg.Rows[k];
                // The row number goes into both \irow and \irowband, and the row alignment is
                // taken from the row group.
                sb.Append(@"{\trowd\irow");
                sb.Append(k);
                sb.Append(@"\irowband");
                sb.Append(k);
                sb.Append(@"\trgaph");
                SetTextAlignment(trg, sb, true);
                if (row.Height.IsAbsolute)
                {
                    sb.Append(@"\trrh" + (int)(row.Height.Value * PIXEL_TO_TWIP));
                }
                sb.AppendLine();

                for (int i = 0; i < table_helper.ColumnCount; i++)
                {
                    // A merged cell found at a position other than its first column is skipped,
                    // because its first position already added the widths of all the columns it
                    // spans. The first position where a merged cell is seen is stored on the cell
                    // as its origin.
                    C1TableCell cell = table_helper[k, i];
                    if (cell != null)
                    {
                        if (cell.IsMerged)
                        {
                            if (cell.BeginIndexOfRowSpan == null)
                            {
                                cell.BeginIndexOfRowSpan = k;
                                cell.BeginIndexOfColSpan = i;
                            }
                            if (cell.BeginIndexOfColSpan != i) continue;
                        }
                        // colWidth is the running right edge of the row in pixels: columns of 120
                        // and 80 pixels give \cellx1800 and then \cellx3000.
                        for (int j = 0; j < cell.ColumnSpan; j++)
                        {
                            if (columns != null)
                            {
                                colWidth += columns[i + j].CalcWidth;
                            }
                            else
                            {
                                colWidth += 100;
                            }
                        }
                        // Vertically merged cells write \clvmgf in their origin row and \clvmrg in
                        // later rows.
                        if (cell.IsMerged && cell.RowSpan > 1)
                        {
                            if (cell.BeginIndexOfRowSpan == k)
                            {
                                sb.Append(@"\clvmgf");
                            }
                            else
                            {
                                sb.Append(@"\clvmrg");
                            }
                        }

                        Thickness border = cell.BorderThickness;
                        // Each side with a positive width writes a single-line border of that
                        // width in twips and a color number, which is 0 when the brush is not
                        // solid.
                        for (int z = 0; z < 4; z++)
                        {
                            double brdr_size = 0d;
                            string type = null;
                            switch (z)
                            {
                                case 0:
                                    brdr_size = border.Top;
                                    type = "t";
                                    break;
                                case 1:
                                    brdr_size = border.Right;
                                    type = "r";
                                    break;
                                case 2:
                                    brdr_size = border.Bottom;
                                    type = "b";
                                    break;
                                case 3:
                                    brdr_size = border.Left;
                                    type = "l";
                                    break;
                            }
                            if (brdr_size > 0)
                            {
                                sb.Append(@"\clbrdr");
                                sb.Append(type);
                                sb.Append(@"\brdrw");
                                sb.Append((int)(brdr_size * PIXEL_TO_TWIP));
                                sb.Append(@"\brdrs");
                                sb.Append(@"\brdrcf");
                                var brush = cell.BorderBrush as SolidColorBrush;
                                if (brush == null)
                                {
                                    sb.Append(0);
                                }
                                else
                                {
                                    sb.Append(GetColorKey(brush.Color));
                                }
                            }
                        }
                        switch (cell.VerticalAlignment)
                        {
                            case C1VerticalAlignment.Middle:
                                sb.Append(@"\clvertalc");
                                break;
                            default:
                            case C1VerticalAlignment.Top:
                                sb.Append(@"\clvertalt");
                                break;
                            case C1VerticalAlignment.Bottom:
                                sb.Append(@"\clvertalb");
                                break;
                        }
                        sb.Append(@"\cellx" + (int)(colWidth * PIXEL_TO_TWIP));
                        sb.AppendLine();
                    }
                }
                // The second pass writes the contents. A merged cell's content appears only at its
                // origin, and later rows write an empty \cell at its first column. Other cells are
                // written in full.
                for (int i = 0; i < table_helper.ColumnCount; i++)
                {
                    C1TableCell cell = table_helper[k, i];
                    if (cell != null)
                    {
                        if (cell.IsMerged)
                        {
                            if (cell.BeginIndexOfRowSpan == k && cell.BeginIndexOfColSpan == i) RenderCell(cell, sb);
                            else
                            {
                                if (cell.BeginIndexOfColSpan == i)
                                    sb.Append(@"\cell");
                            }
                        }
                        else
                        {
                            RenderCell(cell, sb);
                        }
                    }
                }
                sb.AppendLine(@"\row}");
                sb.AppendLine();
            }
        }

        /// <summary>
        /// The first child block starts with \pard\intbl and later ones with \par, followed by the
        /// cell's alignment and the block written inline. \cell ends the cell, and a cell without
        /// children writes \cell alone.
        /// </summary>
        private void RenderCell(C1TableCell e, StringBuilder sb)
        {
            for (int i = 0; i < e.Children.Count; i++)
            {
                if (i == 0)
                {
                    sb.Append(@"\pard\intbl");
                }
                else
                {
                    sb.Append(@"\par");
                }
                SetTextAlignment(e, sb);
                sb.AppendLine();
                RenderContent((C1TextElement)e.Children[i], sb, true);
            }
            sb.Append(@"\cell");
            sb.AppendLine();
        }

        /// <summary>
        /// Writes, for any element, only the properties that differ from _currentStyle and updates
        /// it. A line break follows when anything was written. Blocks also compare alignment,
        /// margins and line spacing.
        /// </summary>
        private void RenderFormat(C1TextElement e, StringBuilder sb)
        {
            int len = sb.Length;
            SetFontFamily(e, sb);
            SetFontSize(e, sb);
            SetVerticalAlignment(e as C1Run, sb);
            SetFontWeight(e, sb);
            SetFontStyle(e, sb);
            SetTextDecorations(e, sb);
            SetForeground(e, sb);
            SetBackground(e, sb);

            C1Block block = e as C1Block;
            if (block != null)
            {
                SetTextAlignment(block, sb);
                SetMargin(block, sb);
                SetLineSpacing(block, sb);
            }
            if (sb.Length != len)
            {
                sb.AppendLine();
            }
        }

        /// <summary>
        /// Compared by reference, so an equal family held in a different FontFamily object is
        /// written again.
        /// </summary>
        private void SetFontFamily(C1TextElement e, StringBuilder sb)
        {
            FontFamily ff = e.FontFamily;
            if (ff != null && ff != _currentStyle.FontFamily)
            {
                _currentStyle.FontFamily = ff;
                sb.AppendFormat(@"\f{0}", GetFontKey(ff));
            }
        }

        /// <summary>
        /// Converts pixels to half-points, rounded: 16 pixels is 16 / 96 × 72 × 2 = 24, written as
        /// \fs24.
        /// </summary>
        private void SetFontSize(C1TextElement e, StringBuilder sb)
        {
            double fs = e.FontSize;
            if (fs != _currentStyle.FontSize)
            {
                _currentStyle.FontSize = fs;
                sb.AppendFormat(@"\fs{0}", (int)((fs / 96 * 72 * 2) + 0.5));
            }
        }

        /// <summary>
        /// Bold, ExtraBold and ExtraBlack write \b; every other weight writes \b0.
        /// </summary>
        private void SetFontWeight(C1TextElement e, StringBuilder sb)
        {
            FontWeight fw = e.FontWeight;
            if (fw != _currentStyle.FontWeight)
            {
                _currentStyle.FontWeight = fw;
                bool flag = (fw == FontWeights.Bold || fw == FontWeights.ExtraBold || fw == FontWeights.ExtraBlack) ? true : false;
                sb.Append(flag ? @"\b" : @"\b0");
            }
        }

        /// <summary>
        /// Only italic writes \i; any other style writes \i0.
        /// </summary>
        private void SetFontStyle(C1TextElement e, StringBuilder sb)
        {
            FontStyle fs = e.FontStyle;
            if (fs != _currentStyle.FontStyle)
            {
                _currentStyle.FontStyle = fs;
                sb.Append(e.FontStyle == FontStyles.Italic ? @"\i" : @"\i0");
            }
        }

        /// <summary>
        /// Emits only the difference from the current decorations. Decorations only the element has
        /// are switched on and those only the current style has are switched off. An empty or null
        /// collection switches off whatever was on.
        /// </summary>
        private void SetTextDecorations(C1TextElement e, StringBuilder sb)
        {
            C1TextDecorationCollection td = e.TextDecorations;
            C1TextDecorationCollection cur = _currentStyle.TextDecorations;
            C1TextDecoration underline = C1TextDecorations.Underline[0];
            C1TextDecoration strikethru = C1TextDecorations.Strikethrough[0];
            if (td != cur)
            {
                if (td == null || td.Count == 0)
                {
                    if (cur != null)
                    {
                        if (cur.Contains(underline))
                            sb.Append(@"\ul0");
                        if (cur.Contains(strikethru))
                            sb.Append(@"\strike0");
                    }
                }
                else
                {
                    foreach (var item in td)
                    {
                        if (cur == null || !cur.Contains(item))
                        {
                            sb.Append(item == underline ? @"\ul" : @"\strike");
                        }
                    }
                    if (cur != null && cur.Count > 0)
                    {
                        foreach (var item in cur)
                        {
                            if (!td.Contains(item))
                            {
                                sb.Append(item == underline ? @"\ul0" : @"\strike0");
                            }
                        }
                    }
                }
                _currentStyle.TextDecorations = td;
            }
        }

        /// <summary>
        /// Only solid brushes are written. A current foreground that is not solid compares as
        /// Transparent.
        /// </summary>
        private void SetForeground(C1TextElement e, StringBuilder sb)
        {
            SolidColorBrush foregroundBrush = e.Foreground as SolidColorBrush;
            if (foregroundBrush != null)
            {
                Color crControl = foregroundBrush.Color;
                SolidColorBrush cb = _currentStyle.Foreground as SolidColorBrush;
                Color crCurrent = cb == null ? Colors.Transparent : cb.Color;
                if (crControl != crCurrent)
                {
                    _currentStyle.Foreground = e.Foreground;
                    sb.AppendFormat(@"\cf{0}", GetColorKey(crControl));
                }
            }
        }

        // True when e has a solid background whose colour differs from the current style's
        // background (Transparent when that is not solid): SetBackground then writes it.
        private bool BackgroundDiffers(C1TextElement e)
        {
            SolidColorBrush br = e.Background as SolidColorBrush;
            SolidColorBrush cb = _currentStyle.Background as SolidColorBrush;
            return br != null && br.Color != (cb == null ? Colors.Transparent : cb.Color);
        }

        /// <summary>
        /// A paragraph writes \cbpat and updates the baseline. A run opens a brace with \highlight
        /// and leaves the baseline alone; RenderContent closes that brace after the run's text,
        /// which ends the highlight.
        /// </summary>
        private void SetBackground(C1TextElement e, StringBuilder sb)
        {
            if (BackgroundDiffers(e))
            {
                Color crControl = ((SolidColorBrush)e.Background).Color;
                if (e is C1Paragraph)
                {
                    _currentStyle.Background = e.Background;
                    sb.AppendFormat(@"\cbpat{0}", GetColorKey(crControl));
                }
                else if (e is C1Run)
                {
                    sb.Append("{");
                    sb.AppendFormat(@"\highlight{0}", GetColorKey(crControl));
                }
            }
        }

        /// <summary>
        /// Only runs carry vertical alignment; other elements pass null and write nothing.
        /// </summary>
        private void SetVerticalAlignment(C1Run run, StringBuilder sb)
        {
            if (run != null)
            {
                C1VerticalAlignment va = run.VerticalAlignment;
                if (va != _currentStyle.VerticalAlignment)
                {
                    _currentStyle.VerticalAlignment = va;
                    switch (va)
                    {
                        case C1VerticalAlignment.Super:
                            sb.Append(@"\super");
                            break;
                        case C1VerticalAlignment.Sub:
                            sb.Append(@"\sub");
                            break;
                        default:
                            sb.Append(@"\nosupersub");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// isTableRow selects the row alignment keywords. Alignments outside the four listed still
        /// update the baseline but write nothing.
        /// </summary>
        private void SetTextAlignment(C1Block block, StringBuilder sb, bool isTableRow = false)
        {
            C1TextAlignment align = block.TextAlignment;
            if (align != _currentStyle.TextAlignment)
            {
                _currentStyle.TextAlignment = align;
                switch (align)
                {
                    case C1TextAlignment.Left:
                        sb.Append(isTableRow ? @"\trql" : @"\ql");
                        break;
                    case C1TextAlignment.Center:
                        sb.Append(isTableRow ? @"\trqc" : @"\qc");
                        break;
                    case C1TextAlignment.Right:
                        sb.Append(isTableRow ? @"\trqr" : @"\qr");
                        break;
                    case C1TextAlignment.Justify:
                        sb.Append(isTableRow ? @"\trqj" : @"\qj");
                        break;
                }
            }
        }

        /// <summary>
        /// Writes each side that differs from the baseline, in twips: a left side of 30 pixels
        /// gives \li450. Top and bottom map to space before and space after.
        /// </summary>
        private void SetMargin(C1Block block, StringBuilder sb)
        {
            Thickness m = GetBlockMargin(block);
            Thickness cur = _currentStyle.Margin;
            if (m.Left != cur.Left)
            {
                sb.AppendFormat(@"\li{0}", (int)(m.Left * PIXEL_TO_TWIP));
            }
            if (m.Top != cur.Top)
            {
                sb.AppendFormat(@"\sb{0}", (int)(m.Top * PIXEL_TO_TWIP));
            }
            if (m.Right != cur.Right)
            {
                sb.AppendFormat(@"\ri{0}", (int)(m.Right * PIXEL_TO_TWIP));
            }
            if (m.Bottom != cur.Bottom)
            {
                sb.AppendFormat(@"\sa{0}", (int)(m.Bottom * PIXEL_TO_TWIP));
            }
            _currentStyle.Margin = m;
        }

        /// <summary>
        /// Line height is a multiple of a single line and is written as \sl with \slmult1: 1.5
        /// gives \sl360\slmult1, the form the importer reads back.
        /// </summary>
        private void SetLineSpacing(C1Block block, StringBuilder sb)
        {
            double height = block.LineHeight;
            if (height != _currentStyle.LineHeight)
            {
                _currentStyle.LineHeight = height;
                sb.AppendFormat(@"\sl{0}\slmult1", (int)(height * 240));
            }
        }

        /// <summary>
        /// Adds margin and padding on every side. The left side also includes the enclosing blocks'
        /// full left values, so nested indentation becomes an absolute \li.
        /// </summary>
        private static Thickness GetBlockMargin(C1Block block)
        {
            Thickness m = block.Margin;
            Thickness p = block.Padding;
            var mr = new Thickness(m.Left + p.Left, m.Top + p.Top, m.Right + p.Right, m.Bottom + p.Bottom);
            C1Block parent = block.Parent as C1Block;
            if (parent != null)
            {
                mr.Left += GetBlockMargin(parent).Left;
            }
            return mr;
        }

        /// <summary>
        /// Linear lookup of the family name; returns 0 when it is not in the table.
        /// </summary>
        private int GetFontKey(FontFamily ff)
        {
            string src = ff.Source;
            foreach (int k in _fontTable.Keys)
            {
                if (_fontTable[k] == src)
                    return k;
            }
            return 0;
        }

        /// <summary>
        /// Position in the color table, or 0 when the color is missing.
        /// </summary>
        private int GetColorKey(Color clr)
        {
            int ix = _colorTable.IndexOf(clr);
            if (ix >= 0)
            {
                return ix;
            }
            else
            {
                return 0;
            }
        }

        private void RenderText(string text, StringBuilder sb)
        {
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                switch (ch)
                {
                    case '\t':
                        sb.Append(@"\tab ");
                        break;
                    case '\n':
                    case '\r':
                        sb.Append(@"\line ");
                        break;
                    case '\\':
                    case '{':
                    case '}':
                        sb.AppendFormat(@"\{0}", ch);
                        break;
                    case '•':
                        sb.Append(@"\bullet ");
                        break;
                    case '‘':
                        sb.Append(@"\lquote ");
                        break;
                    case '’':
                        sb.Append(@"\rquote ");
                        break;
                    case '“':
                        sb.Append(@"\ldblquote ");
                        break;
                    case '”':
                        sb.Append(@"\rdblquote ");
                        break;
                    default:
                        if (ch < 256)
                        {
                            sb.Append(ch);
                        }
                        else
                        {
                            sb.AppendFormat(@"\u{0}{1}", (int)ch, '?');
                        }
                        break;
                }
            }
        }
    }
}
