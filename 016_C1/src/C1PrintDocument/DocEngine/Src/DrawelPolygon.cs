// The engine's polygon shape (C1.C1PrintDocument.DocEngine.Src.DrawelPolygon). No part declares it: written from its
// caller, the HTML exporter's style (Export/HtmlStyle.cs), which writes a rectangle and the table's cell lines as
// boxes: its shape name, points, line width and colours.
using System.Collections;
using System.Drawing;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// A polygon drawn inside its drawel's box: its points (PointF) are scaled from their own bounds to the box.
	/// The name tells the shape ("Rectangle", "Line", "CellVertLine", "CellHorzLine", ...).
	/// </summary>
	public class DrawelPolygon : DrawelShape, IDrawelPolygon
	{
		private readonly ArrayList points = new ArrayList();
		private Color color = Color.Black;
		private Color fillColor = Color.Empty;
		private C1.C1PrintDocument.Util.LengthInUnits lineWidth = "1pt";

		public DrawelPolygon()
			: base("polygon")
		{
		}

		public DrawelPolygon(string name)
			: base(name)
		{
		}

		/// <summary>The corners of the polygon.</summary>
		public ArrayList Points { get { return points; } }
		/// <summary>The color of its lines.</summary>
		public override Color Color { get { return color; } }
		public void SetColor(Color value) { color = value; }
		/// <summary>The color that fills it (none when empty).</summary>
		public Color FillColor { get { return fillColor; } set { fillColor = value; } }
		/// <summary>The width of its lines.</summary>
		public C1.C1PrintDocument.Util.LengthInUnits LineWidth { get { return lineWidth; } set { lineWidth = value; } }

		protected override bool HasSelfContent
		{
			get { return points.Count > 1; }
		}

		public override RelLength GetAutoWidth(PageInfo pi)
		{
			return null;
		}

		public override RelLength GetAutoHeight(PageInfo pi)
		{
			return null;
		}

		public override void InternalDraw(Graphics graphics, long pageId, int pageNo, int pageCount, RectangleF rect)
		{
			if (points.Count < 2)
				return;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (PointF p in points)
			{
				minX = System.Math.Min(minX, p.X); minY = System.Math.Min(minY, p.Y);
				maxX = System.Math.Max(maxX, p.X); maxY = System.Math.Max(maxY, p.Y);
			}
			float sx = maxX > minX ? rect.Width / (maxX - minX) : 0, sy = maxY > minY ? rect.Height / (maxY - minY) : 0;
			PointF[] pts = new PointF[points.Count];
			for (int i = 0; i < pts.Length; i++)
			{
				PointF p = (PointF)points[i];
				pts[i] = new PointF((p.X - minX) * sx, (p.Y - minY) * sy);
			}
			if (!fillColor.IsEmpty && fillColor != Color.Transparent && pts.Length > 2)
				using (Brush b = new SolidBrush(fillColor))
					graphics.FillPolygon(b, pts);
			// the line width in the graphics' unit
			float width = C1.C1PrintDocument.Util.LengthUnit.Convert(lineWidth.Length, lineWidth.Units,
				C1.C1PrintDocument.Util.LengthUnit.Units.In);
			switch (graphics.PageUnit)
			{
				case GraphicsUnit.Point: width *= 72f; break;
				case GraphicsUnit.Document: width *= 300f; break;
				case GraphicsUnit.Millimeter: width *= 25.4f; break;
				case GraphicsUnit.Inch: break;
				default: width *= graphics.DpiX; break;
			}
			using (Pen pen = new Pen(color, width))
			{
				if (pts.Length == 2)
					graphics.DrawLine(pen, pts[0], pts[1]);
				else
					graphics.DrawPolygon(pen, pts);
			}
		}
	}
}
