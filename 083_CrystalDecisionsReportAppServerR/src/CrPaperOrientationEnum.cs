/*
 * Sets the page orientation. Default (0) is the unset choice, separate from explicit Portrait and
 * Landscape.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("B37E6C76-751A-43B9-B270-D20F856BD658")]
	public enum CrPaperOrientationEnum
	{
		crPaperOrientationDefault = 0,
		crPaperOrientationPortrait = 1,
		crPaperOrientationLandscape = 2
	}
}
