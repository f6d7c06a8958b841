/*
 * Highlights one data point or series of a chart group with its own symbol, line and fill style,
 * and reports each change through an event. DataHighlightConverter only fixes the property grid
 * order. DataHighlight is attached through its internal ChartData setter, which finds the owning
 * group and chart and hooks the chart's reset request; Activation then hooks Click or MouseMove on
 * that chart. Mouse input is hit-tested into a series and point index, and setHighlightPoint
 * stores them in the PointStyle exposed as PointStyleActive, rebuilds its styles and raises the
 * chart's highlight-changed event with a HighlightChangedEventArgs. setupStyles merges highlight
 * and series styles according to the Appearance flags, and edits to the three highlight styles
 * come back through NotifyChanges.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public class DataHighlightConverter : dorviRoTypeConverter
	{
		/// <exclude/>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Returns DataHighlight's properties sorted into this fixed order for the property
			// grid.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(DataHighlight), attributes);
			string[] sorting = {   "Activation",
									"PlotElement",
								   "SeriesIndex",
									 "PointIndex",
									 "Appearance"									 
									 ,"FillStyle"
									 ,"LineStyle"
									 ,"SymbolStyle"
								 };
			return (props.Sort( sorting));
		}
		/// <exclude/>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// True lets the designer expand the object into the properties above.
			return true;
		}
	}

		/// <summary>
		/// Describes the data highlighting settings.
		/// </summary>
		/// 

	[TypeConverter(typeof(DataHighlightConverter)), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
		public class DataHighlight : iNotifyChanges
	{
		// Owner data
		private ChartData _cd = null;
		// Owner chart group
		private ChartGroup _g = null;
		// Owner chart object
		private DorviRo _ch = null;
		// Plot element used in highlighting
		private PlotElementEnum _plotElement = PlotElementEnum.Points;
		// Activation method
		private HighlightActivationEnum _activation = HighlightActivationEnum.Disabled;
		// Highlight appearance
		private DataAppearanceEnum _appearance = DataAppearanceEnum.SymbolSize
						| DataAppearanceEnum.SymbolColor
						| DataAppearanceEnum.LineColor
						| DataAppearanceEnum.LineThickness
						| DataAppearanceEnum.FillColor1
						| DataAppearanceEnum.Offset;
		// Highlighted series and point
		private int _idxSeries = -1;
		/// <summary>
		/// With _idxSeries, -1 means no highlighted point; both are mirrored into _ps by
		/// setHighlightPoint.
		/// </summary>
		private int _idxPoint = -1;
		// Highlight styles
		private ChartSymbolStyle _symb = new ChartSymbolStyle();
		private ChartLineStyle _line = new ChartLineStyle();
		private FillStyle _fs = new FillStyle();
		// Active point style
		private PointStyle _ps = new PointStyle();
		private RectangleF _rect = RectangleF.Empty;
		// Color for highlight
		internal static Color highlightColor = Color.LightCoral;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public DataHighlight()
		{
			// set to invalid values
			_symb.Color = highlightColor;
			// These values are the defaults the ShouldSerialize methods compare against, so a
			// change here needs the matching change there.
			_symb.Size = 10;
			_line.Color = highlightColor;
			_line.Thickness = 2;
			_fs.Color1 = highlightColor;
			_ps.SeriesIndex = -1;
			_ps.PointIndex = -1;
			// The active point style's fill is detached from any notifier, while the three
			// highlight styles report edits to this object, which re-runs setupStyles and
			// repaints.
			_ps.FillStyle.changeNotifier = null;
			_symb.setNotifyChanges(this);
			_line.SetChangeListener(this);
			_fs.changeNotifier = this;
		}
		/// <summary>
		/// Gets or sets the highlight activation method.
		/// </summary>
		/// 
		[Localized("Gets or sets the highlight activation method.")]
		[XmlAttribute]
		[DefaultValue(HighlightActivationEnum.Disabled)]
		public HighlightActivationEnum Activation
		{
			get
			{
				return _activation;
			}
			set
			{
				if(value != _activation)
				{
					_activation = value;
					// Mouse handlers are switched only while a chart is attached; each branch
					// removes the other handler, so at most one of Click and MouseMove is hooked.
					// Setting Activation before ChartData hooks nothing.
					if(_ch != null)
					{
						if(_activation == HighlightActivationEnum.Click)
						{
							_ch.MouseMove -= new MouseEventHandler(this.OnOwnerMouseMove);
							_ch.Click += new EventHandler(this.OnOwnerMouseClick);
						}
						else if(_activation == HighlightActivationEnum.MouseOver)
						{
							_ch.Click -= new EventHandler(this.OnOwnerMouseClick);
							_ch.MouseMove += new MouseEventHandler(this.OnOwnerMouseMove);
						}
						else
						{
							_ch.MouseMove -= new MouseEventHandler(this.OnOwnerMouseMove);
							_ch.Click -= new EventHandler(this.OnOwnerMouseClick);
						}
					}
					// false repaints without rebuilding styles, since activation does not affect
					// them.
					_NotifyChanges(false);
				}
			}
		}
		/// <summary>
		/// Gets or sets the highlight appearance.
		/// </summary>
		/// 
		[Localized("Gets or sets the highlight appearance.")]
		[XmlAttribute]
		[Editor(typeof(FlagEditor), typeof(UITypeEditor))]
		[DefaultValue(DataAppearanceEnum.SymbolSize
						| DataAppearanceEnum.SymbolColor
						| DataAppearanceEnum.LineColor
						| DataAppearanceEnum.LineThickness
						| DataAppearanceEnum.FillColor1
						| DataAppearanceEnum.Offset)]
		public DataAppearanceEnum Appearance
		{
			get
			{
				return _appearance;
			}
			set
			{
				if(_appearance != value)
				{
					_appearance = value;
					// Appearance decides which style values come from the highlight and which from
					// the series, so styles are rebuilt before repainting.
					NotifyChanges();
				}
			}
		}
		// Is the indicated appearance flag set?
		private bool _includeAppearance(DataAppearanceEnum flag)
		{
			return (_appearance & flag) != 0;
		}
		/// <summary>
		/// Gets or sets the highlight symbol style.
		/// </summary>
		/// 
		[Localized("Gets or sets the highlight symbol style.")]
		public ChartSymbolStyle SymbolStyle
		{
			get
			{
				return _symb;
			}
			set
			{
				_symb = value;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeSymbolStyle()
		{
			if(_symb == null)
				return false;
			// Not serialized when all checked values equal the constructor defaults together with
			// an empty outline color, outline width 1 and no shape.
			if(_symb.Color == highlightColor && _symb.OutlineColor.IsEmpty && _symb.OutlineWidth == 1 
				&& _symb.Shape == SymbolShapeEnum.None && _symb.Size == 10)
				return false;
			return true;
		}
		/// <summary>
		/// Gets or sets the highlight line style.
		/// </summary>
		/// 
		[Localized("Gets or sets the highlight line style.")]
		public ChartLineStyle LineStyle
		{
			get
			{
				return _line;
			}
			set
			{
				_line = value;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeLineStyle()
		{
			if(_line == null)
				return false;
			// Default means the highlight color, a solid pattern and thickness 2.
			if(_line.Color == highlightColor && _line.Pattern == LinePatternEnum.Solid 
				&& _line.Thickness == 2)
				return false;
			return true;
		}
		/// <summary>
		/// Gets or sets the highlight fill style.
		/// </summary>
		/// 
		[Localized("Gets or sets the highlight fill style.")]
		public FillStyle FillStyle
		{
			get
			{
				return _fs;
			}
			set
			{
				_fs = value;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeFillStyle()
		{
			if(_fs == null)
				return false;
			// Default means opaque, highlight color first, white second, solid fill, horizontal
			// gradient and horizontal hatch.
			if(_fs.Alpha == 255 && _fs.Color1 == highlightColor && _fs.Color2 == Color.White && 
				_fs.FillType == FillTypeEnum.SolidColor && _fs.GradientStyle == GradientStyleEnum.Horizontal
				&& _fs.HatchStyle == HatchStyleEnum.Horizontal )
				return false;
			
			return true;
		}
		/// <summary>
		/// Gets or sets the index of highlighted data series.
		/// </summary>
		/// 
		[Localized("Gets or sets the index of highlighted data series.")]
		[XmlAttribute]
		[DefaultValue(-1)]
		public int SeriesIndex
		{
			get
			{
				return _idxSeries;
			}
			set
			{
				// setHighlightPoint rebuilds styles and raises the change event when attached; the
				// notify call then marks the chart dirty and invalidates again.
				if( _idxSeries != value)
				{
					_idxSeries = value;
					setHighlightPoint(_idxSeries, _idxPoint);
					_NotifyChanges(false);
				}
			}
		}
		/// <summary>
		/// Gets or sets the index of highlighted data point.
		/// </summary>
		/// 
		[Localized("Gets or sets the index of highlighted data point.")]
		[XmlAttribute]
		[DefaultValue(-1)]
		public int PointIndex
		{
			get
			{
				return _idxPoint;
			}
			set
			{
				if( _idxPoint != value)
				{
					_idxPoint = value;
					setHighlightPoint(_idxSeries, _idxPoint);
					_NotifyChanges(false);
				}
			}
		}
		/// <summary>
		/// Gets or sets the plot element which will be used in highlighting.
		/// </summary>
		///		
		[Localized("Gets or sets the plot element which will be used in highlighting.")]
		[XmlAttribute]
		[DefaultValue(PlotElementEnum.Points)]
		public PlotElementEnum PlotElement
		{
			get
			{
				return _plotElement;
			}
			set
			{
				if(_plotElement != value)
				{
					_plotElement = value;
					// PlotElement only changes how mouse input is hit-tested, so a repaint is
					// requested only while activation is enabled.
					if(_activation != HighlightActivationEnum.Disabled)
						_NotifyChanges(false);
				}
			}
		}
		/// <summary>
		/// Exposes the merged style built by setupStyles; its series and point indices track
		/// SeriesIndex and PointIndex.
		/// </summary>
		internal PointStyle PointStyleActive
		{
			get
			{
				return _ps;
			}
		}
		// Process the chart's Reset event
		private void OnOwnerReset(object sender, EventArgs e)
		{
			if(_ch != null)
			{
				// Unhooks all chart events but keeps _ch, so later setters still repaint the chart
				// while mouse input no longer arrives.
				_ch.ResetRequested -= new EventHandler(this.OnOwnerReset);
				_ch.MouseMove -= new MouseEventHandler(this.OnOwnerMouseMove);
				_ch.Click -= new EventHandler(this.OnOwnerMouseClick);
			}
		}
		// Set the owning ChartData object
		internal ChartData ChartData
		{
			set
			{
				// value and its _group are dereferenced without checks, so neither may be null.
				// The reset subscription moves only when the group belongs to a different chart.
				_cd = value;
				_g = _cd._group;
				if(_ch != _g._chart)
				{
					if(_ch != null)
						_ch.ResetRequested -= new EventHandler(this.OnOwnerReset);
					_ch = _g._chart;
					if(_ch != null)
						_ch.ResetRequested += new EventHandler(this.OnOwnerReset);
				}

				// Mouse handlers for the current Activation are not hooked here.
				setupStyles(); 
			}
		}
		// Do we need to serialize setting
		internal bool HasNonDefaultSettings()
		{
			// Mirrors the DefaultValue attributes and ShouldSerialize methods; any single
			// difference is enough.
			if( Activation != HighlightActivationEnum.Disabled || 
				Appearance != (DataAppearanceEnum.SymbolSize
							  | DataAppearanceEnum.SymbolColor
							  | DataAppearanceEnum.LineColor
							  | DataAppearanceEnum.LineThickness
							  | DataAppearanceEnum.FillColor1
							  | DataAppearanceEnum.Offset) ||
				ShouldSerializeFillStyle() ||
				ShouldSerializeLineStyle() ||
				PlotElement != PlotElementEnum.Points ||
				SeriesIndex != -1 || PointIndex != -1 ||
				ShouldSerializeSymbolStyle())
			return true;

			return false;
		}
		internal bool Enabled
		{
			get
			{
				return _activation != HighlightActivationEnum.Disabled;
			}
		}
		// Assemble all the active styles. Any inherited parameter is setup to 
		// appropriate values
		private void setupStyles()
		{
			// copy from the series indicated
			int i = _ps.SeriesIndex;
			// A series index outside the group's list, including -1, leaves _ps with its previous
			// styles.
			if(_g != null && i >= 0 && i < _g.ChartData.SeriesList.Count)
			{
				ChartDataSeries ds = _g.ChartData[i];
				// symbol
				_ps.SymbolStyle.Color = _includeAppearance(DataAppearanceEnum.SymbolColor) ? _symb.Color : ds.SymbolStyle.Color;
				_ps.SymbolStyle.Shape = _includeAppearance(DataAppearanceEnum.SymbolShape) ? _symb.Shape : ds.SymbolStyle.Shape;
				_ps.SymbolStyle.Size = _includeAppearance(DataAppearanceEnum.SymbolSize) ? _symb.Size : ds.SymbolStyle.Size;
				_ps.SymbolStyle.OutlineColor = _includeAppearance(DataAppearanceEnum.SymbolOutlineColor) ? _symb.OutlineColor : ds.SymbolStyle.OutlineColor;

				// line
				_ps.LineStyle.Color = _includeAppearance(DataAppearanceEnum.LineColor) ? _line.Color : ds.LineStyle.Color;
				_ps.LineStyle.Pattern = _includeAppearance(DataAppearanceEnum.LinePattern) ? _line.Pattern: ds.LineStyle.Pattern;
				_ps.LineStyle.Thickness = _includeAppearance(DataAppearanceEnum.LineThickness) ? _line.Thickness : ds.LineStyle.Thickness;

				// fill
				_ps.FillStyle.Alpha = _includeAppearance(DataAppearanceEnum.FillAlpha) ? _fs.Alpha : ds.FillStyle.Alpha;
				_ps.FillStyle.Color1 = _includeAppearance(DataAppearanceEnum.FillColor1) ? _fs.Color1 : ds.FillStyle.Color1;
				_ps.FillStyle.Color2 =  _includeAppearance(DataAppearanceEnum.FillColor2) ? _fs.Color2 : ds.FillStyle.Color2;
				_ps.FillStyle.FillType =_includeAppearance(DataAppearanceEnum.FillType) ? _fs.FillType: ds.FillStyle.FillType;
				_ps.FillStyle.GradientStyle = _includeAppearance(DataAppearanceEnum.FillGradientStyle) ? _fs.GradientStyle : ds.FillStyle.GradientStyle;
				_ps.FillStyle.HatchStyle = _includeAppearance(DataAppearanceEnum.FillHatchStyle) ? _fs.HatchStyle : ds.FillStyle.HatchStyle;
				_ps.FillStyle.Image = _includeAppearance(DataAppearanceEnum.FillImage) ? _fs.Image : ds.FillStyle.Image;

				// offset
				_ps.Offset = _includeAppearance(DataAppearanceEnum.Offset) ? ds.Offset + 10: ds.Offset;
			}
		}
		// Set the highlight for the change indicated
		private void setHighlightPoint(int nS, int nP)
		{
			// point index
			_ps.SeriesIndex = _idxSeries = nS;
			_ps.PointIndex = _idxPoint = nP;

			// Without an attached group and chart only the indices are stored.
			if(_g == null || _ch == null)
				return;

			setupStyles();
			// The event is raised between SuspendUpdate and ResumeAndInvalidate, after styles are
			// rebuilt, so handlers see the new indices and merged style.
			_ch.SuspendUpdate();
			HighlightChangedEventArgs e = new HighlightChangedEventArgs(_g, _idxSeries, _idxPoint);
			_ch._OnDataHighlightChanged(this, e);
			_ch.Dirty = true;
			_ch.ResumeAndInvalidate();		
		}

		// Calculate the highlighting point, using the indicated mouse coordinates
		private void getHighlightPoint(int mx, int my)
		{
			// x receives the series index and y the point index; -1 in both means remove the
			// highlight.
			int x = -1, y = -1;
			if(_plotElement == PlotElementEnum.Series && _ch.ChartRegionFromCoord(mx, my) == ChartRegionEnum.Legend)
			{
				for(int i = 0; i < _g.ChartData.SeriesList.Count; i++)
				{
					// In legend mode this group's DrawingOrder selects its legend entries; a match
					// highlights the whole series with point -1, and no match clears the
					// highlight.
					if(_ch.Legend.RectFromSeries(_g.DrawingOrder, i).Contains(mx, my))
					{
						x = i;
						break;
					}
				}
			}

			else if(HitTest(mx, my, ref x, ref y))
			{
				if(_idxSeries != x || _idxPoint != y)
				{
					// For pie charts, a hit on another point is ignored while the nearest slice is
					// still the highlighted one.
					PiePlotCache cgsi = _g._plotCache as PiePlotCache;
					if(cgsi != null)
					{
						if(_idxSeries != -1 && _idxPoint != -1)
						{
							double nearestDist;
							if(cgsi.FindNearestSlice(mx, my, out nearestDist) == cgsi.GetPointBounds(_idxSeries, _idxPoint))
								return;
						}
					}
					// After this call the indices equal x and y, so the final check does not call
					// setHighlightPoint again.
					setHighlightPoint(x, y);
				}

			}
			else
			{
				PiePlotCache cgsi = _g._plotCache as PiePlotCache;
				if(cgsi != null)
				{
					if(_idxSeries != -1  && _idxPoint != -1)
					{
						double currDist;
						int nearest = cgsi.FindNearestSlice(mx, my, out currDist);
						// A miss keeps a pie highlight when the mouse is at distance 0 from the
						// highlighted slice.
						if(currDist == 0 && nearest == cgsi.GetPointBounds(_idxSeries, _idxPoint))
							return;
					}
				}
					
				// Otherwise the check below clears the highlight if one is set.
				_ps.SeriesIndex = -1;
				x = -1;
				y = -1;
			}
			if(_idxSeries != x || _idxPoint != y)
			{
				setHighlightPoint(x, y);
				_NotifyChanges(false);
			}
		}

		// Interface for notifying change to the owning channel
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void NotifyChanges()
		{
			// Called by the highlight styles on edit; rebuilds the merged styles before
			// repainting.
			_NotifyChanges(true);		
		}
		private void _NotifyChanges(bool refreshStyles)
		{
			// Does nothing until a chart is attached.
			if(_ch != null)
			{
				if(refreshStyles)
					setupStyles();
				_ch.Dirty = true;
				_ch.Invalidate();
			}
		}
		private void OnOwnerMouseClick(object sender, EventArgs e)
		{
			if(_activation != HighlightActivationEnum.Click)
				return;

			// Click carries no coordinates, so the cursor position is mapped into the chart's
			// client area.
			Point pt = _ch.PointToClient(Control.MousePosition);
			getHighlightPoint(pt.X, pt.Y);
		}
		private void OnOwnerMouseMove(object sender, MouseEventArgs e)
		{
			if(_activation != HighlightActivationEnum.MouseOver)
				return;
			getHighlightPoint(e.X, e.Y);

		}
		private bool HitTest(int mx, int my, ref int idxSeries, ref int idxPoint)
		{
			// Series-level hits are used only for XY, polar and radar groups; other chart types
			// fall back to point hits even in Series mode, which also return a point index.
			if(_plotElement == PlotElementEnum.Series && isLineChart)
			{
				return HitTestHelper.HitTestSeries(_g, mx, my, ref idxSeries);
			}

			return HitTestHelper.HitTestDataPoint(_g, mx, my, ref idxSeries, ref idxPoint);
		}
		private bool isLineChart
		{
			get
			{
				return _g.ChartType == Chart2DTypeEnum.XYPlot
					|| _g.ChartType == Chart2DTypeEnum.Polar || _g.ChartType == Chart2DTypeEnum.Radar;
			}
		}

	}
		/// <summary>
		/// Provides data for the DataHighlightChanged event.
		/// This occurs whenever data highlighting point changes i.e one of the following properties changed:
		/// SeriesIndex, PointIndex, and PlotElement.
		/// </summary>

	public class HighlightChangedEventArgs : EventArgs
	{
		int			_si = -1, _pi = -1;
		ChartGroup	_cg = null;
		ChartDataSeries _ds = null;
		internal HighlightChangedEventArgs(ChartGroup cg, int i, int j)
		{
			_cg = cg;
			_si = i;
			_pi = j;
			// Series stays null for an index outside the group's list, for example -1 when the
			// highlight is cleared.
			if(_si >= 0 && _si <  _cg.ChartData.SeriesList.Count)
				_ds = _cg.ChartData[_si];
		}
		/// <summary>
		/// Gets the chart group that point highlight will apply.
		/// </summary>
		/// 
		public ChartGroup Group
		{
			get
			{
				return _cg;
			}
		}
		/// <summary>
		/// Gets the chart data series object which data series and point will be highlighted.
		/// </summary>
		/// 
		public ChartDataSeries Series
		{
			get
			{
				return _ds;
			}
		}
		/// <summary>
		/// Gets the data series index.
		/// </summary>
		/// 
		[Localized("Gets the data series index.")]
		public int SeriesIndex
		{
			get
			{
				return _si;
			}
		}
		/// <summary>
		/// Gets the data point index.
		/// </summary>
		/// 
		[Localized("Gets the data point index.")]
		public int PointIndex
		{
			get
			{
				return _pi;
			}
		}
	}
}
