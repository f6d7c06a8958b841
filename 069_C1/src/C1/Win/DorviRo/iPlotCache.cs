/*
 * Declares the internal contract a plot cache offers: converting between pixel and data
 * coordinates, reading cached point positions, bounds and values, and hit-testing points and
 * lines.
 */
using System.Drawing;

namespace C1.Win.DorviRo
{
	internal interface iPlotCache
	{
		PointD PixelToData(int x, int y);
		Point DataToPoint(double x, double y);
		PointD GetRawPoint(int series, int point);
		Point GetScreenPoint(int series, int point);
		PointD GetDirectionPoint(int series, int point);
		PointD GetAnchorPoint(int series, int point);
		/// <summary>
		/// Series is passed by ref so an implementation can report which series the hit belongs to.
		/// </summary>
		bool HitTest(int x, int y, CoordinateFocusEnum focus, ref int series, out int point, out int distance);
		Rectangle GetPointBounds(int series, int point);
		int GetPointCount();
		Point GetPoint(int index);
		PointF[] GetSeriesPoints(int index);
		int CountPoints(int series);
		double[] GetXValues(int series, int point);
		double[] GetYValues(int series, int point);
		bool HitTestLine(int x, int y, ref int series, out int distance);
	}
}
