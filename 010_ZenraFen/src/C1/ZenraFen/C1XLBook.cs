/*
 * Holds a spreadsheet workbook in memory and reads or writes it as a BIFF8 compound file, an Open
 * XML package or CSV. The workbook's state is its sheets, styles, fonts, number formats, shared
 * strings, palettes, named ranges and preserved raw records. A load starts with BeginLoad, which
 * resets every table, then ReadBiffStream or OpenXmlReader fills them, and EndLoad empties the
 * decoding tables once sheets are filled. A save first runs ValidBookForSheet, which rebuilds
 * fonts, formats, built-in styles, shared strings and extern sheet entries from the cells; a
 * writer then serializes them, and ClearAfterSave empties those tables again. Palette, theme
 * colour and DPI helpers convert between colours, indices, pixels, twips and column widths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using C1.Util.Licensing;
using C1.Win.Bitmap;
using C1.Win.Localization;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a binary Excel?file.
	/// </summary>
	[ToolboxBitmap(typeof(C1XLBook), "C1XLBook.png")]
	[LicenseProvider(typeof(LicenseProvider))]
	[Designer(typeof(XLBookDesigner))]
	[Obsolete("This library is obsolete. Please use ZenraFen for .NET Standard instead.")]
    public class C1XLBook :  System.ComponentModel.Component, ICloneable
	{
		#region Constant declarations

		/// <summary>
		/// Backing collection for Sheets. ResetState replaces it, and Clone gives the copy its own
		/// through Sheets.Clone.
		/// </summary>
		internal XLSheetCollection SheetStore;
        internal Dictionary<Int16, string> NumberFormats;
        /// <summary>
        /// On save, ValidBookForSheet resets this table and adds every non-empty text cell value to
        /// it. WriteBiffStream writes it only when TotalCount is above zero.
        /// </summary>
        internal SharedStringTable SharedStrings;
        /// <summary>
        /// Styles are looked up by each style's _FormatFlag key (see GetStyleIndex), so styles with
        /// the same key share one index. The list is rebuilt for every save and emptied after a
        /// load and after a save.
        /// </summary>
        internal StyleIndexMap Styles;
        /// <summary>
        /// Filled from Style records while loading and with six fixed entries by ValidBookForSheet
        /// before saving. WriteBiffStream writes these entries right after the XF records.
        /// </summary>
        internal List<SellaRexRecord> SellaRexRecords;
        /// <summary>
        /// Extern sheet entries read from ExternSheet records. ValidBookForSheet clears the list
        /// and refills it through ExternSheet.FindOrAdd, first with one entry per visible sheet and
        /// then with formula and name references.
        /// </summary>
        internal List<ExternSheet> ExtraEntries;
        /// <summary>
        /// Items read from ExternName records. WriteBiffStream writes each one back, preceded by
        /// its own SupBook record when RequiresAddInSupBook is set.
        /// </summary>
        internal List<DrawingRecord2> DrawingRecords;
        /// <summary>
        /// Font table in file order. During a BIFF load the fifth font is stored twice so later
        /// indices line up. During a save it starts with the default font five times, and
        /// WriteBiffStream skips index 4. The list instance also marks temporary shapes through
        /// their _owner field.
        /// </summary>
        internal FontCollection FontSettingsList;
        internal FontInfo DefaultFontSettings;
        /// <summary>
        /// Average character width of the default font times 20, set by SetDefaultStyle. CharWidth
        /// and the column-width conversions read it. A value of 0 means no font has been measured
        /// yet.
        /// </summary>
        internal int DefaultCharWidth;
        internal string AuthorName;
        internal CalculationMode CalcMode;
        internal bool Uses1904Dates;
        internal bool SystemColorsUnavailable;
        internal CompatibilityMode CompatLevel;
        internal bool PreserveFormulas;
        /// <summary>
        /// Raw Xct and Crn records kept from a load. RemoveInvalidExternRecords drops groups that
        /// point at missing sheets, and the records are written back only while KeepFormulas is
        /// true.
        /// </summary>
        private RecordList _externRecords;
        /// <summary>
        /// Workbook-level records kept exactly as read, such as interface, book extension, theme
        /// and XML map records; null when there are none. When OpaqueCopy is false, FlushOpaqueCopy
        /// appends regenerated drawing records to it before writing.
        /// </summary>
        private RecordList _opaqueStreamList;
        /// <summary>
        /// Record lists of chart substreams, one per chart found. They are collected so the chart
        /// records are kept after chart sheets leave SheetStore.
        /// </summary>
        private List<RecordList> _hiddenSheetRecords;
        /// <summary>
        /// Null when the file had no XML map. An XmlMap record sets it to empty, and LoadBiff8 then
        /// replaces it with the XML stream text. A BIFF save writes it back as an XML storage
        /// stream only when it is not empty.
        /// </summary>
        private string _xmlStreamText;
        /// <summary>
        /// True from BeginLoad until EndLoad and exposed as IsLoading. A BIFF load with fillSheets
        /// false never reaches EndLoad, so the flag stays true.
        /// </summary>
        internal bool LoadInProgress;
        /// <summary>
        /// List separator set by the user. When it is null or empty, ListSeparator falls back to
        /// the current culture.
        /// </summary>
        internal string ListSeparatorOverride;
        internal List<Image> Images;
        internal List<Image> BackgroundImages;
        /// <summary>
        /// Theme palettes keyed by palette id, read through GetPalette and written through
        /// SetPalette. They are separate from the indexed colour list _palette.
        /// </summary>
        private Dictionary<string, Color[]> _palettes;
        /// <summary>
        /// Maps a script code to a fallback font. EnsureFontMaps builds it lazily from the third
        /// column of its table, or from the second column when the third is empty.
        /// </summary>
        private Dictionary<string, string> _eastAsianFonts;
        /// <summary>
        /// Maps a script code to a default font. EnsureFontMaps builds it lazily from the second
        /// column of its table.
        /// </summary>
        private Dictionary<string, string> _westernFonts;
		internal XLNamedRangeCollection NamedRangeStore;
        internal ObjectCache ObjectCacheStore;

		/// <summary>
		/// Number format ids at or above this value are written as Format records by
		/// WriteBiffStream. Lower ids are not written.
		/// </summary>
		internal const int FirstCustomFormatIndex = 176;
		internal const int ExtendedFlags = 8224;
		internal const bool ValidateOnLoad = true;

        #endregion

        #region Fileds declarations
        private C1.ZenraFen.FileFormat _format;

        private long _fileSize;

        /// <summary>
        /// Static, so one value is shared by every book. GetScreenDpi caches it on first use and
        /// SetDpi can replace it. An X of 0 means the DPI has not been detected yet.
        /// </summary>
        private static PointF _dpi;
        private string _codeName;
        private Guid _documentId;
        private byte[] _customBytes;

        /// <summary>
        /// Indexed colour list. When it is not empty, its first eight entries are the fixed colours
        /// that SetPaletteColors adds or checks, and only the entries after them go into a Palette
        /// record.
        /// </summary>
        private List<Color> _palette = new List<Color>();

        /// <summary>
        /// Last rounded percentage sent by ReportProgress. A value of -1 means nothing has been
        /// reported yet in the current operation.
        /// </summary>
        internal int ProgressPercent = -1;

        internal Dictionary<string, byte[]> EmbeddedParts = new Dictionary<string, byte[]>();

		#endregion  
  
		#region Start Constructor,Destructor and Operator overload
  
		public C1XLBook()
		{
            // ProviderInfo.Validate runs first. Clear then builds the default book with one sheet.
            ProviderInfo.Validate(typeof(C1XLBook), this);
			Clear();
            // Sets defaults that ResetState does not touch: formulas are kept, temporary storage
            // is on for xlsx saves and Open XML is the current format.
            PreserveFormulas = true;
            UseTempStorage = true;
            Format = FileFormat.OpenXml;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1XLBook(string runtimeKey)
		{
			// Builds the same empty one-sheet book and applies the same defaults as the
			// parameterless constructor does after its validation call.
			Clear();
			PreserveFormulas =  true;
            UseTempStorage = true;
            Format = FileFormat.OpenXml;
        }

		/// <summary>
		/// This method returns information about the C1XLBook component.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{ ProviderInfo.ShowAboutBox(this);
		}
        #endregion

        #region Public property

        /// <summary>
		/// Gets a collection of worksheets for the file.
		/// </summary>
		[Browsable(false)]
		public XLSheetCollection Sheets
		{
			get
			{
				return SheetStore;
			}
        }

		/// <summary>
		/// Gets or sets a default workbook font.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font DefaultFont
		{
			get 
			{
                return DefaultFontSettings.Font;
			}
			set 
			{
                // A null font is replaced by Arial 10 before it is wrapped in a FontInfo with
                // black colour.
                if (value == null)
                    value = new Font("Arial", 10);
                SetDefaultStyle(FontInfo.FromFont(value, Color.Black));
            }
		}
        /// <summary>
        /// Makes fmt the default font and recomputes DefaultCharWidth from it. If the book already
        /// had a measured width and the width changes, it also rescales column widths and moves
        /// cells that used the old default font onto the new one.
        /// </summary>
        void SetDefaultStyle(FontInfo fmt)
        {
            FontInfo oldFormat = this.DefaultFontSettings;
            this.DefaultFontSettings = fmt;
            PointF dpi = GetScreenDpi();
            int oldRealWidth = this.DefaultCharWidth;
            // Sample text of twenty characters. Its measured width divided by the length and
            // multiplied by 20 gives the average character width in twentieths. Example: a
            // measured width of 140 gives 20*140/20 = 140, which is 7 per character times 20.
            string excelDefaultString = "1234567890xxxxxxx0XX";
            try
            {
                // Get the size of the string in the default font
                float textWidth = fmt.MeasureString(excelDefaultString).Width;
                // Calculate the char unit: 1/20th of char-width
                this.DefaultCharWidth = (int)(20*textWidth / excelDefaultString.Length);
            }
            catch
            {
                // Fallback when measuring throws: an estimate from the point size and the
                // horizontal DPI. Example: 10 pt at 96 DPI gives 10*(960+96)/100 = 105.6,
                // truncated to 105.
                this.DefaultCharWidth = (int)(fmt.PointSize * (960 + dpi.X) / 100);
            }
            // Resize columns.
            if (oldRealWidth > 0 && oldRealWidth != DefaultCharWidth)
            {
                foreach (XLSheet sheet in this.Sheets)
                {
                    for (int i = 0; i < sheet.Columns.Count; i++)
                    {
                        int width = sheet.Columns[i]._width;

                        if (width > 0)
                        {
                            // Scales each positive width by old width over new width in integer
                            // arithmetic, so columns keep their size. Example: width 2560 with old
                            // 140 and new 160 becomes 2560*140/160 = 2240. Widths of 0 or less are
                            // left unchanged.
                            sheet.Columns[i]._width = width * oldRealWidth / DefaultCharWidth;
                        }
                    }

                    // Visits every row, but for each row only column indices below Columns.Count.
                    // A cell whose style font equals the previous default font is switched to the
                    // new default font.
                    for (int i = 0; i < sheet.Rows.Count; i++)
                    {
                        for (int j = 0; j < sheet.Columns.Count; j++)
                        {
                            XLCell cell = sheet[i, j];
                            if (cell != null)
                            {
                                XLStyle style = cell.Style;
                                if (style != null && style.Font == oldFormat.Font)
                                {
                                    style.Font = DefaultFontSettings.Font;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Gets or sets whether the component should preserve formulas when loading and saving XLS/XLSX files.
        /// </summary>
        [C1Description(typeof(DesignStrings), "C1XLBook.KeepFormulas", "Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.")]
        [DefaultValue(true)]
        public bool KeepFormulas
        {
            get
            {
                return PreserveFormulas;
            }
            set
            {
                PreserveFormulas = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the component should copy non-main BIFF records as opaque
        /// when loading and saving XLS files.
        /// </summary>
        [C1Description(typeof(DesignStrings), "C1XLBook.OpaqueCopy", "Specifies whether the component should copy non-main BIFF records as opaque when loading and saving XLS files.")]
        [DefaultValue(false)]
        public bool OpaqueCopy { get; set; }

		/// <summary>
		/// Clears all data and initializes a book with default values
		/// acts similar to “New” command in Excel
		/// </summary>
		public void Clear()
		{
			// ResetState leaves SheetStore empty, so one empty sheet is added afterwards.
			ResetState();
            Sheets.Add();
        }

        /// <summary>
        /// Clears preserved records to force regeneration.
        /// </summary>
        public void ClearOpaqueData()
        {
            // With the book-level list and each sheet's preserved stream cleared, the next BIFF
            // save has no loaded records to copy. FlushOpaqueCopy starts again from an empty list.
            _opaqueStreamList = null;
            foreach (XLSheet sheet in SheetStore)
            {
                sheet._opaqueSheetStreamList = null;
            }
        }
		#endregion
		#region Source Property

        /// <summary>
        /// Gets or sets the creator of the document.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Author
        {
            get 
    		{
                return AuthorName;
    		}
            set 
    		{
                AuthorName = value;
            }
        }

        /// <summary>
        /// Specifies the separator for sets the data in a format readable by humans.
        /// System.Globalization.TextInfo.ListSeparator is the default.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ListSeparator
        {
            get
            {
                // A null or empty override falls back to the current culture. The culture is read
                // again on every call, so later culture changes are picked up.
                if (!string.IsNullOrEmpty(ListSeparatorOverride))
                {
                    return ListSeparatorOverride;
                }

                return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            set
            {
                ListSeparatorOverride = value;
            }
        }

        /// <summary>
        /// If true, then fixed default unicode encoding when csv, text or dat file saved.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseDefaultCsvEncoding { get; set; }

        /// <summary>
        /// If true, then generates a temporary data when a xlsx file saved.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseTempStorage { get; set; }

        /// <summary>
        /// Indicates how formulas have to calculate.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalculationMode CalculationMode
        {
            get { return CalcMode; }
            set { CalcMode = value; }
        }

		/// <summary>
		/// A collection of defined ranges of cells in worksheets in this workbook.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XLNamedRangeCollection NamedRanges
		{
			get
			{
				return NamedRangeStore;
			}
		}

        /// <summary>
        /// Gets or sets the current palette of this workbook.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color[] Palette
        {
            get
            {
                // Returns a new array on each read, so editing it does not change the book. Assign
                // to Palette to apply changes.
                return _palette.ToArray();
            }
            set
            {
                // Passes startFromIndex0 as true. A value that already begins with the eight fixed
                // colours is kept as it is; any other value gets them added in front (see
                // SetPaletteColors).
                SetPaletteColors(value, true);
            }
        }

		/// <summary>
		/// Gets or sets R1C1 reference mode style.
		/// Set it true to use mode R1C1 style reference.
		/// Set it false to use mode A1 style reference.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XLReferenceMode ReferenceMode { get; set; }

        /// <summary>
        /// Returns true when importing from file is still on going.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsLoading
        {
            get { return LoadInProgress; }
        }

        /// <summary>
        /// Determines the limits on sheet size and the number of styles allowed per workbook.
        /// </summary>
        [C1Description(typeof(DesignStrings), "C1XLBook.CompatibilityMode", "Determines the limits on sheet size and the number of styles allowed per workbook.")]
        [DefaultValue(C1.ZenraFen.CompatibilityMode.Excel2003)]
        public CompatibilityMode CompatibilityMode
        {
            get { return CompatLevel; }
            set { CompatLevel = value; }
        }

        internal FileFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// The row, column and style limits for the current CompatibilityMode come from the static
        /// tables below.
        /// </summary>
        internal int MaxRowCount
        {
            get { return GetMaxRows(this.CompatibilityMode); }
        }

        internal int MaxColumnCount
        {
            get { return GetMaxColumns(this.CompatibilityMode); }
        }

        internal int MaxStyleCount
        {
            get { return MaxStyleDefaultCount(this.CompatibilityMode); }
        }

        /// <summary>
        /// Modes not listed fall through to default and get the Excel2007 values. NoLimits uses
        /// 1073741824 for rows, columns and styles alike.
        /// </summary>
        internal static int GetMaxRows(CompatibilityMode cm)
        {
            switch (cm)
            {
                case CompatibilityMode.NoLimits:
                    return 1073741824;
                case CompatibilityMode.Excel2003:
                    return 65536;
                case CompatibilityMode.Excel2007:
                default:
                    return 1048576;
            }
        }

        internal static int GetMaxColumns(CompatibilityMode cm)
        {
            switch (cm)
            {
                case CompatibilityMode.NoLimits:
                    return 1073741824;
                case CompatibilityMode.Excel2003:
                    return 256;
                case CompatibilityMode.Excel2007:
                default:
                    return 18278;
            }
        }

        private static int MaxStyleDefaultCount(CompatibilityMode cm)
        {
            switch (cm)
            {
                case CompatibilityMode.NoLimits:
                    return 1073741824;
                case CompatibilityMode.Excel2003:
                    return 4050;
                case CompatibilityMode.Excel2007:
                default:
                    return 65536;
            }
        }

        private bool ValidateMaxLimits(CompatibilityMode compatibilityMode)
        {
            return ValidateMaxLimits(GetMaxRows(compatibilityMode), GetMaxColumns(compatibilityMode), MaxStyleDefaultCount(compatibilityMode));
        }

        /// <summary>
        /// Checks the style count first, then each sheet's row and column counts. It throws
        /// ArgumentException at the first limit exceeded and returns true when none is exceeded.
        /// </summary>
        private bool ValidateMaxLimits(int maxRow, int maxCol, int maxStyle)
        {
            if (Styles.Count > maxStyle)
                throw new ArgumentException(Strings.CannotSaveBookTooManyStyles);

            foreach (XLSheet sheet in Sheets)
            {
                if (sheet.Rows.Count > maxRow)
                    throw new ArgumentException(Strings.CannotSaveBookTooManyRows);
                if (sheet.Columns.Count > maxCol)
                    throw new ArgumentException(Strings.CannotSaveBookTooManyCols);
            }
            return true;
        }

        /// <summary>Ensure that we can save with these compatibility constraints</summary>
        private bool CanSave(FileFormat format)
        {
            // The book's own mode only matters when it is NoLimits. Otherwise the target format
            // decides the limits: a format whose underlying value is below 2 uses the mode with
            // underlying value 0, and any other format uses the mode with value 1.
            CompatibilityMode cm = this.CompatibilityMode;
            if (cm != CompatibilityMode.NoLimits)
            {
                int minCM = ((int)format < 2 ? 0 : 1);
                cm = (CompatibilityMode)minCM;
            }
            return ValidateMaxLimits(cm);
        }

        #endregion

        #region Public property project content
        /// <summary>
        /// Filled lazily: the first read builds both maps through EnsureFontMaps. Assigning an
        /// empty dictionary makes the next read rebuild it.
        /// </summary>
        internal Dictionary<string, string> FontFallbacksMap { 
            get
            {
                EnsureFontMaps();
                return _eastAsianFonts;
            }
            set { _eastAsianFonts = value; } 
        }

        internal Dictionary<string, string> ScriptFontDefaultsMap
        {
            get
            {
                EnsureFontMaps();
                return _westernFonts;
            }
            set { _westernFonts = value; }
        }

        /// <summary>
        /// Returns at once when both maps already have entries; otherwise it fills each map that is
        /// null or empty from the table below. Example: for "Thai" the script-default map gets
        /// "Angsana New" and the fallback map gets "Cordia New". For "Arab" they get "Times New
        /// Roman" and "Arial". A row whose third column is empty repeats the second column in the
        /// fallback map.
        /// </summary>
        internal void EnsureFontMaps()
        {
            if (_eastAsianFonts != null && _eastAsianFonts.Count > 0
                && _westernFonts != null && _westernFonts.Count > 0)
            {
                return;
            }
            string[,] fontValues = new string[,]
        {
            { "Grek"  , string.Empty  , string.Empty},
            { "Cyrl"  , string.Empty  , string.Empty},
            { "Jpan"  , "ＭＳ Ｐゴシック" , string.Empty},
            { "Hang"  , "맑은 고딕"        , string.Empty},
            { "Hans"  , "宋体"          , string.Empty},
            { "Hant"  , "微軟正黑體"       , "新細明體" },
            { "Arab"  , "Times New Roman", "Arial"   },
            { "Hebr"  , "Times New Roman", "Arial"   },
            { "Thai"  , "Angsana New"    , "Cordia New"},
            { "Ethi"  , "Nyala"          , string.Empty },
            { "Beng"  , "Vrinda"         , string.Empty},
            { "Gujr"  , "Shruti"         , string.Empty},
            { "Khmr"  , "MoolBoran"      , "DaunPenh"  },
            { "Knda"  , "Tunga"          , string.Empty},
            { "Guru"  , "Raavi"          , string.Empty},
            { "Cans"  , "Euphemia"       , string.Empty},
            { "Cher"  , "Plantagenet Cherokee",string.Empty},
            { "Yiii"  , "Microsoft Yi Baiti" , string.Empty},
            { "Tibt"  , "Microsoft Himalaya" , string.Empty},
            { "Thaa"  , "MV Boli"            , string.Empty},
            { "Deva"  , "Mangal"             , string.Empty},
            { "Telu"  , "Gautami"            , string.Empty},
            { "Taml"  , "Latha"              , string.Empty},
            { "Syrc"  , "Estrangelo Edessa"  , string.Empty},
            { "Orya"  , "Kalinga"            , string.Empty},
            { "Mlym"  , "Kartika"            , string.Empty},
            { "Laoo"  , "DokChampa"          , string.Empty},
            { "Sinh"  , "Iskoola Pota"       , string.Empty},
            { "Mong"  , "Mongolian Baiti"    , string.Empty},
            { "Viet"  , "Times New Roman", "Arial"   }                                                                                          
        };
            // Each map is rebuilt only when it is missing or empty. A map set through its property
            // is kept while the other one is regenerated.
            if (_westernFonts == null || _westernFonts.Count == 0)
            {
                _westernFonts = new Dictionary<string, string>();
                for (int i = 0; i < fontValues.GetLength(0); i++)
                {
                    _westernFonts.Add(fontValues[i, 0], fontValues[i, 1]);
                }
            }
            if (_eastAsianFonts == null || _eastAsianFonts.Count == 0)
            {
                _eastAsianFonts = new Dictionary<string, string>();
                for (int i = 0; i < fontValues.GetLength(0); i++)
                {
                    _eastAsianFonts.Add(fontValues[i, 0], string.IsNullOrEmpty(fontValues[i, 2]) ? fontValues[i, 1] : fontValues[i, 2]);
                }
            }
        }

        internal string DefaultPaletteName
        {
            get {
                // Uses the first key the dictionary enumerates. When no palette has been stored,
                // the name is "Office".
                if(_palettes.Count>0)
                {
                    foreach (string key in _palettes.Keys)
                    {
                        return key;
                    }
                }
                return "Office";
            }
        }

        internal Color[] GetPalette(string paletteId)
        {
            // An unknown, empty or null id, or an id stored with a null array, resolves to
            // XLStyle.DefaultPalette. A stored array is returned itself, not a copy.
            if (!string.IsNullOrEmpty(paletteId) && _palettes.ContainsKey(paletteId) && _palettes[paletteId] != null)
            {
                return _palettes[paletteId];
            }
            return XLStyle.DefaultPalette;
        }

        /// <summary>
        /// A null palette stores the default palette. Otherwise a new array with one slot per
        /// default-palette entry is filled position by position from the given palette. An existing
        /// id is overwritten and a new id is added.
        /// </summary>
        internal void SetPalette(string paletteId, Color[] palette)
        {
            Color[] defaultPalette = XLStyle.DefaultPalette;
            if (palette == null)
            {
                palette = defaultPalette;
            }
            else
            {
                List<Color> resultList = new List<Color>();
                for (int i = 0; i < defaultPalette.Length;i++)
                {
                    if (i < palette.Length || XLStyle.IsEmptyColor(palette[i]))
                    {
                        resultList.Add(palette[i]);
                    }
                    else
                    {
                        resultList.Add(defaultPalette[i]);
                    }
                }
                palette = resultList.ToArray();
            }
            if (_palettes.ContainsKey(paletteId))
            {
                _palettes[paletteId] = palette;
            }
            else
            {
                _palettes.Add(paletteId, palette);
            }
        }

        internal Color GetColorByTheme(String name, string paletteId)
        {
            // Theme2ColorIndex maps the theme name to a slot, so an unknown name reads slot 0.
            int knownIndex = Theme2ColorIndex(name);
            Color[] colors = GetPalette(paletteId);
            return colors[knownIndex];
        }

        internal void SetColorByTheme(String name, string paletteId, Color value)
        {
            int knownIndex = Theme2ColorIndex(name);
            Color[] colors = this.GetPalette(paletteId);
            // Writes back through SetPalette only when the slot's colour actually changes.
            if (colors[knownIndex] != value)
            {
                colors[knownIndex] = value;
                SetPalette(paletteId, colors);
            }
        }

        internal Color GetThemeColorByIndex(int index)
        {
            return XLStyle.GetThemeColor(index, GetPalette(DefaultPaletteName));
        }

        /// <summary>
        /// Looks for a default-palette entry that color equals, or is a tint or shade of, and
        /// returns its index and the luminance offset. Entries are tried in order and the first hit
        /// ends the search.
        /// </summary>
        internal bool TryFindThemeColor(Color color,out int themeIndex,out double luminance)
        {
            luminance = 0;
            themeIndex = 0;
            Color[] defaultColors = GetPalette(DefaultPaletteName);
            for(int i = 0;i < defaultColors.Length;i ++)
            {
                if (color.Equals(defaultColors[i]))
                {
                    luminance = 0;
                    themeIndex = i;
                    return true;
                }
                // A colour with alpha below 255 carries its luminance in the alpha channel as l =
                // A/255 - 1; for example, A = 128 gives about -0.498. The entry matches when
                // XLStyle.GetBaseColor of the entry with that l equals color.
                if (color.A < 255)
                {
                    double l = color.A / 255.0 - 1;
                    if (XLStyle.GetBaseColor(defaultColors[i], l).Equals(color))
                    {
                        luminance = l;
                        themeIndex = i;
                        return !double.IsNaN(luminance);
                    }
                }
                else
                {
                    // For opaque colours, each channel's tint factor is 1 - (256 - value)/(256 -
                    // base). Example: base 0 and value 128 give 1 - 128/256 = 0.5. A negative
                    // factor, meaning darker than the base, fails the next test.
                    double r = 1 - (256.0 - color.R) / (256 - defaultColors[i].R);
                    double g = 1 - (256.0 - color.G) / (256 - defaultColors[i].G);
                    double b = 1 - (256.0 - color.B) / (256 - defaultColors[i].B);
                    
                    if ((r >= 0) && (g >= 0) && (b >= 0))
                    {
                        // Color delta
                        double dr = 0.5 / Math.Abs(1 + color.R - defaultColors[i].R);
                        double dg = 0.5 / Math.Abs(1 + color.G - defaultColors[i].G);
                        double db = 0.5 / Math.Abs(1 + color.B - defaultColors[i].B);
                        // dr, dg and db are tolerances that shrink as a channel moves away from
                        // its base. The three factors must agree within a third of each pair's
                        // summed tolerance. Example: base (0,0,0) and colour (128,128,128) give
                        // factors of 0.5 and tolerances of 0.5/129, so they match.
                        if (Math.Abs(r - g) < (dr + dg) / 3 && Math.Abs(g - b) < (dg + db) / 3 && Math.Abs(r - b) < (dr + db) / 3)
                        {
                            // Only channels more than four steps from the base, whose tolerance is
                            // under 0.1, are averaged into the luminance. In the example all three
                            // count, giving 0.5. If no channel counts, 0/0 yields NaN and the
                            // method returns false at this entry.
                            int count = 0;
                            double temp = 0;
                            if (dr < 0.1)
                            {
                                temp += r;
                                count++;
                            }
                            if (dg < 0.1)
                            {
                                temp += g;
                                count++;
                            }
                            if (db < 0.1)
                            {
                                temp += b;
                                count++;
                            }
                            luminance = temp / count;
                            themeIndex = i;
                            return !double.IsNaN(luminance);
                        }
                    }
                }
            }
            // No entry matched either exactly or as a tint, so both outputs stay 0.
            return false;
        }

        private static int Theme2ColorIndex(string name)
        {
            // The name is trimmed and lower-cased, so " Accent3" gives 6. Any name not listed,
            // including an empty one, falls back to slot 0, like "lt1".
            switch (name.Trim().ToLower())
            {
                case "window":
                case "lt1":
                case "bg1":
                    return 0;
                case "dk1":
                case "tx1":
                case "windowtext":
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
            return 0;
        }
        #endregion

        #region Private function

		#region Load and Save automation methods

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the specified file.
        /// </summary>
        /// <param name="fileName">A string expression that specifies a file name.</param>
        public void Load(string fileName)
        {
            // GetFormat picks the format from the file extension, and sheets are filled
            // immediately.
            Load(fileName, GetFormat(fileName), true);
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the specified file.
        /// </summary>
        /// <param name="fileName">A string expression that specifies a file name.</param>
        /// <param name="fillSheets">
        /// If true then all sheets will be created and marked as loaded properly.
        /// If false then sheets will be loaded lazily on demand.
        /// Individual sheets can be loaded separately by calling sheet.Fill().
        /// </param>
        public void Load(string fileName, bool fillSheets)
        {
            Load(fileName, GetFormat(fileName), fillSheets);
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the specified file.
        /// </summary>
        /// <param name="fileName">A string expression that specifies a file name.</param>
        /// <param name="format">A string expression that indicates the format of the data that is being read.</param>
        public void Load(string fileName, FileFormat format)
        {
            Load(fileName, format, true);
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the specified file.
        /// </summary>
        public void Load(string fileName, FileFormat format, bool fillSheets)
        {
            // Format and FileLength are set before dispatching. FileLength comes from FileInfo and
            // is later passed to the BIFF record reader. A format not listed falls to default and
            // loads nothing.
            this.Format = format;
            FileInfo fileInfo = new FileInfo(fileName);
            FileLength = fileInfo.Length;
            switch (format)
            {
                case C1.ZenraFen.FileFormat.Csv:
                    {
                        // CSV data goes into the first sheet only; the rest of the book is left as
                        // it is.
                        if (Sheets.Count > 0)
                        {
                            Sheets[0].LoadCsv(fileName);
                        }
                    }
                    break;
                case C1.ZenraFen.FileFormat.OpenXml:
                case C1.ZenraFen.FileFormat.OpenXmlTemplate:
                case C1.ZenraFen.FileFormat.OpenXmlMacro: LoadXlsxFile(fileName, fillSheets); break;
                // OpaqueCopy is forced on for this load only, so non-main BIFF records are kept
                // raw. The finally block restores the caller's setting even when loading throws.
                case C1.ZenraFen.FileFormat.OpaqueBiff8:
                    {
                        bool oldCopyMode = this.OpaqueCopy;
                        try
                        {
                            this.OpaqueCopy = true;
                            LoadBiff8File(fileName, fillSheets);
                        }
                        finally
                        {
                            this.OpaqueCopy = oldCopyMode;
                        }
                    }
                    break;
                case C1.ZenraFen.FileFormat.Biff8: LoadBiff8File(fileName, fillSheets); break;
                default: break;
            }
        }

        /// <summary>
        /// Saves a Microsoft Excel spreadsheet from the specified file.
        /// </summary>
        /// <param name="fileName">A string expression that specifies a file name.</param>
        public void Save(string fileName)
        {
            // The format comes from the file extension, as with Load(string).
            this.Save(fileName, GetFormat(fileName));
        }

        /// <summary>
        /// Saves a Microsoft Excel spreadsheet from the specified file.
        /// </summary>
        /// <param name="fileName">A string expression that specifies a file name.</param>
        /// <param name="format">A string expression that indicates the format of the data that is being read.</param>
        public void Save(string fileName, FileFormat format)
        {
            // CanSave throws ArgumentException when the book exceeds the row, column or style
            // limits of the target format. Format is updated only after that check passes.
            if (!CanSave(format))
                return;
            Format = format;
            switch (format)
            {
                case C1.ZenraFen.FileFormat.Csv:
                    {
                        if (Sheets.Count > 0)
                        {
                            Sheets[0].SaveCsv(fileName);
                        }
                    }
                    break;
                case C1.ZenraFen.FileFormat.OpenXml:
                case C1.ZenraFen.FileFormat.OpenXmlTemplate:
                case C1.ZenraFen.FileFormat.OpenXmlMacro: SaveXlsxFile(fileName); break;
                case C1.ZenraFen.FileFormat.OpaqueBiff8:
                    {
                        bool oldCopyMode = this.OpaqueCopy;
                        try
                        {
                            this.OpaqueCopy = true;
                            this.SaveBiff8File(fileName);
                        }
                        finally
                        {
                            this.OpaqueCopy = oldCopyMode;
                        }
                    }
                    break;
                case C1.ZenraFen.FileFormat.Biff8: this.SaveBiff8File(fileName); break;
                default: break;
            }
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the stream.
        /// </summary>
        public void Load(Stream stream)
        {
            Load(stream, C1.ZenraFen.FileFormat.Biff8, true);
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the stream.
        /// </summary>
        /// <param name="fillSheets">
        /// If true then all sheets will be created and marked as loaded properly.
        /// If false then sheets will be loaded lazily on demand.
        /// Individual sheets can be loaded separately by calling sheet.Fill().
        /// </param>
        public void Load(Stream stream, bool fillSheets)
        {
            Load(stream, C1.ZenraFen.FileFormat.Biff8, fillSheets);
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the stream.
        /// </summary>
        public void Load(Stream stream, FileFormat format)
        {
            Load(stream, format, true);
        }

        /// <summary>
        /// Loads a Microsoft Excel spreadsheet from the stream.
        /// </summary>
        public void Load(Stream stream, FileFormat format, bool fillSheets)
        {
            // Loading from a stream sets neither Format nor FileLength. Only Csv and Biff8 have
            // their own readers; every other value, OpaqueBiff8 included, is read by the Open XML
            // reader.
            switch (format)
            {

                case C1.ZenraFen.FileFormat.Csv:
                    {
                        if (Sheets.Count > 0)
                        {
                            Sheets[0].LoadCsv(stream);
                        }
                    }
                    break;
                case C1.ZenraFen.FileFormat.OpaqueBiff8:
                case C1.ZenraFen.FileFormat.OpenXmlTemplate:
                case C1.ZenraFen.FileFormat.OpenXmlMacro:
                    default:
                    LoadXlsxStream(stream, fillSheets);
                    break;
                case C1.ZenraFen.FileFormat.Biff8: LoadBiff8Stream(stream, fillSheets); break;
            }
        }

        /// <summary>
        /// Saves a Microsoft Excel file to a stream.
        /// </summary>
        public void Save(Stream stream)
        {
            Save(stream, C1.ZenraFen.FileFormat.Biff8);
        }

        /// <summary>
        /// Saves a Microsoft Excel file to a stream.
        /// </summary>
        public void Save(Stream stream, FileFormat format)
        {
            if (!CanSave(format))
                return;
            Format = format;
            // Only Csv and Biff8 have dedicated paths here. Every other value, OpaqueBiff8
            // included, is saved as an Open XML package.
            switch (format)
            {
                case C1.ZenraFen.FileFormat.Csv:
                    {
                       if (Sheets.Count > 0)
                        {
                            Sheets[0].SaveCsv(stream);
                        }
                    }
                    break;
                case C1.ZenraFen.FileFormat.OpaqueBiff8:
                case C1.ZenraFen.FileFormat.OpenXmlTemplate:
                case C1.ZenraFen.FileFormat.OpenXmlMacro:
                default:
                    SaveXlsxStream(stream);
                    break;
                case C1.ZenraFen.FileFormat.Biff8: SaveBiff8Stream(stream); break;
            }
        }
        /// <summary>
        /// Occurs while a workbook is being loaded or saved.
        /// </summary>
        public event XLProgressEventHandler Progress;

        internal bool HasProgressListener
        {
            get
            {
                return Progress != null;
            }
        }
        /// <summary>
        /// Raises Progress only when the rounded percentage is above the last one reported, so
        /// small steps fire once per whole percent. Example: 1.4 reports 1, 1.49 is skipped and 2.6
        /// reports as 3. Math.Round rounds halves to even, so 0.5 counts as 0. Reaching 100 resets
        /// the counter to -1 for the next operation.
        /// </summary>
        internal virtual void ReportProgress(float percent)
        {
            if (HasProgressListener && Math.Round(percent) > ProgressPercent)
            {
                Progress(this, new XLProgressEventArgs(percent));
                ProgressPercent = (int)Math.Round(percent);
                if (ProgressPercent == 100)
                {
                    ProgressPercent = -1;
                }
            }
        }
        #endregion

        internal long FileLength
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

		#endregion

        #region Unit conversion

        /// <summary>
        /// Converts size in pixels to twips (1/20 of a point).
        /// </summary>
        /// <param name="pix">The unit in pixels that should be converted.</param>
        /// <returns>The converted value in unit twips.</returns>
		public static int PixelsToTwips(double pix)
		{
            PointF dpi = GetScreenDpi();
            // Example: 96 pixels at 96 DPI give 96*1440/96 = 1440 twips, one inch. The result is
            // truncated.
            return (int)(pix * 1440 / dpi.X); // 1440 is the twips value of an inch
		}

        /// <summary>
        /// Converts size in twips (1/20 of a point) to pixels.
        /// </summary>
        /// <param name="twip">The unit in twips that should be converted.</param>
        /// <returns>The converted value in unit pixels.</returns>
        public static int TwipsToPixels(double twip)
        {
            PointF dpi = GetScreenDpi();
            // Example: 720 twips at 96 DPI give 720/1440*96 = 48 pixels. Fractions are truncated.
            return (int)(twip / 1440 * dpi.X); // 1440 is the twips value of an inch
        }

        internal static PointF GetScreenDpi()
        {
            // The DPI is detected once and cached in the static _dpi; if detection throws, 96 x 96
            // is used. Calling SetDpi with an X of 0 makes the next call detect again.
            if (_dpi.X == 0)
            {
                try
                {
                    _dpi = FontInfo.GetScreenDpi();
                }
                catch
                {
                    _dpi = new PointF(96, 96);
                }
            }
            return _dpi;
        }

        /// <summary>
        /// Sets the current screen DPI. Default is 96.
        /// </summary>
        /// <param name="x">Horizontal value.</param>
        /// <param name="y">Vertical value.</param>
        public static void SetDpi(float x, float y)
        {
            // Affects every book in the process, because _dpi is static. This includes unit
            // conversions and the fallback default-font width.
            _dpi = new PointF(x, y); 
        }

        #endregion

		#region Implmentation of ICloneable

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>The copy of this object.</returns>
        public C1XLBook Clone()
        {
            // MemberwiseClone shares every reference field with the source. Only the collections
            // rebuilt below become independent; the rest (SharedStrings, NumberFormats,
            // SellaRexRecords, palettes, images, record lists) stay shared.
            C1XLBook ret = (C1XLBook)MemberwiseClone();
            // The clone gets its own style collection, filled with copies of the source styles.
            ret.Styles = new StyleIndexMap();
            foreach (XLStyle style in Styles)
            {
                ret.Styles.Add(style.Clone(ret));
            }
            // The clone gets its own font list.
            ret.FontSettingsList = new FontCollection();
            // Named ranges, the object cache and the sheet collection are created with ret as
            // their book.
            ret.NamedRangeStore = NamedRanges.Clone(ret);
            ret.ObjectCacheStore = new ObjectCache(ret);
            ret.SheetStore = Sheets.Clone(ret);
            return ret;
        }

		#endregion  

        #region Project content depending C1XLBook

        internal string CodeName
        {
            get { return _codeName; }
            set { _codeName = value; }
        }

        internal Guid DocumentId
        {
            get { return _documentId; }
            set { _documentId = value; }
        }


        internal byte[] CustomBytes
        {
            get { return _customBytes; }
            set { _customBytes = value; }
        }

        /// <summary>
        /// Replaces every load and save table with a fresh one and restores defaults: automatic
        /// calculation, 1904 dates off, Arial 10, the built-in number formats, a font list holding
        /// only the default font, no theme palettes, and an empty code name and document id. The
        /// indexed colour list _palette is not touched here.
        /// </summary>
        internal void ResetState()
        {
            SharedStrings = new SharedStringTable(this);
            Styles = new StyleIndexMap();
            SellaRexRecords = new List<SellaRexRecord>();
            ExtraEntries = new List<ExternSheet>();
            DrawingRecords = new List<DrawingRecord2>();
            Images = new List<Image>();
            BackgroundImages = new List<Image>();
            _externRecords = null;
            _opaqueStreamList = null;
            _hiddenSheetRecords = new List<RecordList>();

            // SheetStore must exist before DefaultFont is assigned, because SetDefaultStyle walks
            // Sheets when the character width changes. The new collection is empty, so no columns
            // are rescaled.
            this.SheetStore = new XLSheetCollection(this);
            NamedRangeStore = new XLNamedRangeCollection(this);
            ObjectCacheStore = new ObjectCache(this);
            CalcMode = CalculationMode.Auto;
            Uses1904Dates = false;
            this.DefaultFont = new Font("Arial", 10);
            NumberFormats = new Dictionary<Int16, string>();
            // The built-in formats are copied into the typed dictionary. Format records read later
            // overwrite entries with the same id.
            IDictionary tempNumberFormat = BuiltInNumberFormats.Create();
            foreach (Int16 id in tempNumberFormat.Keys)
            {
                NumberFormats[id] = tempNumberFormat[id].ToString();
            }
            FontSettingsList = new FontCollection();
            // Added after DefaultFont is set, so the default font sits at index 0.
            FontSettingsList.Add(DefaultFontSettings);
            _palettes = new Dictionary<string, Color[]>();
            CodeName = string.Empty;
            DocumentId = Guid.Empty;
            CustomBytes = null;
        }
        #region Scale Charactoer

        internal int CharWidth
        {
            get { return DefaultCharWidth; }
        }

		/// <summary>
		/// Converts a column width in 1/256 of a character to twips.
		/// </summary>
		internal int ColumnWidthToTwips(int charactor)
		{
            // scaleRate is CharWidth/72. Example with CharWidth 144 (scaleRate 2) at 96 DPI and an
            // input of 10: (2560 - (int)(128/2))/256 = 9.75, times 2 gives 19.5, truncated to 19,
            // times 1440/96 gives 285 twips.
            PointF dpi = GetScreenDpi();
            float scaleRate = CharWidth / 72f;
			return (int)( 
                // 1440 is the twips (1/20 of a point) value of an inch
                ((int)Math.Truncate( ((256.0F * (float)charactor - (int)(128.0F/scaleRate)) / 256.0F) * scaleRate)) 
                * 
                (1440F  / dpi.X) 
                );
        }


		/// <summary>
		/// Converts a width in twips back to a column width.
		/// </summary>
		internal int TwipsToColumnWidth(int twips)
		{
            // Example with the same CharWidth 144 at 96 DPI: 285 twips give 285*96/2/1440 + 0.75*2
            // = 9.5 + 1.5 = 11, truncated.
            PointF dpi = GetScreenDpi();
            float scaleRate = CharWidth/72f;
            return(int)Math.Truncate((twips*dpi.X/scaleRate/1440+(0.75*scaleRate)));
        }

        /// <summary>
        /// Always throws a FormatException carrying message, through ThrowFormatError. Readers call
        /// it to reject unreadable input.
        /// </summary>
        internal static void BuiltInFormatTable(String message)
        {
            ThrowFormatError(message, false);
        }

        /// <summary>
        /// Never returns normally: it throws ArgumentException when isArgumentException is true and
        /// FormatException otherwise.
        /// </summary>
        internal static void ThrowFormatError(String message, bool isArgumentException)
        {
            if (isArgumentException)
            {
                throw new ArgumentException(message);
            }
            throw new FormatException(message);
        }

        internal static int GetAnsiCodePage(CultureInfo cultureInfo)
        {
            return cultureInfo.TextInfo.ANSICodePage;
        }

        #endregion Scale Charactoer
        #region Indexed colors

        /// <summary>
        /// Resolves a BIFF colour index. 64, 65, 32767 and 80 map to the window, window frame,
        /// window text and info system colours. If reading system colours throws
        /// UnauthorizedAccessException once, SystemColorsUnavailable stays set and fixed RGB values
        /// are used from then on.
        /// </summary>
        internal Color GetIndexedColor(int color)
        {
            if (!SystemColorsUnavailable)
            {
                try
                {
                    if (color == 64)
                    {
                        return SystemColors.Window;
                    }
                    if ((color == 65))
                    {
                        return SystemColors.WindowFrame;
                    }
                    if (color == 32767)
                    {
                        return SystemColors.WindowText;
                    }
                    if (color == 80)
                    {
                        return SystemColors.Info;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    SystemColorsUnavailable = true;
                }
            }
            if (color == 64)
            {
                return XLStyle.GetRightColor(Color.FromArgb(255, 255, 255, 255));
            }
            if ((color == 65))
            {
                return XLStyle.GetRightColor(Color.FromArgb(255, 0, 65, 127));
            }
            if (color == 32767)
            {
                return XLStyle.GetRightColor(Color.FromArgb(255, 0, 0, 0));
            }
            if (color == 80)
            {
                return XLStyle.GetRightColor(Color.FromArgb(255, 255, 255, 224));
            }
            // Index 0 gives fully transparent white. An index inside the indexed palette returns
            // that entry made opaque, and any other index goes to XLStyle.ColorFromIndex.
            if (color == 0)
            {
                return Color.FromArgb(0, 255, 255, 255);
            }
            // Palette builds a new array from _palette on each read. An empty list gives length 0,
            // so every index then falls through to XLStyle.ColorFromIndex.
            if (Palette != null && color < Palette.Length)
            {
                return Color.FromArgb(255, Palette[color].R, Palette[color].G, Palette[color].B);
            }

            return XLStyle.ColorFromIndex(color);
        }

        /// <summary>
        /// Reverse of GetIndexedColor. The four system colours and automatic colours map to their
        /// special indices before the palette is searched.
        /// </summary>
        internal Int16 GetColorIndex(Color color)
        {
            if (color == SystemColors.Window)
            {
                return 64;
            }
            if (color == SystemColors.WindowFrame)
            {
                return 65;
            }
            if (color == SystemColors.WindowText)
            {
                return 32767;
            }
            if (color == SystemColors.Info)
            {
                return 80;
            }
            if (XLStyle.IsAutomaticColor(color))
            {
                return 64;
            }
            else
            {
                // The palette is searched only when it holds more than the eight fixed colours,
                // and from the end backwards, so a later entry wins over an earlier one with the
                // same RGB. Alpha is ignored. Example: red stored at 8 and at 10 returns 10.
                if (Palette != null && Palette.Length>8)
                {
                    for (int i = Palette.Length - 1; i >= 0; i--)
                    {
                        if (color.R == Palette[i].R && color.G == Palette[i].G && color.B == Palette[i].B)
                        {
                            return (Int16)i;
                        }
                    }
                }
            }
            return XLStyle.IndexFromColor(color);
        }


        /// <summary>
        /// Rebuilds the indexed colour list from colors, then re-resolves style colours against it.
        /// Null or empty input leaves the list empty.
        /// </summary>
        internal void SetPaletteColors(IReadOnlyList<Color> colors, bool startFromIndex0)
        {
            this._palette.Clear();
            if (colors == null || colors.Count == 0)
            {
                return;
            }
            List<Color> predefined = new List<Color>();
            // The eight fixed colours, all with alpha 0: black, white, red, green, blue, yellow,
            // magenta and cyan. When they are added they fill slots 0 to 7, so the given colours
            // start at index 8.
            predefined.Add(Color.FromArgb(0, 0, 0, 0));
            predefined.Add(Color.FromArgb(0, 255, 255, 255));
            predefined.Add(Color.FromArgb(0, 255, 0, 0));
            predefined.Add(Color.FromArgb(0, 0, 255, 0));
            predefined.Add(Color.FromArgb(0, 0, 0, 255));
            predefined.Add(Color.FromArgb(0, 255, 255, 0));
            predefined.Add(Color.FromArgb(0, 255, 0, 255));
            predefined.Add(Color.FromArgb(0, 0, 255, 255));

            if (startFromIndex0)
            {
                // An input shorter than eight cannot begin with the fixed colours, so it is
                // prefixed.
                for (int i = 0; i < predefined.Count; i++)
                {
                    if (i >= colors.Count || predefined[i] != colors[i])
                    {
                        startFromIndex0 = false;
                        break;
                    }
                }
            }
            // A BIFF load passes false, so a Palette record of 56 colours becomes 64 entries.
            // WriteBiffStream later writes pc - 8 = 56 of them back, starting at index 8.
            if (!startFromIndex0)
            {
                _palette.AddRange(predefined);
            }
            _palette.AddRange(colors);

            // A style colour that still equals the default colour for its index is switched to the
            // new palette's colour at that index. Colours set explicitly to something else, and
            // automatic colours, are kept.
            foreach (XLStyle style in Styles)
            {
                if (!XLStyle.IsAutomaticColor(style.ForeColor))
                {
                    Int16 index = XLStyle.IndexFromColor(style.ForeColor);
                    if (style.ForeColor == XLStyle.ColorFromIndex(index))
                    {
                        style.ForeColor = GetIndexedColor(index);
                    }
                }
                if (!XLStyle.IsAutomaticColor(style._FillPatternForeColor))
                {
                    Int16 index = XLStyle.IndexFromColor(style._FillPatternForeColor);
                    if (style._FillPatternForeColor == XLStyle.ColorFromIndex(index))
                    {
                        style._FillPatternForeColor = GetIndexedColor(index);
                    }
                }
                if (!XLStyle.IsAutomaticColor(style._FillPatternBackColor))
                {
                    Int16 index = XLStyle.IndexFromColor(style._FillPatternBackColor);
                    if (style._FillPatternBackColor == XLStyle.ColorFromIndex(index))
                    {
                        style._FillPatternBackColor = GetIndexedColor(index);
                    }
                }
            }
        }

        #endregion Indexed colors

        #region OpenXlsFile/SaveXlsFile

        private static FileFormat GetFormat(string fileName)
        {
            // The extension is compared in lower case, and .zip counts as xlsx. Every other
            // extension, including .xls and none at all, is treated as BIFF8.
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".csv":
                    return FileFormat.Csv;
                case ".xlsx":
                case ".zip":
                    return FileFormat.OpenXml;
                case ".xlsm":
                    return FileFormat.OpenXmlMacro;
                case ".xltx":
                    return FileFormat.OpenXmlTemplate;
                default:
                    return FileFormat.Biff8;
            }
        }

        private void LoadBiff8File(string fileName, bool fillSheets)
        {
            try
            {
                // Set before opening so the BIFF8 book gets the smaller row, column and style
                // limits.
                this.CompatLevel = CompatibilityMode.Excel2003;
                using (OleStorage stg = OleStorage.Open(fileName))
                {
                    LoadBiff8(stg, fillSheets);
                }
            }
            catch (COMException comEx)
            {
                // For this COM error code on a file that exists, the call below throws a
                // FormatException with the invalid-format message in place of the COM error. Every
                // other case rethrows the original exception.
                if (comEx.ErrorCode == unchecked((int)0x80030002) && File.Exists(fileName))
                {
                    BuiltInFormatTable(Strings.InvalidFileFormat);
                }
                throw;
            }
        }

        private void LoadBiff8Stream(Stream stream, bool fillSheets)
        {
            this.CompatLevel = CompatibilityMode.Excel2003;
            using (OleStorage stg = OleStorage.Open(stream))
            {
                LoadBiff8(stg, fillSheets);
            }
        }

        private void LoadXlsxFile(string fileName, bool fillSheets)
        {
            // The Open XML reader gets the larger limits. It fills this book and is disposed
            // afterwards.
            this.CompatLevel = CompatibilityMode.Excel2007;
            using (OpenXmlReader exporter = new OpenXmlReader(this))
            {
                exporter.Load(fileName, fillSheets);
            }
        }

        private void LoadXlsxStream(Stream stream, bool fillSheets)
        {
            this.CompatLevel = CompatibilityMode.Excel2007;
            using (OpenXmlReader exporter = new OpenXmlReader(this))
            {
                exporter.Load(stream, fillSheets);
            }
        }

        private void LoadStorageProgressHandler(Object sender, ProgressInfo e)
        {
            // Maps bytes read to a percentage between 1 and 101. Example: 500 of 1000 bytes give 1
            // + 50000/1001, about 50.95. Adding 1 to the total avoids division by zero on an empty
            // stream.
            ReportProgress(1f + 100L * e.BytesProcessed / (1f + e.TotalBytes));
        }

        private void LoadBiff8(OleStorage storage, bool fillSheets)
        {
            // BeginLoad must run first because it empties every table that the record reader
            // appends to.
            this.BeginLoad();
            try
            {
                using (StorageStream stream = storage.OpenStream("Workbook"))
                {
                    ReadBiffStream(stream, fillSheets);
                }
            }
            catch (COMException ex)
            {
                // The stream is called "Workbook" in BIFF8; older files name it "BOOK". Any other
                // COM error is rethrown.
                if (ex.ErrorCode == unchecked((int)0x80030002))
                {
                    using (StorageStream stream = storage.OpenStream("BOOK"))
                    {
                        ReadBiffStream(stream, fillSheets);
                    }
                }
                else
                    throw;
            }
            // Read only when fillSheets is true and an XmlMap record set _xmlStreamText to empty.
            if (fillSheets && _xmlStreamText != null)
            {
                try
                {
                    using (StorageStream xmlStream = storage.OpenStream("XML"))
                    {
                        using (StreamReader reader = new StreamReader(xmlStream, Encoding.UTF8))
                        {
                            StringBuilder text = new StringBuilder();
                            // Appends lines until the text parses as XML. A parse error whose
                            // message starts with "Unexpected " is taken as incomplete input, and
                            // reading continues. Any other error, or running out of lines, throws
                            // COMException; the outer catch then sets _xmlStreamText to null, so
                            // no XML stream is written on save.
                            while (true)
                            {
                                string line = reader.ReadLine();
                                if (line == null)
                                {
                                    throw new COMException();
                                }
                                text.Append(line);
                                XmlDocument document = new XmlDocument();
                                // With XmlResolver set to null, no external resources are fetched
                                // while parsing.
                                document.XmlResolver = null;
                                try
                                {
                                    document.LoadXml(text.ToString());
                                    break;
                                }
                                catch (XmlException xmlEx)
                                {
                                    if (!xmlEx.Message.StartsWith("Unexpected "))
                                    {
                                        throw new COMException();
                                    }
                                }
                            }
                            _xmlStreamText = text.ToString();
                        }
                    }
                }
                catch (COMException)
                {
                    _xmlStreamText = null;
                }
            }
            // With fillSheets false, EndLoad is skipped: LoadInProgress stays true and the
            // decoding tables keep their contents.
            if (fillSheets)
            {
                this.EndLoad();
            }
        }

        /// <summary>
        /// Reads the workbook globals substream record by record up to its EOF and sends each
        /// record type into the book's tables. It then loads or discards each sheet's own
        /// substream.
        /// </summary>
        internal void ReadBiffStream(Stream file, Boolean fillSheets)
        {
            RecordReader biffReader = new RecordReader(file, FileLength);
            biffReader.ReadRecord();
            // The first record must be a BOF for the globals substream; otherwise a
            // FormatException stops the load.
            if (biffReader.RecordType != BiffFormat.Bof)
            {
                BuiltInFormatTable(Strings.InvalidFileFormat);
            }
            BiffHeader p = new BiffHeader(biffReader);
            if (p.SheetType != SheetState.Globals || !p.IsValid)
            {
                BuiltInFormatTable(Strings.InvalidFileFormat);
            }
            // The handler is attached only when someone listens, and removed at the end of this
            // method.
            if (HasProgressListener)
                biffReader.ReadingProgress += LoadStorageProgressHandler;

            // Defaults when no Window1 record appears: first tab 0, and -1 so the sheet selection
            // is not changed.
            int firstTabIndex = 0;
            int activeTabIndex = -1;
            short supBookType = 0;

            List<XLSheet> filteredSheetList;

            while (true)
            {
                biffReader.ReadRecord();
                if (biffReader.RecordType == BiffFormat.Eof)
                {
                    break;
                }
                switch (biffReader.RecordType)
                {
                    // Password-protected files are rejected with FileLoadException.
                    case BiffFormat.FilePass:
                        throw new System.IO.FileLoadException(Strings.FilePasswordProtected);
                    case BiffFormat.WriteAccess:
                        // Only a 112-byte record is read. When its first 16-bit value is below the
                        // record size and the next byte is 0, the reader rewinds and reads the
                        // whole string as the author. The space padding that WriteBiffStream adds
                        // up to 109 characters is trimmed off.
                        if (biffReader.RecordSize == 112)
                        {
                            short record = biffReader.Get16();
                            byte offset = biffReader.GetU8();

                            if (record < biffReader.RecordSize && offset == 0)
                            {
                                biffReader.Position = 0;
                                this.AuthorName = biffReader.Get8BitsString().TrimEnd();
                            }
                        }
                        break;
                    case BiffFormat.Window1: 
                        // Five 16-bit fields are skipped. WriteBiffStream writes 100, 100, 9000,
                        // 8000 and 56 in their place.
                        biffReader.Get16();
                        biffReader.Get16();
                        biffReader.Get16();
                        biffReader.Get16();
                        biffReader.Get16();

                        activeTabIndex = biffReader.Get16();
                        firstTabIndex = biffReader.Get16();
                        break;
                    case BiffFormat.Font:
                        {
                            FontInfo font = new FontInfo(biffReader);
                            this.FontSettingsList.Add(font);
                            // font index 4 is never written, keep the indices aligned
                            if (this.FontSettingsList.Count == 5)
                            {
                                // Example: the fifth record is stored at index 4 and again at
                                // index 5, so the sixth record lands at index 6.
                                this.FontSettingsList.Add(font);
                            }
                        }
                        break;
                    case BiffFormat.Format:
                        {
                            short formatId = biffReader.Get16();
                            string formatString = biffReader.Get8BitsString();
                            // Custom format ids replace or add to the built-in entries that
                            // ResetState put in NumberFormats.
                            this.NumberFormats[formatId] = formatString;
                        }
                        break;
                    case BiffFormat.Xf:
                        this.Styles.Add(new XLStyle(this, biffReader));
                        // The first XF record sets the default font; later XF records are only
                        // appended.
                        if (this.Styles.Count == 1)
                        {
                            XLStyle defaultXF = this.Styles[0];
                            this.DefaultFont = defaultXF.Font;
                        }
                        break;
                    case BiffFormat.Style:
                        this.SellaRexRecords.Add(new SellaRexRecord(biffReader));
                        break;
                    case BiffFormat.BoundSheet:
                        {
                            XLSheet sheet = new XLSheet(this, biffReader);
                            // Only worksheet entries go into SheetStore; other entries are ignored
                            // here.
                            if (sheet.IsWorksheet)
                            {
                                this.SheetStore.Add(sheet);
                            }
                        }
                        break;
                    case BiffFormat.Sst:
                        this.SharedStrings.LoadFrom(biffReader);
                        break;
                    case BiffFormat.DateMode:
                        // A value of 1 selects the 1904 date system.
                        this.Uses1904Dates = biffReader.Get16() == 1;
                        break;
                    case BiffFormat.SupBook:
                        biffReader.Get16();
                        // Only a record of 4 bytes or less has its second field read. That value
                        // is kept for the ExternName records that follow, which compare it with
                        // 14849.
                        if (biffReader.RecordSize <= 4)
                        {
                            supBookType = biffReader.Get16();
                        }
                        break;
                    case BiffFormat.ExternSheet:
                        {
                            // An entry count, then three 16-bit values per entry, in the order
                            // WriteBiffStream writes SupBookIndex, FirstSheetIndex and
                            // LastSheetIndex.
                            int count = biffReader.GetU16();
                            for (int i = 0; i < count; i++)
                            {
                                this.ExtraEntries.Add(new ExternSheet(biffReader.Get16(), biffReader.Get16(), biffReader.Get16()));
                            }
                        }
                        break;
                    case BiffFormat.ExternName:
                        // A record that cannot be parsed is dropped silently, and loading goes on.
                        try
                        {
                            this.DrawingRecords.Add(new DrawingRecord2(this, biffReader, supBookType == 14849));
                        }
                        catch
                        {
                        }
                        break;
                    case BiffFormat.Xct:
                    case BiffFormat.Crn:
                        // Created on first use, so a book without such records keeps a null list.
                        if (_externRecords == null)
                        {
                            _externRecords = new RecordList();
                        }
                        _externRecords.ReadRecord(biffReader);
                        break;
                    case BiffFormat.Name:
                        {
                            XLNamedRange namedRange = new XLNamedRange(this, biffReader);
                            // A name the collection already contains is not added a second time.
                            if (!this.NamedRangeStore.Contains(namedRange))
                            {
                                this.NamedRangeStore.Add(namedRange);
                            }
                        }
                        break;
                    case BiffFormat.NameComment:
                        {
                            // Skips a 16-bit field and 10 more bytes, then reads both lengths
                            // before the name. The name is looked up by its text, and the comment
                            // is set only when the name exists and the comment is not empty.
                            biffReader.GetU16();
                            biffReader.Position += 10;
                            int nameLength = biffReader.GetU16();
                            int commentLength = biffReader.GetU16();
                            int index = NamedRangeStore.IndexOf(biffReader.GetString(nameLength));
                            if (index != -1 && commentLength > 0)
                            {
                                NamedRangeStore[index].Comment = biffReader.GetString(commentLength);
                            }
                        }
                        break;
                    case BiffFormat.Palette:
                        {
                            List<Color> colors = new List<Color>();
                            ushort colorCount = biffReader.GetU16();
                            // The record has two layouts. When it holds at least four bytes per
                            // colour plus the count, each entry is R, G, B and one skipped byte,
                            // stored with alpha 0 like the fixed colours. Otherwise the remaining
                            // bytes are split into 6-bit groups, with the bit at baseIndex the
                            // highest, and each value is resolved through GetIndexedColor; bits
                            // 1,0,0,0,1,1 give 32+2+1 = 35.
                            if (biffReader.RecordSize >= colorCount * 4 + 2)
                            {
                                for (int i = 0; i < colorCount; i++)
                                {
                                    colors.Add(Color.FromArgb(0, biffReader.GetU8(), biffReader.GetU8(), biffReader.GetU8()));
                                    biffReader.GetU8();
                                }
                            }
                            else
                            {
                                BitArray bitArray = new BitArray(biffReader.GetBytes(biffReader.RecordSize - 2));
                                for (int i = 0; i < colorCount && (i + 1) * 6 <= bitArray.Length; i++)
                                {
                                    int baseIndex = i * 6;
                                    int value = 0;
                                    if (bitArray.Get(baseIndex + 5))
                                    {
                                        value++;
                                    }
                                    if (bitArray.Get(baseIndex + 4))
                                    {
                                        value += 2;
                                    }
                                    if (bitArray.Get(baseIndex + 3))
                                    {
                                        value += 4;
                                    }
                                    if (bitArray.Get(baseIndex + 2))
                                    {
                                        value += 8;
                                    }
                                    if (bitArray.Get(baseIndex + 1))
                                    {
                                        value += 16;
                                    }
                                    if (bitArray.Get(baseIndex))
                                    {
                                        value += 32;
                                    }
                                    colors.Add(GetIndexedColor(value));
                                }
                            }
                            // With false, the eight fixed colours are added in front of a
                            // non-empty list, so loaded colours take indices 8 onward.
                            SetPaletteColors(colors, false);
                        }
                        break;
                    case BiffFormat.Bof:
                        {
                            // An embedded substream inside the globals. For a chart, its records
                            // up to but not including the EOF are kept in _hiddenSheetRecords; any
                            // other kind is skipped to its EOF. The loop starts on the BOF itself,
                            // so the BOF is recorded first.
                            p = new BiffHeader(biffReader);
                            RecordList records = null;
                            if (p.SheetType == SheetState.Chart)
                            {
                                records = new RecordList();
                                _hiddenSheetRecords.Add(records);
                            }
                            while (biffReader.RecordType != BiffFormat.Eof)
                            {
                                if (records != null)
                                {
                                    records.ReadRecord(biffReader);
                                    biffReader.ReadRecord();
                                }
                                else
                                {
                                    biffReader.ReadRecord();
                                }
                            }
                        }
                        break;
                    case BiffFormat.InterfaceHeader:
                    case BiffFormat.InterfaceEnd:
                    case BiffFormat.Excel9File:
                    case BiffFormat.RecalcId:
                    case BiffFormat.BookExtension:
                    case BiffFormat.Theme:
                    case BiffFormat.XmlMap:
                        // An XmlMap record marks that the XML storage stream must be read after
                        // the globals. Every record in this group is kept raw in
                        // _opaqueStreamList.
                        if (biffReader.RecordType == BiffFormat.XmlMap)
                        {
                            _xmlStreamText = string.Empty;
                        }
                        if (_opaqueStreamList == null)
                        {
                            _opaqueStreamList = new RecordList();
                        }
                        _opaqueStreamList.ReadRecord(biffReader);
                        break;
                }
            }

            // Parses drawing data out of the raw records, unless OpaqueCopy keeps them untouched.
            this.FlushOpaqueRecords();

            filteredSheetList = new List<XLSheet>();
            // Worksheets are filled only when fillSheets is set. Chart sheets keep their records
            // through LoadHide and, like every other non-worksheet state, are removed afterwards.
            // Removal waits for a second loop because SheetStore is being enumerated here.
            foreach (XLSheet sheetRecord in this.SheetStore)
            {
                SheetState state = sheetRecord.TryLoadSheetState(file);
                if (state == SheetState.Worksheet)
                {
                    if (fillSheets)
                        sheetRecord.TryLoadBIFFSheetData(file, FileLength);
                }
                else if (state == SheetState.Chart)
                {
                    if (fillSheets)
                    {
                        this.LoadHide(sheetRecord, file);
                    }
                    filteredSheetList.Add(sheetRecord);
                }
                else
                {
                    filteredSheetList.Add(sheetRecord);
                }
            }

            foreach (XLSheet sheet in filteredSheetList)
            {
                this.SheetStore.Remove(sheet);
            }

            // Names are resolved against the final sheet list, after non-worksheets are removed.
            // Extern groups that point at missing sheets are then dropped.
            this.NamedRangeStore.UpdateReferences();
            this.RemoveInvalidExternRecords();

            // -1 means no Window1 record was read, so the selection is left as it is.
            if (activeTabIndex >= 0)
            {
                this.Sheets.SetSelectedSheet(activeTabIndex);
            }
            this.Sheets.FirstIndex = firstTabIndex;

            if (HasProgressListener)
                biffReader.ReadingProgress -= LoadStorageProgressHandler;
        }

        /// <summary>
        /// Preserves the records of a sheet that is not loaded as a worksheet.
        /// </summary>
        /// <param name="a_target">The sheet whose records are preserved.</param>
        /// <param name="file">The file that is opened.</param>
        private void LoadHide(XLSheet a_target, System.IO.Stream file)
        {
            // Added to _hiddenSheetRecords in the order chart sheets are met. The reader starts at
            // the sheet's BOF position with an unknown length of -1 and stores every record, BOF
            // included, up to but not including the EOF.
            RecordList records = new RecordList();
            _hiddenSheetRecords.Add(records);
            file.Position = a_target._bofPos;
            RecordReader biffReader = new RecordReader(file, -1);
            biffReader.ReadRecord();
            if (biffReader.RecordType != BiffFormat.Bof)
            {
                BuiltInFormatTable(Strings.InvalidFileFormat);
            }
            while (biffReader.RecordType != BiffFormat.Eof)
            {
                records.ReadRecord(biffReader);
                biffReader.ReadRecord();
            }
        }

        private void RemoveInvalidExternRecords()
        {
            if (_externRecords == null)
                return;
            // Each XCT header is followed by its CRN records. Bytes 0-1 hold the little-endian CRN
            // count and bytes 2-3 the sheet index; a count above 32767 is taken as negative and
            // its magnitude used, so 65534 becomes 2. A group whose sheet index is out of range,
            // or whose count is 0, is removed together with up to that many following CRN records.
            // The i-- makes the loop check the record that moved into slot i.
            for (int i = 0; i < _externRecords.Count; i++)
            {
                if (_externRecords[i].RecordType == BiffFormat.Xct)
                {
                    byte[] data = _externRecords[i].Data;
                    int count = (data != null && data.Length >= 2) ? (data[1] << 8) + data[0] : 0;
                    if (count > 32767)
                    {
                        count = 65535 - count + 1;
                    }
                    int sheetIndex = (data != null && data.Length >= 4) ? (data[3] << 8) + data[2] : -1;
                    if (sheetIndex < 0 || sheetIndex >= Sheets.Count || count == 0)
                    {
                        _externRecords.RemoveAt(i);
                        for (; count > 0 && i < _externRecords.Count && _externRecords[i].RecordType == BiffFormat.Crn; count--)
                        {
                            _externRecords.RemoveAt(i);
                        }
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// ResetState seeds the font list, shared strings, styles and style records with defaults,
        /// so they are emptied again here; only what the file contains ends up in them. The
        /// built-in number formats are kept so that Format records merge into them.
        /// </summary>
        internal void BeginLoad()
        {
            this.LoadInProgress = true;
            this.ResetState();
            this.FontSettingsList.Clear();
            this.SharedStrings.Reset();
            this.Styles.Clear();
            this.SellaRexRecords.Clear();
            if (this.HasProgressListener)
            {
                this.ReportProgress(1);
            }
        }

        internal void EndLoad()
        {
            // The first style read from the file, or a new default style, sets the default font.
            // All decoding tables are then emptied, and ValidBookForSheet rebuilds them before the
            // next save.
            XLStyle defaultStyle = Styles.Count > 0 ? Styles[0] : new XLStyle(this);
            this.DefaultFont = defaultStyle.Font;
            DefaultFontSettings = defaultStyle.FontSettings;
            this.FontSettingsList.Clear();
            this.NumberFormats.Clear();
            this.SharedStrings.Reset();
            this.Styles.Clear();
            this.SellaRexRecords.Clear();
            this.ObjectCacheStore.Reset(null);
            this.LoadInProgress = false;
            if (this.HasProgressListener)
                ReportProgress(100);
        }

        /// <summary>
        /// Makes sure a list exists. Unless OpaqueCopy keeps the loaded records as they are, it
        /// appends generated drawing records, and a list that ends up empty is set back to null so
        /// nothing is written.
        /// </summary>
        internal void FlushOpaqueCopy()
        {
            if (_opaqueStreamList == null)
            {
                _opaqueStreamList = new RecordList();
            }
            if (!OpaqueCopy)
            {
                DrawingRecordWriter saveBook = new DrawingRecordWriter(_opaqueStreamList, this);
                saveBook.WriteRecords();
                if (_opaqueStreamList.Count == 0)
                {
                    _opaqueStreamList = null;
                }
            }
        }

        internal void FlushOpaqueRecords()
        {
            if (!OpaqueCopy && _opaqueStreamList != null && _opaqueStreamList.Count > 0)
            {
                ShapeLoader loader = new ShapeLoader(_opaqueStreamList, this);
                loader.ReadDrawingRecords();
            }
        }

        private void SaveBiff8File(string fileName)
        {
            // A null sheetInfos selects the BIFF path of ValidBookForSheet, which also collects 3D
            // formula references.
            this.ValidBookForSheet(null);
            using (OleStorage stg = OleStorage.Create(fileName))
            {
                using (StorageStream stream = stg.CreateStream("Workbook"))
                {
                    // Excel2003 limits apply while the stream is written; the previous mode is put
                    // back afterwards.
                    CompatibilityMode oldMode = this.CompatibilityMode;
                    this.CompatibilityMode = CompatibilityMode.Excel2003;
                    WriteBiffStream(stream);
                    this.CompatibilityMode = oldMode;
                }
                // The XML map text read during the load is written back as its own stream when
                // present.
                if (!string.IsNullOrEmpty(_xmlStreamText))
                {
                    using (StorageStream stream = stg.CreateStream("XML"))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(_xmlStreamText);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            // Empties the save tables and removes the temporary shapes that were added for cell
            // pictures.
            this.ClearAfterSave();
        }

        private void SaveBiff8Stream(Stream destStream)
        {
            this.ValidBookForSheet(null);
            using (OleStorage stg = OleStorage.Create(destStream))
            {
                using (StorageStream stream = stg.CreateStream("Workbook"))
                {
                    CompatibilityMode oldMode = this.CompatibilityMode;
                    this.CompatibilityMode = CompatibilityMode.Excel2003;
                    WriteBiffStream(stream);
                    this.CompatibilityMode = oldMode;
                }
                if (! string.IsNullOrEmpty(_xmlStreamText))
                {
                    using (StorageStream stream = stg.CreateStream("XML"))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(_xmlStreamText);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            this.ClearAfterSave();
        }

        private void SaveXlsxFile(string fileName)
        {
            using (OpenXmlWriter exporter = new OpenXmlWriter(this))
            {
                ValidBookForSheet(exporter.SheetInfos);
                exporter.Save(fileName);
            }
            this.ClearAfterSave();
        }

        private void SaveXlsxStream(Stream destStream)
        {
            // A destination that can read and seek is written directly. Any other destination is
            // buffered in a MemoryStream, which is copied over from position 0 once the package is
            // complete.
            Stream workStream = destStream.CanRead && destStream.CanSeek ? destStream : new MemoryStream();
            using (OpenXmlWriter exporter = new OpenXmlWriter(this))
            {
                ValidBookForSheet(exporter.SheetInfos);
                exporter.Save(workStream);
            }
            if (!object.ReferenceEquals(destStream, workStream))
            {
                workStream.Position = 0;
                workStream.CopyTo(destStream);
                workStream.Dispose();
            }
            this.ClearAfterSave();
        }

        /// <summary>
        /// Writes the globals substream in a fixed order: BOF, author, window, fonts, custom
        /// formats, XF and style records, sheet entries, extern data, palette, opaque records,
        /// external items, SupBook, ExternSheet, names, shared strings and EOF, then each sheet.
        /// ValidBookForSheet must have filled the tables first.
        /// </summary>
        internal void WriteBiffStream(System.IO.Stream destStream)
        {
            if (Sheets.Count == 0)
                ThrowFormatError(Strings.CannotSaveEmptyBook, true);

            RecordWriter biffWriter = new RecordWriter(destStream, -1);

            BiffHeader p = new BiffHeader(SheetState.Globals);
            p.Write(biffWriter);

            #region Write file content part
            if (this.AuthorName != null && this.AuthorName.Length > 0)
            {
                biffWriter.StartWriteBIFF8Record(BiffFormat.WriteAccess);
                biffWriter.PutString(this.AuthorName);
                // The author is padded with spaces to 109 characters, and ReadBiffStream trims the
                // padding off again.
                for (int i = this.AuthorName.Length; i < 109; i++)
                {
                    biffWriter.Put8(32);
                }
                biffWriter.WriteBIFF8Buffer();
            }
            Int16 firstSheetIndex = (Int16)Math.Max(0, this.Sheets.FirstIndex);
            // Starts at FirstIndex, never below 0, and skips hidden sheets, but stops at Count -
            // 2. Example: with four sheets and only sheet 0 hidden the first tab is 1; with all
            // four hidden it stops at 2.
            for(; firstSheetIndex < this.Sheets.Count - 2 && !this.Sheets[firstSheetIndex].Visible;firstSheetIndex ++)
            {
            }

            // The active sheet is never placed before the first shown tab.
            int activeSheetIndex = Math.Max((int)firstSheetIndex, this.Sheets.GetActiveIndex());

            biffWriter.StartWriteBIFF8Record(BiffFormat.Window1);
            biffWriter.Put16(100);
            biffWriter.Put16(100);

            biffWriter.Put16(9000);
            biffWriter.Put16(8000);

            biffWriter.Put16(56);

            biffWriter.Put16((Int16)activeSheetIndex);
            biffWriter.Put16(firstSheetIndex);

            biffWriter.Put16(1);
            biffWriter.Put16(600);
            biffWriter.WriteBIFF8Buffer();

            // Index 4 is not written. ReadBiffStream stores the fifth font record in both slot 4
            // and slot 5, which restores the numbering.
            for (int i = 0; i < this.FontSettingsList.Count;i ++ )
            {
                if (i != 4)
                {
                    this.FontSettingsList[i].WriteFont(biffWriter, this);
                }
            }

            foreach (Int16 key in this.NumberFormats.Keys)
            {
                // Only custom formats, with ids of 176 and up, are written; built-in ids are left
                // out.
                if (key >= FirstCustomFormatIndex)
                {
                    biffWriter.StartWriteBIFF8Record(BiffFormat.Format);
                    biffWriter.Put16(key);
                    biffWriter.PutString(this.NumberFormats[key]);
                    biffWriter.WriteBIFF8Buffer();
                }
            }

            foreach (XLStyle style in this.Styles)
            {
                style.WriteXFRecord(biffWriter);
            }
            foreach (SellaRexRecord styleRecord in this.SellaRexRecords)
            {
                styleRecord.Write(biffWriter);
            }
            // Position of the sheet entry records. They are written here, then written again at
            // this same position after InitBIFFSheetDate has run on every sheet.
            Int64 sheetTableStreamOffsetPos = destStream.Position;
            foreach (XLSheet sheet in this.SheetStore)
            {
                sheet.GenerateSheetData(biffWriter);
            }
            // External cell data is written only while formulas are kept.
            if (this.KeepFormulas && this._externRecords != null)
            {
                this._externRecords.SaveRecords(biffWriter);
            }
            // Only the entries after the eight fixed colours are written, as pc - 8 RGB triples
            // each followed by a zero byte. This matches the first layout ReadBiffStream accepts.
            int pc = (this.Palette != null)? this._palette.Count : 0;
            if (pc > 8)
            {
				biffWriter.StartWriteBIFF8Record(BiffFormat.Palette);
                biffWriter.PutU16((UInt16)(pc - 8));
                for (int i = 8; i < pc; i++)
                {
                    Color color = Palette[i];
                    biffWriter.Put8(color.R);
                    biffWriter.Put8(color.G);
                    biffWriter.Put8(color.B);
                    biffWriter.Put8(0);
                }

				biffWriter.WriteBIFF8Buffer();
            }
            this.FlushOpaqueCopy();
            if (this._opaqueStreamList != null)
            {
                this._opaqueStreamList.SaveRecords(biffWriter);
            }
            if (this.DrawingRecords.Count > 0)
            {
                foreach (DrawingRecord2 externalsItem in this.DrawingRecords)
                {
                    // An item flagged RequiresAddInSupBook gets a SupBook record with the 14849
                    // value, which ReadBiffStream checks when reading ExternName records.
                    if (externalsItem.RequiresAddInSupBook)
                    {
                        biffWriter.StartWriteBIFF8Record(BiffFormat.SupBook);
                        biffWriter.Put16(1);
                        biffWriter.PutU16(14849);
                        biffWriter.WriteBIFF8Buffer();
                    }
                    externalsItem.Write(biffWriter);
                }
            }
            // SupBook record for the book itself, carrying the sheet count.
            biffWriter.StartWriteBIFF8Record(BiffFormat.SupBook);
            biffWriter.Put16((Int16)this.SheetStore.Count);
            biffWriter.PutU16(1025);
            biffWriter.WriteBIFF8Buffer();
            if (this.ExtraEntries.Count > 0)
            {
                biffWriter.StartWriteBIFF8Record(BiffFormat.ExternSheet);
                biffWriter.PutU16((UInt16)this.ExtraEntries.Count);
                foreach (ExternSheet entry in this.ExtraEntries)
                {
                    biffWriter.Put16(entry.SupBookIndex);
                    biffWriter.Put16(entry.FirstSheetIndex);
                    biffWriter.Put16(entry.LastSheetIndex);
                }
                biffWriter.WriteBIFF8Buffer();
            }
            foreach (XLNamedRange namedRange in this.NamedRangeStore)
            {
                namedRange.WriteRecord(biffWriter);
            }
            // The shared string table is written only when cells added strings to it.
            if (this.SharedStrings.TotalCount > 0)
            {
                this.SharedStrings.Write(biffWriter);
            }
            biffWriter.StartWriteBIFF8Record(BiffFormat.Eof);
            biffWriter.WriteBIFF8Buffer();
            foreach (XLSheet sheet in this.SheetStore)
            {
                sheet.InitBIFFSheetDate(destStream);
            }
            // Rewinds and writes the sheet entries a second time, overwriting the first copy in
            // place.
            destStream.Position = sheetTableStreamOffsetPos;
            foreach (XLSheet sheet in this.SheetStore)
            {
                sheet.GenerateSheetData(biffWriter);
            }
            #endregion Write file content part

            // Picture shapes whose anchor cell holds that shape or its image are removed again.
            // The index advances only when nothing was removed.
            foreach (XLSheet sheet in this.SheetStore)
            {
                for (int i = 0; i < sheet.Shapes.Count;)
                {
                    XLShape shape = sheet.Shapes[i];
                    if (shape is XLPictureShape)
                    {
                        XLCell c = sheet.GetCell(shape.Row, shape.Column);
                        if (c != null)
                        {
                            if (c.Value as XLShape == shape || c.Value == ((XLPictureShape)shape).Image)
                            {
                                sheet.Shapes.Remove(shape);
                                continue;
                            }
                        }
                    }
                    i++;
                }
            }
            if (this.HasProgressListener)
                biffWriter.WritingProgress -= LoadStorageProgressHandler;
        }

        /// <summary>
        /// Prepares every table a writer reads and normalises the book. A null sheetInfos means
        /// BIFF8, and 3D formula references are collected. A non-null sheetInfos means Open XML,
        /// and one SheetInfo per sheet collects used ranges and page breaks.
        /// </summary>
        private void ValidBookForSheet(List<OpenXmlWriter.SheetInfo> sheetInfos)
        {
            // Throws ArgumentException when the book has no sheets or no visible sheet.
            if (Sheets.Count == 0)
                ThrowFormatError(Strings.CannotSaveEmptyBook, true);

            bool hasVisibleSheet = false;
            foreach (XLSheet sheet in Sheets)
            {
                if (sheet.Visible)
                {
                    hasVisibleSheet = true;
                    break;
                }
            }
            if (!hasVisibleSheet)
                ThrowFormatError(Strings.CannotSaveWithoutSheets, true);
            if (HasProgressListener)
                ReportProgress(0.5f);

            // Number formats restart from the built-in table.
            NumberFormats.Clear();
            IDictionary builtInFormats = BuiltInNumberFormats.Create();
            foreach (Int16 id in builtInFormats.Keys)
            {
                NumberFormats[id] = builtInFormats[id].ToString();
            }

            // The default font is added five times so that indices 0 to 4 exist before anything
            // else is added; WriteBiffStream skips index 4.
            FontSettingsList.Clear();
            FontSettingsList.Add(DefaultFontSettings);
            FontSettingsList.Add(DefaultFontSettings);
            FontSettingsList.Add(DefaultFontSettings);
            FontSettingsList.Add(DefaultFontSettings);
            FontSettingsList.Add(DefaultFontSettings);

            SellaRexRecords.Clear();
            // Six fixed style records; their arguments are written as given.
            SellaRexRecords.Add(new SellaRexRecord(0xFFFF8010u, 3, 255));
            SellaRexRecords.Add(new SellaRexRecord(0xFFFF8011u, 6, 255));
            SellaRexRecords.Add(new SellaRexRecord(0xFFFF8012u, 4, 255));
            SellaRexRecords.Add(new SellaRexRecord(0xFFFF8013u, 7, 255));
            SellaRexRecords.Add(new SellaRexRecord(0xFFFF8000u, 0, 255));
            SellaRexRecords.Add(new SellaRexRecord(0xFFFF8014u, 5, 255));

            Styles.Clear();
            // Twenty-one fixed entries, indices 0 to 20, are seeded before any cell, row or column
            // registers a style. RegisterStyle therefore hands out 21 and up for new styles, and 0
            // for a null style.
            Styles.Add(new XLStyle(this, 0, 0, 65525, 252));
            Styles.Add(new XLStyle(this, 1, 0, 65525, 8));
            Styles.Add(new XLStyle(this, 1, 0, 65525, 8));
            Styles.Add(new XLStyle(this, 2, 0, 65525, 8));
            Styles.Add(new XLStyle(this, 2, 0, 65525, 8));
            for (int i = 5; i <= 14; i++)
            {
                Styles.Add(new XLStyle(this, 0, 0, 65525, 8));
            }
            Styles.Add(new XLStyle(this, 0, 0, 1, 0));
            Styles.Add(new XLStyle(this, 1, 43, 65525, 4));
            Styles.Add(new XLStyle(this, 1, 41, 65525, 4));
            Styles.Add(new XLStyle(this, 1, 44, 65525, 4));
            Styles.Add(new XLStyle(this, 1, 42, 65525, 4));
            Styles.Add(new XLStyle(this, 1, 9, 65525, 4));

            SharedStrings.Reset();

            List<Token> externTokens = new List<Token>();
            Int16 visibleSheetIndex = 0;
            // ExtraEntries is rebuilt with one entry per visible sheet, numbered 0, 1, 2 over
            // visible sheets only, before formula and name references add theirs.
            ExtraEntries.Clear();
            for (int i = 0; i < Sheets.Count; i++)
            {
                if (Sheets[i].Visible)
                {
                    ExternSheet.FindOrAdd(this, visibleSheetIndex);
                    visibleSheetIndex++;
                }
            }

            // A selected sheet that is hidden is deselected and replaced by the first visible
            // sheet after it or, if there is none, by the last visible sheet before it. Example:
            // with visibility true, false, true and sheet 1 selected, sheet 2 becomes selected.
            List<int> selectedIndices = Sheets.SelectedIndices;
            for (int i = 0; i < selectedIndices.Count; i++)
            {
                int selectedIndex = selectedIndices[i];
                if (selectedIndex > -1 && selectedIndex < Sheets.Count && !Sheets[selectedIndex].Visible)
                {
                    Sheets.SelectedIndices.Remove(selectedIndex);
                    int replacement = -1;
                    for (int j = 0; j < Sheets.Count; j++)
                    {
                        if (Sheets[j].Visible)
                        {
                            replacement = j;
                            if (j > selectedIndex)
                            {
                                break;
                            }
                        }
                    }
                    if (replacement >= 0)
                    {
                        Sheets.SetSelectedSheet(replacement);
                    }
                }
            }

            // The first shown tab follows the same rule. A value of -1 would mean no visible
            // sheet, which the check above has already ruled out.
            int firstIndex = Sheets.FirstIndex;
            if (firstIndex > -1 && firstIndex < Sheets.Count && !Sheets[firstIndex].Visible)
            {
                int replacement = -1;
                for (int j = 0; j < Sheets.Count; j++)
                {
                    if (Sheets[j].Visible)
                    {
                        replacement = j;
                        if (j > firstIndex)
                        {
                            break;
                        }
                    }
                }
                Sheets.FirstIndex = replacement;
            }

            foreach (XLSheet sheet in SheetStore)
            {
                // In Open XML mode the SheetInfo added here is the last in the list, and the code
                // below updates it through sheetInfos[Count - 1].
                sheetInfos?.Add(new OpenXmlWriter.SheetInfo(sheet));

                XLPrintSettings printSettings = sheet.PrintSettings;
                if (printSettings != null)
                {
                    // Header and footer pictures get a position tag (LH, CH, RH for headers; LF,
                    // CF, RF for footers) as their link name unless the name already starts with
                    // it. Each picture is also bound to the sheet.
                    XLPictureShape headerLeft = printSettings.HeaderPictureLeft as XLPictureShape;
                    if (headerLeft != null)
                    {
                        SetSheetToImage(headerLeft, sheet, "LH");
                    }
                    XLPictureShape headerCenter = printSettings.HeaderPictureCenter as XLPictureShape;
                    if (headerCenter != null)
                    {
                        SetSheetToImage(headerCenter, sheet, "CH");
                    }
                    XLPictureShape headerRight = printSettings.HeaderPictureRight as XLPictureShape;
                    if (headerRight != null)
                    {
                        SetSheetToImage(headerRight, sheet, "RH");
                    }
                    XLPictureShape footerLeft = printSettings.FooterPictureLeft as XLPictureShape;
                    if (footerLeft != null)
                    {
                        SetSheetToImage(footerLeft, sheet, "LF");
                    }
                    XLPictureShape footerCenter = printSettings.FooterPictureCenter as XLPictureShape;
                    if (footerCenter != null)
                    {
                        SetSheetToImage(footerCenter, sheet, "CF");
                    }
                    XLPictureShape footerRight = printSettings.FooterPictureRight as XLPictureShape;
                    if (footerRight != null)
                    {
                        SetSheetToImage(footerRight, sheet, "RF");
                    }
                }

                // Only the first list-type validation is checked. It is removed when its source
                // formula fails to parse or names a sheet outside this book, and the loop stops
                // after it either way.
                if (sheet.DataValidations.Count > 0)
                {
                    for (int i = 0; i < sheet.DataValidations.Count; i++)
                    {
                        XLDataValidation validation = sheet.DataValidations[i];
                        if (validation.ValidationType == XLValidationType.List)
                        {
                            bool invalidSource = false;
                            try
                            {
                                CellFormula formula = new CellFormula(this);
                                formula.Formula = validation.FirstFormula;
                                if (formula.Sheet != null)
                                {
                                    invalidSource = SheetStore.IndexOf(formula.Sheet) < 0;
                                }
                            }
                            catch
                            {
                                invalidSource = true;
                            }
                            if (invalidSource)
                            {
                                sheet.DataValidations.RemoveAt(i);
                            }
                            break;
                        }
                    }
                }

                // RTF comment text is parsed. A comment with an empty rectangle gets a 2000 by 500
                // box, placed 100 to the right of its column's left edge and 100 above its row
                // top.
                foreach (XLComment comment in sheet.Comments)
                {
                    if (comment.TextBox.Text.StartsWith("{\\rtf1"))
                    {
                        RichTextParser parser = new RichTextParser(this);
                        parser.Rtf = comment.TextBox.Text;
                    }
                    RectangleF bounds = comment.TextBox.Rectangle;
                    if (bounds.IsEmpty)
                    {
                        int left = sheet.GetColumnLeft(comment.ColumnIndex);
                        int top = sheet.GetRowTop(comment.RowIndex);
                        comment.TextBox.Rectangle = new Rectangle(left + 100, top - 100, 2000, 500);
                    }
                }

                // A selected range that overlaps any later range is removed, so the ranges kept do
                // not overlap. Example: rows 0-2 and rows 2-4 in the same columns drop the first
                // range.
                List<XLCellRange> overlappingRanges = new List<XLCellRange>();
                for (int i = 0; i < sheet.SelectedCells.Count; i++)
                {
                    XLCellRange range = sheet.SelectedCells[i];
                    for (int j = i + 1; j < sheet.SelectedCells.Count; j++)
                    {
                        XLCellRange other = sheet.SelectedCells[j];
                        if (other.RowFrom <= range.RowTo && other.RowTo >= range.RowFrom && other.ColumnFrom <= range.ColumnTo && other.ColumnTo >= range.ColumnFrom)
                        {
                            overlappingRanges.Insert(0, range);
                            break;
                        }
                    }
                }
                foreach (XLCellRange range in overlappingRanges)
                {
                    sheet.SelectedCells.Remove(range);
                }

                // Outline pass: after a collapsed column, the following columns with a deeper
                // level are hidden until one at the same or a lower level appears. When summaries
                // sit to the right, the deeper columns before the collapsed one are hidden instead
                // and tracking ends at once.
                int collapsedLevel = -1;
                for (int c = 0; c < sheet.Columns.Count; c++)
                {
                    XLColumn column = sheet.Columns[c];
                    if (column != null)
                    {
                        if (column.OutlineLevel <= collapsedLevel)
                        {
                            collapsedLevel = -1;
                        }
                        else if (collapsedLevel >= 0)
                        {
                            column.Visible = false;
                        }
                        if (collapsedLevel == -1 && column.Collapsed)
                        {
                            collapsedLevel = column.OutlineLevel;
                            if (sheet.OutlinesRight)
                            {
                                for (int k = c - 1; k >= 0; k--)
                                {
                                    XLColumn previous = sheet.Columns[k];
                                    if (previous == null || previous.OutlineLevel <= collapsedLevel)
                                    {
                                        break;
                                    }
                                    previous.Visible = false;
                                }
                                collapsedLevel = -1;
                            }
                        }
                        // Every column's style is registered, and page breaks are recorded for
                        // Open XML.
                        RegisterStyle(column.Style);
                        if (sheetInfos != null && column.PageBreak)
                        {
                            sheetInfos[sheetInfos.Count - 1].ColumnBreaks.Add(c);
                        }
                    }
                }

                // Rows follow the same outline rule, using OutlinesBelow. Example with
                // OutlinesBelow: levels 1, 1, 0 with the last row collapsed hide rows 0 and 1.
                // Without it, a collapsed level-0 row hides the level-1 rows after it until the
                // next level-0 row.
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    XLRow row = sheet.Rows[r];
                    if (row == null)
                    {
                        continue;
                    }
                    if (row.OutlineLevel <= collapsedLevel)
                    {
                        collapsedLevel = -1;
                    }
                    else if (collapsedLevel >= 0)
                    {
                        row.Visible = false;
                    }
                    if (collapsedLevel == -1 && row.Collapsed)
                    {
                        collapsedLevel = row.OutlineLevel;
                        if (sheet.OutlinesBelow)
                        {
                            for (int k = r - 1; k >= 0; k--)
                            {
                                XLRow previous = sheet.Rows[k];
                                if (previous == null || previous.OutlineLevel <= collapsedLevel)
                                {
                                    break;
                                }
                                previous.Visible = false;
                            }
                            collapsedLevel = -1;
                        }
                    }
                    if (sheetInfos != null && row.PageBreak)
                    {
                        sheetInfos[sheetInfos.Count - 1].RowBreaks.Add(r);
                    }
                    int cellCount = row._cells != null ? row._cells.Count : 0;
                    // A visible row with no cells, no style and the default height is skipped. Its
                    // page break has already been recorded above.
                    if (cellCount == 0 && row._style == null && row.Height == -1 && row.Visible)
                    {
                        continue;
                    }
                    if (row._style != null)
                    {
                        RegisterStyle(row.Style);
                    }
                    int minColumn = cellCount;
                    int maxColumn = 0;
                    for (int c = 0; c < cellCount; c++)
                    {
                        XLCell cell = sheet.GetCell(r, c);
                        if (cell == null)
                        {
                            continue;
                        }
                        object value = cell.Value;
                        // Strings, StringBuilders and enums are stored as their ToString text.
                        // Empty text is not added to the shared string table.
                        if (value != null && (value is string || value is StringBuilder || value is Enum))
                        {
                            if (value.ToString().Length > 0)
                            {
                                string text = value.ToString();
                                if (text.StartsWith("{\\rtf1"))
                                {
                                    RichTextParser parser = new RichTextParser(this) { Rtf = text };
                                    // An RTF value with an alignment raises the cell's horizontal
                                    // alignment to that value, creating a style if needed. An
                                    // existing alignment that is larger is kept.
                                    if (parser.Alignment > 0)
                                    {
                                        if (cell.Style == null)
                                        {
                                            cell.Style = new XLStyle(this);
                                        }
                                        if (parser.Alignment > cell.Style.AlignHorz)
                                        {
                                            cell.Style.AlignHorz = parser.Alignment;
                                        }
                                    }
                                }
                                SharedStrings.AddString(text);
                            }
                        }
                        // A null style maps to index 0 and is not added.
                        RegisterStyle(cell.Style);

                        // Shape, bitmap and image values become sheet shapes tagged with
                        // FontSettingsList as owner; ClearAfterSave uses that tag to find and
                        // remove them. A shape still at 0,0 is anchored to this cell. The sheet's
                        // preserved drawing records are cleared so the drawing is generated from
                        // the shapes.
                        XLShape shape = value as XLShape;
                        if (shape != null)
                        {
                            XLShape copy = shape.Clone();
                            copy._owner = FontSettingsList;
                            if (copy._row == 0 && copy._column == 0)
                            {
                                copy._row = r;
                                copy._column = c;
                            }
                            if (sheet._opaqueSheetStreamList != null)
                            {
                                sheet._opaqueSheetStreamList.Clear();
                            }
                            sheet.Shapes.Add(copy);
                        }
                        else if (value is C1Bitmap)
                        {
                            XLPictureShape picture = new XLPictureShape((C1Bitmap)value);
                            picture._owner = FontSettingsList;
                            picture._row = r;
                            picture._column = c;
                            if (sheet._opaqueSheetStreamList != null)
                            {
                                sheet._opaqueSheetStreamList.Clear();
                            }
                            sheet.Shapes.Add(picture);
                        }
                        else if (value is Image)
                        {
                            XLPictureShape picture = new XLPictureShape((Image)value);
                            picture._owner = FontSettingsList;
                            picture._row = r;
                            picture._column = c;
                            if (sheet._opaqueSheetStreamList != null)
                            {
                                sheet._opaqueSheetStreamList.Clear();
                            }
                            sheet.Shapes.Add(picture);
                        }

                        // BIFF mode only. The formula gets this sheet when it has none and is
                        // rebuilt if it is not yet parsed; if rebuilding throws, the formula is
                        // dropped and the rest of this cell is skipped. 3D reference tokens are
                        // collected so extern indices can be set after all sheets are processed.
                        if (sheetInfos == null && cell.ParsedFormula != null)
                        {
                            if (cell.ParsedFormula.Sheet == null)
                            {
                                cell.ParsedFormula.Sheet = sheet;
                            }
                            if (!cell.ParsedFormula.IsParsed)
                            {
                                try
                                {
                                    cell.ParsedFormula.Formula = cell.ParsedFormula.BuildFormula();
                                }
                                catch (Exception)
                                {
                                    cell.ParsedFormula = null;
                                    continue;
                                }
                            }
                            if (cell.ParsedFormula.IsParsed)
                            {
                                foreach (Token token in cell.ParsedFormula.Tokens)
                                {
                                    if (token is Ref3dToken)
                                    {
                                        externTokens.Add(token);
                                    }
                                }
                            }
                        }

                        // Open XML mode. Values other than pictures, hyperlinks, formulas and
                        // styles not from the original set count as used; they widen the sheet's
                        // used range and this row's column span.
                        if (sheetInfos != null)
                        {
                            OpenXmlWriter.SheetInfo info = sheetInfos[sheetInfos.Count - 1];
                            if (value != null && !(value is XLPictureShape) && !(value is C1Bitmap) && !(value is Image)
                                || cell.Hyperlink != null || cell.ParsedFormula != null
                                || cell.Style != null && !cell.Style._FromOriginalStyleSet)
                            {
                                if (r < info.FirstRow)
                                {
                                    info.FirstRow = r;
                                }
                                if (c < info.FirstColumn)
                                {
                                    info.FirstColumn = c;
                                }
                                if (r > info.LastRow)
                                {
                                    info.LastRow = r;
                                }
                                if (c > info.LastColumn)
                                {
                                    info.LastColumn = c;
                                }
                                if (c < minColumn)
                                {
                                    minColumn = c;
                                }
                                if (c > maxColumn)
                                {
                                    maxColumn = c;
                                }
                            }
                        }
                    }
                    // minColumn starts at the cell count and maxColumn at 0, so a row with no used
                    // cell gets a span of 0 to 0. Example: used cells at 2 and 5 give a span of 2
                    // to 5.
                    if (minColumn > maxColumn)
                    {
                        minColumn = maxColumn;
                    }
                    if (sheetInfos != null)
                    {
                        sheetInfos[sheetInfos.Count - 1].Rows.Add(new OpenXmlWriter.IndexRange(r, minColumn, maxColumn));
                    }
                }
                if (sheetInfos != null)
                {
                    sheetInfos[sheetInfos.Count - 1].ClampRange();
                }
            }

            // Now that ExtraEntries holds the visible sheets, each collected 3D reference and each
            // named-range cell range gets the index of an entry for its sheet span. The entry is
            // added if it is missing.
            foreach (Token token in externTokens)
            {
                Area3dToken area = token as Area3dToken;
                if (area != null)
                {
                    area.ExternIndex = ExternSheet.FindOrAdd(this, area.SheetIndex, area.LastSheetIndex);
                }
                else
                {
                    Ref3dToken reference = token as Ref3dToken;
                    if (reference != null)
                    {
                        reference.ExternIndex = ExternSheet.FindOrAdd(this, reference.SheetIndex);
                    }
                }
            }
            foreach (XLNamedRange namedRange in NamedRanges)
            {
                foreach (XLCellRange cellRange in namedRange.CellRanges)
                {
                    // Uses each cell range's own SheetFrom/SheetTo.
                    cellRange._externIndex = ExternSheet.FindOrAdd(this, cellRange.SheetFrom, cellRange.SheetTo);
                }
            }
            if (HasProgressListener)
                ReportProgress(1);
        }

        /// <summary>
        /// Undoes the save preparation: it empties the tables ValidBookForSheet filled and resets
        /// the object cache. It also removes shapes whose owner is FontSettingsList, the temporary
        /// ones, with i-- so the shape that moves into the freed slot is checked.
        /// </summary>
        private void ClearAfterSave()
        {
            FontSettingsList.Clear();
            NumberFormats.Clear();
            SharedStrings.Reset();
            Styles.Clear();
            SellaRexRecords.Clear();
            foreach (XLSheet sheet in SheetStore)
            {
                for (int i = 0; i < sheet.Shapes.Count; i++)
                {
                    if (sheet.Shapes[i]._owner == FontSettingsList)
                    {
                        sheet.Shapes.RemoveAtIndex(i);
                        i--;
                    }
                }
            }
            ObjectCacheStore.Reset(null);
            if (HasProgressListener)
                ReportProgress(100);
        }

		#endregion

		#region Style

        /// <summary>
        /// Returns the style's index in Styles, adding the style when its _FormatFlag key is new.
        /// Reusing an existing non-zero entry clears its _FromOriginalStyleSet flag, which makes
        /// cells using it count as used in the Open XML bounds.
        /// </summary>
        internal int RegisterStyle(XLStyle style)
        {
            int index = GetStyleIndex(style);
            if (index >= 0 && index < Styles.Count)
            {
                if (index > 0)
                {
                    Styles[index]._FromOriginalStyleSet = false;
                }
                return index;
            }
            Styles.Add(style);
            return Styles.Count - 1;
        }

        private Int32 GetStyleIndex(XLStyle style)
        {
            if (style == null)
            {
                return 0;// Using default 
            }
            // Init fills in _FormatFlag for this book before the lookup. RegisterStyle treats any
            // index outside Styles as a new style.
            style.Init(this);
            return Styles.IndexOfKey(style._FormatFlag);
        }

        private static void SetSheetToImage(XLPictureShape image, XLSheet sheet, string v)
        {
            // A link name that already begins with the tag is kept, so repeated saves do not
            // change it.
            if (!image.LinkName.StartsWith(v))
            {
                image.LinkName = v;
            }
            image.Sheet = sheet;
        }

        #endregion
        
        #endregion
    }
}
