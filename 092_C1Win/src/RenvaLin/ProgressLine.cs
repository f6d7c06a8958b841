/*
 * Holds the settings and cached drawing resources for a progress line on the owning RenvaLin
 * chart: status date, line style and color, point shape and color, antialiasing and visibility.
 * Each setter acts only when its value actually changes. A change to Visible always invalidates
 * the chart, while other changes invalidate it only while the line is visible. CreatePen builds a
 * new pen on each call, while the point image is cached in a bitmap that is rebuilt lazily after a
 * shape or color change and freed by Dispose. XML writing omits default values. XML reading skips
 * the appearance attributes when the owner reports that a theme is applied, but always reads the
 * status date and visibility.
 */
namespace C1.Win.RenvaLin
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Xml;
    using C1.Win.RenvaLin.Design;
    using C1.Win.RenvaLin.Localization;
    using System.ComponentModel;
    using System.Drawing.Design;

    public partial class ProgressLine : IDisposable
    {
        private RenvaLin owner;
        /// <summary>
        /// A cached, colored point image; GetPointImage fills it lazily, and a shape or color
        /// change or Dispose releases it.
        /// </summary>
        private Bitmap symbol;
        private DateTime? statusDate;
        private ProgressLineStyle lineStyle = ProgressLineStyle.Solid;
        private Color lineColor = Color.Red;
        /// <summary>
        /// Kept within 0 to 25 by the PointShape setter; the default is 4.
        /// </summary>
        private int pointShape = 4;
        private Color pointColor = Color.Red;
        private bool antialiasing = true;
        /// <summary>
        /// Starts false, so earlier property changes do not repaint the chart until the line is
        /// shown.
        /// </summary>
        private bool visible;

        internal ProgressLine(RenvaLin owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Frees only the cached point bitmap; pens from CreatePen belong to their callers.
        /// </summary>
        public void Dispose()
        {
            this.DisposeSymbol();
        }

        private void DisposeSymbol()
        {
            if (this.symbol != null)
            {
                this.symbol.Dispose();
                this.symbol = null;
            }
        }

        internal void WriteXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            // The status date is written without a default check, unlike the other attributes.
            XmlAttributeHelper.WriteAttribute(writer, "statusDate", this.StatusDate);
            XmlAttributeHelper.WriteAttributeIf(writer, "lineStyle", this.LineStyle, ProgressLineStyle.Solid);
            // The colors go through the ShouldSerialize helpers, so a red value is omitted in the
            // same way the designer omits it.
            if (this.ShouldSerializeLineColor())
                writer.WriteAttributeString("lineColor", GanttHelpers.ColorToString(this.LineColor));
            XmlAttributeHelper.WriteAttributeIf(writer, "pointShape", this.PointShape, 4);
            if (this.ShouldSerializePointColor())
                writer.WriteAttributeString("pointColor", GanttHelpers.ColorToString(this.PointColor));
            XmlAttributeHelper.WriteAttributeIf(writer, "useAntialiasing", this.UseAntialiasing, true);
            XmlAttributeHelper.WriteAttributeIf(writer, "visible", this.Visible, false);
            writer.WriteEndElement();
        }

        internal void ReadXml(XmlNode node)
        {
            this.StatusDate = XmlAttributeHelper.ParseAttribute(node, "statusDate");

            // With a theme applied, the current look is kept and the stored style, colors, shape
            // and antialiasing are ignored.
            if (!this.owner.ThemeApplied)
            {
                this.LineStyle = XmlAttributeHelper.ParseAttribute(node, "lineStyle", ProgressLineStyle.Solid);
                string s = XmlAttributeHelper.ParseAttribute(node, "lineColor", string.Empty);
                // An empty or missing color attribute resets the color to red, instead of keeping
                // whatever color was set before.
                if (s.Length > 0)
                    this.LineColor = GanttHelpers.StringToColor(s);
                else
                    this.ResetLineColor();
                this.PointShape = XmlAttributeHelper.ParseAttribute(node, "pointShape", 4);
                s = XmlAttributeHelper.ParseAttribute(node, "pointColor", string.Empty);
                if (s.Length > 0)
                    this.PointColor = GanttHelpers.StringToColor(s);
                else
                    this.ResetPointColor();
                this.UseAntialiasing = XmlAttributeHelper.ParseAttribute(node, "useAntialiasing", true);
            }

            // Visible is set last, so if this call shows a hidden line, it ends with one chart
            // invalidation after all other values are in place.
            this.Visible = XmlAttributeHelper.ParseAttribute(node, "visible", false);
        }

        [C1Description("ProgressLine.Visible", "Indicates if the progress line is visible.")]
        [DefaultValue(false)]
        public bool Visible
        {
            get { return this.visible; }

            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    // Unlike the other setters, this one invalidates even when the line is being
                    // hidden, so the old line gets erased.
                    this.owner.InvalidateChart();
                }
            }
        }

        [C1Description("ProgressLine.StatusDate", "Specifies a fixed date for the progress line ('(NA)' means 'floating today').")]
        [DefaultValue(null)]
        [Editor(typeof(NullableDateEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(NullableDateTimeConverter))]
        public DateTime? StatusDate
        {
            get { return this.statusDate; }

            set
            {
                if (this.statusDate != value)
                {
                    this.statusDate = value;
                    this.OnChanged();
                }
            }
        }


        [DefaultValue(ProgressLineStyle.Solid)]
        [C1Description("ProgressLine.LineStyle", "Specifies line type of the progress line.")]
        public ProgressLineStyle LineStyle
        {
            get { return this.lineStyle; }

            set
            {
                if (this.lineStyle != value)
                {
                    this.lineStyle = value;
                    this.OnChanged();
                }
            }
        }

        [C1Description("ProgressLine.UseAntialiasing", "Indicates if the progress line is drawn with antialiasing.")]
        [DefaultValue(true)]
        public bool UseAntialiasing
        {
            get { return this.antialiasing; }

            set
            {
                if (this.antialiasing != value)
                {
                    this.antialiasing = value;
                    this.OnChanged();
                }
            }
        }

        [C1Description("ProgressLine.LineColor", "Specifies the color of the progress line.")]
        public Color LineColor
        {
            get { return this.lineColor; }

            set
            {
                if (this.lineColor != value)
                {
                    this.lineColor = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize/Reset naming pattern that the designer uses when LineColor
        /// has no DefaultValue attribute; red is treated as the default.
        /// </summary>
        private bool ShouldSerializeLineColor()
        {
            return this.LineColor != Color.Red;
        }

        public void ResetLineColor()
        {
            this.LineColor = Color.Red;
        }

        [DefaultValue(4)]
        [C1Description("ProgressLine.PointShape", "Specifies the type of the point shape.")]
        [Editor(typeof(ShapeEditor), typeof(UITypeEditor))]
        public int PointShape
        {
            get { return this.pointShape; }

            set
            {
                // Out-of-range values are replaced rather than rejected: for example, 30 or -1
                // both become 0.
                if (value < 0 || value >= 26)
                    value = 0;

                if (this.pointShape != value)
                {
                    this.pointShape = value;
                    // The cached bitmap was built for the old shape, so it is dropped and rebuilt
                    // on next use.
                    this.DisposeSymbol();
                    this.OnChanged();
                }
            }
        }

        [C1Description("ProgressLine.PointColor", "Specifies the color of the point shape.")]
        public Color PointColor
        {
            get { return this.pointColor; }

            set
            {
                if (this.pointColor != value)
                {
                    this.pointColor = value;
                    // The cached bitmap is filled with the old color, so it must be rebuilt.
                    this.DisposeSymbol();
                    this.OnChanged();
                }
            }
        }

        private bool ShouldSerializePointColor()
        {
            return this.PointColor != Color.Red;
        }

        public void ResetPointColor()
        {
            this.PointColor = Color.Red;
        }

        /// <summary>
        /// Returns null for NoLine; otherwise it returns a new pen that the caller owns and must
        /// dispose. forceSolid overrides the configured dash style.
        /// </summary>
        internal Pen CreatePen(bool forceSolid)
        {
            Pen pen = null;

            ProgressLineStyle style = this.lineStyle;
            if (style != ProgressLineStyle.NoLine)
            {
                pen = new Pen(this.lineColor);

                if (forceSolid)
                {
                    pen.DashStyle = DashStyle.Solid;
                }
                else switch (style)
                {
                    case ProgressLineStyle.Solid:
                        pen.DashStyle = DashStyle.Solid;
                        break;

                    case ProgressLineStyle.Dash:
                        pen.DashStyle = DashStyle.Dash;
                        break;

                    case ProgressLineStyle.Dot:
                        pen.DashStyle = DashStyle.Dot;
                        break;

                    case ProgressLineStyle.DashDot:
                        pen.DashStyle = DashStyle.DashDot;
                        break;

                    case ProgressLineStyle.DashDotDot:
                        pen.DashStyle = DashStyle.DashDotDot;
                        break;

                    // Any other style keeps the pen's default dash style, which is solid in GDI+.
                    default:
                        break;
                }
            }

            return pen;
        }

        internal System.Drawing.Image GetPointImage()
        {
            int shape = this.pointShape;
            // A bitmap is built only when none is cached and the shape is 1 to 25; shape 0 yields
            // null, because changing to it already dropped the cache.
            if (this.symbol == null && shape > 0 && shape < 26)
            {
                // Shapes 23 and 24 swap their source images; for example, shape 23 uses
                // ShapeImages[24].
                if (shape == 23)
                    shape = 24;
                else if (shape == 24)
                    shape = 23;

                Bitmap source = GanttResources.ShapeImages[shape];
                int width = source.Width;
                int height = source.Height;

                Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(bmp);
                // The point color fills the background first, so any transparent areas of the
                // source image show that color after drawing.
                g.Clear(this.pointColor);
                g.DrawImage(source, 0, 0);
                g.Dispose();
                GanttHelpers.ReplaceMagentaKey(bmp, source);

                // The cached bitmap stays owned by this object and is disposed by DisposeSymbol,
                // so callers must not dispose or keep it past the next change.
                this.symbol = bmp;
            }
            return this.symbol;
        }

        private void OnChanged()
        {
            // Hidden lines do not repaint, and the Visible setter invalidates the chart when the
            // line is shown again.
            if (this.visible)
                this.owner.InvalidateChart();
        }
    }
}
