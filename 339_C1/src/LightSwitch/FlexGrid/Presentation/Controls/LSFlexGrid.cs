/*
 * A grid control that adds add-new record handling, Excel export styling and row-header helpers to
 * its base grid. The template step installs an LSCellFactory, and Uncache either creates that
 * factory or clears its cache. Export is bracketed: BeforeExcelExport swaps in Excel-ready column
 * styles and AfterExcelExport restores the saved ones. The edit, selection, focus and key
 * overrides drive the collection view's IEditableCollectionView: editing the placeholder row
 * starts AddNew, leaving that row or the grid commits it, and Escape cancels it.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using C1.Silverlight.DateTimeEditors;
    using C1.Silverlight.FlexGrid;
    using C1.Silverlight.FlexGridBook;
    using C1.Silverlight.Excel;

    using Microsoft.LightSwitch.Presentation.Framework;    

    #endregion

    public class LSFlexGrid : BrateTra
    {
        #region Fields (3) 

        private LSCellFactory _cellFactory;
        /// <summary>
        /// Holds each column's SellaRex between BeforeExcelExport and AfterExcelExport, by column
        /// index. It is null outside that window.
        /// </summary>
        private List<SellaRex> _sellaRexs;
        public Action<LSFlexGrid> Ready;

        #endregion Fields 

        #region Events and Handlers

        public event EventHandler Exported;
        
        #endregion Events and Handlers

        #region Methods (2) 

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._cellFactory = new LSCellFactory(this);
            // The factory is created only after the base template is applied, so Uncache can run
            // before this and then has to create the factory itself.
            this.CellFactory = this._cellFactory;
        }

        #endregion

        #region Public Properties

        public IEnumerable<object> SelectedItems
        {
            // Only visible selected rows count, so rows hidden by collapsed groups or filters are
            // not returned.
            get { return this.Rows.Selected.Cast<Row>().Where(r => r.Visible).Select(r => r.DataItem); }
        }

        #endregion Public Properties

        #region Methods (6) 

        #region Public Methods

        public void Uncache()
        {
            if (this._cellFactory == null)
            {
                this._cellFactory = new LSCellFactory(this);
                this.CellFactory = this._cellFactory;
            }
            else
            {
                this._cellFactory.Uncache();
            }
        }

        public object GetFirstVisibleItem()
        {
            // The first row with a non-zero rendered height, which skips rows of zero height.
            // Returns null when there are no rows or none has height.
            var first = this.Rows.FirstOrDefault(r => r.ActualHeight > 0);
            return first == null ? null : first.DataItem;
        }

        /// <summary>
        /// Invalidate the current selected record.
        /// </summary>
        public void InvalidateRowHeader()
        {
            // Redraws only the header cell of the selected row, in column 0.
            CellRange rng = new CellRange(Selection.Row, 0);
            this.RowHeaders.Invalidate(rng);
        }

        /// <summary>
        /// Invalidate all rows
        /// </summary>
        public void InvalidateAllRowHeaders()
        {
            this.RowHeaders.Invalidate();
        }

        /// <summary>
        /// Raised from inside the assembly once an export has completed.
        /// </summary>
        internal void OnExported()
        {
            if (this.Exported != null)
                this.Exported(this, EventArgs.Empty);
        }

        #endregion Public Methods

        #region Internal Methods

        internal void BeforeExcelExport()
        {
            // Saves every column's current SellaRex, including columns left unchanged, so
            // AfterExcelExport can restore by index. The column count and order must not change
            // between the two calls.
            this._sellaRexs = new List<SellaRex>(Columns.Count);
            foreach (Column column in Columns)
            {
                this._sellaRexs.Add(column.SellaRex);
                // Only columns with a .NET format string get an ExcelSellaRex, holding that format
                // translated to Excel syntax for the column's data type.
                if (!string.IsNullOrEmpty(column.Format))
                {
                    ExcelSellaRex cs = new ExcelSellaRex();
                    cs.Format = XLStyle.FormatDotNetToXL(column.Format, column.DataType);
                    column.SellaRex = cs;
                }
            }
        }

        internal void AfterExcelExport()
        {
            // Without a preceding BeforeExcelExport this does nothing. Clearing the list
            // afterwards makes a second call harmless as well.
            if (this._sellaRexs != null)
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    Column column = Columns[i];
                    column.SellaRex = this._sellaRexs[i];
                }
                this._sellaRexs = null;
            }
        }

        #endregion Internal Methods

        #region Protected Methods

        protected override void OnPrepareCellForEdit(CellEditEventArgs e)
        {
            // Date-picker and combo-box editors arrive wrapped in a Border. The column at e.Column
            // is assumed to be an LSColumn, which sets up the inner editor before the base
            // preparation runs.
            if (e.Editor is Border)
            {
                Border b = e.Editor as Border;
                if (b.Child is C1DateTimePicker)
                {
                    LSColumn col = Columns[e.Column] as LSColumn;
                    col.InitEditor((C1DateTimePicker)b.Child);
                }
                else if (b.Child is C1FlexComboBox)
                {
                     LSColumn col = Columns[e.Column] as LSColumn;
                     col.InitEditor((C1FlexComboBox)b.Child);
                }
            }
            base.OnPrepareCellForEdit(e);
        }

        protected override void OnBeginningEdit(C1.Silverlight.FlexGrid.CellEditEventArgs e)
        {
            // Starting an edit on the new-item placeholder row begins AddNew on the view. This
            // happens only when the view can add and no add is already pending, so a second edit
            // on the same row does not create a second new item.
            if (this.Rows[e.Row].DataItem is NewItemPlaceholderDataContext)
            {
                // addnew:
                IEditableCollectionView ievw = this.CollectionView as IEditableCollectionView;
                if (ievw != null && ievw.CanAddNew && !ievw.IsAddingNew)
                {
                    ievw.AddNew();
                }
            }
            base.OnBeginningEdit(e);
        }

        protected override void OnSelectionChanging(CellRangeEventArgs e)
        {

            IEditableCollectionView ievw = this.CollectionView as IEditableCollectionView;
            // commit addnew if we are leaving the row being edited
            if (ievw != null && ievw.IsAddingNew)
            {
                CellRange rng = this.Selection;
                // Commits only when the selection moves to a different row, a row is currently
                // selected (row > -1), and that row holds the pending new item. Moving between
                // cells of the new row keeps the add open.
                if (e.CellRange.Row != rng.Row && rng.Row > -1)
                {
                    object dataItem = this.Rows[rng.Row].DataItem;
                    if (object.Equals(dataItem, ievw.CurrentAddItem))
                        ievw.CommitNew();
                }
            }
            base.OnSelectionChanging(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // try not to lose AddNew records        
            var fo = System.Windows.Input.FocusManager.GetFocusedElement();
            // Focus moving onto the grid itself, or into an active cell editor, must not commit.
            // Only real loss of focus with no editor open commits the pending new record.
            if (!Object.ReferenceEquals(fo, this) && this.ActiveEditor==null)
            {
                IEditableCollectionView ievw = this.CollectionView as IEditableCollectionView;
                if (ievw != null && ievw.IsAddingNew)
                {
                    ievw.CommitNew();
                }
            }
            base.OnLostFocus(e);

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape cancels a pending add before the base grid handles the key.
            if (e.Key == Key.Escape)
            {
                // cancel the addNew.....
                IEditableCollectionView ievw = this.CollectionView as IEditableCollectionView;
                if (ievw != null && ievw.IsAddingNew)
                {
                    ievw.CancelNew();
                }
            }
            base.OnKeyDown(e);
        }
        #endregion Protected Methods

        #endregion Methods
    }
}
