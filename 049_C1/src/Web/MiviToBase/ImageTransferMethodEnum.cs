/*
 * Image transfer targets Session, Cache, File and None, numbered from zero.
 */
namespace C1.Web.MiviToBase
{
	#region ** Image Transfer Method
	internal enum ImageTransferMethodEnum 
	{
		Session,
		Cache,
		File,
		None
	}
	#endregion
}
