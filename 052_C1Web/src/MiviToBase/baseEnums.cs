/*
 * Internal enums for map-area shapes and for how chart images are rendered, transferred and given
 * ids.
 */
namespace C1.Web.MiviToBase
{
	/// <summary>
	/// Values are cast by number to the matching public enums, so member order must stay the same.
	/// </summary>
	internal enum AreaShapeKind
	{
		Rectangle,
		Circle,
		Polygon
	}

	internal enum ImageRenderMethodEnum
	{
		File,
		HttpHandler,
		BinaryWrite,
		AspPage,
		Manual
	}

	internal enum ImageTransferMethodEnum
	{
		Session,
		Cache,
		File,
		None
	}

	internal enum ImageIdGenerationEnum
	{
		Unique,
		Application
	}
}
