/*
 * Orders the date and time parts of a formatted value, or keeps only one of them (values 2 and 3).
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9DE-4173-11D3-9D7E-00902741EE80")]
	public enum CrDateTimeOrderEnum
	{
		crDateTimeOrderDateThenTime = 0,
		crDateTimeOrderTimeThenDate = 1,
		crDateTimeOrderDateOnly = 2,
		crDateTimeOrderTimeOnly = 3
	}
}
