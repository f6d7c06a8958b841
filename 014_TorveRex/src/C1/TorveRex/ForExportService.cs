// Written from the Wijmo grid's export service (307_C1Web: PdfSetting.ApplySettings and the grid exporter's
// PdfDocument): the document members they name that the document has not, over what it writes: the paper kind and
// orientation that size its pages, lines and polylines stroked with a pen's colour, width, dashes and caps, rectangles
// (with rounded corners) filled and stroked, an image clipped to a rectangle, text wrapped into a rectangle from a
// character offset, and HTML text laid out into a rectangle from a vertical offset (424's PdfHtml).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text;

namespace C1.TorveRex
{
	internal partial class TorveRexDocument
	{
		private PaperKind _paperKind = PaperKind.Letter;
		private bool _landscape;

		// portrait sizes in points of the paper kinds a request names (others keep the page size)
		private static readonly Dictionary<PaperKind, SizeF> _paperSizes = new Dictionary<PaperKind, SizeF>
		{
			{ PaperKind.Letter, new SizeF(612, 792) }, { PaperKind.Legal, new SizeF(612, 1008) },
			{ PaperKind.Executive, new SizeF(522, 756) }, { PaperKind.Tabloid, new SizeF(792, 1224) },
			{ PaperKind.A3, new SizeF(842, 1191) }, { PaperKind.A4, new SizeF(595, 842) }, { PaperKind.A5, new SizeF(420, 595) },
			{ PaperKind.B4, new SizeF(729, 1032) }, { PaperKind.B5, new SizeF(516, 729) },
		};

		// the paper the pages are cut from: sets the page size (in the current orientation); Custom keeps it
		internal PaperKind PaperKind
		{
			get { return _paperKind; }
			set
			{
				_paperKind = value;
				SizeF size;
				if (_paperSizes.TryGetValue(value, out size))
					PageSize = _landscape ? new SizeF(size.Height, size.Width) : size;
			}
		}

		// whether the pages are turned on their side: changing it swaps the page's width and height
		internal bool Landscape
		{
			get { return _landscape; }
			set
			{
				if (value != _landscape)
					PageSize = new SizeF(PageSize.Height, PageSize.Width);
				_landscape = value;
			}
		}

		// the y of a point of the current page in PDF space (origin at the page's bottom)
		private string Y(float y)
		{
			return FmtDouble(CurrentPage._size.Height - y);
		}

		// the stroke state of a pen: colour, width, dashes (in multiples of the width) and line cap
		private string FmtPen(Pen pen)
		{
			float w = pen.Width;
			string dash = "[]";
			switch (pen.DashStyle)
			{
				case DashStyle.Dash: dash = string.Format("[{0} {1}]", FmtDouble(3 * w), FmtDouble(w)); break;
				case DashStyle.Dot: dash = string.Format("[{0} {0}]", FmtDouble(w)); break;
				case DashStyle.DashDot: dash = string.Format("[{0} {1} {1} {1}]", FmtDouble(3 * w), FmtDouble(w)); break;
				case DashStyle.DashDotDot: dash = string.Format("[{0} {1} {1} {1} {1} {1}]", FmtDouble(3 * w), FmtDouble(w)); break;
			}
			int cap = pen.StartCap == LineCap.Round ? 1 : pen.StartCap == LineCap.Square ? 2 : 0;
			return string.Format("{0} RG {1} w {2} 0 d {3} J ", FmtColor(pen.Color), FmtDouble(w), dash, cap);
		}

		// the path of a rectangle, its corners rounded by the radii of corner (none when empty)
		private string FmtRect(RectangleF rc, SizeF corner)
		{
			if (corner.Width <= 0 || corner.Height <= 0)
				return string.Format("{0} {1} {2} {3} re ", FmtDouble(rc.Left), Y(rc.Bottom), FmtDouble(rc.Width), FmtDouble(rc.Height));
			float rx = Math.Min(corner.Width, rc.Width / 2), ry = Math.Min(corner.Height, rc.Height / 2);
			// a quarter ellipse as a Bezier curve: control points at 0.5523 of the radius
			float kx = rx * 0.5523f, ky = ry * 0.5523f;
			StringBuilder sb = new StringBuilder();
			Action<string, float[]> op = (o, p) =>
			{
				for (int i = 0; i < p.Length; i += 2)
					sb.Append(FmtDouble(p[i])).Append(' ').Append(Y(p[i + 1])).Append(' ');
				sb.Append(o).Append(' ');
			};
			float l = rc.Left, t = rc.Top, r = rc.Right, b = rc.Bottom;
			op("m", new[] { l + rx, t });
			op("l", new[] { r - rx, t });
			op("c", new[] { r - rx + kx, t, r, t + ry - ky, r, t + ry });
			op("l", new[] { r, b - ry });
			op("c", new[] { r, b - ry + ky, r - rx + kx, b, r - rx, b });
			op("l", new[] { l + rx, b });
			op("c", new[] { l + rx - kx, b, l, b - ry + ky, l, b - ry });
			op("l", new[] { l, t + ry });
			op("c", new[] { l, t + ry - ky, l + rx - kx, t, l + rx, t });
			return sb.Append("h ").ToString();
		}

