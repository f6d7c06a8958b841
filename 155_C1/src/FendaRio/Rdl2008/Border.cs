/*
 * Holds one border of a report style and evaluates it into a BorderRec. The instance referenced by
 * the owner's Border property is the default border and carries concrete defaults: the owner's
 * DefBorderColor, the default style and a 1 point width. Every other instance is a side border
 * whose defaults are null, meaning the value is inherited. GetBorder without arguments falls back
 * to the concrete defaults, while the overload taking a BorderRec lets a side border inherit from
 * an already evaluated default record.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class Border : IScriptHostOwner
    {
        private Style _owner;
        [XmlElement("Color")]
        private RdlColor _color;
        [XmlElement("Style")]
        [TypeConverter(typeof(RdlEnum<BorderStyle>.TypeConverter))]
        private RdlEnum<BorderStyle> _style;
        [XmlElement("Width")]
        private RdlSize _width;
        private BorderHostBase _host;

        /// <summary>
        /// _owner must be set before Clear, since Clear asks IsDefaultBorder, which reads the
        /// owner's Border property.
        /// </summary>
        internal Border(Style owner)
        {
            _owner = owner;
            Clear();
        }

        internal bool ShouldSerialize()
        {
            return ShouldSerializeColor() || ShouldSerializeStyle() || ShouldSerializeWidth();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColor()
        {
            // For the default border the comparison is against the owner's DefBorderColor rather
            // than a constant; for a side border any non-null color is written.
            if (IsDefaultBorder)
                return _color != _owner.DefBorderColor;
            return _color != c_DefSideColor;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            if (IsDefaultBorder)
                return _style != c_DefStyle;
            return _style != c_DefSideStyle;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeWidth()
        {
            if (IsDefaultBorder)
                return _width != c_DefWidth;
            return _width != c_DefSideWidth;
        }

        internal BorderRec GetBorder(IScriptContext context)
        {
            return new BorderRec
            {
                Color = GetColor(context, (System.Drawing.Color)_owner.DefBorderColor),
                Style = GetStyle(context, c_DefStyle.Value),
                Width = GetWidth(context, c_DefWidth.Value)
            };
        }

        /// <summary>
        /// Null fields copy the matching value from defaults without calling the engine, and set
        /// fields are evaluated with defaults as their fallback. For example, a side border with
        /// only Width set to 2pt returns the default record's color and style and the evaluated
        /// width.
        /// </summary>
        internal BorderRec GetBorder(IScriptContext context, BorderRec defaults)
        {
            BorderRec result = default(BorderRec);
            if (_color == c_DefSideColor)
                result.Color = defaults.Color;
            else
                result.Color = GetColor(context, defaults.Color);
            if (_style == c_DefSideStyle)
                result.Style = defaults.Style;
            else
                result.Style = GetStyle(context, defaults.Style);
            if (_width == c_DefSideWidth)
                result.Width = defaults.Width;
            else
                result.Width = GetWidth(context, defaults.Width);
            return result;
        }

        private System.Drawing.Color GetColor(IScriptContext context, System.Drawing.Color defaultValue)
        {
            return RdlReportScriptEngine.GetColor(this, _color, context, _host, 0, defaultValue);
        }

        private BorderStyle GetStyle(IScriptContext context, BorderStyle defaultValue)
        {
            return RdlReportScriptEngine.GetEnum<BorderStyle>(this, _style, context, _host, 1, defaultValue);
        }

        private ReportSize GetWidth(IScriptContext context, ReportSize defaultValue)
        {
            return RdlReportScriptEngine.GetReportSize(this, _width, context, _host, 2, defaultValue);
        }

        /// <summary>
        /// Decided by reference identity, so a separate Border instance with equal values still
        /// counts as a side border.
        /// </summary>
        internal bool IsDefaultBorder
        {
            get { return ReferenceEquals(_owner.Border, this); }
        }

        /// <summary>
        /// Value the setters restore when given null: a concrete default for the default border,
        /// null for a side border.
        /// </summary>
        internal RdlColor DefColor
        {
            get { return IsDefaultBorder ? _owner.DefBorderColor : c_DefSideColor; }
        }

        internal RdlEnum<BorderStyle> DefStyle
        {
            get { return IsDefaultBorder ? c_DefStyle : c_DefSideStyle; }
        }

        internal RdlSize DefWidth
        {
            get { return IsDefaultBorder ? c_DefWidth : c_DefSideWidth; }
        }

        /// <summary>
        /// Assigns the three values only; the owner, and with it the default or side role, stays
        /// unchanged.
        /// </summary>
        public void AssignFrom(Border source)
        {
            _color = source._color;
            _style = source._style;
            _width = source._width;
        }

        /// <summary>
        /// Restores the defaults of this border's role: concrete values for the default border,
        /// nulls for a side border.
        /// </summary>
        public void Clear()
        {
            if (IsDefaultBorder)
            {
                _color = _owner.DefBorderColor;
                _style = c_DefStyle;
                _width = c_DefWidth;
                return;
            }
            _color = c_DefSideColor;
            _style = c_DefSideStyle;
            _width = c_DefSideWidth;
        }

        public RdlColor Color
        {
            get { return _color; }
            set { _color = value == null ? DefColor : value; }
        }

        public RdlEnum<BorderStyle> Style
        {
            get { return _style; }
            set { _style = value == null ? DefStyle : value; }
        }

        public RdlSize Width
        {
            get { return _width; }
            set { _width = value == null ? DefWidth : value; }
        }

        System.Type IScriptHostOwner.HostType
        {
            get { return typeof(BorderHostBase); }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (BorderHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return null;
        }

        /// <summary>
        /// A side border's defaults are null so that GetBorder(context, defaults) can recognize an
        /// unset side and inherit from the default record.
        /// </summary>
        private static readonly RdlEnum<BorderStyle> c_DefStyle = new RdlEnum<BorderStyle>(BorderStyle.Default);
        private static readonly RdlSize c_DefWidth = new RdlSize(ReportSizeType.Point, 1d);
        private static readonly RdlColor c_DefSideColor = null;
        private static readonly RdlEnum<BorderStyle> c_DefSideStyle = null;
        private static readonly RdlSize c_DefSideWidth = null;
    }

    /// <summary>
    /// Evaluated border; GetHashCode XORs color and style and adds the width's hash only when Width
    /// is not null.
    /// </summary>
    internal struct BorderRec
    {
        public System.Drawing.Color Color;
        public BorderStyle Style;
        public ReportSize Width;

        public override int GetHashCode()
        {
            int hash = Color.GetHashCode() ^ (int)Style;
            if (Width != null)
                hash ^= Width.GetHashCode();
            return hash;
        }
    }
}
