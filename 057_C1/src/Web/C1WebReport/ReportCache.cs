/*
 * Exposes the owner control's cache policy as properties kept in the owner's attributes. It builds
 * cache keys from the report's identity and rendering options, and it reads and writes rendered
 * pages and PDF streams in the page's ASP.NET cache. Lookups and stores both do nothing when
 * caching is disabled or Expiration is 0. Inserted items get an absolute or a sliding expiration,
 * plus a file dependency on the report file and an optional extra file.
 */
using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Web.C1WebReport
{
	/// <summary>
	/// The <see cref="ReportCache"/> component contains 
	/// the caching policy for C1WebReport.
	/// </summary>
	public class ReportCache
	{
		private C1WebReport _owner;
		
		internal ReportCache(C1WebReport owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets or sets whether the control should store rendered reports in the cache.
		/// </summary>

        [C1Description("C.Enabled", "Specifies whether the control should store rendered reports in the cache.")]
        [C1Category("Cache")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return (bool)_owner.GetAttrR("CacheEnabled", true);
			}
			set
			{
				_owner.SetAttr("CacheEnabled", value, true);
			}
		}

        
		/// <summary>
		/// Gets or sets the number of minutes the control should cache its contents.
		/// </summary>
        [C1Description("C.Expiration", "Gets or sets the number of minutes that elapse before cached reports are discarded.")]
        [C1Category("Cache")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(30)]
		public int Expiration
		{
			get
			{
				// A value of 0 turns caching off for both lookups and stores.
				return (int)_owner.GetAttrR("CacheExpiration", 30);
			}
			set
			{
				_owner.SetAttr("CacheExpiration", value, 30);
			}
		}

        [C1Description("C.Sliding", "Specifies whether the expiration timer should be reset when reports are retrieved from the cache.")]
        [C1Category("Cache")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
		public bool Sliding
		{
			get
			{
				// If true, an entry stays while it is read within Expiration minutes; if false, it
				// is dropped Expiration minutes after it was inserted.
				return (bool)_owner.GetAttrR("CacheSliding", false);
			}
			set
			{
				_owner.SetAttr("CacheSliding", value, false);
			}
		}

		/// <summary>
		///  Gets or sets the name of the file this control relies on.
		/// </summary>
        [C1Description("C.FileDependency", "Gets or sets the name of a file that invalidates the cache when it changes (e.g. the data source).")]
        [C1Category("Cache")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
		[Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string FileDependency
		{
			get
			{
				// Empty means no extra dependency; unlike the report file, this path is used as
				// given and not mapped.
				return (string)_owner.GetAttrR("CacheDep", string.Empty);
			}
			set
			{
				_owner.SetAttr("CacheDep", value, string.Empty);
			}
		}

		/// <summary>
		/// Assigns a cache priority to the report.
		/// </summary>
        [C1Description("C.Priority", "Gets or sets the cost of reports relative to other objects in the cache.")]
        [C1Category("Cache")]
        [NotifyParentProperty(true)]
        [DefaultValue(System.Web.Caching.CacheItemPriority.Normal)]
		public System.Web.Caching.CacheItemPriority Priority
		{
			get
			{
				return (System.Web.Caching.CacheItemPriority)_owner.GetAttrR("CachePrty", System.Web.Caching.CacheItemPriority.Normal);
			}
			set
			{
				_owner.SetAttr("CachePrty", value, System.Web.Caching.CacheItemPriority.Normal);
			}
		}

		/// <summary>
		/// Discards the cached report.
		/// </summary>
        [C1Description("C.Clear", "Removes the report from the cache.")]
		public void Clear()
		{
			// Both keys are built from the current settings, so only the entries that match those
			// settings are removed.
			_owner.Page.Cache.Remove(GetFullCacheKey());
			_owner.Page.Cache.Remove(GetFileCacheKey());
		}

		/// <summary>
		/// Returns a text representation of this object.
		/// </summary>
		public override string ToString()
		{
			return(string.Empty);
		}

		// cache key generation

		private int  GetCacheDefinitionHashCode()
		{
			// Hashing the definition text gives a new key when the definition changes; a null
			// definition hashes as an empty string.
			string def = _owner.Report.ReportDefinition;
			if(def == null) def = string.Empty;
			return def.GetHashCode();
		}

		internal string GetFileCacheKey()
		{
			// For example, file a.xml, report Sales and hash 42 give "a.xml#Sales#42#pdf".
			string result = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}#{1}#{2}#pdf", _owner.ReportSource.FileName, _owner.ReportSource.ReportName, GetCacheDefinitionHashCode());
			return result;
		}

		internal string GetFullCacheKey()
		{
			string result = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}#{1}#{2}#{3}#{4}#{5}#{6}", _owner.ReportSource.FileName, _owner.ReportSource.ReportName, _owner.Paged, _owner.DrillDown, _owner.EncodeHtml, _owner.ImageRenderMethod, GetCacheDefinitionHashCode());
			return result;
		}


		// cache retrieval
		internal System.Collections.ArrayList GetCachedPages(string key)
		{
			if(!Enabled || Expiration == 0) return null;
			// The as cast yields null both for a missing entry and for an entry of another type.
			return _owner.Page.Cache[key] as System.Collections.ArrayList;
		}

		internal void StorePages(string key, System.Collections.ArrayList value)
		{
			UpdateCache(key, value);
		}

		internal System.IO.MemoryStream GetCachedStream(string key)
		{
			if(!Enabled || Expiration == 0) return null;
			return _owner.Page.Cache[key] as System.IO.MemoryStream;
		}

		internal void StoreStream(string key, System.IO.MemoryStream value)
		{
			UpdateCache(key, value);
		}

		// cache update
		private void UpdateCache(string key, object value)
		{
			if(value == null) return;
			int timeout = Expiration;
			if(!Enabled || timeout == 0) return;

			// For example, with Expiration 30 and Sliding false the item expires 30 minutes after
			// insertion; with Sliding true it expires after 30 minutes without access.
			DateTime absoluteExpiration = DateTime.MaxValue;
			TimeSpan slidingExpiration = TimeSpan.Zero;
			if(Sliding)
			{
				absoluteExpiration = DateTime.MaxValue;
				slidingExpiration = TimeSpan.FromMinutes(timeout);
			}
			else
			{
				absoluteExpiration = DateTime.Now.AddMinutes(timeout);
				slidingExpiration = TimeSpan.Zero;
			}

			string[] dependencies = new string[] {_owner.ReportSource.FileName, this.FileDependency};
			// The report file path is mapped against the page when it is relative; an empty name
			// stays empty and adds no dependency.
			if(!System.IO.Path.IsPathRooted(dependencies[0]))
				dependencies[0] = _owner.Page.MapPath(dependencies[0]);

			System.Web.Caching.CacheDependency depend = null;
			// Two different non-empty paths give one combined dependency, and a single path or two
			// equal paths give a one-file dependency. If creating it throws, for example for a bad
			// path, depend stays null and the item is cached without one.
			try
			{
				if(dependencies[0].Length > 0 && dependencies[1].Length > 0 && dependencies[0] != dependencies[1])
					depend = new System.Web.Caching.CacheDependency(dependencies);
				else if(dependencies[0].Length > 0)
					depend = new System.Web.Caching.CacheDependency(dependencies[0]);
				else if(dependencies[1].Length > 0)
					depend = new System.Web.Caching.CacheDependency(dependencies[1]);
			} 
			catch
			{}

			// Insert replaces any entry that already has this key.
			_owner.Page.Cache.Insert(key, value, 
				depend,
				absoluteExpiration, slidingExpiration, 
				Priority, null);
		}
	}
}
