using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
#if FENLEVEL_SSRS // the PDF document opened through the SSRS source
using C1.TorveRex;
#endif
using C1.FenleVel;
#if FENLEVEL_SSRS // the SSRS report source (C1.Win.BeldaTor)
using C1.Win.BeldaTor;
#endif
using C1.Win.FenleVel.Design;

namespace C1.Win.FenleVel {
#if FENLEVEL_DIRECT2D // the later pane's theme and design interfaces
	public partial class FenleVelPane
		: Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl {
#else
	public partial class FenleVelPane {
#endif

		#region Rpl methods and properties

#if FENLEVEL_DIRECT2D // the later pane's ruler areas (109's FenleVelPane.cs declares them)
		#region Document Structure Map (DSM)

		#region Public properties

		/// <summary>
		/// Gets the rectangle in pixels associated with the horizontal ruler's ruling.
		/// </summary>
		[Browsable(false)]
		public Rectangle HorzPageRulerRectangle {
			get {
				if (0 == (ShowRulers & ShowRulersFlags.Horizontal))
					return Rectangle.Empty;
				PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
				if (pd == null)
					return Rectangle.Empty;
				// X maps page coordinates to pixels. With _toolsArea.Width 20, a summed offset of
				// 100 and zoom 1.5, X is 20 + 150 = 170. The ruling is inset 4 pixels at top and
				// bottom.
				return new Rectangle(
					(int)Math.Round((double)(_toolsArea.Width + (_scrollPosition.X + _pagesOffset.X + pd.PreviewRect.X) * ZoomFactor)),
					4, (int)Math.Round(pd.PreviewRect.Width * ZoomFactor), _toolsArea.Height - 8
					);
			}
		}

		/// <summary>
		/// Gets the rectangle in pixels associated with the vertical ruler's ruling.
		/// </summary>
		[Browsable(false)]
		public Rectangle VertRulerArea {
			get {
				if (0 == (ShowRulers & ShowRulersFlags.Vertical))
					return Rectangle.Empty;
				return new Rectangle(4, _toolsArea.Height, _toolsArea.Width - 8, PreviewRectangle.Height);
			}
		}

		/// <summary>
		/// Gets the rectangle in pixels associated with the horizontal ruler's ruling.
		/// </summary>
		[Browsable(false)]
		public Rectangle HorzRulerArea {
			get {
				if (0 == (ShowRulers & ShowRulersFlags.Horizontal))
					return Rectangle.Empty;
				return new Rectangle(_toolsArea.Width, 4, PreviewRectangle.Width, _toolsArea.Height - 8);
			}
		}

		/// <summary>
		/// Indicates whether pages fit in paper.
		/// </summary>
		[Browsable(false)]
		public bool PagesFitPaper {
			get { return _pagesFitPaper; }
		}
		#endregion

		#endregion
#endif

#if FENLEVEL_DIRECT2D // the later pane's tool tip, keyboard, zoom steps and status (109's FenleVelPane.cs declares them)
		#region ToolTip
		/// <summary>
		/// ToolTip used to display tooltips in the preview. Change this to customize the way preview tooltips look (e.g. change colors etc.).
		/// </summary>
		[C1Description("FenleVelPane.ToolTip", "ToolTip used to display tooltips in the preview. Change this to customize the way preview tooltips look (e.g. change colors etc.).")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PreviewToolTip ToolTip {
			get { return _toolTip; }
		}

		/// <summary>
		/// Indicates whether to show tooltips.
		/// </summary>
		[C1Description("FenleVelPane.ShowToolTips", "Indicates whether to show tooltips.")]
		[C1Category("Preview")]
		[DefaultValue(true)]
		public bool ShowToolTips {
			get { return _toolTip.ShowToolTips; }
			set {
				_toolTip.ShowToolTips = value;
				OnPropertyChanged("ShowToolTips");
			}
		}
		#endregion

		#region HandleKeyboard
		/// <summary>
		/// Indicates whether the FenleVelPane should handle the common preview keys.
		/// </summary>
		[C1Description("FenleVelPane.HandleKeyboard", "Indicates whether the FenleVelPane should handle the common preview keys.")]
		[C1Category("Preview")]
		[DefaultValue(true)]
		public bool HandleKeyboard {
			get { return _handleKeyboard; }
			set {
				if (_handleKeyboard != value) {
					_handleKeyboard = value;
					OnPropertyChanged("HandleKeyboard");
				}
			}
		}
		#endregion

		#region ZoomSteps
		/// <summary>
		/// The array of preset zoom factors.
		/// </summary>
		[C1Description("FenleVelPane.ZoomSteps", "The array of preset zoom factors.")]
		[C1Category("Preview")]
		public float[] ZoomSteps {
			get { return _zoomSteps; }
			set {
				_zoomSteps = value;
				OnPropertyChanged("ZoomSteps");
			}
		}

		/// <exclude/>
		protected internal bool ShouldSerializeZoomSteps() {
			// Serialized only when the length or any element differs from the defaults.
			if (_zoomSteps.Length != def_zoomSteps.Length)
				return true;
			for (int i = 0; i < _zoomSteps.Length; i++)
				if (_zoomSteps[i] != def_zoomSteps[i])
					return true;
			return false;
		}

		/// <exclude/>
		public void ResetZoomSteps() {
			// A copy is stored so later edits to the returned array leave the defaults unchanged.
			_zoomSteps = (float[])def_zoomSteps.Clone();
		}
		#endregion

		#region StatusText
		/// <summary>
		/// The string that is interpreted by attached controls as the current status string.
		/// </summary>
		[C1Description("FenleVelPane.StatusText", "The string that is interpreted by attached controls as the current status string.")]
		[C1Category("Preview")]
		[DefaultValue("")]
		public string StatusText { 
			get { return _statusText; }
			set {
				_statusText = value;
				OnPropertyChanged("StatusText");
			}
		}
		#endregion
#endif

		#region Cursors
		/// <summary>
		/// The set of cursors used in the preview.
		/// </summary>
		[C1Description("FenleVelPane.PreviewCursors", "The set of cursors used in the preview.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public FenleVelCursors PreviewCursors {
			get { return _cursors; }
		}
		#endregion

		#region ExportOptions
		/// <summary>
		/// Options controlling the behavior of export modules.
		/// </summary>
		[C1Description("FenleVelPane.ExportOptions", "Options controlling the behavior of export modules.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public ExportOptions ExportOptions {
			get { return _exportOptions; }
		}

		/// <exclude/>
		protected bool ShouldSerializeExportOptions() {
			return _exportOptions.ShouldSerialize();
		}
		#endregion

		#region PrintPreviewControl
		/// <summary>
		/// The print preview control containing the current preview pane, or null.
		/// </summary>
		[C1Description("FenleVelPane.PrintPreviewControl", "The print preview control containing the current preview pane, or null.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1PrintPreviewControl PrintPreviewControl {
			get { return Util.GetParentPreviewControl(this); }
		}
		#endregion

		#region HasSelection
		/// <summary>
		/// Indicates whether anything is selected in the current preview pane.
		/// </summary>
		[C1Description("FenleVelPane.HasSelection", "Indicates whether anything is selected in the current preview pane.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
#if FENLEVEL_SSRS // an RPL page's selection
		public bool HasSelection { get { return RplGenerated ? _selectedRange != null : !_selection.IsEmpty; } }
#else
		public bool HasSelection { get { return !_selection.IsEmpty; } }
#endif
		#endregion

		#region Compatibility options
		/// <summary>
		/// The CompatibilityOptions object which determines compatibility with previous versions of FenleVelPane.
		/// </summary>
		[Browsable(true)]
		[C1Description("FenleVelPane.CompatibilityOptions", "The CompatibilityOptions object which determines compatibility with previous versions of FenleVelPane.")]
		[C1Category("Preview")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public CompatibilityOptions CompatibilityOptions { get { return _compatibilityOptions; } }

		/// <exclude/>
		protected bool ShouldSerializeCompatibilityOptions() {
			return _compatibilityOptions.ShouldSerialize();
		}

		/// <exclude/>
		protected void ResetCompatibilityOptions() {
			_compatibilityOptions.Reset();
		}
		#endregion

#if FENLEVEL_SSRS // the RPL (SSRS) pane (Direct2D)
		#region Rpl support

		internal void InitRplPane() {
			_rplHighlightingManager = new RplHighlightingManager() { Owner = this };
			// Device-independent resources are created only when Direct2D is supported.
			// DoneRplPane releases them under the same test.
			_d2dFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);
			if (_d2dFactory.IsSupported)
				CreateDeviceIndependentResources();
		}

		internal void DoneRplPane() {
			if (_d2dFactory.IsSupported) {
				if (_textSearchManager != null) {
					_textSearchManager.Dispose();
					_textSearchManager = null;
				}
				DiscardDeviceResources();
				DiscardDeviceIndependentResource();
			}
		}

		internal void SwitchToRpl() {
			// The early return makes repeated calls harmless. SwitchFromRpl undoes each step of
			// this method.
			if (_rplMode)
				return;

			_rplMode = true;
			_viewHistory.Clear();
			_visitedDocuments.Clear();
			_currentVisitedDocument = null;
			_currentHistoryEntry = null;
			_toolTip.RemoveAll();
			_toolTip.RefetchTexts();

			// The same scrollbars are rewired to Scroll_Scroll. The non-Rpl handlers must be
			// detached first, or both would run.
			_hscrollbar.Scroll -= _hscrollbar_Scroll;
			_vscrollbar.Scroll -= _vscrollbar_Scroll;

			// In this mode the control doesn't paint its background or use WinForms double
			// buffering. UpdateStyles applies the change to the existing window.
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			UpdateStyles();

			_vScroll = _vscrollbar;
			_vScroll.Scroll += Scroll_Scroll;
			_hScroll = _hscrollbar;
			_hScroll.Scroll += Scroll_Scroll;

			float factor = _dpi / 96.0F;
			// Small scroll steps scale with DPI. At 144 dpi the factor is 1.5, so the horizontal
			// step is (int)(6 + 0.5) = 6.
			_hScroll.SmallChange = (int)(4 * factor + 0.5F);
			_vScroll.SmallChange = (int)(SmallScrollY * factor + 0.5F);

			OnRplPaneSizeChanged();
			OnPropertyChanged("RplMode");
		}

		internal void SwitchFromRpl() {
			if (!_rplMode)
				return;

			// Search and device resources are released while _rplMode is still true.
			ResetRplSearch(false);
			DiscardDeviceResources();

			_rplMode = false;
			_rplPageIndex = -1;
			_rplPage = null;
			_toolTip.RemoveAll();
			_toolTip.RefetchTexts();

			// After this, _vScroll and _hScroll are null. RplScrollPos and the other Rpl scroll
			// members must not run until SwitchToRpl.
			_vScroll.Scroll -= Scroll_Scroll;
			_vScroll = null;
			_hScroll.Scroll -= Scroll_Scroll;
			_hScroll = null;

			_hscrollbar.Scroll += _hscrollbar_Scroll;
			_vscrollbar.Scroll += _vscrollbar_Scroll;

			SetStyle(ControlStyles.Opaque, false);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();

			OnPropertyChanged("RplMode");
		}

		private void AttachRplHandlers() {
			_ssrsSource.GenerateCompleted += Rpl_GenerateCompleted;
			_ssrsSource.GetPageCompleted += Rpl_GetPageCompleted;
			_ssrsSource.LongOperation += Rpl_LongOperation;
			_ssrsSource.BusyStateChanged += Rpl_BusyStateChanged;
			_textSearchManager.FindActionCompleted += Rpl_FindActionCompleted;
			_textSearchManager.FoundPositionsChanged += Rpl_FoundPositionsChanged;
		}

		private void DetachRplHandlers() {
			_ssrsSource.GenerateCompleted -= Rpl_GenerateCompleted;
			_ssrsSource.GetPageCompleted -= Rpl_GetPageCompleted;
			_ssrsSource.LongOperation -= Rpl_LongOperation;
			_ssrsSource.BusyStateChanged -= Rpl_BusyStateChanged;
			_textSearchManager.FindActionCompleted -= Rpl_FindActionCompleted;
			_textSearchManager.FoundPositionsChanged -= Rpl_FoundPositionsChanged;
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RplModeSupported { get { return _d2dFactory != null && _d2dFactory.IsSupported; } }

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RplMode { get { return _rplMode; } }

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RplGenerated { get { return _rplGenerated; } }

		/// <exclude/>
		internal C1Page RplPage { get { return _rplPage; } }

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RplPageIndex {
			get { return _rplPageIndex; }
			set {
				// Requests are ignored until a document is opened, generated and the source is
				// idle. _rplGenerated is only set when PageCount > 0, so the clamp never yields
				// -1. The setter itself doesn't change _rplPageIndex; it only starts an
				// asynchronous page fetch.
				if (_ssrsOpened && _rplGenerated && _ssrsSource.BusyState == BeldaTorSourceBusyState.Completed) {
					if (value < 0)
						value = 0;
					if (value >= RplPageCount)
						value = RplPageCount - 1;
					if (_rplPageIndex != value)
						_ssrsSource.GetPageAsync(value);
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RplPageCount { get { return _ssrsSource.PageCount; } }

		internal float RplZoomFactor { get { return _rplZoom; } }

		internal Point RplScrollPos {
			get {
				return new Point(
					_hScroll.Enabled ? _hScroll.Value : 0,
					_vScroll.Enabled ? _vScroll.Value : 0
					);
			}
			set {
				if (_vScroll.Enabled)
					_vScroll.Value = Math.Min(Math.Max(value.Y, 0), _maxScrollY - _vpHeight);
				if (_hScroll.Enabled)
					_hScroll.Value = Math.Min(Math.Max(value.X, 0), _maxScrollX - _vpWidth);
				Invalidate();
			}
		}

		internal bool RplToPageWidth { get { return _rplToPageWidth; } }

		internal bool RplZoomToPageWidth() {
			bool result = false;
			_rplToPageWidth = true;
			_rplToWholePage = false;
			if (_rplPage != null && _dipWidth > 1) {
				// Fit-to-width factor is viewport pixels minus 2 over the page width in pixels.
				// With _vpWidth 962, _dipWidth 480 and _dpi 96, this gives 960*96/(480*96) = 2.0.
				// The _dipWidth > 1 guard keeps the division finite.
				float factor1 = (_vpWidth - 2) * 96.0F / (_dipWidth * _dpi);
				result = RplZoomTo(factor1, false, true, 0, 0);
			}
			return result;
		}

		internal bool RplToWholePage { get { return _rplToWholePage; } }

		internal bool RplZoomToWholePage() {
			bool result = false;
			_rplToPageWidth = false;
			_rplToWholePage = true;
			if (_rplPage != null && _dipWidth > 1 && _dipHeight > 1) {
				float factor1 = (_vpWidth - 2) * 96.0F / (_dipWidth * _dpi);
				float factor2 = (_vpHeight - 2) * 96.0F / (_dipHeight * _dpi);
				// Whole-page mode takes the smaller factor, so both width and height fit.
				result = RplZoomTo(Math.Min(factor1, factor2), false, false, 0, 0);
			}
			return result;
		}

		private void RplResetZoomMode() {
			if (_rplToPageWidth || _rplToWholePage) { // only change "zoom mode" here, don't change zoom factor
				_rplToPageWidth = false;
				_rplToWholePage = false;
				OnPropertyChanged("ZoomFactor");
			}
		}

		internal void RplZoomInOut(bool zoomIn) {
			// The anchor is 20 DIPs from the top-left, in device pixels. At 120 dpi it becomes
			// (25, 25).
			if (RplGenerated)
				RplZoomInOut(zoomIn, true, new Point((int)(20.0f * _dpi / 96.0f), (int)(20.0f * _dpi / 96.0f)));
		}

		private void RplZoomInOut(bool zoomIn, bool largeStep, Point p) {
			int step = largeStep ? 25 : 15;
			int zoomPercent = (int)Math.Round((double)RplZoomFactor * 100);

			// Snaps the zoom percentage to a grid of step-wide intervals aligned on 100%, then
			// moves one step. With step 25 at 110%, remainder is 10, so zoom in gives 125 and zoom
			// out gives 100. At 125%, remainder is 0, so zoom out gives 100 and zoom in gives 150.
			// With step 15 at 100%, the result is 115 or 85. RplZoomTo clamps the result to
			// MinZoomFactor..MaxZoomFactor.
			int remainder = (zoomPercent - 100 % step) % step;
			zoomPercent = zoomIn ? zoomPercent - remainder + step : (0 != remainder) ? zoomPercent - remainder : zoomPercent - step;

			// A point outside the viewport can't serve as an anchor, so zoom then keeps the
			// current scroll position.
			bool useOffset = (p.X >= 0 && p.X <= _vpWidth && p.Y >= 0 && p.Y <= _vpHeight);
			RplZoomTo(zoomPercent / 100.0f, true, useOffset, p.X, p.Y);
		}

		internal bool RplZoomTo(float zoom, bool resetTo, bool useOffset, int dx, int dy) {
			zoom = Math.Max(zoom, (float)MinZoomFactor);
			zoom = Math.Min(zoom, (float)MaxZoomFactor);

			if (zoom != _rplZoom) {
				if (resetTo) {
					_rplToPageWidth = false;
					_rplToWholePage = false;
				}

				if (!useOffset) {
					_rplZoom = zoom;
					UpdateScrollRange(true);
				} else {
					// The scroll values are captured at the old zoom before UpdateScrollRange
					// changes the ranges, so this order must hold.
					float oldFactor = _rplZoom;
					int y = _vScroll.Enabled ? _vScroll.Value + dy : 0;
					int x = _hScroll.Enabled ? _hScroll.Value + dx : 0;

					_rplZoom = zoom;
					UpdateScrollRange(true);
					if (_vScroll.Enabled) {
						// Keeps the content under (dx, dy) at the same viewport point. With old
						// zoom 1, scroll 100 and dy 20, y is 120. At zoom 2 it becomes 240, so the
						// new scroll is 220. The scroll value is clamped to 0.._maxScrollY -
						// _vpHeight.
						y = Math.Max((int)((zoom * y) / oldFactor + 0.5f) - dy, 0);
						_vScroll.Value = Math.Min(y, _maxScrollY - _vpHeight);
					}
					if (_hScroll.Enabled) {
						x = Math.Max((int)((zoom * x) / oldFactor + 0.5f) - dx, 0);
						_hScroll.Value = Math.Min(x, _maxScrollX - _vpWidth);
					}
				}

				OnPropertyChanged("ZoomFactor");
				return true;
			}
			return false;
		}

		private void Rpl_GenerateCompleted(object sender, AsyncCompletedEventArgs e) {
			if (e.Cancelled)
				return;

			// Invoke runs the handler on the control's thread and blocks the raising thread until
			// it finishes.
			Invoke(new Action(() => { OnRplGenerateCompleted(); }));
		}

		private void OnRplGenerateCompleted() {
			// With no pages, the pane resets and repaints instead of requesting page 0.
			if (_ssrsSource.PageCount > 0) {
				_rplGenerated = true;
				OnPropertyChanged("RplGenerateCompleted");
				FenleVelToolsIntegrator ptii = ToolsIntegrator;
				if (ptii != null)
					ptii.RplGenerateCompleted();
				_ssrsSource.GetPageAsync(0);
			} else {
				ResetRplPage();
				Invalidate();
			}
		}

		private void Rpl_GetPageCompleted(object sender, GetPageCompletedEventArgs e) {
			if (!e.Cancelled) {
				if (e.Error != null) {
					// On error, only the status text changes; the current page stays displayed.
					Invoke(new Action<string>((message) => { StatusText = message; }), e.Error.Message);
					return;
				}
				Invoke(new Action<C1Page, int>((page, pageIndex) => { OnRplGetPageCompleted(page, pageIndex); }), e.Page, e.PageIndex);
			}
		}

		private void OnRplGetPageCompleted(C1Page page, int pageIndex) {
			// Pages delivered while _ssrsPaginated is set are dropped.
			if (!_ssrsPaginated) {
				StatusText = string.Empty;
				UpdateRplPage(page, pageIndex);
			}
		}

		private void Rpl_BusyStateChanged(object sender, EventArgs e) {
			Invoke(new Action(() => { OnRplBusyStateChanged(); }));
		}

		private void OnRplBusyStateChanged() {
			// While _busySetting is set, source state changes don't touch Busy. A disposed source
			// counts as busy.
			if (!_busySetting) {
				bool busy = _ssrsSource.IsDisposed || _ssrsSource.BusyState != BeldaTorSourceBusyState.Completed;
				if (Busy != busy)
					Busy = busy;
			}
		}

		private void Rpl_LongOperation(object sender, LongOperationEventArgs e) {
			Invoke(new Action<double>((complete) => { OnLongOperation(complete, false); }), e.Complete);
		}

		internal bool RplLinkCursorMode {
			get { return _rplLinkCursorMode; }
			set { _rplLinkCursorMode = value; }
		}

		private void UpdateRplCursorMode(HitTestInfo hti) {
			// No link cursor is shown while busy.
			bool newCursorMode = !BusyInternal && hti.Hyperlink != null;
			if (_rplLinkCursorMode != newCursorMode) {
				_rplLinkCursorMode = newCursorMode;
				OnCursorChanged(EventArgs.Empty);
			}
		}

		private Point RecalcMousePosition(int x, int y, out C1.Win.Interop.Point p) {
			Point sp = RplScrollPos;
			sp.X += x;
			sp.Y += y;

			// When the viewport is wider or taller than the scroll range, the page is shifted by
			// half the surplus. That offset is removed before scaling to document coordinates.
			if (_vpWidth > _maxScrollX)
				sp.X -= (_vpWidth - _maxScrollX) / 2;
			if (_vpHeight > _maxScrollY)
				sp.Y -= (_vpHeight - _maxScrollY) / 2;

			// Scales scroll pixels to page DIPs using the _dipWidth/_maxScrollX ratio, then
			// applies the -20 offset. GetTarget applies the same offset, so stored targets and hit
			// tests share coordinates.
			p = new C1.Win.Interop.Point((sp.X * (double)_dipWidth / _maxScrollX) - 20, (sp.Y * (double)_dipHeight / _maxScrollY) - 20);
			return sp;
		}

		private void RplMouseWheel(MouseEventArgs e) {
			RplLinkCursorMode = false;

			// Only a bare Ctrl zooms. Ctrl combined with other modifiers scrolls.
			if (Control.ModifierKeys == Keys.Control)
				RplZoomInOut(e.Delta > 0, false, PointToClient(Control.MousePosition));
			else {
				Point sp = RplScrollPos;
				// The wheel scrolls vertically when possible, otherwise horizontally. One 120-unit
				// notch moves 60 pixels.
				if (_vScroll.Enabled)
					RplScrollPos = new Point(sp.X, sp.Y - e.Delta / 2);
				else
					RplScrollPos = new Point(sp.X - e.Delta / 2, sp.Y);
			}
		}

		private void RplMouseDown(MouseEventArgs e, bool noneMode) {
			_mouseOpStartPos = new Point(e.X, e.Y);
			_mouseOpCurrPos = RplScrollPos;
			if (_rplLinkCursorMode) {
				C1.Win.Interop.Point p;
				_pressedPoint = RecalcMousePosition(e.X, e.Y, out p);
				_pressedHti = _rplPage.HitTest(_tmContext, PointToUnits(p));
			} else if (!noneMode)
				Cursor = _cursors.HandGrab;
		}

		private void RplMouseMove(MouseEventArgs e, bool noneMode) {
			string newToolTip = null;
			if (e.Button == MouseButtons.Left) {
				int xdiff = e.X - _mouseOpStartPos.X;
				int ydiff = e.Y - _mouseOpStartPos.Y;
				if (_rplLinkCursorMode) {
					Size size = SystemInformation.DoubleClickSize;
					// A press on a link that moves farther than the double-click size becomes a
					// pan, and the link won't open on release.
					if (Math.Abs(xdiff) > size.Width || Math.Abs(ydiff) > size.Height) {
						_rplLinkCursorMode = false;
						if (!noneMode)
							Cursor = _cursors.HandGrab;
					}
				}
				if (!_rplLinkCursorMode && !noneMode)
					RplScrollPos = new Point(_mouseOpCurrPos.X - xdiff, _mouseOpCurrPos.Y - ydiff);
			} else if (e.Button == MouseButtons.None) {
				C1.Win.Interop.Point location;
				RecalcMousePosition(e.X, e.Y, out location);
				HitTestInfo hti = _rplPage.HitTest(_tmContext, PointToUnits(location));
				UpdateRplCursorMode(hti);
				newToolTip = hti.ToolTip;
				if (!string.IsNullOrEmpty(newToolTip))
					UpdateToolTip(newToolTip);
			}
			// Hides the tooltip during drags and over areas without tooltip text.
			if (_rplToolTip != null && string.IsNullOrEmpty(newToolTip))
				HideToolTip();
		}

		private void RplMouseUp(MouseEventArgs e, bool noneMode) {
			if (_rplLinkCursorMode) {
				C1.Win.Interop.Point p;
				RecalcMousePosition(e.X, e.Y, out p);
				HitTestInfo hti0 = _pressedHti;
				HitTestInfo hti1 = _rplPage.HitTest(_tmContext, PointToUnits(p));
				// A link opens only when press and release hit the same area. _pressedHti is
				// cleared so one press opens at most one link.
				if (hti0 != null) {
					_pressedHti = null;
					if (hti1.IsSameArea(hti0) && hti1.Hyperlink != null)
						OpenRplLinkTarget(hti1.Hyperlink.LinkTarget, true);
				}
				UpdateRplCursorMode(hti1);
			} else {
				if (!noneMode)
					Cursor = _cursors.HandHover;
			}
		}

		private C1.Win.Interop.Point PointToUnits(C1.Win.Interop.Point p) {
			// Converts from Document units to the page's measurement units. RectFromUnits does the
			// reverse.
			UnitTypeEnum mu = _rplPage.Document.MeasurementUnits;
			if (mu == UnitTypeEnum.Document)
				return p;

			return new C1.Win.Interop.Point(Unit.Convert(p.X, UnitTypeEnum.Document, mu), Unit.Convert(p.Y, UnitTypeEnum.Document, mu));
		}

		private C1.Win.Interop.Rect RectFromUnits(C1.Win.Interop.Rect rc, C1Page page) {
			UnitTypeEnum mu = page.Document.MeasurementUnits;
			if (mu == UnitTypeEnum.Document)
				return rc;

			return new C1.Win.Interop.Rect(Unit.Convert(rc.X, mu, UnitTypeEnum.Document), Unit.Convert(rc.Y, mu, UnitTypeEnum.Document), Unit.Convert(rc.Width, mu, UnitTypeEnum.Document), Unit.Convert(rc.Height, mu, UnitTypeEnum.Document));
		}

		private string RplToolTip { get { return _rplToolTip; } }

		private void UpdateToolTip(string text) {
			// Tooltip texts are refetched only when the text changes.
			if (_rplToolTip != text) {
				_rplToolTip = text;
				_toolTip.RefetchTexts();
			}
		}

		private void HideToolTip() {
			_rplToolTip = null;
			_toolTip.RemoveAll();
			_toolTip.RefetchTexts();
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasBackwardRplHistory { get { return _backwardRplHistory.Count > 0; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasForwardRplHistory { get { return _forwardRplHistory.Count > 0; } }

		private void AddLinkToHistory() {
			RplNavigationTarget target = GetTarget(true);
			if (target != null) {
				// Following a new link discards the forward history.
				_backwardRplHistory.Add(target);
				_forwardRplHistory.Clear();
				OnPropertyChanged("HasRplHistory");
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RplNavigateBackward() {
			if (RplGenerated) {
				int index = _backwardRplHistory.Count - 1;
				if (index >= 0 && _rplPage != null) {
					// The current position is pushed onto the opposite list before navigating, so
					// back and forward are symmetric. GetTarget isn't null here because _rplPage
					// was checked.
					_forwardRplHistory.Add(GetTarget(true));
					RplNavigationTarget target = _backwardRplHistory[index];
					_backwardRplHistory.RemoveAt(index);
					OnPropertyChanged("HasRplHistory");
					NavigateTo(target, true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RplNavigateForward() {
			if (RplGenerated) {
				int index = _forwardRplHistory.Count - 1;
				if (index >= 0 && _rplPage != null) {
					_backwardRplHistory.Add(GetTarget(true));
					RplNavigationTarget target = _forwardRplHistory[index];
					_forwardRplHistory.RemoveAt(index);
					OnPropertyChanged("HasRplHistory");
					NavigateTo(target, true);
				}
			}
		}

		internal void ClearRplHistory() {
			_backwardRplHistory.Clear();
			_forwardRplHistory.Clear();
			OnPropertyChanged("HasRplHistory");
		}

		private RplNavigationTarget GetTarget(bool withContextLocation) {
			RplNavigationTarget target = null;
			if (_rplPage != null) {
				Point p = RplScrollPos;
				target = new RplNavigationTarget(_lastLocation);
				if (withContextLocation)
					target.Context = _ssrsSource.GetContext();
				target.PageIndex = _rplPageIndex;
				// Uses the same pixel-to-DIP scaling and -20 offset as RecalcMousePosition.
				target.RectX = ((p.X + 10) * _dipWidth / _maxScrollX) - 20;
				target.RectY = ((p.Y + 10) * _dipHeight / _maxScrollY) - 20;
			}
			return target;
		}

		#endregion
#endif

		#endregion
	}
}
