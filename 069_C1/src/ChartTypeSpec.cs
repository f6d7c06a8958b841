/*
 * Describes one preset chart style (type, stacking, lines, symbols, fit, pie offset, radar fill,
 * inversion and 3D) and moves it between the preset and a DorviRo chart. The static Create methods
 * fill in the flags for one type. Apply resets the chart and writes the flags onto chart group 0,
 * its series and the 3D view. Matches reads the same places back to tell whether the chart already
 * shows this preset, and GetDescription builds a localized label from the flags. Only
 * ChartGroups[0] is read or written.
 */
using System;
using System.Windows.Forms;
using C1.Win.DorviRo;


internal class ChartTypeSpec
{
	Chart2DTypeEnum Type;
	bool stacked;
	FitTypeEnum FitType;
	bool Offset;
	bool Fill;
	bool inverted;
	bool use3D;

	public Chart2DTypeEnum ChartType
	{
		get
		{
			return Type;
		}
	}

	public static ChartTypeSpec CreatePie(bool offset, bool three_D)
	{
		ChartTypeSpec tm = new ChartTypeSpec( Chart2DTypeEnum.Pie );
		tm.Offset = offset;
		tm.use3D = three_D;
		return tm;
	}

	public static ChartTypeSpec CreateRadar(bool lines, bool symbols, bool fill)
	{
		ChartTypeSpec tm = new ChartTypeSpec( Chart2DTypeEnum.Radar );
		tm.Lines = lines;
		tm.Symbols = symbols;
		tm.Fill = fill;
		return tm;
	}

	/// <summary>
	/// Unlike the other factories, this one always sets inverted to true and leaves 3D off.
	/// </summary>
	public static ChartTypeSpec CreateFor(Chart2DTypeEnum type, bool stacked)
	{
		ChartTypeSpec tm = new ChartTypeSpec ( type, stacked );
		tm.inverted = true;
		return tm;
	}

	public static ChartTypeSpec CreateBar(bool stacked, bool inverted)
	{
		ChartTypeSpec tm = new ChartTypeSpec( Chart2DTypeEnum.Bar, stacked );
		tm.inverted = inverted;
		tm.use3D = true;
		return tm;
	}

	public static ChartTypeSpec CreateArea(bool stacked)
	{
		ChartTypeSpec tm = new ChartTypeSpec( Chart2DTypeEnum.Area, stacked );
		tm.use3D = true;
		return tm;
	}

	public static ChartTypeSpec CreateXYPlot(bool stacked)
	{
		ChartTypeSpec tm = new ChartTypeSpec( Chart2DTypeEnum.XYPlot, stacked );
		tm.Symbols = false;
		tm.use3D = true;
		return tm;
	}

	/// <summary>
	/// These initializers run before any constructor body, so every preset shows lines and symbols
	/// unless a constructor or factory turns them off.
	/// </summary>
	bool Lines = true;
	bool Symbols = true;

	public ChartTypeSpec(Chart2DTypeEnum type) 
	{
		Type = type;
	}

	public ChartTypeSpec(Chart2DTypeEnum type, bool stacked)
	{
		Type = type;
		this.stacked = stacked;
	}

	public ChartTypeSpec(Chart2DTypeEnum type, bool stacked,
		bool lines, bool symbols)
	{
		Type = type;
		this.stacked = stacked;
		Lines = lines;
		Symbols = symbols;
	}

	public ChartTypeSpec(Chart2DTypeEnum type, bool stacked,
		bool lines, bool symbols,
		FitTypeEnum fittype)
	{
		Type = type;
		this.stacked = stacked;
		Lines = lines;
		Symbols = symbols;
		FitType = fittype;
	}

