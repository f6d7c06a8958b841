using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Security.Cryptography;

using C1.FenleVel;
#if FENLEVEL_SSRS // the SSRS report source (C1.Win.BeldaTor)
using C1.Win.BeldaTor;
#endif
using C1.TalleRen;
using Design = C1.Win.FenleVel.Design;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Represents the barebones control showing the preview of the associated document. To add functionality, other FenleVel components can be connected to this control.
	/// </summary>
#if FENLEVEL_DIRECT2D // the later pane's theme and design interfaces
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
#else
	public partial class FenleVelPane
#endif
    {
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)
		#region Printing

		private bool _print(string printerName, int[] selectedPageNumbers)
		{
			// Printing does nothing and returns false while busy, without a document, or without
			// printer settings.
			if (BusyInternal)
				return false;

			if (Document == null)
				return false;

			if (_getPrinterSettings(true) == null)
				return false;

			// printer selection dialog
			PrintDocument pd = null;
			PrintDialog printDlg = null;

			// Taken before the dialog opens because pd.DefaultPageSettings is given the
			// PageSettings object itself, which PreviewPrint handlers and the dialog can change in
			// place. This snapshot is the only baseline for spotting those changes.
			C1PageSettings prevPageSettings = new C1PageSettings(PageSettings);
			PrintRange savePrintRange;
			int savePFromPage, savePToPage;
			using (var busySection = new BusySection(this))
            {
                pd = new PrintDocument();
                // Cloned so that edits in the dialog do not reach the pane's own PrinterSettings
                // unless the user confirms. After OK they are assigned back below.
                pd.PrinterSettings = (PrinterSettings)PrinterSettings.Clone();
                pd.DefaultPageSettings = PageSettings;
                printDlg = new PrintDialog();
                printDlg.Document = pd;
                if (!string.IsNullOrEmpty(printerName))
                    printDlg.PrinterSettings.PrinterName = printerName;
                printDlg.PrinterSettings.MinimumPage = 1;
                // Range limits follow the current page count. With 12 pages the dialog starts at 1
                // to 12.
                printDlg.PrinterSettings.MaximumPage = Pages.Count;
                printDlg.PrinterSettings.FromPage = printDlg.PrinterSettings.MinimumPage;
                printDlg.PrinterSettings.ToPage = printDlg.PrinterSettings.MaximumPage;
                printDlg.AllowPrintToFile = true;
                // Selection can be offered only when page numbers were passed in. Otherwise that
                // choice does not appear in the dialog.
                printDlg.AllowSelection = (selectedPageNumbers != null && selectedPageNumbers.Length > 0);
                printDlg.AllowSomePages = true;

                // Only 64-bit processes get the extended dialog. The classic PrintDialog is known
                // to fail to appear in such processes.
                if (IntPtr.Size == 8)
                    printDlg.UseEXDialog = true;

                PreviewPrintEventArgs eventArgs = new PreviewPrintEventArgs(printDlg);
                OnPreviewPrint(eventArgs);

                // if the event is canceled, don't print.
                if (eventArgs.Cancel)
                    return false;

                if (printDlg.ShowDialog() != DialogResult.OK)
                    return false;
                // Copies the chosen printer name into the page settings' own printer settings, so
                // that both refer to the printer picked in the dialog.
                printDlg.Document.DefaultPageSettings.PrinterSettings.PrinterName = printDlg.PrinterSettings.PrinterName;
			}
            // The user's range choice from the dialog, which selects the OutputRange below.
            savePrintRange = printDlg.PrinterSettings.PrintRange;
			savePFromPage = printDlg.PrinterSettings.FromPage;
			savePToPage = printDlg.PrinterSettings.ToPage;

			// check, if the page margins have changed by PreviewPrint or the printer user.
			if (!new C1PageSettings(printDlg.Document.DefaultPageSettings).Compare(prevPageSettings))
			{
				PointF scrollPos = PreviewScrollPosition;
				using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
				{
					PrinterSettings = printDlg.PrinterSettings;
					_docHandler.PageSettings = printDlg.Document.DefaultPageSettings;
				}
				PreviewScrollPosition = scrollPos;
			}
			else
				PrinterSettings = printDlg.PrinterSettings;

			using (new BusySection(this))
            {
				C1PrintManager pp = new C1PrintManager();
				if (C1PrintManager.IsSupportedDocument(Document))
					pp.Document = Document;
				else if (Document is BeldaTorSource)
					pp.Document = ((BeldaTorSource)Document).GetPageMetafiles(() =>
						{
							Application.DoEvents();
							return true;
						});
				else
					pp.Document = Pages.ClonePageImages();
				switch (savePrintRange)
				{
					case PrintRange.AllPages:
						pp.Range = new OutputRange(Pages.Count);
						break;
					case PrintRange.Selection:
						pp.Range = new OutputRange(selectedPageNumbers);
						break;
					case PrintRange.SomePages:
						pp.Range = new OutputRange(savePFromPage, savePToPage);
						break;
					// Any other range, such as the current page, prints nothing and reports false.
					default:
						return false;
				}
				pp.PrintOptions = PrintOptions;
				pp.LongOperation += _longOperationHandler;
				pp.Error += _errorHandler;

				pp.AdjustPrintPage += _adjustPrintPageHandler;
				pp.QueryPageSettings += _queryPageSettingsHandler;
				// Handlers are detached in finally, so the print manager never keeps references to
				// this pane after printing ends or throws.
				try
				{
					if (ShowPrintProgressDialog)
						C1.FenleVel.Forms.ProgressForm.DoPrint(pp, printDlg.PrinterSettings, PageSettings);
					else
						pp.Print(printDlg.PrinterSettings, PageSettings);
				}
				finally
				{
					pp.LongOperation -= _longOperationHandler;
					pp.Error -= _errorHandler;
					pp.AdjustPrintPage -= _adjustPrintPageHandler;
					pp.QueryPageSettings -= _queryPageSettingsHandler;
				}
            }
			return true;
		}
		#endregion

		#region Customize Ribbon
		internal static PrinterAccessEnum PrinterAccess
		{
			get { return s_printerAccess; }
			set { s_printerAccess = value; }
		}
		#endregion

