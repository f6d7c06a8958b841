/*
 * Picks short or long day-of-week text for a formatted date, or none (2).
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("DF08A94C-F047-4066-96D5-0E079E97942A")]
	public enum CrDayOfWeekTypeEnum
	{
		crDayOfWeekTypeShort = 0,
		crDayOfWeekTypeLong = 1,
		crDayOfWeekTypeNoDayOfWeek = 2
	}
}
