/*
 * Shared base for plot caches that map a chart group's data to screen positions through the
 * iPlotCache interface. The constructor captures the host panel, the group and its X and Y axes.
 * GetCoordinate reads raw data values straight from the group's series. Every other lookup is a
 * virtual that returns an empty point, an empty coordinate, null or zero until a subclass
 * overrides it. Explicit interface members forward to these virtuals, often under different names,
 * and AddEntry collects coordinate entries in a lazily created list.
 */
using System;
using C1.Win.DorviRo;

#region Internals

#region PlotCacheBase abstract class
internal abstract class PlotCacheBase : C1.Win.DorviRo.iPlotCache
{
	/// <summary>
	/// The typed indexer casts each element, so anything other than a CoordinateEntry in the list
	/// makes reads through it throw.
	/// </summary>
	public class EntryList : System.Collections.ArrayList
	{
		public new CoordinateEntry this[int seriesIndex]
		{
			get
			{
				return (CoordinateEntry)base[seriesIndex];
			}
		}
	}

	public void AddEntry(int seriesIndex, PointD pnCache)
	{
		// The list is created on first use, so HasPendingEntries stays false until the first
		// AddEntry.
		if (PendingEntries == null)
			PendingEntries = new EntryList();
		PendingEntries.Add(new CoordinateEntry(seriesIndex, pnCache));
	}

	public class CoordinateEntry
	{
		public int SeriesIndex;
		public double X, Y;

		void Set(int si, double dx, double dy)
		{
			this.SeriesIndex = si;
			this.X = dx;
			this.Y = dy;
		}

		/// <summary>
		/// Leaves SeriesIndex, X and Y at zero.
		/// </summary>
		public CoordinateEntry()
		{
		}

		public CoordinateEntry(int index, double x, double y)
		{
			this.Set(index, x, y);
		}

		public CoordinateEntry(int index, System.Drawing.PointF pn)
		{
			this.Set(index, pn.X, pn.Y);
		}

		public CoordinateEntry(int index, PointD wn)
		{
			this.Set(index, wn.X, wn.Y);
		}
	}

	protected EntryList PendingEntries = null;
	internal ChartGroup Group;
	internal ChartPanel Host;
	internal System.Collections.ArrayList Items;
	internal ChartAxis XScale;
	internal ChartAxis YScale;

	internal PlotCacheBase(ChartPanel renderer, ChartGroup gr)
	{
		this.Host = renderer;
		this.Group = gr;
		this.XScale = renderer.GetChartHost().GetAxisX();
		// Group1 is paired with the Y2 axis and every other group with the Y axis; ToYPixel and
		// ToYValue use whichever axis is chosen here.
		if (Group.Equals(Group._chart.ChartGroups.Group1))
			this.YScale = renderer.GetChartHost().GetAxisY2();
		else
			this.YScale = renderer.GetChartHost().GetAxisY();
	}

	internal ChartData GetChartData()
	{
		return this.Group.ChartData;
	}

	internal ChartDataSeriesCollection GetSeriesList()
	{
		return this.GetChartData().SeriesList;
	}

	internal ChartDataSeries GetSeries(int seriesIndex)
	{
		return this.GetSeriesList()[seriesIndex];
	}

	internal bool IsPointValid(System.Drawing.Point pp)
	{
		return PointD.IsValid(pp);
	}

	internal bool IsCoordinateValid(PointD pn)
	{
		return PointD.IsValid(pn);
	}

	internal System.Drawing.Point GetEmptyPoint()
	{
		return PointD.EmptyPoint;
	}

	internal PointD GetEmptyCoordinate()
	{
		return PointD.Empty;
	}

	internal int ClampToPixels(int x, int y)
	{
		return C1.Win.DorviRoBase.ChartDrawing.c(x, y);
	}

	internal int RoundToPixel(float y)
	{
		return C1.Win.DorviRoBase.ChartDrawing.c(y);
	}

