/*
 * Converts a blob field object into an image field: the base builder sets stretch scaling, then
 * the blob's data source name is translated into formula text and that text is assigned to Picture
 * in place of image bytes.
 */
using TalleRen;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.CommonObjectModel;
using CrystalDecisions.ReportAppServer.DataDefModel;

internal class BlobImageFieldBuilder : ImageFieldBuilder
{
	internal BlobImageFieldBuilder(ReportSourceBase info, ISCRReportObject rptObject)
		: base(info, rptObject)
	{
	}

	public override void ApplyObjectFormat(SubSection section, FieldBase field)
	{
		base.ApplyObjectFormat(section, field);

		ISCRBlobFieldObject blobObj = (ReportObject as ISCRBlobFieldObject);
		ImageField image = field as ImageField;

		string codedImg = Context.TranslateFormula(blobObj.DataSourceName);

		image.Picture = codedImg;
	}
}
