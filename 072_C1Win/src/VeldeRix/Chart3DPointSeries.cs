/*
 * Holds one named series of 3D points with its visibility, line-connection flag and chart style,
 * and the collection of such series that a point data set owns. Changes that affect drawing go
 * back to the owning Chart3DDataSetPoint: label, visibility and connection changes only notify it,
 * while replacing points also makes it rebuild its flattened PointArray. Inserting into the
 * collection sets the series' owner and a free default label, then rebuilds and notifies unless
 * the data set has raised suppressNotify around its own rebuild. A style resolves lazily to a slot
 * in the owner chart's shared style collection, and a series without a chart keeps a private
 * style.
 */
using System;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using C1.Util.Localization;
using System.Drawing.Design;
using System.Collections;
using System.Xml.Serialization;


namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Represents a series of points that could have different symbol and line styles.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DPointSeries
	{
		/// <summary>
		/// Index of this series' first point in the owner's PointArray; written by
		/// RebuildPointCache, RebuildPointCacheFromSeries and InsertSeries.
		/// </summary>
		internal int pointOffset;
		/// <summary>
		/// Set by the collection on insert and cleared on remove; notifications and style lookups
		/// go through it.
		/// </summary>
		internal Chart3DDataSetPoint owner;
		#region Internal props
		/// <summary>
		/// A null points array counts as zero points, matching how RebuildPointCache skips it.
		/// </summary>
		internal int PointCount
		{
			get{return points==null ? 0 : points.Length;}
		}

		internal int SeriesIndex
		{
			get
			{
				// Resolved lazily: -1 means unknown, and RebuildPointCache stores each series'
				// position here. A detached series always reports -1.
				if(cachedIndex == -1 && owner != null)
					cachedIndex = owner.SeriesCollection.IndexOf(this);
				if(owner == null)
					cachedIndex = -1;
				return cachedIndex;
			}
		}

		internal Chart3DSymbolStyle ResolvedSymbolStyle
		{
			get
			{
				// The style slot is resolved before the lookup, so this needs an owner that is
				// attached to a chart.
				ShyncStyle();
				return owner.OwnerChart.ChartControl.ChartGroups.ChartStyles.GetStyleAt(styleIndex).SymbolStyle;
			}
		}

		internal Chart3DLineStyle ResolvedLineStyle
		{
			get
			{
				ShyncStyle();
				return owner.OwnerChart.ChartControl.ChartGroups.ChartStyles.GetStyleAt(styleIndex).LineStyle;
			}
		}
		#endregion Internal props

		#region Private fields

		internal int cachedIndex = -1;			// index of series in  collection that contains this data
		internal string label = "";		// label of the series
		/// <summary>
		/// Starts empty rather than null, so a new series has Count 0.
		/// </summary>
		internal Chart3DPoint[] points = new Chart3DPoint[0];		// actual points
		internal bool visible = true;			// whether the series is visible
		internal bool connected = false;		// whether all the items are connected with lines

		#endregion Private fields
	
		/// <summary>
		/// -1 means no slot in the chart's style collection yet; ShyncStyle picks one, and the data
		/// set's Parent setter resets or reassigns it when the series changes charts.
		/// </summary>
		internal int styleIndex = -1;
		/// <summary>
		/// Private style used while no chart owns the series; the data set's Parent setter moves it
		/// into the chart's styles and then clears it.
		/// </summary>
		internal Chart3DStyle style = null;

		private void BroadcastChanges()
		{
			// A series that is not yet in a data set changes silently.
			if(owner != null)
				owner.NotifyChanges();
		}

		/// <summary>Constructs Chart3DPoitnSeries.</summary>
		public Chart3DPointSeries()
        {
		}		
		internal Chart3DPointSeries(Chart3DDataSetPoint _set)
		{
			owner = _set;
			// InsertSeries creates the series before inserting it, so this lookup gives -1 and
			// SeriesIndex resolves the index later.
			cachedIndex = owner.SeriesCollection.IndexOf(this);
		}

		/// <summary>
		/// No doc.
		/// </summary>
		public override System.String ToString()
		{
			return label;
		}

		#region public props
		
		/// <summary>
		/// Gets the series point number.
		/// </summary>
		[
		C1Description("Gets the series point number."),
		RefreshProperties(RefreshProperties.All),
		XmlAttribute
		]
		public int Count
		{
			get{return PointCount;}
		}

		/// <summary>
		/// Gets or sets the series label.
		/// </summary>
		[
		C1Description("Gets or sets the series label."),
		RefreshProperties(RefreshProperties.All),
		XmlAttribute
		]
		public string Label
		{
			get{return label;}
			set
			{
				label = value;
				BroadcastChanges();
			}
		}

		/// <summary>
		/// Gets the series style.
		/// </summary>
		[
		C1Description("Gets the series style."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DStyle Style
		{
			get
			{
				// With a chart, the shared style at styleIndex is returned; without one, a private
				// style is created on the first read and then kept.
				if(owner!=null && owner.OwnerChart!=null)
				{
					ShyncStyle();
					return owner.OwnerChart.ChartControl.ChartGroups.ChartStyles.GetStyleAt(styleIndex);
				}
				if(style == null)
					style = new Chart3DStyle();
				return style;
			}
		}

		/// <summary>
		/// Gets or sets the series visibility.
		/// </summary>
		[
		C1Description("Gets or sets the series visibility."),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.All),
		XmlAttribute
		]
		public bool Visible {
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					BroadcastChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the series points are connected with lines.
		/// </summary>
		[
		C1Description("Gets or sets whether the series points are connected with lines."),
		DefaultValue(false), 
		RefreshProperties(RefreshProperties.All),
		XmlAttribute
		]
		public bool Connected {
			get { return connected; }
			set
			{
				if(connected!=value)
				{
					connected = value;
					BroadcastChanges();
				}
			}
		}

		/// <summary>
		/// Gets the series points.
		/// </summary>
		[
		C1Description("Gets the series points."),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Chart3DPoint[] Points
		{
			get {return points;}
			set
			{
				// Changing elements of the returned array directly bypasses the owner's rebuild;
				// this setter and the indexer below both rebuild its cache.
				points = value;
				if(owner != null)
				{
					owner.RebuildPointCache();
					owner.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets series point with specific index.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DPoint this[int i]
		{
			get{return points[i];}
			set
			{
				points[i] = value;
				if(owner != null)
				{
					owner.RebuildPointCache();
					owner.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// internal usage
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		XmlAttribute,
		Browsable(false)
		]
		public int StyleIndex {
			get { return styleIndex; }
			set { styleIndex = value; }
		}
		#endregion public props
		private void ShyncStyle()
		{
			// Picks the lowest style index that no series of the same owner uses. Example: with
			// three chart styles and sibling series at 0 and 1, this series gets 2; if all three
			// are taken it gets 3, one past the end.
			if(styleIndex == -1)
			{
				Chart3DStylesCollection sc = owner.OwnerChart.ChartControl.ChartGroups.ChartStyles;
				if(owner != null)
					for(int i = 0; i < sc.Count; i++)
					{
						bool used = false;
						foreach(Chart3DPointSeries ser in owner.SeriesCollection)
							if(ser.styleIndex == i)
							{
								used = true;
								break;
							}
						if(!used)
						{
							styleIndex = i;
							break;
						}
					}
				if(styleIndex == -1)
					styleIndex = owner.OwnerChart.ChartControl.ChartGroups.ChartStyles.Count;
			}
		}
	}

	/// <summary>
	/// Collection of Chart3DSeries.
	/// </summary>
	[
	Editor(typeof(Chart3DPointSeriesCollection.Editor), typeof(UITypeEditor))
	]
	public class Chart3DPointSeriesCollection : System.Collections.CollectionBase
	{
		internal Chart3DPointSeriesCollection() : base()
		{
		}
		/// <summary>
		/// No doc.
		/// </summary>
		public Chart3DPointSeries this[int i]
		{
			get{return (Chart3DPointSeries)InnerList[i];}
		}
		/// <summary>
		/// No doc.
		/// </summary>
		public int IndexOf(Chart3DPointSeries series)
		{
			return this.List.IndexOf(series);
		}
		/// <summary>
		/// No doc.
		/// </summary>
		public int Add(Chart3DPointSeries series)
		{
			int index = this.List.Add(series);
			SeriesResolveLabel(series, index);
			return index;
		}

		/// <summary>
		/// No doc.
		/// </summary>
		public void Insert(int index, Chart3DPointSeries series)
		{
			this.List.Insert(index, series);
			SeriesResolveLabel(series, index);
		}

		/// <summary>
		/// No doc.
		/// </summary>
		public bool Contains(Chart3DPointSeries series)
		{
			return this.List.Contains(series);
		}

		/// <summary>
		/// No doc.
		/// </summary>
		public void CopyTo(Chart3DPointSeries[] array, int index)
		{
			((ICollection)this.List).CopyTo(array, index);
		}

		/// <summary>
		/// No doc.
		/// </summary>
		public void Remove(Chart3DPointSeries series)
		{
			this.List.Remove(series);
		}


		private string SeriesFreeLabel()
		{
			// Tries "series 0", "series 1" and so on, returning the first label no series carries;
			// used stays true only when no match was found. Example: with "series 0" and "series
			// 1" taken, the result is "series 2". The search stops at 32767 even if that label is
			// taken.
			int i = 0;
			string label;
			while(true)
			{
				label = "series " + i.ToString();
				bool used = true;
				for(int j = 0; j < Count; j++)
				{
					if(this[j] != null && this[j].Label == label)
					{
						used = false;
						break;
					}
				}
				if(used || i >= 32767)
					break;
				i++;
			}
			return label;
		}

		private void SeriesResolveLabel(Chart3DPointSeries series, int index)
		{
			// Only an empty label is replaced, so explicit labels survive insertion; the index
			// argument is not used.
			if(series.label.Length == 0)
				series.label = SeriesFreeLabel();
		}

		#region Inside collection
		/// <summary>
		/// No doc.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			Chart3DPointSeries series = null;
			if(value is Chart3DPointSeries)
			{
				series = (Chart3DPointSeries) value;
				// Attaching before the item enters the list lets notifications raised during
				// insertion reach the owner.
				series.owner = dataSet;
			}
			SeriesResolveLabel(series, index);
			base.OnInsert(index, value);
		}

		/// <summary>
		/// No doc.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			// InsertSeries raises suppressNotify because it has already placed the new points in
			// PointArray itself; otherwise the whole cache is rebuilt from the series.
			if(dataSet != null && !dataSet.suppressNotify)
			{
				dataSet.RebuildPointCache();
				dataSet.NotifyChanges();
			}
		}

		/// <summary>
		/// No doc.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			Chart3DPointSeries series = null;
			if(value is Chart3DPointSeries)
			{
				series = (Chart3DPointSeries) value;
				// Once detached, the removed series stops notifying the data set and its
				// SeriesIndex returns -1.
				series.owner = null;
			}
			base.OnRemove(index, value);
		}

		/// <summary>
		/// No doc.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if(dataSet != null && !dataSet.suppressNotify)
			{
				// The rebuild drops the removed series' points and renumbers the offsets and
				// tie-break indices of the remaining series.
				dataSet.RebuildPointCache();
				dataSet.NotifyChanges();
			}
		}
		#endregion inside collection

		/// <summary>
		/// Back-reference set by the data set's constructor; while it is null, inserts and removals
		/// cause no rebuild.
		/// </summary>
		internal Chart3DDataSetPoint dataSet;

		/// <summary>
		/// Collection editor for point series.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public class Editor : DorviRoBase.c1CollectionEditor
		{
			/// <summary>
			/// No doc.
			/// </summary>
			public Editor(Type type) : base(type)
			{
			}

			/// <summary>
			/// No doc.
			/// </summary>
			protected override void OnEditObjectChanged(object value)
			{
				if(value != null && value is Chart3DPointSeriesCollection)
				{
					Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
					if(coll.dataSet != null)
					{
						// After a designer edit, the owner's cache is rebuilt so added, removed or
						// reordered series are drawn.
						coll.dataSet.RebuildPointCache();
						coll.dataSet.NotifyChanges();
					}
				}
			}

			/// <summary>
			/// No doc.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if(value is Chart3DPointSeriesCollection)
				{
					Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
					// Gives the editor the chart control of the data set's owner chart before the
					// base editor opens.
					m_chart = coll.dataSet.OwnerChart.ChartControl;
				}
				return base.EditValue(context, provider, value);
			}

			/// <summary>
			/// No doc.
			/// </summary>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance(inst);
				if(inst is Chart3DPointSeries)
				{
					Chart3DPointSeries series = (Chart3DPointSeries)inst;
					// Clearing the label lets SeriesResolveLabel give a fresh default if this
					// series is inserted again.
					series.label = "";
				}
			}
		}
	}
}
