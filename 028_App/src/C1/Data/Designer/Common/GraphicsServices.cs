using System;
using System.Drawing;

namespace C1.Data.Designer.Common
{
	/// <summary>
	/// Where along a relation line an arrow head, label or icon is drawn.
	/// </summary>
	public enum ArrowPosition
	{
		Begin,
		Middle,
		End,
	}

	/// <summary>
	/// Drawing helpers of the diagram designer: relation lines with arrow heads, labels, end
	/// markers and the "many" icon, the resize handles and border of a selected entity, and the
	/// distance from a point to a line for hit testing. Written from its callers
	/// DiagramDesignerCtrl and DiagramEntityCtrl; no part declares it.
	/// </summary>
	public sealed class GraphicsServices
	{
		private GraphicsServices()
		{
		}

		private static PointF PointAt(int x1, int y1, int x2, int y2, ArrowPosition position)
		{
			switch (position)
			{
				case ArrowPosition.Begin: return new PointF(x1, y1);
				case ArrowPosition.End: return new PointF(x2, y2);
			}
			return new PointF((x1 + x2) / 2f, (y1 + y2) / 2f);
		}

		/// <summary>
		/// Draws the line from (x1, y1) to (x2, y2) with an arrow head pointing to (x2, y2) at the
		/// given position (length and half width in pixels) and the label beside the head.
		/// </summary>
		public static void DrawLabeledArrow(Graphics g, Pen pen, int x1, int y1, int x2, int y2, int length, int width, string label, ArrowPosition position)
		{
			g.DrawLine(pen, x1, y1, x2, y2);
			double dx = x2 - x1, dy = y2 - y1;
			double d = Math.Sqrt(dx * dx + dy * dy);
			if (d < 1)
				return;
			dx /= d;
			dy /= d;
			PointF tip = PointAt(x1, y1, x2, y2, position);
			PointF back = new PointF((float)(tip.X - dx * length), (float)(tip.Y - dy * length));
			PointF left = new PointF((float)(back.X - dy * width), (float)(back.Y + dx * width));
			PointF right = new PointF((float)(back.X + dy * width), (float)(back.Y - dx * width));
			g.DrawLine(pen, tip, left);
			g.DrawLine(pen, tip, right);
			if (label != null && label.Length != 0)
			{
				using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
				using (Brush brush = new SolidBrush(pen.Color))
				{
					g.DrawString(label, font, brush, right.X + 2, right.Y + 2);
				}
			}
		}

		/// <summary>
		/// Draws a square marker of the given size at both ends of a selected line.
		/// </summary>
		public static void DrawLineMarkers(Graphics g, int x1, int y1, int x2, int y2, Brush fill, Pen border, int size)
		{
			Rectangle[] markers = { new Rectangle(x1 - size / 2, y1 - size / 2, size, size), new Rectangle(x2 - size / 2, y2 - size / 2, size, size) };
			foreach (Rectangle r in markers)
			{
				g.FillRectangle(fill, r);
				g.DrawRectangle(border, r);
			}
		}

		/// <summary>
		/// Draws the icon on the line, a little inside the end the position names.
		/// </summary>
		public static void DrawArrowIcon(Graphics g, int x1, int y1, int x2, int y2, Icon icon, ArrowPosition position)
		{
			if (icon == null)
				return;
			double dx = x2 - x1, dy = y2 - y1;
			double d = Math.Sqrt(dx * dx + dy * dy);
			PointF p = PointAt(x1, y1, x2, y2, position);
			if (d >= 1)
			{
				double inset = Math.Max(icon.Width, icon.Height);
				double sign = position == ArrowPosition.End ? -1 : position == ArrowPosition.Begin ? 1 : 0;
				p = new PointF((float)(p.X + sign * dx / d * inset), (float)(p.Y + sign * dy / d * inset));
			}
			g.DrawIcon(icon, new Rectangle((int)p.X - icon.Width / 2, (int)p.Y - icon.Height / 2, icon.Width, icon.Height));
		}

		/// <summary>
		/// Distance in pixels from the point to the line through the two points.
		/// </summary>
		public static int GetDistanceToLine(Point from, Point to, Point point)
		{
			double dx = to.X - from.X, dy = to.Y - from.Y;
			double d = Math.Sqrt(dx * dx + dy * dy);
			if (d < 1)
				return (int)Math.Sqrt((point.X - from.X) * (point.X - from.X) + (point.Y - from.Y) * (point.Y - from.Y));
			return (int)Math.Abs((dy * point.X - dx * point.Y + to.X * from.Y - to.Y * from.X) / d);
		}

		/// <summary>
		/// Draws the eight resize handles of a selected rectangle.
		/// </summary>
		public static void DrawResizeHandles(Graphics g, int x, int y, int width, int height)
		{
			const int size = 5;
			int[] xs = { x, x + (width - size) / 2, x + width - size };
			int[] ys = { y, y + (height - size) / 2, y + height - size };
			foreach (int hx in xs)
			{
				foreach (int hy in ys)
				{
					if (hx == xs[1] && hy == ys[1])
						continue;
					g.FillRectangle(Brushes.White, hx, hy, size - 1, size - 1);
					g.DrawRectangle(Pens.Black, hx, hy, size - 1, size - 1);
				}
			}
		}

		/// <summary>
		/// Draws a raised 3D border of the given width inside the rectangle.
		/// </summary>
		public static void DrawRaisedBorder(Graphics g, int x, int y, int width, int height, int borderWidth)
		{
			for (int i = 0; i < borderWidth; i++)
			{
				g.DrawLine(SystemPens.ControlLightLight, x + i, y + i, x + width - 1 - i, y + i);
				g.DrawLine(SystemPens.ControlLightLight, x + i, y + i, x + i, y + height - 1 - i);
				g.DrawLine(SystemPens.ControlDark, x + i, y + height - 1 - i, x + width - 1 - i, y + height - 1 - i);
				g.DrawLine(SystemPens.ControlDark, x + width - 1 - i, y + i, x + width - 1 - i, y + height - 1 - i);
			}
		}
	}
}
