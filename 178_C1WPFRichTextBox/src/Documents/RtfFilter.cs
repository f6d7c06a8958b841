/*
 * Converts between RTF text and a BeldaTor document tree, keeping its working state in instance
 * fields. On import, ParseDocument pulls tokens from an RtfParser and hands them to group, text,
 * control-symbol and keyword handlers, which style and fill a chain of current insertion targets.
 * RTF groups become a stack of snapshot paragraph and run pairs that are restored when each group
 * closes. Tables are built from per-row cell lists and per-depth paragraph counts, then given
 * columns at the end. On export, GetRtf collects font and color tables, then walks the tree and
 * writes formatting mostly where it differs from a running _currentStyle.
 */
#region Using directotvies
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
#endregion

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Provides methods for converting RTF to and from <see cref="BeldaTor" />.
    /// </summary>
    public class RtfFilter
    {
        /// <summary>
        /// Document built during import or read during export; GetRtf reassigns it to its argument,
        /// and FillTables and RenderTable read it from here.
        /// </summary>
        private BeldaTor _doc;
        /// <summary>
        /// Token source for import. Handlers below read ahead from it directly with GetToken and
        /// PeekToken, so a handler can consume a whole group before ParseDocument's loop sees the
        /// next token.
        /// </summary>
        private RtfParser _parser;
        /// <summary>
        /// Export-only record of the formatting last written. Most Set* methods compare each
        /// element against it and write a keyword only on a change, and RenderContent and
        /// RenderTable clear it at each paragraph, table and row so those start from defaults.
        /// </summary>
        private C1Paragraph _currentStyle;

        // current insertion targets
        private C1Paragraph _lastParagraph;
        /// <summary>
        /// Last block appended to the document, which may be a table; for a nested table the \cell
        /// handler moves this block instead of _lastParagraph.
        /// </summary>
        private C1Block _lastBlock;
        /// <summary>
        /// Inline that receives text and character formatting; it can be a run, a hyperlink or an
        /// image container. AddText appends to it only when it is a C1Run, and GetNewRun reuses it
        /// only when it is an empty C1Run.
        /// </summary>
        private C1Inline _lastInline;
        /// <summary>
        /// Last run created; PopState compares against it to tell when an empty run dropped while
        /// filling a hyperlink was the active one.
        /// </summary>
        private C1Run _lastRun;
        /// <summary>
        /// Table and row targeted by row-level keywords such as \trqc and \trrh; \row fills
        /// _lastRow with the collected cells.
        /// </summary>
        private C1Table _lastTable;
        private C1TableRow _lastRow;
        /// <summary>
        /// Paragraph marked by the latest \pntext; HandleListItemHeader fixes its marker size when
        /// the next \pntext arrives or parsing ends.
        /// </summary>
        private C1Paragraph _lastListItem;

        // to get attribute of paragraph
        private List<Color> _colorTable = new List<Color>();
        /// <summary>
        /// Font number to family name. On import it is keyed by the \fN numbers, on export by
        /// first-seen order from 0, which is why GetFontKey searches by name.
        /// </summary>
        private Dictionary<int, string> _fontTable = new Dictionary<int, string>();
        /// <summary>
        /// Charset per font number, or null when the font entry has no \fcharset; GetRtf writes
        /// \fcharset only for non-null entries.
        /// </summary>
        private Dictionary<int, int?> _fontCharset = new Dictionary<int, int?>();
        /// <summary>
        /// One snapshot per open RTF group: a detached paragraph holding the paragraph style and
        /// one run holding the character style. PushState adds one at each group start, PopState
        /// restores from it at each group end, and ParseDocument stops when a group end empties it.
        /// </summary>
        private Stack<C1Paragraph> _stateStack = new Stack<C1Paragraph>();
        /// <summary>
        /// Byte-to-char map for \' escapes above 127; it starts with the map for code page 1252 and
        /// \ansicpgN replaces it.
        /// </summary>
        private Dictionary<int, char> _codePage = CodePage.GetCodePage("1252");

        // to insert line spacing
        private int _lineSpacingParameter;

        // to insert hyperlink
        private C1Hyperlink _pendingLink;
        /// <summary>
        /// Parser level recorded at \fldrslt. When a group end brings Level below it, PopState
        /// moves the inlines that followed the hyperlink into the link and clears _pendingLink.
        /// </summary>
        private int _pendingLinkLevel;

        // to scale
        private const float PIXEL_TO_TWIP = 15f;
        /// <summary>
        /// Twips are 1/1440 inch and WPF pixels 1/96 inch, so 15 twips make one pixel; for example
        /// \li720 becomes a 48 pixel left margin.
        /// </summary>
        private const float TWIP_TO_PIXEL = 1 / PIXEL_TO_TWIP;

        // to set page layout properties
        private C1PageLayout _printPageLayout = null;

        // to insert table
        private List<int> _blocksInCell = new List<int>() { 0 };
        /// <summary>
        /// Cells of the top-level row being built, indexed by _cellIndex. Definition keywords and
        /// content both reach it through GetCell, and \row moves the cells into _lastRow and clears
        /// the list.
        /// </summary>
        private List<C1TableCell> _cells = new List<C1TableCell>();
        /// <summary>
        /// Position in _cells. \cellx advances it while definitions are read and \cell advances it
        /// while content is read; \trowd and the first \cell after the definitions reset it to 0.
        /// </summary>
        private int _cellIndex;
        /// <summary>
        /// Same role for _nestedCells inside a nested table, advanced by \nestcell and reset by
        /// \nestrow.
        /// </summary>
        private int _nestedCellIndex;
        /// <summary>
        /// Right edge in twips of the previous \cellx in this row, so each cell's width is the
        /// difference between consecutive \cellx values. It is reset to 0 at each top-level \trowd
        /// and \row.
        /// </summary>
        private int _preColsWidth;
        /// <summary>
        /// Cells that start a vertical merge (\clvmgf) and are still open. Each new row increments
        /// their RowSpan, and a row whose cell in that column has no merge flag takes the increment
        /// back.
        /// </summary>
        private List<C1TableCell> _mergedRowCells = new List<C1TableCell>();
        /// <summary>
        /// Cells of the nested row being built, filled by \nestcell and addressed by
        /// _nestedCellIndex.
        /// </summary>
        private List<C1TableCell> _nestedCells = new List<C1TableCell>();
        /// <summary>
        /// Open merge starts for the nested table; while _isNestedTable is set, \trowd increments
        /// these instead of _mergedRowCells.
        /// </summary>
        private List<C1TableCell> _nestedMergedCells = new List<C1TableCell>();
        /// <summary>
        /// Set by GetNewTable; while it is set, the next \trowd adds a row instead of a new table.
        /// A paragraph break outside a cell (depth-0 counter at 0) clears it, so the next \trowd
        /// starts a new table.
        /// </summary>
        private bool _isTableStart;
        /// <summary>
        /// True after a \cellx until the first \cell, so that \cell can rewind _cellIndex from the
        /// end of the definitions back to the first cell.
        /// </summary>
        private bool _isCellDefStart;
        /// <summary>
        /// True from the creation of a row until \row; a \trowd in that span only resets the cell
        /// indexes.
        /// </summary>
        private bool _isRowStart;
        /// <summary>
        /// Set by \nesttableprops and cleared by \nestrow. It selects the nested cell lists and
        /// makes \cell move _lastBlock instead of _lastParagraph.
        /// </summary>
        private bool _isNestedTable;

        // to draw a box around a paragraph
        private Thickness _defaultBoxBorder = new Thickness(1, 1, 1, 1);

        // to insert image in RTF
        static internal readonly Dictionary<string, string> ExtensionMimetype = new Dictionary<string, string>()
        {
            {".bmp", "image/bmp"},
            {".cod", "image/cis-cod"},
            {".gif", "image/gif"},
            {".ief", "image/ief"},
            {".jpe", "image/jpeg"},
            {".jpeg", "image/jpeg"},
            {".jpg", "image/jpeg"},
            {".jfif", "image/pipeg"},
            {".png", "image/png"},
            {".svg", "image/svg+xml"},
            {".tif", "image/tiff"},
            {".tiff", "image/tiff"},
            {".ras", "image/x-cmu-raster"},
            {".cmx", "image/x-cmx"},
            {".ico", "image/x-icon"},
            {".pnm", "image/x-portable-anymap"},
            {".pbm", "image/x-portable-bitmap"},
            {".pgm", "image/x-portable-graymap"},
            {".ppm", "image/x-portable-pixmap"},
            {".rgb", "image/x-rgb"},
            {".xbm", "image/x-xbitmap"},
            {".xpm", "image/x-xpixmap"},
            {".xwd", "image/x-xwindowdump"}
        };
        /// <summary>
        /// True while HandlePicture runs; it makes SkipGroup keep an http or https text token from
        /// a skipped sub-group as _uriPicture.
        /// </summary>
        private bool _isPicture;
        /// <summary>
        /// Web address found inside the current picture; when set, the image is loaded from it
        /// instead of from the embedded hex bytes.
        /// </summary>
        private Uri _uriPicture;
        /// <summary>
        /// Signaled by GetResponseCallback when a download ends, whether or not it succeeded;
        /// GetImageStream resets it before each request and then waits on it.
        /// </summary>
        private ManualResetEvent _manualReset = new ManualResetEvent(false);

        // to set unicode encoding
        private Encoding _currentEncoding;
        /// <summary>
        /// Multibyte encoding per font number. HandleFontTable sets it only for charsets 128 and
        /// 134 and stores null for other charsets; \fN copies the entry into _currentEncoding.
        /// </summary>
        private Dictionary<int, Encoding> _fontEncodingTable = new Dictionary<int, Encoding>();
        private int _unicodeSkipCount;

        /// <summary>
        /// Converts the specified RTF text to a document.
        /// </summary>
        /// <param name="rtf">The specified RTF string.</param>
        /// <returns>BeldaTor corresponding to content of RTF.</returns>
        public BeldaTor ConvertToDocument(string rtf)
        {
            return ParseDocument(rtf);
        }

        /// <summary>
        /// Converts the specified document into a string of RTF text.
        /// </summary>
        /// <param name="doc">The specified BeldaTor.</param>
        /// <returns>RTF string representing content of BeldaTor.</returns>
        public string ConvertFromDocument(BeldaTor doc)
        {
            // Export replaces _doc, the font and color tables and _currentStyle, so after an
            // import the tables hold only the exported document's fonts and colors.
            return GetRtf(doc);
        }

        /// <summary>
        /// Sets up defaults and runs the token loop. It then finishes a pending list item and drops
        /// a trailing empty paragraph. Last, it normalizes each top-level table: rows with fewer
        /// cells than the widest row gain column spans where their cells line up with it, columns
        /// take the widest row's cell widths, and cell widths become Auto.
        /// </summary>
        private BeldaTor ParseDocument(string rtf)
        {
            _unicodeSkipCount = 0;

            _printPageLayout = new C1PageLayout();
            // Default page of 8.5 by 11 inches at 96 pixels per inch, which is 816 by 1056 pixels.
            // Padding is 120 pixels at the sides and 96 at top and bottom. \paperw, \paperh and
            // the \marg keywords replace these values.
            _printPageLayout.Height = 11 * 96;
            _printPageLayout.Width = 8.5 * 96;
            _printPageLayout.Padding = new Thickness(1.25 * 96, 1 * 96, 1.25 * 96, 1 * 96);
            _printPageLayout.Background = new SolidColorBrush(Colors.White);
            _printPageLayout.Margin = new Thickness(4);

            _doc = new BeldaTor();
            // Starting font size for the whole document; \fs on runs overrides it.
            _doc.FontSize = 11;
            // insert default paragraph
            C1Paragraph paragraph = new C1Paragraph();
            paragraph.Margin = new Thickness(10);
            // Structural inserts while building are bracketed by raising and lowering
            // PreventCollectionChanged on the owner of the collection.
            _doc.PreventCollectionChanged = true;
            _doc.Blocks.Add(paragraph);
            _doc.PreventCollectionChanged = false;
            C1Run span = new C1Run();
            paragraph.PreventCollectionChanged = true;
            paragraph.Inlines.Add(span);
            paragraph.PreventCollectionChanged = false;

            // The empty starting paragraph and run are the first insertion targets, so text before
            // any \par lands in them.
            _lastBlock = paragraph;
            _lastParagraph = paragraph;
            _lastInline = span;
            _lastRun = span;

            // Tables from an earlier call are cleared, so color and font indexes refer only to
            // this RTF's own \colortbl and \fonttbl.
            _colorTable.Clear();
            _fontTable.Clear();
            _fontCharset.Clear();
            _fontEncodingTable.Clear();
            _stateStack.Clear();
            _parser = new RtfParser(rtf);

            RtfToken token = _parser.GetToken();

            // The loop ends on a null token, an end-of-file token, or the group end that closes
            // the outermost group; anything after the document's closing brace is never read.
            while (token != null && token.Type != RtfTokenType.Eof)
            {
                // Control tokens carry symbols such as \' with its byte value, and keyword tokens
                // carry control words with an optional numeric parameter.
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

                // use it to go out of control
                if (token.Type == RtfTokenType.GroupEnd && _stateStack.Count == 0)
                {
                    break;
                }

                token = _parser.GetToken();
            }

            // A list item still open at the end gets its marker font size fixed here, because no
            // later \pntext will trigger it.
            if (_lastListItem != null)
            {
                HandleListItemHeader();
                _lastListItem = null;
            }

            // A document ending with \par leaves a paragraph holding one empty run; it is removed
            // so the result has no blank final line.
            paragraph = _lastBlock as C1Paragraph;
            if (paragraph != null && paragraph.Inlines.Count == 1)
            {
                span = paragraph.Inlines[0] as C1Run;
                if (span != null && string.IsNullOrEmpty(span.Text))
                {
                    _doc.Blocks.Remove(_lastBlock);
                }
            }

            // Only tables that are direct children of the document are normalized; tables moved
            // into cells are not reached here.
            List<C1Block> tables = _doc.Blocks.Where(e => e is C1Table).ToList();
            foreach (C1Block block in tables)
            {
                C1Table table = block as C1Table;
                // Rows live in the first row group, which is the only one GetNewTable creates.
                ProxyCollection<C1TableRow> rows = table.RowGroups[0].Rows;
                // colCount is the widest row's cell count; First picks the earliest such row, and
                // its cells define the columns.
                int colCount = rows.Max(e => e.Cells.Count);

                // find the longest row to apply columns
                C1TableRow biggestRow = rows.Where(e => e.Cells.Count == colCount).First();

                // find the irregular rows and resolve the col span by call areas
                IEnumerable<C1TableRow> lostRows = rows.Where(e => e.Cells.Count != colCount);

                // Cells of a shorter row are paired by position with the widest row's cells. When
                // a pair shares a Left edge but differs in width, the shorter row's cell gets one
                // more ColumnSpan. Example: widest-row edges are 0, 1440 and 2880, and a two-cell
                // row has a first cell at 0 with double width. That first cell's span rises by
                // one, and its second cell, at 2880, is compared with the edge at 1440 and is left
                // alone.
                if (lostRows.Any())
                {
                    foreach (C1TableRow irregularRow in lostRows)
                    {
                        int ic = 0;
                        for (int ib = 0; ib < biggestRow.Cells.Count; ib++)
                        {
                            // Stop when the shorter row runs out of cells.
                            if (ic == irregularRow.Cells.Count)
                            {
                                break;
                            }
                            C1TableCell currentCell = irregularRow.Cells[ic];
                            C1TableCell biggestCell = biggestRow.Cells[ib];
                            if (currentCell.Left == biggestCell.Left && currentCell.Width != biggestCell.Width)
                            {
                                currentCell.ColumnSpan++;
                            }
                            ic++;
                        }
                    }
                }

                // insert columns to table
                foreach (C1TableCell tableCell in biggestRow.Cells)
                {
                    table.PreventCollectionChanged = true;
                    table.Columns.Add(new C1TableColumn() { Width = tableCell.Width });
                    table.PreventCollectionChanged = false;
                }

                // let the columns define the cell widths
                foreach (C1TableRow row in rows)
                {
                    foreach (C1TableCell cell in row.Cells)
                    {
                        cell.Width = C1Length.Auto;
                    }
                }
            }

            // The page layout, built from defaults and any \paper or \marg keywords, is attached
            // last.
            _doc.PrintPageLayout = _printPageLayout;

            return _doc;
        }

        // parse text
        private void HandleText(RtfToken token)
        {
            // Text is appended to the current run, or to a new run when the current inline is a
            // hyperlink or image container.
            AddText(token.Value);
        }

        // parse control character
        private void HandleControl(RtfToken token)
        {
            // The \' symbol carries one byte in token.Parameter.
            switch (token.Value)
            {
                case "\'":
                    char ch;
                    // With a multibyte font encoding active (set by \f from HandleFontTable),
                    // consecutive \' tokens are gathered and decoded together, so a two-byte
                    // character written as two escapes becomes one char. A lone escaped byte adds
                    // no text on this path.
                    if (_currentEncoding != null)
                    {
                        List<byte> bytes = new List<byte>();

                        // index of char is byte and can be handled by Bitconvert but index above 127 remained unchanged by it
                        bytes.Add(BitConverter.GetBytes(token.Parameter)[0]);
                        // Any control token that directly follows counts as another byte of the
                        // same sequence.
                        while (_parser.PeekToken().Type == RtfTokenType.Control)
                        {
                            token = _parser.GetToken();
                            bytes.Add(BitConverter.GetBytes(token.Parameter)[0]);
                        }
                        if (bytes.Count > 1)
                        {
                            AddText(_currentEncoding.GetString(bytes.ToArray(), 0, bytes.Count));
                        }
                        break;
                    }

                    // Bytes below 128 map to themselves. Higher bytes go through the current code
                    // page map and fall back to their own value when there is no map or no entry.
                    // For example, with no map, \'e9 yields the char with code 233.
                    if (token.Parameter < 128 || _codePage == null || !_codePage.TryGetValue(token.Parameter, out ch))
                    {
                        ch = (char)token.Parameter;
                    }
                    AddText(ch.ToString());
                    break;

                // \~ and \_ are the non-breaking space and hyphen, read as their keywords
                case "~":
                case "_":
                    HandleKeyword(token);
                    break;

                case "\n": // parse CR/LF
                    // Inside a cell (innermost counter non-zero), a line break counts one more
                    // paragraph for the cell. Outside a cell it ends the table, so the next \trowd
                    // starts a new one.
                    if (_blocksInCell[_blocksInCell.Count - 1] == 0)
                    {
                        _isTableStart = false;
                    }
                    else
                    {
                        _blocksInCell[_blocksInCell.Count - 1]++;
                    }

                    // While a table is open, the new paragraph starts with no copied character
                    // style, paragraph style or margin.
                    if (_isTableStart)
                    {
                        GetNewParagraph(false);
                    }
                    else
                    {
                        GetNewParagraph();
                    }
                    break;
                default:
                    // Other control symbols are written to the console and otherwise ignored.
                    Console.WriteLine(token.Value);
                    break;
            }
        }

        // parse keyword
        private void HandleKeyword(RtfToken token)
        {
            // Keywords change the formatting of the current run or paragraph, append special
            // characters, hand a whole group to a dedicated handler or SkipGroup, or drive the
            // table state.
            switch (token.Value)
            {
                case "ansicpg":
                    // \ansicpgN loads the map for code page N, which replaces the one used by \'
                    // escapes.
                    _codePage = CodePage.GetCodePage(token.Parameter.ToString());
                    break;

                case "colortbl":
                    HandleColorTable(token);
                    break;

                case "fonttbl":
                    HandleFontTable(token);
                    // Font 0's name, when defined, becomes the document's FontFamily and its
                    // charset the document's Charset.
                    string fmname;
                    if (_fontTable.TryGetValue(0, out fmname))
                    {
                        _doc.FontFamily = new FontFamily(fmname);
                        _doc.Charset = GetCharset(0);
                    }
                    break;

                case "field":
                    HandleField(token);
                    break;

                // \pntext introduces the marker text of a list item in the current paragraph. The
                // first one records the paragraph; each later one first fixes the marker size of
                // the previous item, then records the current paragraph.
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

                case "par":
                    // Inside a cell, a paragraph break raises the innermost depth's paragraph
                    // count, so \cell later moves that many blocks into the cell; outside a cell
                    // it ends the current table.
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

                case "cbpat":
                    // \cbpatN paints the current paragraph with color table entry N, through
                    // GetColor's fallback for unknown indexes.
                    _lastParagraph.Background = new SolidColorBrush(GetColor(token.Parameter));
                    break;

                case "super":
                    // GetNewRun returns the current run while it is still empty, or else starts a
                    // new one with the same style, so formatting keywords affect only text that
                    // follows.
                    GetNewRun().VerticalAlignment = C1VerticalAlignment.Super;
                    break;

                case "sub":
                    GetNewRun().VerticalAlignment = C1VerticalAlignment.Sub;
                    break;

                case "nosupersub":
                    GetNewRun().VerticalAlignment = C1VerticalAlignment.Baseline;
                    break;

                case "ql":
                    _lastParagraph.TextAlignment = C1TextAlignment.Left;
                    break;

                case "qc":
                    _lastParagraph.TextAlignment = C1TextAlignment.Center;
                    break;

                case "qr":
                    _lastParagraph.TextAlignment = C1TextAlignment.Right;
                    break;

                case "qj":
                    _lastParagraph.TextAlignment = C1TextAlignment.Justify;
                    break;

                case "sb":
                    {
                        // \sb and \sa set the top and bottom margins and \li and \ri the left and
                        // right ones, each converted from twips; for example \sb240 gives 16
                        // pixels. The other sides keep their values.
                        Thickness margin = _lastParagraph.Margin;
                        var height = token.Parameter * TWIP_TO_PIXEL;
                        _lastParagraph.Margin = new Thickness(margin.Left, height, margin.Right, margin.Bottom);
                    }
                    break;

                case "sa":
                    {
                        Thickness margin = _lastParagraph.Margin;
                        var height = token.Parameter * TWIP_TO_PIXEL;
                        _lastParagraph.Margin = new Thickness(margin.Left, margin.Top, margin.Right, height);
                    }
                    break;

                case "li":
                    {
                        Thickness margin = _lastParagraph.Margin;
                        var width = token.Parameter * TWIP_TO_PIXEL;
                        _lastParagraph.Margin = new Thickness(width, margin.Top, margin.Right, margin.Bottom);
                    }
                    break;

                case "ri":
                    {
                        Thickness margin = _lastParagraph.Margin;
                        var width = token.Parameter * TWIP_TO_PIXEL;
                        _lastParagraph.Margin = new Thickness(margin.Left, margin.Top, width, margin.Bottom);
                    }
                    break;

                case "sl":
                    // \slN is only stored here; it takes effect when \slmultM follows.
                    _lineSpacingParameter = token.Parameter;
                    break;

                case "slmult":
                    // line is not affected
                    if (_lineSpacingParameter == 0)
                    {
                        break;
                    }

                    // A stored value of 0 leaves the line height unchanged. For \slmult1 the
                    // height is a multiple of single spacing: \sl360 gives 360 / 240 = 1.5. For
                    // other \slmult values the twips become pixels divided by the current inline's
                    // font size: \sl-360 gives 18 points, 24 pixels, or 1.5 for a 16 pixel font.
                    C1Paragraph p = _lastParagraph;

                    if (token.Parameter == 1)
                    {
                        // auto height: 240 == single-line
                        p.LineHeight = Math.Abs(_lineSpacingParameter / 240f);
                    }
                    else
                    {
                        // constant height: in twips = 1/20th of a point.  96 pixels per inch in WPF (at 100%)
                        double height = Math.Abs(_lineSpacingParameter) / 20f / 72 * 96;
                        p.LineHeight = height / _lastInline.FontSize;
                    }
                    break;

                case "f":
                    {
                        // \fN sets family and charset on a fresh run and switches _currentEncoding
                        // to font N's multibyte encoding or to null, so later \' bytes decode for
                        // that font. An unknown N takes font 0's name, or an empty one.
                        C1Run span = GetNewRun();
                        span.FontFamily = new FontFamily(GetFont(token.Parameter));
                        span.Charset = GetCharset(token.Parameter);
                        _currentEncoding = GetEncoding(token.Parameter);
                        break;
                    }

                case "fs":
                    var run = GetNewRun();
                    // \fs is in half-points: \fs22 is 11 points, and 11 / 72 * 96 is about 14.67
                    // pixels.
                    run.FontSize = ((float)token.Parameter / 2) / 72 * 96;
                    break;

                case "cf":
                    GetNewRun().Foreground = new SolidColorBrush(GetColor(token.Parameter));
                    break;

                case "highlight":
                    // \highlight0 removes the run background; other values use color table
                    // entries.
                    GetNewRun().Background = token.Parameter > 0 ? new SolidColorBrush(GetColor(token.Parameter)) : null;
                    break;

                case "b":
                    // A bare \b or any nonzero parameter turns bold on and \b0 turns it off; \i
                    // works the same way.
                    GetNewRun().FontWeight = token.HasParameter && token.Parameter == 0 ? FontWeights.Normal : FontWeights.Bold;
                    break;

                case "i":
                    GetNewRun().FontStyle = token.HasParameter && token.Parameter == 0 ? FontStyles.Normal : FontStyles.Italic;
                    break;

                // ul,uld,uldash,uldashd,uldashdd,uldb
                case "ul":
                case "uld":
                case "uldash":
                case "uldashd":
                case "uldashdd":
                case "uldb":
                case "strike":
                    {
                        var td = token.Value == "strike" ? C1TextDecorations.Strikethrough : C1TextDecorations.Underline;
                        ChangeTextDecorations(td, token.HasParameter && token.Parameter == 0);
                        break;
                    }

                case "ulnone":
                    ChangeTextDecorations(C1TextDecorations.Underline, true);
                    break;

                case "pard":
                    // \pard clears the current paragraph's style and margins in place rather than
                    // creating a new paragraph.
                    _lastParagraph.Style.Clear();
                    _lastParagraph.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                    break;

                case "plain":
                    // \plain clears all style on the current inline, which may be a run that
                    // already holds text.
                    _lastInline.Style.Clear();
                    break;

                case "uc":
                    _unicodeSkipCount = token.Parameter - 1;
                    break;

                case "u":
                    AddText(new string((char)token.Parameter, 1));
                    for (int i = 0; i < _unicodeSkipCount; i++)
                    {
                        token = _parser.GetToken();
                    }
                    break;

                case "tab":
                    AddText("\x0009");
                    break;

                case "line":
                case "page":
                    // \line and \page both become a newline inside the current run rather than a
                    // new paragraph.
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
                    // add a non breaking space.
                    AddText(" ");
                    break;

                case "bullet":
                    AddText("\x25CF");
                    break;

                case "lquote":
                    AddText("\x2018");
                    break;

                case "rquote":
                    AddText("\x2019");
                    break;

                case "ldblquote":
                    AddText("\x201c");
                    break;

                case "rdblquote":
                    AddText("\x201d");
                    break;

                case "chdate":
                case "chdpa":
                    // \chdate, \chdpa, \chdpl and \chtime insert the date or time at parse time,
                    // formatted for the current culture.
                    AddText(DateTime.Today.ToShortDateString());
                    break;

                case "chdpl":
                    AddText(DateTime.Today.ToLongDateString());
                    break;

                case "chtime":
                    AddText(DateTime.Now.ToShortTimeString());
                    break;

                case "*":
                    // For \*\shppict the group is parsed normally, so its \pict reaches
                    // HandlePicture; any other \* destination is skipped whole.
                    RtfToken next = _parser.PeekToken();
                    if (next != null && next.Value == "shppict")
                        break;

                    SkipGroup();
                    // The group's opening brace pushed a state, which its skipped end pops.
                    PopState();
                    break;

                case "nonshppict":
                case "stylesheet":
                case "info":
                case "header":
                case "footer":
                case "headerl":
                case "headerr":
                case "headerf":
                case "footerl":
                case "footerr":
                case "footerf":
                    // These destinations are skipped with their contents, so style sheets,
                    // document info, headers and footers are not imported; the state pushed by the
                    // group's brace is popped as for \*.
                    SkipGroup();
                    PopState();
                    break;

                case "paperw":
                    // Paper size and margins are twips converted to whole pixels: \paperw12240
                    // gives 816.
                    _printPageLayout.Width = (int)(token.Parameter * TWIP_TO_PIXEL);
                    break;

                case "paperh":
                    _printPageLayout.Height = (int)(token.Parameter * TWIP_TO_PIXEL);
                    break;

                case "margl":
                    {
                        Thickness padding = _printPageLayout.Padding;
                        int paddingLeft = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(paddingLeft, padding.Top, padding.Right, padding.Bottom);
                    }
                    break;

                case "margt":
                    {
                        Thickness padding = _printPageLayout.Padding;
                        int paddingTop = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(padding.Left, paddingTop, padding.Right, padding.Bottom);
                    }
                    break;

                case "margr":
                    {
                        Thickness padding = _printPageLayout.Padding;
                        int paddingRight = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(padding.Left, padding.Top, paddingRight, padding.Bottom);
                    }
                    break;

                case "margb":
                    {
                        Thickness padding = _printPageLayout.Padding;
                        int paddingBottom = (int)(token.Parameter * TWIP_TO_PIXEL);
                        _printPageLayout.Padding = new Thickness(padding.Left, padding.Top, padding.Right, paddingBottom);
                    }
                    break;

                // handle table
                case "trowd":
                    // \trowd resets both cell indexes first, so cell definitions start at the
                    // first cell.
                    _cellIndex = 0;
                    _nestedCellIndex = 0;

                    // skip if a row has already been started
                    if (_isRowStart)
                    {
                        break;
                    }

                    // Only a top-level row restarts the \cellx accumulator; a nested row continues
                    // from the outer value.
                    if (!_isNestedTable)
                    {
                        _preColsWidth = 0;
                    }

                    // Without an open table, a new table is created and open merges from an
                    // earlier table are dropped; otherwise a row is appended to the current table.
                    if (!_isTableStart)
                    {
                        _mergedRowCells.Clear();
                        GetNewTable();
                    }
                    else
                    {
                        GetNewRow();
                    }

                    // merge the isEndMerged of sequencial merged cells together once new row is created
                    List<C1TableCell> cells = _isNestedTable ? _nestedMergedCells : _mergedRowCells;
                    // Each open merge start grows by one row here, and \row takes the row back if
                    // its column turns out not to be merged. Example: \clvmgf in row 1, \clvmrg in
                    // row 2 and no flag in row 3. Rows 2 and 3 each add one and row 3's \row
                    // removes one, a net gain of one.
                    if (cells.Count > 0)
                    {
                        foreach (var c in cells)
                        {
                            if (c.IsEndMerged == false)
                            {
                                c.RowSpan++;
                            }
                        }
                    }
                    break;

                case "trql":
                    // Row alignment sets both the table's alignment and the row's text alignment.
                    _lastTable.TableAlignment = _lastRow.TextAlignment = C1TextAlignment.Left;
                    break;

                case "trqc":
                    _lastTable.TableAlignment = _lastRow.TextAlignment = C1TextAlignment.Center;
                    break;

                case "trqr":
                    _lastTable.TableAlignment = _lastRow.TextAlignment = C1TextAlignment.Right;
                    break;

                case "trrh":
                    // \trrh twips become a fixed row height in pixels.
                    _lastRow.Height = new C1Length((double)(token.Parameter * TWIP_TO_PIXEL));
                    break;

                // Each cell border keyword is followed by its brdr* settings, which
                // HandleCellBorder consumes.
                case "clbrdrt":
                case "clbrdrr":
                case "clbrdrb":
                case "clbrdrl":
                    HandleCellBorder(token);
                    break;

                case "clvertalc":
                    // Vertical alignment applies to the cell currently being defined.
                    GetCell(_cellIndex).VerticalAlignment = C1VerticalAlignment.Middle;
                    break;

                case "clvertalb":
                    GetCell(_cellIndex).VerticalAlignment = C1VerticalAlignment.Bottom;
                    break;

                case "clvertalt":
                    GetCell(_cellIndex).VerticalAlignment = C1VerticalAlignment.Top;
                    break;

                // Control words that are specific to tables.
                case "cellx":
                    // Only a cell still at Auto width is sized. Left keeps the previous boundary
                    // in twips, and Width is the difference converted to pixels. After \cellx1440,
                    // a \cellx3600 gives Left 1440 and Width (3600 - 1440) / 15 = 144.
                    _isCellDefStart = true;
                    if (GetCell(_cellIndex).Width.IsAuto)
                    {
                        _cells[_cellIndex].Left = _preColsWidth;
                        _cells[_cellIndex].Width = new C1Length((int)((token.Parameter - _preColsWidth) * TWIP_TO_PIXEL));
                        _preColsWidth = token.Parameter;
                    }

                    // A spare cell is appended after each definition, so _cells ends up one longer
                    // than the number of defined cells.
                    GetNewCell();
                    _cellIndex++;
                    break;

                case "intbl":
                    if (_isNestedTable)
                        break;

                    // \intbl marks the current paragraph as table content by setting the top-level
                    // count to one paragraph; it is ignored inside a nested table.
                    _blocksInCell[0] = 1;
                    break;

                case "itap":
                    // \itapN names nesting depth N. When fewer than N counters exist, one counter
                    // starting at 1 is appended; otherwise counter N gets one more paragraph. Zero
                    // and negative depths are ignored.
                    if (token.Parameter <= 0)
                    {
                        break;
                    }

                    if (_blocksInCell.Count < token.Parameter)
                    {
                        _blocksInCell.Add(1);
                    }
                    else
                    {
                        _blocksInCell[token.Parameter - 1]++;
                    }
                    break;

                // handle cell merge
                case "clvmgf":
                    // punt if the mergedCells has beginning merged cell
                    if (_mergedRowCells.Contains(GetCell(_cellIndex)))
                    {
                        break;
                    }

                    // IsEndMerged false marks a merge start, and BeginIndexOfColSpan records its
                    // column so later rows can find it.
                    _cells[_cellIndex].IsEndMerged = false;
                    _cells[_cellIndex].BeginIndexOfColSpan = _cellIndex;
                    // A new merge in the same column ends the previous one, which this row was
                    // counted in.
                    var previousCell = _mergedRowCells.Where(e => e.BeginIndexOfColSpan == (int?)_cellIndex).FirstOrDefault();
                    if (previousCell != null)
                    {
                        previousCell.RowSpan--;
                        _mergedRowCells.Remove(previousCell);
                    }
                    _mergedRowCells.Add(_cells[_cellIndex]);
                    break;

                case "clvmrg":
                    // punt if current cell has been added to the mergedCells list, aka prevent user from inserting clvmrg without clvmgf
                    if (_mergedRowCells.Contains(GetCell(_cellIndex)))
                    {
                        break;
                    }

                    // IsEndMerged true marks a continuation cell, which \row leaves out of the
                    // row.
                    _cells[_cellIndex].IsEndMerged = true;

                    // The start cell stays tracked, so each later row extends it until a cell
                    // without a merge flag, or a new merge start, in its column ends it.
                    break;

                // Close a cell and append it to the children collection of the current row
                case "cell":
                case "nestcell":
                    // \cell and \nestcell close the current top-level or nested cell by moving the
                    // paragraphs that hold its content from the end of the document into it.
                    bool setNested = token.Value == "nestcell";

                    // The first \cell after the definitions rewinds from the last defined index to
                    // the first cell.
                    if (_isCellDefStart)
                    {
                        _isCellDefStart = false;
                        _cellIndex = 0;
                        _nestedCellIndex = 0;
                    }

                    // A nested cell is always a new entry in _nestedCells; a top-level cell is
                    // created only when the definitions did not provide one.
                    if (setNested)
                    {
                        GetNewCell(true);
                    }
                    else if (_cells.Count < _cellIndex + 1)
                    {
                        GetNewCell();
                    }

                    // A cell closed with no counted paragraph still takes one block.
                    if (_blocksInCell[_blocksInCell.Count - 1] == 0)
                    {
                        _blocksInCell[_blocksInCell.Count - 1] = 1;
                    }

                    // reserve the _blockInCell[idx] elements and set block.
                    for (int i = 0; i < _blocksInCell[_blocksInCell.Count - 1]; i++)
                    {
                        // Each pass takes the last paragraph (or last block for a nested table),
                        // removes it from the document, inserts it at the front of the cell and
                        // retargets to the new last block. Taking from the end and inserting at
                        // index 0 keeps the order: with paragraphs A then B, B moves first and A
                        // lands before it.
                        C1Block block = null;

                        if (_isNestedTable)
                            block = _lastBlock;
                        else
                            block = _lastParagraph;

                        if (block != null)
                        {
                            _doc.Children.Remove(block);
                            if (setNested)
                            {
                                GetCell(_nestedCellIndex, true).Children.Insert(0, block);
                            }
                            else
                            {
                                GetCell(_cellIndex).Children.Insert(0, block);
                            }
                        }

                        _lastBlock = _doc.Blocks.LastOrDefault();
                        _lastParagraph = GetLastParagraph();
                    }

                    // A fresh paragraph receives whatever follows the cell, and the count restarts
                    // at one for the next cell.
                    GetNewParagraph();
                    _blocksInCell[_blocksInCell.Count - 1] = 1;

                    // reset cell pointer
                    if (_parser.PeekToken().Value == "trowd")
                    {
                        _cellIndex = 0;
                        _nestedCellIndex = 0;
                    }
                    else if (setNested)
                    {
                        _nestedCellIndex++;
                    }
                    else
                    {
                        _cellIndex++;
                    }
                    break;

                // Close the current row and insert the row into the children collection of the RowGroup  
                case "row":
                case "nestrow":
                    // Ending a top-level row resets the \cellx accumulator and leaves the
                    // top-level cell context.
                    if (!_isNestedTable)
                    {
                        _preColsWidth = 0;
                        _blocksInCell[0] = 0;
                    }

                    _isRowStart = false;
                    // close the current row
                    List<C1TableCell> currentCells = _isNestedTable ? _nestedCells : _cells;

                    // Cells up to the current index join the row, except continuation cells of a
                    // vertical merge. A cell with no merge flag whose column holds an open merge
                    // start ends that merge: the start gives back the row that \trowd added and is
                    // no longer tracked.
                    for (int i = 0; i < _cellIndex && i < currentCells.Count; i++)
                    {
                        if (currentCells[i].IsEndMerged != true)
                        {
                            _lastRow.PreventCollectionChanged = true;
                            _lastRow.Children.Add(currentCells[i]);
                            _lastRow.PreventCollectionChanged = false;
                            var beginMergedCell = _mergedRowCells.Where(e => e.BeginIndexOfColSpan == i).FirstOrDefault();
                            if (beginMergedCell != null && currentCells[i].IsEndMerged == null)
                            {
                                beginMergedCell.RowSpan--;

                                if (_isNestedTable)
                                {
                                    _nestedMergedCells.Remove(beginMergedCell);
                                }
                                else
                                {
                                    _mergedRowCells.Remove(beginMergedCell);
                                }
                            }
                        }
                    }

                    // \nestrow leaves the nested table, while \row only rewinds the top-level
                    // index; either way the cell list just used is cleared for the next row.
                    if (token.Value == "nestrow")
                    {
                        _nestedCellIndex = 0;
                        _isNestedTable = false;
                    }
                    else
                    {
                        _cellIndex = 0;
                    }

                    currentCells.Clear();
                    break;

                // Start a nested table
                case "nesttableprops":
                    // A nested table counts as one more block in the enclosing cell, one depth up.
                    if (_blocksInCell.Count >= 2)
                    {
                        _blocksInCell[_blocksInCell.Count - 2]++;
                    }
                    _isNestedTable = true;
                    break;

                case "nonesttables":
                    // Tokens up to the next group end are discarded, and the group end itself is
                    // left for the main loop to pop.
                    while (_parser.PeekToken().Type != RtfTokenType.GroupEnd)
                    {
                        _parser.GetToken();
                    }
                    break;

                case "box":
                    // \box draws the default one-pixel black border; SetBorder writes \box back
                    // only for exactly that combination.
                    _lastParagraph.BorderBrush = new SolidColorBrush(Colors.Black);
                    _lastParagraph.BorderThickness = _defaultBoxBorder;
                    break;
                case "shading":
                    // convert parameter to range of 0 to 1
                    var op = token.Parameter < 0 ? 0 : token.Parameter > 10000 ? 1 : token.Parameter / (double)10000;
                    _lastParagraph.Background = new SolidColorBrush(Color.FromArgb((byte)(op * 255), 0, 0, 0));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the rest of the \colortbl group. \red, \green and \blue set components, and each
        /// text token (the ';' separators) appends the color collected so far, fully opaque, then
        /// resets to black. A leading ';' with no components therefore puts black at index 0. A
        /// group end or end of file stops reading and pops the group's state.
        /// </summary>
        private void HandleColorTable(RtfToken token)
        {
            byte r = 0, g = 0, b = 0;
            bool isEnd = false;
            while (!isEnd)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "red":
                                r = (byte)token.Parameter;
                                break;
                            case "green":
                                g = (byte)token.Parameter;
                                break;
                            case "blue":
                                b = (byte)token.Parameter;
                                break;
                        }
                        break;
                    case RtfTokenType.Text:
                        _colorTable.Add(Color.FromArgb((byte)0xFF, r, g, b));
                        r = g = b = 0;
                        break;
                    case RtfTokenType.GroupEnd:
                    case RtfTokenType.Eof:
                        isEnd = true;
                        PopState();
                        break;
                }
            }
        }

        private void HandleFontTable(RtfToken token)
        {
            // Parser levels are compared with this start value to tell the table's own entries
            // from deeper groups.
            int start = _parser.Level;
            int fontIndex = 0;
            string fontName;
            List<byte> fontNameBytes = new List<byte>();

            bool isEnd = false;
            while (!isEnd)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Keyword:
                        if (token.Value == "f")
                        {
                            fontIndex = token.Parameter;
                            // Each \fN clears any charset and pending bytes left by the previous
                            // entry.
                            _fontCharset[fontIndex] = null;
                            fontNameBytes.Clear();
                        }
                        else if (token.Value == "fcharset")
                        {
                            // \fcharset always records the charset below, but picks an encoding
                            // only at the table's own level or one below: Shift-JIS for 128 and
                            // GB2312 for 134, each with the name reset to empty so decoded text
                            // can be appended. Other charsets get none.
                            if (_parser.Level == start + 1 || _parser.Level == start)
                            {
                                switch (token.Parameter)
                                {
                                    case 128:
                                        _fontEncodingTable[fontIndex] = Encoding.GetEncoding("shift_jis");
                                        _fontTable[fontIndex] = "";
                                        break;
                                    case 134:
                                        _fontEncodingTable[fontIndex] = Encoding.GetEncoding("gb2312");
                                        _fontTable[fontIndex] = "";
                                        break;
                                    default:
                                        _fontEncodingTable[fontIndex] = null;
                                        break;
                                }
                            }
                        }

                        if (token.Value == "fcharset")
                        {
                            _fontCharset[fontIndex] = token.Parameter;
                        }
                        break;

                    case RtfTokenType.Control:
                        // Escaped bytes in a font name are collected raw and decoded only when the
                        // name's text arrives.
                        fontNameBytes.Add(BitConverter.GetBytes(token.Parameter)[0]);
                        // eat all contiguous control characters
                        while (_parser.PeekToken().Type == RtfTokenType.Control)
                        {
                            token = _parser.GetToken();
                            fontNameBytes.Add(BitConverter.GetBytes(token.Parameter)[0]);
                        }

                        break;

                    case RtfTokenType.Text:
                        if (_parser.Level == start + 1 || _parser.Level == start)
                        {
                            // The ';' that ends each font entry is trimmed, so a text token
                            // "Name;" gives the name "Name".
                            fontName = token.Value.TrimEnd(';');
                            Encoding encoding = GetEncoding(fontIndex);

                            if (encoding != null && fontNameBytes.Count > 1 && fontNameBytes.Count % 2 == 0)
                            {
                                // The += builds on the empty name set for charsets 128 and 134;
                                // decoded bytes come before the plain text of the same token.
                                _fontTable[fontIndex] += encoding.GetString(fontNameBytes.ToArray(), 0, fontNameBytes.Count) + fontName;
                                fontNameBytes.Clear();
                            }
                            else
                            {
                                // Blank text does not overwrite a name already read.
                                if (!string.IsNullOrWhiteSpace(fontName))
                                {
                                    _fontTable[fontIndex] = fontName;
                                }
                            }
                        }
                        break;

                    case RtfTokenType.GroupEnd:
                        // A group end below the starting level closes the table group itself.
                        if (_parser.Level < start)
                        {
                            isEnd = true;
                            PopState();
                        }
                        break;

                    // Sub-groups more than one level inside the table are skipped whole.
                    case RtfTokenType.GroupStart:
                        if (_parser.Level > start + 1)
                        {
                            SkipGroup();
                        }
                        break;

                    case RtfTokenType.Eof:
                        isEnd = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a \field group up to \fldrslt, collecting the \fldinst instruction text as
        /// arguments. For a HYPERLINK instruction it creates a C1Hyperlink just before the current
        /// paragraph's last inline and records the parser level, so PopState can move the result
        /// text into it. Any other field leaves its result to be read as normal text. Groups opened
        /// and closed while reading are pushed and popped as in the main loop.
        /// </summary>
        private void HandleField(RtfToken token)
        {
            bool isInstGroup = false;
            var args = new List<string>();
            bool isEnd = false;
            while (!isEnd)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Text:
                        if (isInstGroup)
                        {
                            // Whitespace-only text inside \fldinst is ignored. The first real
                            // text, together with every text token directly behind it, becomes the
                            // argument list and ends collection.
                            string param = token.Value.Trim();
                            if (param.Length > 0)
                            {
                                args.Add(param);
                                while (_parser.PeekToken().Type == RtfTokenType.Text)
                                {
                                    token = _parser.GetToken();
                                    args.Add(token.Value.Trim());
                                }
                                isInstGroup = false;
                            }
                        }
                        break;

                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "fldinst":
                                isInstGroup = true;
                                break;

                            case "fldrslt":
                                // Only HYPERLINK fields, matched case-insensitively, produce an
                                // element.
                                if (args.Count > 0 && args[0].StartsWith("HYPERLINK", StringComparison.OrdinalIgnoreCase))
                                {
                                    C1Hyperlink link = new C1Hyperlink();
                                    // Substring(9) removes the word HYPERLINK, and spaces and
                                    // quotes around the target are trimmed. A target containing
                                    // ':' is taken as an absolute URI, and any other as relative.
                                    string begin = args[0].Substring(9).Trim(' ', '\"');
                                    if (begin.Length > 0)
                                    {
                                        // A target that Uri rejects leaves the link without
                                        // NavigateUri, and the link is still inserted.
                                        try
                                        {
                                            link.NavigateUri = new Uri(begin, begin.IndexOf(':') > -1 ? UriKind.Absolute : UriKind.Relative);
                                            // With exactly three arguments, the third, after
                                            // dropping its first three characters and surrounding
                                            // quotes, becomes the target frame name.
                                            if (args.Count == 3)
                                            {
                                                link.TargetName = args[2].Substring(3).Trim(' ', '\"');
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // The link takes the style of the current inline, so its text
                                    // keeps the surrounding formatting.
                                    CopyStyle(link, _lastInline);

                                    _pendingLink = link;
                                    _pendingLinkLevel = _parser.Level;

                                    ProxyCollection<C1Inline> inlines = _lastParagraph.Inlines;
                                    // Inserting before the last inline puts the link ahead of the
                                    // current run; text parsed next goes into that run until
                                    // PopState moves it into the link.
                                    inlines.Insert(inlines.Count - 1, link);
                                }
                                isEnd = true;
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
                        isEnd = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a \pict group into a non-editable image container that is appended to the current
        /// paragraph. Goal sizes set the container size in pixels. The first text token is the hex
        /// image data, decoded from the first PNG marker, or else from either of two markers the
        /// code labels as JPEG, and kept on the image for export. Sub-groups go through SkipGroup,
        /// which captures a web URI; a known URI wins as the image source. Load failures are
        /// swallowed.
        /// </summary>
        private void HandlePicture(RtfToken token)
        {
            C1InlineUIContainer container = new C1InlineUIContainer() { ContentTemplate = ImageAttach.ImageTemplate };
            CopyStyle(container, _lastInline);
            container.IsEditable = false;
            _isPicture = true;
            _uriPicture = null;
            bool isEnd = false;
            while (!isEnd)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "picwgoal":
                                container.Width = new C1Length((double)(token.Parameter * TWIP_TO_PIXEL));
                                break;

                            case "pichgoal":
                                container.Height = new C1Length((double)(token.Parameter * TWIP_TO_PIXEL));
                                break;
                        }
                        break;

                    case RtfTokenType.Text:
                        string hex = token.Value;
                        bool isPng = true;
                        int index = hex.IndexOf("89504e470d0a1a0a", StringComparison.OrdinalIgnoreCase); //png
                        if (index < 0)
                        {
                            isPng = false;
                            index = hex.IndexOf("ffd8ffe000104a464946", StringComparison.OrdinalIgnoreCase);    // jpeg
                        }

                        if (index < 0)
                        {
                            index = hex.IndexOf("ffd8", StringComparison.OrdinalIgnoreCase);   // jpeg?
                        }

                        // Hex text without any marker adds no image; a URI found earlier can still
                        // supply one below.
                        if (index > -1)
                        {
                            hex = hex.Substring(index);
                            // Two hex digits make one byte, and an odd trailing digit is dropped
                            // by the integer division.
                            byte[] bytes = new byte[hex.Length / 2];
                            for (int i = 0; i < bytes.Length; i++)
                            {
                                bytes[i] = GetByte(hex, i << 1);
                            }
                            try
                            {
                                BitmapImage image = new BitmapImage();
                                // A URI recorded in a sub-group before the data is used as the
                                // source, while the embedded bytes are still attached for export.
                                if (_isPicture && _uriPicture != null)
                                {
                                    image.BeginInit();
                                    image.UriSource = _uriPicture;
                                    image.EndInit();
                                    image.SetValue(ImageAttach.IsUriSourceProperty, true);
                                }
                                else
                                {
                                    image.BeginInit();
                                    image.StreamSource = new MemoryStream(bytes);
                                    image.EndInit();
                                }

                                ImageAttach.SetStream(image, bytes);
                                ImageAttach.SetFormat(image, isPng ? "image/png" : "image/jpeg");
                                container.Content = image;
                            }
                            catch
                            {
                            }
                        }
                        // Only the first text token is read as data; the picture group's end is
                        // then left to the main loop.
                        isEnd = true;
                        break;

                    case RtfTokenType.GroupStart:
                        SkipGroup();
                        break;

                    case RtfTokenType.GroupEnd:
                        // A picture group with no text ends here and pops its own state.
                        PopState();
                        isEnd = true;
                        break;

                    case RtfTokenType.Eof:
                        isEnd = true;
                        break;
                }
            }
            // load the image from its URI
            if (_isPicture && _uriPicture != null && container.Content == null)
            {
                // This applies when the data had no recognized marker, or there was no data, but a
                // URI is known; a failure leaves the container empty.
                try
                {
                    var b = new BitmapImage();
                    b.BeginInit();
                    b.UriSource = _uriPicture;
                    b.EndInit();
                    b.SetValue(ImageAttach.IsUriSourceProperty, true);
                    container.Content = b;
                }
                catch
                {
                }
            }

            C1Paragraph paragraph = _lastParagraph;
            // The container becomes the current inline, so later text starts a new run after it.
            _lastInline = container;
            paragraph.PreventCollectionChanged = true;
            paragraph.Inlines.Add(container);
            paragraph.PreventCollectionChanged = false;
            // Clearing the flags stops SkipGroup from capturing addresses outside a picture.
            _isPicture = false;
            _uriPicture = null;
        }

        /// <summary>
        /// Applies the brdr* keywords after a \clbrdrX keyword to the cell being defined. The side
        /// comes from the keyword's last letter. \brdrwN sets that side's thickness from twips, so
        /// \clbrdrb\brdrw15 gives a one-pixel bottom border. \brdrcfN sets the whole cell's border
        /// color. Other brdr* tokens, and tokens with a null Value, are consumed and ignored, and
        /// any other token stops the loop.
        /// </summary>
        private void HandleCellBorder(RtfToken token)
        {
            string brdName = token.Value.Substring(token.Value.Length - 1);

            while (_parser.PeekToken().Value == null || _parser.PeekToken().Value.StartsWith("brd"))
            {
                var c = GetCell(_cellIndex);
                token = _parser.GetToken();
                if (token.Value == "brdrw")
                {
                    Thickness borderThickness = c.BorderThickness;
                    var width = token.Parameter * TWIP_TO_PIXEL;
                    switch (brdName)
                    {
                        case "t":
                            c.BorderThickness = new Thickness(borderThickness.Left, width, borderThickness.Right, borderThickness.Bottom);
                            break;
                        case "r":
                            c.BorderThickness = new Thickness(borderThickness.Left, borderThickness.Top, width, borderThickness.Bottom);
                            break;
                        case "b":
                            c.BorderThickness = new Thickness(borderThickness.Left, borderThickness.Top, borderThickness.Right, width);
                            break;
                        case "l":
                            c.BorderThickness = new Thickness(width, borderThickness.Top, borderThickness.Right, borderThickness.Bottom);
                            break;
                    }
                }
                else if (token.Value == "brdrcf")
                {
                    c.BorderBrush = new SolidColorBrush(GetColor(token.Parameter));
                }
            }
        }

        /// <summary>
        /// Adds or removes the first decoration of decorations on the run returned by GetNewRun,
        /// building a new collection from the run's existing one. A removal that leaves nothing
        /// sets TextDecorations to null. Adding a decoration the run already has keeps the existing
        /// collection, and the property is assigned only when the result is a different object.
        /// </summary>
        private void ChangeTextDecorations(C1TextDecorationCollection decorations, bool isRemoved)
        {
            C1TextDecorationCollection tds = new C1TextDecorationCollection();
            C1Run run = GetNewRun();
            if (isRemoved)
            {
                if (run.TextDecorations != null && run.TextDecorations.Count > 0)
                {
                    foreach (var t in run.TextDecorations)
                    {
                        tds.Add(t);
                    }

                    tds.Remove(decorations[0]);
                }

                if (tds.Count == 0)
                {
                    tds = null;
                }
            }
            else
            {
                if (run.TextDecorations == null)
                {
                    tds.Add(decorations[0]);
                }
                else if (!run.TextDecorations.Contains(decorations[0]))
                {
                    foreach (var t in run.TextDecorations)
                    {
                        tds.Add(t);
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
        /// Gives the first run of the paragraph recorded for \pntext the font size of its last run;
        /// nothing happens unless both are runs.
        /// </summary>
        private void HandleListItemHeader()
        {
            C1Run r1 = _lastListItem.Children.FirstOrDefault() as C1Run;
            C1Run lastRun = _lastListItem.Children.LastOrDefault() as C1Run;

            if (r1 != null && lastRun != null)
            {
                r1.FontSize = lastRun.FontSize;
            }
        }

        /// <summary>
        /// Combines the two hex digits at i and i + 1 into a byte, high digit first: "3f" gives 3 *
        /// 16 + 15 = 63.
        /// </summary>
        private static byte GetByte(string s, int i)
        {
            return (byte)(GetByte(s[i]) << 4 | GetByte(s[i + 1]));
        }

        /// <summary>
        /// Digits map to 0 to 9, and letters in either case map from 'a' upward starting at 10; any
        /// other character goes through the same letter arithmetic.
        /// </summary>
        private static byte GetByte(char c)
        {
            return char.IsDigit(c) ? (byte)(c - '0') : (byte)(char.ToLower(c) - 'a' + 10);
        }

        /// <summary>
        /// Appends to the current inline when it is a run; otherwise, for a hyperlink or image
        /// container, it starts a new run styled like that inline.
        /// </summary>
        private void AddText(string text)
        {
            C1Run span = _lastInline as C1Run;
            if (span != null)
            {
                span.Text += text;
            }
            else
            {
                GetNewRun().Text = text;
            }
        }

        private C1Run GetNewRun()
        {
            return GetNewRun(true);
        }

        /// <summary>
        /// Returns the current run unchanged while it holds no text, so consecutive formatting
        /// keywords build up on one run. Otherwise it appends a new run to the current paragraph,
        /// optionally styled like the previous inline, and makes it current. PopState passes false
        /// because it applies the group's saved style itself.
        /// </summary>
        private C1Run GetNewRun(bool copyStyle)
        {
            C1Inline inline = _lastInline;
            C1Run span = inline as C1Run;
            if (span != null && string.IsNullOrEmpty(span.Text))
            {
                return span;
            }
            C1Run newSpan = new C1Run();

            C1Paragraph paragraph = _lastParagraph;
            paragraph.PreventCollectionChanged = true;
            paragraph.Inlines.Add(newSpan);
            paragraph.PreventCollectionChanged = false;

            if (copyStyle)
            {
                CopyStyle(newSpan, inline);
            }

            _lastInline = newSpan;
            _lastRun = newSpan;
            return newSpan;
        }

        private C1Paragraph GetNewParagraph()
        {
            return GetNewParagraph(true);
        }

        /// <summary>
        /// Appends a new paragraph with one empty run to the document and makes both current. With
        /// copyStyle, the run copies the current inline's style, and the paragraph gets a 10 pixel
        /// bottom margin before copying the current paragraph's style; without it, both start
        /// plain.
        /// </summary>
        private C1Paragraph GetNewParagraph(bool copyStyle)
        {
            C1Run span = new C1Run();
            if (copyStyle)
            {
                CopyStyle(span, _lastInline);
            }
            C1Paragraph paragraph = new C1Paragraph();
            if (copyStyle)
            {
                paragraph.Margin = new Thickness(0.0, 0.0, 0.0, 10);
                CopyStyle(paragraph, _lastParagraph);
            }

            _doc.PreventCollectionChanged = true;
            _doc.Blocks.Add(paragraph);
            paragraph.PreventCollectionChanged = true;
            paragraph.Inlines.Add(span);
            paragraph.PreventCollectionChanged = false;
            _doc.PreventCollectionChanged = false;
            _lastBlock = paragraph;
            _lastParagraph = paragraph;
            _lastRun = span;
            _lastInline = span;

            return paragraph;
        }

        /// <summary>
        /// Appends a border-collapsed table with one row group and one row to the document after
        /// making sure a cell slot exists for the current index. It marks a table and a row as
        /// started and makes the table _lastBlock, leaving _lastParagraph unchanged.
        /// </summary>
        private C1Table GetNewTable()
        {
            if (_cells.Count < _cellIndex + 1)
            {
                GetNewCell();
            }

            C1TableRow row = new C1TableRow();
            C1TableRowGroup rowGroup = new C1TableRowGroup();
            rowGroup.PreventCollectionChanged = true;
            rowGroup.Children.Add(row);
            rowGroup.PreventCollectionChanged = false;
            C1Table table = new C1Table() { BorderCollapse = true };
            table.PreventCollectionChanged = true;
            table.Children.Add(rowGroup);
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
        /// Appends a row to the table's first row group, the one GetNewTable created, after making
        /// sure a cell slot exists.
        /// </summary>
        private C1TableRow GetNewRow()
        {
            var row = new C1TableRow();
            if (_cells.Count < _cellIndex + 1)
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
        /// Creates a cell with 7 pixel left and right padding and appends it to the nested or
        /// top-level list; only \row adds it to an actual row.
        /// </summary>
        private C1TableCell GetNewCell(bool isNested = false)
        {
            var cell = new C1TableCell() { Padding = new Thickness(7, 0, 7, 0) };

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
        /// Grows the chosen list with new cells until index is valid, so keywords can address a
        /// cell before its \cellx; for example GetCell(2) on an empty list creates three cells.
        /// </summary>
        private C1TableCell GetCell(int index, bool isNested = false)
        {
            List<C1TableCell> cells = isNested ? _nestedCells : _cells;
            while (cells.Count <= index)
            {
                GetNewCell(isNested);
            }
            return cells[index];
        }

        /// <summary>
        /// Scans the document's blocks from the end and returns the last paragraph, passing over
        /// tables; returns null when there is none.
        /// </summary>
        private C1Paragraph GetLastParagraph()
        {
            for (int i = _doc.Blocks.Count; i > 0; i--)
            {
                C1Paragraph c = _doc.Blocks[i - 1] as C1Paragraph;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// An index outside the color table falls back to entry 0, or to opaque black when the
        /// table is empty. \cf0 therefore uses the first entry, which is black for a table that
        /// starts with ';'.
        /// </summary>
        private Color GetColor(int index)
        {
            if (index < 0 || index >= _colorTable.Count)
            {
                return _colorTable.Count > 0 ? _colorTable[0] : Color.FromArgb((byte)0xFF, 0x00, 0x00, 0x00);
            }
            return _colorTable[index];
        }

        /// <summary>
        /// An unknown font number falls back to font 0's name, and then to an empty string.
        /// </summary>
        private string GetFont(int index)
        {
            string result;
            if (!_fontTable.TryGetValue(index, out result) &&
                !_fontTable.TryGetValue(0, out result))
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Null when the font number is unknown or its entry had no \fcharset.
        /// </summary>
        private int? GetCharset(int index)
        {
            int? result;
            _fontCharset.TryGetValue(index, out result);
            return result;
        }

        /// <summary>
        /// Null for unknown fonts and for fonts without a multibyte charset.
        /// </summary>
        private Encoding GetEncoding(int index)
        {
            Encoding encoding;
            if (_fontEncodingTable.TryGetValue(index, out encoding))
            {
                return encoding;
            }
            return null;
        }

        /// <summary>
        /// Snapshots the current formatting at a group start. A detached paragraph copies the
        /// current paragraph's style, and its single run copies the current inline's style. Only
        /// when there is no current paragraph is the snapshot inserted into the document and made
        /// the insertion target. The snapshot is pushed for PopState to restore.
        /// </summary>
        private void PushState()
        {
            C1Paragraph paragraph = new C1Paragraph();
            paragraph.Margin = new Thickness(0.0, 0.0, 0.0, 10);
            C1Run span = new C1Run();
            paragraph.PreventCollectionChanged = true;
            paragraph.Inlines.Add(span);
            paragraph.PreventCollectionChanged = false;

            if (_lastParagraph == null)
            {
                _doc.PreventCollectionChanged = true;
                _doc.Blocks.Add(paragraph);
                _doc.PreventCollectionChanged = false;
                _lastParagraph = paragraph;
                _lastBlock = paragraph;
                _lastRun = span;
                _lastInline = span;
            }
            else
            {
                CopyStyle(paragraph, _lastParagraph);
                CopyStyle(span, _lastInline);
            }
            _stateStack.Push(paragraph);
        }

        /// <summary>
        /// At a group end, restores the formatting saved by the matching PushState. A new run, or
        /// the current empty one, gets the saved character style, so changes made inside the group
        /// stop applying. The saved paragraph style is copied back only when the saved run's parent
        /// differs from the saved paragraph. It then finishes a pending hyperlink once the parser
        /// level drops below the level recorded at \fldrslt. An empty stack does nothing.
        /// </summary>
        private void PopState()
        {
            if (_stateStack.Count > 0)
            {
                C1Paragraph paragraph = _stateStack.Pop();
                // PushState puts exactly one run in each snapshot paragraph, so index 0 is that
                // run.
                C1Run span = (C1Run)paragraph.Inlines[0];

                C1Run newSpan = GetNewRun(false);
                CopyStyle(newSpan, span);

                C1Paragraph parent = span.Parent as C1Paragraph;
                if (parent != paragraph)
                {
                    CopyStyle(parent, paragraph);
                }

                if (_pendingLink != null && _parser.Level < _pendingLinkLevel)
                {
                    parent = _pendingLink.Parent as C1Paragraph;
                    ProxyCollection<C1Inline> inlines = parent.Inlines;
                    int j = inlines.IndexOf(_pendingLink) + 1;

                    // Every inline after the link moves into it, except empty runs, which are
                    // dropped. If the dropped run was the current one, the link becomes the
                    // current inline, so the next text opens a fresh run after it.
                    while (j < inlines.Count)
                    {
                        C1Inline k = inlines[j];
                        inlines.RemoveAt(j);
                        newSpan = k as C1Run;
                        if (newSpan == null || newSpan.Text.Length > 0)
                        {
                            _pendingLink.PreventCollectionChanged = true;
                            _pendingLink.Inlines.Add(k);
                            _pendingLink.PreventCollectionChanged = false;
                        }
                        else if (newSpan == _lastRun)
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
        /// Replaces dest's style with a copy of every entry of source's; a null source leaves dest
        /// with an empty style.
        /// </summary>
        private void CopyStyle(C1TextElement dest, C1TextElement source)
        {
            dest.Style.Clear();
            if (source != null && source.Style.Keys.Count > 0)
            {
                foreach (StyleProperty p in source.Style.Keys)
                {
                    dest.Style[p] = source.Style[p];
                }
            }
        }

        private void SkipGroup()
        {
            int level = _parser.Level;
            int stackCount = _stateStack.Count;
            bool isEnd = false;

            while (!isEnd)
            {
                RtfToken token = _parser.GetToken();
                if (token.Type == RtfTokenType.Eof || token == null)
                {
                    isEnd = true;
                }

                if (token.Type == RtfTokenType.GroupEnd && _parser.Level < level)
                {
                    isEnd = true;
                }

                if (_isPicture && token.Type == RtfTokenType.Text)
                {
                    if (token.Value.StartsWith("http://") || token.Value.StartsWith("https://"))
                    {
                        _uriPicture = new Uri(token.Value, UriKind.Absolute);
                    }
                }
            }

            while (_stateStack.Count < stackCount)
            {
                PopState();
            }
        }

        /// <summary>
        /// Exports doc. It collects fonts and colors, then writes the header, one font table line
        /// per font and a color table with one entry per color. It then renders the content and
        /// closes the document group. The color table has no leading empty entry, so index 0 is the
        /// first color collected.
        /// </summary>
        private string GetRtf(BeldaTor doc)
        {
            _doc = doc;
            BuildFontAndColorTables();
            StringBuilder sb = new StringBuilder();
            // document constructor
            sb.AppendLine(@"{\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033");
            // build font table
            sb.AppendLine(@"{\fonttbl");
            foreach (var fontIndex in _fontTable.Keys)
            {
                // Each font line is {\fN\fcharsetC Name;}, or {\fN Name;} without a charset.
                if (_fontCharset[fontIndex] != null)
                {
                    sb.AppendFormat("{{\\f{0}\\fcharset{1} {2};}}\r\n", fontIndex, _fontCharset[fontIndex], _fontTable[fontIndex]);
                }
                else
                {
                    sb.AppendFormat("{{\\f{0} {1};}}\r\n", fontIndex, _fontTable[fontIndex]);
                }
            }
            sb.AppendLine(@"}");

            // create color table
            sb.AppendLine(@"{\colortbl");
            for (int i = 0; i < _colorTable.Count; i++)
            {
                var clr = _colorTable[i];
                // Each color is written as \redR\greenG\blueB; and its alpha is dropped.
                sb.AppendFormat("\\red{0}\\green{1}\\blue{2};\r\n", clr.R, clr.G, clr.B);
            }
            sb.AppendLine(@"}");

            // With a fresh paragraph as the current style, the first element writes all formatting
            // that differs from a new paragraph's defaults.
            _currentStyle = new C1Paragraph();
            RenderContent(doc, sb);
            sb.AppendLine(@"}");
            return sb.ToString();
        }

        /// <summary>
        /// Clears the tables left by any earlier import or export before collecting this
        /// document's.
        /// </summary>
        private void BuildFontAndColorTables()
        {
            _colorTable.Clear();
            _fontTable.Clear();
            _fontCharset.Clear();
            FillTables(_doc);
        }

        /// <summary>
        /// Walks the tree depth-first, parent before children. A font family gets the next number
        /// the first time its name is seen, with the charset of that element. Solid background,
        /// foreground and border colors are each added once, in the order met. For example, if the
        /// document element carries a white background and black text, white becomes 0 and black 1.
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
        /// Writes one element according to its type, testing document, list item, table, other
        /// block, hyperlink, span, run and image container in that order, so the first match
        /// decides. A block normally clears the current style and becomes {\pard, its formatting,
        /// its children and \par}. With ignoreNewParagraph, used for list item and cell content,
        /// only alignment and children are written. Lists close with '}' unless they sit in a table
        /// cell.
        /// </summary>
        private void RenderContent(C1TextElement e, StringBuilder sb, bool ignoreNewParagraph = false)
        {
            if (e is BeldaTor)
            {
                foreach (C1TextElement child in e)
                {
                    RenderContent(child, sb);
                }
                return;
            }

            C1ListItem item = e as C1ListItem;
            if (item != null)
            {
                RenderListItem(item, sb);
                return;
            }

            C1Table table = e as C1Table;
            if (table != null)
            {
                _currentStyle.Style.Clear();
                RenderTable(table, sb);
                return;
            }

            C1Block par = e as C1Block;
            if (par != null)
            {
                if (!ignoreNewParagraph)
                {
                    _currentStyle.Style.Clear();
                    sb.AppendLine(@"{\pard");
                    RenderFormat(e, sb);
                }

                SetTextAlignment(par, sb);

                // A block inside a table cell starts its content on a new line.
                if (par.Parent is C1TableCell)
                {
                    sb.AppendLine();
                }

                foreach (C1TextElement child in e)
                {
                    RenderContent(child, sb);
                }

                if (par is C1List)
                {
                    if (!(par.Parent is C1TableCell))
                    {
                        sb.AppendLine(@"}");
                    }
                }
                else
                {
                    if (!ignoreNewParagraph)
                    {
                        sb.AppendLine(@"\par}");
                    }
                }
                return;
            }

            C1Hyperlink link = e as C1Hyperlink;
            if (link != null)
            {
                RenderHyperlink(link, sb);
                return;
            }

            if (e is C1Span)
            {
                RenderFormat(e, sb);
                foreach (C1TextElement child in e)
                {
                    RenderContent(child, sb);
                }
                return;
            }

            C1Run span = e as C1Run;
            if (span != null)
            {
                // Tested before RenderFormat with the same rule SetBackground uses, so the '{'
                // that SetBackground opens for \highlight is closed right after the text.
                bool hasHighlight = BackgroundDiffers(e);
                RenderFormat(e, sb);
                RenderText(span.Text, sb);
                if (hasHighlight)
                {
                    sb.Append('}');
                }
                return;
            }

            C1InlineUIContainer cnt = e as C1InlineUIContainer;

            if (cnt != null)
            {
                RenderUIContainer(cnt, sb);
                return;
            }
        }

        /// <summary>
        /// Writes the link's formatting, then a field whose instruction is HYPERLINK with the
        /// quoted URI and an optional target switch, and whose result holds the rendered children.
        /// {\field, {\*\fldinst and {HYPERLINK open three groups and '}}' closes the last two.
        /// {\fldrslt{ opens two more, and the final '}}}' closes them and the field.
        /// </summary>
        private void RenderHyperlink(C1Hyperlink link, StringBuilder sb)
        {
            RenderFormat(link, sb);
            sb.Append(@"{\field");
            sb.AppendFormat(@"{{\*\fldinst{{HYPERLINK ""{0}""", link.NavigateUri);
            if (!string.IsNullOrEmpty(link.TargetName))
            {
                // The verbatim string writes an escaped backslash, so the instruction text reads
                // \t followed by the quoted target.
                sb.AppendFormat(@" \\t ");
                sb.AppendFormat("\"{0}\"", link.TargetName);
            }
            // In a format string '}}' stands for one brace, so this writes two.
            sb.AppendFormat("}}}}");
            sb.Append(@"{\fldrslt{");
            foreach (C1TextElement child in link)
            {
                RenderContent(child, sb);
            }
            sb.Append(@"}}}");
        }

        /// <summary>
        /// Writes an image container as a \pict group when its BitmapImage, direct or through
        /// Image.Source, has bytes (attached or downloaded) or an http or https URI; otherwise it
        /// writes a placeholder. The URI goes into a \*\imageuri group, and the blip keyword
        /// follows the attached format. \picw and \pich give pixels and the goal sizes give twips;
        /// a 200 pixel image at Auto width writes \picw200\picwgoal3000. The data follows as two
        /// lowercase hex digits per byte.
        /// </summary>
        private void RenderUIContainer(C1InlineUIContainer container, StringBuilder sb)
        {
            BitmapImage image = container.Content as BitmapImage;

            if (image == null)
            {
                Image img = container.Content as Image;
                if (img != null)
                {
                    image = img.Source as BitmapImage;
                }
            }

            if (image != null)
            {
                var uri = image.UriSource;
                // Only http and https URIs are written as \*\imageuri.
                var hasUri = (uri != null && uri.IsAbsoluteUri && (uri.Scheme == "http" || uri.Scheme == "https"));
                var bytes = ImageAttach.GetStream(image);

                if (bytes == null)
                {
                    // Without attached bytes, a web image is downloaded here, with a wait of up to
                    // one second.
                    GetImageStream(image);
                    bytes = ImageAttach.GetStream(image);
                }

                if (bytes != null || hasUri)
                {
                    sb.Append(@"{\pict");
                    if (hasUri)
                    {
                        sb.Append(@"{\*\imageuri ");
                        sb.Append(uri.OriginalString);
                        sb.Append('}');
                    }
                    switch (ImageAttach.GetFormat(image))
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
                        sb.Append((int)(container.Width.Value * 15));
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
                        sb.Append((int)(container.Height.Value * 15));
                    }

                    sb.Append(' ');

                    if (bytes != null && bytes.Length > 0)
                    {
                        foreach (byte b in bytes)
                        {
                            sb.Append(string.Format("{0:x2}", b));
                        }
                    }

                    sb.Append('}');
                    return;
                }
                else
                {
                    RenderEmptyContainer(container, sb);
                }
            }
            else
            {
                RenderEmptyContainer(container, sb);
            }
        }

        /// <summary>
        /// Placeholder for a container without image data: an empty \pict\wmetafile8 group with
        /// goal sizes only for absolute dimensions, at 15 twips per pixel.
        /// </summary>
        private void RenderEmptyContainer(C1InlineUIContainer container, StringBuilder sb)
        {
            sb.Append(@"{\pict\wmetafile8");
            if (container.Width.IsAbsolute)
            {
                sb.AppendFormat(@"\picwgoal{0}", (int)(container.Width.Value * 15));
            }
            if (container.Height.IsAbsolute)
            {
                sb.AppendFormat(@"\pichgoal{0}", (int)(container.Height.Value * 15));
            }
            sb.AppendLine("}");
        }

        /// <summary>
        /// Writes one list item whose parent is a C1List; other items write nothing. Formatting
        /// uses isEffective, so font size and margins are always written. Then come a marker, the
        /// children without paragraph wrappers, and \par. Bullet styles write \bullet\tab. Every
        /// numbered style writes the 1-based position in decimal, so the third item of a roman or
        /// letter list writes 3.\tab. The last item of a list inside a table cell gets no \par.
        /// </summary>
        private void RenderListItem(C1ListItem item, StringBuilder sb)
        {
            C1List list = item.Parent as C1List;
            if (list != null)
            {
                RenderFormat(item, sb, true);
                switch (list.MarkerStyle)
                {
                    case TextMarkerStyle.Disc:
                    case TextMarkerStyle.Circle:
                    case TextMarkerStyle.Square:
                    case TextMarkerStyle.Box:
                        sb.Append(@"\bullet\tab ");
                        break;
                    case TextMarkerStyle.LowerRoman:
                    case TextMarkerStyle.UpperRoman:
                    case TextMarkerStyle.Decimal:
                    case TextMarkerStyle.UpperLatin:
                    case TextMarkerStyle.LowerLatin:
                        {
                            int index = list.ListItems.IndexOf(item);
                            sb.AppendFormat(@"{0}.\tab ", index + 1);
                            break;
                        }
                }

                foreach (C1TextElement child in item)
                {
                    RenderContent(child, sb, true);
                }

                if (list.ListItems.Last() != item || !(list.Parent is C1TableCell))
                {
                    sb.AppendLine(@"\par");
                }
            }
        }

        /// <summary>
        /// Writes each row of the first row group as {\trowd ... \row}, using the C1TableHelper
        /// grid of rows by columns. Column widths come from the table's view when the document is
        /// shown in a rich text box, or else 100 pixels per column. The first pass writes \cellx
        /// right edges with merge, border and alignment keywords. The second writes a merged cell's
        /// content once at its origin and a bare \cell for the rows it covers below.
        /// </summary>
        private void RenderTable(C1Table table, StringBuilder sb)
        {
            // Build C1TableHelper
            var tableHelper = new C1TableHelper(table, false);
            List<C1TableView.Column> columns = null;

            // Get columns from C1TableView
            if (_doc.RichTextBox != null && _doc.RichTextBox.ViewManager != null)
            {
                C1TableView view = null;

                // Get view from view manager
                var d = _doc.RichTextBox.ViewManager.GetView(table);
                if (d != null && d.Content != null)
                {
                    view = d.Content as C1TableView;
                }

                // When the view manager has no view for this table object, a document table with
                // the same Style, Id and Name is looked up and its view is used.
                if (view == null)
                {
                    // Get view from content range by style, id and name
                    C1Table anotherTable = _doc.RichTextBox.Document.ContentRange.Tables
                                            .Where(e => e != null && e.Style == table.Style && e.Id == table.Id && e.Name == table.Name)
                                            .FirstOrDefault();

                    if (anotherTable != null)
                    {
                        d = _doc.RichTextBox.ViewManager.GetView(anotherTable);
                        if (d != null && d.Content != null)
                        {
                            view = d.Content as C1TableView;
                        }
                    }
                }

                if (view != null)
                {
                    columns = view.Columns.ToList();
                }
            }

            C1TableRowGroup rowGroup = table.Children[0] as C1TableRowGroup;
            int preCellX = 0;
            for (int i = 0; i < rowGroup.Rows.Count; i++)
            {
                _currentStyle.Style.Clear();
                preCellX = 0;
                C1TableRow row = rowGroup.Rows[i];
                sb.Append(@"{\trowd");                 // \trowd resets the table row to default
                // \irow and \irowband carry the row index; table alignment and, for an absolute
                // height, \trrh in twips follow.
                sb.Append(@"\irow");
                sb.Append(i);
                sb.Append(@"\irowband");
                sb.Append(i);
                sb.Append(@"\trgaph");
                SetTableAlignment(table, sb);
                if (row.Height.IsAbsolute)
                {
                    sb.Append(@"\trrh" + (int)(row.Height.Value * PIXEL_TO_TWIP));
                }
                sb.AppendLine();

                for (int j = 0; j < tableHelper.ColumnCount; j++)
                {
                    // A null grid position is an empty cell and gets no definition.
                    C1TableCell cell = tableHelper[i, j];

                    // empty cell
                    if (cell == null)
                    {
                        continue;
                    }

                    if (cell.IsMerged)
                    {
                        // The first position where a merged cell appears becomes its origin.
                        // Values already on the cell are kept, because they are set only while
                        // null.
                        if (cell.BeginIndexOfRowSpan == null)
                        {
                            cell.BeginIndexOfRowSpan = i;
                            cell.BeginIndexOfColSpan = j;
                        }

                        // Positions right of the origin column are covered by the origin's span
                        // and get no definition of their own.
                        if (cell.BeginIndexOfColSpan != j)
                        {
                            continue;
                        }
                    }

                    // preCellX adds up the pixel widths of every spanned column, so \cellx is the
                    // cell's right edge. With columns of 120 and 80 pixels, the first cell writes
                    // \cellx1800 and the second \cellx3000.
                    for (int colSpan = 0; colSpan < cell.ColumnSpan; colSpan++)
                    {
                        if (columns != null)
                        {
                            preCellX = preCellX + columns[j + colSpan].CalcWidth;
                        }
                        else
                        {
                            preCellX = preCellX + 100;
                        }
                    }

                    // A vertically merged cell writes \clvmgf in its origin row and \clvmrg in
                    // each later row it covers.
                    if (cell.IsMerged && cell.RowSpan > 1)
                    {
                        if (cell.BeginIndexOfRowSpan == i)
                        {
                            sb.Append(@"\clvmgf");
                        }
                        else
                        {
                            sb.Append(@"\clvmrg");
                        }
                    }

                    Thickness cellBorder = cell.BorderThickness;
                    // Each side with positive thickness writes a single-line border with its width
                    // in twips and the color's table index, or 0 for a non-solid brush; for
                    // example, 1 pixel gives \brdrw15.
                    for (int borderIdx = 0; borderIdx < 4; borderIdx++)
                    {
                        double borderWidth = 0;
                        string brdName = null;
                        switch (borderIdx)
                        {
                            case 0:
                                borderWidth = cellBorder.Top;
                                brdName = "t";
                                break;
                            case 1:
                                borderWidth = cellBorder.Right;
                                brdName = "r";
                                break;
                            case 2:
                                borderWidth = cellBorder.Bottom;
                                brdName = "b";
                                break;
                            case 3:
                                borderWidth = cellBorder.Left;
                                brdName = "l";
                                break;
                        }
                        if (borderWidth > 0)
                        {
                            sb.Append(@"\clbrdr");
                            sb.Append(brdName);
                            sb.Append(@"\brdrw");
                            sb.Append((int)(borderWidth * 15));
                            sb.Append(@"\brdrs");               //single border
                            sb.Append(@"\brdrcf");
                            var solidColorBrush = cell.BorderBrush as SolidColorBrush;
                            if (solidColorBrush == null)
                            {
                                sb.Append(0);
                            }
                            else
                            {
                                sb.Append(GetColorKey(solidColorBrush.Color));
                            }
                        }
                    }

                    // Top is written for any alignment other than bottom and middle.
                    switch (cell.VerticalAlignment)
                    {
                        case C1VerticalAlignment.Bottom:
                            sb.Append(@"\clvertalb");
                            break;
                        case C1VerticalAlignment.Middle:
                            sb.Append(@"\clvertalc");
                            break;
                        default:
                            sb.Append(@"\clvertalt");
                            break;
                    }

                    sb.Append(@"\cellx");
                    sb.Append((int)(preCellX * PIXEL_TO_TWIP));
                    sb.AppendLine();
                }

                for (int j = 0; j < tableHelper.ColumnCount; j++)
                {
                    C1TableCell cell = tableHelper[i, j];

                    if (cell != null)
                    {
                        // A merged cell away from its origin writes only \cell, and only in its
                        // origin column, which keeps the row's cell count in line with its
                        // definitions; every other cell writes its content.
                        if (cell.IsMerged && !(cell.BeginIndexOfRowSpan == i && cell.BeginIndexOfColSpan == j))
                        {
                            if (cell.BeginIndexOfColSpan == j)
                            {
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
        /// Writes cell content. The first child opens with \pard\intbl and later children are
        /// separated by \par; each is preceded by alignment and rendered without its own paragraph
        /// wrapper. \cell ends the cell, so an empty cell writes only \cell.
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
                RenderContent(e.Children[i], sb, true);
            }
            sb.Append(@"\cell");
            sb.AppendLine();
        }

        /// <summary>
        /// Writes the formatting keywords in which e differs from _currentStyle, plus alignment,
        /// margins and line spacing for blocks, and ends the line only if anything was written.
        /// isEffective forces font size and margins to be written even when unchanged.
        /// </summary>
        private void RenderFormat(C1TextElement e, StringBuilder sb, bool isEffective = false)
        {
            int lengthBefore = sb.Length;

            SetFontFamily(e, sb);
            SetFontSize(e, sb, isEffective);
            SetVerticalAlignment(e as C1Run, sb);
            SetFontWeight(e, sb);
            SetFontStyle(e, sb);
            SetTextDecorations(e, sb);
            SetForeground(e, sb);
            SetBackground(e, sb);
            SetBorder(e, sb);
            C1Block block = e as C1Block;
            if (block != null)
            {
                SetTextAlignment(block, sb);
                SetMargin(block, sb, isEffective);
                SetLineSpacing(block, sb);
            }

            if (sb.Length != lengthBefore)
            {
                sb.AppendLine();
            }
        }

        /// <summary>
        /// Downloads the bytes of an http or https image and attaches them, together with the
        /// response's content type when that type is one of ExtensionMimetype's values. The request
        /// runs asynchronously, but this call blocks for up to one second on _manualReset, and
        /// after a timeout nothing is attached. The image is then marked as URI-sourced, and any
        /// exception is swallowed.
        /// </summary>
        private void GetImageStream(BitmapImage src)
        {
            try
            {
                Uri uri = src.UriSource;
                string imgFormat = string.Empty;

                if (uri != null && uri.IsAbsoluteUri)
                {
                    if (uri.Scheme == "http" || uri.Scheme == "https")
                    {
                        byte[] imageBytes = null;
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                        request.Method = "Get";
                        AsyncObject asynState = new AsyncObject()
                        {
                            WebRequest = request
                        };
                        _manualReset.Reset();
                        request.BeginGetResponse(new AsyncCallback(GetResponseCallback), asynState);

                        TimeSpan span = new TimeSpan(0, 0, 1);
                        // Data and content type are read only when the signal arrives within the
                        // wait.
                        if (_manualReset.WaitOne(span))
                        {
                            imageBytes = asynState.Data;
                            imgFormat = asynState.ImageFormat;
                        }

                        if (ExtensionMimetype.Values.Contains(imgFormat))
                        {
                            ImageAttach.SetFormat(src, imgFormat);
                        }

                        if (imageBytes != null && imageBytes.Length > 0)
                        {
                            ImageAttach.SetStream(src, imageBytes);
                        }

                        src.SetValue(ImageAttach.IsUriSourceProperty, true);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs as the request's completion callback. It stores the content type and the full
        /// response body on the shared state object, closes the stream and response, and signals
        /// _manualReset whether or not reading succeeded, so a waiting call is released early on
        /// failure.
        /// </summary>
        private void GetResponseCallback(IAsyncResult asynchronousResult)
        {
            AsyncObject asyncState = (AsyncObject)asynchronousResult.AsyncState;
            HttpWebRequest request = asyncState.WebRequest;
            byte[] buf = null;
            HttpWebResponse response = null;
            Stream stream = null;
            try
            {
                response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                asyncState.ImageFormat = response.ContentType;
                stream = response.GetResponseStream();
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    buf = ms.ToArray();
                    asyncState.Data = buf;
                }
            }
            catch
            {
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }

                if (response != null)
                {
                    response.Close();
                    response = null;
                }
            }

            _manualReset.Set();
        }

        /// <summary>
        /// Writes \fN, with N from GetFontKey, when the family differs from the current one, then
        /// records it.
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
        /// Converts pixels back to half-points rounded to nearest: 14.67 pixels gives 14.67 / 96 *
        /// 72 * 2 + 0.5 = 22.5, truncated to \fs22.
        /// </summary>
        private void SetFontSize(C1TextElement e, StringBuilder sb, bool isEffective = false)
        {
            double d = e.FontSize;
            if (d != _currentStyle.FontSize || isEffective)
            {
                _currentStyle.FontSize = d;
                sb.AppendFormat(@"\fs{0}", (int)(d / 96.0f * 72 * 2 + 0.5));
            }
        }

        /// <summary>
        /// Only Bold, ExtraBold and ExtraBlack count as bold; any other weight, SemiBold included,
        /// writes \b0 when it differs from the current weight.
        /// </summary>
        private void SetFontWeight(C1TextElement e, StringBuilder sb)
        {
            FontWeight fw = e.FontWeight;
            if (fw != _currentStyle.FontWeight)
            {
                _currentStyle.FontWeight = fw;
                bool isBold = (fw == FontWeights.Bold || fw == FontWeights.ExtraBold || fw == FontWeights.ExtraBlack);
                sb.Append(isBold ? @"\b" : @"\b0");
            }
        }

        /// <summary>
        /// Italic writes \i, and any other style, Oblique included, writes \i0.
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

        private void SetTextDecorations(C1TextElement e, StringBuilder sb)
        {
            C1TextDecorationCollection td = e.TextDecorations;
            C1TextDecorationCollection currentTd = _currentStyle.TextDecorations;
            C1TextDecoration u = C1TextDecorations.Underline[0], s = C1TextDecorations.Strikethrough[0];
            //swich decoration types
            if (td != currentTd)
            {
                // remove decorations
                if (td == null || td.Count == 0)
                {
                    if (currentTd != null)
                    {
                        if (currentTd.Contains(u))
                        {
                            sb.Append(@"\ul0");
                        }
                        if (currentTd.Contains(s))
                        {
                            sb.Append(@"\strike0");
                        }
                    }
                }
                else
                {
                    // add new decorations
                    foreach (C1TextDecoration td1 in td)
                    {
                        if (currentTd == null || !currentTd.Contains(td1))
                        {
                            sb.Append(td1 == u ? @"\ul" : @"\strike");
                        }
                    }
                    // remove previous decorations
                    if (currentTd != null && currentTd.Count > 0)
                    {
                        foreach (C1TextDecoration currentTd1 in currentTd)
                        {
                            if (!td.Contains(currentTd1))
                            {
                                sb.Append(currentTd1 == u ? @"\ul0" : @"\strike0");
                            }
                        }
                    }
                }
                _currentStyle.TextDecorations = td;
            }
        }

        /// <summary>
        /// Writes \cfN, N being the color's table index, when e's solid foreground differs from the
        /// current one, which counts as Transparent when it is not solid; non-solid brushes write
        /// nothing.
        /// </summary>
        private void SetForeground(C1TextElement e, StringBuilder sb)
        {
            SolidColorBrush brush = e.Foreground as SolidColorBrush;

            if (brush != null)
            {
                Color color = brush.Color;
                SolidColorBrush currentBrush = _currentStyle.Foreground as SolidColorBrush;
                Color currentColor = currentBrush != null ? currentBrush.Color : Colors.Transparent;
                if (color != currentColor)
                {
                    _currentStyle.Foreground = e.Foreground;
                    sb.AppendFormat(@"\cf{0}", GetColorKey(color));
                }
            }
        }

        // True when e has a solid background whose colour differs from the current style's
        // background (Transparent when that is not solid): SetBackground then writes it.
        private bool BackgroundDiffers(C1TextElement e)
        {
            SolidColorBrush brush = e.Background as SolidColorBrush;
            SolidColorBrush currentBrush = _currentStyle.Background as SolidColorBrush;
            return brush != null && brush.Color != (currentBrush != null ? currentBrush.Color : Colors.Transparent);
        }

        /// <summary>
        /// A paragraph records its background and writes \shadingN for a translucent black, the
        /// form \shading is imported as, or \cbpatN otherwise; alpha 127 gives 127 * 10000 / 255 =
        /// 4980. A run opens a group with \highlightN that RenderContent closes after the text, and
        /// does not update the current style, so each highlighted run writes it again.
        /// </summary>
        private void SetBackground(C1TextElement e, StringBuilder sb)
        {
            if (BackgroundDiffers(e))
            {
                Color color = ((SolidColorBrush)e.Background).Color;
                if (e is C1Paragraph)
                {
                    _currentStyle.Background = e.Background;
                    if (color.R == 0 && color.G == 0 && color.B == 0 && color.A != 255)
                    {
                        sb.AppendFormat(@"\shading{0}", (color.A*10000)/255);
                    }
                    else
                    {
                        sb.AppendFormat(@"\cbpat{0}", GetColorKey(color));
                    }
                }
                else if (e is C1Run)
                {
                    sb.Append('{');
                    sb.AppendFormat(@"\highlight{0}", GetColorKey(color));
                }
            }
        }

        /// <summary>
        /// Only a solid black border of exactly the default box thickness writes \box, mirroring
        /// its import; other paragraph borders write nothing.
        /// </summary>
        private void SetBorder(C1TextElement paragraph, StringBuilder sb)
        {
            SolidColorBrush brush = paragraph.BorderBrush as SolidColorBrush;
            Thickness thickness = paragraph.BorderThickness;

            if (brush != null && brush.Color == Colors.Black && _defaultBoxBorder.Equals(thickness))
            {
                sb.Append(@"\box");
            }
        }

        /// <summary>
        /// Applies only to runs; baseline and any other value write \nosupersub.
        /// </summary>
        private void SetVerticalAlignment(C1Run run, StringBuilder sb)
        {
            if (run != null)
            {
                C1VerticalAlignment alignment = run.VerticalAlignment;
                if (alignment != _currentStyle.VerticalAlignment)
                {
                    _currentStyle.VerticalAlignment = alignment;
                    switch (alignment)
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
        /// Writes the alignment keyword with a trailing space when it differs from _currentStyle,
        /// which this method does not update, so every block whose alignment differs from that
        /// default writes it again.
        /// </summary>
        private void SetTextAlignment(C1Block block, StringBuilder sb)
        {
            C1TextAlignment alignment = block.TextAlignment;
            if (alignment != _currentStyle.TextAlignment)
            {
                switch (alignment)
                {
                    case C1TextAlignment.Left:
                        sb.Append(@"\ql ");
                        break;

                    case C1TextAlignment.Right:
                        sb.Append(@"\qr ");
                        break;

                    case C1TextAlignment.Center:
                        sb.Append(@"\qc ");
                        break;

                    case C1TextAlignment.Justify:
                        sb.Append(@"\qj ");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Justify has no row equivalent and writes \trql; other unlisted values write nothing.
        /// </summary>
        private void SetTableAlignment(C1Table table, StringBuilder sb)
        {
            switch (table.TableAlignment)
            {
                case C1TextAlignment.Left:
                    sb.Append(@"\trql");
                    break;
                case C1TextAlignment.Right:
                    sb.Append(@"\trqr");
                    break;
                case C1TextAlignment.Center:
                    sb.Append(@"\trqc");
                    break;
                case C1TextAlignment.Justify:
                    sb.Append(@"\trql");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes effective margins in twips when they change. A block with left margin 10 and left
        /// padding 5, inside a parent whose effective left is 20, gives 35 pixels, written as
        /// \li525. Top, right and bottom map to \sb, \ri and \sa.
        /// </summary>
        private void SetMargin(C1Block block, StringBuilder sb, bool isEffective = false)
        {
            Thickness blockMargin = GetBlockMargin(block);
            Thickness currentMargin = _currentStyle.Margin;
            if (blockMargin.Left != currentMargin.Left || isEffective)
            {
                sb.AppendFormat(@"\li{0}", (int)(blockMargin.Left * 15));
            }
            if (blockMargin.Top != currentMargin.Top || isEffective)
            {
                sb.AppendFormat(@"\sb{0}", (int)(blockMargin.Top * 15));
            }
            if (blockMargin.Right != currentMargin.Right || isEffective)
            {
                sb.AppendFormat(@"\ri{0}", (int)(blockMargin.Right * 15));
            }
            if (blockMargin.Bottom != currentMargin.Bottom || isEffective)
            {
                sb.AppendFormat(@"\sa{0}", (int)(blockMargin.Bottom * 15));
            }
            _currentStyle.Margin = blockMargin;
        }

        /// <summary>
        /// Writes line height as a multiple of single spacing: 1.5 gives \sl360\slmult1, which the
        /// importer turns back into 1.5.
        /// </summary>
        private void SetLineSpacing(C1Block block, StringBuilder sb)
        {
            double d = block.LineHeight;
            if (d != _currentStyle.LineHeight)
            {
                _currentStyle.LineHeight = d;
                sb.AppendFormat(@"\sl{0}\slmult1", (int)(d * 240));
            }
        }

        /// <summary>
        /// Adds margin and padding on each side, then adds the parent block's full effective left,
        /// recursively, so left indents of nested blocks add up; the other sides are not inherited.
        /// </summary>
        private static Thickness GetBlockMargin(C1Block block)
        {
            Thickness margin = block.Margin;
            Thickness padding = block.Padding;
            Thickness result = new Thickness(
                margin.Left + padding.Left,
                margin.Top + padding.Top,
                margin.Right + padding.Right,
                margin.Bottom + padding.Bottom);
            C1Block parent = block.Parent as C1Block;
            if (parent != null)
            {
                result.Left += GetBlockMargin(parent).Left;
            }
            return result;
        }

        /// <summary>
        /// Returns the first font number whose name equals the family's Source, or 0 when none
        /// does.
        /// </summary>
        private int GetFontKey(FontFamily ff)
        {
            string source = ff.Source;
            foreach (var key in _fontTable.Keys)
            {
                if (_fontTable[key] == source)
                {
                    return key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Index of the first equal color in the table, or 0 when it is absent.
        /// </summary>
        private int GetColorKey(Color clr)
        {
            int index = _colorTable.IndexOf(clr);
            if (index >= 0)
            {
                return index;
            }
            return 0;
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

                    case '\x2022':
                        sb.Append(@"\bullet ");
                        break;

                    case '\x2018':
                        sb.Append(@"\lquote ");
                        break;

                    case '\x2019':
                        sb.Append(@"\rquote ");
                        break;

                    case '\x201c':
                        sb.Append(@"\ldblquote ");
                        break;

                    case '\x201d':
                        sb.Append(@"\rdblquote ");
                        break;

                    case '\\':
                    case '{':
                    case '}':
                        sb.AppendFormat(@"\{0}", ch);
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
