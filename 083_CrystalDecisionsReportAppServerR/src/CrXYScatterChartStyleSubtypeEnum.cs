/*
 * Lists the scatter chart subtypes in the band 70 to 79.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("ED338188-7EA3-11D4-9E22-00902741EE80")]
	public enum CrXYScatterChartStyleSubtypeEnum
	{
		/// <summary>
		/// First and Last bound the band, and First shares the value 70 with Regular.
		/// </summary>
		crXYScatterChartStyleSubtypeFirst = 70,
		crXYScatterChartStyleSubtypeLast = 79,
		crXYScatterChartStyleSubtypeRegular = 70,
		crXYScatterChartStyleSubtypeDualAxis = 71,
		crXYScatterChartStyleSubtypeWithLabels = 72,
		/// <summary>
		/// DualAxisWithLabels joins the features of 71 and 72 but has its own code, 73.
		/// </summary>
		crXYScatterChartStyleSubtypeDualAxisWithLabels = 73
	}
}
