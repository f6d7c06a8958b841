/*
 * Combines the number of decimals with a plain, currency or percent style in one code. Currency
 * has no one-decimal entry, so the values 0 to 7 give eight presets.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C29-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrNumberFormatEnum
	{
		crNumberFormatNoDecimal = 0,
		crNumberFormatOneDecimal = 1,
		crNumberFormatTwoDecimal = 2,
		crNumberFormatCurrencyNoDecimal = 3,
		crNumberFormatCurrencyTwoDecimal = 4,
		crNumberFormatPercentNoDecimal = 5,
		crNumberFormatPercentOneDecimal = 6,
		crNumberFormatPercentTwoDecimal = 7,
	}
}
