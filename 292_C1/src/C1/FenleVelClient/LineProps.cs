using System;
using App.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// A collection of properties holding the coordinates and visual
    /// attributes of the Line.
    /// </summary>
    [Singleton]
    internal class LineProps : LinePropsBase
    {
        /// <summary>
        /// Constructs defualt instance of the <see cref="LineProps"/>.
        /// </summary>
        public LineProps()
        {
            // By default the line runs from the top-left corner of its own box to the bottom-right
            // corner, so an unplaced RenderLine draws the box diagonal.
            Points = new UnitPoint[] {
                new UnitPoint(_x1, _y1),
                new UnitPoint(_x2, _y2)
                                    };
        }

        /// <summary>
        /// These static Units are shared by every instance as starting values; each instance's
        /// point array is built from them.
        /// </summary>
        static readonly Unit _x1 = Unit.Empty;
        static readonly Unit _y1 = Unit.Empty;
        static readonly Unit _x2 = new Unit(LengthRef.Predefined.SelfWidth);
        static readonly Unit _y2 = new Unit(LengthRef.Predefined.SelfHeight);
        /// <summary>
        /// Only absolute, reference and expression lengths are accepted as line coordinates.
        /// </summary>
        static Type[] _types = new Type[] {
            typeof(LengthAbs),
            typeof(LengthRef),
            typeof(LengthExp)
        };

        /// <summary>
        /// Gets or sets the x-coordinate of the starting point of the <see cref="RenderLine"/>.
        /// </summary>
        public Unit X1
        {
            get { return Points[0].X; }
            set
            {
                // The type is checked before the point is changed, so a rejected value leaves the
                // point as it was.
                CheckCoordinateType(value.AsUnit, _types);
                // This assumes the point array holds at least two points, as the constructor sets
                // it up.
                Points[0].X = value;
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the starting point of the <see cref="RenderLine"/>.
        /// </summary>
        public Unit Y1
        {
            get { return Points[0].Y; }
            set
            {
                CheckCoordinateType(value.AsUnit, _types);
                Points[0].Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the x-coordinate of the ending point of the <see cref="RenderLine"/>. 
        /// </summary>
        public Unit X2
        {
            get { return Points[1].X; }
            set
            {
                CheckCoordinateType(value.AsUnit, _types);
                Points[1].X = value;
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the ending point of the <see cref="RenderLine"/>.
        /// </summary>
        public Unit Y2
        {
            get { return Points[1].Y; }
            set
            {
                CheckCoordinateType(value.AsUnit, _types);
                Points[1].Y = value;
            }
        }
    }
}
