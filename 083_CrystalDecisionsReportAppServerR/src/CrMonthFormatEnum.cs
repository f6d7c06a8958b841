/*
 * Picks how the month is shown: numeric, zero-padded, as a short or long name, or not at all (4).
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9DC-4173-11D3-9D7E-00902741EE80")]
	public enum CrMonthFormatEnum
	{
		crMonthFormatNumericMonth = 0,
		crMonthFormatLeadingZeroNumericMonth = 1,
		crMonthFormatShortMonth = 2,
		crMonthFormatLongMonth = 3,
		crMonthFormatNoMonth = 4
	}
}
