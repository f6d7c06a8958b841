using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;


namespace C1.Win.VeldeRix
{
	// Design time interface for CollectionBase class
	// =============================================================================

	/// <summary>
	/// Represents data point's series.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter)),]
	public class Chart3DPointSeries
	{
		/// <summary>
		/// Initializes a new instance of the  <see cref="Chart3DPointSeries"/> class.
		/// </summary>
		public Chart3DPointSeries(){}



		#region Internals
		/// <summary>
		/// Index of this series' first point in the data set's flat point array; assigned while the
		/// flat array is rebuilt.
		/// </summary>
		internal int pointOffset;
		/// <summary>
		/// Cached position in the owning collection; -1 means not yet looked up or not attached to
		/// a data set.
		/// </summary>
		internal int seriesIndex = -1;
		internal string labelText = "";
		internal Chart3DPoint[] points = new Chart3DPoint[0];
		internal bool visible = true;
		/// <summary>
		/// Index into the chart's style collection; -1 means no style assigned yet, resolved lazily
		/// by Checkssstyle.
		/// </summary>
		internal int styleIndex = -1;
		internal int npoints
		{
			get 
			{
				if( points == null)
					return 0;
				return points.Length;
			}
		}
		internal Chart3DDataSetPoint dataSet;
		internal bool connected;
		internal int Index
		{
			get
			{
				// Lazily resolves the cached position. The cache is not cleared here when series
				// are inserted or removed, so it can go stale until RebuildPoints reassigns it.
				if(seriesIndex == -1 && dataSet!=null)
				{
					seriesIndex = dataSet.SeriesCollection.IndexOf(this);
				}
				// A detached series reports -1 whatever it cached before.
				if(dataSet == null)
				{
					seriesIndex = -1;
				}
				return seriesIndex;
			}
		}

		internal Chart3DPointSeries( Chart3DDataSetPoint aref)
		{
			dataSet = aref;
			// The series is not in the collection yet, so this normally yields -1 and the Index
			// getter resolves it later.
			seriesIndex = dataSet.SeriesCollection.IndexOf(this);
		}
		/// <summary>
		/// Holds the style while the data set has no parent chart; the Parent setter moves it into
		/// the chart's style collection on attach and back on detach.
		/// </summary>
		internal Chart3DStyle ownStyle;

