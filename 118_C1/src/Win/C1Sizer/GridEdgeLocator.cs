using System;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	// Finds the rows and columns of a grid that hold the edges of a control.
	internal class GridEdgeLocator
	{
		internal Control Target;
		internal Row TopRow;
		internal Row BottomRow;
		internal Column LeftColumn;
		internal Column RightColumn;

		/// <summary>
		/// The grid needs at least one row and one column. Otherwise the index Count - 1 is -1 and
		/// the lookups below throw.
		/// </summary>
		internal GridEdgeLocator(Grid grid, Control control)
		{
			Target = control;

			// walk backwards so the first row whose end reaches an edge wins
			int lastRow = grid.Rows.Count - 1;
			// If no row ends at or past an edge, the last row is kept, so a control lying beyond
			// the grid maps to the last band.
			TopRow = grid.Rows[lastRow];
			BottomRow = grid.Rows[lastRow];
			for (int rowIndex = lastRow; rowIndex >= 0; rowIndex--)
			{
				Row row = grid.Rows[rowIndex];
				int rowEnd = row.Position + row.Size;
				if (rowEnd >= control.Top)
					TopRow = row;
				if (rowEnd >= control.Bottom)
					BottomRow = row;
			}

			int lastColumn = grid.Columns.Count - 1;
			LeftColumn = grid.Columns[lastColumn];
			RightColumn = grid.Columns[lastColumn];
			for (int colIndex = lastColumn; colIndex >= 0; colIndex--)
			{
				Column col = grid.Columns[colIndex];
				int colEnd = col.Position + col.Size;
				if (colEnd >= control.Left)
					LeftColumn = col;
				if (colEnd >= control.Right)
					RightColumn = col;
			}

			// move to the neighbouring band when the control covers less than half of an edge band
			if (TopRow.Index < BottomRow.Index && control.Top > TopRow.Position + TopRow.Size / 2)
				TopRow = grid.Rows[TopRow.Index + 1];
			// Size / 2 uses integer division. For a row at 0 with size 40, a Top of 25 is past 20,
			// so the next row is taken. The Index checks stop the top edge from moving past the
			// bottom edge.
			if (TopRow.Index < BottomRow.Index && control.Bottom < BottomRow.Position + BottomRow.Size / 2)
				BottomRow = grid.Rows[BottomRow.Index - 1];
			if (LeftColumn.Index < RightColumn.Index && control.Left > LeftColumn.Position + LeftColumn.Size / 2)
				LeftColumn = grid.Columns[LeftColumn.Index + 1];
			if (LeftColumn.Index < RightColumn.Index && control.Right < RightColumn.Position + RightColumn.Size / 2)
				RightColumn = grid.Columns[RightColumn.Index - 1];
		}
	}
}