#endif
		#region Properties
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region AutoScroll
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool AutoScroll
		{
			// The pane drives its own scrollbars. AutoScroll always reads false and setting it has
			// no effect.
			get { return false; }
			set { }
		}
		#endregion

#endif
		#region DoEvents
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(true)]
		public bool DoEvents { get { return _doEvents; } set { _doEvents = value; } }
		#endregion
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region Busy
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Busy
		{
			get { return _busy; }
			set
			{
				// Turning Busy on while it is already on, or while this setter is still running
				// (for example when a PropertyChanged handler sets it again), throws. Turning it
				// off is always allowed.
				if (value && (_busy || _busySetting))
					throw new WinPreviewException(Strings.PreviewPane.PaneIsBusy);
				_busySetting = true;
				try
				{
					_busy = value;
					if (!IsDisposed)
					{
						OnPropertyChanged("Busy");
						// Clearing Busy restores the cursor, unless the control is already
						// disposed.
						if (!value)
							_setCursor();
					}
				}
				finally
				{
					_busySetting = false;
				}
			}
		}
		/// <summary>
		/// Also true while the Busy setter is running, so _print refuses to start in the middle of
		/// a Busy change.
		/// </summary>
		private bool BusyInternal { get { return _busy || _busySetting; } }
		#endregion

		#region CanShowContextMenu
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanShowContextMenu
		{
			get
			{
				// A context menu is allowed only when no other menu context is active, or in the
				// SSRS context.
				return _ctxtMenuContext == CtxtMenuContext.None || _ctxtMenuContext == CtxtMenuContext.Ssrs;
			}
		}
		#endregion

		#region SsrsPaginated
		[C1Description("FenleVelPane.SsrsPaginated", "Indicates whether an SSRS report should appear in paginated mode (for printing) or in RPL mode (interactive).")]
		[C1Category("Preview")]
		[DefaultValue(false)]
		public bool SsrsPaginated
		{
			get { return _ssrsPaginated; }
			set
			{
				// RPL mode can only be turned off when it is supported. Asking for false without
				// support stores true.
				if (value == false && RplModeSupported == false)
					value = true;
				if (_ssrsPaginated != value)
				{
					_ssrsPaginated = value;
					// The source only receives the new mode after an SSRS report has been opened.
					if (_ssrsOpened)
					{
						_ssrsSource.Paginated = _ssrsPaginated;
						OnCheckSsrsDirty();
					}
					OnPropertyChanged("SsrsPaginated");
				}
			}
		}
		#endregion

