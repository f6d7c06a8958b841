/*
 * Builds and reads the CacheID query parameter that names an image entry in the application cache.
 */
namespace C1.Web.MiviToBase
{
	internal class urlCache
	{
		private static string nm = "CacheID";

		static public string Param( string id )
		{
			return "?" + nm + "=" + id;
		}

		static public string Id( System.Web.HttpRequest req )
		{
			return req[ nm ];
		}
	}
}
