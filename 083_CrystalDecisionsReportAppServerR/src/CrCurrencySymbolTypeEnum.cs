/*
 * Chooses whether a formatted number shows no currency symbol, a fixed one or a floating one, as
 * values 0 to 2.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9D9-4173-11D3-9D7E-00902741EE80")]
	public enum CrCurrencySymbolTypeEnum
	{
		crCurrencySymbolTypeNoSymbol = 0,
		crCurrencySymbolTypeFixedSymbol = 1,
		crCurrencySymbolTypeFloatingSymbol = 2
	}
}
