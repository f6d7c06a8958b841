using System;
using System.Web.UI;
using System.Web;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;

using C1.Web.Data;
using Caching.Data;
using Caching.Data.Collections;
using Caching.Data.DataConnection;
using Caching.Data.EntityModel;
using Caching.Data.SchemaObjects;
using Caching.Data.ChangesHelpers;
using C1.Util.Localization;
using Caching.Data.InternalImpl;
using System.Reflection;
using Logger = C1.Util.Logging.Logger;
using System.Security;

namespace C1.Web.Data
{
	/// <summary>
	/// Represents an in-memory cache of data. Objects based on the C1WebDataSet class are similar to the <see cref="Caching.Data.C1DataSet"/> class, but storing 
	/// a reference to a C1WebDataSet-based instance in the Web-Session-cache is more efficient. 
	/// The initialization of a new instance of the C1WebDataSet-derived class will require less server resource.
	/// The C1WebDataSet class adds support for storing the instance in the cache through the needed Web pages.
	/// </summary>
	[LicenseProvider(typeof(C1.Win.ProviderInfo))]
	public class C1WebDataSet : C1DataSet, IC1CacheableObject, C1.Win.IAssemblyProvider, C1.Win.ILicenseInfoProvider
	{
		/// <summary>
		/// Passed to every base constructor that takes it; the serialization constructor passes
		/// nothing and throws instead.
		/// </summary>
		private const string _lic = "WgGkAWYBqgDWAcMAdQCuAMwA";
		private License _lyte;
		private string _rid = "none";
		/// <summary>
		/// Evaluated during construction, so it records the assembly that created this instance,
		/// not the one calling later.
		/// </summary>
		private Assembly _asm = Assembly.GetCallingAssembly();

