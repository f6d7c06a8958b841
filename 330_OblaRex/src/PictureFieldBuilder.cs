/*
 * Converts a picture object into an image field holding a decoded image, read from PictureData or,
 * when that has no bytes, from the print engine.
 */
using TalleRen;
using System.Drawing;

internal class PictureFieldBuilder : ImageFieldBuilder
{
	internal PictureFieldBuilder(ReportSourceBase info, CrystalDecisions.ReportAppServer.ReportDefModel.ISCRReportObject rptObject)
		: base(info, rptObject)
	{
	}

	public override void ApplyObjectFormat(SubSection section, FieldBase field)
	{
		base.ApplyObjectFormat(section, field);

		CrystalDecisions.ReportAppServer.ReportDefModel.ISCRPictureObject obj = (ReportObject as CrystalDecisions.ReportAppServer.ReportDefModel.ISCRPictureObject);

		ImageField image = field as ImageField;

		byte[] imageData = null;
		if (obj.PictureData != null)
		{
			imageData = obj.PictureData.ByteArray;
		}

		// The print engine is asked only when PictureData gave no bytes and LocaleId is positive;
		// any exception leaves imageData null.
		if (imageData == null && Context.LocaleId > 0)
		{
			try
			{
				imageData = PrintEngine.GetPictureAsBitmap(Context.LocaleId, (short)obj.SectionCode, ReportConverter.GetObjectIndex(Context, obj));
			}
			catch
			{
			}
		}

		if (imageData != null)
		{
			try
			{
				// Undecodable bytes leave Picture unset; the stream stays open, as
				// Image.FromStream needs for the image's lifetime.
				System.IO.MemoryStream ms = new System.IO.MemoryStream(imageData);
				Image img = System.Drawing.Image.FromStream(ms);
				image.Picture = img;
			}
			catch
			{
			}
		}
	}
}
