/*
 * Collects the names used as keys in web application and session state and for temp file
 * bookkeeping, along with error messages passed through H.ek. Being static readonly, each value is
 * computed once, when the class is initialized.
 */
using System;
using System.Web.SessionState;
using System.Web.UI;
using System.Web;
using C1.Util.Localization;

namespace C1.Web.Data
{
	internal class CacheKeys
	{
		internal static readonly String RowsetCacheEntitiesKey = "_C1Data_RowsetCacheEntities";
		internal static readonly String RowsetCacheTempFilesKey = "_C1Data_RowsetCacheTempFiles";
		internal static readonly String RowsetSessionCacheTempFilesKey = "_C1Data_RowsetSessionCacheTempFiles";
		internal static readonly String RowsetChangesCacheTempFilesKey = "_C1Data_RowsetChangesCacheTempFiles";
		/// <summary>
		/// Takes four arguments; SessionCachePrefix and SessionCacheSuffix equal its fixed ends.
		/// </summary>
		internal static readonly String SessionCacheKeyFormat = "_C1Data_{0}:{1}:{2}:{3}_SessionCache";
		internal static readonly String SessionCachePrefix = "_C1Data_";
		internal static readonly String SessionCacheSuffix = "_SessionCache";
		/// <summary>
		/// Same shape as the session format with a different suffix, so the two caches never share
		/// a key for the same four arguments.
		/// </summary>
		internal static readonly String ChangesCacheKeyFormat = "_C1Data_{0}:{1}:{2}:{3}_ChangesCache";
		internal static readonly String ChangesCachePrefix = "_C1Data_";
		internal static readonly String ChangesCacheSuffix = "_ChangesCache";
		internal static readonly String ContentsAppCacheKey = "_Contents_C1DataAppCache";
		internal static readonly String ContentsName = "Contents";
		/// <summary>
		/// {0} receives a name such as Contents or Diagram; filling it with ContentsName gives
		/// exactly ContentsAppCacheKey.
		/// </summary>
		internal static readonly String AppCacheKeyFormat = "_{0}_C1DataAppCache";
		internal static readonly String DiagramName = "Diagram";
		internal static readonly String TempFileExtension = ".tmp";
		/// <summary>
		/// The English text is passed to H.ek and also appears as a key in LocalizationTables.
		/// </summary>
		internal static readonly String SessionCacheAccessError = C1.Util.Localization.H.ek( "The Session cache can't be accessed if the WebPage property is not set." );
		internal static readonly String GlobalSessionCacheError = C1.Util.Localization.H.ek( "The global and session cache can't be used if SessionStateMode is Off." );
		internal static readonly String SchemaContainerKeyPrefix = "_C1Data_SchemaContainer_";
		/// <summary>
		/// C1WebExpressConnection fills {0} with the page type's full name and {1} with the
		/// component name, and stores the entry in HttpApplicationState, so all sessions share it.
		/// </summary>
		internal static readonly String ExpressSchemaKeyFormat = "_C1Data_{0}:{1}:_ExpressSchemaKeyInSession";
		internal static readonly String ExpressPoolKeyFormat = "_C1Data_{0}:{1}:_ExpressPoolKeyInSession";
		/// <summary>
		/// Evaluated once with the rest of the messages, when the class is initialized.
		/// </summary>
		internal static readonly String SerializationError = C1.Util.Localization.H.ek( "Objects of a C1DataSet-derived class cannot be serialized. Only C1DataSet is serializable." );
	}
}
