/*
 * Turns a click on a column into a change of the shared selected-column collection, chosen by the
 * Shift and Control keys held at the time of the call. It keeps an anchor column: the first column
 * added to an empty selection becomes the anchor, and Shift+click selects every column between the
 * anchor and the clicked one. A plain click clears the selection and starts a new one at the
 * clicked column. Control+click only adds columns and never removes one.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace Grid.Editing
{
    /// <summary>
    /// Handles column selection on mouse down, taking the SHIFT and CONTROL keys into account.
    /// </summary>
    internal class ColumnSelector
    {
        /// <summary>
        /// The range start for Shift+click; it is reset by ClearSelection and set again when a
        /// column is added to an empty selection.
        /// </summary>
        private C1DataColumn mAnchorColumn;
        private SelectedColumnCollection mSelected;
        private View mView;

        internal ColumnSelector(View view, SelectedColumnCollection col)
        {
            mView = view;
            mSelected = col;
        }

        internal void SelectColumn( int j )
        {
            Keys hitstate = Control.ModifierKeys;

            // SHIFT+CLICK selection
            if ((hitstate & Keys.Shift) != 0)
                SelectRange(j);
                // CONTROL+CLICK selection
            else if ((hitstate & Keys.Control) != 0)
                {
                	// Don't add the column on ctrl+click if it is already selected.
	                if (!mView.Columns[j].RealValue.Selected)
	                    ToggleColumn(j);
                }
            else
            {
                // The collection is empty after clearing, so ToggleColumn makes column j the new
                // anchor.
                ClearSelection();
                ToggleColumn(j);
            }
        }
        

        /// <summary>
        /// Handle selection when user shift+clicks.
        /// </summary>
        /// <param name="j"></param>
        internal void SelectRange(int j)
        {
            // With no anchor yet, the clicked column becomes the anchor and the only column added.
            if (mAnchorColumn == null)
            {
                C1DisplayColumn column = mView.Columns[j];
                mAnchorColumn = column.RealValue;
                column.RealValue.Selected = true;
                mSelected.Add(column.RealValue);
                mView.InvalidateColumn(j);
            }
            else
            {
                // If the anchor is no longer among the view's columns, the range starts at index
                // 0.
                int oldIndex = 0;
                for (int i = 0; i < mView.Columns.Count; i++)
                    if (mAnchorColumn == mView.Columns[i].RealValue)
                    {
                        oldIndex = i;
                        break;
                    }

                mSelected.Clear();
                // With the anchor at 2, a click on 5 selects 2 to 5, and a click on 0 selects 0 to
                // 2.
                int uIndex = System.Math.Min(j, oldIndex);
                int lIndex = System.Math.Max(j, oldIndex);
                for (int i = uIndex; i <= lIndex; i++)
                    mSelected.Add(mView.Columns[i].RealValue);
            }
        }

		/// <summary>
		/// Handle control select.
		/// </summary>
		/// <param name="j"></param>
		internal void ToggleColumn(int j)
		{
			// Adds the column only if it is absent, so a selected column stays selected.
			if (mSelected.Count > 0)
			{
				C1DisplayColumn tmpDispCol = mView.Columns[j];
				if (mSelected.IndexOf(tmpDispCol.RealValue) == -1)
					mSelected.Add(tmpDispCol.RealValue);
			}
			else
			{
				C1DisplayColumn tmpDispCol = mView.Columns[j];
				mAnchorColumn = tmpDispCol.RealValue;
				mSelected.Add(tmpDispCol.RealValue);
			}
		}

		internal void ClearSelection()
        {
            mAnchorColumn = null;
            mSelected.Clear();
        }
    }
}
