/*
 * Keeps the working state for one diagram: two ADO.NET data sets (exposed and internal), a
 * RowsetSession built over them, and lists that bind schema tables, table views and relations to
 * rowsets and DataRelations. Fill loads the schema through DiagramLoader and then fetches data
 * directly, through a remote data service, or by merging a serialized result when there is no
 * direct database access. SubmitChanges ends pending edits and extracts the changed tables. It
 * tags each change row with the index of its source row, applies the set remotely or through a
 * second, throwaway DiagramSession, and copies the results back by that index in ApplyChanges.
 * Bulk steps turn EnforceConstraints off and restore it in finally blocks, and each PrepareRowsets
 * call is paired with a FlushRowsets call in a finally block.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using C1.Data;
using C1.Data.SchemaObjects;
namespace C1.Data.InternalImpl
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DiagramSession 
	{
		/// <summary>
		/// Name of the int column that AssignMarkValues adds to a change-set table; each value is
		/// the index of the exposed row the change row came from, or -1, and MergeData and
		/// ApplyChanges only handle tables that carry it.
		/// </summary>
		internal const string MarkColumnName = "_C1Data_MarkColumn";

		// The updated/potentialy updated parent
		private C1DataSet			_parentDataSet;
		// Current session uses this schemadef. It may not be the same one as in C1DataSet
		private C1SchemaDef			_schemaDef;
		// The wrapped diagram.
		private Diagram				_diagram;
		/// <summary>
		/// Created in the constructor over the two data sets; SetDataSets hands it replacement sets
		/// through SwapDataSets.
		/// </summary>
		private RowsetSession					_rowsetSession;
		/// <summary>
		/// Set by the direct Fill path, by FillByRemote only when it loads the schema, and by
		/// MergeData; Reset clears it.
		/// </summary>
		private bool				_filled;
		private bool				_filledWithData;
		/// <summary>
		/// TableBinding entries, one per schema table; AddEntity skips a table already present, so
		/// the first rowset registered for a table wins.
		/// </summary>
		private ArrayList			_entityRowsets		= new ArrayList();
		/// <summary>
		/// RelationMapping entries pairing schema relations with DataRelations; AddRelation also
		/// skips duplicates.
		/// </summary>
		private ArrayList			_relations			= new ArrayList();
		/// <summary>
		/// TableViewBinding entries pairing table views with rowsets, column mappings and view node
		/// formats.
		/// </summary>
		private ArrayList			_diagramEntities	= new ArrayList();
		/// <summary>
		/// Change-tracked tables read by GetChangedTables and written by MergeData and
		/// ApplyChanges; Reset disposes both sets and sets them to null.
		/// </summary>
		private System.Data.DataSet	_exposedDataSet	= new System.Data.DataSet();
		private System.Data.DataSet	_internalDataSet= new System.Data.DataSet();

		/// <summary>
		/// The parent may be null; the data sets then keep their defaults and HasDirectDbAccess
		/// reports true. SubmitChanges builds a second session through this constructor with the
		/// same parent, schema definition and diagram.
		/// </summary>
		internal DiagramSession(C1DataSet parentDataSet, C1SchemaDef schemaDef, Diagram diag)
		{
			_parentDataSet	= parentDataSet;
			_schemaDef		= schemaDef;
			_diagram		= diag;
			_rowsetSession	= new RowsetSession(_parentDataSet, _exposedDataSet, _internalDataSet);
			if (_parentDataSet!=null)
			{
				// Copying locale and case sensitivity from the parent makes table and column
				// lookups and sorting in both sets behave as they do in the parent.
				_rowsetSession.EnforceConstraints	= _parentDataSet.EnforceConstraints;
				_exposedDataSet.Locale				= _parentDataSet.Locale;
				_internalDataSet.Locale				= _parentDataSet.Locale;
				_internalDataSet.CaseSensitive		= parentDataSet.CaseSensitive;
				_exposedDataSet.CaseSensitive		= parentDataSet.CaseSensitive;
			}
		}

		/// <summary>
		/// A null conds is replaced by an empty set. With withSchema the bindings are rebuilt by
		/// the loader; without it the rows of the requested views are cleared before new data
		/// arrives.
		/// </summary>
		internal void Fill(FilterConditions conds, bool withSchema, bool withData, VirtualFetchInfo fetchInfo, string [] diagEntityNames, ConnectionCollection conns, RemoteDataService service)
		{
			if (conds == null)
				conds = new FilterConditions();

			// Each non-custom condition that still has no table view is resolved against this
			// diagram; conditions already resolved are left alone.
			foreach (FilterCondition cond in conds)
				if (cond.TableView==null && cond.IsCustom==false)
					cond.ResolveTableView (_diagram);
			
			// The loader is about to rebuild the rowsets, so cached updatable rowsets from an
			// earlier load are dropped first.
			if (withSchema)
				_schemaDef.ClearIUpdatableRowsetCaches();

			// HasDirectDbAccess is true when no parent data set is attached, so the remote path
			// needs a parent.
			if (!HasDirectDbAccess)
			{
				this.FillByRemote (conds, withSchema, withData, fetchInfo, diagEntityNames, conns);
				return;
			}

			// Unknown names are dropped; a null list yields every view not marked FillIgnore.
			string[] names = this.ResolveViewNames(diagEntityNames);	// names converted, none are null at this point
			// The matching FlushRowsets sits in the outermost finally, so it runs even if opening
			// the connections throws.
			_rowsetSession.PrepareRowsets(); // clear all rowsets (storage data too)
			try
			{
				// Connections are opened for the loader and ResetConnections is called in a
				// finally block whether or not loading succeeds.
				_schemaDef.Schema.InitializeConnections();
				try
				{
					// change constraints at start and restore at end
					bool exposedEnforce = _exposedDataSet.EnforceConstraints;
					bool internalEnforce = _internalDataSet.EnforceConstraints;
					_exposedDataSet.EnforceConstraints = false;
					_internalDataSet.EnforceConstraints = false;
					try
					{
						DiagramLoader loader = new DiagramLoader(this);

						// load schema if needed
						if (withSchema)
						{
							loader.Load();
							// On the direct path rowsets are bound to the schema definition only
							// for a client; FillByRemote always binds them.
							if (this.IsClient)
							{
								_schemaDef.BindRowsets(this);
							}
							_rowsetSession.AddTableField_GeneratedColumns(this.IsClient);
						}
						else
						{
							// A null list clears every rowset except those of memory-resident
							// views (removeRowObjects is false); a given list clears only the
							// resolved names.
							this.ClearEntities(diagEntityNames == null ? null : names, false);
						}

						// load data if needed
						_filled = true;
						_filledWithData = withData;
						if (withData)
						{
							// The parent's remote service is used only when the caller passed
							// none, no virtual fetch was asked for and the parent has a non-empty
							// DataLibrary; a non-null fetchInfo always goes to the loader.
							if (service == null && fetchInfo == null && _parentDataSet != null && _parentDataSet.DataLibrary.Length > 0)
								service = _parentDataSet.RemoteDataService;
							if (service != null && fetchInfo == null)
							{
								// The loader serves as the parent's row factory only while
								// service.Fill runs; the finally block detaches it even when Fill
								// throws.
								_parentDataSet.FillRowsetFactory = loader;
								try
								{
									service.Fill(_parentDataSet, conds, names, conns, false);
								}
								finally
								{
									_parentDataSet.FillRowsetFactory = null;
								}
							}
							else
							{
								loader.FetchRowsets(conds, fetchInfo, names, conns, false);
							}
						}
					}
					finally
					{
						// Turning constraints back on validates every loaded row; if that fails,
						// the tables with errors are reported in one exception.
						try
						{
							_exposedDataSet.EnforceConstraints = exposedEnforce;
						}
						catch (Exception exc)
						{
							string msg = "";
							// Each table with errors adds its rowset's table name, so two failing
							// tables give a message ending in "Orders, Customers"; rows with a
							// RowError are first passed to TrackRowError so the rowset records
							// them.
							foreach (RowsetTable table in _exposedDataSet.Tables)
							{
								if (table.HasErrors)
								{
									RowsetBase rowset = table.Owner();
									foreach (DataItem di in rowset.GetItems())
									{
										string error = di.StorageRow.RowError;
										if (!DbValueHelper.IsNullOrEmptyValue(error))
											rowset.TrackRowError(di, false);
									}
									if (msg.Length > 0)
										msg += ", ";
									msg += rowset.GetTableName();
								}
							}
							msg = ResourceStrings.EnableConstraintsFailedMessage + msg;
							throw new C1DataException(msg, exc);
						}
						_internalDataSet.EnforceConstraints = internalEnforce;
					}
				}
				finally
				{
					_schemaDef.Schema.ResetConnections();
				}
			}
			finally
			{
				_rowsetSession.FlushRowsets();
			}
		}

		/// <summary>
		/// Maps requested names to the diagram's own view names. Names that TableViews.IndexOf
		/// cannot find are dropped, so a list of two names with one unknown returns a one-element
		/// array. An empty list returns an empty array, and null returns every view not marked
		/// FillIgnore.
		/// </summary>
		internal string[] ResolveViewNames (string [] diagEntityNames)
		{
			ArrayList ret = new ArrayList();
			if (diagEntityNames==null)			// resolve and load all
			{
				foreach (TableView tv in _diagram.TableViews)
					if (tv.FillIgnore==false)
						ret.Add (tv.Name);	// add the full name, to avoid case/accenting sensitivity problems
			}
			else								// resolve and load a subset
			{
				foreach (string str in diagEntityNames)
				{
					int idx = _diagram.TableViews.IndexOf (str);
					if (idx!=-1)
						ret.Add (_diagram.TableViews[idx].Name);	// add the full name, to avoid case/accenting sensitivity problems
				}
			}
			string [] result = new string[ret.Count];
			ret.CopyTo(result);
			return result;
		}

		/// <summary>
		/// Clears all rowsets except memory-resident ones, lets the rowset session finish, then
		/// disposes both data sets and drops every binding and the links to the parent and schema
		/// definition; the session is not usable for data afterwards.
		/// </summary>
		internal void Reset ()
		{
			ClearEntities(null, false);
			_rowsetSession.FinishClear ();
			_exposedDataSet.Dispose();	_exposedDataSet = null;
			_internalDataSet.Dispose();	_internalDataSet = null;
			_entityRowsets.Clear ();
			_relations.Clear ();
			_diagramEntities.Clear ();
			_parentDataSet = null;
			_schemaDef = null;
			_filledWithData = false;
			_filled = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear (string [] diagEntityNames)
		{
			ClearEntities (diagEntityNames, true);
		}

		/// <summary>
		/// With a name list, each named view that is not memory-resident has its rows and events
		/// reset, along with the child rowsets reached through its child links. A child
		/// SimpleEntityRowset is kept when one of its links comes from another table not in the
		/// list. For example, clearing only "Orders" keeps "OrderDetails" if it also links to
		/// "Products". With a null list every rowset is reset, except that memory-resident views
		/// and the rowsets linked from them are spared when removeRowObjects is false.
		/// </summary>
		internal void ClearEntities (string [] diagEntityNames, bool removeRowObjects)
		{
			// Constraints are off so parent rows can be reset before their children; the finally
			// block restores the previous setting.
			bool enforce = _exposedDataSet.EnforceConstraints;
			_exposedDataSet.EnforceConstraints = false;
			try
			{
				if (diagEntityNames != null)
				{
					foreach (string name in diagEntityNames)
					{
						// Names are matched against view names without regard to case; unknown
						// names are skipped.
						int idx = this.FindViewIndex(name, true);
						if (idx != -1)
						{
							RowsetBase rws = this.GetViewRowsetAt(idx);
							// remove cleared data by Remote service
							if (_parentDataSet == null || !_parentDataSet.IsMemoryResident ((TableView)rws.GetTable()))
							{
								rws.ResetItems ();
								rws.Events().ClearAll();
								ArrayList relations = rws.GetChildLinks();
								ArrayList keptRowsets = new ArrayList ();
								foreach (RowBinding rel in relations)
								{
									RowsetBase otherRws = rel.Target();
									if (otherRws is SimpleEntityRowset)
									{
										ArrayList otherRels = otherRws.GetLinks();
										for (int i=0; i < otherRels.Count; i++)
										{
											RowBinding rel2 = (RowBinding)otherRels [i];
											// Links whose source is the rowset being cleared are
											// ignored; only another parent can keep the child.
											if (rel2.Source().StorageRowset != rws)
											{
												// check if contains this name
												bool found = false;
												for (int j=0; j < diagEntityNames.Length; j++)
												{
													// The other parent is compared by table name without
													// regard to case against the whole list; a parent
													// that is also being cleared does not keep the
													// child.
													if (string.Compare (rel2.Source().StorageRowset.GetTableName(), diagEntityNames [j], true) == 0)
													{
														found = true;
														break;
													}
												}
												if (found == false)
												{
													keptRowsets.Add (otherRws);
													break;
												}
											}
										}
									}
								}
								// Every child target not marked as kept is reset.
								for (int i=0; i < relations.Count; i++)
								{
									RowBinding rel = (RowBinding)relations [i];
									if (keptRowsets.IndexOf(rel.Target()) == -1)
									{
										rel.Target().ResetItems ();
										rws.Events().ClearAll();
									}
								}
							}
						}
					}
				}
				else
				{
					// savedRows stays null when removeRowObjects is true or no view is
					// memory-resident, and then every rowset is reset.
					ArrayList savedRows = null;
					if (!removeRowObjects)
					{
						ArrayList rels = new ArrayList();
						foreach (TableView tv in _diagram.TableViews)
						{
							RowsetBase entity = this.FindViewRowset(tv);
							if (_parentDataSet != null && entity != null && _parentDataSet.IsMemoryResident (tv))
							{
								if (savedRows == null)
									savedRows = new ArrayList ();
								savedRows.Add (entity);
								entity.HasChildErrors ();
								rels.Clear();
								// CollectLinks adds the linked rowsets to rels, and their targets
								// are spared too, without duplicates.
								entity.CollectLinks(rels, true);
								foreach (RowBinding rel in rels)
									if (!savedRows.Contains(rel.Target()))
										savedRows.Add(rel.Target());
							}
						}
					}
					// normal clean up
					foreach (RowsetBase irws in _rowsetSession.Rowsets)
					{
						// A rowset survives if it, or the storage rowset behind it, was saved.
						if (savedRows == null ||
							!savedRows.Contains (irws) &&
							!savedRows.Contains (irws.StorageRowset))
						{
							irws.Events().ClearAll();
							irws.ResetItems ();
						}
					}
				}
			}
			finally
			{
				_exposedDataSet.EnforceConstraints = enforce;
			}
		}

		/// <summary>
		/// Resets the rowsets of the listed views and every rowset linked from them,
		/// memory-resident or not; nothing is reset when no parent data set is attached. The
		/// targets are gathered first, without duplicates, and then reset in one pass. FillByRemote
		/// uses it when the schema is kept and names were given.
		/// </summary>
		internal void ClearViewRowsets (string [] diagEntityNames)
		{
			ArrayList savedRowsets	= new ArrayList();
			ArrayList rels			= new ArrayList();
			foreach (TableView tv in _diagram.TableViews)
			{
				if (IsEntityInDiagEntityNameList(diagEntityNames, tv))
				{
					RowsetBase rws = this.FindViewRowset(tv);
					if (_parentDataSet != null && rws != null)
					{
						savedRowsets.Add (rws);
						rws.HasChildErrors();
						rels.Clear();
						rws.CollectLinks(rels, true);
						foreach (RowBinding rel in rels)
							if (!savedRowsets.Contains(rel.Target()))
								savedRowsets.Add(rel.Target());
					}
				}
			}
			foreach (RowsetBase rowset in savedRowsets)
			{
				rowset.Events().ClearAll();
				rowset.ResetItems ();
			}
		}

		/// <summary>
		/// The list must not be null; names are compared without regard to case using the invariant
		/// culture.
		/// </summary>
		private bool IsEntityInDiagEntityNameList (string [] diagEntityNames, TableView tv)
		{
			for (int i=0; i < diagEntityNames.Length; i++)
			{
				if (string.Compare (diagEntityNames[i], tv.Name, true, CultureInfo.InvariantCulture) == 0)
					return true;
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetChanges GetChanges ()
		{
			return new DiagramChangeApplier (this).CollectChanges ();
		}

		/// <summary>
		/// Views not set to AlwaysNetwork report their effective segment size under a key built
		/// from EffectiveStateKey plus the view name, so a segment size of 100 for "Orders" adds
		/// the value "100".
		/// </summary>
		void SetDataCachingModeProperties (TableView tv, PropertyCollection props)
		{
			if (tv.DataAccessMode != DataAccessModeEnum.AlwaysNetwork)
			{
				int size = tv.EffectiveVirtualSegmentSize;
				props.Add (ResourceStrings.EffectiveStateKey + tv.Name, size.ToString ());
			}
		}

		/// <summary>
		/// Loads the schema locally if asked, then fetches data with GetDataRemote, which receives
		/// the conditions and connections as XML plus per-view caching properties. The existing
		/// rows are then cleared and the returned sets copied in. Rowset objects are rebuilt from
		/// storage, segmented rowsets reapply their filter and all rowsets are refreshed.
		/// </summary>
		void FillByRemote(FilterConditions conds, bool withSchema, bool withData, VirtualFetchInfo fetchInfo, string[] diagEntityNames, ConnectionCollection conns)
		{
			if (withSchema)
			{
				DiagramLoader loader = new DiagramLoader(this);
				loader.Load();
				_schemaDef.BindRowsets(this);
				_rowsetSession.AddTableField_GeneratedColumns(true);
				// _filled is set only when the schema is loaded here; a data-only call leaves it
				// as it was.
				_filled = true;
			}
			if (withData == false)
				return;
			_filledWithData = true;
			PropertyCollection props = new PropertyCollection ();
			// _parentDataSet is non-null here, because HasDirectDbAccess is false only when a data
			// set is attached.
			props.Add ("CaseSensitive", _parentDataSet.CaseSensitive ? "1" : "0");
			if (diagEntityNames == null)
			{
				foreach (TableView tv in _diagram.TableViews)
					SetDataCachingModeProperties (tv, props);
			}
			else
			{
				// Null entries and names the diagram does not know add no caching property.
				for (int idx=0; idx < diagEntityNames.Length; idx++)
					if (diagEntityNames [idx] != null)
					{
						int tableViewIndex = _diagram.TableViews.IndexOf (diagEntityNames [idx]);
						if (tableViewIndex >= 0)
							SetDataCachingModeProperties (_diagram.TableViews [tableViewIndex], props);
					}
			}
			SerializableDataSet result = _parentDataSet.RemoteDataService.GetDataRemote (
				_parentDataSet.SchemaClassQualifiedName,
				_diagram.Name,
				new SerializableFilterConditions (conds).ToXml (),
				fetchInfo,
				diagEntityNames,
				new SerializableConnections (conns).ToXml (),
				_parentDataSet.ExtendedProperties,
				props);
			// Bof and Eof are copied back only when a virtual fetch was asked for.
			if (fetchInfo != null)
			{
				fetchInfo.Bof = result.Bof;
				fetchInfo.Eof = result.Eof;
			}
			string [] names = this.ResolveViewNames (diagEntityNames);	// names converted, none are null at this point
			_rowsetSession.PrepareRowsets(); // clear all rowsets (storage data too)
			// change constraints at start and restore at end
			bool enforce = _exposedDataSet.EnforceConstraints;
			_exposedDataSet.EnforceConstraints = false;
			try
			{
				// With the schema kept, a name list resets only those views and their linked
				// rowsets, while a null list goes through Clear, which also resets memory-resident
				// views.
				if (!withSchema)
				{
					if (diagEntityNames != null)
					{
						ClearViewRowsets (names);
					}
					else
					{
						Clear (null);
					}
				}
				// The raw list is passed on, so a null list copies whole tables rather than
				// syncing per view.
				DoFromSerializableResult(result.ExposedDataSet, result.InternalDataSet, diagEntityNames);
				_rowsetSession.RestoreObjectsFromStorage(false);
			}
			finally
			{
				_exposedDataSet.EnforceConstraints = enforce;
				_rowsetSession.FlushRowsets();
			}
			foreach (TableViewBinding oidr in _diagramEntities)
			{
				RowsetBase irws = oidr.Binding;
				// Segmented rowsets reapply the filter and fill sort only for ordinary fills; a
				// virtual fetch keeps its segments as returned.
				if (irws.GetSegments() != null && fetchInfo == null)
				{
					string extraId = FilterConditions.ResolveFillSort (conds, (TableView)irws.GetTable());
					irws.GetSegments().ApplyFilter (conds, null, extraId);
				}
			}
			_rowsetSession.RefreshAll ();
		}

		/// <summary>
		/// With a name list, the two returned sets are wrapped in a CachedDataSet and each listed
		/// view is synced through DiagramChangeApplier.SyncCachedRows. Without one, rows are
		/// appended by ItemArray to the same-named local tables and then accepted, so a returned
		/// "Orders" table of three rows adds three Unchanged rows. Every returned table name must
		/// exist locally.
		/// </summary>
		void DoFromSerializableResult (System.Data.DataSet exposedSideDataSet, System.Data.DataSet internalSideDataSet, string [] diagEntityNames)
		{
			// change constraints at start and restore at end
			bool exposedEnforce = _exposedDataSet.EnforceConstraints;
			bool internalEnforce = _internalDataSet.EnforceConstraints;

			_exposedDataSet.EnforceConstraints = false;
			_internalDataSet.EnforceConstraints = false;
			try
			{
				if (diagEntityNames != null)
				{
					SerializableDataSet sds = new SerializableDataSet (exposedSideDataSet, internalSideDataSet);
					CachedDataSet cds = new CachedDataSet (sds, new CachedDataSetInfo (null));
					ListDictionary selectInfo = new ListDictionary ();
					foreach (string name in diagEntityNames)
					{
						// Each name is looked up with the TableViews indexer; a name listed twice
						// makes ListDictionary.Add throw.
						TableView tblv = _diagram.TableViews [name];
						selectInfo.Add (tblv, cds);
					}
					DiagramChangeApplier applier = new DiagramChangeApplier (this);
					applier.SyncCachedRows (selectInfo, null);
				}
				else
				{
					if (exposedSideDataSet != null)
					{
						foreach (DataTable dt in exposedSideDataSet.Tables)
						{
							DataTable table = _exposedDataSet.Tables[dt.TableName];
							foreach (DataRow row in dt.Rows)
							{
								table.Rows.Add (row.ItemArray);
							}
						}
					}
					// Accepting makes the copied rows Unchanged, so they do not show up in
					// GetChangedTables as new rows.
					_exposedDataSet.AcceptChanges();

					if (internalSideDataSet != null)
					{
						foreach (DataTable dt in internalSideDataSet.Tables)
						{
							DataTable table = _internalDataSet.Tables[dt.TableName];
							foreach (DataRow row in dt.Rows)
							{
								table.Rows.Add (row.ItemArray);
							}
						}
					}
					_internalDataSet.AcceptChanges();					
				}
			}
			finally
			{
				_exposedDataSet.EnforceConstraints = exposedEnforce;
				_internalDataSet.EnforceConstraints = internalEnforce;
			}
		}

		/// <summary>
		/// Returns true when there is nothing to submit or every change came back without a row
		/// error; badEntity is filled in by the updater or the remote service. Every view must have
		/// a rowset, because each one is asked for its editing rows.
		/// </summary>
		internal bool SubmitChanges (ref string badEntity, string [] names, ConnectionCollection conns)
		{
			bool result = true;
			ArrayList pendingItems = new ArrayList();
			// All rows being edited are gathered across every view first and then ended, so their
			// pending values reach storage before the changes are read.
			foreach (TableView tv in _diagram.TableViews)
			{
				RowsetBase entity = this.FindViewRowset(tv);
				foreach (DataItem di in entity.GetEditingRows())
				{
					pendingItems.Add (di);
				}
			}
			foreach (DataItem di in pendingItems)
			{
				((IEditableObject)di).EndEdit();
			}

			ArrayList selectedRowsets = names == null ? null : new ArrayList();
			System.Data.DataSet modifiedRows = GetChangedTables (names, DataRowStateEnum.Added | DataRowStateEnum.Deleted | DataRowStateEnum.Modified, selectedRowsets);
			// With nothing changed, the edits ended above are reopened and the call reports
			// success.
			if (modifiedRows == null)
			{
				foreach (DataItem di in pendingItems)
				{
					((IEditableObject)di).BeginEdit();
				}
				return result;
			}

			// remove columns that are not bound to updatable fields
			foreach (Table t in _diagram.Schema.Tables)
			{
				if (t is SimpleTable == false)
					continue;
				RowsetBase rws = this.FindRowset (t);
				if (rws == null || modifiedRows.Tables.IndexOf (rws.GetStorage().TableName) == -1)
					continue;
				DataTable tb = modifiedRows.Tables [rws.GetStorage().TableName];
				for (int i=tb.Columns.Count-1; i>=0; i--)
				{
					bool used = false;
					foreach (EntityItem field in rws.GetColumnList())
					{
						StoredColumnField column = field as StoredColumnField;
						if (column != null && column.ColumnIndex() == i && !column.IsUpdateIgnored())
						{
							used = true;
							break;
						}
					}
					if (!used)
					{
						try
						{
							tb.Columns.Remove (tb.Columns[i]);
						}
						catch
						{
						}
					}
				}
			}
			// Marks are assigned before the set leaves this session, so each returned row can be
			// traced back to its exposed row.
			this.AssignMarkValues (modifiedRows);
			if (HasDirectDbAccess == false)
			{
				// The service returns the processed change set, which replaces the one sent.
				modifiedRows = _parentDataSet.RemoteDataService.UpdateDataRemote (
					_parentDataSet.SchemaClassQualifiedName,
					_diagram.Name,
					modifiedRows,
					ref badEntity,
					new SerializableConnections (conns).ToXml (),
					_parentDataSet.ExtendedProperties);
			}
			else
			{
				// A fresh session merges the change set and the updates run against it rather than
				// against this session's rowsets; its exposed set then carries the results back.
				DiagramSession local = new DiagramSession(_parentDataSet, _schemaDef, _diagram);
				local.MergeData(modifiedRows);

				_rowsetSession.PrepareRowsets(); // clear all rowsets (storage data too)
				try
				{
					_schemaDef.Schema.InitializeConnections();
					try
					{
						RemoteDataService remote = null;
						// The parent's remote service takes over only for TwoTierClient or
						// WebForms runs with a data library; the local session is lent to the
						// parent as UpdateDiagramSession for the duration of Update.
						if (_parentDataSet != null && _parentDataSet.DataLibrary.Length > 0 && _parentDataSet.SchemaDefComp != null)
						{
							if (_parentDataSet.SchemaDefComp.RunsAt == RunsAtEnum.TwoTierClient ||
								_parentDataSet.SchemaDefComp.RunsAt == RunsAtEnum.WebForms)
							{
								remote = _parentDataSet.RemoteDataService;
							}
						}
						if (remote != null)
						{
							_parentDataSet.UpdateDiagramSession = local;
							try
							{
								remote.Update(_parentDataSet, conns, true);
							}
							finally
							{
								_parentDataSet.UpdateDiagramSession = null;
							}
						}
						else
						{
							TableUpdateSet updater = new TableUpdateSet(local);
							try
							{
								// Otherwise a TableUpdateSet applies the updates through the local
								// session, and its updaters are reset even on failure.
								updater.ApplyUpdates(conns, ref badEntity, true);
							}
							finally
							{
								updater.ResetUpdaters();
							}
						}
					}
					finally
					{
						_schemaDef.Schema.ResetConnections();
					}
				}
				finally
				{
					_rowsetSession.FlushRowsets();
				}
				modifiedRows = local.ExposedDataSet;
			}
			// result starts as false, so an exception before ApplyChanges returns leaves it false.
			result = false; 
		
			_rowsetSession.PrepareRowsets(); // clear all rowsets (storage data too); get these in ExposedDataSet
			try
			{
				// The changed rows are captured before ApplyChanges rewrites storage; they feed
				// the key merge and the notifications later.
				ArrayList rows = _rowsetSession.GetAllChangedAppDataRowsList(modifiedRows);
				try
				{
					result = ApplyChanges (modifiedRows);
				}
				finally
				{
					// The change set is disposed whether or not applying it succeeded.
					modifiedRows.Dispose();
				}
				if (result == true)
				{
					// On success, changes are accepted with notifications suppressed: all of them,
					// or only the rowsets that GetChangedTables selected. Key changes are merged
					// and the captured rows are notified once the old flag is back. On failure,
					// objects are rebuilt from storage.
					bool oldFlag = _rowsetSession.SuppressNotifications;
					_rowsetSession.SuppressNotifications = true;
					try
					{
						if (selectedRowsets == null)
							_rowsetSession.AcceptChanges();
						else
						{
							foreach (RowsetBase r in selectedRowsets)
							{
								r.AcceptChanges(true);
							}
						}

						_rowsetSession.MergePrimaryKeysChanges(rows);
					}
					finally
					{
						_rowsetSession.SuppressNotifications = oldFlag;
					}
					_rowsetSession.NotifyObjects (rows);
				}
				else
				{
					_rowsetSession.RestoreObjectsFromStorage(false);
					_rowsetSession.RefreshAll();
				}
			}
			finally
			{
				_rowsetSession.FlushRowsets();
			}
			return result;
		}

		// selectedRowsets may be null
		internal System.Data.DataSet GetChangedTables (string [] names, DataRowStateEnum rowStates, ArrayList selectedRowsets)
		{
			System.Data.DataSet result;
			if (names == null)
				result = _exposedDataSet.GetChanges (DataRowEnumConverter.DataRowStateFromEnum (rowStates));
			else
			{
				bool res = false;			// indicates if resulting dataset has changes.
				result = new System.Data.DataSet ();	// return this...
				// The result set uses the invariant culture rather than the parent's locale.
				result.Locale = CultureInfo.InvariantCulture;
				foreach (string name in names)
				{
					Table T = _diagram.Schema.Tables [name];
					if (T == null)
						throw new InvalidDataOperationException (ResourceStrings.SimpleTableNotFoundMessage + name);
					if (T is SimpleTable == false)
						throw new InvalidDataOperationException (ResourceStrings.UpdateIndividualCompositeMessage);
					RowsetBase entity = this.FindRowset (T);
					if (entity == null)
						throw new InvalidDataOperationException (ResourceStrings.SimpleTableNotFoundMessage + name);
					foreach (RowBinding rel in entity.GetLinks())
					{
						if (rel is ParentRelationBinding)
							throw new InvalidDataOperationException(ResourceStrings.UpdateIndividualTableMessage);
					}
					// DataTable.GetChanges returns a copy of the changed rows, or null when none
					// match the requested states.
					DataTable resultPart = entity.GetStorage().GetChanges (DataRowEnumConverter.DataRowStateFromEnum (rowStates));
					if (resultPart != null && resultPart.Rows.Count > 0)
					{
						result.Tables.Add (resultPart);
						res = true;
						if (selectedRowsets!=null)
							selectedRowsets.Add (entity);
					}
				}
				if (res ==false)
					result = null;
			}
			return result;
		}

		/// <summary>
		/// Prepares a throwaway session from a change set. Tables and relations are loaded and
		/// bound, tables carrying mark columns are widened to accept them, the set is merged and
		/// rowset objects are rebuilt. Unchanged rows not needed for the update are then pruned, so
		/// the updater sees mainly changed rows plus the rows that relate them.
		/// </summary>
		internal void MergeData (System.Data.DataSet ds)
		{
			_schemaDef.ClearIUpdatableRowsetCaches();
			DiagramLoader loader = new DiagramLoader (this);
			loader.LoadTablesAndRelations (true);
			_schemaDef.BindRowsets (this);
			_rowsetSession.AddTableField_GeneratedColumns (false);

			foreach (DataTable dt in ds.Tables)
			{
				// A table with a mark column gets nullable columns and its own mark column, so the
				// merge can load partial rows and keep the marks.
				if (dt.Columns.IndexOf (MarkColumnName) != -1)
				{
					int index = _exposedDataSet.Tables.IndexOf (dt.TableName);
					// Each marked table must exist in the exposed set; an index of -1 would throw
					// here.
					DataTable edt = _exposedDataSet.Tables [index];
					foreach (DataColumn col in edt.Columns)
						col.AllowDBNull = true;
					if (!edt.Columns.Contains (MarkColumnName))
						edt.Columns.Add (MarkColumnName, typeof(int));
				}
			}

			// Constraints are switched off here and this method never turns them back on.
			_exposedDataSet.EnforceConstraints = false;
			_internalDataSet.EnforceConstraints = false;
				
			_exposedDataSet.Merge (ds);
			_rowsetSession.RestoreObjectsFromStorage (true);

			// Delete cascades are switched off here so that removing rows cannot delete child
			// rows. The finally block puts the old rules back.
			ArrayList reversedRelations = new ArrayList ();
			ArrayList reversedValues = new ArrayList ();
			foreach (DataRelation r in _exposedDataSet.Relations)
			{
				if (r.ChildKeyConstraint != null && r.ChildKeyConstraint.DeleteRule != Rule.None)
				{
					reversedRelations.Add (r);
					reversedValues.Add (r.ChildKeyConstraint.DeleteRule);
					r.ChildKeyConstraint.DeleteRule = Rule.None;
				}
			}

			try
			{
				bool modified = false;
				foreach (Relation rel in _diagram.Schema.Relations)
				{
					// For each schema relation with a cascade context, child rows whose pair has
					// not changed are removed from the child storage.
					CascadeUpdateContext context = CascadeUpdateContext.Create (this, rel);
					if (context != null)
					{
						foreach (CascadeRowPair pair in context.CascadePairs)
						{
							if (!pair.HasChanged)
							{
								context.ChildView.GetStorage ().Rows.Remove (pair.ChildRow.StorageRow);
								modified = true;
							}
						}
					}
				}
				if (modified == true)
				{
					// Repeats until a pass removes nothing: an unchanged row in a simple table is
					// removed when no relation that names its table as child or parent finds a
					// related row for it. Removing a detail row can leave its parent with no
					// related rows, and that parent goes on the next pass.
					bool changed = true;
					while (changed == true)
					{
						changed = false;
						foreach (Table TT in _diagram.Schema.Tables)
						{
							if (TT is SimpleTable == true)
							{
								RowsetBase IUR = FindRowset (TT);
								if (IUR != null)
								{
									foreach (DataItem DI in IUR.GetItems())
									{
										if (DI.RowState == DataRowStateEnum.Unchanged)
										{
											bool ok = false;
											// ok is reset only by relations that touch TT, so
											// unchanged rows of a table that no relation touches
											// are removed.
											foreach (Relation rr in _diagram.Schema.Relations)
											{
												if (rr.Child == TT)
												{
													int idx = IUR.FindRelatedRow(rr.Name, DI.RowNo);
													ok = (idx != -1);
												}
												else if (rr.Parent == TT)
												{
													int[] idxs = IUR.FindRelatedRows(rr.Name, DI.RowNo);
													ok = idxs != null && idxs.Length > 0;
												}
												if (ok)
													break;
											}

											if (!ok)
											{
												IUR.GetStorage().Rows.Remove(DI.StorageRow);
												changed = true;
											}
										}
									}
								}
							}
						}
					}
				}
				// Rowset objects are rebuilt only when storage rows were removed.
				if (modified == true)
					_rowsetSession.RestoreObjectsFromStorage (true);
			}
			finally
			{
				for (int i=0; i < reversedRelations.Count; i++)
				{
					DataRelation dr = (DataRelation)reversedRelations [i];
					dr.ChildKeyConstraint.DeleteRule = (Rule)reversedValues [i];
				}
			}
			_filled = true;
			_filledWithData = true;
		}
				
		/// <summary>
		/// Adds the mark column to each change table that matches an exposed table, has changed
		/// rows and lacks the column. The fields from GetColumns must all be StoredColumnFields
		/// whose column names exist in the change table, or the table is skipped. Each Added or
		/// Modified exposed row index is written into the first change row whose values match, so
		/// exposed row 5 with value 42 marks the change row holding 42 with 5.
		/// </summary>
		internal void AssignMarkValues (System.Data.DataSet ds)
		{										  
			foreach (DataTable t in ds.Tables)
			{
				if (_exposedDataSet.Tables.IndexOf (t.TableName) != -1 && !t.Columns.Contains (MarkColumnName))
				{
					RowsetTable wr = _exposedDataSet.Tables [t.TableName] as RowsetTable;
					RowsetBase rows = wr.Owner();
					int changedCount = 0;
					foreach (DataRow row in t.Rows)
						if (row.RowState != DataRowState.Unchanged)
							changedCount++;
					if (changedCount == 0)
						continue;

					EntityItem[] keyFields = rows.GetColumns();
					if (keyFields == null || keyFields.Length == 0)
						continue;
					StoredColumnField[] primaryFields = new StoredColumnField[keyFields.Length];
					int[] ordinals = new int[keyFields.Length];
					// The loop stops as soon as one field fails, since primaryFields becomes null.
					for (int i=0; primaryFields != null && i < keyFields.Length; i++)
					{
						primaryFields[i] = keyFields[i] as StoredColumnField;
						if (primaryFields[i] == null)
							primaryFields = null;
						else
						{
							int columnIndex = primaryFields[i].ColumnIndex();
							string columnName = wr.Columns[columnIndex].ColumnName;
							ordinals[i] = t.Columns.IndexOf(columnName);
							if (ordinals[i] == -1)
								primaryFields = null;
						}
					}
					if (primaryFields == null)
						continue;

					object [] fieldData = new object [keyFields.Length];

					// Mark used records
					int markCol = t.Columns.Add (MarkColumnName, typeof(int)).Ordinal;
					// Non-deleted change rows start at -1 so rows that match nothing are
					// recognisable later.
					foreach (DataRow row in t.Rows)
						if (row.RowState != DataRowState.Deleted)
						{
							row [markCol] = -1 ;
						}
					for (int ii=0; ii < wr.Rows.Count; ii++)
					{
						DataRow row = wr.Rows [ii];
						if (row.RowState == DataRowState.Unchanged || row.RowState == DataRowState.Deleted)
							continue;
						// Modified rows are matched on their Original values, so an edited value
						// still finds its change row; Added rows have no Original version and use
						// Default.
						DataRowVersion rv = DataRowVersion.Original;
						if (row.RowState == DataRowState.Added)
							rv = DataRowVersion.Default;
						for (int i=0; i<keyFields.Length; i++)
							fieldData [i] = row [primaryFields[i].ColumnIndex(), rv];
						// mark only once
						foreach (DataRow row2 in t.Rows)
							if (row2.HasVersion (rv))
							{
								bool ok = true;
								for (int i=0; ok && i < keyFields.Length; i++)
								{
									object val = row2[ordinals[i], rv];
									if (!val.Equals (fieldData[i]))
										ok = false;
								}
								if (ok == true)
								{
									row2 [markCol] = ii;
									break;
								}
							}
					}
				}
			}
		}

		/// <summary>
		/// Copies the values of returned rows into the exposed rows named by their marks and merges
		/// whatever is left. It returns false when a row carries a RowError, when copying throws,
		/// or when any merged row has an error. Items whose key may change store their old key
		/// first and are processed after the merge.
		/// </summary>
		internal bool ApplyChanges (System.Data.DataSet ds)
		{
			bool ok = true;
			bool oldEnforce = _exposedDataSet.EnforceConstraints;
			_exposedDataSet.EnforceConstraints = false;
			ArrayList pkChangedItems = new ArrayList ();
			// The change set's delete rules are set to None so removing its rows cannot cascade.
			ds.EnforceConstraints = false;
			foreach (DataRelation dr in ds.Relations)
			{
				ForeignKeyConstraint fk = dr.ChildKeyConstraint;
				if (fk != null)
					fk.DeleteRule = Rule.None;
			}
			foreach (DataTable dt in ds.Tables)
			{
				if (_exposedDataSet.Tables.IndexOf (dt.TableName) == -1)
					continue;
				DataTable edt = _exposedDataSet.Tables [dt.TableName];
				int markCol = dt.Columns.IndexOf(MarkColumnName);
				if (markCol == -1)
					continue;
				int entityIndex = FindEntityIndex (edt.TableName, true);
				SimpleEntityRowset entity = (entityIndex >= 0 ? this.GetRowsetAt (entityIndex) : null) as SimpleEntityRowset;
				// Items are tracked only when the table maps to a SimpleEntityRowset that already
				// holds items.
				bool trackItems = entity != null && entity.GetItems ().Count > 0;
				foreach (DataRow row in dt.Rows)
				{
					if (row.RowState == DataRowState.Unchanged || row.RowState == DataRowState.Deleted)
						continue;
					object val = row [markCol];
					// A mark that is not an int, or is out of range, becomes -1; with five exposed
					// rows a mark of 7 becomes -1 and the row is later merged, while a mark of 3
					// updates exposed row 3.
					if (val is int == false)
						row [markCol] = -1;
					else
					{
						int number = (int)val;
						if (number < 0 || number >= edt.Rows.Count)
							row [markCol] = -1;
						else
						{
							TableRow newrow = (TableRow)edt.Rows [number];
							newrow.RowError = row.RowError;
							if (!DbValueHelper.IsNullOrEmptyValue (newrow.RowError))
								ok = false;
							try
							{
								// The item at the row's original position stores its current key
								// before values are overwritten, so ProcessStoredPkChanged can
								// handle the change later.
								if (trackItems && newrow.OriginalRowNo () >= 0 && newrow.OriginalRowNo () < entity.GetItems ().Count)
								{
									DataItem di = (DataItem)entity.GetItems () [newrow.OriginalRowNo ()];
									di.StorePkValueDefault ();
									pkChangedItems.Add (di);
								}
								bool added = newrow.RowState == DataRowState.Added;
								foreach (DataColumn col in dt.Columns)
								{
									int colIndex = edt.Columns.IndexOf (col.ColumnName);
									if (colIndex == -1)
										continue;
									DataColumn ecol = edt.Columns [colIndex];
									object value = row [col];
									// Added exposed rows take only non-null incoming values, so a
									// DBNull from the update does not wipe a local value; other
									// rows are written only where the value differs.
									if (added ? !Convert.IsDBNull (value) : !value.Equals (newrow [ecol]))
										newrow [ecol] = value;
								}
							}
							catch (Exception exc)
							{
								ok = false;
								if (DbValueHelper.IsNullOrEmptyValue (newrow.RowError))
									newrow.RowError = exc.Message;
							}
						}
					}
				}
				// Rows already copied are removed from the end backwards so indices stay valid and
				// the merge does not add them twice.
				for (int ii=dt.Rows.Count - 1; ii >= 0; ii--)
				{
					DataRow row = dt.Rows [ii];
					if (row.RowState != DataRowState.Unchanged && row.RowState != DataRowState.Deleted && (int)row [markCol] != -1)
						dt.Rows.RemoveAt (ii);
				}
			}
			// The remaining rows are merged without preserving local changes; columns the exposed
			// tables lack, the mark column included, are ignored.
			this._exposedDataSet.Merge (ds, false, MissingSchemaAction.Ignore);
			_exposedDataSet.EnforceConstraints = oldEnforce;
			if (ok)
			{
				foreach (DataTable t in ds.Tables)
				{
					if (ok)
						foreach (DataRow row in t.Rows)
							if (!DbValueHelper.IsNullOrEmptyValue (row.RowError))
							{
								ok = false;
								break;
							}
				}
			}
			foreach (DataItem di in pkChangedItems)
			{
				di.ProcessStoredPkChanged();
			}
			return ok;
		}

		/// <summary>
		/// Replaces both data sets and passes them to the rowset session through SwapDataSets; the
		/// previous sets are not disposed here.
		/// </summary>
		internal void SetDataSets (
			System.Data.DataSet exposedSideDataSet,
			System.Data.DataSet internalSideDataSet)
		{
			_exposedDataSet		= exposedSideDataSet;
			_internalDataSet	= internalSideDataSet;
			_rowsetSession.SwapDataSets (_exposedDataSet, _internalDataSet);
		}

		/// <summary>
		/// Linear search using an invariant-culture compare; the first match wins, and -1 means not
		/// found.
		/// </summary>
		internal int FindEntityIndex (string name, bool ignoreCase)
		{
			for (int idx=0; idx < _entityRowsets.Count; idx++)
			{
				TableBinding oheir = (TableBinding)_entityRowsets[idx];
				if (string.Compare (oheir.Table.Name, name, ignoreCase, CultureInfo.InvariantCulture)==0)
					return idx;
			}
			return -1;
		}

		internal RowsetBase GetRowsetAt (int idx)
		{
			TableBinding oheir = (TableBinding)_entityRowsets[idx];
			return	oheir.Binding;
		}

		/// <summary>
		/// GetBinding returns the rowset only for the binding registered for T; null when the table
		/// was never added.
		/// </summary>
		internal RowsetBase FindRowset (Table T)
		{
			foreach (TableBinding oheir in _entityRowsets)
			{
				RowsetBase rws = oheir.GetBinding(T);
				if (rws != null)
					return rws;
			}
			return null;
		}

		internal int FindViewIndex (string name, bool ignoreCase)
		{
			for (int idx=0; idx < _diagramEntities.Count; idx++)
			{
				TableViewBinding oidr = (TableViewBinding)_diagramEntities [idx];
				if (string.Compare (oidr.View.Name, name, ignoreCase, CultureInfo.InvariantCulture) == 0)
					return idx;
			}
			return -1;
		}

		internal RowsetBase GetViewRowsetAt (int idx)
		{
			TableViewBinding oidr = (TableViewBinding)_diagramEntities [idx];
			return oidr.Binding;
		}

		internal RowsetBase FindViewRowset (TableView tv)
		{
			foreach (TableViewBinding oidr in _diagramEntities)
			{
				RowsetBase rws = oidr.GetBinding(tv);
				if (rws != null)
					return rws;
			}
			return null;
		}

		internal ViewNodeCollection FindViewBinding (TableView tv)
		{
			foreach (TableViewBinding oidr in _diagramEntities)
			{
				ViewNodeCollection nodes = oidr.GetFormat(tv);
				if (nodes != null)
					return nodes;
			}
			return null;
		}

		/// <summary>
		/// Stops at the first binding for T and returns its mapping for F, which may be null.
		/// </summary>
		internal EntityItem FindColumnBinding (Table T, Field F)
		{
			foreach (TableBinding oheir in _entityRowsets)
			{
				if (oheir.GetBinding(T) != null)
					return oheir.FindMapping(F);
			}
			return null;
		}

		internal EntityItem FindViewColumnBinding (TableView tv, Field F)
		{
			foreach (TableViewBinding oidr in _diagramEntities)
			{
				if (oidr.GetBinding(tv) != null)
					return oidr.FindMapping(F);
			}
			return null;
		}

		/// <summary>
		/// swap is forced to false when no mapping matches.
		/// </summary>
		internal DataRelation FindRelationBinding (Relation rel, out bool swap)
		{
			foreach (RelationMapping oieir in _relations)
			{
				DataRelation dr = oieir.FindRelation(rel, out swap);
				if (dr != null)
					return dr;
			}
			swap = false;
			return null;
		}

		/// <summary>
		/// AddEntity must run before SetColumnBinding for the same table, because SetColumnBinding
		/// does nothing for an unregistered table.
		/// </summary>
		internal void AddEntity (Table T, RowsetBase R)
		{
			if (FindRowset(T) == null)
				_entityRowsets.Add(new TableBinding(T, R));
		}

		internal void AddViewEntity (TableView tv, RowsetBase R)
		{
			if (FindViewRowset (tv) == null)
				_diagramEntities.Add (new TableViewBinding (tv, R));
		}

		/// <summary>
		/// No mapping is stored when T has no binding.
		/// </summary>
		internal void SetColumnBinding (Table T, Field F, EntityItem ICS)
		{
			foreach (TableBinding oheir in _entityRowsets)
			{
				if (oheir.GetBinding(T) != null)
				{
					oheir.AddMapping(F, ICS);
					return;
				}
			}
		}

		/// <summary>
		/// As with tables, AddViewEntity must come first; an unregistered view is ignored.
		/// </summary>
		internal void SetViewColumnBinding (TableView tv, Field F, EntityItem ICS)
		{
			foreach (TableViewBinding oidr in _diagramEntities)
			{
				if (oidr.GetBinding(tv) != null)
				{
					oidr.AddMapping(F, ICS);
					return;
				}
			}
		}

		/// <summary>
		/// A relation already mapped is skipped; the swap flag found for it is discarded.
		/// </summary>
		internal void AddRelation (Relation R, DataRelation HDR, bool swap)
		{
			bool swap2;
			if (FindRelationBinding (R, out swap2) == null)
				_relations.Add (new RelationMapping (R, HDR, swap));
		}

		/// <summary>
		/// Stores the view nodes that FindViewBinding later returns; an unregistered view is
		/// ignored.
		/// </summary>
		internal void SetViewBinding (TableView tblv, ViewNodeCollection nodes)
		{
			foreach (TableViewBinding oidr in _diagramEntities)
				if (oidr.GetBinding(tblv) != null)
				{
					oidr.SetFormat(nodes);
					return;
				}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Diagram OwnerDiagram
		{
			get { return _diagram; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1DataSet DataSet
		{
			get { return _parentDataSet; }
			// Besides storing the parent, the rowset session gets it, the session adopts the
			// parent's SchemaDefComp and registers itself as the parent's DiagramSession; setting
			// null leaves the schema definition in place.
			set
			{
				_parentDataSet = value; 
				if (_rowsetSession!=null)
					_rowsetSession.DataSet = _parentDataSet;
				if (_parentDataSet!=null)
				{
					_schemaDef = _parentDataSet.SchemaDefComp;
					_parentDataSet.DiagramSession = this;
				}
			}
		}

		internal C1.Data.SchemaObjects.Schema OwnerSchema
		{
			get { return _diagram.Schema; }
		}

		internal C1SchemaDef SchemaDef
		{
			get { return _schemaDef; }
			set { _schemaDef = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowsetSession RowsetSession
		{
			get { return _rowsetSession; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Data.DataSet ExposedDataSet
		{
			get	{ return _exposedDataSet;	}
			// Unlike SetDataSets, these setters only replace the field and do not call
			// SwapDataSets.
			set	{ _exposedDataSet = value;	}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Data.DataSet InternalDataSet
		{
			get	{ return _internalDataSet;	}
			set	{ _internalDataSet = value;	}
		}

		internal int EntityCount { get { return _entityRowsets.Count; } }

		internal int DiagramEntityCount { get { return _diagramEntities.Count; } }

		internal bool Filled
		{
			get { return _filled; }
		}

		internal bool FilledWithData
		{
			get { return _filledWithData; }
			set { _filledWithData = value; }
		}

		internal bool IsClient
		{
			// False when no parent data set is attached.
			get { return _parentDataSet != null && _parentDataSet.IsClient; }
		}

		internal bool HasDirectDbAccess
		{
			// Without a parent the session counts as having direct database access, which sends
			// Fill down the loader path.
			get { return DataSet == null ? true : DataSet.HasDirectDbAccess; }
		}

		internal IC1DataCache Cache
		{
			// Null without a parent; ChangesCache behaves the same way.
			get { return DataSet == null ? null : DataSet.Cache; }
		}

		internal IC1DataChangesCache ChangesCache
		{
			get
			{
				return DataSet == null ? null : DataSet.ChangesCache;
			}
		}

		/// <summary>
		/// Drops the reference columns the rowsets added to the tables of a change set, so that
		/// it holds the schema's fields only.
		/// </summary>
		internal void FilterOutJoinFields (System.Data.DataSet ds)
		{
			// Columns are walked backwards so RemoveAt does not shift those still to be checked;
			// the prefix match is ordinal, so case counts.
			foreach (DataTable dt in ds.Tables)
			{
				for (int i = dt.Columns.Count - 1; i >= 0; i--)
				{
					if (dt.Columns[i].ColumnName.StartsWith (RowsetBase.RefColumnPrefix, StringComparison.Ordinal))
						dt.Columns.RemoveAt (i);
				}
			}
		}
	}
}
