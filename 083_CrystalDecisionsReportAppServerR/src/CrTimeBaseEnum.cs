/*
 * Chooses a 12-hour (0) or 24-hour (1) clock for formatted times.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("AFFDC10D-6179-4F23-821C-F295DED03AEF")]
	public enum CrTimeBaseEnum
	{
		crTimeBase12Hour = 0,
		crTimeBase24Hour = 1
	}
}
