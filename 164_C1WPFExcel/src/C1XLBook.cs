/*
 * Holds a workbook in memory and moves it to and from BIFF8 compound files, OpenXML packages and
 * CSV text. Load and Save pick a path from an explicit format or from the file extension. BIFF
 * loading reads the globals substream record by record into shared font, format, style and string
 * tables, then has each worksheet read its own substream. Every save runs StartSave first, which
 * rebuilds those tables from the cells, assigns style indices and collects strings, shapes and 3D
 * references; the format writer runs next, then FinishSave clears the tables and drops the
 * temporary shapes. Column widths are converted using a twips-per-character figure measured from
 * the default font through GDI.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using C1.WPF.Excel.Tokens;
using C1.C1Zip;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Windows;
using System.ComponentModel;

namespace C1.WPF.Excel
{
	/// <summary>
	/// Represents book of the Excel sheet models.
	/// </summary>
    public class C1XLBook : Component, ICloneable
	{
		/// <summary>
		/// Format indices at or above this value are written as FORMAT records on BIFF save; lower
		/// indices come from the built-in table that StartSave reloads.
		/// </summary>
		internal const int FIRSTUSERFORMAT = 176;
		internal const int MAXBIFFLEN = 8224;
		internal const bool SAVESST = true; // if it's false, Excel don't open file

		internal XLSheetCollection _sheets;
		/// <summary>
		/// Number format strings keyed by format index, seeded from BuiltInFormats by Reset and
		/// StartSave.
		/// </summary>
		internal Dictionary<short, string> _formats;
		/// <summary>
		/// Shared string table, filled from SST records on load and from cell string values in
		/// StartSave.
		/// </summary>
		internal SharedStringTable _sst;
		/// <summary>
		/// XF style table; a cell's _ixfe is an index into this list, and new entries are appended
		/// only by GetStyleIndex during save.
		/// </summary>
		internal List<XLStyle> _styles;
		internal List<BiffRecordStyle> _nStyles;
		internal List<BiffExtSheet> _extSheets;
		internal List<BiffExtName> _extNames;
		/// <summary>
		/// Font table indexed as BIFF font indices; it is only meaningful between
		/// StartLoad/FinishLoad or StartSave/FinishSave, which clear it.
		/// </summary>
		internal List<XLFont> _fonts;
		internal XLFont _defaultFont;
		/// <summary>
		/// Width of one default-font character in twips, recomputed whenever DefaultFont is set;
		/// the column width conversions divide by it.
		/// </summary>
		internal int _twipsPerChar;
		internal string _author;
		internal CalculationMode _calcMode;
		internal bool _use1904DateSystem;
		/// <summary>
		/// Set once reading system colors throws UnauthorizedAccessException, after which
		/// ColorFromIndex uses fixed fallback colors.
		/// </summary>
		internal bool _noAccess;
		internal bool _keepFormulas;
		private OpaqueRecordList _linkTable;
		private OpaqueRecordList _opaqueTable;
		private List<OpaqueRecordList> _charts;
		private string _xmlMapInfo;
		/// <summary>
		/// True between StartLoad and FinishLoad; exposed through IsLoading.
		/// </summary>
		internal bool _loading;
		internal List<WriteableBitmap> _images;
		internal List<WriteableBitmap> _hfImages;
        private Dictionary<string, Color[]> _colorSchemas;

		internal XLNamedRangeCollection _namedRanges;
		internal FormulaCollection _formulas;

		static C1XLBook()
		{
			// A zero X marks the DPI as unset; GetDpi replaces it with 96 by 96 on first use.
			_dpi = new Point();
            try
            {
                AddProviders();
            }
            catch { }
		}

        private static void AddProviders()
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1XLBook"/> class.
		/// </summary>
		public C1XLBook()
		{
			// Clear resets every table and adds one sheet, so a new book always starts with a
			// single sheet.
			Clear();
			_keepFormulas = true;
			UseTempStorage = true;
			FileFormat = FileFormat.OpenXml;
		}

		/// <summary>
		/// Gets the sheet collection.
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
		/// Gets or sets the default font.
		/// </summary>
		public XLFont DefaultFont
		{
			get
			{
				return _defaultFont;
			}

			set
			{
				// A null value falls back to Arial 10 instead of leaving the book without a
				// default font.
				if (value == null)
				{
					value = new XLFont("Arial", 10);
				}

				XLFont oldDefaultFont = _defaultFont;
				_defaultFont = value;

				Point dpi = GetDpi();
				int oldTwipsPerChar = _twipsPerChar;

				try
				{
					// Measuring uses GDI and can throw; the catch sets zero so the size-based
					// estimate below takes over.
					_twipsPerChar = GetTwipsPerChar(value);
				}
				catch
				{
					_twipsPerChar = 0;
				}

				if (_twipsPerChar == 0)
				{
					// Estimate from the point size alone: a 10-point font at 96 DPI gives 10 *
					// (960 + 96) / 100 = 105.6, stored as 105.
					_twipsPerChar = (int)((value.SizeInPoints * (960 + dpi.X)) / 100);
				}

				// Skipped on the first assignment (old value zero), so widths are only rescaled
				// when an already measured default font changes.
				if (oldTwipsPerChar > 0 && oldTwipsPerChar != _twipsPerChar)
				{
					// default font has been changed; update widths
					int i, col;
					XLCell cell;
					XLStyle style;
					foreach (XLSheet sheet in Sheets)
					{
						// set column widths
						for (i = 0; i < sheet.Columns.Count; i++)
						{
							col = sheet.Columns[i]._width;
							if (col > 0)
							{
								// Widths are scaled by old/new character width so columns keep the
								// same character count: width 1000 with 120 old and 150 new
								// becomes 1000 * 120 / 150 = 800.
								sheet.Columns[i]._width = col * oldTwipsPerChar / _twipsPerChar;
							}
						}

						// defalt font
						for (int r = 0; r < sheet.Rows.Count; r++)
						{
							for (int c = 0; c < sheet.Columns.Count; c++)
							{
								// Every row and column position is visited through the indexer;
								// positions without a cell return null and are skipped.
								cell = sheet[r, c];
								if (cell != null)
								{
									style = cell.Style;
									// Only styles that still use the previous default font are
									// moved to the new one; styles with an explicit other font
									// keep it.
									if (style != null && style.Font == oldDefaultFont)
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
		/// Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.
		/// </summary>
		[Description("Specifies whether the component should preserve formulas when loading and saving XLS/XLSX files.")]
		[DefaultValue(true)]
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
		/// Specifies whether the component should copy non-main BIFF records as opaque when loading and saving XLS files.
		/// </summary>
		[DefaultValue(false)]
		[Description("Specifies whether the component should copy non-main BIFF records as opaque when loading and saving XLS files.")]
		public bool OpaqueCopy { get; set; }

		/// <summary>
		/// Reinitializes the workbook.
		/// </summary>
		public void Clear()
		{
			// Reset replaces every collection, so references held to the old Sheets or NamedRanges
			// no longer belong to this book.
			Reset();
			Sheets.Add();
		}

		/// <summary>
		/// Gets or sets the workbook author.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Gets or sets a value indicating whether to use temporary files on disk during the work.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public bool UseTempStorage { get; set; }

		/// <summary>
		/// Gets or sets a value indicating the formula calculation mode.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Gets the <see cref="XLNamedRangeCollection"/> of the XLSheets.
		/// </summary>        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XLNamedRangeCollection NamedRanges
		{
			get
			{
				return _namedRanges;
			}
		}

		/// <summary>
		/// Gets or sets the file palette. You may redefine here the "user-defined" colors (see XLFont.Color and XLStyle colors).
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color[] Palette
		{
			get
			{
				// ToArray builds a new copy on every access, so writing into the returned array
				// does not change the palette; assign the property instead.
				return _palette.ToArray();
			}

			set
			{
				// The value is expected to start with the eight classic colors; ApplyPalette
				// prepends them when it does not.
				ApplyPalette(value, true);
			}
		}

		private List<Color> _palette = new List<Color>();

		/// <summary>
		/// Gets a value if the book is under load.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsLoading
		{
			get
			{
				return _loading;
			}
		}

		/// <summary>
		/// Compatibility mode that preserve the limitations of Excel 2003 or Excel 2007;
		/// or preserve the absense of any limitations.
		/// </summary>
		[DefaultValue(CompatibilityMode.Excel2007)]
		public CompatibilityMode CompatibilityMode
		{
			get { return _compatibilityMode; }
			set { _compatibilityMode = value; }
		}
		internal CompatibilityMode _compatibilityMode = CompatibilityMode.Excel2007;

		internal FileFormat FileFormat { get; set; }

		internal int MaxRows
		{
			// The limits follow CompatibilityMode, which loading also changes: BIFF loads set
			// Excel2003 and OpenXML loads set Excel2007.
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
			// Any mode other than NoLimits and Excel2003, including Excel2007, falls through to
			// the value after the switch.
			switch (mode)
			{
				case CompatibilityMode.NoLimits:
					return 1073741824;
				case CompatibilityMode.Excel2003:
					return 65536;
			}
			return 1048576;
		}

		internal static int GetMaxColumns(CompatibilityMode mode)
		{
			switch (mode)
			{
				case CompatibilityMode.NoLimits:
					return 1073741824;
				case CompatibilityMode.Excel2003:
					return 256;
			}
			return 18278;
		}

		private static int GetMaxStyles(CompatibilityMode mode)
		{
			switch (mode)
			{
				case CompatibilityMode.NoLimits:
					return 1073741824;
				case CompatibilityMode.Excel2003:
					return 4050;
			}
			return 65536;
		}

		private bool CheckLimits(CompatibilityMode mode)
		{
			return CheckLimits(GetMaxRows(mode), GetMaxColumns(mode), GetMaxStyles(mode));
		}

		private bool CheckLimits(int maxRows, int maxCols, int maxStyles)
		{
			// Exceeding a limit throws ArgumentException rather than returning false, so callers
			// only ever see true from this method.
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

		private bool CheckLimits(FileFormat format)
		{
			CompatibilityMode mode = CompatibilityMode;
			if (mode != CompatibilityMode.NoLimits)
			{
				// Unless limits are off, the mode is derived from the target format: formats whose
				// integer value is below 2 map to the compatibility mode with value 0, the others
				// to the mode with value 1.
				mode = (CompatibilityMode)((int)format < 2 ? 0 : 1);
			}
			return CheckLimits(mode);
		}

		#region ** Colors

		internal Color[] GetColorSchema(string schemaName)
		{
			// Unknown, empty or null schema names, and names stored with a null array, all resolve
			// to the default schema.
			if (!string.IsNullOrEmpty(schemaName) && _colorSchemas.ContainsKey(schemaName) && _colorSchemas[schemaName] != null)
			{
				return _colorSchemas[schemaName];
			}
			return XLStyle.DefaultColorSchema;
		}

        internal void SetColorSchema(string schemaName, Color[] colors)
		{
            Color[] defaultColors = XLStyle.DefaultColorSchema;
			if (colors == null)
			{
                colors = defaultColors;
			}
			else
			{
                List<Color> newColors = new List<Color>();
                // The stored array always has the default length: shorter input is padded and
                // entries past the default length are dropped.
                for (int i = 0; i < defaultColors.Length; i++)
				{
                    if (i < colors.Length)
                    {
                        // Empty entries are replaced by the default color at the same position, so
                        // a partial schema only overrides the colors it actually sets.
                        if (XLStyle.IsEmpty(colors[i]))
                        {
                            newColors.Add(defaultColors[i]);
                        }
                        else
                        {
                            newColors.Add(colors[i]);
                        }
                    }
                    else
                    {
                        newColors.Add(defaultColors[i]);
                    }
				}
                colors = newColors.ToArray();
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

        internal Color GetColorByName(string colorName, string schemaName)
		{
			// Unknown color names map to index 0, so they read and write the first schema entry.
			int colorIndex = GetColorIndex(colorName);
			Color[] colors = GetColorSchema(schemaName);
			return colors[colorIndex];
		}

        internal void SetColorByName(string colorName, string schemaName, Color clr)
		{
			int colorIndex = GetColorIndex(colorName);
            Color[] colors = GetColorSchema(schemaName);
            // The schema is only rewritten when the color actually changes; SetColorSchema then
            // normalizes it again.
            if (colors[colorIndex] != clr)
			{
				colors[colorIndex] = clr;
				SetColorSchema(schemaName, colors);
			}
		}

        internal Color GetThemeColor(int theme)
		{
			// Theme colors are always resolved against the schema named "Office".
			return XLStyle.GetThemeColor(theme, GetColorSchema("Office"));
		}

        /// <summary>
        /// Finds a theme index and tint that reproduce the color, trying exact matches, tints
        /// encoded in alpha, then tints inferred from the RGB channels; false means no schema entry
        /// fits.
        /// </summary>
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
                else if (clr.A < 255)
                {
                    double t = ((double)clr.A / 255) - 1;
                    if (XLStyle.GetTintColor(clrs[i], t).Equals(clr))
                    {
                        tint = t;
                        theme = i;
                        return !double.IsNaN(tint);
                    }
                }
                else
                {
                    // Lightening tint per channel, measuring how far the channel moved toward 255
                    // relative to the entry: entry R = 0 and color R = 128 gives 1 - 127 / 255.1,
                    // about 0.502; the 255.1 keeps the divisor nonzero for channels already at
                    // 255.
                    double tr = 1 - (255 - clr.R) / (255.1 - clrs[i].R);
                    double tg = 1 - (255 - clr.G) / (255.1 - clrs[i].G);
                    double tb = 1 - (255 - clr.B) / (255.1 - clrs[i].B);
                    // A negative value on any channel means the color is darker than the entry
                    // there, so it cannot be a lightening of this entry.
                    if (tr >= 0 && tg >= 0 && tb >= 0)
                    {
						// These tolerances shrink as a channel moves further from the entry, so
						// channels that barely changed allow a wide spread between channel tints
						// and channels that changed a lot require close agreement.
						double dr = 0.5 / Math.Abs(1 + clr.R - clrs[i].R);
						double dg = 0.5 / Math.Abs(1 + clr.G - clrs[i].G);
						double db = 0.5 / Math.Abs(1 + clr.B - clrs[i].B);
                        if (Math.Abs(tr - tg) < (3 * (dr + dg) / 4) && Math.Abs(tg - tb) < (3 * (dg + db) / 4) && Math.Abs(tr - tb) < (3 * (dr + db) / 4))
                        {
                            int c = 0;
                            double t = 0;
							// Only channels that moved by more than a few steps (tolerance below
							// 0.1) are averaged, since small moves give unreliable tint estimates.
							if (dr < 0.1)
							{
								t += tr;
								c++;
							}
							if (dg < 0.1)
							{
								t += tg;
								c++;
							}
							if (db < 0.1)
							{
								t += tb;
								c++;
							}
							// When no channel qualifies, c is zero and 0.0 / 0 gives NaN, so the
							// method returns false even though theme and tint have already been
							// assigned.
							tint = t / c;
                            theme = i;
                            return !double.IsNaN(tint);
                        }
                    }
                }
            }
            return false;
		}

		private static int GetColorIndex(string colorName)
		{
			// Names are trimmed and lower-cased first, so " Accent3" and "ACCENT3" both give 6.
			switch (colorName.Trim().ToLower())
			{
				case "window":
				case "lt1": // background 1
				case "bg1":
					return 0;

				case "windowtext":
				case "dk1": // text 1
				case "tx1":
					return 1;

				case "lt2": // background 2
				case "bg2":
					return 2;

				case "dk2": // text 2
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
			// Any name not listed, including an empty one, falls back to index 0.
			return 0;
		}

		#endregion

		#region ** IOle.Save, IOle.Load

		/// <summary>
		/// Loads the workbook data from the file.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="fileName">File that contains workbook.</param>
		public void Load(string fileName)
		{
			// The format comes from the extension, so a path without a recognized extension is
			// read as BIFF8.
			Load(fileName, GetFileFormat(fileName), true);
		}

		/// <summary>
		/// Loads the workbook data from the file.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="fileName">File that contains workbook.</param>
		/// <param name="fillSheets">Whether to fill sheets with data.</param>
		public void Load(string fileName, bool fillSheets)
		{
			Load(fileName, GetFileFormat(fileName), fillSheets);
		}

		/// <summary>
		/// Loads the workbook data from the file with specified file format.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="fileName">File that contains workbook.</param>
		/// <param name="format">File format.</param>
		public void Load(string fileName, FileFormat format)
		{
			Load(fileName, format, true);
		}

		/// <summary>
		/// Loads the workbook data from the file with specified file format.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="fileName">File that contains workbook.</param>
		/// <param name="format">File format.</param>
		/// <param name="fillSheets">Whether to fill sheets with data.</param>
		public void Load(string fileName, FileFormat format, bool fillSheets)
		{
			switch (format)
			{
				case FileFormat.Biff8:
					// Biff8 and OpaqueBiff8 both go through the compound-file reader; the opaque
					// variant differs only in forcing OpaqueCopy for the duration.
					LoadInternalBiff(fileName, fillSheets);
					break;
				case FileFormat.OpenXml:
                case FileFormat.OpenXmlTemplate:
					LoadInternalOpenXml(fileName, fillSheets);
					break;
				case FileFormat.Csv:
					// CSV holds a single table, so it always loads into the first sheet and the
					// other sheets are left as they are.
					if (Sheets.Count > 0)
					{
						Sheets[0].LoadCsv(fileName);
					}
					break;
				case FileFormat.OpaqueBiff8:
					// Here we load data as C1XLBook does and save an opaque representation of the workbook.
					bool oldValue = OpaqueCopy;
					try
					{
						OpaqueCopy = true;
						LoadInternalBiff(fileName, fillSheets);
					}
					finally
					{
						// The previous OpaqueCopy value is restored in finally so a failed load
						// does not leave the book in opaque mode.
						OpaqueCopy = oldValue;
					}
					break;
			}
		}

		/// <summary>
		/// Saves the workbook data to the file.
		/// File format depends on the extension of the file: ".xls" means Biff8 format;
		/// ".xlsx" means OpenXML format, ".csv" - Csv format.
		/// </summary>
		/// <param name="fileName">File to save workbook to.</param>
		public void Save(string fileName)
		{
			Save(fileName, GetFileFormat(fileName));
		}

		/// <summary>
		/// Saves the workbook data to the file in specified file format.
		/// </summary>
		/// <param name="fileName">File to save workbook to.</param>
		/// <param name="format">File format.</param>
		public void Save(string fileName, FileFormat format)
		{
			// CheckLimits throws when the book exceeds the target format's limits, so nothing is
			// written for such a book.
			if (CheckLimits(format))
			{
				// The chosen format is stored before writing so code running during the save can
				// see which format is being produced.
				FileFormat = format;
				switch (format)
				{
					case FileFormat.Biff8:
						SaveInternalBiff(fileName);
						break;
					case FileFormat.OpenXml:
                    case FileFormat.OpenXmlTemplate:
						SaveInternalOpenXml(fileName);
						break;
					case FileFormat.Csv:
						if (Sheets.Count > 0)
						{
							// Only the first sheet is written to CSV.
							Sheets[0].SaveCsv(fileName);
						}
						break;
					case FileFormat.OpaqueBiff8:
						// Here we save an opaque representation of the workbook.
						bool oldValue = OpaqueCopy;
						try
						{
							OpaqueCopy = true;
							SaveInternalBiff(fileName);
						}
						finally
						{
							OpaqueCopy = oldValue;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Loads the workbook data from the OpenXML stream.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="stream">Stream from which to read.</param>
		public void Load(Stream stream)
		{
			// Streams carry no extension, so the overloads without a format assume OpenXML.
			Load(stream, FileFormat.OpenXml, true);
		}

		/// <summary>
		/// Loads the workbook data from a OpenXML stream.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="stream">The <see cref="System.IO.Stream"/> from which to read.</param>
		/// <param name="fillSheets">Whether to fill sheets with data.</param>
		public void Load(Stream stream, bool fillSheets)
		{
			Load(stream, FileFormat.OpenXml, fillSheets);
		}

		/// <summary>
		/// Loads the workbook data from stream with specified file format.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="stream">Stream from which to read.</param>
		/// <param name="format">File format.</param>
		public void Load(Stream stream, FileFormat format)
		{
			Load(stream, format, true);
		}

		/// <summary>
		/// Loads the workbook data from stream with specified file format.
		/// </summary>
		/// <remarks>
		/// If certain limitations like for rows, columns and styles are reached when the <see cref="CompatibilityMode"/>
		/// is set to <see cref="CompatibilityMode.Excel2003"/>, then loading will stop after
		/// the first limitation is reached.
		/// </remarks>
		/// <param name="stream">Stream from which to read.</param>
		/// <param name="format">File format.</param>
		/// <param name="fillSheets">Whether to fill sheets with data.</param>
		public void Load(Stream stream, FileFormat format, bool fillSheets)
		{
			// Unlike the file overload, this switch has no OpaqueBiff8 case, so that format loads
			// nothing from a stream.
			switch (format)
			{
				case FileFormat.Biff8:
					LoadInternalBiff(stream, fillSheets);
					break;
				case FileFormat.OpenXml:
				case FileFormat.OpenXmlTemplate:
					LoadInternalOpenXml(stream, fillSheets);
					break;
				case FileFormat.Csv:
					if (Sheets.Count > 0)
					{
						Sheets[0].LoadCsv(stream);
					}
					break;
			}
		}

		/// <summary>
		/// Saves the workbook data to the stream.
		/// </summary>
		/// <param name="stream">Stream to save workbook to.</param>
		public void Save(Stream stream)
		{
			// Without a format argument, streams are written as OpenXML.
			Save(stream, FileFormat.OpenXml);
		}

		/// <summary>
		/// Saves the workbook data to the stream with specified file format.
		/// </summary>
		/// <param name="stream">Stream to save workbook to.</param>
		/// <param name="format">File format.</param>
		public void Save(Stream stream, FileFormat format)
		{
			if (CheckLimits(format))
			{
				FileFormat = format;
				switch (format)
				{
					case FileFormat.Biff8:
						SaveInternalBiff(stream);
						break;
					case FileFormat.OpenXml:
                    case FileFormat.OpenXmlTemplate:
						SaveInternalOpenXml(stream);
						break;
					case FileFormat.Csv:
						if (Sheets.Count > 0)
						{
							Sheets[0].SaveCsv(stream);
						}
						break;
				}
			}
		}

		#endregion

		#region ** Twips/pixels converting

		/// <summary>
		/// Convert the value from pixels to twips (1440 units per inch).
		/// Actually, values in Flex Sheets and other spreadsheets are float.
		/// We were forced to convert them to ints. Thus, you should not do TwipsToPixels(PixelsToTwips(x)) to not lose data.
		/// </summary>
		/// <param name="pix">The value in pixels.</param>
		/// <returns>The value in twips.</returns>
		public static int PixelsToTwips(double pix)
		{
			Point dpi = GetDpi();
			// Integer truncation applies: 48 pixels at 96 DPI gives 48 * 1440 / 96 = 720 twips.
			return (int)((pix * 1440.0) / dpi.X);
		}

		/// <summary>
		/// Converts the value from twips to pixels. (1440 units per inch).
		/// Actually, values in Flex Sheets and other spreadsheets are float.
		/// We were forced to convert them to ints. Thus, you should not do TwipsToPixels(PixelsToTwips(x)) to not lose data.
		/// </summary>
		/// <param name="twip">The value in twips.</param>
		/// <returns>The value in pixels.</returns>
		public static int TwipsToPixels(double twip)
		{
			Point dpi = GetDpi();
			// The reverse of PixelsToTwips: 720 twips at 96 DPI gives 48 pixels; fractions are
			// truncated.
			return (int)((twip / 1440.0) * dpi.X);
		}

		private static Point GetDpi()
		{
			// The DPI is never queried from the system here; any unset value becomes 96 by 96.
			if (_dpi.X == 0)
			{
                _dpi = new Point(96, 96);
			}
			return _dpi;
		}
		#endregion

		#region ** ICloneable

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Creates a copy of the workbook.
		/// </summary>
		/// <returns>Copy of the book.</returns>
		public C1XLBook Clone()
		{
			// clone manually
			C1XLBook book = (C1XLBook)MemberwiseClone();
			// MemberwiseClone copies field references, so styles, fonts, sheets and named ranges
			// are replaced below; the string table, formats, palette, color schemas and formula
			// collection stay shared with the source book.
			book._styles = new List<XLStyle>();
			foreach (XLStyle style in _styles)
			{
				// Each style is cloned against the new book so it refers to the copy rather than
				// the original.
				book._styles.Add(style.Clone(book));
			}
			// The list is new but the XLFont objects in it are the same instances as in the
			// source.
			book._fonts = new List<XLFont>(_fonts);
			book._sheets = Sheets.Clone(book);
			book._namedRanges = NamedRanges.Clone(book);
			return book;
		}
		#endregion

		/// <summary>
		/// Creates empty tables and collections; it does not add a sheet, which Clear does
		/// afterwards.
		/// </summary>
		internal void Reset()
		{
			_sst = new SharedStringTable(this);
			_styles = new List<XLStyle>();
			_nStyles = new List<BiffRecordStyle>();
			_extSheets = new List<BiffExtSheet>();
			_extNames = new List<BiffExtName>();
			_images = new List<WriteableBitmap>();
			_hfImages = new List<WriteableBitmap>();
			_linkTable = null;
			_opaqueTable = null;
			_charts = new List<OpaqueRecordList>();
			// The sheet collection is replaced before DefaultFont is set, so the width rescaling
			// in the setter finds no sheets to change.
			_sheets = new XLSheetCollection(this);
			_namedRanges = new XLNamedRangeCollection(this);
			_formulas = new FormulaCollection(this);
			_calcMode = CalculationMode.Auto;
			_use1904DateSystem = false;

			// Setting the property also recomputes _twipsPerChar for the new default font.
			DefaultFont = new XLFont("Arial", 10);
			_formats = new Dictionary<short, string>();
			var formats = BuiltInFormats.GetFormats();
			foreach (short key in formats.Keys)
			{
				_formats[key] = formats[key].ToString();
			}

			_fonts = new List<XLFont>();
			// The default font becomes font index 0; this list is created after the DefaultFont
			// assignment because the setter never touches it.
			_fonts.Add(_defaultFont);

			_colorSchemas = new Dictionary<string, Color[]>();
		}

		internal int TwipsPerChar
		{
			get
			{
				return _twipsPerChar;
			}
		}

		/// <summary>
		/// Converts a width in characters to twips using TwipsPerChar and the DPI; TwipsToChars
		/// applies the opposite conversion.
		/// </summary>
		internal int CharsToTwips(int value)
		{
			Point dpi = GetDpi();
			decimal digitWidth = TwipsPerChar / 72;
			int delta = (int)decimal.Truncate((decimal)((256 * value - (9216 / TwipsPerChar)) / 256) * digitWidth);
			return (int)(delta * (1440 / dpi.X));
		}

		/// <summary>
		/// Truncation in both directions means a round trip through CharsToTwips and TwipsToChars
		/// can differ from the starting value.
		/// </summary>
		internal int TwipsToChars(int value)
		{
			Point dpi = GetDpi();
			decimal digitWidth = TwipsPerChar / 72;
			return (int)decimal.Truncate((decimal)value * (decimal)dpi.X / digitWidth / (new decimal(1440)) + 3 * digitWidth / 4);
		}

		internal static void Throw(string msg)
		{
			Throw(msg, false);
		}

		internal static void Throw(string msg, bool badArgument)
		{
			// Argument errors surface as ArgumentException and everything else, such as malformed
			// file content, as FormatException.
			if (badArgument)
			{
				throw new ArgumentException(msg);
			}
			throw new FormatException(msg);
		}

		internal static int GetCodePage(CultureInfo ci)
		{
			// Maps a culture to a Windows code page by exact name first; other Chinese cultures
			// fall to 950, Arabic ones to 1256, and anything else to 1250.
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
			}
			if (ci.Name.StartsWith("zh"))
			{
				return 950;
			}
			else if (ci.Name.StartsWith("ar"))
			{
				return 1256;
			}
			return 1250;
		}

		internal Color ColorFromIndex(int index)
		{
			// Once a read has failed with UnauthorizedAccessException, system colors are not tried
			// again for the lifetime of the book.
			if (!_noAccess)
			{
				try
				{
					switch (index)
					{
						case 64:
							return XLStyle.GetSysColor(SystemColors.WindowColor);
						case 65:
							return XLStyle.GetSysColor(SystemColors.WindowFrameColor);
						case 32767:
							return XLStyle.GetSysColor(SystemColors.WindowTextColor);
						case 80:
							return XLStyle.GetSysColor(SystemColors.InfoColor);
					}
				}
				catch (UnauthorizedAccessException)
				{
					_noAccess = true;
				}
			}
            // Fallback colors for the same special indices, used when system colors cannot be
            // read.
            switch (index)
			{
				case 64:
					return XLStyle.GetSysColor(Color.FromArgb(0xFF, 0x00, 0x41, 0x7F));
				case 65:
					return XLStyle.GetSysColor(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
				case 32767:
					return XLStyle.GetSysColor(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
				case 80:
					return XLStyle.GetSysColor(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xE0));
				case 0:
					// Index 0 yields transparent white before the palette is consulted, so palette
					// entry 0 is never returned here.
					return Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF); // transparent
			}
            // Palette entries are returned opaque because loaded entries are stored with alpha 0;
            // each Palette access builds a new array.
            if (Palette != null && index < Palette.Length)
            {
                return Color.FromArgb(0xFF, Palette[index].R, Palette[index].G, Palette[index].B);
            }
            // Indices beyond the palette, or any index when no palette is set, use the built-in
            // color table.
            return XLStyle.ColorFromIndex(index);
		}

		internal short IndexFromColor(Color color)
		{
			// System colors are matched first so they keep their special indices instead of a
			// palette position.
			if (XLStyle.IsSysColor(color, SystemColors.WindowColor))
			{
				return 64;
			}
			if (XLStyle.IsSysColor(color, SystemColors.WindowFrameColor))
			{
				return 65;
			}
			if (XLStyle.IsSysColor(color, SystemColors.WindowTextColor))
			{
				return 32767;
			}
			if (XLStyle.IsSysColor(color, SystemColors.InfoColor))
			{
				return 80;
			}
			if (XLStyle.IsTransparent(color))
			{
				// Transparent colors share index 64 with the window color.
				return 64;
			}
            // The palette is only searched when it holds more than the eight classic colors; the
            // search runs from the end, so a custom entry beats an earlier entry with the same
            // RGB.
            if (Palette != null && Palette.Length > 8)
			{
                for (int i = Palette.Length - 1; i >= 0; i--)
				{
					if (color.R == Palette[i].R && color.G == Palette[i].G && color.B == Palette[i].B)
					{
						return (short)i;
					}
				}
			}
			return XLStyle.IndexFromColor(color);
		}

		internal void ApplyPalette(Color[] palette, bool exist)
		{
			// A null or empty palette leaves the palette empty, after which color lookups use only
			// the built-in table.
			_palette.Clear();
			if (palette == null || palette.Length == 0)
			{
				return;
			}

			List<Color> classicPalette = new List<Color>();
            classicPalette.Add(Color.FromArgb(0x00, 0x00, 0x00, 0x00));                        // Black
            classicPalette.Add(Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF));                        // White
            classicPalette.Add(Color.FromArgb(0x00, 0xFF, 0x00, 0x00));                        // Red
            classicPalette.Add(Color.FromArgb(0x00, 0x00, 0xFF, 0x00));                        // Lime
            classicPalette.Add(Color.FromArgb(0x00, 0x00, 0x00, 0xFF));                        // Blue
            classicPalette.Add(Color.FromArgb(0x00, 0xFF, 0xFF, 0x00));                        // Yellow
            classicPalette.Add(Color.FromArgb(0x00, 0xFF, 0x00, 0xFF));                        // Fuchsia
            classicPalette.Add(Color.FromArgb(0x00, 0x00, 0xFF, 0xFF));                        // Aqua

            // With exist set, the caller claims the array already starts with the classic eight;
            // any mismatch or a shorter array makes the code prepend them anyway.
            if (exist)
            {
                // check palette for correctness
                for (int i = 0; i < classicPalette.Count; i++)
                {
                    if (i >= palette.Length || classicPalette[i] != palette[i])
                    {
                        exist = false;
                        break;
                    }
                }
            }
            // BIFF PALETTE records hold only the entries after the classic eight, so loading
            // passes false and the first record entry lands at index 8.
            if (!exist)
            {
                _palette.AddRange(classicPalette);
            }
			_palette.AddRange(palette);

			foreach (var font in _fonts)
			{
				if (!XLStyle.IsTransparent(font.Color))
				{
					// Fonts and styles whose color is exactly the built-in color of some index are
					// switched to this palette's color at that index, so they follow the palette
					// change.
					short index = XLStyle.IndexFromColor(font.Color);
					if (font.Color == XLStyle.ColorFromIndex(index))
					{
						font.Color = ColorFromIndex(index);
					}
				}
			}

			foreach (var style in _styles)
			{
				if (!XLStyle.IsTransparent(style.ForeColor))
				{
					short index = XLStyle.IndexFromColor(style.ForeColor);
					if (style.ForeColor == XLStyle.ColorFromIndex(index))
					{
						style.ForeColor = ColorFromIndex(index);
					}
				}

				if (!XLStyle.IsTransparent(style.BackColor))
				{
					short index = XLStyle.IndexFromColor(style.BackColor);
					if (style.BackColor == XLStyle.ColorFromIndex(index))
					{
						style.BackColor = ColorFromIndex(index);
					}
				}

				if (!XLStyle.IsTransparent(style.PatternColor))
				{
					short index = XLStyle.IndexFromColor(style.PatternColor);
					if (style.PatternColor == XLStyle.ColorFromIndex(index))
					{
						style.PatternColor = ColorFromIndex(index);
					}
				}
			}
		}

		private static FileFormat GetFileFormat(string fileName)
		{
			// The extension is compared lower-cased; .zip is read as OpenXML, and any other or
			// missing extension is treated as BIFF8.
			switch (Path.GetExtension(fileName).ToLower())
			{
				case ".csv":
					return FileFormat.Csv;
				case ".xlsx":
				case ".zip":
					return C1.WPF.Excel.FileFormat.OpenXml;
                case ".xltx":
                    return FileFormat.OpenXmlTemplate;
                default:
					return C1.WPF.Excel.FileFormat.Biff8;
			}
		}

		private void LoadInternalBiff(string fileName, bool fillSheets)
		{
			try
			{
                // BIFF books are limited to Excel 2003 sizes from here on, which later saves also
                // check.
                _compatibilityMode = CompatibilityMode.Excel2003;
				using (C1OleStorage stg = C1OleStorage.Open(fileName))
				{
					LoadFromStg(stg, fillSheets);
				}
			}
			catch (COMException exc)
			{
				// This error code with an existing file is reported as an invalid format instead
				// of the raw COM error; other COM errors are rethrown.
				if (exc.ErrorCode == -2147287038 && File.Exists(fileName)) // IO_E_FORMAT
				{
					Throw(Strings.InvalidFileFormat);
				}
				throw;
			}
		}

		private void LoadInternalBiff(Stream stream, bool fillSheets)
		{
            // Unlike the file overload, COM errors from the stream are passed on unchanged.
            _compatibilityMode = CompatibilityMode.Excel2003;
			using (C1OleStorage stg = C1OleStorage.Open(stream))
			{
				LoadFromStg(stg, fillSheets);
			}
		}

		private void LoadInternalOpenXml(string fileName, bool fillSheets)
		{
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

        private void LoadFromStg(C1OleStorage stg, bool fillSheets)
        {
            // StartLoad resets the whole book, so loading replaces all previous content instead of
            // merging into it.
            StartLoad();
            try
            {
                using (C1OleStream stm = stg.OpenStream("Workbook"))
                {
                    LoadFromStgStream(stm, fillSheets);
                }
            }
            catch (COMException exc)
            {
                // With this error code the workbook stream is looked up under the name "BOOK"
                // instead; other errors propagate.
                if (exc.ErrorCode == -2147287038) // Workbook?
                {
                    using (C1OleStream stm = stg.OpenStream("BOOK"))
                    {
                        LoadFromStgStream(stm, fillSheets);
                    } // BOOK
                } // Workbook
                else
                {
                    throw;
                }
            }

            // _xmlMapInfo is only non-null here when the globals contained the XML marker record,
            // which sets it to an empty string.
            if (fillSheets && _xmlMapInfo != null)
            {
                try
                {
                    using (C1OleStream stm = stg.OpenStream("XML"))
                    {
                        using (StreamReader rdr = new StreamReader(stm, Encoding.UTF8))
                        {
                            StringBuilder sb = new StringBuilder();
                            while (true)
                            {
                                // Lines are appended without line breaks until the text parses;
                                // running out of lines is turned into a COMException so the catch
                                // below drops the map.
                                string s = rdr.ReadLine();
                                if (s == null)
                                {
                                    throw new COMException();
                                }
                                sb.Append(s);
                                XmlDocument xd = new XmlDocument();
                                // A null resolver keeps the parser from fetching any external
                                // resource named by the XML.
                                xd.XmlResolver = null;
                                try
                                {
                                    xd.LoadXml(sb.ToString());
                                    break;
                                }
                                catch (XmlException xe)
                                {
                                    // Errors whose message starts with "Unexpected " are treated
                                    // as incomplete text and reading continues; any other parse
                                    // error abandons the map.
                                    if (!xe.Message.StartsWith("Unexpected "))
                                    {
                                        throw new COMException();
                                    }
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

            // Without fillSheets FinishLoad is not called, so IsLoading stays true and the font,
            // style and string tables read from the globals remain in place.
            if (fillSheets)
            {
                FinishLoad();
            }
        }

		private void LoadFromStgStream(Stream stream, bool fillSheets)
		{
			BiffReader rdr = new BiffReader(stream);
			rdr.Read();
			if (rdr.Code != BiffCode.BOF)
			{
				Throw(Strings.InvalidFileFormat);
			}
			BiffRecordBOF bof = new BiffRecordBOF(rdr);
			// Only an Excel 97 or later globals substream is accepted as the first record.
			if (bof.StreamType != StreamType.GLOBALS || !bof.IsExcel97)
			{
				Throw(Strings.InvalidFileFormat);
			}

			int firstTab = 0;
			int selTab = 0;
			short extref = 0;

			while (true)
			{
				rdr.Read();
				if (rdr.Code == BiffCode.EOF)
				{
					break;
				}

				switch (rdr.Code)
				{
					case BiffCode.MSODRAWING:
					case BiffCode.TXO:
					case BiffCode.OBJ:
					case BiffCode.NOTE:
					case BiffCode.AUTOFILTER:
					case BiffCode.AUTOFILTERINFO:
					case BiffCode.FILTERMODE:
					case BiffCode.CF:
					case BiffCode.CONDFMT:
						// these records are not read here
						break;
					case BiffCode.BOF:
						// A BOF inside the globals starts an embedded substream that is read up to
						// its EOF; chart substreams are kept as opaque record lists and the rest
						// are skipped.
						bof = new BiffRecordBOF(rdr);
						OpaqueRecordList chart = null;
						if (bof.StreamType == StreamType.CHART)
						{
							chart = new OpaqueRecordList();
							_charts.Add(chart);
						}
						while (rdr.Code != BiffCode.EOF)
						{
							if (chart != null)
							{
								chart.Read(rdr);
							}
							rdr.Read();
						}
						break;
					case BiffCode.FILEPASS:
						string loadError = Strings.FilePasswordProtected;
						throw new FileLoadException(loadError);
					case BiffCode.WRITEACCESS:
						// The author is only read from a record of exactly 112 bytes whose first
						// fields pass the checks below; the reader is then rewound to read the
						// string from the start.
						if (rdr.Size == 112)
						{
							int fillStart = rdr.ReadInt16();
							byte clearFlag = rdr.ReadByte();
							if (fillStart < rdr.Size)
							{
								if (clearFlag == 0)
								{
									// fill name is valid
									rdr.Position = 0;
									// TrimEnd with null removes trailing white space, including
									// the space padding written on save.
									_author = rdr.ReadString().TrimEnd((char[])null);
								}
							}
						}
						break;
					case BiffCode.WINDOW1:
						// The first five values are skipped; the sixth is the selected tab and the
						// seventh the first visible tab.
						rdr.ReadInt16();
						rdr.ReadInt16();
						rdr.ReadInt16();
						rdr.ReadInt16();
						rdr.ReadInt16();
						selTab = rdr.ReadInt16();
						firstTab = rdr.ReadInt16();
						break;
					case BiffCode.FONT:
						XLFont font = new XLFont(rdr);
						_fonts.Add(font);
						// The fifth font is stored twice so list positions match BIFF font
						// indices, which skip 4: the fifth record sits at 4 and 5 and the sixth
						// record lands at 6.
						if (_fonts.Count == 5)
						{
							_fonts.Add(font); // In biff there're indexes 5,9,11 unused, =4
						}
						break;
					case BiffCode.FORMAT:
						short formatIndex = rdr.ReadInt16();
						string formatString = rdr.ReadString();
						_formats[formatIndex] = formatString;
						break;
					case BiffCode.XF:
						XLStyle style = new XLStyle(this, rdr);
						_styles.Add(style);
						// The first XF is the Normal style, so its font becomes the book's default
						// font and triggers the width recalculation.
						if (_styles.Count == 1)
						{
							// normal style => default font
							XLStyle normal = (XLStyle)_styles[0];
							DefaultFont = normal.Font;
						}
						break;
					case BiffCode.STYLE:
						BiffRecordStyle nStyle = new BiffRecordStyle(rdr);
						_nStyles.Add(nStyle);
						break;
					case BiffCode.SST:
						_sst.Load(rdr);
						break;
					case BiffCode.BOUNDSHEET:
						XLSheet sheet = new XLSheet(this, rdr);
						// Only worksheet entries are kept; other sheet kinds in the catalog are
						// dropped here.
						if (sheet.IsWorkSheet)
						{
							_sheets.Add(sheet);
						}
						break;
					case BiffCode.DATEMODE:
						_use1904DateSystem = rdr.ReadInt16() == 1;
						break;
					case BiffCode.CALCMODE:
						_calcMode = (CalculationMode)rdr.ReadInt16();
						break;
					case BiffCode.SUPBOOK:
						rdr.ReadInt16();
						// The second field is only read when the record is no longer than four
						// bytes; it decides how following EXTERNNAME records are parsed.
						if (rdr.Size <= 4)
						{
							extref = rdr.ReadInt16();
						}
						break;
					case BiffCode.EXTERNSHEET:
						int cnt = rdr.ReadUInt16();
						for (int i = 0; i < cnt; i++)
						{
							_extSheets.Add(new BiffExtSheet(rdr.ReadInt16(), rdr.ReadInt16(), rdr.ReadInt16()));
						}
						break;
					case BiffCode.EXTERNNAME:
						// A malformed EXTERNNAME record is skipped rather than aborting the load.
						try
						{
							_extNames.Add(new BiffExtName(this, rdr, extref == 14849));
						}
						catch
						{
						}
						break;
					case BiffCode.XCT:
					case BiffCode.CRN:
						if (_linkTable == null)
						{
							_linkTable = new OpaqueRecordList();
						}
						_linkTable.Read(rdr);
						break;
					case BiffCode.NAME:
						XLNamedRange range = new XLNamedRange(this, rdr);
						// Duplicate names are ignored, so the first definition of a name wins.
						if (!_namedRanges.Contains(range.Name))
						{
							_namedRanges.Add(range);
						}
						break;
					case BiffCode.NAMECOMMENT:
						rdr.ReadUInt16();
						// The field read first is ignored and ten more bytes are skipped before
						// the two string lengths.
						rdr.Position += 10;
						int len0 = rdr.ReadUInt16();
						int len1 = rdr.ReadUInt16();
						int index = _namedRanges.IndexOf(rdr.ReadString(len0));
						// Comments for names that were not loaded are ignored.
						if (index == -1)
						{
							break;
						}
						if (len1 > 0)
						{
							_namedRanges[index].Comment = rdr.ReadString(len1);
						}
						break;
					case BiffCode.PALETTE:
						List<Color> palette = new List<Color>();
						ushort palSize = rdr.ReadUInt16();
						for (int i = 0; i < palSize; i++)
						{
							// Each entry is red, green and blue followed by an unused byte; alpha
							// 0 is stored here and ColorFromIndex returns the color opaque.
							palette.Add(Color.FromArgb(0, rdr.ReadByte(), rdr.ReadByte(), rdr.ReadByte()));
							rdr.ReadByte();
						}
						ApplyPalette(palette.ToArray(), false);
						break;
					case BiffCode.MSODRAWINGGROUP:
					case BiffCode.MSODRAWINGSELECTION:
					case BiffCode.MSODRAWINGEX:
					case BiffCode.BOOKEXT:
					case BiffCode.UNK_1:
					case BiffCode.UNK_2:
					case BiffCode.UNK_XML_BOOK_2:
						if (rdr.Code == BiffCode.UNK_XML_BOOK_2)
						{
							// The empty string marks that an XML stream should be read after the
							// globals; LoadFromStg fills it.
							_xmlMapInfo = String.Empty;
						}
						if (_opaqueTable == null)
						{
							_opaqueTable = new OpaqueRecordList();
						}
						_opaqueTable.Read(rdr);
						break;
					default:
						break;
				}
			}
			// Opaque records are turned into objects only after the whole globals substream has
			// been read.
			OpaqueAnalyze();
			var tmpSheets = new List<XLSheet>();
			foreach (XLSheet sheet in _sheets)
			{ // current position = _offset
				// Each sheet reads its substream from the offset recorded in its catalog entry.
				StreamType type = sheet.GetStreamType(stream);
				if (type == StreamType.SHEET)
				{
					if (fillSheets)
					{
						sheet.Load(stream);
					}
				}
				else if (type == StreamType.CHART)
				{
					if (fillSheets)
					{
						ReadChart(sheet, stream);
					}
					tmpSheets.Add(sheet);
				}
				else
				{
					tmpSheets.Add(sheet);
				}
			}
			// Chart sheets and unknown substreams are removed only after the loop so the
			// collection is not changed while enumerated.
			foreach (var sheet in tmpSheets)
			{
				_sheets.Remove(sheet);
			}
			_namedRanges.RemoveUncorrected();
			LinkTableCorrect();

			// The selected and first tab indices are applied last, once non-worksheets are gone,
			// so they refer to positions in the final collection.
			if (selTab != Sheets.SelectedIndex)
			{
				Sheets.SelectedIndex = selTab;
			}
			Sheets.FirstIndex = firstTab;
		}

		private void ReadChart(XLSheet sheet, Stream stream)
		{
			OpaqueRecordList chart = new OpaqueRecordList();
			_charts.Add(chart);
			// Chart sheets are read from their catalog offset and kept as opaque records only.
			stream.Position = sheet._offset;
			BiffReader rdr = new BiffReader(stream);
			rdr.Read();
			if (rdr.Code != BiffCode.BOF)
			{
				Throw(Strings.InvalidFileFormat);
			}
			while (rdr.Code != BiffCode.EOF)
			{
				chart.Read(rdr);
				rdr.Read();
			}
		}

		/// <summary>
		/// Drops external cell caches that refer to sheets outside this book, or that are empty,
		/// together with their cell records.
		/// </summary>
		private void LinkTableCorrect()
		{
			if (_linkTable == null)
			{
				return;
			}
			for (int i = 0; i < _linkTable.Count; i++)
			{
				if (_linkTable[i].Code == BiffCode.XCT)
				{
					byte[] buffer = _linkTable[i].Buffer;
					// The first two buffer bytes are a little-endian count; values above 32767 are
					// treated as negative and turned into their magnitude, so bytes FE FF give
					// 65534 and then 2.
					int cnt = ((buffer[1] << 8) + buffer[0]);
					if (cnt > 32767)
					{
						cnt = (65535 - cnt) + 1;
					}
					// The next two bytes are the sheet index the cache refers to.
					int index = (buffer[3] << 8) + buffer[2];
					if (index < 0 || index >= Sheets.Count || cnt == 0)
					{
						_linkTable.RemoveAt(i);
						// Removing at i shifts the next record into place, so up to cnt following
						// CRN records are removed from the same position.
						for (; cnt > 0 && _linkTable[i].Code == BiffCode.CRN; cnt--)
						{
							_linkTable.RemoveAt(i);
						}
						// Stepping back makes the loop look at whatever record now occupies
						// position i.
						i--;
					}
				}
			}
		}

		internal void StartLoad()
		{
			_loading = true;
			Reset();
			// Reset puts the default font into the table; clearing it again lets file indices
			// start at 0.
			_fonts.Clear();
			_sst.Clear();
			_styles.Clear();
			_nStyles.Clear();
		}

		internal void FinishLoad()
		{
			// A file without XF records falls back to a new style's font as the default.
			XLStyle normal = (_styles.Count > 0 ? _styles[0] : new XLStyle(this));
			DefaultFont = normal.Font;

			// These tables only map file indices during reading and are dropped once loading is
			// finished.
			_fonts.Clear();
			_formats.Clear();
			_sst.Clear();
			_styles.Clear();
			_nStyles.Clear();

			// Refreshes formula links now that all sheets and cells exist.
			_formulas.Fill(null); // update cell links

			_loading = false;
		}

		internal void OpaqueCreate()
		{
			if (_opaqueTable == null)
			{
				_opaqueTable = new OpaqueRecordList();
			}
			// With OpaqueCopy the records loaded from the file are written back unchanged;
			// otherwise the table is rebuilt from the current objects.
			if (!OpaqueCopy)
			{
				// create opaque table from objects
				OpaqueCreator creator = new OpaqueCreator(_opaqueTable, this);
				creator.Create();
				if (_opaqueTable.Count == 0)
				{
					// An empty rebuilt table is set to null so nothing is written.
					_opaqueTable = null; // remove it => don't write
				}
			}
		}

		internal void OpaqueAnalyze()
		{
			// In opaque mode the records are only carried along and never turned into objects.
			if (!OpaqueCopy && _opaqueTable != null && _opaqueTable.Count > 0)
			{
				// parse opaque table to make objects
				OpaqueParser parser = new OpaqueParser(_opaqueTable, this);
				parser.Parse();
			}
		}

		private void SaveInternalBiff(string fileName)
		{
			// A null prepare list selects the BIFF behavior in StartSave, such as collecting 3D
			// formula references.
			StartSave(null);
			// create compound file
			using (C1OleStorage stg = C1OleStorage.Create(fileName))
			{
				// create stream inside
				using (C1OleStream stm = stg.CreateStream("Workbook"))
				{
					// write data to stream
                    CompatibilityMode mode = CompatibilityMode;
					// The mode is switched to Excel2003 while writing and set back afterwards; if
					// writing throws, the Excel2003 value stays.
					CompatibilityMode = CompatibilityMode.Excel2003;
					SaveToStgStream(stm);
					CompatibilityMode = mode;
				}

				// The XML map read on load is written back as its own stream next to the workbook
				// stream.
				if (!string.IsNullOrEmpty(_xmlMapInfo))
				{
					using (C1OleStream stm = stg.CreateStream("XML"))
					{
						var bytes = Encoding.UTF8.GetBytes(_xmlMapInfo);
						stm.Write(bytes, 0, bytes.Length);
					}
				}
			} // save compound file
			// FinishSave clears the save tables and removes the temporary shapes StartSave added.
			FinishSave();
		}

		private void SaveInternalBiff(Stream stream)
		{
			StartSave(null);
			// create compound file
			using (C1OleStorage stg = C1OleStorage.Create(stream))
			{
				// create stream inside
				using (C1OleStream stm = stg.CreateStream("Workbook"))
				{
					// write data to stream
                    CompatibilityMode mode = CompatibilityMode;
					CompatibilityMode = CompatibilityMode.Excel2003;
					SaveToStgStream(stm);
					CompatibilityMode = mode;
				}

				if (!string.IsNullOrEmpty(_xmlMapInfo))
				{
					using (C1OleStream stm = stg.CreateStream("XML"))
					{
						var bytes = Encoding.UTF8.GetBytes(_xmlMapInfo);
						stm.Write(bytes, 0, bytes.Length);
					}
				}
			} // save compound file
			FinishSave();
		}

		private void SaveInternalOpenXml(string fileName)
		{
			OpenXmlWriter writer = new OpenXmlWriter(this);
			// StartSave fills the writer's prepare list with one entry per sheet, holding used
			// ranges and page breaks the writer reads.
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

		private void SaveToStgStream(Stream stream)
		{
			if (Sheets.Count == 0)
			{
				Throw(Strings.CannotSaveEmptyBook, true);
			}

			BiffWriter wtr = new BiffWriter(stream);

			BiffRecordBOF bof = new BiffRecordBOF(StreamType.GLOBALS);
			bof.Save(wtr);

			int i;

			// "The required informative record WRITEACCESS follows the BOF record."
			if (_author != null && _author.Length > 0)
			{
				wtr.Open(BiffCode.WRITEACCESS);
				wtr.Write(_author);
				// The author is padded with spaces to 109 characters; an author at least that long
				// gets no padding.
				for (i = _author.Length; i < 109; i++)
				{
					wtr.Write((byte)' ');
				}
				wtr.Close();
			}

			short firstTab = (short)Math.Max(0, Sheets.FirstIndex);
			// The first shown tab moves past hidden sheets but never beyond the third-to-last
			// position.
			for (; firstTab < Sheets.Count - 2 && !Sheets[firstTab].Visible; firstTab++);

			// The selected tab is never before the first shown tab.
			int selTab = Math.Max(firstTab, Sheets.SelectedIndex);

			wtr.Open(BiffCode.WINDOW1);
			// The window position, size and option values are written as fixed numbers.
			wtr.Write((short)100);
			wtr.Write((short)100);
			wtr.Write((short)9000);
			wtr.Write((short)8000);
			wtr.Write((short)0x38);
			wtr.Write((short)selTab);
			wtr.Write(firstTab);
			wtr.Write((short)0x0001);
			wtr.Write((short)600);
			wtr.Close();

			for (i = 0; i < _fonts.Count; i++)
			{
				// Index 4 was filled by StartSave only to keep positions aligned with BIFF font
				// indices, which skip 4.
				if (i != 4) // this item does not exist
				{
					_fonts[i].Save(wtr, this);
				}
			}

			foreach (short key in _formats.Keys)
			{
				if (key >= FIRSTUSERFORMAT)
				{
					wtr.Open(BiffCode.FORMAT);
					wtr.Write(key);
					wtr.Write(_formats[key]);
					wtr.Close();
				}
			}

			// Style order fixes the XF indices that cells were given in StartSave, so the list
			// must not be reordered between StartSave and here.
			foreach (XLStyle style in _styles)
			{
				style.Save(wtr);
			}

			foreach (BiffRecordStyle bStyle in _nStyles)
			{
				bStyle.Save(wtr);
			}

			// The catalog position is kept so the sheet entries can be rewritten once the sheet
			// offsets are known.
			long pos = stream.Position;

			foreach (XLSheet sheet in _sheets)
			{
				// Catalog entries are written now with provisional offsets and overwritten below;
				// both writes must have the same size.
				sheet.SaveCatalog(wtr);
			}

            // Link table should be saved before EXTERNBOOK/EXTERNSHEET records
            // that are written in OpaqueCreate() function
            if (KeepFormulas && _linkTable != null)
            {
                _linkTable.Save(wtr);
            }

			// Only entries after the classic eight are written, which matches how loading prepends
			// them.
			if (Palette != null && Palette.Length > 8)
			{
				wtr.Open(BiffCode.PALETTE);
				wtr.Write((ushort)(Palette.Length - 8));
				for (int n = 8; n < Palette.Length; n++)
				{
					Color clr = Palette[n];
					wtr.Write(clr.R);
					wtr.Write(clr.G);
					wtr.Write(clr.B);
					wtr.Write((byte)0);
				}
				wtr.Close();
			}

			OpaqueCreate();

			if (_opaqueTable != null)
			{
				_opaqueTable.Save(wtr);
			}

			if (_extNames.Count > 0)
			{
				foreach (BiffExtName extName in _extNames)
				{
					// An add-in function name is preceded by its own SUPBOOK record.
					if (extName.AddInFunction)
					{
						wtr.Open(BiffCode.SUPBOOK);
						wtr.Write((short)1);
						wtr.Write((ushort)0x3A01);
						wtr.Close();
					}

					extName.Save(wtr);
				}
			}

			// Internal SUPBOOK record carrying the sheet count.
			wtr.Open(BiffCode.SUPBOOK);
			wtr.Write((short)_sheets.Count);
			wtr.Write((ushort)0x0401);
			wtr.Close();

			if (_extSheets.Count > 0)
			{
				wtr.Open(BiffCode.EXTERNSHEET);
				wtr.Write((ushort)_extSheets.Count);
				foreach (BiffExtSheet extSheet in _extSheets)
				{
					wtr.Write(extSheet.SubBookIndex);
					wtr.Write(extSheet.FirstIndex);
					wtr.Write(extSheet.LastIndex);
				}
				wtr.Close();
			}

			foreach (XLNamedRange range in NamedRanges)
			{
				range.Save(wtr);
			}

			if (_sst.Count > 0)
			{
				_sst.Save(wtr);
			}

			wtr.Open(BiffCode.EOF);
			wtr.Close();

			// Sheet substreams follow the globals EOF; each save records its start offset for the
			// catalog.
			foreach (XLSheet sheet in _sheets)
			{
				sheet.Save(stream); // stream changes its position
			}

			// Rewinding and rewriting the catalog puts the real sheet offsets into the BOUNDSHEET
			// records.
			stream.Position = pos;
			foreach (XLSheet sheet in _sheets)
			{
				sheet.SaveCatalog(wtr); // fix offset of sheet in catalog
			}

			// Remove Alt Text for pictures that are equal to the cell's value.
			foreach (XLSheet sheet in _sheets)
			{
				// The index only advances when the current shape is kept, because Remove shifts
				// the next shape into position n.
				for (int n = 0; n < sheet.Shapes.Count; )
				{
					XLShape shape = sheet.Shapes[n];
					if (shape is XLPictureShape)
					{
						XLCell cell = sheet.GetCell(shape.Row, shape.Column);
						if (cell != null && ((cell.Value as XLShape) == shape || cell.Value == ((XLPictureShape)shape).Image))
						{
							sheet.Shapes.Remove(shape);
							continue;
						}
					}
					n++;
				}
			}
		}

		private void StartSave(List<OpenXmlWriter.Prepare> prepares)
		{
			// Both checks throw ArgumentException before any table is rebuilt, so a rejected save
			// leaves the book unchanged.
			if (Sheets.Count == 0)
			{
				Throw(Strings.CannotSaveEmptyBook, true);
			}

			bool found = false;
			foreach (XLSheet sheet in Sheets)
			{
				if (sheet.Visible)
				{
					found = true;
					break;
				}
			}

			if (!found)
			{
				Throw(Strings.CannotSaveWithoutSheets, true);
			}

			_formats.Clear();
			var fmts = BuiltInFormats.GetFormats();
			foreach (short key in fmts.Keys)
			{
				_formats[key] = fmts[key].ToString();
			}
			_fonts.Clear();
			// Five copies of the default font fill positions 0 to 4 so cell fonts added later get
			// indices from 5 on, and position 4 can be skipped when writing BIFF.
			_fonts.Add(_defaultFont); // 0
			_fonts.Add(_defaultFont); // 1
			_fonts.Add(_defaultFont); // 2
			_fonts.Add(_defaultFont); // 3
			_fonts.Add(_defaultFont); // 4
			_nStyles.Clear();
			// Six fixed built-in style records are written on every save.
			_nStyles.Add(new BiffRecordStyle(0xFFFF8010u, 0x03, 0xFF));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8011u, 0x06, 0xFF));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8012u, 0x04, 0xFF));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8013u, 0x07, 0xFF));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8000u, 0x00, 0xFF));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8014u, 0x05, 0xFF));
			_styles.Clear();
			// Styles always in this order otherwise this will not work correctly.
			_styles.Add(new XLStyle(this, 0, 0, -11, 252));
			// Together with the entries below these make 21 fixed XFs (5 + 10 + 1 + 5), so the
			// first distinct cell style gets index 21 unless it equals one of them.
			_styles.Add(new XLStyle(this, 1, 0, -11, 8));
			_styles.Add(new XLStyle(this, 1, 0, -11, 8));
			_styles.Add(new XLStyle(this, 2, 0, -11, 8));
			_styles.Add(new XLStyle(this, 2, 0, -11, 8));
			{
				int akt;
				for (akt = 0; akt < 10; akt++)
				{
					_styles.Add(new XLStyle(this, 0, 0, -11, 8));
				}
				_styles.Add(new XLStyle(this, 0, 0, 1, 0));
				_styles.Add(new XLStyle(this, 1, 43, -11, 4));
				_styles.Add(new XLStyle(this, 1, 41, -11, 4));
				_styles.Add(new XLStyle(this, 1, 44, -11, 4));
				_styles.Add(new XLStyle(this, 1, 42, -11, 4));
				_styles.Add(new XLStyle(this, 1, 9, -11, 4));
				_sst.Clear();
				List<Token> area3DTokens = new List<Token>();
				short extSheetIndex = 0;
				_extSheets.Clear();
				// Adds one extern-sheet entry per visible sheet, passing a running count of
				// visible sheets: visibility [shown, hidden, shown] adds 0 and 1.
				for (int j = 0; j < Sheets.Count; j++)
				{
					if (Sheets[j].Visible)
					{
						BiffExtSheet.Add(this, extSheetIndex);
						extSheetIndex++;
					}
				}
				int i = Sheets.SelectedIndex;
				// A hidden selected sheet is replaced by the first visible sheet after it, or else
				// the last visible one before it: visibility [shown, hidden (selected), hidden,
				// shown] selects 3.
				if (i > -1 && i < Sheets.Count && Sheets[i].Visible == false)
				{
					int selVisIndex = -1;
					for (int n = 0; n < Sheets.Count; n++)
					{
						if (Sheets[n].Visible)
						{
							selVisIndex = n;
							if (n > i) break;
						}
					}
					Sheets.SelectedIndex = selVisIndex;
				}
				i = Sheets.FirstIndex;
				// The first shown tab is corrected the same way as the selected tab.
				if (i > -1 && i < Sheets.Count && Sheets[i].Visible == false)
				{
					int selVisIndex = -1;
					for (int n = 0; n < Sheets.Count; n++)
					{
						if (Sheets[n].Visible)
						{
							selVisIndex = n;
							if (n > i) break;
						}
					}
					Sheets.FirstIndex = selVisIndex;
				}

				foreach (XLSheet sheet in _sheets)
				{
					// One prepare entry per sheet is created in sheet order, so
					// prepares[prepares.Count - 1] always refers to the sheet being processed.
					if (prepares != null)
					{
						prepares.Add(new OpenXmlWriter.Prepare(sheet));
					}

					// Header and Footer Pictures.
					{
						// Header and footer pictures get fixed names for their position and a link
						// back to their sheet.
						var hfPicures = sheet.PrintSettings;
						if (hfPicures != null)
						{
							if (hfPicures.HeaderPictureLeft is XLPictureShape)
							{
								((XLPictureShape)hfPicures.HeaderPictureLeft).Name = "LH";
								((XLPictureShape)hfPicures.HeaderPictureLeft)._sheet = sheet;
							}
							if (hfPicures.HeaderPictureCenter is XLPictureShape)
							{
								((XLPictureShape)hfPicures.HeaderPictureCenter).Name = "CH";
								((XLPictureShape)hfPicures.HeaderPictureCenter)._sheet = sheet;
							}
							if (hfPicures.HeaderPictureRight is XLPictureShape)
							{
								((XLPictureShape)hfPicures.HeaderPictureRight).Name = "RH";
								((XLPictureShape)hfPicures.HeaderPictureRight)._sheet = sheet;
							}
							if (hfPicures.FooterPictureLeft is XLPictureShape)
							{
								((XLPictureShape)hfPicures.FooterPictureLeft).Name = "LF";
								((XLPictureShape)hfPicures.FooterPictureLeft)._sheet = sheet;
							}
							if (hfPicures.FooterPictureCenter is XLPictureShape)
							{
								((XLPictureShape)hfPicures.FooterPictureCenter).Name = "CF";
								((XLPictureShape)hfPicures.FooterPictureCenter)._sheet = sheet;
							}
							if (hfPicures.FooterPictureRight is XLPictureShape)
							{
								((XLPictureShape)hfPicures.FooterPictureRight).Name = "RF";
								((XLPictureShape)hfPicures.FooterPictureRight)._sheet = sheet;
							}
						}
					}

					// preprocess comments
					foreach (XLComment comment in sheet.Comments)
					{
						if (comment.TextBox.Text.StartsWith(@"{\rtf1"))
						{
							// assign value to TextBox.Runs
							var rt = new XLRichText(this);
							rt.Rtf = comment.TextBox.Text;
						}
						if (comment.TextBox.Rectangle.IsEmpty)
						{
							// fill the rectangle
							int left = sheet.GetColumnWidth(comment.ColumnIndex);
							int top = sheet.GetRowHeight(comment.RowIndex);
							comment.TextBox.Rectangle = new Rect(left + 100, top - 100, 2000, 500);
						}
					}

					int minOutlineLevel = -1;
					for (int column = 0; column < sheet.Columns.Count; column++)
					{
						XLColumn col = sheet.Columns[column];
						if (col != null)
						{
							// Walking columns in order: after a collapsed column, following
							// columns with a deeper outline level are hidden until a column at the
							// same or a shallower level ends the group.
							if (col.OutlineLevel <= minOutlineLevel)
							{
								minOutlineLevel = -1;
							}
							else if (minOutlineLevel >= 0)
							{
								col.Visible = false;
							}
							if (minOutlineLevel == -1 && col.Collapsed)
							{
								minOutlineLevel = col.OutlineLevel;
								// With summaries on the right, the collapsed column closes its
								// group, so the deeper columns before it are hidden instead and
								// the group ends at once: levels 1, 1, 0 with the third collapsed
								// hide the first two.
								if (sheet.OutlinesRight)
								{
									int outCol = column;
									while (true)
									{
										outCol--;
										if (outCol < 0) break;
										XLColumn outColumn = sheet.Columns[outCol];
										if (outColumn == null || outColumn.OutlineLevel <= minOutlineLevel)
										{
											break;
										}
										outColumn.Visible = false;
									}
									minOutlineLevel = -1;
								}
							}
							// Assigning the style index may append the column style to _styles.
							col._ixfe = GetStyleIndex(col.Style);
							if (prepares != null)
							{
								if (col.PageBreak)
								{
									prepares[prepares.Count - 1].ColBreaks.Add(column);
								}
							}
						}
					}

					for (int row = 0; row < sheet.Rows.Count; row++)
					{
						XLRow ro = sheet.Rows[row];
						if (ro != null)
						{
							// Rows follow the same outline rule as columns, with OutlinesBelow
							// choosing whether the rows before the collapsed one are hidden.
							if (ro.OutlineLevel <= minOutlineLevel)
							{
								minOutlineLevel = -1;
							}
							else if (minOutlineLevel >= 0)
							{
								ro.Visible = false;
							}
							if (minOutlineLevel == -1 && ro.Collapsed)
							{
								minOutlineLevel = ro.OutlineLevel;
								if (sheet.OutlinesBelow)
								{
									int outRow = row;
									while (true)
									{
										outRow--;
										if (outRow < 0) break;
										XLRow outRowIndex = sheet.Rows[outRow];
										if (outRowIndex == null || outRowIndex.OutlineLevel <= minOutlineLevel)
										{
											break;
										}
										outRowIndex.Visible = false;
									}
									minOutlineLevel = -1;
								}
							}
							if (prepares != null)
							{
								if (ro.PageBreak)
								{
									prepares[prepares.Count - 1].RowBreaks.Add(row);
								}
							}

							int cols = (ro._cells != null ? ro._cells.Count : 0);

							// Rows without cells, style, explicit height (-1 means default) or
							// hidden state are skipped entirely.
							if (cols != 0 || ro._style != null || ro.Height != -1 || !ro.Visible)
							{
								if (ro._style != null)
								{
									ro._ixfe = GetStyleIndex(ro.Style);
								}
								int minCol = cols;
								int maxCol = 0;
								for (int col = 0; col < cols; col++)
								{
									XLCell c = sheet.GetCell(row, col);
									if (c != null)
									{
										c._ixfe = GetStyleIndex(c.Style);
										if (c.Value != null)
										{
											// StringBuilder values are stored as their text; empty
											// strings are not added to the shared string table.
											if (c.Value is string || c.Value is StringBuilder)
											{
												if (c.Value.ToString().Length > 0)
												{
													var value = c.Value.ToString();
													if (value.StartsWith(@"{\rtf1"))
													{
														// assign value to TextBox.Runs
														var rt = new XLRichText(this);
														rt.Rtf = value;
													}
													_sst.Add(value);
												}
											}
										}
										if (c.Value is XLShape)
										{
											XLShape shape = ((XLShape)c.Value).Clone();
											// Tagging with the _fonts list marks shapes created
											// for this save; FinishSave removes shapes carrying
											// this tag.
											shape.Tag = _fonts;
											// A cloned shape still at row 0, column 0 is placed on
											// its cell.
											if (shape._row == 0 && shape._col == 0)
											{
												shape._row = row;
												shape._col = col;
											}
											sheet.Shapes.Add(shape);
										}
										else if (c.Value is WriteableBitmap)
										{
											XLPictureShape pic = new XLPictureShape((WriteableBitmap)c.Value);
											pic.Tag = _fonts;
											pic._row = row;
											pic._col = col;
											sheet.Shapes.Add(pic);
										}
										// Formula compilation and 3D reference collection run only
										// for BIFF saves, where prepares is null.
										if (prepares == null)
										{
											if (c._formula != null)
											{
												if (c._formula.Sheet == null)
												{
													c._formula.Sheet = sheet;
												}
												if (!c._formula.HasTokens)
												{
													try
													{
														// A formula without tokens is compiled from its
														// stored text; if that fails the formula is dropped
														// and the rest of this cell is skipped.
														c._formula.Text = (string)c._formula.Value;
													}
													catch (Exception)
													{
														c._formula = null;
														continue;
													}
												}
												if (c._formula.HasTokens)
												{
													foreach (Token token in c._formula.Tokens)
													{
														if (token is Reference3DToken)
														{
															area3DTokens.Add(token);
														}
													}
												}
											}
										}
										if (prepares != null)
										{
											OpenXmlWriter.Prepare prepare = prepares[prepares.Count - 1];

											// A cell counts toward the used range when it has a
											// non-picture value, a hyperlink, a formula or a style
											// that is not a plain style XF.
											if ((c.Value != null && !(c.Value is XLPictureShape) && !(c.Value is WriteableBitmap)) ||
												(c.Hyperlink != null || c._formula != null || (c.Style != null && !c.Style.IsStyleXF)))
											{
												if (row < prepare.MinRow)
												{
													prepare.MinRow = row;
												}
												if (col < prepare.MinCol)
												{
													prepare.MinCol = col;
												}
												if (row > prepare.MaxRow)
												{
													prepare.MaxRow = row;
												}
												if (col > prepare.MaxCol)
												{
													prepare.MaxCol = col;
												}
												if (col < minCol)
												{
													minCol = col;
												}
												if (col > maxCol)
												{
													maxCol = col;
												}
											}
										}
									}
								}
								// minCol starts at the cell count and maxCol at 0, so a row with
								// no counted cell would be reversed; it becomes maxCol, giving the
								// extent (row, 0, 0).
								if (minCol > maxCol)
								{
									minCol = maxCol;
								}
								if (prepares != null)
								{
									prepares[prepares.Count - 1].Extrimes.Add(new OpenXmlWriter.Extreme(row, minCol, maxCol));
								}
							}
						}
					}
					if (prepares != null)
					{
						prepares[prepares.Count - 1].Done();
					}
				}

				// fix references
				foreach (var token in area3DTokens)
				{
					// Area tokens are tested first because the list only holds tokens that passed
					// the Reference3DToken test, so the area case must come before the general
					// one.
					if (token is Area3DToken)
					{
						Area3DToken t = (Area3DToken)token;
						// Extern-sheet indices are resolved now that the visible-sheet entries
						// exist, reusing or adding entries for each referenced sheet span.
						t.ExtSheetIndex = BiffExtSheet.Add(this, t.SheetIndex, t.SheetIndexLast);
					}
					else if (token is Reference3DToken)
					{
						Reference3DToken t = (Reference3DToken)token;
						t.ExtSheetIndex = BiffExtSheet.Add(this, t.SheetIndex);
					}
				}

				foreach (XLNamedRange nr in NamedRanges)
				{
					foreach (XLCellRange cr in nr.CellRanges)
					{
						cr.ExtSheetIndex = BiffExtSheet.Add(this, cr.SheetFrom, cr.SheetTo);
					}
				}
			}
		}

		private void FinishSave()
		{
			// Clear keeps the same list instance, so shapes tagged with _fonts during StartSave
			// still match the check below.
			_fonts.Clear();
			_formats.Clear();
			_sst.Clear();
			_styles.Clear();
			_nStyles.Clear();
			foreach (XLSheet sheet in _sheets)
			{
				for (int i = 0; i < sheet.Shapes.Count; i++)
				{
					XLShape shape = sheet.Shapes[i];
					if (shape.Tag == _fonts)
					{
						// The index is decremented after removal so the shape that moves into
						// position i is checked next.
						sheet.Shapes.RemoveAt(i--);
					}
				}
			}
			// Refreshes formula links after the save changed formulas and style indices.
			_formulas.Fill(null);
		}

		private int GetStyleIndex(XLStyle style)
		{
			// Equal styles share one XF index, so many cells with the same formatting add only one
			// entry.
			int index = GetExistingStyleIndex(style);
			if (index >= 0)
			{
				return index;
			}
			_styles.Add(style);
			return _styles.Count - 1;
		}

		private int GetExistingStyleIndex(XLStyle style)
		{
			if (style == null)
			{
				// A cell without a style uses XF 0, the Normal style.
				return 0;
			}

			// Internal indices are refreshed against this book before comparing, so styles compare
			// by their current font and format positions.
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

		private int GetTwipsPerChar(XLFont font)
		{
			// Only bold and italic are carried into the GDI font; underline and strikeout do not
			// change digit width.
			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
			if (font.Italic) { fontStyle |= System.Drawing.FontStyle.Italic; }
			if (font.Bold) { fontStyle |= System.Drawing.FontStyle.Bold; }

			using (System.Drawing.Font ft = new System.Drawing.Font(font.FontName, font.FontSize, fontStyle))
			{
				return GetTwipsPerChar(ft);
			}
		}

		private int GetTwipsPerChar(System.Drawing.Font font)
		{
			Point dpi = GetDpi();
			// The size-based estimate is kept when GDI cannot measure the text.
			int twipsPerChar = (int)((font.SizeInPoints * (960 + dpi.X)) / 100);
			using (System.Windows.Forms.Control ctrl = new System.Windows.Forms.Control())
			{
				using (System.Drawing.Graphics gfx = ctrl.CreateGraphics())
				{
					// The average width of the ten digits is used as the character width: 70
					// pixels for ten digits gives 7 pixels, or 7 * 1440 / 96 = 105 twips at 96
					// DPI.
					const string digits = "1234567890";
					IntPtr hDC = gfx.GetHdc();
					IntPtr newFont = CreateFontHandle(font);
					IntPtr oldFont = SelectObject(hDC, newFont);
					System.Drawing.Size sz = new System.Drawing.Size();
					if (GetTextExtentPoint32(hDC, digits, digits.Length, ref sz))
					{
						twipsPerChar = PixelsToTwips((float)sz.Width / (float)digits.Length);
					}
					// The previous font is selected back before the new handle is deleted, and the
					// HDC is released last.
					SelectObject(hDC, oldFont);
					DeleteObject(newFont);
					gfx.ReleaseHdc(hDC);
				}
			}
			return twipsPerChar;
		}

		private static IntPtr CreateFontHandle(System.Drawing.Font font)
		{
			LOGFONT logFont = new LOGFONT();
			// A 1 by 1 bitmap only supplies a Graphics for ToLogFont; the returned handle is owned
			// by the caller, who must delete it.
			using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(1, 1))
			{
				using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bm))
				{
					font.ToLogFont(logFont, gfx);
				}
			}
			return CreateFontIndirect(logFont);
		}

		#region ** infrastructure

		/// <summary>
		/// Field order and sizes follow the Win32 LOGFONT structure; the face name is a fixed
		/// 32-character buffer.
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
			public string lfFaceName;
		}

		[DllImport("user32.dll")]
		static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("Gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateFontIndirect(LOGFONT lplf);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, ref System.Drawing.Size lpSize);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("gdi32.dll")]
		internal static extern int DeleteObject(IntPtr obj);

		#endregion

		/// <summary>
		/// Shared by all books; stays (0, 0) until GetDpi first runs.
		/// </summary>
		private static Point _dpi;
	}
}
