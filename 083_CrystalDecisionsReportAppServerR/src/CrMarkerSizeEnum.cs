/*
 * Sizes markers in five steps that rise from Small (0) to Large (4).
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C26-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrMarkerSizeEnum
	{
		crMarkerSizeSmall = 0,
		crMarkerSizeMediumSmall = 1,
		crMarkerSizeMedium = 2,
		crMarkerSizeMediumLarge = 3,
		crMarkerSizeLarge = 4,
	}
}
