/*
 * Adapts the Xamarin.Forms grid's cell factory to the native iOS grid's cell factory. Most
 * overrides convert native cell types and ranges with FromNative, then forward them to
 * _grid.CellFactory. Cell text and values go to _grid itself. Results are converted back with
 * ToNative. Forms views created for cell content and editors are turned into UIViews, and each
 * UIView is recorded in _associatedViews against its Forms view. Bind, unbind, selection and
 * edit-end calls then reach the Forms view through that map, so a UIView must be registered by
 * CreateCellContent or CreateCellEditor before those calls see it. Only editor entries are
 * removed, in OnEditEnded.
 */
using System.Collections.Generic;
using C1.iOS.Core;
using C1.iOS.Grid;
using C1.Xamarin.Forms.Core.Platform.iOS;
using UIKit;
using C1.Xamarin.Forms.Grid.Platform;
using System.Threading.Tasks;

namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    internal class FlexGridRendererCellFactory : C1.iOS.Grid.GridCellFactoryBase
    {
        /// <summary>
        /// Forms grid that supplies the cell factory, selection state, editor range and text colors
        /// used by every override.
        /// </summary>
        private FlexGrid _grid;
        /// <summary>
        /// Keyed by native view reference. A native view that was never registered has no entry
        /// here.
        /// </summary>
        private Dictionary<UIView, global::Xamarin.Forms.View> _associatedViews = new Dictionary<UIView, global::Xamarin.Forms.View>();

        public FlexGridRendererCellFactory(FlexGrid grid)
        {
            this._grid = grid;
        }

        /// <summary>
        /// The header and cell row and column counts are taken unchanged from the Forms factory.
        /// </summary>
        public override int CellsColumnsCount
        {
            get
            {
                return _grid.CellFactory.CellsColumnsCount;
            }
        }

        public override int CellsRowsCount
        {
            get
            {
                return _grid.CellFactory.CellsRowsCount;
            }
        }

        public override int RowHeaderColumnsCount
        {
            get
            {
                return _grid.CellFactory.RowHeaderColumnsCount;
            }
        }

        public override int ColumnHeaderRowsCount
        {
            get
            {
                return _grid.CellFactory.ColumnHeaderRowsCount;
            }
        }

        /// <summary>
        /// Height falls back to 38 unless the grid's default row height is absolute. For example, a
        /// star or auto default still yields 38, while an absolute 50 yields 50. Min and max always
        /// come from the grid, and the row is marked visible.
        /// </summary>
        public override RowInfo GetDefaultRow()
        {
            double height = 38;
            double minHeight = _grid.ActualMinRowHeight;
            double maxHeight = _grid.ActualMaxRowHeight;
            if (_grid.ActualDefaultRowHeight.IsAbsolute)
            {
                height = _grid.ActualDefaultRowHeight.Value;
            }
            return new RowInfo(new C1.iOS.Grid.GridLength(height), minHeight, maxHeight, true);
        }

        /// <summary>
        /// Column width is DEFAULT_COLUMN_WIDTH unless the shared grid's default column width is
        /// absolute; min and max come from the grid.
        /// </summary>
        public override ColumnInfo GetDefaultColumn()
        {
            double width = C1.Xamarin.Forms.Grid.GridColumn.DEFAULT_COLUMN_WIDTH;
            double minWidth = _grid.ActualMinColumnWidth;
            double maxWidth = _grid.ActualMaxColumnWidth;
            if (_grid.ActualDefaultColumnWidth.IsAbsolute)
            {
                width = _grid.ActualDefaultColumnWidth.Value;
            }
            return new ColumnInfo(new C1.iOS.Grid.GridLength(width), minWidth, maxWidth, true);
        }

        protected internal override RowInfo GetRowInfo(bool isHeader, int row)
        {
            // The Forms length is converted with ToNative, and min, max and visibility are copied
            // as they are.
            C1.Xamarin.Forms.Grid.GridCellFactoryBase.RowInfo info = _grid.CellFactory.GetRowInfo(isHeader, row);
            return new RowInfo(info.Height.ToNative(), info.MinHeight, info.MaxHeight, info.IsVisible);
        }

        protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            C1.Xamarin.Forms.Grid.GridCellFactoryBase.ColumnInfo info = _grid.CellFactory.GetColumnInfo(isHeader, column);
            return new ColumnInfo(info.Width.ToNative(), info.MinWidth, info.MaxWidth, info.IsVisible);
        }

        /// <summary>
        /// Resize checks and new sizes go to the Forms factory, so the stored sizes live on the
        /// Forms side.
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

        public override void PrepareCell(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, C1.iOS.Grid.GridCellView cell)
        {
            // A fresh Forms GridCellView serves as scratch space: the Forms factory styles it,
            // then its values are copied onto the native cell.
            var cellView = new Xamarin.Forms.Grid.GridCellView();
            _grid.CellFactory.PrepareCell(cellType.FromNative(), range.FromNative(), cellView);
            // A Default background is not applied, so the native cell keeps the background it
            // already has.
            if (cellView.BackgroundColor != global::Xamarin.Forms.Color.Default)
            {
                cell.SetBackgroundColor(cellView.BackgroundColor.ToNative(null));
            }
            // The border color passes through FlexGridRenderer.GetGridLinesColor before
            // conversion. Border thickness and padding are always copied.
            cell.BorderColor = FlexGridRenderer.GetGridLinesColor(cellView.BorderColor).ToNative();
            cell.BorderThickness = cellView.BorderThickness.ToNative();
            cell.Padding = cellView.Padding.ToNative();
        }

        public override object GetCellContentType(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range)
        {
            return _grid.CellFactory.GetCellContentType(cellType.FromNative(), range.FromNative());
        }

        public override UIView CreateCellContent(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, object cellContentType)
        {
            global::Xamarin.Forms.View view = _grid.CellFactory.CreateCellContent(cellType.FromNative(), range.FromNative(), cellContentType);
            // A wrapped Entry gets its border removed and left padding added here.
            UIView nativeView = GetNativeElement(view, _grid);

            // A null native view is not registered, so later lookups for it return null.
            if (nativeView != null)
            {
                SetAssociatedView(nativeView, view);
            }

            return nativeView;
        }

        public override void BindCellContent(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, UIView cellContent)
        {
            // Throws KeyNotFoundException if cellContent was not created by this factory; null
            // content yields a null view.
            global::Xamarin.Forms.View view = GetAssociatedView(cellContent);
            _grid.CellFactory.BindCellContent(cellType.FromNative(), range.FromNative(), view);

            // After the Forms factory has bound a Label, the matching C1Label is refreshed with
            // UpdateNative so the native label reflects the Forms label's current state.
            if (view is global::Xamarin.Forms.Label && cellContent is C1Label)
            {
                (cellContent as C1Label).UpdateNative(view as global::Xamarin.Forms.Label);
            }
        }

        public override void UnbindCellContent(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, UIView cellContent)
        {
            global::Xamarin.Forms.View view = GetAssociatedView(cellContent);
            _grid.CellFactory.UnbindCellContent(cellType.FromNative(), range.FromNative(), view);

            if (view is global::Xamarin.Forms.Label && cellContent is C1Label)
            {
                (cellContent as C1Label).UpdateNative(view as global::Xamarin.Forms.Label);
            }
        }

        /// <summary>
        /// Text and values go through the Forms grid rather than its cell factory.
        /// </summary>
        public override string GetCellText(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range)
        {
            return _grid.GetCellText(cellType.FromNative(), range.FromNative());
        }

        public override void SetCellValue(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, object value)
        {
            _grid.SetCellValue(cellType.FromNative(), range.FromNative(), value);
        }

        protected override void ApplySelectionState(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, C1.iOS.Grid.GridCellView cell)
        {
            // The base styling runs first, and the content colors are then overridden on top of
            // it.
            base.ApplySelectionState(cellType, range, cell);

            // Only data cells are affected; header cells keep the base behavior.
            if (cellType == C1.iOS.Grid.GridCellType.Cell)
            {
                bool selected = _grid.GetSelectedState(range.FromNative()) == GridSelectedState.Selected;
                // The cell currently being edited is left alone, so its editor keeps its own
                // colors.
                bool edited = _grid.EditorRange == range.FromNative();

                if (selected && !edited)
                {
                    var content = GetAssociatedView(cell.Content);

                    Core.C1CheckBox checkBoxContent = content as Core.C1CheckBox;
                    if (checkBoxContent != null)
                    {
                        // SelectionTextColor is used when it is set; otherwise TextColor is used.
                        // The same choice applies to group rows below.
                        checkBoxContent.Color = (Core.ColorEx.IsDefaultColor(_grid.SelectionTextColor) ? _grid.TextColor : _grid.SelectionTextColor);
                    }

                    var rowCell = content as GridGroupRowCell;
                    if (rowCell != null)
                    {
                        rowCell.GroupTextColor = (Core.ColorEx.IsDefaultColor(_grid.SelectionTextColor) ? _grid.TextColor : _grid.SelectionTextColor);
                    }
                }
            }
        }

        /// <summary>
        /// Restores TextColor on check box and group row content, whatever the previous selection
        /// state was.
        /// </summary>
        protected override void RevertSelectionState(C1.iOS.Grid.GridCellType cellType, C1.iOS.Grid.GridCellRange range, C1.iOS.Grid.GridCellView cell)
        {
            base.RevertSelectionState(cellType, range, cell);

            if (cellType == C1.iOS.Grid.GridCellType.Cell)
            {
                var content = GetAssociatedView(cell.Content);

                Core.C1CheckBox checkBoxContent = content as Core.C1CheckBox;
                if (checkBoxContent != null)
                {
                    checkBoxContent.Color = (_grid.TextColor);
                }

                var rowCell = content as GridGroupRowCell;
                if (rowCell != null)
                {
                    rowCell.GroupTextColor = _grid.TextColor;
                }
            }
        }

        public override bool AllowEditing(C1.iOS.Grid.GridCellRange range)
        {
            return _grid.CellFactory.AllowEditing(range.FromNative());
        }

        public override UIView CreateCellEditor(C1.iOS.Grid.GridCellRange range)
        {
            // SetAssociatedView ignores a null native view, so a null result is simply returned
            // unregistered.
            var view = _grid.CellFactory.CreateCellEditor(range.FromNative());
            UIView nativeView = GetNativeElement(view, _grid);
            SetAssociatedView(nativeView, view);
            return nativeView;
        }

        public override void OnEditEnded(C1.iOS.Grid.GridCellRange range, UIView editor, bool editCancelled)
        {
            // The Forms editor is looked up before its entry is removed; reversing these two steps
            // would make the lookup throw.
            _grid.CellFactory.OnEditEnded(range.FromNative(), GetAssociatedView(editor), editCancelled);
            RemoveAssociatedView(editor);
        }

        /// <summary>
        /// Converts a Forms view to its native view. When the result is a C1ViewRendererWrapper
        /// holding exactly one EntryRenderer, and that renderer holds exactly one UITextField, the
        /// text field loses its border and gains a left inset. Any other view is returned
        /// unchanged.
        /// </summary>
        private UIView GetNativeElement(global::Xamarin.Forms.View view, global::Xamarin.Forms.Element parent)
        {
            var native = view.ToNative(parent);

            if (native is XView.C1ViewRendererWrapper)
            {
                var wrapper = native as XView.C1ViewRendererWrapper;
                if (wrapper.Subviews.Length == 1)
                {
                    var view2 = wrapper.Subviews[0];
                    if (view2 is global::Xamarin.Forms.Platform.iOS.EntryRenderer)
                    {
                        var entryRenderer = view2 as global::Xamarin.Forms.Platform.iOS.EntryRenderer;
                        if (entryRenderer.Subviews.Length == 1)
                        {
                            var textField = entryRenderer.Subviews[0] as UITextField;
                            if (textField != null)
                            {
                                textField.BorderStyle = UITextBorderStyle.None;
                                // The zero-height view's width of Grid.CellPadding.Left acts as
                                // the text inset. LeftViewMode Always keeps the inset whether or
                                // not the field is being edited.
                                var paddingView = new UIView(new CoreGraphics.CGRect(0, 0, Grid.CellPadding.Left, 0));
                                textField.LeftView = paddingView;
                                textField.LeftViewMode = UITextFieldViewMode.Always;
                            }
                        }
                    }
                }
			}

            return native;
        }

        /// <summary>
        /// Column and row drag and drop checks are forwarded, and the drop methods return the Forms
        /// factory's task as is.
        /// </summary>
        protected internal override bool CanDragColumn(bool isHeader, int column)
        {
            return _grid.CellFactory.CanDragColumn(isHeader, column);
        }

        protected internal override bool CanDropColumn(bool isHeader, int from, int to)
        {
            return _grid.CellFactory.CanDropColumn(isHeader, from, to);
        }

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

        /// <summary>
        /// A null native view is ignored. Registering the same native view again replaces its Forms
        /// view.
        /// </summary>
        private void SetAssociatedView(UIView nativeView, global::Xamarin.Forms.View view)
        {
            if (nativeView == null)
            {
                return;
            }

            _associatedViews[nativeView] = view;
        }

        /// <summary>
        /// Dictionary.Remove does nothing for a key that is not present, so repeated removal is
        /// harmless.
        /// </summary>
        private void RemoveAssociatedView(UIView nativeView)
        {
            if (nativeView == null)
            {
                return;
            }

            _associatedViews.Remove(nativeView);
        }

        /// <summary>
        /// Returns null for a null native view. The indexer throws KeyNotFoundException for any
        /// view not registered through SetAssociatedView.
        /// </summary>
        internal global::Xamarin.Forms.View GetAssociatedView(UIView nativeView)
        {
            if (nativeView == null)
            {
                return null;
            }

            return _associatedViews[nativeView];
        }
    }
}
