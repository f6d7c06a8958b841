/*
 * Draws a gauge shape bounded by an outer circular arc and, across the arc's ends, either a
 * straight chord or an arc of a second circle, with optional rounded corners. Radii are logical
 * units scaled by the paint info's K. Adding 270 degrees turns the 0-at-top StartAngle into a
 * System.Drawing angle, so -120 becomes 150. DrawShape and GetRegion both build the outline around
 * the origin with CreateSegmentPath and move it to the shape's center; DrawShape also fills,
 * outlines and registers a hit-test region. Setters drop some invalid values and call Redraw on
 * change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.ComponentModel;

using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a segment of the circle, or a whole disc.
	/// </summary>
	public class C1GaugeSegment : C1GaugeFilledShape
	{
		/// <summary>
		/// Zero means a straight chord; a negative value selects the upside-down form, while its
		/// magnitude sets the second circle's radius.
		/// </summary>
		private double _innerRadius = 0.0;
		private double _cornerRadius = 0.0;
		private double _outerRadius = 100.0;
		/// <summary>
		/// The defaults -120 and 240 give an arc from 150 round to 390 (30) System.Drawing degrees,
		/// leaving the bottom of the circle open.
		/// </summary>
		private double _startAngle = -120;
		private double _sweepAngle = 240;

		/// <summary>
		/// Radii, angles and distances below this are treated as zero, so near-degenerate arcs are
		/// skipped rather than drawn.
		/// </summary>
		private const double Eps = 1e-11;
		private const double D2R = Math.PI / 180.0;
		private const double R2D = 180.0 / Math.PI;

        /// <summary>
        /// Creates an instance of C1GaugeSegment.
        /// </summary>
        public C1GaugeSegment()
		{
		}

		#region Xml serialization
		internal override string GetXmlNodeName()
        {
			return "segment";
        }

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
            // Values pass through the property setters, so a stored value they reject, such as a
            // negative outer radius or a sweep of 360, leaves the current value in place.
            OuterRadius = XmlUtil.Read(node, "outerRadius", 100.0);
            InnerRadius = XmlUtil.Read(node, "innerRadius", 0.0);
            CornerRadius = XmlUtil.Read(node, "cornerRadius", 0.0);
			StartAngle = XmlUtil.Read(node, "startAngle", -120.0);
			SweepAngle = XmlUtil.Read(node, "sweepAngle", 240.0);
        }

        internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
            XmlUtil.Write(writer, "outerRadius", OuterRadius, 100.0);
            XmlUtil.Write(writer, "innerRadius", InnerRadius, 0.0);
            XmlUtil.Write(writer, "cornerRadius", CornerRadius, 0.0);
			XmlUtil.Write(writer, "startAngle", StartAngle, -120.0);
			XmlUtil.Write(writer, "sweepAngle", SweepAngle, 240.0);
		}
		#endregion

		internal override C1GaugeBaseShape CreateInstance()
		{
			return new C1GaugeSegment();
		}

        internal override void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            base.CopySettingsFrom(shape);
			// The direct cast throws InvalidCastException when shape is not a C1GaugeSegment;
			// fields are copied without the setters, so no validation or Redraw happens.
			C1GaugeSegment otherSegment = (C1GaugeSegment)shape;

            _outerRadius = otherSegment._outerRadius;
            _innerRadius = otherSegment._innerRadius;
            _cornerRadius = otherSegment._cornerRadius;
			_startAngle = otherSegment._startAngle;
			_sweepAngle = otherSegment._sweepAngle;
        }

		#region public properties
		/// <summary>
		/// Gets or sets the logical radius of the circular segment.
		/// </summary>
		[C1Category("Layout")]
        [C1Description("C1GaugeSegment.OuterRadius", "Specifies the logical radius of the circular segment.")]
        [DefaultValue(100.0)]
        public double OuterRadius
        {
            get
            {
                return _outerRadius;
            }
            set
            {
                // NaN also fails the >= test, so negative and NaN radii are both ignored.
                if (_outerRadius != value && value >= 0.0)
                {
                    _outerRadius = value;

                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the logical radius of the 'chord' line. 
        /// Usually this value is zero, so only the sector of the circle is drawn.
        /// If value is not zero, then you see the ring.
        /// </summary>
        /// <remarks>
        /// If the value is negative, then the shape is drawn 'upside down', so
        /// the full circle is drawn, and the 'hole' inside it. Sign does not affect
        /// the geometry of the shape. 
        /// The InnerRadius can be greater than OuterRadius, but it can lead to 
        /// overlapped corners, so be careful.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("C1GaugeSegment.InnerRadius", "Specifies the radius of the 'chord' line.")]
        [DefaultValue(0.0)]
        public double InnerRadius
        {
            get
			{
                return _innerRadius;
			}
            set
			{
                // Negative values are allowed because they select the upside-down form, but NaN
                // must be tested explicitly since NaN != value is always true.
                if (_innerRadius != value && !Double.IsNaN(value))
				{
                    _innerRadius = value;
					Redraw();
				}
			}
		}
		/// <summary>
		/// Gets or sets the radius for the segment corners.
		/// </summary>
		[C1Category("Layout")]
        [C1Description("C1GaugeSegment.CornerRadius", "Specifies the radius for the segment corners.")]
        [DefaultValue(0.0)]
        public double CornerRadius
        {
            get
            {
                return _cornerRadius;
            }
            set
            {
                if (_cornerRadius != value && value >= 0.0)
                {
                    _cornerRadius = value;

                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets start angle for the C1GaugeSegment. 0 is the topmost point of the circumference.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSegment.StartAngle", "Start angle for the C1GaugeSegment. 0 is the topmost point of the circumference.")]
        [DefaultValue(-120.0)]
        public double StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                if (_startAngle != value && !Double.IsNaN(value))
                {
                    _startAngle = value;

                    Redraw();
                }
            }
        }
		/// <summary>
		/// Gets or sets sweep angle for the C1GaugeSegment.
		/// </summary>
		[C1Category("Layout")]
        [C1Description("C1GaugeSegment.SweepAngle", "Sweep angle for the C1GaugeSegment.")]
        [DefaultValue(240.0)]
        public double SweepAngle
        {
            get
            {
                return _sweepAngle;
            }
            set
            {
                // The open range rejects exactly ±360 and beyond, so a full circle cannot be set;
                // NaN fails both comparisons and is rejected too.
                if (_sweepAngle != value && (value > -360 && value < 360))
                {
                    _sweepAngle = value;

                    Redraw();
                }
            }
        }
        #endregion

        internal override void DrawShape(Graphics g, BasePaintInfo spi)
        {
            // When the scaled outer radius is effectively zero the method returns before clipping
            // is touched, so nothing is drawn and no hit spot is added.
            double outerR = OuterRadius * spi.K;
            if (outerR <= Eps)
                return;
            double innerR = InnerRadius * spi.K;
            double cornerR = CornerRadius * spi.K;

            // System.Drawing measures angles clockwise from three o'clock; adding 270 moves the
            // property's 0 to the top of the circle.
            double startAngle = StartAngle + 270.0;
            double sweepAngle = SweepAngle;

            // The clipping set here is undone by ResetClipping at the end, so every later step
            // runs inside it.
            UpdateClipping(g);

            GraphicsPath path = CreateSegmentPath(startAngle, sweepAngle, outerR, innerR, cornerR);

            float cx = GetCenterX(spi);
            float cy = GetCenterY(spi);
            // The path lies around the origin; this translation places both the fill and the
            // outline at the shape's center.
            g.TranslateTransform(cx, cy);

            // The brush is laid out over the outer circle's bounding square, 2 * outerR wide and
            // centered on the origin, rather than over the segment's own bounds.
            RectangleD bounds = new RectangleD(-outerR, -outerR, outerR + outerR, outerR + outerR);

            Brush brush = Filling.CreateBrush(bounds);
            if (brush != null)
            {
                g.FillPath(brush, path);
                brush.Dispose();
            }

            // Either factory may return null, in which case that step is skipped; the pen is built
            // with K, the same scale used for the radii.
            Pen pen = Border.CreatePen(spi.K);
            if (pen != null)
            {
                g.DrawPath(pen, path);
                pen.Dispose();
            }

            // ResetTransform clears the whole transform of g, not only the translation added
            // above.
            g.ResetTransform();

            if (IsHitTestable())
            {
                // because HitTestSpot works only with graphics as reference, we should do some special things...
                System.Drawing.Drawing2D.Matrix transMatrix = new System.Drawing.Drawing2D.Matrix();
                // The region comes from the untranslated path, so it receives the same center
                // offset through this matrix.
                transMatrix.Translate(cx, cy);

                Region shapeRegion = new Region(path);

                shapeRegion.Transform(transMatrix);
                transMatrix.Dispose();

                HitTestSpot spot = new HitTestSpot(this);
                spot.AppendRegion(shapeRegion);
                shapeRegion.Dispose();

                spot.UpdateClipping(g.Clip);

                AddSpot(spot);
            }

            path.Dispose();

            ResetClipping(g);
        }

        internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
        {
            // scaleFactor multiplies K for the radii only: K = 2 and scaleFactor = 0.5 give s = 1,
            // so an outer radius of 100 stays 100, while the center still comes from spi.
            double s = spi.K * scaleFactor;

            double outerR = OuterRadius * s;
            // Returns null for an effectively zero outer radius, so callers must handle a missing
            // region.
            if (outerR <= Eps)
                return null;
            double innerR = InnerRadius * s;
            double cornerR = CornerRadius * s;

            double startAngle = StartAngle + 270.0;
            double sweepAngle = SweepAngle;

            GraphicsPath path = CreateSegmentPath(startAngle, sweepAngle, outerR, innerR, cornerR);
            Region region = new Region(path);
            // Unlike DrawShape, no clipping is applied; the region is only moved from the origin
            // to the center.
            region.Translate(GetCenterX(spi), GetCenterY(spi));
            path.Dispose();
            return region;
        }

        /// <summary>
        /// Builds the outline in pixels around the origin as arcs appended in order; GraphicsPath
        /// links consecutive arcs with straight lines, which bridges any gaps. Both callers dispose
        /// the returned path.
        /// </summary>
        private GraphicsPath CreateSegmentPath(double startAngle, double sweepAngle, double outerR, double innerR, double cornerR)
        {
            GraphicsPath path = new GraphicsPath();

            // 1. make sweepAngle positive.
            if (sweepAngle < 0.0)
            {
                // A negative sweep becomes the same arc with a positive one: start 150, sweep -60
                // becomes start 90, sweep 60.
                startAngle += sweepAngle;
                sweepAngle = Math.Abs(sweepAngle);
            }

            // 2. convert to radians.
            startAngle *= D2R;
            sweepAngle *= D2R;

            double endAngle = startAngle + sweepAngle;

            // detect shape type: usual segment or 'chord' one.
            double x1 = Math.Cos(startAngle) * outerR;
            double y1 = Math.Sin(startAngle) * outerR;
            double x2 = Math.Cos(endAngle) * outerR;
            double y2 = Math.Sin(endAngle) * outerR;

            double d, h;
            double chord = 0.0;
            bool twoArcs = false;
            bool upsideDown = false;

            if (innerR != 0.0)
            {
                d = innerR * innerR;
                chord = ((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) * 0.25;             // half of chord * half of chord
                // Example: outerR 100 and a 90 degree sweep give a chord of about 141.4, so this
                // quarter-square value is 5000. With innerR 100 (d = 10000) the test passes; with
                // innerR 50 (d = 2500) it fails and a straight chord is drawn.
                if (d >= chord)
                {
                    twoArcs = true;
                    // chord now holds the distance from the chord midpoint to the inner circle's
                    // center, about 70.7 in the example, since that circle passes through both arc
                    // ends.
                    chord = Math.Sqrt(d - chord);
                    if (innerR < 0)
                    {
                        // From here on innerR is the magnitude, and upsideDown alone carries the
                        // sign.
                        innerR = Math.Abs(innerR);
                        upsideDown = true;
                    }
                }
            }

            double middleAngle, xm, ym, xa, ya, xb;
            float ry1, rd1;

            if (twoArcs)
            {
                // shape consist of 2 arcs and corners. 
                xb = startAngle + (sweepAngle * 0.5);
                xm = (x1 + x2) * 0.5;
                ym = (y1 + y2) * 0.5;
                // xa, ya end up as the inner circle's center, offset from the chord midpoint
                // against the middle direction, or along it in the upside-down case.
                if (!upsideDown)
                {
                    xa = Math.Cos(xb + Math.PI) * chord + xm;  // perpendicular from the middle of the chord to the inner radius
                    ya = Math.Sin(xb + Math.PI) * chord + ym;
                }
                else
                {
                    xa = Math.Cos(xb) * chord + xm;  // perpendicular from the middle of the chord to the inner radius
                    ya = Math.Sin(xb) * chord + ym;
                }
                
                
                // d is the distance from the origin to the inner circle's center; when the two
                // centers coincide, corner rounding is switched off.
                d = Math.Sqrt(xa * xa + ya * ya);  // length of perpendicular
                float rdi, rdo;
                if (d < Eps)
                  cornerR = 0.0;

                // rdi, rdo and rd1 give the inner circle's bounding square for the inner arc.
                rdi = (float)(xa - innerR);  // x for inner rect, R = innerR
                rdo = (float)(ya - innerR);  //  y for inner rect , R= innerR
                rd1 = (float)(innerR + innerR); // rect size 

                if (cornerR < Eps)
                {
                    // no corners.
                    middleAngle = Math.Acos(chord / innerR);
                    // Normally the inner arc is drawn backwards so it ends where the outer arc
                    // began. In the upside-down case the inner center lies on the other side, so
                    // the middle direction is turned by 180 degrees instead.
                    if (!upsideDown)
                    {
                        middleAngle = -middleAngle;
                    }
                    else
                    {
                        xb += Math.PI;
                    }
                    startAngle *= R2D;
                    sweepAngle *= R2D;
                    xb *= R2D;
                    middleAngle *= R2D;
                    path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR), (float)startAngle, (float)sweepAngle);
                    path.AddArc(rdi, rdo, rd1, rd1, (float)(xb - middleAngle), (float)(middleAngle + middleAngle));
                }
                else
                {
                    // with corners.
                    chord = d;
                    if (!upsideDown)
                    {
                        // Each branch below solves, by the law of cosines, the triangle of the
                        // origin, the inner center and one corner center. sweepAngle becomes the
                        // outer arc's half-angle and middleAngle the inner arc's, both measured
                        // from xb.
                        if ((innerR >= outerR) || (sweepAngle > Math.PI))
                        {
                            // A corner radius of at least (chord + outerR - innerR) / 2 is clamped
                            // to that value, and both half-angles become zero.
                            d = (chord + outerR - innerR) * 0.5;
                            if (cornerR >= d)
                            {
                                sweepAngle = middleAngle = 0.0;
                                cornerR = d;
                            }
                            else
                            {
                                // Here a corner center lies outerR - cornerR from the origin and
                                // innerR + cornerR from the inner center; these are the triangle
                                // sides in the formulas.
                                d = (outerR - cornerR) * (outerR - cornerR) - (innerR + cornerR) * (innerR + cornerR);
                                sweepAngle = Math.PI - Math.Acos((chord * chord + d) / ((chord + chord) * (outerR - cornerR)));
                                middleAngle = Math.Acos((chord * chord - d) / ((chord + chord) * (innerR + cornerR)));
                            }
                            // xa, ya and xm, ym become the two corner centers, on either side of
                            // xb.
                            d = outerR - cornerR;
                            xa = Math.Cos(xb - sweepAngle) * d;
                            ya = Math.Sin(xb - sweepAngle) * d;
                            xm = Math.Cos(xb + sweepAngle) * d;
                            ym = Math.Sin(xb + sweepAngle) * d;

                            ry1 = (float)(cornerR + cornerR);
                            xb *= R2D;
                            middleAngle *= R2D;
                            sweepAngle *= R2D;

                            // h is each corner arc's sweep in degrees. The path runs outer arc,
                            // corner at xm, inner arc backwards, then corner at xa.
                            h = middleAngle - sweepAngle + 180.0;
                            // Zero-length outer or inner arcs are skipped, so after clamping only
                            // the corner arcs remain.
                            if (sweepAngle > Eps)
                            {
                                path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR),
                                    (float)(xb - sweepAngle), (float)(sweepAngle + sweepAngle));
                            }
                            path.AddArc((float)(xm - cornerR), (float)(ym - cornerR), ry1, ry1, (float)(xb + sweepAngle), (float)h);
                            if (middleAngle > Eps)
                            {
                                path.AddArc(rdi, rdo, rd1, rd1, (float)(xb + middleAngle), (float)(-(middleAngle + middleAngle)));
                            }
                            path.AddArc((float)(xa - cornerR), (float)(ya - cornerR), ry1, ry1, (float)(xb - middleAngle + 180.0), (float)h);
                        }
                        else
                        {
                            // In this branch the triangle sides are outerR + cornerR and innerR -
                            // cornerR, and the clamp limit is (chord + innerR - outerR) / 2.
                            d = (chord + innerR - outerR) * 0.5;
                            if (cornerR >= d)
                            {
                                sweepAngle = middleAngle = 0.0;
                                cornerR = d;
                            }
                            else
                            {
                                d = (outerR + cornerR) * (outerR + cornerR) - (innerR - cornerR) * (innerR - cornerR);
                                sweepAngle = Math.Acos((chord * chord + d) / ((chord + chord) * (outerR + cornerR)));
                                middleAngle = Math.PI - Math.Acos((chord * chord - d) / ((chord + chord) * (innerR - cornerR)));
                            }
                            d = outerR + cornerR;
                            xa = Math.Cos(xb - sweepAngle) * d;
                            ya = Math.Sin(xb - sweepAngle) * d;
                            xm = Math.Cos(xb + sweepAngle) * d;
                            ym = Math.Sin(xb + sweepAngle) * d;

                            ry1 = (float)(cornerR + cornerR);
                            xb *= R2D;
                            middleAngle *= R2D;
                            sweepAngle *= R2D;

                            h = middleAngle - sweepAngle - 180.0;
                            if (sweepAngle > Eps)
                            {
                                path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR),
                                    (float)(xb - sweepAngle), (float)(sweepAngle + sweepAngle));
                            }
                            path.AddArc((float)(xm - cornerR), (float)(ym - cornerR), ry1, ry1, (float)(xb + sweepAngle + 180.0), (float)h);
                            if (middleAngle > Eps)
                            {
                                path.AddArc(rdi, rdo, rd1, rd1, (float)(xb + middleAngle), (float)(-(middleAngle + middleAngle)));
                            }
                            path.AddArc((float)(xa - cornerR), (float)(ya - cornerR), ry1, ry1, (float)(xb - middleAngle), (float)h);
                        }
                    }
                    else
                    {
                        // upsideDown
                        if ((innerR >= outerR) || (sweepAngle < Math.PI))
                        {
                            // Upside-down form: both sides shrink by cornerR, and the clamp limit
                            // is (outerR + innerR - chord) / 2.
                            d = (outerR + innerR - chord) * 0.5;
                            if (cornerR >= d)
                            {
                                sweepAngle = middleAngle = 0.0;
                                cornerR = d;
                            }
                            else
                            {
                                d = (outerR - cornerR) * (outerR - cornerR) - (innerR - cornerR) * (innerR - cornerR);
                                sweepAngle = Math.Acos((chord * chord + d) / ((chord + chord) * (outerR - cornerR)));
                                middleAngle = Math.Acos((chord * chord - d) / ((chord + chord) * (innerR - cornerR)));
                            }

                            d = outerR - cornerR;
                            xa = Math.Cos(xb - sweepAngle) * d;
                            ya = Math.Sin(xb - sweepAngle) * d;
                            xm = Math.Cos(xb + sweepAngle) * d;
                            ym = Math.Sin(xb + sweepAngle) * d;

                            ry1 = (float)(cornerR + cornerR);
                            xb *= R2D;
                            middleAngle *= R2D;
                            sweepAngle *= R2D;

                            h = 180.0 - middleAngle - sweepAngle;
                            if (sweepAngle > Eps)
                            {
                                path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR),
                                    (float)(xb - sweepAngle), (float)(sweepAngle + sweepAngle));
                            }
                            path.AddArc((float)(xm - cornerR), (float)(ym - cornerR), ry1, ry1, (float)(xb + sweepAngle), (float)h);
                            if (middleAngle > Eps)
                            {
                                path.AddArc(rdi, rdo, rd1, rd1, (float)(xb - middleAngle + 180.0), (float)(middleAngle + middleAngle));
                            }

                            path.AddArc((float)(xa - cornerR), (float)(ya - cornerR), ry1, ry1, (float)(xb + middleAngle + 180), (float)h);

                        }
                        else
                        {
                            // The remaining upside-down case uses outerR + cornerR and innerR +
                            // cornerR, with no clamp step before the cosine formulas.
                            d = (outerR + cornerR) * (outerR + cornerR) - (innerR + cornerR) * (innerR + cornerR);
                            sweepAngle = Math.PI - Math.Acos((chord * chord + d) / ((chord + chord) * (outerR + cornerR)));
                            middleAngle = Math.PI - Math.Acos((chord * chord - d) / ((chord + chord) * (innerR + cornerR)));

                            d = outerR + cornerR;
                            xa = Math.Cos(xb - sweepAngle) * d;
                            ya = Math.Sin(xb - sweepAngle) * d;
                            xm = Math.Cos(xb + sweepAngle) * d;
                            ym = Math.Sin(xb + sweepAngle) * d;

                            ry1 = (float)(cornerR + cornerR);
                            xb *= R2D;
                            middleAngle *= R2D;
                            sweepAngle *= R2D;

                            h = 180.0 - middleAngle - sweepAngle;
                            if (sweepAngle > Eps)
                            {
                                path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR),
                                    (float)(xb - sweepAngle), (float)(sweepAngle + sweepAngle));
                            }
                            path.AddArc((float)(xm - cornerR), (float)(ym - cornerR), ry1, ry1, (float)(xb + sweepAngle - 180.0), (float)h);
                            if (middleAngle > Eps)
                            {
                                path.AddArc(rdi, rdo, rd1, rd1, (float)(xb - middleAngle + 180.0), (float)(middleAngle + middleAngle));
                            }
                            path.AddArc((float)(xa - cornerR), (float)(ya - cornerR), ry1, ry1, (float)(xb + middleAngle), (float)h);
                        }
                    }
                }
            }
            else
            {
                // segment is just an arc.
                if (cornerR < Eps)
                {
                    // Without corners the outline is the outer arc plus a line from its end back
                    // to its start; an effectively zero sweep leaves the path empty.
                    if (sweepAngle > Eps)
                    {
                        startAngle *= R2D;
                        sweepAngle *= R2D;
                        path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR), (float)startAngle, (float)sweepAngle);
                        path.AddLine((float)x2, (float)y2, (float)x1, (float)y1);
                    }
                }
                else
                {
                    // xb is the angle between the chord and the radius at either arc end, that is
                    // half of 180 degrees minus the sweep.
                    xb = Math.PI * 0.5 - sweepAngle * 0.5;
                    h = (1.0 - Math.Cos(sweepAngle * 0.5)) * outerR * 0.5; // distance from the 'near' corner to the circumference.
                    // Example: outerR 100 and a 120 degree sweep give h = (1 - 0.5) * 100 * 0.5 =
                    // 25. A corner radius of 30 is clamped to 25 and middleAngle becomes half the
                    // sweep, leaving no outer arc.
                    if (cornerR >= h)
                    {
                        middleAngle = sweepAngle * 0.5;
                        cornerR = h;
                    }
                    else
                    {
                        // Otherwise the corner circle touches the outer circle from inside, with
                        // its center at outerR - cornerR, and also touches the chord. middleAngle
                        // is how far each arc end moves inward for that to hold.
                        middleAngle = Math.Asin((Math.Sin(xb) * outerR + cornerR) / (outerR - cornerR)) - xb;
                    }
                    startAngle += middleAngle;
                    sweepAngle -= (middleAngle + middleAngle);
                    endAngle -= middleAngle;

                    // find centers of corners.
                    h = outerR - cornerR;
                    xa = Math.Cos(startAngle) * h;
                    ya = Math.Sin(startAngle) * h;
                    xm = Math.Cos(endAngle) * h;
                    ym = Math.Sin(endAngle) * h;
                    // h is the turn on each corner circle from the outer tangent point to the
                    // chord; x1, y1 and x2, y2 are reused as the points where the corners touch
                    // the chord.
                    h = Math.PI * 0.5 + xb + middleAngle;
                    x1 = Math.Cos(startAngle - h) * cornerR + xa;
                    y1 = Math.Sin(startAngle - h) * cornerR + ya;
                    x2 = Math.Cos(endAngle + h) * cornerR + xm;
                    y2 = Math.Sin(endAngle + h) * cornerR + ym;

                    startAngle *= R2D;
                    sweepAngle *= R2D;
                    endAngle *= R2D;               // for end corner
                    h *= R2D;           // angles for corners

                    ry1 = (float)(cornerR + cornerR);
                    // The first corner ends at startAngle where the outer arc begins, and the
                    // second starts at endAngle where it ends. The figure then runs corner, arc,
                    // corner and closes along the chord.
                    path.AddArc((float)(xa - cornerR), (float)(ya - cornerR), ry1, ry1, (float)(startAngle - h), (float)(h));
                    if (sweepAngle > Eps)
                    {
                        path.AddArc((float)-outerR, (float)-outerR, (float)(outerR + outerR), (float)(outerR + outerR), (float)startAngle, (float)sweepAngle);
                    }
                    path.AddArc((float)(xm - cornerR), (float)(ym - cornerR), ry1, ry1, (float)endAngle, (float)(h));
                    path.AddLine((float)x2, (float)y2, (float)x1, (float)y1);
                }
            }

            return path;
        }
	}
}
