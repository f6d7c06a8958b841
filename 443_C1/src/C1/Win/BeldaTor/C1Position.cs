// Written from its caller (443's RtfFilter reads a render object's place and size from it; 446's XAML C1Position is
// the model): where a render object was placed, in the document's lengths.
namespace C1.Win.BeldaTor
{
    /// <summary>The base of a render object's placement.</summary>
    public abstract class C1PositionBase
    {
        public abstract C1PositionBase Clone();
    }

    /// <summary>A place (X, Y) and a size; a null length is unset.</summary>
    public class C1Position : C1PositionBase
    {
        readonly Unit _x, _y, _width, _height;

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

        public Unit X { get { return _x; } }
        public Unit Y { get { return _y; } }
        public Unit Width { get { return _width; } }
        public Unit Height { get { return _height; } }
    }
}
