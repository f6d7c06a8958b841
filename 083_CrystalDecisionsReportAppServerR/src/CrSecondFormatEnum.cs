/*
 * Picks how seconds are shown. Value 1 drops the leading zero, and value 2 leaves seconds out.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("605D2FFC-FEA5-4CC6-ADE8-A943D401B759")]
	public enum CrSecondFormatEnum
	{
		crSecondFormatNumericSecond = 0,
		crSecondFormatNoLeadingZeroNumericSecond = 1,
		crSecondFormatNoSecond = 2
	}
}