		// draws a line between two points (points from the page's top left)
		internal void DrawLine(Pen pen, PointF start, PointF end)
		{
			DrawLines(pen, new[] { start, end });
		}

		// draws the lines joining the points one after another
		internal void DrawLines(Pen pen, PointF[] points)
		{
			if (points == null || points.Length < 2)
				return;
			StringBuilder sb = new StringBuilder("q ").Append(FmtPen(pen));
			for (int i = 0; i < points.Length; i++)
				sb.AppendFormat("{0} {1} {2} ", FmtDouble(points[i].X), Y(points[i].Y), i == 0 ? "m" : "l");
			CurrentPage._content.Append(sb.Append("S Q\r\n"));
		}

		// fills the rectangle (its corners rounded by corner's radii) in the brush's colour
		internal void FillRectangle(Brush brush, RectangleF rc, SizeF corner)
		{
			Color color = brush is SolidBrush ? ((SolidBrush)brush).Color : Color.Black;
			CurrentPage._content.AppendFormat("q {0} rg {1}f Q\r\n", FmtColor(color), FmtRect(rc, corner));
		}

		// strokes the rectangle's outline (its corners rounded by corner's radii)
		internal void DrawRectangle(Pen pen, RectangleF rc, SizeF corner)
		{
			CurrentPage._content.AppendFormat("q {0}{1}S Q\r\n", FmtPen(pen), FmtRect(rc, corner));
		}

		// draws the image into rc, showing only what falls inside clip
		internal void DrawImage(Image image, RectangleF rc, RectangleF clip)
		{
			CurrentPage._content.AppendFormat("q {0}W n\r\n", FmtRect(clip, SizeF.Empty));
			DrawImage(image, rc);
			CurrentPage._content.Append("Q\r\n");
		}

		// draws the text from the character at offset into rc: broken into lines at its width (unless the format
		// forbids wrapping), as many lines as the height takes (at least one), aligned as the format says; gives
		// the offset of the first character not drawn (the text's length when all of it was)
		internal int DrawString(string text, Font font, Brush brush, RectangleF rc, int offset, StringFormat fmt)
		{
			if (string.IsNullOrEmpty(text) || offset >= text.Length)
				return text == null ? 0 : text.Length;
			fmt = fmt ?? StringFormat.GenericDefault;
			RectangleF wrap = (fmt.FormatFlags & StringFormatFlags.NoWrap) != 0 ? new RectangleF(rc.Location, new SizeF(float.MaxValue, rc.Height)) : rc;
			Point[] lines = BreakLines(text, font, wrap, fmt, offset);
			float lineHeight = GetLineSpacing(font);
			int count = Math.Min(lines.Length, Math.Max(1, (int)(rc.Height / lineHeight + 0.001f)));
			float top = rc.Top;
			if (count == lines.Length && fmt.LineAlignment != StringAlignment.Near)
				top += (rc.Height - count * lineHeight) / (fmt.LineAlignment == StringAlignment.Center ? 2 : 1);
			for (int i = 0; i < count; i++)
			{
				string line = text.Substring(lines[i].X, lines[i].Y).TrimEnd('\r');
				float width = MeasureString(line, font).Width;
				float left = rc.Left;
				if (fmt.Alignment != StringAlignment.Near)
					left += (rc.Width - width) / (fmt.Alignment == StringAlignment.Center ? 2 : 1);
				DrawString(line, font, brush, new PointF(left, top + i * lineHeight));
			}
			return count < lines.Length ? lines[count].X : text.Length;
		}

		// draws the HTML text laid out at rc's width from the vertical offset (in 96-dpi pixels) into rc, cut above
		// a line that would not fit; gives the offset the rest starts at
		internal int DrawStringHtml(string html, Font font, Brush brush, RectangleF rc, int offset)
		{
			PdfHtml layout = new PdfHtml();
			layout.Layout(html, font, brush, rc.Width);
			int frameBottom;
			using (Image image = layout.GetImage(rc, offset, out frameBottom))
				DrawMetafile((System.Drawing.Imaging.Metafile)image, new RectangleF(rc.Left, rc.Top, rc.Width, (frameBottom - offset) * 72f / 96f));
			return frameBottom;
		}
	}
}
