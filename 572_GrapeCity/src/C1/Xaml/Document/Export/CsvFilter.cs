/*
 * Converts a rendered document's pages into comma-separated text by placing its pieces on a grid
 * built from their twip positions. CoreExport resets the shared state and walks each selected
 * page's fragments through ObjectExport, which dispatches on the render-object type and records
 * each placed piece as an ObjectField in absolute twips. While recording, AddObjectField grows the
 * sorted boundary lists _arow and _acol, merging positions that fall within a tolerance of an
 * existing one. Save then replays _objects in order, snaps each valued field to the next row and
 * column boundary, and writes line breaks, list separators and quoted text. CoreExport must run
 * before Save because Save reads only the lists CoreExport fills; the remaining helpers translate
 * format strings and detect numbers and dates in text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using C1.Xaml.Excel;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Export
{
    /// <summary>
    /// Represents a filter that exports a document to comma separated values.
    /// </summary>
    public class CsvFilter : StructureFilter
    {
        #region static 
        /// <summary>
        /// Characters whose unquoted presence marks a format string as a time format; callers test
        /// them against the lowercased format with IndexOfAnyUnquoted.
        /// </summary>
        private static char[] _timeChars = new char[]{'s','a',':'};
        /// <summary>
        /// Characters whose unquoted presence marks a format string as a date format, tested the
        /// same way as _timeChars.
        /// </summary>
        private static char[] _dateChars = new char[]{'d', 'y', '/'};

        /// <summary>
        /// Matches a bracketed token that starts with "[$" and captures its text up to the first
        /// '-' or ']'. FormatXLToDotNetInternal replaces the whole token with the capture in single
        /// quotes, so "[$EUR-1]0.00" becomes "'EUR'0.00".
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxCurrency = new System.Text.RegularExpressions.Regex(@"\[\$([^\-\]]+)[^\]]*\]", System.Text.RegularExpressions.RegexOptions.Singleline);
        /// <summary>
        /// Matches one letter followed by digits, such as "N2" or "P3", so the precision can be
        /// split from the format letter.
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxCharDigits = new System.Text.RegularExpressions.Regex(@"^[A-Za-z][0-9]+$", System.Text.RegularExpressions.RegexOptions.Singleline);
        /// <summary>
        /// Matches any bracketed section; it runs after _rxCurrency so currency tokens are
        /// rewritten before the remaining brackets are dropped.
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxBrackets = new System.Text.RegularExpressions.Regex(@"\[[^\]]*\]", System.Text.RegularExpressions.RegexOptions.Singleline);
        /// <summary>
        /// Matches a trailing fraction section such as " ??/??", which FormatXLToDotNetInternal
        /// replaces with ".####".
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxFraction = new System.Text.RegularExpressions.Regex(@" \?+/[0-9\?]+$", System.Text.RegularExpressions.RegexOptions.Singleline);
        #endregion

        /// <summary>
        /// Scales point values into twips: tolerances in points, text widths from MeasureText and
        /// page sizes all pass through it.
        /// </summary>
        const int TwipsPerPoint = 20;
        const int PointsPerInch = 72;
        const double Edge = 25.2;
        internal const float XCoeff = 1.0f;
        internal const float YCoeff = 1.0f;

        string _sheetName;
        /// <summary>
        /// Grid-snapping tolerance in an abstract scale; CsvTolerance turns the default 10 into 10
        /// / 2 + 0.8 = 5.8 points, which is 116 twips.
        /// </summary>
        private int _tolerance = 10;
        /// <summary>
        /// Starts true; TextExport clears it as soon as one RenderValue carries an explicit Format,
        /// after which Fill only re-parses fields that have a Format.
        /// </summary>
        private bool _detectFormats = true;
        private float _fontScaling = 1f;


        /// <summary>
        /// Page being exported; ObjectExport stores its index in _already and TextReplaces reads
        /// its page number and count.
        /// </summary>
        C1Page _page;
        /// <summary>
        /// Every recorded field in export order; Save writes them in this order, and its row and
        /// column cursor only moves forward, so the order decides the layout.
        /// </summary>
        List<ObjectField> _objects;
        /// <summary>
        /// Maps each render object to the page index where it was first exported, so an object
        /// reached again through another fragment or page is skipped.
        /// </summary>
        Dictionary<RenderObject, int> _already;
        /// <summary>
        /// Offset in twips of the container being exported; the Add methods add it to local bounds,
        /// and AreaExport and SectionExport change it for their children and restore it in a
        /// finally block.
        /// </summary>
        int _left;
        int _top;
        /// <summary>
        /// Cell of the last field that had a row and column assigned, updated by AddObjectField.
        /// </summary>
        int _row;
        int _col;
        int _pageWidth;
        int _pageHeight;
        /// <summary>
        /// Bookmark name to field map used by BuildLink to turn "#name" links into cell references.
        /// </summary>
        Dictionary<string, ObjectField> _bookmarks;
        /// <summary>
        /// Sorted vertical boundaries in twips; each entry starts a CSV row, and AddPosition keeps
        /// entries at least a tolerance apart.
        /// </summary>
        List<int> _arow;
        /// <summary>
        /// Sorted horizontal boundaries in twips; each entry starts a CSV column, kept apart the
        /// same way as _arow.
        /// </summary>
        List<int> _acol;
        /// <summary>
        /// Counts fields that had a valid row and column when AddObjectField recorded them.
        /// </summary>
        int _cellCount;


        /// <summary>
        /// One exported piece: absolute bounds in twips, an optional value and style, and an
        /// optional grid cell with row and column spans.
        /// </summary>
        class ObjectField
        {
            Style _style;
            object _value;
            string _link;
            int _left;
            int _top;
            int _width;
            int _height;
            int _row;
            int _col;
            int _rows;
            int _cols;

            /// <summary>
            /// Row and Column start at -1, meaning no cell is assigned; Width and Height pass
            /// through setters that clamp negatives to 0, and the Value setter may throw.
            /// </summary>
            internal ObjectField(Style style, object value, int left, int top, int width, int heigth)
            {
                this.Style = style;
                this.CanMerged = true;
                _row = _col = -1;
                Left = left;
                Top = top;
                Width = width;
                Height = heigth;
                Value = value;
            }

            public Style Style { get { return _style; } set { _style = value; } }
            public object Value
            {
                get { return _value; }
                // Nulls, strings and bools are stored as given; any other value except a C1Bitmap
                // or Exception is converted to double, so an int 5 is stored as 5.0.
                set
                {
                    if (value == null || value is string || value is bool)
                        _value = value;
                    else if (!(value is C1.Xaml.Bitmap.C1Bitmap) && !(value is Exception))
                    {
                        try
                        {
                            var d = Convert.ToDouble(value);
                            _value = d;
                        }
                        catch
                        {
                            throw new ArgumentException("Not Comma Separate Values.");
                        }
                    }
                }
            }
            /// <summary>
            /// Never returns null, so callers can test Length directly; an unset link reads as an
            /// empty string.
            /// </summary>
            public string Hyperlink { get { return _link == null ? string.Empty : _link; } set { _link = value; } }
            public int Left { get { return _left; } set { _left = value; } }
            public int Top { get { return _top; } set { _top = value; } }
            /// <summary>
            /// Clamping keeps Width and Height non-negative, so Right and Bottom are never left of
            /// Left or above Top.
            /// </summary>
            public int Width { get { return _width; } set { _width = Math.Max(0, value); } }
            public int Height { get { return _height; } set { _height = Math.Max(0, value); } }
            public int Right { get{ return Math.Max(_left, _left + _width); } }
            public int Bottom { get { return Math.Max(_top, _top + _height); } }
            public int DeltaX { get; set; }
            public int DeltaY { get; set; }
            public string Format { get; set; }
            /// <summary>
            /// A string value that begins with the RTF header is treated as rich text;
            /// GetFormattedText converts such values to plain text before writing.
            /// </summary>
            public bool IsRtf { get { return Value is string && ((string)Value).StartsWith("{\\rtf"); } }
            public bool IsTablePart { get; set; }
            public bool IsTableContent { get; set; }
            public int Row { get { return _row; } set { _row = value;  } }
            public int Column { get { return _col; } set { _col = value; } }
            public bool CanMerged { get; set; }
            /// <summary>
            /// A field can be split only while it holds no value, such as an area or line;
            /// Calculate uses this to pick merge candidates.
            /// </summary>
            public bool CanSplit { get { return _value == null; } }
            public bool CanPlaced { get { return _value is C1.Xaml.Bitmap.C1Bitmap; } }
            /// <summary>
            /// Rows and Columns read as at least 1 even when unset, so a field at Row 2 with Rows 3
            /// has LastRow 4 and an unspanned field has LastRow equal to Row.
            /// </summary>
            public int Rows { get { return Math.Max(1, _rows); } set { _rows = value; } }
            public int Columns { get { return Math.Max(1, _cols); } set { _cols = value; } }
            public int LastRow { get { return Row + Rows - 1; } }
            public int LastCol { get { return Column + Columns - 1; } }
        }

        /// <summary>
        /// CSV output is one continuous grid, so the document is not split into pages.
        /// </summary>
        internal override bool IsPaginated()
        {
            return false;
        }

        #region Export

        #region Async

        /// <summary>
        /// Runs CoreExport and Save either directly or through the main view's dispatcher, blocking
        /// the calling thread until the stream has been written in both cases.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            // GetForCurrentThread returns null on a thread without a window, which selects the
            // dispatching branch.
            var w = Windows.UI.Core.CoreWindow.GetForCurrentThread();
            if (w != null)
            {
                CoreExport();
                // Blocks until SaveAsync has written and flushed the main stream.
                SaveAsync(GetMainStream(false)).GetAwaiter().GetResult();
            }
            else
            {
                // The event is signalled when the dispatched lambda finishes, whether or not it
                // fails; an exception thrown there is rethrown on this thread.
                ManualResetEvent coreOperationCompletedEvent = new ManualResetEvent(false);
                Exception coreException = null;
                try
                {
                    var cw = Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow;
                    // RunAsync completes once the async lambda reaches its first await, so the
                    // event set in the lambda's finally block is what signals the end of the whole
                    // save.
                    cw.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, async () =>
                    {
                        try
                        {
                            CoreExport();
                            await SaveAsync(GetMainStream(false));
                        }
                        catch (Exception ex)
                        {
                            coreException = ex;
                        }
                        finally
                        {
                            coreOperationCompletedEvent.Set();
                        }
                    }).GetAwaiter();
                    // Waits for the lambda to finish, whether it succeeded or threw.
                    coreOperationCompletedEvent.WaitOne();
                    if (coreException != null)
                        ExceptionDispatchInfo.Capture(coreException).Throw();
                }
                finally
                {
                    // The event is created before the try block, so this check always sees a
                    // non-null event; Dispose runs even if waiting or rethrowing fails.
                    if (coreOperationCompletedEvent != null)
                    {
                        coreOperationCompletedEvent.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the whole CSV in memory with Save, copies it into the output stream and flushes
        /// asynchronously.
        /// </summary>
        async private Task SaveAsync(IOutputStream ios)
        {
            var s = ios.AsStreamForWrite();
            using (var ms = new MemoryStream())
            {
                // Save flushes its StreamWriter without disposing it, so the memory stream is
                // still open for WriteTo.
                Save(ms);
                ms.WriteTo(s);
            }
            await s.FlushAsync().ConfigureAwait(false);
        }
        #endregion

        /// <summary>
        /// Writes CSV document to a stream.
        /// </summary>
        public void Save(Stream stream)
        {
            // The list separator follows the current culture, for example "," in en-US and ";" in
            // many European cultures.
            string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            var sw = new StreamWriter(stream);

            // -1 marks that nothing has been written yet, so the first field starts on its row
            // without leading blank lines.
            int oldTop = -1;

            int row = 0;
            int col = 0;
            // With the default tolerance this is (int)(20 * 5.8) = 116 twips.
            int tolerance = (int)(TwipsPerPoint * CsvTolerance);
            foreach (ObjectField of in _objects)
            {
                // Fields without a value, such as areas and lines, only contributed boundaries and
                // produce no output.
                if (of.Value != null)
                {
                    int newRow = row;
                    // Takes the first row boundary, from the current row on, that lies below the
                    // field's top or within tolerance of it. With _arow = [0, 400, 800] and a top
                    // of 390, index 0 fails (390 > 116) and index 1 passes (400 > 390), giving row
                    // 1.
                    for (int y = row; y < _arow.Count; y++)
                    {
                        int curTop = _arow[y];
                        if (curTop > of.Top || Math.Abs(curTop - of.Top) <= tolerance)
                        {
                            newRow = y;
                            break;
                        }
                    }
                    // Moving to a new row restarts the column search at the left edge.
                    if (row != newRow)
                        col = 0;
                    int newCol = col;
                    // Finds the column the same way as the row, starting from the current column.
                    for (int x = col; x < _acol.Count; x++)
                    {
                        int curLeft = _acol[x];
                        if (curLeft > of.Left || Math.Abs(curLeft - of.Left) <= tolerance)
                        {
                            newCol = x;
                            break;
                        }
                    }

                    // Each row step writes one line break, so going from row 1 to row 3 leaves one
                    // empty line between them.
                    if (oldTop >= 0)
                    {
                        while (row < newRow)
                        {
                            sw.WriteLine();
                            row++;
                        }
                    }
                    else
                        row = newRow;

                    // One separator per column step; a field in column 2 after one in column 0
                    // leaves an empty cell between them.
                    while (col < newCol)
                    {
                        sw.Write(separator);
                        col++;
                    }

                    var text = GetFormattedText(of);

                    // Quoting follows the usual CSV rule: a field holding the separator or a
                    // double quote is wrapped in quotes, and each inner quote is doubled. For
                    // example, a"b becomes "a""b". A field holding a line break is quoted too.
                    if (text.Contains(separator) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r"))
                    {
                        sw.Write('\"');
                        sw.Write(text.Replace("\"", "\"\""));
                        sw.Write('\"');
                    }
                    else
                    {
                        sw.Write(text);
                    }

                    // The cursor advances to the written cell so later fields continue from here
                    // rather than from the start of the row.
                    row = newRow;
                    col = newCol;
                    oldTop = of.Top;
                }
            }

            // The writer is not disposed, so this flush is what pushes buffered text into the
            // stream.
            sw.Flush();
        }

        /// <summary>
        /// Turns a field's value into the text written to the CSV; null fields and unrecognized
        /// value types give an empty string.
        /// </summary>
        private string GetFormattedText(ObjectField of)
        {
            if (of == null || of.Value == null)
                return string.Empty;

            var value = of.Value;
            string valueText = string.Empty;

            string fmt = of.Format;

            if (value is Byte || value is SByte || value is Int16 || value is UInt16 || value is Int32 || value is UInt32 || value is Int64 || value is UInt64 || value is Single || value is Double || value is Decimal)
            {
                // A float is widened through decimal so a value such as 0.1f prints as 0.1 instead
                // of carrying the binary rounding error that a direct float-to-double conversion
                // shows.
                if (value is float)
                    value = Convert.ToDecimal(value);
                // fmt comes from the RenderValue's Format; a null format gives the general numeric
                // form.
                valueText = Convert.ToDouble(value).ToString(fmt);
            }
            else if (value is DateTime)
                valueText = ((DateTime)value).ToString(fmt);
            else if (value is bool)
                valueText = ((bool)value) == false ? "FALSE" : "TRUE";
            else if (value is Exception)
                valueText = ((Exception)value).Message;
            else if (of.IsRtf)
            {
                // Convert RTF value to Text.
                var doc = new C1.Xaml.Word.ElbeLioDocument();
                // The RTF text is read as UTF-8 bytes, loaded into a document and saved back as
                // plain text.
                using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(value.ToString())))
                {
                    doc.LoadFromRtf(ms);
                }
                using (var ms = new MemoryStream())
                {
                    doc.SaveToText(ms);
                    valueText = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            else if (value is string)
                valueText = value.ToString();

            return valueText;
        }

        #region Export Core


        /// <summary>
        /// Output as Csv
        /// </summary>
        internal void CoreExport()
        {
            // Every collection is recreated so a repeated export does not carry fields or
            // boundaries from a previous run.
            _bookmarks = new Dictionary<string, ObjectField>();
            _already = new Dictionary<RenderObject, int>();
            _objects = new List<ObjectField>();
            _arow = new List<int>();
            _acol = new List<int>();
            DocumentInfo info = (DocumentInfo == null) ? Document.DocumentInfo : DocumentInfo;
            OutputRange range = Range;

            for (int i = 0; i < Pages.Count; i++)
            {
                // An inverted range walks the pages from last to first.
                int index = range != null && range.Inverted ? Pages.Count - 1 - i : i;
                _page = Pages[index];
                // With no range every page is exported; otherwise only pages whose number the
                // range contains.
                if (range == null || range.Contains(_page.PageNo))
                {
                    // Pages after the first start 300 twips below the last row boundary recorded
                    // so far, which stacks each page's content under the previous one.
                    if (_page.PageIndex > 0)
                        _top = (_arow.Count > 0 ? _arow[_arow.Count - 1] : 0) + 300;
                    foreach (RenderFragment rf in _page.Fragments)
                        ObjectExport(rf);
                }
            }
        }
        #endregion


        #region Format
        /// <summary>
        /// Backslash-escapes backslashes, slashes and spaces so they stay literal in the target
        /// format; backslashes go first so the escapes added afterwards are not doubled. "M/d/yyyy"
        /// becomes "M\/d\/yyyy".
        /// </summary>
        static string AddEscapes(string fmt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(fmt);
            sb.Replace("\\", "\\\\");
            sb.Replace("/", "\\/");
            sb.Replace(" ", "\\ ");
            return sb.ToString();
        }

        /// <summary>
        /// Translates a .NET format string into spreadsheet number-format syntax using the
        /// culture's number and date settings; an empty format gives "d" for DateTime and an empty
        /// string otherwise.
        /// </summary>
        static string FormatDotNetToXLInternal(string fmt, Type dataType, System.Globalization.CultureInfo culture)
        {
            // handle simple cases
            if (fmt == null || fmt.Length == 0)
                return dataType == typeof(DateTime) ? "d" : string.Empty;

            // True when the data type is unknown or DateTime; only then are single letters
            // expanded as date patterns and converted to date-format tokens.
            bool defFormat = dataType == null || dataType == typeof(object) || dataType == typeof(DateTime);

            System.Globalization.NumberFormatInfo nfi = culture.NumberFormat;
            System.Globalization.DateTimeFormatInfo dfi = culture.DateTimeFormat;

            // Default precision comes from the culture, switching to currency digits for "c" and
            // "C".
            int decDigits = nfi.NumberDecimalDigits;
            if (fmt.StartsWith("c") || fmt.StartsWith("C"))
                decDigits = nfi.CurrencyDecimalDigits;

            string strDigits = string.Empty;
            // Two decimal digits give ".00".
            if (decDigits >= 0)
                strDigits = "." + new string('0', decDigits);

            // check for P3 (number digits)
            if (_rxCharDigits.Match(fmt).Success)
            {
                strDigits = string.Empty;
                if (int.TryParse(fmt.Substring(1), out decDigits))
                {
                    fmt = fmt.Substring(0, 1);
                    defFormat = false;
                    strDigits = "." + new string('0', decDigits);
                }
            }

            // build result format based on case
            switch (fmt)
            {
                case "c":
                case "C":
                    return GetCurrencyFormat(nfi, strDigits);
                case "n":
                case "N":
                    // "N2" gives "#,##0.00" and a zero precision gives "#,##0".
                    return string.Format("#,##0{0}", decDigits > 0 ? strDigits : string.Empty);
                case "p":
                case "P":
                    // "P1" gives "0.0%".
                    return string.Format("0{0}%", strDigits);
                case "e":
                case "E":
                    // "E2" gives "0.00E+00"; without digits the fixed form "000000E+000" is used.
                    return strDigits.Length > 0 ? string.Format("0{0}E+00", strDigits) : "000000E+000";
                case "x":
                case "X":
                    // Hexadecimal has no equivalent, so it yields the general format.
                    return string.Empty;
                // general formats that depend on the data type
                case "g":
                case "G":
                case "f":
                case "F":
                case "d":
                case "D":
                    // When defFormat is false these letters are numeric: "D5" gives "00000", "F2"
                    // gives "0.00" and "G" gives the general format; otherwise they fall through
                    // as date patterns.
                    if (!defFormat)
                    {
                        switch (fmt)
                        {
                            case "d":
                            case "D":
                                return new string('0', Math.Max(1, decDigits));
                            case "f":
                            case "F":
                                return string.Format("0{0}", strDigits);
                            case "g":
                            case "G":
                                return string.Empty;
                        }
                    }
                    break;
            }

            // replace standard patterns
            if (defFormat)
            {
                // Single-letter standard formats expand to the culture's custom patterns; in en-US
                // "d" becomes "M/d/yyyy".
                switch (fmt)
                {
                    case "d": fmt = dfi.ShortDatePattern; break;
                    case "D": fmt = dfi.LongDatePattern; break;
                    case "t": fmt = dfi.ShortTimePattern; break;
                    case "T": fmt = dfi.LongTimePattern; break;
                    case "f": fmt = string.Format("{0} {1}", dfi.LongDatePattern, dfi.ShortTimePattern); break;
                    case "F": fmt = string.Format("{0} {1}", dfi.LongDatePattern, dfi.LongTimePattern); break;
                    case "g": fmt = string.Format("{0} {1}", dfi.ShortDatePattern, dfi.ShortTimePattern); break;
                    case "G": fmt = string.Format("{0} {1}", dfi.ShortDatePattern, dfi.LongTimePattern); break;
                    case "m":
                    case "M": fmt = dfi.MonthDayPattern; break;
                    case "y": case "Y":
                        fmt = dfi.YearMonthPattern; break;
                    case "r": 
                    case "R": fmt = dfi.RFC1123Pattern; break;
                    case "s": fmt = dfi.SortableDateTimePattern; break;
                    case "u": fmt = dfi.UniversalSortableDateTimePattern; break;
                    case "U": fmt = dfi.FullDateTimePattern; break;
                }

                // Escaping applies to every date-type format, custom patterns included.
                fmt = AddEscapes(fmt);
            }

            // convert from .NET to Excel format
            if (defFormat)
            {
                string fmtLower = fmt.ToLower();

                // time format
                if (IndexOfAnyUnquoted(fmtLower, _timeChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, ".ff", ".00");
                    fmt = ReplaceUnquoted(fmt, ".f", ".0");
                    // When an AM/PM marker 't' is present, hours are rewritten as uppercase H.
                    if (fmt.IndexOf('t') > -1)
                        fmt = ReplaceUnquoted(fmt, "h", "H");
                }

                // date format
                if (IndexOfAnyUnquoted(fmtLower, _dateChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, "M", "m");
                    fmt = ReplaceUnquoted(fmt, "d", "D");
                    fmt = ReplaceUnquoted(fmt, "y", "Y");
                }

                // case sensitive
                fmt = ReplaceUnquoted(fmt, "tt", "AM/PM");
                fmt = ReplaceUnquoted(fmt, "t", "A/P");

                if (culture.ToString().ToLower().Equals("jp-jp"))
                    fmt = "[$-411]" + fmt;
            }

            // .NET literal quotes become double quotes, the literal delimiter of the target
            // syntax.
            fmt = fmt.Replace('\'', '"');
            return fmt;
        }

        /// <summary>
        /// Builds a "positive;negative" currency format from the culture patterns with "$" as the
        /// symbol, then swaps in the real symbol. Pattern 0 for both with ".00" gives
        /// "$#,##0.00;($#,##0.00)"; a pattern number outside the listed cases leaves that section
        /// empty.
        /// </summary>
        static string GetCurrencyFormat(System.Globalization.NumberFormatInfo nfi, string strDigits)
        {
            string format = string.Empty;

            // positive
            string numFmt = nfi.CurrencyGroupSizes.Length > 0 && nfi.CurrencyGroupSizes[0] > 0 ? "#,##0" : "0";
            numFmt += strDigits;
            switch (nfi.CurrencyPositivePattern)
            {
                case 0: format = "$" + numFmt + ";"; break;
                case 1: format = numFmt + "$;"; break;
                case 2: format = "$ " + numFmt + ";"; break;
                case 3: format = numFmt + " $;"; break;
            }

            // negative
            switch (nfi.CurrencyNegativePattern)
            {
                case 0: format = format + "($" + numFmt + ")"; break;
                case 1: format = format + "-$" + numFmt; break;
                case 2: format = format + "$-" + numFmt; break;
                case 3: format = format + "$" + numFmt + "-"; break;
                case 4: format = format + "(" + numFmt + "$)"; break;
                case 5: format = format + "-" + numFmt + "$"; break;
                case 6: format = format + numFmt + "-$"; break;
                case 7: format = format + numFmt + "$-"; break;
                case 8: format = format + "-" + numFmt + " $"; break;
                case 9: format = format + "-$ " + numFmt; break;
                case 10: format = format + numFmt + " $-"; break;
                case 11: format = format + "$ " + numFmt + "-"; break;
                case 12: format = format + "$ -" + numFmt; break;
                case 13: format = format + numFmt + "- $"; break;
                case 14: format = format + "($ " + numFmt + ")"; break;
                case 15: format = format + "(" + numFmt + " $)"; break;
            }

            // use quoted $ when symbol differs
            if (nfi.CurrencySymbol != "$")
                format = format.Replace("$", "\"" + nfi.CurrencySymbol + "\"");

            return format;
        }
        /// <summary>
        /// Translates a spreadsheet number format into a .NET format string; empty input and
        /// "General" in any case give an empty string.
        /// </summary>
        static string FormatXLToDotNetInternal(string fmt, System.Globalization.CultureInfo culture)
        {
            // handle exceptions
            if (string.IsNullOrEmpty(fmt) || fmt.ToUpper().Equals("GENERAL"))
                return string.Empty;

            // remove pieces we don't handle
            fmt = _rxCurrency.Replace(fmt, "'$1'");
            fmt = _rxBrackets.Replace(fmt, string.Empty);
            fmt = _rxFraction.Replace(fmt, ".####");
            // Fill characters, escapes, alignment spacers and the text placeholder are dropped,
            // but only outside quotes.
            fmt = ReplaceUnquoted(fmt, "*", string.Empty);
            fmt = ReplaceUnquoted(fmt, "\\", string.Empty);
            // Two-character spacers are removed before a bare "_" so the character after the
            // underscore goes too; removing "_" first would leave "(" behind.
            fmt = ReplaceUnquoted(fmt, "_(", string.Empty);
            fmt = ReplaceUnquoted(fmt, "_)", string.Empty);
            fmt = ReplaceUnquoted(fmt, "_-", string.Empty);
            fmt = ReplaceUnquoted(fmt, "_", string.Empty);
            fmt = ReplaceUnquoted(fmt, "@", string.Empty);

            string fmtLower = fmt.ToLower();

            // time 
            if (IndexOfAnyUnquoted(fmtLower, _timeChars) > -1)
            {
                // Time formats use 24-hour H and lowercase seconds; ".00" must become ".ff" before
                // ".0" is handled or it would turn into ".f0".
                fmt = ReplaceUnquoted(fmt, "h", "H");
                fmt = ReplaceUnquoted(fmt, "S", "s");
                fmt = ReplaceUnquoted(fmt, ".00", ".ff");
                fmt = ReplaceUnquoted(fmt, ".0", ".f");
                // When a date part is present, only M right after a colon is a minute; in a
                // time-only format every M is a minute, so "h:MM" becomes "H:mm".
                if (IndexOfAnyUnquoted(fmtLower, _dateChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = ReplaceUnquoted(fmt, ":M", ":m");
                }
                else
                    fmt = ReplaceUnquoted(fmt, "M", "m");

                // am/pm
                fmt = ReplaceUnquoted(fmt, "am/pm", "tt", true);
                fmt = ReplaceUnquoted(fmt, "a/p", "t", true);
                if (fmt.IndexOf('t') > -1)
                    fmt = ReplaceUnquoted(fmt, "H", "h");

                // handle time-only formats with more than one section
                int iSemi = fmt.IndexOf(';');
                if (iSemi > -1)
                    fmt = fmt.Substring(0, iSemi);
            }

            // date
            if (IndexOfAnyUnquoted(fmtLower, _dateChars) > -1)
            {
                fmt = ReplaceUnquoted(fmt, "m", "M");
                fmt = ReplaceUnquoted(fmt, "D", "d");
                fmt = ReplaceUnquoted(fmt, "Y", "y");

                // The test uses the lowercase copy taken before any replacement; in formats with a
                // time, minutes after a colon go back to lowercase.
                if (IndexOfAnyUnquoted(fmtLower, _timeChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = ReplaceUnquoted(fmt, ":M", ":m");
                }

                // handle date formats with more than one section
                int iSemi = fmt.IndexOf(';');
                if (iSemi > -1)
                    fmt = fmt.Substring(0, iSemi);
            }
            else if (fmt.StartsWith("$"))
            {
                System.Globalization.NumberFormatInfo nfi = culture.NumberFormat;
            }

            // case sensitive
            fmt = fmt.Replace('"', '\'');

            return fmt;
        }

        internal static string ReplaceUnquoted(string s, string find, string replace)
        {
            // Case-sensitive form of the replacement below.
            return ReplaceUnquoted(s, find, replace, false);
        }

        /// <summary>
        /// Replaces each occurrence of find that lies outside '...' and "..." runs and does not
        /// follow a backslash. Matching uses current-culture comparison, case-insensitive when
        /// requested, and the case-sensitive form returns the input unchanged when find is absent.
        /// </summary>
        internal static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
        {
            if (!ignoreCase && s.IndexOf(find) < 0)
                return s;

            bool inDouble = false;
            bool inSingle = false;
            bool inEscape = false;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int iSrc = 0; iSrc < s.Length; iSrc++)
            {
                char c = s[iSrc];
                // Matches are tried only outside quotes and escapes.
                bool check = !(inDouble || inSingle || inEscape);
                int length = find.Length;
                StringComparison comp = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
                if (check && string.Compare(s, iSrc, find, 0, length, comp) == 0)
                {
                    // The matched characters are skipped without updating quote or escape state.
                    iSrc += length - 1;
                    sb.Append(replace);
                }
                else
                {
                    sb.Append(c);
                    // Escape lasts for exactly one character; in "\\" the second backslash is
                    // escaped and ends the state.
                    inEscape = !inEscape && c == '\\';
                    // A single quote toggles only outside double quotes, and a double quote only
                    // outside single quotes.
                    if (c == '\'' && !inDouble)
                        inSingle = !inSingle;
                    if (c == '"' && !inSingle)
                        inDouble = !inDouble;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the first index of any given character outside quotes, escapes and [...]
        /// sections, or -1. With _dateChars, the input "as" d (the first two letters in double
        /// quotes) gives 5, because the quoted a and s are skipped.
        /// </summary>
        internal static int IndexOfAnyUnquoted(string s, params char[] chars)
        {
            bool inDouble = false;
            bool inSingle = false;
            bool inEscape = false;
            bool inBrackets = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (!inDouble && !inSingle && !inEscape && !inBrackets)
                {
                    foreach (char check in chars)
                    {
                        if (c == check)
                            return i;
                    }
                }
                inEscape = !inEscape && c == '\\';
                if (c == '\'' && !inDouble)
                    inSingle = !inSingle;
                if (c == '"' && !inSingle)
                    inDouble = !inDouble;
                if (c == '[' && !inDouble && !inSingle)
                    inBrackets = true;
                if (c == ']' && !inDouble && !inSingle)
                    inBrackets = false;
            }

            return -1;
        }

        #endregion

        /// <summary>
        /// The filter always exports the whole selection the pages allow and accepts no range type.
        /// </summary>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return false;
        }

        #region static
        private static float GetPixelValue(double value)
        {
            return (float)Unit.Convert(Utils.ToTwips(value, 96), UnitTypeEnum.Twip, 96);
        }

        private static float GetUnitValue(UnitTypeEnum unitType, double value)
        {
            return (float)Unit.Convert(value, unitType, 96);
        }

        /// <summary>
        /// A missing unit falls back to defaultValue; otherwise the value is converted to points.
        /// </summary>
        private static float GetUnitValue(Unit unit, double defaultValue)
        {
            if (unit != null)
                return (float)unit.Convert(UnitTypeEnum.Point);
            else
                return (float)defaultValue;
        }
        #endregion

        /// <summary>
        /// Fragment bounds in document units converted to twips; GetValueInTwips maps negative
        /// coordinates and sizes to 0.
        /// </summary>
        private Rect GetRenderBounds(RenderFragment rf)
        {
            if (rf == null)
                return Rect.Empty;
            Rect rect = rf.Bounds;
            int x = GetValueInTwips(rect.Left);
            int y = GetValueInTwips(rect.Top);
            int w = GetValueInTwips(rect.Width);
            int h = GetValueInTwips(rect.Height);
            return new Rect(x, y, w, h);
        }
        /// <summary>
        /// Bounds of an explicit position in points, with 0 for any missing part.
        /// </summary>
        private Rect GetRenderBounds(C1Position position)
        {
            if (position == null)
                return Rect.Empty;
            float left = GetUnitValue(position.X, 0);
            float top = GetUnitValue(position.Y, 0);
            float width = GetUnitValue(position.Width, 0);
            float height = GetUnitValue(position.Height, 0);
            return new Rect(left, top, width, height);
        }
        private Rect GetRenderBounds(RenderObject ro, RenderFragment rf = null)
        {
            // Fragment bounds win over the object's own position; with neither, the result is
            // Rect.Empty.
            return rf != null ? GetRenderBounds(rf) : ro != null ? GetRenderBounds(ro.Position as C1Position) : Rect.Empty;
        }

        /// <summary>
        /// Any value not above minValue, NaN included because comparisons with NaN are false,
        /// returns minValue; larger values are converted from the document's units and rounded to
        /// whole twips.
        /// </summary>
        private int GetValueInTwips(double value, int minValue = 0)
        {
            if (!(value > minValue))
                return minValue;
            return (int)Math.Round(Unit.Convert(value, Document.MeasurementUnits, UnitTypeEnum.Twip));
        }


        /// <summary>
        /// Converts pixel size to twips at 1440 per inch, treating a DPI of 0 as 96; 192 pixels at
        /// 96 DPI give 2880 twips.
        /// </summary>
        private static Size GetImageSizeInTwips(C1.Xaml.Bitmap.C1Bitmap img)
        {
            double ix = img.DpiX;
            double iy = img.DpiY;
            if (ix == 0)
                ix = 96;
            if (iy == 0)
                iy = 96;

            int h = (int)Math.Round(img.PixelWidth * 1440 / ix);
            int v = (int)Math.Round((img.PixelHeight * 1440 / iy));
            return new Size(h, v);
        }


        #region Text Replaces
        /// <summary>
        /// Replaces page tags in the text with the current page's values and the date tags with the
        /// current local date and time.
        /// </summary>
        void TextReplaces(System.Text.StringBuilder sb, C1Hyperlink link)
        {
            int idx = this._page.PageIndex + 0;
            int num = this._page.PageNo + 0;
            int numberOfPages = this._page.PageCount;
            string pagesText, pageText;


            if (link != null)
            {
                int page = -1;
                var target = link.LinkTarget as C1LinkTarget;
                if (page != -1)
                    sb.Replace("[HyperlinkPageNo]", page.ToString());
            }
            // The length is captured so the page-tag replacement can be detected afterwards.
            int s = sb.Length;
            pageText = "[Page]";
            pagesText = "[Pages]";

            sb.Replace(pagesText, numberOfPages.ToString());
            sb.Replace(pageText, num.ToString());

            // When [Page] or [Pages] changed the text, expression syntax is stripped: "Page " &
            // [Page] on page 2 becomes "Page "2 and then Page 2.
            if (s != sb.Length)
            {
                sb.Replace(" & ", string.Empty);
                sb.Replace("&", string.Empty);
                sb.Replace("\"", string.Empty);
            }

            string number = "[PageNo]";
            string numberOfPagesText = "[PageCount]";

            // [PageNo] and [PageCount] are replaced without stripping anything.
            sb.Replace(number, num.ToString());
            sb.Replace(numberOfPagesText, numberOfPages.ToString());
            sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
            sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
        }
        #endregion

        #region Add Objects

        /// <summary>
        /// Records a fragment's area using its style and twip bounds.
        /// </summary>
        ObjectField AddArea(RenderFragment rf)
        {
            RenderObject ro = rf.RenderObject;
            Rect rect = GetRenderBounds(rf);
            return AddArea(ro.Style, (int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        }

        /// <summary>
        /// A zero-width or zero-height area is not recorded and returns null; callers such as
        /// AreaExport then skip the children.
        /// </summary>
        private ObjectField AddArea(Style style, int left, int top, int width, int height)
        {
            if (width == 0 || height == 0)
                return null;

            // The container offset makes the bounds absolute; SetDelta stores border offsets used
            // for the children.
            ObjectField of = new ObjectField(style, null, _left + left, _top + top, width, height);
            GetPreviousObject();
            SetDelta(of, style);
            AddObjectField(of);
            return of;
        }

        /// <summary>
        /// A line has no style or value, so it only adds grid boundaries.
        /// </summary>
        private ObjectField AddLine(ILine line, int left, int top, int width, int height)
        {
            ObjectField of = new ObjectField(null, null, _left + left, _top + top, width, height);
            AddObjectField(of);
            return of;
        }

        ObjectField AddText(string text, Style style, int left, int top, int width, int height)
        {
            // A null text becomes an empty string, so text fields always hold a value and take
            // part in Save.
            ObjectField of = new ObjectField(style, (text != null) ? text : string.Empty, _left + left, _top + top, width, height);
            of.CanMerged = true;
            AddObjectField(of);
            return of;
        }

        /// <summary>
        /// Width is the measured text width in points times 20; unlike AddText, left and top are
        /// used as given without the container offset.
        /// </summary>
        ObjectField AddTextPart(string text, Style style, int left, int top, int height)
        {
            XLFont f = new XLFont(style.FontName, style.FontSize);
            int width = (int)Math.Round(TwipsPerPoint * MeasureText(text, f).Width);
            ObjectField of = new ObjectField(style, text, left, top, width, height);
            of.CanMerged = true;
            AddObjectField(of);
            return of;
        }

        /// <summary>
        /// Measures text by laying out an unconstrained TextBlock with the font's family, size,
        /// weight and style; a null font gives Size.Empty.
        /// </summary>
        static internal Size MeasureText(string text, XLFont font)
        {
            Size sz = Size.Empty;
            if (font != null)
            {
                TextBlock tb = new TextBlock();
                tb.FontFamily = new FontFamily(font.FontName);
                tb.FontSize = font.FontSize;
                tb.FontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
                tb.FontStyle = font.Italic ? FontStyle.Italic : FontStyle.Normal;
                tb.Text = text;
                tb.Measure(new Size(double.MaxValue, double.MaxValue));
                sz = new Size(tb.ActualWidth, tb.ActualHeight);
            }
            return sz;
        }
        #endregion

        #region Export RenderObjects

        /// <summary>
        /// With a fragment, records the area and exports its child fragments relative to the area's
        /// position plus border offset; without one, it exports the child objects directly.
        /// </summary>
        private void AreaExport(RenderArea ra, RenderFragment rf = null)
        {
            // A fragment must belong to the object it is passed with.
            if (rf != null && ra != rf.RenderObject)
                throw new Exception(c_MismatchObjects);

            if (rf != null)
            {
                int l = _left;
                int t = _top;
                try
                {
                    ObjectField of = AddArea(rf);
                    if (of != null)
                    {
                        // Children are placed inside the border, offset by half the border width
                        // recorded by SetDelta.
                        _left = of.Left + of.DeltaX;
                        _top = of.Top + of.DeltaY;
                        if (rf.ChildFragments != null)
                        {
                            var c = rf.ChildFragments.Count;
                            for (int i = 0; i < c; i++)
                            {
                                RenderFragment crf = rf.ChildFragments[i];
                                ObjectExport(crf.RenderObject, crf);
                            }
                        }
                    }
                }
                finally
                {
                    // Restoring the offset in finally keeps siblings correctly placed even when a
                    // child throws.
                    _left = l;
                    _top = t;
                }
            }
            else
            {
                RenderObject previous = null;
                foreach (RenderObject ro in ra.ChildObjects)
                {
                    Rect tr = GetRenderBounds(ro);
                    if (previous != null)
                    {
                        Rect pr = GetRenderBounds(previous);
                    }
                    ObjectExport(ro);
                    if (previous != null && previous.Position is C1Position)
                    {
                        C1Position pos1 = ro.Position as C1Position;
                        C1Position pos2 = previous.Position as C1Position;
                        float h1 = GetUnitValue(pos2.Height, 1);
                        if (pos1 != null)
                        {
                            float y1 = GetUnitValue(pos1.Y, 0);
                            float y2 = GetUnitValue(pos2.Y, 0);
                        }
                    }
                    previous = ro;
                }
            }
        }

        /// <summary>
        /// Like AreaExport, but a section records no field and only shifts the offset by its own
        /// bounds.
        /// </summary>
        private void SectionExport(RenderSection rs, RenderFragment rf = null)
        {
            if (rf != null && rs != rf.RenderObject)
                throw new Exception(c_MismatchObjects);

            if (rf != null)
            {
                int l = _left;
                int t = _top;
                try
                {
                    Rect r = GetRenderBounds(rf);
                    _left += (int)r.Left;
                    _top += (int)r.Top;
                    if (rf.ChildFragments != null)
                    {
                        var c = rf.ChildFragments.Count;
                        for (int i = 0; i < c; i++)
                        {
                            RenderFragment crf = rf.ChildFragments[i];
                            ObjectExport(crf.RenderObject, crf);
                        }
                    }
                }
                finally
                {
                    _left = l;
                    _top = t;
                }
            }
            else
            {
                foreach (RenderObject ro in rs.ChildObjects)
                    ObjectExport(ro);
            }
        }


        /// <summary>
        /// Maps a style's font, horizontal alignment, background, rotation and writing mode onto an
        /// RTF paragraph.
        /// </summary>
        C1.Xaml.Word.Objects.RtfParagraph GetRtfParagraph(Style style)
        {
            C1.Xaml.Word.Objects.RtfParagraph p = new C1.Xaml.Word.Objects.RtfParagraph();
            p.Font = RtfFilter.GetFontByStyle(style);
            switch (style.TextAlignHorz)
            {
                case AlignHorzEnum.Center: p.Alignment = C1.Xaml.Word.RtfHorizontalAlignment.Center; break;
                case AlignHorzEnum.Far: p.Alignment = C1.Xaml.Word.RtfHorizontalAlignment.Right; break;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars: p.Alignment = C1.Xaml.Word.RtfHorizontalAlignment.Justified; break;
                default: /*AlignHorzEnum.Near:*/ break;
            }

            Windows.UI.Color color = style.BackColor;
            // An opaque or partly opaque back color wins over the brush.
            if (color.A > 0)
                p.BackFilling = color;
            else if (style.Brush != null)
                p.BackFilling = BrushToColor(style.Brush);

            if (style.Rotation != 0f)
            {
                // Rotation matches only within half a degree of the listed angles.
                if (Math.Abs(style.Rotation - 90.0) < 0.5) //90
                    p.TextFlow = C1.Xaml.Word.RtfTextFlow.BottomUp;
                if (Math.Abs(style.Rotation - 279.0) < 0.5) //90 + 180 + 9
                    p.TextFlow = C1.Xaml.Word.RtfTextFlow.UpBottom;
            }
            // A vertical writing mode is applied after rotation and overrides the text flow it
            // set.
            switch (style.WritingMode)
            {
                case WritingMode.VerticalRightToLeft:
                    p.TextFlow = C1.Xaml.Word.RtfTextFlow.UpBottom;
                    break;
                case WritingMode.VerticalLeftToRight:
                    p.TextFlow = C1.Xaml.Word.RtfTextFlow.BottomUp;
                    break;
            }

            p.WordWrap = style.WordWrap;
            return p;
        }

        /// <summary>
        /// Builds an RTF run with the style's font and colors; only colors with nonzero alpha are
        /// applied, and sub- or superscript follows TextPosition.
        /// </summary>
        C1.Xaml.Word.Objects.RtfString GetRtfText(string text, Style style)
        {
            C1.Xaml.Word.Font font = RtfFilter.GetFontByStyle(style);
            var r = new C1.Xaml.Word.Objects.RtfString(text, font);
            if (style != null)
            {
                if (style.ForeColor.A > 0)
                    r.ForeColor = style.ForeColor;
                if (style.BackColor.A > 0)
                    r.BackColor = style.BackColor;
                else if (style.Brush != null)
                    r.BackColor = BrushToColor(style.Brush);

                switch (style.TextPosition)
                {
                    case TextPositionEnum.Normal: break;
                    case TextPositionEnum.Subscript: r.Subscript = true; break;
                    case TextPositionEnum.Superscript: r.Superscript = true; break;
                }
            }
            return r;
        }

        /// <summary>
        /// With a fragment that has children, the paragraph's area is recorded and the children are
        /// exported instead of its own text. Otherwise the text runs are built into an RTF
        /// paragraph and stored as the area's value, which GetFormattedText later turns back into
        /// plain text.
        /// </summary>
        private void ParagraphExport(RenderParagraph rp, RenderFragment rf = null)
        {
            ObjectField of = null;
            C1.Xaml.Word.ElbeLioDocument rd;
            C1.Xaml.Word.Objects.RtfParagraph p;
            if (rf != null)
            {
                of = AddArea(rf);
                if (rf.ChildFragments != null)
                {
                    int c = rf.ChildFragments.Count;
                    for (int i = 0; i < c; i++)
                    {
                        RenderFragment crf = rf.ChildFragments[i];
                        ObjectExport(crf.RenderObject, crf);
                    }
                    return;
                }
            }

            rd = new C1.Xaml.Word.ElbeLioDocument();
            p = GetRtfParagraph(rp.Style);
            foreach (RenderParagraphObject rpo in rp.Content)
            {
                if (rpo is RenderParagraphValue || rpo is RenderParagraphText)
                {
                    Style style;
                    C1Hyperlink link;
                    string rpt = string.Empty;
                    if (rpo is RenderParagraphValue)
                    {
                        link = ((RenderParagraphValue)rpo).Hyperlink;
                        style = ((RenderParagraphValue)rpo).Style;
                        rpt = ((RenderParagraphValue)rpo).Text;
                    }
                    else
                    {
                        link = ((RenderParagraphText)rpo).Hyperlink;
                        style = ((RenderParagraphText)rpo).Style;
                        rpt = ((RenderParagraphText)rpo).Text;
                    }
                    if (!string.IsNullOrEmpty(rpt))
                    {
                        // TextConvert expands tabs, page tags and every line-break form into '\n'.
                        rpt = TextConvert(rpt, link);
                        bool isLine = false;
                        // An empty run goes between lines, so "a\nb" yields the runs "a", "" and
                        // "b".
                        foreach (string textLine in rpt.Split(new char[] { '\n' }, StringSplitOptions.None))
                        {
                            if (isLine)
                                p.Add(new C1.Xaml.Word.Objects.RtfString(""));
                            C1.Xaml.Word.Objects.RtfString r = GetRtfText(textLine, style);
                            p.Add(r);
                            isLine = true;
                        }
                    }
                }
            }
            // Without a recorded area, either no fragment or a zero-size one, the built text is
            // not stored.
            if (of != null)
            {
                rd.Add(p);
                of.Value = rd.ToRtfText();
                return;
            }
        }

        /// <summary>
        /// Records a RenderValue's text; when it has a Format, that format is kept and the value is
        /// replaced by a number when possible.
        /// </summary>
        private void TextExport(RenderTextBase rt, RenderFragment rf = null)
        {
            if (rt is RenderValue)
            {
                RenderValue value = rt as RenderValue;
                ObjectField of = TextExport(value.Text, rt as RenderObject, rf);
                if (of != null && !string.IsNullOrEmpty(value.Format))
                {
                    // One explicit format turns off format detection for the whole export.
                    _detectFormats = false;
                    of.Format = value.Format;
                    object val = value.Value;
                    if (val is Byte || val is SByte || val is int || val is short || val is Int32 || val is Int64 || val is UInt32 || val is UInt16 || val is UInt32 || val is UInt64 || val is decimal || val is float || val is double)
                        of.Value = Convert.ToDouble(val);
                    else
                    {
                        string s = val != null ? val.ToString() : string.Empty;
                        // A string such as "-12.5" that matches RegexNumber is parsed with the
                        // invariant culture; blank text and a lone "." are excluded.
                        if (!string.IsNullOrWhiteSpace(s) && RegexNumber.Match(s).Success && (!s.Equals(System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)))
                            of.Value = Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// With a fragment the text is recorded at the fragment's bounds; without one, no field is
        /// recorded and null is returned.
        /// </summary>
        private ObjectField TextExport(string text, RenderObject ro, RenderFragment rf = null)
        {
            if (rf != null)
            {
                Rect rect = GetRenderBounds(rf);
                return AddText(text, ro.Style, (int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
            }

            if (text.Length > 2)
                if (text.Substring(text.Length - 2, 2) == System.Environment.NewLine)
                    text = text.Substring(0, text.Length - 2);

            return null;
        }

        /// <summary>
        /// With a positive-size fragment only plain or rectangle shapes behind the content and
        /// without a background image are recorded, as areas that add boundaries; other shapes add
        /// nothing.
        /// </summary>
        private void ShapeExport(RenderShape rs, RenderFragment rf = null)
        {
            Rect rr = GetRenderBounds(rs, rf);
            if (rf != null && rr.Width > 0 && rr.Height > 0)
            {
                switch (rs.ShapeType)
                {
                    case ShapeType.Ellipse:
                        break;
                    case ShapeType.Image:
                        break;
                    case ShapeType.Line:
                        break;
                    case ShapeType.None:
                    case ShapeType.Rectangle:
                        if (rs.ZOrder < 0 && rs.Style.BackgroundImage == null)
                        {
                            AddArea(rf);
                        }
                        break;
                    case ShapeType.RightTriangle:
                        break;
                    case ShapeType.Triangle:
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Without a fragment only straight lines are recorded: a vertical line gets the
                // pen width in twips (at least 1) as its width, and a horizontal one gets it as
                // its height.
                if (rs.ShapeType == ShapeType.Line)
                {
                    LineShape line = (LineShape)rs.Shape;
                    ILine lineStyle = rs.Style.ShapeLine;
                    switch (line.LineSlant)
                    {
                        case LineSlantEnum.NoSlant:
                            {
                                if (rr.Width == 0)
                                {
                                    int h = (lineStyle != null) ? GetValueInTwips(lineStyle.Width, 1) : 1;
                                    AddLine(lineStyle, (int)rr.Left, (int)rr.Top, h, (int)(rr.Height));
                                }
                                else if (rr.Height == 0)
                                {
                                    int w = (lineStyle != null) ? GetValueInTwips(lineStyle.Width, 1) : 1;
                                    AddLine(lineStyle, (int)rr.Left, (int)rr.Top, (int)(rr.Width), w);
                                }
                                break;
                            }
                        case LineSlantEnum.Down:
                        case LineSlantEnum.Up:
                            break;
                    }
                }
            }
        }
        #endregion

        #region Export objects
        /// <summary>
        /// Exports a top-level page fragment through its render object.
        /// </summary>
        private void ObjectExport(RenderFragment rf)
        {
            ObjectExport(rf.RenderObject, rf);
        }

        private void ObjectExport(RenderObject ro, RenderFragment rf = null)
        {
            if (ro == null)
                return;
            if (rf != null && ro != rf.RenderObject)
                throw new Exception(c_MismatchObjects);

            // Each render object is exported once; the page index is recorded for the first visit.
            if (_already.ContainsKey(ro))
                return;
            _already.Add(ro, _page.PageIndex);

            // The first matching type wins, so the order of these checks decides which exporter
            // handles an object.
            if (ro is RenderParagraph)
            {
                ParagraphExport((RenderParagraph)ro, rf);
            }
            else if (ro is RenderTextBase)
            {
                TextExport((RenderTextBase)ro, rf);
            }
            else if (ro is RenderShape)
            {
                ShapeExport((RenderShape)ro, rf);
            }
            else if (ro is RenderArea)
            {
                AreaExport((RenderArea)ro, rf);
            }
            else if (ro is RenderSection)
            {
                SectionExport((RenderSection)ro, rf);
            }
            else
            {
                // Objects of an unhandled type reached through a fragment are unmarked so another
                // fragment can try again; images stay marked and record nothing.
                if (!(ro is RenderImage))
                    if (rf != null)
                        _already.Remove(ro);
            }
        }


        #endregion
        #endregion

        #region Calculate


        /// <summary>
        /// Tolerance in points: 10 gives 5.8, 0 gives 0.8 and 20 gives 10.8.
        /// </summary>
        private float CsvTolerance { get { return _tolerance / 2f + 0.8f; } }
        #region Convert

        /// <summary>
        /// Normalizes text for a paragraph: tabs become eight spaces, tags are replaced, and
        /// "\r\n", "\r" and "\n" all become "\n", so "a\r\nb\rc" becomes "a\nb\nc".
        /// </summary>
        private string TextConvert(string text, C1Hyperlink link)
        {
            if (text == null || text.Length == 0)
                return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder(text);
            sb.Replace("\t", new string(' ', 8));
            TextReplaces(sb, link);
            sb.Replace(System.Environment.NewLine, "\r");
            sb.Replace('\r', '\n');
            return sb.ToString();
        }

        /// <summary>
        /// Stores half of the left and top border widths, converted to twips, so children start
        /// inside the border.
        /// </summary>
        private void SetDelta(ObjectField of, Style s)
        {
            ILine line = s.Borders.Left;
            if (line != null)
                if (line.Width > 0)
                    of.DeltaX = GetValueInTwips(line.Width / 2);
            line = s.Borders.Top;
            if (line != null)
                if (line.Width > 0)
                    of.DeltaY = GetValueInTwips(line.Width / 2);
        }
        #endregion

        /// <summary>
        /// Inserts a boundary into a sorted list unless an equal one exists or a neighbor is closer
        /// than the threshold (int)(20 * toleranceCoeff * CsvTolerance). With the default tolerance
        /// and coefficient 2 the threshold is 232 twips, so 200 is dropped from [0, 1000] while 500
        /// is inserted between them.
        /// </summary>
        void AddPosition(List<int> al, int position, int toleranceCoeff)
        {
            /*
             * try to optimize insertion in positions array
             */
            int index = al.BinarySearch(position);
            // BinarySearch needs the list sorted and returns the bitwise complement of the
            // insertion index when the value is absent.
            if (index < 0)
            {
                int insertionIndex = ~index;

                {
                    // Only the neighbors at insertionIndex - 1 and insertionIndex are compared.
                    int min = Math.Max(0, insertionIndex - 1);
                    int max = Math.Min(al.Count, insertionIndex + 1);
                    for (int i = min; i < max; i++)
                    {
                        var iPosition = al[i];
                        if (Math.Abs(iPosition - position) < (int)(TwipsPerPoint * toleranceCoeff * CsvTolerance))
                            return;
                    }
                }

                al.Insert(insertionIndex, position);
                al.Sort();
            }
        }

        /// <summary>
        /// Returns the last recorded field, or null when none exist.
        /// </summary>
        private ObjectField GetPreviousObject()
        {
            if (_objects.Count > 0)
                return _objects[_objects.Count - 1];
            return null;
        }

        /// <summary>
        /// Appends a field, tracks the last assigned cell, and adds boundaries unless the field is
        /// table content.
        /// </summary>
        private void AddObjectField(ObjectField of)
        {
            _objects.Add(of);

            if (of.Row >= 0 && of.Column >= 0 && of.Rows > 0 && of.Columns > 0)
            {
                _cellCount++;
                _row = of.Row;
                _col = of.Column;
            }
            if (of.IsTableContent)
                return;
            AddPositions(of);
        }

        /// <summary>
        /// Collects the run of table-content fields just before the new one, stopping at a
        /// non-table field or a string-valued one, then adds boundaries for those that are not
        /// table content.
        /// </summary>
        private void AddPositions(ObjectField of)
        {
            List<ObjectField> newobjs = new List<ObjectField>();
            for (int i = _objects.Count - (of != null ? 2 : 1); i >= 0; i--)
            {
                ObjectField o = _objects[i];
                if (!o.IsTableContent || o.Value is string)
                    break;
                newobjs.Add(o);
            }
            if (of != null)
                newobjs.Add(of);
            foreach (ObjectField o in newobjs)
            {
                if (!o.IsTableContent)
                {
                    // Table parts merge boundaries over a wider range: with the default tolerance
                    // the coefficient is 20 for table parts and 10 / 4 = 2 for everything else.
                    int toleranceCoeff = o.IsTablePart ? Math.Max(1, 2 * _tolerance) : Math.Max(1, _tolerance / 4);
                    AddPosition(_arow, o.Top, toleranceCoeff);
                    AddPosition(_arow, o.Bottom, toleranceCoeff);
                    // Column boundaries come only from fields with no row assigned (-1) or row 0.
                    if (o.Row <= 0)
                    {
                        AddPosition(_acol, o.Left, toleranceCoeff);
                        AddPosition(_acol, o.Right, toleranceCoeff);
                    }
                }
            }
        }

        const int maxRow = 1024 * 1024; // Excel 2007
        /// <summary>
        /// 26³ + 26² + 26 = 18278, the number of column names of one to three letters.
        /// </summary>
        const int maxCol = 26 * 26 * 26 + 26 * 26 + 26;

        private void Sizing()
        {
            /*
             * create cell positions for table partes
             * */
            {
                int count = Math.Min(_arow.Count - 1, maxRow - 1);
                for (int i = 0; i < count; i++)
                {
                    var secUpper = _arow[i + 1];
                    var secLower = _arow[i];
                }
            }
            {
                int count = Math.Min(_acol.Count - 1, maxCol - 1);
                for (int i = 0; i < count; i++)
                {
                    var secUpper = _acol[i + 1];
                    var secLower = _acol[i];
                }
            }
        }

        /// <summary>
        /// Walks the fields with a stack of merge candidates: a field lying entirely inside the
        /// candidate on top marks it as not mergeable and pops it, and fields spanning several rows
        /// or columns that can merge and hold no value are pushed.
        /// </summary>
        private void Calculate()
        {
            System.Collections.Generic.Stack<ObjectField> stack = new System.Collections.Generic.Stack<ObjectField>();
            int oldRow = 0;

            for (int i = 0; i < _objects.Count; i++)
            {
                ObjectField of1 = _objects[i];
                int tolerance = (int)(TwipsPerPoint * CsvTolerance);
                if (of1.Top < oldRow)
                {
                    oldRow = 0;
                }
                var of2 = stack.Count > 0 ? stack.Peek() : null;
                if (of2 != null)
                {
                    if (of1.Row >= of2.Row && of1.LastRow <= of2.LastRow && of1.Column >= of2.Column && of1.LastCol <= of2.LastCol)
                    {
                        of2.CanMerged = false;
                        stack.Pop();
                    }
                }
                if ((of1.Rows > 1) || (of1.Columns > 1))
                {
                    if (of1.CanMerged && of1.CanSplit)
                        stack.Push(of1);
                }
            }
        }
        #endregion

        #region Fill
        /// <summary>
        /// A null font or Arial at size 10 counts as the default font.
        /// </summary>
        static bool IsDefault(XLFont font)
        {
            if (font == null)
                return true;
            if (font.FontName.Equals("Arial") && font.FontSize == 10)
                return true;
            return false;
        }

        /// <summary>
        /// When detection is on every field is examined; once an explicit format has appeared, only
        /// fields carrying a Format are re-parsed.
        /// </summary>
        void Fill()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                ObjectField of = _objects[i];
                if (_detectFormats)
                {
                    DetectFormat(of);
                }
                else
                {
                    if (!string.IsNullOrEmpty(of.Format))
                        ExistFormat(of);
                }
            }
        }

        /// <summary>
        /// A "#name" link to a known bookmark becomes a cell reference with a 1-based row, so a
        /// bookmark at Column 2, Row 4 gives "#name!C5"; unknown bookmarks give null and other
        /// links are returned unchanged.
        /// </summary>
        private string BuildLink(ObjectField of)
        {
            if (of.Hyperlink == null || of.Hyperlink.Length == 0)
                return null;

            string link = of.Hyperlink;
            if (link.StartsWith("#"))
            {
                string book = link.Substring(1);
                if (_bookmarks.ContainsKey(book))
                {
                    ObjectField btarget = _bookmarks[book];
                    return "#" + book + "!" + ColumnToString(btarget.Column) + (btarget.Row + 1);
                }
                return null;
            }
            return link;
        }

        /// <summary>
        /// Zero-based column index to one or two letters: 0 gives "A", 25 gives "Z", 26 gives "AA"
        /// and 52 gives "BA".
        /// </summary>
        static internal string ColumnToString(int col)
        {
            char c = (char)(col % 26 + 65);
            int left = col / 26;
            if (left == 0)
                return c.ToString();
            return ((char)(left + 64)).ToString() + c.ToString();
        }
        #endregion

        #region Utility
        private C1PaperSize GetXLPaperSize(Windows.Graphics.Printing.PrintMediaSize ps)
        {
            C1PaperSize paperSize;
            // Paper sizes without a mapping fall back to A4.
            if (!C1PaperSizeConverter.TryToC1PaperSize(ps, out paperSize))
                paperSize = C1PaperSize.A4;
            return paperSize;
        }

        private void SetPrintSettings(C1PageSettings ps)
        {
            if (ps == null)
                return;
            // Page width and height are converted from points to twips.
            _pageWidth = (int)Math.Round(TwipsPerPoint * GetUnitValue(ps.Width, 0));
            _pageHeight = (int)Math.Round(TwipsPerPoint * GetUnitValue(ps.Height, 0));
            float l = GetUnitValue(ps.LeftMargin, 0);
            float t = GetUnitValue(ps.TopMargin, 0);
            float r = GetUnitValue(ps.RightMargin, 0);
            float b = GetUnitValue(ps.BottomMargin, 0);
        }

        /// <summary>
        /// Returns the first non-letter character of a pattern, such as '/' from "M/d/yyyy" or ':'
        /// from "HH:mm", or '/' when the pattern is all letters.
        /// </summary>
        static char GetSeparator(string pattern)
        {
            // separate characters from pattern
            string separators = pattern;
            for (int i = 0; i < separators.Length; i++)
            {
                char c = separators[i];
                if (!char.IsLetter(c))
                    return c;
            }

            // return default separator
            return '/';
        }

        /// <summary>
        /// Normalizes text before the number and date checks: whitespace is removed and culture
        /// symbols are mapped to invariant ones. For numbers, any character that is not a digit,
        /// sign, currency or percent symbol, or an accepted separator makes the result empty.
        /// </summary>
        internal static string ToText(string text, Type type)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            // copy text, build list of significant characters (ignore white space)
            string trimmedText = text.Trim();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char chIn in trimmedText)
            {
                if (!char.IsWhiteSpace(chIn))
                    sb.Append(chIn);
            }
            if (sb.Length > 0)
            {
                // replace separators
                if (type == typeof(DateTime))
                {
                    char sdSrc = GetSeparator(System.Globalization.DateTimeFormatInfo.InvariantInfo.ShortDatePattern);
                    char stSrc = GetSeparator(System.Globalization.DateTimeFormatInfo.InvariantInfo.ShortTimePattern);
                    sb.Replace(GetSeparator(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern), sdSrc);
                    sb.Replace(GetSeparator(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern), stSrc);
                }

                // otherwise, process numbers 
                if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                {
                    int textSep = 1;
                    int nRealChars = 0;

                    int i0 = 0;

                    string strGroup = null;
                    string strDecimal = null;

                    string prefixCurr = "$";

                    // A dollar amount in parentheses becomes a negative one, so "($5)" becomes
                    // "-$5".
                    if (trimmedText.IndexOf(prefixCurr) != -1 && trimmedText.StartsWith("(") && trimmedText.EndsWith(")"))
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append('-').Append(trimmedText.Substring(1, trimmedText.Length - 2));
                    }

                    for (int i = 0; i < sb.Length; i++)
                    {
                        // A leading sign is skipped and, in text longer than two characters,
                        // symbols right after it count as prefixes.
                        if (i == 0 && (sb[i] == '+' || sb[i] == '-'))
                        {
                            i0 = (sb.Length > 2) ? 1 : 0;
                            continue;
                        }
                        if (!char.IsWhiteSpace(sb[i]) && !char.IsDigit(sb[i]))
                        {
                            // Currency and percent symbols are accepted only at the start (after
                            // any sign) or at the very end.
                            textSep = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol.Length;
                            if (sb.Length - textSep >= 0 && (i == i0 || i == sb.Length - textSep))
                            {
                                if (sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol)
                                {
                                    i += textSep - 1;
                                    continue;
                                }
                            }

                            textSep = prefixCurr.Length;
                            if (sb.Length - textSep >= 0 && (i == i0 || i == sb.Length - textSep))
                            {
                                if (sb.ToString(i, textSep) == prefixCurr)
                                {
                                    i += textSep - 1;
                                    continue;
                                }
                            }

                            textSep = System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol.Length;
                            if (sb.Length - textSep >= 0 && (i == i0 || i == sb.Length - textSep))
                            {
                                if (sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol)
                                {
                                    i += textSep - 1;
                                    continue;
                                }
                            }

                            textSep = System.Globalization.NumberFormatInfo.InvariantInfo.PercentSymbol.Length;
                            if (sb.Length - textSep >= 0 && (i == i0 || i == sb.Length - textSep))
                            {
                                if (sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.InvariantInfo.PercentSymbol)
                                {
                                    i += textSep - 1;
                                    continue;
                                }
                            }

                            // Once a group separator has been accepted, later ones of the same
                            // kind are skipped.
                            if (strGroup != null && i <= sb.Length - strGroup.Length && sb.ToString(i, strGroup.Length) == strGroup)
                            {
                                i += strGroup.Length - 1;
                                continue;
                            }

                            // A group separator is accepted only where the first group fits: in
                            // en-US "1,234.5" the comma at 1 is followed four places later by the
                            // decimal point, so it passes, while "12,34" fails and empties the
                            // result.
                            textSep = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator.Length;
                            if (strDecimal == null && strGroup == null && i <= sb.Length - textSep && sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator)
                            {
                                var groupSizes = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSizes;
                                if (groupSizes != null && groupSizes.Length == 1 && groupSizes[0] > 0)
                                {
                                    int posGroupAfter = 1 + groupSizes[0];
                                    if (i < posGroupAfter && (i + posGroupAfter == sb.Length || (i + posGroupAfter < sb.Length && (sb.ToString(i + posGroupAfter, textSep) == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator || sb.ToString(i + posGroupAfter, textSep) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator))))
                                    {
                                        strGroup = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator;
                                        i += textSep - 1;
                                        continue;
                                    }
                                }
                            }

                            textSep = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator.Length;
                            if (strDecimal == null && strGroup == null && i <= sb.Length - textSep && sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator)
                            {
                                var groupSizes = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSizes;
                                if (groupSizes != null && groupSizes.Length == 1 && groupSizes[0] > 0)
                                {
                                    int posGroupAfter = 1 + groupSizes[0];
                                    if (i < posGroupAfter && (i + posGroupAfter == sb.Length || (i + posGroupAfter < sb.Length && (sb.ToString(i + posGroupAfter, textSep) == System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator || sb.ToString(i + posGroupAfter, textSep) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator))))
                                    {
                                        strGroup = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator;
                                        i += textSep - 1;
                                        continue;
                                    }
                                }
                            }

                            // A decimal separator is accepted when no group separator was seen, or
                            // when it sits within NumberDecimalDigits + 1 places of the end; in
                            // "1,234.5" the point at 5 passes since 5 + 2 + 1 >= 7.
                            textSep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.Length;
                            if (strDecimal == null && i <= sb.Length - textSep && sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                            {
                                int decimalDigits = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalDigits;
                                if (strGroup == null || (decimalDigits > 0 && (i + decimalDigits + 1) >= sb.Length))
                                {
                                    strDecimal = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                    i += textSep - 1;
                                    continue;
                                }
                            }

                            textSep = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator.Length;
                            if (strDecimal == null && i <= sb.Length - textSep && sb.ToString(i, textSep) == System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                            {
                                int decimalDigits = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalDigits;
                                if (strGroup == null || (decimalDigits > 0 && (i + decimalDigits + 1) >= sb.Length))
                                {
                                    strDecimal = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
                                    i += textSep - 1;
                                    continue;
                                }
                            }

                            nRealChars++;
                        }
                    }

                    // Any character not accounted for means the text is not a number.
                    if (nRealChars != 0)
                        return string.Empty;

                    // Symbols are normalized to "%" and "$", group separators removed and the
                    // decimal separator made invariant, so "1,234.5" becomes "1234.5".
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol, "%");
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol, "$");
                    if (!string.IsNullOrEmpty(strGroup) && strGroup != strDecimal && strGroup != System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                        sb.Replace(strGroup, string.Empty);
                    if (!string.IsNullOrEmpty(strDecimal) && strDecimal != System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                        sb.Replace(strDecimal, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                    sb.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Feeds a field's value to the string normalizer: strings have group separators stripped
        /// for decimals and CRLF reduced to LF, doubles are first printed as currency, and other
        /// values give an empty string.
        /// </summary>
        private string ToText(ObjectField of, Type type)
        {
            if (of.Value == null)
                return string.Empty;

            var t = new System.Text.StringBuilder();

            if (of.Value is string)
            {
                t.Append(of.Value.ToString());

                if (type == typeof(decimal))
                    t.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, string.Empty);

                t.Replace("\r\n", "\n");
            }
            else if (of.Value is double)
            {
                t.Append(((double)of.Value).ToString("c"));
            }

            return ToText(t.ToString(), type);
        }

        /// <summary>
        /// Optional sign, digits with at most one '.', then an optional '%'; it also matches "" and
        /// ".", which callers exclude.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex RegexNumber = new System.Text.RegularExpressions.Regex("^((?'sign'\\+|\\-|)(?'num'\\d*\\.?\\d*)(?'unit'%)?)$", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
        /// <summary>
        /// Like RegexNumber, with an optional "$" before the sign or after the digits and no
        /// percent.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex RegexCurrency = new System.Text.RegularExpressions.Regex("^((?'cur'\\$|)(?'sign'\\+|\\-|)(?'num'\\d*\\.?\\d*)(?'unit'\\$|)?)()$", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

        #region Format
        /// <summary>
        /// Reads a number from a field's text and returns a format name or pattern, with the parsed
        /// number in value. "007" gives "000", "42%" gives "0%" with 0.42, "3.125" gives "0.000",
        /// and ".5" gives "0.00" because splitting leaves one part.
        /// </summary>
        private string GetNumberFormat(ObjectField of, out double value)
        {
            value = default(double);
            string format = string.Empty;

            string decSeparator = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
            string s = ToText(of, typeof(decimal)).TrimEnd();
            if (s.Length > 0)
            {
                try
                {
                    if (RegexNumber.Match(s).Success && (!s.Equals(decSeparator)))
                    {
                        bool isdec = s.IndexOf(decSeparator) > -1;

                        s = s.TrimEnd();
                        bool p = s[s.Length - 1] == '%';
                        if (!isdec)
                        {
                            // A leading zero keeps the digit count in the pattern.
                            if (s[0] == '0')
                                format = p ? new String('0', s.Length - 1) + "%" : new String('0', s.Length);
                            else
                                format = p ? "0%" : "0";
                        }
                        else
                        {
                            string decCurrency = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                            s = s.Replace(decSeparator, decCurrency);
                            string[] sNumbers = s.Split(new string[] { decCurrency }, StringSplitOptions.RemoveEmptyEntries);
                            string text = new String('0', sNumbers.Length == 2 ? sNumbers[1].TrimEnd('%').Length : 2);
                            format = p ? string.Format("0.{0}%", text) : string.Format("0.{0}", text);
                        }

                        if (p)
                            s = s.Substring(0, s.Length - 1);
                        value = Convert.ToDouble(s);
                        if (p)
                            value /= 100.0;
                    }

                    // Dollar amounts use the currency path: "($5)" normalizes to "-$5", parses to
                    // -5, and gives "currencyUSA" because the original text contains '$'.
                    if (format == string.Empty)
                    {
                        string euro = "$";
                        string o = of.Value != null ? of.Value.ToString() : string.Empty;
                        if (RegexCurrency.Match(s.Trim(new char[] { '-', '+', '(', ')' })).Success &&
                            (!s.Equals(decSeparator)) && (!s.Equals(euro + decSeparator)))
                        {
                            //modifying the current text to remove all non-numeric characters 
                            // '$' and ',' (localSeparator - in German for instance)
                            System.Text.StringBuilder t = new System.Text.StringBuilder(s.Trim());
                            t.Replace(euro, string.Empty).Replace("$", string.Empty);
                            // replacing a local decimal separator by a decimal separator of a default invariant culture, since this text will be converted back to a number by invariant culture rules
                            t.Replace(decSeparator, System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                            value = Convert.ToDouble(t.ToString());
                            format = o.IndexOf('$') != -1 ? "currencyUSA" : "currency";
                        }
                    }
                }
                catch (FormatException)
                {
                    format = string.Empty;
                }
            }

            return format;
        }

        static readonly System.Text.RegularExpressions.Regex RegexDate = new System.Text.RegularExpressions.Regex("^((?'month'\\d{1,2})/(?'day'\\d{1,2})/(?'year'\\d{2,4})?)$", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
        static readonly System.Text.RegularExpressions.Regex RegexDateTime = new System.Text.RegularExpressions.Regex("^((?'month'\\d{1,2})/(?'day'\\d{1,2})/(?'year'\\d{2,4}) (?'hour'\\d{1,2}):(?'minute'\\d{1,2}):(?'second'\\d{1,2})?)$", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
        /// <summary>
        /// Returns "date" for month/day/year text, a fixed date-time pattern for text that also has
        /// a time, and an empty string otherwise; the date-only check runs first.
        /// </summary>
        private string GetDateTimeFormat(ObjectField of)
        {
            string format = string.Empty;

            string s = ToText(of, typeof(DateTime));

            if (s.Length > 0)
            {
                try
                {
                    if (RegexDate.Match(s).Success)
                    {
                        format = "date";
                    }
                    else if (RegexDateTime.Match(s).Success)
                    {
                        format = "M/D/YY H:mm";
                    }
                }
                catch (FormatException)
                {
                    format = string.Empty;
                }
            }

            return format;
        }


        /// <summary>
        /// The invariant currency symbol maps to "$"; symbols with non-ASCII characters or a '.'
        /// are wrapped in double quotes, so "€" becomes "\"€\"".
        /// </summary>
        private static string GetCurrencySymbol(System.Globalization.NumberFormatInfo nfi)
        {
            if (nfi.CurrencySymbol == System.Globalization.CultureInfo.InvariantCulture.NumberFormat.CurrencySymbol)
                return "$";

            var s = new System.Text.StringBuilder(nfi.CurrencySymbol);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] > 127 || s[i] == '.')
                {
                    s.Insert(0, '\"').Append('\"');
                    return s.ToString();
                }
            }

            return nfi.CurrencySymbol;
        }

        /// <summary>
        /// Builds a currency format from the culture's group sizes, decimals and patterns. Group
        /// sizes [3] give "#,##0" and [3, 2] give "#,##,##0"; with two decimals and pattern 0 for
        /// both signs the result is "$#,##0.00;($#,##0.00)".
        /// </summary>
        internal static string GetCurrencyFormat(System.Globalization.NumberFormatInfo nfi)
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            foreach (int groupSize in nfi.CurrencyGroupSizes)
            {
                if (s.Length > 0)
                    s.Insert(0, new string('#', groupSize));
                else
                    s.Append('#', groupSize - 1).Append('0');
                s.Insert(0, ',');
            }
            s.Insert(0, '#');

            if (nfi.CurrencyDecimalDigits > 0)
                s.Append('.').Append('0', nfi.CurrencyDecimalDigits);

            string t = s.ToString();

            switch (nfi.CurrencyPositivePattern)
            {
                case 0: s.Insert(0, GetCurrencySymbol(nfi)); break;
                case 1: s.Append(GetCurrencySymbol(nfi)); break;
                case 2: s.Insert(0, ' ').Insert(0, GetCurrencySymbol(nfi)); break;
                case 3: s.Append(' ').Append(GetCurrencySymbol(nfi)); break;
            }

            // The negative section reuses the unsigned digits in t and writes the minus sign
            // escaped as "\-".
            s.Append(';');
            switch (nfi.CurrencyNegativePattern)
            {
                case 0: s.Append('(').Append(GetCurrencySymbol(nfi)).Append(t).Append(')'); break;
                case 1: s.Append('\\').Append('-').Append(GetCurrencySymbol(nfi)).Append(t); break;
                case 2: s.Append(GetCurrencySymbol(nfi)).Append('\\').Append('-').Append(t); break;
                case 3: s.Append(GetCurrencySymbol(nfi)).Append(t).Append('\\').Append('-'); break;
                case 4: s.Append('(').Append(t).Append(GetCurrencySymbol(nfi)).Append(')'); break;
                case 5: s.Append('\\').Append('-').Append(t).Append(GetCurrencySymbol(nfi)); break;
                case 6: s.Append(t).Append('\\').Append('-').Append(GetCurrencySymbol(nfi)); break;
                case 7: s.Append(t).Append(GetCurrencySymbol(nfi)).Append('\\').Append('-'); break;
                case 8: s.Append('\\').Append('-').Append(t).Append(' ').Append(GetCurrencySymbol(nfi)); break;
                case 9: s.Append('\\').Append('-').Append(GetCurrencySymbol(nfi)).Append(' ').Append(t); break;
                case 10: s.Append(t).Append(' ').Append(GetCurrencySymbol(nfi)).Append('\\').Append('-'); break;
                case 11: s.Append(GetCurrencySymbol(nfi)).Append(' ').Append(t).Append('\\').Append('-'); break;
                case 12: s.Append(GetCurrencySymbol(nfi)).Append(' ').Append('\\').Append('-').Append(t); break;
                case 13: s.Append(t).Append('\\').Append('-').Append(' ').Append(GetCurrencySymbol(nfi)); break;
                case 14: s.Append('(').Append(GetCurrencySymbol(nfi)).Append(' ').Append(t).Append(')'); break;
                case 15: s.Append('(').Append(t).Append(' ').Append(GetCurrencySymbol(nfi)).Append(')'); break;
            }

            return s.ToString();
        }

        /// <summary>
        /// Named formats for currency, dates or percent go through full detection; any other format
        /// only replaces the value with the parsed number when parsing succeeds.
        /// </summary>
        private void ExistFormat(ObjectField of)
        {
            if (of.Value == null)
                return;
            object value1 = of.Value;
            string format1 = of.Format.ToLower();
            if (format1.Contains("currency") || format1.Contains("date") || format1.Contains("percent"))
                DetectFormat(of);
            else
            {
                double value;
                string w = GetNumberFormat(of, out value);
                if (!string.IsNullOrWhiteSpace(w))
                    of.Value = value;
            }
        }

        /// <summary>
        /// Only string values are examined: the date check runs first, then the number check, and
        /// the value is replaced only when a usable format results.
        /// </summary>
        private void DetectFormat(ObjectField of)
        {
            if (of.Value == null)
                return;
            object value = of.Value;

            string format = "";

            if (format.Length == 0)
            {
                if (of.Value is string)
                {
                    format = GetDateTimeFormat(of);
                    if (format == "")
                    {
                        double d;
                        format = GetNumberFormat(of, out d);
                        value = d;
                    }
                }
            }

            if (format != null && format.Length > 0)
            {
                string formatLower = format.ToLower();
                // Format names become concrete patterns, while results with no date word and no
                // '#', '0' or "mm" are discarded.
                if (formatLower.IndexOf("percent") > -1)
                    format = "0.00" + System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol;
                else if (formatLower.IndexOf("currencyusa") > -1)
                    format = GetCurrencyFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                else if (formatLower.IndexOf("currency") > -1)
                    format = GetCurrencyFormat(System.Globalization.NumberFormatInfo.CurrentInfo);
                else if (formatLower.IndexOf("long date") <= -1 && formatLower.IndexOf("date") <= -1 && formatLower.IndexOf("#") == -1 && formatLower.IndexOf("0") == -1 && formatLower.IndexOf("mm") == -1)
                    format = "";
            }

            if (format != null && format.Length > 0)
            {
                of.Value = value;
            }
        }
        #endregion
        #endregion

        #region Export Table

        public string SheetName
        {
            get { return _sheetName; }
            set { _sheetName = value; }
        }
        public float FontScaling
        {
            get { return _fontScaling; }
            set { _fontScaling = value; }
        }
        /// <summary>
        /// Gets or sets the tolerance used to place objects into rows and columns. Must be between 0 and 20.
        /// </summary>
        public int Tolerance
        {
            get { return _tolerance; }
            set
            {
                // Values outside 0 to TwipsPerPoint, that is 0 to 20, are rejected.
                if (value < 0 || value > (TwipsPerPoint))
                    throw new ArgumentException(Strings.XlsFilterInvalidToleranceValue, "Tolerance");
                _tolerance = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets a value that determines the export provider that the filter belongs to.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            // Identifies this filter as the CSV provider.
            get { return ExportProvider.CsvExportProvider; }
        }
    }
}
