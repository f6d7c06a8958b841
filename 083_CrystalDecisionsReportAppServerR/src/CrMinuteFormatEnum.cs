/*
 * Picks how minutes are shown. Value 1 drops the leading zero, and value 2 leaves minutes out.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("DA3677DD-9687-4318-8914-B512E4EF5815")]
	public enum CrMinuteFormatEnum
	{
		crMinuteFormatNumericMinute = 0,
		crMinuteFormatNoLeadingZeroNumericMinute = 1,
		crMinuteFormatNoMinute = 2
	}
}
