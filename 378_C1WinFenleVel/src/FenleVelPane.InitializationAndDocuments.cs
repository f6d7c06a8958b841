/*
 * Sets up and tears down the preview pane, creates print documents whose type depends on a file or
 * stream, and maps points between client pixels and the zoomed grid of pages. Construction runs
 * Init, which raises _inPageLayout around InitializeComponent and _init so layout waits for the
 * single _updatePreviewLayout call at the end; BeginInit and EndInit bracket designer loading the
 * same way and also lock history. Page positions live in the two-dimensional _pageDescs array,
 * indexed by row and column, which the lookup, visibility and text-width helpers scan. Coordinate
 * helpers combine ZoomFactor, _scrollPosition, _pagesOffset and PreviewRectangle, and
 * _updatePreviewLayout recomputes zoom, offsets and scroll sizes in a fixed order before
 * repainting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Windows.Forms.Design;
using System.Xml;

using C1.FenleVel;
using C1.Win.FenleVel.Design;
using C1.Win.C1Themes.Shared;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;
using C1.TalleRen;
using TalleRen.Properties;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Represents the barebones control showing the preview of the associated document.
	/// To add functionality, other FenleVel components can be connected to this control.
	/// </summary>
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, IC1ThemeControl
	{
		/// <summary>
		/// Returns false when the lengths differ; otherwise compares eight bytes per loop step and
		/// stops at the first mismatch. The inner indexes reach i + 7, so both arrays are expected
		/// to have a length that is a multiple of eight.
		/// </summary>
		private static bool SameSignature(byte[] arr, byte[] src)
		{
			if (arr.Length != src.Length)
				return false;
			for (int i = 0; i < arr.Length; i += 8)
				if (arr[i] != src[i] || arr[i + 1] != src[i + 1] || arr[i + 2] != src[i + 2] ||
					arr[i + 3] != src[i + 3] || arr[i + 4] != src[i + 4] || arr[i + 5] != src[i + 5] ||
					arr[i + 6] != src[i + 6] || arr[i + 7] != src[i + 7])
					return false;
			return true;
		}

		private void Init()
		{
            // InitRplPane runs before the layout counter is raised; Dispose pairs it with
            // DoneRplPane.
            InitRplPane();

            // While _inPageLayout is nonzero, _updateZoomFactor does not rebuild page descriptors
            // on demand, so the setup below does not start partial layouts.
            _inPageLayout++;

			InitializeComponent();
			_init();
			// One explicit layout pass runs while the counter is still raised; lowering it
			// afterwards lets later changes lay out normally.
			_updatePreviewLayout();

			_inPageLayout--;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed resources are released only on an explicit Dispose: the document handler
			// first, then the pane state from InitRplPane, components, the rulers font, the pens
			// and the cached images.
			if (disposing)
			{
				_docHandler.Dispose();

				DoneRplPane();

				if (components != null)
					components.Dispose();
				
				// pens
				_rulersFont.Dispose();
				if (_previewOutlinePen != null)
					_previewOutlinePen.Dispose();
				if (_previewShadowPen != null)
					_previewShadowPen.Dispose();
				if (_pageOutlinePen != null)
					_pageOutlinePen.Dispose();
				// The pane owns the images in _imagesToDispose; clearing the list after disposing
				// them keeps a later pass from disposing them again.
				foreach (Image im in _imagesToDispose)
					im.Dispose();
				_imagesToDispose.Clear();
			}
			base.Dispose(disposing);
		}

		#region internal stuff

		/// <summary>
		/// Gets a new instance of C1MultiDocument.
		/// Used in Designer to init Document property.
		/// </summary>
		/// <returns></returns>
		internal static C1MultiDocument NewC1MultiDocument()
		{
			return new C1MultiDocument("c1v01xKnEi8asw4ZZxo/Ei8Sbw540wovDtMKYxJ0=");
		}

		/// <summary>
		/// Gets a new instance of C1PrintDocument.
		/// Used in Designer to init Document property.
		/// </summary>
		/// <returns></returns>
		internal static C1PrintDocument NewC1PrintDocument()
		{
			return new C1PrintDocument("c1v01xKnEi8asw4ZZxo/Ei8Sbw540wovDtMKYxJ0=");
		}

		/// <summary>
		/// Gets a new C1PrintDocument instance depending on document file type.
		/// </summary>
		/// <param name="fileName"></param>
		internal static C1PrintDocument NewC1PrintDocument(string fileName)
		{
			// A failure to open or probe the file falls back to a plain C1PrintDocument, so the
			// caller gets a document rather than an exception.
			try
			{
				// Only the document type is chosen from the file; the returned instance is not
				// loaded with its contents, and the stream is closed when the probe returns.
				using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					return NewC1PrintDocument(fs);
			}
			catch 
			{}

			// new from FileStream suddenly failed, we have no other choice.
			return NewC1PrintDocument();
		}

		/// <summary>
		/// Gets a new C1PrintDocument instance depending on document file type.
		/// </summary>
		/// <param name="stream"></param>
		internal static C1PrintDocument NewC1PrintDocument(Stream stream)
		{
			try
			{
				// The position is saved so the finally block can rewind the stream after peeking
				// at the root element, leaving it where the caller had it.
				long pos = stream.Position;
				XmlTextReader reader = new XmlTextReader(stream);
				string org = null;
				try
				{
					// A null resolver keeps the reader from fetching external DTDs or entities
					// while probing.
					reader.XmlResolver = null;
					reader.WhitespaceHandling = System.Xml.WhitespaceHandling.Significant;
					// MoveToContent skips the declaration, comments and whitespace to reach the
					// root; anything other than an element gives the default document.
					reader.MoveToContent();
					if (reader.NodeType != System.Xml.XmlNodeType.Element)
						return NewC1PrintDocument();
					// The root element name is decoded into a type name, so a saved document of a
					// derived class can be re-created as that class.
					org = Utils.DecodeTypeName(reader.Name);
				}
				catch
				{ 
					// some exception, it's better to create a default type...
					return NewC1PrintDocument();
				}
				finally
				{
					// The reader is dropped rather than closed, which leaves the caller's stream
					// open; the seek then restores the saved position on every exit from the try.
					reader = null;
					stream.Seek(pos, SeekOrigin.Begin);
				} 
				Type t = Utils.FindType(org);
				// The default instance is used when the type is unknown, is C1PrintDocument or
				// SampleC1PrintDocument itself, or does not derive from C1PrintDocument; only
				// other subclasses are created by reflection.
				if (t == null || t == typeof(C1PrintDocument) || t == typeof(SampleC1PrintDocument) ||
					!typeof(C1PrintDocument).IsAssignableFrom(t))
					return NewC1PrintDocument();

				// Only a public parameterless constructor is accepted; a subclass without one gets
				// the default document.
				ConstructorInfo ci = t.GetConstructor(Type.EmptyTypes);
				if (ci == null)
					return NewC1PrintDocument();

				return (C1PrintDocument)ci.Invoke(null);
			}
			catch
			{}

			// just to be safe.
			return NewC1PrintDocument();
		}

		#endregion

		#region ISupportInitializer methods

		internal bool Initializing
		{
			get { return _initializing; }
		}

		/// <summary>
		/// Raising _inPageLayout and _historyLockCount defers layout and history recording while
		/// the designer sets properties; EndInit lowers both.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			_inPageLayout++;
			_historyLockCount++;
		}

		void ISupportInitialize.EndInit()
		{
			_initializing = false;

			// check if anything changed during initialization
			_toolTip.RefetchTexts();
            // A report with no generated pages is rendered here so the pane has pages to lay out;
            // both report kinds are checked independently.
            C1.TalleRen.TalleRen report = Document as C1.TalleRen.TalleRen;
            if (report != null && report.BeldaTorInternal.Pages.Count == 0)
                report.Render();
            C1.FendaRio.FendaRioReportBase rdlReport = Document as C1.FendaRio.FendaRioReportBase;
            if (rdlReport != null && rdlReport.BeldaTorInternal.Pages.Count == 0)
                rdlReport.Render();
            if (SsrsSource != null)
                OnCheckSsrsDirty();
            // This layout pass runs while both counters are still raised, under the same
            // suppression as the rest of loading.
            _updatePreviewLayout();

			_inPageLayout--;
			_historyLockCount--;

			// The opening document is added to the visited documents only after the history
			// counter has been lowered.
			if (Document != null)
				AddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);

            // External tools are attached and refreshed only after loading completes; the preview
            // progress bar stays visible only in design mode.
            FenleVelToolsIntegrator integrator = ToolsIntegrator;
            if (integrator != null)
            {
                integrator.AttachTools(this);
                integrator.StateUpdate();
                if (integrator.PreviewProgressBar != null)
                    integrator.PreviewProgressBar.Visible = DesignMode;
            }
        }

        #endregion

        #region internal conf
		/// <summary>
		/// Setup all we need.
		/// </summary>
		private void _init()
		{
			// History options and the page structures are created before the view history, visited
			// documents and selection objects that are built on this pane.
			_historyOptions = new HistoryOptions(this);
			_historyOptions.PropertyChanged += new PropertyChangedEventHandler(_historyOptions_PropertyChanged);

			_initPages();

			_viewHistory = new ViewHistoryItemCollection(this);
			_visitedDocuments = new VisitedDocumentCollection(this);
            _selection = new PreviewSelection(this);

			// Selectable lets the pane take keyboard focus; UserPaint with AllPaintingInWmPaint
			// and OptimizedDoubleBuffer makes all drawing happen in the control's own
			// double-buffered paint.
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// Built-in scrolling is off; the pane drives its own scroll bars through the Scroll
			// handlers wired below.
			AutoScroll = false;
            
            _toolTip = new PreviewToolTip(this);
            _toolTip.GetToolTips += new PreviewToolTip.GetToolTipsEventHandler(_toolTip_GetToolTips);
			_hscrollbar.Parent = this;
			_vscrollbar.Parent = this;
            _hscrollbar.TabStop = false;
            _vscrollbar.TabStop = false;
			_hscrollbar.Cursor = Cursors.Default; // to avoid hiding mouse cursor
			_vscrollbar.Cursor = Cursors.Default;
            _hscrollbar.Scroll += new ScrollEventHandler(_hscrollbar_Scroll);
            _vscrollbar.Scroll += new ScrollEventHandler(_vscrollbar_Scroll);

		    // Each ruler starts at the size in _toolsArea, which _resetToolsAreaSize recomputes
		    // below; docking places them along the top and left edges.
		    _horzRuler.Size = _toolsArea;
            _horzRuler.Dock = DockStyle.Top;
			this.Controls.Add(_horzRuler);

			_vertRuler.Size = _toolsArea;
			_vertRuler.Dock = DockStyle.Left;
			this.Controls.Add(_vertRuler);

			_rulersFmt.Alignment = StringAlignment.Center;
			_rulersFmt.LineAlignment = StringAlignment.Center;
			// The ruler font is a 7-point regular font in the menu font's family; the temporary
			// menu font is disposed here, while _rulersFont is kept until Dispose.
			using (var font = SystemFonts.MenuFont)
				_rulersFont = new System.Drawing.Font(font.FontFamily.Name, 7f, FontStyle.Regular);
			
			_refreshPens();
			_resetToolsAreaSize();
			// Reversible drawing is chosen when the OS major version is below 6.
			_useReversibleDraw = (Environment.OSVersion.Version.Major < 6);

			// The 100 ms timer starts disabled; _finishMouseOp stops it when a mouse operation
			// ends.
			_mouseTimer.Interval = 100;
			_mouseTimer.Enabled = false;
			_mouseTimer.Tick += new System.EventHandler(_mouseTimer_Tick);

			ResetZoomSteps();

			_printOptions.PropertyChanged += new PropertyChangedEventHandler(_printOptions_PropertyChanged);
			_setPrinterSettings(null);

			// File actions are bound to the current Document and ExportOptions; long operations
			// they start are routed to _longOperationHandler.
			_previewFileActions = new FenleVelFileActions(this.Document, this.ExportOptions);
			_previewFileActions.LongOperation += new LongOperationEventHandler(_longOperationHandler);

			// Cursor, key handlers and context menu come last, after the scroll bars exist, since
			// _setCursor can read their Enabled state.
			_setCursor();
			_initKeyHandlers();
			_initContextMenu();
		}

		/// <summary>
		/// Null unless IntegrateExternalTools has been set to true.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		public FenleVelToolsIntegrator ToolsIntegrator { get { return _toolsIntegrator; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool IntegrateExternalTools
		{
			get
			{
				return (ToolsIntegrator != null);
			}
			set
			{
				// Only an actual change acts: turning it on creates a new integrator and attaches
				// this pane; turning it off detaches the tools, clears its PreviewPane and drops
				// it.
				if (value != IntegrateExternalTools) {
					if (value) {
						_toolsIntegrator = new FenleVelToolsIntegrator();
						_toolsIntegrator.AttachTools(this);
						} else {
						ToolsIntegrator.DetachTools();
						ToolsIntegrator.PreviewPane = null;
						_toolsIntegrator = null; }
				}
			}
		}

        internal bool IsDesignMode
        {
            get { return DesignMode; }
        }

		/// <summary>
		/// H is the horizontal ruler's height and V the vertical ruler's width, each 22 when that
		/// ruler is shown and 0 otherwise, and both stay 0 in SsrsLayout. Example: only the
		/// horizontal ruler gives _toolsArea = (0, 22), so the top ruler is 22 high and the left
		/// one 0 wide.
		/// </summary>
		private void _resetToolsAreaSize()
		{
			int H = 0;
			int V = 0;
			// horizontal
			if (!SsrsLayout)
			{
				if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
					H = 22;
				if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
					V = 22;
			}
			_toolsArea = new Size(V, H);
			_horzRuler.Size = _toolsArea;
			_vertRuler.Size = _toolsArea;
		}

		/// <summary>
		/// Centers the pages in unzoomed units. Example: preview width 800, zoom 0.5, widest row
		/// 1000: 500 &lt; 800, so X = (800 / 0.5 - 1000) / 2 = 300. In non-continuous mode the
		/// shown rows are also centered vertically when their height plus padding on both sides is
		/// below the visible height.
		/// </summary>
		private void _calcPagesOffset()
		{
			_pagesOffset = Point.Empty;
			Rectangle pr = this.PreviewRectangle;
			if (_maxSize.Width * ZoomFactor < pr.Width)
				_pagesOffset.X = (int)Math.Round(((pr.Width / ZoomFactor - _maxSize.Width) / 2));
			if (!Continuous)
			{
				int top;
				int h;
				_calcShowableRowsTopHeight(out top, out h);
				double vstep = pr.Height / ZoomFactor - h - this.SidesPadding.Height * 2;
				if (vstep> 0)
				{
					_pagesOffset.Y = (int)Math.Round((vstep / 2));
				}
			}
		}

		/// <summary>
		/// Checks if a page is currently shown (at least partly).
		/// </summary>
		/// <param name="pageIdx"></param>
		/// <returns></returns>
		private bool _isPageShowable(int pageIdx)
		{
			// In continuous mode any existing page counts as showable; otherwise only pages in the
			// rows returned by _getNonContShowableRows do.
			if (Continuous)
				return pageIdx >= 0 && pageIdx < Pages.Count;
			int fromrow;
			int nrows;
			_getNonContShowableRows(out fromrow, out nrows);
			for (int row = fromrow; row < fromrow + nrows; row++)
			{
				for (int col = 0; col < _pageDescs.GetLength(1); col++)
				{
					PageDesc pd = _pageDescs[row, col];
					if (pd != null && pd.PageIdx == pageIdx)
						return true;
				}
			}
			return false;
		}

		private void _getShowableRows(out int from, out int n)
		{
			// Continuous mode covers every row of the grid.
			if (Continuous)
			{
				from = 0;
				n = _pageDescs.GetLength(0);
			}
			else
			{
				_getNonContShowableRows(out from, out n);
			}
		}

		/// <summary>
		/// Finds the row holding StartPageIdx and returns at most Rows rows from it, clipped to the
		/// grid. Example: 10 grid rows, start page in row 8, Rows = 3 gives fromrow 8 and nrows 2.
		/// When StartPageIdx is not in the grid, fromrow stays -1 and nrows is 0.
		/// </summary>
		private void _getNonContShowableRows(out int fromrow, out int nrows)
		{
			fromrow = -1;
			nrows = _pageDescs.GetLength(0);
			int cols = _pageDescs.GetLength(1);
			for (int row = 0; row < nrows && fromrow == -1; row++)
				for (int col = 0; col < cols && fromrow == -1; col++)
				{
					PageDesc pd = _pageDescs[row, col];
					if (pd != null && pd.PageIdx == StartPageIdx)
						fromrow = row;
				}
			if (fromrow != -1)
				nrows = Math.Min(Rows, _pageDescs.GetLength(0) - fromrow);
			else
				nrows = 0;
		}

		/// <summary>
		/// Finds the row and column of the page with the given index.
		/// </summary>
		/// <param name="pageIdx"></param>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		private bool _pageDescByPageIdx(int pageIdx, out int row, out int col)
		{
			// Starts at the row the page would occupy if every row were full (pageIdx / ncols,
			// capped at the last row), scans forward until a higher page index appears, then scans
			// backward from the row above until a lower one appears. Example: 3 columns and
			// pageIdx 7 give estimated row 2. Both outputs are -1 when the page is absent or the
			// grid is empty.
			int nrows = _pageDescs.GetLength(0);
			if (nrows != 0)
			{
				int ncols = _pageDescs.GetLength(1);
				if (ncols != 0)
				{
					int estimRow = Math.Min(pageIdx / ncols, nrows - 1);
					bool passed = false;
					// seek forward from estimated idx
					for (row = estimRow; row < nrows && !passed; row++)
					{
						for (col = 0; col < ncols; col++)
						{
							if (_pageDescs[row, col] != null)
							{
								if (_pageDescs[row, col].PageIdx == pageIdx)
									return true;
								if (_pageDescs[row, col].PageIdx > pageIdx)
								{
									passed = true;
									break;
								}
							}
						}
					}
					// previous step intentionally omitted the boundary case -
					// now look backward from estimated index
					passed = false;
					for (row = estimRow - 1; row >= 0 && !passed; row--)
					{
						for (col = ncols - 1; col >= 0; col--)
						{
							if (_pageDescs[row, col] != null)
							{
								if (_pageDescs[row, col].PageIdx == pageIdx)
									return true;
								if (_pageDescs[row, col].PageIdx < pageIdx)
								{
									passed = true;
									break;
								}
							}
						}
					}
				}
			}
			row = col = -1;
			return false; // nothing found
		}

		private PageDesc _pageDescByPageIdx(int pageIdx)
		{
			int row;
			int col;
			if (_pageDescByPageIdx(pageIdx, out row, out col))
				return _pageDescs[row, col];
			return null;
		}

		/// <summary>
		/// Searches only the _visibleRowCount rows starting at _visibleRowIdx, so a page scrolled
		/// out of view gives null.
		/// </summary>
		private PageDesc _pageDescOfVisiblePage(int pageIdx)
		{
			for (int row = _visibleRowIdx; row < _visibleRowIdx + _visibleRowCount; row++)
				for (int col = 0; col < _pageDescs.GetLength(1); col++)
					if (_pageDescs[row, col] != null && _pageDescs[row, col].PageIdx == pageIdx)
						return _pageDescs[row, col];
			return null;
		}

		/// <summary>
		/// Transforms client coordinates into document coordinates (not accounting for position of the page inside PreviewRect).
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		private PointF _clientToPageView(PointF p)
		{
			// Removes the preview origin, divides by ZoomFactor to get unzoomed units, then
			// subtracts scroll and centering offsets; _pageViewToClient applies the inverse.
			// Example: client X 150, preview X 50, zoom 2, scroll X -100, offset 0 gives 50 + 100
			// = 150.
			p.X -= PreviewRectangle.X;
			p.Y -= PreviewRectangle.Y;
			p.X = (float)(p.X / ZoomFactor - _scrollPosition.X - _pagesOffset.X);
			p.Y = (float)(p.Y / ZoomFactor - _scrollPosition.Y - _pagesOffset.Y);
			return p;
		}

		/// <summary>
		/// Transforms client coordinates into document coordinates (not accounting for position of the page inside PreviewRect).
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		private Point _clientToPageView(Point p)
		{
			return Point.Round(_clientToPageView(new PointF(p.X, p.Y)));
		}

		private Point _pageViewToClient(PointF pv)
		{
			Point p = Point.Empty;
			p.X = (int)Math.Round(ZoomFactor * (pv.X + _pagesOffset.X + _scrollPosition.X));
			p.Y = (int)Math.Round(ZoomFactor * (pv.Y + _pagesOffset.Y + _scrollPosition.Y));
			p.X += PreviewRectangle.X;
			p.Y += PreviewRectangle.Y;
			return p;
		}

		private Rectangle _pageViewToClient(RectangleF rv)
		{
			Point lt = _pageViewToClient(rv.Location);
			// Both corners are converted and rounded separately, so the resulting size can differ
			// from the zoomed size by a pixel.
			Point rb = _pageViewToClient(new PointF(rv.Right, rv.Bottom));
			return Rectangle.FromLTRB(lt.X, lt.Y, rb.X, rb.Y);
		}

		/// <summary>
		/// Finds the page at given client coordinates.
		/// </summary>
		/// <param name="clientPt"></param>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		private bool _pageDescByClientCoords(Point clientPt, out int row, out int col)
		{
			// Outputs are -1 when the grid has no rows or no columns.
			row = col = -1;
			// can't find anything in empty document.
			if (_pageDescs.GetLength(0) == 0 || _pageDescs.GetLength(1) == 0)
				return false;

			// Comparisons below are made in page-view units against each PreviewRect, over the
			// visible rows only.
			clientPt = _clientToPageView(clientPt);
			int lastVisibleRow = 0;
			int lastVisibleCol = -1;
			int nextVisibleTop = 0;
			int from = this._visibleRowIdx;
			int n = this._visibleRowCount;
			for (row = from; row < from + n; row++)
			{
				for (col = 0; col < _pageDescs.GetLength(1); col++)
				{
					PageDesc pd = _pageDescs[row, col];
					if (pd != null)
					{
						if (pd.PreviewRect.Contains(clientPt))
							return true;
						// Remembers the last page whose top is above the point, so a miss still
						// reports that page through row and col while returning false.
						if (clientPt.Y > pd.PreviewRect.Y)
						{
							lastVisibleRow = row;
							lastVisibleCol = col;
						}
						// For columns after the first, nextVisibleTop takes the smaller of itself
						// and the page top; it is reset to 0 after each row, and the scan stops
						// once the point lies above it.
						nextVisibleTop = col == 0 ? nextVisibleTop : (int)Math.Min(nextVisibleTop, pd.PreviewRect.Y);
					}
				}
				if (clientPt.Y < nextVisibleTop)
					break; // we already went past the needed row
				nextVisibleTop = 0;
			}
			row = lastVisibleRow;
			col = lastVisibleCol;
			return false;
		}

		/// <summary>
		/// Applies the page's own zoom, then its place in the grid and inside its cell, then scroll
		/// and centering offsets, and finally ZoomFactor and the preview origin. Example: X 10,
		/// PageZoom 1, PreviewRect X 20, LocInPreview X 5, offsets 0, ZoomFactor 2, preview X 30
		/// gives (10 + 20 + 5) * 2 + 30 = 100.
		/// </summary>
		private PointF _documentToClient(PageDesc pd, PointF ptPage)
		{
			// first, get to page coordinates
			ptPage.X = (float)(ptPage.X * pd.PageZoom);
			ptPage.Y = (float)(ptPage.Y * pd.PageZoom);
			// move to the page's corner
			ptPage.X += pd.PreviewRect.X;
			ptPage.Y += pd.PreviewRect.Y;
			// correct for position on the preview
			ptPage.X += pd.LocInPreview.X;
			ptPage.Y += pd.LocInPreview.Y;
			// account for scrolling
			ptPage.X += _scrollPosition.X + _pagesOffset.X;
			ptPage.Y += _scrollPosition.Y + _pagesOffset.Y;
			// apply zoom factor
			return new PointF(
				(float)(ptPage.X * ZoomFactor) + PreviewRectangle.X,
				(float)(ptPage.Y * ZoomFactor) + PreviewRectangle.Y);
		}

		/// <summary>
		/// Returns the percentage of the page's preview rectangle inside the visible area, rounded
		/// to two decimals, e.g. 50 for a half-visible page; pages that are not showable give 0.
		/// </summary>
		private double _getPageVisibility(PageDesc pd)
		{
			// invisible pages are completely unvisible
			if (pd == null || !_isPageShowable(pd.PageIdx))
				return 0;
			// transform preview rectagle to page coordinates
			RectangleF viewRect = DrawingUtil.ZoomRect(new RectangleF(PointF.Empty, PreviewRectangle.Size), 1 / ZoomFactor);
			// time to take scroll position into account
			viewRect.Offset(-_scrollPosition.X, -_scrollPosition.Y);
			// calculate the intersection
			viewRect.Intersect(pd.PreviewRect);
			// No overlap leaves an empty rectangle, so the result is 0.
			return Math.Round(viewRect.Width * viewRect.Height * 100 / (pd.PreviewRect.Width * pd.PreviewRect.Height), 2);
		}

		/// <summary>
		/// In non-continuous mode top is the smallest page top in the shown rows plus the vertical
		/// centering offset, and height sums each row's tallest page. With no shown rows, top stays
		/// int.MaxValue and height 0.
		/// </summary>
		private void _calcShowableRowsTopHeight(out int top, out int height)
		{
			// continuous mode is easy
			if (this.Continuous)
			{
				top = 0;
				height = _maxSize.Height;
			}
			else
			{
				int fromrow;
				int nrows;
				_getNonContShowableRows(out fromrow, out nrows);
				int ncols = _pageDescs.GetLength(1);
				top = int.MaxValue;
				height = 0;
				if (fromrow != -1)
				{
					for (int row = fromrow; row < fromrow + nrows; row++)
					{
						int thisRowHeight = 0;
						for (int col = 0; col < ncols; col++)
						{
							PageDesc pd = _pageDescs[row, col];
							if (pd != null)
							{
								top = (int)Math.Min(top, pd.PreviewRect.Y);
								thisRowHeight = (int)Math.Max(thisRowHeight, pd.PreviewRect.Height);
							}
						}
						height += thisRowHeight;
					}
					top += _pagesOffset.Y;
				}
			}
		}
		#endregion

		#region layout methods

		/// <summary>
		/// Picks the zoom for _zoomMode; Custom keeps the current value. PageWidth fits the widest
		/// row to the preview width, WholePage also caps it so the start page's rows plus padding
		/// fit the height, and TextWidth fits the text area plus a 2% gap on each side. Example:
		/// text width 500 gives gap 10, and a 780-wide preview gives zoom 780 / 520 = 1.5.
		/// </summary>
		private void _updateZoomFactor()
		{
			double zoom = ZoomFactor;
			float offset = 0f;
			switch (_zoomMode)
			{
				case ZoomModeEnum.ActualSize:
					zoom = 1;
					break;
				case ZoomModeEnum.PageWidth:
				case ZoomModeEnum.TextWidth:
				case ZoomModeEnum.WholePage:
					// Page descriptors are built on demand only when no layout is already in
					// progress.
					if (_maxSize.IsEmpty && _inPageLayout == 0)
						_updatePageDescs();
					if (Pages.Count != 0)
					{
						if (StartPageIdx >= 0 || StartPageIdx < Pages.Count)
						{
							if (_zoomMode == ZoomModeEnum.TextWidth && !_hidingVertMargins)
							{
								float textWidth = _findTextWidth(out offset);
								float gap = textWidth * 0.02f;
								zoom = (double)PreviewRectangle.Width / (textWidth + gap * 2f);
								// Moving the offset left by the gap lets the scroll below show the
								// gap before the text's left edge.
								offset -= gap;
							}
							else
							{
								zoom = (double)PreviewRectangle.Width / _maxSize.Width;
								if (_zoomMode == ZoomModeEnum.WholePage)
								{
									double height = SidesPadding.Height * 2 + (Continuous ? 0 : PagesPaddingCurr.Height * (Rows - 1));
									PageDesc pd = _pageDescByPageIdx(StartPageIdx);
									if (pd != null)
										height += pd.PreviewRect.Height * (Continuous ? 1 : Rows);
									zoom = Math.Min(zoom, PreviewRectangle.Height / height);
								}
							}
						}
					}
					break;
				case ZoomModeEnum.Custom:
					break;
			}
			// Differences below 0.0005 are ignored; the setter runs with _inPageLayout raised.
			if (Math.Round(zoom - ZoomFactor, 3) != 0)
			{
				_inPageLayout++;
				ZoomFactor = zoom;
				_inPageLayout--;
			}
			// Only TextWidth can set a nonzero offset; scroll size and centering are refreshed
			// before scrolling horizontally to the text's left edge.
			if (offset != 0)
			{
				_setScrollSize(true);
				_calcPagesOffset();
				_updateScrollPosition(-offset, _scrollPosition.Y, true);
			}
		}

		/// <summary>
		/// Order matters: descriptors, then zoom, then centering offset, then vertical position and
		/// scroll size. When zoom is unchanged the current scroll position is reapplied against the
		/// new scroll size; otherwise _setScrollSize is told the zoom changed.
		/// </summary>
		private void _updatePreviewLayout(bool updatePageDescs, bool append)
		{
			if (updatePageDescs)
				_updatePageDescs(append);
			double oldZoom = ZoomFactor;
			_updateZoomFactor();
			_calcPagesOffset();
			_adjustVertScrollPos();
			bool zoomChanged = oldZoom != ZoomFactor;
			_setScrollSize(zoomChanged);
			if (!zoomChanged)
				_updateScrollPosition(_scrollPosition.X, _scrollPosition.Y, true);
			this.Invalidate();
		}

		private void _updatePreviewLayout()
		{
			_updatePreviewLayout(true, false);
		}

		/// <summary>
		/// When the single descriptor can be updated in place, a repaint is needed only if that
		/// page is in view; otherwise the whole layout is rebuilt.
		/// </summary>
		private void _updateSinglePagePreview(int pageIdx)
		{
			if (_updateSinglePageDesc(pageIdx))
			{
				if (_pageDescOfVisiblePage(pageIdx) != null)
					this.Invalidate();
			}
			else
			{
				_updatePreviewLayout(true, false);
			}
		}

		/// <summary>
		/// Calculates the width of the text area of the visible pages.
		/// </summary>
		/// <param name="offset">Left edge of the text area.</param>
		/// <returns></returns>
		private float _findTextWidth(out float offset)
		{
			// For each column, the first visible row holding a page supplies its values; the
			// leftmost such column gives the left text edge (page left plus left margin) and the
			// rightmost gives the right edge (page left plus zoomed width minus right margin).
			// Example: edges 40 and 540 give offset 40 and width 500.
			bool[] colDone = new bool[Cols];
			float left = 0f;
			float right = 0f;
			int leftCol = int.MaxValue;
			int rightCol = int.MinValue;
			for (int row = _visibleRowIdx; row < _visibleRowIdx + _visibleRowCount; row++)
			{
				for (int col = 0; col < Cols; col++)
				{
					if (!colDone[col] && _pageDescs[row, col] != null)
					{
						colDone[col] = true;
						PageDesc pd = _pageDescs[row, col];
						if (leftCol > col)
						{
							left = pd.PreviewRect.Left + pd.LocInPreview.X + pd.Margins.Left;
							leftCol = col;
						}
						if (rightCol < col)
						{
							right = (float)(pd.PreviewRect.Left + pd.LocInPreview.X + pd.PageSize.Width * pd.PageZoom - pd.Margins.Right);
							rightCol = col;
						}
					}
				}
			}
			offset = left;
			return right - left;
		}

		private bool _hidingHorzMargins
		{
			get { return (_hideMarginsState & HideMarginsFlags.Horizontal) != 0; }
		}

		private bool _hidingVertMargins
		{
			get { return (_hideMarginsState & HideMarginsFlags.Vertical) != 0; }
		}

		private void _setCursor()
		{
			// An active pan or drag picks the cursor from the operation; a pan with no direction
			// shows a marker matching which scroll bars are enabled. Otherwise the cursor follows
			// _mouseMode.
			bool done = false;
			switch (_mouseOpInProgress)
			{
				case MouseOpEnum.Pan:
					switch (_panWorldDir)
					{
						case WorldDirectionFlags.None:
							if (_hscrollbar.Enabled && _vscrollbar.Enabled)
								Cursor = _cursors.PanMarker;
							else if (_hscrollbar.Enabled)
								Cursor = _cursors.PanMarkerEW;
							else if (_vscrollbar.Enabled)
								Cursor = _cursors.PanMarkerNS;
							break;
						case WorldDirectionFlags.North:
							Cursor = _cursors.PanMarkerN;
							break;
						case WorldDirectionFlags.NorthEast:
							Cursor = _cursors.PanMarkerNE;
							break;
						case WorldDirectionFlags.East:
							Cursor = _cursors.PanMarkerE;
							break;
						case WorldDirectionFlags.SouthEast:
							Cursor = _cursors.PanMarkerSE;
							break;
						case WorldDirectionFlags.South:
							Cursor = _cursors.PanMarkerS;
							break;
						case WorldDirectionFlags.SouthWest:
							Cursor = _cursors.PanMarkerSW;
							break;
						case WorldDirectionFlags.West:
							Cursor = _cursors.PanMarkerW;
							break;
						case WorldDirectionFlags.NorthWest:
							Cursor = _cursors.PanMarkerNW;
							break;
					}
					done = true;
					break;
				case MouseOpEnum.Drag:
					Cursor = _cursors.HandGrab;
					done = true;
					break;
			}
			if (!done)
			{
				switch (_mouseMode)
				{
					case MouseModeEnum.Hand:
						Cursor = _cursors.HandHover;
						break;
					case MouseModeEnum.Select:
						Cursor = Cursors.IBeam;
						break;
					case MouseModeEnum.Zoom:
						Cursor = _cursors.ZoomIn;
						break;
					case MouseModeEnum.ZoomOut:
						Cursor = _cursors.ZoomOut;
						break;
					default:
						Cursor = Cursors.Default;
						break;
				}
			}
		}

		private void _zoomToRect(Rectangle zr, bool zoomIn)
		{
			// Does nothing while busy; the change runs inside a LayoutSection tagged with the
			// ZoomFactor history action.
			if (BusyInternal)
				return;
			using (new LayoutSection(this, HistorySavedActionsEnum.ZoomFactor))
			{
				Rectangle pr = PreviewRectangle;
				double oldZoom = ZoomFactor;
				// offset of the zoom rectangle center from the preview center
				double dx = zr.X + zr.Width / 2 - pr.X - pr.Width / 2;
				double dy = zr.Y + zr.Height / 2 - pr.Y - pr.Height / 2;
				dx /= ZoomFactor;
				dy /= ZoomFactor;
				dx -= _pagesOffset.X;
				dy -= _pagesOffset.Y;
				ZoomMode = ZoomModeEnum.Custom;
				if (zoomIn)
				{
					// A zero-size rectangle steps the zoom with _nextZoomFactor, or divides it by
					// 1.2 when zooming out; otherwise zoom scales by the smaller of the width and
					// height ratios so the whole rectangle fits. Example: a 400x300 preview and a
					// 100x50 rectangle scale by min(4, 6) = 4.
					if (zr.Width == 0 || zr.Height == 0)
						ZoomFactor = _nextZoomFactor(zoomIn);
					else
						ZoomFactor *= Math.Min(Math.Abs((double)pr.Width / zr.Width), Math.Abs((double)pr.Height / zr.Height));
				}
				else if (zr.Width == 0 || zr.Height == 0)
				{
					ZoomFactor /= 1.2;
				}
				else
				{
					ZoomFactor /= Math.Min(Math.Abs((double)pr.Width / zr.Width), Math.Abs((double)pr.Height / zr.Height));
				}
				// dx and dy are corrected for the change in visible area caused by the new zoom,
				// then their negated values are passed as the new scroll position.
				dx += (int)Math.Round((pr.Width * (ZoomFactor / oldZoom) - pr.Width) / 2 / ZoomFactor);
				dy += (int)Math.Round((pr.Height * (ZoomFactor / oldZoom) - pr.Height) / 2 / ZoomFactor);
				_updateScrollPosition(-dx, -dy, false);
			}
		}

		private bool _finishMouseOp(bool cancel)
		{
			// Returns false in RplMode or when nothing is in progress. The operation is cleared
			// before handling, so nested calls see None; cancel skips applying a zoom rectangle or
			// margin value.
			if (RplMode)
				return false;
			if (_mouseOpInProgress == MouseOpEnum.None)
				return false;
			MouseOpEnum op = _mouseOpInProgress;
			_mouseOpInProgress = MouseOpEnum.None;
			MarginIndexEnum marginIdx = MarginIndexEnum.None;
			float marginValue = 0f;
			_mouseTimer.Stop();
			switch (op)
			{
				case MouseOpEnum.Drag:
					UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.Pan:
					this.Invalidate(_panMarkerRect);
					_panMarkerRect = Rectangle.Empty;
					UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.Select:
					_selection.Stop();
					UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
					break;
				case MouseOpEnum.ZoomIn:
				case MouseOpEnum.ZoomOut:
					_drawZoomRect(RubberDrawOp.End);
					if (!cancel)
					{
						Rectangle zr = DrawingUtil.RectFromCorners(_mouseOpStartPos, _mouseOpCurrPos);
						_zoomToRect(zr, op == MouseOpEnum.ZoomIn);
					}
					break;
				case MouseOpEnum.MarginResize:
					_drawMarginResizeLine(RubberDrawOp.End);
					if (!cancel)
					{
						marginIdx = _marginResizer.MarginIndex;
						marginValue = _marginResizer.MarginValue;
					}
					_marginResizer = null;
					break;
			}
			_panWorldDir = WorldDirectionFlags.None;
			_mouseOpStartPos = _mouseOpCurrPos = Point.Empty;
			_mouseOpAltMode = false;
			_setCursor();
			// The margin is set last, after state and cursor are reset, only when not busy and a
			// margin resize finished without cancel.
			if (!BusyInternal && marginIdx != MarginIndexEnum.None)
				_setPageMargin(marginIdx, marginValue);
			return true;
		}

		#endregion
	}
}
