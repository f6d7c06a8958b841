/*
 * Builds and reads URL query parameters for a delete flag, a session id, a cache id and a file id,
 * with each writer and reader sharing one parameter name. Each writer returns text beginning with
 * "?", except ContinueQuery, which begins with "&" for a URL that already has a query.
 */
namespace C1.Web.MiviToBase
{
using System.Globalization;
using System.Web;

	// delete param
	internal class DeleteFlag
	{
		private static string _delete = "Delete";
		private static string GetDeleteStringPrimitive(bool isDelete, string prefix)
		{
			// With isDelete false, both StartQuery and ContinueQuery return an empty string, so
			// callers can append the result unconditionally.
			if (isDelete)
				return prefix + _delete + "=T";
			else
				return "";
		}
		public static string StartQuery(bool isDelete)
		{
			return GetDeleteStringPrimitive(isDelete, "?");
		}
		public static string ContinueQuery(bool isDelete)
		{
			return GetDeleteStringPrimitive(isDelete, "&");
		}
		public static bool ReadFlag(HttpRequest request)
		{
			bool isDeleteRequest = false;
			if (request != null )
			{
				string s = request[_delete];
				if (s != null)
				{
					s = s.ToLower(CultureInfo.InvariantCulture);
					// The match ignores case, so "T" and "True" also count; any other value, or a
					// missing parameter, reads as false.
					isDeleteRequest = (s == "t" || s == "true");
				}
			}
			return isDeleteRequest;
		}
	}
	#region SessionID
	internal class SessionParam
	{
		private static string _sessionIdArg = "SessionID";
		public static string SessionQuery(string key)
		{
			return "?" + _sessionIdArg + "=" + key;
		}
		public static string GetSessionId(HttpRequest request)
		{
			// The indexer returns null when no query, form, cookie or server variable has this
			// name.
			return request[_sessionIdArg];
		}
		
	}
	#endregion


	#region CacheID
	internal class CacheParam
	{
		private static string _cacheIdArg = "CacheID";
		public static string CacheQuery(string key)
		{
            return "?" + _cacheIdArg + "=" + key;
		}
		public static string GetCacheId(HttpRequest request)
		{
			return request[_cacheIdArg];
		}
	}
	#endregion

	#region FileID
	internal class FileParam
	{
		private static string _fileIdArg = "FileID";
		public static string FileQuery(string file)
		{
			// Encoding keeps spaces or '&' in the file name inside one parameter value; the
			// request indexer decodes it when GetFileId reads it.
			return "?" + _fileIdArg + "=" + HttpUtility.UrlEncode(file);
		}
		public static string GetFileId(HttpRequest request)
		{
			return request[_fileIdArg];
		}
	}
	#endregion
}
