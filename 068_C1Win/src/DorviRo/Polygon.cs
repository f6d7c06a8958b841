/*
 * Chart shapes that can be drawn with GDI+ and measured against a mouse point, with DistanceTo
 * returning 0 inside a shape. ChartElement2 holds the shared state: sort key, anchor pair, pen,
 * brush and a removal flag. PolygonElement fills and outlines a point array and measures the
 * distance to its edges. PathElement takes its points from a GraphicsPath it keeps. ArcElement is
 * the curved band of a 3D pie side: an arc on bounds plus the same arc moved down by sideDelta.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	#region Polygon
	/// <summary>
	/// base abstract class for all polygons on surface
	/// </summary>
	internal abstract class ChartElement2: System.IComparable
	{
		#region IComparable members
		/// <summary>
		/// Orders by SortKey alone; equal keys give 0, and an argument of another type fails the
		/// cast.
		/// </summary>
		public int CompareTo(object obj)
		{
			ChartElement2 pb = (ChartElement2)obj;
			if(this.SortKey > pb.SortKey)
			{
				return 1;
			}
			else if(this.SortKey < pb.SortKey)
			{
				return -1;
			}
			return 0;
		}
		#endregion
		internal double SortKey;
		/// <summary>
		/// These are the two values ElementList.HitTest reports for a hit; -1 means unset.
		/// </summary>
		internal int anchorX = -1;
		internal int anchorY = -1;
		internal bool markedForRemoval = false;
		internal Pen borderPen = null;
		internal Brush fillBrush = null;

		public virtual void Draw(Graphics g)
		{
			return;
		}
		public virtual double DistanceTo(float x, float y)
		{
			return double.MaxValue;
		}
		/// <summary>
		/// Point.Empty comes back only when both anchors are still -1; if only one is set, a real
		/// point with the other at -1 is returned.
		/// </summary>
		public Point GetAnchor()
		{
			if((this.anchorX == -1) && (this.anchorY == -1))
			{
				return Point.Empty;
			}
			else
			{
				return new Point(this.anchorX,this.anchorY);
			}
		}

		public virtual PointF[] GetPoints()
		{
			return null;
		}
		public virtual GraphicsPath GetPath()
		{
			return null;
		}
		protected ChartElement2()
		{
		}
	}

	internal class PolygonElement: ChartElement2
	{
		internal PolygonElement(int arg_csvi, int arg_p, PointF[] pts)
		{
			anchorX = arg_csvi;
			anchorY = arg_p;
			points = pts;
		}
		internal PolygonElement(PointF[] pts)
		{
			points = pts;
		}
		internal PointF[] points = null;
		internal bool ContainsPoint(float x, float y)
		{
			// With no points, nothing counts as inside.
			return points != null?C1.Win.DorviRoBase.ChartPainter.IsInsidePolygon(points.Length, points, x, y):false;
		}

		/// <summary>
		/// Inside gives 0; otherwise the smallest distance to the segments between consecutive
		/// points, points[i] to points[i + 1].
		/// </summary>
		public override double DistanceTo(float x, float y)
		{
			if(ContainsPoint(x,y))
			{
				return 0;
			}
			double realDist = double.MaxValue;
			for(int i = 0; i < points.Length - 1; i++)
			{
				double tmpDist = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(points[i].X, points[i].Y, 
					points[i + 1].X, points[i + 1].Y, x, y);
				if(tmpDist < realDist)
				{
					realDist = tmpDist;
				}
			}
			return realDist;
		}

		public override void Draw(Graphics g)
		{
			if(fillBrush != null)
			{
				g.FillPolygon(fillBrush, points);
			}
			if(borderPen != null)
			{
				g.DrawPolygon(borderPen, points);
			}
		}
		/// <summary>
		/// Gets an array of System.Drawing.PointF structure that represents the points 
		/// used in polygonal bound of object
		/// </summary>
		/// <returns>Array of System.Drawing.PointF structure that represents the points used in polygonal bound of object</returns>
		public override PointF[] GetPoints()
		{
			return points;
		}
		public override GraphicsPath GetPath()
		{
			// A new path is built on each call, so the caller owns it and must dispose it.
			GraphicsPath grPath = new GraphicsPath();
			grPath.AddPolygon(points);
			return grPath;
		}
	}

	internal class PathElement : PolygonElement
	{
		private GraphicsPath grPath = null;
		/// <summary>
		/// The null array is cast so the PointF[] constructor is chosen; the points then come from
		/// PathPoints, so the inherited Draw and the hit test work on them.
		/// </summary>
		public PathElement(GraphicsPath path): base((PointF[])null)
		{
			this.grPath = path;
			if(this.grPath != null)
			{
				this.points = this.grPath.PathPoints;
			}
		}
		public override GraphicsPath GetPath()
		{
			// Hands back the kept path itself; it stays usable only until ReleasePath disposes it.
			return this.grPath;
		}
		public void ReleasePath()
		{
			if(this.grPath != null)
			{
				this.grPath.Dispose();
				this.grPath = null;
			}
		}
		public override double DistanceTo(float x, float y)
		{
			if(this.points == null)
			{
				return double.MaxValue;
			}
			if(C1.Win.DorviRoBase.ChartPainter.IsPointInPolygon(this.points.Length, this.points, x, y))
			{
				return 0;
			}
			double realDist = double.MaxValue;
			int num = this.points.Length ;
			// Each point is paired with the one before it, and point 0 with the last, so the edge
			// that closes the figure is measured too.
			for(int i = 0; i < num; i++)
			{
				PointF curPoint = this.points[i];
				PointF nextPoint = (i == 0)?this.points[num - 1]:this.points[i - 1];
				double tmpDist = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(nextPoint.X, nextPoint.Y,  
					curPoint.X, curPoint.Y, x, y);
				if(tmpDist < realDist)
				{
					realDist = tmpDist;
				}
			}
			return realDist;
		}
	}

	internal class ArcElement: ChartElement2
	{
		internal RectangleF bounds;
		private float start;
		private float sweep;
		private float sideDelta;
		/// <summary>
		/// Switches DistanceTo from the edge-line tests to the angle-based test against the lower
		/// arc.
		/// </summary>
		internal bool isSolid = false;
		internal ArcElement(int arg_csvi, int arg_p, RectangleF rct, float st, float sw, float delta)
		{
			anchorX = arg_csvi;
			anchorY = arg_p;
			bounds = rct;
			start = st;
			sweep = sw;
			sideDelta = delta;
		}
		
		public override void Draw(Graphics g)
		{
			// The top arc is reversed before the lower arc is added, so the figure runs along the
			// top arc from end to start, then along the lower arc from start to end, and
			// CloseFigure joins them into one band.
			GraphicsPath grp = new GraphicsPath();
			RectangleF tmpRect = bounds;
			grp.AddArc(tmpRect, start, sweep);
			tmpRect.Offset(0,sideDelta);
			grp.Reverse();
			grp.AddArc(tmpRect, start, sweep);
			grp.CloseFigure();
			if(fillBrush != null)
			{
				g.FillPath(fillBrush, grp);
			}
			if(borderPen != null)
			{
				g.DrawPath(borderPen, grp);
			}
			grp.Dispose();
		}
		/// <summary>
		/// Gets an array of System.Drawing.GraphicsPath structure that represents the 
		/// object
		/// </summary>
		/// <returns>Array of System.Drawing.GraphicsPath structure that represents the 
		/// object</returns>
		public override GraphicsPath GetPath()
		{
			// Same band as Draw, but the new path belongs to the caller, who must dispose it.
			GraphicsPath grp = new GraphicsPath();
			RectangleF tmpRect = bounds;
			grp.AddArc(tmpRect, start, sweep);
			tmpRect.Offset(0,sideDelta);
			grp.Reverse();
			grp.AddArc(tmpRect, start, sweep);
			grp.CloseFigure();
			return grp;
		}

		public override double DistanceTo(float x, float y)
		{
			double dist = double.MaxValue;
			//first - check bounds
			PointF startPoint = PieSegment.GetPointOnEllipse(bounds, start);
			float endPos = start + sweep;
			if(endPos > 360)
			{
				endPos -= 360;
			}
			PointF endPoint = PieSegment.GetPointOnEllipse(bounds, endPos);
			// When not solid, a point left of the end point is measured to the vertical side under
			// it, and one right of the start point to the side under the start point.
			if(x < endPoint.X && !isSolid)
			{
				dist = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(endPoint.X, endPoint.Y,  
					endPoint.X, endPoint.Y + sideDelta, x, y);
			}
			else if(x > startPoint.X && !isSolid)
			{
				dist = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(startPoint.X, startPoint.Y, 
					startPoint.X, startPoint.Y + sideDelta, x, y);
			}
			else //search bondary of zone
			{
				float a = bounds.Width * 0.5f;
				float b = bounds.Height * 0.5f;
						
				float ex = bounds.X + a;
				float ey = bounds.Y + b;

				float relX = x - ex;
				// The angle is taken from the centre of the lower ellipse, shifted by sideDelta,
				// and moved into 0..360.
				if(isSolid)
				{
					float relY = y - (ey + sideDelta);
					double dgr;
					dgr = Math.Atan2((double)relY, (double)relX) * 180 / Math.PI;
					if(dgr < 0)
					{
						dgr += 360;
					}
					// Also accepts sweeps that cross 360: with start 300 and sweep 90, dgr 20
					// counts because 380 <= 390.
					if(((start <= dgr) && (dgr <= start + sweep)) || ((start + sweep > 360) && (dgr + 360 <= start + sweep)))
					{
						RectangleF arcRect = new RectangleF(bounds.X, bounds.Y + sideDelta, bounds.Width, bounds.Height);
						PointF arcPt = PieSegment.GetPointOnEllipse(arcRect , (float)dgr);
						PointF ptCenter = arcPt;
						// Below the lower arc point, the distance is straight to it; dist is still
						// MaxValue, so dist * dist is infinite and the first test always passes.
						if(y > arcPt.Y)
						{
							relX = arcPt.X - x;
							relY = arcPt.Y - y;
							relX = relX * relX + relY * relY;
							if(relX < dist * dist)
							{
								dist = Math.Sqrt(relX);
							}
						}
						//intersect of borders
						else
						{
							// A point exactly at the centre's X has no finite slope, so the top
							// arc point is taken sideDelta above the lower one.
							if(ptCenter.X == ex)
							{
								ptCenter.Y -= sideDelta;
							}
							else
							{
								// Puts y = Bx + C into the top ellipse (x-ex)^2/a^2 + (y-ey)^2/b^2
								// = 1, giving D x^2 + E x + F = 0; the root is chosen by the sign
								// of relX, so a point left of the centre takes the left crossing.
								double B = (arcPt.Y - y) / (arcPt.X - x);
								double C = arcPt.Y - B * arcPt.X;
					
								double D = B * B * a * a + b * b;
								double E = 2 * B * (C - ey) * a * a - 2 * ex * b * b;
								double F = (C * C - 2 * ey * C + ey * ey) * a * a + ex * ex * b * b - a * a * b * b;
								double G = Math.Sqrt(E * E - 4 * D * F);
								float ar = relX < 0 ?-1:1;
								ptCenter.X = (float)((- E + ar * G) / (2 * D));
								ptCenter.Y = (float)(B * ptCenter.X + C);
							}
							// Above the top crossing, measure to it; between the two arcs, the
							// point lies on the band, so the distance is 0.
							if(y < ptCenter.Y)
							{
								relX = ptCenter.X - x;
								relY = ptCenter.Y - y;
								relX = relX * relX + relY * relY;
								if(relX < dist * dist)
								{
									dist = Math.Sqrt(relX);
								}
							}
								//inner circle
							else
							{
								dist = 0;
							}
						}
					}
					// Outside the band, the two vertical sides may be closer than the arcs, so
					// both are checked.
					if(dist > 0)
					{
						double tmpDist = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(endPoint.X, endPoint.Y,  
							endPoint.X, endPoint.Y + sideDelta, x, y);
						if(tmpDist < dist)
						{
							dist = tmpDist;
						}
						tmpDist = C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(startPoint.X, startPoint.Y, 
							startPoint.X, startPoint.Y + sideDelta, x, y);
						if(tmpDist < dist)
						{
							dist = tmpDist;
						}
					}
				}
				else
				{
					//cost y from known x
					float t = (float)(ey + b * Math.Sqrt(1 - relX * relX / (a * a)));
					if(y < t)
					{
						dist = t - y;
					}
					else if(y > t + sideDelta)
					{
						dist = y - t - sideDelta;
					}
					else
					{
						dist = 0;
					}
				}
			}
			return dist;
		}

		/// <summary>
		/// Gets an array of System.Drawing.PointF structure that represents the points 
		/// used in polygonal bound of object
		/// </summary>
		/// <returns>Array of System.Drawing.PointF structure that represents the points used in polygonal bound of object</returns>
		public override PointF[] GetPoints()
		{
			// Centre and semi-axes are rounded because getEllipsePoints works on integer Points.
			int cx = C1.Win.DorviRoBase.ChartPainter.Round(bounds.X + bounds.Width * 0.5f);
			int cy = C1.Win.DorviRoBase.ChartPainter.Round(bounds.Y + bounds.Height * 0.5f);
			int a = C1.Win.DorviRoBase.ChartPainter.Round(bounds.Width * 0.5f);
			int b = C1.Win.DorviRoBase.ChartPainter.Round(bounds.Height * 0.5f);
			int startAngle = C1.Win.DorviRoBase.ChartPainter.Round(start);
			int sweepAngle = C1.Win.DorviRoBase.ChartPainter.Round(start + sweep);
			Point[] tempPointsArr = C1.Win.DorviRoBase.ChartPainter.getEllipsePoints(new Point(cx, cy),
				startAngle, sweepAngle, a, b);
			// Each arc drops its first point, so n points give 2n - 2 slots: the top arc goes in
			// forward order, then the lower arc fills from the end backward. With n 5: top points
			// 1..4, then lower points 4..1.
			PointF[] result = (PointF[])Array.CreateInstance(typeof(PointF),2*tempPointsArr.Length-2);
			for(int i = 1; i < tempPointsArr.Length; i++)
			{
				result[i - 1].X = (float)tempPointsArr[i].X;
				result[i - 1].Y = (float)tempPointsArr[i].Y;
			}
			for(int i = 1; i < tempPointsArr.Length; i++)
			{
				result[result.Length - i].X = (float)tempPointsArr[i].X;
				result[result.Length - i].Y = (float)tempPointsArr[i].Y + sideDelta;
			}
			return result;
		}
	}
	#endregion
}