#endif
		#region Preview
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region Continuous
		[C1Description("FenleVelPane.Continuous", "Indicates whether to show document pages continuously.")]
		[C1Category("Preview")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(true)]
		public bool Continuous
		{
			get { return _continuous; }
			set
			{
				// Ignored in RPL mode. The same applies to RestrictScrollToPage and PageLayout.
				if (RplMode)
					return;
				using (new LayoutSection(this, HistorySavedActionsEnum.Continuous))
				{
					_continuous = value;
				}
				OnPropertyChanged("Continuous");
			}
		}
		#endregion

#endif
		#region RestrictScrollToPage
		[C1Description("FenleVelPane.RestrictScrollToPage", "Restricts scrolling with the scrollbar or mouse wheel to the current page (for non-continuous mode only).")]
		[C1Category("Preview")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(false)]
		public bool RestrictScrollToPage
		{
			get { return _restrictScrollToPage; }
			set
			{
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
				if (RplMode)
					return;
#endif
				// Recorded under the same history action as Continuous.
				using (new LayoutSection(this, HistorySavedActionsEnum.Continuous))
				{
					_restrictScrollToPage = value;
				}
				OnPropertyChanged("RestrictScrollToPage");
			}
		}
		#endregion
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region PageLayout
		[C1Description("FenleVelPane.PageLayout", "The preview layout.")]
		[C1Category("Preview")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(PageLayoutEnum.Normal)]
		public PageLayoutEnum PageLayout
		{
			get { return _pageLayout; }
			set
			{
				if (RplMode)
					return;
				using (new LayoutSection(this, HistorySavedActionsEnum.PageLayout))
				{
					_pageLayout = value;
				}
				OnPropertyChanged("PageLayout");
			}
		}
		#endregion

		#region ZoomMode
		[C1Description("FenleVelPane.ZoomMode", "The preview zoom mode.")]
		[C1Category("Preview")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(ZoomModeEnum.WholePage)]
		public ZoomModeEnum ZoomMode
		{
			get
			{
				// In SSRS interactive (RPL) mode the mode is derived from the RPL flags, with
				// PageWidth taking precedence over WholePage. Any zoom within 0.01 of 1 counts as
				// ActualSize, so 0.995 reports ActualSize and 0.98 reports Custom.
				if (_ssrsLayout && !_ssrsPaginated)
				{
					if (_rplToPageWidth)
						return ZoomModeEnum.PageWidth;
					if (_rplToWholePage)
						return ZoomModeEnum.WholePage;
					if (Math.Abs(_rplZoom - 1) < 0.01f)
						return ZoomModeEnum.ActualSize;
					return ZoomModeEnum.Custom;
				}
				else
					return _zoomMode;
			}
			set
			{
				if (_ssrsLayout && !_ssrsPaginated)
				{
					if (RplGenerated)
					{
						if (value == ZoomModeEnum.PageWidth)
							RplZoomToPageWidth();
						else if (value == ZoomModeEnum.WholePage)
							RplZoomToWholePage();
						else if (value == ZoomModeEnum.ActualSize)
							RplZoomTo(1f, true, false, 0, 0);
						else
							RplResetZoomMode();
					}
					else
					{
						if (value == ZoomModeEnum.PageWidth)
						{
							_rplToPageWidth = true;
							_rplToWholePage = false;
						}
						else if (value == ZoomModeEnum.WholePage)
						{
							_rplToPageWidth = false;
							_rplToWholePage = true;
						}
						else
						{
							_rplToPageWidth = false;
							_rplToWholePage = false;
							if (value == ZoomModeEnum.ActualSize)
								_rplZoom = 1f;
						}
					}
				}
				else
				{
					using (new LayoutSection(this, HistorySavedActionsEnum.ZoomMode))
					{
						_zoomMode = value;
					}
					OnPropertyChanged("ZoomMode");
				}
			}
		}
		#endregion

		#region ZoomFactor
		///<summary>
		///The current zoom factor (1 is actual size).
		///</summary>
		[C1Description("FenleVelPane.ZoomFactor", "The current zoom factor (1 is actual size).")]
		[C1Category("Preview")]
		[RefreshProperties(RefreshProperties.All)]
		public double ZoomFactor
		{
			get
			{
				if (RplMode)
					return _rplZoom;
				else
					return _zoomFactor;
			}
			set
			{
				if (RplMode)
				{
					// In RPL mode the value is dropped until RPL output has been generated.
					if (RplGenerated)
						RplZoomTo((float)value, true, false, 0, 0);
				}
				else
				{
					using (new LayoutSection(this, HistorySavedActionsEnum.ZoomFactor))
					{
						// Clamped to the current bounds. With the defaults 0.05 and 10, setting 20
						// gives 10 and setting 0.01 gives 0.05.
						_zoomFactor = Math.Min(MaxZoomFactor, Math.Max(MinZoomFactor, value));
						if (CurrentHistoryEntry != null && _inPageLayout > 1 && _inOnSizeChanged)
							CurrentHistoryEntry.UpdateCurrentZoomFactor(_zoomFactor);
						_refreshPens();
						// When _inPageLayout is 1, an explicit zoom switches the mode to
						// ActualSize for exactly 1 and to Custom for anything else.
						if (_inPageLayout == 1)
						{ // sync zoom mode
							ZoomMode = (_zoomFactor == 1d) ? ZoomModeEnum.ActualSize : ZoomModeEnum.Custom;
						}
					}
					OnPropertyChanged("ZoomFactor");
				}
			}
		}

		///<summary>
		/// Indicates whether the ZoomFactor property value should be serialize.
		///</summary>
		///<returns>true if the ZoomFactor property value should be serialized.</returns>
		protected internal bool ShouldSerializeZoomFactor()
		{
			// ZoomFactor is stored only in Custom mode. In every other mode the zoom mode
			// determines the factor.
			return (ZoomMode == ZoomModeEnum.Custom);
		}

		///<summary>
		/// Resets the ZoomFactor property value to its default.
		///</summary>
		protected internal void ResetZoomFactor()
		{
			if (ShouldSerializeZoomFactor())
				ZoomFactor = 1d;
		}
		#endregion

		#region MinZoomFactor
		///<summary>
		///The minimum allowed zoom factor.
		///</summary>
		[C1Description("FenleVelPane.MinZoomFactor", "The minimum allowed zoom factor.")]
		[C1Category("Preview")]
		[DefaultValue(0.05)]
		public double MinZoomFactor
		{
			get { return _minZoomFactor; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.Zoom))
				{
					_minZoomFactor = value;
					// An existing zoom below the new minimum is raised to it.
					if (ZoomFactor < _minZoomFactor)
						ZoomFactor = _minZoomFactor;
				}
				OnPropertyChanged("MinZoomFactor");
			}
		}
		#endregion

		#region MaxZoomFactor
		///<summary>
		///The maximum allowed zoom factor.
		///</summary>
		[C1Description("FenleVelPane.MaxZoomFactor", "The maximum allowed zoom factor.")]
		[C1Category("Preview")]
		[DefaultValue(10.0)]
		public double MaxZoomFactor
		{
			get { return _maxZoomFactor; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.Zoom))
				{
					_maxZoomFactor = value;
					// An existing zoom above the new maximum is lowered to it.
					if (ZoomFactor > _maxZoomFactor)
						ZoomFactor = _maxZoomFactor;
				}
				OnPropertyChanged("MaxZoomFactor");
			}
		}
		#endregion

		#region TrackMousePosition
		///<summary>
		///Indicates whether the rulers should display marks showing the current cursor position.
		///</summary>
		[C1Description("FenleVelPane.TrackMousePosition", "Indicates whether the rulers should display marks showing the current cursor position.")]
		[C1Category("Preview")]
		[DefaultValue(false)]
		public bool TrackMousePosition
		{
			get { return _trackMousePosition; }
			set
			{
				_trackMousePosition = value;
				// Turning tracking off repaints both rulers so the cursor marks disappear.
				if (!_trackMousePosition)
				{
					Invalidate(HorzPageRulerRectangle);
					Invalidate(VertPageRulerRectangle);
				}

				OnPropertyChanged("TrackMousePosition");
			}
		}
		#endregion

