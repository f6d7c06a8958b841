using System;
using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// A path sink is a standard interface that is used to create the different types of geometries available in the Microsoft Direct2D API.
    /// This topic describes the path sink and explains how it is used.
    /// </summary>
    /// <remarks>
    /// A path is a sequence of connected lines and curves. Paths can be either open or closed.
    /// A closed path is a path in which the starting and ending points are at the same place or are joined by a line segment called a closing segment.
    /// </remarks>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IPathSink : IDisposable
    {
        /// <summary>
        /// Specifies how the intersecting areas of geometric figures are combined to form the area of the composite geometry.
        /// </summary>
        /// <param name="fillMode">The fill mode.</param>
        void SetFillMode(FillMode fillMode);

        /// <summary>
        /// Begins a new figure at the specified point.
        /// </summary>
        /// <param name="point">The point at which to begin the new figure.</param>
        /// <param name="figureBegin">A value that specifies whether the figure is hollow or filled.</param>
        void BeginFigure(Point point, FigureBegin figureBegin);

        /// <summary>
        /// Ends the figure.
        /// </summary>
        /// <param name="figureEnd">A value that specifies whether the figure is open or closed.</param>
        void EndFigure(FigureEnd figureEnd);

        /// <summary>
        /// Adds an arc to the path.
        /// </summary>
        /// <param name="arcSegment">Arc structure.</param>
        void AddArc(ArcSegment arcSegment);

        /// <summary>
        /// Adds a line to the geometry.
        /// </summary>
        /// <param name="pointTo">The end point of the line.</param>
        void AddLine(Point pointTo);

        /// <summary>
        /// Adds a cubic Bezier curve to the geometry. The curve is represented by two control points and an endpoint. 
        /// </summary>
        /// <param name="p1">Bezier control point 1 which controls how the curve enters the endpoint (see the Remarks section).</param>
        /// <param name="p2">Bezier control point 2 which controls how the curve leaves the starting point (see the Remarks section).</param>
        /// <param name="endPoint">The endpoint of this curve.</param>
        void AddBeizer(Point p1, Point p2, Point endPoint);

        /// <summary>
        /// Adds a quadratic Bezier curve to the geometry.
        /// </summary>
        /// <param name="p1">Bezier control point 1 which controls how the curve enters the endpoint (see the Remarks section).</param>
        /// <param name="p2">Bezier control point 2 which controls how the curve leaves the starting point (see the Remarks section).</param>
        void AddQuadraticBeizer(Point p1, Point p2);

        /// <summary>
        /// Closes the geometry sink. Repeated calls to the method return S_OK to indicate success.
        /// </summary>
        void Close();
    }
}
