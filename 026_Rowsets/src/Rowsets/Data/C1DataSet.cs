/*
 * Holds a schema-driven, in-memory data cache as a component, delegating storage and change
 * tracking to a DiagramSession built from a named DataSetDef. Schema resolution runs LoadSchema,
 * then CreateSchemaDef, then GetSchemaContainerInstance, and yields the C1SchemaDef in
 * m_schema_def_comp. FillInternal builds or reuses the session, fills it, attaches registered data
 * table sources, refreshes views and rebuilds the tree of binding synchronizers. Changes go back
 * through Update, either by a retrying SubmitChanges loop or, for copies made by GetChanges,
 * through a remote service or an UpdateCommitter. WriteXml, ReadXml and ISerializable share one
 * XML layout. m_internal_change guards the binding-context handler against re-entry.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using System.Net;
using System.Globalization;
using System.Xml;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Util.Design;

namespace C1.Data
{
	/// <summary>
	/// Represents a memory resident data cache. An instance of the C1DataSet class contains <see cref="C1DataTable">C1DataTables</see> 
	/// (<see cref="C1DataSet.Tables"/>) and <see cref="C1DataTable">C1DataTables</see>
	/// representing <see cref="C1.Data.SchemaObjects.TableView">TableView</see> (<see cref="C1DataSet.TableViews"/>) elements from the
	/// <see cref="C1.Data.SchemaObjects.Diagram"/> associated with the C1DataSet (<see cref="DataSetDef"/> property). 
	/// </summary>
	[Serializable]
	[Designer("C1.Data.Design.C1DataSetDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	[ToolboxBitmap(typeof(C1DataSet),"C1DataSet.png")]
	[LicenseProvider]
	public class C1DataSet : BaseFormAwareMarshalByValueComponent, ISupportInitialize, IListSource, ISerializable, IComparerProvider
	{
		#region Backward Compatibility Part
		/// <summary>
		/// Compared with each instance's m_stamp_value in RefreshDesignSchemaOnce. A design-time
		/// instance reloads its schema once for each new value stored here.
		/// </summary>
		internal static long InitStamp;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructs a C1DataSet instance.
		/// </summary>
		public C1DataSet()
		{
			// Validation comes before Init, so no collections exist if validation throws.
			ProductLicense.Validate(typeof(C1DataSet), this);
			this.Init();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataSet(IComponent owner, string inf)
		{
			m_owner = owner;
			LicenseStatus status = ProductLicense.Validate(
				typeof(C1DataSet), this, 
				Assembly.GetCallingAssembly(), inf);

			if (!status.IsValid())
				throw new LicenseException(typeof(C1DataSet));

			this.Init();
		}

		/// <summary>
		/// Shared by both constructors, so every instance gets its collections, locale and
		/// validator before any other member runs.
		/// </summary>
		private void Init()
		{
			m_list = new ListDescriptorCollection(this);
			// The false/true flag separates the plain tables collection from the table views
			// collection, which are otherwise built the same way.
			m_tables_collection = new C1DataTableCollection(this,false);
			m_table_views_collection = new C1DataTableCollection(this,true);
			// The locale is captured once from the constructing thread's culture. It is later
			// applied to exported data sets, and a change of thread culture afterwards has no
			// effect on it.
			m_locale = Thread.CurrentThread.CurrentCulture;
			// Validator tied to the NotificationModeFlags property. The same object is handed out
			// by IComparerProvider.GetComparer.
			m_collection_validator = FlagsConverter.NewUpdateValidator(
				this, "NotificationModeFlags");
			m_dynamic_connections.Dynamic = true;
		}
		#endregion

		#region ISerializable

		/// <summary>
		/// Serializes only enough to rebuild the cache elsewhere: library name, schema class name,
		/// DataSetDef name, and the full XML produced by WriteXml. The receiving constructor must
		/// be able to load the schema from the library, so derived types and instances using an
		/// explicit SchemaDef component are rejected.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (this.GetType() != typeof(C1DataSet))
				throw new InvalidOperationException(ResourceStrings.DerivedSerializationMessage);

			if (m_data_library.Length == 0
				|| m_schema_def != null)
			{
				throw new InvalidOperationException(
					ResourceStrings.SerializeRequiresLibraryMessage);
			}

			if (m_schema_class_name.Length == 0)
			{
				throw new InvalidOperationException(
					ResourceStrings.InvalidSchemaClassMessage);
			}

			if (m_data_set_def.Length == 0)
			{
				throw new InvalidOperationException(
					ResourceStrings.SerializeRequiresDataSetDefMessage);
			}

			// The schema and the session are created on demand here. An instance that was never
			// filled can still be serialized if its schema loads.
			if (m_schema_def_comp == null)
			{
				EnsureSchema();
			}

			if (m_schema_def_comp == null)
			{
				throw new InvalidOperationException(
					ResourceStrings.InvalidSchemaClassMessage);
			}

			if (m_diag_session == null)
				this.RefreshStructure();

			if (m_diag_session == null)
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);

			info.AddValue("DataLibrary", m_data_library);
			info.AddValue("SchemaClassName", m_schema_class_name);
			info.AddValue("DataSetDef", m_data_set_def);
			// Both the exposed and the internal data set go into the diffgram, so the size
			// estimate adds both. It is doubled as headroom for the builder.
			int initialCapacity = GetDataSetSize(m_diag_session.ExposedDataSet) 
				+ GetDataSetSize(m_diag_session.InternalDataSet);
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(
				initialCapacity * 2);
			System.IO.StringWriter stringWriter = new System.IO.StringWriter(
				stringBuilder, CultureInfo.InvariantCulture);
			XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
			WriteXml(xmlTextWriter);
			string strXmlDiffGram = stringWriter.ToString();
			info.AddValue("XmlDiffGram", strXmlDiffGram);
		}

		/// <summary>
		/// Gives a rough character count used only as a StringBuilder capacity. Example: table
		/// "Orders" (6 chars) with columns "Id" and "Name" gives (6+4)*4=40, plus (2+4)*4+20=44,
		/// plus (4+4)*4+20=52, for a row size of 136. With 10 rows that is 1360, plus the base 100,
		/// giving 1460.
		/// </summary>
		static int GetDataSetSize(DataSet ds)
		{
			int res = 100;

			for (int i = 0; i < ds.Tables.Count; i++)
			{
				DataTable t = ds.Tables[i];
				int rowSize = (t.TableName.Length + 4) * 4;
				for (int j = 0; j < t.Columns.Count; j++)
				{
					rowSize += (t.Columns[j].ColumnName.Length + 4) * 4;
					rowSize += 20;
				}
				res += t.Rows.Count * rowSize;
			}
			return res;
		}

		/// <summary>
		/// Chains to the default constructor so validation and Init run first. FillOnRequest is
		/// turned off so RefreshStructure builds the structure through AutoFill without fetching
		/// from the database. The rows then come from the serialized diffgram.
		/// </summary>
		protected C1DataSet(SerializationInfo info, StreamingContext context) : this()
		{
			m_fill_on_request = false;

			string dataLibrary = (string)info.GetValue("DataLibrary",
				typeof(string));
			string schemaClassName = (string)info.GetValue("SchemaClassName",
				typeof(string));
			string dataSetDef = (string)info.GetValue("DataSetDef",
				typeof(string));

			string strXmlDiffGram =
				(string)info.GetValue("XmlDiffGram",
					typeof(string));

			// If any value is null the fields stay empty, no session is built, and the check below
			// throws the library-mismatch error.
			if (dataLibrary != null
				&& schemaClassName != null
				&& dataSetDef != null 
				&& strXmlDiffGram != null)
			{
				m_data_library = dataLibrary;
				m_schema_class_name = schemaClassName;
				m_data_set_def = dataSetDef;

				if (m_diag_session == null)
					this.RefreshStructure();
			}

			if (m_diag_session == null || Diagram == null)
				throw new InvalidOperationException(ResourceStrings.SerializedLibraryMismatchMessage);

			XmlTextReader xmlTextReader = new XmlTextReader(
				new System.IO.StringReader(strXmlDiffGram)); 
			// The diffgram text is parsed with DTD processing prohibited and no resolver, so no
			// external entities are loaded.
			xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
			xmlTextReader.XmlResolver = null;
			ReadXml(xmlTextReader);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the the C1DataSet object.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Set before anything else so later UnregisterDataTableSource / UnregisterDataView
			// calls know disposal was requested.
			m_disposed = true;
			if (disposing)
			{
				if (m_diag_session != null)
				{
					// Releases the rowset session but does not return the DiagramSession to the
					// schema pool, unlike DetachDiagramSession.
					m_diag_session.RowsetSession.Release();
				}
				if (m_binding_contexts != null)
				{
					foreach (BindingSynchronizer context1 in m_binding_contexts)
					{
						context1.Detach();
					}
					m_binding_contexts.Clear();
				}

				// Final disposal waits while any data table source or data view is still
				// registered. The last Unregister call after Dispose performs it instead.
				if (m_data_table_sources.Count == 0
					&& m_data_view_list.Count == 0)
					DoDispose();

				m_collection_validator = null;
			}
			base.Dispose(disposing);
		}

		private void DoDispose()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill()
		{
			// An empty FilterConditions means no extra filtering. Every Fill overload ends in
			// FillInternal with fetchData true.
			FilterConditions filter = new FilterConditions();
			Fill(filter, false);
		}

		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="recreate">Recreate internal data structures based on the
		/// current schema.</param>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(bool recreate)
		{
			FilterConditions filter = new FilterConditions();
			Fill(filter, recreate);
		}

		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="filter">Additional filter to be applied to the table view.</param>
		/// <param name="recreate">Recreate internal data structures based on the
		/// current schema.</param>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterCondition filter, bool recreate)
		{
			// A single condition is wrapped in a one-item collection so one code path handles all
			// filter forms.
			FilterConditions filters = new FilterConditions();
			filters.Add(filter);
			Fill(filters, recreate);
		}

		/// <summary>
		/// Fills the data set with data fetching it from the database.
		/// </summary>
		/// <param name="filters">Additional filter to be applied to the table views.</param>
		/// <param name="recreate">Recreate internal data structures based on the
		/// current schema.</param>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterConditions filters, bool recreate)
		{
			FillInternal(filters, recreate, true, null);
		}

		/// <summary>
		/// Fills the specified table views with data fetching it from the database.
		/// </summary>
		/// <param name="tableViewNames">Names of the table views for which
		/// to fetch the data.</param>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(string[] tableViewNames)
		{
			FilterConditions filter = new FilterConditions();
			// A null tableViewNames list in the other overloads is resolved by the session; here
			// the caller picks the views.
			FillInternal(filter, false, true, tableViewNames);
		}

		/// <summary>
		/// Fills the specified table views with data fetching it from the database.
		/// </summary>
		/// <param name="filters">Additional filter to be applied to the table view.</param>
		/// <param name="tableViewNames">Names of the table views for which
		/// to fetch the data.</param>
		[C1Description("C1DataSet.Fill", "Fills the data set with data fetching it from the database.")]
		public void Fill(FilterConditions filters, string[] tableViewNames)
		{
			FillInternal(filters, false, true, tableViewNames);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillInternal(FilterConditions filter, bool recreate, 
			bool fetchData, string[] tableViewNames)
		{
			// Set only during EndInit for web components, so data table sources reloading at that
			// point cannot trigger a fill.
			if (m_update_disabled_before_init)
			{
				throw new DisabledOperationException(null, null, null, 
					OperationEnum.Fill, OperationEnum.Initialization);
			}

			// Read before a recreate detaches the session, because Filled reports false once the
			// session is gone.
			bool firstFill = !Filled;

			if (recreate)
			{
				// Returning the session to the pool makes FilledWithSchema false, so the block
				// below builds a fresh session from the current schema.
				DetachDiagramSession();
			}

			bool firstSchemaFill = !FilledWithSchema;

			if (firstSchemaFill)
			{
				RefreshDiagramSession();
			}

			if (m_diag_session == null)
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);

			int tickCount;
			// Evaluation-mode checks use the static tick counts stamped by WAppInfoEnabled and
			// shared by all instances. Environment.TickCount is in milliseconds, so the limits are
			// 10 seconds since the first stamp and 30 minutes since the other. m_tickCount_2 is
			// consumed (set to -1) on the first data fetch.
			if (m_wappinfo_enabled)
			{
				if (fetchData)
				{
					tickCount = m_tickCount_2;
					m_tickCount_2 = -1;
					if (tickCount != -1)
					{			
						if (tickCount == 0 || Environment.TickCount - tickCount < 10000)
						{
							throw new LicenseException(this.GetType(), this, ResourceStrings.EvaluationExceptionMessage);
						}
					}
					if (m_tickCount_1 == -1 || m_tickCount_1 == 0
						|| Environment.TickCount - m_tickCount_1 > 1800000)
					{
						m_tickCount_1 = -1;
						throw new LicenseException(this.GetType(), this, ResourceStrings.EvaluationLimitMessage);
					}
				}
			}

			string[] tvn = null;
			if (fetchData)
			{
				// Names are resolved before BeforeFill so handlers see the target views. They are
				// resolved again afterwards, and the second result is what AfterFill receives.
				tvn = m_diag_session.ResolveViewNames(tableViewNames);
				RaiseBeforeFill(ref filter, tvn);
				tvn = m_diag_session.ResolveViewNames(tableViewNames);
			}

			m_filter_conditions = filter;
			// The schema-creation flag is true only for a session not yet filled with structure.
			// The caller's original name list, not the resolved one, is passed on.
			m_diag_session.Fill(filter, !FilledWithSchema, fetchData,
				null, tableViewNames, m_dynamic_connections, null);
			// Data table sources can be attached only after the first structural fill, because
			// GetTableForView needs the session's rowsets.
			if (firstSchemaFill)
			{
				AttachDataTableSources();
			}

			if (fetchData)
			{
				RaiseAfterFill(filter, tvn);
			}

			// With recreate, every view is rebuilt; otherwise only views that have no internal
			// view yet.
			RefreshViews(recreate);

			// The binding tree is rebuilt only after a recreate or the first data fill. Reading
			// BindingContext under m_internal_change keeps OnBindingContextChanged from rebuilding
			// it a second time.
			if (recreate || firstFill)
			{
				if (m_internal_change == 0)
				{
					m_internal_change++;
					try
					{
						BindingContext bc = BindingContext;
						m_binding_context = bc;
						if (bc != null)
						{
							if (m_binding_contexts != null)
							{
								foreach (BindingSynchronizer context1 in m_binding_contexts)
								{
									context1.Detach();
								}
								m_binding_contexts.Clear();
							}

							// Root call: empty relation name and no accessors, so no synchronizer
							// is made at this level and only the top-level lists are walked.
							GetBindingContext(bc, null, "", null);
						}
					}
					finally
					{
						m_internal_change--;
					}
				}
				// Runs even when the guard skipped the rebuild, so existing currency managers pick
				// up the new rows.
				RefreshCurrencyManagers();
			}
		}

		/// <summary>
		/// For each synchronizer, the InternalView is reloaded before the currency manager
		/// refreshes, so the manager counts the new rows. A Reset notification with index -1 then
		/// tells bound controls to redraw the whole list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RefreshCurrencyManagers()
		{
			if (m_binding_contexts != null)
			{
				for (int i = 0; i < m_binding_contexts.Count; i++)
				{
					BindingSynchronizer context1 = m_binding_contexts[i]
						as BindingSynchronizer;
					if (context1 != null)
					{
						InternalView iv = context1.GetCurrencyManager().List as InternalView;
						if (iv != null)
							iv.Reload();
						context1.GetCurrencyManager().Refresh();
						if (iv != null)
							iv.FireChangeNotification(
								ListChangedType.Reset, -1);
					}
				}
			}
		}

		internal void RefreshAllViews()
		{
			RefreshViews(false);
		}

		/// <summary>
		/// Assumes a session exists, since it is dereferenced after the loop. Views without an
		/// internal view are always rebuilt, and every view is rebuilt when recreate is true.
		/// </summary>
		internal void RefreshViews(bool recreate)
		{
			foreach (C1DataView dv in m_data_view_list)
			{
				if (dv.IntView == null || recreate)
					dv.RefreshView(true, true);
			}
			m_diag_session.RowsetSession.NotifyReset();
		}

		/// <summary>
		/// Removes all rows from all data set tables.
		/// </summary>
		[C1Description("C1DataSet.Clear", "Removes all rows from all data set tables.")]
		public void Clear()
		{
			// Without a structured session there is nothing to clear, so the call returns silently
			// instead of throwing.
			if (!FilledWithSchema)
				return;

			// A null list clears rows in every table view of the session.
			m_diag_session.Clear(null);
		
			RefreshAllViews();
		}

		/// <summary>
		/// Removes the rows of the specified table views.
		/// </summary>
		public void Clear(string[] tableViewNames)
		{
			if (!FilledWithSchema)
				return;

			m_diag_session.Clear(tableViewNames);

			RefreshAllViews();
		}

		/// <summary>
		/// For DataAccessMode = VirtualAutomatic, stops background fetch, if it is in progress.
		/// </summary>
		[C1Description("C1DataSet.StopAsyncFetch", "For DataAccessMode = VirtualAutomatic, stops background fetch, if it is in progress.")]
		public void StopAsyncFetch(string tableViewName)
		{
			// A null or empty name cancels background fetching on every table view of the diagram.
			// A name stops only that view, and throws ArgumentException when no view has that
			// name.
			Diagram d = Diagram;
			if (d == null) return;
			bool found = false;
			RowsetBase rowset;
			foreach (TableView tv in d.TableViews)
			{
				if (tableViewName != null
					&& tableViewName.Length != 0)
				{
					if (tv.Name != tableViewName)
						continue;
					found = true;
				}
				rowset = m_diag_session.FindViewRowset(tv);
				if (rowset.GetDiagramTracker() != null)
				{
					rowset.GetDiagramTracker().Cancel();
				}
			}
			if (tableViewName != null
				&& tableViewName.Length != 0
				&& !found)
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Updates (commits) changed rows to the database.
		/// </summary>
		[C1Description("C1DataSet.Update", "Updates (commits) changed rows to the database.")]
		public void Update()
		{
			Update(null);
		}

		/// <summary>
		/// Updates (commits) changed rows to the database. If the update fails and
		/// the error is not handled, an <see cref="OperationFailureException"/> is thrown.
		/// </summary>
		/// <param name="tableNames">Names of the tables to be updated. If null,
		/// all tables are updated.</param>
		[C1Description("C1DataSet.Update", "Updates (commits) changed rows to the database.")]
		public virtual void Update(string[] tableNames)
		{
			// Copies created by GetChanges commit as a whole through a data service or an
			// UpdateCommitter. Other instances submit through the session, in a loop that repeats
			// while UpdateError handlers return Continue.
			if (m_update_disabled_before_init)
			{
				throw new DisabledOperationException(null, null, null, 
					OperationEnum.Update, OperationEnum.Initialization);
			}

			if (!FilledWithSchema)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}

			string error_message = "";
			if (m_inside_get_changes)
			{
				// A GetChanges copy always commits all its tables; passing names to it is
				// rejected.
				if (tableNames != null)
				{
					throw new InvalidOperationException(ResourceStrings.UpdateWithoutParametersMessage);
				}
				
				m_diag_session.RowsetSession.BeginUpdate();

				try
				{
					// Schema connections are initialized for the commit and reset in the inner
					// finally, while Begin/EndUpdate bracket the whole operation even if
					// initialization fails.
					m_schema_def_comp.Schema.InitializeConnections();
					try
					{
						// Records the session being committed so code reached during the commit
						// can read it through UpdateDiagramSession.
						m_update_diag_session = m_diag_session;

						RemoteDataService data_service = null;
						if (m_data_library.Length != 0)
							data_service = this.RemoteDataService;
						if (data_service != null)
							data_service.Update(this, m_dynamic_connections, true);
						else
						{
							UpdateCommitter committer = new UpdateCommitter(m_diag_session);
							try
							{
								committer.Commit(m_dynamic_connections, 
									ref error_message, true);
							}
							finally
							{
								committer.Close();
							}
						}
					}
					finally
					{
						m_schema_def_comp.Schema.ResetConnections();
					}
				}
				finally
				{
					m_diag_session.RowsetSession.EndUpdate();
				}
				return;
			}
			
			DataSetEventStatusEnum error_status = DataSetEventStatusEnum.Continue;
			Exception event_error = null;
			// Example: the first SubmitChanges throws, and a handler sets Status to Continue, so
			// the loop retries; the second attempt returns true and the loop breaks. With no
			// UpdateError handler the status is ErrorsOccured and the exception below is thrown.
			// Skip ends the loop without an error.
			while (error_status == DataSetEventStatusEnum.Continue)
			{
				// Reset on each pass so a retry's failure does not report the previous attempt's
				// message or exception.
				error_message = "";
				event_error = null;
				try
				{
					if (m_diag_session.SubmitChanges(
						ref error_message, tableNames, 
						m_dynamic_connections))
					{
						break;
					}
				}
				catch (Exception ee)
				{
					error_message = ee.Message;
					event_error = ee;
				}
				error_status = RaiseUpdateError(event_error);
			}
			if (error_status == DataSetEventStatusEnum.ErrorsOccured)
			{
				// Uses the last attempt's message when it has one, else the generic update-failed
				// text, and keeps the exception as the inner cause.
				throw new OperationFailureException(error_message.Length != 0
					? error_message : ResourceStrings.UpdateFailedMessage, 
					event_error, OperationEnum.Update);
			}
		}

		/// <summary>
		/// Gets a copy of the data set containing all changes to simple tables made to it since
		/// it was last filled, or since AcceptChanges was called. Composite tables and table views
		/// are empty in the resulting data set.
		/// </summary>
		/// <returns></returns>
		[C1Description("C1DataSet.GetChanges", "Gets a copy of the data set containing all changes to simple tables made to it since it was last filled, or since AcceptChanges was called. Composite tables and table views are empty in the resulting data set.")]
		public C1DataSet GetChanges()
		{
			// The default covers added, deleted and modified rows across all tables (null list).
			return GetChanges(null, DataRowStateEnum.Added 
				| DataRowStateEnum.Deleted | DataRowStateEnum.Modified);
		}

		/// <summary>
		/// Gets a copy of the data set containing the changes to simple tables made to it since
		/// it was last filled, or since AcceptChanges was called, filtered by table names
		/// and row states.
		/// </summary>
		/// <param name="tableNames">Names of the tables.</param>
		/// <param name="rowStates">DataRowState combination.</param>
		/// <returns></returns>
		[C1Description("C1DataSet.GetChanges", "Gets a copy of the data set containing all changes to simple tables made to it since it was last filled, or since AcceptChanges was called. Composite tables and table views are empty in the resulting data set.")]
		public C1DataSet GetChanges(string[] tableNames, DataRowStateEnum rowStates)
		{
			// Builds a new C1DataSet holding only changed simple-table rows. It shares this
			// instance's schema components, and its flag marks it so its Update commits the batch
			// as a whole.
			if (m_diag_session == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			DataSet ds = m_diag_session.GetChangedTables(tableNames, rowStates, null);
			// A null changed-tables result is passed through as a null data set.
			if (ds == null)
				return null;
			// Mark values are assigned on the extracted tables before they are merged into the
			// copy's session.
			m_diag_session.AssignMarkValues(ds);
			C1DataSet res = new C1DataSet(null, ResourceStrings.ProtectionToken);
			res.m_inside_get_changes = true;
			res.m_data_library = this.m_data_library;
			res.m_schema_class_name = this.m_schema_class_name;
			res.m_data_set_def = this.m_data_set_def;
			res.m_schema_def_comp = m_schema_def_comp;
			res.m_schema_def = m_schema_def;
			// The copy's session is built from this instance's Diagram and set through
			// DiagramSession. The copy had no session, so that setter detaches nothing.
			C1.Data.InternalImpl.DiagramSession session = 
				new C1.Data.InternalImpl.DiagramSession(res, m_schema_def_comp, Diagram);
			res.DiagramSession = session;
			session.MergeData(ds);
			return res;
		}

		/// <summary>
		/// Merges the parameter data set containing only simple table data into this data set.
		/// </summary>
		/// <param name="dataSet"></param>
		[C1Description("C1DataSet.Merge", "Merges the parameter data set containing only simple table data into this (caller) data set.")]
		public void Merge(C1DataSet dataSet)
		{
			// Accepts only a data set whose internal tables are empty, meaning only simple-table
			// rows. It applies a copy of the other set's exposed data to this session, then
			// rebuilds objects from storage and refreshes views.
			if (m_diag_session == null)
			{
				RefreshStructure();
			}
			if (m_diag_session == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			if (dataSet.DiagramSession == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			foreach (DataTable t in dataSet.DiagramSession.InternalDataSet.Tables)
			{
				if (t.Rows.Count != 0)
				{
					throw new InvalidOperationException(ResourceStrings.MergeSimpleRowsOnlyMessage);
				}
			}
			{
				// Applying a copy leaves the source data set untouched; the copy is disposed as
				// soon as it has been applied.
				DataSet ds = dataSet.DiagramSession.ExposedDataSet.Copy();
			
				m_diag_session.RowsetSession.BeginUpdate();
				try
				{
					try
					{
						m_diag_session.ApplyChanges(ds);
					}
					finally
					{
						ds.Dispose();
					}

					// Runs inside the update bracket so notifications from restoring and
					// refreshing are grouped until EndUpdate.
					m_diag_session.RowsetSession.RestoreObjectsFromStorage(false);
					RefreshAllViews();
				}
				finally
				{
					m_diag_session.RowsetSession.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Commits all the changes made to the data set since it was filled with data
		/// or the last time AcceptChanges or RejectChanges was called.
		/// </summary>
		[C1Description("C1DataSet.AcceptChanges", "Commits all the changes made to the data set since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void AcceptChanges()
		{
			if (m_diag_session == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			// The rowset session accepts first, then the schema component is told, with the
			// session and DataSetDef name, so its handlers see the accepted state.
			m_diag_session.RowsetSession.AcceptChanges();
			m_schema_def_comp.OnAcceptChanges(m_diag_session, m_data_set_def, null, null, null);
		}


		/// <summary>
		/// Rolls back all changes made to the data set since it was filled with data
		/// or the last time AcceptChanges or RejectChanges was called.
		/// </summary>
		[C1Description("C1DataSet.RejectChanges", "Rolls back all changes made to the data set since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void RejectChanges()
		{
			if (m_diag_session == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			// Same order as AcceptChanges: the rows are rolled back before the schema component is
			// notified.
			m_diag_session.RowsetSession.RejectChanges();
			m_schema_def_comp.OnRejectChanges(m_diag_session, m_data_set_def, null, null, null);
		}

		/// <summary>
		/// Gets a value indicating whether the C1DataSet has changes, including new,
		/// deleted, or modified rows.
		/// </summary>
		/// <returns></returns>
		[C1Description("C1DataSet.HasChanges", "Gets a value indicating whether the data set has changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges()
		{
			// Without a session there is nothing to report. Only the exposed data set is
			// consulted, not the internal one.
			if (m_diag_session == null)
				return false;
			return m_diag_session.ExposedDataSet.HasChanges();
		}

		/// <summary>
		/// Gets a value indicating whether the C1DataSet has changes, including new rows,
		/// deleted rows, or modified rows filtered by DataRowStateEnum.
		/// </summary>
		/// <returns></returns>
		[C1Description("C1DataSet.HasChanges", "Gets a value indicating whether the data set has changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges(DataRowStateEnum rowState)
		{
			if (m_diag_session == null)
				return false;
			// The library's row-state enum is converted to the ADO.NET DataRowState before the
			// check.
			return m_diag_session.ExposedDataSet.HasChanges(
				RowEnumConverter.ToDataRowState(rowState));
		}

		/// <summary>
		/// Sets the execution mode affecting actions invoked while 
		/// handling another action. 
		/// </summary>
		/// <param name="mode"></param>
		[C1Description("C1DataSet.PushExecutionMode", "Sets the execution mode affecting actions invoked while handling another action.")]
		public void PushExecutionMode(ExecutionModeEnum mode)
		{
			if (m_diag_session ==  null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			// Only Immediate maps to State1; every other mode becomes State5. The ExecutionMode
			// getter applies the reverse mapping, treating anything but State1 as Deferred.
			CellState t = CellState.State5;
			switch (mode)
			{
				case ExecutionModeEnum.Immediate:
					t = CellState.State1;
					break;
			}
			m_diag_session.RowsetSession.PushExecutionMode(t);
		}

		/// <summary>
		/// Restore the execution mode affecting actions invoked while 
		/// handling another action. 
		/// </summary>
		[C1Description("C1DataSet.PopExecutionMode", "Restore the execution mode affecting actions invoked while handling another action.")]
		public void PopExecutionMode()
		{
			// Unlike PushExecutionMode this does not check for a session, so it must follow a
			// successful push.
			m_diag_session.RowsetSession.PopExecutionMode();
		}

		/// <summary>
		/// Writes XML data from the data set to the specified file.
		/// </summary>
		/// <param name="fileName">The file to which the XML data will be written.</param>
		[C1Description("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(string fileName)
		{
			// Writes indented XML to the file and closes the writer even when writing fails.
			XmlTextWriter xtr = new XmlTextWriter(fileName, null);
			try
			{
				xtr.Formatting = Formatting.Indented;
				WriteXml(xtr);
			}
			finally
			{
				xtr.Close();
			}
		}

		/// <summary>
		/// Writes XML data from the data set to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to which the XML data will be written.</param>
		[C1Description("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(Stream stream)
		{
			// The writer is flushed but not closed, so the stream stays open for the caller.
			XmlTextWriter xtr = new XmlTextWriter(stream, null);
			xtr.Formatting = Formatting.Indented;
			WriteXml(xtr);
			xtr.Flush();
		}

		/// <summary>
		/// Writes XML data from the data set to the specified XmlTextWriter.
		/// </summary>
		[C1Description("C1DataSet.WriteXml", "Writes XML data from the data set.")]
		public void WriteXml(XmlTextWriter writer)
		{
			// Writes one root element containing, in order: a schema block whose extended
			// properties carry the flags, a schema block carrying the user's ExtendedProperties,
			// then the exposed and internal diffgrams. ReadXml consumes the parts in exactly this
			// order.
			if (m_diag_session == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}

			DataSet ds = null;
			writer.WriteStartDocument();
			writer.WriteStartElement(ResourceStrings.DataSetTypeName);
			ds = new DataSet();
			ds.Locale = System.Globalization.CultureInfo.InvariantCulture;

			// False is written as an empty string because ReadXml treats any non-empty value as
			// true.
			ds.ExtendedProperties.Add("EnforceConstraints", 
				(m_diag_session.ExposedDataSet.EnforceConstraints ? "true" : ""));
			ds.ExtendedProperties.Add("CreatedByGetChanges", 
				(m_inside_get_changes ? "true" : ""));
			ds.ExtendedProperties.Add("DynamicConnections", 
				new SerializableConnections(m_dynamic_connections).ToXml());
			for (int i = 0; i < m_diag_session.ExposedDataSet.Tables.Count; i++)
			{
				DataTable t = m_diag_session.ExposedDataSet.Tables[i];
				if (t.Columns.Contains("_C1Data_MarkColumn"))
				{
					// One key per exposed table holding the mark column, suffixed with the table
					// index. For example, tables 0 and 2 give TableWithMarkColumn_0 and
					// TableWithMarkColumn_2, each holding the table name.
					ds.ExtendedProperties.Add("TableWithMarkColumn_" + i.ToString(CultureInfo.InvariantCulture),
						t.TableName);
				}
			}
			// Only the schema of this empty data set is written. ADO.NET emits its extended
			// properties as msprop: attributes, which ReadXml scans.
			ds.WriteXmlSchema(writer);

			// A second empty data set carries the user's extended properties in its own schema
			// block, so they stay separate from the internal flags.
			ds = new DataSet();
			ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
			IDictionaryEnumerator p2 = m_extended_props_collection.GetEnumerator();
			while (p2.MoveNext())
			{
				ds.ExtendedProperties.Add(p2.Key, p2.Value);
			}
			ds.WriteXmlSchema(writer);

			// Exposed data must come before internal data; ReadXml loads them in the same order.
			m_diag_session.ExposedDataSet.WriteXml(
				writer, XmlWriteMode.DiffGram);
			m_diag_session.InternalDataSet.WriteXml(
				writer, XmlWriteMode.DiffGram);
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Reads XML data into the data set from the specified file.
		/// </summary>
		[C1Description("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(string fileName)
		{
			// The file is opened read-only and closed when reading ends.
			using (Stream fileStream = new FileStream(fileName, 
					  FileMode.Open, FileAccess.Read))
			{
				ReadXml(fileStream);
			}
		}

		/// <summary>
		/// Reads XML data into the data set from the specified stream.
		/// </summary>
		[C1Description("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(Stream stream)
		{
			// DTD processing is prohibited and no resolver is set before parsing the stream.
			XmlTextReader xmlReader = new XmlTextReader(stream);
			xmlReader.DtdProcessing = DtdProcessing.Prohibit;
			xmlReader.XmlResolver = null;
			ReadXml(xmlReader);
		}

		/// <summary>
		/// Reads XML data into the data set from the specified reader.
		/// </summary>
		[C1Description("C1DataSet.ReadXml", "Reads XML data into the data set.")]
		public void ReadXml(XmlReader reader)
		{
			// Replaces all rows with the XML contents. The structure is built first if needed,
			// then the rows are cleared and constraints are disabled on both data sets while
			// loading.
			if (m_diag_session == null)
			{
				RefreshStructure();
			}

			if (m_diag_session == null
				|| m_schema_def_comp == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}

			m_diag_session.Clear(null);
			// Saved so the finally block can restore them. The exposed value may be replaced by
			// the EnforceConstraints flag stored in the XML.
			bool enforce_constraints = m_diag_session.ExposedDataSet.EnforceConstraints;
			bool enforce_constraints2 = m_diag_session.InternalDataSet.EnforceConstraints;
			m_diag_session.ExposedDataSet.EnforceConstraints = false;
			m_diag_session.InternalDataSet.EnforceConstraints = false;
			try
			{
				reader.MoveToContent();
				reader.ReadStartElement();
				DataSet ds = new DataSet();
				ds.Locale = System.Globalization.CultureInfo.InvariantCulture;

				// Steps into the first schema block and skips non-element nodes up to the element
				// whose attributes hold the msprop flags written by WriteXml.
				reader.ReadStartElement();
				while (reader.NodeType != XmlNodeType.Element)
					reader.Read();
				int k = reader.AttributeCount;
				for (int j = 0; j < k; j++)
				{
					reader.MoveToAttribute(j);
					if (reader.Name == "msprop:CreatedByGetChanges")
					{
						// Marks this instance as a GetChanges copy when the stored flag is
						// non-empty, which switches Update to the whole-batch commit path.
						m_inside_get_changes = (reader.Value.Length != 0);
					}
					else if (reader.Name == "msprop:EnforceConstraints")
					{
						enforce_constraints = (reader.Value.Length != 0);
					}
					else if (reader.Name == "msprop:DynamicConnections")
					{
						this.m_dynamic_connections = 
							SerializableConnections.FromXml(reader.Value, m_schema_def_comp.Schema);
					}
					else if (reader.Name.StartsWith("msprop:TableWithMarkColumn_"))
					{
						// The mark column is added before the diffgrams load, so its stored values
						// have a column to land in. Unknown table names yield null and are
						// ignored.
						DataTable t = m_diag_session.ExposedDataSet.Tables[reader.Value];
						if (t != null && !t.Columns.Contains("_C1Data_MarkColumn"))
						{
							t.Columns.Add("_C1Data_MarkColumn", typeof(int));
						}
					}
				}
				// Skips the rest of that element and closes the first schema block, leaving the
				// reader at the second schema.
				reader.Skip();
				reader.ReadEndElement();

				ds = new DataSet();
				ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
				ds.ReadXmlSchema(reader);

				IDictionaryEnumerator en = ds.ExtendedProperties.GetEnumerator();
				while (en.MoveNext())
				{
					// Stored properties are merged into the existing collection, overwriting equal
					// keys; existing keys absent from the XML are kept.
					m_extended_props_collection[en.Key] = en.Value;
				}

				m_diag_session.ExposedDataSet.ReadXml(reader, XmlReadMode.DiffGram);
				m_diag_session.InternalDataSet.ReadXml(reader, XmlReadMode.DiffGram);

				// The caller's reader is closed here, so nothing after the data set element can be
				// read from it.
				reader.Close();

				// Domain objects are rebuilt from the loaded storage, and the session counts as
				// filled, so Filled reports true without a database fetch.
				m_diag_session.RowsetSession.RestoreObjectsFromStorage(true);
				m_diag_session.FilledWithData = true;
				RefreshAllViews();
			}
			finally
			{
				m_diag_session.ExposedDataSet.EnforceConstraints = enforce_constraints;
				m_diag_session.InternalDataSet.EnforceConstraints = enforce_constraints2;
			}
		}

		/// <summary>
		/// Creates and fills with data an ADO.NET data set consisting of this data set's table views. 
		/// </summary>
		/// <returns></returns>
		[C1Description("C1DataSet.GetExportDataSet", "Creates and fills with data an ADO.NET data set consisting of this data set's table views.")]
		public DataSet GetExportDataSet()
		{
			// The default exports both schema and rows.
			return GetExportDataSet(false);
		}
		
		/// <summary>
		/// Creates an ADO.NET data set consisting of this data set's table views and
		/// optionally fills it with the data.
		/// </summary>
		/// <param name="schemaOnly">
		/// If <c>true</c>, only the schema (i.e. tables definitions) will be exported.
		/// <para>If <c>false</c>, both schema and data will be exported.</para>
		/// </param>
		/// <returns></returns>
		[C1Description("C1DataSet.GetExportDataSet", "Creates and fills with data an ADO.NET data set consisting of this data set's table views.")]
		public DataSet GetExportDataSet(bool schemaOnly)
		{
			// At run time, an instance with no data is filled first with an empty filter. In
			// design mode only the schema is available, so rows come from whatever the table views
			// already hold.
			if (!this.InDesignMode)
			{
				if (m_diag_session == null || !m_diag_session.FilledWithData)
				{
					this.Fill();
				}
			}
		
			C1.Data.SchemaObjects.Schema schema = this.Schema;
			if (schema == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			if (m_data_set_def.Length == 0)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			C1.Data.SchemaObjects.DataSetDef dataSetDef = schema.DataSetDefs[m_data_set_def];
			if (dataSetDef == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}

			// The data set is named after the DataSetDef and uses the locale captured at
			// construction. Each table view becomes a table whose columns use the view's field
			// names and types.
			DataSet dataSet = new DataSet(m_data_set_def);
			dataSet.Locale = this.m_locale; 
			foreach (TableView table_view in dataSetDef.TableViews)
			{
				DataTable t = dataSet.Tables.Add(table_view.Name);
				foreach (TableViewField f in table_view.Fields)
				{
					t.Columns.Add(f.Name, f.Type);
				}
			}

			// add relations
			foreach (ViewRelation vr in dataSetDef.ViewRelations)
			{
				// A composite relation is reduced to its simple relation, and relations without
				// one, or without a parent or child view, are skipped.
				SimpleRelation sr = vr.Relation as SimpleRelation;
				if (vr.Relation is CompositeRelation)
					sr = ((CompositeRelation)(vr.Relation)).SimpleRelation;
				if (sr == null)
					continue;
				TableView parent = vr.Parent;
				if (parent == null) continue;
				TableView child = vr.Child;
				if (child == null) continue;
				// When the relation's parent table is the child view's table, the relation runs
				// the other way, so each join's parent and child fields are swapped.
				bool invert_pc_relation = vr.Relation != null
					&& vr.Relation.Parent == vr.Child.Table;
				ArrayList columns1 = new ArrayList();
				ArrayList columns2 = new ArrayList();
				foreach (JoinCondition j in sr.Joins)
				{
					TableField parent_field = invert_pc_relation ? j.ChildField : j.ParentField;
					TableField child_field = invert_pc_relation ? j.ParentField : j.ChildField;
					if (parent_field == null || child_field == null) continue;
					TableViewField field1 = null;
					TableViewField field2 = null;
					foreach (TableViewField f in parent.Fields)
					{
						// Composite fields are unwrapped to their underlying table field so they
						// can match the join's fields.
						TableField tf = f.TableField;
						if (tf is CompositeTableField)
							tf = ((CompositeTableField)tf).TableViewField.TableField;
						if (tf == parent_field)
						{
							field1 = f;
							break;
						}
					}
					foreach (TableViewField f in child.Fields)
					{
						TableField tf = f.TableField;
						if (tf is CompositeTableField)
							tf = ((CompositeTableField)tf).TableViewField.TableField;
						if (tf == child_field)
						{
							field2 = f;
							break;
						}
					}
					// If any join cannot be matched to view fields, the pairs found so far are
					// discarded. Example: with two joins where only the first maps, columns1 is
					// cleared and no relation is added.
					if (field1 == null || field2 == null)
					{
						columns1.Clear();
						break;
					}
					columns1.Add(dataSet.Tables[parent.Name].Columns[field1.Name]);
					columns2.Add(dataSet.Tables[child.Name].Columns[field2.Name]);
				}
				if (columns1.Count != 0)
				{
					// The relation is added without constraints, so exported rows need no matching
					// parents.
					dataSet.Relations.Add(vr.Name,
						(DataColumn[])columns1.ToArray(typeof(DataColumn)),
						(DataColumn[])columns2.ToArray(typeof(DataColumn)),
						false);
				}
			}
			if (!schemaOnly)
			{
				foreach (TableView tv in dataSetDef.TableViews)
				{
					C1DataTable tvSrc = this.TableViews[tv.Name];
					DataTable tvExp = dataSet.Tables[tv.Name];
					foreach (C1DataRow r in tvSrc.Rows)
					{
						// Rows are copied by value and accepted, so every exported row is
						// Unchanged and the export reports no pending changes.
						DataRow r_exp = tvExp.Rows.Add(r.ItemArray);
						r_exp.AcceptChanges();
					}
				}
			}
			return dataSet;
		}

		/// <summary>
		/// Begins a change of the data set storage.
		/// </summary>
		public void StorageChangeBegin()
		{
			// Starts the storage-change protocol: StorageChangeBegin, then StorageChanged, then
			// any GetDefaultTableViewRows / SetTableViewRows calls, then StorageChangeEnd. Only
			// one collector may be active at a time.
			if (m_diag_session == null)
			{
				throw new InvalidOperationException(
					ResourceStrings.ObjectClosedMessage);
			}

			if (m_row_collector != null)
			{
				throw new InvalidOperationException(
					ResourceStrings.StorageChangeBeginRepeatMessage);
			}
			m_row_collector = 
				new RowCollector(m_diag_session);
		}
		
		/// <summary>
		/// Marks the storage as changed, resetting the table views.
		/// </summary>
		public void StorageChanged()
		{
			StorageChanged(true);
		}

		/// <summary>
		/// Marks the storage as changed.
		/// </summary>
		/// <param name="clearTableViews">Whether the table views are to be reset.</param>
		public void StorageChanged(bool clearTableViews)
		{
			if (m_row_collector == null)
			{
				throw new InvalidOperationException(ResourceStrings.StorageChangeBeginMissingMessage);
			}
			// Requires StorageChangeBegin first. The flag is passed to the collector to choose
			// whether table views are reset.
			m_row_collector.Begin(clearTableViews);
		}

		public ArrayList GetDefaultTableViewRows(string tableViewName)
		{
			if (m_row_collector == null)
			{
				throw new InvalidOperationException(ResourceStrings.StorageChangeBeginMissingMessage);
			}
			// Returns the rows the collector relates to the named view; valid only between Begin
			// and End.
			return m_row_collector.GetRelatedRows(tableViewName);
		}

		public void SetTableViewRows(string tableViewName, 
			ICollection tableRows, string fillSort)
		{
			if (m_row_collector == null)
			{
				throw new InvalidOperationException(ResourceStrings.StorageChangeBeginMissingMessage);
			}
			// Fills the named view from the given table rows in the given sort order through the
			// active collector.
			m_row_collector.FillTableView(tableViewName, tableRows, fillSort);
		}

		public void StorageChangeEnd()
		{
			if (m_row_collector == null)
			{
				throw new InvalidOperationException(ResourceStrings.StorageChangeBeginMissingMessage);
			}
			// The collector finishes its work before being cleared, so a new Begin is allowed
			// afterwards.
			m_row_collector.Finish();
			m_row_collector = null;
		}

		/// <summary>
		/// Gives the session back to the schema's pool when a schema exists and clears its link to
		/// this instance. Afterwards FilledWithSchema and Filled both report false.
		/// </summary>
		protected internal void DetachDiagramSession()
		{
			if (m_diag_session == null)
				return;
			if (m_schema_def_comp != null)
				m_schema_def_comp.ObjectPool.ReturnDiagramSessionToPool(m_diag_session);

			m_diag_session.DataSet = null;
			m_diag_session = null;
		}

		/// <summary>
		/// Loads the schema, then AutoFill builds the structure, and fetches data only when
		/// FillOnRequest is set. The counter keeps the binding-context handler from reacting
		/// meanwhile.
		/// </summary>
		protected internal virtual void RefreshStructure()
		{
			this.EnsureSchema();
			m_internal_change++;
			try
			{
				AutoFill(false);
			}
			finally
			{
				m_internal_change--;
			}
		}

		/// <summary>
		/// Derived types can override how the session is obtained. The base always builds a new
		/// session from the DataSetDef named by DataSetDef.
		/// </summary>
		protected virtual C1.Data.InternalImpl.DiagramSession GetOrCreateDiagramSession()
		{
			C1.Data.SchemaObjects.DataSetDef dataSetDef = 
				m_schema_def_comp.Schema.DataSetDefs[m_data_set_def];
			return new C1.Data.InternalImpl.DiagramSession(this, m_schema_def_comp, dataSetDef);
		}

		/// <summary>
		/// The base returns null, so GetSchemaContainerInstance falls back to its static cache.
		/// </summary>
		protected virtual object GetSchemaContainer(Type schemaClass)
		{
			return null;
		}

		/// <summary>
		/// Returning false makes GetSchemaContainerInstance store the new container in the static
		/// cache.
		/// </summary>
		protected virtual bool SaveSchemaContainer(object schemaContainer)
		{
			return false;
		}

		protected internal virtual bool IsMemoryResident(
			C1.Data.SchemaObjects.TableView tableView)
		{
			return false;
		}

		/// <summary>
		/// Does nothing without a schema component or when the schema is unchanged. Otherwise the
		/// session is detached so the next fill builds from the new schema.
		/// </summary>
		protected void SetSchema(C1.Data.SchemaObjects.Schema schema)
		{
			if (m_schema_def_comp == null)
				return;
			if (m_schema_def_comp.Schema == schema)
				return;
			m_schema_def_comp.SetSchema(schema);
			DetachDiagramSession();
		}
		

		/// <summary>
		/// Builds the structure on demand with recreate true. It does nothing when the structure
		/// exists, in design mode, or during web initialization.
		/// </summary>
		internal void AutoFill(bool call_OnValidate)
		{
			if (FilledWithSchema 
				|| InDesignMode 
				|| m_update_disabled_before_init)
				return;

			if (m_schema_def_comp == null)
				EnsureSchema();
			if (m_schema_def_comp == null)
				return;

			FilterConditions filter = new FilterConditions();

			try
			{
				// Data is fetched only when FillOnRequest is true, so with it off this builds the
				// structure alone.
				FillInternal(filter, true, m_fill_on_request, null);
				m_re_raise_fller_error = false;
			}
			catch (Exception ex)
			{
				// With call_OnValidate the error is raised as ErrorsOccured and HandleError
				// throws. Otherwise the first failure uses Continue, which shows a message box.
				// Later failures use Skip, so the box appears once until a fill succeeds and
				// clears the flag.
				DataSetEventStatusEnum status = DataSetEventStatusEnum.Continue;
				if (call_OnValidate)
				{
					status = DataSetEventStatusEnum.ErrorsOccured;
				}
				else
				{
					if (m_re_raise_fller_error)
						status = DataSetEventStatusEnum.Skip;
				}
				status = HandleError(status, ex);
				if (!call_OnValidate && status == DataSetEventStatusEnum.Continue)
					m_re_raise_fller_error = true;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateFilled()
		{
			// Marks the session as holding data without fetching anything; does nothing without a
			// session.
			if (m_diag_session != null)
				m_diag_session.FilledWithData = true;
		}

		/// <summary>
		/// Always drops the current session, then requires a loaded schema that contains the
		/// DataSetDef name, throwing otherwise, and creates a fresh session.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RefreshDiagramSession()
		{
			this.DetachDiagramSession();

			EnsureSchema();

			if (m_schema_def_comp == null)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}
			if (m_schema_def_comp.Schema.DataSetDefs.IndexOf(m_data_set_def) == -1)
			{
				throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
			}

			m_diag_session = GetOrCreateDiagramSession();
		}

		internal void RegisterDataTableSource(BaseDataTableSource source)
		{
			// Duplicate registrations are ignored, so each source appears once.
			if (m_data_table_sources.IndexOf(source) == -1)
				m_data_table_sources.Add(source);
		}

		internal void UnregisterDataTableSource(BaseDataTableSource source)
		{
			if (m_data_table_sources.IndexOf(source) != -1)
				m_data_table_sources.Remove(source);
			// Completes a disposal that Dispose deferred, once no sources or views remain.
			if (m_disposed && m_data_table_sources.Count == 0 && m_data_view_list.Count == 0)
				DoDispose();
		}

		internal void RegisterDataView(C1DataView view)
		{
			// Each view is listed once, even if registered repeatedly.
			if (m_data_view_list.IndexOf(view) == -1)
				m_data_view_list.Add(view);
		}

		internal void UnregisterDataView(C1DataView view)
		{
			if (m_data_view_list.IndexOf(view) != -1)
				m_data_view_list.Remove(view);
			if (m_disposed && m_data_table_sources.Count == 0 && m_data_view_list.Count == 0)
				DoDispose();
		}

		/// <summary>
		/// Matches the table view by reference and returns the first default view, or null.
		/// </summary>
		internal C1DataView FindDefaultView(C1.Data.SchemaObjects.TableView tableView)
		{
			if (tableView == null)
				return null;
			foreach (C1DataView dv in m_data_view_list)
			{
				if (dv.IsDefault && dv.TableView == tableView)
					return dv;
			}
			return null;
		}

		internal C1DataView FindDefaultViewByName(string tableViewName)
		{
			// Null or blank names return null. Otherwise the match is case-insensitive with
			// invariant culture.
			if (tableViewName == null || tableViewName.Trim().Length == 0)
				return null;
			foreach (C1DataView dv in m_data_view_list)
			{
				if (dv.IsDefault && string.Compare(dv.TableViewName, tableViewName, 
					true, CultureInfo.InvariantCulture) == 0)
					return dv;
			}
			return null;
		}

		/// <summary>
		/// Creates the session if needed but does not fill it with data. Returns null when the view
		/// is not in the diagram or has no rowset.
		/// </summary>
		internal C1DataTable GetTableForView(string tableViewName)
		{
			if (!FilledWithSchema)
				RefreshDiagramSession();
			C1.Data.SchemaObjects.TableView tv = FindTableView(tableViewName);
			if (tv == null)
				return null;
			RowsetBase rowset = m_diag_session.FindViewRowset(tv);
			C1DataTable table = null;
			if (rowset != null)
				table = rowset.GetClientTable();
			return table;
		}

		internal C1.Data.SchemaObjects.TableView FindTableView(string tableViewName)
		{
			// Null when there is no diagram or it has no view of that name.
			Diagram d = Diagram;
			if (d != null && d.TableViews.IndexOf(tableViewName) != -1)
				return d.TableViews[tableViewName];
			return null;
		}

		/// <summary>
		/// Runs under a lock on the C1DataSet type, so the static cache is read and filled by one
		/// thread at a time. At run time it tries the instance's override, then the cache keyed by
		/// full type name, and creates the container only if both give nothing. In design mode a
		/// new container is created on every call and never cached.
		/// </summary>
		internal static object GetSchemaContainerInstance(Type schemaClass, 
			bool suppressErrors, C1DataSet dataSet)
		{
			object container = null;
			lock (typeof(C1DataSet))
			{
				if (dataSet == null || !dataSet.InDesignMode)
				{
					if (dataSet != null)
						container = dataSet.GetSchemaContainer(schemaClass);
					if (container == null)
						container = m_schema_container_cache[schemaClass.FullName];
				}
				if (container == null)
				{
					try
					{
						container = Activator.CreateInstance(schemaClass);
						if (dataSet == null || !dataSet.InDesignMode)
						{
							if (dataSet == null || !dataSet.SaveSchemaContainer(container))
								m_schema_container_cache.Add(schemaClass.FullName, container);
						}
					}
					catch (Exception ex)
					{
						if (suppressErrors)
							return null;
						// Reflection wraps constructor exceptions in TargetInvocationException, so
						// the inner exception is rethrown for the caller. With suppressErrors any
						// failure yields null.
						if (ex is TargetInvocationException)
							throw ex.InnerException;
						throw;
					}
				}
			}
			return container;
		}

		internal static C1SchemaDef CreateSchemaDef(Type schemaClass, 
			bool suppressErrors, C1DataSet dataSet)
		{
			C1SchemaDef schemaDef = null;
			object container = GetSchemaContainerInstance(schemaClass, suppressErrors, dataSet);
			if (container == null)
				return null;
			// Takes the first public field of type C1SchemaDef, and if none, the first such public
			// property. A container with neither gives null.
			foreach (FieldInfo field in schemaClass.GetFields())
			{
				if (field.FieldType == typeof(C1SchemaDef))
				{
					schemaDef = (C1SchemaDef)field.GetValue(container);
					break;
				}
			}
			if (schemaDef == null)
			{
				foreach (PropertyInfo property in schemaClass.GetProperties())
				{
					if (property.PropertyType == typeof(C1SchemaDef))
					{
						schemaDef = (C1SchemaDef)property.GetValue(container, null);
						break;
					}
				}
			}
			if (schemaDef != null && dataSet != null)
			{
				// Sets the deployment mode from the instance: web components get WebForms, an
				// empty DataLibraryUrl gives TwoTierClient, and a URL gives ThreeTierClient. At
				// run time the container may come from the shared cache, so these settings land on
				// that shared object.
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

		internal void ResetSchemaAndRefresh()
		{
			// Dropping the component forces LoadSchema to resolve the schema again; errors are
			// suppressed only in design mode.
			m_schema_def_comp = null;
			EnsureSchema();
		}

		internal void ResetSchema(bool suppressErrors)
		{
			m_schema_def_comp = null;
			LoadSchema(suppressErrors);
		}

		internal void EnsureSchema()
		{
			// Errors are suppressed only at design time, so a missing schema class throws at run
			// time but not in the designer.
			LoadSchema(InDesignMode);
		}

		/// <summary>
		/// An already-loaded schema or web initialization makes this a no-op, and an explicit
		/// SchemaDef component wins over the library. Without a DataLibrary nothing is loaded.
		/// </summary>
		internal void LoadSchema(bool suppressErrors)
		{
			if (m_schema_def_comp != null || m_update_disabled_before_init)
				return;
			if (m_schema_def != null)
			{
				SchemaDefComp = m_schema_def;
				return;
			}
			if (m_data_library.Length == 0)
				return;
			Type schemaClass = null;
			if (InDesignMode)
			{
				ISite site = this.Site;
				if (site == null) return;
				ITypeResolutionService typeResolutionService = 
					site.GetService(typeof(ITypeResolutionService)) 
					as ITypeResolutionService;
				if (typeResolutionService == null) return;
				AssemblyName assemblyName = new AssemblyName();
				assemblyName.Name = this.m_data_library;
				// At design time the library is found first through the designer's type resolution
				// service, then among assemblies loaded in the app domain, by case-insensitive
				// name.
				Assembly assembly = typeResolutionService.GetAssembly(assemblyName, false);
				if (assembly == null)
				{
					Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
					for (int i = 0; i < assemblies.Length; i++)
					{
						if (CultureInfo.CurrentUICulture.CompareInfo.Compare(
							assemblies[i].GetName().Name, this.m_data_library, 
							CompareOptions.IgnoreCase) == 0)
						{
							assembly = assemblies[i];
							break;
						}
					}
					if (assembly == null)
					{
						// The last fallback goes through the project automation assemblies. Any
						// missing assembly, type, service or project item ends the search without
						// a schema.
						assemblyName.Name = "EnvDTE";
						Assembly dte_assembly = typeResolutionService.GetAssembly(assemblyName, false);
						assemblyName.Name = "vslangproj80";
						Assembly vslangproj80_assembly = typeResolutionService.GetAssembly(assemblyName, false);
						assemblyName.Name = "vslangproj";
						Assembly vslangproj_assembly = typeResolutionService.GetAssembly(assemblyName, false);
						if (dte_assembly == null || vslangproj80_assembly == null || vslangproj_assembly == null)
							return;
						Type project_item_type = dte_assembly.GetType("EnvDTE.ProjectItem", false, false);
						Type project_type = vslangproj80_assembly.GetType("VSLangProj80.VSProject2", false, false);
						IDesignerHost design_host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
						if (project_item_type == null || project_type == null || design_host == null)
							return;
						object current_project_item = design_host.GetService(project_item_type);
						if (current_project_item == null)
							return;
						MethodInfo pi_getContainingProject = project_item_type.GetMethod("get_ContainingProject");
						object current_project = pi_getContainingProject.Invoke(current_project_item, null);
						if (current_project == null)
							return;
						Type csp_project_type = dte_assembly.GetType("EnvDTE.Project", false, false);
						MethodInfo p_getFileName = csp_project_type.GetMethod("get_FileName");
						string target_path = (string)p_getFileName.Invoke(current_project, null);
						// The copy goes under the project's obj folder. For example, a project
						// file in directory D gives D\obj\ plus the reference's file name.
						target_path = Path.GetDirectoryName(target_path) + @"\obj\";
						MethodInfo p3_getObject = csp_project_type.GetMethod("get_Object");
						object current_project3 = p3_getObject.Invoke(current_project, null);
						MethodInfo p3_getReferences = project_type.GetMethod("get_References");
						object current_references = p3_getReferences.Invoke(current_project3, null);
						Type vs_project_type = vslangproj_assembly.GetType("VSLangProj.References", false, false);
						MethodInfo rt_getEnumerator = vs_project_type.GetMethod("GetEnumerator");
						Type reference3_type = vslangproj80_assembly.GetType("VSLangProj80.Reference3", false, false);
						MethodInfo r3_getPath = reference3_type.GetMethod("get_Path");
						MethodInfo r3_getSourceProject = reference3_type.GetMethod("get_SourceProject");
						MethodInfo r3_getName = reference3_type.GetMethod("get_Name");
						IEnumerator references_enumerator = (IEnumerator)rt_getEnumerator.Invoke(current_references, null);
						while (references_enumerator.MoveNext())
						{
							object reference = references_enumerator.Current;
							// Only references that come from source projects and whose name
							// matches DataLibrary case-insensitively are used. Later matches
							// replace earlier ones, because the loop does not stop.
							if (r3_getSourceProject.Invoke(reference, null) != null)
							{
								string name = (string)r3_getName.Invoke(reference, null);
								if (CultureInfo.CurrentUICulture.CompareInfo.Compare(
									name, this.m_data_library, CompareOptions.IgnoreCase) == 0)
								{
									string source_path = (string)r3_getPath.Invoke(reference, null);
									if (File.Exists(source_path))
									{
										target_path += Path.GetFileName(source_path);
										try
										{
											// Copy failures are ignored; the file is loaded only
											// if the target path exists afterwards.
											File.Copy(source_path, target_path, true);
										}
										catch (Exception)
										{
										}
										if (File.Exists(target_path))
										{
											assembly = Assembly.LoadFrom(target_path);
										}
									}
								}
							}
						}
					}
				}
				if (assembly == null) return;
				object[] attributes1 = assembly.GetCustomAttributes(
					typeof(SchemaClassAttribute), false);
				// The first SchemaClassAttribute on the assembly names the schema class, and its
				// full name is remembered in m_schema_class_name.
				if (attributes1.Length > 0)
				{
					schemaClass = ((SchemaClassAttribute)attributes1[0]).
						SchemaClass;
					m_schema_class_name = schemaClass.FullName;
				}
			}
			else
			{
				// At run time the schema class comes from SchemaClassQualifiedName; an
				// unresolvable name leaves the schema unloaded.
				schemaClass = Type.GetType(SchemaClassQualifiedName);
			}
			if (schemaClass != null)
				SchemaDefComp = CreateSchemaDef(schemaClass, suppressErrors, this);
		}

		/// <summary>
		/// Returns false at run time or when the stamp already matches. Otherwise it records the
		/// stamp, reloads the schema and returns true.
		/// </summary>
		internal bool RefreshDesignSchemaOnce()
		{
			if (m_stamp_value == InitStamp || !InDesignMode)
				return false;
			m_stamp_value = InitStamp;
			this.ResetSchemaAndRefresh();
			return true;
		}

		/// <summary>
		/// Callers must pair true with false; the depth is used by OnBindingContextChanged and
		/// FillInternal to detect internal changes.
		/// </summary>
		internal void SetInternalChangeDepth(bool inside)
		{
			if (inside)
			{
				m_internal_change++;
				return;
			}
			m_internal_change--;
		}

		internal BindingSynchronizer FindCurrencyBinding(InternalView iv)
		{
			if (m_binding_contexts != null)
			{
				foreach (BindingSynchronizer context1 in m_binding_contexts)
				{
					// Returns the first synchronizer whose currency manager's list is exactly this
					// InternalView, or null.
					if (context1.GetCurrencyManager().List == iv)
						return context1;
				}
			}
			return null;
		}

		internal bool HasActiveTableView(string name)
		{
			return m_active_table_views != null 
				&& m_active_table_views.Contains(name);
		}

		private void AddActiveTableView(string name)
		{
			// Created lazily as a case-insensitive dictionary, sized from the current synchronizer
			// count.
			if (m_active_table_views == null)
				m_active_table_views = 
					new HybridDictionary(m_binding_contexts == null 
					? 0 : m_binding_contexts.Count, true);
			if (!m_active_table_views.Contains(name))
				m_active_table_views.Add(name, null);
		}

		internal void RemoveActiveTableView(string name)
		{
			if (m_active_table_views != null)
				m_active_table_views.Remove(name);
		}

		internal CurrentRowChangedEventArgs 
			CreateRowChangedArgs(bool currency, ListChangedType changeType, 
			int itemIndex, BindingSynchronizer vc)
		{
			// Returns null for a missing synchronizer, for a list that is not an InternalView, or
			// for a silent view, so callers raise no event.
			if (vc == null)
				return null;
			InternalView iv = vc.GetCurrencyManager().List as InternalView;
			if (iv == null || iv.isSilent)
				return null;
			C1.Data.SchemaObjects.TableView tv = iv.TableView;
			C1.Data.SchemaObjects.Table lt = iv.Table;
			string tableViewName = "";
			string tableName = "";
			// A view bound to a table view reports both names; one bound only to a table reports
			// the table name and an empty view name.
			if (tv != null)
			{
				tableViewName = tv.Name;
				tableName = tv.TableName;
			}
			else if (lt != null)
			{
				tableName = lt.Name;
			}
			return BaseDataSourceComponent.GetCurrentRowChangedEventArgs(currency, 
				changeType, itemIndex, vc.GetCurrencyManager(), tableName, tableViewName, 
				vc.GetRelationName());
		}

		internal void NotifyRowChanged(InternalView iv, BindingSynchronizer vc,
			ListChangedType changeType, int itemIndex)
		{
			if (iv == null || vc == null)
				return;

			// Only changes from the list the synchronizer currently binds raise an event, and they
			// are reported with currency false.
			if (iv != vc.GetCurrencyManager().List)
				return;

			CurrentRowChangedEventArgs e = CreateRowChangedArgs(
				false, changeType, itemIndex, vc);

			if (e != null)
				RaiseCurrentRowChanged(e, vc);
		}

		#endregion

		#region IListSource, ISupportInitialize
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ContainsListCollection
		{
			get
			{
				return true;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetList()
		{
			// Data binding calls this to get the lists. It reloads the design schema once, builds
			// the structure and may fill data before returning the descriptor list.
			RefreshDesignSchemaOnce();
			RefreshStructure();
			return m_list;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginInit()
		{
			// While set, Tables and TableViews return null.
			m_initializing = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndInit()
		{
			m_initializing = false;
			// Web components block Fill and schema loading while data table sources reload, so the
			// reloads only restore state. The block is lifted afterwards.
			m_update_disabled_before_init = IsWebComponent;
			foreach (BaseDataTableSource source in m_data_table_sources)
			{
				if (source != null)
					source.ReloadData();
			}
			m_update_disabled_before_init = false;
		}
		#endregion

		#region Events
		/// <summary>
		/// Fired before the data set fills with data.
		/// </summary>
		[LocalizedCategory("Fill")]
		[C1Description("C1DataSet.BeforeFill", "Fired before the data set fills with data.")]
		public event FillEventHandler BeforeFill;

		/// <summary>
		/// Fired after the data set is filled with data.
		/// </summary>
		[C1Description("C1DataSet.AfterFill", "Fired after the data set is filled with data.")]
		[LocalizedCategory("Fill")]
		public event FillEventHandler AfterFill;

		/// <summary>
		/// Fired when one of the data set data members changes current row position.
		/// </summary>
		[LocalizedCategory("Misc")]
		[C1Description("C1DataSet.PositionChanged", "Fired when one of the data set data members changes current row position.")]
		public event PositionChangeEventHandler PositionChanged;

		/// <summary>
		/// Fired when current row or field values in the current row have changed in one of the data members.
		/// </summary>
		[LocalizedCategory("Misc")]
		[C1Description("C1DataSet.CurrentRowChanged", "Fired when current row or field values in the current row have changed in one of the data members.")]
		public event CurrentRowChangedEventHandler CurrentRowChanged;

		/// <summary>
		/// Fired when an error occurs committing changes to the database.
		/// </summary>
		[LocalizedCategory("ErrorHandling")]
		[C1Description("C1DataSet.UpdateError", "Fired when an error occurs committing changes to the database.")]
		public event DataSetEventHandler UpdateError;

		/// <summary>
		/// Fired when an error occurs.
		/// </summary>
		[LocalizedCategory("ErrorHandling")]
		[C1Description("C1DataSet.Error", "Fired when an error occurs.")]
		public event DataSetEventHandler Error;

		/// <summary>
		/// Handlers get the current filter and the resolved view names.
		/// </summary>
		internal void RaiseBeforeFill(ref FilterConditions filter, string[] tableViewNames)
		{
			if (BeforeFill != null)
			{
				FillEventArgs args = new FillEventArgs(this, filter, tableViewNames);
				BeforeFill(this, args);
			}
		}

		internal void RaiseAfterFill(FilterConditions filter, string[] tableViewNames)
		{
			if (AfterFill != null)
			{
				FillEventArgs args = new FillEventArgs(this, filter, tableViewNames);
				AfterFill(this, args);
			}
		}

		/// <summary>
		/// The handler's Status decides Update's next step; without a handler the result is
		/// ErrorsOccured, so Update throws.
		/// </summary>
		internal DataSetEventStatusEnum RaiseUpdateError(Exception error)
		{
			if (UpdateError != null)
			{
				DataSetEventArgs args = new DataSetEventArgs(this, 
					DataSetEventStatusEnum.ErrorsOccured, error);
				UpdateError(this, args);
				return args.Status;
			}
			return DataSetEventStatusEnum.ErrorsOccured;
		}

		/// <summary>
		/// In design mode every error is rethrown. Without an entry assembly the status becomes
		/// ErrorsOccured. The Error handler may replace both error and status. Continue shows a
		/// message box; ErrorsOccured throws; Skip and other values return.
		/// </summary>
		internal DataSetEventStatusEnum HandleError(DataSetEventStatusEnum status, Exception error)
		{
			if (InDesignMode)
				throw error;
			if (Assembly.GetEntryAssembly() == null)
				status = DataSetEventStatusEnum.ErrorsOccured;
			if (Error != null)
			{
				DataSetEventArgs args = new DataSetEventArgs(this, status, error);
				Error(this, args);
				error = args.Error;
				status = args.Status;
			}
			switch (status)
			{
				case DataSetEventStatusEnum.Continue:
					string message = error != null && !DbValueHelper.IsNullOrEmptyValue(error.Message)
						? error.Message : ResourceStrings.ErrorsOccurredMessage;
					MessageBox.Show((IWin32Window)null, message, ResourceStrings.ProductErrorTitle, 
						MessageBoxButtons.OK, MessageBoxIcon.Hand, 
						MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
					break;
				case DataSetEventStatusEnum.ErrorsOccured:
					// A null error, for example one cleared by a handler, still throws, using the
					// generic errors-occurred message.
					if (error == null)
						throw new C1DataException(ResourceStrings.ErrorsOccurredMessage);
					throw error;
			}
			return status;
		}

		/// <summary>
		/// Records the relation name as an active table view before any event fires. It then raises
		/// PositionChanged with the currency manager as sender and a currency-type
		/// CurrentRowChanged with a Reset change.
		/// </summary>
		internal void RaisePositionChanged(BindingSynchronizer binding, int position)
		{
			AddActiveTableView(binding.GetRelationName());
			if (PositionChanged != null)
			{
				PositionChangeEventArgs args = new PositionChangeEventArgs(position, 
					binding.GetCurrencyManager(), binding.GetRelationName());
				PositionChanged(binding.GetCurrencyManager(), args);
			}
			CurrentRowChangedEventArgs e = CreateRowChangedArgs(true, 
				ListChangedType.Reset, -1, binding);
			if (e != null)
				RaiseCurrentRowChanged(e, binding);
		}

		internal void RaiseCurrentRowChanged(CurrentRowChangedEventArgs e, BindingSynchronizer binding)
		{
			if (CurrentRowChanged != null)
				CurrentRowChanged(this, e);
			// A current-row change on a master list is passed to every child synchronizer whose
			// parent is this binding, recursively, so detail lists report their new rows too.
			if (e.ChangeType == RowChangedTypeEnum.CurrentRowChanged)
			{
				foreach (BindingSynchronizer child in m_binding_contexts)
				{
					if (child.GetParent() == binding)
					{
						CurrentRowChangedEventArgs childArgs = CreateRowChangedArgs(true, 
							ListChangedType.Reset, -1, child);
						if (childArgs != null)
							RaiseCurrentRowChanged(childArgs, child);
					}
				}
			}
		}
		#endregion

		#region Binding
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AttachDataTableSources()
		{
			// Sources whose table view has no table yet stay unattached until the next first
			// structural fill.
			foreach (BaseDataTableSource source in m_data_table_sources)
			{
				C1DataTable table = GetTableForView(source.TableView);
				if (table != null)
				{
					table.AddDataTableSource(source);
					source.AttachRowset(table.InternalRowset.GetItems());
				}
			}
		}

		protected override void OnBindingContextChanged(object sender, EventArgs e)
		{
			// Ignored during internal changes and in design mode. The property is read under the
			// counter so that the read cannot re-enter this handler.
			if (m_internal_change > 0 || InDesignMode)
				return;
			bool changed = true;
			BindingContext bc = null;
			m_internal_change++;
			try
			{
				bc = BindingContext;
				changed = m_binding_context != bc;
				m_binding_context = bc;
			}
			finally
			{
				m_internal_change--;
			}
			// Rebuilds the binding tree only when the context really changed to a non-null one.
			if (changed && bc != null)
			{
				if (m_binding_contexts != null)
				{
					foreach (BindingSynchronizer context1 in m_binding_contexts)
					{
						context1.Detach();
					}
					m_binding_contexts.Clear();
				}
				GetBindingContext(bc, null, "", null);
			}
		}

		/// <summary>
		/// Walks the list descriptors recursively. Below the root, each list-typed property gets a
		/// synchronizer keyed by owner (or this) and the list name from the accessor path, with the
		/// enclosing level's synchronizer as parent. Example: the root finds a table view "Orders"
		/// and makes a synchronizer with parent null; its relation to "OrderDetails" gives a child
		/// synchronizer whose parent is the "Orders" one.
		/// </summary>
		private void GetBindingContext(BindingContext bindingContext, 
			PropertyDescriptor[] listAccessors, string relationName, 
			BindingSynchronizer parent)
		{
			BindingSynchronizer binding = null;
			if (relationName.Length != 0)
			{
				string listName = m_list.GetListName(listAccessors);
				CurrencyManager cm = bindingContext[
					m_owner != null ? (object)m_owner : this, listName] as CurrencyManager;
				binding = new BindingSynchronizer(this, cm, listName, relationName, 
					ref m_binding_contexts, parent);
			}
			PropertyDescriptorCollection props = m_list.GetItemProperties(listAccessors);
			foreach (PropertyDescriptor pd in props)
			{
				// Only properties that expose an IBindingList are walked. A table view descriptor
				// names the view, and a relation descriptor names the relation's child view.
				if (typeof(IBindingList).IsAssignableFrom(pd.PropertyType))
				{
					TableViewDescriptor tvd = pd as TableViewDescriptor;
					if (tvd != null)
					{
						relationName = tvd.GetTableView().Name;
					}
					else
					{
						RelationPropertyDescriptor rpd = pd as RelationPropertyDescriptor;
						if (rpd != null)
							relationName = rpd.Relation().Child.Name;
					}
					// The accessor path grows by one property per level, which sets the list name
					// used for the child's currency manager.
					PropertyDescriptor[] accessors = new PropertyDescriptor[
						listAccessors == null ? 1 : listAccessors.Length + 1];
					if (listAccessors != null)
						listAccessors.CopyTo(accessors, 0);
					accessors[accessors.Length - 1] = pd;
					GetBindingContext(bindingContext, accessors, relationName, binding);
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the name of the data set in the schema.
		/// </summary>
		[C1Description("C1DataSet.DataSetDef", "Gets or sets the name of the data set in the schema.")]
		[LocalizedCategory("Schema")]
		[Editor("C1.Data.Design.DiagramNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
		public string DataSetDef
		{
			get
			{
				return m_data_set_def;
			}
			set
			{
				// Setting the name does not rebuild the session; RefreshDiagramSession or a
				// recreate fill applies it.
				m_data_set_def = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the data set will be automatically filled
		/// with data when a data bound control requests data from it.
		/// </summary>
		[C1Description("C1DataSet.FillOnRequest", "Gets or sets a value indicating whether the data set will be automatically filled with data when a data bound control requests data from it.")]
		[DefaultValue(true)]
		[LocalizedCategory("Fill")]
		public bool FillOnRequest
		{
			get
			{
				return m_fill_on_request;
			}
			set
			{
				m_fill_on_request = value;
			}
		}

		/// <summary>
		/// True once the session has its structure, even before any rows are fetched. Filled
		/// reports data instead.
		/// </summary>
		internal bool FilledWithSchema
		{
			get
			{
				if (m_diag_session == null) return false;
				return m_diag_session.Filled;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the data set is filled with data.
		/// </summary>
		[LocalizedCategory("Fill")]
		[Browsable(false)]
		[C1Description("C1DataSet.Filled", "Gets a value indicating whether the data set is filled with data.")]
		public bool Filled
		{
			get
			{
				if (m_diag_session == null) return false;
				return m_diag_session.FilledWithData;
			}
		}

		/// <summary>
		/// Gets a <see cref="C1.Data.SchemaObjects.Diagram"/> with the same name as the DataSetDef 
		/// property from the underlying <see cref="C1.Data.SchemaObjects.Schema"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1.Data.SchemaObjects.Diagram Diagram
		{
			get 
			{
				// Null when no schema is loaded or the schema has no DataSetDef with this name.
				if (m_schema_def_comp != null
					&& m_schema_def_comp.Schema != null
					&& m_schema_def_comp.Schema.DataSetDefs.IndexOf(m_data_set_def) != -1)
				{
					return m_schema_def_comp.Schema.DataSetDefs[m_data_set_def];
				}
				return null;
			}
		}

		/// <summary>
		/// Determines the name of the schema class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string SchemaClassName
		{
			get
			{
				// At design time an empty name triggers a schema load, which fills it from the
				// library's SchemaClassAttribute.
				if (m_schema_class_name.Length == 0 && InDesignMode)
					EnsureSchema();
				return m_schema_class_name;
			}
			set
			{
				m_schema_class_name = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the data library containing the schema.
		/// </summary>
		[C1Description("C1DataSet.DataLibrary", "Gets or sets the name of the data library containing the schema.")]
		[LocalizedCategory("Schema")]
		public string DataLibrary
		{
			get
			{
				return m_data_library;
			}
			set
			{
				m_data_library = value;
				// At design time a new library name reloads the schema immediately, except during
				// web initialization.
				if (InDesignMode && !m_update_disabled_before_init)
					ResetSchemaAndRefresh();
			}
		}

		/// <summary>
		/// Gets the name of the remote data service class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string ServiceClassName
		{
			get
			{
				return m_service_class_name;
			}
		}

		/// <summary>
		/// In a 3-tier client application, gets or sets the URL of the data library
		/// located on the server.
		/// </summary>
		[C1Description("C1DataSet.DataLibraryUrl", "In a 3-tier client application, this property gets or sets the URL of the data library located on the server.")]
		[SettingsBindable(true)]
		[LocalizedCategory("Schema")]
		public string DataLibraryUrl
		{
			get
			{
				return m_data_library_url;
			}
			set
			{
				// An empty URL means direct database access (see HasDirectDbAccess). A URL makes
				// RemoteDataService return a remote proxy.
				m_data_library_url = value;
			}
		}

		/// <summary>
		/// Returns or sets the C1SchemaDef component hosting the schema on which the data set is based.
		/// </summary>
		[C1Description("C1DataSet.SchemaDef", "Returns or sets the C1SchemaDef component hosting the schema on which the data set is based.")]
		[LocalizedCategory("Schema")]
		public C1SchemaDef SchemaDef
		{
			get
			{
				return m_schema_def;
			}
			set
			{
				// Only a different reference counts as a change. At run time the old session is
				// detached first, and at design time the schema is reloaded, with this component
				// taking precedence in LoadSchema.
				if (!object.ReferenceEquals(value, m_schema_def))
				{
					if (!InDesignMode)
						DetachDiagramSession();

					m_schema_def = value;
					if (m_schema_def != null)
						SchemaDefComp = m_schema_def;
					if (InDesignMode && !m_update_disabled_before_init)
						ResetSchemaAndRefresh();
				}
			}
		}

		/// <summary>
		/// Returns the Schema object representing the schema on which the data set is based.
		/// </summary>
		[LocalizedCategory("Schema")]
		[Browsable(false)]
		[C1Description("C1DataSet.Schema", "Returns the Schema object representing the schema on which the data set is based.")]
		public C1.Data.SchemaObjects.Schema Schema
		{
			get
			{
				// At run time the schema and structure load lazily on first access; in design mode
				// this can return null.
				if (m_schema_def_comp == null && !InDesignMode)
					RefreshStructure();
				if (m_schema_def_comp == null)
					return null;
				return m_schema_def_comp.Schema;
			}
		}

		/// <summary>
		/// Returns the instance of the schema class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object SchemaContainer
		{
			get
			{
				if (!InDesignMode)
				{
					// Run time only; resolution errors are suppressed, so an unknown class gives
					// null.
					Type classType = Type.GetType(SchemaClassQualifiedName);
					if (classType != null)
					{
						return GetSchemaContainerInstance(classType, true, this);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the collection of tables in the data set.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory("Data")]
		[C1Description("C1DataSet.Tables", "Returns the collection of tables in the data set.")]
		public C1DataTableCollection Tables
		{
			get
			{
				// Null during initialization so designer-generated code cannot use the collections
				// before EndInit.
				if (m_initializing)
					return null;
				return m_tables_collection;
			}
		}

		/// <summary>
		/// Returns the collection of table views in the data set.
		/// </summary>
		[LocalizedCategory("Data")]
		[C1Description("C1DataSet.TableViews", "Returns the collection of table views in the data set.")]
		[Browsable(false)]
		public C1DataTableCollection TableViews
		{
			get
			{
				if (m_initializing)
					return null;
				return m_table_views_collection;
			}
		}

		/// <summary>
		/// Returns the underlying DataSet itself.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataSet StorageDataSet
		{
			get
			{
				// The exposed ADO.NET storage of the session, or null before a session exists.
				if (m_diag_session == null)
					return null;
				return m_diag_session.ExposedDataSet;
			}
		}

		/// <summary>
		/// Gets a value indicating whether actions in handling a business logic 
		/// event are deferred or performed immediately. 
		/// </summary>
		[LocalizedCategory("Misc")]
		[C1Description("C1DataSet.ExecutionMode", "Gets or sets a value indicating whether actions in handling a business logic event are deferred or performed immediately.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ExecutionModeEnum ExecutionMode
		{
			get
			{
				if (m_diag_session == null)
					return ExecutionModeEnum.Immediate;
				switch (m_diag_session.RowsetSession.ExecutionMode)
				{
					case CellState.State1:
						return ExecutionModeEnum.Immediate;
				}
				return ExecutionModeEnum.Deferred;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether relation constraints must be satisfied 
		/// while modifying the data set.
		/// </summary>
		[C1Description("C1DataSet.EnforceConstraints", "Gets or sets a value indicating whether relation constraints must be satisfied while modifying the data set.")]
		[DefaultValue(true)]
		[LocalizedCategory("Misc")]
		public bool EnforceConstraints
		{
			get
			{
				// The stored value is used until a session exists and is forwarded to the session
				// when set.
				if (m_diag_session == null)
					return m_enforce_constraints;
				return m_diag_session.RowsetSession.EnforceConstraints;
			}
			set
			{
				m_enforce_constraints = value;
				if (m_diag_session != null)
					m_diag_session.RowsetSession.EnforceConstraints = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether firing AfterChanges event is deferred.
		/// </summary>
		[LocalizedCategory("Misc")]
		[C1Description("C1DataSet.ChangeInProgress", "Gets or sets a value indicating whether firing AfterChanges event is deferred.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ChangeInProgress
		{
			get
			{
				// Without a session this reads false and writes are dropped.
				return (m_diag_session == null)
					? false : m_diag_session.RowsetSession.ChangeInProgress;
			}
			set
			{
				if (m_diag_session != null)
					m_diag_session.RowsetSession.ChangeInProgress = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether data bound controls must be 
		/// notified of changes in the C1DataSet.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataSet.SuppressNotifications", "Gets or sets a value indicating whether data bound controls must be notified of changes in the data set.")]
		[Browsable(false)]
		public bool SuppressNotifications
		{
			get
			{
				// Without a session this reads false and writes are dropped.
				return (m_diag_session == null)
					? false
					: m_diag_session.RowsetSession.SuppressNotifications;
			}
			set
			{
				if (m_diag_session != null)
					m_diag_session.RowsetSession.SuppressNotifications = value;
			}
		}

		/// <summary>
		/// Specifies flags affecting how list change notification events are generated.
		/// </summary>
		[DefaultValue(ListChangedFlags.None)]
		[C1Description("C1DataSet.NotificationModeFlags", "Flags affecting the way change notifications are sent to data bound controls.")]
		[LocalizedCategory("Misc")]
		public ListChangedFlags NotificationModeFlags
		{
			get
			{
				// The stored flags are returned until a session exists; afterwards the session's
				// mode is reported.
				if (m_diag_session == null)
					return m_notification_mode_flags;

				return m_diag_session.RowsetSession.NotificationMode;
			}
			set
			{
				// AreEqual answers true when the new value is to be stored (PropertyDescriptors.cs).
				if (m_collection_validator.AreEqual(m_notification_mode_flags, value))
				{
					m_notification_mode_flags = value;
					if (m_diag_session != null)
						m_diag_session.RowsetSession.NotificationMode = value;
				}
			}
		}

		internal ListChangedFlags InternalNotificationMode
		{
			get
			{
				// Always the stored value, whatever the session currently reports.
				return m_notification_mode_flags;
			}
		}

		/// <summary>
		/// Determines the locale information used in string comparisons within the C1DataSet.
		/// </summary>
		[LocalizedCategory("Misc")]
		[C1Description("C1DataSet.Locale", "Determines the locale information used in string comparisons within the data set.")]
		public System.Globalization.CultureInfo Locale
		{
			get
			{
				return m_locale;
			}
			set
			{
				m_locale = value;
			}
		}

		/// <summary>
		/// Determines whether string comparisons within the C1DataSet are case-sensitive.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DefaultValue(true)]
		[C1Description("C1DataSet.CaseSensitive", "Determines whether string comparisons within the data set are case-sensitive.")]
		public bool CaseSensitive
		{
			get
			{
				return m_case_sensitive;
			}
			set
			{
				m_case_sensitive = value;
			}
		}

		/// <summary>
		/// Determines the type of string comparison within the data set.
		/// </summary>
		[DefaultValue(SortComparisonMode.C1Data)]
		[C1Description("C1DataSet.SortComparisonMode", "Determines the type of string comparison within the data set.")]
		[LocalizedCategory("Misc")]
		public SortComparisonMode SortComparisonMode
		{
			get
			{
				return m_sort_comparison_mode;
			}
			set
			{
				m_sort_comparison_mode = value;
			}
		}

		/// <summary>
		/// Returns a PropertyCollection of custom user information.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory("Misc")]
		[C1Description("C1DataSet.ExtendedProperties", "Gets a collection of custom user information associated with the data set.")]
		public PropertyCollection ExtendedProperties
		{
			get
			{
				return m_extended_props_collection;
			}
		}

		/// <summary>
		/// Gets a value indicating whether there are errors in any of the rows in any of the tables 
		/// of this C1DataSet.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory("Data")]
		[C1Description("C1DataSet.HasErrors", "Gets a value indicating whether there are errors in any of the rows in any of the tables of this data set.")]
		public bool HasErrors
		{
			get
			{
				// Checks the plain tables first and then the table views, returning at the first
				// table with errors.
				foreach (C1DataTable t in m_tables_collection)
				{
					if (t.HasErrors)
						return true;
				}
				foreach (C1DataTable t in m_table_views_collection)
				{
					if (t.HasErrors)
						return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Gets a collection of Connection objects used at run time as substitutes for schema connections.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1DataSet.DynamicConnections", "Gets a collection of Connection objects used at run time as substitutes for schema connections.")]
		public C1.Data.SchemaObjects.ConnectionCollection DynamicConnections
		{
			get
			{
				return m_dynamic_connections;
			}
		}

		/// <summary>
		/// Gets or sets username, password and domain used to communicate with the server.
		/// </summary>
		[LocalizedCategory("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataSet.Credentials", "Gets or sets username, password and domain used to communicate with the server.")]
		[Browsable(false)]
		public NetworkCredential Credentials
		{
			get
			{
				return m_credentials;
			}
			set
			{
				m_credentials = value;
			}
		}

		/// <summary>
		/// Gets or sets the DiagramSession associated with the data set. For internal usage only.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1.Data.InternalImpl.DiagramSession DiagramSession
		{
			get
			{
				// Setting a different session detaches the current one first, returning it to the
				// pool; setting the same one changes nothing.
				return m_diag_session;
			}
			set
			{
				if (value != m_diag_session)
				{
					this.DetachDiagramSession();
				}
				m_diag_session = value;
			}
		}

		internal C1.Data.InternalImpl.DiagramSession UpdateDiagramSession
		{
			get
			{
				return m_update_diag_session;
			}
			set
			{
				m_update_diag_session = value;
			}
		}

		internal DiagramLoader FillRowsetFactory
		{
			get
			{
				return m_fill_rowset_factory;
			}
			set
			{
				m_fill_rowset_factory = value;
			}
		}

		internal string SchemaClassQualifiedName
		{
			get
			{
				// Appends the library as the assembly part when the class name has none. Example:
				// "Lib.Schema" with library "Lib" gives "Lib.Schema,Lib", while a name already
				// containing a comma is returned unchanged.
				if (m_schema_class_name.IndexOf(',') == -1
					&& m_data_library.Length != 0)
					return m_schema_class_name + "," + m_data_library;
				return m_schema_class_name;
			}
		}

		internal bool IsClient
		{
			get
			{
				// True without a schema component, and false only when the schema runs as a
				// three-tier server.
				return m_schema_def_comp == null 
					|| !(m_schema_def_comp.RunsAt == RunsAtEnum.ThreeTierServer);
			}
		}

		internal bool HasDirectDbAccess
		{
			get
			{
				// An empty DataLibraryUrl means this instance talks to the database directly.
				return m_data_library_url.Length == 0;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1SchemaDef SchemaDefComp
		{
			get
			{
				return m_schema_def_comp;
			}
			set
			{
				m_schema_def_comp = value;
			}
		}

		internal bool Initializing
		{
			get
			{
				return m_initializing;
			}
		}

		internal bool DisabledUntilInitialized
		{
			get
			{
				return m_update_disabled_before_init;
			}
		}

		internal int InternalChange
		{
			get
			{
				return m_internal_change;
			}
		}

		internal ArrayList DataTableSources
		{
			get
			{
				return m_data_table_sources;
			}
		}

		protected internal System.ComponentModel.IComponent Owner
		{
			get
			{
				return m_owner;
			}
		}

		/// <summary>
		/// Gets an instance of the RemoteDataService associated with the C1DataSet.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public RemoteDataService RemoteDataService
		{
			get
			{
				// The service class name is looked up once from the schema assembly's
				// RemoteServiceClassAttribute, qualified with the library name, and cached.
				// Failures in this lookup are wrapped in RemotingException.
				try
				{
					if (m_service_class_name.Length == 0)
					{
						Type classType1 = Type.GetType(SchemaClassQualifiedName);
						Assembly assembly1 = Assembly.GetAssembly(classType1);						
						object[] attributes1;
						attributes1 = assembly1.GetCustomAttributes(typeof(RemoteServiceClassAttribute), false);
						if (attributes1.Length > 0)
						{
							m_service_class_name = ((RemoteServiceClassAttribute)attributes1[0]).
								RemoteServiceClass.FullName;
						}
					}
        
					if (m_service_class_name.Length != 0
						&& m_service_class_name.IndexOf(',') == -1
						&& m_data_library.Length != 0)
					{
						m_service_class_name = m_service_class_name + ", " + m_data_library;
					}

				}
				catch (Exception ex)
				{
					throw new RemotingException(ResourceStrings.ServiceClassNotFoundMessage, ex);
				}

				Type t = m_service_class_name.Length == 0 ? 
					null : Type.GetType(m_service_class_name);

				if (t == null)
				{
					throw new RemotingException(ResourceStrings.ServiceClassNotFoundMessage);
				}
				// The resolved type must derive from RemoteDataService; otherwise the same
				// not-found error is thrown.
				if (!t.IsSubclassOf(typeof(RemoteDataService)))
				{
					throw new RemotingException(ResourceStrings.ServiceClassNotFoundMessage);
				}

				if (m_data_library_url.Length == 0)
				{
					// Without a URL a new local service instance is created on every access.
					return (RemoteDataService)Activator.CreateInstance(t);
				}

				// Created once per instance, and only for types not configured as well-known
				// client types. The local instance sets up the channel and later supplies proxy
				// settings.
				if (m_tmp_rds == null 
					&& RemotingConfiguration.IsWellKnownClientType(t) == null)
				{
					m_tmp_rds = 
						(RemoteDataService)Activator.CreateInstance(t);
					m_tmp_rds.EnsureChannel();
				}

				RemoteDataService rds = 
					(RemoteDataService)Activator.GetObject(t, m_data_library_url);
				if (m_credentials != null)
				{
					// Credentials go into the proxy's channel sink properties as username,
					// password and domain.
					IDictionary channel_sink_props1 = 
						ChannelServices.GetChannelSinkProperties(rds);
					channel_sink_props1["username"] = m_credentials.UserName;
					channel_sink_props1["password"] = m_credentials.Password;
					channel_sink_props1["domain"] = m_credentials.Domain;
				}
				if (m_tmp_rds != null)
					m_tmp_rds.ApplyProxyConfig(rds);
				return rds;
			}
		}

		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			// The same validator is returned for every property name.
			return m_collection_validator;
		}

		/// <summary>
		/// Determines the name of the C1DataSet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string Name
		{
			get
			{
				// A non-empty site name replaces the stored name and is kept even if the site is
				// later removed.
				ISite sc = this.Site;
				if (sc != null)
				{
					string name1 = sc.Name;
					if (name1 != null && name1.Length > 0)
						m_name = name1;
				}
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether C1DataSet is currently in design mode.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual bool InDesignMode
		{
			get
			{
				// Design mode can come from this component's site, the binding-context control's
				// site, or the owner's site.
				if (DesignMode)
					return true;
				if (BindingContextCtrl != null
					&& BindingContextCtrl.Site != null
					&& BindingContextCtrl.Site.DesignMode)
				{
					return true;
				}
				if (m_owner == null || m_owner.Site == null)
					return false;
				return m_owner.Site.DesignMode;
			}
		}

		/// <summary>
		/// Gets a cache manager assigned to this C1DataSet.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual C1.Data.InternalImpl.IC1DataCache Cache 
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a change cache manager assigned to this C1DataSet.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual C1.Data.InternalImpl.IC1DataChangesCache ChangesCache
		{
			get
			{
				return null;
			}
		}

		protected internal virtual bool IsWebComponent
		{
			get
			{
				return false;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ContainerObject
		{
			get
			{
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool UseOwnerSite
		{
			get { return m_use_owner_site; }
			set { m_use_owner_site = value; }
		}

		public override ISite Site
		{
			get
			{
				// With UseOwnerSite set and a sited owner, the owner's site is reported; the
				// setter always changes this component's own site.
				if (m_use_owner_site && m_owner != null
					&& m_owner.Site != null)
					return m_owner.Site;
				return base.Site;
			}
			set
			{
				base.Site = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool WAppInfoEnabled
		{
			get { return m_wappinfo_enabled; }
			set
			{
				// Enabling stamps the shared static tick counts only when they are still zero.
				// FillInternal checks them on each fetch.
				m_wappinfo_enabled = value;
				if (m_wappinfo_enabled)
				{
					if (m_tickCount_2 == 0)
					{
						m_tickCount_2 = Environment.TickCount;
					}

					if (m_tickCount_1 == 0)
					{
						m_tickCount_1 = Environment.TickCount;
					}
				}
			}
		}

		#endregion

		#region Methods (Public)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public InternalView GetDataSourceView(string tableViewName)
		{
			// Builds a fresh InternalView over the named table view of the current diagram on
			// every call.
			return new InternalView(this, Diagram.TableViews[tableViewName], null, false, 
				null, null);
		}
		#endregion

		#region Fields (Private)
		IComponent m_owner;
		C1.Data.InternalImpl.DiagramSession m_diag_session;
		/// <summary>
		/// The schema component actually in use, either the explicit SchemaDef or one created from
		/// the library's schema class.
		/// </summary>
		C1SchemaDef m_schema_def_comp;
		/// <summary>
		/// The explicitly assigned SchemaDef component; when set, LoadSchema uses it instead of the
		/// library.
		/// </summary>
		C1SchemaDef m_schema_def;
		ListChangedFlags m_notification_mode_flags;
		IValueComparer m_collection_validator;
		bool m_initializing;
		/// <summary>
		/// True only during EndInit for web components; blocks Fill, Update, AutoFill and schema
		/// loading.
		/// </summary>
		bool m_update_disabled_before_init;
		/// <summary>
		/// Depth of internal operations; OnBindingContextChanged ignores context changes while it
		/// is above zero.
		/// </summary>
		int m_internal_change;
		/// <summary>
		/// Marks a GetChanges copy, or data read from such a copy, so Update commits the whole
		/// batch.
		/// </summary>
		bool m_inside_get_changes;
		ArrayList m_binding_contexts;
		ListDescriptorCollection m_list;
		private C1DataTableCollection m_tables_collection;
		private C1DataTableCollection m_table_views_collection;
		CultureInfo m_locale;
		SortComparisonMode m_sort_comparison_mode;
		FilterConditions m_filter_conditions;
		C1.Data.InternalImpl.DiagramSession m_update_diag_session;
		DiagramLoader m_fill_rowset_factory;
		bool m_disposed;
		/// <summary>
		/// Set after a reported AutoFill failure so later failures are skipped instead of shown
		/// again; cleared by a successful AutoFill.
		/// </summary>
		private bool m_re_raise_fller_error;
		/// <summary>
		/// Last InitStamp value this instance acted on in RefreshDesignSchemaOnce.
		/// </summary>
		long m_stamp_value;
		NetworkCredential m_credentials;
		/// <summary>
		/// Local service instance kept to set up the channel and apply proxy configuration for
		/// remote proxies.
		/// </summary>
		RemoteDataService m_tmp_rds;
		private bool m_wappinfo_enabled;
		RowCollector m_row_collector;
		HybridDictionary m_active_table_views;
		/// <summary>
		/// Static, so every instance shares these evaluation timestamps.
		/// </summary>
		static int m_tickCount_2;
		static int m_tickCount_1;
		/// <summary>
		/// Last binding context seen, used to detect a real change in OnBindingContextChanged.
		/// </summary>
		private BindingContext m_binding_context;
		bool m_use_owner_site;

		string m_schema_class_name = "";
		string m_data_library = "";
		string m_service_class_name = "";
		string m_data_library_url = "";
		string m_data_set_def = "";
		bool m_fill_on_request = true;
		bool m_enforce_constraints = true;
		ArrayList m_data_table_sources = new ArrayList();
		ArrayList m_data_view_list = new ArrayList();
		PropertyCollection m_extended_props_collection = new PropertyCollection();
		bool m_case_sensitive = true;
		string m_name = "";
		C1.Data.SchemaObjects.ConnectionCollection m_dynamic_connections
			= new C1.Data.SchemaObjects.ConnectionCollection(null);

		/// <summary>
		/// Shared cache of schema containers keyed by full type name, accessed under the type lock
		/// in GetSchemaContainerInstance.
		/// </summary>
		private static ListDictionary m_schema_container_cache = new ListDictionary();

		#endregion Fields (Private)

	}
}
