using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Windows.Shapes;
using System.Xml;
using System.Globalization;
using System.Windows.Data;
using System.Collections.Specialized;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Represents a control that displays Excel-style spreadsheet data.
    /// </summary>
    [TemplatePart(Name = "_root", Type = typeof(Grid))]
    [TemplatePart(Name = "_sbV", Type = typeof(ScrollBar))]
    [TemplatePart(Name = "_sbH", Type = typeof(ScrollBar))]
    [LicenseProvider]
    public partial class BrateTra : Control
    {
        // singletons
        static bool _skipLicenseCheck = false;
        /// <summary>
        /// Shared by every grid instance and used whenever the CellFactory property is null.
        /// </summary>
        static ICellFactory _defaultCellFactory = new CellFactory();
        /// <summary>
        /// Used by GetGroupHeaderConverter when GroupHeaderConverter is null.
        /// </summary>
        static IValueConverter _defaultGroupHeaderConverter = new GroupHeaderConverter();
        internal static Point _ptEmpty = new Point(0, 0);

        /// <summary>
        /// Cached so repeated calls to OnCreateAutomationPeer return the same peer object.
        /// </summary>
        private AutomationPeer _peer;

        /// <summary>
        /// Automation Peer
        /// </summary>
        /// <returns>Automation Peer for the current control.</returns>
        /// <exclude/>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Only one creation attempt is made while no peer is cached. If the factory returns
            // null, the next call tries again.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(BrateTra));
            }

            // If the automation assembly or its peer type cannot be loaded, the base Control peer
            // is returned instead.
            if (_peer == null)
                return base.OnCreateAutomationPeer();

            return _peer;
        }

        // ** constants
        const int ROWHEIGHT = 22;
        /// <summary>
        /// Default column width, in pixels, for the cell, header and footer panels. Row and
        /// header-column panels use 30.
        /// </summary>
        const int COLWIDTH = 90;
        /// <summary>
        /// Stroke width of the lines drawn between the frozen and scrollable areas.
        /// </summary>
        const double FROZEN_LINE_WIDTH = 0.5;

        // ** fields

        Grid                            _root;          // the only child of this control
        /// <summary>
        /// These are assigned only in OnApplyTemplate, so code that runs before the template is
        /// applied must check them for null.
        /// </summary>
        ScrollBar                       _sbH, _sbV;
        // main grid panels
        GridPanel                       _gColFtr;       // column footer grid
        /// <summary>
        /// Shares its rows with _gColFtr and its columns with _gRowHdr.
        /// </summary>
        GridPanel                       _gBotLeft;      // bottom left grid
        /// <summary>
        /// Compared against Foreground on each LayoutUpdated pass to detect a foreground change and
        /// repaint.
        /// </summary>
        Brush                           _lastForeground;

        GridPanel                       _gColHdr;       // column header grid
        GridPanel                       _gRowHdr;       // row header grid
        GridPanel                       _gCells;        // cell grid
        GridPanel                       _gTopLeft;      // fixed top left cell grid
        /// <summary>
        /// This is the one cell not held in a GridPanel. UpdateBottomRightCell disposes it and
        /// creates it again through the cell factory.
        /// </summary>
        FrameworkElement                _botRight;      // fixed bottom right cell(s), fill remaining
        /// <summary>
        /// Spans the header and cell rows and columns so the marquee and frozen lines can be drawn
        /// above every panel.
        /// </summary>
        Canvas                          _canvas;        // overlay canvas over fill panel
        Rectangle                       _marquee;       // "marquee" rectangle to show selection
        Line                            _lnFX, _lnFY;   // frozen lines
        ICollectionView                 _view;          // ItemsSource view
        MouseHandler                    _mouseHandler;  // mouse management (click, reorder columns, set column size)
        SelectionHandler                _selHandler;    // selection management (keyboard, mouse)
        internal EditHandler            _editHandler;    // cell editing
        ICellFactory                    _cellFactory;   // object that customizes cell elements based on row, column type
        IMergeManager                   _mergeManager;  // object that determines what cells to merge
        IValueConverter                 _defaultColumnValueConverter = new ColumnValueConverter();  // Used to format cell text automatically
        Dictionary<string, CustomPropertyInfo> _props;  // Used by AutoGenerateColumns to generate columns based on column type
        Type                            _itemType;      // Item type of ItemsSource.
        /// <summary>
        /// Set when the view's group collections change. CreateGroupRows rebuilds group rows only
        /// while it is set, then clears it.
        /// </summary>
        bool                            _groupsDirty;   // Used to indicate whether group rows must be re-created.
        /// <summary>
        /// Re-entrancy guard. While true, changes to the selection, SelectedIndex or SelectedItem
        /// do not push the current position back to the view.
        /// </summary>
        bool                            _updatingSelection;
        /// <summary>
        /// While true, OnGroupCollapsedChanged does not raise GroupCollapsedChanged, so restoring
        /// collapsed state is not reported as a user action.
        /// </summary>
        bool                            _restoringState;    // restoring row selection / scroll position / group row state when calling LoadRows
        SellaRex                       _errorStyle;    // Style for displaying validation errors on a cell with an invalid value.
        /// <summary>
        /// Rebuilt by GetCultureInfo only when Language changes.
        /// </summary>
        CultureInfo                     _ci;            // Cached CultureInfo for Language property to avoid getting equivalent culture everytime we edit a cell.
        AddNewHandler                   _addNewHandler; // object that handles adding a new row to the grid based on args.
        XmlLanguage                     _lang;
        KeyboardHandler                 _kbdHandler;    // object that handles keyboard keydown events.
        // support for hierarchical items sources.
        PropertyInfo                    _piChildItems;  // PropertyInfo on the ItemType that stores a child collection of ItemType.
        /// <summary>
        /// Each entry holds a handler subscription. CreateBoundRows unsubscribes and clears all
        /// entries before rebuilding, so handlers do not pile up.
        /// </summary>
        List<INotifyCollectionChanged>  _nccChildren = new List<INotifyCollectionChanged>();   // List of child collections that implement INotifyCollectionChanged.

        // printing
        int                             _maxPages;
        Thickness                       _margin;
        ScaleMode                       _scaleMode;
        /// <summary>
        /// The divisor applied to page images. A value of 2 draws content at half size, so twice
        /// the content width fits on a page.
        /// </summary>
        double                          _zoom;
        string                          _docName;
        List<FrameworkElement>          _pages;

        #region ** dependency properties

        /// <summary>
        /// The default brush is a semi-transparent light orange (alpha 128).
        /// </summary>
        public static readonly DependencyProperty DragDropIndicatorBrushProperty = DependencyProperty.Register("DragDropIndicatorBrush", typeof(Brush), typeof(BrateTra),
            new PropertyMetadata(new SolidColorBrush(Color.FromArgb(128, 255, 215, 140))));
        /// <summary>
        /// The Register overloads below pass a bool flag. True means a change only repaints the
        /// grid (Invalidate). False means the change goes through OnGridPropertyChanged for
        /// specific handling.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = Register("ItemsSource", typeof(IEnumerable));
        public static readonly DependencyProperty SelectedItemProperty = Register("SelectedItem", typeof(object));
        /// <summary>
        /// The default is -1, meaning no selected item.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = Register("SelectedIndex", typeof(int), false, -1);
        public static readonly DependencyProperty AutoGenerateColumnsProperty = Register("AutoGenerateColumns", typeof(bool), false, true);
        public static readonly DependencyProperty AllowMergingProperty = Register("AllowMerging", typeof(AllowMerging), true, AllowMerging.None);
        public static readonly DependencyProperty AllowSortingProperty = Register("AllowSorting", typeof(bool), false, true);
        public static readonly DependencyProperty ShowSortProperty = Register("ShowSort", typeof(bool), true, true);
        public static readonly DependencyProperty AllowAddNewProperty = Register("AllowAddNew", typeof(bool), false, false);
        public static readonly DependencyProperty NewRowPositionProperty = Register("NewRowPosition", typeof(NewRowPosition), false, NewRowPosition.Bottom);
        public static readonly DependencyProperty NewRowBackgroundProperty = Register("NewRowBackground", typeof(Brush), true);
        public static readonly DependencyProperty DeferScrollingProperty = Register("DeferScrolling", typeof(DeferScrolling), false, DeferScrolling.None);
        public static readonly DependencyProperty AllowResizingProperty = Register("AllowResizing", typeof(AllowResizing), false, AllowResizing.Columns);
        public static readonly DependencyProperty AllowDraggingProperty = Register("AllowDragging", typeof(AllowDragging), false, AllowDragging.Columns);
        public static readonly DependencyProperty KeyActionEnterProperty = Register("KeyActionEnter", typeof(KeyAction), false, KeyAction.Default);
        public static readonly DependencyProperty KeyActionTabProperty = Register("KeyActionTab", typeof(KeyAction), false, KeyAction.Default);
        public static readonly DependencyProperty ClipboardCopyModeProperty = Register("ClipboardCopyMode", typeof(ClipboardCopyMode), false, ClipboardCopyMode.IncludeColumnHeaders);
        /// <summary>
        /// The default is None. With None, SetClipString takes the first clipboard line and the
        /// first column as data.
        /// </summary>
        public static readonly DependencyProperty ClipboardPasteModeProperty = Register("ClipboardPasteMode", typeof(ClipboardCopyMode), false, ClipboardCopyMode.None);
        public static readonly DependencyProperty IsReadOnlyProperty = Register("IsReadOnly", typeof(bool));
        public static readonly DependencyProperty ShowMarqueeProperty = Register("ShowMarquee", typeof(bool), true);
        /// <summary>
        /// Kept for compatibility. A change is mapped onto GroupRowPosition in
        /// OnGridPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ShowGroupsProperty = Register("ShowGroups", typeof(bool), false, true);
        public static readonly DependencyProperty GroupRowPositionProperty = Register("GroupRowPosition", typeof(GroupRowPosition), false, GroupRowPosition.AboveData);
        public static readonly DependencyProperty SelectionModeProperty = Register("SelectionMode", typeof(SelectionMode), false, SelectionMode.CellRange);
        public static readonly DependencyProperty KeepCurrentVisibleProperty = Register("KeepCurrentVisible", typeof(bool));
        public static readonly DependencyProperty HeadersVisibilityProperty = Register("HeadersVisibility", typeof(HeadersVisibility), false, HeadersVisibility.All);
        public static readonly DependencyProperty AreRowGroupHeadersFrozenProperty = Register("AreRowGroupHeadersFrozen", typeof(bool), false, true);
        public static readonly DependencyProperty MinColumnWidthProperty = Register("MinColumnWidth", typeof(double));
        public static readonly DependencyProperty MaxColumnWidthProperty = Register("MaxColumnWidth", typeof(double));
        public static readonly DependencyProperty MinRowHeightProperty = Register("MinRowHeight", typeof(double));
        public static readonly DependencyProperty MaxRowHeightProperty = Register("MaxRowHeight", typeof(double));
        public static readonly DependencyProperty TreeIndentProperty = Register("TreeIndent", typeof(double), false, 14.0);
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), false, ScrollBarVisibility.Auto);
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), false, ScrollBarVisibility.Auto);
        public static readonly DependencyProperty GridLinesVisibilityProperty = Register("GridLinesVisibility", typeof(GridLinesVisibility), true, GridLinesVisibility.Vertical);
        public static readonly DependencyProperty RowBackgroundProperty = Register("RowBackground", typeof(Brush), true);
        public static readonly DependencyProperty AlternatingRowBackgroundProperty = Register("AlternatingRowBackground", typeof(Brush), true);
        public static readonly DependencyProperty GridLinesBrushProperty = Register("GridLinesBrush", typeof(Brush), true);
        public static readonly DependencyProperty FrozenLinesBrushProperty = Register("FrozenLinesBrush", typeof(Brush), true);
        public static readonly DependencyProperty HeaderGridLinesBrushProperty = Register("HeaderGridLinesBrush", typeof(Brush), true);
        public static readonly DependencyProperty HeaderFontWeightProperty = Register("HeaderFontWeight", typeof(FontWeight?), true);
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty = Register("ColumnHeaderBackground", typeof(Brush), true);
        public static readonly DependencyProperty ColumnHeaderForegroundProperty = Register("ColumnHeaderForeground", typeof(Brush), true);
        public static readonly DependencyProperty RowHeaderBackgroundProperty = Register("RowHeaderBackground", typeof(Brush), true);
        public static readonly DependencyProperty RowHeaderForegroundProperty = Register("RowHeaderForeground", typeof(Brush), true);
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty = Register("ColumnHeaderSelectedBackground", typeof(Brush), true);
        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty = Register("RowHeaderSelectedBackground", typeof(Brush), true);
        public static readonly DependencyProperty TopLeftCellBackgroundProperty = Register("TopLeftCellBackground", typeof(Brush), true);
        public static readonly DependencyProperty BottomRightCellBackgroundProperty = Register("BottomRightCellBackground", typeof(Brush));
        public static readonly DependencyProperty GroupRowBackgroundProperty = Register("GroupRowBackground", typeof(Brush), true);
        public static readonly DependencyProperty GroupRowForegroundProperty = Register("GroupRowForeground", typeof(Brush), true);
        public static readonly DependencyProperty CursorBackgroundProperty = Register("CursorBackground", typeof(Brush), true);
        public static readonly DependencyProperty CursorForegroundProperty = Register("CursorForeground", typeof(Brush), true);
        public static readonly DependencyProperty SelectionBackgroundProperty = Register("SelectionBackground", typeof(Brush), true);
        public static readonly DependencyProperty SelectionForegroundProperty = Register("SelectionForeground", typeof(Brush), true);
        public static readonly DependencyProperty EditorBackgroundProperty = Register("EditorBackground", typeof(Brush), true);
        public static readonly DependencyProperty EditorForegroundProperty = Register("EditorForeground", typeof(Brush), true);
        public static readonly DependencyProperty GroupHeaderConverterProperty = Register("GroupHeaderConverter", typeof(IValueConverter), true);
        public static readonly DependencyProperty ShowOutlineBarProperty = Register("ShowOutlineBar", typeof(bool), true, false);
        public static readonly DependencyProperty ShowErrorsProperty = Register("ShowErrors", typeof(bool), true, true);

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrateTra"/> control.
        /// </summary>
        public BrateTra()
        {
            // The cell panels are created here, before a template exists, so that Rows and Columns
            // can be used straight after construction.
            DefaultStyleKey = typeof(BrateTra);

            // handlers
            _mouseHandler = new MouseHandler(this);
            _selHandler = new SelectionHandler(this);
            _editHandler = new EditHandler(this);
            _mergeManager = new MergeManager();
            _addNewHandler = new AddNewHandler(this);
            _kbdHandler = new KeyboardHandler(this);

            // panels
            _gCells = new GridPanel(this, CellType.Cell, ROWHEIGHT, COLWIDTH);
            _gColHdr = new GridPanel(this, CellType.ColumnHeader, ROWHEIGHT, COLWIDTH);
            // Sharing the same collection object means resizing or moving a column in one panel
            // also updates the header and footer.
            _gColHdr.Columns = _gCells.Columns;
            _gRowHdr = new GridPanel(this, CellType.RowHeader, ROWHEIGHT, 30);
            _gRowHdr.Rows = _gCells.Rows;
            _gTopLeft = new GridPanel(this, CellType.TopLeft, ROWHEIGHT, 30);
            _gTopLeft.Rows = _gColHdr.Rows;
            _gTopLeft.Columns = _gRowHdr.Columns;
            _gColFtr = new GridPanel(this, CellType.ColumnFooter, ROWHEIGHT, COLWIDTH);
            _gColFtr.Columns = _gCells.Columns;
            _gBotLeft = new GridPanel(this, CellType.BottomLeft, ROWHEIGHT, 30);
            _gBotLeft.Rows = _gColFtr.Rows;
            _gBotLeft.Columns = _gRowHdr.Columns;
            // The bottom-right cell is created through the factory in use at this point. Setting
            // CellFactory later does not replace it until Invalidate(true) or
            // UpdateBottomRightCell is called.
            var cf = GetCellFactory();
            _botRight = cf.CreateCell(this, CellType.BottomRight, CellRange.Empty);

            // one header row and one header column
            _gColHdr.Rows.Add(new Row());
            _gRowHdr.Columns.Add(new Column());

            // overlay canvas with marquee and frozen lines
            _canvas = new Canvas();
            // The clip rectangle is resized to the canvas in _gCells_LayoutUpdated, which keeps
            // the marquee from drawing past the control.
            _canvas.Clip = new RectangleGeometry();
            _marquee = new Rectangle();
            // The marquee is not hit-test visible, so mouse clicks reach the cells underneath it.
            _marquee.IsHitTestVisible = false;
            _marquee.StrokeThickness = 2;
            _marquee.Stroke = new SolidColorBrush(Colors.Black);
            _marquee.Visibility = Visibility.Collapsed;
            _canvas.Children.Add(_marquee);
            _lnFX = new Line();
            _lnFX.Visibility = Visibility.Collapsed;
            // Both frozen lines stay collapsed until a frozen count greater than zero is set.
            _lnFX.StrokeThickness = FROZEN_LINE_WIDTH;
            _canvas.Children.Add(_lnFX);
            _lnFY = new Line();
            _lnFY.Visibility = Visibility.Collapsed;
            _lnFY.StrokeThickness = FROZEN_LINE_WIDTH;
            _canvas.Children.Add(_lnFY);

            // style for cells with errors
            _errorStyle = new SellaRex();
            // A red border. It is applied to cells whose binding reports a validation error when
            // ShowErrors is true.
            _errorStyle.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 220, 0, 12));
            _errorStyle.BorderThickness = new Thickness(1);
            _errorStyle.CornerRadius = new CornerRadius(2);

            // update aggregates in unbound mode
            Rows.CollectionChanged += (s, e) =>
            {
                // With a bound source, aggregates are refreshed from the view change handlers
                // instead, so this handler only covers unbound row edits.
                if (ItemsSource == null)
                {
                    UpdateAggregates(null, false);
                }
            };

            // refresh when the foreground changes or when cells are missing
            LayoutUpdated += (s, e) =>
            {
                // A foreground change does not go through the Register callbacks, so it is
                // detected here and followed by a full repaint.
                if (Foreground != _lastForeground)
                {
                    _lastForeground = Foreground;
                    Invalidate();
                    // Returns early so one pass does not both repaint and remeasure.
                    return;
                }
                // Cells can be left empty after a layout pass even though rows, columns and a
                // valid view range exist. Measuring again asks the panel to create them.
                if (ViewRange.IsValid && Rows.Count > 0 && Columns.Count > 0 && Cells.IsEmpty() && Rows.GetTotalSize() > 0 && Columns.GetTotalSize() > 0)
                {
                    InvalidateMeasure();
                }
            };
            // Focus is shown by the cursor cell and the marquee instead of the default dashed
            // focus rectangle.
            FocusVisualStyle = null;

            // licensing
            bool checkLicense = true;
            // Reading the calling assembly can throw. Any failure leaves checkLicense true.
            try
            {
                string asmName = Assembly.GetCallingAssembly().FullName;
                string lower = asmName.ToLower();
                if ((lower.StartsWith("c1.wpf.olap") || lower.StartsWith("c1.wpf.flexsheet")) && asmName.EndsWith("PublicKeyToken=2aa4ec5576d6c3ce"))
                {
                    checkLicense = false;
                    _skipLicenseCheck = true;
                }
                else if (_skipLicenseCheck)
                {
                    checkLicense = false;
                }
            }
            catch
            {
            }
            // Validation is serialized across threads through a type-wide lock.
            if (checkLicense)
            {
                lock (typeof(BrateTra))
                {
                    C1.Util.Licensing.ProviderInfoWPF.Validate(typeof(BrateTra), this, true);
                }
            }
        }

        #endregion

        #region ** template and layout

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Panels are added in this order so the cells panel and then the overlay canvas come
            // last and draw above the header panels.
            base.OnApplyTemplate();

            // add panels to root grid
            _root = GetTemplateChild("_root") as Grid;
            // The root grid needs at least four rows and three columns. Row 3, column 2 is the
            // bottom-right corner and row 2 holds the footers.
            AddToRoot(_gTopLeft, 0, 0);
            AddToRoot(_gColHdr, 0, 1);
            AddToRoot(_gRowHdr, 1, 0);
            AddToRoot(_botRight, 3, 2);
            AddToRoot(_gColFtr, 2, 1);
            AddToRoot(_gBotLeft, 2, 0);
            AddToRoot(_gCells, 1, 1);
            // The canvas covers rows 0–2 and columns 0–1, which includes the headers, cells and
            // footers, so it can draw over all of them.
            AddToRoot(_canvas, 0, 0);
            _canvas.SetValue(Grid.RowSpanProperty, 3);
            _canvas.SetValue(Grid.ColumnSpanProperty, 2);

            // default row height based on font size
            int rowHeight = (int)(FontSize * 1.6 + 4);
            Rows.DefaultSize = rowHeight;
            ColumnHeaders.Rows.DefaultSize = rowHeight;

            // scrollbars
            _sbV = GetTemplateChild("_sbV") as ScrollBar;
            _sbH = GetTemplateChild("_sbH") as ScrollBar;
            // Scroll handlers are attached only when the template supplies both scrollbars.
            // UpdateScrollBars checks for both in the same way.
            if (_sbH != null && _sbV != null)
            {
                _sbV.Scroll += ScrollBar_Scroll;
                _sbH.Scroll += ScrollBar_Scroll;
            }
            // Scrollbars, frozen lines and the marquee are updated after every layout pass of the
            // cells panel.
            _gCells.LayoutUpdated += _gCells_LayoutUpdated;
            UpdateScrollBars();
            UpdateBottomRightCell();
            SetScrollBarVisibility(_sbV, VerticalScrollBarVisibility);
            SetScrollBarVisibility(_sbH, HorizontalScrollBarVisibility);
        }

        /// <summary>
        /// Arranges the content of the control.
        /// </summary>
        /// <param name="finalSize">The final area available to the control.</param>
        /// <returns>The actual size used.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The footer panel is collapsed unless it has at least one row and one column, so an
            // empty footer takes no space.
            _gColFtr.Visibility = _gColFtr.Rows.Count > 0 && _gColFtr.Columns.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            Size size = base.ArrangeOverride(finalSize);
            if (_root != null)
            {
                UpdateHeadersVisibility();
                // The indent leaves one TreeIndent per group level plus one. For example,
                // MaxGroupLevel 1 with TreeIndent 14 gives 28.
                _gCells.Indent = (Rows.MaxGroupLevel + 1) * TreeIndent;
                // Each panel arranges its own cells on demand, so all six are invalidated after
                // the control's arrange.
                foreach (GridPanel panel in new GridPanel[] { _gColHdr, _gRowHdr, _gCells, _gTopLeft, _gColFtr, _gBotLeft })
                {
                    panel.InvalidateArrange();
                }
                _root.InvalidateArrange();
                UpdateScrollBars();

                // keep scroll position within the scrollbar range
                if (_sbH != null && _sbV != null)
                {
                    Point pos = ScrollPosition;
                    if (-pos.X > _sbH.Maximum)
                    {
                        pos.X = -_sbH.Maximum;
                    }
                    if (-pos.Y > _sbV.Maximum)
                    {
                        pos.Y = -_sbV.Maximum;
                    }
                    // Only assigned when the value changed, which avoids raising
                    // ScrollPositionChanging/Changed on every arrange.
                    if (pos != ScrollPosition)
                    {
                        ScrollPosition = pos;
                    }
                }
            }
            return size;
        }

        void UpdateHeadersVisibility()
        {
            _gRowHdr.Visibility = (HeadersVisibility & HeadersVisibility.Row) != 0 ? Visibility.Visible : Visibility.Collapsed;
            _gColHdr.Visibility = (HeadersVisibility & HeadersVisibility.Column) != 0 ? Visibility.Visible : Visibility.Collapsed;
            // The top-left corner is shown only when both row and column headers are visible.
            _gTopLeft.Visibility = HeadersVisibility == HeadersVisibility.All ? Visibility.Visible : Visibility.Collapsed;
            // The bottom-left panel sits under the row headers, so it follows their visibility.
            _gBotLeft.Visibility = _gRowHdr.Visibility;
        }

        void _gCells_LayoutUpdated(object sender, EventArgs e)
        {
            UpdateScrollBars();

            // clip overlay canvas
            RectangleGeometry clip = _canvas.Clip as RectangleGeometry;
            // The clip is resized on every layout pass because the canvas size follows the
            // control's size.
            clip.Rect = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight);

            // frozen lines
            double hdrWidth = RowHeaders.Visibility == Visibility.Visible ? RowHeaders.ActualWidth : 0;
            double hdrHeight = ColumnHeaders.Visibility == Visibility.Visible ? ColumnHeaders.ActualHeight : 0;
            if (Columns.Frozen > 0)
            {
                // The vertical frozen line sits at the right edge of the frozen columns, offset by
                // the row-header width when headers are visible.
                double x = Columns.GetFrozenSize() + hdrWidth;
                _lnFX.X1 = _lnFX.X2 = x;
                // The line length is capped at 60000 so an unbounded cell panel height cannot
                // produce an oversized shape.
                _lnFX.Y2 = Math.Min(60000, Cells.ActualHeight + hdrHeight);
                _lnFX.Stroke = FrozenLinesBrush;
                _lnFX.Visibility = Visibility.Visible;
            }
            else
            {
                _lnFX.Visibility = Visibility.Collapsed;
            }
            if (Rows.Frozen > 0)
            {
                // The horizontal frozen line sits at the bottom of the frozen rows, offset by the
                // column-header height.
                double y = Rows.GetFrozenSize() + hdrHeight;
                _lnFY.Y1 = _lnFY.Y2 = y;
                _lnFY.X2 = Math.Min(60000, Cells.ActualWidth + hdrWidth);
                _lnFY.Stroke = FrozenLinesBrush;
                _lnFY.Visibility = Visibility.Visible;
            }
            else
            {
                _lnFY.Visibility = Visibility.Collapsed;
            }

            // selection marquee
            UpdateMarquee();
        }

        internal void UpdateMarquee()
        {
            // The marquee is drawn only for a selection inside the current rows and columns. A
            // stale range left after rows are removed hides it.
            if (ShowMarquee && IsRangeValid(Selection) && Rows.Count > 0 && Columns.Count > 0)
            {
                double left = RowHeaders.Visibility == Visibility.Visible ? RowHeaders.ActualWidth : 0;
                double top = ColumnHeaders.Visibility == Visibility.Visible ? ColumnHeaders.ActualHeight : 0;
                // The selection is adjusted first, for example expanded to whole rows for row
                // modes, so the marquee follows what is actually highlighted.
                CellRange sel = _selHandler.AdjustSelection(Selection, true);
                Rect rc = GetSelectionCellRect(sel);
                Size sz = _canvas.RenderSize;
                if (IsRangeValid(sel) && rc.Width > 0 && rc.Height > 0 && sz.Width > 0 && sz.Height > 0)
                {
                    double thickness = _marquee.StrokeThickness;
                    // Stroke is drawn centered on the edge, so the rectangle grows by half the
                    // thickness on each side, plus a 0.5 pixel shift to line up with the grid
                    // lines. For example, with thickness 2 the rectangle starts 1.5 pixels up and
                    // left and is 2 pixels wider and taller.
                    rc = new Rect(left + rc.X - thickness / 2 - 0.5, top + rc.Y - thickness / 2 - 0.5, rc.Width + thickness, rc.Height + thickness);
                    _marquee.SetValue(Canvas.LeftProperty, rc.X);
                    _marquee.SetValue(Canvas.TopProperty, rc.Y);
                    // Width and height are trimmed to the canvas so a selection extending past the
                    // view does not draw outside it.
                    _marquee.Width = Math.Min(rc.Width, Math.Max(0, sz.Width - rc.X));
                    _marquee.Height = Math.Min(rc.Height, Math.Max(0, sz.Height - rc.Y));
                    _marquee.Visibility = Visibility.Visible;
                    return;
                }
            }
            _marquee.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The range is widened by the merged range of each cell so the rectangle covers merged
        /// cells that extend beyond the selection.
        /// </summary>
        internal Rect GetSelectionCellRect(CellRange rng)
        {
            foreach (CellRange cell in rng.Cells)
            {
                rng = rng.Union(GetMergedRange(_gCells, cell));
            }
            return _gCells.GetCellRect(rng, true, true);
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets the collection of group rows at the bottom of the scrollable area of the <see cref="BrateTra"/> control.
        /// </summary>
        public RowCollection ColumnFooterRows
        {
            // Group rows placed here get aggregates refreshed by UpdateAggregates(ColumnFooters,
            // …).
            get { return _gColFtr.Rows; }
        }
        /// <summary>
        /// Gets the object that represents the scrollable cell area of a <see cref="BrateTra"/> control.
        /// </summary>
        public GridPanel Cells
        {
            get { return _gCells; }
        }
        /// <summary>
        /// Gets the collection of column header rows of a <see cref="BrateTra"/> control.
        /// </summary>
        public GridPanel ColumnHeaders
        {
            get { return _gColHdr; }
        }
        /// <summary>
        /// Gets the collection of footer rows of a <see cref="BrateTra"/> control.
        /// </summary>
        public GridPanel ColumnFooters
        {
            get { return _gColFtr; }
        }
        /// <summary>
        /// Gets the collection of row header columns of a <see cref="BrateTra"/> control.
        /// </summary>
        public GridPanel RowHeaders
        {
            get { return _gRowHdr; }
        }
        /// <summary>
        /// Gets the collection of left cells of a <see cref="BrateTra"/> control.
        /// </summary>
        public GridPanel TopLeftCells
        {
            get { return _gTopLeft; }
        }
        /// <summary>
        /// Gets the collection of left cells of a <see cref="BrateTra"/> control.
        /// </summary>
        public GridPanel BottomLeftCells
        {
            get { return _gBotLeft; }
        }

        #region ** AutoGeneratedColumns

        /// <summary>
        /// Gets or sets a value that indicates whether the grid creates columns automatically 
        /// to display all available properties of the <see cref="P:C1.WPF.BrateTra.ItemsSource"/> property.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        #endregion

        #region ** AllowResizing

        /// <summary>
        /// Gets or sets a value that indicates whether users will be able to resize rows and columns.
        /// </summary>
        public AllowResizing AllowResizing
        {
            get { return (AllowResizing)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        #endregion

        #region ** AllowDragging

        /// <summary>
        /// Gets or sets which reordering operations will be available to the user.
        /// </summary>
        public AllowDragging AllowDragging
        {
            get { return (AllowDragging)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }

        #endregion

        #region ** AllowMerging

        /// <summary>
        /// Gets or sets a value indicating whether adjacent cells containing the same 
        /// content should be merged.
        /// </summary>
        public AllowMerging AllowMerging
        {
            get { return (AllowMerging)GetValue(AllowMergingProperty); }
            set { SetValue(AllowMergingProperty, value); }
        }

        #endregion

        #region ** AllowSorting

        /// <summary>
        /// Gets or sets a value indicating whether users can sort <see cref="BrateTra"/> 
        /// columns by clicking the column headers.
        /// </summary>
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        #endregion

        #region ** ShowSort

        /// <summary>
        /// Gets or sets a value indicating whether or not to show the sorting on column header.
        /// </summary>
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        #endregion

        #region ** AllowAddNew

        /// <summary>
        /// Gets or sets a value indicating whether or not to display a <see cref="NewRowTemplate"/> 
        /// object at the end of (or start of) the <see cref="Rows"/> collection that allows users to add rows.
        /// </summary>
        public bool AllowAddNew
        {
            get { return (bool)GetValue(AllowAddNewProperty); }
            set { SetValue(AllowAddNewProperty, value); }
        }

        #endregion

        #region ** NewRowPosition

        /// <summary>
        /// Gets or sets a value indicating the position where the new row would show up on the grid.
        /// </summary>
        public NewRowPosition NewRowPosition
        {
            get { return (NewRowPosition)GetValue(NewRowPositionProperty); }
            set { SetValue(NewRowPositionProperty, value); }
        }

        #endregion

        #region ** NewRowBackground

        /// <summary>
        /// Gets or sets a NewRowBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the NewRowTemplate.
        /// </remarks>
        public Brush NewRowBackground
        {
            get { return (Brush)GetValue(NewRowBackgroundProperty); }
            set { SetValue(NewRowBackgroundProperty, value); }
        }

        #endregion

        #region ** DragDropIndicatorBrush

        /// <summary>
        /// Gets or sets the brush used to draw a line to indicate where a column can be dropped when dragging.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the drag-drop indicator.
        /// </remarks>
        public Brush DragDropIndicatorBrush
        {
            get { return (Brush)GetValue(DragDropIndicatorBrushProperty); }
            set { SetValue(DragDropIndicatorBrushProperty, value); }
        }

        #endregion

        #region ** KeyActionEnter

        /// <summary>
        /// Gets or sets a value that determines the action that occurs when the ENTER key is pressed.
        /// </summary>
        /// <remarks>
        /// The <b>KeyActionEnter</b> property determines whether the ENTER key moves the cursor to the 
        /// beginning of the next row, to the next cell to the right, or the next visible cell to the right.
        /// </remarks>
        public KeyAction KeyActionEnter
        {
            get { return (KeyAction)GetValue(KeyActionEnterProperty); }
            set { SetValue(KeyActionEnterProperty, value); }
        }

        #endregion

        #region ** KeyActionTab

        /// <summary>
        /// Gets or sets a value that determines the action that occurs when the TAB key is pressed.
        /// </summary>
        /// <remarks>
        /// The <b>KeyActionTab</b> property determines whether the TAB key moves the cursor to the 
        /// beginning of the next row, to the next cell to the right, or the next visible cell to the right.
        /// </remarks>
        public KeyAction KeyActionTab
        {
            get { return (KeyAction)GetValue(KeyActionTabProperty); }
            set { SetValue(KeyActionTabProperty, value); }
        }

        #endregion

        #region ** ClipboardCopyMode

        /// <summary>
        /// Gets or sets a ClipboardCopyMode value.
        /// </summary>
        /// <remarks>
        /// Determines whether the values copied to the clipboard by the <see cref="M:BrateTra.Copy"/> method
        /// will include the grid's column headers.
        ///</remarks>
        public ClipboardCopyMode ClipboardCopyMode
        {
            get { return (ClipboardCopyMode)GetValue(ClipboardCopyModeProperty); }
            set { SetValue(ClipboardCopyModeProperty, value); }
        }

        #endregion

        #region ** ClipboardPasteMode

        /// <summary>
        /// Gets or sets a ClipboardCopyMode value.
        /// </summary>
        /// <remarks>
        /// Determines how the values obtained from the clipboard by the <see cref="M:BrateTra.Paste"/> method
        /// are pasted onto the grid.
        ///</remarks>
        public ClipboardCopyMode ClipboardPasteMode
        {
            get { return (ClipboardCopyMode)GetValue(ClipboardPasteModeProperty); }
            set { SetValue(ClipboardPasteModeProperty, value); }
        }

        #endregion

        #region ** IsReadOnly

        /// <summary>
        /// Gets or sets a value indicating whether users can edit cells.
        /// </summary>
        /// <remarks>
        /// <para>The <b>IsReadOnly</b> property determines whether users can edit any cells in a grid, when it is true.</para>
        /// <para>The <see cref="Row.IsReadOnly">Row.IsReadOnly</see> and <see cref="Column.IsReadOnly">Column.IsReadOnly</see> properties determine whether specific rows or columns are read-only. </para> <para>A cell is considered read-only if any of the <b>IsReadOnly</b>, <b>Row.IsReadOnly</b> or <b>Column.IsReadOnly</b> properties is set to True.
        ///</para>
        /// </remarks>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        #endregion

        #region ** ShowMarquee

        /// <summary>
        /// Gets or sets a value indicating whether or not to show a black border around the current selected range.
        /// </summary>
        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }

        /// <summary>
        /// Gets the marquee object.
        /// </summary>
        /// <value>
        /// The Marquee rectangle shape.
        /// </value>
        public Rectangle Marquee
        {
            get { return _marquee; }
        }

        #endregion

        #region ** ShowGroups

        /// <summary>
        /// Gets or sets a value indicating whether or not to show groups.
        /// </summary>
        [Obsolete("Please use GroupRowPositionProperty instead.")]
        public bool ShowGroups
        {
            get { return (bool)GetValue(ShowGroupsProperty); }
            set { SetValue(ShowGroupsProperty, value); }
        }

        #endregion

        #region ** ShowOutlineBar

        /// <summary>
        /// Gets or sets a value indicating whether to display the outline structure
        /// along the left or right side of the <see cref="BrateTra"/> control.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }

        #endregion
        
        #region ** ShowErrors

        /// <summary>
        /// Gets or sets a value indicating whether to highlight values which cannot be edited in a grid.
        /// </summary>
        /// <remarks>
        /// If <b>ShowErrors</b> is set to True, cells with values which cannot be edited are highlighted with a red border around a cell .
        ///</remarks>
        public bool ShowErrors
        {
            get { return (bool)GetValue(ShowErrorsProperty); }
            set { SetValue(ShowErrorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets which editing errors require validation, and should display a red border 
        /// around the cell when the value is invalid.
        /// </summary>
        public SellaRex ErrorStyle
        {
            get { return _errorStyle; }
            // Setting null is allowed. What a null style does depends on how the cell factory
            // applies it.
            set { _errorStyle = value; }
        }

        #endregion

        #region ** GroupRowPosition

        /// <summary>
        /// Gets or sets a value determining if and where to show GroupRows.
        /// </summary>
        /// <remarks>
        /// The <b>GroupRowPosition</b> property determines where the grid shows GroupRows that represent
        /// the groups and subgroups created by the <see cref="CollectionView.GroupDescriptions"/>.
        /// </remarks>
        public GroupRowPosition GroupRowPosition
        {
            get { return (GroupRowPosition)GetValue(GroupRowPositionProperty); }
            set { SetValue(GroupRowPositionProperty, value); }
        }

        /// <summary>
        /// Collapses all group rows up to a given level.
        /// </summary>
        /// <param name="level">The level to collapse all group rows.</param>
        public void CollapseGroupsToLevel(int level)
        {
            // Open edits are committed first. If the commit fails, group states are left
            // unchanged.
            if (FinishEditing())
            {
                // Notifications are deferred so collapsing many groups triggers one layout update
                // instead of one per row.
                using (Rows.DeferNotifications())
                {
                    foreach (Row row in Rows)
                    {
                        GroupRow gp = row as GroupRow;
                        if (gp != null)
                        {
                            // Groups at the given level and deeper are collapsed, and shallower
                            // groups are expanded. Level 0 collapses everything.
                            gp.IsCollapsed = gp.Level >= level;
                        }
                    }
                }
                // Assigning the current value back still runs the setter's clamping against the
                // reduced total height, so the position stays in range after rows are hidden.
                ScrollPosition = ScrollPosition; // update cell content
            }
        }

        #endregion

        #region ** SelectionBehavior

        /// <summary>
        /// Gets or sets a value indicating how users can select cells in a grid.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        #endregion

        #region ** selection

        /// <summary>
        /// Selects all cells in the grid.
        /// </summary>
        public void SelectAll()
        {
            // With no rows or columns, nothing is selected and the current selection is left as
            // is.
            if (Rows.Count > 0 && Columns.Count > 0)
            {
                // Selects every cell without scrolling.
                Select(0, 0, Rows.Count - 1, Columns.Count - 1, false);
            }
        }
        /// <summary>
        /// Selects a specified cell and scrolls it into view.
        /// </summary>
        public void Select(int row, int col)
        {
            // This overload always scrolls the cell into view.
            _selHandler.Select(row, col, row, col, true);
        }
        /// <summary>
        /// Selects a specified <see cref="CellRange"/> and scrolls into view, if necessary.
        /// </summary>
        /// <param name="rng"><see cref="CellRange"/> to select.</param>
        /// <param name="scrollIntoView">Scroll the selected area into view.</param>
        public void Select(CellRange rng, bool scrollIntoView)
        {
            _selHandler.Select(rng.Row, rng.Column, rng.Row2, rng.Column2, scrollIntoView);
        }
        /// <summary>
        /// Selects a specified cell and scrolls into view, if necessary.
        /// </summary>
        /// <param name="row"><see cref="Row"/> index of selected range.</param>
        /// <param name="col"><see cref="Column"/> index of selected range.</param>
        /// <param name="scrollIntoView">Scroll the selected area into view.</param>
        public void Select(int row, int col, bool scrollIntoView)
        {
            _selHandler.Select(row, col, row, col, scrollIntoView);
        }
        /// <summary>
        /// Selects a specified range and scrolls into view, if necessary.
        /// </summary>
        /// <param name="row"><see cref="Row"/> index of top corner of selected range.</param>
        /// <param name="col"><see cref="Column"/> index of left corner of selected range.</param>
        /// <param name="row2"><see cref="Row"/> index of bottom corner of selected range.</param>
        /// <param name="col2"><see cref="Column"/> index of right corner of selected range.</param>
        /// <param name="scrollIntoView">Scroll the selected area into view.</param>
        public void Select(int row, int col, int row2, int col2, bool scrollIntoView)
        {
            _selHandler.Select(row, col, row2, col2, scrollIntoView);
        }
        /// <summary>
        /// Gets or sets a <see cref="CellRange"/> that represents the current selection.
        /// </summary>
        public CellRange Selection
        {
            get { return _selHandler.Selection; }
            set { _selHandler.Selection = value; }
        }
        /// <summary>
        /// Gets a combination of <see cref="C1.WPF.FlexGrid.SelectedState"/> enumeration values that
        /// indicate whether the cells in a specified range are selected.
        /// </summary>
        /// <param name="rng"><see cref="CellRange"/> to retrieve the selection state for.</param>
        /// <returns>A combination of <see cref="C1.WPF.FlexGrid.SelectedState"/> values describing the selection state of the specified range. <c>None</c> if the selection state cannot be determined.</returns>
        public SelectedState GetSelectedState(CellRange rng)
        {
            return _selHandler.GetSelectedState(rng);
        }
        internal bool IsRangeValid(CellRange rng)
        {
            // A range is valid here only if it also lies inside the current row and column counts.
            // CellRange.IsValid alone does not check the grid bounds.
            return rng.IsValid && rng.BottomRow < Rows.Count && rng.RightColumn < Columns.Count;

        }

        #endregion

        #region ** rendering

        /// <summary>
        /// Invalidates the grid to force cell re-rendering.
        /// </summary>
        public void Invalidate()
        {
            // Repaints cells and clears aggregate caches but keeps the existing bottom-right
            // element.
            Invalidate(false);
        }

        /// <summary>
        /// Invalidates the grid to force cell re-rendering.
        /// </summary>
        /// <param name="allCells">Whether to re-create the bottom right cell as well.</param>
        public void Invalidate(bool allCells)
        {
            // Before the template is applied there is nothing to repaint, so the call does
            // nothing.
            if (_root != null)
            {
                foreach (GridPanel panel in new GridPanel[] { _gColHdr, _gRowHdr, _gCells, _gTopLeft, _gColFtr, _gBotLeft })
                {
                    panel.Invalidate();
                }
                if (allCells)
                {
                    UpdateBottomRightCell();
                }
                // Cached group aggregates are cleared so they are recalculated against the
                // repainted data.
                UpdateAggregates(null, false);
            }
        }

        void UpdateBottomRightCell()
        {
            // Only runs once the template has been applied, because the element has to be placed
            // in the root grid.
            if (_root != null)
            {
                ICellFactory cf = GetCellFactory();
                // The old element is removed and given to the factory's DisposeCell before the new
                // one is created, so the factory can release it.
                _root.Children.Remove(_botRight);
                cf.DisposeCell(this, CellType.BottomRight, _botRight);
                _botRight = cf.CreateCell(this, CellType.BottomRight, CellRange.Empty);
                AddToRoot(_botRight, 3, 2);
            }
        }

        /// <summary>
        /// Invalidates the specified cell range.
        /// </summary>
        /// <param name="rng">The cell range to be invalidated.</param>
        public void Invalidate(CellRange rng)
        {
            _gCells.Invalidate(rng);
        }

        #endregion

        #region ** misc

        #region ** KeepCurrentVisible

        /// <summary>
        /// Gets or sets a value indicating whether to display <see cref="P:C1.WPF.BrateTra.CollectionView.CurrentItem"/> property. 
        /// </summary>
        public bool KeepCurrentVisible
        {
            get { return (bool)GetValue(KeepCurrentVisibleProperty); }
            set { SetValue(KeepCurrentVisibleProperty, value); }
        }

        #endregion

        /// <summary>
        /// Returns information about the cell at the given location.
        /// </summary>
        /// <param name="e">The routed event data in which to return the cell.</param>
        /// <returns>A <see cref="HitTestInfo"/> object indicating the part of the grid that 
        /// a point is over.</returns>
        public HitTestInfo HitTest(RoutedEventArgs e)
        {
            return new HitTestInfo(this, e);
        }

        /// <summary>
        /// Returns information about the cell at the given location.
        /// </summary>
        /// <param name="point">The <see cref="Point"/> in control coordinates from which to 
        /// retrieve information.</param>
        /// <returns>A <see cref="HitTestInfo"/> object indicating the part of the grid that 
        /// a point is over.</returns>
        public HitTestInfo HitTest(Point point)
        {
            return new HitTestInfo(this, point);
        }
        #endregion

        #endregion

        #region ** tallies


        /// <summary>
        /// Gets the value of an aggregate calculation for a specified range.
        /// </summary>
        /// <param name="aggregate">Type of aggregate to return.</param>
        /// <param name="rng">Cell range on which to perform the calculation.</param>
        /// <returns>The specified aggregate calculated for the given range.</returns>
        public virtual Decimal GetAggregate(Aggregate aggregate, CellRange rng)
        {
            // Virtual so a derived grid can supply its own calculation for any aggregate.
            return Tally.GetValue(this, aggregate, rng);
        }

        /// <summary>
        /// Occurs when the grid is requested to calculate an aggregate.
        /// </summary>
        public event EventHandler<CustomAggregateEventArgs> CustomAggregate;

        /// <summary>
        /// Raises the <see cref="CustomAggregate"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCustomAggregate(CustomAggregateEventArgs e)
        {
            // Handlers can supply a value for a custom aggregate.
            if(CustomAggregate != null)
            {
                CustomAggregate(this, e);
            }
        }

        /// <summary>
        /// Determines whether a row is included in an aggregate calculation.
        /// </summary>
        /// <param name="row">Row to evaluate.</param>
        /// <param name="col">Column to evaluate.</param>
        /// <returns>True if the row should be included in the aggregates calculation.</returns> 
        public virtual bool IncludeInAggregate(Row row, Column col)
        {
            // The new-row placeholder holds no data and is never counted.
            if (row is NewRowTemplate)
                return false;
            GroupRow groupRow = row as GroupRow;
            // Rows that do not belong to a panel, or belong to the cells panel, count as data
            // rows. Header and footer rows do not.
            bool isBoundRow = row.GridPanel == null || row.GridPanel.CellType == CellType.Cell;
            // In a hierarchical source every item is a GroupRow. Level 0 rows are the top-level
            // data items, and deeper levels are left out so children are not counted twice.
            if (_piChildItems != null) // hierarchical
            {
                return isBoundRow && (groupRow == null || groupRow.Level == 0);
            }
            else
                return isBoundRow && groupRow == null;
        }

        /// <summary>
        /// Cell group rows are skipped for hierarchical sources, because their aggregates would
        /// count items that are themselves data.
        /// </summary>
        internal void UpdateAggregates(Column c, bool footerOnly)
        {
            // footerOnly still refreshes the column-header panel; only the cells panel is skipped.
            if (!footerOnly && _piChildItems == null)
            {
                UpdateAggregates(this.Cells, c);
            }
            UpdateAggregates(ColumnHeaders, c);
            UpdateAggregates(ColumnFooters, c);
        }

        internal void UpdateAggregates(GridPanel p, Column c)
        {
            // optimization: only update one column if specified
            CellRange rng = c == null
                ? new CellRange(0, 0, 0, this.Columns.Count - 1)
                : new CellRange(0, c.Index, 0, c.Index);
            if (rng.IsValid)
            {
                for (int r = 0; r < p.Rows.Count; r++)
                {
                    GroupRow gr = p.Rows[r] as GroupRow;
                    if (gr != null)
                    {
                        for (int cc = rng.LeftColumn; cc <= rng.RightColumn; cc++)
                        {
                            // c is reused as the loop variable. The incoming column parameter is
                            // no longer needed after rng is computed.
                            c = this.Columns[cc];
                            if (c.GroupAggregate != Aggregate.None)
                            {
                                // Storing null in a group row cell drops the cached aggregate, so
                                // it is recalculated the next time the cell is read.
                                gr[c] = null; // to be re-calculated on demand
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region ** format

        #region ** properties

        /// <summary>
        /// Gets or sets a value indicating whether to display column headers or row headers.
        /// </summary>
        public HeadersVisibility HeadersVisibility
        {
            get { return (HeadersVisibility)GetValue(HeadersVisibilityProperty); }
            set { SetValue(HeadersVisibilityProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether grid lines are drawn between the rows and/or columns.
        /// </summary>
        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); }
            set { SetValue(GridLinesVisibilityProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether scrolling Group rows by keys should include or exclude frozen rows.
        /// </summary>
        public bool AreRowGroupHeadersFrozen
        {
            get { return (bool)GetValue(AreRowGroupHeadersFrozenProperty); }
            set { SetValue(AreRowGroupHeadersFrozenProperty, value); }
        }
        /// <summary>
        /// Gets or sets the scroll position.
        /// </summary>
        public Point ScrollPosition
        {
            get { return _gCells.ScrollPosition; }
            set
            {
                // The limits use the panel's DesiredSize, so they reflect the last measure pass.
                Size sz = _gCells.DesiredSize;

                // restrict scroll position to positive values            
                double maxY = this.Rows.GetTotalSize() - sz.Height;
                double maxX = this.Columns.GetTotalSize() - sz.Width;
                value.X = Math.Max(-maxX, Math.Min(value.X, 0));
                value.Y = Math.Max(-maxY, Math.Min(value.Y, 0));

                // The events and panel updates happen only on a real change. Assigning the current
                // value still runs the clamping above.
                if (value != ScrollPosition)
                {
                    // if we are editing a CheckEditor, finishes the edit so as not to clip the tri-state check image
                    Border b = this.ActiveEditor as Border;
                    // This check covers only a check-box editor when merging is on.
                    if (b != null && b.Child is CheckBox && AllowMerging != AllowMerging.None)
                    {
                        FinishEditing();
                    }
                    // Raised before any panel moves, so handlers see the old position.
                    OnScrollPositionChanging(EventArgs.Empty);

                    _gCells.ScrollPosition = value;
                    // Column headers and footers scroll only horizontally, and row headers only
                    // vertically.
                    _gColHdr.ScrollPosition = _gColFtr.ScrollPosition = new Point(value.X, 0);
                    _gRowHdr.ScrollPosition = new Point(0, value.Y);

                    // update scrollbars to match new position (avoid wobbling)
                    if (_sbH != null && _sbV != null) // apply template called?
                    {
                        _sbH.Value = -value.X;
                        _sbV.Value = -value.Y;
                    }
                    OnScrollPositionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Scrolls the grid to the specified <see cref="Row"/> and <see cref="Column"/>.
        /// </summary>
        /// <param name="row">Index of the row to scroll into view.</param>
        /// <param name="col">Index of the column to scroll into view.</param>
        public void ScrollIntoView(int row, int col)
        {
            // get cell rectangle
            Point pos = ScrollPosition;
            // A negative index keeps the current view's top row or left column, so only the other
            // axis is scrolled.
            int r = row  > -1 ? row : ViewRange.Row;
            int c = col > -1 ? col : ViewRange.Column;
            // The rectangle is relative to the scrollable area before scrolling is applied.
            Rect rc = _gCells.GetCellRect(r, c, false, false);

            // make sure the rectangle is visible
            Size sz = _gCells.DesiredSize;
            // The visible area starts as the whole panel and is then reduced by the frozen part.
            // Frozen cells are never scrolled.
            Rect rcLimit = new Rect(_ptEmpty, sz);
            Rect rcNew = rc;

            // adjust x-direction
            if (col > -1 && !Columns.IsFrozen(c))
            {
                // The usable width starts after the frozen columns. For example, with frozen width
                // 100 and panel width 500, the usable range is x from 100 to 500.
                rcLimit.X = Columns.GetFrozenSize();
                rcLimit.Width = Math.Max(0, rcLimit.Width - rcLimit.X);

                // Right-edge alignment is done first, then left. A cell wider than the usable area
                // ends up left-aligned.
                if (rcNew.Right > rcLimit.Right && rcLimit.Right > 0)
                {
                    rcNew.X = rcLimit.Right - rcNew.Width;
                }
                // A zero-width limit (Right = 0) skips the right-edge rule but still applies the
                // left one.
                if (rcNew.X < rcLimit.X)
                {
                    rcNew.X = rcLimit.X;
                }
            }

            // adjust y-direction
            if (row > -1 && !Rows.IsFrozen(r))
            {
                rcLimit.Y = Rows.GetFrozenSize();
                rcLimit.Height = Math.Max(0, rcLimit.Height - rcLimit.Y);

                if (rcNew.Bottom > rcLimit.Bottom && rcLimit.Bottom > 0)
                {
                    rcNew.Y = rcLimit.Bottom - rcNew.Height;
                }
                if (rcNew.Y < rcLimit.Top)
                {
                    rcNew.Y = rcLimit.Top;
                }
            }

            // now scroll into view
            if (rcNew.X != rc.X || rcNew.Y != rc.Y)
            {
                pos.X += rcNew.X - rc.X;
                pos.Y += rcNew.Y - rc.Y;
                ScrollPosition = pos;
            }
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Gets a <see cref="CellRange"/> that represents the currently visible cells.
        /// </summary>
        public CellRange ViewRange
        {
            get { return _gCells.ViewRange; }
        }
        /// <summary>
        /// Gets or sets the minimum width allowed for any column in a grid.
        /// </summary>
        public double MinColumnWidth
        {
            get { return (double)GetValue(MinColumnWidthProperty); }
            set { SetValue(MinColumnWidthProperty, value); }
        }
        /// <summary>
        /// Gets or sets the maximum width allowed for any column in a grid.
        /// </summary>
        public double MaxColumnWidth
        {
            get { return (double)GetValue(MaxColumnWidthProperty); }
            set { SetValue(MaxColumnWidthProperty, value); }
        }
        /// <summary>
        /// Gets or sets the minimum height allowed for any row in a grid.
        /// </summary>
        public double MinRowHeight
        {
            get { return (double)GetValue(MinRowHeightProperty); }
            set { SetValue(MinRowHeightProperty, value); }
        }
        /// <summary>
        /// Gets or sets the maximum height allowed for any row in a grid.
        /// </summary>
        public double MaxRowHeight
        {
            get { return (double)GetValue(MaxRowHeightProperty); }
            set { SetValue(MaxRowHeightProperty, value); }
        }
        #endregion

        #region ** auto-size

        /// <summary>
        /// Adjusts the<see cref="P:C1.WPF.BrateTra.Column.Width"/> of all columns in the specified range to fit their content.
        /// </summary>
        /// <param name="startCol">Index of the first column to autosize.</param>
        /// <param name="endCol">Index of the last column to autosize.</param>
        /// <param name="extra">Extra space to add to the width of the columns.</param>
        public void AutoSizeColumns(int startCol, int endCol, double extra)
        {
            // Column headers and cells are measured together so the width fits both the header
            // text and the data.
            AutoSizeColumns(_gColHdr, _gCells, startCol, endCol, extra, false, false);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Column.Width"/> of the columns in the specified range to fit their content.
        /// </summary>
        /// <param name="startCol">Index of the first column to autosize.</param>
        /// <param name="endCol">Index of the last column to autosize.</param>
        /// <param name="extra">Extra space to add to the width of the columns.</param>
        /// <param name="allCells">Indicates whether to use all cells when determining the column width, rather than just the rows currently in view.</param>
        /// <param name="skipStars">Indicates whether to skip star-sized columns.</param>
        public void AutoSizeColumns(int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            AutoSizeColumns(_gColHdr, _gCells, startCol, endCol, extra, allCells, skipStars);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Column.Width"/> of all non-scrollable columns in the specified range 
        /// to fit their content.
        /// </summary>
        /// <param name="startCol">Index of the first column to autosize.</param>
        /// <param name="endCol">Index of the last column to autosize.</param>
        /// <param name="extra">Extra space to add to the width of the columns.</param>
        public void AutoSizeFixedColumns(int startCol, int endCol, double extra)
        {
            // The corner and row-header panels are used here, so column indexes refer to
            // row-header columns.
            AutoSizeColumns(_gTopLeft, _gRowHdr, startCol, endCol, extra, false, false);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Column.Width"/> of the non-scrollable columns in the specified range 
        /// to fit their content.
        /// </summary>
        /// <param name="startCol">Index of the first column to autosize.</param>
        /// <param name="endCol">Index of the last column to autosize.</param>
        /// <param name="extra">Extra space to add to the width of the columns.</param>
        /// <param name="allCells">Indicates whether to use all cells when determining the column width.</param>
        /// <param name="skipStars">Indicates whether to skip star-sized columns.</param>
        public void AutoSizeFixedColumns(int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            AutoSizeColumns(_gTopLeft, _gRowHdr, startCol, endCol, extra, allCells, skipStars);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Column.Width"/> of a specified column to fit its content.
        /// </summary>
        /// <param name="col">Index of the column to autosize.</param>
        /// <param name="extra">Extra space to add to the width of the columns.</param>
        public void AutoSizeColumn(int col, double extra)
        {
            AutoSizeColumns(col, col, extra);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Column.Width"/> of a non-scrollable column to fit its content.
        /// </summary>
        /// <param name="col">Index of the column to autosize.</param>
        /// <param name="extra">Extra space to add to the width of the columns.</param>
        public void AutoSizeFixedColumn(int col, double extra)
        {
            AutoSizeFixedColumns(col, col, extra);
        }
        void AutoSizeColumns(GridPanel p1, GridPanel p2, int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            // update layout (size of scrollable area must be valid)
            this.UpdateLayout();

            // switch off columns' measure notifications (to improve performance)
            using (p1.Columns.DeferNotifications())
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    // do not AutoSize star-sized columns (if skipStars = true)
                    if (skipStars && p2.Columns[c].Width.IsStar)
                    {
                        continue;
                    }
                    // get new widths from both panels
                    double w1 = p1.AutoSizeColumn(c, extra, allCells);
                    double w2 = p2.AutoSizeColumn(c, extra, allCells);
                    double w = Math.Max(w1, w2);

                    // update only if a valid value was returned
                    if (w > -1)
                    {
                        p1.Columns[c].Width = new GridLength(w);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Row.Height"/> of all rows in the specified range 
        /// to fit their content.
        /// </summary>
        /// <param name="startRow">Index of the first row to autosize.</param>
        /// <param name="endRow">Index of the last row to autosize.</param>
        /// <param name="extra">Extra space to add to the height of the rows.</param>
        public void AutoSizeRows(int startRow, int endRow, double extra)
        {
            AutoSizeRows(_gRowHdr, _gCells, startRow, endRow, extra, false);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Row.Height"/> of the rows in the specified range 
        /// to fit their content.
        /// </summary>
        /// <param name="startRow">Index of the first row to autosize.</param>
        /// <param name="endRow">Index of the last row to autosize.</param>
        /// <param name="extra">Extra space to add to the height of the rows.</param>
        /// <param name="allCells">Indicates whether to use all cells when determining the row height, rather than just the columns currently in view.</param>
        public void AutoSizeRows(int startRow, int endRow, double extra, bool allCells)
        {
            AutoSizeRows(_gRowHdr, _gCells, startRow, endRow, extra, allCells);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Row.Height"/> of all non-scrollable rows in the specified range 
        /// to fit their content.
        /// </summary>
        /// <param name="startRow">Index of the first row to autosize.</param>
        /// <param name="endRow">Index of the last row to autosize.</param>
        /// <param name="extra">Extra space to add to the height of the rows.</param>
        public void AutoSizeFixedRows(int startRow, int endRow, double extra)
        {
            AutoSizeRows(_gTopLeft, _gColHdr, startRow, endRow, extra, false);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Row.Height"/> of the non-scrollable rows in the specified range 
        /// to fit their content.
        /// </summary>
        /// <param name="startRow">Index of the first row to autosize.</param>
        /// <param name="endRow">Index of the last row to autosize.</param>
        /// <param name="extra">Extra space to add to the height of the rows.</param>
        /// <param name="allCells">Indicates whether to use all cells when determining the row height.</param>
        public void AutoSizeFixedRows(int startRow, int endRow, double extra, bool allCells)
        {
            AutoSizeRows(_gTopLeft, _gColHdr, startRow, endRow, extra, allCells);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Row.Height"/> of a specified row to fit its content.
        /// </summary>
        /// <param name="row">Index of the row to autosize.</param>
        /// <param name="extra">Extra space to add to the height of the rows.</param>
        public void AutoSizeRow(int row, double extra)
        {
            AutoSizeRows(row, row, extra);
        }
        /// <summary>
        /// Adjusts the <see cref="P:C1.WPF.BrateTra.Row.Height"/> of a non-scrollable row to fit its content.
        /// </summary>
        /// <param name="row">Index of the row to autosize.</param>
        /// <param name="extra">Extra space to add to the height of the rows.</param>
        public void AutoSizeFixedRow(int row, double extra)
        {
            AutoSizeFixedRows(row, row, extra);
        }
        void AutoSizeRows(GridPanel p1, GridPanel p2, int startRow, int endRow, double extra, bool allCells)
        {
            // update layout (size of scrollable area must be valid)
            try { this.UpdateLayout(); }
            catch { }

            // switch off rows' measure notifications (to improve performance)
            using (p1.Rows.DeferNotifications())
            {
                // Both panels share the row collection, so setting the height on p1's row also
                // sets it for p2.
                for (int r = startRow; r <= endRow; r++)
                {
                    // get new heights from both panels
                    double h1 = p1.AutoSizeRow(r, extra, allCells);
                    double h2 = p2.AutoSizeRow(r, extra, allCells);
                    double h = Math.Max( h1,  h2);

                    // update only if a valid value was returned
                    if (h > -1)
                    {
                        p1.Rows[r].Height = Math.Max(h1, h2);
                    }
                }
            }
        }
        #endregion

        #region ** layout

        #region ** TreeIndent

        /// <summary>
        /// Gets or sets the indent size of group rows in a hierarchical .
        /// </summary>
        public double TreeIndent
        {
            get { return (double)GetValue(TreeIndentProperty); }
            set { SetValue(TreeIndentProperty, value); }
        }

        #endregion

        #region ** serialization

        /// <summary>
        /// Gets or sets current column layout as a string.
        /// </summary>
        /// <remarks>
        /// This functionality is indended for quickly getting and setting the <see cref="BrateTra"/>
        /// control's layout as an in-memory string.
        /// To read and write the layout as a file or stream, use the <see cref="M:BrateTra.SaveColumnLayout"/> 
        /// and <see cref="M:BrateTra.LoadColumnLayout"/> methods instead.
        /// </remarks>
        public string ColumnLayout
        {
            // The writer indents its output and leaves out the XML declaration, so the string can
            // be stored directly.
            get
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, settings);
                // SaveColumnLayout flushes the writer, so the StringBuilder is complete before it
                // is read.
                SaveColumnLayout(writer);
                return sb.ToString();
            }
            set
            {
                // A null or empty layout string leaves the columns unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    XmlReader reader = XmlReader.Create(new StringReader(value));
                    LoadColumnLayout(reader);
                }
            }
        }
        /// <summary>
        /// Saves the current column layout to the given <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw">The XmlWriter to use for saving the layout.</param>
        public void SaveColumnLayout(XmlWriter xw)
        {
            // The invariant culture keeps saved boolean values the same on every machine.
            CultureInfo ci = CultureInfo.InvariantCulture;
            xw.WriteStartElement("Columns");
            foreach (Column col in this.Columns)
            {
                xw.WriteStartElement("Column");
                // Name attributes are written only when present. LoadColumnLayout tries
                // ColumnName, then BoundPropertyName, then position.
                if (!string.IsNullOrEmpty(col.ColumnName))
                {
                    xw.WriteAttributeString("ColumnName", col.ColumnName);
                }
                if (!string.IsNullOrEmpty(col.BoundPropertyName))
                {
                    xw.WriteAttributeString("BoundPropertyName", col.BoundPropertyName);
                }
                xw.WriteAttributeString("Visible", col.Visible.ToString(ci));
                // GridLength.ToString writes values like "Auto", "2*" or "120", which
                // TryParseGridLength reads back.
                xw.WriteAttributeString("Width", col.Width.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.Flush();
        }
        /// <summary>
        /// Loads column layout from the given <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr">The XmlReader to use for loading.</param>
        public void LoadColumnLayout(XmlReader xr)
        {
            // Notifications are deferred so moving and resizing many columns triggers one layout
            // update.
            using (this.Columns.DeferNotifications())
            {
                // order and display columns that are specified in the layout
                int index = 0;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element && xr.Name == "Column")
                    {
                        // get column to restore
                        Column col = null;
                        string cn = xr.GetAttribute("ColumnName");
                        // Lookup order is ColumnName first, then BoundPropertyName, then the
                        // column at the same position. Layouts saved without names still restore
                        // by order.
                        if (!string.IsNullOrEmpty(cn) && this.Columns.Contains(cn))
                        {
                            col = this.Columns[cn];
                        }
                        else
                        {
                            string bound = xr.GetAttribute("BoundPropertyName");
                            if (!string.IsNullOrEmpty(bound) && this.Columns.Contains(bound))
                            {
                                col = this.Columns[bound];
                            }
                        }

                        if (col == null && index > -1 && index < this.Columns.Count)
                        {
                            col = this.Columns[index];
                        }

                        if (col == null && index > -1 && index < this.Columns.Count)
                        {
                            col = this.Columns[index];
                        }

                        // restore column (if any)
                        if (col != null)
                        {
                            // get/parse visible
                            string visible = xr.GetAttribute("Visible");
                            if (visible != null)
                            {
                                bool v;
                                if (bool.TryParse(visible, out v))
                                {
                                    col.Visible = v;
                                }
                            }

                            // get/parse width
                            string width = xr.GetAttribute("Width");
                            if (width != null)
                            {
                                GridLength gl;
                                if (TryParseGridLength(width, out gl))
                                {
                                    col.Width = gl;
                                }
                            }

                            // position column
                            int oldOrder = this.Columns.IndexOf(col);
                            // The target position is capped at the last column, so a layout with
                            // more entries than the grid has columns does not overflow.
                            int newOrder = Math.Min(index, this.Columns.Count - 1);
                            this.Columns.MoveElement(oldOrder, newOrder);
                            // index advances only when a column was found, so unmatched entries do
                            // not leave gaps in the order.
                            index++;
                        }
                    }
                }
            }
        }
        #endregion

        #region ** ScrollBarVisibility

        /// <summary>
        /// Gets or sets a value that indicates whether a vertical ScrollBar should be displayed.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether a horizontal ScrollBar should be displayed.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether scrolling should be deferred when the user
        /// drags the grid's scrollbar thumb. This feature can improve performance with large grids.
        /// </summary>
        public DeferScrolling DeferScrolling
        {
            get { return (DeferScrolling)GetValue(DeferScrollingProperty); }
            set { SetValue(DeferScrollingProperty, value); }
        }
        #endregion

        #endregion

        #endregion

        #region ** style

        #region ** properties

        #region ** backgrounds
        /// <summary>
        /// Gets or sets a RowBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the row background.
        /// </remarks>
        public Brush RowBackground
        {
            get { return (Brush)GetValue(RowBackgroundProperty); }
            set { SetValue(RowBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets an AlternatingRowBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint alternating row backgrounds.
        /// This property is ignored when the <see cref="RowBackground"/> property is set.
        /// </remarks>
        public Brush AlternatingRowBackground
        {
            get { return (Brush)GetValue(AlternatingRowBackgroundProperty); }
            set { SetValue(AlternatingRowBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a GridLinesBrush value.
        /// </summary>
        /// <remarks>
        /// Brush used by the grid to draw grid lines.
        /// When value of these properties are equal to Null, standard background resource is used.
        /// </remarks>
        public Brush GridLinesBrush
        {
            get { return (Brush)GetValue(GridLinesBrushProperty); }
            set { SetValue(GridLinesBrushProperty, value); }
        }
        /// <summary>
        /// Gets or sets a FrozenLinesBrush value.
        /// </summary>
        /// <remarks>
        /// Brush used to draw lines between frozen and non-frozen sections of the grid.
        /// </remarks>
        public Brush FrozenLinesBrush
        {
            get { return (Brush)GetValue(FrozenLinesBrushProperty); }
            set { SetValue(FrozenLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a HeaderGridLinesBrush value.
        /// </summary>
        /// <remarks>
        /// Brush used by the grid to draw grid lines in the row/column header.
        /// When value of these properties are equal to Null, standard background resource is used.
        /// </remarks>
        public Brush HeaderGridLinesBrush
        {
            get { return (Brush)GetValue(HeaderGridLinesBrushProperty); }
            set { SetValue(HeaderGridLinesBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a HeaderFontWeight value.
        /// </summary>
        /// <remarks>
        /// Works only if value is not Null.
        /// When value is Null then Row/Column headers font weight value will be the same as grid FontWeight.
        /// </remarks>
        [DefaultValue((string)null)]
        [TypeConverter(typeof(NullableObjectConverter<FontWeight>))]
        public FontWeight? HeaderFontWeight
        {
            get { return (FontWeight?)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a ColumnHeaderBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the column header background.
        /// When value of these properties are equal to Null, standard background resource is used.
        /// </remarks>
        public Brush ColumnHeaderBackground
        {
            get { return (Brush)GetValue(ColumnHeaderBackgroundProperty); }
            set { SetValue(ColumnHeaderBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a ColumnHeaderForeground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the column header foreground.
        /// When value of these properties are equal to Null, standard background resource is used.
        /// </remarks>
        public Brush ColumnHeaderForeground
        {
            get { return (Brush)GetValue(ColumnHeaderForegroundProperty); }
            set { SetValue(ColumnHeaderForegroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a RowHeaderBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the row header background.
        /// When value of these properties are equal to Null, standard background resource is used.
        /// </remarks>
        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a RowHeaderForeground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the row header foreground.
        /// When value of these properties are equal to Null, standard background resource is used.
        /// </remarks>
        public Brush RowHeaderForeground
        {
            get { return (Brush)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a ColumnHeaderSelectedBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the column header when it is selected.
        /// </remarks>
        public Brush ColumnHeaderSelectedBackground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedBackgroundProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a RowHeaderSelectedBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the row header when it is selected.
        /// </remarks>
        public Brush RowHeaderSelectedBackground
        {
            get { return (Brush)GetValue(RowHeaderSelectedBackgroundProperty); }
            set { SetValue(RowHeaderSelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a TopLeftCellBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the top left cell (only valid when <see cref="RowHeaders"/> and <see cref="ColumnHeaders"/> are visible).
        /// </remarks>
        public Brush TopLeftCellBackground
        {
            get { return (Brush)GetValue(TopLeftCellBackgroundProperty); }
            set { SetValue(TopLeftCellBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a BottomRightCellBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the bottom right cell (only valid when <see cref="RowHeaders"/> and <see cref="ColumnFooters"/> are visible).
        /// </remarks>
        public Brush BottomRightCellBackground
        {
            get { return (Brush)GetValue(BottomRightCellBackgroundProperty); }
            set { SetValue(BottomRightCellBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a GroupRowBackground value.
        /// </summary>
        /// <remarks>
        /// <para>Brush used to paint the background in rows used as group headers.</para>
        /// <para>If not set, a default gray brush is used.</para>
        /// </remarks>
        public Brush GroupRowBackground
        {
            get { return (Brush)GetValue(GroupRowBackgroundProperty); }
            set { SetValue(GroupRowBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a GroupRowForeground value.
        /// </summary>
        /// <remarks>
        /// <para>Brush used to paint the foreground in rows used as group headers.</para>
        /// <para>If not set, the control's Foreground is used.</para>
        /// </remarks>
        public Brush GroupRowForeground
        {
            get { return (Brush)GetValue(GroupRowForegroundProperty); }
            set { SetValue(GroupRowForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a CursorBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the background on the cell that has the cursor.
        /// </remarks>
        public Brush CursorBackground
        {
            get { return (Brush)GetValue(CursorBackgroundProperty); }
            set { SetValue(CursorBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a CursorForeground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the foreground on the cell that has the cursor.
        /// </remarks>
        public Brush CursorForeground
        {
            get { return (Brush)GetValue(CursorForegroundProperty); }
            set { SetValue(CursorForegroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a SelectionBackground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the background on the selected cells.
        /// </remarks>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a SelectionForeground value.
        /// </summary>
        /// <remarks>
        /// Brush used to paint the foreground on the selected cells.
        /// </remarks>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a EditorBackground value.
        /// </summary>
        /// <remarks>
        /// Background brush of cell editor.
        /// </remarks>
        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }
        /// <summary>
        /// Gets or sets a EditorForeground value.
        /// </summary>
        /// <remarks>
        /// Foreground brush of cell editor.
        /// </remarks>
        public Brush EditorForeground
        {
            get { return (Brush)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }
        #endregion

        #region ** CellFactory

        /// <summary>
        /// Gets or sets the cell factory for this flexgrid.
        /// </summary>
        /// <value>
        /// The cell factory.
        /// </value>
        public ICellFactory CellFactory
        {
            get { return _cellFactory; }
            set 
            {
                if (_cellFactory != value)
                {
                    _cellFactory = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the cell factory in use, which is the default one when <see cref="CellFactory"/> is not set.
        /// </summary>
        public ICellFactory GetCellFactory()
        {
            return _cellFactory == null
                ? _defaultCellFactory
                : _cellFactory;
        }

        #endregion

        #region ** MergeManager

        /// <summary>
        /// Gets or sets an object that specifies the merging behavior of adjacent cells containing the same content.
        /// </summary>
        /// <remarks>
        /// The <b>MergeManager</b> property provides a way to specify the merging behavior of adjacent cells containing the same content. Assign the MergeManager property to a custom MergeManager object that implements the IMergeManager interface to determine the behavior.
        ///</remarks>
        public IMergeManager MergeManager
        {
            get { return _mergeManager; }
            set 
            {
                if (value != _mergeManager)
                {
                    _mergeManager = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region ** GroupHeaderConverter

        /// <summary>
        /// Gets or sets a GroupHeaderConverter value.
        /// </summary>
        /// <remarks>
        /// GroupHeaderConverter is used to convert GroupHeader.
        ///</remarks>
        public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        internal IValueConverter GetGroupHeaderConverter()
        {
            if (GroupHeaderConverter != null)
                return GroupHeaderConverter;
            return _defaultGroupHeaderConverter;
        }

        #endregion

        #endregion

        #endregion

        #region ** provide indexed access
        /// <summary>
        /// Provides access to the <see cref="BrateTra"/> cells by using a single index.
        /// </summary>
        /// <param name="row">Index of row to retrieve.</param>
        /// <param name="col">Index of column to retrieve.</param>
        /// <returns>The object stored in the specified cell.</returns>
        public virtual object this[int row, Column col]
        {
            get { return _gCells[row, col]; }
            set { _gCells[row, col] = value; }
        }
        /// <summary>
        /// Provides access to the <see cref="BrateTra"/> cells by using two-dimensional indexes.
        /// </summary>
        /// <param name="row">Index of row to retrieve.</param>
        /// <param name="col">Index of column to retrieve.</param>
        /// <returns>The object stored in the specified cell.</returns>
        public object this[int row, int col]
        {
            get { return this[row, Columns[col]]; }
            set { this[row, Columns[col]] = value; }
        }
        /// <summary>
        /// Provides access to the <see cref="BrateTra"/> cells by using two-dimensional indexes.
        /// </summary>
        /// <param name="row">Index of row to retrieve.</param>
        /// <param name="colName">Name of column to retrieve.</param>
        /// <returns>The object stored in the specified cell.</returns>
        public object this[int row, string colName]
        {
            get { return this[row, Columns[colName]]; }
            set { this[row, Columns[colName]] = value; }
        }

        #endregion

        #region ** clip

        /// <summary>
        /// Copies the current selection onto the clipboard.
        /// </summary>
        public virtual void Copy()
        {
            // A null or empty string leaves the clipboard unchanged.
            string txt = GetClipString(ClipboardCopyMode);
            if (!String.IsNullOrEmpty(txt))
            {
                try
                {
                    // Clipboard access can throw, for example when another process holds the
                    // clipboard. Errors are ignored.
                    System.Windows.Clipboard.SetText(txt);
                }
                catch
                {
                    // ignore (must always run in full-trust, will always work in sandbox)
                }
            }
        }

        /// <summary>
        /// Pastes the contents of the clipboard into the grid.
        /// </summary>
        public virtual void Paste()
        {
            try
            {
                // A clipboard read failure leaves the grid unchanged.
                string text = System.Windows.Clipboard.GetText();
                SetClipString(text, Selection, ClipboardPasteMode);
            }
            catch
            {
                // ignore (must always run in full-trust, will always work in sandbox)
            }
        }
        /// <summary>
        /// Gets the contents of the current selection as a clipboard string.
        /// </summary>
        /// <param name="copyMode">Indicates whether to include headers.</param>
        public string GetClipString(ClipboardCopyMode copyMode)
        {
            // The true flag means whole selected rows or columns and row selection modes widen the
            // copied range.
            return GetClipString(this.Selection, copyMode, true);
        }
        /// <summary>
        /// Gets the contents of the specified <see cref="CellRange"/> as a clipboard string.
        /// </summary>
        /// <param name="rng">The cell range to copy.</param>
        /// <param name="copyMode">Indicates whether to include headers.</param>
        public string GetClipString(CellRange rng, ClipboardCopyMode copyMode)
        {
            return GetClipString(rng, copyMode, false);
        }
        /// <summary>
        /// Pastes text from the clipboard into the specified range.
        /// </summary>
        /// <param name="text">The text to paste.</param>
        /// <param name="rng">The cell range that will receive the pasted text.</param>
        /// <param name="copyMode">Indicates whether the text includes headers.</param>
        public void SetClipString(string text, CellRange rng, ClipboardCopyMode copyMode)
        {
            // normalize newlines
            text = text.Replace("\r\n", "\r");
            if (text.Length > 0 && text[text.Length - 1] == '\r')
            {
                text = text.Substring(0, text.Length - 1);
            }

            // expand text if we're excluding headers and pasting multiple cells
            if (ClipboardPasteMode == ClipboardCopyMode.ExcludeHeader && !rng.IsSingleCell)
            {
                // Only visible rows and columns are counted, because hidden ones are skipped
                // during the paste.
                int dstRows = this.Rows.Where(x => x.Index >= rng.TopRow && x.Index <= rng.BottomRow && x.Visible).ToList().Count;
                int dstCols = this.Columns.Where(x => x.Index >= rng.LeftColumn && x.Index <= rng.RightColumn && x.Visible).ToList().Count;
                text = ExpandClipString(text, dstRows, dstCols);
            }

            // parse clip
            int rowIndex = rng.TopRow;
            int colIndex = rng.LeftColumn;
            // The range starts as the top-left cell and grows as rows and columns are written. It
            // becomes the selection afterwards.
            rng = new CellRange(rowIndex, colIndex);
            // Lines are split on both CR and LF, so text with bare LF line breaks also pastes row
            // by row.
            string[] lines = text.Split(new char[] { '\r', '\n' }); // paste includes row delimiter

            // use headers?
            int firstLine = 0;
            int startColIndex = 0;
            // Header lines and columns in the text are skipped instead of being written into
            // cells.
            switch (copyMode)
            {
                case ClipboardCopyMode.IncludeAllHeaders:
                    firstLine = startColIndex = 1;
                    break;
                case ClipboardCopyMode.IncludeColumnHeaders:
                    firstLine = 1;
                    break;
                case ClipboardCopyMode.IncludeRowHeaders:
                    startColIndex = 1;
                    break;
            }

            // update grid
            for (int i = firstLine; i < lines.Length && rowIndex < this.Rows.Count; i++, rowIndex++)
            {
                Row row = this.Rows[rowIndex];
                rng.Row2 = rowIndex;

                // skip hidden rows
                if (!row.Visible)
                {
                    // A hidden row takes no line, so the line index is stepped back and the same
                    // line goes to the next visible row.
                    i--; // undo loop advancement
                    continue;
                }

                string txt = lines[i];
                string[] cells = txt.Split(new char[] { '\t' }); // paste includes column delimiter
                colIndex = rng.LeftColumn;
                // Pasting stops at the last grid column. Extra values are dropped.
                for (int j = startColIndex; j < cells.Length && colIndex < this.Columns.Count; j++, colIndex++)
                {
                    Column col = this.Columns[colIndex];
                    rng.Column2 = Math.Max(rng.Column2, colIndex);

                    // skip invisible & read-only columns
                    if (!col.Visible)
                    {
                        // A hidden column takes no value, so the same value goes to the next
                        // visible column.
                        j--; // undo loop advancement
                        continue;
                    }
                    else if (IsReadOnly || row.IsReadOnly || col.IsReadOnly)
                    {
                        // Unlike hidden columns, a read-only cell still takes its value position.
                        // The value is discarded and the next column gets the next value.
                        continue;
                    }

                    // set cell content
                    CellRange rngEdit = new CellRange(rowIndex, colIndex);
                    CellEditEventArgs e = new CellEditEventArgs(this.Cells, rngEdit, null, false);
                    // BeginningEdit handlers can cancel the paste into this cell.
                    OnBeginningEdit(e);
                    if (!e.Cancel)
                    {
                        object o = cells[j];
                        try
                        {
                            // A value that fails conversion is ignored. CellEditEnded is still
                            // raised for that cell.
                            this[rowIndex, colIndex] = o;
                            UpdateAggregates(col, false);
                        }
                        catch
                        {
                        }
                        OnCellEditEnded(e);
                    }
                }
            }
            this.Selection = rng;

            // update column aggregates
            for (int col = rng.LeftColumn; col <= rng.RightColumn; col++)
            {
                this.UpdateAggregates(this.Columns[col], false);
            }
        }
        static string ExpandClipString(string txt, int dstRows, int dstCols)
        {
            // must have text
            if (String.IsNullOrEmpty(txt))
                return txt;

            // split lines and cells
            var lines = txt.Split(new char[] { '\r', '\n' });
            int srcRows = lines.Length;
            int srcCols = 0;
            List<string[]> cells = new List<string[]>();
            for (int r = 0; r < srcRows; r++)
            {
                var aCells = lines[r].Split('\t');
                cells.Add(aCells);
                // The first two lines may differ in cell count because the first may be headers.
                // From the third line on, a mismatch returns the text unchanged.
                if (r > 1 && aCells.Length != srcCols) // first line may be headers, not enforcing equal columns
                    return txt;
                srcCols = aCells.Length;
            }

            // expand
            if (dstRows > 1 || dstCols > 1)
            {
                if (dstRows == 1)
                    dstRows = srcRows;
                if (dstCols == 1)
                    dstCols = srcCols;
                if (dstCols % srcCols == 0 && dstRows % srcRows == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int r = 0; r < dstRows; r++)
                    {
                        for (int c = 0; c < dstCols; c++)
                        {
                            // Rebuilt rows are joined with LF, which SetClipString then splits on.
                            if (r > 0 && c == 0)
                                sb.Append('\n');
                            if (c > 0)
                                sb.Append('\t');
                            sb.Append(cells[r % srcRows][c % srcCols]);
                        }
                    }
                    return sb.ToString();
                }
            }

            // return original string without changes
            return txt;
        }
        #endregion

        #region ** editing

        /// <summary>
        /// Starts editing the current cell.
        /// </summary>
        /// <param name="fullEdit"><b>True</b> to select all the text in the cell editor, or <b>false</b> to put the caret at the end of the text.</param>
        /// <returns><b>False</b> if the grid does not allow editing the current cell, or the attempt to finish editing was unsuccessful.</returns>
        public bool StartEditing(bool fullEdit)
        {
            // With no valid selection there is no current cell to edit.
            if (!IsRangeValid(Selection))
                return false;
            return _editHandler.StartEditing(fullEdit, Selection.Row, Selection.Column);
        }
        /// <summary>
        /// Starts editing the specified cell.
        /// </summary>
        /// <param name="fullEdit"><b>True</b> to select all the text in the cell editor, or <b>false</b> to put the caret at the end of the text.</param>
        /// <param name="row">Index of the row to be edited.</param>
        /// <param name="col">Index of the column to be edited.</param>
        /// <returns><b>False</b> if the grid does not allow editing the current cell, or the attempt to finish editing was unsuccessful.</returns>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            return _editHandler.StartEditing(fullEdit, row, col);
        }
        /// <summary>
        /// Finishes editing the current cell, committing any changes.
        /// </summary>
        /// <returns><b>False</b> if there is an error committing the new value.</returns>
        public bool FinishEditing()
        {
            return FinishEditing(false);
        }
        /// <summary>
        /// Finishes editing the current cell.
        /// </summary>
        /// <param name="cancel">Indicates whether pending changes should be canceled rather than committed.</param>
        /// <returns><b>False</b> if the attempt to finish editing was unsuccessful.</returns>
        public bool FinishEditing(bool cancel)
        {
            // Focus is restored afterwards if committing the edit took it out of the grid, for
            // example when the editor element is removed.
            bool focused = Util.Util.ContainsFocus(this);
            bool ok = _editHandler.FinishEditing(cancel);
            if (focused && !Util.Util.ContainsFocus(this))
            {
                Util.Util.SetFocus(this);
            }
            return ok;
        }
        /// <summary>
        /// Gets a reference to the currently active cell editor, or null if no cell is active.
        /// </summary>
        public FrameworkElement ActiveEditor
        {
            get { return _editHandler.ActiveEditor; }
        }
        /// <summary>
        /// Gets the <see cref="CellRange"/> of the cell being currently edited, or None if the grid has no cell in edit mode.
        /// </summary>
        public CellRange EditorRange
        {
            get { return _editHandler.EditorRange; }
        }
        #endregion

        #region ** internal

        internal bool IsCommitting { get; set; }
        internal bool IsMouseDown
        {
            get { return _mouseHandler.IsMouseDown; }
        }

        internal bool EnterKeyHandled { get; set; }
        
        internal bool EditCanceled { get; set; }

        internal bool AllowEditing(int row, int col)
        {
            return _editHandler.AllowEditing(row, col);
        }
        #endregion
    }
}
