/*
 * Connects a cross-platform FlexGrid to the UWP native grid by subclassing three native extension
 * points: a keyboard handler, a cell factory and a merge manager. Each one holds the FlexGrid and
 * forwards calls to the matching Forms component, converting types with FromNative and ToNative.
 * The cell factory does most of the work. It turns Forms views into native FrameworkElements and
 * tunes some renderers. It also stores each source view in the native element's Tag, so that bind,
 * unbind, selection and edit-end calls can recover the view. Those calls find a view only for
 * elements created here, and OnEditEnded clears the Tag.
 */
using System.Threading.Tasks;

using Windows.UI;
using Windows.UI.Xaml.Input;

using NativeGrid = C1.UWP.Grid;
using XFrms = Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid.Platform.UWP
{
    using System.Linq;
    using System.Linq.Expressions;
    using C1.UWP.Core;
    using C1.Xamarin.Forms.Core;
    using Core.Platform.UWP;
    using FormsTextBox = global::Xamarin.Forms.Platform.UWP.FormsTextBox;
    using EntryRenderer = global::Xamarin.Forms.Platform.UWP.EntryRenderer;
    using FormsComboBox = global::Xamarin.Forms.Platform.UWP.FormsComboBox;

    /// <summary>
    /// Routes native key-down events to the FlexGrid's keyboard handler after converting the event
    /// args, and returns that handler's bool result unchanged.
    /// </summary>
    internal class FlexGridRendererKeyboarHandler : NativeGrid.GridKeyboardHandlerBase
    {
        private FlexGrid _grid;

        public FlexGridRendererKeyboarHandler(FlexGrid grid)
        {
            _grid = grid;
        }

        protected internal override bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            return _grid.KeyboardHandler.HandleKeyDown(C1.Xamarin.Forms.Core.Platform.UWP.XFlexGrid.FromNative(e));
        }
    }

    /// <summary>
    /// Native cell factory whose sizing, content, editing and drag-drop calls are answered by the
    /// FlexGrid's own CellFactory. Ranges and cell types are converted at each call.
    /// </summary>
    internal class FlexGridRendererCellFactory : NativeGrid.GridCellFactoryBase
    {
        private FlexGrid _grid;

        public FlexGridRendererCellFactory(FlexGrid grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// The four counts are read from the Forms cell factory on every access and are not cached
        /// here.
        /// </summary>
        public override int CellsColumnsCount => _grid.CellFactory.CellsColumnsCount;

        public override int CellsRowsCount => _grid.CellFactory.CellsRowsCount;

        public override int RowHeaderColumnsCount => _grid.CellFactory.RowHeaderColumnsCount;

        public override int ColumnHeaderRowsCount => _grid.CellFactory.ColumnHeaderRowsCount;

        /// <summary>
        /// Uses the grid's default row height only when it is absolute, otherwise 38. For example,
        /// an absolute default of 50 gives 50, and a non-absolute default gives 38. Min and max
        /// always come from the grid.
        /// </summary>
        public override RowInfo GetDefaultRow()
        {
            double rowHeight = 38;
            double minRowHeight = _grid.ActualMinRowHeight;
            double maxRowHeight = _grid.ActualMaxRowHeight;

            if (_grid.ActualDefaultRowHeight.IsAbsolute)
            {
                rowHeight = _grid.ActualDefaultRowHeight.Value;
            }

            // The last argument is true here; GetRowInfo passes IsVisible in the same position.
            return new RowInfo(new Windows.UI.Xaml.GridLength(rowHeight), minRowHeight, maxRowHeight, true);
        }

        /// <summary>
        /// Same rule as GetDefaultRow, with GridColumn.DEFAULT_COLUMN_WIDTH as the fallback when
        /// the default column width is not absolute.
        /// </summary>
        public override ColumnInfo GetDefaultColumn()
        {
            double columnWidth = GridColumn.DEFAULT_COLUMN_WIDTH;
            double minColumnWidth = _grid.ActualMinColumnWidth;
            double maxColumnWidth = _grid.ActualMaxColumnWidth;

            if (_grid.ActualDefaultColumnWidth.IsAbsolute)
            {
                columnWidth = _grid.ActualDefaultColumnWidth.Value;
            }

            return new ColumnInfo(new Windows.UI.Xaml.GridLength(columnWidth), minColumnWidth, maxColumnWidth, true);
        }

        /// <summary>
        /// Only the width needs converting to a native GridLength. Min, max and visibility are
        /// copied as they are.
        /// </summary>
        protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            var info = _grid.CellFactory.GetColumnInfo(isHeader, column);

            return new ColumnInfo(XFlexGrid.ToNative(info.Width), info.MinWidth, info.MaxWidth, info.IsVisible);
        }

        /// <summary>
        /// Mirrors GetColumnInfo for rows, converting only the height.
        /// </summary>
        protected internal override RowInfo GetRowInfo(bool isHeader, int row)
        {
            var info = _grid.CellFactory.GetRowInfo(isHeader, row);

            return new RowInfo(XFlexGrid.ToNative(info.Height), info.MinHeight, info.MaxHeight, info.IsVisible);
        }

        /// <summary>
        /// The Forms factory decides whether a resize is allowed, and the Set methods pass the new
        /// size back to it.
        /// </summary>
        protected internal override bool CanSetColumnWidth(bool isHeader, int column)
        {
            return _grid.CellFactory.CanSetColumnWidth(isHeader, column);
        }

        protected internal override void SetColumnWidth(bool isHeader, int column, double width)
        {
            _grid.CellFactory.SetColumnWidth(isHeader, column, width);
        }

        protected internal override bool CanSetRowHeight(bool isHeader, int row)
        {
            return _grid.CellFactory.CanSetRowHeight(isHeader, row);
        }

        protected internal override void SetRowHeight(bool isHeader, int row, double height)
        {
            _grid.CellFactory.SetRowHeight(isHeader, row, height);
        }

        /// <summary>
        /// A fresh GridCellView is filled on every call, so styling never carries over from one
        /// cell to another. Background is applied only when it is not Color.Default, which leaves
        /// the native background in place otherwise. Border brush, border thickness and padding are
        /// always overwritten.
        /// </summary>
        public override void PrepareCell(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, NativeGrid.GridCellView cell)
        {
            GridCellView cellView = new GridCellView();
            _grid.CellFactory.PrepareCell(cellType.FromNative(), range.FromNative(), cellView);

            if (cellView.BackgroundColor != global::Xamarin.Forms.Color.Default)
            {
                cell.SetBackgroundColor(cellView.BackgroundColor.ToNative());
            }

            cell.BorderBrush = FlexGridRenderer.GetGridLinesColor(cellView.BorderColor).ToNative();
            cell.BorderThickness = cellView.BorderThickness.ToNative();
            cell.Padding = cellView.Padding.ToNative();
        }

        public override object GetCellContentType(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range)
        {
            return _grid.CellFactory.GetCellContentType(cellType.FromNative(), range.FromNative());
        }

        /// <summary>
        /// Converts the Forms view and clears IsTabStop on every descendant Control so keyboard
        /// focus does not move into cell content. It then tags the element with its view for later
        /// bind and unbind calls.
        /// </summary>
        public override Windows.UI.Xaml.FrameworkElement CreateCellContent(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, object cellContentType)
        {
            var view = _grid.CellFactory.CreateCellContent(cellType.FromNative(), range.FromNative(), cellContentType);
            var nativeView = GetNativeElement(view, _grid);
            RemoveIsTabStop(nativeView);

            if (nativeView != null)
            {
                SetAssociatedView(nativeView, view);
            }

            return nativeView;
        }

        /// <summary>
        /// Looks up the view from the Tag, which gives null if the element was not created by
        /// CreateCellContent. After the Forms binding runs, a Label rendered as a TextBlock has its
        /// properties copied onto the TextBlock again.
        /// </summary>
        public override void BindCellContent(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, Windows.UI.Xaml.FrameworkElement cellContent)
        {
            var view = GetAssociatedView(cellContent);
            _grid.CellFactory.BindCellContent(cellType.FromNative(), range.FromNative(), view);

            if (view is global::Xamarin.Forms.Label && cellContent is Windows.UI.Xaml.Controls.TextBlock)
            {
                XLabel.UpdateNative(cellContent as Windows.UI.Xaml.Controls.TextBlock, view as global::Xamarin.Forms.Label);
            }

            // Tab stops are cleared again on every bind of column header content.
            if (view is GridColumnHeaderCell)
            {
                RemoveIsTabStop(cellContent);
            }
        }

        /// <summary>
        /// Mirrors BindCellContent, re-syncing a Label's TextBlock after the Forms unbind.
        /// </summary>
        public override void UnbindCellContent(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, Windows.UI.Xaml.FrameworkElement cellContent)
        {
            var view = GetAssociatedView(cellContent);
            _grid.CellFactory.UnbindCellContent(cellType.FromNative(), range.FromNative(), view);
            if (view is global::Xamarin.Forms.Label && cellContent is Windows.UI.Xaml.Controls.TextBlock)
            {
                XLabel.UpdateNative(cellContent as Windows.UI.Xaml.Controls.TextBlock, view as global::Xamarin.Forms.Label);
            }
        }

        public override string GetCellText(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range)
        {
            return _grid.GetCellText(cellType.FromNative(), range.FromNative());
        }

        public override void SetCellValue(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, object value)
        {
            _grid.SetCellValue(cellType.FromNative(), range.FromNative(), value);
        }

        protected override void ApplySelectionState(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, NativeGrid.GridCellView cell)
        {
            // Overriden processing selection state in grids base package excludes processing those cases
            // that must be handled by native cell content. So we merely supply handling of those cases here.
            base.ApplySelectionState(cellType, range, cell);

            if (cellType == NativeGrid.GridCellType.Cell)
            {
                // The cell being edited, where EditorRange equals this range, is skipped, so its
                // check box or group row colors are left unchanged while it is edited.
                bool selected = _grid.GetSelectedState(range.FromNative()) == GridSelectedState.Selected;
                bool editing = _grid.EditorRange == range.FromNative();

                if (selected && !editing)
                {
                    var content = GetAssociatedView(cell.Content);

                    var checkBox = content as C1.Xamarin.Forms.Core.C1CheckBox;
                    if (checkBox != null)
                    {
                        // A default SelectionTextColor falls back to the grid's TextColor.
                        checkBox.Color = _grid.SelectionTextColor.IsDefaultColor() ? _grid.TextColor : _grid.SelectionTextColor;
                    }

                    var groupRow = content as GridGroupRowCell;
                    if (groupRow != null)
                    {
                        groupRow.GroupTextColor = _grid.SelectionTextColor.IsDefaultColor() ? _grid.TextColor : _grid.SelectionTextColor;
                    }
                }
            }
        }

        /// <summary>
        /// Resets check box and group row colors to TextColor, whether or not the cell was selected
        /// or being edited.
        /// </summary>
        protected override void RevertSelectionState(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range, NativeGrid.GridCellView cell)
        {
            // Overriden processing selection state in grids base package excludes processing those cases
            // that must be handled by native cell content. So we merely supply handling of those cases here.
            base.RevertSelectionState(cellType, range, cell);

            if (cellType == NativeGrid.GridCellType.Cell)
            {
                var content = GetAssociatedView(cell.Content);

                var checkBox = content as C1.Xamarin.Forms.Core.C1CheckBox;
                if (checkBox != null)
                {
                    checkBox.Color = _grid.TextColor;
                }

                var groupRow = content as GridGroupRowCell;
                if (groupRow != null)
                {
                    groupRow.GroupTextColor = _grid.TextColor;
                }
            }
        }

        public override bool AllowEditing(NativeGrid.GridCellRange range)
        {
            return _grid.CellFactory.AllowEditing(range.FromNative());
        }

        /// <summary>
        /// The editor is tagged with its Forms view so that OnEditEnded can pass that view back to
        /// the Forms factory.
        /// </summary>
        public override Windows.UI.Xaml.FrameworkElement CreateCellEditor(NativeGrid.GridCellRange range)
        {
            var view = _grid.CellFactory.CreateCellEditor(range.FromNative());
            var nativeView = GetNativeElement(view, _grid);
            SetAssociatedView(nativeView, view);
            return nativeView;
        }

        /// <summary>
        /// The Forms factory is notified before the Tag is cleared, because GetAssociatedView reads
        /// that Tag.
        /// </summary>
        public override void OnEditEnded(NativeGrid.GridCellRange range, Windows.UI.Xaml.FrameworkElement editor, bool editCancelled)
        {
            _grid.CellFactory.OnEditEnded(range.FromNative(), GetAssociatedView(editor), editCancelled);
            RemoveAssociatedView(editor);
        }

        #region PlatformSpecificCells

        /// <summary>
        /// Converts a Forms view with the given parent, then adjusts check box, picker and entry
        /// renderers so they fit inside a grid cell.
        /// </summary>
        private Windows.UI.Xaml.FrameworkElement GetNativeElement(XFrms.View view, XFrms.Element parent)
        {
            Windows.UI.Xaml.FrameworkElement native = view.ToNative(parent);

            if (native is C1.Xamarin.Forms.Core.Platform.UWP.C1CheckBoxRenderer)
            {
                var checkBox = native as C1.Xamarin.Forms.Core.Platform.UWP.C1CheckBoxRenderer;
                checkBox.Control.IsTabStop = false;
                checkBox.Control.HorizontalContentAlignment = Windows.UI.Xaml.HorizontalAlignment.Center;
                checkBox.Control.HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment.Center;
                checkBox.Control.VerticalAlignment = Windows.UI.Xaml.VerticalAlignment.Center;
                // A fixed 20-wide control with 6 on each side keeps the check box centred in the
                // cell.
                checkBox.Control.MinWidth = 20;
                checkBox.Control.Width = 20;
                checkBox.Control.Margin = new Windows.UI.Xaml.Thickness(6, 0, 6, 0);
            }
            
            if (native is global::Xamarin.Forms.Platform.UWP.PickerRenderer)
            {
                // Hide combobox header and open the picker dropdown.
                var picker = native as global::Xamarin.Forms.Platform.UWP.PickerRenderer;
                var combo = picker.Control;
                combo.Header = null;
                // The dropdown opens as soon as the element is created, with no separate click
                // needed.
                combo.IsDropDownOpen = true;
            }

            if (native is EntryRenderer)
            {
                var entry = native as EntryRenderer;
                var textBox = entry.Control;

                // The entry takes the grid's cell padding and loses its border, so text sits where
                // it did in the read-only cell.
                textBox.Padding = _grid.CellPadding.ToNative();
                textBox.BorderThickness = new Windows.UI.Xaml.Thickness();
            }

            return native;
        }

        /// <summary>
        /// Walks the elements returned by GetChildren and clears the tab stop on each one that is a
        /// Control.
        /// </summary>
        private static void RemoveIsTabStop(Windows.UI.Xaml.FrameworkElement native)
        {
            foreach (var control in native.GetChildren(true, true).OfType<Windows.UI.Xaml.Controls.Control>())
            {
                control.IsTabStop = false;
            }
        }

        #endregion PlatformSpecificCells

        #region DragDrop

        protected internal override bool CanDragColumn(bool isHeader, int column)
        {
            return _grid.CellFactory.CanDragColumn(isHeader, column);
        }

        protected internal override bool CanDropColumn(bool isHeader, int from, int to)
        {
            return _grid.CellFactory.CanDropColumn(isHeader, from, to);
        }

        /// <summary>
        /// Returns the Forms factory's task as it is, so completion follows that factory's work.
        /// DropRowAsync does the same for rows.
        /// </summary>
        protected internal override Task DropColumnAsync(bool isHeader, int from, int to)
        {
            return _grid.CellFactory.DropColumnAsync(isHeader, from, to);
        }

        protected internal override bool CanDragRow(bool isHeader, int row)
        {
            return _grid.CellFactory.CanDragRow(isHeader, row);
        }

        protected internal override bool CanDropRow(bool isHeader, int from, int to)
        {
            return _grid.CellFactory.CanDropRow(isHeader, from, to);
        }

        protected internal override Task DropRowAsync(bool isHeader, int from, int to)
        {
            return _grid.CellFactory.DropRowAsync(isHeader, from, to);
        }

        #endregion

        #region CellViewAssociations

        /// <summary>
        /// Uses the element's Tag as the link from native element to Forms view, replacing any
        /// earlier Tag value. A null element is ignored.
        /// </summary>
        private void SetAssociatedView(Windows.UI.Xaml.FrameworkElement nativeView, XFrms.View view)
        {
            if (nativeView == null)
            {
                return;
            }

            nativeView.Tag = view;
        }

        private void RemoveAssociatedView(Windows.UI.Xaml.FrameworkElement nativeView)
        {
            if (nativeView == null)
            {
                return;
            }

            nativeView.Tag = null;
        }

        /// <summary>
        /// Returns null when there is no element or when its Tag does not hold a Forms View.
        /// </summary>
        internal XFrms.View GetAssociatedView(Windows.UI.Xaml.FrameworkElement nativeView)
        {
            if (nativeView == null)
            {
                return null;
            }

            return nativeView.Tag as XFrms.View;
        }

        #endregion
    }

    /// <summary>
    /// Asks the FlexGrid's merge manager for the merged range, converting the cell type and range
    /// into Forms types and the result back to a native range.
    /// </summary>
    internal class FlexGridRendererMergeManager : NativeGrid.GridMergeManagerBase
    {
        private FlexGrid _grid;

        public FlexGridRendererMergeManager(FlexGrid grid)
        {
            _grid = grid;
        }

        public override NativeGrid.GridCellRange GetMergedRange(NativeGrid.GridCellType cellType, NativeGrid.GridCellRange range)
        {
            return _grid.MergeManager.GetMergedRange(cellType.FromNative(), range.FromNative()).ToNative();
        }
    }
}
