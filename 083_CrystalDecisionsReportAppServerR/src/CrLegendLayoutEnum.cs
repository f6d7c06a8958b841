/*
 * Chooses what a legend shows: percentage, amount or custom. Invalid is -1, below every real
 * choice.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("A8477D48-E153-42D9-B15C-ADB548E97EE2")]
	public enum CrLegendLayoutEnum
	{
		crLegendLayoutInvalid = -1,
		crLegendLayoutPercentage = 0,
		crLegendLayoutAmount = 1,
		crLegendLayoutCustom = 2
	}
}
