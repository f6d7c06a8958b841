/*
 * Holds the cache keys, key formats and messages that the web data classes use. C1WebDataSet
 * builds Application-state keys from SchemaContainerKeyPrefix and takes
 * SerializationNotSupportedMessage as the text of the exception its serialization constructor
 * throws.
 */
using System;

namespace C1.Web.Data
{
	/// <exclude/>
	internal class CacheConstants
	{
		// for storing the Rowset & External row cache entities.
		internal static readonly string RowsetCacheEntitiesKey = "_C1Data_RowsetCacheEntities"; 

		// used to store the Rowset Object Cache temp files folder
		internal static readonly string RowsetCacheTempFilesKey = "_C1Data_RowsetCacheTempFiles"; 

		internal static readonly string RowsetSessionCacheTempFilesKey = "_C1Data_RowsetSessionCacheTempFiles";
		internal static readonly string RowsetChangesCacheTempFilesKey = "_C1Data_RowsetChangesCacheTempFiles";
		/// <summary>
		/// Each full session key starts with SessionCacheKeyPrefix and ends with
		/// SessionCacheKeySuffix, with four placeholders between them.
		/// </summary>
		internal static readonly string SessionCacheKeyFormat = "_C1Data_{0}:{1}:{2}:{3}_SessionCache";
		internal static readonly string SessionCacheKeyPrefix = "_C1Data_";
		internal static readonly string SessionCacheKeySuffix = "_SessionCache";
		/// <summary>
		/// Differs from the session format only in its suffix, which is ChangesCacheKeySuffix.
		/// </summary>
		internal static readonly string ChangesCacheKeyFormat = "_C1Data_{0}:{1}:{2}:{3}_ChangesCache";
		internal static readonly string ChangesCacheKeyPrefix = "_C1Data_";
		internal static readonly string ChangesCacheKeySuffix = "_ChangesCache";
		internal static readonly string AppCacheContentsKey = "_Contents_C1DataAppCache";
		internal static readonly string ContentsName = "Contents";
		internal static readonly string AppCacheFileNameFormat = "_{0}_C1DataAppCache";
		internal static readonly string DiagramName = "Diagram";
		internal static readonly string TempFileExtension = ".tmp";
		internal static readonly string SessionCacheRequiresPageMessage = C1.Util.Localization.H.ge("The Session cache can't be accessed if the WebPage property is not set.");
		internal static readonly string CacheRequiresSessionStateMessage = C1.Util.Localization.H.ge("The global and session cache can't be used if SessionStateMode is Off.");
		/// <summary>
		/// C1WebDataSet reads and writes Application state under this prefix plus the schema type's
		/// full name, so type N.S uses key "_C1Data_SchemaContainer_N.S".
		/// </summary>
		internal static readonly string SchemaContainerKeyPrefix = "_C1Data_SchemaContainer_";
		internal static readonly string ExpressSchemaKeyFormat = "_C1Data_{0}:{1}:_ExpressSchemaKeyInSession";
		internal static readonly string ExpressPoolKeyFormat = "_C1Data_{0}:{1}:_ExpressPoolKeyInSession";
		/// <summary>
		/// The serialization constructor of C1WebDataSet always throws with this message, so
		/// deserializing that class always fails.
		/// </summary>
		internal static readonly string SerializationNotSupportedMessage = C1.Util.Localization.H.ge("Objects of a C1DataSet-derived class cannot be serialized. Only C1DataSet is serializable.");
	}
}
