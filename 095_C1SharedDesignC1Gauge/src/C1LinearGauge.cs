/*
 * Models a linear gauge. It keeps an orientation and five double settings (axis start and length,
 * base origin and factor, and an optional off position), saves and loads them as XML attributes,
 * and copies them between instances. Each setter that changes a value calls Redraw(true). At paint
 * time the settings are read back as pixel measures from a LinearGaugePaintInfo, which
 * CreatePaintInfo supplies and every cast of PaintInfo here depends on. Those measures drive the
 * mapping from a pixel coordinate to an alpha along the axis and the placement, drawing and
 * hit-region building of each pointer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge;
using ComponentModel = System.ComponentModel;
using Design = System.ComponentModel.Design;

namespace C1.Shared.Design.C1Gauge
{
	/// <include file='LinearGauge.doc.xml' path='//class[@name="LinearGauge"]/*' />
	internal class C1LinearGauge : C1GaugeBase
	{
        #region Fields

        /// <summary>
        /// Has no initializer here; the loaders set Horizontal when the attribute is missing, and
        /// the savers omit the attribute only for Horizontal.
        /// </summary>
        private C1GaugeOrientation _orientation;
        /// <summary>
        /// These four initial values match the DefaultValue attributes and the defaults passed to
        /// XmlUtil in the load and save methods, so all four places must change together.
        /// </summary>
        private double _axisLength = 0.900000;
        private double _axisStart = 0.050000;
        private double _baseOrigin = 0.090000;
        private double _baseFactor = 0.820000;
        /// <summary>
        /// NaN means the gauge has no off position: OffBeyond then returns false, and the
        /// OffPosition setter accepts NaN, unlike the other setters.
        /// </summary>
        private double _offPosition = Double.NaN;

        #endregion

        #region Constructors

        public C1LinearGauge()
		{
		}

        #endregion

        #region Persistence

        /// <summary>
        /// Element name under which the persistence methods below read and write this gauge's
        /// attributes.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "linearGauge";
        }

        /// <summary>
        /// Values go through the property setters, so each changed value triggers Redraw(true), and
        /// a NaN read for a setting other than OffPosition is ignored, leaving the previous value.
        /// Enum.Parse throws if the orientation text is not a member name.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            // Orientation
            string s = XmlUtil.Read(node, "orientation", String.Empty);
            if (s.Length > 0)
                this.Orientation = (C1GaugeOrientation)Enum.Parse(typeof(C1GaugeOrientation), s);
            else
                this.Orientation = C1GaugeOrientation.Horizontal;

            // AxisStart, AxisLength
            this.AxisStart = XmlUtil.Read(node, "axisStart", (double)0.05);
            this.AxisLength = XmlUtil.Read(node, "axisLength", (double)0.9);
            this.OffPosition = XmlUtil.Read(node, "offPosition", double.NaN);

            // BaseOrigin, BaseFactor
            this.BaseOrigin = XmlUtil.Read(node, "baseOrigin", (double)0.09);
            this.BaseFactor = XmlUtil.Read(node, "baseFactor", (double)0.82);
        }

        /// <summary>
        /// Each attribute is paired with the same default that LoadAttributes uses, so a saved
        /// gauge loads back with the same values.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            if (this.Orientation != C1GaugeOrientation.Horizontal)
                writer.WriteAttributeString("orientation", this.Orientation.ToString());

            XmlUtil.Write(writer, "axisStart", this.AxisStart, (double)0.05);
            XmlUtil.Write(writer, "axisLength", this.AxisLength, (double)0.9);
            XmlUtil.Write(writer, "offPosition", this.OffPosition, (double)double.NaN);
            XmlUtil.Write(writer, "baseOrigin", this.BaseOrigin, (double)0.09);
            XmlUtil.Write(writer, "baseFactor", this.BaseFactor, (double)0.82);
        }

        /// <summary>
        /// Reads exactly the same attributes and defaults as LoadAttributes, after the base class
        /// reads its view attributes.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);

            // Orientation
            string s = XmlUtil.Read(node, "orientation", String.Empty);
            if (s.Length > 0)
                this.Orientation = (C1GaugeOrientation)Enum.Parse(typeof(C1GaugeOrientation), s);
            else
                this.Orientation = C1GaugeOrientation.Horizontal;

            // AxisStart, AxisLength
            this.AxisStart = XmlUtil.Read(node, "axisStart", (double)0.05);
            this.AxisLength = XmlUtil.Read(node, "axisLength", (double)0.9);
            this.OffPosition = XmlUtil.Read(node, "offPosition", double.NaN);

            // BaseOrigin, BaseFactor
            this.BaseOrigin = XmlUtil.Read(node, "baseOrigin", (double)0.09);
            this.BaseFactor = XmlUtil.Read(node, "baseFactor", (double)0.82);
        }

        /// <summary>
        /// Mirrors SaveAttributes for the view form, so LoadViewAttributes can read the output
        /// back.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);

            if (this.Orientation != C1GaugeOrientation.Horizontal)
                writer.WriteAttributeString("orientation", this.Orientation.ToString());

            XmlUtil.Write(writer, "axisStart", this.AxisStart, (double)0.05);
            XmlUtil.Write(writer, "axisLength", this.AxisLength, (double)0.9);
            XmlUtil.Write(writer, "offPosition", this.OffPosition, (double)double.NaN);
            XmlUtil.Write(writer, "baseOrigin", this.BaseOrigin, (double)0.09);
            XmlUtil.Write(writer, "baseFactor", this.BaseFactor, (double)0.82);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// When the gauge is sited and a designer host is available, the host creates the new
        /// component so it joins the design surface; otherwise a plain instance is built.
        /// </summary>
        internal override C1GaugeBase CreateInstance()
        {
            if (this.Site != null)
            {
                Design.IDesignerHost dh = (Design.IDesignerHost)
                    this.Site.GetService(typeof(Design.IDesignerHost));

                if (dh != null)
                    return (C1LinearGauge)dh.CreateComponent(typeof(C1LinearGauge));
            }

            return new C1LinearGauge();
        }

		/// <summary>
		/// Assigns the fields directly rather than through the setters, so no Redraw happens here.
		/// The cast throws if the source gauge is not a C1LinearGauge.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeBase gauge)
		{
            base.CopySettingsFrom(gauge);

            C1LinearGauge linearGauge = (C1LinearGauge)gauge;
            this._orientation = linearGauge._orientation;
            this._axisStart = linearGauge._axisStart;
            this._axisLength = linearGauge._axisLength;
            this._offPosition = linearGauge._offPosition;
            this._baseOrigin = linearGauge._baseOrigin;
            this._baseFactor = linearGauge._baseFactor;
		}

        #endregion

        #region Public instance properties

        /// <summary>
        /// The pixel properties below are hidden from the property grid and not serialized. Each
        /// rounds a value that the current paint info has already computed.
        /// </summary>
        [
        ComponentModel.Browsable(false),
        ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)
        ]
        public int AxisStartCoordinate
        {
            get
            {
                return (int)Math.Round(((LinearGaugePaintInfo)
                    this.PaintInfo).AxisStart);
            }
        }

        [
        ComponentModel.Browsable(false),
        ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)
        ]
        public int AxisLengthInPixels
        {
            get
            {
                return (int)Math.Round(((LinearGaugePaintInfo)
                    this.PaintInfo).AxisLength);
            }
        }

        [
        ComponentModel.Browsable(false),
        ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)
        ]
        public int BaseOriginCoordinate
        {
            get
            {
                return (int)Math.Round(((LinearGaugePaintInfo)
                    this.PaintInfo).Base);
            }
        }

        [
        ComponentModel.Browsable(false),
        ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)
        ]
        public int BaseFactorInPixels
        {
            get
            {
                // K is scaled by 100 before rounding, so a K of 0.4 reports 40.
                return (int)Math.Round(((LinearGaugePaintInfo)
                    this.PaintInfo).K * 100);
            }
        }

        #endregion

        #region Public properties

        /// <include file='LinearGauge.doc.xml' path='//property[@name="Orientation"]/*' />
        [
        ComponentModel.DefaultValue(C1GaugeOrientation.Horizontal)
        ]
        public C1GaugeOrientation Orientation
        {
            get { return this._orientation; }
            set
            {
                // Redraws only on a real change, so assigning the current value costs nothing.
                if (this._orientation != value)
                {
                    this._orientation = value;
                    this.Redraw(true);
                }
            }
        }

        /// <include file='LinearGauge.doc.xml' path='//property[@name="AxisStart"]/*' />
        [
        ComponentModel.DefaultValue((double)0.05)
        ]
        public double AxisStart
        {
            get { return this._axisStart; }
            set
            {
                // NaN is rejected and the old value kept, which is how a NaN read from XML leaves
                // the setting unchanged.
                if (this._axisStart != value && !double.IsNaN(value))
                {
                    this._axisStart = value;
                    this.Redraw(true);
                }
            }
        }
		
        /// <include file='LinearGauge.doc.xml' path='//property[@name="AxisLength"]/*' />
        [
        ComponentModel.DefaultValue((double)0.9)
        ]
		public double AxisLength
		{
			get { return this._axisLength; }
			set 
			{
                if (this._axisLength != value && !double.IsNaN(value))
                {
                    this._axisLength = value;
                    this.Redraw(true);
                }
            }
		}

        /// <include file='LinearGauge.doc.xml' path='//property[@name="OffPosition"]/*' />
        [
        ComponentModel.DefaultValue(double.NaN)
        ]
        public double OffPosition
        {
            get { return this._offPosition; }
            set
            {
                // NaN is allowed here because it is the "no off position" marker.
                if (this._offPosition != value)
                {
                    this._offPosition = value;
                    this.Redraw(true);
                }
            }
        }

        /// <include file='LinearGauge.doc.xml' path='//property[@name="BaseOrigin"]/*' />
        [
        ComponentModel.DefaultValue((double)0.09)
        ]
		public double BaseOrigin
		{
			get { return this._baseOrigin; }
			set 
			{
                if (this._baseOrigin != value && !double.IsNaN(value))
                {
                    this._baseOrigin = value;
                    this.Redraw(true);
                }
            }
		}

        /// <include file='LinearGauge.doc.xml' path='//property[@name="BaseFactor"]/*' />
        [
		ComponentModel.DefaultValue((double)0.82)
		]
		public double BaseFactor
		{
			get { return this._baseFactor; }
			set 
			{
                if (this._baseFactor != value && !double.IsNaN(value))
                {
                    this._baseFactor = value;
                    this.Redraw(true);
                }
            }
		}

        #endregion

        #region Internal methods

        internal override GaugePaintInfo CreatePaintInfo()
        {
            return new LinearGaugePaintInfo(this);
        }

        /// <summary>
        /// Reports whether the off position lies past the end of the axis rather than before its
        /// start. With start 0.05 and length 0.9, the end is 0.95, so an off position of 0.97 gives
        /// true. When reversed, start becomes 0.95 and length -0.9, so the end is 0.05 and only
        /// values at or below 0.05 give true.
        /// </summary>
        internal override bool OffBeyond()
        {
            bool offBeyond = false;
            if (!double.IsNaN(this._offPosition))
            {
                double axisStart = this._axisStart;
                double axisLength = this._axisLength;

                if (this.IsReversed)
                {
                    axisStart = axisStart + axisLength;
                    axisLength = -axisLength;
                }

                if (axisLength >= 0)
                    offBeyond = this._offPosition >= axisStart + axisLength;
                else
                    offBeyond = this._offPosition <= axisStart + axisLength;
            }

            return offBeyond;
        }

        internal override double GetAlphaAt(int x, int y)
        {
            return this.GetAlphaAt(x, y, 0, false);
        }

        /// <summary>
        /// Converts a pixel to a 0..1 alpha along the axis, using y for vertical gauges and x
        /// otherwise. With AxisStart 20 and AxisLength 200, x = 120 gives 0.5. Points outside the
        /// axis are clamped to 0 or 1, unless an off position is set and the point falls on the
        /// side of the axis where the off position lies. In that case, if the point is nearer the
        /// off position than the axis end, NaN is returned.
        /// </summary>
        internal override double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd)
        {
            LinearGaugePaintInfo paintInfo = (LinearGaugePaintInfo)this.PaintInfo;

            double alpha = 0;
            double coordinate = paintInfo.IsVertical ? y : x;

            bool isOut = false;

            // A zero-length axis cannot be divided by, so every point counts as outside with alpha
            // 0.
            if (paintInfo.AxisLength == 0)
                isOut = true;
            else
            {
                alpha = (coordinate - paintInfo.AxisStart) / paintInfo.AxisLength;
                if (alpha < 0)
                {
                    isOut = true;
                    alpha = 0;
                }
                else if (alpha > 1)
                {
                    isOut = true;
                    alpha = 1;
                }
            }

            if (isOut && !double.IsNaN(paintInfo.OffPosition))
            {
                double min = paintInfo.AxisStart;
                double max = min + paintInfo.AxisLength;
                // AxisLength may be negative, so the ends are ordered before comparing. For
                // example, start 220 with length -200 gives min 20 and max 220.
                if (min > max)
                {
                    double temp = min;
                    min = max;
                    max = temp;
                }
                // With max 220 and off position 250, a coordinate of 240 is 20 from the end but 10
                // from the off position, so it yields NaN. A coordinate of 230 is 10 from the end
                // and 20 from the off position, so it stays clamped at 1.
                if (coordinate < min && paintInfo.OffPosition < min)
                {
                    if (Math.Abs(min - coordinate) > Math.Abs(coordinate - paintInfo.OffPosition))
                        alpha = Double.NaN;
                }
                else if (coordinate > max && paintInfo.OffPosition > max)
                {
                    if (Math.Abs(coordinate - max) > Math.Abs(paintInfo.OffPosition - coordinate))
                        alpha = Double.NaN;
                }
            }

            return alpha;
        }

        #endregion Internal methods

        #region Internal graphics methods

        /// <summary>
        /// Places the pointer along the axis and across it, moves the origin there and rotates it,
        /// then draws either the custom image or the custom shape path. Unless drawing the shadow
        /// pass, it also records a hit region in untransformed coordinates.
        /// </summary>
        internal override void DrawPointer(
            Graphics g, C1GaugePointer pointer, bool shadow)
        {
            LinearGaugePaintInfo pi = (LinearGaugePaintInfo)this.PaintInfo;
            double length = pointer.Length;
            double length2 = pointer.Length2;
            // A NaN second length or offset means the pointer keeps the same size and offset along
            // the whole axis.
            if (Double.IsNaN(length2))
                length2 = length;
            double offset = pointer.Offset;
            double offset2 = pointer.Offset2;
            if (Double.IsNaN(offset2))
                offset2 = offset;

            double axisStart;
            double width;
            double height;
            C1GaugeCustomImage image;
            CommonImage commonImage;
            bool imageValid;

            double newAlpha;
            double orthogonalOffsetInPixels;
            double angle;
            double offsetX;
            double offsetY;
            HitTestSpot hotSpot;
            RectangleD customBounds;

            // With a value, the pixel position and size are interpolated by alpha. For example,
            // alpha 0.25 with Length 10 and Length2 30 gives length 15.
            if (!Double.IsNaN(pointer.TempValue))
            {
                newAlpha = this.ValueToAlpha(pointer.TempValue);
                axisStart = pi.AxisLength * newAlpha + pi.AxisStart;
                length = (length2 - length) * newAlpha + length;
                offset = (offset2 - offset) * newAlpha + offset;
            }
            else
            {
                // Without a value, the pointer is parked at the off position; with none, nothing
                // is drawn. Past the axis end it uses the end size and offset.
                axisStart = pi.OffPosition;

                if (Double.IsNaN(axisStart))
                    return;

                if (this.OffBeyond())
                {
                    length = length2;
                    offset = offset2;
                }
            }

            image = pointer.CustomImage;
            // A named common image, when found, replaces the pointer's own image.
            commonImage = this.GetCommonImage(image.CommonImageName);
            if (commonImage != null)
                image = commonImage.CustomImage;

            // A valid image of zero width or height draws nothing. This return happens before
            // clipping is changed, so nothing needs resetting.
            imageValid = image.GetImageSize(pi.Kabs, out width, out height);
            if (imageValid)
            {
                if (width == 0 || height == 0)
                    return;
            }

            this.GaugeContainer.UpdateClipping(g, this, null, pointer.Clippings);

            // The shape angle is turned by orientation and Y inversion, then Mod360 keeps it
            // within one turn.
            angle = pointer.ShapeAngle;
            if (pi.IsVertical)
            {
                if (pi.YAxisInverted)
                    angle += 270;
                else
                    angle += 90;
            }
            else if (!pi.YAxisInverted)
                angle += 180;

            angle = GaugeUtil.Mod360(angle);

            // The orthogonal offset is scaled by the absolute factor and mirrored when X is
            // inverted, then shifts the position along the axis.
            orthogonalOffsetInPixels = pointer.OrthogonalOffset * pi.Kabs;

            if (pi.XAxisInverted)
                orthogonalOffsetInPixels = -orthogonalOffsetInPixels;

            axisStart += orthogonalOffsetInPixels;
            // The cross-axis offset uses the signed factor K plus Base, while lengths use Kabs so
            // they stay positive.
            offset = offset * pi.K + pi.Base;
            length *= pi.Kabs;

            offsetX = 0;
            offsetY = 0;
            if (shadow)
            {
                offsetX = pointer.Shadow.OffsetXInt;
                offsetY = pointer.Shadow.OffsetYInt;
            }
            // On a vertical gauge the axis runs along Y, so the axis position and the cross offset
            // swap roles.
            if (pi.IsVertical)
            {
                offsetY += axisStart;
                offsetX += offset;
            }
            else
            {
                offsetX += axisStart;
                offsetY += offset;
            }

            hotSpot = null;

            customBounds = new RectangleD();

            // After this, drawing happens in pointer-local coordinates with the origin at the
            // pointer position and rotated by the angle.
            g.TranslateTransform((float)offsetX, (float)offsetY);
            g.RotateTransform((float)angle);

            if (imageValid)
            {
                // KeepSize draws the image at its own pixel size, so its height replaces the
                // computed length.
                if (image.KeepSize)
                {
                    length = height;
                    customBounds.Width = width;
                }
                else
                {
                    if (image.KeepAspectRatio)
                        customBounds.Width = length * width / height;
                    else
                        customBounds.Width = pointer.Width * pi.Kabs;
                }

                customBounds.Height = length;

                if (customBounds.Width > 0 && customBounds.Height > 0)
                {
                    customBounds.X = -customBounds.Width * 0.5;

                    // Out places the image wholly on the negative local Y side of the origin,
                    // Center straddles it, and In starts at it.
                    switch (pointer.Alignment)
                    {
                        case C1GaugeAlignment.Out:
                            customBounds.Y = -length;
                            break;
                        case C1GaugeAlignment.Center:
                            customBounds.Y = -length * 0.5;
                            break;
                        case C1GaugeAlignment.In:
                            customBounds.Y = 0;
                            break;
                    }

                    if (shadow)
                    {
                        GaugeUtil.DrawImageShadow(g, image, customBounds,
                            pointer.Shadow.OpacityInt);
                    }
                    else
                    {
                        g.DrawImage(image.InnerImage, customBounds.ToRectangleF());

                        if (pointer.IsHitTestable())
                        {
                            // The region is built with the same translate and rotate as the
                            // graphics, so it covers the drawn pixels after the transform is
                            // reset.
                            Matrix m = new Matrix();

                            m.Translate((float)offsetX, (float)offsetY);
                            m.Rotate((float)angle);

                            Region hitArea = new Region(customBounds.ToRectangleF());
                            hitArea.Transform(m);
                            m.Dispose();

                            hotSpot = new HitTestSpot(pointer);
                            hotSpot.AppendRegion(hitArea);

                            hitArea.Dispose();
                        }
                    }
                }
            }
            else
            {
                // For shapes the alignment becomes an offset that CreatePath receives along with
                // the length: 0 for Out, minus half for Center, and minus the full length for In.
                switch (pointer.Alignment)
                {
                    case C1GaugeAlignment.Out:
                        offset = 0;
                        break;
                    case C1GaugeAlignment.Center:
                        offset = -length * 0.5;
                        break;
                    case C1GaugeAlignment.In:
                        offset = -length;
                        break;
                }

                GraphicsPath customPath = pointer.CustomShape.CreatePath(
                    customBounds, offset, length, pi.Kabs);

                Brush brush;

                if (shadow)
                {
                    brush = new SolidBrush(pointer.Shadow.ColorInt);

                    g.FillPath(brush, customPath);

                    brush.Dispose();
                }
                else
                {
                    // A null brush skips the fill and a null pen skips the border, so either part
                    // may be absent.
                    brush = pointer.Filling.CreateBrush(customBounds);
                    if (brush != null)
                    {
                        g.FillPath(brush, customPath);
                        brush.Dispose();
                    }

                    Pen pen = pointer.Border.CreatePen(pi.Kabs);
                    if (pen != null)
                    {
                        g.DrawPath(pen, customPath);
                        pen.Dispose();
                    }

                    if (pointer.IsHitTestable())
                    {
                        Matrix m = new Matrix();

                        m.Translate((float)offsetX, (float)offsetY);
                        m.Rotate((float)angle);

                        Region hitArea = new Region(customPath);
                        hitArea.Transform(m);
                        m.Dispose();

                        hotSpot = new HitTestSpot(pointer);
                        hotSpot.AppendRegion(hitArea);

                        hitArea.Dispose();
                    }
                }

                customPath.Dispose();
            }

            // The transform is reset before the hot spot clips itself to g.Clip, so the clip and
            // the region share untransformed coordinates.
            g.ResetTransform();

            if (hotSpot != null)
            {
                hotSpot.UpdateClipping(g.Clip);
                this.GaugeContainer.HotSpotList.Add(hotSpot);
            }

            // Undoes the UpdateClipping applied before drawing, on every path that reached it.
            this.GaugeContainer.ResetClipping(g);
        }

        #endregion
    }
}
