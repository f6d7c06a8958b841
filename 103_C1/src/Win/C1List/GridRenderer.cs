using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <include file="Doc/GridRenderer.xml" path="doc/class[@name='GridRenderer']/*" />
	public abstract class GridRenderer
	{
		/// <include file="Doc/GridRenderer.xml" path="doc/enum[@name='GridRenderer.CellType']/*" />
		public enum CellType
		{
			/// <summary>
			/// Normal data cell.
			/// </summary>
			Normal,
			/// <summary>
			/// Caption cell.
			/// </summary>
			Caption,
			/// <summary>
			/// Cell in the upper left corner (common to grid row and column caption areas).
			/// </summary>
			TopLeft,
			/// <summary>
			/// Cell in the lower left corner, diplaying grid's horizontal scrollbar,
			/// if exists.
			/// </summary>
			BottomLeft,
			/// <summary>
			/// Ordinary column header.
			/// </summary>
			ColumnHeader,
			/// <summary>
			/// Sorted column header.
			/// </summary>
			ColumnHeaderSelected,
			/// <summary>
			/// Column header where the mouse cursor resides without button pressed.
			/// </summary>
			ColumnHeaderHot,
			/// <summary>
			/// Ordinary column footer.
			/// </summary>
			ColumnFooter,
			/// <summary>
			/// Sorted column footer.
			/// </summary>
			ColumnFooterSelected,
			/// <summary>
			/// Column footer where the mouse cursor resides without button pressed.
			/// </summary>
			ColumnFooterHot,
			/// <summary>
			/// Ordinary record selector cell.
			/// </summary>
			RecordSelector,
			/// <summary>
			/// Selected record selector cell.
			/// </summary>
			RecordSelectorSelected,
			/// <summary>
			/// Record selector cell where the mouse cursor resides without button pressed.
			/// </summary>
			RecordSelectorHot,
			/// <summary>
			/// Highlighted cell.
			/// </summary>
			Highlight,
			/// <summary>
			/// Active cell.
			/// </summary>
			Cursor
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/ctor[@name='GridRenderer'][@path='GridRenderer.cs:GridRenderer']/*" />
		public GridRenderer()
		{
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/method[@name='GridRenderer.OnDrawCell']/*" />
		public virtual void OnDrawCell(C1.Win.C1List.ListBase.Frame grid, OwnerDrawCellEventArgs e, CellType cellType)
		{
			// An empty or inverted cell draws nothing and sets no flags.
			Rectangle r = e.CellRect;
			if( r.Width <1 || r.Height < 1) return;
			Graphics g = e.Graphics;

			// A style with its own back color or image keeps it; the renderer fills only when the
			// subclass supplies a brush.
			if(!StyleHasCustomBackground(e.Style))
			{
				Brush background = GetBackgroundBrush(grid, cellType, r);
				if(background != null)
				{
					g.FillRectangle(background, r);
					e.DrawCellFlags |= Styles.DrawCellFlags.Background;
				}
			}

			// Header, footer and record-selector cells always get renderer borders, even when the
			// style defines its own.
			bool drawBorder = (cellType == CellType.ColumnHeader) ||
				(cellType == CellType.ColumnHeaderSelected) || 
				(cellType == CellType.ColumnHeaderHot) ||  
				(cellType == CellType.ColumnFooter) || 
				(cellType == CellType.RecordSelectorHot) || 
				(cellType == CellType.RecordSelectorSelected) || 
				(cellType == CellType.RecordSelector) ||
				!StyleHasCustomBorder(e.Style);

			if(drawBorder)
			{
				Pen pBorder = GetBorderPen(cellType);
				if(pBorder != null)
				{
					// Shrinking by one keeps the lines on the cell's last row and column instead
					// of one pixel outside it.
					r.Width -= 1;
					r.Height -= 1;

					g.DrawLine(pBorder, r.X, r.Bottom, r.Right, r.Bottom);
					if(StyleHasRightBorder(e.Style))
						g.DrawLine(pBorder, r.Right, r.Y, r.Right, r.Bottom);
					// Hot and selected headers add a left edge, and hot and selected selectors a
					// top edge, so they read as a closed box.
					if((cellType == CellType.ColumnHeaderHot) || (cellType == CellType.ColumnHeaderSelected))
						g.DrawLine(pBorder, r.X, r.Y, r.X, r.Bottom);
					if((cellType == CellType.RecordSelectorHot) || (cellType == CellType.RecordSelectorSelected))
						g.DrawLine(pBorder, r.X, r.Y, r.Right, r.Y);

					// Set only when a pen was supplied, so the caller can skip drawing that part
					// itself.
					e.DrawCellFlags |= Styles.DrawCellFlags.Border;
				}
			}
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/method[@name='GridRenderer.GetBackgroundBrush']/*" />
		public virtual Brush GetBackgroundBrush(C1.Win.C1List.ListBase.Frame grid, CellType cellType, Rectangle r)
		{
			// Base returns null: no fill, and the Background flag stays clear.
			return null;
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/method[@name='GridRenderer.GetBorderPen']/*" />
		public virtual Pen GetBorderPen(CellType cellType)
		{
			return null;
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/method[@name='GridRenderer.StyleHasCustomBackground']/*" />
		public bool StyleHasCustomBackground(Style style)
		{
			if(style == null)
				return false;
			return style.BaseStyle.HasAttribute(Styles.AttributeFlags.BackColor) || style.BaseStyle.HasAttribute(Styles.AttributeFlags.BackgroundImage);
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/method[@name='GridRenderer.StyleHasCustomBorder']/*" />
		public bool StyleHasCustomBorder(Style style)
		{
			if(style == null)
				return false;
			return style.BaseStyle.HasAttribute(Styles.AttributeFlags.Border);
		}

		/// <include file="Doc/GridRenderer.xml" path="doc/method[@name='GridRenderer.StyleHasRightBorder']/*" />
		public bool StyleHasRightBorder(Style style)
		{
			// With no style, a right border is assumed.
			if(style == null)
				return true;
			return style.Borders.Right > 0;
		}
	}
}
