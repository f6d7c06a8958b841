/*
 * Lists the pie chart subtypes in the band 30 to 39.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("ED338184-7EA3-11D4-9E22-00902741EE80")]
	public enum CrPieChartStyleSubtypeEnum
	{
		/// <summary>
		/// First and Last are bounds, not subtypes. First shares the value 30 with Regular.
		/// </summary>
		crPieChartStyleSubtypeFirst = 30,
		crPieChartStyleSubtypeLast = 39,
		crPieChartStyleSubtypeRegular = 30,
		crPieChartStyleSubtypeFaked3DRegular = 31,
		crPieChartStyleSubtypeMultiple = 32,
		crPieChartStyleSubtypeMultipleProportional = 33
	}
}
