/*
 * Names 16 preset viewing angles, numbered 1 to 16. There is no zero member, so a zero-initialised
 * value names no preset.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("F66C3C2C-45DE-11D3-9333-00A0C9B82A37")]
	public enum CrViewingAngleEnum
	{
		/// <summary>
		/// Numbering starts at 1 rather than 0. These values are identifiers, not angle
		/// measurements.
		/// </summary>
		crViewingAngleStandard = 1,
		crViewingAngleTallView = 2,
		crViewingAngleTopView = 3,
		crViewingAngleDistortedView = 4,
		crViewingAngleShortView = 5,
		crViewingAngleGroupEyeView = 6,
		crViewingAngleGroupEmphasisView = 7,
		crViewingAngleFewSeriesView = 8,
		crViewingAngleFewGroupsView = 9,
		crViewingAngleDistortedStdView = 10,
		crViewingAngleThickGroupsView = 11,
		crViewingAngleShorterView = 12,
		crViewingAngleThickSeriesView = 13,
		crViewingAngleThickStdView = 14,
		crViewingAngleBirdsEyeView = 15,
		crViewingAngleMaxView = 16,
	}
}
