/*
 * Holds a set of C1DataView objects and the relations between them, and hands data, connection,
 * locale, auto-fetch and schema-extender state to one IViewSetHost that each instance creates for
 * itself. The constructor builds the child collections, the currency manager and the lookup-view
 * cache, and registers the set as a consumer of that host. The DataSet and Connection setters move
 * the DataSet relations-changed handler to the new DataSet and deactivate every view relation so
 * its mappings are rebuilt. BeginInit and EndInit hold the connection string and pending views
 * until initialization ends, and bracket that period with BeginAutoFetch and EndAutoFetch. Views
 * report changes through the internal On* methods, which raise the matching public events with
 * this set as sender.
 */
namespace C1.C1DataExtender
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Data;
	using System.Data.Common;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Reflection;
	using System.Web.UI.Design.WebControls;
	using System.Windows.Forms;

	using C1.C1DataExtender.Design;
	using C1.C1DataExtender.SchemaExtender;
	using C1.C1DataExtender.SchemaExtender.Design;

	/// <summary>
	/// Represents a complex multitable data container used by the <see cref="C1DataExtender"/> control.
	/// </summary>
	[
	LicenseProvider(),
	ToolboxItem(true),
	ToolboxBitmap(typeof(C1DataViewSet), "C1DataViewSet.png"),
	Designer("C1.C1DataExtender.Design.C1ViewSetDesigner, C1.C1DataExtender.2", typeof(IDesigner))
	]
	public class C1DataViewSet : Component, IListSource, IViewSetConsumer, ICurrencyManagerProvider, ISupportInitializeNotification
	{
		#region Fields

		/// <summary>
		/// Provider invariant name that is used to build a connection from ConnectionString when no
		/// connection exists and no other provider has been set.
		/// </summary>
		private const string _connectionProviderDefault = "System.Data.OleDb";

		private C1DataViewCollection _views;
		private ViewSetTypedList _listWrapper;

		private C1ViewRelationCollection _relations;

		private ViewSetColumnStyleHost _columnStyleHost;

		private CurrencyManager _currencyManager;

		/// <summary>
		/// Created by the field initializer, so it exists before the constructor body runs; most
		/// properties read and write their state here through ViewSetProvider.
		/// </summary>
		private readonly IViewSetHost _viewSetProvider = new ViewSetManager();
		/// <summary>
		/// Cache of lookup views built by GetLookupView; its referenced views are walked next to
		/// Views whenever view state is cached, refreshed or cleared.
		/// </summary>
		private LookupViewManager _lookupViewCache;

		/// <summary>
		/// True between BeginInit and EndInit; while it is set, the ConnectionString setter only
		/// buffers its value.
		/// </summary>
		private bool _initializing = false;
		private C1ViewSetDesignerBase _designer = null;

		private string _schemaExtenderName = "";
		/// <summary>
		/// Connection string buffered during initialization and applied in EndInit; null means
		/// nothing is pending.
		/// </summary>
		private string _connectionString;
		/// <summary>
		/// Last known provider name; the Connection setter overwrites it with the provider of each
		/// non-null connection, and the ConnectionProvider getter returns it while there is no
		/// connection.
		/// </summary>
		private string _connectionProvider =_connectionProviderDefault;

		/// <summary>
		/// Name given to DataSetShared; the DataSet setter clears it, so it stays set only when
		/// DataSetShared itself assigned the DataSet.
		/// </summary>
		private string _dataSet = "";

		private bool? _autoDiagramMode = null;
		private string _diagramXML = "";

		/// <summary>
		/// Never holds Default, because the AutoFetch setter maps Default to Yes before storing.
		/// </summary>
		private AutoFetchModeEnum _autoFetch = AutoFetchModeEnum.Yes;

		private License _license = null;

		/// <summary>
		/// Set to true by InitializeComponentNotification and never reset in this class.
		/// </summary>
		private bool _initializeComponentPerformed;

		private bool _creating = false;

		private IContainer components;
		#endregion


		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataViewSet"/> class.
		/// </summary>
		public C1DataViewSet()
		{
			// Creating reads true only while the constructor runs; the finally block resets it
			// even if the license check or child setup throws.
			_creating = true;
			try
			{
				// The license is checked before any child object exists, so a failed check leaves
				// no consumer registered with the host.
				LicenseCheckProvider.ResolveLicenseDefault(typeof(C1DataViewSet), this);
				this.InitializeComponent();

				_InitChilds();
			}
			finally
			{
				_creating = false;
			}
		}

		/// <summary>
		/// Creates the objects that take this set as owner, then registers the set with the host;
		/// the lookup cache is created last.
		/// </summary>
		private void _InitChilds()
		{
			_views = new C1DataViewCollection(this);
			_listWrapper = new ViewSetTypedList(this);

			_relations = new C1ViewRelationCollection(this);

			_columnStyleHost = new ViewSetColumnStyleHost(this);
			_currencyManager = DataUtils.CreateCurrencyManager(this);

			_viewSetProvider.AddConsumer(this);

			_lookupViewCache = new LookupViewManager(this);
		}

		internal bool Creating { get { return _creating; } }

		#endregion


		#region De-serialized properties
		#region DataSet

		/// <summary>
		/// Gets or sets the data source for this <see cref="C1DataViewSet"/>.
		/// </summary>
		[
		TypeConverter(typeof(ReferenceConverter)),
		RefreshProperties(RefreshProperties.All),
		Editor(typeof(DataSetSelectorEditor), typeof(UITypeEditor)),
		]
		public DataSet DataSet
		{
			get { return this.ViewSetProvider.DataSet; }
			set
			{
				// The DataSet the host holds before the change; its relations handler is removed
				// if a different DataSet is assigned.
				DataSet ds = this.ViewSetProvider.DataSet;

				// Cleared even when the value equals the current DataSet, so a direct assignment
				// always drops the DataSetShared binding.
				_dataSet = "";

				if (ds != value)
				{
					// The old DataSet is unhooked before the host switches and the new one is
					// hooked afterwards, so only the current DataSet's relations raise
					// _DiagramRelations_CollectionChanged.
					this._UnhookDataSet(ds);
					this.ViewSetProvider.DataSet = value;
					this._HookDataSet(value);

					// Every view relation is deactivated because its column mappings may refer to
					// tables of the previous DataSet.
					this._UpdateRelationMappings();
				}
			}
		}

		/// <summary>
		/// Gets or sets shared DataSet definition for this <see cref="C1DataViewSet"/>
		/// in the form "[FullNamespace.]Name[, AssemblyName]".
		/// </summary>
		[
		DefaultValue(""),
		RefreshProperties(RefreshProperties.All)
		]
		public string DataSetShared
		{
			get { return _dataSet; }
			set
			{
				string s = StringHelper.Normalize(value);

				if (_dataSet != s)
				{
					// _Resolve may return null or an object that is not a DataSet; the as cast
					// then gives null and clears DataSet. The name is stored only after the
					// assignment, because the DataSet setter clears _dataSet.
					DataSet = _Resolve(s) as DataSet;
					_dataSet = s;
				}
			}
		}

		#endregion

		#region Connection

		/// <summary>
		/// Gets or sets the data repository for this <see cref="C1DataViewSet"/>.
		/// </summary>
		[
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DbConnection Connection
		{
			get { return this.ViewSetProvider.Connection; }
			// The DataSet is read from the host both before and after the connection changes, so
			// if the host swaps DataSet along with the connection, the relations handler follows
			// it.
			set
			{
				// detach
				this._UnhookDataSet(this.DataSet);

				this.ViewSetProvider.Connection = value;

				if (value != null)
				{
					// Copies the new connection's provider name, as read by the ConnectionProvider
					// getter, into _connectionProvider. If Connection is later set to null, the
					// getter still returns that provider, and a new ConnectionString builds a
					// connection of the same kind.
					_connectionProvider = this.ConnectionProvider;
				}

				// attach
				this._HookDataSet(this.DataSet);

				// fixup mappings
				this._UpdateRelationMappings();
			}
		}

		/// <summary>
		/// Gets or sets the connection string for this <see cref="C1DataViewSet"/>.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.All),
		Editor("C1.C1DataExtender.Design.C1DbConnectionEditor2, C1.C1DataExtender.2", typeof(UITypeEditor)),
		DefaultValue(""),
		]
		public string ConnectionString
		{
			get
			{
				// Without a connection the getter returns an empty string, even while a buffered
				// value waits for EndInit.
				if (this.Connection != null)
				{
					return this.Connection.ConnectionString;
				}

				return "";
			}
			set
			{
				string v = StringHelper.Normalize(value);

				// During initialization only non-empty values are kept, so an empty value cannot
				// wipe out a string that was buffered earlier; the connection is not touched until
				// EndInit replays the value.
				if (this.Initializing)
				{
					if (v != "")
					{
						_connectionString = v;
					}

					return;
				}

				// An empty string removes the connection instead of storing an empty string on it.
				if (v == "")
				{
					this.Connection = null;

					return;
				}

				DbConnection con;

				// The existing connection is detached, given the new string and reattached, so the
				// DataSet hooks and relation mappings are refreshed while the same connection
				// object and its provider are kept.
				if (this.Connection != null)
				{
					con = this.Connection;

					this.Connection = null;

					con.ConnectionString = v;

					this.Connection = con;
				}
				else
				{
					// With no connection, a new one is created from the factory named by
					// ConnectionProvider, for example the default System.Data.OleDb. If the
					// factory or the connection it creates is null, no connection is assigned.
					DbProviderFactory p = DbProviderFactories.GetFactory(this.ConnectionProvider);

					if (p != null)
					{
						con = p.CreateConnection();

						if (con != null)
						{
							con.ConnectionString = v;

							this.Connection = con;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets a collection containing catalogs supported by the <see cref="DbConnection"/> object for this <see cref="C1DataViewSet"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CatalogCollection ConnectionCatalogs
		{
			get { return this.ViewSetProvider.Catalogs; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether table prefixes will be added to the resulting column names.
		/// </summary>
		[DefaultValue(true)]
		public bool ConnectionAddTablePrefixes
		{
			get { return this.ViewSetProvider.AutoLoadSchema; }
			set { this.ViewSetProvider.AutoLoadSchema = value; }
		}

		/// <summary>
		/// Gets or sets the data provider used by <see cref="C1DataViewSet.Connection"/>
		/// to query and update an underlying data source.
		/// </summary>
		[
		DefaultValue(_connectionProviderDefault),
		TypeConverter(typeof(DataProviderNameConverter)),
		RefreshProperties(RefreshProperties.All)
		]
		public string ConnectionProvider
		{
			get
			{
				if (this.Connection != null)
				{
					string cp = null;

					DataRow dr = null;

					// Looks up the provider-factory row that matches the live connection; its
					// InvariantName column gives the provider name.
					DataUtils.GetProviderFactory(this.Connection, out dr);

					if (dr != null)
					{
						cp = dr["InvariantName"] as string;
					}

					if (!StringHelper.IsBlank(cp))
					{
						return cp;
					}

					// A connection whose provider row is missing, or whose InvariantName is blank,
					// reports an empty provider.
					return "";
				}
				else
				{
					return _connectionProvider;
				}
			}
			set
			{
				// The new value is compared with the getter's result. For example, with a
				// connection of provider A, setting B drops the connection and stores B, so the
				// next ConnectionString assignment creates a connection through B's factory.
				string v = StringHelper.Normalize(value).Trim();

				if (this.ConnectionProvider != v)
				{
					if (this.Connection != null)
					{
						// Clearing the connection does not change _connectionProvider, so the
						// assignment on the next line sets the provider that remains.
						this.Connection = null;
					}

					_connectionProvider = v;
				}
			}
		}

		#endregion

		#region SchemaExtender

		/// <summary>
		/// Gets or sets name of <see cref="C1DataViewSet.SchemaExtender"/>
		/// in the form "[FullNamespace.]Name[, AssemblyName]".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[
		DefaultValue(""),
		Editor(typeof(SchemaExtenderNamesEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DisplayName("SchemaExtender")
		]
		public string SchemaExtenderName
		{
			get { return _schemaExtenderName; }
			set
			{
				string v = StringHelper.Normalize(value);
				
				if (_schemaExtenderName != v)
				{
					if (v != "")
					{
						// At design time the type is found through the designer, otherwise through
						// TypeLocator, and it must be assignable to DataSetExtender.
						Type t = this._GetSchemaExtenderType(v);

						if (t == null)
						{
							// When the type is not found, an exception is thrown before any state
							// changes, so the previous name and extender stay in effect.
							throw new ArgumentException(this.DesignMode ? "Schema Extender with the specified name is not found. Try to rebuild your project to resolve the problem." : "Schema Extender with the specified name is not found.");
						}

						// A new extender instance is created with the type's parameterless
						// constructor and given to the host before the name is stored, so a failed
						// creation keeps the old name.
						this._SyncSchemaExtender((DataSetExtender) Activator.CreateInstance(t));
					}
					else
					{
						this._SyncSchemaExtender(null);
					}

					_schemaExtenderName = v;
				}
			}
		}

		/// <summary>
		/// Returns the host's SchemaExtender, while the public SchemaExtender getter returns the
		/// host's DefaultSchemaExtender; both setters go through _SyncSchemaExtender.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		internal DataSetExtender SchemaExtenderDefined
		{
			get { return this.ViewSetProvider.SchemaExtender; }
		}

		/// <summary>
		/// Every extender assignment passes through here; it does not update _schemaExtenderName,
		/// so setting SchemaExtender directly leaves SchemaExtenderName unchanged.
		/// </summary>
		private void _SyncSchemaExtender(DataSetExtender value)
		{
			this.ViewSetProvider.SchemaExtender = value;
		}

		/// <summary>
		/// Gets or sets an instance of <see cref="DataSetExtender"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataSetExtender SchemaExtender
		{
			get { return this.ViewSetProvider.DefaultSchemaExtender; }
			set { this._SyncSchemaExtender(value); }
		}

		#endregion

		#region Views

		/// <summary>
		/// Gets the collection of the views in the <see cref="C1DataViewSet"/> object.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		EditorAttribute(typeof(C1DataViewCollectionEditor), typeof(UITypeEditor))
		]
		public
		C1DataViewCollection
		Views
		{
			get { return _views; }
		}

		/// <summary>
		/// Gets the collection of relations used to relate pairs of views together.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public
		C1ViewRelationCollection
		Relations
		{
			get { return _relations; }
		}

		#endregion


		#region Misc
		#region ColumnStyles

		/// <summary>
		/// Gets a collection that customizes style columns specifically for this <see cref="C1DataViewSet"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ViewSetColumnStyleCollection ColumnStyles
		{
			// The global styles object is cast to ViewSetColumnStyleCollection, so the host must
			// supply that exact collection type.
			get { return (ViewSetColumnStyleCollection) this.ColumnStyleHost.GetGlobalStyles(); }
		}

		/// <summary>
		/// Gets a collection that defines what the <see cref="C1DataViewSet"/> does when the data
		/// of the corresponding <see cref="DataView"/> property changes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnStyleRuleCollection ColumnStyleRules
		{
			get { return this.ColumnStyleHost.GetRules(); }
		}

		#endregion


		#region Locale/Case

		/// <summary>
		/// Gets or sets a value that indicates the <see cref="CultureInfo"/> that is used to compare strings within <see cref="C1DataViewSet.Views"/> objects.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public CultureInfo Locale
		{
			get { return this.ViewSetProvider.Locale; }
			set
			{
				// A change is wrapped in _BeginCacheViews and _EndCacheViews: the reset flags of
				// all views are cleared first, then each view reapplies itself if needed after the
				// host takes the new locale. An equal value skips both steps.
				if (!this.Locale.Equals(value))
				{
					this._BeginCacheViews();

					this.ViewSetProvider.Locale = value;

					this._EndCacheViews();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether comparing strings within <see cref="C1DataViewSet.Views"/> objects is case-sensitive.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public bool CaseSensitive
		{
			get { return this.ViewSetProvider.CaseSensitive; }
			set
			{
				// CaseSensitive follows the same caching bracket as Locale, and assigning the
				// current value does nothing.
				if (this.CaseSensitive != value)
				{
					this._BeginCacheViews();

					this.ViewSetProvider.CaseSensitive = value;

					this._EndCacheViews();
				}
			}
		}

		#endregion


		#region Diagram

		/// <summary>
		/// Gets or sets the serialized XML string representation of this <see cref="C1DataViewSet"/>.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public string DiagramXML
		{
			get { return _diagramXML; }
			set { _diagramXML = value; }
		}

		#endregion


		#region AutoFetch

		/// <summary>
		/// Gets or sets a value indicating when a master <see cref="System.Windows.Forms.BindingSource.Position"/>
		/// property change automatically triggers a <see cref="C1DataView.Fetch"/>
		/// method call on the related <see cref="C1DataView"/> objects.
		/// </summary>
		[DefaultValue(AutoFetchModeEnum.Yes)]
		public AutoFetchModeEnum AutoFetch
		{
			get { return _autoFetch; }
			set
			{
				// Default is stored as Yes. For example, setting Default while the value is
				// already Yes finds no change, so the views are not refreshed.
				if (value == AutoFetchModeEnum.Default)
				{
					value = AutoFetchModeEnum.Yes;
				}

				if (_autoFetch != value)
				{
					_autoFetch = value;
					// Views and referenced lookup views are told to recompute their default
					// auto-fetch from the new setting.
					this._UpdateAutoFetchInViews();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating when the <see cref="C1DataView.Fetch"/> method call on the related <see cref="C1DataView"/> objects
		/// will also fetch view's parents with missing row.
		/// </summary>
		[DefaultValue(AutoFetchParentsModeEnum.Default)]
		public AutoFetchParentsModeEnum AutoFetchParentsForOrphans
		{
			get { return this.ViewSetProvider.AutoFetchParentsMode; }
			set { this.ViewSetProvider.AutoFetchParentsMode = value; }
		}

		#endregion
		#endregion
		#endregion


		#region Data

		/// <summary>
		/// Fills all views in the <see cref="C1DataViewSet"/>.
		/// </summary>
		public void Fill()
		{
			this._Fill(false, null);
		}

		/// <summary>
		/// Fills all views in the <see cref="C1DataViewSet"/>.
		/// </summary>
		/// <param name="includingLookupTables">true if lookup tables should be fetched too; otherwise, false.</param>
		public void Fill(bool includingLookupTables)
		{
			this._Fill(includingLookupTables, null);
		}

		/// <summary>
		/// Fills all views in the <see cref="C1DataViewSet"/>.
		/// </summary>
		/// <param name="includingLookupTables">true if lookup tables should be fetched too; otherwise, false.</param>
		/// <param name="forceFetch">true to force refresh overriding current filter criteria; otherwise, false.</param>
		public void Fill(bool includingLookupTables, bool forceFetch)
		{
			this._Fill(includingLookupTables, forceFetch);
		}

		/// <summary>
		/// forceFetch is null when the overload without that parameter is called, so FillCore
		/// receives no override. Views are filled in collection order between BeginAutoFetch and
		/// EndAutoFetch, and the finally block ends auto-fetch even if a view's fill throws.
		/// </summary>
		private void _Fill(bool includingLookupTables, bool? forceFetch)
		{
			this.ViewSetProvider.BeginAutoFetch();

			try
			{
				foreach (C1DataView view in this.Views)
				{
					view.FillCore(includingLookupTables, forceFetch);
				}
			}
			finally
			{
				this.ViewSetProvider.EndAutoFetch();
			}
		}

		/// <summary>
		/// Updates the <see cref="C1DataViewSet.DataSet"/>.
		/// </summary>
		public void Update()
		{
			IViewSetHost vsp = this.ViewSetProvider;

			if (vsp != null)
			{
				// Update only asks the host to run Initialize; it does not walk the views itself.
				vsp.Initialize();
			}
		}

		#endregion


		#region Misc
		/// <summary>
		/// Returns a value indicating whether the views corresponding
		/// to specified <paramref name="table"/> are currently being filled.
		/// </summary>
		public static bool IsDataTableFilling(DataTable table)
		{
			return ViewSetManager.IsSupportedTable(table);
		}
		#endregion


		#region Events

		/// <summary>
		/// Occurs before a <see cref="C1DataView.Row"/> object is modified.
		/// </summary>
		public event C1ViewRowChangeEventHandler RowChanging;
		/// <summary>
		/// Occurs after a <see cref="C1DataView.Row"/> object is modified.
		/// </summary>
		public event C1ViewRowChangeEventHandler RowChanged;

		/// <summary>
		/// Occurs when a <see cref="C1ViewColumn"/> value is changing.
		/// </summary>
		public event C1ViewColumnChangeEventHandler ColumnChanging;
		/// <summary>
		/// Occurs after a <see cref="C1ViewColumn"/> value has changed.
		/// </summary>
		public event C1ViewColumnChangeEventHandler ColumnChanged;

		/// <summary>
		/// Occurs when a list has been changed.
		/// </summary>
		public event C1ViewListChangedEventHandler ViewListChanged;

		/// <summary>
		/// Occurs when the <see cref="System.Windows.Forms.BindingSource.Position"/> property has changed.
		/// </summary>
		public event C1ViewPositionChangedEventHandler PositionChanged;
		/// <summary>
		/// Occurs when the current item has changed.
		/// </summary>
		/// <remarks>
		/// Many changes do not trigger this event. To be informed of all changes, handle the <see cref="PositionChanged"/> event.
		/// </remarks>
		public event C1ViewCurrentChangedEventHandler CurrentChanged;

		/// <summary>
		/// Occurs when the <see cref="C1ViewColumn.CalculatedValue"/> is requested.
		/// </summary>
		public event C1ViewColumnCalculateEventHandler CalculateColumn;

		/// <summary>
		/// Occurs when a database connection is opening.
		/// </summary>
		public event ConnectionOpeningEventHandler ConnectionOpening;

		/// <summary>
		/// Occurs when one view row is added to the rows collection of another view; 
		/// that is, when the <see cref="C1DataView.AddRow(C1ViewRow)"/> method is called.
		/// </summary>
		public event C1ViewRowAddNewEventHandler RowAddNew;

		/// <summary>
		/// Occurs when the <see cref="C1DataView.Fetch()"/> method is called, before the actual fetch occurs.
		/// </summary>
		public event C1ViewFilterRowEventHandler FilterRow;
		#endregion


		#region Private utilities

		/// <summary>
		/// Each call asks the host for a new adapter; SetViewSetState hands an adapter back, and
		/// the host removes it.
		/// </summary>
		internal CompositeViewAdapter GetViewSetState()
		{
			return this.ViewSetProvider.CreateViewAdapter();
		}

		internal void SetViewSetState(CompositeViewAdapter state)
		{
			this.ViewSetProvider.RemoveViewAdapter(state);
		}

		internal ViewSetColumnStyleHost ColumnStyleHost
		{
			get { return _columnStyleHost; }
		}

		private CurrencyManager CurrencyManager { get { return _currencyManager; } }

		internal bool Initializing { get { return _initializing; } }
		internal bool? AutoDiagramMode { get { return _autoDiagramMode; } }

		#endregion


		#region Interface impl

		#region IListSource implementation

		/// <summary>
		/// Returning true tells data binding that the list from GetList holds lists (the views)
		/// rather than rows.
		/// </summary>
		bool IListSource.ContainsListCollection
		{
			get { return true; }
		}

		IList IListSource.GetList()
		{
			return this.GetList();
		}

		/// <summary>
		/// Virtual so that a derived set can expose a different list; by default this is the
		/// ViewSetTypedList created in _InitChilds.
		/// </summary>
		internal virtual IList GetList()
		{
			return _listWrapper;
		}

		#endregion


		#region ICurrencyManagerProvider implementation

		CurrencyManager ICurrencyManagerProvider.CurrencyManager
		{
			get { return this.CurrencyManager; }
		}

		CurrencyManager ICurrencyManagerProvider.GetRelatedCurrencyManager(string dataMember)
		{
			// A data member that normalizes to empty binds to the set's own currency manager; any
			// other name is looked up in Views.
			string dm = StringHelper.Normalize(dataMember);

			if (dm == "")
			{
				return this.CurrencyManager;
			}

			C1DataView view = this.Views[dataMember];

			if (view != null)
			{
				return ((ICurrencyManagerProvider) view).CurrencyManager;
			}

			// If no view is found for the data member, null is returned.
			return null;
		}

		#endregion


		#region ISupportInitializeNotification implementation

		/// <summary>
		/// BeginAutoFetch here is paired with EndAutoFetch in EndInit, so a BeginInit without a
		/// matching EndInit leaves the host between those two calls.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;

			this.ViewSetProvider.BeginAutoFetch();
		}

		void ISupportInitialize.EndInit()
		{
			// The flag is cleared first so that the ConnectionString setter below takes its normal
			// path instead of buffering again.
			_initializing = false;

			if (_connectionString != null)
			{
				this.ConnectionString = _connectionString;
				// The buffer is cleared after it is applied, so a second EndInit does not apply
				// the same string twice.
				_connectionString = null;
			}

			// Pending views are added only after the connection exists and before auto-fetch
			// resumes; Initialized is raised last, once all of this is done.
			this._AddPendingViews();

			this.ViewSetProvider.EndAutoFetch();

			if (initializedHandler != null)
			{
				initializedHandler(this, new EventArgs());
			}
		}


		bool ISupportInitializeNotification.IsInitialized
		{
			// Reports true before BeginInit is ever called and after EndInit; false only in
			// between.
			get { return !_initializing; }
		}

		/// <summary>
		/// Backing delegate for the explicitly implemented Initialized event, which EndInit raises.
		/// </summary>
		private EventHandler initializedHandler;
		event EventHandler ISupportInitializeNotification.Initialized
		{
			add { initializedHandler += value; }
			remove { initializedHandler -= value; }
		}

		#endregion


		#region IInitializeComponentNotification implementation

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InitializeComponentNotification()
		{
			this.InitializeComponentPerformed = true;
		}

		internal bool InitializeComponentPerformed
		{
			get { return _initializeComponentPerformed; }
			set { _initializeComponentPerformed = value; }
		}

		#endregion

		#endregion


		#region Private functions

		/// <summary>
		/// Collects the defined names of the other views that start with the requested name,
		/// ignoring case under Locale, then tries the requested name, then name+2, name+3 and so
		/// on. For example, with "orders" and "Orders2" present, a request for "Orders" returns
		/// "Orders3". aView itself is skipped, so a view can keep its own name.
		/// </summary>
		internal string GenerateUniqueViewName(C1DataView aView, string sRequestedName)
		{
			Collection<string> viewNamesBadCase = new Collection<string>();

			foreach (C1DataView view in this.Views)
			{
				if (view != aView)
				{
					if (view.ViewNameDefined && view.ViewName.StartsWith(sRequestedName, true, this.Locale))
					{
						viewNamesBadCase.Add(view.ViewName);
					}
				}
			}

			string vn = sRequestedName;

			for (int n = 2; ; n++)
			{
				// Despite its name, bOk becomes true when the candidate collides with an existing
				// name, and another suffix is then tried.
				bool bOk = false;

				foreach (string badCase in viewNamesBadCase)
				{
					if (string.Compare(badCase, vn, true, this.Locale) == 0)
					{
						bOk = true;

						break;
					}
				}

				if (!bOk)
				{
					return vn;
				}
				else
				{
					vn = sRequestedName + n.ToString();
				}
			}
		}

		/// <summary>
		/// Returns false only when another view with a defined name matches sName, ignoring case
		/// under Locale; views without a defined name and aView itself never block a name.
		/// </summary>
		internal bool IsViewNameAvailable(C1DataView aView, string sName)
		{
			foreach (C1DataView view in this.Views)
			{
				if (view != aView)
				{
					if (view.ViewNameDefined && string.Compare(view.ViewName, sName, true, this.Locale) == 0)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Turns on error display in the host and refreshes auto-fetch defaults in all views;
		/// called only when a non-null designer is attached.
		/// </summary>
		private void _SynzentaToerAndProviderVsiFlags()
		{
			this.ViewSetProvider.ShowErrors = true;
			this._UpdateAutoFetchInViews();
		}

		internal virtual C1ViewSetDesignerBase Designer
		{
			get { return _designer; }
			set
			{
				_designer = value;

				// Assigning null only clears the reference; ShowErrors is left as it was.
				if (_designer != null)
				{
					this._SynzentaToerAndProviderVsiFlags();
				}
			}
		}

		internal bool ContainsRow(DataRow row)
		{
			return this.ViewSetProvider != null && this.ViewSetProvider.ContainsRow(row);
		}

		internal C1DataView GetLookupView(C1ViewColumn column)
		{
			// No lookup view is returned unless the column belongs to a view, has a composite
			// column and allows a lookup view.
			if (column == null || column.DataView == null || column.CompositeViewColumn == null || !column.CanHaveLookupView)
			{
				return null;
			}

			// A cached lookup view for the column is reused if the cache already has one.
			C1DataView lookupView = this.LookupViewCache.GetLookupView(column, true);

			if (lookupView == null)
			{
				DataRelation relation;
				int index;

				DataUtils.TryGetParentRelation(column.CompositeViewColumn.DataColumn, out relation, out index);

				// index picks the parent column that is paired with this child column, which
				// matters for relations with more than one column.
				DataColumn parentColumn = relation.ParentColumns[index];

				lookupView = new C1DataView();
				// The new lookup view is tied to this set and registered in the lookup cache, but
				// is not added to Views here.
				lookupView.AssignViewSet(this);

				this.LookupViewCache.RegisterLookupView(lookupView, column);

				// The root node is set between BeginUpdate and EndUpdate, and the finally block
				// always ends the update, even if creating the node throws.
				lookupView.DefinitionModel.BeginUpdate();

				try
				{
					lookupView.DefinitionModel.RootNode = new ViewNode(parentColumn.Table);
				}
				finally
				{
					lookupView.DefinitionModel.EndUpdate();
				}
			}

			return lookupView;
		}

		/// <summary>
		/// Lists the views that aView could be related to. A null view or a view without a set
		/// gives an empty list, and an inactive aView gets every other view. For an active aView, a
		/// temporary probe relation makes aView the child and tries each other active view as
		/// parent; a view is kept when the probe becomes active, and inactive views are always
		/// kept.
		/// </summary>
		internal static List<C1DataView> GetRelatedViews(C1DataView aView)
		{
			if (aView == null || aView.ViewSet == null)
			{
				return new List<C1DataView>();
			}

			C1DataViewSet viewSet = aView.ViewSet;

			List<C1DataView> views = new List<C1DataView>(viewSet.Views.Count);

			if (!aView.IsActive)
			{
				foreach (C1DataView view in viewSet.Views)
				{
					if (view != aView)
					{
						views.Add(view);
					}
				}

				return views;
			}

			C1ViewRelation parentRelation = aView.ParentRelation;

			if (parentRelation != null)
			{
				// aView is detached from its current parent relation while probing; the outer
				// finally puts it back even if probing throws.
				parentRelation.ChildView = null;
			}

			try
			{
				C1ViewRelation probe = new C1ViewRelation();

				// The probe is really added to Relations and removed in the inner finally, so the
				// collection changes briefly during this call.
				viewSet.Relations.Add(probe);

				try
				{
					probe.ChildView = aView;

					foreach (C1DataView view in viewSet.Views)
					{
						if (view != aView)
						{
							if (!view.IsActive)
							{
								views.Add(view);
							}
							else
							{
								probe.ParentView = view;

								if (probe.IsActive)
								{
									views.Add(view);
								}
							}
						}
					}
				}
				finally
				{
					viewSet.Relations.Remove(probe);
				}
			}
			finally
			{
				if (parentRelation != null)
				{
					parentRelation.ChildView = aView;
				}
			}

			return views;
		}

		/// <summary>
		/// Host callback raised before a connection opens; it is forwarded as the public
		/// ConnectionOpening event.
		/// </summary>
		void IViewSetConsumer.OnConnectionOpening(DbConnection connection)
		{
			this._OnConnectionOpening(new ConnectionOpeningEventArgs(connection));
		}

		/// <summary>
		/// Host callback that makes every view and referenced lookup view drop its row index.
		/// </summary>
		void IViewSetConsumer.ResetRowIndexes()
		{
			this._ClearRowIndexInViews();
		}

		/// <summary>
		/// When the DataSet's relations collection changes, the same event arguments are passed to
		/// every view relation.
		/// </summary>
		private void _DiagramRelations_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			foreach (C1ViewRelation rel in this.Relations)
			{
				rel.OnCollectionChanged(e);
			}
		}

		#endregion


		#region Events

		/// <summary>
		/// Views call these internal methods to raise set-level events; each one forwards to a
		/// private _On* method that raises the event with this set as sender.
		/// </summary>
		internal void OnColumnChanging(C1ViewColumnChangeEventArgs e)
		{
			this._OnColumnChanging(e);
		}

		internal void OnColumnChanged(C1ViewColumnChangeEventArgs e)
		{
			this._OnColumnChanged(e);
		}

		internal void OnRowChanging(C1ViewRowChangeEventArgs e)
		{
			this._OnRowChanging(e);
		}

		internal void OnRowChanged(C1ViewRowChangeEventArgs e)
		{
			this._OnRowChanged(e);
		}

		internal void OnViewListChanged(C1ViewListChangedEventArgs e)
		{
			this._OnViewListChanged(e);
		}

		internal void OnPositionChanged(C1ViewPositionChangedEventArgs e)
		{
			this._OnPositionChanged(e);
		}

		internal void OnCurrentChanged(C1ViewCurrentChangedEventArgs e)
		{
			this._OnCurrentChanged(e);
		}

		internal void OnCalculateColumn(C1ViewColumnCalculateEventArgs e)
		{
			this._OnCalculateColumn(e);
		}

		internal void OnRowAddNew(C1ViewRowAddNewEventArgs e)
		{
			this._OnRowAddNew(e);
		}

		internal void OnFilterRow(C1ViewFilterRowEventArgs e)
		{
			this._OnFilterRow(e);
		}

		internal void RemoveLookupView(C1ViewColumn viewColumn)
		{
			this.LookupViewCache.AddLookupColumn(viewColumn);
		}

		internal void InvalidateLookupView(C1ViewColumn viewColumn)
		{
			this.LookupViewCache.RemoveLookupColumn(viewColumn);
		}

		internal void UpdateLookupView(C1ViewColumn viewColumn)
		{
			this.LookupViewCache.RefreshLookupColumn(viewColumn);
		}
		
		/// <summary>
		/// Relations are only deactivated here, not rebuilt; this runs after every DataSet or
		/// connection change.
		/// </summary>
		private void _UpdateRelationMappings()
		{
			foreach (C1ViewRelation rel in this.Relations)
			{
				rel.Deactivate();
			}
		}

		/// <summary>
		/// Each _On* method raises its event only when there is at least one subscriber, passing
		/// this set as sender.
		/// </summary>
		private void _OnColumnChanging(C1ViewColumnChangeEventArgs e)
		{
			if (this.ColumnChanging != null)
			{
				this.ColumnChanging(this, e);
			}
		}

		private void _OnColumnChanged(C1ViewColumnChangeEventArgs e)
		{
			if (this.ColumnChanged != null)
			{
				this.ColumnChanged(this, e);
			}
		}

		private void _OnRowChanging(C1ViewRowChangeEventArgs e)
		{
			if (this.RowChanging != null)
			{
				this.RowChanging(this, e);
			}
		}

		private void _OnRowChanged(C1ViewRowChangeEventArgs e)
		{
			if (this.RowChanged != null)
			{
				this.RowChanged(this, e);
			}
		}

		private void _OnViewListChanged(C1ViewListChangedEventArgs e)
		{
			if (this.ViewListChanged != null)
			{
				this.ViewListChanged(this, e);
			}
		}

		private void _OnPositionChanged(C1ViewPositionChangedEventArgs e)
		{
			if (this.PositionChanged != null)
			{
				this.PositionChanged(this, e);
			}
		}

		private void _OnCurrentChanged(C1ViewCurrentChangedEventArgs e)
		{
			if (this.CurrentChanged != null)
			{
				this.CurrentChanged(this, e);
			}
		}

		private void _OnCalculateColumn(C1ViewColumnCalculateEventArgs e)
		{
			if (this.CalculateColumn != null)
			{
				this.CalculateColumn(this, e);
			}
		}

		private void _OnConnectionOpening(ConnectionOpeningEventArgs e)
		{
			if (this.ConnectionOpening != null)
			{
				this.ConnectionOpening(this, e);
			}
		}

		private void _OnRowAddNew(C1ViewRowAddNewEventArgs e)
		{
			if (this.RowAddNew != null)
			{
				this.RowAddNew(this, e);
			}
		}

		private void _OnFilterRow(C1ViewFilterRowEventArgs e)
		{
			if (this.FilterRow != null)
			{
				this.FilterRow(this, e);
			}
		}

		/// <summary>
		/// Called from EndInit, once the buffered connection string has been applied.
		/// </summary>
		private void _AddPendingViews()
		{
			this.Views.AddPendingViews();
		}

		/// <summary>
		/// Clears the rows-reset flag on member views and on views the lookup cache refers to;
		/// _EndCacheViews later reapplies only the views that need it.
		/// </summary>
		private void _BeginCacheViews()
		{
			foreach (C1DataView view in this.Views)
			{
				view.ClearRowsResetFlag();
			}

			foreach (C1DataView view in this.LookupViewCache.GetReferencedViews())
			{
				view.ClearRowsResetFlag();
			}
		}

		/// <summary>
		/// Runs after the host setting changes, on both member views and referenced lookup views,
		/// mirroring _BeginCacheViews.
		/// </summary>
		private void _EndCacheViews()
		{
			foreach (C1DataView view in this.Views)
			{
				view.ReapplyIfNeeded();
			}

			foreach (C1DataView view in this.LookupViewCache.GetReferencedViews())
			{
				view.ReapplyIfNeeded();
			}
		}

		/// <summary>
		/// Lookup views held by the cache are refreshed as well as member views, so both follow the
		/// set's AutoFetch.
		/// </summary>
		private void _UpdateAutoFetchInViews()
		{
			foreach (C1DataView view in this.Views)
			{
				view.RefreshDefaultAutoFetch();
			}

			foreach (C1DataView view in this.LookupViewCache.GetReferencedViews())
			{
				view.RefreshDefaultAutoFetch();
			}
		}

		private void _ClearRowIndexInViews()
		{
			foreach (C1DataView view in this.Views)
			{
				view.ClearRowIndex();
			}

			foreach (C1DataView view in this.LookupViewCache.GetReferencedViews())
			{
				view.ClearRowIndex();
			}
		}

		internal IViewSetHost ViewSetProvider
		{
			get { return _viewSetProvider; }
		}

		private LookupViewManager LookupViewCache
		{
			get { return _lookupViewCache; }
		}

		/// <summary>
		/// A null DataSet is skipped; callers unhook before hooking, so the handler is not attached
		/// twice to one DataSet.
		/// </summary>
		private void _HookDataSet(DataSet ds)
		{
			if (ds != null)
			{
				ds.Relations.CollectionChanged += new CollectionChangeEventHandler(this._DiagramRelations_CollectionChanged);
			}
		}

		private void _UnhookDataSet(DataSet ds)
		{
			if (ds != null)
			{
				// Removal works with a new delegate instance because delegates with the same
				// target and method compare equal.
				ds.Relations.CollectionChanged -= new CollectionChangeEventHandler(this._DiagramRelations_CollectionChanged);
			}
		}

		/// <summary>
		/// Uses the designer's type search when one is attached, otherwise TypeLocator; both
		/// require a DataSetExtender type.
		/// </summary>
		private System.Type _GetSchemaExtenderType(string name)
		{
			if (this.Designer != null)
			{
				return this.Designer.FindType(name, true, typeof(DataSetExtender));
			}
			else
			{
				return TypeLocator.FindType(name, true, typeof(DataSetExtender));
			}
		}

		#region DownLevel to Descriptor imports

		/// <summary>
		/// Reads a dotted path. Leading parts are joined into a type name until a type is found.
		/// The next part must be a public static property or field of that type, and each later
		/// part a public instance property or field of the current value. For example, in
		/// "App.Data.Shared.Orders", if "App.Data.Shared" is a type, its static "Orders" member
		/// becomes the result. A blank part or a missing member returns what has been resolved so
		/// far.
		/// </summary>
		private object _Resolve(string s, out bool bResolvedWithAssemblyName)
		{
			bResolvedWithAssemblyName = false;

			object o = null;

			if (StringHelper.IsBlank(s))
			{
				return o;
			}

			string t = s.Trim();

			string[] parts = t.Split('.');

			string tn = "";

			Type tt = null;

			object tobj = null;

			for (int n = 0; n < parts.Length; n++)
			{
				string tpart = parts[n];

				if (StringHelper.IsBlank(tpart))
				{
					// Paths such as "App..Orders" or ending in a dot stop here and return the
					// value resolved so far, which is null before any static member is read.
					return o;
				}

				if (tt == null)
				{
					if (n != 0)
					{
						tn += '.';
					}

					tn += tpart;

					tt = this.Designer != null ? this.Designer.FindType(tn, false, typeof(object)) : TypeLocator.FindType(tn, false, typeof(object));
				}
				else
				{
					if (tobj == null)
					{
						// FlattenHierarchy lets public static members declared on base types be
						// found through the resolved type.
						PropertyInfo pi = tt.GetProperty(tpart, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

						if (pi != null)
						{
							tobj = pi.GetValue(null, null);
						}
						else
						{
							FieldInfo fi = tt.GetField(tpart, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

							if (fi != null)
							{
								tobj = fi.GetValue(null);
							}
							else
							{
								return o;
							}
						}

						o = tobj;
					}
					else if (o != null)
					{
						Type otype = o.GetType();

						PropertyInfo pi = otype.GetProperty(tpart, BindingFlags.Public | BindingFlags.Instance);

						if (pi != null)
						{
							o = pi.GetValue(o, null);
						}
						else
						{
							FieldInfo fi = otype.GetField(tpart, BindingFlags.Public | BindingFlags.Instance);

							if (fi != null)
							{
								o = fi.GetValue(o);
							}
							else
							{
								return o;
							}
						}
					}

					if (n == parts.Length - 1)
					{
						// Set only when the last part is processed after a type was found; a path
						// that names only a type returns null with the flag false.
						bResolvedWithAssemblyName = true;
					}
				}
			}

			return o;
		}

		private object _Resolve(string s)
		{
			bool unused;

			return _Resolve(s, out unused);
		}
		#endregion

		/// <summary>
		/// Design-time serializers call this ShouldSerialize method; the DataSet reference is
		/// written only when it was assigned directly, with no connection and no DataSetShared
		/// name.
		/// </summary>
		private bool ShouldSerializeDataSet()
		{
			return this.Connection == null && this.DataSetShared == "" && this.DataSet != null;
		}

		/// <summary>
		/// Managed members are released only when disposing is true; the license reference is
		/// cleared and the base class is always called.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}

				if (_license != null)
				{
					_license.Dispose();
				}

				_license = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the component container; the constructor calls it before the child objects are
		/// built.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
		}

		#endregion
	}
}
