using System;
using System.Data;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Collections.Specialized;
using System.Windows.Forms;
using C1.Data.InternalImpl;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Drawing;
using C1.Util.Localization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using C1.Util.Licensing;
using C1.Util.Design;

namespace C1.Data
{
/// <summary>
/// Represents self-contained hierarchy of data tables filled with data fetched from a database or another source.
/// </summary>
	[Serializable]
	[Designer("C1.Data.Design.C1DataSetDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	[LicenseProvider()]
	[ToolboxBitmap(typeof(C1DataSet), "C1DataSet.png")]
	public class C1DataSet : BaseFormAwareMarshalByValueComponent,
		ISupportInitialize, IListSource, ISerializable, IComparerLocator
	{
		internal static long changeStamp;

		// Owner component
		IComponent _owner = null;

		// Rowsets, diagram metadata, data holders
		C1.Data.InternalImpl.DiagramSession _diagramSession = null;
		C1SchemaDef _schemaDefComp = null;
		C1SchemaDef _schemaDefAttr = null;

		// Notifications
		ListChangedFlags _notificationMode = ListChangedFlags.None;
		IValueComparer _notificationModeValidator = null;

		private bool _createdByGetChanges;

		private bool _componentInitializing = false;
		private bool _disabledUntilInitialized;

		// Binding context events notification and fill-on-request locking
		private int _internalChange = 0;

		// Currency managers bound to this data set
		private ArrayList _currManagers;

		// List exposed to data binding
		private BindingDescriptorList _bindingList;

		// Data table sources
		private ArrayList _dts = new ArrayList();

		// Data views
		private ArrayList _views = new ArrayList();

		// Required to save properties added by the user
		private PropertyCollection _ecExtendedProperties = new PropertyCollection();

		// Table and table views collections.
		private C1DataTableCollection _tables;
		private C1DataTableCollection _views2;

		// Internationalization settings
		private CultureInfo _locale;
		private bool _caseInsensitive = true;

		SortComparisonMode _sortComparisonMode;
		FilterConditions _storageFilter = null;

		// This one is used to keep session for update
		C1.Data.InternalImpl.DiagramSession _updSession = null;
		DiagramLoader _fillRs = null;

		bool _dispLocked = false;
		bool _autoFillFailed;
		long _diagramSessionVer = 0;

		// NetworkCredential for remoting
		System.Net.NetworkCredential _netCreds = null;

		// WAppInfo
		RemoteDataService _remoteService = null;
		bool _waAppInfoEnabled = false;
		C1.Data.SchemaObjects.ConnectionCollection _dynaConns = new C1.Data.SchemaObjects.ConnectionCollection(null);

		// Serialization
		string _schemaClassName = "";
		string _libraryName = "";
		string _remoteServiceType = "";
		string _libraryUrl = "";
		string _xmlSchema = "";

		bool _originalFillOnRequest = true;
		bool _originalEnforceConstraints = true;

		// Transactions
		DiagramSessionLoader _transContainer = null;

		// Table views whose current position has changed
		HybridDictionary _tableViewStates = null;

		static int s_offlineFillTry = 0, s_offlineExpires = 0;

		// Cached schema containers by type name
		static ListDictionary s_schemaContainer = new ListDictionary();

		// Form handling
		private System.Windows.Forms.BindingContext _formBindingContext = null;
		private bool _useOwnerSite = false;

		private string _name = "";

		#region Constructors
		/// <summary>
		/// Initialize a new instance of the C1DataSet class.
		/// </summary>
		public C1DataSet() : base()
		{
			LicenseDisplay.Validate(typeof(C1DataSet), this);
			Init();
		}
		/// <summary>
		/// Initialize a new instance of the C1DataSet class.
		/// </summary>
		/// <param name="owner">Component to get container form from.</param>
		/// <param name="inf">License compatibility info.</param>
		/// <exclude/>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataSet(IComponent owner, string inf) : base()
		{
			_owner = owner;
			LicenseResult lr = LicenseDisplay.Validate(typeof(C1DataSet), this, System.Reflection.Assembly.GetCallingAssembly(), inf);
			if (!lr.IsValid())
				throw new LicenseException(typeof(C1DataSet));

			Init();
		}

		private void Init()
		{
			_bindingList = new BindingDescriptorList(this);
			_tables = new C1DataTableCollection(this, false);
			_views2 = new C1DataTableCollection(this, true);

			// locale and case settings
			_locale = Thread.CurrentThread.CurrentCulture;
			_notificationModeValidator = C1.Util.Design.FlagsConverter.NewUpdateValidator(this, "NotificationModeFlags");
			_dynaConns.Dynamic = true;
		}


		#endregion

		#region ISerializable interface support
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only the exact class is serializable, because the deserializing constructor restores
			// only the state of this class.
			if (this.GetType() != typeof(C1DataSet))
				throw new InvalidOperationException(Messages.DerivedSerializationError);

			// Serialization rebuilds the schema from the data library by name, so a data set tied
			// to a SchemaDef component instance cannot be serialized.
			if (_libraryName.Length == 0 || _schemaDefAttr != null)
				throw new InvalidOperationException(Messages.SerializationRequirementsError);

			if (_schemaClassName.Length == 0)
				throw new InvalidOperationException(Messages.InvalidDataLibraryError);

			if (_xmlSchema.Length == 0)
				throw new InvalidOperationException(Messages.EmptyDataSetDefError);

			// Each load step is tried once and then checked again, so a failed load ends in a
			// clear error instead of a null reference later.
			if (_schemaDefComp == null)
				EnsureSchemaLoaded();

			if (_schemaDefComp == null)
				throw new InvalidOperationException(Messages.InvalidDataLibraryError);

			if (_diagramSession == null)
				RefreshStructure();

			if (_diagramSession == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			info.AddValue("DataLibrary", _libraryName);
			info.AddValue("SchemaClassName", _schemaClassName);
			info.AddValue("DataSetDef", _xmlSchema);

			// Serializing directly to XmlDiffGram
			int capacity = EstimateSize(_diagramSession.ExposedDataSet) +
				EstimateSize(_diagramSession.InternalDataSet);
			// The estimate counts characters of both data sets, and the buffer is doubled on top
			// of it so that growth during WriteXml is less likely. The estimate only sizes the
			// buffer and never limits the output.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(capacity * 2);
			StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
			XmlTextWriter xw = new XmlTextWriter(sw);
			WriteXml(xw);

			string diffGram = sw.ToString();
			info.AddValue("XmlDiffGram", diffGram);
		}
		private static int EstimateSize(System.Data.DataSet ds)
		{
			// A base of 100 covers the document element and schema headers even when there are no
			// tables. An empty data set therefore returns 100.
			int l = 100;

			for (int i = 0; i < ds.Tables.Count; i++)
			{
				System.Data.DataTable t = ds.Tables[i];
				// Per-row size guess for one table: (name length + 4) * 4 characters, because '+'
				// binds tighter than '<<'. A table named "Orders" gives (6 + 4) << 2 = 40.
				int r = t.TableName.Length + 4 << 2;
				for (int j = 0; j < t.Columns.Count; j++)
				{
					// Each column adds (name length + 4) * 4 for its element tags plus 5 << 2 = 20
					// for its value. A column "Id" adds 24 + 20 = 44, so a table "Orders" with
					// only that column costs 84 per row.
					r += t.Columns[j].ColumnName.Length + 4 << 2;
					r += 5 << 2;
				}
				// Only rows count toward the size, so a table with columns and no rows adds
				// nothing.
				l += t.Rows.Count * r;
			}
			return l;
		}

		/// <summary>
		/// Protected constructor need by the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected C1DataSet(SerializationInfo info, StreamingContext context) : this()
		{
			// FillOnRequest is turned off before RefreshStructure so that its automatic fill
			// builds the structure without fetching rows. The rows come from the diffgram read
			// below.
			_originalFillOnRequest = false;
			string strLib = (string)info.GetValue("DataLibrary", typeof(string));
			string strName = (string)info.GetValue("SchemaClassName", typeof(string));
			string strClass = (string)info.GetValue("DataSetDef", typeof(string));
			string strDiffgram = (string)info.GetValue("XmlDiffGram", typeof(string));

			if (strLib != null && strName != null && strClass != null && strDiffgram != null)
			{
				_libraryName = strLib;
				_schemaClassName = strName;
				_xmlSchema = strClass;
				if (_diagramSession == null)
					RefreshStructure();
			}

			// Reached also when any of the stored values is missing, since then no structure was
			// built.
			if (_diagramSession == null || Diagram == null)
				throw new InvalidOperationException(Messages.SerializedLibraryMismatchError);

			XmlTextReader xr = new XmlTextReader(new StringReader(strDiffgram));
			// External resolution is disabled while reading the serialized diffgram.
			xr.XmlResolver = null;
			ReadXml(xr);
		}

		#endregion

		#region Destructor
		/// <summary>
		/// Destructs the object.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Set first so that unregister calls made while disposing can dispose the host.
			_dispLocked = true;
			if (disposing)
			{
				if (_diagramSession != null)
					_diagramSession.RowsetSession.FlushRowsets();
				if (_currManagers != null)
				{
					foreach (ViewPositionSync cc in _currManagers)
						cc.Detach();
					_currManagers.Clear();
				}
				// The host is disposed now only if nothing is registered. Otherwise the last
				// unregister call does it.
				if (_dts.Count == 0 && _views.Count == 0)
					HostDispose();

				_notificationModeValidator = null;
			}
			base.Dispose (disposing);
		}
		private void HostDispose()
		{
		}
		#endregion
		#region IListSource implementation
		/// <summary>
		/// Gets a value indicating whether the collection
		/// is a list containing tables other than Tables.
		/// </summary>
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ContainsListCollection
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Returns an IList instance that can be bound to a data source.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetList()
		{
			// Reloads the schema first if a design-time schema change is pending, so binding sees
			// the current structure.
			SyncStamp();

			RefreshStructure();

			return _bindingList;
		}
		#endregion
		#region ISupportInitialize implementation
		/// <summary>
		/// Indicates the beginning of initialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginInit()
		{
			_componentInitializing = true;
		}

		/// <summary>
		/// Indicates the end of initialization.
		/// Reloads related data table sources.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndInit()
		{
			_componentInitializing = false;
			// Between here and the end of the loop, fill, update and schema load are refused for
			// web components, so table sources reload rows without triggering them.
			_disabledUntilInitialized = IsWebComponent;

			foreach (BaseDataTableSource rw in _dts)
			{
				if (rw != null)
					rw.ReloadRows();
			}
			_disabledUntilInitialized = false;
		}
		#endregion

		#region Events
		/// <summary>
		/// Fired before the data set fills with data.
		/// </summary>
		[LocalizedCategory("Fill")]
		[LocalizedDescription("C1DataSet.BeforeFill", "Fired before the data set fills with data.")]
		public event FillEventHandler BeforeFill;

		/// <summary>
		/// Fired after the data set is filled with data.
		/// </summary>
		[LocalizedCategory("Fill")]
		[LocalizedDescription("C1DataSet.AfterFill", "Fired after the data set is filled with data.")]
		public event FillEventHandler AfterFill;

		/// <summary>
		/// Fired when one of the data set data members changes current row position.
		/// </summary>
		[LocalizedCategory("Misc")]
		[LocalizedDescription("C1DataSet.PositionChanged", "Fired when one of the data set data members changes current row position.")]
		public event PositionChangeEventHandler PositionChanged;

		/// <summary>
		/// Fired when current row or field values in the current row have changed in one of the data members.
		/// </summary>
		[LocalizedDescription("C1DataSet.CurrentRowChanged", "Fired when current row or field values in the current row have changed in one of the data members.")]
		[LocalizedCategory("Misc")]
		public event CurrentRowChangedEventHandler CurrentRowChanged;

		/// <summary>
		/// Fired when an error occurs committing changes to the database.
		/// </summary>
		[LocalizedCategory("ErrorHandling")]
		[LocalizedDescription("C1DataSet.UpdateError", "Fired when an error occurs committing changes to the database.")]
		public event DataSetEventHandler UpdateError;

		/// <summary>
		/// Fired when an error occurs.
		/// </summary>
		[LocalizedDescription("C1DataSet.Error", "Fired when an error occurs.")]
		[LocalizedCategory("ErrorHandling")]
		public event DataSetEventHandler Error;

		internal void OnBeforeFill(ref FilterConditions filter, string[] tableViewNames)
		{
			if (BeforeFill != null)
			{
				FillEventArgs args = new FillEventArgs(this, filter, tableViewNames);
				BeforeFill(this, args);
			}
		}

		internal void OnAfterFill(FilterConditions filter, string[] tableViewNames)
		{
			if (AfterFill != null)
			{
				FillEventArgs args = new FillEventArgs(this, filter, tableViewNames);
				AfterFill(this, args);
			}
		}

		internal DataSetEventStatusEnum RaiseUpdateError(Exception ex)
		{
			if (UpdateError != null)
			{
				DataSetEventArgs args = new DataSetEventArgs(this, DataSetEventStatusEnum.ErrorsOccured, ex);
				UpdateError(this, args);
				return args.Status;
			}
			return DataSetEventStatusEnum.ErrorsOccured;
		}

		internal DataSetEventStatusEnum HandleError(DataSetEventStatusEnum status, Exception ex)
		{
			// At design time the designer must see the exception itself, so handlers and message
			// boxes are bypassed.
			if (InDesignMode)
				throw ex;

			// Without an entry assembly, for example when hosted from unmanaged code or in a
			// service, no message box is attempted and the error is always rethrown. An Error
			// handler can still change the status afterwards.
			if (Assembly.GetEntryAssembly() == null)
				status = DataSetEventStatusEnum.ErrorsOccured;

			if (Error != null)
			{
				DataSetEventArgs args = new DataSetEventArgs(this, status, ex);
				Error(this, args);
				ex = args.Error;
				status = args.Status;
			}

			// Skip and any other status fall through and return normally. Continue shows a message
			// and returns. ErrorsOccured always throws, using a generic exception when the handler
			// cleared the error.
			switch (status)
			{
				case DataSetEventStatusEnum.Continue:
					string msg = ex != null && !DbValueHelper.IsNullOrEmptyValue(ex.Message) ? ex.Message : Messages.ErrorsOccurredMessage;
					// ServiceNotification makes the box display even without an interactive
					// desktop owner window, which is why the owner is null.
					MessageBox.Show((IWin32Window)null, msg, Messages.ProductErrorTitle, MessageBoxButtons.OK,
						MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
					break;
				case DataSetEventStatusEnum.ErrorsOccured:
					if (ex == null)
						throw new C1DataException(Messages.ErrorsOccurredMessage);
					throw ex;
			}
			return status;
		}

		internal void NotifyPositionChanged(ViewPositionSync sync, int position)
		{
			// Recorded before the event is raised, so HasTableViewState is already true inside
			// handlers.
			MarkTableViewState(sync.GetTableName());
			if (PositionChanged != null)
			{
				PositionChangeEventArgs args = new PositionChangeEventArgs(position, sync.GetCurrencyManager(), sync.GetTableName());
				PositionChanged(sync.GetCurrencyManager(), args);
			}
			// Every position change is also reported as a current-row change for the same sync.
			CurrentRowChangedEventArgs rowArgs = CreateCurrentRowChangedArgs(true, ListChangedType.Reset, -1, sync);
			if (rowArgs != null)
				RaiseCurrentRowChanged(rowArgs, sync);
		}

		internal void RaiseCurrentRowChanged(CurrentRowChangedEventArgs args, ViewPositionSync sync)
		{
			if (CurrentRowChanged != null)
				CurrentRowChanged(this, args);

			if (args.ChangeType == RowChangedTypeEnum.CurrentRowChanged)
			{
				// A change of current row cascades to child syncs, depending on the parent, so
				// detail views report their new current row. The recursion follows the sync
				// hierarchy down.
				foreach (ViewPositionSync child in _currManagers)
				{
					if (child.GetParent() == sync)
					{
						CurrentRowChangedEventArgs childArgs = CreateCurrentRowChangedArgs(true, ListChangedType.Reset, -1, child);
						if (childArgs != null)
							RaiseCurrentRowChanged(childArgs, child);
					}
				}
			}
		}

		internal CurrentRowChangedEventArgs CreateCurrentRowChangedArgs(bool positionChanged, ListChangedType changeType, int index, ViewPositionSync sync)
		{
			if (sync == null)
				return null;

			InternalView view = sync.GetCurrencyManager().List as InternalView;
			// Stand-alone views and lists that are not InternalView raise no current-row events.
			if (view == null || view.isStandalone)
				return null;

			C1.Data.SchemaObjects.TableView tv = view.TableView;
			C1.Data.SchemaObjects.Table table = view.Table;
			string tableViewName = "";
			string tableName = "";
			if (tv != null)
			{
				tableViewName = tv.Name;
				tableName = tv.TableName;
			}
			else if (table != null)
				tableName = table.Name;

			return BaseDataSourceComponent.GetCurrentRowChangedEventArgs(positionChanged, changeType, index,
				sync.GetCurrencyManager(), tableName, tableViewName, sync.GetTableName());
		}

		internal void NotifyListChanged(InternalView view, ViewPositionSync sync, ListChangedType changeType, int index)
		{
			if (view == null || sync == null)
				return;
			// Events come only from the view this sync's currency manager is bound to, so other
			// views of the same table stay silent.
			if (view != sync.GetCurrencyManager().List)
				return;

			CurrentRowChangedEventArgs args = CreateCurrentRowChangedArgs(false, changeType, index, sync);
			if (args != null)
				RaiseCurrentRowChanged(args, sync);
		}
		#endregion

		#region Filling

		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		[LocalizedDescription("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill()
		{
			FilterConditions filter = new FilterConditions();
			Fill(filter, false);
		}
		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="recreate">Should new data table instances be created within data set.</param>
		[LocalizedDescription("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(bool recreate)
		{
			FilterConditions filter = new FilterConditions();
			Fill(filter, recreate);
		}
		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="filter">Filtering info to be applied when filling data set</param>
		/// <param name="recreate">Should new data table instances be created within data set.</param>
		[LocalizedDescription("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterCondition filter, bool recreate)
		{
			FilterConditions filters = new FilterConditions();
			filters.Add(filter);
			Fill(filters, recreate);
		}
		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="filters">Filtering filters to be applied when filling data set</param>
		/// <param name="recreate">Should new data table instances be created within data set.</param>
		[LocalizedDescription("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterConditions filters, bool recreate)
		{
			FillInternal(filters, recreate, true, null);
		}
		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="tableViewNames">Filtering tables` and views` names to be loaded</param>
		[LocalizedDescription("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(string[] tableViewNames)
		{
			FilterConditions filters = new FilterConditions();
			FillInternal(filters, false, true, tableViewNames);
		}
		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="filters"></param>
		/// <param name="tableViewNames">Filtering tables` and views` names to be loaded</param>
		[LocalizedDescription("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterConditions filters, string[] tableViewNames)
		{
			FillInternal(filters, false, true, tableViewNames);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillInternal(FilterConditions filter, bool recreate, bool fetchData, string[] tableViewNames)
		{
			if (_disabledUntilInitialized)
				throw new DisabledOperationException(null, null, null, OperationEnum.Fill, OperationEnum.Initialization);

			// Read before DetachDiagramSession, which would make Filled report false and lose the
			// previous state.
			bool bWasFilled = !Filled;

			// With recreate, the session goes back to the pool first, so FilledWithSchema turns
			// false and a fresh session and table instances are created below.
			if (recreate)
				DetachDiagramSession();

			bool bWasNotPreviosuslyFilled = !FilledWithSchema;
			// Generic creation of diagram manager object
			if(bWasNotPreviosuslyFilled)
				RefreshDiagramSession();

			if(_diagramSession == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			int licExp;
			if(_waAppInfoEnabled)
			{
				if (fetchData)
				{
					licExp = s_offlineFillTry;
					// The stamp is set to -1 once read, so the delay check runs only on the first
					// fetching fill in the process; later fills skip it.
					s_offlineFillTry = -1;
					if (licExp != -1)
					{
						// TickCount is in milliseconds, so 10000 requires 10 seconds between the
						// first evaluation fill and this one. A stamp of 0 means the
						// WAppInfoEnabled setter never recorded a start.
						if (licExp == 0 || System.Environment.TickCount - licExp < 10000)
							throw new LicenseException(GetType(), this, Messages.EvaluationModeDelayError);
					}

					// 1800000 ms is 30 minutes from the stamp taken in the WAppInfoEnabled setter.
					// Once expired, the stamp is pinned at -1, so every later fill also fails
					// until the process restarts.
					if (s_offlineExpires == -1 || s_offlineExpires == 0 || System.Environment.TickCount - s_offlineExpires > 1800000)
					{
						s_offlineExpires = -1;
						throw new LicenseException(GetType(), this, Messages.EvaluationModeTimeLimitError);
					}
				}
			}

			string[] allViewNames = null;
			if (fetchData)
			{
				// Asked once before BeforeFill so handlers see the resolved views, and asked again
				// after, because a handler may change state that affects which views are
				// unrestricted. AfterFill receives the second list.
				allViewNames = _diagramSession.ResolveViewNames(tableViewNames);
				OnBeforeFill(ref filter, allViewNames);
				allViewNames = _diagramSession.ResolveViewNames(tableViewNames);
			}

			// Kept as passed through BeforeFill, which takes it by ref, so any filter a handler
			// substitutes is the one stored and used.
			_storageFilter = filter;

			// FilledWithSchema is read again here instead of reusing bWasNotPreviosuslyFilled,
			// because RefreshDiagramSession has just replaced the session.
			_diagramSession.Fill(filter, 
				!FilledWithSchema, fetchData, null, tableViewNames, _dynaConns,
				null);

			// Table sources are attached only when a new session was built. Otherwise they still
			// point at the rows of the existing session.
			if (bWasNotPreviosuslyFilled)
				AttachDataTableSources();

			if (fetchData)
				OnAfterFill(filter, allViewNames);

			RefreshDataViews(recreate);

			// bWasFilled holds the negation of Filled, so it is true when this call is the first
			// to load data.
			if (recreate || bWasFilled)
			{
				// A nonzero _internalChange means this fill was reached from inside another
				// binding-context pass. Rebuilding currency managers here would recurse into
				// OnBindingContextChanged.
				if (_internalChange == 0)
				{
					// Raised before BindingContext is read, because reading it can fire
					// BindingContextChanged back into this object.
					_internalChange++;
					try
					{
						System.Windows.Forms.BindingContext context = BindingContext;
						// Stored so that the next OnBindingContextChanged sees no change and skips
						// a second rebuild.
						_formBindingContext = context;
						if (context != null)
						{
							if (_currManagers != null)
							{
								foreach (ViewPositionSync sync in _currManagers)
									sync.Detach();
								_currManagers.Clear();
							}
							CreateCurrencyManagers(context, null, "", null);
						}
					}
					finally
					{
						_internalChange--;
					}
				}
				// Bound currency managers are refreshed after a recreate or a first data load,
				// even when a binding-context pass is already running and no new managers were
				// built.
				RefreshCurrencyManagers();
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RefreshCurrencyManagers()
		{
			if (_currManagers != null)
			{
				for (int i = 0; i < _currManagers.Count; i++)
				{
					ViewPositionSync cm = _currManagers[i] as ViewPositionSync;
					if (cm != null)
					{
						InternalView ds = cm.GetCurrencyManager().List as InternalView;
						if (ds != null)
							ds.Rebind();

						cm.GetCurrencyManager().Refresh();
						if (ds != null)
							ds.FireChangeNotification(ListChangedType.Reset, -1);
					}
				}
			}
		}

		internal void RefreshAllViews()
		{
			RefreshDataViews(false);
		}
		internal void RefreshDataViews(bool recreateViews)
		{
			foreach (C1DataView t in _views)
			{
				if(t.IntView == null || recreateViews)
					t.RefreshView(true, true);
			}

			_diagramSession.RowsetSession.RefreshAll();
		}

		/// <summary>
		/// Clears data from data set.
		/// </summary>
		[LocalizedDescription("C1DataSet.Clear", "Removes all rows from all data set tables.")]
		public void Clear()
		{
			if(!FilledWithSchema) return;
			_diagramSession.Clear(null);
			RefreshAllViews();
		}
		/// <summary>
		/// Clears data from data set.
		/// </summary>
		public void Clear(string[] tableViewNames)
		{
			if(!FilledWithSchema) return;
			_diagramSession.Clear(tableViewNames);
			RefreshAllViews();
		}

		/// <summary>
		/// Stops asynchronous fetch in progress, if any.
		/// </summary>
		[LocalizedDescription("C1DataSet.StopAsyncFetch", "For DataAccessMode = VirtualAutomatic, stops background fetch, if it is in progress.")]
		public void StopAsyncFetch(string tableViewName)
		{
			C1.Data.SchemaObjects.Diagram d = Diagram;
			if (d == null)
				return;

			bool found = false;
			foreach (C1.Data.SchemaObjects.TableView dv in d.TableViews)
			{
				if (tableViewName != null &&
					tableViewName.Length != 0)
				{
					if (dv.Name != tableViewName)
						continue;
					found = true;
				}

				// Without a name, background fetch stops on every table view. With a name that
				// matches nothing, an ArgumentException is thrown after the loop.
				RowsetBase frs = _diagramSession.FindViewRowset(dv);
				if (frs.GetSegments() != null)
					frs.GetSegments().StopBackgroundWork();
			}
			if (tableViewName != null && tableViewName.Length != 0 && !found)
				throw new ArgumentException();
		}


		/// <summary>
		/// Updates changed rows to their original sources.
		/// </summary>
		[LocalizedDescription("C1DataSet.Update", "Updates (commits) changed rows to the database.")]
		public void Update()
		{
			this.Update(null);
		}
		/// <summary>
		/// Updates changed rows to their original sources.
		/// </summary>
		/// <param name="tableNames"></param>
		[LocalizedDescription("C1DataSet.Update", "Updates (commits) changed rows to the database.")]
		public virtual void Update(string[] tableNames)
		{
			if (_disabledUntilInitialized)
				throw new DisabledOperationException(null, null, null, OperationEnum.Update, OperationEnum.Initialization);

			if(!FilledWithSchema)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			string msg = "";
			// A data set produced by GetChanges holds only the changed rows. It is written as a
			// whole through a remote service when a data library is set, and through a local
			// update set otherwise, bypassing the retry loop and the UpdateError event.
			if (_createdByGetChanges)
			{
				// A changes-only data set must be updated in full, so a table subset is refused.
				if (tableNames != null)
					throw new InvalidOperationException(Messages.UpdateWithoutParametersError);

				// UpdateStart and UpdateEnd, ConnectionsEnter and ConnectionsExit are nested
				// try/finally pairs, so each is released even when the update throws.
				_diagramSession.RowsetSession.LockSession();
				try
				{
					_schemaDefComp.Schema.InitializeConnections();
					try
					{
						// Records the session being updated so that code reached through the
						// remote or local update can find it.
						_updSession = _diagramSession;
						RemoteDataService ds = null;
						if (_libraryName.Length != 0)
							ds = RemoteDataService;

						if (ds != null)
							ds.Update(this, _dynaConns, true);
						else
						{
							TableUpdateSet aj = new TableUpdateSet(_diagramSession);
							try
							{
								aj.ApplyUpdates(_dynaConns, ref msg, true);
							}
							finally
							{
								// Updaters are reset even after a failure so that the next update
								// starts from a clean state.
								aj.ResetUpdaters();
							}
						}
					}
					finally
					{
						_schemaDefComp.Schema.ResetConnections();
					}
				}
				finally
				{
					_diagramSession.RowsetSession.UnlockSession();
				}
				return;
			}
			System.Exception ex;

			DataSetEventStatusEnum eventStatus = DataSetEventStatusEnum.Continue;
			ex = null;
			// Retries the update for as long as UpdateError handlers return Continue. With no
			// handler, RaiseUpdateError returns ErrorsOccured, so a failure ends the loop at once
			// and throws below.
			while (eventStatus == DataSetEventStatusEnum.Continue)
			{
				msg = "";
				ex = null;
				try
				{
					// A false return with no exception is also a failure. In that case ex stays
					// null and only msg carries the reason.
					if (_diagramSession.SubmitChanges(ref msg, tableNames, _dynaConns))
						break;
				}
				catch (System.Exception exDb)
				{
					msg = exDb.Message;
					ex = exDb;
				}
				eventStatus = RaiseUpdateError(ex);
			}

			// A status of Skip leaves the loop without throwing, so failed changes are silently
			// kept pending.
			if (eventStatus == DataSetEventStatusEnum.ErrorsOccured)
			{
				throw new OperationFailureException(msg.Length == 0 ? Messages.UpdateFailedMessage : msg, ex,
					OperationEnum.Update);
			}
		}

		/// <summary>
		/// Gets a data set with changes made to it since the data set was filled. Only Simple tables are considered, Composite tables
		/// and table views produce empty ones. If no changes were made, null is returned.
		/// </summary>
		/// <returns>The DataSet object with changes.</returns>
		[LocalizedDescription("C1DataSet.GetChanges", "Gets a copy of the data set containing all changes to simple tables made to it since it was last filled, or since AcceptChanges was called. Composite tables and table views are empty in the resulting data set.")]
		public C1DataSet GetChanges()
		{
			return this.GetChanges(null, DataRowStateEnum.Added | DataRowStateEnum.Deleted | DataRowStateEnum.Modified);
		}
		/// <summary>
		/// Gets a data set with changes made to it since the data set was filled or changes last accepted or rejected.
		/// Only Simple tables are affected, Composite tables and table views produce empty ones. If no changes were made, null is returned.
		/// </summary>
		/// <param name="tableNames">Indicates what tables must be included in returned copy.</param>
		/// <param name="rowStates">Specifies row states to filter resulting copy by.</param>
		/// <returns>The DataSet object with changes.</returns>
		[LocalizedDescription("C1DataSet.GetChanges", "Gets a copy of the data set containing all changes to simple tables made to it since it was last filled, or since AcceptChanges was called. Composite tables and table views are empty in the resulting data set.")]
		public C1DataSet GetChanges(string[] tableNames, DataRowStateEnum rowStates)
		{
			if(_diagramSession == null) throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			// Capture DataRows with simple DataTables
			System.Data.DataSet first = _diagramSession.GetChangedTables(tableNames, rowStates, null);
			// Null when nothing matches the requested row states. Callers must check for it.
			if(first == null)
				return null;
			// Filter out join fields which was automatically added to simple DataTables
			_diagramSession.FilterOutJoinFields(first);

			// Clone view schema def
			C1DataSet ret = new C1DataSet(null, Messages.ValidationToken);
			// Marks the copy so that Update sends it as a whole and WriteXml records the flag.
			ret._createdByGetChanges = true;
			ret._libraryName = _libraryName;
			ret._schemaClassName = _schemaClassName;
			ret._xmlSchema = _xmlSchema;
			// Schema components are shared by reference with the source. The copy gets its own
			// session built on the same diagram, bound to the changes-only storage.
			ret._schemaDefComp = _schemaDefComp;
			ret._schemaDefAttr = _schemaDefAttr;
			C1.Data.InternalImpl.DiagramSession same = new C1.Data.InternalImpl.DiagramSession(ret, 
				_schemaDefComp, Diagram);
			ret.DiagramSession = same;
			same.MergeData(first);
			return ret;
		}

		/// <summary>
		/// Merges the given data set into this data set.
		/// </summary>
		/// <param name="dataSet">The data set to merge into this data set.</param>
		[LocalizedDescription("C1DataSet.Merge", "Merges the parameter data set containing only simple table data into this (caller) data set.")]
		public void Merge(C1DataSet dataSet)
		{
			if (_diagramSession == null)
				RefreshStructure();
			if (_diagramSession == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			if (dataSet.DiagramSession == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			// The parameter is expected to come from GetChanges, which binds only exposed storage.
			// Rows in its internal data set mean a full data set was passed, and that is refused.
			foreach (System.Data.DataTable t in dataSet.DiagramSession.InternalDataSet.Tables)
			{
				if (t.Rows.Count != 0)
					throw new InvalidOperationException(Messages.MergeParameterRowsError);
			}

			// A copy is merged so that the source data set is left untouched. The copy is disposed
			// as soon as the merge ends, successful or not.
			System.Data.DataSet ds = dataSet.DiagramSession.ExposedDataSet.Copy();

			_diagramSession.RowsetSession.LockSession();
			try
			{
				try
				{
					_diagramSession.MergeData(ds);
				}
				finally
				{
					ds.Dispose();
				}
				// Rowset objects are rebuilt from storage after the merge and before views are
				// refreshed, so views read the merged rows.
				_diagramSession.RowsetSession.RestoreObjectsFromStorage(false);
				RefreshAllViews();
			}
			finally
			{
				_diagramSession.RowsetSession.UnlockSession();
			}
		}

		/// <summary>
		/// Accepts changes in all tables.
		/// </summary>
		[LocalizedDescription("C1DataSet.AcceptChanges", "Commits all the changes made to the data set since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void AcceptChanges()
		{
			if(_diagramSession == null) throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			_diagramSession.RowsetSession.AcceptChanges();
			_schemaDefComp.AcceptChanges(_diagramSession, _xmlSchema, null, null, null);
		}
		/// <summary>
		/// Rejects changes in all tables.
		/// </summary>
		[LocalizedDescription("C1DataSet.RejectChanges", "Rolls back all changes made to the data set since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void RejectChanges()
		{
			if(_diagramSession == null) throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			_diagramSession.RowsetSession.RejectChanges();
			_schemaDefComp.RejectChanges(_diagramSession, _xmlSchema, null, null, null);
		}
		/// <summary>
		/// Gets whether there are pending changes in this component.
		/// </summary>
		/// <returns>True if there are any pending changes, false otherwise.</returns>
		[LocalizedDescription("C1DataSet.HasChanges", "Gets a value indicating whether the data set has changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges()
		{
			if(_diagramSession == null)
				return false;
			return _diagramSession.ExposedDataSet.HasChanges();
		}
		/// <summary>
		/// Gets whether there are pending changes of specified kind in this component.
		/// </summary>
		/// <param name="rowState">One or more of the Enum values.</param>
		/// <returns>True if there are any pending changes of specified kind, false otherwise.</returns>
		[LocalizedDescription("C1DataSet.HasChanges", "Gets a value indicating whether the data set has changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges(DataRowStateEnum rowState)
		{
			if(_diagramSession == null)
				return false;
			return _diagramSession.ExposedDataSet.HasChanges(DataRowEnumConverter.DataRowStateFromEnum(rowState));
		}

		/// <summary>
		/// Starts execution mode affecting actions invoked while handling another action.
		/// </summary>
		[LocalizedDescription("C1DataSet.PushExecutionMode", "Sets the execution mode affecting actions invoked while handling another action.")]
		public void PushExecutionMode(ExecutionModeEnum mode)
		{
			if(_diagramSession == null) throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			ExecutionModeKind ss;
			switch (mode)
			{
				case ExecutionModeEnum.Immediate:
					ss = ExecutionModeKind.Immediate;
					break;
				// Every mode other than Immediate maps to Deferred.
				default:
					ss = ExecutionModeKind.Deferred;
					break;
			}
			_diagramSession.RowsetSession.PushExecutionMode(ss);
		}

		/// <summary>
		/// Restores previous execution mode affecting actions invoked while handling another action.
		/// </summary>
		[LocalizedDescription("C1DataSet.PopExecutionMode", "Restore the execution mode affecting actions invoked while handling another action.")]
		public void PopExecutionMode()
		{
			// Must pair with an earlier PushExecutionMode. A data set without a session is not
			// checked here.
			_diagramSession.RowsetSession.PopExecutionMode();
		}

		/// <summary>
		/// Writes the current contents of the data set as XML to a file.
		/// </summary>
		[LocalizedDescription("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(string fileName)
		{
			// A null encoding makes the writer default to UTF-8. Close runs even when writing
			// fails, so the file is released.
			XmlTextWriter xw = new XmlTextWriter(fileName, null);
			try
			{
				xw.Formatting = System.Xml.Formatting.Indented;
				WriteXml(xw);
			}
			finally
			{
				xw.Close();
			}
		}
		/// <summary>
		/// Writes the current contents of the caller data set as XML using the specified System.IO.Stream.
		/// </summary>
		[LocalizedDescription("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(Stream stream)
		{
			XmlTextWriter xw = new XmlTextWriter(stream, null);
			xw.Formatting = System.Xml.Formatting.Indented;
			WriteXml(xw);
			// Flushed and not closed, so the caller's stream stays open.
			xw.Flush();
		}
		/// <summary>
		/// Writes the current contents of the caller data set as XML using the specified XmlTextWriter.
		/// </summary>
		[LocalizedDescription("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(XmlTextWriter writer)
		{
			if (_diagramSession == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			writer.WriteStartDocument();
			writer.WriteStartElement(Messages.DataSetTypeName);

			System.Data.DataSet d;

			d = new System.Data.DataSet();
			d.Locale = CultureInfo.InvariantCulture;
			// Flags go into a separate schema document as extended properties. An empty string
			// stands for false so that ReadXml can test the value length.
			d.ExtendedProperties.Add("EnforceConstraints", _diagramSession.ExposedDataSet.EnforceConstraints ? "true" : "");
			d.ExtendedProperties.Add("CreatedByGetChanges", _createdByGetChanges ? "true" : "");
			d.ExtendedProperties.Add("DynamicConnections", new SerializableConnections(_dynaConns).ToXml());
			for (int i = 0; i < _diagramSession.ExposedDataSet.Tables.Count; i++)
			{
				System.Data.DataTable dt = _diagramSession.ExposedDataSet.Tables[i];
				// The table index in the key keeps each name unique. Only the table name is read
				// back.
				if (dt.Columns.Contains("_C1Data_MarkColumn"))
					d.ExtendedProperties.Add("TableWithMarkColumn_"+i.ToString(CultureInfo.InvariantCulture),
						dt.TableName);
			}

			// Written once for the flags and once more for the user properties, so ReadXml can
			// tell them apart by position.
			d.WriteXmlSchema(writer);
		
			d = new System.Data.DataSet();
			d.Locale = CultureInfo.InvariantCulture;
			IDictionaryEnumerator ie = _ecExtendedProperties.GetEnumerator();
			while (ie.MoveNext())
				d.ExtendedProperties.Add(ie.Key, ie.Value);

			d.WriteXmlSchema(writer);

			// The exposed diffgram must come before the internal one, because ReadXml reads them
			// in that order.
			_diagramSession.ExposedDataSet.WriteXml(writer, XmlWriteMode.DiffGram);
			_diagramSession.InternalDataSet.WriteXml(writer, XmlWriteMode.DiffGram);

			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Reads XML schema and data into the caller data set from a file.
		/// </summary>
		[LocalizedDescription("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(string fileName)
		{
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			try
			{
				ReadXml(stream);
			}
			finally
			{
				stream.Close();
			}
		}
		/// <summary>
		/// Reads XML schema and data into the data set using the specified System.IO.Stream.
		/// </summary>
		[LocalizedDescription("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(Stream stream)
		{
			XmlTextReader xr = new XmlTextReader(stream);
			// Clearing the resolver keeps external entities and DTDs in the input from being
			// fetched.
			xr.XmlResolver = null;
			ReadXml(xr);
		}

		/// <summary>
		/// Reads XML schema and data into the data set using the specified XmlReader.
		/// </summary>
		[LocalizedDescription("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(XmlReader reader)
		{
			if (_diagramSession == null)
				RefreshStructure();
			if (_diagramSession == null || _schemaDefComp == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			// Existing rows are removed before reading, so ReadXml replaces the contents instead
			// of merging them.
			_diagramSession.Clear(null);

			// Constraints are switched off while the two diffgrams load in turn, since exposed
			// rows can refer to internal rows not yet read. The original settings are put back in
			// finally. The exposed setting may instead take the value stored in the file.
			bool enf = _diagramSession.ExposedDataSet.EnforceConstraints;
			bool ynf = _diagramSession.InternalDataSet.EnforceConstraints;
			_diagramSession.ExposedDataSet.EnforceConstraints = false;
			_diagramSession.InternalDataSet.EnforceConstraints = false;
			try
			{
				// The layout read here mirrors WriteXml: a root element, a first schema whose root
				// attributes carry the flags, a second schema carrying user properties, then the
				// exposed and the internal diffgram. Any change to one method must be matched in
				// the other.
				reader.MoveToContent();
				reader.ReadStartElement();

				System.Data.DataSet d = new System.Data.DataSet();
				d.Locale = CultureInfo.InvariantCulture;
				// Enters the first schema element and skips to the element whose attributes hold
				// the extended properties.
				reader.ReadStartElement();
				while(reader.NodeType != XmlNodeType.Element)
					reader.Read();
				int nA = reader.AttributeCount;
				System.Data.DataTable dt;
				for (int i = 0; i < nA; i++)
				{
					reader.MoveToAttribute(i);
					// DataSet.WriteXmlSchema writes extended properties as attributes with the
					// msprop prefix. An empty value means false, matching the "true" or "" values
					// written by WriteXml.
					if(reader.Name == "msprop:CreatedByGetChanges")
						_createdByGetChanges = reader.Value.Length != 0;
					else if(reader.Name == "msprop:EnforceConstraints")
						enf = reader.Value.Length != 0;
					else if (reader.Name == "msprop:DynamicConnections")
						_dynaConns = SerializableConnections.FromXml(reader.Value, _schemaDefComp.Schema);
					else if (reader.Name.StartsWith("msprop:TableWithMarkColumn_"))
					{
						dt = _diagramSession.ExposedDataSet.Tables[reader.Value];
						// Mark columns are added back before the diffgrams are read, so saved
						// values in those columns have somewhere to go.
						if (dt != null && !dt.Columns.Contains("_C1Data_MarkColumn"))
							dt.Columns.Add("_C1Data_MarkColumn", typeof(int));
					}
				}
				// Skips the rest of the current element and then leaves the first schema.
				reader.Skip();
				reader.ReadEndElement();

				d = new System.Data.DataSet();
				d.Locale = CultureInfo.InvariantCulture;
				d.ReadXmlSchema(reader);

				IDictionaryEnumerator ie = d.ExtendedProperties.GetEnumerator();
				while (ie.MoveNext())
					_ecExtendedProperties[ie.Key] = ie.Value;

				_diagramSession.ExposedDataSet.ReadXml(reader, XmlReadMode.DiffGram);
				_diagramSession.InternalDataSet.ReadXml(reader, XmlReadMode.DiffGram);
				reader.Close();

				_diagramSession.RowsetSession.RestoreObjectsFromStorage(true);
				// Marked as filled with data even when the file held no rows, so no automatic fill
				// later overwrites what was loaded.
				_diagramSession.FilledWithData = true;

				RefreshAllViews();
			}
			finally
			{
				// Restore properties in case of exception
				_diagramSession.ExposedDataSet.EnforceConstraints = enf;
				_diagramSession.InternalDataSet.EnforceConstraints = ynf;
			}
		}

		/// <summary>
		/// Creates and fills with data an ADO.NET data set consisting of this data set's table views.
		/// </summary>
		/// <returns>Created data set.</returns>
		[LocalizedDescription("C1DataSet.GetExportDataSet", "Creates and fills with data an ADO.NET data set consisting of this data set's table views.")]
		public System.Data.DataSet GetExportDataSet()
		{
			return GetExportDataSet(false);
		}
		/// <summary>
		/// Creates and fills with data an ADO.NET data set consisting of this data set's table views.
		/// </summary>
		/// <param name="schemaOnly">Indicates whether no data is to be exported.</param>
		/// <returns>Created data set.</returns>
		[LocalizedDescription("C1DataSet.GetExportDataSet", "Creates and fills with data an ADO.NET data set consisting of this data set's table views.")]
		public System.Data.DataSet GetExportDataSet(bool schemaOnly)
		{
			// Outside design mode, exporting fills the data set first if it has no data yet. At
			// design time only the schema is used.
			if (!(InDesignMode)) 
			{
				if (_diagramSession == null || !_diagramSession.FilledWithData)
					Fill();
			}
			C1.Data.SchemaObjects.Schema sch = Schema;
			if(sch == null) throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			if(_xmlSchema.Length == 0) throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			C1.Data.SchemaObjects.DataSetDef dsv = sch.DataSetDefs[_xmlSchema];
			if(dsv == null) throw new InvalidOperationException(Messages.ClosedObjectOperationError);

			System.Data.DataSet ds = new System.Data.DataSet(_xmlSchema);
			ds.Locale = _locale;
			// Create tables
			foreach(C1.Data.SchemaObjects.TableView dv in dsv.TableViews)
			{
				System.Data.DataTable dt = ds.Tables.Add(dv.Name);
				foreach(C1.Data.SchemaObjects.TableViewField fv in dv.Fields)
				{
					dt.Columns.Add(fv.Name, fv.Type);
				}
			}
			// Create relations
			foreach(C1.Data.SchemaObjects.ViewRelation vr in dsv.ViewRelations)
			{
				C1.Data.SchemaObjects.SimpleRelation sr = vr.Relation as C1.Data.SchemaObjects.SimpleRelation;
				if(vr.Relation is C1.Data.SchemaObjects.CompositeRelation)
					sr = (vr.Relation as C1.Data.SchemaObjects.CompositeRelation).SimpleRelation;
				if(sr == null) continue;
				C1.Data.SchemaObjects.TableView dvp = vr.Parent, dvc = vr.Child;
				if(dvp == null || dvc == null) continue;

				// When the relation is defined from the child table's side, the parent and child
				// join fields are swapped so the columns line up with the view direction.
				bool reverseFields = (vr.Relation != null) && (vr.Relation.Parent == vr.Child.Table);
				ArrayList arc = new ArrayList();
				ArrayList arp = new ArrayList();
				foreach(C1.Data.SchemaObjects.JoinCondition fj in sr.Joins)
				{
					C1.Data.SchemaObjects.TableField ft1 = reverseFields ? fj.ChildField : fj.ParentField;
					C1.Data.SchemaObjects.TableField ft2 = reverseFields ? fj.ParentField : fj.ChildField;
					if(ft1 == null || ft2 == null) continue;
					C1.Data.SchemaObjects.TableViewField fv1 = null, fv2 = null;
					foreach(C1.Data.SchemaObjects.TableViewField fv in dvp.Fields)
					{
						C1.Data.SchemaObjects.TableField ft = fv.TableField;
						// A composite field is followed to its underlying table field so it can
						// match the join field.
						if(ft is C1.Data.SchemaObjects.CompositeTableField)
							ft = (ft as C1.Data.SchemaObjects.CompositeTableField).TableViewField.TableField;
						if(ft == ft1)
						{
							fv1 = fv;
							break;
						}
					}
					foreach(C1.Data.SchemaObjects.TableViewField fv in dvc.Fields)
					{
						C1.Data.SchemaObjects.TableField ft = fv.TableField;
						if(ft is C1.Data.SchemaObjects.CompositeTableField)
							ft = (ft as C1.Data.SchemaObjects.CompositeTableField).TableViewField.TableField;
						if(ft == ft2)
						{
							fv2 = fv;
							break;
						}
					}

					// If any join field has no column in either view, the whole relation is
					// dropped, not created with a partial key.
					if(fv1 == null || fv2 == null)
					{
						arc.Clear();
						break;
					}
					arp.Add(ds.Tables[dvp.Name].Columns[fv1.Name]);
					arc.Add(ds.Tables[dvc.Name].Columns[fv2.Name]);
				}
				if(arc.Count == 0) continue;

				// The relation is created without constraints, so exported rows need not satisfy
				// it.
				ds.Relations.Add(vr.Name,
					arp.ToArray(typeof(System.Data.DataColumn)) as System.Data.DataColumn[],
					arc.ToArray(typeof(System.Data.DataColumn)) as System.Data.DataColumn[],
					false);
			}
			
			if (!schemaOnly) 
			{
				// Fill with data
				foreach(C1.Data.SchemaObjects.TableView dv in dsv.TableViews)
				{
					C1DataTable dtc = this.TableViews[dv.Name];
					System.Data.DataTable dtd = ds.Tables[dv.Name];
					foreach(C1DataRow dr in dtc.Rows)
					{
						System.Data.DataRow adr = dtd.Rows.Add(dr.ItemArray);
						// Rows are accepted so the export shows them as unchanged.
						adr.AcceptChanges();
					}
				}
			}
			return ds;
		}

		/// <exclude/>
		public void StorageChangeBegin()
		{
			if (_diagramSession == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			// Only one storage change may be open at a time. Begin and End must be paired, and the
			// methods in between require an open change.
			if (_transContainer != null)
				throw new InvalidOperationException(Messages.StorageChangeBeginRepeatError);
			_transContainer = new DiagramSessionLoader(_diagramSession);
		}
		/// <exclude/>
		public void StorageChanged()
		{
			StorageChanged(true);
		}
		/// <exclude/>
		public void StorageChanged(bool clearTableViews)
		{
			if (_transContainer == null)
				throw new InvalidOperationException(Messages.StorageChangeBeginMissingError);
			_transContainer.BeginRestore(clearTableViews);
		}
		/// <exclude/>
		public System.Collections.ArrayList GetDefaultTableViewRows(string tableViewName)
		{
			if (_transContainer == null)
				throw new InvalidOperationException(Messages.StorageChangeBeginMissingError);
			return _transContainer.GetViewRows(tableViewName);
		}
		/// <exclude/>
		public void SetTableViewRows(string tableViewName, ICollection tableRows, string fillSort)
		{
			if (_transContainer == null)
				throw new InvalidOperationException(Messages.StorageChangeBeginMissingError);
			_transContainer.AddRowsToView(tableViewName, tableRows, fillSort);
		}
		/// <exclude/>
		public void StorageChangeEnd()
		{
			if (_transContainer == null)
				throw new InvalidOperationException(Messages.StorageChangeBeginMissingError);
			_transContainer.CompleteRestore();
			// Cleared after Finish, so a failed Finish leaves the change open and a new Begin is
			// refused.
			_transContainer = null;
		}
		#endregion

		#region Diagram session and schema handling
		/// <summary>
		/// Releases the diagram session used by the data set.
		/// </summary>
		protected internal void DetachDiagramSession()
		{
			if (_diagramSession == null)
				return;
			// The session goes back to the schema's pool for reuse. The back-reference is cleared
			// so the pooled session no longer points at this data set.
			if (_schemaDefComp != null)
				_schemaDefComp.ObjectPool.ReturnDiagramSessionToPool(_diagramSession);
			_diagramSession.DataSet = null;
			_diagramSession = null;
		}

		/// <summary>
		/// Loads the schema and fills the data set if it is not filled yet.
		/// </summary>
		protected internal virtual void RefreshStructure()
		{
			EnsureSchemaLoaded();
			// The counter is raised so that binding-context events fired while filling are
			// ignored.
			_internalChange++;
			try
			{
				AutoFillIfNeeded(false);
			}
			finally
			{
				_internalChange--;
			}
		}

		/// <summary>
		/// Creates the diagram session for the current data set definition.
		/// </summary>
		protected virtual C1.Data.InternalImpl.DiagramSession GetOrCreateDiagramSession()
		{
			C1.Data.SchemaObjects.DataSetDef def = _schemaDefComp.Schema.DataSetDefs[_xmlSchema];
			return new C1.Data.InternalImpl.DiagramSession(this, _schemaDefComp, def);
		}

		/// <summary>
		/// Returns a cached schema container for the given schema class, if any.
		/// </summary>
		protected virtual object GetSchemaContainer(Type schemaClass)
		{
			return null;
		}

		/// <summary>
		/// Stores a schema container; returns true if it was stored.
		/// </summary>
		protected virtual bool SaveSchemaContainer(object schemaContainer)
		{
			return false;
		}

		/// <summary>
		/// Gets whether the data of the given table view is kept in memory.
		/// </summary>
		protected internal virtual bool IsMemoryResident(C1.Data.SchemaObjects.TableView tableView)
		{
			return false;
		}

		/// <summary>
		/// Replaces the schema used by the data set.
		/// </summary>
		protected void SetSchema(C1.Data.SchemaObjects.Schema schema)
		{
			if (_schemaDefComp == null)
				return;
			if (_schemaDefComp.Schema == schema)
				return;
			// Replacing the schema invalidates the current session, which is then released.
			_schemaDefComp.SetSchema(schema);
			DetachDiagramSession();
		}

		internal void AutoFillIfNeeded(bool reportErrors)
		{
			// Design mode and the window between EndInit and the reload of table sources never
			// trigger an automatic fill.
			if (FilledWithSchema || InDesignMode || _disabledUntilInitialized)
				return;
			if (_schemaDefComp == null)
				EnsureSchemaLoaded();
			if (_schemaDefComp == null)
				return;

			FilterConditions filter = new FilterConditions();
			try
			{
				// recreate is true so the first automatic fill builds a new session. Whether it
				// also fetches rows follows FillOnRequest, and a data set built by the
				// deserialization constructor has that set to false.
				FillInternal(filter, true, _originalFillOnRequest, null);
				_autoFillFailed = false;
			}
			catch (Exception ex)
			{
				// Error policy for automatic fills. With reportErrors the error is rethrown from
				// HandleError. Otherwise the first failure is shown through the Continue path, and
				// repeats after a remembered failure are skipped so the same message does not pop
				// up on every binding request.
				DataSetEventStatusEnum status = DataSetEventStatusEnum.Continue;
				if (reportErrors)
					status = DataSetEventStatusEnum.ErrorsOccured;
				else if (_autoFillFailed)
					status = DataSetEventStatusEnum.Skip;
				status = HandleError(status, ex);
				// The failure is remembered only after the Continue path returns. Skip, or a
				// handler change to another status, leaves the flag unchanged.
				if (!reportErrors && status == DataSetEventStatusEnum.Continue)
					_autoFillFailed = true;
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateFilled()
		{
			if (_diagramSession != null)
				_diagramSession.FilledWithData = true;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RefreshDiagramSession()
		{
			DetachDiagramSession();
			EnsureSchemaLoaded();
			if (_schemaDefComp == null)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			if (_schemaDefComp.Schema.DataSetDefs.IndexOf(_xmlSchema) == -1)
				throw new InvalidOperationException(Messages.ClosedObjectOperationError);
			_diagramSession = GetOrCreateDiagramSession();
		}

		internal void RegisterTableSource(BaseDataTableSource source)
		{
			// Registering twice has no effect. The same holds for views.
			if (_dts.IndexOf(source) == -1)
				_dts.Add(source);
		}

		internal void UnregisterTableSource(BaseDataTableSource source)
		{
			if (_dts.IndexOf(source) != -1)
				_dts.Remove(source);
			// Disposal of the host waits until the data set is disposed and its last table source
			// and view have unregistered.
			if (_dispLocked && _dts.Count == 0 && _views.Count == 0)
				HostDispose();
		}

		internal void RegisterView(C1DataView view)
		{
			if (_views.IndexOf(view) == -1)
				_views.Add(view);
		}

		internal void UnregisterView(C1DataView view)
		{
			if (_views.IndexOf(view) != -1)
				_views.Remove(view);
			if (_dispLocked && _dts.Count == 0 && _views.Count == 0)
				HostDispose();
		}

		internal C1DataView FindDefaultView(C1.Data.SchemaObjects.TableView tableView)
		{
			if (tableView == null)
				return null;
			foreach (C1DataView view in _views)
			{
				if (view.IsDefault && view.TableView == tableView)
					return view;
			}
			return null;
		}

		internal C1DataView FindDefaultViewByName(string tableViewName)
		{
			// A blank or whitespace name never matches.
			if (tableViewName == null || tableViewName.Trim().Length == 0)
				return null;
			foreach (C1DataView view in _views)
			{
				// Name matching is case-insensitive with invariant rules.
				if (view.IsDefault && string.Compare(view.TableViewName, tableViewName, true, CultureInfo.InvariantCulture) == 0)
					return view;
			}
			return null;
		}

		internal C1DataTable GetDataTable(string tableViewName)
		{
			if (!FilledWithSchema)
				RefreshDiagramSession();
			C1.Data.SchemaObjects.TableView tv = FindTableView(tableViewName);
			if (tv == null)
				return null;
			RowsetBase rowset = _diagramSession.FindViewRowset(tv);
			C1DataTable table = null;
			if (rowset != null)
				table = rowset.GetExtendedTable();
			return table;
		}

		internal C1.Data.SchemaObjects.TableView FindTableView(string tableViewName)
		{
			C1.Data.SchemaObjects.Diagram d = Diagram;
			if (d != null && d.TableViews.IndexOf(tableViewName) != -1)
				return d.TableViews[tableViewName];
			return null;
		}

		internal static object GetOrCreateSchemaContainer(Type schemaClass, bool ignoreErrors, C1DataSet dataSet)
		{
			object container = null;
			// A single lock on the type covers both the cache lookup and creation, so concurrent
			// data sets create only one container per schema class.
			lock (typeof(C1DataSet))
			{
				// Design time never reads or writes the static cache, so edits in the designer
				// always get a fresh container.
				if (dataSet == null || !dataSet.InDesignMode)
				{
					if (dataSet != null)
						container = dataSet.GetSchemaContainer(schemaClass);
					if (container == null)
						container = s_schemaContainer[schemaClass.FullName];
				}
				if (container == null)
				{
					try
					{
						container = Activator.CreateInstance(schemaClass);
						if (dataSet == null || !dataSet.InDesignMode)
						{
							// A subclass can keep the container itself by returning true from
							// SaveSchemaContainer. Otherwise it goes into the static cache keyed
							// by full type name.
							if (dataSet == null || !dataSet.SaveSchemaContainer(container))
								s_schemaContainer.Add(schemaClass.FullName, container);
						}
					}
					catch (Exception ex)
					{
						if (ignoreErrors)
							return null;
						// Constructor exceptions arrive wrapped by Activator, and the inner
						// exception is rethrown so the caller sees the real cause.
						if (ex is TargetInvocationException)
							throw ex.InnerException;
						throw;
					}
				}
			}
			return container;
		}

		internal static C1SchemaDef LoadSchemaDef(Type schemaClass, bool ignoreErrors, C1DataSet dataSet)
		{
			C1SchemaDef schemaDef = null;
			object container = GetOrCreateSchemaContainer(schemaClass, ignoreErrors, dataSet);
			if (container == null)
				return null;

			// The schema definition is found through the first public field of type C1SchemaDef
			// and, failing that, the first such public property.
			foreach (FieldInfo fi in schemaClass.GetFields())
			{
				if (fi.FieldType == typeof(C1SchemaDef))
				{
					schemaDef = (C1SchemaDef)fi.GetValue(container);
					break;
				}
			}
			if (schemaDef == null)
			{
				foreach (PropertyInfo pi in schemaClass.GetProperties())
				{
					if (pi.PropertyType == typeof(C1SchemaDef))
					{
						schemaDef = (C1SchemaDef)pi.GetValue(container, null);
						break;
					}
				}
			}
			if (schemaDef != null && dataSet != null)
			{
				// The run location is decided by the data set's host. A data library URL means
				// three-tier client, no URL means two-tier.
				if (dataSet.IsWebComponent)
					schemaDef.InternalRunsAt = RunsAtEnum.WebForms;
				else if (dataSet.HasDirectDbAccess)
					schemaDef.InternalRunsAt = RunsAtEnum.TwoTierClient;
				else
					schemaDef.InternalRunsAt = RunsAtEnum.ThreeTierClient;

				if (dataSet.InDesignMode)
					schemaDef.DesignTimeLibraryInvocation = true;
			}
			return schemaDef;
		}

		internal void ResetSchemaDef()
		{
			_schemaDefComp = null;
			EnsureSchemaLoaded();
		}

		internal void ResetAndLoadSchema(bool ignoreErrors)
		{
			_schemaDefComp = null;
			LoadSchema(ignoreErrors);
		}

		internal void EnsureSchemaLoaded()
		{
			LoadSchema(InDesignMode);
		}

		internal void LoadSchema(bool ignoreErrors)
		{
			// A schema loaded once stays until a reset clears it. Nothing loads between EndInit
			// and the reload of table sources.
			if (_schemaDefComp != null || _disabledUntilInitialized)
				return;
			// A schema definition component set directly takes priority over the data library
			// name.
			if (_schemaDefAttr != null)
			{
				SchemaDefComp = _schemaDefAttr;
				return;
			}
			if (_libraryName.Length == 0)
				return;

			Type schemaClass = null;
			if (InDesignMode)
			{
				ISite site = Site;
				if (site == null)
					return;
				ITypeResolutionService resolver = site.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				if (resolver == null)
					return;

				AssemblyName asmName = new AssemblyName();
				asmName.Name = _libraryName;
				Assembly library = resolver.GetAssembly(asmName, false);
				// At design time the data library may not be resolvable. The search goes to loaded
				// assemblies, then to project references in the hosting development environment,
				// all through reflection so there is no compile-time dependency on it.
				if (library == null)
				{
					// Look among the assemblies already loaded
					Assembly[] loaded = Thread.GetDomain().GetAssemblies();
					for (int i = 0; i < loaded.Length; i++)
					{
						if (CultureInfo.CurrentUICulture.CompareInfo.Compare(loaded[i].GetName().Name, _libraryName, CompareOptions.IgnoreCase) == 0)
						{
							library = loaded[i];
							break;
						}
					}

					if (library == null)
					{
						// Look among the project references of the hosting Visual Studio project
						asmName.Name = "EnvDTE";
						Assembly dteAssembly = resolver.GetAssembly(asmName, false);
						asmName.Name = "vslangproj80";
						Assembly langProj80Assembly = resolver.GetAssembly(asmName, false);
						asmName.Name = "vslangproj";
						Assembly langProjAssembly = resolver.GetAssembly(asmName, false);
						// Any missing piece of that environment simply ends the search without an
						// error.
						if (dteAssembly == null || langProj80Assembly == null || langProjAssembly == null)
							return;

						Type projectItemType = dteAssembly.GetType("EnvDTE.ProjectItem", false, false);
						Type vsProjectType = langProj80Assembly.GetType("VSLangProj80.VSProject2", false, false);
						IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
						if (projectItemType == null || vsProjectType == null || host == null)
							return;

						object projectItem = host.GetService(projectItemType);
						if (projectItem == null)
							return;

						MethodInfo getContainingProject = projectItemType.GetMethod("get_ContainingProject");
						object project = getContainingProject.Invoke(projectItem, null);
						if (project == null)
							return;

						Type projectType = dteAssembly.GetType("EnvDTE.Project", false, false);
						MethodInfo getFileName = projectType.GetMethod("get_FileName");
						string copyPath = (string)getFileName.Invoke(project, null);
						copyPath = Path.GetDirectoryName(copyPath) + "\\obj\\";

						MethodInfo getObject = projectType.GetMethod("get_Object");
						object vsProject = getObject.Invoke(project, null);
						MethodInfo getReferences = vsProjectType.GetMethod("get_References");
						object references = getReferences.Invoke(vsProject, null);

						Type referencesType = langProjAssembly.GetType("VSLangProj.References", false, false);
						MethodInfo getEnumerator = referencesType.GetMethod("GetEnumerator");
						Type referenceType = langProj80Assembly.GetType("VSLangProj80.Reference3", false, false);
						MethodInfo getPath = referenceType.GetMethod("get_Path");
						MethodInfo getSourceProject = referenceType.GetMethod("get_SourceProject");
						MethodInfo getName = referenceType.GetMethod("get_Name");

						IEnumerator refEnum = (IEnumerator)getEnumerator.Invoke(references, null);
						while (refEnum.MoveNext())
						{
							object reference = refEnum.Current;
							// Only project-to-project references are considered.
							if (getSourceProject.Invoke(reference, null) == null)
								continue;

							string refName = (string)getName.Invoke(reference, null);
							if (CultureInfo.CurrentUICulture.CompareInfo.Compare(refName, _libraryName, CompareOptions.IgnoreCase) != 0)
								continue;

							string refPath = (string)getPath.Invoke(reference, null);
							if (File.Exists(refPath))
							{
								// The referenced assembly is copied into the project's obj folder
								// and loaded from there. A failed copy is ignored, and an older
								// copy already present is used instead.
								copyPath += Path.GetFileName(refPath);
								try
								{
									File.Copy(refPath, copyPath, true);
								}
								catch (Exception)
								{
								}
								if (File.Exists(copyPath))
									library = Assembly.LoadFrom(copyPath);
							}
						}
					}
				}
				if (library == null)
					return;

				object[] attrs = library.GetCustomAttributes(typeof(SchemaClassAttribute), false);
				if (attrs.Length > 0)
				{
					// The schema class comes from the library's SchemaClassAttribute, and its name
					// is stored so it can be used at run time.
					schemaClass = ((SchemaClassAttribute)attrs[0]).SchemaClass;
					_schemaClassName = schemaClass.FullName;
				}
			}
			else
				schemaClass = Type.GetType(SchemaClassQualifiedName);

			if (schemaClass != null)
				SchemaDefComp = LoadSchemaDef(schemaClass, ignoreErrors, this);
		}

		internal bool SyncStamp()
		{
			// Only at design time. The shared static stamp marks a schema change, and each data
			// set reloads its schema once for each new stamp value.
			if (_diagramSessionVer == changeStamp || !InDesignMode)
				return false;
			_diagramSessionVer = changeStamp;
			ResetSchemaDef();
			return true;
		}

		internal void AdjustInternalChange(bool increment)
		{
			if (increment)
			{
				_internalChange++;
				return;
			}
			_internalChange--;
		}

		internal ViewPositionSync FindCurrencyManager(InternalView view)
		{
			if (_currManagers != null)
			{
				foreach (ViewPositionSync sync in _currManagers)
				{
					if (sync.GetCurrencyManager().List == view)
						return sync;
				}
			}
			return null;
		}

		internal bool HasTableViewState(string tableViewName)
		{
			return _tableViewStates != null && _tableViewStates.Contains(tableViewName);
		}

		private void MarkTableViewState(string tableViewName)
		{
			if (_tableViewStates == null)
				_tableViewStates = new HybridDictionary(_currManagers != null ? _currManagers.Count : 0, true);
			if (!_tableViewStates.Contains(tableViewName))
				_tableViewStates.Add(tableViewName, null);
		}

		internal void ForgetTableViewState(string tableViewName)
		{
			if (_tableViewStates != null)
				_tableViewStates.Remove(tableViewName);
		}
		#endregion

		#region Binding
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AttachDataTableSources()
		{
			foreach (BaseDataTableSource source in _dts)
			{
				// The table is looked up by the source's table view. Sources whose view does not
				// exist stay unattached.
				C1DataTable table = GetDataTable(source.TableView);
				if (table != null)
				{
					table.AddDataTableSource(source);
					source.AttachAdapter(table.InternalRowset.GetItems());
				}
			}
		}

		/// <exclude/>
		protected override void OnBindingContextChanged(object sender, EventArgs e)
		{
			// Changes caused by this object's own fills, and changes at design time, are ignored.
			if (_internalChange > 0 || InDesignMode)
				return;

			bool changed = true;
			System.Windows.Forms.BindingContext context = null;
			_internalChange++;
			try
			{
				context = BindingContext;
				// Managers are rebuilt only when the context really changed. Detaching the old
				// syncs first keeps them from feeding events from a stale context.
				changed = _formBindingContext != context;
				_formBindingContext = context;
			}
			finally
			{
				_internalChange--;
			}

			if (changed && context != null)
			{
				if (_currManagers != null)
				{
					foreach (ViewPositionSync sync in _currManagers)
						sync.Detach();
					_currManagers.Clear();
				}
				CreateCurrencyManagers(context, null, "", null);
			}
		}

		/// <summary>
		/// Walks the binding hierarchy recursively. The root call, with an empty name, builds no
		/// manager and only recurses. Each list-valued property, either a table view or a relation,
		/// gets a currency manager keyed by its accessor path and linked to its parent's sync.
		/// </summary>
		private void CreateCurrencyManagers(System.Windows.Forms.BindingContext context, PropertyDescriptor[] listAccessors, string tableViewName, ViewPositionSync parent)
		{
			ViewPositionSync sync = null;
			if (tableViewName.Length != 0)
			{
				string listName = _bindingList.GetListName(listAccessors);
				// The currency manager is looked up on the owner when there is one, so it matches
				// the one that form controls bound to the owner use.
				CurrencyManager cm = context[_owner != null ? _owner : this, listName] as CurrencyManager;
				sync = new ViewPositionSync(this, cm, listName, tableViewName, ref _currManagers, parent);
			}

			PropertyDescriptorCollection props = _bindingList.GetItemProperties(listAccessors);
			foreach (PropertyDescriptor pd in props)
			{
				// Only list-valued properties lead to child currency managers.
				if (!typeof(IBindingList).IsAssignableFrom(pd.PropertyType))
					continue;

				TableViewPropertyDescriptor tvpd = pd as TableViewPropertyDescriptor;
				if (tvpd != null)
					tableViewName = tvpd.GetTableView().Name;
				else
				{
					RelationPropertyDescriptor rpd = pd as RelationPropertyDescriptor;
					if (rpd != null)
						tableViewName = rpd.Relation.Child.Name;
				}

				// The accessor path is extended by one, so for example Orders followed by a
				// relation gives a two-element path.
				PropertyDescriptor[] accessors = new PropertyDescriptor[listAccessors == null ? 1 : listAccessors.Length + 1];
				if (listAccessors != null)
					listAccessors.CopyTo(accessors, 0);
				accessors[accessors.Length - 1] = pd;
				CreateCurrencyManagers(context, accessors, tableViewName, sync);
			}
		}
		#endregion

		#region Schema and data properties
		/// <summary>
		/// Gets and sets the name of the data set definition in the schema.
		/// </summary>
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1DataSet.DataSetDef", "Gets or sets the name of the data set in the schema.")]
		[Editor("C1.Data.Design.DiagramNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
		public string DataSetDef
		{
			get{return _xmlSchema;}
			set{_xmlSchema = value;}
		}
		/// <summary>
		/// Causes the data set to get its data from the database when a data bound control requests it. 
		/// </summary>
		[LocalizedCategory("Fill")]
		[LocalizedDescription("C1DataSet.FillOnRequest", "Gets or sets a value indicating whether the data set will be automatically filled with data when a data bound control requests data from it.")]
		[DefaultValue(true)]
		public bool FillOnRequest
		{
			get{return _originalFillOnRequest;}
			set{_originalFillOnRequest = value;}
		}
		internal bool FilledWithSchema
		{
			get
			{
				if (_diagramSession == null)
					return false;
				return _diagramSession.Filled;
			}
		}

		/// <summary>
		/// Whether the data set has data in it. Initial value is false, i.e. no data.   
		/// </summary>
		[LocalizedDescription("C1DataSet.Filled", "Gets a value indicating whether the data set is filled with data.")]
		[Browsable(false)]
		[LocalizedCategory("Fill")]
		public bool Filled
		{
			get
			{
				if (_diagramSession == null)
					return false;
				return _diagramSession.FilledWithData;
			}
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1.Data.SchemaObjects.Diagram Diagram
		{
			get
			{
				if (_schemaDefComp == null)
					return null;
				C1.Data.SchemaObjects.Schema sch = _schemaDefComp.Schema;
				if (sch == null || sch.DataSetDefs.IndexOf(_xmlSchema) == -1)
					return null;
				return sch.DataSetDefs[_xmlSchema];
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string SchemaClassName
		{
			get
			{
				if (_schemaClassName.Length == 0 && InDesignMode)
					EnsureSchemaLoaded();
				return _schemaClassName;
			}
			set
			{
				_schemaClassName = value;
			}
		}
		/// <summary>
		/// Gets and sets the name of the data library containing the schema.
		/// </summary>
		[LocalizedDescription("C1DataSet.DataLibrary", "Gets or sets the name of the data library containing the schema.")]
		[LocalizedCategory("Schema")]
		public string DataLibrary
		{
			get{return _libraryName;}
			set
			{
				_libraryName = value;
				if (InDesignMode && !_disabledUntilInitialized)
					ResetSchemaDef();
			}
		}
		/// <summary>
		/// Gets the name of the remote service class defined in the data library.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ServiceClassName
		{
			get
			{
				return _remoteServiceType;
			}
		}
		/// <summary>
		/// In a 3-tier client application, gets and sets the URL of the data library located on the server.
		/// </summary>
		[SettingsBindable(true)]
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1DataSet.DataLibraryUrl", "In a 3-tier client application, this property gets or sets the URL of the data library located on the server.")]
		public string DataLibraryUrl
		{
			get
			{
				return _libraryUrl;
			}
			set{
				_libraryUrl = value;
			}
		}
		/// <summary>
		/// Gets and sets the schema definition component hosting the schema on which the data set is based.
		/// </summary>
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1DataSet.SchemaDef", "Returns or sets the C1SchemaDef component hosting the schema on which the data set is based.")]
		public C1SchemaDef SchemaDef
		{
			get{return _schemaDefAttr;}
			set
			{
				if(!ReferenceEquals(value, _schemaDefAttr))
				{
					if (!InDesignMode)
						DetachDiagramSession();
					_schemaDefAttr = value;
					if(_schemaDefAttr != null)
						SchemaDefComp = _schemaDefAttr;
					if (InDesignMode && !_disabledUntilInitialized)
						ResetSchemaDef();
				}
			}
		}
		/// <summary>
		/// Gets schema.
		/// </summary>
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1DataSet.Schema", "Returns the Schema object representing the schema on which the data set is based.")]
		[Browsable(false)]
		public C1.Data.SchemaObjects.Schema Schema
		{
			get
			{
				if(_schemaDefComp == null && InDesignMode == false)
					RefreshStructure();
				if(_schemaDefComp == null)
					return null;
				return _schemaDefComp.Schema;
			}
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SchemaContainer
		{
			get
			{
				if (!InDesignMode)
				{
					Type t = System.Type.GetType(SchemaClassQualifiedName);
					if (t != null)
						return GetOrCreateSchemaContainer(t, true, this);
				}
				return null;
			}
		}
		/// <summary>
		/// Returns the collection of tables in the data set.
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("C1DataSet.Tables", "Returns the collection of tables in the data set.")]
		[Browsable(false)]
		public C1DataTableCollection Tables
		{
			get
			{
				// Null is returned during initialization so that the designer does not touch the
				// tables before they are ready.
				if (_componentInitializing)
					return null;
				return _tables;
			}
		}
		/// <summary>
		/// Returns the collection of table views in the data set.
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("C1DataSet.TableViews", "Returns the collection of table views in the data set.")]
		[Browsable(false)]
		public C1DataTableCollection TableViews
		{
			get
			{
				if (_componentInitializing)
					return null;
				return _views2;
			}
		}
		/// <summary>
		/// Returns the internal data set instance where data is stored.
		/// This property must not be normally used.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.Data.DataSet StorageDataSet
		{
			get
			{
				if (_diagramSession == null)
					return null;
				return _diagramSession.ExposedDataSet;
			}
		}
		/// <summary>
		/// Gets a value indicating whether actions in handling a business logic event are deferred or performed immediately.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("C1DataSet.ExecutionMode", "Gets or sets a value indicating whether actions in handling a business logic event are deferred or performed immediately.")]
		[Browsable(false)]
		public ExecutionModeEnum ExecutionMode
		{
			get
			{
				if (_diagramSession == null)
					return ExecutionModeEnum.Immediate;
				ExecutionModeKind ss = _diagramSession.RowsetSession.ExecutionMode;
				if (ss == ExecutionModeKind.Immediate)
					return ExecutionModeEnum.Immediate;
				return ExecutionModeEnum.Deferred;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether relation
		/// constraints must be satisfied while modifying the data set.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DefaultValue(true)]
		[LocalizedDescription("C1DataSet.EnforceConstraints", "Gets or sets a value indicating whether relation constraints must be satisfied while modifying the data set.")]
		public bool EnforceConstraints
		{
			get
			{
				// Before a session exists the stored value is returned. The setter always stores
				// the value so a later session can use it.
				if(_diagramSession == null)
					return _originalEnforceConstraints;
				return _diagramSession.RowsetSession.EnforceConstraints;
			}
			set
			{
				_originalEnforceConstraints = value;
				if(_diagramSession != null)
					_diagramSession.RowsetSession.EnforceConstraints = value;
			}
		}
		/// <summary>
		/// For internal use only.
		/// The flag that indicates to not fire collected events at the moment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[LocalizedDescription("C1DataSet.ChangeInProgress", "Gets or sets a value indicating whether firing AfterChanges event is deferred.")]
		[LocalizedCategory("Misc")]
		public bool ChangeInProgress
		{
			get{return (_diagramSession != null && _diagramSession.RowsetSession.ChangeInProgress);}
			set{if(_diagramSession != null)
					_diagramSession.RowsetSession.ChangeInProgress = value;
			}
		}
		/// <exclude/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[LocalizedDescription("C1DataSet.SuppressNotifications", "Gets or sets a value indicating whether data bound controls must be notified of changes in the data set.")]
		[LocalizedCategory("Misc")]
		public bool SuppressNotifications
		{
			get{return (_diagramSession != null && _diagramSession.RowsetSession.SuppressNotifications);}
			set{if(_diagramSession != null)
					_diagramSession.RowsetSession.SuppressNotifications = value;
			}
		}
		/// <summary>
		/// Gets and sets the flags that affect the way
		/// a C1DataSet component notifies other components bound to it of a change made to any of its tables.
		/// </summary>
		[DefaultValue(ListChangedFlags.None)]
		[LocalizedDescription("C1DataSet.NotificationModeFlags", "Flags affecting the way change notifications are sent to data bound controls.")]
		[LocalizedCategory("Misc")]
		public ListChangedFlags NotificationModeFlags
		{
			get
			{
				// When a session exists its value is reported, which may differ from the stored
				// one.
				if (_diagramSession != null)
					return _diagramSession.RowsetSession.NotificationMode;
				return _notificationMode;
			}
			set
			{
				// AreEqual answers true when the new value is to be stored (FlagsPropertyInfo.cs).
				if (_notificationModeValidator.AreEqual(_notificationMode, value))
				{
					_notificationMode = value;
					if (_diagramSession != null)
						_diagramSession.RowsetSession.NotificationMode = value;
				}
			}
		}
		internal ListChangedFlags InternalNotificationMode
		{
			get
			{
				return _notificationMode;
			}
		}
		/// <summary>
		/// Gets and sets the locale information used
		/// in string comparisons within the data set.
		/// </summary>
		[LocalizedDescription("C1DataSet.Locale", "Determines the locale information used in string comparisons within the data set.")]
		[LocalizedCategory("Misc")]
		public CultureInfo Locale
		{
			get{return _locale;}
			set
			{
				_locale = value;
			}
		}
		/// <summary>
		/// Gets and sets a value indicating whether string comparisons
		/// within the data set are case-sensitive.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DefaultValue(true)]
		[LocalizedDescription("C1DataSet.CaseSensitive", "Determines whether string comparisons within the data set are case-sensitive.")]
		public bool CaseSensitive
		{
			get{return _caseInsensitive;}
			set
			{
				_caseInsensitive = value;
			}
		}
		/// <summary>
		/// Gets and sets the type of string comparison within the data set.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DefaultValue(SortComparisonMode.C1Data)]
		[LocalizedDescription("C1DataSet.SortComparisonMode", "Determines the type of string comparison within the data set.")]
		public SortComparisonMode SortComparisonMode
		{
			get
			{
				return _sortComparisonMode;
			}
			set
			{
				_sortComparisonMode = value;
			}
		}
		/// <summary>
		/// Gets the collection of customized user information.
		/// </summary>
		[Browsable(false)]
		[LocalizedDescription("C1DataSet.ExtendedProperties", "Gets a collection of custom user information associated with the data set.")]
		[LocalizedCategory("Misc")]
		public PropertyCollection ExtendedProperties
		{
			get
			{
				return _ecExtendedProperties;
			}
		}
		/// <summary>
		/// Gets a value indicating whether there are errors in any
		/// of the rows in any of the tables of the data set to which it belongs.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory("Data")]
		[LocalizedDescription("C1DataSet.HasErrors", "Gets a value indicating whether there are errors in any of the rows in any of the tables of this data set.")]
		public bool HasErrors
		{
			get
			{
				foreach (C1DataTable dt in _tables)
					if(dt.HasErrors) return true;
				foreach (C1DataTable dv in _views2)
					if(dv.HasErrors) return true;
				return false;
			}
		}
		/// <summary>
		/// Gets a collection of Connection objects that will be used in a runtime operation
		/// in place of those canned ones in the schema.
		/// </summary>
		[LocalizedCategory("Misc")]
		[LocalizedDescription("C1DataSet.DynamicConnections", "Gets a collection of Connection objects used at run time as substitutes for schema connections.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Data.SchemaObjects.ConnectionCollection DynamicConnections
		{
			get
			{
				return _dynaConns;
			}
		}
		/// <summary>
		/// Gets and sets username, password and domain used to communicate with the remote server.
		/// </summary>
		[LocalizedCategory("Misc")]
		[LocalizedDescription("C1DataSet.Credentials", "Gets or sets username, password and domain used to communicate with the server.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Net.NetworkCredential Credentials
		{
			get
			{
				return _netCreds;
			}
			set
			{
				_netCreds = value;
			}
		}
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Data.InternalImpl.DiagramSession DiagramSession
		{
			get
			{
				return _diagramSession;
			}
			set
			{
				// The old session goes back to the pool before a different one is set. Setting the
				// same session again does nothing.
				if (value != _diagramSession)
					DetachDiagramSession();
				_diagramSession = value;
			}
		}
		internal C1.Data.InternalImpl.DiagramSession UpdateDiagramSession
		{
			get
			{
				return _updSession;
			}
			set
			{
				_updSession = value;
			}
		}
		internal DiagramLoader FillRowsetFactory
		{
			get
			{
				return _fillRs;
			}
			set
			{
				_fillRs = value;
			}
		}
		internal string SchemaClassQualifiedName
		{
			get
			{
				// A class name that already contains a comma is treated as assembly-qualified and
				// left as it is. For example "Ns.Schema" with library "Lib" becomes
				// "Ns.Schema,Lib".
				if (_schemaClassName.IndexOf(',') == -1 && _libraryName.Length != 0)
					return _schemaClassName + "," + _libraryName;
				return _schemaClassName;
			}
		}
		internal bool IsClient
		{
			get 
			{
				// Without a schema the data set counts as a client.
				return _schemaDefComp == null || _schemaDefComp.RunsAt != RunsAtEnum.ThreeTierServer;
			}
		}
		internal bool HasDirectDbAccess
		{
			get
			{
				return _libraryUrl.Length == 0;
			}
		}
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1SchemaDef SchemaDefComp
		{
			get
			{
				return _schemaDefComp;
			}
			set
			{
				_schemaDefComp = value;
			}
		}
		internal bool Initializing
		{
			get
			{
				return _componentInitializing;
			}
		}
		internal bool DisabledUntilInitialized
		{
			get
			{
				return _disabledUntilInitialized;
			}
		}
		internal int InternalChange
		{
			get
			{
				return _internalChange;
			}
		}
		internal System.Collections.ArrayList DataTableSources
		{
			get
			{
				return _dts;
			}
		}
		/// <exclude/>
		protected internal System.ComponentModel.IComponent Owner
		{
			get
			{
				return _owner;
			}
		}
		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RemoteDataService RemoteDataService
		{
			get
			{
				try
				{
					if(_remoteServiceType.Length == 0)
					{
						Type t = System.Type.GetType(SchemaClassQualifiedName);
						Assembly dll = System.Reflection.Assembly.GetAssembly(t);
						object[] refDll = dll.GetCustomAttributes(typeof(RemoteServiceClassAttribute), false);
						if(refDll.Length > 0)
							_remoteServiceType = ((RemoteServiceClassAttribute)refDll[0]).RemoteServiceClass.FullName;
					}
					// If we have library name, but the service does not contain dll name, add it
					if (_remoteServiceType.Length != 0 && 
						_remoteServiceType.IndexOf(',') == -1 && 
						_libraryName.Length != 0)
							_remoteServiceType = _remoteServiceType + ", " + _libraryName;
				}
				catch (System.Exception ex)
				{
					throw new RemotingException(Messages.ServiceClassNotFoundError, ex);
				}

				Type tt = _remoteServiceType.Length == 0 ? null : System.Type.GetType(_remoteServiceType);
				if(tt == null)
					throw new RemotingException(Messages.ServiceClassNotFoundError);

				if(!tt.IsSubclassOf(typeof(RemoteDataService)))
					throw new RemotingException(Messages.ServiceClassNotFoundError);

				// With no URL, a new local service instance is created on every call and no
				// channels or credentials are set.
				if(_libraryUrl.Length == 0)
					// The library is on this machine, create local instance since we do not have URL
					return (RemoteDataService)Activator.CreateInstance(tt);

				// Channels are configured once per data set, by a local instance of the service
				// type, and only when the type is not registered as a well-known client type.
				if (_remoteService == null && RemotingConfiguration.IsWellKnownClientType(tt) == null)
				{
					_remoteService = (RemoteDataService)Activator.CreateInstance(tt);
					_remoteService.ConfigureChannels();
				}

				// Create the remote instance
				RemoteDataService idc = (RemoteDataService)Activator.GetObject(tt, _libraryUrl);

				if (_netCreds != null)
				{
					// Credentials are set on this proxy's channel sink properties, so every proxy
					// returned from this getter carries them.
					IDictionary d = ChannelServices.GetChannelSinkProperties(idc);
					d["username"] = _netCreds.UserName;
					d["password"] = _netCreds.Password;
					d["domain"] = _netCreds.Domain;
				}

				if (_remoteService != null)
					_remoteService.ConfigureProxy(idc);

				return idc;

			}
		}

		#endregion

		#region Interface extension support.
		IValueComparer IComparerLocator.GetComparer(string propertyName)
		{
			return _notificationModeValidator;
		}

		#endregion
		#region Property Browser

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string Name
		{
			get
			{
				ISite s = Site;
				if (s != null)
				{
					string sn = s.Name;
					if (sn != null && sn.Length > 0)
					{
						// The site name, when present and not empty, wins over a set name and is
						// kept as the name.
						_name = sn;
					}
				}
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool InDesignMode
		{
			get
			{ 
				if(DesignMode)
					return true;

				// Design mode is also detected through the binding context control's site and the
				// owner's site, for cases where this component itself has no site.
				if(BindingContextCtrl != null && BindingContextCtrl.Site != null &&
					BindingContextCtrl.Site.DesignMode)
					return true;

				if(_owner == null ||  _owner.Site == null)
					return false;

				return _owner.Site.DesignMode;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual C1.Data.InternalImpl.IC1DataCache Cache
		{
			get
			{
				return null;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual C1.Data.InternalImpl.IC1DataChangesCache ChangesCache
		{
			get
			{
				return null;
			}
		}
		/// <exclude/>
		protected internal virtual bool  IsWebComponent
		{
			get
			{
				return false;
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object ContainerObject
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Site/ownership
		/// whether the component must allways be sited into its owner.
		/// does not affect already sited component.
		/// Must be set when the component has already got the site that 
		/// differs from the site of the owner component.
		/// Used in composite controls with one of the parts borrowing
		/// its component from another part of the control.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseOwnerSite
		{
			get
			{
				return _useOwnerSite;
			}
			set
			{
				_useOwnerSite = value;
			}
		}
		/// <exclude/>
		public override ISite Site
		{
			get
			{
				// With UseOwnerSite, the owner's site is returned in place of this component's own
				// site.
				if(_useOwnerSite && _owner != null && _owner.Site != null)
					return _owner.Site;

				return base.Site;
			}
			set
			{
				base.Site = value;
			}
		}
		#endregion
		#region virtual view support
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public InternalView GetDataSourceView(string tableViewName)
		{
			return new InternalView(this, Diagram.TableViews[tableViewName], null, false, null, null);
		}

		#endregion
		#region WAppInfo
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool WAppInfoEnabled
		{
			get{return _waAppInfoEnabled;}
			set
			{
				_waAppInfoEnabled = value;
				if (_waAppInfoEnabled)
				{
					// Starting stamps are recorded only once per process, on the first enabling.
					// Zero means they have not been taken yet.
					if (s_offlineFillTry == 0)
						s_offlineFillTry = System.Environment.TickCount;

					if (s_offlineExpires == 0)
						s_offlineExpires = System.Environment.TickCount;
				}
			}
		}
		#endregion
	}
}
