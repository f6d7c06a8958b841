/*
 * Builds and reads the SessionID query parameter that names an image entry stored in session
 * state.
 */
namespace C1.Web.MiviToBase
{
	internal class urlSession
	{
		private static string nm = "SessionID";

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