		// gets the series style from the chart style collection
		[DescriptionText("Gets the series style.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DStyle Style
		{
			get 
			{
				// Attached series read their style from the shared chart style collection;
				// detached ones fall back to a private style created on first use.
				if(this.dataSet!=null && this.dataSet.ParentData!=null)
				{
					// Must run before indexing so a series with styleIndex -1 gets a real slot
					// instead of indexing with -1.
					Checkssstyle();
					return this.dataSet.ParentData.mCtrl.ChartGroups.ChartStyles[styleIndex];
				}
				else
				{
					if(ownStyle == null)
						ownStyle = new Chart3DStyle();
					return ownStyle;
				}
			}
		}

		internal Chart3DSymbolStyle SymbolStyle
		{ 
			get
			{
				// Assumes the series is attached to a data set that has a parent chart; otherwise
				// the chain below dereferences null.
				Checkssstyle();
				return this.dataSet.ParentData.mCtrl.ChartGroups.ChartStyles[styleIndex].SymbolStyle;
			}
		}

		internal Chart3DLineStyle LineStyle
		{
			get
			{
				Checkssstyle();
				return this.dataSet.ParentData.mCtrl.ChartGroups.ChartStyles[styleIndex].LineStyle;
			}
		}

		
		//  get or sets line connection flag
		[DescriptionText("Gets or sets whether the series points are connected with lines.")]
		[XmlAttribute]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Connected
		{
			get { return connected; }
			set
			{
				if(	connected != value)
				{
					connected = value;
					UpdateOwner();
				}
			}
		}

		#endregion

		#region Internal methods
		private void UpdateOwner()
		{
			if(dataSet!= null)
				dataSet.NotifyChanges();
		}
		/// <summary>
		/// Picks the first chart style not used by any series in this data set. When every style is
		/// taken, styleIndex becomes Count, one past the last style, so indexing with it relies on
		/// the style collection handling that index. Example: 3 styles, series using 0 and 2, gives
		/// index 1; all three used gives 3.
		/// </summary>
		private void Checkssstyle()
		{
			if( styleIndex == -1)
			{
				// Reads dataSet before the null check below, so a detached series fails here
				// rather than skipping the search.
				Chart3DStylesCollection ssstyles = dataSet.ParentData.mCtrl.ChartGroups.ChartStyles;
				if( dataSet!= null)
				{
					for( int i=0; i < ssstyles.Count; i++)
					{
						bool use = false;
						foreach( Chart3DPointSeries ser in dataSet.SeriesCollection)
						{
							if( ser.styleIndex == i)
							{
								use = true;
								break;
							}
						}
						if( !use)
						{
							styleIndex = i;
							break;
						}
					}
				}
				if( styleIndex == -1)
					styleIndex = dataSet.ParentData.mCtrl.ChartGroups.ChartStyles.Count;
			}
		}
		#endregion

		// text property shows the series label
		// =======================================
		/// <summary>
		/// Returns the series label.
		/// </summary>
 		/// <returns>Series label</returns>
		public override string ToString()
		{
			return labelText;
		}

		/// <summary>
		/// Gets the number of points in the series.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DescriptionText("Gets the series point number.")]
		public int Count
		{
			get { return npoints; }
		}

		/// <summary>
		/// Gets or sets the label of the series.
		/// </summary>
		[DescriptionText("Gets or sets the series label.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Label
		{
			get { return labelText;	}
			set 
			{ 
				labelText = value;
				UpdateOwner();
			}
		}

		//  get or sets series visibility
		[DescriptionText("Gets or sets the series visibility.")]
		[XmlAttribute]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get { return visible; }
			set
			{
				if(	visible != value)
				{
					visible = value;
					UpdateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the points of the series.
		/// </summary>
		[DescriptionText("Gets the series points.")]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DPoint[] Points
		{
			get { return points; }
			// Replacing the array rebuilds the whole flat point list, so the per-series offsets
			// and indices stay consistent.
			set 
			{ 
				points = value; 
				if(dataSet!= null)
				{
					dataSet.RebuildPoints();
					dataSet.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the data set point at the specified index.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden),]
		public Chart3DPoint this [int i]
		{
			get
			{
				return points[i];
			}
			set
			{
				// Writes into the shared array in place, then rebuilds the flat list, because the
				// flat list holds wrapper objects created from the old point values.
				points[i] = value;
				if(dataSet!= null)
				{
					dataSet.RebuildPoints();
					dataSet.NotifyChanges();
				}
			}
		}
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		XmlAttribute]
		public int StyleIndex
		{
			get {return styleIndex;}
			set { styleIndex = value;}
		}

	}



	/// <summary>
	/// Represents a collection of point series.
	/// </summary>
	[Editor( typeof(Chart3DPointSeriesCollection.Editor),
		 typeof(System.Drawing.Design.UITypeEditor))]
	//the chart point series collection.
	public class Chart3DPointSeriesCollection : CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of the Chart3DPointSeriesCollection class.
		/// </summary>
		internal Chart3DPointSeriesCollection(){}

		internal Chart3DDataSetPoint dataSet;
		#region Editor
		/// <summary>
		/// Represents UITypeEditor for charting series collection.
		/// </summary>
		[Browsable(false), 
			EditorBrowsable(EditorBrowsableState.Never)]
			public class Editor : c1CollectionEditor
		{
			/// <summary>
			/// Initializes a new instance of the Editor class.
			/// </summary>
			/// <param name="type">Type of editable object</param>
			public Editor(Type type) : base(type){}

			/// <summary>
			/// Refreshes series collection when editing completes.
			/// </summary>
			/// <param name="value">Editable object</param>
			protected override void OnEditObjectChanged(object value)
			{
				if( value != null && value is Chart3DPointSeriesCollection)
				{
					Chart3DPointSeriesCollection col = (Chart3DPointSeriesCollection)value;
					if( col.dataSet != null)
					{
						col.dataSet.RebuildPoints();
						col.dataSet.NotifyChanges();
					}
				}
			}
			/// <summary>
			/// Retrieves chart control hosting this collection.
			/// </summary>
			/// <param name="context">Control's context</param>
			/// <param name="provider">service provider</param>
			/// <param name="value">Collection object</param>
			/// <returns>DorviRoBase</returns>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				// retrieves reference to Chart control
				if( value is Chart3DPointSeriesCollection)
				{
					Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
					// Assumes the collection is attached to a data set with a parent chart.
					m_chart = coll.dataSet.ParentData.mCtrl;
				}
				return base.EditValue(context, provider, value);
			}

			/// <summary>
			/// Clears name field before remove
			/// </summary>
			/// <param name="inst"></param>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance (inst);
				if( inst is Chart3DPointSeries)
				{
					((Chart3DPointSeries)inst).labelText = "";
				}
			}
		}

		#endregion
		#region Collection interface
		public Chart3DPointSeries this[int i]
		{ 
			get{return (Chart3DPointSeries)InnerList[i];}
		}
		// find index of a series in the collection.
		public int IndexOf(Chart3DPointSeries series)
		{ 
			return List.IndexOf(series);
		}
		// add a series to the collection.
		public int Add( Chart3DPointSeries series)
		{
			// Adds through InnerList, which skips the OnInsert and OnInsertComplete hooks, so the
			// series' dataSet is not set and no rebuild happens here.
			int idx = InnerList.Add(series);
			FillLabel(series, idx);
			return idx;
		}
		// Insert series at a position
		public void Insert( int index, Chart3DPointSeries series)
		{ 
			// Goes through List, so OnInsert sets the owner and fills the label and
			// OnInsertComplete rebuilds unless updatingSeries is set.
			List.Insert( index, series);
			FillLabel(series, index);
		}

		// check series in the collection
		public bool Contains(Chart3DPointSeries series)
		{
			return List.Contains(series);
		}

		// Copy to an array the entire collection
		public void CopyTo(Chart3DPointSeries[] array, int index)
		{ 
			List.CopyTo(array, index);
		}

		// remove a series
		public void Remove(Chart3DPointSeries series)
		{
			List.Remove(series);
		}
		/// <summary>
		/// Returns the first "series N" label not used by any series, starting at N = 0. With
		/// "series 0" and "series 1" taken it returns "series 2". The name "exists" actually means
		/// the label is free. The search stops at Int16.MaxValue even if that label is taken.
		/// </summary>
		private string FindNextDefaultLabel()
		{
			int nam = 0;
			string templabel;
			bool exists;
			while( true)
			{
				templabel = "series " + nam.ToString();
				exists = true;
				for( int i= 0; i < Count; i++)
				{
					if( this[i]!=null && this[i].Label == templabel)
					{
						exists = false;
						break;
					}
				}
				if( exists || nam >= Int16.MaxValue)
				{
					break;
				}
				nam ++;
			}
			
			return templabel;
		}

		private void FillLabel( Chart3DPointSeries aser, int aidx)
		{
			// Only empty labels get a default, so explicit labels are kept, including duplicates.
			if( aser.labelText.Length == 0)
				aser.labelText = FindNextDefaultLabel();
		}

		// CollectionBase events handling for provide events interface for CollectionEditor
		protected override void OnInsert(int index, object value)
		{
			Chart3DPointSeries ser = null;
			if( value is Chart3DPointSeries)
			{
				ser = (Chart3DPointSeries)value;
				ser.dataSet = dataSet;
			}
			// ser is null when value is not a Chart3DPointSeries, and FillLabel then dereferences
			// it.
			FillLabel( ser, index);
			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			// update chart
			if( dataSet != null && !dataSet.updatingSeries)
			{
				dataSet.RebuildPoints();
				dataSet.NotifyChanges();
			}
		}

		protected override void OnRemove(int index, object value)
		{
			Chart3DPointSeries ser = null;
			if( value is Chart3DPointSeries)
			{
				ser = (Chart3DPointSeries)value;
				ser.dataSet = null;
			}
			base.OnRemove (index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			// Calls the insert-complete base hook rather than the remove one.
			base.OnInsertComplete (index, value);
			// update chart
			if( dataSet != null && !dataSet.updatingSeries)
			{
				dataSet.RebuildPoints();
				dataSet.NotifyChanges();
			}
		}
		#endregion
	}



	/// <summary>
	/// Data set for graphical point.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetPoint : Chart3DDataSet
	{
		#region Internals
		/// <summary>
		/// Set by AddSeriesWithPoints around its insert so the collection hooks do not rebuild the
		/// flat point list in the middle of that update.
		/// </summary>
		internal bool updatingSeries = false;
		internal Chart3DPointSeriesCollection seriesList = new Chart3DPointSeriesCollection();
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the  <see cref="Chart3DDataSetPoint"/> class.
		/// </summary>
		public Chart3DDataSetPoint()
			:base(DataLayoutEnum.PointData)
		{
			seriesList.dataSet = this;
		}
		#endregion

		#region Collection interface
		[DescriptionText("Gets point series collection")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		RefreshProperties(RefreshProperties.Repaint), 
		CollectionElementType(typeof(Chart3DPointSeries))]
		public Chart3DPointSeriesCollection SeriesCollection
		{
			get
			{
				return seriesList;
			}
		}
		#endregion

		#region series manipulation

		/// <summary>
		/// Same as RebuildPoints, but it also reattaches every series to this data set and does not
		/// refresh the cached series indices. It is used by Refresh, for example after
		/// deserialization, when series may lack an owner.
		/// </summary>
		internal void AttachAndRebuild()
		{
			int count = 0;
			foreach(Chart3DPointSeries ser in SeriesCollection)
			{
				ser.dataSet = this;
				if(ser.points !=null)
					count += ser.points.Length;
			}
			// Flat layout: series in collection order, each series' points contiguous. Priority
			// holds the series index and Order holds the position within the series. Example:
			// series of 3 and 2 points give offsets 0 and 3 and a total of 5.
			Points = new DepthSortedPoint[count];
			int idx = 0;
			if( SeriesCollection.Count > 0)
			{
				for( int ser =0; ser < SeriesCollection.Count; ser++)
				{
					Chart3DPointSeries aser = SeriesCollection[ser];
					aser.pointOffset = idx;
					if(aser.points!=null)
					{
						for( int i =0; i < aser.points.Length; i ++)
						{
							// get series
							Points[idx] = new DepthSortedPoint(aser.points[i]);
							Points[idx].Priority = ser;
							Points[idx].Order(i);
							idx ++;
						}
					}
				}
			}
			// NeedsRefresh false means ranges are stale: SyncProps recomputes only when it is
			// false and sets it true afterwards.
			NeedsRefresh= false;
		}

		internal void RebuildPoints()
		{
			int count = 0;
			foreach(Chart3DPointSeries ser in SeriesCollection)
			{
				if(ser.points !=null)
					count += ser.points.Length;
			}
			Points = new DepthSortedPoint[count];
			int idx = 0;
			if( SeriesCollection.Count > 0)
			{
				for( int ser =0; ser < SeriesCollection.Count; ser++)
				{
					Chart3DPointSeries aser = SeriesCollection[ser];
					aser.pointOffset = idx;
					if(aser.points!=null)
					{
						for( int i =0; i < aser.points.Length; i ++)
						{
							// get series
							Points[idx] = new DepthSortedPoint(aser.points[i]);
							Points[idx].Priority = ser;
							Points[idx].Order(i);
							idx ++;
						}
					}
					// Resyncs the cached Index after inserts or removals shifted positions.
					aser.seriesIndex = ser;
				}
			}
			NeedsRefresh= false;
		}

		protected internal override void Refresh()
		{
			AttachAndRebuild();
			base.Refresh();
		}

		internal void ReplaceSeriesPoints( int ser, Chart3DPoint[] data)
		{
			int i;
			int used = 0;
			int ptscount = 0;
			if( Points != null)
				ptscount = Points.Length;
			Chart3DPointSeries aser = SeriesCollection[ser];
			// The new total swaps this series' old count for the new one. Example: 10 points with
			// the series holding 4, replaced by 6 points, gives 12.
			int nallptsnew = ptscount - aser.npoints + data.Length;
			DepthSortedPoint[] tmp = new DepthSortedPoint[nallptsnew];
			if( Points != null)
			{
				for( i=0 ; i< ptscount ; i++)
				{
					if( Points[i].Priority != ser)
					{
						tmp[used] = Points[i];
						used ++;
					}
				}
			}
			for( i=0; i < data.Length; i ++)
			{
				// The replaced series' points are moved to the end, so the flat array is no longer
				// grouped by series offset. The series' pointOffset is not updated here.
				tmp[i + used] = new DepthSortedPoint( data[i]);
				tmp[i + used].Priority = ser;
				tmp[i + used].Order(i);
			}

			Points = tmp;
			aser.points = data;
			NeedsRefresh = false;
		}

		/// <summary>
		/// Adds a series with the specified points.
		/// </summary>
		/// <param name="points">Points of the new series</param>
		public void AddSeries( Chart3DPoint[] points)
		{
			AddSeriesWithPoints( SeriesCollection.Count, points);
			NotifyChanges();
		}
		internal void AddSeriesWithPoints( int index, Chart3DPoint[] points)
		{
			int i;
			Chart3DPointSeries newser = new Chart3DPointSeries(this);
			newser.pointOffset = 0;
			newser.points = points;
			if( this.Points != null)
			{
				// The new series' points go after all existing ones whatever the insert index, so
				// the flat array is not ordered by series until the next rebuild.
				newser.pointOffset = this.Points.Length;
			}
			// insert new series into list
			DepthSortedPoint[] tmp = new DepthSortedPoint[newser.pointOffset + newser.npoints];

			if( this.Points != null)
			{
				for( i = 0; i < newser.pointOffset ; i++)
				{
					 tmp[i] = this.Points[i];
				}
			}
			this.Points = tmp;


			// insert series
			updatingSeries = true;
			SeriesCollection.Insert( index, newser);
			updatingSeries = false;

			// move series points
			for( i=0; i < newser.pointOffset; i++)
			{
				// Existing points of series at or after the insert position shift up by one so
				// Priority keeps matching collection positions.
				if( this.Points[i].Priority >= index)
					this.Points[i].Priority ++;
			}

			// append new points
			for( i=0; i < newser.npoints; i++)
			{
				this.Points[i + newser.pointOffset] = new DepthSortedPoint(points[i]);
				this.Points[i + newser.pointOffset].Priority = index;
				this.Points[i + newser.pointOffset].Order(i);
			}
			NeedsRefresh = false;
		}


		/// <summary>
		/// Removes the series at the specified index.
		/// </summary>
		/// <param name="index">Index of the series</param>
		public void RemoveSeries(int index)
		{
			// get series
			if( this.SeriesCollection.Count == 0)
				return;

			// get data series
			Chart3DPointSeries ser = SeriesCollection[index];
			if( ser == null)
				return;

			// remove series itself
			SeriesCollection.RemoveAt( index);

			NeedsRefresh = false;
			NotifyChanges();
		}

		#endregion

		#region collection interface
		// geometric coordinates
		/// <summary>
		/// Gets the minimum x-coordinate for the data set.
		/// </summary>
		public override double MinX
		{
			get
			{
				// Ranges are recomputed lazily when marked stale (NeedsRefresh false).
				if( !NeedsRefresh) SyncProps();
				return MinXValue;
			}
		}
		/// <summary>
		/// Gets the minimum y-coordinate for the data set.
		/// </summary>
		public override double MinY
		{
			get 
			{
				if( !NeedsRefresh) SyncProps();
				return MinYValue;
			}
		}

		/// <summary>
		/// Gets the minimum z-coordinate for the data set.
		/// </summary>
		public override double MinZ
		{
			get 
			{
				if( !NeedsRefresh) SyncProps();
				return MinZValue;
			}
		}
		/// <summary>
		/// Gets the maximum x-coordinate for the data set.
		/// </summary>
		public override double MaxX
		{
			get
			{
				if( !NeedsRefresh) SyncProps();
				return MaxXValue;
			}
		}
		/// <summary>
		/// Gets the maximum y-coordinate for the data set.
		/// </summary>
		public override double MaxY
		{
			get 
			{
				if( !NeedsRefresh) SyncProps();
				return MaxYValue;
			}
		}

		/// <summary>
		/// Gets the maximum z-coordinate for the data set.
		/// </summary>
		public override double MaxZ
		{
			get 
			{
				if( !NeedsRefresh) SyncProps();
				return MaxZValue;
			}
		}

		internal Chart3DPointSeries FindSeriesByLabel( string alabel)
		{
			foreach( Chart3DPointSeries ser in seriesList)
			{
				if( ser.Label == alabel)
				{
					return ser;
				}
			}
			return null;
		}

		internal override Chart3DData Parent
		{
			get	{return base.Parent;}
			set 
			{ 
				// On detach, each series' shared style is copied into its private ownStyle and the
				// index is cleared, so the style survives without a chart.
				if( value == null && ParentData != null)
				{
					foreach(Chart3DPointSeries ser in seriesList)
					{
						// move style from global list to local
						ser.ownStyle = ser.Style;
						ser.StyleIndex = -1;
					}
				}

				base.Parent = value;

				// if we attached to chart, move series style to global style list
				if( ParentData !=null )
				{
					foreach( Chart3DPointSeries ser in seriesList)
					{
						if( ser.ownStyle != null)
						{
							// move from local to global storage
							Chart3DStylesCollection ssscol = ParentData.mCtrl.ChartGroups.ChartStyles;
							// Reuses the style when it is already in the chart's collection;
							// otherwise it is appended, and its new index is stored.
							ser.styleIndex = ssscol.IndexOf( ser.ownStyle);
							if( ser.styleIndex == -1)
							{
								ser.styleIndex = ParentData.mCtrl.ChartGroups.ChartStyles.Add( ser.ownStyle);
							}
							ser.ownStyle = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the data set point at the specified index.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		public override Chart3DPoint this[int ser, int num] 
		{
			get
			{
				return GetPoint(ser, num).Point;
			}
			
			set
			{
				GetPoint(ser, num).Point = value;
				seriesList[ser].points[num] = value;
				NeedsRefresh = false;
				NotifyChanges();
			}
		}

		#endregion

		#region overriden methods

		protected internal override object GetPointInternal( int serIndex, int num)
		{
			if( serIndex < 0 || serIndex >= seriesList.Count)
				return null;
			if( num < 0 || num >= seriesList[serIndex].Count)
				return null;
			// didn't store indexes of series in point, so just search over
			// all point array.
			int seridx = serIndex; 

			// Linear search because Priority and Order in the flat array, not offsets, identify a
			// point; offsets may be stale after ReplaceSeriesPoints or AddSeriesWithPoints.
			for( int i = 0; i < PointData.Length; i ++)
			{
				if( seridx == PointData[i].Priority && PointData[i].Order() == num)
				{
					return PointData[i];
				}
			}
			// Reached only when the series' own count and the flat array disagree, that is, when
			// the flat array is out of sync.
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// Assumes the flat array is grouped by series in collection order, as RebuildPoints leaves
		/// it. Example: counts 3 and 5, series 1 point 2 gives 5.
		/// </summary>
		internal int GetFlatIndex( int seriesIndex, int pnum)
		{
			int idx = pnum;
			for( int i=0; i < seriesIndex; i ++)
			{
				idx += this.seriesList[i].Count;
			}
			return idx;
		}

		/// <summary>
		/// The hash value is used directly as the series index.
		/// </summary>
		protected internal override Chart3DSymbolStyle GetSStyleByHash( int hashvalue)
		{
			return seriesList[hashvalue].SymbolStyle;
		}

		protected internal override Chart3DLineStyle GetLStyleByHash( int hashvalue)
		{
			return seriesList[hashvalue].LineStyle;
		}

		protected internal override int GetColumnByPointIndex(int pointIndex)
		{
			return PointData[pointIndex].Order();
		}

		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			return PointData[pointIndex].Priority;
		}

		protected internal override void SyncProps()
		{
			if( !NeedsRefresh)
			{
				if( Points != null && Points.Length > 0)
				{
					// NaN marks an empty range, so the first point seeds the minimum and maximum
					// through UpdateRange. When there are no points, the old values and the stale
					// flag are both left unchanged.
					MinXValue = Double.NaN;
					MinYValue= Double.NaN;
					MinZValue= Double.NaN;
					MaxXValue= Double.NaN;
					MaxYValue= Double.NaN;
					MaxZValue= Double.NaN;

					foreach(DepthSortedPoint pt in Points)
					{
						if( pt != null)
						{
							UpdateRange( pt.PosX(), ref MinXValue, ref MaxXValue);
							UpdateRange( pt.PosY(), ref MinYValue, ref MaxYValue);
							UpdateRange( pt.PosZ(), ref MinZValue, ref MaxZValue);
						}
					}
					// Marks the ranges current until the next data change resets the flag.
					NeedsRefresh = true;
				}
			}
		}
		#endregion
	}


}
