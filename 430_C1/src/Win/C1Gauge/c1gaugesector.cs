/*
 * Builds and draws a gauge sector: a wedge whose straight sides run parallel to the start and end
 * rays, pushed outward by the hub radius, with an outer arc, optional rounded corners, and an
 * inner edge that is either a cut-out hole or a round hub. DrawShape and GetRegion both scale the
 * logical radii by the layout scale and turn StartAngle so that 0 points up. Both then hand the
 * values to DrawPath, which builds the outline around the origin; the result is translated to the
 * shape's screen position. The property setters validate input and call NotifyOwner only when a
 * value really changes. LoadAttributes, SaveAttributes and CopySettingsFrom move these same seven
 * values to and from XML or another sector.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace C1.Win.C1Gauge 
{
    /// <summary>
    /// Represents a sector shape for a <see cref="C1Gauge"/> control.
    /// </summary>
	public class C1GaugeSector : C1GaugeFilledShape
	{
		/// <summary>
		/// Factor for turning radians into degrees, because GraphicsPath.AddArc takes its start and
		/// sweep angles in degrees.
		/// </summary>
		const double RadToDeg = 57.29577951308232;

		// initializing fields to values required by default
		double outerRadius = 100;
		double centerRadius = 10;
		double innerOffset;
		/// <summary>
		/// A negative inner radius makes DrawPath treat the inner circle as a round hub enclosing
		/// the origin rather than a hole, so the default -20 gives a hub of radius 20.
		/// </summary>
		double innerRadius = -20;
		double cornerRadius;
		double startAngle;
		double sweepAngle = 45;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeSector"/> class.
        /// </summary>
        public C1GaugeSector()
        {
        }
		internal override string GetXmlNodeName()
		{
			return "sector";
		}
		/// <summary>
		/// Values pass through the property setters, so a rejected value (for example a negative
		/// outerRadius) leaves the current field unchanged instead of taking the fallback default.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			// load own attributes
			OuterRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "outerRadius", 100);
			CenterRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "centerRadius", 10);
			InnerOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "innerOffset", 0);
			InnerRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "innerRadius", -20);
			CornerRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "cornerRadius", 0);
			StartAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "startAngle", 0);
			SweepAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "sweepAngle", 45);
		}
		/// <summary>
		/// Each attribute is written with the same default that LoadAttributes falls back to, so a
		/// save followed by a load restores identical values.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			// save own attributes
			GaugeXmlHelper.WriteDoubleAttribute(writer, "outerRadius", OuterRadius, 100);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "centerRadius", CenterRadius, 10);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "innerOffset", InnerOffset, 0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "innerRadius", InnerRadius, -20);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "cornerRadius", CornerRadius, 0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startAngle", StartAngle, 0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "sweepAngle", SweepAngle, 45);
		}
		internal override C1GaugeBaseShape CreateInstance()
		{
			return new C1GaugeSector();
		}
		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom (shape);

			// The explicit cast throws InvalidCastException if the source is a different shape
			// type. The fields are then assigned directly, skipping setter validation and
			// NotifyOwner.
			C1GaugeSector sector = (C1GaugeSector)shape;

			// copy local fields
			outerRadius = sector.outerRadius;
			centerRadius = sector.centerRadius;
			innerOffset = sector.innerOffset;
			innerRadius = sector.innerRadius;
			cornerRadius = sector.cornerRadius;
			startAngle = sector.startAngle;
			sweepAngle = sector.sweepAngle;
		}

        /// <summary>
        /// Gets or sets the logical outer radius of the sector.
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.OuterRadius", "Specifies the logical outer radius of the sector."), System.ComponentModel.DefaultValue(100.0)]
		public double OuterRadius
		{
			get 
			{
				return outerRadius;
			}
			// Negative values are ignored, and so is NaN, since NaN >= 0 is false. Assigning the
			// current value does not notify the owner.
			set 
			{
				if (outerRadius != value && value >= 0)
				{
					outerRadius = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Gets or sets the logical radius of the sector center.
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.CenterRadius", "Specifies the logical radius of the sector center."), System.ComponentModel.DefaultValue(10.0)]
		public double CenterRadius
		{
			get 
			{
				return centerRadius;
			}
			// Same rules as OuterRadius. DrawShape draws nothing once the scaled outer radius no
			// longer exceeds this hub radius.
			set 
			{
				if (centerRadius != value && value >= 0)
				{
					centerRadius = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Gets or sets the logical offset of the inner circle (if the SweepAngle is less than 180 degrees).
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.InnerOffset", "Specifies the logical offset of the inner circle (if the SweepAngle is less than 180 degrees)."), System.ComponentModel.DefaultValue(0.0)]
		public double InnerOffset
		{
			get 
			{
				return innerOffset;
			}
			// Any value except NaN is accepted. DrawPath uses it only for sweeps under 180
			// degrees; otherwise the inner circle stays centred on the origin.
			set 
			{
				if (innerOffset != value && !Double.IsNaN(value))
				{
					innerOffset = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Gets or sets the logical inner radius of the sector.
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.InnerRadius", "Specifies the logical inner radius of the sector."), System.ComponentModel.DefaultValue(-20.0)]
		public double InnerRadius
		{
			get 
			{
				return innerRadius;
			}
			// Only NaN is rejected. The sign is meaningful: positive cuts a hole, negative draws a
			// round hub of the absolute radius.
			set 
			{
				if (innerRadius != value && !Double.IsNaN(value))
				{
					innerRadius = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Gets or sets the radius for the sector corners.
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.CornerRadius", "Specifies the radius for the sector corners."), System.ComponentModel.DefaultValue(0.0)]
		public double CornerRadius
		{
			get 
			{
				return cornerRadius;
			}
			// Only the sign is checked here. DrawPath later shrinks the radius to whatever fits
			// the actual sector geometry.
			set 
			{
				if (cornerRadius != value && value >= 0)
				{
					cornerRadius = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Gets or sets the start angle for the C1GaugeSector. 0 is the topmost point of the circumference.
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.StartAngle", "Start angle for the C1GaugeSector. 0 is the topmost point of the circumference."), System.ComponentModel.DefaultValue(0.0)]
		public double StartAngle
		{
			get 
			{
				return startAngle;
			}
			// Measured in degrees. DrawShape and GetRegion add 270 before drawing.
			set 
			{
				if (startAngle != value && !Double.IsNaN(value))
				{
					startAngle = value;
					NotifyOwner();
				}
			}
		}

        /// <summary>
        /// Gets or sets the sweep angle for the C1GaugeSector.
        /// </summary>
        [Localization.C1Category("Layout"), Localization.C1Description("C1GaugeSector.SweepAngle", "Sweep angle for the C1GaugeSector."), System.ComponentModel.DefaultValue(45.0)]
		public double SweepAngle
		{
			get 
			{
				return sweepAngle;
			}
			// Only the open range -360 to 360 is accepted, so a full 360 is rejected. NaN fails
			// both comparisons. DrawPath turns a negative sweep into an equivalent positive one.
			set 
			{
				if (sweepAngle != value && value > -360 && value < 360)
				{
					sweepAngle = value;
					NotifyOwner();
				}
			}
		}

		internal override void DrawShape(Graphics g, LayoutBox spi)
		{
			double newR = OuterRadius * spi.scale;
			double smallR = CenterRadius * spi.scale;
			// Returning here skips RenderTo, the fill, the border, the hit region and the overlay,
			// so such a sector is invisible and cannot be hit.
			if (newR <= smallR)
				return;
			double newX = InnerOffset * spi.scale;
			double smallX = InnerRadius * spi.scale;

			// GDI+ measures angles clockwise from the positive x axis with y pointing down, so
			// StartAngle 0 becomes 270 degrees, which points straight up.
			double newA = StartAngle + 270;
			double newB = SweepAngle;

			double newY = CornerRadius * spi.scale;

			RenderTo(g);
			// The path is built around the origin at the sector's centre; the translation below
			// moves it to the device position.
			GraphicsPath path = DrawPath(newA, newB, newX, smallX, newR, smallR, newY);
			float deviceX = GetScreenX(spi);
			float deviceY = GetScreenY(spi);
			g.TranslateTransform(deviceX, deviceY);
			// The brush spans the whole outer circle's bounding square, so a gradient covers the
			// full diameter whatever the sweep.
			GaugeRect newRect = new GaugeRect(-newR, -newR, newR * 2, newR * 2);
			Brush fillingBrush = Filling.CreateBrush(newRect);
			if (fillingBrush != null)
			{
				g.FillPath(fillingBrush, path);
				fillingBrush.Dispose();
			}
			Pen borderPen = Border.CreatePen(spi.scale);
			if (borderPen != null)
			{
				g.DrawPath(borderPen, path);
				borderPen.Dispose();
			}
			// The world transform is back to identity from here on, which is why the hit region
			// below applies the same translation through its own Matrix.
			g.ResetTransform();
			if (CanHitTest())
			{
				// Only the part of the outline inside the current clip becomes hittable; the path
				// stays alive until the region has been made from it.
				Matrix m = new Matrix();
				m.Translate(deviceX, deviceY);
				Region rgn = new Region(path);
				rgn.Transform(m);
				m.Dispose();
				HitRegion hitRegion = new HitRegion(this);
				hitRegion.Union(rgn);
				rgn.Dispose();
				hitRegion.Intersect(g.Clip);
				ExportTo(hitRegion);
			}
			path.Dispose();
			DrawOverlay(g);
		}
		/// <summary>
		/// Uses the same geometry as DrawShape, with the extra scaleFactor multiplied into the
		/// scale. It returns null when nothing would be drawn, and otherwise a new Region in device
		/// coordinates.
		/// </summary>
		internal override Region GetRegion(LayoutBox spi, double scaleFactor)
		{
			double s = spi.scale * scaleFactor;
			double newR = OuterRadius * s;
			double smallR = CenterRadius * s;
			if (newR <= smallR)
				return null;
			double newX = InnerOffset * s;
			double smallX = InnerRadius * s;

			double newA = StartAngle + 270;

			double newB = SweepAngle;
			
			double newY = CornerRadius * s;

			GraphicsPath path = DrawPath(newA, newB, newX, smallX, newR, smallR, newY);
			Region region = new Region(path);
			region.Translate(GetScreenX(spi), GetScreenY(spi));
			path.Dispose();
			return region;
		}

		/// <summary>
		/// Builds the outline with the origin as the sector's centre; all radii are already scaled
		/// and all angles are in degrees. When there is no offset, or when the shifted inner circle
		/// fails the fit tests, control reaches the general outline that begins below the offset
		/// block.
		/// </summary>
		GraphicsPath DrawPath(double start, double sweep, double offset, double inner,
			double outer, double center, double corner)
		{
			GraphicsPath gf = new GraphicsPath();
			// A negative sweep is mirrored into a positive one that covers the same wedge. For
			// example, start 270 and sweep -45 become start 225 and sweep 45.
			if (sweep < 0)
			{
				start += sweep;
				sweep = Math.Abs(sweep);
			}

			start *= 0.01745329251994329576923690768489;
			sweep *= 0.01745329251994329576923690768489;
			double dist;

			// angle0 is the end angle in radians. The side from the start ray lies on one side of
			// the wedge and the side from angle0 on the other.
			double angle0 = start + sweep;
			double angle1;
			double ang;
			double ang1;
			double aux;

			// l3 and l4 give the bounding square of the outer circle used by every outer arc.
			float l3 = (float)-outer;
			float l4 = (float)(outer + outer);

			double x0;
			double y0;
			double x1;
			double y1;
			double x2;
			double y2;
			double x3;
			double y3;
			double d0;
			double d1;
			double d2;
			double d3;

			bool haveCenter;
			bool b2;

			float gpx;
			float gpy;
			float gps;
			float gpa;

			double ang2;

			double rot;

			// This is the angle by which a side, shifted sideways by the hub radius, overshoots
			// its ray where it meets the outer circle. With center 10 and outer 100 it is
			// asin(0.1), about 5.74 degrees. Both callers have already made sure center is below
			// outer.
			dist = Math.Asin(center / outer);

			bool inside = false;

			if (inner < 0)
			{
				inner = Math.Abs(inner);
				inside = true;
			}

			// Offset shifts the inner circle along the sector's bisector; newA is the bisector
			// direction and newB the half sweep.
			if (offset != 0 && sweep < Math.PI)
			{
				double newB = sweep * 0.5;
				double newA = start + newB;

				angle1 = Math.Cos(newA);
				ang = Math.Sin(newA);
				// (cx, cy) is the shifted inner circle's centre. x0,y0 is the outer point on the
				// bisector, and x3,y3 is where the inner circle meets the bisector: on the outward
				// side for a hole, or on the origin side for a hub.
				double cx = angle1 * offset;
				double cy = ang * offset;
				x0 = angle1 * outer;
				y0 = ang * outer;
				if (inside)
				{
					angle1 = -angle1;
					ang = -ang;
				}
				x3 = angle1 * inner + cx;
				y3 = ang * inner + cy;
				angle1 = Math.Sqrt((x3 - x0) * (x3 - x0) + (y3 - y0) * (y3 - y0)) * 0.5;
				// Corners are kept strictly below half the bisector distance between the outer
				// circle and the inner circle.
				if (corner >= angle1)
					corner = angle1 - 1e-11;

				gpx = (float)(cx - inner);
				gpy = (float)(cy - inner);
				gps = (float)(inner + inner);

				haveCenter = true;

				// A near-zero sweep gives a straight bar of width 2*center. haveCenter becomes
				// false when the inner circle is narrower than the bar, or when it reaches past
				// where the bar's edges meet the outer circle.
				if (sweep < 1e-11)
				{
					if (inner < center)
						haveCenter = false;
					else
					{
						angle1 = Math.Sqrt(inner * inner - center * center);
						if (!inside)
							angle1 = offset + angle1;
						else
							angle1 = offset - angle1;
						if (angle1 > Math.Cos(newB + dist) * outer)
							haveCenter = false;
					}

					if (haveCenter)
					{
						// In the bar case a corner cannot reach the bar's half-width.
						if (corner >= center)
							corner = center - 1e-11;
						if (corner < 0)
							corner = 0;
						gpa = (float)(corner + corner);

						ang = outer - corner;
						// With sharp corners the outer end is a single arc between the bar edges.
						// When center is 0 that arc collapses to one point.
						if (corner < 1e-11)
						{
							x1 = Math.Cos(newA - dist) * ang;
							y1 = Math.Sin(newA - dist) * ang;
							x2 = Math.Cos(newA + dist) * ang;
							y2 = Math.Sin(newA + dist) * ang;

							if (dist > 1e-11)
							{
								gf.AddArc(l3, l3, l4, l4, (float)((newA - dist) * RadToDeg),
									(float)((dist + dist) * RadToDeg));
							}
							else
							{
								x2 = x1;
								y2 = y1;
							}
						}
						else
						{
							// With rounded corners, the corner circles sit on radius outer-corner;
							// a quarter-turn arc, an optional outer arc and a second corner arc
							// form the outer end.
							angle1 = Math.Asin((center - corner) / ang);

							x0 = Math.Cos(newA - angle1) * ang;
							y0 = Math.Sin(newA - angle1) * ang;
							x3 = Math.Cos(newA + angle1) * ang;
							y3 = Math.Sin(newA + angle1) * ang;

							x1 = Math.Cos(newA - Math.PI * 0.5) * corner + x0;
							y1 = Math.Sin(newA - Math.PI * 0.5) * corner + y0;
							x2 = Math.Cos(newA + Math.PI * 0.5) * corner + x3;
							y2 = Math.Sin(newA + Math.PI * 0.5) * corner + y3;

							ang1 = (Math.PI * 0.5 - angle1) * RadToDeg;

							gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
								(float)((newA - Math.PI * 0.5) * RadToDeg), (float)ang1);
							if (angle1 > 1e-11)
								gf.AddArc(l3, l3, l4, l4, (float)((newA - angle1) * RadToDeg),
								(float)((angle1 + angle1) * RadToDeg));
							gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
								(float)((newA + angle1) * RadToDeg), (float)ang1);
						}

						// For a hole, the bar's inner end is cut concavely by a circle of radius
						// inner plus corner about the shifted centre, and that arc runs backwards.
						if (!inside)
						{
							ang = inner + corner;
							angle1 = Math.Asin((center - corner) / ang);

							x0 = Math.Cos(newA - angle1) * ang + cx;
							y0 = Math.Sin(newA - angle1) * ang + cy;
							x3 = Math.Cos(newA + angle1) * ang + cx;
							y3 = Math.Sin(newA + angle1) * ang + cy;

							if (corner < 1e-11)
							{
								gf.AddLine((float)x2, (float)y2, (float)x3, (float)y3);
								if (angle1 > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA + angle1) * RadToDeg),
									(float)(-(angle1 + angle1) * RadToDeg));
								else
								{
									x0 = x3;
									y0 = y3;
								}
								gf.AddLine((float)x0, (float)y0, (float)x1, (float)y1);
							}
							else
							{
								d0 = Math.Cos(newA - Math.PI * 0.5) * corner + x0;
								d1 = Math.Sin(newA - Math.PI * 0.5) * corner + y0;
								d2 = Math.Cos(newA + Math.PI * 0.5) * corner + x3;
								d3 = Math.Sin(newA + Math.PI * 0.5) * corner + y3;

								ang1 = (Math.PI * 0.5 + angle1) * RadToDeg;

								gf.AddLine((float)x2, (float)y2, (float)d2, (float)d3);
								gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
									(float)((newA + Math.PI * 0.5) * RadToDeg), (float)ang1);
								if (angle1 > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA + angle1) * RadToDeg),
									(float)(-(angle1 + angle1) * RadToDeg));
								gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
									(float)((newA - angle1 + Math.PI) * RadToDeg), (float)ang1);
								gf.AddLine((float)d0, (float)d1, (float)x1, (float)y1);
							}
						}
						else
						{
							// For a hub, the end is a convex cap of radius inner minus corner,
							// seen from the shifted centre facing back toward the origin.
							ang = inner - corner;
							angle1 = Math.Asin((center - corner) / ang);

							newA += Math.PI;

							x0 = Math.Cos(newA + angle1) * ang + cx;
							y0 = Math.Sin(newA + angle1) * ang + cy;
							x3 = Math.Cos(newA - angle1) * ang + cx;
							y3 = Math.Sin(newA - angle1) * ang + cy;

							if (corner < 1e-11)
							{
								gf.AddLine((float)x2, (float)y2, (float)x3, (float)y3);
								if (angle1 > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA - angle1) * RadToDeg),
									(float)((angle1 + angle1) * RadToDeg));
								else
								{
									x0 = x3;
									y0 = y3;
								}
								gf.AddLine((float)x0, (float)y0, (float)x1, (float)y1);
							}
							else
							{
								d0 = Math.Cos(newA + Math.PI * 0.5) * corner + x0;
								d1 = Math.Sin(newA + Math.PI * 0.5) * corner + y0;
								d2 = Math.Cos(newA - Math.PI * 0.5) * corner + x3;
								d3 = Math.Sin(newA - Math.PI * 0.5) * corner + y3;

								ang1 = (Math.PI * 0.5 - angle1) * RadToDeg;

								gf.AddLine((float)x2, (float)y2, (float)d2, (float)d3);
								gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
									(float)((newA - Math.PI * 0.5) * RadToDeg), (float)ang1);
								if (angle1 > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA - angle1) * RadToDeg),
									(float)((angle1 + angle1) * RadToDeg));
								gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
									(float)((newA + angle1) * RadToDeg), (float)ang1);
								gf.AddLine((float)d0, (float)d1, (float)x1, (float)y1);
							}
						}
						return gf;
					}
				}
				else
				{
					ang = Math.Sin(newB);
					// The largest corner circle that fits against both sides and the outer arc.
					// For a 60 degree sweep with outer 100 and center 10 it is (100*0.5+10)/1.5 =
					// 40.
					angle1 = (outer * ang + center) / (1 + ang);
					if (angle1 <= corner)
						corner = angle1 - 1e-11;
					// This is where the two shifted sides meet on the bisector, behind the origin:
					// with center 10 and a 60 degree sweep it lies at -20. A circle on the
					// bisector at distance D from that point is D*sin(half sweep) from each side.
					angle1 = -center / ang;

					// If the inner circle is smaller than its distance to the sides it never
					// touches them, so the offset outline does not apply.
					if (inner < (offset - angle1) * ang)
						haveCenter = false;
					else
					{
						// Law of cosines: the squared distance from the inner circle's centre to
						// the point where a side meets the outer circle.
						aux = outer * outer + offset * offset - outer * offset * Math.Cos(newB + dist) * 2;
						// From here on, offset is measured from the sides' meeting point rather
						// than from the origin.
						offset -= angle1;
						if (!inside)
						{
							if (offset < -inner || inner * inner > aux)
								haveCenter = false;
						}
						else
						{
							if (offset < inner)
								haveCenter = false;
							else
								if (inner * inner < aux)
								{
									aux = Math.Sqrt(outer * outer + (angle1 * angle1) - outer * angle1 * Math.Cos(newB + dist) * 2);
									if (aux / Math.Cos(newB) < offset)
										haveCenter = false;
								}
						}
					}

					if (haveCenter)
					{
						// This clamps the corner to the largest circle that fits between a side
						// and the inner circle. aux then keeps sin(half sweep) for the inner end.
						angle1 = ang / (1 - ang);
						if (!inside)
							angle1 *= offset + inner;
						else
							angle1 *= offset - inner;
						if (angle1 <= corner)
							corner = angle1 - 1e-11;
						if (corner < 0)
							corner = 0;
						aux = ang;
						gpa = (float)(corner + corner);

						if (corner < 1e-11)
						{
							ang = outer - corner;
							angle1 = newB + dist;
							x1 = Math.Cos(newA - angle1) * ang;
							y1 = Math.Sin(newA - angle1) * ang;
							x2 = Math.Cos(newA + angle1) * ang;
							y2 = Math.Sin(newA + angle1) * ang;

							if (angle1 > 1e-11)
							{
								gf.AddArc(l3, l3, l4, l4, (float)((newA - angle1) * RadToDeg),
									(float)((angle1 + angle1) * RadToDeg));
							}
							else
							{
								x2 = x1;
								y2 = y1;
							}
						}
						else
						{
							// The outer end with rounded corners follows the same construction as
							// the general outline further down.
							angle1 = start - Math.PI * 0.5;
							x0 = Math.Cos(angle1) * center;
							y0 = Math.Sin(angle1) * center;
							angle1 = angle0 + Math.PI * 0.5;
							x3 = Math.Cos(angle1) * center;
							y3 = Math.Sin(angle1) * center;

							ang = Math.Sqrt(outer * outer + (center - outer) * corner * 2 - center * center);
							x1 = Math.Cos(start) * ang + x0;
							y1 = Math.Sin(start) * ang + y0;
							x2 = Math.Cos(angle0) * ang + x3;
							y2 = Math.Sin(angle0) * ang + y3;

							angle1 = Math.Asin((corner - center) / (outer - corner));

							start += angle1;
							sweep -= angle1 + angle1;
							angle0 -= angle1;
							ang = outer - corner;

							x0 = Math.Cos(start) * ang;
							y0 = Math.Sin(start) * ang;
							x3 = Math.Cos(angle0) * ang;
							y3 = Math.Sin(angle0) * ang;

							start *= RadToDeg;
							sweep *= RadToDeg;
							angle0 *= RadToDeg;
							angle1 = (Math.PI * 0.5 + angle1) * RadToDeg;

							gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
								(float)(start - angle1), (float)(angle1));
							if (sweep > 1e-11)
								gf.AddArc(l3, l3, l4, l4, (float)(start),
								(float)(sweep));
							gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
								(float)(angle0), (float)(angle1));
						}

						// For a hole, the angle at which the corner circles touch the inner circle
						// is found with the law of sines. The triangle is formed by the inner
						// circle's centre, the corner circle's centre, and the bisector point
						// lying corner away from both sides.
						if (!inside)
						{
							angle1 = corner / aux - offset;
							aux = Math.Sin(Math.PI - newB) * angle1 / (inner + corner);
							aux = newB - Math.Asin(aux);

							ang = inner + corner;
							x0 = Math.Cos(newA - aux) * ang + cx;
							y0 = Math.Sin(newA - aux) * ang + cy;
							x3 = Math.Cos(newA + aux) * ang + cx;
							y3 = Math.Sin(newA + aux) * ang + cy;

							if (corner < 1e-11)
							{
								gf.AddLine((float)x2, (float)y2, (float)x3, (float)y3);
								if (aux > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA + aux) * RadToDeg),
									(float)(-(aux + aux) * RadToDeg));
								else
								{
									x0 = x3;
									y0 = y3;
								}
								gf.AddLine((float)x0, (float)y0, (float)x1, (float)y1);
							}
							else
							{

								angle1 = newB + Math.PI * 0.5;
								d0 = Math.Cos(newA - angle1) * corner + x0;
								d1 = Math.Sin(newA - angle1) * corner + y0;
								d2 = Math.Cos(newA + angle1) * corner + x3;
								d3 = Math.Sin(newA + angle1) * corner + y3;

								ang1 = (Math.PI * 0.5 + aux - newB) * RadToDeg;

								gf.AddLine((float)x2, (float)y2, (float)d2, (float)d3);
								gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
									(float)((newA + angle1) * RadToDeg), (float)ang1);
								if (aux > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA + aux) * RadToDeg),
									(float)(-(aux + aux) * RadToDeg));
								gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
									(float)((newA - aux + Math.PI) * RadToDeg), (float)ang1);
								gf.AddLine((float)d0, (float)d1, (float)x1, (float)y1);
							}
						}
						else
						{
							// The hub variant mirrors the hole case: corner circles sit inside
							// radius inner minus corner, and the direction is turned back toward
							// the origin.
							angle1 = offset - corner / aux;
							aux = angle1 * aux / (inner - corner);
							aux = Math.Asin(aux) - newB;

							newA += Math.PI;
							ang = inner - corner;
							x0 = Math.Cos(newA + aux) * ang + cx;
							y0 = Math.Sin(newA + aux) * ang + cy;
							x3 = Math.Cos(newA - aux) * ang + cx;
							y3 = Math.Sin(newA - aux) * ang + cy;

							if (corner < 1e-11)
							{
								gf.AddLine((float)x2, (float)y2, (float)x3, (float)y3);
								if (aux > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA - aux) * RadToDeg),
									(float)((aux + aux) * RadToDeg));
								else
								{
									x0 = x3;
									y0 = y3;
								}
								gf.AddLine((float)x0, (float)y0, (float)x1, (float)y1);
							}
							else
							{
								angle1 = Math.PI * 0.5 - newB;
								d0 = Math.Cos(newA + angle1) * corner + x0;
								d1 = Math.Sin(newA + angle1) * corner + y0;
								d2 = Math.Cos(newA - angle1) * corner + x3;
								d3 = Math.Sin(newA - angle1) * corner + y3;

								ang1 = (Math.PI * 0.5 - aux - newB) * RadToDeg;

								gf.AddLine((float)x2, (float)y2, (float)d2, (float)d3);
								gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
									(float)((newA - angle1) * RadToDeg), (float)ang1);
								if (aux > 1e-11)
									gf.AddArc(gpx, gpy, gps, gps, (float)((newA - aux) * RadToDeg),
									(float)((aux + aux) * RadToDeg));
								gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
									(float)((newA + aux) * RadToDeg), (float)ang1);
								gf.AddLine((float)d0, (float)d1, (float)x1, (float)y1);
							}
						}
						return gf;
					}
				}
			}

			// The general outline keeps the inner radius between the hub radius and the outer
			// radius.
			if (inner < center)
				inner = center;
			if (inner > outer)
				inner = outer;

			// When inner equals outer, a hub fills the whole outer circle. A hole leaves only the
			// outer arc, traced forward and back, which encloses no area.
			if (inner == outer)
			{
				if (inside)
				{
					gf.AddEllipse(l3, l3, l4, l4);
				}
				else
				{
					start = (start - dist) * RadToDeg;
					sweep = (sweep + dist + dist) * RadToDeg;
					if (sweep > 1e-11)
					{
						gf.AddArc(l3, l3, l4, l4, (float)start, (float)sweep);
						gf.AddArc(l3, l3, l4, l4, (float)(start + sweep), (float)-sweep);
					}
				}
				return gf;
			}

			// b2 says whether an inner arc is drawn. It is false when inner is 0, which happens
			// only when center is also 0, so the sides meet at the origin.
			b2 = inner > 0;

			// For a hub and a sweep over 180 degrees, the sides meet behind the origin at
			// center/sin(half the gap). For example, a 270 degree sweep with center 10 gives about
			// 14.14. A smaller hub is replaced by that sharp meeting point.
			if (inside && sweep > Math.PI && center > 0)
			{
				angle1 = (Math.PI * 2 - sweep) * 0.5;
				angle1 = center / Math.Sin(angle1);
				if (inner < angle1)
				{
					b2 = false;
					inner = angle1;
				}
			}

			// Corners are kept strictly below half the straight side's length. With outer 100,
			// center 10 and inner 20 that is (99.50-17.32)/2, about 41.09. Sweeps under 180
			// degrees also apply the outer and hole wedge limits.
			if (corner > 0)
			{
				angle1 = center * center;
				angle1 = (Math.Sqrt(outer * outer - angle1) - Math.Sqrt(inner * inner - angle1)) * 0.5;
				if (angle1 <= corner)
					corner = angle1 - 1e-11;
				if (sweep < Math.PI)
				{
					ang = Math.Sin(sweep * 0.5);
					angle1 = (outer * ang + center) / (1 + ang);
					if (angle1 <= corner)
						corner = angle1 - 1e-11;
					if (b2 && !inside)
					{
						angle1 = (inner * ang + center) / (1 - ang);
						if (angle1 <= corner)
							corner = angle1 - 1e-11;
					}
				}
				if (corner < 0)
					corner = 0;
			}

			// x0,y0 and x3,y3 are the sideways shifts of the start and end rays by the hub radius,
			// each on the outer side of the wedge.
			angle1 = start - Math.PI * 0.5;
			x0 = Math.Cos(angle1) * center;
			y0 = Math.Sin(angle1) * center;
			angle1 = angle0 + Math.PI * 0.5;
			x3 = Math.Cos(angle1) * center;
			y3 = Math.Sin(angle1) * center;

			// d0..d3 are where the sides end at the inner edge. For a hole with rounded corners
			// this is the point where a corner circle of radius inner plus corner touches the
			// side; otherwise it is on the inner circle itself.
			if (b2 && !inside)
				ang = Math.Sqrt(inner * inner + (center + inner) * corner * 2 - center * center);
			else
				ang = Math.Sqrt(inner * inner - center * center);
			d0 = Math.Cos(start) * ang + x0;
			d1 = Math.Sin(start) * ang + y0;
			d2 = Math.Cos(angle0) * ang + x3;
			d3 = Math.Sin(angle0) * ang + y3;

			// This is where each side meets the outer corner or arc, from L² = (outer-corner)² -
			// (center-corner)². With outer 100 and center 10, corner 0 gives 99.50 and corner 5
			// gives about 94.87.
			ang = Math.Sqrt(outer * outer + (center - outer) * corner * 2 - center * center);
			x1 = Math.Cos(start) * ang + x0;
			y1 = Math.Sin(start) * ang + y0;
			x2 = Math.Cos(angle0) * ang + x3;
			y2 = Math.Sin(angle0) * ang + y3;

			gpx = (float)-inner;
			gps = (float)(inner + inner);
			gpa = (float)(corner + corner);

			// The original start and sweep in radians are kept, because the corner branch below
			// changes start and sweep before the inner edge uses them.
			ang2 = start;
			rot = sweep;

			// The outline runs: start side outward, outer arc with any corners, end side inward,
			// then the inner edge back toward the starting point.
			gf.AddLine((float)d0, (float)d1, (float)x1, (float)y1);
			if (corner < 1e-11)
			{
				// When the degree sweep is near zero, both sides coincide, so the end points are
				// copied from the start side.
				start = (start - dist) * RadToDeg;
				sweep = (sweep + dist + dist) * RadToDeg;
				if (sweep > 1e-11)
				{
					gf.AddArc(l3, l3, l4, l4, (float)start, (float)sweep);
				}
				else
				{
					x2 = x1; y2 = y1;
					d2 = d0; d3 = d1;
				}
			}
			else
			{
				// This is the angle of each corner circle's centre relative to its ray. It is
				// negative while corner is smaller than center, so start grows and sweep shrinks
				// by twice that angle.
				angle1 = Math.Asin((corner - center) / (outer - corner));

				start += angle1;
				sweep -= angle1 + angle1;
				angle0 -= angle1;
				ang = outer - corner;

				x0 = Math.Cos(start) * ang;
				y0 = Math.Sin(start) * ang;
				x3 = Math.Cos(angle0) * ang;
				y3 = Math.Sin(angle0) * ang;

				start *= RadToDeg;
				sweep *= RadToDeg;
				angle0 *= RadToDeg;
				angle1 = (Math.PI * 0.5 + angle1) * RadToDeg;

				gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa,
					(float)(start - angle1), (float)(angle1));
				if (sweep > 1e-11)
					gf.AddArc(l3, l3, l4, l4, (float)(start),
					(float)(sweep));
				gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa,
					(float)(angle0), (float)(angle1));
			}

			gf.AddLine((float)x2, (float)y2, (float)d2, (float)d3);

			if (b2)
			{
				if (inside || corner < 1e-11)
				{
					// asin(center/inner) is how far the sides overshoot their rays on the inner
					// circle.
					angle1 = Math.Asin(center / inner);

					start = (ang2 - angle1) * RadToDeg;
					sweep = (rot + angle1 + angle1) * RadToDeg;
					start += sweep;

					// A hub runs the long way round the back of the origin (360 minus the span). A
					// hole runs backwards across the wedge.
					if (inside)
						sweep = 360 - sweep;
					else
						sweep = -sweep;
					if (Math.Abs(sweep) > 1e-11)
					{
						gf.AddArc(gpx, gpx, gps, gps, (float)start, (float)sweep);
					}
				}
				else
				{
					// For a hole with rounded corners, the corner circles sit at radius inner plus
					// corner; the end corner is drawn first, then the inner arc backwards, then
					// the start corner.
					start = ang2;
					sweep = rot;
					angle0 = start + sweep;
					angle1 = Math.Asin((corner - center) / (inner + corner));

					start += angle1;
					sweep -= angle1 + angle1;
					angle0 -= angle1;
					ang = inner + corner;

					x0 = Math.Cos(start) * ang;
					y0 = Math.Sin(start) * ang;
					x3 = Math.Cos(angle0) * ang;
					y3 = Math.Sin(angle0) * ang;

					start *= RadToDeg;
					sweep *= RadToDeg;
					angle0 *= RadToDeg;
					angle1 = (Math.PI * 0.5 - angle1) * RadToDeg;

					gf.AddArc((float)(x3 - corner), (float)(y3 - corner), gpa, gpa, (float)(angle0 + 180 - angle1), (float)(angle1));
					if (sweep > 1e-11)
						gf.AddArc(gpx, gpx, gps, gps, (float)(angle0), (float)(-sweep));
					gf.AddArc((float)(x0 - corner), (float)(y0 - corner), gpa, gpa, (float)(start + 180), (float)(angle1));
				}
			}

			return gf;
		}
	}
}
