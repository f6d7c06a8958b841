/*
 * Wraps a path and its open sink and holds the segments of the current figure in a list, writing
 * them to the sink only when the figure ends. Callers call BeginFigure, add lines, beziers or
 * arcs, then call EndFigure to write them or CancelFigure to drop them. A figure with no segments
 * never reaches the sink. Close shuts the sink once. GetBounds asks the path only after at least
 * one figure was written and returns an empty rectangle before that. Dispose releases both sink
 * and path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using C1.Xaml.Document.Util;

namespace GrapeCity.Documents.Drawing
{
    internal partial class PathEx : IDisposable
    {
        /// <summary>
        /// Public so callers can reach the underlying path and sink directly; Dispose sets both to
        /// null.
        /// </summary>
        public IPath Path;
        public IPathSink PathSink;
        /// <summary>
        /// Start point recorded by BeginFigure and sent to the sink only when EndFigure writes the
        /// figure.
        /// </summary>
        private PointF _startPoint;
        /// <summary>
        /// _figuresAdded records that at least one non-empty figure reached the sink, and GetBounds
        /// depends on it. _isClosed makes Close reach the sink only once.
        /// </summary>
        private bool _figureStarted, _figuresAdded, _isClosed;
        /// <summary>
        /// Segments of the figure in progress, kept until EndFigure so that an empty or cancelled
        /// figure never touches the sink.
        /// </summary>
        private List<IPathSegment> _segments = new List<IPathSegment>();

        public PathEx(IPath path)
        {
            Path = path;
            // The sink is opened right away and stays open until Close, so segments can be written
            // without a separate open step.
            PathSink = path.Open();
        }

        ~PathEx()
        {
            // Passes false, so finalization releases nothing; only the disposing branch frees sink
            // and path.
            Dispose(false);
        }

        protected void Dispose(bool disposing)
        {
            // Releases only on an explicit Dispose. The null check turns a second Dispose into a
            // no-op.
            if (disposing && PathSink != null)
            {
                PathSink.Dispose();
                PathSink = null;
                Path.Dispose();
                Path = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public bool IsClosed => _isClosed;

        public bool FigureStarted => _figureStarted;

        public bool FigureHasSegments => _segments.Count > 0;

        public void Close()
        {
            // The guard means repeated calls close the sink only once.
            if (!_isClosed)
            {
                PathSink.Close();
                _isClosed = true;
            }
        }

        public RectangleF GetBounds(Matrix3x2 worldTransform)
        {
            // Before any figure has been written, RectangleF.Empty is returned without querying
            // the path.
            if (_figuresAdded)
            {
                // The path applies the world transform while measuring, and its double-valued
                // bounds are narrowed to float.
                var b = Path.GetBounds(worldTransform.ToC1Matrix());
                return new RectangleF((float) b.X, (float) b.Y, (float) b.Width, (float)b.Height);
            }

            return RectangleF.Empty;
        }

        public void SetFillMode(FillMode fillMode)
        {
            PathSink.SetFillMode((C1.Xaml.Document.Util.FillMode) fillMode);
        }

        public void BeginFigure(PointF point)
        {
            // Only records the start point; nothing is sent to the sink yet.
            _startPoint = point;
            _figureStarted = true;
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            int c = _segments.Count;
            // A figure with no segments is skipped entirely, with no BeginFigure/EndFigure pair on
            // the sink, but _figureStarted is still reset below.
            if (c > 0)
            {
                // Every figure is begun as filled, whatever the caller later passes to EndFigure.
                PathSink.BeginFigure(_startPoint.ToC1Point(), C1.Xaml.Document.Util.FigureBegin.Filled);
                for (int i = 0; i < c; i++)
                {
                    // Type patterns send each buffered segment to its sink call in the order it
                    // was added; a segment of any other type is passed over.
                    switch (_segments[i])
                    {
                        case LinePathSegment line:
                            PathSink.AddLine(line.PointTo.ToC1Point());
                            break;
                        case CubicBezierPathSegment cubic:
                            PathSink.AddBeizer(cubic.P1.ToC1Point(), cubic.P2.ToC1Point(), cubic.EndPoint.ToC1Point());
                            break;
                        case QuadraticBezierPathSegment quadratic:
                            PathSink.AddQuadraticBeizer(quadratic.P1.ToC1Point(), quadratic.EndPoint.ToC1Point());
                            break;
                        case ArcPathSegment arc:
                            PathSink.AddArc(arc.ArcSegment.ToC1ArcSegment());
                            break;
                    }
                }

                // FigureEnd is cast by numeric value to the C1 enum.
                PathSink.EndFigure((C1.Xaml.Document.Util.FigureEnd)figureEnd);
                _figuresAdded = true;
                // Clearing after the write lets the same list serve the next figure.
                _segments.Clear();
            }

            _figureStarted = false;
        }

        public void CancelFigure()
        {
            // Drops the buffered segments without touching the sink or _figuresAdded.
            _segments.Clear();
            _figureStarted = false;
        }

        public void AddArc(ArcSegment arcSegment)
        {
            // The Add methods only append to the buffer; the order of the calls is the order in
            // which the segments reach the sink.
            _segments.Add(new ArcPathSegment() {ArcSegment = arcSegment});
        }

        public void AddLine(PointF pointTo)
        {
            _segments.Add(new LinePathSegment() {PointTo = pointTo});
        }

        public void AddBezier(PointF p1, PointF p2, PointF endPoint)
        {
            _segments.Add(new CubicBezierPathSegment() {P1 = p1, P2 = p2, EndPoint = endPoint});
        }

        public void AddQuadraticBezier(PointF p1, PointF endPoint)
        {
            _segments.Add(new QuadraticBezierPathSegment() {P1 = p1, EndPoint = endPoint});
        }

        /// <summary>
        /// Each private record holds the data for one sink call; IPathSegment is only the common
        /// element type of the buffer.
        /// </summary>
        private class LinePathSegment : IPathSegment
        {
            public PointF PointTo;
        }

        private class CubicBezierPathSegment : IPathSegment
        {
            public PointF P1;
            public PointF P2;
            public PointF EndPoint;
        }

        private class QuadraticBezierPathSegment : IPathSegment
        {
            public PointF P1;
            public PointF EndPoint;
        }

        private class ArcPathSegment : IPathSegment
        {
            public ArcSegment ArcSegment;
        }
    }
}
