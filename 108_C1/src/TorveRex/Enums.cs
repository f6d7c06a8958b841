/*
 * Declares internal option enums for units, page size, PDF encryption, version, layout and zoom,
 * image format, line caps and path fills. Each numbers its members consecutively from 0, except
 * ImageFormat2.
 */
namespace C1.TorveRex
{
	internal enum PdfUnit
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3,
		Option4 = 4,
		Option5 = 5
	}

	internal enum PageSize
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3
	}

	internal enum PdfEncryption
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3,
		Option4 = 4
	}

	internal enum PdfVersion
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3
	}

	internal enum PdfLayout
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3
	}

	internal enum PdfZoom
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3,
		Option4 = 4
	}

	internal enum ImageFormat2
	{
		Option0 = 0,
		Option1 = 1,
		/// <summary>
		/// ImageFormat2 jumps from 1 to 9 and adds NotSet as -1, so the values 2 to 8 have no name.
		/// </summary>
		Option9 = 9,
		NotSet = -1
	}

	internal enum LineCap
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2
	}

	internal enum PathFill
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2
	}
}
