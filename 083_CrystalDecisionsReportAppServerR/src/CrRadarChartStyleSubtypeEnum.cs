/*
 * Lists the radar chart subtypes in the band 80 to 89.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("ED338189-7EA3-11D4-9E22-00902741EE80")]
	public enum CrRadarChartStyleSubtypeEnum
	{
		/// <summary>
		/// First and Last only bound the band. First shares the value 80 with Regular, so 80 can
		/// read back as either name.
		/// </summary>
		crRadarChartStyleSubtypeFirst = 80,
		crRadarChartStyleSubtypeLast = 89,
		crRadarChartStyleSubtypeRegular = 80,
		crRadarChartStyleSubtypeStacked = 81,
		crRadarChartStyleSubtypeDualAxis = 82
	}
}
