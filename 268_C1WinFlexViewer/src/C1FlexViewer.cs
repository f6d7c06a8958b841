// Written from its callers (no part holds it): the viewer C1FlexViewer's code half, the other partial of 268's
// C1FlexViewer.Designer.cs. A user control hosting a C1Ribbon (tool bars and the QAT), a C1StatusBar (the text search
// bar, the status text, rotation, page view and zoom) and the pane C1FlexViewerPane. Each ribbon item is tied to a
// FlexViewerAction by an action element (BaseActionElement and its kinds, 268's); a ribbon click runs the action
// on the pane, and the items' enabled, checked and visible states follow the pane (the UWP viewer, 422's
// C1.Xaml.FlexViewer.C1FlexViewer, is the spec for the action and enable-state logic).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Shows a document (a generated report, a PDF file: any <see cref="C1.Win.BeldaTor.BeldaTorSource"/>) in a
    /// <see cref="C1FlexViewerPane"/> under a ribbon of commands, with a status bar holding the text search bar, the
    /// status text and progress, the rotation, page view and zoom controls.
    /// </summary>
    [Designer(typeof(C1.Win.FlexViewer.Design.FlexViewerDesigner))]
    [ToolboxItem(true)]
    public partial class C1FlexViewer : UserControl, ISupportInitialize
    {
        #region fields InitializeComponent assigns
        internal C1StatusBar _rpcStatusBar;
        internal RibbonButton _closeSearchButton;
        internal RibbonTextBox _searchTextBox;
        internal RibbonButton _searchNextButton;
        internal RibbonButton _searchPrevButton;
        internal RibbonSeparator _sbSearchSeparator1;
        internal RibbonToggleButton _matchCaseButton;
        internal RibbonSeparator _sbSearchSeparator2;
        internal RibbonToggleButton _matchWholeWordButton;
        internal RibbonSeparator _sbSearchSeparator3;
        internal RibbonToggleButton _searchOnCurrentPageButton;
        internal RibbonSeparator _sbSearchSeparator4;
        internal RibbonLabel _statusLabel;
        internal RibbonProgressBar _sbProgressBar;
        internal RibbonButton _rotateCCWButton;
        internal RibbonButton _rotateCWButton;
        internal RibbonSeparator _sbRotateSeparator;
        internal RibbonToggleButton _singlePageButton;
        internal RibbonToggleButton _continuousViewButton;
        internal RibbonToggleButton _twoPagesButton;
        internal RibbonToggleButton _twoPagesContinuousButton;
        internal RibbonSeparator _sbZoomSeparator;
        internal RibbonTrackBar _zoomTrackBar;
        internal RibbonButton _sbZoomLevelButton;
        internal C1.Win.C1Ribbon.C1Ribbon _rpcRibbon;
        internal RibbonApplicationMenu _ribbonAppMenu;
        internal RibbonBottomToolBar _ribbonBottomToolBar;
        internal RibbonConfigToolBar _ribbonConfigToolBar;
        internal RibbonButton _ctxCopyButton;
        internal RibbonButton _ctxDeselectAllButton;
        internal RibbonButton _ctxSelectAllButton;
        internal RibbonToggleButton _ctxSelectToolButton;
        internal RibbonSeparator _ctxSeparator1;
        internal RibbonButton _ctxZoomInButton;
        internal RibbonButton _ctxZoomOutButton;
        internal RibbonSeparator _ctxSeparator2;
        internal RibbonButton _ctxFindTextButton;
        internal RibbonQat _ribbonQat;
        internal RibbonToggleButton _selectToolButton;
        internal RibbonButton _backButton;
        internal RibbonButton _forwardButton;
        internal RibbonTab _ribbonTab;
        internal RibbonGroup _viewGroup;
        internal RibbonToggleButton _paginatedButton;
        internal RibbonButton _stopLoadingButton;
        internal RibbonButton _refreshButton;
        internal RibbonSeparator _viewGroupSeparator1;
        internal RibbonToggleButton _parametersButton;
        internal RibbonToggleButton _outlineButton;
        internal RibbonToggleButton _thumbnailsButton;
        internal RibbonGroup _navigationGroup;
        internal RibbonToolBar _pageToolBar;
        internal RibbonButton _firstPageButton;
        internal RibbonButton _prevPageButton;
        internal RibbonTextBox _pageNumberBox;
        internal RibbonLabel _pageCountLabel;
        internal RibbonButton _nextPageButton;
        internal RibbonButton _lastPageButton;
        internal RibbonToolBar _backForthToolBar;
        internal RibbonCheckBox _pageSetsCheck;
        internal RibbonGroup _zoomGroup;
        internal RibbonButton _zoomLevelButton;
        internal RibbonSeparator _zoomGroupSeparator1;
        internal RibbonToggleButton _pageWidthButton;
        internal RibbonToggleButton _wholePageButton;
        internal RibbonToggleButton _zoom100Button;
        internal RibbonGroup _pagesGroup;
        internal RibbonButton _pageSetupButton;
        internal RibbonToggleButton _portraitButton;
        internal RibbonToggleButton _landscapeButton;
        internal RibbonSeparator _pagesGroupSeparator1;
        internal RibbonButton _printButton;
        internal RibbonButton _exportButton;
        internal RibbonGroup _toolsGroup;
        internal RibbonToggleButton _findTextButton;
        internal RibbonSeparator _toolsGroupSeparator;
        internal RibbonToggleButton _handToolButton;
        internal RibbonButton _copyTextButton;
        internal RibbonTopToolBar _ribbonTopToolBar;
        internal RibbonToggleButton _tbPaginatedButton;
        internal RibbonToggleButton _tbParametersButton;
        internal RibbonToggleButton _tbOutlinesButton;
        internal RibbonToggleButton _tbThumbnailsButton;
        internal RibbonSeparator _tbSeparator1;
        internal RibbonButton _tbFirstPageButton;
        internal RibbonButton _tbPrevPageButton;
        internal RibbonTextBox _tbPageNumberBox;
        internal RibbonLabel _tbPageCountLabel;
        internal RibbonButton _tbNextPageButton;
        internal RibbonButton _tbLastPageButton;
        internal RibbonSeparator _tbSeparator2;
        internal RibbonButton _tbPrintButton;
        internal RibbonButton _tbExportButton;
        internal RibbonToggleButton _tbFindTextButton;
        internal RibbonButton _tbMinimizeRibbonButton;
        internal RibbonButton _tbExpandRibbonButton;
        internal C1FlexViewerPane _fvp;
        #endregion

        // the elements of each action, chained through NextElement (several ribbon items may run one action)
        readonly Dictionary<FlexViewerAction, BaseActionElement> _elements = new Dictionary<FlexViewerAction, BaseActionElement>();
        // the actions the user (BaseActionElement.Enabled) switched off
        readonly HashSet<FlexViewerAction> _userDisabled = new HashSet<FlexViewerAction>();
        readonly ContextMenuElements _contextMenu;
        readonly ZoomDialogStrings _zoomDialogStrings = new ZoomDialogStrings();
        ZoomDialog _zoomDialog;
        bool _inActionStateChange;
        bool _searchBarVisible;
        int _initCount;

        /// <summary>
        /// Creates the viewer: its ribbon, status bar and pane, and the action element of each command.
        /// </summary>
        public C1FlexViewer()
        {
            InitializeComponent();
            CreateActionElements();
            _contextMenu = new ContextMenuElements(this);
            _fvp.PropertyChanged += Pane_PropertyChanged;
            _fvp.ContextMenuPopup += Pane_ContextMenuPopup;
            _zoomTrackBar.ValueChanged += ZoomTrackBar_ValueChanged;
            _pageSetsCheck.CheckedChanged += PageSetsCheck_CheckedChanged;
            UpdateAllVisible();
            UpdateActionStates();
        }

        #region action elements
        /// <summary>
        /// Ties each ribbon, tool bar and status bar item to the action it runs. The top tool bar's items stand in for
        /// the ribbon's while it is minimized.
        /// </summary>
        void CreateActionElements()
        {
            // the status bar: the text search bar (shown by FindText), the status text and progress, rotation, view, zoom
            new ButtonActionElement(this, _closeSearchButton, FlexViewerAction.CloseSearch);
            new TextBoxActionElement(this, _searchTextBox, FlexViewerAction.SearchText);
            new ButtonActionElement(this, _searchPrevButton, FlexViewerAction.SearchPrevious);
            new ButtonActionElement(this, _searchNextButton, FlexViewerAction.SearchNext);
            new ButtonActionElement(this, _matchCaseButton, FlexViewerAction.MatchCase);
            new ButtonActionElement(this, _matchWholeWordButton, FlexViewerAction.MatchWholeWord);
            new ButtonActionElement(this, _searchOnCurrentPageButton, FlexViewerAction.SearchOnCurrentPage);
            new BaseActionElement(this, _statusLabel, FlexViewerAction.StatusText);
            new BaseActionElement(this, _sbProgressBar, FlexViewerAction.ProgressBar);
            new ButtonActionElement(this, _rotateCCWButton, FlexViewerAction.RotateCounterClockwise);
            new ButtonActionElement(this, _rotateCWButton, FlexViewerAction.RotateClockwise);
            new ButtonActionElement(this, _singlePageButton, FlexViewerAction.PageViewSingle);
            new ButtonActionElement(this, _continuousViewButton, FlexViewerAction.PageViewContinuous);
            new ButtonActionElement(this, _twoPagesButton, FlexViewerAction.PageViewTwoUp);
            new ButtonActionElement(this, _twoPagesContinuousButton, FlexViewerAction.PageViewTwoUpContinuous);
            new BaseActionElement(this, _zoomTrackBar, FlexViewerAction.ZoomTrack);
            new ButtonActionElement(this, _sbZoomLevelButton, FlexViewerAction.ZoomLevel);
            // the ribbon's groups
            new ButtonActionElement(this, _paginatedButton, FlexViewerAction.Paginated);
            new ButtonActionElement(this, _stopLoadingButton, FlexViewerAction.StopLoading);
            new ButtonActionElement(this, _refreshButton, FlexViewerAction.Refresh);
            new ButtonActionElement(this, _parametersButton, FlexViewerAction.Parameters);
            new ButtonActionElement(this, _outlineButton, FlexViewerAction.Outlines);
            new ButtonActionElement(this, _thumbnailsButton, FlexViewerAction.Thumbnails);
            new ButtonActionElement(this, _firstPageButton, FlexViewerAction.FirstPage);
            new ButtonActionElement(this, _prevPageButton, FlexViewerAction.PreviousPage);
            new TextBoxActionElement(this, _pageNumberBox, FlexViewerAction.PageNumber);
            new LabelActionElement(this, _pageCountLabel, FlexViewerAction.PageCount);
            new ButtonActionElement(this, _nextPageButton, FlexViewerAction.NextPage);
            new ButtonActionElement(this, _lastPageButton, FlexViewerAction.LastPage);
            new ButtonActionElement(this, _backButton, FlexViewerAction.NavigateBackward);
            new ButtonActionElement(this, _forwardButton, FlexViewerAction.NavigateForward);
            new BaseActionElement(this, _pageSetsCheck, FlexViewerAction.PageSets);
            new ButtonActionElement(this, _zoomLevelButton, FlexViewerAction.ZoomLevel);
            new ButtonActionElement(this, _zoom100Button, FlexViewerAction.ActualSize);
            new ButtonActionElement(this, _pageWidthButton, FlexViewerAction.PageWidth);
            new ButtonActionElement(this, _wholePageButton, FlexViewerAction.WholePage);
            new ButtonActionElement(this, _portraitButton, FlexViewerAction.Portrait);
            new ButtonActionElement(this, _landscapeButton, FlexViewerAction.Landscape);
            new ButtonActionElement(this, _pageSetupButton, FlexViewerAction.PageSetup);
            new ButtonActionElement(this, _printButton, FlexViewerAction.Print);
            new ButtonActionElement(this, _exportButton, FlexViewerAction.Export);
            new ButtonActionElement(this, _findTextButton, FlexViewerAction.FindText);
            new ButtonActionElement(this, _handToolButton, FlexViewerAction.HandTool);
            new ButtonActionElement(this, _selectToolButton, FlexViewerAction.SelectTextTool);
            new ButtonActionElement(this, _copyTextButton, FlexViewerAction.CopyText);
            // the top tool bar, shown while the ribbon is minimized (its minimize button while it is not)
            new ButtonActionElement(this, _tbPaginatedButton, FlexViewerAction.Paginated, true);
            new ButtonActionElement(this, _tbParametersButton, FlexViewerAction.Parameters, true);
            new ButtonActionElement(this, _tbOutlinesButton, FlexViewerAction.Outlines, true);
            new ButtonActionElement(this, _tbThumbnailsButton, FlexViewerAction.Thumbnails, true);
            new ButtonActionElement(this, _tbFirstPageButton, FlexViewerAction.FirstPage, true);
            new ButtonActionElement(this, _tbPrevPageButton, FlexViewerAction.PreviousPage, true);
            new TextBoxActionElement(this, _tbPageNumberBox, FlexViewerAction.PageNumber, true);
            new LabelActionElement(this, _tbPageCountLabel, FlexViewerAction.PageCount, true);
            new ButtonActionElement(this, _tbNextPageButton, FlexViewerAction.NextPage, true);
            new ButtonActionElement(this, _tbLastPageButton, FlexViewerAction.LastPage, true);
            new ButtonActionElement(this, _tbPrintButton, FlexViewerAction.Print, true);
            new ButtonActionElement(this, _tbExportButton, FlexViewerAction.Export, true);
            new ButtonActionElement(this, _tbFindTextButton, FlexViewerAction.FindText, true);
            new ButtonActionElement(this, _tbMinimizeRibbonButton, FlexViewerAction.MinimizeRibbon);
            new ButtonActionElement(this, _tbExpandRibbonButton, FlexViewerAction.ExpandRibbon, true);
        }

        /// <summary>
        /// Registers an element (called by <see cref="BaseActionElement"/>'s constructor): it joins the chain of the
        /// elements of its action and takes the action's current state.
        /// </summary>
        internal void AddActionElement(BaseActionElement element)
        {
            BaseActionElement first;
            if (_elements.TryGetValue(element.Action, out first))
            {
                var last = first;
                while (last.NextElement != null)
                    last = last.NextElement;
                last.NextElement = element;
            }
            else
            {
                _elements.Add(element.Action, element);
            }
        }

        /// <summary>
        /// The elements of an action, in the order they were added.
        /// </summary>
        IEnumerable<BaseActionElement> GetElements(FlexViewerAction action)
        {
            BaseActionElement e;
            if (_elements.TryGetValue(action, out e))
            {
                for (; e != null; e = e.NextElement)
                    yield return e;
            }
        }

        /// <summary>
        /// Whether the user lets the action's elements be enabled (<see cref="BaseActionElement.Enabled"/>).
        /// </summary>
        internal bool GetUserEnabledState(FlexViewerAction action)
        {
            return !_userDisabled.Contains(action);
        }

        /// <summary>
        /// Lets the action's elements be enabled or keeps them disabled, whatever the document allows.
        /// </summary>
        internal void SetUserEnabledState(FlexViewerAction action, bool enabled)
        {
            bool changed = enabled ? _userDisabled.Remove(action) : _userDisabled.Add(action);
            if (changed)
                UpdateActionStates();
        }

        /// <summary>
        /// True while the viewer sets its items' states and texts (a label's text set then does not update the label
        /// again).
        /// </summary>
        internal bool InActionStateChange
        {
            get { return _inActionStateChange; }
        }

        /// <summary>
        /// Shows each element's item when the element is visible and the item belongs to the current form of the
        /// ribbon: the top tool bar's stand-ins only while the ribbon is minimized, the search bar's items while the
        /// search bar is open.
        /// </summary>
        internal void UpdateAllVisible()
        {
            bool minimized = _rpcRibbon.Minimized;
            foreach (var first in _elements.Values)
            {
                for (var e = first; e != null; e = e.NextElement)
                {
                    bool visible = e.Visible && (!e.ForMinimizedRibbon || minimized);
                    if (IsSearchBarAction(e.Action))
                        visible &= _searchBarVisible;
                    else if (e.Action == FlexViewerAction.ProgressBar)
                        visible &= _fvp.Busy;
                    else if (e.Action == FlexViewerAction.MinimizeRibbon)
                        visible &= !minimized;
                    e.RibbonItem.Visible = visible;
                }
            }
            _sbSearchSeparator1.Visible = _sbSearchSeparator2.Visible = _sbSearchSeparator3.Visible =
                _sbSearchSeparator4.Visible = _searchBarVisible;
        }

        static bool IsSearchBarAction(FlexViewerAction action)
        {
            switch (action)
            {
                case FlexViewerAction.CloseSearch:
                case FlexViewerAction.SearchText:
                case FlexViewerAction.SearchPrevious:
                case FlexViewerAction.SearchNext:
                case FlexViewerAction.MatchCase:
                case FlexViewerAction.MatchWholeWord:
                case FlexViewerAction.SearchOnCurrentPage:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the text of the action's labels from their format (the page count label's "of {0}").
        /// </summary>
        internal void UpdateActionText(FlexViewerAction action)
        {
            bool old = _inActionStateChange;
            _inActionStateChange = true;
            try
            {
                foreach (var e in GetElements(action))
                {
                    var le = e as LabelActionElement;
                    if (le != null)
                        ((RibbonLabel)le.RibbonItem).Text = FormatActionText(action, le.Text);
                    var be = e as ButtonActionElement;
                    if (be != null && action == FlexViewerAction.ZoomLevel && be.RibbonItem == _sbZoomLevelButton)
                        _sbZoomLevelButton.Text = FormatActionText(action, be.GetTextFormat());
                }
            }
            finally
            {
                _inActionStateChange = old;
            }
        }

        string FormatActionText(FlexViewerAction action, string format)
        {
            if (string.IsNullOrEmpty(format))
                return format;
            try
            {
                switch (action)
                {
                    case FlexViewerAction.PageCount:
                        return string.Format(format, PaneHasPages ? _fvp.PageCount : 0);
                    case FlexViewerAction.ZoomLevel:
                        return string.Format(format, (int)(_fvp.ZoomFactor * 100 + 0.5f));
                }
            }
            catch (FormatException)
            {
            }
            return format;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the pane that shows the document.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexViewerPane Pane
        {
            get { return _fvp; }
        }

        /// <summary>
        /// Gets or sets the document the viewer shows.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter(typeof(C1FlexViewerPane.DocumentTypeConverter))]
        public C1.Win.BeldaTor.BeldaTorSource DocumentSource
        {
            get { return _fvp.DocumentSource; }
            set { _fvp.DocumentSource = value; }
        }

        /// <summary>
        /// Gets the elements of the pane's context menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuElements ContextMenu
        {
            get { return _contextMenu; }
        }

        /// <summary>
        /// Gets the texts of the Zoom dialog.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ZoomDialogStrings ZoomDialogStrings
        {
            get { return _zoomDialogStrings; }
        }

        /// <summary>
        /// Gets or sets whether the ribbon is minimized to its top tool bar.
        /// </summary>
        [DefaultValue(false)]
        public bool RibbonMinimized
        {
            get { return _rpcRibbon.Minimized; }
            set { _rpcRibbon.Minimized = value; }
        }

        /// <summary>
        /// Occurs before an action that the user started runs; setting Cancel keeps it from running.
        /// </summary>
        public event EventHandler<UserFlexViewerActionEventArgs> UserFlexViewerAction;
        #endregion

        #region ISupportInitialize
        /// <summary>Signals the start of initialization.</summary>
        public void BeginInit()
        {
            _initCount++;
            ((ISupportInitialize)_fvp).BeginInit();
        }

        /// <summary>Signals the end of initialization.</summary>
        public void EndInit()
        {
            ((ISupportInitialize)_fvp).EndInit();
            if (_initCount > 0 && --_initCount == 0)
            {
                UpdateAllVisible();
                UpdateActionStates();
            }
        }
        #endregion

        #region ribbon events
        /// <summary>
        /// A click (or a change) on a ribbon or status bar item runs its element's action.
        /// </summary>
        void Ribbon_RibbonEvent(object sender, RibbonEventArgs e)
        {
            if (_inActionStateChange || e.Item == null)
                return;
            var element = e.Item.Tag as BaseActionElement;
            if (element == null || element.FlexViewer != this)
                return;
            switch (e.EventType)
            {
                case RibbonEventType.Click:
                    // the track bar and the text boxes act on their own events below
                    if (element.Action == FlexViewerAction.ZoomTrack || element.Action == FlexViewerAction.SearchText
                        || element.Action == FlexViewerAction.PageNumber)
                        return;
                    break;
                case RibbonEventType.ValueChanged:
                    if (element.Action != FlexViewerAction.ZoomTrack)
                        return;
                    break;
                case RibbonEventType.ChangeCommitted:
                    if (element.Action != FlexViewerAction.SearchText && element.Action != FlexViewerAction.PageNumber)
                        return;
                    break;
                default:
                    return;
            }
            RunUserAction(element.Action, e.Item);
        }

        /// <summary>
        /// Shows the top tool bar's stand-ins while the ribbon is minimized.
        /// </summary>
        void Ribbon_MinimizedChanged(object sender, EventArgs e)
        {
            UpdateAllVisible();
        }

        // the track bar and the check box raise no RibbonEvent of their own (their changes are their events)
        void ZoomTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (!_inActionStateChange)
                RunUserAction(FlexViewerAction.ZoomTrack, _zoomTrackBar);
        }

        void PageSetsCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (!_inActionStateChange)
                UpdateActionStates();
        }
        #endregion

        #region running actions
        /// <summary>
        /// Runs an action the user started, unless it is disabled or a <see cref="UserFlexViewerAction"/> handler
        /// cancels it.
        /// </summary>
        void RunUserAction(FlexViewerAction action, RibbonItem item)
        {
            if (!GetUserEnabledState(action) || !GetActionEnabled(action))
                return;
            var ea = new UserFlexViewerActionEventArgs(action);
            var handler = UserFlexViewerAction;
            if (handler != null)
                handler(this, ea);
            if (ea.Cancel)
                return;
            try
            {
                PerformAction(action, item);
            }
            finally
            {
                UpdateActionStates();
            }
        }

        /// <summary>
        /// Runs an action on the pane.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>False when the action cannot run now (the document does not allow it).</returns>
        public bool PerformAction(FlexViewerAction action)
        {
            if (!GetActionEnabled(action))
                return false;
            PerformAction(action, null);
            UpdateActionStates();
            return true;
        }

        void PerformAction(FlexViewerAction action, RibbonItem item)
        {
            switch (action)
            {
                case FlexViewerAction.FirstPage:
                    GoToPage(0);
                    break;
                case FlexViewerAction.PreviousPage:
                    GoToPage(_fvp.PageIndex - PageStep);
                    break;
                case FlexViewerAction.NextPage:
                    GoToPage(_fvp.PageIndex + PageStep);
                    break;
                case FlexViewerAction.LastPage:
                    GoToPage(_fvp.PageCount - 1);
                    break;
                case FlexViewerAction.PageNumber:
                    {
                        var box = item as RibbonTextBox ?? _pageNumberBox;
                        int n;
                        if (int.TryParse(box.Text.Trim(), out n))
                            GoToPage(n - 1);
                        UpdatePageNumber();
                    }
                    break;
                case FlexViewerAction.NavigateBackward:
                    _fvp.NavigateBackward();
                    break;
                case FlexViewerAction.NavigateForward:
                    _fvp.NavigateForward();
                    break;
                case FlexViewerAction.ZoomIn:
                    SetZoom(_fvp.ZoomFactor * ZoomStep);
                    break;
                case FlexViewerAction.ZoomOut:
                    SetZoom(_fvp.ZoomFactor / ZoomStep);
                    break;
                case FlexViewerAction.ZoomTrack:
                    SetZoom(TrackValueToZoom(_zoomTrackBar.Value));
                    break;
                case FlexViewerAction.ActualSize:
                    _fvp.ZoomMode = FlexViewerZoomMode.ActualSize;
                    break;
                case FlexViewerAction.PageWidth:
                    _fvp.ZoomMode = FlexViewerZoomMode.PageWidth;
                    break;
                case FlexViewerAction.WholePage:
                    _fvp.ZoomMode = FlexViewerZoomMode.WholePage;
                    break;
                case FlexViewerAction.ZoomLevel:
                    ShowZoomDialog();
                    break;
                case FlexViewerAction.RotateClockwise:
                    _fvp.RotateView = Rotate(_fvp.RotateView, true);
                    break;
                case FlexViewerAction.RotateCounterClockwise:
                    _fvp.RotateView = Rotate(_fvp.RotateView, false);
                    break;
                case FlexViewerAction.PageViewSingle:
                    SetPageView(false, false);
                    break;
                case FlexViewerAction.PageViewContinuous:
                    SetPageView(false, true);
                    break;
                case FlexViewerAction.PageViewTwoUp:
                    SetPageView(true, false);
                    break;
                case FlexViewerAction.PageViewTwoUpContinuous:
                    SetPageView(true, true);
                    break;
                case FlexViewerAction.Paginated:
                    _fvp.Paginated = !_fvp.Paginated;
                    break;
                case FlexViewerAction.Outlines:
                    _fvp.ShowOutlines = !_fvp.ShowOutlines;
                    break;
                case FlexViewerAction.Thumbnails:
                    _fvp.ShowThumbnails = !_fvp.ShowThumbnails;
                    break;
                case FlexViewerAction.Parameters:
                    _fvp.ParamPanelVisible = !_fvp.ParamPanelVisible;
                    break;
                case FlexViewerAction.Refresh:
                    _fvp.DoGenerate();
                    break;
                case FlexViewerAction.StopLoading:
                    _fvp.CancelLongOperation();
                    _fvp.DocumentSource.CancelAsync();
                    break;
                case FlexViewerAction.HandTool:
                    _fvp.SelectMouseMode = false;
                    break;
                case FlexViewerAction.SelectTextTool:
                    _fvp.SelectMouseMode = !_fvp.SelectMouseMode;
                    break;
                case FlexViewerAction.CopyText:
                    _fvp.CopySelectionToClipboard();
                    break;
                case FlexViewerAction.SelectAll:
                    _fvp.SelectAll();
                    break;
                case FlexViewerAction.DeselectAll:
                    _fvp.ClearSelection();
                    break;
                case FlexViewerAction.FindText:
                    ShowSearchBar(!_searchBarVisible);
                    break;
                case FlexViewerAction.CloseSearch:
                    ShowSearchBar(false);
                    break;
                case FlexViewerAction.SearchText:
                case FlexViewerAction.SearchNext:
                    Find(false);
                    break;
                case FlexViewerAction.SearchPrevious:
                    Find(true);
                    break;
                case FlexViewerAction.MatchCase:
                case FlexViewerAction.MatchWholeWord:
                case FlexViewerAction.SearchOnCurrentPage:
                    {
                        var tb = (RibbonToggleButton)GetFirstItem(action);
                        if (item == null)
                            tb.Pressed = !tb.Pressed;
                        _fvp.ResetSearch();
                    }
                    break;
                case FlexViewerAction.Portrait:
                    SetLandscape(false);
                    break;
                case FlexViewerAction.Landscape:
                    SetLandscape(true);
                    break;
                case FlexViewerAction.PageSetup:
                    ShowPageSetup();
                    break;
                case FlexViewerAction.Print:
                    Print();
                    break;
                case FlexViewerAction.Export:
                    Export();
                    break;
                case FlexViewerAction.MinimizeRibbon:
                    _rpcRibbon.Minimized = true;
                    break;
                case FlexViewerAction.ExpandRibbon:
                    _rpcRibbon.Minimized = false;
                    break;
            }
        }

        /// <summary>
        /// The number of pages that Next and Previous move: a page set (the pages shown side by side) when the view
        /// is not continuous and Page Sets is checked.
        /// </summary>
        int PageStep
        {
            get
            {
                if (_pageSetsCheck.Checked && !_fvp.Continuous)
                    return Math.Max(1, (_fvp.FacingPages ? 2 : _fvp.PageColumns) * Math.Max(1, _fvp.PageRows));
                return 1;
            }
        }

        void GoToPage(int index)
        {
            int count = _fvp.PageCount;
            if (count <= 0)
                return;
            _fvp.PageIndex = Math.Max(0, Math.Min(count - 1, index));
        }

        const float ZoomStep = 1.25f;

        void SetZoom(float zoom)
        {
            zoom = Math.Max(_fvp.MinZoomFactor, Math.Min(_fvp.MaxZoomFactor, zoom));
            _fvp.ZoomFactor = zoom;
        }

        // the track bar runs 0..100 with 50 at 100%: each half maps the range to the zoom limits on a log scale
        float TrackValueToZoom(int value)
        {
            double min = Math.Log(_fvp.MinZoomFactor), max = Math.Log(_fvp.MaxZoomFactor);
            double t = (value - 50) / 50.0;
            return (float)Math.Exp(t < 0 ? -t * min : t * max);
        }

        int ZoomToTrackValue(float zoom)
        {
            double min = Math.Log(_fvp.MinZoomFactor), max = Math.Log(_fvp.MaxZoomFactor), z = Math.Log(zoom);
            double t = z < 0 ? (min == 0 ? 0 : -z / min) : (max == 0 ? 0 : z / max);
            return (int)Math.Round(50 + 50 * Math.Max(-1, Math.Min(1, t)));
        }

        static FlexViewerRotateView Rotate(FlexViewerRotateView rv, bool clockwise)
        {
            switch (rv)
            {
                case FlexViewerRotateView.NoRotation:
                    return clockwise ? FlexViewerRotateView.Rotation90Clockwise : FlexViewerRotateView.Rotation90CounterClockwise;
                case FlexViewerRotateView.Rotation90Clockwise:
                    return clockwise ? FlexViewerRotateView.Rotation180 : FlexViewerRotateView.NoRotation;
                case FlexViewerRotateView.Rotation180:
                    return clockwise ? FlexViewerRotateView.Rotation90CounterClockwise : FlexViewerRotateView.Rotation90Clockwise;
                default:
                    return clockwise ? FlexViewerRotateView.NoRotation : FlexViewerRotateView.Rotation180;
            }
        }

        void SetPageView(bool twoPages, bool continuous)
        {
            if (twoPages)
            {
                _fvp.FacingPages = true;
            }
            else
            {
                _fvp.FacingPages = false;
                _fvp.PageColumns = 1;
            }
            _fvp.PageRows = 1;
            _fvp.Continuous = continuous;
        }

        void ShowZoomDialog()
        {
            if (_zoomDialog == null || _zoomDialog.IsDisposed)
            {
                _zoomDialog = new ZoomDialog();
                _zoomDialog.SetViewerPane(_fvp, _zoomDialogStrings);
            }
            else
            {
                _zoomDialog.UpdateFromPreview();
            }
            if (!_zoomDialog.Visible)
                _zoomDialog.Show(FindForm());
            _zoomDialog.Activate();
        }

        void ShowSearchBar(bool show)
        {
            if (_searchBarVisible == show)
                return;
            _searchBarVisible = show;
            if (!show)
                _fvp.ResetSearch();
            UpdateAllVisible();
        }

        void Find(bool up)
        {
            if (!_searchBarVisible)
                ShowSearchBar(true);
            string text = _searchTextBox.Text;
            if (string.IsNullOrEmpty(text))
                return;
            _fvp.LimitSearchToCurrentPage = _searchOnCurrentPageButton.Pressed;
            var found = _fvp.SearchText(text, _matchWholeWordButton.Pressed, _matchCaseButton.Pressed, up);
            SetStatusText(found == null ? _fvp.MiscStrings.NoMatchesFound : string.Empty);
        }

        void SetLandscape(bool landscape)
        {
            var ds = _fvp.DocumentSource;
            var ps = ds.PageSettings;
            if (ps == null || ps.Landscape == landscape)
                return;
            ps = ps.Clone();
            ps.Landscape = landscape;
            ds.PageSettings = ps;
            _fvp.DoGenerate();
        }

        void ShowPageSetup()
        {
            var ds = _fvp.DocumentSource;
            var ps = ds.PageSettings;
            if (ps == null)
                return;
            using (var dlg = new PageSetupDialog())
            {
                // the dialog edits a System.Drawing page setting in hundredths of an inch
                var sps = new System.Drawing.Printing.PageSettings();
                sps.Landscape = ps.Landscape;
                sps.Margins = new System.Drawing.Printing.Margins(ToHundredths(ps.LeftMargin), ToHundredths(ps.RightMargin),
                    ToHundredths(ps.TopMargin), ToHundredths(ps.BottomMargin));
                dlg.PageSettings = sps;
                dlg.EnableMetric = true;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                var nps = ps.Clone();
                nps.Landscape = sps.Landscape;
                nps.LeftMargin = FromHundredths(sps.Margins.Left);
                nps.RightMargin = FromHundredths(sps.Margins.Right);
                nps.TopMargin = FromHundredths(sps.Margins.Top);
                nps.BottomMargin = FromHundredths(sps.Margins.Bottom);
                ds.PageSettings = nps;
                _fvp.DoGenerate();
            }
        }

        static int ToHundredths(C1.Win.BeldaTor.Unit u)
        {
            return (int)Math.Round(u.Convert(C1.Win.BeldaTor.UnitTypeEnum.Inch) * 100);
        }

        static C1.Win.BeldaTor.Unit FromHundredths(int value)
        {
            return new C1.Win.BeldaTor.Unit(value / 100.0, C1.Win.BeldaTor.UnitTypeEnum.Inch);
        }

        /// <summary>
        /// Prints the document: the print dialog chooses the printer and the pages.
        /// </summary>
        public void Print()
        {
            var ds = _fvp.DocumentSource;
            if (ds == null || ds.PageCount == 0)
                return;
            using (var dlg = new PrintDialog())
            {
                dlg.AllowSomePages = true;
                dlg.UseEXDialog = true;
                dlg.PrinterSettings.FromPage = 1;
                dlg.PrinterSettings.ToPage = ds.PageCount;
                dlg.PrinterSettings.MinimumPage = 1;
                dlg.PrinterSettings.MaximumPage = ds.PageCount;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                _fvp.Print(dlg.PrinterSettings);
            }
        }

        /// <summary>
        /// Exports the document to a file: a save dialog offers the formats the document source writes.
        /// </summary>
        public void Export()
        {
            var ds = _fvp.DocumentSource;
            if (ds == null || ds.PageCount == 0)
                return;
            var providers = ds.SupportedExportProviders;
            if (providers == null || providers.Length == 0)
                return;
            using (var dlg = new SaveFileDialog())
            {
                var filter = new System.Text.StringBuilder();
                foreach (var p in providers)
                {
                    if (filter.Length > 0)
                        filter.Append('|');
                    filter.AppendFormat("{0} (*.{1})|*.{1}", p.FormatName, p.DefaultExtension);
                }
                dlg.Filter = filter.ToString();
                dlg.Title = _fvp.MiscStrings.Export;
                dlg.FileName = ds.DocumentName;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                var provider = providers[Math.Max(0, Math.Min(providers.Length - 1, dlg.FilterIndex - 1))];
                ExportTo(provider, dlg.FileName, provider.CanShowOptions);
            }
        }

        /// <summary>
        /// Writes the document to a file in a format, showing the format's options dialog first when asked.
        /// </summary>
        internal void ExportTo(C1.Win.BeldaTor.Export.ExportProvider provider, string fileName, bool showOptions)
        {
            using (var exporter = provider.NewExporter())
            {
                exporter.FileName = fileName;
                exporter.ShowOptions = showOptions;
                SetStatusText(string.Format(_fvp.MiscStrings.ExportingFmt, fileName));
                try
                {
                    _fvp.DocumentSource.Export(exporter);
                }
                catch (Exception ex)
                {
                    // reported as the pane reports its operations' errors (status text, unless a handler takes it)
                    _fvp.OnOperationError(new OperationErrorEventArgs(_fvp, ex, FlexViewerErrorOperation.Export));
                    return;
                }
                SetStatusText(string.Format(_fvp.MiscStrings.ExportedFmt, fileName));
            }
        }

        /// <summary>
        /// Shows the about box.
        /// </summary>
        public void ShowAboutBox()
        {
            _fvp.ShowAboutBox();
        }
        #endregion

        #region action states
        bool PaneHasPages
        {
            get { return _fvp.DocumentSource != null && _fvp.HasPages; }
        }

        /// <summary>
        /// Whether the document and the pane let an action run now.
        /// </summary>
        bool GetActionEnabled(FlexViewerAction action)
        {
            var ds = _fvp.DocumentSource;
            bool hasPages = PaneHasPages;
            bool busy = ds != null && ds.IsBusy;
            bool paginated = hasPages && _fvp.Paginated;
            switch (action)
            {
                case FlexViewerAction.FirstPage:
                case FlexViewerAction.PreviousPage:
                    return hasPages && _fvp.PageIndex > 0;
                case FlexViewerAction.NextPage:
                case FlexViewerAction.LastPage:
                    return hasPages && _fvp.PageIndex < _fvp.PageCount - 1;
                case FlexViewerAction.PageNumber:
                case FlexViewerAction.PageCount:
                    return hasPages && _fvp.PageCount > 0;
                case FlexViewerAction.NavigateBackward:
                    return hasPages && _fvp.HasBackwardHistory;
                case FlexViewerAction.NavigateForward:
                    return hasPages && _fvp.HasForwardHistory;
                case FlexViewerAction.PageSets:
                    return paginated && !_fvp.Continuous;
                case FlexViewerAction.ZoomIn:
                    return hasPages && _fvp.ZoomFactor < _fvp.MaxZoomFactor;
                case FlexViewerAction.ZoomOut:
                    return hasPages && _fvp.ZoomFactor > _fvp.MinZoomFactor;
                case FlexViewerAction.ZoomTrack:
                case FlexViewerAction.ZoomLevel:
                case FlexViewerAction.ActualSize:
                case FlexViewerAction.PageWidth:
                case FlexViewerAction.WholePage:
                case FlexViewerAction.HandTool:
                    return hasPages;
                case FlexViewerAction.RotateClockwise:
                case FlexViewerAction.RotateCounterClockwise:
                case FlexViewerAction.PageViewSingle:
                case FlexViewerAction.PageViewContinuous:
                case FlexViewerAction.PageViewTwoUp:
                case FlexViewerAction.PageViewTwoUpContinuous:
                case FlexViewerAction.Thumbnails:
                    return paginated;
                case FlexViewerAction.Paginated:
                    return ds != null && !busy && ds.Features.SupportsPaginated && ds.Features.SupportsNonPaginated;
                case FlexViewerAction.Outlines:
                    return hasPages && _fvp.HasOutlines;
                case FlexViewerAction.Parameters:
                    return ds != null && _fvp.HasParameters;
                case FlexViewerAction.Refresh:
                    return ds != null && !busy;
                case FlexViewerAction.StopLoading:
                    return ds != null && busy;
                case FlexViewerAction.SelectTextTool:
                case FlexViewerAction.SelectAll:
                    return hasPages && (!_fvp.Paginated || ds.Features.SupportsTextSelectionInPaginatedMode);
                case FlexViewerAction.CopyText:
                case FlexViewerAction.DeselectAll:
                    return hasPages && _fvp.HasSelection;
                case FlexViewerAction.FindText:
                case FlexViewerAction.SearchText:
                case FlexViewerAction.SearchNext:
                case FlexViewerAction.SearchPrevious:
                case FlexViewerAction.MatchCase:
                case FlexViewerAction.MatchWholeWord:
                case FlexViewerAction.SearchOnCurrentPage:
                    return hasPages && (!_fvp.Paginated || ds.Features.SupportsTextSearchInPaginatedMode);
                case FlexViewerAction.Portrait:
                case FlexViewerAction.Landscape:
                case FlexViewerAction.PageSetup:
                    return paginated && !busy && ds.PageSettings != null;
                case FlexViewerAction.Print:
                case FlexViewerAction.Export:
                    return paginated && !busy;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Sets every item's enabled and pressed state, and the page number, page count and zoom texts, from the
        /// pane.
        /// </summary>
        void UpdateActionStates()
        {
            if (_initCount > 0)
                return;
            bool old = _inActionStateChange;
            _inActionStateChange = true;
            try
            {
                foreach (var first in _elements.Values)
                {
                    bool enabled = GetUserEnabledState(first.Action) && GetActionEnabled(first.Action);
                    for (var e = first; e != null; e = e.NextElement)
                        e.RibbonItem.Enabled = enabled;
                }
                bool hasPages = PaneHasPages;
                SetPressed(FlexViewerAction.Paginated, hasPages && _fvp.Paginated);
                SetPressed(FlexViewerAction.Outlines, hasPages && _fvp.ShowOutlines);
                SetPressed(FlexViewerAction.Thumbnails, hasPages && _fvp.ShowThumbnails);
                SetPressed(FlexViewerAction.Parameters, _fvp.DocumentSource != null && _fvp.ParamPanelVisible);
                SetPressed(FlexViewerAction.SelectTextTool, _fvp.SelectMouseMode);
                SetPressed(FlexViewerAction.HandTool, !_fvp.SelectMouseMode);
                SetPressed(FlexViewerAction.FindText, _searchBarVisible);
                var zm = _fvp.ZoomMode;
                SetPressed(FlexViewerAction.ActualSize, hasPages && zm == FlexViewerZoomMode.ActualSize);
                SetPressed(FlexViewerAction.PageWidth, hasPages && zm == FlexViewerZoomMode.PageWidth);
                SetPressed(FlexViewerAction.WholePage, hasPages && zm == FlexViewerZoomMode.WholePage);
                bool paginated = hasPages && _fvp.Paginated;
                bool facing = _fvp.FacingPages, continuous = _fvp.Continuous;
                SetPressed(FlexViewerAction.PageViewSingle, paginated && !facing && !continuous);
                SetPressed(FlexViewerAction.PageViewContinuous, paginated && !facing && continuous);
                SetPressed(FlexViewerAction.PageViewTwoUp, paginated && facing && !continuous);
                SetPressed(FlexViewerAction.PageViewTwoUpContinuous, paginated && facing && continuous);
                var ps = hasPages && _fvp.DocumentSource.PageSettings != null ? _fvp.DocumentSource.PageSettings : null;
                SetPressed(FlexViewerAction.Portrait, ps != null && !ps.Landscape);
                SetPressed(FlexViewerAction.Landscape, ps != null && ps.Landscape);
                UpdatePageNumber();
                UpdateActionText(FlexViewerAction.PageCount);
                UpdateZoom();
            }
            finally
            {
                _inActionStateChange = old;
            }
        }

        void SetPressed(FlexViewerAction action, bool pressed)
        {
            foreach (var e in GetElements(action))
            {
                var tb = e.RibbonItem as RibbonToggleButton;
                if (tb != null)
                    tb.Pressed = pressed;
            }
        }

        RibbonItem GetFirstItem(FlexViewerAction action)
        {
            BaseActionElement e;
            return _elements.TryGetValue(action, out e) ? e.RibbonItem : null;
        }

        void UpdatePageNumber()
        {
            string text = PaneHasPages ? (_fvp.PageIndex + 1).ToString() : string.Empty;
            bool old = _inActionStateChange;
            _inActionStateChange = true;
            try
            {
                foreach (var e in GetElements(FlexViewerAction.PageNumber))
                    ((RibbonTextBox)e.RibbonItem).Text = text;
            }
            finally
            {
                _inActionStateChange = old;
            }
        }

        void UpdateZoom()
        {
            if (PaneHasPages)
                _zoomTrackBar.Value = ZoomToTrackValue(_fvp.ZoomFactor);
            UpdateActionText(FlexViewerAction.ZoomLevel);
            if (_zoomDialog != null && !_zoomDialog.IsDisposed && _zoomDialog.Visible)
                _zoomDialog.UpdateFromPreview();
        }

        void SetStatusText(string text)
        {
            _statusLabel.Text = text;
        }
        #endregion

        #region pane events
        void Pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasPages" && !PaneHasPages)
                ShowSearchBar(false);
            if (e.PropertyName == "StatusText")
                SetStatusText(_fvp.StatusText);
            if (e.PropertyName == "Busy")
            {
                // the progress bar shows while the document is generated; the status returns to Ready after
                UpdateAllVisible();
                if (!_fvp.Busy && string.IsNullOrEmpty(_statusLabel.Text))
                    SetStatusText(C1.Win.FlexViewer.Localization.Strings.Misc.ReadyStatus);
            }
            UpdateActionStates();
        }

        /// <summary>
        /// The pane's context menu: the ribbon's context menu items, as a menu at the point (or at the pane's centre
        /// when opened from the keyboard).
        /// </summary>
        void Pane_ContextMenuPopup(object sender, ContextMenuPopupEventArgs e)
        {
            var menu = new ContextMenuStrip();
            foreach (RibbonItem ri in _rpcRibbon.ContextMenuItems)
            {
                if (!ri.Visible)
                    continue;
                if (ri is RibbonSeparator)
                {
                    menu.Items.Add(new ToolStripSeparator());
                    continue;
                }
                var element = ri.Tag as BaseActionElement;
                var be = element as ButtonActionElement;
                var mi = new ToolStripMenuItem(be != null ? be.Text : ri.Name, ri.SmallImage);
                mi.Enabled = ri.Enabled;
                var tb = ri as RibbonToggleButton;
                if (tb != null)
                    mi.Checked = tb.Pressed;
                if (element != null)
                {
                    var action = element.Action;
                    mi.Click += (s, a) => RunUserAction(action, ri);
                }
                menu.Items.Add(mi);
            }
            menu.Closed += (s, a) => BeginInvoke(new MethodInvoker(menu.Dispose));
            var pt = e.FromKeyboard ? new Point(_fvp.Width / 2, _fvp.Height / 2) : new Point(e.X, e.Y);
            menu.Show(_fvp, pt);
        }
        #endregion
    }
}
