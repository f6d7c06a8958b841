/*
 * Applies a click on a row to selectedRows according to the current modifier keys. Shift selects
 * the range from the anchor row, Control toggles a single row, and a plain click replaces the
 * selection with that row. The anchor is the first row added to an empty collection, and it is
 * cleared together with the selection.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class RowSelectionHandler
	{
		private C1.Win.C1TrueDBGrid.BaseGrid.View view;
		private int anchorRow = -1;
		private SelectedRowCollection selectedRows = null;

		internal RowSelectionHandler(C1.Win.C1TrueDBGrid.BaseGrid.View v, SelectedRowCollection rows)
		{
			view = v;
			selectedRows = rows;
		}
        
		internal void HandleSelection(int value)
		{
			var modifier = Control.ModifierKeys;

			if((modifier & Keys.Shift) != 0)
		    {
				SelectRange(value);
		    }
			else if((modifier & Keys.Control) != 0)
			{
				if(selectedRows.IndexOf(value) == -1)
					SelectRow(value);
				else
					DeselectRow(value);
			}
			else
			{
				ClearSelection();
				SelectRow(value);
		    }
		}

		private void SelectRange(int value)
		{
			// With no anchor yet, a Shift-click only adds the row and makes it the anchor. Later
			// Shift-clicks replace the whole selection; for example, anchor 7 and row 3 give rows
			// 3 through 7.
			if(anchorRow == -1)
			{
				anchorRow = value;
				selectedRows.Add(value);
				return;
			}

			selectedRows.Clear();

			var start = Math.Min(value, anchorRow);
			var end = Math.Max(value, anchorRow);
			for (var i = start; i <= end; i++)
				selectedRows.Add(i);
		}

		internal void SelectRow(int number)
		{
			if(selectedRows.Count > 0)
			{
				if(selectedRows.IndexOf(number) == -1)
				{
				   selectedRows.Add(number);
				}
			}
			else
			{
				anchorRow = number;
				selectedRows.Add(number);
			}
		}

		internal void DeselectRow(int value)
		{
			var i = selectedRows.IndexOf(value);
			if(i != -1)
				selectedRows.RemoveAt(i);
		}

		internal void ClearSelection()
		{
			anchorRow = -1;
			selectedRows.Clear();
		}
	}

}
