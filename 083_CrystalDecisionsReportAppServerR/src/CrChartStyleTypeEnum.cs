/*
 * Lists the chart families a chart style can take, as fixed integers passed through COM. Each
 * number must stay the same, because code on the other side sees only the integer.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("88471AEA-7782-11D4-9E20-00902741EE80")]
	public enum CrChartStyleTypeEnum
	{
		crChartStyleTypeBar = 0,
		crChartStyleTypeLine = 1,
		crChartStyleTypeArea = 2,
		crChartStyleTypePie = 3,
		crChartStyleTypeDoughnut = 4,
		crChartStyleType3DRiser = 5,
		crChartStyleType3DSurface = 6,
		crChartStyleTypeXYScatter = 7,
		crChartStyleTypeRadar = 8,
		crChartStyleTypeBubble = 9,
		crChartStyleTypeStocked = 10,
		crChartStyleTypeNumeric = 11,
		crChartStyleTypeGauge = 12,
		crChartStyleTypeGantt = 13,
		crChartStyleTypeFunnel = 14,
		crChartStyleTypeHistogram = 15,
		crChartStyleTypeOrganizational = 16,
		/// <summary>
		/// The built-in families run without a gap from 0 to 16. UserDefined (50) and Unknown (100)
		/// sit apart from that run.
		/// </summary>
		crChartStyleTypeUserDefined = 50,
		crChartStyleTypeUnknown = 100,
	}
}
