// Written from its callers (068's SplineInterpolator): a data point of the 2D chart, its X and Y values.
namespace C1.Win.DorviRo
{
	internal class DataPoint
	{
		public double X;
		public double Y;

		public DataPoint(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
