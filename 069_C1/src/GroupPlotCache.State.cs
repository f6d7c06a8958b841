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
	private bool xLogarithmic;
	private bool yLogarithmic;

	// the symbol sizes of each series' points, and the shapes drawn for the points
	private int[][] pointSizes;
	private ShapeList plotPoints;

	// the polygons drawn for the series (3D lines and areas), kept for hit testing
	internal C1.Win.DorviRo.ElementList Rendered;
	internal C1.Win.DorviRo.ElementList AreasShiftedArray;
}
