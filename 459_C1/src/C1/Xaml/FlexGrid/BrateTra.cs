using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;

using C1.Util;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a control that displays data in a grid.
    /// BrateTra highlights the selection using the <see cref="SelectionBackground"/> and the <see cref="SelectionForeground"/>
    /// property values.
    /// BrateTra defines the visual appearance of the cursor cell using 
    /// the <see cref="CursorBackground"/> and <see cref="CursorForeground"/>
    /// properties.
    /// Functional areas of BrateTra, such as Cells, RowHeaders, ColumnHeaders, and TopLeftCells are split into separate
    /// panels, each controlled by a separate instance of GridPanel.
    /// </summary>
    [TemplatePart(Name = "_scrollViewer", Type = typeof(ScrollViewer))]
    public partial class BrateTra : Control
    {
        internal enum PanelType
        {
            Others,
            ResizePanel
        }
        #region Automation Peer Factory

        internal static class AutomationPeerFactory
        {
            private static Assembly asm;
            private static bool triedToLoad;

            /// <summary>
            /// Finds a UI Automation peer class in a separate assembly by reflection. When that
            /// assembly or class is missing, null is returned and the caller falls back to the
            /// default peer.
            /// </summary>
            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
            {
                AutomationPeer peer = null;

                // The owner's assembly-qualified name is split at commas. Part 0 is the type name,
                // which is replaced here; parts 2 to 4 are version, culture and public key token,
                // which are reused so the loaded assembly matches the owner's version and key.
                string[] asmParts = ownerType.AssemblyQualifiedName.Split(',');
                var targetNamespace = "";
                targetNamespace = "C1.Xaml.Automation";
                asmParts[0] = targetNamespace ?? "";
                string asmName;
                // The assembly load is tried only once per process, even if it fails. Later calls
                // either use the cached assembly or return null without trying again.
                if (!triedToLoad)
                {
                    triedToLoad = true;
                    asmName = String.Join(", ", new[] { asmParts[0], asmParts[2], asmParts[3], asmParts[4] });
                    try
                    {
                        asm = System.Reflection.Assembly.Load(new AssemblyName(asmName));
                    }
                    catch
                    {
                        return peer;
                    }
                }

                if (asm == null)
                    return null;

                // The peer class name is built from the owner type name with an "AutomationPeer"
                // suffix in the automation namespace.
                string asmClass = String.Format("{0}.{1}AutomationPeer", targetNamespace, ownerType.Name);
                Type type = asm.GetType(asmClass);
                if (type == null)
                    return peer;

                try
                {
                    // The peer type needs a constructor that takes the owner. If construction
                    // throws, the error is swallowed and null is returned.
                    peer = Activator.CreateInstance(type, peerOwner) as AutomationPeer;
                }
                catch
                {
                }

                return peer;
            }

            /// <summary>
            /// Same lookup as above, but the peer class name comes from the given name instead of
            /// the owner type name.
            /// </summary>
            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, string ownerTypeName)
            {
                AutomationPeer peer = null;

                string[] asmParts = ownerType.AssemblyQualifiedName.Split(',');
                var targetNamespace = "";

                targetNamespace = "C1.Xaml.Automation";
                asmParts[0] = targetNamespace ?? "";
                string asmName;
                if (!triedToLoad)
                {

                    triedToLoad = true;
                    asmName = String.Join(", ", new[] { asmParts[0], asmParts[2], asmParts[3], asmParts[4] });
                    try
                    {
                        asm = System.Reflection.Assembly.Load(new AssemblyName(asmName));
                    }
                    catch
                    {
                        return peer;
                    }

                }

                if (asm == null)
                    return null;

                string asmClass = String.Format("{0}.{1}AutomationPeer", targetNamespace, ownerTypeName);
                Type type = asm.GetType(asmClass);
                if (type == null)
                    return peer;

                try
                {
                    peer = Activator.CreateInstance(type, peerOwner) as AutomationPeer;
                }
                catch
                {
                }

                return peer;
            }
        }

        #endregion

#region Fields

        const int ROWHEIGHT = 22;
        const int COLWIDTH =  90;
        const double FROZEN_LINE_WIDTH = 0.5;
        static ICellFactory _defaultCellFactory = new CellFactory();
        static IValueConverter _defaultGroupHeaderConverter = new GroupHeaderConverter();

        private AutomationPeer _peer;
        
        internal static Point _ptEmpty = new Point(0, 0);
        internal bool isPrinting;
        internal CellRange printCellRange;
        internal Rect printRect;

        private ScrollViewer _scrollViewer;
        private Ellipse _topAdorner;
        private Ellipse _bottomAdorner;
        private Brush _lastForeground;

        // flexgrid panels
        GridPanel _gColHdr, _gRowHdr, _gCells, _gTopLeft;
        FrameworkElement _botRight;
        Canvas _canvas;
        Rectangle _marquee;
        Line _lnFX, _lnFY;

        // business
        ICollectionView _view;
        MouseHandler _mouseHandler;
        SelectionHandler _selHandler;
        internal EditHandler _editHandler;
        ICellFactory _cellFactory;
        IMergeManager _mergeManager;
        IValueConverter _defaultColumnValueConverter;
        Dictionary<string, CustomPropertyInfo> _props;
        Type _itemType;
        bool _groupsDirty, _updatingSelection, _restoringState;
        SellaRex _errorStyle;
        CultureInfo _ci;
        AddNewHandler _addNewHandler;
        string _lang;
        KeyboardHandler _kbdHandler;
        bool _isLoadingMoreItems;

        // bound non-flat items source
        PropertyInfo _piChildItems;
        List<INotifyCollectionChanged> _nccChildren;

        // phase zero callback
        public event TypedEventHandler<BrateTra, CellContentChangingEventArgs> CellContentChanging;

        // visible range
        int _firstRow, _lastRow, _firstColumn, _lastColumn;
        double _augmentLength;

        // printing
        int _maxPages;
        Thickness _margin;
        ScaleMode _scaleMode;
        double _zoom;
        string _docName;
        List<FrameworkElement> _pages;
