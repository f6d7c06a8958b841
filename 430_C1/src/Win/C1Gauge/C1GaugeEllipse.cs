/*
 * Draws and hit-tests an ellipse centered on the shape's screen position and rotated about that
 * center. Width and Height are read two ways: a positive value is logical units multiplied by the
 * layout box scale, and a negative value is a fraction of the layout box width or height.
 * DrawShape fills and outlines the ellipse, and GetRegion returns the same geometry as a Region
 * shrunk or grown by a factor. The XML and copy methods carry the three layout values.
 */
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;
using System.Xml;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Ellipse is an elliptical figure that can be customized individually.
    /// </summary>
    public class C1GaugeEllipse : C1GaugeFilledShape
    {
        /// <summary>
        /// Defaults of -1 are fractional, so -1 times -spi.width gives the layout box's full width
        /// and height.
        /// </summary>
        private double _width = -1;
        private double _height = -1;
        private double _rotateAngle;

        /// <summary>
        /// Initializes a new instance of the C1GaugeEllipse class.
        /// </summary>
        public C1GaugeEllipse()
        {
        }

        #region serialization

        internal override string GetXmlNodeName() => "ellipse";

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            // The fallbacks equal the field initializers, so an element without these attributes
            // restores the constructor's state.
            Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", -1.0);
            Height = GaugeXmlHelper.ReadDoubleAttribute(node, "height", -1.0);
            RotateAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "rotateAngle", 0.0);
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "width", Width, -1.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "height", Height, -1.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "rotateAngle", RotateAngle, 0.0);
        }

        #endregion

        internal override C1GaugeBaseShape CreateInstance() => new C1GaugeEllipse();

        internal override void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            base.CopySettingsFrom(shape);
            C1GaugeEllipse obj = (C1GaugeEllipse)shape;
            // Assigns fields directly rather than through the setters, so no NotifyOwner call is
            // raised per property.
            _width = obj._width;
            _height = obj._height;
            _rotateAngle = obj._rotateAngle;
        }

        #region Public Properties

        /// <summary>
        /// Specifies the logical (positive) or fraction-based (negative) width of the ellipse.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeEllipse.Width", "Specifies the logical (positive) or fraction-based (negative) width of the ellipse.")]
        [DefaultValue(-1.0)]
        public double Width
        {
            get => _width;
            set
            {
                // NaN is refused, so unlike a caption there is no auto-size mode; zero is accepted
                // and yields an empty ellipse.
                if (_width != value && !double.IsNaN(value))
                {
                    _width = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the logical (positive) or fraction-based (negative) height of the ellipse.
        /// </summary>
        [DefaultValue(-1.0)]
        [C1Description("C1GaugeEllipse.Height", "Specifies the logical (positive) or fraction-based (negative) height of the ellipse.")]
        [C1Category("Layout")]
        public double Height
        {
            get => _height;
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
        /// Specifies the rotation angle (pivot point is at the center of the ellipse).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeEllipse.RotateAngle", "Specifies the rotation angle (pivot point is at the center of the ellipse).")]
        [DefaultValue(0.0)]
        public double RotateAngle
        {
            get => _rotateAngle;
            set
            {
                if (_rotateAngle != value && !double.IsNaN(value))
                {
                    _rotateAngle = value;
                    NotifyOwner();
                }
            }
        }

        #endregion

        internal override void DrawShape(Graphics g, LayoutBox spi)
        {
            GaugeRect r = new GaugeRect();
            r.width = Width;
            // Example: Width -0.5 with spi.width 200 gives 100; Width 30 with spi.scale 2 gives
            // 60.
            r.width *= r.width < 0.0 ? -spi.width : spi.scale;
            r.height = Height;
            r.height *= r.height < 0.0 ? -spi.height : spi.scale;
            // Centering the rectangle on the origin makes the later rotation pivot on the
            // ellipse's center.
            r.x = -r.width * 0.5;
            r.y = -r.height * 0.5;
            RenderTo(g);
            float cx = GetScreenX(spi);
            float cy = GetScreenY(spi);
            float ra = (float)GaugeUtils.NormalizeAngle(RotateAngle);
            // Both calls prepend, so points are rotated about the origin first and then moved to
            // (cx, cy).
            g.TranslateTransform(cx, cy);
            g.RotateTransform(ra);
            // The brush is built from the local rectangle; a null brush or pen skips only that
            // pass.
            Brush b = Filling.CreateBrush(r);
            if (b != null)
            {
                g.FillEllipse(b, r.ToRectangleF());
                b.Dispose();
            }
            Pen p = Border.CreatePen(spi.scale);
            if (p != null)
            {
                g.DrawEllipse(p, r.ToRectangleF());
                p.Dispose();
            }
            // Clears the entire transform, not just the translation and rotation added above.
            g.ResetTransform();
            if (CanHitTest())
            {
                // The hit region is transformed with the same translate-then-rotate matrix so it
                // matches the drawn pixels, then clipped to the current clip.
                Matrix m = new Matrix();
                m.Translate(cx, cy);
                m.Rotate(ra);
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(r.ToRectangleF());
                Region reg = new Region(path);
                path.Dispose();
                reg.Transform(m);
                m.Dispose();
                HitRegion hr = new HitRegion(this);
                hr.Union(reg);
                reg.Dispose();
                hr.Intersect(g.Clip);
                ExportTo(hr);
            }
            DrawOverlay(g);
        }

        internal override Region GetRegion(LayoutBox spi, double scaleFactor)
        {
            GaugeRect r = new GaugeRect();
            r.width = Width;
            r.width *= r.width < 0.0 ? -spi.width : spi.scale;
            r.height = Height;
            r.height *= r.height < 0.0 ? -spi.height : spi.scale;
            // scaleFactor applies after unit conversion, e.g. 100 by 60 with factor 0.5 becomes 50
            // by 30, still centered on the origin.
            r.width *= scaleFactor;
            r.height *= scaleFactor;
            r.x = -r.width * 0.5;
            r.y = -r.height * 0.5;
            GraphicsPath p = new GraphicsPath();
            p.AddEllipse(r.ToRectangleF());
            Matrix m = new Matrix();
            m.Translate(GetScreenX(spi), GetScreenY(spi));
            m.Rotate((float)GaugeUtils.NormalizeAngle(RotateAngle));
            // The returned Region is newly created, so the caller must dispose it.
            Region ret = new Region(p);
            ret.Transform(m);
            p.Dispose();
            m.Dispose();
            return ret;
        }
    }
}
