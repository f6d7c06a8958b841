/*
 * Shows WinForms tooltips over a chart by hit-testing the mouse position against chart regions,
 * labels, legend entries and data points. Once an owner is set and Enabled turns true, a ToolTip
 * and a NamedValues formatter are created and the owner's MouseMove and Click events are hooked;
 * SelectAction decides which of the two actually leads to findPoint. findPoint picks the region,
 * fills the formatter with placeholder values, expands the element's tooltip template, lets the
 * owner adjust the text through its tooltip event and hands the result to the ToolTip. The _active
 * fields remember the last target so the text is only set again when the target changes. The
 * owner's reset notification unhooks all three event handlers.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{  
		// Class handling tooltip functionality
		[TypeConverterAttribute(typeof(dorviRoTypeConverter))]
	public class ChartToolTip : IDisposable
	{
		// Tooltip owner
		internal DorviRo chart
		{
			// Moves the reset subscription from the old owner to the new one; assigning the same
			// owner again does nothing. Mouse handlers are not hooked here but by Enabled, so the
			// owner has to be assigned before Enabled changes for tooltips to appear.
			set
			{
				if(_owner != value)
				{
					if(_owner != null)
						_owner.NotifyReset -= new EventHandler(OnOwnerReset);
					_owner = value;
					if(_owner != null)
						_owner.NotifyReset += new EventHandler(OnOwnerReset);
				}
			}
		}
		// Whether tooltips are enabled.
		bool _enabled = false;
		// Tooltip implementation
		ToolTip _toolTip = null;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public ChartToolTip()
		{
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void Dispose()
		{
			// Only the ToolTip is released; afterwards the delay getters fall back to the cached
			// fields.
			if(_toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}
		}

		// Process reset event
		void OnOwnerReset(object sender, EventArgs e)
		{
			if(_owner != null)
			{
				// Detaches from the owner but leaves _owner, _enabled and the ToolTip as they are,
				// so no more mouse events reach findPoint.
				_owner.NotifyReset -= new EventHandler(OnOwnerReset);
				_owner.MouseMove -= new MouseEventHandler(OnOwnerMouseMoved);
				_owner.Click -= new EventHandler(OnOwnerClicked);
			}
		}

		// Tooltip owner
		DorviRo _owner = null;

		//////////////////////////////////////////////////////////
		/// Member variables

		private SelectActionEnum _selectAction = SelectActionEnum.MouseOver;
		/// <summary>
		/// These fields hold the last element given a tooltip; -1 or None means nothing, and
		/// findPoint compares each new hit against them to avoid setting the same text again.
		/// </summary>
		private PlotElementEnum _plotElement = PlotElementEnum.Points;
		private NamedValues _formatter = null;
		/// <summary>
		/// Delay values are cached here until the ToolTip exists, then copied into it when Enabled
		/// first creates it.
		/// </summary>
		private int _automaticDelay = 500;
		private int  _autoPopDelay = 5000;
		private int  _initialDelay = 500;
		private int _reshowDelay = 100;
		private ChartRegionEnum _activeRegion = ChartRegionEnum.None;
		private int _activePoint = -1;
		private int	_activeBarIndex = -1;
		private int _activeGroup = -1;
		private int _activeLabelIndex = -1;

		/// <summary>
		/// Gets or sets the action associated with tooltip.
		/// </summary>
		/// 
		[Localized("Gets or sets the action associated with tooltip.")]
		[DefaultValue(SelectActionEnum.MouseOver)]
		public SelectActionEnum SelectAction 
		{ 
			get
			{
				return _selectAction;
			}
			set 
			{
				if(_selectAction != value)
				{
					_selectAction = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the plot element.
		/// </summary>
		/// 
		[Localized("Gets or sets the plot element.")]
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
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the tooltip is enabled.
		/// </summary>
		/// 
		[Localized("Gets or sets a value indicating whether the tooltip is enabled.")]
		[DefaultValue(false)]
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if(_enabled != value)
				{
					_enabled = value;
					if(_owner != null)
					{
						// The ToolTip and formatter are created only once an owner exists, and
						// they stay alive when tooltips are switched off again.
						if(_toolTip == null)
						{
							_toolTip = new ToolTip();
							// AutomaticDelay goes first because the WinForms ToolTip derives the
							// other three delays from it (500 gives 5000, 500 and 100); the next
							// three lines then overwrite those with the cached values.
							_toolTip.AutomaticDelay = _automaticDelay;
							_toolTip.AutoPopDelay = _autoPopDelay;
							_toolTip.InitialDelay = _initialDelay;
							_toolTip.ReshowDelay = _reshowDelay;

						}
						if(_formatter == null)
							_formatter = new NamedValues();
						// Because of the change check above, setupControl runs once per real
						// switch, so each handler is added or removed at most once per toggle.
						setupControl();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the automatic delay for the tooltip.
		/// </summary>
		/// 
		[Localized("Gets or sets the automatic delay for the tooltip.")]
		[DefaultValue(500)]
		public int AutomaticDelay
		{
			get
			{
				// Reads from the live ToolTip when it exists, otherwise from the cached field;
				// every delay setter follows the same split.
				if(_toolTip != null)
					return _toolTip.AutomaticDelay;
				return _automaticDelay;
			}
			set
			{
				// On a live ToolTip this also resets AutoPopDelay, InitialDelay and ReshowDelay to
				// values derived from the new delay.
				if(_toolTip != null)
					_toolTip.AutomaticDelay = value;
				else
					_automaticDelay = value;
			}
		}
		/// <summary>
		/// Gets or sets the period of time the tooltip remains visible if the mouse pointer is 
		/// stationary within an area with specified tooltip text. 
		/// </summary>
		/// 
		[Localized("Gets or sets the period of time the tooltip remains visible if the mouse pointer is stationary within an area with specified tooltip text.")]
		[DefaultValue(5000)]
		public int AutoPopDelay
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
		/// Gets or sets the time that passes before the tooltip appears.
		/// </summary>
		/// 
		[Localized("Gets or sets the time that passes before the tooltip appears.")]
		[DefaultValue(500)]
		public int InitialDelay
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
		/// Gets or sets the length of time that must transpire before subsequent tooltip windows appear 
		/// as the mouse pointer moves from one area to another.
		/// </summary>
		/// 
		[Localized("Gets or sets the length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one area to another.")]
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

		private void setupControl()
		{
			if(_enabled)
			{
				_owner.MouseMove += new MouseEventHandler(OnOwnerMouseMoved);
				_owner.Click += new EventHandler(OnOwnerClicked);
			}
			else
			{
				_owner.MouseMove -= new MouseEventHandler(OnOwnerMouseMoved);
				_owner.Click -= new EventHandler(OnOwnerClicked);
			}

		}

		private void OnOwnerClicked(object sender, EventArgs e)
		{
			if(_selectAction != SelectActionEnum.Click)
				return;

			// Click carries no coordinates, so the current screen cursor position is converted to
			// the chart's client coordinates.
			Point pt = _owner.PointToClient(Control.MousePosition);
			findPoint(pt.X, pt.Y);
		}
		private void OnOwnerMouseMoved(object sender, MouseEventArgs e)
		{
			if(_selectAction != SelectActionEnum.MouseOver)
				return;
			findPoint(e.X, e.Y);
		}
		private bool processChartGroup(ChartGroup cg, int idx, int x , int y)
		{
			// pi receives the series index and bi the point index; the series hit-test leaves bi
			// at -1.
			int pi = -1, bi = -1;
			// Point approach checking
			if(_plotElement == PlotElementEnum.Points)
			{
				if(HitTestHelper.HitTestDataPoint(cg, x, y, ref pi, ref bi))
				{
					// Text is rebuilt only when the series, point or group differs from the last
					// one, or the ToolTip is inactive.
					if(pi != _activePoint || bi != _activeBarIndex || idx != _activeGroup || !_toolTip.Active)
					{
						_activeGroup = idx;
						_activePoint = pi;
						_activeBarIndex = bi;
						if(pi >= 0)
						{
							ChartDataSeries ds = cg.ChartData[pi];
							// Passes pi as series index and bi as point index, so the template can
							// use #ISERIES, #IPOINT and the value keys.
							setupFormatter(ds, pi, bi);
							string tip = _formatter.FormatTemplate(ds.TooltipText);
							doTipDisplay(ds, tip, _activeGroup, _activePoint, _activeBarIndex); 
						}
						else
							clearTipDisplay();
					}
					// A hit returns true even when the text is unchanged, so findPoint does not go
					// on to test the next group.
					return true;
				}
			}
			else
			{
				if(HitTestHelper.HitTestSeries(cg, x, y, ref pi))
				{
					if(pi != _activePoint || _activeGroup != idx || !_toolTip.Active)
					{
						_activeGroup = idx;
						_activePoint = pi;
						_activeBarIndex = -1;

						if(pi >= 0)
						{
							ChartDataSeries ds = cg.ChartData[pi];
							setupFormatter(ds, pi);
							string tip = _formatter.FormatTemplate(ds.TooltipText);
							doTipDisplay(ds, tip, _activeGroup, _activePoint, _activeBarIndex);
						}
						else
							clearTipDisplay();
					}
					return true;
				}
			}
			return false;
		}
		private void doTipDisplay(object sender, string tip)
		{
			
			// The owner raises its tooltip event with the proposed text first; whatever
			// TooltipText the handler leaves in the event args is what the ToolTip shows.
			ShowTooltipEventArgs e = new ShowTooltipEventArgs(tip);
			_owner._OnShowTooltip(sender, e);

			_toolTip.SetToolTip(_owner, e.TooltipText);
		}
		private void doTipDisplay(object sender, string tip, int s, int p, int b)
		{
			ShowTooltipEventArgs e = new ShowTooltipEventArgs(tip, s, p, b);
			_owner._OnShowTooltip(sender, e);

			_toolTip.SetToolTip(_owner, e.TooltipText);
		}
		private void clearTipDisplay()
		{
			// An empty string removes the tooltip text from the owner.
			_toolTip.SetToolTip(_owner, "");
		}
		private void findPoint(int x, int y)
		{
			ChartRegionEnum r = _owner.ChartRegionFromCoord(x, y);

			// Leaving the label region forgets the label, so coming back to the same label shows
			// its tooltip again.
			if(r != ChartRegionEnum.ChartLabel)
				_activeLabelIndex = -1;

			if(r == ChartRegionEnum.ChartLabel)
			{
				int li = -1;
				if(_owner.ChartLabels.LabelFromCoord(x, y, ref li))
				{
					if(li != _activeLabelIndex || !_toolTip.Active)
					{
						_activeLabelIndex = li;
						Label lbl = _owner.ChartLabels[li];
						setupFormatter(lbl);
						string tip = _formatter.FormatTemplate(lbl.TooltipText);
						doTipDisplay(lbl, tip);
					}
				}
				else
				{
					_activeLabelIndex = -1;
					clearTipDisplay();
				}
			}
			else if(r == ChartRegionEnum.PlotArea)
			{
				// get the groups
				ChartGroup cg2D = _owner.ChartGroups[0];
				ChartGroup cg3D = _owner.ChartGroups[1];

				// Group 0 is tested first, group 1 only when group 0 reports no hit; a miss in
				// both clears the tip and all point state. Both groups are indexed directly, so
				// ChartGroups needs at least two entries.
				if(!processChartGroup(cg2D, 0, x, y) && !processChartGroup(cg3D, 1, x, y))
				{
					clearTipDisplay();
					_activeGroup = -1;
					_activePoint = -1;
					_activeBarIndex = -1;
				}
			}
			else if(r == ChartRegionEnum.Legend)
			{
				for(int j = 0; j < _owner.ChartGroups.Count; j++)
				{
					ChartGroup g =  _owner.ChartGroups[j];
					for(int i = 0; i < g.ChartData.SeriesList.Count; i++)
					{
						// Every series of every group is checked against its legend entry
						// rectangle; the first match wins.
						if(_owner.Legend.RectFromSeries(j, i).Contains(x,y))
						{
							if(_activePoint != i || _activeGroup != j || !_toolTip.Active)
							{
								_activeGroup = j;
								_activePoint = i;
								ChartDataSeries ds = g.ChartData[i];
								// A series without legend tooltip text falls back to the legend's
								// own tooltip text.
								if(ds.TooltipTextLegend.Length > 0)
								{
									setupFormatter(ds, i);
									string tip = _formatter.FormatTemplate(ds.TooltipTextLegend);
									doTipDisplay(_owner, tip, _activeGroup, _activePoint, -1);
								}
								else
									doTipDisplay(_owner.Legend, _owner.Legend.TooltipText);
							}
							_activeRegion = r;
							// Returning here skips the region handling below, so the active region
							// is recorded just before.
							return;
						}
					}
				}
				// && binds tighter than ||: the legend's own text is shown on entering the legend
				// or when the previous target still has a group and point, not on every move
				// inside empty legend space.
				if(r != _activeRegion || _activeGroup != -1 && _activePoint != -1)
					doTipDisplay(_owner.Legend, _owner.Legend.TooltipText);
				_activeGroup = -1;
				_activePoint = -1;

			}
			else if(_activeRegion != r)
			{
				// Other regions show their text once on entry and ignore further moves inside the
				// same region; point state is cleared so returning to the plot area shows the
				// point tip again.
				_activeRegion = r;
				_activeGroup = -1;
				_activePoint = -1;
				_activeBarIndex = -1;
				switch(r)
				{
					case ChartRegionEnum.Footer:
						doTipDisplay(_owner.Footer, _owner.Footer.TooltipText);
						break;
					case ChartRegionEnum.Header:
						doTipDisplay(_owner.Header, _owner.Header.TooltipText);
						break;
					case ChartRegionEnum.XAxis:
						doTipDisplay(_owner.ChartArea.AxisX, _owner.ChartArea.AxisX.TooltipText);
						break;
					case ChartRegionEnum.YAxis:
						doTipDisplay(_owner.ChartArea.AxisY, _owner.ChartArea.AxisY.TooltipText);
						break;
					case ChartRegionEnum.Y2Axis:
						doTipDisplay(_owner.ChartArea.AxisY2, _owner.ChartArea.AxisY2.TooltipText);
						break;
					// Any region without its own case, including None, clears the text.
					default:
						clearTipDisplay();
						break;
				}
			}

			_activeRegion = r;
		}
		private void setupFormatter(ChartDataSeries ds, int si)
		{
			// Clearing first drops keys such as #IPOINT left by an earlier point lookup.
			_formatter.Clear();
			_formatter.SetValue("#TEXT", ds.Label);
			_formatter.SetValue("#ISERIES", si);
		}
		private void setupFormatter( ChartDataSeries ds, int si, int pi)
		{
			_formatter.Clear();
			_formatter.SetValue("#TEXT", ds.Label);
			_formatter.SetValue("#ISERIES", si);
			_formatter.SetValue("#IPOINT",  pi);
			// Value keys are set only when the point index lies inside that array; for example
			// point 3 with an X array of length 5 and an empty Y1 gives #XVAL but no #Y1VAL.
			if(pi < ds.X.Length)
				_formatter.SetValue("#XVAL", ds.X[pi]);
			if(pi < ds.Y.Length)
				_formatter.SetValue("#YVAL", ds.Y[pi]);
			if(pi < ds.Y1.Length)
				_formatter.SetValue("#Y1VAL", ds.Y1[pi]);
			if(pi < ds.Y2.Length)
				_formatter.SetValue("#Y2VAL", ds.Y2[pi]);
			if(pi < ds.Y3.Length)
				_formatter.SetValue("#Y3VAL", ds.Y3[pi]);
		}
		private void setupFormatter(Label lbl )
		{
			// Label placeholders come from the label's attachment data rather than from a series.
			_formatter.SetValue("#TEXT", lbl.Text);
			_formatter.SetValue("#XVAL", lbl.AttachMethodData.X);
			_formatter.SetValue("#YVAL", lbl.AttachMethodData.Y);
			_formatter.SetValue("#ISERIES", lbl.AttachMethodData.SeriesIndex);
			_formatter.SetValue("#IPOINT",  lbl.AttachMethodData.PointIndex);
		}


	}
}
