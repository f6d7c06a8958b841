/*
 * Paints a dashed gray guide line across the whole painter area, horizontal at CursorY or vertical
 * at CursorX depending on IsHorizontalSlider. It is painted above the content and starts inactive,
 * so it shows only once a caller sets IsActive.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal class TableSliderBehavior : RenderingBehaviorBase
	{
		public TableSliderBehavior()
		{
			this.ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_ABOVE_CONTENT;
			IsActive = false;
			this.cookie = 0;
			lineStyle = new Pen(Color.Gray, 1.0f);
			lineStyle.DashStyle = DashStyle.Dash;
		}

		protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
		{
			using (Graphics graphics = Graphics.FromHdc(hdc))
			{
				if (isHorizontalSlider)
					graphics.DrawLine(lineStyle, leftBounds, topBounds + cursorY, rightBounds, topBounds + cursorY);
				else
					graphics.DrawLine(lineStyle, leftBounds + cursorX, topBounds, leftBounds + cursorX, bottomBounds);
			}
		}

		#region Properties

		/// <summary>
		/// Repaints only when the vertical line moves; a change while the slider is horizontal is
		/// stored without a repaint.
		/// </summary>
		public int CursorX
		{
			get { return cursorX; }
			set
			{
				if (cursorX != value)
				{
					cursorX = value;
					if (!isHorizontalSlider)
						Invalidate();
				}
			}
		}

		/// <summary>
		/// Repaints only when the horizontal line moves.
		/// </summary>
		public int CursorY
		{
			get { return cursorY; }
			set
			{
				if (cursorY != value)
				{
					cursorY = value;
					if (isHorizontalSlider)
						Invalidate();
				}
			}
		}

		/// <summary>
		/// Switching orientation does not repaint by itself; the next cursor change or Invalidate
		/// call does.
		/// </summary>
		public bool IsHorizontalSlider
		{
			get { return isHorizontalSlider; }
			set { isHorizontalSlider = value; }
		}

		public int Cookie
		{
			get { return cookie; }
			set { cookie = value; }
		}

		#endregion

		#region Private stuff
		private int cursorX;
		private int cursorY;
		private bool isHorizontalSlider;
		private int cookie;
		private Pen lineStyle;
		#endregion
	}
}
