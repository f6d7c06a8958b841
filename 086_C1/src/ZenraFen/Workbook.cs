/*
 * Holds workbook-wide state (sheets, number format codes, shared strings, cell formats, fonts,
 * palettes, defined names and raw link and drawing records) and moves it to and from BIFF8
 * compound storage, Open XML packages and CSV. The Save, Save2 and SaveTo overloads that take
 * readAll, and the stream overloads without a format, load data. The other Save and SaveTo
 * overloads write it. A compound-file load runs BeginLoad, then ReadBiff over the globals and each
 * sheet substream, then EndLoad when reading everything. A write runs CheckLimits, PrepareForSave
 * to rebuild the format, font, style, string and external-sheet tables from cell data, the writer,
 * and CleanupAfterSave, which empties those tables again. Screen DPI is measured once and cached
 * in a static field for every unit conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
	// <summary>
	// Provides members to work with workbook globals.
	// </summary>
	internal class Workbook : ICloneable
	{
		/// <summary>
		/// Colors set through CustomPalette or a PALETTE record; ApplyPalette rebuilds it, and
		/// while it is empty the default palette applies.
		/// </summary>
		private List<Color> customPalette = new List<Color>();
		// first index of a user-defined number format
		internal const int FirstUserFormatIndex = 176;

		internal const int DefaultPrintFlags = 8224;

		internal const bool EnableAutoRecalc = true;

		// STG_E_FILENOTFOUND
		private const int StgErrorFileNotFound = -2147287038;

		#region fields
		internal SheetCollection Worksheets; // BOUNDSHEET records
		internal Dictionary<short, string> FormatCodes; // FORMAT records
		internal SharedStringTable SharedStrings; // SST record
		internal List<SellaRex2> CellFormats; // XF records
		internal List<StyleInfoRecord> StyleRecords; // STYLE records
		internal List<SheetRange> ExternalSheets; // EXTERNSHEET entries
		/// <summary>
		/// DefinedName entries read from EXTERNNAME records; WriteBiff writes them back, putting a
		/// SUPBOOK record before each hidden one.
		/// </summary>
		internal List<DefinedName> FilterBlocks;
		internal List<ExcelFont> FontRecords; // FONT records
		/// <summary>
		/// Default font as an ExcelFont, replaced by the DefaultFont setter and placed first in
		/// FontRecords by Initialize.
		/// </summary>
		internal ExcelFont DefaultFontRecord;
		/// <summary>
		/// Width of one default-font character as computed in the DefaultFont setter;
		/// ColumnWidthToTwips and TwipsToColumnWidth scale by it.
		/// </summary>
		internal int CharWidthPixels;
		internal string OwnerNameText; // WRITEACCESS
		internal CalcMode CalcModeSetting;
		internal bool Uses1904DateSystem; // DATEMODE
		/// <summary>
		/// Set after reading a system color throws UnauthorizedAccessException; IndexToColor then
		/// goes straight to fixed colors.
		/// </summary>
		internal bool SystemColorAccessDenied;
		internal ExcelFormatVersion ExcelFormat;
		/// <summary>
		/// Backs PreserveRawRecords; when true, WriteBiff writes externalCellRecords back.
		/// </summary>
		internal bool KeepRawRecordsFlag;
		/// <summary>
		/// XCT and CRN records collected raw while reading; PruneLinkRecords removes entries for
		/// sheets that are out of range.
		/// </summary>
		private BiffRecordCollection externalCellRecords;
		/// <summary>
		/// Raw drawing-group and related records; DrawingParser reads them after loading and
		/// DrawingWriter writes into them before saving, unless SuppressCalc is set.
		/// </summary>
		private BiffRecordCollection drawingRecords;
		/// <summary>
		/// Raw record lists of chart substreams, both embedded ones and chart sheets, kept as read.
		/// </summary>
		private List<BiffRecordCollection> substreamRecords;
		/// <summary>
		/// Set to empty when a CUSTOMXML record is read, which makes LoadStorage fill it from the
		/// XML stream; written back as that stream when non-empty.
		/// </summary>
		private string xmlStreamText; // XML stream
		/// <summary>
		/// True from BeginLoad until EndLoad; exposed as IsLoading.
		/// </summary>
		internal bool ReadInProgress;
		internal List<Image> LoadedImages;
		internal List<Image> ImageBuffer;
		/// <summary>
		/// Theme palettes by name, filled through SetPalette; GetPalette falls back to
		/// SellaRex2.DefaultPalette for names not present.
		/// </summary>
		private Dictionary<string, System.Drawing.Color[]> themePalettes;
		internal NamedRangeCollection NameTable;
		internal FormulaCollection Selection;

		/// <summary>
		/// When true, drawing records are neither parsed after loading nor regenerated before
		/// writing; Biff8Raw reads and writes set it only for their duration.
		/// </summary>
		private bool suppressCalc;
		private bool recalcPending;
		private ExcelFileFormat saveFormat;
		#endregion fields

		#region user API
		/// <summary>
		/// Initializes a new instance of the <see cref="Workbook"/> class.
		/// </summary>
		public Workbook()
		{
			// Reset builds every collection and one sheet before the flags below are set.
			Reset();
			KeepRawRecordsFlag = true;

			this.IsRecalcPending = true;
			this.SaveFormat = ExcelFileFormat.OpenXml;
		}
		/// <summary>
		/// Gets the collection of the sheets.
		/// </summary>
		public SheetCollection Sheets
		{
			get
			{
				return Worksheets;
			}
		}
		/// <summary>
		/// Gets or sets the workbook default font.
		/// </summary>
		public Font DefaultFont
		{
			get
			{
				return DefaultFontRecord.ToFont();
			}
			set
			{
				// A null font is replaced by Arial 10 instead of being rejected.
				if (value == null)
					value = new Font("Arial", 10);
				// The old record is kept so formats still using its font can be switched to the
				// new one below.
				ExcelFont saveDf = DefaultFontRecord;
				DefaultFontRecord = ExcelFont.FromFont(value, Color.Black);
				// On a new instance CharWidthPixels is still 0 at the first assignment, so no
				// rescaling happens then.
				int tempColWidth = CharWidthPixels;
				try
				{
					// If measuring with GDI fails, the estimate scales the point size by (960 +
					// DPI) / 100: 10 pt at 96 DPI gives 10 * 1056 / 100 = 105.
					CharWidthPixels = this.MeasureCharWidth(value);
				}
				catch
				{
					PointF pt = GetScreenDpi();
					CharWidthPixels = (int)(value.SizeInPoints * (960 + pt.X) / 100);
				}
				
				// recalculate column width and row height if font size changes
				if (tempColWidth > 0 && tempColWidth != CharWidthPixels)
				{
					// diff compares the average of old and new widths to the old width: old 100
					// and new 120 give (120 + 100) / 200 = 1.1, so widths below are divided by
					// 1.1.
					float diff = (float)(CharWidthPixels + tempColWidth) / (float)(2 * tempColWidth);
					foreach (Worksheet ws in this.Sheets)
					{
						ws.DefaultColumnWidthUnits = (ushort)Math.Round(ws.DefaultColumnWidthUnits / diff);
						for (int c = 0; c < ws.Columns.Count; c++)
						{
							var width = ws.Columns[c].Width;
							int customWidth = ws.Columns[c].rawWidth;
							// Only columns with a positive rawWidth are rescaled; others keep
							// their value.
							if (customWidth > 0)
							{
								ws.Columns[c].rawWidth = (int)Math.Round((double)(customWidth / diff));
							}
						}

						for (int r = 0; r < ws.Rows.Count; r++)
						{
							for (int c = 0; c < ws.Columns.Count; c++)
							{
								// Every row and column index pair in range is visited, Rows.Count
								// × Columns.Count calls to EnsureCell per sheet.
								Cell2 cfd = ws.EnsureCell(r, c);
								if (cfd != null)
								{
									SellaRex2 f = cfd.Format;
									// A format is switched only when its Font is the very same
									// object as the one returned by the old record's ToFont.
									if (f != null && (object)f.Font == (object)saveDf.ToFont())
									{
										f.Font = DefaultFontRecord.ToFont();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the raw link records read from a file are written back on save.
		/// </summary>
		public bool PreserveRawRecords
		{
			get
			{
				return KeepRawRecordsFlag;
			}
			set
			{
				KeepRawRecordsFlag = value;
			}
		}

		public bool SuppressCalc
		{
			get
			{
				return this.suppressCalc;
			}
			set
			{
				this.suppressCalc = value;
			}
		}
		/// <summary>
		/// Clears the workbook and adds a new sheet.
		/// </summary>
		public void Reset()
		{
			// Initialize replaces every collection, so the old sheets, names and tables are
			// dropped; AddNew then gives the reset book a sheet to work with.
			Initialize();
			Sheets.AddNew(); 
		}
		/// <summary>
		/// Gets or sets the name of the owner.
		/// </summary>
		public string OwnerName
		{
			get
			{
				return OwnerNameText;
			}
			set 
			{
				OwnerNameText = value;
			}
		}

		public bool IsRecalcPending
		{
			get
			{
				return recalcPending;
			}
			set
			{
				recalcPending = value;
			}
		}
		/// <summary>
		/// Gets or sets the calculation mode.
		/// </summary>
		public CalcMode CalcMode
		{
			get
			{
				return CalcModeSetting;
			}
			set
			{
				CalcModeSetting = value;
			}
		}

		public NamedRangeCollection DefinedNames
		{
			get
			{
				return NameTable;
			}
		}

		/// <summary>
		/// Gets or sets the current workbook color palette.
		/// </summary>
		/// <remarks>The set color palette will be saved with the other workbook data.
		/// If a palette is not set (up to 56 colors), the standard Excel palette is used.</remarks>
		public Color[] CustomPalette
		{
			get
			{
				// Returns a copy, so changing the array does not change the palette; assign the
				// property to apply changes.
				return customPalette.ToArray();
			}
			set
			{
				// skipStandard true leaves out the eight base colors when the given array already
				// begins with them.
				ApplyPalette(value, true);
			}
		}

		public bool IsLoading
		{
			get
			{
				return ReadInProgress;
			}
		}

		public ExcelFormatVersion FileFormat
		{
			get
			{
				return ExcelFormat;
			}
			set
			{
				ExcelFormat = value;
			}
		}

		internal ExcelFileFormat SaveFormat
		{
			get
			{
				return saveFormat;
			}
			set
			{
				saveFormat = value;
			}
		}

		internal int MaxRows
		{
			get
			{
				return RowLimit(this.FileFormat);
			}
		}

		internal int MaxColumns
		{
			get
			{
				return ColumnLimit(this.FileFormat);
			}
		}

		internal int MaxStyles
		{
			get
			{
				return StyleLimit(this.FileFormat);
			}
		}

		/// <summary>
		/// Versions other than Unlimited and Biff8 fall to the default label, which shares the Open
		/// XML limit; ColumnLimit and StyleLimit follow the same rule.
		/// </summary>
		internal static int RowLimit(ExcelFormatVersion version)
		{
			switch (version)
			{
				case ExcelFormatVersion.Unlimited:
					return 1073741824;
				case ExcelFormatVersion.Biff8:
					return 65536;
				default:
			case ExcelFormatVersion.OpenXml:
					return 1048576;
			}
		}

		internal static int ColumnLimit(ExcelFormatVersion version)
		{
			switch (version)
			{
				case ExcelFormatVersion.Unlimited:
					return 1073741824;
				case ExcelFormatVersion.Biff8:
					return 256;
				default:
			case ExcelFormatVersion.OpenXml:
					return 18278;
			}
		}

		private static int StyleLimit(ExcelFormatVersion version)
		{
			switch (version)
			{
				case ExcelFormatVersion.Unlimited:
					return 1073741824;
				case ExcelFormatVersion.Biff8:
					return 4050;
				default:
			case ExcelFormatVersion.OpenXml:
					return 65536;
			}
		}
		#endregion user

		#region feature expansion check internal functions ---------------------------------------------------------
		/// <summary>
		/// Returns true or throws ArgumentException for the first limit exceeded; it never returns
		/// false.
		/// </summary>
		private bool CheckLimits(ExcelFormatVersion version)
		{
			return this.CheckLimits(RowLimit(version), ColumnLimit(version), StyleLimit(version));
		}

		private bool CheckLimits(int maxRows, int maxColumns, int maxStyles)
		{
			// Styles are checked before any sheet, then rows before columns per sheet, so the
			// first failing check decides the message.
			if (CellFormats.Count > maxStyles)
				throw new ArgumentException(Strings.CannotSaveBookTooManyStyles);

			foreach (Worksheet item in this.Sheets)
			{
				if (item.Rows.Count > maxRows)
					throw new ArgumentException(Strings.CannotSaveBookTooManyRows);

				if (item.Columns.Count > maxColumns)
					throw new ArgumentException(Strings.CannotSaveBookTooManyCols);
			}

			return true;
		}

		/// <summary>
		/// An Unlimited book keeps unlimited limits for every target; otherwise formats whose enum
		/// value is below OpenXml get Biff8 limits and the rest get Open XML limits.
		/// </summary>
		private bool CheckLimits(ExcelFileFormat format)
		{
			ExcelFormatVersion version = this.FileFormat;
			if (version != ExcelFormatVersion.Unlimited)
				version = format < ExcelFileFormat.OpenXml ? ExcelFormatVersion.Biff8 : ExcelFormatVersion.OpenXml;

			return this.CheckLimits(version);
		}
		#endregion feature expansion check internal functions -------------------------End fet_expan.chk

		#region internal members
		/// <summary>
		/// Null, empty, unknown names and names mapped to null all give SellaRex2.DefaultPalette.
		/// </summary>
		internal Color[] GetPalette(string name)
		{
			if (!string.IsNullOrEmpty(name) && themePalettes.ContainsKey(name) && themePalettes[name] != null)
			{
				return themePalettes[name];
			}
			else
			{
				return SellaRex2.DefaultPalette;
			}
		}

		/// <summary>
		/// Merges the given colors over the default palette slot by slot: slots past the end of
		/// colors or holding a zero-ARGB color take the default, so the stored array has the
		/// default palette's length. Null stores the default palette itself.
		/// </summary>
		internal void SetPalette(string name, Color[] colors)
		{
			Color[] vExcelColors = SellaRex2.DefaultPalette;

			if (colors == null)
			{
				colors = vExcelColors;
			}
			else
			{
				List<Color> ret = new List<Color>();
				for (int i = 0; i < vExcelColors.Length; i++)
				{
					if (i < colors.Length && !SellaRex2.IsZeroArgb(colors[i]))
					{
						ret.Add(colors[i]);
					}
					else
					{
						ret.Add(vExcelColors[i]);
					}
				}
				colors = ret.ToArray();
			}

			if (themePalettes.ContainsKey(name))
			{
				themePalettes[name] = colors;
			}
			else
			{
				themePalettes.Add(name, colors);
			}
		}

		internal Color GetThemeColor(string colorName, string paletteName)
		{
			// Unknown color names map to slot 0 through ThemeColorIndex.
			int i = ThemeColorIndex(colorName);
			Color[] colorValue = GetPalette(paletteName);
			return colorValue[i];
		}

		/// <summary>
		/// Changes the slot in the array from GetPalette and stores that array again through
		/// SetPalette, which also fills zero-ARGB slots with defaults; nothing is stored when the
		/// color already matches.
		/// </summary>
		internal void SetThemeColor(string colorName, string paletteName, Color color)
		{
			int i = ThemeColorIndex(colorName);
			Color[] colorValue = GetPalette(paletteName);
			if (colorValue[i] != color)
			{
				colorValue[i] = color;
				SetPalette(paletteName, colorValue);
			}
		}

		/// <summary>
		/// Looks the index up in the "Office" palette, or in the default palette when no such
		/// palette was set.
		/// </summary>
		internal Color GetOfficeColor(int index)
		{
			return SellaRex2.GetPaletteColor(index, GetPalette("Office"));
		}

		/// <summary>
		/// Returns the first "Office" palette slot that equals color or that a tint of the slot
		/// reproduces, with the tint found; false leaves both outputs at 0 unless a NaN tint was
		/// computed.
		/// </summary>
		internal bool TryMatchThemeColor(Color color, out int themeIndex, out double tint)
		{
			tint = 0;
			themeIndex = 0;
			Color[] vColors = GetPalette("Office");
			for (int i = 0; i < vColors.Length; i++)
			{
				if (color.Equals(vColors[i]))
				{
					tint = 0;
					themeIndex = i;
					return true;
				}

				// A semi-transparent color carries its tint in alpha as d = A / 255 - 1, so A =
				// 204 gives -0.2, and the slot tinted by d must reproduce color exactly.
				if (color.A < 255)
				{
					double d = ((double)color.A) / 255 - 1;
					if (SellaRex2.TintColor(vColors[i], d).Equals(color))
					{
						tint = d;
						themeIndex = i;
						return !double.IsNaN(tint);
					}
				}
				else
				{
					// For opaque colors each channel gives a tint estimate of 1 minus the ratio of
					// distances to 255; 255.1 keeps the divisor above zero when the slot channel
					// is 255. Example: slot R 55 and color R 155 give 1 - 100 / 200.1 ≈ 0.50.
					double dA = 1 - (255 - (double)color.R) / (255.1 - (double)vColors[i].R);
					double dB = 1 - (255 - (double)color.G) / (255.1 - (double)vColors[i].G);
					double dC = 1 - (255 - (double)color.B) / (255.1 - (double)vColors[i].B);
					// A negative estimate means the color is darker than the slot on that channel,
					// so this branch only matches lightened slots.
					if (dA >= 0 && dB >= 0 && dC >= 0)
					{
						// Each D value is 0.5 divided by 1 plus the channel difference, used as a
						// tolerance: channels near the slot value get large tolerances, distant
						// channels small ones.
						double Da = 0.5 / Math.Abs((double)(1 + color.R - vColors[i].R));
						double Db = 0.5 / Math.Abs((double)(1 + color.G - vColors[i].G));
						double Dc = 0.5 / Math.Abs((double)(1 + color.B - vColors[i].B));

						// All three pairwise differences of the estimates must lie within three
						// quarters of the summed tolerances for the channels to agree on one tint.
						if (Math.Abs(dA - dB) < 3 * (Da + Db) / 4 && Math.Abs(dB - dC) < 3 * (Db + Dc) / 4 && Math.Abs(dA - dC) < 3 * (Da + Dc) / 4)
						{
							int count = 0; double value = 0;                     

							// Only channels with tolerance below 0.1 (a difference above 4) enter
							// the average; if none do, count is 0, tint is NaN and false is
							// returned at once without trying later slots.
							if (Da < 0.1) { value += dA; count++; }
							if (Db < 0.1) { value += dB; count++; }
							if (Dc < 0.1) { value += dC; count++; }

							tint = value / count;
							themeIndex = i;
							return !double.IsNaN(tint);
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Maps theme color names to slots 0 to 11, ignoring case and surrounding spaces; unknown
		/// names give 0, the same as "lt1", and a null name throws in Trim.
		/// </summary>
		private static int ThemeColorIndex(string name)
		{
			switch (name.Trim().ToLower())
			{
				case "window": case "lt1": case "bg1":
					return 0;
				case "windowtext": case "dk1": case "tx1":
					return 1;
				case "lt2": case "bg2":
					return 2;
				case "dk2": case "tx2":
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
				case "hlink":	case "hyperlink":
					return 10;
				case "folhlink":	case "folhyperlink":	case "followedhlink":	case "folowedhyperlink":	
					return 11;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Reads a workbook from the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		public void Save2(string path)
		{
			// Loads the workbook from path, picking the format from its extension and reading all
			// data.
			this.Save(path, DetectFileFormat(path), true);
		}
		/// <summary>
		/// Reads a workbook from the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		/// <param name="readAll">Flag that indicates whether to read all of the information or only format-related information.</param>
		public void Save(string path, bool readAll)
		{
			// Loads with the format picked from the extension; readAll is passed through
			// unchanged.
			this.Save(path, DetectFileFormat(path), readAll);
		}
		/// <summary>
		/// Reads a workbook from the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		/// <param name="format">A value that specifies the format of the workbook.</param>
		public void Save2(string path, ExcelFileFormat format)
		{
			this.Save(path, format, true);
		}

		/// <summary>
		/// Reads a workbook from the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		/// <param name="format">A value that specifies the format of the workbook.</param>
		/// <param name="readAll">Flag that indicates whether to read all of the information or only format-related information.</param>
		public void Save(string path, ExcelFileFormat format, bool readAll)
		{
			// Load dispatcher: unknown formats return without reading, and CSV fills only the
			// first sheet, if any, leaving the rest of the workbook unchanged.
			switch (format)
			{
				default:
					return;
				case ExcelFileFormat.Csv:
					if (this.Sheets.Count > 0)
						this.Sheets[0].ReadCsvFile(path);
					return;
				case ExcelFileFormat.OpenXml:
				case ExcelFileFormat.OpenXmlTemplate:
					this.LoadXlsxFile(path, readAll);
					break;
				// Biff8Raw loads with SuppressCalc set so drawing records stay raw; finally
				// restores the earlier value even when loading throws.
				case ExcelFileFormat.Biff8Raw:
					bool previous = SuppressCalc;
					try
					{
						SuppressCalc = true;
						this.LoadCompoundFile(path, readAll);
					}
					finally
					{
						SuppressCalc = previous;
					}
					break;
				case ExcelFileFormat.Biff8:
					this.LoadCompoundFile(path, readAll);
					break;
			}
		}
		/// <summary>
		/// Writes a workbook to the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		public void Save(string path)
		{
			// Writes with the format picked from the extension; unrecognized extensions give
			// Biff8.
			this.Save(path, DetectFileFormat(path));
		}
		/// <summary>
		/// Writes a workbook to the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		/// <param name="format">A value that specifies the format of the workbook.</param>
		public void Save(string path, ExcelFileFormat format)
		{
			// CheckLimits throws ArgumentException when the book exceeds the target format's
			// limits.
			if (!this.CheckLimits(format))
				return;
			this.SaveFormat = format;
			switch (format)
			{
				default:
					return;
				case ExcelFileFormat.Csv:
					if (this.Sheets.Count > 0)
						this.Sheets[0].WriteCsvFile(path);
					return;
				case ExcelFileFormat.OpenXml:
				case ExcelFileFormat.OpenXmlTemplate:
					this.SaveXlsxFile(path);
					break;
				// As on load, Biff8Raw writes with SuppressCalc set, so DrawingWriter is skipped
				// and the drawing records kept from loading are written unchanged.
				case ExcelFileFormat.Biff8Raw:
					bool previous = SuppressCalc;
					try
					{
						SuppressCalc = true;
						this.SaveBiffFile(path);
					}
					finally
					{
						SuppressCalc = previous;
					}
					break;
				case ExcelFileFormat.Biff8:
					this.SaveBiffFile(path);
					break;
			}
		}

		/// <summary>
		/// Reads a workbook from the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void SaveTo2(Stream stream)
		{
			// Loads BIFF8 from the stream with all data; a stream has no extension to pick a
			// format from.
			this.SaveTo(stream, ExcelFileFormat.Biff8, true);
		}
		/// <summary>
		/// Reads a workbook from the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="readAll">Flag that indicates whether to read all of the information or only format-related information.</param>
		public void SaveTo(Stream stream, bool readAll)
		{
			this.SaveTo(stream, ExcelFileFormat.Biff8, readAll);
		}
		/// <summary>
		/// Reads a workbook from the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="format">A value that specifies the format of the workbook.</param>
		public void SaveTo2(Stream stream, ExcelFileFormat format)
		{
			this.SaveTo(stream, format, true);
		}

		/// <summary>
		/// Reads a workbook from the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="format">A value that specifies the format of the workbook.</param>
		/// <param name="readAll">Flag that indicates whether to read all of the information or only format-related information.</param>
		public void SaveTo(Stream stream, ExcelFileFormat format, bool readAll)
		{
			// Stream load dispatcher; Biff8Raw, OpenXmlTemplate and unknown formats return at once
			// without reading.
			switch (format)
			{
				default:
					return;
				case ExcelFileFormat.Csv:
					if (this.Sheets.Count > 0)
						this.Sheets[0].ReadCsvStream(stream);
					return;
				case ExcelFileFormat.OpenXml:
					LoadXlsxStream(stream, readAll);
					break;
				case ExcelFileFormat.Biff8:
					LoadCompoundStream(stream, readAll);
					break;
				case ExcelFileFormat.Biff8Raw:
				case ExcelFileFormat.OpenXmlTemplate:
					return;
			}
		}
		/// <summary>
		/// Writes a workbook to the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void SaveTo(Stream stream)
		{
			// Writes BIFF8 when no format is given.
			this.SaveTo(stream, ExcelFileFormat.Biff8);
		}
		/// <summary>
		/// Writes a workbook to the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="format">A value that specifies the format of the workbook.</param>
		public void SaveTo(Stream stream, ExcelFileFormat format)
		{
			if (!this.CheckLimits(format))
				return;
			this.SaveFormat = format;
			// SaveFormat is recorded before the switch, so it is set even for formats that write
			// nothing, such as Biff8Raw.
			switch (format)
			{
				case ExcelFileFormat.Biff8:
					SaveBiffStream(stream);
					break;
				case ExcelFileFormat.OpenXml:
				case ExcelFileFormat.OpenXmlTemplate:
					SaveXlsxStream(stream);
					break;
				case ExcelFileFormat.Csv:
					if (this.Sheets.Count > 0)
						this.Sheets[0].WriteCsvStream(stream);
					return;
				case ExcelFileFormat.Biff8Raw:
					return;
				default:
					return;
			}
		}
		#endregion internal

		#region convert unit helpers
		/// <summary>
		/// Converts pixels to twips (1/1440 of an inch).
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>The value converted to twips.</returns>
		public static int PixelsToTwips(double value)
		{
			// 1440 twips per inch over horizontal DPI: at 96 DPI, 10 pixels give 10 * 1440 / 96 =
			// 150 twips; the cast truncates toward zero.
			PointF pt = GetScreenDpi();
			return (int)(value * 1440 / pt.X);
		}
		/// <summary>
		/// Converts twips (1/1440 of an inch) to pixels.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>The value converted to pixels.</returns>
		public static int TwipsToPixels(double value)
		{
			PointF pt = GetScreenDpi();
			// Also truncates: 150 twips at 96 DPI give 10 pixels, but 149 give 9.93 and so 9.
			return (int)(value / 1440 * pt.X);
		}

		/// <summary>
		/// Measures DPI once through a temporary control's Graphics and caches it in screenDpi; X
		/// equal to 0 marks the cache as empty, so later DPI changes are not seen.
		/// </summary>
		private static PointF GetScreenDpi()
		{
			if (screenDpi.X == 0)
			{
				using (Control ctrl = new Control())
				{
					using (Graphics gr = ctrl.CreateGraphics())
					{
						screenDpi = new PointF(gr.DpiX, gr.DpiY);
					}
				}
			}
			return screenDpi;
		}

		#endregion convert unit helpers

		#region ICloneable Members

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		object ICloneable.Clone()
		{
			return Duplicate();
		}

		/// <summary>
		/// Creates a new <see cref="Workbook"/> that is a copy of the current instance.
		/// </summary>
		/// <returns>A new <see cref="Workbook"/> that is a copy of this instance.</returns>
		public Workbook Duplicate()
		{
			// MemberwiseClone shares every reference field not replaced below. CellFormats are
			// cloned per entry for the copy, FontRecords starts empty, and sheets and names are
			// cloned for the copy, while FormatCodes, SharedStrings, the palettes and the other
			// lists remain shared with the source.
			Workbook copy = (Workbook)this.MemberwiseClone();
			copy.CellFormats = new List<SellaRex2>();
			foreach (SellaRex2 item in CellFormats)
			{
				copy.CellFormats.Add(item.CloneWithSheet(copy));
			}

			copy.FontRecords = new List<ExcelFont>();
			copy.Worksheets = this.Sheets.CloneForWorkbook(copy);
			copy.NameTable = this.DefinedNames.CloneFor(copy);
			return copy;
		}

		#endregion ICloneable Members

		#region internal functions impl.
		/// <summary>
		/// Replaces every collection with a new one and restores defaults; it adds no sheet, which
		/// Reset does afterward.
		/// </summary>
		internal void Initialize()
		{
			SharedStrings = new SharedStringTable(this);
			CellFormats = new List<SellaRex2>();
			StyleRecords = new List<StyleInfoRecord>();
			ExternalSheets = new List<SheetRange>();
			FilterBlocks = new List<DefinedName>();
			LoadedImages = new List<Image>();
			ImageBuffer = new List<Image>();
			externalCellRecords = null;
			drawingRecords = null;
			substreamRecords = new List<BiffRecordCollection>();
			Worksheets = new SheetCollection(this);
			NameTable = new NamedRangeCollection(this);
			Selection = new FormulaCollection(this);
			CalcModeSetting = CalcMode.Automatic;
			Uses1904DateSystem = false;
			// Runs the DefaultFont setter, which measures CharWidthPixels and may rescale sheets;
			// Worksheets has already been replaced, so earlier sheets are not touched.
			this.DefaultFont = new Font("Arial", 10);
			FormatCodes = new Dictionary<short, string>();
			// FormatCodes starts with the built-in codes from JapaneseDateFormatter, keyed by
			// index; FORMAT records read later overwrite or extend them.
			IDictionary xlBuiltInFormats = JapaneseDateFormatter.GetBuiltInFormats();
			foreach (short key in xlBuiltInFormats.Keys)
			{
				FormatCodes[key] = xlBuiltInFormats[key].ToString();
			}
			// Built after DefaultFont is set, so the first entry is the new default record.
			FontRecords = new List<ExcelFont>();
			FontRecords.Add(DefaultFontRecord);
			themePalettes = new Dictionary<string, Color[]>();
		}
		/// <summary>
		/// Gets the width of the default font character.
		/// </summary>
		internal int DefaultCharWidth
		{
			get
			{
				return CharWidthPixels;
			}
		}

		/// <summary>
		/// With DefaultCharWidth 144 (fontWidth 2) at 96 DPI, width 10 gives (2560 - 64) / 256 * 2
		/// = 19.5 pixels, truncated to 19, then 19 * 15 = 285 twips.
		/// </summary>
		internal int ColumnWidthToTwips(int width)
		{
			PointF ptDpi = GetScreenDpi();
			float fontWidth = this.DefaultCharWidth / 72.0f;
			int pxl = (int)Math.Truncate((double)((256f * width - (int)(128f / fontWidth)) / 256f * fontWidth));
			return (int)(pxl * (1440 / ptDpi.X));
		}

		/// <summary>
		/// Same fontWidth as above: 285 twips at 96 DPI give 285 * 96 / 2 / 1440 = 9.5, plus 0.75 *
		/// 2 = 1.5, truncated to 11.
		/// </summary>
		internal int TwipsToColumnWidth(int twips)
		{
			PointF ptDpi = GetScreenDpi();
			float fontWidth = this.DefaultCharWidth / 72.0f;
			//twips / 1440*point size * 96/72
			return (int)Math.Truncate((twips * ptDpi.X / fontWidth / 1440f) + (0.75 * fontWidth));
		}

		internal static void ThrowFormatError(string message)
		{
			ThrowError(message, false);
		}

		/// <summary>
		/// Throws ArgumentException when argumentError is true and FormatException otherwise; it
		/// never returns normally.
		/// </summary>
		internal static void ThrowError(string message, bool argumentError)
		{
			if (argumentError)
				throw new ArgumentException(message);
			else
				throw new FormatException(message);
		}

		internal static int GetAnsiCodePage(CultureInfo culture)
		{
			TextInfo textInfo = culture.TextInfo;
			return textInfo.ANSICodePage;
		}

		/// <summary>
		/// Indexes 64, 65, 80 and 32767 map to system colors unless access was denied before; the
		/// first UnauthorizedAccessException sets SystemColorAccessDenied so later calls use the
		/// fixed colors below.
		/// </summary>
		internal Color IndexToColor(int index)
		{
			if (!SystemColorAccessDenied)
				try
				{
					switch (index)
					{
						case 64:
							return SystemColors.Window;
						case 65:
							return SystemColors.WindowFrame;
						case 32767:
							return SystemColors.WindowText;
						case 80:
							return SystemColors.Info;
					}
				}
				catch (UnauthorizedAccessException)
				{
					SystemColorAccessDenied = true;
				}
			// Fixed colors stand in for the system colors, index 0 is transparent white, and other
			// indexes inside CustomPalette take that entry made opaque; all remaining indexes go
			// to SellaRex2.IndexToColor.
			switch (index)
			{
				case 64:
					return SellaRex2.CopyColor(Color.FromArgb(255, 0, 65, 127));
				case 65:
					return SellaRex2.CopyColor(Color.FromArgb(255, 255, 255, 255));
				case 32767:
					return SellaRex2.CopyColor(Color.FromArgb(255, 0, 0, 0));
				case 80:
					return SellaRex2.CopyColor(Color.FromArgb(255, 255, 255, 224));

				case 0:
					return Color.FromArgb(0, 255, 255, 255);

				default:
					if (CustomPalette != null && index < CustomPalette.Length)
						return Color.FromArgb(255, CustomPalette[index].R, CustomPalette[index].G, CustomPalette[index].B);
					else
						return SellaRex2.IndexToColor(index);
			}
		}

		/// <summary>
		/// System colors are tested first, then transparent colors share index 64 with the window
		/// color.
		/// </summary>
		internal short ColorToIndex(Color color)
		{
			if (color == SystemColors.Window)
				return 64;
			if (color == SystemColors.WindowFrame)
				return 65;
			if (color == SystemColors.WindowText)
				return 32767;
			if (color == SystemColors.Info)
				return 80;

			if (SellaRex2.IsTransparent(color))
				return 64;
			// The custom palette is searched only when it holds more than the eight base colors,
			// from the end backward, so with duplicate RGB values the highest index wins; alpha is
			// ignored.
			if (CustomPalette != null && CustomPalette.Length > 8)
			{
				for (int item = CustomPalette.Length - 1; item >= 0; item--)
				{
					if ((color.R == CustomPalette[item].R) &&
						(color.G == CustomPalette[item].G) &&
						(color.B == CustomPalette[item].B))
					{
						return (short)item;
					}
				}
			}
			return SellaRex2.ColorToIndex(color);
		}

		internal void ApplyPalette(Color[] colors, bool skipStandard)
		{
			// Clearing comes first, so null or empty input leaves the custom palette empty and the
			// default palette in use.
			customPalette.Clear();
			if (colors == null || colors.Length == 0)
				return;

			// Eight base colors with alpha 0, in order black, white, red, green, blue, yellow,
			// magenta and cyan.
			List<Color> excelcolors = new List<Color>();
			Color color = Color.FromArgb(0 ,0,0,0);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,255,255,255);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,255,0,0);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,0,255,0);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,0,0,255);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,255,255,0);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,255,0,255);
			excelcolors.Add(color);
			color = Color.FromArgb(0 ,0,255,255);
			excelcolors.Add(color);

			// With skipStandard, the base colors are added in front only if colors does not
			// already start with them exactly, alpha included; without it they are always added,
			// so a 3-color array becomes 11 entries.
			if (skipStandard) 
			{
				for (int item = 0; item <excelcolors.Count ; item++) 
				{
					if (item >= colors.Length || excelcolors[item] != colors[item]) 
					{
						skipStandard = false;
						break;
					}
				}
			}
			if(!skipStandard)
				customPalette.AddRange(excelcolors);

			customPalette.AddRange(colors);
			// Each cell format color that exactly equals a default-palette color is replaced by
			// the color at the same index in the new palette; transparent colors are left alone.
			foreach (SellaRex2 currentStyle in CellFormats)
			{
				if (!SellaRex2.IsTransparent(currentStyle.FontColor))
				{
					short newindex = SellaRex2.ColorToIndex(currentStyle.FontColor);
					if (currentStyle.FontColor == SellaRex2.IndexToColor(newindex))
						currentStyle.FontColor = this.IndexToColor(newindex);
				}
				if (!SellaRex2.IsTransparent(currentStyle.ForeColor))
				{
					short newindex = SellaRex2.ColorToIndex(currentStyle.ForeColor);
					if (currentStyle.ForeColor == SellaRex2.IndexToColor(newindex))
						currentStyle.ForeColor = this.IndexToColor(newindex);
				}
				if (!SellaRex2.IsTransparent(currentStyle.BackColor))
				{
					short newindex = SellaRex2.ColorToIndex(currentStyle.BackColor);
					if (currentStyle.BackColor == SellaRex2.IndexToColor(newindex))
						currentStyle.BackColor = this.IndexToColor(newindex);
				}
			}
		}

		#endregion private members impl.

		#region private members
		/// <summary>
		/// The extension is matched case-insensitively; .zip counts as Open XML, and any other
		/// extension, or none, gives BIFF8.
		/// </summary>
		private static ExcelFileFormat DetectFileFormat(string path)
		{
			switch(Path.GetExtension(path).ToLower())
			{
				case ".csv":
					return ExcelFileFormat.Csv;
				case ".xlsx":
				case ".zip":
					return ExcelFileFormat.OpenXml;
				case ".xltx":
					return ExcelFileFormat.OpenXmlTemplate;
				default:
					return ExcelFileFormat.Biff8;
			}
		}
		#region read
		private void LoadCompoundFile(string path, bool readAll)
		{
			try
			{
				// FileFormat is set before opening, so it stays Biff8 even when opening fails.
				FileFormat = ExcelFormatVersion.Biff8;
				using (CompoundStorage storage = CompoundStorage.OpenFile(path))
				{
					this.LoadStorage(storage, readAll);
				}
			}
			catch (COMException ex)
			{
				// A file-not-found storage error for a path that exists means it is not a compound
				// file and is reported as FormatException; other COM errors are rethrown
				// unchanged.
				if (ex.ErrorCode == StgErrorFileNotFound && File.Exists(path))
					ThrowFormatError(Strings.InvalidFileFormat);
				throw;
			}
		}
		private void LoadCompoundStream(Stream stream, bool readAll)
		{
			FileFormat = ExcelFormatVersion.Biff8;
			using (CompoundStorage storage = CompoundStorage.OpenFromStream(stream))
			{
				this.LoadStorage(storage, readAll);
			}
		}

		private void LoadXlsxFile(string path, bool readAll)
		{
			FileFormat = ExcelFormatVersion.OpenXml;
			XlsxReader reader = new XlsxReader(this);
			reader.LoadFromFile(path, readAll); 
		}

		private void LoadXlsxStream(Stream stream, bool readAll)
		{
			FileFormat = ExcelFormatVersion.OpenXml;
			XlsxReader reader = new XlsxReader(this);
			reader.LoadFromStream(stream, readAll);
		}

		private void LoadStorage(CompoundStorage storage, bool readAll)
		{
			// BeginLoad resets the workbook and empties the record tables before any record is
			// read.
			BeginLoad();
			try
			{
				using (StorageStream stream = storage.OpenStream("Workbook"))
				{
					this.ReadBiff(stream, readAll);
				}
			}
			catch (COMException ex)
			{
				// Without a "Workbook" stream the "BOOK" stream is read instead; errors opening
				// that one propagate.
				if (ex.ErrorCode == StgErrorFileNotFound)
				{
					using (StorageStream stream = storage.OpenStream("BOOK"))
					{
						this.ReadBiff(stream, readAll);
					}
				}
				else
					throw;
			}
			// The XML stream is read only for full loads and only when xmlStreamText is non-null,
			// as after a CUSTOMXML record set it to empty.
			if (readAll && xmlStreamText != null)
				try
				{
					using (StorageStream stream = storage.OpenStream("XML"))
					{
						using (StreamReader swXml = new StreamReader(stream, Encoding.UTF8))
						{
							StringBuilder sbXml = new StringBuilder();
							// Lines are appended until the text parses as XML. Parse errors
							// starting with "Unexpected " are treated as incomplete input and
							// reading continues. Any other error, or the end of the stream, throws a
							// COMException, which the handler below turns into dropping the XML stream.
							while (true)
							{
								String buff = swXml.ReadLine();
								if (buff == null)
									throw new COMException();
								sbXml.Append(buff);
								XmlDocument xDoc = new XmlDocument();
								// External entity resolution is turned off for every parse
								// attempt.
								xDoc.XmlResolver = null;
								try
								{
									xDoc.LoadXml(sbXml.ToString());
									break;
								}
								catch (XmlException ex)
								{
									if (!ex.Message.StartsWith("Unexpected "))
										throw new COMException();
								}
							}
							xmlStreamText = sbXml.ToString();
						}
					}
				}
				catch (COMException)
				{
					xmlStreamText = null;
				}
			// EndLoad runs only for full reads; a format-only read leaves ReadInProgress true and
			// the record tables filled.
			if (readAll)
				EndLoad();
		}

		/// <summary>
		/// Reads the globals records until EOF, then each kept sheet's substream. The first record
		/// must be BOF with a globals header of a supported version, or FormatException is thrown.
		/// </summary>
		private void ReadBiff(Stream stream, bool readAll)
		{
			BiffReader reader = new BiffReader(stream);
			reader.LoadNextBlock();
			if (reader.Type != RecordType.Bof)
				ThrowFormatError(Strings.InvalidFileFormat);

			PageSetupRecord header = new PageSetupRecord(reader);
			if (header.CodePage != BiffVersion.Globals || !header.IsSupportedVersion)
				ThrowFormatError(Strings.InvalidFileFormat);

			// num1 and num3 receive the active and first-visible sheet indexes from WINDOW1,
			// applied once sheets are pruned; num4 holds the last SUPBOOK value read.
			int num1 = 0;
			int num3 = 0;
			short num4 = 0;
			while (true)
			{
				reader.LoadNextBlock();
				if (reader.Type == RecordType.Eof)
					break;
				switch (reader.Type)
				{
				// A BOF inside the globals starts an embedded substream that is skipped up to its
				// EOF; only chart substreams are kept, raw, in substreamRecords.
				case RecordType.Bof:
					header = new PageSetupRecord(reader);
					BiffRecordCollection record3 = null;
					if (header.CodePage == BiffVersion.Chart)
					{
						record3 = new BiffRecordCollection();
						substreamRecords.Add(record3);
					}
					do
					{
						if (record3 != null)
							record3.ReadRecords(reader);
						reader.LoadNextBlock();
					} while (reader.Type != RecordType.Eof);
					break;

				// After skipping 12 bytes, the name length and comment length are read; the
				// comment is attached only to a name that already exists and only when its length
				// is above 0.
				case RecordType.NameComment:
					reader.ReadUInt16();
					reader.Position = reader.Position + 10;
					int count = reader.ReadUInt16();
					int num8 = reader.ReadUInt16();
					int nameIndex = this.NameTable.IndexOfName(reader.ReadStringOfLength(count));
					if (nameIndex != -1)
					{
						if (num8 > 0)
							this.NameTable[nameIndex].Comment = reader.ReadStringOfLength(num8);
					}
					break;

				// A later FORMAT record with the same index replaces the earlier code, built-in
				// ones included.
				case RecordType.Format:
					short formatIndex = reader.ReadInt16();
					string formatCode = reader.ReadString();
					this.FormatCodes[formatIndex] = formatCode;
					break;

				// Encrypted workbooks are rejected with FileLoadException.
				case RecordType.FilePass:
					string msg = Strings.FilePasswordProtected;
					throw new FileLoadException(msg);

				// The owner name is taken only from a 112-byte record whose length field is below
				// the record length and whose flags byte is 0. Position is reset so ReadString
				// rereads length and flags, and TrimEnd with an empty array strips trailing white
				// space such as the padding WriteBiff adds.
				case RecordType.WriteAccess:
					if (reader.Length != 112)
						break;
					int nameLength = reader.ReadInt16();
					byte nameFlags = reader.ReadByte();
					if (nameLength >= reader.Length)
						break;
					if (nameFlags != 0)
						break;
					reader.Position = 0;
					this.OwnerNameText = reader.ReadString().TrimEnd(new char[0]);
					break;

				// Five values are skipped; the sixth and seventh are the first-visible and active
				// sheet indexes, in the order WriteBiff writes them.
				case RecordType.Window1:
					reader.ReadInt16();
					reader.ReadInt16();
					reader.ReadInt16();
					reader.ReadInt16();
					reader.ReadInt16();
					num3 = reader.ReadInt16();
					num1 = reader.ReadInt16();
					break;

				// When the fifth font has been added it is added again, so that skipping list
				// index 4 on write, as WriteBiff does, gives back the original font sequence.
				case RecordType.Font:
					ExcelFont font = new ExcelFont(reader);
					this.FontRecords.Add(font);
					if (this.FontRecords.Count == 5)
						this.FontRecords.Add(font);
					break;

				// The first XF record supplies the default font through the DefaultFont setter,
				// which remeasures CharWidthPixels.
				case RecordType.Xf:
					SellaRex2 xf = new SellaRex2(this, reader);
					this.CellFormats.Add(xf);
					if (this.CellFormats.Count == 1)
						this.DefaultFont = this.CellFormats[0].Font;
					break;

				case RecordType.Style:
					this.StyleRecords.Add(new StyleInfoRecord(reader));
					break;
				case RecordType.Sst:
					this.SharedStrings.Read(reader);
					break;
				// Only BOUNDSHEET entries that are worksheets are added; their substreams are read
				// after the globals.
				case RecordType.BoundSheet:
					Worksheet sheet = new Worksheet(this, reader);
					if (sheet.IsWorksheet)
						this.Worksheets.Add(sheet);
					break;
				// Only the value 1 selects the 1904 date system.
				case RecordType.DateMode:
					this.Uses1904DateSystem = reader.ReadInt16() == 1;
					break;
				case RecordType.CalcMode:
					this.CalcModeSetting = (CalcMode)reader.ReadInt16();
					break;
				// num4 is updated only from SUPBOOK records of at most 4 bytes; the EXTERNNAME
				// records that follow compare it with 14849, the value WriteBiff writes in a
				// SUPBOOK before each hidden name.
				case RecordType.SupBook:
					reader.ReadInt16();
					if (reader.Length <= 4)
						num4 = reader.ReadInt16();
					break;

				// Each entry is three 16-bit values, written back by WriteBiff as sheet, start and
				// end.
				case RecordType.ExternSheet:
					int num5 = reader.ReadUInt16();
					for (int index = 0; index < num5; ++index)
						this.ExternalSheets.Add(new SheetRange(reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16()));
					break;

				// An EXTERNNAME record that fails to parse is dropped without an error.
				case RecordType.ExternName:
					try
					{
						this.FilterBlocks.Add(new DefinedName(this, reader, num4 == 14849));
					}
					catch { }
					break;

				// XCT and CRN records are kept raw for PruneLinkRecords and for writing back.
				case RecordType.Xct:
				case RecordType.Crn:
					if (this.externalCellRecords == null)
						this.externalCellRecords = new BiffRecordCollection();
					this.externalCellRecords.ReadRecords(reader);
					break;

				// Names already present are skipped, so the first definition wins.
				case RecordType.Name:
					NamedRange range = new NamedRange(this, reader);
					if (!this.NameTable.ContainsName(range.Name))
						this.NameTable.Append(range);
					break;

				// Each entry is read as RGB plus one skipped byte, with alpha 0; ApplyPalette with
				// false always puts the eight base colors in front, so the first record color
				// lands at index 8.
				case RecordType.Palette:
					List<Color> colors = new List<Color>();
					ushort num = reader.ReadUInt16();
					for (int x = 0; x < num; x++)
					{
						colors.Add(Color.FromArgb(0, reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
						reader.ReadByte();
					}
					this.ApplyPalette(colors.ToArray(), false);
					break;

				// These record types are collected raw into drawingRecords; a CUSTOMXML record
				// also marks the XML stream for reading.
				case RecordType.MsoDrawingGroup:
				case RecordType.MsoDrawingSelection:
				case RecordType.RecalcId:
				case RecordType.ObProj:
				case RecordType.BookExt:
				case RecordType.StyleExt:
				case RecordType.CustomXml:
					if (reader.Type == RecordType.CustomXml)
						this.xmlStreamText = string.Empty;
					if (this.drawingRecords == null)
						this.drawingRecords = new BiffRecordCollection();
					this.drawingRecords.ReadRecords(reader);
					break;
				}
			}
			// Drawing records are parsed before any sheet substream is read, unless SuppressCalc
			// is set.
			ApplyPendingRecords();
			// Chart sheets and sheets of unknown type are removed after the loop so the collection
			// is not changed while it is enumerated; a chart sheet's records are kept when reading
			// all.
			List<Worksheet> removedSheets = new List<Worksheet>();
			foreach (Worksheet ws in (IEnumerable)this.Worksheets)
			{
				BiffVersion version = ws.DetectVersion(stream);
				if (version == BiffVersion.Worksheet)
				{
					if (readAll)
						ws.ReadBiff(stream);
				}
				else if (version == BiffVersion.Chart)
				{
					if (readAll)
						ReadSubstream(ws, stream);
					removedSheets.Add(ws);
				}
				else
					removedSheets.Add(ws);
			}
			foreach (Worksheet ws in removedSheets)
				this.Worksheets.Remove(ws);
			// Names are checked only after the sheet list has reached its final shape.
			NameTable.RemoveInvalid();
			this.PruneLinkRecords();

			if (num3 != this.Sheets.FirstVisibleIndex) this.Sheets.FirstVisibleIndex = num3;

			this.Sheets.ActiveIndex = num1;
		}

		/// <summary>
		/// Seeks to the sheet's stream offset and copies records from its BOF up to, but not
		/// including, its EOF.
		/// </summary>
		private void ReadSubstream(Worksheet sheet, Stream stream)
		{
			BiffRecordCollection record = new BiffRecordCollection();
			substreamRecords.Add(record);
			stream.Position = sheet.StreamOffset;
			BiffReader reader = new BiffReader(stream);
			reader.LoadNextBlock();
			if (reader.Type != RecordType.Bof)
				ThrowFormatError(Strings.InvalidFileFormat);
			do
			{
				record.ReadRecords(reader);
				reader.LoadNextBlock();
			} while (reader.Type != RecordType.Eof);
		}

		/// <summary>
		/// Removes each XCT record whose sheet index is out of range or whose count is 0, together
		/// with up to count CRN records after it; the index steps back so the record that moved
		/// into its place is examined.
		/// </summary>
		private void PruneLinkRecords()
		{
			if (this.externalCellRecords == null)
				return;
			for (int index = 0; index < this.externalCellRecords.Count; ++index)
			{
				if (this.externalCellRecords.GetRecord(index).Type == RecordType.Xct)
				{
					byte[] data = this.externalCellRecords.GetRecord(index).Data;
					// The first two bytes are a little-endian count; values above 32767 are read
					// as negative 16-bit values and turned into their magnitude, so 65534 becomes
					// 65535 - 65534 + 1 = 2.
					int num = ((int)data[1]) << 8 | ((int)data[0]);
					if (num > (int)short.MaxValue)
						num = (int)ushort.MaxValue - num + 1;
					// The next two little-endian bytes give the sheet index; built from bytes it
					// cannot be negative.
					int x = ((int)data[3]) << 8 | ((int)data[2]);
					if (x < 0 || x >= this.Sheets.Count || num == 0)
					{
						this.externalCellRecords.RemoveAt(index);
						for (; num > 0 && this.externalCellRecords.GetRecord(index).Type == RecordType.Crn; --num)
							this.externalCellRecords.RemoveAt(index);
						--index;
					}
				}
			}
		}

		/// <summary>
		/// Initialize puts a default font into FontRecords and Clear removes it, so the FONT
		/// records read afterward start at index 0.
		/// </summary>
		internal void BeginLoad()
		{
			this.ReadInProgress = true;
			this.Initialize();
			this.FontRecords.Clear();
			this.SharedStrings.Clear();
			this.CellFormats.Clear();
			this.StyleRecords.Clear();
		}

		/// <summary>
		/// The first XF format, or a new SellaRex2 when none was read, sets the default font before
		/// all record tables are emptied; PrepareForSave rebuilds them before any write.
		/// </summary>
		internal void EndLoad()
		{
			SellaRex2 style;
			if (this.CellFormats.Count > 0)
				style = this.CellFormats[0];
			else
				style = new SellaRex2(this);
			DefaultFont = style.Font;
			this.FontRecords.Clear();
			this.FormatCodes.Clear();
			this.SharedStrings.Clear();
			this.CellFormats.Clear();
			this.StyleRecords.Clear();
			Selection.CollectExternalRefs((Worksheet)null);
			this.ReadInProgress = false;
		}

		/// <summary>
		/// Ensures drawingRecords exists; unless SuppressCalc is set, DrawingWriter writes into it
		/// and an empty result is set back to null so nothing is written.
		/// </summary>
		internal void FinishPendingRecords()
		{
			if (drawingRecords == null)
			{
				drawingRecords = new BiffRecordCollection();
			}
			if (!SuppressCalc)
			{
				DrawingWriter drawingWriter = new DrawingWriter(drawingRecords, this);
				drawingWriter.WriteRecords();
				if (drawingRecords.Count == 0)
				{
					drawingRecords = null;
				}
			}
		}

		internal void ApplyPendingRecords()
		{
			// Runs DrawingParser only when raw drawing records exist and SuppressCalc is off.
			if (!SuppressCalc && drawingRecords != null && drawingRecords.Count > 0)
			{
				DrawingParser drawingParser = new DrawingParser(drawingRecords, this);
				drawingParser.ProcessRecords();
			}
		}


		/// <summary>
		/// Order matters: PrepareForSave builds the tables WriteBiff emits, and CleanupAfterSave
		/// empties them and removes the shapes added for cell values. FileFormat is switched to
		/// Biff8 while writing and restored afterward.
		/// </summary>
		private void SaveBiffFile(string path)
		{
			this.PrepareForSave((List<WorkbookWriter.SheetLayout>)null);
			using (CompoundStorage storage = CompoundStorage.CreateFile(path))
			{
				using (StorageStream stream = storage.CreateStream("Workbook"))
				{
					ExcelFormatVersion previous = this.FileFormat;
					this.FileFormat = ExcelFormatVersion.Biff8;
					this.WriteBiff(stream);
					this.FileFormat = previous;
				}
				// The XML stream is written only when text was kept from loading.
				if (!string.IsNullOrEmpty(this.xmlStreamText))
					using (StorageStream xmlStream = storage.CreateStream("XML"))
					{
						byte[] bytes = Encoding.UTF8.GetBytes(this.xmlStreamText);
						xmlStream.Write(bytes, 0, bytes.Length);
					}
			}
			CleanupAfterSave();
		}

		/// <summary>
		/// Same steps as SaveBiffFile, with the compound storage built on the target stream.
		/// </summary>
		private void SaveBiffStream(Stream target)
		{
			this.PrepareForSave((List<WorkbookWriter.SheetLayout>)null);
			using (CompoundStorage storage = CompoundStorage.CreateFromStream(target))
			{
				using (StorageStream stream = storage.CreateStream("Workbook"))
				{
					ExcelFormatVersion previous = this.FileFormat;
					this.FileFormat = ExcelFormatVersion.Biff8;
					this.WriteBiff(stream);
					this.FileFormat = previous;
				}
				if (!string.IsNullOrEmpty(this.xmlStreamText))
					using (StorageStream xmlStream = storage.CreateStream("XML"))
					{
						byte[] bytes = Encoding.UTF8.GetBytes(this.xmlStreamText);
						xmlStream.Write(bytes, 0, bytes.Length);
					}
			}
			CleanupAfterSave();
		}

		/// <summary>
		/// The writer is made first so PrepareForSave fills its SheetInfos with per-sheet layouts;
		/// passing layouts also makes PrepareForSave collect used ranges instead of formula
		/// references.
		/// </summary>
		private void SaveXlsxFile(string path)
		{
			WorkbookWriter excelSaver = new WorkbookWriter(this);
			this.PrepareForSave(excelSaver.SheetInfos);
			excelSaver.SaveToFile(path);
			CleanupAfterSave();
		}

		private void SaveXlsxStream(Stream stream)
		{
			WorkbookWriter excelSaver = new WorkbookWriter(this);
			this.PrepareForSave(excelSaver.SheetInfos);
			excelSaver.SaveToStream(stream);
			CleanupAfterSave();
		}

		/// <summary>
		/// Writes the globals records, the sheet substreams after the globals EOF, then seeks back
		/// to rewrite the BOUNDSHEET headers over the first copies. Finally it removes picture
		/// shapes that match their cell's value from each sheet's Protection list.
		/// </summary>
		private void WriteBiff(Stream stream)
		{
			if (this.Sheets.Count == 0)
				ThrowError(Strings.CannotSaveEmptyBook, true);

			BiffWriter writer = new BiffWriter(stream);
			
			PageSetupRecord globalsHeader = new PageSetupRecord(BiffVersion.Globals);
			globalsHeader.Write(writer);
			// The owner name is padded with spaces to 109 characters; reading trims them again.
			if (this.OwnerNameText != null && this.OwnerNameText.Length > 0)
			{
				writer.BeginRecord(RecordType.WriteAccess);
				writer.WriteString(this.OwnerNameText);
				for (int length = this.OwnerNameText.Length; length < 109; length++)
					writer.WriteByte((byte)32);
				writer.EndRecord();
			}
			// The active index moves forward past hidden sheets, stopping at Count - 2 at most,
			// and the first-visible index is at least that value.
			short num1 = (short)Math.Max(0, this.Sheets.ActiveIndex);
			while (num1 < this.Sheets.Count - 2 && !this.Sheets[(int)num1].Visible)
				++num1;
			int index1 = Math.Max((int)num1, this.Sheets.FirstVisibleIndex);
			writer.BeginRecord(RecordType.Window1);
			writer.WriteInt16((short)100);
			writer.WriteInt16((short)100);
			writer.WriteInt16((short)9000);
			writer.WriteInt16((short)8000);
			writer.WriteInt16((short)56);
			writer.WriteInt16((short)index1);
			writer.WriteInt16(num1);
			writer.WriteInt16((short)1);
			writer.WriteInt16((short)600);
			writer.EndRecord();
			// List index 4 is skipped, matching the duplicate added while reading and the five
			// default fonts added by PrepareForSave, so four of those are written.
			for (int index2 = 0; index2 < this.FontRecords.Count; ++index2)
			{
				if (index2 != 4)
					this.FontRecords[index2].WriteTo(writer, this);
			}
			// Only codes at FirstUserFormatIndex or above are written; built-in codes are left
			// out.
			foreach (short key in this.FormatCodes.Keys)
			{
				if ((int)key >= 176)
				{
					writer.BeginRecord(RecordType.Format);
					writer.WriteInt16(key);
					writer.WriteString(this.FormatCodes[key]);
					
					writer.EndRecord();
				}
			}
			foreach (SellaRex2 style in this.CellFormats)
				style.WriteTo(writer);
			foreach (StyleInfoRecord styleRecord in this.StyleRecords)
				styleRecord.Write(writer);
			// Start of the BOUNDSHEET headers, rewritten here after the sheet substreams.
			long position = stream.Position;
			foreach (Worksheet ws in (IEnumerable)this.Worksheets)
				ws.WriteHeader(writer);
			if (this.PreserveRawRecords && this.externalCellRecords != null)
				this.externalCellRecords.WriteRecords(writer);
			int index3;
			// Only colors after the eight base entries are written, with a count of Length - 8 and
			// a zero fourth byte, matching how reading puts the base colors in front.
			if (this.CustomPalette != null && this.CustomPalette.Length > 8)
			{
				writer.BeginRecord(RecordType.Palette);
				writer.WriteUInt16((ushort)(this.CustomPalette.Length - 8));
				for (index3 = 8; index3 < this.CustomPalette.Length; ++index3)
				{
					Color color = this.CustomPalette[index3];
					writer.WriteByte(color.R);
					writer.WriteByte(color.G);
					writer.WriteByte(color.B);
					writer.WriteByte((byte)0);
				}
				writer.EndRecord();
			}
			// Drawing records are produced, or kept as read under SuppressCalc, and written after
			// the palette.
			this.FinishPendingRecords();
			if (drawingRecords != null)
			{
				drawingRecords.WriteRecords(writer);
			}
			// Each hidden extern name is preceded by its own SUPBOOK record holding 14849, which
			// ReadBiff checks when reading the name back.
			if (this.FilterBlocks.Count > 0)
			{
				foreach (DefinedName externName in this.FilterBlocks)
				{
					if (externName.IsHidden)
					{
						writer.BeginRecord(RecordType.SupBook);
						writer.WriteInt16((short)1);
						writer.WriteUInt16((ushort)14849);
						writer.EndRecord();
					}
					externName.Write(writer);
				}
			}
			writer.BeginRecord(RecordType.SupBook);
			writer.WriteInt16((short)Worksheets.Count);
			writer.WriteUInt16((ushort)1025);
			writer.EndRecord();

			if (this.ExternalSheets.Count > 0)
			{
				writer.BeginRecord(RecordType.ExternSheet);
				writer.WriteUInt16((ushort)this.ExternalSheets.Count);
				foreach (SheetRange range in this.ExternalSheets)
				{
					writer.WriteInt16(range.Sheet);
					writer.WriteInt16(range.Start);
					writer.WriteInt16(range.End);
				}
				writer.EndRecord();
			}
			foreach (NamedRange name in (IEnumerable)this.NameTable)
				name.WriteTo(writer);
			// The SST record is written only when at least one string was collected.
			if (this.SharedStrings.UniqueCount > 0)
			{
				this.SharedStrings.Write(writer); // sst
			}
			writer.BeginRecord(RecordType.Eof);
			writer.EndRecord();
			// Sheets write their substreams after the globals EOF; the stream then seeks back and
			// the headers are written again at the saved position.
			foreach (Worksheet ws in (IEnumerable)this.Worksheets)
				ws.WriteBiff(stream);
			stream.Position = position;
			foreach (Worksheet ws in (IEnumerable)this.Worksheets)
				ws.WriteHeader(writer);
			// A picture shape is removed when its cell holds that shape or its picture; after a
			// removal the index is not advanced, so the next shape is not skipped.
			foreach (Worksheet ws in (IEnumerable)this.Worksheets)
			{
				index3 = 0;
				while (index3 < ws.Protection.Count)
				{
					Shape shape = ws.Protection[index3];
					if (shape is PictureShape)
					{
						Cell2 cell = ws.FindCell(shape.Position, shape.GroupLevel);
						if (cell != null)
						{
							if ((object)(cell.Value as Shape) == (object)shape || cell.Value == (object)((PictureShape)shape).GetPicture())
							{
								ws.Protection.Remove(shape);
								continue;
							}
						}
					}
					++index3;
				}
			}
		}

		/// <summary>
		/// Requires at least one visible sheet. Rebuilds the format code, font, style, cell format,
		/// shared string and external-sheet tables, moves a hidden first-visible or active sheet
		/// index to a visible sheet, and walks every column, row and cell. That walk assigns format
		/// indexes and collects strings, shapes, formula references and, when layouts is given,
		/// each sheet's used range.
		/// </summary>
		private void PrepareForSave(List<WorkbookWriter.SheetLayout> layouts)
		{
			if (this.Sheets.Count == 0)
				ThrowError(Strings.CannotSaveEmptyBook, true);

			bool noSheets = true;
			foreach (Worksheet ws in (IEnumerable)this.Sheets)
			{
				if (ws.Visible)
				{
					noSheets = false;
					break;
				}
			}
			if (noSheets) ThrowError(Strings.CannotSaveWithoutSheets, true);

			this.FormatCodes.Clear();
			IDictionary xlBuiltInFormats = JapaneseDateFormatter.GetBuiltInFormats();
			foreach (short key in xlBuiltInFormats.Keys)
			{
				FormatCodes[key] = xlBuiltInFormats[key].ToString();
			}
			// Five copies of the default font fill indexes 0 to 4; WriteBiff skips index 4.
			this.FontRecords.Clear();
			this.FontRecords.Add(this.DefaultFontRecord);
			this.FontRecords.Add(this.DefaultFontRecord);
			this.FontRecords.Add(this.DefaultFontRecord);
			this.FontRecords.Add(this.DefaultFontRecord);
			this.FontRecords.Add(this.DefaultFontRecord);
			this.StyleRecords.Clear();
			this.StyleRecords.Add(new StyleInfoRecord(4294934544u, (ushort)3, (byte)255));
			this.StyleRecords.Add(new StyleInfoRecord(4294934545u, (ushort)6, (byte)255));
			this.StyleRecords.Add(new StyleInfoRecord(4294934546u, (ushort)4, (byte)255));
			this.StyleRecords.Add(new StyleInfoRecord(4294934547u, (ushort)7, (byte)255));
			this.StyleRecords.Add(new StyleInfoRecord(4294934528u, (ushort)0, (byte)255));
			this.StyleRecords.Add(new StyleInfoRecord(4294934548u, (ushort)5, (byte)255));

			// 21 fixed formats take indexes 0 to 20; formats found in columns, rows and cells are
			// appended after them by GetOrAddFormatIndex, which reuses an equal entry when there
			// is one.
			this.CellFormats.Clear();
			this.CellFormats.Add(new SellaRex2(this, (short)0, (short)0, (short)-11, (short)252));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)0, (short)-11, (short)8));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)0, (short)-11, (short)8));
			this.CellFormats.Add(new SellaRex2(this, (short)2, (short)0, (short)-11, (short)8));
			this.CellFormats.Add(new SellaRex2(this, (short)2, (short)0, (short)-11, (short)8));
			for (int i = 5; i <= 14; ++i)
				this.CellFormats.Add(new SellaRex2(this, (short)0, (short)0, (short)-11, (short)8));
			this.CellFormats.Add(new SellaRex2(this, (short)0, (short)0, (short)1, (short)0));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)43, (short)-11, (short)4));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)41, (short)-11, (short)4));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)44, (short)-11, (short)4));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)42, (short)-11, (short)4));
			this.CellFormats.Add(new SellaRex2(this, (short)1, (short)9, (short)-11, (short)4));

			this.SharedStrings.Clear();
			List<FormulaToken> allNeedLinkTokens = new List<FormulaToken>();

			// Each visible sheet gets a single-sheet external entry, numbered by its position
			// among visible sheets only.
			short num1 = 0;
			this.ExternalSheets.Clear();
			for (int index = 0; index < this.Sheets.Count; ++index)
			{
				if (this.Sheets[index].Visible)
				{
					SheetRange.FindOrAddSingle(this, num1);
					++num1;
				}
			}
			// A hidden first-visible sheet moves to the first visible sheet after it, or to the
			// last visible one when none follows: with visible sheets 0 and 3, index 1 becomes 3,
			// and with only sheet 0 visible it becomes 0.
			int index1 = this.Sheets.FirstVisibleIndex;
			if (index1 > -1 && index1 < this.Sheets.Count && !this.Sheets[index1].Visible)
			{
				int num2 = -1;
				for (int index2 = 0; index2 < this.Sheets.Count; ++index2)
				{
					if (this.Sheets[index2].Visible)
					{
						num2 = index2;
						if (index2 > index1)
							break;
					}
				}
				this.Sheets.FirstVisibleIndex = num2;
			}
			// The same move for a hidden active sheet.
			int index3 = this.Sheets.ActiveIndex;
			if (index3 > -1 && index3 < this.Sheets.Count && !this.Sheets[index3].Visible)
			{
				int num2 = -1;
				for (int index2 = 0; index2 < this.Sheets.Count; ++index2)
				{
					if (this.Sheets[index2].Visible)
					{
						num2 = index2;
						if (index2 > index3)
							break;
					}
				}
				this.Sheets.ActiveIndex = num2;
			}
			foreach (Worksheet item in (IEnumerable)this.Worksheets)
			{
				// One layout per sheet in sheet order; the code below always updates the last one.
				if (layouts != null)
				{
					layouts.Add(new WorkbookWriter.SheetLayout(item));
				}

				// Header and footer pictures get a position code as title and are bound to this
				// sheet.
				PageSetup pageSetup = item.FormatSettings;
				if (pageSetup != null)
				{
					if (pageSetup.HeaderLeftPicture is PictureShape)
					{
						((PictureShape)pageSetup.HeaderLeftPicture).SetTitle("LH");
						((PictureShape)pageSetup.HeaderLeftPicture).OwnerSheet = item;
					}
					if (pageSetup.HeaderCenterPicture is PictureShape)
					{
						((PictureShape)pageSetup.HeaderCenterPicture).SetTitle("CH");
						((PictureShape)pageSetup.HeaderCenterPicture).OwnerSheet = item;
					}
					if (pageSetup.HeaderRightPicture is PictureShape)
					{
						((PictureShape)pageSetup.HeaderRightPicture).SetTitle("RH");
						((PictureShape)pageSetup.HeaderRightPicture).OwnerSheet = item;
					}
					if (pageSetup.FooterLeftPicture is PictureShape)
					{
						((PictureShape)pageSetup.FooterLeftPicture).SetTitle("LF");
						((PictureShape)pageSetup.FooterLeftPicture).OwnerSheet = item;
					}
					if (pageSetup.FooterCenterPicture is PictureShape)
					{
						((PictureShape)pageSetup.FooterCenterPicture).SetTitle("CF");
						((PictureShape)pageSetup.FooterCenterPicture).OwnerSheet = item;
					}
					if (pageSetup.FooterRightPicture is PictureShape)
					{
						((PictureShape)pageSetup.FooterRightPicture).SetTitle("RF");
						((PictureShape)pageSetup.FooterRightPicture).OwnerSheet = item;
					}
				}
				// The foreach casts each item of Shapes to Comment2, so any other shape type there
				// throws InvalidCastException.
				foreach (Comment2 comment in (IEnumerable)item.Shapes)
				{

					if (comment.Binding.Text.StartsWith("{\\rtf1"))
					{
						RtfParser rtf = new RtfParser(this);
						rtf.RtfText = comment.Binding.Text;
					}
					// A comment without bounds gets a 2000 × 500 box placed 100 right of its
					// column offset and 100 above its row offset.
					if (comment.Binding.Bounds == Rectangle.Empty)
					{
						int num4 = item.ColumnOffset(comment.Column);
						int num5 = item.RowOffset(comment.Row);
						((Shape)comment.Binding).SetBounds(new Rectangle(num4 + 100, num5 - 100, 2000, 500));
					}

				}
				// index4 holds the outline level of the collapsed group being hidden, -1 when
				// none; it carries over from the columns loop into the rows loop.
				int index4 = -1;
				for (int index2 = 0; index2 < item.Columns.Count; ++index2)
				{
					Column2 column = item.Columns[index2];
					if (column != null)
					{
						// A column at or above the collapsed level ends the group, and deeper
						// columns after a collapsed one are hidden: levels 1 (collapsed), 2, 2, 1
						// hide both level-2 columns and stop at the next level 1.
						if (column.OutlineLevel <= index4)
							index4 = -1;
						else if (index4 >= 0)
							column.Visible = false;
						if (index4 == -1 && column.Collapsed)
						{
							index4 = column.OutlineLevel;
							// With FilterApplied, the deeper columns before the collapsed one are
							// hidden instead and tracking ends at once.
							if (item.FilterApplied)
							{
								for (int index5 = index2 - 1; index5 >= 0; --index5)
								{
									Column2 previousColumn = item.Columns[index5];
									if (previousColumn == null || previousColumn.OutlineLevel <= index4)
										break;
									previousColumn.Visible = false;
								}
								index4 = -1;
							}
						}
						// Every non-null column gets a format index, 0 when it has no format.
						column.formatIndex = GetOrAddFormatIndex(column.Format);
						if (layouts != null && column.Flagged)
							layouts[layouts.Count - 1].ColumnBreaks.Add(index2);
					}
				}
				for (int index2 = 0; index2 < item.Rows.Count; ++index2)
				{
					Row2 row = item.Rows[index2];
					if (row != null)
					{
						if (row.OutlineLevel <= index4)
							index4 = -1;
						else if (index4 >= 0)
							row.Visible = false;
						// The same outline rule for rows, using HasFilter for the backward case.
						if (index4 == -1 && row.Collapsed)
						{
							index4 = row.OutlineLevel;
							if (item.HasFilter)
							{
								for (int index5 = index2 - 1; index5 >= 0; --index5)
								{
									Row2 previousRow = item.Rows[index5];
									if (previousRow == null || previousRow.OutlineLevel <= index4)
										break;
									previousRow.Visible = false;
								}
								index4 = -1;
							}
						}
						if (layouts != null && row.Flagged)
							layouts[layouts.Count - 1].RowBreaks.Add(index2);
						// Only rows with cells, a format, a height other than -1, or hidden rows
						// are processed.
						int num2 = row.cells != null ? row.cells.Count : 0;
						if (num2 != 0 || row.format != null || row.Height != -1 || !row.Visible)
						{
							if (row.format != null)
							{
								row.xfIndex = this.GetOrAddFormatIndex(row.Format);
							}
							// num6 and val1 track the first and last used column of the row,
							// starting at num2 and 0.
							int num6 = num2;
							int val1 = 0;
							// Columns 0 to num2 - 1 are probed, where num2 is the row's cell
							// count.
							for (int index5 = 0; index5 < num2; ++index5)
							{
								Cell2 cell = item.FindCell(index2, index5);
								if (cell != null)
								{
									// Cells without a format get index 0.
									cell.XfIndex = GetOrAddFormatIndex(cell.Format);
									if (cell.Value != null)
									{
										// Non-empty string values go into the shared string table;
										// RTF text is also assigned to an RtfParser first.
										if (cell.Value is string || cell.Value is StringBuilder)
										{
											if (cell.Value.ToString().Length > 0)
											{
												string text = cell.Value.ToString();
												if (text.StartsWith("{\\rtf1"))
												{
													RtfParser rtfInfo = new RtfParser(this);
													rtfInfo.RtfText = text;
												}
												SharedStrings.Add(text);
											}
										}
									}
									// A shape value is copied into the sheet's Protection list and
									// tagged with FontRecords so CleanupAfterSave can find it; an
									// unplaced copy gets this row and column as StackPosition and
									// GroupIndex.
									if (cell.Value is Shape)
									{
										Shape shapeCopy = ((Shape)cell.Value).Duplicate();
										shapeCopy.SetTag((object)this.FontRecords);
										if (shapeCopy.StackPosition == 0 && shapeCopy.GroupIndex == 0)
										{
											shapeCopy.StackPosition = (int)index2;
											shapeCopy.GroupIndex = (int)index5;
										}
										item.Protection.Add(shapeCopy);
									}
									else if (cell.Value is Image)
									{
										PictureShape picture = new PictureShape((Image)cell.Value);
										((Shape)picture).SetTag((object)this.FontRecords);
										picture.StackPosition = (int)index2;
										picture.GroupIndex = (int)index5;
										item.Protection.Add((Shape)picture);
									}

									// Formula references are collected only for BIFF writes (no
									// layouts); a formula that fails to parse is removed from the
									// cell and the rest of that cell's handling is skipped.
									if (layouts == null && cell.FormulaObject != null)
									{
										if (cell.FormulaObject.Sheet == null)
											cell.FormulaObject.Sheet = item;
										if (cell.FormulaObject.IsParsed == false)
										{
											try
											{
												cell.FormulaObject.Parse((string)cell.FormulaObject.Text);
											}
											catch (Exception)
											{
												cell.FormulaObject = null;
												continue;
											}
										}
										// Only CellRefToken instances are collected; AreaRefToken
										// is cast to CellRefToken below, so area references are
										// among them.
										if (cell.FormulaObject.IsParsed)
										{
											var v = cell.FormulaObject.Tokens;
											foreach (FormulaToken o in v)
												if (o is CellRefToken)
													allNeedLinkTokens.Add(o);
										}
									}
									// For Open XML, a cell with a non-picture value, text, a
									// formula or a non-style format widens the sheet's used range:
									// RowLimit and ColumnLimit keep the minimums, RowCap and
									// ColumnCap the maximums.
									if (layouts != null)
									{
										WorkbookWriter.SheetLayout layout = layouts[layouts.Count - 1];
										if ((cell.Value != null && !(cell.Value is PictureShape) && !(cell.Value is Image)) || (cell.Text != null || cell.FormulaObject != null || cell.Format != null && !cell.Format.IsStyle))
										{
											if (index2 < layout.RowLimit)
												layout.RowLimit = index2;
											if (index5 < layout.ColumnLimit)
												layout.ColumnLimit = index5;
											if (index2 > layout.RowCap)
												layout.RowCap = index2;
											if (index5 > layout.ColumnCap)
												layout.ColumnCap = index5;
											if (index5 < num6)
												num6 = index5;
											if (index5 > val1)
												val1 = index5;
										}
									}
								}
							}
							// A row with no qualifying cells leaves num6 at num2 and val1 at 0, so
							// num6 is clamped to 0 and the span becomes (row, 0, 0).
							if (num6 > val1)
								num6 = val1;
							if (layouts != null)
								layouts[layouts.Count - 1].ColumnSpans.Add(new WorkbookWriter.ColumnSpan(index2, num6, val1));
						}
					}
				}
				if (layouts != null)
					layouts[layouts.Count - 1].ClampLimits();
			}

			// After all sheets, each collected reference gets the external-sheet entry for its
			// sheet or sheet range, added after the visible-sheet entries when missing.
			foreach (FormulaToken token in allNeedLinkTokens)
			{
				if (token is AreaRefToken)
				{
					AreaRefToken area = (AreaRefToken)token;
					((CellRefToken)area).SetReserved(SheetRange.FindOrAddRange(this, area.GetSheetIndex(), area.GetLastSheetIndex()));
				}
				else if (token is CellRefToken)
				{
					CellRefToken cellRef = (CellRefToken)token;
					cellRef.SetReserved(SheetRange.FindOrAddSingle(this, cellRef.GetSheetIndex()));
				}
			}
			// Every area of a name is marked with the entry for the sheet range of the name's
			// first area.
			foreach (NamedRange range in this.DefinedNames)
			{
				foreach (CellRange4 area in range.Areas)
				{
					area.Marker = SheetRange.FindOrAddRange(this, range.FirstArea.FirstSheet, range.FirstArea.LastSheet);
				}
			}
		}

		/// <summary>
		/// Empties the tables built by PrepareForSave and removes each shape whose Tag is the
		/// FontRecords list; Clear keeps the same list object, so the reference test still matches
		/// the tags set earlier.
		/// </summary>
		private void CleanupAfterSave()
		{
			this.FontRecords.Clear();
			this.FormatCodes.Clear();
			this.SharedStrings.Clear();
			this.CellFormats.Clear();
			this.StyleRecords.Clear();
			foreach (Worksheet item in (IEnumerable)this.Worksheets)
			{
				for (int index = 0; index < item.Protection.Count; ++index)
				{
					Shape shape = item.Protection[index];
					if (shape.Tag == (object)this.FontRecords)
					{
						item.Protection.RemoveAt(index);
						--index;
					}
				}
			}
			this.Selection.CollectExternalRefs((Worksheet)null);
		}

		// if the attribute value is not in the collection then add it to the collection and return its index
		private int GetOrAddFormatIndex(SellaRex2 style)
		{
			// Appending stores the style object itself in CellFormats.
			int num = this.FindFormatIndex(style);
			if (num >= 0)
				return num;
			this.CellFormats.Add(style);
			return this.CellFormats.Count - 1;
		}
		// search the attribute value in the collection
		private int FindFormatIndex(SellaRex2 style)
		{
			if (style == null)
				return 0; // style 0 is used for cells that do not contain explicit formatting attributes
			// Attach binds the style to this workbook before Equals compares it with each entry;
			// the first equal entry wins.
			style.Attach(this);
			for (int index = 0; index < this.CellFormats.Count; ++index)
			{
				if (style.Equals(this.CellFormats[index]))
					return index;
			}
			return -1;
		}		

		/// <summary>
		/// Starts from the DPI estimate, then measures the ten digits with the font selected into a
		/// GDI device context and converts the average digit width with PixelsToTwips: a 70-pixel
		/// extent at 96 DPI averages 7 pixels, giving 7 * 1440 / 96 = 105.
		/// </summary>
		private int MeasureCharWidth(Font font)
		{
			PointF pt = GetScreenDpi();
			int result = (int)(font.SizeInPoints * (960 + pt.X) / 100);
			using (Control ctrl = new Control())
			{
				using (Graphics gr = ctrl.CreateGraphics())
				{
					// calc char size from measurements
					String measureSource = "1234567890";

					IntPtr hdc = gr.GetHdc();
					IntPtr pFont = CreateFontHandle(font);
					IntPtr pOld = SelectObject(hdc, pFont);
					Size extent = new Size();
					if (GetTextExtentPoint32(hdc, measureSource, measureSource.Length, ref extent))
					{
						result = PixelsToTwips((double)((float)extent.Width / (float)measureSource.Length));
					}
					// The previous font is selected back before the new handle is deleted and the
					// device context released.
					SelectObject(hdc, pOld);
					DeleteObject(pFont);
					gr.ReleaseHdc(hdc);
				}
			}
			return result;
		}

		/// <summary>
		/// A 1×1 bitmap supplies a Graphics for ToLogFont; the caller must free the returned GDI
		/// handle with DeleteObject, as MeasureCharWidth does.
		/// </summary>
		private static IntPtr CreateFontHandle(Font font)
		{
			LogFont logFont = new LogFont();
			using (Bitmap bm = new Bitmap(1, 1))
			{
				using (Graphics gr = Graphics.FromImage(bm))
				{
					font.ToLogFont(logFont, gr);
				}
			}
			IntPtr pFont = CreateFontIndirect(logFont);
			return pFont;
		}


		#endregion private members impl.
		#endregion private members

		#region interop stuff for fonts
		/// <summary>
		/// Cached screen DPI; X of 0 means it has not been measured yet.
		/// </summary>
		private static PointF screenDpi = Point.Empty;

		[DllImport("user32.dll")]
		private static extern IntPtr GetDC(IntPtr wnd);


		[DllImport("user32.dll")]
		private static extern int ReleaseDC(IntPtr wnd, IntPtr dc);


		[DllImport("Gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateFontIndirect(LogFont m);


		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern bool GetTextExtentPoint32(IntPtr hdc, string str, int len, ref Size size);


		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("gdi32.dll")]
		internal static extern int DeleteObject(IntPtr obj);

		/// <summary>
		/// Managed mirror of the GDI LOGFONT structure filled by Font.ToLogFont; field order and
		/// the 32-character face name must match the native layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		internal class LogFont
		{
			public int Height;
			public int Width;
			public int Escapement;
			public int Orientation;
			public int Weight;
			public byte Italic;
			public byte Underline;
			public byte StrikeOut;
			public byte CharSet;
			public byte OutPrecision;
			public byte ClipPrecision;
			public byte Quality;
			public byte PitchAndFamily;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string FaceName;
		}
		#endregion interop stuff
	}
}
