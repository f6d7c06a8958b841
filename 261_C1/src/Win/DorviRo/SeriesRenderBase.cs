using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.DorviRoBase;


namespace C1.Win.DorviRo
{
    /// <summary>
    /// Base for series renderers: it resolves the axes for its chart group, reads data points out
    /// of the group's series, and supplies neutral defaults for every PlotCache query. Subclasses
    /// override the virtual methods. The explicit PlotCache implementations forward to those
    /// overrides, so callers that go through the interface still reach the subclass code.
    /// </summary>
    internal abstract class SeriesRenderBase : PlotCache
    {
        #region ** field
        /// <summary>
        /// Created lazily by AddExtraPoint, so it stays null until the first extra point is added;
        /// HasExtraPoints relies on that null check.
        /// </summary>
        protected IndexedPointList ExtraPoints;
        internal ChartGroup OwnerGroup;
        internal ChartControl Axes;
        internal ArrayList Markers;
        /// <summary>
        /// Set once in the constructor; ConvertX and InverseX delegate to it.
        /// </summary>
        internal Axis2 XScale;
        /// <summary>
        /// Set in the constructor to either the primary or the secondary Y axis, depending on the
        /// owning group; ConvertY and InverseY delegate to it.
        /// </summary>
        internal Axis2 YScale;
        internal ArrayList Hits;
        /// <summary>
        /// Running sums keyed by a boxed double value, built up by AccumulateValue and read back by
        /// GetAccumulatedValue; null until the first AccumulateValue call.
        /// </summary>
        internal Hashtable AccumulatedValues;
        #endregion

        #region ** constructor
        internal SeriesRenderBase(ChartControl chartControl, ChartGroup chartGroup)
            :base()
        {
            this.Axes = chartControl;
            this.OwnerGroup = chartGroup;

            // Every group plots against the primary X axis, whichever group it is.
            this.XScale = chartControl.GetAxisSet().GetAxisX();
            
            // Only the chart's first group uses the primary Y axis; any other group is mapped to
            // the secondary Y axis.
            if (this.OwnerGroup.Equals(this.OwnerGroup._chart.ChartGroups.Group1) )
            {
                this.YScale = chartControl.GetAxisSet().GetAxisY();
            }
            else
            {
                this.YScale = chartControl.GetAxisSet().GetAxisY2();
            }

        }
        #endregion

        #region ** properties
        internal ChartData SourceData
        {
            get
            {
                return OwnerGroup.ChartData;
            }
        }

        internal ChartDataSeriesCollection SourceSeries
        {
            get
            {
                return this.SourceData.SeriesList;
            }
        }

        internal ChartDataSeries GetSeries(int idx)
        {
            return this.SourceSeries[idx];
        }

        internal bool IsWithinBounds(Point point)
        {
            return Vector2D.IsNormal(point);
        }

        internal bool IsWithinBounds(Vector2D point)
        {
            return Vector2D.IsNormal(point);
        }

        internal Point DefaultPixelPoint
        {
            get
            {
                return Vector2D.NullPoint;
            }
        }

        internal Vector2D DefaultPoint
        {
            get
            {
                return Vector2D.Null;
            }
        }

        internal int RoundPairToPixel(int a, int b)
        {
            return C1.Win.DorviRoBase.ChartGeometry.ByteRound(a , b );
        }

        internal int RoundToPixel(float value)
        {
            return C1.Win.DorviRoBase.ChartGeometry.ByteRound(value);
        }

        internal int ScaleToPixel(double value)
        {
            return C1.Win.DorviRoBase.ChartGeometry.RoundDouble(value);
        }

        internal int RoundIndex(int a)
        {
            return C1.Win.DorviRoBase.ChartGeometry.ByteSqrt(a);
        }

        internal PointF ToPointF(Point point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }

        /// <summary>
        /// Only the Normal and ExcludeHoles display modes count as shown; for any other mode,
        /// GetDataPoint returns DefaultPoint.
        /// </summary>
        internal bool IsDisplayed(ChartDataSeries cds)
        {
            return ((cds.Display == SeriesDisplayEnum.Normal)
                || (cds.Display == SeriesDisplayEnum.ExcludeHoles));
        }
        #endregion

