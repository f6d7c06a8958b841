// Written from its callers (stood in no part): how ChartPrinter fits the chart into the printed frame. The chart's
// print calls cast their scaling (PrintScaleEnum: ScaleNone, ScaleToFit, ScaleToHeight, ScaleToMax, ScaleToWidth)
// to it, so the members keep those values in that order.
namespace C1.Win.DorviRoBase
{
	internal enum PrintAlign
	{
		/// <summary>The chart keeps its own size.</summary>
		Stretch = 0,
		/// <summary>Width and height are scaled apart to fill the frame.</summary>
		FitBoth = 1,
		FitHeight = 2,
		/// <summary>Scaled by the smaller ratio, keeping the aspect.</summary>
		FitBestMatch = 3,
		FitWidth = 4,
	}
}
