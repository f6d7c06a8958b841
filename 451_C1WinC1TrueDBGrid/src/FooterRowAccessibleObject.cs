/*
 * Accessible row for column footers, whose children are FooterCellAccessibleObject instances
 * offset by one when the record selector is visible. Bounds start from the view's footer rectangle
 * and, when the record selector is shown, grow to include it. Selection is ignored and navigation
 * is inherited.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class FooterRowAccessibleObject : RowAccessibleObject
	{
		internal FooterRowAccessibleObject(ViewAccessibleObject parent, int row) : base(parent, row)
		{
	
		}

		public override string Name
		{
			get
			{
				return "Column Footer Row";
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle bounds = Rectangle.Empty;

				// In Inverted and Form layouts the footer rectangle is extended upward by one row
				// height.
				if (Grid.DataView == DataViewEnum.Inverted || Grid.DataView == DataViewEnum.Form)
				{
					bounds = View.m_footerRect;

                    if (View.m_recordSelectorVisible)
                    {
                        bounds.Height += View.RowHeight;
                        bounds.Offset(0, -View.RowHeight);
                    }

					return Grid.RectangleToScreen(bounds);
				}

				// In Normal layout the rectangle is extended left by the record-selector width, so
				// a 20-pixel selector moves X back by 20 and adds 20 to Width.
				bounds = View.m_footerRect;

                if (View.m_recordSelectorVisible)
                {
                    bounds.Width += View.m_recordSelectorWidth;
                    bounds.Offset(-View.m_recordSelectorWidth, 0);
                }

                return Grid.RectangleToScreen(bounds);
			}
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point p = new Point(x, y);
			p = Grid.PointToClient(p);
			
			int colInd = View.PointInColFooter(p);
			
			if (colInd >= 0)
			{
				// As in GetChild, column i maps to child i + 1 when the selector is visible; a
				// point in the selector strip maps to child 0.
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
			// Footer rows never take selection.
			return;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index == 0 && View.m_recordSelectorVisible)
				return new FooterCellAccessibleObject(this, _row, -1);
			
			if (View.m_recordSelectorVisible)
				index--;

			if (index >= 0 && index < View.m_columns.Count)
				return new FooterCellAccessibleObject(this, _row, index);
			
			return null;
		}
	}
}
