/*
 * Measures and draws a zoom tool: increase and decrease buttons at the two ends, with a track bar
 * and thumb between them, laid out vertically or horizontally. DrawContent computes every part's
 * rectangle and hands those and the zoom range to the ZoomToolTracker, so hit testing matches what
 * is drawn. It then paints the track, both arrow buttons and the thumb. While the thumb is
 * dragged, its position follows the tracker's TargetZoom rather than the viewport's zoom, and
 * buttons are drawn lighter when the map is disabled or zooming isn't allowed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
	internal class ZoomToolRenderer : MapItemRenderer
	{
		private enum ButtonDirection
		{
			Left,
			Top,
			Right,
			Bottom,
		}

		private readonly C1Map _map;
		private readonly MapZoomTool _zoomTool;
		private float _targetZoom;

		public ZoomToolRenderer(C1Map map, MapZoomTool zoomTool)
			: base(zoomTool)
		{
			_map = map;
			_zoomTool = zoomTool;
		}

		private bool IsVertical
		{
			get
			{
				return _zoomTool.Orientation == Orientation.Vertical;
			}
		}

		private double MaxZoom
		{
			get
			{
				return _map.Viewport.MaxZoom;
			}
		}

		private double MinZoom
		{
			get
			{
				return _map.Viewport.MinZoom;
			}
		}

		private double Zoom
		{
			get
			{
				return _map.Viewport.Zoom;
			}
		}

		/// <summary>
		/// Preferred size is 20×140 vertical or 140×20 horizontal, clipped to the constraints.
		/// </summary>
		protected override SizeF MeasureContent(RenderingContext context, SizeF constraints)
		{
			float width, height;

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

            width = Math.Min(width, constraints.Width);
            height = Math.Min(height, constraints.Height);

			return new SizeF(width, height);
		}

		protected override void DrawContent(RenderingContext context, RectangleF bounds)
		{
			ZoomToolTracker tracker = (ZoomToolTracker)_zoomTool.Tracker;

			RectangleF increaseButtonBounds = GetIncreaseButtonBounds(bounds);
			// An empty increase button means the area is under 40 along the axis or 12 across; the
			// tracker is then disabled and nothing is drawn.
			if (increaseButtonBounds.IsEmpty)
			{
				tracker.Enabled = false;
				return;
			}

			RectangleF decreaseButtonBounds = GetDecreaseButtonBounds(bounds);
			RectangleF trackBounds = GetTrackBounds(bounds);

			// During a thumb drag, the thumb is placed at the tracker's target zoom instead of the
			// actual zoom.
			_targetZoom = tracker.TrackType == ZoomToolTracker.TrackTypeEnum.Thumb ? tracker.TargetZoom : (float)Zoom;
			RectangleF thumbBounds = GetThumbBounds(trackBounds, _targetZoom, context.RightToLeft);

			tracker.IncreaseButtonBounds = increaseButtonBounds;
			tracker.DecreaseButtonBounds = decreaseButtonBounds;
			tracker.TrackBarBounds = trackBounds;
			tracker.ThumbBounds = thumbBounds;
			tracker.MaxZoom = (float)MaxZoom;
			tracker.MinZoom = (float)MinZoom;
			tracker.Zoom = (float)Zoom;

			DrawTrack(context.Graphics, trackBounds, context.RightToLeft);
			DrawButton(context.Graphics, increaseButtonBounds, IsVertical ? ButtonDirection.Top : ButtonDirection.Right, tracker.TrackType == ZoomToolTracker.TrackTypeEnum.Increase, context.RightToLeft);
			DrawButton(context.Graphics, decreaseButtonBounds, IsVertical ? ButtonDirection.Bottom : ButtonDirection.Left, tracker.TrackType == ZoomToolTracker.TrackTypeEnum.Decrease, context.RightToLeft);
			DrawThumb(context.Graphics, thumbBounds, tracker.TrackType == ZoomToolTracker.TrackTypeEnum.Thumb, context.RightToLeft);
		}

		private void DrawButton(Graphics g, RectangleF bounds, ButtonDirection direction, bool isActive, bool rightToLeft)
		{
			if (bounds.IsEmpty)
				return;

			DrawRect(g, bounds, _zoomTool.ButtonStyle, isActive, rightToLeft);

			float centerX = bounds.X + bounds.Width / 2f;
			float centerY = bounds.Y + bounds.Height / 2f;

			// Restoring in finally keeps the translate and rotate from leaking into later drawing,
			// even if filling throws.
			GraphicsState state = g.Save();

			g.TranslateTransform(centerX, centerY);
			// The indicator path points right, so Right needs no rotation; Bottom turns 90°, Left
			// 180° and Top -90°.
			switch (direction)
			{
				case ButtonDirection.Bottom:
					g.RotateTransform(90f);
					break;
				case ButtonDirection.Left:
					g.RotateTransform(180f);
					break;
				case ButtonDirection.Top:
					g.RotateTransform(-90f);
					break;
			}
			try
			{
				Color color = _zoomTool.ButtonStyle.ForeColor;
				if (!_map.Enabled || !_map.AllowZooming)
					color = ControlPaint.LightLight(color);

				using (SolidBrush brush = new SolidBrush(color))
				{
					using(GraphicsPath path = CreateButtonIndicatorPath(PointF.Empty))
					{
						g.FillPath(brush, path);
					}
				}
			}
			finally
			{
				g.Restore(state);
			}
		}

		private void DrawRect(Graphics g, RectangleF bounds, Style style, bool isActive, bool rightToLeft)
		{
			if (bounds.IsEmpty)
				return;

			// Border widths shrink the rectangle before the fill and before the border is drawn.
			bool hasBorder = RenderingUtils.HasBorder(style);
			if (hasBorder)
			{
				bounds = RenderingUtils.InnerRect(
					bounds,
					style.Border.Left.Width,
					style.Border.Top.Width,
					style.Border.Right.Width,
					style.Border.Bottom.Width, 
					rightToLeft);
			}

			if (!RenderingUtils.IsBackgroundTransparent(style))
			{
				using (GraphicsPath path = BorderUtils.CreateBorderPath(style, bounds, rightToLeft))
				using (Brush brush = RenderingUtils.CreateBrush(style, bounds, 1d, isActive))
				{
					g.FillPath(brush, path);
				}
			}

			if (hasBorder)
			{
				BorderUtils.DrawBorder(g, style, bounds, rightToLeft);
			}
		}

		private void DrawTrack(Graphics g, RectangleF bounds, bool rightToLeft)
		{
			if (bounds.IsEmpty)
				return;

			DrawRect(g, bounds, _zoomTool.TrackStyle, false, rightToLeft);
		}

		private void DrawThumb(Graphics g, RectangleF bounds, bool isActive, bool rightToLeft)
		{
			if (bounds.IsEmpty)
				return;

			DrawRect(g, bounds, _zoomTool.ThumbStyle, isActive, rightToLeft);
		}

		/// <summary>
		/// Right-pointing triangle with vertices (-2,-4), (-2,4) and (2,0) relative to center.
		/// </summary>
		private GraphicsPath CreateButtonIndicatorPath(PointF center)
		{
			GraphicsPath path = new GraphicsPath();
			PointF p1 = new PointF(center.X - 2f, center.Y - 4f);
			PointF p2 = new PointF(p1.X, center.Y + 4f);
			PointF p3 = new PointF(p1.X + 4f, center.Y);
			path.AddPolygon(new PointF[] { p1, p2, p3 });
			return path;
		}

		/// <summary>
		/// Vertical: at the top, full width, height min(width, 20). Horizontal: at the right end,
		/// full height, width min(20, height). Example: horizontal bounds (0,0,140,20) give
		/// (120,0,20,20).
		/// </summary>
		private RectangleF GetIncreaseButtonBounds(RectangleF bounds)
		{
			float buttonWidth, buttonHeight, buttonX, buttonY;
			if (IsVertical)
			{
				if (bounds.Height < 40f || bounds.Width < 12f)
					return RectangleF.Empty;

				buttonX = bounds.X;
				buttonY = bounds.Y;

				buttonWidth = bounds.Width;
				buttonHeight = Math.Min(buttonWidth, 20f);
			}
			else
			{
				if (bounds.Width < 40f || bounds.Height < 12f)
					return RectangleF.Empty;

				buttonHeight = bounds.Height;
				buttonWidth = Math.Min(20f, buttonHeight);

				buttonX = bounds.Right - buttonWidth;
				buttonY = bounds.Y;
			}

			return new RectangleF(buttonX, buttonY, buttonWidth, buttonHeight);
		}

		/// <summary>
		/// A fixed 20 along the axis, at the bottom when vertical or the left end when horizontal.
		/// </summary>
		private RectangleF GetDecreaseButtonBounds(RectangleF bounds)
		{
			float buttonWidth, buttonHeight, buttonX, buttonY;
			if (IsVertical)
			{
				if (bounds.Height < 40f)
					return RectangleF.Empty;

				buttonWidth = bounds.Width;
				buttonHeight = 20f;

				buttonX = bounds.Left;
				buttonY = bounds.Bottom - buttonHeight;
			}
			else
			{
				if (bounds.Width < 40f)
					return RectangleF.Empty;

				buttonWidth = 20f;
				buttonHeight = bounds.Height;

				buttonX = bounds.Left;
				buttonY = bounds.Top;
			}

			return new RectangleF(buttonX, buttonY, buttonWidth, buttonHeight);
		}

		/// <summary>
		/// Reserves 20 at each end for the buttons and insets 4 on both sides across the axis. It
		/// is empty when the zoom range is empty or inverted, or under 12 remains. Example:
		/// horizontal (0,0,140,20) gives (20,4,100,12).
		/// </summary>
		private RectangleF GetTrackBounds(RectangleF bounds)
		{
			if (MaxZoom <= MinZoom)
				return RectangleF.Empty;

			float barWidth, barHeight, barX, barY;
			if (IsVertical)
			{
				barHeight = bounds.Height - 40f;
				if (barHeight < 12f)
					return RectangleF.Empty;

				barWidth = bounds.Width - 8f;

				barX = bounds.Left + 4f;
				barY = bounds.Top + 20f;
			}
			else
			{
				barWidth = bounds.Width - 40f;
				if (barWidth < 12f)
					return RectangleF.Empty;

				barHeight = bounds.Height - 8f;

				barX = bounds.Left + 20f;
				barY = bounds.Top + 4f;
			}

			return new RectangleF(barX, barY, barWidth, barHeight);
		}

		private RectangleF GetThumbBounds(RectangleF barBounds, float targetZoom, bool rightToLeft)
		{
			if (barBounds.IsEmpty)
				return RectangleF.Empty;

			float thumbX, thumbY, thumbWidth, thumbHeight;

			if (IsVertical)
			{
				// Zoom as a fraction of the range, inverted when vertical so that MaxZoom sits at
				// the top.
				float val = (float)((targetZoom - MinZoom) / (MaxZoom - MinZoom));
				val = 1f - val;

				float maxOffset = barBounds.Height - 12f;
				float offset = maxOffset * val;

				thumbX = barBounds.X - 4f;
				thumbY = barBounds.Y + offset;

				thumbWidth = barBounds.Width + 8f;
				thumbHeight = 12f;
			}
			else
			{
				// Example: bar (20,4,100,12), range 0 to 20, target 5 gives val 0.25, maxOffset
				// 88, offset 22, thumb (42,0,12,20).
				float val = (float)((targetZoom - MinZoom) / (MaxZoom - MinZoom));

				float maxOffset = barBounds.Width - 12f;
				float offset = maxOffset * val;

				thumbX = barBounds.X + offset;
				thumbY = barBounds.Y - 4f;

				thumbWidth = 12f;
				thumbHeight = barBounds.Height + 8f;

				if (rightToLeft)
				{
					// Mirrors within the bar: with the example above, 120 - 42 + 20 - 12 = 86, so
					// the thumb sits 22 from the right end instead of the left.
					thumbX = barBounds.Right - thumbX + barBounds.Left - thumbWidth;
				}
			}

			return new RectangleF(thumbX, thumbY, thumbWidth, thumbHeight);
		}
	}
}
