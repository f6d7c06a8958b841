namespace C1.Silverlight.Excel
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Text;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using C1.Silverlight.Excel.Tokens;

    /// <summary>
    /// Represents an Excel XLS or XLSX workbook file.
    /// </summary>
	public class C1XLBook : ICloneable
	{
		#region ** constants and fields
		internal const int FIRSTUSERFORMAT = 176;		// Excel requirement
		internal const int MAXBIFFLEN = 8224;			// Excel requirement: the max length of a BIFF record
		internal const bool SAVESST = true;

		internal CompatibilityMode _compatibilityMode = CompatibilityMode.Excel2007;

		internal XLSheetCollection	_sheets;			// sheet collection
		internal Dictionary<short, string> _formats;	// fmt2..FIRSTUSERFORMAT - BIFF/Excel built-in formats collection
		internal SharedStringTable	_sst;				// shared strings collection
		internal List<XLStyle>		_styles;			// styles
		internal List<XLFont>		_fonts;				// fonts (default fonts)
		internal List<BiffExtSheet>	_extSheets;			// biff8 links to 3D cell ranges (structure: the 1-st cell range - the 1-st sheet reference group, the 2-d cell range - the 2-s sheet reference group, etc.)
		internal List<BiffExtName>	_extNames;			// biff8 links to 3D cell ranges (structure: the 1-st named reference - the 1-st sheet reference group, the 2-d named reference - the 2-s sheet reference group, etc.)
		internal XLNamedRangeCollection	_namedRanges;	// defined names collection
		internal FormulaCollection	_formulas;			// shared formulas
		internal XLFont				_defaultFont;		// default font (used for new cells)
		internal int				_twipsPerChar;		// twips per char/symbol for datasheet columns
		internal string				_author;			// author
		internal CalculationMode	_calcMode;			// calculation mode
		internal bool				_use1904DateSystem;
		internal bool				_noAccess;			// no UAC permission
		internal bool				_keepFormulas;
		internal bool				_loading;			// currently workbook is loading
		internal string				_listSeparator;		// the list separator used in the workbook

		private Dictionary<string, Color[]> _colorSchemas;	// working colors (16 colors: WindowBackground, WindowText, etc. ), @see GetColorSchema
		static Point _dpi;
		private List<Color> _palette = new List<Color>();
		#endregion end of ** constants and fields

		#region ** object construction and initialization
		/// <summary>
		/// Initializes a new instance of the <see cref="C1XLBook"/> class.
		/// </summary>
		/// <remarks>The constructor simply creates a new sheet.</remarks>
		public C1XLBook()
		{
            Clear();
			_keepFormulas = true;
			this.FileFormat = FileFormat.OpenXml;
		}

		static C1XLBook()
		{
			_dpi = new Point();
			try
			{
				C1XLBook.AddProviders();
			}
			catch
			{
			}
		}

		private static void AddProviders()
		{
		}
		#endregion end of ** object construction and initialization

		#region ** public members
		/// <summary>
		/// Gets a <see cref="XLSheetCollection"/> containing the sheets in this workbook.
		/// </summary>
		[Browsable(false)]
		public XLSheetCollection Sheets
		{
			get { return _sheets; }
		}

        /// <summary>
        /// Gets or sets a default font to use in new cells/styles.
        /// </summary>
		public XLFont DefaultFont
		{
			get { return _defaultFont; }
			set 
			{
				if (value == null)
				{
					value = new XLFont("Arial", 10);
				}
				XLFont oldFont = _defaultFont;
				_defaultFont = value;
				Point dpi = GetDpi();
				int prevTwipsPerChar  = _twipsPerChar;
				// Twips per character is size * (960 + DPI.X) / 100; at 96 DPI a 10pt font gives
				// 10 * 1056 / 100 = 105.
				_twipsPerChar = (int)(value.SizeInPoints * (960 + dpi.X) / 100);
				// Rescaling runs only when a previous value existed, so the first font set during
				// Reset leaves column widths untouched.
				if (prevTwipsPerChar > 0 && prevTwipsPerChar != _twipsPerChar)
				{
					// apply new font to the loaded columns and cells
					foreach (XLSheet sheet in this.Sheets)
					{
						for (int col = 0; col < sheet.Columns.Count; col++)
						{
							int cw = sheet.Columns[col]._width;
							if (cw > 0)
							{
								// Width scales by old/new twips-per-char, so a width of 210 at 105
								// becomes 105 when the new font gives 210.
								sheet.Columns[col]._width = cw * prevTwipsPerChar / _twipsPerChar;
							}
						}
						for (int row = 0; row < sheet.Rows.Count; row++)
						{
							for (int col = 0; col < sheet.Columns.Count; col++)
							{
								XLCell cell = sheet[row, col];
								if (cell != null)
								{
									XLStyle style = cell.Style;
									// Only styles still sharing the old font instance (reference
									// equality) are moved to the new default; styles with their
									// own fonts keep them.
									if (style != null && style.Font == oldFont)
									{
										style.Font = _defaultFont;
									}
								}
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Gets or sets whether the component should preserve formulas when loading XLS/XLSX files.
        /// </summary>
		[DefaultValue(true)]
		[Description("Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.")]
		public bool KeepFormulas
		{
			get
			{
				return _keepFormulas;
			}
			set
			{
				_keepFormulas = value;
			}
		}

        /// <summary>
        /// Clears the <see cref="C1XLBook"/>, removes all of its properties and sheets.
        /// </summary>
        public void Clear() 
		{
            Reset();
			Sheets.Add();
		}

        /// <summary>
        /// Gets or sets the author of the book.
        /// </summary>
		[Browsable(false)]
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
        /// Gets or sets the list separator used in the book.
        /// Example of usage: When displaying cell function argument separators, etc.
        /// </summary>
		[Browsable(false)]
		public string ListSeparator
		{
			get
			{
				if (!string.IsNullOrEmpty(_listSeparator))
				{
					return _listSeparator;
				}
				// Empty or null values fall back to the current culture's list separator, so the
				// getter never returns empty.
				return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			}
			set
			{
				_listSeparator = value;
			}
		}

        /// <summary>
        /// Gets or sets whether the component should use temporary files instead of memory when loading and saving files.
        /// </summary>
		[Browsable(false)]
		public bool UseTempStorage { get; set; }

		/// <summary>
		/// Gets or sets calculation mode for the book.
		/// </summary>
		[Browsable(false)]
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
		/// Gets all named ranges for the book.
		/// </summary>
		[Browsable(false)]
		public XLNamedRangeCollection NamedRanges
		{
			get 
			{
				return _namedRanges;
			}
		}

        /// <summary>
        /// Gets or sets the palette used to store and use colors in the <see cref="C1XLBook"/>.
        /// </summary>
        [Browsable(false)]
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
		/// Gets whether the workbook is loading now.
		/// </summary>
		[Browsable(false)]
		public bool IsLoading
		{
			get
			{
				return _loading;
			}
		}

        /// <summary>
        /// Gets or sets the compatibility mode, which determines the Excel feature set that this <see cref="C1XLBook"/> supports.
        /// </summary>
        [DefaultValue(CompatibilityMode.Excel2007)]
		public CompatibilityMode CompatibilityMode
		{
			get { return _compatibilityMode; }
			set { _compatibilityMode = value; }
		}

		internal FileFormat FileFormat { get; set; }

		internal int MaxRows
		{
			get 
			{
				return GetMaxRows(this.CompatibilityMode);
			}
		}
		internal int MaxColumns
		{
			get
			{
				return GetMaxColumns(this.CompatibilityMode);
			}
		}
		internal int MaxStyles
		{
			get
			{
				return GetMaxStyles(this.CompatibilityMode);
			}
		}

		internal static int GetMaxRows(CompatibilityMode mode)
		{
			switch (mode)
			{
				case CompatibilityMode.Excel2003:
					return 65536;
				case CompatibilityMode.NoLimits:
					return 1073741824;
				default:
					return 1048576;
			}
		}
		internal static int GetMaxColumns(CompatibilityMode mode)
		{
			switch (mode)
			{
				case CompatibilityMode.Excel2003:
					return 256;
				case CompatibilityMode.NoLimits:
					return 1073741824;
				default:
					return 18278;
			}
		}
		private static int GetMaxStyles(CompatibilityMode mode)
		{
			switch (mode)
			{
				case CompatibilityMode.Excel2003:
					return 4050;
				case CompatibilityMode.NoLimits:
					return 1073741824;
				default:
					return 65536;
			}
		}
		private bool CheckLimits(CompatibilityMode mode)
		{
			return CheckLimits(GetMaxRows(mode), GetMaxColumns(mode), GetMaxStyles(mode));
		}
		private bool CheckLimits(int maxRows, int maxCols, int maxStyles)
		{
			// Limit checks throw instead of returning false, so the callers' false branch is never
			// taken.
			if (this._styles.Count > maxStyles)
			{
				throw new ArgumentException(Strings.CannotSaveBookTooManyStyles);
			}
			foreach (XLSheet sh in this.Sheets)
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
		private bool CheckLimits(FileFormat format)
		{
			CompatibilityMode mode = this.CompatibilityMode;
			if (mode != CompatibilityMode.NoLimits)
			{
				// Outside NoLimits, CSV is checked against the 2003 limits and all other formats
				// against the 2007 limits, whatever mode is set.
				mode = format == FileFormat.Csv ? CompatibilityMode.Excel2003 : CompatibilityMode.Excel2007;
			}
			return CheckLimits(mode);
		}
		#endregion end of ** public members

		#region ** colors

		internal Color[] GetColorSchema(string schemaName)	// 0..15: 0-WindowBackground, 1-WindowText, 2-LightBackground, 3-DarkBackground, ...
		{
			if (!string.IsNullOrEmpty(schemaName) && _colorSchemas.ContainsKey(schemaName) && _colorSchemas[schemaName] != null)
			{
				return _colorSchemas[schemaName];
			}
			return XLStyle.DefaultColorSchema;
		}
		internal void SetColorSchema(string schemaName, Color[] colors)
		{
			var clrDef = XLStyle.DefaultColorSchema;
			if (colors == null)
			{
				colors = clrDef;
			}
			else
			{
				// colors defined by user override defaults
				var lst = new List<Color>();
				for (int i = 0; i < clrDef.Length; i++)
				{
					if (i < colors.Length && !XLStyle.IsEmpty(colors[i]))
					{
						lst.Add(colors[i]);
					}
					else
					{
						lst.Add(clrDef[i]);
					}
				}
				colors = lst.ToArray();
			}
			if (_colorSchemas.ContainsKey(schemaName))
			{
				_colorSchemas[schemaName] = colors;
			}
			else
			{
				_colorSchemas.Add(schemaName, colors);
			}
		}
		internal Color GetColorByName(string colorName, string schemaName)	// 0..15: 0-WindowBackground, 1-WindowText, ...
		{
			int index = GetColorIndex(colorName);	// colorName is "Window", "Dk1", "Accent2", ...
			Color[] cc = GetColorSchema(schemaName);
			// The index can reach 11, so a schema shorter than 12 colours would throw here.
			return cc[index];
		}
		internal void SetColorByName(string colorName, string schemaName, Color clr)
		{
			// get color by name
			int index = GetColorIndex(colorName);	// colorName is "Window", "Dk1", "Accent2", ...
			// check schema
			Color[] cc = GetColorSchema(schemaName);
			// set schema
			if (cc[index] != clr)
			{
				// When the schema is the shared default array, this assignment also changes the
				// default seen by every other schema.
				cc[index] = clr;
				SetColorSchema(schemaName, cc);
			}
		}

		internal Color GetThemeColor(int theme)
		{
			var clrs = GetColorSchema("Office");
			return XLStyle.GetThemeColor(theme, clrs);
		}
		internal bool IsThemeColor(Color clr, out int theme, out double tint)
		{
			tint = 0;
			theme = 0;
			var clrs = GetColorSchema("Office");
			for (int i = 0; i < clrs.Length; i++)
			{
				if (clr.Equals(clrs[i]))
				{
					tint = 0;
					theme = i;
					return true;
				}
				// check negative tint
				if (clr.A < 255)
				{
					// Alpha below 255 carries a negative tint: A = 191 gives 191 / 255 - 1 ≈
					// -0.25, and that tint is confirmed against the theme colour before accepting
					// it.
					double t = (((double)clr.A) / 255.0) - 1.0;
					if (XLStyle.GetTintColor(clrs[i], t).Equals(clr))
					{
						tint = t;
						theme = i;
						return !double.IsNaN(tint);
					}
				}
				else
				{
					// Each channel's positive tint is the fraction of the gap to white that was
					// closed; the 255.1 denominator keeps a channel of 255 from dividing by zero.
					double l1 = 1.0 - (((double)(255 - clr.R)) / ((double)(255.1 - clrs[i].R)));
					double l2 = 1.0 - (((double)(255 - clr.G)) / ((double)(255.1 - clrs[i].G)));
					double l3 = 1.0 - (((double)(255 - clr.B)) / ((double)(255.1 - clrs[i].B)));
					if (l1 >= 0.0 && l2 >= 0.0 && l3 >= 0.0)
					{
						// check most dense theme color
						double e1 = 0.5 / Math.Abs(1 + clr.R - clrs[i].R); // for colors: 0, 50, 100, 191 the tinted color will be identical
						double e2 = 0.5 / Math.Abs(1 + clr.G - clrs[i].G); // and we do not want to use temperary unrepresentable luminance
						double e3 = 0.5 / Math.Abs(1 + clr.B - clrs[i].B); // of e.g. 2 for [clr.R: 100; clrs[i].R: 50] in the further code
						// All three channels must imply nearly the same tint, within a tolerance
						// that widens as a channel's difference shrinks.
						if ((Math.Abs(l1 - l2) < 3 * (e1 + e2) / 4) && (Math.Abs(l2 - l3) < 3 * (e2 + e3) / 4) && (Math.Abs(l1 - l3) < 3 * (e1 + e3) / 4))
						{
							int count = 0;
							double sum = 0;
							// Only channels that differ clearly from the theme colour (e below
							// 0.1) join the average; if none do, count is 0, tint is NaN, and
							// false is returned.
							if (e1 < 0.1)
							{
								sum += l1;
								count++;
							}
							if (e2 < 0.1)
							{
								sum += l2;
								count++;
							}
							if (e3 < 0.1)
							{
								sum += l3;
								count++;
							}
							tint = sum / count;
							theme = i;
							return !double.IsNaN(tint);
						}
					}
				}
			}
			return false;
		}
		private static int GetColorIndex(string colorName)	// 0..11: 0-WindowBackground, 1-WindowText, ...
		{
			// Names are matched case-insensitively after trimming, and any unknown name falls back
			// to index 0.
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
				default:	// windowBackground
					return 0;
			}
		}

		#endregion end of ** colors

		#region ** load and save

		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a disk file.
		/// </summary>
		/// <param name="fileName">String that specifies the name of the file, including its path.</param>
		public void Load(string fileName)
		{
			this.Load(fileName, GetFileFormat(fileName), true);
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a disk file.
		/// </summary>
		/// <param name="fileName">String that specifies the name of the file, including its path.</param>
		/// <param name="fillSheets">Whether to fill the sheets with data, or load the sheet features only.</param>
		public void Load(string fileName, bool fillSheets)
		{
			this.Load(fileName, GetFileFormat(fileName), fillSheets);
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a disk file.
		/// </summary>
		/// <param name="fileName">String that specifies the name of the file, including its path.</param>
		/// <param name="format">One of the <see cref="FileFormat"/> values.</param>
		public void Load(string fileName, FileFormat format)
		{
			this.Load(fileName, format, true);
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a disk file.
		/// </summary>
		/// <param name="fileName">String that specifies the name of the file, including its path.</param>
		/// <param name="format">One of the <see cref="FileFormat"/> values.</param>
		/// <param name="fillSheets">Whether to fill the sheets with data, or load the sheet features only.</param>
		public void Load(string fileName, FileFormat format, bool fillSheets)
		{
			switch (format)
			{
				case FileFormat.Csv:
					// CSV loading fills only the first sheet; the other sheets are not touched.
					if (this.Sheets.Count > 0)
					{
						this.Sheets[0].LoadCsv(fileName);
					}
					break;
				case FileFormat.OpenXml:
				case FileFormat.OpenXmlTemplate:
				case FileFormat.OpenXmlMacro:
					this.LoadInternalOpenXml(fileName, fillSheets);
					break;
			}
		}
		/// <summary>
		/// Saves the <see cref="C1XLBook"/> to a file.
		/// </summary>
		/// <param name="fileName">String that specifies the name of the file, including its path.</param>
		public void Save(string fileName)
		{
			this.Save(fileName, GetFileFormat(fileName));
		}
		/// <summary>
		/// Saves the <see cref="C1XLBook"/> to a file.
		/// </summary>
		/// <param name="fileName">String that specifies the name of the file, including its path.</param>
		/// <param name="format">One of the <see cref="FileFormat"/> values.</param>
		public void Save(string fileName, FileFormat format)
		{
			if (CheckLimits(format))
			{
				this.FileFormat = format;
				switch (format)
				{
					case FileFormat.Csv:
						if (this.Sheets.Count > 0)
						{
							this.Sheets[0].SaveCsv(fileName);
						}
						break;
					case FileFormat.OpenXml:
					case FileFormat.OpenXmlTemplate:
					case FileFormat.OpenXmlMacro:
						this.SaveInternalOpenXml(fileName);
						break;
				}
			}
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a stream.
		/// </summary>
		/// <param name="stream">Stream source to load <see cref="C1XLBook"/> from.</param>
		public void Load(Stream stream)
		{
			this.Load(stream, FileFormat.OpenXml, true);
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a stream.
		/// </summary>
		/// <param name="stream">Stream source to load <see cref="C1XLBook"/> from.</param>
		/// <param name="fillSheets">Whether to fill the sheets with data, or load the sheet features only.</param>
		public void Load(Stream stream, bool fillSheets)
		{
			this.Load(stream, FileFormat.OpenXml, fillSheets);
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a stream.
		/// </summary>
		/// <param name="stream">Stream source to load <see cref="C1XLBook"/> from.</param>
		/// <param name="format">One of the <see cref="FileFormat"/> values.</param>
		public void Load(Stream stream, FileFormat format)
		{
			this.Load(stream, format, true);
		}
		/// <summary>
		/// Loads the <see cref="C1XLBook"/> from a stream.
		/// </summary>
		/// <param name="stream">Stream source to load <see cref="C1XLBook"/> from.</param>
		/// <param name="format">One of the <see cref="FileFormat"/> values.</param>
		/// <param name="fillSheets">Whether to fill the sheets with data, or load the sheet features only.</param>
		public void Load(Stream stream, FileFormat format, bool fillSheets)
		{
			switch (format)
			{
				case FileFormat.Csv:
					if (this.Sheets.Count > 0)
					{
						this.Sheets[0].LoadCsv(stream);
					}
					break;
				case FileFormat.OpenXml:
				case FileFormat.OpenXmlTemplate:
				case FileFormat.OpenXmlMacro:
					this.LoadInternalOpenXml(stream, fillSheets);
					break;
			}
		}
		/// <summary>
		/// Saves the <see cref="C1XLBook"/> content to a stream.
		/// </summary>
		/// <param name="stream">Stream where the <see cref="C1XLBook"/> will be saved.</param>
		public void Save(Stream stream)
		{
			this.Save(stream, FileFormat.OpenXml);
		}
		/// <summary>
		/// Saves the <see cref="C1XLBook"/> content to a stream.
		/// </summary>
		/// <param name="stream">Stream where <see cref="C1XLBook"/> will be saved to.</param>
		/// <param name="format">One of the <see cref="FileFormat"/> values.</param>
		public void Save(Stream stream, FileFormat format)
		{
			if (CheckLimits(format))
			{
				this.FileFormat = format;
				switch (format)
				{
					case FileFormat.Csv:
						if (this.Sheets.Count > 0)
						{
							this.Sheets[0].SaveCsv(stream);
						}
						break;
					case FileFormat.OpenXml:
					case FileFormat.OpenXmlTemplate:
					case FileFormat.OpenXmlMacro:
						this.SaveInternalOpenXml(stream);
						break;
				}
			}
		}
		#endregion end of ** load and save

		#region ** conversions
		/// <summary>
		/// Converts dimension values from pixels to twips.
		/// </summary>
		public static int PixelsToTwips(double pix)
		{
			Point dpi = GetDpi();
			// At 96 DPI one pixel is 1440 / 96 = 15 twips; the result is truncated toward zero.
			return (int)((double)pix * 1440 / dpi.X);
		}
		/// <summary>
		/// Converts dimension values from twips to pixels.
		/// </summary>
		public static int TwipsToPixels(double twip)
		{
			Point dpi = GetDpi();
			return (int)(((double)twip / 1440) * dpi.X);
		}
		private static Point GetDpi()
		{
			// DPI is fixed at 96 the first time it is needed and is never read from the display.
			if (_dpi.X == 0)
			{
				_dpi = new Point(96, 96);
			}
			return _dpi;
		}
		#endregion end of ** conversions

		#region ** ICloneable

		object ICloneable.Clone()
		{
			return this.Clone();
		}
		/// <summary>
		/// Creates a deep copy of this workbook.
		/// </summary>
		/// <returns>A copy of this <see cref="C1XLBook"/>.</returns>
		public C1XLBook Clone()
		{
			// MemberwiseClone shares every list and dictionary with the source, so each collection
			// must be rebuilt on the copy before it is used.
			C1XLBook obj = (C1XLBook)this.MemberwiseClone();
			// styles
			obj._styles = new List<XLStyle>();
			foreach (XLStyle style in this._styles)
			{
				obj._styles.Add(style.Clone(obj));
			}
			// other collections
			obj._fonts = new List<XLFont>(this._fonts);
			obj._sheets = this.Sheets.Clone(obj);
			obj._namedRanges = this.NamedRanges.Clone(obj);
			return obj;
		}
		#endregion

		#region ** internal: general
		internal string vbaCodeName { get; set; }
		internal Guid vbaCodeGuid { get; set; }
		internal byte[] vbaCodeData { get; set; }

		internal void Reset()
		{
			_sst			= new SharedStringTable(this);
			_styles			= new List<XLStyle>();
			_extSheets		= new List<BiffExtSheet>();
			_extNames		= new List<BiffExtName>();
			_sheets			= new XLSheetCollection(this);
			_namedRanges	= new XLNamedRangeCollection(this);
			_formulas		= new FormulaCollection(this);

			_calcMode = CalculationMode.Auto;
			_use1904DateSystem = false;

			// fonts: default font is the first
			this.DefaultFont = new XLFont("Arial", 10);	// default is Arial(s10)
			// predefined formats
			_formats = new Dictionary<short, string>();
			IDictionary builtin = BuiltInFormats.GetFormats();
			foreach (short index in builtin.Keys)
			{
				_formats[index] = builtin[index].ToString();
			}
			// fonts
			_fonts = new List<XLFont>();
			_fonts.Add(_defaultFont);

			// color schemes
			_colorSchemas = new Dictionary<string, Color[]>();

			// vbaCode
			this.vbaCodeName = string.Empty;
			this.vbaCodeGuid = Guid.Empty;
			this.vbaCodeData = null;
		}

		internal int TwipsPerChar
		{
			get { return _twipsPerChar; }
		}
		internal int CharsToTwips(int value)
		{
			Point dpi = GetDpi();
			// TwipsPerChar / 72 is integer division, so cpt is a whole number; at 96 DPI with a
			// 10pt font TwipsPerChar is 105, giving cpt = 1.
			decimal cpt = this.TwipsPerChar / 72;
			int twips = (int)decimal.Truncate((256 * value - 9216 / this.TwipsPerChar) / 256 * cpt);
			return (int)(twips * (1440 / dpi.X));
		}
		internal int TwipsToChars(int value)
		{
			Point dpi = GetDpi();
			decimal cpt = this.TwipsPerChar / 72;
			// The reverse of CharsToTwips: twips become pixels at the current DPI, are divided by
			// cpt, and 3 * cpt / 4 is added before truncating toward zero.
			int chars = (int)decimal.Truncate((value * (decimal)dpi.X / cpt / 1440) + 3 * cpt / 4);
			return chars;
		}
		internal static void Throw(string msg)
		{
			C1XLBook.Throw(msg, false);
		}
		internal static void Throw(string msg, bool badArgument)
		{
			if (badArgument)
			{
				throw new ArgumentException(msg);
			}
			else
			{
                FormatException ex = new FormatException(msg);
				throw ex;
			}
		}
		internal static int GetCodePage(CultureInfo ci)
		{
			switch (ci.Name)
			{
				case "th-TH":
					return 874;	// Thai
				case "ja-JP":
					return 932;	// Japanese
				case "zh-Hans":
					return 936;	// China
				case "ko-KR":
					return 949;	// Korean
				case "ru-RU":
					return 1251;	// Cyrillic
				case "el-GR":
					return 1253;	// Greek
				case "tr-TR":
					return 1254;	// Turkish
				case "he-IL":
					return 1255;	// Hebrew
				case "vi-VN":
					return 1258;	// Vietnum
				default:
					// Chinese cultures other than zh-Hans fall to 950, and any culture not matched
					// gets 1250.
					if (ci.Name.StartsWith("zh"))
					{
						return 950; // Taiwan
					}
					if (ci.Name.StartsWith("ar"))
					{
						return 1256; // Arabic
					}
					return 1250;	// Eastern European
			}
		}
		internal Color ColorFromIndex(int index)
		{
			// system colors
			try
			{
				if (!_noAccess)
				{
					// 0x0040 (64) is the appropriate background color for cells. 
					if (index == 0x0040)
					{
                        return XLStyle.GetSysColor(SystemColors.WindowColor);
					}
					// 0x0041 (65) is the appropriate background color for comments. 
					if (index == 0x0041)
					{
						return XLStyle.GetSysColor(SystemColors.WindowFrameColor);
					}
					// 0x7fff (32767) is the appropriate for the font foreground colors. 
					if (index == 0x7FFF)
					{
						return XLStyle.GetSysColor(SystemColors.WindowTextColor);
					}
					// 0x0050 (80) is the appropriate background color for comments.
					if (index == 0x0050)
					{
						return XLStyle.GetSysColor(SystemColors.InfoColor);
					}
				}
			}
			catch (System.UnauthorizedAccessException)
			{
				// After one access failure, system colours are no longer read and the fixed
				// fallbacks below are used from then on.
				_noAccess = true;
			}
			if (index == 0x0040)
			{
				return XLStyle.GetSysColor(Color.FromArgb(255, 0, 65, 127));
			}
			// 0x0041 (65) is the appropriate background color for comments. 
			if (index == 0x0041)
			{
				return XLStyle.GetSysColor(Color.FromArgb(255, 255, 255, 255));
			}
			// 0x7fff (32767) is the appropriate for the font foreground colors. 
			if (index == 0x7FFF)
			{
				return XLStyle.GetSysColor(Color.FromArgb(255, 0, 0, 0));
			}
			// 0x0050 (80) is the appropriate background color for comments.
			if (index == 0x0050)
			{
				return XLStyle.GetSysColor(Color.FromArgb(255, 255, 255, 224));
			}

			// other colors are loaded from file
			if (index == 0)
			{
				// Index 0 maps to fully transparent white instead of the palette's first entry.
				return Color.FromArgb(0, 255, 255, 255);
			}
			else if (this.Palette != null && index < this.Palette.Length)
			{
				return Color.FromArgb(255, this.Palette[index].R, this.Palette[index].G, this.Palette[index].B);
			}
			return XLStyle.ColorFromIndex(index);
		}
		internal short IndexFromColor(Color color)
		{
            if (XLStyle.IsSysColor(color, SystemColors.WindowColor))
			{
				return 0x0040;
			}
            if (XLStyle.IsSysColor(color, SystemColors.WindowFrameColor))
			{
				return 0x0041;
			}
			if (XLStyle.IsSysColor(color, SystemColors.WindowTextColor))
			{
				return 0x7FFF;
			}
            if (XLStyle.IsSysColor(color, SystemColors.InfoColor))
			{
				return 0x0050;
			}
			if (XLStyle.IsTransparent(color))
			{
				return 0x0040;
			}
			// Searching from the end makes user palette entries win over the eight fixed colours
			// that share the same RGB.
			if (this.Palette != null && this.Palette.Length > 8)
			{
				for (int i = this.Palette.Length - 1; i >= 0; i--)
				{
					if (color.R == this.Palette[i].R && color.G == this.Palette[i].G && color.B == this.Palette[i].B)
					{
						return (short)i;
					}
				}
			}
			return XLStyle.IndexFromColor(color);
		}
		internal void ApplyPalette(Color[] palette, bool exist)
		{
			_palette.Clear();
			if (palette == null || palette.Length == 0)
			{
				return;
			}

			var predef = new List<Color>();
			// predefined colors
			predef.Add(Color.FromArgb(0, 0x00, 0x00, 0x00));
			predef.Add(Color.FromArgb(0, 0xFF, 0xFF, 0xFF));
			predef.Add(Color.FromArgb(0, 0xFF, 0x00, 0x00));
			predef.Add(Color.FromArgb(0, 0x00, 0xFF, 0x00));
			predef.Add(Color.FromArgb(0, 0x00, 0x00, 0xFF));
			predef.Add(Color.FromArgb(0, 0xFF, 0xFF, 0x00));
			predef.Add(Color.FromArgb(0, 0xFF, 0x00, 0xFF));
			predef.Add(Color.FromArgb(0, 0x00, 0xFF, 0xFF));
			// check that predefined colors equal to user defined
			int i;
			if (exist)
			{
				// The first eight entries of the supplied palette are compared with the eight
				// fixed colours; a palette shorter than eight entries throws here when exist is
				// true.
				for (i = 0; i < predef.Count; i++)
				{
					if (predef[i] != palette[i])
					{
						exist = false;
						break;
					}
				}
			}
			if (!exist)
			{
				// When the supplied palette does not begin with the fixed colours, they are
				// prepended so that index 8 is always the first user colour.
				_palette.AddRange(predef);
			}
			_palette.AddRange(palette);

			// update colors of loaded fonts and styles
			foreach (XLFont font in _fonts)
			{
				// protect auto color (0x40)
				if (!XLStyle.IsTransparent(font.Color))
				{
					short index = XLStyle.IndexFromColor(font.Color);
					Color defColor = XLStyle.ColorFromIndex(index);
					// Only colours that still equal the built-in default for their index are
					// remapped to this palette; explicitly chosen colours stay as they are.
					if (font.Color == defColor)
					{
						font.Color = this.ColorFromIndex(index);
					}
				}
			}
			foreach (XLStyle style in _styles)
			{
				if (!XLStyle.IsTransparent(style.ForeColor))
				{
					short index = XLStyle.IndexFromColor(style.ForeColor);
					Color defColor = XLStyle.ColorFromIndex(index);
					if (style.ForeColor == defColor)
					{
						style.ForeColor = this.ColorFromIndex(index);
					}
				}
				if (!XLStyle.IsTransparent(style.BackColor))
				{
					short index = XLStyle.IndexFromColor(style.BackColor);
					Color defColor = XLStyle.ColorFromIndex(index);
					if (style.BackColor == defColor)
					{
						style.BackColor = this.ColorFromIndex(index);
					}
				}
				if (!XLStyle.IsTransparent(style.PatternColor))
				{
					short index = XLStyle.IndexFromColor(style.PatternColor);
					Color defColor = XLStyle.ColorFromIndex(index);
					if (style.PatternColor == defColor)
					{
						style.PatternColor = this.ColorFromIndex(index);
					}
				}
			}
		}
		#endregion end of ** internal: general

		#region ** private: load and save

		private static FileFormat GetFileFormat(string fileName)
		{
			// An unknown or missing extension is treated as an Open XML workbook.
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
					return FileFormat.OpenXml;
			}
		}

		private void LoadInternalOpenXml(string fileName, bool fillSheets)
		{
			// Loading an Open XML file always switches the mode back to Excel2007, overriding any
			// mode set earlier.
			_compatibilityMode = CompatibilityMode.Excel2007;
			OpenXmlReader reader = new OpenXmlReader(this);
			reader.Load(fileName, fillSheets);
		}
		private void LoadInternalOpenXml(Stream stream, bool fillSheets)
		{
			_compatibilityMode = CompatibilityMode.Excel2007;
			OpenXmlReader reader = new OpenXmlReader(this);
			reader.Load(stream, fillSheets);
		}

		internal void StartLoad()
		{
			// destroy all
			_loading = true;
			// Reset sets DefaultFont, which resizes columns only when a previous font existed; the
			// collections it rebuilds are then emptied for the reader to fill.
			this.Reset();
			_fonts.Clear();
			_sst.Clear();
			_styles.Clear();
		}
		internal void FinishLoad()
		{
			// update default font
			XLStyle defStyle = (_styles.Count > 0 ? _styles[0] : new XLStyle(this));
			DefaultFont = defStyle.Font;
			// destroy all
			_fonts.Clear();
			_formats.Clear();
			_sst.Clear();
			_styles.Clear();
			// The temporary tables built for a load or save are discarded once it finishes and are
			// rebuilt on the next save.
			_formulas.Fill(null);
			_loading = false;
		}

		private void SaveInternalOpenXml(string fileName)
		{
            OpenXmlWriter writer = new OpenXmlWriter(this);

			StartSave(writer.Prepares);

			writer.Save(fileName);

			FinishSave();
		}

		private void SaveInternalOpenXml(Stream stream)
		{
            OpenXmlWriter writer = new OpenXmlWriter(this);

			StartSave(writer.Prepares);

			writer.Save(stream);

			FinishSave();
		}

		private void StartSave(List<OpenXmlWriter.Prepare> prepares)
		{
			// check
			if (this.Sheets.Count == 0)
			{
				Throw(Strings.CannotSaveEmptyBook, true);
			}
			bool visibleSheets = false;
			foreach (XLSheet sh in this.Sheets)
			{
				if (sh.Visible)
				{
					visibleSheets = true;
					break;
				}
			}
			if (!visibleSheets)
			{
				Throw(Strings.CannotSaveWithoutSheets, true);
			}

			// prepare artificial styles collection
			_formats.Clear();
			IDictionary builtInF = BuiltInFormats.GetFormats();
			foreach (short index in builtInF.Keys)
			{
				_formats[index] = builtInF[index].ToString();
			}
			_fonts.Clear();
			// Five font slots are filled with the default font before styles are indexed.
			_fonts.Add(_defaultFont); // normal
			_fonts.Add(_defaultFont);
			_fonts.Add(_defaultFont);
			_fonts.Add(_defaultFont);
			_fonts.Add(_defaultFont);

			int i, j;
			_styles.Clear();
			// These built-in style records sit at fixed positions ahead of any cell styles, so the
			// indexes GetStyleIndex returns later start after them.
			_styles.Add(new XLStyle(this, 0, 0, -11, 252));		// normal
			_styles.Add(new XLStyle(this, 1, 0, -11, 8));		// comma
			_styles.Add(new XLStyle(this, 1, 0, -11, 8));		
			_styles.Add(new XLStyle(this, 2, 0, -11, 8));		// currency
			_styles.Add(new XLStyle(this, 2, 0, -11, 8));
			for (int fx = 5; fx <= 14; fx++)
			{
				_styles.Add(new XLStyle(this, 0, 0, -11, 8));
			}
			_styles.Add(new XLStyle(this, 0, 0, 1, 0));			// hyperlink
			_styles.Add(new XLStyle(this, 1, 43, -11, 4));		// comma1
			_styles.Add(new XLStyle(this, 1, 41, -11, 4));		// currency
			_styles.Add(new XLStyle(this, 1, 44, -11, 4));		
			_styles.Add(new XLStyle(this, 1, 42, -11, 4));		
			_styles.Add(new XLStyle(this, 1, 9, -11, 4));		// percent

			// sst
			_sst.Clear();
			// links
			List<Token> linkedTokens = new List<Token>();

			// visible sheets (for REF etc.)
			short i_vis = 0;
			_extSheets.Clear();
			for (i = 0; i < Sheets.Count; i++)
			{
				if (Sheets[i].Visible)
				{
					// One external-sheet entry is added per visible sheet, numbered from 0 in
					// visible order, before any 3D references add further entries.
					BiffExtSheet.Add(this, (int)i_vis);
					i_vis++;
				}
			}

			// workaround: visible sheet
			int selIndex = Sheets.SelectedIndex;
			if (selIndex > -1 && selIndex < Sheets.Count)
			{
				if (!Sheets[selIndex].Visible)
				{
					int newIndex = -1;
					// A hidden selected sheet is replaced by the first visible sheet after it, or
					// by the last visible sheet before it when none follows.
					for (int i2 = 0; i2 < Sheets.Count; i2++)
					{
						if (Sheets[i2].Visible)
						{
							newIndex = i2;
							if (i2 > selIndex) break;
						}
					}
					Sheets.SelectedIndex = newIndex;
				}
			}
			int firstIndex = Sheets.FirstIndex;
			if (firstIndex > -1 && firstIndex < Sheets.Count)
			{
				if (!Sheets[firstIndex].Visible)
				{
					int newIndex = -1;
					for (int i2 = 0; i2 < Sheets.Count; i2++)
					{
						if (Sheets[i2].Visible)
						{
							newIndex = i2;
							if (i2 > firstIndex) break;
						}
					}
					Sheets.FirstIndex = newIndex;
				}
			}

			// structures
			foreach (XLSheet sheet in _sheets)
			{
				if (prepares != null)
				{
					prepares.Add(new OpenXmlWriter.Prepare(sheet));
				}

				// remove intersections
				List<XLCellRange> sels = new List<XLCellRange>();
				for (i = 0; i < sheet.SelectedCells.Count; i++)
				{
					XLCellRange cr1 = sheet.SelectedCells[i];
					for (j = i + 1; j < sheet.SelectedCells.Count; j++)
					{
						XLCellRange cr2 = sheet.SelectedCells[j];
						// Only the earlier of two overlapping selections is dropped, so the last
						// range among any overlapping group survives.
						if (cr2.RowFrom <= cr1.RowTo && cr2.RowTo >= cr1.RowFrom && cr2.ColumnFrom <= cr1.ColumnTo && cr2.ColumnTo >= cr1.ColumnFrom) // overlapped
						{
							sels.Insert(0, cr1);
							break;
						}
					}
				}
				foreach (XLCellRange cr in sels)
				{
					sheet.SelectedCells.Remove(cr);
				}
				//
				int collapsedCol = -1;
				for (i = 0; i < sheet.Columns.Count; i++)
				{
					XLColumn col = sheet.Columns[i];
					if (col != null)
					{
						// Columns deeper than a collapsed column's outline level are hidden until
						// a column at the same or a shallower level ends the group.
						if (col.OutlineLevel <= collapsedCol)
						{
							collapsedCol = -1;
						}
						else if (collapsedCol >= 0)
						{
							col.Visible = false;
						}
						if (collapsedCol == -1 && col.Collapsed)
						{
							collapsedCol = col.OutlineLevel;
							// With summary columns to the right, the collapsed column closes the
							// group to its left, so the hiding walks backwards and the forward run
							// is reset.
							if (sheet.OutlinesRight)
							{
								int j2 = i;
								for ( ; ; )
								{
									j2--;
									if (j2 < 0) break;
									XLColumn c2 = sheet.Columns[j2];
									if (c2 == null || c2.OutlineLevel <= collapsedCol) break;
									c2.Visible = false;
								}
								collapsedCol = -1;
							}
						}
						col._ixfe = this.GetStyleIndex(col.Style);
						if (prepares != null && col.PageBreak)
						{
							prepares[prepares.Count - 1].ColBreaks.Add(i);
						}
					}
				}

				int collapsedRow = -1;
				for (i = 0; i < sheet.Rows.Count; i++)
				{
					XLRow row = sheet.Rows[i];
					if (row != null)
					{
						if (row.OutlineLevel <= collapsedRow)
						{
							collapsedRow = -1;
						}
						else if (collapsedRow >= 0)
						{
							row.Visible = false;
						}
						if (collapsedRow == -1 && row.Collapsed)
						{
							collapsedRow = row.OutlineLevel;
							// Rows follow the same rule as columns: with summaries below, the
							// collapsed row hides the deeper rows above it.
							if (sheet.OutlinesBelow)
							{
								int j2 = i;
								for ( ; ; )
								{
									j2--;
									if (j2 < 0) break;
									XLRow r2 = sheet.Rows[j2];
									if (r2 == null || r2.OutlineLevel <= collapsedRow) break;
									r2.Visible = false;
								}
								collapsedRow = -1;
							}
						}
						if (prepares != null && row.PageBreak)
						{
							prepares[prepares.Count - 1].RowBreaks.Add(i);
						}

						int nCols = (row._cells != null ? row._cells.Count : 0);
						// Rows with no cells, no style, default height and visible are left out of
						// style indexing and extents.
						if (nCols > 0 || row._style != null || row.Height != -1 || !row.Visible)
						{
							if (row._style != null)
							{
								row._ixfe = this.GetStyleIndex(row.Style);
							}
							int minCol = nCols;
							int maxCol = 0;
							for (j = 0; j < nCols; j++)
							{
								XLCell cell = sheet.GetCell(i, j);
								if (cell != null)
								{
									cell._ixfe = this.GetStyleIndex(cell.Style);
									if (cell.Value != null)
									{
										if (cell.Value is string || cell.Value is StringBuilder)
										{
											if (cell.Value.ToString().Length > 0)
											{
												string s = cell.Value.ToString();
												// An RTF-looking value is parsed into rich text
												// before it is added to the shared strings.
												if (s.StartsWith("{\\rtf1"))
												{
													XLRichText rt = new XLRichText(this);
													rt.Rtf = s;
												}
												_sst.Add(s);
											}
										}
									}
									// Formula text is re-parsed only when no writer prepares are
									// supplied; a formula that fails to parse is dropped and the
									// rest of that cell is skipped.
									if (prepares == null)
									{
										// update formula expression in case of binary serialization
										if (cell._formula != null)
										{
											if (cell._formula.Sheet == null)
											{
												cell._formula.Sheet = sheet;
											}
											if (!cell._formula.HasTokens)
											{
												try
												{
													cell._formula.Text = (string)cell._formula.Value;
												}
												catch (System.Exception)
												{
													cell._formula = null;
													continue; // skip unknown formula
												}
											}
											if (cell._formula.HasTokens)
											{
												foreach (Token token in cell._formula.Tokens)
												{
													if (token is Reference3DToken)
													{
														linkedTokens.Add(token);
													}
												}
											}
										}
									}
									if (prepares != null)
									{
										OpenXmlWriter.Prepare p = prepares[prepares.Count - 1];
										// A cell widens the sheet's used range when it has a
										// non-bitmap value, a hyperlink, a formula or a
										// non-style-record style.
										if (cell.Value != null && !(cell.Value is WriteableBitmap) || (cell.Hyperlink != null || cell._formula != null || (cell.Style != null && !cell.Style.IsStyleXF)))
										{
											if (i < p.MinRow)
											{
												p.MinRow = i;
											}
											if (j < p.MinCol)
											{
												p.MinCol = j;
											}
											if (i > p.MaxRow)
											{
												p.MaxRow = i;
											}
											if (j > p.MaxCol)
											{
												p.MaxCol = j;
											}
											if (j < minCol)
											{
												minCol = j;
											}
											if (j > maxCol)
											{
												maxCol = j;
											}
										}
									}
								}
							}
							// A row whose cells add nothing to the used range keeps minCol at
							// nCols, which is then clamped to maxCol so the range is never
							// inverted.
							if (minCol > maxCol)
							{
								minCol = maxCol;
							}
							if (prepares != null)
							{
								prepares[prepares.Count - 1].Extrimes.Add(new OpenXmlWriter.Extreme(i, minCol, maxCol));
							}
						}
					}
				}
				if (prepares != null)
				{
					prepares[prepares.Count - 1].Done();
				}
			}

			// save aditional info: ReferenceTokens -> make Extern list, fill ExtSheetIndex
			foreach (Token t in linkedTokens)
			{
				if (t is Area3DToken)
				{
					Area3DToken aret = (Area3DToken)t;
					aret.ExtSheetIndex = BiffExtSheet.Add(this, aret.SheetIndex, aret.SheetIndexLast);
				}
				else if (t is Reference3DToken)
				{
					Reference3DToken ret = (Reference3DToken)t;
					ret.ExtSheetIndex = BiffExtSheet.Add(this, ret.SheetIndex);
				}
			}
			// named ranges
			foreach (XLNamedRange nr in NamedRanges)
			{
				foreach (XLCellRange cr in nr.CellRanges)
				{
					cr.ExtSheetIndex = BiffExtSheet.Add(this, cr.SheetFrom, cr.SheetTo);
				}
			}
		}

		private void FinishSave()
		{
			_fonts.Clear();
			_formats.Clear();
			_sst.Clear();
			_styles.Clear();
			_formulas.Fill(null);
		}
		private int GetStyleIndex(XLStyle style)
		{
			// reuse
			int index = GetExistingStyleIndex(style);
			if (index >= 0)
			{
				return index;
			}

			_styles.Add(style);
            // A style with no equal is added to the list, and its new position becomes its index.
            return _styles.Count - 1;
		}
		private int GetExistingStyleIndex(XLStyle style)
		{
			if (style == null)
			{
				// A null style maps to index 0, the normal style.
				return 0;
			}
			// Indexes are refreshed before comparing, so Equals sees current font and format
			// positions.
			style.UpdateIndexes(this);
			for (int i = 0; i < _styles.Count; i++)
			{
				if (style.Equals(_styles[i]))
				{
					return i;
				}
			}
			return -1;
		}
		#endregion end of ** private: load and save
	}
}
