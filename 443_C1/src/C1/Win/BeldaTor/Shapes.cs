// Written from the callers (443's EllipsePartShape.cs: ArcShape and PieShape derive from EllipsePartShape, which derives
// from EllipseShape and registers its angles in ShapeBase.PropsTable<T>): the geometric shapes that a render object
// draws in its bounds, saved through their props tables, copied with CreateSame/AssignFrom and drawn on a C1Graphics.
using System.ComponentModel;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    /// <summary>The base of the shapes drawn in a rectangle.</summary>
    public abstract partial class ShapeBase : IC1Serializable, INotifyPropertyChanged, ICloneableObject
    {
        internal class PropsTable<T> : C1PropsTable<T> where T : ShapeBase
        {
        }

        static readonly PropsTable<ShapeBase> s_PropsTable = new PropsTable<ShapeBase>();

        internal virtual IC1PropsTable GetPropsTable() { return s_PropsTable; }

        internal abstract ShapeBase CreateSame();

        /// <summary>Draws the shape in bounds (pixels) with the given outline and fill.</summary>
        internal abstract void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background);

        /// <summary>Whether the fill paints nothing: no brush, or a transparent solid one.</summary>
        internal static bool IsBackgroundTransparent(C1Brush background)
        {
            var solid = background as C1SolidBrush;
            return solid == null || C1Colors.IsTransparent(solid.Color);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract ShapeType ShapeType { get; }

        /// <summary>Copies the properties of source; the base has none.</summary>
        public virtual void AssignFrom(ShapeBase source)
        {
        }

        /// <summary>A copy made through CreateSame and AssignFrom.</summary>
        public ShapeBase Clone()
        {
            var s = CreateSame();
            s.AssignFrom(this);
            return s;
        }

        void IC1Serializable.Serialize(C1WriterBase writer) { GetPropsTable().Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { GetPropsTable().Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }

        object ICloneableObject.CreateSame() { return CreateSame(); }
        void ICloneableObject.AssignFrom(object source) { AssignFrom((ShapeBase)source); }
    }

    /// <summary>An ellipse inscribed in the bounds.</summary>
    public class EllipseShape : ShapeBase
    {
        internal override ShapeBase CreateSame() { return new EllipseShape(); }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            g.FillEllipse(background, bounds);
            if (lineStyle != DashStyle.None)
                g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
        }

        public override ShapeType ShapeType { get { return ShapeType.Ellipse; } }
    }
}
