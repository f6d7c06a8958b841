/*
 * Shows a WinForms ToolTip for the chart part under the mouse: a header, footer, axis, legend
 * entry, chart label, series or data point. The chart must be assigned before Enabled turns true,
 * because only that change creates the ToolTip and NamedFormatter and hooks the chart's MouseMove
 * and Click events. Each event, filtered by SelectAction, reaches the coordinate overload of
 * CheckAndShowTooltip. That method switches on the chart region, hit-tests legend rectangles,
 * labels or plot groups, and fills the formatter's # keys. It then passes the formatted text
 * through the chart's OnShowTooltip before setting it. The remembered group, series, point, label
 * and last region keep the same text from being set again on every mouse move.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using C1.Win.DorviRoBase;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Summary description for ChartToolTip.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(dorviRoTypeConverter))]
	public class ChartToolTip : System.IDisposable
	{
		bool		_enabled = false;
		/// <summary>
		/// Created only by the Enabled setter when a chart is present; until then the delay fields
		/// below hold the settings.
		/// </summary>
		ToolTip		_toolTip = null;
		DorviRo		_chart = null;
		SelectActionEnum _selectAction = SelectActionEnum.MouseOver;
		PlotElementEnum _plotElement = PlotElementEnum.Points;
		/// <summary>
		/// These four delays are copied into the ToolTip when it is created; afterwards the delay
		/// properties read and write the ToolTip directly.
		/// </summary>
		int			_automaticDelay = 500; 
		int			_autoPopDelay =  5000; 
		int			_initialDelay = 500; 
		int			_reshowDelay = 100; 

		NamedFormatter	_parser = null;
		/// <summary>
		/// Indices of the target last shown, with -1 meaning none; they decide whether a new hit
		/// needs fresh text.
		/// </summary>
		int			_tIndexPoint = -1;
		int			_tIndexSeries = -1;
		int			_group = -1;
		int			_indxLabel = -1;
		ChartRegionEnum _lastRegion = ChartRegionEnum.None;

		/// <summary>
		/// Only stores the chart; nothing is registered here, so a chart assigned after Enabled is
		/// already true gets no mouse handlers.
		/// </summary>
		internal DorviRo	chart
		{
			set
			{
				_chart = value;
			}
		}
		
		/// <summary>
		/// Summary description for ChartToolTip.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ChartToolTip()
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Dispose()
		{
			if(_toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}
		}

		/// <summary>
		/// Determines when to show tooltip.
		/// </summary>
		[Summary("Gets or sets the action associated with tooltip.")]
		[DefaultValue(SelectActionEnum.MouseOver)]
		public	SelectActionEnum	SelectAction
		{
			get{	return _selectAction;}
			set
			{
				// Read on every mouse event, so a change takes effect without re-registering
				// handlers.
				if(_selectAction != value)
				{	
					_selectAction = value;
				}
			}
		}

		/// <summary>
		/// Determines which plot element to use for "hit test". If PlotElement.Points
		/// then tooltip will be shown when user hovers/clicks around point 
		/// determined by ChartToolTip.SelectAction. If PlotElement.Series then 
		/// tooltip will be shown when user hovers/clicks around any point in the
		/// series.
		/// </summary>
		[Summary("Gets or sets the plot element.")]
		[DefaultValue(PlotElementEnum.Points)]
		public	PlotElementEnum	PlotElement
		{
			get{	return _plotElement;}
			set
			{
				if(_plotElement != value)
				{
					_plotElement = value;
				}
			}
		}


		/// <summary>
		/// Determines whether tooltips are enabled for this chart. Default value = False.
		/// </summary>
		[Summary("Gets or sets a value indicating whether the tooltip is enabled.")]
		[DefaultValue(false)]
		public bool	Enabled
		{
			get { return _enabled;}
			set
			{
				// Acting only on a real change keeps Register's subscribe and unsubscribe paired,
				// so setting true twice does not attach the handlers twice.
				if(value != _enabled)
				{
					_enabled = value;
					if(_chart != null)
					{
						if(_toolTip == null)
						{
							_toolTip = new ToolTip();
							_toolTip.AutomaticDelay = _automaticDelay;
							_toolTip.AutoPopDelay = _autoPopDelay;
							_toolTip.InitialDelay = _initialDelay;
							_toolTip.ReshowDelay = _reshowDelay;
						}
						if(_parser == null)
							_parser = new NamedFormatter();
						Register();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the interval that passes when the mouse pointer is stationary within an area with 
		/// specified ToolTip text before the ToolTip window is displayed (set to 500)
		/// </summary>
		[DefaultValue(500)]
		[Summary("Gets or sets the automatic delay for the tooltip.")]
		public int	AutomaticDelay
		{
			get 
			{ 
				if(_toolTip != null)
					return _toolTip.AutomaticDelay;
				return _automaticDelay;
			}
			set 
			{ 
				if(_toolTip != null)
					_toolTip.AutomaticDelay = value;
				else
					_automaticDelay = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum length of time the tooltip window remains visible if the mouse pointer is stationary 
		/// within an area with specified ToolTip text (set to 5,000)
		/// </summary>
		[DefaultValue(5000)]
		[Summary("Gets or sets the period of time the tooltip remains visible if the mouse pointer is stationary within an area with specified tooltip text.")]
		public int	AutoPopDelay
		{
			get 
			{ 
				if(_toolTip != null)
					return _toolTip.AutoPopDelay;
				return _autoPopDelay;
			}
			set 
			{ 
				if(_toolTip != null)
					_toolTip.AutoPopDelay = value;
				else
					_autoPopDelay = value;
			}
		}

		/// <summary>
		/// Gets or sets the time that passes before the ToolTip window appears (set to 500)
		/// </summary>
		[DefaultValue(500)]
		[Summary("Gets or sets the time that passes before the tooltip appears.")]
		public int	InitialDelay
		{
			get 
			{ 
				if(_toolTip != null)
					return _toolTip.InitialDelay;
				return _initialDelay;
			}
			set 
			{ 
				if(_toolTip != null)
					_toolTip.InitialDelay = value;
				else
					_initialDelay = value;
			}
		}
		/// <summary>
		/// Gets or sets the length that needs to transpire before subsequent ToolTip windows appear as the mouse pointer moves from one area to another (set to 100)
		/// </summary>
		[Summary("Gets or sets the length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one area to another.")]
		[DefaultValue(100)]
		public int ReshowDelay
		{
			get 
			{ 
				if(_toolTip != null)
					return _toolTip.ReshowDelay;
				return _reshowDelay;
			}
			set 
			{ 
				if(_toolTip != null)
					_toolTip.ReshowDelay = value;
				else
					_reshowDelay = value;
			}
		}

		#region Private memebers
		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal by target and
		/// method.
		/// </summary>
		void Register()
		{
			if(_enabled)
			{
				_chart.MouseMove += new MouseEventHandler(HandleMouseMove);
				_chart.Click += new EventHandler(HandleMouseClick);
			}
			else
			{
				_chart.MouseMove -= new MouseEventHandler(HandleMouseMove);
				_chart.Click -= new EventHandler(HandleMouseClick);
			}
		}

		void HandleMouseClick(object sender, EventArgs e)
		{
			if(_selectAction != SelectActionEnum.Click)
				return;
			// Click carries no coordinates, so the current screen mouse position is converted to
			// chart client coordinates.
			Point pp = _chart.PointToClient(Control.MousePosition);
			CheckAndShowTooltip(pp.X, pp.Y);
		}

		void HandleMouseMove(object sender, MouseEventArgs e)
		{
			if(_selectAction != SelectActionEnum.MouseOver)
				return;
			CheckAndShowTooltip(e.X, e.Y);
		}

		/// <summary>
		/// Returns true whenever the hit test succeeds, so the caller stops trying other groups;
		/// text is rebuilt only when the hit target changes, the ToolTip is inactive or the mouse
		/// has just entered the plot area.
		/// </summary>
		bool CheckAndShowTooltip(ChartGroup g, int igroup, int x, int y)
		{
			int		i1 = -1;
			int		i2 = -1;
			// Any PlotElement other than Points hit-tests whole series, and the point index is
			// then forgotten.
			if(_plotElement != PlotElementEnum.Points)
			{
				if(ChartHitTest.HitTestSeries(g, x, y, ref i1))
				{
					if(i1 != _tIndexSeries || igroup != _group || !_toolTip.Active || _lastRegion != ChartRegionEnum.PlotArea)
					{
						_group = igroup;
						_tIndexSeries = i1;
						_tIndexPoint = -1;
						if(i1 >= 0)
						{
							ChartDataSeries series = g.ChartData[i1];
							SetTooltipSeriesInfo(series, i1);
							string text = _parser.Format(series.TooltipText);
							ShowTooltip(series, text, _group, _tIndexSeries, -1);
						}
						else
						{
							// A hit that yields a negative series index clears the text but still
							// counts as a hit.
							ShowTooltip();
						}
					}
					return true;
				}
			}
			else
			{
				if(ChartHitTest.HitTestSymbol(g, x, y, ref i1, ref i2))
				{
					if(i1 != _tIndexSeries || i2 != _tIndexPoint || igroup != _group || !_toolTip.Active || _lastRegion != ChartRegionEnum.PlotArea)
					{
						_group = igroup;
						_tIndexSeries = i1;
						_tIndexPoint = i2;
						if(i1 >= 0)
						{
							ChartDataSeries series = g.ChartData[i1];
							// Fills the point placeholders before formatting, so the series'
							// TooltipText can refer to values such as #YVAL.
							SetTooltipPointInfo(series, i1, i2);
							string text = _parser.Format(series.TooltipText);
							ShowTooltip(series, text, _group, _tIndexSeries, _tIndexPoint);
						}
						else
						{
							ShowTooltip();
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The chart's OnShowTooltip gets the event args before the text is set, so a handler can
		/// replace TooltipText.
		/// </summary>
		void ShowTooltip(object sender, string text)
		{
			ShowTooltipEventArgs	ttea = new ShowTooltipEventArgs(text);
			_chart.OnShowTooltip(sender, ttea);
			_toolTip.SetToolTip(_chart, ttea.TooltipText);
		}
		void ShowTooltip(object sender, string text, int group, int idxSeries, int idxPoint)
		{
			ShowTooltipEventArgs	ttea = new ShowTooltipEventArgs(text, group, idxSeries, idxPoint);
			_chart.OnShowTooltip(sender, ttea);
			_toolTip.SetToolTip(_chart, ttea.TooltipText);
		}

		/// <summary>
		/// Setting empty text clears the tooltip for the chart control.
		/// </summary>
		void ShowTooltip()
		{
			_toolTip.SetToolTip(_chart, "");
		}

		void CheckAndShowTooltip(int x, int y)
		{
			ChartRegionEnum region = _chart.ChartRegionFromCoord(x, y);
			if(region != ChartRegionEnum.ChartLabel)
			{
				// Resetting here makes re-entering the same label count as a change and show its
				// text again.
				_indxLabel = -1;
			}

			switch(region)
			{
				case ChartRegionEnum.Legend:
					// The first legend entry whose rectangle contains the point wins, scanning
					// groups and then series in order.
					for(int i = 0; i < _chart.ChartGroups.Count; i++)
					{
						ChartGroup grp = (ChartGroup)_chart.ChartGroups[i];
						for(int j = 0; j < grp.ChartData.SeriesList.Count; j++)
						{
							if(_chart.Legend.RectFromSeries(i, j).Contains(x, y))
							{
								// Legend entries use the same group and series indices as plot
								// hits. The entry text is set only when the entry changes, the
								// legend is entered, or the ToolTip is inactive.
								if(_tIndexSeries != j || _group != i || !_toolTip.Active || _lastRegion != region)
								{
									_group = i;
									_tIndexSeries = j;
									ChartDataSeries series = (ChartDataSeries)grp.ChartData[j];
									if(series.TooltipTextLegend.Length > 0)
									{
										SetTooltipSeriesInfo(series, j);
										string text = _parser.Format(series.TooltipTextLegend);
                                        ShowTooltip(_chart, text, _group, _tIndexSeries, -1);
									}
									else
									{
										ShowTooltip(_chart.Legend, _chart.Legend.TooltipText);
									}
								}
								// Set here because the return skips the assignment at the end of
								// the method.
								_lastRegion = region;
								return;
							}
						}
					}
					// && binds tighter than ||, so the legend's own text is shown when the legend
					// is just entered or when the mouse has just left an entry.
					if(region != _lastRegion || _group != -1 && _tIndexSeries != -1)
					{
						ShowTooltip(_chart.Legend, _chart.Legend.TooltipText);
					}
					_group = -1;
					_tIndexSeries = -1;
					break;
				case ChartRegionEnum.ChartLabel:
				{
					int	indxLabel = -1;
					if(_chart.ChartLabels.LabelFromCoord(x, y, ref indxLabel))
					{
						if(indxLabel != _indxLabel || !_toolTip.Active)
						{
							_indxLabel = indxLabel;
							Label	l = _chart.ChartLabels[indxLabel];
							SetTooltipLabelInfo(l);
							string text = _parser.Format(l.TooltipText);
							ShowTooltip(l, text);
						}
					}
					else
					{
						_indxLabel = -1;
						ShowTooltip();
					}
				}
					break;
				case ChartRegionEnum.PlotArea:
				{
					// Group 0 is tried first and group 1 only if group 0 misses; a point hit in
					// group 0 is never tested against group 1.
					ChartGroup grp0 = _chart.ChartGroups[0];
					ChartGroup grp1 = _chart.ChartGroups[1];
					bool	v1 = CheckAndShowTooltip(grp0, 0, x, y);
					if(!v1 && !CheckAndShowTooltip(grp1, 1, x, y))
					{
						// The indices are reset so the next hit in either group is treated as new.
						ShowTooltip();
						_group = -1;
						_tIndexSeries = -1;
						_tIndexPoint = -1;
					}
				}
					break;
				case ChartRegionEnum.Footer:
					// Text is set only when the region is entered, so moving within the footer
					// does not set it again.
					if(_lastRegion != region)
						ShowTooltip(_chart.Footer, _chart.Footer.TooltipText);
					break;
				case ChartRegionEnum.Header:
					if(_lastRegion != region)
						ShowTooltip(_chart.Header, _chart.Header.TooltipText);
					break;
				case ChartRegionEnum.XAxis:
					if(_lastRegion != region)
						ShowTooltip(_chart.ChartArea.AxisX, _chart.ChartArea.AxisX.TooltipText);
					break;
				case ChartRegionEnum.YAxis:
					if(_lastRegion != region)
						ShowTooltip(_chart.ChartArea.AxisY, _chart.ChartArea.AxisY.TooltipText);
					break;
				case ChartRegionEnum.Y2Axis:
					if(_lastRegion != region)
						ShowTooltip(_chart.ChartArea.AxisY2, _chart.ChartArea.AxisY2.TooltipText);
					break;
				// Any other region clears the tooltip once on entry.
				default: 
					if(_lastRegion != region)
					{
						ShowTooltip();
					}
					break;
			}
			// Stored after the switch so the next event compares against the region just handled.
			_lastRegion = region;
		}

		void SetTooltipSeriesInfo(ChartDataSeries series, int i)
		{
			// Clearing first drops point keys left by an earlier point tooltip.
			_parser.Clear();
			_parser["#TEXT"] = series.Label;
			_parser["#ISERIES"] = i;
		}
		void SetTooltipPointInfo(ChartDataSeries series, int i, int j)
		{
			_parser.Clear();
			_parser["#TEXT"] = series.Label;
			_parser["#ISERIES"] = i;
			_parser["#IPOINT"] = j;
			// Each array is bounds-checked on its own; with 10 Y values and j = 12, #YVAL stays
			// unset while shorter or longer arrays are unaffected.
			if(j < series.X.Length)
				_parser["#XVAL"] = series.X[j];
			if(j < series.Y.Length)
				_parser["#YVAL"] = series.Y[j];
			if(j < series.Y1.Length)
				_parser["#Y1VAL"] = series.Y1[j];
			if(j < series.Y2.Length)
				_parser["#Y2VAL"] = series.Y2[j];
			if(j < series.Y3.Length)
				_parser["#Y3VAL"] = series.Y3[j];
		}

		/// <summary>
		/// Fills the text, attach coordinates and the series and point indices from the label's
		/// AttachMethodData.
		/// </summary>
		void SetTooltipLabelInfo(Label l)
		{
			_parser["#TEXT"] = l.Text;
			_parser["#XVAL"] = l.AttachMethodData.X;
			_parser["#YVAL"] = l.AttachMethodData.Y;
			_parser["#ISERIES"] = l.AttachMethodData.SeriesIndex;
			_parser["#IPOINT"] = l.AttachMethodData.PointIndex;
		}
		#endregion
	}
}
