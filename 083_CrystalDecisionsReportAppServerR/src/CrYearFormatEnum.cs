/*
 * Picks a short or long year, or none (2), when a date is formatted.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9DB-4173-11D3-9D7E-00902741EE80")]
	public enum CrYearFormatEnum
	{
		crYearFormatShortYear = 0,
		crYearFormatLongYear = 1,
		crYearFormatNoYear = 2
	}
}
