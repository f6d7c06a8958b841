/*
 * Base builder for image objects: it creates an ImageField, runs the shared formatting and sets
 * stretch scaling, which the picture and blob builders inherit.
 */
using BeldaTor;
using TalleRen;

internal class ImageFieldBuilder : ReportObjectConverter
{
	internal ImageFieldBuilder(ReportSourceBase info, CrystalDecisions.ReportAppServer.ReportDefModel.ISCRReportObject rptObject)
		: base(info, rptObject)
	{
	}

	public override FieldBase CreateField()
	{
		return new ImageField();
	}

	public override void ApplyObjectFormat(SubSection section, FieldBase field)
	{
		base.ApplyObjectFormat(section, field);

		ImageField image = field as ImageField;
		image.PictureScale = PictureScaleEnum.Stretch;
	}
}
