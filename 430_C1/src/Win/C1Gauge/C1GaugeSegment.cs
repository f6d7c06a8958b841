/*
 * Draws and hit-tests a gauge shape in the form of a circular segment. The segment is an outer arc
 * of OuterRadius, closed either by a straight chord or, when InnerRadius is large enough in
 * magnitude, by a second arc through the same two endpoints, with optional rounded corners. The
 * five layout values sit in fields guarded by property setters that ignore out-of-range input and
 * call NotifyOwner on a change, and they are read and written as XML attributes with matching
 * defaults. DrawShape and GetRegion both scale the values, shift StartAngle so that 0 points up,
 * and pass them to CreateGraphicsPath, which builds the outline around the origin. Each caller
 * then translates that outline to the shape's screen position for painting, hit testing or a
 * region.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Announce of C1GaugeSegment class.
    /// </summary>
public class C1GaugeSegment : C1GaugeFilledShape
{
    #region Private fields

    /// <summary>
    /// Tolerance below which a scaled radius, angle or distance counts as zero, so degenerate
    /// shapes and zero-length arcs are skipped instead of drawn.
    /// </summary>
    private const double Epsilon = 1e-11;
    /// <summary>
    /// Factors for converting between degrees, used by the public angles and GraphicsPath.AddArc,
    /// and the radians that Math.Sin, Math.Cos and Math.Acos work in.
    /// </summary>
    private const double DegreesToRadians = 0.017453292519943295;
    private const double RadiansToDegrees = 57.29577951308232;

    /// <summary>
    /// Logical radius of the closing arc. Zero means a straight chord, and so does a magnitude too
    /// small to span the chord. The sign chooses the side of the chord on which the arc's center is
    /// placed.
    /// </summary>
    private double _innerRadius;
    private double _cornerRadius;
    private double _outerRadius = 100.0;
    /// <summary>
    /// With the defaults of -120 start and 240 sweep, the arc runs from the lower left over the top
    /// to the lower right, because StartAngle 0 is the top of the circle.
    /// </summary>
    private double _startAngle = -120.0;
    private double _sweepAngle = 240.0;

    #endregion Private fields

    #region Constructors / destructors

    /// <summary>
    /// Constructs new object of C1GaugeSegment class.
    /// </summary>
    public C1GaugeSegment() : base()
    {
    }

    #endregion Constructors / destructors

    #region Implemented protected members

    /// <summary>
    /// Gets name of Xml node that will be used for serialization.
    /// </summary>
    /// <returns>Name of Xml node that will be used for serialization</returns>
    internal override string GetXmlNodeName()
    {
        // Element name used for this shape in the gauge XML; LoadAttributes and SaveAttributes
        // handle its attributes.
        return "segment";
    }

    /// <summary>
    /// Load Xml attributes from node.
    /// </summary>
    /// <param name="node">Node that is used for loading</param>
    internal override void LoadAttributes(System.Xml.XmlNode node)
    {
        // Base attributes load first. Each value then goes through its property setter, so an
        // attribute that a setter refuses, such as a negative outerRadius or a sweepAngle of 360,
        // leaves the current value in place without throwing.
        base.LoadAttributes(node);
        this.OuterRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "outerRadius", 100.0);
        this.InnerRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "innerRadius", 0.0);
        this.CornerRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "cornerRadius", 0.0);
        this.StartAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "startAngle", -120.0);
        this.SweepAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "sweepAngle", 240.0);
    }

    /// <summary>
    /// Save Xml attributes to writer.
    /// </summary>
    /// <param name="writer">Writer that is used for saving</param>
    internal override void SaveAttributes(System.Xml.XmlWriter writer)
    {
        base.SaveAttributes(writer);
        // The default passed with each attribute matches the one LoadAttributes uses and the field
        // initializer, so all three must be changed together.
        GaugeXmlHelper.WriteDoubleAttribute(writer, "outerRadius", this.OuterRadius, 100.0);
        GaugeXmlHelper.WriteDoubleAttribute(writer, "innerRadius", this.InnerRadius, 0.0);
        GaugeXmlHelper.WriteDoubleAttribute(writer, "cornerRadius", this.CornerRadius, 0.0);
        GaugeXmlHelper.WriteDoubleAttribute(writer, "startAngle", this.StartAngle, -120.0);
        GaugeXmlHelper.WriteDoubleAttribute(writer, "sweepAngle", this.SweepAngle, 240.0);
    }

    /// <summary>
    /// Creates new instance of the same class using default constructor.
    /// </summary>
    /// <returns>New instance of the same class</returns>
    internal override C1GaugeBaseShape CreateInstance()
    {
        return new C1GaugeSegment();
    }

    /// <summary>
    /// Copies all settings from another shape to the current.
    /// </summary>
    /// <param name="shape">Source shape</param>
    internal override void CopySettingsFrom(C1GaugeBaseShape shape)
    {
        base.CopySettingsFrom(shape);
        // A direct cast: any shape that is not a C1GaugeSegment throws InvalidCastException here,
        // after the base settings have already been copied.
        C1GaugeSegment tmp = (C1GaugeSegment)shape;
        // Fields are copied directly, bypassing the setters, so no NotifyOwner call is made for
        // these values.
        _outerRadius = tmp._outerRadius;
        _innerRadius = tmp._innerRadius;
        _cornerRadius = tmp._cornerRadius;
        _startAngle = tmp._startAngle;
        _sweepAngle = tmp._sweepAngle;
    }

    #endregion Implemented protected members

    #region Public properties

    /// <summary>
    /// Specifies the logical radius of the circular segment.
    /// </summary>
    [DefaultValue(100.0)]
    [C1Category("Layout")]
    [C1Description("C1GaugeSegment.OuterRadius", "Specifies the logical radius of the circular segment.")]
    public double OuterRadius
    {
        get
        {
            return _outerRadius;
        }
        set
        {
            // Negative values are ignored, and so is NaN because it fails the >= test. Assigning
            // the current value is also a no-op, so NotifyOwner runs only on a real change.
            if (_outerRadius != value && value >= 0.0)
            {
                _outerRadius = value;
                this.NotifyOwner();
            }
        }
    }

    /// <summary>
    /// Specifies the radius of the 'chord' line.
    /// </summary>
    [DefaultValue(0.0)]
    [C1Category("Layout")]
    [C1Description("C1GaugeSegment.InnerRadius", "Specifies the radius of the 'chord' line.")]
    public double InnerRadius
    {
        get
        {
            return _innerRadius;
        }
        set
        {
            // Unlike the other radii, negative values are accepted because the sign picks the side
            // of the chord for the closing arc's center. Only NaN is refused.
            if (_innerRadius != value && !Double.IsNaN(value))
            {
                _innerRadius = value;
                this.NotifyOwner();
            }
        }
    }

    /// <summary>
    /// Specifies the radius for the segment corners.
    /// </summary>
    [DefaultValue(0.0)]
    [C1Category("Layout")]
    [C1Description("C1GaugeSegment.CornerRadius", "Specifies the radius for the segment corners.")]
    public double CornerRadius
    {
        get
        {
            return _cornerRadius;
        }
        set
        {
            // Refuses negative and NaN values. A radius larger than the segment can hold is
            // clamped later in CreateGraphicsPath, not here.
            if (_cornerRadius != value && value >= 0.0)
            {
                _cornerRadius = value;
                this.NotifyOwner();
            }
        }
    }

    /// <summary>
    /// Start angle for the C1GaugeSegment. 0 is the topmost point of the circumference.
    /// </summary>
    [DefaultValue(-120.0)]
    [C1Category("Layout")]
    [C1Description("C1GaugeSegment.StartAngle", "Start angle for the C1GaugeSegment. 0 is the topmost point of the circumference.")]
    public double StartAngle
    {
        get
        {
            return _startAngle;
        }
        set
        {
            // Only NaN is refused. No range check is made, and the angle is not wrapped before 270
            // is added at draw time.
            if (_startAngle != value && !Double.IsNaN(value))
            {
                _startAngle = value;
                this.NotifyOwner();
            }
        }
    }

    /// <summary>
    /// Sweep angle for the C1GaugeSegment.
    /// </summary>
    [DefaultValue(240.0)]
    [C1Category("Layout")]
    [C1Description("C1GaugeSegment.SweepAngle", "Sweep angle for the C1GaugeSegment.")]
    public double SweepAngle
    {
        get
        {
            return _sweepAngle;
        }
        set
        {
            // The range is open at both ends, so a full 360 or -360 and NaN are refused. A
            // negative sweep is allowed and is turned into a positive one when the path is built.
            if (_sweepAngle != value && value > -360.0 && value < 360.0)
            {
                _sweepAngle = value;
                this.NotifyOwner();
            }
        }
    }

    #endregion Public properties

    #region Implemented internal members

    /// <summary>
    /// Draws the shape on the specified graphics surface.
    /// </summary>
    /// <param name="g">Graphics surface</param>
    /// <param name="spi">All the required information for rendering the gauge</param>
    internal override void DrawShape(System.Drawing.Graphics g, LayoutBox spi)
    {
        // Outer radius scaled to device units (OuterRadius times spi.scale). A shape that scales
        // to nothing returns before any painting, hit region or overlay.
        double outerDiameter = this.OuterRadius * spi.scale;
        if (outerDiameter <= Epsilon)
        {
            return;
        }
        double innerDiameter = this.InnerRadius * spi.scale;
        double cornerRadius = this.CornerRadius * spi.scale;
        // GDI+ measures angles clockwise from the positive x-axis with y growing downward, so
        // adding 270 maps StartAngle 0 to straight up. For example, the default -120 becomes 150,
        // the lower left.
        double startAngle = this.StartAngle + 270.0;
        double sweepAngle = this.SweepAngle;
        this.RenderTo(g);
        // The path is built with the circle's center at (0,0), so it only lands in place through
        // the translation below.
        GraphicsPath gp = this.CreateGraphicsPath(startAngle, sweepAngle, outerDiameter,
            innerDiameter, cornerRadius);
        float HPos = this.GetScreenX(spi);
        float VPos = this.GetScreenY(spi);
        g.TranslateTransform(HPos, VPos);
        // The brush gets the bounding square of the whole outer circle rather than of the segment
        // alone, so whatever the brush lays out over that rectangle spans the full circle. For
        // example, radius 50 gives (-50,-50,100,100).
        GaugeRect rcOuter = new GaugeRect(-outerDiameter, -outerDiameter,
            outerDiameter + outerDiameter, outerDiameter + outerDiameter);
        Brush fill = this.Filling.CreateBrush(rcOuter);
        // CreateBrush and CreatePen may return null, in which case filling or stroking is skipped.
        // Each object created here is disposed right after use.
        if (fill != null)
        {
            g.FillPath(fill, gp);
            fill.Dispose();
        }
        Pen pen = this.Border.CreatePen(spi.scale);
        if (pen != null)
        {
            g.DrawPath(pen, gp);
            pen.Dispose();
        }
        // The transform is reset before hit testing, so the hit region is moved by its own matrix
        // rather than by g's transform.
        g.ResetTransform();
        if (this.CanHitTest())
        {
            // The same screen offset used for painting is applied to a region built from the path,
            // so the hit area matches what was drawn.
            Matrix hMatrix = new Matrix();
            hMatrix.Translate(HPos, VPos);
            System.Drawing.Region hRegion = new System.Drawing.Region(gp);
            hRegion.Transform(hMatrix);
            hMatrix.Dispose();
            HitRegion hShapeData = new HitRegion(this);
            hShapeData.Union(hRegion);
            hRegion.Dispose();
            // Clipping to g.Clip keeps the parts of the shape outside the current drawing area out
            // of the exported hit region.
            hShapeData.Intersect(g.Clip);
            this.ExportTo(hShapeData);
        }
        gp.Dispose();
        // The overlay is drawn last, after the transform reset, so it lies on top of the filled
        // segment.
        this.DrawOverlay(g);
    }

    /// <summary>
    /// Gets region of shape.
    /// </summary>
    /// <param name="spi">Elements dimensions / geometry</param>
    /// <param name="scaleFactor">Additional scale factor</param>
    /// <returns>Region</returns>
    internal override System.Drawing.Region GetRegion(LayoutBox spi, double scaleFactor)
    {
        // Same geometry as DrawShape, with the extra scaleFactor applied to every length; angles
        // are not scaled.
        double globalScaleFactor = spi.scale * scaleFactor;
        double outerDiameter = this.OuterRadius * globalScaleFactor;
        if (outerDiameter <= Epsilon)
        {
            // Callers must handle null, which is returned when the scaled radius is at most
            // Epsilon.
            return null;
        }
        double innerDiameter = this.InnerRadius * globalScaleFactor;
        double cornerRadius = this.CornerRadius * globalScaleFactor;
        double startAngle = this.StartAngle + 270.0;
        double sweepAngle = this.SweepAngle;
        GraphicsPath gp = this.CreateGraphicsPath(startAngle, sweepAngle, outerDiameter,
            innerDiameter, cornerRadius);
        System.Drawing.Region result = new System.Drawing.Region(gp);
        // The path is centered on the origin, so the region is shifted to the shape's screen
        // position. The returned Region is new and is not disposed here.
        result.Translate(this.GetScreenX(spi), this.GetScreenY(spi));
        gp.Dispose();
        return result;
    }

    #endregion Implemented internal members

    #region Additional private methods

    /// <summary>
    /// Creates arc region.
    /// </summary>
    /// <param name="startAngle">Start angle</param>
    /// <param name="sweepAngle">Sweep angle</param>
    /// <param name="Radius1">Radius of first arc of segment</param>
    /// <param name="Radius2">Radius of second arc of segment</param>
    /// <param name="roundings">Radius of segment corners</param>
    /// <returns>Region with specified arc</returns>
    private GraphicsPath CreateGraphicsPath(double startAngle, double sweepAngle,
        double Radius1, double Radius2, double roundings)
    {
        // Builds a single figure from pieces added in order: the outer arc, a corner arc, the
        // closing arc or line, and another corner arc. GDI+ joins consecutive pieces of a figure
        // with straight lines, so each piece is placed to start where the previous one ends.
        // Radius1 is the outer radius, Radius2 the signed closing radius and roundings the corner
        // radius, all already scaled; angles arrive in GDI+ degrees.
        GraphicsPath gp = new GraphicsPath();
        // A negative sweep becomes the equivalent positive one starting at its other end, so later
        // steps can assume a clockwise sweep. For example, start 150 with sweep -60 becomes start
        // 90 with sweep 60.
        if (sweepAngle < 0.0)
        {
            startAngle += sweepAngle;
            sweepAngle = Math.Abs(sweepAngle);
        }
        // Convert angles to radians
        startAngle *= DegreesToRadians;
        sweepAngle *= DegreesToRadians;
        double endAngle = startAngle + sweepAngle;
        // P1 and P2 are the start and end points of the outer arc, relative to the center; the
        // closing chord or arc connects them.
        double P1CosAngle = Math.Cos(startAngle) * Radius1;
        double P1SinAngle = Math.Sin(startAngle) * Radius1;
        double P2CosAngle = Math.Cos(endAngle) * Radius1;
        double P2SinAngle = Math.Sin(endAngle) * Radius1;
        double R1Squared;
        double R2Squared = 0.0;
        bool useTheOtherCicrcleCenterpoint = false;
        bool switchStartpoints = false;
        if (Radius2 != 0.0)
        {
            // R1Squared holds Radius2 squared and R2Squared the squared half-chord between P1 and
            // P2; an arc of radius |Radius2| can pass through both points only when the former is
            // at least the latter. Example: Radius1 100 with sweep 90 gives a half-chord of 70.71,
            // squared 5000. Radius2 100 (10000) then yields an arc, while Radius2 50 (2500) falls
            // back to the straight chord.
            R1Squared = Radius2 * Radius2;
            R2Squared = ((P2CosAngle - P1CosAngle) * (P2CosAngle - P1CosAngle) +
                (P2SinAngle - P1SinAngle) * (P2SinAngle - P1SinAngle)) * 0.25;
            if (R1Squared >= R2Squared)
            {
                useTheOtherCicrcleCenterpoint = true;
                // R2Squared now holds the distance from the chord midpoint to the closing arc's
                // center, by Pythagoras; with the numbers above, sqrt(10000 - 5000) = 70.71.
                R2Squared = Math.Sqrt(R1Squared - R2Squared);
                // A negative Radius2 only flips the side of the chord on which that center is
                // placed; its magnitude is used from here on.
                if (Radius2 < 0.0)
                {
                    Radius2 = Math.Abs(Radius2);
                    switchStartpoints = true;
                }
            }
        }
        double arcAngle;
        double cosAng;
        double cosAng2;
        double sinAng;
        double arcAngle2;
        double arcR;
        double arcX;
        double arcY;
        double roundingAngle2;
        // Half the sweep in radians. In the rounded arc cases it is reused as the angle from the
        // bisector to each corner circle's center.
        double ANDRad2 = sweepAngle * 0.5;
        // x and w give the bounding square of the outer circle, (-Radius1, -Radius1, 2*Radius1,
        // 2*Radius1), as AddArc expects.
        float x = (float)(-Radius1);
        float w = (float)(Radius1 + Radius1);
        float t;
        if (useTheOtherCicrcleCenterpoint)
        {
            // arcAngle is the direction of the outer arc's bisector, and (cosAng2, sinAng) is the
            // midpoint of the chord.
            arcAngle = startAngle + ANDRad2;
            cosAng2 = (P1CosAngle + P2CosAngle) * 0.5;
            sinAng = (P1SinAngle + P2SinAngle) * 0.5;
            // For a positive Radius2 the closing center lies on the far side of the chord from the
            // outer arc, so the closing arc bows toward the outer arc. For a negative one the
            // center lies on the outer arc's side and the arc bows the other way.
            if (!switchStartpoints)
            {
                arcX = (Math.Cos(arcAngle + Math.PI) * R2Squared) + cosAng2;
                arcY = (Math.Sin(arcAngle + Math.PI) * R2Squared) + sinAng;
            }
            else
            {
                arcX = (Math.Cos(arcAngle) * R2Squared) + cosAng2;
                arcY = (Math.Sin(arcAngle) * R2Squared) + sinAng;
            }
            // R1Squared is reused as the distance from the origin to the closing center. Radius2
            // equal to a positive Radius1 puts that center at the origin (70.71 - 70.71 for a 90
            // degree sweep), so both arcs coincide and rounding is switched off.
            R1Squared = Math.Sqrt(arcX * arcX + arcY * arcY);
            if (R1Squared < Epsilon)
            {
                roundings = 0.0;
            }
            // Bounding square of the closing arc's circle, for AddArc.
            float x2 = (float)(arcX - Radius2);
            float y2 = (float)(arcY - Radius2);
            float ds2r = (float)(Radius2 + Radius2);
            if (roundings < Epsilon)
            {
                // Half the angle the closing arc subtends at its own center, since its cosine is
                // the center-to-midpoint distance over the radius. The sign and the added PI
                // choose which side of that circle is traced, so the arc runs from P2 back to P1.
                arcR = Math.Acos(R2Squared / Radius2);
                if (!switchStartpoints)
                {
                    arcR = -arcR;
                }
                else
                {
                    arcAngle += Math.PI;
                }
                startAngle *= RadiansToDegrees;
                sweepAngle *= RadiansToDegrees;
                arcAngle *= RadiansToDegrees;
                arcR *= RadiansToDegrees;
                gp.AddArc(x, x, w, w, (float)startAngle, (float)sweepAngle);
                gp.AddArc(x2, y2, ds2r, ds2r, (float)(arcAngle - arcR), (float)(arcR + arcR));
            }
            else
            {
                // From here R2Squared is the distance D between the two centers. Each case below
                // places corner circles of radius r tangent to both arcs. Their centers lie
                // Radius1 plus or minus r from the origin and Radius2 plus or minus r from the
                // closing center. The law of cosines on that triangle gives ANDRad2, the angle at
                // the origin from the bisector, and cosAng, the angle at the closing center.
                R2Squared = R1Squared;
                if (!switchStartpoints)
                {
                    // In this case the corner centers are Radius1 - r from the origin, inside the
                    // outer circle, and Radius2 + r from the closing center, outside the closing
                    // circle.
                    if (Radius2 >= Radius1 || sweepAngle > Math.PI)
                    {
                        // The largest fitting corner radius is half the thickness along the
                        // bisector, (D + Radius1 - Radius2)/2. At or above it, r is clamped and
                        // both angles become 0. Both corner circles then coincide on the bisector,
                        // the main arcs are skipped by the Epsilon checks, and each corner arc
                        // sweeps 180, leaving a circle of that radius.
                        R1Squared = (R2Squared + Radius1 - Radius2) * 0.5;
                        if (roundings >= R1Squared)
                        {
                            ANDRad2 = 0.0;
                            cosAng = 0.0;
                            roundings = R1Squared;
                        }
                        else
                        {
                            // Difference of the two squared tangency distances, used in both
                            // law-of-cosines terms below.
                            R1Squared = (Radius1 - roundings) * (Radius1 - roundings) -
                                (Radius2 + roundings) * (Radius2 + roundings);
                            ANDRad2 = Math.PI - Math.Acos((R2Squared * R2Squared + R1Squared) /
                                ((R2Squared + R2Squared) * (Radius1 - roundings)));
                            cosAng = Math.Acos((R2Squared * R2Squared - R1Squared) /
                                ((R2Squared + R2Squared) * (Radius2 + roundings)));
                        }
                        // Corner centers at arcAngle - ANDRad2, stored in (cosAng2, sinAng), and
                        // at arcAngle + ANDRad2, stored in (arcAngle2, roundingAngle2), both
                        // Radius1 - r from the origin.
                        R1Squared = Radius1 - roundings;
                        cosAng2 = Math.Cos(arcAngle - ANDRad2) * R1Squared;
                        sinAng = Math.Sin(arcAngle - ANDRad2) * R1Squared;
                        arcAngle2 = Math.Cos(arcAngle + ANDRad2) * R1Squared;
                        roundingAngle2 = Math.Sin(arcAngle + ANDRad2) * R1Squared;
                        t = (float)(roundings + roundings);
                        arcAngle *= RadiansToDegrees;
                        cosAng *= RadiansToDegrees;
                        ANDRad2 *= RadiansToDegrees;
                        // Sweep of each corner arc in degrees, turning from the outer circle's
                        // tangent direction to the closing circle's.
                        R1Squared = cosAng - ANDRad2 + 180.0;
                        // Order: trimmed outer arc, end-side corner arc, closing arc traced
                        // backwards, start-side corner arc; an arc with no angle left is skipped.
                        if (ANDRad2 > Epsilon)
                        {
                            gp.AddArc(x, x, w, w, (float)(arcAngle - ANDRad2), (float)(ANDRad2 + ANDRad2));
                        }
                        gp.AddArc((float)(arcAngle2 - roundings), (float)(roundingAngle2 - roundings),
                            t, t, (float)(arcAngle + ANDRad2), (float)R1Squared);
                        if (cosAng > Epsilon)
                        {
                            gp.AddArc(x2, y2, ds2r, ds2r, (float)(arcAngle + cosAng), (float)(-(cosAng + cosAng)));
                        }
                        gp.AddArc((float)(cosAng2 - roundings), (float)(sinAng - roundings),
                            t, t, (float)(arcAngle - cosAng + 180.0), (float)R1Squared);
                    }
                    else
                    {
                        // Here corner centers lie Radius1 + r from the origin and Radius2 - r from
                        // the closing center, with limit (D + Radius2 - Radius1)/2, and the corner
                        // arcs sweep negatively. For example, Radius1 100, sweep 90 and Radius2 80
                        // put the closing center 33.3 from the origin and its apex at 113.3,
                        // beyond the outer arc.
                        R1Squared = (R2Squared + Radius2 - Radius1) * 0.5;
                        if (roundings >= R1Squared)
                        {
                            ANDRad2 = 0.0;
                            cosAng = 0.0;
                            roundings = R1Squared;
                        }
                        else
                        {
                            R1Squared = (Radius1 + roundings) * (Radius1 + roundings) -
                                (Radius2 - roundings) * (Radius2 - roundings);
                            ANDRad2 = Math.Acos((R2Squared * R2Squared + R1Squared) /
                                ((R2Squared + R2Squared) * (Radius1 + roundings)));
                            cosAng = Math.PI - Math.Acos((R2Squared * R2Squared - R1Squared) /
                                ((R2Squared + R2Squared) * (Radius2 - roundings)));
                        }
                        R1Squared = Radius1 + roundings;
                        cosAng2 = Math.Cos(arcAngle - ANDRad2) * R1Squared;
                        sinAng = Math.Sin(arcAngle - ANDRad2) * R1Squared;
                        arcAngle2 = Math.Cos(arcAngle + ANDRad2) * R1Squared;
                        roundingAngle2 = Math.Sin(arcAngle + ANDRad2) * R1Squared;
                        t = (float)(roundings + roundings);
                        arcAngle *= RadiansToDegrees;
                        cosAng *= RadiansToDegrees;
                        ANDRad2 *= RadiansToDegrees;
                        R1Squared = cosAng - ANDRad2 - 180.0;
                        if (ANDRad2 > Epsilon)
                        {
                            gp.AddArc(x, x, w, w, (float)(arcAngle - ANDRad2), (float)(ANDRad2 + ANDRad2));
                        }
                        gp.AddArc((float)(arcAngle2 - roundings), (float)(roundingAngle2 - roundings),
                            t, t, (float)(arcAngle + ANDRad2 + 180.0), (float)R1Squared);
                        if (cosAng > Epsilon)
                        {
                            gp.AddArc(x2, y2, ds2r, ds2r, (float)(arcAngle + cosAng), (float)(-(cosAng + cosAng)));
                        }
                        gp.AddArc((float)(cosAng2 - roundings), (float)(sinAng - roundings),
                            t, t, (float)(arcAngle - cosAng), (float)R1Squared);
                    }
                }
                else if (Radius2 >= Radius1 || sweepAngle < Math.PI)
                {
                    R1Squared = (Radius1 + Radius2 - R2Squared) * 0.5;
                    if (roundings >= R1Squared)
                    {
                        ANDRad2 = 0.0;
                        cosAng = 0.0;
                        roundings = R1Squared;
                    }
                    else
                    {
                        R1Squared = (Radius1 - roundings) * (Radius1 - roundings) -
                            (Radius2 - roundings) * (Radius2 - roundings);
                        ANDRad2 = Math.Acos((R2Squared * R2Squared + R1Squared) /
                            ((R2Squared + R2Squared) * (Radius1 - roundings)));
                        cosAng = Math.Acos((R2Squared * R2Squared - R1Squared) /
                            ((R2Squared + R2Squared) * (Radius2 - roundings)));
                    }
                    R1Squared = Radius1 - roundings;
                    cosAng2 = Math.Cos(arcAngle - ANDRad2) * R1Squared;
                    sinAng = Math.Sin(arcAngle - ANDRad2) * R1Squared;
                    arcAngle2 = Math.Cos(arcAngle + ANDRad2) * R1Squared;
                    roundingAngle2 = Math.Sin(arcAngle + ANDRad2) * R1Squared;
                    t = (float)(roundings + roundings);
                    arcAngle *= RadiansToDegrees;
                    cosAng *= RadiansToDegrees;
                    ANDRad2 *= RadiansToDegrees;
                    R1Squared = 180.0 - cosAng - ANDRad2;
                    if (ANDRad2 > Epsilon)
                    {
                        gp.AddArc(x, x, w, w, (float)(arcAngle - ANDRad2), (float)(ANDRad2 + ANDRad2));
                    }
                    gp.AddArc((float)(arcAngle2 - roundings), (float)(roundingAngle2 - roundings),
                        t, t, (float)(arcAngle + ANDRad2), (float)R1Squared);
                    if (cosAng > Epsilon)
                    {
                        gp.AddArc(x2, y2, ds2r, ds2r, (float)(arcAngle - cosAng + 180.0), (float)(cosAng + cosAng));
                    }
                    gp.AddArc((float)(cosAng2 - roundings), (float)(sinAng - roundings),
                        t, t, (float)(arcAngle + cosAng + 180.0), (float)R1Squared);
                }
                else
                {
                    // Remaining negative case: corner centers are Radius1 + r and Radius2 + r
                    // away, and this branch applies no clamp to roundings.
                    R1Squared = (Radius1 + roundings) * (Radius1 + roundings) -
                        (Radius2 + roundings) * (Radius2 + roundings);
                    ANDRad2 = Math.PI - Math.Acos((R2Squared * R2Squared + R1Squared) /
                        ((R2Squared + R2Squared) * (Radius1 + roundings)));
                    cosAng = Math.PI - Math.Acos((R2Squared * R2Squared - R1Squared) /
                        ((R2Squared + R2Squared) * (Radius2 + roundings)));
                    R1Squared = Radius1 + roundings;
                    cosAng2 = Math.Cos(arcAngle - ANDRad2) * R1Squared;
                    sinAng = Math.Sin(arcAngle - ANDRad2) * R1Squared;
                    arcAngle2 = Math.Cos(arcAngle + ANDRad2) * R1Squared;
                    roundingAngle2 = Math.Sin(arcAngle + ANDRad2) * R1Squared;
                    t = (float)(roundings + roundings);
                    arcAngle *= RadiansToDegrees;
                    cosAng *= RadiansToDegrees;
                    ANDRad2 *= RadiansToDegrees;
                    R1Squared = 180.0 - cosAng - ANDRad2;
                    if (ANDRad2 > Epsilon)
                    {
                        gp.AddArc(x, x, w, w, (float)(arcAngle - ANDRad2), (float)(ANDRad2 + ANDRad2));
                    }
                    gp.AddArc((float)(arcAngle2 - roundings), (float)(roundingAngle2 - roundings),
                        t, t, (float)(arcAngle + ANDRad2 - 180.0), (float)R1Squared);
                    if (cosAng > Epsilon)
                    {
                        gp.AddArc(x2, y2, ds2r, ds2r, (float)(arcAngle - cosAng + 180.0), (float)(cosAng + cosAng));
                    }
                    gp.AddArc((float)(cosAng2 - roundings), (float)(sinAng - roundings),
                        t, t, (float)(arcAngle + cosAng), (float)R1Squared);
                }
            }
        }
        else if (roundings < Epsilon)
        {
            // Straight chord without rounding; a sweep at or below Epsilon leaves the path empty,
            // so nothing is painted.
            if (sweepAngle > Epsilon)
            {
                startAngle *= RadiansToDegrees;
                sweepAngle *= RadiansToDegrees;
                gp.AddArc(x, x, w, w, (float)startAngle, (float)sweepAngle);
                // The line runs from the end of the arc back to its start, closing the segment
                // along the chord.
                gp.AddLine((float)P2CosAngle, (float)P2SinAngle, (float)P1CosAngle, (float)P1SinAngle);
            }
        }
        else
        {
            // Rounded straight chord. The sine of arcAngle equals cos(half sweep), so Radius1
            // times it is the distance from the origin to the chord.
            arcAngle = Math.PI / 2 - ANDRad2;
            // The largest fitting corner radius is half the sagitta, the height between chord and
            // arc. At or above it, cosAng becomes half the sweep, the outer arc vanishes, and two
            // corner arcs of 180 each form a circle of that radius.
            arcR = (1.0 - Math.Cos(ANDRad2)) * Radius1 * 0.5;
            if (roundings >= arcR)
            {
                cosAng = ANDRad2;
                roundings = arcR;
            }
            else
            {
                // Each corner center lies Radius1 - r from the origin and r beyond the chord, and
                // cosAng is its angle inside the arc's end. Example: Radius1 100, sweep 90 and r 5
                // give half-sagitta 14.64 and asin(75.71/95) - 45 degrees, about 7.8. The outer
                // arc therefore shrinks to about 74.3 degrees.
                cosAng = Math.Asin((Math.Sin(arcAngle) * Radius1 + roundings) /
                    (Radius1 - roundings)) - arcAngle;
            }
            // The outer arc is trimmed by cosAng at both ends so that it meets the corner arcs
            // tangentially.
            startAngle += cosAng;
            sweepAngle -= cosAng + cosAng;
            endAngle -= cosAng;
            // Corner circle centers at the trimmed start and end angles.
            R1Squared = Radius1 - roundings;
            cosAng2 = Math.Cos(startAngle) * R1Squared;
            sinAng = Math.Sin(startAngle) * R1Squared;
            arcAngle2 = Math.Cos(endAngle) * R1Squared;
            roundingAngle2 = Math.Sin(endAngle) * R1Squared;
            // Sweep of each corner arc, still in radians, between the outer circle's tangent and
            // the chord direction.
            R1Squared = Math.PI / 2 + arcAngle + cosAng;
            // P1 and P2 are reused as the points where the corner circles touch the chord, joined
            // by the final line.
            P1CosAngle = Math.Cos(startAngle - R1Squared) * roundings + cosAng2;
            P1SinAngle = Math.Sin(startAngle - R1Squared) * roundings + sinAng;
            P2CosAngle = Math.Cos(endAngle + R1Squared) * roundings + arcAngle2;
            P2SinAngle = Math.Sin(endAngle + R1Squared) * roundings + roundingAngle2;
            startAngle *= RadiansToDegrees;
            sweepAngle *= RadiansToDegrees;
            endAngle *= RadiansToDegrees;
            R1Squared *= RadiansToDegrees;
            t = (float)(roundings + roundings);
            // The start corner arc ends at the trimmed start of the outer arc and the end corner
            // arc begins at its trimmed end, so the pieces join without gaps.
            gp.AddArc((float)(cosAng2 - roundings), (float)(sinAng - roundings),
                t, t, (float)(startAngle - R1Squared), (float)R1Squared);
            if (sweepAngle > Epsilon)
            {
                gp.AddArc(x, x, w, w, (float)startAngle, (float)sweepAngle);
            }
            gp.AddArc((float)(arcAngle2 - roundings), (float)(roundingAngle2 - roundings),
                t, t, (float)endAngle, (float)R1Squared);
            gp.AddLine((float)P2CosAngle, (float)P2SinAngle, (float)P1CosAngle, (float)P1SinAngle);
        }
        // The caller disposes the returned path once it has been painted or turned into a Region.
        return gp;
    }

    #endregion Additional private methods
}
}
