/*
 * Lays out and paints a zoom slider with a zoom-in button, a zoom-out button at the opposite end,
 * a track between them and a thumb placed by zoom. RenderContent computes every rectangle from the
 * given bounds and stores them, with the zoom range, on the tool's ZoomToolVisual. It then draws
 * the track, the buttons and the thumb, in that order, so the thumb lies on top. A part that does
 * not fit, or a track with no zoom range, gets an empty rectangle and is skipped.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Map;

internal class ZoomToolRenderer : VisualItemRenderer
{
	private enum ArrowDirection
	{
		Down,
		Left,
		Up,
		Right
	}

	private readonly C1Map map;

	private readonly MapZoomTool zoomTool;

	private float thumbValue;

	private bool IsVertical => zoomTool.Orientation == Orientation.Vertical;

	private double MaxZoom => map.Viewport.MaxZoom;

	private double MinZoom => map.Viewport.MinZoom;

	private double Zoom => map.Viewport.Zoom;

	public ZoomToolRenderer(C1Map map, MapZoomTool zoomTool)
		: base(zoomTool)
	{
		this.map = map;
		this.zoomTool = zoomTool;
	}

	/// <summary>
	/// The tool asks for 20×140, or 140×20 when horizontal, capped by the available size. Smaller
	/// sizes make the bounds methods below drop parts.
	/// </summary>
	protected override SizeF MeasureContent(MapRenderContext context, SizeF available)
	{
		float width;
		float height;
		if (IsVertical)
		{
			width = 20f;
			height = 140f;
		}
		else
		{
			width = 140f;
			height = 20f;
		}
		width = Math.Min(width, available.Width);
		height = Math.Min(height, available.Height);
		return new SizeF(width, height);
	}

	protected override void RenderContent(MapRenderContext context, RectangleF bounds)
	{
		ZoomToolVisual visual = (ZoomToolVisual)((MapSubItem)zoomTool).Renderer;
		RectangleF zoomInBounds = GetZoomInButtonBounds(bounds);
		// An empty zoom-in rectangle means the bounds are under 40 on the long side or under 12 on
		// the short side. In that case the visual is hidden and its stored bounds are left
		// unchanged.
		if (zoomInBounds.IsEmpty)
		{
			visual.Visible = false;
			return;
		}
		RectangleF zoomOutBounds = GetZoomOutButtonBounds(bounds);
		RectangleF trackBounds = GetTrackBounds(bounds);
		// During a thumb drag, the thumb follows the visual's DragZoom instead of the viewport's
		// zoom.
		thumbValue = (float)((visual.ActivePart == ZoomToolVisual.HitPart.Thumb) ? ((double)visual.DragZoom) : Zoom);
		RectangleF thumbBounds = GetThumbBounds(trackBounds, thumbValue, context.RightToLeft);
		visual.ZoomInBounds = zoomInBounds;
		visual.ZoomOutBounds = zoomOutBounds;
		visual.TrackBounds = trackBounds;
		visual.ThumbBounds = thumbBounds;
		visual.MaxZoom = (float)MaxZoom;
		visual.MinZoom = (float)MinZoom;
		visual.Zoom = (float)Zoom;
		DrawTrack(context.Graphics, trackBounds, context.RightToLeft);
		// Vertical tools pass Left and Right, and horizontal tools pass Up and Down, so the two
		// arrows are always rotated 180° apart.
		DrawArrowButton(context.Graphics, zoomInBounds, IsVertical ? ArrowDirection.Left : ArrowDirection.Up, visual.ActivePart == ZoomToolVisual.HitPart.ZoomIn, context.RightToLeft);
		DrawArrowButton(context.Graphics, zoomOutBounds, IsVertical ? ArrowDirection.Right : ArrowDirection.Down, visual.ActivePart == ZoomToolVisual.HitPart.ZoomOut, context.RightToLeft);
		DrawThumb(context.Graphics, thumbBounds, visual.ActivePart == ZoomToolVisual.HitPart.Thumb, context.RightToLeft);
	}

	private void DrawArrowButton(Graphics graphics, RectangleF bounds, ArrowDirection direction, bool pressed, bool rightToLeft)
	{
		if (bounds.IsEmpty)
		{
			return;
		}
		DrawBox(graphics, bounds, zoomTool.ButtonStyle, pressed, rightToLeft);
		float num = bounds.X + bounds.Width / 2f;
		float num2 = bounds.Y + bounds.Height / 2f;
		// Translating to the button centre lets the origin-centred arrow path rotate in place. The
		// Restore call in finally undoes the transform even if filling throws.
		GraphicsState graphicsState = graphics.Save();
		graphics.TranslateTransform(num, num2);
		// The base path points toward +X. Up keeps it, Right turns it 90°, Down 180° and Left
		// -90°.
		switch (direction)
		{
		case ArrowDirection.Right:
			graphics.RotateTransform(90f);
			break;
		case ArrowDirection.Down:
			graphics.RotateTransform(180f);
			break;
		case ArrowDirection.Left:
			graphics.RotateTransform(-90f);
			break;
		}
		try
		{
			Color color = zoomTool.ButtonStyle.ForeColor;
			// Only the arrow is lightened when the map is disabled or zooming is off. The box is
			// drawn unchanged.
			if (!map.Enabled || !map.AllowZooming)
			{
				color = ControlPaint.LightLight(color);
			}
			using SolidBrush brush = new SolidBrush(color);
			using GraphicsPath path = CreateArrowPath(PointF.Empty);
			graphics.FillPath(brush, path);
		}
		finally
		{
			graphics.Restore(graphicsState);
		}
	}

	private void DrawBox(Graphics graphics, RectangleF bounds, Style style, bool pressed, bool rightToLeft)
	{
		if (bounds.IsEmpty)
		{
			return;
		}
		bool num = StyleHelper.HasBorder(style);
		if (num)
		{
			// Border widths are removed first, so the fill and the border share the same deflated
			// rectangle.
			bounds = StyleHelper.Deflate(bounds, style.Border.Left.Width, style.Border.Top.Width, style.Border.Right.Width, style.Border.Bottom.Width, rightToLeft);
		}
		if (!StyleHelper.IsTransparent(style))
		{
			using GraphicsPath path = BorderPathBuilder.CreateFillPath(style, bounds, rightToLeft);
			using Brush brush = StyleHelper.CreateBackgroundBrush(style, bounds, 1.0, pressed);
			graphics.FillPath(brush, path);
		}
		if (num)
		{
			BorderPathBuilder.DrawBorder(graphics, style, bounds, rightToLeft);
		}
	}

	private void DrawTrack(Graphics graphics, RectangleF bounds, bool rightToLeft)
	{
		if (!bounds.IsEmpty)
		{
			DrawBox(graphics, bounds, zoomTool.TrackStyle, pressed: false, rightToLeft);
		}
	}

	private void DrawThumb(Graphics graphics, RectangleF bounds, bool pressed, bool rightToLeft)
	{
		if (!bounds.IsEmpty)
		{
			DrawBox(graphics, bounds, zoomTool.ThumbStyle, pressed, rightToLeft);
		}
	}

	private GraphicsPath CreateArrowPath(PointF center)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		// The triangle is 4 wide and 8 tall: its left edge runs at x-2 from y-4 to y+4 and its
		// apex sits at x+2.
		PointF pointF = new PointF(center.X - 2f, center.Y - 4f);
		PointF pointF2 = new PointF(pointF.X, center.Y + 4f);
		PointF pointF3 = new PointF(pointF.X + 4f, center.Y);
		graphicsPath.AddPolygon(new PointF[3] { pointF, pointF2, pointF3 });
		return graphicsPath;
	}

	private RectangleF GetZoomInButtonBounds(RectangleF bounds)
	{
		float x;
		float y;
		float width;
		float height;
		if (IsVertical)
		{
			// Zoom-in sits at the top when vertical, with its height capped at 20 by the width,
			// and at the right end when horizontal.
			if (bounds.Height < 40f || bounds.Width < 12f)
			{
				return RectangleF.Empty;
			}
			x = bounds.X;
			y = bounds.Y;
			width = bounds.Width;
			height = Math.Min(width, 20f);
		}
		else
		{
			if (bounds.Width < 40f || bounds.Height < 12f)
			{
				return RectangleF.Empty;
			}
			height = bounds.Height;
			width = Math.Min(20f, height);
			x = bounds.Right - width;
			y = bounds.Y;
		}
		return new RectangleF(x, y, width, height);
	}

	private RectangleF GetZoomOutButtonBounds(RectangleF bounds)
	{
		float x;
		float y;
		float width;
		float height;
		if (IsVertical)
		{
			// Only the long side is checked here, and the size is a fixed 20. RenderContent calls
			// this only after zoom-in has passed both checks.
			if (bounds.Height < 40f)
			{
				return RectangleF.Empty;
			}
			width = bounds.Width;
			height = 20f;
			x = bounds.Left;
			y = bounds.Bottom - height;
		}
		else
		{
			if (bounds.Width < 40f)
			{
				return RectangleF.Empty;
			}
			width = 20f;
			height = bounds.Height;
			x = bounds.Left;
			y = bounds.Top;
		}
		return new RectangleF(x, y, width, height);
	}

	private RectangleF GetTrackBounds(RectangleF bounds)
	{
		// With no zoom range, the thumb position would divide by zero, so the track and therefore
		// the thumb are dropped.
		if (MaxZoom <= MinZoom)
		{
			return RectangleF.Empty;
		}
		float x;
		float y;
		float width;
		float height;
		if (IsVertical)
		{
			// The track fills the gap between the two 20-long buttons and is inset 4 on the short
			// side. For example, a 20×140 vertical tool gives a 12×100 track at offset (4, 20).
			height = bounds.Height - 40f;
			if (height < 12f)
			{
				return RectangleF.Empty;
			}
			width = bounds.Width - 8f;
			x = bounds.Left + 4f;
			y = bounds.Top + 20f;
		}
		else
		{
			width = bounds.Width - 40f;
			if (width < 12f)
			{
				return RectangleF.Empty;
			}
			height = bounds.Height - 8f;
			x = bounds.Left + 20f;
			y = bounds.Top + 4f;
		}
		return new RectangleF(x, y, width, height);
	}

	private RectangleF GetThumbBounds(RectangleF track, float value, bool rightToLeft)
	{
		if (track.IsEmpty)
		{
			return RectangleF.Empty;
		}
		float x;
		float y;
		float width;
		float height;
		if (IsVertical)
		{
			// The fraction is 0 at MinZoom and 1 at MaxZoom. It is inverted here so that higher
			// zoom sits nearer the top, where zoom-in is.
			float singleParam = (float)((((double)value - MinZoom) / (MaxZoom - MinZoom)));
			float num2 = 1f - singleParam;
			// The thumb travels over the track length minus its own 12. For example, track height
			// 100 and zoom 5 in the range 0–10 gives an offset of (100-12)*0.5 = 44.
			float num3 = (track.Height - 12f) * num2;
			x = track.X - 4f;
			y = track.Y + num3;
			width = track.Width + 8f;
			height = 12f;
		}
		else
		{
			float singleParam2 = (float)(((double)value - MinZoom) / (MaxZoom - MinZoom));
			float num4 = (track.Width - 12f) * singleParam2;
			x = track.X + num4;
			y = track.Y - 4f;
			width = 12f;
			height = track.Height + 8f;
			if (rightToLeft)
			{
				// This mirrors the thumb within the track for right-to-left layouts: x' = Left +
				// Right - x - width.
				x = track.Right - x + track.Left - width;
			}
		}
		return new RectangleF(x, y, width, height);
	}
}
