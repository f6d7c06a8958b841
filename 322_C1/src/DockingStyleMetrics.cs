/*
 * Fixed dock-guide sizes and dialog colours for each DockingStyle, built once by the static
 * constructor into a lookup keyed by style. Only VS2005, VS2012 and VS2010 have entries.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Resources;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking.Drawing;

internal static class DockingStyleMetrics {

	internal static Dictionary<DockingStyle, DockGuideColors> metricsByStyle;
	static DockingStyleMetrics() {
		metricsByStyle = new Dictionary<DockingStyle, DockGuideColors>();
		// VS2005 and VS2012 share the same 31/57 pixel sizes and light grey dialog colour.
		metricsByStyle.Add(DockingStyle.VS2005, new DockGuideColors()
		{
			ContentDimension = 31,
			ContentDimensionWithButtons = 57,
			ContentDialogDimension = 31,
			ContentDialogDimensionWithButtons = 57,
			ContentDialogButtonDimension = 2,
			ContentDialogColor = Color.FromArgb(228, 228, 228)
		});
		metricsByStyle.Add(DockingStyle.VS2012, new DockGuideColors()
		{
			ContentDimension = 31,
			ContentDimensionWithButtons = 57,
			ContentDialogDimension = 31,
			ContentDialogDimensionWithButtons = 57,
			ContentDialogButtonDimension = 2,
			ContentDialogColor = Color.FromArgb(228, 228, 228)
		});
		// VS2010 uses larger guides (38/73) and a white dialog background.
		metricsByStyle.Add(DockingStyle.VS2010, new DockGuideColors()
		{
			ContentDimension = 38,
			ContentDimensionWithButtons = 73,
			ContentDialogDimension = 38,
			ContentDialogDimensionWithButtons = 73,
			ContentDialogButtonDimension = 2,
			ContentDialogColor = Color.FromArgb(255, 255, 255)
		});
	}
}
