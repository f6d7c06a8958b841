using System;
using C1.Win.DorviRoBase;
using System.ComponentModel;
using C1.Util.Localization;
using System.Drawing;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Represents data set that has arbitrary X, Y and Z components.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetPoint : Chart3DDataSet
	{
		internal bool suppressNotify = false;
		internal Chart3DPointSeriesCollection pointSeries = new Chart3DPointSeriesCollection();

		#region Constructors
		/// <summary>
		/// Constructs data set that has arbitrary X, Y and Z components.
		/// </summary>
		public Chart3DDataSetPoint()
			:base(DataLayoutEnum.PointData)
		{
			pointSeries.dataSet = this;
		}

		#endregion Constructors
		#region public

		/// <summary>
		/// Gets point series collection
		/// </summary>
		[
		C1Description("Gets point series collection"),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1.Win.DorviRoBase.CollectionElementType(typeof(Chart3DPointSeries))
		]
		public Chart3DPointSeriesCollection SeriesCollection
		{
			get{return pointSeries;}
		}

		#endregion public

		#region Internal
		internal void RebuildPointCacheFromSeries()
		{
			int i, j, msize = 0;
			foreach(Chart3DPointSeries ss in SeriesCollection)
			{
				// Reattaches every series to this set, for series that were filled in before
				// ownership was set, such as by the designer.
				ss.owner = this;
				if(ss.points != null)	
					msize+=ss.points.Length;
			}
			PointArray = new ScenePoint[msize];
			int cnt = 0;
			for(i=0; i<SeriesCollection.Count; i++)
			{
				Chart3DPointSeries ser = SeriesCollection[i];
				ser.pointOffset = cnt;
				if(ser.points != null)
					for(j=0;j<ser.points.Length;j++)
					{
						// Each cached point records its series index in tieBreak and its index
						// within the series in SortIndex. GetPointInternal and the row and column
						// lookups depend on these.
						PointArray[cnt] = new ScenePoint(ser.points[j]);
						PointArray[cnt].tieBreak = i;
						PointArray[cnt].SortIndex = j;
						cnt++;
					}
			}
			PropsValid = false;
		}

		internal void RebuildPointCache()
		{
			int i, j, msize = 0;
			foreach(Chart3DPointSeries ss in SeriesCollection)
			{
				if(ss.points != null)	
					msize+=ss.points.Length;
			}
			PointArray = new ScenePoint[msize];
			int cnt = 0;
			for(i=0; i<SeriesCollection.Count; i++)
			{
				Chart3DPointSeries ser = SeriesCollection[i];
				ser.pointOffset = cnt;
				if(ser.points != null)
					for(j=0;j<ser.points.Length;j++)
					{
						PointArray[cnt] = new ScenePoint(ser.points[j]);
						PointArray[cnt].tieBreak = i;
						PointArray[cnt].SortIndex = j;
						cnt++;
					}
				// Unlike RebuildPointCacheFromSeries, this also refreshes each series' cached
				// index.
				ser.cachedIndex = i;
			}
			PropsValid = false;
		}

		/// <summary>
		/// Internal usage. Rebuilds the point cache and refreshes the data set.
		/// </summary>
		protected internal override void Refresh()
		{
			RebuildPointCacheFromSeries();
			base.Refresh();
		}

		internal void ReplaceSeriesPoints(int nSeries, C1.Win.VeldeRix.Chart3DPoint[] pnts)
		{
			int i;
			int OldSize=0, NewSize;
			int index = 0;

			if(PointArray != null)
			{
				OldSize = PointArray.Length;
			}
			Chart3DPointSeries ser = SeriesCollection[nSeries];

			// Sized from the series' current point count and the length of pnts. The series array
			// is replaced below.
			NewSize = OldSize - ser.PointCount + pnts.Length;

			ScenePoint[] datapnts = new ScenePoint[NewSize];

			if(PointArray!=null)
			{
				for(i=0;i<OldSize;i++)
				{
					// Points from other series keep their order, and the replaced series moves to
					// the end of the array.
					if(PointArray[i].tieBreak != nSeries)
					{
						datapnts[index] = PointArray[i];
						index++;
					}
				}
			}

			for(i=0;i<pnts.Length;i++)
			{
				datapnts[i+index] = new ScenePoint(pnts[i]);
				datapnts[i+index].tieBreak = nSeries;
				datapnts[i+index].SortIndex = i;
			}

			PointArray = datapnts;
			ser.points = pnts;
			PropsValid = false;
		}

		internal void InsertSeries(int ser, C1.Win.VeldeRix.Chart3DPoint[] points)
		{
			int i;

			Chart3DPointSeries newser = new Chart3DPointSeries(this);
			newser.pointOffset = 0;
			newser.points = points;

			if(PointArray!=null)
			{
				newser.pointOffset = PointArray.Length;
			}

			// The new series' points are appended after all existing points, whatever its
			// collection index.
			ScenePoint[] datapnts = new ScenePoint[newser.pointOffset + newser.PointCount];

			if(PointArray!=null)
				for (i = 0; i < newser.pointOffset; i++)
					datapnts[i] = PointArray[i];
			PointArray = datapnts;
			// Stops the collection from rebuilding the cache, which would discard the partial
			// array built here.
			suppressNotify = true;
			pointSeries.Insert(ser, newser);
			suppressNotify = false;

			// Series at or after the insert position shift up by one, so their cached tieBreak
			// indices must shift too.
			for(i=0;i<newser.pointOffset;i++)
			{
				if(PointArray[i].tieBreak >= ser)
					PointArray[i].tieBreak++;
			}
			for(i=0;i<newser.PointCount;i++)
			{
				PointArray[i + newser.pointOffset] = new ScenePoint(points[i]);
				PointArray[i + newser.pointOffset].tieBreak = ser;
				PointArray[i + newser.pointOffset].SortIndex = i;
			}

			PropsValid = false;
		}

		/// <summary>
		/// This function use auto style
		/// </summary>
		/// <param name="points">Array of chart points.</param>
		/// <returns>
		/// Returns the the series index.
		/// </returns>
		public int AddSeries(Chart3DPoint[] points)
		{
			int slen = SeriesCollection.Count;
			InsertSeries(slen, points);

			NotifyChanges();
			return slen;
		}

		/// <summary>
		/// This method removes a specific series.
		/// </summary>
		/// <param name="index">The index of the series to remove.</param>
		public void RemoveSeries(int index)
		{
			if(SeriesCollection.Count == 0)
				return;
			Chart3DPointSeries ser = SeriesCollection[index];
			if(ser == null)
				return;
			SeriesCollection.RemoveAt(index);
			PropsValid = false;
			NotifyChanges();
		}

		protected internal override Chart3DSymbolStyle GetSStyleByHash(int hashvalue)
		{
			return SeriesCollection[hashvalue].ResolvedSymbolStyle;
		}

		protected internal override Chart3DLineStyle GetLStyleByHash(int hashvalue)
		{
			return SeriesCollection[hashvalue].ResolvedLineStyle;
		}

		protected internal override int GetColumnByPointIndex(int pointIndex)
		{
			return Points[pointIndex].SortIndex;
		}

		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			return Points[pointIndex].tieBreak;
		}

		protected internal override void SyncProps()
		{
			// An empty or missing point array leaves the previous ranges and PropsValid untouched.
			if(!PropsValid && PointArray!=null && PointArray.Length>0)
			{
				// The ranges start as NaN, and UpdateMinMax fills them from the first point.
				OriginX = double.NaN;
				OriginY = double.NaN;
				MinZValue = double.NaN;
				MaxXValue = double.NaN;
				MaxYValue = double.NaN;
				MaxZValue = double.NaN;
				foreach(ScenePoint dpoint in PointArray)
					if(dpoint != null)
					{
						UpdateMinMax(dpoint.X, ref OriginX, ref MaxXValue);
						UpdateMinMax(dpoint.Y, ref OriginY, ref MaxYValue);
						UpdateMinMax(dpoint.Z, ref MinZValue, ref MaxZValue);
					}
				PropsValid = true;
			}
		}

		/// <summary>
		/// Minimal X coordinate over all points.
		/// </summary>
		public override double MinX
		{get {SyncProps();return OriginX;}}
		
		/// <summary>
		/// Minimal Y coordinate over all points.
		/// </summary>
		public override double MinY
		{get {SyncProps();return OriginY;}}

		/// <summary>
		/// Minimal Z coordinate over all points.
		/// </summary>
		public override double MinZ
		{get {SyncProps();return MinZValue;}}

		/// <summary>
		/// Maximal X coordinate over all points.
		/// </summary>
		public override double MaxX
		{get {SyncProps();return MaxXValue;}}

		/// <summary>
		/// Maximal Y coordinate over all points.
		/// </summary>
		public override double MaxY
		{get {SyncProps();return MaxYValue;}}

		/// <summary>
		/// Maximal Z coordinate over all points.
		/// </summary>
		public override double MaxZ
		{get {SyncProps();return MaxZValue;}}

		// search series by label
		internal Chart3DPointSeries FindSeriesByLabel(string str)
		{
			foreach(Chart3DPointSeries ser in pointSeries)
				if(ser.Label == str)
					return ser;
			return null;
		}
		/// <summary>
		/// Gets or sets the point with the specified series and point index.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Chart3DPoint this[int ser, int num]
		{
			get
			{
				ScenePoint pnt = GetPoint(ser,num);
				return new Chart3DPoint(pnt.X,pnt.Y,pnt.Z);
			}
			set
			{
				ScenePoint dpnt = GetPoint(ser, num);
				dpnt.X = value.X;
				dpnt.Y = value.Y;
				dpnt.Z = value.Z;
				PropsValid = false;
				NotifyChanges();
			}
		}
		#endregion Internal

		#region Protected
		/// <summary>
		/// Returns the Point in the specified Series with the specified tag.
		/// </summary>
		protected internal override object GetPointInternal(int serIndex, int num)
		{
			if(serIndex<0 || serIndex>pointSeries.Count-1)
				return null;
			if(num<0 || num>pointSeries[serIndex].PointCount-1)
				return null;

			// Looks the point up by its series and in-series index rather than its position,
			// because ReplaceSeriesPoints and InsertSeries do not keep series order in the array.
			int w = serIndex;
			for(int i=0; i<Points.Length;i++)
			{
				if(w == Points[i].tieBreak && Points[i].SortIndex == num)
					return Points[i];
			}
			// Reached only when the cache disagrees with the series, since the indices were
			// already checked.
			throw new IndexOutOfRangeException();
		}

		#endregion protected

		#region Private

		internal int ComputeFlatIndex(int ser,int num)
		{
			int poses = num;
			// Assumes the flat array keeps series in collection order, which holds only after
			// RebuildPointCache.
			for(int i=0; i<ser;i++)
				poses+=pointSeries[i].PointCount;
			return poses;
		}

		#endregion Private

		internal override Chart3DData Parent {
			get { return base.Parent; }
			set {
				// When detaching from a chart, each series takes its own reference to the shared
				// style and drops its index, so the style is not lost.
				if (value == null && OwnerChart != null) {
					// switching ownership of style from chartdata to Chart3DPointSeries style.
					foreach (Chart3DPointSeries ser in pointSeries) {
						ser.style = ser.Style; // this will take 3d style from 2d Chart and link to it.
						ser.StyleIndex = -1;
					}
				}
				base.Parent = value;
				// When attaching, any locally held style is registered in the new chart's
				// ChartStyles, or matched there, and referred to by index from then on.
				if (OwnerChart != null) {
					foreach (Chart3DPointSeries ser in pointSeries)
						if (ser.style != null) {
							// switching ownership to the owner chart's ChartStyles
							Chart3DStylesCollection sc = OwnerChart.ChartControl.ChartGroups.ChartStyles;
							ser.styleIndex = sc.IndexOf(ser.style);
							if (ser.styleIndex == -1)
								ser.styleIndex = OwnerChart.ChartControl.ChartGroups.ChartStyles.Add(ser.style);
							ser.style = null;
						}
				}
			}
		}
	}
}
