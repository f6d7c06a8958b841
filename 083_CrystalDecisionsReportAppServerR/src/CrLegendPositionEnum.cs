/*
 * Places a chart legend at one of five fixed spots around the chart. Custom (5) is the only value
 * not tied to a fixed spot.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C22-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrLegendPositionEnum
	{
		crLegendPositionUpperRight = 0,
		crLegendPositionBottomCenter = 1,
		crLegendPositionTopCenter = 2,
		crLegendPositionRight = 3,
		crLegendPositionLeft = 4,
		crLegendPositionCustom = 5,
	}
}
