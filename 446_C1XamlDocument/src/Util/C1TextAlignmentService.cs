/*
 * Supplies the value types that describe vector path geometry: arc segments, fill rules, and
 * whether a figure begins filled or hollow and ends open or closed. IPathSink takes these types in
 * its figure-building methods.
 */
using System.ComponentModel;

using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SweepDirection
    {
        /// <summary>
        /// CounterClockwise is 0 and ArcSize.Small is 0, so a default ArcSegment is a small arc
        /// swept counterclockwise.
        /// </summary>
        CounterClockwise,
        Clockwise,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ArcSize
    {
        Small = 0,
        Large = 1,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct ArcSegment
    {
        public ArcSize ArcSize;
        public Point Point;
        public float RotationAngle;
        public Size Size;
        public SweepDirection SweepDirection;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum FillMode
    {
        Alternate = 0,
        Winding = 1,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum FigureBegin
    {
        Filled,
        Hollow
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum FigureEnd
    {
        Open,
        Closed
    }
}
