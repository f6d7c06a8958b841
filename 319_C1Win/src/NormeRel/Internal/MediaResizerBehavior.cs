/*
 * Draws a dashed preview rectangle while a media element is resized by one of its corners, keeping
 * the element's width-to-height ratio. Initialize records the element's position, size and ratio
 * plus the corner being dragged, and SetCurrentCursor feeds in each new mouse position and asks
 * for a repaint. Draw picks the routine for that corner. The routine keeps the opposite corner of
 * the element fixed, stretches a box to the cursor and shrinks it to the ratio. It leaves the size
 * in the width and height fields that Width and Height expose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal class MediaResizerBehavior : RenderingBehaviorBase
	{
		public MediaResizerBehavior()
		{
			// Painted above the content, but inactive from the start, so nothing shows until a
			// caller sets IsActive.
			this.ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_ABOVE_CONTENT;
			IsActive = false;
			this.cookie = 0;
			lineStyle = new Pen(Color.Gray, 1.0f);
			lineStyle.DashStyle = DashStyle.Dash;
			startCorner = new Point(0, 0);
			actualCorner = new Point(0, 0);
			switchCorner = new Size(0, 0);
			element = null;
			corner = HTMLMediaBehaviours.RectangleCorner.Undefined;
		}

		#region Adjust media size

		/// <summary>
		/// Shrinks whichever side is too long, so the box fits inside the dragged area at
		/// mediaRatio. With a ratio of 2, 300x100 becomes 200x100 and 100x100 becomes 100x50, while
		/// an exact match is left unchanged.
		/// </summary>
		private void AdjustSize(ref int width, ref int height)
		{
			double currentRatio = (double)width / (double)height;
			if (currentRatio > mediaRatio)
			{
				width = (int)(mediaRatio * height);
			}
			else if (currentRatio < mediaRatio)
			{
				height = (int)(width / mediaRatio);
			}
		}

		/// <summary>
		/// Keeps the element's bottom-left corner fixed, and the cursor sets the right and top
		/// edges. For an element at (10,20) sized 100x50 and a cursor at (150,0), startX is 10,
		/// width 140, bottom 70 and height 70, the ratio already fits, and startY becomes 0. A
		/// cursor left of the element gives width 0, which IsValidSize rejects.
		/// </summary>
		private void AdjustRightTopCorner(out int startX, out int startY, out int width, out int height)
		{
			//calculate left corner
			startX = Math.Min(actualCorner.X, startCorner.X);

			//calculate bottom point
			int bottom = Math.Max(actualCorner.Y + switchCorner.Height, startCorner.Y);

			//calculate width and height
			width = Math.Abs(startCorner.X - startX);
			height = Math.Abs(bottom - startCorner.Y);

			AdjustSize(ref width, ref height);

			//adjust top corner
			startY = bottom - height;
		}

		/// <summary>
		/// Keeps the top-left corner fixed; a cursor above or left of it collapses that side to
		/// zero.
		/// </summary>
		private void AdjustRightBottomCorner(out int startX, out int startY, out int width, out int height)
		{
			//calculate left corner
			startX = Math.Min(actualCorner.X, startCorner.X);

			//calculate top corner
			startY = Math.Min(actualCorner.Y, startCorner.Y);

			//calculate width and height
			width = Math.Abs(startCorner.X - startX);
			height = Math.Abs(startCorner.Y - startY);

			AdjustSize(ref width, ref height);
		}

		/// <summary>
		/// Keeps the bottom-right corner fixed. After the ratio fix, the left and top edges are
		/// measured back from it so the shrunken box stays attached there.
		/// </summary>
		private void AdjustLeftTopCorner(out int startX, out int startY, out int width, out int height)
		{
			//calculate right corner
			int right = Math.Max(actualCorner.X + switchCorner.Width, startCorner.X);

			//bottom corner
			int bottom = Math.Max(actualCorner.Y + switchCorner.Height, startCorner.Y);

			//calculate width and height
			width = Math.Abs(right - startCorner.X);
			height = Math.Abs(bottom - startCorner.Y);

			AdjustSize(ref width, ref height);

			//adjust left and top corner
			startX = right - width;
			startY = bottom - height;
		}

		/// <summary>
		/// Keeps the top-right corner fixed; the left edge is measured back from the right edge
		/// after the ratio fix.
		/// </summary>
		private void AdjustLeftBottomCorner(out int startX, out int startY, out int width, out int height)
		{
			//calculate right corner
			int right = Math.Max(actualCorner.X + switchCorner.Width, startCorner.X);

			//adjust top corner
			startY = Math.Min(actualCorner.Y, startCorner.Y);

			//calculate width and height
			width = Math.Abs(right - startCorner.X);
			height = Math.Abs(startCorner.Y - startY);

			AdjustSize(ref width, ref height);

			//adjust left corner
			startX = right - width;
		}
		#endregion

		/// <summary>
		/// The Adjust routines give coordinates relative to the element, so the painter bounds are
		/// added. With no known corner nothing is drawn and the stored size stays as it was.
		/// </summary>
		protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
		{
			using (Graphics graphics = Graphics.FromHdc(hdc))
			{
				int x = 0, y = 0;
				if (corner == HTMLMediaBehaviours.RectangleCorner.RightTop)
				{
					AdjustRightTopCorner(out x, out y, out width, out height);
				}
				else if (corner == HTMLMediaBehaviours.RectangleCorner.RightBottom)
				{
					AdjustRightBottomCorner(out x, out y, out width, out height);
				}
				else if (corner == HTMLMediaBehaviours.RectangleCorner.LeftTop)
				{
					AdjustLeftTopCorner(out x, out y, out width, out height);
				}
				else if (corner == HTMLMediaBehaviours.RectangleCorner.LeftBottom)
				{
					AdjustLeftBottomCorner(out x, out y, out width, out height);
				}
				else
				{
					return;
				}
				if (IsValidSize())
				{
					graphics.DrawRectangle(lineStyle, x + leftBounds, y + topBounds, width, height);
				}
			}
		}

		/// <summary>
		/// The ratio is taken from the element's size at the start of the resize, so every later
		/// preview keeps that shape.
		/// </summary>
		public void Initialize(IHTMLElement element, HTMLMediaBehaviours.RectangleCorner selectedCorner)
		{
			this.element = element;

			if (this.element != null)
			{
				this.actualCorner = Common.GetElementLocation(this.element);
				this.switchCorner = new Size(this.element.offsetWidth, this.element.offsetHeight);
				this.mediaRatio = (double)this.switchCorner.Width / (double)this.switchCorner.Height;
			}
			this.corner = selectedCorner;
		}

		public void SetCurrentCursor(Point cursor)
		{
			if (!startCorner.Equals(cursor))
			{
				startCorner = cursor;
				this.Invalidate();
			}
		}

		#region Properties

		public int Cookie
		{
			get { return cookie; }
			set { cookie = value; }
		}

		public int Width
		{
			get { return width; }
		}

		public int Height
		{
			get { return height; }
		}


		#endregion

		public bool IsValidSize()
		{
			return width > 0 && height > 0;
		}


		#region Private stuff

		private int cookie;
		private Pen lineStyle;
		private IHTMLElement element;
		private Point startCorner;
		private Point actualCorner;
		private Size switchCorner;
		private int width;
		private int height;
		private HTMLMediaBehaviours.RectangleCorner corner;

		double mediaRatio;

		#endregion
	}
}
