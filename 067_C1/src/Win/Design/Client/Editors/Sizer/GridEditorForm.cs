/*
 * Dialog that edits the row and column bands of a sizer grid by sending requests through the
 * component proxy's client and reloading the bands afterwards. The constructor applies localized
 * texts from the notification data, then fills both lists with the Band objects returned by
 * requests, renamed locally by position. Every button handler first sends an empty selection, runs
 * one request, rebuilds the affected list and then pushes the new selection to both the property
 * grid and the server. Property grid edits are forwarded as name/value pairs, and closing the form
 * sends a final grid update request.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Design.Protocol.Notifications.Sizer;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Sizer
{
    internal partial class GridEditorForm : Form
    {
        /// <summary>
        /// Localized strings for button texts, tooltips, caption, tab titles, the row/column labels
        /// and the clear confirmation.
        /// </summary>
        private readonly GridEditorNotification.Data _viewModel;

        /// <summary>
        /// Chains to the parameterless constructor, which sets the menu font and builds the
        /// controls, so every control exists before its text is replaced here.
        /// </summary>
        public GridEditorForm(ComponentProxy proxy, GridEditorNotification.Data view) : this()
        {
            _viewModel = view;
            _proxy = proxy;

            // Language 
            Button buttonOk = _btnOk;
            _btnInsert.Text = view.Insert;
            _btnDelete.Text = view.Delete;
            _btnEven.Text = view.Even;
            _btnClear.Text = view.Clear;
            _btnAuto.Text = view.Auto;
            _btnAdd.Text = view.Add;
            toolTip1.SetToolTip(_btnInsert, view.ToolTipInsert);
            toolTip1.SetToolTip(_btnDelete, view.ToolTipDelete);
            toolTip1.SetToolTip(_btnEven, view.ToolTipEven);
            toolTip1.SetToolTip(_btnClear, view.ToolTipClear);
            toolTip1.SetToolTip(_btnAuto, view.ToolTipAuto);
            toolTip1.SetToolTip(_btnAdd, view.ToolTipAdd);
            buttonOk.Text = view.OK;
            _btnOk.Text = view.OK;
            _tabRows.Text = view.Rows;
            _tabCols.Text = view.Columns;
            Text = view.Caption;
            // Setting SelectedIndex in UpdateRows/UpdateCols raises SelectedValueChanged, so the
            // property grid and server selection are already synced for the current tab when
            // construction ends.
            UpdateRows();
            UpdateCols();
        }

        #region Private Methods

        private List<Band> GetSelectedObjs()
        {
            ListBox lstBox = GetSelectedListBox();
            var bands = new List<Band>();

            foreach (Band item in lstBox.SelectedItems)
            {
                bands.Add(item);
            }
            return bands;
        }


        /// <summary>
        /// Returns each selected band's position in its list, e.g. selecting the third and fifth
        /// rows gives {2, 4}; an empty array when nothing is selected.
        /// </summary>
        private int[] GetSelectedIndexes()
        {
            ListBox lstBox = GetSelectedListBox();
            if (lstBox.SelectedItems == null || lstBox.SelectedItems.Count == 0)
            {
                return new int[0];
            }
            
            int counter = 0;
            var retVal = new int[lstBox.SelectedItems.Count];

            foreach (Band item in lstBox.SelectedItems)
            {
                retVal[counter++] = lstBox.Items.IndexOf(item);
            }

            return retVal;
        }

        private ListBox GetSelectedListBox()
        {
            if (tabControl1.SelectedTab == _tabRows)
            {
                return _listRows;
            }
            else if (tabControl1.SelectedTab == _tabCols)
            {
                return _listCols;
            }

            return null;
        }

        /// <summary>
        /// Any state other than the Columns page being selected counts as the rows tab, including
        /// no selection at all.
        /// </summary>
        private bool IsRowsTab()
        {
            if (tabControl1.SelectedTab == _tabCols)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The grid shows all selected bands together so shared properties can be edited at once;
        /// the same selection, as indexes plus a row/column flag, is then sent through
        /// SetSelectedObjects.
        /// </summary>
        private void UpdatePropertyGrid()
        {
            // Set property grid
            propertyGrid1.SelectedObjects = GetSelectedObjs().ToArray();

            SetSelectedObjects(IsRowsTab(), GetSelectedIndexes());
        }

        /// <summary>
        /// Rebuilds the row list from a fresh server array and overwrites each band's Name with the
        /// row label plus its zero-based position, e.g. a label of Row gives "Row 0", "Row 1".
        /// </summary>
        private void UpdateRows()
        {
            _listRows.Items.Clear();
            // Cached because InsertRow and RemoveRow fall back to its length and the Even handler
            // sizes its array from it.
            _rows = GetRows();

            int counter = 0;
            foreach (Band band in _rows)
            {
                band.Name = string.Format("{0} {1}", _viewModel.Row, counter++);
                _listRows.Items.Add(band);
            }
            // No row is selected if the server returns no rows.
            if (_listRows.Items.Count > 0)
                _listRows.SelectedIndex = 0;
        }

        private void UpdateCols()
        {
            _listCols.Items.Clear();
            _cols = GetCols();

            int counter = 0;
            foreach (Band band in _cols)
            {
                band.Name = string.Format("{0} {1}", _viewModel.Column, counter++);
                _listCols.Items.Add(band);
            }
            // No column is selected if the server returns no columns.
            if (_listCols.Items.Count > 0)
                _listCols.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Shared by both lists and the tab control, so switching tabs also refreshes the grid for
        /// the newly active list.
        /// </summary>
        private void SelectedListValueChanged(object sender, EventArgs e)
        {
            UpdatePropertyGrid();
        }

        #endregion

        #region Event Handler

        private void _btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void _btnInsert_Click(object sender, EventArgs e)
        {
            ClearSelectedObjects();
            ListBox box = GetSelectedListBox();
            // On a multi-select list SelectedIndex is the lowest selected index; with no selection
            // it is -1 and the handler stops after clearing the server selection.
            var ix = box.SelectedIndex;
            if (ix < 0)
                return;

            box.ClearSelected();
            // Insert reloads the list before returning, so the returned index is selected on the
            // rebuilt items.
            box.SelectedIndex = Insert(ix);

            UpdatePropertyGrid();
        }

        /// <summary>
        /// Insert() passes -1, which InsertRow/InsertCol turn into the cached band count, e.g. 4
        /// rows gives index 4.
        /// </summary>
        private void _btnAdd_Click(object sender, EventArgs e)
        {
            ClearSelectedObjects();

            ListBox box = GetSelectedListBox();
            box.ClearSelected();
            box.SelectedIndex = Insert();

            UpdatePropertyGrid();
        }

        private void _btnDelete_Click(object sender, EventArgs e)
        {
            ClearSelectedObjects();
            ListBox box = GetSelectedListBox();
            var itemIx = box.SelectedIndex;
            // Walks from the last item down and stops at the highest-index selected band, so one
            // band is removed per click, e.g. with rows 1 and 3 selected, row 3 goes. With no
            // selection the loop ends at -1, which RemoveRow/RemoveCol replace by the cached band
            // count.
            var ix = box.Items.Count - 1;
            for (; ix >= 0; ix--)
            {
                if (box.SelectedItems.Contains(box.Items[ix]))
                {
                    break;
                }
            }
            Delete(ix);

            box.ClearSelected();
            // Selection moves to the band before the lowest previously selected index, or to the
            // first band; e.g. itemIx 3 selects 2, while 0 or -1 selects 0.
            if (box.Items.Count > 0)
                box.SelectedIndex = itemIx > 0 ? itemIx - 1 : 0;

            UpdatePropertyGrid();
        }

        private void _btnClear_Click(object sender, EventArgs e)
        {
            ClearSelectedObjects();
            // Clear may be declined in its confirmation box; both lists are still reloaded
            // afterwards.
            Clear();
            UpdateRows();
            UpdateCols();

            UpdatePropertyGrid();
        }

        private void _btnAuto_Click(object sender, EventArgs e)
        {
            ClearSelectedObjects();
            // Auto-generation can change rows and columns alike, so both lists are rebuilt.
            Auto();
            UpdateRows();
            UpdateCols();

            UpdatePropertyGrid();
        }

        private void _btnEven_Click(object sender, EventArgs e)
        {
            ClearSelectedObjects();
            ListBox box = GetSelectedListBox();
            // Takes the cached array for the active tab so the sizes array below has one entry per
            // band.
            Band[] bands = IsRowsTab() ? _rows : _cols;

            if (box.SelectedItems.Count == 0)
            {
                return;
            }

            // Calculate total size
            int sizeTotal = 0;
            foreach (Band band in box.SelectedItems)
            {
                sizeTotal += band.Size;
            }

            // Item's width when the selected items is distributed 
            int size = sizeTotal / box.SelectedItems.Count;

            // Create an array used to set band size
            int[] sizes = new int[bands.Length];
            for (int ix = 0; ix < sizes.Length; ix++)
            {
                // -1 marks bands outside the selection; only selected positions carry a new size.
                sizes[ix] = box.SelectedIndices.Contains(ix) ? size : -1;
            }

            int extra = sizeTotal - (box.SelectedItems.Count * size);

            // Gives one extra unit to each selected band from the lowest index up until the
            // remainder is used, so with 10 and 13 the result is 12 and 11 and the total of 23 is
            // kept.
            for (int ix = 0; ix < sizes.Length && extra > 0; ix++)
            {
                if (sizes[ix] >= 0)
                {
                    sizes[ix]++;
                    extra--;
                }
            }

            SetSizes(sizes);

            UpdatePropertyGrid();
        }

        private void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Sends only the changed property's name and new value, not the edited Band objects
            // themselves.
            UpdateSelectedBands(e.ChangedItem.PropertyDescriptor.Name, e.ChangedItem.Value);
        }

        private void GridEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing fires however the form is closed, so the grid update request is sent on
            // every close.
            UpdateGrid();
        }

        #endregion

        #region Endpoint connectivity

        /// <summary>
        /// Called at the start of each button handler; the rows flag is false and the index list is
        /// empty.
        /// </summary>
        private void ClearSelectedObjects()
        {
            SetSelectedObjects(false, new int[0]);
        }
        /// <summary>
        /// Default -1 means append; returns the index used, after the list for the active tab has
        /// been reloaded.
        /// </summary>
        private int Insert(int index = -1)
        {
            if (IsRowsTab())
            {
                index = InsertRow(index);
                UpdateRows();
            }
            else
            {
                index = InsertCol(index);
                UpdateCols();
            }
            return index;
        }
        private void Delete(int index)
        {

            if (IsRowsTab())
            {
                RemoveRow(index);
                UpdateRows();
            }
            else
            {
                RemoveCol(index);
                UpdateCols();
            }
        }
        private void SetSizes(int[] sizes)
        {
            if (IsRowsTab())
            {
                SetRowSizes(sizes);
                UpdateRows();
            }
            else
            {
                SetColSizes(sizes);
                UpdateCols();
            }

        }
        /// <summary>
        /// Endpoint calls send a request built on the proxy and wait for the typed response; only
        /// GetRows and GetCols read data from the response.
        /// </summary>
        private Band[] GetRows()
        {
            return _proxy.Client.SendRequest<GetRowsResponse>(new GetRowsRequest(_proxy)).Bands;
        }
        private Band[] GetCols()
        {
            return _proxy.Client.SendRequest<GetColsResponse>(new GetColsRequest(_proxy)).Bands;
        }
        /// <summary>
        /// A negative index becomes the cached row count, the position just past the last listed
        /// row.
        /// </summary>
        private int InsertRow(int index)
        {
            if (index < 0)
            {
                index = _rows.Length;
            }
            _proxy.Client.SendRequest<InsertRowResponse>(new InsertRowRequest(_proxy, index));
            return index;
        }
        private int InsertCol(int index)
        {
            if (index < 0)
            {
                index = _cols.Length;
            }
            _proxy.Client.SendRequest<InsertColResponse>(new InsertColRequest(_proxy, index));
            return index;
        }
        private void RemoveRow(int index)
        {
            if (index < 0)
            {
                index = _rows.Length;
            }
            _proxy.Client.SendRequest<RemoveRowResponse>(new RemoveRowRequest(_proxy, index));
        }
        private void RemoveCol(int index)
        {
            if (index < 0)
            {
                index = _cols.Length;
            }
            _proxy.Client.SendRequest<RemoveColResponse>(new RemoveColRequest(_proxy, index));
        }
        private void Clear()
        {
            // Nothing is sent unless the user answers Yes.
            if (MessageBox.Show(_viewModel.ConfirmClear, "C1Sizer", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            _proxy.Client.SendRequest<ClearResponse>(new ClearRequest(_proxy));
        }
        private void Auto()
        {
            _proxy.Client.SendRequest<AutoGenerateResponse>(new AutoGenerateRequest(_proxy));
        }
        private void SetRowSizes(int[] sizes)
        {
            _proxy.Client.SendRequest<SetRowSizesResponse>(new SetRowSizesRequest(_proxy, sizes));
        }
        private void SetColSizes(int[] sizes)
        {
            _proxy.Client.SendRequest<SetColSizesResponse>(new SetColSizesRequest(_proxy, sizes));
        }
        private void SetSelectedObjects(bool isRow, int[] indexes)
        {
            _proxy.Client.SendRequest<SetSelectedObjectsResponse>(new SetSelectedObjectsRequest(_proxy, isRow, indexes));
        }
        private void UpdateSelectedBands(string property, object value)
        {
            _proxy.Client.SendRequest<UpdateSelectedBandsResponse>(new UpdateSelectedBandsRequest(_proxy, property, value));
        }
        private void UpdateGrid()
        {
            _proxy.Client.SendRequest<UpdateGridResponse>(new UpdateGridRequest(_proxy));
        }
        #endregion
    }
}
