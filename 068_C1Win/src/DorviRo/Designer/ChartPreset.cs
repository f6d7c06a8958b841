namespace C1.Win.DorviRo.Designer
{
	using System.Windows.Forms;

	using C1.Win.DorviRo;
	using C1.Util.Localization;


	/// <summary>
	/// Describes several predefined chart types and allows to apply them to the real chart.
	/// </summary>
	/// <exclude/>
	internal class ChartPreset
	{
		// List of X-Y line charts.
		static public ChartPreset[] XYPlotPresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false),
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true),
			LinePreset(false),
			new ChartPreset(Chart2DTypeEnum.XYPlot, true, true, false),
			new ChartPreset(Chart2DTypeEnum.XYPlot, true, true, true),
			LinePreset(true),
		};

		// List of 2D chart types for X-Y plot and for bubble.
		static public ChartPreset[] XYBubblePresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, false, true),
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false),
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true),
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false, FitTypeEnum.Spline),
			new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true, FitTypeEnum.Spline),
			new ChartPreset(Chart2DTypeEnum.Bubble, false, false, true),
			new ChartPreset(Chart2DTypeEnum.Bubble, false, true, true),
		};

		// List of 2D chart types for step chart.
		static public ChartPreset[] StepPresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.Step, false, true, false),
			new ChartPreset(Chart2DTypeEnum.Step, false, true, true),
			StepPreset(),
		};

		// List of bar charts.
		static public ChartPreset[] BarPresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.Bar, false),
			BarPreset(false, false),
			new ChartPreset(Chart2DTypeEnum.Bar, true),
			BarPreset(true, false),
			PercentBarPreset(false,false),
			PercentBarPreset(true,false),
		};

		// List of inverted bar charts.
		static public ChartPreset[] InvertedBarPresets = new ChartPreset[] 
		{
			TypedPreset(Chart2DTypeEnum.Bar, false),
			BarPreset(false, true),
			TypedPreset(Chart2DTypeEnum.Bar, true),
			BarPreset(true, true),
			PercentBarPreset(false,true),
			PercentBarPreset(true,true),
		};

		// List of area charts.
		static public ChartPreset[] AreaPresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.Area, false),
			AreaPreset(false),
			new ChartPreset(Chart2DTypeEnum.Area, true),
			AreaPreset(true),
			PercentAreaPreset(false),
			PercentAreaPreset(true),
		};

		// List of pie charts.
		static public ChartPreset[] PiePresets = new ChartPreset[] 
		{
			PlainPie(false,false),
			PlainPie(false,true),
			PlainPie(true,false),
			PlainPie(true,true),
		};

		// List of stock charts.
		static public ChartPreset[] HiLoPresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.HiLo),
			new ChartPreset(Chart2DTypeEnum.HiLoOpenClose),
			new ChartPreset(Chart2DTypeEnum.Candle),
		};

		// List of polar charts.
		static public ChartPreset[] PolarPresets = new ChartPreset[] 
		{
			new ChartPreset(Chart2DTypeEnum.Polar, false, false, true),
			new ChartPreset(Chart2DTypeEnum.Polar, false, true, false),
			new ChartPreset(Chart2DTypeEnum.Polar, false, true, true),
			RadarPreset(true, false, false),
			RadarPreset(true, true, false),
			RadarPreset(true, false, true),
		};

		// List of Gantt charts.
		static public ChartPreset[] GanttPresets = new ChartPreset[] 
		{
			GanttPreset(false),
			GanttPreset(true),
		};
		
		// List of pie charts with hole.
		static public ChartPreset[] DoughnutPresets = new ChartPreset[] 
		{
			HolePie(false,false),
			HolePie(false,true),
			HolePie(true,false),
			HolePie(true,true),
		};
		
		// List of cylindric bar charts.
		static public ChartPreset[] CylinderBarPresets = new ChartPreset[] 
		{
			CylinderBar(0, false),
			CylinderBar(1, false),
			CylinderBar(2, false),
			CylinderBar(0, true),
			CylinderBar(1, true),
			CylinderBar(2, true),
		};
		
		// List of cone bar charts.
		static public ChartPreset[] ConeBarPresets = new ChartPreset[] 
		{
			ConeBar(0, false),
			ConeBar(1, false),
			ConeBar(2, false),
			ConeBar(0, true),
			ConeBar(1, true),
			ConeBar(2, true),
		};

		// List of pyramidal bar charts.
		static public ChartPreset[] PyramidBarPresets = new ChartPreset[] 
		{
			PyramidBar(0, false),
			PyramidBar(1, false),
			PyramidBar(2, false),
			PyramidBar(0, true),
			PyramidBar(1, true),
			PyramidBar(2, true),
		};

		/// <summary>
		/// Returns the first matching preset, so the order of entries in each array decides which
		/// entry wins when several match. A groupIndex below zero leaves the group list box
		/// selection unchanged.
		/// </summary>
		static private bool FindMatch(ChartPreset[] charts, int groupIndex, DorviRo chart, ListBox chartGroupBox, ListBox chartTypeBox)
		{
			for (int i = 0; i < charts.Length; i++)
			{
				if (charts[i].MatchesChart(chart))
				{
					if (groupIndex >= 0)
					{
						chartGroupBox.SelectedIndex = groupIndex;
					}
					// The preset's array position is used directly as the list box index, so the
					// type list must show the entries in array order.
					chartTypeBox.SelectedIndex = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds a gallery type within the selected group, that matches current chart properties, selects it in the chart type list box.
		/// </summary>
		/// <param name="chart">DorviRo control.</param>
		/// <param name="chartGroupBox">List box with chart groups.</param>
		/// <param name="chartTypeBox">List box with chart types.</param>
		static public void ApplyGroupSelection(DorviRo chart, ListBox chartGroupBox, ListBox chartTypeBox)
		{
			// With no chart both list boxes keep their current selection.
			if (chart == null)
			{
				return;
			}

			bool found = false;
			// The case numbers must follow the order of items in the group list box and the group
			// indexes used in ReadChartSelection. An index outside 0 to 13 finds nothing.
			switch (chartGroupBox.SelectedIndex)
			{
				case 0: found = FindMatch(XYPlotPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 1: found = FindMatch(XYBubblePresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 2: found = FindMatch(StepPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 3: found = FindMatch(BarPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 4: found = FindMatch(InvertedBarPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 5: found = FindMatch(AreaPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 6: found = FindMatch(PiePresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 7: found = FindMatch(DoughnutPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 8: found = FindMatch(HiLoPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 9: found = FindMatch(PolarPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 10: found = FindMatch(GanttPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 11: found = FindMatch(CylinderBarPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 12: found = FindMatch(ConeBarPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
				case 13: found = FindMatch(PyramidBarPresets, -1, chart, chartGroupBox, chartTypeBox);	break;
			}
			
			if (!found)
			{
				// -1 clears the ListBox selection, showing that no entry in the current group
				// matches.
				chartTypeBox.SelectedIndex = -1;
			}

		}

		/// <summary>
		/// Finds a gallery type, that matches current chart properties, selects it in list boxes.
		/// </summary>
		/// <param name="chart">DorviRo control.</param>
		/// <param name="chartGroupBox">List box with chart groups.</param>
		/// <param name="chartTypeBox">List box with chart types.</param>
		static public void ReadChartSelection(DorviRo chart, ListBox chartGroupBox, ListBox chartTypeBox)
		{
			if (chart == null)
			{
				return;
			}

			// Groups are searched in a fixed order, and the first hit wins. XY presets with lines
			// also appear in XYBubblePresets, so such a chart always selects group 0.
			if (FindMatch(XYPlotPresets, 0, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(XYBubblePresets, 1, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(StepPresets, 2, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(BarPresets, 3, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(InvertedBarPresets, 4, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(AreaPresets, 5, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(PiePresets, 6, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(DoughnutPresets, 7, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(HiLoPresets, 8, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(PolarPresets, 9, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(GanttPresets, 10, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(CylinderBarPresets, 11, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(ConeBarPresets, 12, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}
			if (FindMatch(PyramidBarPresets, 13, chart, chartGroupBox, chartTypeBox))
			{
				return;
			}

			// No preset matched anywhere, so only the group is chosen from the chart type and the
			// type list box is left as it was.
			switch (chart.ChartGroups[0].ChartType)
			{
				case Chart2DTypeEnum.Gantt:
					chartGroupBox.SelectedIndex = 10;
					break;
				case Chart2DTypeEnum.Step:
					chartGroupBox.SelectedIndex = 2;
					break;
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
					chartGroupBox.SelectedIndex = 9;
					break;
				default:
					chartGroupBox.SelectedIndex = 0;
					break;
			}
		}
		/// <summary>
		/// Gets an inner chart type. 
		/// </summary>
		public Chart2DTypeEnum ChartType
		{
			get { return chartType; }
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a pie chart.
		/// </summary>
		/// <param name="sliced">Sliced pie.</param>
		/// <param name="threeDim">3D appearance.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset PlainPie(bool sliced, bool threeDim)
		{
			// Plain pie: innerRadius 0 is what separates it from HolePie in MatchesChart and
			// Describe.
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Pie);
			chart.sliced = sliced;
			chart.use3D = threeDim;
			chart.innerRadius = 0;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a pie chart with hole in the middle.
		/// </summary>
		/// <param name="sliced">Sliced pie.</param>
		/// <param name="threeDim">3D appearance.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset HolePie(bool sliced, bool threeDim)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Pie);
			chart.sliced = sliced;
			chart.use3D = threeDim;
			// Any positive value marks a doughnut. 50 is the radius written to the chart when this
			// preset is applied.
			chart.innerRadius = 50;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a radar chart.
		/// </summary>
		/// <param name="lines">True - radar has lines.</param>
		/// <param name="symbols">True - radar has symbols.</param>
		/// <param name="filled">True - radar is filled.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset RadarPreset(bool lines, bool symbols, bool filled)
		{
			// The lines flag is taken from the argument here instead of keeping its default of
			// true.
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Radar);
			chart.lines = lines;
			chart.symbols = symbols;
			chart.filled = filled;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes an inverted chart of the given type.
		/// </summary>
		/// <param name="chartType">Chart type.</param>
		/// <param name="stacked">Stacked.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset TypedPreset(Chart2DTypeEnum chartType, bool stacked)
		{
			ChartPreset chart = new ChartPreset(chartType, stacked);
			// Always inverted; the stacked flag is the only variable.
			chart.inverted = true;
			return chart;
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a bar chart with 3D appearance.
		/// </summary>
		/// <param name="stacked">Stacked.</param>
		/// <param name="inverted">Inverted.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset BarPreset(bool stacked, bool inverted)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Bar, stacked);
			chart.inverted = inverted;
			chart.use3D = true;
			return chart;
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a cylindric bar chart with 3D appearance.
		/// </summary>
		/// <param name="stacking">0 - not stacked, 1 - stacked, 2 - stacked 100%.</param>
		/// <param name="inverted">Inverted.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset CylinderBar(int stacking, bool inverted)
		{
			// stacking maps as follows: 0 gives neither flag, 1 gives stacked, 2 gives stacked and
			// 100%. Values above 2 give stacked only, and negative values give neither.
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Bar);
			chart.inverted = inverted;
			chart.use3D = true;
			chart.stacked = stacking > 0;
			chart.percent100 = stacking == 2;
			chart.barAppearance = BarAppearanceEnum.Cylinder;
			return chart;
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a cone bar chart with 3D appearance.
		/// </summary>
		/// <param name="stacking">0 - not stacked, 1 - stacked, 2 - stacked 100%.</param>
		/// <param name="inverted">Inverted.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset ConeBar(int stacking, bool inverted)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Bar);
			chart.inverted = inverted;
			chart.use3D = true;
			chart.stacked = stacking > 0;
			chart.percent100 = stacking == 2;
			chart.barAppearance = BarAppearanceEnum.Cone;
			return chart;
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a pyramidal bar chart with 3D appearance.
		/// </summary>
		/// <param name="stacking">0 - not stacked, 1 - stacked, 2 - stacked 100%.</param>
		/// <param name="inverted">Inverted.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset PyramidBar(int stacking, bool inverted)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Bar);
			chart.inverted = inverted;
			chart.use3D = true;
			chart.stacked = stacking > 0;
			chart.percent100 = stacking == 2;
			chart.barAppearance = BarAppearanceEnum.Pyramid;
			return chart;
		}

		/// <summary>
		/// Returns a gallery chart object, that describes an area chart with 3D appearance.
		/// </summary>
		/// <param name="stacked">Stacked.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset AreaPreset(bool stacked)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Area, stacked);
			chart.use3D = true;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a bar chart stacked 100%.
		/// </summary>
		/// <param name="threeDim">3D appearance.</param>
		/// <param name="inverted">Inverted.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset PercentBarPreset(bool threeDim, bool inverted)
		{
			// Percent presets are always stacked, because Is100Percent is paired with Stacked
			// here.
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Bar, true);
			chart.percent100 = true;
			chart.use3D = threeDim;
			chart.inverted = inverted;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes an area chart stacked 100%.
		/// </summary>
		/// <param name="threeDim">3D appearance.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset PercentAreaPreset(bool threeDim)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Area, true);
			chart.percent100 = true;
			chart.use3D = threeDim;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes an X-Y chart with lines in 3D.
		/// </summary>
		/// <param name="stacked">Stacked.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset LinePreset(bool stacked)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.XYPlot, stacked);
			// Lines keep their default of true, so this is a line-only 3D preset.
			chart.symbols = false;
			chart.use3D = true;
			return chart;	
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a Gantt chart.
		/// </summary>
		/// <param name="threeDim">3D appearance.</param>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset GanttPreset(bool threeDim)
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Gantt);
			chart.use3D = threeDim;
			// Always inverted, regardless of the 3D choice.
			chart.inverted = true;
			return chart;
		}

		/// <summary>
		/// Returns a gallery chart object, that describes a step chart in 3D.
		/// </summary>
		/// <returns>A gallery chart object.</returns>
		static public ChartPreset StepPreset()
		{
			ChartPreset chart = new ChartPreset(Chart2DTypeEnum.Step);
			// Lines stay true and symbols are off, which tells it apart from the non-3D entry with
			// symbols.
			chart.symbols = false;
			chart.use3D = true;
			return chart;
		}

		/// <summary>
		/// Gets or sets a chart type. 
		/// </summary>
		private Chart2DTypeEnum chartType = Chart2DTypeEnum.XYPlot;
		/// <summary>
		/// Gets or sets a value wether the chart is stacked. 
		/// </summary>
		private bool stacked = false;
		/// <summary>
		/// Gets or sets a value wether the chart contains lines. 
		/// </summary>
		private bool lines = true;
		/// <summary>
		/// Gets or sets a value wether the chart contains symbols. 
		/// </summary>
		private bool symbols = true;
		/// <summary>
		/// Gets or sets a value wether the chart contains curve fit. 
		/// </summary>
		private FitTypeEnum fitType = FitTypeEnum.Line;
		/// <summary>
		/// Gets or sets a value wether the chart is sliced. 
		/// </summary>
		private bool sliced = false;
		/// <summary>
		/// Gets or sets a value wether the chart is filled (used for radar charts). 
		/// </summary>
		private bool filled = false;
		/// <summary>
		/// Gets or sets a value wether the chart is inverted. 
		/// </summary>
		private bool inverted = false;
		/// <summary>
		/// Gets or sets a value wether the chart has 3D appearance. 
		/// </summary>
		private bool use3D = false;
		/// <summary>
		/// Gets or sets a value wether the chart is stacked 100%. 
		/// </summary>
		private bool percent100 = false;
		/// <summary>
		/// Gets or sets a value that determines inner diameter for a pie chart. 
		/// </summary>
		private int innerRadius = 0;
		/// <summary>
		/// Gets or sets a bar appearance. 
		/// </summary>
		private BarAppearanceEnum barAppearance = BarAppearanceEnum.Default;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartPreset"/> class.
		/// </summary>
		/// <param name="type">Chart type.</param>
		public ChartPreset(Chart2DTypeEnum type)
		{
			chartType = type;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartPreset"/> class.
		/// </summary>
		/// <param name="type">Chart type.</param>
		/// <param name="stacked">Stacked chart.</param>
		public ChartPreset(Chart2DTypeEnum type, bool stacked)
		{
			chartType = type;
			this.stacked = stacked;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartPreset"/> class.
		/// </summary>
		/// <param name="type">Chart type.</param>
		/// <param name="stacked">Stacked chart.</param>
		/// <param name="lines">With lines.</param>
		/// <param name="markers">With markers.</param>
		public ChartPreset(Chart2DTypeEnum type, bool stacked, bool lines, bool markers)
		{
			chartType = type;
			this.stacked = stacked;
			this.lines = lines;
			symbols = markers;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartPreset"/> class.
		/// </summary>
		/// <param name="type">Chart type.</param>
		/// <param name="stacked">Stacked chart.</param>
		/// <param name="lines">With lines.</param>
		/// <param name="markers">With markers.</param>
		/// <param name="fit">Curve fit type.</param>
		public ChartPreset(Chart2DTypeEnum type, bool stacked, bool lines, bool markers, FitTypeEnum fit)
		{
			chartType = type;
			this.stacked = stacked;
			this.lines = lines;
			symbols = markers;
			fitType = fit;
		}

		/// <summary>
		/// Applies some gallery type to the chart.
		/// </summary>
		/// <param name="chart">Chart to modify.</param>
		public void ApplyToChart(C1.Win.DorviRo.DorviRo chart)
		{
			// Only group 0 is reconfigured; other chart groups are left as they are.
			chart.ChartGroups[0].ChartType = chartType;
			chart.ChartGroups[0].Stacked = stacked;
			chart.ChartArea.Inverted = inverted;
			chart.ChartGroups[0].Is100Percent = percent100;
			chart.ChartGroups[0].Bar.Appearance = barAppearance;

			foreach (ChartDataSeries _cds in chart.ChartGroups[0].ChartData.SeriesList)
			{
				if (lines)
				{
					// An existing line pattern is kept. Only a hidden line is replaced, with
					// Solid, so user styling survives switching presets.
					if (_cds.LineStyle.Pattern == LinePatternEnum.None)
					{
						_cds.LineStyle.Pattern = LinePatternEnum.Solid;
					}
				}
				else
					_cds.LineStyle.Pattern = LinePatternEnum.None;

				if (symbols)
				{
					// The same rule applies to symbols: an existing shape is kept, and a hidden
					// symbol becomes Dot.
					if (_cds.SymbolStyle.Shape == SymbolShapeEnum.None)
					{
						_cds.SymbolStyle.Shape = SymbolShapeEnum.Dot;
					}
				}
				else
					_cds.SymbolStyle.Shape = SymbolShapeEnum.None;

				// The fit type is written only when the preset draws lines or is an Area chart.
				// Symbol-only presets keep each series' current fit.
				if ((lines)|| (chartType == Chart2DTypeEnum.Area))
				{
					_cds.FitType = fitType;
				}
				if (sliced)
				{
					// Any non-zero offset reads back as sliced in MatchesChart. 20 is the value
					// written here.
					_cds.Offset = 20;
				}
				else
					_cds.Offset = 0;
			}
			// Radar filling and pie inner radius are written for every preset type. A non-pie
			// preset therefore resets the inner radius to 0.
			chart.ChartGroups[0].Radar.Filled = filled;
			chart.ChartGroups[0].Pie.InnerRadius = innerRadius;

			// 3D is applied last, after the type and series styling, through the same helper used
			// for single groups.
			SetUse3D(use3D, chart, 0);
		}

		/// <summary>
		/// Switches 3D mode.
		/// </summary>
		/// <param name="is3D">3D.</param>
		/// <param name="chart">Chart to modify.</param>
		/// <param name="groupIndex">Chart group index.</param>
		static public void SetUse3D(bool is3D, C1.Win.DorviRo.DorviRo chart, int groupIndex)
		{
			if (is3D)
			{
				// Default angles are written only when both are zero, so an angle the user already
				// chose is kept. With rotation 0 and elevation 30, both stay unchanged.
				if ((chart.ChartArea.PlotArea.View3D.Rotation == 0)
					&& (chart.ChartArea.PlotArea.View3D.Elevation == 0))
				{
					chart.ChartArea.PlotArea.View3D.Elevation = 45;
					chart.ChartArea.PlotArea.View3D.Rotation = 45;
				}
				// A depth of zero would still draw flat, so it gets a default of 20. MatchesChart
				// treats depth 0 as not 3D.
				if (chart.ChartArea.PlotArea.View3D.Depth == 0)
				{
					chart.ChartArea.PlotArea.View3D.Depth = 20;
				}
				// Turning 3D off clears only the group flag and leaves the view angles and depth
				// in place. A later switch back on therefore reuses them.
				chart.ChartGroups[groupIndex].Use3D = true;
			}
			else
				chart.ChartGroups[groupIndex].Use3D = false;
		}

		/// <summary>
		/// Determines whether this chart's parameters match to some chart.
		/// </summary>
		/// <param name="chart">Chart to compare.</param>
		/// <returns>True if the same, false otherwise.</returns>
		public bool MatchesChart(DorviRo chart)
		{
			// Only chart group 0 is compared; settings of other chart groups never affect whether
			// a preset matches.
			if (chart.ChartGroups[0].ChartType != chartType)
				return false;
			// Stacking is compared only for these types. A Step, Pie or Gantt preset matches
			// whatever the chart's Stacked flag is.
			if (((chartType == Chart2DTypeEnum.Area)
				|| (chartType == Chart2DTypeEnum.Bar)
				|| (chartType == Chart2DTypeEnum.XYPlot)
				|| (chartType == Chart2DTypeEnum.Radar)) && (chart.ChartGroups[0].Stacked != stacked))
			{
				return false;
			}
			// Inversion is compared only for these types. Gantt is included because GanttPreset
			// always sets inverted to true.
			if (((chartType == Chart2DTypeEnum.Area)
				|| (chartType == Chart2DTypeEnum.Bar)
				|| (chartType == Chart2DTypeEnum.XYPlot)
				|| (chartType == Chart2DTypeEnum.Gantt)) && (chart.ChartArea.Inverted != inverted))
			{
				return false;
			}
			// Is100Percent is compared only for Area and Bar, the two types that have percent
			// presets.
			if (((chartType == Chart2DTypeEnum.Area)
				|| (chartType == Chart2DTypeEnum.Bar)) && (chart.ChartGroups[0].Is100Percent != percent100))
			{
				return false;
			}

			if ((chartType == Chart2DTypeEnum.Bar) && (chart.ChartGroups[0].Bar.Appearance != barAppearance))
			{
				return false;
			}

			if (chartType == Chart2DTypeEnum.Pie)
			{
				// Inner radius is compared only as zero against non-zero. A doughnut preset
				// (innerRadius 50) matches a chart with radius 10 or 80 as well, and a plain pie
				// matches only radius 0.
				if ((innerRadius == 0) && (chart.ChartGroups[0].Pie.InnerRadius > 0))
				{
					return false;
				}
				if ((innerRadius > 0) && (chart.ChartGroups[0].Pie.InnerRadius == 0))
				{
					return false;
				}
			}

			// With an empty series list none of the per-series checks run, so the match depends
			// only on group-level settings.
			foreach (ChartDataSeries cds in chart.ChartGroups[0].ChartData.SeriesList)
			{
				// For Area the fit type must match on every series even though Area presets have
				// no lines. This mirrors ApplyToChart, which writes the fit for Area regardless of
				// the lines flag.
				if ((chartType == Chart2DTypeEnum.Area) && (cds.FitType != fitType))
				{
					return false;
				}

				if ((chartType == Chart2DTypeEnum.XYPlot)
					|| (chartType == Chart2DTypeEnum.Polar)
					|| (chartType == Chart2DTypeEnum.Radar)
					|| (chartType == Chart2DTypeEnum.Bubble))
				{
					// The fit type is checked only when the preset has lines. Without lines
					// ApplyToChart leaves the fit untouched, so it cannot be part of the match.
					if (lines)
					{
						if (cds.FitType != fitType)
						{
							return false;
						}
						if (cds.LineStyle.Pattern == LinePatternEnum.None)
						{
							return false;
						}
					}
					else
					{
						if (cds.LineStyle.Pattern != LinePatternEnum.None)
						{
							return false;
						}
					}
				}

				// Step is included in the symbol check but not in the line check above, because
				// every Step preset has lines.
				if ((chartType == Chart2DTypeEnum.Bubble)
					|| (chartType == Chart2DTypeEnum.XYPlot)
					|| (chartType == Chart2DTypeEnum.Polar)
					|| (chartType == Chart2DTypeEnum.Radar)
					|| (chartType == Chart2DTypeEnum.Step))
				{
					if ((symbols) && (cds.SymbolStyle.Shape == SymbolShapeEnum.None))
					{
						return false;
					}
					if ((!symbols) && (cds.SymbolStyle.Shape != SymbolShapeEnum.None))
					{
						return false;
					}
				}

				if (chartType == Chart2DTypeEnum.Pie)
				{
					// Slicing is tested as zero against non-zero offset. ApplyToChart writes 20,
					// but any non-zero offset counts as sliced.
					if ((sliced) && (cds.Offset == 0))
					{
						return false;
					}
					if ((!sliced) && (cds.Offset != 0))
					{
						return false;
					}
				}
			}

			if ((chartType == Chart2DTypeEnum.Radar) && (chart.ChartGroups[0].Radar.Filled != filled))
			{
				return false;
			}

			// A 3D preset requires the same three conditions SetUse3D establishes: group 0 flag
			// on, non-zero depth, and a non-zero rotation or elevation.
			if (use3D)
			{
				if (!chart.ChartGroups.Group0.Use3D)
				{
					return false;
				}
				if (chart.ChartArea.PlotArea.View3D.Depth == 0)
				{
					return false;
				}
				if ((chart.ChartArea.PlotArea.View3D.Rotation == 0)
					&& (chart.ChartArea.PlotArea.View3D.Elevation == 0))
				{
					return false;
				}
			}
			else
			{
				// A flat preset is rejected only when all three 3D conditions hold at once. For
				// example, a chart with Use3D on but depth 0 still matches a flat preset.
				if (chart.ChartArea.PlotArea.View3D.Depth != 0)
				{
					if ((chart.ChartArea.PlotArea.View3D.Rotation != 0)
						|| (chart.ChartArea.PlotArea.View3D.Elevation != 0))
					{
						if (chart.ChartGroups.Group0.Use3D)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gets an string that describes a gallery chart. 
		/// </summary>
		public string Describe()
		{
			// A chart type with no case below returns an empty string.
			string text_loc_ = "";

			switch (chartType)
			{
				// X-Y chart.
				case Chart2DTypeEnum.XYPlot:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("X-Y chart");
					if (lines)
					{
						// A Spline fit gives the "smooth lines" wording; every other fit type is
						// described as plain lines.
						if (fitType == FitTypeEnum.Spline)
						{
							text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", smooth lines");
						}
						else
						{
							text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", lines");
						}
					}
					if (symbols)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", symbols");
					}
					if (stacked)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", stacked");
					}
					if (use3D)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 3D");
					}
					break;
				// Area chart.
				case Chart2DTypeEnum.Area:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Area chart");
					if (stacked)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", stacked");
					}
					if (use3D)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 3D");
					}
					if (percent100)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 100 %");
					}
					break;
				// Bar chart.
				case Chart2DTypeEnum.Bar:
					// A bar appearance not listed here leaves the base text empty, so the result
					// would start with the suffix, for example ", stacked".
					if (barAppearance == BarAppearanceEnum.Default)
					{
						text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Bar chart");
					}
					else if (barAppearance == BarAppearanceEnum.Cylinder)
					{
						text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Cylindric chart");
					}
					else if (barAppearance == BarAppearanceEnum.Cone)
					{
						text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Cone chart");
					}
					else if (barAppearance == BarAppearanceEnum.Pyramid)
					{
						text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Pyramidal chart");
					}
					// Suffixes are appended in a fixed order. A stacked 100% 3D cone reads "Cone
					// chart, stacked, 3D, 100 %".
					if (stacked)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", stacked");
					}
					if (use3D)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 3D");
					}
					if (percent100)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 100 %");
					}
					break;
				// Bubble chart.
				case Chart2DTypeEnum.Bubble:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Bubble chart");
					// Bubble descriptions mention lines only. The symbols flag is not described
					// for this type.
					if (lines)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", lines");
					}
					break;
				// Candle chart.
				case Chart2DTypeEnum.Candle:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Candle chart");
					break;
				// High-low chart.
				case Chart2DTypeEnum.HiLo:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Hi-low chart");
					break;
				// High-low-open-close chart.
				case Chart2DTypeEnum.HiLoOpenClose:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Hi-low-open-close chart");
					break;
				// Pie chart.
				case Chart2DTypeEnum.Pie:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Pie chart");
					if (sliced)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", sliced");
					}
					if (innerRadius > 0)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", with hole");
					}
					if (use3D)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 3D");
					}
					break;
				// Polar chart.
				case Chart2DTypeEnum.Polar:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Polar chart");
					if (lines)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", lines");
					}
					if (symbols)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", symbols");
					}
					break;
				// Radar chart.
				case Chart2DTypeEnum.Radar:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Radar chart");
					// A filled radar shows only ", filled". Lines and symbols are described only
					// for unfilled radars.
					if (filled)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", filled");
					}
					else
					{
						if (lines)
						{
							text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", lines");
						}
						if (symbols)
						{
							text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", symbols");
						}
					}
					break;
				// Gantt chart.
				case Chart2DTypeEnum.Gantt:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Gantt chart");
					if (use3D)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 3D");
					}
					break;
				// Step chart.
				case Chart2DTypeEnum.Step:
					text_loc_ = C1.Util.Localization.LocalizationManager.GetString("Step chart");
					if (symbols)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", symbols");
					}
					if (stacked)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", stacked");
					}
					if (use3D)
					{
						text_loc_ += C1.Util.Localization.LocalizationManager.GetString(", 3D");
					}
					break;
			}
			return text_loc_;
		}

		/// <summary>
		/// This mirrors the ListBox FindMatch but reports indexes through ref parameters. A
		/// groupIndex below zero leaves complexTypeIndex unchanged.
		/// </summary>
		static private bool FindMatch(ChartPreset[] charts, int groupIndex, DorviRo chart, ref int complexTypeIndex, ref int chartTypeIndex)
		{
			for (int i = 0; i < charts.Length; i++)
			{
				if (charts[i].MatchesChart(chart))
				{
					if (groupIndex >= 0)
					{
						complexTypeIndex = groupIndex;
					}
					chartTypeIndex = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds a gallery type within the given group, that matches current chart properties, returns its index.
		/// </summary>
		/// <param name="chart">DorviRo control.</param>
		/// <param name="complexTypeIndex">Chart group index.</param>
		/// <param name="chartTypeIndex">Chart type.</param>
		static public void ApplyGroupIndex(DorviRo chart, ref int complexTypeIndex, ref int chartTypeIndex)
		{
			if (chart == null)
			{
				return;
			}

			bool found = false;
			// The case numbers follow the same group order as ApplyGroupSelection.
			switch (complexTypeIndex)
			{
				case 0: found = FindMatch(XYPlotPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 1: found = FindMatch(XYBubblePresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 2: found = FindMatch(StepPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 3: found = FindMatch(BarPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 4: found = FindMatch(InvertedBarPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 5: found = FindMatch(AreaPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 6: found = FindMatch(PiePresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 7: found = FindMatch(DoughnutPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 8: found = FindMatch(HiLoPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 9: found = FindMatch(PolarPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 10: found = FindMatch(GanttPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 11: found = FindMatch(CylinderBarPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 12: found = FindMatch(ConeBarPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
				case 13: found = FindMatch(PyramidBarPresets, -1, chart, ref complexTypeIndex, ref chartTypeIndex); break;
			}

			if (!found)
			{
				// -1 marks that no entry in the given group matches.
				chartTypeIndex = -1;
			}
		}

		/// <summary>
		/// Finds a gallery type, that matches current chart properties, returns indexes of the groups in selection boxes.
		/// </summary>
		/// <param name="chart">DorviRo control.</param>
		/// <param name="complexTypeIndex">Chart group index.</param>
		/// <param name="chartTypeIndex">Chart type.</param>
		static public void ReadChartIndex(DorviRo chart, ref int complexTypeIndex, ref int chartTypeIndex)
		{
			if (chart == null)
			{
				return;
			}

			// The search order and group indexes are the same as in ReadChartSelection, so the
			// first matching group wins.
			if (FindMatch(XYPlotPresets, 0, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(XYBubblePresets, 1, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(StepPresets, 2, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(BarPresets, 3, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(InvertedBarPresets, 4, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(AreaPresets, 5, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(PiePresets, 6, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(DoughnutPresets, 7, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(HiLoPresets, 8, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(PolarPresets, 9, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(GanttPresets, 10, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(CylinderBarPresets, 11, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(ConeBarPresets, 12, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}
			if (FindMatch(PyramidBarPresets, 13, chart, ref complexTypeIndex, ref chartTypeIndex))
			{
				return;
			}

			// When nothing matches, Gantt charts go to group 10 and all other types go to group 0.
			// chartTypeIndex keeps its previous value.
			if (chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt)
			{
				complexTypeIndex = 10;
				return;
			}
			complexTypeIndex = 0;
		}
	}
}
