/*
 * Draws chart primitives with GDI+ onto a Graphics supplied through SetGraphics. SetGraphics must
 * be called before any drawing or style setter, because it also creates the default pen, brush and
 * font. Callers set stroke colour, thickness, dash pattern, fill and font, and the draw methods
 * then read that shared state. An empty dash pattern turns the stroke off, and a colour of ARGB 0
 * skips the fill or outline in most shape methods. SetClipRect clips the Graphics and also makes
 * the engine clip polylines and rectangles itself through ClippingEngine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorviRo;
using System.Drawing;
using Rect = C1.UWP.Chart._Rect;
using Size = C1.UWP.Chart._Size;
using Point = C1.UWP.Chart._Point;

namespace C1.Win.Chart
{
	internal class GraphicsRenderEngine : IRenderEngine2, IDrawTiledImage, IDrawVerticalString
	{
		private Graphics _g;
		private Pen _pen;
		private SolidBrush _brush;
		private Font _font;
		/// <summary>
		/// True only for the font created in SetGraphics; fonts passed to SetFont belong to the
		/// caller and are never disposed here.
		/// </summary>
		private bool _disposeFont;
		/// <summary>
		/// _strokeBrush is only a fallback brush for text. _fillBrush is what fills use, and it may
		/// be _brush or an external brush.
		/// </summary>
		private Brush _strokeBrush;
		private Brush _fillBrush;
		/// <summary>
		/// Null means a solid line; an empty array turns the stroke off (see HasStroke).
		/// </summary>
		private float[] _strokePattern;
		/// <summary>
		/// Lets DrawLines and DrawRect clip geometry themselves in addition to the Graphics clip.
		/// </summary>
		private Rect? _clipRect;

		public Graphics Graphics
		{
			get
			{
				return _g;
			}
		}

		#region IRenderEngine
		/// <summary>
		/// Replaces the pen with one of the new colour and carries over the old width and the
		/// current dash pattern, so SetStroke and SetStrokeThickness can be called in either order.
		/// </summary>
		public void SetStroke(int color)
		{
			float width = 1;
			if (_pen != null)
			{
				width = _pen.Width;
				_pen.Dispose();
			}
			_pen = new Pen(Color.FromArgb(color));
			_pen.LineJoin = System.Drawing.Drawing2D.LineJoin.MiterClipped;
			if (_strokePattern != null && _strokePattern.Length > 0)
			{
				_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				_pen.DashPattern = _strokePattern;
			}
			_pen.Width = width;
		}

		public void SetStrokeThickness(double thickness)
		{
			_pen.Width = (float)thickness;
		}

		/// <summary>
		/// Converts the pattern to the float array GDI+ expects and updates the current pen; null
		/// restores a solid line.
		/// </summary>
		public void SetStrokePattern(double[] pattern)
		{
			if (pattern != null)
			{
				int n = pattern.Length;
				_strokePattern = new float[n];
				for (int i = 0; i < n; i++)
				{
					_strokePattern[i] = (float)pattern[i];
				}
			}
			else
			{
				_strokePattern = null;
			}
			if (_pen != null)
			{
				if (_strokePattern != null && _strokePattern.Length > 0)
				{
					_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
					_pen.DashPattern = _strokePattern;
				}
				else
				{
					_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				}
			}
		}
		/// <summary>
		/// Recolours the engine's own brush and makes it the fill, replacing any external fill
		/// brush.
		/// </summary>
		public void SetFill(int color)
		{
			_brush.Color = Color.FromArgb(color);
			_fillBrush = _brush;
		}
		public object SetOpacity(object brush, double opacity)
		{
			return RenderUtils.SetOpacity(brush, opacity);
		}
		public void SetFont(object font)
		{
			Font fn = font as Font;
			if (fn != null)
			{
				if (_font != null && _disposeFont)
					_font.Dispose();
				_font = fn;
				_disposeFont = false;
			}
		}
		#endregion

		#region IRenderEngine2
		/// <summary>
		/// A boxed int goes to the colour overload. Only a SolidBrush can colour the pen; any other
		/// object, including null, leaves _strokeBrush null and makes the pen transparent, so
		/// outlines disappear.
		/// </summary>
		public void SetStroke(object brush)
		{
			if (brush is int)
			{
				SetStroke((int)brush);
				return;
			}
			_strokeBrush = brush as SolidBrush;
			if (_strokeBrush != null)
				SetStroke(((SolidBrush)_strokeBrush).Color.ToArgb());
			else
				_pen.Color = Color.Transparent;
		}

		/// <summary>
		/// Any Brush is used as it is; a non-brush object or null gives no fill.
		/// </summary>
		public void SetFill(object brush)
		{
			if (brush is int)
			{
				SetFill((int)brush);
				return;
			}
			_fillBrush = brush as Brush;
		}

		public void SetGraphics(Graphics g)
		{
			_g = g;
			if (_pen == null)
				_pen = new Pen(Color.Black);
			if (_brush == null)
				_brush = new SolidBrush(Color.Gray);
			if (_font == null)
			{
				_font = new Font(System.Drawing.FontFamily.GenericSansSerif, 10); 
				_disposeFont = true;
			}
		}

		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			if (HasStroke)
				_g.DrawLine(_pen, (float)x1, (float)y1, (float)x2, (float)y2);
		}

		/// <summary>
		/// With a clip rectangle, the points are split into the visible polylines from
		/// ClippingEngine, so a line that leaves and re-enters the rectangle is drawn as separate
		/// pieces.
		/// </summary>
		public void DrawLines(double[] xs, double[] ys)
		{
			int n = xs.Length;
			if (n < 2)
				return;
			if (!HasStroke)
				return;

			if (_clipRect != null)
			{
				List<PointF[]> lpts = ClippingEngine.CreateClippedPolyLines(xs, ys, _clipRect.Value);
				foreach (PointF[] pts in lpts)
				{
					_g.DrawLines(_pen, pts);
				}
				return;
			}
			
			PointF[] ps = new PointF[n];
			for (int i = 0; i < n; i++)
			{
				float x = (float)xs[i];
				float y = (float)ys[i];
				ps[i] = new PointF(x, y);
			}
			_g.DrawLines(_pen, ps);
		}

		public void DrawLines(IList<double> xs, IList<double> ys)
		{
			int n = xs.Count;
			if (n < 2)
				return;
			if (!HasStroke)
				return;

			// Long lists are drawn in chunks of 2000 segments, and each chunk starts at the
			// previous chunk's last point so the line stays joined. Example for 4500 points: the
			// chunks cover points 0-2000, 2000-4000 and 4000-4499, the last one in a 500-point
			// array. This overload does no software clipping.
			if (n > 2000)
			{
                PointF[] ps = new PointF[2001];
				int n1, n2, i;
				for (n1 = 0; n1 < n - 1; n1 = n2)
				{
					n2 = n1 + 2000;
					if (n2 >= n)
					{
						n2 = n - 1;
						ps = new PointF[n2 - n1 + 1];
					}
					for (i = 0; i < ps.Length; i++)
					{
						ps[i] = new PointF((float)xs[n1 + i], (float)ys[n1 + i]);
					}
					_g.DrawLines(_pen, ps);
				}
			}
			else
			{
				PointF[] ps = new PointF[n];
				for (int i = 0; i < n; i++)
				{
					ps[i] = new PointF((float)xs[i], (float)ys[i]);
				}
				_g.DrawLines(_pen, ps);
			}
		}

		public void DrawPolygon(double[] xs, double[] ys)
		{
			// Any exception from building or drawing the polygon is caught and dropped, so a
			// failing polygon is skipped without failing the caller.
			try
			{
				int n = xs.Length;
				if (n < 2)
					return;
				PointF[] ps = new PointF[n];
				for (int i = 0; i < n; i++)
				{
					ps[i] = new PointF((float)xs[i], (float)ys[i]);
				}
				if (_fillBrush != null)
					_g.FillPolygon(_fillBrush, ps);
				// The fill is drawn first so the outline stays on top.
				if (_pen.Color != Color.Transparent && HasStroke)
					_g.DrawPolygon(_pen, ps);
			}
			catch
			{
			}
		}

		public void DrawImage(object source, double x, double y, double w, double h)
		{
			var img = source as System.Drawing.Image;
			if (img != null)
				_g.DrawImage(img, (int)x, (int)y, (int)w, (int)h);
		}

		public void DrawRect(double x, double y, double w, double h)
		{
			// Both colour tests use the engine's own brush, not _fillBrush, so an external fill
			// brush is drawn only while that colour is non-zero.
			int fillClr = _brush.Color.ToArgb();
			int penClr = _pen.Color.ToArgb();
			// When the top-left or bottom-right corner lies outside the clip, only the
			// intersection is filled. The outline keeps the full rectangle and relies on the
			// Graphics clip. Example: a clip of (0,0,100,100) and a rect of (90,10,20,20) fill the
			// 10-by-20 area at (90,10).
			if (_clipRect != null && (!_clipRect.Value.Contains(x, y) || !_clipRect.Value.Contains(x + w, y + h)))
			{
				Rect rcClip = new Rect(x, y, w, h);
				rcClip = RenderUtils.Intersect(_clipRect.Value, rcClip);
				if (rcClip != Rect.Empty)
				{
					if (fillClr != 0 && _fillBrush != null)
						_g.FillRectangle(_fillBrush, (float)rcClip.Left, (float)rcClip.Top, (float)rcClip.Width, (float)rcClip.Height);
					if (penClr != 0 && HasStroke)
					{
						//always draw rect as polygon because rectangle is bad
						//at drawing lines collinear to anything
						//for example line between chart rect and a series clip
						try
						{
							_g.DrawPolygon(_pen, new PointF[]
							{
								new PointF((float)x, (float)y),
								new PointF((float)(x + w), (float)y),
								new PointF((float)(x + w), (float)(y + h)),
								new PointF((float)x, (float)(y + h))
							});
						}
						catch
						{
						}
					}
				}
				return;
			}
			if (fillClr != 0 && _fillBrush != null)
				_g.FillRectangle(_fillBrush, (float)x, (float)y, (float)w, (float)h);
			if (penClr != 0 && HasStroke)
				_g.DrawRectangle(_pen, (float)x, (float)y, (float)w, (float)h);
		}

		public void DrawEllipse(double cx, double cy, double rx, double ry)
		{
			// The centre and radii become a bounding box: cx 50 and rx 10 give x 40 and width 20.
			float x = (float)(cx - rx);
			float y = (float)(cy - ry);
			float w = (float)(2 * rx);
			float h = (float)(2 * ry);
			if (_brush.Color.ToArgb() != 0 && _fillBrush != null)
				_g.FillEllipse(_fillBrush, x, y, w, h);
			if (_pen.Color.ToArgb() != 0 && HasStroke)
				_g.DrawEllipse(_pen, x, y, w, h);
		}

		/// <summary>
		/// Draws outlines only, with the current pen.
		/// </summary>
		public void DrawRects(Rect[] rects)
		{
			int n = rects.Length;
			RectangleF[] prcts = new RectangleF[n];
			for (int i = 0; i < n; i++)
			{
				Rect rc = rects[i];
				prcts[i] = new RectangleF((float)rc.Left, (float)rc.Top, (float)rc.Width, (float)rc.Height);
			}
			_g.DrawRectangles(_pen, prcts);
		}

		public Size MeasureString(string s)
		{
			SizeF sz = _g.MeasureString(s, _font);
			return new Size(sz.Width, sz.Height);
		}

		public Size MeasureString(string s, Size layoutSize)
		{
			SizeF sz = _g.MeasureString(s, _font, new SizeF((float)layoutSize.Width, (float)layoutSize.Height));
			return new Size(sz.Width, sz.Height);
		}

		public void DrawString(string s, Point pos)
		{
			var br = _fillBrush ?? _strokeBrush;
			if (br != null)
				_g.DrawString(s, _font, br, new PointF((float)pos.X, (float)pos.Y));
		}

		public void DrawString(string s, Rect area, TextWrapping textWrapping = TextWrapping.None)
		{
			var br = _fillBrush ?? _strokeBrush;
			if (br != null)
				_g.DrawString(s, _font, br, new RectangleF((float)area.Left, (float)area.Top, (float)area.Width, (float)area.Height));
		}

		private StringFormat sfVertical = new StringFormat() { FormatFlags = StringFormatFlags.DirectionVertical };

		/// <summary>
		/// Rotates by -angle degrees about center and draws the text with its bottom edge at pos.Y,
		/// then resets the Graphics transform to identity.
		/// </summary>
		public void DrawStringRotated(string s, Point pos, Point center, double angle)
		{
			var br = _fillBrush ?? _strokeBrush;
			if (br != null)
			{
				using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
				{
					SizeF sz = _g.MeasureString(s, _font);
					matrix.RotateAt((float)-angle, new PointF((float)center.X, (float)center.Y));
					_g.Transform = matrix;
					_g.DrawString(s, _font, br, new PointF((float)pos.X, (float)pos.Y - sz.Height));
					_g.ResetTransform();
				}
			}
		}

		/// <summary>
		/// Null clears both the stored rectangle and the Graphics clip.
		/// </summary>
		public void SetClipRect(Rect? clipRect)
		{
			_clipRect = clipRect;
			if (clipRect != null)
			{
				var r = clipRect.Value;
				_g.SetClip(new RectangleF((float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height));
			}
			else
				_g.ResetClip();
		}

		public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
		{
			if (radius < 1)
				return;

			// Angles arrive in radians and GDI+ wants degrees; for example, π/2 becomes 90.
			float startAngle = (float)(angle * (180 / Math.PI));
			float sweepAngle = (float)(sweep * (180 / Math.PI));

			float wh = (float)(2 * radius);
			if (_brush.Color.ToArgb() != 0 && _fillBrush != null)
				_g.FillPie(_fillBrush, (float)(cx - radius), (float)(cy - radius), wh, wh, startAngle, sweepAngle);
			if (_pen.Color.ToArgb() != 0 && HasStroke)
			{
				// A sweep of exactly 2π is drawn as a circle, so no radius lines appear. The round
				// join is used only for this outline, and the previous join is restored
				// afterwards.
				var fullEllipse = sweep == Math.PI * 2;
				var lnjoin = _pen.LineJoin;
				_pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
				if (fullEllipse)
					_g.DrawEllipse(_pen, (float)(cx - radius), (float)(cy - radius), wh, wh);
				else
					_g.DrawPie(_pen, (float)(cx - radius), (float)(cy - radius), wh, wh, startAngle, sweepAngle);
				_pen.LineJoin = lnjoin;
			}
		}

		public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius,
			double angle, double sweep)
		{
			if (radius < 1)
				return;

			float startAngle = (float)(angle * (180 / Math.PI));
			float sweepAngle = (float)(sweep * (180 / Math.PI));
			float wh = (float)(radius * 2);
			float inWh = (float)(innerRadius * 2);
			PointF p0 = new PointF((float)cx, (float)cy);
			p0.X += (float)(radius * Math.Cos(angle));
			p0.Y += (float)(radius * Math.Sin(angle));
			double a1 = angle + sweep;
			PointF p11 = new PointF((float)cx, (float)cy);
			p11.X += (float)(radius * Math.Cos(a1));
			p11.Y += (float)(radius * Math.Sin(a1));
			PointF p12 = new PointF((float)cx, (float)cy);
			p12.X += (float)(innerRadius * Math.Cos(a1));
			p12.Y += (float)(innerRadius * Math.Sin(a1));
			PointF p21 = new PointF((float)cx, (float)cy);
			p21.X += (float)(innerRadius * Math.Cos(angle));
			p21.Y += (float)(innerRadius * Math.Sin(angle));
			// The outline runs from the inner start point out to the outer start, along the outer
			// arc, in to the inner end, and back along the inner arc with a negative sweep, so the
			// figure closes as one ring sector.
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.StartFigure();
			path.AddLine(p21, p0);
			path.AddArc((float)(cx - radius), (float)(cy - radius), wh, wh, startAngle, sweepAngle);
			path.AddLine(p11, p12);
			path.AddArc((float)(cx - innerRadius), (float)(cy - innerRadius), inWh, inWh, startAngle + sweepAngle, -sweepAngle);
			path.CloseFigure();

			if (_brush.Color.ToArgb() != 0 && _fillBrush != null)
				_g.FillPath(_fillBrush, path);
			if (_pen.Color.ToArgb() != 0 && HasStroke)
				_g.DrawPath(_pen, path);
		}

		/// <summary>
		/// Releases only what the engine owns: the pen, its own brush and the default font.
		/// </summary>
		public void Dispose()
		{
			if (_pen != null)
			{
				_pen.Dispose();
				_pen = null;
			}
			if (_brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}
			if (_font != null)
			{
				if (_disposeFont)
					_font.Dispose();
				_font = null;
			}
		}

		#endregion

		#region IDrawTiledImage
		public void DrawTiledImage(object source, double x, double y, double w, double h)
		{
			Bitmap bmp = source as Bitmap;
			if (bmp != null)
			{
				// Tile wrap repeats the bitmap across the whole rectangle; the texture brush is
				// disposed after the single fill.
				using (TextureBrush tb = new TextureBrush(bmp, System.Drawing.Drawing2D.WrapMode.Tile))
				{
					_g.FillRectangle(tb, new RectangleF((float)x, (float)y, (float)w, (float)h));
				}
			}
		}
		#endregion

		#region IDrawVerticalString
		public Size MeasureVerticalString(string s)
		{
			// int.MaxValue removes the width limit, so the measurement is for one unbroken
			// vertical run.
			SizeF sz = _g.MeasureString(s, _font, int.MaxValue, sfVertical);
			return new Size(sz.Width, sz.Height);
		}

		public void DrawVerticalString(string s, Point pos)
		{
			var br = _fillBrush ?? _strokeBrush;
			if (br != null)
				_g.DrawString(s, _font, br, new PointF((float)pos.X, (float)pos.Y), sfVertical);
		}
		#endregion

		/// <summary>
		/// False only when an empty dash pattern has been set, which is how callers turn the stroke
		/// off.
		/// </summary>
		private bool HasStroke
		{
			get
			{
				return _strokePattern == null || _strokePattern.Length > 0;
			}
		}
	}
}