		/// <summary>
		/// Initializes a new instance of the C1WebDataSet class.
		/// </summary>
		public C1WebDataSet() : base(_lic)
		{
			// Must run before Guard, which does nothing while the validated licence is null.
			_lyte = LicenseManager.Validate(typeof(C1WebDataSet), this);
			Guard();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1WebDataSet(IComponent owner) : base(_lic, owner)
		{
			_lyte = LicenseManager.Validate(typeof(C1WebDataSet), this);
			Guard();
		}

		/// <exclude/>
		protected C1WebDataSet(SerializationInfo info, StreamingContext context)
		{
			// Deserialization always fails, so a cached instance cannot be restored this way.
			throw new InvalidOperationException(CacheConstants.SerializationNotSupportedMessage);
		}

		/// <summary>
		/// Runs only after a licence was obtained; enables the base flag when pi.di is set and
		/// pi.da is not.
		/// </summary>
		private void Guard()
		{
			if (_lyte != null)
			{
				var pi = C1.Win.ProviderInfo.Validate(typeof(C1WebDataSet), this);

				if (pi.di && !pi.da)
					base.WAppInfoEnabled = true;
			}
		}
			
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1WebDataSet(string info) : base(_lic)
		{
			// Set before validation so GetLicenseInfo returns this value if it is asked for during
			// LicenseManager.Validate.
			_rid = info;
			_lyte = LicenseManager.Validate(typeof(C1WebDataSet), this);
			Guard();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1WebDataSet(string info, IComponent owner)
			: base(_lic, owner)
		{
			_rid = info;
			_lyte = LicenseManager.Validate(typeof(C1WebDataSet), this);
			Guard();
		}

		string C1.Win.ILicenseInfoProvider.GetLicenseInfo()
		{
			return _rid;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ShowAboutBox()
		{
			C1.Win.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Releases the resources used by the C1WebDataSet.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		override protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The licence may be null if validation returned none or Dispose already ran;
				// nulling it after makes repeated Dispose calls harmless.
				if (_lyte != null)
				{
					_lyte.Dispose();
				}

				_lyte = null;
			}

			base.Dispose (disposing);
		}

		#region IC1CacheableObject Members

		C1WebDataSet IC1CacheableObject.GetDataSet()
		{
			return this;
		}

		#endregion
		
		Assembly C1.Win.IAssemblyProvider.GetAssembly()
		{
			return _asm;
		}

		/// <summary>
		/// Retrieves the Diagram object of the C1WebDataSet. 
		/// Diagram --> holds the tables, and their views and rowsets; 
		/// </summary>
		/// <returns>The Diagram object used by the DataSet.</returns>
		protected override DiagramSession GetOrCreateDiagramSession()
		{
			// Only a live page at run time draws a pooled diagram session; designer and pageless
			// use fall back to the base session.
			if (InternalWebPage != null && !InDesignMode)
			{
				var schemaContainer = SchemaDefComp.Schema.DataSetDefs[DataSetDef];

				return SchemaDefComp.ObjectPool.GetDiagramSessionFromPool(this, SchemaDefComp, schemaContainer);
			}

			return base.GetOrCreateDiagramSession();
		}
		
		/// <summary>
		/// Retrieves the schema container from the Application state of the web page.
		/// </summary>
		/// <param name="schemaClass">The type of the schema container.</param>
		/// <returns>The SchemaContainer object.</returns>
		protected override object GetSchemaContainer(Type schemaClass)
		{
			// No page or application state means no shared schema, so null is returned.
			if (InternalWebPage == null)
			{
				return null;
			}

			HttpApplicationState s = InternalWebPage.Application;

			if (s == null)
			{
				return null;
			}

			return s[CacheConstants.SchemaContainerKeyPrefix + schemaClass.FullName];
		}

		/// <summary>
		/// Saves the current instance of Schema object in application cache if applicable.
		/// </summary>
		/// <param name="schemaContainer">Schema object</param>
		/// <returns>True on success.</returns>
		protected override bool SaveSchemaContainer(object schemaContainer)
		{
			if (InternalWebPage == null)
			{
				return false;
			}

			HttpApplicationState s = InternalWebPage.Application;

			if (s == null)
			{
				return false;
			}

			// Keyed by the runtime type's full name, matching the key GetSchemaContainer builds
			// from schemaClass, so a schema saved here is found by its own type.
			s[CacheConstants.SchemaContainerKeyPrefix + schemaContainer.GetType().FullName] = schemaContainer;

			return true;
		}

		/// <summary>
		/// Determines whether data for the specified tableView is supposed to be kept in memory.
		/// </summary>
		/// <param name="tableView">TableView that points to underlying data.</param>
		/// <returns>True if data is to be kept in memory.</returns>
		protected override bool IsMemoryResident(TableView tableView)
		{
			// Without a page there is no application-wide store, so no table is kept resident.
			return InternalWebPage != null && tableView.MemoryResident;
		}

		/// <summary>
		/// Updates the data cache for given table names.
		/// </summary>
		/// <param name="tableNames">The string array containing table names.</param>
		public override void Update(string[] tableNames)
		{
			// Clears this set's shared cache entry first, so later readers do not get stale data.
			GlobalCache.Remove(this);

			base.Update(tableNames);
		}
		
		private void OnWebPageUnload(object sender, EventArgs e)
		{
			// Hands a pooled diagram session back before disposal, so the pool does not keep a
			// session owned by a disposed set.
			if (SchemaDefComp != null && SchemaDefComp.ObjectPool.IsActivePooledObject(DiagramSession))
			{
				DetachDiagramSession();
			}

			if ( ! InDesignMode)
			{
				// Clearing the page first unhooks this handler through the WebPage setter, before
				// Dispose runs.
				WebPage = null;
				Dispose();
			}
		}

		//events

		/// <summary>
		/// Occurs when the current position changes, as in the CurrentChanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		new public event PositionChangeEventHandler PositionChanged
		{
			add { base.PositionChanged += value; }
			remove { base.PositionChanged -= value; }
		}

		/// <summary>
		/// Occurs when the value of the CurrentRow property has changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		new public event CurrentRowChangedEventHandler CurrentRowChanged
		{
			add { base.CurrentRowChanged += value; }
			remove { base.CurrentRowChanged -= value; }
		}
		
		//dynamic props

		/// <summary>
		/// Gets or sets the System.Web.UI.Page instance whose lifetime defines the 
		/// lifetime described by the Session-Data API.
		/// </summary>
		[Browsable(false)]
		public override Page WebPage
		{
			get { return base.WebPage; }
			set
			{
				// Assigning the same page twice must not add the Unload handler a second time.
				if (InternalWebPage != value)
				{
					// Designer pages never had the handler attached, so nothing is removed for
					// them.
					if (InternalWebPage != null && !InDesignMode)
					{
						InternalWebPage.Unload -= new EventHandler(OnWebPageUnload);
					}

					InternalWebPage = value;

					if (InternalWebPage != null && !InDesignMode)
					{
						InternalWebPage.Unload += new EventHandler(OnWebPageUnload);
					}
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeWebPage()
		{
			return InternalWebPage != null;
		}

		/// <summary>
		/// Gets the in-memory cache, used for sharing data among multiple C1WebDataSet-based instances within an application scope.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IC1DataCache Cache
		{
			get
			{
				// Read once into a local so the null check and the lazy creation below use the
				// same object.
				var sd = SchemaDefComp;

				if (sd == null)
					return null;

				// Created lazily on the shared schema component, so every set using that component
				// shares one cache.
				if (sd.Cache == null)
					sd.Cache = new CacheManager();

				return sd.Cache;
			}
		}

		/// <summary>
		/// Gets the cache of changes, that only applies to the current instance.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IC1DataChangesCache ChangesCache
		{
			get
			{
				var sd = SchemaDefComp;

				if (sd == null)
					return null;

				if (sd.ChangesCache == null)
					sd.ChangesCache = new DataChangesCache();

				return sd.ChangesCache;
			}
		}

		/// <summary>
		/// Gets the cache stored in the user's session, but only when interfaced through the C1WebDataSet class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IC1DataSessionCache SessionCache
		{
			get
			{
				var sd = SchemaDefComp;
				if (sd == null)
				{
					return null;
				}

				// Created lazily as a SessionCacheStore and cast to the interface on each read.
				if (sd.SessionCache == null)
				{
					sd.SessionCache = new SessionCacheStore();
				}

				return (IC1DataSessionCache)sd.SessionCache;
			}
		}

		/// <summary>
		/// Gets an object which is the non-null owner of all cache-layers (session, global).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ContainerObject
		{
			// Returns the page, so it is null when no page is set.
			get { return InternalWebPage; }
		}

		/// <summary>
		/// Gets value indicating the instance is a web component.
		/// </summary>
		protected override bool IsWebComponent
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether notifications are sent synchronously or asynchronously, as well as what notification types are sent. 
		/// This is a bit-flag, so any combination of these flags is legal. The default value of this property is All. 
		/// If you set the value to None, the asynchronous notifications work as before (and do no synchronous notifications).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public ListChangedFlags NotificationModeFlags
		{
			get { return base.NotificationModeFlags; }
			set { base.NotificationModeFlags = value; }
		}
	}
}
