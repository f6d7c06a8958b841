/*
 * Lists the stock chart subtypes in the band 100 to 109. Only 100 and 101 are named.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("ED33818B-7EA3-11D4-9E22-00902741EE80")]
	public enum CrStockedChartStyleSubtypeEnum
	{
		/// <summary>
		/// First and Last are bounds. First shares the value 100 with HighLow.
		/// </summary>
		crStockedChartStyleSubtypeFirst = 100,
		crStockedChartStyleSubtypeLast = 109,
		crStockedChartStyleSubtypeHighLow = 100,
		crStockedChartStyleSubtypeHighLowOpenClose = 101
	}
}
