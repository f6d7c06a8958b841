/*
 * Builds and reads the FileID query parameter, a path the image handler maps on the server; Param
 * URL-encodes it.
 */
namespace C1.Web.MiviToBase
{
	internal class urlFile
	{
		private static string nm = "FileID";

		static public string Param( string id )
		{
			return "?" + nm + "=" + System.Web.HttpUtility.UrlEncode( id );
		}

		static public string Id( System.Web.HttpRequest req )
		{
			return req[ nm ];
		}
	}
}
