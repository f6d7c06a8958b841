/*
 * Draws a one-pixel vertical bar with a V-shaped arrow beside it, in the render style's fore
 * color, or in black when that color is transparent. The forward flag only decides whether the bar
 * and arrow sit against the left or the right edge of the content rectangle.
 */
namespace C1.Win.MisaVia.UI
{
	using System.Windows.Forms;
	using System.Drawing;

	using C1.Framework;

	/// <summary>
	/// Arrow with a bar, pointing forward or back.
	/// </summary>
	internal class ChevronElement : ValueElement
	{
		/// <summary>
		/// True puts the bar two pixels in from the left edge with the arrow tip just right of it;
		/// false mirrors both against the right edge.
		/// </summary>
		bool forward;

		internal ChevronElement(Style style, bool forward)
			:
			base(style, " ")
		{
			this.forward = forward;
		}

		public override void RenderContent(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			r = this.Style.Deflate (r);
			// Nothing is drawn when the deflated rectangle has no area.
			if (r.Width <= 0 || r.Height <= 0)
			{
				return;
			}
			Style rs = this.RenderStyle;
			using (Pen p = rs.ForeColor == Color.Transparent ? new Pen(Color.Black, 1) : new Pen(rs.ForeColor, 1))
			{
				// Both arms use the smaller of two sizes: the width left after the 5-pixel gap,
				// and half the height less 2. For a 15x30 area, width 10 and height 14 give 10 for
				// both.
				int arrowWidth = r.Width - 5;
				int arrowHeight = (r.Height - 2) / 2;

				if (arrowHeight > arrowWidth)
				{
					arrowHeight = arrowWidth;
				}
				else
				{
					arrowWidth = arrowHeight;
				}

				// This offset centers the tip vertically. With height 30 and arm size 10 it is 5,
				// so the arms run from y+5 to y+25 and meet at y+15.
				int offset = r.Height / 2 - arrowHeight;
				if (forward)
				{
					g.DrawLine(p, r.Left + 2, r.Top, r.Left + 2, r.Bottom);
					Point midPoint = new Point((r.Left + 5), r.Top + arrowHeight + offset);
					g.DrawLine(p, r.Left + 5 + arrowWidth, r.Top + offset, midPoint.X, midPoint.Y);
					g.DrawLine(p, midPoint.X, midPoint.Y, r.Left + 5 + arrowWidth, r.Top + offset + 2 * arrowHeight);
				}
				else
				{
					g.DrawLine(p, r.Right - 2, r.Top, r.Right - 2, r.Bottom);
					Point midPoint = new Point((r.Right - 5) , r.Top + arrowHeight + offset);
					g.DrawLine(p, r.Right - 5 - arrowWidth, r.Top + offset, midPoint.X, midPoint.Y);
					g.DrawLine(p, midPoint.X, midPoint.Y, r.Right - 5 - arrowWidth, r.Top + offset + 2 * arrowHeight);
				}
			}
		}
	}
}
