/*
 * Describes a position as four Unit values (X, Y, Width and Height). It sits behind an abstract
 * base whose only member is Clone.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1PositionBase
    {
        /// <exclude/>
        public abstract C1PositionBase Clone();
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Position : C1PositionBase
    {
        public C1Position(Unit x, Unit y, Unit width, Unit height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Returns a new C1Position holding the same four values; none of them can change
        /// afterwards, since there are no setters.
        /// </summary>
        public override C1PositionBase Clone()
        {
            return new C1Position(_x, _y, _width, _height);
        }

        public Unit X { get { return _x; } }
        public Unit Y { get { return _y; } }
        public Unit Width { get { return _width; } }
        public Unit Height { get { return _height; } }

        Unit _x;
        Unit _y;
        Unit _width;
        Unit _height;
    }

}
