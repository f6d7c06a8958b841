using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Display a <see cref="LinePatternButton"/> or <see cref="LineWidthButton"/> control.
	/// Use with <see cref="LinePatternCell"/> and <see cref="LineWidthCell"/>.
	/// </summary>
	internal abstract class LineButton : ListButton
	{
		private const int ButtonPenClipping = 6;

        /// <summary>
        /// Create the pen used to draw an item.
        /// </summary>
        protected abstract Pen CreatePen(Color clr, int index);
		
		/// <summary>
		/// Create a new instance of a <see cref="LineButton"/>.
		/// </summary>
		public LineButton()
		{
			this.Items = Enum.GetValues(typeof(LinePatternEnum));
			_lb.DrawMode = DrawMode.OwnerDrawFixed;
			_lb.DrawItem += new DrawItemEventHandler(_lb_DrawItem);
		}

		/// <summary>
		/// Limit the pens to a reasonable size compared to the client rectangle height
		/// </summary>
		/// <param name="width">The width to limit this.ClientRectangle.Height to
		/// and then return.</param>
		/// <returns>The limited width of the pen</returns>
		protected int limitPen(int width)
		{
			// Keeps the pen at least ButtonPenClipping pixels thinner than the client height, e.g.
			// a 30-pixel-high button allows at most 24.
			if (width > this.ClientSize.Height - LineButton.ButtonPenClipping)
			{
				width = this.ClientSize.Height - LineButton.ButtonPenClipping;
			}
			return width;
		}

        /// <summary>
        /// Handle list item paint.
        /// </summary>
		private void _lb_DrawItem(object sender, DrawItemEventArgs e)
		{
			// paint list item background
			e.DrawBackground();

			// line in color
			SolidBrush brushText = new SolidBrush(e.ForeColor);
			// A null pen means no line sample; only the label is drawn.
			Pen penLine = CreatePen(e.ForeColor, e.Index);
			if (penLine != null)
			{
				int y = e.Bounds.Y + e.Bounds.Height / 2;
				// The line runs from two pixels in to x = 30, and the label starts at 34.
				e.Graphics.DrawLine(penLine, e.Bounds.X + 2, y, 30, y);
				penLine.Dispose();
			}

			// label
			e.Graphics.DrawString(_lb.Items[e.Index].ToString(),
				e.Font, brushText, e.Bounds.X + 30 + 4, e.Bounds.Y);
			brushText.Dispose();

			// draw focus rect
			if (e.State == DrawItemState.Selected)
				e.DrawFocusRectangle();
		}

        /// <summary>
        /// Handle paint.
        /// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// line in color
			Pen penLine = CreatePen(ForeColor, -1);
			if (penLine != null)
			{
				int y = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;
				// The sample line is 30 pixels long and ends 21 pixels from the right edge.
				e.Graphics.DrawLine(penLine, ClientRectangle.Right - 51, y, ClientRectangle.Right - 21, y);
				penLine.Dispose();
			}
		}

	}
}
