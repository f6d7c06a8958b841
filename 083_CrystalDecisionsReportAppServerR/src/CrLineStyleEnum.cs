/*
 * Picks the stroke for a drawn line, with NoLine (0) meaning nothing is drawn.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("2478B9D5-4173-11D3-9D7E-00902741EE80")]
	public enum CrLineStyleEnum
	{
		crLineStyleNoLine = 0,
		crLineStyleSingle = 1,
		crLineStyleDouble = 2,
		crLineStyleDashed = 3,
		crLineStyleDotted = 4
	}
}
