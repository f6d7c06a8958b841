// Written from its callers: the other half of the partial GroupPlotCache (in no part), the transform, bounds and
// point state that GroupPlotCache.cs sets in SetTransform, UpdateBounds and SetPointSizes and reads when it maps
// data to pixels.
internal partial class GroupPlotCache
{
	// data to pixel: pixel = value * scale + offset, per data axis (swapped to screen axes when transposed)
	private double xScale;
	private double yScale;
	private double xOffset;
	private double yOffset;
	private bool isTransposed;

	// the limits and log flags of the axes the group is plotted on
	private double xMin;
	private double xMax;
	private double yMin;
	private double yMax;
	internal bool xLogarithmic;
	internal bool yLogarithmic;

	// the symbol sizes of each series' points, and the shapes drawn for the points
	private int[][] pointSizes;
	private ShapeList plotPoints;

	// the polygons drawn for the series (3D lines and areas), kept for hit testing
	internal C1.Win.DorviRo.ElementList Rendered;
	internal C1.Win.DorviRo.ElementList AreasShiftedArray;
}

// Written from their callers (the bar, candle and Gantt renderers), in no part: the plot caches of those chart types,
// which keep beside the group's entries what their renderers record for hit testing.

/// <summary>The plot cache of a bar chart: its series' points and, in 3D, the bars' polygons.</summary>
internal class BarPlotCache : GroupPlotCache
{
	internal BarPlotCache(ChartPanel panel, C1.Win.DorviRo.ChartGroup group) : base(panel, group)
	{
	}

	internal SeriesPointIndex Series;
	internal C1.Win.DorviRo.ElementList UnSortedGeometry;
}

/// <summary>The plot cache of the high-low and candle charts.</summary>
internal class HiLoPlotCache : GroupPlotCache
{
	internal HiLoPlotCache(ChartPanel panel, C1.Win.DorviRo.ChartGroup group) : base(panel, group)
	{
	}
}

/// <summary>The plot cache of a Gantt chart: the bars' bounds and, in 3D, their polygons.</summary>
internal class GanttPlotCache : GroupPlotCache
{
	internal GanttPlotCache(ChartPanel panel, C1.Win.DorviRo.ChartGroup group) : base(panel, group)
	{
	}

	internal BoundsList ChartLabelsStyles;
	internal C1.Win.DorviRo.ElementList r3d;
}
