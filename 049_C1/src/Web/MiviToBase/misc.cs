/*
 * Builds and reads the Delete, SessionID, CacheID and FileID request fields. Builders return a
 * fragment starting with ? or &, and readers look the field up through the HttpRequest indexer,
 * which returns null when the field is absent.
 */
using System;
using System.Web;
using System.Globalization;

namespace C1.Web.MiviToBase {
  internal class DeleteFlagQuery {
    private static string FIELD_NAME = "Delete";

    /// <summary>
    /// Gives an empty string when delete is false, so callers can append the result
    /// unconditionally.
    /// </summary>
    private static string makeDelete(bool delete, string character) {
      if (delete) {
        return character + FIELD_NAME + "=T";
      }
      else {
        return "";
      }
    }

    public static string DeleteFlagQueryStart(bool delete) {
      return makeDelete(delete, "?");
    }

    public static string DeleteFlagQueryAppend(bool delete) {
      return makeDelete(delete, "&");
    }

    /// <summary>
    /// True only for t or true in any letter case; a null request or a missing field gives false.
    /// </summary>
    public static bool ReadDeleteFlag(HttpRequest Request) {
      bool ret = false;
      if (Request != null) {
        string sDelete = Request[FIELD_NAME];
        if (sDelete != null) {
          sDelete = sDelete.ToLower(CultureInfo.InvariantCulture);
          ret = (sDelete == "t" || sDelete == "true");
        }
      }
      return ret;
    }

  }

  internal class SessionQuery {
    private static string FIELD_NAME = "SessionID";

    public static string BuildSessionQuery(string val) {
      return "?" + FIELD_NAME + "=" + val;
    }

    public static string ReadSessionId(HttpRequest Request) {
      return Request[FIELD_NAME];
    }
  }

  internal class CacheQuery {
    private static string FIELD_NAME = "CacheID";

    public static string BuildCacheQuery(string val) {
      return "?" + FIELD_NAME + "=" + val;
    }

    public static string ReadCacheId(HttpRequest Request) {
      return Request[FIELD_NAME];
    }
  }

  internal class FileQuery {
    private static string FIELD_NAME = "FileID";

    /// <summary>
    /// Of these builders, only this one URL-encodes its value.
    /// </summary>
    public static string BuildFileQuery(string val) {
      return "?" + FIELD_NAME + "=" + System.Web.HttpUtility.UrlEncode(val);
    }

    public static string ReadFileId(HttpRequest Request) {
      return Request[FIELD_NAME];
    }
  }
}
