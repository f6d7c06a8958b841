/*
 * Describes one chart type setup covering type, stacking, lines, symbols, fit, exploded pie,
 * filled radar, inverted axes and 3D. Such a setup can be written to a DorviRo, tested against it,
 * or turned into localized text. Factory methods and constructors fill the fields. ApplyTo writes
 * them, MatchesChart checks only the fields that matter for the chart type, and GetDescription
 * builds the label. Only ChartGroups[0] and its series are read or changed.
 */
using System;

namespace C1.Win.DorviRo
{
	internal class ChartTypePreset 
	{
		public Chart2DTypeEnum GetChartType() { return chartType; }
		/// <summary>
		/// CreatePie sets exploded and use3D, and CreateRadar sets lines, symbols and filled.
		/// CreateWithChartType always sets inverted, and CreateBar and CreateArea always turn on
		/// use3D. CreateXYPlot passes its argument as stacked, turns symbols off and turns use3D
		/// on.
		/// </summary>
		public static ChartTypePreset CreatePie(bool t, bool st) { ChartTypePreset tmp = new ChartTypePreset(Chart2DTypeEnum.Pie); tmp.exploded = t; tmp.use3D = st; return tmp; }
		public static ChartTypePreset CreateRadar(bool S, bool si, bool fl) { ChartTypePreset tmp = new ChartTypePreset(Chart2DTypeEnum.Radar); tmp.lines = S; tmp.symbols = si; tmp.filled = fl; return tmp; }
		public static ChartTypePreset CreateWithChartType(Chart2DTypeEnum ty, bool st) { ChartTypePreset tmp = new ChartTypePreset(ty, st); tmp.inverted = true; return tmp; }
		public static ChartTypePreset CreateBar(bool st, bool H) { ChartTypePreset tmp = new ChartTypePreset(Chart2DTypeEnum.Bar, st); tmp.inverted = H; tmp.use3D = true; return tmp; }
		public static ChartTypePreset CreateArea(bool st) { ChartTypePreset tmp = new ChartTypePreset(Chart2DTypeEnum.Area, st); tmp.use3D = true; return tmp; }
		public static ChartTypePreset CreateXYPlot(bool l) { ChartTypePreset tmp = new ChartTypePreset(Chart2DTypeEnum.XYPlot, l); tmp.symbols = false; tmp.use3D = true; return tmp; }

		/// <summary>
		/// Defaults are an XY plot, not stacked, with lines, symbols and fit Line, and with no
		/// explode, fill, inversion or 3D.
		/// </summary>
		private Chart2DTypeEnum chartType = Chart2DTypeEnum.XYPlot;
		private bool stacked = false;
		private bool lines = true;
		private bool symbols = true;
		private FitTypeEnum fitType = FitTypeEnum.Line;
		private bool exploded = false;
		private bool filled = false;
		private bool inverted = false;
		private bool use3D = false;

		public ChartTypePreset(Chart2DTypeEnum type)
		{
			chartType = type;
		}

		public ChartTypePreset(Chart2DTypeEnum type, bool s)
		{
			chartType = type;
			stacked = s;
		}

		public ChartTypePreset(Chart2DTypeEnum type, bool s, bool line, bool symbol)
		{
			chartType = type;
			stacked = s;
			lines = line;
			symbols = symbol;
		}

		public ChartTypePreset(Chart2DTypeEnum type, bool s, bool line, bool symbol, 
			FitTypeEnum fit)
		{
			chartType = type;
			stacked = s;
			lines = line;
			symbols = symbol;
			fitType = fit;
		}

