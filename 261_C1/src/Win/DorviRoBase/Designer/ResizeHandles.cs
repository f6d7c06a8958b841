using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase.Designer {
	/// <summary>
	/// The ResizeHandles class provides functionality to resize/reshape the
	/// given rectangle.
	/// </summary>
	internal class ResizeHandles {
		/// <summary>
		/// m_rectangle is the drawn rectangle; r1 is the hit area, covering the rectangle
		/// and its handles.
		/// </summary>
		private Rectangle m_rectangle = Rectangle.Empty;
		// rectangle holding the rectangle that handles work on
		private Rectangle r1 = Rectangle.Empty;
		// rectangle used for hit testing
		public ResizeHandles()
		{
		}
		/// <summary>
		/// Sets the rectangle this resizing handles class will work on
		/// </summary>
		/// <param name="rectangle"></param>
		public void SetBounds(Rectangle rectangle)
		{
			this.m_rectangle = rectangle;
			this.r1 = rectangle.IsEmpty ? Rectangle.Empty : Rectangle.Inflate(rectangle, 2, 2);
		}
		/// <summary>
		/// Returns the rectangle used for hit testing
		/// </summary>
		/// <returns>Hit test rectangle</returns>
		public Rectangle GetHitArea()
		{
			return r1;
		}
		/// <summary>
		/// Get the rectangle this class is working on
		/// </summary>
		/// <returns></returns>
		public Rectangle GetBounds()
		{
			return this.m_rectangle;
		}
		/// <summary>
		/// Returns true of the given point falls on the handles rect.
		/// This can be used for detecting if given point is on the
		/// rectangle
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public bool ContainsPoint(Point p)
		{
			return r1.Contains(p);
		}
		/// <summary>
		/// Does actual painting
		/// </summary>
		/// <param name="PaintOn">Graphics object to paint on</param>
		/// <param name="rectangle">Rectangle around which to paint the handles</param>
		public static void DrawHandles(Graphics PaintOn, Rectangle rectangle)
		{
			if (!rectangle.IsEmpty)
			{
				Pen p = SystemPens.ControlText;
				PaintOn.DrawRectangle(p, rectangle);
				PaintOn.FillRectangle(Brushes.White, rectangle.Left - 2, rectangle.Top - 2, 4, 4);
				PaintOn.DrawRectangle(p, rectangle.Left - 2, rectangle.Top - 2, 4, 4);

				PaintOn.FillRectangle(Brushes.White, rectangle.Left - 2, rectangle.Bottom - 2, 4, 4);
				PaintOn.DrawRectangle(p, rectangle.Left - 2, rectangle.Bottom - 2, 4, 4);

				PaintOn.FillRectangle(Brushes.White, rectangle.Right - 2, rectangle.Bottom - 2, 4, 4);
				PaintOn.DrawRectangle(p, rectangle.Right - 2, rectangle.Bottom - 2, 4, 4);

				PaintOn.FillRectangle(Brushes.White, rectangle.Right - 2, rectangle.Top - 2, 4, 4);
				PaintOn.DrawRectangle(p, rectangle.Right - 2, rectangle.Top - 2, 4, 4);

				// Midpoints use integer division, so odd sizes round down: X 10, width 5 gives 12.
				int xxx = rectangle.X + (rectangle.Width / 2);
				int yyy = rectangle.Y + (rectangle.Height / 2);

				PaintOn.FillRectangle(Brushes.White, rectangle.Left - 2, yyy - 2, 4, 4);
				PaintOn.DrawRectangle(p, rectangle.Left - 2, yyy - 2, 4, 4);

				PaintOn.FillRectangle(Brushes.White, xxx - 2, rectangle.Top - 2, 4, 4);
				PaintOn.DrawRectangle(p, xxx - 2, rectangle.Top - 2, 4, 4);

				PaintOn.FillRectangle(Brushes.White, rectangle.Right - 2, yyy - 2, 4, 4);
				PaintOn.DrawRectangle(p, rectangle.Right - 2, yyy - 2, 4, 4);

				PaintOn.FillRectangle(Brushes.White, xxx - 2, rectangle.Bottom - 2, 4, 4);
				PaintOn.DrawRectangle(p, xxx - 2, rectangle.Bottom - 2, 4, 4);
			}
		}

		/// <summary>
		/// The info argument is not used; only the handles are drawn.
		/// </summary>
		public void DrawSelection(Graphics PaintOn, string info)
		{
			DrawHandles(PaintOn, this.m_rectangle);
		}
	}
}
