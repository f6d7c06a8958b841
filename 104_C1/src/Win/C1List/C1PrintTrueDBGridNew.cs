/*
 * Builds a printable C1PrintDocument from a C1List. The page area is worked out from the page
 * settings, the grid columns become RenderTable columns sized in percent or document units, and
 * each grid row becomes table cells holding text or image render objects. PrintTreeBuild drives
 * the process: it creates the document, lays out columns through SetAllColumns or PrintGridMulti,
 * and fills caption, header, data and footer rows, with _currow tracking the next table row. When
 * merged columns, group levels or a total-table tag need a look-ahead, a first pass only marks
 * repeated cells in the PCell array, and a second pass fills the table with row spans.
 */
namespace C1.Win.C1List
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Globalization;
	using System.Collections;
	using System.Collections.Generic;
	using C1.FenleVelClient;
	using C1.Win.C1List.ListBase;
	using C1.Win.C1List.Util;

	#region ** class PrintTrueDBGridNew
	/// <summary>
	/// Its methods share mutable fields such as _currow, _normalWidths, _parray and _fillAreaH, and
	/// they depend on being called in the order PrintTreeBuild uses: reset, column layout, PCell
	/// array, then row filling.
	/// </summary>
	internal class C1PrintTrueDBGridNew
	{
		// ** fields
		internal C1List          _grid;               // точка доступа к гриду
		internal PrintInfo       _printInfo;          // параметры печати

		private C1.FenleVelClient.C1PrintDocument _rootDoc;     // корневой документ
		/// <summary>
		/// Each fill method sets this to the cell it has just written. The page header and footer
		/// builders pass its current value as the parent to CreateTextImageElement.
		/// </summary>
		private TableCell        _confirmed_cell;     // скрепленная ячейка, на которую должен ссылаться следующий элемент

		/// <summary>
		/// _currow is the next RenderTable row to write and counts caption and header rows too.
		/// _currow_out is the grid data row last reported through CurRow.
		/// </summary>
		private int              _currow;             // текущая строка таблицы
		private int              _currow_out;         // текущая обработанная строка грида

		private bool             _isMultiV;           // вывод для режима multyGrig
		private bool             _gridHeadersExist;   // выведены заголовки сплитов
		private bool             _gridTableCaptionExist; // выведен заголовок грида
		private bool             _AllColHeaderExist = true; // выведены заголовки колонок

		private int              _RowCount;           // кол-во записей на принт

		private int              _pageH;              // полная высота области
		private int              _pageW;              // полная ширина области

		/// <summary>
		/// A value of -1 keeps grid row heights, 0 lets rows grow to their measured text, and a
		/// positive value caps that growth. InitParams sets it from VarRowHeight.
		/// </summary>
		private int              _maxrowheight;       // максимальная высота строки

		private int              _pagearHeight;       // фиксированная высота области
		private int              _pagefoorHeight;     // фиксированная высота области

		/// <summary>
		/// Holds one entry per printed column, in output order. Besides widths, each entry caches
		/// the current row's text and style; PrintVirtualRow and MaxTextRowHeight overwrite these
		/// before the fill loops read them.
		/// </summary>
		private List<NormalWidths> _normalWidths;     // размеры в нормальном режиме

		private System.Drawing.Image _checkImageOn;   // кеш для check - true
		private System.Drawing.Image _checkImageOff;  // кеш для check - false
		private System.Drawing.Image _opencloseImageOff;  // кеш для close
		private System.Drawing.Image _opencloseImageOn;   // кеш для open

		private System.Drawing.StringFormat _newsf;   // форматирование вывода
		private C1PrintProgress     _printprogress;   // прогресс бар
		private System.Drawing.Graphics _dc_screen;   // для измерения строк

		private int              _tabNo = 1;          // номер текущей таблицы
		private int              _tabCount;           // кол-во таблиц
		private int              _tablesCount = 1;    // номер горизонтальной части
		private int              _tablesCountLast;    // кол-во горизонтальных частей
		private int              _group_level;        // уровень группировки
		private int              _dpiPrinter;         // разрешение принтера
		private int              _dpiScreen;          // разрешение экрана

		private string[]         pageHeader;          // части верхнего колонтитула
		private string[]         pageFooter;          // части нижнего колонтитула

		/// <summary>
		/// While _fillAreaH is false the pass only measures and marks merges: caption, header, data
		/// and footer cells are not written.
		/// </summary>
		private bool             _fillAreaH = true;   // растягивать до нужной высоты
		private bool             _fillAreaW = true;   // растягивать до нужной ширины
		private double           _widthScale = 1;     // масштаб ширины колонок

		/// <summary>
		/// Each tag is a two-character sequence of a backslash and a letter, not a control
		/// character. Header text is split on _TAB1, and the other tags are replaced by
		/// parserHelper and ReplaceGridTags.
		/// </summary>
		private const string     _TAB1                = "\\t";
		private const string     _TAG_PAGENO          = "\\p";
		private const string     _TAG_PAGECOUNT       = "\\P";
		private const string     _TAG_PAGES           = "\\s";
		private const string     _TAG_PAGESCOUNT      = "\\S";
		private const string     _TAG_TABNO           = "\\g";
		private const string     _TAG_TABCOUNT        = "\\G";

		private const string     _TAG_WIDTH           = "%parent.width";
		private const string     _TAG_FRSTBOTTOM      = "0%parent.top";

		private const string     _NPREFIX             = "";
		/// <summary>
		/// Suffix that turns a document-unit number into a Unit string; for example, 600 becomes
		/// "600doc" for auto-width tables.
		/// </summary>
		private const string     _NDOC                = "doc";

		/// <summary>
		/// These names serve both as sentinel cell texts set by MultiStringUnit and as keys for the
		/// images CacheImage stores in the document dictionary.
		/// </summary>
		private const string     _OPEN                = ".GroupOpened.";
		private const string     _CLOSE               = ".GroupClosed.";
		private const string     _UNCHECK             = ".Unchecked.";
		private const string     _CHECK               = ".Checked.";

		/// <summary>
		/// Two-dimensional PCell array indexed by grid row and printed column. CreateVirtualRow
		/// creates it, PrintVirtualRow marks covered cells, and MergeRowVert turns the marks into
		/// row spans.
		/// </summary>
		private Array            _parray;
		private int              _totalParts;         // кол-во проходов для отчета
		private int              _curpart;            // текущий проход

		#region ** PCell
		/// <summary>
		/// Vertical merge state of one printed cell. _mergeCount is 1 for an ordinary cell, 0 for a
		/// cell covered by the one above it, and larger than 1 for the top cell of a span of that
		/// many rows.
		/// </summary>
		private struct PCell
		{
			public int _mergeCount;
			public int _height;
			public PCell(int m, int h)
			{
				_mergeCount = m;
				_height = h;
			}
		}
		#endregion

		#region ** NormalWidths
		/// <summary>
		/// Layout and per-row data of one printed column. In normal view _printDc is the column
		/// width in document units; in multiple-lines view it holds the right edge of the column on
		/// its line.
		/// </summary>
		private struct NormalWidths
		{
			public int       _split;     // номер сплита
			public int       _col;       // номер колонки в сплите
			public int       _gridW;     // ширина ячейки в '
			public double    _printW;    // ширина ячейки для принта в %
			public double    _printL;    // позиция над ячейкой, в' %
			public int       _printDc;   // ширина для принта в дискрет '
			public int       _horzpart;  // номер горизонтальной части

			public string    _cellText;  // данные ячейки
			public Style     _style;     // стиль ячейки
			public string    _dictName;  // имя дополнительного изображения в Dictionary

			public bool      _merged;    // ячейка слита
			public bool      _borderTop; // рисовать верхнюю границу
			public bool      _cellborder;// рисовать границу ячейки
			/// <summary>
			/// Number of RenderTable columns the cell spans. SetAllColumns sets it to 1, and
			/// PrintGridMulti computes it from the shared column edges.
			/// </summary>
			public int       _mergeLong; // кол-во сливаемых строк
		}
		#endregion

		#region ** enum PrintWork
		private enum PrintWork
		{
			InProcessPrint              = 0,       // печатать только текущую строку
			OuterPrintFull              = 1,       // печатать все 
			OuterPrintPortion           = 2,       // печатать часть от страницы
		}
		#endregion

		#region ** enum PrintBreak
		private enum PrintBreak
		{
			bNone			= 0,
			bOneRowInMulti	= 1,
			bFormRow		= 2,
			bFormCol		= 3,
			bInvertedCol	= 4,
			bInvertedRow	= 5,
			bNormalRow		= 6,
			bNormalCol		= 7,
			bGroupRow		= 8,
			bGroupCol		= 9,
		}
		#endregion

		// ** initialization / finalization
		public C1PrintTrueDBGridNew(C1List grid) : this(grid, grid.PrintInfo)
		{
		}
		/// <summary>
		/// Measures the printable area once. Paper size and margins from the page settings, in
		/// hundredths of an inch, are converted to document units; width and height are swapped for
		/// landscape before the margins are subtracted, and the results are stored in _pageW and
		/// _pageH.
		/// </summary>
		private C1PrintTrueDBGridNew(C1List grid, PrintInfo _printInfo)
		{
			this._grid     = grid;
			this._printInfo= _printInfo;

			// measure string
			if (_dc_screen == null)
				_dc_screen = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero); 	

			this._dpiScreen = (int)_dc_screen.DpiX;
			
			// The printer's vertical resolution is read only when the printer settings are valid;
			// otherwise the screen dpi is used.
			if (_grid.PrintInfo.PageSettings.PrinterSettings.IsValid)
			{
				_dpiPrinter  = _grid.PrintInfo.PageSettings.PrinterResolution.Y;
			}
			else
			{
				_dpiPrinter  = this._dpiScreen;
			}

			this.InitImages();
			this.InitPageHeaderFooter();

			// вычислим размеры печатного поля
			try
			{
				int paper_width  = convert_valueX(_printInfo.PageSettings.PaperSize.Width);
				int paper_height = convert_valueX(_printInfo.PageSettings.PaperSize.Height);
				if (_printInfo.PageSettings.Landscape)
				{
					// The swap makes _pageW follow the printed orientation instead of the paper's
					// portrait width.
					int temp = paper_width;
					paper_width  = paper_height;
					paper_height = temp;
				}

				paper_width  -= convert_valueX(_printInfo.PageSettings.Margins.Left + _printInfo.PageSettings.Margins.Right);
				paper_height -= convert_valueX(_printInfo.PageSettings.Margins.Top  + _printInfo.PageSettings.Margins.Bottom);

				_pageW = paper_width;
				_pageH = paper_height;
			}
			catch
			{
				// If reading the paper size throws, an A4 sheet is assumed and the same four
				// margins are subtracted from it.
				System.Drawing.Printing.PaperSize paper1 = GetA4PaperSize();
				_pageW = convert_valueX(paper1.Width  - (int)_printInfo.PageSettings.Margins.Left - (int)_printInfo.PageSettings.Margins.Right );
				_pageH = convert_valueX(paper1.Height - (int)_printInfo.PageSettings.Margins.Top - (int)_printInfo.PageSettings.Margins.Bottom);
			}
		}

		/// <summary>
		/// Releases the screen Graphics created in the constructor.
		/// </summary>
		~C1PrintTrueDBGridNew()
		{
			_dc_screen.Dispose();
		}
		/// <summary>
		/// Only resets the column list, string format, row count, counters and row-height mode; it
		/// builds nothing.
		/// </summary>
		public void Initialize()
		{
			this.InitParams();
		}
		/// <summary>
		/// Построение отчетной страницы
		/// </summary>
		public C1.FenleVelClient.C1PrintDocument PrintTreeBuild(C1PrintProgress progressDlg, int maxCols = int.MaxValue, int maxRows = int.MaxValue)
		{
			// The progress dialog may be null, in which case CurRow skips progress updates and
			// cancel checks.
			_printprogress = progressDlg;

			// InitParams must run before the header and footer heights are set, because it sets
			// both of them to zero.
			InitParams();

			_pagearHeight         = convert_valueX(_printInfo.PageHeaderHeight);		// колонтитулы
			_pagefoorHeight       = convert_valueX(_printInfo.PageFooterHeight);

			_isMultiV               = false;				        // текущий режим печати

			// A measure-only first pass is needed when HasSUMCount finds a total-table tag or
			// merged or grouped columns; _fillAreaH then stays false until that pass ends.
			_fillAreaH				= !HasSUMCount();
			_fillAreaW				= _fillAreaH;

			_grid.m_views.ResetCurrentView(_grid.Splits[0]);
			// The document is created once and reused, and later calls clear it. The "@@@[" and
			// "]@@@" parens are what ReplaceGridTags wraps tag names in.
			if (_rootDoc == null)
			{
				_rootDoc = new C1.FenleVelClient.C1PrintDocument();
				_rootDoc.CreationDpi = GraphicsUtils.ScreenDpiX;
				_rootDoc.TagOpenParen = "@@@[";
				_rootDoc.TagCloseParen = "]@@@";
			}
			else
				_rootDoc.Clear();
			
			_rootDoc.PageLayout.PageSettings = new C1PageSettings();
			ConvertPageSettings(_rootDoc.PageLayout.PageSettings, _printInfo.PageSettings);

			RenderTable  roottable     = ViewTreeRoots();                      // create RenderTable
			roottable.Clip = false;

			SetAllColumns(roottable);

			// SetAllColumns has to run first, because the PCell array is sized by the number of
			// printed columns it produces.
			CreateVirtualRow();

			// One pass is used when no look-ahead is needed, otherwise two. The pass number and
			// count feed the progress text through CurRow.
			int ttpart = _fillAreaH ? 1 : 2;

			InitTotalParts(ttpart);
			
			for (int currenttpart = 1; currenttpart <= ttpart; currenttpart++)
			{
				InitCurrentTotalParts(currenttpart);
				// Only a filling pass resets the row counters, converts the first pass's marks
				// into spans with MergeRowVert, and builds the page header and footer. Because of
				// this, parserHelper sees the _tabCount left by the first pass.
				if (_fillAreaH == true)
				{
					InitVals();
					MergeRowVert(0, _RowCount-1);

					_rootDoc.DefaultUnit = UnitTypeEnum.Document;
					if (_printInfo.PageHeader != "" || _printInfo.OwnerDrawPageHeader == true)
						_rootDoc.PageLayout.PageHeader = PageHeaderToRender();

					if (_printInfo.PageFooter != "" || _printInfo.OwnerDrawPageFooter == true)
						_rootDoc.PageLayout.PageFooter = PageFooterToRender();
				}

				// MultipleLines sets _isMultiV so that parserHelper maps the horizontal page tags
				// to fixed values.
				switch (_grid.DataView)
				{
					case DataViewEnum.Normal      : PrintGridNormal(roottable);     break;
                    case DataViewEnum.MultipleLines: _isMultiV = true; PrintGridMulti(roottable); break;
				}
				// After every pass _fillAreaH becomes true, so a second pass always fills the
				// table.
				_tabCount = _tabNo;
				_fillAreaH = true;
			}

			// When the export format has limits, extra columns and rows are deleted from the end
			// of the table and a warning names what was cut. For example, 300 columns with maxCols
			// 256 deletes the 44 columns from index 256 on.
			if (roottable.Cols.Count > maxCols || roottable.Rows.Count > maxRows)
			{
				string message = "";

				if (roottable.Cols.Count > maxCols && roottable.Rows.Count > maxRows)
					message =
						"The document contains more rows and columns than supported in the selected format. " + 
						"\n\nAdditional rows and columns were not saved.";
				else if (roottable.Cols.Count > maxCols)
					message =
						"The document contains more columns than supported in the selected format. " + 
						"\n\nAdditional columns were not saved.";
				else if (roottable.Rows.Count > maxRows)
					message =
						"The document contains more rows than supported in the selected format. " + 
						"\n\nAdditional rows were not saved.";

				if (roottable.Cols.Count > maxCols)
					roottable.Cols.Delete(maxCols, roottable.Cols.Count - maxCols);

				if (roottable.Rows.Count > maxRows)
					roottable.Rows.Delete(maxRows, roottable.Rows.Count - maxRows);

				MessageBox.Show(_grid, message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			
			// The table joins the document body only after all passes and any truncation are done.
			_rootDoc.Body.Children.Add(roottable);
			return _rootDoc;
		}
		/// <summary>
		/// Замена тегов на значение
		/// </summary>
		public static string ReplaceGridTags(C1.FenleVelClient.C1PrintDocument doc, string text)
		{
			// Maps each grid tag to the document's tag syntax. With the parens set in
			// PrintTreeBuild, "Page \p of \P" becomes "Page @@@[PageNo]@@@ of @@@[PageCount]@@@",
			// and \s, \S, \g and \G become PageX, PageXCount, PageY and PageYCount.
			string opentag  = doc.TagOpenParen;
			string closetag = doc.TagCloseParen;

			text = text.Replace(_TAG_PAGENO		, string.Format("{0}PageNo{1}"		, opentag, closetag));
			text = text.Replace(_TAG_PAGECOUNT	, string.Format("{0}PageCount{1}"	, opentag, closetag));
			text = text.Replace(_TAG_PAGES		, string.Format("{0}PageX{1}"		, opentag, closetag));
			text = text.Replace(_TAG_PAGESCOUNT	, string.Format("{0}PageXCount{1}"	, opentag, closetag));
			text = text.Replace(_TAG_TABNO		, string.Format("{0}PageY{1}"		, opentag, closetag));
			text = text.Replace(_TAG_TABCOUNT	, string.Format("{0}PageYCount{1}"	, opentag, closetag));
			return text;
		}
		// ** private
		int CurRow
		{
			get { return _currow_out; }
			// Each assignment sets the progress text to row value+1 of RowCount, adding the pass
			// number when there are two passes. It then pumps window messages so the dialog can
			// react, and throws PrintCancelException when cancel was clicked, which aborts the
			// build from inside the row loops.
			set
			{
				_currow_out = value;
				if (_printprogress != null)
				{
					string parts = "";
					if  (_totalParts > 1)
						parts = " " + string.Format(Localization.Strings.Pass, _curpart, _totalParts);
					
					_printprogress.TxtPrinting = string.Format(Localization.Strings.ProcessingRow, CurRow + 1, RowCount) + parts;
						
					Application.DoEvents();
					if (_printprogress.CancelClicked)
					{
						throw new PrintCancelException();
					}
				}
			}
		}
		private void InitTotalParts(int parts)
		{
			_totalParts = parts;
		}
		private void InitCurrentTotalParts(int curparts)
		{
			_curpart = curparts;
		}
		private int RowCount { get { return _RowCount; }}
		
		/// <summary>
		/// With a valid printer, the page settings are copied as they are. Otherwise a custom or
		/// unknown paper kind gets its size and margins set directly in hundredths of an inch, with
		/// width and height swapped for landscape. A known kind keeps its own size, takes the
		/// landscape flag, and only has its margins converted into the units of Width.
		/// </summary>
		private void ConvertPageSettings(C1PageSettings crizPageSettings, System.Drawing.Printing.PageSettings srcPageSettings)
		{
			if (srcPageSettings != null && srcPageSettings.PrinterSettings.IsValid)
			{
				crizPageSettings.FromPageSettings(srcPageSettings);
			}
			else
			{
				crizPageSettings.UsePrinterPaperSize = false;
				
				System.Drawing.Printing.PaperSize paper_size = srcPageSettings.PaperSize;
				System.Drawing.Printing.Margins paper_margins = srcPageSettings.Margins;
				bool paper_landscape = srcPageSettings.Landscape;
			
				if (paper_size.Kind == System.Drawing.Printing.PaperKind.Custom || C1PageSettings.GetPaperSizeInfo(paper_size.Kind) == null)
				{
					crizPageSettings.PaperKind		= System.Drawing.Printing.PaperKind.Custom;
					crizPageSettings.LeftMargin		= new Unit(paper_margins.Left,   UnitTypeEnum.InHs);
					crizPageSettings.TopMargin		= new Unit(paper_margins.Top,    UnitTypeEnum.InHs);
					crizPageSettings.RightMargin	= new Unit(paper_margins.Right,  UnitTypeEnum.InHs);
					crizPageSettings.BottomMargin	= new Unit(paper_margins.Bottom, UnitTypeEnum.InHs);
					if (paper_landscape)
					{
						crizPageSettings.Height	= new Unit(paper_size.Width,  UnitTypeEnum.InHs);
						crizPageSettings.Width	= new Unit(paper_size.Height, UnitTypeEnum.InHs);
					}
					else
					{
						crizPageSettings.Width	= new Unit(paper_size.Width,  UnitTypeEnum.InHs);
						crizPageSettings.Height	= new Unit(paper_size.Height, UnitTypeEnum.InHs);
					}
					return;
				}

				crizPageSettings.Landscape = paper_landscape;
				crizPageSettings.PaperKind = paper_size.Kind;
				UnitTypeEnum uniType = crizPageSettings.Width.Units;
				crizPageSettings.LeftMargin = new Unit(Utils.ConvertUnits(paper_margins.Left,   UnitTypeEnum.InHs,
						uniType,  0,0), uniType);
				crizPageSettings.TopMargin = new Unit(Utils.ConvertUnits(paper_margins.Top,    UnitTypeEnum.InHs,
						uniType,  0,0), uniType);
				crizPageSettings.RightMargin = new Unit(Utils.ConvertUnits(paper_margins.Right,  UnitTypeEnum.InHs,
						uniType,  0,0), uniType);
				crizPageSettings.BottomMargin = new Unit(Utils.ConvertUnits(paper_margins.Bottom, UnitTypeEnum.InHs,
						uniType,  0,0), uniType);
			}
		}
		/// <summary>
		/// Multiplying 210 by 297 millimetres by 3.937 gives the hundredths of an inch that
		/// PaperSize uses, about 827 by 1169 after rounding.
		/// </summary>
		private System.Drawing.Printing.PaperSize GetA4PaperSize()
		{
			return new System.Drawing.Printing.PaperSize("A4", (int) Math.Round(210.0 * 3.93700787401575), (int) Math.Round(297.0 * 3.93700787401575));
		}
		/// <summary>
		/// Resets the per-build state: the column list, a fresh top-left StringFormat for measuring
		/// (with NoWrap when wrapping is off), the row count, the row counters and the row-height
		/// mode.
		/// </summary>
		private void InitParams()
		{
			// экземпляр для рисования строки
			if (_normalWidths == null)
				_normalWidths = new List<NormalWidths>();
			else
				_normalWidths.Clear();

			_newsf = new StringFormat();				
			_newsf.Alignment = StringAlignment.Near;
			_newsf.LineAlignment = StringAlignment.Near;

			PrintInfo.WrapTextEnum wrap = _printInfo.WrapText;
			if (wrap == PrintInfo.WrapTextEnum.NoWrap)
				_newsf.FormatFlags |= StringFormatFlags.NoWrap;

			// CheckParameters runs before the row-height switch below, so NoWrap has already
			// forced LikeGrid by the time the switch reads VarRowHeight.
			_RowCount = _grid.getMaxRows();

			CheckParameters();

			InitVals();
			
			switch (_printInfo.VarRowHeight)
			{
				case PrintInfo.RowHeightEnum.LikeGrid:
					_maxrowheight = -1;
					break;
				case PrintInfo.RowHeightEnum.StretchToMax:
					// MaxRowHeight is taken as hundredths of an inch and converted to document
					// units.
					_maxrowheight = convert_valueX(_printInfo.MaxRowHeight);
					break;
				case PrintInfo.RowHeightEnum.StretchToFit:
					_maxrowheight = 0;
					break;
			}

			// Header and footer heights are cleared here. PrintTreeBuild sets them again
			// afterwards, while ViewTreeGrid leaves them at zero.
			_pagearHeight     = 0;
			_pagefoorHeight   = 0;
		}

		//**CHECK PARAMETHERS
		private void CheckParameters()
		{
			// Writes back into the grid's PrintInfo: StretchToMax with no limit gets a limit of 30
			// hundredths of an inch, and NoWrap turns any row-height mode into LikeGrid.
			if (_printInfo.VarRowHeight == PrintInfo.RowHeightEnum.StretchToMax && _printInfo.MaxRowHeight == 0)
				_printInfo.MaxRowHeight = 30;

			if (_printInfo.WrapText == PrintInfo.WrapTextEnum.NoWrap)
				_printInfo.VarRowHeight = PrintInfo.RowHeightEnum.LikeGrid;
		}

		/// <summary>
		/// Resets the table row, horizontal part and table number before a filling pass starts
		/// writing from row 0.
		/// </summary>
		private void InitVals()
		{
			_tabNo       = 1;
			_tablesCount = 1;
			_currow      = 0;
		}
		/// <summary>
		/// Fonts not sized in points are rebuilt in points with the same family and SizeInPoints,
		/// using the constructor that takes no style. Null stays null.
		/// </summary>
		private Font ConvertFont(Font value)
		{
			if (value != null)
			{
				if (value.Unit == GraphicsUnit.Point)
					return value;
				return new Font(value.FontFamily.Name, value.SizeInPoints, GraphicsUnit.Point);
			}
			return null;
		}
		/// <summary>
		/// Returns true when a font is given and the target style has no font or a different one,
		/// so ApplyStyle only sets fonts that change something.
		/// </summary>
		private bool HasCurFont(Font currentFont, C1.FenleVelClient.Style _style)
		{
			if (currentFont != null)
			{
				Font _font = _style.Font;
				if (_font == null || !_font.Equals(currentFont))
					return true;
			}
			return false;
		}
		/// <summary>
		/// True for FitIntoArea in normal view without repeated column footers, and always true in
		/// multiple-lines view.
		/// </summary>
		private bool FitToPage()
		{
			return ((
				_printInfo.PageBreak == PrintInfo.PageBreaksEnum.FitIntoArea &&
				_grid.DataView == DataViewEnum.Normal && 
				_printInfo.RepeatColumnFooters == false ) || _grid.DataView == DataViewEnum.MultipleLines);
		}
		/// <summary>
		/// Header and footer text is split into its three parts once, at construction.
		/// </summary>
		private void InitPageHeaderFooter()
		{
			pageHeader	= convert_headReplace(_printInfo.PageHeader);
			pageFooter	= convert_headReplace(_printInfo.PageFooter);
		}
		// преобразование текста верхнего колонтитула
		private static string[] convert_headReplace(string _in_text)
		{
			// Splits on the two-character _TAB1 separator. "A\tB\tC" gives A, B, C; "A\tB" gives
			// A, B and empty; "A" gives A and two empty parts. Anything after the second
			// separator, further separators included, goes into the third part.
			string[] str = new string[3]{"", "", ""};
			int			pos;

			pos = _in_text.IndexOf(_TAB1);
			if (pos >= 0)
			{
				if (pos > 0)
					str[0] = _in_text.Substring(0, pos);

				_in_text = _in_text.Substring(pos + _TAB1.Length);
				pos = _in_text.IndexOf(_TAB1);
				if (pos >= 0)
				{
					if (pos > 0)
						str[1] = _in_text.Substring(0, pos);

					str[2] = _in_text.Substring(pos + _TAB1.Length);
				}
				else
					str[1] = _in_text;

			}
			else
				str[0] = _in_text;

			return str;
		}

		private void InitImages()
		{
			// Both check images are 13 by 13 flat check boxes drawn with ControlPaint; only the
			// Checked state differs.
			System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, 13, 13);
			_checkImageOn = new System.Drawing.Bitmap(13, 13);			
			using (System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(_checkImageOn))
				System.Windows.Forms.ControlPaint.DrawCheckBox(g1, r, System.Windows.Forms.ButtonState.Checked  | System.Windows.Forms.ButtonState.Flat);
			
			_checkImageOff = new System.Drawing.Bitmap(13, 13);			
			using (System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(_checkImageOff))
				System.Windows.Forms.ControlPaint.DrawCheckBox(g1, r, System.Windows.Forms.ButtonState.Flat);

			_opencloseImageOn = new System.Drawing.Bitmap(13, 13);
			// The open and close images come from the grid's resources.
			_opencloseImageOn = (System.Drawing.Bitmap)this._grid.m_resources[ImageResourcesEnum.Open];
				
			_opencloseImageOff = new System.Drawing.Bitmap(13, 13);
			_opencloseImageOff = (System.Drawing.Bitmap)this._grid.m_resources[ImageResourcesEnum.Close];
		}

		private void CacheImage(string dictName)
		{
			// Each name is added to the document dictionary at most once. Names other than the
			// four constants are ignored.
			if (_rootDoc.Dictionary.IndexOfName(dictName) == -1)
			{
				if (dictName == _CHECK)
				{
					_rootDoc.Dictionary.Add(new C1.FenleVelClient.DictionaryImage(_CHECK, _checkImageOn));
				}
				else if (dictName == _UNCHECK)
				{
					_rootDoc.Dictionary.Add(new C1.FenleVelClient.DictionaryImage(_UNCHECK, _checkImageOff));
				}
				else if (dictName == _OPEN)
				{
					_rootDoc.Dictionary.Add(new C1.FenleVelClient.DictionaryImage(_OPEN, _opencloseImageOn));
				}
				else if (dictName == _CLOSE)
				{
					_rootDoc.Dictionary.Add(new C1.FenleVelClient.DictionaryImage(_CLOSE, _opencloseImageOff));
				}
			}	

		}
		// создание первого таблицы перед печатью
		private RenderTable ViewTreeRoots()
		{
			// Creates the top table and sets its width. FitIntoArea and multiple-lines view use
			// the full parent width; other page-break modes use auto width with horizontal
			// splitting, stretching all columns or the last one on each page when FillAreaWidth
			// asks for it.
			RenderTable roottable = new RenderTable(_rootDoc);
    
            switch (_grid.DataView)
			{
			    case DataViewEnum.Normal:
			        PrintInfo.PageBreaksEnum pagebreaks = _printInfo.PageBreak;
			        if (pagebreaks == PrintInfo.PageBreaksEnum.FitIntoArea)
					    roottable.Width = new Unit("100%parent");
			        else
			        {
						roottable.Width = "auto";
						roottable.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
						switch (_printInfo.FillAreaWidth)
						{
							case PrintInfo.FillEmptyEnum.ExtendAll:
								roottable.StretchColumns = StretchTableEnum.AllVectors; break;

							case PrintInfo.FillEmptyEnum.ExtendLast:
								roottable.StretchColumns = StretchTableEnum.LastVectorOnPage; break;
						}
							
			        }
			        break;
                case DataViewEnum.MultipleLines:
                    roottable.Width = new Unit("100%parent");
			        break;
            }
			
			// The table font is normalized to points, and cells later override only what differs
			// from it, through ApplyStyle.
			roottable.Style.Font = ConvertFont(_grid.Style.Font);
			roottable.Style.GridLines.All = LineDef.Default;
			// Cell padding defaults to 5 document units on every side; ApplyStyle overrides the
			// sides where the grid style has non-zero padding.
			roottable.SellaRex.Padding.All = "5doc";

			switch (_printInfo.WrapText)
			{
				case PrintInfo.WrapTextEnum.NoWrap:
					roottable.Style.WordWrap = false; break;  // обрезка
				case PrintInfo.WrapTextEnum.Wrap:
					roottable.Style.WordWrap = true; break;   // перенос
				case PrintInfo.WrapTextEnum.LikeColumn: break; // из колонки
			}
			
			roottable.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Left;
			roottable.Style.TextAlignVert = C1.FenleVelClient.AlignVertEnum.Top;

			// распечатываем фон и цвета для гравного объекта грида
			if (_printInfo.UseGridColors == true)
			{
				roottable.Style.TextColor = _grid.Style.ForeColor;
				roottable.Style.BackColor = _grid.Style.BackColor;
			}
			return roottable;
		}
		
		/// <summary>
		/// Sum of all fixed, non-data heights in document units: page header and footer, plus in
		/// normal view the grid caption, split caption, column header and column footer.
		/// PrintVirtualRow subtracts it from the page height to cap a row.
		/// </summary>
		private int HeaderHeight()
		{
			int height = _pagearHeight + _pagefoorHeight;
		
            switch (_grid.DataView)
			{
				case DataViewEnum.Normal:
					height += convert_value(_grid.CaptionHeight +
						_grid.m_views.CurrentView._nCaptionHeight +
						_grid.m_views.CurrentView._nColHeaderHeight +
						_grid.m_views.CurrentView._nColFooterHeight);
					break;
				case DataViewEnum.MultipleLines:
					MultipleLinesView vector2 = (MultipleLinesView)_grid.m_views.CurrentView;
					height += convert_value(_grid.CaptionHeight);
					break;
            }
			return height;
		}
		
		/// <summary>
		/// The width is converted back to pixels because measuring uses the screen Graphics. The
		/// result is a pixel height plus 2, which callers convert with convert_value.
		/// </summary>
		private int Measure(string text, Font font, int _in_width)
		{
			SizeF measuresize = new SizeF(ConvertValueBack(_in_width), 0);
			return (int)this._dc_screen.MeasureString(text, font, measuresize, this._newsf).Height + 2;
		}

		/// <summary>
		/// Returns the measured pixel width of the string plus half the font size in points.
		/// </summary>
		private int PixelToDiscrete(string _st, Font _font, int _l)
		{
			SizeF measuresize = new SizeF(ConvertValueBack(_l), 0);
			return (int)(this._dc_screen.MeasureString(_st, _font, measuresize, this._newsf).Width + _font.SizeInPoints / 2f);
		}        

		/// <summary>
		/// Turns a raw cell value into what the print shows. CheckBox values are lowercased and
		/// mapped to a sentinel: "false", "0", "no" and empty give _UNCHECK, anything else _CHECK,
		/// so "Yes" prints checked. RadioButton leaves the text alone. Other presentations use the
		/// translated display value: an image becomes the foreground image, and its text is cleared
		/// unless AnnotatePicture is set.
		/// </summary>
		private void MultiStringUnit(C1DisplayColumn vector, ref string _in_text, ref Style _in_style)
		{
            PresentationEnum pens = vector.DataColumn.ValueItems.Presentation;
            object o = null;
            ValueItem vi = vector.DataColumn.ValueItems.TranslateValue(_in_text);
			if (vi != null)
			{
                o = vi.DisplayValue;
            }
            else
            {
                o = _in_text;
            }
			switch (pens)
            {
			    case PresentationEnum.CheckBox:
                    if (o is string)
                    {
                        _in_text = ((string)o).ToLower();
                    }
                    else
                        _in_text = _in_text.ToLower();

					if (_in_text == "false" || _in_text == "0" || 
                        _in_text == "" || _in_text == "no")
					    _in_text = _UNCHECK;
					else 
                        _in_text = _CHECK;
                    break;
			    case PresentationEnum.RadioButton:
                    break;
			    default:
                    if (o is Image)
                    {
			            _in_style.ForegroundImage = (Image)o;
                        if (!vector.DataColumn.ValueItems.AnnotatePicture)
                        {
                            _in_text = "";
                            _in_style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.PictureOnly;
                        }
                    }
                    else if (o is string)
                    {
                        _in_text = (string)o;
                    }

                    break;
            }
		}
		// возвращает верхнюю границу для строки, -1 - не нэйдено
		private int FindNextRow(int row)
		{
			// Returns the index of the first entry after row whose _horzpart differs, or the list
			// count if there is none. With parts 0, 0, 1 and row 0 the result is 2; an empty list
			// gives -1.
			if (_normalWidths.Count == 0)
				return -1;

			int nextrow = row;
			int curpart = _normalWidths[nextrow]._horzpart;
			while (nextrow < _normalWidths.Count && curpart == _normalWidths[nextrow]._horzpart)
				nextrow++;

			return nextrow;
		}
		
		/// <summary>
		/// Empty text is returned as it is. In multiple-lines view \s and \S become 1 and \g and \G
		/// become the page tags; otherwise they take the current counters. The "#p$" prefix tells
		/// CreateTextImageElement to convert the remaining tags and strip the prefix.
		/// </summary>
		private string parserHelper(string text)
		{
			if  (text.Length == 0)
				return text;

            string result = text;
            if (_isMultiV)
            {
                result = result.Replace(_TAG_PAGES		, "1");
                result = result.Replace(_TAG_PAGESCOUNT	, "1");
                result = result.Replace(_TAG_TABNO		, _TAG_PAGENO);
                result = result.Replace(_TAG_TABCOUNT	, _TAG_PAGECOUNT);
            }
            else
            {
                result = result.Replace(_TAG_PAGES		, _tablesCount.ToString());
                result = result.Replace(_TAG_PAGESCOUNT	, _tablesCountLast.ToString());
                result = result.Replace(_TAG_TABNO		, _tabNo.ToString());
                result = result.Replace(_TAG_TABCOUNT	, _tabCount.ToString());
            }

            result = "#p$" + result;
			return result;
		}

		/// <summary>
		/// Acts only when some border is wider than 1 pixel; it then clears all borders and redraws
		/// each wider side in points at screen dpi. For example, 2 pixels at 96 dpi gives "1.50pt",
		/// always with a dot as the decimal separator.
		/// </summary>
		private void applyStyle(IStyleOwner vector, Style cwStyle)
		{
			Color _pencolor = Color.Black;
			if (cwStyle.Borders.Top > 1 || cwStyle.Borders.Right > 1 || cwStyle.Borders.Bottom > 1 || cwStyle.Borders.Left > 1)
			{
				if (!cwStyle.Borders.Color.IsEmpty) 
					_pencolor = cwStyle.Borders.Color;
							
				System.Globalization.NumberFormatInfo	nfi;
				nfi = new System.Globalization.NumberFormatInfo();
				nfi.NumberDecimalSeparator = ".";
				string retvalue;

				vector.Style.Borders.All = LineDef.Empty;

				if (cwStyle.Borders.Top > 1)
				{
					double LineWidth = Utils.ConvertUnits(cwStyle.Borders.Top, UnitTypeEnum.Pixel, UnitTypeEnum.Point, this._dpiScreen, 0.0f);
					retvalue = LineWidth.ToString("f", nfi) + "pt";
					vector.Style.Borders.Top = new LineDef(retvalue, _pencolor);
				}

				if (cwStyle.Borders.Right > 1)
				{
					double LineWidth = Utils.ConvertUnits(cwStyle.Borders.Right, UnitTypeEnum.Pixel, UnitTypeEnum.Point, this._dpiScreen, 0.0f);
					retvalue = LineWidth.ToString("f", nfi) + "pt";
					vector.Style.Borders.Right = new LineDef(retvalue, _pencolor);
				}

				if (cwStyle.Borders.Bottom > 1)
				{
					double LineWidth = Utils.ConvertUnits(cwStyle.Borders.Bottom, UnitTypeEnum.Pixel, UnitTypeEnum.Point, this._dpiScreen, 0.0f);
					retvalue = LineWidth.ToString("f", nfi) + "pt";
					vector.Style.Borders.Bottom = new LineDef(retvalue, _pencolor);
				}

				if (cwStyle.Borders.Left > 1)
				{
					double LineWidth = Utils.ConvertUnits(cwStyle.Borders.Left, UnitTypeEnum.Pixel, UnitTypeEnum.Point, this._dpiScreen, 0.0f);
					retvalue = LineWidth.ToString("f", nfi) + "pt";
					vector.Style.Borders.Left = new LineDef(retvalue, _pencolor);
				}
			}
		}

		// проверка использования при вычислении группам и тоталам (при условии, что они один вызов) 
		private bool HasSUMCount()
		{
			// Look-ahead is needed only in normal view, when the page header or footer uses the \G
			// total-table tag or when HasGroupTotals finds a merged or grouped column.
			bool ret = (_grid.DataView == DataViewEnum.Normal);
            if (ret)
            {
    			ret = (_printInfo.PageHeader != "" && _printInfo.PageHeader.IndexOf(_TAG_TABCOUNT) >= 0) ||
						(_printInfo.PageFooter != "" && _printInfo.PageFooter.IndexOf(_TAG_TABCOUNT) >= 0);

    			ret = ret || HasGroupTotals();
            }
			return ret;
		}
		// проверка источника данных на использование групп и тоталов
		private bool HasGroupTotals()
		{
			// Scans the visible columns of every split when PrintHorizontalSplits is set,
			// otherwise only split 0. It returns true if any column merges or has a data level
			// above 0, and records the deepest level in _group_level.
			int coun = 1;
			_group_level = 0;
			bool found = false;
			
			if (_grid.PrintInfo.PrintHorizontalSplits)
				coun = _grid.Splits.ColCount;
			
			for (int i = 0; i < coun; ++i)
			{
				for (int j = 0; j < _grid.Splits[i].DisplayColumns.Count; ++j)
				{
				
					if (_grid.Splits[i].DisplayColumns[j].Visible == true)
					{
						if ((_grid.Splits[i].DisplayColumns[j].Merge == true ||
							_grid.Splits[i].DisplayColumns[j].DataColumn.Level > 0))
						{
							found = true;
							if (_group_level < _grid.Splits[i].DisplayColumns[j].DataColumn.Level)
								_group_level = _grid.Splits[i].DisplayColumns[j].DataColumn.Level;
						}
					}
				}
			}
			return found;
		}
		private void ApplyStyle(IStyleOwner _cwObject, Style _cwStyle, C1.FenleVelClient.Style vector2)
		{
			// Colors are copied only with UseGridColors, and only where they differ from the
			// parent style, so cells inherit unchanged values.
			if (_printInfo.UseGridColors == true)
			{
				if (vector2.TextColor != _cwStyle.ForeColor)
					_cwObject.Style.TextColor = _cwStyle.ForeColor;

				if (vector2.BackColor != _cwStyle.BackColor)
					_cwObject.Style.BackColor = _cwStyle.BackColor;
			}
			
			// The font is converted to points before it is compared with the parent's font.
			_cwStyle.Font = ConvertFont(_cwStyle.Font);
			if (HasCurFont(_cwStyle.Font, vector2))
				_cwObject.Style.Font = _cwStyle.Font;

			// распечатываем окантовку и фон если задано в стиле
			if (_cwStyle.BackgroundImage != null)
			{
				_cwObject.Style.BackgroundImage = _cwStyle.BackgroundImage;
				switch (_cwStyle.BackgroundPictureDrawMode)
				{
					case BackgroundPictureDrawModeEnum.Center:
						_cwObject.Style.BackgroundImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
						_cwObject.Style.BackgroundImageAlign.AlignVert = ImageAlignVertEnum.Center;
						_cwObject.Style.BackgroundImageAlign.BestFit = false;
						_cwObject.Style.BackgroundImageAlign.KeepAspectRatio = true;
						_cwObject.Style.BackgroundImageAlign.StretchHorz = false;
						_cwObject.Style.BackgroundImageAlign.StretchVert = false;
						_cwObject.Style.BackgroundImageAlign.TileHorz = false;
						_cwObject.Style.BackgroundImageAlign.TileVert	= false;
						break;

					case BackgroundPictureDrawModeEnum.Stretch:
						_cwObject.Style.BackgroundImageAlign.AlignHorz = ImageAlignHorzEnum.Left;
						_cwObject.Style.BackgroundImageAlign.AlignVert = ImageAlignVertEnum.Top;
						
						_cwObject.Style.BackgroundImageAlign.BestFit = false;
						_cwObject.Style.BackgroundImageAlign.KeepAspectRatio = false;
						_cwObject.Style.BackgroundImageAlign.StretchHorz = true;
						_cwObject.Style.BackgroundImageAlign.StretchVert = true;
						_cwObject.Style.BackgroundImageAlign.TileHorz = false;
						_cwObject.Style.BackgroundImageAlign.TileVert	= false;
						break;

					case BackgroundPictureDrawModeEnum.Tile:
						_cwObject.Style.BackgroundImageAlign.AlignHorz = ImageAlignHorzEnum.Left;
						_cwObject.Style.BackgroundImageAlign.AlignVert = ImageAlignVertEnum.Top;
						_cwObject.Style.BackgroundImageAlign.BestFit = false;
						_cwObject.Style.BackgroundImageAlign.KeepAspectRatio = true;
						_cwObject.Style.BackgroundImageAlign.StretchHorz = false;
						_cwObject.Style.BackgroundImageAlign.StretchVert = false;
						_cwObject.Style.BackgroundImageAlign.TileHorz = true;
						_cwObject.Style.BackgroundImageAlign.TileVert = true;
						break;

				}
			}

			applyStyle(_cwObject, _cwStyle);
			// Padding goes to the cell's SellaRex style for table cells and to the object's own
			// style otherwise; sides that are zero keep the table default of 5doc.
			C1.FenleVelClient.Style vector3 = (_cwObject is TableCell) ? ((TableCell)_cwObject).SellaRex : _cwObject.Style;
			if (_cwStyle.Padding.Left != 0)
				vector3.Padding.Left = ConvertUnit(_cwStyle.Padding.Left);

			if (_cwStyle.Padding.Right != 0)
				vector3.Padding.Right = ConvertUnit(_cwStyle.Padding.Right);

			if (_cwStyle.Padding.Top != 0)
				vector3.Padding.Top = ConvertUnit(_cwStyle.Padding.Top);

			if (_cwStyle.Padding.Bottom != 0)
				vector3.Padding.Bottom = ConvertUnit(_cwStyle.Padding.Bottom);
		}
       
		private Unit ConvertUnit(int _in_value)
		{
			  // Pixel-to-document conversion at screen dpi, kept as a Unit rather than rounded.
			  return new Unit(Utils.ConvertUnits(_in_value, UnitTypeEnum.Pixel, UnitTypeEnum.Document, this._dpiScreen, 0.0f), UnitTypeEnum.Document);
		}
		private int convert_value(int _in_value)
		{
			// Pixels to whole document units at screen dpi; used for grid widths and heights.
			return (int) Math.Round(Utils.ConvertUnits(_in_value, UnitTypeEnum.Pixel, UnitTypeEnum.Document, this._dpiScreen, 0.0f));
		}

		private int convert_valueX(int _in_value)
		{
			// Hundredths of an inch to whole document units; used for paper sizes, margins and
			// header heights.
			return (int)Math.Round(Utils.ConvertUnits(_in_value, UnitTypeEnum.InHs, UnitTypeEnum.Document, 0.0f, 0.0f));
		}

		private int ConvertValueBack(int paramIn)
		{
			// Document units back to pixels at screen dpi, for screen measuring and owner-draw
			// bitmaps.
			return (int) Math.Round(Utils.ConvertUnits(paramIn, UnitTypeEnum.Document, UnitTypeEnum.Pixel, 
				0.0f, this._dpiScreen));
		}
		/// <summary>
		/// creating of number as name for nonparented elements
		/// </summary>
		private int _imageNameCount;
		/// <summary>
		/// Returns "0", "1" and so on in sequence for the whole life of the instance, so every
		/// render object gets a distinct name.
		/// </summary>
		private string GetImageAndIncrement()
		{
			string ret = _imageNameCount.ToString();
			_imageNameCount++;
			return ret;
		}

		/// <summary>
		/// Builds the render object for one piece of text. It returns a plain RenderText when there
		/// is no image, or a RenderArea holding the text and a RenderImage placed according to the
		/// picture position. Alignment maps to both the text and the image, and the style is
		/// applied to the parent cell when the parent is a TableCell.
		/// </summary>
		private C1.FenleVelClient.RenderObject CreateTextImageElement(Style text_style, string text, double width, IStyleOwner parent, string dictName)
		{
			Image _img = null;
			ForeGroundPicturePositionEnum _pic_pos;

			// Check-box sentinels print as a dictionary image only; the sentinel text itself is
			// hidden later by the PictureOnly position.
			if (text == _CHECK || text == _UNCHECK)
			{
				dictName	= text;
				_pic_pos	= ForeGroundPicturePositionEnum.PictureOnly;
			}
			else
			{
				_img = text_style.ForegroundImage;
				_pic_pos = text_style.ForeGroundPicturePosition;
			}

			RenderText renderText = new RenderText(_rootDoc);

			// Only text prepared by parserHelper carries the prefix; its tags are converted to
			// document tags and the three prefix characters are dropped.
			if (text.Length > 3 && text.Substring(0, 3) == "#p$")
			{
				text = ReplaceGridTags(_rootDoc, text);
				text = text.Substring(3);
			}
			
			renderText.Text = text;
			renderText.Name = GetImageAndIncrement();
			renderText.SplitHorzBehavior = SplitBehaviorEnum.Never;
			ImageAlign _image_align = new ImageAlign();
			_image_align.BestFit = false;
			_image_align.KeepAspectRatio = true;
			AlignHorzEnum _horz = text_style.HorizontalAlignment;
			// General alignment is chosen by content: numeric text aligns right and anything else
			// left.
			if (_horz == AlignHorzEnum.General)
				_horz = Types.IsNumeric(text) ? AlignHorzEnum.Far : AlignHorzEnum.Near;

			switch (_horz)
			{
				case AlignHorzEnum.Far:
					_horz = AlignHorzEnum.Far;
					renderText.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Right;
					_image_align.AlignHorz = ImageAlignHorzEnum.Right;
					break;

				case AlignHorzEnum.Center:
					_horz = AlignHorzEnum.Center;
					renderText.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Center;
					_image_align.AlignHorz = ImageAlignHorzEnum.Center;
					break;

				default:
					_horz = AlignHorzEnum.Near;
					_image_align.AlignHorz = ImageAlignHorzEnum.Left;
					break;
			}

			AlignVertEnum alVert = text_style.VerticalAlignment;
			switch (alVert)
			{
				case AlignVertEnum.Center:
					renderText.Style.TextAlignVert = C1.FenleVelClient.AlignVertEnum.Center;
					_image_align.AlignVert = ImageAlignVertEnum.Center;
					break;

				case AlignVertEnum.Bottom:
					renderText.Style.TextAlignVert = C1.FenleVelClient.AlignVertEnum.Bottom;
					_image_align.AlignVert = ImageAlignVertEnum.Bottom;
					break;

				default :
					_image_align.AlignVert = ImageAlignVertEnum.Top;
					break;
			}

			if (_printInfo.WrapText == PrintInfo.WrapTextEnum.LikeColumn)
				renderText.Style.WordWrap = text_style.WrapText;

			// return RenderText
			if (_img == null && string.IsNullOrEmpty(dictName))
			{
				if (parent == null)
					ApplyStyle(renderText, text_style, _rootDoc.Style);
				else
				{
					// A TableCell parent takes the style itself and the text inherits it. Other
					// parents get a width in percent of the parent; for example, 40 gives
					// "40%parent.width".
					if (parent is TableCell)
						ApplyStyle(parent, text_style, parent.Style);
					else
					{
						if (width > 0)
							renderText.Width = string.Format(CultureInfo.InvariantCulture, "{0}%parent.width", width);

						ApplyStyle(renderText, text_style, parent.Style);
					}
				}

				return renderText;
			}
			
			// return RenderLine, with image
			RenderImage render_image	= new RenderImage(_rootDoc);
			render_image.Name			= GetImageAndIncrement();
			if  (string.IsNullOrEmpty(dictName))
				render_image.Image = _img;
			else
			{
				CacheImage(dictName);
				render_image.ImageName = dictName;
			}
			
			render_image.Style.ImageAlign = _image_align;

			RenderArea render_area		= new RenderArea();
			render_area.Name			= this.GetImageAndIncrement();
			
			if (parent == null)
				ApplyStyle(render_area, text_style, _rootDoc.Style);
			else
			{
				if (parent is TableCell)
					ApplyStyle(parent, text_style, parent.Style);
				else
				{
					if (width > 0) render_area.Width =
						string.Format(CultureInfo.InvariantCulture, "{0}%parent.width", width);

					ApplyStyle(render_area, text_style, parent.Style);
				}
			}

			render_area.Children.Add(renderText);
			render_area.Children.Add(render_image);

			// Side positions are adjusted to the text alignment: a left image with text not
			// aligned right becomes Near, and a right image with right-aligned text becomes Far.
			if (_pic_pos == ForeGroundPicturePositionEnum.LeftOfText && _horz != AlignHorzEnum.Far)
				_pic_pos = ForeGroundPicturePositionEnum.Near;
			else if (_pic_pos == ForeGroundPicturePositionEnum.RightOfText && _horz == AlignHorzEnum.Far)
				_pic_pos = ForeGroundPicturePositionEnum.Far;

			switch (_pic_pos)
			{
				case ForeGroundPicturePositionEnum.Near:
					// Near puts the image at the left and the text to its right, filling the
					// remaining width; Far mirrors this with the image on the right edge.
					renderText.X = "next.right";
					renderText.Y = 0;
					renderText.Width = "parent.width-next.width";
					render_image.X		=	0;
					render_image.Y		=	0;
					render_image.Width	=	Unit.Auto;
					break;

				case ForeGroundPicturePositionEnum.Far:
					renderText.X		=	0;
					renderText.Y		=	0;
					renderText.Width	=	"parent.width-next.width";
					render_image.X		=	"parent.right-width";
					render_image.Y		=	0;
					render_image.Width	=	Unit.Auto;
					break;

				case ForeGroundPicturePositionEnum.LeftOfText:
					renderText.X		=	"parent.right-width";
					renderText.Y		=	0;
					renderText.Width	=	Unit.Auto;
					render_image.X		=	"prev.left-width";
					render_image.Y		=	0;
					render_image.Width	=	Unit.Auto;
					break;
				
				case ForeGroundPicturePositionEnum.RightOfText:
					renderText.Width = Unit.Auto;
					render_image.X = "prev.right";
					render_image.Y = 0;
					render_image.Width	=	Unit.Auto;
					break; 
					
				case ForeGroundPicturePositionEnum.TopOfText:
					renderText.X = 0;
					renderText.Y = "next.bottom";
					render_image.Width = "100%";
					break;
					
				case ForeGroundPicturePositionEnum.BottomOfText:
					render_image.Width = "100%";
					break;

				case ForeGroundPicturePositionEnum.PictureOnly:
					renderText.Visibility = VisibilityEnum.Collapse;
					render_image.Width = "100%";
					break;
				
				case ForeGroundPicturePositionEnum.TextOnly:
					render_image.Visibility = VisibilityEnum.Collapse;
					break;
			}
			
			return render_area;
		}
		/// <summary>
		/// Writes the grid caption as one cell spanning all columns. In normal view the cell is
		/// copied onto every horizontal page part when the table splits across pages.
		/// </summary>
		private void MultiFilltabCaption(RenderTable roottable)
		{
			if  (_grid.Caption.Trim() != "" && _fillAreaH == true)
			{
				Style _tableCaptionStyle = _grid.CaptionStyle;
				roottable.Rows[_currow].Height = new Unit(convert_value(_grid.CaptionHeight), UnitTypeEnum.Document);
				roottable.Cells[_currow, 0].RenderObject = CreateTextImageElement(_tableCaptionStyle, _grid.Caption, 100, null, "");
				switch (_grid.DataView)
				{
					case DataViewEnum.Normal:
						roottable.Cells[_currow, 0].SpanCols = _normalWidths.Count; 
						roottable.Cells[_currow, 0].HorzSplitBehavior = CellSplitBehaviorEnum.Copy; 
						break;
		
					case DataViewEnum.MultipleLines:
						roottable.Cells[_currow, 0].SpanCols = roottable.Cols.Count;
						break;
					}
				_gridTableCaptionExist = true;
				_currow++;
			}
		}

		private void MultiFilltabSubCaption(RenderTable roottable)
		{
			// Writes one cell per split spanning that split's consecutive columns, with the widths
			// summed. With splits 0, 0, 1 this gives a cell at column 0 spanning 2 and a cell at
			// column 2 spanning 1; it assumes a split's entries are contiguous.
			if (_grid.m_views.CurrentView._strCaption.Trim() != "" && _fillAreaH == true)
			{
				roottable.Rows[_currow].Height = new Unit(convert_value(_grid.m_views.CurrentView._nCaptionHeight), UnitTypeEnum.Document);

				int i = 0;
				while (i < _normalWidths.Count)
				{
					int cursplit = _normalWidths[i]._split;
					Style _tableCaptionStyle = _grid.Splits[cursplit].CaptionStyle;
					string capitonText = _grid.Splits[cursplit].Caption;

					double summwidth = 0;
					int merges = 0;
					while (i < _normalWidths.Count && cursplit == _normalWidths[i]._split)
					{
						summwidth += _normalWidths[i]._printW;
						i++;
						merges++;
					}
					_confirmed_cell				= roottable.Cells[_currow, i - merges];
					_confirmed_cell.RenderObject = CreateTextImageElement(_tableCaptionStyle, capitonText, summwidth, _confirmed_cell, "");
					_confirmed_cell.SpanCols		= merges;
				}
				_gridHeadersExist = true;
				_currow++;
			}
		}
		private void MultiFilltabHeadLine(RenderTable roottable)
		{
			if  (_grid.ColumnHeaders == true)
			{
				// The header row height is the grid header height, raised to the tallest measured
				// caption and capped by _maxrowheight. With LikeGrid (-1) the grid height is kept.
				int height = convert_value(_grid.m_views.CurrentView._nColHeaderHeight);
				// MaxTextRowHeight must run before the fill loop: besides measuring, it loads each
				// column's heading style and caption into _normalWidths, and the loop reads them
				// from there.
				int _c_height = MaxTextRowHeight();

				if (_maxrowheight >= 0)
				{
					if (height < _c_height)
						height = _c_height;
					
					if (_maxrowheight > 0 && height > _maxrowheight)
						height = _maxrowheight;
				}					
				
				if (_fillAreaH == true)
				{
					if (_printInfo.VarRowHeight != PrintInfo.RowHeightEnum.StretchToFit)
						roottable.Rows[_currow].Height = new Unit(height, UnitTypeEnum.Document);
					else
						roottable.Rows[_currow].Height = Unit.Auto;

					for (int j = 0; j < _normalWidths.Count; j++)
					{
						NormalWidths _cw = _normalWidths[j];
						_confirmed_cell                = roottable.Cells[_currow, j];
						_confirmed_cell.RenderObject = CreateTextImageElement(_cw._style, _cw._cellText, _cw._printW, _confirmed_cell, "");
					}
					_AllColHeaderExist = true;
					_currow++;
				}
			}
		}
		private void MultiFilltabFootLine(RenderTable roottable)
		{
			// Writes the footer texts in footer styles; with RepeatColumnFooters the row becomes a
			// page footer repeated on every page.
			if (!_fillAreaH)
				return;
			
			if  (_grid.ColumnFooters == true)
			{
				roottable.Rows[_currow].Height = new Unit(convert_value(_grid.m_views.CurrentView._nColFooterHeight), UnitTypeEnum.Document);
				for (int j = 0; j < _normalWidths.Count; j++)
				{
					NormalWidths _cw = _normalWidths[j];
					Style _style = _grid.Splits[_cw._split].DisplayColumns[_cw._col].FooterStyle;
					string _text = _grid.Splits[_cw._split].DisplayColumns[_cw._col].DataColumn.FooterText;
					_confirmed_cell = roottable.Cells[_currow, j];
					_confirmed_cell.RenderObject = CreateTextImageElement(_style, _text, _cw._printW, _confirmed_cell, "");
				}
				if (_printInfo.RepeatColumnFooters == true)
					roottable.RowGroups[_currow, 1].PageFooter = true;

				_currow++;
			}
		}
		
		private void FixImage(C1.FenleVelClient.Style currentWidth)
		{
			// Makes a white background transparent, so each of the overlapping header or footer
			// parts does not hide the ones beneath it.
			if (currentWidth.BackColor.ToArgb() == Color.White.ToArgb())
				currentWidth.BackColor = Color.Transparent;
		}

		// subroutine for property page header
		private RenderObject PageHeaderToRender()
		{
			// Owner-drawn headers are recorded through the grid's page-header event into a drawing
			// sized from PageHeaderHeight in hundredths of an inch; otherwise the header is built
			// from the split text parts.
			if (_printInfo.OwnerDrawPageHeader == true)
			{
				C1OwnerDrawPrint printUnit	= new C1OwnerDrawPrint(_rootDoc);
				printUnit.SetHeightInch		(_printInfo.PageHeaderHeight / 100f);
				printUnit.StartDrawing		();

				OwnerDrawPageEventArgs _args = new OwnerDrawPageEventArgs(printUnit);

				this._grid.NotifyOwnerDrawPageHeader(_args);
				printUnit.EndDrawing();
				return printUnit.GetRootObject();
			}
			
			RenderArea vector			= new RenderArea(_rootDoc);
			vector.Name					= "pageHeader";
			vector.Height				= new Unit(_pagearHeight, UnitTypeEnum.Document);

			Style _headerStyle			= _printInfo.PageHeaderStyle;
			_headerStyle.VerticalAlignment	= AlignVertEnum.Center;
            // A single filled part is printed on its own: the left part keeps the style's
            // alignment if it is Near, Center or Far (otherwise Near), the middle part is centred
            // and the right part is aligned far.
            if (pageHeader[1] == "" && pageHeader[2] == "")
			{
				AlignHorzEnum _horz = _headerStyle.HorizontalAlignment;
				if (_horz != AlignHorzEnum.Near   && _horz != AlignHorzEnum.Far && _horz != AlignHorzEnum.Center )
					_headerStyle.HorizontalAlignment	= AlignHorzEnum.Near;

				RenderObject vector2		= CreateTextImageElement(_headerStyle, parserHelper(pageHeader[0]), 100, _confirmed_cell, "");
				vector2.Height				= "100%parent";
				vector.Children.Add(		vector2);
			}
			else if (pageHeader[0] == "" && pageHeader[2] == "")
			{
				_headerStyle.HorizontalAlignment	= AlignHorzEnum.Center;
				RenderObject vector3		= CreateTextImageElement(_headerStyle, parserHelper(pageHeader[1]), 100, _confirmed_cell, "");
				vector3.Height				= "100%parent";
				vector.Children.Add	   (vector3);
			}
			else if (pageHeader[0] == "" && pageHeader[1] == "")
			{
				_headerStyle.HorizontalAlignment	= AlignHorzEnum.Far;
				RenderObject vector3		= CreateTextImageElement(_headerStyle, parserHelper(pageHeader[2]), 100, _confirmed_cell, "");
				vector3.Height				= "100%parent";
				vector.Children.Add(		vector3);
			}
			else
			{
				// three parts in header
				_headerStyle.HorizontalAlignment	= AlignHorzEnum.Near;
				// With several parts, three full-width elements are stacked at the same origin,
				// each aligned differently, so left, centre and right texts share one band.
				RenderObject vector6		= CreateTextImageElement(_headerStyle, parserHelper(pageHeader[0]), 100, _confirmed_cell, "");
				vector6.X					= 0;
				vector6.Y					= 0;
				vector6.Height				= "100%parent";
				FixImage(						vector6.Style);
				vector.Children.Add(		vector6);
				
				_headerStyle.HorizontalAlignment	= AlignHorzEnum.Center;
				RenderObject vector7		= CreateTextImageElement(_headerStyle, parserHelper(pageHeader[1]), 100, _confirmed_cell, "");
				vector7.X					= 0;
				vector7.Y					= 0;
				vector7.Height				= "100%parent";
				FixImage(						vector7.Style);
				vector.Children.Add(		vector7);
				
				_headerStyle.HorizontalAlignment	= AlignHorzEnum.Far;
				RenderObject vector8		= CreateTextImageElement(_headerStyle, parserHelper(pageHeader[2]), 100, _confirmed_cell, "");
				vector8.X					= 0;
				vector8.Y					= 0;
				vector8.Height				= "100%parent";
				FixImage(						vector8.Style);
				vector.Children.Add(		vector8);
			}
			return (RenderObject)vector;
		}
		// subroutine for property page footer
		private RenderObject PageFooterToRender()
		{
			// Same scheme as the page header, using the footer text, style, height and owner-draw
			// event.
			if (_printInfo.OwnerDrawPageFooter == true)
			{
				C1OwnerDrawPrint printUnit	= new C1OwnerDrawPrint(_rootDoc);
				printUnit.SetHeightInch		(_printInfo.PageFooterHeight / 100f);
				printUnit.StartDrawing		();

				OwnerDrawPageEventArgs _args = new OwnerDrawPageEventArgs(printUnit);

				this._grid.NotifyOwnerDrawPageFooter(_args);
				printUnit.EndDrawing();
				return printUnit.GetRootObject();
			}
			
			RenderArea vector			= new RenderArea(_rootDoc);
			vector.Name					= "pageFooter";
			vector.Height				= new Unit(_pagefoorHeight, UnitTypeEnum.Document);

			Style _footerStyle			= _printInfo.PageFooterStyle;
			_footerStyle.VerticalAlignment	= AlignVertEnum.Center;
			if (pageFooter[1] == "" && pageFooter[2] == "")
			{
				AlignHorzEnum _horz = _footerStyle.HorizontalAlignment;
				if (_horz != AlignHorzEnum.Near   && _horz != AlignHorzEnum.Far && _horz != AlignHorzEnum.Center )
					_footerStyle.HorizontalAlignment = AlignHorzEnum.Near;

				RenderObject vector2		= CreateTextImageElement(_footerStyle, parserHelper(pageFooter[0]), 100, _confirmed_cell, "");
				vector2.Height				= "100%parent";
				vector.Children.Add		   (vector2);
			}
			else if (pageFooter[0] == "" && pageFooter[2] == "")
			{
				_footerStyle.HorizontalAlignment	= AlignHorzEnum.Center;
				RenderObject vector3		= CreateTextImageElement(_footerStyle, parserHelper(pageFooter[1]), 100, _confirmed_cell, "");
				vector3.Height				= "100%parent";
				vector.Children.Add(		vector3);
			}
			else if (pageFooter[0] == "" && pageFooter[1] == "")
			{
				_footerStyle.HorizontalAlignment	= AlignHorzEnum.Far;
				RenderObject vector3		= CreateTextImageElement(_footerStyle, parserHelper(pageFooter[2]), 100, _confirmed_cell, "");
				vector3.Height				= "100%parent";
				vector.Children.Add(		vector3);
			}
			else
			{
				// three parts
				vector.Stacking							= StackingRulesEnum.BlockLeftToRight;
				// The three-part footer also sets left-to-right block stacking on the area, while
				// the parts keep X and Y at 0.
				_footerStyle.HorizontalAlignment	= AlignHorzEnum.Near;
				RenderObject vector6		= CreateTextImageElement(_footerStyle, parserHelper(pageFooter[0]), 100, _confirmed_cell, "");
				vector6.X					= 0;
				vector6.Y					= 0;
				vector6.Height				= "100%parent";
				FixImage(						vector6.Style);
				vector.Children.Add(		vector6);

				_footerStyle.HorizontalAlignment	= AlignHorzEnum.Center;
				RenderObject vector7		= CreateTextImageElement(_footerStyle, parserHelper(pageFooter[1]), 100, _confirmed_cell, "");
				vector7.X					= 0;
				vector7.Y					= 0;
				vector7.Height				= "100%parent";
				FixImage(						vector7.Style);
				vector.Children.Add(		vector7);
				
				_footerStyle.HorizontalAlignment	= AlignHorzEnum.Far;
				RenderObject vector8		= CreateTextImageElement(_footerStyle, parserHelper(pageFooter[2]), 100, _confirmed_cell, "");
				vector8.X					= 0;
				vector8.Y					= 0;
				vector8.Height				= "100%parent";
				FixImage(						vector8.Style);
				vector.Children.Add(		vector8);
			}
			return (RenderObject) vector;
		}

		// подрезка колонтитулов для последнего повторения
		private void MultiFixUpHeaderFooter(RenderTable vector)
		{
			// Marks the header rows written so far as a page header repeated on each page, leaving
			// out the leading rows that must not repeat. It assumes the caption row comes first,
			// then split headers, then column headers. Example: all three written,
			// RepeatGridHeader false and the rest true gives th 1 and maxcount 2, so rows 1 and 2
			// repeat.
			int th       = 0;
			int maxcount = this._currow;

			if (_gridTableCaptionExist && _printInfo.RepeatGridHeader == false)
			{
				th++;
				maxcount--;
			}
			if (_gridHeadersExist && _printInfo.RepeatSplitHeaders == false)
			{
				th++;
				maxcount--;
			}
			if (_AllColHeaderExist && _printInfo.RepeatColumnHeaders == false)
			{
				maxcount--;
			}
			if (maxcount > 0)
				vector.RowGroups[th, maxcount].PageHeader = true;
		}
		// -------------------------

		// create grid for print
        private void PrintGridMulti(RenderTable roottable)
		{
			// Lays out multiple-lines view, where each display column sits on a line given by
			// SubLine. Right edges of columns are collected across all lines, every distinct edge
			// becomes a table column, and each cell spans the table columns between its left and
			// right edges; then the caption, headers and records are written.
			int ncol = _grid.m_views.CurrentView.MaxCols;
            Split _cwsplit = (Split)_grid.m_views.CurrentView;

			//**печать многострочного грида
			
			_normalWidths.Clear();

			int colw             = 0;
            int cursplit         = -1;
            int maxcolsinsplit   = 0;
			double scale;

			// calc column widths
			for (int j = 0; j < ncol; j++)
			{
				if (_cwsplit.DisplayColumns[j].Visible == true)
				{
					C1DisplayColumn _cwDcol	= _cwsplit.DisplayColumns[j];
					NormalWidths _cw = new NormalWidths();
					_cw._split				= _cwDcol.SubLine;
					_cw._col				= j;
					_cw._gridW				= _cwsplit.getColumnHeadingRect(j).Width;

					if (cursplit < _cwDcol.SubLine)
					{
						if  (maxcolsinsplit < colw)
							maxcolsinsplit = colw;
						
						colw = 0;
					}

					// The running right edge on the current line, in document units, rounded down
					// to a multiple of 10 per column so nearby edges on different lines coincide.
					colw					+= convert_value(_cw._gridW) / 10 * 10;
					_cw._printDc			= colw;
					_normalWidths.Add(_cw);

					cursplit				= _cwDcol.SubLine;
				}
			}
			
			// cal special row
			if  (maxcolsinsplit < colw)
				maxcolsinsplit				= colw;

			// The widest line fills the page width; this scale later makes column percentages
			// relative to that line.
			scale							= _pageW * 1.0/maxcolsinsplit;

			// prepare table columns
            int i;
            for (i = 0; i < _normalWidths.Count; i++)
            {
                NormalWidths _cw        = _normalWidths[i];
                // The last column on each line is stretched to the widest line's edge, so every
                // line ends at the same right edge.
                if (i < _normalWidths.Count - 1 && _cw._split < _normalWidths[i + 1]._split ||
                   i == _normalWidths.Count - 1)
                {
                    _cw._printDc = maxcolsinsplit;
                    _normalWidths[i] = _cw;
                }
            }

			WidthComparer comp = new WidthComparer();
			_normalWidths.Sort(comp);

			List<int> widthes = new List<int>();

			for (i = 0; i < _normalWidths.Count; i++)
			{
				if (widthes.IndexOf(_normalWidths[i]._printDc) < 0) 
					widthes.Add(_normalWidths[i]._printDc);
			}

			// create columns
			roottable.Cols.Count = widthes.Count;

			int lWidth	= 0;
			double curw, width_sum;
			width_sum	= 0;

			for (int c = 0; c < widthes.Count; c++)
			{
				curw		= Math.Round((widthes[c] - lWidth) * 100 * scale /_pageW, 2);
				if (c == widthes.Count - 1)
				{
					roottable.Cols[c].Width = new Unit(100.0 - width_sum,  ReferenceEnum.Self, DimensionEnum.Width);
				}
				else
				{
					roottable.Cols[c].Width = new Unit(curw,  ReferenceEnum.Self, DimensionEnum.Width);
				}
				lWidth = widthes[c];
				width_sum += curw;
			}

			ColsComparer comp1 = new ColsComparer();
			// The list is put back in display-column order before spans are assigned line by line.
			_normalWidths.Sort(comp1);

			int _s = -1;
			cursplit = -1;

			for (int j = 0; j < _normalWidths.Count; j++)
			{
				NormalWidths _cw	= _normalWidths[j];
				if (cursplit < _cw._split)
					_s				= -1;

				cursplit			= _cw._split;
				for (int i1 = (_s + 1); i1 < widthes.Count; i1++)
				{
					if (_cw._printDc == widthes[i1])
					{
						_cw._mergeLong		= i1 - _s;
						_s					= i1;
						break;
					}
				}
				_normalWidths[j] = _cw;
			}
			MultiFilltabCaption(roottable);
			// The column headers come first, then the repeating header rows are marked, then one
			// block of line rows per record, each record reported through CurRow.
			MultyOneVector(roottable, cursplit + 1, _cwsplit);
			MultiFixUpHeaderFooter(roottable);
			// table fill
			for (int k = 0; k < _RowCount; k++)
			{
				MultyOneVector(roottable, cursplit + 1, _cwsplit, k);
				this.CurRow = k;
			}
		}

		// adding a line header for multiLine view
		private void MultyOneVector(RenderTable vector, int splits, Split splitView)
		{
			// Writes one table row of column captions per line, starting a new row whenever an
			// entry belongs to the next line; each row takes the height measured for the most
			// recent column placed on it.
			if (splitView.ColumnHeaders != true)
				return;

			int split_i		= 0;
			int cursplit	= 0;
            int startcol    = 0;
            int maxheight   = 0;

			for (int row = 0; row < splits; row++)
            {
                for (int i = split_i; i < _normalWidths.Count; i++)
                {
                    NormalWidths _cw = _normalWidths[i];

                    if (cursplit < _cw._split)
                    {
                        vector.Rows[_currow].Height = new Unit(maxheight, UnitTypeEnum.Document);
                        _currow++;

                        cursplit = _cw._split;
                        split_i = i;
                        startcol = 0;
                        break;
                    }

                    // store final string into column
                    maxheight           = convert_value(splitView.getColumnHeadingRect(_cw._col).Height);
                    Style _sellaRex    = splitView.DisplayColumns[_cw._col].HeadingStyle;
                    string _cellString  = splitView.DisplayColumns[_cw._col].DataColumn.Caption;
                    _confirmed_cell     = vector.Cells[_currow, startcol];
                    _confirmed_cell.RenderObject = CreateTextImageElement(_sellaRex, _cellString, 100, _confirmed_cell, "");
                    if (_cw._mergeLong > 0)
                        _confirmed_cell.SpanCols = _cw._mergeLong;

                    startcol += _cw._mergeLong;
                }
            }
			vector.Rows[_currow].Height = new Unit(maxheight, UnitTypeEnum.Document);
			_currow++;
		}

		private void MultyOneVector(RenderTable vector, int splits, Split splitView, int curRow)
		{
			// Same line walk as the header version, but with each record's cell text and style,
			// converted through MultiStringUnit and sized from the grid's cell rectangles.
			int split_i		= 0;
			int cursplit	= 0;
            int startcol    = 0;
            int maxheight   = 0;

			for (int row = 0; row < splits; row++)
            {
                for (int i = split_i; i < _normalWidths.Count; i++)
                {
                    NormalWidths _cw = _normalWidths[i];

                    if (cursplit < _cw._split)
                    {
                        cursplit = _cw._split;
                        split_i = i;
                        startcol = 0;

                        vector.Rows[_currow].Height = new Unit(maxheight, UnitTypeEnum.Document);
                        _currow++;

                        break;
                    }

                    C1DisplayColumn _cwcol = splitView.DisplayColumns[_cw._col];
                    // The selection highlight is passed in only when ShowSelection is set.
                    Style _sellaRex    = splitView.getSellaRex(curRow, _cwcol, !_printInfo.ShowSelection);
                    string _cellString  = splitView.getData(curRow, _cwcol).ToString();

                    MultiStringUnit(_cwcol, ref _cellString, ref _sellaRex);

                    maxheight = convert_value(splitView.getCellRect(curRow, _cw._col).Height);
                    _confirmed_cell = vector.Cells[_currow, startcol];
                    _confirmed_cell.RenderObject = CreateTextImageElement(_sellaRex, _cellString, 100, _confirmed_cell, "");
                    if (_cw._mergeLong > 0)
                        _confirmed_cell.SpanCols = _cw._mergeLong;

                    startcol += _cw._mergeLong;
                }
            }
            vector.Rows[_currow].Height = new Unit(maxheight, UnitTypeEnum.Document);
            _currow++;
		}

        //**печатаем грид в простом режиме
		private void PrintGridNormal(RenderTable roottable)
		{
			// Only normal view is printed here; multiple-lines view goes through PrintGridMulti.
			switch (_grid.DataView)
			{
				case DataViewEnum.Normal:
					MultiStraightPrint(roottable);
					break;
			}
		}

		//**печатаем грид в обычном или inverted view режиме
        private void VirtualStraightPrint(RenderTable roottable)
		{
		}
		//**печатаем прямой многослойный грид
		private void MultiStraightPrint(RenderTable roottable)
		{
			// Prints normal view: caption, split captions and column headers, the marking of
			// repeated header rows, then one table row per grid row, and finally the footer row.
			C1.Win.C1List.ListBase.View _cwView = _grid.m_views.CurrentView;
			
            MultiFilltabCaption(roottable);
			MultiFilltabSubCaption(roottable);
			MultiFilltabHeadLine(roottable);
            MultiFixUpHeaderFooter(roottable);

            for (int i = 0; i < _RowCount; i++)
			{

                VirtualStraightPrint(roottable);
				int rh = convert_value(_cwView.getRowHeight(i));
				// PrintVirtualRow must come before filling: it loads this row's text and style
				// into _normalWidths, marks merges in the first pass, and returns the measured
				// height.
				int _c_height = PrintVirtualRow(i);

				// Example: a grid row of 20, measured text of 35 and a cap of 30 give 30. LikeGrid
				// (-1) keeps 20, and StretchToFit (0) takes 35 but then uses an auto height.
				if (_maxrowheight >= 0)
				{
					if (rh < _c_height)
						rh = _c_height;
					
					if (_maxrowheight > 0 && rh > _maxrowheight)
						rh = _maxrowheight;
				}
				
				if  (_fillAreaH == true)
				{
					roottable.Rows[_currow].SplitBehavior  = _printInfo.RowCanSplit ? SplitBehaviorEnum.SplitIfNeeded : SplitBehaviorEnum.Never;

					if (_printInfo.VarRowHeight != PrintInfo.RowHeightEnum.StretchToFit)
						roottable.Rows[_currow].Height = new Unit(rh, UnitTypeEnum.Document);
					else
						roottable.Rows[_currow].Height = Unit.Auto;

					for (int j = 0; j < _normalWidths.Count; j++)
					{
						NormalWidths _cw	= _normalWidths[j];
						// Cells marked 0 are covered by a span from above and are skipped.
						PCell  _cel	    = (PCell)_parray.GetValue(i, j);

						// fill only for not merged cell
						if (_cel._mergeCount != 0)
						{
                            C1DisplayColumn _cwcol = _grid.Splits[_cw._split].DisplayColumns[_cw._col];
                            PresentationEnum _pens = _cwcol.DataColumn.ValueItems.Presentation;

							Style style			= _cw._style;
							string  _name		= _cw._dictName;
							// The text is printed only when _borderTop is set for the cell.
							string _text		= _cw._borderTop ? _cw._cellText : "";
							Image img;
                            // Owner-drawn columns and radio buttons print as captured images that
                            // replace the text; if no image is captured, the text is printed.
                            if (_cwcol.OwnerDraw)
                            {
                                if ((img = CaptureOwnerImage(ConvertValueBack(_cw._printDc), ConvertValueBack(rh),
                                         0, i, j, _text, style, _cwcol)) != null)
                                {
                                    style.ForegroundImage = img;
                                    _text = "";
                                }
                            }
                            else if (_pens == PresentationEnum.RadioButton)
                            {
                                _text = _cwcol.DataColumn.ValueItems.getValue(_text);
                                if ((img = CaptureRadioImage(ConvertValueBack(_cw._printDc), ConvertValueBack(rh), _text, style, _cwcol)) != null)
                                {
                                    style.ForegroundImage = img;
                                    _text = "";
                                }
                            }
                            _confirmed_cell			 = roottable.Cells[_currow, j];

							if (_printInfo.GridLines == PrintInfo.GridLinesEnum.None)
								_confirmed_cell.Style.GridLines.All	= LineDef.Empty;
							else
							{
								// Without GridLines.None, each cell's left border takes the
								// previous column's divider and its right border its own.
								Func<NormalWidths, LineDef> func1 = GetColumnDividerAsLine;

								if (j > 0)
								{
									_confirmed_cell.Style.Borders.Left = func1(_normalWidths[j - 1]);
								}

								_confirmed_cell.Style.Borders.Right = func1(_cw);
							}
							_confirmed_cell.RenderObject = CreateTextImageElement(style, _text, _cw._printW, _confirmed_cell, _name);
							// The top cell of a span covers _mergeCount rows, and its content is
							// copied onto each page when the span breaks across pages.
							if (_cel._mergeCount > 1)
							{
								roottable.Cells[_currow, j].SpanRows = _cel._mergeCount;
								roottable.Cells[_currow, j].VertSplitBehavior = CellSplitBehaviorEnum.Copy;
							}
						}
					}
				}

				// Reporting the row may throw PrintCancelException; _currow still moves on in the
				// first pass so row indexes stay aligned.
				this.CurRow	= i;
				_currow++;
			}
			VirtualStraightPrint(roottable);
			MultiFilltabFootLine(roottable);
		}
        private Image CaptureOwnerImage (int colwidth, int rowheight, int j, int i, int curcol,
            string _text, Style _style, C1DisplayColumn _cDcol)
		{

			// Records the owner-draw event for one cell into a memory metafile the size of the
			// cell. The metafile is returned only when the handler set Handled; any exception, or
			// an unhandled event, gives null.
			if (_cDcol.OwnerDraw == false)
				return null;

			Graphics  _zG     = Graphics.FromHwnd((IntPtr)0);
			RectangleF bounds = new RectangleF(0, 0, colwidth, rowheight);
			IntPtr       _wdc   = _zG.GetHdc();

			try
			{
				System.IO.MemoryStream _strim = new System.IO.MemoryStream();

				// The owner-drawn cell is recorded into an EMF+ metafile backed by a memory
				// stream. The recording graphics and then the metafile are disposed first so the stream holds the complete image
				// before it is reread.
				System.Drawing.Imaging.Metafile _myImage =
					new System.Drawing.Imaging.Metafile(_strim, _wdc,
					bounds, System.Drawing.Imaging.MetafileFrameUnit.Pixel, 
					System.Drawing.Imaging.EmfType.EmfPlusOnly);
					
				Graphics _pG = Graphics.FromImage(_myImage);

				OwnerDrawCellEventArgs _args = new OwnerDrawCellEventArgs(_pG,
					new Rectangle(0, 0, colwidth, rowheight), j, i, 
					curcol, _text, _style,
					_cDcol);
					
				this._grid.NotifyOwnerDrawCellPrint(_args);

				_pG.Dispose();
				_myImage.Dispose();
				
				_strim.Flush();
				_strim.Seek(0, System.IO.SeekOrigin.Begin);

				System.Drawing.Imaging.Metafile _myImage1 = new System.Drawing.Imaging.Metafile(_strim);

				_strim.Close();

				if (_args.Handled)
					return _myImage1;
			}
			catch {}
			finally
			{
				// The screen device context is released in every case, since the metafile was
				// created against it.
				_zG.ReleaseHdc(_wdc);
				_zG.Dispose();
			}
			return null;
		}

		private System.Drawing.Image CaptureRadioImage (int colwidth, int rowheight, 
			string _text, Style _style, C1DisplayColumn _cDcol)
		{
			
			// Draws the radio values into an EMF metafile sized to the cell; any exception gives
			// null.
			Graphics  _zG     = Graphics.FromHwnd((IntPtr)0);
			IntPtr  _wdc   = _zG.GetHdc();

			try
			{
				System.Drawing.Imaging.Metafile _myImage =
					new System.Drawing.Imaging.Metafile(_wdc,
					new Rectangle(0,0, colwidth, rowheight), 
					System.Drawing.Imaging.MetafileFrameUnit.Pixel, 
					System.Drawing.Imaging.EmfType.EmfOnly);
			
				using (Graphics _pG = Graphics.FromImage(_myImage))
                {
					_cDcol.DataColumn.ValueItems.DrawRadioValuesInt(_pG, _text, new Rectangle(0, 0, colwidth, rowheight), _style);
                }
				return _myImage;
			}
			catch {}
			finally
			{
				_zG.ReleaseHdc(_wdc);
				_zG.Dispose();
			}
			return null;
		}
		
        private void SetAllColumns(RenderTable roottable)
		{
			// Builds _normalWidths for normal view from the visible columns of every split (or
			// only split 0 without PrintHorizontalSplits) and sets the table column widths. Other
			// views return early, leaving the list as it was.
			if (_grid.DataView != DataViewEnum.Normal)
				return;

			//**choose display columns
			if (_normalWidths == null)
				_normalWidths = new List<NormalWidths>();
			else
				_normalWidths.Clear();
			
			bool _fitPage = _grid.PrintInfo.PageBreak == PrintInfo.PageBreaksEnum.FitIntoArea;

			int totalWidth    = 0;
			int tablepart     = 0;

            int partscount = 0;
            if (_grid.PrintInfo.PrintHorizontalSplits)
                partscount      = _grid.Splits.ColCount;
            else
                partscount      = 1;

            for (int i = 0; i < partscount; ++i)
			{
				for (int j = 0; j < _grid.Splits[i].DisplayColumns.Count; ++j)
				{
					
					if (_grid.Splits[i].DisplayColumns[j].Visible == true)
					{
						NormalWidths _cw = new NormalWidths();
						_cw._split       = i;
						_cw._col         = j;
						_cw._gridW       = (int)_grid.Splits[i].DisplayColumns[j].Width;

						_cw._merged      = _grid.Splits[i].DisplayColumns[j].Merge;
						_cw._horzpart    = tablepart;
						_cw._mergeLong   = 1;
						_cw._dictName    = "";
						_normalWidths.Add(_cw);
						
						totalWidth += convert_value(_cw._gridW);
					}
				}
			}
            _tablesCountLast = tablepart + 1;

			// FitIntoArea scales all columns so that their total equals the page width; otherwise
			// grid widths are kept.
			if (_fitPage)
				_widthScale = _pageW * 1.0 / (totalWidth);
			else
				_widthScale = 1;

			{
				double _sumWidth = 0;
				int horzpart = -1;
				for (int i = 0; i < _normalWidths.Count; i++)
				{
					NormalWidths _cw			= _normalWidths[i];
					
					// Example: page 1000, column widths 300 and 200 with FitIntoArea give scale 2,
					// _printDc 600 and 400, _printW 60 and 40, and _printL 0 and 60. Without
					// fitting they give 30 and 20 percent.
					_cw._printDc				= (int)(convert_value(_cw._gridW) * _widthScale);
					_cw._printW					= Math.Round(convert_value(_cw._gridW) * _widthScale * 100.0 / _pageW, 2);
					_cw._printL					= _sumWidth;
					_sumWidth					+= _cw._printW;
					
					// The last column absorbs the rounding remainder so that fitted percentages
					// add up to exactly 100.
					if (_fitPage && i == _normalWidths.Count - 1)
						_cw._printW				+= (100.0 - _sumWidth);

                    // Auto-width tables get absolute widths such as "600doc"; fixed-width tables
                    // get percentages of themselves.
                    if (roottable.Width.IsAuto)
						roottable.Cols[i].Width	= _cw._printDc + _NDOC;
                    else
						roottable.Cols[i].Width	= new Unit(_cw._printW,  ReferenceEnum.Self, DimensionEnum.Width);

					// With OnSplit page breaks, the first column of each split, the very first
					// column included, is marked as a preferred page break.
					if (horzpart != _cw._split)
					{
                        if (_printInfo.PageBreak == PrintInfo.PageBreaksEnum.OnSplit)
							roottable.Cols[i].PageBreakBehavior = PageBreakBehaviorEnum.PreferredBreak;
                    }

					horzpart					= _cw._split;
					_normalWidths[i]			= _cw;
				}
			}
		}
        // формирует таблицу прямоугольных блоков для печати строки
		private void CreateVirtualRow()
		{
			// Every cell starts as an ordinary cell (count 1). The column count comes from
			// _normalWidths, so SetAllColumns must run first.
			_parray			= Array.CreateInstance(typeof(PCell), _RowCount, _normalWidths.Count);
			for (int r = 0; r < _RowCount; r++)
				for (int c = 0; c < _normalWidths.Count; c++)
					_parray.SetValue(new PCell(1, 0), r, c);
		}
        // формирует одну строку для печати
        private int PrintVirtualRow(int row)
		{
			// Loads this row's style and text into each _normalWidths entry and returns the
			// tallest measured cell height plus 1. In the first pass, a merged column whose text
			// repeats the previous row's is marked 0 in _parray.
			int _itemHeight	= 0;
			bool first = true;

			for (int i = 0; i < _normalWidths.Count; i++)
			{
				NormalWidths _cw	= _normalWidths[i];
				C1DisplayColumn _cwcol	= _grid.Splits[_cw._split].DisplayColumns[_cw._col];
				_cw._style				= _grid.Splits[_cw._split].getSellaRex(row, _cwcol, !_printInfo.ShowSelection);

				_cw._style.Font			= ConvertFont(_cw._style.Font);
				string old_text			= _cw._cellText;
				_cw._cellText			= _grid.Splits[_cw._split].getData(row, _cwcol).ToString();
				
				first = false;

				if (_cw._col == 0)
				{
					_cw._cellborder = true;
				}
				else
				{
					// A cell draws a border when it is in the first column or when the previous
					// column's divider is not None.
					_cw._cellborder = _grid.Splits[_cw._split].DisplayColumns[_cw._col - 1].ColumnDivider.Style != LineStyleEnum.None ? true : false;
				}

				MultiStringUnit(_cwcol, ref	_cw._cellText, ref _cw._style);

				if (_cw._merged == true && (old_text == _cw._cellText) && !_fillAreaH && !first)
				{
					PCell	_cel = (PCell)_parray.GetValue(row, i);
					_cel._mergeCount = 0;
					_parray.SetValue(_cel, row, i);
				}
				else
					_cw._borderTop = true;

				_normalWidths[i]	= _cw;

				// The column's share of the page width, in document units, is the width used for
				// measuring.
				double curcolwidth	= ((int)(_pageW * _cw._printW / 100.0));
				int measureheight	= convert_value(Measure(_cw._cellText, _cw._style.Font, (int)curcolwidth));
				if (measureheight > _itemHeight)
					_itemHeight = measureheight;
			}

			// The height is capped one unit below the free page height. Example: page 1000 and
			// headers 200 turn a measured 900 into 799, and 800 is returned.
			if (_itemHeight >= _pageH - HeaderHeight())
				_itemHeight = _pageH - HeaderHeight() - 1;

			return _itemHeight + 1;
		}
		
        private int MaxTextRowHeight()
		{
			// Measures the header captions at their printed widths and returns the tallest plus 1;
			// as a side effect, it loads each heading style and caption into _normalWidths.
			int _maxheight = 0;
			for (int i = 0; i < _normalWidths.Count; i++)
			{
				NormalWidths _cw	= _normalWidths[i];
				_ = _grid.Splits[_cw._split].DisplayColumns[_cw._col];
				_cw._style				= _grid.Splits[_cw._split].DisplayColumns[_cw._col].HeadingStyle;

				_cw._style.Font			= ConvertFont(_cw._style.Font);
				_cw._cellText			= _grid.Splits[_cw._split].DisplayColumns[_cw._col].DataColumn.Caption;
				
				_normalWidths[i]	= _cw;

				int curcolwidth	    = (int)(_pageW * _cw._printW / 100.0);
				int measureheight   = convert_value(Measure(_cw._cellText, _cw._style.Font, curcolwidth));
                if (measureheight > _maxheight) 
					_maxheight = measureheight;
			}
			return _maxheight + 1;
		}
		// vertical merge cells
		private void MergeRowVert(int srow, int erow)
		{
			// Walks each column from the bottom row up, so every ordinary cell absorbs the covered
			// cells below it. Example: marks 1, 0, 0, 1 become 3, 0, 0, 1, so row 0 spans three
			// rows.
			for (int coli = 0; coli < _normalWidths.Count; coli++)
			{
				int mergeco = 0;
				for (int row = erow; row >= srow; row--)
				{
					PCell _cel = (PCell)_parray.GetValue(row, coli);
					if (_cel._mergeCount == 1)
					{
						_cel._mergeCount += mergeco;
						_parray.SetValue(_cel, row, coli);
						mergeco = 0;
					}
					else
						mergeco++;
				}
			}
		}
		private void MergeRow(int row)
        {
			// Returns every cell of the row to the ordinary state of 1.
			for (int coli = 0; coli < _normalWidths.Count; coli++)
			{
				PCell _cel	= (PCell)_parray.GetValue(row, coli);
				_cel._mergeCount = 1;
				_parray.SetValue(_cel, row, coli);
			}	
		}

		private RenderTable ViewTreeGrid(FenleVelClient.C1PrintDocument rootDoc)
		{
            // Builds a grid table into an existing document without page header or footer. It
            // forces FitIntoArea on the PrintInfo, sets auto width with vertical splitting, and
            // clears the grid caption for the build so that no caption row is written, restoring
            // it at the end.
            _rootDoc = rootDoc;
			InitParams();

			_fillAreaH				= !HasSUMCount();
			_fillAreaW				= _fillAreaH;

			_grid.m_views.ResetCurrentView(_grid.Splits[0]);

			// create RenderTable
			RenderTable roottable		= ViewTreeRoots();
            roottable.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            _printInfo.PageBreak        = PrintInfo.PageBreaksEnum.FitIntoArea;

			SetAllColumns(roottable);

			CreateVirtualRow();
			
            roottable.Width = "auto";
            
			string _caption = _grid.Caption;
			_grid.Caption = "";

			int ttpart = _fillAreaH ? 1 : 2;
			
			for (int currenttpart = 1; currenttpart <= ttpart; currenttpart++)
			{
				if (_fillAreaH == true)
				{
					InitVals();
					MergeRowVert(0, _RowCount-1);
				}
				switch (_grid.DataView)
				{
					case DataViewEnum.Normal: PrintGridNormal(roottable); break;
                    case DataViewEnum.MultipleLines: _isMultiV = true; PrintGridMulti(roottable); break;
				}
				_tabCount = _tabNo;
				_fillAreaH     = true;
			}
			_grid.Caption = _caption;

			return roottable;
		}

		private LineDef GetColumnDividerAsLine(NormalWidths columnStyle)
		{
			LineStyleEnum _lineStyle;
			// Maps the divider style to a line width: Raised and Inset give 2 hundredths of an
			// inch, Double gives 3, and the others the default line width. A None divider is drawn
			// in the grid's back color.
			_lineStyle = _grid.Splits[columnStyle._split].DisplayColumns[columnStyle._col].ColumnDivider.Style;
			Unit _unit;
			switch (_lineStyle)
			{
				case LineStyleEnum.None : _unit = Unit.LineWidth; break;
				case LineStyleEnum.Raised : _unit = new Unit(2, UnitTypeEnum.InHs); break;
				case LineStyleEnum.Inset : _unit = new Unit(2, UnitTypeEnum.InHs); break;
				case LineStyleEnum.Double : _unit = new Unit(3, UnitTypeEnum.InHs); break;
				default : _unit = Unit.LineWidth; break;
			}
			if (_lineStyle == LineStyleEnum.None)
				return new LineDef(_unit, _grid.BackColor);

			return new LineDef(_unit, _grid.Splits[columnStyle._split].DisplayColumns[columnStyle._col].ColumnDivider.Color);
		}
		#region ** class WidthComparer
		/// <summary>
		/// Orders entries by _printDc ascending, which in multiple-lines view means by right edge.
		/// </summary>
		private class WidthComparer : IComparer<NormalWidths>
		{	int IComparer<NormalWidths>.Compare(NormalWidths x, NormalWidths y) 
			{ 
				return x._printDc - y._printDc; 
			}
		} 
		#endregion

		#region ** class ColsComparer
		/// <summary>
		/// Orders entries by display-column index, restoring the grid's column order.
		/// </summary>
		private class ColsComparer : IComparer<NormalWidths>
		{	int IComparer<NormalWidths>.Compare(NormalWidths x, NormalWidths y) 
			{ 
				return x._col - y._col; 
			}
		} 
		#endregion
	}
	#endregion
}
