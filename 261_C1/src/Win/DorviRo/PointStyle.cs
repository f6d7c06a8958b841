using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Args for <see cref="PointStyle.Select"/> event. Provide access to <see cref="SeriesIndex"/> and
	/// <see cref="PointIndex"/> properties and allow to select specific <see cref="PointStyle"/> from
	/// <see cref="PointStylesCollection"/>.
	/// </summary>
	/// <remarks>
	/// This class cannot be inherited from. You cannot create instance of this class. It is automatically
	/// created by <see cref="PointStylesCollection"/> collection when it is necessery to get PointStyle that
	/// has to be used to draw point.
	/// </remarks>
	public class PointStyleSelectEventArgs:EventArgs
	{
		private int seriesIndex=0;

		private int pointIndex=0;

		private bool selected=false;

		internal PointStyleSelectEventArgs(int seriesIndex,int pointIndex)
		{
			this.seriesIndex=seriesIndex;
			this.pointIndex=pointIndex;
		}

		/// <summary>
		/// Index of data series.
		/// </summary>
		public int SeriesIndex
		{
			get
			{
				return seriesIndex;
			}
		}

		/// <summary>
		/// Index of data point inside data series based on <see cref="SeriesIndex"/>.
		/// </summary>
		public int PointIndex
		{
			get
			{
				return pointIndex;
			}
		}

		/// <summary>
		/// If set to <c>true</c> - point style is choosen and returned to drawing engine.
		/// </summary>
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected=value;
			}
		}
	}

	/// <summary>
	/// Encapsulates the stylistic elements of a plot element in a specified chart.
	/// </summary>
	public class PointStyle:iNotifyChanges, ChartSeriesItem, ICloneable
	{
		/// <summary>
		/// Cloning object.
		/// </summary>
		/// <returns>New <see cref="PointStyle"/> instance.</returns>
		object ICloneable.Clone()
		{
			// Line and symbol styles are cloned and reattached to the clone; the fill settings are
			// copied into the clone's own fill. Select handlers are not copied.
			PointStyle clone=new PointStyle();

			clone.legendEntry=legendEntry;

			if(lineStyle!=null)
			{
				clone.lineStyle=(ChartLineStyle)((ICloneable)lineStyle).Clone();
				clone.lineStyle.a(clone);
			}

			clone.offset=offset;

			clone.pointIndex=pointIndex;

			clone.selection=selection;

			clone.seriesIndex=seriesIndex;

			if(symbolStyle!=null)
			{
				clone.symbolStyle=(ChartSymbolStyle)((ICloneable)symbolStyle).Clone();
				clone.symbolStyle.a(clone);
			}

			if(fillStyle!=null)
			{
				clone.fillStyle.CopyFrom(fillStyle);
			}

			clone.label=label;

			return clone;
		}

        /// <summary>
        /// True when at least one Select handler is attached; the owning collection counts such
        /// styles in wiredCount.
        /// </summary>
        internal bool _iswired
        {
            get { return selectHandler != null; }
        }

		private PointStyleSelectEventHandler selectHandler=null;

		/// <summary>
		/// Occurs when the point style has to decide whether it applies to a data point
		/// (used with <see cref="PointStyleSelectionEnum.Custom"/> selection).
		/// </summary>
		public event PointStyleSelectEventHandler Select
		{
			// The owner's wiredCount goes up on every added handler, not only on the first one,
			// and down on every removal.
			add
			{
				_select+=value;
				if (owner!=null)
                    owner.wiredCount++;
				NotifyChanges();
			}
			remove
			{
				_select-=value;
				if (owner!=null)
					owner.wiredCount--;
				NotifyChanges();

			}
		}
		/// <summary>
		/// Handlers are combined with a compare-exchange loop so concurrent add or remove calls do
		/// not lose each other's changes.
		/// </summary>
		private event PointStyleSelectEventHandler _select
		{
			add
			{
				PointStyleSelectEventHandler current=selectHandler;

				PointStyleSelectEventHandler previous;

				do
				{
					previous=current;

					PointStyleSelectEventHandler combined=(PointStyleSelectEventHandler)Delegate.Combine(previous,value);

					// The loop repeats until no other thread replaced the delegate between the
					// read and the exchange.
					current=System.Threading.Interlocked.CompareExchange<PointStyleSelectEventHandler>(ref selectHandler ,combined,previous);
				}
				while (current!=previous);

			}

			remove
			{
				PointStyleSelectEventHandler current=selectHandler;

				PointStyleSelectEventHandler previous;

				do
				{
					previous=current;

					PointStyleSelectEventHandler reduced=(PointStyleSelectEventHandler)Delegate.Remove( previous, value );

					current=System.Threading.Interlocked.CompareExchange<PointStyleSelectEventHandler>(ref selectHandler ,reduced,previous);
				}
				while (current!=previous);

			}
		}
		

		/// <summary>
		/// Gets or sets the fill style.
		/// </summary>
		[Category("Appearance")]
		[C1Description("Gets or sets the fill style.")]
		public FillStyle FillStyle
		{
			get { return fillStyle; }
			set
			{
				if (fillStyle!=value)
				{
					fillStyle=value;

					if (fillStyle!=null)
					{
						fillStyle.parent=this;
					}
					NotifyChanges();
				}
			}
		}

		private PointStylesCollection owner=null;

		internal PointStylesCollection PointStyles
		{
			get {return owner;}
			set {owner=value;}
		}

		private int seriesIndex;

		private int pointIndex;

		private int offset;

		private PointStyleSelectionEnum selection;

		private bool legendEntry=false;

		/// <summary>
		/// Gives the default line style no pattern and parents all three sub-styles to this
		/// instance so their changes reach NotifyChanges.
		/// </summary>
		private void InitializeDefaults()
		{
			symbolStyle.Color=SystemColors.ControlText;
			symbolStyle.Shape=SymbolShapeEnum.Dot;
			symbolStyle.a(this);

			lineStyle.Color=SystemColors.ControlText;
			lineStyle.g=LinePatternEnum.None;
			lineStyle.Pattern=LinePatternEnum.None;
			lineStyle.a(this);

			fillStyle.parent=this;
		}

		private ChartSymbolStyle symbolStyle=new ChartSymbolStyle();

		private ChartLineStyle lineStyle=new ChartLineStyle();

		private string label="";

		private bool notifyEnabled=true;

		private FillStyle fillStyle=new FillStyle();

		/// <summary>
		/// Creates new class instance almost empty.
		/// </summary>
		public PointStyle()
		{
			InitializeDefaults();
		}


		/// <summary>
		/// Creates new class instance and assign particular <see cref="SeriesIndex"/> and 
		/// <see cref="PointIndex"/> properties.
		/// </summary>
		/// <param name="seriesIndex"></param>
		/// <param name="pointIndex"></param>
		public PointStyle(int seriesIndex,int pointIndex)
		{
			InitializeDefaults();

			this.seriesIndex=seriesIndex;
			this.pointIndex=pointIndex;
		}

		/// <summary>
		/// Index of data series associated with the point style.
		/// </summary>
		[TypeConverter(typeof(SeriesIndexConverter))]
		[C1Description("Gets or sets the index of data series associated with the point style.")]
		[DefaultValue(0)]
		public int SeriesIndex
		{
			get {return seriesIndex;}
			set 
			{
					if (seriesIndex!=value)
					{
						seriesIndex=value;
						NotifyChanges();
					}
			}
		}

		/// <summary>
		/// Count of available series.
		/// </summary>
		internal int SeriesIndexCount
		{
			get
			{
				// Requires the style to be in a collection that has ChartData; otherwise
				// PointStyles is null and this throws.
				return PointStyles.ChartData.SeriesList.Count;
			}
		}

		/// <summary>
		/// Index of data point inside data series of <see cref="SeriesIndex"/>.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("Gets or sets the index of data point associated with the point style.")]
		[TypeConverter(typeof(SeriesIndexConverter))]
		public int PointIndex
		{
			get {return pointIndex;}
			set 
			{
				if (pointIndex!=value)
				{
					pointIndex=value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Read only. Count of available points inside data series of <see cref="SeriesIndex"/>.
		/// </summary>
		internal int PointIndexCount
		{
			get
			{
				ChartDataSeriesCollection list=PointStyles.ChartData.SeriesList;
				// An out-of-range series index yields 0 points instead of throwing.
				if (SeriesIndex>=0 && SeriesIndex<list.Count)
				{
					return list[SeriesIndex].Length;
				}
				return 0;
			}
		}

		/// <summary>
		/// Gets or sets the symbol style.
		/// </summary>
		[C1Description("Gets or sets the symbol style.")]
		[Category("Appearance")]
		public ChartSymbolStyle SymbolStyle
		{
			get {return symbolStyle;}
			set 
			{
				if (symbolStyle!=value)
				{
					symbolStyle=value;
					if (symbolStyle!=null)
					{
						symbolStyle.a(this);
					}
					NotifyChanges();
				}				
			}
		}

		/// <summary>
		/// Gets or sets the line style.
		/// </summary>
		[C1Description("Gets or sets the line style.")]
		[Category("Appearance")]
		public ChartLineStyle LineStyle
		{
			get {return lineStyle;}
			set 
			{
				if (lineStyle!=value)
				{
					lineStyle=value;
					if (lineStyle!=null)
					{
						lineStyle.j=false;
						lineStyle.a(this);
					}
					NotifyChanges();
				}				
			}
		}

		/// <summary>
		/// Gets or sets the offset for appropriate charts.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		[C1Description("Gets or sets the offset for appropriate charts.")]
		public int Offset
		{
			get {return offset;}
			set 
			{
				if (offset!=value)
				{
					offset=value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the selection method for getting <see cref="PointStyle"/>.
		/// </summary>
		/// <seealso cref="PointStyleSelectionEnum"/>
		[C1Description("Gets or sets the selection method for the point style.")]
		[DefaultValue(PointStyleSelectionEnum.Index)]
		public PointStyleSelectionEnum Selection
		{
			get {return selection;}
			set
			{
				if (selection!=value)
				{
					selection=value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Set to <c>true</c> if you want to appear point style in legend. <c>false</c> - to disappear.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("Gets or sets whether the point style appears in the legend.")]
		[Category("Appearance")]
		public bool LegendEntry
		{
			get {return legendEntry;}
			set
			{
				if (legendEntry!=value)
				{
					legendEntry=value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Text in the point style label.
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[C1Description("Gets or sets the point style label.")]
		public string Label
		{
			get {return label;}
			set
			{
				if (label!=value)
				{
					label=value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Called automatically when property is changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Nothing is reported while the style is outside a collection, or while a Select
			// handler is being raised.
			if (owner!=null && notifyEnabled)
			{
				owner.NotifyChartChanged();
			}
		}

		/// <summary>
		/// Draws the symbol of the <see cref="PointStyle"/> object.
		/// </summary>
		/// <param name="graphics">Graphic context for drawing.</param>
		/// <param name="location">Location of item.</param>
		internal void DrawSymbol(Graphics graphics,PointF location)
		{
			// A fresh renderer is built and released for every symbol drawn.
			DorviRoBase.SymbolRenderer renderer=new DorviRoBase.SymbolRenderer((DorviRoBase.SymbolShape)SymbolStyle.Shape,SymbolStyle.Color,SymbolStyle.Size,null);
			if (!SymbolStyle.OutlineColor.IsEmpty)
			{
				renderer.a(SymbolStyle.OutlineColor);
				renderer.a(SymbolStyle.OutlineWidth);
			}

			renderer.b(graphics,location);
			renderer.g();
		}


		internal ChartDataSeries DataSeries
		{
			get
			{
				if (SeriesIndex>=0 && SeriesIndex<PointStyles.ChartData.SeriesList.Count)
				{
					return PointStyles.ChartData[SeriesIndex];
				}
				return null;
			}
		}

		/// <summary>
		/// Raises the <see cref="Select"/> event.
		/// </summary>
		/// <param name="args">Object <see cref="PointStyleSelectEventArgs"/>.</param>
		internal void RaiseSelect(PointStyleSelectEventArgs args)
		{
			if(selectHandler!=null)
			{
				selectHandler(this,args);
			}
		}

		/// <summary>
		/// Asks the <see cref="Select"/> handlers whether the point style applies to the given point.
		/// </summary>
		/// <param name="seriesIndex">Series index.</param>
		/// <param name="pointIndex">Point index.</param>
		/// <returns><c>true</c> if the point style is selected.</returns>
		internal bool TrySelect(int seriesIndex,int pointIndex)
		{
			PointStyleSelectEventArgs args=new PointStyleSelectEventArgs(seriesIndex,pointIndex);
			// Notification is turned off while handlers run so that property changes made by a
			// handler do not trigger a chart change.
			notifyEnabled=false;
			RaiseSelect(args);
			notifyEnabled=true;
			return args.Selected;
		}
	}

	/// <summary>
	/// Stores the collection of <see cref="PointStyle"/> instances.
	/// </summary>
	[Editor(typeof(PointStylesCollectionEditor), typeof (UITypeEditor))]
	public class PointStylesCollection : CollectionBase
	{
		private ChartData chartData;

		internal int wiredCount;

		/// <summary>
		/// Get or set client <see cref="ChartData"/> object.
		/// </summary>
		internal ChartData ChartData
		{
			get {return chartData;}
			set {chartData=value;}
		}

		/// <summary>
		/// Gets the specified <see cref="PointStyle"/> from the collection by numeric index.
		/// </summary>
		[C1Description("Gets the specified PointStyle from the collection by numeric index.")]
		public PointStyle this[int i]
		{
			get {return (PointStyle)List[i];}
		}

		/// <summary>
		/// Adds a <see cref="PointStyle"/> to the collection.
		/// </summary>
		public int Add(PointStyle ps)
		{
			// Styles added with handlers already attached are counted here; AddNewPointStyle never
			// needs to count since a new style has none.
			if (ps._iswired)
			{
				wiredCount++;
			}
			return List.Add(ps);
		}

		/// <summary>
		/// Creates a new <see cref="PointStyle"/> and adds it to the collection.
		/// </summary>
		public PointStyle AddNewPointStyle()
		{
			PointStyle ps=new PointStyle();
			List.Add(ps);
			return ps;
		}

		/// <summary>
		/// Inserts a <see cref="PointStyle"/> at the specified index.
		/// </summary>
		public void Insert(int index,PointStyle ps)
		{
			if (ps._iswired)
			{
				wiredCount++;
			}
			List.Insert(index,ps);
		}

		/// <summary>
		/// Removes a <see cref="PointStyle"/> from the collection.
		/// </summary>
		public void Remove(PointStyle ps)
		{
			List.Remove(ps);
		}

		/// <summary>
		/// Determines whether the collection contains the <see cref="PointStyle"/>.
		/// </summary>
		public bool Contains(PointStyle ps)
		{
			return List.Contains(ps);
		}

		/// <summary>
		/// Copies the collection to an array.
		/// </summary>
		public void CopyTo(PointStyle[] array,int index)
		{
			List.CopyTo(array,index);
		}

		/// <summary>
		/// Returns the index of the <see cref="PointStyle"/>.
		/// </summary>
		public int IndexOf(PointStyle ps)
		{
			return List.IndexOf(ps);
		}

		/// <summary>
		/// Sets the owner before the item is stored, so the style's later notifications reach this
		/// collection.
		/// </summary>
		protected override void OnInsert(int index,object value)
		{
			PointStyle ps=value as PointStyle;
			if (ps!=null)
			{
				ps.PointStyles=this;
			}
			base.OnInsert(index,value);
			NotifyChartChanged();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Clearing drops every style at once, so the count of wired styles resets to zero.
			wiredCount=0;
			NotifyChartChanged();
		}

		protected override void OnRemove(int index,object value)
		{
			// Only styles with handlers were counted, so only they decrease the counter.
			if (((PointStyle)value)._iswired)
			{
				wiredCount--;
			}
		}

		protected override void OnRemoveComplete(int index,object value)
		{
			base.OnRemoveComplete(index,value);
			NotifyChartChanged();
		}

		internal void NotifyChartChanged()
		{
			if (chartData!=null && notifyEnabled)
			{
				chartData.NotifyChanges();
			}
		}

		internal PointStyle GetActiveSeriesStyle(int seriesIndex)
		{
			if (chartData!=null && chartData.j!=null && chartData.j.Enabled)
			{
				PointStyle active=chartData.j.PointStyleActive;
				if (chartData.j.PlotElement==PlotElementEnum.Series && active.SeriesIndex==seriesIndex)
				{
					return active;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses MinValue and MaxValue as "not computed" markers; the next MaxY or MinY read rescans
		/// the series.
		/// </summary>
		private void ResetRangeCache()
		{
			maxYCache=Double.MinValue;

			minYCache=Double.MaxValue;
		}

		private double MaxY
		{
			get
			{
				// Excluded and hidden series do not count towards the data-wide Y range, and hole
				// values are skipped. If every value is skipped the marker is returned.
				if (maxYCache==Double.MinValue && chartData!=null)
				{	
					foreach(ChartDataSeries cds in chartData.SeriesList)
					{
						if (cds.Display==SeriesDisplayEnum.Exclude)
							continue;

						if (cds.Display==SeriesDisplayEnum.Hide)
							continue;

						double value=cds.cacheMaxY;

						if (!chartData.IsHole(value) && value>maxYCache)
						{
							maxYCache=value;
						}
					}
				}
				return maxYCache;
			}
		}

		private double MinY
		{
			get
			{
				if(minYCache==Double.MaxValue && chartData!=null)
				{
					foreach(ChartDataSeries cds in chartData.SeriesList)
					{
						if (cds.Display==SeriesDisplayEnum.Exclude)
							continue;

						if (cds.Display==SeriesDisplayEnum.Hide)
							continue;

						double value=cds.cacheMinY;

						if(!chartData.IsHole(value) && value<minYCache)
						{
							minYCache=value;
						}
					}
				}
				return minYCache;
			}
		}

		/// <summary>
		/// An enabled active style from chartData.j wins first: matched by series and point for
		/// point elements, by series alone otherwise.
		/// </summary>
		internal PointStyle FindPointStyle(int seriesIndex,int pointIndex)
		{
			if (chartData!=null && chartData.j!=null && chartData.j.Enabled)
			{
				PointStyle active=chartData.j.PointStyleActive;
				if (chartData.j.PlotElement==PlotElementEnum.Points)
				{
					if (active.SeriesIndex==seriesIndex && active.PointIndex==pointIndex)
					{
						return active;
					}
				}
				else if (active.SeriesIndex==seriesIndex)
				{
					return active;
				}
			}

			// notifyEnabled is forced on first so a Select handler that threw earlier cannot leave
			// change notification off.
			notifyEnabled=true;
			if (Count>0)
			{
				// An out-of-range series index matches no style, so the chart data lookups below
				// never go past the list.
				if (seriesIndex<0 || (chartData!=null && seriesIndex>=chartData.SeriesList.Count))
				{
					return null;
				}

				// The Y range cache is cleared on each lookup so MaxY and MinY reflect the current
				// data.
				ResetRangeCache();

				// Styles are tried in collection order and the first match wins, so an earlier
				// style hides later ones for the same point.
				for (int i=0;i<Count;i++)
				{
					PointStyle ps=this[i];
					switch (ps.Selection)
					{
						case PointStyleSelectionEnum.Custom:
							PointStyleSelectEventArgs args=new PointStyleSelectEventArgs(seriesIndex,pointIndex);
							notifyEnabled=false;
							ps.RaiseSelect(args);
							notifyEnabled=true;
							if (args.Selected)
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.Index:
							if (ps.SeriesIndex==seriesIndex && ps.PointIndex==pointIndex)
							{
								return ps;
							}
							break;
						// Data-wide matches ignore the style's own SeriesIndex and apply to any
						// series holding the extreme value; the Series cases also require the
						// series index to match.
						case PointStyleSelectionEnum.DataMaxX:
							if (MatchesValue(seriesIndex,pointIndex,chartData.MaxX,0))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.DataMinX:
							if (MatchesValue(seriesIndex,pointIndex,chartData.MinX,0))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.DataMaxY:
							if (MatchesValue(seriesIndex,pointIndex,MaxY,1))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.DataMinY:
							if (MatchesValue(seriesIndex,pointIndex,MinY,1))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.SeriesMaxX:
							if (seriesIndex==ps.SeriesIndex && MatchesValue(seriesIndex,pointIndex,chartData[seriesIndex].cacheMaxX,0))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.SeriesMinX:
							if (seriesIndex==ps.SeriesIndex && MatchesValue(seriesIndex,pointIndex,chartData[seriesIndex].cacheMinX,0))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.SeriesMaxY:
							if (seriesIndex==ps.SeriesIndex && MatchesValue(seriesIndex,pointIndex,chartData[seriesIndex].cacheMaxY,1))
							{
								return ps;
							}
							break;
						case PointStyleSelectionEnum.SeriesMinY:
							if (seriesIndex==ps.SeriesIndex && MatchesValue(seriesIndex,pointIndex,chartData[seriesIndex].cacheMinY,1))
							{
								return ps;
							}
							break;
					}
				}
			}
			return null;
		}

		internal bool MatchesValue(int seriesIndex,int pointIndex,double value,int coordinate)
		{
			ChartDataSeries series=chartData[seriesIndex];
			// The index is checked against the X count; a point beyond the data returns false.
			if (pointIndex>=0 && pointIndex<series.X.Count)
			{
				// Exact double equality is used, so a point matches only if it holds exactly the
				// cached extreme.
				if (Convert.ToDouble(coordinate==0?series.X[pointIndex]:series.Y[pointIndex])==value)
				{
					return true;
				}
			}
			return false;
		}

		internal int GetMaxOffset()
		{
			int max=0;
			for (int i=0;i<Count;i++)
			{
				PointStyle ps=this[i];
				if (ps.Offset>max)
				{
					max=ps.Offset;
				}
			}
			return max;
		}

		/// <summary>
		/// Returns null when the collection is empty or the series index is out of range, and an
		/// empty array when nothing matches.
		/// </summary>
		internal PointStyle[] GetLinedPointStyles(int seriesIndex,int firstPoint,int lastPoint)
		{
			PointStyle[] result=null;
			if (Count>0)
			{
				if (seriesIndex<0 || (chartData!=null && seriesIndex>=chartData.SeriesList.Count))
				{
					return null;
				}

				ArrayList list=new ArrayList();
				for (int i=0;i<Count;i++)
				{
					PointStyle ps=this[i];
					if (ps.Selection==PointStyleSelectionEnum.Index)
					{
						if (ps.SeriesIndex==seriesIndex && ps.PointIndex>=firstPoint && ps.PointIndex<=lastPoint && ps.LineStyle.Pattern!=LinePatternEnum.None)
						{
							list.Add(ps);
						}
					}
					else if (ps.Selection==PointStyleSelectionEnum.Custom && ps.LineStyle.Pattern!=LinePatternEnum.None)
					{
						list.Add(ps);
					}
				}
				result=(PointStyle[])list.ToArray(typeof(PointStyle));
			}
			return result;
		}

		private bool notifyEnabled=true;

		private double maxYCache=Double.MinValue;

		private double minYCache=Double.MaxValue;

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public PointStylesCollection()
		{
		}
	}
}