#endregion

        #region Automation Peer

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once and cached. If none can be found, the base peer is returned
            // but is not cached, so the lookup runs again on the next request.
            if (_peer == null)
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(BrateTra));

            if (_peer == null)
                return base.OnCreateAutomationPeer();

            return _peer;

        }
        #endregion

        #region Viewport

        internal TypedEventHandler<BrateTra, CellContentChangingEventArgs> GetPhaseZeroCallback()
        {
            return CellContentChanging;
        }

        void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateViewRange();
        }

        void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            UpdateStarSizes();
            UpdateViewRange();
        }

        void OnScrollViewerViewChanging(object sender, ScrollViewerViewChangingEventArgs e)
        {
            OnScrollPositionChanging(EventArgs.Empty);
            // Both the next and the final view are computed. The next view decides which cells are
            // created now, and the final view decides whether more items are loaded once scrolling
            // stops.
            var nextViewport = Get2DViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);
            var finalViewport = Get2DViewport(e.FinalView.HorizontalOffset, e.FinalView.VerticalOffset, e.FinalView.ZoomFactor);
            UpdateViewport(nextViewport, finalViewport);
        }

        void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            OnScrollPositionChanged(EventArgs.Empty);
        }

        // get the visible cells area in unzoomed coordinates (excluding headers)
        Rect Get2DViewport(double horizontalOffset, double verticalOffset, float zoomFactor)
        {
            // Viewport sizes are divided by the zoom factor and the header size is removed, so the
            // result is in content units that match row and column positions. Max(0, ...) keeps
            // the size from going negative when the headers are wider or taller than the viewport.
            double width = Math.Max(0, _scrollViewer.ViewportWidth / zoomFactor - (_scrollViewer.LeftHeader as FrameworkElement).ActualWidth);
            double height = Math.Max(0, _scrollViewer.ViewportHeight / zoomFactor - (_scrollViewer.TopHeader as FrameworkElement).ActualHeight);
            double top = verticalOffset / zoomFactor;
            double left = horizontalOffset / zoomFactor;
            return new Rect(left, top, width, height);
        }

        internal void UpdateViewRange()
        {
            if (_scrollViewer != null)
            {
                var viewport = Get2DViewport(_scrollViewer.HorizontalOffset, _scrollViewer.VerticalOffset, _scrollViewer.ZoomFactor);
                UpdateViewport(viewport, viewport);
            }
        }

        void UpdateViewport(Rect viewport, Rect finalViewport)
        {
            // get the visible rows and columns
            CalculateBoundaries(AugmentViewport(viewport, _augmentLength), Rows.Count, Columns.Count, out _firstRow, out _lastRow, out _firstColumn, out _lastColumn);

            // update the header panels
            _gTopLeft.UpdateViewRange(new CellRange(0, 0, _gTopLeft.Rows.Count, _gTopLeft.Columns.Count));
            _gColHdr.UpdateViewRange(new CellRange(0, _firstColumn, _gColHdr.Rows.Count, _lastColumn));
            _gRowHdr.UpdateViewRange(new CellRange(_firstRow, 0, _lastRow, _gRowHdr.Columns.Count));

            // print images show the print range
            if (isPrinting && printCellRange != CellRange.Empty)
            {
                _firstRow = printCellRange.Row;
                _lastRow = printCellRange.Row2;
                _firstColumn = printCellRange.Column;
                _lastColumn = printCellRange.Column2;
            }
            _gCells.UpdateViewRange(new CellRange(_firstRow, _firstColumn, _lastRow, _lastColumn));

            // load more items when scrolled to the end of the data
            if (_view != null)
            {
                // The content height is converted to unzoomed units and the column header height
                // is removed, so it can be compared with the viewport, which uses the same
                // coordinates. With an extent of 1000, zoom 2 and a 30 pixel header, this gives
                // 470.
                double extentHeight = Math.Max(0, _scrollViewer.ExtentHeight / _scrollViewer.ZoomFactor - (_scrollViewer.TopHeader as FrameworkElement).ActualHeight);
                // More items load only when the final viewport reaches the bottom of the data, the
                // scroll viewer has a real height, the view reports more items, and no load is
                // running yet. A collapsed viewer has zero height and would otherwise keep
                // requesting items.
                if (finalViewport.Bottom >= extentHeight && _scrollViewer.ViewportHeight > 0 && _view.HasMoreItems && !_isLoadingMoreItems)
                {
                    // Setting this flag before the async call keeps later view-change events from
                    // starting a second load while this one runs.
                    _isLoadingMoreItems = true;
                    // Requests at least one item even when the visible range is a single row or
                    // empty, because a count of zero would load nothing and the grid would never
                    // fill. With rows 40 to 55 visible it asks for 15 more items.
                    uint count = (uint)Math.Max(1, _lastRow - _firstRow);
                    var task = _view.LoadMoreItemsAsync(count).AsTask();
                    // The continuation runs on the UI synchronization context, so the flag is
                    // cleared on the same thread that reads it. It is cleared whether the load
                    // succeeded or failed, so a failed load does not block later loads.
                    task.ContinueWith(t =>
                    {
                        _isLoadingMoreItems = false;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// First indexes are kept at 0 or more. Last indexes can be -1, so an empty grid gives an
        /// empty range such as 0 to -1 rather than a row that does not exist.
        /// </summary>
        void CalculateBoundaries(Rect viewport, int rowsCount, int columnsCount, out int firstRow, out int lastRow, out int firstColumn, out int lastColumn)
        {
            firstColumn = Math.Max(0, Math.Min(columnsCount - 1, Columns.GetItemAt(viewport.Left)));
            lastColumn = Math.Max(-1, Math.Min(columnsCount - 1, Columns.GetItemAt(viewport.Left + viewport.Width)));
            firstRow = Math.Max(0, Math.Min(rowsCount - 1, Rows.GetItemAt(viewport.Top)));
            lastRow = Math.Max(-1, Math.Min(rowsCount - 1, Rows.GetItemAt(viewport.Top + viewport.Height)));
        }

        // extend the viewport so cells just outside the view are ready when scrolling
        Rect AugmentViewport(Rect viewport, double augmentLength)
        {
            // When the viewport starts at the current scroll offset, only half the margin is added
            // on that axis. Otherwise a scroll is coming and the full margin is added. With a
            // margin of 100 this is 50 or 100 on each side.
            double dx = viewport.X == _scrollViewer.HorizontalOffset ? augmentLength / 2 : augmentLength;
            double dy = viewport.Y == _scrollViewer.VerticalOffset ? augmentLength / 2 : augmentLength;
            // The left and top edges are clamped at zero. The width and height still grow by twice
            // the margin, so the right and bottom edges can reach past the content.
            return new Rect(Math.Max(0, viewport.Left - dx), Math.Max(0, viewport.Top - dy), viewport.Width + 2 * dx, viewport.Height + 2 * dy);
        }

        void UpdateHeadersVisibility()
        {
            _gRowHdr.Visibility = (HeadersVisibility & HeadersVisibility.Row) != 0 ? Visibility.Visible : Visibility.Collapsed;
            _gColHdr.Visibility = (HeadersVisibility & HeadersVisibility.Column) != 0 ? Visibility.Visible : Visibility.Collapsed;
            _gTopLeft.Visibility = HeadersVisibility == HeadersVisibility.All ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region Properties

        #region internal

        private void ApplyTopBottomAdornerStyle()
        {
                       
            Binding strokeBinding = new Binding()
            {
                Path = new PropertyPath("Stroke"),
                Source = Marquee
            };

            Binding fillBinding = new Binding()
            {
                Path = new PropertyPath("SelectionAdornerFill"),
                Source = this
            };

            var adornerStyle = new Style(typeof(Ellipse));
            adornerStyle.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Left));
            adornerStyle.Setters.Add(new Setter(VerticalAlignmentProperty, VerticalAlignment.Top));
            adornerStyle.Setters.Add(new Setter(WidthProperty, 20));
            adornerStyle.Setters.Add(new Setter(HeightProperty, 20));
            adornerStyle.Setters.Add(new Setter(Shape.StrokeThicknessProperty, 3));
            _topAdorner.Style = adornerStyle;
            _topAdorner.SetBinding(Shape.StrokeProperty, strokeBinding);
            _topAdorner.SetBinding(Shape.FillProperty, fillBinding);


            _bottomAdorner.Style = adornerStyle;
            _bottomAdorner.SetBinding(Shape.StrokeProperty, strokeBinding);
            _bottomAdorner.SetBinding(Shape.FillProperty, fillBinding);
        }

        public Brush SelectionAdornerFill { get { return (Brush)GetValue(SelectionAdornerFillProperty); } set { SetValue(SelectionAdornerFillProperty, value); } }
        public static readonly DependencyProperty SelectionAdornerFillProperty =
            Register("SelectionAdornerFill", typeof(Brush), true);


        internal ScrollViewer ScrollViewer
        {
            get { return _scrollViewer; }
        }

        internal Canvas AdornerLayer
        {
            get { return _canvas; }
        }

        internal Ellipse TopAdorner
        {
            get { return _topAdorner; }
        }

        internal Ellipse BottomAdorner
        {
            get { return _bottomAdorner; }
        }

        /// <summary>
        /// Apply Visibility on Resize Area Panel
        /// </summary>
        /// <param name="selectedColumn">selected column</param>
        /// <param name="oldSelectedColumn">old selected column</param>
        internal void UpdateResizeArea(int oldSelectedColumn, int selectedColumn, bool isTouchMode)
        {
            foreach (var child in ColumnHeaders.Children)
            {
                Border headerSubItem = child as Border;

                if (headerSubItem != null)
                {
                    CellRange position = new CellRange(headerSubItem);

                    if (headerSubItem.Child != null)
                    {
                        // Get Child Item of the Grid
                        Grid container = headerSubItem.Child as Grid;
                        FrameworkElement resizePanel = GetResizePanel(container);

                        // The resize panel is shown only on the last column header row, for the
                        // selected column, and only in touch mode. Leaving touch mode hides every
                        // resize panel, and in touch mode only the previously selected column's
                        // panel is hidden.
                        if (position.Column == selectedColumn && position.Row == ColumnHeaders.Rows.Count - 1 && isTouchMode != false)
                        {
                            if (resizePanel != null)
                            {
                                resizePanel.Visibility = Visibility.Visible;
                            }
                        }
                        else if (position.Column == oldSelectedColumn || isTouchMode == false)
                        {
                            if (resizePanel != null)
                            {
                                resizePanel.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
        }

        private FrameworkElement GetResizePanel(Grid container)
        {
            if (container != null)
            {
                foreach (UIElement item in container.Children)
                {
                    FrameworkElement child = item as FrameworkElement;
                    // A resize panel must sit in the last column of the header's Grid and be
                    // tagged ResizePanel. Any other tag value is ignored.
                    if (child != null && Grid.GetColumn(child) == container.ColumnDefinitions.Count - 1)
                    {
                        if (child.Tag != null && (PanelType)child.Tag == PanelType.ResizePanel)
                        {
                            return child;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Update Adorner Top and Left Point
        /// </summary>
        internal void UpdateAdornerLocation()
        {
            // Handles are positioned only when both are in the adorner layer and the selection
            // lies inside the current rows and columns.
            if (AdornerLayer.Children.Contains(TopAdorner) && AdornerLayer.Children.Contains(BottomAdorner) && IsRangeValid(Selection))
            {
                CellRange selection = _selHandler.AdjustSelection(Selection, false);
                Rect cellRect = GetSelectionCellRect(selection);

                // Handles are centred on the selection edge. On the first row the top handle is
                // moved down so it stays inside the grid, and on the last row the bottom handle is
                // moved up by its full height for the same reason.
                double topCoordinate  = Selection.TopRow != 0 ? cellRect.Top - TopAdorner.Height / 2 : cellRect.Top;
                double bottomCoordinate = Selection.BottomRow != Rows.Count - 1 ? cellRect.Bottom - BottomAdorner.Height / 2 : cellRect.Bottom - BottomAdorner.Height;

                if (SelectionMode == FlexGrid.SelectionMode.CellRange)
                {
                    double leftCoordinate = Selection.LeftColumn != 0 ? cellRect.Left - TopAdorner.Width / 2 : cellRect.Left;
                    double rightCoordinate = Selection.RightColumn != Columns.Count - 1 ? cellRect.Right - BottomAdorner.Width / 2 : cellRect.Right - BottomAdorner.Width;

                    ApplyAdornersLocation(leftCoordinate, topCoordinate, rightCoordinate, bottomCoordinate);
                }
                else if (SelectionMode == FlexGrid.SelectionMode.RowRange)
                {
                    // In row-range mode only the vertical positions are changed, and they come
                    // from row positions instead of the merged cell rectangle. The horizontal
                    // positions from earlier calls stay in place.
                    topCoordinate = Selection.TopRow != 0 ? Rows[Selection.TopRow].Position - TopAdorner.Height : Rows[Selection.TopRow].Position;
                    bottomCoordinate = Selection.BottomRow != Rows.Count - 1 ? Rows[Selection.BottomRow].Bottom : Rows[Selection.BottomRow].Bottom - BottomAdorner.Height;

                    TopAdorner.SetValue(Canvas.TopProperty, topCoordinate);
                    BottomAdorner.SetValue(Canvas.TopProperty, bottomCoordinate);                  
                }
            }
        }

        internal GroupRow FindParentGroup(CellRange rng, int topRow)
        {
            if (IsRangeValid(rng))
            {
                // Walks upward from the top row of the range and stops at topRow. It returns the
                // nearest group row at or above the range, or null if there is none.
                for (int row = rng.TopRow; row >= topRow; row--)
                {
                    var gr = Rows[row] as GroupRow;
                    if (gr != null)
                        return gr;
                }
            }
            return null;
        }

        internal void ApplyAdornersLocation(double topAdornerLeft, double topAdnornerTop, double bottomAdnornerLeft, double bottomAdornerTop)
        {
            TopAdorner.SetValue(Canvas.LeftProperty, topAdornerLeft);
            TopAdorner.SetValue(Canvas.TopProperty, topAdnornerTop);
            TopAdorner.SetValue(Canvas.ZIndexProperty, 1);

            BottomAdorner.SetValue(Canvas.LeftProperty, bottomAdnornerLeft);
            BottomAdorner.SetValue(Canvas.TopProperty, bottomAdornerTop);
            BottomAdorner.SetValue(Canvas.ZIndexProperty, 1);      
        }

        internal void SetAdornersVisibility()
        {
            TopAdorner.Visibility = Visibility.Visible;

            BottomAdorner.Visibility = Visibility.Visible;
        }

        internal void SetAdornersCollapsed()
        {
            TopAdorner.Visibility = Visibility.Collapsed;

            BottomAdorner.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region public

        public Style ColumnResizeIconStyle
        {
            get { return (Style)GetValue(ColumnResizeIconStyleProperty); }
            set { SetValue(ColumnResizeIconStyleProperty, value); }
        }

        public static readonly DependencyProperty ColumnResizeIconStyleProperty =
            DependencyProperty.Register("ColumnResizeIconStyle", typeof(Style), typeof(BrateTra), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a Brush that describes color and style to paint drag/drop drop indicator when rows and columns are reordered with dragging.
        /// </summary>
        public Brush DragDropIndicatorBrush
        {
            get { return (Brush)GetValue(DragDropIndicatorBrushProperty); }
            set { SetValue(DragDropIndicatorBrushProperty, value); }
        }

        public static readonly DependencyProperty DragDropIndicatorBrushProperty =
            DependencyProperty.Register("DragDropIndicatorBrush", typeof(Brush), typeof(BrateTra), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(128, 255, 215, 140))));


        /// <summary>
        /// Gets or sets the <see cref="ZoomMode"/> of this control.
        /// </summary>
        public ZoomMode ZoomMode {
            get { return (ZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }
        
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register("ZoomMode", typeof(ZoomMode), typeof(BrateTra), new PropertyMetadata(ZoomMode.Enabled));

        #endregion

        /// <summary>
        /// Gets or sets the items source for the grid.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IEnumerable; }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceProperty =
            Register("ItemsSource", typeof(IEnumerable));

        /// <summary>
        /// Gets or sets the name of the property that contains the child items of each data item.
        /// </summary>
        public string ChildItemsPath
        {
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }
        public static readonly DependencyProperty ChildItemsPathProperty =
            Register("ChildItemsPath", typeof(string));

        /// <summary>
        /// Gets the collection view the grid is bound to.
        /// </summary>
        public ICollectionView CollectionView
        {
            get { return _view; }
        }

        /// <summary>
        /// Gets the type of the items in the items source.
        /// </summary>
        public Type ItemType
        {
            get { return _itemType; }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            Register("SelectedItem", typeof(object));
        /// <summary>
        /// Gets or sets the first item in the current selection or returns the null reference when no item is selected.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event EventHandler SelectedItemChanged;

        /// <summary>Raises the <see cref="SelectedItemChanged"/> event.</summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, e);
            }
        }
        private void OnSelectedItemChanged()
        {
            // The view's current item is moved only when synchronized and when it differs from the
            // new SelectedItem. This stops a view change from being echoed back to the view.
            if (_view != null && IsSynchronizedWithCurrentItem && !Object.Equals(_view.CurrentItem, SelectedItem))
            {
                var si = SelectedItem;
                if (si != null)
                {
                    // This is a linear search over all rows; the first row whose data item equals
                    // the selected item wins. If there are duplicates, later matches are ignored.
                    foreach (var r in Rows)
                    {
                        if (Object.Equals(si, r.DataItem))
                        {
                            if (r.DataIndex > -1)
                            {
                                // bound row, simple case, we're done
                                _view.MoveCurrentToPosition(r.DataIndex);
                                break;
                            }
                            else if (_updatingSelection)
                            {
                                break;
                            }
                            else
                            {
                                // unbound row, notify and stop
                                var range = Selection;
                                range.Row = range.Row2 = r.Index;
                                Select(range, true);
                                break;
                            }
                        }
                    }
                }
            }
            OnSelectedItemChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Gets the collection of selected items.
        /// </summary>
        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
        }

        public static readonly DependencyProperty SelectedItemsProperty =
            Register("SelectedItems", typeof(IList));

        /// <summary>
        /// Gets or sets index of selected item. 
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }

            set
            {
                // Setting the same value does not raise a property change, so the handler is
                // called directly. This makes assigning the current index act as a re-sync
                // request.
                if (value != SelectedIndex)
                {
                    SetValue(SelectedIndexProperty, value);
                }
                else
                {
                    OnSelectedIndexChanged();
                }
            }
        }
        public static readonly DependencyProperty SelectedIndexProperty =
            Register("SelectedIndex", typeof(int), false, -1);

        private void OnSelectedIndexChanged()
        {
            if (!_updatingSelection)
            {
                // Moving the view's current position is used only for flat sources. Hierarchical
                // sources add group rows, so the index does not map to a view position, and the
                // row is selected through the data index instead.
                if (_view != null && IsSynchronizedWithCurrentItem && GetChildItemsPropertyInfo() == null)
                {
                    // can return invalid index if filtering
                    try
                    {
                        _view.MoveCurrentToPosition(SelectedIndex);
                    }
                    catch
                    {
                        // If the view rejects the position, for example after filtering,
                        // SelectedIndex falls back to -1, meaning no selection.
                        SelectedIndex = -1;
                    }
                }
                else
                {
                    var row = GetRowIndex(SelectedIndex);
                    Select(row, Selection.Column);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the grid's
        /// selection should follow the current item.
        /// </summary>
        public bool IsSynchronizedWithCurrentItem
        {
            get { return (bool)GetValue(IsSynchronizedWithCurrentItemProperty); }
            set { SetValue(IsSynchronizedWithCurrentItemProperty, value); }
        }
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty =
            Register("IsSynchronizedWithCurrentItem", typeof(bool), false, true);
            
        /// <summary>
        /// Gets or sets automatic completion of editor.
        /// </summary>
        public bool AutoComplete
        {
            get { return (bool)GetValue(AutoCompleteProperty); }
            set { SetValue(AutoCompleteProperty, value); }
        }
        
        public static readonly DependencyProperty AutoCompleteProperty =
            Register("AutoComplete", typeof(bool), false, false);

        public RowCollection Rows
        {
            get { return _gCells.Rows; }
        }

        public ColumnCollection Columns
        {
            get { return _gCells.Columns; }
        }

        public GridPanel Cells
        {
            get { return _gCells; }
        }

        public GridPanel ColumnHeaders
        {
            get { return _gColHdr; }
        }

        public GridPanel RowHeaders
        {
            get { return _gRowHdr; }
        }

        public GridPanel TopLeftCells
        {
            get { return _gTopLeft; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether columns are generated automatically.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            Register("AutoGenerateColumns", typeof(bool), false, true);

        /// <summary>
        /// Gets or sets whether the user can resize rows and columns.
        /// </summary>
        public AllowResizing AllowResizing
        {
            get { return (AllowResizing)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }
        public static readonly DependencyProperty AllowResizingProperty =
            Register("AllowResizing", typeof(AllowResizing), false, AllowResizing.Columns);

        /// <summary>
        /// Gets or sets whether the user can use the mouse to reorder rows and columns.
        /// </summary>
        public AllowDragging AllowDragging
        {
            get { return (AllowDragging)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }
        public static readonly DependencyProperty AllowDraggingProperty =
            Register("AllowDragging", typeof(AllowDragging), false, AllowDragging.Columns);

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to merge cells.
        /// </summary>
        /// <returns>
        /// One of the <see cref="AllowMerging"/> values. The default is None.
        /// </returns>
        public AllowMerging AllowMerging
        {
            get { return (AllowMerging)GetValue(AllowMergingProperty); }
            set { SetValue(AllowMergingProperty, value); }
        }
        public static readonly DependencyProperty AllowMergingProperty =
            Register("AllowMerging", typeof(AllowMerging), true, C1.Xaml.FlexGrid.AllowMerging.None);

        /// <summary>
        /// Gets or sets whether the user is allowed to sort columns by 
        /// clicking on the header cells.
        /// </summary>
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }
        public static readonly DependencyProperty AllowSortingProperty =
            Register("AllowSorting", typeof(bool), false, true);

        /// <summary>
        /// Gets or sets a value indicating whether the user interface should show 
        /// the sorted column and sort directions in column headers.
        /// </summary>
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }
        public static readonly DependencyProperty ShowSortProperty =
            Register("ShowSort", typeof(bool), true, true);

        /// <summary>
        /// Gets or sets whether users are allowed to add new items.
        /// </summary>
        public bool AllowAddNew
        {
            get { return (bool)GetValue(AllowAddNewProperty); }
            set { SetValue(AllowAddNewProperty, value); }
        }
        public static readonly DependencyProperty AllowAddNewProperty =
            Register("AllowAddNew", typeof(bool), false, false);

        /// <summary>
        /// Gets or sets a value indicating whether the new item template row appears
        /// at the top or the bottom of the grid.
        /// </summary>
        public NewRowPosition NewRowPosition
        {
            get { return (NewRowPosition)GetValue(NewRowPositionProperty); }
            set { SetValue(NewRowPositionProperty, value); }
        }
        public static readonly DependencyProperty NewRowPositionProperty =
            Register("NewRowPosition", typeof(NewRowPosition), false, NewRowPosition.Bottom);

        /// <summary>
        /// Gets or sets the Background for the new item template row.
        /// </summary>
        public Brush NewRowBackground
        {
            get { return (Brush)GetValue(NewRowBackgroundProperty); }
            set { SetValue(NewRowBackgroundProperty, value); }
        }
        public static readonly DependencyProperty NewRowBackgroundProperty =
            Register("NewRowBackground", typeof(Brush), true);

        public static readonly DependencyProperty DeferScrollingProperty =
            Register("DeferScrolling", typeof(DeferScrolling), false, C1.Xaml.FlexGrid.DeferScrolling.None);

        /// <summary>
        /// Gets or sets the behavior expected when the user presses
        /// the Enter key.
        /// </summary>
        public KeyAction KeyActionEnter
        {
            get { return (KeyAction)GetValue(KeyActionEnterProperty); }
            set { SetValue(KeyActionEnterProperty, value); }
        }
        public static readonly DependencyProperty KeyActionEnterProperty =
            Register("KeyActionEnter", typeof(KeyAction), false, KeyAction.Default);

        /// <summary>
        /// Gets or sets the behavior expected when the user presses the tab key.
        /// </summary>
        public KeyAction KeyActionTab
        {
            get { return (KeyAction)GetValue(KeyActionTabProperty); }
            set { SetValue(KeyActionTabProperty, value); }
        }
        public static readonly DependencyProperty KeyActionTabProperty =
            Register("KeyActionTab", typeof(KeyAction), false, KeyAction.Default);

        /// <summary>
        /// Gets or sets a value indicating what items should be saved in the
        /// clipboard when the user presses Ctrl-C.
        /// </summary>
        public ClipboardCopyMode ClipboardCopyMode
        {
            get { return (ClipboardCopyMode)GetValue(ClipboardCopyModeProperty); }
            set { SetValue(ClipboardCopyModeProperty, value); }
        }
        public static readonly DependencyProperty ClipboardCopyModeProperty =
            Register("ClipboardCopyMode", typeof(ClipboardCopyMode), false, ClipboardCopyMode.IncludeColumnHeaders);
                
        /// <summary>
        /// Gets or sets a value indicating how data that is saved in the
        /// clipboard is pasted into the grid.
        /// </summary>
        public ClipboardCopyMode ClipboardPasteMode
        {
            get { return (ClipboardCopyMode)GetValue(ClipboardPasteModeProperty); }
            set { SetValue(ClipboardPasteModeProperty, value); }
        }
        public static readonly DependencyProperty ClipboardPasteModeProperty =
            Register("ClipboardPasteMode", typeof(ClipboardCopyMode), false, ClipboardCopyMode.None);
            
        /// <summary>
        /// Gets or sets a value indicating whether the grid is set in Read-only mode.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public static readonly DependencyProperty IsReadOnlyProperty =
            Register("IsReadOnly", typeof(bool));

        /// <summary>
        /// Gets or sets a value indicating whether the current selection is
        /// highlighted with a marquee border.
        /// </summary>
        /// <returns>
        /// true if the visual element in the View that represents the current 
        /// selection is surrounded by a Marquee; otherwise, false.
        /// </returns>
        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }
        public static readonly DependencyProperty ShowMarqueeProperty =
            Register("ShowMarquee", typeof(bool), true);

        /// <summary>
        /// Gets the marquee rectangle for customization.
        /// </summary>
        public Rectangle Marquee
        {
            get { return _marquee; }
        }

        /// <summary>
        /// Gets or sets whether group rows appear above each group of data items.
        /// </summary>
        [Obsolete("Please use GroupRowPositionProperty instead.")]
        public bool ShowGroups
        {
            get { return GroupRowPosition != GroupRowPosition.None; }
            set { GroupRowPosition = value ? GroupRowPosition.AboveData : GroupRowPosition.None; }
        }
        public static readonly DependencyProperty ShowGroupsProperty =
            Register("ShowGroups", typeof(bool), false, true);

        /// <summary>
        /// When ShowOutlineBar property set to True this will Visible outline bar on 
        /// Column Header Region and If it is set to Flase it will hide outline bar 
        /// on the Column Header Region Panel.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }
        public static readonly DependencyProperty ShowOutlineBarProperty =
            Register("ShowOutlineBar", typeof(bool), true, false);
        /// <summary>
        /// Gets or sets whether data validation errors should be highlighted with the
        /// <see cref="ErrorStyle"/> property.
        /// </summary>
       
      internal bool ShowErrors
        {
            get { return (bool)GetValue(ShowErrorsProperty); }
            set { SetValue(ShowErrorsProperty, value); }
        }
        public static readonly DependencyProperty ShowErrorsProperty =
            Register("ShowErrors", typeof(bool), true, true);

        /// <summary>
        /// Gets or sets the <see cref="SellaRex"/> used to highlight
        /// cells that contain invalid data.
        /// </summary>
        internal SellaRex ErrorStyle
        {
            get { return _errorStyle; }
            set { _errorStyle = value; }
        }

        /// <summary>
        /// Gets or sets whether group rows appear above or below each group of data items.
        /// </summary>
        public GroupRowPosition GroupRowPosition 
        {
            get { return (GroupRowPosition)GetValue(GroupRowPositionProperty); }
            set { SetValue(GroupRowPositionProperty, value); }
        }
        public static readonly DependencyProperty GroupRowPositionProperty =
            Register("GroupRowPosition", typeof(GroupRowPosition), false, GroupRowPosition.AboveData);

        /// <summary>
        /// Collapse the grid groups to a specified level.
        /// </summary>
        /// <remarks>
        /// Levels are zero-based, and are measures from the top of the hierarchy.
        /// Calling this method with zero collapses all first-level groups.
        /// </remarks>
        public void CollapseGroupsToLevel(int level)
        {
            // Nothing changes if a pending edit cannot be committed.
            if (FinishEditing())
            {
                // turn off group notifications
                using (Rows.DeferNotifications())
                {
                    // collapse/expand groups at the specified level
                    foreach (var row in Rows)
                    {
                        var gr = row as GroupRow;
                        if (gr != null)
                        {
                            // Groups at the given level and deeper are collapsed, and shallower
                            // ones are expanded. Level 0 collapses every group, while a level
                            // above the deepest group expands all of them.
                            gr.IsCollapsed = gr.Level >= level;
                        }
                    }
                }

                // Update visible columns
                ScrollPosition = ScrollPosition;
            }
        }

        public SelectionMode SelectionMode 
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        public static readonly DependencyProperty SelectionModeProperty =
            Register("SelectionMode", typeof(SelectionMode), false, SelectionMode.CellRange);
        
        /// <summary>
        /// Selects all the cells in the grid.
        /// </summary>
        public void SelectAll()
        {
            if (Rows.Count > 0 && Columns.Count > 0)
            {
                Select(0, 0, Rows.Count - 1, Columns.Count - 1, false);
            }
        }

        /// <summary>
        /// Selects the cell at the specified position.
        /// </summary>
        public void Select(int row, int col)
        {
            _selHandler.Select(row, col, row, col, true);
        }

        /// <summary>
        /// Selects the cell or range at the specified position.
        /// </summary>
        public void Select(CellRange rng, bool scrollIntoView)
        {
            _selHandler.Select(rng.Row, rng.Column, rng.Row2, rng.Column2, scrollIntoView);
        }

        /// <summary>
        /// Selects the cell at the specified position and optionally scrolls it into view.
        /// </summary>
        public void Select(int row, int col, bool scrollIntoView)
        {
            _selHandler.Select(row, col, row, col, scrollIntoView);
        }

        /// <summary>
        /// Selects a range of cells and optionally scrolls it into view.
        /// </summary>
        public void Select(int row, int col, int row2, int col2, bool scrollIntoView)
        {
            _selHandler.Select(row, col, row2, col2, scrollIntoView);
        }

        /// <summary>
        /// Gets or sets the selected item or items.
        /// </summary>
        public CellRange Selection
        {
            get { return _selHandler.Selection; }
            set { _selHandler.Selection = value; }
        }

        /// <summary>
        /// Gets the <see cref="SelectedState"/> of the given cell range.
        /// </summary>
        /// <param name="rng">The cell range.</param>
        /// <returns>A <see cref="SelectedState"/> value indicating the number of
        /// rows or columns selected completely within the cell range.</returns>
        public SelectedState GetSelectedState(CellRange rng)
        {
            return _selHandler.GetSelectedState(rng);
        }

        /// <summary>
        /// Invalidates the grid, causing all cells to be refreshed.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(false);
        }
        /// <summary>
        /// Invalidates the grid.
        /// </summary>
        /// <param name="allCells">True to invalidate from all cells.</param>
        public void Invalidate(bool allCells)
        {
            if (_scrollViewer != null)
            {
                // invalidate all panels
                foreach (var p in new GridPanel[] { _gColHdr, _gRowHdr, _gCells, _gTopLeft })
                {
                    p.Invalidate();
                }

                // update aggregates now to prevent Test method from recursion
                UpdateAggregates(null, false);
            }
        }

        /// <summary>
        /// Invalidates a range of cells.
        /// </summary>
        public void Invalidate(CellRange rng)
        {
            _gCells.Invalidate(rng);
        }

        public bool KeepCurrentVisible
        {
            get { return (bool)GetValue(KeepCurrentVisibleProperty); }
            set { SetValue(KeepCurrentVisibleProperty, value); }
        }
        public static readonly DependencyProperty KeepCurrentVisibleProperty =
            Register("KeepCurrentVisible", typeof(bool));

        /// <summary>
        /// Gets the cell at the specified mouse coordinates.
        /// </summary>
        public HitTestInfo HitTest(RoutedEventArgs e)
        {
            return new HitTestInfo(this, e);
        }
        /// <summary>
        /// Gets the cell at the specified coordinates.
        /// </summary>
        public HitTestInfo HitTest(Point point)
        {
            return new HitTestInfo(this, point);
        }

        /// <summary>
        /// Gets the aggregated value for the specified range.
        /// </summary>
        /// <param name="aggregate">The type of aggregate to calculate.</param>
        /// <param name="rng">The range to aggregate.</param>
        /// <returns>The specified aggregate.</returns>
        public virtual decimal GetAggregate(Aggregate aggregate, CellRange rng)
        {
            return Tally.GetValue(this, aggregate, rng);
        }

        /// <summary>
        /// Occurs when the grid calculates a custom aggregate.
        /// </summary>
        public event EventHandler<CustomAggregateEventArgs> CustomAggregate;

        /// <summary>Raises the <see cref="CustomAggregate"/> event.</summary>
        /// <param name="e">A <see cref="CustomAggregateEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCustomAggregate(CustomAggregateEventArgs e)
        {
            if (CustomAggregate != null)
            {
                CustomAggregate(this, e);
            }
        }

        /// <summary>
        /// Determines whether a <see cref="Row"/> should be included when calculating aggregates.
        /// </summary>
        /// <param name="row">The row object.</param>
        /// <param name="col">The column object.</param>
        /// <returns>True if the relevant row and column should be included.</returns>
        /// <remarks>
        /// Override this method to customize the values that will be included in the aggregate calculations.
        /// </remarks>
        public virtual bool IncludeInAggregate(Row row, Column col)
        {
            if (row is NewRowTemplate) return false;
            var gr = row as GroupRow;

            // other considerations
            var visible = row.GridPanel == null || row.GridPanel.CellType == CellType.Cell;
            // In hierarchical mode only top-level group rows, which hold the data items, are
            // counted. In flat mode group rows are left out, since they hold totals rather than
            // data. New-row templates and rows outside the cells panel are never counted.
            return _piChildItems != null
                ? visible && (gr == null || gr.Level == 0)
                : visible && gr == null;
        }

        // client has just invalidated all columns/rows, or make changes that have changed the aggregates
        internal void UpdateAggregates(Column c, bool footerOnly)
        {
            // Cell-panel group rows are refreshed only for grouped flat data. In hierarchical mode
            // those rows are data rows, not totals. The column header panel is always refreshed.
            if (!footerOnly && _piChildItems == null)
            {
                UpdateAggregates(Cells, c);
            }
            UpdateAggregates(ColumnHeaders, c);
        }
        
        internal void UpdateAggregates(GridPanel p, Column c)
        {
            // A null column means every column. Only row 0 is used here; it just carries the
            // column span for the loop below.
            var rng = c == null
                ? new CellRange(0, 0, 0, Columns.Count - 1)
                : new CellRange(0, c.Index, 0, c.Index);

            if (rng.IsValid)
            {
                for (int rr = 0; rr < p.Rows.Count; rr++)
                {
                    var gr = p.Rows[rr] as GroupRow;
                    if (gr != null)
                    {
                        for (int cc = rng.LeftColumn; cc <= rng.RightColumn; cc++)
                        {
                            c = Columns[cc];
                            if (c.GroupAggregate != C1.Xaml.FlexGrid.Aggregate.None)
                            {
                                // Assigning null to a group row cell clears the cached aggregate,
                                // so it is computed again on the next read.
                                gr[c] = null; // (Recalculates)
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets which header cells are visible on the grid.
        /// </summary>
        public HeadersVisibility HeadersVisibility
        {
            get { return (HeadersVisibility)GetValue(HeadersVisibilityProperty); }
            set { SetValue(HeadersVisibilityProperty, value); }
        }
        public static readonly DependencyProperty HeadersVisibilityProperty =
            Register("HeadersVisibility", typeof(HeadersVisibility), false, HeadersVisibility.All);

        /// <summary>
        /// Gets or sets which gridlines are drawn on the grid.
        /// </summary>
        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); }
            set { SetValue(GridLinesVisibilityProperty, value); }
        }
        public static readonly DependencyProperty GridLinesVisibilityProperty =
            Register("GridLinesVisibility", typeof(GridLinesVisibility), true, GridLinesVisibility.Vertical);

        /// <summary>
        /// Gets or sets the scrolled position of the grid's content.
        /// </summary>
        public Point ScrollPosition
        {
            get
            {
                return _scrollViewer != null ? new Point(_scrollViewer.HorizontalOffset, _scrollViewer.VerticalOffset) : new Point();
            }
            set
            {
                if (_scrollViewer != null)
                    _scrollViewer.ChangeView(value.X, value.Y, null, false);
            }
        }

        /// <summary>
        /// Scrolls the view to bring the specified cell into view.
        /// </summary>
        public void ScrollIntoView(int row, int col)
        {
            if (_scrollViewer != null)
            {
                // get current position
                var pt = new Point(_scrollViewer.HorizontalOffset / _scrollViewer.ZoomFactor, _scrollViewer.VerticalOffset / _scrollViewer.ZoomFactor);

                // get item to bring into view
                int ii = row > -1 ? row : ViewRange.Row;
                int jj = col > -1 ? col : ViewRange.Column;
                var rc = _gCells.GetCellRect(ii, jj, false, false);

                // see if we want to bring the item into view
                var w = _scrollViewer.ViewportWidth / _scrollViewer.ZoomFactor - ((_scrollViewer.LeftHeader as FrameworkElement).ActualWidth);
                var h = _scrollViewer.ViewportHeight / _scrollViewer.ZoomFactor - ((_scrollViewer.TopHeader as FrameworkElement).ActualHeight);
                var newPoint = pt;

                // tell scrollviewer to scroll the given row into view
                if (row == -1)
                {
                    newPoint.Y = _scrollViewer.VerticalOffset / _scrollViewer.ZoomFactor;
                }
                else if (rc.Top < pt.Y)
                {
                    newPoint.Y = rc.Y;
                }
                else if (rc.Bottom > pt.Y + h)
                {
                    newPoint.Y = rc.Bottom - h;
                }

                // tell scrollviewer to scroll the given column into view
                if (col == -1)
                {
                    newPoint.X = _scrollViewer.HorizontalOffset / _scrollViewer.ZoomFactor;
                }
                else if (rc.Left < pt.X)
                {
                    newPoint.X = rc.X;
                }
                else if (rc.Right > pt.X + w)
                {
                    newPoint.X = rc.Right - w;
                }

                // update
                if (pt != newPoint)
                {
                    // Offsets are stored in unzoomed units and multiplied by the zoom factor again
                    // here, because ChangeView expects zoomed offsets. Animation is disabled so
                    // the view jumps straight to the cell.
                    _scrollViewer.ChangeView(newPoint.X * _scrollViewer.ZoomFactor, newPoint.Y * _scrollViewer.ZoomFactor, null, true);
                }
            }
        }

        /// <summary>
        /// Applies new scrolling and zooming settings.
        /// </summary>
        /// <param name="horizontalOffset">The value to which to scroll horizontally, or null to leave the current value unmodified.</param>
        /// <param name="verticalOffset">The value to which to scroll vertically, or null to leave the current value unmodified.</param>
        /// <param name="zoomFactor">The value to which to zoom the content of the control, or null to leave the current value unmodified.</param>
        /// <param name="disableAnimation">True to indicate that animation is to be disabled for this scrolling and zooming operation.</param>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, float? zoomFactor, bool disableAnimation)
        {
            if (_scrollViewer != null)
                _scrollViewer.ChangeView(horizontalOffset, verticalOffset, zoomFactor != null ? (float?)Math.Max(1f, zoomFactor.Value) : null, disableAnimation);
        }

        /// <summary>
        /// Gets the <see cref="CellRange"/> that is currently visible on the grid.
        /// </summary>
        public CellRange ViewRange
        {
            get { return _gCells.ViewRange; }
        }

        /// <summary>
        /// Gets or sets the minimum size of columns.
        /// </summary>
        public double MinColumnWidth
        {
            get { return (double)GetValue(MinColumnWidthProperty); }
            set { SetValue(MinColumnWidthProperty, value); }
        }
        public static readonly DependencyProperty MinColumnWidthProperty =
            Register("MinColumnWidth", typeof(double));

        /// <summary>
        /// Gets or sets the maximum size of columns.
        /// </summary>
        public double MaxColumnWidth
        {
            get { return (double)GetValue(MaxColumnWidthProperty); }
            set { SetValue(MaxColumnWidthProperty, value); }
        }
        public static readonly DependencyProperty MaxColumnWidthProperty =
            Register("MaxColumnWidth", typeof(double));

        /// <summary>
        /// Gets or sets the minimum size of rows.
        /// </summary>
        public double MinRowHeight
        {
            get { return (double)GetValue(MinRowHeightProperty); }
            set { SetValue(MinRowHeightProperty, value); }
        }
        public static readonly DependencyProperty MinRowHeightProperty =
            Register("MinRowHeight", typeof(double));

        /// <summary>
        /// Gets or sets the maximum size of rows.
        /// </summary>
        public double MaxRowHeight
        {
            get { return (double)GetValue(MaxRowHeightProperty); }
            set { SetValue(MaxRowHeightProperty, value); }
        }
        public static readonly DependencyProperty MaxRowHeightProperty =
            Register("MaxRowHeight", typeof(double));

        /// <summary>
        /// Adjusts the width of the cells in the grid that display data
        /// so that all of the values are visible.
        /// </summary>
        /// <param name="startCol">First column to include in the autosize calculation.</param>
        /// <param name="endCol">Last column to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        public void AutoSizeColumns(int startCol, int endCol, double extra)
        {
            AutoSizeColumns(_gColHdr, _gCells, startCol, endCol, extra, false, false);
        }

        /// <summary>
        /// Adjusts the width of the cells in the grid that display data
        /// so that all of the values are visible.
        /// </summary>
        /// <param name="startCol">First column to include in the autosize calculation.</param>
        /// <param name="endCol">Last column to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        /// <param name="allCells">Whether to autosize based on all cells (true) or just visible cells (false).</param>
        /// <param name="skipStars">Whether to skip columns with star-based sizes <see cref="GridLength" />.</param>
        public void AutoSizeColumns(int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            AutoSizeColumns(_gColHdr, _gCells, startCol, endCol, extra, allCells, skipStars);            
        }

        /// <summary>
        /// Adjusts the width of the cells in the fixed panel (or row header panel) to 
        /// display data without truncation.
        /// </summary>
        /// <param name="startCol">First column to include in the autosize calculation.</param>
        /// <param name="endCol">Last column to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        public void AutoSizeFixedColumns(int startCol, int endCol, double extra)
        {
            AutoSizeColumns(_gTopLeft, _gRowHdr, startCol, endCol, extra, false, false);
        }

        /// <summary>
        /// Adjusts the width of the cells in the fixed panel (or row header panel) to 
        /// display data without truncation, optionally computing autosize width across
        /// all cells in the column rather than just visible cells.
        /// </summary>
        /// <param name="startCol">First column to include in the autosize calculation.</param>
        /// <param name="endCol">Last column to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        /// <param name="allCells">Whether to autosize based on all cells (true) or just visible cells (false).</param>
        /// <param name="skipStars">Whether to skip columns with star-based sizes <see cref="GridLength" />.</param>
        public void AutoSizeFixedColumns(int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            AutoSizeColumns(_gTopLeft, _gRowHdr, startCol, endCol, extra, allCells, skipStars);
        }

        /// <summary>
        /// Adjusts the width of a column to display data without truncation.
        /// </summary>
        /// <param name="col">The column to size.</param>
        /// <param name="extra">Extra space to add to the column size.</param>
        public void AutoSizeColumn(int col, double extra)
        {
            AutoSizeColumns(col, col, extra);
        }

        /// <summary>
        /// Adjusts the width of the column in the fixed top/left or row header panels to 
        /// display data without truncation.
        /// </summary>
        /// <param name="col">The column to size.</param>
        /// <param name="extra">Extra space to add to the column size.</param>
        public void AutoSizeFixedColumn(int col, double extra)
        {
            AutoSizeFixedColumns(col, col, extra);
        }

        void AutoSizeColumns(GridPanel p1, GridPanel p2, int startCol, int endCol, double extra, bool allCells, bool skipStars)
        {
            // make sure the layout is up to date before measuring
            UpdateLayout();

            // get the autosize (speed optimization: defer notifications)
            using (p1.Columns.DeferNotifications())
            {

                for (int col = startCol; col <= endCol; col++)
                {
                    // optionally skip star based columns
                    if (skipStars)
                    {
                        if (p2.Columns[col].Width.IsStar)
                            continue;
                    }

                    double width1 = p1.AutoSizeColumn(col, extra, allCells);
                    double width2 = p2.AutoSizeColumn(col, extra, allCells);
                    // The wider of the header and cell measurements is used, and the width is
                    // applied to the first panel's columns only. The second panel shares those
                    // column objects or follows them.
                    double width = Math.Max(width1, width2);

                    // update columns if the request was not canceled
                    if (width > -1)
                    {
                        p1.Columns[col].Width = new GridLength(width);
                    }
                }
            }
        }
        
        /// <summary>
        /// Adjusts the height of the cells in the grid that display data
        /// so that all of the values are visible.
        /// </summary>
        /// <param name="startRow">First row to include in the autosize calculation.</param>
        /// <param name="endRow">Last row to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        public void AutoSizeRows(int startRow, int endRow, double extra)
        {
            AutoSizeRows(_gRowHdr, _gCells, startRow, endRow, extra, false);
        }

        /// <summary>
        /// Adjusts the height of the cells in the grid that display data
        /// so that all of the values are visible.
        /// </summary>
        /// <param name="startRow">First row to include in the autosize calculation.</param>
        /// <param name="endRow">Last row to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        /// <param name="allCells">Whether to autosize based on all cells (true) or just visible cells (false).</param>
        public void AutoSizeRows(int startRow, int endRow, double extra, bool allCells)
        {
            AutoSizeRows(_gRowHdr, _gCells, startRow, endRow, extra, allCells);
        }

        /// <summary>
        /// Adjusts the height of the cells in the fixed panel (or column header panel) to 
        /// display data without truncation.
        /// </summary>
        /// <param name="startRow">First row to include in the autosize calculation.</param>
        /// <param name="endRow">Last row to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        public void AutoSizeFixedRows(int startRow, int endRow, double extra)
        {
            AutoSizeRows(_gTopLeft, _gColHdr, startRow, endRow, extra, false);
        }

        /// <summary>
        /// Adjusts the height of the cells in the fixed panel (or column header panel) to 
        /// display data without truncation, optionally computing autosize height across
        /// all cells in the column rather than just visible cells.
        /// </summary>
        /// <param name="startRow">First row to include in the autosize calculation.</param>
        /// <param name="endRow">Last row to include in the autosize calculation.</param>
        /// <param name="extra">Extra space to add to the calculated size.</param>
        /// <param name="allCells">Whether to autosize based on all cells (true) or just visible cells (false).</param>
        public void AutoSizeFixedRows(int startRow, int endRow, double extra, bool allCells)
        {
            AutoSizeRows(_gTopLeft, _gColHdr, startRow, endRow, extra, allCells);
        }

        /// <summary>
        /// Adjusts the height of a row to display data without truncation.
        /// </summary>
        /// <param name="row">The row to size.</param>
        /// <param name="extra">Extra space to add to the row size.</param>
        public void AutoSizeRow(int row, double extra)
        {
            AutoSizeRows(row, row, extra); 
        }

        /// <summary>
        /// Adjusts the height of the column in the fixed top/left or column header panels to 
        /// display data without truncation.
        /// </summary>
        /// <param name="row">The row to size.</param>
        /// <param name="extra">Extra space to add to the row size.</param>
        public void AutoSizeFixedRow(int row, double extra)
        {
            AutoSizeFixedRows(row, row, extra); 
        }

        void AutoSizeRows(GridPanel p1, GridPanel p2, int startRow, int endRow, double extra, bool allCells)
        {
            // A layout error here is ignored; rows are measured with whatever widths are already
            // in place.
            try
            {
                // AutoSizeRows needs updated widths
                UpdateLayout();
            }
            catch
            {
            }

            // get autosized heights (speed optimization: defer notifications)
            using (p1.Rows.DeferNotifications())
            {

                for (int row = startRow; row <= endRow; row++)
                {
                    double height1 = p1.AutoSizeRow(row, extra, allCells);
                    double height2 = p2.AutoSizeRow(row, extra, allCells);
                    double height = Math.Max(height1, height2);
                    // update rows if the request was not canceled
                    // and we got a valid height from at least one panel
                    if (height > -1)
                    {
                        p1.Rows[row].Height = Math.Max(height1, height2);
                    }
                }
            }
        }

        // <!--=== INDENT ===================================================-->

        /// <summary>
        /// Gets or sets the width of the indentation shown before the first visible column.
        /// </summary>
        public double TreeIndent
        {
            get { return (double)GetValue(TreeIndentProperty); }
            set { SetValue(TreeIndentProperty, value); }
        }
        public static readonly DependencyProperty TreeIndentProperty =
            Register("TreeIndent", typeof(double), false, (double)14);

        // ** Column layout

        /// <summary>
        /// Gets or sets a string that represents the current column layout.
        /// </summary>
        public string ColumnLayout
        {
            get
            {
                var sb = new StringBuilder();
                var settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
                var xw = XmlWriter.Create(sb, settings);
                // The layout is written as a "Columns" element with one "Column" element for each
                // column, in display order. Width uses the GridLength text form that
                // TryParseGridLength reads back.
                SaveColumnLayout(xw);
                return sb.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    var xr = XmlReader.Create(new StringReader(value));
                    LoadColumnLayout(xr);
                }
            }
        }
        
        /// <summary>
        /// Writes the current column layout to an XmlWriter.
        /// </summary>
        public void SaveColumnLayout(XmlWriter xw)
        {
            xw.WriteStartElement("Columns");
            foreach (var c in Columns)
            {
                xw.WriteStartElement("Column");
                if (!string.IsNullOrEmpty(c.ColumnName))
                {
                    xw.WriteAttributeString("ColumnName", c.ColumnName);
                }
                if (!string.IsNullOrEmpty(c.BoundPropertyName))
                {
                    xw.WriteAttributeString("BoundPropertyName", c.BoundPropertyName);
                }
                xw.WriteAttributeString("Visible", c.Visible.ToString());
                xw.WriteAttributeString("Width", c.Width.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.Flush();
        }
        /// <summary>
        /// Reads the current column layout from an XmlReader.
        /// </summary>
        public void LoadColumnLayout(XmlReader xr)
        {
            // turn off notifications while we adjust the column layout
            using (Columns.DeferNotifications())
            {
                // process the elements in the XML
                int index = 0;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (xr.Name == "Column")
                        {
                            // parse the column attributes
                            Column c = null;
                            var name = xr.GetAttribute("ColumnName");
                            // A column is matched first by ColumnName, then by BoundPropertyName,
                            // and finally by its position among the Column elements read so far.
                            // This lets a layout still apply after columns are renamed.
                            if (!string.IsNullOrEmpty(name) && Columns.Contains(name))
                            {
                                c = Columns[name];
                            }
                            else
                            {
                                name = xr.GetAttribute("BoundPropertyName");
                                if (!string.IsNullOrEmpty(name) && Columns.Contains(name))
                                {
                                    c = Columns[name];
                                }
                            }
                            if (c == null && index > -1 && index < Columns.Count) // (M453)
                                c = Columns[index];
                            if (c == null && index > -1 && index < Columns.Count)
                                c = Columns[index];

                            // restore column properties
                            if (c != null)
                            {
                                // visible columns
                                string visible = xr.GetAttribute("Visible");
                                if (visible != null)
                                {
                                    bool index_valid;
                                    // Invalid Visible or Width text is ignored, and the column
                                    // keeps its current value for that attribute.
                                    if (bool.TryParse(visible, out index_valid))
                                    {
                                        c.Visible = index_valid;
                                    }
                                }

                                // width
                                string width = xr.GetAttribute("Width");
                                if (width != null)
                                {
                                    GridLength gl;
                                    if (TryParseGridLength(width, out gl))
                                    {
                                        c.Width = gl;
                                    }
                                }

                                // order
                                int index_old = Columns.IndexOf(c);
                                // Each matched column is moved to the position of its element. The
                                // target is clamped to the last column, so a saved layout with
                                // more columns than the grid does not go out of range.
                                int index_new = Math.Min(index, Columns.Count - 1);
                                Columns.MoveElement(index_old, index_new);
                                // The index only increases for matched columns, so an element that
                                // matches nothing does not leave a gap in the order.
                                index++;
                            }
                        }
                    }
                }
            }
        }

        // ** Scrollbar Visibility Property

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), false, ScrollBarVisibility.Auto);


        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), false, ScrollBarVisibility.Auto);

        // ** Default style brush properties

        /// <summary>
        /// Gets or sets the background color for grid normal rows.
        /// </summary>
        public Brush RowBackground
        {
            get { return (Brush)GetValue(RowBackgroundProperty); }
            set { SetValue(RowBackgroundProperty, value); }
        }
        public static readonly DependencyProperty RowBackgroundProperty =
            Register("RowBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the background color for grid normal alternate rows.
        /// </summary>
        public Brush AlternatingRowBackground
        {
            get { return (Brush)GetValue(AlternatingRowBackgroundProperty); }
            set { SetValue(AlternatingRowBackgroundProperty, value); }
        }
        public static readonly DependencyProperty AlternatingRowBackgroundProperty =
            Register("AlternatingRowBackground", typeof(Brush), true);
        
        /// <summary>
        /// Gets or sets the color of grid lines in the grid.
        /// </summary>
        public Brush GridLinesBrush
        {
            get { return (Brush)GetValue(GridLinesBrushProperty); }
            set { SetValue(GridLinesBrushProperty, value); }
        }
        public static readonly DependencyProperty GridLinesBrushProperty =
            Register("GridLinesBrush", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the color of grid lines in the grid header.
        /// </summary>
        public Brush HeaderGridLinesBrush
        {
            get { return (Brush)GetValue(HeaderGridLinesBrushProperty); }
            set { SetValue(HeaderGridLinesBrushProperty, value); }
        }
        public static readonly DependencyProperty HeaderGridLinesBrushProperty =
            Register("HeaderGridLinesBrush", typeof(Brush), true);
            
        /// <summary>
        /// Gets or sets the background color for column header cells.
        /// </summary>
        public Brush ColumnHeaderBackground
        {
            get { return (Brush)GetValue(ColumnHeaderBackgroundProperty); }
            set { SetValue(ColumnHeaderBackgroundProperty, value); }
        }
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty =
            Register("ColumnHeaderBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the foreground color for column header cells.
        /// </summary>
        public Brush ColumnHeaderForeground
        {
            get { return (Brush)GetValue(ColumnHeaderForegroundProperty); }
            set { SetValue(ColumnHeaderForegroundProperty, value); }
        }
        public static readonly DependencyProperty ColumnHeaderForegroundProperty =
            Register("ColumnHeaderForeground", typeof(Brush), true);
        
        /// <summary>
        /// Gets or sets the background color for row header cells.
        /// </summary>
        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }
        public static readonly DependencyProperty RowHeaderBackgroundProperty =
            Register("RowHeaderBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the foreground color for row header cells.
        /// </summary>
        public Brush RowHeaderForeground
        {
            get { return (Brush)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }
        public static readonly DependencyProperty RowHeaderForegroundProperty =
            Register("RowHeaderForeground", typeof(Brush), true);
        
        /// <summary>
        /// Gets or sets the background color for selected column header cells.
        /// </summary>
        public Brush ColumnHeaderSelectedBackground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedBackgroundProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundProperty, value); }
        }
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty =
            Register("ColumnHeaderSelectedBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the background color for selected row header cells.
        /// </summary>
        public Brush RowHeaderSelectedBackground
        {
            get { return (Brush)GetValue(RowHeaderSelectedBackgroundProperty); }
            set { SetValue(RowHeaderSelectedBackgroundProperty, value); }
        }
        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty =
            Register("RowHeaderSelectedBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the font weight for column and row headers.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter(typeof(NullableObjectConverter<FontWeight>))]
        public FontWeight? HeaderFontWeight
        {
            get { return (FontWeight?)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }
        public static readonly DependencyProperty HeaderFontWeightProperty =
            Register("HeaderFontWeight", typeof(FontWeight?), true);
        
        /// <summary>
        /// Gets or sets the background brush for the cells in the fixed
        /// rows and columns in the top left panel.
        /// </summary>
        public Brush TopLeftCellBackground
        {
            get { return (Brush)GetValue(TopLeftCellBackgroundProperty); }
            set { SetValue(TopLeftCellBackgroundProperty, value); }
        }
        public static readonly DependencyProperty TopLeftCellBackgroundProperty =
            Register("TopLeftCellBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the background brush for the cells in the fixed
        /// column header cells in the bottom right panel.
        /// </summary>
        public Brush BottomRightCellBackground
        {
            get { return (Brush)GetValue(BottomRightCellBackgroundProperty); }
            set { SetValue(BottomRightCellBackgroundProperty, value); }
        }
        public static readonly DependencyProperty BottomRightCellBackgroundProperty =
            Register("BottomRightCellBackground", typeof(Brush));

        /// <summary>
        /// Gets or sets the color of group rows in the grid.
        /// </summary>
        public Brush GroupRowBackground
        {
            get { return (Brush)GetValue(GroupRowBackgroundProperty); }
            set { SetValue(GroupRowBackgroundProperty, value); }
        }
        public static readonly DependencyProperty GroupRowBackgroundProperty =
            Register("GroupRowBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the foreground color of group rows in the grid.
        /// </summary>
        public Brush GroupRowForeground
        {
            get { return (Brush)GetValue(GroupRowForegroundProperty); }
            set { SetValue(GroupRowForegroundProperty, value); }
        }
        public static readonly DependencyProperty GroupRowForegroundProperty =
            Register("GroupRowForeground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the color used to paint the current cell's background.
        /// </summary>
        public Brush CursorBackground
        {
            get { return (Brush)GetValue(CursorBackgroundProperty); }
            set { SetValue(CursorBackgroundProperty, value); }
        }
        public static readonly DependencyProperty CursorBackgroundProperty =
            Register("CursorBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the foreground color used to paint the current cell.
        /// </summary>
        public Brush CursorForeground
        {
            get { return (Brush)GetValue(CursorForegroundProperty); }
            set { SetValue(CursorForegroundProperty, value); }
        }
        public static readonly DependencyProperty CursorForegroundProperty =
            Register("CursorForeground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the background color used to paint selected cells.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }
        public static readonly DependencyProperty SelectionBackgroundProperty =
            Register("SelectionBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the foreground color used to paint selected cells.
        /// </summary>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }
        public static readonly DependencyProperty SelectionForegroundProperty =
            Register("SelectionForeground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the background color of the cell editor.
        /// </summary>
        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }
        public static readonly DependencyProperty EditorBackgroundProperty =
            Register("EditorBackground", typeof(Brush), true);

        /// <summary>
        /// Gets or sets the foreground color of the cell editor.
        /// </summary>
        public Brush EditorForeground
        {
            get { return (Brush)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }
        public static readonly DependencyProperty EditorForegroundProperty =
            Register("EditorForeground", typeof(Brush), true);
        
        /// <summary>
        /// Gets or sets the <see cref="ICellFactory"/> used to create and
        /// initialize cells in this grid.
        /// </summary>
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

        public ICellFactory GetCellFactory()
        {
            if (_cellFactory == null)
            {
                return _defaultCellFactory;
            }

            return _cellFactory;
        }

        // ** Default merge manager property

        /// <summary>
        /// Gets or sets the <see cref="IMergeManager"/> used to determine how cells should
        /// be merged.
        /// </summary>
        public IMergeManager MergeManager
        {
            get { return _mergeManager; }
            set { if (value != _mergeManager) { _mergeManager = value; Invalidate(); } }
        }

        // ** Default group header converter property

        /// <summary>
        /// Gets or sets the <see cref="IValueConverter"/> used to convert
        /// the contents of a <see cref="GroupRow"/>.
        /// </summary>
        public IValueConverter GroupHeaderConverter
        {
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }
        public static readonly DependencyProperty GroupHeaderConverterProperty =
            Register("GroupHeaderConverter", typeof(IValueConverter), true);

        internal IValueConverter GetGroupHeaderConverter()
        {
            return GroupHeaderConverter != null ? GroupHeaderConverter : _defaultGroupHeaderConverter;
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Gets or sets a value at the specified row and column indices.
        /// </summary>
        public virtual object this[int row, Column col]
        {
            get { return _gCells[row, col]; }
            set { _gCells[row, col] = value; }
        }
        /// <summary>
        /// Gets or sets a cell value.
        /// </summary>
        public object this[int row, int col]
        {
            get { return this[row, Columns[col]]; }
            set { this[row, Columns[col]] = value; }
        }
        /// <summary>
        /// Gets or sets a cell value by name.
        /// </summary>
        public object this[int row, string colName]
        {
            get { return this[row, Columns[colName]]; }
            set { this[row, Columns[colName]] = value; }
        }

        #endregion
        #region Public methods

        // ** Clipboard

        /// <summary>
        /// Copies the selected items to the clipboard.
        /// </summary>
        public virtual void Copy()
        {
            var s = GetClipString(ClipboardCopyMode);
            if (!string.IsNullOrEmpty(s))
            {

            }
        }

        /// <summary>
        /// Pastes the clipboard data to the selected items.
        /// </summary>
        public virtual void Paste()
        {
        }

        public string GetClipString(ClipboardCopyMode copyMode)
        {
            return GetClipString(Selection, copyMode, true);
        }

        public string GetClipString(CellRange rng, ClipboardCopyMode copyMode)
        {
            return GetClipString(rng, copyMode, false);
        }

        public void SetClipString(string text, CellRange rng, ClipboardCopyMode copyMode)
        {
            // normalize
            text = text.Replace("\r\n", "\r");
            if (text.Length > 0 && text[text.Length - 1] == '\r')
            {
                text = text.Substring(0, text.Length - 1);
            }

            // expand the source to fill the target range when pasting values only
            if (ClipboardPasteMode == FlexGrid.ClipboardCopyMode.ExcludeHeader && !rng.IsSingleCell)
            {
                var dstRows = Rows.Where(x => x.Index >= rng.TopRow && x.Index <= rng.BottomRow && x.Visible).ToList().Count;
                var dstCols = Columns.Where(x => x.Index >= rng.LeftColumn && x.Index <= rng.RightColumn && x.Visible).ToList().Count;

                text = ExpandClipString(text, dstRows, dstCols);
            }

            // start parsing at the top left cell of the range
            int r = rng.TopRow;
            int c = rng.LeftColumn;
            rng = new CellRange(r, c);
            var lines = text.Split(new char[] { '\r', '\n' });

            // skip header lines/items included in the text
            int r0 = 0, c0 = 0;
            switch (copyMode)
            {
                case FlexGrid.ClipboardCopyMode.IncludeAllHeaders:
                    r0 = c0 = 1;
                    break;
                case FlexGrid.ClipboardCopyMode.IncludeColumnHeaders:
                    r0 = 1;
                    break;
                case FlexGrid.ClipboardCopyMode.IncludeRowHeaders:
                    c0 = 1;
                    break;
            }

            // go through text lines
            for (int i = r0; i < lines.Length && r < Rows.Count; i++, r++)
            {
                var row = Rows[r];
                // Row2 and Column2 grow as cells are visited, so the final selection covers
                // exactly the pasted area, including hidden rows and columns that were passed
                // over.
                rng.Row2 = r;
                if (!row.Visible)
                {
                    // skip hidden rows
                    i--;
                }
                else
                {
                    // go through items in each text line
                    var items = lines[i].Split(new char[] { '\t' });
                    c = rng.LeftColumn;
                    for (int j = c0; j < items.Length && c < Columns.Count; j++, c++)
                    {
                        var col = Columns[c];
                        rng.Column2 = Math.Max(rng.Column2, c);
                        if (!col.Visible)
                        {
                            // skip hidden columns
                            j--;
                        }
                        else if (!IsReadOnly && !row.IsReadOnly && !col.IsReadOnly)
                        {
                            // let handlers cancel the edit
                            var e = new CellEditEventArgs(Cells, new CellRange(r, c), null, false);
                            // Every cell goes through BeginningEdit, so handlers can cancel single
                            // cells. CellEditEnded runs even when the assignment failed.
                            OnBeginningEdit(e);
                            if (!e.Cancel)
                            {
                                object val = items[j];
                                // A value that cannot be converted or stored is silently dropped,
                                // and the cell keeps its old content.
                                try
                                {
                                    this[r, c] = val;
                                    UpdateAggregates(col, false);
                                }
                                catch
                                {
                                }
                                OnCellEditEnded(e);
                            }
                        }
                    }
                }
            }

            // select the pasted range
            Selection = rng;

            // re-calculate aggregates
            for (int col = rng.LeftColumn; col <= rng.RightColumn; col++)
            {
                UpdateAggregates(Columns[col], false);
            }
        }

        /// <summary>
        /// Tiles a tab and line delimited block to fill the target size. It works only when every
        /// source line has the same number of items and the target size is a whole multiple of the
        /// source size. A 1×2 source into a 3×4 target repeats it three times down and twice
        /// across; a 2×3 source into a 3×4 target is returned unchanged.
        /// </summary>
        static string ExpandClipString(string txt, int dstRows, int dstCols)
        {
            // sanity
            if (string.IsNullOrEmpty(txt))
            {
                return txt;
            }

            // get source rows / columns
            var lines = txt.Split(new char[] { '\r', '\n' });
            int srcRows = lines.Length;
            int srcCols = 0;
            List<string[]> srcArr = new List<string[]>();
            for (int r = 0; r < srcRows; r++)
            {
                String c = lines[r];
                var items = c.Split(new char[] { '\t' });
                srcArr.Add(items);
                if (r > 0 && items.Length != srcCols)
                {
                    // Ragged text, where lines have different item counts, cannot be tiled and is
                    // pasted as it is.
                    return txt; // cannot expand
                }
                srcCols = items.Length;
            }

            // expand into larger range if possible
            if (dstRows > 1 || dstCols > 1)
            {
                // A target size of 1 on one axis takes the source size on that axis, so pasting a
                // row into a column range tiles down but not across.
                if (dstRows == 1)
                {
                    dstRows = srcRows;
                }
                if (dstCols == 1)
                {
                    dstCols = srcCols;
                }
                if ((dstCols % srcCols == 0) && (dstRows % srcRows == 0))
                {
                    var sb = new StringBuilder();
                    for (int dstRow = 0; dstRow < dstRows; dstRow++)
                    {
                        for (int dstCol = 0; dstCol < dstCols; dstCol++)
                        {
                            if (dstRow > 0 && dstCol == 0)
                            {
                                // Expanded rows are joined with LF, while the caller splits on
                                // both CR and LF.
                                sb.Append('\n');
                            }
                            if (dstCol > 0)
                            {
                                sb.Append('\t');
                            }
                            sb.Append(srcArr[dstRow % srcRows][dstCol % srcCols]);
                        }
                    }
                    txt = sb.ToString();
                }
            }

            // done
            return txt;
        }

        // ** Editing
        /// <summary>
        /// Begins an edit operation on the currently selected cell.
        /// </summary>
        /// <param name="fullEdit">Determines if editing should start with current content.</param>
        /// <returns>True if editing starts successfully.</returns>
        public bool StartEditing(bool fullEdit)
        {
            // can't edit invalid cell (e.g. empty grid)
            var sel = Selection;
            if (!IsRangeValid(sel))
            {
                return false;
            }

            // go edit
            return _editHandler.StartEditing(fullEdit, sel.Row, sel.Column);
        }

        /// <summary>
        /// Begins an edit operation on the specified cell.
        /// </summary>
        /// <param name="fullEdit">Determines if editing should start with current content.</param>
        /// <param name="row">Row index of the cell to be edited.</param>
        /// <param name="col">Index of the column to be edited.</param>
        /// <returns>True if editing starts successfully.</returns>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            // start editing at specified position
            return _editHandler.StartEditing(fullEdit, row, col);
        }

        /// <summary>
        /// Ends an edit operation on the current item.
        /// </summary>
        /// <returns>True if the operation ends successfully.</returns>
        public bool FinishEditing() 
        { 
            return FinishEditing(false); 
        }

        /// <summary>
        /// Ends an edit operation on the current item and optionally cancels it.
        /// </summary>
        /// <param name="cancel">True to cancel the current edits.</param>
        /// <returns>True if the operation ends successfully (returns false if <b>cancel</b> is false and the edits could not be commited).</returns>
        public bool FinishEditing(bool cancel)
        {
            // prepare to restore focus if needed
            bool chkFocus = C1.Util.Util.ContainsFocus(this);

            // finish editing
            var success = _editHandler.FinishEditing(cancel);

            // restore focus to flexgrid if it was lost
            if (chkFocus && !C1.Util.Util.ContainsFocus(this))
            {
                C1.Util.Util.SetFocus(this);
            }
            
            // done
            return success;
        }

        /// <summary>
        /// Gets a reference to the <see cref="FrameworkElement"/> that is currently hosting the grid's editor.
        /// </summary>
        public FrameworkElement ActiveEditor
        {
            get { return _editHandler.ActiveEditor; }
        }

        /// <summary>
        /// Gets the range of cells included in the current editor.
        /// </summary>
        /// <returns>
        /// A <see cref="CellRange"/>.
        /// </returns>
        public CellRange EditorRange
        {
            get { return _editHandler.EditorRange; }
        }

        internal bool IsCommitting { get; set; }

        internal bool IsMouseDown
        {
            get { return _mouseHandler.IsMouseDown; }
        }

        internal bool EnterKeyHandled { get; set; }

        internal bool EditCanceled { get; set; }

        #endregion

#region Item management and customization

        /// <summary>
        /// Creates a new <see cref="Row"/> bound with a data item.
        /// </summary>
        protected virtual Row CreateBoundRow(object dataItem)
        {
            return new BoundRow(dataItem);
        }

        /// <summary>
        /// Creates <see cref="Row"/> objects that are bound to the view.
        /// </summary>
        protected virtual void CreateBoundRows()
        {
            
            if (_view != null)
            {
                // detach observable collections
                foreach (var ncc in _nccChildren)
                {
                    ncc.CollectionChanged -= nccChildren_CollectionChanged;
                }
                _nccChildren.Clear();

                // see if items have a ChildItems property (non-flat source)
                _piChildItems = !string.IsNullOrEmpty(ChildItemsPath) && ItemType != null
                    ? ItemType.GetRuntimeProperty(ChildItemsPath)
                    : null;
                if (_piChildItems != null)
                {
                    foreach (var item in _view)
                    {
                        var children = _piChildItems.GetValue(item, null) as IEnumerable;
                        AddHierarchicalRow(item, children, 0);
                    }
                }
                else
                {
                    for (int r = 0; r < _view.Count; r++)
                    {
                        var item = _view[r];
                        var row = CreateBoundRow(item);
                        Rows.Add(row);
                    }
                }
            }
        }
        internal PropertyInfo GetChildItemsPropertyInfo()  { return _piChildItems; }

        /// <summary>
        /// Every item in a hierarchical source becomes a GroupRow one level deeper than its parent.
        /// The row is added before or after its descendants according to GroupRowPosition; with
        /// GroupRowPosition.None the row is not added, but its descendants still are.
        /// </summary>
        private void AddHierarchicalRow(object item, IEnumerable children, int level)
        {
            var row = new GroupRow();
            row.Level = level;
            // Group rows that stand for data items stay editable, unlike the total rows made for
            // collection groups.
            row.IsReadOnly = false;
            row.DataItem = item;

            if (GroupRowPosition == GroupRowPosition.AboveData)
            {
                Rows.Add(row);
            }

            if (children is INotifyCollectionChanged)
            {
                _nccChildren.Add((INotifyCollectionChanged)children);
                ((INotifyCollectionChanged)children).CollectionChanged += nccChildren_CollectionChanged;
            }

            if (children != null)
            {
                foreach (var child in children)
                {
                    // Each child's own children come from the same property, so the tree can be
                    // any depth. A null child collection ends that branch.
                    var grandKids = _piChildItems != null
                        ? _piChildItems.GetValue(child, null) as IEnumerable
                        : null;
                    AddHierarchicalRow(child, grandKids, level + 1);
                }
            }

            if (GroupRowPosition == GroupRowPosition.BelowData)
            {
                Rows.Add(row);
            }
        }

        // rebuild grid when observable collection changes (q741)
        void nccChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (GetChildItemsPropertyInfo() == null)
                return;

            LoadRows();
            UpdateSelectedItems(true);
        }

        /// <summary>
        /// Creates <see cref="GroupRow"/> objects that reflect the current grouping.
        /// </summary>
        protected virtual void CreateGroupRows(bool forceStateRefresh)
        {
            // update group rows if needed
            if (_view != null && _groupsDirty && _view.CollectionGroups != null &&
                GroupRowPosition != GroupRowPosition.None && GetChildItemsPropertyInfo() == null)
            {
                // listen to changes in the view's CollectionGroups collection
                var ivb = _view.CollectionGroups;
                if (ivb != null)
                {
                    // The handler is removed before it is added, so calling this many times leaves
                    // only one subscription.
                    ivb.VectorChanged -= ncc_VectorChanged;
                    ivb.VectorChanged += ncc_VectorChanged; 
                }

                // defer notifications while we build the rows (to speed things up)
                using (Rows.DeferNotifications())
                {
                    // collapsed states before recreating rows
                    var done = new Dictionary<object, GroupRow>();

                    // remove existing group rows
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var gr = Rows[i] as GroupRow;
                        if (gr != null && gr.Group != null)
                        {
                            done[gr.Group] = gr;
                            Rows.RemoveAt(i);
                            i--;
                        }
                    }

                    // insert new group rows with correct collapsed state
                    int index = 0;
                    // Insertion starts at the first data row, so group rows go after any leading
                    // unbound rows or a new-row template at the top.
                    for (int rr = 0; rr < Rows.Count; rr++)
                    {
                        if (Rows[rr] is BoundRow && !(Rows[rr] is NewRowTemplate))
                        {
                            index = rr;
                            break;
                        }
                    }
                    var view = _view.CollectionGroups as IEnumerable<object>;
                    foreach (var g in view)
                    {
                        var cvg = g as ICollectionViewGroup;
                        if (cvg != null)
                        {
                            index = InsertGroupRows(cvg, 0, index, done);
                        }
                    }

                    // restore collapsed states
                    _restoringState = true;
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var row = Rows[i];
                        var gr = row as GroupRow;
                        if (gr != null && gr.Group != null)
                        {
                            GroupRow grOld;
                            if (done.TryGetValue(gr.Group, out grOld))
                            {
                                // The forced refresh reapplies every saved state, even ones that
                                // seem unchanged, after an insertion that may have moved rows
                                // under a group.
                                if (forceStateRefresh || grOld.IsCollapsed != gr.IsCollapsed)
                                    gr.SetCollapsed(grOld.IsCollapsed);
                            }
                        }
                    }
                    _restoringState = false;
                }
            }

            // group rows update
            _groupsDirty = false;
        }

        protected virtual void CreateGroupRows()
        {
            CreateGroupRows(false);
        }

        private void OnGridPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            DependencyProperty p = e.Property;

            // Respond to ItemsSource change
            if (p == ItemsSourceProperty || p == ChildItemsPathProperty)
            {
                // A new source or child path rebuilds both columns and rows. Changing
                // AutoGenerateColumns rebuilds only the columns.
                OnItemsSourceChanged(true);
                return;
            }

            if (p == AutoGenerateColumnsProperty)
            {
                OnItemsSourceChanged(false);
                return;
            }

            // enable/disable blank rows for new items
            if (p == AllowAddNewProperty || p == NewRowPositionProperty)
            {
                _addNewHandler.UpdateNewRowTemplate();
                return;
            }
            
            // update SelectedItem when selection changes
            if (p == SelectedItemProperty)
            {
                OnSelectedItemChanged();
                return;
            }

            // update SelectedIndex when selected item changes
            if (p == SelectedIndexProperty)
            {
                OnSelectedIndexChanged();
                return;
            }

            // update groups when state changes
            if (p == ShowGroupsProperty || p == GroupRowPositionProperty)
            {
                if (p == ShowGroupsProperty)
                {
                    // The obsolete ShowGroups property only maps to GroupRowPosition. The rows are
                    // reloaded by that property's own change.
                    GroupRowPosition = (bool)GetValue(ShowGroupsProperty)
                        ? GroupRowPosition.AboveData
                        : GroupRowPosition.None;
                }
                LoadRows();
                return;
            }

            // update the cells indent when the tree indent changes
            if (p == TreeIndentProperty)
            {
                // The indent leaves room for every group level plus one. With a max level of 2 and
                // an indent of 14 it is 42.
                _gCells.Indent = (Rows.MaxGroupLevel + 1) * TreeIndent;
                return;
            }

            // update selection when selection mode changes
            if (p == SelectionModeProperty)
            {
                _selHandler.SelectionMode = SelectionMode;
                Invalidate();
                return;
            }

            // update visibility
            if (p == HeadersVisibilityProperty)
            {
                UpdateHeadersVisibility();
                return;
            }

            // update size constraints
            if (p == MinColumnWidthProperty)
            {
                Columns.MinSize = MinColumnWidth;
                return;
            }

            if (p == MaxColumnWidthProperty)
            {
                Columns.MaxSize = MaxColumnWidth;
                return;
            }

            if (p == MinRowHeightProperty)
            {
                Rows.MinSize = MinRowHeight;
                return;
            }

            if (p == MaxRowHeightProperty)
            {
                Rows.MaxSize = MaxRowHeight;
                return;
            }
        }

        /// <summary>
        /// Occurs at the start of an <see cref="ItemsSource"/> update operation.
        /// </summary>
        public event EventHandler ItemsSourceChanging;
        /// <summary>
        /// Raises the <see cref="ItemsSourceChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnItemsSourceChanging(EventArgs e)
        {
            if (ItemsSourceChanging != null)
            {
                ItemsSourceChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs at the end of an ItemsSource change or refresh operation.
        /// </summary>
        public event EventHandler ItemsSourceChanged;
        /// <summary>
        /// Raises the <see cref="ItemsSourceChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnItemsSourceChanged(EventArgs e)
        {
            if (ItemsSourceChanged != null)
            {
                ItemsSourceChanged(this, e);
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Raises the Click event when an element is clicked by the mouse.
        /// </summary>
        public event EventHandler<RoutedEventArgs> Click;
        /// <summary>
        /// Raises the Click event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnClick(RoutedEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        /// <summary>
        /// Raises the DoubleClick event when an element is double-clicked by the mouse.
        /// </summary>
        public event EventHandler<RoutedEventArgs> DoubleClick;
        /// <summary>
        /// Raises the DoubleClick event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnDoubleClick(RoutedEventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, e);
            }
        }
        /// <summary>
        /// Called when a key is pressed while the grid has focus.
        /// </summary>
        /// <param name="e">Event data for the <see cref="OnKeyDown"/> event.</param>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);
            _kbdHandler.HandleKeyDown(e);
        }

        internal void HandleKeyDown(KeyRoutedEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Occurs before the scroll position changes.
        /// </summary>
        public event EventHandler ScrollPositionChanging;
        /// <summary>
        /// Raises the <see cref="ScrollPositionChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnScrollPositionChanging(EventArgs e)
        {
            if (ScrollPositionChanging != null)
            {
                ScrollPositionChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs after the scroll position changes.
        /// </summary>
        public event EventHandler ScrollPositionChanged;
        /// <summary>
        /// Raises the <see cref="ScrollPositionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnScrollPositionChanged(EventArgs e)
        {
            if (ScrollPositionChanged != null)
            {
                ScrollPositionChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs before the current selection changes.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanging;
        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CellRangeEventArgs e)
        {
            if (SelectionChanging != null)
            {
                SelectionChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs after the current selection changes.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanged;
        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CellRangeEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs after the end user clicks a column header when the header.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortingColumn;
        /// <summary>
        /// Raises the <see cref="SortingColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSortingColumn(CellRangeEventArgs e)
        {
            if (SortingColumn != null)
            {
                SortingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs after the end user clicks a column header, but before actually applying
        /// the <see cref="ListSortDirection"/>.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortedColumn;
        /// <summary>
        /// Raises the <see cref="SortedColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSortedColumn(CellRangeEventArgs e)
        {
            if (SortedColumn != null)
            {
                SortedColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs before a column is resized by the user.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingColumn;
        /// <summary>
        /// Raises the <see cref="ResizingColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizingColumn(CellRangeEventArgs e)
        {
            if (ResizingColumn != null)
            {
                ResizingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs before a row is resized by the user.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingRow;
        /// <summary>
        /// Raises the <see cref="ResizingRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizingRow(CellRangeEventArgs e)
        {
            if (ResizingRow != null)
            {
                ResizingRow(this, e);
            }
        }

        /// <summary>
        /// Occurs after a column has been resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedColumn;
        /// <summary>
        /// Raises the <see cref="ResizedColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizedColumn(CellRangeEventArgs e)
        {
            if (ResizedColumn != null)
            {
                ResizedColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs after a row has been resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedRow;
        /// <summary>
        /// Raises the <see cref="ResizedRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizedRow(CellRangeEventArgs e)
        {
            if (ResizedRow != null)
            {
                ResizedRow(this, e);
            }
        }

        /// <summary>
        /// Occurs after a column has been dragged.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedColumn;
        /// <summary>
        /// Raises the <see cref="DraggedColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggedColumn(CellRangeEventArgs e)
        {
            if (DraggedColumn != null)
            {
                DraggedColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs after a row has been dragged.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedRow;
        /// <summary>
        /// Raises the <see cref="DraggedRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggedRow(CellRangeEventArgs e)
        {
            if (DraggedRow != null)
            {
                DraggedRow(this, e);
            }
        }

        /// <summary>
        /// Occurs before a column is dragged.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingColumn;
        /// <summary>
        /// Raises the <see cref="DraggingColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggingColumn(CellRangeEventArgs e)
        {
            if (DraggingColumn != null)
            {
                DraggingColumn(this, e);
            }
        }

        /// <summary>
        /// Occurs before a row is dragged.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingRow;
        /// <summary>
        /// Raises the <see cref="DraggingRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDraggingRow(CellRangeEventArgs e)
        {
            if (DraggingRow != null)
            {
                DraggingRow(this, e);
            }
        }

        /// <summary>
        /// Occurs at the beginning of a loading rows operation.
        /// </summary>
        public event EventHandler LoadingRows;
        /// <summary>
        /// Raises the <see cref="LoadingRows"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnLoadingRows(EventArgs e)
        {
            if (LoadingRows != null)
            {
                LoadingRows(this, e);
            }
        }

        /// <summary>
        /// Occurs at the end of a loading rows operation.
        /// </summary>
        public event EventHandler LoadedRows;
        /// <summary>
        /// Raises the <see cref="LoadedRows"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnLoadedRows(EventArgs e)
        {
            if (LoadedRows != null)
            {
                LoadedRows(this, e);
            }
        }

        /// <summary>
        /// Occurs when a <see cref="GroupRow"/> is expanded or collapsed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> GroupCollapsedChanging;
        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGroupCollapsedChanging(CellRangeEventArgs e)
        {
            if (GroupCollapsedChanging != null)
            {
                GroupCollapsedChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs after a <see cref="GroupRow"/> has been expanded or collapsed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> GroupCollapsedChanged;
        /// <summary>
        /// Raises the <see cref="GroupCollapsedChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGroupCollapsedChanged(CellRangeEventArgs e)
        {
            if (GroupCollapsedChanged != null && !_restoringState)
            {
                GroupCollapsedChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when a cell enters edit mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> BeginningEdit;
        /// <summary>
        /// Raises the <see cref="BeginningEdit"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnBeginningEdit(CellEditEventArgs e)
        {
            if (BeginningEdit != null)
            {
                BeginningEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs after a cell enters edit mode and before the cell editor is displayed.
        /// </summary>
        public event EventHandler<CellEditEventArgs> PrepareCellForEdit;
        /// <summary>
        /// Raises the <see cref="PrepareCellForEdit"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnPrepareCellForEdit(CellEditEventArgs e)
        {
            if (PrepareCellForEdit != null)
            {
                PrepareCellForEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs before a cell exits edit mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> CellEditEnding;
        /// <summary>
        /// Raises the <see cref="CellEditEnding"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnCellEditEnding(CellEditEventArgs e)
        {
            if (CellEditEnding != null)
            {
                CellEditEnding(this, e);
            }
        }

        /// <summary>
        /// Occurs before a row exits edit mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> RowEditEnding;
        /// <summary>
        /// Raises the <see cref="RowEditEnding"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnRowEditEnding(CellEditEventArgs e)
        {
            if (RowEditEnding != null)
            {
                RowEditEnding(this, e);
            }
        }

        /// <summary>
        /// Occurs after a cell has exited edit mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> CellEditEnded;
        /// <summary>
        /// Raises the <see cref="CellEditEnded"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnCellEditEnded(CellEditEventArgs e)
        {
            if (CellEditEnded != null)
            {
                CellEditEnded(this, e);
            }
        }

        /// <summary>
        /// Occurs after a row has exited edit mode.
        /// </summary>
        public event EventHandler<CellEditEventArgs> RowEditEnded;
        /// <summary>
        /// Raises the <see cref="RowEditEnded"/> event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnRowEditEnded(CellEditEventArgs e)
        {
            if (RowEditEnded != null)
            {
                RowEditEnded(this, e);
            }
        }

        internal bool AllowEditing(int row, int col)
        {
            return _editHandler.AllowEditing(row, col);
        }

#endregion
        #region Implementation

#region Data Management
        /// <summary>
        /// Synchronize the <see cref="SelectedItem"/>, <see cref="SelectedIndex"/> 
        /// and <see cref="Selection"/> properties.
        /// </summary>
        internal void UpdateSelectedItems(bool viewNotification)
        {
            if (!_updatingSelection)
            {
                try
                {
                    // The guard is cleared in finally, so a throwing handler cannot leave
                    // selection sync switched off for good.
                    _updatingSelection = true;
                    UpdateSelectedItemsPrivate(viewNotification);
                }
                finally
                {
                    _updatingSelection = false;
                }
            }
        }
        /// <summary>
        /// A view notification copies the view's current item to the grid, and a grid notification
        /// copies the selected row to the view. Without synchronization, only grid changes update
        /// SelectedIndex and SelectedItem.
        /// </summary>
        private void UpdateSelectedItemsPrivate(bool viewNotification)
        {
            var cv = CollectionView;
            if (cv != null)
            {
                // synchronizing with current item
                if (IsSynchronizedWithCurrentItem)
                {
                    // view notification
                    if (viewNotification)
                    {
                        // update SelectedIndex
                        SelectedIndex = cv.CurrentPosition;

                        // update SelectedItem
                        SelectedItem = cv.CurrentItem;
                    }
                    // grid notification
                    else
                    {
                        // update current view index
                        int row = Selection.Row;
                        int index = GetDataIndex(row);
                        cv.MoveCurrentToPosition(index);

                        // update SelectedIndex
                        SelectedIndex = index;

                        // update SelectedItem
                        SelectedItem = row > -1 && row < Rows.Count ? Rows[row].DataItem : null;
                    }
                }
                // not synchronized
                else if (!viewNotification)
                {
                    // update SelectedIndex
                    int row = Selection.Row;
                    int index = GetDataIndex(row);
                    SelectedIndex = index;

                    // update SelectedItem
                    SelectedItem = row > -1 && row < Rows.Count ? Rows[row].DataItem : null;
                }

                // update the SelectedItems collection
                SetValue(SelectedItemsProperty, new SelectedItemList(this));
            }
            // no data
            else
            {
                SelectedIndex = -1;
                SelectedItem = null;
                SetValue(SelectedItemsProperty, null);
            }
        }
        internal bool IsRangeValid(CellRange rng)
        {
            return rng.IsValid &&
                rng.BottomRow < Rows.Count &&
                rng.RightColumn < Columns.Count;
        }
        internal int GetDataIndex(int rowIndex)
        {
            Rows.Update();
            // Indexes outside the row collection map to -1. Unbound rows also give their own data
            // index, which is -1 for rows not bound to the view.
            return rowIndex > -1 && rowIndex < Rows.Count
                ? Rows[rowIndex].DataIndex
                : -1;
        }
        internal int GetRowIndex(int dataIndex)
        {
            if (dataIndex > -1)
            {
                Rows.Update();
                // The search starts at dataIndex, because a data item's row can only sit at or
                // after its position in the view; group rows and other unbound rows only push it
                // further down.
                for (int r = dataIndex; r < Rows.Count; r++)
                {
                    if (Rows[r].DataIndex == dataIndex)
                    {
                        return r;
                    }
                }
            }
            return -1;
        }

        // invoke the cell factory to create a cell
        internal FrameworkElement CreateCell(GridPanel panel, CellRange rng)
        {
            var cf = GetCellFactory();
            return cf.CreateCell(this, panel.CellType, rng);
        }

        // invoke the cell factory to dispose of a cell (e.g. remove event handlers)
        internal void DisposeCell(GridPanel panel, FrameworkElement cell)
        {
            var cf = GetCellFactory();
            cf.DisposeCell(this, panel.CellType, cell);
        }

        // invoke the merge manager to merge a range when needed
        // or when users clicks on a header to indicate a GroupRow (q459)
        internal CellRange GetMergedRange(GridPanel panel, CellRange rng)
        {
            if (_mergeManager != null)
            {
                // chk for cells panel and GroupRow status (q459)
                bool isGroupRow = panel == _gCells && Rows[rng.Row] is GroupRow;

                // check allowMerge value, allow if isGroupRow
                var allowed = AllowMerging;
                if (allowed != FlexGrid.AllowMerging.None || isGroupRow)
                {
                    switch (panel.CellType)
                    {
                        case CellType.Cell:
                            if ((allowed & FlexGrid.AllowMerging.Cells) == 0 && !isGroupRow)
                            {
                                return rng; // per spec -- just return
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                        case CellType.ColumnHeader:
                            if ((allowed & FlexGrid.AllowMerging.ColumnHeaders) == 0)
                            {
                                return rng; // per spec -- just return
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                        case CellType.RowHeader:
                            if ((allowed & FlexGrid.AllowMerging.RowHeaders) == 0)
                            {
                                return rng; // per spec -- just return
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                        case CellType.TopLeft:
                            // Top-left cells merge only when all header merge flags are set, not
                            // when just one of them is.
                            if ((allowed & FlexGrid.AllowMerging.AllHeaders) == 0)
                            {
                                return rng; // per spec -- just return
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                    }
                }
            }
            return rng;
        }
        // sorting
        internal ListSortDirection? GetColumnSort(int col)
        {
            var icv = _view as IC1CollectionView;
            if (icv != null)
            {
                var sd = GetNormalizedSortDescription(Columns[col].BoundPropertyName);
                foreach (var d in icv.SortDescriptions)
                {
                    if (d.PropertyName == sd)
                    {
                        return d.Direction;
                    }
                }
            }
            return null;
        }
        internal string GetNormalizedSortDescription(string boundPropertyName)
        {
            return boundPropertyName;
        }

        internal SelectionHandler SelectionHandler
        {
            get { return _selHandler; }
        }

        // update the grid when the data source changes
        void _view_VectorChanged(IObservableVector<object> sender, IVectorChangedEventArgs e)
        {
            // check whether we've changed item types
            if (_props == null || _props.Count == 0 || _itemType != GetItemType(_view))
            {
                if (_itemType == null || !C1.Util.Util.IsPrimitive(_itemType))
                {
                    if (GetItemType(_view) != typeof(System.Object))
                    {
                        OnItemsSourceChanged(false);
                        return;
                    }
                }
            }
            OnViewChanged(sender, e);
        }
        internal void OnViewChanged(IObservableVector<object> sender, IVectorChangedEventArgs e)
        {
            // handle hierarchical items
            if (GetChildItemsPropertyInfo() != null)
            {
                // refresh items, inserting/expanding rows according
                // to the current states (like CreateGroupRows does)
                using (Rows.DeferNotifications())
                {
                    // save collapsed state for GroupRow objects
                    var exp = new Dictionary<object, bool>();
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var gr = Rows[i] as GroupRow;
                        if (gr != null && gr.IsCollapsed && gr.DataItem != null)
                        {
                            exp[gr.DataItem] = true;
                        }
                    }

                    // refresh
                    LoadRows();

                    // restore collapsed states
                    _restoringState = true;
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var gr = Rows[i] as GroupRow;
                        if (gr != null && exp.ContainsKey(gr.DataItem))
                        {
                            gr.IsCollapsed = true;
                        }
                    }
                    _restoringState = false;
                }

                return;
            }

            // update items
            var rows = Rows;
            var index = (int)e.Index;
            var rowIndex = GetRowIndex(index);
            if (e.CollectionChange == Windows.Foundation.Collections.CollectionChange.ItemInserted)
            {
                // create a new row and bind it to the data item
                var row = CreateBoundRow(sender[index]);

                // insert row at the specified position
                if (rowIndex < 0)
                {
                    // append at the end
                    rowIndex = rows.Count;

                    // newrowtemplate?
                    if (rows.Count > 0 && rows[rows.Count - 1] is NewRowTemplate)
                    {
                        rowIndex--;
                    }
                }
                if (rowIndex > -1)
                {
                    rows.Insert(rowIndex, row);
                }
                else
                {
                    LoadRows();
                }
            }
            else if (e.CollectionChange == Windows.Foundation.Collections.CollectionChange.ItemRemoved)
            {
                // remove row from the collection
                if (rowIndex > -1)
                {
                    rows.RemoveAt(rowIndex);
                    _selHandler.UpdateRowSelection();
                }
                else
                {
                    LoadRows();
                }
            }
            else if (e.CollectionChange == Windows.Foundation.Collections.CollectionChange.ItemChanged)
            {
                // update item in row
                rows[rowIndex].DataItem = sender[index];

                // invalidate cells in this row and update bindings
                _gCells.Invalidate(new CellRange(rowIndex, 0, rowIndex, Columns.Count - 1));
            }
            else
            {
                // refresh the entire grid
                LoadRows();
            }

            // update group rows
            if (e.CollectionChange != Windows.Foundation.Collections.CollectionChange.Reset)
            {
                // Group rows are rebuilt after single-item changes. A reset already rebuilt them
                // through LoadRows. After an insert, the saved collapsed states are forced back
                // onto the new rows.
                CreateGroupRows(e.CollectionChange == Windows.Foundation.Collections.CollectionChange.ItemInserted);
            }

            // update the NewItemTemplate
            _addNewHandler.UpdateNewRowTemplate();

            // re-calculate all aggregates
            UpdateAggregates(null, true);

            // update currency
            if (!IsCommitting)
            {
                _view_CurrentChanged(this, e);
            }

            // refresh
            InvalidateArrange();
        }
        
        void LoadRows()
        {
            if (_view != null)
            {
                OnLoadingRows(EventArgs.Empty);

                // refresh data rows
                using (Rows.DeferNotifications())
                {
                    // clear and recreate all rows
                    Rows.Clear();
                    CreateBoundRows();

                    // update group rows
                    _groupsDirty = true;
                    CreateGroupRows(false);
                }

                OnLoadedRows(EventArgs.Empty);

                // update rows to allow/disallow user adding
                _addNewHandler.UpdateNewRowTemplate();

                // recalculate all aggregates (q543)
                UpdateAggregates(null, true);

                // select ListBox items
                if (SelectionMode == FlexGrid.SelectionMode.ListBox)
                {
                    // select items that are currently selected
                    var sel = Selection;
                    for (int r = 0; r < Rows.Count; r++)
                    {
                        Rows[r].SetFlag(RowColFlags.Selected, sel.ContainsRow(r));
                    }
                }

                // update appearance
                Invalidate();
            }
        }

        /// <summary>
        /// Inserts the group row for one view group and, before that, rows for its subgroups. It
        /// returns the row index after the group's items and its own group row. For a bottom-level
        /// group of 5 items starting at 10, the group row goes at 10 and 16 is returned.
        /// </summary>
        private int InsertGroupRows(ICollectionViewGroup group, int level, int index, Dictionary<object, GroupRow> groupRows)
        {
            // listen to changes in this group's ObservableCollection
            var ivb = group.GroupItems;
            if (ivb != null)
            {
                ivb.VectorChanged -= ncc_VectorChanged;
                ivb.VectorChanged += ncc_VectorChanged;
            }

            // reuse existing group row (retains Collapsed state)
            GroupRow row;
            if (!groupRows.TryGetValue(groupRows, out row))
            {
                row = new GroupRow();
            }

            // initialize
            row.Level = level;
            row.Group = group;

            // insert group rows
            int start = index;

            // update index
            var cg = group as CollectionViewGroup;
            if (cg != null)
            {
                if (cg.IsBottomLevel)
                {
                    // A bottom-level group only moves the index past its items, because its data
                    // rows already exist.
                    index += cg.ItemCount;
                }
                else
                {
                    foreach (CollectionViewGroup gg in (ReadOnlyObservableCollection<object>)cg.Items)
                    { 
                        index = InsertGroupRows(gg, level + 1, index, groupRows);
                    }
                }
            }

            else
            {
                   index += ((IObservableVector<object>)group.GroupItems).Count; // (mb0909.12)
            }

            // add group and return the updated index
            {
                bool parentCollapsed = false;
                if (GroupRowPosition == GroupRowPosition.AboveData)
                {

                    // The new row takes the parent-collapsed flag from the row it displaces, so a
                    // group inside a collapsed parent starts collapsed.
                    parentCollapsed = start < Rows.Count && Rows[start].GetFlag(RowColFlags.ParentCollapsed);
                    Rows.Insert(start, row); // (zp7274)
                }
                else
                {
                    parentCollapsed = index < Rows.Count && Rows[index].GetFlag(RowColFlags.ParentCollapsed);
                    Rows.Insert(index, row);
                }
                row.SetFlag(RowColFlags.Collapsed, parentCollapsed);
                return index + 1;
            }
        }

        // create new group rows when observable collections change
        void ncc_VectorChanged(IObservableVector<object> sender, IVectorChangedEventArgs e)
        {
            // stop listening when items are removed from the collection
            if (e.CollectionChange == CollectionChange.ItemRemoved)
            {
                var ivb = sender;
                if (ivb != null)
                {
                    ivb.VectorChanged -= ncc_VectorChanged;
                }
            }
            // The groups are only marked dirty here; the rebuild happens on the next view change
            // or load.
            _groupsDirty = true;
        }

        void _view_CurrentChanged(object sender, object e)
        {
            if (_view != null && !_updatingSelection && IsSynchronizedWithCurrentItem)
            {                
                // set current selection based on currency    
                UpdateSelectedItems(true);

                // need to select the current item (only) if it had been loaded
                var rng = Selection;
                // Selection follows the view's current item only when its row exists, for example
                // after incremental loading. Otherwise the index is -1.
                int index = GetRowIndex(_view.CurrentPosition);
                if (index != rng.Row)
                {
                    rng.Row = rng.Row2 = index;
                    Select(rng, false);
                    // Scrolling is vertical only, so the horizontal position stays where it is.
                    if (KeepCurrentVisible)
                    {  
                        ScrollIntoView(index, -1);
                    }
                }
            }
        }
#endregion

#region UI Settings

        // update scrollbars when the layout changes
        void UpdateScrollBars()
        {

        }

        void UpdateScrollbarVisibility(ScrollBar sb, ScrollBarVisibility sbv, bool visible)
        {
            if (sbv == ScrollBarVisibility.Auto)
            {
                sb.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        // update star sizes/scrollbars when we know how big the grid is
        internal void UpdateStarSizes()
        {
            if (_scrollViewer != null && Columns != null && Columns.Grid == this)
            {
                // Star columns share the viewport width left after the row headers.
                double width = Math.Max(0, _scrollViewer.ViewportWidth - ((_scrollViewer.LeftHeader as FrameworkElement).ActualWidth)); // (auto hide)
                Columns.UpdateStarSizes(width);
            }
        }
#endregion

#region Item initialization

        Dictionary<string, CustomPropertyInfo> GetItemProperties()
        {
            var props = new Dictionary<string, CustomPropertyInfo>();

            if (_view != null)
            {
                // get the item type
                _itemType = GetItemType(_view);

                // primitive item types only generate one column (will not handle Nullable<>?)
                if (_itemType != null && !C1.Util.Util.IsPrimitive(_itemType))
                {
                    // get properties from the item type
                    var pis = _itemType.GetRuntimeProperties();
                    foreach (var pi in pis)
                    {
                        var parms = pi.GetIndexParameters();
                        if (parms == null || parms.Length <= 0)
                        {
                            // Duplicate property names, such as a hidden base member, keep the
                            // last one enumerated.
                            props[pi.Name] = new CustomPropertyInfo(pi);
                        }
                    }
                }
            }

            // done
            return props;
        }

        Type GetItemType(ICollectionView view)
        {
            // fast way to get ItemType when there is a current item
            if (view != null && view.CurrentItem != null)
            {
                return view.CurrentItem.GetType();
            }

            // slow way: enumerate to find the first non-null item
            if (view != null)
            {
                foreach (var item in (IEnumerable)view)
                {
                    if (item != null)
                    {
                        return item.GetType();
                    }
                }
            }

            // emtpy collection or all-null items
            return null;
        }

        void ClearAutoGeneratedColumns()
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].AutoGenerated)
                {
                    Columns.RemoveAt(i);
                    i--;
                }
            }
        }

        void GenerateColumns(Dictionary<string, CustomPropertyInfo> props)
        {
            if (props.Count == 0 && _view != null)
            {
                // items are primitive types: generate just one column
                var itemType = GetItemType(_view);
                if (C1.Util.Util.IsPrimitive(itemType))
                {
                    var c = new Column();
                    BindAutoColumn(c, itemType);
                    c.AutoGenerated = true;
                    Columns.Add(c);
                }
            }
            else
            {
                // generate one column per property in the item source type
                foreach (var p in props.Values)
                {
                    var c = new Column();
                    BindAutoColumn(c, p);
                    c.AutoGenerated = true;
                    Columns.Add(c);
                }

                DataAnnotations.ApplyAttributes(this);
            }
        }

        void BindAutoColumn(Column c, CustomPropertyInfo cpi)
        {
            var name = cpi.Name;
            var letters = new List<char> { '/', '.' };
            // Brackets are removed only from simple names. Names with path separators keep them,
            // because they are part of an indexed path.
            var isMultiLevel = letters.Any(letter => name.Contains(letter));
            if (name != null && name.StartsWith("[") && name.EndsWith("]") && !isMultiLevel)
            {
                // remove any brackets around the column name
                name = name.Substring(1, name.Length - 2);
            }

            // create a Binding object to update the data source
            var binding = new Binding() { Path = new PropertyPath(name) };
            binding.Mode = cpi.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            binding.Converter = _defaultColumnValueConverter;
            // The column is passed as the converter parameter, so the shared converter can use
            // that column's format and type.
            binding.ConverterParameter = c; // (mb0926.69)

            // Validation errors are shown on the binding only when ShowErrors is on when the
            // column is created.
            C1.Util.Util.SetBindingValidation(binding, ShowErrors);

            // initialize the column
            c.ColumnName = cpi.DisplayName;
            c.Binding = binding;
            c.PropertyInfo = cpi.PropertyInfo;
            c.IsReadOnly = cpi.IsReadOnly;
            InitializeAutoColumn(c, cpi.PropertyType);
        }

        // create a column from an element in an array
        void BindAutoColumn(Column c, Type type)
        {
            c.Header = type != null ? type.Name : null;

            var binding = new Binding();
            if (c.BoundPropertyName == null)
            {
                binding.Mode = BindingMode.OneWay;

            }
            c.Binding = binding;

            // using a hardcoded converter class until we have the "set" counterpart
            binding.Converter = new ValueTypeConverter();

            InitializeAutoColumn(c, type);
        }

        void InitializeAutoColumn(Column c, Type type)
        {
            // save type and get the non-nullable version
            c.DataType = type;
            // Nullable types get the same width and format as their underlying type.
            type = TypeEx.GetNonNullableType(type);

            // string properties get wide columns
            if (type == typeof(string))
            {
                c.Width = new GridLength(180);
            }
            // numeric properties get a number format
            else if (TypeEx.IsNumericIntegral(type))
            {
                c.Width = new GridLength(80);
                c.Format = "n0";
            }
            else if (TypeEx.IsNumericNonIntegral(type))
            {
                c.Width = new GridLength(80);
                c.Format = "n2";
            }
            // boolean properties get narrow columns
            else if (type == typeof(bool))
            {
                c.Width = new GridLength(60);
            }
            // format date columns
            else if (type == typeof(DateTime))
            {
                c.Format = "d";
            }
        }

        internal void BindColumn(Column c)
        {
            // bind columns that don't have a binding set and extract the property info
            var b = c.Binding;
            if (b != null)
            {
                var path = b.Path != null ? b.Path.Path : string.Empty;
                CustomPropertyInfo p = null;
                // Only columns with a path that matches a source property get property info. The
                // data type is filled in only if it is not set, or is set only to object.
                if (_props != null && b.Path != null && _props.TryGetValue(path, out p))
                {
                    c.PropertyInfo = p.PropertyInfo;
                    if (c.PropertyInfo == null)
                    {
                        if (c.DataType == null || c.DataType == typeof(System.Object))
                        {
                            c.DataType = p.PropertyType;
                        }
                    }
                }

                // create column name based on bound property name
                if (string.IsNullOrEmpty(c.ColumnName))
                {
                    c.ColumnName = p != null ? p.DisplayName : path;
                }

                // set the default format converter for columns that don't
                // have a converter on the binding
                if (b.Converter == null && !string.IsNullOrEmpty(c.Format))
                {
                    b.Converter = _defaultColumnValueConverter;
                    b.ConverterParameter = c; // (mb0926.69)
                }
            }
        }

        bool TryParseGridLength(string width, out GridLength gl)
        {
            // The result defaults to Auto. "auto" in any case gives Auto; "N*" gives N star; a
            // bare "*" gives 1 star; any other number gives N pixels. Numbers are read with the
            // invariant culture, so saved layouts load the same way in every locale.
            gl = new GridLength(1, GridUnitType.Auto);
            if (width.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            double n = 1;
            var unitType = GridUnitType.Pixel;
            if (width.EndsWith("*"))
            {
                unitType = GridUnitType.Star;
                width = width.Substring(0, width.Length - 1);
            }
            if (width.Length == 0 || double.TryParse(width, NumberStyles.Any, CultureInfo.InvariantCulture, out n))
            {
                gl = new GridLength(n, unitType);
                return true;
            }
            return false;
        }
#endregion

#region ** clipboard

        string GetClipString(CellRange rng, ClipboardCopyMode copyMode, bool selection)
        {
            // validate parameter
            if (!rng.IsValid)
            {
                return string.Empty;
            }

            // no items to copy: just return an emptystring
            if (copyMode == ClipboardCopyMode.None)
            {
                return string.Empty;
            }

            // build string
            var sb = new StringBuilder();
            bool chkRow = false, chkCol = false;

            // check selection; if selection empty, check for row or column select and select the entire row or column
            if (selection)
            {
                // A row or column selected by its header widens the copy to the whole grid. Only
                // the selected rows, or the selected columns when no row is selected, are then
                // copied.
                for (int r = 0; r < Rows.Count; r++)
                {
                    if (Rows[r].Selected)
                    {
                        chkRow = true;
                        break;
                    }
                }
                for (int c = 0; c < Columns.Count; c++)
                {
                    if (Columns[c].Selected)
                    {
                        chkCol = true;
                        break;
                    }
                }
                if (chkRow || chkCol)
                {
                    rng.SetRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                    chkCol = !chkRow;
                }
                else if (SelectionMode == FlexGrid.SelectionMode.Row || SelectionMode == FlexGrid.SelectionMode.RowRange)
                {
                    rng.Column = 0;
                    rng.Column2 = Columns.Count - 1;
                }
            }

            // include col headers?
            if (copyMode == ClipboardCopyMode.IncludeColumnHeaders || copyMode == ClipboardCopyMode.IncludeAllHeaders)
            {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                { 
                    // include row headers?
                    if (copyMode == ClipboardCopyMode.IncludeAllHeaders)
                    {
                        for (int c = 0; c < TopLeftCells.Columns.Count; c++)
                        {
                            var ci = TopLeftCells.GetDataFormatted(r, c);
                            var s = ci != null ? ci.ToString() : string.Empty;
                            // Tabs inside cell text become spaces, so they cannot be read as
                            // column separators when pasted.
                            s = s.Replace('\t', ' ');
                            sb.AppendFormat("{0}\t", s);
                        }
                    }

                    // copy selected column headers
                    bool first = true;
                    for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
                    {
                        if (Columns[c].Visible)
                        {
                            if (!chkCol || Columns[c].Selected)
                            {
                                // add \t
                                if (!first)
                                {
                                    sb.Append('\t');
                                }
                                first = false;
                                string data = ColumnHeaders.GetDataFormatted(r, c) as string;
                                var s = data == null || data == string.Empty
                                    ? Columns[c].GetHeader() : data.ToString();
                                if (s != null)
                                {
                                    sb.Append(s.Replace('\t', ' '));
                                }
                            }
                        }
                    }
                    sb.AppendLine();
                }
            }

            // go through cells in the range
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                // skip deselected rows
                if (Rows[r].Selected || !chkRow)
                {
                    // skip hidden rows
                    if (Rows[r].Visible)
                    {
                        // copy row header
                        if (copyMode == ClipboardCopyMode.IncludeRowHeaders ||
                            copyMode == ClipboardCopyMode.IncludeAllHeaders)
                        {
                            for (int c = 0; c < RowHeaders.Columns.Count; c++)
                            {
                                // skip hidden row header columns
                                if (RowHeaders.Columns[c].Visible)
                                {
                                    var ci = RowHeaders.GetDataFormatted(r, c);
                                    var s = ci != null ? ci.ToString() : string.Empty;
                                    s = s.Replace('\t', ' ');
                                    sb.AppendFormat("{0}\t", s);
                                }
                            }
                        }

                        // copy item from selected row
                        bool first = true;
                        for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
                        {
                            // skip hidden/deselected columns
                            if (Columns[c].Visible)
                            {
                                if (!chkCol || Columns[c].Selected)
                                {
                                    // add \t
                                    if (!first)
                                    {
                                        sb.Append('\t');
                                    }
                                    first = false;
                                    string s = Cells.GetDataFormatted(r, c) as string;
                                    
                                    // use the group header text in the first column of group rows (q578)
                                    if (string.IsNullOrEmpty(s) && Rows[r] is GroupRow && Columns[c].Left == 0)
                                    {
                                        GroupRow gr = Rows[r] as GroupRow;
                                        s = (string)GetGroupHeaderConverter().Convert(null, typeof(string), gr, Language);
                                    }
                                    string t = s != null ? s.ToString() : string.Empty;
                                    t = t.Replace('\t', ' ');
                                    sb.Append(t);
                                }
                            }
                        }
                        sb.AppendLine();
                    }
                }
            }
            return sb.ToString();
        }

        
#endregion

#region ** formatting helpers

        internal CultureInfo GetCultureInfo()
        {
            // The culture is cached and looked up again only when Language changes.
            if (_ci == null || _lang != Language)
            {
                _lang = Language;
                _ci = C1.Util.Util.GetEquivalentCulture(_lang);
            }
            return _ci;
        }

        internal bool TryChangeType(ref object value, Type type)
        { 
            if (type != null && type != typeof(object))
            {
                // Null or empty values become null for nullable targets. A null value for a
                // non-nullable value type cannot be converted.
                if (TypeEx.IsNullableType(type))
                {
                    if (value == null || Object.Equals(value, String.Empty))
                    {
                        value = null;
                        return true;
                    }
                    type = Nullable.GetUnderlyingType(type);
                }
                else if (type.GetTypeInfo().IsValueType && value == null)
                {
                    return false;
                }

                var ci = GetCultureInfo();

                // handle numbers expressed as a percentage
                var s = value as string;
                if (!string.IsNullOrEmpty(s) && TypeEx.IsNumeric(type))
                {
                    // A percent sign at either end divides the value by 100. "%12", "12%" and "12"
                    // give 0.12, 0.12 and 12.
                    bool isPercentage = s[0] == '%' || s[s.Length - 1] == '%';
                    if (isPercentage)
                    {
                        s = s.Trim(new char[] { '%' });
                    }
                    decimal d;
                    if (decimal.TryParse(s, NumberStyles.Any, ci, out d))
                    {
                        if (isPercentage)
                        {
                            value = d / 100;
                        }
                        else
                        {
                            value = d;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // convert item to the target type
                try
                {
                    // The conversion uses the grid's culture, so decimal separators match what the
                    // user sees.
                    value = Convert.ChangeType(value, type, ci); // (mb2008.133)
                }
                catch
                {
                    return false;
                }
            }

            // success
            return true;
        }

        // convert a string into a number (using grid's CultureInfo to allow automatic grid updates)
        internal object StringToNumber(object val, int colIndex)
        {
            Column col;
            if (colIndex > -1 && colIndex < Columns.Count)
            {
                col = Columns[colIndex];
                // use the column's data type when available
                if (col.DataType != null)
                {
                    col.TryChangeType(ref val);
                    return val;
                }
            }

            // try converting to a number (allow some culture-dependent formats)
            var s = val as string;
            if (s != null)
            {
                var ci = GetCultureInfo();
                int i;
                // int is tried first, so "42" stays an integer and "4.2" becomes a double.
                if (int.TryParse(s, NumberStyles.Any, ci, out i))
                {
                    return i;
                }
                double d;
                if (double.TryParse(s, NumberStyles.Any, ci, out d))
                {
                    return d;
                }
            }

            // return original value if it can't be converted
            return val;
        }

#endregion
#region ** dependency property helpers

        /// <summary>
        /// Style properties redraw the grid when they change. Other properties go through
        /// OnGridPropertyChanged for targeted handling.
        /// </summary>
        static DependencyProperty Register(string name, Type type, bool invalidate, object defVal)
        {
            PropertyMetadata md = invalidate
                ? new PropertyMetadata(defVal, OnPropertyInvalidate)
                : new PropertyMetadata(defVal, OnPropertyChanged);
            return DependencyProperty.Register(name, type, typeof(BrateTra), md);
        }

        static DependencyProperty Register(string name, Type type, bool invalidate)
        {
            PropertyMetadata md = invalidate
                ? new PropertyMetadata(null, OnPropertyInvalidate)
                : new PropertyMetadata(null, OnPropertyChanged);
            return DependencyProperty.Register(name, type, typeof(BrateTra), md);
        }

        static DependencyProperty Register(string name, Type type)
        {
            return Register(name, type, false);
        }

        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var g = (BrateTra)d;
            g.OnGridPropertyChanged(e);
        }

        static void OnPropertyInvalidate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var g = (BrateTra)d;
            g.Invalidate();
        }
#endregion
#endregion
        #region Save support
        /// <summary>
        /// Saves the contents of the grid to a stream in the specified <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="sw">Writer that receives the grid content.</param>
        /// <param name="format">Format of the saved content.</param>
        /// <param name="options">Options indicating what content to save.</param>
        public void Save(StreamWriter sw, FileFormat format, SaveOptions options)
        { 
            switch (format)
            {
                case FileFormat.Csv:
                    // CSV uses the culture's list separator, so locales with comma decimals get
                    // semicolon fields. Quotes are doubled and every field is quoted; "a\"b"
                    // becomes "\"a\"\"b\"".
                    string csvSep = GetCultureInfo().TextInfo.ListSeparator;
                    SaveText(sw, options, csvSep, "\"", "\"\"", "\"{0}\"");
                    break;
                case FileFormat.Text:
                    // Text output separates fields with tabs and turns tabs in the content into
                    // spaces.
                    SaveText(sw, options, "\t", "\t", " ", "{0}");
                    break;
                case FileFormat.Html:
                    SaveHtml(sw, options);
                    break;
            }
        }
        /// <summary>
        /// Saves the contents of the grid to a stream in the specified <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="stream">Stream with the content to save.</param>
        /// <param name="format">Format of the saved content.</param>
        /// <param name="encoding">A <see cref="Encoding"/> that specifies the used encoding.</param>
        /// <param name="options">Options indicating what content to save.</param>
        public void Save(Stream stream, FileFormat format, Encoding encoding, SaveOptions options)
        {
            var stmWrite = new StreamWriter(stream, encoding);
            Save(stmWrite, format, options);
        }

        /// <summary>
        /// Saves the contents of the grid to a stream in the specified <see cref="FileFormat"/>.
        /// </summary>
        /// <param name="stream">Stream with the content to save.</param>
        /// <param name="format">Format of the saved content.</param>
        /// <param name="options">Options indicating what content to save.</param>
        /// <remarks>Since no encoding is specified as an output parameter, UTF8 is used by default.</remarks>
        public void Save(Stream stream, FileFormat format, SaveOptions options)
        {
            Save(stream, format, Encoding.UTF8, options);
        }

        /// <summary>
        /// Saves the contents of the grid to a stream in the specified <see cref="FileFormat"/>.
        /// </summary>
        /// <remarks>
        /// Just an overload for the full method of Save but only has two parameters instead of
        /// four. The two parameters are stream(representing the file) and the file format which
        /// is part of the <see cref="FileFormat"/> enumeration.
        /// </remarks>
        /// <param name="stream">Stream with the content to save.</param>
        /// <param name="format">Format of the saved content.</param>
        public void Save(Stream stream, FileFormat format)
        {
            // value of options parameter just includes the formatted,
            // and whatever headers are in their HeadersVisibility property
            SaveOptions options = SaveOptions.Formatted;
            switch (this.HeadersVisibility)
            {
                case HeadersVisibility.All:
                    options |= SaveOptions.SaveHeaders;
                    break;
                case HeadersVisibility.Column:
                    options |= SaveOptions.SaveColumnHeaders;
                    break;
                case HeadersVisibility.Row:
                    options |= SaveOptions.SaveRowHeaders;
                    break;
            }

            Save(stream, format, options);
        }

      
        #region ** CSV/Text support

        /// <summary>
        /// parms holds the separator, the text to escape, its replacement, and the field format, in
        /// that order.
        /// </summary>
        void SaveText(StreamWriter sw, SaveOptions options, params string[] parms)
        {
            bool saveHeaders = (options & SaveOptions.SaveColumnHeaders) != 0;
            bool saveRowHeaders = (options & SaveOptions.SaveRowHeaders) != 0;

            // column headers
            if (saveHeaders)
            {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    var sb = new StringBuilder();

                    // top left cells and row headers
                    if (saveRowHeaders)
                    {
                        SaveRow(sb, TopLeftCells, r, options, parms);
                    }

                    // column headers
                    SaveRow(sb, ColumnHeaders, r, options, parms);

                    // add to stream
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }

            // cells
            for (int r = 0; r < Cells.Rows.Count; r++)
            {
                var sb = new StringBuilder();

                // row headers
                if (saveRowHeaders)
                {
                    SaveRow(sb, RowHeaders, r, options, parms);
                }

                // items
                SaveRow(sb, Cells, r, options, parms);

                // add to stream
                if (sb.Length > 0)
                {
                    sw.WriteLine(sb.ToString());
                }
            }

            // done
            sw.Flush();
        }
        void SaveRow(StringBuilder sb, GridPanel p, int row, SaveOptions options, string[] parms)
        {
            // skip invisible rows
            bool visRows = (options & SaveOptions.VisibleRows) != 0;
            if (visRows && p.Rows[row].ActualHeight == 0)
                return;

            // go through row panel columns
            int cnt = 0;
            bool formatted = (options & SaveOptions.Formatted) != 0;
            bool visCols = (options & SaveOptions.VisibleColumns) != 0;
            for (int c = 0; c < p.Columns.Count; c++)
            {
                // skip invisible columns
                if (visCols && p.Columns[c].ActualWidth == 0)
                    continue;

                // add "," or "\t" before each item (except the first one)
                if (sb.Length > 0)
                    sb.Append(parms[0]);

                // get item, build and append string, count items
                string s = GetCellText(p, row, c, formatted, visCols);
                s = s.Replace(parms[1], parms[2]);
                sb.AppendFormat(parms[3], s);
                cnt++;
            }

            // if we got any items and nothing to write, write a space
            if (cnt > 0 && sb.Length == 0)
                sb.Append(' ');
        }
        string GetCellText(GridPanel p, int row, int col, bool formatted, bool visCols)
        {
            // cell content
            object val = p[row, col];

            // Save column group according to Grid in UI (q522)
            if (val == null && p.Rows[row] is GroupRow && p.CellType == CellType.Cell)
            {
                // Group header text goes in the first column, or the first visible column when
                // only visible columns are saved.
                if ((!visCols && col == 0) || (visCols && col == p.Columns.FirstVisibleIndex))
                {
                    GroupRow gr = p.Rows[row] as GroupRow;
                    val = GetGroupHeaderConverter().Convert(null, typeof(string), gr, p.Grid.Language);
                    return val != null ? val.ToString() : string.Empty;
                }
            }

            // column headers
            if (val == null && p.CellType == CellType.ColumnHeader && row == 0)
            {
                val = GetColumnHeader(col);
            }

            // get formatted content
            if (formatted)
            {
                if (p.CellType == CellType.Cell || p.CellType == CellType.ColumnFooter)
                {
                    var r = p.Rows[row];
                    var c = p.Columns[col];
                    val = r.GetDataFormatted(c);
                }
            }

            // done
            return val != null ? val.ToString() : string.Empty;
        }
        string GetColumnHeader(int c)
        {
            Column col = Columns[c];
            string s = col.Header;
            return !string.IsNullOrEmpty(s) ? s : col.BoundPropertyName;
        }
        #endregion
        #region Html support

        void SaveHtml(StreamWriter sw, SaveOptions options)
        {
            sw.WriteLine("<html>\r\n<head>\r\n<style type='text/css'>");
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>\r\n<body>\r\n<table>");

            // column headers
            bool saveHeaders = (options & SaveOptions.SaveColumnHeaders) != 0;
            bool saveRowHeaders = (options & SaveOptions.SaveRowHeaders) != 0;
            if (saveHeaders)
            {
                sw.WriteLine("<thead>");
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    var sb = new StringBuilder();

                    // top left cells and row headers
                    if (saveRowHeaders)
                    {
                        SaveRowHtml(sb, TopLeftCells, r, options, "th");
                    }

                    // column headers
                    SaveRowHtml(sb, ColumnHeaders, r, options, "th");

                    // add to stream
                    if (sb.Length > 0)
                    {
                        sw.WriteLine("<tr>");
                        sw.Write(sb.ToString());
                        sw.WriteLine("</tr>");
                    }
                }
                sw.WriteLine("</thead>");
            }

            // cells
            sw.WriteLine("<tbody>");
            for (int r = 0; r < Rows.Count; r++)
            {
                var sb = new StringBuilder();

                // row headers
                if (saveRowHeaders)
                {
                    SaveRowHtml(sb, RowHeaders, r, options, "td");
                }

                // items
                SaveRowHtml(sb, Cells, r, options, "td");

                // add to stream
                if (sb.Length > 0)
                {
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
            }
            sw.WriteLine("</tbody>");

            // done
            sw.WriteLine("</table>\r\n</body>\r\n</html>");
            sw.Flush();
        }
        void SaveRowHtml(StringBuilder sb, GridPanel p, int row, SaveOptions options, string tdth)
        {
            // skip invisible rows
            bool visRows = (options & SaveOptions.VisibleRows) != 0;
            if (visRows && p.Rows[row].ActualHeight == 0) return;

            // save row
            bool formatted = (options & SaveOptions.Formatted) != 0;
            bool visCols = (options & SaveOptions.VisibleColumns) != 0;
            for (int c = 0; c < p.Columns.Count; c++)
            {
                // skip invisible columns
                if (visCols && p.Columns[c].ActualWidth == 0)
                    continue;

                // get content
                string s = GetCellText(p, row, c, formatted, visCols);
                s = HtmlEncode(s);

                // get class
                string cls = p.CellType == CellType.ColumnHeader || p.CellType == CellType.Cell
                    ? string.Format("c{0}", c)
                    : string.Format("h{0}", c);

                sb.AppendFormat("<{0} class={1}>{2}</{0}>\r\n", tdth, cls, s);
            }
        }
        string GetCss(SaveOptions options)
        {
            var sb = new StringBuilder();

            // table style
            sb.AppendFormat("\ttable\t{{ font-family:{0}; font-size:{1:0.##}pt; }}\r\n",
                FontFamily, (double)FontSize / 96 * 72);

            // th style
            sb.Append("\tth\t{ background-color:lightgray; }\r\n");

            // row header style
            if ((options & SaveOptions.SaveRowHeaders) != 0)
            {
                for (int c = 0; c < RowHeaders.Columns.Count; c++)
                {
                    Column col = RowHeaders.Columns[c];
                    if (col.ActualWidth > 0)
                    {
                        sb.AppendFormat("\t.h{0}\t {{ {1}background-color:lightgray; }}\r\n",
                            c, GetColumnStyle(col));
                    }
                }
            }

            // column style
            for (int c = 0; c < Columns.Count; c++)
            {
                Column col = Columns[c];
                if (col.ActualWidth > 0)
                {
                    sb.AppendFormat("\t.c{0}\t {{ {1} }}\r\n",
                        c, GetColumnStyle(col));
                }
            }

            // done
            return sb.ToString();
        }
        string GetColumnStyle(Column c)
        {
            var sb = new StringBuilder();
            // Only center and right alignment give a text-align rule; left and unset use the
            // browser default.
            sb.AppendFormat("width:{0}px; ", (int)c.ActualWidth);
            if (c.HorizontalAlignment != null)
            {
                switch (c.HorizontalAlignment)
                {
                    case Windows.UI.Xaml.HorizontalAlignment.Center:
                        sb.Append("text-align:center; ");
                        break;
                    case Windows.UI.Xaml.HorizontalAlignment.Right:
                        sb.Append("text-align:right; ");
                        break;
                }
            }
            return sb.ToString();
        }

        static string HtmlEncode(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // The ampersand is replaced first, so the entities added after it are not encoded
            // twice. Quotes are not changed.
            s = s.Replace("&", "&amp;");
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }
        #endregion

        #endregion

        #region Print
        public void Print(string docName)
        {
            PrintParameters pp = new PrintParameters();
            pp._docName = docName;
            
            PrintInternal(pp);
        }
        public void Print(string docName, ScaleMode scaleMode, Thickness margin, int maxPages)
        {
            PrintParameters pp = new PrintParameters();
            pp._docName = docName;
            pp._scaleMode = scaleMode;
            pp._margin = margin;
            pp._maxPages = maxPages;
            
            PrintInternal(pp);
        }
        // when a print operation is queued and about to start
        void PrintInternal(PrintParameters pp)   
        {
            _docName = pp._docName;
            _scaleMode = pp._scaleMode;
            _margin = pp._margin;
            _maxPages = pp._maxPages;
            
            _pages = null;
        }
        // build the page images for a range of cells
        public List<FrameworkElement> GetPageImages(CellRange rng, ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            List<FrameworkElement> pages = new List<FrameworkElement>();

            // validate cell range
            if (scaleMode == ScaleMode.Selection)
            {
                scaleMode = ScaleMode.ActualSize;
                rng = Selection;
            }
            if (rng.IsValid)
            {
                // The range is normalized, so later loops can use Row ≤ Row2 and Column ≤ Column2.
                rng = rng.Normalize();

                // get scaling factor
                _zoom = GetZoom(rng, scaleMode, pageSize);

                // split selection range into print ranges
                var rowBreaks = new List<int>();
                var colBreaks = new List<int>();
                GetPageBreaks(rng, scaleMode, pageSize, rowBreaks, colBreaks);

                // build printing ranges
                for (int r = 0; r < rowBreaks.Count; r++)
                {
                    // Pages fill across then down. When maxPages is reached, no more pages are
                    // added, but the outer loop still runs to its end.
                    for (int c = 0; c < colBreaks.Count && pages.Count < maxPages; c++)
                    {
                        // Each page starts one row or column after the previous break, and the
                        // first page starts at the range origin.
                        var rng2 = new CellRange(
                            r == 0 ? rng.Row : rowBreaks[r - 1] + 1,
                            c == 0 ? rng.Column : colBreaks[c - 1] + 1,
                            rowBreaks[r],
                            colBreaks[c]);

                        // create page and add it to the image list
                        var g = GetGridImage(rng2);
                        g.HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment.Left;
                        g.VerticalAlignment = Windows.UI.Xaml.VerticalAlignment.Top;

                        var page = new Canvas() { Width = pageSize.Width, Height = pageSize.Height };
                        // The image is drawn at its real size and then scaled down by the zoom. A
                        // zoom of 2 prints at half size.
                        g.RenderTransform = new ScaleTransform()
                        {
                            ScaleX = 1 / _zoom,
                            ScaleY = 1 / _zoom
                        };
                        page.Children.Add(g);
                        pages.Add(page);
                    }
                }
            }

            // done
            return pages;
        }

        // build the page images for the whole grid
        public List<FrameworkElement> GetPageImages(ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            CellRange rng = new CellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
            
            return GetPageImages(rng, scaleMode, pageSize, maxPages);
        }
        // returns an image of the grid showing the specified range
        public FrameworkElement GetGridImage(CellRange rng)
        {
            // create the image grid 
            var g = (BrateTra)Activator.CreateInstance(GetType());
            try
            {
                // add it to the visual tree to make sure it is functional
                _canvas.Children.Add(g);
                g.ApplyTemplate();

                // copy properties from viewing grid
                foreach (var p in this.GetType().GetRuntimeProperties())
                {
                    // Writable, non-indexed properties are copied, except the name, resources,
                    // items source and selection. Properties that fail to copy are skipped.
                    if (p.CanWrite &&                                               // read-write
                        p.GetIndexParameters().Length == 0 &&                       // non-indexed
                        p.Name != "Name" && p.Name != "Resources" &&              // non-copyable
                        p.Name != "ItemsSource" && p.Name != "Selection")           // can be large
                    {
                        try
                        {
                            p.SetValue(g, p.GetValue(this, null), null);
                        }
                        catch { /* ignore */ }
                    }
                }
                // The copy shares this grid's view instead of binding the items source again.
                g._view = _view;

                // give the image its own name
                g.Name = string.Format("{0}_{1:x}", Name, g.GetHashCode());

                // clone rows and columns
                var rows = CloneRows(ColumnHeaders);
                g.TopLeftCells.Rows = rows;
                g.ColumnHeaders.Rows = rows;
                rows = CloneRows(Cells);
                g.RowHeaders.Rows = rows;
                g.Cells.Rows = rows;

                var cols = CloneColumns(RowHeaders);
                g.TopLeftCells.Columns = cols;
                g.RowHeaders.Columns = cols;
                cols = CloneColumns(Cells);
                g.ColumnHeaders.Columns = cols;
                g.Cells.Columns = cols;

                // clone column/row settings
                g.Columns.MinSize = MinColumnWidth;
                g.Columns.MaxSize = MaxColumnWidth;
                g.Rows.MinSize = MinRowHeight;
                g.Rows.MaxSize = MaxRowHeight;

                // remove scrollbars and selection colors
                g.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                g.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                g.CursorBackground = null;
                g.SelectionBackground = null;
                g.ColumnHeaderSelectedBackground = null;
                g.RowHeaderSelectedBackground = null;

                // no marquee in print image
                g.ShowMarquee = false;

                // set image size 
                double width = g.Columns.GetFrozenSize();
                if ((g.HeadersVisibility & HeadersVisibility.Row) != 0)
                    width += g.RowHeaders.Columns.GetTotalSize();

                for (int c = Math.Max(Columns.Frozen, rng.LeftColumn); c <= rng.RightColumn; c++)
                {
                    width += Columns[c].ActualWidth;
                }
                double height = g.Rows.GetFrozenSize();
                if ((g.HeadersVisibility & HeadersVisibility.Column) != 0)
                    height += g.ColumnHeaders.Rows.GetTotalSize();
                for (int r = Math.Max(Rows.Frozen, rng.TopRow); r <= rng.BottomRow; r++)
                {
                    height += Rows[r].ActualHeight;
                }
                g.Width = width;
                g.Height = height;

                // show the print range in the image
                Rect rcSel = g.Cells.GetCellRect(rng);
                // The print fields make the copy's cells panel draw exactly the print range
                // instead of a scrolled range.
                g.isPrinting = true;
                g.printCellRange = rng;
                g.printRect = rcSel;
                g.UpdateLayout();
                g.Arrange(new Rect(0, 0, g.Width, g.Height));
            }
            finally
            {
                _canvas.Children.Remove(g);
            }
            return g;
        }
        // clone rows/columns
        RowCollection CloneRows(GridPanel panel)
        {
            var rows = new RowCollection(panel, (int)panel.Rows.DefaultSize);
            using (rows.DeferNotifications())
            {
                foreach (var row in panel.Rows)
                {
                    rows.Add(row);
                    row.List = panel.Rows;
                }
            }
            rows.MinSize = panel.Rows.MinSize;
            return rows;
        }
        ColumnCollection CloneColumns(GridPanel panel)
        {
            var cols = new ColumnCollection(panel, (int)panel.Columns.DefaultSize);
            cols.Indent = panel.Columns.Indent;
            using (cols.DeferNotifications())
            {
                foreach (var col in panel.Columns)
                {
                    cols.Add(col);
                    col.List = panel.Columns;

                }
            }
            return cols;
        }
        // creates a page image
        Grid CreatePageVisual(int pageIndex)
        {
            // prepare a grid with the right size
            var g = new Grid();
            // The page is a 3×3 grid whose outer rows and columns are the margins; the image sits
            // in the middle cell and the footer in the bottom margin.
            var rows = g.RowDefinitions;
            rows.Add(new RowDefinition() { Height = new GridLength(_margin.Top) });
            rows.Add(new RowDefinition());
            rows.Add(new RowDefinition() { Height = new GridLength(_margin.Bottom) });
            var cols = g.ColumnDefinitions;
            cols.Add(new ColumnDefinition() { Width = new GridLength(_margin.Left) });
            cols.Add(new ColumnDefinition());
            cols.Add(new ColumnDefinition() { Width = new GridLength(_margin.Right) });

            // footer
            var footer = new Border()
            {
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 12, 0, 0),
                BorderBrush = new SolidColorBrush(Colors.Black),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Child = new TextBlock() { Text = string.Format("{0} - {1} / {2}", _docName, pageIndex + 1, _pages.Count), HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment.Right }
            };
            footer.SetValue(Grid.ColumnProperty, 1);
            footer.SetValue(Grid.RowProperty, 2);
            g.Children.Add(footer);

            // add the current page image
            if (pageIndex > -1 && pageIndex < _pages.Count)
            {
                var content = _pages[pageIndex];
                content.SetValue(Grid.RowProperty, 1);
                content.SetValue(Grid.ColumnProperty, 1);
                g.Children.Add(content);
            }

            // done
            return g;
        }
        
        /// <summary>
        /// The zoom is at least 1, so content is only shrunk, never enlarged. SinglePage fits the
        /// tighter axis, and PageWidth fits width only. A 1200×900 range on an 800×1000 page gives
        /// 1.5 in both modes.
        /// </summary>
        double GetZoom(CellRange rng, ScaleMode scaleMode, Size pageSize)
        {
            double width = (HeadersVisibility & HeadersVisibility.Row) != 0 ? RowHeaders.Columns.GetTotalSize() : 0;
            for (int i = rng.LeftColumn; i <= rng.RightColumn; i++)
            {
                width += Columns[i].ActualWidth;
            }

            double height = (HeadersVisibility & HeadersVisibility.Column) != 0 ? ColumnHeaders.Rows.GetTotalSize() : 0;
            for (int i = rng.TopRow; i <= rng.BottomRow; i++)
            {
                height += Rows[i].ActualHeight;
            }

            double zoom = 1;
            switch (scaleMode)
            {
                case ScaleMode.SinglePage:
                    double zoomFit = Math.Max(width / pageSize.Width, height / pageSize.Height);
                    if (zoomFit > 1)
                        zoom = zoomFit;
                    break;

                case ScaleMode.PageWidth:
                    double zoomWidth = width / pageSize.Width;
                    if (zoomWidth > 1)
                        zoom = zoomWidth;
                    break;
            }

            return zoom;
        }

        // split selection into print ranges
        void GetPageBreaks(CellRange printRange, ScaleMode scaleMode, Size pageSize, List<int> rowBreaks, List<int> colBreaks)
        {
            // adjust viewport to account for zoom used to fit grid into pages
            double viewWidth = pageSize.Width * _zoom;
            double viewHeight = pageSize.Height * _zoom;

            // determine whether we need to add breaks
            bool addVerticalBreaks = scaleMode == ScaleMode.Default || scaleMode == ScaleMode.PageWidth || scaleMode == ScaleMode.ActualSize;
            bool addHorizontalBreaks = scaleMode == ScaleMode.ActualSize;

            // first compute the size of the columns/rows panels (if visible)
            double cw = Columns.GetFrozenSize();
            if ((HeadersVisibility & HeadersVisibility.Row) != 0)
            {
                cw += RowHeaders.Columns.GetTotalSize();
            }
            double ch = Rows.GetFrozenSize();
            if ((HeadersVisibility & HeadersVisibility.Column) != 0)
            {
                ch += ColumnHeaders.Rows.GetTotalSize();
            }

            // get row breaks
            rowBreaks.Clear();
            // Every page repeats the frozen rows and headers, so each new page starts counting
            // from that height.
            double accum = ch;
            for (int i = printRange.TopRow; i <= printRange.BottomRow && addVerticalBreaks == true; i++)
            {
                if (i >= Rows.Frozen)
                {
                    accum += Rows[i].ActualHeight;
                    if (accum > viewHeight)
                    {
                        // A break goes before the row that overflows, and that row starts the next
                        // page. A row taller than a page still gets a page of its own.
                        rowBreaks.Add(i - 1);
                        accum = ch + Rows[i].ActualHeight;
                    }
                }
            }
            // The end of the range always closes the last page, unless a break already sits on the
            // last row of the grid.
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != Rows.Count - 1)
            {
                rowBreaks.Add(printRange.Row2);
            }

            // get column breaks
            colBreaks.Clear();
            accum = cw;
            for (int i = printRange.LeftColumn; i <= printRange.RightColumn && addHorizontalBreaks == true; i++)
            {
                if (i >= Columns.Frozen)
                {
                    accum += Columns[i].ActualWidth;
                    if (accum > viewWidth)
                    {
                        colBreaks.Add(i - 1);
                        accum = cw + Columns[i].ActualWidth;
                    }
                }
            }
            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != Columns.Count - 1)
            {
                colBreaks.Add(printRange.Column2);
            }
        }
        #endregion

        #region Layout updates

        // update aggregates of unbound grids when the collection changes
        private void ncc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only unbound grids recalculate here; bound grids do it from view notifications.
            if (ItemsSource is null)
            {
                UpdateAggregates(null, false);

            }
        }

        private void _gCells_LayoutUpdated(object sender, object e)
        {
            UpdateMarquee();
            UpdateAdornerLocation();
        }

        private void OnGridLayoutUpdated(object sender, object e)
        {
            // refresh cells when the foreground changes
            if (Foreground != _lastForeground)
            {
                _lastForeground = Foreground;
                Invalidate();
                return;
            }

            // update control width and height (WP8 LayoutUpdated is fired later than in other platforms(Silverlight,
            // WinRT or WPF), so we need to check if refreshing is needed.)
            if (ViewRange.IsValid && Rows.Count > 0 && Columns.Count > 0 && Cells.IsEmpty() &&
                Rows.GetTotalSize() > 0 && Columns.GetTotalSize() > 0)
            {
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// Updates the marquee border around the selected cells.
        /// </summary>
        internal void UpdateMarquee()
        {
            // is the selection valid?
            if (ShowMarquee && IsRangeValid(Selection) && Rows.Count > 0 && Columns.Count > 0)
            {
                double dx = 0;
                double dy = 0;
                var selection = _selHandler.AdjustSelection(Selection, true);
                var rc = GetSelectionCellRect(selection);
                var renderSize = _canvas.RenderSize;

                if (IsRangeValid(selection) &&
                    rc.Width > 0 && rc.Height > 0 &&
                    renderSize.Width > 0 && renderSize.Height > 0)
                {
                    // set
                    var th = _marquee.StrokeThickness;
                    // The marquee is moved out by half the stroke width plus half a pixel, so its
                    // line falls outside the cells instead of covering them.
                    rc = new Rect(dx + rc.X - th / 2 - .5, dy + rc.Y - th / 2 - .5, rc.Width + th, rc.Height + th);
                    _marquee.SetValue(Canvas.LeftProperty, rc.X);
                    _marquee.SetValue(Canvas.TopProperty, rc.Y);
                    // The size is clamped to the canvas, so a selection that extends past the view
                    // is not drawn outside it.
                    _marquee.Width = Math.Min(rc.Width, Math.Max(0, renderSize.Width - rc.X));
                    _marquee.Height = Math.Min(rc.Height, Math.Max(0, renderSize.Height - rc.Y));
                    _marquee.Visibility = Visibility.Visible;
                    return;
                }

                // not visible
                _marquee.Visibility = Visibility.Collapsed;
                return;
            }

            // not visible
            _marquee.Visibility = Visibility.Collapsed;
        }
        internal Rect GetSelectionCellRect(CellRange rng)
        {
            // take merging into account
            foreach (var cr in rng.Cells)
            {
                rng = rng.Union(GetMergedRange(_gCells, cr));
            }

            // return cell rect
            return _gCells.GetCellRect(rng, true, true);
        }
        #endregion
    }
}
