/*
 * Holds a spreadsheet workbook in memory and moves it to and from CSV, OpenXml and BIFF8
 * compound-storage files or streams, choosing the path from an explicit FileFormat or from the
 * file extension. BIFF loading resets the book, fills temporary font, style, format and
 * shared-string tables while records are read, and FinishLoad empties them again once cells carry
 * their own data. Saving mirrors this: StartSave rebuilds those tables from the sheets, the writer
 * emits them, and FinishSave clears them and removes the shapes StartSave added. Colour code
 * translates between palette indexes, system colours and named theme schemas. A GDI measurement of
 * the default font gives the twips-per-character factor used for column widths. Progress events
 * are throttled to whole percents across all of these steps.
 */
using System.Runtime.InteropServices;
namespace C1.ZenraFen
{
    using System;
    using C1.Win.Localization;
    using System.ComponentModel;
    using System.Globalization;
    using System.Drawing;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Resources;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// One instance is one workbook; its sheet, style, font, format and string tables live in the
    /// internal fields below, and the reader and writer classes are handed this instance to fill or
    /// read them.
    /// </summary>
    [LicenseProvider(typeof(LicenseProvider))]
    [ToolboxBitmap(typeof(C1XLBook), "C1XLBook.png")]
    [Designer("C1.ZenraFen.Design.C1XLBookDesigner, C1.ZenraFen.4.Design, Version=4.0.20211.495")]
    public class C1XLBook : Component, ICloneable
    {
        #region Ctor, dtor, props,


        /// <summary>
        /// Replaced by Reset and by Clone; Clear adds one sheet right after Reset, so a newly
        /// constructed book starts with exactly one sheet.
        /// </summary>
        internal XLSheetCollection _sheets;
        /// <summary>
        /// Number format strings keyed by format index; Reset and StartSave seed it with the
        /// built-in formats, BIFF FORMAT records overwrite or add entries, and only indexes from
        /// FIRSTUSERFORMAT up are written back as records.
        /// </summary>
        internal Dictionary<short, string> _formats;


        /// <summary>
        /// Filled from the SST record while loading and from string cells in StartSave; FinishLoad
        /// and FinishSave clear it, so it only holds data during a load or a save.
        /// </summary>
        internal SharedStringTable _sst;
        /// <summary>
        /// XF list; during a save the position of a style in it is the index written for cells,
        /// with the 21 defaults from StartSave first and further styles appended by GetStyleIndex.
        /// </summary>
        internal XLStyleList _styles;
        /// <summary>
        /// Named STYLE records; collected as they come while loading and replaced by six fixed
        /// records in StartSave.
        /// </summary>
        internal List<BiffRecordStyle> _nStyles;
        /// <summary>
        /// EXTERNSHEET entries; StartSave rebuilds the list through BiffExtSheet.Add, and 3D
        /// references and named ranges keep their position in it.
        /// </summary>
        internal List<BiffExtSheet> _extSheets;
        internal List<BiffExtName> _extNames;
        /// <summary>
        /// Font records in file order. Position 4 is handled specially: loading stores the fifth
        /// font read twice and saving skips index 4, so a list read from a file saves back with the
        /// same number of records.
        /// </summary>
        internal XLFontList _fonts;
        internal XLFont _defaultFont;
        /// <summary>
        /// Average digit width of the default font in twips, set by the DefaultFont setter; it
        /// stays zero until the first font is set, which is what makes that first assignment skip
        /// the rescaling of column widths.
        /// </summary>
        internal int _twipsPerChar;
        internal string _author;
        internal CalculationMode _calcMode;
        internal bool _use1904DateSystem;
        /// <summary>
        /// Set once reading SystemColors has thrown UnauthorizedAccessException; ColorFromIndex
        /// then uses its fixed fallback colours for the rest of this book's lifetime.
        /// </summary>
        internal bool _noAccess;
        internal CompatibilityMode _compatibilityMode;
        internal bool _keepFormulas;
        /// <summary>
        /// XCT and CRN records kept raw from the globals stream; LinkTableCorrect trims them, and
        /// they are written back only when KeepFormulas is set.
        /// </summary>
        OpaqueRecordList _linkTable;
        /// <summary>
        /// Records not interpreted on load (drawing groups and similar) kept as raw records;
        /// OpaqueAnalyze parses them or OpaqueCreate regenerates them, depending on OpaqueCopy.
        /// </summary>
        OpaqueRecordList _opaqueTable;
        /// <summary>
        /// One raw record list per chart substream met while loading.
        /// </summary>
        List<OpaqueRecordList> _charts;
        /// <summary>
        /// The eight fixed entries followed by the palette given to ApplyPalette; empty until a
        /// palette is applied, in which case colour lookups go straight to XLStyle.
        /// </summary>
        List<Color> _palette = new List<Color>();
        /// <summary>
        /// Null means no XML map. An empty string is set when the marker record is seen, which
        /// makes LoadFromStg read the separate XML stream; SaveInternalBiff writes that stream only
        /// when the text is non-empty.
        /// </summary>
        string _xmlMapInfo;
        internal bool _loading;
        internal string _listSeparator;
        internal List<Image> _images;
        internal List<Image> _hfImages;
        /// <summary>
        /// Theme colour arrays keyed by schema name; ColorSchemaName picks whichever key the
        /// dictionary enumerates first.
        /// </summary>
        Dictionary<string, Color[]> _colorSchemas;
        internal XLNamedRangeCollection _namedRanges;
        internal FormulaCollection _formulas;

        /// <summary>
        /// Format indexes below this are treated as built in and are not written as FORMAT records
        /// by SaveToStgStream.
        /// </summary>
        internal const int FIRSTUSERFORMAT = 176;
        internal const int MAXBIFFLEN = 8224;
        internal const bool SAVESST = true;
        /// <summary>
        /// Last whole percent reported by OnProgress; -1 means nothing has been reported yet, so
        /// the first report of 0 or more is raised.
        /// </summary>
        internal int _percent = -1;

        /// <summary>
        /// Initializes the <see cref="C1XLBook"/> class.
        /// </summary>
        static C1XLBook()
        {
            // Starting empty makes GetDpi measure the screen on first use.
            _dpi = Point.Empty;
            try
            {
                // A failure registering the design-time provider is swallowed, so initialising the
                // type cannot fail because of it.
                AddProviders();
            }
            catch { }
        }

