/*
 * Connects the cross-platform Forms grid to a native iOS grid view. During setup the renderer
 * subscribes to collection and property events on the Forms grid. It also assigns the delegates
 * the Forms grid uses to call into the native grid, installs its own cell factory, merge manager
 * and keyboard handler, and binds Forms properties one way onto native properties. Native input,
 * cursor, selection, editing, scroll, resize and refresh events flow back the other way and become
 * Forms calls, with cancel results copied back onto the native event arguments.
 * FinalizeNativeElement removes the bindings and unsubscribes the events, so the two methods must
 * be changed together.
 */
using C1.iOS.Core;
using NativeGrid = C1.iOS.Grid;
using NativeBindingMode = C1.iOS.Core.BindingMode;
using C1.Xamarin.Forms.Core.Platform.iOS;
using CoreGraphics;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using UIKit;
using Xamarin.Forms;
using XColor = C1.Xamarin.Forms.Core.Platform.iOS.XColor;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.FlexGrid), typeof(C1.Xamarin.Forms.Grid.Platform.iOS.FlexGridRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    /// <summary>
    /// Renderer registered for the Forms FlexGrid type by the assembly attribute above. NElement is
    /// the native GridBase it owns, and XElement is the Forms grid it mirrors.
    /// </summary>
    public class FlexGridRenderer : C1ViewRenderer<FlexGrid, NativeGrid.GridBase>
    {
        /// <summary>
        /// Forwards to the core renderer's Init, so the shared core platform renderers are
        /// initialized along with this one. It does nothing grid-specific itself.
        /// </summary>
        public static void Init()
        {
            C1CoreRenderer.Init();
        }

        /// <summary>
        /// Builds a new native grid each time the base renderer asks for one. All configuration
        /// happens later, in InitializeNativeElement.
        /// </summary>
        protected override NativeGrid.GridBase CreateNativeElement()
        {
            return new NativeGrid.GridBase();
        }

        /// <summary>
        /// Wires the Forms grid and the native grid together in a fixed order: Forms events first,
        /// then the action delegates, then the native helper objects, then one-way property
        /// bindings, then native event handlers. The refresh flag comes last, so it reads Forms
        /// grid state that is already in place.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            var xFlexGrid = XElement;
            // An ItemsSource change can alter whether refreshing is allowed, so it re-runs
            // UpdateAllowRefreshing.
            xFlexGrid.ItemsSourceChanged += OnXItemsSourceChanged;
            // Columns raise Changing before and Changed after each edit, so the native grid
            // receives a matching Before and After call that brackets the change.
            xFlexGrid.Columns.CollectionChanging += OnXColumnsChanging;
            xFlexGrid.Columns.CollectionChanged += OnXColumnsChanged;
            // Column and row-header column property changes share one handler, which tells them
            // apart by the collection the column belongs to.
            xFlexGrid.Columns.ItemPropertyChanged += OnColumnPropertyChanged;
            xFlexGrid.RowHeaderColumns.ItemPropertyChanged += OnColumnPropertyChanged;
            // Rows follow the same Changing/Changed pattern as columns, and their property changes
            // share OnRowPropertyChanged with the column header rows.
            xFlexGrid.Rows.CollectionChanging += OnXRowsChanging;
            xFlexGrid.Rows.CollectionChanged += OnXRowsChanged;
            xFlexGrid.Rows.ItemPropertyChanged += OnRowPropertyChanged;
            xFlexGrid.ColumnHeaderRows.ItemPropertyChanged += OnRowPropertyChanged;
            // Watches only for BackgroundColor and AllowRefreshing, which are pushed by hand
            // rather than through a binding.
            xFlexGrid.PropertyChanged += OnXElementPropertyChanged;
            // Each action below is how the Forms grid reaches the native grid. Arguments are
            // converted with XFlexGrid.ToNative and results come back through FromNative, so Forms
            // code never handles native types. The lambdas read NElement when invoked, not when
            // assigned.
            xFlexGrid.RefreshAction = (cellType, range) => NElement.Refresh(XFlexGrid.ToNative(cellType), XFlexGrid.ToNative(range));
            xFlexGrid.GetCursorAction = () => XFlexGrid.FromNative(NElement.CursorRange);
            xFlexGrid.SetCursorAction = (range, cancellable) => NElement.SetCursor(XFlexGrid.ToNative(range), cancellable);
            xFlexGrid.StartEditingAction = (row, col, fullEdit) => NElement.StartEditing(row, col, fullEdit);
            // Unlike the other actions, this one uses a null-conditional call, so if NElement is
            // null it reports true instead of throwing.
            xFlexGrid.FinishEditingAction = (cancelEdits, cancellable) => NElement?.FinishEditing(cancelEdits, cancellable) ?? true;
            xFlexGrid.ScrollIntoViewAction = (range, padding, disableAnimation) => NElement.ScrollIntoView(XFlexGrid.ToNative(range), padding, disableAnimation);
            xFlexGrid.ChangeViewAction = (horizontalOffset, verticalOffset, zoomScale, disableAnimation) => NElement.ChangeView(horizontalOffset, verticalOffset, zoomScale, disableAnimation);
            // The native scroll position is a CGPoint. XPoint.FromNative converts it for the Forms
            // side, and the setter below builds a CGPoint from the X and Y of the given position.
            xFlexGrid.GetScrollPositionAction = () => XPoint.FromNative(NElement.ScrollPosition);
            xFlexGrid.SetScrollPositionAction = position => NElement.ScrollPosition = new CGPoint(position.X, position.Y);
            xFlexGrid.SelectAction = (rng, scrollIntoView, hideSelectionAdorners) => NElement.Select(XFlexGrid.ToNative(rng), scrollIntoView, hideSelectionAdorners);
            xFlexGrid.GetSelectedStateAction = range => XFlexGrid.FromNative(NElement.GetSelectedState(XFlexGrid.ToNative(range)));
            xFlexGrid.GetEditingStateAction = range => NElement.GetEditingState(XFlexGrid.ToNative(range));
            // A null native selection maps to null rather than being passed to FromNative; the
            // editor range below is handled the same way.
            xFlexGrid.GetSelectionAction = () => NElement.Selection != null ? XFlexGrid.FromNative(NElement.Selection) : null;
            xFlexGrid.SetSelectionAction = rng => NElement.Selection = XFlexGrid.ToNative(rng);
            xFlexGrid.ShowSelectionMenuAction = visible => NElement.ShowSelectionMenu(visible);
            xFlexGrid.GetViewRangeAction = () => XFlexGrid.FromNative(NElement.ViewRange);
            // The native active editor is a native view, and the renderer's cell factory maps it
            // back to its associated Forms view. The cast relies on CellFactory still being the
            // FlexGridRendererCellFactory assigned just below; it returns null when no editor is
            // active.
            xFlexGrid.GetActiveEditorAction = () => NElement.ActiveEditor != null ? ((FlexGridRendererCellFactory) NElement.CellFactory).GetAssociatedView(NElement.ActiveEditor) : null;
            xFlexGrid.GetEditorRangeAction = () => NElement.EditorRange != null ? XFlexGrid.FromNative(NElement.EditorRange) : null;
            xFlexGrid.GetFullEditAction = () => NElement.FullEdit;
            xFlexGrid.CopyAction = () => NElement.Copy();
            xFlexGrid.PasteAction = () => NElement.Paste();
            // The cell factory, merge manager and keyboard handler each receive the Forms grid, so
            // they can consult it when the native grid calls them.
            NElement.CellFactory = new FlexGridRendererCellFactory(xFlexGrid);
            NElement.MergeManager = new FlexGridRendererMergeManager(xFlexGrid);
            NElement.KeyboardHandler = new FlexGridRendererKeyboarHandler(xFlexGrid);
            // Each one-way binding copies a Forms grid property onto the native grid whenever it
            // changes. Where the Forms and native enum types differ, a DelegateConverter maps the
            // value through XFlexGrid.ToNative; plain values such as IsReadOnly or FrozenRows pass
            // a null converter. Each binding has a RemoveBinding counterpart in
            // FinalizeNativeElement for the same native property.
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.AllowMergingProperty, xFlexGrid, x => x.AllowMerging, new DelegateConverter(value => XFlexGrid.ToNative((GridAllowMerging)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.IsReadOnlyProperty, xFlexGrid, x => x.IsReadOnly, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.SelectionModeProperty, xFlexGrid, x => x.SelectionMode, new DelegateConverter(value => XFlexGrid.ToNative((GridSelectionMode)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.GridLinesVisibilityProperty, xFlexGrid, x => x.GridLinesVisibility, new DelegateConverter(value => XFlexGrid.ToNative((GridLinesVisibility)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.ShowMarqueeProperty, xFlexGrid, x => x.ShowMarquee, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.HeadersVisibilityProperty, xFlexGrid, x => x.HeadersVisibility, new DelegateConverter(value => XFlexGrid.ToNative((GridHeadersVisibility)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.FrozenRowsProperty, xFlexGrid, x => x.FrozenRows, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.FrozenColumnsProperty, xFlexGrid, x => x.FrozenColumns, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.ZoomModeProperty, xFlexGrid, x => x.ZoomMode, new DelegateConverter(value => XFlexGrid.ToNative((GridZoomMode)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.AutoSizeModeProperty, xFlexGrid, x => x.AutoSizeMode, new DelegateConverter(value => XFlexGrid.ToNative((GridAutoSizeMode)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.AllowDraggingProperty, xFlexGrid, x => x.AllowDragging, new DelegateConverter(value => XFlexGrid.ToNative((GridAllowDragging)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.AllowResizingProperty, xFlexGrid, x => x.AllowResizing, new DelegateConverter(value => XFlexGrid.ToNative((GridAllowResizing)value)), true, NativeBindingMode.OneWay);
            // BackgroundColor is set directly, not bound. OnXElementPropertyChanged repeats this
            // assignment whenever the Forms value changes.
            NElement.BackgroundColor = Core.Platform.iOS.XColor.ToNative(XElement.BackgroundColor, null);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.TextColorProperty, xFlexGrid, x => x.TextColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.BorderWidthProperty, xFlexGrid, x => x.BorderWidth, null, true, NativeBindingMode.OneWay);
            // The border color goes through GetGridLinesColor, so a Default Forms color becomes a
            // fixed hex color instead of being converted as Default.
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.BorderColorProperty, xFlexGrid, x => x.BorderColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative(GetGridLinesColor((Color)value), null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.ColumnHeaderBackgroundColorProperty, xFlexGrid, x => x.ColumnHeaderBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            // The selection colors pass through helpers that replace Color.Default: Color.Accent
            // for the background and Color.White for the text. Other colors pass through
            // unchanged. For example, a SelectionBackgroundColor left at Default reaches the
            // native grid as the converted Accent color.
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.SelectionBackgroundColorProperty, xFlexGrid, x => x.SelectionBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative(GetSelectionBrush((Color)value), null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.SelectionTextColorProperty, xFlexGrid, x => x.SelectionTextColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative(GetSelectionTextColor((Color)value), null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.ColumnHeaderSelectedBackgroundColorProperty, xFlexGrid, x => x.ColumnHeaderSelectedBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.RowHeaderSelectedBackgroundColorProperty, xFlexGrid, x => x.RowHeaderSelectedBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.CursorBackgroundColorProperty, xFlexGrid, x => x.CursorBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.CursorTextColorProperty, xFlexGrid, x => x.CursorTextColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.SelectionAdornerColorProperty, xFlexGrid, x => x.SelectionAdornerColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.SetBinding(NElement, NativeGrid.GridBase.SelectionAdornerBorderColorProperty, xFlexGrid, x => x.SelectionAdornerBorderColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            // Each native handler converts its arguments to Forms types and calls the matching
            // On... method on the Forms grid.
            NElement.CellTapped += OnNativeCellTapped;
            NElement.CellDoubleTapped += OnNativeCellDoubleTapped;
            NElement.CellLongPressed += OnNativeCellLongPressed;
            NElement.CursorChanging += OnNativeCursorChanging;
            NElement.CursorChanged += OnNativeCursorChanged;
            NElement.SelectionChanging += OnNativeSelectionChanging;
            NElement.SelectionChanged += OnNativeSelectionChanged;
            NElement.BeginningEdit += OnNativeBeginningEdit;
            NElement.PrepareCellForEdit += OnNativePrepareCellForEdit;
            NElement.CellEditEnding += OnNativeCellEditEnding;
            NElement.CellEditEnded += OnNativeCellEditEnded;
            NElement.ScrollPositionChanged += OnNativeScrollPositionChanged;
            NElement.ResizingColumn += OnNativeResizingColumn;
            NElement.ResizedColumn += OnNativeResizedColumn;
            NElement.ResizingRow += OnNativeResizingRow;
            NElement.ResizedRow += OnNativeResizedRow;
            NElement.Refreshing += OnNativeRefreshing;
            // Runs last, so the native AllowRefreshing flag reflects the Forms grid as configured
            // up to this point, before any later change event arrives.
            UpdateAllowRefreshing();
        }

        /// <summary>
        /// Undoes InitializeNativeElement. Bindings are removed first, then the Forms and native
        /// event handlers are detached, so the two grids stop updating each other.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.AllowMergingProperty, XElement, x => x.AllowMerging, new DelegateConverter(value => XFlexGrid.ToNative((GridAllowMerging)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.IsReadOnlyProperty, XElement, x => x.IsReadOnly, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.SelectionModeProperty, XElement, x => x.SelectionMode, new DelegateConverter(value => XFlexGrid.ToNative((GridSelectionMode)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.GridLinesVisibilityProperty, XElement, x => x.GridLinesVisibility, new DelegateConverter(value => XFlexGrid.ToNative((GridLinesVisibility)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.ShowMarqueeProperty, XElement, x => x.ShowMarquee, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.HeadersVisibilityProperty, XElement, x => x.HeadersVisibility, new DelegateConverter(value => XFlexGrid.ToNative((GridHeadersVisibility)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.FrozenRowsProperty, XElement, x => x.FrozenRows, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.FrozenColumnsProperty, XElement, x => x.FrozenColumns, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.ZoomModeProperty, XElement, x => x.ZoomMode, new DelegateConverter(value => XFlexGrid.ToNative((GridZoomMode)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.AllowDraggingProperty, XElement, x => x.AllowDragging, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.AllowResizingProperty, XElement, x => x.AllowResizing, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.AutoSizeModeProperty, XElement, x => x.AutoSizeMode, new DelegateConverter(value => XFlexGrid.ToNative((GridAutoSizeMode)value)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.TextColorProperty, XElement, x => x.TextColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.BorderWidthProperty, XElement, x => x.BorderWidth, null, true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.BorderColorProperty, XElement, x => x.BorderColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative(GetGridLinesColor((Color)value), null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.ColumnHeaderBackgroundColorProperty, XElement, x => x.ColumnHeaderBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.SelectionBackgroundColorProperty, XElement, x => x.SelectionBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative(GetSelectionBrush((Color)value), null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.SelectionTextColorProperty, XElement, x => x.SelectionTextColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative(GetSelectionTextColor((Color)value), null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.ColumnHeaderSelectedBackgroundColorProperty, XElement, x => x.ColumnHeaderSelectedBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.RowHeaderSelectedBackgroundColorProperty, XElement, x => x.RowHeaderSelectedBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.CursorBackgroundColorProperty, XElement, x => x.CursorBackgroundColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.CursorTextColorProperty, XElement, x => x.CursorTextColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.SelectionAdornerColorProperty, XElement, x => x.SelectionAdornerColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);
            IDependencyObjectEx.RemoveBinding(NElement, NativeGrid.GridBase.SelectionAdornerBorderColorProperty, XElement, x => x.SelectionAdornerBorderColor, new DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((Color)value, null)), true, NativeBindingMode.OneWay);

            var xFlexGrid = XElement;
            // Each -= here names the same handler method as the matching += in setup. Delegates
            // for the same method on the same instance compare equal, so the subscription is
            // removed.
            xFlexGrid.ItemsSourceChanged -= OnXItemsSourceChanged;
            xFlexGrid.Columns.CollectionChanging -= OnXColumnsChanging;
            xFlexGrid.Columns.CollectionChanged -= OnXColumnsChanged;
            xFlexGrid.Columns.ItemPropertyChanged -= OnColumnPropertyChanged;
            xFlexGrid.RowHeaderColumns.ItemPropertyChanged -= OnColumnPropertyChanged;
            xFlexGrid.Rows.CollectionChanging -= OnXRowsChanging;
            xFlexGrid.Rows.CollectionChanged -= OnXRowsChanged;
            xFlexGrid.Rows.ItemPropertyChanged -= OnRowPropertyChanged;
            xFlexGrid.ColumnHeaderRows.ItemPropertyChanged -= OnRowPropertyChanged;
            xFlexGrid.PropertyChanged -= OnXElementPropertyChanged;
            NElement.CellTapped -= OnNativeCellTapped;
            NElement.CellDoubleTapped -= OnNativeCellDoubleTapped;
            NElement.CellLongPressed -= OnNativeCellLongPressed;
            NElement.CursorChanging -= OnNativeCursorChanging;
            NElement.CursorChanged -= OnNativeCursorChanged;
            NElement.SelectionChanging -= OnNativeSelectionChanging;
            NElement.SelectionChanged -= OnNativeSelectionChanged;
            NElement.BeginningEdit -= OnNativeBeginningEdit;
            NElement.PrepareCellForEdit -= OnNativePrepareCellForEdit;
            NElement.CellEditEnding -= OnNativeCellEditEnding;
            NElement.CellEditEnded -= OnNativeCellEditEnded;
            NElement.ScrollPositionChanged -= OnNativeScrollPositionChanged;
            NElement.ResizingColumn -= OnNativeResizingColumn;
            NElement.ResizedColumn -= OnNativeResizedColumn;
            NElement.ResizingRow -= OnNativeResizingRow;
            NElement.ResizedRow -= OnNativeResizedRow;
            NElement.Refreshing -= OnNativeRefreshing;
        }

        /// <summary>
        /// A new ItemsSource can change what CanRefresh returns, so the native flag is recomputed.
        /// </summary>
        private void OnXItemsSourceChanged(object sender, System.EventArgs e)
        {
            UpdateAllowRefreshing();
        }

        /// <summary>
        /// Runs before the Forms columns change and passes the pending change to the native grid's
        /// Before... method. Add uses NewStartingIndex and NewItems, Remove uses OldStartingIndex
        /// and OldItems, Move passes both indices, and Reset passes only the flag. Example: adding
        /// 2 columns at index 3 to Columns calls BeforeAddingColumns(false, 3, 2).
        /// </summary>
        private void OnXColumnsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            // isRow is true only when the sender is the RowHeaderColumns collection.
            var isRow = sender == XElement.RowHeaderColumns;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NElement.BeforeAddingColumns(isRow, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.BeforeMovingColumns(isRow, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.BeforeRemovingColumns(isRow, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    NElement.BeforeReplacingColumns(isRow, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.BeforeResetingColumns(isRow);
                    break;
            }
        }

        /// <summary>
        /// Counterpart of OnXColumnsChanging, called after the Forms columns have changed, so the
        /// native After call completes the update its Before call began.
        /// </summary>
        private void OnXColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isRow = sender == XElement.RowHeaderColumns;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NElement.AfterAddingColumns(isRow, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.AfterMovingColumns(isRow, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.AfterRemovingColumns(isRow, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    NElement.AfterReplacingColumns(isRow, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.AfterResetingColumns(isRow);
                    break;
            }
        }

        /// <summary>
        /// Same forwarding as for columns, applied to the Forms rows. isColumn is true only when
        /// the change comes from ColumnHeaderRows. Example: removing 4 rows starting at index 10 of
        /// Rows calls BeforeRemovingRows(false, 10, 4).
        /// </summary>
        private void OnXRowsChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isColumn = sender == XElement.ColumnHeaderRows;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NElement.BeforeAddingRows(isColumn, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.BeforeMovingRows(isColumn, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.BeforeRemovingRows(isColumn, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    NElement.BeforeReplacingRows(isColumn, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.BeforeResetingRows(isColumn);
                    break;
            }
        }

        /// <summary>
        /// Runs after the Forms rows have changed and completes the native update begun by
        /// OnXRowsChanging for the same action.
        /// </summary>
        private void OnXRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isColumn = sender == XElement.ColumnHeaderRows;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NElement.AfterAddingRows(isColumn, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NElement.AfterMovingRows(isColumn, e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NElement.AfterRemovingRows(isColumn, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    NElement.AfterReplacingRows(isColumn, e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    NElement.AfterResetingRows(isColumn);
                    break;
            }
        }

        /// <summary>
        /// Only IsVisible and Width changes reach the native grid; other column properties are
        /// ignored. The column is identified by its Index within its own collection, and the
        /// visibility call covers a count of one column.
        /// </summary>
        private void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // sender is used as a GridColumn without a null check, so this handler relies on being
            // attached only to column collections.
            var column = sender as GridColumn;
            var isRow = column.Columns == XElement.RowHeaderColumns;
            if (e.PropertyName == nameof(column.IsVisible))
                NElement.AfterChangingColumnsVisibility(isRow, column.Index, 1, column.IsVisible);
            else if (e.PropertyName == nameof(column.Width))
                NElement.AfterChangingColumnWidth(isRow, column.Index);
        }

        /// <summary>
        /// Forwards Height, IsVisible and group IsCollapsed changes to the native grid; other row
        /// properties are ignored. isColumn is true only for rows that belong to ColumnHeaderRows.
        /// </summary>
        private void OnRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var row = sender as GridRow;
            var isColumn = row.Rows == XElement.ColumnHeaderRows;
            if (e.PropertyName == nameof(row.Height))
                NElement.AfterChangingRowHeight(isColumn, row.Index);
            else if (e.PropertyName == nameof(row.IsVisible))
                NElement.AfterChangingRowsVisibility(isColumn, row.Index, 1, row.IsVisible);
            else if (e.PropertyName == nameof(GridGroupRow.IsCollapsed))
            {
                // Collapsing a group row hides its children, so visibility is set for the block of
                // child rows reported by GetChildrenPositions and is true when not collapsed.
                // Example: if firstRow is 8 and firstRowsCount is 5, collapsing calls
                // AfterChangingRowsVisibility(isColumn, 8, 5, false).
                var groupRow = row as GridGroupRow;
                groupRow.GetChildrenPositions(out var firstRowsCount, out var firstRow);
                NElement.AfterChangingRowsVisibility(isColumn, firstRow, firstRowsCount, !groupRow.IsCollapsed);
            }
        }

        /// <summary>
        /// Wraps the native gesture in Forms tapped arguments and passes it on with the cell type
        /// and range converted to Forms values. It then sets Cancel on the native arguments after
        /// the Forms grid has handled the tap.
        /// </summary>
        private void OnNativeCellTapped(object sender, NativeGrid.GridInputEventArgs ne)
        {
            var e = new Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown);
            XElement.OnCellTapped(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            ne.Cancel = true;
        }

        /// <summary>
        /// Follows the single-tap pattern for double taps, including setting Cancel on the native
        /// arguments.
        /// </summary>
        private void OnNativeCellDoubleTapped(object sender, NativeGrid.GridInputEventArgs ne)
        {
            var e = new Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown);
            XElement.OnCellDoubleTapped(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            ne.Cancel = true;
        }

        /// <summary>
        /// Follows the single-tap pattern for long presses, including setting Cancel on the native
        /// arguments.
        /// </summary>
        private void OnNativeCellLongPressed(object sender, NativeGrid.GridInputEventArgs ne)
        {
            var e = new Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown);
            XElement.OnCellLongPressed(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            ne.Cancel = true;
        }

        /// <summary>
        /// Acts on two property names only. BackgroundColor is matched against the Forms property
        /// name, but AllowRefreshing is matched against a literal string, so renaming that property
        /// would break the match silently.
        /// </summary>
        private void OnXElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
                NElement.BackgroundColor = Core.Platform.iOS.XColor.ToNative(XElement.BackgroundColor, null);

            if (e.PropertyName == "AllowRefreshing")
                UpdateAllowRefreshing();
        }

        /// <summary>
        /// Native refreshing follows the Forms grid's CanRefresh result. It is called at setup, on
        /// ItemsSource changes and on AllowRefreshing changes.
        /// </summary>
        private void UpdateAllowRefreshing()
        {
            NElement.AllowRefreshing = XElement.CanRefresh();
        }

        /// <summary>
        /// OnCursorChanging returns whether the move may go ahead, and its negation becomes the
        /// native Cancel flag. The native Cancellable value is passed through unchanged.
        /// </summary>
        private void OnNativeCursorChanging(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            ne.Cancel = !XElement.OnCursorChanging(ne.Cancellable, XFlexGrid.FromNative(ne.CellRange));
        }

        private void OnNativeCursorChanged(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            XElement.OnCursorChanged(XFlexGrid.FromNative(ne.CellRange));
        }

        /// <summary>
        /// Builds Forms event arguments, lets the Forms handlers run, then copies their Cancel
        /// choice back, so a Forms handler can veto the native selection change.
        /// </summary>
        private void OnNativeSelectionChanging(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            XElement.OnSelectionChanging(e);
            ne.Cancel = e.Cancel;
        }

        /// <summary>
        /// Uses the same conversion as the changing event and copies Cancel back in the same way.
        /// </summary>
        private void OnNativeSelectionChanged(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            XElement.OnSelectionChanged(e);
            ne.Cancel = e.Cancel;
        }

        /// <summary>
        /// Editing starts only if OnBeginningEdit returns true; a false result becomes Cancel on
        /// the native event.
        /// </summary>
        private void OnNativeBeginningEdit(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            ne.Cancel = !XElement.OnBeginningEdit(XFlexGrid.FromNative(ne.CellRange));
        }

        /// <summary>
        /// Passes the Forms view that the cell factory associates with the native editor, so Forms
        /// handlers work on the view they know. The cast requires CellFactory to still be the
        /// FlexGridRendererCellFactory.
        /// </summary>
        private void OnNativePrepareCellForEdit(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            XElement.OnPrepareCellForEdit(XFlexGrid.FromNative(ne.CellRange), ((FlexGridRendererCellFactory)NElement.CellFactory).GetAssociatedView(ne.Editor));
        }

        /// <summary>
        /// CancelEdits tells whether the edit is being discarded. A false result from
        /// OnCellEditEnding cancels the native ending.
        /// </summary>
        private void OnNativeCellEditEnding(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            ne.Cancel = !XElement.OnCellEditEnding(XFlexGrid.FromNative(ne.CellRange), ne.CancelEdits, ne.Cancellable);
        }

        private void OnNativeCellEditEnded(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            XElement.OnCellEditEnded(XFlexGrid.FromNative(ne.CellRange), ne.CancelEdits);
        }

        /// <summary>
        /// The native event arguments are forwarded as they are, with no conversion.
        /// </summary>
        private void OnNativeScrollPositionChanged(object sender, System.EventArgs e)
        {
            XElement.OnScrollPositionChanged(e);
        }

        /// <summary>
        /// A Forms handler can cancel a column resize through Cancel, which is copied back to the
        /// native event. The Resized handler below only reports the result.
        /// </summary>
        private void OnNativeResizingColumn(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            XElement.OnResizingColumn(e);
            ne.Cancel = e.Cancel;
        }

        private void OnNativeResizedColumn(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            XElement.OnResizedColumn(e);
        }

        /// <summary>
        /// Same as the column case, for rows: Cancel set by a Forms handler stops the native row
        /// resize.
        /// </summary>
        private void OnNativeResizingRow(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            XElement.OnResizingRow(e);
            ne.Cancel = e.Cancel;
        }

        private void OnNativeResizedRow(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            XElement.OnResizedRow(e);
        }

        /// <summary>
        /// Holds a native deferral while the Forms refresh runs asynchronously, so the native side
        /// is released only when OnRefreshAsync finishes. Cancel is set to true only if the await
        /// returns without throwing. The finally block completes the deferral in every case, so a
        /// failing refresh does not leave it pending. Because the method is async void, an
        /// exception still escapes after completion.
        /// </summary>
        private async void OnNativeRefreshing(object sender, NativeGrid.GridRefreshEventArgs ne)
        {
            var deferral = ne.GetDeferral();
            try
            {
                var e = new GridRefreshEventArgs();
                await XElement.OnRefreshAsync(e);
                ne.Cancel = true;
            }
            finally
            {
                deferral.Complete();
            }
        }

        /// <summary>
        /// Maps Color.Default to Color.White for selection text; any other color is returned
        /// unchanged.
        /// </summary>
        private Color GetSelectionTextColor(Color color)
        {
            if (color == Color.Default)
                return Color.White;

            return color;
        }

        /// <summary>
        /// Maps Color.Default to Color.Accent for the selection background; explicit colors pass
        /// through.
        /// </summary>
        private Color GetSelectionBrush(Color color)
        {
            if (color == Color.Default)
                return Color.Accent;

            return color;
        }

        private Color GetAdornerBrush(Color color)
        {
            if (color == Color.Default)
                return Color.White;

            return color;
        }

        private Color GetAdornerBorderBrush(Color color)
        {
            if (color == Color.Default)
                return Color.Black;

            return color;
        }

        /// <summary>
        /// Internal and static, so it needs no renderer instance. A Default border color becomes
        /// the fixed hex color below; any explicit color passes through.
        /// </summary>
        internal static Color GetGridLinesColor(Color color)
        {
            if (color == Color.Default)
                return Color.FromHex("#FFCBCBCB");

            return color;
        }
    }
}
