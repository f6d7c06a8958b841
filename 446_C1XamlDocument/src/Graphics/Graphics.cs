/*
 * Defines graphics contracts: a disposable native image that reports its size, and a disposable
 * path whose Open yields a sink for building figures from lines and arcs, plus the enums and arc
 * struct those calls take.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;
using Windows.Foundation;

namespace C1.Xaml.Document.Graphics
{
	public interface INativeImage : IDisposable
	{
		Size GetSize();
	}

	public interface IPath : IDisposable
	{
		IPathSink Open();
	}

	public enum FillMode
	{
		Alternate,
		Winding
	}

	public interface IPathSink : IDisposable
	{
		void SetFillMode(FillMode fillMode);
		/// <summary>
		/// Each figure picks filled or hollow at BeginFigure and open or closed at EndFigure.
		/// </summary>
		void BeginFigure(Point point, FigureBegin figureBegin);
		void EndFigure(FigureEnd figureEnd);
		void AddArc(ArcSegment arcSegment);
		void AddLine(Point pointTo);
		void Close();
	}

	public enum ArcSize
	{
		Small,
		Large
	}

	public struct ArcSegment
	{
		public ArcSize ArcSize;
		public Point Point;
		public float RotationAngle;
		public Size Size;
		public SweepDirection SweepDirection;
	}

	public enum SweepDirection
	{
		CounterClockwise,
		Clockwise
	}

	public enum FigureBegin
	{
		Filled,
		Hollow
	}

	public enum FigureEnd
	{
		Open,
		Closed
	}
}
