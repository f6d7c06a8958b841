// Written from the callers (443's Border and ImageAlign derive from VisualPrimitive and use its PropsTable<T>; Border's
// four edges are Lines): the small serializable values of a style, each saved through its props table, cloned,
// compared by value and reporting its changes (the fills, C1Brush and C1SolidBrush, are in Brushes.cs).
using System.ComponentModel;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    public abstract class VisualPrimitive : INotifyPropertyChanged, IC1Serializable, ICloneableObject
    {
        internal class PropsTable<T> : C1PropsTable<T> where T : VisualPrimitive
        {
        }

        internal abstract IC1PropsTable GetPropsTable();

        void IC1Serializable.Serialize(C1WriterBase writer) { GetPropsTable().Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { GetPropsTable().Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>A copy made through CreateSame and AssignFrom.</summary>
        public VisualPrimitive Clone()
        {
            var copy = CreateSame();
            copy.AssignFrom(this);
            return copy;
        }

        public abstract VisualPrimitive CreateSame();
        public abstract void AssignFrom(VisualPrimitive source);
        /// <summary>Whether <paramref name="v"/> has the same values.</summary>
        public abstract bool Compare(VisualPrimitive v);
        /// <summary>A hash of the values, equal for primitives that Compare equal.</summary>
        public abstract int GetHashCodeInt();

        public static bool Compare(VisualPrimitive x, VisualPrimitive y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && x.Compare(y));
        }

        object ICloneableObject.CreateSame() { return CreateSame(); }
        void ICloneableObject.AssignFrom(object source) { AssignFrom((VisualPrimitive)source); }
    }

    /// <summary>One edge of a border: dash style, width and color; none by default.</summary>
    public class Line : VisualPrimitive, ILine
    {
        internal const DashStyle c_DefStyle = DashStyle.None;
        internal const double c_DefWidth = 0;
        internal static readonly Color c_DefColor = C1Colors.Black;

        /// <summary>A line's saved values, each left out when it is the table's default (a derived table, say a report
        /// field's, gives its own defaults).</summary>
        internal class PropsTable : PropsTable<Line>
        {
            public PropsTable()
            {
                RegisterProp("Style", (w, o) => w.WriteEnum("Style", o._style, GetDefStyle()), (r, o) => o._style = r.ReadEnum<DashStyle>());
                RegisterProp("Width", (w, o) => w.WriteDouble("Width", o._width, GetDefWidth()), (r, o) => o._width = r.ReadDouble());
                RegisterProp("Color", (w, o) => w.WriteColor("Color", o._color, GetDefColor()), (r, o) => o._color = r.ReadColor());
            }

            public virtual DashStyle GetDefStyle() { return c_DefStyle; }
            public virtual double GetDefWidth() { return c_DefWidth; }
            public virtual Color GetDefColor() { return c_DefColor; }
        }

        static readonly PropsTable s_props = new PropsTable();

        DashStyle _style = c_DefStyle;
        double _width = c_DefWidth;
        Color _color = c_DefColor;

        public Line()
        {
        }

        public Line(double width, Color color, DashStyle style)
        {
            _width = width;
            _color = color;
            _style = style;
        }

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        /// <summary>Whether any value differs from the default (so the edge is saved).</summary>
        internal bool ShouldSerialize()
        {
            return _style != c_DefStyle || _width != c_DefWidth || _color.ToArgb() != c_DefColor.ToArgb();
        }

        internal void Reset()
        {
            _style = c_DefStyle;
            _width = c_DefWidth;
            _color = c_DefColor;
            OnPropertyChanged(null);
        }

        internal void AssignFrom(ILine source)
        {
            _style = source.Style;
            _width = source.Width;
            _color = source.Color;
            OnPropertyChanged(null);
        }

        public override VisualPrimitive CreateSame() { return new Line(); }

        public override void AssignFrom(VisualPrimitive source)
        {
            var l = source as Line;
            if (l != null)
                AssignFrom((ILine)l);
        }

        public override bool Compare(VisualPrimitive v)
        {
            var l = v as Line;
            return l != null && _style == l._style && _width == l._width && _color.ToArgb() == l._color.ToArgb();
        }

        public override int GetHashCodeInt()
        {
            return (int)_style ^ _width.GetHashCode() ^ _color.ToArgb();
        }

        [DefaultValue(c_DefStyle)]
        public DashStyle Style
        {
            get { return _style; }
            set { if (_style != value) { _style = value; OnPropertyChanged("Style"); } }
        }

        /// <summary>The width drawn: none for a line with no dash style.</summary>
        public double ActualWidth
        {
            get { return _style == DashStyle.None ? 0 : _width; }
        }

        [DefaultValue(c_DefWidth)]
        public double Width
        {
            get { return _width; }
            set { if (_width != value) { _width = value; OnPropertyChanged("Width"); } }
        }

        public Color Color
        {
            get { return _color; }
            set { if (_color != value) { _color = value; OnPropertyChanged("Color"); } }
        }
    }
}