	public void Apply(DorviRo cs)
	{
		cs.Reset();
		cs.ChartGroups[0].ChartType = Type;
		cs.ChartGroups[0].Stacked = stacked;
		cs.ChartArea.Inverted = inverted;
		// symbol is the next shape number to hand out. symbolTypes stays -1 until decided, then
		// becomes either 0, which disables automatic shapes, or the count of shape enum values.
		int symbol = 1;
		int symbolTypes = -1;


		if ( Symbols )
		{
			foreach ( ChartDataSeries s in cs.ChartGroups[0].ChartData.SeriesList )
			{
				// If any series already has a shape, existing shapes are kept and no series is
				// given a new one.
				if ( !s.SymbolStyle.Shape.Equals( SymbolShapeEnum.None ) )
				{
					symbolTypes = 0;
					break;
				}
			}
			if ( symbolTypes == -1 )
			{
				symbolTypes = System.Enum.GetValues(typeof(SymbolShapeEnum)).Length;
			}
		}

		// Offsets of 20 are applied only when every series starts at offset 0, so an offset
		// already set on any series is left as it is.
		bool areAllSeriesWithoutOffset = true;
		if ( Offset ) 
		{
			foreach ( ChartDataSeries s in cs.ChartGroups[0].ChartData.SeriesList ) 
			{
				if ( s.Offset != 0 ) 
				{
					areAllSeriesWithoutOffset = false;
					break;
				}
			}
		}

		foreach ( ChartDataSeries s in cs.ChartGroups[0].ChartData.SeriesList )
		{
			if ( Lines )
			{
				if ( s.LineStyle.Pattern == LinePatternEnum.None )
				{
					s.LineStyle.Pattern = LinePatternEnum.Solid;
				}
			}
			else
			{
				s.LineStyle.Pattern = LinePatternEnum.None;
			}

			if ( Symbols )
			{
				if ( s.SymbolStyle.Shape == SymbolShapeEnum.None && symbolTypes > 0 )
				{
					s.SymbolStyle.Shape = (SymbolShapeEnum)symbol;
					// Cycles through shape numbers 1 to symbolTypes-1 and never hands out 0; with
					// 5 enum values the sequence is 1, 2, 3, 4, 1, and so on.
					symbol = ( symbol % (symbolTypes - 1) ) + 1;
				}
			}
			else
			{
				s.SymbolStyle.Shape = SymbolShapeEnum.None;
			}

			// Every series gets the preset's fit type, which is the enum's default value unless
			// the five-argument constructor set it.
			s.FitType = FitType;

			if ( Offset ) 
			{
				if ( areAllSeriesWithoutOffset ) 
				{
					s.Offset = 20;
				}
			}
			else
			{
				s.Offset = 0;
			}
		}

		cs.ChartGroups[0].Radar.Filled = Fill;
		// A view with both rotation and elevation at 0 becomes 45/45, and a depth of 0 becomes 20,
		// so turning on 3D always yields a visible tilt and depth; views already set up are kept.
		if ( use3D ) 
		{
			//3D
			if ( cs.ChartArea.PlotArea.View3D.Rotation == 0 && 
				cs.ChartArea.PlotArea.View3D.Elevation == 0 ) 
			{
				cs.ChartArea.PlotArea.View3D.Elevation = 45;
				cs.ChartArea.PlotArea.View3D.Rotation = 45;
			}
			if (cs.ChartArea.PlotArea.View3D.Depth == 0) 
			{
				cs.ChartArea.PlotArea.View3D.Depth = 20;
			}
			cs.ChartGroups.Group0.Use3D = true;
		} 
		else 
		{
			cs.ChartGroups.Group0.Use3D = false;
		}
		cs.Invalidate();
	}

	public bool Matches(DorviRo cs)
	{
		if (cs.ChartGroups[0].ChartType != Type)
			return false;

		// Stacking is compared only for Area, Bar, XYPlot and Radar, and inversion only for the
		// first three; other types ignore those flags.
		if (Type == Chart2DTypeEnum.Area || Type == Chart2DTypeEnum.Bar ||
			Type == Chart2DTypeEnum.XYPlot ||Type == Chart2DTypeEnum.Radar)
		{
			if (cs.ChartGroups[0].Stacked != stacked)
				return false;
		}

		if (Type == Chart2DTypeEnum.Area || Type == Chart2DTypeEnum.Bar ||
			Type == Chart2DTypeEnum.XYPlot)
		{
			if (cs.ChartArea.Inverted != inverted)
				return false;
		}

		// The per-series checks pass trivially when the series list is empty.
		foreach ( ChartDataSeries s in cs.ChartGroups[0].ChartData.SeriesList )
		{
			if (Type == Chart2DTypeEnum.Area)
			{
				if (s.FitType != FitType)
					return false;
			}
			if (Type == Chart2DTypeEnum.Bubble || Type == Chart2DTypeEnum.Polar ||
				Type == Chart2DTypeEnum.Radar || Type == Chart2DTypeEnum.XYPlot)
			{
				// With lines on, a series matches only when it has a line pattern and the same fit
				// type; with lines off, any pattern fails the match.
				if (Lines == true && (s.FitType != FitType ||
					s.LineStyle.Pattern == LinePatternEnum.None))
					return false;

				if (Lines == false && s.LineStyle.Pattern !=
					LinePatternEnum.None)
					return false;
			}

			if (Type == Chart2DTypeEnum.Bubble || Type == Chart2DTypeEnum.Polar ||
				Type == Chart2DTypeEnum.Radar || Type == Chart2DTypeEnum.XYPlot)
			{
				if (Symbols == true && s.SymbolStyle.Shape == SymbolShapeEnum.None)
					return false;
				if (Symbols == false && s.SymbolStyle.Shape != SymbolShapeEnum.None)
					return false;
			}

			// For pies, the offset flag requires only a non-zero offset, not the exact value 20
			// that Apply writes.
			if (Type == Chart2DTypeEnum.Pie)
			{
				if (Offset == true && s.Offset == 0)
					return false;
				if (Offset == false && s.Offset != 0)
					return false;
			}
		}

		if (Type == Chart2DTypeEnum.Radar)
		{
			if (cs.ChartGroups[0].Radar.Filled != Fill)
				return false;
		}

		if (use3D)
		{
			if (cs.ChartGroups.Group0.Use3D ==  false)
				return false;
			if (cs.ChartArea.PlotArea.View3D.Depth == 0)
				return false;
			if (cs.ChartArea.PlotArea.View3D.Rotation == 0 &&
				cs.ChartArea.PlotArea.View3D.Elevation == 0)
				return false;
		}
		else
		{
			// A 2D preset fails only when the chart is fully 3D: depth non-zero, a tilt in
			// rotation or elevation, and Use3D set. If any one of these is missing, the chart
			// still counts as a match.
			if (cs.ChartArea.PlotArea.View3D.Depth != 0)
			{
				if (cs.ChartArea.PlotArea.View3D.Rotation != 0 ||
					cs.ChartArea.PlotArea.View3D.Elevation != 0)
				{
					if (cs.ChartGroups.Group0.Use3D == true)
						return false;
				}
			}
		}
		return true;
	}

