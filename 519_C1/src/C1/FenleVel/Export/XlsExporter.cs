/*
 * Exports a print document to an XLS or XLSX workbook along one of two paths chosen in
 * InternalExport. When the exporter is paginated, each page's metafile goes to a CellGrid builder
 * that parses its EMF+ records, and HandleEmfPlusRecord turns embedded comment records into
 * hyperlinks before the builder writes the file. Otherwise a C1XLBook is filled in one of two
 * ways: from plain texts laid out row by row (BuildBodyAsTable, data only), or by BuildBodyAsWord,
 * which walks the render-object tree and collects CellEntry records positioned in twips. Those
 * entries share layout state held in fields: the current style, the last cell, origin offsets,
 * cursors and boundary lists. They then pass through ApplyGridSizes, UpdateSheetData and WriteData
 * in that order, because each step relies on the sizes or indices set by the one before.
 */
namespace C1.FenleVel.Export
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.IO;
    using System.Drawing.Imaging;
    using C1.FenleVel;
    using C1.FenleVel.Scripting;
    using ZenraFen;
    using C1.Win;
    using C1.FenleVel.Export.Xls;
    // the newer Excel book's names for the line style and alignment enums 389 builds as ...Enum
    using XLLineStyle = C1.ZenraFen.XLLineStyleEnum;
    using XLAlignHorz = C1.ZenraFen.XLAlignHorzEnum;
    using XLAlignVert = C1.ZenraFen.XLAlignVertEnum;
    using XLPattern = C1.ZenraFen.XLPatternEnum;
    using LongOperationEventArgs = C1.FenleVel.LongOperationEventArgs;

    #region Exporter
    /// <summary>Represents a Microsoft Excel book file exporter.</summary>
    public partial class XlsExporter : ComplexExporter
    {
        #region Constants

        /// <summary>
        /// Serves as the one-pixel threshold for line widths in both TranslateLine overloads. It is
        /// also the base of the snapping distance in CorrectColWidths and of the matching precision
        /// in UpdateSheetData.
        /// </summary>
        private const int TwipPerPixel = 20;
        /// <summary>
        /// Converts twips to inches for the sheet's print margins. GetImageSizeTwips also uses it
        /// to turn an image's pixel size into twips through the image's DPI.
        /// </summary>
        private const int TwipPerInch = 1440;
        /// <summary>
        /// Subtracted from each document margin, in twips, before the margin becomes a sheet print
        /// margin, with the result clamped at zero. For example, a 1440-twip margin becomes (1440 -
        /// 504) / 1440 = 0.65 inch.
        /// </summary>
        private const int _defaultIndent = 504;
        /// <summary>
        /// Multiplies every twip coordinate and size the exporter computes. At 1 these scales leave
        /// values unchanged, so the surrounding Math.Round calls only round to whole twips.
        /// </summary>
        internal const float DefaultScaleX = 1f;
        internal const float DefaultScaleY = 1f;

        #endregion

        #region Fields

        /// <summary>
        /// Backing value of PagePerSheet. The cell-building code reads this field directly, without
        /// the Paginated check in the property getter, to decide whether each page gets its own
        /// sheet.
        /// </summary>
        private bool _pagePerSheet;
        /// <summary>
        /// Keyed by page index. In page-per-sheet mode the value is the XLSheet that receives that
        /// page; otherwise it is a Point giving the page's offset in twips on the single sheet.
        /// BuildBodyAsWord fills it before any content is handled.
        /// </summary>
        private Hashtable _sheetPosition;
        /// <summary>
        /// Maps a page's horizontal tile index to the furthest right cell edge seen on that tile.
        /// It is created at the start of HandleRenderTable and set to null at its end, so only
        /// table content reads it.
        /// </summary>
        private Hashtable _columnPosition;
        /// <summary>
        /// Holds every CellEntry collected while walking the document, in the order added. The
        /// later passes map, style and write these entries in this same order.
        /// </summary>
        private ArrayList _rowCacheInfo;
        /// <summary>
        /// Holds render objects set aside during the page walk, either fitting objects or objects
        /// with no exportable content. HandleReflowedFragments exports them as pictures after the
        /// walk.
        /// </summary>
        private ArrayList _reflowedBodyObjects;
        /// <summary>
        /// Holds render objects already dispatched in the page loop, so an object whose fragments
        /// appear on several pages is handled once.
        /// </summary>
        private ArrayList _reflowedObjects;
        /// <summary>
        /// The most recently created CellEntry, whether or not it was added. Handlers read its
        /// Right and Bottom to move the layout cursors, and BuildBodyAsWord records it as the
        /// target of anchors and page bookmarks.
        /// </summary>
        private CellEntry _cacheCell;
        private C1XLBook _xlsBook;
        /// <summary>
        /// The sheet currently receiving cells. In page-per-sheet mode it switches to the page's
        /// sheet as fragments of each page are handled.
        /// </summary>
        private XLSheet _xlsSheet;
        /// <summary>
        /// The style being built up for the next cell. Handlers pass it in as a base to inherit
        /// from, and set it to null to start a fresh style.
        /// </summary>
        private XLStyle _outStyle;
        /// <summary>
        /// Horizontal layout cursor in twips. The rich-text handlers place the next item at this
        /// left edge and move it to the right edge of the item just placed.
        /// </summary>
        private int _rowIndex;
        /// <summary>
        /// Vertical layout cursor in twips. It moves to the bottom of the last cell when a
        /// rich-text paragraph or table row ends, or when a table ends.
        /// </summary>
        private int _colnumber;
        /// <summary>
        /// _leftTable and _topTable are the origin offsets, in twips, added to the coordinates of
        /// nested content. Areas, tables and rich text save them, replace them with their own
        /// origin, and restore them afterwards.
        /// </summary>
        private int _leftTable;
        private int _topTable;
        /// <summary>
        /// Row and column of the next value written in data-only mode. AddCachedCell also
        /// overwrites them from each cell that already has a grid position.
        /// </summary>
        private int _dataRowCount;
        private int _colWidthId;
        /// <summary>
        /// _leftPage, _topPage, _rightOffset and _bottomOffset hold the page margins in twips, set
        /// by SetBookPageParams. AddCachedCell subtracts the left and top margins so cell positions
        /// are measured from the printable area.
        /// </summary>
        private int _leftPage;
        private int _topPage;
        private int _rightOffset;
        private int _bottomOffset;
        /// <summary>
        /// Page width and height in twips. They cap the size of fragments rendered as pictures.
        /// </summary>
        private int _page_width_tw;
        private int _page_height_tw;
        /// <summary>
        /// Added to each source font size in points, and the result is truncated to a whole size.
        /// </summary>
        private float _fontScaling;
        private bool _detectFormats;
        /// <summary>
        /// Counts pages processed in paginated mode. In the other mode, areas, tables and rich text
        /// set it to their first fragment's page index while they are handled and restore it
        /// afterwards.
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// Resolution of the page metafile being processed.
        /// </summary>
        private float _hr;
        private float _vr;
        /// <summary>
        /// The hyperlink decoded from the last start-of-link comment record in the page metafile.
        /// </summary>
        private C1Hyperlink _hyperlink;
        private C1MetafileInfo _metafileInfo;
        /// <summary>
        /// Maps an anchor name or page bookmark key to the CellEntry that was current when it was
        /// registered. GetHyperlink resolves "#name" links through it, and the first entry for a
        /// key is kept.
        /// </summary>
        private Dictionary<string, CellEntry> _sheetBookmarks;
        private bool _dataOnly;
        private bool _parseEmfPlus;
        /// <summary>
        /// Sorted row and column boundary coordinates in twips, each list seeded with 0 by Clear.
        /// ApplyGridSizes turns the differences between neighbouring values into row heights and
        /// column widths.
        /// </summary>
        private List<int> _rowHeightArray;
        private List<int> _colWidthArray;
        /// <summary>
        /// Number of tables handled so far. Once it is nonzero, AddGridLines uses the coarser
        /// snapping distance for every cell.
        /// </summary>
        private int _tableCounter;
        /// <summary>
        /// Counts cells added with a known row and column, and is reset at the start of each table.
        /// When it equals the number of cached cells, BuildBodyAsWord skips UpdateSheetData.
        /// </summary>
        private int _reExportCounter;
        private XlsBookContentEnum _bookContentEnum;
        private CellGrid _xlsBookBuilder;
        private bool _detectDataType;
        /// <summary>
        /// Match tolerance used for cell size and data-row detection. The Tolerance property keeps
        /// it within 0 to 10.
        /// </summary>
        private int _tolerance;
        /// <summary>
        /// These three fields hold the page index, column index and page bounds of the last
        /// fragment seen in data-only mode. CompareToPrev compares the next fragment against them.
        /// </summary>
        private int _prevFragmentPageIndex;
        private int _prevFragmentColumnIndex;
        private RectangleD _prevFragmentRect;

        #endregion

        #region Inner Definitions

        /// <summary>
        /// Describes one pending workbook cell: its target sheet, style, value and optional
        /// hyperlink. It is placed either by a rectangle in twips (Left, Top, Width, Height) or by
        /// grid indices and spans (Row, Column, RowSpan, ColumnSpan); the indices stay -1 until
        /// known.
        /// </summary>
        class CellEntry
        {
            ZenraFen.XLSheet _sheet;
            ZenraFen.XLStyle _style;
            object _value;
            string _href;
            int _left;
            int _top;
            int _width;
            int _height;
            bool _use;
            int _rowFrom;
            int _colFrom;
            int _rowCount;
            int _colCount;
            /// <summary>
            /// _split backs IsCovered and _reExport backs IsPrimary.
            /// </summary>
            bool _split = false;
            bool _reExport = false;

            /// <summary>
            /// Creates an entry with no value and no rectangle. The clamping setters store Left and
            /// Top as -1 and the size as 0.
            /// </summary>
            internal CellEntry(ZenraFen.XLStyle style)
                : this(style, null, -1, -1, 0, 0)
            {
            }

            internal CellEntry(ZenraFen.XLStyle style, object value)
                : this(style, value, -1, -1, 0, 0)
            {
            }

            /// <summary>
            /// Style is assigned first because its setter rejects null. The rectangle goes through
            /// the clamping setters, and Row and Column start at -1, meaning the entry is not yet
            /// placed on the grid.
            /// </summary>
            internal CellEntry(ZenraFen.XLStyle style, object value, int x, int y, int width, int height)
            {
                Style = style;
                _use = true;
                _rowFrom = _colFrom = -1;

                Left = x;
                Top = y;
                Width = width;
                Height = height;
            }

            public ZenraFen.XLSheet Sheet
            {
                get
                {
                    return _sheet;
                }
                set
                {
                    // A sheet must always be supplied. Callers assign it before Row and Column so
                    // the range checks in those setters use the book's compatibility mode.
                    if (value == null)
                        throw new ArgumentException("Need real Excel sheet.");
                    _sheet = value;
                }
            }

            public ZenraFen.XLStyle Style
            {
                get
                {
                    return _style;
                }
                set
                {
                    if (value == null)
                        throw new ArgumentException("Need real Excel style.");
                    _style = value;
                }
            }

            public object Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    // Null, strings, booleans, images and exceptions are stored as given. Any
                    // other value must unbox as a double, so a boxed int such as 5 fails the cast
                    // and surfaces as an ArgumentException.
                    if (value == null || value is string
                        || value is bool || value is Image
                        || value is Exception)
                    {
                        _value = value;
                        return;
                    }
                    try
                    {
                        double v = (double)value;
                        _value = v;
                    }
                    catch
                    {
                        throw new ArgumentException("Not Excel cell value.");
                    }
                }
            }

            public string Hyperlink
            {
                get
                {
                    // Gives an empty string instead of null, so callers can test Length directly.
                    if (_href != null)
                        return _href;
                    else
                        return "";
                }
                set
                {
                    _href = value;
                }
            }

            public int Left
            {
                get
                {
                    return _left;
                }
                set
                {
                    // Clamped at -1, so -1 keeps meaning an unknown position and nothing lower is
                    // stored. For example, after AddCachedCell subtracts a 1440-twip margin from a
                    // Left of 1000, -440 becomes -1.
                    _left = Math.Max(-1, value);
                }
            }

            public int Top
            {
                get
                {
                    return _top;
                }
                set
                {
                    _top = Math.Max(-1, value);
                }
            }

            public int Width
            {
                get
                {
                    return _width;
                }
                set
                {
                    // Negative sizes, for example after spacing is subtracted from a small box,
                    // are stored as 0.
                    _width = Math.Max(0, value);
                }
            }

            public int Height
            {
                get
                {
                    return _height;
                }
                set
                {
                    _height = Math.Max(0, value);
                }
            }

            public int Right
            {
                get
                {
                    // Right is Left plus Width, never below -1. Bottom below follows the same rule
                    // for Top plus Height.
                    return Math.Max(-1, _left + _width);
                }
            }

            public int Bottom
            {
                get
                {
                    return Math.Max(-1, _top + _height);
                }
            }

            /// <summary>
            /// Set for the entry that stands for a whole table cell. A later object inside the same
            /// table cell is marked covered instead of primary.
            /// </summary>
            public bool IsPrimary
            {
                get
                {
                    return _reExport;
                }
                set
                {
                    _reExport = value;
                }
            }

            /// <summary>
            /// Covered entries add no row or column boundaries in AddCachedCell.
            /// </summary>
            public bool IsCovered
            {
                get
                {
                    return _split;
                }
                set
                {
                    _split = value;
                }
            }

            public int Row
            {
                get
                {
                    return _rowFrom;
                }
                set
                {
                    // The allowed range follows the book's mode: rows 0 to 65535 in legacy mode
                    // and 0 to 1048575 in the newer mode. An entry without a sheet falls back to
                    // the legacy limits.
                    switch (_sheet != null && _sheet.Book != null ? _sheet.Book.CompatibilityMode : CompatibilityMode.Excel2003)
                    {
                        case CompatibilityMode.Excel2003:
                            if (value < 0 || value > 65535)
                                throw new ArgumentOutOfRangeException();
                            break;
                        case CompatibilityMode.Excel2007:
                            if (value < 0 || value > 1048575)
                                throw new ArgumentOutOfRangeException();
                            break;
                    }
                    _rowFrom = value;
                }
            }

            public int Column
            {
                get
                {
                    return _colFrom;
                }
                set
                {
                    // Columns may be 0 to 255 in legacy mode and 0 to 18277 in the newer mode.
                    switch (_sheet != null && _sheet.Book != null ? _sheet.Book.CompatibilityMode : CompatibilityMode.Excel2003)
                    {
                        case CompatibilityMode.Excel2003:
                            if (value < 0 || value > 255)
                                throw new ArgumentOutOfRangeException();
                            break;
                        case CompatibilityMode.Excel2007:
                            if (value < 0 || value > 18277)
                                throw new ArgumentOutOfRangeException();
                            break;
                    }
                    _colFrom = value;
                }
            }

            /// <summary>
            /// Export object cells?
            /// </summary>
            public bool WriteValue
            {
                // When false, WriteData does not write the value. It instead copies the style into
                // every cell of the span and places an image value as a picture shape. When true,
                // the value is written and the span is merged.
                get
                {
                    return _use;
                }
                set
                {
                    _use = value;
                }
            }

            public int RowSpan
            {
                get
                {
                    // An unset span reads as 1.
                    return Math.Max(1, _rowCount);
                }
                set
                {
                    switch (_sheet != null && _sheet.Book != null ? _sheet.Book.CompatibilityMode : CompatibilityMode.Excel2003)
                    {
                        case CompatibilityMode.Excel2003:
                            // The span must fit between the start row and the last sheet row. For
                            // example, with Row 65530 in legacy mode the largest span is 65536 -
                            // 65530 = 6.
                            if (value < 1 || value > 65536 - _rowFrom)
                                throw new ArgumentOutOfRangeException();
                            break;
                        case CompatibilityMode.Excel2007:
                            if (value < 1 || value > 1048576 - _rowFrom)
                                throw new ArgumentOutOfRangeException();
                            break;
                    }
                    _rowCount = value;
                }
            }

            public int ColumnSpan
            {
                get
                {
                    return Math.Max(1, _colCount);
                }
                set
                {
                    switch (_sheet != null && _sheet.Book != null ? _sheet.Book.CompatibilityMode : CompatibilityMode.Excel2003)
                    {
                        case CompatibilityMode.Excel2003:
                            // Likewise, in legacy mode an entry at column 250 can span at most 256
                            // - 250 = 6 columns.
                            if (value < 1 || value > 256 - _colFrom)
                                throw new ArgumentOutOfRangeException();
                            break;
                        case CompatibilityMode.Excel2007:
                            if (value < 1 || value > 18278 - _colFrom)
                                throw new ArgumentOutOfRangeException();
                            break;
                    }
                    _colCount = value;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>Creates a new exporter.</summary>
        public XlsExporter()
        {
            // This list is created once here, while Clear recreates the other collections and
            // resets the defaults.
            _reflowedObjects = new System.Collections.ArrayList();
            _detectFormats = true;
            _pageCount = 0;
            Clear();
        }

        #endregion

        #region Base Clases Methods/Properties

        /// <summary>
        /// Font scaling.
        /// By default fonts in the exported document are one point less than ones
        /// in the original document in some cases.
        /// Use this property to scale all fonts in the exported document.
        ///</summary>
        public float FontScaling
        {
            // The value is added to each font size in points, then truncated with a minimum of 1.
            // For example, 9.5 pt with scaling 1 gives size 10.
            get
            {
                return _fontScaling;
            }
            set
            {
                _fontScaling = value;
            }
        }

        /// <summary>Represents one page per one sheet option.</summary>
        public bool PagePerSheet
        {
            get
            {
                // The getter reports false whenever the exporter is not paginated, whatever value
                // was set.
                if (this.Paginated == false)
                    return false;
                return _pagePerSheet;
            }
            set
            {
                _pagePerSheet = value;
            }
        }

        /// <summary>Detect cell format of numbers and dates.</summary>
        public bool DetectFormats
        {
            get
            {
                // Reports true whenever the exporter is paginated. WriteData calls SetFormat only
                // while this property is true.
                return (this.Paginated == true) ? true : _detectFormats;
            }
            set
            {
                _detectFormats = value;
            }
        }

        /// <summary>
        /// Tip that describes what content will be in exportable excel file:
        /// Document text as individual cells or Document text as paragraphs (text objects and splitted tables).
        /// </summary>
        public XlsBookContentEnum BookContent
        {
            get
            {
                return _bookContentEnum;
            }
            set
            {
                _bookContentEnum = value;
            }
        }

        /// <summary>Detect data type of cell values (numbers, date etc).</summary>
        public bool DetectDataType
        {
            get { return _detectDataType; }
            set { _detectDataType = value; }
        }

        /// <summary>You can set (from 0 to 10) tolerance while exporting for establishing of dataType.</summary>
        public int Tolerance
        {
            // Read as a twip distance when cell sizes are checked, and in page-bounds units when
            // CompareToPrev compares fragments.
            get { return _tolerance; }
            set
            {
                // The range is 0 to 10 inclusive. The options form's value also passes through
                // this check when it is copied back.
                if (value < 0 || value > 10)
                    throw new ArgumentException("Value must be from [0] to [10]", "Tolerance");

                _tolerance = value;
            }
        }

        /// <summary>Set to export only data (ignoring displayed objects) when layout is table-based.</summary>
        public bool DataOnly
        {
            // Reports false under fixed positioning, whatever value was stored.
            get { return !this.FixedPositioning ? _dataOnly : false; }
            set { _dataOnly = value; }
        }

        /// <summary>Set to true to parse vector images.</summary>
        public bool ParseEmfPlus
        {
            get
            {
                // Vector parsing applies only on the paginated path, so the getter reports false
                // otherwise.
                if (this.Paginated == false)
                    return false;
                else
                    return _parseEmfPlus;
            }
            set
            {
                _parseEmfPlus = value;
            }
        }

        /// <summary>
        /// Every coordinate and size the exporter computes is in twips.
        /// </summary>
        internal override UnitTypeEnum ExportUnit { get { return UnitTypeEnum.Twip; } }

        #endregion

        #region ComplexExporter methods

        /// <summary>
        /// Copies properties from this exporter to an options form.
        /// </summary>
        /// <param name="f">Options form.</param>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            // The cast throws InvalidCastException unless the form is an XlsOptionsForm.
            // PagePerSheet and DataOnly are read through their getters, so the form sees false
            // when those getters force it.
            base.CopyPropertiesToOptionsForm(f);
            XlsOptionsForm form = (XlsOptionsForm)f;
            form.BookContent = this.BookContent;
            form.FontScaling = this.FontScaling;
            form.Tolerance = this.Tolerance;
            form.PagePerSheet = this.PagePerSheet;
            form.DataOnly = this.DataOnly;
        }

        /// <summary>
        /// Copies properties from an options form to this exporter.
        /// </summary>
        /// <param name="f">Options form.</param>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            // Tolerance goes through its range-checked setter, so an out-of-range value from the
            // form throws ArgumentException.
            base.CopyPropertiesFromOptionsForm(f);
            XlsOptionsForm form = (XlsOptionsForm)f;
            this.BookContent = form.BookContent;
            this.FontScaling = form.FontScaling;
            this.Tolerance = form.Tolerance;
            this.PagePerSheet = form.PagePerSheet;
            this.DataOnly = form.DataOnly;
        }

        /// <summary>
        /// Specifies an object that represents the file format of this exporter.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // The OpenXmlDocument flag selects the XLSX provider; otherwise the XLS provider
                // is used.
                return !OpenXmlDocument ? ExportProviders.XlsExportProvider : ExportProviders.XlsxExportProvider;
            }
        }

        /// <summary>
        /// Processes the given page.
        /// </summary>
        /// <param name="pageImage">Exported page image.</param>
        /// <param name="metafileInfo">Metafile info.</param>
        /// <param name="pageNo"></param>
        /// <param name="firstPage"></param>
        protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
            // Turns the page number into a zero-based index by subtracting the document's smallest
            // page number, or 1 when there is no print document. For example, page 3 with
            // MinPageNo 1 gives index 2.
            CurrentPage = pageNo - (_printDocument != null ? _printDocument.Pages.MinPageNo : 1);
            if (!firstPage)
            {
                // Each page after the first moves the builder on before its records are parsed, so
                // pages don't overlap.
                _xlsBookBuilder.NextPage();
            }
            _pageCount++;
            _hr = pageImage.HorizontalResolution;
            _vr = pageImage.VerticalResolution;
            _metafileInfo = metafileInfo;

            // The bookmark key combines the page number with the running page count.
            _xlsBookBuilder.BookmarkPage = GetNewPageBookmark(pageNo, _pageCount);
            _xlsBookBuilder.PageSize = GraphicsUtils.GetImageSize(pageImage, UnitTypeEnum.Point, 0f, 0f);
            // The handler is attached before ProcessEmfPlus so that hyperlink comment records
            // inside this page are seen while it is parsed.
            _xlsBookBuilder.emfHandler = new CellGrid.RecordHandler(HandleEmfPlusRecord);
            _xlsBookBuilder.ProcessEmfPlus(pageImage, _xlsBookBuilder.PageBounds, ParseEmfPlus);

            // With one sheet per page, each page is closed as soon as it is parsed. Otherwise
            // InternalExport breaks once after the last page.
            if (PagePerSheet)
            {
                _xlsBookBuilder.BreakPage();
            }
        }

        /// <summary>
        /// Saves the book to a randomly named file in the temp folder, then copies it into the
        /// stream. The finally block deletes the file whether or not saving succeeded.
        /// </summary>
        private static void Save(C1XLBook book, Stream output, bool xlsx)
        {
            string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                book.Save(tmp, xlsx ? FileFormat.OpenXml : FileFormat.Biff8);
                SaveToStream(tmp, output);
            }
            finally
            {
                File.Delete(tmp);
            }
        }

        /// <summary>
        /// Same temp-file round trip as the book overload, for output built by CellGrid.
        /// </summary>
        private static void Save(CellGrid book, Stream output)
        {
            string tmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                book.Export(tmp);
                SaveToStream(tmp, output);
            }
            finally
            {
                File.Delete(tmp);
            }
        }

        /// <summary>
        /// Copies the file in 4096-byte chunks, up to the length read when it was opened, and stops
        /// early if Read returns 0. The output stream is only written to; it is not flushed, closed
        /// or rewound.
        /// </summary>
        private static void SaveToStream(string fileName, Stream output)
        {
            using (FileStream input = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byte[] buf = new byte[4096];
                int remaining = (int)input.Length;
                while (remaining > 0)
                {
                    int cb = input.Read(buf, 0, Math.Min(buf.Length, remaining));
                    if (cb == 0) return;
                    output.Write(buf, 0, cb);
                    remaining -= cb;
                }
            }
        }

        /// <summary>
        /// Resets the exporter.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Clears the exporter.
        /// </summary>
        protected override void Clear()
        {
            // Restores per-export state and option defaults: BookContent is Auto, DetectDataType
            // is true and Tolerance is 4. Each boundary list starts with 0 so the first row and
            // first column begin at the sheet's top-left corner.
            base.Clear();
            _reflowedBodyObjects = new System.Collections.ArrayList();
            _sheetBookmarks = new Dictionary<string, CellEntry>();
            _bookContentEnum = XlsBookContentEnum.Auto;
            _detectDataType = true;

            _tableCounter = 0;
            _reExportCounter = 0;
            _rowHeightArray = new System.Collections.Generic.List<int>();
            _rowHeightArray.Add(0);
            _colWidthArray = new System.Collections.Generic.List<int>();
            _colWidthArray.Add(0);
            _tolerance = 4;
        }

        /// <summary>
        /// Exports the document.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalExport()
        {
            // Two independent paths follow. Paginated output works from page metafiles through
            // CellGrid, while the other path builds a C1XLBook from the render-object tree.
            CurrentPage = 0;
            try
            {
                if (this.Paginated)
                {
                    // The document must be generated before its pages are enumerated.
                    EnsureGeneratedDocument();

                    // Build book
                    _xlsBookBuilder = new CellGrid();
                    // The builder receives copies of the options, so changing the exporter's
                    // properties during the export does not affect it.
                    _xlsBookBuilder.PagePerSheet = PagePerSheet;
                    _xlsBookBuilder.Tolerance = Tolerance;
                    _xlsBookBuilder.BookContent = BookContent;
                    _xlsBookBuilder.DetectDataType = DetectDataType;
                    _xlsBookBuilder.FontScaling = FontScaling;

                    // Process pages
                    this.EnumeratePages();

                    // Without one sheet per page, ProcessPage never breaks, so this single break
                    // closes all accumulated pages.
                    if (!PagePerSheet)
                    {
                        _xlsBookBuilder.BreakPage();
                    }

                    // Save whole book
                    if (this.OutputStream != null)
                    {
                        Save(_xlsBookBuilder, this.OutputStream);
                    }
                    else
                    {
                        // The output file name is recorded in OutputFiles before the file is
                        // written.
                        this.OutputFiles.Add(this.OutputFileName);
                        _xlsBookBuilder.Export(this.OutputFileName);
                    }
                }
                else
                {
                    // Create Excel book
                    _xlsBook = new C1XLBook();
                    // OpenXml output switches the book to the newer mode. The CellEntry range
                    // checks read that mode and allow the larger row and column limits.
                    if (OpenXmlDocument)
                        _xlsBook.CompatibilityMode = CompatibilityMode.Excel2007;
                    _xlsSheet = _xlsBook.Sheets[0];

                    // DataOnly writes only texts in reading order; otherwise the layout is
                    // reproduced cell by cell.
                    if (this.DataOnly)
                        BuildBodyAsTable();
                    else
                        BuildBodyAsWord();

                    // Save book
                    if (this.OutputStream != null)
                    {
                        Save(_xlsBook, this.OutputStream, OpenXmlDocument);
                    }
                    else
                    {
                        this.OutputFiles.Add(this.OutputFileName);
                        if (OpenXmlDocument)
                            _xlsBook.Save(this.OutputFileName, FileFormat.OpenXml);
                        else
                            _xlsBook.Save(this.OutputFileName, FileFormat.Biff8);
                    }
                }
            }
            finally
            {
                // Both builders are dropped even when the export throws, so no workbook outlives
                // the call.
                _xlsBookBuilder = null;
                _xlsBook = null;
            }
        }

        /// <summary>
        /// Watches GDI comment records inside a page metafile. One signature value marks the start
        /// of a hyperlink region and carries its target; another marks its end. While a region is
        /// open, the builder's Hyperlink is set, so the cells created from the enclosed drawing
        /// link there. The method always returns true.
        /// </summary>
        bool HandleEmfPlusRecord(CellGrid dx, EmfPlusRecordInfo ri, EmfPlusRecordType rt, int flags, System.IO.BinaryReader br)
        {
            if (rt == EmfPlusRecordType.EmfGdiComment)
            {
                // Skips the leading int before the signature.
                br.ReadInt32();
                UInt32 Signature = br.ReadUInt32();

                if (Signature == 0x88880002)
                {
                    // The device rectangle is read only to move the reader to the character count.
                    ri.ReadDeviceRect(br);
                    // The count is in UTF-16 characters, so twice as many bytes are read; for
                    // example, 10 characters take 20 bytes.
                    Int32 unicount = (int)br.ReadInt32();
                    byte[] unibuff = br.ReadBytes(unicount * 2);
                    string url = System.Text.Encoding.Unicode.GetString(unibuff);
                    // If decoding or target lookup throws, _hyperlink becomes null and the builder
                    // keeps its previous hyperlink.
                    try
                    {
                        _hyperlink = C1Hyperlink.Decode(url);
                        _xlsBookBuilder.Hyperlink = GetLinkTarget(_hyperlink);
                    }
                    catch
                    {
                        _hyperlink = null;
                    }
                }
                else if (Signature == 0x88880003)
                {
                    // The builder's link is cleared only when a hyperlink was decoded earlier;
                    // _hyperlink itself keeps its last value.
                    if (_hyperlink != null)
                        _xlsBookBuilder.Hyperlink = null;
                }
            }
            return true;
        }

        #endregion ComplexExporter methods

        #region Private Methods

        /// <summary>
        /// Factor used for matching precision: 0.2 under fixed positioning, 1.4 otherwise. With
        /// TwipPerPixel 20 it gives UpdateSheetData a precision of 4 or 28 twips, and it also
        /// widens the snapping distance in CorrectColWidths.
        /// </summary>
        private float VisibilityCorrection
        {
            get
            {
                return FixedPositioning ? 0.2f : 1.4f;
            }
        }

        /// <summary>
        /// A missing entry contributes a null value.
        /// </summary>
        private object GetValue(CellEntry info, ZenraFen.XLCell cell)
        {
            return GetValue(info != null ? info.Value : null, cell);
        }

        /// <summary>
        /// Combines what the sheet cell already holds with a new value. An empty cell (null, DBNull
        /// or "") yields the new value unchanged. Otherwise the existing content becomes text and
        /// the new value's text is appended with no separator; for example, existing 5 and new "kg"
        /// give "5kg".
        /// </summary>
        private object GetValue(object valFromSheet, ZenraFen.XLCell cell)
        {
            object v = cell.Value;
            if (v == null || v == System.DBNull.Value || v.Equals(""))
                return valFromSheet;

            string s = "";
            bool space = false;

            if (valFromSheet != null)
                s = valFromSheet.ToString();

            // Numbers go through double and booleans become "1" or "0". A DateTime is converted to
            // UTC before it is formatted. Content of any other type is dropped and only the new
            // value's text is kept.
            if (v is string)
                return (string)v + (space ? Environment.NewLine : "") + s;
            else if (v is Byte || v is SByte || v is Int16 || v is UInt16 || v is Int32 || v is UInt32
                || v is Int64 || v is UInt64 || v is float || v is double || v is decimal)
                return Convert.ToDouble(v).ToString() + (space ? Environment.NewLine : "") + s;
            else if (v is bool)
                return ((bool)v ? "1" : "0") + (space ? Environment.NewLine : "") + s;
            else if (v is DateTime)
            {
                DateTime date = (DateTime)v;
                date = date.ToUniversalTime();
                return date.ToString() + (space ? Environment.NewLine : "") + s;
            }
            else if (v is Exception)
                return ((Exception)v).Message + (space ? Environment.NewLine : "") + s;
            else
                return s;
        }

        /// <summary>
        /// Tabs become eight spaces and fields are replaced through ReplaceFields.
        /// Environment.NewLine is then reduced to a single CR and every CR becomes LF, so a CR LF
        /// pair ends as one LF rather than two.
        /// </summary>
        private string ReplaceSpecialCharacters(string s, C1Hyperlink hyperlink)
        {
            if (s == null || s.Length == 0)
                return "";
            StringBuilder sb = new StringBuilder(s);
            sb.Replace("\t", new string(' ', 8));
            ReplaceFields(sb, hyperlink);
            sb.Replace(Environment.NewLine, "\r");
            sb.Replace('\r', '\n');
            return sb.ToString();
        }

        /// <summary>
        /// Maps a border width and dash style to a workbook line style by width in twips. Zero
        /// gives None, 40 or more gives the thick family, 20 or less the thin family, and anything
        /// between the medium family. For example, a 30-twip solid line gives Medium and a 20-twip
        /// dash-dot line gives ThinDashDotted.
        /// </summary>
        private XLLineStyle TranslateLine(LineDef source)
        {
            int width = (int)W2Twips(source.Width, -1);
            if (width == 0)
                return XLLineStyle.None;

            if (width >= TwipPerPixel * 2)
            {
                switch (source.DashStyle)
                {
                    case DashStyle.Dash:
                        return XLLineStyle.Dashed;
                    case DashStyle.DashDot:
                        return XLLineStyle.MediumDashDotted;
                    case DashStyle.DashDotDot:
                        return XLLineStyle.MediumDashDotDotted;
                    case DashStyle.Dot:
                        return XLLineStyle.Dotted;
                    default:
                        return XLLineStyle.Thick;
                }
            }

            if (width <= TwipPerPixel)
            {
                switch (source.DashStyle)
                {
                    case DashStyle.Dash:
                        return XLLineStyle.Dashed;
                    case DashStyle.DashDot:
                        return XLLineStyle.ThinDashDotted;
                    case DashStyle.DashDotDot:
                        return XLLineStyle.ThinDashDotDotted;
                    case DashStyle.Dot:
                        return XLLineStyle.Dotted;
                    default:
                        return XLLineStyle.Thin;
                }
            }

            switch (source.DashStyle)
            {
                case DashStyle.Dash:
                    return XLLineStyle.MediumDashed;
                case DashStyle.DashDot:
                    return XLLineStyle.MediumDashDotted;
                case DashStyle.DashDotDot:
                    return XLLineStyle.MediumDashDotDotted;
                case DashStyle.Dot:
                    return XLLineStyle.Dotted;
                default:
                    return XLLineStyle.Medium;
            }
        }

        /// <summary>
        /// Gives the sheet cell its own style object by cloning its current style, or creating one,
        /// and assigning it back. Edits to the returned style therefore affect only this cell.
        /// </summary>
        private ZenraFen.XLStyle GetStyle(int row, int col)
        {
            ZenraFen.XLStyle style = _xlsSheet[row, col].Style;
            if (style != null)
                style = (ZenraFen.XLStyle)style.Clone();
            else
                style = new ZenraFen.XLStyle(_xlsBook);
            _xlsSheet[row, col].Style = style;
            return style;
        }

        /// <summary>
        /// Adds an indent only for objects with an explicit X whose fragment lies off its page
        /// position. The indent is X in twips divided by 180 and rounded, and is kept only when
        /// below 9. For example, 720 twips gives indent 4.
        /// </summary>
        private ZenraFen.XLStyle GetStyle(RenderObject ro, ZenraFen.XLStyle style, bool border)
        {
            style = GetStyle(ro.Style, ro.FirstFragment, style, border);

            if (!ro.X.IsAuto)
            {
                RectangleD boundsOnPage = ro.FirstFragment.BoundsOnPage;
                RectangleD bounds = ro.FirstFragment.Bounds;
                if (!ro.Equals(bounds) && bounds.X != boundsOnPage.X)
                {
                    byte indent = (byte)Math.Round(DefaultScaleX * W2Twips((Unit)bounds.X, 0) / 180.0);
                    if (indent < 9)
                        style.Indent = indent;
                }
            }

            return style;
        }

        private ZenraFen.XLStyle GetStyle(Style s, IScriptContext sc)
        {
            return GetStyle(s, sc, null, true);
        }

        private ZenraFen.XLStyle GetStyle(Style s, IScriptContext sc, bool border)
        {
            return GetStyle(s, sc, null, border);
        }

        private ZenraFen.XLStyle GetStyle(
            Style s, IScriptContext sc, ZenraFen.XLStyle style
        )
        {
            return GetStyle(s, sc, style, true);
        }

        /// <summary>
        /// Builds a workbook style from a document style evaluated in a script context. A base
        /// style passed in is cloned, so the caller's copy stays unchanged. Colors, alignment, wrap
        /// and rotation are always set from the source; the font only as described below.
        /// </summary>
        private ZenraFen.XLStyle GetStyle(
            Style s, IScriptContext sc, ZenraFen.XLStyle style, bool border)
        {
            bool changed = style != null;

            if (style != null)
                style = (ZenraFen.XLStyle)style.Clone();
            else
                style = new ZenraFen.XLStyle(_xlsBook);

            System.Drawing.Font f = s.Font;
            style.ForeColor = Utils.FromWpfColor(s.GetColor(sc));
            // Without a base style the font is always rebuilt. With one, the font is rebuilt only
            // when the source font differs, and otherwise the inherited font is kept. The size is
            // (int)(size + FontScaling), with a minimum of 1.
            if (!changed || (f != null && !f.Equals(style.Font)))
            {
                int size = Math.Max((int)(f.Size + _fontScaling), 1);
                XLFontScript script = XLFontScript.None;
                XLUnderlineStyle u = f.Underline ? XLUnderlineStyle.Single : XLUnderlineStyle.None;
                // 389's book keeps a cell's font as a GDI+ font (its colour is the style's ForeColor)
                style.Font = new System.Drawing.Font(f.FontFamily, size, f.Style, GraphicsUnit.Point, f.GdiCharSet);
            }
            System.Drawing.Color bgColor = s.GetBackColor(sc);
            if (!Utils.IsColorEmpty(bgColor))
            {
                // Opaque white is written only when the base style already has a visible
                // background (alpha not 0). This stops white from overwriting a transparent fill;
                // any other non-empty color is always written.
                if (bgColor.A != 255 || bgColor.R != 255 || bgColor.G != 255 ||
                    bgColor.B != 255 || style.BackColor.A != 0)
                {
                    style.BackColor = Utils.FromWpfColor(bgColor);
                }
            }
            else
            {
                // When no back color is given, a solid brush color is used instead; other brush
                // kinds leave the background unchanged.
                SolidBrush bg = s.GetBrush(sc) as SolidBrush;
                if (bg != null)
                {
                    style.BackColor = bg.Color;
                }
            }

            // Unknown horizontal alignment falls back to Left. Unknown vertical alignment becomes
            // Undefined, which MergeStyles treats as "not set".
            switch (s.GetTextAlignHorz(sc))
            {
                case AlignHorzEnum.Left: style.AlignHorz = XLAlignHorz.Left; break;
                case AlignHorzEnum.Center: style.AlignHorz = XLAlignHorz.Center; break;
                case AlignHorzEnum.Right: style.AlignHorz = XLAlignHorz.Right; break;
                case AlignHorzEnum.Justify: style.AlignHorz = XLAlignHorz.Justify; break;
                default: style.AlignHorz = XLAlignHorz.Left; break;
            }

            switch (s.GetTextAlignVert(sc))
            {
                case AlignVertEnum.Top: style.AlignVert = XLAlignVert.Top; break;
                case AlignVertEnum.Center: style.AlignVert = XLAlignVert.Center; break;
                case AlignVertEnum.Bottom: style.AlignVert = XLAlignVert.Bottom; break;
                case AlignVertEnum.Justify: style.AlignVert = XLAlignVert.Justify; break;
                default: style.AlignVert = XLAlignVert.Undefined; break;
            }

            style.WordWrap = s.GetWordWrap(sc);

            style.Rotation = GetRotation(s.GetTextAngle(sc));

            // Table code passes false here and applies borders separately, so inner grid edges can
            // be cleared first.
            if (border)
                SetBordersStyle(style, s, sc);

            return style;
        }

        /// <summary>
        /// Maps a text angle in degrees to the workbook rotation value. Angles from 0 to 90 stay as
        /// they are, angles from -90 to 0 become 90 - angle (-30 gives 120), 90 to 180 stay, 180 to
        /// 270 lose 90, and 270 to 360 lose 270 (300 gives 30). Any other angle gives 0.
        /// </summary>
        private static int GetRotation(float sourceValue)
        {
            if (sourceValue >= 0 && sourceValue <= 90)
            {
                return (int)Math.Round(sourceValue);
            }
            else if (sourceValue < 0 && sourceValue >= -90)
            {
                return (int)Math.Round(90 - sourceValue);
            }
            else if (sourceValue > 90 && sourceValue <= 180)
            {
                return (int)Math.Round(sourceValue);
            }
            else if (sourceValue > 180 && sourceValue <= 270)
            {
                return (int)Math.Round(sourceValue - 90);
            }
            else if (sourceValue > 270 && sourceValue <= 360)
            {
                return (int)Math.Round(sourceValue - 270);
            }
            return 0;
        }

        /// <summary>
        /// Returns the table cell holding the object, checking the object and then each ancestor,
        /// or null outside tables. Callers use this to tell table content, placed by row and
        /// column, from free content, placed by coordinates.
        /// </summary>
        private TableCell GetParentCell(RenderObject ro)
        {
            if (ro.TableCell != null)
                return ro.TableCell;
            while (ro.Parent != null)
            {
                ro = ro.Parent;
                if (ro.TableCell != null)
                {
                    return ro.TableCell;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the primary entry for a table cell. Its grid position comes from the cell's row,
        /// column and spans; its rectangle comes from the cell's page bounds, shifted by the table
        /// origin and, under fixed positioning, shrunk by style spacing. It becomes _cacheCell so
        /// later content in the same cell can be marked covered.
        /// </summary>
        private void GetRowColFromTableCell(TableCell currentCell, IScriptContext sc)
        {
            _outStyle = GetStyle(currentCell.Style, sc, _outStyle);
            _cacheCell = new CellEntry(_outStyle);
            CellEntry cell = _cacheCell;

            UnitTypeEnum unit = _printDocument != null ? _printDocument.ResolvedUnit : UnitTypeEnum.Twip;
            int spacingLeft = 0, spacingTop = 0, spacingRight = 0, spacingBottom = 0;

            Rectangle ccctb = currentCell.Bounds;
            // Sheet is assigned before Row and Column so their range checks use the book's mode.
            cell.Sheet = _xlsSheet;
            cell.IsPrimary = true;
            cell.Row = currentCell.Row;
            cell.Column = currentCell.Col;
            cell.RowSpan = currentCell.SpanRows;
            cell.ColumnSpan = currentCell.SpanCols;

            Style s = currentCell.Style;
            if (FixedPositioning && s != null && s.Spacing != null)
            {
                spacingLeft += (int)Math.Round(DefaultScaleX * W2Twips(s.Spacing.Left, 0));
                spacingTop += (int)Math.Round(DefaultScaleY * W2Twips(s.Spacing.Top, 0));
                spacingRight += (int)Math.Round(DefaultScaleX * W2Twips(s.Spacing.Right, 0));
                spacingBottom += (int)Math.Round(DefaultScaleY * W2Twips(s.Spacing.Bottom, 0));
            }

            RectangleD boundsOnPage = GetBoundsOnPage(currentCell);
            cell.Left = (int)Math.Round(DefaultScaleX * boundsOnPage.Left) + spacingLeft + _leftTable;
            cell.Top = (int)Math.Round(DefaultScaleY * boundsOnPage.Top) + spacingTop + _topTable;
            cell.Width = (int)Math.Round(DefaultScaleX * boundsOnPage.Width) - (spacingLeft + spacingRight);
            cell.Height = (int)Math.Round(DefaultScaleY * boundsOnPage.Height) - (spacingTop + spacingBottom);

            // Generated cells can have empty page bounds. Zero fields are then filled from
            // TableCell.Bounds, with width and height taken from the summed column widths or row
            // heights across the span. For example, two 1440-twip columns give 2880 twips less
            // spacing.
            if (boundsOnPage.IsEmpty)
            {
                // if bounds is empty, use TableCell.Bounds to fill generated TableCell bounds.
                if (cell.Left == 0)
                    cell.Left = (int)Math.Round(DefaultScaleX * W2Twips(unit, ccctb.X)) + _leftTable + spacingLeft;
                if (cell.Top == 0)
                    cell.Top = (int)Math.Round(DefaultScaleY * W2Twips(unit, ccctb.Y)) + _topTable + spacingTop;
                if (cell.Width == 0)
                {
                    int width = 0;
                    for (int x = currentCell.Col; x <= currentCell.LastCol; x++)
                    {
                        TableCol col = currentCell.Table.Cols[x];
                        width += (int)Math.Round(DefaultScaleX * W2Twips(col.Width, 0));
                    }
                    cell.Width = width > 0 ? width : (int)Math.Round(DefaultScaleX * W2Twips(unit, ccctb.Width));
                    cell.Width -= (spacingLeft + spacingRight);
                }
                if (cell.Height == 0)
                {
                    int height = 0;
                    for (int y = currentCell.Row; y <= currentCell.LastRow; y++)
                    {
                        TableRow row = currentCell.Table.Rows[y];
                        height += (int)Math.Round(DefaultScaleY * W2Twips(row.Height, 0));
                    }
                    cell.Height = height > 0 ? height : (int)Math.Round(DefaultScaleY * W2Twips(unit, ccctb.Height));
                    cell.Height -= (spacingTop + spacingBottom);
                }
            }

            // Minimum size for an entry to be kept: Tolerance / 4 under fixed positioning, 2 ×
            // Tolerance otherwise. With the default 4 that is 1 or 8 twips; smaller entries are
            // never added.
            int minRuForReExport = FixedPositioning ? Tolerance / 4 : 2 * Tolerance;
            if (cell.Width >= minRuForReExport && cell.Height >= minRuForReExport)
                AddCachedCell(cell);
        }

        /// <summary>
        /// Turns a paragraph into entries, one pass per fragment. Text runs visible on the
        /// fragment's page are joined into one text entry at the fragment's rectangle. Each inline
        /// image becomes its own image entry, placed after the text measured so far, and the text
        /// gets spaces to cover the image's width. Without page-per-sheet only the first fragment
        /// is handled.
        /// </summary>
        private void GetRowColFromRenderParagraph(RenderParagraph p)
        {
            _outStyle = GetStyle(p.Style, p.FirstFragment, _outStyle);
            TableCell parentCell = GetParentCell(p);

            UnitTypeEnum unit = _printDocument != null ? _printDocument.ResolvedUnit : UnitTypeEnum.Twip;
            foreach (RenderFragment rang in p.Fragments)
            {
                int page = rang.PageArea.Page.Index;
                C1Hyperlink hyperlink = p.Hyperlink;
                StringBuilder text = new StringBuilder();
                int currentLeft = 0;
                int currentTop = 0;
                int currentRight = 0;
                int currentBottom = 0;

                RectangleD frBounds = rang.Bounds;
                int offsetX = 0, offsetY = 0;

                // In page-per-sheet mode the current sheet switches to the page's sheet; otherwise
                // the page's offset on the single sheet is added.
                if (_sheetPosition.Contains(page))
                {
                    if (_pagePerSheet)
                    {
                        _xlsSheet = (ZenraFen.XLSheet)_sheetPosition[page];
                    }
                    else
                    {
                        System.Drawing.Point sheetPos = (System.Drawing.Point)_sheetPosition[page];
                        offsetX += +sheetPos.X;
                        offsetY += +sheetPos.Y;
                    }
                }

                foreach (ParagraphObject po in p.Content)
                {
                    int from = po.FirstFragment != null ? po.FirstFragment.PageIndex : CurrentPage;
                    int to = po.LastFragment != null ? po.LastFragment.PageIndex : from;
                    // The condition is true for any object whose fragments span this page.
                    if (from <= page && page <= to)
                    {
                        if (po is ParagraphText)
                        {
                            _outStyle = GetStyle(po.Style, rang, _outStyle);
                            // A hyperlink on a text run is used only when the paragraph itself has
                            // none; the first such run wins.
                            if (hyperlink == null)
                                hyperlink = po.Hyperlink;
                            string poText;
                            object paraVal;
                            // A calculated value replaces the run's static text.
                            if (po.GetCalculatedValue(0, out paraVal))
                                poText = paraVal as string;
                            else
                                poText = ((ParagraphText)po).Text;
                            text.Append(poText);
                        }
                        else if (po is ParagraphImage)
                        {
                            // Under fixed positioning an inline image makes the whole fragment
                            // export as a picture. The collected text is discarded and the run
                            // loop stops.
                            if (this.FixedPositioning)
                            {
                                ExportFragmentAsPicture(rang);
                                text.Remove(0, text.Length);
                                break;
                            }
                            // prepare cell for image
                            _cacheCell = new CellEntry(_outStyle);
                            CellEntry cell = _cacheCell;
                            cell.Sheet = _xlsSheet;

                            System.Drawing.Image img = ((ParagraphImage)po).Image;
                            cell.Value = img;

                            System.Drawing.Font font = _outStyle.Font;
                            System.Drawing.SizeF spaceSize = CellGrid.MeasureString(" ", font);

                            System.Drawing.SizeF textSize = new System.Drawing.SizeF();
                            textSize = CellGrid.MeasureString(text.ToString(), font);
                            // The image starts at the width of the text so far. Its top is the
                            // height of that text less one line height, so an image on the first
                            // line has offset 0.
                            int left = (int)Math.Round(DefaultScaleX * W2Twips(UnitTypeEnum.Point, textSize.Width));
                            int top = (int)Math.Round(DefaultScaleY * W2Twips(UnitTypeEnum.Point, textSize.Height - spaceSize.Height));

                            // Set the coordinates
                            cell.Left = (int)Math.Round(DefaultScaleX * W2Twips(unit, frBounds.X))
                                + _leftTable + currentLeft + offsetX + left;
                            cell.Top = (int)Math.Round(DefaultScaleY * W2Twips(unit, frBounds.Y))
                                + _topTable + currentTop + offsetY + top;
                            // Image pixel sizes are converted to twips.
                            cell.Width = (int)Math.Round(DefaultScaleX * W2Twips(UnitTypeEnum.Pixel, img.Width));
                            cell.Height = (int)Math.Round(DefaultScaleY * W2Twips(UnitTypeEnum.Pixel, img.Height));

                            // Fill the rest of the line with spaces
                            int newStringCount = (int)Math.Round(cell.Width / (DefaultScaleX * W2Twips(UnitTypeEnum.Point, spaceSize.Width)));
                            text.Append(new String(' ', newStringCount));

                            C1Hyperlink cHyperlink = ((ParagraphImage)po).Hyperlink;
                            if (cHyperlink != null && cHyperlink.LinkTarget != null)
                            {
                                cell.Hyperlink = GetLinkTarget(cHyperlink);
                            }

                            AddCachedCell(cell);
                        }
                    }
                }

                // prepare cell for text
                _cacheCell = new CellEntry(_outStyle);
                CellEntry cell2 = _cacheCell;
                cell2.Sheet = _xlsSheet;
                // Inside a table cell, the text entry takes the table cell's grid position. Free
                // content on a paginated document has the page margins subtracted from its offset
                // instead.
                if (parentCell != null)
                {
                    cell2.Row = parentCell.Row;
                    cell2.Column = parentCell.Col;
                    cell2.RowSpan = parentCell.SpanRows;
                    cell2.ColumnSpan = parentCell.SpanCols;
                }
                else if (this.Paginated)
                {
                    offsetX -= _leftPage;
                    offsetY -= _topPage;
                }
                cell2.Left = (int)Math.Round(DefaultScaleX * W2Twips(unit, frBounds.X)) + _leftTable + currentLeft + offsetX;
                cell2.Top = (int)Math.Round(DefaultScaleY * W2Twips(unit, frBounds.Y)) + _topTable + currentTop + offsetY;
                // The paragraph's own Width and Height are converted, with the fragment's size in
                // twips passed as the second argument of W2Twips.
                cell2.Width = (int)Math.Round(DefaultScaleX * W2Twips(p.Width, (int)W2Twips(unit, frBounds.Width))) - (currentLeft + currentRight);
                cell2.Height = (int)Math.Round(DefaultScaleY * W2Twips(p.Height, (int)W2Twips(unit, frBounds.Height))) - (currentTop + currentBottom);

                Style s = p.Style;
                if (FixedPositioning && s != null && s.Spacing != null)
                {
                    currentLeft += (int)Math.Round(DefaultScaleX * W2Twips(s.Spacing.Left, 0));
                    currentTop += (int)Math.Round(DefaultScaleY * W2Twips(s.Spacing.Top, 0));
                    currentRight += (int)Math.Round(DefaultScaleX * W2Twips(s.Spacing.Right, 0));
                    currentBottom += (int)Math.Round(DefaultScaleY * W2Twips(s.Spacing.Bottom, 0));
                }

                cell2.Value = text.ToString();
                // The hyperlink is written only when it has a target.
                if (hyperlink != null && hyperlink.LinkTarget != null)
                {
                    cell2.Hyperlink = GetLinkTarget(hyperlink);
                }

                int minRuForReExport = FixedPositioning ? Tolerance / 4 : 2 * Tolerance;
                if (cell2.Width >= minRuForReExport && cell2.Height >= minRuForReExport)
                    AddCachedCell(cell2);

                // Without page-per-sheet, only the first fragment of the paragraph is exported.
                if (!_pagePerSheet)
                    break;
            }
        }

        private void GetRowColFromRenderObject(RenderObject ro, object val)
        {
            GetRowColFromRenderObject(ro, val, true, true);
        }

        private void GetRowColFromRenderObject(RenderObject ro, object val, bool use)
        {
            GetRowColFromRenderObject(ro, val, use, true);
        }

        /// <summary>
        /// General placement for a render object. For each fragment on the current page, or on any
        /// page when inside a table cell, it creates _cacheCell with the object's style, rectangle
        /// in twips and value. With createSharedCache false the entry is built but not added;
        /// HandleRenderTable uses this to read the table's origin.
        /// </summary>
        private void GetRowColFromRenderObject(RenderObject ro, object val, bool use, bool createSharedCache)
        {
            _outStyle = GetStyle(ro, _outStyle, true);

            UnitTypeEnum unit = _printDocument != null ? _printDocument.ResolvedUnit : UnitTypeEnum.Twip;

            // For a hyperlink, the foreground color for the link's current state replaces the
            // style's color.
            if (ro.Hyperlink != null)
            {
                // Adds underline for hyperlink.
                C1HyperlinkAttrs attrs = base.GetHyperlinkAttrs(ro.Style, ro.FirstFragment, ro.Hyperlink.State);
                if (attrs is C1HyperlinkTextAttrs)
                {
                    _outStyle.ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attrs).ForeColor);
                    if (((C1HyperlinkTextAttrs)attrs).Underline && _outStyle.Font.Underline)
                    {
                        System.Drawing.Font old = _outStyle.Font;
                        _outStyle.Font = new System.Drawing.Font(old, old.Style | FontStyle.Underline);
                    }
                }
            }

            TableCell parentCell = GetParentCell(ro);

            // Vertical text is turned by recomputing rotation from the current value less 90; an
            // unrotated style becomes GetRotation(-90) = 180.
            if (ro is RenderVerticalText || ro is RenderVerticalParagraph)
            {
                _outStyle.Rotation = GetRotation(_outStyle.Rotation - 90);
            }

            foreach (RenderFragment rang in ro.Fragments)
            {
                C1Page p = rang.PageArea.Page;
                int p_index = p.Index;
                // Free content is limited to the current page, while table content is taken from
                // every page it spans.
                if (parentCell != null || p_index == CurrentPage)
                {
                    _cacheCell = new CellEntry(_outStyle);

                    int spacingLeft = 0, spacingTop = 0, spacingRight = 0, spacingBottom = 0;

                    RectangleD currRangeBounds = rang.Bounds;
                    int offsetX = _leftTable, offsetY = _topTable;

                    if (_sheetPosition.Contains(p_index))
                    {
                        if (_pagePerSheet)
                        {
                            _xlsSheet = (ZenraFen.XLSheet)_sheetPosition[p_index];
                        }
                        else
                        {
                            System.Drawing.Point sheetPos = (System.Drawing.Point)_sheetPosition[p_index];
                            offsetX += sheetPos.X;
                            // Table content on a later horizontal tile is offset by the right edge
                            // recorded for the previous tile. Under fixed positioning, half of the
                            // cell's left and right grid line widths are also added.
                            if (parentCell != null && p.X > 0)
                            {
                                object wCell = _columnPosition[p.X - 1];
                                offsetX += wCell == null ? 0 : (int)wCell;
                                if (FixedPositioning && parentCell.Table.Style != null)
                                {
                                    IGridLines grids = parentCell.Style.GridLines;
                                    if (grids != null && grids.Left != null)
                                    {
                                        offsetX += (int)Math.Round(DefaultScaleX * W2Twips(grids.Left.Width, 0) / 2);
                                    }
                                    if (grids != null && grids.Right != null)
                                    {
                                        offsetX += (int)Math.Round(DefaultScaleX * W2Twips(grids.Right.Width, 0) / 2);
                                    }
                                }
                            }
                            else if (p_index > _pageCount)
                            {
                                offsetY = sheetPos.Y;
                            }
                        }
                    }

                    _cacheCell.Sheet = _xlsSheet;
                    if (parentCell != null)
                    {
                        _cacheCell.Row = parentCell.Row;
                        _cacheCell.Column = parentCell.Col;
                        _cacheCell.RowSpan = parentCell.SpanRows;
                        _cacheCell.ColumnSpan = parentCell.SpanCols;
                    }
                    else if (this.Paginated)
                    {
                        offsetX -= _leftPage;
                        offsetY -= _topPage;
                    }

                    Style s = ro.Style;
                    if (FixedPositioning && s != null && s.Spacing != null)
                    {
                        spacingLeft += (int)Math.Round(DefaultScaleX * W2Twips(s.Spacing.Left, 0));
                        spacingTop += (int)Math.Round(DefaultScaleY * W2Twips(s.Spacing.Top, 0));
                        spacingRight += (int)Math.Round(DefaultScaleX * W2Twips(s.Spacing.Right, 0));
                        spacingBottom += (int)Math.Round(DefaultScaleY * W2Twips(s.Spacing.Bottom, 0));
                    }
                    // Without fixed positioning, each table grid line widens the entry by half its
                    // width on that side, so neighbouring entries share the line. For example, a
                    // 20-twip left line sets spacing to -10, moving Left by -10 and adding 10 to
                    // Width.
                    if (!FixedPositioning && parentCell != null && parentCell.Table.Style != null)
                    {
                        IGridLines grids = parentCell.Table.Style.GridLines;
                        if (grids != null && grids.Left != null)
                        {
                            spacingLeft = -(int)Math.Round(DefaultScaleX * W2Twips(grids.Left.Width, 0) / 2);
                        }
                        if (grids != null && grids.Top != null)
                        {
                            spacingTop = -(int)Math.Round(DefaultScaleY * W2Twips(grids.Top.Width, 0) / 2);
                        }
                        if (grids != null && grids.Right != null)
                        {
                            spacingRight = -(int)Math.Round(DefaultScaleX * W2Twips(grids.Right.Width, 0) / 2);
                        }
                        if (grids != null && grids.Bottom != null)
                        {
                            spacingBottom = -(int)Math.Round(DefaultScaleY * W2Twips(grids.Bottom.Width, 0) / 2);
                        }
                    }

                    _cacheCell.Left = (int)Math.Round(DefaultScaleX * W2Twips(unit, currRangeBounds.X)) + spacingLeft + offsetX;
                    _cacheCell.Top = (int)Math.Round(DefaultScaleY * W2Twips(unit, currRangeBounds.Y)) + spacingTop + offsetY;
                    _cacheCell.Width = (int)Math.Round(DefaultScaleX * W2Twips(unit, currRangeBounds.Width)) - (spacingLeft + spacingRight);
                    _cacheCell.Height = (int)Math.Round(DefaultScaleY * W2Twips(unit, currRangeBounds.Height)) - (spacingTop + spacingBottom);

                    // image larger than the cell?
                    if (ro is RenderImage)
                    {
                        System.Drawing.Image img = ((RenderImage)(ro)).Image;
                        if (img != null)
                        {
                            System.Drawing.SizeF size = GraphicsUtils.GetImageSize(img, UnitTypeEnum.Point, 0f, 0f);
                            // The image size in points is multiplied by 20 to give twips.
                            System.Drawing.Size imgSize = new System.Drawing.Size((int)Math.Round(size.Width * 20), (int)Math.Round(size.Height * 20));

                            // draw image smaller the cell - reset width and height to the image size
                            if (imgSize.Width < _cacheCell.Width && imgSize.Height < _cacheCell.Height)
                            {
                                IImageAlign ia = ro.Style.ImageAlign;
                                switch (ia.AlignHorz)
                                {
                                    case ImageAlignHorzEnum.Center:
                                        _cacheCell.Style.AlignHorz = XLAlignHorz.Center;
                                        _cacheCell.Left = _cacheCell.Left + ((_cacheCell.Width - imgSize.Width) / 2);
                                        break;

                                    case ImageAlignHorzEnum.Right:
                                        _cacheCell.Style.AlignHorz = XLAlignHorz.Right;
                                        _cacheCell.Left = _cacheCell.Left + _cacheCell.Width - imgSize.Width;
                                        break;

                                    default: break;
                                }

                                switch (ia.AlignVert)
                                {
                                    case ImageAlignVertEnum.Center:
                                        _cacheCell.Style.AlignVert = XLAlignVert.Center;
                                        _cacheCell.Top = _cacheCell.Top + ((_cacheCell.Height - imgSize.Height) / 2);
                                        break;

                                    case ImageAlignVertEnum.Bottom:
                                        _cacheCell.Style.AlignVert = XLAlignVert.Bottom;
                                        _cacheCell.Top = _cacheCell.Top + _cacheCell.Height - imgSize.Height;
                                        break;

                                    default: break;
                                }

                                _cacheCell.Width = imgSize.Width;
                                _cacheCell.Height = imgSize.Height;
                            }
                        }
                    }

                    // Records the furthest right edge on each horizontal tile, so content on the
                    // next tile can be offset past it.
                    if (parentCell != null)
                    {
                        // set col width
                        if (p.X > 0)
                        {
                            object colWid = _columnPosition[p.X];
                            int oldWid = colWid == null ? 0 : (int)colWid;
                            if (oldWid < _cacheCell.Right)
                                _columnPosition[p.X] = _cacheCell.Right;
                        }

                        // Walks back to the latest primary entry. If it is this same table cell,
                        // the object is covered by that entry and is not primary itself.
                        for (int row = _rowCacheInfo.Count - 1; row >= 0; row--)
                        {
                            CellEntry tempCellEntry = (CellEntry)_rowCacheInfo[row];
                            if (tempCellEntry.IsPrimary)
                            {
                                if (tempCellEntry.Row != parentCell.Row || tempCellEntry.Column != parentCell.Col)
                                    break;

                                _cacheCell.IsCovered = true;
                                _cacheCell.IsPrimary = false;
                                break;
                            }
                        }
                    }

                    _cacheCell.WriteValue = use;
                    _cacheCell.Value = val;
                    if ((ro.Hyperlink != null) && (ro.Hyperlink.LinkTarget != null))
                    {
                        _cacheCell.Hyperlink = GetLinkTarget(ro.Hyperlink);
                    }

                    int minRuForReExport = FixedPositioning ? Tolerance / 4 : 2 * Tolerance;
                    // Entries below the minimum size, or built only to read a position, are left
                    // out of the cache.
                    if (createSharedCache && _cacheCell.Width >= minRuForReExport && _cacheCell.Height >= minRuForReExport)
                    {
                        AddCachedCell(_cacheCell);
                    }

                    // Without page-per-sheet, only the first matching fragment is exported.
                    if (!_pagePerSheet)
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true when any of the four borders evaluates to a line with a non-empty width. It
        /// returns false for a null style or context.
        /// </summary>
        private bool IsEmptyBorders(Style st, IScriptContext sc)
        {
            if (st == null || sc == null)
                return false;

            LineDef line = st.GetBorderLeft(sc);
            if (line != null && line.Width != Unit.Empty)
                return true;

            line = st.GetBorderTop(sc);
            if (line != null && line.Width != Unit.Empty)
                return true;

            line = st.GetBorderRight(sc);
            if (line != null && line.Width != Unit.Empty)
                return true;

            line = st.GetBorderBottom(sc);
            if (line != null && line.Width != Unit.Empty)
                return true;

            return false;
        }

        /// <summary>
        /// Copies the color and translated line style of every side whose width is not empty. Sides
        /// without a line keep what outStyle already had.
        /// </summary>
        private void SetBordersStyle(ZenraFen.XLStyle outStyle, Style style, IScriptContext sc)
        {
            if (style == null || sc == null)
                return;

            LineDef line = style.GetBorderLeft(sc);
            if (line != null && line.Width != Unit.Empty)
            {
                outStyle.BorderColorLeft = Utils.FromWpfColor(line.Color);
                outStyle.BorderLeft = TranslateLine(line);
            }

            line = style.GetBorderTop(sc);
            if (line != null && line.Width != Unit.Empty)
            {
                outStyle.BorderColorTop = Utils.FromWpfColor(line.Color);
                outStyle.BorderTop = TranslateLine(line);
            }

            line = style.GetBorderRight(sc);
            if (line != null && line.Width != Unit.Empty)
            {
                outStyle.BorderColorRight = Utils.FromWpfColor(line.Color);
                outStyle.BorderRight = TranslateLine(line);
            }

            line = style.GetBorderBottom(sc);
            if (line != null && line.Width != Unit.Empty)
            {
                outStyle.BorderColorBottom = Utils.FromWpfColor(line.Color);
                outStyle.BorderBottom = TranslateLine(line);
            }
        }

        /// <summary>
        /// Applies table-wide grid lines. The vertical line fills the left and right sides and the
        /// horizontal line fills top and bottom, each only where the side is still None or its
        /// color is transparent, so cell-specific borders take priority.
        /// </summary>
        private void SetBordersStyle(ZenraFen.XLStyle style, LineDef leftLine, LineDef topLine)
        {
            if (leftLine != null && leftLine.Width != Unit.Empty)
            {
                XLLineStyle line = TranslateLine(leftLine);
                if (style.BorderLeft == XLLineStyle.None
                    || Utils.IsColorTransparent(style.BorderColorLeft))
                {
                    style.BorderColorLeft = Utils.FromWpfColor(leftLine.Color);
                    style.BorderLeft = line;
                }
                if (style.BorderRight == XLLineStyle.None
                    || Utils.IsColorTransparent(style.BorderColorRight))
                {
                    style.BorderColorRight = Utils.FromWpfColor(leftLine.Color);
                    style.BorderRight = line;
                }
            }

            if (topLine != null && topLine.Width != Unit.Empty)
            {
                XLLineStyle line = TranslateLine(topLine);
                if (style.BorderTop == XLLineStyle.None
                    || Utils.IsColorTransparent(style.BorderColorTop))
                {
                    style.BorderColorTop = Utils.FromWpfColor(topLine.Color);
                    style.BorderTop = line;
                }
                if (style.BorderBottom == XLLineStyle.None
                    || Utils.IsColorTransparent(style.BorderColorBottom))
                {
                    style.BorderColorBottom = Utils.FromWpfColor(topLine.Color);
                    style.BorderBottom = line;
                }
            }
        }

        private void SetCachedCellBorder(ZenraFen.XLStyle outStyle, Style style, IScriptContext sc)
        {
            LineDef diagD;
            LineDef diagU;
            SetCachedCellBorder(outStyle, style, sc, out diagD, out diagU);
        }

        /// <summary>
        /// Reads the style's borders through GetCachedCellBorder and passes the diagonals out to
        /// the caller. When AlphaColor returns true, only empty sides are filled through
        /// SetStyleBorders; otherwise every present side is copied.
        /// </summary>
        private void SetCachedCellBorder(ZenraFen.XLStyle outStyle, Style style, IScriptContext sc, out LineDef diagD, out LineDef diagU)
        {
            diagD = diagU = null;

            if (style == null || sc == null)
                return;

            LineDef leftL;
            LineDef topL;
            LineDef rightL;
            LineDef botL;

            GetCachedCellBorder(style, sc, out leftL, out topL, out rightL, out botL, out diagD, out diagU);

            if (AlphaColor(leftL, topL, rightL, botL, diagD, diagU))
            {
                SetStyleBorders(outStyle, leftL, topL, rightL, botL);
            }
            else
            {
                SetBordersStyle(outStyle, style, sc);
            }
        }

        /// <summary>
        /// A side is filled only when it is still None and its color is transparent. A line with
        /// empty width sets white as the side's color.
        /// </summary>
        private void SetStyleBorders(ZenraFen.XLStyle style, LineDef leftL, LineDef topL, LineDef rightL, LineDef botL)
        {
            if (leftL != null
                && style.BorderLeft == XLLineStyle.None
                && Utils.IsColorTransparent(style.BorderColorLeft)
            )
            {
                style.BorderColorLeft = leftL.Width.IsEmpty ? System.Drawing.Color.White : Utils.FromWpfColor(leftL.Color);
                style.BorderLeft = TranslateLine(leftL);
            }

            if (topL != null
                && style.BorderTop == XLLineStyle.None
                && Utils.IsColorTransparent(style.BorderColorTop)
            )
            {
                style.BorderColorTop = topL.Width.IsEmpty ? System.Drawing.Color.White : Utils.FromWpfColor(topL.Color);
                style.BorderTop = TranslateLine(topL);
            }

            if (rightL != null
                && style.BorderRight == XLLineStyle.None
                && Utils.IsColorTransparent(style.BorderColorRight)
            )
            {
                style.BorderColorRight = rightL.Width.IsEmpty ? System.Drawing.Color.White : Utils.FromWpfColor(rightL.Color);
                style.BorderRight = TranslateLine(rightL);
            }

            if (botL != null
                && style.BorderBottom == XLLineStyle.None
                && Utils.IsColorTransparent(style.BorderColorBottom)
            )
            {
                style.BorderColorBottom = botL.Width.IsEmpty ? System.Drawing.Color.White : Utils.FromWpfColor(botL.Color);
                style.BorderBottom = TranslateLine(botL);
            }
        }

        /// <summary>
        /// Adds an entry for the area's own box and style, without writing a value. The children
        /// are then handled relative to the area: the table origin becomes that entry's position
        /// plus the left and top page margins, and _pageCount becomes the area's first page. All
        /// three values are restored afterwards.
        /// </summary>
        private void HandleRenderAreaWithTiling(RenderArea ra)
        {
            _outStyle = null;
            GetRowColFromRenderObject(ra, null, false);

            int oldPage = _pageCount;
            int oldLeft = _leftTable;
            int oldTop = _topTable;

            _pageCount = ra.FirstFragment.PageIndex;
            _leftTable = _cacheCell.Left + _leftPage;
            _topTable = _cacheCell.Top + _topPage;

            foreach (RenderObject ro in ra.Children)
            {
                BuildBodyAsWord(ro);
            }

            _pageCount = oldPage;
            _leftTable = oldLeft;
            _topTable = oldTop;
        }

        private void HandleRenderImage(RenderImage tbl)
        {
            // The image becomes the entry's value with writing off, so WriteData inserts it as a
            // picture shape instead of a cell value.
            GetRowColFromRenderObject(tbl, tbl.Image, false);
        }

        private void HandleRenderParagraph(RenderParagraph p)
        {
            // Clearing the style first keeps a paragraph from inheriting the previous object's
            // style.
            _outStyle = null;
            GetRowColFromRenderParagraph(p);
        }

        /// <summary>
        /// Applies a group's fore color, background and borders to the first entry, from startPos
        /// on, that has the given row and column. Only entries added since the table began are
        /// searched. An empty fore color becomes transparent.
        /// </summary>
        private void SetRangeBgColor(int startPos, int row, int col, Style style, IScriptContext sc)
        {
            if (style == null || sc == null)
                return;
            for (int i = startPos; i < _rowCacheInfo.Count; i++)
            {
                CellEntry cell = (CellEntry)_rowCacheInfo[i];
                if (row == cell.Row && col == cell.Column)
                {
                    System.Drawing.Color fColor = style.GetColor(sc);
                    System.Drawing.Color bColor = style.GetBackColor(sc);

                    cell.Style.ForeColor = fColor.IsEmpty ? System.Drawing.Color.Transparent : fColor;
                    if (!Utils.IsColorEmpty(bColor))
                    {
                        cell.Style.BackColor = Utils.FromWpfColor(bColor);
                    }
                    else
                    {
                        SolidBrush bg = style.GetBrush(sc) as SolidBrush;
                        if (bg != null)
                        {
                            cell.Style.BackColor = bg.Color;
                        }
                    }

                    SetCachedCellBorder(cell.Style, style, sc);

                    return;
                }
            }
        }

        /// <summary>
        /// Exports a table. An entry that is built but not added supplies the table origin and base
        /// style. For each row and column, the style is layered table, row, column, then cell;
        /// inner edges are cleared, the primary entry is added and the cell's content is handled.
        /// Group colors and table grid lines are applied to this table's entries afterwards.
        /// </summary>
        private void HandleRenderTable(RenderTable tbl)
        {
            _columnPosition = new Hashtable();

            _outStyle = GetStyle(tbl.Style, null);

            // A table split over several fragments looks up the fragment of each cell, so
            // positions and script contexts match that part.
            bool doScaling = tbl.Fragments.Count > 1;
            RenderTableFragment tblFr = tbl.FirstFragment as RenderTableFragment;
            RectangleD tblFrBounds = tblFr.Bounds;
            _reExportCounter = 0;
            _tableCounter++;
            GetRowColFromRenderObject(tbl, null, false, false);
            ZenraFen.XLStyle defStyle = _outStyle;
            // Marks where this table's entries start in the cache.
            int countCache = _rowCacheInfo.Count;
            LineDef leftL = null, topL = null;

            int oldPage = _pageCount;
            int oldLeft = _leftTable;
            int oldTop = _topTable;

            _pageCount = tbl.FirstFragment.PageIndex;
            _leftTable = _cacheCell.Left;
            _topTable = _cacheCell.Top;

            // Without fixed positioning the origin moves back by half the outer grid line widths,
            // matching the widening applied to each cell.
            if (!FixedPositioning && tbl.Style.GridLines != null)
            {
                if (tbl.Style.GridLines.Left != null)
                {
                    _leftTable -= (int)Math.Round(DefaultScaleX * W2Twips(tbl.Style.GridLines.Left.Width, 0) / 2);
                }
                if (tbl.Style.GridLines.Top != null)
                {
                    _topTable -= (int)Math.Round(DefaultScaleY * W2Twips(tbl.Style.GridLines.Top.Width, 0) / 2);
                }
            }

            int[] rows = null, cols = null;

            // In page-per-sheet mode only the rows and columns of the fragment on the current page
            // are exported; otherwise every row and column is.
            if (_pagePerSheet)
            {
                foreach (RenderTableFragment rf in tbl.Fragments)
                {
                    if (rf.PageIndex == CurrentPage)
                    {
                        rows = rf.RowsOrdinals;
                        cols = rf.ColsOrdinals;
                        break;
                    }
                }
            }
            else
            {
                rows = new int[tbl.Rows.Count];
                cols = new int[tbl.Cols.Count];

                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i] = i;
                }
                for (int j = 0; j < cols.Length; j++)
                {
                    cols[j] = j;
                }
            }

            for (int i = 0; i < rows.Length; i++)
            {
                int row = rows[i];
                TableRow r = tbl.Rows[row];
                _outStyle = defStyle.Clone();

                // Rows after the first lose the top border and rows before the last lose the
                // bottom border, so the table's frame shows only on its outer edges. Columns are
                // treated the same way below.
                if (i > 0 && _outStyle.BorderTop != XLLineStyle.None)
                {
                    _outStyle.BorderColorTop = System.Drawing.Color.Transparent;
                    _outStyle.BorderTop = XLLineStyle.None;
                }

                if (i < rows.Length - 1 && _outStyle.BorderBottom != XLLineStyle.None)
                {
                    _outStyle.BorderColorBottom = System.Drawing.Color.Transparent;
                    _outStyle.BorderBottom = XLLineStyle.None;
                }

                if (r != null)
                {
                    // Row and column styles are layered without their own borders;
                    // SetCachedCellBorder applies those separately.
                    _outStyle = GetStyle(r.Style, r, _outStyle, false);
                    SetCachedCellBorder(_outStyle, r.Style, r, out leftL, out topL);
                }

                ZenraFen.XLStyle rowStyle = _outStyle;
                for (int j = 0; j < cols.Length; j++)
                {
                    int col = cols[j];

                    _outStyle = rowStyle.Clone();

                    TableCol c = tbl.Cols[col];
                    if (c != null)
                    {
                        _outStyle = GetStyle(c.Style, c, _outStyle, false);
                        SetCachedCellBorder(_outStyle, c.Style, c, out leftL, out topL);
                    }

                    TableCell cell = tbl.Cells[row, col];
                    if (j > 0 && _outStyle.BorderLeft != XLLineStyle.None)
                    {
                        _outStyle.BorderColorLeft = System.Drawing.Color.Transparent;
                        _outStyle.BorderLeft = XLLineStyle.None;
                    }

                    if (j < cols.Length - 1 && _outStyle.BorderRight != XLLineStyle.None)
                    {
                        _outStyle.BorderColorRight = System.Drawing.Color.Transparent;
                        _outStyle.BorderRight = XLLineStyle.None;
                    }

                    if (doScaling)
                    {
                        // Updates tblFr and its bounds to the fragment that holds this cell.
                        tbl.GetCellFragment(col, row, cell.SpanCols, cell.SpanRows, ref tblFr, ref tblFrBounds);
                    }

                    // The style GetSellaRex returns for this row and column is layered on next,
                    // without borders.
                    Style cs = tbl.GetSellaRex(row, col);

                    _outStyle = GetStyle(cs, tblFr, _outStyle, false);

                    bool bgDone = false;

                    // If that style has a background or any border, its borders are applied and
                    // the content object's style is not used. Otherwise the content object's
                    // style, unless it is a nested table, supplies the colors and borders.
                    if (HasCellBackground(cs, tblFr) || IsEmptyBorders(cs, tblFr))
                    {
                        SetCachedCellBorder(_outStyle, cs, tblFr);
                        bgDone = true;
                    }

                    RenderObject ro = tbl.GetCellRenderObject(row, col);
                    if (ro != null && !(ro is RenderTable))
                        cs = ro.Style;

                    if (!bgDone)
                    {
                        _outStyle = GetStyle(cs, tblFr, _outStyle, false);
                        SetCachedCellBorder(_outStyle, cs, tblFr);
                    }

                    GetRowColFromTableCell(cell, tblFr);

                    if (ro != null && HasExportableContent(ro))
                    {
                        BuildBodyAsWord(ro);
                    }
                }
            }

            // Row groups recolor the entries of every column in their rows, then column groups and
            // user cell groups do the same for their ranges. Later groups override earlier ones.
            foreach (TableVectorGroup vg in tbl.RowGroups)
            {
                for (int i = vg.Position; i <= vg.LastPosition; i++)
                {
                    for (int j = 0; j < tbl.Cols.Count; j++)
                    {
                        if (doScaling)
                        {
                            tbl.GetCellFragment(j, i, 1, 1, ref tblFr, ref tblFrBounds);
                        }
                        SetRangeBgColor(countCache, i, j, vg.Style, tblFr);
                    }
                }
            }

            foreach (TableVectorGroup vg in tbl.ColGroups)
            {
                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    for (int j = vg.Position; j <= vg.LastPosition; j++)
                    {
                        if (doScaling)
                        {
                            tbl.GetCellFragment(j, i, 1, 1, ref tblFr, ref tblFrBounds);
                        }
                        SetRangeBgColor(countCache, i, j, vg.Style, tblFr);
                    }
                }
            }

            foreach (UserCellGroup g in tbl.UserCellGroups)
            {
                foreach (Rectangle bounds in g.Ranges)
                {
                    for (int i = bounds.Top; i < bounds.Bottom; i++)
                    {
                        for (int j = bounds.Left; j < bounds.Right; j++)
                        {
                            if (doScaling)
                            {
                                tbl.GetCellFragment(j, i, 1, 1, ref tblFr, ref tblFrBounds);
                            }
                            SetRangeBgColor(countCache, i, j, g.Style, tblFr);
                        }
                    }
                }
            }

            // Table grid lines fill border sides that are still empty on every entry of this
            // table.
            GetBordersFromTable(tbl.Style, tbl.FirstFragment, out leftL, out topL);
            if (leftL != null || topL != null)
            {
                // Under fixed positioning, if no entry of this table has a transparent background,
                // the base background is transparent and both grid lines share a color, the base
                // style takes the grid color as its background.
                bool isUniformBg = FixedPositioning;
                for (int i = countCache; i < _rowCacheInfo.Count; i++)
                {
                    CellEntry restyle = (CellEntry)_rowCacheInfo[i];
                    if (restyle.Style != null)
                    {
                        if (restyle.Style.BackColor == System.Drawing.Color.Transparent)
                            isUniformBg = false;
                        SetBordersStyle(restyle.Style, leftL, topL);
                    }
                }

                if (isUniformBg && Utils.IsColorTransparent(defStyle.BackColor) && leftL != null && topL != null && Utils.IsColorEquals(leftL.Color, topL.Color))
                    defStyle.BackColor = Utils.FromWpfColor(leftL.Color);
            }

            // Resets the horizontal cursor and moves the vertical cursor to the last entry's
            // bottom, so following rich text starts below the table.
            _rowIndex = 0;
            _colnumber = _cacheCell.Bottom;

            _pageCount = oldPage;
            _leftTable = oldLeft;
            _topTable = oldTop;
            _columnPosition = null;
        }

        private void HandleRenderText(RenderText rt)
        {
            HandleRenderText(rt.Text, rt);
        }

        /// <summary>
        /// Outside tables the style starts fresh; inside, it builds on the cell style prepared by
        /// HandleRenderTable. A calculated value replaces the text. A background image is placed
        /// first as an entry that writes no value, then the text entry is added.
        /// </summary>
        private void HandleRenderText(string val, RenderObject rt)
        {
            if (GetParentCell(rt) == null)
            {
                _outStyle = null;
            }

            object paraVal;
            if (rt.GetCalculatedValue(0, out paraVal))
                val = paraVal as string;

            // Drops one trailing newline only when other text precedes it; "A" followed by a
            // newline becomes "A", while a lone newline stays.
            if (val.Length > 2 && val.Substring(val.Length - 2, 2) == Environment.NewLine)
                val = val.Substring(0, val.Length - 2);

            if (rt.Style != null && rt.Style.BackgroundImage != null)
                GetRowColFromRenderObject(rt, rt.Style.BackgroundImage, false);
            GetRowColFromRenderObject(rt, ReplaceSpecialCharacters(val, rt.Hyperlink));

            // The next item on the line starts at this entry's right edge.
            _rowIndex = _cacheCell.Right;
        }

        /// <summary>
        /// Dispatches one render object. Invisible objects are skipped, and objects with no
        /// fragments but with copies are exported through their copies. The first matching type
        /// test wins, so the order of these tests decides which handler a derived type gets.
        /// </summary>
        private void BuildBodyAsWord(RenderObject rb)
        {
            if (rb == null || rb.Visibility != VisibilityEnum.Visible)
            {
                return;
            }
            else if (rb.FirstFragment == null && rb.Copies != null)
            {
                foreach (RenderObject copyRb in rb.Copies)
                {
                    BuildBodyAsWord(copyRb);
                }
                return;
            }

            if (rb is RenderArea)
            {
                HandleRenderAreaWithTiling((RenderArea)rb);
            }
            else if (rb is RenderImage)
            {
                HandleRenderImage((RenderImage)rb);
            }
            else if (rb is RenderParagraph)
            {
                HandleRenderParagraph((RenderParagraph)rb);
            }
            else if (rb is RenderRichText)
            {
                HandleRenderRichText((RenderRichText)rb);
            }
            else if (rb is RenderTable)
            {
                HandleRenderTable((RenderTable)rb);
            }
            else if (rb is RenderText)
            {
                HandleRenderText((RenderText)rb);
            }

            // Each trimmed anchor name maps to the last created entry, and a name already present
            // keeps its first target.
            if (rb.Anchors != null)
            {
                foreach (C1Anchor anchor in rb.Anchors)
                {
                    String key = rb.GetAnchorName(anchor).Trim();
                    if (!_sheetBookmarks.ContainsKey(key))
                        _sheetBookmarks.Add(key, _cacheCell);
                }
            }

            if (rb.FirstFragment != null)
            {
                // The page number comes from the document's page, or is index + 1 when the index
                // is past the page list. The first object registered on a page becomes that page's
                // bookmark target.
                int tocPageIndex = CurrentPage;
                int tocPageNo = 1 + tocPageIndex;
                if (_printDocument != null && tocPageIndex < _printDocument.Pages.Count)
                    tocPageNo = _printDocument.Pages[tocPageIndex].PageNo;

                String key = GetNewPageBookmark(tocPageNo, _pageCount);
                if (!_sheetBookmarks.ContainsKey(key))
                    _sheetBookmarks.Add(key, _cacheCell);
            }
        }

        private ZenraFen.XLStyle GetStyle(ElbeLio.Objects.RtfBorderObject bo, ZenraFen.XLStyle style)
        {
            return GetStyle(bo, style, true);
        }

        /// <summary>
        /// Copies fill colors that are not transparent. For RTF cells, the content alignment sets
        /// horizontal and vertical alignment, and text flow sets rotation: top-to-bottom gives 90
        /// and bottom-to-top gives GetRotation(270) = 180.
        /// </summary>
        private ZenraFen.XLStyle GetStyle(ElbeLio.Objects.RtfBorderObject bo, ZenraFen.XLStyle style, bool border)
        {
            if (style != null)
                style = (ZenraFen.XLStyle)style.Clone();
            else
                style = new ZenraFen.XLStyle(_xlsBook);

            if (bo is ElbeLio.Objects.RtfFilledObject)
            {
                if (!Utils.IsColorTransparent(((ElbeLio.Objects.RtfFilledObject)bo).ForeFilling))
                    style.ForeColor = ((ElbeLio.Objects.RtfFilledObject)bo).ForeFilling;
                if (!Utils.IsColorTransparent(((ElbeLio.Objects.RtfFilledObject)bo).BackFilling))
                    style.BackColor = ((ElbeLio.Objects.RtfFilledObject)bo).BackFilling;
            }

            if (bo is ElbeLio.Objects.RtfCell)
            {
                ElbeLio.Objects.RtfCell c = (ElbeLio.Objects.RtfCell)bo;
                switch (c.Alignment)
                {
                    case (System.Drawing.ContentAlignment.TopLeft):
                        style.AlignHorz = XLAlignHorz.Left;
                        style.AlignVert = XLAlignVert.Top;
                        break;

                    case (System.Drawing.ContentAlignment.TopCenter):
                        style.AlignHorz = XLAlignHorz.Center;
                        style.AlignVert = XLAlignVert.Top;
                        break;

                    case (System.Drawing.ContentAlignment.TopRight):
                        style.AlignHorz = XLAlignHorz.Right;
                        style.AlignVert = XLAlignVert.Top;
                        break;

                    case (System.Drawing.ContentAlignment.MiddleLeft):
                        style.AlignHorz = XLAlignHorz.Left;
                        style.AlignVert = XLAlignVert.Center;
                        break;

                    case (System.Drawing.ContentAlignment.MiddleCenter):
                        style.AlignHorz = XLAlignHorz.Center;
                        style.AlignVert = XLAlignVert.Center;
                        break;

                    case (System.Drawing.ContentAlignment.MiddleRight):
                        style.AlignHorz = XLAlignHorz.Right;
                        style.AlignVert = XLAlignVert.Center;
                        break;

                    case (System.Drawing.ContentAlignment.BottomLeft):
                        style.AlignHorz = XLAlignHorz.Left;
                        style.AlignVert = XLAlignVert.Bottom;
                        break;

                    case (System.Drawing.ContentAlignment.BottomCenter):
                        style.AlignHorz = XLAlignHorz.Center;
                        style.AlignVert = XLAlignVert.Bottom;
                        break;

                    case (System.Drawing.ContentAlignment.BottomRight):
                        style.AlignHorz = XLAlignHorz.Right;
                        style.AlignVert = XLAlignVert.Bottom;
                        break;

                    default:
                        style.AlignHorz = XLAlignHorz.Left;
                        style.AlignVert = XLAlignVert.Undefined;
                        break;
                }

                switch (c.TextFlow)
                {
                    case ElbeLio.RtfTextFlow.TopToBottom:
                        style.Rotation = GetRotation(90);
                        break;
                    case ElbeLio.RtfTextFlow.BottomToTop:
                        style.Rotation = GetRotation(270);
                        break;
                    case ElbeLio.RtfTextFlow.LeftToRight:
                    default:
                        style.Rotation = 0;
                        break;
                }
            }

            if (border)
                SetBordersStyle(style, bo);

            return style;
        }

        /// <summary>
        /// Rebuilds the font when starting fresh or when it differs, using the same scaled size
        /// rule as the document-style overload. A black fore color and a transparent back color are
        /// not written, so inherited colors stay. The owning paragraph sets horizontal alignment
        /// and wrap.
        /// </summary>
        private ZenraFen.XLStyle GetStyle(ElbeLio.Objects.RtfString str, ZenraFen.XLStyle style)
        {
            bool changed = style != null;

            if (style != null)
                style = (ZenraFen.XLStyle)style.Clone();
            else
                style = new ZenraFen.XLStyle(_xlsBook);

            if (!changed || (str.Font != null && !str.Font.Equals(style.Font)))
            {
                System.Drawing.Font f = str.Font;
                int size = Math.Max((int)(str.Font.Size + _fontScaling), 1);
                XLFontScript script = XLFontScript.None;
                XLUnderlineStyle u = f.Underline ? XLUnderlineStyle.Single : XLUnderlineStyle.None;
                style.Font = new System.Drawing.Font(f.FontFamily, size, f.Style, GraphicsUnit.Point, f.GdiCharSet);
            }

            if (!Utils.IsColorBlack(str.ForeColor))
                style.ForeColor = str.ForeColor;

            if (!Utils.IsColorTransparent(str.BackColor))
                style.BackColor = str.BackColor;

            ElbeLio.Objects.RtfParagraph p = str.ParagraphOwner;
            if (p != null)
            {
                switch (p.Alignment)
                {
                    case ElbeLio.RtfHorizontalAlignment.Left:
                        style.AlignHorz = XLAlignHorz.Left;
                        break;
                    case ElbeLio.RtfHorizontalAlignment.Center:
                        style.AlignHorz = XLAlignHorz.Center;
                        break;
                    case ElbeLio.RtfHorizontalAlignment.Right:
                        style.AlignHorz = XLAlignHorz.Right;
                        break;
                    case ElbeLio.RtfHorizontalAlignment.Justify:
                        style.AlignHorz = XLAlignHorz.Justify;
                        break;
                    default:
                        style.AlignHorz = XLAlignHorz.Left;
                        break;
                }

                style.WordWrap = p.WordWrap;
            }

            return style;
        }

        /// <summary>
        /// Converts the border width from points to twips by multiplying by 20. Double, dotted and
        /// engrave styles ignore width. For example, solid 0.75 pt gives 15 twips and Thin, 1.5 pt
        /// gives 30 and Medium, and 2 pt gives 40 and Thick.
        /// </summary>
        private XLLineStyle TranslateLine(ElbeLio.RtfBorderStyle src, float borderWidth)
        {
            int width = (int)(borderWidth * 20);
            switch (src)
            {
                case ElbeLio.RtfBorderStyle.Undefined:
                    return XLLineStyle.None;
                case ElbeLio.RtfBorderStyle.Double:
                    return XLLineStyle.Double;
                case ElbeLio.RtfBorderStyle.Dashed:
                    if (width <= TwipPerPixel)
                        return XLLineStyle.Dashed;
                    else
                        return XLLineStyle.MediumDashed;
                case ElbeLio.RtfBorderStyle.DotDash:
                    if (width <= TwipPerPixel)
                        return XLLineStyle.ThinDashDotted;
                    else
                        return XLLineStyle.MediumDashDotted;
                case ElbeLio.RtfBorderStyle.DotDotDash:
                    if (width <= TwipPerPixel)
                        return XLLineStyle.ThinDashDotDotted;
                    else
                        return XLLineStyle.MediumDashDotDotted;
                case ElbeLio.RtfBorderStyle.Dotted:
                    return XLLineStyle.Dotted;
                case ElbeLio.RtfBorderStyle.Engrave:
                    return XLLineStyle.Hair;
                default:
                    if (width <= TwipPerPixel)
                        return XLLineStyle.Thin;
                    else if (width >= TwipPerPixel * 2)
                        return XLLineStyle.Thick;
                    return XLLineStyle.Medium;
            }
        }

        /// <summary>
        /// Only sides with a positive width are copied; other sides keep their current setting.
        /// </summary>
        private void SetBordersStyle(
            ZenraFen.XLStyle outStyle, ElbeLio.Objects.RtfBorderObject b)
        {
            if (b == null)
                return;

            if (b.LeftBorderWidth > 0)
            {
                outStyle.BorderColorLeft = b.LeftBorderColor;
                outStyle.BorderLeft = TranslateLine(b.LeftBorderStyle, b.LeftBorderWidth);
            }

            if (b.TopBorderWidth > 0)
            {
                outStyle.BorderColorTop = b.TopBorderColor;
                outStyle.BorderTop = TranslateLine(b.TopBorderStyle, b.TopBorderWidth);
            }

            if (b.RightBorderWidth > 0)
            {
                outStyle.BorderColorRight = b.RightBorderColor;
                outStyle.BorderRight = TranslateLine(b.RightBorderStyle, b.RightBorderWidth);
            }

            if (b.BottomBorderWidth > 0)
            {
                outStyle.BorderColorBottom = b.BottomBorderColor;
                outStyle.BorderBottom = TranslateLine(b.BottomBorderStyle, b.BottomBorderWidth);
            }
        }

        /// <summary>
        /// Builds one entry for an RTF table cell. The text of its paragraphs and strings is
        /// joined, and the style is taken only while nothing has been collected yet, so the first
        /// run decides it. The font is the first one found, and the entry is placed at the cursors
        /// plus the table origin.
        /// </summary>
        private void HandleRtfCell(ElbeLio.Objects.RtfCell rtfCell)
        {
            _outStyle = GetStyle(rtfCell, _outStyle);

            int spacingLeft = 0;
            int spacingTop = 0;
            int spacingRight = 0;
            int spacingBottom = 0;
            // Under fixed positioning, cell spacing in points is converted to twips and shrinks
            // the entry.
            if (FixedPositioning)
            {
                spacingLeft = (int)(rtfCell.Row.LeftCellSpacing * 20);
                spacingTop = (int)(rtfCell.Row.TopCellSpacing * 20);
                spacingRight = (int)(rtfCell.Row.RightCellSpacing * 20);
                spacingBottom = (int)(rtfCell.Row.BottomCellSpacing * 20);
            }

            System.Drawing.Font f = null;
            StringBuilder str = new StringBuilder();
            foreach (ElbeLio.Objects.RtfObject o in rtfCell.Content)
            {
                ElbeLio.Objects.RtfParagraph p = o as ElbeLio.Objects.RtfParagraph;
                if (p != null)
                {
                    if (str.Length == 0)
                        _outStyle = GetStyle(p, _outStyle);
                    foreach (ElbeLio.Objects.RtfString s in p.Content)
                    {
                        if (str.Length == 0)
                            _outStyle = GetStyle(s, _outStyle);
                        if (f == null)
                            f = s.Font;
                        str.Append(s.Text);
                    }
                    if (f == null)
                        f = (System.Drawing.Font)p.Font;
                }
                else
                {
                    ElbeLio.Objects.RtfString s = o as ElbeLio.Objects.RtfString;
                    if (s != null)
                    {
                        if (str.Length == 0)
                            _outStyle = GetStyle(s, _outStyle);
                        if (f == null)
                            f = s.Font;
                        str.Append(s.Text);
                    }
                }
            }

            // prepare cell
            _cacheCell = new CellEntry(_outStyle);
            CellEntry cell = _cacheCell;
            cell.Value = str.ToString();
            cell.Style.Font = f;
            cell.Sheet = _xlsSheet;
            cell.IsPrimary = true;
            cell.Row = rtfCell.Row.Index;
            cell.Column = rtfCell.Index;
            cell.RowSpan = rtfCell.MergedRows;
            cell.ColumnSpan = rtfCell.MergedColumns;

            int width = 0;
            int height = 0;
            // The row height is used as an absolute value, and both size values convert points to
            // twips.
            height += (int)(Math.Abs(rtfCell.Row.Height) * 20);
            width += (int)(rtfCell.Width * 20);

            // Fallback size is the sheet's default column width and row height times the merged
            // counts.
            int defWidth = _xlsSheet.DefaultColumnWidth * rtfCell.MergedColumns;
            int defHeight = _xlsSheet.DefaultRowHeight * rtfCell.MergedRows;

            // With a cell width, the text is measured wrapped to it and the fallback height is the
            // measured height. Without one, the fallback width is the measured width capped at the
            // page width, and the height is at least the default rows.
            if (str.Length > 0 && f != null && rtfCell.Document != null)
            {
                System.Drawing.SizeF size = ElbeLio.ElbeLioDocument.MeasureString(
                    str.ToString(), f, rtfCell.Width > 0 ? rtfCell.Width : -1);
                if (rtfCell.Width > 0)
                {
                    defHeight = (int)(size.Height * 20);
                }
                else
                {
                    System.Drawing.SizeF pageSize = rtfCell.Document.PageSize;
                    defHeight = Math.Max(_xlsSheet.DefaultRowHeight * rtfCell.MergedRows, (int)(size.Height * 20));
                    defWidth = Math.Min((int)(pageSize.Width * 20), (int)(size.Width * 20));
                }
            }

            cell.Left = _rowIndex + _leftTable + spacingLeft;
            cell.Top = _colnumber + _topTable + spacingTop;
            cell.Width = width > 0 ? width : defWidth;
            cell.Height = height > 0 ? height : defHeight;
            cell.Width -= spacingLeft + spacingRight;
            cell.Height -= spacingTop + spacingBottom;

            int minRuForReExport = FixedPositioning ? Tolerance / 4 : 2 * Tolerance;
            if (cell.Width >= minRuForReExport && cell.Height >= minRuForReExport)
                AddCachedCell(cell);
        }

        /// <summary>
        /// Measures the paragraph text with its first font. The first measurement is unwrapped; a
        /// second one wraps to the page width less indents when the text is right-aligned or
        /// centered, or when the unwrapped width reaches that width less VisibilityCorrection. The
        /// entry starts at the cursors and takes the measured size in twips.
        /// </summary>
        private void HandleRtfParagraph(ElbeLio.Objects.RtfParagraph p)
        {
            _outStyle = GetStyle(p, _outStyle);

            System.Drawing.Font f = null;
            StringBuilder str = new StringBuilder();
            foreach (ElbeLio.Objects.RtfObject o in p.Content)
            {
                if (o is ElbeLio.Objects.RtfString)
                {
                    ElbeLio.Objects.RtfString s = (ElbeLio.Objects.RtfString)o;
                    if (str.Length == 0)
                        _outStyle = GetStyle(s, _outStyle);
                    if (f == null)
                        f = s.Font;
                    str.Append(s.Text);
                }
            }
            if (f == null)
                f = (System.Drawing.Font)p.Font;

            ElbeLio.ElbeLioDocument doc = p.Document;
            float w = doc.PageSize.Width;
            w -= p.LeftIndent;
            w -= p.RightIndent;
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            if (!p.WordWrap)
                format.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
            switch (p.Alignment)
            {
                case ElbeLio.RtfHorizontalAlignment.Right:
                    format.Alignment = System.Drawing.StringAlignment.Far;
                    break;
                case ElbeLio.RtfHorizontalAlignment.Center:
                    format.Alignment = System.Drawing.StringAlignment.Center;
                    break;
                default:
                    format.Alignment = System.Drawing.StringAlignment.Near;
                    break;
            }

            _cacheCell = new CellEntry(_outStyle);
            CellEntry cell = _cacheCell;
            cell.Value = str.ToString();
            cell.Style.Font = f;
            cell.Sheet = _xlsSheet;

            System.Drawing.SizeF size = ElbeLio.ElbeLioDocument.MeasureString((string)cell.Value, f);
            if (format.Alignment != System.Drawing.StringAlignment.Near || size.Width >= w - VisibilityCorrection)
            {
                size = ElbeLio.ElbeLioDocument.MeasureString((string)cell.Value, f, w, format);
            }

            cell.Left = _rowIndex + _leftTable;
            cell.Top = _colnumber + _topTable;
            // The new entry's size starts at 0, so these additions set it to the measured size.
            cell.Height += (int)(size.Height * 20);
            cell.Width += (int)(size.Width * 20);

            int minRuForReExport = FixedPositioning ? Tolerance / 4 : 2 * Tolerance;
            if (str.Length < 0 || cell.Width >= minRuForReExport && cell.Height >= minRuForReExport)
                AddCachedCell(cell);
        }

        /// <summary>
        /// Places an RTF picture at the cursors with clipping applied. Right alignment uses
        /// max(cursor, pageWidth - cursor - width) as the left edge, and center uses half of that
        /// difference. For example, a 12240-twip page, cursor 0 and a 2000-twip picture centered
        /// give 5120.
        /// </summary>
        private void HandleRtfPicture(ElbeLio.Objects.RtfPicture pic)
        {
            _outStyle = GetStyle(pic, _outStyle);

            int height = (int)(pic.Height * 20);
            int width = (int)(pic.Width * 20);

            int right = (int)(pic.Document.PageSize.Width * 20);
            int imgLeft = _rowIndex;
            int imgTop = _colnumber;
            switch (pic.Alignment)
            {
                case ElbeLio.RtfHorizontalAlignment.Right:
                    imgLeft = Math.Max(_rowIndex, right - _rowIndex - width);
                    break;

                case ElbeLio.RtfHorizontalAlignment.Center:
                    imgLeft = Math.Max(_rowIndex, (right - _rowIndex - width) / 2);
                    break;

                case ElbeLio.RtfHorizontalAlignment.Left:
                default:
                    break;
            }

            // Clipped edges move the picture's corner inward and shrink its size by the clipped
            // amounts.
            imgLeft += (int)(pic.ClipLeft * 20);
            imgTop += (int)(pic.ClipTop * 20);

            width -= (int)((pic.ClipLeft + pic.ClipRight) * 20);
            height -= (int)((pic.ClipTop + pic.ClipBottom) * 20);

            _cacheCell = new CellEntry(_outStyle);
            CellEntry cell = _cacheCell;
            cell.Sheet = _xlsSheet;
            cell.Left = imgLeft;
            cell.Top = imgTop;
            cell.Height = height;
            cell.Width = width;

            int minRuForReExport = FixedPositioning ? Tolerance / 4 : 2 * Tolerance;
            if (cell.Width >= minRuForReExport && cell.Height >= minRuForReExport)
                AddCachedCell(cell);
        }

        /// <summary>
        /// Flows RTF content with the cursors. Each paragraph starts a new line at the previous
        /// entry's bottom, and a picture continues right of the last item. Table rows place cells
        /// left to right and then move down to the last cell's bottom. Sections are handled
        /// recursively.
        /// </summary>
        private void HandleRtfObject(ElbeLio.Objects.RtfObject o)
        {
            if (o is ElbeLio.Objects.RtfParagraph)
            {
                if (_cacheCell != null)
                {
                    _rowIndex = 0;
                    _colnumber = _cacheCell.Bottom;
                }
                ElbeLio.Objects.RtfParagraph p = (ElbeLio.Objects.RtfParagraph)o;
                HandleRtfParagraph(p);
                _rowIndex = _cacheCell.Right;
            }
            else if (o is ElbeLio.Objects.RtfPicture)
            {
                ElbeLio.Objects.RtfPicture pic = (ElbeLio.Objects.RtfPicture)o;
                HandleRtfPicture(pic);
                _rowIndex = _cacheCell.Right;
            }
            else if (o is ElbeLio.Objects.RtfTable)
            {
                ElbeLio.Objects.RtfTable t = (ElbeLio.Objects.RtfTable)o;
                _outStyle = GetStyle(t, null);
                for (int r = 0; r < t.Rows.Count; r++)
                {
                    ElbeLio.Objects.RtfRow row = t.Rows[r];
                    _outStyle = GetStyle(row, _outStyle);
                    for (int c = 0; c < row.Cells.Count; c++)
                    {
                        ElbeLio.Objects.RtfCell rtfCell = row.Cells[c];
                        HandleRtfCell(rtfCell);
                        _rowIndex = _cacheCell.Right;
                    }
                    _rowIndex = 0;
                    _colnumber = _cacheCell.Bottom;
                }
            }
            else if (o is ElbeLio.Objects.RtfSection)
            {
                foreach (ElbeLio.Objects.RtfObject rtfObj in ((ElbeLio.Objects.RtfSection)o).Content)
                {
                    HandleRtfObject(rtfObj);
                }
            }
        }

        private void HandleRenderRichText(RenderRichText rtf)
        {
            // _pageCount holds the rich text's first page while its content is handled, then is
            // restored.
            int oldPage = _pageCount;
            _pageCount = rtf.FirstFragment.PageIndex;
            HandleRtfString(rtf.Rtf, rtf.Style, rtf.FirstFragment);
            _pageCount = oldPage;
        }

        /// <summary>
        /// Parses the RTF into its own document and flows its objects from the left page margin.
        /// Afterwards it adds a frame entry, spanning from the starting cursors to the rightmost
        /// added edge and the current vertical cursor. The frame carries the section style and the
        /// render object's borders, but no value.
        /// </summary>
        private void HandleRtfString(string str, Style style, IScriptContext sc)
        {
            int oldLeft = _leftTable;
            int oldTop = _topTable;
            _leftTable = _leftPage;
            ElbeLio.ElbeLioDocument doc = new ElbeLio.ElbeLioDocument();
            doc.ParseRtfText(str);

            int oldRow = _rowIndex;
            int oldCol = _colnumber;
            int count = _rowCacheInfo.Count;
            foreach (ElbeLio.Objects.RtfObject o in doc.MainSection.Content)
            {
                HandleRtfObject(o);
            }

            _outStyle = GetStyle(doc.MainSection, null);
            SetBordersStyle(_outStyle, style, sc);
            _cacheCell = new CellEntry(_outStyle);

            // get the right position of the rtf string
            int right = oldRow;
            for (int i = count; i < _rowCacheInfo.Count; i++)
            {
                CellEntry cell = (CellEntry)_rowCacheInfo[i];
                if (right < cell.Right)
                    right = cell.Right;
            }

            _cacheCell.Left = oldRow;
            _cacheCell.Top = oldCol;
            _cacheCell.Width = right - oldRow;
            _cacheCell.Height = _colnumber - oldCol;

            // Here the minimum size under fixed positioning is Tolerance / 8, which is 0 for the
            // default Tolerance 4.
            int minRuForReExport = FixedPositioning ? Tolerance / 8 : 2 * Tolerance;
            if (_cacheCell.Width >= minRuForReExport && _cacheCell.Height >= minRuForReExport)
            {
                _cacheCell.WriteValue = false; //do not export RichStringRenderObject and set style according to inner objects
                _cacheCell.Sheet = _xlsSheet;
                AddCachedCell(_cacheCell);
                _outStyle = null;
            }
            _leftTable = oldLeft;
            _topTable = oldTop;
        }

        /// <summary>
        /// Rewrites culture-formatted text into an invariant form for the format regexes. For
        /// DateTime, only the current date and time separators are swapped. For decimal, double and
        /// float, the text must consist of digits, a leading sign, a currency or percent symbol at
        /// either end, and group and decimal separators; anything else makes it return an empty
        /// string.
        /// </summary>
        internal static string NormalizeNumericText(string str, Type baseType)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            string currentString = str.Trim();
            StringBuilder tmpSB = new StringBuilder(currentString);

            if (tmpSB.Length > 0)
            {
                // date time separators
                if (baseType == typeof(DateTime))
                {
                    string dateSeparator = System.Globalization.DateTimeFormatInfo.InvariantInfo.DateSeparator;
                    string timeSeparator = System.Globalization.DateTimeFormatInfo.InvariantInfo.TimeSeparator;

                    tmpSB.Replace(
                        System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator,
                        dateSeparator);
                    tmpSB.Replace(
                        System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator,
                        timeSeparator);
                }

                // number separators and currency symbols
                if (baseType == typeof(Decimal) || baseType == typeof(double) || baseType == typeof(float))
                {
                    int len = 1;
                    int badSymbols = 0;
                    int signLen = 0;
                    string foundGroupSep = null;
                    string foundNumberDecSep = null;

                    // correct currency symbol followed by close parenthesis
                    // remove parenthesis and add negative sign
                    if (currentString.IndexOf('$') != -1 && currentString.StartsWith("(") && currentString.EndsWith(")"))
                    {
                        tmpSB.Remove(0, tmpSB.Length);
                        tmpSB.Append('-').Append(currentString.Substring(1, currentString.Length - 2));
                    }

                    for (int i = 0; i < tmpSB.Length; i++)
                    {
                        // check if exists sign symbol
                        if (i == 0)
                        {
                            if (tmpSB[i] == '+' || tmpSB[i] == '-')
                            {
                                // A sign followed by more than one character sets signLen to 1, so
                                // a currency or percent symbol may follow the sign.
                                signLen = tmpSB.Length > 2 ? 1 : 0;
                                continue;
                            }
                        }

                        if (!char.IsWhiteSpace(tmpSB[i]))
                        {
                            // A non-digit, or a second '0' after a leading '0' with no sign, must
                            // match one of the accepted symbols or it counts as bad. For example,
                            // "007" returns an empty string.
                            if (!char.IsDigit(tmpSB[i]) || (signLen == 0 && i == 1 && tmpSB[i] == '0' && tmpSB[i - 1] == '0'))
                            {
                                len = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol.Length;
                                if (tmpSB.Length - len >= 0 && (i == signLen || i == tmpSB.Length - len) && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol)
                                {
                                    i += (len - 1);
                                    continue; //skip currency symbol on first or last position
                                }

                                len = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencySymbol.Length;
                                if (tmpSB.Length - len >= 0 && (i == signLen || i == tmpSB.Length - len) && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencySymbol)
                                {
                                    i += (len - 1);
                                    continue; //skip currency symbol on first or last position
                                }

                                len = System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol.Length;
                                if (tmpSB.Length - len >= 0 && (i == signLen || i == tmpSB.Length - len) && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol)
                                {
                                    i += (len - 1);
                                    continue; //skip percent symbol on first or last position
                                }

                                len = System.Globalization.NumberFormatInfo.InvariantInfo.PercentSymbol.Length;
                                if (tmpSB.Length - len >= 0 && (i == signLen || i == tmpSB.Length - len) && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.PercentSymbol)
                                {
                                    i += (len - 1);
                                    continue; //skip percent symbol on first or last position
                                }

                                // skip second another currency separator
                                if (foundGroupSep != null)
                                {
                                    if (i <= tmpSB.Length - foundGroupSep.Length && tmpSB.ToString(i, foundGroupSep.Length) == foundGroupSep)
                                    {
                                        i += (foundGroupSep.Length - 1);
                                        continue;
                                    }
                                }

                                len = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator.Length;
                                // A group separator is accepted only before any decimal or other
                                // separator and within the first group size + 1 characters.
                                // Exactly one group further on, the text must end or hold another
                                // separator. With the US English culture as current, "$1,234.50"
                                // passes and becomes "$1234.50".
                                if (foundNumberDecSep == null && foundGroupSep == null && i <= tmpSB.Length - len && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator)
                                {
                                    int[] sizes = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSizes;
                                    if (sizes != null && sizes.Length == 1 && sizes[0] > 0)
                                    {
                                        int separatorIndex = 1 + sizes[0];
                                        if (i < separatorIndex)
                                        {
                                            if (i + separatorIndex == tmpSB.Length || (i + separatorIndex < tmpSB.Length && (tmpSB.ToString(i + separatorIndex, len) == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator || tmpSB.ToString(i + separatorIndex, len) == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator)))
                                            {
                                                foundGroupSep = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator;
                                                i += (len - 1);
                                                continue;
                                            }
                                        }
                                    }
                                }

                                len = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator.Length;
                                if (foundNumberDecSep == null && foundGroupSep == null && i <= tmpSB.Length - len && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator)
                                {
                                    int[] sizes = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSizes;
                                    if (sizes != null && sizes.Length == 1 && sizes[0] > 0)
                                    {
                                        int separatorIndex = 1 + sizes[0];
                                        if (i < separatorIndex)
                                        {
                                            if (i + separatorIndex == tmpSB.Length || (i + separatorIndex < tmpSB.Length && (tmpSB.ToString(i + separatorIndex, len) == System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator || tmpSB.ToString(i + separatorIndex, len) == System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator)))
                                            {
                                                foundGroupSep = System.Globalization.NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator;
                                                i += (len - 1);
                                                continue;
                                            }
                                        }
                                    }
                                }

                                len = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.Length;
                                if (foundNumberDecSep == null && i <= tmpSB.Length - len && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                                {
                                    int decDigitsSize = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalDigits;

                                    // A decimal separator is accepted when no group separator was
                                    // seen, or when at most the culture's decimal digit count
                                    // follows it.
                                    if (foundGroupSep == null || (decDigitsSize > 0 && i + decDigitsSize + 1 >= tmpSB.Length))
                                    {
                                        foundNumberDecSep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                        i += (len - 1);
                                        continue;
                                    }
                                }

                                len = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator.Length;
                                if (foundNumberDecSep == null && i <= tmpSB.Length - len && tmpSB.ToString(i, len) == System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                                {
                                    int decDigitsSize = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalDigits;

                                    if (foundGroupSep == null || (decDigitsSize > 0 && i + decDigitsSize + 1 >= tmpSB.Length))
                                    {
                                        foundNumberDecSep = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
                                        i += (len - 1);
                                        continue;
                                    }
                                }

                                badSymbols++;
                            }
                        }
                    }

                    if (badSymbols != 0)
                        return string.Empty;

                    // Current percent and currency symbols become % and $, the forms the format
                    // regexes expect.
                    tmpSB.Replace(
                        System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol,
                        "%");

                    tmpSB.Replace(
                        System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol,
                        "$");

                    // replace group decimal separator
                    if (!string.IsNullOrEmpty(foundGroupSep)
                        && foundGroupSep != foundNumberDecSep
                        && foundGroupSep != System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    {
                        tmpSB.Replace(foundGroupSep, string.Empty);
                    }

                    // replace number decimal separator to Invariant
                    if (!string.IsNullOrEmpty(foundNumberDecSep)
                        && foundNumberDecSep != System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                    {
                        tmpSB.Replace(foundNumberDecSep, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                    }

                    // replace current decimal separator
                    tmpSB.Replace(
                        System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                        System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                }
            }

            return tmpSB.ToString();
        }

        /// <summary>
        /// Produces the text used to detect an entry's format. Strings have CR LF reduced to LF.
        /// Doubles use currency formatting ("c") when the style's format contains $, and
        /// fixed-point ("f") otherwise. Any other value type gives empty text, and the result is
        /// normalized for baseType.
        /// </summary>
        private string ApplyFormat(CellEntry cell, Type baseType)
        {
            if (cell.Value == null)
                return string.Empty;

            System.Text.StringBuilder outString = new StringBuilder();

            if (cell.Value is string)
            {
                outString.Append(cell.Value.ToString());
                outString.Replace("\r\n", "\n");
            }
            else if (cell.Value is double)
            {
                if (cell.Style.Format.IndexOf("$") > -1)
                {
                    outString.Append(((double)cell.Value).ToString("c"));
                }
                else
                {
                    outString.Append(((double)cell.Value).ToString("f"));
                }
            }

            return NormalizeNumericText(outString.ToString(), baseType);
        }

        /// <summary>
        /// Derives a number format from the entry's text and passes the parsed number out through
        /// resultValue. Numbers without a decimal point give "0", and numbers with one give as many
        /// zero decimals as the text has; for example, "0.50" gives "0.00" and 0.5. Money text
        /// gives "currency", or "currencyUSA" when the original value contained $. A
        /// FormatException yields an empty result.
        /// </summary>
        private string DetectFormat(CellEntry cell, out double resultValue)
        {
            resultValue = 0;

            string result = string.Empty;
            string tmpDecSep = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
            // TrimEnd with an empty array trims white space.
            string numString = ApplyFormat(cell, typeof(Decimal)).TrimEnd(new char[] { });
            if (numString.Length > 0)
            {
                try
                {
                    // The percent regex also matches a lone separator, which is why that case is
                    // excluded here.
                    if (_regExpPercentFormat.Match(numString).Success && !numString.Equals(tmpDecSep))
                    {
                        bool hasDecPoint = numString.IndexOf(tmpDecSep) > -1;
                        numString = numString.TrimEnd(new char[] { });
                        bool hasPercent = numString[numString.Length - 1] == '%';
                        if (!hasDecPoint)
                        {
                            if (numString[0] == '0')
                            {
                                result = hasPercent ? new string('0', numString.Length - 1) + "%" : new string('0', numString.Length);
                            }
                            else
                            {
                                result = hasPercent ? "0%" : "0";
                            }
                        }
                        else
                        {
                            numString = numString.Replace(tmpDecSep, System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                            string[] numStringSplit = numString.Split(new string[] { System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator }, StringSplitOptions.None);
                            int decimals = numStringSplit.Length > 1 ? hasPercent ? numStringSplit[1].Length - 1 : numStringSplit[1].Length : 0;
                            System.Text.StringBuilder tmp = new StringBuilder();
                            tmp.Append(new string('0', numString[0] == '0' ? numStringSplit[0].Length : 1));
                            tmp.Append('.').Append(new string('0', decimals));
                            if (hasPercent) tmp.Append('%');
                            result = tmp.ToString();
                        }
                        resultValue = Convert.ToDouble(numString);
                    }

                    if (result == string.Empty)
                    {
                        string currSymbol = "$";
                        string origValue = cell.Value != null ? cell.Value.ToString() : string.Empty;

                        // Surrounding signs and parentheses are trimmed before the money test, and
                        // a bare separator, with or without $, is excluded.
                        if (_regExpMoneyFormat.Match(
                            numString.Trim(new char[] { '-', '+', '(', ')' })).Success &&
                            !numString.Equals(tmpDecSep) &&
                            !numString.Equals(currSymbol + tmpDecSep))
                        {
                            StringBuilder str = new StringBuilder(numString.Trim());
                            str.Replace(currSymbol, string.Empty).Replace("$", string.Empty);
                            str.Replace(tmpDecSep, System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);

                            resultValue = Convert.ToDouble(str.ToString());
                            result = origValue.IndexOf('$') != -1 ? "currencyUSA" : "currency";
                        }
                    }
                }
                catch (FormatException)
                {
                    result = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Text of the form m/d/year gives "date", and with a time of day appended gives "M/D/YY
        /// H:mm". Separators are normalized to the invariant ones first.
        /// </summary>
        private string DetectDateFormat(CellEntry cell)
        {
            string result = string.Empty;

            string strValue = ApplyFormat(cell, typeof(DateTime));
            if (strValue.Length > 0)
            {
                try
                {
                    if (_regExpDateFormat.Match(strValue).Success)
                        result = "date";
                    else if (_regExpDateTimeFormat.Match(strValue).Success)
                        result = "M/D/YY H:mm";
                }
                catch (FormatException)
                {
                    result = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Wraps the symbol in double quotes when it has a non-ASCII character or a dot, so the
        /// format string treats it as literal text. Other symbols are returned unchanged.
        /// </summary>
        private static string GetCurrencySymbol(NumberFormatInfo info)
        {
            StringBuilder currency = new StringBuilder(info.CurrencySymbol);
            for (int i = 0; i < currency.Length; ++i)
            {
                if (currency[i] > 127 || currency[i] == '.')
                {
                    currency.Insert(0, '"').Append('"');
                    return currency.ToString();
                }
            }
            return info.CurrencySymbol;
        }

        /// <summary>
        /// Builds a "positive;negative" format string from the culture's currency settings,
        /// escaping the minus sign with a backslash. For example, group sizes [3], two decimals,
        /// symbol $, positive pattern 0 and negative pattern 1 give "$#,##0.00;\-$#,##0.00".
        /// </summary>
        internal static string BuildCurrencyFormat(NumberFormatInfo info)
        {
            System.Text.StringBuilder outFormat = new StringBuilder();

            // Each group size adds one group before the integer part; for example, sizes [3, 2]
            // give "#,##,##0".
            foreach (int i in info.CurrencyGroupSizes)
            {
                if (outFormat.Length > 0)
                {
                    outFormat.Insert(0, new string('#', i));
                }
                else
                {
                    outFormat.Append('#', i - 1).Append('0');
                }
                outFormat.Insert(0, ',');
            }
            outFormat.Insert(0, '#');

            if (info.CurrencyDecimalDigits > 0)
            {
                outFormat.Append('.').Append('0', info.CurrencyDecimalDigits);
            }
            string signsStr = outFormat.ToString();
            switch (info.CurrencyPositivePattern)
            {
                case 0: outFormat.Insert(0, GetCurrencySymbol(info)); break; // $n
                case 1: outFormat.Append(GetCurrencySymbol(info)); break; // n$
                case 2: outFormat.Insert(0, ' ').Insert(0, GetCurrencySymbol(info)); break; // $ n
                case 3: outFormat.Append(' ').Append(GetCurrencySymbol(info)); break; // n $
            }
            outFormat.Append(';');
            switch (info.CurrencyNegativePattern)
            {
                case 0: outFormat.Append('(').Append(GetCurrencySymbol(info)).Append(signsStr).Append(')'); break; // ($n)
                case 1: outFormat.Append('\\').Append('-').Append(GetCurrencySymbol(info)).Append(signsStr); break; // -$n
                case 2: outFormat.Append(GetCurrencySymbol(info)).Append('\\').Append('-').Append(signsStr); break; // $-n
                case 3: outFormat.Append(GetCurrencySymbol(info)).Append(signsStr).Append('\\').Append('-'); break; // $n-
                case 4: outFormat.Append('(').Append(signsStr).Append(GetCurrencySymbol(info)).Append(')'); break; // (n$)
                case 5: outFormat.Append('\\').Append('-').Append(signsStr).Append(GetCurrencySymbol(info)); break; // -n$
                case 6: outFormat.Append(signsStr).Append('\\').Append('-').Append(GetCurrencySymbol(info)); break; // n-$
                case 7: outFormat.Append(signsStr).Append(GetCurrencySymbol(info)).Append('\\').Append('-'); break; // n$-
                case 8: outFormat.Append('\\').Append('-').Append(signsStr).Append(' ').Append(GetCurrencySymbol(info)); break; // -n $
                case 9: outFormat.Append('\\').Append('-').Append(GetCurrencySymbol(info)).Append(' ').Append(signsStr); break; // -$ n
                case 10: outFormat.Append(signsStr).Append(' ').Append(GetCurrencySymbol(info)).Append('\\').Append('-'); break; // n $-
                case 11: outFormat.Append(GetCurrencySymbol(info)).Append(' ').Append(signsStr).Append('\\').Append('-'); break; // $ n-
                case 12: outFormat.Append(GetCurrencySymbol(info)).Append(' ').Append('\\').Append('-').Append(signsStr); break; // $ -n
                case 13: outFormat.Append(signsStr).Append('\\').Append('-').Append(' ').Append(GetCurrencySymbol(info)); break; // n- $
                case 14: outFormat.Append('(').Append(GetCurrencySymbol(info)).Append(' ').Append(signsStr).Append(')'); break; // ($ n)
                case 15: outFormat.Append('(').Append(signsStr).Append(' ').Append(GetCurrencySymbol(info)).Append(')'); break; // (n $)
            }

            return outFormat.ToString();
        }

        /// <summary>
        /// Detects a format only for text values with no format yet: a date first, then a number.
        /// Keyword results are expanded into real formats, and anything without '#', '0' or "mm" is
        /// dropped. When a format remains, the format and the value (the parsed double for numbers)
        /// are written and wrapping is turned off.
        /// </summary>
        private void SetFormat(CellEntry cell)
        {
            if (cell.Value == null)
                return;

            object value = cell.Value;
            string format = cell.Style.Format;

            // try to detect format by format type and cell value
            if (format.Length == 0 && cell.Value is string)
            {
                format = DetectDateFormat(cell);

                if (format == "")
                {
                    double dc;
                    format = DetectFormat(cell, out dc);
                    // The parsed number replaces the value only if a format survives the checks
                    // below; a date match keeps the text.
                    value = dc;
                }
            }

            if (format != null && format.Length > 0)
            {
                string lowerFormat = format.ToLower();
                // "currencyusa" is tested before "currency" because it contains that word, and
                // "long date" is tested before "date" for the same reason.
                if (lowerFormat.IndexOf("percent") > -1)
                    format = "0.00" + System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol;
                else if (lowerFormat.IndexOf("currencyusa") > -1)
                    format = BuildCurrencyFormat(System.Globalization.CultureInfo.GetCultureInfo("en-Us").NumberFormat);
                else if (lowerFormat.IndexOf("currency") > -1)
                    format = BuildCurrencyFormat(System.Globalization.NumberFormatInfo.CurrentInfo);
                else if (lowerFormat.IndexOf("long date") > -1)
                    format = ZenraFen.XLStyle.FormatDotNetToXL(System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern);
                else if (lowerFormat.IndexOf("date") > -1)
                    format = ZenraFen.XLStyle.FormatDotNetToXL(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
                else if (lowerFormat.IndexOf("#") == -1 && lowerFormat.IndexOf("0") == -1 &&
                    lowerFormat.IndexOf("mm") == -1)
                {
                    // strict style validation
                    format = "";
                }
            }

            // lets validate the detected format and if it's correct then apply it
            if (format != null && format.Length > 0)
            {
                cell.Value = value;
                cell.Style.Format = format;
                cell.Style.WordWrap = false;
            }
        }

        /// <summary>
        /// Decides whether a data-only fragment starts a new row. A row starts when breakBefore is
        /// set, or when the page or column changes or the top or bottom moves by more than the
        /// tolerance. The first fragment never starts one by itself because the previous rectangle
        /// is still empty.
        /// </summary>
        private void CompareToPrev(RenderFragment fr, bool breakBefore)
        {
            if (!breakBefore && !_prevFragmentRect.IsEmpty && fr != null)
            {
                breakBefore = fr.PageIndex != _prevFragmentPageIndex
                    || fr.ColumnIndex != _prevFragmentColumnIndex
                    || Math.Abs(_prevFragmentRect.Top - fr.BoundsOnPage.Top) > _tolerance
                    || Math.Abs(_prevFragmentRect.Bottom - fr.BoundsOnPage.Bottom) > _tolerance;
            }

            if (breakBefore)
            {
                _colWidthId = 0;
                _dataRowCount++;
            }

            if (fr != null)
            {
                _prevFragmentRect = fr.BoundsOnPage;
                _prevFragmentColumnIndex = fr.ColumnIndex;
                _prevFragmentPageIndex = fr.PageIndex;
            }
        }

        /// <summary>
        /// Writes a non-empty value at the current data cell and moves one column right. An empty
        /// value moves only when addEmpty is set, which keeps table columns aligned. When the flag
        /// is set, the next value starts a new row.
        /// </summary>
        private void HandleCellValue(string value, bool breakBefore, bool addEmpty = false)
        {
            if (addEmpty || !string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _xlsSheet[_dataRowCount, _colWidthId].Value = value;
                }
                _colWidthId++;
            }
            if (breakBefore)
            {
                _colWidthId = 0;
                _dataRowCount++;
            }
        }

        /// <summary>
        /// Data-only traversal. Areas recurse, images are skipped, each paragraph text run fills
        /// its own column, rich text writes its raw RTF string and text writes its text. Breaks
        /// count only for objects outside table cells.
        /// </summary>
        private void GetTableRowColFromRenderObject(RenderObject ro, bool addEmpty = false)
        {
            if (ro == null || ro.Visibility != VisibilityEnum.Visible)
            {
                return;
            }
            else if (ro.FirstFragment == null && ro.Copies != null)
            {
                foreach (RenderObject copyRb in ro.Copies)
                {
                    GetTableRowColFromRenderObject(copyRb, addEmpty);
                }
                return;
            }
            bool breakBefore, breakAfter;
            TableCell cell = GetParentCell(ro);
            breakBefore = cell == null && ro.BreakBefore != BreakEnum.None;
            breakAfter = cell == null && ro.BreakAfter != BreakEnum.None;

            if (ro is RenderArea)
            {
                foreach (RenderObject child in ((RenderArea)ro).Children)
                {
                    GetTableRowColFromRenderObject(child, addEmpty);
                }
            }
            else if (ro is RenderImage)
            {
                // not support
            }
            else if (ro is RenderParagraph)
            {
                CompareToPrev(ro.FirstFragment, breakBefore);
                foreach (ParagraphObject po in ((RenderParagraph)ro).Content)
                {
                    if (po is ParagraphText)
                    {
                        string s;
                        object paraVal;
                        if (po.GetCalculatedValue(0, out paraVal))
                            s = paraVal as string;
                        else
                            s = ((ParagraphText)po).Text;
                        HandleCellValue(s, false);
                    }
                }
                HandleCellValue(string.Empty, breakAfter, addEmpty);
            }
            else if (ro is RenderRichText)
            {
                CompareToPrev(ro.FirstFragment, breakBefore);
                string text = ((RenderRichText)ro).Rtf;
                HandleCellValue(text, breakAfter, addEmpty);
            }
            else if (ro is RenderTable)
            {
                // A table always starts a new row, and each cell is written in turn, with an empty
                // cell written as a blank. Nested tables inside cells are skipped. Rows change
                // within a table only when CompareToPrev sees cell content at a different height.
                CompareToPrev(ro.FirstFragment, true);
                RenderTable tbl = (RenderTable)ro;
                for (int r = 0; r < tbl.Rows.Count; r++)
                {
                    TableRow row = tbl.Rows[r];
                    for (int c = 0; c < tbl.Cols.Count; c++)
                    {
                        RenderObject cell2 = tbl.GetCellRenderObject(r, c);
                        if (cell2 != null && !(cell2 is RenderTable))
                            GetTableRowColFromRenderObject(cell2, true);
                        else if (cell2 == null)
                            HandleCellValue(string.Empty, false, true);
                    }
                }
                HandleCellValue(string.Empty, breakAfter, addEmpty);
            }
            else if (ro is RenderText)
            {
                CompareToPrev(ro.FirstFragment, breakBefore);
                string text = ((RenderText)ro).Text;
                HandleCellValue(text, breakAfter, addEmpty);
            }
        }

        /// <summary>
        /// Writes the page header, the body's children and the page footer, in that order, starting
        /// at row 0, column 0.
        /// </summary>
        private void BuildBodyAsTable()
        {
            if (_printDocument != null)
            {
                C1PageSettings ps = _printDocument.PageLayout.PageSettings;
                ps.Clone();
                SetBookPageParams(_xlsSheet, ps);

                _colWidthId = 0;
                _dataRowCount = 0;

                if (_printDocument.PageLayout.PageHeader != null)
                {
                    GetTableRowColFromRenderObject(_printDocument.PageLayout.PageHeader);
                }

                foreach (object o in _printDocument.Body.Children)
                {
                    if (o is RenderObject)
                        GetTableRowColFromRenderObject((RenderObject)o);
                }

                if (_printDocument.PageLayout.PageFooter != null)
                {
                    GetTableRowColFromRenderObject(_printDocument.PageLayout.PageFooter);
                }
            }
        }

        /// <summary>
        /// Sorts header or footer text into left, center and right sections by horizontal
        /// alignment, joined with spaces. Images go into the matching header or footer picture
        /// slot, or the left slot when there is no alignment.
        /// </summary>
        private void VisitSuperTitle(RenderObject ro, StringBuilder l, StringBuilder c, StringBuilder r, bool footer)
        {
            Style style = ro.Style;
            if (ro is RenderText && ((RenderText)ro).Text.Length > 0)
            {
                string text;
                object paraVal;
                if (ro.GetCalculatedValue(0, out paraVal))
                    text = paraVal as string;
                else
                    text = ((RenderText)ro).Text;

                if (style != null)
                {
                    switch (style.TextAlignHorz)
                    {
                        case AlignHorzEnum.Center:
                            if (c.Length > 0) c.Append(' ');
                            c.Append(text);
                            break;

                        case AlignHorzEnum.Right:
                            if (r.Length > 0) r.Append(' ');
                            r.Append(text);
                            break;

                        default:
                            if (l.Length > 0) l.Append(' ');
                            l.Append(text);
                            break;
                    }
                }
                else
                {
                    if (l.Length > 0) l.Append(' ');
                    l.Append(text);
                };
            }
            else if (ro is RenderImage && ((RenderImage)ro).Image != null)
            {
                if (style != null && style.ImageAlign != null)
                {
                    switch (style.ImageAlign.AlignHorz)
                    {
                        case ImageAlignHorzEnum.Center:
                            if (footer)
                                _xlsSheet.PrintSettings.FooterPictureCenter = new ZenraFen.XLPictureShape(((RenderImage)ro).Image);
                            else
                                _xlsSheet.PrintSettings.HeaderPictureCenter = new ZenraFen.XLPictureShape(((RenderImage)ro).Image);
                            return;

                        case ImageAlignHorzEnum.Right:
                            if (footer)
                                _xlsSheet.PrintSettings.FooterPictureRight = new ZenraFen.XLPictureShape(((RenderImage)ro).Image);
                            else
                                _xlsSheet.PrintSettings.HeaderPictureRight = new ZenraFen.XLPictureShape(((RenderImage)ro).Image);
                            return;
                    }
                }

                if (footer)
                    _xlsSheet.PrintSettings.FooterPictureLeft = new ZenraFen.XLPictureShape(((RenderImage)ro).Image);
                else
                    _xlsSheet.PrintSettings.HeaderPictureLeft = new ZenraFen.XLPictureShape(((RenderImage)ro).Image);
            }
        }

        /// <summary>
        /// Visits the children first, then the object itself, and builds an "&amp;L…&amp;C…&amp;R…"
        /// header or footer string with fields replaced in each section. Nothing is set when all
        /// three sections are empty.
        /// </summary>
        private void SetSuperTitle(RenderObject ro, bool footer)
        {
            StringBuilder l = new StringBuilder();
            StringBuilder c = new StringBuilder();
            StringBuilder r = new StringBuilder();

            foreach (RenderObject chro in ro.Children)
            {
                VisitSuperTitle(chro, l, c, r, footer);
            }
            VisitSuperTitle(ro, l, c, r, footer);

            StringBuilder modTitle = new StringBuilder();
            if (l.Length > 0)
            {
                ReplaceFields(l, ro.Hyperlink);
                modTitle.Append("&L").Append(l);
            }

            if (c.Length > 0)
            {
                ReplaceFields(c, ro.Hyperlink);
                modTitle.Append("&C").Append(c);
            }

            if (r.Length > 0)
            {
                ReplaceFields(r, ro.Hyperlink);
                modTitle.Append("&R").Append(r);
            }

            if (modTitle.Length > 0)
            {
                if (footer)
                    _xlsSheet.PrintSettings.Footer = modTitle.ToString();
                else
                    _xlsSheet.PrintSettings.Header = modTitle.ToString();
            }
        }

        /// <summary>
        /// Renders a header image fragment into a bitmap and uses it as the centered header
        /// picture. Only the first such picture is kept, its size is capped at the page size, and a
        /// zero-pixel size is skipped.
        /// </summary>
        private void SetSheetHeaderPicture(RenderFragment fr)
        {
            if (_xlsSheet.PrintSettings.HeaderPictureCenter != null)
                return;

            RectangleD rect = fr.Bounds;
            Style csex = fr.RenderObject.Style;

            int w = Math.Min(_page_width_tw, (int)Math.Round(DefaultScaleX * W2Twips(rect.Width)));
            int h = Math.Min(_page_height_tw, (int)Math.Round(DefaultScaleY * W2Twips(rect.Height)));
            int wPx = (int)Math.Round(ComplexExporter.CorrectUnit(UnitTypeEnum.Twip, UnitTypeEnum.Pixel, w));
            int hPx = (int)Math.Round(ComplexExporter.CorrectUnit(UnitTypeEnum.Twip, UnitTypeEnum.Pixel, h));

            if (wPx <= 0 || hPx <= 0)
                return;

            UnitTypeEnum resUnit = _printDocument != null ? _printDocument.ResolvedUnit : UnitTypeEnum.Twip;
            double iw = ComplexExporter.CorrectUnit(UnitTypeEnum.Twip, resUnit, w);
            double ih = ComplexExporter.CorrectUnit(UnitTypeEnum.Twip, resUnit, h);

            Bitmap bmp = new Bitmap(wPx, hPx);
            using (Graphics g2 = Graphics.FromImage((Image)bmp))
            {
                this.DrawBackgroundInStream(g2, csex, fr, new Rectangle(0, 0, bmp.Width, bmp.Height), true);
                DrawFragment(g2, fr, new RectangleD(0, 0, iw, ih));
            }

            _xlsSheet.PrintSettings.HeaderPictureCenter = new ZenraFen.XLPictureShape(bmp);
        }

        /// <summary>
        /// Inserts a boundary coordinate into the sorted list unless it is already present or
        /// within TwipPerPixel × dim × VisibilityCorrection twips of a neighbour. For example, dim
        /// 8 without fixed positioning gives 20 × 8 × 1.4 = 224 twips, so 1000 is dropped when 900
        /// is present.
        /// </summary>
        private void CorrectColWidths(List<int> widthArray, int width, int dim)
        {
            int index = widthArray.BinarySearch(width);
            if (index < 0)
            {
                int pos = ~index;
                for (int i = Math.Max(0, pos - 1); i < Math.Min(widthArray.Count, pos + 1); ++i)
                {
                    if (Math.Abs(widthArray[i] - width) < (int)(TwipPerPixel * dim * VisibilityCorrection))
                    {
                        return;
                    }
                }
                widthArray.Insert(pos, width);
                widthArray.Sort();
            }
        }

        /// <summary>
        /// Registers an entry. A valueless entry has its rotation cleared, and the page margins are
        /// subtracted so its position is measured from the printable area. An entry with a grid
        /// position is counted and moves the data cursor. Covered entries add no boundaries.
        /// </summary>
        private void AddCachedCell(CellEntry cell)
        {
            _rowCacheInfo.Add(cell);
            if (cell.Value == null && cell.Style != null && cell.Style.Rotation != 0)
            {
                cell.Style.Rotation = 0;
            }
            cell.Left -= _leftPage;
            cell.Top -= _topPage;
            if (cell.Row >= 0 && cell.Column >= 0 && cell.RowSpan > 0 && cell.ColumnSpan > 0)
            {
                _reExportCounter++;
                _dataRowCount = cell.Row;
                _colWidthId = cell.Column;
            }
            if (cell.IsCovered)
                return;
            AddGridLines(cell);
        }

        /// <summary>
        /// Collects the trailing run of covered entries whose value is not text, plus the new
        /// entry, and adds boundaries from those that are not covered. Tops and bottoms go to the
        /// row list, and lefts and rights go to the column list only for entries with no grid row
        /// or on row 0.
        /// </summary>
        private void AddGridLines(CellEntry cell)
        {
            List<CellEntry> cells = new List<CellEntry>();
            for (int i = _rowCacheInfo.Count - (cell != null ? 2 : 1); i >= 0; i--)
            {
                CellEntry prev = (CellEntry)_rowCacheInfo[i];
                if (!prev.IsCovered || prev.Value is string)
                    break;
                cells.Add(prev);
            }
            if (cell != null)
                cells.Add(cell);

            foreach (CellEntry c in cells)
            {
                if (!c.IsCovered)
                {
                    // Snapping distance: for tables or primary entries it is max(1, 2 ×
                    // Tolerance), otherwise max(1, Tolerance / 4). With the default 4 that is 8 or
                    // 1.
                    int dim = _tableCounter > 0 || c.IsPrimary ? Math.Max(1, 2 * Tolerance) : Math.Max(1, Tolerance / 4);
                    CorrectColWidths(_rowHeightArray, c.Top, dim);
                    CorrectColWidths(_rowHeightArray, c.Bottom, dim);
                    if (c.Row <= 0)
                    {
                        CorrectColWidths(_colWidthArray, c.Left, dim);
                        CorrectColWidths(_colWidthArray, c.Right, dim);
                    }
                }
            }
        }

        /// <summary>
        /// Sets row heights and column widths from the differences between neighbouring boundaries;
        /// for example, boundaries 0, 300 and 800 give rows of 300 and 500 twips. At most 1048575
        /// rows and 18277 columns are set.
        /// </summary>
        private void ApplyGridSizes()
        {
            int rowCount = Math.Min(_rowHeightArray.Count - 1, 1048575);
            for (int i = 0; i < rowCount; i++)
            {
                int height = _rowHeightArray[i + 1] - _rowHeightArray[i];
                _xlsSheet.Rows[i].Height = height;
            }

            int colCount = Math.Min(_colWidthArray.Count - 1, 18277);
            for (int i = 0; i < colCount; i++)
            {
                int width = _colWidthArray[i + 1] - _colWidthArray[i];
                _xlsSheet.Columns[i].Width = width;
            }
        }

        /// <summary>
        /// Maps each entry on the current sheet from its twip rectangle to row and column indices
        /// and spans. It walks the accumulated row heights and column widths, counting an unset
        /// height as 255 and an unset width as 1000, with the VisibilityCorrection precision. An
        /// entry that matched nothing falls back to the last row or column.
        /// </summary>
        private void UpdateSheetData()
        {
            CellEntry colActiveBorder = null;

            foreach (CellEntry c in _rowCacheInfo)
            {
                if (c.Sheet == _xlsSheet)
                {
                    int prec = (int)(TwipPerPixel * VisibilityCorrection);
                    int pos = 0;

                    for (int i = 0; i < _xlsSheet.Rows.Count; i++)
                    {
                        int height = _xlsSheet.Rows[i].Height;
                        if (height == -1)
                            height = 255;

                        // For example, with precision 28 and rows of 300 twips, an entry from 310
                        // to 600 misses row 0 and lands on row 1. Its bottom then falls within
                        // that row, giving span 1.
                        if (pos >= c.Top - prec || pos + height >= c.Bottom - prec)
                        {
                            c.Row = i;
                            for (int j = i; j < _xlsSheet.Rows.Count; j++)
                            {
                                if (pos + height >= c.Bottom - prec)
                                {
                                    c.RowSpan = j - i + 1;
                                    break;
                                }
                                else
                                {
                                    pos += height + 1;
                                    height = _xlsSheet.Rows[j + 1].Height;
                                    if (height == -1)
                                        height = 255;
                                }
                            }
                            break;
                        }
                        pos += height;
                    }

                    pos = 0;
                    for (int i = 0; i < _xlsSheet.Columns.Count; i++)
                    {
                        int width = _xlsSheet.Columns[i].Width;

                        if (width == -1)
                            width = 1000;

                        if (pos >= c.Left - prec || pos + width >= c.Right - prec)
                        {
                            c.Column = i;
                            for (int j = i; j < _xlsSheet.Columns.Count; j++)
                            {
                                if (pos + width >= c.Right - prec)
                                {
                                    c.ColumnSpan = j - i + 1;
                                    break;
                                }
                                else
                                {
                                    pos += width + 1;
                                    width = _xlsSheet.Columns[j + 1].Width;
                                    if (width == -1)
                                        width = 1000;
                                }
                            }
                            break;
                        }
                        pos += width;
                    }
                    if (c.Row == -1)
                        c.Row = _xlsSheet.Rows.Count - 1;
                    if (c.Column == -1)
                        c.Column = _xlsSheet.Columns.Count - 1;

                    // A remembered multi-cell valueless entry stops writing when a later entry
                    // passes this position test against it, so it will not be merged over that
                    // entry.
                    if (colActiveBorder != null
                        && colActiveBorder.Row >= c.Row && c.Row < colActiveBorder.Row + colActiveBorder.RowSpan
                        && colActiveBorder.Column >= c.Column && c.Column < colActiveBorder.Column + colActiveBorder.ColumnSpan)
                    {
                        colActiveBorder.WriteValue = false;
                        colActiveBorder = null;
                    }

                    if (c.RowSpan > 1 && c.ColumnSpan > 1 && c.WriteValue && c.Value == null)
                    {
                        colActiveBorder = c;
                    }
                }
            }
        }

        XLStyle MergeStyles(XLStyle dest, XLStyle src)
        {
            return MergeStyles(dest, src, false, true);
        }

        XLStyle MergeStyles(XLStyle dest, XLStyle src, bool cloneDest)
        {
            return MergeStyles(dest, src, cloneDest, true);
        }

        /// <summary>
        /// Layers src onto dest, and a null dest becomes a clone of src. Font, format, alignment,
        /// indent, wrap, diagonal and pattern settings from src override where set. Colors override
        /// unless replaceBgColor is false and dest already has a real color (not transparent, and
        /// not black for fore or white for back).
        /// </summary>
        XLStyle MergeStyles(XLStyle dest, XLStyle src, bool cloneDest, bool replaceBgColor)
        {
            if (dest == null)
            {
                dest = (XLStyle)src.Clone();
                return dest;
            }

            if (cloneDest)
                dest = (XLStyle)dest.Clone();

            if (src.Font != null)
                dest.Font = src.Font;

            if (!Utils.IsColorTransparent(src.ForeColor))
            {
                if (replaceBgColor || Utils.IsColorTransparent(dest.ForeColor) || Utils.IsColorBlack(dest.ForeColor))
                    dest.ForeColor = src.ForeColor;
            }
            if (!Utils.IsColorTransparent(src.BackColor))
            {
                if (replaceBgColor || Utils.IsColorTransparent(dest.BackColor) || Utils.IsColorWhite(dest.BackColor))
                    dest.BackColor = src.BackColor;
            }

            if (src.Format != null)
                dest.Format = src.Format;

            if (src.AlignHorz != XLAlignHorz.Undefined)
                dest.AlignHorz = src.AlignHorz;

            if (src.AlignVert != XLAlignVert.Undefined)
                dest.AlignVert = src.AlignVert;

            if (src.Indent != 0) // 0 - not used
                dest.Indent = src.Indent;

            dest.WordWrap = src.WordWrap;

            // Rotation is taken only when dest is not a fresh clone, or has no rotation of its
            // own.
            if (!cloneDest || dest.Rotation == 0)
            {
                if (src.Rotation != 0)
                    dest.Rotation = src.Rotation;
            }

            //Writing border of cell with higher priority (style.Border -- excel style)
            if (src.BorderLeft != XLLineStyle.None && (int)dest.BorderLeft < (int)src.BorderLeft)
            {
                dest.BorderColorLeft = src.BorderColorLeft;
                dest.BorderLeft = src.BorderLeft;
            }
            if (src.BorderTop != XLLineStyle.None && (int)dest.BorderTop < (int)src.BorderTop)
            {
                dest.BorderColorTop = src.BorderColorTop;
                dest.BorderTop = src.BorderTop;
            }
            if (src.BorderRight != XLLineStyle.None && (int)dest.BorderRight < (int)src.BorderRight)
            {
                dest.BorderColorRight = src.BorderColorRight;
                dest.BorderRight = src.BorderRight;
            }
            if (src.BorderBottom != XLLineStyle.None && (int)dest.BorderBottom < (int)src.BorderBottom)
            {
                dest.BorderColorBottom = src.BorderColorBottom;
                dest.BorderBottom = src.BorderBottom;
            }

            // Border colors from src fill only sides whose color in dest is transparent.
            if (!Utils.IsColorTransparent(src.BorderColorLeft) && Utils.IsColorTransparent(dest.BorderColorLeft))
                dest.BorderColorLeft = src.BorderColorLeft;
            if (!Utils.IsColorTransparent(src.BorderColorTop) && Utils.IsColorTransparent(dest.BorderColorTop))
                dest.BorderColorTop = src.BorderColorTop;
            if (!Utils.IsColorTransparent(src.BorderColorRight) && Utils.IsColorTransparent(dest.BorderColorRight))
                dest.BorderColorRight = src.BorderColorRight;
            if (!Utils.IsColorTransparent(src.BorderColorBottom) && Utils.IsColorTransparent(dest.BorderColorBottom))
                dest.BorderColorBottom = src.BorderColorBottom;

            if (src.Diagonal != XLDiagonalFlags.None)
                dest.Diagonal = src.Diagonal;
            if (src.DiagonalStyle != XLLineStyle.None)
                dest.DiagonalStyle = src.DiagonalStyle;
            if (!Utils.IsColorTransparent(src.DiagonalColor))
                dest.DiagonalColor = src.DiagonalColor;

            if (src.BackPattern != XLPattern.None)
                dest.BackPattern = src.BackPattern;
            if (!Utils.IsColorTransparent(src.PatternColor))
                dest.PatternColor = src.PatternColor;

            if (src.Locked == true)
                dest.Locked = true;

            return dest;
        }

        /// <summary>
        /// Writes the current sheet in three passes. First, non-writing entries copy their style
        /// into every cell of their span and place image values as pictures. Second, writing
        /// entries get values, merged styles, hyperlinks and merged spans. Third, content in
        /// covered cells of merged ranges moves to each range's top-left cell.
        /// </summary>
        private void WriteData()
        {
            foreach (CellEntry c in _rowCacheInfo)
            {
                if (c.Sheet == _xlsSheet)
                {
                    if (c.Value == null)
                    {
                        c.Style.Rotation = 0;
                    }

                    // Formats are detected before anything is written, so a detected number value
                    // replaces the text in the second pass.
                    if (DetectFormats)
                        SetFormat(c);

                    if (!c.WriteValue)
                    {
                        for (int j = 0; j < c.RowSpan; j++)
                        {
                            for (int k = 0; k < c.ColumnSpan; k++)
                            {
                                if (j == 0 && k == 0 && c.Value is Image)
                                {
                                    // Insert image under of cell...
                                    Image img = c.Value as Image;
                                    Size cImgSize = GetImageSizeTwips(img);
                                    // The image is cut down to the entry's size.
                                    int toWidth = Math.Min(cImgSize.Width, c.Width);
                                    int toHeight = Math.Min(cImgSize.Height, c.Height);

                                    // Get cell size in twips
                                    int twipsCellWidth = _xlsSheet.Columns[c.Column].Width;
                                    if (twipsCellWidth == -1)
                                        twipsCellWidth = _xlsSheet.DefaultColumnWidth;

                                    int twipsCellHeight = _xlsSheet.Rows[c.Row].Height;
                                    if (twipsCellHeight == -1)
                                        twipsCellHeight = _xlsSheet.DefaultRowHeight;

                                    // Images in Excel always inserted over gridline, so we must to move image to center cell
                                    int newHorCorrection = 0;

                                    if (toWidth < twipsCellWidth)
                                    {
                                        if (c.Style.AlignHorz == XLAlignHorz.Center)
                                        {
                                            newHorCorrection = twipsCellWidth / 2 - toWidth;
                                        }
                                        else
                                        {
                                            if (c.Style.AlignHorz == XLAlignHorz.Right)
                                            {
                                                newHorCorrection = twipsCellWidth - toWidth;
                                            }
                                        }
                                    }

                                    int newVertCorrection = 0;
                                    if (toHeight < twipsCellHeight)
                                    {
                                        if (c.Style.AlignVert == XLAlignVert.Center)
                                        {
                                            newVertCorrection = twipsCellHeight / 2 - toHeight;
                                        }
                                        else
                                        {
                                            if (c.Style.AlignVert == XLAlignVert.Bottom)
                                            {
                                                newVertCorrection = twipsCellHeight - toHeight;
                                            }
                                        }
                                    }

                                    // The picture is anchored at the entry's top-left cell with
                                    // the computed offset and size, and takes the entry's
                                    // hyperlink.
                                    ZenraFen.XLPictureShape p = new ZenraFen.XLPictureShape(ToGcImage(img), new Rectangle(newHorCorrection, newVertCorrection, toWidth, toHeight));
                                    p.Column = c.Column;
                                    p.Row = c.Row;
                                    p.Hyperlink = c.Hyperlink;
                                    _xlsSheet.Shapes.Add(p);
                                }

                                // Each spanned cell gets its own style copy. Outer borders go only
                                // to edge cells, so a frame stays around the whole span.
                                XLStyle cStyle = GetStyle(j + c.Row, k + c.Column);
                                if (j == 0)
                                {
                                    cStyle.BorderColorTop = c.Style.BorderColorTop;
                                    cStyle.BorderTop = c.Style.BorderTop;
                                }

                                if (k == 0)
                                {
                                    cStyle.BorderColorLeft = c.Style.BorderColorLeft;
                                    cStyle.BorderLeft = c.Style.BorderLeft;
                                }

                                if (k == c.ColumnSpan - 1)
                                {
                                    cStyle.BorderColorRight = c.Style.BorderColorRight;
                                    cStyle.BorderRight = c.Style.BorderRight;
                                }

                                if (j == c.RowSpan - 1)
                                {
                                    cStyle.BorderColorBottom = c.Style.BorderColorBottom;
                                    cStyle.BorderBottom = c.Style.BorderBottom;
                                }

                                cStyle.Font = c.Style.Font;
                                cStyle.ForeColor = c.Style.ForeColor;
                                cStyle.PatternColor = c.Style.PatternColor;
                                cStyle.BackPattern = c.Style.BackPattern;
                                cStyle.BackColor = c.Style.BackColor;
                                cStyle.Format = c.Style.Format;
                                cStyle.AlignHorz = c.Style.AlignHorz;
                                cStyle.AlignVert = c.Style.AlignVert;
                                cStyle.WordWrap = c.Style.WordWrap;
                                cStyle.Rotation = c.Style.Rotation;
                                cStyle.Indent = c.Style.Indent;
                            }
                        }
                    }
                }
            }

            foreach (CellEntry c in _rowCacheInfo)
            {
                if (c.Sheet == _xlsSheet && c.WriteValue)
                {
                    XLCell cell = _xlsSheet[c.Row, c.Column];
                    // The value is combined with whatever the cell already holds.
                    cell.Value = GetValue(c, cell);
                    // Merges clone dest when the entry spans rows, and replace colors only when
                    // the entry's value is non-empty text.
                    if (cell.Style == null)
                        cell.Style = c.Style.Clone();
                    else
                        cell.Style = MergeStyles(cell.Style, c.Style, c.RowSpan > 1, !string.IsNullOrEmpty(c.Value as string));

                    cell.Hyperlink = GetHyperlink(c);

                    if (c.RowSpan > 1 || c.ColumnSpan > 1)
                    {
                        bool mergeAreas = true;

                        // If an existing merge already contains this span, nothing new is merged.
                        // If one overlaps and this entry has a value, it is shrunk by one row and,
                        // if still overlapping, by one column; if it still overlaps, it is
                        // removed.
                        foreach (ZenraFen.XLCellRange cr in _xlsSheet.MergedCells)
                        {
                            ZenraFen.XLCellRange cellRange = new ZenraFen.XLCellRange(c.Row, c.Row + c.RowSpan - 1, c.Column, c.Column + c.ColumnSpan - 1);
                            if (cr.Contains(cellRange))
                            {
                                mergeAreas = false;
                                break;
                            }
                            if (cr.Intersects(cellRange) && c.Value != null)
                            {
                                if (cr.RowCount > 1)
                                {
                                    cr.RowTo--;
                                    if (!cr.Intersects(cellRange))
                                        continue;
                                }
                                if (cr.ColumnCount > 1)
                                {
                                    cr.ColumnTo--;
                                    if (!cr.Intersects(cellRange))
                                        continue;
                                }
                                _xlsSheet.MergedCells.Remove(cr);
                                break;
                            }
                        }

                        if (mergeAreas)
                        {
                            // After merging, the other cells in the span take the top-left cell's
                            // style, replacing colors only when there is a value.
                            _xlsSheet.MergedCells.Add(c.Row, c.Column, c.RowSpan, c.ColumnSpan);

                            for (int j = 0; j < c.RowSpan; j++)
                                for (int k = 0; k < c.ColumnSpan; k++)
                                if (j > 0 || k > 0)
                                {
                                    XLCell uCell = _xlsSheet[c.Row + j, c.Column + k];
                                    uCell.Style = MergeStyles(uCell.Style, cell.Style, true, c.Value != null);
                                }
                        }
                    }
                }
            }


            foreach (ZenraFen.XLCellRange cr in _xlsSheet.MergedCells)
            {
                XLCell cell = _xlsSheet[cr.RowFrom, cr.ColumnFrom];

                for (int j = 0; j < cr.RowCount; j++)
                    for (int k = 0; k < cr.ColumnCount; k++)
                    if (j > 0 || k > 0)
                    {
                        XLCell uCell = _xlsSheet[cr.RowFrom + j, cr.ColumnFrom + k];

                        // Check value because of author may put here custom content
                        if (uCell.Value is ZenraFen.XLPictureShape)
                        {
                            _xlsSheet.Shapes.Add((ZenraFen.XLPictureShape)uCell.Value);
                        }
                        else if (uCell.Value is Image)
                        {
                            ZenraFen.XLPictureShape p = new ZenraFen.XLPictureShape(ToGcImage(uCell.Value));
                            p.Column = k;
                            p.Row = j;

                            _xlsSheet.Shapes.Add(p);
                        }
                        else
                            if (uCell.Value != null)
                            {
                                // Values in covered cells are appended to the top-left cell's
                                // content and cleared, since a merged range shows only its
                                // top-left cell.
                                cell.Value = GetValue(uCell.Value, cell);
                                uCell.Value = null;
                            }
                    }
            }
        }

        // 389's book takes its pictures as GDI+ images (the newer book's were GrapeCity images made through
        // SvgRendering): an image as it is, else one read from bytes, a stream or a file.
        internal static Image ToGcImage(object img)
        {
            var baseImg = img as Image;
            if (baseImg != null)
                return baseImg;

            var buff = img as byte[];
            // An empty byte array falls through, and anything not handled gives null.
            if (buff != null && buff.Length > 0)
                return Image.FromStream(new MemoryStream(buff));

            var stream = img as Stream;
            if (stream != null)
                return Image.FromStream(stream);

            var url = img as string;
            if (url != null)
                return Utils.LoadImage(url, null);

            return null;
        }

        /// <summary>
        /// A resolution of 0 is treated as 96 DPI; for example, a 96-pixel-wide image at 96 DPI is
        /// 1440 twips wide.
        /// </summary>
        internal static Size GetImageSizeTwips(Image image)
        {
            float horRes = image.HorizontalResolution;
            float verRes = image.VerticalResolution;
            if (horRes == 0)
            {
                horRes = 96;
            }
            if (verRes == 0)
            {
                verRes = 96;
            }
            int width = (int)Math.Round(image.Width * TwipPerInch / horRes);
            int height = (int)Math.Round(image.Height * TwipPerInch / verRes);
            return new Size(width, height);
        }

        /// <summary>
        /// Internal "#name" links resolve through _sheetBookmarks to a "#Sheet!CellRef" reference,
        /// with the row made 1-based, so column 2, row 4 on sheet "S" gives "#S!C5". Unknown names
        /// give null, and other links pass through unchanged.
        /// </summary>
        private string GetHyperlink(CellEntry info)
        {
            if ((info.Hyperlink == null) || (info.Hyperlink.Length == 0))
                return null;

            string tmp = info.Hyperlink;
            if (tmp.StartsWith("#"))
            {
                string key = tmp.Substring(1);
                if (_sheetBookmarks.ContainsKey(key))
                {
                    CellEntry tmpInfo = _sheetBookmarks[key];
                    return "#" + tmpInfo.Sheet.Name + "!" + ToColumnLetters(tmpInfo.Column) + (tmpInfo.Row + 1).ToString();
                }
                return null;
            }

            return tmp;
        }

        /// <summary>
        /// Converts a zero-based column index to letters: 0 gives A, 25 gives Z, 26 gives AA and 27
        /// gives AB. Two letters reach index 701, ZZ.
        /// </summary>
        internal static string ToColumnLetters(int index)
        {
            char c1 = (char)((index % 26) + 65);
            int c2 = index / 26;
            if (c2 == 0)
            {
                return c1.ToString();
            }
            else
            {
                return ((char)(c2 + 64)).ToString() + c1.ToString();
            }
        }

        /// <summary>
        /// Copies paper size and orientation to the sheet and keeps the page size and margins in
        /// twips for coordinate work. Print margins become each document margin less 504 twips, in
        /// inches; for example, 720 twips gives 0.15 inch.
        /// </summary>
        private void SetBookPageParams(ZenraFen.XLSheet xlsSheet, C1.FenleVel.C1PageSettings ps)
        {
            xlsSheet.PrintSettings.PaperKind = (System.Drawing.Printing.PaperKind)ps.PaperKind;
            xlsSheet.PrintSettings.Landscape = ps.Landscape;
            _page_width_tw = (int)Math.Round(1.0 * W2Twips(ps.Width, 0));
            _page_height_tw = (int)Math.Round(1.0 * W2Twips(ps.Height, 0));
            _leftPage = (int)Math.Round(1.0 * W2Twips(ps.LeftMargin, 0));
            _topPage = (int)Math.Round(1.0 * W2Twips(ps.TopMargin, 0));
            _rightOffset = (int)Math.Round(1.0 * W2Twips(ps.RightMargin, 0));
            _bottomOffset = (int)Math.Round(1.0 * W2Twips(ps.BottomMargin, 0));
            xlsSheet.PrintSettings.MarginLeft = System.Math.Max(0, _leftPage - _defaultIndent) / (double)TwipPerInch;
            xlsSheet.PrintSettings.MarginTop = System.Math.Max(0, _topPage - _defaultIndent) / (double)TwipPerInch;
            xlsSheet.PrintSettings.MarginRight = System.Math.Max(0, _rightOffset - _defaultIndent) / (double)TwipPerInch;
            xlsSheet.PrintSettings.MarginBottom = System.Math.Max(0, _bottomOffset - _defaultIndent) / (double)TwipPerInch;
        }

        /// <summary>
        /// Main path for the non-paginated layout. The sheet positions are set up per page, the
        /// header and footer become sheet header and footer text, and every fragment is dispatched
        /// once. Set-aside objects are then drawn as pictures, and each sheet gets its sizes, grid
        /// mapping and data.
        /// </summary>
        private void BuildBodyAsWord()
        {
            _rowCacheInfo = new System.Collections.ArrayList();
            _sheetPosition = new Hashtable();

            if (_printDocument == null) return;

            C1PrintDocument printDocument = _printDocument;
            UnitTypeEnum unit = _printDocument.ResolvedUnit;
            C1PageSettings ps = printDocument.PageLayout.PageSettings;
            C1PageSettings defPageSetting = ps.Clone();

            SetBookPageParams(_xlsSheet, ps);

            C1PrintDocument tmpDoc = null;

            try
            {
                _rowIndex = 0;
                _colnumber = 0;

                int currentLeft = 0;
                int currentTop = 0;

                int maxLeft = 0;
                int maxTop = 0;

                // Make copy of report to keep
                // original unchanged
                if (!_pagePerSheet &&
                    printDocument.Pages.Count > 1 &&
                    printDocument.Reflowable &&
                    printDocument.Origin != DocumentOriginEnum.TalleRen)
                {
                    tmpDoc = printDocument;
                    printDocument = Utils.ClonePrintDocument(printDocument);
                    ps = printDocument.PageLayout.PageSettings;
                    Document = printDocument;

                    // A landscape page is swapped to portrait before it is enlarged.
                    Unit tmpWidth = ps.Width;
                    if (ps.Landscape)
                    {
                        ps.Landscape = false;
                        ps.Width = ps.Height;
                        ps.Height = tmpWidth;
                        tmpWidth = ps.Width;
                    }
                    Unit tmpHeight = ps.Height;

                    // The page size grows by the number of tiles; for example, pages with X up to
                    // 2 make the width three times the page width.
                    for (int i = 0; i < printDocument.Pages.Count; i++)
                    {
                        C1Page page = printDocument.Pages[i];

                        if (page.X > maxLeft)
                        {
                            tmpWidth = new Unit(ps.Width.Value * (page.X + 1), ps.Width.Units);
                            maxLeft = page.X;
                        }
                        if (page.Y > maxTop)
                        {
                            tmpHeight = new Unit(ps.Height.Value * (page.Y + 1), ps.Height.Units);
                            maxTop = page.Y;
                        }
                    }

                    if (maxLeft > 0)
                    {
                        ps.Width = tmpWidth;
                        maxLeft = 0;
                    }

                    if (maxTop > 0)
                    {
                        ps.Height = tmpHeight;
                        maxTop = 0;
                    }

                    printDocument.Generate();
                }
                else
                {
                    EnsureGeneratedDocument();
                }

                for (int i = 0; i < printDocument.Pages.Count; i++)
                {
                    C1Page page = printDocument.Pages[i];
                    ps = page.PageSettings;

                    // A new row of tiles restarts the left offset.
                    if (page.X == 0)
                        currentLeft = 0;

                    CurrentPage = page.Index;

                    if (i == 0)
                    {
                        if (_pagePerSheet)
                        {
                            _sheetPosition.Add(CurrentPage, _xlsSheet);
                        }
                        else
                        {
                            _sheetPosition.Add(CurrentPage, new System.Drawing.Point(currentLeft, currentTop));
                        }
                    }
                    else if (_pagePerSheet)
                    {
                        ZenraFen.XLSheet xs = _xlsBook.Sheets.Add();
                        _sheetPosition.Add(CurrentPage, xs);
                        SetBookPageParams(xs, ps);
                    }
                    else
                    {
                        // A later page keeps the running offset on an axis only when its tile
                        // index on that axis grew; otherwise that offset restarts at 0.
                        currentLeft = page.X > maxLeft ? currentLeft : 0;
                        currentTop = page.Y > maxTop ? currentTop : 0;
                        _sheetPosition.Add(CurrentPage, new System.Drawing.Point(currentLeft, currentTop));
                    }

                    if (!_pagePerSheet)
                    {
                        // For a paginated document, each page moves the offset down by the default
                        // page height (the width when landscape) less the top and bottom margins.
                        // For example, a 15840-twip page with 1440-twip margins adds 12960.
                        if (this.Paginated)
                        {
                            currentLeft += _leftPage;
                            currentLeft -= (int)Math.Round(1.0 * W2Twips(ps.LeftMargin, 0));
                            currentTop += (int)Math.Round(1.0 * W2Twips(ps.Landscape ? defPageSetting.Width : defPageSetting.Height, 0));
                            currentTop -= (int)Math.Round(1.0 * W2Twips(ps.TopMargin, 0));
                            currentTop -= (int)Math.Round(1.0 * W2Twips(ps.BottomMargin, 0));
                        }
                        else
                        {
                            // Otherwise the offset grows by the furthest right and bottom edges of
                            // the page's body fragments, with the bottom capped at the page
                            // height. Header and footer content is not counted.
                            int newLeftShift = 0;
                            int newTopShift = 0;
                            foreach (RenderFragment fr in page.Fragments)
                            {
                                RenderObject o = fr.RenderObject;
                                if (o != printDocument.PageLayout.PageHeader
                                    && o != printDocument.PageLayout.PageFooter
                                    && !(o.Owner is HeaderSection)
                                    && !(o.Owner is FooterSection))
                                {
                                    RectangleD frBounds = fr.Bounds;

                                    int newX = (int)Math.Round(1.0 * W2Twips(unit, frBounds.Right));
                                    int newY = (int)Math.Round(1.0 * W2Twips(unit, frBounds.Bottom));

                                    newTopShift = Math.Max(newTopShift, Math.Min(newY, _page_height_tw));
                                    newLeftShift = Math.Max(newLeftShift, newX);
                                }
                            }

                            currentTop += newTopShift;
                            currentLeft += newLeftShift;
                        }
                    }

                    maxLeft = page.X;
                    maxTop = page.Y;
                }

                if (printDocument.PageLayout.PageHeader != null)
                {
                    SetSuperTitle(printDocument.PageLayout.PageHeader, false);
                }

                if (printDocument.PageLayout.PageFooter != null)
                {
                    SetSuperTitle(printDocument.PageLayout.PageFooter, true);
                }

                _reflowedObjects.Clear();

                for (int i = 0; i < printDocument.Pages.Count; i++)
                {
                    C1Page page = printDocument.Pages[i];
                    CurrentPage = page.Index;
                    foreach (RenderFragment fr in page.Fragments)
                    {
                        RenderObject o = fr.RenderObject;
                        // Empty objects and objects already dispatched from an earlier page are
                        // skipped.
                        if (o is RenderEmpty)
                            continue;
                        if (_reflowedObjects.Contains(o))
                            continue;

                        _reflowedObjects.Add(o);

                        if (IsHeaderImage(fr))
                        {
                            SetSheetHeaderPicture(fr);
                            continue;
                        }

                        // Header and footer content is skipped here because SetSuperTitle already
                        // turned it into the sheet header and footer.
                        if (o == printDocument.PageLayout.PageHeader
                            || o.Owner is HeaderSection
                            || o == printDocument.PageLayout.PageFooter
                            || o.Owner is FooterSection)
                            continue;

                        // Fitting objects and objects without exportable content are set aside and
                        // exported later as pictures.
                        if (IsFittingObject(fr) || !HasExportableContent(o))
                        {
                            _reflowedBodyObjects.Add(o);
                            continue;
                        }

                        BuildBodyAsWord(o);
                    }
                }

                // Flushes boundaries for the trailing covered entries that no later entry picked
                // up.
                AddGridLines(null);

                if (_reflowedBodyObjects.Count > 0)
                    HandleReflowedFragments();

                int cnt = 0;

                // Each sheet reports progress three times, in steps of one quarter of its share;
                // with two sheets that gives 0.125, 0.25 and 0.375 for the first. Entries are
                // mapped to the grid unless every one already had a position. With a single sheet
                // the loop runs once.
                foreach (int key in _sheetPosition.Keys)
                {
                    if (_pagePerSheet)
                        _xlsSheet = (ZenraFen.XLSheet)_sheetPosition[key];

                    CurrentPage = key;

                    if (m_LongOperation != null)
                        m_LongOperation(this, new LongOperationEventArgs((++cnt) / (4.0 * _sheetPosition.Keys.Count), false));

                    ApplyGridSizes();

                    if (m_LongOperation != null)
                        m_LongOperation(this, new LongOperationEventArgs((++cnt) / (4.0 * _sheetPosition.Keys.Count), false));

                    if (_reExportCounter != _rowCacheInfo.Count)
                        UpdateSheetData();

                    if (m_LongOperation != null)
                        m_LongOperation(this, new LongOperationEventArgs((++cnt) / (4.0 * _sheetPosition.Keys.Count), false));

                    WriteData();

                    if (!_pagePerSheet)
                    {
                        break;
                    }
                }

                if (m_LongOperation != null)
                    m_LongOperation(this, new LongOperationEventArgs(0.9, false));
            }
            finally
            {
                if (tmpDoc != null)
                    Document = tmpDoc;
            }
        }

        /// <summary>
        /// Converts bounds from document units to device pixels at the graphics DPI when a print
        /// document exists; otherwise the values are truncated to whole pixels.
        /// </summary>
        private void DrawFragment(Graphics g, RenderFragment fr, RectangleD bounds)
        {
            Rectangle rect;
            if (_printDocument != null)
                rect = _printDocument.FromRU(bounds, g.DpiX, g.DpiY, false);
            else
                rect = new Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
            fr.Draw(g, rect, Rectangle.Empty, true, true, false);
        }

        /// <summary>
        /// Fills with the background image if there is one: tiled with Tile in both directions,
        /// TileFlipX horizontally only, TileFlipY vertically only, or stretched when not tiled.
        /// Otherwise it fills with the style's back color, or the document's back color, with an
        /// empty color replaced by white or transparent as the flag says.
        /// </summary>
        private void DrawBackgroundInStream(Graphics g, Style csex, IScriptContext sc, Rectangle rect, bool whiteDefaultBackground)
        {
            using (DictionaryImageLink.ImageLinkData imgPair = csex.GetBackgroundImage(sc))
            {
                Image image = imgPair.Image;
                if (image != null)
                {
                    ImageAlign csb = csex.GetBackgroundImageLayout(sc);
                    if (csb.TileHorz || csb.TileVert)
                    {
                        WrapMode mode = WrapMode.Clamp;
                        if (csb.TileHorz && csb.TileVert)
                        {
                            mode = WrapMode.Tile;
                        }
                        else if (csb.TileHorz)
                        {
                            mode = WrapMode.TileFlipX;
                        }
                        else if (csb.TileVert)
                        {
                            mode = WrapMode.TileFlipY;
                        }
                        TextureBrush brush = new TextureBrush(image, mode, rect);
                        g.FillRectangle(brush, rect);
                    }
                    else
                    {
                        g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                    }
                    return;
                }

                if (!Utils.IsColorEmpty(csex.GetBackColor(sc)))
                {
                    SolidBrush brush = new SolidBrush(Utils.FromWpfColor(csex.GetBackColor(sc)));
                    g.FillRectangle(brush, rect);
                    return;
                }

                if (_printDocument != null)
                {
                    System.Drawing.Color bgcolor = _printDocument.Style.GetBackColor(sc);

                    if (bgcolor.IsEmpty)
                        bgcolor = whiteDefaultBackground ? System.Drawing.Color.White : System.Drawing.Color.Transparent;

                    SolidBrush brush = new SolidBrush(bgcolor);
                    g.FillRectangle(brush, rect);
                }
            }
        }

        /// <summary>
        /// Renders a fragment into a bitmap and adds it as a sheet picture at its twip position,
        /// measured from the page margins plus the page's offset on the sheet. Its size is capped
        /// to the page. Any exception drops the picture and the export continues.
        /// </summary>
        private void ExportFragmentAsPicture(RenderFragment fr)
        {
            // In page-per-sheet mode, fragments from other pages are skipped.
            if (fr == null || (_pagePerSheet && fr.PageIndex != CurrentPage))
                return;

            RectangleD r = fr.Bounds;

            if (r.Width <= 0 || r.Height <= 0)
                return;

            Style csex = fr.RenderObject.Style;

            int currentLeft = (int)Math.Round(DefaultScaleX * W2Twips(r.X)) + _leftTable;
            int currentTop = (int)Math.Round(DefaultScaleY * W2Twips(r.Y)) + _topTable;
            currentLeft -= _leftPage;
            currentTop -= _topPage;

            if (fr.PageIndex > 0 && _sheetPosition.Contains(fr.PageIndex))
            {
                System.Drawing.Point sheetPos = (System.Drawing.Point)_sheetPosition[fr.PageIndex];
                currentLeft += sheetPos.X;
                currentTop += sheetPos.Y;
            }

            int w = Math.Min(_page_width_tw, (int)Math.Round(DefaultScaleX * W2Twips(r.Width)));
            int h = Math.Min(_page_height_tw, (int)Math.Round(DefaultScaleY * W2Twips(r.Height)));
            Rectangle rof = new Rectangle(currentLeft, currentTop, w, h);

            int wPx = (int)Math.Round(ComplexExporter.CorrectUnit(UnitTypeEnum.Twip, UnitTypeEnum.Pixel, w));
            int hPx = (int)Math.Round(ComplexExporter.CorrectUnit(UnitTypeEnum.Twip, UnitTypeEnum.Pixel, h));

            if (wPx == 0 || hPx == 0)
                return;

            try
            {
                Bitmap bmp = new Bitmap(wPx, hPx);

                using (Graphics g2 = Graphics.FromImage(bmp))
                {
                    // SourceCopy writes colors, including alpha, without blending, so an undrawn
                    // background stays transparent when the emptiness test runs.
                    g2.CompositingMode = CompositingMode.SourceCopy;
                    g2.CompositingQuality = CompositingQuality.HighQuality;

                    DrawBackgroundInStream(g2, csex, fr, new Rectangle(0, 0, bmp.Width, bmp.Height), false);
                    DrawFragment(g2, fr, new RectangleD(0, 0, r.Width, r.Height));

                    // A bitmap with nothing drawn adds no picture.
                    if (ComplexExporter.IsEmptyBitmap(bmp, new Rectangle(0, 0, wPx, hPx)))
                        return;

                    ZenraFen.XLPictureShape p = new ZenraFen.XLPictureShape(ToGcImage(bmp), rof);
                    if (fr.RenderObject != null && fr.RenderObject.Hyperlink != null)
                    {
                        p.Hyperlink = fr.RenderObject.Hyperlink.PdfURL;
                    }

                    _xlsSheet.Shapes.Add(p);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Exports each distinct fragment of the set-aside objects once as a picture, then empties
        /// the list.
        /// </summary>
        private void HandleReflowedFragments()
        {
            List<RenderFragment> drawedFragments = new List<RenderFragment>();
            foreach (object child in _reflowedBodyObjects)
            {
                foreach (RenderFragment fr in ((RenderObject)child).Fragments)
                {
                    if (drawedFragments.Contains(fr))
                        continue;

                    drawedFragments.Add(fr);
                    ExportFragmentAsPicture(fr);
                }
            }

            _reflowedBodyObjects.Clear();
        }

        /// <summary>
        /// Rich text always counts; other objects need fragments or copies. Only the six types
        /// BuildBodyAsWord handles count as exportable.
        /// </summary>
        internal static bool HasExportableContent(RenderObject ro)
        {
            if (!(ro is RenderRichText) && !ro.HasFragments && ro.Copies == null)
                return false;

            if (
                 ro is RenderArea ||
                 ro is RenderParagraph ||
                 ro is RenderImage ||
                 ro is RenderRichText ||
                 ro is RenderTable ||
                 ro is RenderText)
                return true;

            return false;
        }

        /// <summary>
        /// Matches an optional sign, digits with at most one '.', and an optional trailing %. An
        /// empty string or a lone '.' also matches, which DetectFormat checks for.
        /// </summary>
        private static readonly Regex _regExpPercentFormat = new Regex(
           "^((?'sign'\\+|\\-|)(?'num'\\d*\\.?\\d*)(?'unit'%)?)$",
           RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Matches an optional leading $, an optional sign, a number with at most one '.', and an
        /// optional trailing $.
        /// </summary>
        private static readonly Regex _regExpMoneyFormat = new Regex(
             "^((?'cur'\\$|)(?'sign'\\+|\\-|)(?'num'\\d*\\.?\\d*)(?'unit'\\$|)?)()$",
           RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Matches one or two digits, a slash, one or two digits, a slash, and an optional
        /// two-to-four-digit year.
        /// </summary>
        private static readonly Regex _regExpDateFormat = new Regex(
             "^((?'month'\\d{1,2})/(?'day'\\d{1,2})/(?'year'\\d{2,4})?)$",
           RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The same date shape followed by a space and hour:minute:second, with the seconds digits
        /// optional.
        /// </summary>
        private static readonly Regex _regExpDateTimeFormat = new Regex(
             "^((?'month'\\d{1,2})/(?'day'\\d{1,2})/(?'year'\\d{2,4}) (?'hour'\\d{1,2}):(?'minute'\\d{1,2}):(?'second'\\d{1,2})?)$",
           RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        #endregion
    }
    #endregion
}
