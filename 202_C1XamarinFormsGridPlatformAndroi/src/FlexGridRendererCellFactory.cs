/*
 * Adapts the Xamarin.Forms FlexGrid's cell factory to the native Android grid. Every native
 * override forwards to XGrid.CellFactory (or to XGrid itself), converting cell types and ranges
 * with FromNative/ToNative and converting sizes between dips and pixels. Row and column change
 * notifications from the Forms factory are relayed to the native base class. Native content and
 * editor views are mapped to the Forms views that produced them, so later bind, unbind, prepare
 * and selection calls, which receive only native views, can reach the Forms view. A mapping is
 * stored when content or an editor is created, and an editor's mapping is dropped when its edit
 * ends.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.Android.Core;
using C1.Android.Grid;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Grid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DoubleEx = C1.Xamarin.Forms.Core.DoubleEx;

namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    class FlexGridRendererCellFactory : C1.Android.Grid.GridCellFactoryBase
    {
        FlexGridRenderer Renderer;
        FlexGrid XGrid;
        /// <summary>
        /// Maps each native view made by CreateCellContent or CreateCellEditor to the Forms view it
        /// renders; GetAssociatedView needs an entry here for every non-null native view it is
        /// given.
        /// </summary>
        private Dictionary<global::Android.Views.View, View> _associatedViews = new Dictionary<global::Android.Views.View, View>();

        /// <summary>
        /// Takes the Forms grid from the renderer's Element, so the renderer must already have its
        /// element; the four subscriptions relay row and column change notifications from the Forms
        /// factory into the native base.
        /// </summary>
        public FlexGridRendererCellFactory(FlexGridRenderer renderer)
        {
            Renderer = renderer;
            XGrid = renderer.Element;
            XGrid.CellFactory.RowsChanging += OnXRowsChanging;
            XGrid.CellFactory.RowsChanged += OnXRowsChanged;
            XGrid.CellFactory.ColumnsChanging += OnXColumnsChanging;
            XGrid.CellFactory.ColumnsChanged += OnXColumnsChanged;
        }
        /// <summary>
        /// Each handler converts the Forms notification to its native form and raises the matching
        /// base notification, so the native grid learns when the Forms factory changes its rows or
        /// columns.
        /// </summary>
        void OnXRowsChanging(object sender, GridCellFactoryNotifyChange e) => base.OnRowsChanging(e.ToNative());
        void OnXRowsChanged(object sender, GridCellFactoryNotifyChange e) => base.OnRowsChanged(e.ToNative());
        void OnXColumnsChanging(object sender, GridCellFactoryNotifyChange e) => base.OnColumnsChanging(e.ToNative());
        void OnXColumnsChanged(object sender, GridCellFactoryNotifyChange e) => base.OnColumnsChanged(e.ToNative());

        #region Layout override

        /// <summary>
        /// These counts come straight from the Forms factory; they are counts and need no unit
        /// conversion.
        /// </summary>
        public override int CellsColumnsCount => XGrid.CellFactory.CellsColumnsCount;

        public override int CellsRowsCount => XGrid.CellFactory.CellsRowsCount;

        public override int RowHeaderColumnsCount => XGrid.CellFactory.RowHeaderColumnsCount;

        public override int ColumnHeaderRowsCount => XGrid.CellFactory.ColumnHeaderRowsCount;

        public override RowInfo GetDefaultRow()
        {
            // Fallback height in dips, used only when the grid's default row height is not
            // absolute (Auto or Star).
            double height = 47d;
            double minHeight = XGrid.ActualMinRowHeight;
            double maxHeight = XGrid.ActualMaxRowHeight;

            // converts dips to pixels
            if (XGrid.ActualDefaultRowHeight.IsAbsolute)
            {
                height = XGrid.ActualDefaultRowHeight.Value;
            }
            // The height is converted whether it came from the grid or from the fallback, but min
            // and max are converted only when finite, so an unbounded limit stays as it is; if one
            // dip is two pixels, a 30 dip height becomes 60 pixels.
            height = Grid.Context.ConvertDipsToPixels((float)height);
            if (DoubleEx.IsFinite(minHeight))
            {
                minHeight = Grid.Context.ConvertDipsToPixels((float)minHeight);
            }
            if (DoubleEx.IsFinite(maxHeight))
            {
                maxHeight = Grid.Context.ConvertDipsToPixels((float)maxHeight);
            }
            // The last argument marks the default row visible, the same slot that GetRowInfo fills
            // from the Forms row's IsVisible.
            return new RowInfo(
                new C1.Android.Grid.GridLength(height),
                minHeight,
                maxHeight,
                true);
        }
        public override ColumnInfo GetDefaultColumn()
        {
            // Fallback width from the shared column constant, used only when the shared default
            // column width is not absolute.
            double width = GridColumn.DEFAULT_COLUMN_WIDTH;
            double minWidth = XGrid.ActualMinColumnWidth;
            double maxWidth = XGrid.ActualMaxColumnWidth;

            if (XGrid.ActualDefaultColumnWidth.IsAbsolute)
            {
                width = XGrid.ActualDefaultColumnWidth.Value;
            }
            // converts dips to pixels
            width = Grid.Context.ConvertDipsToPixels((float)width);
            // Same rule as for rows: non-finite limits pass through without conversion.
            if (DoubleEx.IsFinite(minWidth))
            {
                minWidth = Grid.Context.ConvertDipsToPixels((float)minWidth);
            }
            if (DoubleEx.IsFinite(maxWidth))
            {
                maxWidth = Grid.Context.ConvertDipsToPixels((float)maxWidth);
            }
            return new ColumnInfo(
                new C1.Android.Grid.GridLength(width),
                minWidth,
                maxWidth,
                true);
        }
        /// <summary>
        /// Reads the Forms column info, which is in dips, and returns it in pixels for the native
        /// grid; Auto and Star widths are not absolute, so they keep their value and are only
        /// mapped by ToNative to the native GridLength.
        /// </summary>
        protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            var info = XGrid.CellFactory.GetColumnInfo(isHeader, column);
            var width = info.Width;
            
            // must convert Dips to Pixels here
            if (width.IsAbsolute)
            {
                width = new global::Xamarin.Forms.GridLength(Grid.Context.ConvertDipsToPixels((float)width.Value));
            }
            var minWidth = info.MinWidth;
            if (DoubleEx.IsFinite(minWidth))
            {
                minWidth = Grid.Context.ConvertDipsToPixels((float)minWidth);
            }
            var maxWidth = info.MaxWidth;
            if (DoubleEx.IsFinite(maxWidth))
            {
                maxWidth = Grid.Context.ConvertDipsToPixels((float)maxWidth);
            }
            return new ColumnInfo(
                width.ToNative(),
                minWidth,
                maxWidth,
                info.IsVisible);
        }

        /// <summary>
        /// Mirror of GetColumnInfo for rows: absolute heights and finite limits go from dips to
        /// pixels, and visibility is copied unchanged.
        /// </summary>
        protected internal override RowInfo GetRowInfo(bool isHeader, int row)
        {
            var info = XGrid.CellFactory.GetRowInfo(isHeader, row);
            var height = info.Height;
            // must convert Dips to Pixels here
            if (height.IsAbsolute)
            {
                height = new global::Xamarin.Forms.GridLength(Grid.Context.ConvertDipsToPixels((float)height.Value));
            }
            var minHeight = info.MinHeight;
            if (DoubleEx.IsFinite(minHeight))
            {
                minHeight = Grid.Context.ConvertDipsToPixels((float)minHeight);
            }
            var maxHeight = info.MaxHeight;
            if (DoubleEx.IsFinite(maxHeight))
            {
                maxHeight = Grid.Context.ConvertDipsToPixels((float)maxHeight);
            }
            return new RowInfo(
                height.ToNative(),
                minHeight,
                maxHeight,
                info.IsVisible);
        }
        protected internal override bool CanSetColumnWidth(bool isHeader, int column)
        {
            return XGrid.CellFactory.CanSetColumnWidth(isHeader, column);
        }
        /// <summary>
        /// The native grid reports a new width in pixels, and it is turned back into dips before
        /// reaching the Forms factory, the inverse of GetColumnInfo, so a width read and then
        /// written back keeps its value; non-finite widths pass through unconverted.
        /// </summary>
        protected internal override void SetColumnWidth(bool isHeader, int column, double width)
        {
            if (DoubleEx.IsFinite(width))
            {
                width = Grid.Context.ConvertPixelsToDips((float)width);
            }
            XGrid.CellFactory.SetColumnWidth(isHeader, column, width);
        }
        protected internal override bool CanSetRowHeight(bool isHeader, int row)
        {
            return XGrid.CellFactory.CanSetRowHeight(isHeader, row);
        }
        /// <summary>
        /// Same pixel-to-dip conversion as SetColumnWidth, applied to row heights.
        /// </summary>
        protected internal override void SetRowHeight(bool isHeader, int row, double height)
        {
            if (DoubleEx.IsFinite(height))
            {
                height = Grid.Context.ConvertPixelsToDips((float)height);
            }
            XGrid.CellFactory.SetRowHeight(isHeader, row, height);
        }
        protected internal override bool IsRowAutoHeight(int row)
        {
            return XGrid.CellFactory.IsRowAutoHeight(row);
        }
        protected internal override bool SaveDesiredCellSize(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range)
        {
            return XGrid.CellFactory.SaveDesiredCellSize(cellType.FromNative(), range.FromNative());
        }

        #endregion

        #region Prepare/Create/Bind/Unbind cell

        /// <summary>
        /// Wraps the native cell and its Forms content in a GridCellViewRenderer, so background,
        /// border and padding changes the Forms factory makes in PrepareCell are written to the
        /// native cell; the content must have been registered by CreateCellContent, or the lookup
        /// throws.
        /// </summary>
        public override void PrepareCell(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, C1.Android.Grid.GridCellView cell)
        {
            var content = GetAssociatedView(cell.Holder.Content);
            var renderer = new GridCellViewRenderer(cell, content);

            XGrid.CellFactory.PrepareCell(cellType.FromNative(), range.FromNative(), renderer);
            // Only SDK levels above 21 have the outline provider cleared; on 21 and below the cell
            // keeps the one it has.
            if ((int)global::Android.OS.Build.VERSION.SdkInt > 21)
            {
                cell.OutlineProvider = null;
            }
        }

        public override object GetCellContentType(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range)
        {
            return XGrid.CellFactory.GetCellContentType(cellType.FromNative(), range.FromNative());
        }
        public override global::Android.Views.View CreateCellContent(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, object cellContentType)
        {
            // create the content for the specified type & range, keeping a reference to Xamarin.Forms view
            var content = XGrid.CellFactory.CreateCellContent(cellType.FromNative(), range.FromNative(), cellContentType);

            // get Android native view that corresponds to the Xamarin.Forms view and keep a reference to XF view in a dictionary
            var nativeView = GetNativeElement(content, Renderer);
            // A null native view is returned without a mapping; later lookups with null give null
            // content instead of throwing.
            if (nativeView != null)
            {
                SetAssociatedView(nativeView, content);
            }
            return nativeView;
        }
        /// <summary>
        /// Looks up the Forms view behind the native content before binding; a null cellContent
        /// maps to null, and the ?. call skips it. JumpDrawablesToCurrentState ends any running
        /// drawable state transitions, so the view shows its current state at once.
        /// </summary>
        public override void BindCellContent(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, global::Android.Views.View cellContent)
        {
            var content = GetAssociatedView(cellContent);
            XGrid.CellFactory.BindCellContent(cellType.FromNative(), range.FromNative(), content);
            cellContent?.JumpDrawablesToCurrentState();
        }
        public override void UnbindCellContent(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, global::Android.Views.View cellContent)
        {
            var content = GetAssociatedView(cellContent);
            XGrid.CellFactory.UnbindCellContent(cellType.FromNative(), range.FromNative(), content);
            // After unbinding, a Label shown through a native TextView goes through UpdateNative,
            // so the TextView reflects the Label as the Forms factory left it.
            if (content is Label && cellContent is global::Android.Widget.TextView)
            {
                ((global::Android.Widget.TextView)cellContent).UpdateNative((Label)content);
            }
        }
        /// <summary>
        /// Cell text and values go through the Forms grid itself, not through its cell factory.
        /// </summary>
        public override string GetCellText(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range)
        {
            return XGrid.GetCellText(cellType.FromNative(), range.FromNative());
        }
        public override void SetCellValue(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, object value)
        {
            XGrid.SetCellValue(cellType.FromNative(), range.FromNative(), value);
        }
        /// <summary>
        /// Like PrepareCell, this uses a GridCellViewRenderer wrapper so Forms-side style changes
        /// reach the native cell; a TextView showing a Label is then updated from that Label.
        /// </summary>
        protected internal override void RevertSelectionState(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, C1.Android.Grid.GridCellView cell)
        {
            var content = GetAssociatedView(cell.Holder.Content);
            var renderer = new GridCellViewRenderer(cell, content);

            XGrid.CellFactory.RevertSelectionState(cellType.FromNative(), range.FromNative(), renderer);
            if (content is Label && cell.Holder.Content is global::Android.Widget.TextView)
            {
                ((global::Android.Widget.TextView)cell.Holder.Content).UpdateNative((Label)content);
            }
        }
        /// <summary>
        /// Counterpart of RevertSelectionState, with the same wrapper and the same TextView update.
        /// </summary>
        protected internal override void ApplySelectionState(C1.Android.Grid.GridCellType cellType, C1.Android.Grid.GridCellRange range, C1.Android.Grid.GridCellView cell)
        {
            var content = GetAssociatedView(cell.Holder.Content);
            var renderer = new GridCellViewRenderer(cell, content);

            XGrid.CellFactory.ApplySelectionState(cellType.FromNative(), range.FromNative(), renderer);
            if (content is Label && cell.Holder.Content is global::Android.Widget.TextView)
            {
                ((global::Android.Widget.TextView)cell.Holder.Content).UpdateNative((Label)content);
            }
        }

        #endregion

        #region Editing cell
        public override bool AllowEditing(C1.Android.Grid.GridCellRange range)
        {
            return XGrid.CellFactory.AllowEditing(range.FromNative());
        }

        /// <summary>
        /// The editor's native view is registered so OnEditEnded can hand the Forms editor back to
        /// the factory; a null native view is not registered.
        /// </summary>
        public override global::Android.Views.View CreateCellEditor(C1.Android.Grid.GridCellRange range)
        {
            var editor = XGrid.CellFactory.CreateCellEditor(range.FromNative());

            var nativeView = GetNativeElement(editor, Renderer);
            SetAssociatedView(nativeView, editor);
            return nativeView;
        }

        public override void OnEditEnded(C1.Android.Grid.GridCellRange range, global::Android.Views.View editor, bool editCancelled)
        {
            // The Forms editor is looked up before its mapping is removed, and the order matters,
            // because GetAssociatedView throws once the entry is gone.
            XGrid.CellFactory.OnEditEnded(range.FromNative(), GetAssociatedView(editor), editCancelled);
            RemoveAssociatedView(editor);
        }
        #endregion


        #region Applying padding for custom renderers of strongly typed cell editor elements

        /// <summary>
        /// Converts a Forms view to its native view with the grid renderer as parent. It then
        /// applies the grid's CellPadding, converted for the view's context and truncated to whole
        /// pixels, to the inner control of Entry, AppCompat Picker, DatePicker and TimePicker
        /// renderers. Any other renderer type, or one whose Control is still null, is returned
        /// without padding.
        /// </summary>
        private global::Android.Views.View GetNativeElement(View view, IVisualElementRenderer parent)
        {
            var nativeElement = XView.ToNative(view, parent);

            // applying cell padding to native element
            var entryRenderer = nativeElement as EntryRenderer;
            if (entryRenderer?.Control != null)
            {
                var padding = XGrid.CellPadding.ToNative(nativeElement.Context);
                entryRenderer.Control.SetPadding((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);
            }

            var pickerRenderer = nativeElement as global::Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer;
            if (pickerRenderer?.Control != null)
            {
                var padding = XGrid.CellPadding.ToNative(nativeElement.Context);
                pickerRenderer.Control.SetPadding((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);
            }

            var datePickerRenderer = nativeElement as DatePickerRenderer;
            if (datePickerRenderer?.Control != null)
            {
                var padding = XGrid.CellPadding.ToNative(nativeElement.Context);
                datePickerRenderer.Control.SetPadding((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);
            }

            var timePickerRenderer = nativeElement as TimePickerRenderer;
            if (timePickerRenderer?.Control != null)
            {
                var padding = XGrid.CellPadding.ToNative(nativeElement.Context);
                timePickerRenderer.Control.SetPadding((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);
            }

            return nativeElement;
        }

        #endregion

        #region Drag & Drop

        protected internal override bool CanDragColumn(bool isHeader, int column)
        {
            return XGrid.CellFactory.CanDragColumn(isHeader, column);
        }

        protected internal override bool CanDropColumn(bool isHeader, int from, int to)
        {
            return XGrid.CellFactory.CanDropColumn(isHeader, from, to);
        }

        protected internal override Task DropColumnAsync(bool isHeader, int from, int to)
        {
            // The Forms factory's task is returned directly rather than awaited here, so the
            // native caller sees its completion itself.
            return XGrid.CellFactory.DropColumnAsync(isHeader, from, to);
        }

        protected internal override bool CanDragRow(bool isHeader, int row)
        {
            return XGrid.CellFactory.CanDragRow(isHeader, row);
        }

        protected internal override bool CanDropRow(bool isHeader, int from, int to)
        {
            return XGrid.CellFactory.CanDropRow(isHeader, from, to);
        }

        protected internal override Task DropRowAsync(bool isHeader, int from, int to)
        {
            return XGrid.CellFactory.DropRowAsync(isHeader, from, to);
        }
        #endregion

        #region Associated views

        /// <summary>
        /// A native view registered twice keeps only its latest Forms view.
        /// </summary>
        private void SetAssociatedView(global::Android.Views.View nativeView, View view)
        {
            if (nativeView == null)
            {
                return;
            }
            _associatedViews[nativeView] = view;
        }

        private void RemoveAssociatedView(global::Android.Views.View nativeView)
        {
            if (nativeView == null)
            {
                return;
            }
            // Removing a view that was never registered does nothing and does not throw.
            _associatedViews.Remove(nativeView);
        }

        /// <summary>
        /// Null maps to null; any other native view must be in the dictionary, because the indexer
        /// throws KeyNotFoundException for one that is not.
        /// </summary>
        internal View GetAssociatedView(global::Android.Views.View nativeView)
        {
            if (nativeView == null)
            {
                return null;
            }
            return _associatedViews[nativeView];
        }

        #endregion
    }
}
