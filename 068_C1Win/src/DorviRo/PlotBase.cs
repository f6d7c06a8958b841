/*
 * Abstract base for a chart group's plot that answers the point queries of iPlotCache. The
 * constructor stores the layer and group and picks a primary and a secondary axis from the layer's
 * plot area. Data lookups read the group's ChartData series list. Most explicit iPlotCache members
 * forward to public virtual methods whose base versions return empty, default, zero or null
 * results, so derived plots supply real geometry by overriding those methods. Points added through
 * AddPendingPoint are kept in a PointEntryList that is created on first use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	internal abstract partial class PlotBase : iPlotCache
	{
		/// <summary>
		/// Every group shares the primary axis; only the group equal to ChartGroups.Group1 takes
		/// its secondary axis from f(), and all other groups take it from n().
		/// </summary>
		internal PlotBase(ChartLayer cpe, ChartGroup group)
		{
			this.layer = cpe;
			this.group = group;

			this.primaryAxis = cpe.GetPlotArea().m();
			if (this.group.Equals(this.group._chart.ChartGroups.Group1))
			{
				this.secondaryAxis = cpe.GetPlotArea().f();
				return;
			}
			this.secondaryAxis = cpe.GetPlotArea().n();
		}
		internal ChartData GetChartData()
		{
			return this.group.ChartData;
		}
		internal ChartDataSeriesCollection GetSeriesList()
		{
			return this.GetChartData().SeriesList;
		}
		internal ChartDataSeries GetSeries(int n)
		{
			return this.GetSeriesList()[n];
		}
		internal bool IsWithinBounds(Point pt)
		{
			return DataPoint.a(pt);
		}
		internal bool IsWithinBounds(DataPoint v)
		{
			return DataPoint.a(v);
		}
		internal Point GetDefaultPoint()
		{
			return DataPoint.b();
		}
		internal DataPoint GetEmptyPoint()
		{
			return DataPoint.d();
		}
		internal int ToPixelPair(int dataIndex, int count)
		{
			return ChartPainter.c(dataIndex, count);
		}
		internal int ToPixel(float x)
		{
			return ChartPainter.c(x);
		}
		internal int ToPixelFromDouble(double x)
		{
			return C1.Win.DorviRoBase.ChartPainter.e(x);
		}
		internal int ToPixelFromInt(int x)
		{
			return ChartPainter.a(x);
		}
		internal PointF ToPointF(Point pt)
		{
			return new PointF((float)pt.X, (float)pt.Y);
		}
		/// <summary>
		/// Only the ExcludeNothing and ExcludeHoles display modes count as shown; any other Display
		/// value makes GetPlotPoint return the empty point.
		/// </summary>
		internal bool IsSeriesVisible(ChartDataSeries series)
		{
			return series.Display == SeriesDisplayEnum.ExcludeNothing || series.Display == SeriesDisplayEnum.ExcludeHoles;
		}
		protected virtual bool HasPendingPoints()
		{
			return this.pendingPoints != null;
		}
		/// <summary>
		/// The list is created on the first add, so HasPendingPoints stays false until a point is
		/// queued, and nothing here clears it again.
		/// </summary>
		public void AddPendingPoint(int seriesIndex, DataPoint pos)
		{
			if (this.pendingPoints == null)
			{
				this.pendingPoints = new PlotBase.PointEntryList();
			}
			this.pendingPoints.Add(new PlotBase.PointEntry(seriesIndex, pos));
		}
		/// <summary>
		/// Starts from the empty point and replaces it only when the series index is in range, the
		/// series is visible and the point index is non-negative and below the relevant length.
		/// </summary>
		public virtual DataPoint GetPlotPoint(int seriesIndex, int pointIndex)
		{
			DataPoint result = this.GetEmptyPoint();

			if (seriesIndex < 0 || seriesIndex >= this.GetSeriesList().Count)
			{
				return result;
			}

			ChartDataSeries series = this.GetSeries(seriesIndex);

			if (this.IsSeriesVisible(series) && pointIndex >= 0)
			{
				// Histogram series give the interval count and the midpoint of the interval's two
				// bounds, so IntervalBounds must hold one more entry than IntervalCounts; for
				// example, bounds 10 and 20 give 15.
				if (series._isHistogram)
				{
					double[] counts = series.Histogram.IntervalCounts;
					if (pointIndex < counts.Length)
					{
						double[] bounds = series.Histogram.IntervalBounds;

						result.a(counts[pointIndex]);
						result.b((bounds[pointIndex] + bounds[pointIndex + 1]) * .5);
					}
				}
				else if (pointIndex < series.PointData.Length)
				{
					// The first two column values form the point, and a hole in either of them
					// turns the whole result back into the empty point.
					double[] values = series.GetColumnValues(pointIndex);

					result = new DataPoint(values[0], values[1]);

					if (series.IsHole(result.j()) || series.IsHole(result.i()))
					{
						result = this.GetEmptyPoint();
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Each explicit iPlotCache member like this one only calls the public virtual method, so
		/// overriding that method changes what the interface returns.
		/// </summary>
		DataPoint iPlotCache.b(int seriesIndex, int pointIndex)
		{
			return this.GetPlotPoint(seriesIndex, pointIndex);
		}
		public virtual Point ToScreenPoint(double x, double y)
		{
			return this.GetDefaultPoint();
		}
		Point iPlotCache.b(double x, double y)
		{
			return this.ToScreenPoint(x, y);
		}
		public virtual DataPoint GetLabelPoint(int seriesIndex, int pointIndex)
		{
			return this.GetEmptyPoint();
		}
		DataPoint iPlotCache.e(int seriesIndex, int pointIndex)
		{
			return this.GetLabelPoint(seriesIndex, pointIndex);
		}
		public virtual Point GetLabelScreenPoint(int seriesIndex, int pointIndex)
		{
			return this.GetDefaultPoint();
		}
		Point iPlotCache.f(int seriesIndex, int pointIndex)
		{
			return this.GetLabelScreenPoint(seriesIndex, pointIndex);
		}
		public virtual DataPoint GetTopPoint(int seriesIndex, int pointIndex)
		{
			return this.GetEmptyPoint();
		}
		DataPoint iPlotCache.h(int seriesIndex, int pointIndex)
		{
			return this.GetTopPoint(seriesIndex, pointIndex);
		}
		public virtual DataPoint GetBottomPoint(int seriesIndex, int pointIndex)
		{
			return this.GetEmptyPoint();
		}
		DataPoint iPlotCache.i(int seriesIndex, int pointIndex)
		{
			return this.GetBottomPoint(seriesIndex, pointIndex);
		}
		/// <summary>
		/// Reports no span: it always returns false with start, width and center all set to -1.
		/// </summary>
		bool iPlotCache.b(int seriesIndex, int pointIndex, CoordinateFocusEnum coordinatesEnum, ref int start, out int width, out int center)
		{
			start = -1;
			width = -1;
			center = -1;
			return false;
		}
		/// <summary>
		/// Forwards to h with XandYCoord focus and drops the center output, returning only start
		/// and width.
		/// </summary>
		bool iPlotCache.b(int seriesIndex, int pointIndex, ref int start, out int width)
		{
			int num = -1;
			return this.h(seriesIndex, pointIndex, CoordinateFocusEnum.XandYCoord, ref start, out num, out width);
		}
		/// <summary>
		/// Builds a square of the series symbol size centred on the label screen point, using
		/// integer halving; at (100, 50) with size 7 the half is 3, giving (97, 47, 7, 7). When the
		/// point fails the bounds test, an empty rectangle is returned.
		/// </summary>
		public virtual RectangleF GetSymbolBounds(int seriesIndex, int pointIndex)
		{
			RectangleF result = Rectangle.Empty;
			Point point = this.GetLabelScreenPoint(seriesIndex, pointIndex);
			if (this.IsWithinBounds(point))
			{
				int num = this.group.ChartData.SeriesList[seriesIndex].SymbolStyle.Size;
				result = new RectangleF((float)(point.X - num / 2), (float)(point.Y - num / 2), (float)num, (float)num);
			}
			return result;
		}
		/// <summary>
		/// Each component of the difference is divided by the length; from (0, 0) to (3, 4) the
		/// length is 5, giving 0.6 and 0.8. Coincident points give length 0, so both components
		/// become NaN.
		/// </summary>
		public static DataPoint GetUnitVector(double x1, double y1, double x2, double y2)
		{
			DataPoint ak = new DataPoint(x2 - x1, y2 - y1);
			double num = Math.Sqrt(ak.j() * ak.j() + ak.i() * ak.i());
			ak.b(ak.j() / num);
			ak.a(ak.i() / num);
			return ak;
		}
		public virtual DataPoint GetPlotPointCopy(int seriesIndex, int pointIndex)
		{
			return new DataPoint(this.GetLabelScreenPoint(seriesIndex, pointIndex));
		}
		public double ComputeRatio(double x1, double y1, double x2, double y2, double x, double y)
		{
			return ChartPainter.a(x1, y1, x2, y2, x, y);
		}
		public virtual int GetPointCount()
		{
			return 0;
		}
		int iPlotCache.b()
		{
			return this.GetPointCount();
		}
		public virtual Point GetPointAt(int pointIndex)
		{
			return Point.Empty;
		}
		Point iPlotCache.b(int pointIndex)
		{
			return this.GetPointAt(pointIndex);
		}
		public virtual PointF[] GetPointsAt(int seriesIndex)
		{
			return null;
		}
		PointF[] iPlotCache.e(int seriesIndex)
		{
			return this.GetPointsAt(seriesIndex);
		}
		public virtual int GetSeriesPointCount(int seriesIndex)
		{
			return 0;
		}
		int iPlotCache.f(int seriesIndex)
		{
			return this.GetSeriesPointCount(seriesIndex);
		}
		public virtual double[] GetXValues(int seriesIndex, int pointIndex)
		{
			return null;
		}
		public virtual double[] GetYValues(int seriesIndex, int pointIndex)
		{
			return null;
		}
		public double ToValuePrimary(double NVal)
		{
			return this.primaryAxis.e(NVal);
		}
		public double ToValueSecondary(double NVal)
		{
			return this.secondaryAxis.e(NVal);
		}
		public double ToScreenPrimary(double NVal)
		{
			return this.primaryAxis.d(NVal);
		}
		public double ToScreenSecondary(double NVal)
		{
			return this.secondaryAxis.d(NVal);
		}
		public virtual bool IsValidValue(double x, double y)
		{
			return true;
		}
		bool iPlotCache.e(double x, double y)
		{
			return this.IsValidValue(x, y);
		}
		public partial class PointEntry
		{
			/// <summary>
			/// Shared by the constructors below, each of which first zeroes all three fields and
			/// then calls this to overwrite them.
			/// </summary>
			private void Init(int N, double NX, double NY)
			{
				this.seriesIndex = N;
				this.x = NX;
				this.y = NY;
			}
			public PointEntry()
			{
				this.seriesIndex = 0;
				this.x = 0.0;
				this.y = 0.0;
			}
			public PointEntry(int N, double NX, double NY)
			{
				this.seriesIndex = 0;
				this.x = 0.0;
				this.y = 0.0;
				this.Init(N, NX, NY);
			}
			public PointEntry(int N, PointF p)
			{
				this.seriesIndex = 0;
				this.x = 0.0;
				this.y = 0.0;
				this.Init(N, (double)p.X, (double)p.Y);
			}
			public PointEntry(int N, DataPoint p)
			{
				this.seriesIndex = 0;
				this.x = 0.0;
				this.y = 0.0;
				// Reads the pair from the DataPoint through j() and i() and stores them in the
				// same order as x and y.
				this.Init(N, p.j(), p.i());
			}
		}
		[DefaultMember("Item")]
		public class PointEntryList : ArrayList
		{
			/// <summary>
			/// Casts the stored object, so any item added to the list that is not a PointEntry
			/// throws InvalidCastException here.
			/// </summary>
			public PlotBase.PointEntry GetEntry(int i)
			{
				return (PlotBase.PointEntry)this[i];
			}
			public PointEntryList()
			{
			}
		}
	}
}
