/*
 * Lets users group, reorder and ungroup a BrateTra's rows by dragging column headers and group
 * markers, and keeps a row of GroupMarker elements in step with the GroupDescriptions of the
 * grid's collection view. Setting FlexGrid hooks the grid's column-drag and items-source events,
 * and those hook the current ICollectionView. Any change to its group descriptions, or a Reset,
 * rebuilds the markers. Drags run through a DragDropManager: Dragging works out _dropTarget and
 * _dropIndex from the pointer, and Dropped reads them with _dragSource to move a group, create
 * one, remove one or move a column. Starting a drag and dropping both commit pending grid and view
 * edits first.
 */
using C1.Silverlight;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.Silverlight.FlexGrid;
using System.Windows.Data;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Provide a user interface for grouping rows in a <see cref="BrateTra"/>.
    /// </summary>
    [TemplatePart(Name = "Markers", Type = typeof(StackPanel))]
    [TemplatePart(Name = "Watermark", Type = typeof(TextBlock))]
    public class BrateTraGroupPanel : Control
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrateTraGroupPanel"/> class.
        /// </summary>
        public BrateTraGroupPanel()
        {
            // Ties the control to the default style keyed by its own type, which supplies the
            // template holding the Markers and Watermark parts.
            this.DefaultStyleKey = typeof(BrateTraGroupPanel);

            // The drag manager lives in _ddm for the life of the panel. Dragging updates the drop
            // indicator while the pointer moves, and Dropped applies the change.
            var ddm = _ddm = new DragDropManager(this);
            ddm.Dragging += DragDropManager_Dragging;
            ddm.Dropped += DragDropManager_Dropped;

            // detect changes of theme-related properties (sort of ugly, but it works)
            _propTracker = new PropertyTracker(
                "FontFamily",
                "FontSize",
                "HeaderFontWeight",
                "HeaderGridLinesBrush",
                "Foreground",
                "ColumnHeaderForeground",
                "ColumnHeaderBackground");
            // LayoutUpdated fires on every layout pass. The tracker compares the grid's current
            // theme-related values with the ones cached last time, so the markers are rebuilt only
            // when at least one differs. With no grid attached, nothing is rebuilt.
            LayoutUpdated += (s, e) =>
            {
                if (_propTracker.CheckProperties(FlexGrid))
                {
                    RefreshGroupMarkers();
                }
            };
        }

        #endregion ** ctor

        #region object model

        /// <summary>
        /// Template part names looked up in OnApplyTemplate. The part fields stay null until a
        /// template has been applied.
        /// </summary>
        internal const string WatermarkElementName = "Watermark";
        TextBlock _elementWatermark;
        internal const string MarkersElementName = "Markers";
        StackPanel _elementMarkers;

        /// <summary>
        /// Update the visual appearance when a template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // get custom elements from the template
            _elementWatermark = GetTemplateChild(WatermarkElementName) as TextBlock;
            // A custom template may lack either part, leaving its field null. RefreshGroupMarkers
            // then returns without drawing.
            _elementMarkers = GetTemplateChild(MarkersElementName) as StackPanel;

            // Pushes watermark text set before the template existed into the new TextBlock. When
            // none was set, the template's own text is kept.
            if (_watermarkText != null)
            {
                _elementWatermark.Text = _watermarkText;
            }

            // Markers can't be built before the parts exist, so this is the first point where an
            // already grouped view gets its markers.
            RefreshGroupMarkers();
        }

        /// <summary>
        /// Gets or sets the text displayed when the panel has no group markers.
        /// </summary>
        public string WatermarkText
        {
            // Once the template's TextBlock exists it is read back, so text defined in the
            // template is reported even if the property was never set.
            get { return _elementWatermark != null ? _elementWatermark.Text : _watermarkText; }
            set
            {
                _watermarkText = value;
                if (_elementWatermark != null)
                {
                    _elementWatermark.Text = _watermarkText;
                }
            }
        }
        /// <summary>
        /// Holds the text until the template is applied. It stays null when the property was never
        /// set.
        /// </summary>
        string _watermarkText;

        /// <summary>
        /// Gets a reference to the watermark element.
        /// </summary>
        public TextBlock Watermark
        {
            get { return _elementWatermark; }
        }

        /// <summary>
        /// Gets or sets the <see cref="BrateTra"/> handled by this control.
        /// </summary>
        /// <remarks>
        /// Changing the flex grid updates the <see cref="WatermarkText"/>.
        /// </remarks>
        public BrateTra FlexGrid
        {
            get { return (BrateTra)GetValue(FlexGridProperty); }
            set { SetValue(FlexGridProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FlexGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FlexGridProperty =
            DependencyProperty.Register("FlexGrid", typeof(BrateTra), typeof(BrateTraGroupPanel),
            new PropertyMetadata(OnFlexGridPropertyChanged));
        /// <summary>
        /// Moves the event hooks from the old grid to the new one. Either value may be null, which
        /// ConnectEvents ignores.
        /// </summary>
        static void OnFlexGridPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elem = d as BrateTraGroupPanel;

            elem.ConnectEvents(e.OldValue as BrateTra, false);
            elem.ConnectEvents(e.NewValue as BrateTra, true);
        }
        /// <summary>
        /// The grid's AllowDragging as it was when connected. While dragging, it decides whether
        /// column headers are offered as a drop target.
        /// </summary>
        private AllowDragging _allowDragging;

        /// <summary>
        /// On connect, saves the grid's dragging mode and forces column dragging, so the grid
        /// raises DraggingColumn for the panel to intercept. It then calls the items-source handler
        /// once, so the current view is hooked and the markers match it at once. On disconnect,
        /// only the two event handlers are removed.
        /// </summary>
        void ConnectEvents(BrateTra flex, bool connect)
        {
            if (flex != null)
            {
                if (connect)
                {
                    _allowDragging = flex.AllowDragging;
                    flex.AllowDragging = AllowDragging.Columns;
                    flex.DraggingColumn += _flex_DraggingColumn;
                    flex.ItemsSourceChanged += flex_ItemsSourceChanged;
                    flex_ItemsSourceChanged(flex, EventArgs.Empty);
                }
                else
                {
                    flex.DraggingColumn -= _flex_DraggingColumn;
                    flex.ItemsSourceChanged -= flex_ItemsSourceChanged;
                }
            }
        }

        /// <summary>
        /// Unhooks the previous view before taking the grid's current CollectionView, so only one
        /// view at a time drives marker rebuilds. Then it rebuilds the markers and reapplies
        /// grouped-column visibility for the new view.
        /// </summary>
        void flex_ItemsSourceChanged(object sender, EventArgs e)
        {
            // connect to view
            if (_view != null)
            {
                _view.CollectionChanged -= CollectionView_CollectionChanged;
                _view.GroupDescriptions.CollectionChanged -= GroupDescriptions_CollectionChanged;
            }
            _view = (FlexGrid != null) ? FlexGrid.CollectionView : null;
            if (_view != null)
            {
                _view.CollectionChanged += CollectionView_CollectionChanged;
                _view.GroupDescriptions.CollectionChanged += GroupDescriptions_CollectionChanged;
            }

            RefreshGroupMarkers();
            RefreshGroupedColumnsVisiblity();
        }

        /// <summary>
        /// Cancels the grid's own column drag and releases its mouse capture, so the panel's drag
        /// manager runs the drag instead. The header can then be dropped on the panel or elsewhere
        /// among the headers.
        /// </summary>
        void _flex_DraggingColumn(object sender, CellRangeEventArgs e)
        {
            FlexGrid.ReleaseMouseCapture();
            e.Cancel = true;

            Column col = FlexGrid.Columns[e.Column];
            StartDraggingColumn(col);
        }

        void GroupDescriptions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RefreshGroupMarkers();
        }

        void CollectionView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only a Reset rebuilds the markers. Item-level add, remove or replace notifications
            // leave them unchanged.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                RefreshGroupMarkers();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel will hide columns that are grouped.
        /// </summary>
        public bool HideGroupedColumns
        {
            get { return (bool)GetValue(HideGroupedColumnsProperty); }
            set { SetValue(HideGroupedColumnsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HideGroupedColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HideGroupedColumnsProperty =
            DependencyProperty.Register("HideGroupedColumns", typeof(bool), typeof(BrateTraGroupPanel),
            new PropertyMetadata(true, OnHideGroupedColumnsPropertyChanged));
        /// <summary>
        /// Reapplies visibility to every currently grouped column whenever the flag changes. The
        /// flag defaults to true.
        /// </summary>
        static void OnHideGroupedColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elem = d as BrateTraGroupPanel;
            elem.RefreshGroupedColumnsVisiblity();
        }

        /// <summary>
        /// Gets or sets the maximum number of groups to create.
        /// </summary>
        public int MaxGroups
        {
            // Upper bound on group descriptions, enforced by CreateGroup after a column is dropped
            // on the panel. Defaults to 12.
            get { return (int)GetValue(MaxGroupsProperty); }
            set { SetValue(MaxGroupsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MaxGroups"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxGroupsProperty =
            DependencyProperty.Register("MaxGroups", typeof(int), typeof(BrateTraGroupPanel),
            new PropertyMetadata(12));

        /// <summary>
        /// Gets or sets the color used to draw the marker that indicates where
        /// dragged group markers and columns will be dropped.
        /// </summary>
        public Color DragMarkerColor
        {
            // Passed to the drag manager when a drag starts. The default is half transparent
            // (alpha 0x80).
            get { return (Color)GetValue(DragMarkerColorProperty); }
            set { SetValue(DragMarkerColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DragMarkerColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragMarkerColorProperty =
            DependencyProperty.Register("DragMarkerColor", typeof(Color), typeof(BrateTraGroupPanel),
            new PropertyMetadata(Color.FromArgb(0x80, 0xff, 0xd7, 0x8c)));

        /// <summary>
        /// Event raised to create the <see cref="PropertyGroupDescription"/> for a column being grouped.
        /// </summary>
        public event EventHandler<PropertyGroupCreatedEventArgs> PropertyGroupCreated;

        /// <summary>
        /// Raises the <see cref="PropertyGroupCreated"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnPropertyGroupCreated(PropertyGroupCreatedEventArgs e)
        {
            // Handlers see the default description already stored in the event args and can
            // replace it. With no handler, that default is used.
            if (PropertyGroupCreated != null)
            {
                PropertyGroupCreated(this, e);
            }
        }
        #endregion ** object model

        #region ** implementation

        /// <summary>
        /// Refresh the group markers to reflect the changes.
        /// </summary>
        internal void RefreshGroupMarkers()
        {
            var gdc = _view != null ? _view.GroupDescriptions : null;
            var nGroups = gdc != null ? gdc.Count : 0;
            // Before OnApplyTemplate has found both parts there is nowhere to draw.
            // OnApplyTemplate calls this method again once they exist.
            if (_elementWatermark == null || _elementMarkers == null)
            {
                return;
            }
            // Copies the grid's ColumnHeaderForeground onto the watermark, falling back to
            // Foreground when that is null. This is a one-time copy, which is why theme changes
            // detected in the constructor call this method again.
            BindProperty(_elementWatermark, TextBlock.ForegroundProperty, "ColumnHeaderForeground", "Foreground");

            // show watermark only when there are no markers
            _elementWatermark.Visibility = nGroups == 0 ? Visibility.Visible : Visibility.Collapsed;
            // Markers are rebuilt from scratch rather than patched, so their order matches the
            // view's GroupDescriptions.
            _elementMarkers.Children.Clear();

            // create a marker for each group (offset vertically)
            if (nGroups > 0)
            {
                // Each marker's top margin grows by 6 over the previous one, giving a staircase.
                // For example, the third marker sits 12 pixels lower than its template margin.
                int offset = 0;
                foreach (PropertyGroupDescription gd in gdc)
                {
                    var gm = new GroupMarker(this, gd);
                    var margin = gm.Margin;
                    gm.Margin = new Thickness(margin.Left, margin.Top + offset, margin.Right, margin.Bottom);
                    _elementMarkers.Children.Add(gm);
                    offset += 6;
                }
            }
        }

        /// <summary>
        /// Sort the grid based on a group description.
        /// </summary>
        internal void SortGroup(PropertyGroupDescription pgd)
        {
            // sanity
            if (_view == null || !_view.CanSort)
            {
                return;
            }

            // check that the view contains a matching column
            var flex = this.FlexGrid;
            // Sorting happens only when the view can sort, the grid allows sorting, a column
            // exists for the grouped property and that column allows sorting. Otherwise the
            // request does nothing.
            if (flex == null || !flex.AllowSorting || !flex.Columns.Contains(pgd.PropertyName))
            {
                return;
            }
            var col = flex.Columns[pgd.PropertyName];
            if (col == null || !col.AllowSorting)
            {
                return;
            }

            // update or create sort description
            var sorted = false;
            // If the property is already sorted, its description is removed. Without Ctrl it is
            // reinserted at index 0 with the direction flipped, making it the primary key; with
            // Ctrl held, the sort on that property is simply dropped. Example: a property sorted
            // ascending at index 2 becomes descending at index 0 after a plain call.
            foreach (SortDescription sd in _view.SortDescriptions)
            {
                if (sd.PropertyName == pgd.PropertyName)
                {
                    _view.SortDescriptions.Remove(sd);
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                    {
                        var sdTop = new SortDescription(
                            sd.PropertyName,
                            sd.Direction == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
                        _view.SortDescriptions.Insert(0, sdTop);
                    }
                    sorted = true;
                    // Leaves the loop at once, because the collection being enumerated has just
                    // been changed.
                    break;
                }
            }

            // create sort description
            if (!sorted)
            {
                // A property that wasn't sorted becomes the primary sort key, in ascending order.
                var sd = new SortDescription(pgd.PropertyName, ListSortDirection.Ascending);
                _view.SortDescriptions.Insert(0, sd);
            }
        }

        internal ListSortDirection? GetSortDirection(PropertyGroupDescription pgd)
        {
            // Returns the direction of the first sort description for the group's property.
            // Returns null when there is no view or the property is unsorted.
            if (_view != null)
            {
                foreach (SortDescription sd in _view.SortDescriptions)
                {
                    if (sd.PropertyName == pgd.PropertyName)
                    {
                        return sd.Direction;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Remove a group description from the grid.
        /// </summary>
        internal void RemoveGroup(PropertyGroupDescription pgd)
        {
            var gdc = (_view != null) ? _view.GroupDescriptions : null;
            var flex = FlexGrid;
            // Does nothing unless a view and a grid exist and pending edits could be committed.
            // FinishEditing returning false aborts the removal.
            if (gdc != null && flex != null && FinishEditing())
            {
                // commit pending edit and add-new operations
                var ev = _view as IEditableCollectionView;
                // Commits any pending add or edit on the view again before the group description
                // is removed.
                if (ev != null)
                {
                    if (ev.IsAddingNew)
                    {
                        ev.CommitNew();
                    }
                    if (ev.IsEditingItem)
                    {
                        ev.CommitEdit();
                    }
                }

                // remove
                gdc.Remove(pgd);

                // show column
                if (FlexGrid.Columns.Contains(pgd.PropertyName))
                {
                    var col = FlexGrid.Columns[pgd.PropertyName];
                    // The column is shown again only when the panel hides grouped columns.
                    // Otherwise its visibility is left as it is.
                    if (col != null && HideGroupedColumns)
                    {
                        col.Visible = true;
                    }
                }
            }
        }

        // show or hide all grouped columns
        void RefreshGroupedColumnsVisiblity()
        {
            // Touches only columns that are currently grouped: they are hidden when
            // HideGroupedColumns is true and shown when it is false. Group properties with no
            // matching column are skipped.
            if (_view != null)
            {
                foreach (PropertyGroupDescription pgd in _view.GroupDescriptions)
                {
                    if (FlexGrid.Columns.Contains(pgd.PropertyName))
                    {
                        var col = FlexGrid.Columns[pgd.PropertyName];
                        if (col != null)
                        {
                            col.Visible = !(bool)HideGroupedColumns;
                        }
                    }
                }
            }
        }

        // start dragging a group marker
        internal void StartDraggingGroup(GroupMarker gm)
        {
            // _dragSource records what is being dragged, and the drop handler picks its action
            // from its runtime type.
            if (FlexGrid != null && FinishEditing())
            {
                _dragSource = gm;
                _ddm.DoDragDrop(gm, DragMarkerColor);
            }
        }

        // start dragging a column from the grid
        internal void StartDraggingColumn(Column col)
        {
            var flex = FlexGrid;
            if (flex != null && FinishEditing())
            {
                _dragSource = col;
                // The header cell in row 0 at the column's index serves as the dragged element,
                // giving the drag manager its source rectangle.
                FrameworkElement e = flex.ColumnHeaders.GetCellElement(new CellRange(0, col.Index));
                _ddm.DoDragDrop(e, DragMarkerColor);
            }
        }

        private void UpdateScrollPosition(MouseEventArgs e)
        {
            // Scrolls at most one column per SCROLL_DELAY (150 ms), so holding the pointer past an
            // edge steps through columns at a steady pace.
            DateTime now = DateTime.Now;
            if (now.Subtract(this._lastScroll).TotalMilliseconds < SCROLL_DELAY)
            {
                return;
            }
            // delta holds the column index to scroll to, with -1 meaning no scroll. Left of the
            // cells area, with columns hidden to the left, it is LeftColumn - 1; right of the
            // grid, with columns hidden to the right, it is RightColumn + 1. Example: a view
            // covering columns 3 to 7 of 10, with the pointer past the right edge, gives 8.
            int delta = -1;
            CellRange range = FlexGrid.ViewRange;
            if (e.GetPosition(FlexGrid.Cells).X < 0 && range.LeftColumn > 0)
            {
                delta = (range.LeftColumn - 1);
            }
            else if (e.GetPosition(FlexGrid).X > FlexGrid.RenderSize.Width && range.RightColumn < (FlexGrid.Columns.Count - 1))
            {
                delta = (range.RightColumn + 1);
            }
            if (delta > -1)
            {
                FlexGrid.ScrollIntoView(-1, delta);
                // Forces layout so the header cell has moved before its new rectangle is read. A
                // dragged column's source rectangle is then refreshed to follow the scrolled
                // header.
                FlexGrid.UpdateLayout();
                Column column = _dragSource as Column;
                if (column != null)
                {
                    FrameworkElement e2 = FlexGrid.ColumnHeaders.GetCellElement(new CellRange(0, column.Index));
                    _ddm.UpdateSourceRect(e2);
                }
                this._lastScroll = now;
            }
        }

        // track mouse movements while dragging a group marker
        void DragDropManager_Dragging(object sender, MouseEventArgs e)
        {
            // Drop state is reset on every move. A pointer outside both areas therefore leaves no
            // target and an empty indicator rectangle.
            _dropTarget = null;
            _dropIndex = 0;
            Rect rc = _rcEmpty;

            // look for target in pull panel
            Point pt = e.GetPosition(this);
            if (pt.Y >= 0 && pt.Y <= RenderSize.Height) // need this because InputHitTest doesn't work for invisible things
            {
                // got drop target, calculate target rectangle
                _dropTarget = _elementMarkers;
                // Marker centres are measured relative to the drag manager's root panel, so the
                // pointer is converted to the same space. _dropIndex ends as the number of markers
                // whose centre lies left of the pointer. Example: with three markers and the
                // pointer between the centres of the second and third, it is 2.
                Panel root = _ddm.GetRootPanel();
                pt = e.GetPosition(root);
                foreach (UIElement child in _elementMarkers.Children)
                {
                    GroupMarker gm = child as GroupMarker;
                    if (gm != null)
                    {
                        if (pt.X <= GetCenter(gm).X)
                        {
                            break;
                        }
                        _dropIndex++;
                    }
                }
                // The neighbours on each side of the insertion point, null at either end, set
                // where the indicator bar is drawn.
                var eLeft = _dropIndex > 0 ? _elementMarkers.Children[_dropIndex - 1] : null;
                var eRight = _dropIndex < _elementMarkers.Children.Count ? _elementMarkers.Children[_dropIndex] : null;
                rc = GetTargetRect(eLeft, eRight);
            }

            // look for target in column headers
            var columns = FlexGrid != null ? FlexGrid.ColumnHeaders : null;
            // Column headers are a drop target only if the grid allowed column dragging before the
            // panel forced it. This check runs after the panel check, so a hit on the headers
            // overrides the panel target.
            if (columns != null && (_allowDragging == AllowDragging.Both || _allowDragging == AllowDragging.Columns))
            {
                pt = e.GetPosition(columns);
                if (pt.Y >= 0 && pt.Y <= columns.RenderSize.Height + 6) // need this because InputHitTest doesn't work for invisible things
                {
                    _dropTarget = FlexGrid;
                    // Each column's midpoint is compared with the pointer corrected by the
                    // horizontal scroll offset. The index counts the columns whose midpoint lies
                    // left of the pointer.
                    foreach (Column c in columns.Columns)
                    {
                        if (pt.X - FlexGrid.ScrollPosition.X <= c.Left + c.ActualWidth / 2)
                        {
                            break;
                        }
                        _dropIndex++;
                    }
                    // Dragging near either edge may scroll the grid, so header elements are read
                    // only after scrolling.
                    this.UpdateScrollPosition(e);
                    var eLeft = _dropIndex > 0 ? columns.GetCellElement(new CellRange(0, _dropIndex - 1)) : null;
                    var eRight = _dropIndex < columns.Columns.Count ? columns.GetCellElement(new CellRange(0, _dropIndex)) : null;
                    rc = GetTargetRect(eLeft, eRight);
                }
            }

            // update target rectangle
            _ddm.UpdateTargetRect(rc);
        }

        // get target rectangle from left and right elements (relative to ddm.GetRootPanel())
        Rect GetTargetRect(UIElement eLeft, UIElement eRight)
        {
            // The bar is 4 pixels wide (twice width). Between two elements it is centred on the
            // gap and spans from the left element's top to the right element's bottom, which
            // covers the staggered marker offsets; for example, a left edge of 100 and a right
            // edge of 110 give X 103. At either end it sits half a marker margin outside the
            // single neighbour, padded 2 pixels above and below.
            var halfMarginWidth = GroupMarker.MARGIN.Right / 2;
            var width = 2;
            if (eLeft != null && eRight != null) // in-between two markers somewhere
            {
                var rcLeft = GetRect(eLeft);
                var rcRight = GetRect(eRight);
                return new Rect(
                    (rcLeft.Right + rcRight.Left) / 2 - width,
                    rcLeft.Top,
                    width * 2,
                    rcRight.Bottom - rcLeft.Top);
            }
            else if (eLeft == null && eRight != null) // at the beginning of the first marker
            {
                var rcRight = GetRect(eRight);
                return new Rect(
                    rcRight.Left - halfMarginWidth - width,
                    rcRight.Top - width,
                    width * 2,
                    rcRight.Height + width * 2);
            }
            else if (eLeft != null && eRight == null) // at the end of the last marker
            {
                var rcLeft = GetRect(eLeft);
                return new Rect(
                    rcLeft.Right + halfMarginWidth - width,
                    rcLeft.Top - width,
                    width * 2,
                    rcLeft.Height + width * 2);
            }
            else if (eLeft == null && eRight == null) // total watermark
            {
                // With nothing on either side, the bar sits just left of the watermark and keeps
                // its height.
                var rcEmpty = GetRect(_elementWatermark);
                rcEmpty.X -= width * 2;
                rcEmpty.Width = width * 2;
                return rcEmpty;
            }

            // can't get target rectangle
            return new Rect();
        }

        // gets the center of an element relative to its owner
        Point GetCenter(UIElement e)
        {
            var rc = GetRect(e);
            return new Point(rc.Left + rc.Width / 2, rc.Top + rc.Height / 2);
        }
        Rect GetRect(UIElement e)
        {
            // All rectangles come from the drag manager, so they share the coordinate space of its
            // root panel, which the drop indicator also uses.
            return _ddm.GetRect(e);
        }
        // finish grouping operation
        void DragDropManager_Dropped(object sender, MouseEventArgs e)
        {
            var flex = FlexGrid;
            // Nothing changes unless pending edits are committed first.
            if (flex != null && FinishEditing())
            {
                // set focus to flex grid
                flex.Focus();

                // move pull-panel, move column
                if (_dragSource is GroupMarker)
                {
                    // A marker dropped on the panel reorders groups, and a marker dropped on the
                    // headers ungroups. A column dropped on the panel groups, and a column dropped
                    // on the headers reorders columns. A null target does nothing.
                    if (_dropTarget == _elementMarkers)
                    {
                        try
                        {
                            MoveGroup();
                        }
                        catch
                        {
                            // A failed reorder is absorbed, and the markers are rebuilt from the
                            // view so they show whatever state the group descriptions reached.
                            RefreshGroupMarkers();
                        }
                    }
                    else if (_dropTarget == FlexGrid)
                    {
                        RemoveGroup();
                    }
                }
                if (_dragSource is Column)
                {
                    if (_dropTarget == _elementMarkers)
                    {
                        try
                        {
                            CreateGroup();
                        }
                        catch
                        {
                            // Same recovery as above when creating the group throws.
                            RefreshGroupMarkers();
                        }
                    }
                    else if (_dropTarget == FlexGrid)
                    {
                        MoveColumn();
                    }
                }
            }
        }
        void MoveGroup()
        {
            // get group descriptions
            var gdc = _view.GroupDescriptions;
            var gdDrag = ((GroupMarker)_dragSource).PropertyGroupDescription;

            // find insert point (to the left of the drop target)
            int newIndex = gdc.IndexOf(gdDrag);
            // _dropIndex counts the dragged marker itself, so when moving right it is one past the
            // slot the marker takes after its own removal. Example: marker 0 dropped between
            // markers 2 and 3 gives _dropIndex 3, reduced to 2, which is its final position.
            if (_dropIndex > newIndex)
            {
                _dropIndex--;
            }

            // reposition new group description
            if (newIndex != _dropIndex)
            {
                gdc.RemoveAt(newIndex);
                gdc.Insert(_dropIndex, gdDrag);
            }
        }
        void CreateGroup()
        {
            var col = _dragSource as Column;
            var propName = col.BoundPropertyName;
            // A column with no bound property name can't be grouped, and the drop is ignored.
            if (!string.IsNullOrEmpty(propName))
            {
                // get group descriptions
                var gdc = _view.GroupDescriptions;
                // A property that is already grouped keeps its existing description and is only
                // moved. Otherwise PropertyGroupCreated supplies a new one.
                var oldIndex = GetGroupIndex(propName);
                var gd = oldIndex > -1
                    ? gdc[oldIndex]
                    : CreateGroupDescription(propName, col.DataType);

                // remove from old location
                if (oldIndex > -1)
                {
                    gdc.RemoveAt(oldIndex);
                    // Same index correction as in MoveGroup, because removing the old entry shifts
                    // later positions left.
                    if (_dropIndex > oldIndex)
                    {
                        _dropIndex--;
                    }
                }

                // insert at new location
                gdc.Insert(_dropIndex, gd);

                // maybe hide column
                if (HideGroupedColumns)
                {
                    col.Visible = false;
                }

                // remove existing groups beyond the maximum
                var flex = this.FlexGrid;
                // Trims from the end while the count exceeds MaxGroups. It skips the description
                // just inserted unless that is the only one left. A group is trimmed only when a
                // column is found for its property, and that column is made visible again.
                for (int i = gdc.Count - 1; i >= 0 && gdc.Count > MaxGroups; i--)
                {
                    var lastGroup = gdc[i] as PropertyGroupDescription;
                    if (lastGroup != null)
                    {
                        if (lastGroup != gd || gdc.Count == 1)
                        {
                            var c = flex.Columns[lastGroup.PropertyName];
                            if (c != null)
                            {
                                c.Visible = true;
                                gdc.RemoveAt(i);
                                i++; // adjust for remove
                            }
                        }
                    }
                }
            }
        }
        bool FinishEditing()
        {
            // commit changes to grid first
            var flex = this.FlexGrid;
            // Returns false, so callers abort, when the grid refuses to end its own edit or the
            // view is still editing or adding after the commits.
            if (flex != null && !flex.FinishEditing())
            {
                return false;
            }

            // commit editing/adding so we have no uncommitted state
            var ev = _view as IEditableCollectionView;
            // A view without IEditableCollectionView has no pending edit state to commit.
            if (ev == null)
            {
                return true;
            }
            if (ev.IsEditingItem)
            {
                ev.CommitEdit();
            }
            if (ev.IsAddingNew)
            {
                ev.CommitNew();
            }
            return !ev.IsEditingItem && !ev.IsAddingNew;
        }
        void RemoveGroup()
        {
            // get group description
            var gdc = _view.GroupDescriptions;
            // Ungroups the dragged marker's property, then shows its column and moves it to the
            // header slot where it was dropped.
            var gd = ((GroupMarker)_dragSource).PropertyGroupDescription;
            gdc.Remove(gd);

            // restore column
            var flex = this.FlexGrid;
            // Puts the visibility change, removal and reinsertion under one deferral of column
            // notifications.
            using (flex.Columns.DeferNotifications())
            {
                var propName = gd.PropertyName;
                var col = flex.Columns[propName];
                if (col != null)
                {
                    col.Visible = true;
                    var oldIndex = col.Index;
                    if (col.Index != _dropIndex)
                    {
                        // Same correction as in MoveColumn: the drop index was counted with the
                        // column still in place.
                        if (_dropIndex > oldIndex)
                        {
                            _dropIndex--;
                        }
                        flex.Columns.RemoveAt(oldIndex);
                        flex.Columns.Insert(_dropIndex, col);
                    }
                }
            }
        }
        void MoveColumn()
        {
            // get column
            Column col = _dragSource as Column;

            // reposition column
            var oldIndex = col.Index;
            // Example: column 1 dropped left of column 4 gives _dropIndex 4. It is reduced to 3,
            // because removing column 1 shifts column 4 to index 3, and inserting at 3 puts the
            // column just before it.
            if (_dropIndex > oldIndex)
            {
                _dropIndex--;
            }
            var flex = this.FlexGrid;
            using (flex.Columns.DeferNotifications())
            {
                flex.Columns.RemoveAt(oldIndex);
                flex.Columns.Insert(_dropIndex, col);
            }
        }

        // gets the index of a group description from its property name
        int GetGroupIndex(string propName)
        {
            var gdc = _view.GroupDescriptions;
            // Returns the index of the first PropertyGroupDescription for the property, or -1 if
            // there is none. Descriptions of other types are skipped.
            for (int i = 0; i < gdc.Count; i++)
            {
                var pgd = gdc[i] as PropertyGroupDescription;
                if (pgd != null && pgd.PropertyName == propName)
                {
                    return i;
                }
            }
            return -1;
        }

        // creates a new grouping description from its property name
        PropertyGroupDescription CreateGroupDescription(string propName, Type dataType)
        {
            // The event args start with a PropertyGroupDescription for propName, so that default
            // is returned unless a handler replaces it.
            var e = new PropertyGroupCreatedEventArgs(propName, dataType);
            OnPropertyGroupCreated(e);
            return e.PropertyGroupDescription;
        }

        #endregion ** implementation

        #region ** fields

        /// <summary>
        /// Minimum milliseconds between auto-scroll steps while dragging past the grid's edges.
        /// </summary>
        const int SCROLL_DELAY = 150;
        ICollectionView _view;
        DragDropManager _ddm;
        /// <summary>
        /// _dragSource is the GroupMarker or Column being dragged. _dropTarget is _elementMarkers,
        /// the grid or null, and _dropIndex is the insertion index into the markers or columns. All
        /// three are set by the drag handlers and read on drop.
        /// </summary>
        object _dropTarget, _dragSource;
        int _dropIndex;
        /// <summary>
        /// Indicator rectangle used when the pointer is over neither target.
        /// </summary>
        static Rect _rcEmpty = new Rect(0, 0, 0, 0);
        PropertyTracker _propTracker;

        // track changes in properties (see ctor)
        class PropertyTracker
        {
            string[] _props;
            Dictionary<string, object> _dct;

            public PropertyTracker(params string[] props)
            {
                _props = props;
                _dct = new Dictionary<string, object>();
            }
            /// <summary>
            /// Reads every tracked property by reflection and caches its value. Returns true if any
            /// value differs from the cache or wasn't cached yet, so the first call with a grid
            /// reports a change. All properties are read even after a change is found, keeping the
            /// cache complete. A null object returns false and leaves the cache alone.
            /// </summary>
            public bool CheckProperties(object obj)
            {
                bool changed = false;
                if (obj != null)
                {
                    var type = obj.GetType();
                    foreach (string propName in _props)
                    {
                        var prop = type.GetProperty(propName);
                        var val = prop.GetValue(obj, null);
                        object old;
                        if (!_dct.TryGetValue(propName, out old) || !object.Equals(val, old))
                        {
                            _dct[propName] = val;
                            changed = true;
                        }
                    }
                }
                return changed;
            }
        }

        #endregion ** fields
        /// <summary>
        /// Time of the last auto-scroll step, compared against SCROLL_DELAY.
        /// </summary>
        DateTime _lastScroll;
        /// <summary>
        /// Sets dp on the element to the first non-null value among the grid's named properties,
        /// looked up by reflection. Names the grid doesn't have are skipped. With no grid, or with
        /// all values null, the element is left unchanged.
        /// </summary>
        internal void BindProperty(FrameworkElement e, DependencyProperty dp, params string[] propNames)
        {
            var flex = FlexGrid;
            if (flex != null)
            {
                foreach (var propName in propNames)
                {
                    var pi = flex.GetType().GetProperty(propName);
                    if (pi != null)
                    {
                        var value = pi.GetValue(flex, null);
                        if (value != null)
                        {
                            e.SetValue(dp, value);
                            break;
                        }
                    }
                }
            }
        }
    }
}
