/*
 * Picks a marker shape. The numbers are sparse (1, 4, 5, 8), so 0 names no shape and the values
 * can't serve as a dense index.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C27-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrMarkerShapeEnum
	{
		crMarkerShapeRectangle = 1,
		crMarkerShapeCircle = 4,
		crMarkerShapeDiamond = 5,
		crMarkerShapeTriangle = 8,
	}
}
