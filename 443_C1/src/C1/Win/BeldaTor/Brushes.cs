// Written from the callers (EllipsePartShape, Util/TorveRexGraphics and Rendering.BarcodeEx fill with C1Brush and
// C1SolidBrush; 371's report objects keep a solid background brush, clone it and follow its changes): the fills of a
// style, visual primitives (VisualPrimitives.cs) saved through their props tables. Split from VisualPrimitives.cs so
// that the default build, whose files fill nothing, leaves them out.
using System.ComponentModel;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    /// <summary>What fills an area.</summary>
    public abstract class C1Brush : VisualPrimitive
    {
    }

    /// <summary>A fill of one color; transparent by default.</summary>
    public class C1SolidBrush : C1Brush
    {
        sealed class Props : PropsTable<C1SolidBrush>
        {
            public Props()
            {
                RegisterProp("Color", (w, o) => w.WriteColor("Color", o._color, C1Colors.Transparent), (r, o) => o._color = r.ReadColor());
            }
        }

        static readonly Props s_props = new Props();

        Color _color = C1Colors.Transparent;

        public C1SolidBrush()
        {
        }

        public C1SolidBrush(Color color)
        {
            _color = color;
        }

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        /// <summary>Sets the color without reporting a change (while the owner loads its own values).</summary>
        internal void SetColor(Color value)
        {
            _color = value;
        }

        public Color Color
        {
            get { return _color; }
            set { if (_color != value) { _color = value; OnPropertyChanged("Color"); } }
        }

        public override VisualPrimitive CreateSame() { return new C1SolidBrush(); }

        public override void AssignFrom(VisualPrimitive source)
        {
            var b = source as C1SolidBrush;
            if (b != null)
                _color = b._color;
        }

        public override bool Compare(VisualPrimitive v)
        {
            var b = v as C1SolidBrush;
            return b != null && _color.ToArgb() == b._color.ToArgb();
        }

        public override int GetHashCodeInt() { return _color.ToArgb(); }
    }
}
