/*
 * Converts between RTF text and a BeldaTor document tree, in both directions, and keeps all of its
 * working state in instance fields. Reading walks the tokens of an RtfParser once. Opening and
 * closing braces push and pop saved formatting on a stack, keywords and control symbols change the
 * current paragraph, run, table row or cell, and text is appended to the current run. Destinations
 * such as the font and color tables, fields and pictures are consumed by their own loops. After
 * the walk, an empty trailing paragraph is dropped and each table gets columns built from its
 * widest row. Writing first collects the document's fonts and colors into numbered tables, then
 * renders elements recursively, comparing each one with a running current style so that only
 * changed properties become control words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
using Windows.UI.Text;
using Windows.Storage.Streams;
using Windows.Web.Http;
using System.Runtime.CompilerServices;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Holds reading and writing state in fields; ConvertToDocument and ConvertFromDocument each
    /// clear the font and color tables they use before filling them again.
    /// </summary>
    public class RtfFilter
    {
        /// <summary>
        /// The document being built by ParseDocument or written by GetRtf; RenderTable also reads
        /// its RichTextBox view manager to get column widths.
        /// </summary>
        private BeldaTor _doc;
        /// <summary>
        /// Token source for one parse; helper loops such as HandleFontTable, HandleField and
        /// SkipGroup pull tokens from it directly, so the main loop in ParseDocument resumes after
        /// whatever they consumed.
        /// </summary>
        private RtfParser _parser;
        /// <summary>
        /// Used only while writing: a scratch paragraph whose properties record the formatting last
        /// written, so the Set methods emit a control word only when an element differs from it;
        /// its style is cleared at each block, table and table row.
        /// </summary>
        private C1Paragraph _currentStyle;

        // table of colors
        private List<Color> _colorTable = new List<Color>();

        // table of fonts
        private Dictionary<int, string> _fontTable = new Dictionary<int, string>();

        // table of fonts' charset
        private Dictionary<int, int?> _fontCharset = new Dictionary<int, int?>();

        // table of index font and coresponding encoding
        Dictionary<int, Encoding> _fontEncodingTable = new Dictionary<int, Encoding>();

        // render document in any order for easy restore style with RTF unique control word state
        Stack<C1Paragraph> _stateStack = new Stack<C1Paragraph>();

        /// <summary>
        /// Twips per pixel: 1440 twips per inch over 96 pixels per inch; multiplying by 15 turns
        /// pixels into twips, so 100 pixels become 1500.
        /// </summary>
        const float PIXEL_TO_TWIP = 15;
        /// <summary>
        /// Inverse factor used while reading: a twip value of 720 becomes 48 pixels.
        /// </summary>
        const float TWIP_TO_PIXEL = 1f / 15f;

        // normal code page
        Dictionary<int, char> _codePage = CodePage.GetCodePage("1252");
        /// <summary>
        /// Page settings collected from \paperw, \paperh and the \marg keywords, assigned to the
        /// document's PrintPageLayout once parsing ends.
        /// </summary>
        private C1PageLayout _printPageLayout;
        /// <summary>
        /// One counter per table nesting level of how many trailing paragraphs belong to the cell
        /// being filled; the last entry is the innermost level, and \cell moves that many
        /// paragraphs from the document into the cell. The first entry is 0 outside a table.
        /// </summary>
        private List<int> _blocksInCell = new List<int>() { 0 };
        /// <summary>
        /// Position in _cells of the cell that the next \cell, border, alignment or merge keyword
        /// refers to; \cellx and \cell advance it, \trowd and \row reset it.
        /// </summary>
        private int _cellIndex = 0;
        /// <summary>
        /// Counterpart of _cellIndex for the nested cell list, advanced by \nestcell and reset by
        /// \nestrow and \trowd.
        /// </summary>
        private int _nestedCellIndex = 0;
        /// <summary>
        /// Right edge in twips of the previous \cellx in the current row; each new cell's left edge
        /// and width are measured from it.
        /// </summary>
        private int _preColsWidth = 0;
        /// <summary>
        /// True from the creation of a table until a paragraph break outside a cell; while it
        /// holds, \trowd adds a row to _lastTable instead of starting a new table.
        /// </summary>
        private bool _isTableStart;
        /// <summary>
        /// Set by \cellx and cleared by the first following \cell or \nestcell, which then restarts
        /// cell numbering at 0 because the definitions moved _cellIndex past the row's cells.
        /// </summary>
        private bool _isCellDefStart;
        /// <summary>
        /// True between the \trowd that created a table or row and the matching \row or \nestrow,
        /// so a repeated \trowd within the same row does not add another row.
        /// </summary>
        private bool _isRowStart;
        /// <summary>
        /// Set by \nesttableprops and cleared by \nestrow; selects the nested cell and merge lists
        /// and stops \row from resetting the outer level's edge and counter.
        /// </summary>
        private bool _isNestedTable;
        /// <summary>
        /// While HandlePicture runs, tells SkipGroup to keep http or https text it skips as the
        /// picture's source URI.
        /// </summary>
        private bool _isPicture;
        /// <summary>
        /// Cells of the row being read, in column order, possibly with one spare trailing cell
        /// created ahead by \cellx; \row adds only the first _cellIndex of them to the row and then
        /// clears the list.
        /// </summary>
        private List<C1TableCell> _cells = new List<C1TableCell>();
        /// <summary>
        /// Cells that started a vertical merge with \clvmgf and are still being extended; each
        /// following \trowd grows their RowSpan by one.
        /// </summary>
        private List<C1TableCell> _mergedRowCells = new List<C1TableCell>();
        /// <summary>
        /// Nested-table counterpart of _cells.
        /// </summary>
        private List<C1TableCell> _nestedCells = new List<C1TableCell>();
        /// <summary>
        /// Nested-table counterpart of _mergedRowCells.
        /// </summary>
        private List<C1TableCell> _nestedMergedCells = new List<C1TableCell>();
        /// <summary>
        /// URI found in a skipped group inside the current picture; when set, it is used as the
        /// image source in place of the embedded hex data.
        /// </summary>
        private Uri _uriPicture;

        // add more image extensions here
        internal static readonly Dictionary<string, string> ExtensionMimetype = new Dictionary<string, string>()
        {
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
            { ".tif",  "image/tiff" },
            { ".tiff", "image/tiff" },
            { ".ras",  "image/x-cmu-raster" },
            { ".cmx",  "image/x-cmx" },
            { ".ico",  "image/x-icon" },
            { ".pnm",  "image/x-portable-anymap" },
            { ".pbm",  "image/x-portable-bitmap" },
            { ".pgm",  "image/x-portable-graymap" },
            { ".ppm",  "image/x-portable-pixmap" },
            { ".rgb",  "image/x-rgb" },
            { ".xbm",  "image/x-xbitmap" },
            { ".xpm",  "image/x-xpixmap" },
            { ".xwd",  "image/x-xwindowdump" }
        };

        /// <summary>
        /// Encoding of the current font when its charset is one of the double-byte sets recognised
        /// in the font table; null means \' bytes are mapped through _codePage one at a time.
        /// </summary>
        private Encoding _currentEncoding;

        private int _unicodeSkipCount;

        // border of a "box" paragraph
        private Thickness _defaultBoxBorder = new Thickness(1, 1, 1, 1);
        /// <summary>
        /// Paragraph that receives paragraph-level keywords; new runs, links and pictures are
        /// appended to it.
        /// </summary>
        private C1Paragraph _lastParagraph;
        /// <summary>
        /// Last block added to the document, which can be a table; used to drop an empty trailing
        /// paragraph and, in nested tables, as the block moved into a cell.
        /// </summary>
        private C1Block _lastBlock;
        /// <summary>
        /// Inline that new text joins or that a new run copies its style from; after a picture or
        /// hyperlink it is not a run, and AddText then starts a new one.
        /// </summary>
        private C1Inline _lastInline;
        /// <summary>
        /// Current run, set to null by PopState when the empty run after a completed hyperlink is
        /// dropped.
        /// </summary>
        private C1Run _lastRun;
        private C1Table _lastTable;
        private C1TableRow _lastRow;
        /// <summary>
        /// Hyperlink created for a HYPERLINK field whose result group is still open; text meanwhile
        /// goes into runs after it in the paragraph, and PopState moves those runs into it.
        /// </summary>
        private C1Hyperlink _pendingLink;
        /// <summary>
        /// Parser Level recorded when the field result began; PopState completes the link once the
        /// level falls below it.
        /// </summary>
        private int _pendingLinkLevel;
        /// <summary>
        /// Paragraph that began with the previous \pntext group; its marker run's font size is set
        /// when the next list item or the end of input is reached.
        /// </summary>
        private C1Paragraph _lastListItem;
        /// <summary>
        /// Last \sl value in twips, kept until \slmult says how to read it.
        /// </summary>
        private int _lineSpacingParameter;



        /// <summary>
        /// Parses an RTF string into a new BeldaTor document; see ParseDocument.
        /// </summary>
        public BeldaTor ConvertToDocument(string rtf)
        {
            return ParseDocument(rtf);
        }

        /// <summary>
        /// Writes a BeldaTor document as RTF text, rebuilding this filter's font and color tables
        /// from it.
        /// </summary>
        public string ConvertFromDocument(BeldaTor doc)
        {
            return GetRtf(doc);
        }
        

        /// <summary>
        /// Reads the whole RTF string in one pass and returns the finished document. The page
        /// layout, the document, the font, charset, encoding and color tables and the state stack
        /// are reset first.
        /// </summary>
        private BeldaTor ParseDocument(string rtf)
        {
            // Registering the code-pages provider lets Encoding.GetEncoding return shift_jis and
            // gb2312 when the font table asks for them.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _unicodeSkipCount = 0;
            _printPageLayout = new C1PageLayout();
            // Default Letter page in pixels at 96 per inch: 11 × 96 = 1056 high and 8.5 × 96 = 816
            // wide; \paperw and \paperh replace these.
            _printPageLayout.Height = 11 * 96;
            _printPageLayout.Width = 8.5 * 96;
            // 120 and 96 pixels equal 1800 and 1440 twips, the values \margl1800 or \margt1440
            // would produce.
            _printPageLayout.Padding = new Thickness(120, 96, 120, 96);
            _printPageLayout.Background = new SolidColorBrush(Colors.White);
            _printPageLayout.Margin = new Thickness(4);

            _doc = new BeldaTor();
            _doc.FontSize = 11f;

            // begin document with an empty paragraph and run
            C1Paragraph par = new C1Paragraph();
            par.Margin = new Thickness(10);
            _doc.PreventCollectionChanged = true;
            _doc.Blocks.Add(par);
            _doc.PreventCollectionChanged = false;
            C1Run run = new C1Run();
            par.PreventCollectionChanged = true;
            par.Inlines.Add(run);
            par.PreventCollectionChanged = false;
            // The empty paragraph and run become the current targets, so text before any \par
            // lands in them and the first format keyword reuses the empty run instead of adding
            // another.
            _lastBlock = par;
            _lastParagraph = par;
            _lastInline = run;
            _lastRun = run;
            _colorTable.Clear();
            _fontTable.Clear();
            _fontCharset.Clear();
            _fontEncodingTable.Clear();
            _stateStack.Clear();
            _parser = new RtfParser(rtf);

            // Each token type has one handler; handlers that read further tokens themselves leave
            // the loop to continue after the last token they took.
            for (RtfToken token = _parser.GetToken(); token != null && token.Type != RtfTokenType.Eof; token = _parser.GetToken())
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
                // stop when the outermost group is closed
                if (token.Type == RtfTokenType.GroupEnd && _stateStack.Count == 0)
                {
                    // Anything after the brace that closes the outer \rtf group is ignored.
                    break;
                }
            }

            // handle list item styles
            if (_lastListItem != null)
            {
                // The last list item is never followed by another \pntext, so its marker is
                // adjusted here.
                HandleListItemHeader();
                _lastListItem = null;
            }

            // remove the empty paragraph at the end of the document.
            par = _lastBlock as C1Paragraph;
            // Only a paragraph whose single run has no text counts as the empty trailing one, as
            // left after the final \par or after the last cell was filled.
            if(par != null && par.Inlines.Count == 1)
            {
                run = par.Inlines[0] as C1Run;
                if (run != null && string.IsNullOrEmpty(run.Text))
                {
                    _doc.Blocks.Remove(_lastBlock);
                }
            }

            // Tables are finished here because their column count and widths are known only after
            // every row has been read.
            foreach (var block in _doc.Blocks.Where(e => e is C1Table))
            {
                C1Table table = block as C1Table;
                ProxyCollection<C1TableRow> rows = table.RowGroups[0].Rows;

                // The first row with the most cells is the column sample; its cells' widths become
                // the table's columns.
                int colCount = rows.Max(e => e.Cells.Count);
                C1TableRow columnSamp = rows.Where(e => e.Cells.Count == colCount).First();

                // adding extra column if the widths of cells of the same column are different
                IEnumerable<C1TableRow> rmrws = rows.Where(e => e.Cells.Count != colCount);
                // Shorter rows are paired position by position with the sample: a cell starting at
                // the same left edge as its sample cell but with another width gets one more
                // column span. With sample cells at Left 0 and 1500, each 100 pixels wide, a
                // shorter row whose one cell is at Left 0 and 200 wide spans one more column.
                if (rmrws.Count() > 0)
                {
                    foreach (var row in rmrws)
                    {
                        int j = 0;
                        for (int ix = 0; ix < columnSamp.Cells.Count; ix++)
                        {
                            // The pairing stops once the shorter row has no cells left.
                            if (j == row.Cells.Count)
                            {
                                break;
                            }

                            C1TableCell left = row.Cells[j];
                            C1TableCell right = columnSamp.Cells[ix];

                            if (left.Left == right.Left && left.Width != right.Width)
                            {
                                    left.ColumnSpan += 1;
                            }

                            j++;
                        }
                    }
                }

                // add columns for all tables.
                foreach (C1TableCell item in columnSamp.Cells)
                {
                    table.PreventCollectionChanged = true;
                    // One column per sample cell, using the pixel width derived from its \cellx.
                    table.Columns.Add(new C1TableColumn() 
                    { 
                        Width = item.Width
                    });
                    table.PreventCollectionChanged = false;
                }

                // set C1TableCell.Width Auto
                foreach (C1TableRow row in rows)
                {
                    foreach (C1TableCell cell in row.Cells)
                    {
                        // Widths now live on the columns, so each cell is set to Auto and takes
                        // the width of the columns it spans.
                        cell.Width = C1Length.Auto;
                    }
                }
            }

            // print page setup.
            _doc.PrintPageLayout = _printPageLayout;

            return _doc;
        }

        /// <summary>
        /// Text tokens are appended to the current run, or to a new one after a picture or link.
        /// </summary>
        private void HandleText(RtfToken token)
        {
            AddText(token.Value);
        }

        /// <summary>
        /// Handles control symbols: \' hex bytes, \~ and \_, and a backslash before a line break,
        /// which acts like \par.
        /// </summary>
        private void HandleControl(RtfToken token)
        {
            switch (token.Value)
            {
                case "\'":
                    {
                        // Without a double-byte font encoding each byte is one character: values
                        // below 0x80 are used directly, higher ones go through the \ansicpg code
                        // page, falling back to the raw value when the page has no entry.
                        if (_currentEncoding == null)
                        {
                            char hex;
                            if (token.Parameter < 0x80 || _codePage == null || !_codePage.TryGetValue(token.Parameter, out hex))
                            {
                                hex = (char)token.Parameter;
                            }
                            AddText(hex.ToString());
                        }
                        else
                        {
                            // With a double-byte encoding, consecutive \' symbols form characters
                            // together, so every directly following control token is collected and
                            // the bytes are decoded at once; only the low byte of each parameter
                            // is used.
                            List<byte> bytes = new List<byte>();
                            bytes.Add(BitConverter.GetBytes(token.Parameter)[0]);
                            while (_parser.PeekToken().Type == RtfTokenType.Control)
                            {
                                token = _parser.GetToken();
                                bytes.Add(BitConverter.GetBytes(token.Parameter)[0]);
                            }

                            if (bytes.Count > 1)
                            {
                                AddText(_currentEncoding.GetString(bytes.ToArray(), 0, bytes.Count));
                            }
                        }
                    }
                    break;

                // \~ and \_ are the non-breaking space and hyphen, read as their keywords
                case "~":
                case "_":
                    HandleKeyword(token);
                    break;

                // A backslash followed by a line break is a paragraph break. As with \par, inside
                // a cell it raises the cell's paragraph count, and outside it ends the table
                // state; a paragraph started while a table is still open does not copy the
                // previous paragraph's style.
                case "\n":
                    {
                        if (_blocksInCell[_blocksInCell.Count - 1] == 0)
                        {
                            _isTableStart = false;
                        }
                        else
                        {
                            ++_blocksInCell[_blocksInCell.Count - 1];
                        }

                        if (_isTableStart)
                        {
                            GetNewParagraph(false);
                        }
                        else
                        {
                            GetNewParagraph();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies one RTF control word. Format keywords call GetNewRun, which reuses the current
        /// run while it is still empty, so a sequence such as \b\i\fs24 before text ends up on one
        /// run; paragraph keywords change _lastParagraph in place.
        /// </summary>
        private void HandleKeyword(RtfToken token)
        {
            switch (token.Value)
            {
                // Inside a cell the next paragraph also belongs to the cell, so the count grows:
                // \intbl A\par B\cell sets it to 1, then 2, and \cell moves both A and B. Outside
                // a cell \par ends the table, so the next \trowd starts a new one.
                case "par":
                    {
                        if (_blocksInCell[_blocksInCell.Count - 1] == 0)
                        {
                            _isTableStart = false;
                        }
                        else
                        {
                            ++_blocksInCell[_blocksInCell.Count - 1];
                        }

                        GetNewParagraph();
                    }
                    break;

                case "ansicpg":
                    // \ansicpg selects the single-byte map used for \' bytes when the current font
                    // has no decoding encoding.
                    _codePage = CodePage.GetCodePage(token.Parameter.ToString());
                    break;

                case "colortbl":
                    HandleColorTable(token);
                    break;

                // The font table is read in full by HandleFontTable, which also pops the state
                // pushed by the group's opening brace.
                case "fonttbl":
                    {
                        // Once the table is read, font 0 becomes the document's default family and
                        // charset.
                        HandleFontTable(token);
                        string ff;
                        if (_fontTable.TryGetValue(0, out ff))
                        {
                            _doc.FontFamily = new FontFamily(ff);
                            _doc.Charset = GetCharset(0);
                        }
                    }
                    break;

                case "field":
                    HandleField(token);
                    break;

                // \pntext marks the start of a list item: the current paragraph is remembered,
                // after the previously remembered item has had its marker size set.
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

                // \cbpat takes a color-table index; an out-of-range index falls back as GetColor
                // describes.
                case "cbpat":
                    _lastParagraph.Background = new SolidColorBrush(GetColor(token.Parameter));
                    break;

                case "super":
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

                // \sb, \sa, \li and \ri are in twips and set one side of the paragraph margin in
                // pixels, keeping the other three; \li720 gives a left margin of 48.
                case "sb":
                    _lastParagraph.Margin = new Thickness(_lastParagraph.Margin.Left, token.Parameter * TWIP_TO_PIXEL, _lastParagraph.Margin.Right, _lastParagraph.Margin.Bottom);
                    break;

                case "sa":
                    _lastParagraph.Margin = new Thickness(_lastParagraph.Margin.Left, _lastParagraph.Margin.Top, _lastParagraph.Margin.Right, token.Parameter * TWIP_TO_PIXEL);
                    break;

                case "li":
                    _lastParagraph.Margin = new Thickness(token.Parameter * TWIP_TO_PIXEL, _lastParagraph.Margin.Top, _lastParagraph.Margin.Right, _lastParagraph.Margin.Bottom);
                    break;

                case "ri":
                    _lastParagraph.Margin = new Thickness(_lastParagraph.Margin.Left, _lastParagraph.Margin.Top, token.Parameter * TWIP_TO_PIXEL, _lastParagraph.Margin.Bottom);
                    break;

                // \sl is only stored here; the spacing is applied when \slmult arrives.
                case "sl":
                    _lineSpacingParameter = token.Parameter;
                    break;

                // With \slmult1 the stored value is a multiple of 240 twips, so \sl360 gives 1.5.
                // Otherwise it is an exact height: \sl360 is 18 points or 24 pixels, which against
                // a 16-pixel font also gives 1.5. Nothing is applied while the stored \sl value is
                // 0.
                case "slmult":
                    if(_lineSpacingParameter != 0)
                    {
                        double lineSpacing = 1.0;
                    
                        if (token.Parameter == 1)
                        {
                            lineSpacing = Math.Abs(_lineSpacingParameter / 240.0f); // multiple of single line spacing (240 twips)
                        }
                        else
                        {
                            // sl value is in twips (20 per point); convert to pixels and relate it to the font size.
                            lineSpacing = Math.Abs(_lineSpacingParameter) / 20.0f / 72.0f * 96.0f / _lastInline.FontSize;
                        }

                        // Assigns value of line spacing rounded to tenths place.
                        C1Paragraph paragraph = _lastParagraph as C1Paragraph;
                        paragraph.ContentRange.LineSpacing = paragraph.LineHeight = Math.Round(lineSpacing, 1, MidpointRounding.ToEven);
                    }
                    break;

                // \f sets family and charset on a run and selects the encoding used by later \'
                // bytes; GetFont falls back to font 0 and then to an empty name.
                case "f":
                    {
                        C1Run run = GetNewRun();
                        run.FontFamily = new FontFamily(GetFont(token.Parameter));
                        run.Charset = GetCharset(token.Parameter);
                        _currentEncoding = GetEncoding(token.Parameter);
                    }
                    break;

                case "fs":
                    // \fs counts half points: \fs24 is 12 points, and 12 / 72 × 96 = 16 pixels.
                    GetNewRun().FontSize = (float)token.Parameter / 2 / 72 * 96;
                    break;

                case "cf":
                    GetNewRun().Foreground = new SolidColorBrush(GetColor(token.Parameter));
                    break;

                case "highlight":
                    // \highlight0 removes the run background; any other value is a color-table
                    // index.
                    GetNewRun().Background = token.Parameter > 0 ? new SolidColorBrush(GetColor(token.Parameter)) : null;
                    break;

                case "b":
                    // \b and \b1 set bold and \b0 clears it; \i below follows the same rule.
                    GetNewRun().FontWeight = (token.HasParameter && token.Parameter == 0) ? FontWeights.Normal : FontWeights.Bold;
                    break;

                case "i":
                    GetNewRun().FontStyle = (token.HasParameter && token.Parameter == 0) ? FontStyle.Normal : FontStyle.Italic;
                    break;

                case "ul":
                case "uld":
                case "uldash":
                case "uldashd":
                case "uldashdd":
                case "uldb":
                case "strike":
                    {
                        C1TextDecorationCollection decorations = (token.Value == "strike") ? C1TextDecorations.Strikethrough : C1TextDecorations.Underline;
                        ChangeTextDecorations(decorations, (token.HasParameter && token.Parameter == 0));
                    }
                    break;

                case "ulnone":
                    ChangeTextDecorations(C1TextDecorations.Underline, true);
                    break;

                case "pard":
                    // \pard clears the paragraph's style entries, such as alignment and margins,
                    // before the spacing below is applied.
                    _lastParagraph.Style.Clear();
                    // RTF normal paragraph style
                    _lastParagraph.Margin = new Thickness(0, 0, 0, 10);
                    break;

                case "plain":
                    // \plain clears the current inline's style without starting a new run.
                    _lastInline.Style.Clear();
                    break;

                case "uc":
                    _unicodeSkipCount = token.Parameter - 1;
                    break;

                case "u":
                    AddText(new string((char)token.Parameter, 1));

                    // skip the unicode alternative text
                    for (int i = 0; i < _unicodeSkipCount; i++)
                    {
                        token = _parser.GetToken();
                    }
                    break;

                case "tab":
                    AddText("\t");
                    break;

                case "line":
                // \line and \page both become a line break inside the current run; no page break
                // is kept.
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
                    // Date and time fields are replaced by the date or time at parse time, in the
                    // first pattern the current culture gives for that format letter.
                    AddText(DateTime.Today.GetDateTimeFormats('d')[0]);
                    break;

                case "chdpl":
                    AddText(DateTime.Today.GetDateTimeFormats('D')[0]);
                    break;

                case "chtime":
                    AddText(DateTime.Now.GetDateTimeFormats('t')[0]);
                    break;

                case "*":
                    {
                        // keep the picture of a shape, skip any other destination
                        RtfToken nextToken = _parser.PeekToken();
                        if (nextToken == null || nextToken.Value != "shppict")
                        {
                            SkipGroup();
                            // The group's opening brace pushed a state, which its skipped end pops.
                            PopState();
                        }
                    }
                    break;

                // These destinations are not imported: the whole group is skipped, and the state
                // pushed by its opening brace is popped so the stack still matches the braces.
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
                    SkipGroup();
                    PopState();
                    break;

                case "paperw":
                    // Page size and margins arrive in twips and are stored as whole pixels:
                    // \paperw12240 gives 816 and \margl1800 gives 120.
                    _printPageLayout.Width = (int)(token.Parameter * TWIP_TO_PIXEL);
                    break;

                case "paperh":
                    _printPageLayout.Height = (int)(token.Parameter * TWIP_TO_PIXEL);
                    break;

                case "margl":
                    _printPageLayout.Padding = new Thickness((int)(token.Parameter * TWIP_TO_PIXEL), _printPageLayout.Padding.Top, _printPageLayout.Padding.Right, _printPageLayout.Padding.Bottom);
                    break;

                case "margt":
                    _printPageLayout.Padding = new Thickness(_printPageLayout.Padding.Left, (int)(token.Parameter * TWIP_TO_PIXEL), _printPageLayout.Padding.Right, _printPageLayout.Padding.Bottom);
                    break;

                case "margr":
                    _printPageLayout.Padding = new Thickness(_printPageLayout.Padding.Left, _printPageLayout.Padding.Top, (int)(token.Parameter * TWIP_TO_PIXEL), _printPageLayout.Padding.Bottom);
                    break;

                case "margb":
                    _printPageLayout.Padding = new Thickness(_printPageLayout.Padding.Left, _printPageLayout.Padding.Top, _printPageLayout.Padding.Right, (int)(token.Parameter * TWIP_TO_PIXEL));
                    break;

                // Outside a started row, \trowd creates the table, or a new row when a table is
                // open, and then grows each tracked vertical merge start by one row. Repeated
                // inside a row, as happens before its \row, it leaves the row alone but still
                // resets both cell indexes.
                case "trowd":
                    _cellIndex = 0;
                    _nestedCellIndex = 0;

                    // a row that is already started is kept
                    if (!_isRowStart)
                    {
                        if (!_isNestedTable)
                        {
                            _preColsWidth = 0;
                        }

                        if (!_isTableStart)
                        {
                            _mergedRowCells.Clear();
                            GetNewTable();
                        }
                        else
                        {
                            GetNewRow();
                        }

                        // Only merge starts, whose IsEndMerged is false, are grown; the row is
                        // taken back at \row or \clvmgf when this row turns out not to continue
                        // the merge.
                        List<C1TableCell> mergedCells = _isNestedTable ? _nestedMergedCells : _mergedRowCells;
                        // vertical merging
                        if (mergedCells.Count > 0)
                        {
                            foreach (C1TableCell m in mergedCells)
                            {
                                // when it contains vertical merged cell.
                                if (m.IsEndMerged == false)
                                {
                                    ++m.RowSpan;
                                }
                            }
                        }
                    }
                    break;

                // Row alignment keywords set both the table's alignment and the current row's text
                // alignment.
                case "trql":
                    _lastTable.TableAlignment = C1TextAlignment.Left;
                    _lastRow.TextAlignment = C1TextAlignment.Left;
                    break;

                case "trqc":
                    _lastTable.TableAlignment = C1TextAlignment.Center;
                    _lastRow.TextAlignment = C1TextAlignment.Center;
                    break;

                case "trqr":
                    _lastTable.TableAlignment = C1TextAlignment.Right;
                    _lastRow.TextAlignment = C1TextAlignment.Right;
                    break;

                case "trrh":
                    // \trrh is in twips and becomes the row height in pixels.
                    _lastRow.Height = new C1Length(token.Parameter * TWIP_TO_PIXEL);
                    break;


                // Border keywords read the \brdr words that follow them; see HandleCellBorder.
                case "clbrdrt":
                case "clbrdrr":
                case "clbrdrb":
                case "clbrdrl":
                    HandleCellBorder(token);
                    break;

                // GetCurrentCell creates the cell at _cellIndex if needed, so alignment can come
                // before the cell's \cellx.
                case "clvertalc":
                    GetCurrentCell().VerticalAlignment = C1VerticalAlignment.Middle;
                    break;

                case "clvertalb":
                    GetCurrentCell().VerticalAlignment = C1VerticalAlignment.Bottom;
                    break;

                case "clvertalt":
                    GetCurrentCell().VerticalAlignment = C1VerticalAlignment.Top;
                    break;

                // \cellx gives a cell's right edge in twips from the row start. A cell whose width
                // is still Auto gets its left edge and width from the previous edge: \cellx1500
                // then \cellx3000 give cells at Left 0 and 1500, each 100 pixels wide. A cell is
                // then created ahead for the next definition and the index moves on.
                case "cellx":
                    _isCellDefStart = true; // for nested table

                    // in the case of overlapping table
                    // because the width of table is determined with the width of columns
                    C1TableCell defCell = GetCurrentCell();
                    if (defCell.Width.IsAuto)
                    {
                        defCell.Left = _preColsWidth;
                        defCell.Width = new C1Length((int)((token.Parameter - _preColsWidth) * TWIP_TO_PIXEL));
                        _preColsWidth = token.Parameter;
                    }
                    GetNewCell();
                    ++_cellIndex;
                    break;

                // \intbl marks the current paragraph as one paragraph of an outer cell; inside a
                // nested table it changes nothing, since \itap does the counting there.
                case "intbl":
                    if (_isNestedTable)
                    {
                        break;
                    }

                    _blocksInCell[0] = 1;
                    break;

                // \itapN names a nesting level: a level not yet tracked gets a new entry of 1, a
                // tracked one has its counter raised by one. \itap0 and below are ignored.
                case "itap":
                    if (token.Parameter <= 0)
                    {
                        break;
                    }

                    if (_blocksInCell.Count < (token.Parameter))
                    {
                        _blocksInCell.Add(1);
                    }
                    else
                    {
                        _blocksInCell[token.Parameter - 1]++;
                    }
                    break;

                // \clvmgf makes the cell at the current index a merge start and tracks it; a cell
                // already tracked is left alone, so a repeated row definition does not register it
                // twice.
                case "clvmgf":
                    {
                        C1TableCell mergeCell = GetCurrentCell();
                        if (_mergedRowCells.Contains(mergeCell))
                        {
                            break;
                        }
                        mergeCell.IsEndMerged = false;
                        mergeCell.BeginIndexOfColSpan = _cellIndex;
                        // A new merge in the same column ends the previous one, which this row
                        // was counted in.
                        C1TableCell previous = _mergedRowCells.Where(e => e.BeginIndexOfColSpan == _cellIndex).FirstOrDefault();
                        if (previous != null)
                        {
                            previous.RowSpan--;
                            _mergedRowCells.Remove(previous);
                        }
                        _mergedRowCells.Add(mergeCell);
                    }
                    break;

                // \clvmrg marks the cell as continuing the merge above it; \row leaves such cells
                // out of the row.
                case "clvmrg":
                    {
                        C1TableCell mergeCell = GetCurrentCell();
                        if (_mergedRowCells.Contains(mergeCell))
                        {
                            break;
                        }
                        mergeCell.IsEndMerged = true;

                        // The start cell stays tracked, so each later row extends it until a cell
                        // without a merge flag, or a new merge start, in its column ends it.
                        break;
                    }

                // \cell and \nestcell close a cell: the current level's paragraph count of blocks
                // is moved from the end of the document into the cell, then an empty paragraph is
                // started for the next cell.
                case "cell":
                case "nestcell":
                    {
                        bool isNested = token.Value == "nestcell";
                        // include the table end symbols( \cell, \row, \nestcell, \nestrow ) to calculating the total number of columns to fill up empty column
                        if (_isCellDefStart)
                        {
                            _isCellDefStart = false;
                            _cellIndex = 0;
                            _nestedCellIndex = 0;
                        }

                        // A nested cell is always created new; a top-level one only when none
                        // exists at the current index yet.
                        if (isNested)
                        {
                            GetNewCell(true);
                        }
                        else if (_cells.Count < _cellIndex + 1)
                        {
                            GetNewCell();
                        }

                        // A count of 0 is raised to 1 so that at least the current paragraph goes
                        // into the cell.
                        if (_blocksInCell[_blocksInCell.Count - 1] == 0)
                        {
                            _blocksInCell[_blocksInCell.Count - 1] = 1;
                        }

                        // Each pass removes the document's last paragraph, or last block in a
                        // nested table, and inserts it at position 0 of the cell, so after N
                        // passes the cell holds the last N paragraphs in their original order; the
                        // current block and paragraph are then taken from what remains in the
                        // document.
                        for (int i = 0; i < _blocksInCell[_blocksInCell.Count - 1]; i++)
                        {
                            C1Block block = null;
                            if (_isNestedTable)
                            {
                                block = _lastBlock as C1Block;
                            }
                            else
                            {
                                block = _lastParagraph as C1Paragraph;
                            }

                            if (block != null)
                            {
                                _doc.Children.Remove(block);
                                if (isNested)
                                {
                                    GetCurrentCell(true).Children.Insert(0, block);
                                }
                                else
                                {
                                    _cells[_cellIndex].Children.Insert(0, block);
                                }
                            }

                            _lastBlock = _doc.Blocks.LastOrDefault();
                            _lastParagraph = GetLastParagraph();
                        }

                        // add empty paragraph at the end of cell.
                        GetNewParagraph();
                        // The new empty paragraph counts as the first paragraph of the next cell.
                        _blocksInCell[_blocksInCell.Count - 1] = 1;

                        // When a row definition follows directly, numbering restarts at 0;
                        // otherwise the index moves to the next cell.
                        if (_parser.PeekToken().Value == "trowd")
                        {
                            _cellIndex = 0;
                            _nestedCellIndex = 0;
                        }
                        else if (isNested)
                        {
                            _nestedCellIndex++;
                        }
                        else
                        {
                            _cellIndex++;
                        }
                    }
                    break;

                // \row and \nestrow add each cell up to the current index that does not continue a
                // merge to the row. A tracked merge start whose column now holds a cell without a
                // merge flag loses the row that \trowd counted for it and stops being tracked: a
                // merge started in row 1 and continued in row 2 grows at the \trowd of rows 2 and
                // 3 and gives one back at the \row of row 3, a net gain of one.
                case "row":
                case "nestrow":
                    {
                        if (!_isNestedTable)
                        {
                            _preColsWidth = 0;
                            _blocksInCell[0] = 0;
                        }

                        _isRowStart = false;
                        List<C1TableCell> cells = _isNestedTable ? _nestedCells : _cells;
                        for (int i = 0; i < _cellIndex && i < cells.Count; i++)
                        {
                            if (cells[i].IsEndMerged != true)
                            {
                                // add row
                                _lastRow.PreventCollectionChanged = true;
                                _lastRow.Children.Add(cells[i]);
                                _lastRow.PreventCollectionChanged = false;

                                C1TableCell cellSpanned = _mergedRowCells.Where(e => e.BeginIndexOfColSpan == i).FirstOrDefault() as C1TableCell;
                                if (cellSpanned != null)
                                {
                                    if (cells[i].IsEndMerged == null)
                                    {
                                        // remove from saved cells after using vertical merged cell.
                                        cellSpanned.RowSpan--;
                                        if (_isNestedTable)
                                        {
                                            _nestedMergedCells.Remove(cellSpanned);
                                        }
                                        else
                                        {
                                            _mergedRowCells.Remove(cellSpanned);

                                        }
                                    }
                                }
                            }
                        }

                        // \nestrow ends the nested table; \row resets the top-level index.
                        if (token.Value == "nestrow")
                        {
                            _nestedCellIndex = 0;
                            _isNestedTable = false;
                        }
                        else
                        {
                            _cellIndex = 0;
                        }

                        // The cell list is emptied, including the spare cell made by the last
                        // \cellx, so the next row starts from nothing.
                        cells.Clear();
                    }
                    break;

                // \nesttableprops marks the coming row as nested and counts the nested table as
                // one more block of the enclosing cell, so the enclosing \cell moves it too.
                case "nesttableprops":
                    if (_blocksInCell.Count > 1)
                    {
                        _blocksInCell[_blocksInCell.Count - 2]++;
                    }
                    _isNestedTable = true;
                    break;

                // \nonesttables holds alternative content for readers without nested tables; its
                // tokens are discarded up to, but not including, the closing brace, which the main
                // loop then pops.
                case "nonesttables":
                    {
                        while (_parser.PeekToken().Type != RtfTokenType.GroupEnd)
                        {
                            _parser.GetToken();
                        }
                    }
                    break;

                // \box gives the paragraph a black 1-pixel border on every side; SetBorder writes
                // \box back only for exactly this border.
                case "box":
                    _lastParagraph.BorderBrush = new SolidColorBrush(Colors.Black);
                    _lastParagraph.BorderThickness = _defaultBoxBorder;
                    break;

                // \shading is in hundredths of a percent, clamped to 0 through 10000, and becomes
                // a black background with that opacity: \shading5000 gives alpha 127.
                case "shading":
                    {
                        double opacity = token.Parameter < 0 ? 0.0 : (token.Parameter > 10000 ? 1.0 : (double)token.Parameter / 10000d);
                        _lastParagraph.Background = new SolidColorBrush(
                            Color.FromArgb((byte)(opacity * 255.0), 0, 0, 0));
                    }
                    break;

            }
        }

        /// <summary>
        /// Reads \colortbl entries up to the group's end. Each text token closes one entry with the
        /// red, green and blue values seen since the last one and resets them to 0, so an empty
        /// first entry, as in {\colortbl;\red255...}, becomes black at index 0. The group end also
        /// pops the state pushed by the table's opening brace.
        /// </summary>
        private void HandleColorTable(RtfToken token)
        {
            byte red = 0, green = 0, blue = 0;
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
                                // Component values are truncated to a byte.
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
                        //; means end of color definition
                        _colorTable.Add(Color.FromArgb(255, red, green, blue));
                        blue = green = red = 0;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the \fonttbl group. level is the parser Level on entry; names and charset
        /// encodings are taken only at that level or one deeper. For each \fN the index changes,
        /// its charset is cleared and the collected name bytes are dropped; a name is the text
        /// before its semicolon.
        /// </summary>
        private void HandleFontTable(RtfToken token)
        {
            int level = _parser.Level;
            int fontIndex = 0;
            List<byte> fontSource = new List<byte>();
            bool done = false;
            while (!done)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Keyword:

                        if (token.Value == "f")
                        {
                            fontIndex = token.Parameter;
                            _fontCharset[fontIndex] = null;
                            fontSource.Clear();
                        }
                        else if (token.Value == "fcharset")
                        {
                            // Shift JIS and GB2312 charsets get a decoding encoding and an empty
                            // name, so the name can be built from \' bytes below; any other
                            // charset clears the encoding.
                            if (_parser.Level == level + 1 || _parser.Level == level)
                            {
                                int fcharset = token.Parameter;
                                switch (fcharset)
                                {
                                    case 128: // Shift JIS charset
                                        _fontEncodingTable[fontIndex] = Encoding.GetEncoding("shift_jis");
                                        _fontTable[fontIndex] = "";
                                        break;
                                    case 134: // charset GB2312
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
                            // The charset number is stored at any level and written back later as
                            // \fcharset.
                            _fontCharset[fontIndex] = token.Parameter;
                        }
                        break;

                    // \' bytes of a font name are gathered together, the low byte of each
                    // parameter, for decoding when the name text arrives.
                    case RtfTokenType.Control:
                        fontSource.Add(BitConverter.GetBytes(token.Parameter)[0]);
                        while (_parser.PeekToken().Type == RtfTokenType.Control)
                        {
                            token = _parser.GetToken();
                            fontSource.Add(BitConverter.GetBytes(token.Parameter)[0]);
                        }
                        break;

                    case RtfTokenType.Text:
                        if (_parser.Level == level + 1 || _parser.Level == level)
                        {
                            string fontText = token.Value.TrimEnd(';');
                            Encoding encoding = GetEncoding(fontIndex);
                            // Decoded bytes are used only when there is an encoding, more than one
                            // byte and an even count; they and the following text are appended to
                            // the name. Otherwise non-blank text replaces the name and blank text
                            // leaves it as it was.
                            if (encoding != null && fontSource.Count > 1 && (fontSource.Count % 2) == 0)
                            {
                                _fontTable[fontIndex] += (encoding.GetString(fontSource.ToArray(), 0, fontSource.Count) + fontText);
                                fontSource.Clear();
                            }
                            else if (!string.IsNullOrWhiteSpace(fontText))
                            {
                                _fontTable[fontIndex] = fontText;
                            }
                        }  
                        break;

                    case RtfTokenType.GroupEnd:
                        // Only a group end that drops below the entry level closes the table; the
                        // end of each font entry's own group does not.
                        if(_parser.Level < level)
                        { 
                            done = true;
                            PopState();
                        }
                        break;

                    case RtfTokenType.GroupStart:
                        // Groups opening deeper than one level inside the table are skipped whole,
                        // so their contents never reach a font name.
                        if (_parser.Level > level + 1)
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
        /// Reads a \field group up to \fldrslt: text after \fldinst is collected as the
        /// instruction, and a HYPERLINK instruction becomes a C1Hyperlink. Other fields keep only
        /// their result text, which the main loop reads after this method returns. Braces seen here
        /// push and pop states like the main loop so the stack stays matched.
        /// </summary>
        private void HandleField(RtfToken token)
        {
            bool isInstructionSection = false;
            List<string> field = new List<string>();
            bool done = false;
            while (!done)
            {
                token = _parser.GetToken();
                switch (token.Type)
                {
                    case RtfTokenType.Text:
                        // Only the first non-blank text after \fldinst, with the text tokens
                        // directly after it, is kept, each trimmed; later text needs another
                        // \fldinst.
                        if (isInstructionSection)
                        {
                            string text = token.Value.Trim();
                            if (text.Length > 0)
                            {
                                field.Add(text);
                                while (_parser.PeekToken().Type == RtfTokenType.Text)
                                {
                                    token = _parser.GetToken();
                                    field.Add(token.Value.Trim());
                                }

                                isInstructionSection = false;
                            }
                        }
                        break;

                    case RtfTokenType.Keyword:
                        switch (token.Value)
                        {
                            case "fldinst":
                                isInstructionSection = true;
                                break;

                            case "fldrslt":
                                if (field.Count > 0 && field[0].StartsWith("HYPERLINK", StringComparison.OrdinalIgnoreCase))
                                {
                                    C1Hyperlink link = new C1Hyperlink();
                                    // The nine characters of HYPERLINK are dropped and spaces and
                                    // quotes trimmed: HYPERLINK "page.htm" yields page.htm, which
                                    // has no colon and so becomes a relative URI.
                                    string url = field[0].Substring(9).Trim(' ', '\"');
                                    if (url.Length > 0)
                                    {
                                        try
                                        {
                                            link.NavigateUri = new Uri(url, (url.IndexOf(':') > -1) ? UriKind.Absolute : UriKind.Relative);
                                            // When exactly three pieces were collected, the third,
                                            // without its first three characters and surrounding
                                            // quotes, is the target name.
                                            if (field.Count == 3)
                                            {
                                                link.TargetName = field[2].Substring(3).Trim(' ', '\"');
                                            }
                                        }
                                        catch
                                        {
                                            // not valid uri
                                        }
                                    }
                                    // The link copies the current inline's style and is inserted
                                    // before the current run, so result text goes into the run
                                    // after it until PopState moves it inside.
                                    CopyStyle(link, _lastInline);
                                    _pendingLink = link;
                                    _pendingLinkLevel = _parser.Level;
                                    ProxyCollection<C1Inline> pg = _lastParagraph.Inlines;
                                    pg.Insert(pg.Count - 1, link);  // before the current run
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
        /// Reads a \pict group into a non-editable image inline added to the current paragraph.
        /// Size goals come from \picwgoal and \pichgoal and the image data from the first text
        /// token, read as hex; inner groups are skipped, and a web address that SkipGroup finds in
        /// them becomes the image source.
        /// </summary>
        private void HandlePicture(RtfToken token)
        {
            C1InlineUIContainer image = new C1InlineUIContainer();
            image.ContentTemplate = ImageAttach.ImageTemplate;
            CopyStyle(image, _lastInline);
            image.IsEditable = false; // to select, but not to modify in it

            int start = _parser.Index;

            #region to support picture control word.
            _isPicture = true; // use this variable in SkipGroup method to check url.
            _uriPicture = null;
            #endregion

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
                                image.Width = new C1Length(token.Parameter * TWIP_TO_PIXEL);
                                break;

                            case "pichgoal":
                                image.Height = new C1Length(token.Parameter * TWIP_TO_PIXEL);
                                break;
                        }
                        break;

                    case RtfTokenType.Text:
                        {       
                            // support for Tools->Insert->Picture
                            string data = token.Value;
                            bool isPng = true;
                            // The hex text is searched for several fixed signatures in a set
                            // order; decoding starts at the first one found, and isPng picks the
                            // recorded format. Text matching none of them yields no image content.
                            int i = data.IndexOf("89504e470d0a1a0a", StringComparison.OrdinalIgnoreCase);
                            if (i < 0)
                            {
                                isPng = false;
                                i = data.IndexOf("ffd8ffe000104a464946", StringComparison.OrdinalIgnoreCase);
                            }
                            if (i < 0)
                            {
                                i = data.IndexOf("ffd8", StringComparison.OrdinalIgnoreCase);
                            }
                            if (i < 0)
                            {
                                i = data.IndexOf("424d", StringComparison.OrdinalIgnoreCase);
                                if (i > -1)
                                {
                                    isPng = true;
                                }
                            }
                            if (i > -1)
                            {
                                data = data.Substring(i);
                                // Two hex digits per byte; a final odd digit is dropped.
                                byte[] buffer = new byte[data.Length / 2];
                                for (i = 0; i < buffer.Length; i++)
                                {
                                    buffer[i] = GetByte(data, i << 1);
                                }
                                try
                                {
                                    BitmapImage bmp = new BitmapImage();

                                    // A URI found in the group is used as the source instead of
                                    // the embedded bytes, but the bytes and format are attached
                                    // either way so the image can be written back.
                                    if (_isPicture && _uriPicture != null)
                                    {
                                        bmp.UriSource = _uriPicture;
                                        bmp.SetValue(ImageAttach.IsUriSourceProperty, true);
                                    }
                                    else
                                    {
                                        SetSource(bmp, buffer);
                                    }

                                    ImageAttach.SetStream(bmp, buffer);
                                    ImageAttach.SetFormat(bmp, isPng ? "image/png" : "image/jpeg");
                                    image.Content = bmp;
                                }
                                catch
                                {
                                    // invalid image, do nothing.
                                }
                            }

                            // Only the first text token is read; the rest of the group, closing
                            // brace included, is left to the main loop.
                            done = true;
                            break;

                        }
                    case RtfTokenType.GroupStart:
                        SkipGroup();
                        break;

                    // A group end before any text closes the picture and pops the state its
                    // opening brace pushed.
                    case RtfTokenType.GroupEnd:
                        PopState();
                        done = true;
                        break;

                    case RtfTokenType.Eof:
                        done = true;
                        break;
                }
            }

            // set exteranl source ex ) {{\*\pict{\*\picprop{\sp{\sn shapeType}{\sv 75}}}
            if (_isPicture && _uriPicture != null && image.Content == null)
            {
                try
                {
                    BitmapImage bmp = new BitmapImage();
                    bmp.UriSource = _uriPicture;
                    bmp.SetValue(ImageAttach.IsUriSourceProperty, true);
                    image.Content = bmp;
                }
                catch
                {
                    // invalid image or Url, do nothing
                }
            }

            C1Paragraph p = _lastParagraph;
            // The image becomes the current inline, so following text starts a new run copying the
            // image's style.
            _lastInline = image;

            p.PreventCollectionChanged = true;
            p.Inlines.Add(image);
            p.PreventCollectionChanged = false;
            _isPicture = false; // finish.
            _uriPicture = null;
        }


        #region to set picture
        /// <summary>
        /// Copies the bytes into an in-memory stream and sets it as the bitmap's source. As an
        /// async void method it returns to its caller at the first await, so the bitmap gets its
        /// source once the copy completes; empty data leaves it without one.
        /// </summary>
        private async void SetSource(BitmapImage bmp, byte[] data)
        {
            if (data.Length == 0)
            {
                return;
            }

            using (var stream = new MemoryStream(data))
            {
                InMemoryRandomAccessStream _randomStream = new InMemoryRandomAccessStream();
                IOutputStream _outputStream = _randomStream.GetOutputStreamAt(0);

                await RandomAccessStream.CopyAsync(stream.AsInputStream(), _outputStream);

                bmp.SetSource(_randomStream);

                _outputStream?.Dispose();
                _randomStream?.Dispose();
            }
        }

        /// <summary>
        /// For an http or https UriSource, downloads the image, stores its bytes on the bitmap and
        /// records its format when the response content type is among ExtensionMimetype's values.
        /// Other URIs and any failure leave the bitmap unchanged. As an async void method it
        /// returns to its caller at its first await.
        /// </summary>
        private async void GetImageStream(BitmapImage src)
        {
            Uri sourceUri = src.UriSource;
            string contentType = string.Empty;

            //check url
            if (sourceUri != null && sourceUri.IsAbsoluteUri && (sourceUri.Scheme == "http" || sourceUri.Scheme == "https"))
            {
                try
                {
                    HttpClient httpClient = new HttpClient();

                    // The image is requested twice: once for the content type header and once for
                    // the bytes.
                    var response = await httpClient.GetAsync(sourceUri);
                    contentType = response.Content.Headers.ContentType.MediaType;

                    var buffer = await httpClient.GetBufferAsync(sourceUri);
                    byte[] streamData = new byte[buffer.Length];

                    Windows.Storage.Streams.DataReader.FromBuffer(buffer).ReadBytes(streamData);

                    // set image type(png, jpg, jpeg)    
                    if (RtfFilter.ExtensionMimetype.Values.Contains(contentType))
                    {
                        ImageAttach.SetFormat(src, contentType);
                    }

                    // set image stream
                    if (streamData != null && streamData.Length > 0)
                    {
                        ImageAttach.SetStream(src, streamData);
                    }

                    src.SetValue(ImageAttach.IsUriSourceProperty, true);
                    httpClient = null;
                }
                catch
                {
                    // when not valid uri or image.
                }
            }

            sourceUri = null;
            contentType = null;
        }
        #endregion

        // converts two hex digits at the given position into a byte
        private static byte GetByte(string s, int i)
        {
            // Reads the hex digits at i and i + 1 as one byte, high digit first: "3f" gives 3 × 16
            // + 15 = 63.
            return (byte)((GetByte(s[i]) << 4) | GetByte(s[i + 1]));
        }

        /// <summary>
        /// Digits map to 0 to 9, letters of either case to 10 and up: 'F' and 'f' both give 15.
        /// </summary>
        private static byte GetByte(char c)
        {
            if (char.IsDigit(c))
            {
                return (byte)(c - '0');
            }
            return (byte)(char.ToLower(c) - 'a' + 10);
        }

        /// <summary>
        /// The side comes from the keyword's last letter: t, r, b or l. Following tokens are
        /// consumed while their value is null or starts with "brd": \brdrw sets that side's width
        /// in pixels, \brdrcf sets the brush of the whole cell, and others such as \brdrs are read
        /// and ignored. \clbrdrt\brdrw15 gives a 1-pixel top border.
        /// </summary>
        private void HandleCellBorder(RtfToken token)
        {
            string type = token.Value.Substring(token.Value.Length - 1);

            while (_parser.PeekToken().Value == null || _parser.PeekToken().Value.StartsWith("brd"))
            {
                C1TableCell c = GetCurrentCell();
                token = _parser.GetToken();

                switch (token.Value)
                {
                    case "brdrw":
                        Thickness tb = c.BorderThickness;
                        float tw = token.Parameter * TWIP_TO_PIXEL;

                        if (type == "t")
                        {
                            c.BorderThickness = new Thickness(tb.Left, tw, tb.Right, tb.Bottom);
                        }
                        else if (type == "r")
                        {
                            c.BorderThickness = new Thickness(tb.Left, tb.Top, tw, tb.Bottom);
                        }
                        else if (type == "b")
                        {
                            c.BorderThickness = new Thickness(tb.Left, tb.Top, tb.Right, tw);
                        }
                        else if (type == "l")
                        {
                            c.BorderThickness = new Thickness(tw, tb.Top, tb.Right, tb.Bottom);
                        }

                        break;

                    // color of border  
                    case "brdrcf":
                        c.BorderBrush = new SolidColorBrush(GetColor(token.Parameter));
                        break;
                }
            }
        }

        /// <summary>
        /// Adds or removes the first decoration of the given collection on the current run. A new
        /// collection is built rather than changing the run's existing one; removing the last
        /// decoration leaves null, and adding one already present keeps the run's collection.
        /// </summary>
        private void ChangeTextDecorations(C1TextDecorationCollection decorations, bool isRemoved)
        {
            C1TextDecorationCollection appliedDecorations = new C1TextDecorationCollection();
            C1Run run = GetNewRun();

            if (isRemoved)
            {
                if (run.TextDecorations != null && run.TextDecorations.Count > 0)
                {
                    foreach (C1TextDecoration td in run.TextDecorations)
                    {
                        appliedDecorations.Add(td);
                    }

                    appliedDecorations.Remove(decorations[0]);
                }

                if (appliedDecorations.Count == 0)
                {
                    appliedDecorations = null;
                }
            }
            else
            {
                if (run.TextDecorations == null)
                {
                    appliedDecorations.Add(decorations[0]);
                }
                else if (!run.TextDecorations.Contains(decorations[0]))
                {
                    foreach (C1TextDecoration c in run.TextDecorations)
                    {
                        appliedDecorations.Add(c);
                    }
                    appliedDecorations.Add(decorations[0]);
                }
                else
                {
                    appliedDecorations = run.TextDecorations;
                }
            }

            // The run is reassigned only when a different collection was produced.
            if (run.TextDecorations != appliedDecorations)
            {
                run.TextDecorations = appliedDecorations;
            }
        }

        // set the font size of a list item's header to that of its text.
        // ({\pntext\f3\'(a5}{\*\pn\pnlvlblt\pnf3\pnindent360{\pntxtb\'FE}}\ltrpar\fi-360...)
        private void HandleListItemHeader()
        {
            // The marker text from \pntext is the paragraph's first run and the item text its
            // last; nothing changes unless both are runs.
            C1Run runStart = _lastListItem.Children.FirstOrDefault() as C1Run;
            C1Run runEnd = _lastListItem.Children.LastOrDefault() as C1Run;
            if (runStart != null && runEnd != null)
            {
                runStart.FontSize = runEnd.FontSize;
            }
        }

        #region Utility methods
        /// <summary>
        /// Text joins the current run when the current inline is a run; after a picture or
        /// hyperlink a new run is created that copies that inline's style.
        /// </summary>
        private void AddText(string text)
        {
            C1Run run = _lastInline as C1Run;
            if (run != null)
            {
                run.Text += text;// add to previous run
            }
            else
            {
                run = GetNewRun();
                run.Text = text;// create new run for text
            }
        }

        private C1Run GetNewRun()
        {
            return GetNewRun(true);
        }

        /// <summary>
        /// If last Inline is C1Run and its text is empty, return it, 
        /// else create new C1Run, add it into last paragraph and return it
        /// </summary>
        /// <returns></returns>
        private C1Run GetNewRun(bool copyStyle)
        {
            // Reusing an empty run lets several format keywords in a row apply to one run; a new
            // run otherwise copies the previous inline's style, so formatting carries forward
            // until a keyword changes it.
            C1Inline inline = _lastInline;
            C1Run run = inline as C1Run;
            if (run != null && string.IsNullOrEmpty(run.Text))
            {
                return run;
            }

            C1Run newRun = new C1Run();

            C1Paragraph p = _lastParagraph;
            p.PreventCollectionChanged = true;
            p.Inlines.Add(newRun);              //blocks and runs dont preserve empty lines, add instead paragraphs and run
            p.PreventCollectionChanged = false;

            if (copyStyle)
            {
                CopyStyle(newRun, inline);
            }

            _lastInline = newRun;
            _lastRun = newRun;
            return newRun;
        }

        /// <summary>
        /// Create new C1Paragraph and C1Run
        /// add them to the document and return created C1Paragraph
        /// </summary>
        /// <returns></returns>
        private C1Paragraph GetNewParagraph()
        {
            return GetNewParagraph(true);
        }
        /// <summary>
        /// With copyStyle false, used for paragraph breaks while a table is open, the paragraph and
        /// run get no copied formatting; with true they copy the current paragraph and inline
        /// styles.
        /// </summary>
        private C1Paragraph GetNewParagraph(bool copyStyle)
        {
            C1Run newRun = new C1Run();
            if (copyStyle)
            {
                CopyStyle(newRun, _lastInline);
            }

            C1Paragraph newLine = new C1Paragraph();
            if (copyStyle)
            {
                // add paragraph space at below first
                newLine.Margin = new Thickness(0, 0, 0, 10);
                CopyStyle(newLine, _lastParagraph);
            }

            _doc.PreventCollectionChanged = true;       //If document is read only doesnt allow add new paragraphs and runs
            _doc.Blocks.Add(newLine);
            newLine.PreventCollectionChanged = true;
            newLine.Inlines.Add(newRun);
            newLine.PreventCollectionChanged = false;
            _doc.PreventCollectionChanged = false;

            _lastBlock = newLine;
            _lastParagraph = newLine;
            _lastRun = newRun;
            _lastInline = newRun;
            return newLine;
        }

        /// <summary>
        /// Creates a table holding one row group with one empty row, appends it to the document and
        /// makes it the current block, table and row; a cell is ensured at the current index so
        /// cell keywords have a target.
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
        /// Appends a row to the first row group of the current table and marks the row as started.
        /// </summary>
        private C1TableRow GetNewRow()
        {
            C1TableRow row = new C1TableRow();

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
        /// New cells get 7 pixels of horizontal padding and go into the nested or top-level list.
        /// </summary>
        private C1TableCell GetNewCell(bool isNested = false)
        {
            C1TableCell cell = new C1TableCell() { Padding = new Thickness(7, 0, 7, 0) };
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
        /// Creates cells up to the index as needed, so keywords can refer to a cell before its
        /// \cellx: index 2 with one cell in the list adds two.
        /// </summary>
        private C1TableCell GetCurrentCell(bool isNested = false)
        {
            List<C1TableCell> cells = isNested ? _nestedCells : _cells;
            int index = isNested ? _nestedCellIndex : _cellIndex;
            while (cells.Count <= index)
            {
                GetNewCell(isNested);
            }
            return cells[index];
        }

        /// <summary>
        /// Returns the last paragraph among the document's top-level blocks, or null when there is
        /// none.
        /// </summary>
        private C1Paragraph GetLastParagraph()
        {
            for (int i = _doc.Blocks.Count; i > 0; --i)
            {
                C1Paragraph p = _doc.Blocks[i - 1] as C1Paragraph;
                if (p != null)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// An index outside the table gives its first entry, or opaque black when the table is
        /// empty: \cf5 with three colors gives color 0.
        /// </summary>
        private Color GetColor(int index)
        {
            if (index < 0 || index >= _colorTable.Count)
            {
                if (_colorTable.Count > 0)
                {
                    return _colorTable[0];
                }

                return Color.FromArgb(255, 0, 0, 0);//return black
            }
            return _colorTable[index];
        }

        /// <summary>
        /// Falls back to font 0 and then to an empty name.
        /// </summary>
        private string GetFont(int index)
        {
            string ff;
            if (!_fontTable.TryGetValue(index, out ff) &&
                !_fontTable.TryGetValue(0, out ff))
            {
                ff = "";
            }
            return ff;
        }

        /// <summary>
        /// null when the font had no \fcharset.
        /// </summary>
        private int? GetCharset(int index)
        {
            int? charset;
            _fontCharset.TryGetValue(index, out charset);
            return charset;
        }

        /// <summary>
        /// null when the font's charset has no decoding encoding.
        /// </summary>
        private Encoding GetEncoding(int index)
        {
            Encoding encoding;
            if (_fontEncodingTable.TryGetValue(index, out encoding))
            {
                return encoding;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Runs at each opening brace and saves the current paragraph and inline styles in a
        /// detached paragraph and run. Only when there is no current paragraph is the saved
        /// paragraph added to the document and made current.
        /// </summary>
        private void PushState()
        {
            C1Paragraph state = new C1Paragraph();
            state.Margin = new Thickness(0, 0, 0, 10);
            C1Run run = new C1Run();
            state.PreventCollectionChanged = true;
            state.Inlines.Add(run);
            state.PreventCollectionChanged = false;

            if (_lastParagraph == null)
            {
                _doc.PreventCollectionChanged = true;
                _doc.Blocks.Add(state);
                _doc.PreventCollectionChanged = false;
                _lastParagraph = state;
                _lastBlock = state;
                _lastRun = run;
                _lastInline = run;
            }
            else
            {
                CopyStyle(state, _lastParagraph);
                CopyStyle(run, _lastInline);
            }
            _stateStack.Push(state);
        }

        /// <summary>
        /// Runs at each closing brace and puts the saved inline style on a fresh run, which is a
        /// new run unless the current one is still empty, so text after the brace loses the group's
        /// formatting. It also completes a pending hyperlink once the parser has left its field
        /// result. An unmatched closing brace does nothing.
        /// </summary>
        private void PopState()
        {
            if (_stateStack.Count > 0)
            {
                C1Paragraph state = _stateStack.Pop();

                C1Run firstRun = (C1Run)(state.Inlines[0]);
                C1Run newRun = GetNewRun(false);
                CopyStyle(newRun, firstRun);

                C1Paragraph p = (C1Paragraph)firstRun.Parent;
                if (p != state)
                {
                    CopyStyle(p, state);
                }

                // Every inline after the link in its paragraph is moved into the link except empty
                // runs; if a dropped empty run was the current run, the link becomes the current
                // inline so the next text creates a new run after it.
                if (_pendingLink != null && _parser.Level < _pendingLinkLevel)
                {
                    p = _pendingLink.Parent as C1Paragraph;
                    ProxyCollection<C1Inline> col = p.Inlines;
                    int i = col.IndexOf(_pendingLink) + 1;
                    while (i < col.Count)
                    {
                        C1Inline inline = col[i];
                        col.RemoveAt(i);
                        newRun = inline as C1Run;
                        if(newRun == null || newRun.Text.Length > 0)
                        {
                            _pendingLink.PreventCollectionChanged = true;
                            _pendingLink.Inlines.Add(inline);
                            _pendingLink.PreventCollectionChanged = false;
                        }
                        else if(newRun == _lastRun)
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
        /// Replaces dest's style with a copy of each entry of source's style; a null source leaves
        /// dest with no entries.
        /// </summary>
        private void CopyStyle(C1TextElement dest, C1TextElement source)
        {
            dest.Style.Clear();
            if (source != null)
            {
                if (source.Style.Keys.Count > 0)
                {
                    foreach (var key in source.Style.Keys)
                    {
                        dest.Style[key] = source.Style[key];
                    }
                }
            }
        }


        private void SkipGroup()
        {
            int level = _parser.Level;
            int levelState = _stateStack.Count;

            bool done = false;
            while (!done)
            {
                RtfToken tok = _parser.GetToken();
                if (tok.Type == RtfTokenType.Eof || tok == null)
                {
                    done = true;
                }

                if (tok.Type == RtfTokenType.GroupEnd && _parser.Level < level)
                {
                    done = true;
                }

                // support for Edit->Paste Special->Bitmap(Device Independent Bitmap)
                if (_isPicture && tok.Type == RtfTokenType.Text)
                {
                    if (tok.Value.StartsWith("http://") || tok.Value.StartsWith("https://"))
                    {
                        _uriPicture = new Uri(tok.Value, UriKind.Absolute);
                    }
                }
            }

            // Always maintain the same state stack level as before.
            while (_stateStack.Count < levelState)
            {
                PopState();
            }
        }

        #region RTF - write text
        /// <summary>
        /// Writes the header with code page 1252 and font 0 as default, then the font and color
        /// tables built from the document, then the content inside the outer group. A font whose
        /// charset was recorded is written with \fcharset.
        /// </summary>
        private string GetRtf(BeldaTor doc)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _doc = doc;

            BuildFontAndColorTables();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"{\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033");

            sb.AppendLine(@"{\fonttbl");
            foreach (int key in _fontTable.Keys)
            {
                if (_fontCharset[key] != null)
                {
                    sb.AppendFormat("{{\\f{0}\\fcharset{1} {2};}}\r\n", key, _fontCharset[key], _fontTable[key]);
                }
                else
                {
                    sb.AppendFormat("{{\\f{0} {1};}}\r\n", key, _fontTable[key]);
                }
            }
            sb.AppendLine(@"}");

            sb.AppendLine(@"{\colortbl");
            for (int i = 0; i < _colorTable.Count; i++)
            {
                Color clr = _colorTable[i];
                sb.AppendFormat("\\red{0}\\green{1}\\blue{2};\r\n", clr.R, clr.G, clr.B);
            }
            sb.AppendLine(@"}");

            // _currentStyle starts as a fresh paragraph, so the first element writes every
            // property that differs from its values.
            _currentStyle = new C1Paragraph();
            RenderContent(doc, sb);
            sb.AppendLine(@"}");

            return sb.ToString();
        }

        private void BuildFontAndColorTables()
        {
            _colorTable.Clear();
            _fontTable.Clear();
            _fontCharset.Clear();
            FillTables(_doc);
        }

        /// <summary>
        /// Walks the element tree depth first. Each new family name gets the next font index, with
        /// the element's charset stored under the same index so the two tables stay aligned; each
        /// new solid background, foreground or border color is appended to the color table. These
        /// positions are the \fN and \cfN numbers written later.
        /// </summary>
        private void FillTables(C1TextElement e)
        {
            FontFamily ff = e.FontFamily;
            if (ff != null && !_fontTable.ContainsValue(ff.Source))
            {
                _fontTable.Add(_fontTable.Count, ff.Source);
                _fontCharset.Add(_fontCharset.Count, e.Charset);
            }

            SolidColorBrush br = e.Background as SolidColorBrush;
            if (br != null && !_colorTable.Contains(br.Color))
            {
                _colorTable.Add(br.Color);
            }

            br = e.Foreground as SolidColorBrush;
            if (br != null && !_colorTable.Contains(br.Color))
            {
                _colorTable.Add(br.Color);
            }

            br = e.BorderBrush as SolidColorBrush;
            if (br != null && !_colorTable.Contains(br.Color))
            {
                _colorTable.Add(br.Color);
            }

            foreach (C1TextElement item in e)
            {
                FillTables(item);
            }
        }


        /// <summary>
        //Render elements without trailing \par if the container is the last item, 
        //container will add it
        /// </summary>  
        private void RenderContent(C1TextElement e, StringBuilder sb, bool ignoreNewParagraph = false)
        {
            // Checks run in this order and the first match renders the element: document, list
            // item, table, block, hyperlink, span, run, inline container.
            if (e is BeldaTor)
            {
                // Render top level document...
                foreach (C1TextElement item in e as BeldaTor)
                {
                    RenderContent(item, sb);
                }
                return;
            }

            C1ListItem li = e as C1ListItem;
            if (li != null)
            {
                RenderListItem(li, sb);
                return;
            }

            C1Table table = e as C1Table;
            if (table != null)
            {
                _currentStyle.Style.Clear();
                RenderTable(table, sb); // the last "\par}" is unneccessary
                return;
            }

            C1Block block = e as C1Block;
            if (block != null)
            {
                // ignoreNewParagraph is set for blocks inside cells and list items, whose callers
                // write the paragraph marks; any other block opens its own {\pard group and writes
                // its formatting against a cleared style.
                if (!ignoreNewParagraph)
                {
                    _currentStyle.Style.Clear();
                    sb.AppendLine(@"{\pard");
                    RenderFormat(e, sb);
                }

                SetTextAlignment(block, sb);

                // for empty paragaph - C1TableCell with one empty paragraph
                if (block.Parent is C1TableCell)
                {
                    sb.AppendLine();
                }

                foreach (C1TextElement item in e)
                {
                    RenderContent(item, sb);
                }

                // A list is closed with a brace only outside a cell; other blocks end with \par}
                // unless the caller writes the paragraph mark.
                if (block is C1List)
                {
                    if (!(block.Parent is C1TableCell))
                    {
                        sb.AppendLine("}");
                    }
                }
                else if (!ignoreNewParagraph)
                {
                    sb.AppendLine(@"\par}");
                }
                return;
            }


            C1Hyperlink hyperlink = e as C1Hyperlink;
            if (hyperlink != null)
            {
                RenderHyperlink(hyperlink, sb);
                return;
            }

            if (e is C1Span)
            {
                RenderFormat(e, sb);
                foreach (C1TextElement item in e)
                {
                    RenderContent(item, sb);
                }
                return;
            }

            C1Run run = e as C1Run;
            if (run != null)
            {
                bool hasHighlight = BackgroundDiffers(e);
                RenderFormat(e, sb);
                RenderText(run.Text, sb);

                // A run whose solid background differs from the paragraph's opened a group for
                // \highlight in SetBackground, which is closed here.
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
                return;
            }
        }

        #region Render hyperlink
        /// <summary>
        /// Writes a HYPERLINK field: format changes first, then the instruction with the URI and an
        /// optional \\t target, then the rendered children as the result. A link to page.htm with
        /// the text Home gives {\field{\*\fldinst{HYPERLINK "page.htm"}}{\fldrslt{Home}}} apart
        /// from formatting words.
        /// </summary>
        private void RenderHyperlink(C1Hyperlink link, StringBuilder sb)
        {
            RenderFormat(link, sb);     // font & color

            sb.Append(@"{\field");
            sb.AppendFormat("{{\\*\\fldinst{{HYPERLINK \"{0}\"", link.NavigateUri);
            if (!string.IsNullOrEmpty(link.TargetName))
            {
                sb.AppendFormat(" \\\\t ");
                sb.AppendFormat("\"{0}\"", link.TargetName);
            }
            sb.AppendFormat(@"}}}}");
            sb.Append(@"{\fldrslt{");
            foreach (C1TextElement item in link)
            {
                RenderContent(item, sb);
            }
            sb.Append(@"}}}");
        }
        #endregion

        #region Render UI Container
        /// <summary>
        /// Writes an image as a \pict group when its bitmap has stored bytes or a web source;
        /// anything else becomes a placeholder from RenderEmptyContainer. A web source is also
        /// written as \*\imageuri.
        /// </summary>
        private void RenderUIContainer(C1InlineUIContainer container, StringBuilder sb)
        {
            BitmapImage bmp = container.Content as BitmapImage;
            if (bmp == null)
            {
                Image img = container.Content as Image;
                if (img != null)
                {
                    bmp = img.Source as BitmapImage;
                }
            }
            if (bmp != null)
            {
                Uri url = bmp.UriSource;
                bool isUrl = (url != null && url.IsAbsoluteUri && (url.Scheme == "http" || url.Scheme == "https"));
                // link image
                byte[] data = ImageAttach.GetStream(bmp);
                //stream null issue
                if (data == null)
                {
                    // With no stored bytes, a download is started for a web source and the stream
                    // is read again right after the call.
                    this.GetImageStream(bmp);
                    data = ImageAttach.GetStream(bmp);
                }

                if (data != null || isUrl)
                {
                    sb.Append(@"{\pict");

                    if (isUrl)
                    {
                        // link
                        sb.Append(@"{\*\imageuri ");
                        sb.Append(url.OriginalString);
                        sb.Append(@"}");
                    }

                    // Only PNG and JPEG formats get a blip keyword; other formats are written
                    // without one.
                    switch (ImageAttach.GetFormat(bmp))
                    {
                        case "image/png":
                            sb.Append(@"\pngblip");
                            break;
                        case "image/jpeg":
                            sb.Append(@"\jpegblip");
                            break;
                    }

                    // \picw and \pich are the bitmap's pixel size; the goals are in twips from an
                    // explicit container size or, when Auto, from the pixel size: a 100-pixel wide
                    // image at Auto size gives \picw100\picwgoal1500.
                    sb.Append(@"\picw");
                    sb.Append(bmp.PixelWidth);
                    sb.Append(@"\picwgoal");
                    if (container.Width.IsAuto)
                    {
                        sb.Append((int)(bmp.PixelWidth * PIXEL_TO_TWIP));
                    }
                    else
                    {
                        sb.Append((int)(container.Width.Value * 15));
                    }

                    sb.Append(@"\pich");
                    sb.Append(bmp.PixelHeight);
                    sb.Append(@"\pichgoal");
                    if (container.Height.IsAuto)
                    {
                        sb.Append((int)(bmp.PixelHeight * PIXEL_TO_TWIP));
                    }
                    else
                    {
                        sb.Append((int)(container.Height.Value * 15));
                    }

                    sb.Append(" ");

                    if (data != null && data.Length > 0)
                    {
                        // Each byte becomes two lowercase hex digits, the form HandlePicture reads
                        // back.
                        foreach (byte key in data)
                        {
                            sb.Append(string.Format("{0:x2}", key));
                        }
                    }

                    sb.Append("}");
                    return;
                }
                else
                {
                    RenderEmptyContainer(container, sb);
                    return;
                }
            }

            RenderEmptyContainer(container, sb);
        }

        /// <summary>
        /// Writes an empty metafile picture that keeps only the container's absolute sizes, in
        /// twips.
        /// </summary>
        void RenderEmptyContainer(C1InlineUIContainer container, StringBuilder sb)
        {
            // dummy image - for outsite image...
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
        #endregion

        #region Render list item
        /// <summary>
        /// Writes one list item: formatting with isEffective set, so size and margins are always
        /// written, then a marker, then its children without their own paragraph groups. Bullet
        /// styles give \bullet and a tab; every numbered style gives the 1-based position and a
        /// period, so the third item gives 3.\tab. Other marker styles write no marker.
        /// </summary>
        private void RenderListItem(C1ListItem item, StringBuilder sb)
        {
            C1List list = item.Parent as C1List;
            if (list != null)
            {
                RenderFormat(item, sb, true);
                int num;
                switch (list.MarkerStyle)
                {
                    case TextMarkerStyle.Disc:
                    case TextMarkerStyle.Circle:
                    case TextMarkerStyle.Square:
                    case TextMarkerStyle.Box:
                        sb.Append(@"\bullet\tab ");
                        break;

                    case TextMarkerStyle.Decimal:
                    case TextMarkerStyle.LowerLatin:
                    case TextMarkerStyle.UpperLatin:
                    case TextMarkerStyle.LowerRoman:
                    case TextMarkerStyle.UpperRoman:
                        num = list.ListItems.IndexOf(item);
                        sb.AppendFormat("{0}.\\tab ", num + 1);
                        break;
                }

                foreach (C1TextElement listItem in item)
                {
                    RenderContent(listItem, sb, true);
                }

                // \par follows each item except the last one of a list that sits in a table cell,
                // where RenderCell writes the \cell mark.
                if(list.ListItems.Last() != item || !(list.Parent is C1TableCell))
                {
                    sb.AppendLine(@"\par");
                }
            }
        }
        #endregion

        #region Render table
        /// <summary>
        /// Writes each row as a {\trowd ... \row} group: first the cell definitions with right
        /// edges, merges, borders and vertical alignment, then the cell contents. Column widths
        /// come from the table's view when the document is shown in a RichTextBox, otherwise 100
        /// pixels per column.
        /// </summary>
        private void RenderTable(C1Table table, StringBuilder sb)
        {
            C1TableHelper tableHelper = new C1TableHelper(table, false);
            List<C1TableView.Column> viewColumns = null;
            if (_doc.RichTextBox != null && _doc.RichTextBox.ViewManager != null)
            {
                C1TableView tableView = null;
                C1TextElementView view = _doc.RichTextBox.ViewManager.GetView(table);
                if (view != null && view.Content != null)
                {
                    tableView = view.Content as C1TableView;
                }
                // when user enters a table, the table id of tables is changed. To find changed table.
                if (tableView == null)
                {
                    // When the table itself has no view, a table in the document with the same
                    // Style, Id and Name is used to find one.
                    C1Table firstTable = _doc.RichTextBox.Document.ContentRange.Tables.Where(e =>
                    e != null && e.Style == table.Style && e.Id == table.Id && e.Name == table.Name).FirstOrDefault();
                    if (firstTable != null)
                    {
                        view = _doc.RichTextBox.ViewManager.GetView(firstTable);
                        if (view != null && view.Content != null)
                        {
                            tableView = view.Content as C1TableView;
                        }
                    }
                }
                if (tableView != null)
                {
                    viewColumns = tableView.Columns.ToList();
                }
            }

            // Invariant - a table always contains rows
            C1TableRowGroup rowGroup = table.Children[0] as C1TableRowGroup;
            // width accumulates the right edge in pixels across the row, since \cellx takes an
            // edge rather than a width.
            int width = 0;

            // The current style is cleared for each row so that each row's content writes its
            // formatting afresh.
            for (int row = 0; row < rowGroup.Rows.Count; row++)
            {
                _currentStyle.Style.Clear();
                width = 0;
                C1TableRow curRow = rowGroup.Rows[row];

                // row setting...
                sb.Append(@"{\trowd\irow"); // \trowd = row beginning
                sb.Append(row); // index of row
                sb.Append(@"\irowband");
                sb.Append(row); // index of reference of table style
                sb.Append(@"\trgaph");
                SetTableAlignment(table, sb);
                if (curRow.Height.IsAbsolute)
                {
                    sb.Append(@"\trrh" + (int)(curRow.Height.Value * PIXEL_TO_TWIP));// \trrh = row height
                }
                sb.AppendLine();

                for (int col = 0; col < tableHelper.ColumnCount; col++)
                {
                    C1TableCell cell = tableHelper[row, col];
                    // avoid index out of range exceptions for the case where one of the rows doesn't have any cells
                    if (cell != null)
                    {
                        // A merged cell appears at every grid position it covers; the first
                        // position met, its top-left, is stored on the cell as its begin row and
                        // column and stays set after this method. Positions in other columns are
                        // skipped.
                        if (cell.IsMerged)
                        {
                            if (cell.BeginIndexOfRowSpan == null)
                            {
                                cell.BeginIndexOfRowSpan = row;
                                cell.BeginIndexOfColSpan = col;
                            }
                            
                            if (cell.BeginIndexOfColSpan != col)
                            {
                                continue;
                            }
                        }

                        // cell setting...(width : right edge of the cell in pixels)
                        for (int i = 0; i < cell.ColumnSpan; i++)
                        {
                            // A cell spanning columns adds all their widths: columns of 120 and 80
                            // pixels under one cell give an edge of 200 pixels, written as
                            // \cellx3000.
                            if (viewColumns != null)
                            {
                                width += viewColumns[col + i].CalcWidth;
                            }
                            else
                            {
                                width += 100;
                            }
                        }

                        // vertical merging
                        if (cell.IsMerged && cell.RowSpan > 1)
                        {
                            // The merge's first row writes \clvmgf and every later row \clvmrg for
                            // the same cell.
                            if (cell.BeginIndexOfRowSpan == row)
                            {
                                sb.Append(@"\clvmgf");
                            }
                            else
                            {
                                sb.Append(@"\clvmrg");
                            }
                        }

                        Thickness temp = cell.BorderThickness;

                        for (int i = 0; i < 4; i++)
                        {
                            double border = 0;
                            string type = null;
                            switch (i)
                            {
                                case 0:
                                    border = temp.Top;
                                    type = "t";
                                    break;
                                case 1:
                                    border = temp.Right;
                                    type = "r";
                                    break;
                                case 2:
                                    border = temp.Bottom;
                                    type = "b";
                                    break;
                                case 3:
                                    border = temp.Left;
                                    type = "l";
                                    break;
                            }

                            // Each side wider than zero gets a single-line border with its width
                            // in twips and a color index, 0 when the brush is not solid: a 1-pixel
                            // top border gives \clbrdrt\brdrw15\brdrs\brdrcf followed by the
                            // index.
                            if (border > 0)
                            {
                                sb.Append(@"\clbrdr");
                                sb.Append(type);
                                sb.Append(@"\brdrw");
                                sb.Append((int)(border * 15));
                                sb.Append(@"\brdrs");

                                // border color
                                sb.Append(@"\brdrcf");
                                SolidColorBrush brush = cell.BorderBrush as SolidColorBrush;
                                if (brush == null)
                                {
                                    sb.Append("0");
                                }
                                else
                                {
                                    sb.Append(GetColorKey(brush.Color));
                                }
                            }
                        }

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

                        sb.Append(@"\cellx" + (int)(width * PIXEL_TO_TWIP));
                        sb.AppendLine();
                    }
                }

                // render content...
                for (int col = 0; col < tableHelper.ColumnCount; col++)
                {
                    C1TableCell cell = tableHelper[row, col];
                    if (cell != null)
                    {
                        // A merged cell at its begin column in a later row writes an empty \cell
                        // for the covered position; covered positions in other columns write
                        // nothing.
                        if (cell.IsMerged && !(cell.BeginIndexOfRowSpan == row && cell.BeginIndexOfColSpan == col))
                        {
                            // only the case where the cell value is null after the document has been loaded can go through here
                            if (cell.IsMerged && cell.BeginIndexOfColSpan == col)
                            {
                                sb.Append("\\cell");
                            }
                            continue;
                        }
                        RenderCell(cell, sb);
                    }
                }

                // row ending
                sb.AppendLine(@"\row}");
                sb.AppendLine();
            }
        }

        /// <summary>
        /// Writes the cell's blocks without their own groups: \pard\intbl before the first, \par
        /// before each later one, and \cell at the end. A cell with paragraphs A and B gives
        /// \pard\intbl A\par B\cell, with line breaks and alignment words between.
        /// </summary>
        private void RenderCell(C1TableCell e, StringBuilder sb)
        {
            for (int i = 0; i < e.Children.Count; ++i)
            {
                if (i == 0)
                {
                    sb.Append(@"\pard\intbl");// not write \par {\pard or {\pard\intbl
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
        #endregion

        #region Write RTF properties - "set" series methods...
        /// <summary>
        /// Writes the control words for each property of e that differs from _currentStyle,
        /// updating it as it goes; isEffective forces font size and margins. A line break is added
        /// only when something was written.
        /// </summary>
        private void RenderFormat(C1TextElement e, StringBuilder sb, bool isEffective = false)
        {
            int start = sb.Length;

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

            if (sb.Length != start) sb.AppendLine();
        }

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
        /// Pixels become half points, rounded: 16 pixels give 16 / 96 × 72 × 2 + 0.5 = 24.5,
        /// written as \fs24.
        /// </summary>
        private void SetFontSize(C1TextElement e, StringBuilder sb, bool isEffective = false)
        {
            double fontSize = e.FontSize;
            if (fontSize != _currentStyle.FontSize || isEffective)
            {
                _currentStyle.FontSize = fontSize;
                sb.AppendFormat(@"\fs{0}", unchecked((int)(fontSize / 96 * 72 * 2 + 0.5)));
            }
        }
        private void SetFontWeight(C1TextElement e, StringBuilder sb)
        {
            FontWeight fw = e.FontWeight;
            if (!fw.Equals(_currentStyle.FontWeight))
            {
                _currentStyle.FontWeight = fw;
                // Only Bold, ExtraBold and ExtraBlack count as bold; any other weight, SemiBold
                // included, writes \b0.
                bool bold = fw.Equals(FontWeights.Bold) || fw.Equals(FontWeights.ExtraBold) || fw.Equals(FontWeights.ExtraBlack);
                sb.Append(bold ? @"\b" : @"\b0");
            }
        }
        private void SetFontStyle(C1TextElement e, StringBuilder sb)
        {
            FontStyle fs = e.FontStyle;
            if (fs != _currentStyle.FontStyle)
            {
                _currentStyle.FontStyle = fs;
                sb.Append((e.FontStyle == FontStyle.Italic) ? @"\i" : @"\i0");
            }
        }

        private void SetTextDecorations(C1TextElement e, StringBuilder sb)
        {
            C1TextDecorationCollection decorations = e.TextDecorations;
            C1TextDecorationCollection currentDecorations = _currentStyle.TextDecorations;
            C1TextDecoration underline = C1TextDecorations.Underline[0];
            C1TextDecoration strikethrough = C1TextDecorations.Strikethrough[0];

            // Collections are compared by reference; then each decoration present now but not
            // before is switched on and each present before but not now is switched off. Any
            // decoration other than underline is written as strike.
            if (decorations != currentDecorations)
            {
                if ((decorations == null || decorations.Count == 0))
                {
                    if (currentDecorations != null)
                    {
                        // applied decorations
                        if (currentDecorations.Contains(underline))
                        {
                            sb.Append(@"\ul0");
                        }
                        if (currentDecorations.Contains(strikethrough))
                        {
                            sb.Append(@"\strike0");
                        }
                    }
                }
                else
                {
                    foreach (C1TextDecoration td in decorations)
                    {
                        if ((currentDecorations == null || !currentDecorations.Contains(td)))
                        {
                            sb.Append((td == underline) ? @"\ul" : @"\strike");
                        }
                    }

                    if (currentDecorations != null && currentDecorations.Count > 0)
                    {
                        foreach (C1TextDecoration td in currentDecorations)
                        {
                            if (!decorations.Contains(td))
                            {
                                sb.Append((td == underline) ? @"\ul0" : @"\strike0");
                            }
                        }
                    }
                }

                _currentStyle.TextDecorations = decorations;
            }
        }

        private void SetForeground(C1TextElement e, StringBuilder sb)
        {
            SolidColorBrush brush = e.Foreground as SolidColorBrush;
            if (brush != null)
            {
                Color clr = brush.Color;
                SolidColorBrush curBrush = _currentStyle.Foreground as SolidColorBrush;
                // With no solid current foreground the comparison is against Transparent, so the
                // first solid color is written.
                Color curClr = (curBrush != null) ? curBrush.Color : Colors.Transparent;

                if (clr != curClr)
                {
                    _currentStyle.Foreground = e.Foreground;
                    sb.AppendFormat(@"\cf{0}", GetColorKey(clr));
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
        /// Paragraph backgrounds update the current style; black with alpha below 255 is written as
        /// \shading at alpha × 10000 / 255, so alpha 127 gives 4980, the inverse of how \shading is
        /// read. Run backgrounds open a group with \highlight that RenderContent closes after the
        /// run's text.
        /// </summary>
        private void SetBackground(C1TextElement e, StringBuilder sb)
        {
            if (BackgroundDiffers(e))
            {
                Color clr = ((SolidColorBrush)e.Background).Color;
                // effective for paragraphs - set entire text background..
                if (e is C1Paragraph)
                {
                    _currentStyle.Background = e.Background;
                    if (clr.R == 0 && clr.G == 0 && clr.B == 0)
                    {
                        if (clr.A != 255)
                        {
                            sb.AppendFormat(@"\shading{0}", clr.A * 10000 / 255);
                            return;
                        }
                    }
                    sb.AppendFormat(@"\cbpat{0}", GetColorKey(clr));
                }
                    // highlight with text
                else if (e is C1Run)
                {
                    sb.Append("{");
                    sb.AppendFormat(@"\highlight{0}", GetColorKey(clr));
                }
            }
        }

        /// <summary>
        /// \box is written only for a black brush with the 1-pixel border on every side, the border
        /// the reader creates for \box.
        /// </summary>
        private void SetBorder(C1TextElement paragraph, StringBuilder sb)
        {
            SolidColorBrush brush = paragraph.BorderBrush as SolidColorBrush;
            Thickness border = paragraph.BorderThickness;

            if (brush != null)
            {
                // effective for only all direction defaultThickness black border.
                if (brush.Color == Colors.Black && _defaultBoxBorder.Equals(border))
                {
                    sb.Append("\\box");
                }
            }
        }

        /// <summary>
        /// Only runs carry vertical alignment; for any other element the argument is null and
        /// nothing is written.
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
        /// The trailing space ends the control word before any text that follows.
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
                }
            }
        }

        /// <summary>
        /// Justify has no table counterpart here and is written as left alignment.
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
            }
        }

        // write margin plus padding of the block
        private void SetMargin(C1Block block, StringBuilder sb, bool isEffective = false)
        {
            // Each side is compared with the last written margin in pixels and written in twips: a
            // 48-pixel left margin gives \li720.
            Thickness margin = GetBlockMargin(block);

            Thickness curMargin = _currentStyle.Margin;

            if (margin.Left != curMargin.Left || isEffective)
            {
                sb.AppendFormat(@"\li{0}", (int)(margin.Left * 15));
            }
            if (margin.Top != curMargin.Top || isEffective)
            {
                sb.AppendFormat(@"\sb{0}", (int)(margin.Top * 15));
            }
            if (margin.Right != curMargin.Right || isEffective)
            {
                sb.AppendFormat(@"\ri{0}", (int)(margin.Right * 15));
            }
            if (margin.Bottom != curMargin.Bottom || isEffective)
            {
                sb.AppendFormat(@"\sa{0}", (int)(margin.Bottom * 15));
            }

            _currentStyle.Margin = margin;
        }

        /// <summary>
        /// Line height is written as a multiple of single spacing: 1.5 gives \sl360\slmult1, which
        /// the reader turns back into 1.5.
        /// </summary>
        private void SetLineSpacing(C1Block block, StringBuilder sb)
        {
            double lineSpacing = block.LineHeight;
            if (lineSpacing != _currentStyle.LineHeight)
            {
                _currentStyle.LineHeight = lineSpacing;
                sb.AppendFormat(@"\sl{0}\slmult1", (int)(lineSpacing * 240));
            }
        }
        #endregion

        /// <summary>
        /// Adds padding to margin; the left side also adds the parent block's full left value
        /// recursively, so nested blocks carry their ancestors' indent: margin 10 and padding 5
        /// inside a parent with left 20 give 35 pixels.
        /// </summary>
        private static Thickness GetBlockMargin(C1Block block)
        {
            Thickness margin = block.Margin;
            Thickness padding = block.Padding;

            Thickness borderMargin = new Thickness(margin.Left + padding.Left, margin.Top + padding.Top,
                                                   margin.Right + padding.Right, margin.Bottom + padding.Bottom);

            C1Block parent = block.Parent as C1Block;
            if (parent != null)
            {
                borderMargin.Left += GetBlockMargin(parent).Left;
            }

            return borderMargin;
        }

        /// <summary>
        /// Looks the index up by family name; a name not in the table gives 0.
        /// </summary>
        private int GetFontKey(FontFamily ff)
        {
            string src = ff.Source;
            foreach (int key in _fontTable.Keys)
            {
                if (_fontTable[key] == src)
                {
                    return key;
                }
            }
            return 0;
        }

        /// <summary>
        /// A color not in the table gives index 0.
        /// </summary>
        private int GetColorKey(Color clr)
        {
            int idx = _colorTable.IndexOf(clr);
            return idx < 0 ? 0 : idx;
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
        #endregion
        #endregion
    }
}
