/*
 * Holds an Excel workbook in memory (sheets, cell styles, fonts, number formats, shared strings,
 * named ranges, an indexed palette and named theme colour schemas) and sends loading and saving
 * either to the first sheet's CSV routines or to an OpenXml reader and writer. Reset builds the
 * empty shared tables that sheets, styles and formulas are created against. A save first checks
 * the row, column and style limits of the compatibility mode. StartSave then rebuilds the font,
 * style, format and shared-string tables and per-sheet extents, the writer runs, and FinishSave
 * empties those tables and removes the shapes StartSave added. StartLoad and FinishLoad reset and
 * then release the same tables around a load, and OnProgress reports percentages through the
 * Progress event.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Windows.UI;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

using C1.Xaml.Excel.Tokens;
using System.Text;
using System.Collections;
using System.Threading.Tasks;
using C1.Xaml.Imaging;
using System.Globalization;
using Windows.Storage.Streams;
using C1.Util.Licensing;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Represents a book in the Microsoft Excel file format.
    /// </summary>
    public class C1XLBook : ICloneable
    {
        #region XLS stuff

        /// <summary>
        /// Created by Reset before DefaultFont is assigned, because the DefaultFont setter walks
        /// every sheet to rescale column widths.
        /// </summary>
        internal XLSheetCollection _sheets;
        internal Dictionary<short, string> _formats;
        /// <summary>
        /// Shared string table; StartSave adds every non-empty string cell value to it, and
        /// FinishSave and FinishLoad clear it again.
        /// </summary>
        internal SharedStringTable _sst;
        internal XLStyleList _styles;
        internal List<BiffExtSheet> _extSheets;
        internal List<BiffExtName> _extNames;
        internal XLFontList _fonts;
        internal XLFont _defaultFont;
        /// <summary>
        /// Approximate width of one character of the default font, in twips, measured by the
        /// DefaultFont setter; 0 until the first font is set, which the setter uses to skip
        /// rescaling on first use.
        /// </summary>
        internal int _twipsPerChar;
        internal string _author = null;
        internal CalculationMode _calcMode = CalculationMode.Auto;
        internal bool _use1904DateSystem = false;
        internal bool _keepFormulas = true;
		/// <summary>
		/// True from StartLoad until FinishLoad; exposed through IsLoading.
		/// </summary>
		internal bool _loading = false;
        /// <summary>
        /// Null or empty means ListSeparator falls back to the current culture's list separator.
        /// </summary>
        internal string _listSeparator = null;
        // graphics
        internal List<C1Bitmap> _images;
        internal List<C1Bitmap> _hfImages;

        /// <summary>
        /// Theme colour arrays keyed by schema name; each stored array has been padded to the
        /// default schema length by SetColorSchema.
        /// </summary>
        private Dictionary<string, Color[]> _colorSchemas;
        /// <summary>
        /// Script code to font face maps, built lazily by DefaultFaces whenever they are null or
        /// empty.
        /// </summary>
        private Dictionary<string, string> _minorFaces;
        private Dictionary<string, string> _majorFaces;

        internal const int FIRSTUSERFORMAT = 176;
        internal const int MAXBIFFLEN = 8224;
        internal const bool SAVESST = true;

        #endregion
        #region ** ctor

        /// <summary>
        /// Cached display DPI shared by all books; X == 0 means GetDpi has not yet read it.
        /// </summary>
        static private Point _dpi;
        static C1XLBook()
        {
            // Exceptions from AddProviders are swallowed so that type initialization of the class
            // cannot fail.
            try
            {
                AddProviders();
            }
            catch { }
        }

        private static void AddProviders()
        {
        }

        internal XLNamedRangeCollection _namedRanges;
        internal FormulaCollection _formulas;

        /// <summary>
        /// Used when CheckLimits picks the limits to enforce; LoadInternalOpenXml resets it to
        /// Excel2007 before reading.
        /// </summary>
        internal CompatibilityMode _compatibilityMode = CompatibilityMode.Excel2007;
        /// <summary>
        /// Indexed colour palette built by ApplyPalette; empty until a palette is applied, in which
        /// case ColorFromIndex and IndexFromColor use the built-in XLStyle tables.
        /// </summary>
        private List<Color> _palette = new List<Color>();


        /// <summary>
        /// Last whole percentage reported by OnProgress; -1 means nothing has been reported in the
        /// current run.
        /// </summary>
        internal int _percent = -1;

        /// <summary>
        /// Creates a new instance of the <see cref="C1XLBook"/> class.
        /// </summary>
        public C1XLBook()
        {
            LicenseHelper.License(typeof(C1XLBook), null);
            // Clear runs Reset and adds one sheet, so a new book always starts with a single empty
            // sheet.
            Clear();
            _keepFormulas = true;
            FileFormat = FileFormat.OpenXml;
        }

        #endregion
        #region ** properties

        /// <summary>
        /// Gets the collection of <see cref="C1.Xaml.Excel.XLSheet"/> objects that are
        /// included in this book.
        /// </summary>
        [Browsable(false)]
        public XLSheetCollection Sheets
        {
            get { return _sheets; }
        }
        /// <summary>
        /// Gets or sets the default font for the book.
        /// </summary>
        public XLFont DefaultFont
        {
            get { return _defaultFont; }
            // Besides storing the font, measures a sample string with it to recompute
            // _twipsPerChar and, when that value changes, rescales existing column widths and
            // repoints styles that used the old default font.
            set
            {
                // Null is replaced by a 10-point Arial font, so the default font is never null
                // afterwards.
                if (value == null)
                {
                    value = new XLFont("Arial", 10);
                }

                XLFont oldFont = DefaultFont;

                _defaultFont = value;
                Point dpi = GetDpi();
                // Kept to convert stored column widths from the old character width to the new
                // one.
                int oldTwipsPerChar = _twipsPerChar;
                // get the width of string consisting of some standard characters
                // and use it as an approximate calculation for column width
                string s = "1234567890";
                FontFamily fontFamily = new FontFamily(value.FontName);
                FontWeight fontWeigth = new FontWeight();
                if (value.Bold)
                {
                    fontWeigth.Weight = FontWeights.ExtraBold.Weight;
                }
                FontStyle fontStyle = 0;
                if (value.Italic)
                {
                    fontStyle = FontStyle.Italic;
                }
                TextBlock tb = new TextBlock()
                {
                    FontFamily = fontFamily,
                    FontStyle = fontStyle,
                    FontWeight = fontWeigth,
                    Text = s,
                    FontSize = value.FontSize
                };

                // Measuring with infinite size gives the natural unclipped width of the ten
                // digits.
                tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Twips per character from the average digit width: for example a 70-pixel string
                // at 96 DPI gives 1800 * 70 / 10 / 96 = 131.25, rounded to 131.
                _twipsPerChar = (int)Math.Round(1800.0d * tb.DesiredSize.Width / s.Length / dpi.X);

                // Skipped on the first assignment (old value 0) and when the width is unchanged,
                // so construction and repeated identical fonts do no sheet work.
                if (oldTwipsPerChar > 0 && oldTwipsPerChar != _twipsPerChar)
                {
                    foreach (XLSheet sh in Sheets)
                    {
                        // Widths are scaled by old/new so columns keep the same number of
                        // characters: 1000 at 120 twips per char becomes 1000 * 120 / 131 = 916
                        // when the new value is 131 (integer division truncates).
                        for (int i = 0; i < sh.Columns.Count; i++)
                        {
                            int cw = sh.Columns[i]._width;
                            if (cw > 0)
                                sh.Columns[i]._width = cw * oldTwipsPerChar / _twipsPerChar;
                        }
                        // Every row and column position is visited, including ones with no cell,
                        // so the cost grows with rows times columns.
                        for (int r = 0; r < sh.Rows.Count; r++)
                        {
                            for (int c = 0; c < sh.Columns.Count; c++)
                            {

                                XLCell cell = sh[r, c];
                                if (cell != null)
                                {
                                    XLStyle st = cell.Style;
                                    // Only styles still using the old default font follow the
                                    // change; styles with an explicit other font are left alone.
                                    if (st != null && st.Font == oldFont)
                                        st.Font = _defaultFont;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
		/// Specifies whether the component should preserve formulas
		/// when loading and saving XLS/XLSX files.
		/// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [Description("Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.")]
        public bool KeepFormulas
		{
			get { return _keepFormulas; }
			set { _keepFormulas = value; }
        }
        /// <summary>
        /// Clears the content of the book.
        /// </summary>
        public void Clear()
        {
            // Reset replaces all collections, so sheets, styles and named ranges from the previous
            // content are dropped, not just emptied.
            Reset();
            Sheets.Add();
        }
        /// <summary>
        /// Gets or sets author of the book.
        /// </summary>
        [Browsable(false)]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        /// <summary>
        /// Gets or sets the list separator character of the book.
        /// </summary>
        [Browsable(false)]
        public string ListSeparator
        {
            get
            {
                // Null and the empty string both mean "not set", so assigning "" restores the
                // culture separator.
                if (!string.IsNullOrEmpty(_listSeparator))
                    return _listSeparator;
                return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            set
            {
                _listSeparator = value;
            }
        }

        /// <summary>
        /// Gets or sets codec for CSV-encoding. if background encoding not initialized, used default encoding
        /// </summary>
        [Browsable(false)]
        public bool UseDefaultCsvEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// If TRUE - uses <see cref="System.IO.TempStream"/> to store streams while saving to a file (in openxml 
        /// only content of the streams is stored in temp file, pointers to the streams still stay in RAM).
        /// </summary>
        [Browsable(false)]
        public bool UseTempStorage
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mode used to calculate formulas.
        /// </summary>
        [Browsable(false)]
        public CalculationMode CalculationMode
        {
            get { return _calcMode; }
            set { _calcMode = value; }
        }

        /// <summary>
        /// Gets the collection of <see cref="XLNamedRange"/> objects defined for this book.
        /// </summary>
        [Browsable(false)]
        public XLNamedRangeCollection NamedRanges
        {
            get { return _namedRanges; }
        }

        /// <summary>
        /// Gets the array of <see cref="Color"/> values currently described
        /// by the color palette of the book.
        /// </summary>
        [Browsable(false)]
        public Color[] Palette
        {
            // ToArray returns a fresh array each call, so changes to the returned array do not
            // alter the book; assign through the setter, which runs ApplyPalette.
            get { return _palette.ToArray(); }
            set
            {
                ApplyPalette(value, true);
            }
        }

        /// <summary>
        /// Specify addressing mode (for .csv only)
        /// </summary>
        [Browsable(false)]
        public XLReferenceMode ReferenceMode { get; set; }

        /// <summary>
        /// True while a load is in progress, between StartLoad and FinishLoad.
        /// </summary>
        [Browsable(false)]
        public bool IsLoading
        {
            get { return _loading; }
        }
        #endregion
        #region ** error checking
        /// <summary>
        /// Gets or sets the compatibility mode used by the book.
        /// </summary>
        [System.ComponentModel.DefaultValue(CompatibilityMode.Excel2007)]
        public CompatibilityMode CompatibilityMode
        {
            get { return _compatibilityMode; }
            set { _compatibilityMode = value; }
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
            // Limits per compatibility mode; NoLimits uses 2^30 for rows, columns and styles
            // alike.
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1024 * 1024 * 1024;
                case CompatibilityMode.Excel2003:
                    // max value 65 536 (2^16) rows
                    return 1 << 16;
                case CompatibilityMode.Excel2007:
                default:
                    // max value 1 048 576 (2^20) rows
                    return 1 << 20;
            }
        }

        internal static int GetMaxColumns(CompatibilityMode mode)
        {
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1024 * 1024 * 1024;
                case CompatibilityMode.Excel2003:
                    // max value 256 (2^8) columns
                    return 1 << 8;
                case CompatibilityMode.Excel2007:
                default:
                    // max value 16 384 (2^14) columns is OpenXml max value but Excel limits to 16 379 = 2^14 - 5
                    // max value 18 278 = 2^14 + (2^14 - 5) = 2^14 + 16 379 seems to work with Excel 2007-2013 (out of documentation)
                    return 18278;
            }
        }

        /// <summary>
        /// Excel2003 allows 4096 - 46 = 4050 styles, Excel2007 and any other mode allow 65536.
        /// </summary>
        private static int GetMaxStyles(CompatibilityMode mode)
        {
            switch (mode)
            {
                case CompatibilityMode.NoLimits:
                    return 1024 * 1024 * 1024;
                case CompatibilityMode.Excel2003:
                    // max value 4 050 (2^12 - 46) styles
                    return (1 << 12) - 46;
                case CompatibilityMode.Excel2007:
                default:
                    // max value 65 536 (2^16) styles
                    return 1 << 16;
            }
        }


        private bool CheckLimits(CompatibilityMode mode)
        {
            return CheckLimits(GetMaxRows(mode), GetMaxColumns(mode), GetMaxStyles(mode));
        }

        /// <summary>
        /// Throws ArgumentException on the first limit exceeded (styles first, then rows and
        /// columns per sheet), so it returns true whenever it returns at all.
        /// </summary>
        private bool CheckLimits(int maxRows, int maxCols, int maxStyles)
        {
            if (_styles.Count > maxStyles)
            {
                throw new ArgumentException(Strings.CannotSaveBookTooManyStyles);
            }

            foreach (XLSheet sh in Sheets)
            {
                if (sh.Rows.Count > maxRows)
                {
                    throw new ArgumentException(Strings.CannotSaveBookTooManyRows);
                }
                if (sh.Columns.Count > maxCols)
                {
                    throw new ArgumentException(Strings.CannotSaveBookTooManyCols);
                }
            }

            return true;
        }


        /// <summary>
        /// Maps the target file format onto a limit set unless the book is in NoLimits mode.
        /// </summary>
        private bool CheckLimits(FileFormat format)
        {
            CompatibilityMode mode = CompatibilityMode;
            if (mode != CompatibilityMode.NoLimits)
            {
                // Non-negative FileFormat values are checked against Excel2007 limits, negative
                // ones against Excel2003 limits; the book's own mode only matters when it is
                // NoLimits.
                mode = format >= 0 ? CompatibilityMode.Excel2007 : CompatibilityMode.Excel2003;
            }
            return CheckLimits(mode);
        }

        #endregion

        #region ** internal  members

        internal Dictionary<string, string> MinorFaces
        {
            get
            {
                DefaultFaces();
                return _minorFaces;
            }
            set
            {
                _minorFaces = value;
            }
        }
        internal Dictionary<string, string> MajorFaces
        {
            get
            {
                DefaultFaces();
                return _majorFaces;
            }
            set
            {
                _majorFaces = value;
            }
        }
        internal void DefaultFaces()
        {
            // Returns early only when both maps already hold entries; otherwise each empty or null
            // map is rebuilt below on its own.
            if (_minorFaces != null && _minorFaces.Count > 0 &&
                _majorFaces != null && _majorFaces.Count > 0)
                return;

            // fonts must match Excel2007 ruleset
            string[,] definedConditions =
            {
             {"Grek", String.Empty, String.Empty},
             {"Cyrl", String.Empty, String.Empty},
             {"Jpan", "ＭＳ Ｐゴシック", String.Empty},
             {"Hang", "맑은 고딕", String.Empty},
             {"Hans", "宋体", String.Empty},
             {"Hant", "微軟正黑體", "新細明體" },
             {"Arab", "Times New Roman", "Arial"},
             {"Hebr", "Times New Roman", "Arial"},
             {"Thai", "Angsana New", "Cordia New" },
             {"Ethi", "Nyala", String.Empty },
             {"Beng", "Vrinda", String.Empty },
             {"Gujr", "Shruti", String.Empty },
             {"Khmr", "MoolBoran", "DaunPenh" },
             {"Knda", "Tunga", String.Empty },
             {"Guru", "Raavi", String.Empty },
             {"Cans", "Euphemia", String.Empty },
             {"Cher", "Plantagenet Cherokee", String.Empty },
             {"Yiii", "Microsoft Yi Baiti", String.Empty },
             {"Tibt", "Microsoft Himalaya", String.Empty },
             {"Thaa", "MV Boli", String.Empty },
             {"Deva", "Mangal", String.Empty },
             {"Telu", "Gautami", String.Empty },
             {"Taml", "Latha", String.Empty },
             {"Syrc", "Estrangelo Edessa", String.Empty },
             {"Orya", "Kalinga", String.Empty },
             {"Mlym", "Kartika", String.Empty },
             {"Laoo", "DokChampa", String.Empty },
             {"Sinh", "Iskoola Pota", String.Empty },
             {"Mong", "Mongolian Baiti", String.Empty },
             {"Viet", "Times New Roman", "Arial" }
            };

            // Major faces take the second column: for example "Arab" maps to "Times New Roman" and
            // "Grek" maps to an empty string.
            if (_majorFaces == null || _majorFaces.Count == 0)
            {
                _majorFaces = new Dictionary<string, string>();

                for (int i = 0; i < definedConditions.GetLength(0); i++)
                {
                    _majorFaces.Add(definedConditions[i, 0], definedConditions[i, 1]);
                }
            }

            if (_minorFaces == null || _minorFaces.Count == 0)
            {
                _minorFaces = new Dictionary<string, string>();

                // Minor faces take the third column and fall back to the second when it is empty:
                // "Arab" maps to "Arial", while "Jpan" reuses its major face.
                for (int i = 0; i < definedConditions.GetLength(0); i++)
                {
                    _minorFaces.Add(definedConditions[i, 0], String.IsNullOrEmpty(definedConditions[i, 2]) ? definedConditions[i, 1] : definedConditions[i, 2]);
                }
            }
        }

        internal string ColorSchemaName
        {
            get
            {
                // Returns the first key the dictionary enumerates, or "Office" when no schema has
                // been stored.
                if (_colorSchemas.Count > 0)
                {
                    foreach (string shemaName in _colorSchemas.Keys)
                    {
                        return shemaName;
                    }
                }
                return "Office";
            }
        }
        internal Color[] GetColorSchema(string schemaName)
        {
            // Unknown, empty or null names and null entries all fall back to
            // XLStyle.DefaultColorSchema.
            if (!string.IsNullOrEmpty(schemaName) && _colorSchemas.ContainsKey(schemaName) && _colorSchemas[schemaName] != null)
                return _colorSchemas[schemaName];

            return XLStyle.DefaultColorSchema;
        }

        /// <summary>
        /// Stores a schema normalized to the default length: missing or empty entries are taken
        /// from the default, extra entries beyond that length are dropped, and null stores the
        /// default array itself.
        /// </summary>
        internal void SetColorSchema(string schemaName, Color[] colors)
        {
            var def = XLStyle.DefaultColorSchema;
            if (colors == null)
                colors = def;
            else
            {
                List<Color> res = new List<Color>();
                for (int i = 0; i < def.Length; i++)
                {
                    if (i < colors.Length && !XLStyle.IsEmpty(colors[i]))
                        res.Add(colors[i]);
                    else
                        res.Add(def[i]);
                }
                colors = res.ToArray();
            }
            // Replaces an existing schema of the same name rather than adding a duplicate key.
            if (_colorSchemas.ContainsKey(schemaName))
                _colorSchemas[schemaName] = colors;
            else
                _colorSchemas.Add(schemaName, colors);
        }

        internal Color GetColorByName(string colorName, string schemaName)
        {
            // Unknown colour names map to index 0, so they read the first schema entry.
            int index = GetColorIndex(colorName);
            Color[] colorSchema = GetColorSchema(schemaName);
            Color res = colorSchema[index];
            return res;
        }

        internal void SetColorByName(string colorName, string schemaName, Color clr)
        {
            int index = GetColorIndex(colorName);
            // A copy: GetColorSchema can return the shared default array, which this assignment
            // must not change before SetColorSchema stores a copy under the name.
            Color[] colorSchema = (Color[])GetColorSchema(schemaName).Clone();
            if (colorSchema[index] != clr)
            {
                colorSchema[index] = clr;
                SetColorSchema(schemaName, colorSchema);
            }
        }

        internal Color GetThemeColor(int theme)
        {
            return XLStyle.GetThemeColor(theme, GetColorSchema(ColorSchemaName));
        }

        /// <summary>
        /// Tries to express clr as a theme colour index plus tint against the current schema; the
        /// first index that passes any of the three tests wins.
        /// </summary>
        internal bool IsThemeColor(Color clr, out int theme, out double tint)
        {
            tint = 0;
            theme = 0;
            Color[] colorSchema = GetColorSchema(ColorSchemaName);
            for (int i = 0; i < colorSchema.Length; i++)
            {
                // An exact match is theme i with no tint.
                if (clr.Equals(colorSchema[i]))
                {
                    tint = 0;
                    theme = i;
                    return true;
                }
                else if (clr.A < 255)
                {
                    // A partly transparent colour has its tint read from alpha: A = 204 gives
                    // 204/255 - 1 = -0.2, and the test passes only if tinting entry i by that
                    // amount gives back exactly clr.
                    double ptint = 1.0 * clr.A / 255 - 1;
                    if (XLStyle.GetTintColor(colorSchema[i], ptint).Equals(clr))
                    {
                        tint = ptint;
                        theme = i;
                        return !double.IsNaN(tint);
                    }
                }
                else
                {
                    // Per-channel tint that lightens schema entry i towards white: entry R = 0 and
                    // clr R = 128 give 1 - 128/256 = 0.5; a negative value means clr is darker
                    // than the entry in that channel.
                    double tintr = 1 - (256.0 - clr.R) / (256 - colorSchema[i].R);
                    double tintg = 1 - (256.0 - clr.G) / (256 - colorSchema[i].G);
                    double tintb = 1 - (256.0 - clr.B) / (256 - colorSchema[i].B);
                    if (tintr >= 0.0 && tintg >= 0.0 && tintb >= 0.0)
                    {
                        // Tolerance per channel; the closer clr is to the entry in a channel, the
                        // larger the tolerance, so small channel differences do not reject the
                        // match.
                        double dr = 0.5 / Math.Abs(1 + clr.R - colorSchema[i].R);
                        double dg = 0.5 / Math.Abs(1 + clr.G - colorSchema[i].G);
                        double db = 0.5 / Math.Abs(1 + clr.B - colorSchema[i].B);
                        // All three channel tints must roughly agree; for black against grey
                        // 128,128,128 all tints are 0.5 and the differences are 0.
                        if (Math.Abs(tintr - tintg) < (dr + dg) / 3.0 &&
                            Math.Abs(tintg - tintb) < (dg + db) / 3.0 && Math.Abs(tintr - tintb) < (dr + db) / 3.0)
                        {
                            // Only channels with tolerance below 0.1 (channel difference plus one
                            // larger than 5 in absolute value) contribute to the averaged tint;
                            // grey 128 against black gives 0.5.
                            int num = 0;
                            double tt = 0;
                            if (dr < 0.1)
                            {
                                tt += tintr;
                                num++;
                            }
                            if (dg < 0.1)
                            {
                                tt += tintg;
                                num++;
                            }
                            if (db < 0.1)
                            {
                                tt += tintb;
                                num++;
                            }
                            // With no contributing channel, num is 0 and tint is 0/0 = NaN, so the
                            // method returns false below.
                            tint = tt / num;
                            theme = i;
                            return !double.IsNaN(tint);
                        }
                    }
                }
            }
            return false;
        }

        static private int GetColorIndex(string colorName)
        {
            // Names are trimmed and lower-cased first, so " Accent1 " and "accent1" give 4; a null
            // name throws NullReferenceException.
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
                // Any unrecognized name is treated like "window" and "lt1".
                default:
                    return 0;
            }
        }

        #endregion

        #region ** public members
        /// <summary>
        /// Asynchronously loads a book from a given <see cref="StorageFile"/> in the specified <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="file">The file to load from.</param>
        /// <param name="format">The file format to load from.</param>
        /// <param name="fillSheets">Load sheet contents.</param>
        /// <returns>A <see cref="Task"/> that is set when the loading is finished.</returns>
        public async Task LoadAsync(StorageFile file, FileFormat format, bool fillSheets = true)
        {
            // CSV reads into the first sheet only; formats outside OpenXml up to but excluding Csv
            // are ignored without an error.
            if (format == FileFormat.Csv)
            {
                if (Sheets.Count > 0)
                    await Sheets[0].LoadCsvAsync(file);
            }
            else if (format >= FileFormat.OpenXml && format < FileFormat.Csv)
                await LoadInternalOpenXmlAsync(file, fillSheets);
        }
        /// <summary>
        /// Asynchronously saves the book to the specified <see cref="StorageFile"/> in the given <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="file">The file to write to.</param>
        /// <param name="format">The file format to write to.</param>
        /// <returns>A <see cref="Task"/> that is set when the saving is finished.</returns>
        public async Task SaveAsync(StorageFile file, FileFormat format)
        {
            // CheckLimits throws instead of returning false, so an over-limit book fails before
            // FileFormat is changed or the file is touched.
            if (CheckLimits(format))
            {
                FileFormat = format;
                if (format == FileFormat.Csv)
                {
                    if (Sheets.Count > 0)
                        await Sheets[0].SaveCsvAsync(file);
                }
                else if (format >= FileFormat.OpenXml && format < FileFormat.Csv)
                    await SaveInternalOpenXmlAsync(file);
            }
        }

        /// <summary>
        /// Loads a book from a given <see cref="Stream"/> in the specified
        /// <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="format">The file format to load from.</param>
        /// <param name="fillSheets">Load sheet contents.</param>
        public void Load(Stream stream, FileFormat format, bool fillSheets)
        {
            if (format == FileFormat.Csv)
            {
                if (Sheets.Count > 0)
                    Sheets[0].LoadCsv(stream);
            }
            else if (format >= FileFormat.OpenXml && format < FileFormat.Csv)
                LoadInternalOpenXml(stream, fillSheets);
        }
        /// <summary>
        /// Saves the book to a given <see cref="Stream"/> in the specified
        /// <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        /// <param name="format">The file format to save to.</param>
        public void Save(Stream stream, FileFormat format)
        {
            // Same flow as SaveAsync: limits are checked first, then FileFormat is recorded before
            // the content is written.
            if (CheckLimits(format))
            {
                FileFormat = format;
                if (format == FileFormat.Csv)
                {
                    if (Sheets.Count > 0)
                        Sheets[0].SaveCsv(stream);
                }
                else if (format >= FileFormat.OpenXml && format < FileFormat.Csv)
                    SaveInternalOpenXml(stream);
            }
        }

        #region ** internal progress member
        /// <summary>
        /// Occurs during loading and saving to give state information.
        /// </summary>
        public event XLProgressEventHandler Progress;

        internal bool UseProgress
        {
            get { return Progress != null; }
        }

        /// <summary>
        /// Raises Progress only when the rounded percentage rises above the last reported value:
        /// StartSave's 0.5 rounds to 0 and fires once (0 &gt; -1), then 1.0 rounds to 1 and fires
        /// again.
        /// </summary>
        internal virtual void OnProgress(float percent)
        {
            if (UseProgress)
            {
                if (Math.Round((double)percent) > _percent)
                {
                    Progress(this, new XLProgressEventArgs(percent));
                    _percent = (int)Math.Round((double)percent);
                    // Reaching 100 resets the counter to -1 so the next load or save can report
                    // from the start.
                    if (_percent == 100)
                    {
                        _percent = -1;
                    }
                }
            }
        }

        internal long FileLength { get; set; }
        #endregion
        /// <summary>
        /// Converts pixels to twips (1440 per inch) at the cached DPI, truncating: at 96 DPI one
        /// pixel is 15 twips.
        /// </summary>
        public static int PixelsToTwips(double pix)
        {
            Point dpi = GetDpi();
            // The integer cast truncates, so 1.5 pixels at 96 DPI give 22 twips, not 23.
            return (int)(pix * 1440.0 / dpi.X);
        }
        public static int TwipsToPixels(double twip)
        {
            Point dpi = GetDpi();
            return (int)(twip / 1440.0 * dpi.X);
        }
        private static Point GetDpi()
        {
            // The DPI is read once from the current view and cached for all books; a later change
            // of display scale is not picked up.
            if (_dpi.X == 0)
            {
                var displayInformation = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
                _dpi = new Point(displayInformation.LogicalDpi, displayInformation.LogicalDpi);
            }
            return _dpi;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Create deep copy of the current book.
        /// </summary>
        /// <returns>The result of cloning or this book.</returns>
        public C1XLBook Clone()
        {
            // MemberwiseClone copies field references, so members not replaced below, such as
            // _sst, _formats, _palette, _colorSchemas and _images, refer to the same objects in
            // both books.
            C1XLBook result = (C1XLBook)this.MemberwiseClone();
            result._styles = new XLStyleList();
            foreach (var st in this._styles)
            {
                result._styles.Add(st.Clone(result));
            }

            result._fonts = new XLFontList();

            // Named ranges and sheets are cloned against the new book, and the formula collection
            // is rebuilt empty for it, so they point back to the copy rather than to this book.
            result._namedRanges = NamedRanges.Clone(result);
            result._formulas = new FormulaCollection(result);
            result._sheets = Sheets.Clone(result);
            return result;
        }

        internal string vbaCodeName { get; set; }
        internal Guid vbaCodeGuid { get; set; }
        internal byte[] vbaCodeData { get; set; }

        #endregion

        #region ** private

        /// <summary>
        /// Rebuilds every shared table for an empty book; author, compatibility mode, palette, list
        /// separator, KeepFormulas and _twipsPerChar are kept.
        /// </summary>
        internal void Reset()
        {
            _sst = new SharedStringTable(this);
            _styles = new XLStyleList();
            _extSheets = new List<BiffExtSheet>();
            _extNames = new List<BiffExtName>();
            _images = new List<C1Bitmap>();
            _hfImages = new List<C1Bitmap>();

            // Sheets must exist before DefaultFont is assigned two lines below, because the setter
            // iterates them.
            _sheets = new XLSheetCollection(this);
            _namedRanges = new XLNamedRangeCollection(this);
            _formulas = new FormulaCollection(this);
            _calcMode = CalculationMode.Auto;
            _use1904DateSystem = false;
            // Assigned through the property so that _twipsPerChar is measured; _fonts is created
            // afterwards, so its first entry is this default font.
            DefaultFont = new XLFont("Arial", 10);
            _formats = new Dictionary<short, string>();
            IDictionary dic = BuiltInFormats.GetFormats();
            foreach (short format in dic.Keys)
            {
                _formats[format] = dic[format].ToString();
            }
            _fonts = new XLFontList();
            _fonts.Add(_defaultFont);
            // Colour schemas are emptied, so ColorSchemaName returns "Office" and lookups fall
            // back to the default schema until one is stored.
            _colorSchemas = new Dictionary<string, Color[]>();
            vbaCodeName = string.Empty;
            vbaCodeGuid = Guid.Empty;
            vbaCodeData = null;
        }

        internal int TwipsPerChar { get { return _twipsPerChar; } }
        /// <summary>
        /// Both conversions depend on the cached DPI and on TwipsPerChar, so their results change
        /// after DefaultFont is set.
        /// </summary>
        internal int CharsToTwips(int value)
        {
            Point dpi = GetDpi();
            decimal tpp = TwipsPerChar / 72;
            return (int)((int)decimal.Truncate((decimal)(((256 * value - (9216 / TwipsPerChar)) / 256)) * tpp) * (1440.0 / dpi.X));
        }
        internal int TwipsToChars(int value)
        {
            Point dpi = GetDpi();
            decimal tpp = TwipsPerChar / 72;
            return (int)(decimal.Truncate((decimal)value * (decimal)dpi.X / tpp / 1440 + 3 * tpp / 4));
        }
        internal static void Throw(string msg)
        {
            Throw(msg, false);
        }
        /// <summary>
        /// badArgument selects ArgumentException; otherwise a FormatException is thrown, which is
        /// what the one-argument overload uses.
        /// </summary>
        internal static void Throw(string msg, bool badArgument)
        {
            if (badArgument)
            {
                throw new System.ArgumentException(msg);
            }
            else
            {
                throw new System.FormatException(msg);
            }
        }
        /// <summary>
        /// Maps a culture name to a Windows code page; exact names are checked first, then any
        /// other "zh" culture gives 950, any "ar" culture gives 1256, and every other culture, such
        /// as "en-US", gives 1250.
        /// </summary>
        internal static int GetCodePage(CultureInfo ci)
        {
            switch (ci.Name)
            {
                case "th-TH": return 874;
                case "ja-JP": return 932;
                case "zh-Hans": return 936;
                case "ko-KR": return 949;
                case "ru-RU": return 1251;
                case "el-GR": return 1253;
                case "tr-TR": return 1254;
                case "he-IL": return 1255;
                case "vi-VN": return 1258;
                default:
                    if (ci.Name.StartsWith("zh")) return 950;
                    if (ci.Name.StartsWith("ar")) return 1256;
                    return 1250;
            }
        }

        /// <summary>
        /// Indices 64, 65, 80 and 32767 are system colour slots, index 0 is transparent white,
        /// other indices read the applied palette with alpha forced to 255, and the rest fall
        /// through to the built-in table.
        /// </summary>
        internal Color ColorFromIndex(int index)
        {
            if (index == 64)
                return XLStyle.GetSysColor(Color.FromArgb(255, 255, 255, 255));

            if (index == 65)
                return XLStyle.GetSysColor(Color.FromArgb(255, 0, 65, 127));

            if (index == 32767)
                return XLStyle.GetSysColor(Color.FromArgb(255, 0, 0, 0));

            if (index == 80)
                return XLStyle.GetSysColor(Color.FromArgb(255, 255, 255, 224));

            // Checked before the palette, so palette entry 0 is never returned by this method.
            if (index == 0)
                return Color.FromArgb(0, 255, 255, 255);

            if (Palette != null && index < Palette.Length)
                return Color.FromArgb(255, Palette[index].R, Palette[index].G, Palette[index].B);

            return XLStyle.ColorFromIndex(index);
        }

        /// <summary>
        /// Reverse of ColorFromIndex; the system colours and transparent colours are recognized
        /// first, transparent ones giving 64.
        /// </summary>
        internal short IndexFromColor(Color color)
        {
            if (XLStyle.IsSysColor(color, Color.FromArgb(255, 255, 255, 255)))
                return 64;

            if (XLStyle.IsSysColor(color, Color.FromArgb(255, 0, 65, 127)))
                return 65;

            if (XLStyle.IsSysColor(color, Color.FromArgb(255, 0, 0, 0)))
                return 32767;

            if (XLStyle.IsSysColor(color, Color.FromArgb(255, 255, 255, 224)))
                return 80;

            if (XLStyle.IsTransparent(color))
                return 64;

            // The palette is searched from its last entry back and compared on RGB only, so when a
            // colour occurs twice the higher index wins; palettes of 8 entries or fewer are not
            // searched.
            if (Palette != null && Palette.Length > 8)
            {
                for (int i = Palette.Length - 1; i >= 0; i--)
                {
                    if (color.R == Palette[i].R && color.G == Palette[i].G && color.B == Palette[i].B)
                        return (short)i;
                }
            }

            return XLStyle.IndexFromColor(color);
        }

        /// <summary>
        /// Rebuilds _palette from the given colours, prefixing eight base colours unless exist is
        /// true and the input already starts with them; then fonts and styles whose colour equals a
        /// built-in indexed colour are moved to the colour at the same index in the new palette.
        /// </summary>
        internal void ApplyPalette(Color[] palette, bool exist)
        {
            // Cleared first, so null or an empty array leaves the book with no palette.
            _palette.Clear();
            if (palette == null || palette.Length == 0)
                return;

            List<Color> defaultColoors = new List<Color>();
            defaultColoors.Add(Color.FromArgb(0, 0, 0, 0)); //black
            defaultColoors.Add(Color.FromArgb(0, 255, 255, 255)); //white
            defaultColoors.Add(Color.FromArgb(0, 255, 0, 0)); //red
            defaultColoors.Add(Color.FromArgb(0, 0, 255, 0)); //green
            defaultColoors.Add(Color.FromArgb(0, 0, 0, 255)); //blue
            defaultColoors.Add(Color.FromArgb(0, 255, 255, 0)); //yellow
            defaultColoors.Add(Color.FromArgb(0, 255, 0, 255)); //magenta
            defaultColoors.Add(Color.FromArgb(0, 0, 255, 255)); //cyan

            // When exist is true the first eight entries are compared with the base colours. A
            // shorter palette counts as not starting with them.
            if (exist)
            {
                for (int i = 0; i < defaultColoors.Count; i++)
                {
                    if (i >= palette.Length || defaultColoors[i] != palette[i])
                    {
                        exist = false;
                        break;
                    }
                }
            }

            // After the prefix, index k of the new palette holds palette[k - 8]; without it, index
            // k holds palette[k].
            if (!exist)
                _palette.AddRange(defaultColoors);
            _palette.AddRange(palette);

            // Only colours that exactly match the built-in colour for their index are remapped, so
            // custom RGB colours are left unchanged.
            foreach (XLFont f in _fonts)
            {
                if (!XLStyle.IsTransparent(f.Color))
                {
                    short prevIndex = XLStyle.IndexFromColor(f.Color);
                    if (f.Color == XLStyle.ColorFromIndex(prevIndex))
                        f.Color = ColorFromIndex(prevIndex);
                }
            }
            foreach (XLStyle st in _styles)
            {
                if (!XLStyle.IsTransparent(st.ForeColor))
                {
                    short prevIndex = XLStyle.IndexFromColor(st.ForeColor);
                    if (st.ForeColor == XLStyle.ColorFromIndex(prevIndex))
                        st.ForeColor = ColorFromIndex(prevIndex);
                }
                if (!XLStyle.IsTransparent(st.BackColor))
                {
                    short prevIndex = XLStyle.IndexFromColor(st.BackColor);
                    if (st.BackColor == XLStyle.ColorFromIndex(prevIndex))
                        st._backColor = ColorFromIndex(prevIndex);
                }
                if (!XLStyle.IsTransparent(st.PatternColor))
                {
                    short prevIndex = XLStyle.IndexFromColor(st.PatternColor);
                    if (st.PatternColor == XLStyle.ColorFromIndex(prevIndex))
                        st._patternColor = ColorFromIndex(prevIndex);
                }
            }
        }
        #region OpenXml stuff
        private async Task LoadInternalOpenXmlAsync(StorageFile file, bool fillSheets)
        {
            // The WinRT stream is exposed as a .NET Stream for the synchronous reader; both are
            // disposed when reading ends.
            using (var stream = await file.OpenAsync(FileAccessMode.Read))
            {
                using (var zStream = stream.AsStream())
                {
                    LoadInternalOpenXml(zStream, fillSheets);
                }
            }
        }
        private void LoadInternalOpenXml(Stream stream, bool fillSheets)
        {
            // Set before reading so that the loaded book uses Excel2007 limits regardless of its
            // previous mode.
            _compatibilityMode = CompatibilityMode.Excel2007;
            OpenXmlReader rdr = new OpenXmlReader(this);
            rdr.Load(stream, fillSheets);
        }

        /// <summary>
        /// Called at the start of a load: Reset rebuilds the tables, and fonts, strings and styles
        /// are emptied so that table indices read from the file start at 0.
        /// </summary>
        internal void StartLoad()
        {
            _loading = true;
            Reset();
            // Reset added the default font to _fonts; removing it keeps font indices aligned with
            // the file's font list.
            _fonts.Clear();
            _sst.Clear();
            _styles.Clear();
            if (UseProgress)
                OnProgress(1.0f);
        }

        /// <summary>
        /// Called at the end of a load: style 0 supplies the new default font, the temporary lookup
        /// tables are emptied, and formulas are processed.
        /// </summary>
        internal void FinishLoad()
        {
            // A book without styles gets the default font of a fresh XLStyle instead.
            XLStyle style0 = _styles.Count > 0 ? _styles[0] : new XLStyle(this);
            DefaultFont = style0.Font;
            // These tables are only needed to resolve indices while reading; StartSave rebuilds
            // them from the sheets before any save.
            _fonts.Clear();
            _formats.Clear();
            _sst.Clear();
            _styles.Clear();
            _formulas.Fill(null);
            _loading = false;
            // Reporting 100 also resets _percent to -1 for the next operation.
            if (UseProgress)
                OnProgress(100);
        }

        private async Task SaveInternalOpenXmlAsync(StorageFile file)
        {
            using (var stream = await file.OpenAsync(FileAccessMode.ReadWrite))
            {
                // Truncates the existing file so that a shorter output leaves no old bytes behind.
                stream.Size = 0;
                using (var zStream = stream.AsStream())
                {
                    SaveInternalOpenXml(zStream);
                    await stream.FlushAsync();
                }
            }
        }
        /// <summary>
        /// The order matters: StartSave fills the tables and prepare data the writer reads, and
        /// FinishSave empties them and removes the shapes StartSave added.
        /// </summary>
        private void SaveInternalOpenXml(Stream stream)
        {
            OpenXmlWriter wrt = new OpenXmlWriter(this);
            StartSave(wrt.Prepares);
            wrt.Save(stream);
            FinishSave();
        }

        private void StartSave(List<OpenXmlWriter.Prepare> prepares)
        {
            // Saving needs at least one sheet and at least one visible sheet; both failures throw
            // ArgumentException.
            if (_sheets.Count == 0)
                Throw(Strings.CannotSaveEmptyBook, true);

            bool useProgress = UseProgress;

            bool has_visible = false;
            foreach (XLSheet sh in Sheets)
            {
                if (sh.Visible)
                {
                    has_visible = true;
                    break;
                }
            }
            if (!has_visible)
                Throw(Strings.CannotSaveWithoutSheets, true);

            if (useProgress)
                OnProgress(0.5f);

            // Formats are reset to the built-in set before the writer runs.
            _formats.Clear();
            IDictionary dic = BuiltInFormats.GetFormats();
            foreach (short format in dic.Keys)
            {
                _formats[format] = dic[format].ToString();
            }
            // The default font fills the first five font slots, so the font table always starts
            // with five copies of it.
            _fonts.Clear();
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            _fonts.Add(_defaultFont);
            // Twenty-one fixed style entries are added below, so styles registered through
            // GetStyleIndex start at index 21.
            _styles.Clear();

            _styles.Add(new XLStyle(this, 0, 0, 0xfff5, 0xfc));

            _styles.Add(new XLStyle(this, 1, 0, 0xfff5, 8));

            _styles.Add(new XLStyle(this, 1, 0, 0xfff5, 8));
            _styles.Add(new XLStyle(this, 2, 0, 0xfff5, 8));
            _styles.Add(new XLStyle(this, 2, 0, 0xfff5, 8));
            for (int i = 5; i < 15; i++)
            {
                _styles.Add(new XLStyle(this, 0, 0, 0xfff5, 8));
            }
            _styles.Add(new XLStyle(this, 0, 0, 0x0001, 0));
            _styles.Add(new XLStyle(this, 1, 43, 0xfff5, 4));
            _styles.Add(new XLStyle(this, 1, 41, 0xfff5, 4));
            _styles.Add(new XLStyle(this, 1, 44, 0xfff5, 4));
            _styles.Add(new XLStyle(this, 1, 42, 0xfff5, 4));
            _styles.Add(new XLStyle(this, 1, 9, 0xfff5, 4));

            _sst.Clear();

            List<Token> tokens = new List<Token>();
            short idx = 0;
            // One external-sheet entry is added per visible sheet, numbered consecutively from 0,
            // before the 3D references below add theirs.
            _extSheets.Clear();
            for (int i = 0; i < Sheets.Count; i++)
            {
                if (Sheets[i].Visible)
                {
                    BiffExtSheet.Add(this, idx); // dummy
                    idx++;
                }
            }

            var selIdxs = Sheets._selectedIndexes;
            for (int i = 0; i < selIdxs.Count; i++)
            {
                // A selected sheet that is hidden is deselected and replaced by the first visible
                // sheet after it or, when none follows, by the last visible sheet: with sheets 0
                // and 2 visible and 1 hidden, selecting 1 becomes selecting 2.
                int idx_sel = selIdxs[i];
                if (idx_sel > -1 && idx_sel < Sheets.Count && !Sheets[idx_sel].Visible)
                {
                    Sheets._selectedIndexes.Remove(idx_sel);
                    int toadd = -1;
                    for (int j = 0; j < Sheets.Count; j++)
                    {
                        if (Sheets[j].Visible)
                        {
                            toadd = j;
                            if (j > idx_sel)
                                break;
                        }
                    }
                    if (toadd >= 0)
                        Sheets.AddSelected(toadd);
                }
            }

            // The first displayed sheet follows the same rule; when no sheet is visible the search
            // leaves -1.
            int first_ix = Sheets.FirstIndex;
            if (first_ix > -1 && first_ix < Sheets.Count && !Sheets[first_ix].Visible)
            {
                int toadd = -1;
                for (int j = 0; j < Sheets.Count; j++)
                {
                    if (Sheets[j].Visible)
                    {
                        toadd = j;
                        if (j > first_ix)
                            break;
                    }
                }
                Sheets.FirstIndex = toadd;
            }

            foreach (XLSheet sh in _sheets)
            {
                // Each visible or hidden sheet gets its own Prepare, and the rest of the loop
                // always uses the last entry, the one for the current sheet.
                if (prepares != null)
                    prepares.Add(new OpenXmlWriter.Prepare(sh));

                XLPrintSettings printSettings = sh.PrintSettings;
                if (printSettings != null)
                {
                    // Header and footer pictures are named with a position code, L, C or R
                    // followed by H or F, unless their name already starts with it, and are
                    // attached to the sheet.
                    if (printSettings.HeaderPictureLeft is XLPictureShape)
                        SetToPicture((XLPictureShape)printSettings.HeaderPictureLeft, sh, "LH");
                    if (printSettings.HeaderPictureCenter is XLPictureShape)
                        SetToPicture((XLPictureShape)printSettings.HeaderPictureCenter, sh, "CH");
                    if (printSettings.HeaderPictureRight is XLPictureShape)
                        SetToPicture((XLPictureShape)printSettings.HeaderPictureRight, sh, "RH");
                    if (printSettings.FooterPictureLeft is XLPictureShape)
                        SetToPicture((XLPictureShape)printSettings.FooterPictureLeft, sh, "LF");
                    if (printSettings.FooterPictureCenter is XLPictureShape)
                        SetToPicture((XLPictureShape)printSettings.FooterPictureCenter, sh, "CF");
                    if (printSettings.FooterPictureRight is XLPictureShape)
                        SetToPicture((XLPictureShape)printSettings.FooterPictureRight, sh, "RF");
                }

                if (sh.DataValidations.Count > 0)
                {
                    for (int i = 0; i < sh.DataValidations.Count; i++)
                    {
                        var dv = sh.DataValidations[i];
                        // A List validation is removed when its first formula fails to parse or
                        // names a sheet that is not in this book.
                        if (dv.ValidationType == XLValidationType.List)
                        {
                            bool wrongFormulaSheet = false;
                            try
                            {
                                BiffFormula fm = new BiffFormula(this);
                                fm.Text = dv.FirstFormula;
                                if (fm.Sheet != null)
                                    wrongFormulaSheet = Sheets.IndexOf(fm.Sheet) < 0;
                            }
                            catch
                            {
                                wrongFormulaSheet = true;
                            }
                            if (wrongFormulaSheet)
                                sh.DataValidations.RemoveAt(i);
                            // The loop stops at the first List validation it reaches, whether or
                            // not it was removed.
                            break;
                        }
                    }
                }

                foreach (XLComment com in sh.Comments)
                {
                    if (com.TextBox.Text.StartsWith("{\\rtf1"))
                    {
                        XLRichText rt = new XLRichText(this);
                        rt.Rtf = com.TextBox.Text;
                    }

                    var rect = com.TextBox.Rectangle;
                    // Comments without a box get a 2000 by 500 box placed from the column width
                    // and row height: a width of 1000 and a height of 300 give a box at 1100, 200.
                    if (rect.IsEmpty)
                    {
                        int colw = sh.GetColumnWidth(com.ColumnIndex);
                        int rowh = sh.GetRowHeight(com.RowIndex);
                        com.TextBox.Rectangle = new Rect(colw + 100, rowh - 100, 2000, 500);
                    }
                }

                // remove cell ranges which overlap later ones
                List<XLCellRange> rangeToRemove = new List<XLCellRange>();
                // A selected range is removed when any later range intersects it on both rows and
                // columns, bounds inclusive: A1:B2 followed by B2:C3 drops A1:B2.
                for (int i = 0; i < sh.SelectedCells.Count; i++)
                {
                    XLCellRange r1 = sh.SelectedCells[i];
                    for (int j = i + 1; j < sh.SelectedCells.Count; j++)
                    {
                        XLCellRange r2 = sh.SelectedCells[j];
                        if (r2.RowFrom <= r1.RowTo &&
                            r2.RowTo >= r1.RowFrom &&
                            r2.ColumnFrom <= r1.ColumnTo &&
                            r2.ColumnTo >= r1.ColumnFrom)
                        {
                            rangeToRemove.Insert(0, r1);
                            break;
                        }
                    }
                }
                foreach (XLCellRange r in rangeToRemove)
                {
                    sh.SelectedCells.Remove(r);
                }

                // columns
                int topLevel = -1;
                // Hides the members of collapsed column groups; topLevel holds the outline level
                // of the open collapsed group, or -1 when none is open.
                for (int i = 0; i < sh.Columns.Count; i++)
                {
                    XLColumn c = sh.Columns[i];
                    if (c != null)
                    {
                        // A column at or below the group's level closes the group; deeper columns
                        // inside it are hidden.
                        if (c.OutlineLevel <= topLevel)
                        {
                            topLevel = -1;
                        }
                        else if (topLevel >= 0)
                        {
                            c.Visible = false;
                        }
                        if (topLevel == -1 && c.Collapsed)
                        {
                            topLevel = c.OutlineLevel;
                            // With summary columns on the right, the collapsed column ends its
                            // group, so the deeper columns before it are hidden instead: levels
                            // 0,1,1 then a collapsed 0 hide columns 1 and 2 and stop at column 0.
                            if (sh.OutlinesRight)
                            {
                                // need to hide previous columns
                                int c2 = i;
                                while (--c2 >= 0)
                                {
                                    XLColumn cc = sh.Columns[c2];
                                    if (cc != null && cc.OutlineLevel > topLevel)
                                    {
                                        cc.Visible = false;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                topLevel = -1;
                            }
                        }

                        // Registers the column style in the style table; the index itself is not
                        // needed here.
                        GetStyleIndex(c.Style);

                        if (prepares != null && c.PageBreak)
                        {
                            prepares[prepares.Count - 1].ColBreaks.Add(i);
                        }
                    }
                }

                // rows
                for (int i = 0; i < sh.Rows.Count; i++)
                {
                    XLRow r = sh.Rows[i];
                    if (r != null)
                    {
                        // Rows use the same collapse rules, with OutlinesBelow playing the role of
                        // OutlinesRight; topLevel carries over from the column pass.
                        if (r.OutlineLevel <= topLevel)
                        {
                            topLevel = -1;
                        }
                        else if (topLevel >= 0)
                        {
                            r.Visible = false;
                        }
                        if (topLevel == -1 && r.Collapsed)
                        {
                            topLevel = r.OutlineLevel;
                            if (sh.OutlinesBelow)
                            {
                                // need to hide previous rows
                                int r2 = i;
                                while (--r2 >= 0)
                                {
                                    XLRow rr = sh.Rows[r2];
                                    if (rr != null && rr.OutlineLevel > topLevel)
                                    {
                                        rr.Visible = false;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                topLevel = -1;
                            }
                        }

                        if (prepares != null && r.PageBreak)
                        {
                            prepares[prepares.Count - 1].RowBreaks.Add(i);
                        }

                        int rc = r._cells != null ? r._cells.Count : 0;
                        // Rows with no cells, no style, default height and visible need nothing
                        // written and are skipped.
                        if (rc == 0 && r._style == null && r.Height == -1 && r.Visible)
                            continue;

                        if (r._style != null)
                            GetStyleIndex(r.Style);

                        // min starts above any cell index and max at 0; they end as the first and
                        // last columns holding content.
                        int min = rc;
                        int max = 0;
                        for (int j = 0; j < rc; j++)
                        {
							XLCell c = sh.GetCell(i, j);
                            if (c != null)
                            {
                                if (c._value != null)
                                {
                                    if (c._value is string || c._value is StringBuilder)
                                    {
                                        if (c._value.ToString().Length > 0)
                                        {
                                            string str = c._value.ToString();
                                            // For rich text with a horizontal alignment other than
                                            // General, the cell style takes that alignment when
                                            // its enum value is higher than the style's current
                                            // one, creating a style when the cell has none.
                                            if (str.StartsWith("{\\rtf1"))
                                            {
                                                XLRichText rt = new XLRichText(this);
                                                rt.Rtf = str;
                                                if (rt.Aligment != XLAlignHorzEnum.General)
                                                {
                                                    if (c.Style == null)
                                                        c.Style = new XLStyle(this);
                                                    if (rt.Aligment > c.Style.AlignHorz)
                                                        c.Style.AlignHorz = rt.Aligment;
                                                }
                                            }
                                            // Each non-empty string value, rich text included, is
                                            // added to the shared string table.
                                            _sst.Add(str);
                                        }
                                    }
                                }
                                GetStyleIndex(c.Style);
                                // Cell values that are shapes or bitmaps are added as sheet
                                // shapes; the Tag set to the font list marks them so FinishSave
                                // can remove them after writing.
                                if (c._value is XLShape)
                                {
                                    XLShape sp = ((XLShape)c._value).Clone();
                                    sp.Tag = _fonts;
                                    // A cloned shape still at row 0, column 0 is placed at the
                                    // cell holding it.
                                    if (sp._row == 0 && sp._col == 0)
                                    {
                                        sp._row = i;
                                        sp._col = j;
                                    }
                                    sh.Shapes.Add(sp);
                                }
                                else if (c._value is C1Bitmap)
                                {
                                    XLPictureShape sp = new XLPictureShape((C1Bitmap)c._value);
                                    sp.Tag = _fonts;
                                    sp._row = i;
                                    sp._col = j;
                                    sh.Shapes.Add(sp);
                                }
                                else if (c._value is WriteableBitmap)
                                {
                                    XLPictureShape sp = new XLPictureShape((WriteableBitmap)c._value);
                                    sp.Tag = _fonts;
                                    sp._row = i;
                                    sp._col = j;
                                    sh.Shapes.Add(sp);
                                }

                                // This branch runs only when no prepare list was passed; it
                                // collects 3D references so they can get external-sheet entries
                                // below.
                                if (prepares == null && c._formula != null)
                                {
                                    if (c._formula.Sheet == null)
                                        c._formula.Sheet = sh;
                                    if (!c._formula.HasTokens)
                                    {
                                        try
                                        {
                                            c._formula.Text = (string)c._formula.Value;
                                        }
                                        catch
                                        {
                                            // A formula whose text cannot be parsed is dropped,
                                            // and continue skips the rest of this cell, including
                                            // the extent update.
                                            c._formula = null;
                                            continue;
                                        }
                                    }
                                    if (c._formula.HasTokens)
                                    {
                                        foreach (Token t in c._formula.Tokens)
                                        {
                                            if (t is Reference3DToken)
                                            {
                                                tokens.Add(t);
                                            }
                                        }
                                    }
                                }

                                if (prepares != null)
                                {
                                    object val = c._value;
                                    var prep = prepares[prepares.Count - 1];
                                    // A cell counts towards the extents when it has a non-picture
                                    // value, a hyperlink, a formula, or a style that is not a
                                    // style record.
                                    if ((val != null && !(val is XLPictureShape || val is C1Bitmap || val is WriteableBitmap)) || (c.Hyperlink != null || c._formula != null || (c.Style != null && !c.Style.IsStyleXF)))
                                    {
                                        if (i < prep.MinRow)
                                            prep.MinRow = i;
                                        if (j < prep.MinCol)
                                            prep.MinCol = j;
                                        if (i > prep.MaxRow)
                                            prep.MaxRow = i;
                                        if (j > prep.MaxCol)
                                            prep.MaxCol = j;

                                        if (j < min)
                                            min = j;
                                        if (j > max)
                                            max = j;
                                    }
                                }
                            }
                        }
                        // With no counted cell, min stays above max; for example 5 cells give min
                        // 5 and max 0, and both end as 0.
                        if (min > max)
                            min = max;
                        if (prepares != null)
                        {
                            // Records the first and last counted column for this row in the
                            // sheet's Prepare.
                            prepares[prepares.Count - 1].Extrimes.Add(new OpenXmlWriter.Extreme(i, min, max));
                        }
                    }
                }
                // Done is called after all rows and columns of the sheet have been processed.
                if (prepares != null)
                    prepares[prepares.Count - 1].Done();
            }

            foreach (Token t in tokens)
            {
                // The list holds only tokens that are Reference3DToken, so an Area3DToken here is
                // one too and must be tested first; otherwise it would take the single-sheet
                // branch.
                if (t is Area3DToken)
                {
                    Area3DToken t3d = (Area3DToken)t;
                    t3d.ExtSheetIndex = BiffExtSheet.Add(this, t3d.SheetIndex, t3d.SheetIndexLast);
                }
                else if (t is Reference3DToken)
                {
                    Reference3DToken t3d = (Reference3DToken)t;
                    t3d.ExtSheetIndex = BiffExtSheet.Add(this, t3d.SheetIndex);
                }
            }

            // Every named range gets an external-sheet entry for its sheet span.
            foreach (XLNamedRange nr in NamedRanges)
            {
                foreach (var range in nr.CellRanges)
                {
                    range.ExtSheetIndex = BiffExtSheet.Add(this, range.SheetFrom, range.SheetTo);
                }
            }

            if (useProgress)
                OnProgress(1.0f);
        }

        private void FinishSave()
        {
            // Clear keeps the same list object, so the Tag comparison below still matches shapes
            // tagged in StartSave.
            _fonts.Clear();
            _formats.Clear();
            _sst.Clear();
            _styles.Clear();
            foreach (XLSheet sh in _sheets)
            {
                for (int i = 0; i < sh.Shapes.Count; i++)
                {
                    if (sh.Shapes[i].Tag == _fonts)
                    {
                        // Stepping i back after removal keeps the next shape from being skipped.
                        sh.Shapes.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Formulas are processed after the tables are emptied, as at the end of a load.
            _formulas.Fill(null);
            if (UseProgress)
                OnProgress(100.0f);
        }

        /// <summary>
        /// Returns the table index of an equal style, appending the style when none matches; a null
        /// style maps to 0.
        /// </summary>
        internal int GetStyleIndex(XLStyle style)
        {
            int ret = GetExistingStyleIndex(style);
            if (ret >= 0 && ret < _styles.Count)
            {
                // A reused style other than index 0 is marked as a cell style, which later counts
                // the cell towards the sheet extents.
                if (ret > 0)
                    _styles[ret].IsStyleXF = false;
                return ret;
            }
            else
            {
                _styles.Add(style);
                return _styles.Count - 1;
            }
        }

        private int GetExistingStyleIndex(XLStyle style)
        {
            if (style == null)
                return 0;

            // Indexes inside the style are refreshed against this book before its UniqueCode is
            // looked up, so styles with equal content share one table entry.
            style.UpdateIndexes(this);
            return _styles.GetIndex(style.UniqueCode);
        }
        #endregion

        /// <summary>
        /// Gives a header or footer picture its position code as name unless the name already
        /// starts with it, and attaches the picture to the sheet.
        /// </summary>
        private static void SetToPicture(XLPictureShape picture, XLSheet sheet, string name)
        {
            if (!picture.Name.StartsWith(name))
                picture.Name = name;
            picture._sheet = sheet;
        }

        #endregion
    }
}
