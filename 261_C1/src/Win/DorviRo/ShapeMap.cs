using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Custom Region class with support for calculation of distance from pont.
	/// </summary>
	internal class PathShape: PolylineShape
	{
		private GraphicsPath _path;

		/// <summary>
		/// Initializes a new instance of the <see cref="PathShape"/> class.
		/// </summary>
		public PathShape(GraphicsPath path):base(null) 
		{
			_path = path;
			// PathPoints yields its own array, so Points is a snapshot of the path at construction
			// and keeps its value after ReleasePath.
			if (_path != null) Points = this._path.PathPoints;
		}

		/// <summary>
		/// Returns associated graphics path.
		/// </summary>
		/// <returns>Associated graphics path.</returns>
		public override GraphicsPath ToPath()
		{
			// This is the stored instance, not a copy, so disposing it through the returned
			// reference affects this shape as well.
			return _path;
		}

		/// <summary>
		/// Releases resources allocated by the current region.
		/// </summary>
		public void ReleasePath()
		{
			if (_path != null)
			{
				_path.Dispose();
				// Clearing the field makes a second call do nothing and makes ToPath return null
				// afterwards.
				_path = null;
			}
		}

		/// <summary>
		/// Retrieves distance from passed point to specified region. If there is no point inside region, returns Double.MAX_VALUE.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <returns>Distance from passed point to specified region</returns>
		public override double DistanceTo(float x, float y)
		{
			if (Points == null)  return Double.MaxValue;
		
			// Points on or inside the outline count as a hit at distance zero, so the edge scan
			// below only runs for points outside.
			if (ChartGeometry.IsInsidePolyPoints(Points.Length, Points, x, y)) return 0.0;
			double d = Double.MaxValue;
		
			int n = Points.Length;
			// The outline is treated as closed: for i == 0 the previous point wraps to the last
			// one, so the segment from the last point back to the first is also measured. With no
			// points the loop does not run and the result stays Double.MaxValue.
			for (int i=0; i<n; i++)
			{
				PointF borderPoint = Points[i];
				PointF prePoint = (i==0) ? Points[n-1] : Points[i-1];
				double newD = ChartGeometry.DistLineToPoint((double)prePoint.X, (double)prePoint.Y, (double)borderPoint.X, (double)borderPoint.Y, (double)x, (double)y);
				if (newD < d) d = newD;
			}
			return d;
		}
	}

	/// <summary>
	/// Represents polygon region.
	/// </summary>
	internal class PolylineShape: SliceRenderer
	{
		/// <summary>
		/// Specifies array of points representing region bounds.
		/// </summary>
		internal PointF[] Points;


		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineShape"/> class.
		/// </summary>
		internal PolylineShape(int _x1, int _y1, PointF[] points):base()
		{
			this._plotNo = _x1;
			this._pointNo = _y1;
			this.Points = points;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineShape"/> class.
		/// </summary>
		internal PolylineShape(PointF[] points):base()
		{
			this.Points = points;
		}

		/// <summary>
		/// Checks whether passed point is inside map region.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <returns><b>true</b> If passed point is inside region.</returns>
		internal bool ContainsPoint(float x, float y)
		{
			if (Points == null)  return false;
		
			return ChartGeometry.IsInsidePolyline(Points.Length, Points, x, y);
		}

		/// <summary>
		/// Retrieves distance from passed point to specified region. If there is no point inside region, returns Double.MAX_VALUE.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <returns>Distance from passed point to specified region</returns>
		public override double DistanceTo(float x, float y)
		{
			if (ContainsPoint(x,y)) return 0.0;
			double d = Double.MaxValue;
			
			// The chain is open: only segments i to i+1 are measured, with no segment from the
			// last point back to the first. A single point gives no segments and leaves the result
			// at Double.MaxValue.
			for (int i=0; i< Points.Length-1; i++)
			{
				double newD = ChartGeometry.DistLineToPoint((double)Points[i].X, (double)Points[i].Y, (double)Points[i+1].X, (double)Points[i+1].Y, x, y);
				if (newD<d) d = newD;
			}
			return d;
		}

		/// <summary>
		/// Draws region shape with current brush and pen.
		/// </summary>
		/// <param name="gr">Graphics object where region should be drawn</param>
		public override void Draw(Graphics gr)
		{
			if (_brush != null) gr.FillPolygon(_brush, Points);
			if (_pen != null) gr.DrawPolygon(_pen, Points);
		}

		/// <summary>
		/// Returns array of points representing region bounds.
		/// </summary>
		/// <returns>Array of points representing region bounds</returns>
		public override PointF[] GetPoints()
		{
			return Points;
		}

		/// <summary>
		/// Returns associated graphics path.
		/// </summary>
		/// <returns>Associated graphics path.</returns>
		public override GraphicsPath ToPath()
		{
			// A new path is built on each call, and the caller owns and disposes it.
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(Points);
			return path;
		}
	}

	/// <summary>
	/// Represents circle (ellipse) segment (or complete circle) region.
	/// </summary>
	internal class ArcShape: SliceRenderer
	{
		/// <summary>
		/// Specifies circle (ellipse) bounding box.
		/// </summary>
		internal RectangleF bounds;

		/// <summary>
		/// Specifies circle (ellipse) segment start angle.
		/// </summary>
		private float _angle;

		/// <summary>
		/// Specifies circle (ellipse) segment extend angle.
		/// </summary>
		private float _span;
		
		private float _height;

		/// <summary>
		/// Specifies whether region is filled.
		/// </summary>
		internal bool Filled;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArcShape"/> class.
		/// </summary>
		internal ArcShape(int _x1, int _y1, RectangleF rect, float _angle, float _span, float _height):base()
		{
			this._plotNo = _x1;
			this._pointNo = _y1;
			this.bounds = rect;
			this._angle = _angle;
			this._span = _span;
			this._height = _height;
		}

		/// <summary>
		/// Draws region shape with current brush and pen.
		/// </summary>
		/// <param name="gr">Graphics object where region should be drawn</param>
		public override void Draw(Graphics gr)
		{
			GraphicsPath path = new GraphicsPath();
			RectangleF r = bounds;
			// The path runs along the top arc, is reversed, then a second arc is added one _height
			// lower. The connecting lines and CloseFigure give the outline of the slice's side
			// wall, not just the two arcs.
			path.AddArc(r, _angle, _span);
			r.Offset(0.0F, _height);
			path.Reverse();
			path.AddArc(r, _angle, _span);
			path.CloseFigure();
			
			if (_brush != null) gr.FillPath(_brush, path);
			if (_pen != null) gr.DrawPath(_pen, path);
			
			// The path is local to this call, so it is disposed here once it has been filled and
			// stroked.
			path.Dispose();
		}

		/// <summary>
		/// Returns associated graphics path.
		/// </summary>
		/// <returns>Associated graphics path.</returns>
		public override GraphicsPath ToPath()
		{
			GraphicsPath path = new GraphicsPath();
			RectangleF r = bounds;
			path.AddArc(r, _angle, _span);
			r.Offset(0.0F, _height);
			path.Reverse();
			path.AddArc(r, _angle, _span);
			path.CloseFigure();
			return path;
		}
		
		/// <summary>
		/// Retrieves distance from passed point to specified region. If there is no point inside region, returns Double.MAX_VALUE.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <returns>Distance from passed point to specified region</returns>
		public override double DistanceTo(float x, float y)
		{
			double d = Double.MaxValue;
			PointF pt0 = (PointF)PieSlice.GetEllipsePoint(bounds, _angle);
			float endAngle = _angle + _span;
			// The end angle is wrapped into 0..360 before the point is looked up, for example a
			// start of 300 with a span of 90 gives 30.
			if (endAngle > 360f) endAngle -= 360f;
			PointF pt1 = (PointF)PieSlice.GetEllipsePoint(bounds, endAngle);

			double newD;
			// For an unfilled slice, points left of the end point or right of the start point are
			// measured against the vertical side edge at that point, which is _height long.
			if (x<pt1.X && !Filled)
				newD = ChartGeometry.DistLineToPoint((double)pt1.X, (double)pt1.Y, (double)pt1.X, (double)(pt1.Y + _height), (double)x, (double)y);
			else if (x>pt0.X && !Filled)
				newD = ChartGeometry.DistLineToPoint((double)pt0.X, (double)pt0.Y, (double)pt0.X, (double)(pt0.Y + _height), (double)x, (double)y);
			else			// inside ellipse arc
			{
				float a = bounds.Width * 0.5f;
				float b = bounds.Height * 0.5f;
				float x0 = bounds.X + a;
				float y0 = bounds.Y + b;
				float newX = x - x0;
				float newY, newY0;
				if (Filled)
				{
					// newY is relative to the centre of the lower ellipse, which sits _height
					// below the top one.
					newY = y - (y0 + _height);
					double angle = Math.Atan2(newY, newX)*180/Math.PI;
					// Only negative Atan2 angles are tested, and they are shifted into 0..360 so
					// they can be compared with _angle and _angle + _span. For example -90 becomes
					// 270.
					if (angle<0)
					{
						angle += 360.0;
						if (_angle<=angle && angle<=_angle+_span)
						{
							PointF boundPoint = (PointF)PieSlice.GetEllipsePoint(new RectangleF(bounds.X, bounds.Y + _height, bounds.Width, bounds.Height), (float)angle);
							PointF tangPoint = boundPoint;
							if (y > boundPoint.Y)
							{
								newX = boundPoint.X - x;
								newY = boundPoint.Y - y;
								newY0 = newX*newX + newY*newY;
								if (newY0<d*d)
									d = Math.Sqrt(newY0);
							}
							else
							{
								if (tangPoint.X == x0) // vertical tangent
									tangPoint.Y -= _height;
								else
								{
									// The line through the point and boundPoint is y = k*x + k0.
									// Putting it into the ellipse equation, multiplied by a*a*b*b,
									// gives the quadratic A*X*X + B*X + C = 0 in X.
									double k = (boundPoint.Y - y)/(boundPoint.X - x);
									double k0 = boundPoint.Y - k*boundPoint.X;
									double A = k*k*a*a + b*b;
									double B = 2.0*k*(k0 - y0)*a*a - 2.0F*x0*b*b;
									double C = (k0*k0 - 2.0F*y0*k0 + y0*y0)*a*a + x0*x0*b*b - a*a*b*b;
									double _d = Math.Sqrt(B*B - 4*A*C);
									// The sign of newX picks which of the two roots to use, so the
									// tangent point lies on the same side of the centre as the
									// query point.
									tangPoint.X = (float)((-B + (newX<0 ? -_d : _d))/(2*A));
									tangPoint.Y = (float)(k*tangPoint.X + k0);
								}

								if (y<tangPoint.Y)
								{
									newX = tangPoint.X - x;
									newY = tangPoint.Y - y;
									newY0 = newX*newX + newY*newY;
									if (newY0<d*d) d = Math.Sqrt(newY0);
								}
								else  d = 0.0;
							}
						}
					}
						
					// When no zero hit has been found, the two vertical side edges are also
					// checked and the smaller distance wins.
					if (d>0.0)
					{
						double d0 = ChartGeometry.DistLineToPoint((double)pt1.X, (double)pt1.Y, (double)pt1.X, (double)(pt1.Y + _height), (double)x, (double)y);
						if (d0<d) d = d0;
						d0 = ChartGeometry.DistLineToPoint((double)pt0.X, (double)pt0.Y, (double)pt0.X, (double)(pt0.Y + _height), (double)x, (double)y);
						if (d0<d) d = d0;
					}
				}
				else
				{
					// newY is the y of the top ellipse's lower half at this x, from y0 + b*sqrt(1
					// - dx*dx/a*a). The side wall covers newY to newY + _height, and only the
					// vertical gap outside that band is measured.
					newY = (float)(y0 + b*Math.Sqrt((double)(1.0F - (newX*newX)/(a*a))));
					if (y<newY) d = newY - y;
					else if (y>newY+_height) d = y - newY - _height;
					else d = 0.0;
				}
			}
			return d;
		}

		/// <summary>
		/// Returns array of points representing segment shape.
		/// </summary>
		/// <returns>Array of points representing segment shape</returns>
		public override PointF[] GetPoints()
		{
			int centerX = ChartGeometry.ToInt(bounds.X + bounds.Width * 0.5f);
			int centerY = ChartGeometry.ToInt(bounds.Y  +bounds.Height  * 0.5f);
			int width = ChartGeometry.ToInt(bounds.Width  * 0.5f);
			int height = ChartGeometry.ToInt(bounds.Height  * 0.5f);
			int start = ChartGeometry.ToInt(_angle);
			int end = ChartGeometry.ToInt(_angle + _span);
			Point[] wPoints = ChartGeometry.PointsForArc(new Point(centerX, centerY), start, end, width, height);
			// Each arc point after index 0 is used twice, so the length is 2*(n-1). For example 5
			// points from PointsForArc give 8.
			PointF[] pointsF = new PointF[(wPoints.Length - 1) << 1];
			for (int i=1; i<wPoints.Length; i++)
			{
				pointsF[i-1].X = (float)wPoints[i].X;
				pointsF[i-1].Y = (float)wPoints[i].Y;
			}
			// The second half is filled from the end backwards with the points shifted down by
			// _height. The lower arc therefore runs in reverse, and the array traces one closed
			// outline. For example wPoints[1] goes to index 0 and index 7.
			for (int i=1; i<wPoints.Length; i++)			
			{
				pointsF[pointsF.Length-i].X = (float)wPoints[i].X;
				pointsF[pointsF.Length-i].Y = wPoints[i].Y + _height;
			}
			return pointsF;
		}
	}

	
	/// <summary>
	/// Represents collection of regions forming bounds of specified object on the map.
	/// </summary>
	internal class ShapeList: System.Collections.ArrayList
	{
		/// <summary>
		/// Returns region object inside array by index.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
        public new SliceRenderer this[int index]
		{
			get {	return (SliceRenderer)base[index]; }
		}

		/// <summary>
		/// Adds specified shape region(s) to map.
		/// </summary>
		/// <param name="regions">Array of shape regions to be added to map</param>
		public void AddRange(SliceRenderer[] regions)
		{
			foreach (SliceRenderer region in regions)
			{
				// Null entries are skipped, so the indexer never returns null for items added
				// here.
				if (region!=null) Add(region);
			}
		}
		
		/// <summary>
		/// Looks for the map region in which specified point is inside or nearest to specified point.
		/// </summary>
		/// <param name="x">X-coordinate of point.</param>
		/// <param name="y">Y-coordinate of point.</param>
		/// <returns><b>true</b> if a region closer than the specified area was found.</returns>
		public bool FindNearest(double x, double y, double area, out int plotNo, out int pointNo, out double nearestArea)
		{
			bool existsRegions = false;
			// The -1 values are what callers receive when no shape is closer than the starting
			// area.
			plotNo = -1; pointNo = -1; nearestArea = - 1;

			// area shrinks to each better distance, so later shapes must be strictly closer to
			// replace the current hit. On a tie the earlier shape wins.
			foreach (SliceRenderer o in this)
			{
				double d = o.DistanceTo((float)x,(float)y);
				if (d < area)
				{
					existsRegions = true;
					area = d;
					nearestArea = ChartGeometry.IEEERemainder(d);
					plotNo = o._plotNo;
					pointNo = o._pointNo;
					// A zero result cannot be beaten, so the scan stops at the first exact hit.
					if (nearestArea == 0) return existsRegions;
				}
			}
			return existsRegions;
		}

		/// <summary>
		/// Removes series body regions from collection.
		/// </summary>
		public void RemoveHidden()
		{
			// The loop runs backwards so that RemoveAt does not shift items that have not been
			// visited yet.
			for (int i=Count-1; i>=0; i--)
			{
                if (this[i]._series) RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Represents collection of slice objects.
	/// </summary>
	internal class EllipseList: System.Collections.ArrayList
	{
		/// <summary>
		/// Returns slice object inside array by index.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
        public new PieSlice this[int index]
		{
			get {	return (PieSlice)base[index]; }
		}
	}

	/// <summary>
	/// Represents polygon region.
	/// </summary>
	internal class PolygonShape: PolylineShape
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PolygonShape"/> class.
		/// </summary>
		internal PolygonShape(PointF[] points):base(points)
		{
		}

		/// <summary>
		/// Retrieves distance from passed point to specified region.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <returns>Distance from passed point to specified region</returns>
		public override double DistanceTo(float x, float y)
		{
			// The polygon interior test runs before the base polyline test, so any point inside
			// the filled area counts as distance zero.
			if (Points != null && ChartGeometry.IsInsidePolyPoints(Points.Length, Points, x, y)) return 0.0;
			return base.DistanceTo(x, y);
		}
	}

	/// <summary>
	/// Brush that creates <see cref="Brush"/> objects from the passed filling style.
	/// </summary>
	internal class FillStyleBrush: Brush
	{
		/// <summary>
		/// Specifies filling style.
		/// </summary>
		protected FillStyle fillStyle;
		
		/// <summary>
		/// Whether style for cloned brush is created from current style.
		/// </summary>
		private bool _isCloned;

		private FillStyleBrush()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="FillStyleBrush"/> class.
		/// </summary>
		public FillStyleBrush(FillStyle fillStyle)
		{
			this.fillStyle = fillStyle;
		}

		/// <summary>
		/// On external calling allowes to create a copy of brush object.
		/// </summary>
		public override object Clone()
		{
			// The clone gets its own copy of the style, so DisposeIfClone frees only that copy and
			// never the style shared with the source brush.
			FillStyle fillStyle = new FillStyle();
			fillStyle.CopyFrom(this.fillStyle);
			FillStyleBrush gmb = new FillStyleBrush(fillStyle);
			gmb._isCloned = true;
			return gmb;
		}

		public void DisposeIfClone()
		{
			// Only clones own their style. A brush built from a passed-in style leaves disposal to
			// the caller.
			if (_isCloned) // Clone
				fillStyle.Dispose();
		}

		/// <summary>
		/// Returns <see cref="Brush"/> object.
		/// </summary>
		public Brush CreateBrush()
		{
			return fillStyle.GetSolidBrush();
		}

		/// <summary>
		/// Returns <see cref="Brush"/> object.
		/// </summary>
		public Brush CreateBoundedBrush(RectangleF rectangle)
		{
			return fillStyle.CreateFillBrush(rectangle);
		}
	}
}
