/*
 * Draws chart primitives (lines, polygons, rectangles, ellipses, pie and donut segments, images
 * and text) onto a GDI+ Graphics through the IRenderEngine2 interface. SetGraphics must come
 * first: it binds the target surface and creates the default pen, gray brush and 10-point
 * sans-serif font, which later calls reuse. The Set* methods change one shared pen, fill brush,
 * stroke brush and font, so every later draw call uses whatever state the most recent setters
 * left. Shapes are filled with the current fill brush and outlined with the pen, each only when
 * the matching color check passes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DorviRo;

namespace C1.Win.Chart
{
	// win implementation of IRenderEngine
	internal class GraphicsRenderEngine : IRenderEngine2
	{
		private Graphics _g;

		private Pen _pen;
		private SolidBrush _brush;
		private Font _font;

		private Brush _strokeBrush;
		private Brush _fillBrush;

		/// <summary>
		/// Dash pattern kept as floats so SetStroke can reapply it to each new pen it creates; null
		/// means solid.
		/// </summary>
		private float[] _strokePattern;

		public Graphics Graphics
		{
			get { return _g; }
		}

		/// <summary>
		/// Replaces the pen but carries over the old width (1 if no pen existed yet) and the
		/// current dash pattern, so color, thickness and pattern can be set in any order.
		/// </summary>
		public void SetStroke(int color)
		{
			float thickness = 1;
			if(_pen != null)
			{
				thickness = _pen.Width;
				_pen.Dispose();
			}

			_pen = new Pen(Color.FromArgb(color));

			_pen.LineJoin = LineJoin.MiterClipped;

			if(_strokePattern != null)
			{
				_pen.DashStyle = DashStyle.Custom;
				_pen.DashPattern = _strokePattern;
			}

			_pen.Width = thickness;
		}

		/// <summary>
		/// Needs an existing pen, so SetGraphics or SetStroke must have run first.
		/// </summary>
		public void SetStrokeThickness(double thickness)
		{
			_pen.Width = (float)thickness;
		}

		/// <summary>
		/// Converts the pattern to floats and updates the live pen at once; a null pattern switches
		/// the pen back to solid.
		/// </summary>
		public void SetStrokePattern(double[] pattern)
		{
			if(pattern != null)
			{
				int c = pattern.Length;
				_strokePattern = new float[c];
				for(int i = 0; i < c; i++)
					_strokePattern[i] = (float)pattern[i];
			}
			else
				_strokePattern = null;

			if(_pen != null)
			{ 
				if(_strokePattern != null)
				{
					_pen.DashStyle = DashStyle.Custom;
					_pen.DashPattern = _strokePattern;
				}
				else
					_pen.DashStyle = DashStyle.Solid;
			}	
		}

		/// <summary>
		/// Recolors the shared _brush in place and makes it the fill, so any earlier fill set this
		/// way changes too.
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
			var f = font as Font;
			if (f != null)
			{
				_font = f;
			}
		}

		/// <summary>
		/// An int is a color; a SolidBrush passes its color; anything else makes the pen
		/// Color.Transparent, which DrawPolygon checks to skip the outline.
		/// </summary>
		public void SetStroke(object brush)
		{
			if (brush is int)
			{
				SetStroke((int) brush);
			}
			else
			{
				_strokeBrush = brush as SolidBrush;
				if (_strokeBrush != null)
				{
					this.SetStroke(((SolidBrush)_strokeBrush).Color.ToArgb());
				}
				else
				{
					_pen.Color = Color.Transparent;
				}
			}
		}

		/// <summary>
		/// Non-int values that are not a Brush leave the fill null, which turns fills off.
		/// </summary>
		public void SetFill(object brush)
		{
			if (brush is int)
			{
				SetFill((int) brush);
			}
			else
			{
				_fillBrush = brush as Brush;
			}
		}

		/// <summary>
		/// Defaults are created only when missing, so pen, brush and font settings carry over when
		/// a new Graphics is bound.
		/// </summary>
		public void SetGraphics(Graphics g)
		{
			_g = g;

		    if (_pen == null)
		        _pen = new Pen(Color.Black);

		    if (_brush == null)
		        _brush = new SolidBrush(Color.Gray);

		    if (_font == null)
		        _font = new Font(FontFamily.GenericSansSerif, 10);
		}

		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			_g.DrawLine(_pen, (float)x1, (float)y1, (float)x2, (float)y2);
		}

		/// <summary>
		/// Fewer than two points draws nothing.
		/// </summary>
		public void DrawLines(double[] xs, double[] ys)
		{
			var cnt = xs.Length;
			if (cnt < 2)
				return;

		    var points = new PointF[cnt];
			for (var i = 0; i < cnt; i++)
			{
			    var x = (float) xs[i];

				// Each coordinate is limited to ±100000000 after the float cast; for example x =
				// 5e9 becomes 100000000.
				if(x > 100000000)
					x = 100000000;
				else if (x < -100000000)
					x = -100000000;

			    var y = (float) ys[i];

				if (y > 100000000)
					y = 100000000;
				else if (y < -100000000)
					y = -100000000;

				points[i] = new PointF(x, y);
			}

			_g.DrawLines(_pen, points);
		}

		public void DrawLines(System.Collections.Generic.IList<double> xs, System.Collections.Generic.IList<double> ys)
		{
			var cnt = xs.Count;
			if (cnt < 2)
				return;

		    // Long series are drawn in chunks of up to 2001 points that share their end point, so
		    // the polyline stays connected. With 4500 points: 0–2000, 2000–4000, then a 500-point
		    // array for 4000–4499.
		    if (cnt > 2000)
		    {
		        PointF[] points = new PointF[2001];
		        int end;
		        for (int start = 0; start < cnt - 1; start = end)
		        {
		            end = start + 2000;
		            if (end >= cnt)
		            {
		                // The last chunk is shorter, so a right-sized array replaces the
		                // 2001-point buffer.
		                end = cnt - 1;
                        points= new PointF[end - start + 1];
		            }

		            for (var i = 0; i < points.Length; i++)
		            {
			            points[i] = new PointF((float)xs[start + i], (float)ys[start + i]);
		            }
                    _g.DrawLines(_pen, points);
		        }            
            }
            else
            { 
                var points = new PointF[cnt];
		        for (var i = 0; i < cnt; i++)
		        {
			        points[i] = new PointF((float)xs[i], (float)ys[i]);
		        }
                _g.DrawLines(_pen, points);
            }
        }

		public void DrawPolygon(double[] xs, double[] ys)
		{
			var cnt = xs.Length;
			if (cnt < 2)
				return;

			var points = new PointF[cnt];
			for (var i = 0; i < cnt; i++)
			{
				points[i] = new PointF((float)xs[i], (float)ys[i]);
			}

            // The fill is drawn before the outline so the outline stays visible on top.
            if(_fillBrush != null)
			    _g.FillPolygon(_fillBrush, points);

            if (_pen.Color != Color.Transparent)
			    _g.DrawPolygon(_pen, points);
		}

		public void DrawImage(object source, double x, double y, double w, double h)
		{
			var img = source as Image;
			if (img != null)
			{
				_g.DrawImage(img, (int)x, (int)y, (int)w, (int)h);
			}
		}

		public void DrawRect(double x, double y, double w, double h)
		{
			// The fill is decided by the shared _brush color's ARGB value, not by _fillBrush; an
			// ARGB of 0 (fully transparent black) skips the fill.
			if (_brush.Color.ToArgb() != 0)
			{
			    if(_fillBrush != null)
                    _g.FillRectangle(_fillBrush, (float)x, (float)y, (float)w, (float)h);
			}
			// A pen whose ARGB value is 0 draws no outline.
			if (_pen.Color.ToArgb() != 0)
			{
				_g.DrawRectangle(_pen, (float)x, (float)y, (float)w, (float)h);
			}
		}

		public void DrawEllipse(double cx, double cy, double rx, double ry)
		{
			// Converts center and radii to the bounding box GDI+ expects; center (10,10) with rx
			// 4, ry 2 gives x 6, y 8, w 8, h 4.
			var x = (float)(cx - rx);
			var y = (float)(cy - ry);
			var w = (float)(2 * rx);
			var h = (float)(2 * ry);
			if (_brush.Color.ToArgb() != 0)
			{
                if(_fillBrush != null)
                    _g.FillEllipse(_fillBrush, x, y, w, h);
			}
			if (_pen.Color.ToArgb() != 0)
			{
				_g.DrawEllipse(_pen, x, y, w, h);
			}
		}

		/// <summary>
		/// Outlines only; no fill is drawn.
		/// </summary>
		public void DrawRects(_Rect[] rects)
		{
			var cnt = rects.Length;
			var arr = new RectangleF[cnt];
			for (var i = 0; i < cnt; i++)
			{
				var rect = rects[i];
				arr[i] = new RectangleF((float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height);
			}
			_g.DrawRectangles(_pen, arr);
		}

		public _Size MeasureString(string s)
		{
			var size = _g.MeasureString(s, _font);
			return new _Size(size.Width, size.Height);
		}

		public _Size MeasureString(string s , _Size layoutSize)
		{
			var size = _g.MeasureString(s, _font, new SizeF((float)layoutSize.Width, (float)layoutSize.Height));
			return new _Size(size.Width, size.Height);
		}

		/// <summary>
		/// Text uses the fill brush, or the stroke brush when no fill is set; with neither, nothing
		/// is drawn.
		/// </summary>
		public void DrawString(string s, _Point pos)
		{
			var brush = _fillBrush ?? _strokeBrush;
			if (brush != null)
			{
				_g.DrawString(s, _font, brush, new PointF((float)pos.X, (float)pos.Y));
			}
		}

		public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
		{
			var brush = _fillBrush ?? _strokeBrush;
			if (brush != null)
			{
				_g.DrawString(s, _font, brush, new RectangleF((float) area.Left, (float) area.Top, (float) area.Width, (float) area.Height));
			}
		}

		public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
		{
			var brush = _fillBrush ?? _strokeBrush;
			if (brush != null)
			{
				using (var mtx = new Matrix())
				{
					// The text height is used to move the drawing point up, so pos marks the
					// text's lower-left corner.
					var size = _g.MeasureString(s, _font);
					// Rotates by -angle degrees around center, turning a positive angle
					// counter-clockwise on the y-down screen.
					mtx.RotateAt((float)-angle, new PointF((float)center.X, (float)center.Y));
					_g.Transform = mtx;
					_g.DrawString(s, _font, brush, new PointF((float)pos.X, (float)pos.Y - size.Height));
					// ResetTransform sets the identity matrix, so any transform applied to the
					// Graphics before this call is replaced.
					_g.ResetTransform();
				}
			}
		}

		public void SetClipRect(_Rect? clipRect)
		{
			if (clipRect.HasValue)
			{
				var rect = clipRect.Value;
				_g.SetClip(new RectangleF((float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height));
			}
			else
			{
				_g.ResetClip();
			}
		}

		public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
		{
			// Angles arrive in radians; π/2 becomes 90 degrees.
			var startAngle = (float)(angle * 180 / Math.PI); // convert to degrees
			var sweepAngle = (float)(sweep * 180 / Math.PI); // convert to degrees
			var diameter = (float)(2 * radius);
			if (_brush.Color.ToArgb() != 0)
			{
                if(_fillBrush != null)
				    _g.FillPie(_fillBrush, (float)(cx - radius), (float)(cy - radius), diameter, diameter, startAngle, sweepAngle);
			}
			if (_pen.Color.ToArgb() != 0)
			{
				// Only an exact sweep of 2π counts as a full circle.
				var bAngle = sweep == 2 * Math.PI;
				var penLineJoin = _pen.LineJoin;
				// Round joins are used just for this outline; the previous join is restored
				// afterwards.
				_pen.LineJoin = LineJoin.Round;
				if (bAngle)
				{
					// as we divide whole Ellipse to segments, draw whole ellipse
					_g.DrawEllipse(_pen, (float)(cx - radius), (float)(cy - radius), diameter, diameter);
				}
				else
				{
					_g.DrawPie(_pen, (float)(cx - radius), (float)(cy - radius), diameter, diameter, startAngle, sweepAngle);
				}
				_pen.LineJoin = penLineJoin;
			}
		}

		public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
		{
			var startAngle = (float)(angle * 180 / Math.PI); // convert to degrees
			var sweepAngle = (float)(sweep * 180 / Math.PI); // convert to degrees
			var diameter = (float)(radius * 2);
			var innerDiameter = (float) (innerRadius*2);

            //start
			var start = new PointF((float)cx, (float)cy);
			start.X += (float)(radius * Math.Cos(angle));
			start.Y += (float)(radius * Math.Sin(angle));

		    //end
		    var angleEnd = angle + sweep;
            var end = new PointF((float)cx, (float)cy);
            end.X += (float)(radius * Math.Cos(angleEnd));
            end.Y += (float)(radius * Math.Sin(angleEnd));

            //inners
            var innerEnd = new PointF((float)cx, (float)cy);
            innerEnd.X += (float)(innerRadius * Math.Cos(angleEnd));
            innerEnd.Y += (float)(innerRadius * Math.Sin(angleEnd));

            var innerStart = new PointF((float)cx, (float)cy);
            innerStart.X += (float)(innerRadius * Math.Cos(angle));
            innerStart.Y += (float)(innerRadius * Math.Sin(angle));

            var path = new GraphicsPath();
		    path.StartFigure();

            // The figure runs inner start → outer start, along the outer arc, outer end → inner
            // end, then back along the inner arc with a negative sweep, giving one closed outline.
            path.AddLine(innerStart, start);
            path.AddArc((float)(cx - radius), (float)(cy - radius), diameter, diameter, startAngle, sweepAngle);

            path.AddLine(end, innerEnd);
            path.AddArc((float)(cx - innerRadius), (float)(cy - innerRadius), innerDiameter, innerDiameter, startAngle + sweepAngle, -sweepAngle);

            path.CloseFigure();

            if (_brush.Color.ToArgb() != 0)
			{
                if (_fillBrush != null)
                    _g.FillPath(_fillBrush, path);
			}
			if (_pen.Color.ToArgb() != 0)
			{
			    _g.DrawPath(_pen, path);
			}
		}

		/// <summary>
		/// Disposes the current font too, including one handed in through SetFont.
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
				_font.Dispose();
				_font = null;
			}
		}
	}
}
