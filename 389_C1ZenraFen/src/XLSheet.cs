using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Globalization;
using C1.ZenraFen.Tokens;
using C1.Win.Bitmap;
using System.Linq;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents an Excel worksheet page.
    /// </summary>
    public class XLSheet : ICloneable
    {
		internal const int CHAR_WIDTH = 256;					    // 1/256 of standard char

		private const int PrintTitlesBuiltInName = 7;

		internal C1XLBook _book;
		internal XLRowCollection _rows;						        // rows collection
		internal XLColumnCollection _cols;					        // columns collection
		internal XLCellRangeCollection _merged;				        // merged range collection
		internal XLPrintSettings _printSettings;			        // print settings
		internal XLCellRangeCollection _selected;			        // selected regions
		internal byte _hidden;								        // visible/hidden/veryhidden
		internal ushort _defRowHeight = 300;				        // RowDefault default height (Twips)
		internal int _scale;							            // current zoom
		internal int _scaleNormal;						            // normal view zoom
		internal byte _sheetType;							        // sheet type
		internal string _name;								        // Name
		internal string _codeName;							        // CodeName
		internal ushort _defRowHeightFlags;					        // RowDefault flags for default height;
		internal ushort _defColWidth;						        // Size of the default column width (Coloumn units).
																	// in character with the width of the zero character 
																	// in the sheet's default font in 1/256 of standard char
		internal bool _locked;								        // protection flag
		internal ViewLayout _viewLayout = ViewLayout.Normal;
		internal bool _hideZeros;							        // show zero values
		internal bool _hideHeaders;							        // hide row and column headers
		internal bool _hideGridLines;						        // hide grid lines
		internal short _gridColor;							        // grid color index (8+)
		internal Color _tabColor;							        // tab color
		internal OpaqueRecordList _opaqueTable;				        // opaque list
		internal int _leftRowGutter;						        // width of the left margin 
		internal int _topColumnGutter;						        // height of the columns margin
		internal uint _offset;								        // stream position
		internal XLCommentCollection _comments;
		internal SharedFormulaCollection _sharedFormulas;
		internal TableFormulaCollection _tableFormulas;
		internal ShapeCollection _shapes;

        internal XLSheet(C1XLBook book)
        {
	        if (book == null)
			{
			    throw new ArgumentException(Strings.BadParamInSheetCtor);
			}
            _book = book;
	        _name = NewSheetName(book);
	        Init();
        }

	    internal XLSheet(C1XLBook book, BiffReader br)
        {
	        if (book == null)
			{
			    throw new ArgumentException(Strings.BadParamInSheetCtor);
			}
		
            _book = book;
	        _offset = br.ReadUInt32();
	        _hidden = br.ReadByte();
	        _sheetType = br.ReadByte();
	        _name = br.ReadString(true);
	        Init();
        }

        private void Init()
        {
	        // The default width is stored in 1/256-character units. 245760 is 256 times 960 twips,
	        // so the default is 960 twips wide in the book's character units.
	        _defColWidth = (ushort) Math.Round((245760f/_book.TwipsPerChar));
	        _defRowHeightFlags = 0x0000;
	        _scale = 100;
	        _sheetType = (byte) 0;
	        _gridColor = (short)0x0040;
	        _tabColor = Color.Empty;
	        _rows = new XLRowCollection(this);
	        _cols = new XLColumnCollection(this);
	        _merged = new XLCellRangeCollection(this, false);
	        _selected = new XLCellRangeCollection(this, true);
	        _comments = new XLCommentCollection(this);
	        _sharedFormulas = new SharedFormulaCollection(this);
	        _tableFormulas = new TableFormulaCollection(this);
	        ConditionalFormattings = new XLConditionalFormattingCollection(this);
            DataValidations = new XLDataValidationCollection(this);
			_shapes = new ShapeCollection(this);

			XLCellRange r = new XLCellRange(this, 0, 0, 0, 0);
	        _selected.Add(r);
        }

		object ICloneable.Clone()
		{
			return Clone();
		}

    
		/// <summary>
		/// Clone current sheet to new workbook
		/// </summary>
		/// <returns></returns>
		public XLSheet Clone()
		{
			XLSheet clone = Clone(_book);
			// A standalone clone has no parent book, so Name changes skip the duplicate-name
			// check.
			clone._book = null;
			return clone;
		}

		/// <summary>
		/// Clones current sheet to another workbook
		/// </summary>
		/// <param name="book">The workbook where the cloned sheet is to be added</param>
		/// <returns>Cloned sheet</returns>
		internal XLSheet Clone(C1XLBook book)
		{
			// A shallow copy is made first; every mutable collection is then replaced with one
			// owned by the clone.
			XLSheet clone = (XLSheet)MemberwiseClone();
			clone._book = book;
			clone._rows	= Rows.Clone(clone);
			clone._cols	= Columns.Clone(clone);
			clone._merged = MergedCells.Clone(clone);
			clone._selected = SelectedCells.Clone(clone);
			int iSheet = _book.Sheets.IndexOf(this);

			foreach (XLCellRange cr in clone._merged)
			{
				// Merged ranges referring to this sheet's index are rebased to 0 for the new book.
				if (cr.SheetFrom == iSheet) cr.SheetFrom = 0;
				if (cr.SheetTo	== iSheet) cr.SheetTo	= 0;
			}

			clone._comments	= Comments.Clone(clone);
			if (PrintSettings != null)
			{
				clone._printSettings = PrintSettings.Clone();
			}
			clone.ConditionalFormattings = ConditionalFormattings.Clone(clone);
            clone.DataValidations = DataValidations.Clone(clone);
			clone._shapes = _shapes.Clone(clone);

			if (_opaqueTable != null)
			{
				clone._opaqueTable = (OpaqueRecordList)_opaqueTable.Clone();
			}

			return clone;
		}

		/// <summary>
		/// Gets the parent workbook.
		/// </summary>
		public C1XLBook Book
		{
			get { return _book; }
		}

		/// <summary>
        /// Gets or sets the name of the sheet.
        /// </summary>
        public string Name
        {
	        get { return _name; }
	        set
	        {
		        if (_name == value) return;
		        // The same name is accepted early, before validation. Names must have 1 to 31
		        // characters and none of : * ? \ / [ ].
		        if (value == null || value.Length == 0 || value.Length > 31 || value.IndexOfAny(_badSheetNameChars) > -1)
		        {
			        throw new ArgumentException(Strings.InvalidSheetName);
		        }
		        if (_book != null && _book.Sheets.Contains(value) && _book.Sheets[value] != this)
		        {
			        throw new ArgumentException(Strings.SheetNameInUse);
		        }
		        _name = value;
	        }
        }

		/// <summary>
		/// Gets or sets the code name of the sheet.
		/// </summary>
		/// <remarks>
		/// CodeName is the sheet name that is visible in Visual Basic
		/// Editor window. CodeName can be different from Name.
		/// </remarks>
		public string CodeName
		{
			get
			{
				if (!string.IsNullOrEmpty(_codeName)) return _codeName;
				return Name;
			}
			set 
			{ 
				// Setting the code name equal to the sheet name clears it, so the getter falls
				// back to Name.
				if (_name == value)
				{
					_codeName = null;
					return;
				}
				_codeName = value;
			}
		}

		/// <summary>
		/// Gets or sets the image placed in the background of the sheet.
		/// </summary>
        public C1Bitmap Background
        {
	        get; set;
        }

		/// <summary>
		/// Gets the collection of rows.
		/// </summary>
		public XLRowCollection Rows
		{
			get { return _rows; }
		}

		/// <summary>
		/// Gets the collection of columns.
		/// </summary>
		public XLColumnCollection Columns
		{
			get { return _cols; }
		}

		/// <summary>
		/// Gets the collection of merged cells.
		/// </summary>
		public XLCellRangeCollection MergedCells
		{
			get { return _merged; }
		}

		/// <summary>
		/// Gets the collection of the selected cells.
		/// </summary>
		/// <remarks>
		/// The first cell range in the collection is the active one.
		/// </remarks>
		public XLCellRangeCollection SelectedCells
		{
			get { return _selected; }
		}

		/// <summary>
		/// Gets comment collection.
		/// </summary>
		public XLCommentCollection Comments
		{
			get { return _comments; }
		}

		/// <summary>
		/// Gets or sets the default row height, in twips (1/20 of a point).
		/// Values are limited to the range from 0 to 65535.
		/// </summary>
		public int DefaultRowHeight
		{
			// Without default-height flags, or with a zero height, 255 twips is reported.
			get { if (_defRowHeightFlags <= 0 || _defRowHeight <= 0) return 255; return _defRowHeight; }
			set
			{
				if (value < 0) value = 0;
				if (value > 65535) value = 65535;
				// Setting a height for the first time marks the default-height flags so the value
				// is written on save.
				if (_defRowHeightFlags == 0) _defRowHeightFlags = 1 + 4 + 8;	// RowDefault entry stream
				_defRowHeight = (ushort)value;
			}
		}

		/// <summary>
		/// Gets or sets the default column width, in twips.
		/// The XLS format stores the default column width in 1/256 of the
		/// width of the zero character in the default font.
		/// </summary>
		public int DefaultColumnWidth
		{
			get { return (int)Math.Round(_defColWidth * Book.TwipsPerChar / (double)CHAR_WIDTH, 0); }
			set
			{
				// Twips are converted to 1/256-character units and clamped to the ushort range.
				value = (int)Math.Round(value * CHAR_WIDTH / (double)Book.TwipsPerChar, 0);
				
				if (value < 0) value = 0;
				if (value > 65535) value = 65535;
				_defColWidth = (ushort)value;
			}
		}

		internal bool IsDefaultWidth
		{
			get
			{
				// This is true when the default width rounds to 8 whole characters, the width for
				// which STANDARDWIDTH is omitted.
				float f = _defColWidth * _book.TwipsPerChar / 256f/120;
				return Math.Round(f) == 8;
			}
		}
		/// <summary>
		/// Provides access to the specified cell.
		/// </summary>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="colIndex">Column index.</param>
		/// <returns>
		/// The <see cref="XLCell"/>.
		/// </returns>
		public XLCell this[int rowIndex, int colIndex]
		{
			get
			{
				bool old = false;
				if (_book != null)
				{
					old = _book._loading;
					_book._loading = true;
				}
				while (_rows.Count <= rowIndex) _rows.Add();
				while (_cols.Count <= colIndex) _cols.Add();

				XLRow row = _rows[rowIndex];
				if (row._cells == null)
				{
					row._cells = new List<XLCell>();
				}
				List<XLCell> cells = row._cells;


				while (cells.Count <= colIndex) cells.Add(null);

				if (cells[colIndex] == null)
				{
					cells[colIndex] = new XLCell();
				}

				if (_book != null)
				{
					_book._loading = old;
				}

				return cells[colIndex];
			}
		}

		/// <summary>
		/// Gets reference to the specified cell without creation of it.
		/// </summary>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="colIndex">Column index.</param>
		/// <returns></returns>
		public XLCell GetCell(int rowIndex, int colIndex)
		{
			// Unlike the indexer, this never allocates and returns null for any cell outside the
			// populated area.
			if (rowIndex >= _rows.Count || colIndex >= _cols.Count) return null;
			XLRow row = _rows[rowIndex];
			if (row == null || row._cells == null || colIndex >= row._cells.Count) return null;
			return row._cells[colIndex];
		}

		/// <summary>
		/// Gets the textual representation of the value of the cell, taking into account
		/// the number format.
		/// </summary>
		/// <param name="rowIndex">Cell's row index.</param>
		/// <param name="colIndex">Cell's columndex.</param>
		/// <returns></returns>
		public string GetFormattedText(int rowIndex, int colIndex)
		{
			XLCell cell = GetCell(rowIndex, colIndex);
			if (cell == null) return string.Empty;
			XLStyle style = cell._style;
			object val = cell._value;
			string result = string.Empty;
			var   fmt	= style != null ? style.Format : null;
			if (!string.IsNullOrEmpty(fmt))
			{
				fmt = XLStyle.FormatXLToDotNet(fmt);

				if (style.IsDateFormat)
				{
					// A date-formatted number is converted using the book's 1900 or 1904 date
					// system. Without a book, the 1900 system is used.
					if (val is float || val is double) // value can be System.DateTime!!
					{
						val = XLCell.FromExcelDate(Convert.ToDouble(val), _book != null ? _book._use1904DateSystem : false);
					}
				}
			}

			if (val is byte
				|| val is sbyte
				|| val is short
				|| val is ushort
				|| val is int
				|| val is uint
				|| val is long
				|| val is ulong
				|| val is float
				|| val is double
				|| val is decimal)
			{
				// A float is widened through decimal so that formatting shows its decimal digits
				// rather than binary rounding noise.
				if (val is float) val = Convert.ToDecimal(val);
				result = Convert.ToDouble(val).ToString(fmt);
			}
			else if (val is System.DateTime)
			{
				result = ((System.DateTime)val).ToString(fmt);
			}
			else if (val is bool)
			{
				result = ((bool)val) ? "TRUE" : "FALSE";
			}
			else if (val is Exception)
			{
				result = XLCell.GetErrorValue(XLCell.GetErrorCode((Exception)val)).Message;
			}
			else if (val is string)
			{
				result = val.ToString();
			}
			return result;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the worksheet is protected.
		/// </summary>
		public bool Locked
		{
			get { return _locked; }
			set { _locked = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the sheet is visible.
		/// </summary>
		public bool Visible
		{
			get { return _hidden == (byte)XLSheetVisible.Visible; }
			set { _hidden = value ? (byte)XLSheetVisible.Visible : (byte)XLSheetVisible.Hidden; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the sheet has gridlines.
		/// </summary>
		public bool ShowGridLines
		{
			get { return !_hideGridLines; }
			set { _hideGridLines = !value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the sheet headers are visible.
		/// </summary>
		public bool ShowHeaders
		{
			get { return !_hideHeaders; }
			set { _hideHeaders = !value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the sheet is in 'page break preview' mode.
		/// </summary>
		[System.Obsolete]
		public bool PageBreakPreview
		{
			get { return _viewLayout == ViewLayout.PageBreakPreview; }
			set { _viewLayout = value ? ViewLayout.PageBreakPreview : ViewLayout.Normal; }
		}

		/// <summary>
		/// Gets or sets a value indicating the view layout.
		/// </summary>
		/// <example>
		/// This sample sets the sheet view mode to PageBreakPreview:
		/// <code>
		/// sh.ViewLayout = C1.ZenraFen.ViewLayout.PageBreakPreview;
		/// </code>
		/// </example>
		public ViewLayout ViewLayout
		{
			get { return _viewLayout; }
			set { _viewLayout = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether zeros are shown.
		/// </summary>
		public bool ShowZeros
		{
			get { return !_hideZeros; }
			set { _hideZeros = !value; }
		}

		/// <summary>
		/// Gets or sets the current zoom (percentage).
		/// </summary>
		public int Scale
		{
			get { return _scale; }
			set { _scale = Math.Max(10, Math.Min(value, 400)); }
		}

		/// <summary>
		/// Gets or sets the zoom (percentage) used with the 'page break preview mode' is off.
		/// </summary>
		public int ScaleNormal
		{
			// Zero means unset, and then the current zoom is returned.
			get { return _scaleNormal <= 0 ? _scale : _scaleNormal; }
			set { _scaleNormal = Math.Max(10, Math.Min(value, 400)); }
		}

		/// <summary>
		/// Gets or sets the grid color.
		/// </summary>
		public Color GridColor
		{
			get
			{
				if (_gridColor != 0) return XLStyle.ColorFromIndex(_gridColor);
				return Color.Transparent;

			}
			set
			{
				// A color that is not fully opaque stores index 0, which the getter reports as
				// Transparent and Save treats as automatic.
				_gridColor = (value.A != byte.MaxValue) ? (short)0 : Book != null ? Book.IndexFromColor(value) : XLStyle.IndexFromColor(value);
			}
		}

		/// <summary>
		/// Gets or sets the sheet tab color.
		/// </summary>
		public Color TabColor
		{
			get
			{
				if (_tabColor != Color.Empty) return _tabColor;
				return Color.Transparent;

			}
			set { _tabColor = value; }
		}

		/// <summary>
		/// Gets settings related with print behavior.
		/// </summary>
		public XLPrintSettings PrintSettings
		{
			get
			{
				if (_printSettings == null)
				{
					_printSettings = new XLPrintSettings();
				}
				return _printSettings;
			}
			set
			{
				_printSettings = value;
			}
	    }

		/// <summary>
		/// Gets a colleciton of shapes (picture and simple shapes).
		/// </summary>
		public ShapeCollection Shapes
		{
			get { return _shapes; }
		}

		/// <summary>
		/// Gets a value indicating whether the sheet has outlines.
		/// </summary>
		[System.Obsolete]
		public bool TotalsBelowData
		{
			get
			{
				return RowMaxLevel > 0 || ColumnMaxLevel > 0;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether outline summary rows are below or above detailed data.
		/// </summary>
		public bool OutlinesBelow
		{
			get { return PrintSettings.OutlinesBelow; }
			set { PrintSettings.OutlinesBelow = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether worksheet outline summary columns are to the right or left of detailed data.
		/// </summary>
		public bool OutlinesRight
		{
			get { return PrintSettings.OutlinesRight; }
			set { PrintSettings.OutlinesRight = value; }
		}

		/// <summary>
		/// Gets the maximum outline level (rows or columns).
		/// </summary>
		public int MaxOutlineLevel
		{
			get
			{
				return Math.Max(RowMaxLevel, ColumnMaxLevel);
			}
		}

		/// <summary>
		/// Gets the maximum outline level for rows.
		/// </summary>
		public int RowMaxLevel
		{
			get
			{
				int first = 0;
				for (int i = 0; i < _rows.Count; i++)
				{
					first = Math.Max(first, _rows[i].OutlineLevel);
				}
				return first;
			}
		}

		/// <summary>
		/// Gets the maximum outline level for columns.
		/// </summary>
		public int ColumnMaxLevel
		{
			get
			{
				int first = 0;
				for (int i = 0; i < _cols.Count; i++)
				{
					first = Math.Max(first, _cols[i].OutlineLevel);
				}
				return first;
			}
		}

		/// <summary>
		/// Gets the collections of conditional formatting rules for the sheet.
		/// </summary>
		public XLConditionalFormattingCollection ConditionalFormattings { get; private set; }

        /// <summary>
        /// Gets the collections of the data validation rules for the sheet.
        /// </summary>
        public XLDataValidationCollection DataValidations { get; private set; }

		/// <summary>
        /// Copies formula between cells, adjusting relative references.
		/// </summary>
		/// <param name="rowFrom"></param>
		/// <param name="colFrom"></param>
		/// <param name="rowTo"></param>
		/// <param name="colTo"></param>
		public void CopyFormula(int rowFrom, int colFrom, int rowTo, int colTo)
		{
			// Copying onto the same cell is a no-op. A missing source cell or formula leaves the
			// target untouched.
			if (rowFrom == rowTo && colFrom == colTo) return;
			XLCell src	= GetCell(rowFrom, colFrom);
			if (src == null || src._formula == null) return;
			Book.Sheets.IndexOf(this);
			int rowDelta	= rowTo - rowFrom;
			int colDelta	= colTo - colFrom;
			// The formula is cloned so shifting token offsets does not alter the source cell.
			BiffFormula f = src._formula.Clone(Book);
			if (!f.HasTokens)
			{
				f.Text = src._formula.Text;
			}
				
			// Only relative row and column parts move, by the offset between source and target.
			// For example, copying A1's "=B2" to C3 gives "=D4".
			foreach (Token t in f.Tokens)
			{
				if (t is Reference3DToken)
				{
					if (t is Area3DToken) // R3C3:R4C4
					{
						if (((Area3DToken)t).ColumnLastRef == XLReferenceType.Relative)
							((Area3DToken)t).ColumnLast += colDelta;
						if (((Area3DToken)t).RowLastRef == XLReferenceType.Relative)
							((Area3DToken)t).RowLast += rowDelta;
					}
					if (((Reference3DToken)t).ColumnRef == XLReferenceType.Relative)
						((Reference3DToken)t).Column += colDelta;
					if (((Reference3DToken)t).RowRef == XLReferenceType.Relative)
						((Reference3DToken)t).Row += rowDelta;
				}
				else if (t is ReferenceToken)
				{
					if (t is AreaToken) // R3C3:R4C4
					{
						if (((AreaToken)t).ColumnLastRef == XLReferenceType.Relative)
							((AreaToken)t).ColumnLast += colDelta;
						if (((AreaToken)t).RowLastRef == XLReferenceType.Relative)
							((AreaToken)t).RowLast += rowDelta;
					}
					if (((ReferenceToken)t).ColumnRef == XLReferenceType.Relative)
						((ReferenceToken)t).Column += colDelta;
					if (((ReferenceToken)t).RowRef == XLReferenceType.Relative)
						((ReferenceToken)t).Row += rowDelta;
				}
			}
			this[rowTo, colTo].Formula = f.Text;
		}

		/// <summary>
		/// Loads the sheet from a file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="last">Specifies whether to invoke book's FinishLoad method
		/// (use false when batch loading sheets). </param>
		public void Load(string fileName, bool last)
		{
			if (Book == null || !Book._loading)
			{
				throw new FormatException(Strings.WorkbookMustBeLoaded);
			}
			// A nonzero offset means the sheet came from a binary compound file. Otherwise it is
			// read from an XML package by sheet index.
			if (_offset != 0)
			{
				FileInfo fi = new FileInfo(fileName);
				using (C1OleStorage ole = C1OleStorage.Open(fileName))
				{
					using (C1OleStream stream = ole.OpenStream("Workbook"))
					{
						Load(stream, fi.Length);
					}
				}
			}
			else 
			{
				OpenXmlReader reader = new OpenXmlReader(Book);
				reader.LoadSheet(fileName, Book.Sheets.IndexOf(this));
			}
			if (last) Book.FinishLoad();
		}
		/// <summary>
		/// Loads the sheet from a stream.
		/// </summary>
		/// <param name="stream">A stream in the Compound Binary Format</param>
		/// <param name="last">Specifies whether to invoke book's FinishLoad method
		/// (use false when batch loading sheets)</param>
		public void Load(Stream stream, bool last)
		{
			if (Book == null || !Book._loading)
			{
				throw new FormatException(Strings.WorkbookMustBeLoaded);
			}
			if (_offset != 0)
			{
				using (C1OleStorage ole = C1OleStorage.Open(stream))
				{
					using (C1OleStream s = ole.OpenStream("Workbook"))
					{
						Load(s, stream.Length);
					}
				}
			}
			else 
			{
				OpenXmlReader reader = new OpenXmlReader(Book);
				reader.LoadSheet(stream, Book.Sheets.IndexOf(this));
			}
			if (last) Book.FinishLoad();
		}

		/// <summary>
		/// Loads the sheet from a CSV file.
		/// </summary>
		/// <param name="fileName">CSV file name.</param>
		public void LoadCsv(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				LoadCsv(stream);
			}
		}

		/// <summary>
		/// Loads the sheet from a CSV stream.
		/// </summary>
		/// <param name="stream">CSV file stream.</param>
		public void LoadCsv(Stream stream)
		{
			using (StreamReader reader = new StreamReader(stream, Encoding.Default))
			{
				int r = 0;
				bool autoDetect = true;
				string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
				if (_book != null)
				{
					if (!string.IsNullOrEmpty(_book._listSeparator))
					{
						listSeparator = _book.ListSeparator;
						autoDetect = false;
					}
				}

				while (reader.Peek() >= 0)
				{
					int c = 0;
					bool insideQuotes = false;
					string s = reader.ReadLine();
					StringBuilder sb = new StringBuilder();
					// Separator detection runs only on the first nonempty line when no list
					// separator is configured. The candidate seen most often outside quotes wins;
					// on a tie, the first counted is kept.
					if (autoDetect && r == 0 && s.Length > 0) // first line: detect the separator
					{
						int maxCount = 0;
						bool inQuotes = false;
						Dictionary<char, int> list = new Dictionary<char, int>();
						foreach (char symb in s)
						{
							if (symb == '"') inQuotes = !inQuotes;
							if (!inQuotes)
							{
								switch (symb)
								{
									case '\x0009'://tab
									case ',':
									case ':':
									case ';':
									case '|':
									case '~':
										if (!list.ContainsKey(symb))
										{
											list.Add(symb, 1);
										}
										else
										{
											list[symb]++;
										}
										break;
									default:
										break;
								}
							}
						}
						foreach (char ch in list.Keys)
						{
							if (list[ch] > maxCount)
							{
								listSeparator = new string(ch, 1);
								maxCount = list[ch];
							}
						}
						if (_book != null)
						{
							// The detected separator is stored on the book, so later loads and
							// SaveCsv reuse it.
							_book.ListSeparator = listSeparator;
						}
					}

					if (_book != null && _book.UseProgress)
					{
						_book.OnProgress(100f * stream.Position / stream.Length);
					}

					for (int x = 0; x < s.Length; x++)
					{
						char ch = s[x];
						// An opening quote counts only at the start of a field; quotes inside
						// unquoted text are kept literally.
						if (ch == '\"' && !insideQuotes && sb.Length == 0)
						{	// e.g.: "foo",16 -- quotes is only at the beginning!
							insideQuotes = true;
						}
						else
						{
							// Inside quotes, the character after a quote is consumed. If that
							// character is the separator, it ends the field; "" therefore yields
							// one literal quote.
							if (ch == '\"' & insideQuotes)
							{	// can have "" (2 quotes) in valid csv file
								if (x + 1 < s.Length)
								{
									ch = s[x + 1];
									// Only the first character of a multi-character separator is
									// matched.
									if (ch == listSeparator[0])
									{
										insideQuotes = false; // flush
									}
									x++;
								}
								else
								{
									insideQuotes = false; // the last quote -- flush
									break; // exit from parser
								}
							}
							if (ch == listSeparator[0] && !insideQuotes)
							{
								// Empty fields still advance the column but create no cell.
								if (sb.Length > 0)
								{
									SetCsvValue(r, c, sb.ToString());
									sb.Remove(0, sb.Length);
								}

								c++;
							}
							else
							{
								sb.Append(ch);
							}
						}
					}
					if (sb.Length > 0)
					{
						SetCsvValue(r, c, sb.ToString());
					}
					r++;
				}
			}
		}

		private void SetCsvValue(int r, int c, string text)
		{
			if (string.IsNullOrEmpty(text)) return;
			this[r, c].Value = text;
		}

		/// <summary>
		/// Saves the sheet to a CSV file.
		/// </summary>
		/// <param name="fileName">CSV file name.</param>
		public void SaveCsv(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
			{
				SaveCsv(stream);
			}
		}

		/// <summary>
		/// Saves the sheet to a CSV stream.
		/// </summary>
		/// <param name="stream">CSV file stream.</param>
		public void SaveCsv(Stream stream)
		{
			bool unicode = false;
			string listSeparator = _book != null ? _book.ListSeparator : CultureInfo.CurrentCulture.TextInfo.ListSeparator;

			if (_book == null || !_book.UseDefaultCsvEncoding)
			{
				// Every row is scanned for characters above 255 when choosing UTF-16 over the
				// default code page.
				for (int r = 0; r < Rows.Count && !unicode; r++)
				for (int i = 0; i < Columns.Count; i++)
				{
					string txt = GetFormattedText(r, i);
					for (int j = 0; j < txt.Length; j++)
					{
						if (txt[j] > 255)
						{
							unicode = true;
							break;
						}
					}
				}
			}
			using (StreamWriter writer = new StreamWriter(stream, unicode ? Encoding.Unicode : Encoding.Default))
			{
				for (int r = 0; r < Rows.Count; r++)
				{
					if (_book != null && _book.UseProgress)
					{
						// Progress starts at 1 and approaches 100 by row.
						_book.OnProgress(1 + 99f * r / Rows.Count);
					}
					if (r > 0) writer.WriteLine();
					for (int c = 0; c < Columns.Count; c++)
					{
						if (c > 0) writer.Write(listSeparator);
						string txt = GetFormattedText(r, c);
						// Fields holding the separator, a quote or a line break are quoted, and inner
						// quotes are doubled.
						if (txt.Contains(listSeparator) || txt.Contains("\"") || txt.Contains("\n") || txt.Contains("\r"))
						{
							writer.Write('"');
							writer.Write(txt.Replace("\"", "\"\""));
							writer.Write('"');
						}
						else
						{
							writer.Write(txt);
						}
					}
				}
			}


		}

		// ------------------------ cells to be repeated when printing the sheet
		/// <summary>
		/// Determines the range of cells (if any) that should be repeat at the top or left of each printed page.
		/// </summary>
		/// <param name="rowFrom">The top of range to be repeated.</param>
        /// <param name="rowTo">The bottom of range to be repeated.</param>
        /// <param name="colFrom">The left side of range to be repeated.</param>
        /// <param name="colTo">The right side of range to be repeated.</param>
		/// <returns></returns>
		public bool GetRangeToRepeat(out int rowFrom, out int rowTo, out int colFrom, out int colTo)
		{
			bool found = false;
			C1XLBook b = this.Book;
			rowFrom     = rowTo     = colFrom   = colTo     = -1;
			if (b != null)
			{
				foreach (XLNamedRange nr in b.NamedRanges)
				{
					if (nr.IsBuiltInName 
						&& nr._builtInName == PrintTitlesBuiltInName
						)
					{
						XLCellRange[] r = nr.CellRanges;
						foreach (XLCellRange cr in r)
						{
							XLSheet[] sheets = cr.Sheets;
							if (sheets.Length == 1)
							{
								if (sheets[0] == this)
								{
									// A negative ColumnTo means "to the last column". Full-width
									// ranges define repeated rows and full-height ranges define
									// repeated columns.
									int lim = cr.ColumnTo < 0 ? b.MaxColumns - 1 : cr.ColumnTo;
									if (cr.ColumnFrom == 0 && lim == b.MaxColumns - 1)
									{
										rowFrom = cr.RowFrom;
										rowTo = cr.RowTo;
										found = true;
									}
									lim = cr.RowTo < 0 ? b.MaxRows - 1 : cr.RowTo;
									if (cr.RowFrom == 0 && lim == b.MaxRows - 1)
									{
										colFrom = cr.ColumnFrom;
										colTo = cr.ColumnTo;
										found = true;
									}
								}
							}
						}
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Sets the range of cells that should be repeat at the top or left of each printed page when printing the sheet.
		/// </summary>
		/// <param name="rowFrom">The top of range to be repeated.</param>
        /// <param name="rowTo">The bottom of range to be repeated.</param>
        /// <param name="colFrom">The left side of range to be repeated.</param>
        /// <param name="colTo">The right side of range to be repeated.</param>
		public void SetRangeToRepeat(int rowFrom, int rowTo, int colFrom, int colTo)
		{
			C1XLBook b = this.Book;
			if (b == null) return;
			// Reversed bounds are swapped. A negative pair leaves that direction out of the print
			// titles.
			if (rowTo < rowFrom)
			{
				int x = rowTo;
				rowTo = rowFrom;
				rowFrom = x;
			}
			if (colTo < colFrom)
			{
				int x = colTo;
				colTo = colFrom;
				colFrom = x;
			}
			int curRowFrom,curRowTo,curColFrom,curColTo;
			if (GetRangeToRepeat(out curRowFrom, out curRowTo, out curColFrom, out curColTo))
			{
				// An identical existing setting is left alone. Otherwise this sheet's old
				// print-titles name is removed before a new one is added.
				if (curRowFrom == rowFrom && curRowTo == rowTo && curColFrom == colFrom && curColTo == colTo) return;
				RemovePrintTitles();
			}

			List<XLCellRange> rl = new List<XLCellRange>();

			// rows
			if (rowFrom >= 0 && rowTo >= 0)
				rl.Add(new XLCellRange(this, rowFrom, rowTo, 0, b.MaxColumns - 1));
			
			// columns
			if (colFrom >= 0 && colTo >= 0)
				rl.Add(new XLCellRange(this, 0, b.MaxRows - 1, colFrom, colTo));

			if (rl.Count > 0)
			{
				XLNamedRange nr = new XLNamedRange(b, "Print_Titles", rl.ToArray());
				// TabSheet is one-based, giving the sheet-local scope of the name.
				nr.TabSheet = 1 + b.Sheets.IndexOf(this);
				b.NamedRanges.Add(nr);
			}

		}

		private void RemovePrintTitles()
		{
			C1XLBook b = this.Book;
			foreach (XLNamedRange nr in b.NamedRanges)
			{
				if (nr.IsBuiltInName
					&& nr._builtInName == PrintTitlesBuiltInName
					)
				{
					XLCellRange[] r = nr.CellRanges;
					foreach (XLCellRange cr in r)
					{
						XLSheet[] sheets = cr.Sheets;
						if (sheets.Length == 1)
						{
							if (sheets[0] == this)
							{
								b.NamedRanges.Remove(nr);
								// The method returns right after removal, so the enumeration never
								// continues over the modified collection.
								return;
							}
						}
					}
				}
			}
		}

		internal bool HasDrawingEx
		{
			get { return DrawingExCount > 0; }
		}

		internal int DrawingExCount
		{
			get
			{
				int count = PrintSettings.DrawingExCount;
				return count;
			}
		
		}

		// -------------------------- support code
		private void Biff_Progress(object sender, BiffProgressEventArgs e)
		{
			// One is added to the file length to avoid dividing by zero; the reported value starts
			// at 1.
			_book.OnProgress(1f + (100L * e.Position) / (1f + e.FileLength));
		}

		internal static string NewSheetName(C1XLBook book)
		{
			// Numbering starts at the sheet count plus one and skips names already taken.
			int i = book.Sheets.Count;
			while (true)
			{
				string newName = string.Format("Sheet{0}", i + 1);
				if (!book.Sheets.Contains(newName)) return newName;
				i++;
			}
		}

		internal bool IsWorkSheet
		{
			get { return _sheetType == 0; }
		}

		internal string Code { get; set; }

		internal StreamType GetStreamType(Stream stream)
		{
			stream.Position = _offset;
			BiffReader br = new BiffReader(stream);
			br.Read();
			if (br.Code == BiffCode.BOF)
			{
				BiffRecordBOF bof = new BiffRecordBOF(br);
				if (bof.IsExcel97)
				{
					return bof.StreamType;
				}
			}
			return StreamType.WORKBOOKGLOBALS;
		}

		internal void Load(Stream stream, long fileLength)
		{
			bool needDefaultSelection = false;

			_opaqueTable = null;

			stream.Position = _offset;
			BiffReader br = new BiffReader(stream, fileLength);
			br.Read();
			if (br.Code != BiffCode.BOF) C1XLBook.Throw(Strings.InvalidFileFormat);
			BiffRecordBOF bof = new BiffRecordBOF(br);
			if (!bof.IsExcel97
				|| bof.StreamType != StreamType.SHEET)
				C1XLBook.Throw(Strings.InvalidFileFormat);

			if (_book.UseProgress)
			{
				br.Progress += Biff_Progress;
			}

			while (true)
			{
				br.Read();
				// Reading stops at EOF or at a zero record code, which marks the end of the
				// readable data.
				if (br.Code == BiffCode.EOF || (ushort)br.Code == 0 || (ushort)br.Code == 0) break;

				switch (br.Code)
				{
					case BiffCode.COLINFO:
						Columns.Load(br);
						break;

					case BiffCode.STANDARDWIDTH:
						_defColWidth = br.ReadUInt16();
						break;

					case BiffCode.DEFCOLWIDTH:
						// DEFCOLWIDTH holds whole characters; scaling by 256 and 120 and dividing
						// by TwipsPerChar stores it in the same 1/256-char units as STANDARDWIDTH.
						// Save does the inverse, so a STANDARDWIDTH record read later overrides
						// this value.
						_defColWidth = (ushort)Math.Round(br.ReadUInt16() * CHAR_WIDTH * 120f / _book.TwipsPerChar);
						break;

					case BiffCode.ROWINFO:
						Rows.Load(br);
						break;

					case BiffCode.DEFROWHEIGHT:
						_defRowHeightFlags = (ushort)br.ReadUInt16();
						_defRowHeight = (ushort)br.ReadUInt16();
						break;

					case BiffCode.CALCMODE:
						Book.CalculationMode = (CalculationMode)br.ReadInt16();
						break;

					case BiffCode.REFMODE:
						Book.ReferenceMode = br.ReadInt16() == 0 ? XLReferenceMode.R1C1 : XLReferenceMode.A1;
						break;

					case BiffCode.BLANK:
					case BiffCode.NUMBER:
					case BiffCode.LABEL:
					case BiffCode.BOOLERR:
					case BiffCode.FORMULA:
					case BiffCode.RK:
					case BiffCode.MULRK:
					case BiffCode.MULBLANK:
					case BiffCode.LABELSST:
						XLCell.Read(this, br);
						break;

					// Print Settings
					case BiffCode.HEADER:
					case BiffCode.FOOTER:
					case BiffCode.HCENTER:
					case BiffCode.VCENTER:
					case BiffCode.LEFTMARGIN:
					case BiffCode.RIGHTMARGIN:
					case BiffCode.TOPMARGIN:
					case BiffCode.BOTTOMMARGIN:
					case BiffCode.PRINTGRIDLINES:
					case BiffCode.PRINTHEADERS:
					case BiffCode.SETUP:
					case BiffCode.WSBOOL:
					case BiffCode.HEADERFOOTER:
						PrintSettings.Read(br);
						break;

					case BiffCode.MERGEDCELLS:
						int count = (int)br.ReadUInt16();
						for (int i = 0; i < count; i++)
						{
							XLCellRange r = new XLCellRange((int)br.ReadUInt16(), (int)br.ReadUInt16(),
								(int)br.ReadUInt16(), (int)br.ReadUInt16());
							_merged.Add(r);
						}
						break;


					case BiffCode.SELECTION:	// last selection only
						br.ReadByte();   // pane
						br.ReadUInt16(); // active row
						br.ReadUInt16(); // active column
						int ireftab = (int)br.ReadUInt16();
						int cref = (int)br.ReadUInt16();
						_selected.Clear();
						for (int i = 0; i < cref; i++)
						{
							XLCellRange cr = new XLCellRange(this,
								(int)br.ReadUInt16(), (int)br.ReadUInt16(),
								(int)br.ReadByte(), (int)br.ReadByte());
							_selected.Add(cr);
						}
						// The active range index is taken from the record as-is; only the last
						// SELECTION record read survives, because each one clears the list.
						_selected.ActiveIndex = ireftab;
						break;

					case BiffCode.HLINK:
						XLHyperlink link = new XLHyperlink(br);
						// The hyperlink range is clamped to the book's limits so a corrupt range
						// cannot allocate rows or columns past the maximum.
						int linkRowLast = Math.Min((int)link._rowLast, _book.MaxRows - 1);
						int linkColLast = Math.Min((int)link._colLast, _book.MaxColumns - 1);
						for (int row = Math.Max((int)link._rowFirst, 0); row <= linkRowLast; row++)
						{
							for (int col = Math.Max((int)link._colFirst, 0); col <= linkColLast; col++)
							{
								this[row, col]._link = link._link; //ugly but works
							}
						}
						break;

					// A nested BOF (an embedded substream) is skipped up to its own EOF so its
					// records do not load into this sheet.
					case BiffCode.BOF:
						while (br.Code != BiffCode.EOF)
						{
							br.Read();
						}
						break;

					case BiffCode.PROTECT:
						Locked = br.ReadInt16() != 0;
						break;

					case BiffCode.WINDOW2:
						Int16 windowFlags = br.ReadInt16();
						if ((windowFlags & (int)WindowSheetFlags.Selected) > 0)
						{
							Book.Sheets.AddSelected(this);
						}
						_hideGridLines = (windowFlags & (int)WindowSheetFlags.ShowGridLines) == 0;
						_hideHeaders = (windowFlags & (int)WindowSheetFlags.ShowHeaders) == 0;
						_hideZeros = (windowFlags & (int)WindowSheetFlags.ShowZeros) == 0;
						if ((windowFlags & (int)WindowSheetFlags.ShowPageBreaks) > 0)
						{
							ViewLayout = ViewLayout.PageBreakPreview;
						}

						// The PANE record that follows is applied only when WINDOW2 has the freeze
						// flag set; otherwise it is skipped.
						needDefaultSelection = (windowFlags & (int)WindowSheetFlags.FreezePanes) > 0;
						br.ReadInt16();
						br.ReadInt16();
						_gridColor = br.ReadInt16();
						break;

					case BiffCode.SCL:
						int num = (int)br.ReadInt16();
						int denom = (int)br.ReadInt16();
						if (denom != 0)
						{
							// A zoom read from the file passes through Scale, so it is clamped to
							// between 10 and 400.
							Scale = (int)(100 * num / denom);
						}
						break;

					case BiffCode.PANE:
						if (needDefaultSelection)
						{
							Columns.Frozen = br.ReadInt16();
							Rows.Frozen = br.ReadInt16();
						}
						break;

					case BiffCode.SHEETEXT:
						br.ReadInt16();
						br.ReadInt16();
						br.ReadBytes(8);
						br.ReadInt32();
						// Only the low 7 bits hold the tab color index. 0x7F means no color and
						// maps to Transparent, mirroring what Save writes.
						short tabColor = (short)((int)br.ReadInt32() & 0x7F);
						_tabColor = tabColor != 0x7F ? XLStyle.ColorFromIndex(tabColor) : Color.Transparent;
						break;

					case BiffCode.GUTS:
						_leftRowGutter = br.ReadUInt16();
						_topColumnGutter = br.ReadUInt16();
						br.ReadUInt16();
						br.ReadUInt16();
						break;

					case BiffCode.TXO:
						if (_opaqueTable == null)
						{
							_opaqueTable = new OpaqueRecordList();
						}
						{
							_opaqueTable.Read(br, 2);
							if (br.PeekCode() == BiffCode.CONTINUE)
							{
								// A TXO record followed by CONTINUE carries three more records.
								// Each is stored, and CONTINUE codes are re-tagged as MSODRAWING.
								for (int i = 0; i < 3; i++)
								{
									br.Read();
									BiffCode codex = br.Code;
									byte[] buf2 = br.CopyBuffer();
									if (codex == BiffCode.CONTINUE) codex = BiffCode.MSODRAWING;
									_opaqueTable.Add(new OpaqueRecord(codex, buf2));
								}
							}
						}
						break;

					case BiffCode.CF:
					case BiffCode.CONDFMT:
						ConditionalFormattings.Load(br);
						break;

					case BiffCode.DVAL:
					case BiffCode.DV:
						DataValidations.Load(br);
						break;

					case BiffCode.BITMAP:
						br.ReadInt16();
						br.ReadInt16();
						// The declared size includes the 12-byte header, so it is subtracted to
						// get the pixel byte count.
						int bdlt = br.ReadInt32() - 12;
						br.ReadInt16(); // header size
						br.ReadInt16(); // reserved
						int widthx = (int)br.ReadUInt16();
						int heightx = (int)br.ReadUInt16();
						int planes = (int)br.ReadInt16();
						int bpv = (int)br.ReadInt16();
						// Only uncompressed single-plane 24-bit images are imported. Each row
						// stride must hold at least width*3 bytes. For example, 10 px wide needs a
						// stride of 30 or more.
						if (bdlt > 0 && widthx > 0 && heightx > 0 && planes == 1 && bpv == 24)
						{
							int bapl = bdlt / heightx;
							if (bapl >= widthx * 3)
							{
								C1Bitmap cb = new C1Bitmap();
								byte[] rgb = br.ReadBytes(bapl * heightx);
								if (rgb != null && rgb.Length >= bapl * heightx)
								{
									cb.Import(rgb, bapl, widthx, heightx, C1.Win.Bitmap.PixelFormat.Format24bppBgr);
									// The stored pixel rows run bottom-up, so the image is flipped
									// vertically. Save flips it back before writing.
									cb = cb.Transform(new FlipRotator(TransformOptions.RotateNoneFlipY));
									Background = cb;
								}
							}
						}
						break;

					// records kept as they are
					case BiffCode.PASSWORD:
					case BiffCode.NOTE:
					case BiffCode.OBJ:
					case BiffCode.OBJECTPROTECT:
					case BiffCode.IMDATA:
					case BiffCode.FILTERMODE:
					case BiffCode.AUTOFILTERINFO:
					case BiffCode.AUTOFILTER:
					case BiffCode.UNK_DB_SHEET_1:
					case BiffCode.UNK_DB_SHEET_2:
					case BiffCode.SCENPROTECT:
					case BiffCode.MSODRAWINGGROUP:
					case BiffCode.MSODRAWING:
					case BiffCode.MSODRAWINGSELECTION:
					case BiffCode.UNK_DB_SHEET_3:
					case BiffCode.QUICKTIP:
					case BiffCode.UNK_DB_SHEET_4:
					case BiffCode.UNK_DB_SHEET_5:
					case BiffCode.UNK_DB_SHEET_6:
					case BiffCode.UNK_4:
					case BiffCode.UNK_DB_SHEET_7:
					case BiffCode.UNK_DB_SHEET_8:
					case BiffCode.UNK_DB_SHEET_9:
					case BiffCode.MSODRAWINGEX:
					case BiffCode.UNK_XML_SHEET_1:
					case BiffCode.UNK_XML_SHEET_2:
					case BiffCode.UNK_XML_SHEET_3:
					case BiffCode.UNK_XML_SHEET_4:
					case BiffCode.UNK_XML_SHEET_STYLE:
					case BiffCode.QUERYTABLE:
						if (_opaqueTable == null)
						{
							_opaqueTable = new OpaqueRecordList();
						}
						_opaqueTable.Read(br);
						break;

					case BiffCode.HORIZONTALPAGEBREAK:	// ---------- horizontal page breaks
						{ 
							int count1 = br.ReadInt16();
							for (int i = 0; i < count1; i++)
							{
								// Stored break indices are one-based; they are shifted to
								// zero-based, and a break before the first row or column is
								// dropped.
								int ind = br.ReadInt16() - 1;
								br.ReadInt16();
								br.ReadInt16();
								if (ind > 0) 
								{
									while (Rows.Count <= ind) Rows.Add();
									Rows[ind].PageBreak = true;
								}
							}
						}
						break;

					case BiffCode.VERTICALPAGEBREAK:    // ---------- vertical page breaks
						{ 
							int count1 = br.ReadInt16();
							for (int i = 0; i < count1; i++)
							{
								int ind = br.ReadInt16() - 1;
								br.ReadInt16();
								br.ReadInt16();
								if (ind > 0) 
								{ 
									while (Columns.Count <= ind) Columns.Add();
									Columns[ind].PageBreak = true;
								}
							}
						}
						break;

					default:	// all other records are skipped
						break;
				}
			}
			// Pass-through records are parsed into objects unless the book copies them unchanged.
			OpaqueAnalyze();
			if (_book.UseProgress)
			{
				br.Progress -= Biff_Progress;
			}
		}

		internal void OpaqueAnalyze()
		{
			if (_book != null && _book.OpaqueCopy == false)
			{
				if (_opaqueTable != null)
				{
					if (_opaqueTable.Count > 0)
					{
						OpaqueParser parser = new OpaqueParser(_opaqueTable, this);
						parser.Parse();
					}
				}
			}
		}

		internal void OpaqueCreate()
		{
			if (_opaqueTable == null)
			{
				_opaqueTable = new OpaqueRecordList();
			}
			if (_book != null && _book.OpaqueCopy == false)
			{
				OpaqueCreator creator = new OpaqueCreator(_opaqueTable, this);
				creator.Create();
				if (_opaqueTable.Count == 0)
				{
					_opaqueTable = null;
				}
			}
		}

		internal void SaveCatalog(BiffWriter bw)
		{
			bw.Open(BiffCode.BOUNDSHEET);
			bw.Write(_offset);
			bw.Write(_hidden);
			bw.Write(_sheetType);
			bw.WriteShortString(_name);
			bw.Close();
		}

		internal void Save(Stream stream)
		{
			// The stream position is recorded so the BOUNDSHEET catalog can point at this sheet.
			_offset = (uint)stream.Position;

			BiffWriter bw = new BiffWriter(stream);
			BiffRecordBOF bof = new BiffRecordBOF(StreamType.SHEET);
			bof.Save(bw);
			bw.Open(BiffCode.CALCMODE);
			bw.Write((short)this.Book.CalculationMode);
			bw.Close();
			bw.Open(BiffCode.REFMODE);
			bw.Write((short)(Book.ReferenceMode == XLReferenceMode.R1C1 ? 0 : 1));
			bw.Close();

			if (_printSettings != null)
			{
				if (PrintSettings.PrintHeaders)
				{
					bw.Open(BiffCode.PRINTHEADERS);
					bw.Write((short)1);
					bw.Close();
				}
				if (PrintSettings.PrintGridlines)
				{
					bw.Open(BiffCode.PRINTGRIDLINES);
					bw.Write((short)1);
					bw.Close();
				}
			}

			bw.Open(BiffCode.DEFROWHEIGHT);
			// Only the low 12 bits of the flags are written.
			bw.Write((ushort)(_defRowHeightFlags & 0x0FFF));
			bw.Write(_defRowHeight);
			bw.Close();

			if (_printSettings != null)
			{
				PrintSettings.Write(bw);
			}

			// page breaks
			//
			// 1. horizontal
			int cbrk = 0;
			for (int r = 0; r < Rows.Count; r++)
				if (Rows[r].PageBreak) cbrk++;
			if (cbrk > 0)
			{
				bw.Open(BiffCode.HORIZONTALPAGEBREAK);
				bw.Write((short)cbrk);
				for (int r = 0; r < Rows.Count; r++)
					if (Rows[r].PageBreak)
					{
						bw.Write((short)(r + 1));
						bw.Write((short)(0));
						bw.Write((short)(0xFF));
					}
				bw.Close();
			}
			// 2. vertical
			cbrk = 0;
			for (int c = 0; c < Columns.Count; c++)
				if (Columns[c].PageBreak) cbrk++;
			if (cbrk > 0)
			{
				bw.Open(BiffCode.VERTICALPAGEBREAK);
				bw.Write((short)cbrk);
				for (int c = 0; c < Columns.Count; c++)
					if (Columns[c].PageBreak)
					{
						bw.Write((short)(c + 1));
						bw.Write((short)(0));
						bw.Write((short)(-1));
					}
				bw.Close();
			}

			// ------------------- protection
			if (Locked)
			{
				bw.Open(BiffCode.PROTECT);
				bw.Write((short)1);
				bw.Close();
				bw.Open(BiffCode.OBJECTPROTECT);
				bw.Write((short)1);
				bw.Close();
				bw.Open(BiffCode.SCENPROTECT);
				bw.Write((short)1);
				bw.Close();
			}

			// ------------------- background
			if (Background != null)
			{
				C1Bitmap cb = Background;
				if (cb.PixelFormat != PixelFormat.Format24bppBgr)
				{
					cb = cb.Transform(new FlipRotator(TransformOptions.RotateNoneFlipY),
						new FormatConverter(PixelFormat.Format24bppBgr));
				}
				else
				{
					cb = cb.Transform(new FlipRotator(TransformOptions.RotateNoneFlipY));
				}
				int w	= cb.PixelWidth;
				int h	= cb.PixelHeight;
				int bpl = cb.GetImageStride();
				byte[] rgb = new byte[bpl * h];
				cb.NativeBitmap.CopyPixels(rgb, bpl);
				bw.Open(BiffCode.BITMAP);
				bw.Write((short)9);
				bw.Write((short)1); // 1 DIB, otherwise - meta
				bw.Write(rgb.Length + 12);
				bw.Write((short)12);
				bw.Write((short)0);
				bw.Write((ushort)w);
				bw.Write((ushort)h);
				bw.Write((short)1);
				bw.Write((short)24);
				bw.Write(rgb, 12);
				bw.Close();
			}


			// Whole-character default width for DEFCOLWIDTH, the inverse of the load conversion.
			// STANDARDWIDTH is written only when the width is not the stock 8 characters, matching
			// IsDefaultWidth.
			ushort stdWidth = (ushort)Math.Round(_defColWidth * _book.TwipsPerChar / (double)CHAR_WIDTH / 120);
			bw.Open(BiffCode.DEFCOLWIDTH);
			bw.Write(stdWidth);
			bw.Close();
			if (stdWidth != 8)
			{
				bw.Open(BiffCode.STANDARDWIDTH);
				bw.Write(_defColWidth);
				bw.Close();
			}

			// after STANDARDWIDTH/DEFCOLWIDTH !!!!
			Columns.Save(bw);

			// DIMENSIONS must cover merged ranges that reach past the last allocated row or
			// column, so the bounds are widened by each merge's end plus one.
			int r1 = Rows.Count, c1 = Columns.Count;
			foreach (XLCellRange cr in _merged)
			{
				r1 = Math.Max(r1, cr.RowTo + 1);
				c1 = Math.Max(c1, cr.ColumnTo + 1);
			}
			bw.Open(BiffCode.DIMENSIONS);
			bw.Write(0);
			bw.Write(r1);
			bw.Write((short)0);
			bw.Write((short)c1);
			bw.Write((short)0); // reserved
			bw.Close();

			Rows.Save(bw);
			for (int r = 0; r < Rows.Count; r++)
			{
				// WriteRecord returns how many columns it consumed (for example a run of cells
				// written as one record), so the loop advances by that count, not by one.
				for (int c = 0; c < Columns.Count; )
				{
					c += XLCell.WriteRecord(this, bw, r, c);
				}
			}


			WindowSheetFlags wflags = _defaultSheetFlags;

			if (Book.Sheets.IsSelected(this))
			{
				wflags |= WindowSheetFlags.Selected;
				wflags |= WindowSheetFlags.Displayed;
			}
			if (_hideGridLines) wflags &= ~WindowSheetFlags.ShowGridLines;
			if (_hideHeaders) wflags &= ~WindowSheetFlags.ShowHeaders;
			if (_hideZeros) wflags &= ~WindowSheetFlags.ShowZeros;
			if (_viewLayout == ViewLayout.PageBreakPreview) wflags |= WindowSheetFlags.ShowPageBreaks;

			if (Rows.Frozen > 0 || Columns.Frozen > 0)
			{
				wflags |= WindowSheetFlags.FreezePanes;
				wflags |= WindowSheetFlags.RemoveSplits;
			}
			if (_gridColor != 0) wflags &= ~WindowSheetFlags.AutoGridColor;

            int rowSplit = Rows.Frozen, colSplit = Columns.Frozen, topr = TopRow, leftc = LeftColumn;

            bw.Open(BiffCode.WINDOW2);
			bw.Write((short)wflags);
            // The scroll origin is written only when the top row or left column lies beyond the
            // frozen split; otherwise zeros are written.
            if (rowSplit < topr || colSplit < leftc) // this is the right condition to output
            {
                bw.Write((short)rowSplit);   // virtual position of row at top of window
                bw.Write((short)colSplit);   // virtual position of column at left of window
            }
            else
            {
                bw.Write((short)0);
                bw.Write((short)0);
            }
            bw.Write(_gridColor);   // grid color index
			bw.Write((short)0);   // zero
			bw.Write((short)0);   // zero zoom
			bw.Write((short)0);   // zero normal zoom
			bw.Write((int)0);   // reserved
			bw.Close();
			if (_scale != 100)
			{
				bw.Open(BiffCode.SCL);
				// SCL stores the zoom as a reduced fraction. For example, a scale of 150 gives
				// gcd(150, 100) = 50, so 3/2 is written.
				int divider = CalculateGcd(_scale, 100);
				bw.Write((short)(_scale / divider));
				bw.Write((short)(100 / divider));
				bw.Close();
			}

			if (Rows.Frozen > 0 || Columns.Frozen > 0)
			{
				int pane = (byte)this.PaneIndex;
				bw.Open(BiffCode.PANE);
				bw.Write((short)colSplit);
                bw.Write((short)rowSplit);
                bw.Write((short)topr);
                bw.Write((short)leftc);
				bw.Write((byte)pane);
				bw.Write((byte)0);
				bw.Close();
			}
			if (!XLStyle.IsEmpty(_tabColor))
			{
				bw.Open(BiffCode.SHEETEXT);
				bw.Write((short)0x862);	// sheet properties record type
				bw.Write((short)0);
				bw.Write((int)0);
				bw.Write((int)0);
				bw.Write((int)0x14); // size of sheet props record
				bw.Write(XLStyle.IsTransparent(_tabColor) ? 0x7F : XLStyle.IndexFromColor(_tabColor));	// sheet tab color
				bw.Close();
			}


			bw.Open(BiffCode.SELECTION);
			bw.Write((byte)3);	// normal pane
			int curSel = _selected.ActiveIndex;
			// With no selection, a single A1 (or R1C1) range is written so the SELECTION record
			// always holds at least one reference.
			XLCellRange cr1 = _selected.Count > 0 ? _selected[curSel] : new XLCellRange(this, Book.ReferenceMode == XLReferenceMode.R1C1 ? "R1C1" : "A1");
			int sc = _selected.Count > 0 ? _selected.Count : 1;
			bw.Write((ushort)cr1.RowFrom);
			bw.Write((ushort)cr1.ColumnFrom);
			bw.Write((short)curSel);
			bw.Write((short)sc);
			for (int i = 0; i < sc; i++)
			{
				XLCellRange cr2 = _selected.Count > 0 ? _selected[i] : cr1;
				bw.Write((ushort)cr2.RowFrom);
				bw.Write((ushort)cr2.RowTo);
				bw.Write((byte)cr2.ColumnFrom);
				bw.Write((byte)cr2.ColumnTo);
			}
			bw.Close();


			if (_merged != null && _merged.Count > 0)
			{
				int ir = 0;
				int ccel = _merged.Count;
				while (ccel > 0)
				{
					// Merged ranges are split into records of at most 1024 entries each. For
					// example, 2500 merges give records of 1024, 1024 and 452.
					int cel = Math.Min(ccel, 1024);
					bw.Open(BiffCode.MERGEDCELLS);
					bw.Write((short)cel);
					for (int irTmp = ir; irTmp < ir + cel; irTmp++)
					{
						XLCellRange cr = _merged[irTmp];
						bw.Write((short)cr.RowFrom);
						bw.Write((short)cr.RowTo);
						bw.Write((short)cr.ColumnFrom);
						bw.Write((short)cr.ColumnTo);
					}
					bw.Close();
					ccel -= cel;
					ir = ir + cel;
				}
			}


			bw.Open(BiffCode.GUTS);
			int rowLevel = RowMaxLevel;
			int colLevel = ColumnMaxLevel;
			// When outlines exist and no gutter was read, 0x29 is used as the gutter size. Levels
			// are written as the maximum level plus one, and as zero when there are no outlines.
			bw.Write((ushort)(rowLevel > 0 ? (_leftRowGutter == 0 ? 0x29 : _leftRowGutter) : 0));
			bw.Write((ushort)(colLevel > 0 ? (_topColumnGutter == 0 ? 0x29 : _topColumnGutter) : 0));
			bw.Write((ushort)(rowLevel > 0 ? rowLevel + 1 : 0));
			bw.Write((ushort)(colLevel > 0 ? colLevel + 1 : 0));
			bw.Close();


			ConditionalFormattings.Save(bw);

            DataValidations.Save(bw);

			// OpaqueCreate rebuilds the pass-through records from the parsed objects unless
			// OpaqueCopy is set; it leaves the table null when nothing remains to write.
			OpaqueCreate();
			if (_opaqueTable != null)
			{
				_opaqueTable.Save(bw);
			}

			bw.Open(BiffCode.EOF);
			bw.Close();
		}

		internal int GetRowHeight(int row)
		{
			int res = 0;
			for (int i = 0; i < row; i++)
			{
				int h = i < _rows.Count ? _rows[i].Height : -1;
				if (h == -1)
				{
					h = DefaultRowHeight;
				}
				res += h;
			}
			return res;
		}

		internal int GetColumnWidth(int col)
		{
			int res = 0;
			for (int i = 0; i < col; i++)
			{
				int w = i < _cols.Count ? _cols[i].Width : -1;
				if (w == -1)
				{
					w = DefaultColumnWidth;
				}
				res += w;
			}
			return res;
		}
		
		internal int GetRowForHeight(int height)
		{
			return GetRowForHeight(0, height);
		}

		internal int GetRowForHeight(int row, int height)
		{
			int delta = 0;
			// The row argument is not used; the search always starts at row 0.
			return GetRowForHeight(0, height, out delta);
		}

		/// <summary>
		/// This walks rows from a start index until the accumulated height reaches the target. On
		/// an exact hit it returns the next row with delta 0. Otherwise it returns the row
		/// containing the point, with delta as the offset into it, and stops at the last allowed
		/// row.
		/// </summary>
		internal int GetRowForHeight(int row, int height, out int delta)
		{
			int res = 0;
			int lim = _book != null ? _book.MaxRows - 1 : 32767;
			for (int i = row; true; i++)
			{
				int h = i < _rows.Count ? _rows[i].Height : -1;
				if (h == -1) h = DefaultRowHeight;
				res += h;
				if (i == lim)
				{
					delta = 0;
					return i;
				}
				if (res >= height)
				{
					if (res == height) 
					{
						delta = 0;
						return i + 1;
					}
					delta = height - res + h;
					return i;
				}
			}
		}

		internal int GetColumnForWidth(int width)
		{
			return GetColumnForWidth(0, width);
		}

		internal int GetColumnForWidth(int col, int width)
		{
			int delta = 0;
			// The col argument is not used; the search always starts at column 0.
			return GetColumnForWidth(0, width, out delta);
		}

		internal int GetColumnForWidth(int col, int width, out int delta)
		{
			int res = 0;
			int lim = _book != null ? _book.MaxColumns - 1 : 32767;
			for (int i = col; true; i++)
			{
				int w = i < _cols.Count ? _cols[i].Width : -1;
				if (w == -1) w = DefaultColumnWidth;
				res += w;
				if (i == lim)
				{
					delta = 0;
					return i;
				}
				if (res >= width)
				{
					if (res == width)
					{
						delta = 0;
						return i + 1;
					}
					delta = width - res + w;
					return i;
				}
			}
		}

		internal ushort GetFromDeltaX(int col, int dx)
		{
			int w = -1;
			if (col < Columns.Count) w = Columns[col].Width;
			if (w == -1) w = DefaultColumnWidth;
			// Anchor offsets are in 1/1024 of a column width and 1/256 of a row height, converted
			// here to twips and rounded.
			float val = dx * (float)w / 1024 + 0.5f;
			return (ushort)((val > 0) ? Math.Round(val) : 0);
		}

		internal ushort GetFromDeltaY(int row, int dy)
		{
			int h = -1;
			if (row < Rows.Count) h = Rows[row].Height;
			if (h == -1) h = DefaultRowHeight;
			float val = dy * (float)h / 256 + 0.5f;
			return (ushort)((val > 0) ? Math.Round(val) : 0);
		}

		internal ushort GetToDeltaX(int col, int dx)
		{
			int w = -1;
			if (col < Columns.Count) w = Columns[col].Width;
			if (w == -1) w = DefaultColumnWidth;
			// This is the inverse of GetFromDeltaX: twips back to 1/1024 of the column width.
			return (ushort)Math.Round((dx - 0.5f) * 1024 / w);
		}

		internal ushort GetToDeltaY(int row, int dy)
		{
			int h = -1;
			if (row < Rows.Count) h = Rows[row].Height;
			if (h == -1) h = DefaultRowHeight;
			return (ushort)Math.Round((dy - 0.5f) * 256 / h);
		}

		/// <summary>
		/// This is the binary GCD: factors of two are removed and kept as their smaller power, then
		/// odd subtraction runs. For example, gcd(150, 100) = 50. If either value is zero, the
		/// other is returned.
		/// </summary>
		internal static int CalculateGcd(int a, int b)
		{
			int rv = 0;
			int c = 0;
			int d = 0;
			int e = 0;
			a = Math.Abs(a);
			b = Math.Abs(b);
			if (a == 0 | b == 0)
			{
				rv = a + b;
			}
			else
			{
				c = 1;
				d = 1;
				e = 0;
				while (2 * (a / 2) == a)
				{
					a = a / 2;
					c = c * 2;
				}
				while (2 * (b / 2) == b)
				{
					b = b / 2;
					d = d * 2;
				}
				e = d;
				if (e > c)
				{
					e = c;
				}
				while (a != b)
				{
					if (a > b)
					{
						a = a - b;
					}
					else
					{
						b = b - a;
						rv = b;
						b = a;
						a = rv;
					}
					do
					{
						a = a / 2;
					} while (2 * (a / 2) == a);
				}
				rv = a * e;
			}


			return rv;
		}


		internal PaneIndexEnum PaneIndex
		{
			get
			{
				int rows = Rows.Frozen, cols = Columns.Frozen;
				if (rows > 0 && cols == 0) return PaneIndexEnum.HorizSplit;
				if (rows == 0 && cols > 0) return PaneIndexEnum.VertSplit;
				if (rows > 0 && cols > 0) return PaneIndexEnum.TwoSplit;
				return PaneIndexEnum.NoSplit;
			}
		}
		
		internal PaneEnum GetPane(int row, int col)
		{
			int topr = TopRow, leftc = LeftColumn;
			if (topr > 0 && leftc == 0)
			{ // split rows
				if (row >= topr) return PaneEnum.BottomLeft;
				return PaneEnum.TopLeft;

			}
			if (topr == 0 && leftc > 0)
			{ // split columns
				if (col >= leftc) return PaneEnum.TopRight;
				return PaneEnum.TopLeft;
			}
			if (topr > 0 && leftc > 0)
			{ // split both spaces
				if (row < topr && col < leftc) return PaneEnum.TopLeft;
				if (row < topr) return PaneEnum.TopRight;
				if (col < leftc) return PaneEnum.BottomLeft;
				return PaneEnum.BottomRight;
			}
			return PaneEnum.TopLeft;

		}
		internal PaneEnum GetPane(XLCellRange cr)
		{
			// The pane is decided by the range's bottom-right corner.
			return GetPane(cr.RowTo, cr.ColumnTo);
		}

		private static char[] _badSheetNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };

		internal int TopRow
		{
			get
			{
				int hmvis = 0;
				int colFrozen = Rows.Frozen;
				for (int i = 0; i < Rows.Frozen; i++)
				{
					if (_rows[i] != null && _rows[i].Visible == false) hmvis ++;
				}
				// When every frozen row is hidden, the first visible row is one past the split.
				if (colFrozen > 0 && hmvis == colFrozen) colFrozen++;
				return colFrozen;
			}
		}

		internal int LeftColumn
		{
			get
			{
				int hmvis = 0;
				int rowFrozen = Columns.Frozen;
				for (int i = 0; i < Columns.Frozen; i++)
				{
					if (_cols[i] != null && _cols[i].Visible == false) hmvis ++;
				}
				// This is the same rule as TopRow, applied to columns.
				if (rowFrozen > 0 && hmvis == rowFrozen) rowFrozen++;
				return rowFrozen;
			}
		}

		internal enum PaneIndexEnum : byte
		{
			TwoSplit,
			VertSplit,
			HorizSplit,
			NoSplit,
		}

		internal enum PaneEnum : byte 
		{
			TopLeft, TopRight, BottomLeft, BottomRight
		}

		[Flags]
		internal enum WindowSheetFlags : short
		{
			ShowFormulas	= 0x0001,
			ShowGridLines	= 0x0002,
			ShowHeaders		= 0x0004,
			FreezePanes		= 0x0008,
			ShowZeros		= 0x0010,
			AutoGridColor	= 0x0020,
			RightToLeft		= 0x0040,
			ShowOutline		= 0x0080,
			RemoveSplits	= 0x0100,
			Selected		= 0x0200,
			Displayed		= 0x0400,
			ShowPageBreaks	= 0x0800,
		}

		internal static WindowSheetFlags _defaultSheetFlags = WindowSheetFlags.ShowGridLines
			| WindowSheetFlags.ShowHeaders
			| WindowSheetFlags.ShowZeros
			| WindowSheetFlags.AutoGridColor
			| WindowSheetFlags.ShowOutline;
    }

}
