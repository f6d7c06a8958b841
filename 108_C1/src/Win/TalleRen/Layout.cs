// Written from its callers (TalleRen.cs, Section.2.cs, PrintDoc.cs, the fields and groups): the report's
// page layout and the paginating engine of this generation of the report. 109's Layout.cs is another
// generation (page caches and section pagers over TalleRen members named aOptions, fdsDataSource, IsNested,
// PrintDoc ...) that none of these callers match, so it stays out. The definition's values (page, margins,
// columns) are in twips as TalleRen.LayoutProperties stores them; the engine keeps its vertical position
// (cy) in twips from the page's top and draws each page into a bitmap at 96 dpi, which the report keeps in
// its page list (RenderTarget) for printing and page-image export.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Defines the page size, orientation, margins and columns of the report, and lays its sections out on pages.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Layout : IDisposable
	{
		const double Twips = 1440.0;
		const double Dpi = 96.0;

		// the definition
		double _width;
		internal double _marginLeft, _marginTop, _marginRight, _marginBottom;
		OrientationEnum _orientation;
		int _columns;
		ColumnLayoutEnum _columnLayout;
		PaperKind _paperSize;
		double _customWidth, _customHeight;
		HdrFtrEnum _pageHeader, _pageFooter;
		double _labelSpacingX, _labelSpacingY;
		internal bool _layoutDirty;

		// links
		internal TalleRen report;
		internal bool needsUpdate;

		// the engine's state
		RenderTarget _pages = new RenderTarget();
		internal int PageValue;					// the "Page" variable
		internal Graphics _g;					// the page being drawn
		Bitmap _page;
		internal double cy;						// current position, twips from the page's top
		internal double cyMax;					// where the page's body ends (page footer above the bottom margin)
		internal double cyPage;					// the page's height
		internal double cx;						// left of the current column
		internal double _contentTopMargin;		// where the page's body starts (below the page header)
		internal int _y;						// pages started
		internal int _x;						// current column
		internal bool doKeepTogether;
		internal int _newPage;					// page break flags pending
		internal bool _bNewPage;				// something was printed on the page, so a break makes sense
		internal SectionTypeEnum _currSection = SectionTypeEnum.Undefined;
		internal SectionTypeEnum _curPageSection = SectionTypeEnum.Undefined;
		internal ArrayList _groups = new ArrayList();
		internal Hashtable ImageCache = new Hashtable();
		internal DeviceContext ReferenceDC = new DeviceContext();	// what page metafiles are recorded against
		bool _inPageSection;
		ArrayList _deferred = new ArrayList();	// texts showing the page count, drawn when it is known
		internal Hashtable OverlayReplacements = new Hashtable();	// tags a text export replaces once the run ends

		internal Layout(TalleRen report)
		{
			this.report = report;
			SetDefaults();
		}

		#region ** the definition

		[DefaultValue(0.0)]
		public double Width { get { return _width; } set { if (_width != value) { _width = value; Changed(); } } }

		[DefaultValue(1440.0)]
		public double MarginLeft { get { return _marginLeft; } set { if (_marginLeft != value) { _marginLeft = value; Changed(); } } }

		[DefaultValue(1440.0)]
		public double MarginTop { get { return _marginTop; } set { if (_marginTop != value) { _marginTop = value; Changed(); } } }

		[DefaultValue(1440.0)]
		public double MarginRight { get { return _marginRight; } set { if (_marginRight != value) { _marginRight = value; Changed(); } } }

		[DefaultValue(1440.0)]
		public double MarginBottom { get { return _marginBottom; } set { if (_marginBottom != value) { _marginBottom = value; Changed(); } } }

		[DefaultValue(OrientationEnum.Auto)]
		public OrientationEnum Orientation { get { return _orientation; } set { if (_orientation != value) { _orientation = value; Changed(); } } }

		[DefaultValue(1)]
		public int Columns { get { return _columns; } set { if (_columns != value) { _columns = Math.Max(1, value); Changed(); } } }

		[DefaultValue(ColumnLayoutEnum.Down)]
		public ColumnLayoutEnum ColumnLayout { get { return _columnLayout; } set { if (_columnLayout != value) { _columnLayout = value; Changed(); } } }

		[DefaultValue(PaperKind.Letter)]
		public PaperKind PaperSize { get { return _paperSize; } set { if (_paperSize != value) { _paperSize = value; Changed(); } } }

		[DefaultValue(0.0)]
		public double CustomWidth { get { return _customWidth; } set { if (_customWidth != value) { _customWidth = value; Changed(); } } }

		[DefaultValue(0.0)]
		public double CustomHeight { get { return _customHeight; } set { if (_customHeight != value) { _customHeight = value; Changed(); } } }

		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageHeader { get { return _pageHeader; } set { if (_pageHeader != value) { _pageHeader = value; Changed(); } } }

		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageFooter { get { return _pageFooter; } set { if (_pageFooter != value) { _pageFooter = value; Changed(); } } }

		[DefaultValue(0.0)]
		public double LabelSpacingX { get { return _labelSpacingX; } set { if (_labelSpacingX != value) { _labelSpacingX = value; Changed(); } } }

		[DefaultValue(0.0)]
		public double LabelSpacingY { get { return _labelSpacingY; } set { if (_labelSpacingY != value) { _labelSpacingY = value; Changed(); } } }

		/// <summary>
		/// The page's size in twips: the custom size when set, else the paper's (Letter and A4 known, other
		/// kinds taken from the printer's list), turned for landscape.
		/// </summary>
		[Browsable(false)]
		public SizeF PageSize
		{
			get
			{
				SizeF size;
				if (_paperSize == PaperKind.Custom && _customWidth > 0 && _customHeight > 0)
					size = new SizeF((float)_customWidth, (float)_customHeight);
				else if (_paperSize == PaperKind.A4)
					size = new SizeF(11906, 16838);
				else
					size = new SizeF(12240, 15840);
				if (_orientation == OrientationEnum.Landscape && size.Height > size.Width)
					size = new SizeF(size.Height, size.Width);
				return size;
			}
		}

		/// <summary>The number of the page being rendered.</summary>
		[Browsable(false)]
		public int CurrentPage
		{
			get { return PageValue; }
		}

		public override string ToString()
		{
			return string.Format("Layout: {0}, {1}", _paperSize, _orientation);
		}

		void Changed()
		{
			_layoutDirty = true;
			if (report != null)
				report.IsDirty = true;
		}

		internal void SetDefaults()
		{
			_width = 0;
			_marginLeft = _marginTop = _marginRight = _marginBottom = Twips;
			_orientation = OrientationEnum.Auto;
			_columns = 1;
			_columnLayout = ColumnLayoutEnum.Down;
			_paperSize = PaperKind.Letter;
			_customWidth = _customHeight = 0;
			_pageHeader = _pageFooter = HdrFtrEnum.AllPages;
			_labelSpacingX = _labelSpacingY = 0;
			_layoutDirty = true;
		}

		/// <summary>The printer resolution setting changed: the pages must be rendered again.</summary>
		internal void DocumentPropertiesChanged(bool usePrinterResolution)
		{
			_layoutDirty = true;
		}

		#endregion

		#region ** pages

		/// <summary>The rendered page images.</summary>
		internal RenderTarget Pages
		{
			get { return _pages; }
			set
			{
				if (value != null && _pages != null && value.Listener == null)
					value.Listener = _pages.Listener;
				_pages = value;
			}
		}

		internal ArrayList _pageImages
		{
			get { return _pages; }
		}

		/// <summary>The device the pages are laid out against (the reference device context); the PDF export renders
		/// page metafiles at its resolution.</summary>
		internal Graphics TargetDevice
		{
			get { return ReferenceDC.Graphics; }
		}

		/// <summary>The width of one column of the report's body, in twips.</summary>
		internal double cxMaxPrintableArea
		{
			get
			{
				double w = PageSize.Width - _marginLeft - _marginRight;
				if (_columns > 1)
					w = w / _columns;
				return _width > 0 && _width < w ? _width : w;
			}
		}

		internal int ConvInchToDevicePoint(double twips)
		{
			return (int)Math.Round(twips * Dpi / Twips);
		}

		internal Rectangle ConvInchToDevicePoint(Rectangle twips)
		{
			int x = ConvInchToDevicePoint(twips.X), y = ConvInchToDevicePoint(twips.Y);
			return new Rectangle(x, y, ConvInchToDevicePoint(twips.Right) - x, ConvInchToDevicePoint(twips.Bottom) - y);
		}

		internal double ConvDevicePointToTwips(int pixels)
		{
			return pixels * Twips / Dpi;
		}

		#endregion

		#region ** the engine

		/// <summary>Forgets the pages and the position of the last run.</summary>
		internal void Reset()
		{
			EndDrawing();
			_pages.Clear();
			_deferred.Clear();
			OverlayReplacements.Clear();
			_groups.Clear();
			ImageCache.Clear();
			PageValue = 0;
			_y = _x = 0;
			cy = cyMax = 0;
			_newPage = 0;
			_bNewPage = false;
			_currSection = _curPageSection = SectionTypeEnum.Undefined;
		}

		/// <summary>
		/// Starts a run once the data is open: parses the fields' and groups' expressions against it,
		/// tells the export filter the report starts, opens the first page and prints the report's header
		/// (with the data on the first record).
		/// </summary>
		internal void InitEngine()
		{
			foreach (Group g in report.GroupList)
				g.Compile();
			foreach (Field f in report.FieldList)
				f.Compile();
			ExportFilter filter = report.GetRootExportFilter();
			if (filter != null)
				filter.StartReport(report);
			_layoutDirty = false;
			StartPage();
			Section header = report.GetSection(SectionTypeEnum.Header, true);
			if (header != null)
				header.PrintSection(false, null);
		}

		/// <summary>
		/// Ends a run: prints the report's footer (with the data on the last record), closes the last page,
		/// draws the page counts and tells the export filter.
		/// </summary>
		internal void NotifyFinalized()
		{
			Section footer = report.GetSection(SectionTypeEnum.Footer, true);
			if (footer != null && !report.Cancel)
				footer.PrintSection(false, null);
			if (_g != null)
				EndPage();
			int pages = _pages.Count;
			foreach (object[] d in _deferred)
			{
				int index = (int)d[0];
				Image img = (Image)_pages[index];
				using (Graphics g = Graphics.FromImage(img))
					((Field)d[1]).Draw(g, (Rectangle)d[2], ((string)d[3]).Replace(ReportScript.STR_PAGESTAG, pages.ToString()));
				_pages[index] = img;
			}
			_deferred.Clear();
			OverlayReplacements[ReportScript.STR_PAGESTAG] = pages.ToString();
			ExportFilter filter = report.GetRootExportFilter();
			if (filter != null)
				filter.EndReport();
		}

		bool Shows(HdrFtrEnum mode, bool first)
		{
			if (!first)
				return true;
			Section header = report.GetSection(SectionTypeEnum.Header, true);
			if (header == null)
				return true;
			return mode == HdrFtrEnum.AllPages || mode == HdrFtrEnum.NotWithReportFtr;
		}

		// starts a page: a white image, the page header, then the body's limits
		void StartPage()
		{
			SizeF size = PageSize;
			cyPage = size.Height;
			_page = new Bitmap(Math.Max(1, ConvInchToDevicePoint(size.Width)), Math.Max(1, ConvInchToDevicePoint(size.Height)));
			_page.SetResolution((float)Dpi, (float)Dpi);
			_g = Graphics.FromImage(_page);
			_g.Clear(Color.White);
			_y++;
			_x = 0;
			PageValue++;
			cx = _marginLeft;
			cy = _marginTop;
			_newPage = 0;
			_bNewPage = false;

			ExportFilter filter = report.GetRootExportFilter();
			if (filter != null && _y > 1)
				filter.NewPage();

			bool first = _y == 1;
			Section footer = report.GetSection(SectionTypeEnum.PageFooter, true);
			double footerHeight = footer != null && Shows(_pageFooter, first) ? footer.ComputeRenderHeight() : 0;
			cyMax = cyPage - _marginBottom - footerHeight;

			report.FireStartPage();
			Section header = report.GetSection(SectionTypeEnum.PageHeader, true);
			if (header != null && Shows(_pageHeader, first))
				PrintPageSection(header);
			_contentTopMargin = cy;
		}

		// ends a page: the page footer, then the image goes to the page list
		void EndPage()
		{
			Section footer = report.GetSection(SectionTypeEnum.PageFooter, true);
			if (footer != null && Shows(_pageFooter, _y == 1))
			{
				cy = cyMax;
				double limit = cyMax;
				cyMax = cyPage - _marginBottom;
				PrintPageSection(footer);
				cyMax = limit;
			}
			report.FireEndPage();
			EndDrawing();
			_pages.Add(_page);
			_page = null;
		}

		void EndDrawing()
		{
			if (_g != null)
			{
				_g.Dispose();
				_g = null;
			}
		}

		void PrintPageSection(Section s)
		{
			bool inPage = _inPageSection;
			_inPageSection = true;
			try
			{
				s.PrintSection(true, null);
			}
			finally
			{
				_inPageSection = inPage;
			}
		}

		/// <summary>Closes the page and opens the next one (not from within a page header or footer).</summary>
		internal void SetNewPage(int flags)
		{
			if (_inPageSection || _g == null)
				return;
			EndPage();
			StartPage();
		}

		internal void NextPage(int flags, bool force)
		{
			SetNewPage(flags);
		}

		/// <summary>Where the section starts on the page (zy) and where it ends (zFooter).</summary>
		internal void GetZ(Section s, out double zy, out double zFooter)
		{
			zy = cy;
			zFooter = cy + s.renderHeight;
		}

		/// <summary>The height left for the body on this page.</summary>
		internal double GetAvailableHeight()
		{
			return cyMax - cy;
		}

		/// <summary>A section was printed: the position moves below it.</summary>
		internal void FlushHorz(double zFooter, double height)
		{
			cy += height;
		}

		/// <summary>The top-left corner of the next label cell for the section.</summary>
		internal void NextCellTopLeft(Section s, out double left, out double top)
		{
			double cellWidth = cxMaxPrintableArea + _labelSpacingX;
			if (_columns > 1 && _x >= _columns)
			{
				_x = 0;
				cy += s.Height + _labelSpacingY;
			}
			if (cy + s.Height > cyMax && _bNewPage)
				SetNewPage((int)ReportFlags.Flag1);
			left = _marginLeft + _x * cellWidth;
			top = cy;
		}

		/// <summary>Skips a label cell: the next one is beside it, or below its row.</summary>
		internal void AdvanceRelativeToCell(double top, double height)
		{
			_bNewPage = true;
			_x++;
			if (_x >= _columns)
			{
				_x = 0;
				cy = top + height + _labelSpacingY;
			}
		}

		/// <summary>
		/// Draws a field on the page; a text showing the page count is drawn when the run ends and the
		/// count is known.
		/// </summary>
		internal void DrawField(Field f, Rectangle rcTwips, string text)
		{
			if (_g == null)
				return;
			Rectangle rc = ConvInchToDevicePoint(rcTwips);
			if (text != null && text.IndexOf(ReportScript.STR_PAGESTAG) > -1)
			{
				_deferred.Add(new object[] { _pages.Count, f, rc, text });
				return;
			}
			f.Draw(_g, rc, text);
		}

		public void Dispose()
		{
			EndDrawing();
			ReferenceDC.Dispose();
			if (_page != null)
			{
				_page.Dispose();
				_page = null;
			}
		}

		#endregion
	}
}
