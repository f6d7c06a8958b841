/*
 * Render methods with explicit values zero to four, File first.
 */
namespace C1.Web.MiviToBase
{
	internal enum ImageRenderMethodEnum
	{
		File = 0,
		HttpHandler = 1,
		BinaryWrite = 2,
		AspPage = 3,
		Manual = 4
	}
}