		public void ApplyTo(DorviRo chart)
		{
			// BeginInit and EndInit bracket all the changes below; keep every edit between them.
			chart.BeginInit();
			chart.ChartGroups[0].ChartType = chartType;
			chart.ChartGroups[0].Stacked = stacked;
			chart.ChartArea.Inverted = inverted;
			int si;
			int li;
			// find the max number supported for shape.
			li = 1;
			// si stays -1 when symbols are off. It becomes 0 when any series already has a shape,
			// so no shapes are assigned. Otherwise it becomes the count of SymbolShapeEnum values.
			si = -1;
			if(symbols)
			{
				foreach(ChartDataSeries cds in chart.ChartGroups[0].ChartData.SeriesList)
				{
					if(!cds.SymbolStyle.Shape.Equals(SymbolShapeEnum.None))
					{
						si = 0;
						break;
					}
				}
				if(si == -1)
				{
					si = Enum.GetValues(typeof(SymbolShapeEnum)).Length;
				}
			}
			// isDefault stays true only if every series offset is 0. Exploding then sets each
			// offset to 20; otherwise the existing offsets are kept.
			bool isDefault = true;
			// test the current offset.
			if(exploded)
			{
				foreach(ChartDataSeries cds in chart.ChartGroups[0].ChartData.SeriesList)
				{
					if(cds.Offset != 0)
					{
						isDefault = false;
						break;
					}
				}
			}

			// With lines on, a set pattern is kept and only None is turned into Solid. With lines
			// off, every pattern is forced to None.
			foreach(ChartDataSeries cds in chart.ChartGroups[0].ChartData.SeriesList)
			{
				if(lines)
				{
					if(cds.LineStyle.Pattern == LinePatternEnum.None)
					{
						cds.LineStyle.Pattern = LinePatternEnum.Solid;
					}
				}
				else
				{
					cds.LineStyle.Pattern = LinePatternEnum.None;
				}

				if(symbols)
				{
					// only change the None shape.
					if(cds.SymbolStyle.Shape == SymbolShapeEnum.None && si > 0)
					{
						// li cycles from 1 to si - 1. With si = 4 the shapes are 1, 2, 3 and then
						// 1 again, since (3 % 3) + 1 = 1.
						cds.SymbolStyle.Shape = (SymbolShapeEnum)li;
						li = (li % (si - 1)) + 1;
					}
				}
				else
				{
					cds.SymbolStyle.Shape = SymbolShapeEnum.None;
				}
				// FitType is written for every series whatever the chart type.
				cds.FitType = fitType;
				
				if(exploded)
				{
					if(isDefault)
					{
						cds.Offset = 20;
					}
				}
				else
				{
					cds.Offset = 0;
				}
			}
			// Filled is written for every chart type, not only Radar.
			chart.ChartGroups[0].Radar.Filled = filled;

			if(use3D)
			{
				// A flat view, with rotation and elevation both 0, becomes 45/45, and a zero depth
				// becomes 20. Non-zero settings are kept.
				if(chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
				{
					chart.ChartArea.PlotArea.View3D.Elevation = 45;
					chart.ChartArea.PlotArea.View3D.Rotation = 45;
				}
				if(chart.ChartArea.PlotArea.View3D.Depth == 0)
				{
					chart.ChartArea.PlotArea.View3D.Depth = 20;
				}
				chart.ChartGroups.Group0.Use3D = true;
			}
			else
			{
				chart.ChartGroups.Group0.Use3D = false;
			}
			
			chart.EndInit();
		}

		/// <summary>
		/// Returns false at the first mismatch. Stacked is compared only for Area, Bar, XYPlot and
		/// Radar, and Inverted only for Area, Bar and XYPlot. A Pie preset therefore matches any
		/// stacked or inverted setting.
		/// </summary>
		public bool MatchesChart(DorviRo chart)
		{
			if(chart.ChartGroups[0].ChartType != chartType)
				return false;

			if(chartType == Chart2DTypeEnum.Area || 
				chartType == Chart2DTypeEnum.Bar || 
				chartType == Chart2DTypeEnum.XYPlot || 
				chartType == Chart2DTypeEnum.Radar)
			{
				if(chart.ChartGroups[0].Stacked != stacked)
					return false;
			}

			if(chartType == Chart2DTypeEnum.Area ||
				chartType == Chart2DTypeEnum.Bar ||
				chartType == Chart2DTypeEnum.XYPlot)
			{
				if(chart.ChartArea.Inverted != inverted)
					return false;
			}

			// Fit type is checked for Area, and for Bubble, Polar, Radar and XYPlot when lines are
			// on. Line presence is checked for those four types, and symbol presence for those
			// four and Step. For Pie, exploded needs every offset non-zero and not exploded needs
			// every offset zero.
			foreach(ChartDataSeries cds in chart.ChartGroups[0].ChartData.SeriesList)
			{
				if(chartType == Chart2DTypeEnum.Area)
				{
					if(cds.FitType != fitType)
						return false;
				}
				else if (chartType == Chart2DTypeEnum.Bubble || 
					chartType == Chart2DTypeEnum.Polar || 
					chartType == Chart2DTypeEnum.Radar || 
					chartType == Chart2DTypeEnum.XYPlot)
				{
					if(lines)
					{
						if(cds.FitType != fitType)
							return false;
						if(cds.LineStyle.Pattern == LinePatternEnum.None)
							return false;
					}
					else
					{
						if(cds.LineStyle.Pattern != LinePatternEnum.None)
							return false;
					}
				}

				if(chartType == Chart2DTypeEnum.Bubble ||
					chartType == Chart2DTypeEnum.Polar ||
					chartType == Chart2DTypeEnum.Radar ||
					chartType == Chart2DTypeEnum.XYPlot ||
					chartType == Chart2DTypeEnum.Step)
				{
					if(symbols)
					{
						if(cds.SymbolStyle.Shape == SymbolShapeEnum.None)
							return false;
					}
					else
					{
						if(cds.SymbolStyle.Shape != SymbolShapeEnum.None)
							return false;
					}
				}

				if(chartType == Chart2DTypeEnum.Pie)
				{
					if(exploded)
					{
						if(cds.Offset == 0)
							return false;
					}
					else
					{
						if (cds.Offset != 0)
							return false;
					}
				}
			}

			if(chartType == Chart2DTypeEnum.Radar && 
				chart.ChartGroups[0].Radar.Filled != filled)
			{
				return false;
			}

			// With use3D the chart must have Use3D on, a non-zero depth and a non-flat view, which
			// is what ApplyTo sets.
			if(use3D)
			{
				if(! chart.ChartGroups.Group0.Use3D)
					return false;
				if(chart.ChartArea.PlotArea.View3D.Depth == 0)
					return false;
				if (chart.ChartArea.PlotArea.View3D.Rotation == 0 &&
					chart.ChartArea.PlotArea.View3D.Elevation == 0)
					return false;

			}
			else
			{
				// Without use3D, a mismatch needs all three: a non-zero depth, a non-flat view and
				// Use3D on. Depth 20 with rotation 0, elevation 0 and Use3D on still matches.
				if(chart.ChartArea.PlotArea.View3D.Depth != 0)
				{
					if (chart.ChartArea.PlotArea.View3D.Rotation != 0 || 
						chart.ChartArea.PlotArea.View3D.Elevation != 0)
					{
						if(chart.ChartGroups.Group0.Use3D)
							return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Builds a localized label from the type and the fields that type uses. An XYPlot with
		/// lines, Spline fit, symbols and use3D gives the X-Y chart text followed by the smooth
		/// lines, symbols and 3D parts. Types without a case, such as Step, get no text, and Pie
		/// ignores exploded and use3D.
		/// </summary>
		public string GetDescription()
		{
			string tmpstr = "";
			switch(chartType)
			{
				case Chart2DTypeEnum.XYPlot:
					tmpstr =C1.Util.Localization.LocalizationManager.GetString("X-Y chart");
					if(lines)
					{
						if(fitType == FitTypeEnum.Spline)
						{
							tmpstr += C1.Util.Localization.LocalizationManager.GetString(", smooth lines");
						}
						else
						{
							tmpstr += C1.Util.Localization.LocalizationManager.GetString(", lines");
						}
					}
					if(symbols)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", symbols");
					if(stacked)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", stacked");
					if(use3D)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", 3D");
					break;
				case Chart2DTypeEnum.Area:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Area chart");
					if(stacked)
						tmpstr += C1.Util.Localization.LocalizationManager.GetString(", stacked");
					if(use3D)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", 3D");
					break;
				case Chart2DTypeEnum.Bar:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Bar chart");
					if(stacked)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", stacked");
					if(use3D)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", 3D");
					break;
				case Chart2DTypeEnum.Bubble:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Bubble chart");
					if(lines)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", lines");
					break;
				case Chart2DTypeEnum.Candle:
					tmpstr =C1.Util.Localization.LocalizationManager.GetString("Candle chart");
					break;
				case Chart2DTypeEnum.HiLo:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Hi-low chart");
					break;
				case Chart2DTypeEnum.HiLoOpenClose:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Hi-low-open-close chart");
					break;
				case Chart2DTypeEnum.Pie:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Pie chart");
					break;
				case Chart2DTypeEnum.Polar:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Polar chart");
					if(lines)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", lines");
					if(symbols)
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", symbols");
					break;
				case Chart2DTypeEnum.Radar:
					tmpstr = C1.Util.Localization.LocalizationManager.GetString("Radar chart");
					// A filled radar leaves out the lines and symbols parts.
					if(filled)
					{
						tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", filled");
					}
					else
					{
						if(lines)
							tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", lines");
						if(symbols)
							tmpstr +=C1.Util.Localization.LocalizationManager.GetString(", symbols");
					}
					break;
			}
			return tmpstr;
		}
	}

}