	internal int ScaleToPixel(double pos)
	{
		return C1.Win.DorviRoBase.ChartDrawing.RoundToInt(pos);
	}

	internal int ScaleIndex(int v)
	{
		return C1.Win.DorviRoBase.ChartDrawing.adjustHeight(v);
	}

	internal System.Drawing.PointF PointToPointF(System.Drawing.Point p)
	{
		return new System.Drawing.PointF(p.X, p.Y);
	}

	internal bool IsSeriesDisplayed(ChartDataSeries cds)
	{
		// Only Show and ExcludeHoles count as displayed; any other setting makes GetCoordinate
		// return the empty coordinate.
		return cds.Display == SeriesDisplayEnum.Show || cds.Display == SeriesDisplayEnum.ExcludeHoles;
	}

	virtual protected bool HasPendingEntries()
	{
		return this.PendingEntries != null;
	}

	public virtual PointD GetCoordinate(int nSeries, int nPoint)
	{
		PointD PP = GetEmptyCoordinate();
		// An out-of-range series, a hidden series or an out-of-range point index returns the empty
		// coordinate, and so does a point whose X or Y is a hole value.
		if (nSeries < 0 || nSeries >= this.GetSeriesList().Count)
			return PP;
		ChartDataSeries cds = GetSeries(nSeries);
		if (IsSeriesDisplayed(cds) && nPoint >= 0 && nPoint < cds.PointData.Length)
		{
			// Only the first two doubles become X and Y; any further values are ignored.
			double[] dxy = cds.GetDoubleValues (nPoint);
			PP = new PointD (dxy[0], dxy[1]);
			if (cds.IsHole(PP.X) || cds.IsHole(PP.Y))
				PP = GetEmptyCoordinate();
		}
		return PP;
	}

	/// <summary>
	/// Interface members map onto differently named virtuals. The interface's PixelToData reaches
	/// GetCoordinate, GetRawPoint reaches GetScreenPoint, GetScreenPoint reaches PixelToData, and
	/// the anchor and direction points are swapped. To change an interface result, a subclass must
	/// override the virtual named in the body.
	/// </summary>
	PointD C1.Win.DorviRo.iPlotCache.PixelToData(int nSeries, int nPoint)
	{
		return GetCoordinate (nSeries, nPoint);
	}

	virtual public System.Drawing.Point DataToPoint(double dataX, double dataY)
	{
		return this.GetEmptyPoint();
	}

	virtual public PointD GetScreenPoint(int nSeries, int nPoint)
	{
		return this.GetEmptyCoordinate();
	}

	PointD C1.Win.DorviRo.iPlotCache.GetRawPoint(int nSeries, int nPoint)
	{
		return this.GetScreenPoint(nSeries, nPoint);
	}

	virtual public System.Drawing.Point PixelToData(int Index, int Point)
	{
		return this.GetEmptyPoint();
	}

	System.Drawing.Point C1.Win.DorviRo.iPlotCache.GetScreenPoint(int Index, int Point)
	{
		return this.PixelToData(Index, Point);
	}

	virtual public PointD GetAnchorPoint(int seriesIndex, int pnOffset)
	{
		return this.GetEmptyCoordinate();
	}

	PointD C1.Win.DorviRo.iPlotCache.GetDirectionPoint(int seriesIndex, int pnOffset)
	{
		return this.GetAnchorPoint(seriesIndex, pnOffset);
	}

	virtual public PointD GetDirectionPoint(int seriesIndex, int pnOffset)
	{
		return this.GetEmptyCoordinate();
	}

	PointD C1.Win.DorviRo.iPlotCache.GetAnchorPoint(int seriesIndex, int pnOffset)
	{
		return this.GetDirectionPoint(seriesIndex, pnOffset);
	}

	virtual public bool HitTest(int seriesIndex, int point, CoordinateFocusEnum lookUp, ref int item, out int subItem, out int dist)
	{
		// The default reports no hit, with item, subItem and dist all set to -1.
		item = subItem = dist = -1;
		return false;
	}

