/*
 * Holds two item renderers built on VisualItemRenderer. TitleItem measures and draws a
 * single-style caption. PanToolRenderer draws a round pan control with four arrows and an optional
 * marker that shows the map centre.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Map;

[SuppressMessage("ReSharper", "ArrangeThisQualifier")]
internal class TitleItem : VisualItemRenderer
{
	private readonly MapSubItemTitle _obj;

	public TitleItem(MapSubItemTitle obj)
		: base(obj)
	{
		_obj = obj;
	}

	/// <summary>
	/// An empty caption measures as zero, so a legend using this title gives its entries all the
	/// space. The measuring width of int.MaxValue stops the caption from wrapping before the result
	/// is clamped to the proposed size.
	/// </summary>
	protected override SizeF MeasureContent(MapRenderContext args, SizeF proposedSize)
	{
		string caption = _obj.Caption;
		if (string.IsNullOrEmpty(caption))
			return SizeF.Empty;

		Style style = _obj.Style;

		using (StringFormat format = StyleHelper.GetStringFormat(style, args.RightToLeft))
		{
			SizeF fonSize = args.Graphics.MeasureString(caption, style.Font, int.MaxValue, format);
			float w = Math.Min(proposedSize.Width, fonSize.Width);
			float h = Math.Min(proposedSize.Height, fonSize.Height);
			return new SizeF(w, h);
		}
	}
	protected override void RenderContent(MapRenderContext args, RectangleF bounds)
	{
		string caption = _obj.Caption;
		if (string.IsNullOrEmpty(caption))
			return;

		Style style = _obj.Style;
		using (StringFormat format = StyleHelper.GetStringFormat(style, args.RightToLeft))
		{
			using (Brush brush = new SolidBrush(style.ForeColor))
			{
				args.Graphics.DrawString(caption, style.Font, brush, bounds, format);
			}
		}
	}
}
[SuppressMessage("ReSharper", "ArrangeThisQualifier")]
internal class PanToolRenderer : VisualItemRenderer
{
	private readonly C1Map _map;
	private readonly MapPanTool _obj;

	public PanToolRenderer(C1Map map, MapPanTool obj)
		: base(obj)
	{
		_map = map;
		_obj = obj;
	}

	protected override SizeF MeasureContent(MapRenderContext args, SizeF proposedSize)
	{
		// A square whose side is the shorter proposed side, capped at 60.
		float length = Math.Min(Math.Min(proposedSize.Width, proposedSize.Height), 60.0f);
		return new SizeF(length, length);
	}
	protected override void RenderContent(MapRenderContext args, RectangleF bounds)
	{
		Graphics g = args.Graphics;

		Style style = _obj.PanStyle;

		// The radius is half the shorter side minus a 5-pixel margin, and a radius below 15 hides
		// the control. A 60x60 box gives 25, a 40-wide box gives exactly 15, and a 38-wide box
		// gives 14, which is hidden.
		float r = Math.Min(bounds.Width / 2, bounds.Height / 2) - 5;
		if (r < 15)
		{
			((MapSubItem)_obj).Renderer.Visible = false;
			return;
		}
		float cx = bounds.X + bounds.Width / 2;
		float cy = bounds.Y + bounds.Height / 2;
		PointF center = new PointF(cx, cy);
		RectangleF box = new RectangleF(bounds.X + bounds.Width / 2 - r, bounds.Y + bounds.Height / 2 - r, r * 2, r * 2);

		if (!StyleHelper.IsNoFill(style))
		{
			using (Brush backBrush = StyleHelper.GetForeColorBrush(style, box, 1))
			{
				g.FillEllipse(backBrush, box);
			}
		}

		if (!StyleHelper.IsNoStroke(style.Stroke))
		{
			using (Pen pen = StyleHelper.GetPen(style, 1))
			{
				g.DrawEllipse(pen, box);
			}
		}

		DrawArrow(g, style.ForeColor, center, r);
		DrawMarker(g, center, r);
	}
	private void DrawArrow(Graphics g, Color c, PointF p, float r)
	{
		// The arrows are drawn lighter when the map is disabled or does not allow translating.
		if (!_map.Enabled || !_map.AllowTranslating)
		{
			c = ControlPaint.LightLight(c);
		}
		// The same right-pointing triangle is filled four times while the rotations add up to 0,
		// 90, 270 and 180 degrees, giving one arrow in each direction. The transform is restored
		// in finally.
		GraphicsState s = g.Save();
		try
		{
			g.TranslateTransform(p.X, p.Y);
			using (GraphicsPath path = GetPath(PointF.Empty, r))
			using (Brush b = new SolidBrush(c))
			{
				g.FillPath(b, path);
				g.RotateTransform(90);
				g.FillPath(b, path);
				g.RotateTransform(180);
				g.FillPath(b, path);
				g.RotateTransform(-90);
				g.FillPath(b, path);
			}
		}
		finally { g.Restore(s); }
	}
	private void DrawMarker(Graphics g, PointF center, float length)
	{
		// The marker is drawn only while the pan behaviour allows translating and is Locked. It is
		// a 10x10 circle centred on the clamped map centre.
		if (!((MapSubItem)_obj).Renderer.AllowTranslating)
			return;

		if (!((PanToolBehavior)(object)((MapSubItem)_obj).Renderer).Locked)
			return;

		PointF p = GetMarkerPosition(center, length, ((MapSubItem)_obj).Renderer.MapCenter);
		Style style = _obj.MarkerStyle;

		RectangleF box = new RectangleF(p.X - 5, p.Y - 5, 10, 10);

		if (!StyleHelper.IsNoFill(style))
		{
			using (Brush backBrush = StyleHelper.GetForeColorBrush(style, box, 1))
			{
				g.FillEllipse(backBrush, box);
			}
		}

		if (!StyleHelper.IsNoStroke(style.Stroke))
		{
			using (Pen pen = StyleHelper.GetPen(style, 1))
			{
				g.DrawEllipse(pen, box);
			}
		}
	}
	/// <summary>
	/// Keeps the map centre when it lies within length of the control's centre. Otherwise it scales
	/// the offset back onto the circle. With a centre of (30,30), a length of 25 and a map centre
	/// of (90,110): dx = 60, dy = 80, the distance is 100 and m = 4, so the result is (45,50),
	/// exactly 25 away.
	/// </summary>
	private PointF GetMarkerPosition(PointF center, float length, Point mapCenter)
	{
		float dx = mapCenter.X - center.X;
		float dy = mapCenter.Y - center.Y;
		float m = (float)Math.Sqrt(dx * dx + dy * dy) / length;
		if (m <= 1.0f)
		{
			return mapCenter;
		}

		dx /= m;
		dy /= m;

		return new PointF(center.X + dx, center.Y + dy);
	}

	/// <summary>
	/// The triangle has an 8-high vertical base at half len to the right of p and a tip 4 further
	/// right. With r = 25 the base is at x 12.5 and the tip at 16.5, inside the circle.
	/// </summary>
	static private GraphicsPath GetPath(PointF p, float len)
	{
		PointF pp1 = new PointF(p.X + len / 2, p.Y - 4);
		PointF pp2 = new PointF(pp1.X, p.Y + 4);
		PointF pp3 = new PointF(pp1.X + 4, p.Y);

		GraphicsPath path = new GraphicsPath();
		path.AddPolygon(new[] { pp1, pp2, pp3 });
		return path;
	}
}
