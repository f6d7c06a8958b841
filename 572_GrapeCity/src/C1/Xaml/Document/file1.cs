/*
 * Defines an abstract cloneable position and a concrete one holding X, Y, Width and Height as Unit
 * values. The values are set only in the constructor, and Clone builds a new instance from the
 * same four values.
 */
namespace C1.Xaml.Document
{
   [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1PositionBase
    {
        public abstract C1PositionBase Clone();
    }
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class C1Position : C1PositionBase
    {
        public C1Position(Unit x, Unit y, Unit width, Unit height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }
        public override C1PositionBase Clone()
        {
            return new C1Position(_x, _y, _width, _height);
        }
        public Unit X
        {
            get { return _x; }
        }
        public Unit Y
        {
            get { return _y; }
        }
        public Unit Width
        {
            get { return _width; }
        }
        public Unit Height
        {
            get { return _height; }
        }
        private Unit _x;
        private Unit _y;
        private Unit _width;
        private Unit _height;

    }
}
