using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines a line.
    /// </summary>
    public class Line : VisualPrimitive, ILine
    {
        /// <summary>
        /// With DashStyle.None, ActualWidth is 0 whatever Width holds, so a default line draws
        /// nothing.
        /// </summary>
        internal const DashStyle c_DefStyle = DashStyle.None;
        internal const double c_DefWidth = 0;
        /// <summary>
        /// Must name the same colour as c_DefColor, because the DefaultValue attribute on Color is
        /// built from this string.
        /// </summary>
        private const string c_DefColorStr = "Black";
        internal static readonly Color c_DefColor = C1Colors.Black;

        /// <summary>
        /// The default getters are virtual so a derived table can use other defaults when deciding
        /// what to write. ShouldSerialize and Reset always use the constants here.
        /// </summary>
        internal class PropsTable : PropsTable<Line>
        {
            private const string c_Style = "Style";
            private const string c_Width = "Width";
            private const string c_Color = "Color";

            public PropsTable()
            {
                // Readers assign fields directly, so loading raises no PropertyChanged.
                RegisterProp(c_Style, (w, o) => w.WriteEnum(c_Style, o._style, GetDefStyle()), (r, o) => o._style = r.ReadEnum<DashStyle>());
                RegisterProp(c_Width, (w, o) => w.WriteDouble(c_Width, o._width, GetDefWidth()), (r, o) => o._width = r.ReadDouble());
                RegisterProp(c_Color, (w, o) => w.WriteColor(c_Color, o._color, GetDefColor()), (r, o) => o._color = r.ReadColor());
            }

            public virtual DashStyle GetDefStyle()
            {
                return c_DefStyle;
            }

            public virtual double GetDefWidth()
            {
                return c_DefWidth;
            }

            public virtual Color GetDefColor()
            {
                return c_DefColor;
            }

        }
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal bool ShouldSerialize()
        {
            // Colours are compared with AreColorsEqual rather than the field operator, the same
            // rule Compare uses.
            return _style != c_DefStyle
                || _width != c_DefWidth
                || !C1Colors.AreColorsEqual(_color, c_DefColor);
        }

        internal DashStyle _style = c_DefStyle;
        internal double _width = c_DefWidth;
        internal Color _color = c_DefColor;

        /// <summary>
        /// Constructs a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line()
        {
        }
        /// <summary>
        /// Initializes a new instance of the Line class.
        /// </summary>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="color">
        /// The line color.
        /// </param>
        /// <param name="style">
        /// The line style.
        /// </param>
        public Line(double width, Color color, DashStyle style)
        {
            _width = width;
            _color = color;
            _style = style;
        }
        /// <summary>
        /// Writes the fields directly, so no PropertyChanged is raised.
        /// </summary>
        internal void Reset()
        {
            _style = c_DefStyle;
            _width = c_DefWidth;
            _color = c_DefColor;
        }

        /// <summary>
        /// Copies through the properties' getters but sets the fields directly, so no change
        /// notifications fire.
        /// </summary>
        internal void AssignFrom(ILine source)
        {
            _style = source.Style;
            _width = source.Width;
            _color = source.Color;
        }

        internal override VisualPrimitive CreateSame()
        {
            return new Line();
        }

        internal int GetHashCodeInt()
        {
            // The width is cut to an int before mixing, so widths 1.2 and 1.7 give the same hash.
            return (int)_style ^ (int)_width ^ _color.GetHashCode();
        }

        /// <summary>
        /// Assigns a source to this <see cref="VisualPrimitive"/> instance. 
        /// </summary>
        /// <param name="source">
        /// The source to copy values from.
        /// </param>
        public override void AssignFrom(VisualPrimitive source)
        {
            // A source that is not a Line is ignored and this instance stays as it was.
            Line l = source as Line;
            if (l == null)
                return;
            _style = l._style;
            _width = l._width;
            _color = l._color;
        }

        /// <summary>
        /// Compares two visual primitive instances.
        /// </summary>
        /// <param name="v">
        /// The <see cref="VisualPrimitive"/> instance against which to compare.
        /// </param>
        /// <returns>
        /// A value indicating whether the specified instance and this instance are the same.
        /// </returns>
        public override bool Compare(VisualPrimitive v)
        {
            // Width is compared exactly as a double, with no tolerance.
            Line l = v as Line;
            return l != null
                && _style == l._style
                && _width == l._width
                && C1Colors.AreColorsEqual(_color, l._color);
        }
        /// <summary>
        /// Gets and sets the Style.
        /// </summary>
        [DefaultValue(c_DefStyle)]
        public DashStyle Style
        {
            get { return _style; }
            set
            {
                // Raises PropertyChanged only on a real change. The same holds for Width and
                // Color.
                if (_style != value)
                {
                    _style = value;
                    OnPropertyChanged("Style");
                }
            }
        }
        /// <summary>
        /// Gets and sets the Width.
        /// </summary>
        [DefaultValue(c_DefWidth)]
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        /// <summary>
        /// Gets and sets the <see cref="Color"/>.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefColorStr)]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Uses the colour type's own equality, not AreColorsEqual, to decide whether to
                // notify.
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }
        /// <summary>
        /// Gets and sets the ActualWidth.
        /// </summary>
        public double ActualWidth
        {
            // A line with no dash style counts as zero width, whatever Width holds.
            get { return _style == DashStyle.None ? 0 : _width; }
        }
    }
}