#endif
		#region RulerUnits
		///<summary>
		///Specifies what measurement units should be used by the rulers.
		///</summary>
		[C1Description("FenleVelPane.RulerUnits", "Specifies what measurement units should be used by the rulers.")]
		[C1Category("Preview")]
		[DefaultValue(RulerUnits.Default)]
		public RulerUnits RulerUnits
		{
			get { return _rulerUnits; }
			set
			{
				_rulerUnits = value;
				Invalidate(true);
				OnPropertyChanged("RulerUnits");
			}
		}
		#endregion
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region Rows
		[C1Description("FenleVelPane.Rows", "The number of page rows shown in non-continuous mode.")]
		[C1Category("Preview")]
		[DefaultValue(1)]
		public int Rows
		{
			get { return _rows; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.Rows))
				{
					_rows = value;
				}
				OnPropertyChanged("Rows");
			}
		}
		#endregion

		#region Cols
		[C1Description("FenleVelPane.Cols", "The number of page columns shown.")]
		[C1Category("Preview")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(1)]
		public int Cols
		{
			get { return _cols; }
			set
			{
				// At least one column is required. When _inPageLayout is 1, changing the column
				// count turns the layout into Custom.
				if (value < 1)
					throw new ArgumentOutOfRangeException();
				using (new LayoutSection(this, HistorySavedActionsEnum.Cols))
				{
					_cols = value;
					if (_inPageLayout == 1)
						PageLayout = PageLayoutEnum.Custom;
				}
				OnPropertyChanged("Cols");
			}
		}
		#endregion

		#region StartPageIdx
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(0)]
		[Browsable(false)]
		public int StartPageIdx
		{
			get
			{
				if (RplMode)
				{
					if (RplGenerated == false)
						return 0;
					return RplPageIndex;
				}
				else
					return _startPageIdx;
			}
			set
			{
				if (RplMode)
				{
					if (RplGenerated)
						RplPageIndex = value;
				}
				else if (_setStartPageIdx(value))
				{
					PageDesc page = _pageDescByPageIdx(_startPageIdx);
					if (page != null)
					{
						// The scroll below is bracketed by the history lock so that it is recorded
						// as one StartPageChange entry, shown 1-based. Index 4 appears as page 5.
						LockHistory();
						// Scrolls the start page's top-left corner into view, leaving the smaller
						// of the side padding and the current page padding as a gap.
						_updateScrollPosition(-page.PreviewRect.X - _pagesOffset.X + Math.Min(SidesPadding.Width, PagesPaddingCurr.Width),
							-page.PreviewRect.Y - _pagesOffset.Y + Math.Min(SidesPadding.Height, PagesPaddingCurr.Height), true);
						UnlockHistory(HistorySavedActionsEnum.StartPageChange, string.Format(Strings.History.StartPageChange, _startPageIdx + 1));
					}
				}
			}
		}
		private bool _setStartPageIdx(int value)
		{
			// Clamped to [0, Pages.Count - 1]. With no pages the upper bound is -1, and Math.Max
			// turns it into 0. For example, 10 pages and value 15 give 9.
			value = Math.Max(0, Math.Min(Pages.Count - 1, value));
			if (_startPageIdx != value)
			{
				_startPageIdx = value;
				OnPropertyChanged("StartPageIdx");
				return true;
			}
			return false;
		}
		#endregion

		#region PreviewScrollPosition
		///<summary>
		///The current scroll position of the preview.
		///</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PointF PreviewScrollPosition
		{
			get { return _scrollPosition; }
			set
			{
				_setScrollPosition(value.X, value.Y);
			}
		}
		#endregion

		#region MouseMode
		[C1Description("FenleVelPane.MouseMode", "The mouse mode (zoom, selection etc.).")]
		[C1Category("Preview")]
		[DefaultValue(MouseModeEnum.Hand)]
		public MouseModeEnum MouseMode
		{
			get { return _mouseMode; }
			set
			{
				_mouseMode = value;
				_setCursor();
				OnPropertyChanged("MouseMode");
			}
		}
		#endregion

        #region HideMargins
        [C1Description("FenleVelPane.HideMargins", "Indicates whether the user is allowed to hide/show margins by double-clicking the mouse in the gap between pages.")]
        [C1Category("Preview")]
        [DefaultValue(HideMarginsFlags.All)]
        public HideMarginsFlags HideMargins
        {
            get { return _hideMargins; }
            set
            {
                _hideMargins = value;
                _setCursor();
                OnPropertyChanged("HideMargins");
            }
        }
        #endregion

        #region HideMarginsAvail
        [Browsable(false)]
        public HideMarginsFlags HideMarginsAvail
        {
            get
            {
                // Pages of one size allow both directions. A single column with mixed sizes allows
                // only horizontal hiding, and otherwise nothing can be hidden.
                if (_allPagesSameSize)
                    return HideMarginsFlags.All;
                if (Cols == 1)
                    return HideMarginsFlags.Horizontal;
                return HideMarginsFlags.None;
            }
        }
        #endregion

        #region HideMarginsState
        [C1Description("FenleVelPane.HideMarginsState", "Indicates whether horizontal and/or vertical margins should be hidden.")]
        [C1Category("Preview")]
        [DefaultValue(HideMarginsFlags.None)]
        public HideMarginsFlags HideMarginsState
        {
            get { return _hideMarginsState; }
            set
            {
                // None is always accepted. Any other value must share at least one flag with
                // HideMarginsAvail, otherwise this throws.
                if (value != HideMarginsFlags.None && (value & HideMarginsAvail) == HideMarginsFlags.None)
                    throw new InvalidOperationException();
                using (new LayoutSection(this, HistorySavedActionsEnum.HideMarginsState))
                {
                    _hideMarginsState = value;
                }
                OnPropertyChanged("HideMarginsState");
            }
        }
        #endregion

        #region ShowRulers
        [C1Description("FenleVelPane.ShowRulers", "Indicates whether to show horizontal and/or vertical rulers.")]
        [C1Category("Preview")]
        [DefaultValue(ShowRulersFlags.All)]
        public ShowRulersFlags ShowRulers
        {
            get { return _showRulers; }
            set
            {
                using (new LayoutSection(this, HistorySavedActionsEnum.ShowRulers))
                {
                    _showRulers = value;
                    _resetToolsAreaSize();
                }
                OnPropertyChanged("ShowRulers");
            }
        }
        #endregion

        #region ShowPrintableArea
        [C1Description("FenleVelPane.ShowPrintableArea", "Indicates whether to highlight the printable area of the current printer.")]
        [C1Category("Preview")]
        [DefaultValue(true)]
        public bool ShowPrintableArea
        {
            get { return _showPrintableArea; }
            set
            {
                using (new LayoutSection(this, HistorySavedActionsEnum.ShowPrintableArea))
                {
                    _showPrintableArea = value;
                    // Same rule as PrintingLayout. Printer settings are needed only when both
                    // options are on.
                    if (_showPrintableArea && PrintingLayout)
                        _getPrinterSettings(false);
                }
                OnPropertyChanged("ShowPrintableArea");
            }
        }
		#endregion

        #region ShowPageOutline
        [C1Description("FenleVelPane.ShowPageOutline", "Indicates whether to show the original page outline (as a dashed line) when PrintingLayout is true and the printer paper does not match the original page size.")]
        [C1Category("Preview")]
        [DefaultValue(true)]
        public bool ShowPageOutline
        {
            get { return _showPageOutline; }
            set
            {
                _showPageOutline = value;
                Invalidate();
                OnPropertyChanged("ShowPageOutline");
            }
        }
        #endregion

        #region PrintingLayout
        [C1Description("FenleVelPane.PrintingLayout", "Indicates whether to show the physical printing layout (printer page size and the location of the document pages' on the paper).")]
        [C1Category("Preview")]
        [DefaultValue(false)]
        public bool PrintingLayout
        {
            get { return _printingLayout; }
            set
            {
                using (new LayoutSection(this, HistorySavedActionsEnum.PrintingLayout))
                {
                    _printingLayout = value;
                }
                // Printer settings are fetched only when the printing layout and the printable
                // area are both shown.
                if (_printingLayout && ShowPrintableArea)
                    _getPrinterSettings(false);
                OnPropertyChanged("PrintingLayout");
            }
        }
		#endregion

