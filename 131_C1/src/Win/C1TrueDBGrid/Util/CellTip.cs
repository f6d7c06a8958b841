/*
 * A tooltip-style popup that shows a grid cell's text. ReadyDisplay copies the cell style without
 * its foreground image and border, measures the text, then sizes and places the popup at the given
 * point. OnPaint later renders the text with that copied style.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Util.BaseControls;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>
	/// Summary description for CellTip.
	/// </summary>
	internal class CellTip : PopUpControl
	{
		private C1.Win.C1TrueDBGrid.Styles.BaseStyle m_style;

		internal CellTip()
		{
			BackColor = SystemColors.Info;

			SetStyle(ControlStyles.OptimizedDoubleBuffer,true);
			// Not selectable, so the tip cannot take focus away from the grid.
			SetStyle(ControlStyles.Selectable,false);
			this.Padding = new Padding(3);
		}

		internal void ReadyDisplay(string text, Point p, C1.Win.C1TrueDBGrid.Styles.BaseStyle style, SizeF layout)
		{
			// Uses no minimum width, no fixed width and no wrapping.
			ReadyDisplay(text, p, style,  layout, 0,0, false);
		}


		internal void ReadyDisplay(string text, Point p, C1.Win.C1TrueDBGrid.Styles.BaseStyle style, SizeF layout, int minwidth, int tipwidth, bool wrap)
		{
			// With a null style, the style from the previous call stays in place and OnPaint keeps
			// using it; if no style was ever supplied, nothing is drawn.
			if(style != null)
			{
				//clone style and remove unnecessary attributes.
				m_style = style.Clone();

				m_style.RemoveAttribute(Styles.AttributeFlags.ForegroundImage);
				m_style.SetAttribute(Styles.AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.TextOnly);
				m_style.RemoveAttribute(Styles.AttributeFlags.Border);
			}
			using(Graphics g = CreateGraphics())
			{
				// calculate cell tip size.
				Size s = Size.Ceiling(C1.Win.C1TrueDBGrid.BaseGrid.View.MeasureCellTip(g, style, text, layout, tipwidth, wrap, Font));
				// A positive tipwidth replaces the measured width, minwidth can then raise it, and
				// the 3-pixel padding is added last. For example, a measured size of 50x14 with
				// minwidth 80 becomes 86x20.
				if(tipwidth > 0)
					s.Width = tipwidth;

				if(minwidth != 0 && s.Width < minwidth)
					s.Width = minwidth;

				s.Width +=  this.Padding.Horizontal;
				s.Height += this.Padding.Vertical;

				SetBounds(p.X,p.Y,s.Width,s.Height);
				Text = text;
			}
		}

		internal C1.Win.C1TrueDBGrid.Styles.BaseStyle Style
		{
			get
			{
				return m_style;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if( m_style != null)
				m_style.Render(e.Graphics, GetPaddedRectangle(), Text, Styles.DrawCellFlags.All);
		}

		private Rectangle GetPaddedRectangle()
		{
			Rectangle r = this.ClientRectangle;
			// Text is rendered inside a 1-pixel inset of the client area, separate from the
			// Padding used for sizing; an 86x20 tip renders into (1,1,84,18).
			Padding p = new Padding(1);
			return new Rectangle(r.X + p.Left,
						r.Y + p.Top,
						r.Width - (p.Left + p.Right), 
						r.Height - (p.Top + p.Bottom));
		}
	}
}
