/*
 * Picks how a negative number is marked: not at all, with a minus before or after it, or in
 * brackets.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9D7-4173-11D3-9D7E-00902741EE80")]
	public enum CrNegativeTypeEnum
	{
		crNegativeTypeNotNegative = 0,
		crNegativeTypeLeadingMinus = 1,
		crNegativeTypeTrailingMinus = 2,
		crNegativeTypeBracketed = 3
	}
}