        #region ** virtual properties
        protected virtual bool HasExtraPoints
        {
            get { return ExtraPoints != null; }
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Wraps the vector with its series index as an IndexedPoint, so the series can be
        /// recovered later from the list.
        /// </summary>
        public void AddExtraPoint(int iseries, Vector2D polyArray)
        {
            if (this.ExtraPoints == null)
                this.ExtraPoints = new IndexedPointList();
            this.ExtraPoints.Add(new IndexedPoint(iseries , polyArray));
        }

        #region GetDataPoint(int, int)
        /// <summary>
        /// Returns DefaultPoint for an out-of-range series index, a series that is not displayed, a
        /// negative or too-large point index, or a point that holds a hole value in either
        /// coordinate.
        /// </summary>
        public virtual Vector2D GetDataPoint(int idxSer, int idxPt)
        {
            Vector2D ret = DefaultPoint;

            if (idxSer < 0 || idxSer >= this.SourceSeries.Count)
            {
                return ret;
            }

            ChartDataSeries cds = this.GetSeries(idxSer);
            if (IsDisplayed(cds) && idxPt >= 0)
            {
                // For a histogram, U is the interval count and V is the interval midpoint. For
                // example, bounds {0,10,20} and counts {3,5} at idxPt 1 give U=5 and
                // V=(10+20)*0.5=15.
                if (cds._isHistogram == true)
                {
                    double[] counts = cds.Histogram.IntervalCounts;
                    if (idxPt < counts.Length)
                    {
                        double[] bounds = cds.Histogram.IntervalBounds;
                        ret.U = counts[idxPt];
                        ret.V = (bounds[idxPt] + bounds[idxPt + 1]) * 0.5;
                    }
                }
                else if (idxPt < cds.PointData.Length)
                {
                    // Element 0 becomes U and element 1 becomes V of the returned vector.
                    double[] dblPoint = cds.GetPointData(idxPt);

                    ret = new Vector2D(dblPoint[0] , dblPoint[1]);
                    // A hole in either coordinate discards the whole point rather than keeping the
                    // valid half.
                    if (cds.IsHole(ret.U) || cds.IsHole(ret.V))
                    {
                        ret = DefaultPoint;
                    }
                }
            }
            return ret;

        }

        /// <summary>
        /// Explicit interface forwarding, so PlotCache callers get the virtual and therefore
        /// overridden version.
        /// </summary>
        Vector2D PlotCache.GetDataPoint(int idxSer, int idxPt)
        {
            return this.GetDataPoint(idxSer, idxPt);
        }
        #endregion

        #region GetPixelPoint(double, double)
        public virtual Point GetPixelPoint(double u, double v)
        {
            return this.DefaultPixelPoint;
        }
        #endregion

        #region GetFallbackPoint(int, int)
        public virtual Vector2D GetFallbackPoint(int idxSer, int idxPt)
        {
            return this.DefaultPoint;
        }
        Vector2D PlotCache.GetFallbackPoint(int idxSer, int idxPt)
        {
            return this.GetFallbackPoint(idxSer, idxPt);
        }
        #endregion
        
        #region GetDefaultPixelAt(int, int)
        public virtual Point GetDefaultPixelAt(int idxSer, int idxPt)
        {
            return this.DefaultPixelPoint;
        }
        Point PlotCache.GetDefaultPixelAt(int idxSer, int idxPt)
        {
            return this.GetDefaultPixelAt(idxSer , idxPt);
        }
        #endregion

        #region GetSeriesPoint(int, int)
        public virtual Vector2D GetSeriesPoint(int idxSer, int idxPt)
        {
            return this.DefaultPoint;
        }
        Vector2D PlotCache.GetSeriesPoint(int idxSer, int idxPt)
        {
            return this.GetSeriesPoint(idxSer, idxPt);
        }
        #endregion

        #region GetDefaultPointAt(int,int)
        public virtual Vector2D GetDefaultPointAt(int idxSer, int idxPt)
        {
            return this.DefaultPoint;
        }
        Vector2D PlotCache.GetDefaultPointAt(int idxSer, int idxPt)
        {
            return this.GetDefaultPointAt(idxSer, idxPt);
        }
        #endregion

        #region TryHitTest(int mx, int my, CoordinateFocusEnum focus, ref int roughIdx, out int preciseIdx, out int depthIdx)
        /// <summary>
        /// Base version finds nothing: it clears all three indices to -1, overwriting the caller's
        /// roughIdx, and reports no hit.
        /// </summary>
        public virtual bool TryHitTest(int mx, int my, CoordinateFocusEnum focus, ref int roughIdx, out int preciseIdx, out int depthIdx)
        {
            roughIdx = -1;
            preciseIdx = -1;
            depthIdx = -1;
            return false;
        }
        /// <summary>
        /// maxDistance is passed through as the ref roughIdx argument, so an override may change
        /// it. The precise index is discarded, and idx receives the value written to depthIdx.
        /// </summary>
        public virtual bool TryHitTestXY(int mx, int my, ref int maxDistance, out int idx)
        {
            int temp0 = -1;
            return this.TryHitTest(mx, my, CoordinateFocusEnum.XandYCoord, ref maxDistance, out temp0, out idx);
        }
        /// <summary>
        /// Centres a square of the series' symbol size on the point's pixel position, using integer
        /// halving. For example, size 7 at (100,50) gives a rectangle at (97,47) sized 7x7. Returns
        /// an empty rectangle when the pixel point fails IsWithinBounds.
        /// </summary>
        public virtual RectangleF GetSymbolBounds(int idxSer, int idxPt)
        {
            RectangleF bounds = Rectangle.Empty;          
            Point ptCoord = this.GetDefaultPixelAt(idxSer, idxPt);
            if (IsWithinBounds(ptCoord))
            {
                int nsize = OwnerGroup.ChartData.SeriesList[idxSer].SymbolStyle.Size;
                bounds = new RectangleF(ptCoord.X - nsize / 2, 
                    ptCoord.Y - nsize / 2, nsize, nsize);
            }
            return bounds;
        }

        RectangleF PlotCache.GetSymbolBounds(int idxSer, int idxPt)
        {
            return this.GetSymbolBounds(idxSer, idxPt);
        }
        #endregion

        #region CreateUnitVector(double, double, double, double)
        /// <summary>
        /// Direction from the centre to the end point, scaled to length one. For example, centre
        /// (1,1) and end (4,5) give (3,4); its length is 5, so the result is (0.6,0.8).
        /// </summary>
        public static Vector2D CreateUnitVector(double centreX, double centreY, double endX, double endY)
        {
            Vector2D ret = new Vector2D(endX - centreX, endY - centreY);
            double l = Math.Sqrt(ret.U * ret.U + ret.V * ret.V);
            ret.U = ret.U / l;
            ret.V = ret.V / l ;
            return ret;
        }
        #endregion

        #region ToChartPoint(int, int)
        /// <summary>
        /// Wraps the pixel position from GetDefaultPixelAt in a Vector2D, so it inherits whatever
        /// position an override of that method supplies.
        /// </summary>
        public virtual Vector2D ToChartPoint(int idxSer, int idxPt)
        {
            return new Vector2D(this.GetDefaultPixelAt(idxSer, idxPt));
        }
        #endregion

        #region ComputeRelativePosition(double, double, double, double, double, double)
        public double ComputeRelativePosition(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            return C1.Win.DorviRoBase.ChartGeometry.CrossProduct3D(x1, y1, z1, x2, y2, z2);
        }
        #endregion

        #region PlotCache Members
        /// <summary>
        /// The polygon and area defaults report zero counts and null arrays, so a renderer that
        /// does not override them exposes no polygons or area data.
        /// </summary>
        public virtual int get3DPolyCount()
        {
            return 0;
        }

        public virtual Point get3DPolyDataIndex(int i)
        {
            return Point.Empty;
        }

        public virtual System.Drawing.PointF[] get3DPoly(int i)
        {
            return null;
        }

        public virtual  int getAreaArrayCount(int iser)
        {
            return 0;
        }

        public virtual double[] getAreaX(int iser, int iarr)
        {
            return null;
        }

        public virtual double[] getAreaY(int iser, int iarr)
        {
            return null;
        }



        #endregion
        #endregion

        #region ** scale methods
        /// <summary>
        /// The conversions in this region are thin wrappers over the axes chosen in the
        /// constructor.
        /// </summary>
        public double ConvertX(double value)
        {
            return this.XScale.ToLog(value);
        }

        public double ConvertY(double value)
        {
            return this.YScale.ToLog(value);
        }

        public double InverseX(double coord)
        {
            return this.XScale.FromLog(coord);
        }

        public double InverseY(double coord)
        {
            return this.YScale.FromLog(coord);
        }


        /// <summary>
        /// Base accepts every range; subclasses may narrow this.
        /// </summary>
        public virtual bool IsValidPoint(double minX, double maxX)
        {
            return true;
        }

        /// <summary>
        /// Adds uRang to the running total stored for vValue, creating the table on first use. For
        /// example, calls with (2,3) and then (2,4) leave 7 under key 2.
        /// </summary>
        internal virtual void AccumulateValue(double vValue, double uRang)
        {
            if (AccumulatedValues == null)
                AccumulatedValues = new Hashtable();

            if (AccumulatedValues.ContainsKey(vValue))
            {
                double temp = (double)AccumulatedValues[vValue];
                temp += uRang;
                AccumulatedValues[vValue] = temp;
            }
            else
                AccumulatedValues.Add(vValue, uRang);

        }

        /// <summary>
        /// A key that was never accumulated, or a table that was never created, yields 0.
        /// </summary>
        public virtual double GetAccumulatedValue(double vValue)
        {
            double ret = 0;
            if (AccumulatedValues != null && AccumulatedValues.ContainsKey(vValue))
            {
                ret = (double)AccumulatedValues[vValue];
            }
            return ret;
        }
        #endregion

        #region ** nested classes
        /// <summary>
        /// Pairs a series index with an X/Y coordinate pair; the vector constructor copies U into X
        /// and V into Y.
        /// </summary>
        public class IndexedPoint
        {
            public int Index;
            public double X;
            public double Y;

            void SetValue(int iSeries, double u, double v)
            {
                this.Index = iSeries;
                this.X = u;
                this.Y = v;
            }

            /// <summary>
            /// Chains to the full constructor with series 0 at the origin.
            /// </summary>
            public IndexedPoint()
                :this(0, 0, 0)
            {
                
            }
            public IndexedPoint(int iSeries, double u, double v)
            {
                this.SetValue(iSeries, u, v);
            }

            public IndexedPoint(int iSeries, PointF pointF)
            {
                this.SetValue(iSeries, pointF.X , pointF.Y);
            }

            public IndexedPoint(int iSeries, Vector2D vector2D)
            {
                this.SetValue(iSeries, vector2D.U, vector2D.V);
            }
        }

        /// <summary>
        /// Untyped ArrayList whose GetPoint casts each stored item back to IndexedPoint, so it
        /// expects only IndexedPoint items to be added.
        /// </summary>
        public class IndexedPointList:ArrayList
        {
            public IndexedPoint GetPoint(int idx)
            {
                return (IndexedPoint)base[idx];
            }
        }

        /// <summary>
        /// Keeps a reference to the caller's array, not a copy, together with its series index;
        /// later changes to that array show through GetPoints.
        /// </summary>
        public class PointGroup
        {
            int _iSeries = -1;
            PointF[] array;

            public PointGroup(int iSeries, PointF[] polyArray)
            {
                _iSeries = iSeries;
                array = polyArray;
            }

            public PointF[] GetPoints()
            {
                return array;
            }

            public int GetIndex()
            {
                return _iSeries;
            }
        }
        #endregion
    }
}