        static void AddProviders()
        {
            // add design-time properties to expose licensed and about-box properties
            C1.Util.Design.DynamizentaToerProvider provDesigner = new C1.Util.Design.DynamizentaToerProvider(
                typeof(C1XLBook), TypeDescriptor.GetProvider(typeof(object)));
            // The new provider wraps the one obtained for object just before and is registered for
            // object itself, so it is consulted for descriptor requests on all types.
            TypeDescriptor.AddProvider(provDesigner, typeof(object));
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="C1XLBook"/> class.
        /// </summary>
        public C1XLBook()
        {
            // The instance is validated with the licensing provider first; Clear then builds every
            // table from scratch and adds a single sheet.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1XLBook), this);
            Clear();
            _keepFormulas = true;
            // New books keep formulas, use temp storage for formula text and report OpenXml as
            // FileFormat until a load or save sets it.
            UseTempStorage = true;
            FileFormat = FileFormat.OpenXml;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1XLBook(string runtimeKey)
        {
            // Same as the parameterless constructor, except that the executing assembly and the
            // runtime key are passed to the licensing check.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1XLBook), this, Assembly.GetExecutingAssembly(), runtimeKey);
            Clear();
            _keepFormulas = true;
            UseTempStorage = true;
            FileFormat = FileFormat.OpenXml;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Gets the <see cref="XLSheetCollection"/> sheet collection.
        /// </summary>
        [Browsable(false)]
        public XLSheetCollection Sheets
        {
            get
            {
                return _sheets;
            }
        }

        /// <summary>
        /// Gets or sets the default font for the component.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font DefaultFont
        {
            get
            {
                // Every constructor runs Reset, which sets _defaultFont, so this is not null after
                // construction.
                return _defaultFont.Font;
            }
            set
            {
                if (value == null)
                {
                    // A null assignment falls back to 10-point Arial, the same font Reset uses.
                    value = new Font("Arial", 10);
                }
                // The previous font and width are kept so existing sheets can be scaled from the
                // old font to the new one below.
                XLFont font = _defaultFont;
                _defaultFont = XLFont.Create(value, Color.Black);
                int twipsPerChar = _twipsPerChar;
                // The GDI measurement is tried first; if anything in it throws, the width is
                // estimated as SizeInPoints × (960 + dpiX) / 100, so 10 pt at 96 DPI gives 10 ×
                // 1056 / 100 = 105 twips.
                try
                {
                    _twipsPerChar = GetTwipsPerChar(value);
                }
                catch
                {
                    PointF dpi = GetDpi();
                    _twipsPerChar = (int)(value.SizeInPoints * (960.0f + dpi.X) / 100.0f);
                }
                // Rescaling runs only when there was a previous width (still zero before the first
                // font) and it changed. koef is the mean of the new and old width divided by the
                // old one: going from 120 to 180 twips gives (180 + 120) / 240 = 1.25, so a stored
                // width of 2000 becomes 1600.
                if (twipsPerChar > 0 && twipsPerChar != _twipsPerChar)//fixing the appearance size
                {
                    float koef = (float)(_twipsPerChar + twipsPerChar) / (2 * twipsPerChar);
                    foreach (XLSheet sheet in Sheets)
                    {
                        // The default width and each explicit column width are divided by koef; a
                        // column whose raw _width is not positive keeps its value.
                        sheet._defColWidth = (ushort)Math.Round(sheet._defColWidth / koef);
                        for (int c = 0; c < sheet.Columns.Count; c++)
                        {
                            XLColumn column = sheet.Columns[c];
                            int width = column.Width;
                            int originWidth = column._width;
                            if (originWidth > 0)
                            {
                                column._width = (int)Math.Round(originWidth / koef);
                            }
                        }
                        // Inside the same changed-width branch, cells whose style font equals the
                        // old default's Font are switched to the new default font; other styles
                        // are left as they are.
                        for (int r = 0; r < sheet.Rows.Count; r++)
                        {
                            for (int c = 0; c < sheet.Columns.Count; c++)
                            {
                                XLCell cell = sheet[r, c];
                                if (cell != null)
                                {
                                    XLStyle style = cell.Style;
                                    if (style != null && (style.Font == font.Font))
                                    {
                                        style.Font = _defaultFont.Font;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.
        /// </summary>
        [C1Description(typeof(Strings), "C1XLBook.KeepFormulas", "Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files."), DefaultValue(true)]
        public bool KeepFormulas
        {
            get { return _keepFormulas; }
            set { _keepFormulas = value; }
        }

        /// <summary>
        /// Specifies whether the component should copy non-main BIFF records as opaque 
        /// when loading and saving XLS files.
        /// </summary>
        [C1Description(typeof(Strings), "C1XLBook.OpaqueCopy", "Specifies whether the component should copy non-main BIFF records as opaque when loading and saving XLS files."), DefaultValue(false)]
        public bool OpaqueCopy { get; set; }

        /// <summary>
        /// Clears the book.
        /// </summary>
        public void Clear()
        {
            // Reset replaces the sheet collection with an empty one, so the sheet added here is
            // the only one afterwards.
            Reset();
            Sheets.Add();
        }

        /// <summary>
        /// Gets or sets the name of the author of the file. 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Author
        {
            get
            {
                return _author;
            }
            set
            {
                _author = value;
            }
        }

        /// <summary>
        /// Gets or sets the string used by the application to separate list items in formulas. 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ListSeparator
        {
            get
            {
                // A null or empty separator returns the current culture's list separator, so the
                // value follows the thread culture until it is set.
                if (!string.IsNullOrEmpty(_listSeparator))
                    return _listSeparator;
                return CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            set
            {
                _listSeparator = value;
            }
        }

        /// <summary>
        /// Use default culture to parse or save csv files.
        /// </summary>
        /// <remarks>
        /// The application separates the numbers parsing depending on the current culture.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseDefaultCsvEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a flag determining whether the component should save
        /// the current version of opened file and save the changes to it.
        /// </summary>
        /// <remarks>
        /// <para>If the value is <b>true</b>, the component will only apply the formulas changed after opening the file. 
        /// If the formula has the same text value after opening, the cached result will be stored to a file.</para>
        /// <para>If the value is <b>false</b>, the component will save all opened formulas with their results. 
        /// All the text representation of the formulas, that had udpated value, 
        /// will obtain the new value. This process is time/memory consuming.
        /// The default value is <b>true</b>.</para>
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseTempStorage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the calculation mode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalculationMode CalculationMode
        {
            get
            {
                return _calcMode;
            }
            set
            {
                _calcMode = value;
            }
        }

        /// <summary>
        /// Gets the named ranges collection.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public XLNamedRangeCollection NamedRanges
        {
            get
            {
                return _namedRanges;
            }
        }

        /// <summary>
        /// Gets or sets the color palette of the book.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color[] Palette
        {
            get
            {
                return _palette.ToArray();
            }
            set
            {
                ApplyPalette(value, true);
            }
        }

        /// <summary>
        /// Gets or sets the reference mode used in the book.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public XLReferenceMode ReferenceMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets if is a book loading.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsLoading
        {
            get
            {
                return _loading;
            }
        }

        /// <summary>
        /// Determines the limits on sheet size and the number of styles allowed per workbook.
        /// </summary>
        [C1Description(typeof(Strings), "C1XLBook.CompatibilityMode", "Determines the limits on sheet size and the number of styles allowed per workbook."), DefaultValue(CompatibilityMode.Excel2003)]
        public CompatibilityMode CompatibilityMode
        {
            get
            {
                return _compatibilityMode;
            }
            set
            {
                _compatibilityMode = value;
            }
        }

        internal FileFormat FileFormat
        {
            get;
            set;
        }

        internal int MaxRows
        {
            get { return GetMaxRows(CompatibilityMode); }
        }

        internal int MaxColumns
        {
            get { return GetMaxColumns(CompatibilityMode); }
        }

        internal int MaxStyles
        {
            get { return GetMaxStyles(CompatibilityMode); }
        }

        internal static int GetMaxRows(CompatibilityMode mode)
        {
            // NoLimits allows 2^30 rows, Excel2003 allows 65536, and every other mode 1048576.
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1 << 30;
                case CompatibilityMode.Excel2003:
                    return 65536;
                default:
                    return 1048576;
            }
        }

        internal static int GetMaxColumns(CompatibilityMode mode)
        {
            // NoLimits allows 2^30 columns, Excel2003 allows 256, and every other mode 18278.
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1 << 30;
                case CompatibilityMode.Excel2003:
                    return 256;
                default:
                    return 18278;
            }
        }

        static int GetMaxStyles(CompatibilityMode mode)
        {
            // NoLimits allows 2^30 styles, Excel2003 allows 4050, and every other mode 65536.
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1 << 30;
                case CompatibilityMode.Excel2003:
                    return 4050;
                default:
                    return 1 << 16;
            }
        }

        bool CheckLimits(CompatibilityMode mode)
        {
            return CheckLimits(GetMaxRows(mode), GetMaxColumns(mode), GetMaxStyles(mode));
        }

        /// <summary>
        /// Throws ArgumentException at the first limit exceeded, checking the style count before
        /// any sheet and, per sheet, rows before columns; otherwise it returns true, so callers
        /// never receive false.
        /// </summary>
        bool CheckLimits(int maxRows, int maxCols, int maxStyles)
        {
            if (_styles.Count > maxStyles)
            {
                throw new ArgumentException(Strings.CannotSaveBookTooManyStyles);
            }
            foreach (XLSheet sheet in Sheets)
            {
                if (sheet.Rows.Count > maxRows)
                {
                    throw new ArgumentException(Strings.CannotSaveBookTooManyRows);
                }
                if (sheet.Columns.Count > maxCols)
                {
                    throw new ArgumentException(Strings.CannotSaveBookTooManyCols);
                }
            }
            return true;
        }

        bool CheckLimits(FileFormat format)
        {
            // NoLimits is kept; any other mode is replaced by the one implied by the target
            // format, the enum's zero value for formats ordered before OpenXml and Excel2007 for
            // OpenXml and later, so the book's own CompatibilityMode does not set the limit for a
            // save.
            CompatibilityMode nearestMode = CompatibilityMode;
            if (nearestMode != CompatibilityMode.NoLimits)
            {
                nearestMode = (format < FileFormat.OpenXml) ? 0 : CompatibilityMode.Excel2007;
            }
            return CheckLimits(nearestMode);
        }

        #endregion

        #region Colors

        internal string ColorSchemaName
        {
            get
            {
                // The first key in the dictionary's enumeration order wins; with no schema stored
                // the name Office is returned, which GetColorSchema then fails to find, so it
                // answers with the default schema.
                if (_colorSchemas.Count > 0)
                {
                    foreach (string s in _colorSchemas.Keys)
                    {
                        return s;
                    }
                }
                return "Office";
            }
        }

        //while we cant load and parse theme info for fonts create defaults.
        internal Color[] GetColorSchema(string schemaName)
        {
            // A null or empty name, an unknown name or a stored null all give
            // XLStyle.DefaultColorSchema.
            if (!string.IsNullOrEmpty(schemaName)
                && _colorSchemas.ContainsKey(schemaName)
                && _colorSchemas[schemaName] != null)
            {
                return _colorSchemas[schemaName];
            }
            return XLStyle.DefaultColorSchema;
        }

        internal void SetColorSchema(string schemaName, Color[] colors)
        {
            // Stored arrays always have the default schema's length, and missing or empty entries
            // take the default colour at the same position: with a 4-entry input, entries 0 to 3
            // come from the input unless empty, and the rest from the defaults.
            var defColors = XLStyle.DefaultColorSchema;
            if (colors == null)
            {
                colors = defColors;
            }
            else
            {
                var list = new List<Color>();
                for (int i = 0; i < defColors.Length; i++)
                {
                    if (i < colors.Length && !XLStyle.IsEmpty(colors[i]))
                        list.Add(colors[i]);
                    else
                        list.Add(defColors[i]);
                }
                colors = list.ToArray();
            }
            // Adds or replaces; an existing schema under the same name is overwritten.
            if (_colorSchemas.ContainsKey(schemaName))
            {
                _colorSchemas[schemaName] = colors;
            }
            else
            {
                _colorSchemas.Add(schemaName, colors);
            }
        }

        internal Color GetColorByName(string colorName, string schemaName)
        {
            // Unknown colour names map to index 0, so they read the first schema colour instead of
            // failing.
            int index = GetColorIndex(colorName);
            Color[] schema = GetColorSchema(schemaName);
            return schema[index];
        }

        internal void SetColorByName(string colorName, string schemaName, Color clr)
        {
            int index = GetColorIndex(colorName);
            // A copy: GetColorSchema may return the shared default array, which this write must
            // not alter (XLStyle.DefaultColorSchema) when no schema is stored.
            Color[] schema = (Color[])GetColorSchema(schemaName).Clone();
            // Stores only when the colour differs, so writing back the value already there does
            // not turn a default schema into a stored one.
            if (schema[index] != clr)
            {
                schema[index] = clr;
                SetColorSchema(schemaName, schema);
            }
        }

        internal Color GetThemeColor(int theme)
        {
            return XLStyle.GetThemeColor(theme, GetColorSchema(ColorSchemaName));
        }

        /// <summary>
        /// Compares clr with each schema colour in order and returns the first theme index that
        /// fits, with a tint. An exact match gives tint 0, a colour with alpha below 255 carries
        /// its tint in the alpha channel, and an opaque colour is tested as a lightened form of the
        /// theme colour.
        /// </summary>
        internal bool IsThemeColor(Color clr, out int theme, out double tint)
        {
            tint = 0;
            theme = 0;
            Color[] colors = GetColorSchema(ColorSchemaName);
            for (int i = 0; i < colors.Length; i++)
            {
                if (clr.Equals(colors[i]))
                {
                    tint = 0; theme = i; return true;
                }
                else if (clr.A < 255)
                {
                    // Alpha encodes the tint as A / 255 − 1, so A = 204 gives 0.8 − 1 = −0.2; it
                    // matches only if tinting the theme colour by that amount gives exactly clr.
                    double tn = clr.A / 255.0 - 1.0;
                    if (XLStyle.GetTintColor(colors[i], tn).Equals(clr))
                    {
                        tint = tn; theme = i; return !double.IsNaN(tint);
                    }
                }
                else
                {
                    // Per channel, t = 1 − (255 − c) / (255.1 − themeC) estimates how far c was
                    // moved towards white; the 255.1 keeps a theme channel of 255 from dividing by
                    // zero. With themeC 0 and c 128 this gives 1 − 127 / 255.1 ≈ 0.502.
                    double ta = 1.0 - (255.0 - clr.R) / (255.1 - colors[i].R);
                    double td = 1.0 - (255.0 - clr.G) / (255.1 - colors[i].G);
                    double tg = 1.0 - (255.0 - clr.B) / (255.1 - colors[i].B);

                    if (ta >= 0 && td >= 0 && tg >= 0)
                    {
                        // Each tolerance is 0.5 / |1 + difference|, so a channel that moved far
                        // gets a small tolerance and the three estimates must agree closely, while
                        // a channel that barely moved allows a wide spread.
                        double a = 0.5 / Math.Abs(1 + clr.R - colors[i].R);
                        double d = 0.5 / Math.Abs(1 + clr.G - colors[i].G);
                        double g = 0.5 / Math.Abs(1 + clr.B - colors[i].B);

                        if (Math.Abs(ta - td) < (a + d) / 3 &&
                            Math.Abs(td - tg) < (d + g) / 3 &&
                            Math.Abs(ta - tg) < (a + g) / 3)
                        {
                            // Only channels whose tolerance is under 0.1, meaning |1 + difference|
                            // above 5, are averaged into the tint. If none qualifies, v stays 0, 0
                            // / 0 gives NaN, and the method returns false at once without trying
                            // later schema colours.
                            int v = 0;
                            double h = 0;
                            if (a < 0.1) { h += ta; v++; }
                            if (d < 0.1) { h += td; v++; }
                            if (g < 0.1) { h += tg; v++; }
                            tint = h / v;
                            theme = i;
                            return !double.IsNaN(tint);
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The name is trimmed and lower-cased, so " Accent1 " gives 4. System names and theme
        /// aliases share slots, so window, lt1 and bg1 are all 0, and anything not recognised also
        /// gives 0.
        /// </summary>
        static int GetColorIndex(string colorName)
        {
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
                default:
                    return 0;
            }
        }
        #endregion

        #region Load

        /// <summary>
        /// Load document from file. Format is defines by fileName extension.
        /// </summary>
        /// <param name="fileName">Source file name.</param>
        public void Load(string fileName)
        {
            // The format comes from the extension through GetFileFormat, so an unknown extension
            // is read as BIFF8.
            Load(fileName, GetFileFormat(fileName), true);
        }

        /// <summary>
        /// Load document from file with defined format.
        /// </summary>
        /// <param name="fileName">Source file.</param>
        /// <param name="fillSheets">Read cells data.</param>
        public void Load(string fileName, bool fillSheets)
        {
            Load(fileName, GetFileFormat(fileName), fillSheets);
        }

        /// <summary>
        /// Load document from file with defined format.
        /// </summary>
        /// <param name="fileName">Source file.</param>
        /// <param name="format">File format.</param>
        public void Load(string fileName, FileFormat format)
        {
            Load(fileName, format, true);
        }

        /// <summary>
        /// Load document from file with defined format.
        /// </summary>
        /// <param name="fileName">Source file.</param>
        /// <param name="format">File format.</param>
        /// <param name="fillSheets">Read cells data.</param>
        public void Load(string fileName, FileFormat format, bool fillSheets)
        {
            // FileFormat and FileLength are set before dispatching; FileLength is the total used
            // by the BIFF progress calculation, and FileInfo.Length throws when the file does not
            // exist.
            FileFormat = format;
            var file = new FileInfo(fileName);
            FileLength = file.Length;
            switch (format)
            {
                case FileFormat.Csv:
                    // CSV fills only the first sheet; the rest of the book is left as it was.
                    if (Sheets.Count > 0)
                        Sheets[0].LoadCsv(fileName);
                    return;
                case FileFormat.OpenXml:
                case FileFormat.OpenXmlTemplate:
                case FileFormat.OpenXmlMacro:
                    LoadInternalOpenXml(fileName, fillSheets);
                    return;
                case FileFormat.OpaqueBiff8:
                    // OpaqueBiff8 is a BIFF8 load with OpaqueCopy forced on for this call only;
                    // the finally restores the caller's setting even when reading throws.
                    var opaqueCopy = OpaqueCopy;
                    try
                    {
                        OpaqueCopy = true;
                        LoadInternalBiff(fileName, fillSheets);
                    }
                    finally
                    {
                        OpaqueCopy = opaqueCopy;
                    }
                    return;
                case FileFormat.Biff8:
                    LoadInternalBiff(fileName, fillSheets);
                    return;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Save document into file. Format is defines by fileName extension.
        /// </summary>
        /// <param name="fileName">Target file name.</param>
        public void Save(string fileName)
        {
            Save(fileName, GetFileFormat(fileName));
        }

        /// <summary>
        /// Save document into a file ad defined format
        /// </summary>
        /// <param name="fileName">Target file name.</param>
        /// <param name="format">To file format.</param>
        public void Save(string fileName, FileFormat format)
        {
            // CheckLimits either returns true or throws, so the save runs only when the book fits
            // the limits of the target format.
            if (CheckLimits(format))
            {
                FileFormat = format;
                switch (format)
                {
                    case FileFormat.Csv:
                        if (Sheets.Count > 0)
                            Sheets[0].SaveCsv(fileName);
                        break;
                    case FileFormat.OpenXml:
                    case FileFormat.OpenXmlTemplate:
                    case FileFormat.OpenXmlMacro:
                        SaveInternalOpenXml(fileName);
                        break;
                    case FileFormat.OpaqueBiff8:
                        var opaqueCopy = OpaqueCopy;
                        try
                        {
                            OpaqueCopy = true;
                            SaveInternalBiff(fileName);
                        }
                        finally
                        {
                            OpaqueCopy = opaqueCopy;
                        }
                        break;
                    case FileFormat.Biff8:
                        SaveInternalBiff(fileName);
                        break;
                }
            }

        }

        /// <summary>
        /// Load data from stream.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        public void Load(Stream stream)
        {
            // A stream has no extension to inspect, so the short stream overloads assume BIFF8.
            Load(stream, FileFormat.Biff8, true);
        }

        /// <summary>
        /// Load data from stream.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="fillSheets">Read cells data.</param>
        public void Load(Stream stream, bool fillSheets)
        {
            Load(stream, FileFormat.Biff8, fillSheets);
        }

        /// <summary>
        /// Load data from stream in defined format.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="format">File format.</param>
        public void Load(Stream stream, FileFormat format)
        {
            Load(stream, format, true);
        }

        /// <summary>
        /// Load data from stream in defined format.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="format">File format.</param>
        /// <param name="fillSheets">Read cells data.</param>
        public void Load(Stream stream, FileFormat format, bool fillSheets)
        {
            // Unlike the file overloads, stream loads leave FileFormat and FileLength as they
            // were.
            switch (format)
            {
                case FileFormat.Csv:
                    if (Sheets.Count > 0)
                        Sheets[0].LoadCsv(stream);
                    break;
                case FileFormat.Biff8:
                    LoadInternalBiff(stream, fillSheets);
                    break;
                default:
                    // Every format other than Csv and Biff8 is handed to the OpenXml reader.
                    LoadInternalOpenXml(stream, fillSheets);
                    break;
            }
        }

        /// <summary>
        /// Save document into a binary stream.
        /// </summary>
        public void Save(Stream stream)
        {
            // A stream save without a format is written as BIFF8.
            Save(stream, FileFormat.Biff8);
        }

        /// <summary>
        /// Save document to stream in defined format
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="format">File format.</param>
        public void Save(Stream stream, FileFormat format)
        {
            if (CheckLimits(format))
            {
                FileFormat = format;
                switch (format)
                {
                    case FileFormat.Csv:
                        if (Sheets.Count > 0)
                            Sheets[0].SaveCsv(stream);
                        break;
                    case FileFormat.Biff8:
                        SaveInternalBiff(stream);
                        break;
                    default:
                        // Every format other than Csv and Biff8 is written by the OpenXml writer.
                        SaveInternalOpenXml(stream);
                        break;
                }
            }
        }

        /// <summary>
        /// Raise the Progress event.
        /// </summary>
        public event XLProgressEventHandler Progress;

        internal bool UseProgress
        {
            // True only when a handler is attached; callers check it before doing any progress
            // work.
            get { return Progress != null; }
        }

        internal virtual void OnProgress(float percent)
        {
            // Reports are throttled to whole percents: after 3 has been reported, 3.4 rounds to 3
            // and is dropped while 3.6 rounds to 4 and is raised. Reaching 100 resets the counter
            // to −1 so the next load or save starts reporting from zero.
            if (UseProgress && Math.Round(percent) > _percent)
            {
                Progress.Invoke(this, new XLProgressEventArgs(percent));
                _percent = (int)Math.Round(percent);
                if (_percent == 100) _percent = -1;
            }
        }

        internal long FileLength
        {
            get; set;
        }

        #endregion

        /// <summary>
        /// Convert pixels to twips.
        /// </summary>
        /// <param name="pix">Pixels.</param>
        /// <returns>Twips.</returns>
        public static int PixelsToTwips(double pix)
        {
            // Uses the horizontal DPI only; at 96 DPI, 10 pixels give 10 × 1440 / 96 = 150 twips,
            // with any fraction truncated.
            PointF dpi = GetDpi();
            return (int)(pix * 1440 / dpi.X);
        }

        /// <summary>
        /// Convert twips to pixels.
        /// </summary>
        /// <param name="twip">Twips.</param>
        /// <returns>Pixels.</returns>
        public static int TwipsToPixels(double twip)
        {
            // Inverse of PixelsToTwips; 150 twips at 96 DPI give 10 pixels, with any fraction
            // dropped.
            PointF dpi = GetDpi();
            return (int)(twip / 1440 * dpi.X);
        }

        /// <summary>
        /// Screen DPI cached for all books in the process; an X of 0 means it has not been measured
        /// yet.
        /// </summary>
        static PointF _dpi;

        static PointF GetDpi()
        {
            if (_dpi.X == 0.0f)
            {
                // A temporary Control supplies a screen Graphics to read DpiX and DpiY; both are
                // disposed at once and only the measured value is kept.
                using (Control c = new Control())
                {
                    using (Graphics g = c.CreateGraphics())
                    {
                        _dpi = new PointF(g.DpiX, g.DpiY);
                    }
                }
            }
            return _dpi;
        }

        #region Internal

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Creates a new <see cref="C1XLBook"/> that is a copy of the current instance. 
        /// </summary>
        /// <returns></returns>
        public C1XLBook Clone()
        {
            // MemberwiseClone copies every field, so anything not reassigned below, such as _sst,
            // _formats, _palette, the link and opaque tables and the colour schemas, is the same
            // object in both books.
            C1XLBook result = (C1XLBook)MemberwiseClone();
            // MemberwiseClone shares the style and font lists with the source, so the clone gets
            // lists of its own.
            result._styles = new XLStyleList();
            foreach (var style in _styles)
            {
                // Each style is cloned with the new book passed in.
                result._styles.Add(style.Clone(result));
            }
            // The clone's font list starts empty; StartSave fills it again before any save.
            result._fonts = new XLFontList();
            result._namedRanges = NamedRanges.Clone(result);
            result._formulas = new FormulaCollection(result);
            // The sheets are cloned with the new book passed in as owner.
            result._sheets = Sheets.Clone(result);
            return result;
        }

        /// <summary>
        /// Reset sets these to an empty name, Guid.Empty and null.
        /// </summary>
        internal string vbaCodeName { get; set; }
        internal Guid vbaCodeGuid { get; set; }
        internal byte[] vbaCodeData { get; set; }

        /// <summary>
        /// Builds a fresh, empty book state. Order matters here: _sheets is replaced before
        /// DefaultFont is set, so the setter's rescaling loop finds no sheets, and _fonts is
        /// created after DefaultFont, so the new default XLFont becomes font 0.
        /// </summary>
        internal void Reset()
        {
            _sst = new SharedStringTable(this);
            _styles = new XLStyleList();
            _nStyles = new List<BiffRecordStyle>();
            _extSheets = new List<BiffExtSheet>();
            _extNames = new List<BiffExtName>();
            _images = new List<Image>();
            _hfImages = new List<Image>();
            _linkTable = null;
            _opaqueTable = null;
            _charts = new List<OpaqueRecordList>();
            _sheets = new XLSheetCollection(this);
            _namedRanges = new XLNamedRangeCollection(this);
            _formulas = new FormulaCollection(this);
            _calcMode = CalculationMode.Auto;
            _use1904DateSystem = false;
            DefaultFont = new Font("Arial", 10);
            _formats = new Dictionary<short, string>();
            // The built-in format strings are copied in, keyed by their index.
            IDictionary fs = BuiltInFormats.GetFormats();
            foreach (short ind in fs.Keys)
                _formats[ind] = fs[ind].ToString();
            _fonts = new XLFontList();
            _fonts.Add(_defaultFont);
            _colorSchemas = new Dictionary<string, Color[]>();
            vbaCodeName = string.Empty;
            vbaCodeGuid = Guid.Empty;
            vbaCodeData = null;
        }

        internal int TwipsPerChar
        {
            get { return _twipsPerChar; }
        }

        /// <summary>
        /// Converts a width in characters to twips through the factor cf = TwipsPerChar / 72. With
        /// TwipsPerChar 144 (cf 2), 10 characters and 96 DPI: (2560 − 64) / 256 × 2 = 19.5,
        /// truncated to 19, times 1440 / 96 = 15, gives 285.
        /// </summary>
        internal int CharsToTwips(int value)
        {
            PointF dpi = GetDpi();
            float cf = TwipsPerChar / 72.0f;
            return (int)((int)Math.Truncate((256.0f * value - (int)(128.0f / cf)) / 256.0f * cf) * (1440.0f / dpi.X));
        }

        /// <summary>
        /// With the same figures, 285 twips give 285 × 96 / 2 / 1440 = 9.5, plus 0.75 × 2 = 1.5,
        /// which is 11 after truncation.
        /// </summary>
        internal int TwipsToChars(int value)
        {
            PointF dpi = GetDpi();
            float cf = TwipsPerChar / 72.0f;
            return (int)Math.Truncate(value * dpi.X / cf / 1440.0f + 0.75 * cf);
        }

        /// <summary>
        /// Always throws: a FormatException by default and an ArgumentException when badArgument is
        /// set, so callers can rely on it never returning.
        /// </summary>
        internal static void Throw(string msg)
        {
            Throw(msg, false);
        }

        internal static void Throw(string msg, bool badArgument)
        {
            if (badArgument)
                throw new ArgumentException(msg);
            throw new FormatException(msg);
        }

        internal static int GetCodePage(CultureInfo ci)
        {
            return ci.TextInfo.ANSICodePage;
        }

        /// <summary>
        /// Indexes 64, 65, 80 and 32767 map to system colours, read live from SystemColors unless
        /// access was denied earlier. The first UnauthorizedAccessException sets _noAccess, and
        /// from then on the fixed ARGB fallbacks below are used.
        /// </summary>
        internal Color ColorFromIndex(int index)
        {
            if (!_noAccess)
            {
                try
                {
                    if (index == 64)
                        return SystemColors.Window;
                    else if (index == 65)
                        return SystemColors.WindowFrame;
                    else if (index == 32767)
                        return SystemColors.WindowText;
                    else if (index == 80)
                        return SystemColors.Info;
                }
                catch (UnauthorizedAccessException)
                {
                    _noAccess = true;
                }
            }
            // Fallback order: the four system indexes give fixed colours through
            // XLStyle.GetSysColor, index 0 gives transparent white (alpha 0), indexes inside the
            // applied palette come back opaque with the palette's RGB, and anything else is
            // resolved by XLStyle.
            if (index == 64)
                return XLStyle.GetSysColor(Color.FromArgb(255, 255, 255, 255));
            else if (index == 65)
                return XLStyle.GetSysColor(Color.FromArgb(255, 0, 65, 127));
            else if (index == 32767)
                return XLStyle.GetSysColor(Color.FromArgb(255, 0, 0, 0));
            else if (index == 80)
                return XLStyle.GetSysColor(Color.FromArgb(255, 255, 255, 224));
            else if (index == 0)
                return Color.FromArgb(0, 255, 255, 255);
            else if (Palette != null && index < Palette.Length)
                return Color.FromArgb(255, Palette[index].R, Palette[index].G, Palette[index].B);
            return XLStyle.ColorFromIndex(index);
        }

        /// <summary>
        /// Reverse of ColorFromIndex: system colours map to their fixed indexes and any transparent
        /// colour to 64. Otherwise, once the palette holds more than the eight fixed entries, it is
        /// searched from the end on RGB only, so a repeated colour gets its highest index and alpha
        /// is ignored; with no match XLStyle decides.
        /// </summary>
        internal short IndexFromColor(Color color)
        {
            if (color == SystemColors.Window)
                return 64;
            else if (color == SystemColors.WindowFrame)
                return 65;
            else if (color == SystemColors.WindowText)
                return 32767;
            else if (color == SystemColors.Info)
                return 80;
            else if (XLStyle.IsTransparent(color))
                return 64;
            else if (Palette != null && Palette.Length > 8)
            {
                for (int i = Palette.Length - 1; i >= 0; i--)
                {
                    if (color.R == Palette[i].R
                        && color.G == Palette[i].G
                        && color.B == Palette[i].B)
                        return (short)i;
                }
            }
            return XLStyle.IndexFromColor(color);
        }

        /// <summary>
        /// Replaces the palette; null or empty input leaves it empty. The stored palette starts
        /// with the eight fixed colours numbered 8 to 15 beside them. With exist true they are not
        /// added again when the input already begins with exactly them, so a palette read back from
        /// Palette is not prefixed twice; with exist false, as for a loaded PALETTE record, they
        /// are always added.
        /// </summary>
        internal void ApplyPalette(Color[] palette, bool exist)
        {
            _palette.Clear();
            if (palette == null || palette.Length == 0)
                return;
            var xls = new List<Color>();
            xls.Add(Color.FromArgb(0, 0, 0, 0));        // 8
            xls.Add(Color.FromArgb(0, 255, 255, 255));  // 9
            xls.Add(Color.FromArgb(0, 255, 0, 0));      // 10
            xls.Add(Color.FromArgb(0, 0, 255, 0));      // 11
            xls.Add(Color.FromArgb(0, 0, 0, 255));      // 12
            xls.Add(Color.FromArgb(0, 255, 255, 0));    // 13
            xls.Add(Color.FromArgb(0, 255, 0, 255));    // 14
            xls.Add(Color.FromArgb(0, 0, 255, 255));    // 15
            if (exist)
            {
                for (int i = 0; i < xls.Count; i++)
                {
                    if (i >= palette.Length || xls[i] != palette[i])
                    {
                        exist = false;
                        break;
                    }
                }
            }
            if (!exist)
                _palette.AddRange(xls);
            _palette.AddRange(palette); // 16...
            // A style colour that equals the built-in colour for its index is re-resolved against
            // the new palette, so a style using a standard indexed colour takes this palette's
            // colour at that index; other colours stay as set. BackColor and PatternColor are
            // written to their fields, ForeColor through its property.
            foreach (XLStyle style in _styles)
            {
                if (!XLStyle.IsTransparent(style.ForeColor))
                {
                    short index = XLStyle.IndexFromColor(style.ForeColor);
                    if (style.ForeColor == XLStyle.ColorFromIndex(index))
                        style.ForeColor = ColorFromIndex(index);
                }
                if (!XLStyle.IsTransparent(style.BackColor))
                {
                    short index = XLStyle.IndexFromColor(style.BackColor);
                    if (style.BackColor == XLStyle.ColorFromIndex(index))
                        style._backColor = ColorFromIndex(index);
                }
                if (!XLStyle.IsTransparent(style.PatternColor))
                {
                    short index = XLStyle.IndexFromColor(style.PatternColor);
                    if (style.PatternColor == XLStyle.ColorFromIndex(index))
                        style._patternColor = ColorFromIndex(index);
                }
            }
        }

        #endregion

        #region Load & Save
        /// <summary>
        /// .csv, .xlsx, .zip, .xlsm and .xltx are recognised in any letter case; any other
        /// extension, or none at all, is treated as BIFF8.
        /// </summary>
        static FileFormat GetFileFormat(string fileName)
        {
            var ext = Path.GetExtension(fileName).ToLower();
            switch (ext)
            {
                case ".csv": return FileFormat.Csv;
                case ".xlsx":
                case ".zip": return FileFormat.OpenXml;
                case ".xlsm": return FileFormat.OpenXmlMacro;
                case ".xltx": return FileFormat.OpenXmlTemplate;
                default : return FileFormat.Biff8;
            }
        }

        /// <summary>
        /// BIFF reads set Excel2003 compatibility before anything is read.
        /// </summary>
        void LoadInternalBiff(string fileName, bool fillSheets)
        {
            try
            {
                _compatibilityMode = CompatibilityMode.Excel2003;
                using (C1OleStorage stg = C1OleStorage.Open(fileName))
                {
                    LoadFromStg(stg, fillSheets);
                }
            }
            catch (COMException ee)
            {
                // A COM error with the code that LoadFromStg treats as a missing stream, on a file
                // that does exist, becomes an InvalidFileFormat FormatException; Throw never
                // returns, so the rethrow below handles every other case.
                if (ee.ErrorCode == -2147287038 && File.Exists(fileName))
                    Throw(Strings.InvalidFileFormat);
                throw;
            }
        }

        void LoadInternalBiff(Stream stream, bool fillSheets)
        {
            _compatibilityMode = CompatibilityMode.Excel2003;
            using (C1OleStorage stg = C1OleStorage.Open(stream))
            {
                LoadFromStg(stg, fillSheets);
            }
        }

        /// <summary>
        /// OpenXml reads set Excel2007 compatibility and leave the rest to OpenXmlReader, which is
        /// handed this book to fill.
        /// </summary>
        void LoadInternalOpenXml(string fileName, bool fillSheets)
        {
            _compatibilityMode = CompatibilityMode.Excel2007;
            OpenXmlReader reader = new OpenXmlReader(this);
            reader.Load(fileName, fillSheets);
        }

        void LoadInternalOpenXml(Stream stream, bool fillSheets)
        {
            _compatibilityMode = CompatibilityMode.Excel2007;
            OpenXmlReader reader = new OpenXmlReader(this);
            reader.Load(stream, fillSheets);
        }

        /// <summary>
        /// Maps the reader's position to a percentage, with both terms offset by 1 so a zero length
        /// cannot divide by zero: position 500 of 999 bytes gives 1 + 50000 / 1000 = 51.
        /// </summary>
        void Biff_Progress(object sender, BiffProgressEventArgs e)
        {
            OnProgress(1f + 100L * e.Position / (1f + e.FileLength));
        }

        /// <summary>
        /// Empties the book through StartLoad, reads the globals and sheets, then the XML map when
        /// one was announced, and ends with FinishLoad when cell data was read. Without fillSheets
        /// FinishLoad is not called, so the loading flag and the tables filled while reading are
        /// left as they are.
        /// </summary>
        void LoadFromStg(C1OleStorage stg, bool fillSheets)
        {
            StartLoad();
            try
            {
                using (C1OleStream stream = stg.OpenStream("Workbook"))
                {
                    LoadFromStgStream(stream, fillSheets);
                }
            }
            catch (COMException ex)
            {
                // If there is no "Workbook" stream, the older "BOOK" stream name is tried. Other
                // COM errors are rethrown.
                if (ex.ErrorCode == -2147287038)
                {
                    using (C1OleStream stream = stg.OpenStream("BOOK"))
                    {
                        LoadFromStgStream(stream, fillSheets);
                    }
                }
                else
                    throw;
            }
            // _xmlMapInfo is non-null here only when the globals contained the XML marker record.
            if (fillSheets && _xmlMapInfo != null)
            {
                try
                {
                    using (C1OleStream stream = stg.OpenStream("XML"))
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            StringBuilder sb = new StringBuilder();
                            // The XML stream is read line by line until it parses; parse errors
                            // mean the document is still incomplete. Running out of lines drops
                            // the map info.
                            while (true)
                            {
                                // Lines are appended without their line breaks, so the stored text
                                // is the lines joined together; a null line means the stream ended
                                // before the text parsed, and the COMException thrown here is
                                // caught below to drop the map info.
                                string line = reader.ReadLine();
                                if (line == null)
                                    throw new COMException();
                                sb.Append(line);
                                XmlDocument doc = new XmlDocument();
                                // With no resolver, external entities or DTDs referenced by the
                                // text are not fetched.
                                doc.XmlResolver = null;
                                try
                                {
                                    doc.LoadXml(sb.ToString());
                                    break;
                                }
                                catch (XmlException)
                                {
                                    // incomplete input; read the next line
                                }
                            }
                            _xmlMapInfo = sb.ToString();
                        }
                    }
                }
                catch (COMException)
                {
                    _xmlMapInfo = null;
                }
            }
            if (fillSheets)
                FinishLoad();
        }

        /// <summary>
        /// Reads the globals substream record by record up to its EOF, then each sheet substream.
        /// The first record must be a BOF for a globals stream with IsExcel97 set; anything else is
        /// rejected with a FormatException.
        /// </summary>
        void LoadFromStgStream(Stream stream, bool fillSheets)
        {
            BiffReader reader = new BiffReader(stream, FileLength);
            reader.Read();
            if (reader.Code != BiffCode.BOF)
                Throw(Strings.InvalidFileFormat);
            BiffRecordBOF bof = new BiffRecordBOF(reader);
            if (bof.StreamType != StreamType.GLOBALS || !bof.IsExcel97)
                Throw(Strings.InvalidFileFormat);
            // The handler is attached only when someone listens and is detached at the end of this
            // method.
            if (UseProgress)
                reader.Progress += new BiffProgressEventHandler(Biff_Progress);
            int firstSheetIndex = 0,
                selectedSheetIndex = -1;
            short supBookType = 0;
            while (true)
            {
                reader.Read();
                if (reader.Code == BiffCode.EOF)
                    break;
                switch (reader.Code)
                {
                    case BiffCode.FILEPASS://file is encrypted
                        // An encrypted workbook is refused with a FileLoadException; nothing after
                        // this record is read.
                        throw new System.IO.FileLoadException(Strings.FilePasswordProtected);
                    case BiffCode.WRITEACCESS:
                        // The author is taken only from a 112-byte record whose length fits inside
                        // it and whose encoding byte is 0; any other record is skipped. The string
                        // is then read again from offset 0 and trailing whitespace trimmed, which
                        // removes the space padding SaveToStgStream writes.
                        if (reader.Size != 112) continue;
                        short ln = reader.ReadInt16();
                        byte enc = reader.ReadByte();
                        if (ln >= reader.Size) continue;
                        if (enc != 0) continue;
                        reader.Position = 0;
                        _author = reader.ReadString().TrimEnd(new char[0]);
                        break;
                    case BiffCode.WINDOW1:
                        // The first five 16-bit fields are skipped; the next two give the selected
                        // and the first shown sheet, in the same order SaveToStgStream writes
                        // them.
                        reader.ReadInt16();
                        reader.ReadInt16();
                        reader.ReadInt16();
                        reader.ReadInt16();
                        reader.ReadInt16();
                        selectedSheetIndex = reader.ReadInt16();
                        firstSheetIndex = reader.ReadInt16();
                        break;
                    case BiffCode.FONT:
                        {
                            // When the list reaches five entries the font just read is added a
                            // second time, so it fills positions 4 and 5 and later fonts move up
                            // by one; SaveToStgStream skips position 4, which keeps the record
                            // count the same on a round trip.
                            XLFont font = new XLFont(reader);
                            _fonts.Add(font);
                            if (_fonts.Count == 5)
                                _fonts.Add(font);
                        }
                        break;
                    case BiffCode.XF:
                        {
                            // The first XF record's font becomes the default font, which also
                            // recomputes the twips-per-character factor.
                            XLStyle style = new XLStyle(this, reader);
                            _styles.Add(style);
                            if (_styles.Count == 1)
                            {
                                XLStyle styleDefault = _styles[0];
                                DefaultFont = styleDefault.Font;
                            }
                        }
                        break;
                    case BiffCode.SST:
                        _sst.Load(reader);
                        break;
                    case BiffCode.BOUNDSHEET:
                        XLSheet sheet = new XLSheet(this, reader);
                        // Only worksheet entries are added; entries whose stream turns out not to
                        // be a sheet are removed after the globals loop.
                        if (sheet.IsWorkSheet)
                            _sheets.Add(sheet);
                        break;
                    case BiffCode.DATEMODE:
                        // A DATEMODE value of 1 switches the book to the 1904 date system.
                        _use1904DateSystem = reader.ReadInt16() == 1;
                        break;
                    case BiffCode.SUPBOOK:
                        // The first field is skipped; only records of at most 4 bytes set
                        // supBookType, which later tells EXTERNNAME records whether they follow an
                        // add-in SUPBOOK carrying 0x3A01.
                        reader.ReadInt16();
                        if (reader.Size > 4) continue;
                        supBookType = reader.ReadInt16();
                        break;
                    case BiffCode.EXTERNSHEET:
                        // A count followed by that many triples of 16-bit values.
                        int ix = reader.ReadUInt16();
                        for (int i = 0; i < ix; i++)
                        {
                            _extSheets.Add(new BiffExtSheet(reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16()));
                        }
                        break;
                    case BiffCode.EXTERNNAME:
                        // A malformed EXTERNNAME is skipped without an error.
                        try
                        {
                            _extNames.Add(new BiffExtName(this, reader, supBookType == 0x3A01));
                        }
                        catch { }
                        break;
                    case BiffCode.XCT:
                    case BiffCode.CRN:
                        // XCT and CRN records are kept raw and in order, in a list created on
                        // first use.
                        if (_linkTable == null)
                            _linkTable = new OpaqueRecordList();
                        _linkTable.Read(reader);
                        break;
                    case BiffCode.NAME:
                        {
                            XLNamedRange nr = new XLNamedRange(this, reader);
                            // A name equal to one already loaded is not added again.
                            if (!_namedRanges.IsExist(nr))
                                _namedRanges.Add(nr);
                        }
                        break;
                    case BiffCode.NAMECOMMENT:
                        // Skips 2 + 10 bytes of header, reads the name and comment lengths, and
                        // attaches the comment to the named range with that name; an unknown name
                        // or an empty comment is ignored.
                        reader.ReadUInt16();
                        reader.Position += 10;
                        int l1 = reader.ReadUInt16();
                        int l2 = reader.ReadUInt16();
                        int idr = _namedRanges.IndexOf(reader.ReadString(l1));
                        if (idr == -1) continue;
                        if (l2 <= 0) continue;
                        _namedRanges[idr].Comment = reader.ReadString(l2);
                        break;
                    case BiffCode.PALETTE:
                        {
                            // A record long enough for count × 4 + 2 bytes holds RGB plus one
                            // padding byte per colour; alpha is set to 0, as in the fixed palette
                            // entries.
                            List<Color> palette = new List<Color>();
                            ushort count = reader.ReadUInt16();
                            if (reader.Size >= count * 4 + 2)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    palette.Add(Color.FromArgb(0, reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
                                    reader.ReadByte();
                                }
                            }
                            else
                            {
                                // Otherwise the rest of the record is read as a bit array of 6-bit
                                // indexes, bit maski weighing 32 down to bit maski + 5 weighing 1,
                                // so bits set at offsets 0 and 5 give 33; each index is resolved
                                // through ColorFromIndex.
                                System.Collections.BitArray clMask = new System.Collections.BitArray(reader.ReadBytes(reader.Size - 2));
                                for (int cNum = 0; cNum < count; cNum++)
                                {
                                    int maski = cNum * 6;
                                    int cIndex = 0;
                                    if (clMask.Get(maski + 5))
                                        cIndex += 1;
                                    if (clMask.Get(maski + 4))
                                        cIndex += 2;
                                    if (clMask.Get(maski + 3))
                                        cIndex += 4;
                                    if (clMask.Get(maski + 2))
                                        cIndex += 8;
                                    if (clMask.Get(maski + 1))
                                        cIndex += 16;
                                    if (clMask.Get(maski))
                                        cIndex += 32;
                                    palette.Add(ColorFromIndex(cIndex));
                                }
                            }
                            // With exist false, the eight fixed colours always come before the
                            // loaded palette.
                            ApplyPalette(palette.ToArray(), false);
                        }
                        break;
                    
                    case BiffCode.STYLE:
                        {
                            BiffRecordStyle st = new BiffRecordStyle(reader);
                            _nStyles.Add(st);
                        }
                        break;
                    case BiffCode.FORMAT:
                        {
                            short index = reader.ReadInt16();
                            string value = reader.ReadString();
                            // A FORMAT record overrides the built-in string at its index or adds a
                            // new entry.
                            _formats[index] = value;
                        }
                        break;
                    // A nested substream inside the globals is read to its own EOF so the outer
                    // loop stays aligned; only chart substreams are kept, others are read and
                    // discarded.
                    case BiffCode.BOF://chart
                        bof = new BiffRecordBOF(reader);
                        OpaqueRecordList chart = null;
                        if (bof.StreamType == StreamType.CHART)
                        {
                            chart = new OpaqueRecordList();
                            _charts.Add(chart);
                        }
                        while (true)
                        {
                            if (chart != null)
                                chart.Read(reader);
                            reader.Read();
                            if (reader.Code == BiffCode.EOF) break;
                        }
                        break;
                    case BiffCode.UNK_XML_BOOK_2://xmlMapProps
                    case BiffCode.MSODRAWINGGROUP:
                    case BiffCode.MSODRAWINGSELECTION:
                    case BiffCode.UNK_DRWGRPH_CONT:
                    case BiffCode.UNK_DRWGRPH_CONT2:
                    case BiffCode.BOOKEXT:
                    case BiffCode.MSODRAWINGEX:
                        // The XML marker only records that a map exists, by setting an empty
                        // string; its record is kept in the opaque table like the drawing records.
                        if (reader.Code == BiffCode.UNK_XML_BOOK_2)
                            _xmlMapInfo = string.Empty;
                        if (_opaqueTable == null)
                            _opaqueTable = new OpaqueRecordList();
                        _opaqueTable.Read(reader);
                        break;
                }
            }
            // Opaque records are analysed once all globals have been read and before any sheet is
            // loaded.
            OpaqueAnalyze();

            // Sheets to drop are collected and removed after the loop, since the collection cannot
            // change while foreach enumerates it.
            List<XLSheet> toRemove = new List<XLSheet>();
            foreach (XLSheet sheet in _sheets)
            {
                // Chart sheets are read into _charts when filling and then removed like any other
                // stream that is not a worksheet.
                StreamType type = sheet.GetStreamType(stream);
                if (type == StreamType.SHEET)
                {
                    if (fillSheets)
                        sheet.Load(stream, FileLength);
                }
                else
                {
                    if (type == StreamType.CHART)
                    {
                        if (fillSheets)
                            ReadChart(sheet, stream);
                        toRemove.Add(sheet);
                    }
                    else
                    {
                        toRemove.Add(sheet);
                    }
                }
            }
            foreach (XLSheet sheet in toRemove)
            {
                _sheets.Remove(sheet);
            }
            // After the sheets are loaded, named ranges are cleaned up, the link table is checked
            // against the final sheet count, and the selected and first sheet from WINDOW1 are
            // applied.
            _namedRanges.RemoveUncorrected();
            LinkTableCorrect();
            if (selectedSheetIndex >= 0)
                Sheets.AddSelected(selectedSheetIndex);
            Sheets.FirstIndex = firstSheetIndex;
            if (UseProgress)
                reader.Progress -= new BiffProgressEventHandler(Biff_Progress);
        }

        /// <summary>
        /// The stream is positioned at the sheet's _offset, which must hold a BOF record; every
        /// record up to the chart's EOF is stored raw.
        /// </summary>
        void ReadChart(XLSheet sheet, Stream stream)
        {
            OpaqueRecordList chart = new OpaqueRecordList();
            _charts.Add(chart);
            stream.Position = sheet._offset;
            BiffReader reader = new BiffReader(stream, -1);
            reader.Read();
            if (reader.Code != BiffCode.BOF)
                Throw(Strings.InvalidFileFormat);
            while (true)
            {
                chart.Read(reader);
                reader.Read();
                if (reader.Code == BiffCode.EOF) break;
            }
        }

        /// <summary>
        /// Drops each XCT record whose sheet index is outside the loaded sheets or whose CRN count
        /// is zero, together with up to that many CRN records following it.
        /// </summary>
        void LinkTableCorrect()
        {
            if (_linkTable == null) return;
            for (int i = 0; i < _linkTable.Count; i++)
            {
                if (_linkTable[i].Code == BiffCode.XCT)
                {
                    byte[] buffer = _linkTable[i].Buffer;
                    // The count is stored low byte first; values above 0x7FFF are treated as
                    // negative and turned into their magnitude, so 0xFFFE becomes 2.
                    int numCRNRec = (buffer[1] << 8) + buffer[0];
                    if (numCRNRec > 0x7FFF)
                        numCRNRec = (0xFFFF - numCRNRec) + 1;
                    int sheetIndex = (buffer[3] << 8) + buffer[2];//refers to XLSheet from "TabId" array in XTI
                    //also the sheet must be in the SUPBOOK record, but when sheetIndex>-1, it so.
                    if (sheetIndex < 0 || sheetIndex >= Sheets.Count || numCRNRec == 0)
                    {
                        _linkTable.RemoveAt(i);
                        while (numCRNRec > 0 && _linkTable[i].Code == BiffCode.CRN)//remove all previous CRN records
                        {
                            _linkTable.RemoveAt(i); numCRNRec--;
                        }
                        // i is stepped back so the record that moved into position i is examined
                        // next.
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Reset gives an empty book; the font, string and style tables are then emptied so they
        /// hold only what the file contains, since Reset's default font would otherwise occupy font
        /// index 0 and shift every file font by one.
        /// </summary>
        internal void StartLoad()
        {
            _loading = true;
            Reset();
            _fonts.Clear();
            _sst.Clear();
            _styles.Clear();
            _nStyles.Clear();
            // Reports 1 percent so the load is seen to start.
            if (UseProgress)
                OnProgress(1);
        }
        /// <summary>
        /// Takes the default font from the first style, or from a fresh style when the file had
        /// none, then empties the tables that only matter while reading; formulas are filled last
        /// and the loading flag is cleared.
        /// </summary>
        internal void FinishLoad()
        {
            XLStyle firstStyle = _styles.Count > 0 ? _styles[0] : new XLStyle(this);
            DefaultFont = firstStyle.Font;
            // After the setter runs, _defaultFont is replaced by the style's own XLFont object
            // instead of the one built from its Font.
            _defaultFont = firstStyle._font;
            _fonts.Clear();
            _formats.Clear();
            _sst.Clear();
            _styles.Clear();
            _nStyles.Clear();
            _formulas.Fill(null);
            _loading = false;
            if (UseProgress)
                OnProgress(100);
        }

        /// <summary>
        /// Without OpaqueCopy the opaque table is rebuilt from the book's state by OpaqueCreator
        /// and dropped if nothing was produced; with OpaqueCopy the records kept from loading are
        /// saved as they are.
        /// </summary>
        internal void OpaqueCreate()
        {
            if (_opaqueTable == null)
                _opaqueTable = new OpaqueRecordList();
            if (!OpaqueCopy)
            {
                OpaqueCreator creator = new OpaqueCreator(_opaqueTable, this);
                creator.Create();
                if (_opaqueTable.Count == 0)
                    _opaqueTable = null;
            }
        }

        /// <summary>
        /// Raw records are parsed into book state only when OpaqueCopy is off and there is
        /// something to parse; with OpaqueCopy they are just kept for saving.
        /// </summary>
        internal void OpaqueAnalyze()
        {
            if (!OpaqueCopy && _opaqueTable != null && _opaqueTable.Count > 0)
            {
                OpaqueParser parser = new OpaqueParser(_opaqueTable, this);
                parser.Parse();
            }
        }

        /// <summary>
        /// StartSave gets null for prepares, which selects the BIFF-only work in it such as
        /// tokenising formulas. The globals and sheets go into a Workbook stream and the XML map,
        /// when present, into a separate XML stream.
        /// </summary>
        void SaveInternalBiff(string fileName)
        {
            StartSave(null);
            using (C1OleStorage stg = C1OleStorage.Create(fileName))
            {
                using (C1OleStream stream = stg.CreateStream("Workbook"))
                {
                    // Compatibility is forced to Excel2003 while the stream is written, then the
                    // previous mode is put back.
                    CompatibilityMode temp = CompatibilityMode;
                    CompatibilityMode = CompatibilityMode.Excel2003;
                    SaveToStgStream(stream);
                    CompatibilityMode = temp;
                }
                if (!string.IsNullOrEmpty(_xmlMapInfo))
                {
                    using (C1OleStream stream = stg.CreateStream("XML"))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(_xmlMapInfo);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            FinishSave();
        }

        void SaveInternalBiff(Stream stream)
        {
            // Same sequence as the file overload, writing the compound storage into the given
            // stream.
            StartSave(null);
            using (C1OleStorage stg = C1OleStorage.Create(stream))
            {
                using (C1OleStream strm = stg.CreateStream("Workbook"))
                {
                    CompatibilityMode temp = CompatibilityMode;
                    CompatibilityMode = CompatibilityMode.Excel2003;
                    SaveToStgStream(strm);
                    CompatibilityMode = temp;
                }
                if (!string.IsNullOrEmpty(_xmlMapInfo))
                {
                    using (C1OleStream strm = stg.CreateStream("XML"))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(_xmlMapInfo);
                        strm.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            FinishSave();
        }

        /// <summary>
        /// StartSave fills the writer's Prepare list, one entry per sheet with its used area and
        /// page breaks, before the writer runs.
        /// </summary>
        void SaveInternalOpenXml(string fileName)
        {
            var wr = new OpenXmlWriter(this);
            StartSave(wr.Prepares);
            wr.Save(fileName);
            FinishSave();
        }

        void SaveInternalOpenXml(Stream stream)
        {
            var wr = new OpenXmlWriter(this);
            StartSave(wr.Prepares);
            wr.Save(stream);
            FinishSave();
        }

        /// <summary>
        /// Writes the globals in a fixed order: BOF, author, window, fonts, formats, XF styles,
        /// named styles, sheet catalog, link table, palette, opaque records, external names,
        /// SUPBOOK, EXTERNSHEET, names, SST and EOF; each sheet's substream follows.
        /// </summary>
        void SaveToStgStream(Stream stream)
        {
            if (Sheets.Count == 0)
                Throw(Strings.CannotSaveEmptyBook, true);
            BiffWriter writer = new BiffWriter(stream, -1);
            BiffRecordBOF bof = new BiffRecordBOF(StreamType.GLOBALS);
            bof.Save(writer);
            // The author is padded with spaces up to 109 characters, so a 10-character name is
            // followed by 99 spaces.
            if (_author != null && _author.Length > 0)
            {
                writer.Open(BiffCode.WRITEACCESS);
                writer.Write(_author);
                for (int i = _author.Length; i < 109; i++)
                    writer.Write((byte)0x20);
                writer.Close();
            }
            // The first shown sheet moves past hidden sheets but never beyond Count − 2: with
            // three sheets and sheet 0 hidden it stops at 1. The selected sheet is never placed
            // before it.
            short firstSheetIndex = (short)Math.Max(0, Sheets.FirstIndex);
            while (firstSheetIndex < Sheets.Count - 2 && !Sheets[firstSheetIndex].Visible)
                firstSheetIndex++;
            int selectedSheetIndex = Math.Max(firstSheetIndex, Sheets.GetSelectedIndex());
            writer.Open(BiffCode.WINDOW1);
            // Fixed window values; only the selected and first sheet indexes depend on the book.
            writer.Write((short)100);
            writer.Write((short)100);
            writer.Write((short)9000);
            writer.Write((short)8000);
            writer.Write((short)56);// grbit
            writer.Write((short)selectedSheetIndex);
            writer.Write(firstSheetIndex);
            writer.Write((short)1);//selected count
            writer.Write((short)600);
            writer.Close();

            for (int i = 0; i < _fonts.Count; i++)
            {
                // Position 4 is not written, matching the duplication done in the FONT case while
                // loading.
                if (i != 4)
                    _fonts[i].Save(writer, this);
            }

            // Only user formats are written; indexes below FIRSTUSERFORMAT are left out.
            foreach (short index in _formats.Keys)
            {
                if (index >= FIRSTUSERFORMAT)
                {
                    writer.Open(BiffCode.FORMAT);
                    writer.Write(index);
                    writer.Write(_formats[index]);
                    writer.Close();
                }
            }

            foreach (XLStyle style in _styles)
            {
                style.Save(writer);
            }
            foreach (BiffRecordStyle st in _nStyles)
            {
                st.Save(writer);
            }
            // The catalog is written here once; after the sheet substreams are saved, the stream
            // is rewound to this position and the catalog written again, so what sheet.Save
            // records for each sheet reaches it. Both passes must produce the same number of
            // bytes, or the second would overwrite the records that follow.
            long sheetPositionOffset = stream.Position;
            foreach (XLSheet sheet in _sheets)
            {
                sheet.SaveCatalog(writer);
            }
            // The link table is written only when formulas are kept.
            if (KeepFormulas)
            {
                if (_linkTable != null)
                    _linkTable.Save(writer);
            }
            // Only entries after the first eight are written, with a count of Length − 8 and four
            // bytes per colour, the last of them zero.
            if (Palette != null && Palette.Length > 8)
            {
                writer.Open(BiffCode.PALETTE);
                writer.Write((ushort)(Palette.Length - 8));
                for (int i = 8; i < Palette.Length; i++)
                {
                    var clr = Palette[i];
                    writer.Write(clr.R);
                    writer.Write(clr.G);
                    writer.Write(clr.B);
                    writer.Write((byte)0);
                }
                writer.Close();
            }
            OpaqueCreate();
            if (_opaqueTable != null)
                _opaqueTable.Save(writer);
            // EXTERNALNAME for AddIn (3A 01 01 00)
            if (_extNames.Count > 0)
            {
                // An add-in external name is preceded by its own SUPBOOK record carrying the
                // 0x3A01 value that loading checks for.
                foreach (BiffExtName nm in _extNames)
                {
                    if (nm.AddInFunction)
                    {
                        writer.Open(BiffCode.SUPBOOK);
                        writer.Write((short)(1));
                        writer.Write((ushort)0x3A01);
                        writer.Close();
                    }
                    nm.Save(writer);
                }
            }
            // The book's own SUPBOOK carries the number of sheets.
            writer.Open(BiffCode.SUPBOOK);
            writer.Write((short)_sheets.Count);
            writer.Write((ushort)1025);
            writer.Close();
            if (_extSheets.Count > 0)
            {
                writer.Open(BiffCode.EXTERNSHEET);
                writer.Write((ushort)_extSheets.Count);
                foreach (BiffExtSheet sh in _extSheets)
                {
                    writer.Write(sh.SubBookIndex);
                    writer.Write(sh.FirstIndex);
                    writer.Write(sh.LastIndex);
                }
                writer.Close();
            }
            foreach (XLNamedRange name in _namedRanges)
            {
                name.Save(writer);
            }
            if (_sst.Count > 0)//SST
            {
                _sst.Save(writer);
            }
            writer.Open(BiffCode.EOF);//end globals
            writer.Close();
            // Sheet substreams follow the globals EOF in catalog order.
            foreach (XLSheet sh in _sheets)
            {
                sh.Save(stream);
            }
            stream.Position = sheetPositionOffset;
            foreach (XLSheet sheet in _sheets)
            {
                sheet.SaveCatalog(writer);
            }
            // Picture shapes whose cell value is that shape, or the image it holds, are removed
            // from the sheet after writing. A removal uses continue without advancing i, because
            // the next shape has moved into slot i.
            foreach (XLSheet sheet in _sheets)
            {
                int i = 0;
                while (i < sheet.Shapes.Count)
                {
                    var shape = sheet.Shapes[i];
                    if (shape is XLPictureShape)
                    {
                        var cell = sheet.GetCell(shape.Row, shape.Column);
                        if (cell != null && (cell._value as XLShape == shape || cell._value == ((XLPictureShape)shape).Image))
                        {
                            sheet.Shapes.Remove(shape);
                            continue;
                        }
                    }
                    i++;
                }
            }
            if (UseProgress)
                writer.Progress -= new BiffProgressEventHandler(Biff_Progress);
        }


        /// <summary>
        /// Checks the book and rebuilds every table the writers read: formats, fonts, named styles,
        /// XF styles, shared strings and external sheets. It then walks each sheet to register
        /// styles and strings, turn cell images into shapes and apply outline visibility, and for
        /// OpenXml records the used area per sheet and row.
        /// </summary>
        void StartSave(List<OpenXmlWriter.Prepare> prepares)
        {
            // An empty book, or one whose sheets are all hidden, is refused with
            // ArgumentException.
            if (Sheets.Count == 0)
                Throw(Strings.CannotSaveEmptyBook, true);
            bool visibled = false;
            foreach (XLSheet sheet in Sheets)
            {
                if (sheet.Visible)
                {
                    visibled = true; break;
                }
            }
            if (!visibled)
                Throw(Strings.CannotSaveWithoutSheets, true);
            if (UseProgress)
                OnProgress(0.5f);

            _formats.Clear();
            IDictionary fs = BuiltInFormats.GetFormats();
            foreach (short ind in fs.Keys)
                _formats[ind] = fs[ind].ToString();
            _fonts.Clear();
            // Five copies of the default font fill the lowest font indexes before any style adds
            // fonts of its own.
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);//make minimal 6 fonts for ID = 0...5
            _nStyles.Clear();
            // Six named style records with fixed values are written for every save, whatever the
            // book contains.
            _nStyles.Add(new BiffRecordStyle(0x80000010, 3, 255));
            _nStyles.Add(new BiffRecordStyle(0x80000011, 6, 255));
            _nStyles.Add(new BiffRecordStyle(0x80000012, 4, 255));
            _nStyles.Add(new BiffRecordStyle(0x80000013, 7, 255));
            _nStyles.Add(new BiffRecordStyle(0x80000000, 0, 255));
            _nStyles.Add(new BiffRecordStyle(0x80000014, 5, 255));
            _styles.Clear();
            // A fixed table of 21 XF entries always comes first, so styles appended later by
            // GetStyleIndex get index 21 and up.
            _styles.Add(new XLStyle(this, 0, 0, -11, 0xfc));
            _styles.Add(new XLStyle(this, 1, 0, -11, 0x08));
            _styles.Add(new XLStyle(this, 1, 0, -11, 0x08));
            _styles.Add(new XLStyle(this, 2, 0, -11, 0x08));
            _styles.Add(new XLStyle(this, 2, 0, -11, 0x08));
            for (int i = 5; i <= 14; i++)
                _styles.Add(new XLStyle(this, 0, 0, -11, 0x08));
            _styles.Add(new XLStyle(this, 0, 0, 1, 0));
            _styles.Add(new XLStyle(this, 1, 43, -11, 4));
            _styles.Add(new XLStyle(this, 1, 41, -11, 4));
            _styles.Add(new XLStyle(this, 1, 44, -11, 4));
            _styles.Add(new XLStyle(this, 1, 42, -11, 4));
            _styles.Add(new XLStyle(this, 1, 9, -11, 4));
            _sst.Clear();
            List<Tokens.Token> refs = new List<Tokens.Token>();
            short ind2 = 0;
            // One external sheet entry per visible sheet, numbered by visible position: with
            // sheets visible, hidden, visible the entries use 0 and 1.
            _extSheets.Clear();
            for (int sheetIndex = 0; sheetIndex < Sheets.Count; sheetIndex++)
            {
                if (Sheets[sheetIndex].Visible == true)
                {
                    BiffExtSheet.Add(this, ind2);
                    ind2++;
                }
            }
            // A selected hidden sheet is replaced by the first visible sheet after it or, if there
            // is none, by the last visible sheet before it. With sheets visible, hidden, visible,
            // selecting 1 moves the selection to 2; with visible, visible, hidden, selecting 2
            // moves it to 1.
            var seInd = Sheets._selectedIndexes;
            for (int i = 0; i < seInd.Count; i++)
            {
                int j = seInd[i];
                if (j > -1 && j < Sheets.Count)
                {
                    if (!Sheets[j].Visible)
                    {
                        Sheets._selectedIndexes.Remove(j);
                        int k = -1;
                        for (int m = 0; m < Sheets.Count; m++)
                        {
                            if (Sheets[m].Visible == true)
                            {
                                k = m;
                                if (m > j)
                                {
                                    break;
                                }
                            }
                        }
                        if (k >= 0)
                        {
                            Sheets.AddSelected(k);
                        }
                    }
                }
            }
            // The first shown sheet is moved by the same rule; the visibility check above
            // guarantees a visible sheet, so k is found.
            int nFirst = Sheets.FirstIndex;
            if(nFirst > -1 && nFirst < Sheets.Count)
            {
                if(!Sheets[nFirst].Visible)
                {
                    int k = -1;
                    for (int m = 0; m < Sheets.Count; m++)
                    {
                        if (Sheets[m].Visible == true)
                        {
                            k = m;
                            if (m > nFirst)
                            {
                                break;
                            }
                        }
                    }
                    Sheets.FirstIndex = k;
                }
            }
            foreach (XLSheet sheet in _sheets)
            {
                // Each sheet's Prepare entry is added first, so prepares[prepares.Count − 1] below
                // always refers to the current sheet.
                if (prepares != null)
                    prepares.Add(new OpenXmlWriter.Prepare(sheet));
                XLPrintSettings settings = sheet.PrintSettings;
                if (settings != null)
                {
                    // Header and footer pictures get a position prefix (L, C or R with H or F) as
                    // their name and are bound to the sheet; a name that already starts with the
                    // prefix is kept.
                    if (settings.HeaderPictureLeft is XLPictureShape)
                        SetToPicture((XLPictureShape)settings.HeaderPictureLeft, sheet, "LH");
                    if (settings.HeaderPictureCenter is XLPictureShape)
                        SetToPicture((XLPictureShape)settings.HeaderPictureCenter, sheet, "CH");
                    if (settings.HeaderPictureRight is XLPictureShape)
                        SetToPicture((XLPictureShape)settings.HeaderPictureRight, sheet, "RH");
                    if (settings.FooterPictureLeft is XLPictureShape)
                        SetToPicture((XLPictureShape)settings.FooterPictureLeft, sheet, "LF");
                    if (settings.FooterPictureCenter is XLPictureShape)
                        SetToPicture((XLPictureShape)settings.FooterPictureCenter, sheet, "CF");
                    if (settings.FooterPictureRight is XLPictureShape)
                        SetToPicture((XLPictureShape)settings.FooterPictureRight, sheet, "RF");
                }
                if (sheet.DataValidations.Count > 0)
                {
                    // Only the first List validation of a sheet is handled: its formula text is
                    // assigned to a new BiffFormula, then the validation is removed and the loop
                    // ends.
                    for (int i = 0; i < sheet.DataValidations.Count; i++)
                    {
                        XLDataValidation validation = sheet.DataValidations[i];
                        if (validation.ValidationType == XLValidationType.List)
                        {
                            new BiffFormula(this).Text = validation.FirstFormula;
                            //if list existed, it will be saved through at the cell with validation
                            sheet.DataValidations.RemoveAt(i);
                            break;
                        }
                    }
                }
                foreach (XLComment comment in sheet.Comments)
                {
                    if (comment.TextBox.Text.StartsWith("{\\rtf1"))
                    {
                        XLRichText rt = new XLRichText(this);
                        rt.Rtf = comment.TextBox.Text;
                    }
                    Rectangle bounds = comment.TextBox.Rectangle;
                    // A comment with no bounds gets a 2000 by 500 box placed 100 right of and 100
                    // above the values from its column width and row height; a width of 1500 and
                    // height of 300 put the box at (1600, 200).
                    if (bounds.IsEmpty)
                    {
                        int x = sheet.GetColumnWidth(comment.ColumnIndex);
                        int y = sheet.GetRowHeight(comment.RowIndex);
                        comment.TextBox.Rectangle = new Rectangle(x + 100, y - 100, 2000, 500);
                    }
                }
                List<XLCellRange> toRemove = new List<XLCellRange>();
                // When a selected range intersects any later one, the earlier range is dropped, so
                // A1:B2 followed by B2:C3 leaves only B2:C3. Ranges are collected first and
                // removed afterwards so the indexes used in the loop stay valid.
                for (int i = 0; i < sheet.SelectedCells.Count; i++)
                {
                    XLCellRange ri = sheet.SelectedCells[i];
                    for (int j = i + 1; j < sheet.SelectedCells.Count; j++)
                    {
                        XLCellRange rj = sheet.SelectedCells[j];
                        if (rj.RowFrom <= ri.RowTo && rj.RowTo >= ri.RowFrom &&
                            rj.ColumnFrom <= ri.ColumnTo && rj.ColumnTo >= ri.ColumnFrom)
                        {//intersected
                            toRemove.Insert(0, ri);
                            break;//delete smaller range
                        }
                    }
                }
                foreach (XLCellRange range in toRemove)
                {
                    sheet.SelectedCells.Remove(range);
                }
                // Holds the outline level of a collapsed column whose deeper neighbours must be
                // hidden, or −1 while no collapsed group is open.
                int lastNeedAllocatedLevel = -1;
                for (int c = 0; c < sheet.Columns.Count; c++)
                {
                    XLColumn column = sheet.Columns[c];
                    if (column != null)
                    {
                        // A column at or above the open level closes the group; deeper columns
                        // inside it are hidden. With levels 0, 1, 1, 0 and column 0 collapsed,
                        // columns 1 and 2 are hidden and column 3 closes the group.
                        if (column.OutlineLevel <= lastNeedAllocatedLevel)
                        {
                            lastNeedAllocatedLevel = -1;
                        }
                        else
                        {
                            if (lastNeedAllocatedLevel >= 0)
                                column.Visible = false;
                        }
                        // With OutlinesRight the collapsed column ends its group, so the deeper
                        // columns before it are hidden walking left until a null column or one at
                        // its level or above; levels 0, 1, 1, 0 with column 3 collapsed hide
                        // columns 1 and 2.
                        if (lastNeedAllocatedLevel == -1 && column.Collapsed)
                        {
                            lastNeedAllocatedLevel = column.OutlineLevel;
                            if (sheet.OutlinesRight)
                            {
                                for (int i = c - 1; i >= 0; i--)
                                {
                                    XLColumn prev = sheet.Columns[i];
                                    if (prev == null)
                                        break;
                                    if (prev.OutlineLevel <= lastNeedAllocatedLevel)
                                        break;
                                    prev.Visible = false;
                                }
                                lastNeedAllocatedLevel = -1;
                            }
                        }
                        // Each column style is registered so it has an XF index when the columns
                        // are written.
                        GetStyleIndex(column.Style);
                        if (prepares != null && column.PageBreak)
                            prepares[prepares.Count - 1].ColBreaks.Add(c);
                    }
                }
                // Rows follow the same outline rule as columns, with OutlinesBelow deciding
                // whether the collapsed row ends its group.
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    XLRow row = sheet.Rows[r];
                    if (row != null)
                    {
                        if (row.OutlineLevel <= lastNeedAllocatedLevel)
                        {
                            lastNeedAllocatedLevel = -1;
                        }
                        else
                        {
                            if (lastNeedAllocatedLevel >= 0)
                                row.Visible = false;
                        }
                        if (lastNeedAllocatedLevel == -1 && row.Collapsed)
                        {
                            lastNeedAllocatedLevel = row.OutlineLevel;
                            if (sheet.OutlinesBelow)
                            {
                                for (int i = r - 1; i >= 0; i--)
                                {
                                    XLRow prev = sheet.Rows[i];
                                    if (prev == null)
                                        break;
                                    if (prev.OutlineLevel <= lastNeedAllocatedLevel)
                                        break;
                                    prev.Visible = false;
                                }
                                lastNeedAllocatedLevel = -1;
                            }
                        }
                        if (prepares != null && row.PageBreak)
                            prepares[prepares.Count - 1].RowBreaks.Add(r);
                        int cellCount = row._cells != null ? row._cells.Count : 0;
                        // A row is processed only when it has cells, a style of its own, an
                        // explicit height (Height other than −1) or is hidden.
                        if (cellCount > 0 || row._style != null || row.Height != -1 || row.Visible == false)
                        {
                            if (row._style != null)
                                GetStyleIndex(row.Style);
                            // minCol starts at cellCount and maxCol at 0; if no cell counts as
                            // used, minCol ends above maxCol and is clamped, so a row with 5
                            // unused cells records the range 0 to 0.
                            int minCol = cellCount;
                            int maxCol = 0;
                            for (int c = 0; c < cellCount; c++)
                            {
                                XLCell cell = sheet.GetCell(r, c);
                                if (cell != null)
                                {
                                    // Non-empty string and StringBuilder values are added to the
                                    // shared string table.
                                    if (cell._value != null && (cell._value is string || cell._value is StringBuilder))
                                    {
                                        if (cell._value.ToString().Length > 0)
                                        {
                                            string value = cell._value.ToString();
                                            // An RTF value can widen the cell's horizontal
                                            // alignment: the cell gets a style if it had none, and
                                            // AlignHorz is raised to the RTF alignment when that
                                            // is larger.
                                            if (value.StartsWith("{\\rtf1"))
                                            {
                                                XLRichText rt = new XLRichText(this);
                                                rt.Rtf = value;
                                                if (rt.Aligment > 0)
                                                {
                                                    if (cell.Style == null)
                                                        cell.Style = new XLStyle(this);
                                                    if (rt.Aligment > cell.Style.AlignHorz)
                                                        cell.Style.AlignHorz = rt.Aligment;
                                                }
                                            }
                                            _sst.Add(value);
                                        }
                                    }
                                    // Cell styles are registered even when null, which maps to XF
                                    // 0 without adding anything.
                                    GetStyleIndex(cell.Style);
                                    if (cell._value is XLShape)
                                    {
                                        // Shape values are cloned into the sheet's shape list, and
                                        // a clone at row 0, column 0 is placed at this cell. Tag
                                        // is set to the _fonts list instance, which FinishSave
                                        // uses to find and remove these temporary shapes.
                                        XLShape shape = ((XLShape)cell._value).Clone();
                                        shape.Tag = _fonts;
                                        if (shape._row == 0 && shape._col == 0)
                                        {
                                            shape._row = r;
                                            shape._col = c;
                                        }
                                        sheet.Shapes.Add(shape);
                                    }
                                    else if (cell._value is C1.Win.Bitmap.C1Bitmap)
                                    {
                                        // Bitmap and Image values are wrapped in a new picture
                                        // shape at this cell and tagged the same way.
                                        XLPictureShape shape = new XLPictureShape((C1.Win.Bitmap.C1Bitmap)cell._value);
                                        shape.Tag = _fonts;
                                        shape._row = r;
                                        shape._col = c;
                                        sheet.Shapes.Add(shape);
                                    }
                                    else if (cell._value is System.Drawing.Image)
                                    {
                                        XLPictureShape shape = new XLPictureShape((System.Drawing.Image)cell._value);
                                        shape.Tag = _fonts;
                                        shape._row = r;
                                        shape._col = c;
                                        sheet.Shapes.Add(shape);
                                    }
                                    // For BIFF saves only, a formula without tokens is parsed
                                    // again from its Value text; if that throws, the formula is
                                    // removed from the cell and the rest of this cell's work is
                                    // skipped.
                                    if (prepares == null && cell._formula != null)
                                    {
                                        if (cell._formula.Sheet == null)
                                            cell._formula.Sheet = sheet;
                                        if (!cell._formula.HasTokens)
                                        {
                                            try
                                            {
                                                cell._formula.Text = (string)cell._formula.Value;
                                            }
                                            catch (Exception)
                                            {
                                                cell._formula = null; continue; // handle mistakes, for example invalid REF in formula
                                            }
                                        }
                                        // 3D reference tokens are collected so their external
                                        // sheet index can be set once every sheet has been walked.
                                        if (cell._formula.HasTokens)
                                        {
                                            foreach (Tokens.Token t in cell._formula.Tokens)
                                            {
                                                if (t is Tokens.Reference3DToken)
                                                    refs.Add(t);
                                            }
                                        }
                                    }
                                    if (prepares != null)
                                    {
                                        var value = cell._value;
                                        OpenXmlWriter.Prepare p = prepares[prepares.Count - 1];
                                        // && binds before ||, so a cell counts as used when it has
                                        // a value that is not a picture, a hyperlink, a formula,
                                        // or a style that is not a style XF. Used cells widen the
                                        // sheet's bounds and this row's column range.
                                        if (value != null && !(value is XLPictureShape) && !(value is C1.Win.Bitmap.C1Bitmap) && !(value is System.Drawing.Image) ||
                                            cell.Hyperlink != null || cell._formula != null || (cell.Style != null && !cell.Style.IsStyleXF))
                                        {
                                            if (r < p.MinRow)
                                                p.MinRow = r;
                                            if (c < p.MinCol)
                                                p.MinCol = c;
                                            if (r > p.MaxRow)
                                                p.MaxRow = r;
                                            if (c > p.MaxCol)
                                                p.MaxCol = c;
                                            if (c < minCol)
                                                minCol = c;
                                            if (c > maxCol)
                                                maxCol = c;
                                        }
                                    }
                                }
                            }
                            if (minCol > maxCol)
                                minCol = maxCol;
                            if (prepares != null)
                                prepares[prepares.Count - 1].Extrimes.Add(new OpenXmlWriter.Extreme(r, minCol, maxCol));
                        }
                    }
                }
                // Done is called once the sheet's rows have all been walked.
                if (prepares != null)
                    prepares[prepares.Count - 1].Done();
            }
            // Area3DToken is tested first: it can only be in refs by also passing the
            // Reference3DToken check, and it needs the sheet span instead of a single sheet. The
            // value returned by BiffExtSheet.Add is stored in the token.
            foreach (var t in refs)
            {
                if (t is Tokens.Area3DToken)
                {
                    Tokens.Area3DToken ar = (Tokens.Area3DToken)t;
                    ar.ExtSheetIndex = BiffExtSheet.Add(this, ar.SheetIndex, ar.SheetIndexLast);
                }
                else if (t is Tokens.Reference3DToken)
                {
                    Tokens.Reference3DToken re = (Tokens.Reference3DToken)t;
                    re.ExtSheetIndex = BiffExtSheet.Add(this, re.SheetIndex);
                }
            }
            // Named ranges also get external sheet entries for their sheet spans.
            foreach (XLNamedRange name in NamedRanges)
            {
                foreach (XLCellRange rg in name.CellRanges)
                {
                    rg.ExtSheetIndex = BiffExtSheet.Add(this, rg.SheetFrom, rg.SheetTo);
                }
            }
            if (UseProgress)
                OnProgress(1);
        }

        /// <summary>
        /// Empties the save tables and removes shapes whose Tag is the _fonts list; Clear keeps the
        /// same list instance, so the tag set in StartSave still matches. Formulas are filled again
        /// and 100 percent is reported.
        /// </summary>
        void FinishSave()
        {
            _fonts.Clear();
            _formats.Clear();
            _sst.Clear();
            _styles.Clear();
            _nStyles.Clear();

            foreach (XLSheet sheet in _sheets)
            {
                for (int i = 0; i < sheet.Shapes.Count; i++)
                {
                    // i is stepped back after RemoveAt so the shape that moved into this slot is
                    // checked too.
                    if (sheet.Shapes[i].Tag == (object)_fonts)
                    {
                        sheet.Shapes.RemoveAt(i);
                        i--;
                    }
                }
            }

            _formulas.Fill(null);
            if (UseProgress) OnProgress(100);
        }

        /// <summary>
        /// Returns the position of an equal style, matched by UniqueCode after UpdateIndexes, or
        /// appends the style and returns its new position; a null style gives 0 and nothing is
        /// added. With the 21 defaults present, the first new style gets 21.
        /// </summary>
        internal int GetStyleIndex(XLStyle style)
        {
            int ind = GetExistingStyleIndex(style);
            if (ind >= 0)
                return ind;
            _styles.Add(style);
            return _styles.Count - 1;
        }

        int GetExistingStyleIndex(XLStyle style)
        {
            if (style == null)
                return 0;
            style.UpdateIndexes(this);
            return _styles.GetIndex(style.UniqueCode);
        }

        /// <summary>
        /// The name is replaced by the prefix unless it already starts with it, and the picture is
        /// bound to the sheet.
        /// </summary>
        static void SetToPicture(XLPictureShape picture, XLSheet sheet, string name)
        {
            if (!picture.Name.StartsWith(name))
            {
                picture.Name = name;
            }
            picture._sheet = sheet;
        }

        /// <summary>
        /// Selects a GDI copy of the font into a screen DC, measures the string 1234567890 and
        /// converts the average digit width to twips; if GetTextExtentPoint32 fails, the size-based
        /// estimate computed first is returned. A 70-pixel string at 96 DPI gives 7 pixels per
        /// digit, which is 105 twips.
        /// </summary>
        int GetTwipsPerChar(Font font)
        {
            PointF dpi = GetDpi();
            int def = (int)(font.SizeInPoints * (960.0f + dpi.X) / 100.0f);
            using (Control c = new Control())
            {
                using (Graphics g = c.CreateGraphics())
                {
                    string col1234567890 = "1234567890";
                    IntPtr hdc = g.GetHdc();
                    try
                    {
                    IntPtr newFont = CreateFontHandle(font);
                    // The previous font is selected back before the new one is deleted, and the
                    // finally releases the DC even if creating the font throws.
                    IntPtr oldFont = SelectObject(hdc, newFont);
                    Size textSize = new Size();
                    if (GetTextExtentPoint32(hdc, col1234567890, col1234567890.Length, ref textSize))
                        def = PixelsToTwips(textSize.Width / (float)col1234567890.Length);
                    SelectObject(hdc, oldFont);
                    DeleteObject(newFont);
                    }
                    finally
                    {
                        g.ReleaseHdc(hdc);
                    }
                }
            }
            return def;
        }

        #endregion
        /// <summary>
        /// Fills a LOGFONT from the managed Font using a 1×1 bitmap Graphics and creates a GDI font
        /// from it; the caller owns the returned handle and must delete it, as GetTwipsPerChar
        /// does.
        /// </summary>
        static IntPtr CreateFontHandle(Font font)
        {
            LOGFONT logFont = new LOGFONT();
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    font.ToLogFont(logFont, g);
                }
            }
            return CreateFontIndirect(logFont);
        }
        [DllImport("user32.dll")]
        extern static IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        extern static int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        /// <summary>
        /// CharSet.Auto here and on LOGFONT must agree so the face name is marshalled in the
        /// character width the function expects.
        /// </summary>
        [DllImport("Gdi32.dll", CharSet = CharSet.Auto)]
        internal extern static IntPtr CreateFontIndirect([In, Out] LOGFONT lplf);
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        internal extern static bool GetTextExtentPoint32(IntPtr hdc, [In] string lpString, int cbString, ref Size lpSize);
        [DllImport("gdi32.dll")]
        internal extern static IntPtr SelectObject(IntPtr hdc, IntPtr obj);
        [DllImport("gdi32.dll")]
        internal extern static int DeleteObject(IntPtr obj);

        /// <summary>
        /// Sequential layout keeps the native field order; as a class it is passed by reference for
        /// the native pointer argument, and the face name is a fixed buffer of 32 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal class LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName=null;
        }
    }
}
