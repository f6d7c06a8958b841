/*
 * Implements a linear gauge that places pointers along a straight axis. The axis start and length,
 * and the transversal base origin and factor, are fractions that a LinearLayout, built in
 * CreatePaintInfo and read back through PaintInfo, turns into pixel geometry. Property setters
 * ignore unchanged values, and most also ignore NaN; any accepted change calls
 * InvalidateGauge(true). The Load/Save pairs carry the orientation and the five fractions through
 * XML. GetAlphaAt maps a mouse coordinate back to an axis fraction, and DrawPointer does the
 * reverse to paint a pointer and register its hit region.
 */
namespace C1.Win.C1Gauge
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.C1Gauge.Design;
    using C1.Win.C1Gauge.Localization;

    [ToolboxItem(false)]
    [Designer(typeof(LinearGaugeDesigner))]
    [DesignTimeVisible(false)]
    public class C1LinearGauge : C1GaugeBase
    {
        /// <summary>
        /// The fraction defaults below must match the DefaultValue attributes and the defaults
        /// passed in the XML load/save calls, or designer serialization and XML round trips will
        /// disagree about which values are defaults.
        /// </summary>
        private C1GaugeOrientation _orientation;
        private double _axisLength = 0.9;
        private double _axisStart = 0.05;
        private double _baseOrigin = 0.09;
        private double _baseFactor = 0.82;
        /// <summary>
        /// NaN means there is no off position, so a pointer whose value is NaN is not drawn at all
        /// (see DrawPointer).
        /// </summary>
        private double _offPosition = double.NaN;

        public C1LinearGauge() : base()
        {
        }

        /// <summary>
        /// Element name this gauge type uses in the gauge XML.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "linearGauge";
        }

        /// <summary>
        /// Values go through the property setters, so each change invalidates the gauge. A NaN read
        /// for AxisStart, AxisLength, BaseOrigin or BaseFactor is ignored by its setter and the
        /// current value stays, while OffPosition takes NaN.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            string val = GaugeXmlHelper.ReadStringAttribute(node, "orientation", string.Empty);
            // A missing orientation attribute falls back to Horizontal. A name that is not a
            // C1GaugeOrientation member makes Enum.Parse throw an ArgumentException.
            if (val.Length > 0)
            {
                Orientation = (C1GaugeOrientation)System.Enum.Parse(typeof(C1GaugeOrientation), val);
            }
            else
            {
                Orientation = C1GaugeOrientation.Horizontal;
            }
            AxisStart = GaugeXmlHelper.ReadDoubleAttribute(node, "axisStart", 0.05);
            AxisLength = GaugeXmlHelper.ReadDoubleAttribute(node, "axisLength", 0.9);
            OffPosition = GaugeXmlHelper.ReadDoubleAttribute(node, "offPosition", double.NaN);
            BaseOrigin = GaugeXmlHelper.ReadDoubleAttribute(node, "baseOrigin", 0.09);
            BaseFactor = GaugeXmlHelper.ReadDoubleAttribute(node, "baseFactor", 0.82);
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            // Horizontal is left unwritten because the loaders treat a missing attribute as
            // Horizontal.
            if (Orientation != C1GaugeOrientation.Horizontal)
            {
                writer.WriteAttributeString("orientation", Orientation.ToString());
            }
            GaugeXmlHelper.WriteDoubleAttribute(writer, "axisStart", AxisStart, 0.05);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "axisLength", AxisLength, 0.9);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "offPosition", OffPosition, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "baseOrigin", BaseOrigin, 0.09);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "baseFactor", BaseFactor, 0.82);
        }

        /// <summary>
        /// Reads the same attribute set, with the same defaults and fallback, as LoadAttributes.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);
            string val = GaugeXmlHelper.ReadStringAttribute(node, "orientation", string.Empty);
            if (val.Length > 0)
            {
                Orientation = (C1GaugeOrientation)System.Enum.Parse(typeof(C1GaugeOrientation), val);
            }
            else
            {
                Orientation = C1GaugeOrientation.Horizontal;
            }
            AxisStart = GaugeXmlHelper.ReadDoubleAttribute(node, "axisStart", 0.05);
            AxisLength = GaugeXmlHelper.ReadDoubleAttribute(node, "axisLength", 0.9);
            OffPosition = GaugeXmlHelper.ReadDoubleAttribute(node, "offPosition", double.NaN);
            BaseOrigin = GaugeXmlHelper.ReadDoubleAttribute(node, "baseOrigin", 0.09);
            BaseFactor = GaugeXmlHelper.ReadDoubleAttribute(node, "baseFactor", 0.82);
        }

        /// <summary>
        /// Mirrors SaveAttributes so that view XML round-trips through LoadViewAttributes.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);
            if (Orientation != C1GaugeOrientation.Horizontal)
            {
                writer.WriteAttributeString("orientation", Orientation.ToString());
            }
            GaugeXmlHelper.WriteDoubleAttribute(writer, "axisStart", AxisStart, 0.05);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "axisLength", AxisLength, 0.9);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "offPosition", OffPosition, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "baseOrigin", BaseOrigin, 0.09);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "baseFactor", BaseFactor, 0.82);
        }

        internal override C1GaugeBase CreateInstance()
        {
            // When sited in a designer, the copy is created through the designer host so the host
            // tracks it as a component; otherwise a plain instance is returned.
            if (Site != null)
            {
                IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    return (C1LinearGauge)host.CreateComponent(typeof(C1LinearGauge));
                }
            }
            return new C1LinearGauge();
        }

        internal override void CopySettingsFrom(C1GaugeBase gauge)
        {
            base.CopySettingsFrom(gauge);
            // The cast throws InvalidCastException if the source is not a C1LinearGauge.
            C1LinearGauge source = (C1LinearGauge)gauge;
            // Fields are assigned directly and the setters are bypassed, so no InvalidateGauge
            // call and no NaN filtering happen here.
            _orientation = source._orientation;
            _axisStart = source._axisStart;
            _axisLength = source._axisLength;
            _offPosition = source._offPosition;
            _baseOrigin = source._baseOrigin;
            _baseFactor = source._baseFactor;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int AxisStartCoordinate
        {
            get
            {
                // Computed from the current layout object, not from the fraction properties.
                // Math.Round uses banker's rounding, so 12.5 becomes 12.
                LinearLayout paintInfo = (LinearLayout)PaintInfo;
                return (int)System.Math.Round(paintInfo.startPosition);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int AxisLengthInPixels
        {
            get
            {
                LinearLayout paintInfo = (LinearLayout)PaintInfo;
                // The span can be negative when the axis runs backwards, so this pixel length can
                // be negative too.
                return (int)System.Math.Round(paintInfo.span);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BaseOriginCoordinate
        {
            get
            {
                LinearLayout paintInfo = (LinearLayout)PaintInfo;
                return (int)System.Math.Round(paintInfo.origin);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int BaseFactorInPixels
        {
            get
            {
                LayoutBox paintInfo = (LinearLayout)PaintInfo;
                // Reports the layout scale multiplied by 100 and rounded. For example, a scale of
                // 1.234 gives 123.
                return (int)System.Math.Round(paintInfo.scale * 100.0);
            }
        }

        [C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.Orientation", "Orientation of a C1LinearGauge."), C1.Win.C1Gauge.Localization.C1Category("Appearance"), DefaultValue(C1GaugeOrientation.Horizontal)]
        public C1GaugeOrientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                // Repaints only on a real change.
                if (_orientation != value)
                {
                    _orientation = value;
                    InvalidateGauge(true);
                }
            }
        }

        [DefaultValue(0.05), C1.Win.C1Gauge.Localization.C1Category("Behavior"), C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.AxisStart", "Specifies the fraction-based position where the longitudinal axis starts.")]
        public double AxisStart
        {
            get
            {
                return _axisStart;
            }
            set
            {
                // NaN is rejected silently, so the previous start is kept.
                if (!_axisStart.Equals(value) && !double.IsNaN(value))
                {
                    _axisStart = value;
                    InvalidateGauge(true);
                }
            }
        }

        [C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.AxisLength", "Specifies the fraction-based length of the longitudinal axis. Negative value inverts the direction of the axis."), DefaultValue(0.9), C1.Win.C1Gauge.Localization.C1Category("Behavior")]
        public double AxisLength
        {
            get
            {
                return _axisLength;
            }
            set
            {
                // A negative length is accepted and inverts the axis direction. NaN is ignored.
                if (!_axisLength.Equals(value) && !double.IsNaN(value))
                {
                    _axisLength = value;
                    InvalidateGauge(true);
                }
            }
        }

        [C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.OffPosition", "Specifies the fraction-based position used when the Value is set to Double.NaN."), DefaultValue(double.NaN), C1.Win.C1Gauge.Localization.C1Category("Behavior")]
        public double OffPosition
        {
            get
            {
                return _offPosition;
            }
            set
            {
                // Unlike the other fractions, NaN is accepted here. It turns the off position off.
                if (_offPosition != value)
                {
                    _offPosition = value;
                    InvalidateGauge(true);
                }
            }
        }

        [C1.Win.C1Gauge.Localization.C1Category("Behavior"), C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.BaseOrigin", "Specifies the fraction-based location where the transversal axis starts."), DefaultValue(0.09)]
        public double BaseOrigin
        {
            get
            {
                return _baseOrigin;
            }
            set
            {
                // NaN is ignored, as for the other transversal fraction.
                if (!_baseOrigin.Equals(value) && !double.IsNaN(value))
                {
                    _baseOrigin = value;
                    InvalidateGauge(true);
                }
            }
        }

        [C1.Win.C1Gauge.Localization.C1Category("Behavior"), DefaultValue(0.82), C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.BaseFactor", "Specifies the fraction-based length of the transversal axis. Negative value inverts the direction of the axis.")]
        public double BaseFactor
        {
            get
            {
                return _baseFactor;
            }
            set
            {
                // A negative factor is allowed and inverts the transversal direction.
                if (!_baseFactor.Equals(value) && !double.IsNaN(value))
                {
                    _baseFactor = value;
                    InvalidateGauge(true);
                }
            }
        }

        internal override LayoutBase CreatePaintInfo()
        {
            // Creates the layout object that the coordinate properties, GetAlphaAt and DrawPointer
            // cast PaintInfo back to.
            return new LinearLayout(this);
        }

        /// <summary>
        /// Reports whether the off position lies past the end of the axis in the value direction.
        /// For start 0.05 and length 0.9, the end is 0.95, so an off position of 1.0 is beyond.
        /// When reversed, start becomes 0.95 and length -0.9, so the end is 0.05 and only positions
        /// at or below 0.05 count.
        /// </summary>
        internal override bool OffBeyond()
        {
            bool beyond = false;
            // Without an off position, nothing is beyond.
            if (!double.IsNaN(_offPosition))
            {
                double start = _axisStart;
                double length = _axisLength;
                if (IsReversed)
                {
                    start = start + length;
                    length = -length;
                }
                if (length >= 0)
                {
                    beyond = _offPosition >= (start + length);
                }
                else
                {
                    beyond = _offPosition <= (start + length);
                }
            }
            return beyond;
        }

        internal override double GetAlphaAt(int x, int y)
        {
            // Shorthand for the full overload with no previous alpha and no back end; the body
            // shown does not read those two arguments.
            return GetAlphaAt(x, y, 0, false);
        }

        internal override double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd)
        {
            LinearLayout paintInfo = (LinearLayout)PaintInfo;
            double result = 0;
            // Only the coordinate along the axis matters: y for a vertical layout, x otherwise.
            double pos = (paintInfo.isVertical ? y : x);
            bool corrected = false;
            // A zero span cannot be divided, so the result stays 0 and is treated as clamped.
            if (paintInfo.span == 0)
            {
                corrected = true;
            }
            else
            {
                // Maps the pixel to an axis fraction. With startPosition 20 and span 200, x = 120
                // gives 0.5, and x = 250 gives 1.15, which is clamped to 1 below.
                result = (pos - paintInfo.startPosition) / paintInfo.span;
                if (result < 0)
                {
                    corrected = true;
                    result = 0;
                }
                else
                {
                    if (result > 1)
                    {
                        corrected = true;
                        result = 1;
                    }
                }
            }
            // A clamped point may really be aiming at the off position. It becomes NaN when it
            // lies outside the axis on the same side as the off value and closer to the off value
            // than to the axis end.
            if (corrected && !double.IsNaN(paintInfo.offValue))
            {
                double min = paintInfo.startPosition;
                double max = min + paintInfo.span;
                // A negative span puts the start above the end, so the bounds are swapped to keep
                // min <= max.
                if (min > max)
                {
                    double tmp = min;
                    min = max;
                    max = tmp;
                }
                if (pos < min && paintInfo.offValue < min)
                {
                    if (System.Math.Abs(min - pos) > System.Math.Abs(pos - paintInfo.offValue))
                    {
                        result = double.NaN;
                    }
                }
                else
                {
                    // Example: max 220, offValue 240. At pos 235, the distances are 15 to the end
                    // and 5 to the off value, so the result is NaN. At pos 225 they are 5 and 15,
                    // so it stays 1.
                    if (pos > max && paintInfo.offValue > max)
                    {
                        if (System.Math.Abs(pos - max) > System.Math.Abs(paintInfo.offValue - pos))
                        {
                            result = double.NaN;
                        }
                    }
                }
            }
            return result;
        }

        internal override void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow)
        {
            LinearLayout paintInfo = (LinearLayout)PaintInfo;
            double length = pointer.Length;
            double length2 = pointer.Length2;
            // A NaN second length or offset falls back to the first, which removes any
            // interpolation along the axis.
            if (double.IsNaN(length2))
            {
                length2 = length;
            }
            double offset = pointer.Offset;
            double offset2 = pointer.Offset2;
            if (double.IsNaN(offset2))
            {
                offset2 = offset;
            }
            double pos;
            if (!double.IsNaN(pointer.TempValue))
            {
                // The value is converted to an axis fraction. Length and offset are then
                // interpolated between their first and second values by that fraction: Length 0.1,
                // Length2 0.3 and rate 0.5 give 0.2.
                double rate = ToFraction(pointer.TempValue);
                pos = paintInfo.span * rate + paintInfo.startPosition;
                length = (length2 - length) * rate + length;
                offset = (offset2 - offset) * rate + offset;
            }
            else
            {
                // A NaN value draws the pointer at the off position. If that is also NaN, the
                // method returns before clipping is applied, so no RestoreClip is needed.
                pos = paintInfo.offValue;
                if (double.IsNaN(pos))
                {
                    return;
                }
                // Past the axis end, the pointer takes its end-of-axis length and offset.
                if (OffBeyond())
                {
                    length = length2;
                    offset = offset2;
                }
            }
            C1GaugeCustomImage img = pointer.CustomImage;
            // A named shared image, when found, replaces the pointer's own custom image.
            CommonImage img2 = FindShape(img.CommonImageName);
            if (img2 != null)
            {
                img = img2.CustomImage;
            }
            double imageWidth, imageHeight;
            bool isImg = img.TryGetSize(paintInfo.trackLength, out imageWidth, out imageHeight);
            if (isImg)
            {
                // A zero-sized image cannot be scaled, so nothing is drawn. This return also
                // happens before clipping is applied.
                if (imageHeight == 0 || imageWidth == 0)
                {
                    return;
                }
            }
            // Must stay paired with the RestoreClip call at the end of the method. Any early
            // return added after this line has to restore the clip as well.
            GaugeContainer.ApplyClipping(g, this, null, pointer.Clippings);
            // The shape angle is turned to face the axis: +90 for vertical, 270 if flipped, and
            // +180 for horizontal, 0 if flipped. For example, ShapeAngle 0 on an unflipped
            // vertical gauge gives 90.
            double angle = pointer.ShapeAngle;
            if (paintInfo.isVertical)
            {
                if (paintInfo.isFlipped)
                {
                    angle += 270;
                }
                else
                {
                    angle += 90;
                }
            }
            else
            {
                if (paintInfo.isFlipped)
                {
                    angle += 0;
                }
                else
                {
                    angle += 180;
                }
            }
            angle = GaugeUtils.NormalizeAngle(angle);
            // The orthogonal offset is a fraction of trackLength and shifts the position along the
            // axis; a descending layout flips its sign.
            double orthOffs = pointer.OrthogonalOffset * paintInfo.trackLength;
            if (paintInfo.isDescending)
            {
                orthOffs = -orthOffs;
            }
            pos += orthOffs;
            // The transversal offset becomes pixels through the layout scale plus the base origin,
            // and the length becomes pixels through trackLength.
            offset = offset * ((LayoutBox)paintInfo).scale + paintInfo.origin;
            length *= paintInfo.trackLength;
            double offsetX = 0;
            double offsetY = 0;
            if (shadow)
            {
                // The shadow offsets are added before the pointer position so the shadow is drawn
                // displaced by them.
                offsetX = pointer.Shadow.OffsetXInt;
                offsetY = pointer.Shadow.OffsetYInt;
            }
            // For a vertical layout the axis runs along y and the transversal offset runs along x,
            // and the other way round for horizontal.
            if (paintInfo.isVertical)
            {
                offsetY += pos;
                offsetX += offset;
            }
            else
            {
                offsetX += pos;
                offsetY += offset;
            }
            HitRegion pointerRgn = null;
            GaugeRect ext = new GaugeRect();
            // Translating before rotating makes the rotation pivot on the pointer anchor, so the
            // shapes below are drawn in local coordinates around (0,0).
            g.TranslateTransform((float)offsetX, (float)offsetY);
            g.RotateTransform((float)angle);
            if (isImg)
            {
                // KeepSize uses the image's own size. KeepAspectRatio derives the width from the
                // length, so length 40 with a 10x20 image gives width 20. Otherwise the width
                // comes from the pointer Width fraction.
                if (img.KeepSize)
                {
                    length = imageHeight;
                    ext.width = imageWidth;
                }
                else
                {
                    if (img.KeepAspectRatio)
                    {
                        ext.width = length * imageWidth / imageHeight;
                    }
                    else
                    {
                        ext.width = pointer.Width * paintInfo.trackLength;
                    }
                }
                ext.height = length;
                if (ext.width > 0 && ext.height > 0)
                {
                    // The image is centred across the pointer, and the alignment sets which way it
                    // extends from the anchor along the local y axis.
                    ext.x = -ext.width * 0.5;
                    switch (pointer.Alignment)
                    {
                        case C1GaugeAlignment.Out:
                            ext.y = -length;
                            break;
                        case C1GaugeAlignment.Center:
                            ext.y = -length / 2;
                            break;
                        case C1GaugeAlignment.In:
                            ext.y = 0;
                            break;
                    }
                    if (shadow)
                    {
                        GaugeUtils.DrawGrayscaleImage(g, img, ext, pointer.Shadow.OpacityInt);
                    }
                    else
                    {
                        g.DrawImage(img.InnerImage, ext.ToRectangleF());
                        if (pointer.IsActive())
                        {
                            // The hit region must be in device space, so the same translation and
                            // rotation applied to the Graphics are applied to the region by hand.
                            Matrix m = new Matrix();
                            m.Translate((float)offsetX, (float)offsetY);
                            m.Rotate((float)angle);
                            Region rg = new Region(ext.ToRectangleF());
                            rg.Transform(m);
                            m.Dispose();
                            pointerRgn = new HitRegion(pointer);
                            pointerRgn.Union(rg);
                            rg.Dispose();
                        }
                    }
                }
            }
            else
            {
                // For shapes the alignment becomes a starting offset passed to BuildPath: 0 for
                // Out, half the length back for Center, and the full length back for In.
                switch (pointer.Alignment)
                {
                    case C1GaugeAlignment.Out:
                        offset = 0;
                        break;
                    case C1GaugeAlignment.Center:
                        offset = -length / 2;
                        break;
                    case C1GaugeAlignment.In:
                        offset = -length;
                        break;
                }
                // The same ext is passed to BuildPath and then used as the bounds for the fill
                // brush.
                GraphicsPath path = pointer.CustomShape.BuildPath(ext, offset, length, paintInfo.trackLength);
                Brush brush;
                if (shadow)
                {
                    // Shadows get only a solid fill in the shadow colour, with no border and no
                    // hit region.
                    brush = new SolidBrush(pointer.Shadow.ColorInt);
                    g.FillPath(brush, path);
                    brush.Dispose();
                }
                else
                {
                    // The filling and the border may each produce no brush or pen, in which case
                    // that step is skipped.
                    brush = pointer.Filling.CreateBrush(ext);
                    if (brush != null)
                    {
                        g.FillPath(brush, path);
                        brush.Dispose();
                    }
                    Pen pen = pointer.Border.CreatePen(paintInfo.trackLength);
                    if (pen != null)
                    {
                        g.DrawPath(pen, path);
                        pen.Dispose();
                    }
                    if (pointer.IsActive())
                    {
                        Matrix m = new Matrix();
                        m.Translate((float)offsetX, (float)offsetY);
                        m.Rotate((float)angle);
                        Region rg = new Region(path);
                        rg.Transform(m);
                        m.Dispose();
                        pointerRgn = new HitRegion(pointer);
                        pointerRgn.Union(rg);
                        rg.Dispose();
                    }
                }
                path.Dispose();
            }
            // Clears the whole transform to identity, not only the translation and rotation added
            // above.
            g.ResetTransform();
            if (pointerRgn != null)
            {
                // Only the visible, clipped part of the pointer is kept before the region is
                // registered with the painter for hit-testing.
                pointerRgn.Intersect(g.Clip);
                GaugeContainer.Painter().AddItem(pointerRgn);
            }
            // Undoes the clipping applied by ApplyClipping for this pointer.
            GaugeContainer.RestoreClip(g);
        }
    }
}
