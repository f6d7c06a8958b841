using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents a style for a point in the chart.
	/// </summary>
	public class PointStyle : iNotifyChanges, ILabeled, ICloneable
	{
		#region precalculated data

		private PointStylesCollection m_pstyles = null;

		internal bool _iswired
		{
			get
			{
				return (this.m_select != null);
			}
		}

		#endregion

		#region form properties

		/// <summary>
		/// Returns a copy of this PointStyle.
		/// </summary>
		/// <returns>A copy of this PointStyle.
		/// </returns>
		object ICloneable.Clone()
		{
			// The symbol and line styles are cloned and repointed at the copy, so edits to the
			// copy notify the copy and not this instance. Select handlers and the owning
			// collection are not copied, so the copy starts detached and unwired.
			PointStyle ps = new PointStyle();

			ps.m_label = this.m_label;

			if(m_SymbolStyle != null)
			{
				ps.m_SymbolStyle = (ChartSymbolStyle)(((ICloneable)(this.m_SymbolStyle)).Clone());
				ps.m_SymbolStyle.setNotifyChanges(ps);
			}

			ps.m_offset = this.m_offset;

			if(m_LineStyle != null)
			{
				ps.m_LineStyle = (ChartLineStyle)(((ICloneable)(this.m_LineStyle)).Clone());
				ps.m_LineStyle.SetChangeListener(ps);
			}

			ps.m_Style = this.m_Style;
			ps.m_Legend = this.m_Legend;

			ps.m_pointIndex = this.m_pointIndex;
			ps.m_seriesIndex = this.m_seriesIndex;

			if(m_fillStyle != null)
				ps.m_fillStyle.CopyFrom(this.m_fillStyle);

			return ps;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PointStyle"/> class. 
		/// </summary>
		public PointStyle()
		{
			InitStyle();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PointStyle"/> class. 
		/// </summary>
		/// <param name="seriesIndex">Data series index for this style will be applied.</param>
		/// <param name="pointIndex">Data point index for this style will be applied.</param>
		public PointStyle(int seriesIndex, int pointIndex)
		{
			InitStyle();
			this.m_seriesIndex = seriesIndex;
			this.m_pointIndex = pointIndex;
		}

		/// <summary>
		/// Gets or sets the fill style.
		/// </summary>
		[Localized("Gets or sets the fill style.")]
		[C1Category("Appearance")]
		public FillStyle FillStyle
		{
			get { return m_fillStyle; }
			set
			{
				if(m_fillStyle != value)
				{
					m_fillStyle = value;
					if(m_fillStyle != null)
						m_fillStyle.changeNotifier = this;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Occurs when a point style with custom selection is checked for a data point.
		/// </summary>
		public event PointStyleSelectEventHandler Select
		{
			// wiredCount only moves here while the style is in a collection; Add and Insert count
			// a style that already has handlers, and OnRemove subtracts it again, so the count
			// tracks styles in the collection with at least one handler.
			add
			{
				m_select = (PointStyleSelectEventHandler)System.Delegate.Combine(m_select, value);
				if(this.m_pstyles != null)
					this.m_pstyles.wiredCount++;
				NotifyChanges();
			}
			remove
			{
				m_select = (PointStyleSelectEventHandler)System.Delegate.Remove(m_select, value);
				if(this.m_pstyles != null)
					this.m_pstyles.wiredCount--;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Series associated to PointStyle.
		/// </summary>
		[TypeConverter(typeof(SeriesIndexConverter))]
		[DefaultValue(0)]
		[Localized("Gets or sets the index of data series associated with the point style.")]
		public int SeriesIndex
		{
			get 
			{ 
				return m_seriesIndex; 
			}
			set 
			{
				if(m_seriesIndex != value)
				{
					m_seriesIndex = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets number of series in attached to ChartStyle PointStyles collection.
		/// </summary>
		internal int SeriesIndexCount
		{
			get
			{
				// Needs the style to be in a collection whose ChartData is set.
				return PointStyles.ChartData.SeriesList.Count;
			}
		}

		/// <summary>
		/// Point associated to PointStyle.
		/// </summary>
		[TypeConverter(typeof(SeriesIndexConverter))]
		[DefaultValue(0)]
		[Localized("Gets or sets the index of data point associated with the point style.")]
		public int PointIndex
		{
			get 
			{ 
				return m_pointIndex; 
			}
			set 
			{
				if(m_pointIndex != value)
				{
					m_pointIndex = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets number of points in currently selected series.
		/// </summary>
		internal int PointIndexCount
		{
			get
			{
				// Returns 0 when SeriesIndex is outside the series list, so an editor sees no
				// points for an invalid series.
				ChartDataSeriesCollection series = PointStyles.ChartData.SeriesList;
				if(SeriesIndex >= 0 && SeriesIndex < series.Count)
					return series[SeriesIndex].Length;
				return 0;
			}
		}

		/// <summary>
		/// Gets or sets the symbol style.
		/// </summary>
		[Localized("Gets or sets the symbol style.")]
		[C1Category("Appearance")]
		public ChartSymbolStyle SymbolStyle
		{
			get 
			{
				return m_SymbolStyle;
			}
			set 
			{
				if(m_SymbolStyle != value)
				{ 
					m_SymbolStyle = value;
					if(m_SymbolStyle != null)
						m_SymbolStyle.setNotifyChanges(this);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the line style.
		/// </summary>
		[Localized("Gets or sets the line style.")]
		[C1Category("Appearance")]
		public ChartLineStyle LineStyle
		{
			get 
			{
				return m_LineStyle;
			}
			set 
			{
				if(m_LineStyle != value)
				{
					m_LineStyle = value;
					if(m_LineStyle != null)
						m_LineStyle.SetChangeListener(this);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the offset for appropriate charts.
		/// </summary>
		[Localized("Gets or sets the offset for appropriate charts.")]
		[DefaultValue(0)]
		[C1Category("Appearance")]
		public int Offset
		{
			get 
			{
				return m_offset;
			}
			set 
			{
				if(m_offset != value)
				{ 
					m_offset = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Sets the style selection.
		/// </summary>
		[DefaultValue(PointStyleSelectionEnum.Index)]
		[Localized("Gets or sets the selection method for the point style.")]
		public PointStyleSelectionEnum Selection
		{
			get 
			{
				return m_Style;
			}
			set 
			{
				if(m_Style != value)
				{
					m_Style = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether style entry appears in legend.
		/// </summary>
		[DefaultValue(false)]
		[Localized("Gets or sets whether the point style appears in the legend.")]
		[C1Category("Appearance")]
		public bool LegendEntry
		{
			get 
			{
				return m_Legend;
			}
			set 
			{
				if(m_Legend != value)
				{ 
					m_Legend = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// If LegendEntry is True then the name necessary for legend will be generated based on point style information or Label property
		/// </summary>
		[C1Category("Appearance")]
		[Localized("Gets or sets the point style label.")]
		[DefaultValue("")]
		public string Label
		{
			get 
			{
				return m_label;
			}
			set 
			{
				if(m_label != value)
				{ 
					m_label = value; 
					NotifyChanges();
				}
			}
		}

		#endregion

		#region internal properties

		/// <summary>
		/// Forces the changes of the PointStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void NotifyChanges()
		{
			// Changes are passed on only while the style is in a collection and not inside its own
			// Select handler.
			if(m_pstyles != null && m_changeOn)
				m_pstyles.NotifyChartChanged();
		}

		/// <summary>
		/// Runs before the style belongs to a collection, so setting the defaults here raises no
		/// chart notification. SetNotifier and changeNotifier route later edits of the sub-styles
		/// through this style.
		/// </summary>
		private void InitStyle()
		{
			// default symbol style
			this.m_SymbolStyle.Color = SystemColors.ControlText;
			this.m_SymbolStyle.Shape = SymbolShapeEnum.Dot;
			this.m_SymbolStyle.setNotifyChanges(this);
			// default line style
			this.m_LineStyle.Color = SystemColors.ControlText;
			this.m_LineStyle.linePattern = LinePatternEnum.Solid;
			this.m_LineStyle.Pattern = LinePatternEnum.Solid;
			this.m_LineStyle.SetChangeListener(this);
			m_fillStyle.changeNotifier = this;
		}

		#endregion

		#region paint style

		/// <summary>
		/// Paints only one symbol in specified point.
		/// </summary>
		/// <param name="gr">Graphics to draw to.</param>
		/// <param name="pos">Point where symbol will be drawn.</param>
		internal void Draw(Graphics gr, PointF pos)
		{
			SymbolRenderer smb = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)SymbolStyle.Shape, 
				SymbolStyle.Color, SymbolStyle.Size, null);
			// An outline is drawn only when an outline color is set; otherwise the symbol is drawn
			// without a border.
			if(!SymbolStyle.OutlineColor.IsEmpty)
			{
				smb.BorderColor(SymbolStyle.OutlineColor);
				smb.BorderWidth(SymbolStyle.OutlineWidth);
			}
			smb.Render(gr, pos);
			// The renderer is created for each call, and its resources are released right after
			// the single symbol is drawn.
			smb.ReleaseResources();
		}
		#endregion

		#region internal properties

		internal ChartDataSeries DataSeries
		{
			get
			{
				if(SeriesIndex >= 0 && SeriesIndex < PointStyles.ChartData.SeriesList.Count)
					return PointStyles.ChartData[SeriesIndex];
				return null;
			}
		}
		#endregion

		#region events

		#region Select Event

		// Wraps event invocations for PointStyleSelect event.
		internal void RaiseSelect(PointStyleSelectEventArgs e)
		{
			if(m_select != null)
				m_select(this, e);
		}

		#endregion

		#endregion

		#region internal

		private event PointStyleSelectEventHandler m_select = null;

		/// <summary>
		/// Handler code may set properties on this style; m_changeOn is cleared while it runs so
		/// those changes do not call NotifyChartChanged and redraw the chart from inside a
		/// selection check.
		/// </summary>
		internal bool SelectAt(int seriesIndex, int pointIndex)
		{
			PointStyleSelectEventArgs e = new PointStyleSelectEventArgs(seriesIndex, pointIndex);
			this.m_changeOn = false;
			this.RaiseSelect(e);
			this.m_changeOn = true;
			return e.Selected;
		}

		private ChartSymbolStyle m_SymbolStyle = new ChartSymbolStyle();
		private ChartLineStyle m_LineStyle = new ChartLineStyle();
		private int m_offset = 0;
		private int m_seriesIndex = 0;
		private int m_pointIndex = 0;
		private PointStyleSelectionEnum m_Style = PointStyleSelectionEnum.Index;
		private string m_label = "";
		private bool m_changeOn = true;
		private bool m_Legend = false;

		#endregion

		private FillStyle m_fillStyle = new FillStyle();

		internal PointStylesCollection PointStyles
		{
			get
			{
				return this.m_pstyles;
			}
			set
			{
				this.m_pstyles = value;
			}
		}
	}

	/// <summary>
	/// Class used for maintaining collection of PointStyle objects.
	/// </summary>
	[Editor(typeof(PointStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class PointStylesCollection : System.Collections.CollectionBase
	{
		private ChartData m_cdata;
		internal ChartData ChartData
		{
			get
			{
				return m_cdata;
			}
			set
			{
				m_cdata = value;
			}
		}

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PointStylesCollection"/> class. 
		/// </summary>
		public PointStylesCollection() : base()
		{

		}

		#endregion

		#region collection members

		/// <summary>
		/// Gets the specified PointStyle from the collection by numeric index.
		/// </summary>
		[Localized("Gets the specified PointStyle from the collection by numeric index.")]
		public PointStyle this[int i]
		{
			get
			{
				return (PointStyle)List[i];
			}
		}

		/// <summary>
		/// Adds a PointStyle to the collection.
		/// </summary>
		public int Add(PointStyle ps)
		{
			if(ps._iswired)
				wiredCount++;
			return List.Add(ps);
		}

		/// <summary>
		/// Creates a new PointStyle and adds it to the collection.
		/// </summary>
		public PointStyle AddNewPointStyle()
		{
			PointStyle ps = new PointStyle();
			List.Add(ps);
			return ps;
		}

		/// <summary>
		/// Inserts a PointStyle into the collection at the specified index.
		/// </summary>
		public void Insert(int index, PointStyle ps)
		{
			if(ps._iswired)
				wiredCount++;
			List.Insert(index, ps);
		}

		/// <summary>
		/// Removes a PointStyle from the collection.
		/// </summary>
		public void Remove(PointStyle ps)
		{
			List.Remove(ps);
		}

		/// <summary>
		/// Determines whether the collection contains the PointStyle.
		/// </summary>
		public bool Contains(PointStyle ps)
		{
			return List.Contains(ps);
		}

		/// <summary>
		/// Copies the collection to an array starting at the specified index.
		/// </summary>
		public void CopyTo(PointStyle[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the PointStyle in the collection.
		/// </summary>
		public int IndexOf(PointStyle ps)
		{
			return List.IndexOf(ps);
		}

		/// <summary>
		/// Attaching the owner here covers Add, Insert and AddNewPointStyle alike, so NotifyChanges
		/// on the style can reach the chart.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			PointStyle ps = value as PointStyle;
			if(ps != null)
				ps.PointStyles = this;
			base.OnInsert(index, value);
			this.NotifyChartChanged();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Clear empties the list without calling OnRemove for each item, so the count is reset
			// here.
			wiredCount = 0;
			this.NotifyChartChanged();
		}

		protected override void OnRemove(int index, object value)
		{
			if(((PointStyle)value)._iswired)
				wiredCount--;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.NotifyChartChanged();
		}

		internal void NotifyChartChanged()
		{
			// Nothing is passed on until the collection has chart data, or while a Custom handler
			// runs in FindSelectedStyle.
			if(m_cdata != null && m_wiring)
				m_cdata.NotifyChanges();
		}

		#endregion

		/// <summary>
		/// Determines if this collection has to notify about any changes.
		/// </summary>
		private bool m_wiring = true;

		internal int wiredCount = 0;

		#region preprocessed

		private double m_MaxY = double.MinValue;
		private double m_MinY = double.MaxValue;

		private void computeYRanges()
		{
			this.m_MaxY = double.MinValue;
			this.m_MinY = double.MaxValue;
		}

		private double MaxY
		{
			get
			{
				// The cache is empty while the value equals the sentinel. Only series that are
				// neither excluded nor hidden count, and holes are skipped. If no series
				// qualifies, the sentinel is returned and every later read scans again.
				if(this.m_MaxY == double.MinValue && m_cdata != null)
				{
					foreach(ChartDataSeries series in m_cdata.SeriesList)
					{
						if(series.Display != SeriesDisplayEnum.Exclude &&
							series.Display != SeriesDisplayEnum.Hide)
						{
							double y = series.MaxY;
							if(!m_cdata.IsHole(y) && y > this.m_MaxY)
								this.m_MaxY = y;
						}
					}
				}
				return this.m_MaxY;
			}
		}

		private double MinY
		{
			get
			{
				if(this.m_MinY == double.MaxValue && m_cdata != null)
				{
					foreach(ChartDataSeries series in m_cdata.SeriesList)
					{
						if(series.Display != SeriesDisplayEnum.Exclude &&
							series.Display != SeriesDisplayEnum.Hide)
						{
							double y = series.MinY;
							if(!m_cdata.IsHole(y) && y < this.m_MinY)
								this.m_MinY = y;
						}
					}
				}
				return this.m_MinY;
			}
		}

		#endregion

		/// <summary>
		/// Gets the active highlight PointStyle if highlighting of whole series is enabled (pointIndex ignored).
		/// </summary>
		internal PointStyle GetActiveStyleForSeries(int seriesIndex)
		{
			// The enabled highlight style takes precedence over every style in the collection. In
			// Point mode it must match both indices; in any other mode the series alone decides.
			if(m_cdata != null && m_cdata.highlight != null && m_cdata.highlight.Enabled)
			{
				PointStyle skin = m_cdata.highlight.PointStyleActive;
				if(m_cdata.highlight.PlotElement == PlotElementEnum.Series 
					&& skin.SeriesIndex == seriesIndex)
				{
					return skin;
				}
			}
			return null;
		}

		// Retrieves a PointStyle
		internal PointStyle FindSelectedStyle(int seriesIndex, int pointIndex)
		{
			if(m_cdata != null && m_cdata.highlight != null && m_cdata.highlight.Enabled)
			{
				PointStyle skin = m_cdata.highlight.PointStyleActive;
				if(m_cdata.highlight.PlotElement == PlotElementEnum.Points)
				{
					if(skin.SeriesIndex == seriesIndex && skin.PointIndex == pointIndex)
						return skin;
				}
				else if(skin.SeriesIndex == seriesIndex)
					return skin;
			}
			m_wiring = true;
			if(this.Count > 0)
			{
				if (seriesIndex<0 || (m_cdata != null && seriesIndex>=m_cdata.SeriesList.Count)) 
					return null;

				// Reset cached ranges
				this.computeYRanges();
				// Styles are tried in collection order and the first match wins, so an earlier
				// style hides any later style that would also match the point.
				for(int nstyle = 0; nstyle < this.Count; nstyle++)
				{
					PointStyle ps = this[nstyle];
					switch(ps.Selection)    
					{
						case PointStyleSelectionEnum.Custom:
							PointStyleSelectEventArgs e = new PointStyleSelectEventArgs(seriesIndex, pointIndex);
							// m_wiring is cleared around the handler so that any change it makes
							// to styles in this collection does not notify the chart during the
							// lookup; line 690 sets it again in case an earlier call exited while
							// it was cleared.
							m_wiring = false;
							ps.RaiseSelect(e);
							m_wiring = true;
							if(e.Selected)
								return ps;
							break;
						case PointStyleSelectionEnum.Index:
							if(ps.SeriesIndex == seriesIndex && ps.PointIndex == pointIndex)
								return ps;
							break;
						// The Data cases compare against extremes over all data and apply to any
						// series, whatever ps.SeriesIndex is; the Series cases below also require
						// ps.SeriesIndex to equal the series being drawn. These cases read
						// m_cdata, so the collection must be attached to chart data.
						case PointStyleSelectionEnum.DataMaxX:
							if( this.MatchesValue(seriesIndex, pointIndex, m_cdata.MaxX, 0))
								return ps;
							break;
						case PointStyleSelectionEnum.DataMinX:
							if( this.MatchesValue(seriesIndex, pointIndex, m_cdata.MinX, 0))
								return ps;
							break;
						case PointStyleSelectionEnum.DataMaxY:
							if( this.MatchesValue(seriesIndex, pointIndex, this.MaxY, 1))
								return ps;
							break;
						case PointStyleSelectionEnum.DataMinY:
							if( this.MatchesValue(seriesIndex, pointIndex, this.MinY, 1))
								return ps;
							break;
						case PointStyleSelectionEnum.SeriesMaxX:
							if( seriesIndex == ps.SeriesIndex && 
								this.MatchesValue(seriesIndex, pointIndex, m_cdata[seriesIndex].MaxX, 0))
								return ps;
							break;
						case PointStyleSelectionEnum.SeriesMinX:
							if(	seriesIndex == ps.SeriesIndex && 
								this.MatchesValue(seriesIndex, pointIndex, m_cdata[seriesIndex].MinX, 0))
								return ps;
							break;
						case PointStyleSelectionEnum.SeriesMaxY:
							if(	seriesIndex == ps.SeriesIndex && 
								this.MatchesValue(seriesIndex, pointIndex, m_cdata[seriesIndex].MaxY, 1))
								return ps;
							break;
						case PointStyleSelectionEnum.SeriesMinY:
							if(	seriesIndex == ps.SeriesIndex && 
								this.MatchesValue(seriesIndex, pointIndex, m_cdata[seriesIndex].MinY, 1))
								return ps;
							break;
					}
				}
			}
			return null;
		}

		// Checks value of data
		internal bool MatchesValue(int seriesIndex, int pointIndex, double checked_value, int axis)
		{
			ChartDataSeries data = m_cdata[seriesIndex];
			if(pointIndex >= 0 && pointIndex < data.X.Count)
			{
				double value = Convert.ToDouble(axis == 0 ? data.X[pointIndex] : data.Y[pointIndex]);
				if(value == checked_value)
					return true;
			}
			return false;
		}

		/// <summary>
		/// This methods gets the maximum offset for the point with offset in range from 0
		/// </summary>
		internal int GetMaxOffset()
		{
			// Starting at zero means the result is never negative: an empty collection, or one
			// with only negative offsets, yields 0.
			int maxoff = 0;
			for(int nstyle = 0; nstyle < this.Count; nstyle++)
			{
				PointStyle ps = this[nstyle];
				if(ps.Offset > maxoff)
					maxoff = ps.Offset;
			}
			return maxoff;
		}

		/// <summary>
		/// Finds all PointStyles with visible lines for series with this id and for points with cirtain range
		/// </summary>
		internal PointStyle[] GetVisibleStyles(int seriesIndex, int pointIndex0, int pointIndex1)
		{
			PointStyle[] ret = null;
			if(this.Count > 0)
			{
				if (seriesIndex<0 || (m_cdata != null && seriesIndex>=m_cdata.SeriesList.Count)) 
					return null;
				ArrayList rpoints = new ArrayList();
				for(int nstyle = 0; nstyle < this.Count; nstyle++)
				{
					PointStyle ps = this[nstyle];
					if(ps.Selection == PointStyleSelectionEnum.Index)
					{
						if(ps.SeriesIndex == seriesIndex)
							if(ps.PointIndex >= pointIndex0 && ps.PointIndex <= pointIndex1 && ps.LineStyle.Pattern != LinePatternEnum.None)
								rpoints.Add(ps);
					}
					else if(ps.Selection == PointStyleSelectionEnum.Custom && ps.LineStyle.Pattern != LinePatternEnum.None)
						rpoints.Add(ps);
				}
				ret = (PointStyle[])rpoints.ToArray(typeof(PointStyle));
			}
			return ret;
		}
	}

	internal class PointStylesCollectionEditor : c1CollectionEditor
	{
		public PointStylesCollectionEditor(System.Type type) : base(type)
		{
		}

		protected override bool CanRemoveInstance(object instance)
		{
			// On runtimes before major version 2 the item is removed from the collection here; the
			// method always returns true, so removal is never refused.
			if(System.Environment.Version.Major < 2 && m_value is PointStylesCollection && instance is PointStyle)
			{
				PointStylesCollection coll = (PointStylesCollection)m_value;
				coll.Remove((PointStyle)instance);
			}
			return true;
		}

		protected override object CreateInstance(System.Type itemType)
		{
			if(m_value != null)
			{
				PointStylesCollection coll = (PointStylesCollection)m_value;
				if(itemType.Equals(typeof(PointStyle)))
				{
					PointStyle item = new PointStyle();
					// Adding through the collection runs OnInsert, which attaches the new style to
					// this collection.
					coll.Add(item);
					return item;
				}
			}
			return base.CreateInstance(itemType);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The current items are saved before editing so that OnCancelButtonClick can restore
			// them.
			this.SaveItems(value);
			object ret = base.EditValue(context, provider, value);			
			return ret;
		}

		protected override void OnEditObjectChanged(object obj)
		{
			// Any edit made in the editor is pushed to the chart so it redraws at once.
			if(obj != null && obj is PointStylesCollection)
			{
				PointStylesCollection coll = (PointStylesCollection)obj;
				coll.NotifyChartChanged();
			}
		}

		protected override void OnCancelButtonClick(object obj, EventArgs e)
		{
			this.RestoreItems(m_value);
		}
	}
}
