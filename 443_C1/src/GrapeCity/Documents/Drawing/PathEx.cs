/*
 * Wraps an IPath and its open sink so figures can be built segment by segment and passed on as
 * whole figures. BeginFigure records a start point, and the Add methods buffer segments in a list.
 * EndFigure replays the start point and the buffered segments into the sink, then clears the
 * buffer. CancelFigure drops the buffer without writing anything. The small extension classes
 * convert values to the sink's types; most of them hand back the value unchanged, and enums are
 * converted by casting their numeric values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;

namespace GrapeCity.Documents.Drawing
{
	internal static class ArcSegmentExt
	{
		public static C1.Win.BeldaTor.Util.ArcSegment ToC1ArcSegment(this ArcSegment arc)
		{
			// Both enum values are cast by number, so the two ArcSize and SweepDirection enums
			// must keep the same numeric values.
			var c1Arc = new C1.Win.BeldaTor.Util.ArcSegment()
			{
				ArcSize = (C1.Win.BeldaTor.Util.ArcSize)arc.ArcSize,
				Point = arc.Point.ToC1Point(),
				RotationAngle = arc.RotationAngle,
				Size = arc.Size.ToC1Size(),
				SweepDirection = (C1.Win.BeldaTor.Util.SweepDirection)arc.SweepDirection,
			};

			return c1Arc;
		}
	}

	internal static class PointFExt
	{
		/// <summary>
		/// These conversions return their argument unchanged; both sides already use System.Drawing
		/// types.
		/// </summary>
		public static System.Drawing.PointF ToC1Point(this System.Drawing.PointF point) => point;
		public static System.Drawing.PointF? ToC1Point(this System.Drawing.PointF? point) => point;
	}

	internal static class SizeFExt
	{
		public static System.Drawing.SizeF ToC1Size(this System.Drawing.SizeF size) => size;
		public static System.Drawing.SizeF? ToC1Size(this System.Drawing.SizeF? size) => size;
	}

	internal static class RectangleFExt
	{
		public static System.Drawing.RectangleF ToC1Rect(this System.Drawing.RectangleF rect) => rect;
		public static System.Drawing.RectangleF? ToC1Rect(this System.Drawing.RectangleF? rect) => rect;
	}

	internal static class ColorExt
	{
		public static System.Drawing.Color FromC1Color(System.Drawing.Color color) => color;
		public static System.Drawing.Color ToC1Color(this System.Drawing.Color color) => color;
		public static System.Drawing.Color? ToC1Color(this System.Drawing.Color? color) => color;
	}

	internal static class Matrix3x2Ext
	{
		/// <summary>
		/// Field order is M11, M12, M21, M22, M31, M32, so the translation (M31, M32) ends up in
		/// the last two constructor arguments.
		/// </summary>
		public static Matrix ToC1Matrix(this Matrix3x2 matrix) => new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
		public static Matrix? ToC1Matrix(this Matrix3x2? matrix) => matrix == null ? null : (Matrix?)matrix.Value.ToC1Matrix();
	}

	internal partial class PathEx : IDisposable
	{
		public IPath Path;
		public IPathSink PathSink;

		/// <summary>
		/// Segments of the current figure, held until EndFigure writes them to the sink.
		/// </summary>
		List<IPathSegment> _segments = new List<IPathSegment>();
		System.Drawing.PointF _startPoint;
		bool _figureStarted;
		bool _figuresAdded;
		bool _isClosed;

		public PathEx(IPath path)
		{
			Path = path;
			// The sink is opened at construction and stays open until Close.
			PathSink = path.Open();
		}

		~PathEx()
		{
			// The finalizer passes false, which skips releasing the sink and path, so only an
			// explicit Dispose releases them.
			Dispose(false);
		}

		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (PathSink != null)
				{
					PathSink.Dispose();
					PathSink = null;

					Path.Dispose();
					Path = null;
				}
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
			// The guard makes repeated Close calls do nothing after the first, so the sink is
			// closed once.
			if (!_isClosed)
			{
				PathSink.Close();
				_isClosed = true;
			}
		}

		public System.Drawing.RectangleF GetBounds(Matrix3x2 worldTransform)
		{
			// If no figure has reached the sink, the path is never queried and an empty rectangle
			// is returned instead.
			if (_figuresAdded)
			{
				Rect r = Path.GetBounds(worldTransform.ToC1Matrix());
				return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
			}
			return RectangleF.Empty;
		}

		public void SetFillMode(Documents.Drawing.FillMode fillMode)
		{
			PathSink.SetFillMode((C1.Win.BeldaTor.Util.FillMode)fillMode);
		}

		public void BeginFigure(System.Drawing.PointF point)
		{
			// Only the start point is stored; nothing reaches the sink until EndFigure.
			_startPoint = point;
			_figureStarted = true;
		}

		public void EndFigure(Documents.Drawing.FigureEnd figureEnd)
		{
			int n = _segments.Count;
			// A figure with no segments is dropped silently: the sink gets no BeginFigure or
			// EndFigure and _figuresAdded stays as it was, though the started flag is still reset.
			if (n > 0)
			{
				// Every figure is begun as Filled, whatever the caller intends.
				PathSink.BeginFigure(_startPoint.ToC1Point(), C1.Win.BeldaTor.Util.FigureBegin.Filled);
				for (int i = 0; i < n; i++)
				{
					switch (_segments[i])
					{
						case LinePathSegment linePathSegment:
							PathSink.AddLine(linePathSegment.PointTo.ToC1Point());
							break;
						case CubicBezierPathSegment cubicBezierPathSegment:
							PathSink.AddBeizer(cubicBezierPathSegment.P1.ToC1Point(), cubicBezierPathSegment.P2.ToC1Point(), cubicBezierPathSegment.EndPoint.ToC1Point());
							break;
						case QuadraticBezierPathSegment quadraticBezierPathSegment:
							PathSink.AddQuadraticBeizer(quadraticBezierPathSegment.P1.ToC1Point(), quadraticBezierPathSegment.EndPoint.ToC1Point());
							break;
						case ArcPathSegment arcPathSegment:
							PathSink.AddArc(arcPathSegment.ArcSegment.ToC1ArcSegment());
							break;
					}
				}
				PathSink.EndFigure((C1.Win.BeldaTor.Util.FigureEnd)figureEnd);
				// This flag lets GetBounds tell a path with content from an empty one.
				_figuresAdded = true;
				_segments.Clear();
			}
			_figureStarted = false;
		}

		public void CancelFigure()
		{
			// Buffered segments are discarded, and the start point is left for the next
			// BeginFigure to replace.
			_segments.Clear();
			_figureStarted = false;
		}

		public void AddArc(ArcSegment arcSegment)
		{
			_segments.Add(new ArcPathSegment { ArcSegment = arcSegment });
		}

		public void AddLine(System.Drawing.PointF pointTo)
		{
			_segments.Add(new LinePathSegment { PointTo = pointTo });
		}

		public void AddBezier(System.Drawing.PointF p1, System.Drawing.PointF p2, System.Drawing.PointF endPoint)
		{
			_segments.Add(new CubicBezierPathSegment { P1 = p1, P2 = p2, EndPoint = endPoint });
		}

		public void AddQuadraticBezier(System.Drawing.PointF p1, System.Drawing.PointF endPoint)
		{
			_segments.Add(new QuadraticBezierPathSegment { P1 = p1, EndPoint = endPoint });
		}

		class LinePathSegment : IPathSegment
		{
			public System.Drawing.PointF PointTo;
		}

		class CubicBezierPathSegment : IPathSegment
		{
			public System.Drawing.PointF P1, P2, EndPoint;
		}

		class QuadraticBezierPathSegment : IPathSegment
		{
			public System.Drawing.PointF P1, EndPoint;
		}

		class ArcPathSegment : IPathSegment
		{
			public ArcSegment ArcSegment;
		}
	}
}
