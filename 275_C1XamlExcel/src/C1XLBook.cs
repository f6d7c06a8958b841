/*
 * Holds a workbook's sheets, styles, fonts, number formats, shared strings, palette and theme
 * color schemas, and sends loading and saving to a handler chosen by file format. OpenXml variants
 * go through OpenXmlReader or OpenXmlWriter, and CSV goes only to the first sheet. A save first
 * checks the row, column and style limits. StartSave then rebuilds the font, format, style and
 * shared-string tables from the sheets and fills one Prepare record per sheet. The writer runs
 * next, and FinishSave empties those tables and removes the temporary shapes that StartSave added.
 * StartLoad and FinishLoad reset and clear the same tables around a load. Unit conversions use a
 * shared DPI value that defaults to 96.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI;
using C1.Xaml.Excel;
using C1.Xaml.Excel.Tokens;
using Uri = System.Uri;
using System.IO;
using System.Threading.Tasks;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Storage;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Provides an object representation of an Excel® workbook including 
    /// worksheets, cells, styles, shapes, etc.
    /// </summary>
    public partial class C1XLBook : ICloneable
    {
        #region Constants, globals, etc.
        internal const int FIRSTUSERFORMAT = 0xb0;
        internal const int MAXBIFFLEN = 0x2020;
        internal const bool SAVESST = true;
        #endregion

        #region Ctor and fields
        /// <summary>
        /// Initializes a new instance of the <see cref="C1XLBook"/> class. 
        /// </summary>
        public C1XLBook()
        {
            // Clear runs Reset, which assigns DefaultFont while _twipsPerChar is still 0, so the
            // column-rescaling branch of that setter is skipped during construction.
            Clear();
			// Matches the DefaultValue(true) declared on KeepFormulas.
			_keepFormulas = true;
			FileFormat = FileFormat.OpenXml;
        }
        #endregion

        #region Public interface
        /// <summary>
        /// Gets the collection of worksheets contained in this workbook.
        /// </summary>
        [Browsable(false)]
        public XLSheetCollection Sheets
        {
            get { return _sheets; }
        }

        /// <summary>
        /// Gets or sets the default font used by sheets in this book.
        /// </summary>
        public XLFont DefaultFont
        {
            get { return _defaultFont; }
            set
            {                
                // Assigning null restores Arial 10 instead of storing null.
                if (value == null)
                    value = new XLFont("Arial", 10);

                // The previous font object is kept so that styles still pointing at it can be
                // moved to the new default below.
                var lastDefaultF = _defaultFont;
                _defaultFont = value;

                var dpi = GetDpi();
                var old = _twipsPerChar;
                // Twips per character grow with point size and DPI. At 96 DPI, Arial 10 gives 10 *
                // 1056 / 100 = 105.6, which truncates to 105.
                _twipsPerChar = (int)(value.SizeInPoints * (960 + dpi.X) / 100);

                // old is 0 only before the first assignment, and nothing is rescaled when the
                // value doesn't change.
                if (old > 0 && old != _twipsPerChar)
                {                    
                    foreach (XLSheet sheet in this.Sheets)
                    {
                        for (var i = 0; i < sheet.Columns.Count; i++)
                        {                            
                            // Scaling by old/new keeps width × twips-per-char about the same. For
                            // example, width 10 with old 105 and new 126 (12 pt) becomes 10 * 105
                            // / 126 = 8.3.
                            var width = sheet.Columns[i]._width;
                            if (width > 0)
                                sheet.Columns[i]._width = width * old / (_twipsPerChar);
                        }

                        for (var r = 0; r < sheet.Rows.Count; r++)
                        {
                            for (var c = 0; c < sheet.Columns.Count; c++)
                            {
                                // Every row/column index pair is visited, and the indexer can
                                // return null for positions that hold no cell.
                                var cell = sheet[r, c];
                                if (cell != null)
                                {
                                    var s = cell.Style;
                                    // Only styles that use the old default font follow the change.
                                    // Styles with their own explicit font keep it.
                                    if (s != null && s.Font == lastDefaultF)
                                        s.Font = _defaultFont;
                                }
                            }
                        }
                    }                    
                }               
            }
        }

        /// <summary>
        /// Gets and sets the context property which determines whether the control should load and save formulas
        /// (true) or only values (false).
        /// </summary>
        /// <remarks>
        /// The <see cref="KeepFormulas"/> property has effect only for *.xls and *.xlsx formats.
        /// </remarks>
        [DefaultValue(true)]
        [Description("Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.")]
        public bool KeepFormulas
        {
            get { return _keepFormulas; }
            set { _keepFormulas = value; }
        }
        /// <summary>
        /// Removes all sheets, fonts, styles, and shared strings from the book.
        /// Creates a single empty default sheet.
        /// </summary>
        public void Clear()
        {
            Reset();
            this.Sheets.Add();
        }

        /// <summary>
        /// Gets or sets the author of the document.
        /// </summary>
        [Browsable(false)]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        /// <summary>
        /// Gets or sets the character used to separate parameters in formulas. 
        /// If not explicitly set uses the list separator of the current culture.
        /// </summary>
        [Browsable(false)]
        public string ListSeparator
        {
            // A null or empty stored value means "not set", so the current culture's list
            // separator is returned on each read.
            get { return string.IsNullOrEmpty(_listSeparator) ? CultureInfo.CurrentCulture.TextInfo.ListSeparator : _listSeparator; }
            set { _listSeparator = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the report should use temporary storage.
        /// </summary>
        [Browsable(false)]
        public bool UseTempStorage { get; set; }

        /// <summary>
        /// Gets or sets the calculation mode applied to the sheet.
        /// </summary>
        [Browsable(false)]
        public CalculationMode CalculationMode
        {
            get { return _calcMode; }
            set { _calcMode = value; }
        }

        /// <summary>
        /// Gets the collection of named ranges contained in this workbook.
        /// </summary>
        [Browsable(false)]
        public XLNamedRangeCollection NamedRanges
        {
            get { return _namedRanges; }
        }

        /// <summary>
        /// Gets or sets the colors used to render cells with indexed colors.
        /// </summary>
        [Browsable(false)]
        public Windows.UI.Color[] Palette
        {
            // ToArray returns a new array, so editing the returned elements leaves the internal
            // palette unchanged. The setter passes the array through ApplyPalette with exist =
            // true.
            get { return _palette.ToArray(); }
            set { ApplyPalette(value, true); }
        }

        /// <summary>
        /// Gets a value indicating whether this book is being loaded.
        /// </summary>
        [Browsable(false)]
        public bool IsLoading
        {
            get { return _loading; }
        }

        /// <summary>
        /// Gets or sets the workbook's CompatibilityMode.
        /// </summary>
        /// <remarks>
        /// The CompatibilityMode property does not play any role by itself. It may impact
        /// the saving mechanism by extending some tokens into more versatile ones. For
        /// example, having the <see cref="Excel.CompatibilityMode.Excel2007"/> mode, a token
        /// having the Excel2007 tag in the C1XL library will be processed with priority,
        /// but some old Excel tokens will be replaced with newer ones.
        /// </remarks>
        [DefaultValue(CompatibilityMode.Excel2007)]
        public CompatibilityMode CompatibilityMode
        {
            get { return _compatibilityMode; }
            set
            {                
                _compatibilityMode = value;
            }
        }

        #endregion

        #region Implementation and Internals
        /// <summary>
        /// SaveAsync overwrites this with the format being saved. The constructor starts it at
        /// OpenXml.
        /// </summary>
        internal FileFormat FileFormat { get; set; }

        internal int MaxRows
        {
            get { return GetMaxRows(this.CompatibilityMode); }
        }

        internal int MaxColumns
        {
            get { return GetMaxColumns(this.CompatibilityMode); }
        }

        internal int MaxStyles
        {
            get { return GetMaxStyles(this.CompatibilityMode); }
        }

        /// <summary>
        /// NoLimits allows 2^30 rows, Excel2003 allows 65,536, and every other mode allows
        /// 1,048,576.
        /// </summary>
        internal static int GetMaxRows(CompatibilityMode mode)
        {
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1024 * 1024 * 1024;
                case CompatibilityMode.Excel2003:
                    return 64 * 1024;
            }
            return 1024 * 1024;
        }

        /// <summary>
        /// 18278 = 26 + 26² + 26³, the number of column names with one to three letters (A through
        /// ZZZ). Excel2003 allows 256.
        /// </summary>
        internal static int GetMaxColumns(CompatibilityMode mode)
        {
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1024 * 1024 * 1024;
                case CompatibilityMode.Excel2003:
                    return 256;
            }
            return 18278;
        }

        /// <summary>
        /// NoLimits allows 2^30 styles, Excel2003 allows 4050, and every other mode allows 65536.
        /// </summary>
        static int GetMaxStyles(CompatibilityMode mode)
        {
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1024 * 1024 * 1024;
                case CompatibilityMode.Excel2003:
                    return 4050;
            }
            return 65536;
        }

        bool CheckLimits(CompatibilityMode mode)
        {
            return CheckLimits(GetMaxRows(mode), GetMaxColumns(mode), GetMaxStyles(mode));
        }

        /// <summary>
        /// Any exceeded limit throws ArgumentException instead of returning, so a call that returns
        /// always yields true. Styles are checked before the sheets.
        /// </summary>
        bool CheckLimits(int maxRows, int maxCols, int maxStyles)
        {
            if (_styles.Count > maxStyles)
                throw new ArgumentException(Strings.CannotSaveBookTooManyStyles);

            foreach (XLSheet sheet in this.Sheets)
            {
                if (sheet.Rows.Count > maxRows)
                    throw new ArgumentException(Strings.CannotSaveBookTooManyRows);

                if (sheet.Columns.Count > maxCols)
                    throw new ArgumentException(Strings.CannotSaveBookTooManyCols);
            }

            return true;
        }

        /// <summary>
        /// NoLimits is passed through unchanged. Any other setting is replaced by the
        /// CompatibilityMode whose underlying value is 0 for formats ordered before OpenXml, or 1
        /// otherwise. The limits then depend on the format, not on the user-set mode.
        /// </summary>
        bool CheckLimits(FileFormat format)
        {
            var rule = CompatibilityMode;
            if (rule != CompatibilityMode.NoLimits)
            {
                rule = (CompatibilityMode)(format < FileFormat.OpenXml ? 0 : 1);
            }
            return CheckLimits(rule);
        }

        /// <summary>
        /// Falls back to XLStyle.DefaultColorSchema when the name is null or empty, not registered,
        /// or mapped to a null array. For a registered name, the stored array itself is returned.
        /// </summary>
        internal Windows.UI.Color[] GetColorSchema(string schemaName)
        {
            return !string.IsNullOrEmpty(schemaName)
                && _colorSchemas.ContainsKey(schemaName)
                && _colorSchemas[schemaName] != null
                    ? _colorSchemas[schemaName]
                    : XLStyle.DefaultColorSchema;
        }

        /// <summary>
        /// A null array stores the defaults. Otherwise a new array the length of the default schema
        /// is built. For example, a 4-entry input fills indices 0–3, skipping any empty color, and
        /// the defaults fill the rest.
        /// </summary>
        internal void SetColorSchema(string schemaName, Windows.UI.Color[] colors)
        {
            var defs = XLStyle.DefaultColorSchema;
            if (colors == null)
                colors = defs;
            else
            {
                var newschema = new List<Windows.UI.Color>();
                for (var i = 0; i < defs.Length; i++)
                {
                    newschema.Add(i < colors.Length && !XLStyle.IsEmpty(colors[i])
                                      ? colors[i]
                                      : defs[i]);
                }
                colors = newschema.ToArray();
            }

            // The entry is replaced or added, so one name never holds two schemas.
            if (_colorSchemas.ContainsKey(schemaName))
                _colorSchemas[schemaName] = colors;
            else
                _colorSchemas.Add(schemaName, colors);
        }

        internal Windows.UI.Color GetColorByName(string colorName, string schemaName)
        {
            // Unrecognized names resolve to index 0 in GetColorIndex, the same slot as "window".
            var i = GetColorIndex(colorName);
            var schema = GetColorSchema(schemaName);
            return schema[i];
        }

        internal void SetColorByName(string colorName, string schemaName, Windows.UI.Color clr)
        {
            var i = GetColorIndex(colorName);
            var schema = GetColorSchema(schemaName);
            // The schema is written back only on a real change. SetColorSchema also registers the
            // name when it was unknown and GetColorSchema had returned the defaults.
            if (schema[i] != clr)
            {
                schema[i] = clr;
                SetColorSchema(schemaName, schema);
            }
        }

        internal Windows.UI.Color GetThemeColor(int theme)
        {
            // Theme indexes are always resolved against the "Office" schema.
            return XLStyle.GetThemeColor(theme, GetColorSchema("Office"));
        }

        /// <summary>
        /// Tries each entry of the "Office" schema in order and returns the first match, so an
        /// earlier entry wins when two could fit. Reports the entry index as theme and the tint
        /// found, or false with 0/0 when nothing matches.
        /// </summary>
        internal bool IsThemeColor(Windows.UI.Color clr, out int theme, out double tint)
        {
            tint = 0;
            theme = 0;
            var schema = GetColorSchema("Office");
            for (var t = 0; t < schema.Length; t++)
            {
                // An exact match means an untinted theme color.
                if (clr.Equals(schema[t]))
                {
                    tint = 0;
                    theme = t;
                    return true;
                }

                // For semi-transparent colors, the alpha channel is read as the tint: fr = A/255 −
                // 1. For example, A = 128 gives about −0.498. The entry matches only if applying
                // that tint reproduces the color exactly.
                if (clr.A < 0xff)
                {
                    var fr = (double)clr.A / 255 - 1;
                    if (XLStyle.GetTintColor(schema[t], fr).Equals(clr))
                    {
                        tint = fr;
                        theme = t;
                        return !double.IsNaN(tint);
                    }
                    continue;
                }

                // Estimates a per-channel lightening tint. For schema channel 100 and color
                // channel 178: 1 − 77/155.1 ≈ 0.504. The 255.1 avoids division by zero for a
                // channel already at 255.
                var tr = 1.0 - (255.0 - clr.R)/(255.1 - schema[t].R);
                var tg = 1.0 - (255.0 - clr.G)/(255.1 - schema[t].G);
                var tb = 1.0 - (255.0 - clr.B)/(255.1 - schema[t].B);
                // A negative estimate means this channel is darker than the schema color, so this
                // entry can't be a lightening of it.
                if (tr < 0 || tg < 0 || tb < 0) continue;

                // The tolerance fx2 = 0.5 / |1 + c − s| shrinks as the channel moves away from the
                // schema value. In the example above, 0.5 / 79 ≈ 0.0063.
                var rfr = Math.Abs(1.0 + clr.R - schema[t].R);
                var rfg = Math.Abs(1.0 + clr.G - schema[t].G);
                var rfb = Math.Abs(1.0 + clr.B - schema[t].B);

                var fr2 = 0.5 / rfr;
                var fg2 = 0.5 / rfg;
                var fb2 = 0.5 / rfb;

                // The three channel estimates must agree pairwise within three quarters of their
                // summed tolerances.
                if (Math.Abs(tr - tg) < 3 * (fr2 + fg2) / 4 && Math.Abs(tg - tb) < 3 * (fg2 + fb2) / 4 && Math.Abs(tr - tb) < 3 * (fr2 + fb2) / 4)
                {
                    var count = 0;
                    double avg = 0;
                    // Only channels with a tolerance below 0.1 (a difference larger than about 4
                    // levels) are averaged. If none qualify, avg / count is 0.0 / 0 = NaN, and
                    // false is returned.
                    if (fr2 < 0.1) { avg += tr; count++; }
                    if (fg2 < 0.1) { avg += tg; count++; }
                    if (fb2 < 0.1) { avg += tb; count++; }
                    tint = avg / count;
                    theme = t;
                    return !double.IsNaN(tint);
                }
            }
            return false;
        }

        static int GetColorIndex(string colorName)
        {
            // Matching trims the name and ignores case, and several aliases share one slot. A null
            // name throws at Trim.
            switch (colorName.Trim().ToLower())
            {
                case "window":
                case "lt1":
                case "bg1":
                    return 0;

                case "windowtext":
                case "dk1":
                case "tx1":
                    return 1;

                case "lt2":
                case "bg2":
                    return 2;

                case "dk2":
                case "tx2":
                    return 3;

                case "accent1":
                    return 4;

                case "accent2":
                    return 5;

                case "accent3":
                    return 6;

                case "accent4":
                    return 7;

                case "accent5":
                    return 8;

                case "accent6":
                    return 9;

                case "hlink":
                case "hyperlink":
                    return 10;

                case "folhlink":
                case "folhyperlink":
                case "followedhlink":
                case "folowedhyperlink":
                    return 11;
            }
            // Any other name maps to slot 0.
            return 0;
        }

        /// <summary>
        /// Loads a *.xlsx or *.csv file into this workbook asynchronously.
        /// </summary>
        /// <param name="file">A <see cref="Windows.Storage.StorageFile"/> to load</param>
        /// <param name="format">The file format</param>
        /// <param name="fillSheets">False to load the internal data only without loading sheets.</param>
        /// <returns></returns>
        public async Task LoadAsync(StorageFile file, FileFormat format, bool fillSheets = true)
        {
            // The three OpenXml variants share one reader. Formats not listed here do nothing.
            switch (format)
            {
                case FileFormat.OpenXml:
                case FileFormat.OpenXmlTemplate:
				case FileFormat.OpenXmlMacro:
                    await LoadInternalOpenXmlAsync(file, fillSheets);
					   break;
                case FileFormat.Csv:
                    // CSV loads into the first sheet only, and only if the book has one.
                    if (Sheets.Count > 0)
                        await Sheets[0].LoadCsvAsync(file);
                    break;
            }
        }

        /// <summary>
        /// Saves this book to a *.xlsx or *.csv file asynchronously.
        /// </summary>
        /// <param name="file">A <see cref="Windows.Storage.StorageFile"/> to save to.</param>
        /// <param name="format">The file format</param>
        /// <returns></returns>
        public async Task SaveAsync(StorageFile file, FileFormat format)
        {
            // CheckLimits throws ArgumentException on overflow, before FileFormat is changed or
            // anything is written.
            if (!CheckLimits(format)) return;

            FileFormat = format;
            switch (format)
            {
                case FileFormat.OpenXml:
                case FileFormat.OpenXmlTemplate:
                case FileFormat.OpenXmlMacro:
                    await SaveInternalOpenXmlAsync(file);
                    break;

                case FileFormat.Csv:
                    if (Sheets.Count > 0)
                        await Sheets [0].SaveCsvAsync(file);
                    break;
            }
        }

        /// <summary>
        /// Loads a *.xlsx or *.csv file from the stream into this workbook asynchronously.
        /// Provides more flexibility than the file paths.
        /// </summary>
        /// <param name="stream">A System.IO.Stream to load</param>
        /// <param name="format">The file format</param>
        /// <param name="fillSheets">False to load the internal data only without loading sheets.</param>
        /// <returns></returns>
        public async Task LoadAsync(Stream stream, FileFormat format, bool fillSheets)
        {
            // This overload reads only plain OpenXml and CSV. CSV is read synchronously from the
            // stream.
            switch (format)
            {
                case FileFormat.OpenXml:
                    await LoadInternalOpenXmlAsync(stream, fillSheets);
                    break;
                case FileFormat.Csv:
                    if (Sheets.Count > 0)
                        Sheets[0].LoadCsv(stream);
                    break;
            }
        }

        /// <summary>
        /// Saves this book to a *.xlsx or *.csv file to the stream asynchronously.
        /// Provides more flexibility than the file paths.
        /// </summary>
        /// <param name="stream">A System.IO.Stream to save to.</param>
        /// <param name="format">The file format</param>
        /// <returns></returns>
        public async Task SaveAsync(Stream stream, FileFormat format)
        {
            // Same limit check as the file overload. An overflow throws before FileFormat is
            // updated.
            if (!CheckLimits(format)) return;

            FileFormat = format;
            switch (format)
            {
                case FileFormat.Csv:
                    if (Sheets.Count > 0)
                        Sheets[0].SaveCsv(stream);
                    break;

                case FileFormat.OpenXml:
                case FileFormat.OpenXmlTemplate:
                case FileFormat.OpenXmlMacro:
                    await SaveInternalOpenXmlAsync(stream);
                    break;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Shared by every book. X stays 0 until GetDpi first fills it in.
        /// </summary>
        internal static Windows.Foundation.Point _dpi = new Windows.Foundation.Point();

		#region utils
		/// <summary>
		/// Convert pixels to twips.
		/// </summary>
		/// <param name="pix">Pixels</param>
		/// <returns>Twips</returns>
		public static int PixelsToTwips(double pix)
        {
            var dpi = GetDpi();
            // 96 pixels at 96 DPI becomes 96 * 1440 / 96 = 1440 twips. The fraction is truncated.
            return (int)((pix * 1440.0) / dpi.X);
        }

        /// <summary>
        /// Convert twips to pixels.
        /// </summary>
        /// <param name="twip">Twips</param>
        /// <returns>Pixels</returns>
        public static int TwipsToPixels(double twip)
        {
            var dpi = GetDpi();
            // 1440 twips at 96 DPI becomes 96 pixels. The fraction is truncated.
            return (int)((twip / 1440.0) * dpi.X);
        }

        private static Windows.Foundation.Point GetDpi()
        {
            // If no DPI has been set, 96 × 96 is used and kept for later calls.
            if (_dpi.X == 0)
            {
                _dpi = new Windows.Foundation.Point(96, 96);
            }

            return _dpi;
        }


        #endregion

        #region ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones the book.
        /// </summary>
        /// <returns>Cloned workbook</returns>
        public C1XLBook Clone()
        {
            // MemberwiseClone copies references, so fields not replaced below still point to the
            // same objects as the source. These include the shared string table, formats,
            // formulas, palette and color schemas.
            var c = (C1XLBook)MemberwiseClone();
            // The clone gets its own style list, so the source's list is left as it is.
            c._styles = new List<XLStyle>();
            foreach (var s in this._styles)
            {
                // Each style is cloned against the new book.
                c._styles.Add(s.Clone(c));
            }
            // The clone gets a new list that holds the same font objects.
            c._fonts = new List<XLFont>(this._fonts);
            // Sheets and named ranges are cloned with the new book as owner.
            c._sheets = this.Sheets.Clone(c);
            c._namedRanges = this.NamedRanges.Clone(c);
            return c;
        }
        #endregion

        #region Vba
        internal string vbaCodeName
        {
            get;
            set;
        }
        internal Guid vbaCodeGuid
        {
            get;
            set;
        }
        internal byte[] vbaCodeData
        {
            get;
            set;
        }
        #endregion

        #region Stats

        /// <summary>
        /// Replaces every per-book collection with an empty one. The sheet collection is empty
        /// afterwards, and Clear adds the single default sheet.
        /// </summary>
        void Reset()
        {
            _sst = new SharedStringTable(this);
            _styles = new List<XLStyle>();
            _extSheets = new List<BiffExtSheet>();
            _extNames = new List<BiffExtName>();
            _images = new List<WriteableBitmap>();
            _hfImages = new List<WriteableBitmap>();

            _sheets = new XLSheetCollection(this);
            _namedRanges = new XLNamedRangeCollection(this);

            _formulas = new FormulaCollection(this);

            _calcMode = CalculationMode.Auto;
            _use1904DateSystem = false;

            // Runs after the new empty sheet collection exists, so any rescaling done by the
            // setter finds no columns. Runs before _fonts is built, so the new default font
            // becomes the font list's first entry.
            DefaultFont = new XLFont("Arial", 10);

            // The number-format table is keyed by format id and seeded with the built-in formats.
            _formats = new Dictionary<short, string>();
            var std = BuiltInFormats.GetFormats();
            foreach (short key in std.Keys)
            {
                _formats[key] = std[key].ToString();
            }

            _fonts = new List<XLFont> { _defaultFont };

            // With no schemas registered, every color-schema lookup returns the defaults until one
            // is set.
            _colorSchemas = new Dictionary<string, Windows.UI.Color[]>();

            vbaCodeName = string.Empty;
            vbaCodeGuid = Guid.Empty;
            vbaCodeData = null;
        }

        internal int TwipsPerChar
        {
            get { return _twipsPerChar; }
        }

        internal int CharsToTwips(int value)
        {
            var dpi = GetDpi();
			// TwipsPerChar / 72 is integer division done before the cast to decimal. For 105 it
			// gives 1.
			var ch = (decimal)(TwipsPerChar / 72);
			// For value 10 and 105 twips per char: 9216 / 105 = 87, (2560 − 87) / 256 = 9 in
			// integer math, and 9 * 1 = 9.
			var d = (int)decimal.Truncate((((256 * value - 9216 / TwipsPerChar) / 256)) * ch);
            // Scaled by 1440/DPI, so 9 at 96 DPI becomes 135.
            return (int)(d * (1440.0 / dpi.X));
        }

        internal int TwipsToChars(int value)
        {
            var dpi = GetDpi();
            var ch = (decimal)(TwipsPerChar / 72);
            // For 1440 at 96 DPI with ch = 1: 1440 * 96 / 1 / 1440 + 0.75 = 96.75, which truncates
            // to 96.
            var t = (((decimal)value * (decimal)dpi.X) / ch / 1440 + 3 * ch / 4);
            return (int)decimal.Truncate(t);
        }

        internal static void Throw(string msg)
        {
            Throw(msg, false);
        }

        /// <summary>
        /// Bad-argument errors throw ArgumentException. All others throw FormatException.
        /// </summary>
        internal static void Throw(string msg, bool badArgument)
        {
            if (badArgument)
                throw new ArgumentException(msg);
            throw new FormatException(msg);
        }
        #endregion

        #region Helpers

        internal static int GetCodePage(System.Globalization.CultureInfo ci)
        {
            // Exact culture names map to Windows code pages. Other names starting with "zh" get
            // 950, names starting with "ar" get 1256, and everything else gets 1250.
            switch (ci.Name)
            {
                case "th-TH":
                    return 874;
                case "ja-JP":
                    return 932;
                case "zh-Hans":
                    return 936;
                case "ko-KR":
                    return 949;
                case "ru-RU":
                    return 1251;
                case "el-GR":
                    return 1253;
                case "tr-TR":
                    return 1254;
                case "he-IL":
                    return 1255;
                case "vi-VN":
                    return 1258;
                default:
                    if (ci.Name.StartsWith("zh"))
                        return 950;
                    break;
            }
            if (ci.Name.StartsWith("ar"))
                return 1256;
            return 1250;
        }

        internal Color ColorFromIndex(int index)
        {
            // Indexes 64, 65, 32767 and 80 are special and map to system colors. IndexFromColor
            // maps those system colors back to the same indexes.
            if (index == 64)
                return XLStyle.GetSysColor(global::Windows.UI.Color.FromArgb(255, 0, 65, 127));
            if (index == 65)
                return XLStyle.GetSysColor(global::Windows.UI.Color.FromArgb(255, 255, 255, 255));
            if (index == 32767)
                return XLStyle.GetSysColor(global::Windows.UI.Color.FromArgb(255, 0, 0, 0));
            if (index == 80)
                return XLStyle.GetSysColor(global::Windows.UI.Color.FromArgb(255, 255, 255, 224));

            if (index == 0) // note that 0 is resevered for styles
                return Windows.UI.Color.FromArgb(0, 255, 255, 255);

            // Palette entries take priority over the static index table, with alpha forced to 255.
            // Each Palette access copies the list.
            if (Palette != null && index < Palette.Length)
                return Windows.UI.Color.FromArgb(255, Palette[index].R, Palette[index].G, Palette[index].B);

            return XLStyle.ColorFromIndex(index);
        }

        internal short IndexFromColor(Color color)
        {
            // System colors are checked first. Transparent colors also map to 64.
            if (XLStyle.IsSysColor(color, global::Windows.UI.Colors.Indigo))
                return 64;

            if (XLStyle.IsSysColor(color, global::Windows.UI.Colors.White))
                return 65;

            if (XLStyle.IsSysColor(color, global::Windows.UI.Colors.Black))
                return 32767;

            if (XLStyle.IsSysColor(color, global::Windows.UI.Colors.LightYellow))
                return 80;

            if (XLStyle.IsTransparent(color))
                return 64;

            // The palette is searched only when it has more than 8 entries. It is searched from
            // the end, so the highest matching index wins, and alpha is ignored in the comparison.
            if (Palette != null && Palette.Length > 8)
            {
                for (var i = Palette.Length - 1; i >= 0; i--)
                {
                    if (color.R == Palette[i].R && color.G == Palette[i].G && color.B == Palette[i].B)
                        return (short)i;
                }
            }

            return XLStyle.IndexFromColor(color);
        }

        /// <summary>
        /// Rebuilds _palette from the given colors and then moves fonts and styles that use
        /// standard indexed colors onto the new palette.
        /// </summary>
        internal void ApplyPalette(Windows.UI.Color[] palette, bool exist)
        {
            _palette.Clear();

            // A null or empty array leaves the palette empty, so ColorFromIndex falls back to the
            // static XLStyle table.
            if (palette == null || palette.Length == 0)
                return;

            // Eight fixed leading entries, each with alpha 0.
            var helper = new List<Windows.UI.Color>();
            helper.Add(Windows.UI.Color.FromArgb(0, 0, 0, 0));
            helper.Add(Windows.UI.Color.FromArgb(0, 255, 255, 255));
            helper.Add(Windows.UI.Color.FromArgb(0, 255, 0, 0));
            helper.Add(Windows.UI.Color.FromArgb(0, 0, 255, 0));
            helper.Add(Windows.UI.Color.FromArgb(0, 0, 0, 255));
            helper.Add(Windows.UI.Color.FromArgb(0, 255, 255, 0));
            helper.Add(Windows.UI.Color.FromArgb(0, 255, 0, 255));
            helper.Add(Windows.UI.Color.FromArgb(0, 0, 255, 255));

            // The given array is used as is only if it begins with exactly these eight values,
            // alpha included. Otherwise they are put in front. For example, a 56-color array
            // becomes 64 entries, with its first color at index 8.
            if (exist)
            {
                for (var c = 0; c < helper.Count; c++)
                {
                    if (c >= palette.Length || helper[c] != palette[c])
                    {
                        exist = false;
                        break;
                    }
                }
            }

            if (!exist)
                _palette.AddRange(helper);

            _palette.AddRange(palette);

            // A font color that equals the static default for its index is remapped through the
            // new palette. Custom colors are left unchanged.
            foreach (var f in _fonts)
            {
                if (!XLStyle.IsTransparent(f.Color))
                {
                    var i = XLStyle.IndexFromColor(f.Color);
                    if (f.Color == XLStyle.ColorFromIndex(i))
                        f.Color = this.ColorFromIndex(i);
                }
            }

            // The same remapping is applied to each style's fore, back and pattern colors.
            foreach (var s in _styles)
            {
                if (!XLStyle.IsTransparent(s.ForeColor))
                {
                    var i = XLStyle.IndexFromColor(s.ForeColor);
                    if (s.ForeColor == XLStyle.ColorFromIndex(i))
                        s.ForeColor = this.ColorFromIndex(i);
                }

                if (!XLStyle.IsTransparent(s.BackColor))
                {
                    var i = XLStyle.IndexFromColor(s.BackColor);
                    if (s.BackColor == XLStyle.ColorFromIndex(i))
                        s.BackColor = this.ColorFromIndex(i);
                }

                if (!XLStyle.IsTransparent(s.PatternColor))
                {
                    var i = XLStyle.IndexFromColor(s.PatternColor);
                    if (s.PatternColor == XLStyle.ColorFromIndex(i))
                        s.PatternColor = this.ColorFromIndex(i);
                }
            }
        }
        #endregion

        #region implementation

        async Task LoadInternalOpenXmlAsync(StorageFile file, bool fillSheets)
        {
            // The file is opened read-only because it is only being loaded.
            using (var randomAccessStream = await file.OpenAsync(FileAccessMode.Read))
            {
                // AsStream wraps the WinRT stream so the System.IO-based reader can use it.
                using (var stream = randomAccessStream.AsStream())
                {
                    await LoadInternalOpenXmlAsync(stream, fillSheets);
                }
            }
        }

        async Task LoadInternalOpenXmlAsync(Stream stream, bool fillSheets)
        {
            // Each load resets the compatibility mode to Excel2007, whatever was set before.
            _compatibilityMode = CompatibilityMode.Excel2007;

            var reader = new OpenXmlReader(this);
            await reader.LoadAsync(stream, fillSheets);
        }

        /// <summary>
        /// Raises the loading flag and resets the book. The sheet collection is left empty, and the
        /// font, shared-string and style tables are emptied so the loader fills them from index 0.
        /// </summary>
        internal void StartLoad()
        {
            _loading = true;
            Reset();
            _fonts.Clear();
            _sst.Clear();
            _styles.Clear();
        }

        internal void FinishLoad()
        {
            // The first loaded style is treated as the Normal style, and its font becomes the
            // book's default. With no styles loaded, a new XLStyle supplies the font.
            var norm = _styles.Count > 0 ? _styles[0] : new XLStyle(this);

            // Through the DefaultFont setter, this can rescale column widths if twips-per-char
            // changes.
            DefaultFont = norm.Font;

            // The lookup tables are emptied once loading ends, and formulas are refreshed through
            // Fill(null).
            _fonts.Clear();
            _formats.Clear();
            _sst.Clear();
            _styles.Clear();

            _formulas.Fill(null);

            _loading = false;
        }

        async Task SaveInternalOpenXmlAsync(StorageFile file)
        {
            using (var randomAccessStream = await file.OpenAsync(FileAccessMode.ReadWrite))
            {
                // Setting Size to 0 truncates the existing file, so shorter output leaves no old
                // trailing bytes.
                randomAccessStream.Size = 0;
                using (var stream = randomAccessStream.AsStream())
                {
                    await SaveInternalOpenXmlAsync(stream);
                    // Flushes the WinRT stream after the writer finishes and before it is
                    // disposed.
                    await randomAccessStream.FlushAsync();
                }
            }
        }

        async Task SaveInternalOpenXmlAsync(Stream stream)
        {
            var writer = new OpenXmlWriter(this);
            // StartSave must run first, filling writer.Prepares with one record per sheet and
            // building the tables the writer reads. FinishSave runs after the writer and empties
            // those tables again.
            StartSave(writer.Prepares);

            await writer.SaveAsync(stream);
            FinishSave();
        }

        void StartSave(List<OpenXmlWriter.Prepare> prepares)
        {
            // Throws ArgumentException when there are no sheets, or when every sheet is hidden.
            if (Sheets.Count == 0)
                Throw(Strings.CannotSaveEmptyBook, true);

            var found = false;
            foreach (XLSheet sheet in Sheets)
            {
                if (sheet.Visible)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
                Throw(Strings.CannotSaveWithoutSheets, true);

            // The format table is reseeded with the built-in formats for this save.
            _formats.Clear();
            var std = BuiltInFormats.GetFormats();
            foreach (short key in std.Keys)
            {
                _formats[key] = std[key].ToString();
            }

            // Five entries for the default font fill the first font slots.
            _fonts.Clear();
            _fonts.Add(_defaultFont); // Normal
            _fonts.Add(_defaultFont); // RowLevel1
            _fonts.Add(_defaultFont); // ColumnLevel1
            _fonts.Add(_defaultFont); // RowLevel2
            _fonts.Add(_defaultFont); // ColumnLevel2

            _styles.Clear();
            // Entries 0–20 are fixed, and styles found in cells, rows and columns are appended
            // from index 21 by GetStyleIndex.
            _styles.Add(new XLStyle(this, 0, 0, -11, 0xfc)); //Normal // font[0] + format[0] + cell[0] + style[0xfc]
            _styles.Add(new XLStyle(this, 1, 0, -11, 0x08)); //Level_1   1
            _styles.Add(new XLStyle(this, 1, 0, -11, 0x08)); //Level_1   2
            _styles.Add(new XLStyle(this, 2, 0, -11, 0x08)); //Level_2   3
            _styles.Add(new XLStyle(this, 2, 0, -11, 0x08)); //Level_2   4
            for (var i = 5; i <= 14; i++)
                _styles.Add(new XLStyle(this, 0, 0, -11, 0x08)); //Manually added styles   5 to 14
            _styles.Add(new XLStyle(this, 0, 0, 0x01, 0)); //Hyperlink  15
            _styles.Add(new XLStyle(this, 1, 43, -11, 0x04)); //Currency_1  16
            _styles.Add(new XLStyle(this, 1, 41, -11, 0x04)); //Currency_2  17
            _styles.Add(new XLStyle(this, 1, 44, -11, 0x04)); //Currency_3  18
            _styles.Add(new XLStyle(this, 1, 42, -11, 0x04)); //Currency_4  19
            _styles.Add(new XLStyle(this, 1, 9, -11, 0x04)); //Percent  20

            // persist shared strings 
            _sst.Clear();

            // persist external sheets
            var ext = new List<Token>();
            // The counter advances only for visible sheets, so hidden sheets are skipped here.
            short ext_count = 0;
            _extSheets.Clear();
            for (var i = 0; i < Sheets.Count; i++)
            {
                if (!Sheets[i].Visible) continue;

                BiffExtSheet.Add(this, ext_count);
                ext_count++;
            }

            // Adapt selected and active indexes to avoid hidden selection and active tab:
            var sel = Sheets.SelectedIndex;
            // A hidden selected sheet is replaced by the first visible sheet after it, or the last
            // visible one before it. For visibility [V,H,V] with selection 1, the result is 2. For
            // [V,V,H] with selection 2, the result is 1.
            if (sel > -1 && sel < Sheets.Count && !Sheets[sel].Visible)
            {
                var s = -1;
                for (var c = 0; c < Sheets.Count; c++)
                {
                    if (Sheets[c].Visible)
                    {
                        s = c;
                        if (c > sel)
                            break;
                    }
                }
                Sheets.SelectedIndex = s;
            }

            // FirstIndex is adjusted by the same rule.
            sel = Sheets.FirstIndex;
            if (sel > -1 && sel < Sheets.Count && !Sheets[sel].Visible)
            {
                var s = -1;
                for (var c = 0; c < Sheets.Count; c++)
                {
                    if (Sheets[c].Visible)
                    {
                        s = c;
                        if (c > sel)
                            break;
                    }
                }
                Sheets.FirstIndex = s;
            }

            foreach (XLSheet sheet in _sheets)
            {
                // Later code treats the last Prepare in the list as the current sheet's record, so
                // this one must be added first.
                if (prepares != null)
                    prepares.Add(new OpenXmlWriter.Prepare(sheet));

                var ps = sheet.PrintSettings;
                if (ps != null)
                {
                    // Each header and footer picture gets a position code ("LH", "CF", …) as its
                    // name, unless its name already starts with that code. Each is also bound to
                    // the sheet.
                    if (ps.HeaderPictureLeft is XLPictureShape)
                        SetToPicture((XLPictureShape)ps.HeaderPictureLeft, sheet, "LH");

                    if (ps.HeaderPictureCenter is XLPictureShape)
                        SetToPicture((XLPictureShape)ps.HeaderPictureCenter, sheet, "CH");

                    if (ps.HeaderPictureRight is XLPictureShape)
                        SetToPicture((XLPictureShape)ps.HeaderPictureRight, sheet, "RH");

                    if (ps.FooterPictureLeft is XLPictureShape)
                        SetToPicture((XLPictureShape)ps.FooterPictureLeft, sheet, "LF");

                    if (ps.FooterPictureCenter is XLPictureShape)
                        SetToPicture((XLPictureShape)ps.FooterPictureCenter, sheet, "CF");

                    if (ps.FooterPictureRight is XLPictureShape)
                        SetToPicture((XLPictureShape)ps.FooterPictureRight, sheet, "RF");
                }

                foreach (XLComment comment in sheet.Comments)
                {
                    if (comment.TextBox.Text.StartsWith("{\\rtf1"))
                    {
                        var rtf = new XLRichText(this);
                        rtf.Rtf = comment.TextBox.Text;
                    }

                    var r = comment.TextBox.Rectangle;
                    // A comment box without a rectangle gets a 2000 × 500 box placed from the
                    // column width and row height.
                    if (r.IsEmpty)
                    {
                        var w = sheet.GetColumnWidth(comment.ColumnIndex);
                        var h = sheet.GetRowHeight(comment.RowIndex);
                        comment.TextBox.Rectangle = new Windows.Foundation.Rect(w + 100, h - 100, 2000, 500);
                    }
                }


                // process rows
                var mergedranges = new List<XLCellRange>();
                // A selected range is dropped if it overlaps any later selected range, so the
                // later one is kept. For A1:B2 followed by B2:C3, A1:B2 is removed.
                for (var i = 0; i < sheet.SelectedCells.Count; i++)
                {
                    var f = sheet.SelectedCells[i];
                    for (var j = i + 1; j < sheet.SelectedCells.Count; j++)
                    {
                        var s = sheet.SelectedCells[j];
                        if (s.RowFrom <= f.RowTo && s.RowTo >= f.RowFrom && s.ColumnFrom <= f.ColumnTo && s.ColumnTo >= f.ColumnFrom)
                        {
                            mergedranges.Insert(0, f);
                            break;
                        }
                    }
                }
                foreach (var r in mergedranges)
                    sheet.SelectedCells.Remove(r);


                // Once a collapsed column is found, its outline level becomes the threshold. Later
                // columns nested deeper are hidden until a column at or above that level appears.
                var outlineLevel = -1;
                for (var col = 0; col < sheet.Columns.Count; col++)
                {
                    var column = sheet.Columns[col];
                    if (column != null)
                    {
                        if (column.OutlineLevel <= outlineLevel)
                        {
                            outlineLevel = -1;
                        }
                        else
                        {
                            if (outlineLevel >= 0)
                                column.Visible = false;
                        }

                        if (outlineLevel == -1 && column.Collapsed)
                        {
                            outlineLevel = column.OutlineLevel;
                            // With summary columns on the right, the detail columns are to the
                            // left. The walk goes left, hiding deeper levels until it meets a
                            // shallower or missing column. For levels [1,1,0-collapsed], columns 0
                            // and 1 are hidden.
                            if (sheet.OutlinesRight)
                            {
                                var lb = col;
                                while (--lb >= 0)
                                {
                                    var c = sheet.Columns[lb];
                                    if (c == null || c.OutlineLevel <= outlineLevel) break;
                                    c.Visible = false;
                                }
                                outlineLevel = -1;
                            }
                        }

                        // Registers or finds the column's style. A null style gets index 0.
                        column._ixfe = GetStyleIndex(column.Style);
                        // Column page breaks are recorded on the current sheet's Prepare.
                        if (prepares != null && column.PageBreak)
                            prepares[prepares.Count - 1].ColBreaks.Add(col);
                    }
                }

                for (var row = 0; row < sheet.Rows.Count; row++)
                {
                    var xlRow = sheet.Rows[row];
                    if (xlRow != null)
                    {
                        if (xlRow.OutlineLevel <= outlineLevel)
                        {
                            outlineLevel = -1;
                        }
                        else
                        {
                            if (outlineLevel >= 0)
                                xlRow.Visible = false;
                        }

                        if (outlineLevel == -1 && xlRow.Collapsed)
                        {
                            outlineLevel = xlRow.OutlineLevel;
                            // Rows follow the same collapse rule, walking upward when summary rows
                            // are below the detail.
                            if (sheet.OutlinesBelow)
                            {
                                var lb = row;
                                while (--lb >= 0)
                                {
                                    var r = sheet.Rows[lb];
                                    if (r == null || r.OutlineLevel <= outlineLevel) break;
                                    r.Visible = false;
                                }
                                outlineLevel = -1;
                            }
                        }

                        if (prepares != null && xlRow.PageBreak)
                            prepares[prepares.Count - 1].RowBreaks.Add(row);

                        var cols = xlRow._cells == null ? 0 : xlRow._cells.Count;
                        // A row with no cells, no style, default height (−1) and visible state
                        // gets no record at all.
                        if (cols > 0 || xlRow._style != null || xlRow.Height != -1 || !xlRow.Visible)
                        {
                            if (xlRow._style != null)
                                xlRow._ixfe = GetStyleIndex(xlRow.Style);

                            // mincol starts at the cell count so that any counted column lowers
                            // it.
                            var mincol = cols;
                            var maxcol = 0;
                            for (var col = 0; col < cols; col++)
                            {
                                var cell = sheet.GetCell(row, col);
                                if (cell != null)
                                {
                                    cell._ixfe = GetStyleIndex(cell.Style);
                                    if (cell.Value != null)
                                    {
                                        // Only string and StringBuilder values go into the shared
                                        // string table, and empty strings are skipped.
                                        var value = cell.Value is string || cell.Value is System.Text.StringBuilder ? cell.Value.ToString() : null;
                                        if (value != null)
                                        {
                                            if (value.Length > 0)
                                            {
                                                if (value.StartsWith("{\\rtf1"))
                                                {
                                                    var rtf = new XLRichText(this);
                                                    rtf.Rtf = value;
                                                }
                                                _sst.Add(value);
                                            }
                                        }
                                    }
                                   
                                    
                                    var shp = cell.Value as XLShape;
                                    if (shp != null)
                                    {
                                        // The shape is added as a clone tagged with the font list.
                                        // FinishSave removes shapes carrying that tag after
                                        // writing. A shape at 0,0 is anchored to this cell.
                                        var tmpshp = shp.Clone();
                                        tmpshp.Tag = this._fonts;
                                        if (tmpshp._row == 0 && tmpshp._col == 0)
                                        {
                                            tmpshp._row = row;
                                            tmpshp._col = col;
                                        }
                                        sheet.Shapes.Add(tmpshp);
                                    }
                                    else if (cell.Value is WriteableBitmap)
                                    {
                                        // Bitmap values are wrapped in a picture shape anchored to
                                        // the cell and tagged the same way for removal.
                                        var xlpic = new XLPictureShape((WriteableBitmap)cell.Value);
                                        xlpic.Tag = this._fonts;
                                        xlpic._row = row;
                                        xlpic._col = col;
                                        sheet.Shapes.Add(xlpic);
                                    }
                                    // Formula preparsing runs only when no Prepare list was
                                    // passed.
                                    if (prepares == null && cell._formula != null)
                                    {
                                        if (cell._formula.Sheet == null)
                                            cell._formula.Sheet = sheet;
                                        if (!cell._formula.HasTokens)
                                        {
                                            // preload formulas to have a chance parse errors on save...
                                            try
                                            {
                                                // Reassigning the text parses it. If parsing fails,
                                                // the formula is dropped and continue skips the rest
                                                // of this cell's bookkeeping.
                                                cell._formula.Text = (string)cell._formula.Value;
                                            }
                                            catch (Exception)
                                            {
                                                cell._formula = null;
                                                continue;
                                            }
                                        }
                                        if (cell._formula.HasTokens)
                                        {
                                            foreach (Token t in cell._formula.Tokens)
                                            {
                                                // 3D references are collected so their
                                                // external-sheet indexes can be set after every
                                                // sheet has been visited.
                                                if (t is Reference3DToken)
                                                    ext.Add(t);
                                            }
                                        }
                                    }

                                    if (prepares != null)
                                    {
                                        var prepare = prepares[prepares.Count - 1];
                                        // && binds tighter than ||. A cell counts toward the used
                                        // range if it has a value other than a picture, or a
                                        // hyperlink, or a formula, or a style that isn't a style
                                        // XF.
                                        if (cell.Value != null && !(cell.Value is XLPictureShape || cell.Value is WriteableBitmap) || cell.Hyperlink != null || cell._formula != null || cell.Style != null && !cell.Style.IsStyleXF)
                                        {
                                            if (row < prepare.MinRow) prepare.MinRow = row;
                                            if (col < prepare.MinCol) prepare.MinCol = col;
                                            if (row > prepare.MaxRow) prepare.MaxRow = row;
                                            if (col > prepare.MaxCol) prepare.MaxCol = col;
                                            if (col < mincol) mincol = col;
                                            if (col > maxcol) maxcol = col;
                                        }
                                    }
                                }
                            }

                            // If no cell counted, mincol (the cell count) exceeds maxcol (0), and
                            // both become 0.
                            if (mincol > maxcol) mincol = maxcol;
                            if (prepares != null)
                            {
                                prepares[prepares.Count - 1].Extrimes.Add(
                                    new OpenXmlWriter.Extreme(row, mincol, maxcol)
                                    );
                            }
                        }
                    }
                }

                if (prepares != null)
                    prepares[prepares.Count - 1].Done();
            }

            // fix external sheets indexes
            foreach (var t in ext)
            {
                // Area tokens are checked first so they register their first and last sheet
                // indexes.
                if (t is Area3DToken)
                {
                    var ta = (Area3DToken)t;
                    ta.ExtSheetIndex = BiffExtSheet.Add(this, ta.SheetIndex, ta.SheetIndexLast);
                }
                else if (t is Reference3DToken)
                {
                    var ta = (Reference3DToken)t;
                    ta.ExtSheetIndex = BiffExtSheet.Add(this, ta.SheetIndex);
                }
            }

            foreach (XLNamedRange nr in NamedRanges)
            {
                foreach (XLCellRange r in nr.CellRanges)
                {
                    // Each named range's cells are registered with their sheet span, and the index
                    // returned is stored on the range.
                    r.ExtSheetIndex = BiffExtSheet.Add(this, r.SheetFrom, r.SheetTo);
                }
            }
        }
        
        void FinishSave()
        {
            // Clear keeps the same list object, so the Tag comparison below still matches the
            // shapes StartSave tagged with _fonts.
            _fonts.Clear();
            _formats.Clear();
            _sst.Clear();
            _styles.Clear();
            foreach (XLSheet sheet in _sheets)
            {
                for (int c = 0; c < sheet.Shapes.Count; c++)
                {
                    var shp = sheet.Shapes[c];
                    if (shp.Tag == _fonts)
                    {
                        sheet.Shapes.RemoveAt(c);
                        // Stepping back keeps the index on the item that moved into the removed
                        // slot.
                        c--;
                    }
                }
            }
            // Formulas are refreshed through Fill(null), as at the end of a load.
            _formulas.Fill(null);
        }

        /// <summary>
        /// Returns the index of an equal style already in the table, or appends the style and
        /// returns its new index. A null style maps to 0, the Normal entry.
        /// </summary>
        int GetStyleIndex(XLStyle style)
        {
            var i = GetExistingStyleIndex(style);
            if (i >= 0)
                return i;

            _styles.Add(style);
            return _styles.Count - 1;
        }

        int GetExistingStyleIndex(XLStyle style)
        {
            if (style == null)
                return 0;

            // The style's indexes are refreshed against this book before comparing, so Equals sees
            // current values.
            style.UpdateIndexes(this);
            for (var i = 0; i < _styles.Count; i++)
            {
                if (style.Equals(_styles[i]))
                    return i;
            }
            return -1;
        }

        private static void SetToPicture(XLPictureShape picture, XLSheet sheet, string name)
        {
            // Any name that already starts with the position code is kept as it is.
            if (!picture.Name.StartsWith(name))
                picture.Name = name;

            picture._sheet = sheet;
        }
        #endregion
#endregion
        #region members
        internal XLSheetCollection _sheets;
        internal Dictionary<short, string> _formats;
        internal SharedStringTable _sst;
        internal List<XLStyle> _styles;
        internal List<BiffExtSheet> _extSheets;
        internal List<BiffExtName> _extNames;
        internal List<XLFont> _fonts;
        XLFont _defaultFont;
        internal int _twipsPerChar;
        internal string _author;

        CompatibilityMode _compatibilityMode = CompatibilityMode.Excel2007;

        internal CalculationMode _calcMode;
        internal bool _use1904DateSystem;

        internal bool _keepFormulas;
        internal bool _loading;

        internal string _listSeparator;

        internal List<WriteableBitmap> _images;
        internal List<WriteableBitmap> _hfImages;

        #region theme colors

        /// <summary>
        /// Created here rather than in Reset, so Clear and loading leave the palette unchanged.
        /// </summary>
        List<Windows.UI.Color> _palette = new List<Windows.UI.Color>();

        /// <summary>
        /// Created by Reset, so each Clear or load discards the registered schemas.
        /// </summary>
        Dictionary<string, Windows.UI.Color[]> _colorSchemas;
        #endregion

        internal XLNamedRangeCollection _namedRanges;
        internal FormulaCollection _formulas;
        #endregion
    }
}
