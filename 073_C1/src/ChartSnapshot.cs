/*
 * Captures the first chart group's type and display options as eight flag bits, along with its
 * data and saved view, so they can be described as text or written back to a chart. Bits 0 and 1
 * mark scatter and bar, and neither set means surface. Bits 2 to 6 are mesh, shade, contour, zone
 * and drop lines, and bit 7 is the XY_2D_Pos view. ReadFlags builds the bits, PackFlags turns them
 * into an int, and ApplyFlagCode or DescribeFlags turn such an int back.
 */
#pragma warning disable 1591

using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.VeldeRix;

internal class ChartSnapshot
{
	private System.Collections.BitArray flagBits = new BitArray(8, false);
	private Chart3DData chartData;
	private Chart3DViewState savedView;
	private VeldeRix chart;
	
	internal BitArray GetFlags()
	{
		return flagBits;
	}
	internal void SetFlags(BitArray value)
	{
		flagBits = value;
	}
	internal void ApplyFlagCode(int flags)
	{
		int[] ints = new int[1] { flags };
		// An int gives a 32-bit array, of which only bits 0 to 7 are read.
		flagBits = new BitArray(ints);
	}
	internal string DescribeFlags(int flags)
	{
		string s = "";
		int[] ints = new int[1] { flags };
		BitArray f = new BitArray(ints);
		// Scatter leaves out the mesh, shade and contour texts, but zone, drop lines and 2D are
		// still added. For 10 (bits 1 and 3) the result is the localized "Bar chart" plus ",
		// shaded" plus ".".
		if (f[0]) s += LocalizationManager.GetString("Scatter chart");
		else
		{
			if (f[1]) s += LocalizationManager.GetString("Bar chart");
			else s += LocalizationManager.GetString("Surface chart");
			if (f.Length > 2 && f[2]) s += LocalizationManager.GetString(", meshed");
			if (f.Length > 3 && f[3]) s += LocalizationManager.GetString(", shaded");
			if (f.Length > 4 && f[4]) s += LocalizationManager.GetString(", contoured");
		}
		if (f.Length > 5 && f[5]) s += LocalizationManager.GetString(", zoned");
		if (f.Length > 6 && f[6]) s += LocalizationManager.GetString(", drop lines");
		if (f.Length > 7 && f[7]) s += LocalizationManager.GetString(", 2D projection");
		return s + ".";
	}
	
	internal C1.Win.VeldeRix.Chart3DViewState GetSavedView()
	{
		return savedView;
	}
	internal void SetSavedView(C1.Win.VeldeRix.Chart3DViewState value)
	{
		savedView = value;
	}

	internal Chart3DData GetChartData()
	{
		return chartData;
	}

	internal C1.Win.VeldeRix.VeldeRix GetChart()
	{
		return chart;
	}

	public ChartSnapshot(VeldeRix chart3D)
	{
		this.SetFlags(ReadFlags(chart3D));
		chartData = chart3D.ChartGroups[0].ChartData;
		chart = chart3D;
		this.SetSavedView(chart3D.ChartArea.View.Save());
	}
	/// <summary>
	/// Bit i adds 2 to the power i, so bar plus shaded (bits 1 and 3) packs to 2 + 8 = 10.
	/// </summary>
	public static int PackFlags(System.Collections.BitArray array)
	{
		int n = 0;
		int p = 1;
		for(int i = 0 ; i < array.Length ; i++)
		{
			if (array[i]) n += p;
			p *= 2;
		}		
		return n;
	}
	
	public static BitArray ReadFlags(VeldeRix chart3D)
	{
		BitArray flags = new BitArray(8, false);
		if (chart3D.ChartGroups[0].ChartType == Chart3DTypeEnum.Scatter)
			flags[0] = true;
		else if (chart3D.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
			flags[1] = true;
		flags[2] = chart3D.ChartGroups[0].Elevation.IsMeshed;
		flags[3] = chart3D.ChartGroups[0].Elevation.IsShaded;
		flags[4] = chart3D.ChartGroups[0].Contour.IsContoured;
		flags[5] = chart3D.ChartGroups[0].Contour.IsZoned;
		flags[6] = chart3D.ChartGroups[0].Elevation.DropLines;
		flags[7] = chart3D.ChartArea.View.View3D == View3DEnum.XY_2D_Pos;
		return flags;
	}

	/// <summary>
	/// A null chart is ignored. The saved view is restored after the flags are written, so it comes
	/// last, and both steps run between o() and j().
	/// </summary>
	public void ApplyToChart(VeldeRix chart3D)
	{
		if (chart3D == null) return;
		chart3D.o();
		this.WriteToChart(chart3D);
		if (savedView != null) chart3D.ChartArea.View.Restore(savedView);
		chart3D.j();
	}

	internal void WriteToChart(VeldeRix chart3D)
	{
		chart3D.o();
		
		if (GetFlags()[0])
			chart3D.ChartGroups[0].ChartType = Chart3DTypeEnum.Scatter;
		else if (GetFlags()[1])
			chart3D.ChartGroups[0].ChartType = Chart3DTypeEnum.Bar;
		else
			chart3D.ChartGroups[0].ChartType = Chart3DTypeEnum.Surface;
		chart3D.ChartGroups[0].Elevation.IsMeshed = GetFlags()[2];
		chart3D.ChartGroups[0].Elevation.IsShaded = GetFlags()[3];
		chart3D.ChartGroups[0].Contour.IsContoured = GetFlags()[4];
		chart3D.ChartGroups[0].Contour.IsZoned = GetFlags()[5];
		chart3D.ChartGroups[0].Elevation.DropLines = GetFlags()[6];

		// A clear bit 7 resets the view to Default only when it is XY_2D_Pos, so any other view is
		// kept.
		if (GetFlags()[7])
			chart3D.ChartArea.View.View3D = View3DEnum.XY_2D_Pos;
		else if (chart3D.ChartArea.View.View3D == View3DEnum.XY_2D_Pos)
			chart3D.ChartArea.View.View3D = View3DEnum.Default;
						
		chart3D.j();
	}
};
#pragma warning restore 1591
