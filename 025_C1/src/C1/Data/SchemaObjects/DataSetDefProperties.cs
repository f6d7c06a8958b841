using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// CacheProperties determines various settings related to caching.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CacheProperties
	{
		#region internal variables
		
		/// <summary>
		/// Each default constant also feeds the matching DefaultValue attribute, so a value equal
		/// to its default is left out of serialization; change both together.
		/// </summary>
		private const int DefaultPoolSize = 10;
		private const int DefaultPoolTimeout = 0;
		private const CacheModeEnum DefaultCacheMode = CacheModeEnum.InWebForms;
		private const CacheStorageEnum DefaultCacheStorage = CacheStorageEnum.File;
		private const bool DefaultCacheCompressed = false;
		private const string DefaultCacheStoragePath = "";

		/// <summary>
		/// Defaults for the cache of data sets and the cache of user changes are kept apart so they
		/// can be set independently.
		/// </summary>
		private const int DefaultMaxCount = 50;
		private const CacheStorageEnum DefaultChangesCacheStorage = CacheStorageEnum.File;
		private const bool DefaultChangesCacheCompressed = false;
		private const string DefaultChangesCacheStoragePath = "";
		
		/// <summary>
		/// Fields start at their defaults so a freshly built or deserialized object matches what
		/// the DefaultValue attributes claim.
		/// </summary>
		private int poolSize = DefaultPoolSize;
		private int poolTimeout = DefaultPoolTimeout;
		private CacheModeEnum cacheMode = DefaultCacheMode;
		private CacheStorageEnum cacheStorage = DefaultCacheStorage;
		private bool cacheCompressed = DefaultCacheCompressed;
		private string cacheStoragePath = DefaultCacheStoragePath;

		private int maxCount = DefaultMaxCount;
		private CacheStorageEnum changesCacheStorage = DefaultChangesCacheStorage;
		private bool changesCacheCompressed = DefaultChangesCacheCompressed;
		private string changesCacheStoragePath = DefaultChangesCacheStoragePath;

		#endregion

		#region constructor

		/// <summary>
		/// Public parameterless constructor that the XML serializer requires.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CacheProperties()
		{
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the maximum number of data set objects that can be used
		/// simultaneously for fetching data by different threads on a server.
		/// </summary>
		[C1Description("CacheProperties.PoolSize", "Gets or sets the maximum number of data set objects that can be used simultaneously for fetching data by different threads on a server.")]
		[DefaultValue(DefaultPoolSize)]
		[XmlAttribute()]
		public int PoolSize
		{
			get
			{
				return poolSize;
			}
			set
			{
				// No range check; values are stored exactly as given.
				poolSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of seconds to wait while all existing data
		/// set objects are busy serving other threads on the server and a new
		/// object cannot be created because there the PoolSize limit is already reached.
		/// PoolTimeout = 0 means wait indefinitely.
		/// </summary>
		[DefaultValue(DefaultPoolTimeout)]
		[C1Description("CacheProperties.PoolTimeout", "Gets or sets the number of seconds to wait while all existing data set objects are busy serving other threads on the server and a new object cannot be created because there the PoolSize limit is already reached. PoolTimeout = 0 means wait indefinitely.")]
		[XmlAttribute()]
		public int PoolTimeout
		{
			get
			{
				return poolTimeout;
			}
			set
			{
				// Stored unvalidated; zero is the documented wait-indefinitely value and is also
				// the default.
				poolTimeout = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating under what conditions caching is
		/// enabled.
		/// </summary>
		[XmlAttribute()]
		[C1Description("CacheProperties.CacheMode", "Gets or sets a value indicating under what conditions caching is enabled.")]
		[DefaultValue(DefaultCacheMode)]
		public CacheModeEnum CacheMode
		{
			get
			{
				return cacheMode;
			}
			set
			{
				// The default is InWebForms.
				cacheMode = value;
			}
		}

		/// <summary>
		/// Gets or sets the storage medium used to cache data.
		/// </summary>
		[DefaultValue(DefaultCacheStorage)]
		[XmlAttribute()]
		[C1Description("CacheProperties.CacheStorage", "Gets or sets the storage medium used to cache data.")]
		public CacheStorageEnum CacheStorage
		{
			get
			{
				return cacheStorage;
			}
			set
			{
				// The default is File, which is when CacheStoragePath is used.
				cacheStorage = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the data in cache should be compressed.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(DefaultCacheCompressed)]
		[C1Description("SessionCacheProperties.CacheCompressed", "Gets or sets a value indicating whether the data in cache should be compressed.")]
		public bool CacheCompressed
		{
			get
			{
				return cacheCompressed;
			}
			set
			{
				// Written as an XML attribute and omitted when false.
				cacheCompressed = value;
			}
		}

		/// <summary>
		/// Gets or sets the path for storing cache data files, if CacheStorage = File.
		/// </summary>
		[C1Description("CacheProperties.CacheStoragePath", "Gets or sets the path for storing cache data files, if CacheStorage = File.")]
		[DefaultValue(DefaultCacheStoragePath)]
		[XmlAttribute()]
		public string CacheStoragePath
		{
			get
			{
				return cacheStoragePath;
			}
			set
			{
				// An empty string is the default and is omitted from the serialized XML.
				cacheStoragePath = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of data sets that can be stored in the
		/// cache for this DataSetDef.
		/// </summary>
		[C1Description("CacheProperties.MaxCount", "Gets or sets the maximum number of data sets that can be stored in the cache for this DataSetDef.")]
		[XmlAttribute()]
		[DefaultValue(DefaultMaxCount)]
		public int MaxCount
		{
			get 
			{
				return maxCount;
			}
			set 
			{
				// No lower bound is enforced; the default is 50.
				maxCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the storage medium used to cache changes made by the user.
		/// </summary>
		[C1Description("CacheProperties.ChangesCacheStorage", "Gets or sets the storage medium used to cache changes made by the user.")]
		[DefaultValue(DefaultChangesCacheStorage)]
		[XmlAttribute()]
		public CacheStorageEnum ChangesCacheStorage
		{
			get
			{
				return changesCacheStorage;
			}
			set
			{
				// Set separately from CacheStorage, so data and changes may use different media.
				changesCacheStorage = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the cached changes should be compressed.
		/// </summary>
		[XmlAttribute()]
		[C1Description("SessionCacheProperties.ChangesCacheCompressed", "Gets or sets a value indicating whether the cached changes should be compressed.")]
		[DefaultValue(DefaultChangesCacheCompressed)]
		public bool ChangesCacheCompressed
		{
			get
			{
				return changesCacheCompressed;
			}
			set
			{
				// Compression of cached changes is independent of CacheCompressed.
				changesCacheCompressed = value;
			}
		}

		/// <summary>
		/// Gets or sets the path for storing cached changes, if ChangesCacheMode = File.
		/// </summary>
		[DefaultValue(DefaultChangesCacheStoragePath)]
		[XmlAttribute()]
		[C1Description("CacheProperties.ChangesCacheStoragePath", "Gets or sets the path for storing cached changes, if ChangesCacheMode = File.")]
		public string ChangesCacheStoragePath
		{
			get
			{
				return changesCacheStoragePath;
			}
			set
			{
				// An empty path is the default and is omitted from the serialized XML.
				changesCacheStoragePath = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// FieldDefaults determines various settings by default for table fields,
	/// such as whether DbNull values of string fields are converted to empty strings
	/// and empty strings to DbNull values.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FieldDefaults
	{
		/// <summary>
		/// Both flags default to false, so string values pass through unchanged unless enabled.
		/// </summary>
		private bool convertNullToEmpty;
		private bool convertEmptyToNull;

		#region constructor

		/// <summary>
		/// Public parameterless constructor for the XML serializer and the property grid.
		/// </summary>
		public FieldDefaults()
		{
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets a value indicating whether DbNull values of string fields are
		/// returned as empty strings.
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute()]
		[C1Description("FieldDefaults.ConvertNullToEmpty", "Gets or sets a value indicating whether DbNull values of string fields are returned as empty strings.")]
		public bool ConvertNullToEmpty
		{
			get 
			{
				return convertNullToEmpty; 
			}
			set 
			{
				// Stored as given; nothing here checks it against ConvertEmptyToNull.
				convertNullToEmpty = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether empty strings are stored as DbNull values
		/// for string fields.
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute()]
		[C1Description("FieldDefaults.ConvertEmptyToNull", "Gets or sets a value indicating whether empty strings are stored as DbNull values for string fields.")]
		public bool ConvertEmptyToNull
		{
			get 
			{
				return convertEmptyToNull; 
			}
			set 
			{
				// May be on together with ConvertNullToEmpty; each flag is stored independently.
				convertEmptyToNull = value;
			}
		}
		#endregion
	}
}
