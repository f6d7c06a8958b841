/*
 * Builds and reads the Delete query flag. Param1 starts a query with '?' and Param appends with
 * '&'; both return an empty string when the flag is false. Reading accepts "t" or "true" in any
 * letter case.
 */
using System;
using System.Web;
using System.Globalization;

namespace C1.Web.MiviToBase
{
	internal class urlDelete
	{
		private static String nm = "Delete";

		static private string xparam( bool val, string sep )
		{
			if ( val )
			{
				return sep + nm + "=T";
			}
			return "";
		}

		static public string Param1( bool val )
		{
			return xparam( val, "?" );
		}

		static public string Param( bool val )
		{
			return xparam( val, "&" );
		}

		static public bool DeleteStatus( HttpRequest req )
		{
			bool ret = false;
			if ( req != null )
			{
				string val = req[ nm ];
				if ( val != null )
				{
					val = val.ToLower( CultureInfo.InvariantCulture );
					ret = val == "t" || val == "true";
				}
			}
			return ret;
		}
	}
}
