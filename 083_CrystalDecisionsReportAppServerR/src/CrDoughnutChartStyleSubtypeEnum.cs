/*
 * Lists the doughnut chart subtypes, which fall in the band 40 to 49.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("ED338185-7EA3-11D4-9E22-00902741EE80")]
	public enum CrDoughnutChartStyleSubtypeEnum
	{
		/// <summary>
		/// First and Last are bounds, not subtypes. First has the same value as Regular, so 40 can
		/// convert back to either name.
		/// </summary>
		crDoughnutChartStyleSubtypeFirst = 40,
		crDoughnutChartStyleSubtypeLast = 49,
		crDoughnutChartStyleSubtypeRegular = 40,
		crDoughnutChartStyleSubtypeMultiple = 41,
		crDoughnutChartStyleSubtypeMultipleProportional = 42
	}
}
