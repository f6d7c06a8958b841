/*
 * Sizes a pie. The numbers fall as the size grows, from Min (64) to Max (0), so Large (16) is less
 * than Average (32).
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C24-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrPieSizeEnum
	{
		crPieSizeMin = 64,
		crPieSizeSmall = 48,
		crPieSizeAverage = 32,
		crPieSizeLarge = 16,
		crPieSizeMax = 0
	}
}
