using System;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Util
{
	/// <summary>
    /// Multiple dispatch protocol. Native object that implements a path sink of desired kind of graphics.
	/// </summary>
	public interface IPathSink : IDisposable
	{
		/// <summary>
		/// Specifies how the interior of the figure is determined.
		/// </summary>
		void SetFillMode(FillMode fillMode);
		/// <summary>
		/// Starts a new figure at the specified point.
		/// </summary>
		void BeginFigure(Point point, FigureBegin figureBegin);
		/// <summary>
		/// Ends the last open figure.
		/// </summary>
		void EndFigure(FigureEnd figureEnd);
        /// <summary>
        /// Adds an arc to the open figure.
        /// </summary>
		void AddArc(ArcSegment arcSegment);
		/// <summary>
		/// Adds a line that joins the last point of an open figure to the specified endpoint.
		/// </summary>
		void AddLine(Point pointTo);
		/// <summary>
		/// Closes the path.
		/// </summary>
		void Close();
	}
}
