/*
 * Orders the year, month and day parts of a formatted date. For example, DayMonthYear is 1.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("266EC93C-6516-47A4-89FE-D2E883AC981D")]
	public enum CrDateOrderEnum
	{
		crDateOrderYearMonthDay = 0,
		crDateOrderDayMonthYear = 1,
		crDateOrderMonthDayYear = 2,
	}
}
