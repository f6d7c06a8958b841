/*
 * Accessible row for the filter bar, whose children are FilterCellAccessibleObject instances. When
 * the record selector is visible, child 0 is the top-left cell and column i is child i + 1. The
 * row ignores selection requests, and navigation is inherited from RowAccessibleObject.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class FilterBarRowAccessibleObject : RowAccessibleObject
	{
		internal FilterBarRowAccessibleObject(ViewAccessibleObject parent, int row) : base(parent, row)
		{
	
		}

		public override string Name
		{
			get
			{
				return "Filter Bar Row";
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle bounds = Rectangle.Empty;

                // Only Normal layout produces filter-bar bounds; the other layouts return an empty
                // rectangle converted to screen coordinates.
                if (Grid.DataView == DataViewEnum.Normal)
                {
                    bounds = _parent.GetFilterBarBounds();

                    // With the record selector visible, the rectangle is extended upward by one
                    // row height.
                    if (View.m_recordSelectorVisible)
                    {
                        bounds.Height += View.RowHeight;
                        bounds.Offset(0, -View.RowHeight);
                    }
                }

				return Grid.RectangleToScreen(bounds);
			
			}

		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point p = new Point(x, y);
			p = Grid.PointToClient(p);
			
			int colInd = View.PointInFilterBar(p);
			
			if (colInd >= 0)
			{
				// Column indices shift by one to leave room for the selector child, so filter
				// column 2 becomes child 3.
				return GetChild(colInd + (View.m_recordSelectorVisible ? 1 : 0));
			}
			else if (View.m_recordSelectorVisible && p.X >= 0 && p.X < View.m_recordSelectorWidth)
			{
				return GetChild(0);
			}

			return null;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			return base.Navigate(navDir);
		}

		public override void Select(AccessibleSelection flags)
		{
			// The filter row is never selected; cells that forward Select here also have no
			// effect.
			return;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index == 0 && View.m_recordSelectorVisible)
				return new FilterCellAccessibleObject(this, _row, -1);
			
			if (View.m_recordSelectorVisible)
				index--;

			if (index >= 0 && index < View.m_columns.Count)
				return new FilterCellAccessibleObject(this, _row, index);
			
			return null;
		}
	}
}
