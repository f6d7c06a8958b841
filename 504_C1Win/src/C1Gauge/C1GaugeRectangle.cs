/*
 * Draws a gauge rectangle centred on a point. It can be slanted into a parallelogram or trapezoid,
 * can have rounded corners, and can be rotated about its centre. The public properties hold the
 * settings, and each setter rejects out-of-range input and calls Redraw only on a change.
 * LoadAttributes and SaveAttributes map each property to an XML attribute that uses the same
 * default as its field. DrawShape and GetRegion turn Width and Height into a pixel size and build
 * the outline around the origin with CreateRectPath. They then translate it to the centre and
 * rotate it by RotateAngle, so the drawn shape and its region match.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml;
using C1.Win.C1Gauge;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a gauge rectangle.
	/// </summary>
	public class C1GaugeRectangle : C1GaugeFilledShape
	{
		/// <summary>
		/// -1 means the full paint width: a negative value is a fraction of spi.Width, and a
		/// positive one is a logical size scaled by spi.K.
		/// </summary>
		private double _width = -1;
		private double _height = -1;
		private double _slantAngle;
		/// <summary>
		/// NaN means the right side reuses SlantAngle, which CreateRectPath resolves at draw time.
		/// </summary>
		private double _slantAngle2 = double.NaN;
		private double _cornerRadius;
		private double _rotateAngle;
		/// <summary>
		/// NaN in any of the four corner fields means that corner falls back to CornerRadius.
		/// </summary>
		private double _leftTop = double.NaN;
		private double _leftBottom = double.NaN;
		private double _rightTop = double.NaN;
		private double _rightBottom = double.NaN;

		/// <summary>
		/// Initializes a new <b>C1GaugeRectangle</b> instance.
		/// </summary>
		public C1GaugeRectangle()
		{
		}

		internal override String GetXmlNodeName()
		{
			return "rectangle";
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// Values go through the property setters, so an out-of-range attribute is ignored and
			// the current field value stays.
			Width = XmlUtil.Read(node, "width", -1.0);
			Height = XmlUtil.Read(node, "height", -1.0);
			SlantAngle = XmlUtil.Read(node, "slantAngle", 0.0);
			SlantAngle2 = XmlUtil.Read(node, "slantAngle2", double.NaN);
			CornerRadius = XmlUtil.Read(node, "cornerRadius", 0.0);
			RotateAngle = XmlUtil.Read(node, "rotateAngle", 0.0);
			LeftTop = XmlUtil.Read(node, "leftTop", double.NaN);
			LeftBottom = XmlUtil.Read(node, "leftBottom", double.NaN);
			RightTop = XmlUtil.Read(node, "rightTop", double.NaN);
			RightBottom = XmlUtil.Read(node, "rightBottom", double.NaN);
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			// Each default argument matches the one used when loading and the field initializer,
			// so a saved and reloaded shape gets back the same values.
			XmlUtil.Write(writer, "width", Width, -1.0);
			XmlUtil.Write(writer, "height", Height, -1.0);
			XmlUtil.Write(writer, "slantAngle", SlantAngle, 0.0);
			XmlUtil.Write(writer, "slantAngle2", SlantAngle2, double.NaN);
			XmlUtil.Write(writer, "cornerRadius", CornerRadius, 0.0);
			XmlUtil.Write(writer, "rotateAngle", RotateAngle, 0.0);
			XmlUtil.Write(writer, "leftTop", LeftTop, double.NaN);
			XmlUtil.Write(writer, "leftBottom", LeftBottom, double.NaN);
			XmlUtil.Write(writer, "rightTop", RightTop, double.NaN);
			XmlUtil.Write(writer, "rightBottom", RightBottom, double.NaN);
		}

		internal override C1GaugeBaseShape CreateInstance()
		{
			return new C1GaugeRectangle();
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			// The cast throws InvalidCastException when shape is not a C1GaugeRectangle. Fields
			// are copied directly, which skips validation and Redraw.
			C1GaugeRectangle rg = (C1GaugeRectangle)shape;

			_width = rg._width;
			_height = rg._height;
			_slantAngle = rg._slantAngle;
			_slantAngle2 = rg._slantAngle2;
			_cornerRadius = rg._cornerRadius;
			_rotateAngle = rg._rotateAngle;
			_leftTop = rg._leftTop;
			_leftBottom = rg._leftBottom;
			_rightTop = rg._rightTop;
			_rightBottom = rg._rightBottom;
		}

		/// <summary>
		/// Gets or sets the logical (positive) or fraction-based (negative) width of the rectangle.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.Width", "Specifies the logical (positive) or fraction-based (negative) width of the rectangle."),
		DefaultValue(-1.0),
		]
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				// NaN is rejected, and assigning the current value does not trigger a redraw.
				if (_width != value && !double.IsNaN(value))
				{
					_width = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the logical (positive) or fraction-based (negative) height of the rectangle.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.Height", "Specifies the logical (positive) or fraction-based (negative) height of the rectangle."),
		DefaultValue(-1.0),
		]
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height != value && !double.IsNaN(value))
				{
					_height = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the slant angle of the left side (or both sides).
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.SlantAngle", "Specifies the slant angle of the left side (or both sides)."),
		DefaultValue(0.0),
		]
		public double SlantAngle
		{
			get
			{
				return _slantAngle;
			}
			set
			{
				// Only angles strictly between -90 and 90 are kept, because CreateRectPath takes
				// their tangent. NaN fails both comparisons and is rejected.
				if (_slantAngle != value && (value > -90 && value < 90))
				{
					_slantAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the slant angle of the right side.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.SlantAngle2", "Specifies the slant angle of the right side."),
		DefaultValue(double.NaN),
		]
		public double SlantAngle2
		{
			get
			{
				return _slantAngle2;
			}
			set
			{
				// Unlike SlantAngle, NaN is accepted here to restore the fallback to SlantAngle.
				if (_slantAngle2 != value && (double.IsNaN(value) || (value > -90 && value < 90)))
				{
					_slantAngle2 = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the default radius for the rectangle corners.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.CornerRadius", "Specifies the default radius for the rectangle corners."),
		DefaultValue(0.0),
		]
		public double CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				// Negative values and NaN both fail the test and leave the radius unchanged.
				if (_cornerRadius != value && value >= 0)
				{
					_cornerRadius = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle (pivot point is at the center of the rectangle).
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.RotateAngle", "Specifies the rotation angle (pivot point is at the center of the rectangle)."),
		DefaultValue(0.0),
		]
		public double RotateAngle
		{
			get
			{
				return _rotateAngle;
			}
			set
			{
				if (_rotateAngle != value && !double.IsNaN(value))
				{
					_rotateAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the left top corner.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.LeftTop", "Specifies the radius for the left top corner."),
		DefaultValue(double.NaN),
		]
		public double LeftTop
		{
			get
			{
				return _leftTop;
			}
			set
			{
				// NaN restores inheritance from CornerRadius, and negative radii are rejected.
				if (_leftTop != value && (double.IsNaN(value) || value >= 0))
				{
					_leftTop = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the left bottom corner.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.LeftBottom", "Specifies the radius for the left bottom corner."),
		DefaultValue(double.NaN),
		]
		public double LeftBottom
		{
			get
			{
				return _leftBottom;
			}
			set
			{
				if (_leftBottom != value && (double.IsNaN(value) || value >= 0))
				{
					_leftBottom = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the right top corner.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.RightTop", "Specifies the radius for the right top corner."),
		DefaultValue(double.NaN),
		]
		public double RightTop
		{
			get
			{
				return _rightTop;
			}
			set
			{
				if (_rightTop != value && (double.IsNaN(value) || value >= 0))
				{
					_rightTop = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius for the right bottom corner.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeRectangle.RightBottom", "Specifies the radius for the right bottom corner."),
		DefaultValue(double.NaN),
		]
		public double RightBottom
		{
			get
			{
				return _rightBottom;
			}
			set
			{
				if (_rightBottom != value && (double.IsNaN(value) || value >= 0))
				{
					_rightBottom = value;
					Redraw();
				}
			}
		}

		internal override void DrawShape(Graphics g, BasePaintInfo spi)
		{
			double w = Width;
			// A negative width is a fraction of the paint area, so -0.5 with spi.Width 200 gives
			// 100. A positive width is logical, so 30 with spi.K 2 gives 60.
			w *= (w < 0 ? -spi.Width : spi.K);
			double h = Height;
			h *= (h < 0 ? -spi.Height : spi.K);
			// A zero-size shape returns before UpdateClipping, so there is no clipping to reset.
			if (w == 0 || h == 0)
				return;

			UpdateClipping(g);

			// The path is centred on the origin so that RotateTransform turns it about its own
			// centre.
			GraphicsPath gp = CreateRectPath(w, h, spi.K);
			float cx = GetCenterX(spi);
			float cy = GetCenterY(spi);
			float ra = (float)GaugeUtil.Mod360(RotateAngle);

			g.TranslateTransform(cx, cy);
			g.RotateTransform(ra);

			// The brush rectangle is the unrotated bounds in the transformed space, so a gradient
			// fill rotates with the shape.
			RectangleD brushRect = new RectangleD(-w * 0.5, -h * 0.5, w, h);
			Brush brush = Filling.CreateBrush(brushRect);
			if (brush != null)
			{
				g.FillPath(brush, gp);
				brush.Dispose();
			}

			Pen pen = Border.CreatePen(spi.K);
			if (pen != null)
			{
				g.DrawPath(pen, gp);
				pen.Dispose();
			}

			// The hit-test region is built after the transform is cleared and gets its own
			// translate-and-rotate matrix, so the region is stored in untransformed coordinates.
			g.ResetTransform();

			if (IsHitTestable())
			{
				Matrix matrix = new Matrix();
				matrix.Translate(cx, cy);
				matrix.Rotate(ra);

				Region r = new Region(gp);
				r.Transform(matrix);
				matrix.Dispose();

				HitTestSpot spot = new HitTestSpot(this);
				spot.AppendRegion(r);
				r.Dispose();

				spot.UpdateClipping(g.Clip);
				AddSpot(spot);
			}

			gp.Dispose();

			ResetClipping(g);
		}

		internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
		{
			double w = Width;
			w *= (w < 0 ? -spi.Width : spi.K);
			double h = Height;
			h *= (h < 0 ? -spi.Height : spi.K);
			// scaleFactor scales both the size and, through the k argument below, the corner
			// radii.
			w *= scaleFactor;
			h *= scaleFactor;
			if (w == 0 || h == 0)
				return null;

			GraphicsPath gp = CreateRectPath(w, h, spi.K * scaleFactor);

			Matrix matrix = new Matrix();
			matrix.Translate(GetCenterX(spi), GetCenterY(spi));
			matrix.Rotate((float)GaugeUtil.Mod360(RotateAngle));

			Region r = new Region(gp);
			r.Transform(matrix);

			gp.Dispose();
			matrix.Dispose();

			// The caller receives a new Region and is responsible for disposing it.
			return r;
		}

		/// <summary>
		/// Builds the outline in pixels with its centre at the origin: x runs from -w/2 to w/2 and
		/// y from -h/2 to h/2. Corner radii are logical values multiplied by k.
		/// </summary>
		private GraphicsPath CreateRectPath(double w, double h, double k)
		{
			double slantAngle = SlantAngle;
			double slantAngle2 = SlantAngle2;
			if (double.IsNaN(slantAngle2))
				slantAngle2 = slantAngle;

			double leftTop = LeftTop;
			if (double.IsNaN(leftTop))
				leftTop = CornerRadius;
			// The radius is scaled here, after the NaN fallback, so an inherited CornerRadius is
			// scaled exactly once.
			leftTop *= k;

			double rightTop = RightTop;
			if (double.IsNaN(rightTop))
				rightTop = CornerRadius;
			rightTop *= k;

			double leftBottom = LeftBottom;
			if (double.IsNaN(leftBottom))
				leftBottom = CornerRadius;
			leftBottom *= k;

			double rightBottom = RightBottom;
			if (double.IsNaN(rightBottom))
				rightBottom = CornerRadius;
			rightBottom *= k;

			double d, x, y, cx, cy, sx, sx2;

			double fw = w * 0.5;
			double fh = h * 0.5;

			GraphicsPath gp = new GraphicsPath();
			// In the axis-aligned case, each corner arc is a quarter circle in a 2r square.
			if (slantAngle == 0 && slantAngle2 == 0)
			{
				// Radii are clamped to half the shorter side. For example, w 100, h 40 and
				// CornerRadius 30 clamp every corner to 20, so opposite arcs meet but never
				// overlap.
				d = Math.Min(fw, fh);
				leftTop = Math.Min(leftTop, d);
				rightTop = Math.Min(rightTop, d);
				leftBottom = Math.Min(leftBottom, d);
				rightBottom = Math.Min(rightBottom, d);

				x = leftTop - fw;
				y = -fh;
				cx = fw - rightTop;
				cy = -fh;
				gp.AddLine((float)x, (float)y, (float)cx, (float)cy);
				if (rightTop > 0)
				{
					// GDI+ measures angles clockwise from the x-axis, so sweeping 90 degrees from
					// 270 runs from the top edge to the right edge.
					gp.AddArc((float)(fw - rightTop - rightTop), (float)(-fh), (float)(rightTop + rightTop), (float)(rightTop + rightTop), 270, 90);
					cx = fw;
					cy += rightTop;
				}

				x = fw;
				y = fh - rightBottom;
				gp.AddLine((float)cx, (float)cy, (float)x, (float)y);
				if (rightBottom > 0)
				{
					gp.AddArc((float)(fw - rightBottom - rightBottom), (float)(fh - rightBottom - rightBottom), (float)(rightBottom + rightBottom), (float)(rightBottom + rightBottom), 0, 90);
					x -= rightBottom;
					y = fh;
				}

				cx = leftBottom - fw;
				cy = fh;
				gp.AddLine((float)x, (float)y, (float)cx, (float)cy);
				if (leftBottom > 0)
				{
					gp.AddArc((float)(-fw), (float)(fh - leftBottom - leftBottom), (float)(leftBottom + leftBottom), (float)(leftBottom + leftBottom), 90, 90);
					cx = -fw;
					cy -= leftBottom;
				}

				x = -fw;
				y = leftTop - fh;
				gp.AddLine((float)cx, (float)cy, (float)x, (float)y);
				if (leftTop > 0)
					gp.AddArc((float)(-fw), (float)(-fh), (float)(leftTop + leftTop), (float)(leftTop + leftTop), 180, 90);
			}
			else
			{
				// In the slanted case the corners are bottom-left (x, y), top-left (cx, cy),
				// top-right (sx, cy) and bottom-right (sx2, y). Each starts at the plain
				// rectangle's corner.
				x = -fw;
				y = fh;

				cx = x;
				cy = -fh;

				sx = fw;
				sx2 = fw;

				slantAngle *= Math.PI / 180;
				slantAngle2 *= Math.PI / 180;

				double a1, a2;
				// A positive angle shifts the top-left corner right by tan(angle)*h, and a
				// negative one shifts the bottom-left corner right. The shift is capped at the
				// right side. a1 and a2 are the interior angles at bottom-left and top-left and
				// add up to pi. For example, h 100 at 45 degrees shifts the corner by 100, giving
				// a1 45 degrees and a2 135 degrees.
				if (slantAngle > 0)
				{
					cx += Math.Tan(slantAngle) * h;
					if (cx > sx)
						cx = sx;
					a1 = Math.PI * 0.5 - Math.Atan((cx - x) / h);
					a2 = Math.PI - a1;
				}
				else
				{
					x -= Math.Tan(slantAngle) * h;
					if (x > sx2)
						x = sx2;
					a2 = Math.PI * 0.5 - Math.Atan((x - cx) / h);
					a1 = Math.PI - a2;
				}

				double a3, a4;
				// A positive right angle pulls the bottom-right corner left, and a negative one
				// pushes the top-right corner right. Both are clamped so the right edge never
				// crosses the left one. When both angles are positive, the edges lean the same way
				// and form a parallelogram. a3 and a4 are the top-right and bottom-right interior
				// angles.
				if (slantAngle2 > 0)
				{
					sx2 -= Math.Tan(slantAngle2) * h;
					if (sx2 < x)
						sx2 = x;
					a4 = Math.PI * 0.5 + Math.Atan((sx - sx2) / h);
					a3 = Math.PI - a4;
				}
				else
				{
					sx += Math.Tan(slantAngle2) * h;
					if (sx < cx)
						sx = cx;
					a3 = Math.PI * 0.5 + Math.Atan((sx2 - sx) / h);
					a4 = Math.PI - a3;
				}

				// d is h squared, since y - cy equals h. wa1 through wa4 are half the lengths of
				// the left, top, right and bottom edges.
				d = (y - cy) * (y - cy);
				double wa1 = Math.Sqrt((cx - x) * (cx - x) + d) * 0.5;
				double wa2 = (sx - cx) * 0.5;
				double wa3 = Math.Sqrt((sx2 - sx) * (sx2 - sx) + d) * 0.5;
				double wa4 = (sx2 - x) * 0.5;

				// A circle of radius r fitted into a corner with interior angle a touches both
				// edges at r / tan(a/2) from the vertex. Capping r at tan(a/2) times the shorter
				// half-edge keeps that tangent point within half of each edge. Each k then becomes
				// the tangent distance, which equals r at 90 degrees.
				double k1 = Math.Tan(a1 * 0.5);
				d = k1 * Math.Min(wa1, wa4);
				if (leftBottom > d)
					leftBottom = d;
				k1 = leftBottom / k1;
				double k2 = Math.Tan(a2 * 0.5);
				d = k2 * Math.Min(wa1, wa2);
				if (leftTop > d)
					leftTop = d;
				k2 = leftTop / k2;
				double k3 = Math.Tan(a3 * 0.5);
				d = k3 * Math.Min(wa3, wa2);
				if (rightTop > d)
					rightTop = d;
				k3 = rightTop / k3;
				double k4 = Math.Tan(a4 * 0.5);
				d = k4 * Math.Min(wa3, wa4);
				if (rightBottom > d)
					rightBottom = d;
				k4 = rightBottom / k4;

				double
					x1 = x,
					y1 = y,
					x2 = cx,
					y2 = cy,
					x3 = sx,
					y3 = cy,
					x4 = sx2,
					y4 = y;

				// Each start or end point moves along its slanted edge by the tangent distance.
				// Each angle becomes its arc sweep, pi minus the interior angle, in degrees, so a
				// 45 degree corner sweeps 135 degrees.
				if (leftBottom > 0)
				{
					x1 += Math.Cos(a1) * k1;
					y1 -= Math.Sin(a1) * k1;
					a1 = (Math.PI - a1) * (180 / Math.PI);
				}

				if (leftTop > 0)
				{
					x2 += Math.Cos(a2) * k2;
					y2 += Math.Sin(a2) * k2;
					a2 = (Math.PI - a2) * (180 / Math.PI);
				}

				if (rightTop > 0)
				{
					x3 -= Math.Cos(a3) * k3;
					y3 += Math.Sin(a3) * k3;
					a3 = (Math.PI - a3) * (180 / Math.PI);
				}

				if (rightBottom > 0)
				{
					x4 -= Math.Cos(a4) * k4;
					y4 -= Math.Sin(a4) * k4;
					a4 = (Math.PI - a4) * (180 / Math.PI);
				}

				// The figure runs up the left edge, across the top, down the right edge and back
				// along the bottom. Each arc's 2r square touches the top edge at cy or the bottom
				// edge at y, so the last arc ends at the starting point.
				gp.AddLine((float)x1, (float)y1, (float)x2, (float)y2);
				if (leftTop > 0)
				{
					d = leftTop + leftTop;
					// This arc ends at 270 degrees, the top tangent point. The right-top arc below
					// starts at 270, and the bottom arcs end or start at 90.
					gp.AddArc((float)(cx + k2 - leftTop), (float)cy, (float)d, (float)d, (float)(270 - a2), (float)a2);
				}

				gp.AddLine((float)(cx + k2), (float)cy, (float)(sx - k3), (float)cy);
				if (rightTop > 0)
				{
					d = rightTop + rightTop;
					gp.AddArc((float)(sx - k3 - rightTop), (float)cy, (float)d, (float)d, 270, (float)a3);
				}

				gp.AddLine((float)x3, (float)y3, (float)x4, (float)y4);
				if (rightBottom > 0)
				{
					d = rightBottom + rightBottom;
					gp.AddArc((float)(sx2 - k4 - rightBottom), (float)(y - d), (float)d, (float)d, (float)(90 - a4), (float)a4);
				}

				// The bottom edge is drawn right to left between the two bottom tangent points,
				// which sit k4 and k1 in from the corners.
				gp.AddLine((float)(sx2 - k4), (float)y, (float)(x + k1), (float)y);
				if (leftBottom > 0)
				{
					d = leftBottom + leftBottom;
					gp.AddArc((float)(x + k1 - leftBottom), (float)(y - d), (float)d, (float)d, 90, (float)a1);
				}
			}

			return gp;
		}
	}
}
