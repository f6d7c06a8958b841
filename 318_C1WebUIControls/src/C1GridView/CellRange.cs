/*
 * Merges vertically adjacent data-row cells that have equal content, in every leaf column whose
 * RowMerge is not None. It gives the first cell of each run a RowSpan and hides the cells below
 * it. processMerging walks the columns, and mergeRows walks the rows from top to bottom. For each
 * cell, mergeRows asks getCellRange how far the match extends, then jumps past that run. Content
 * is compared through a merge string, built from the cell text or from text-bearing child
 * controls. A Restricted column also clips its run to the run of the column on its left.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1GridView
{
	class MergeRows 
	{
		private C1GridView _grid;
		private C1Table _table;
		private List<C1BaseField> _columns;

		internal MergeRows(C1GridView grid, C1Table table)
		{
			_grid = grid;
			_table = table;
			_columns = _grid._leaves;
		}

		internal void processMerging()
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				if (_columns[i] is C1Field &&
					((C1Field)_columns[i]).RowMerge != RowMerge.None) 
					mergeRows(i);
			}
		}

		private void mergeRows(int col) 
		{
			TableRowCollection rows = _table.Rows;

			for (int row = 0; row < _table.Rows.Count; row++) 
			{
                CellRange range = getCellRange(row, col);
                if (range.r2 != range.r1)    // add merged cells.
                {
                    // A run from row 3 to row 5 gives row 3 a RowSpan of 3 and hides the cells in
                    // rows 4 and 5.
                    int cellCount = range.r2 - range.r1 + 1;
                    rows[range.r1].Cells[col].RowSpan = cellCount;

                    for (int i = range.r1 + 1; i <= range.r2; i++) 
						rows[i].Cells[col].Visible = false;

					// With the loop increment, scanning resumes at the first row after the run, so
					// no cell is spanned twice.
					row = range.r2;
				}
			}
		}

		//this function should parse all child controls you can add to a cell. 
		private static string getRecurseText(Control ctrl)
		{
			string text = string.Empty;
			if (ctrl != null) 
			{
				foreach (Control childCtrl in ctrl.Controls) 
				{
          // Only user controls are descended into. Every other child adds only its own text, never
          // the text of its children.
          if (childCtrl is UserControl)
          {
              text += getRecurseText(childCtrl);
          }
          else
          {
              ITextControl textCtrl = childCtrl as ITextControl;
              if (textCtrl != null)
                  text += textCtrl.Text;
              else
              {
                  ICheckBoxControl checkboxCtrl = childCtrl as ICheckBoxControl;
                  if (checkboxCtrl != null)
                      text += checkboxCtrl.Checked.ToString();
                  else
                  {
                      // Falls back to any public Text property read by reflection. A non-string
                      // value casts to null, and appending null adds nothing.
                      System.Reflection.PropertyInfo pi = childCtrl.GetType().GetProperty("Text");
                      if (pi != null)
                          text += (pi.GetValue(childCtrl, null)) as string;
                  }
              }
          }
				}
			}
			return text;
		}

		//here you might decide on how to merge your stuff. if its a control, you will have to use
		//the control content as merge identifier and not cell.text. 
		internal static string getMergeString(C1BaseField column, TableCell cell)
		{
			//here there is potential for problems, because 
			//you might have different stuff inside.
			string text = string.Empty;

			// For these field types the value lives in child controls, so control text is tried
			// first and cell.Text only when that is empty. Other fields use the reverse order.
			if (column is C1TemplateField || column is C1ButtonField || column is C1HyperLinkField || column is C1CheckBoxField)
			{
				text = getRecurseText(cell);
				if (text.Length == 0) 
				{
					text = cell.Text;
				}
			}
			else 
			{
				text = cell.Text;
				if (text.Length == 0)
				{
					text = getRecurseText(cell);
				}
			}
			return text;
		}

		private CellRange getCellRange(int row, int col)
		{
			TableRowCollection rows = _table.Rows;

			CellRange range = new CellRange(row, col);

			C1GridViewRow gridRow = (C1GridViewRow)rows[row];
			// Header, footer and other non-data rows return a single-cell range, so they never
			// merge.
			if (gridRow.RowType != C1GridViewRowType.DataRow) return range;	// don't merge cells in header & footer row.

			string txt = getMergeString(_columns[col], rows[row].Cells[col]);

			range.r2 = row;
			// Extends r2 while the next row is a data row whose merge string is exactly equal. The
			// run stops at the first difference or non-data row.
			while (range.r2 < rows.Count - 1) 
			{
				gridRow = (C1GridViewRow)rows[range.r2 + 1];
                if (gridRow.RowType != C1GridViewRowType.DataRow 
                    || getMergeString(_columns[col], rows[range.r2 + 1].Cells[col]) != txt)
                    break; 
				range.r2++;
			}

			// Recurses on the left column and keeps only the overlap. For example, if this column
			// matches rows 2–6 but the left column matches only rows 2–4, the result is rows 2–4.
			// A chain of Restricted columns keeps recursing further left.
			if (col > 0 && _columns[col] is C1Field && ((C1Field)_columns[col]).RowMerge == RowMerge.Restricted)
			{
				CellRange restrictRange = getCellRange(row, col - 1);
				range.r2 = Math.Min(range.r2, restrictRange.r2);
				range.r1 = Math.Max(range.r1, restrictRange.r1);
			}

			return range;
		}
	}

    /// <summary>
    /// Cell rectangle with inclusive corners (r1,c1) and (r2,c2). Row merging changes only r1 and
    /// r2.
    /// </summary>
    internal class CellRange
    {
        internal int r1;
        internal int c1;
        internal int r2;
        internal int c2;

        public CellRange(int row, int col)
        {
            r1 = r2 = row;
            c1 = c2 = col;
        }

        public CellRange(int row1, int col1, int row2, int col2) 
        { 
            r1 = row1;
            c1 = col1;
            r2 = row2;
            c2 = col2;
        }

        public bool IsSingleCell()
        {
            return (r1 == r2 && c1 == c2);
        }
    }

}
