/*
 * Implements the preview pane's print command and its public settings properties. The private
 * _print method checks pane state, shows a PrintDialog that a PreviewPrint handler can cancel,
 * writes changed page or printer settings back inside a layout section, then passes the document
 * or cloned page images to a C1PrintManager with the chosen page range. Most setters that affect
 * layout assign their backing field inside a LayoutSection tagged with a history action and raise
 * PropertyChanged only after that section is disposed. Busy state, kept in _busy and _busySetting,
 * blocks printing and rejects a second busy claim.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel
{
    public partial class FenleVelPane
            : Panel
            , INotifyPropertyChanged
            , ISupportInitialize
            , ICollectionOwner
    {
        #region Internal voodoo

        /// <summary>
        /// Static, so one value in s_printerAccess is shared by every pane instance in the process
        /// rather than kept per control.
        /// </summary>
        internal static PrinterAccessEnum PrinterAccess
        {
            get { return s_printerAccess; }
            set { s_printerAccess = value; }
        }

        // Disables automatic scrollbars provided by the system
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool AutoScroll {
            // Always reports false and the setter ignores assignments, so the base Panel scrolling
            // can never be switched on; the Hidden and Never attributes keep the property out of
            // designer code and IntelliSense.
            get {
                return false;
            }
            set {
            }
        }
        #endregion
        #region Private print support
        /// <summary>
        /// Returns true only after the print manager's Print call returns; it returns false when
        /// the pane is busy, there is no document, no printer settings are available, the
        /// PreviewPrint handler cancels, the dialog is not confirmed with OK, or the chosen range
        /// is not one of the three handled values. Exceptions from printing propagate to the
        /// caller.
        /// </summary>
        private bool _print(string printerName, int[] selectedPageNumbers)
        {
            // return if busy
            if (BusyInternal)
            {
                return false;
            }

            // check if doc exists
            if (Document == null)
                return false;

            // Passing true here comes before any dialog is built, so a null result ends the method
            // without showing UI; ShowPrintableArea and PrintingLayout call the same method with
            // false.
            if (_getPrinterSettings(true) == null)
                return false;

            // created in later steps
            PrintDocument printDocument = null;
            // Both objects are declared outside the busy section because the dialog's
            // PrinterSettings are still read after that section is disposed.
            PrintDialog printDialog = null;

            // save current value of PageSettings
            C1PageSettings savedPageSettings = new C1PageSettings(PageSettings);

            // create or remember DefaultPageSettings and PrinterSettings
            // create PrintDialog
            using (BusySection dialogBusy = new BusySection(this))
            {
                // The printer settings are cloned so that edits made in the dialog do not reach
                // the pane's PrinterSettings unless they are assigned back further down.
                printDocument = new PrintDocument();
                printDocument.PrinterSettings = (PrinterSettings)PrinterSettings.Clone();
                printDocument.DefaultPageSettings = PageSettings;

                printDialog = new PrintDialog();
                printDialog.Document = printDocument;

                // A null or empty printerName keeps whatever printer the cloned settings already
                // name.
                if (!string.IsNullOrEmpty(printerName))
                    printDialog.PrinterSettings.PrinterName = printerName;
                // Keeps the dialog's page fields inside 1..Pages.Count. With 5 pages and a stored
                // FromPage of 8, FromPage becomes Max(Min(8, 5), 1) = 5; a FromPage of 0 becomes
                // 1.
                printDialog.PrinterSettings.MinimumPage = 1;
                printDialog.PrinterSettings.MaximumPage = Pages.Count;
                if (printDialog.PrinterSettings.FromPage == 0)
                    printDialog.PrinterSettings.FromPage = printDialog.PrinterSettings.MinimumPage;
                else
                    printDialog.PrinterSettings.FromPage = Math.Max(Math.Min(printDialog.PrinterSettings.FromPage, printDialog.PrinterSettings.MaximumPage), printDialog.PrinterSettings.MinimumPage);
                // A ToPage of 0 means no range was stored yet and becomes the last page; other
                // values are capped at Pages.Count, so 9 becomes 5 for a 5-page document.
                if (printDialog.PrinterSettings.ToPage == 0)
                    printDialog.PrinterSettings.ToPage = printDialog.PrinterSettings.MaximumPage;
                else
                    printDialog.PrinterSettings.ToPage = Math.Min(printDialog.PrinterSettings.ToPage, printDialog.PrinterSettings.MaximumPage);
                printDialog.AllowPrintToFile = true;
                // The Selection option is offered only when the caller passed at least one
                // selected page number, because the Selection branch below builds its range from
                // that array.
                printDialog.AllowSelection = (selectedPageNumbers != null && selectedPageNumbers.Length > 0);
                printDialog.AllowSomePages = true;
                // By default, the opening of this dialog fails on 64 bit system arch. If UseEXDialog is set to true, the
                // dialog will open.
                if (IntPtr.Size == 8)
                    printDialog.UseEXDialog = true;

                // Raised before the dialog opens so a handler can inspect or change the dialog, or
                // set Cancel to stop printing; returning here still disposes the busy section
                // through the using block.
                PreviewPrintEventArgs eventArgs = new PreviewPrintEventArgs(printDialog);
                OnPreviewPrint(eventArgs);
                if (eventArgs.Cancel)
                    return false;

                //show dialog
                if (printDialog.ShowDialog() != DialogResult.OK)
                    return false;
            }

            // save options from dialog
            PrintRange printRange = printDialog.PrinterSettings.PrintRange;
            // These values are read after the dialog closes and the busy section ends; they are
            // only used when the user picked SomePages.
            int minimumPage = printDialog.PrinterSettings.FromPage;
            int maximumPage = printDialog.PrinterSettings.ToPage;

            // Takes a new snapshot and compares it with the one taken before the dialog, so only a
            // real change in page settings pays for the relayout below.
            bool pageSettingsChanged = false;
            C1PageSettings currentPageSettings = new C1PageSettings(PageSettings);
            if (!currentPageSettings.Compare(savedPageSettings))
            {
                pageSettingsChanged = true;
            }

            #region layout section (optional)
            // The scroll position is saved before relayout because, as noted below, a layout
            // change can move it when the view is scrolled to the end.
            PointF oldScrollPosition = PreviewScrollPosition;
            if (pageSettingsChanged)
            {
                // if something has been changed, layout lock begins here
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
                {
                    // Printer and page settings are assigned inside one LayoutSection tagged
                    // DocumentChangePageSettings, so both changes belong to the same history
                    // action.
                    PrinterSettings = printDialog.PrinterSettings;
                    _docHandler.PageSettings = PageSettings;
                }

                // restore the old scroll position
                // (document layout change breaks it when scrolled to the end)
                PreviewScrollPosition = oldScrollPosition;
            }
            else
            {
                // When page settings did not change, only a change of printer name is taken from
                // the dialog; other printer options chosen there are still used for this print job
                // through the Print call below.
                if (PrinterSettings.PrinterName != printDialog.PrinterSettings.PrinterName)
                    PrinterSettings = printDialog.PrinterSettings;
            }
            #endregion

            #region printing
            // A second busy section covers the print job itself, so a further print request during
            // it fails the BusyInternal check at the top.
            using (BusySection busy = new BusySection(this))
            {
                //create print manager
                C1PrintManager printMgr = new C1PrintManager();

                //add documents
                if (Utils.IsC1PrintDocument(this.Document))
                {
                    printMgr.Document = this.Document;
                }
                else
                {
                    // Documents for which Utils.IsC1PrintDocument is false are printed from cloned
                    // page images rather than being handed to the manager directly.
                    printMgr.Document = this.Pages.ClonePageImages();
                }

                //limit range
                switch (printRange)
                {
                    // Any other PrintRange value ends the method with false before Print is
                    // called; the handlers attached below are not yet attached at this point.
                    default:
                        return false;
                    case PrintRange.AllPages:
                        // Example: with 12 pages, AllPages gives a range over all 12; SomePages
                        // with FromPage 3 and ToPage 7 gives OutputRange(3, 7).
                        printMgr.Range = new OutputRange(Pages.Count);
                        break;
                    case PrintRange.Selection:
                        printMgr.Range = new OutputRange(selectedPageNumbers);
                        break;
                    case PrintRange.SomePages:
                        printMgr.Range = new OutputRange(minimumPage, maximumPage);
                        break;
                }

                //limit options
                printMgr.PrintOptions = PrintOptions;

                // The handlers forward the manager's long-operation, error and page-adjust events
                // to the pane while the job runs.
                printMgr.LongOperation += new C1.FenleVel.LongOperationEventHandler(_longOperationHandler);
                printMgr.Error += new ErrorEventHandler(_errorHandler);
                printMgr.AdjustPrintPage += new AdjustPrintPageEventHandler(_adjustPrintPageHandler);
                try
                {
                    printMgr.Print(printDialog.PrinterSettings, PageSettings);
                }
                finally
                {
                    // Detached in finally so that the manager holds no reference to this pane
                    // after printing, even when Print throws; a new delegate for the same target
                    // and method compares equal, so removal works.
                    printMgr.LongOperation -= new C1.FenleVel.LongOperationEventHandler(_longOperationHandler);
                    printMgr.Error -= new ErrorEventHandler(_errorHandler);
                    printMgr.AdjustPrintPage -= new AdjustPrintPageEventHandler(_adjustPrintPageHandler);
                }
            }
            #endregion

            // Reached only after a completed Print call.
            return true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Like PageLayout and ZoomMode below, the setter assigns inside a LayoutSection that
        /// records the matching history action, and PropertyChanged is raised only after the
        /// section is disposed, so listeners see the finished layout.
        /// </summary>
        [
        RefreshProperties(RefreshProperties.All),
        DefaultValue(true),
        C1Description(typeof(Strings), "FenleVelPane.Continuous", "Indicates whether to show document pages continuously."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool Continuous
        {
            get
            {
                return _continuous;
            }
            // No equality check is made, so assigning the current value still opens a layout
            // section and raises PropertyChanged.
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.Continuous))
                {
                    _continuous = value;
                }
                OnPropertyChanged("Continuous");
            }
        }

        [
        RefreshProperties(RefreshProperties.All),
        DefaultValue(PageLayoutEnum.Normal),
        C1Description(typeof(Strings), "FenleVelPane.PageLayout", "The preview layout."),
        C1Category(typeof(Strings), "Preview")
        ]
        public PageLayoutEnum PageLayout
        {
            get
            {
                return _pageLayout;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.PageLayout))
                {
                    _pageLayout = value;
                }
                OnPropertyChanged("PageLayout");
            }
        }

        [
        DefaultValue(ZoomModeEnum.WholePage),
        RefreshProperties(RefreshProperties.All),
        C1Description(typeof(Strings), "FenleVelPane.ZoomMode", "The preview zoom mode."),
        C1Category(typeof(Strings), "Preview")
        ]
        public ZoomModeEnum ZoomMode
        {
            get
            {
                return _zoomMode;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.ZoomMode))
                {
                    _zoomMode = value;
                }
                OnPropertyChanged("ZoomMode");
            }
        }

        [
        RefreshProperties(RefreshProperties.All),
        C1Description(typeof(Strings), "FenleVelPane.ZoomFactor", "The current zoom factor (1 is actual size)."),
        C1Category(typeof(Strings), "Preview")
        ]
        public double ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
            // The value is clamped to [MinZoomFactor, MaxZoomFactor] before storing. With the
            // declared defaults 0.05 and 10, a request of 20 stores 10 and 0.01 stores 0.05; if
            // MinZoomFactor were above MaxZoomFactor the clamp would yield MaxZoomFactor.
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.ZoomFactor))
                {
                    // limit
                    _zoomFactor = Math.Min(MaxZoomFactor, Math.Max(MinZoomFactor, value));

                    // HistoryEntry: update currentZoomFactor (avoiding new history entry - just like scrolling)
                    if (CurrentHistoryEntry != null  && _inPageLayout > 1 && _inOnSizeChanged)
                        CurrentHistoryEntry.UpdateCurrentZoomFactor(_zoomFactor);

                    // Pens are rebuilt after every zoom change, while the layout section is still
                    // open.
                    _refreshPens();

                    // When _inPageLayout equals 1, an explicit zoom switches ZoomMode: exactly 1
                    // becomes ActualSize and any other factor becomes Custom.
                    if (_inPageLayout == 1)
                    {
                        this.ZoomMode = (_zoomFactor == 1)
                            ? ZoomModeEnum.ActualSize : ZoomModeEnum.Custom;
                    }
                }
                OnPropertyChanged("ZoomFactor");
            }
        }
        /// <summary>
        /// Designer convention method: ZoomFactor is written to designer code only in Custom mode,
        /// because in other modes the factor follows from the mode itself.
        /// </summary>
        protected internal bool ShouldSerializeZoomFactor()
        {
            return this.ZoomMode == ZoomModeEnum.Custom;
        }
        /// <summary>
        /// Resets to 1 only in Custom mode, through the property setter, so clamping, pen refresh
        /// and the ZoomMode update above all apply.
        /// </summary>
        protected internal void ResetZoomFactor()
        {
            if (ShouldSerializeZoomFactor())
                ZoomFactor = 1;
        }

        [
        DefaultValue(0.05),
        C1Description(typeof(Strings), "FenleVelPane.MinZoomFactor", "The minimum allowed zoom factor."),
        C1Category(typeof(Strings), "Preview")
        ]
        public double MinZoomFactor
        {
            get
            {
                return _minZoomFactor;
            }
            // After changing the lower bound, a current zoom below it is raised through the
            // ZoomFactor setter, which clamps again and opens its own nested section. Example:
            // zoom 0.5 and a new minimum of 1 leave ZoomFactor at 1.
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.Zoom))
                {
                    _minZoomFactor = value;
                    if (this.ZoomFactor < _minZoomFactor)
                        this.ZoomFactor = _minZoomFactor;
                }
                OnPropertyChanged("MinZoomFactor");
            }
        }

        [
        DefaultValue(10d),
        C1Description(typeof(Strings), "FenleVelPane.MaxZoomFactor", "The maximum allowed zoom factor."),
        C1Category(typeof(Strings), "Preview")
        ]
        public double MaxZoomFactor
        {
            get
            {
                return _maxZoomFactor;
            }
            // Mirrors MinZoomFactor: a current zoom above the new upper bound is lowered to it, so
            // zoom 12 with a new maximum of 8 becomes 8.
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.Zoom))
                {
                    _maxZoomFactor = value;
                    if (this.ZoomFactor > _maxZoomFactor)
                        this.ZoomFactor = _maxZoomFactor;
                }
                OnPropertyChanged("MaxZoomFactor");
            }
        }

        [
        DefaultValue(false),
        C1Description(typeof(Strings), "FenleVelPane.TrackMousePosition", "Indicates whether the rulers should display marks showing the current cursor position."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool TrackMousePosition
        {
            get
            {
                return _trackMousePosition;
            }
            // Turning tracking off repaints both page ruler rectangles to erase the cursor marks
            // drawn there; turning it on invalidates nothing here.
            set
            {
                _trackMousePosition = value;
                if (!_trackMousePosition)
                { // invalidate tracking marks
                    this.Invalidate(this.HorzPageRulerRectangle);
                    this.Invalidate(this.VertPageRulerRectangle);
                }
                OnPropertyChanged("TrackMousePosition");
            }
        }

        [
        DefaultValue(1),
        C1Description(typeof(Strings), "FenleVelPane.Rows", "The number of page rows shown in non-continuous mode."),
        C1Category(typeof(Strings), "Preview")
        ]
        public int Rows
        {
            get
            {
                return _rows;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.Rows))
                {
                    _rows = value;
                }
                OnPropertyChanged("Rows");
            }
        }

        [
        DefaultValue(1),
        RefreshProperties(RefreshProperties.All),
        C1Description(typeof(Strings), "FenleVelPane.Cols", "The number of page columns shown."),
        C1Category(typeof(Strings), "Preview")
        ]
        public int Cols
        {
            get
            {
                return _cols;
            }
            // Values below 1 throw before any layout section opens, so the stored column count is
            // always at least 1.
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException();
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.Cols))
                {
                    // When _inPageLayout equals 1, a column change also switches PageLayout to
                    // Custom inside the same layout section.
                    _cols = value;
                    // break if in layout mode Only one page
                    if (_inPageLayout == 1)
                        this.PageLayout = PageLayoutEnum.Custom;
                }
                OnPropertyChanged("Cols");
            }
        }

        [
        DefaultValue(0),
        RefreshProperties(RefreshProperties.All),  // update end page calculation
        Browsable(false)
        ]
        public int StartPageIdx // 0-based
        {
            get
            {
                return _startPageIdx;
            }
            // Only when the clamped index actually changes does the view scroll so the page's
            // top-left corner sits at the smaller of the side and page paddings; setting the
            // current index again does nothing.
            set
            {
                if (_setStartPageIdx(value))
                {
                    // ensure proper scroll position
                    PageDesc page = _pageDescByPageIdx(_startPageIdx);
                    if (page != null)
                    {
                        // Scrolling is wrapped in LockHistory and UnlockHistory so the move is
                        // recorded as one StartPageChange entry, whose text shows the page as
                        // 1-based.
                        this.LockHistory();
                        {
                            _updateScrollPosition(
                                (-page.PreviewRect.X - _pagesOffset.X) + Math.Min(SidesPadding.Width, PagesPaddingCurr.Width),
                                (-page.PreviewRect.Y - _pagesOffset.Y) + Math.Min(SidesPadding.Height, PagesPaddingCurr.Height),
                                true
                            );
                        }
                        this.UnlockHistory(HistorySavedActionsEnum.StartPageChange, String.Format(Strings.History.StartPageChange, _startPageIdx + 1));
                    }
                }
            }
        }

        /// <summary>
        /// Clamps to [0, Pages.Count - 1]: with 5 pages, 9 becomes 4 and -3 becomes 0; with no
        /// pages, Min(-1, value) then Max(0, …) gives 0. Returns true and raises PropertyChanged
        /// only when the stored index changes.
        /// </summary>
        private bool _setStartPageIdx(int value)
        {
            value = Math.Max(0, Math.Min(Pages.Count - 1, value));
            if (_startPageIdx != value)
            {
                _startPageIdx = value;
                OnPropertyChanged("StartPageIdx");
                return true;
            }
            return false;
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public PointF PreviewScrollPosition
        {
            get
            {
                return _scrollPosition;
            }
            // The whole point is passed to _setScrollPosition rather than stored directly in
            // _scrollPosition.
            set
            {
                _setScrollPosition(value.X, value.Y);
            }
        }

        [
        DefaultValue(MouseModeEnum.Hand),
        C1Description(typeof(Strings), "FenleVelPane.MouseMode", "The mouse mode (zoom, selection etc.)."),
        C1Category(typeof(Strings), "Preview")
        ]
        public MouseModeEnum MouseMode
        {
            get
            {
                return _mouseMode;
            }
            // The cursor is refreshed right away so it matches the new mode.
            set
            {
                _mouseMode = value;
                _setCursor();
                OnPropertyChanged("MouseMode");
            }
        }

        [
        DefaultValue(HideMarginsFlags.All),
        C1Description(typeof(Strings), "FenleVelPane.HideMargins", "Indicates whether the user is allowed to hide/show margins by double-clicking the mouse in the gap between pages."),
        C1Category(typeof(Strings), "Preview")
        ]
        public HideMarginsFlags HideMargins
        {
            get
            {
                return _hideMargins;
            }
            set
            {
                _hideMargins = value;
                _setCursor();
                OnPropertyChanged("HideMargins");
            }
        }

        /// <summary>
        /// Hiding both directions is offered only when all pages share one size; with mixed sizes
        /// only horizontal hiding is offered, and only in a single-column layout; otherwise none.
        /// </summary>
        [Browsable(false)]
        public HideMarginsFlags HideMarginsAvail
        {
            get
            {
                if (_allPagesSameSize)
                    return HideMarginsFlags.All;
                else
                    if (Cols == 1)
                    return HideMarginsFlags.Horizontal;
                else
                    return HideMarginsFlags.None;
            }
        }

        [
        DefaultValue(HideMarginsFlags.None),
        C1Description(typeof(Strings), "FenleVelPane.HideMarginsState", "Indicates whether horizontal and/or vertical margins should be hidden."),
        C1Category(typeof(Strings), "Preview")
        ]
        public HideMarginsFlags HideMarginsState
        {
            get
            {
                return _hideMarginsState;
            }
            // Any value other than None that shares no flag with HideMarginsAvail throws
            // InvalidOperationException; for example, when only Horizontal is available, Vertical
            // is rejected.
            set
            {
                if (value != HideMarginsFlags.None && (value & HideMarginsAvail) == 0)
                    throw new InvalidOperationException();

                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.HideMarginsState))
                {
                    _hideMarginsState = value;
                }
                OnPropertyChanged("HideMarginsState");
            }
        }

        [
        DefaultValue(ShowRulersFlags.All),
        C1Description(typeof(Strings), "FenleVelPane.ShowRulers", "Indicates whether to show horizontal and/or vertical rulers."),
        C1Category(typeof(Strings), "Preview")
        ]
        public ShowRulersFlags ShowRulers
        {
            get
            {
                return _showRulers;
            }
            set
            {
                // The tools area is resized inside the section because PreviewRectangle and the
                // ruler rectangles are all measured from _toolsArea.
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.ShowRulers))
                {
                    _showRulers = value;
                    _resetToolsAreaSize();
                }
                OnPropertyChanged("ShowRulers");
            }
        }

        [
        DefaultValue(true),
        C1Description(typeof(Strings), "FenleVelPane.ShowPrintableArea", "Indicates whether to highlight the printable area of the current printer."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool ShowPrintableArea
        {
            get
            {
                return _showPrintableArea;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.ShowPrintableArea))
                {
                    _showPrintableArea = value;
                    // Printer settings are fetched with false when this flag and PrintingLayout
                    // are both on; PrintingLayout does the same check from its side, so turning on
                    // either flag while the other is already on triggers the fetch.
                    if (_showPrintableArea && (PrintingLayout))
                    {
                        _getPrinterSettings(false);
                    }
                }
                OnPropertyChanged("ShowPrintableArea");
            }
        }

        [
        DefaultValue(true),
        C1Description(typeof(Strings), "FenleVelPane.ShowPageOutline", "Indicates whether to show the original page outline (as a dashed line) when PrintingLayout is true and the printer paper does not match the original page size."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool ShowPageOutline
        {
            get
            {
                return _showPageOutline;
            }
            set
            {
                // Only a repaint follows; no layout section is opened for this flag.
                _showPageOutline = value;
                this.Invalidate();

                OnPropertyChanged("ShowPageOutline");
            }
        }

        [
        DefaultValue(false),
        C1Description(typeof(Strings), "FenleVelPane.PrintingLayout", "Indicates whether to show the physical printing layout (printer page size and the location of the document pages' on the paper)."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool PrintingLayout
        {
            get
            {
                return _printingLayout;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.PrintingLayout))
                {
                    _printingLayout = value;
                }
                // Unlike ShowPrintableArea, the printer-settings fetch here happens after the
                // layout section has been disposed.
                if (_printingLayout && (ShowPrintableArea))
                {
                    _getPrinterSettings(false);
                }
                OnPropertyChanged("PrintingLayout");
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description(typeof(Strings), "FenleVelPane.PrintOptions", "The print options."),
        C1Category(typeof(Strings), "Preview"),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public C1PrintOptions PrintOptions
        {
            get
            {
                return _printOptions;
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(null)
        ]
        public PrinterSettings PrinterSettings
        {
            get
            {
                return _printerSettings;
            }
            // _setPrinterSettings runs before PropertyChanged, so listeners see the stored
            // settings.
            set
            {
                _setPrinterSettings(value);
                OnPropertyChanged("PrinterSettings");
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(null)
        ]
        public PageSettings PageSettings
        {
            get
            {
                // Each read adjusts the paper size of the document handler's page settings against
                // the current printer settings, when both exist.
                PageSettings result = _docHandler.PageSettings;
                if (result != null && PrinterSettings != null)
                {
                    PrintingUtil.AdjustPaperSize(result, PrinterSettings);
                }
                return result;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
                {
                    _docHandler.PageSettings = value;

                    // After storing the page settings, their printer name is brought in line with
                    // the pane's PrinterSettings so both name the same printer.
                    if (PrinterSettings != null && _docHandler.PageSettings.PrinterSettings.PrinterName != PrinterSettings.PrinterName)
                        _docHandler.PageSettings.PrinterSettings.PrinterName = PrinterSettings.PrinterName;
                }
                OnPropertyChanged("PageSettings");
            }
        }

        [
        Browsable(false)
        ]
        public bool Reflowable
        {
            get { return _docHandler.Reflowable; }
        }

        [
        C1Description(typeof(Strings), "FenleVelPane.PagesFillColor", "The color used to fill the document pages in the preview before drawing the content."),
        C1Category(typeof(Strings), "Preview")
        ]
        public Color PagesFillColor
        {
            get
            {
                return _pagesFillColor;
            }
            // Changes only painting, so the pane is invalidated and no layout section is used.
            set
            {
                _pagesFillColor = value;
                this.Invalidate();
                OnPropertyChanged("PagesFillColor");
            }
        }
        /// <summary>
        /// Designer convention methods: the color is serialized only when it differs from
        /// def_pagesFillColor; the reset assigns the field directly, without PropertyChanged or
        /// invalidation.
        /// </summary>
        protected internal bool ShouldSerializePagesFillColor()
        {
            return _pagesFillColor != def_pagesFillColor;
        }
        public void ResetPagesFillColor()
        {
            _pagesFillColor = def_pagesFillColor;
        }

        [
        Browsable(false)
        ]
        public PreviewPages Pages
        {
            get
            {
                return _pages;
            }
        }

        [
        C1Description(typeof(Strings), "FenleVelPane.PagesPadding", "The amount of padding between pages in the preview."),
        C1Category(typeof(Strings), "Preview")
        ]
        public Size PagesPadding
        {
            get
            {
                return _pagesPadding;
            }
            // Padding setters use HistorySavedActionsEnum.None, so the relayout runs without a
            // named history action.
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.None))
                {
                    _pagesPadding = value;
                }
                OnPropertyChanged("PagesPadding");
            }
        }
        /// <summary>
        /// As with the other reset methods, the reset writes the field directly, without a layout
        /// section or PropertyChanged.
        /// </summary>
        protected internal bool ShouldSerializePagesPadding()
        {
            return _pagesPadding != def_pagesPadding;
        }
        public void ResetPagesPadding()
        {
            _pagesPadding = def_pagesPadding;
        }


        [
        C1Description(typeof(Strings), "FenleVelPane.PagesPaddingSmall", "The amount of padding between pages in the preview used when margins are hidden."),
        C1Category(typeof(Strings), "Preview")
        ]
        public Size PagesPaddingSmall
        {
            get
            {
                return _pagesPaddingSmall;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.None))
                {
                    _pagesPaddingSmall = value;
                }
                OnPropertyChanged("PagesPaddingSmall");
            }
        }

        protected internal bool ShouldSerializePagesPaddingSmall()
        {
            return _pagesPaddingSmall != def_pagesPaddingSmall;
        }
        public void ResetPagesPaddingSmall()
        {
            _pagesPaddingSmall = def_pagesPaddingSmall;
        }

        [
        C1Description(typeof(Strings), "FenleVelPane.SidesPadding", "The amount of padding between pages and the preview window edges."),
        C1Category(typeof(Strings), "Preview")
        ]
        public Size SidesPadding
        {
            get
            {
                return _sidesPadding;
            }
            set
            {
                using (LayoutSection section = new LayoutSection(this, HistorySavedActionsEnum.None))
                {
                    _sidesPadding = value;
                }
                OnPropertyChanged("SidesPadding");
            }
        }

        protected internal bool ShouldSerializeSidesPadding()
        {
            return _sidesPadding != def_sidesPadding;
        }
        public void ResetSidesPadding()
        {
            _sidesPadding = def_sidesPadding;
        }

        /// <summary>
        /// The amount of padding used in preview right now.
        /// Uses <see cref="PagesPaddingSmall"/> in each direction where margins are currently hidden and <see cref="PagesPadding"/> otherwise.
        /// </summary>
        [Browsable(false)]
        public Size PagesPaddingCurr
        {
            // Example: with PagesPadding 10×10, PagesPaddingSmall 2×2 and only vertical margins
            // hidden, the result is 2×10, because hidden vertical margins pick the width and
            // hidden horizontal margins pick the height.
            get
            {
                return new Size
                    (
                        _hidingVertMargins ? PagesPaddingSmall.Width : PagesPadding.Width,
                        _hidingHorzMargins ? PagesPaddingSmall.Height : PagesPadding.Height
                    );
            }
        }

        [Browsable(false)]
        public Rectangle PreviewRectangle
        {
            get
            {
                // The area left after the tools area at the top-left and the scrollbars at the
                // right and bottom. Example: a pane 800 wide with a 30-pixel tools area and a
                // 17-pixel vertical scrollbar gives X 30 and width 753.
                return new Rectangle(
                   _toolsArea.Width,
                   _toolsArea.Height,
                   this.Width - _toolsArea.Width - _vscrollbar.Width,
                   this.Height - _toolsArea.Height - _hscrollbar.Height);
            }
        }

        [Browsable(false)]
        public Rectangle VertPageRulerRectangle
        {
            get
            {
                if ((ShowRulers & ShowRulersFlags.Vertical) == 0)
                    return Rectangle.Empty;
                // Empty when the vertical ruler is hidden or the start page is not visible.
                // Otherwise Y = tools height + (scroll Y + offset Y + page Y) × zoom, rounded;
                // with 30, -100, 10, 200 and zoom 0.5 that is 30 + 110 × 0.5 = 85.
                PageDesc page = _pageDescOfVisiblePage(StartPageIdx);
                if (page == null) return Rectangle.Empty;
                return new Rectangle(
                           4,
                           (int)System.Math.Round(_toolsArea.Height + (_scrollPosition.Y + _pagesOffset.Y + page.PreviewRect.Y) * ZoomFactor),
                           _toolsArea.Width - 2 * 4,
                           (int)System.Math.Round(page.PreviewRect.Height * ZoomFactor)
                       );
            }
        }
        [Browsable(false)]
        public Rectangle HorzPageRulerRectangle
        {
            get
            {
                if ((ShowRulers & ShowRulersFlags.Horizontal) == 0)
                    return Rectangle.Empty;
                // The horizontal counterpart: the page's span on the horizontal ruler, using X
                // offsets and the page width scaled by ZoomFactor, inset 4 pixels from the top and
                // bottom of the tools area.
                PageDesc page = _pageDescOfVisiblePage(StartPageIdx);
                if (page == null) return Rectangle.Empty;
                return new Rectangle(
                    (int)System.Math.Round(_toolsArea.Width + (_scrollPosition.X + _pagesOffset.X + page.PreviewRect.X) * ZoomFactor),
                    4,
                    (int)System.Math.Round(page.PreviewRect.Width * ZoomFactor),
                        _toolsArea.Height - 2 * 4
                    );
            }
        }
        [Browsable(false)]
        public Rectangle VertRulerArea
        {
            // Unlike the page ruler rectangles, the ruler areas do not depend on a page; they span
            // the full preview height, inset 4 pixels on each side of the tools area width.
            get
            {
                if ((ShowRulers & ShowRulersFlags.Vertical) == 0)
                    return Rectangle.Empty;
                return new Rectangle(
                            4,
                            _toolsArea.Height,
                            _toolsArea.Width - 2 * 4,
                            this.PreviewRectangle.Height
                        );
            }
        }
        [Browsable(false)]
        public Rectangle HorzRulerArea
        {
            get
            {
                if ((ShowRulers & ShowRulersFlags.Horizontal) == 0)
                    return Rectangle.Empty;
                return new Rectangle(
                            _toolsArea.Width,
                            4,
                            this.PreviewRectangle.Width,
                            _toolsArea.Height - 2 * 4
                        );
            }
        }
        [Browsable(false)]
        public bool PagesFitPaper
        {
            get { return _pagesFitPaper; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description(typeof(Strings), "FenleVelPane.ToolTip", "ToolTip used to display tooltips in the preview. Change this to customize the way preview tooltips look (e.g. change colors etc.)."),
        C1Category(typeof(Strings), "Preview"),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public PreviewToolTip ToolTip
        {
            get { return _toolTip; }
        }

        [
        DefaultValue(true),
        C1Description(typeof(Strings), "FenleVelPane.ShowToolTips", "Indicates whether to show tooltips."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool ShowToolTips
        {
            // Stored on the tooltip object, not in a pane field.
            get { return _toolTip.ShowToolTips; }
            set { _toolTip.ShowToolTips = value; OnPropertyChanged("ShowToolTips"); }
        }


        [
        DefaultValue(true),
        C1Description(typeof(Strings), "FenleVelPane.HandleKeyboard", "Indicates whether the FenleVelPane should handle the common preview keys."),
        C1Category(typeof(Strings), "Preview")
        ]
        public bool HandleKeyboard
        {
            get
            {
                return _handleKeyboard;
            }
            set
            {
                // PropertyChanged is raised only on a real change, unlike most setters here.
                if (_handleKeyboard != value)
                {
                    _handleKeyboard = value;
                    OnPropertyChanged("HandleKeyboard");
                }
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool Busy
        {
            get
            {
                return _busy;
            }
            // Claiming busy while already busy, or while a Busy change is still notifying, throws;
            // clearing never throws. _busySetting stays true during the PropertyChanged call, so a
            // handler that sets Busy to true is rejected.
            set
            {
                if (value)
                    if (_busy || _busySetting)
                        throw new WinPreviewException(Strings.PreviewPane.PaneIsBusy);
                _busySetting = true;
                try
                {
                    _busy = value;
                    OnPropertyChanged("Busy");
                }
                finally
                {
                    _busySetting = false;
                }
            }
        }

        /// <summary>
        /// Used by _print so that a Busy change that is still notifying also counts as busy.
        /// </summary>
        private bool BusyInternal
        {
            get
            {
                return _busy || _busySetting;
            }
        }


        [
        C1Description(typeof(Strings), "FenleVelPane.ZoomSteps", "The array of preset zoom factors."),
        C1Category(typeof(Strings), "Preview")
        ]
        public float[] ZoomSteps
        {
            get
            {
                return _zoomSteps;
            }
            // The array reference is stored as given, so later edits to the caller's array change
            // the zoom steps without raising PropertyChanged.
            set
            {
                _zoomSteps = value;
                OnPropertyChanged("ZoomSteps");
            }
        }
        /// <summary>
        /// Serialized when the length or any element differs from def_zoomSteps, checked element by
        /// element.
        /// </summary>
        protected internal bool ShouldSerializeZoomSteps()
        {
            if (_zoomSteps.Length != def_zoomSteps.Length)
                return true;
            for (int i = 0; i < _zoomSteps.Length; i++)
                if (_zoomSteps[i] != def_zoomSteps[i])
                    return true;
            return false;
        }
        public void ResetZoomSteps()
        {
            // A clone is stored so that later edits to the zoom steps cannot change def_zoomSteps
            // itself.
            _zoomSteps = (float[])def_zoomSteps.Clone();
        }

        [
        DefaultValue(""),
        C1Description(typeof(Strings), "FenleVelPane.StatusText", "The string that is interpreted by attached controls as the current status string."),
        C1Category(typeof(Strings), "Preview")
        ]
        public string StatusText
        {
            get
            {
                return _statusText;
            }
            // No equality check; every assignment raises PropertyChanged.
            set
            {
                _statusText = value;
                OnPropertyChanged("StatusText");
            }
        }

        #endregion
    }
}
