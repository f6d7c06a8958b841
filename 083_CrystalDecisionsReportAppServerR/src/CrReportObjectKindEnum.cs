/*
 * Tags the kind of each object placed on a report, such as a field, text, line, box, subreport,
 * picture, chart, crosstab or map. Invalid is 0, so an unset value reads as Invalid, and the real
 * kinds run from 1 to 13.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("6B73ABF1-BD95-11D3-A67A-00902771E565")]
	public enum CrReportObjectKindEnum
	{
		crReportObjectKindInvalid = 0,
		crReportObjectKindField = 1,
		crReportObjectKindText = 2,
		crReportObjectKindLine = 3,
		crReportObjectKindBox = 4,
		crReportObjectKindSubreport = 5,
		crReportObjectKindPicture = 6,
		crReportObjectKindChart = 7,
		crReportObjectKindCrosstab = 8,
		crReportObjectKindBlobField = 9,
		crReportObjectKindMap = 10,
		crReportObjectKindOlapGrid = 11,
		crReportObjectKindFieldHeading = 12,
		crReportObjectKindFlash = 13
	}
}