	public string GetDescription()
	{
		string ret = "";
		// Types without a case return an empty string. Each fragment is a separate localized
		// string appended in order; for example, an XYPlot with spline lines, symbols and 3D joins
		// "X-Y chart", ", smooth lines", ", symbols" and ", 3D".
		switch (Type)
		{
			case Chart2DTypeEnum.XYPlot:
				ret = C1.Util.Localization.LocalizationManager.GetString("X-Y chart");
				if (Lines)
				{
					if (FitType == FitTypeEnum.Spline)
						ret += C1.Util.Localization.LocalizationManager.GetString(", smooth lines");
					else
						ret += C1.Util.Localization.LocalizationManager.GetString(", lines");
				}
				if (Symbols)
					ret += C1.Util.Localization.LocalizationManager.GetString(", symbols");
				if (stacked)
					ret += C1.Util.Localization.LocalizationManager.GetString(", stacked");
				if (use3D)
					ret += C1.Util.Localization.LocalizationManager.GetString(", 3D");
				break;
			case Chart2DTypeEnum.Area:
				ret = C1.Util.Localization.LocalizationManager.GetString("Area chart");
				if (stacked)
					ret += C1.Util.Localization.LocalizationManager.GetString(", stacked");
				if (use3D)
					ret += C1.Util.Localization.LocalizationManager.GetString(", 3D");
				break;
			case Chart2DTypeEnum.Bar:
				ret = C1.Util.Localization.LocalizationManager.GetString("Bar chart");
				if (stacked)
					ret += C1.Util.Localization.LocalizationManager.GetString(", stacked");
				if (use3D)
					ret += C1.Util.Localization.LocalizationManager.GetString(", 3D");
				break;
			case Chart2DTypeEnum.Bubble:
				ret = C1.Util.Localization.LocalizationManager.GetString("Bubble chart");
				if (Lines)
					ret += C1.Util.Localization.LocalizationManager.GetString(", lines");
				break;
			case Chart2DTypeEnum.Candle:
				ret = C1.Util.Localization.LocalizationManager.GetString("Candle chart");
				break;
			case Chart2DTypeEnum.HiLo:
				ret = C1.Util.Localization.LocalizationManager.GetString("Hi-low chart");
				break;
			case Chart2DTypeEnum.HiLoOpenClose:
				ret = C1.Util.Localization.LocalizationManager.GetString("Hi-low-open-close chart");
				break;
			case Chart2DTypeEnum.Pie:
				ret = C1.Util.Localization.LocalizationManager.GetString("Pie chart");
				break;
			case Chart2DTypeEnum.Polar:
				ret = C1.Util.Localization.LocalizationManager.GetString("Polar chart");
				if (Lines)
					ret += C1.Util.Localization.LocalizationManager.GetString(", lines");
				if (Symbols)
					ret += C1.Util.Localization.LocalizationManager.GetString(", symbols");
				break;
			case Chart2DTypeEnum.Radar:
				ret = C1.Util.Localization.LocalizationManager.GetString("Radar chart");
				// A filled radar is described only as filled; lines and symbols are named only for
				// unfilled ones.
				if (Fill)
					ret += C1.Util.Localization.LocalizationManager.GetString(", filled");
				else
				{
					if (Lines)
						ret += C1.Util.Localization.LocalizationManager.GetString(", lines");
					if (Symbols)
						ret += C1.Util.Localization.LocalizationManager.GetString(", symbols");
				}
				break;
		}
		return ret;
	}

}
