using System.Drawing;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// this class has exclussives methods for hit- test the polygon
	/// </summary>
	#region PolygonHitElement
	internal class PolygonHitElement : PolygonElement
	{
		internal PolygonHitElement(PointF[] pts): base(pts)
		{
		}
		public override double DistanceTo(float x, float y)
		{
			if(points != null)
			{
				// Uses IsPointInPolygon rather than the base class's IsInsidePolygon before
				// falling back to the edge distance.
				if(C1.Win.DorviRoBase.ChartPainter.IsPointInPolygon(points.Length, points, x, y))
				{
					return 0;
				}
			}
			return base.DistanceTo(x, y);
		}
	}
	#endregion

}
