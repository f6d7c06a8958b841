/*
 * Renders the cross-platform FlexGrid on Android by pairing it with a native grid view and keeping
 * the two in step. InitializeNativeElement connects them in three ways: delegate properties on the
 * forms grid forward commands and queries to the native grid, one-way bindings push forms property
 * values into native properties through converters, and native event handlers raise the matching
 * forms callbacks and copy any cancellation back. Ranges, cell types, colors, easings and menu
 * items pass through the XFlexGrid, XColor, XPoint and XEasing conversion helpers. Column and row
 * color changes rebind only the affected block of native cells. FinalizeNativeElement removes the
 * bindings and subscriptions made during initialization and then disposes the forms element, so a
 * property or event added to one method has to be added to the other.
 */
#pragma warning disable 1591

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.FlexGrid), typeof(C1.Xamarin.Forms.Grid.Platform.Android.FlexGridRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    using global::Android.Content;
    using NativeCore = C1.Android.Core;
    using NativeGrid = C1.Android.Grid;
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Platform.Android;
    using NativeFlexGrid = C1.Android.Grid.GridBase;
    using C1.Android.Core;
    using C1.Xamarin.Forms.Core;
    using C1.Xamarin.Forms.Core.Platform;
    using C1.Xamarin.Forms.Core.Platform.Android;
    

    /// <summary>
    /// Registered by the assembly-level ExportRenderer attribute as the Android renderer for
    /// FlexGrid. Throughout, XElement is the forms grid and NElement is the native GridBase created
    /// by CreateNativeElement.
    /// </summary>
    public class FlexGridRenderer : C1ViewRenderer<FlexGrid, NativeFlexGrid>
    {
        /// <summary>
        /// Only forwards to C1CoreRenderer.Init and keeps no state of its own.
        /// </summary>
        public static void Init()
        {
            C1CoreRenderer.Init();
        }

        public FlexGridRenderer(Context context) :
            base(context)
        {
        }

        /// <summary>
        /// Builds the native grid on the renderer's Context. Nothing is configured here; the cell
        /// factory, bindings and handlers are attached afterwards in InitializeNativeElement.
        /// </summary>
        protected override NativeFlexGrid CreateNativeElement()
        {
            return new NativeFlexGrid(this.Context);
        }

        /// <summary>
        /// Wires the forms grid and the native grid together. Forms events are subscribed first,
        /// then delegate actions are assigned, then the native helper objects, property bindings
        /// and native events are set up, and finally the native grid receives the current refresh
        /// and animation settings.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // All three conditions are required: in the designer, with a dark theme, and only
            // while TextColor still equals the property's declared default. A TextColor that the
            // app has set explicitly is left unchanged.
            if (NElement.IsDesignTime() && NativeCore.ThemeEx.IsDark && this.XElement.TextColor.Equals(FlexGrid.TextColorProperty.DefaultValue))
            {
                this.XElement.TextColor = Color.White;
            }

            // The data columns and the row-header columns share one pair of column handlers, and
            // the rows and column-header rows share one pair of row handlers. The handlers tell
            // the two collections apart by comparing the item's owning collection.
            this.XElement.ItemsSourceChanged += this.OnXItemsSourceChanged;
            this.XElement.Columns.ItemPropertyChanging += this.OnColumnPropertyChanging;
            this.XElement.Columns.ItemPropertyChanged += this.OnColumnPropertyChanged;
            this.XElement.RowHeaderColumns.ItemPropertyChanging += this.OnColumnPropertyChanging;
            this.XElement.RowHeaderColumns.ItemPropertyChanged += this.OnColumnPropertyChanged;
            this.XElement.Rows.ItemPropertyChanging += this.OnRowPropertyChanging;
            this.XElement.Rows.ItemPropertyChanged += this.OnRowPropertyChanged;
            this.XElement.ColumnHeaderRows.ItemPropertyChanging += this.OnRowPropertyChanging;
            this.XElement.ColumnHeaderRows.ItemPropertyChanged += this.OnRowPropertyChanged;
            this.XElement.PropertyChanged += this.OnXElementPropertyChanged;
            this.XElement.UpdateAnimation.PropertyChanged += this.OnUpdateAnimationPropertyChanged;

            // Each of these actions lets the forms grid call into the native grid. Arguments are
            // converted to native types on the way in, and results are converted back on the way
            // out. The lambdas read NElement when they run rather than when they are assigned.
            this.XElement.RefreshAction = (cellType, range) => this.NElement.Refresh(XFlexGrid.ToNative(cellType), XFlexGrid.ToNative(range));
            this.XElement.GetCursorAction = () => XFlexGrid.FromNative(this.NElement.CursorRange);
            this.XElement.SetCursorAction = (range, cancellable) => this.NElement.SetCursor(XFlexGrid.ToNative(range), cancellable);
            this.XElement.StartEditingAction = (row, col, fullEdit) => this.NElement.StartEditing(row, col, fullEdit);
            // When no native grid exists, the short-circuit returns true, so finishing an edit is
            // reported as successful without touching any native state. Otherwise the result comes
            // from the native FinishEditing call.
            this.XElement.FinishEditingAction = (cancelEdits, cancellable) => this.NElement == null || this.NElement.FinishEditing(cancelEdits, cancellable);
            this.XElement.ScrollIntoViewAction = (range, padding, disableAnimation) => this.NElement.ScrollIntoView(XFlexGrid.ToNative(range), padding, disableAnimation);
            // A null offset means that axis is not being changed and is passed through as null. A
            // non-null offset is converted with ConvertDipsToPixels before the native call, while
            // zoomScale is passed through unchanged.
            this.XElement.ChangeViewAction = (horizontalOffset, verticalOffset, zoomScale, disableAnimation) =>
            {
                if(horizontalOffset != null)
                {
                    horizontalOffset = this.Context.ConvertDipsToPixels((float)horizontalOffset.Value);
                }

                if (verticalOffset != null)
                {
                    verticalOffset = this.Context.ConvertDipsToPixels((float)verticalOffset.Value);
                }

                this.NElement.ChangeView(horizontalOffset, verticalOffset, zoomScale, disableAnimation);
            };
            this.XElement.GetScrollPositionAction = () => XPoint.FromNative(this.NElement.ScrollPosition);
            // The X and Y of the forms point are copied straight into a native C1Point, with no
            // unit conversion at this point.
            this.XElement.SetScrollPositionAction = (Point position) => this.NElement.ScrollPosition = new NativeCore.C1Point(position.X, position.Y);

            this.XElement.SelectAction = (rng, scrollIntoView, hideSelectionAdorners) => this.NElement.Select(XFlexGrid.ToNative(rng), scrollIntoView, hideSelectionAdorners);
            this.XElement.GetSelectedStateAction = (range) => XFlexGrid.FromNative(this.NElement.GetSelectedState(XFlexGrid.ToNative(range)));
            // A null native selection is reported as null instead of being passed to the range
            // converter.
            this.XElement.GetSelectionAction = () => this.NElement.Selection == null ? null : XFlexGrid.FromNative(this.NElement.Selection);
            this.XElement.SetSelectionAction = rng => this.NElement.Selection = XFlexGrid.ToNative(rng);
            this.XElement.ShowSelectionMenuAction = visible => this.NElement.ShowGridSelectionMenu(visible);

            this.XElement.GetViewRangeAction = () => XFlexGrid.FromNative(this.NElement.ViewRange);

            // Maps the native editor back to the forms View that produced it. This depends on
            // CellFactory still being the FlexGridRendererCellFactory assigned below; any other
            // factory makes the cast yield null.
            this.XElement.GetActiveEditorAction = () => this.NElement.ActiveEditor == null ? (View)null : (this.NElement.CellFactory as FlexGridRendererCellFactory).GetAssociatedView(this.NElement.ActiveEditor);
            this.XElement.GetEditorRangeAction = () => this.NElement.EditorRange == null ? (GridCellRange)null : XFlexGrid.FromNative(this.NElement.EditorRange);
            this.XElement.GetFullEditAction = () => this.NElement.FullEdit;

            this.XElement.CutAction = () => this.NElement.Cut();
            this.XElement.CopyAction = () => this.NElement.Copy();
            this.XElement.PasteAction = () => this.NElement.Paste();

            // The cell factory is given the whole renderer, while the merge manager and keyboard
            // handler are given only the forms grid. These replace whatever helpers the native
            // grid was holding.
            this.NElement.CellFactory = new FlexGridRendererCellFactory(this);
            this.NElement.MergeManager = new FlexGridRendererMergeManager(this.XElement);
            this.NElement.KeyboardHandler = new FlexGridRendererKeyboarHandler(this.XElement);

            // Each binding pushes a forms property into a native property. Enum values pass
            // through a DelegateConverter that calls the matching XFlexGrid.ToNative overload.
            // Properties without a converter, such as IsReadOnly and FrozenRows, are handed over
            // as they are.
            this.NElement.SetBinding(NativeFlexGrid.AllowMergingProperty, this.XElement, x => x.AllowMerging, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridAllowMerging)value)));
            this.NElement.SetBinding(NativeFlexGrid.IsReadOnlyProperty, this.XElement, x => x.IsReadOnly);
            this.NElement.SetBinding(NativeFlexGrid.SelectionModeProperty, this.XElement, x => x.SelectionMode, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridSelectionMode)value)));
            this.NElement.SetBinding(NativeFlexGrid.GridLinesVisibilityProperty, this.XElement, x => x.GridLinesVisibility, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridLinesVisibility)value)));
            // The width is converted through ConvertLength, so the native grid receives the DIP
            // value after ConvertDipsToPixels. BorderWidth below uses the same path.
            this.NElement.SetBinding(NativeFlexGrid.GridLinesWidthProperty, this.XElement, x => x.GridLinesWidth, new NativeCore.DelegateConverter(value => this.ConvertLength((double)value)));
            this.NElement.SetBinding(NativeFlexGrid.ShowMarqueeProperty, this.XElement, x => x.ShowMarquee);
            this.NElement.SetBinding(NativeFlexGrid.HeadersVisibilityProperty, this.XElement, x => x.HeadersVisibility, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridHeadersVisibility)value)));
            this.NElement.SetBinding(NativeFlexGrid.FrozenRowsProperty, this.XElement, x => x.FrozenRows);
            this.NElement.SetBinding(NativeFlexGrid.FrozenColumnsProperty, this.XElement, x => x.FrozenColumns);
            this.NElement.SetBinding(NativeFlexGrid.ZoomModeProperty, this.XElement, x => x.ZoomMode, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridZoomMode)value)));
            this.NElement.SetBinding(NativeFlexGrid.AllowDraggingProperty, this.XElement, x => x.AllowDragging, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridAllowDragging)value)));
            this.NElement.SetBinding(NativeFlexGrid.AllowResizingProperty, this.XElement, x => x.AllowResizing, new NativeCore.DelegateConverter(value => XFlexGrid.ToNative((GridAllowResizing)value)));
            this.NElement.SetBinding(NativeFlexGrid.BackgroundColorProperty, this.XElement, x => x.BackgroundColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.GridLinesColorProperty, this.XElement, x => x.GridLinesColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.FrozenLinesColorProperty, this.XElement, x => x.FrozenLinesColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.TextColorProperty, this.XElement, x => x.TextColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.BorderWidthProperty, this.XElement, x => x.BorderWidth, new NativeCore.DelegateConverter(value => this.ConvertLength((double)value)));
            // Unlike the other colors, BorderColor passes through GetGridLinesColor first, so
            // Color.Default becomes a fixed hex color instead of reaching the native side as
            // Default.
            this.NElement.SetBinding(NativeFlexGrid.BorderColorProperty, this.XElement, x => x.BorderColor, new NativeCore.DelegateConverter(value => XColor.ToNative(FlexGridRenderer.GetGridLinesColor((Color)value))));
            this.NElement.SetBinding(NativeFlexGrid.ColumnHeaderBackgroundColorProperty, this.XElement, x => x.ColumnHeaderBackgroundColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            // Selection background and text colors are resolved by GetSelectionBrush and
            // GetSelectionTextColor, so Default becomes Color.Accent and Color.White respectively
            // before conversion.
            this.NElement.SetBinding(NativeFlexGrid.SelectionBackgroundColorProperty, this.XElement, x => x.SelectionBackgroundColor, new NativeCore.DelegateConverter(value => XColor.ToNative(this.GetSelectionBrush((Color)value))));
            this.NElement.SetBinding(NativeFlexGrid.SelectionTextColorProperty, this.XElement, x => x.SelectionTextColor, new NativeCore.DelegateConverter(value => XColor.ToNative(this.GetSelectionTextColor((Color)value))));
            this.NElement.SetBinding(NativeFlexGrid.ColumnHeaderSelectedBackgroundColorProperty, this.XElement, x => x.ColumnHeaderSelectedBackgroundColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.ColumnHeaderSelectedTextColorProperty, this.XElement, x => x.ColumnHeaderSelectedTextColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.RowHeaderSelectedBackgroundColorProperty, this.XElement, x => x.RowHeaderSelectedBackgroundColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.RowHeaderSelectedTextColorProperty, this.XElement, x => x.RowHeaderSelectedTextColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.CursorBackgroundColorProperty, this.XElement, x => x.CursorBackgroundColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.CursorTextColorProperty, this.XElement, x => x.CursorTextColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.SelectionAdornerColorProperty, this.XElement, x => x.SelectionAdornerColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));
            this.NElement.SetBinding(NativeFlexGrid.SelectionAdornerBorderColorProperty, this.XElement, x => x.SelectionAdornerBorderColor, new NativeCore.DelegateConverter(value => XColor.ToNative((Color)value)));

            // Each native event is routed to a handler that converts its arguments and calls the
            // matching forms callback. The same eighteen handlers are detached in
            // FinalizeNativeElement.
            this.NElement.CellTapped += this.OnNativeCellTapped;
            this.NElement.CellDoubleTapped += this.OnNativeCellDoubleTapped;
            this.NElement.CellLongPressed += this.OnNativeCellLongPressed;
            this.NElement.CursorChanging += this.OnNativeCursorChanging;
            this.NElement.CursorChanged += this.OnNativeCursorChanged;
            this.NElement.SelectionChanging += this.OnNativeSelectionChanging;
            this.NElement.SelectionChanged += this.OnNativeSelectionChanged;
            this.NElement.BeginningEdit += this.OnNativeBeginningEdit;
            this.NElement.PrepareCellForEdit += this.OnNativePrepareCellForEdit;
            this.NElement.CellEditEnding += this.OnNativeCellEditEnding;
            this.NElement.CellEditEnded += this.OnNativeCellEditEnded;
            this.NElement.ScrollPositionChanged += this.OnNativeScrollPositionChanged;
            this.NElement.ResizingColumn += this.OnNativeResizingColumn;
            this.NElement.ResizedColumn += this.OnNativeResizedColumn;
            this.NElement.ResizingRow += this.OnNativeResizingRow;
            this.NElement.ResizedRow += this.OnNativeResizedRow;
            this.NElement.Refreshing += this.OnNativeRefreshing;
            this.NElement.CreatingSelectionMenu += this.OnCreatingSelectionMenu;

            // The change handlers react only to later changes, so these calls copy the current
            // AllowRefreshing state and animation settings into the native grid once at startup.
            this.UpdateAllowRefreshing();
            this.UpdateUpdateAnimation();
        }

        /// <summary>
        /// Undoes InitializeNativeElement: the forms and native event handlers are detached, then
        /// the twenty-nine property bindings are removed using the same property pairs they were
        /// set with, and only then is the forms element disposed.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            // The two selection handlers are detached first, before any other teardown step runs.
            this.NElement.SelectionChanging -= this.OnNativeSelectionChanging;
            this.NElement.SelectionChanged -= this.OnNativeSelectionChanged;

            this.XElement.ItemsSourceChanged -= this.OnXItemsSourceChanged;
            this.XElement.Columns.ItemPropertyChanging -= this.OnColumnPropertyChanging;
            this.XElement.Columns.ItemPropertyChanged -= this.OnColumnPropertyChanged;
            this.XElement.RowHeaderColumns.ItemPropertyChanging -= this.OnColumnPropertyChanging;
            this.XElement.RowHeaderColumns.ItemPropertyChanged -= this.OnColumnPropertyChanged;
            this.XElement.Rows.ItemPropertyChanging -= this.OnRowPropertyChanging;
            this.XElement.Rows.ItemPropertyChanged -= this.OnRowPropertyChanged;
            this.XElement.ColumnHeaderRows.ItemPropertyChanging -= this.OnRowPropertyChanging;
            this.XElement.ColumnHeaderRows.ItemPropertyChanged -= this.OnRowPropertyChanged;            
            this.XElement.PropertyChanged -= this.OnXElementPropertyChanged;
            this.XElement.UpdateAnimation.PropertyChanged -= this.OnUpdateAnimationPropertyChanged;

            this.NElement.CellTapped -= this.OnNativeCellTapped;
            this.NElement.CellDoubleTapped -= this.OnNativeCellDoubleTapped;
            this.NElement.CellLongPressed -= this.OnNativeCellLongPressed;
            this.NElement.CursorChanging -= this.OnNativeCursorChanging;
            this.NElement.CursorChanged -= this.OnNativeCursorChanged;
            this.NElement.BeginningEdit -= this.OnNativeBeginningEdit;
            this.NElement.PrepareCellForEdit -= this.OnNativePrepareCellForEdit;
            this.NElement.CellEditEnding -= this.OnNativeCellEditEnding;
            this.NElement.CellEditEnded -= this.OnNativeCellEditEnded;
            this.NElement.ScrollPositionChanged -= this.OnNativeScrollPositionChanged;
            this.NElement.ResizingColumn -= this.OnNativeResizingColumn;
            this.NElement.ResizedColumn -= this.OnNativeResizedColumn;
            this.NElement.ResizingRow -= this.OnNativeResizingRow;
            this.NElement.ResizedRow -= this.OnNativeResizedRow;
            this.NElement.Refreshing -= this.OnNativeRefreshing;            
            this.NElement.CreatingSelectionMenu -= this.OnCreatingSelectionMenu;

            // RemoveBinding is called with the same native property, source and expression that
            // were passed to SetBinding.
            this.NElement.RemoveBinding(NativeFlexGrid.AllowMergingProperty, this.XElement, x => x.AllowMerging);
            this.NElement.RemoveBinding(NativeFlexGrid.IsReadOnlyProperty, this.XElement, x => x.IsReadOnly);
            this.NElement.RemoveBinding(NativeFlexGrid.SelectionModeProperty, this.XElement, x => x.SelectionMode);
            this.NElement.RemoveBinding(NativeFlexGrid.GridLinesVisibilityProperty, this.XElement, x => x.GridLinesVisibility);
            this.NElement.RemoveBinding(NativeFlexGrid.ShowMarqueeProperty, this.XElement, x => x.ShowMarquee);
            this.NElement.RemoveBinding(NativeFlexGrid.HeadersVisibilityProperty, this.XElement, x => x.HeadersVisibility);
            this.NElement.RemoveBinding(NativeFlexGrid.FrozenRowsProperty, this.XElement, x => x.FrozenRows);
            this.NElement.RemoveBinding(NativeFlexGrid.FrozenColumnsProperty, this.XElement, x => x.FrozenColumns);
            this.NElement.RemoveBinding(NativeFlexGrid.ZoomModeProperty, this.XElement, x => x.ZoomMode);
            this.NElement.RemoveBinding(NativeFlexGrid.AllowDraggingProperty, this.XElement, x => x.AllowDragging);
            this.NElement.RemoveBinding(NativeFlexGrid.AllowResizingProperty, this.XElement, x => x.AllowResizing);
            this.NElement.RemoveBinding(NativeFlexGrid.GridLinesWidthProperty, this.XElement, x => x.GridLinesWidth);
            this.NElement.RemoveBinding(NativeFlexGrid.GridLinesColorProperty, this.XElement, x => x.GridLinesColor);
            this.NElement.RemoveBinding(NativeFlexGrid.FrozenLinesColorProperty, this.XElement, x => x.FrozenLinesColor);
            this.NElement.RemoveBinding(NativeFlexGrid.ColumnHeaderSelectedTextColorProperty, this.XElement, x => x.ColumnHeaderSelectedTextColor);
            this.NElement.RemoveBinding(NativeFlexGrid.RowHeaderSelectedTextColorProperty, this.XElement, x => x.RowHeaderSelectedTextColor);

            this.NElement.RemoveBinding(NativeFlexGrid.BackgroundColorProperty, this.XElement, x => x.BackgroundColor);
            this.NElement.RemoveBinding(NativeFlexGrid.TextColorProperty, this.XElement, x => x.TextColor);
            this.NElement.RemoveBinding(NativeFlexGrid.BorderWidthProperty, this.XElement, x => x.BorderWidth);
            this.NElement.RemoveBinding(NativeFlexGrid.BorderColorProperty, this.XElement, x => x.BorderColor);
            this.NElement.RemoveBinding(NativeFlexGrid.ColumnHeaderBackgroundColorProperty, this.XElement, x => x.ColumnHeaderBackgroundColor);
            this.NElement.RemoveBinding(NativeFlexGrid.SelectionBackgroundColorProperty, this.XElement, x => x.SelectionBackgroundColor);
            this.NElement.RemoveBinding(NativeFlexGrid.SelectionTextColorProperty, this.XElement, x => x.SelectionTextColor);
            this.NElement.RemoveBinding(NativeFlexGrid.ColumnHeaderSelectedBackgroundColorProperty, this.XElement, x => x.ColumnHeaderSelectedBackgroundColor);
            this.NElement.RemoveBinding(NativeFlexGrid.RowHeaderSelectedBackgroundColorProperty, this.XElement, x => x.RowHeaderSelectedBackgroundColor);
            this.NElement.RemoveBinding(NativeFlexGrid.CursorBackgroundColorProperty, this.XElement, x => x.CursorBackgroundColor);
            this.NElement.RemoveBinding(NativeFlexGrid.CursorTextColorProperty, this.XElement, x => x.CursorTextColor);
            this.NElement.RemoveBinding(NativeFlexGrid.SelectionAdornerColorProperty, this.XElement, x => x.SelectionAdornerColor);
            this.NElement.RemoveBinding(NativeFlexGrid.SelectionAdornerBorderColorProperty, this.XElement, x => x.SelectionAdornerBorderColor);

            // Disposal comes last so that no handler or binding attached above can still reach the
            // forms element after it has been disposed.
            this.XElement.Dispose();
        }

        /// <summary>
        /// A new items source can change what XElement.CanRefresh returns, so the native
        /// AllowRefreshing flag is recomputed.
        /// </summary>
        private void OnXItemsSourceChanged(object sender, EventArgs e)
        {
            this.UpdateAllowRefreshing();
        }

        private void OnColumnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            var column = sender as GridColumn;
            var columns = column.Columns;
            var rowtHeaderColumns = this.XElement.RowHeaderColumns;
        }

        /// <summary>
        /// Rebinds only the native cells in the changed column instead of refreshing the whole
        /// grid. Header color changes touch the column-header rows, and cell color changes touch
        /// the data rows.
        /// </summary>
        private void OnColumnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var column = sender as GridColumn;
            // True when the column belongs to RowHeaderColumns. ConvertToGlobalColumn uses this
            // flag to turn the index within that collection into a column index across the whole
            // native panel.
            var isByRow = column.Columns == this.XElement.RowHeaderColumns;

            if (e.PropertyName == "HeaderBackgroundColor" || e.PropertyName == "HeaderTextColor")
            {
                // globalRow here holds the result of ConvertToGlobalColumn, which is a global
                // column index.
                var globalRow = this.NElement.CellFactory.ConvertToGlobalColumn(isByRow, column.Index);
                // The range starts at row 0 of that column and covers ColumnHeaderRowsCount rows
                // in a single column. For example, with one header row and global column 3,
                // exactly the header cell at row 0, column 3 is rebound.
                this.NElement.Rebind(new NativeGrid.GridCellsPanelRange(0, globalRow, this.XElement.CellFactory.ColumnHeaderRowsCount, 1));
            }
            else if (e.PropertyName == "BackgroundColor" || e.PropertyName == "TextColor")
            {
                var globalRow = this.NElement.CellFactory.ConvertToGlobalColumn(isByRow, column.Index);

                // The range starts just below the header rows and covers CellsRowsCount rows in
                // one column. With one header row, 50 data rows and global column 3, rebinding
                // starts at row 1 of column 3 and spans 50 rows.
                this.NElement.Rebind(new NativeGrid.GridCellsPanelRange(
                    this.XElement.CellFactory.ColumnHeaderRowsCount, globalRow,
                    this.XElement.CellFactory.CellsRowsCount, 1));
            }
        }

        private void OnRowPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            var row = sender as GridRow;
            var rows = row.Rows;
            var headerRows = this.XElement.ColumnHeaderRows;
        }

        /// <summary>
        /// The counterpart of OnColumnPropertyChanged for rows. Header color changes rebind the
        /// row-header cells of the changed row, and cell color changes rebind its data cells.
        /// </summary>
        private void OnRowPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var row = sender as GridRow;
            // True when the row belongs to ColumnHeaderRows. ConvertToGlobalRow uses this flag to
            // map the index within that collection to a row index across the whole native panel.
            var isByRow = row.Rows == this.XElement.ColumnHeaderRows;

            if (e.PropertyName == "HeaderBackgroundColor" || e.PropertyName == "HeaderTextColor")
            {
                var globalRow = this.NElement.CellFactory.ConvertToGlobalRow(isByRow, row.Index);
                // Covers one row starting at column 0 and spanning RowHeaderColumnsCount columns,
                // which are the row-header cells of that row.
                this.NElement.Rebind(new NativeGrid.GridCellsPanelRange(globalRow, 0, 1, this.XElement.CellFactory.RowHeaderColumnsCount));
            }
            else if (e.PropertyName == "BackgroundColor" || e.PropertyName == "TextColor")
            {
                var globalRow = this.NElement.CellFactory.ConvertToGlobalRow(isByRow, row.Index);

                // Starts after the row-header columns and spans CellsColumnsCount columns. With
                // two row-header columns and 10 data columns, for example, columns 2 through 11 of
                // the row are rebound.
                this.NElement.Rebind(new NativeGrid.GridCellsPanelRange(
                    globalRow, this.XElement.CellFactory.RowHeaderColumnsCount,
                    1, this.XElement.CellFactory.CellsColumnsCount));
            }
        }

        /// <summary>
        /// Wraps the native input event, including its right-tap, down and barrel-button flags, in
        /// forms tapped arguments. The cell type and range are converted before OnCellTapped is
        /// raised.
        /// </summary>
        private void OnNativeCellTapped(object sender, NativeGrid.GridInputEventArgs ne)
        {
            var e = new C1.Xamarin.Forms.Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown, ne.Event.IsBarrelButtonDown);
            this.XElement.OnCellTapped(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            // The native event is marked cancelled after the forms callback has run. The
            // double-tap and long-press handlers below do the same.
            ne.Cancel = true;
        }

        private void OnNativeCellDoubleTapped(object sender, NativeGrid.GridInputEventArgs ne)
        {
            var e = new C1.Xamarin.Forms.Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown, ne.Event.IsBarrelButtonDown);
            this.XElement.OnCellDoubleTapped(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            ne.Cancel = true;
        }

        private void OnNativeCellLongPressed(object sender, NativeGrid.GridInputEventArgs ne)
        {
            var e = new C1.Xamarin.Forms.Core.C1TappedEventArgs(ne.Event, ne.Event.IsRightTapped, ne.Event.IsDown, ne.Event.IsBarrelButtonDown);
            this.XElement.OnCellLongPressed(XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange), e);
            ne.Cancel = true;
        }

        /// <summary>
        /// Of all forms grid property changes, only AllowRefreshing is acted on here. Other
        /// properties reach the native grid through the bindings.
        /// </summary>
        private void OnXElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AllowRefreshing")
            {
                this.UpdateAllowRefreshing();
            }
        }

        /// <summary>
        /// Any property change on the UpdateAnimation object triggers a full copy of its settings.
        /// </summary>
        private void OnUpdateAnimationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.UpdateUpdateAnimation();
        }

        /// <summary>
        /// Copies StartDelay and Duration unchanged and converts Easing with XEasing. All three
        /// values are written together, whichever one changed.
        /// </summary>
        private void UpdateUpdateAnimation()
        {
            this.NElement.UpdateAnimation.StartDelay = this.XElement.UpdateAnimation.StartDelay;
            this.NElement.UpdateAnimation.Duration = this.XElement.UpdateAnimation.Duration;
            this.NElement.UpdateAnimation.Easing = XEasing.ToNative(this.XElement.UpdateAnimation.Easing);
        }

        /// <summary>
        /// The native flag comes from XElement.CanRefresh instead of the AllowRefreshing property
        /// alone. This is why it is also recomputed when the items source changes.
        /// </summary>
        private void UpdateAllowRefreshing()
        {
            this.NElement.AllowRefreshing = this.XElement.CanRefresh();
        }

        /// <summary>
        /// OnCursorChanging returns whether the change may proceed, so its result is negated into
        /// the native Cancel flag.
        /// </summary>
        private void OnNativeCursorChanging(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            ne.Cancel = !this.XElement.OnCursorChanging(ne.Cancellable, XFlexGrid.FromNative(ne.CellRange));
        }

        private void OnNativeCursorChanged(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            this.XElement.OnCursorChanged(XFlexGrid.FromNative(ne.CellRange));
        }

        /// <summary>
        /// The forms callback receives its own event-args object, and any Cancel value it sets is
        /// copied back onto the native event afterwards. The resizing handlers follow the same
        /// pattern.
        /// </summary>
        private void OnNativeSelectionChanging(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            this.XElement.OnSelectionChanging(e);
            ne.Cancel = e.Cancel;
        }

        /// <summary>
        /// The Cancel flag is copied back here as well, even though this runs after the selection
        /// has already changed.
        /// </summary>
        private void OnNativeSelectionChanged(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            this.XElement.OnSelectionChanged(e);
            ne.Cancel = e.Cancel;
        }

        /// <summary>
        /// A false result from OnBeginningEdit cancels the native edit before it starts.
        /// </summary>
        private void OnNativeBeginningEdit(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            ne.Cancel = !this.XElement.OnBeginningEdit(XFlexGrid.FromNative(ne.CellRange));
        }

        /// <summary>
        /// The native editor is mapped back to its forms View through the renderer cell factory, so
        /// forms code can configure the editor for the cell range being edited.
        /// </summary>
        private void OnNativePrepareCellForEdit(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            var element = (this.NElement.CellFactory as FlexGridRendererCellFactory).GetAssociatedView(ne.Editor);
            this.XElement.OnPrepareCellForEdit(XFlexGrid.FromNative(ne.CellRange), element);
        }

        /// <summary>
        /// The native CancelEdits and Cancellable flags are forwarded, and a false result from the
        /// forms callback cancels the native edit ending.
        /// </summary>
        private void OnNativeCellEditEnding(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            ne.Cancel = !this.XElement.OnCellEditEnding(XFlexGrid.FromNative(ne.CellRange), ne.CancelEdits, ne.Cancellable);
        }

        /// <summary>
        /// Reports whether the edit was cancelled, using the native CancelEdits flag.
        /// </summary>
        private void OnNativeCellEditEnded(object sender, NativeGrid.GridCellEditEventArgs ne)
        {
            this.XElement.OnCellEditEnded(XFlexGrid.FromNative(ne.CellRange), ne.CancelEdits);
        }

        /// <summary>
        /// The native event args are passed to the forms callback unchanged.
        /// </summary>
        private void OnNativeScrollPositionChanged(object sender, System.EventArgs e)
        {
            this.XElement.OnScrollPositionChanged(e);
        }

        private void OnNativeResizingColumn(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            this.XElement.OnResizingColumn(e);
            ne.Cancel = e.Cancel;
        }

        /// <summary>
        /// Once the resize has finished, the forms callback is raised with no Cancel value copied
        /// back. The same is true for OnNativeResizedRow.
        /// </summary>
        private void OnNativeResizedColumn(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            this.XElement.OnResizedColumn(e);
        }

        private void OnNativeResizingRow(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            this.XElement.OnResizingRow(e);
            ne.Cancel = e.Cancel;
        }

        private void OnNativeResizedRow(object sender, NativeGrid.GridCellRangeEventArgs ne)
        {
            var e = new GridCellRangeEventArgs(ne.Cancellable, XFlexGrid.FromNative(ne.CellType), XFlexGrid.FromNative(ne.CellRange));
            this.XElement.OnResizedRow(e);
        }

        /// <summary>
        /// Refreshing is asynchronous, so the native grid is held by a deferral until the forms
        /// refresh task finishes.
        /// </summary>
        private async void OnNativeRefreshing(object sender, NativeGrid.GridRefreshEventArgs ne)
        {
            // The deferral is taken before the first await, while the native event is still being
            // raised.
            var deferral = ne.GetDeferral();
            try
            {
                var e 
                    = new GridRefreshEventArgs();
                
                await this.XElement.OnRefreshAsync(e);
                // Cancel is set only when the awaited refresh completes without throwing.
                ne.Cancel = true;
            }
            finally
            {
                // The finally block completes the deferral whether the refresh succeeded or threw,
                // so the native grid is always released from waiting.
                deferral.Complete();
            }
        }

        /// <summary>
        /// The forms grid builds the menu for the selected range. Its items then replace the native
        /// menu's contents, in the same order and converted one by one.
        /// </summary>
        private void OnCreatingSelectionMenu(object sender, NativeGrid.GridSelectionMenuEventArgs ne)
        {
            var xslMenu = this.XElement.CreateSelectionMenu(XFlexGrid.FromNative(ne.CellRange));
            // The native items are cleared first, so only the forms menu items remain afterwards,
            // with no duplicates of items the native grid had already added.
            ne.Menu.Items.Clear();
            foreach (var item in xslMenu.Items)
            {
                ne.Menu.Items.Add(XFlexGrid.ToNative(item));
            }
        }

        /// <summary>
        /// Color.Default becomes Color.White, and any other color is returned unchanged. For
        /// example, Color.Red stays Color.Red.
        /// </summary>
        private global::Xamarin.Forms.Color GetSelectionTextColor(global::Xamarin.Forms.Color color)
        {
            return color == global::Xamarin.Forms.Color.Default ? global::Xamarin.Forms.Color.White : color;
        }

        /// <summary>
        /// Color.Default becomes Color.Accent, and explicit colors pass through unchanged.
        /// </summary>
        private global::Xamarin.Forms.Color GetSelectionBrush(global::Xamarin.Forms.Color color)
        {
            return color == global::Xamarin.Forms.Color.Default ? global::Xamarin.Forms.Color.Accent : color;
        }

        private global::Xamarin.Forms.Color GetAdornerBrush(global::Xamarin.Forms.Color color)
        {
            return color == global::Xamarin.Forms.Color.Default ? global::Xamarin.Forms.Color.White : color;
        }

        private global::Xamarin.Forms.Color GetAdornerBorderBrush(global::Xamarin.Forms.Color color)
        {
            return color == global::Xamarin.Forms.Color.Default ? global::Xamarin.Forms.Color.Black : color;
        }

        /// <summary>
        /// Internal and static so it can be used outside a renderer instance. Color.Default maps to
        /// a fixed hex color, and any other color is returned unchanged.
        /// </summary>
        internal static global::Xamarin.Forms.Color GetGridLinesColor(global::Xamarin.Forms.Color color)
        {
            return color == global::Xamarin.Forms.Color.Default ? global::Xamarin.Forms.Color.FromHex("#FFCBCBCB") : color;
        }

        /// <summary>
        /// Casts the double to float for ConvertDipsToPixels on the renderer's Context. The same
        /// conversion is applied to ChangeView offsets.
        /// </summary>
        private double ConvertLength(double value)
        {
            return base.Context.ConvertDipsToPixels((float)value);
        }
    }
}