#endif
		#region ShowPrintProgressDialog
		[C1Description("FenleVelPane.ShowPrintProgressDialog", "Indicates whether to show a cancellable print progress dialog while printing a document.")]
		[C1Category("Preview")]
		[DefaultValue(false)]
		public bool ShowPrintProgressDialog
		{
			get { return _showPrintProgressDialog; }
			set
			{
				_showPrintProgressDialog = value;
				OnPropertyChanged("ShowPrintProgressDialog");
			}
		}
		#endregion
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region PrintOptions
		[C1Description("FenleVelPane.PrintOptions", "The print options.")]
		[C1Category("Preview")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public C1PrintOptions PrintOptions
		{
			get { return _printOptions; }
		}
		#endregion

        #region PrinterSettings
        [DefaultValue(null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrinterSettings PrinterSettings
        {
            get { return _printerSettings; }
            set
            {
                _setPrinterSettings(value);
                OnPropertyChanged("PrinterSettings");
            }
        }
        #endregion

        #region PageSettings
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageSettings PageSettings
        {
            get
            {
                PageSettings res = _docHandler.PageSettings;
                if (res != null && PrinterSettings != null)
                    PrintingUtil.AdjustPaperSize(res, PrinterSettings);
                return res;
            }
            set
            {
                // A paginated SSRS report takes new page settings without a layout section, so no
                // relayout or history entry is produced.
                if (SsrsLayout && SsrsPaginated)
                {
                    _docHandler.PageSettings = value;
					// The page settings are kept on the pane's current printer.
					if (PrinterSettings != null && _docHandler.PageSettings.PrinterSettings.PrinterName != PrinterSettings.PrinterName)
						_docHandler.PageSettings.PrinterSettings.PrinterName = PrinterSettings.PrinterName;
                    OnPropertyChanged("PageSettings");
                    return;
                }
                using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
                {
                    _docHandler.PageSettings = value;
					if (PrinterSettings != null && _docHandler.PageSettings.PrinterSettings.PrinterName != PrinterSettings.PrinterName)
						_docHandler.PageSettings.PrinterSettings.PrinterName = PrinterSettings.PrinterName;
				}
                OnPropertyChanged("PageSettings");
            }
        }
		#endregion

        #region Reflowable
        [Browsable(false)]
        public bool Reflowable { get { return _docHandler.Reflowable; } }
		#endregion

#endif
		#endregion
#if FENLEVEL_DIRECT2D // the later pane's printing and properties (106's and 109's FenleVelPane files build them)

		#region Design

		#region PagesFillColor
		[C1Description("FenleVelPane.PagesFillColor", "The color used to fill the document pages in the preview before drawing the content.")]
		[C1Category("Preview")]
		public Color PagesFillColor
		{
			get { return _pagesFillColor; }
			set
			{
				_pagesFillColor = value;
				Invalidate();
				OnPropertyChanged("PagesFillColor");
			}
		}

        ///<summary>
        ///Returns a value indicating whether the PagesFillColor property should be serialized.
        ///</summary>
        protected internal bool ShouldSerializePagesFillColor()
        {
            return _pagesFillColor != def_pagesFillColor;
        }
        ///<summary>
        ///Resets the PagesFillColor property to its default.
        ///</summary>
        public void ResetPagesFillColor()
        {
            _pagesFillColor = def_pagesFillColor;
        }
        #endregion

        #region Pages
        [Browsable(false)]
        public PreviewPages Pages
        {
            get { return _pages; }
        }
        #endregion

        #region PagesPadding
        [C1Description("FenleVelPane.PagesPadding", "The amount of padding between pages in the preview.")]
        [C1Category("Preview")]
        public Size PagesPadding
        {
            get { return _pagesPadding; }
            set
            {
                using (new LayoutSection(this, HistorySavedActionsEnum.None))
                {
                    _pagesPadding = value;
                }
                OnPropertyChanged("PagesPadding");
            }
        }

        ///<summary>
        ///Returns a value indicating whether the PagesPadding property should be serialized.
        ///</summary>
        protected internal bool ShouldSerializePagesPadding()
        {
            return _pagesPadding != def_pagesPadding;
        }
        ///<summary>
        ///Resets the PagesPadding property to its default.
        ///</summary>
        public void ResetPagesPadding()
        {
            _pagesPadding = def_pagesPadding;
        }
		#endregion

        #region PagesPaddingSmall
        [C1Description("FenleVelPane.PagesPaddingSmall", "The amount of padding between pages in the preview used when margins are hidden.")]
        [C1Category("Preview")]
        public Size PagesPaddingSmall
        {
            get { return _pagesPaddingSmall; }
            set
            {
                using (new LayoutSection(this, HistorySavedActionsEnum.None))
                {
                    _pagesPaddingSmall = value;
                }
                OnPropertyChanged("PagesPaddingSmall");
            }
        }

        ///<summary>
        ///Returns a value indicating whether the PagesPaddingSmall property should be serialized.
        ///</summary>
        protected internal bool ShouldSerializePagesPaddingSmall()
        {
            return _pagesPaddingSmall != def_pagesPaddingSmall;
        }
        ///<summary>
        ///Resets the PagesPaddingSmall property to its default.
        ///</summary>
        public void ResetPagesPaddingSmall()
        {
            _pagesPaddingSmall = def_pagesPaddingSmall;
        }
        #endregion

        #region SidesPadding
        [C1Description("FenleVelPane.SidesPadding", "The amount of padding between pages and the preview window edges.")]
        [C1Category("Preview")]
        public Size SidesPadding
        {
            get { return _sidesPadding; }
            set
            {
                using (new LayoutSection(this, HistorySavedActionsEnum.None))
                {
                    _sidesPadding = value;
                }
                OnPropertyChanged("SidesPadding");
            }
        }

        ///<summary>
        ///Returns a value indicating whether the SidesPadding property should be serialized.
        ///</summary>
        protected internal bool ShouldSerializeSidesPadding()
        {
            return _sidesPadding != def_sidesPadding;
        }
        ///<summary>
        ///Resets the SidesPadding property to its default.
        ///</summary>
        public void ResetSidesPadding()
        {
            _sidesPadding = def_sidesPadding;
        }
		#endregion

		#region PagesPaddingCurr
		[Browsable(false)]
		public Size PagesPaddingCurr
		{
            get
            {
                // Hiding vertical margins narrows the horizontal gap between pages, and hiding
                // horizontal margins narrows the vertical gap.
                int hpad = _hidingVertMargins ? PagesPaddingSmall.Width : PagesPadding.Width;
                int vpad = _hidingHorzMargins ? PagesPaddingSmall.Height : PagesPadding.Height;
                return new Size(hpad, vpad);
            }
		}
		#endregion

		#region PreviewRectangle
		[Browsable(false)]
		public Rectangle PreviewRectangle
		{
			get
			{
				// Client area minus the tools area at the top and left and the scrollbars at the
				// right and bottom.
				return new Rectangle(_toolsArea.Width, _toolsArea.Height,
					Width - _toolsArea.Width - _vscrollbar.Width,
					Height - _toolsArea.Height - _hscrollbar.Height);
			}
		}
		#endregion

		#region VertPageRulerRectangle
		[Browsable(false)]
		public Rectangle VertPageRulerRectangle
		{
			get
			{
				// Empty when the vertical ruler is off or the start page is not visible.
				if ((ShowRulers & ShowRulersFlags.Vertical) == 0)
					return Rectangle.Empty;
				PageDesc page = _pageDescOfVisiblePage(StartPageIdx);
				if (page == null)
					return Rectangle.Empty;
				// Covers the start page vertically, inset 4 pixels on each side of the tools area.
				// With tools height 20, scroll Y -100, offset Y 10, page Y 0 and zoom 2, the top
				// is 20 + (-90 * 2) = -160.
				return new Rectangle(4, (int)Math.Round((float)_toolsArea.Height + (_scrollPosition.Y + _pagesOffset.Y + page.PreviewRect.Y) * ZoomFactor),
					_toolsArea.Width - 8, (int)Math.Round(page.PreviewRect.Height * ZoomFactor));
			}
		}
		#endregion

		#endregion

#endif
		#endregion
	}
}
