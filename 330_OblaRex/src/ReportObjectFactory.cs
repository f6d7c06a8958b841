/*
 * Maps each report object kind to the builder that converts it; text objects and field headings
 * share one converter.
 */
using CrystalDecisions.ReportAppServer.ReportDefModel;

internal class ReportObjectFactory
{
	public static ReportObjectConverter Create(ReportSourceBase info, ISCRReportObject rptObject)
	{
		switch (rptObject.Kind)
		{
			case CrReportObjectKindEnum.crReportObjectKindField:
				return new FieldObjectConverter(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindText:
			case CrReportObjectKindEnum.crReportObjectKindFieldHeading:
				return new TextObjectConverter(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindLine:
				return new LineObjectConverter(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindBox:
				return new BoxFieldBuilder(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindSubreport:
				// A subreport inside a subreport becomes an untranslated placeholder, so only one
				// level of subreports is imported.
				if (info.IsSubreport)
				{
					return new UntranslatedFieldBuilder(info, rptObject);
				}
				return new SubreportFieldBuilder(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindPicture:
				return new PictureFieldBuilder(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindBlobField:
				return new BlobImageFieldBuilder(info, rptObject);
			case CrReportObjectKindEnum.crReportObjectKindChart:
				return new ChartFieldConverter(info, rptObject);
			// Any kind without a case also gets the untranslated placeholder rather than being
			// skipped.
			default:
				return new UntranslatedFieldBuilder(info, rptObject);
		}
	}
}
