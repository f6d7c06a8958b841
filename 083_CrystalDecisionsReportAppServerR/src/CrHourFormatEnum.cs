/*
 * Picks how the hour is shown. Unlike the day and month enums, value 1 here drops the leading zero
 * instead of adding it.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("5D8199D6-F88C-4749-8A6A-10953FD89946")]
	public enum CrHourFormatEnum
	{
		crHourFormatNumericHour = 0,
		crHourFormatNoLeadingZeroNumericHour = 1,
		crHourFormatNoHour = 2
	}
}
