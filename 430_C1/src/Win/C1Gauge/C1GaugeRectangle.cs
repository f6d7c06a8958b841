/*
 * Defines a gauge shape drawn as a rectangle that can be rotated about its center, slanted on its
 * left and right sides into a trapezoid, and rounded at each corner. Every setter rejects
 * out-of-range input, leaving the old value, and calls NotifyOwner only when the stored value
 * changes. XML load and save and CopySettingsFrom move the same ten fields. DrawShape and
 * GetRegion both resolve the on-screen size, build an origin-centered outline with GeneratePath,
 * then translate it to the shape's screen position and rotate it; DrawShape also fills it, strokes
 * it, and exports a hit region.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Xml;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a shape in the form of a (slantered) rectangle with optional corner rounding.
	/// </summary>
	public class C1GaugeRectangle : C1GaugeFilledShape
	{
		/// <summary>
		/// A negative size is a fraction of the layout box, so the default of -1 means the full box
		/// width.
		/// </summary>
		private double _width = -1.0;
		private double _height = -1.0;
		private double _slantAngle = 0;
		/// <summary>
		/// NaN means the right side uses SlantAngle, so both sides slant alike.
		/// </summary>
		private double _slantAngle2 = double.NaN;
		private double _cornerRadius = 0;
		private double _rotateAngle = 0;
		/// <summary>
		/// NaN in any of the four corner radii means that corner falls back to CornerRadius.
		/// </summary>
		private double _leftTop = double.NaN;
		private double _leftBottom = double.NaN;
		private double _rightTop = double.NaN;
		private double _rightBottom = double.NaN;

		/// <summary>
		/// Creates a new instance of the C1GaugeRectangle class.
		/// </summary>
		public C1GaugeRectangle()
			: base()
		{
		}

		/// <summary>
		/// Returns the name of the XML node corresponding to this object.
		/// </summary>
		/// <returns>A string containing the node name.</returns>
		internal override string GetXmlNodeName()
		{
			return "rectangle";
		}

		/// <summary>
		/// Loads XML attributes to this shape instance.
		/// </summary>
		/// <param name="node">The XML node containing attribute values.</param>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// Values go through the property setters, so out-of-range attribute values are ignored
			// and the current value stays.
			this.Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", -1d);
			this.Height = GaugeXmlHelper.ReadDoubleAttribute(node, "height", -1d);
			this.SlantAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "slantAngle", 0d);
			this.SlantAngle2 = GaugeXmlHelper.ReadDoubleAttribute(node, "slantAngle2", double.NaN);
			this.CornerRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "cornerRadius", 0d);
			this.RotateAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "rotateAngle", 0d);
			this.LeftTop = GaugeXmlHelper.ReadDoubleAttribute(node, "leftTop", double.NaN);
			this.LeftBottom = GaugeXmlHelper.ReadDoubleAttribute(node, "leftBottom", double.NaN);
			this.RightTop = GaugeXmlHelper.ReadDoubleAttribute(node, "rightTop", double.NaN);
			this.RightBottom = GaugeXmlHelper.ReadDoubleAttribute(node, "rightBottom", double.NaN);
		}

		/// <summary>
		/// Saves this shape's attributes to the XML writer.
		/// </summary>
		/// <param name="writer">A writer that provides a non-cached forward-only way of saving XML data.</param>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			// The default arguments match both the field initializers and the defaults used in
			// LoadAttributes, so a saved shape reloads to the same state.
			GaugeXmlHelper.WriteDoubleAttribute(writer, "width", this.Width, -1d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "height", this.Height, -1d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "slantAngle", this.SlantAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "slantAngle2", this.SlantAngle2, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "cornerRadius", this.CornerRadius, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "rotateAngle", this.RotateAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "leftTop", this.LeftTop, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "leftBottom", this.LeftBottom, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "rightTop", this.RightTop, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "rightBottom", this.RightBottom, double.NaN);
		}

		/// <summary>
		/// Creates an instance of this shape.
		/// </summary>
		/// <returns>A new instance of this shape.</returns>
		internal override C1GaugeBaseShape CreateInstance()
		{
			return new C1GaugeRectangle();
		}

		/// <summary>
		/// Copies the settings from the specified shape to this shape.
		/// </summary>
		/// <param name="shape">The shape to copy the settings from.</param>
		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			// The cast throws if the source is not a C1GaugeRectangle. Fields are assigned
			// directly, so no validation or NotifyOwner call happens here.
			C1GaugeRectangle src = (C1GaugeRectangle)shape;
			_width = src._width;
			_height = src._height;
			_slantAngle = src._slantAngle;
			_slantAngle2 = src._slantAngle2;
			_cornerRadius = src._cornerRadius;
			_rotateAngle = src._rotateAngle;
			_leftTop = src._leftTop;
			_leftBottom = src._leftBottom;
			_rightTop = src._rightTop;
			_rightBottom = src._rightBottom;
		}

		#region Public properties

		/// <summary>
		/// Specifies the logical (positive) or fraction-based (negative) width of the rectangle.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.Width", "Specifies the logical (positive) or fraction-based (negative) width of the rectangle."),
        DefaultValue(-1.0)
        ]
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				// NaN is compared separately because NaN is unequal to everything, so the equality
				// test alone would let it through. Zero is accepted, but DrawShape then draws
				// nothing.
				if (_width != value && !double.IsNaN(value))
				{
					_width = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the logical (positive) or fraction-based (negative) height of the rectangle.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.Height", "Specifies the logical (positive) or fraction-based (negative) height of the rectangle."),
        DefaultValue(-1.0)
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
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the slant angle of the left side (or both sides).
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.SlantAngle", "Specifies the slant angle of the left side (or both sides)."),
        DefaultValue(0.0)
        ]
		public double SlantAngle
		{
			get
			{
				return _slantAngle;
			}
			set
			{
				// The open range keeps the tangent used in GeneratePath finite. NaN fails both
				// comparisons and is therefore rejected.
				if (_slantAngle != value && value > -90 && value < 90)
				{
					_slantAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the slant angle of the right side.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.SlantAngle2", "Specifies the slant angle of the right side."),
        DefaultValue(double.NaN)
        ]
		public double SlantAngle2
		{
			get
			{
				return _slantAngle2;
			}
			set
			{
				// Unlike SlantAngle, NaN is allowed here and means "same as SlantAngle".
				if (_slantAngle2 != value && (double.IsNaN(value) || (value > -90 && value < 90)))
				{
					_slantAngle2 = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the default radius for the rectangle corners.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.CornerRadius", "Specifies the default radius for the rectangle corners."),
        DefaultValue(0.0)
        ]
		public double CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				// Rejects negatives, and also NaN, because NaN fails the comparison.
				if (_cornerRadius != value && value >= 0)
				{
					_cornerRadius = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the rotation angle (pivot point is at the center of the rectangle).
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.RotateAngle", "Specifies the rotation angle (pivot point is at the center of the rectangle)."),
        DefaultValue(0.0)
        ]
		public double RotateAngle
		{
			get
			{
				return _rotateAngle;
			}
			set
			{
				// Any non-NaN angle is stored as given; it is normalized only when drawing.
				if (_rotateAngle != value && !double.IsNaN(value))
				{
					_rotateAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the radius for the left top corner.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.LeftTop", "Specifies the radius for the left top corner."),
        DefaultValue(double.NaN)
        ]
		public double LeftTop
		{
			get
			{
				return _leftTop;
			}
			set
			{
				// Accepts NaN, meaning "use CornerRadius", or any non-negative radius.
				if (_leftTop != value && (double.IsNaN(value) || value >= 0))
				{
					_leftTop = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the radius for the left bottom corner.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.LeftBottom", "Specifies the radius for the left bottom corner."),
        DefaultValue(double.NaN)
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
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the radius for the right top corner.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.RightTop", "Specifies the radius for the right top corner."),
        DefaultValue(double.NaN)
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
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the radius for the right bottom corner.
		/// </summary>
		[
        C1Category("Layout"),
        C1Description("C1GaugeRectangle.RightBottom", "Specifies the radius for the right bottom corner."),
        DefaultValue(double.NaN)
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
					NotifyOwner();
				}
			}
		}

		#endregion

		/// <summary>
		/// Draws the shape with its center at the shape's screen point, then records the drawn
		/// outline for hit testing when allowed.
		/// </summary>
		internal override void DrawShape(Graphics g, LayoutBox spi)
		{
			double w = this.Width;
			// Positive sizes are logical units times the scale, and negative ones are fractions of
			// the box. For example, Width 40 with scale 2 gives 80, and Width -0.5 with a box
			// width of 200 gives 100.
			w *= (w < 0) ? -spi.width : spi.scale;
			double h = this.Height;
			h *= (h < 0) ? -spi.height : spi.scale;
			// A zero dimension skips drawing, the hit region and the overlay.
			if (w == 0 || h == 0)
				return;
			this.RenderTo(g);
			// The path is in local coordinates centered on the origin, so the transforms below
			// position and rotate it.
			GraphicsPath path = this.GeneratePath(w, h, spi.scale);
			float centerX = this.GetScreenX(spi);
			float centerY = this.GetScreenY(spi);
			float angle = (float)GaugeUtils.NormalizeAngle(this.RotateAngle);
			// Translating before rotating makes the rotation pivot on the rectangle's center.
			g.TranslateTransform(centerX, centerY);
			g.RotateTransform(angle);
			// The brush bounds are the unrotated box around the origin, so gradients turn together
			// with the shape.
			GaugeRect b = new GaugeRect(-w * 0.5, -h * 0.5, w, h);
			Brush fillBrush = this.Filling.CreateBrush(b);
			if (fillBrush != null)
			{
				g.FillPath(fillBrush, path);
				fillBrush.Dispose();
			}
			Pen pen = this.Border.CreatePen(spi.scale);
			if (pen != null)
			{
				g.DrawPath(pen, path);
				pen.Dispose();
			}
			// Resets the transform so the hit region and overlay are not drawn in the rotated
			// space.
			g.ResetTransform();
			if (this.CanHitTest())
			{
				// The graphics transform was reset, so the same translate-then-rotate is rebuilt
				// as a Matrix to map the local path onto screen coordinates.
				Matrix xform = new Matrix();
				xform.Translate(centerX, centerY);
				xform.Rotate(angle);
				Region rgn = new Region(path);
				rgn.Transform(xform);
				xform.Dispose();
				HitRegion ctx = new HitRegion(this);
				ctx.Union(rgn);
				rgn.Dispose();
				// Only the part of the shape inside the current clip counts for hit testing.
				ctx.Intersect(g.Clip);
				this.ExportTo(ctx);
			}
			path.Dispose();
			this.DrawOverlay(g);
		}

		/// <summary>
		/// Builds the same screen-space outline as DrawShape, further scaled by scaleFactor (radii
		/// included). Returns null for a zero size; otherwise the caller owns the returned Region.
		/// </summary>
		internal override Region GetRegion(LayoutBox spi, double scaleFactor)
		{
			double w = this.Width;
			w *= (w < 0) ? -spi.width : spi.scale;
			double h = this.Height;
			h *= (h < 0) ? -spi.height : spi.scale;
			w *= scaleFactor;
			h *= scaleFactor;
			if (w == 0 || h == 0)
				return null;
			GraphicsPath path = this.GeneratePath(w, h, spi.scale * scaleFactor);
			Matrix xform = new Matrix();
			xform.Translate(this.GetScreenX(spi), this.GetScreenY(spi));
			xform.Rotate((float)GaugeUtils.NormalizeAngle(this.RotateAngle));
			Region rgn = new Region(path);
			rgn.Transform(xform);
			path.Dispose();
			xform.Dispose();
			return rgn;
		}

		/// <summary>
		/// Builds a clockwise outline in y-down coordinates centered on the origin from w by h,
		/// with corner radii given in logical units and multiplied by scale.
		/// </summary>
		private GraphicsPath GeneratePath(double w, double h, double scale)
		{
			double slantLeft = this.SlantAngle;
			double slantRight = this.SlantAngle2;
			if (double.IsNaN(slantRight))
				slantRight = slantLeft;
			double radLT = this.LeftTop;
			if (double.IsNaN(radLT))
				radLT = this.CornerRadius;
			radLT *= scale;
			double radRT = this.RightTop;
			if (double.IsNaN(radRT))
				radRT = this.CornerRadius;
			radRT *= scale;
			double radLB = this.LeftBottom;
			if (double.IsNaN(radLB))
				radLB = this.CornerRadius;
			radLB *= scale;
			double radRB = this.RightBottom;
			if (double.IsNaN(radRB))
				radRB = this.CornerRadius;
			radRB *= scale;

			GraphicsPath path = new GraphicsPath();
			double w2 = w * 0.5;
			double h2 = h * 0.5;

			// Without slant, all corners are right angles, so each radius is capped at half the
			// shorter side. For example, w=100, h=40 and radius 30 gives 20.
			if (slantLeft == 0 && slantRight == 0)
			{
				// simplified paths for non-slant cases
				double minrad = Math.Min(w2, h2);
				radLT = Math.Min(radLT, minrad);
				radRT = Math.Min(radRT, minrad);
				radLB = Math.Min(radLB, minrad);
				radRB = Math.Min(radRB, minrad);
				// Starts on the top edge just after the top-left arc and walks clockwise, with
				// each arc inserted between straight edges.
				double x = radLT - w2;
				double y = -h2;
				double x2 = w2 - radRT;
				double y2 = y;
				path.AddLine((float)x, (float)y, (float)x2, (float)y2);
				if (radRT > 0)
				{
					// The arc's bounding square sits in the top-right corner and sweeps from 270°
					// (top) to 0° (right), ending where the right edge begins.
					path.AddArc((float)(w2 - radRT - radRT), (float)(-h2), (float)(radRT + radRT), (float)(radRT + radRT), 270, 90);
					x2 = w2;
					y2 += radRT;
				}
				x = w2;
				y = h2 - radRB;
				path.AddLine((float)x2, (float)y2, (float)x, (float)y);
				if (radRB > 0)
				{
					path.AddArc((float)(w2 - radRB - radRB), (float)(h2 - radRB - radRB), (float)(radRB + radRB), (float)(radRB + radRB), 0, 90);
					x -= radRB;
					y = h2;
				}
				// The bottom edge runs right to left and ends where the bottom-left arc starts.
				x2 = radLB - w2;
				y2 = h2;
				path.AddLine((float)x, (float)y, (float)x2, (float)y2);
				if (radLB > 0)
				{
					path.AddArc((float)(-w2), (float)(h2 - radLB - radLB), (float)(radLB + radLB), (float)(radLB + radLB), 90, 90);
					x2 = -w2;
					y2 -= radLB;
				}
				x = -w2;
				y = radLT - h2;
				path.AddLine((float)x2, (float)y2, (float)x, (float)y);
				// The final arc ends at the starting point, so the outline is closed without a
				// separate close call.
				if (radLT > 0)
					path.AddArc((float)(-w2), (float)(-h2), (float)(radLT + radLT), (float)(radLT + radLT), 180, 90);
			}
			else
			{
				// Begins from the unslanted corners. The top and bottom y values stay fixed, and
				// only corner x positions move.
				double leftBottom_x = -w2;
				double leftBottom_y = h2;
				double leftTop_x = leftBottom_x;
				double leftTop_y = -h2;
				double rightTop_x = w2;
				double rightBottom_x = w2;
				slantLeft *= Math.PI / 180;
				slantRight *= Math.PI / 180;

				// determine the corrected sides positions
				double angleLB, angleLT;
				// A positive left slant moves the top-left corner right by tan(angle)·h, capped at
				// the top-right corner. With h=40 and 45°, it moves 40 units; the bottom-left
				// interior angle becomes 45° and the top-left becomes 135°.
				if (slantLeft > 0)
				{
					leftTop_x += Math.Tan(slantLeft) * h;
					if (leftTop_x > rightTop_x)
						leftTop_x = rightTop_x;
					angleLB = Math.PI / 2 - Math.Atan((leftTop_x - leftBottom_x) / h);
					angleLT = Math.PI - angleLB;
				}
				else
				{
					// A negative slant has a negative tangent, so subtracting moves the
					// bottom-left corner right instead, with the obtuse angle at the bottom.
					leftBottom_x -= Math.Tan(slantLeft) * h;
					if (leftBottom_x > rightBottom_x)
						leftBottom_x = rightBottom_x;
					angleLT = Math.PI / 2 - Math.Atan((leftBottom_x - leftTop_x) / h);
					angleLB = Math.PI - angleLT;
				}
				double angleRT, angleRB;
				// A positive right slant pulls the bottom-right corner left. Its clamp uses the
				// already-resolved left corners, so the left side must be computed first.
				if (slantRight > 0)
				{
					rightBottom_x -= Math.Tan(slantRight) * h;
					if (rightBottom_x < leftBottom_x)
						rightBottom_x = leftBottom_x;
					angleRB = Math.PI / 2 + Math.Atan((rightTop_x - rightBottom_x) / h);
					angleRT = Math.PI - angleRB;
				}
				else
				{
					rightTop_x += Math.Tan(slantRight) * h;
					if (rightTop_x < leftTop_x)
						rightTop_x = leftTop_x;
					angleRT = Math.PI / 2 + Math.Atan((rightBottom_x - rightTop_x) / h);
					angleRB = Math.PI - angleRT;
				}

				// diff is h², so each slanted side length is computed from its horizontal offset
				// and h. All four lengths are halved, so two adjacent corners never share more
				// than one side.
				double diff = (leftBottom_y - leftTop_y) * (leftBottom_y - leftTop_y);
				double leftSideLength = Math.Sqrt((leftTop_x - leftBottom_x) * (leftTop_x - leftBottom_x) + diff) * 0.5;
				double topSideLength = (rightTop_x - leftTop_x) * 0.5;
				double rightSideLength = Math.Sqrt((rightBottom_x - rightTop_x) * (rightBottom_x - rightTop_x) + diff) * 0.5;
				double bottomSideLength = (rightBottom_x - leftBottom_x) * 0.5;

				// check the values of "radii" parameter
				double maxLBradius = Math.Tan(angleLB * 0.5) * Math.Min(leftSideLength, bottomSideLength);
				if (radLB > maxLBradius)
					radLB = maxLBradius;
				double dx_LB = radLB / Math.Tan(angleLB * 0.5);

				double maxLTradius = Math.Tan(angleLT * 0.5) * Math.Min(leftSideLength, topSideLength);
				if (radLT > maxLTradius)
					radLT = maxLTradius;
				double dx_LT = radLT / Math.Tan(angleLT * 0.5);

				double maxRTradius = Math.Tan(angleRT * 0.5) * Math.Min(rightSideLength, topSideLength);
				if (radRT > maxRTradius)
					radRT = maxRTradius;
				double dx_RT = radRT / Math.Tan(angleRT * 0.5);

				double maxRBradius = Math.Tan(angleRB * 0.5) * Math.Min(rightSideLength, bottomSideLength);
				if (radRB > maxRBradius)
					radRB = maxRBradius;
				double dx_RB = radRB / Math.Tan(angleRB * 0.5);

				// These four points start at the corners and are moved below to where each arc
				// meets the slanted sides.
				double x = leftBottom_x;
				double y = leftBottom_y;
				double x2 = leftTop_x;
				double y2 = leftTop_y;
				double x3 = rightTop_x;
				double y3 = leftTop_y;
				double x4 = rightBottom_x;
				double y4 = leftBottom_y;

				if (radLB > 0)
				{
					// Moves up the left side from the bottom corner by the tangent distance. The
					// interior angle is then replaced by its supplement in degrees, which is the
					// arc sweep; for example, 45° interior gives a 135° sweep.
					x += Math.Cos(angleLB) * dx_LB;
					y -= Math.Sin(angleLB) * dx_LB;
					angleLB = (Math.PI - angleLB) * (180 / Math.PI);
				}
				if (radLT > 0)
				{
					x2 += Math.Cos(angleLT) * dx_LT;
					y2 += Math.Sin(angleLT) * dx_LT;
					angleLT = (Math.PI - angleLT) * (180 / Math.PI);
				}
				if (radRT > 0)
				{
					x3 -= Math.Cos(angleRT) * dx_RT;
					y3 += Math.Sin(angleRT) * dx_RT;
					angleRT = (Math.PI - angleRT) * (180 / Math.PI);
				}
				if (radRB > 0)
				{
					x4 -= Math.Cos(angleRB) * dx_RB;
					y4 -= Math.Sin(angleRB) * dx_RB;
					angleRB = (Math.PI - angleRB) * (180 / Math.PI);
				}

				// generate the path
				path.AddLine((float)x, (float)y, (float)x2, (float)y2);
				if (radLT > 0)
				{
					diff = radLT + radLT;
					// The top-left circle touches the top edge, so its bounding square starts at
					// leftTop_y, and its center x is the top tangent point. The sweep ends at 270°
					// (straight up).
					path.AddArc((float)(leftTop_x + dx_LT - radLT), (float)leftTop_y, (float)diff, (float)diff, (float)(270 - angleLT), (float)angleLT);
				}
				// The top edge runs between the two top tangent points.
				path.AddLine((float)(leftTop_x + dx_LT), (float)leftTop_y, (float)(rightTop_x - dx_RT), (float)leftTop_y);
				if (radRT > 0)
				{
					diff = radRT + radRT;
					// The top-right arc starts at 270° at the top tangent point and turns
					// clockwise onto the right side.
					path.AddArc((float)(rightTop_x - dx_RT - radRT), (float)leftTop_y, (float)diff, (float)diff, 270, (float)angleRT);
				}
				path.AddLine((float)x3, (float)y3, (float)x4, (float)y4);
				if (radRB > 0)
				{
					diff = radRB + radRB;
					// The bottom-right circle touches the bottom edge, so its square ends at
					// leftBottom_y, and its sweep ends at 90° (straight down).
					path.AddArc((float)(rightBottom_x - dx_RB - radRB), (float)(leftBottom_y - diff), (float)diff, (float)diff, (float)(90 - angleRB), (float)angleRB);
				}
				path.AddLine((float)(rightBottom_x - dx_RB), (float)leftBottom_y, (float)(leftBottom_x + dx_LB), (float)leftBottom_y);
				if (radLB > 0)
				{
					diff = radLB + radLB;
					// The last arc starts at the bottom tangent point and ends at (x, y), where
					// the first left-side line began.
					path.AddArc((float)(leftBottom_x + dx_LB - radLB), (float)(leftBottom_y - diff), (float)diff, (float)diff, 90, (float)angleLB);
				}
			}

			// The caller owns the returned path and must dispose it.
			return path;
		}
	}
}
