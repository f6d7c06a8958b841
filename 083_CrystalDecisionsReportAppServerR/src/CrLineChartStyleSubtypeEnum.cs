/*
 * Lists the line chart subtypes in the band 10 to 19. Values 13 to 15 repeat 10 to 12 with markers
 * added.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("ED338182-7EA3-11D4-9E22-00902741EE80")]
	public enum CrLineChartStyleSubtypeEnum
	{
		/// <summary>
		/// First and Last mark the band's bounds rather than adding subtypes. First shares the
		/// value 10 with Regular.
		/// </summary>
		crLineChartStyleSubtypeFirst = 10,
		crLineChartStyleSubtypeLast = 19,
		crLineChartStyleSubtypeRegular = 10,
		crLineChartStyleSubtypeStacked = 11,
		crLineChartStyleSubtypePercentage = 12,
		crLineChartStyleSubtypeWithMarkers = 13,
		crLineChartStyleSubtypeStackedWithMarkers = 14,
		crLineChartStyleSubtypePercentageWithMarkers = 15
	}
}
