/*
 * Draws a gauge segment: an outer circular arc, closed either by a straight chord or by a second
 * circular arc through the same two endpoints, with optional rounded corners. The properties hold
 * the geometry in unscaled units and call Redraw when a valid new value arrives. LoadAttributes,
 * SaveAttributes and CopySettingsFrom move the same five values to and from XML or another
 * segment. DrawShape and GetRegion both scale the radii by the paint info's K, shift the start
 * angle by 270 degrees, ask CreateSegmentPath for a path around the origin, and then move it to
 * the shape's center. DrawShape also fills and outlines the path and registers a hit-test region
 * built from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// Angles are in degrees, with 0 pointing up after the 270-degree shift in DrawShape. The
    /// defaults describe a 240-degree arc running clockwise from about 8 o'clock to 4 o'clock,
    /// closed by a straight chord, with no corner rounding.
    /// </summary>
    internal class C1GaugeSegment : C1GaugeFilledShape
    {
        /// <summary>
        /// Signed value. Its magnitude is the radius of the closing arc, and a negative value puts
        /// that arc's center on the other side of the chord. Zero closes the segment with a
        /// straight chord.
        /// </summary>
        private double _innerRadius;
        private double _cornerRadius;
        private double _outerRadius = 100;
        private double _startAngle = -120;
        /// <summary>
        /// Positive sweeps run clockwise on screen, as GDI+ arc angles do. The setter keeps the
        /// value strictly between -360 and 360.
        /// </summary>
        private double _sweepAngle = 240;

        #region ** ctor

        public C1GaugeSegment()
        {
        }

        #endregion

        #region ** persistence

        internal override string GetXmlNodeName()
        {
            return "segment";
        }

        /// <summary>
        /// Values are assigned through the property setters. A stored value the setter rejects,
        /// such as a negative outerRadius or a sweep of 360, is ignored and the current value is
        /// kept. Each accepted change calls Redraw.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            this.OuterRadius = XmlUtil.Read(node, "outerRadius", 100.0);
            this.InnerRadius = XmlUtil.Read(node, "innerRadius", 0.0);
            this.CornerRadius = XmlUtil.Read(node, "cornerRadius", 0.0);
            this.StartAngle = XmlUtil.Read(node, "startAngle", -120.0);
            this.SweepAngle = XmlUtil.Read(node, "sweepAngle", 240.0);
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            // The default values passed here are the same ones that LoadAttributes falls back to
            // and that the field initializers use.
            XmlUtil.Write(writer, "outerRadius", this.OuterRadius, 100.0);
            XmlUtil.Write(writer, "innerRadius", this.InnerRadius, 0.0);
            XmlUtil.Write(writer, "cornerRadius", this.CornerRadius, 0.0);
            XmlUtil.Write(writer, "startAngle", this.StartAngle, -120.0);
            XmlUtil.Write(writer, "sweepAngle", this.SweepAngle, 240.0);
        }

        internal override C1GaugeBaseShape CreateInstance()
        {
            return new C1GaugeSegment();
        }

        /// <summary>
        /// Writes the fields directly, bypassing the setters, so no Redraw is raised. The cast
        /// throws InvalidCastException when shape is not a C1GaugeSegment.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            base.CopySettingsFrom(shape);
            C1GaugeSegment sh = (C1GaugeSegment)shape;
            _outerRadius = sh._outerRadius;
            _innerRadius = sh._innerRadius;
            _cornerRadius = sh._cornerRadius;
            _startAngle = sh._startAngle;
            _sweepAngle = sh._sweepAngle;
        }

        #endregion

        #region ** properties

        [DefaultValue(100.0)]
        public double OuterRadius
        {
            get { return _outerRadius; }
            set
            {
                // Negative values are ignored, and so is NaN because it fails the >= test. Setting
                // the current value again does not redraw.
                if (_outerRadius != value && value >= 0)
                {
                    _outerRadius = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                // Only NaN is rejected. Negative values are meaningful: they flip which side of
                // the chord the closing arc's center lies on.
                if (_innerRadius != value && !double.IsNaN(value))
                {
                    _innerRadius = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                // Negative and NaN values are ignored. A radius too large for the shape is not
                // rejected here; CreateSegmentPath clamps it while building the path.
                if (_cornerRadius != value && value >= 0)
                {
                    _cornerRadius = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-120.0)]
        public double StartAngle
        {
            get { return _startAngle; }
            set
            {
                // Any non-NaN value is stored as given, without wrapping it into 0 to 360.
                if (_startAngle != value && !double.IsNaN(value))
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(240.0)]
        public double SweepAngle
        {
            get { return _sweepAngle; }
            set
            {
                // Full turns are excluded because the value must be strictly between -360 and 360.
                // NaN fails both comparisons.
                if (_sweepAngle != value && value > -360 && value < 360)
                {
                    _sweepAngle = value;
                    Redraw();
                }
            }
        }

        #endregion

        #region ** layout
        
        /// <summary>
        /// Order matters here. Clipping is set before drawing and reset only at the very end, after
        /// the hit-test spot has copied g.Clip, so the spot is clipped the same way as the painted
        /// shape.
        /// </summary>
        internal override void DrawShape(Graphics g, BasePaintInfo spi)
        {
            double radius = this.OuterRadius * spi.K;
            // Below this scaled radius nothing is painted and no hit-test spot is added.
            if (radius <= 1e-11)
            {
                return;
            }

            double innerRadius = this.InnerRadius * spi.K;
            double cornerRadius = this.CornerRadius * spi.K;

            // Adding 270 maps the property's 0 to GDI+'s 270 degrees, which points straight up.
            // For example, the default -120 becomes 150 degrees, the lower left.
            double startAngle = this.StartAngle + 270;
            double sweepAngle = this.SweepAngle;

            UpdateClipping(g);

            // The path is built around the origin in scaled units; the translation below moves it
            // to the shape's center.
            GraphicsPath gpath = this.CreateSegmentPath(startAngle, sweepAngle, radius, innerRadius, cornerRadius);

            float xc = GetCenterX(spi);
            float yc = GetCenterY(spi);

            g.TranslateTransform(xc, yc);

            // The brush receives the outer circle's bounding square in translated coordinates, for
            // example -100,-100,200,200 for radius 100. Gradients therefore span the full circle
            // even when the segment covers only part of it.
            RectangleD rc = new RectangleD(-radius, -radius, radius + radius, radius + radius);
            Brush brush = Filling.CreateBrush(rc);
            if (brush != null)
            {
                g.FillPath(brush, gpath);
                brush.Dispose();
            }

            Pen pen = Border.CreatePen(spi.K);
            if (pen != null)
            {
                g.DrawPath(pen, gpath);
                pen.Dispose();
            }

            // The translation is removed from the graphics before the region is built. The Matrix
            // below is then the only offset applied to the hit-test geometry.
            g.ResetTransform();

            // All these was done to reduce calculations when hit tesing
            Matrix m = new Matrix();
            // The region is moved into layout coordinates once, here, so hit tests can compare
            // points against it without repeating the path math.
            m.Translate(xc, yc);
            Region reg = new Region(gpath);
            reg.Transform(m);
            m.Dispose();

            HitTestSpot spot = new HitTestSpot(this);
            spot.AppendRegion(reg);
            reg.Dispose();
            spot.UpdateClipping(g.Clip);
            AddSpot(spot);

            gpath.Dispose();

            ResetClipping(g);
        }

        /// <summary>
        /// Uses the same geometry as DrawShape but scales it by spi.K times scaleFactor and draws
        /// nothing. Returns null when the scaled outer radius is effectively zero. The new Region
        /// is not disposed here.
        /// </summary>
        internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
        {
            double k = spi.K * scaleFactor;
            double radius = this.OuterRadius * k;
            if (radius <= 1e-11)
            {
                return null;
            }

            double innerRadius = this.InnerRadius * k;
            double cornerRadius = this.CornerRadius * k;

            double startAngle = this.StartAngle + 270;
            double sweepAngle = this.SweepAngle;

            // calc shape geometry
            GraphicsPath path = this.CreateSegmentPath(startAngle, sweepAngle, radius, innerRadius, cornerRadius);
            Region reg = new Region(path);

            // translate shape into its layout coords
            reg.Translate(GetCenterX(spi), GetCenterY(spi));

            path.Dispose();
            return reg;
        }
        #endregion

        #region ** shape util
        // startAngle, sweepAngle in degrees
        // innerRadius will be considered as absolute value
        private GraphicsPath CreateSegmentPath(double startAngle, double sweepAngle, double outerR, double innerR, double cornerR)
        {
            // Builds, around the origin, the outer arc from startAngle over sweepAngle. It closes
            // that arc with the chord between its endpoints, or with an arc of radius abs(innerR)
            // through those endpoints, optionally rounding both corners with circles of radius
            // cornerR. Consecutive AddArc calls are joined by straight lines in GDI+, which
            // bridges small gaps between the pieces.
            GraphicsPath path = new GraphicsPath();

            // A negative sweep is normalized so that later code can assume a non-negative sweep.
            // For example, start 100 with sweep -40 becomes start 60 with sweep 40.
            if (sweepAngle < 0)
            {
                startAngle += sweepAngle;
                sweepAngle = Math.Abs(sweepAngle);
            }

            // calc points
            startAngle *= 0.017453292519943295;
            // Angles are in radians from here on. Each branch converts back to degrees just before
            // it calls AddArc.
            sweepAngle *= 0.017453292519943295;
            double endAngle = startAngle + sweepAngle;

            // p1 and p2 are the outer arc's start and end points.
            double p1x = Math.Cos(startAngle) * outerR;
            double p1y = Math.Sin(startAngle) * outerR;
            double p2x = Math.Cos(endAngle) * outerR;
            double p2y = Math.Sin(endAngle) * outerR;

            double r, rr = 0, d;
            bool w1 = false, w2 = false;

            // r is innerR squared, and rr first holds the squared half chord. The closing arc can
            // pass through p1 and p2 only when abs(innerR) is at least half the chord. In that
            // case w1 is set and rr becomes the distance from the chord midpoint to the closing
            // arc's center. Example: outer 100 and sweep 240 give a half chord of about 86.6, so
            // innerR 50 falls back to the chord, while innerR 100 gives rr = sqrt(10000 - 7500) =
            // 50.
            if (innerR != 0)
            {
                r = innerR * innerR;
                rr = ((p2x - p1x) * (p2x - p1x) + (p2y - p1y) * (p2y - p1y)) * .25;
                if (r >= rr)
                {
                    w1 = true;
                    rr = Math.Sqrt(r - rr);
                    if (innerR < 0)
                    {
                        innerR = Math.Abs(innerR);
                        // w2 records a negative innerR, which places the closing arc's center on
                        // the other side of the chord.
                        w2 = true;
                    }
                }
            }

            double tmpAngle, mAngle, midX, midY, x, y, xd, yd;
            // tmpAngle holds half the sweep. x1, y1 and d1 describe the outer circle's bounding
            // square.
            tmpAngle = sweepAngle * 0.5;

            float x1 = (float)(-outerR), y1 = (float)(-outerR);
            float d1 = (float)(outerR + outerR);
            float x2, y2, d2, dc;

            if (w1)
            {
                // build path through center
                mAngle = startAngle + tmpAngle;
                // The closing arc's center lies on the bisector line through the chord midpoint,
                // at distance rr from it. For a positive innerR it lies opposite the bisector
                // direction; for a negative innerR it lies along it.
                midX = (p1x + p2x) * .5;
                midY = (p1y + p2y) * .5;
                if (!w2)
                {
                    x = Math.Cos(mAngle + Math.PI) * rr + midX;
                    y = Math.Sin(mAngle + Math.PI) * rr + midY;
                }
                else
                {
                    x = Math.Cos(mAngle) * rr + midX;
                    y = Math.Sin(mAngle) * rr + midY;
                }
                // d is the distance from the origin to the inner center. The corner formulas
                // divide by this distance, so a center at the origin turns corner rounding off.
                // Example: outer 100, sweep 90 and innerR 100 put the center at the origin.
                d = Math.Sqrt(x * x + y * y);
                if (d < 1e-11)
                {
                    cornerR = 0;
                }
                // x2, y2 and d2 describe the inner circle's bounding square.
                x2 = (float)(x - innerR);
                y2 = (float)(y - innerR);
                d2 = (float)(innerR + innerR);

                // there is no corner radius applied - simple figure will be created
                if (cornerR < 1e-11)
                {
                    // p2y is reused to hold half the angle that the chord subtends at the inner
                    // center. The inner arc spans twice that angle, centered on the direction from
                    // the inner center toward the chord, and it uses a negative sweep when innerR
                    // is positive.
                    p2y = Math.Acos(rr / innerR);
                    if (!w2)
                    {
                        p2y = -p2y;
                    }
                    else
                    {
                        mAngle += Math.PI;
                    }
                    startAngle *= 57.29577951308232;
                    sweepAngle *= 57.29577951308232;
                    mAngle *= 57.29577951308232;
                    p2y *= 57.29577951308232;
                    path.AddArc(x1, y1, d1, d1, (float)startAngle, (float)sweepAngle);
                    path.AddArc(x2, y2, d2, d2, (float)(mAngle - p2y), (float)(p2y + p2y));
                }
                else
                {
                    // calc cone angle for corner arcs and points, where corner arcs must start
                    rr = d;
                    // rr now holds the distance from the origin to the inner center. Each of the
                    // four branches places a corner circle of radius cornerR tangent to both
                    // circles. It then uses the law of cosines, in the triangle formed by the
                    // origin, the inner center and the corner center, to find tmpAngle (the corner
                    // center's offset from the bisector, seen from the origin) and p2y (its angle
                    // at the inner center).
                    if (!w2)
                    {
                        // In this case the corner circle lies inside the outer circle, with its
                        // center at outerR - cornerR from the origin. It lies outside the inner
                        // circle, with its center at innerR + cornerR from the inner center.
                        if (innerR >= outerR || sweepAngle > Math.PI)
                        {
                            // This is the largest corner radius that fits: along the line through
                            // both centers the gap between the circles is rr + outerR - innerR,
                            // and a corner circle can fill it at most. At or beyond that size,
                            // tmpAngle and p2y become zero, so the outer and inner arcs are
                            // skipped and the figure consists only of the two corner arcs.
                            d = (rr + outerR - innerR) * .5;
                            if (cornerR >= d)
                            {
                                tmpAngle = 0;
                                p2y = 0;
                                cornerR = d;
                            }
                            else
                            {
                                // d is the difference of the squared side lengths, used by both
                                // law-of-cosines terms below.
                                d = (outerR - cornerR) * (outerR - cornerR) -
                                    (innerR + cornerR) * (innerR + cornerR);
                                tmpAngle = Math.PI - Math.Acos((rr * rr + d) / ((rr + rr) * (outerR - cornerR)));
                                p2y = Math.Acos((rr * rr - d) / ((rr + rr) * (innerR + cornerR)));
                            }
                            d = outerR - cornerR;
                            x = Math.Cos(mAngle - tmpAngle) * d;
                            y = Math.Sin(mAngle - tmpAngle) * d;
                            xd = Math.Cos(mAngle + tmpAngle) * d;
                            yd = Math.Sin(mAngle + tmpAngle) * d;
                            dc = (float)(cornerR + cornerR);
                            mAngle *= 57.29577951308232;
                            p2y *= 57.29577951308232;
                            tmpAngle *= 57.29577951308232;
                            // d is the sweep of each corner arc in degrees, from its tangent point
                            // on the outer circle to its tangent point on the inner circle.
                            d = p2y - tmpAngle + 180;

                            // The pieces are added in this order: outer arc, end-side corner,
                            // inner arc swept backward, start-side corner.
                            if (tmpAngle > 1e-11)
                            {
                                path.AddArc(x1, y1, d1, d1, (float)(mAngle - tmpAngle), (float)(tmpAngle + tmpAngle));
                            }
                            path.AddArc((float)(xd - cornerR), (float)(yd - cornerR), dc, dc, (float)(mAngle + tmpAngle), (float)d);
                            if (p2y > 1e-11)
                                path.AddArc(x2, y2, d2, d2, (float)(mAngle + p2y), (float)(-(p2y + p2y)));   // inner arc
                            path.AddArc((float)(x - cornerR), (float)(y - cornerR), dc, dc, (float)(mAngle - p2y + 180), (float)d);
                        }
                        else
                        {
                            // This is the mirror case: a positive innerR smaller than outerR, with
                            // a sweep of at most 180 degrees. Here the corner circle lies outside
                            // the outer circle (at outerR + cornerR) and inside the inner circle
                            // (at innerR - cornerR), so the fit limit becomes rr + innerR -
                            // outerR.
                            d = (rr + innerR - outerR) * .5;
                            if (cornerR >= d)
                            {
                                tmpAngle = 0;
                                p2y = 0;
                                cornerR = d;
                            }
                            else
                            {
                                d = (outerR + cornerR) * (outerR + cornerR) -
                                    (innerR - cornerR) * (innerR - cornerR);
                                tmpAngle = Math.Acos((rr * rr + d) / ((rr + rr) * (outerR + cornerR)));
                                p2y = Math.PI - Math.Acos((rr * rr - d) / ((rr + rr) * (innerR - cornerR)));
                            }

                            d = outerR + cornerR;
                            x = Math.Cos(mAngle - tmpAngle) * d;
                            y = Math.Sin(mAngle - tmpAngle) * d;
                            xd = Math.Cos(mAngle + tmpAngle) * d;
                            yd = Math.Sin(mAngle + tmpAngle) * d;
                            dc = (float)(cornerR + cornerR);
                            mAngle *= 57.29577951308232;
                            p2y *= 57.29577951308232;
                            tmpAngle *= 57.29577951308232;
                            d = p2y - tmpAngle - 180;

                            if (tmpAngle > 1e-11)
                            {
                                path.AddArc(x1, y1, d1, d1, (float)(mAngle - tmpAngle), (float)(tmpAngle + tmpAngle));
                            }
                            path.AddArc((float)(xd - cornerR), (float)(yd - cornerR), dc, dc, (float)(mAngle + tmpAngle + 180), (float)d);
                            if (p2y > 1e-11)
                                path.AddArc(x2, y2, d2, d2, (float)(mAngle + p2y), (float)(-(p2y + p2y)));   // inner arc
                            path.AddArc((float)(x - cornerR), (float)(y - cornerR), dc, dc, (float)(mAngle - p2y), (float)d);
                        }
                    }
                    else
                    {
                        // Negative innerR, with innerR at least outerR or a sweep under 180
                        // degrees. The corner circle lies inside both circles (at outerR - cornerR
                        // and innerR - cornerR) and fits only while cornerR is below (outerR +
                        // innerR - rr) / 2.
                        if (innerR >= outerR || sweepAngle < Math.PI)
                        {
                            d = (outerR + innerR - rr) * .5;
                            if (cornerR >= d)
                            {
                                tmpAngle = 0;
                                p2y = 0;
                                cornerR = d;
                            }
                            else
                            {
                                d = (outerR - cornerR) * (outerR - cornerR) -
                                    (innerR - cornerR) * (innerR - cornerR);
                                tmpAngle = Math.Acos((rr * rr + d) / ((rr + rr) * (outerR - cornerR)));
                                p2y = Math.Acos((rr * rr - d) / ((rr + rr) * (innerR - cornerR)));
                            }
                            d = outerR - cornerR;
                            x = Math.Cos(mAngle - tmpAngle) * d;
                            y = Math.Sin(mAngle - tmpAngle) * d;
                            xd = Math.Cos(mAngle + tmpAngle) * d;
                            yd = Math.Sin(mAngle + tmpAngle) * d;
                            dc = (float)(cornerR + cornerR);
                            mAngle *= 57.29577951308232;
                            p2y *= 57.29577951308232;
                            tmpAngle *= 57.29577951308232;
                            d = 180 - p2y - tmpAngle;

                            if (tmpAngle > 1e-11)
                            {
                                path.AddArc(x1, y1, d1, d1, (float)(mAngle - tmpAngle), (float)(tmpAngle + tmpAngle));
                            }
                            path.AddArc((float)(xd - cornerR), (float)(yd - cornerR), dc, dc, (float)(mAngle + tmpAngle), (float)d);
                            if (p2y > 1e-11)
                                path.AddArc(x2, y2, d2, d2, (float)(mAngle - p2y + 180), (float)(p2y + p2y));
                            path.AddArc((float)(x - cornerR), (float)(y - cornerR), dc, dc, (float)(mAngle + p2y + 180), (float)d);
                        }
                        else
                        {
                            // Remaining negative case: the corner circle lies outside both circles
                            // (at outerR + cornerR and innerR + cornerR). The angles come straight
                            // from the law of cosines, without a fit limit.
                            d = (outerR + cornerR) * (outerR + cornerR) -
                                (innerR + cornerR) * (innerR + cornerR);
                            tmpAngle = Math.PI - Math.Acos((rr * rr + d) / ((rr + rr) * (outerR + cornerR)));
                            p2y = Math.PI - Math.Acos((rr * rr - d) / ((rr + rr) * (innerR + cornerR)));

                            d = outerR + cornerR;
                            x = Math.Cos(mAngle - tmpAngle) * d;
                            y = Math.Sin(mAngle - tmpAngle) * d;
                            xd = Math.Cos(mAngle + tmpAngle) * d;
                            yd = Math.Sin(mAngle + tmpAngle) * d;
                            dc = (float)(cornerR + cornerR);
                            mAngle *= 57.29577951308232;
                            p2y *= 57.29577951308232;
                            tmpAngle *= 57.29577951308232;
                            d = 180 - p2y - tmpAngle;

                            if (tmpAngle > 1e-11)
                            {
                                path.AddArc(x1, y1, d1, d1, (float)(mAngle - tmpAngle), (float)(tmpAngle + tmpAngle));
                            }
                            path.AddArc((float)(xd - cornerR), (float)(yd - cornerR), dc, dc, (float)(mAngle + tmpAngle - 180), (float)d);
                            if (p2y > 1e-11)
                                path.AddArc(x2, y2, d2, d2, (float)(mAngle - p2y + 180), (float)(p2y + p2y));
                            path.AddArc((float)(x - cornerR), (float)(y - cornerR), dc, dc, (float)(mAngle + p2y), (float)d);
                        }
                    }
                }
            }
            else
            {
                // build straight path
                if (cornerR < 1e-11)
                {
                    // A zero sweep leaves the path empty. Otherwise the outer arc is closed by a
                    // line from p2 back to p1.
                    if (sweepAngle > 1e-11)
                    {
                        startAngle *= 57.29577951308232;
                        sweepAngle *= 57.29577951308232;
                        path.AddArc(x1, y1, d1, d1, (float)startAngle, (float)sweepAngle);
                        path.AddLine((float)p2x, (float)p2y, (float)p1x, (float)p1y);
                    }
                }
                else
                {
                    // mAngle is 90 degrees minus half the sweep. rr is half the height of the arc
                    // above its chord, which is the largest corner radius that fits between them.
                    // For sweep 240 and outerR 100 it is (1 + 0.5) * 100 / 2 = 75.
                    mAngle = Math.PI * .5 - tmpAngle;
                    rr = (1 - Math.Cos(tmpAngle)) * outerR * .5;
                    // A corner radius that is too large is clamped. d then becomes half the sweep,
                    // so the outer arc shrinks to nothing and the two corners meet.
                    if (cornerR >= rr)
                    {
                        d = tmpAngle;
                        cornerR = rr;
                    }
                    else
                    {
                        // d is the angle from each outer endpoint to the point where the corner
                        // circle touches the outer arc. That circle is centered outerR - cornerR
                        // from the origin and cornerR from the chord. Example: for sweep 180,
                        // outerR 100 and cornerR 10, mAngle is 0 and d = asin(10 / 90), about 6.38
                        // degrees.
                        d = Math.Asin((Math.Sin(mAngle) * outerR + cornerR) / (outerR - cornerR)) - mAngle;
                    }

                    // The outer arc is trimmed by d at both ends. x, y and xd, yd are the two
                    // corner centers.
                    startAngle += d;
                    sweepAngle -= d + d;
                    endAngle -= d;
                    rr = outerR - cornerR;
                    x = Math.Cos(startAngle) * rr;
                    y = Math.Sin(startAngle) * rr;
                    xd = Math.Cos(endAngle) * rr;
                    yd = Math.Sin(endAngle) * rr;
                    // rr becomes the sweep of each corner arc, 96.38 degrees in the example above.
                    // p1 becomes the point where the start-side corner arc begins, and p2 the
                    // point where the end-side one ends; the final line joins them.
                    rr = Math.PI * .5 + mAngle + d;

                    p1x = Math.Cos(startAngle - rr) * cornerR + x;
                    p1y = Math.Sin(startAngle - rr) * cornerR + y;
                    p2x = Math.Cos(endAngle + rr) * cornerR + xd;
                    p2y = Math.Sin(endAngle + rr) * cornerR + yd;

                    startAngle *= 57.29577951308232;
                    sweepAngle *= 57.29577951308232;
                    endAngle *= 57.29577951308232;
                    rr *= 57.29577951308232;
                    dc = (float)(cornerR + cornerR);

                    // points and corner arcs
                    path.AddArc((float)(x - cornerR), (float)(y - cornerR), dc, dc, (float)(startAngle - rr), (float)rr);

                    // The outer arc is skipped when the corners have used up the whole sweep.
                    if (sweepAngle > 1e-11)
                        path.AddArc(x1, y1, d1, d1, (float)startAngle, (float)sweepAngle);

                    path.AddArc((float)(xd - cornerR), (float)(yd - cornerR), dc, dc, (float)endAngle, (float)rr);
                    path.AddLine((float)p2x, (float)p2y, (float)p1x, (float)p1y);
                }
            }

            return path;
        }
        #endregion
    }
}
