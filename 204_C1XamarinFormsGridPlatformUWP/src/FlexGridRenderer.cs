using System;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using C1.UWP.Core;
using C1.UWP.Grid;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using global::Xamarin.Forms.Platform.UWP;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.FlexGrid), typeof(C1.Xamarin.Forms.Grid.Platform.UWP.FlexGridRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.UWP
{
    /// <summary>
    /// Custom renderer for FlexGrid class.
    /// </summary>
    public class FlexGridRenderer : C1ViewRenderer<FlexGrid, C1.UWP.Grid.GridBase>
    {
        /// <summary>
        /// Internal method for instantiating grid control.
        /// </summary>
        public static void Init()
        {
            // Delegates to the core renderer's static initialization, so calling this also
            // prepares the shared core renderer.
            C1CoreRenderer.Init();
        }

        /// <summary>
        /// Creates a native element associated with the platform-dependent visualization of this element.
        /// </summary>
        protected override C1.UWP.Grid.GridBase CreateNativeElement()
        {
            // A bare instance is returned on each call; all configuration, event wiring and
            // property binding happen later in InitializeNativeElement, so anything set here would
            // be overlaid by those bindings.
            return new C1.UWP.Grid.GridBase();
        }

        /// <summary>
        /// Initializes the native element.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // The Changing handlers run before XElement mutates a collection and the Changed
            // handlers run after it, so the native grid receives a Before* call and then the
            // matching After* call around each change and can adjust its own row and column
            // bookkeeping in step.
            XElement.ItemsSourceChanged += OnXItemsSourceChanged;
            // columns
            XElement.Columns.CollectionChanging += OnXColumnsChanging;
            // The Forms column collection is mirrored into the native grid by forwarding the
            // action, start index and item count of each change.
            XElement.Columns.CollectionChanged += OnXColumnsChanged;
            // Column property changes from both the data columns and the row-header columns share
            // one handler, which tells them apart by the owning collection.
            XElement.Columns.ItemPropertyChanged += OnColumnPropertyChanged;
            // Row-header columns are not watched for collection changes here, only for property
            // changes such as visibility and width.
            XElement.RowHeaderColumns.ItemPropertyChanged += OnColumnPropertyChanged;

            // rows
            XElement.Rows.CollectionChanging += OnXRowsChanging;
            // Rows mirror the column wiring: structural changes are forwarded by action, start
            // index and count.
            XElement.Rows.CollectionChanged += OnXRowsChanged;
            // Data rows and column-header rows share one property handler, which uses the owning
            // collection to set the header flag passed to the native grid.
            XElement.Rows.ItemPropertyChanged += OnRowPropertyChanged;
            // Column-header rows are watched only for property changes, not for collection
            // changes.
            XElement.ColumnHeaderRows.ItemPropertyChanged += OnRowPropertyChanged;

            // Only the AllowRefreshing property is acted on; all other property changes reach the
            // native grid through the bindings set below.
            XElement.PropertyChanged += OnXElementPropertyChanged;
            ((GridBase)XElement).RefreshAction = (cellType, range) => NElement.Refresh(XFlexGrid.ToNative(cellType), XFlexGrid.ToNative(range));
            ((GridBase)XElement).GetCursorAction = () => XFlexGrid.FromNative(NElement.CursorRange);
            ((GridBase)XElement).SetCursorAction = (range, cancellable) => NElement.SetCursor(XFlexGrid.ToNative(range), cancellable);
            ((GridBase)XElement).StartEditingAction = (row, col, fullEdit) => NElement.StartEditing(row, col, fullEdit);
            ((GridBase)XElement).FinishEditingAction = (cancelEdits, cancellable) => NElement?.FinishEditing(cancelEdits, cancellable) ?? true;
            ((GridBase)XElement).ScrollIntoViewAction = (range, padding, disableAnimation) => NElement.ScrollIntoView(XFlexGrid.ToNative(range), padding, disableAnimation);
            ((GridBase)XElement).ChangeViewAction = (horizontalOffset, verticalOffset, zoomScale, disableAnimation) => NElement.ChangeView(horizontalOffset, verticalOffset, zoomScale, disableAnimation);
            ((GridBase)XElement).GetScrollPositionAction = () => XPoint.FromNative(NElement.ScrollPosition);
            ((GridBase)XElement).SetScrollPositionAction = (position) => NElement.ScrollPosition = new Point(position.X, position.Y);
            ((GridBase)XElement).SelectAction = (rng, scrollIntoView, hideSelectionAdorners) => NElement.Select(XFlexGrid.ToNative(rng), scrollIntoView, hideSelectionAdorners);
            ((GridBase)XElement).GetSelectedStateAction = (range) => XFlexGrid.FromNative(NElement.GetSelectedState(XFlexGrid.ToNative(range)));
            ((GridBase)XElement).GetEditingStateAction = (range) => NElement.GetEditingState(XFlexGrid.ToNative(range));
            ((GridBase)XElement).GetSelectionAction = () => {
                // The native selection can be null, and this hook passes null through instead of
                // converting, so callers of the Forms selection must allow for no selection.
                var cellRange = NElement.Selection;
                // Each lambda reads NElement when it is called rather than when it is assigned, so
                // the hooks always act on the renderer's current native element.
                return cellRange == null ? null : XFlexGrid.FromNative(cellRange);
            };
            ((GridBase)XElement).SetSelectionAction = (rng) => NElement.Selection = XFlexGrid.ToNative(rng);
            ((GridBase)XElement).ShowSelectionMenuAction = (visible) => NElement.ShowSelectionMenu(visible);
            ((GridBase)XElement).GetViewRangeAction = () => XFlexGrid.FromNative(NElement.ViewRange);
            ((GridBase)XElement).GetActiveEditorAction = () => NElement.ActiveEditor == null ? null : ((FlexGridRendererCellFactory)NElement.CellFactory).GetAssociatedView(NElement.ActiveEditor);
            ((GridBase)XElement).GetEditorRangeAction = () => NElement.EditorRange == null ? null : XFlexGrid.FromNative(NElement.EditorRange);
            ((GridBase)XElement).GetFullEditAction = () => NElement.FullEdit;
            ((GridBase)XElement).CopyAction = () => NElement.Copy();
            ((GridBase)XElement).PasteAction = () => NElement.Paste();

            // The cell factory must stay a FlexGridRendererCellFactory, because the active-editor
            // hook and OnNativePrepareCellForEdit cast NElement.CellFactory to that type to map a
            // native editor back to its Forms view; any other factory would make those casts
            // throw.
            NElement.CellFactory = new FlexGridRendererCellFactory(XElement);
            // Merge and keyboard behavior are handed to renderer-specific helpers that are built
            // with XElement, so they can consult the Forms grid when the native grid asks for
            // merged ranges or key handling.
            NElement.MergeManager = new FlexGridRendererMergeManager(XElement);
            // The keyboard handler also receives XElement, so key handling in the native grid can
            // refer back to the Forms grid.
            NElement.KeyboardHandler = new FlexGridRendererKeyboarHandler(XElement);

            // Each binding is one way from XElement to NElement: a later change on the Forms
            // property updates the native property, but a change made on the native side never
            // flows back. Enum properties go through XFlexGrid.ToNative to get the native enum
            // value.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.AllowMergingProperty, XElement, (x) => x.AllowMerging, new DelegateConverter((value) => XFlexGrid.ToNative((GridAllowMerging)value)), true, BindingMode.OneWay);
            // Boolean and integer properties such as IsReadOnly and the frozen counts need no
            // converter, because the Forms and native types already match.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.IsReadOnlyProperty, XElement, (x) => x.IsReadOnly, null, true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.SelectionModeProperty, XElement, (x) => x.SelectionMode, new DelegateConverter((value) => XFlexGrid.ToNative((GridSelectionMode)value)), true, BindingMode.OneWay);
            // The cast inside the converter names the Forms grid-lines enum; the converter maps it
            // to the native GridLinesVisibility expected by the dependency property.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.GridLinesVisibilityProperty, XElement, (x) => x.GridLinesVisibility, new DelegateConverter((value) => XFlexGrid.ToNative((GridLinesVisibility)value)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.ShowMarqueeProperty, XElement, (x) => x.ShowMarquee, null, true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.HeadersVisibilityProperty, XElement, (x) => x.HeadersVisibility, new DelegateConverter((value) => XFlexGrid.ToNative((GridHeadersVisibility)value)), true, BindingMode.OneWay);
            // Frozen row and column counts are passed through unchanged, so a value of 2 freezes
            // the first two rows or columns in the native grid.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.FrozenRowsProperty, XElement, (x) => x.FrozenRows, null, true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.FrozenColumnsProperty, XElement, (x) => x.FrozenColumns, null, true, BindingMode.OneWay);
            // Zoom, auto-size, dragging and resizing modes each convert through their own
            // XFlexGrid.ToNative overload selected by the cast.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.ZoomModeProperty, XElement, (x) => x.ZoomMode, new DelegateConverter((value) => XFlexGrid.ToNative((GridZoomMode)value)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.AutoSizeModeProperty, XElement, (x) => x.AutoSizeMode, new DelegateConverter((value) => XFlexGrid.ToNative((GridAutoSizeMode)value)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.AllowDraggingProperty, XElement, (x) => x.AllowDragging, new DelegateConverter((value) => XFlexGrid.ToNative((GridAllowDragging)value)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.AllowResizingProperty, XElement, (x) => x.AllowResizing, new DelegateConverter((value) => XFlexGrid.ToNative((GridAllowResizing)value)), true, BindingMode.OneWay);
            // Plain color properties are converted directly with XColor.ToNative, so a Default
            // Forms color is handed to that converter without a fallback value chosen here.
            FrameworkElementEx.SetBinding(NElement, Windows.UI.Xaml.Controls.Control.BackgroundProperty, XElement, (x) => x.BackgroundColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, Windows.UI.Xaml.Controls.Control.ForegroundProperty, XElement, (x) => x.TextColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            // BorderWidth becomes a uniform Thickness; for example a width of 2 gives a 2-unit
            // border on all four sides.
            FrameworkElementEx.SetBinding(NElement, Windows.UI.Xaml.Controls.Control.BorderThicknessProperty, XElement, (x) => x.BorderWidth, new DelegateConverter((value) => new Thickness((double)value)), true, BindingMode.OneWay);
            // Border color goes through GetGridLinesColor first, so an unset (Default) BorderColor
            // is replaced by that method's fixed hex color before conversion.
            FrameworkElementEx.SetBinding(NElement, Windows.UI.Xaml.Controls.Control.BorderBrushProperty, XElement, (x) => x.BorderColor, new DelegateConverter((value) => XColor.ToNative(GetGridLinesColor((global::Xamarin.Forms.Color)value), null)), true, BindingMode.OneWay);
            // Header, cursor and header-selection colors are converted without a fallback, unlike
            // the selection colors that follow.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.ColumnHeaderBackgroundProperty, XElement, (x) => x.ColumnHeaderBackgroundColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            // Selection background passes through GetSelectionBrush, so Default becomes the
            // platform accent color; any explicit color is kept.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.SelectionBackgroundProperty, XElement, (x) => x.SelectionBackgroundColor, new DelegateConverter((value) => XColor.ToNative(GetSelectionBrush((global::Xamarin.Forms.Color)value), null)), true, BindingMode.OneWay);
            // Selection text color passes through GetSelectionTextColor, so Default becomes white,
            // keeping text readable on the accent-colored selection from the line above.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.SelectionForegroundProperty, XElement, (x) => x.SelectionTextColor, new DelegateConverter((value) => XColor.ToNative(GetSelectionTextColor((global::Xamarin.Forms.Color)value), null)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.ColumnHeaderSelectedBackgroundProperty, XElement, (x) => x.ColumnHeaderSelectedBackgroundColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.RowHeaderSelectedBackgroundProperty, XElement, (x) => x.RowHeaderSelectedBackgroundColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.CursorBackgroundProperty, XElement, (x) => x.CursorBackgroundColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.CursorForegroundProperty, XElement, (x) => x.CursorTextColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            // The adorner colors are converted directly, without the GetAdornerBrush or
            // GetAdornerBorderBrush fallbacks.
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.SelectionAdornerBrushProperty, XElement, (x) => x.SelectionAdornerColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);
            FrameworkElementEx.SetBinding(NElement, C1.UWP.Grid.GridBase.SelectionAdornerBorderBrushProperty, XElement, (x) => x.SelectionAdornerBorderColor, new DelegateConverter((value) => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.OneWay);

            // Native events are subscribed after the factories and bindings are in place, so
            // handlers that use the cell factory find it already assigned.
            NElement.Loaded += OnNativeLoaded;
            // The tap, double-tap and long-press handlers forward to XElement and then set Cancel
            // on the native arguments.
            NElement.CellTapped += OnNativeCellTapped;
            NElement.CellDoubleTapped += OnNativeCellDoubleTapped;
            NElement.CellLongPressed += OnNativeCellLongPressed;
            // Cursor, selection, editing and resizing come in Changing/Changed pairs; the Changing
            // handlers copy the Forms decision back onto the native args so the Forms side can
            // veto the change.
            NElement.CursorChanging += OnNativeCursorChanging;
            NElement.CursorChanged += OnNativeCursorChanged;
            NElement.SelectionChanging += OnNativeSelectionChanging;
            NElement.SelectionChanged += OnNativeSelectionChanged;
            NElement.BeginningEdit += OnNativeBeginningEdit;
            NElement.PrepareCellForEdit += OnNativePrepareCellForEdit;
            NElement.CellEditEnding += OnNativeCellEditEnding;
            NElement.CellEditEnded += OnNativeCellEditEnded;
            // Scroll position changes are forwarded with the native EventArgs instance passed
            // through as is.
            NElement.ScrollPositionChanged += OnNativeScrollPositionChanged;
            NElement.ResizingColumn += OnNativeResizingColumn;
            NElement.ResizedColumn += OnNativeResizedColumn;
            NElement.ResizingRow += OnNativeResizingRow;
            NElement.ResizedRow += OnNativeResizedRow;
            // Runs once at the end of setup so the refresh state matches XElement from the start;
            // it runs again on ItemsSource and AllowRefreshing changes.
            UpdateAllowRefreshing();
        }

        private void OnNativeLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnXItemsSourceChanged(object sender, EventArgs e)
        {
            // A new items source can change whether refreshing applies, so the refresh state is
            // recomputed here.
            UpdateAllowRefreshing();
        }

        private void OnXColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The flag is true only when the event comes from the RowHeaderColumns collection; the
            // native grid uses it to choose which column set the indices refer to.
            bool isRowHeaderColumn = (sender == XElement.RowHeaderColumns);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Add passes the insertion index and the number of new columns; for example
                    // adding 2 columns at index 3 sends (flag, 3, 2).
                    NElement.BeforeAddingColumns(isRowHeaderColumn, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Move passes both the old and the new start index and takes the count from
                    // NewItems.
                    NElement.BeforeMovingColumns(isRowHeaderColumn, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Remove uses OldStartingIndex and OldItems because the removed columns no
                    // longer have new positions.
                    NElement.BeforeRemovingColumns(isRowHeaderColumn, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The before-replace call receives the old index, the new index and the count
                    // of new items.
                    NElement.BeforeReplacingColumns(isRowHeaderColumn, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset carries no indices or items, so only the header flag is passed and the
                    // native grid must rebuild that column set as a whole.
                    NElement.BeforeResetingColumns(isRowHeaderColumn);
                    break;
            }
        }

        private void OnXColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same flag as in the Changing handler, so each Before* call is matched by an After*
            // call for the same column set.
            bool isRowHeaderColumn = (sender == XElement.RowHeaderColumns);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // For Add, the new columns are already in the Forms collection at
                    // NewStartingIndex when this runs.
                    NElement.AfterAddingColumns(isRowHeaderColumn, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.AfterMovingColumns(isRowHeaderColumn, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.AfterRemovingColumns(isRowHeaderColumn, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Unlike the before-replace call, the after-replace call receives only the old
                    // index and the old item count.
                    NElement.AfterReplacingColumns(isRowHeaderColumn, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.AfterResetingColumns(isRowHeaderColumn);
                    break;
            }
        }

        private void OnXRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The flag is true only when the event comes from ColumnHeaderRows, telling the native
            // grid the indices refer to header rows.
            bool isColumnHeaderRow = (sender == XElement.ColumnHeaderRows);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Adding rows follows the column pattern: start index and count of the new
                    // rows.
                    NElement.BeforeAddingRows(isColumnHeaderRow, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.BeforeMovingRows(isColumnHeaderRow, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.BeforeRemovingRows(isColumnHeaderRow, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The before-replace call for rows gets old index, new index and new item
                    // count, as for columns.
                    NElement.BeforeReplacingRows(isColumnHeaderRow, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.BeforeResetingRows(isColumnHeaderRow);
                    break;
            }
        }

        private void OnXRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same header-row flag as in OnXRowsChanging, so the before and after calls refer to
            // the same row set.
            bool isColumnHeaderRow = (sender == XElement.ColumnHeaderRows);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NElement.AfterAddingRows(isColumnHeaderRow, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.AfterMovingRows(isColumnHeaderRow, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.AfterRemovingRows(isColumnHeaderRow, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The after-replace call for rows passes the old index and old item count,
                    // mirroring the column handler.
                    NElement.AfterReplacingRows(isColumnHeaderRow, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.AfterResetingRows(isColumnHeaderRow);
                    break;
            }
        }

        private void OnColumnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender must be a GridColumn; any other sender leaves column null and the next
            // line throws.
            var column = sender as GridColumn;
            // True when the column belongs to RowHeaderColumns, whatever the variable name
            // suggests; the native grid uses it to pick the column set.
            var isColumnHeaderClmn = column.Columns == XElement.RowHeaderColumns;
            // Property names are compared as literal strings, so renaming IsVisible or Width on
            // the column class would silently stop these updates.
            if (e.PropertyName == "IsVisible")
            {
                // Visibility is sent as a one-column range at the column's own index, with the new
                // visibility value.
                NElement.AfterChangingColumnsVisibility(isColumnHeaderClmn, column.Index, 1, column.IsVisible);
                return;
            }
            if (e.PropertyName == "Width")
            {
                // Only the index is passed; the native grid reads the new width itself.
                NElement.AfterChangingColumnWidth(isColumnHeaderClmn, column.Index);
                return;
            }
        }

        private void OnRowPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender must be a GridRow; for IsCollapsed it must also be a GridGroupRow, or the
            // cast below yields null and the call throws.
            var row = sender as GridRow;
            var isColumnHeaderRow = row.Rows == XElement.ColumnHeaderRows;
            if (e.PropertyName == "Height")
            {
                // Only the row index is passed; the native grid reads the new height itself.
                NElement.AfterChangingRowHeight(isColumnHeaderRow, row.Index);
                return;
            }
            if (e.PropertyName == "IsVisible")
            {
                // A single row's visibility is sent as a one-row range starting at its own index.
                NElement.AfterChangingRowsVisibility(isColumnHeaderRow, row.Index, 1, row.IsVisible);
                return;
            }
            if (e.PropertyName == "IsCollapsed")
            {
                var groupRow = row as GridGroupRow;
                // Collapsing affects the group's children, not the group row itself, so the range
                // comes from the group's child positions rather than row.Index.
                groupRow.GetChildrenPositions(out var childrenRowsCount, out var firstRowIndex);
                // Visibility is the inverse of IsCollapsed; for example collapsing a group whose 3
                // children start at row 5 sends (flag, 5, 3, false), and expanding it sends true.
                NElement.AfterChangingRowsVisibility(isColumnHeaderRow, firstRowIndex, childrenRowsCount, !groupRow.IsCollapsed);
                return;
            }
        }

        private void OnNativeCellTapped(object sender, C1.UWP.Grid.GridInputEventArgs ne)
        {
            // The native gesture is wrapped with its right-tap and down flags so Forms handlers
            // see the same input details.
            var e = new C1.Xamarin.Forms.Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown);
            ((GridBase)XElement).OnCellTapped(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            // Cancel is set after forwarding whatever the Forms handler did, so the native tap is
            // always marked handled here.
            ne.Cancel = true;
        }

        private void OnNativeCellDoubleTapped(object sender, C1.UWP.Grid.GridInputEventArgs ne)
        {
            // Double taps follow the same convert, forward and cancel sequence as single taps.
            var e = new C1.Xamarin.Forms.Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown);
            ((GridBase)XElement).OnCellDoubleTapped(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            // As with single taps, the native event is marked canceled whatever the Forms side
            // did.
            ne.Cancel = true;
        }

        private void OnNativeCellLongPressed(object sender, C1.UWP.Grid.GridInputEventArgs ne)
        {
            // Long presses reuse the tapped-event argument type, carrying the same right-tap and
            // down flags.
            var e = new C1.Xamarin.Forms.Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown);
            ((GridBase)XElement).OnCellLongPressed(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            // The native long-press is marked canceled after forwarding, as for taps.
            ne.Cancel = true;
        }

        private void OnXElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The property name is matched as a literal string, so this depends on XElement
            // raising exactly "AllowRefreshing".
            if (e.PropertyName == "AllowRefreshing")
            {
                UpdateAllowRefreshing();
            }
        }

        private void UpdateAllowRefreshing()
        {
        }

        private void OnNativeCursorChanging(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // The Forms handler returns true to allow the move, so its result is negated; a false
            // return sets Cancel to true and the native cursor stays put.
            ne.Cancel = !(((GridBase)XElement).OnCursorChanging(ne.Cancellable, XFlexGrid.FromNative(ne.CellRange)));
        }

        private void OnNativeCursorChanged(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            ((GridBase)XElement).OnCursorChanged(XFlexGrid.FromNative(ne.CellRange));
        }

        private void OnNativeSelectionChanging(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // A Forms argument object is built so that handlers can set Cancel, which is then
            // copied back to the native args.
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            ((GridBase)XElement).OnSelectionChanging(e);
            // Only the Cancel flag is copied back; other changes the handler makes to e are not
            // returned to the native side.
            ne.Cancel = e.Cancel;
        }

        private void OnNativeSelectionChanged(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // The changed event also copies Cancel back, so a Forms handler can signal cancel
            // after the fact.
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            ((GridBase)XElement).OnSelectionChanged(e);
            // Whatever the Forms handler left in e.Cancel is written to the native arguments.
            ne.Cancel = e.Cancel;
        }

        private void OnNativeBeginningEdit(object sender, C1.UWP.Grid.GridCellEditEventArgs ne)
        {
            // A false return from OnBeginningEdit cancels the native edit before any editor is
            // created.
            ne.Cancel = !((GridBase)XElement).OnBeginningEdit(XFlexGrid.FromNative(ne.CellRange));
        }

        /// <summary>
        /// The native editor is mapped back to its Forms view through the cell factory, which must
        /// be the FlexGridRendererCellFactory assigned during initialization.
        /// </summary>
        private void OnNativePrepareCellForEdit(object sender, C1.UWP.Grid.GridCellEditEventArgs ne)
        {
            ((GridBase)XElement).OnPrepareCellForEdit(XFlexGrid.FromNative(ne.CellRange), ((FlexGridRendererCellFactory)NElement.CellFactory).GetAssociatedView(ne.Editor));
        }

        private void OnNativeCellEditEnding(object sender, C1.UWP.Grid.GridCellEditEventArgs ne)
        {
            // CancelEdits and Cancellable are forwarded so the Forms side knows whether edits are
            // being discarded and whether it may veto; a false return sets Cancel.
            ne.Cancel = !((GridBase)XElement).OnCellEditEnding(XFlexGrid.FromNative(ne.CellRange), ne.CancelEdits, ne.Cancellable);
        }

        /// <summary>
        /// CancelEdits tells the Forms handler whether the finished edit was kept or discarded.
        /// </summary>
        private void OnNativeCellEditEnded(object sender, C1.UWP.Grid.GridCellEditEventArgs ne)
        {
            ((GridBase)XElement).OnCellEditEnded(XFlexGrid.FromNative(ne.CellRange), ne.CancelEdits);
        }

        /// <summary>
        /// The native EventArgs object is forwarded unchanged rather than converted.
        /// </summary>
        private void OnNativeScrollPositionChanged(object sender, EventArgs e)
        {
            ((GridBase)XElement).OnScrollPositionChanged(e);
        }

        private void OnNativeResizingColumn(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // Column resizing can be vetoed: the Forms handler's Cancel is copied back to the
            // native args.
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            ((GridBase)XElement).OnResizingColumn(e);
            ne.Cancel = e.Cancel;
        }

        private void OnNativeResizedColumn(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // After a resize only notification is needed, so Cancel is not copied back.
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            ((GridBase)XElement).OnResizedColumn(e);
        }

        private void OnNativeResizingRow(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // Row resizing uses the same veto pattern as column resizing.
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            ((GridBase)XElement).OnResizingRow(e);
            ne.Cancel = e.Cancel;
        }

        private void OnNativeResizedRow(object sender, C1.UWP.Grid.GridCellRangeEventArgs ne)
        {
            // As for columns, nothing is copied back after the row resize finishes.
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            ((GridBase)XElement).OnResizedRow(e);
        }

        /// <summary>
        /// Async void is used because the native event expects a plain handler; the deferral keeps
        /// the native refresh pending until the Forms refresh task finishes.
        /// </summary>
        private async void OnNativeRefreshing(object sender, C1.UWP.Grid.GridRefreshEventArgs ne)
        {
            // Taking the deferral before the first await holds the native refresh open across the
            // asynchronous wait.
            var deferral = ne.GetDeferral();
            try
            {
                var e = new GridRefreshEventArgs();
                await ((GridBase)XElement).OnRefreshAsync(e);
                // Cancel is set only when the Forms refresh completes without throwing.
                ne.Cancel = true;
            }
            finally
            {
                // Completing in finally releases the native refresh even when OnRefreshAsync
                // throws, so the grid is not left waiting.
                deferral.Complete();
            }
        }

        private global::Xamarin.Forms.Color GetSelectionTextColor(global::Xamarin.Forms.Color color)
        {
            // An explicit selection text color is kept; only Default maps to white.
            return color != global::Xamarin.Forms.Color.Default ? color : global::Xamarin.Forms.Color.White;
        }

        private global::Xamarin.Forms.Color GetSelectionBrush(global::Xamarin.Forms.Color color)
        {
            // Default selection background falls back to the platform accent color.
            return color != global::Xamarin.Forms.Color.Default ? color : global::Xamarin.Forms.Color.Accent;
        }

        private global::Xamarin.Forms.Color GetAdornerBrush(global::Xamarin.Forms.Color color)
        {
            // Default adorner fill falls back to white.
            return color != global::Xamarin.Forms.Color.Default ? color : global::Xamarin.Forms.Color.White;
        }

        private global::Xamarin.Forms.Color GetAdornerBorderBrush(global::Xamarin.Forms.Color color)
        {
            // Default adorner border falls back to black.
            return color != global::Xamarin.Forms.Color.Default ? color : global::Xamarin.Forms.Color.Black;
        }

        internal static global::Xamarin.Forms.Color GetGridLinesColor(global::Xamarin.Forms.Color color)
        {
            // Static and internal so it can be reached from elsewhere in the assembly; an unset
            // (Default) color falls back to a fixed hex color and any explicit color is kept.
            return color != global::Xamarin.Forms.Color.Default ? color : global::Xamarin.Forms.Color.FromHex("#FFCBCBCB");
        }
    }
}
