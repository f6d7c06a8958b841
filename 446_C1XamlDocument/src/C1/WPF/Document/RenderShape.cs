using System.ComponentModel;
using C1.Xaml.Document.Serialization;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderShape : RenderObject
    {
        ShapeBase _shape;

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderShape rshape = source as RenderShape;

            if (rshape != null)
            {
                if (rshape._shape == null)
                    _shape = null;
                else
                    _shape = rshape.Shape.Clone();
            }
        }

        public override object CreateSame()
        {
            return new RenderShape();
        }

        public ShapeType ShapeType
        {
            get
            {
                if (_shape != null)
                    return _shape.ShapeType;
                return C1.Xaml.Document.ShapeType.None;
            }
        }

        public ShapeBase Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }
    }
}