	virtual public bool HitTestLine(int seriesIndex, int point, ref int item, out int dist)
	{
		int dummy = -1;
		return this.HitTest(seriesIndex, point, CoordinateFocusEnum.XandYCoord, ref item, out dummy, out dist);
	}

	// returns the symbol bounds if visible else Rectangle.Empty: uses PixelToData
	virtual public System.Drawing.Rectangle GetRawPoint(int nSeries, int nPoint)
	{
		System.Drawing.Rectangle rc = System.Drawing.Rectangle.Empty;

		// Bounds stay empty until a subclass returns a valid pixel. For P at (10, 20) with symbol
		// size 6 the square is (7, 17, 6, 6); an odd size 5 gives (8, 18, 5, 5) because the half
		// is truncated.
		System.Drawing.Point P = PixelToData (nSeries, nPoint);
		if (IsPointValid(P))
		{
			int symSize = Group.ChartData.SeriesList[nSeries].SymbolStyle.Size;
			rc = new System.Drawing.Rectangle(P.X - symSize/2, P.Y - symSize/2, symSize, symSize);
		}
		return rc;
	}

	System.Drawing.Rectangle C1.Win.DorviRo.iPlotCache.GetPointBounds(int nSeries, int nPoint)
	{
		return GetRawPoint(nSeries, nPoint);
	}

	public static PointD ComputeUnitDirection(double x1, double y1, double x2, double y2)
	{
		// The difference vector is divided by its length: from (0, 0) to (3, 4) the length is 5
		// and the result is (0.6, 0.8). Identical points give a zero length and NaN components.
		PointD pp = new PointD(x2 - x1, y2 - y1);
		double h = System.Math.Sqrt(pp.X * pp.X + pp.Y * pp.Y);
		pp.X = pp.X / h;
		pp.Y = pp.Y / h;
		return pp;
	}

	virtual public PointD GetPointCoordinate(int dataIndex, int dataSubIndex)
	{
		return new PointD(this.PixelToData(dataIndex, dataSubIndex));
	}

	public double ComputeScaledValue(double dataX, double dataY, double x, double y, double cx, double cy)
	{
		return C1.Win.DorviRoBase.ChartPainter.DistanceFromLine2(dataX, dataY, x, y, cx, cy);
	}

	virtual public int GetPointCount()
	{
		return 0;
	}

	virtual public System.Drawing.Point GetPoint(int i)
	{
		return System.Drawing.Point.Empty;
	}

	virtual public System.Drawing.PointF[] CountPoints(int i)
	{
		return null;
	}

	/// <summary>
	/// The interface's GetSeriesPoints returns CountPoints' array and its CountPoints returns
	/// GetSeriesPoints' number, again crossing names.
	/// </summary>
	System.Drawing.PointF[] C1.Win.DorviRo.iPlotCache.GetSeriesPoints(int i)
	{
		return CountPoints (i);
	}

	virtual public int GetSeriesPoints(int i)
	{
		return 0;
	}

	int C1.Win.DorviRo.iPlotCache.CountPoints(int i)
	{
		return GetSeriesPoints (i);
	}

	virtual public double[] GetXValues(int seriesIndex, int seriesSubIndex)
	{
		return null;
	}

	virtual public double[] GetYValues(int seriesIndex, int seriesSubIndex)
	{
		return null;
	}

	/// <summary>
	/// Data-to-pixel conversion goes through the axis LogTransform and the reverse through
	/// ExpTransform, using the axes captured in the constructor.
	/// </summary>
	public double ToXPixel(double dataX)
	{
		return XScale.LogTransform(dataX);
	}
	public double ToYPixel(double dataY)
	{
		return YScale.LogTransform(dataY);
	}

	public double ToXValue(double dataX)
	{
		return XScale.ExpTransform(dataX);
	}
	public double ToYValue(double dataY)
	{
		return YScale.ExpTransform(dataY);
	}
}
#endregion
#endregion
