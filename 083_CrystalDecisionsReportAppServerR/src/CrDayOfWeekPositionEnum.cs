/*
 * Places the day-of-week part before (0) or after (1) the rest of a formatted date.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("B2197A9A-3725-4484-BBB3-162CC161AA4C")]
	public enum CrDayOfWeekPositionEnum
	{
		crDayOfWeekPositionLeading = 0,
		crDayOfWeekPositionTrailing = 1,
	}
}
