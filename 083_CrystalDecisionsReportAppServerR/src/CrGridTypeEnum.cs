/*
 * Selects which gridlines are drawn. Both (3) is numerically Minor (1) plus Major (2).
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C28-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrGridTypeEnum
	{
		crGridTypeNone = 0,
		crGridTypeMinor = 1,
		crGridTypeMajor = 2,
		crGridTypeBoth = 3,
	}
}
