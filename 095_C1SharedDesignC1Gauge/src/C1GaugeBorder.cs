/*
 * Holds a gauge element's border settings (shared border name, line style, thickness and color),
 * reads and writes them as XML attributes, and turns them into a GDI+ Pen for drawing. Changing a
 * property through its setter asks the owner to redraw, while CopySettingsFrom copies the fields
 * without a redraw. CreatePen uses a named common border from the owning gauge or its container in
 * place of the local settings when one is found. It needs an owner whenever a common border name
 * is set or the color is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge;

namespace C1.Shared.Design.C1Gauge
{
    internal class C1GaugeBorder
    {
        /// <summary>
        /// Told about every change through Redraw; it is null for instances made by the
        /// parameterless constructor, and then Redraw does nothing.
        /// </summary>
        private IGaugeElementOwner _owner;
        private double _thickness = 0.1;
        private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;
        private Color _color = Color.Empty;
        private string _commonBorderName = string.Empty;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeBorder() { }

        internal C1GaugeBorder(IGaugeElementOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Values go through the property setters, so each changed value triggers a redraw. A
        /// missing attribute falls back to the same default that Save leaves out, so a saved border
        /// loads back unchanged.
        /// </summary>
        internal void Load(XmlNode node)
        {
            CommonBorderName = XmlUtil.Read(node, "commonBorderName", string.Empty);
            string s;
            s = XmlUtil.Read(node, "lineStyle", string.Empty);
            if (s.Length > 0)
            {
                // Enum.Parse throws on text that does not name a C1GaugeBorderStyle member.
                LineStyle = (C1GaugeBorderStyle)Enum.Parse(typeof(C1GaugeBorderStyle), s);
            }
            else
            {
                LineStyle = C1GaugeBorderStyle.Solid;
            }
            Thickness = XmlUtil.Read(node, "thickness", 0.1d);
            s = XmlUtil.Read(node, "color", string.Empty);
            if (s.Length > 0)
            {
                Color = GaugeUtil.ParseColor(s);
            }
            else
            {
                ResetColor();
            }
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "commonBorderName", CommonBorderName, string.Empty);
            // Solid is the load default, so it is omitted; any other style, None included, is
            // written by name.
            if (LineStyle != C1GaugeBorderStyle.Solid)
            {
                writer.WriteAttributeString("lineStyle", LineStyle.ToString());
            }
            XmlUtil.Write(writer, "thickness", Thickness, 0.1);
            // An empty color is not written, and on load its absence resets the color to empty.
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Assigns fields directly and bypasses the setters, so no redraw is raised and a zero
        /// thickness in the source is copied rather than ignored.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeBorder border)
        {
            _commonBorderName = border._commonBorderName;
            _lineStyle = border._lineStyle;
            _thickness = border._thickness;
            _color = border._color;
        }

        // properties:
        [Browsable(false)]
        [DefaultValue("")]
        public string CommonBorderName
        {
            get { return _commonBorderName; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_commonBorderName != value)
                {
                    _commonBorderName = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(C1GaugeBorderStyle.Solid)]
        public C1GaugeBorderStyle LineStyle
        {
            get { return _lineStyle; }
            set
            {
                if (_lineStyle != value)
                {
                    _lineStyle = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.1d)]
        public double Thickness
        {
            get { return _thickness; }
            set
            {
                // A zero value is ignored and the old thickness is kept. A negative value is
                // accepted and means an absolute width in CreatePen.
                if (_thickness != value && value != 0)
                {
                    _thickness = value;
                    Redraw();
                }
            }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// An empty color means that CreatePen falls back to the container's ForeColor.
        /// </summary>
        protected bool ShouldSerializeColor()
        {
            return Color != Color.Empty;
        }
        protected void ResetColor()
        {
            Color = Color.Empty;
        }

        internal IGaugeElementOwner OwnerInner
        {
            get { return _owner; }
        }

        private void Redraw()
        {
            if (_owner != null)
            {
                _owner.Redraw(true);
            }
        }

        /// <summary>
        /// Returns a new Pen the caller must dispose, or null when the effective style is None. k
        /// scales only positive thicknesses: thickness 0.1 with k 200 gives a 20-unit pen, while
        /// thickness -3 gives a 3-unit pen whatever k is.
        /// </summary>
        internal Pen CreatePen(double k)
        {
            CommonBorder cominfo = null;
            string name = this.CommonBorderName;
            double thickness;
            C1GaugeBorderStyle lineStyle;
            Color color;
            Pen pen;
            if (name.Length > 0)
            {
                // The gauge's own common borders are searched first and the container's second, so
                // a gauge-level entry with the same name wins.
                C1GaugeBase gauge = _owner.Gauge;
                if (gauge != null)
                {
                    cominfo = gauge.CommonBorders[name];
                }
                if (cominfo == null)
                {
                    cominfo = _owner.GaugeContainer.CommonBorders[name];
                }
            }
            // A found common border replaces all three local values; an unknown name falls back to
            // this border's own settings.
            if (cominfo != null)
            {
                thickness = cominfo.Thickness;
                lineStyle = cominfo.LineStyle;
                color = cominfo.Color;
            }
            else
            {
                thickness = this.Thickness;
                lineStyle = this.LineStyle;
                color = this.Color;
            }
            if (lineStyle == C1GaugeBorderStyle.None)
            {
                return null;
            }
            if (color.IsEmpty)
            {
                color = _owner.GaugeContainer.ForeColor;
            }
            if (thickness < 0)
            {
                thickness = -thickness;
            }
            else
            {
                thickness *= k;
            }
            pen = new Pen(color, (float)thickness);
            // Solid, and any style not listed here, keeps the pen's default solid dash style.
            switch (lineStyle)
            {
                case C1GaugeBorderStyle.Dash:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case C1GaugeBorderStyle.Dot:
                    pen.DashStyle = DashStyle.Dot;
                    break;
                case C1GaugeBorderStyle.DashDot:
                    pen.DashStyle = DashStyle.DashDot;
                    break;
                case C1GaugeBorderStyle.DashDotDot:
                    pen.DashStyle = DashStyle.DashDotDot;
                    break;
            }
            pen.LineJoin = LineJoin.Round;
            pen.StartCap = LineCap.Round;
            pen.EndCap = LineCap.Round;
            return pen;
        }
    }
}
