/*
 * Builds a data-binding component over a schema definition (C1SchemaDef) that is loaded by
 * reflection from a data library or set directly as a component, and exposes the named dataset
 * definition's tables and table views as bindable lists. Data lives in a DiagramSession, which
 * stays null until RefreshStructure, RefreshDiagramSession or FillInternal creates it. The Fill
 * overloads funnel into FillInternal, which creates the session, raises BeforeFill and AfterFill,
 * attaches table sources, refreshes views and rebuilds currency bindings. Update, GetChanges,
 * Merge, ReadXml and WriteXml move changes through the session, mostly as DiffGram XML. The
 * storage methods must run in the order StorageChangeBegin, StorageChanged or row calls, then
 * StorageChangeEnd.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Util.Design;
using C1.Util.Localization;
using C1.Win;

namespace C1.Data {
	/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet/*'/>
	[Serializable]
	[LicenseProvider( typeof( C1.Win.ProviderInfo ) )]
	[Designer( "C1.Data.Design.C1DataSetDesigner, C1.Data.Design" )]
	[ToolboxBitmap( typeof( C1DataSet ) )]
	public class C1DataSet : BaseFormAwareMarshalByValueComponent, 
		ISupportInitialize, 
		IListSource, 
		ISerializable,
		ICallingAssemblyProvider,
		IDataSetInfoProvider, 
		IUpdateValidatorProvider
	{
		// License
		private string _licKey = "none";
		/// <summary>
		/// RefreshSchemaIfChanged compares this static stamp with each instance's _lastCheckTicks;
		/// in design mode a value the instance has not yet seen makes it reload its schema.
		/// </summary>
		internal static long globalStamp;
		/// <summary>
		/// When set, BindDataSet uses the owner instead of this component as the binding-context
		/// key, and InDesignMode falls back to the owner's site.
		/// </summary>
		private IComponent _owner = null;
		private License _license = null;
		/// <summary>
		/// Static and shared by every instance: 0 means unseeded, a TickCount value is the first
		/// seeding, and -1 means the first fetching fill has already passed its check.
		/// </summary>
		private static int _createTime;
		/// <summary>
		/// Static: 0 means unseeded, and -1 is written when the elapsed-time check in FillInternal
		/// fails, after which that check keeps failing.
		/// </summary>
		private static int _lastClosed;
		/// <summary>
		/// When true, every fill that fetches data runs the elapsed-time checks against the two
		/// static timestamps above.
		/// </summary>
		private bool _licenseChecked;

		// unique session object or null
        private DiagramSession _diagramSession = null;
		// schema definition found 
        private C1SchemaDef _schemaDef = null;
		// schema explicitly defined by developer
		private C1SchemaDef _schemaDefComp = null;
		/// <summary>
		/// Gate used by the NotificationModeFlags setter and handed out by
		/// IUpdateValidatorProvider; Dispose sets it to null.
		/// </summary>
		private UpdateValidator _validator;

		/// <summary>
		/// These name strings start empty, and an empty value means unset; many methods read their
		/// Length directly, so they are expected never to hold null.
		/// </summary>
		private string _schemaClassName = "";
		private string _dataLibraryName = "";
		private string _remoteClassName = "";
		private string _remoteLibraryUrl = "";
		private string _setDefName = "";
		/// <summary>
		/// Passed by AutoFill as the fetchData argument of FillInternal, so false builds the
		/// session structure without reading rows.
		/// </summary>
		private bool _flagFillOnRequest = true;
		/// <summary>
		/// Returned by EnforceConstraints while no session exists, and copied to the session
		/// whenever the property is set and one exists.
		/// </summary>
		private bool _flagEnforceConstraints = true;
		//
		// internal stuff
		//
		private bool _inclosedSuppress;
		/// <summary>
		/// Set only inside EndInit, and only for web components; while true, fills, updates,
		/// AutoFill and schema loading are refused or skipped.
		/// </summary>
		private bool _disabled;
		/// <summary>
		/// Reentrancy counter: OnBindingContextChanged returns early while it is above zero, and
		/// FillInternal rebuilds bindings only when it is zero.
		/// </summary>
		private int _operationDepth;
		/// <summary>
		/// Marks a dataset built by GetChanges or read back from such XML; Update then takes the
		/// deferred path and refuses a table selection.
		/// </summary>
		private bool _createdByGetChanges;
		/// <summary>
		/// Filled by RegisterTableSource, which skips duplicates; FillInternal and EndInit walk it
		/// to attach and open each source.
		/// </summary>
		private ArrayList _dataTableSourceList = new ArrayList();
		/// <summary>
		/// Filled by RegisterView without duplicates; RefreshViewsCore and the FindDefaultView
		/// methods walk it.
		/// </summary>
		private ArrayList _dataViewList = new ArrayList();
		//
		private ListChangedFlags _notificationMode = ListChangedFlags.None;

		//
		private TypedListAdapter _listAdapter;
		/// <summary>
		/// User extended properties: WriteXml writes them as a second schema block, and ReadXml
		/// merges them back over existing keys.
		/// </summary>
		private PropertyCollection _properties = new PropertyCollection();
		/// <summary>
		/// Exposed only through PrivateProperties; nothing here serializes it.
		/// </summary>
		private PropertyCollection _internProperties = new PropertyCollection();
		//
		private C1DataTableCollection _tables;
		/// <summary>
		/// Built with the second constructor argument true and exposed as TableViews, while _tables
		/// uses false and is exposed as Tables.
		/// </summary>
		private C1DataTableCollection _views;
		//
		private ArrayList	_managers;
		//
		private BindingContext _bindingContext = null;
		//
		private CultureInfo	_locale;
		/// <summary>
		/// The setter pushes this value to every table in both collections.
		/// </summary>
		private bool		_caseSensitive = true;
		//
		private FilterConditions _lastFilter = null;

        /// <summary>
        /// Set to the current session just before a deferred update runs, and exposed through
        /// DiagramSessionCopy.
        /// </summary>
        private DiagramSession _dsBackup = null;
		/// <summary>
		/// Stored and returned by ExtraState only.
		/// </summary>
		private DiagramLoader _extraState;
		private bool _disposingMode;
		/// <summary>
		/// Set after an automatic fill fails and the error handler leaves the status at Continue;
		/// the next failure is then reported with Skip, so no second message box appears.
		/// </summary>
		private bool _doNotTry;
		/// <summary>
		/// Last globalStamp value seen by RefreshSchemaIfChanged.
		/// </summary>
		private long _lastCheckTicks;
		/// <summary>
		/// When set, its user name, password and domain are copied into the channel sink properties
		/// of each remote proxy.
		/// </summary>
		private NetworkCredential _credentials;
		/// <summary>
		/// Local instance created once per component to collect properties that are then
		/// contributed to every remote proxy it returns.
		/// </summary>
		private RemoteDataService _serverInfo;
		private string _name = "";
		/// <summary>
		/// Marked read-only in Init; ReadXml can replace the whole collection with one decoded from
		/// stored XML.
		/// </summary>
		private ConnectionCollection _connections = new ConnectionCollection( null );
		/// <summary>
		/// Non-null only between StorageChangeBegin and a successful StorageChangeEnd; the other
		/// storage methods throw while it is null.
		/// </summary>
		private DiagramSessionLoader _storageLoader;
		/// <summary>
		/// Created lazily by AddPendingRow as a case-insensitive set of bind paths; the value
		/// stored for each key is null.
		/// </summary>
		private HybridDictionary _pendingRows = null;
		private System.Web.UI.Control _webCtrl = null;
		private System.Web.UI.Page _webPage;
		/// <summary>
		/// Captured by the field initializer during construction and returned through
		/// ICallingAssemblyProvider.
		/// </summary>
		private Assembly _callingAssembly = Assembly.GetCallingAssembly();

		/// <summary>
		/// Static cache of schema container instances keyed by the schema class's full name;
		/// CreateSchemaDef reads and adds to it under a lock on the C1DataSet type.
		/// </summary>
		private static ListDictionary _containers = new ListDictionary();

        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet/C1DataSet1/*'/>
        public C1DataSet()
			: base()
		{
			// LicenseManager.Validate throws LicenseException when no valid license is granted, so
			// construction stops before Init in that case.
			this._license = LicenseManager.Validate( typeof( C1DataSet ), this );
			Init();
		}

        /// <summary>
        /// Chains to the parameterless constructor so license validation and Init run before the
        /// owner is stored.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet2/*'/>
        public C1DataSet( System.ComponentModel.IComponent owner )
			: this()
		{
			_owner = owner;
		}

		// internal initialization
		private void Init() 
		{
			// The adapter and both collections take this instance, so they exist before any
			// session; the schema and data are loaded later.
			_listAdapter = new TypedListAdapter( this );
			_tables = new C1DataTableCollection( this, false );
			_views = new C1DataTableCollection( this, true );
			// default culture information used for sorting etc.
			_locale = System.Threading.Thread.CurrentThread.CurrentCulture;
			if ( this._license != null )
			{
				// A result that is valid but not licensed turns on the timed checks in
				// FillInternal; the static timestamps are seeded only while still 0, so later
				// instances share the first seeding.
				LicenseValidationResult pi = ProviderInfo.Validate( typeof( C1DataSet ), this );
				if ( pi.IsValid && !pi.IsLicensed )
				{
					this._licenseChecked = true;
					if ( _createTime == 0 )
					{
						_createTime = Environment.TickCount;
					}
					if ( C1DataSet._lastClosed == 0 )
					{
						C1DataSet._lastClosed = Environment.TickCount;
					}
				}
			}
			// The validator is bound to the NotificationModeFlags property name that its setter
			// guards.
			_validator = FlagsConverter.NewUpdateValidator( this, "NotificationModeFlags" );
            _connections.IsReadOnly = true;
		}

		#region ISerializable Members

		/// <summary>
		/// Serializes only a plain C1DataSet whose schema comes from DataLibrary, SchemaClassName
		/// and DataSetDef, not from a SchemaDef component; after loading schema and session as
		/// needed, it stores the three names and the whole content as the XML WriteXml produces.
		/// Every failed precondition throws InvalidOperationException.
		/// </summary>
		void ISerializable.GetObjectData(
			SerializationInfo info, 
			StreamingContext context)
		{
			if ( this.GetType() != typeof( C1DataSet ) )
				throw new System.InvalidOperationException( ErrorMessages.NotSupportedInSubclass );

			// A SchemaDef component cannot be rebuilt by the deserializing constructor, which
			// reloads the schema only from the library and class names, so such a dataset is
			// refused.
			if ( this._dataLibraryName.Length == 0 || _schemaDefComp != null )
				throw new System.InvalidOperationException( ErrorMessages.NotSupportedNoLibrary );

			if ( this._schemaClassName.Length == 0 )
				throw new System.InvalidOperationException( ErrorMessages.NotSupportedNoSchemaClass );

			if ( this._setDefName.Length == 0 )
				throw new System.InvalidOperationException( ErrorMessages.RequiredDataSetDefName );

			// LoadSchemaDef returns quietly when the class cannot be resolved, so null is checked
			// again right after.
			if ( _schemaDef == null ) 
				LoadSchemaDef();
			if ( _schemaDef == null )
				throw new System.InvalidOperationException( ErrorMessages.NotSupportedNoSchemaClass );

			// RefreshStructure can finish without a session when AutoFill fails and the Error
			// handler does not throw, hence the second check below.
			if ( this._diagramSession == null )
				RefreshStructure();

			// Invalidated after initialization error
			if ( this._diagramSession == null )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			info.AddValue( "DataLibrary", this._dataLibraryName );
			info.AddValue( "SchemaClassName", this._schemaClassName );
			info.AddValue( "DataSetDef", this._setDefName );

			// Sizes the output buffer from both the exposed and internal datasets so large data
			// sets do not grow the builder repeatedly.
			int nEstSz = GetEstimSize( this._diagramSession.ExposedDataSet )
				+ GetEstimSize( this._diagramSession.InternalDataSet );

			// Capacity is twice the estimate.
			StringBuilder strOut = new StringBuilder( nEstSz * 2 );
			StringWriter w = new StringWriter( strOut, CultureInfo.InvariantCulture);
			XmlTextWriter xw = new XmlTextWriter(w);
            WriteXml( xw );
			string strData = w.ToString();

			info.AddValue( "XmlDiffGram", strData );
		}

		/// <summary>
		/// Rough character count for XML output: 100 plus, per table, rows times a per-row size
		/// built from name lengths. Example: table "Orders" (6 chars) with columns "Id" and "Name"
		/// and 10 rows gives (6+4)&lt;&lt;2 = 40, plus (2+4)&lt;&lt;2 + 20 = 44, plus
		/// (4+4)&lt;&lt;2 + 20 = 52, so 136 per row and 100 + 1360 = 1460 in all.
		/// </summary>
		private static int GetEstimSize( DataSet ds )
		{
			int nEstSz = 100;
			for( int nTable = 0; nTable < ds.Tables.Count; ++nTable )
			{
				DataTable dt = ds.Tables[ nTable ];
				int nEstRowSz = (dt.TableName.Length + 4) << 2;
				for( int nColumn = 0; nColumn < dt.Columns.Count; ++nColumn )
				{
					nEstRowSz += (dt.Columns[ nColumn ].ColumnName.Length + 4) << 2;
					nEstRowSz += 20;
				}
				nEstSz += dt.Rows.Count * nEstRowSz;
			}
			return nEstSz;
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet/C1DataSet3/*'/>
		protected C1DataSet( SerializationInfo info, StreamingContext context )
			: this()
		{
			// Turning off FillOnRequest makes the RefreshStructure below build an empty session
			// without querying the database, so ReadXml supplies the rows from the stored XML
			// instead.
			FillOnRequest = false;

			// Load dataset definition
            string dataLibraryName = (string)info.GetValue("DataLibrary", typeof(string));
			// SerializationInfo.GetValue throws SerializationException when a name is absent, so a
			// null here comes only from a stored null value.
			string schemaClassName = (string)info.GetValue("SchemaClassName", typeof(string));
			string setDefName = (string)info.GetValue("DataSetDef", typeof(string));
			string strData = (string)info.GetValue("XmlDiffGram", typeof(string));

			// When any value is null the names stay empty, no session is built, and the check
			// below throws SchemaError.
			if ( dataLibraryName != null &&
				 schemaClassName != null &&
				 setDefName != null &&
				 strData != null 
				)
			{
				this._dataLibraryName = dataLibraryName;
				this._schemaClassName = schemaClassName;
				this._setDefName = setDefName;
				if ( this._diagramSession == null )
					RefreshStructure();
			}

			if ( this._diagramSession == null || this.Diagram == null )
				throw new System.InvalidOperationException( ErrorMessages.SchemaError );

            StringReader sr = new StringReader(strData);
            XmlTextReader xr = new XmlTextReader(sr);
            // Clearing the resolver keeps the reader from fetching external resources named in the
            // stored XML.
            xr.XmlResolver = null;
            this.ReadXml( xr );
		}

		/// <summary>
		/// Stores the license string returned by GetLicenseString; this constructor does not chain
		/// to the parameterless one, so it runs validation and Init itself.
		/// </summary>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet2/*'/>
		protected C1DataSet( string info )
		{
			this._licKey = info;
			this._license = LicenseManager.Validate( typeof( C1DataSet ), this );
			Init();
		}

		/// <summary>
		/// Chains to the string constructor, then records the owner used for binding and
		/// design-mode checks.
		/// </summary>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet2/*'/>
		protected C1DataSet( string info, IComponent owner ) : this( info )
		{
			this._owner = owner;
		}
		
		#endregion

		#region IDataSetInfoProvider Members

		/// <summary>
		/// Returns "none" unless an instance was built through a string constructor.
		/// </summary>
		string IDataSetInfoProvider.GetLicenseString()
		{
			return this._licKey;
		}

		#endregion

		/// <summary>
		/// _disposingMode is set first so that table sources or views unregistering during teardown
		/// can reach OnAllAttachementsFreed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			_disposingMode = true;
			if ( disposing )
			{
				if ( this._diagramSession != null )
				{
					// The rowset session is shut down but not detached or returned to the pool
					// here.
					this._diagramSession.RowsetSession.Shutdown();
				}

				if (_managers != null)
				{
					// Cancels every currency binding before clearing the list, so no binding keeps
					// reacting to this component.
					foreach(CurrencyBinding ic in _managers)
						ic.Cancel();
					_managers.Clear();
				}

				if (_dataTableSourceList.Count == 0 && _dataViewList.Count == 0)
				{
					OnAllAttachementsFreed();
				}

				if ( this._license != null )
					this._license.Dispose();
				this._license = null;
				_validator = null;
			}
			base.Dispose(disposing);
		}

		private void OnAllAttachementsFreed()
		{
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Fill/overload[1]/*'/>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill()
		{
			// Empty filter set, existing session kept, all table views fetched.
			FilterConditions filter = new FilterConditions();
            Fill(filter, false);
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Fill/overload[2]/*'/>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(bool recreate)
		{
			FilterConditions filters = new FilterConditions();
			Fill( filters, recreate );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Fill/overload[3]/*'/>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill( FilterCondition filter, bool recreate )
		{
			// Wraps the single condition in a collection; the other overloads also end in
			// FillInternal.
			FilterConditions filters = new FilterConditions();
			filters.Add( filter );
			Fill( filters, recreate );
        }

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Fill/overload[4]/*'/>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill( FilterConditions filters, bool recreate )
		{
			// fetchData true and a null view list, so every table view is fetched.
			FillInternal( filters, recreate, true, null);
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Fill/overload[5]/*'/>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill( string[] tableViewNames )
		{
			// An empty filter with recreate false; only the named table views are fetched.
			FilterConditions filters = new FilterConditions();
			FillInternal( filters, false, true, tableViewNames );
        }

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Fill/overload[6]/*'/>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterConditions filters, string[] tableViewNames)
		{
			FillInternal( filters, false, true, tableViewNames );
		}
		
        /// <summary>
        /// Central fill path: optionally discards the session, creates one when none is loaded,
        /// fetches with BeforeFill and AfterFill around the fetch, attaches table sources to a new
        /// session, refreshes views, and on a first fill or a recreate rebuilds the currency
        /// bindings.
        /// </summary>
        [EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/FillInternal/doc/*'/>
		public void FillInternal(FilterConditions filter, bool recreate, bool fetchData, string[] tableViewNames)
		{
			if ( this._disabled )
				throw new DisabledOperationException( null,
					null, null, OperationEnum.Fill, OperationEnum.Initialization);
			// Captured before any detach, because detaching the session makes Filled read false.
			bool noPrevData = !this.Filled;
			if ( recreate == true )
			{
				// discards old data, unconditionally
				this.DetachDiagramSession();
			}

			// True when no loaded session exists (never filled, or just detached by recreate); a
			// new session is then created and the table sources attached after the fill.
			bool filter_null = !this.IsFillActive;

			if ( filter_null )
			{
				RefreshDiagramSession();
			}
			// RefreshDiagramSession throws on a missing schema, so this mainly catches a session
			// that exists but is not loaded when no new one was requested.
			if ( this._diagramSession == null )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			// check license
			if ( this._licenseChecked == true )
			{
				// Only fills that fetch data run the checks. The first one swaps _createTime to -1
				// and throws if it was 0 or fewer than 10000 ms had passed since seeding; later
				// fills skip that check. Example: seeded at TickCount 5000, fill at 12000 gives
				// 7000, which is below 10000, so it throws.
				if ( fetchData )
				{
					// 10 second timeout
					int lastStam = C1DataSet._createTime;
					C1DataSet._createTime = -1;
					if ( lastStam != -1 )
                        if (lastStam == 0 || Environment.TickCount - lastStam < 10000)
						{
							throw new LicenseException( this.GetType(), this, 
								ErrorMessages.RuntimeLicenseError1 );
						}
					// Throws when _lastClosed is unseeded, already -1, or more than 1800000 ms (30
					// minutes) past its seeding, and writes -1 so every later fetching fill throws
					// as well.
					if ( C1DataSet._lastClosed == -1 || 
                        C1DataSet._lastClosed == 0 || Environment.TickCount - C1DataSet._lastClosed > 1800000)
					{
						C1DataSet._lastClosed = -1;
						throw new LicenseException( this.GetType(), this, 
							ErrorMessages.RuntimeLicenseError2 );
					}
				}
			}
			

			string[] autoFetchIDs = null;
			if ( fetchData )
			{
				// Event to be invoked only if there is actual fetch to perform
				autoFetchIDs = this._diagramSession.ResolveViewNames( tableViewNames );
				RaiseBeforeFill( ref filter, autoFetchIDs );
				// Resolved again after the handlers have run; this second result is the one
				// AfterFill receives.
				autoFetchIDs = this._diagramSession.ResolveViewNames( tableViewNames );
			}

			_lastFilter = filter;

			// The second argument is true while the session is not yet loaded, telling the session
			// that this is its initial load.
			this._diagramSession.Fill(filter, !this.IsFillActive, fetchData, null, tableViewNames, _connections, null);

			// Table sources are attached only to a session created in this call; an already loaded
			// session keeps its existing attachments.
			if ( filter_null )
			{
				AttachDataTableSources();
			}

			if ( fetchData ) 
			{
				RaiseAfterFill( filter, autoFetchIDs );
			}


			// With recreate set, every registered view is restructured; otherwise only views that
			// still lack a default view are.
			RefreshViewsCore( recreate );
				
			// Bindings are rebuilt only after a recreate or when the dataset held no data before,
			// so plain refills keep existing currency managers.
			if ( recreate != false || noPrevData != false )
			{
				// Raising the depth makes OnBindingContextChanged return early while the context
				// is read and the bindings are rebuilt here.
				if ( this._operationDepth == 0 )
				{
					this._operationDepth++;
					try
					{
						BindingContext ctx = this.BindingContext;
						// Remembering the context means a later OnBindingContextChanged sees no
						// change and does not rebuild a second time.
						_bindingContext = ctx;
						if ( ctx != null )
						{
							// Old bindings are cancelled and removed first; without this,
							// rebuilding would leave stale managers alongside the new ones.
							if (_managers != null)
							{
								foreach(CurrencyBinding man in _managers)
									man.Cancel();
								_managers.Clear();
							}

							BindDataSet( ctx, null, "", null );
						}
					}
					finally
					{
						this._operationDepth--;
					}
				}
				// Runs even when depth was above zero and no rebuild happened, so existing
				// managers still see the new data.
				RefreshCurrencyManagers();
			}


		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/RefreshCurrencyManagers/doc/*'/>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public void RefreshCurrencyManagers()
		{
			// For each binding over an InternalView, refills its marked list, refreshes the
			// manager and then fires a Reset so bound controls redraw from the new rows; other
			// lists only get the manager refresh.
			if ( _managers != null )
			{
				for( int i = 0; i < _managers.Count; ++i )
				{
					CurrencyBinding cm = _managers[ i ] as CurrencyBinding;
					if ( cm != null )
					{
						InternalView buf = cm.Manager.List as InternalView;
						if ( buf != null )
						{
							buf.FillSmartMarkedList();
						}
						cm.Manager.Refresh();
						if ( buf != null )
						{
							buf.FireChangeNotification( ListChangedType.Reset, -1 );
						}
					}
				}
			}
		}

		// reinitializes and fires event indicating a change in view data
		internal void RefreshViews()
		{
			// Refreshes only views that lack a default view, then notifies bound views.
			RefreshViewsCore( false );
		}
		// but the instance remains the same (if recreate==false)
		internal void RefreshViewsCore( bool recreate )
		{
			// Requires a session, since the notification below dereferences it; views with a
			// default view are left alone unless recreate is true.
			foreach( C1DataView cdv in _dataViewList )
			{
				bool doRestructure = ( cdv.DefaultView == null ) || recreate;
				if ( doRestructure )
					cdv.RefreshView( true, true );
			}

			this._diagramSession.RowsetSession.SendViewNotification();
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Clear/doc/*'/>
		[C1Description("C1DataSet.Clear", "Removes all rows from all data set tables.")]
		public void Clear()
		{
			// Returns without effect when nothing is loaded, so it never creates a session.
			if ( !this.IsFillActive )
				return;  // no effect

			// removes entire dataset
			this._diagramSession.Clear( null );
			// Views are refreshed after the session clears its rows so bound lists reflect the
			// empty data.
			RefreshViews( );
		}


		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/StopAsyncFetch/doc/*'/>
		[C1Description("C1DataSet.StopAsyncFetch", "For DataAccessMode = VirtualAutomatic, stops background fetch, if it is in progress.")]
		public void StopAsyncFetch( string tableViewName )
		{
			// A null or empty name stops background fetch for every table view; otherwise the name
			// must match one view exactly, case-sensitively, or ArgumentException is thrown after
			// the loop.
			C1.Data.SchemaObjects.Diagram diag = this.Diagram;
			if ( diag == null ) return;
			bool exists = false;
			foreach ( TableView tv in diag.TableViews )
			{
				if ( tableViewName != null && tableViewName.Length > 0 )
				{
					if ( tv.Name != tableViewName ) continue;
					exists = true;
				}
				InternalRowset tvr = this._diagramSession.FindRowsetForView( tv );
				// Only rowsets with a virtual cache have a background fetch to break.
				if ( tvr.VirtualCache != null )
					tvr.VirtualCache.Break();
			}
			if ( tableViewName != null && tableViewName.Length > 0 && !exists )
				throw new System.ArgumentException();
		}


		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Update/overload[1]/*'/>
		[C1Description("C1DataSet.Update", "Updates (commits) changed rows to the database.")]
		public void Update()
		{
			// A null table list means all tables are committed.
			Update( null );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Update/overload[2]/*'/>
		[C1Description("C1DataSet.Update", "Updates (commits) changed rows to the database.")]
		public virtual void Update( string[] tableNames )
		{
			if ( this._disabled )
				throw new DisabledOperationException( null, null, 
					null, OperationEnum.Update, OperationEnum.Initialization );

			if ( ! this.IsFillActive )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			string serviceMessage = "";
			// A dataset built by GetChanges commits its rows in one deferred pass, remote or
			// local, and returns without raising UpdateError.
			if ( this._createdByGetChanges )
			{
				if ( tableNames != null )
					throw new System.InvalidOperationException( ErrorMessages.DeferredUpdatesHaveNoTableSelection );

				// Updates are suspended for the whole deferred commit and resumed in the outer
				// finally, even if connection setup throws.
				this._diagramSession.RowsetSession.SuspendUpdates();
				try
				{
					// Schema connections are prepared before and released after the commit, in a
					// finally, so they are released on failure too.
					this._schemaDef.Schema.PrepareConnections();
					try
					{
						_dsBackup = this._diagramSession;
						RemoteDataService webUpdater = null;
						// Any dataset with a DataLibrary goes through RemoteDataService, whose
						// getter throws RemotingException when no suitable service class resolves;
						// only a dataset without a library uses RemoteUpdater locally.
						if(this._dataLibraryName.Length != 0)
						{
							webUpdater = this.RemoteDataService;
						}
						if(webUpdater != null)
							webUpdater.Update( this, this._connections, true );
						else
						{
							RemoteUpdater upd = new RemoteUpdater( this._diagramSession );
							try
							{
								upd.DeferredUpdate( this._connections, ref serviceMessage, true );
							}
							finally
							{
								upd.Dispose();
							}
						}
					}
					finally
					{
						this._schemaDef.Schema.ReleaseConnections();
					}
				}
				finally
				{
					this._diagramSession.RowsetSession.ResumeUpdates();
				}
				return;
			}
			// Retry loop: a true result from CommitChanges ends it. A false result or an exception
			// goes to RaiseUpdateError; Continue retries, ErrorsOccured (also the answer when no
			// handler is attached) leads to the throw below, and any other status ends the loop
			// quietly.
			DataSetEventStatusEnum status = DataSetEventStatusEnum.Continue;
			Exception exception = null;
			while ( status == DataSetEventStatusEnum.Continue )
			{
				serviceMessage = "";
				exception = null;
				try
				{
					if ( this._diagramSession.CommitChanges( ref serviceMessage, tableNames, this._connections ) )
						break; // done
				}
				catch ( Exception ex )
				{
					serviceMessage = ex.Message;
					exception = ex;
				}
				status = RaiseUpdateError( exception );
			}

			// Uses the service message when there is one, otherwise a generic update error, and
			// keeps the caught exception as inner.
			if ( status == DataSetEventStatusEnum.ErrorsOccured  )
				throw new OperationFailureException( serviceMessage.Length > 0 ? serviceMessage : ErrorMessages.UpdateError, exception, OperationEnum.Update );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetChanges/overload[1]/*'/>
		[C1Description("C1DataSet.GetChanges", "Gets a copy of the data set containing all changes to simple tables made to it since it was last filled, or since AcceptChanges was called. Composite tables and table views are empty in the resulting data set.")]
		public C1DataSet GetChanges()
		{
			// Requests added, deleted and modified rows from every table.
			return GetChanges( null, DataRowStateEnum.Added | DataRowStateEnum.Deleted | DataRowStateEnum.Modified );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetChanges/overload[2]/*'/>
		[C1Description("C1DataSet.GetChanges", "Gets a copy of the data set containing all changes to simple tables made to it since it was last filled, or since AcceptChanges was called. Composite tables and table views are empty in the resulting data set.")]
		public C1DataSet GetChanges(string[] tableNames, DataRowStateEnum rowStates)
		{
			if ( this._diagramSession == null )
			{
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			}

			// A null result means no changes, and the caller gets null instead of an empty
			// dataset.
			DataSet ds = this._diagramSession.GetChangedDataSet( tableNames, rowStates, null );

			if ( ds == null ) return null;

		    // Marks key matches on the change copy before it is merged into the new dataset.
		    this._diagramSession.MarkPrimaryKeyMatches( ds );

			// The new dataset shares this one's schema definition and names; its constructor runs
			// license validation again.
			C1DataSet dsNew = new C1DataSet() ;
			dsNew._createdByGetChanges = true;
			dsNew._dataLibraryName = this._dataLibraryName;
			dsNew._schemaClassName = this._schemaClassName;
			dsNew._setDefName = this._setDefName;
			dsNew._schemaDef = this._schemaDef;
			dsNew._schemaDefComp = this._schemaDefComp;
            // The session is built over this dataset's diagram and assigned through the
            // DiagramSession property, which has no previous session to detach.
            DiagramSession diagramSession = new DiagramSession(dsNew, this._schemaDef, this.Diagram);
            dsNew.DiagramSession = diagramSession;
			diagramSession.MergeIncoming( ds );

			return dsNew;
		}
		
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Merge/doc/*'/>
		[C1Description("C1DataSet.Merge", "Merges the parameter data set containing only simple table data into this (caller) data set.")]
		public void Merge( C1DataSet dataSet )
		{
			// Builds structure if needed; both this dataset and the source must have a session
			// afterwards.
			if ( this._diagramSession == null )
				RefreshStructure();
			if ( this._diagramSession == null )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			if ( dataSet.DiagramSession == null )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			// Only exposed data can be merged; any row in the source's internal dataset makes the
			// merge fail before anything changes.
			foreach ( DataTable dt in dataSet.DiagramSession.InternalDataSet.Tables )
				if ( dt.Rows.Count != 0 )
					throw new System.InvalidOperationException( ErrorMessages.MergeShadowsAreInaccessible );

			// Merges a copy of the source's exposed data, which is disposed afterwards, so the
			// source dataset is untouched.
			DataSet dsn = dataSet.DiagramSession.ExposedDataSet.Copy();
			this._diagramSession.RowsetSession.SuspendUpdates();
			try
			{
				try
				{
					this._diagramSession.MergeResults( dsn );
				}
				finally
				{
					dsn.Dispose();
				}
				// Row objects are rebuilt from storage and views refreshed while updates are still
				// suspended; updates resume in the finally even if this throws.
				this._diagramSession.RowsetSession.RestoreObjectsFromStorage( false );
				RefreshViews( );
			}
			finally
			{
				this._diagramSession.RowsetSession.ResumeUpdates();
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/AcceptChanges/doc/*'/>
		[C1Description("C1DataSet.AcceptChanges", "Commits all the changes made to the data set since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void AcceptChanges()
		{
			// Accepts on the rowset session first, then lets the schema definition run its own
			// accept step for this dataset definition.
			if ( this._diagramSession == null )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			this._diagramSession.RowsetSession.AcceptChanges();
			this._schemaDef.AcceptChanges( this._diagramSession, this._setDefName, null, null, null );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/RejectChanges/doc/*'/>
		[C1Description("C1DataSet.RejectChanges", "Rolls back all changes made to the data set since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void RejectChanges()
		{
			// Mirrors AcceptChanges: rolls back the rowset session, then the schema definition's
			// state.
			if ( this._diagramSession == null )
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			this._diagramSession.RowsetSession.RejectChanges();
			this._schemaDef.RejectChanges( this._diagramSession, this._setDefName, null, null, null );
		}
		
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/HasChanges/overload[1]/*'/>
		[C1Description("C1DataSet.HasChanges", "Gets a value indicating whether the data set has changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges()
		{
			// Checks only the exposed dataset; without a session there are no changes.
			if ( this._diagramSession == null )
				return false;
			return this._diagramSession.ExposedDataSet.HasChanges();
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/HasChanges/overload[2]/*'/>
		[C1Description("C1DataSet.HasChanges", "Gets a value indicating whether the data set has changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges(DataRowStateEnum rowState)
		{
			if ( this._diagramSession == null )
				return false;
			return this._diagramSession.ExposedDataSet.HasChanges( RowStateConverter.ToDataRowState( rowState ) );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/PushExecutionMode/doc/*'/>
		[C1Description("C1DataSet.PushExecutionMode", "Sets the execution mode affecting actions invoked while handling another action.")]
		public void PushExecutionMode( ExecutionModeEnum mode )
		{
			// Immediate maps to immediate mode; every other value becomes deferred.
			if ( this._diagramSession == null )
			{
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			}

			global::ExecutionMode realMode;
			switch ( mode )
			{
				case ExecutionModeEnum.Immediate: realMode = global::ExecutionMode.Immediate; break;
				default: realMode = global::ExecutionMode.Deferred; break;
			}
			this._diagramSession.RowsetSession.PushExecutionMode( realMode );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/PopExecutionMode/doc/*'/>
		[C1Description("C1DataSet.PopExecutionMode", "Restore the execution mode affecting actions invoked while handling another action.")]
		public void PopExecutionMode( )
		{
			this._diagramSession.RowsetSession.PopExecutionMode();
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/WriteXml/overload[1]/*'/>
		[C1Description("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml( string fileName )
		{
			// A null encoding lets the writer default to UTF-8; the file is closed in the finally
			// even if writing fails.
			XmlTextWriter xtw = new XmlTextWriter(fileName, null);
			try
			{
                xtw.Formatting = System.Xml.Formatting.Indented;
				WriteXml( xtw );
			}
			finally
			{
				xtw.Close();
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/WriteXml/overload[2]/*'/>
		[C1Description("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml( Stream stream )
		{
			// The stream is flushed but not closed, so the caller keeps ownership of it.
			XmlTextWriter xtw = new XmlTextWriter(stream, null);
			xtw.Formatting = System.Xml.Formatting.Indented;
			WriteXml( xtw );
            xtw.Flush();
		}
		
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/WriteXml/overload[3]/*'/>
		[C1Description("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(XmlTextWriter writer)
		{
			// Writes, under one root element: a schema block whose extended properties carry
			// EnforceConstraints, CreatedByGetChanges, DynamicConnections and
			// TableWithMarkColumn_i entries; a second schema block holding the user
			// ExtendedProperties; then the exposed and internal datasets as DiffGrams. ReadXml
			// reads these parts in the same order.
			if ( this._diagramSession == null )
			{
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			}

            writer.WriteStartDocument();
			writer.WriteStartElement( ErrorMessages.XmlRootElement );

            DataSet metadataExtendedProperties = new DataSet();
            // Invariant culture keeps the written schema independent of the current thread
            // culture.
            metadataExtendedProperties.Locale = CultureInfo.InvariantCulture;

			// Flags are stored as "true" or an empty string, and ReadXml treats any non-empty
			// value as true.
			metadataExtendedProperties.ExtendedProperties.Add("EnforceConstraints", this._diagramSession.ExposedDataSet.EnforceConstraints ? "true" : "");
			metadataExtendedProperties.ExtendedProperties.Add("CreatedByGetChanges", this._createdByGetChanges ? "true" : "");
			metadataExtendedProperties.ExtendedProperties.Add("DynamicConnections", 
				new C1.Data.InternalImpl.SerializableConnections( _connections ).Encode());

			// tables carrying the mark column
			for(int i = 0; i < this._diagramSession.ExposedDataSet.Tables.Count; i++)
			{
				DataTable tbl = this._diagramSession.ExposedDataSet.Tables[i];
				if(tbl.Columns.Contains("_C1Data_MarkColumn"))
				{
					// The table index makes each key unique; for example a mark column in the
					// table at index 2 named Orders yields key TableWithMarkColumn_2 with value
					// Orders.
					metadataExtendedProperties.ExtendedProperties.Add("TableWithMarkColumn_" + i.ToString(CultureInfo.InvariantCulture), tbl.TableName);
				}
			}

			metadataExtendedProperties.WriteXmlSchema( writer );
            // A fresh dataset for the second block keeps the metadata entries out of the user
            // properties block.
            metadataExtendedProperties = new DataSet();
            metadataExtendedProperties.Locale = CultureInfo.InvariantCulture;

			foreach ( DictionaryEntry d in this._properties )
			{
				metadataExtendedProperties.ExtendedProperties.Add( d.Key, d.Value );
			}
			metadataExtendedProperties.WriteXmlSchema( writer );

            // Exposed data is written before internal data, matching the read order in ReadXml.
            this._diagramSession.ExposedDataSet.WriteXml(writer, XmlWriteMode.DiffGram);
            this._diagramSession.InternalDataSet.WriteXml(writer, XmlWriteMode.DiffGram);

			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ReadXml/overload[1]/*'/>
		[C1Description("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(string fileName)
		{
			// The file stream is opened read-only and closed in the finally even if reading fails.
			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			try
			{
				ReadXml( fs );
			}
			finally
			{
				fs.Close();
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ReadXml/overload[2]/*'/>
		[C1Description("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(Stream stream)
		{
			// The resolver is cleared so external resources in the document are not fetched; the
			// stream itself is not closed by this overload.
			XmlTextReader xr = new XmlTextReader( stream );
			xr.XmlResolver = null;
			ReadXml( xr );
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ReadXml/overload[3]/*'/>
		[C1Description("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(XmlReader reader)
		{
			// Builds structure if needed, discards the current rows, reads the parts WriteXml
			// produced with constraints off, rebuilds row objects and marks the dataset filled.
			if ( this._diagramSession == null )
				RefreshStructure();
			if ( this._diagramSession == null || this._schemaDef == null )
			{
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			}

			// Every existing row is discarded before reading, so the result holds only what the
			// XML contains.
			this._diagramSession.Clear( null );

			// temporarily disable constraints
			bool prevExternalEnforce = this._diagramSession.ExposedDataSet.EnforceConstraints;
			bool prevInternalEnforce = this._diagramSession.InternalDataSet.EnforceConstraints;
			this._diagramSession.ExposedDataSet.EnforceConstraints = false;
			// Constraints are turned off so DiffGram rows can load in any order; the finally
			// restores them even when reading fails.
			this._diagramSession.InternalDataSet.EnforceConstraints = false;

			try
			{
				// Moves to the root element and steps inside it, where the first schema block
				// begins.
				reader.MoveToContent();
				reader.ReadStartElement();

				DataSet metadataExtendedProperties = new DataSet();
                metadataExtendedProperties.Locale = CultureInfo.InvariantCulture;
				metadataExtendedProperties.ReadXmlSchema(reader);
				reader.Read();
				//
				// read extended properties
				//
				System.Data.PropertyCollection pc = metadataExtendedProperties.ExtendedProperties;
				if ( pc.ContainsKey( "CreatedByGetChanges" ) )
					_createdByGetChanges = ((string)pc[ "CreatedByGetChanges" ]).Length > 0;

				// Overwrites the saved value, so the finally applies the stored flag to the
				// exposed dataset instead of its pre-call setting; the internal dataset keeps its
				// own previous setting.
				if ( pc.ContainsKey( "EnforceConstraints" ) )
					prevExternalEnforce = ((string)pc[ "EnforceConstraints" ]).Length > 0;

				// Replaces the dynamic connection collection with one decoded against the current
				// schema.
				if ( pc.ContainsKey( "DynamicConnections" ) )
					_connections = C1.Data.InternalImpl.SerializableConnections.Decode( (string)pc[ "DynamicConnections" ] , this._schemaDef.Schema);

				// restore the mark column
				foreach( DictionaryEntry d in pc )
				{
					// The mark column is re-added to each recorded table before the DiffGram is
					// read, so its values can load; a missing table name is skipped.
					if ( d.Key is string && ((string)d.Key).StartsWith("TableWithMarkColumn") )
					{
						DataTable tbl = this._diagramSession.ExposedDataSet.Tables[ (string)d.Value ];
						if ( tbl != null )
						{
							tbl.Columns.Add("_C1Data_MarkColumn", typeof(Int32));
						}
					}
				}

				//
				// read data -- at present, only DiffGram is supported
				//
				metadataExtendedProperties = new DataSet();
                metadataExtendedProperties.Locale = CultureInfo.InvariantCulture;
				// Reads the second schema block, which carries the user extended properties.
				metadataExtendedProperties.ReadXmlSchema(reader);

				reader.Read();

				foreach ( DictionaryEntry d in metadataExtendedProperties.ExtendedProperties )
				{
					// Stored keys overwrite existing ones; keys not in the XML are kept.
					this._properties[ d.Key ] = d.Value;
				}

				this._diagramSession.ExposedDataSet.ReadXml( reader, XmlReadMode.DiffGram );
				this._diagramSession.InternalDataSet.ReadXml( reader, XmlReadMode.DiffGram );

				// Closing here ends the caller's reader, so nothing more can be read from it
				// afterwards.
				reader.Close();

				this._diagramSession.RowsetSession.RestoreObjectsFromStorage( true ); // compressing
				// Marks the dataset as filled, so Filled reads true and GetExportDataSet does not
				// fill again from the database.
				this._diagramSession.HasPendingMerge = true;

				RefreshViews( );
			}
			finally
			{
				// Runs whether or not reading succeeded.
				this._diagramSession.ExposedDataSet.EnforceConstraints = prevExternalEnforce;
				this._diagramSession.InternalDataSet.EnforceConstraints = prevInternalEnforce;
			}
		}


		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetExportDataSet/overload[1]/*'/>
		[C1Description("C1DataSet.GetExportDataSet", "Creates and fills with data an ADO.NET data set consisting of this data set's table views.")]
        public System.Data.DataSet GetExportDataSet()
		{
			// Exports schema and rows.
			return GetExportDataSet( false );
		}

        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetExportDataSet/overload[2]/*'/>
		[C1Description("C1DataSet.GetExportDataSet", "Creates and fills with data an ADO.NET data set consisting of this data set's table views.")]
        public System.Data.DataSet GetExportDataSet( bool schemaOnly )
		{
			// At run time, fills first unless data is already present; design mode exports the
			// schema without filling.
			if ( ! this.InDesignMode )
			{
				if ( this._diagramSession == null || !this._diagramSession.HasPendingMerge )
					Fill();
			}

			// The Schema getter may itself run RefreshStructure; a missing schema, an empty
			// DataSetDef or an unknown definition all throw the same error.
			Schema schema = this.Schema;
			if ( schema == null ) 
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			if ( this._setDefName.Length == 0 ) 
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
			C1.Data.SchemaObjects.DataSetDef dsd = schema.DataSetDefs[ this._setDefName ];			
			if ( dsd == null ) 
				throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );

			// Table and column names come from the table views and their fields; the export uses
			// the component's locale.
			DataSet dsExport = new DataSet( this._setDefName );
			dsExport.Locale  = _locale;
			foreach ( TableView view in dsd.TableViews )
			{
				DataTable dt = dsExport.Tables.Add( view.Name );
				foreach ( TableViewField tvf in view.Fields )
					dt.Columns.Add( tvf.Name, tvf.Type );
			}

			foreach ( ViewRelation viewRelation in dsd.ViewRelations )
			{
				// A composite relation contributes its underlying simple relation; relations of
				// any other kind add nothing.
				SimpleRelation relation = viewRelation.Relation as SimpleRelation;
				if ( viewRelation.Relation is CompositeRelation )
					relation = ((CompositeRelation)viewRelation.Relation).SimpleRelation ;
				if ( relation != null ) 
				{
					TableView parent = viewRelation.Parent;
					TableView child = viewRelation.Child;
					if ( parent != null && child != null ) 
					{
						// Reversed when the relation's parent is the child view's table, so join
						// sides swap. Example: a Customers-to-Orders view relation over a relation
						// whose parent is the Orders table takes jc.ChildField as the parent side.
						bool reversed = viewRelation.Relation != null &&
							viewRelation.Relation.Parent == viewRelation.Child.Table ;
						ArrayList dcolumns = new ArrayList();
						ArrayList pcolumns = new ArrayList();
						foreach ( JoinCondition jc in relation.Joins ) 
						{
							TableField p = reversed ? jc.ChildField : jc.ParentField ;
							TableField c = reversed ? jc.ParentField : jc.ChildField ;
							if ( p != null && c != null ) 
							{
								TableViewField parentField = null;
								TableViewField childField = null;
								foreach ( TableViewField tvf in parent.Fields )
								{
									TableField ff = tvf.TableField;
									// Composite table fields are followed to the underlying table
									// field before comparing, so view fields over composites still
									// match join fields.
									if ( ff is CompositeTableField )
										ff = ((CompositeTableField) ff).TableViewField.TableField;
									if ( ff == p ) 
									{
										parentField = tvf;
										break;
									}
								}
								foreach ( TableViewField tvf in child.Fields ) 
								{
									TableField ff = tvf.TableField;
									if ( ff is CompositeTableField )
										ff = ((CompositeTableField) ff).TableViewField.TableField;
									if ( ff == c )
									{
										childField = tvf;
										break;
									}
								}
								// If any join pair has no matching view field, the collected
								// columns are dropped and no relation is added for this view
								// relation.
								if ( parentField == null || childField == null ) 
								{
									dcolumns.Clear();
									break;
								}
								dcolumns.Add( dsExport.Tables[ parent.Name ].Columns[ parentField.Name ] );
								pcolumns.Add( dsExport.Tables[ child.Name ].Columns[ childField.Name ] );
							}
						}
						if ( dcolumns.Count != 0 )
							dsExport.Relations.Add( viewRelation.Name, (DataColumn[])dcolumns.ToArray( typeof(DataColumn) ), (DataColumn[])pcolumns.ToArray( typeof(DataColumn) ), false );
					}
				}
			}
			// fill
			if ( !schemaOnly )
			{
				// Each row is copied by value and accepted, so exported rows are Unchanged and the
				// export reports no pending changes.
				foreach ( TableView view in dsd.TableViews ) 
				{
					C1DataTable dls = this.TableViews[ view.Name ];
					DataTable det = dsExport.Tables[ view.Name ];
					foreach ( C1DataRow dr in dls.Rows )
					{
						DataRow detail = det.Rows.Add(dr.ItemArray);
						detail.AcceptChanges();
					}
				}
			}
			return dsExport;
		}

        /// <summary>
        /// Opens a storage change session over the current session; a second Begin before End
        /// throws as busy.
        /// </summary>
        public void StorageChangeBegin()
        {
            if (_diagramSession == null)
                throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
            if (_storageLoader != null)
                throw new System.InvalidOperationException( ErrorMessages.StorageSessionIsBusy );
            _storageLoader = new DiagramSessionLoader(_diagramSession);
        }
        public void StorageChanged()
        {
            // Clears table views by default.
            StorageChanged(true);
        }
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/StorageChanged/overload[1]/*'/>
		public void StorageChanged(bool clearTableViews)
		{
			// Starts restoring rows; table views are cleared first when the argument is true.
			if (_storageLoader == null)
				throw new System.InvalidOperationException( ErrorMessages.StorageTransactionIsNotActive );
            _storageLoader.BeginRestore(clearTableViews);
        }
        public ArrayList GetDefaultTableViewRows(string tableViewName)
        {
            if (_storageLoader == null)
                throw new System.InvalidOperationException( ErrorMessages.StorageTransactionIsNotActive );
            // Valid only while a storage change is active.
            return _storageLoader.GetViewRows(tableViewName);
        }
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SetTableViewRows/doc/*'/>
		public void SetTableViewRows(string tableViewName, System.Collections.ICollection tableRows, string fillSort)
		{
			if (_storageLoader == null)
				throw new System.InvalidOperationException( ErrorMessages.StorageTransactionIsNotActive );
			// Adds rows to the named view with the given fill sort; valid only while a storage
			// change is active.
			_storageLoader.AddRowsToView(tableViewName, tableRows, fillSort);
        }
        public void StorageChangeEnd()
        {
            if (_storageLoader == null)
                throw new System.InvalidOperationException( ErrorMessages.StorageTransactionIsNotActive );
            // The loader is cleared only after CompleteRestore returns, so if it throws, Begin
            // keeps reporting busy until End succeeds.
            _storageLoader.CompleteRestore();
            _storageLoader = null;
        }

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/DetachDiagramSession/doc/*'/>
		protected internal void DetachDiagramSession()
		{
            // With a schema definition the session goes back to its object pool; either way its
            // back reference is cut and this dataset drops it.
            if (_diagramSession == null)
                return;
            if (_schemaDef != null)
            {
                _schemaDef.ObjectPool.ReturnDiagramSessionToPool(_diagramSession);
            }
            _diagramSession.DataSet = null;
            _diagramSession = null;
        }

		// Schema might be changed
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/RefreshStructure/doc/*'/>
		protected internal virtual void RefreshStructure()
		{
			// Loads the schema, then runs AutoFill with the depth raised so binding-context
			// changes during the fill are ignored.
			LoadSchemaDef();
			this._operationDepth++;
			try
			{
				AutoFill(false);
			}
			finally
			{
				this._operationDepth--;
			}
		}

        // Factory method
        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetOrCreateDiagramSession/doc/*'/>
        virtual protected DiagramSession GetOrCreateDiagramSession()
		{
            // Requires a loaded schema definition; RefreshDiagramSession checks that the
            // definition name exists before calling this.
            C1.Data.SchemaObjects.DataSetDef dsd = _schemaDef.Schema.DataSetDefs[this._setDefName];
            DiagramSession ds = new DiagramSession(this, this._schemaDef, dsd);
            return ds;
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetSchemaContainer/doc/*'/>
		virtual protected object GetSchemaContainer( Type schemaClass )
		{
			// Null makes CreateSchemaDef fall back to its static cache.
			return null;
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SaveSchemaContainer/doc/*'/>
		virtual protected bool SaveSchemaContainer( object schemaContainer )
		{
			// False makes CreateSchemaDef store the new container in its static cache.
			return false;
		}
		
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/IsMemoryResident/doc/*'/>
        virtual protected internal bool IsMemoryResident( TableView tableView )
		{
			// The base class reports no table view as memory-resident.
			return false;
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SetSchema/doc/*'/>
		protected void SetSchema( Schema schema )
		{
			// No-op without a schema definition or when the schema is unchanged; otherwise the
			// session is detached so the next use builds one over the new schema.
			if ( this._schemaDef == null ) 
				return;
			if ( this._schemaDef.Schema == schema ) return;
			this._schemaDef.SetSchema( schema );
			DetachDiagramSession();
		}


		/// <summary>
		/// Skips when data is loaded, in design mode or while disabled. Errors go to RaiseError
		/// with a chosen status: ErrorsOccured (which throws) when fromException is true, Skip
		/// after an earlier Continue, otherwise Continue. Example: first failure without an Error
		/// handler shows a message box and sets _doNotTry; a second failure passes Skip and returns
		/// quietly.
		/// </summary>
		internal void AutoFill( bool fromException )
		{
			if ( this.IsFillActive || this.InDesignMode || this._disabled ) return; 

			if ( this._schemaDef == null ) LoadSchemaDef();
			if ( this._schemaDef == null ) return;

			FilterConditions filters = new FilterConditions();
			try
			{
				// Recreate is true, so any previous session is discarded; FillOnRequest decides
				// whether rows are fetched.
				FillInternal( filters, true, this._flagFillOnRequest, null );
				this._doNotTry = false;
			}
			catch ( Exception Ex )
			{
				DataSetEventStatusEnum status = DataSetEventStatusEnum.Continue;
				if ( fromException == true )
					status = DataSetEventStatusEnum.ErrorsOccured;
				else
					if ( this._doNotTry == true )
						status = DataSetEventStatusEnum.Skip;

				status = this.RaiseError( status, Ex );

				if ( fromException == false && status == DataSetEventStatusEnum.Continue )
					this._doNotTry = true;
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/UpdateFilled/doc/*'/>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public void UpdateFilled()
		{
            // Marks the dataset as filled, which makes Filled true and keeps GetExportDataSet from
            // filling.
            if (_diagramSession != null)
            {
                _diagramSession.HasPendingMerge = true;
            }
        }

        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/RefreshDiagramSession/doc/*'/>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public void RefreshDiagramSession()
		{
			// Always detaches first, so a failure below leaves the dataset without any session.
			DetachDiagramSession();

			LoadSchemaDef();
            if (_schemaDef == null)
                throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
            // The dataset definition named by DataSetDef must exist in the schema, otherwise no
            // session is created.
            if (_schemaDef.Schema.DataSetDefs.IndexOf(this._setDefName) == -1)
                throw new System.InvalidOperationException( ErrorMessages.RequiredActiveConnection );
            _diagramSession = GetOrCreateDiagramSession();
        }

		internal void RegisterTableSource( BaseDataTableSource ds )
		{
			// Duplicates are ignored.
			if ( _dataTableSourceList.IndexOf( ds ) == -1 )
				_dataTableSourceList.Add( ds );
		}

		internal void UnregisterTableSource( BaseDataTableSource ds )
		{
			// When disposal has started and this was the last table source or view,
			// OnAllAttachementsFreed runs.
			if ( _dataTableSourceList.IndexOf( ds ) != -1 )
				_dataTableSourceList.Remove( ds );
			if ( this._disposingMode && _dataTableSourceList.Count == 0 && _dataViewList.Count == 0 )
			{
				OnAllAttachementsFreed();
			}
		}

		internal void RegisterView( C1DataView ds )
		{
			if ( _dataViewList.IndexOf( ds ) == -1 )
				_dataViewList.Add( ds );
		}

		internal void UnregisterView( C1DataView ds )
		{
			// Same last-attachment check as for table sources.
			if ( _dataViewList.IndexOf( ds ) != -1 )
				_dataViewList.Remove( ds );
			if ( this._disposingMode && _dataTableSourceList.Count == 0 && _dataViewList.Count == 0 )
			{
				OnAllAttachementsFreed();
			}
		}


		// searches the default data view of a table view
		internal C1DataView FindDefaultViewFor( TableView tableView )
		{
			// Matches by reference to the TableView object, only among default views.
			if ( tableView == null ) return null;
			foreach( C1DataView c1view in this._dataViewList )
			{
				if ( c1view.IsDefault && c1view.TableView == tableView ) return c1view;
			}
			return null;
		}

		// searches the default data view by table view name
		internal C1DataView FindDefaultViewByName( string viewName )
		{
			// Matches by name ignoring case under the invariant culture; null or blank names
			// return null.
			if ( viewName == null || viewName.Trim().Length == 0 ) return null;
			foreach( C1DataView c1view in this._dataViewList )
			{
				if ( c1view.IsDefault && string.Compare( c1view.TableViewName, viewName, true, CultureInfo.InvariantCulture ) == 0 ) return c1view;
			}
			return null;
		}


		internal C1DataTable GetTable( string viewName )
		{
			// Without a loaded session this creates a fresh, unfilled one, and throws if the
			// schema or definition is missing.
			if ( ! this.IsFillActive ) RefreshDiagramSession();
			TableView tableView = FindTableView( viewName );
			if ( tableView == null ) return null;
			InternalRowset tvr = this._diagramSession.FindRowsetForView( tableView );
			C1DataTable ret = null;
			if ( tvr != null )
			{
				// The rowset's user-facing table object is returned; null when the view has no
				// rowset.
				ret = tvr.UserRowsetObj;
			}
			return ret;
		}


		internal TableView FindTableView( string viewName )
		{
			C1.Data.SchemaObjects.Diagram diagram = this.Diagram;
			// Null when there is no diagram or the name is not one of its table views.
			if ( diagram != null && diagram.TableViews.IndexOf( viewName ) != -1 )
				return diagram.TableViews[ viewName ];
			return null;
		}

		/// <summary>
		/// Gets a schema container (caller override, then static cache at run time; always a new
		/// instance in design mode) and returns its first public field, else first public property,
		/// of type C1SchemaDef. Creation failures return null when doNotFail is true, otherwise
		/// rethrow, unwrapping TargetInvocationException.
		/// </summary>
		internal static C1SchemaDef CreateSchemaDef(Type schemaClass, bool doNotFail, C1DataSet caller)
		{
			object schemaContainer = null;
			lock( typeof( C1DataSet ) )
			{
				if(caller == null || ! caller.InDesignMode)
				{
					if(caller != null)
						schemaContainer = caller.GetSchemaContainer( schemaClass );
					if(schemaContainer == null)
						schemaContainer = _containers[ schemaClass.FullName ];
				}
				if ( schemaContainer == null )
				{
					try
					{
						schemaContainer = Activator.CreateInstance( schemaClass );
						if(caller == null || ! caller.InDesignMode)
						{
							// Only run-time containers are cached, and only when the caller does
							// not keep them itself.
							if(caller == null || ! caller.SaveSchemaContainer(schemaContainer))
								_containers.Add( schemaClass.FullName, schemaContainer );
						}
					}
					catch ( Exception ex )
					{
						if ( doNotFail ) return null;
						if ( ex is TargetInvocationException ) throw ex.InnerException;
						throw ex;
					}
				}
			}
			C1SchemaDef ret = null;
			// Reflection runs after the lock is released; only the container lookup and creation
			// are serialized.
			foreach( FieldInfo fi in schemaClass.GetFields() )
			{
				if ( fi.FieldType == typeof( C1SchemaDef ) )
				{
					ret = (C1SchemaDef)fi.GetValue( schemaContainer );
					break;
				}
			}
			if ( ret == null )
			{
				foreach( PropertyInfo pi in schemaClass.GetProperties() )
				{
					if ( pi.PropertyType == typeof( C1SchemaDef ) )
					{
						ret = (C1SchemaDef)pi.GetValue( schemaContainer, null );
						break;
					}
				}
			}
			// The caller's kind sets where the schema runs: web forms, two-tier when no library
			// URL is set, otherwise three-tier client; design mode is flagged too.
			if ( ret != null && caller != null )
			{
				if ( caller.IsWebComponent )
				{
					ret.RunsAtInternal = RunsAtEnum.WebForms;
				}
				else if ( caller.IsLocalAccess )
				{
					ret.RunsAtInternal = RunsAtEnum.TwoTierClient;
				}
				else
				{
					ret.RunsAtInternal = RunsAtEnum.ThreeTierClient;
				}
				if ( caller.InDesignMode )
				{
					ret.InDesignModeInternal = true;
				}
			}
			return ret;
		}

		internal void ResetSchemaDef()
		{
            // Forces the next load to rebuild the schema definition.
            _schemaDef = null;
            LoadSchemaDef();
		}

		internal void ReloadSchemaDef( bool fromDesigner )
		{
            // Uses fromDesigner as doNotFail, so a designer reload returns quietly on creation
            // errors.
            _schemaDef = null;
            LoadSchemaDefCore( fromDesigner );
		}

		internal void LoadSchemaDef()
		{
			LoadSchemaDefCore( this.InDesignMode );
		}

		// tries harder - when in design mode and unspecified
		internal void LoadSchemaDefCore( bool fromDesigner )
		{
			// Returns when a definition is loaded or the component is disabled. A SchemaDef
			// component wins over the library; otherwise the class comes from the library's
			// SchemaClassAttribute through the designer's type service in design mode, or from
			// Type.GetType on the qualified name at run time, which yields null without throwing
			// when not found.
			if ( this._schemaDef != null || this._disabled ) return;

			if ( this._schemaDefComp != null )
			{
				this.SchemaDefComp = this._schemaDefComp;
				return ;
			}

			if (_dataLibraryName.Length == 0) return;

			Type schemaClass = null;
			if ( this.InDesignMode == true )
			{

				ISite mySite = Site;
				if(mySite == null)
				{
					return;
				}

				ITypeResolutionService tr = mySite.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				if(tr == null)
				{
					return;
				}
				System.Reflection.AssemblyName name = new AssemblyName();
				name.Name = this._dataLibraryName;
				System.Reflection.Assembly ass = tr.GetAssembly(name, false);
				if(ass == null)
				{
					return;
				}

				object[] o = ass.GetCustomAttributes(typeof(SchemaClassAttribute), false);
				if( o.Length > 0 )
				{
					schemaClass = ((SchemaClassAttribute)o[0]).SchemaClass;
					// In design mode the class name found on the assembly overwrites
					// SchemaClassName.
					this._schemaClassName = schemaClass.FullName;
				}
			}
			else
			{
				schemaClass = Type.GetType ( this.SchemaClassQualifiedName );
			}
			if ( schemaClass != null )
				SchemaDefComp = CreateSchemaDef( schemaClass, fromDesigner, this );
		}

		internal bool RefreshSchemaIfChanged()
		{
			// Acts only in design mode and only once per new stamp; returns true when the schema
			// was reset.
			if ( _lastCheckTicks == globalStamp || ! this.InDesignMode ) return false;
			_lastCheckTicks = globalStamp;
			ResetSchemaDef();
            return true;
		}

		internal void AdjustOperationDepth( bool increase )
		{
			if ( increase )
			{
				this._operationDepth++;
				return;
			}
			this._operationDepth--;
		}

		/// <summary>
		/// Matches by the manager's list reference.
		/// </summary>
		internal CurrencyBinding FindCurrencyBinding( InternalView view )
		{
			if ( _managers != null )
			{
				foreach ( CurrencyBinding binding in _managers )
				{
					if ( binding.Manager.List == view ) return binding;
				}
			}
			return null;
		}

		internal bool HasPendingRow( string bindPath )
		{
			return _pendingRows != null && _pendingRows.Contains( bindPath );
		}

		private void AddPendingRow( string bindPath )
		{
			if ( _pendingRows == null )
				_pendingRows = new HybridDictionary( _managers != null ? _managers.Count : 0, true );
			if ( ! _pendingRows.Contains( bindPath ) )
				_pendingRows.Add( bindPath, null );
		}

		internal void RemovePendingRow( string bindPath )
		{
			if ( _pendingRows != null )
				_pendingRows.Remove( bindPath );
		}

		/// <summary>
		/// Returns null for a missing binding or a detached view; names come from the table view
		/// when present, else only the table name is filled.
		/// </summary>
		internal CurrentRowChangedEventArgs CreateRowChangedArgs( bool positionChanged, ListChangedType changeType, int index, CurrencyBinding binding )
		{
			if ( binding == null ) return null;
			InternalView view = binding.Manager.List as InternalView;
			if ( view == null || view.IsDetached ) return null;
			TableView tableView = view.SourceTableView;
			C1.Data.SchemaObjects.Table table = view.SourceTable;
			string viewName = "";
			string tableName = "";
			if ( tableView != null )
			{
				viewName = tableView.Name;
				tableName = tableView.TableName;
			}
			else if ( table != null )
			{
				tableName = table.Name;
			}
			return BaseDataSourceComponent.GetCurrentRowChangedEventArgs( positionChanged, changeType, index, binding.Manager, tableName, viewName, binding.BindPath );
		}

		/// <summary>
		/// Ignores notifications whose view is not the binding's current list.
		/// </summary>
		internal void NotifyRowChanged( InternalView view, CurrencyBinding binding, ListChangedType changeType, int index )
		{
			if ( view == null || binding == null ) return;
			if ( view != binding.Manager.List ) return;
			CurrentRowChangedEventArgs e = CreateRowChangedArgs( false, changeType, index, binding );
			if ( e != null )
				RaiseCurrentRowChanged( e, binding );
		}

		Assembly ICallingAssemblyProvider.GetCallingAssembly()
		{
			return _callingAssembly;
		}

        #region non-browsable properties
		/// <summary>
		/// True tells binding that GetList returns a collection of lists, not the rows themselves.
		/// </summary>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ContainsListCollection/*'/>
		public bool ContainsListCollection  
		{
			get
			{
				return true;
			}
		} 

        /// <summary>
        /// Each call may reload the schema in design mode and runs RefreshStructure, whose AutoFill
        /// does nothing once data is loaded.
        /// </summary>
        [EditorBrowsableAttribute( EditorBrowsableState.Never )]
        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/GetList/*'/>
		public IList GetList()
		{
			this.RefreshSchemaIfChanged();
			RefreshStructure();
			return this._listAdapter;
		}

        /// <summary>
        /// Until EndInit, Tables and TableViews return null.
        /// </summary>
        [EditorBrowsableAttribute( EditorBrowsableState.Never )]
        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/BeginInit/*'/>
		public void BeginInit()
		{
			this._inclosedSuppress = true;
		}

        /// <summary>
        /// Web components stay disabled while table sources open, so fills they trigger are
        /// refused; the flag is then cleared, but not in a finally, so an exception from
        /// OpenDataSource leaves the component disabled.
        /// </summary>
        [EditorBrowsableAttribute( EditorBrowsableState.Never )]
        /// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/EndInit/*'/>
		public void EndInit()
		{
			this._inclosedSuppress = false;
			this._disabled = this.IsWebComponent;
			foreach ( BaseDataTableSource cds in _dataTableSourceList )
			{
				if ( cds != null ) cds.OpenDataSource();
			}
			this._disabled = false;
		}
		#endregion

        #region events
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/BeforeFill/doc/*'/>
		[C1Description("C1DataSet.BeforeFill", "Fired before the data set fills with data."), C1Category( "Fill" )]
		public event FillEventHandler BeforeFill;

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/AfterFill/doc/*'/>
		[C1Description("C1DataSet.AfterFill", "Fired after the data set is filled with data."), C1Category( "Fill" )]
		public event FillEventHandler AfterFill;

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/PositionChanged/doc/*'/>
		[C1Description("C1DataSet.PositionChanged", "Fired when one of the data set data members changes current row position."), C1Category( "Misc" )]
		public event PositionChangeEventHandler PositionChanged;

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/CurrentRowChanged/doc/*'/>
		[C1Description("C1DataSet.CurrentRowChanged", "Fired when current row or field values in the current row have changed in one of the data members."), C1Category( "Misc" )]
		public event CurrentRowChangedEventHandler CurrentRowChanged;

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/UpdateError/doc/*'/>
		[C1Category("ErrorHandling"), C1Description("C1DataSet.UpdateError", "Fired when an error occurs committing changes to the database.")]
		public event DataSetEventHandler UpdateError;

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Error/doc/*'/>
		[C1Category("ErrorHandling"), C1Description("C1DataSet.Error", "Fired when an error occurs.")]
		public event DataSetEventHandler Error;


		/// <summary>
		/// Arguments carry the current filter and resolved view names; the event only fires when a
		/// handler is attached.
		/// </summary>
		internal void RaiseBeforeFill(ref FilterConditions filter, string[] autoFetchViewIds)
		{
			if ( BeforeFill != null )
			{
				FillEventArgs e = new FillEventArgs(this, filter, autoFetchViewIds);
				BeforeFill( this, e );
			}
		}

		internal void RaiseAfterFill(FilterConditions filter, string[] autoFetchViewIds)
		{
			if ( AfterFill != null )
			{
				FillEventArgs e = new FillEventArgs(this, filter, autoFetchViewIds);
				AfterFill( this, e );
			}
		}

		/// <summary>
		/// Without a handler the status is ErrorsOccured, which makes Update throw; a handler can
		/// set Continue to retry the commit.
		/// </summary>
		internal DataSetEventStatusEnum RaiseUpdateError(Exception ex)
		{
			if ( UpdateError != null )
			{
				DataSetEventArgs e = new DataSetEventArgs(this, DataSetEventStatusEnum.ErrorsOccured, ex);
				UpdateError( this, e );
				return e.Status;
			}
			return DataSetEventStatusEnum.ErrorsOccured;
		}

		/// <summary>
		/// Design mode rethrows at once; with no entry assembly the status is forced to
		/// ErrorsOccured. A handler may replace both error and status. Continue shows a message
		/// box, ErrorsOccured throws, and any other status is returned unchanged.
		/// </summary>
		internal DataSetEventStatusEnum RaiseError(DataSetEventStatusEnum _reaction, Exception Ex) 
		{
            if (InDesignMode)
            {
                throw Ex;
            }
            if ( Assembly.GetEntryAssembly() == null )
			{
				_reaction = DataSetEventStatusEnum.ErrorsOccured;
			}
			DataSetEventArgs e;
			if ( Error != null)
			{
				e = new DataSetEventArgs(this, _reaction, Ex);
				try
				{
					Error( this, e );
					Ex = e.Error;
					_reaction = e.Status;
				}
				catch ( Exception exthrown )
				{
					throw exthrown;
				}
			}
			switch ( _reaction )
			{
				case DataSetEventStatusEnum.Continue :
					string mess = Ex != null && !TextHelper.IsNullOrEmpty( Ex.Message ) ? Ex.Message : ErrorMessages.OperationError;
					// Shown with ServiceNotification and no owner window; the message falls back
					// to a generic text when the exception has none.
					MessageBox.Show(null, mess, 
						ErrorMessages.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand, 
						MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
					break;
				case DataSetEventStatusEnum.ErrorsOccured :
					if ( Ex == null ) 
						throw new C1DataException( ErrorMessages.OperationError );
					throw Ex; 
            }
			return _reaction;
		}

		/// <summary>
		/// Records the bind path as pending, raises PositionChanged with the currency manager as
		/// sender, then raises CurrentRowChanged for the same binding.
		/// </summary>
		internal void RaisePositionChanged(CurrencyBinding bm, int pos)
		{
			AddPendingRow( bm.BindPath );
			if ( PositionChanged != null )
			{
				PositionChangeEventArgs e1 = new PositionChangeEventArgs(pos, bm.Manager, bm.BindPath);
				PositionChanged( bm.Manager, e1 );
			}
			CurrentRowChangedEventArgs e2 = this.CreateRowChangedArgs( true, ListChangedType.Reset, -1, bm );
			if ( e2 != null ) 
				RaiseCurrentRowChanged( e2, bm );
		}

		/// <summary>
		/// Notifies handlers, then for a current-row change recurses into each binding whose parent
		/// is bm, so child lists report their new current row too.
		/// </summary>
		internal void RaiseCurrentRowChanged(CurrentRowChangedEventArgs e, CurrencyBinding bm)  
        {
			// notify container
			if ( CurrentRowChanged != null )
				CurrentRowChanged( this, e );
            // notify subordinate managers
            if ( e.ChangeType == RowChangedTypeEnum.CurrentRowChanged )
            {
                foreach ( CurrencyBinding bmSub in _managers )
                    if ( bmSub.ParentBinding == bm )
                    {
                        CurrentRowChangedEventArgs eSub = this.CreateRowChangedArgs( true, ListChangedType.Reset, -1, bmSub );
                        if ( eSub != null )
                            RaiseCurrentRowChanged( eSub, bmSub );
                    }
            }
		}
		
		#endregion

		// can be called from overriden RefreshStructure
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/AttachDataTableSources/doc/*'/>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public void AttachDataTableSources()
		{
			// GetTable may create a session when none is loaded; sources whose view has no table
			// are skipped.
			foreach ( BaseDataTableSource dtsrc in this._dataTableSourceList )
			{
				C1DataTable dt = GetTable( dtsrc.TableViewName );
				if ( dt != null )
				{
					dt.AttachDataTableSource( dtsrc );
					dtsrc.OpenTable( dt.NativeTable.Rows );
				}
			}
		}

		#region Data Binding main logic

		/// <summary>
		/// Ignores changes during an operation or in design mode; otherwise rebuilds bindings only
		/// when a non-null context differs from the last one seen.
		/// </summary>
		protected override void OnBindingContextChanged( object sender, EventArgs e )
		{
			if ( this._operationDepth > 0 || this.InDesignMode ) return;
			bool changed = true;
			BindingContext ctx = null;
			this._operationDepth++;
			try
			{
				ctx = this.BindingContext;
				changed = _bindingContext != ctx;
				_bindingContext = ctx;
			}
			finally
			{
				this._operationDepth--;
			}
			if ( changed && ctx != null )
			{
				if (_managers != null)
				{
					foreach(CurrencyBinding man in _managers)
						man.Cancel();
					_managers.Clear();
				}
				BindDataSet( ctx, null, "", null );
			}
		}

		// current position values collector ( recursive )
		private void BindDataSet( BindingContext ctx, PropertyDescriptor[] bindPath, string beginPath, CurrencyBinding parentManager )
		{
			// Walks list properties recursively: the root call, with an empty path, creates no
			// binding; each deeper level creates a CurrencyBinding for ctx[owner or this, list
			// name], parented to the level above, then descends into every IBindingList-typed
			// property with the path extended by that descriptor.
			CurrencyBinding newMan = null;
			
			if ( beginPath.Length > 0 ) 
			{
				string sname = this._listAdapter.GetListName( bindPath );
				// Using the owner as key makes these managers the same ones controls bound to the
				// owner receive.
				CurrencyManager cm = ctx[ ( this._owner == null ) ? (object)this : (object)this._owner, sname ] as CurrencyManager;
				newMan = new CurrencyBinding( this, cm, sname, beginPath, ref this._managers, parentManager );
			}

			PropertyDescriptorCollection listDesc = this._listAdapter.GetItemProperties( bindPath );
			
			foreach( PropertyDescriptor pdc in listDesc )
			{
				if ( typeof( System.ComponentModel.IBindingList ).IsAssignableFrom( pdc.PropertyType ) )
				{
					BindingListDescriptor pinfow = pdc as BindingListDescriptor;
					if ( pinfow != null )
					{
						// The next level's path takes the relation name, or the child table view
						// name; for other descriptor types it keeps its previous value, so an
						// empty value means no binding is created below.
						beginPath = pinfow.Relation.Name;
					}
					else
					{
						RelationDescriptor pinfow2 = pdc as RelationDescriptor;
						if ( pinfow2 != null )
						{
							beginPath = pinfow2.TableRelation.Child.Name;
						}
					}
					// Copies the path so sibling properties never share one array.
					PropertyDescriptor[] boundPath = new PropertyDescriptor[ bindPath == null ? 1 : (bindPath.Length + 1) ];
					if ( bindPath != null )
						bindPath.CopyTo( boundPath, 0 );
					boundPath[ boundPath.Length -1 ] = pdc;
					BindDataSet( ctx, boundPath, beginPath, newMan );
				}
			}
		}
		#endregion

		#region properties properties

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/DataSetDef/*'/>
		[Editor("C1.Data.Design.DiagramNameEditor, C1.Data.Design", typeof (UITypeEditor))] 
		[C1Description("C1DataSet.DataSetDef", "Gets or sets the name of the data set in the schema."), C1Category( "Schema" )]
		public string DataSetDef
		{
			get { return this._setDefName; }
			set { this._setDefName = value; }
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/FillOnRequest/*'/>
		[
		C1Description("C1DataSet.FillOnRequest", "Gets or sets a value indicating whether the data set will be automatically filled with data when a data bound control requests data from it."),
        DefaultValue(true),
		C1Category( "Fill" )
		]
		public bool FillOnRequest
		{
			get { return this._flagFillOnRequest; }
			set { this._flagFillOnRequest = value; }
		}

		internal bool IsFillActive 
		{
			get { 
				// True only when a session exists and reports loaded; Filled instead reads the
				// pending-merge flag.
				if ( this._diagramSession == null ) return false;
				return this._diagramSession.IsLoaded; 
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Filled/*'/>
		[C1Category( "Fill" ),
		C1Description("C1DataSet.Filled", "Gets a value indicating whether the data set is filled with data."),
		Browsable( false )]
		public bool Filled
		{
			get 
			{
				// Reads HasPendingMerge, which ReadXml and UpdateFilled set.
				if ( this._diagramSession == null ) return false;
				return this._diagramSession.HasPendingMerge; 
			}
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[Browsable( false )]		
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Diagram/*'/>
		public C1.Data.SchemaObjects.Diagram Diagram
		{
			get 
			{
				// Null unless the schema is loaded and contains a dataset definition named
				// DataSetDef.
				if ( this._schemaDef != null && this._schemaDef.Schema != null
					&& this._schemaDef.Schema.DataSetDefs.IndexOf( this._setDefName ) != -1 )
					return this._schemaDef.Schema.DataSetDefs[ this._setDefName ]; 
				return null;
			}
		}

		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SchemaClassName/*'/>
		public string SchemaClassName
		{
			get 
			{ 
				// In design mode an empty name triggers a schema load, which can fill the name
				// from the library attribute.
				if ( this._schemaClassName.Length == 0 && this.InDesignMode )
				{
					LoadSchemaDef();
				}
				return this._schemaClassName; 
			}
			set { this._schemaClassName = value; }
		}

        [
        C1Description("C1DataSet.DataLibrary", "Gets or sets the name of the data library containing the schema."),
        C1Category("Schema")
        ]
        public string DataLibrary
		{
			get { return this._dataLibraryName; }
			set 
			{ 
				this._dataLibraryName = value; 
				// In design mode, unless disabled, changing the library reloads the schema at
				// once.
				if ( this.InDesignMode && ! this._disabled )
				{
					ResetSchemaDef();
				}
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/DataLibraryPath/*'/>
		public string ServiceClassName
		{
			// Filled lazily by the RemoteDataService getter; empty until then.
			get { return this._remoteClassName; }
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/DataLibraryUrl/*'/>
		[C1Category( "Schema" ),
            RecommendedAsConfigurable(true),
			C1Description("C1DataSet.DataLibraryUrl", "In a 3-tier client application, this property gets or sets the URL of the data library located on the server.")]
		public string DataLibraryUrl
		{
			get {return this._remoteLibraryUrl;}
			set {this._remoteLibraryUrl = value;}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SchemaDef/*'/>
		[C1Description("C1DataSet.SchemaDef", "Returns or sets the C1SchemaDef component hosting the schema on which the data set is based.")]
		[C1Category( "Schema" )]
		public C1SchemaDef SchemaDef
		{
			get
			{
				return this._schemaDefComp;
			}
			set
			{
				// The component is also copied straight into the loaded definition; in design mode
				// ResetSchemaDef then reloads, which reapplies it, while at run time setting null
				// leaves the loaded definition in place.
				this._schemaDefComp = value;
				if ( this._schemaDefComp != null )
				{
                    this.SchemaDefComp = this._schemaDefComp;
				}
				if ( this.InDesignMode && ! this._disabled )
				{
					ResetSchemaDef();
				}
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/C1DataSet/Schema/*'/>
		[C1Description("C1DataSet.Schema", "Returns the Schema object representing the schema on which the data set is based.")]
        [Browsable( false )]
		[C1Category( "Schema" )]
		public Schema Schema
		{
			get
			{
                // At run time a missing schema triggers RefreshStructure, which may also fill
                // data.
                if (_schemaDef == null && !InDesignMode)
                {
                    this.RefreshStructure();
                }
                if (_schemaDef == null)
                    return null;
                return _schemaDef.Schema;
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Tables/*'/>
		[Browsable( false )]
		[C1Description("C1DataSet.Tables", "Returns the collection of tables in the data set."), C1Category( "Data" )]
		public C1DataTableCollection Tables
		{
			get
			{
				// Null while initializing between BeginInit and EndInit.
				if ( this._inclosedSuppress ) return null;
				return this._tables;
			}
		}

		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/TableViews/*'/>
		[Browsable( false )]
		[C1Description("C1DataSet.TableViews", "Returns the collection of table views in the data set."), C1Category( "Data" )]
		public C1DataTableCollection TableViews
		{
			get
			{
				if ( this._inclosedSuppress ) return null;
				return this._views;
			}
		}

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/StorageDataSet/*'/>
        public System.Data.DataSet StorageDataSet
        {
            get 
            {
                // The exposed ADO.NET dataset of the session, or null without one.
                if ( this._diagramSession == null )
                    return null;
                return _diagramSession.ExposedDataSet; 
            }
        }

		[C1Category( "Misc" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		[C1Description("C1DataSet.ExecutionMode", "Gets or sets a value indicating whether actions in handling a business logic event are deferred or performed immediately.")]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ExecutionMode/*'/>
		public ExecutionModeEnum ExecutionMode
		{
			get
			{
				// Immediate without a session; any session mode other than immediate reads as
				// deferred.
				if ( this._diagramSession == null )
					return ExecutionModeEnum.Immediate;
				global::ExecutionMode curMode = this._diagramSession.RowsetSession.CurrentExecutionMode;
				switch ( curMode )
				{
					case global::ExecutionMode.Immediate :	return ExecutionModeEnum.Immediate;
					default: return ExecutionModeEnum.Deferred;
				} // switch
			}
		}

		[C1Description("C1DataSet.EnforceConstraints", "Gets or sets a value indicating whether relation constraints must be satisfied while modifying the data set."),
        DefaultValue(true),
		C1Category( "Misc" )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/EnforceConstraints/*'/>
		public bool EnforceConstraints
		{
			get 
			{
				// Falls back to the cached flag when no session exists.
				if ( this._diagramSession == null )
					return this._flagEnforceConstraints;
				return this._diagramSession.RowsetSession.EnforceConstraints; 
			}
			set 
			{
				this._flagEnforceConstraints = value;
				if ( this._diagramSession != null )
					this._diagramSession.RowsetSession.EnforceConstraints = value; 
			}
		}

		[C1Description("C1DataSet.ChangeInProgress", "Gets or sets a value indicating whether firing AfterChanges event is deferred."),
		C1Category( "Misc" ),
		Browsable( false ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ChangeInProgress/*'/>
		public bool ChangeInProgress
		{
			get 
			{
				// False without a session; setting it does nothing until a session exists.
				if ( this._diagramSession == null )
					return false;
				return this._diagramSession.RowsetSession.InsideOneRowNotifications; 
			}
			set 
			{ 
				if ( this._diagramSession != null )
					this._diagramSession.RowsetSession.InsideOneRowNotifications = value; 
			}
		}

		[C1Description("C1DataSet.SuppressNotifications", "Gets or sets a value indicating whether data bound controls must be notified of changes in the data set."),
		C1Category( "Misc" ),
		Browsable( false ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SuppressNotifications/*'/>
		public bool SuppressNotifications
		{
			get 
			{
				// Same pattern: the session owns the value, and without a session reads return
				// false and writes are dropped.
				if ( this._diagramSession == null )
					return false;
				return this._diagramSession.RowsetSession.InsufficientForViewNotifications; 
			}
			set 
			{ 
				if ( this._diagramSession != null )
					this._diagramSession.RowsetSession.InsufficientForViewNotifications = value; 
			}
		}

		[C1Description("C1DataSet.NotificationModeFlags", "Flags affecting the way change notifications are sent to data bound controls."),
        DefaultValue(ListChangedFlags.None),
		C1Category( "Misc" )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/NotificationModeFlags/*'/>
		public ListChangedFlags NotificationModeFlags
		{
			get 
			{
				if ( this._diagramSession == null )
					return this._notificationMode;
				return this._diagramSession.RowsetSession.NotificationMode; 
			}
			set 
			{ 
				// The validator decides whether the new flags may replace the current ones;
				// rejected values leave both cache and session unchanged.
				if ( this._validator.CanUpdate( this._notificationMode, value ) )
				{
					this._notificationMode = value; 
					if ( this._diagramSession != null )
						this._diagramSession.RowsetSession.NotificationMode = value; 
				}
			}
		}

		internal ListChangedFlags NotificationModeCache 
		{
			get 
			{
				// Returns the cached value even when a session exists.
				return this._notificationMode;
			}
		}

		[C1Category( "Misc" ), C1Description("C1DataSet.Locale", "Determines the locale information used in string comparisons within the data set.")]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Locale/*'/>
		public CultureInfo Locale
		{
			get {return _locale;}
			set {_locale = value;}
		}

		[C1Description("C1DataSet.CaseSensitive", "Determines whether string comparisons within the data set are case-sensitive."),
        DefaultValue(true),
		C1Category( "Misc" )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/CaseSensitive/*'/>
		public bool CaseSensitive
		{
			get {return _caseSensitive;}
			set 
			{
				// The value is pushed to every existing table in both collections.
				_caseSensitive = value;
				foreach ( C1DataTable dt in this._tables )
				{
					dt.CaseSensitive = value;
				}
				foreach ( C1DataTable dt in this._views )
				{
					dt.CaseSensitive = value;
				}
			}
		}

		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/PrivateProperties/*'/>
		public PropertyCollection PrivateProperties
		{
			get { return this._internProperties; }
		}

		[C1Category( "Misc" )]
		[Browsable( false )]
		[C1Description("C1DataSet.ExtendedProperties", "Gets a collection of custom user information associated with the data set.")]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ExtendedProperties/*'/>
		public PropertyCollection ExtendedProperties
		{
			get { return this._properties; }
		}
		
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/HasErrors/*'/>
		[C1Description("C1DataSet.HasErrors", "Gets a value indicating whether there are errors in any of the rows in any of the tables of this data set.")]
		[Browsable( false )]
		[C1Category( "Data" )]
		public bool HasErrors
		{
			get 
			{
				// True as soon as any table or table view reports errors.
				foreach( C1DataTable dt in this._tables )
				{
					if ( dt.HasErrors ) return true;
				}
				foreach( C1DataTable dt in this._views )
				{
					if ( dt.HasErrors ) return true;
				}
				return false;
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/DynamicConnections/*'/>
		[C1Description("C1DataSet.DynamicConnections", "Gets a collection of Connection objects used at run time as substitutes for schema connections.")]
		[C1Category( "Misc" )]
		public C1.Data.SchemaObjects.ConnectionCollection DynamicConnections
		{
			get { return this._connections; }
		}

		[C1Category( "Misc" )]
		[Browsable( false )]
		[C1Description("C1DataSet.Credentials", "Gets or sets username, password and domain used to communicate with the server.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Credentials/*'/>
		public NetworkCredential Credentials 
		{
			get{ return _credentials; }
			set{ _credentials = value; }
		}
		#endregion

		#region miscellanous properties

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/DiagramSession/*'/>
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public C1.Data.InternalImpl.DiagramSession DiagramSession
		{
			get { return this._diagramSession; }
			set 
			{ 
				// A different session replaces the current one only after the current one is
				// detached and returned to its pool.
				if ( value != this._diagramSession )
					DetachDiagramSession(); 
				this._diagramSession = value;
			}
		}

		// internal use
        internal C1.Data.InternalImpl.DiagramSession DiagramSessionCopy { 
            // Holds the session set aside by a deferred update.
            get { return this._dsBackup; } 
            set { this._dsBackup = value; } 
        }

		internal DiagramLoader ExtraState
		{
			get { return this._extraState; }
			set { this._extraState = value; }
		}

		// internal use
		internal string SchemaClassQualifiedName { 
			get {
				// Appends the library name when the class name has no comma. Example: "Ns.Schema"
				// with library "DataLib" gives "Ns.Schema,DataLib"; a name already containing a
				// comma is returned as is.
				return (this._schemaClassName.IndexOf(',') == -1 && this._dataLibraryName.Length > 0) ? 
					this._schemaClassName + "," + this._dataLibraryName : this._schemaClassName; 
			}
		}

		internal bool RunsInProcess
		{
			get
			{
				// True when no schema is loaded or it does not run as a three-tier server.
				return this._schemaDef == null || this._schemaDef.RunsAt != RunsAtEnum.ThreeTierServer;
			}
		}

		internal bool IsLocalAccess
		{
			get
			{
				// Local access means no library URL is set.
				return this._remoteLibraryUrl.Length == 0;
			}
		}

		#region implementation details
		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/SchemaDefComp/*'/>
		public C1SchemaDef SchemaDefComp
		{
			// Reads and writes the loaded definition in _schemaDef directly, unlike SchemaDef,
			// which reads _schemaDefComp.
			get { return this._schemaDef; }
			set { this._schemaDef = value; }
		}

		internal bool IsInitializing 
		{ 
			get { return this._inclosedSuppress; } 
		}
		internal bool IsDisabledState 
		{ 
			get { return this._disabled; } 
		}
		internal int OperationDepth 
		{ 
			get { return this._operationDepth; } 
		}
		internal ArrayList BoundTableSources 
		{ 
			get {return this._dataTableSourceList;} 
		}

		protected internal IComponent Owner
		{
			get { return this._owner; }
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/RemoteDataService/*'/>
		public RemoteDataService RemoteDataService
		{
			// Resolves the service class from RemoteServiceClassAttribute on the schema class's
			// assembly, qualifies it with the library name, and requires a RemoteDataService
			// subclass. Without a URL it returns a new local instance on every call; with one it
			// returns a remoting proxy configured with credentials and collected properties.
			get
			{
                Type sc = null;
                try
                {
                    if ( this._remoteClassName.Length == 0 )
                    {
                        sc = Type.GetType ( this.SchemaClassQualifiedName );
                        // If the schema class does not resolve, sc is null and GetAssembly throws;
                        // that error is rethrown as a RemotingException.
                        Assembly currAsm = Assembly.GetAssembly(sc);
                        object[] o = currAsm.GetCustomAttributes(typeof(RemoteServiceClassAttribute), false);
                        if(o.Length > 0)
                        {
                            this._remoteClassName = ((RemoteServiceClassAttribute)o[0]).RemoteServiceClass.FullName;
                        }
                    }
                    // Example: "Ns.Service" with library "DataLib" becomes "Ns.Service, DataLib".
                    if ( this._remoteClassName.Length > 0 && this._remoteClassName.IndexOf(',') == -1 && _dataLibraryName.Length > 0 )
                        this._remoteClassName = this._remoteClassName + ", " + _dataLibraryName;
                }
                catch(Exception ex)
                {
                    throw new System.Runtime.Remoting.RemotingException( 
                        ErrorMessages.RemotingCommunicationFailed, ex );
                }
                Type s_oClassName = this._remoteClassName.Length == 0 ? null : Type.GetType ( this._remoteClassName ) ;

				if ( s_oClassName == null )
				{
                    throw new System.Runtime.Remoting.RemotingException( 
                        ErrorMessages.RemotingCommunicationFailed );
				}
				if ( ! s_oClassName.IsSubclassOf( typeof( RemoteDataService ) ) )
				{
                    throw new System.Runtime.Remoting.RemotingException( 
                        ErrorMessages.RemotingCommunicationFailed );
				}
				if ( this._remoteLibraryUrl.Length == 0 )
				{
					// we are requested for non-remote access
					return (RemoteDataService)Activator.CreateInstance( s_oClassName );
				}
				else
				{
					// The local property collector is created only once, and only when the class
					// is not registered as a well-known client type.
					if ( this._serverInfo == null &&
						System.Runtime.Remoting.RemotingConfiguration.IsWellKnownClientType( s_oClassName ) == null )
					{
						this._serverInfo = (RemoteDataService)Activator.CreateInstance( s_oClassName );
						this._serverInfo.BeginCollectProperties();
					}
					RemoteDataService ret = (RemoteDataService)Activator.GetObject( s_oClassName, _remoteLibraryUrl );
					if ( _credentials != null )
					{
						System.Collections.IDictionary props = System.Runtime.Remoting.Channels.ChannelServices.GetChannelSinkProperties( ret );
						props[ "username" ]	= _credentials.UserName;
						props[ "password" ] = _credentials.Password;
						props[ "domain" ]	= _credentials.Domain;
					}

					if ( this._serverInfo != null )
						this._serverInfo.ContributeProperties( ret );
					return ret;
				}
			}
		}

		UpdateValidator IUpdateValidatorProvider.GetUpdateValidator( string propertyName )
		{
			return this._validator;
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Name/*'/>
		public string Name
		{
			get 
			{ 
				// A non-empty site name replaces and is cached into the stored name.
				ISite site = this.Site;
				if(site != null)
				{
					string s = site.Name;
					if(s != null && s.Length > 0)
						_name = s;
				}
				return _name; 
			}
			set { _name = value; }
		}

		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/InDesignMode/*'/>
		public virtual bool InDesignMode
		{
			get
			{
				// True when this component, its binding-context control or its owner is sited in
				// design mode.
				if (DesignMode)
				{ return true; }

				if (BindingContextCtrl != null &&
					BindingContextCtrl.Site != null &&
					BindingContextCtrl.Site.DesignMode)
				{
					return true;
				}

				if (_owner == null || _owner.Site == null)
					return false;

				return _owner.Site.DesignMode;
			}
		}

		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/Cache/*'/>
		public virtual IC1DataCache Cache
		{
			get
			{
				return null;
			}
		}

        [EditorBrowsableAttribute( EditorBrowsableState.Never )]
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ChangesCache/*'/>
		public virtual IC1DataChangesCache ChangesCache
		{
			get
			{
				return null;
			}
		}

		protected internal virtual bool IsWebComponent 
		{ 
			get { return false; } 
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ContainerObject/*'/>
		public virtual System.Object ContainerObject
		{
			get
			{
				return null;
			}
		}

		[Browsable( false )]
		[DefaultValue( null )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/WebPage/*'/>
		public virtual System.Web.UI.Page WebPage
		{
			get
			{
				// In design mode the first Page among the site container's components is found and
				// cached; otherwise the stored page is returned.
				if ( this.InDesignMode )
				{
					ISite site = this.Site;
					if ( site != null && site.Container != null )
					{
						foreach ( object component in site.Container.Components )
						{
							if ( component is System.Web.UI.Page )
							{
								_webPage = (System.Web.UI.Page)component;
								break;
							}
						}
					}
				}
				return _webPage;
			}
			set
			{
				_webPage = value;
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/InternalWebPage/*'/>
		public virtual System.Web.UI.Page InternalWebPage
		{
			get
			{
				return _webPage;
			}
			set
			{
				_webPage = value;
			}
		}

		[DefaultValue( null )]
		[Browsable( false )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/ContainerWebControl/*'/>
		public System.Web.UI.Control ContainerWebControl
		{
			get
			{
				// Returns null whenever a page is known, so the page takes priority over the
				// control.
				if ( this.WebPage != null ) 
					return null;
				return _webCtrl;
			}
			set
			{
				if ( (object)_webCtrl != (object)value )
				{
					_webCtrl = value;

					// At run time, the control's page is recorded when no page was set yet.
					if ( ! this.InDesignMode && _webCtrl != null && _webPage == null )
					{
						_webPage = _webCtrl.Page;
					}
				}
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		[Browsable( false )]
		/// <include file='Doc/C1DataSet.xml' path='doc/members[@name="C1DataSet"]/WAppInfoEnabled/*'/>
		public bool WAppInfoEnabled
		{
			get
			{
				return this._licenseChecked;
			}
			set
			{
				// Turning this on seeds the shared timestamps only when they are still unseeded,
				// just as Init does.
				this._licenseChecked = value;
				if ( this._licenseChecked )
				{
					if ( _createTime == 0 ) _createTime = Environment.TickCount;
					if ( C1DataSet._lastClosed == 0 ) C1DataSet._lastClosed = Environment.TickCount;
				}
			}
		}
		
		#endregion

		#endregion

	}

}
