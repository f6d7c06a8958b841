/*
 * Exposes one grid cell to UI Automation as a data item. Row, column and the row and column spans
 * are fixed when the peer is built, and the spans come from the cell element's layout attached
 * properties. The grid's read-only flag and the panel peer's IsCells flag decide which patterns
 * are offered. Invoke, value and selection calls act on the grid at the stored coordinates. Bounds
 * come from the cell element itself, and children are the panel's native children that fall inside
 * those bounds.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes grid cells to UI Automation.
    /// </summary>
    public class BrateTraCellAutomationPeer : BrateTraPartAutomationPeer,
                                              IInvokeProvider,
                                              IValueProvider,
                                              ISelectionItemProvider,
                                              IScrollItemProvider,
                                              ITableItemProvider,
                                              IGridItemProvider
    {
        /// <summary>
        /// Indices as passed in; GridItem reports them and they address the grid's indexer, editing
        /// and scrolling calls.
        /// </summary>
        private readonly int _row;
        private readonly int _col;
        /// <summary>
        /// Read once in the constructor, so later changes to the element's spans are not reflected.
        /// </summary>
        private readonly int _rowSpan;
        private readonly int _colSpan;
        private readonly AutomationPeer _rowPeer;
        private readonly FrameworkElement _cellControl;
        /// <summary>
        /// Built lazily by CellRange and kept for the life of the peer.
        /// </summary>
        private dynamic _cellRange;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrateTraCellAutomationPeer"/> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="row">The row.</param>
        /// <param name="col">The column.</param>
        /// <param name="rowPeer">The row peer.</param>
        /// <param name="cellControl">The cell control.</param>
        public BrateTraCellAutomationPeer(dynamic grid, dynamic panel, int row, int col, AutomationPeer rowPeer, FrameworkElement cellControl)
            : base((object)grid, (object)panel)
        {
            _row = row;
            _col = col;
            _rowPeer = rowPeer;
            _cellControl = cellControl;
            // Fully qualified because the name Grid in this class refers to the inherited grid
            // member. An element with no span set reports the layout Grid default of 1.
            _rowSpan = (int)cellControl.GetValue(Windows.UI.Xaml.Controls.Grid.RowSpanProperty);
            _colSpan = (int)cellControl.GetValue(Windows.UI.Xaml.Controls.Grid.ColumnSpanProperty);
        }

        /// <summary>
        /// Gets the bounding rectangle.
        /// </summary>
        protected override Rect GetBoundingRectangleCore()
        {
            // A new element peer is created on every call, so the rectangle always follows the
            // cell control's current on-screen position.
            var elementAutomationPeer = new FrameworkElementAutomationPeer(_cellControl);
            return elementAutomationPeer.GetBoundingRectangle();
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var result = new List<AutomationPeer>();
            try
            {
                // Children are the panel's native children that lie within this cell's bounds,
                // such as an element hosted inside the cell.
                var bounds = GetBoundingRectangleCore();
                result.AddRange(PanelPeer.GetNativeChildren(bounds));
            }
            catch (System.InvalidOperationException)
            {
            }
            return result;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        protected override string GetNameCore()
        {
            // The name is the raw indices: row 3, column 5 gives "3,5".
            return string.Format("{0},{1}", _row, _col);
        }

        /// <summary>
        /// Gets the pattern core.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Invoke needs an editable grid and the cells panel. Value needs only an editable
            // grid. SelectionItem needs only the cells panel. ScrollItem, GridItem and TableItem
            // are always offered, and other patterns go to the base peer.
            if (patternInterface == PatternInterface.Invoke && !Grid.IsReadOnly && PanelPeer.IsCells)
            {
                return this;
            }
            if (patternInterface == PatternInterface.ScrollItem)
            {
                return this;
            }
            if (patternInterface == PatternInterface.GridItem)
            {
                return this;
            }
            if (patternInterface == PatternInterface.TableItem)
            {
                return this;
            }
            if (patternInterface == PatternInterface.Value && !Grid.IsReadOnly)
            {
                return this;
            }
            if (patternInterface == PatternInterface.SelectionItem && PanelPeer.IsCells)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

       
        /// <summary>
        /// Gets the type of the automation control.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.DataItem;
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        protected override string GetClassNameCore()
        {
            return "BrateTraCell";
        }

        /// <summary>
        /// Gets the localized name of the control type.
        /// </summary>
        protected override string GetLocalizedControlTypeCore()
        {
            return "BrateTraCell";
        }

        dynamic CellRange
        {
            get
            {
                if (_cellRange == null)
                {
                    // The hit test at the origin only supplies the runtime type of the grid's cell
                    // range. A new instance of that type is then built from the cell control, so
                    // that type must have a constructor taking the element.
                    _cellRange = Activator.CreateInstance(Grid.HitTest(new Point()).CellRange.GetType(), new object[] { _cellControl });
                }
                return _cellRange;
            }
        }

        #region IInvokeProvider
        void IInvokeProvider.Invoke()
        {
            // The read-only check runs again at call time, so a provider fetched before the grid
            // became read-only does nothing.
            if (!Grid.IsReadOnly)
            {
                Grid.StartEditing(true, _row, _col);
            }
        }
        #endregion

        #region IValueProvider
        void IValueProvider.SetValue(string value)
        {
            if (!Grid.IsReadOnly)
            {
                // The raw string is handed to the grid indexer, so any conversion to the column's
                // type happens there.
                Grid[_row, _col] = value;
            }
        }

        string IValueProvider.Value
        {
            get
            {
                object data = Grid[_row, _col];
                // Cell data that is null gives an empty string rather than null.
                return Convert.ToString(data);
            }
        }

        bool IValueProvider.IsReadOnly
        {
            get
            {
                return Grid.IsReadOnly;
            }
        }
        #endregion ' IValueProvider '

        #region IScrollItemProvider
        void IScrollItemProvider.ScrollIntoView()
        {
            Grid.ScrollIntoView(_row, _col);
        }
        #endregion ' IScrollItemProvider '

        #region ISelectionItemProvider
        void ISelectionItemProvider.AddToSelection()
        {
            // The mode is compared by its name, so its enum type never has to be referenced here.
            string selectMode = Grid.SelectionMode.ToString();
            switch (selectMode)
            {
                case "CellRange":
                    // Grows the current selection to the bounding box of itself and this cell,
                    // spans included. Example: selection rows 2–4 and column 1, with this cell at
                    // row 6, column 3, selects rows 2–6 and columns 1–3.
                    Grid.Select(Math.Min(CellRange.TopRow, Grid.Selection.TopRow), Math.Min(CellRange.LeftColumn, Grid.Selection.LeftColumn), Math.Max(CellRange.BottomRow, Grid.Selection.BottomRow), Math.Max(CellRange.RightColumn, Grid.Selection.RightColumn), true);
                    break;
                case "RowRange":
                case "Row":
                    // In the row modes the whole row is marked, not just the cell.
                    Grid.Rows[_row].Selected = true;
                    break;
                default:
                    // In any other mode the selection is replaced by this single cell.
                    Grid.Select(_row, _col);
                    break;
            }
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            string selectMode = Grid.SelectionMode.ToString();
            switch (selectMode)
            {
                case "RowRange":
                case "Row":
                    Grid.Rows[_row].Selected = false;
                    break;
                case "CellRange":
                default:
                    // This branch ignores the cell's coordinates and always passes the fixed range
                    // 0,0 to -1,-1 with false, whichever cell the peer stands for.
                    Grid.Select(0, 0, -1, -1, false);
                    break;
            }
        }

        void ISelectionItemProvider.Select()
        {
            // Single-cell selection whatever the grid's selection mode is.
            Grid.Select(_row, _col);
        }

        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                // Uses the span-aware CellRange, so any state name other than "None" counts as
                // selected.
                return Grid.GetSelectedState(CellRange).ToString() != "None";
            }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                // The selection container is the panel peer, while ContainingGrid below reports
                // the grid peer.
                return ProviderFromPeer(PanelPeer);
            }
        }
        #endregion ' ISelectionItemProvider '

        #region IGridItemProvider
        int IGridItemProvider.Column
        {
            get
            {
                return _col;
            }
        }

        int IGridItemProvider.ColumnSpan
        {
            get
            {
                return _colSpan;
            }
        }

        IRawElementProviderSimple IGridItemProvider.ContainingGrid
        {
            get
            {
                return ProviderFromPeer(GridPeer);
            }
        }

        int IGridItemProvider.Row
        {
            get
            {
                return _row;
            }
        }

        int IGridItemProvider.RowSpan
        {
            get
            {
                return _rowSpan;
            }
        }
        #endregion ' IGridItemProvider '

        #region ITableItemProvider
        IRawElementProviderSimple[] ITableItemProvider.GetColumnHeaderItems()
        {
            // Each cell has at most one column header, taken from the grid peer for this column.
            var columnHeaderPeer = GridPeer.GetColumnHeader(_col);
            if (columnHeaderPeer != null)
            {
                var list = new List<IRawElementProviderSimple>(1);
                list.Add(ProviderFromPeer(columnHeaderPeer));
                return list.ToArray();
            }
            // When there is no header peer the result is null, not an empty array.
            return null;
        }

        IRawElementProviderSimple[] ITableItemProvider.GetRowHeaderItems()
        {
            var result = new List<IRawElementProviderSimple>();
            // Row headers are never reported; the result is always an empty array.
            return result.ToArray();
        }
        #endregion ' ITableItemProvider '
    }
}
