/*
 * Picks how the day of a date is shown: as a plain number, a zero-padded number, or not at all.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9DD-4173-11D3-9D7E-00902741EE80")]
	public enum CrDayFormatEnum
	{
		crDayFormatNumericDay = 0,
		crDayFormatLeadingZeroNumericDay = 1,
		crDayFormatNoDay = 2
	}
}
