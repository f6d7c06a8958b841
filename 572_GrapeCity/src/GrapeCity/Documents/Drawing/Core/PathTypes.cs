using System.Drawing;

namespace GrapeCity.Documents.Drawing
{
    // Written from their callers (PathEx, IPathExt, ArcSegmentExt and the PDF renderer): the path builder's own
    // segment marker and geometry types. PathEx and ArcSegmentExt cast the enums by value to the document
    // library's C1.Xaml.Document.Util enums, so the values are theirs.

    /// <summary>
    /// A segment buffered by PathEx until its figure ends.
    /// </summary>
    internal interface IPathSegment
    {
    }

    internal enum FigureEnd
    {
        Open,
        Closed,
    }

    internal enum FillMode
    {
        Alternate,
        Winding,
    }

    internal enum ArcSize
    {
        Small,
        Large,
    }

    internal enum SweepDirection
    {
        CounterClockwise,
        Clockwise,
    }

    /// <summary>
    /// An elliptical arc from the current point to Point, with radii Size rotated by RotationAngle degrees. A value
    /// type: IPathExt.AddEllipse reuses one local for both half arcs, each added as its own copy.
    /// </summary>
    internal struct ArcSegment
    {
        public PointF Point { get; set; }

        public SizeF Size { get; set; }

        public float RotationAngle { get; set; }

        public ArcSize ArcSize { get; set; }

        public SweepDirection SweepDirection { get; set; }
    }
}
