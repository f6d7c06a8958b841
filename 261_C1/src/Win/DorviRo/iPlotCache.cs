/*
 * Declares the coordinate mapping, hit testing and cache queries that PlotHitTester implements;
 * its parameter names differ from the implementation's, and the arguments map by position, so
 * GetXValues' first argument is matched as the series index.
 */
using System.Drawing;

namespace C1.Win.DorviRo
{
	internal interface iPlotCache
	{
		PlotPoint PixelToPlot(int x, int y);
		Point PlotToPixel(double x, double y);
		PlotPoint PixelToPlotRaw(int x, int y);
		Point GetPixelPoint(int x, int y);
		PlotPoint PixelToPlotCentered(int x, int y);
		PlotPoint GetPerpendicularPoint(int x, int y);
		bool HitTest(int x, int y, CoordinateFocusEnum coordinates, ref int plot, out int series, out int pntNum);
		RectangleF GetMarkerBounds(int x,int y);
		int GetPointCount();
		Point GetPoint(int PointIndex);
		PointF[] GetPoints(int x);
		int CountPoints(int x);
		double[] GetXValues(int plot, int series);
		double[] GetYValues(int plot, int series);
        bool HitTestSeries(int x, int y, ref int plot, out int pntNum);
		bool IsWithinPlot(double x, double y);
	}
}
