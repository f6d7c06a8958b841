using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// A <see cref="Split"/> that uses the allowed origin and extents of
	/// a <see cref="C1TrueDBDropdown"/>.
	/// </summary>
	public class DropdownView : Split 
	{
		internal DropdownView()
		{
		}

		internal DropdownView(BaseGrid.Frame frame) : base(frame)
		{
		}

		internal DropdownView(BaseGrid.View source)	: base(source)
		{
		}

		#region overridden functions
		internal override C1DisplayColumn CreateDisplayColumn(C1DataColumn datcol)
			{
				return new C1DropDisplayColumn(this, datcol);
			}

		internal override bool RenderInnerCell(System.Drawing.Graphics g, Style style, ref System.Drawing.Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool buttonCustomStyle, bool activecell, Image buttonPicture, bool cellError, Color buttonPictureBackColor, C1.Framework.Stretch buttonStretch = C1.Framework.Stretch.Fill, C1.Framework.Stretch buttonPictureStretch = C1.Framework.Stretch.None, C1.Framework.ImageAlignment buttonPictureAlignment = C1.Framework.ImageAlignment.CenterTop, bool alwaysCanEdit = false)
			{
				ValueItems map = m_columns[col].DataColumn.ValueItems;

				if ((map != null))
				{
					// Radio-button, checkbox and translated cells are drawn entirely by the value
					// items, and returning true skips the base cell rendering.
					if (map.Presentation == PresentationEnum.RadioButton || map.Presentation == PresentationEnum.CheckBox || map.Translate)
					{
						map.Draw(g, val, r, style, alwaysCanEdit || CanEditCell(col, style), 0);
						return true;
					}
				}

				return base.RenderInnerCell(g, style, ref r, col, row, val, button, buttonText, buttonAlways, buttonCustomStyle, activecell, buttonPicture, cellError, buttonPictureBackColor, buttonStretch, buttonPictureStretch, buttonPictureAlignment, alwaysCanEdit);
			}

		internal override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
		}

		#endregion

		internal override void DrawMarquee(PaintEventArgs e)
		{
			// Marquees are not drawn on the dropdown.
		}

		#region overridden events

		/// <summary>
		/// Begin resizing a column horizontally.
		/// </summary>
		/// <param name="p">Cursor position in screen coordinates.</param>
		protected internal override void beginHorizontalResizing(System.Drawing.Point p)
		{
			base.beginHorizontalResizing(p);
		}

		#endregion

        private C1.Win.C1TrueDBGrid.C1TrueDBDropdown DropDown
		{
			get
			{
				// This is null when the owning grid is not a C1TrueDBDropdown.
				return m_owner as C1.Win.C1TrueDBGrid.C1TrueDBDropdown;
			}
		}

		// Size of scroll bars, or 0 if not visible.
		internal Size ScrollBarSize()
		{
			// A dimension stays 0 when its bar is not needed, so callers can add the result to a
			// size unconditionally.
			Size ss = new Size(0, 0);

			if (m_horzSB != null && m_horzSB.Visible)
			{
				ss.Height = HScrollBar.Height;
			}

			if (m_vertSB != null && m_vertSB.Visible)
			{
				ss.Width = VScrollBar.Width;
			}

			return ss;
		}

		internal void ClearAndSelectRow(int row)
		{
			if (row < 0)
			{
				m_owner.m_selRows.Clear();
			}
			// The selection is rewritten only when the row differs from the dropdown's current
			// row, so repeated calls for the same row leave it untouched.
			if (row != DropDown.m_CurrentItem)
			{
				m_owner.m_selRows.Clear();
				if (row >= 0)
					m_owner.m_selRows.Add(row);
				// Remember current (full table) row in dropdown class.
				DropDown.m_CurrentItem = row;
			}
		}

		// Selects the row at X,Y in DropdownView coordinates;
		// for points not on a data row the selection is cleared (row -1)
		internal void TrackRow(int X, int Y)
		{
			// With no rows there is nothing to select, and the existing selection is kept.
			if (MaxRows == 0)
			{
				return;
			}

			int r;
			// if Y is on a row, set the row, otherwise if on column header or titles, set row to -1
			if (RowAt(new System.Drawing.Point(X, Y), out r))
			{
				// RowAt can succeed for indexes outside the data source's row count; those points
				// clear the selection through row -1.
				if(r >= 0 && r < DropDown.getMaxRows())
				{
					ClearAndSelectRow(r);
				}
				else
				{
					ClearAndSelectRow(-1);
				}
			}
		}

		// returns true and moves the clicked upon record to the dropdown current record position,
		// or returns false and does nothing if x,y is not a valid displayed row
		internal bool PickupRow(int x, int y)
		{
			int elem;
			// The range check keeps a click past the last data row from being passed to the grid
			// as the chosen value.
			bool ret = RowAt(new System.Drawing.Point(x, y), out elem) && (elem >= 0 && elem < DropDown.getMaxRows());
			if (ret)
			{
				DropDown.Row = elem;
			}
			return ret;
		}
	}
}
