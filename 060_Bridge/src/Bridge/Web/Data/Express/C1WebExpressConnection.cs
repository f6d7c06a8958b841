/*
 * Keeps one parsed schema and one session pool for each page type and component name in ASP.NET
 * application state, so later instances of the same page reuse them. GetSchemaFromResources or
 * GetSchemaFromResources2 must run first. They record the hosting page and the component name,
 * which both key builders need, and they set schemaCached when application state already holds the
 * schema, so nothing is read from resources. GetInitializedSchema then returns the shared schema,
 * or builds and publishes it under the application lock, and ObjectPool does the same for pools.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;
using System.Reflection;

using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Express;
using C1.Data.Session;
using C1.Data.Components;
using C1.Data.InternalImpl;
using C1.Data.Components.Design;
using C1.Web.Data;
using Bridge.Win;

using CoreHttpApplicationState = System.Web.HttpApplicationState;
using SchemaObjects = C1.Data.SchemaObjects;

namespace Bridge.Web.Data.Express
{
	[System.ComponentModel.Design.Serialization.DesignerSerializer( "C1.Data.Design.SchemaDefCodeDomSerializer, C1.Data.Design", typeof( System.ComponentModel.Design.Serialization.CodeDomSerializer ) )]
	[System.ComponentModel.LicenseProvider( typeof( ProviderInfo ) )]
	public class C1WebExpressConnection : C1.Data.Express.C1ExpressConnection, IC1CacheableObject, IAssemblyProvider
	{
		/// <summary>
		/// Handed to the base constructor; it is not used anywhere else here.
		/// </summary>
		private const string ProductKey = "XwG4AYMB+ACVATQAIAHOADMB";

		/// <summary>
		/// Hosting page, found from the container passed to a resource loader. While it is null,
		/// ObjectPool returns null and GetInitializedSchema skips application state.
		/// </summary>
		private Page webPage = null;
		private string componentName = "";
		private System.ComponentModel.License license = null;
		/// <summary>
		/// Set to true once application state is known to hold this component's schema, either
		/// found by a resource loader or stored by GetInitializedSchema.
		/// </summary>
		private bool schemaCached;
		private SchemaObjects.CacheProperties cacheProperties =  new SchemaObjects.CacheProperties();
		private SessionCacheProperties sessionCacheProperties =  new SessionCacheProperties();
		/// <summary>
		/// Pool found or created by ObjectPool; once set, later reads return it without touching
		/// application state.
		/// </summary>
		private DiagramSessionPools sessionPools = null;
		/// <summary>
		/// Field initializers run inside the constructor, so this captures the assembly whose code
		/// constructed the component; IAssemblyProvider.GetAssembly returns it.
		/// </summary>
		private Assembly callingAssembly = Assembly.GetCallingAssembly();

		public C1WebExpressConnection()
			: base( C1WebExpressConnection.ProductKey )
		{
			license = System.ComponentModel.LicenseManager.Validate( typeof( C1WebExpressConnection ), this );
			// The second licensing check runs only when the license manager returned a license.
			if ( license != null )
			{
				LicenseState pi = ProviderInfo.Validate( typeof( C1WebExpressConnection ), this );
				if ( pi.IsUnlicensedLibrary && !pi.IsValid )
					( ( ExpressTableDataSet )DataSet ).AppInfoEnabled = true;
			}
		}

		/// <summary>
		/// Shows the About box.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox( this );
		}

		/// <summary>
		/// Releases the unmanaged resources used by the C1WebExpressConnection and optionally releases the managed resources
		/// </summary>
		/// <param name="disposing"> true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// The null check lets Dispose run more than once; the field is cleared either way.
				if ( license != null )
					license.Dispose();
				license = null;
			}
			base.Dispose( disposing );
		}

		// Get Data Set Of Instance
		C1WebDataSet IC1CacheableObject.GetDataSet()
		{
			return ( C1WebDataSet ) DataSet;
		}

		Assembly IAssemblyProvider.GetAssembly()
		{
			return callingAssembly;
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override string GetSchemaFromResources( ResourceManager resources, string compName, object container )
		{
			// When the container is not a page, the page of a control container is used; any other
			// container leaves webPage unchanged.
			if ( container is Page )
				webPage = ( Page ) container;
			else if ( container is System.Web.UI.Control )
				webPage = ( ( System.Web.UI.Control ) container ).Page;

			componentName = compName;

			// In design mode the schema always comes from resources.
			if ( webPage != null && webPage.Application != null && !DesignMode )
			{
				Schema sch = webPage.Application[ getSchemaKey() ] as Schema;
				if ( sch != null )
				{
					// An empty string is returned instead of XML; because schemaCached is now
					// true, GetInitializedSchema will take the shared schema.
					schemaCached = true;
					return "";
				}
			}

			// The resource name is the component name plus a suffix, e.g. c1Conn reads
			// c1Conn.SerializedSchemaXML.
			return ( string ) resources.GetObject( compName + ".SerializedSchemaXML" );
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override Schema GetSchemaFromResources2( ResourceManager resources, string compName, object container )
		{
			// Same cache lookup as GetSchemaFromResources, but it returns null rather than an
			// empty string when cached and reads the .SerializedSchema object resource.
			if ( container is Page )
				webPage = ( Page ) container;
			else if ( container is System.Web.UI.Control )
				webPage = ( ( System.Web.UI.Control ) container ).Page;

			componentName = compName;

			if ( webPage != null && webPage.Application != null && !DesignMode )
			{
				Schema sch = webPage.Application[ getSchemaKey() ] as Schema;
				if ( sch != null )
				{
					schemaCached = true;
					return null;
				}
			}

			return ( Schema ) resources.GetObject( compName + ".SerializedSchema" );
		}

		// Create Own Data Set
		protected override C1DataSet CreateOwnDataSet( System.ComponentModel.IComponent owner )
		{
			return new ExpressTableDataSet( owner );
		}

		// Get Initialized Schema,. Override it
		protected override Schema GetInitializedSchema()
		{
			if ( InDesignMode )
			{
				return base.GetInitializedSchema();
			}

			Schema sch = null;
			// Without a hosting page the schema is built on every call and nothing is shared.
			CoreHttpApplicationState app = webPage == null ? null : webPage.Application;

			if ( app != null )
			{
				// The lock spans both the lookup and the store, so two requests for the same page
				// cannot both publish a schema.
				app.Lock();
			}

			try
			{
				// If the cached entry has vanished, a fresh schema is built; schemaCached stays
				// true, so that build is not stored back.
				if ( schemaCached && app != null )
				{
					sch = app[ getSchemaKey() ] as Schema;
					if ( sch != null )
					{
						return sch;
					}
				}

				sch = base.GetInitializedSchema();

				if ( !schemaCached && app != null && !DesignMode )
				{
					app[ getSchemaKey() ] = sch;
					schemaCached = true;
				}
			}
			finally
			{
				if ( app != null )
				{
					app.UnLock();
				}
			}

			return sch;
		}

		/// <summary>
		/// Sets the page and the name componentName + ".DataSet" before the base refresh. It then
		/// attaches this connection's cache settings to the first data set definition, if any, and
		/// the session cache settings to the schema definition.
		/// </summary>
		protected override void RefreshDataSet()
		{
			( ( C1DataSet ) TypedDataSet ).WebPage = webPage;
			( ( C1DataSet ) TypedDataSet ).Name = componentName + ".DataSet";

			base.RefreshDataSet();

			// This guard stops an empty DataSetDefs list from failing on index 0.
			if (base.Schema.DataSetDefs.Count != 0)
			    base.Schema.DataSetDefs[0].CacheProperties = cacheProperties;
			DataSet.SchemaDef.SessionCacheProperties = sessionCacheProperties;
		}

		protected override void OnBeforeFill( object sender, FillEventArgs e )
		{
			//performance tune-up
			foreach ( Table tbl in Schema.Tables )
			{
				// Every table starts read-only; only tables behind writable express tables are
				// reopened below.
				tbl.ReadOnly = true;
			}

			foreach ( C1ExpressTable table in ExpressTablesArray )
			{
				TableView tableView = table.TableView;
				// An express table that has no view, or is itself read-only, leaves its table
				// read-only.
				if ( tableView != null && !table.ReadOnly )
				{
					Table itable = tableView.Table;
					if ( itable != null )
					{
						itable.ReadOnly = false;
						// For a composite table, each member view that is not read-only also makes
						// its own underlying table writable.
						CompositeTable ctable = itable as CompositeTable;
						if ( ctable != null )
						{
							CompositeTableDef def = ctable.CompositeTableDef;
							if ( def != null )
							{
								foreach ( TableView tv in def.TableViews )
								{
									if ( !tv.ReadOnly )
									{
										tv.Table.ReadOnly = false;
									}
								}
							}
						}
					}
				}
			}

			base.OnBeforeFill( sender, e );
		}

		private string getSchemaKey()
		{
			// Fills ExpressSchemaKeyFormat with the page type's full name and the component name.
			// For example, ASP.default_aspx and c1Conn give
			// _C1Data_ASP.default_aspx:c1Conn:_ExpressSchemaKeyInSession. webPage must be
			// non-null.
			return string.Format( CultureInfo.InvariantCulture, CacheKeys.ExpressSchemaKeyFormat, webPage.GetType().FullName, componentName );
		}

		private string getSessionPoolKey()
		{
			// Same pattern with the pool format, so the schema and the pool of one component never
			// share a key.
			return string.Format( CultureInfo.InvariantCulture, CacheKeys.ExpressPoolKeyFormat, webPage.GetType().FullName, componentName );
		}

		[C1.Util.Localization.LocalizedDescriptionAttribute( "C1WebExpressConnection.CacheProperties", "Gets the CacheProperties object containing cache settings." )]
		[C1.Util.Localization.LocalizedCategoryAttribute( "Misc" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public SchemaObjects.CacheProperties CacheProperties
		{
			get
			{
				return cacheProperties;
			}
			set
			{
				// The new object reaches the data set at the next RefreshDataSet, which attaches
				// whatever this field holds.
				cacheProperties = value;
			}
		}

		[C1.Util.Localization.LocalizedDescriptionAttribute( "C1WebExpressConnection.SessionCacheProperties", "Gets the SessionCacheProperties object containing default session cache settings." )]
		[C1.Util.Localization.LocalizedCategoryAttribute( "Misc" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public SessionCacheProperties SessionCacheProperties
		{
			get
			{
				return sessionCacheProperties;
			}
			set
			{
				// Like CacheProperties, it reaches the schema definition only at the next
				// RefreshDataSet.
				sessionCacheProperties = value;
			}
		}

		internal ExpressTableDataSet TypedDataSet
		{
			get
			{
				return ( ExpressTableDataSet ) DataSet;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		[Browsable( false )]
		public override DiagramSessionPools ObjectPool
		{
			get
			{
				// The first pool found is kept even if the page changes later.
				if ( sessionPools != null )
					return sessionPools;
				if ( webPage == null )
					return null;

				CoreHttpApplicationState app = webPage.Application;
				if ( app == null )
					return null;

				app.Lock();

				try
				{
					sessionPools = app[ getSessionPoolKey() ] as DiagramSessionPools;
					if ( sessionPools != null )
					{
						return sessionPools;
					}

					// Only a newly created pool is assigned to the schema definition; a pool found
					// in application state is not assigned here.
					sessionPools = new DiagramSessionPools();
					app[ getSessionPoolKey() ] = sessionPools;
					DataSet.SchemaDef.ObjectPool = sessionPools;
				}
				finally
				{
					app.UnLock();
				}
				return sessionPools;
			}
		}
	}
}
