/*
 * Tracks whether column filtering is on for one grid and exposes each column's filter, the header
 * glyph to show for it and the filter editor popup. GetColumnFilter gates everything, returning
 * null while filtering is off or for fixed columns, so GetGlyph and ShowFilterEditor then fall
 * back or do nothing.
 */
namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	// Filter support
	internal class FilterManager
	{
		internal BrateTraBase Grid;
		bool _allowFiltering;

		internal FilterManager(BrateTraBase g)
		{
			Grid = g;
		}

		internal bool GetFiltersEnabled()
		{
			return _allowFiltering;
		}

		internal void SetFiltersEnabled(bool value)
		{
			// Only a real change reapplies filters, so setting the same value twice does not rerun
			// ApplyFilters.
			if (value != _allowFiltering)
			{
				_allowFiltering = value;
				Grid.ApplyFilters();
			}
		}

		internal GlyphEnum GetGlyph(int col)
		{
			IC1ColumnFilter f = GetColumnFilter(col);
			if (f != null)
			{
				if (f.IsActive)
					return GlyphEnum.FilteredColumn;
				if (Grid.HotTrack == new Point(col, 0))
					return GlyphEnum.FilterEditor;
			}
			// Columns with no filter, or an inactive filter that is not hot-tracked, get the
			// Ascending glyph.
			return GlyphEnum.Ascending;
		}

		internal void ShowFilterEditor(HitTestInfo ht)
		{
			IC1ColumnFilter flt = GetColumnFilter(ht.Column);
			if (flt != null)
			{
				Rectangle r = Grid.GetCellRectDisplay(ht.Row, ht.Column);
				r = Grid.RectangleToScreen(r);

				FilterEditorForm f = new FilterEditorForm();
				SellaRex ps = Grid.Styles.FilterEditor;
				f.Font = ps.Font;
				// Only a fully opaque style color is copied; any translucent one leaves the form's
				// own background.
				if (ps.BackColor.A == 255) f.BackColor = ps.BackColor;
				f._DoFilterEdit(Grid, ht.Column, r, flt);
			}
		}

		// get the underlying column's dot-net type
		static internal Type GetColumnType(Column c)
		{
			Type ctype = c.DataType;
			System.Collections.IDictionary dict = c.DataMap;
			if (dict != null)
			{
				// With a data map, the first value's type wins; a map whose first value is "One"
				// yields string.
				foreach (object o in dict.Values)
				{
					ctype = o.GetType();
					break;
				}
			}
			return ctype;
		}
		#region utilities

		internal IC1ColumnFilter GetColumnFilter(int col)
		{
			return (_allowFiltering && col >= Grid.Cols.Fixed) ? Grid.Cols[col].Filter : null;
		}
		#endregion
	}
}
