/*
 * Holds the data of one diagram as two ADO.NET DataSets, an exposed one and an internal one, and
 * keeps lists that map schema tables, table views, fields and relations to the rowsets and
 * DataRelations built over them. Fill loads rows either locally through a DiagramLoader or a
 * RemoteDataService, or, when access is not local, through FillEx, which fetches a
 * SerializableDataSet remotely and copies it in. CommitChanges collects changed rows and tags each
 * with its row position through MarkPrimaryKeyMatches. It then sends them for update, and
 * MergeResults writes the returned values back to those positions. Bulk steps switch
 * EnforceConstraints off and wrap work in RowsetSession defer levels, restoring both in finally
 * blocks.
 */
using System;
using System.Globalization;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;

#pragma warning disable 1591

namespace C1.Data.InternalImpl
{
	using global::C1.Data;

	/// <summary>
	/// The Add and Set methods fill the lookup lists, and the Find methods search them linearly,
	/// returning the first entry that matches.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DiagramSession
	{
		/// <summary>
		/// An int column that holds, for each changed row, the index of its matching row in the
		/// exposed table, so updated values can be written back to that exact row. A table that
		/// already has it is skipped by MarkPrimaryKeyMatches and is the only kind MergeResults
		/// copies values for.
		/// </summary>
		internal const string MarkColumnName = "_C1Data_MarkColumn";
		private C1DataSet dataSet;
		private C1SchemaDef schemaDef;
		private C1.Data.SchemaObjects.Diagram diagram;
		private RowsetSession rowsetSession = null;
		/// <summary>
		/// Set once a fill or a merge has built the entity structures; IsLoaded reports it.
		/// </summary>
		private bool isDataSchemaValid = false;
		/// <summary>
		/// Set when a fill actually loaded rows or a merge completed; HasPendingMerge reports and
		/// can overwrite it.
		/// </summary>
		private bool isDataValid = false;
		/// <summary>
		/// TableRowsetMap entries, at most one per schema table, because AddTableCache skips a
		/// table that already has a rowset.
		/// </summary>
		private ArrayList sbrManagers = new ArrayList();
		/// <summary>
		/// RelationMap entries, added only when FindRelation finds no existing map for the
		/// relation.
		/// </summary>
		private ArrayList rlaManagers = new ArrayList();
		/// <summary>
		/// TableViewRowsetMap entries, at most one per table view; Fill, ClearRowsets and FillEx
		/// walk this list to reach view rowsets.
		/// </summary>
		private ArrayList rowsetSessionMembers = new ArrayList();
		/// <summary>
		/// User-visible tables. The tables that MarkPrimaryKeyMatches and the constraint error path
		/// read are cast to EntityDataTable.
		/// </summary>
		private DataSet exposedDataSet = new DataSet();
		private DataSet internalDataSet = new DataSet();

		/// <summary>
		/// Copies EnforceConstraints to the rowset session, and Locale and CaseSensitive to both
		/// DataSets, so comparisons inside them follow the owning C1DataSet. With a null owner the
		/// DataSet defaults stay.
		/// </summary>
		internal DiagramSession(C1DataSet dataSet, C1SchemaDef schemaDef, C1.Data.SchemaObjects.Diagram diagram)
		{
			this.dataSet		= dataSet;
			this.schemaDef		= schemaDef;
			this.diagram		= diagram;

			rowsetSession = new RowsetSession(this.dataSet, exposedDataSet, internalDataSet);
			if (this.dataSet != null)
			{
				rowsetSession.EnforceConstraints = this.dataSet.EnforceConstraints;
				exposedDataSet.Locale		= this.dataSet.Locale;
				internalDataSet.Locale		= this.dataSet.Locale;
				internalDataSet.CaseSensitive	= dataSet.CaseSensitive;
				exposedDataSet.CaseSensitive	= dataSet.CaseSensitive;
			}
		}

		/// <summary>
		/// Resolves filter conditions, optionally revalidates the diagram schema, then takes the
		/// remote path, FillEx, or the local path. The local path raises the defer level, prepares
		/// connections and disables constraints. It then either rebuilds entities or clears rowsets
		/// before fetching, and undoes each of those steps in reverse order in nested finally
		/// blocks.
		/// </summary>
		internal void Fill(FilterConditions conditions, bool revalidateSchema, bool fillData, VirtualFetchInfo vfInfo, string[] diagEntityNames, SchemaObjects.ConnectionCollection connections, RemoteDataService userService)
		{
			// In place of null conditions we create an empty FilterConditions collection.
			if (conditions == null) conditions = new FilterConditions();

			// Resolve table view references in conditions.
			foreach (FilterCondition condition in conditions)
			{
				// Only unresolved, non-custom conditions are bound to a table view of this
				// diagram; custom conditions are left without one.
				if (condition.TableView == null && !condition.IsCustom) condition.ResolveTableView(diagram);
			}

			if (revalidateSchema)
			{
				// Done before the branch, so that both FillEx and the local path see the current
				// diagram schema.
				schemaDef.RevalidateDiagramSchema();
			}

			if (!IsLocal)
			{
				FillEx(conditions, revalidateSchema, fillData, vfInfo, diagEntityNames, connections);
			}
			else
			{
				// With null names this lists every view not marked FillIgnore. ClearRowsets below
				// is still given null in that case, so every rowset is cleared.
				string[] refinedNames = ResolveViewNames(diagEntityNames);

				// Temporarily turn off immediate updates.
				rowsetSession.BeginForceDeferLevel();
				try
				{
					// Connections are prepared once for the whole fill and released in the
					// matching finally, after constraints are restored.
					schemaDef.Schema.PrepareConnections();
					try
					{
						// Disable constraints during the fill.
						bool	exposedDataSetEC	= this.exposedDataSet.EnforceConstraints;
						// The original flags are kept so the finally below can put them back.
						bool	internalDataSetEC	= this.internalDataSet.EnforceConstraints;
						this.exposedDataSet.EnforceConstraints	= false;
						this.internalDataSet.EnforceConstraints	= false;
						try
						{
							DiagramLoader syncHelper = new DiagramLoader(this);
							if (revalidateSchema)
							{
								// With revalidation the entities are rebuilt. The data schema is
								// revalidated only when the data set runs in process, and the
								// rowset members are recreated from storage with that same flag.
								syncHelper.BuildEntities();
								if (HasSchemaChanges)
								{
									schemaDef.RevalidateDataSchema(this);
								}
								rowsetSession.RecreateMembersFromStorage(HasSchemaChanges);
							}
							else
							{
								// Without revalidation the existing rowsets are only emptied: all
								// of them for null names, otherwise just the named views.
								ClearRowsets(diagEntityNames == null ? null : refinedNames, false);
							}

							isDataSchemaValid	= true;
							// isDataValid records whether this call loads rows, so a schema-only
							// fill leaves HasPendingMerge false.
							isDataValid			= fillData;

							if (fillData)
							{
								// A data set with a non-empty DataLibrary falls back to its own
								// RemoteDataService, but only when no service was passed and no
								// virtual fetch is requested.
								if (userService == null && vfInfo == null && this.dataSet != null && this.dataSet.DataLibrary.Length > 0)
								{
									userService = dataSet.RemoteDataService;
								}
								if (userService != null && vfInfo == null)
								{
									// ExtraState exposes the loader to the service for the length
									// of the call; the finally clears it even when Fill throws.
									this.dataSet.ExtraState = syncHelper;
									try
									{
										userService.Fill(this.dataSet, conditions, refinedNames, connections, false);
									}
									finally
									{
										this.dataSet.ExtraState = null;
									}
								}
								else
								{
									// Used for virtual fetches, or when there is no service: the
									// loader fetches the rows itself.
									syncHelper.FetchData(conditions, vfInfo, refinedNames, connections, false);
								}
							}
						}
						finally
						{
							// Re-enable constraints.
							try
							{
								// Turning constraints back on checks all loaded rows, and a
								// violation throws here.
								this.exposedDataSet.EnforceConstraints		= exposedDataSetEC;
							}
							catch (Exception error)
							{
								// On a constraint failure, each exposed table with errors has its
								// row errors pushed to its manager, and its name is added to a
								// comma-separated list, e.g. "Orders, Customers", which becomes
								// part of the message.
								string errorTables = "";
								try
								{
									foreach (EntityDataTable table in this.exposedDataSet.Tables)
									{
										if (table.HasErrors)
										{
											InternalRowset	tableManager = table.Manager;
											foreach (DataItem di in tableManager.Rows)
											{
												string rowError = di.DataRow.RowError;
												if (!TextHelper.IsEmpty(rowError))
												{
													tableManager.UpdateRowErrors(di, false);
												}
											}
											if (errorTables.Length > 0) errorTables += ", ";
											errorTables += tableManager.Name;
										}
									}
								}
								finally
								{
									// The throw sits in a finally, so a C1DataException with the
									// names gathered so far is raised even if collecting them
									// throws. It replaces any exception from the loop.
									errorTables = ErrorMessages.ImplementationRowsError + errorTables;
									throw new C1DataException(errorTables, error);
								}
							}
							this.internalDataSet.EnforceConstraints		= internalDataSetEC;
						}
					}
					finally
					{
						schemaDef.Schema.ReleaseConnections();
					}
				}
				finally
				{
					// The defer level ends last, after connections are released, so deferred
					// updates run only once the whole fill is finished.
					rowsetSession.EndForceDeferLevel();
				}
			}
		}

		/// <summary>
		/// For null input this returns every view without FillIgnore. Otherwise it looks each name
		/// up, skips unknown names and returns the diagram's own Name for each hit, in input order
		/// and keeping duplicates. Example: {"Orders", "Missing"}, where only Orders exists, gives
		/// {"Orders"}.
		/// </summary>
		internal string[] ResolveViewNames(string[] entityNames)
		{
			ArrayList refinedNames = new ArrayList();
			if (entityNames == null) 
			{
				foreach (C1.Data.SchemaObjects.TableView tableView in diagram.TableViews)
				{
					if (!tableView.FillIgnore) refinedNames.Add(tableView.Name);
				}
			}
			else
			{
				foreach (string name in entityNames) 
				{
					int index = diagram.TableViews.IndexOf(name);
					if (index != -1) refinedNames.Add(diagram.TableViews[index].Name);
				}
			}
			string[] refinedStringNames = new string[refinedNames.Count];
			refinedNames.CopyTo(refinedStringNames);
			return refinedStringNames;
		}

		/// <summary>
		/// Empties all rowsets, keeping memory-resident views as ClearRowsets does with isClear
		/// false, and resets internal rowsets. It then drops the data set and schema definition,
		/// after which IsLocal reports true.
		/// </summary>
		internal void Reset()
		{
			ClearRowsets(null, false);
			rowsetSession.ResetInternalRowsets();
			dataSet = null;
			schemaDef = null;
			isDataValid = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear(string[] diagEntityNames)
		{
			ClearRowsets(diagEntityNames, true);
		}

		/// <summary>
		/// With names, clears each named view's rowset, case-insensitively, and the rowsets it
		/// references. It skips memory-resident views when a data set is present. With null names
		/// it clears every session rowset, except that, when isClear is false, memory-resident
		/// views and the rowsets they reach are kept. Constraints on the exposed set are off
		/// meanwhile.
		/// </summary>
		internal void ClearRowsets(string[] diagEntityNames, bool isClear)
		{
			bool exposedDataSetEC = exposedDataSet.EnforceConstraints;
			exposedDataSet.EnforceConstraints	= false;
			try
			{
				if (diagEntityNames != null)
				{
					foreach (string diagEntityName in diagEntityNames)
					{
						// Names with no rowset in the view list are ignored.
						int rowsetIndex = FindRowsetCacheIndex(diagEntityName, true);
						if (rowsetIndex != -1)
						{
							InternalRowset rowset = GetRowsetCacheRowset(rowsetIndex);
							if (dataSet == null || !dataSet.IsMemoryResident((SchemaObjects.TableView)rowset.SchemaEntity))
							{
								rowset.Clear();
								rowset.RowStatesHistory.Reset();
								ArrayList references = rowset.RowsetReferences;
								ArrayList cleared = new ArrayList();
								// Despite its name, the cleared list gathers referenced
								// simple-entity rowsets that must be kept. A referenced rowset is
								// kept when some rowset outside the given names still references
								// it. Example: clearing {"A"} where A and B both reference S keeps
								// S; clearing {"A","B"} empties S.
								foreach (RowsetReference rsRefInfo in references)
								{
									InternalRowset refRowset = rsRefInfo.Referenced;
									if (refRowset is SimpleEntityRowset)
									{
										ArrayList referencingRowsets = refRowset.ReferencingRowsets;
										for (int j = 0; j < referencingRowsets.Count; j++)
										{
											RowsetReference refRsRefInfo = (RowsetReference)referencingRowsets[j];
											if (refRsRefInfo.Owner.StorageRowset != rowset)
											{
												bool found = false;
												for (int k = 0; k < diagEntityNames.Length; k++)
												{
													// The comparison ignores case under the current
													// culture.
													if (String.Compare(refRsRefInfo.Owner.StorageRowset.Name, diagEntityNames[k], true) == 0)
													{
														found = true;
														break;
													}
												}
												if (!found)
												{
													cleared.Add(refRowset);
													break;
												}
											}
										}
									}
								}
								// Every referenced rowset not in the keep list is emptied,
								// including references that are not SimpleEntityRowset.
								for (int j = 0; j < references.Count; j++)
								{
									RowsetReference rsRefInfo = (RowsetReference)references[j];
									if (cleared.IndexOf(rsRefInfo.Referenced) == -1)
									{
										rsRefInfo.Referenced.Clear();
										rsRefInfo.Referenced.RowStatesHistory.Reset();
									}
								}
							}
						}
					}
				}
				else
				{
					ArrayList refModifiedRowsets = null;
					if (!isClear)
					{
						// Find rowsets which should be kept. For memory resident tableviews the
						// bound rowsets and all rowsets referencing them are not cleared.
						ArrayList references = new ArrayList();
						// For each memory-resident view, its rowset and every rowset it reaches
						// indirectly are added to the keep list once each, and its linked row
						// numbers are invalidated.
						foreach (SchemaObjects.TableView tableView in diagram.TableViews)
						{
							InternalRowset rowset = FindRowsetForView(tableView);
							if (dataSet != null && rowset != null && dataSet.IsMemoryResident(tableView))
							{
								if (refModifiedRowsets == null)
								{
									refModifiedRowsets = new ArrayList();
								}
								refModifiedRowsets.Add(rowset);

								rowset.InvalidateLinkedRowNo();
								references.Clear();
								rowset.GetIndirectReferences(references, true);

								foreach (RowsetReference referencingInfo in references)
								{
									if (!refModifiedRowsets.Contains(referencingInfo.Referenced))
									{
										refModifiedRowsets.Add(referencingInfo.Referenced);
									}
								}
							}
						}
					}
					// With no keep list, because isClear is set or no view is memory resident,
					// every rowset is emptied. Otherwise a rowset survives if it or its storage
					// rowset is in the list.
					foreach (InternalRowset rowset in rowsetSession.Rowsets)
					{
						if (refModifiedRowsets == null || 
							!refModifiedRowsets.Contains(rowset) && !refModifiedRowsets.Contains(rowset.StorageRowset))
						{
							rowset.RowStatesHistory.Reset();
							rowset.Clear();
						}
					}
				}
			}
			finally
			{
				exposedDataSet.EnforceConstraints = exposedDataSetEC;
			}
		}

		/// <summary>
		/// Empties the rowset of each named view, matched case-insensitively, plus every rowset it
		/// reaches indirectly, each once. The names must not be null. With no data set nothing is
		/// collected, so nothing is cleared.
		/// </summary>
		internal void ClearLinkedRowsets(string[] diagEntityNames)
		{
			ArrayList modifiedRowsets = new ArrayList();
			ArrayList references = new ArrayList();
			foreach (SchemaObjects.TableView tableView in diagram.TableViews)
			{
				if (IsDiagramEntityNameFound(diagEntityNames, tableView))
				{
					InternalRowset rowset = FindRowsetForView(tableView);
					if (dataSet != null && rowset != null)
					{
						modifiedRowsets.Add(rowset);

						rowset.InvalidateLinkedRowNo();
						references.Clear();
						rowset.GetIndirectReferences(references, true);

						foreach (RowsetReference referencingInfo in references)
						{
							if (!modifiedRowsets.Contains(referencingInfo.Referenced))
								modifiedRowsets.Add(referencingInfo.Referenced);
						}
					}
				}
			}
			foreach (InternalRowset rowset in modifiedRowsets) 
			{
				rowset.RowStatesHistory.Reset();
				rowset.Clear();
			}
		}

		/// <summary>
		/// A linear scan comparing names case-insensitively under the invariant culture.
		/// </summary>
		private bool IsDiagramEntityNameFound(string[] diagEntityNames, SchemaObjects.TableView tableView)
		{
			for (int i = 0; i < diagEntityNames.Length; i++)
			{
				if (String.Compare(diagEntityNames[i], tableView.Name, true, CultureInfo.InvariantCulture) == 0)
				{
					return true;
				}
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetChanges GetChanges()
		{
			return new DiagramChangeMerger(this).ExtractChanges();
		}

		/// <summary>
		/// The remote fill path. Revalidation here always revalidates the data schema and recreates
		/// members with true, unlike the local path. When no data is wanted it returns after the
		/// schema work, leaving isDataValid unchanged.
		/// </summary>
		private void FillEx(FilterConditions conditions, bool revalidateSchema, bool fillData, VirtualFetchInfo vfInfo, string[] diagEntityNames, SchemaObjects.ConnectionCollection connections)
		{
			if (revalidateSchema)
			{
				DiagramLoader syncHelper = new DiagramLoader(this);
				syncHelper.BuildEntities();
				schemaDef.RevalidateDataSchema(this);
				rowsetSession.RecreateMembersFromStorage(true);
				isDataSchemaValid = true;
			}

			if (!fillData)
			{
				return;
			}
			this.isDataValid = true;

			PropertyCollection collection = new PropertyCollection();
			// The server receives case sensitivity as "1" or "0" in this property collection.
			collection.Add("CaseSensitive", (this.dataSet.CaseSensitive) ? "1" : "0");

			SerializableDataSet sds = dataSet.RemoteDataService.GetDataRemote(dataSet.SchemaClassQualifiedName, diagram.Name, new SerializableFilterConditions(conditions).Convert(), vfInfo, diagEntityNames, new SerializableConnections(connections).GetConnections(), this.dataSet.ExtendedProperties, collection);
			// Initialize VF information in the C1DataSet.
			if (vfInfo != null)
			{
				// Begin and end of data flags from the server are copied back for virtual
				// fetching.
				vfInfo.Bof = sds.Bof;
				vfInfo.Eof = sds.Eof;
			}

			// Initialize data.
			string[] refinedNames = ResolveViewNames(diagEntityNames);
			rowsetSession.BeginForceDeferLevel();
			bool exposedDataSetEC = exposedDataSet.EnforceConstraints;
			exposedDataSet.EnforceConstraints = false;
			try
			{
				// Without revalidation the old rows are removed first. With names, only the named
				// views and the rowsets linked to them are removed; otherwise Clear(null) empties
				// everything, memory-resident views included.
				if (!revalidateSchema)
				{
					if (diagEntityNames != null)
					{
						ClearLinkedRowsets(refinedNames);
					}
					else
					{
						Clear(null);
					}
				}

				FillWithData(sds.ExposedDataSet, sds.InternalDataSet, diagEntityNames);

				rowsetSession.RestoreObjectsFromStorage(false);
			}
			finally
			{
				exposedDataSet.EnforceConstraints = exposedDataSetEC;
				rowsetSession.EndForceDeferLevel();
			}

			// After a fill that is not a virtual fetch, rowsets with a virtual cache drop their
			// unloaded pages. Each uses the sort resolved from the conditions for its own view.
			foreach (TableViewRowsetMap cond in rowsetSessionMembers)
			{
				InternalRowset rowset = cond.MappedRowset;
				if (rowset.VirtualCache != null && vfInfo == null)
				{
					string condStr = FilterConditions.ResolveFillSort(conditions, (SchemaObjects.TableView)rowset.SchemaEntity);
					rowset.VirtualCache.RemoveAllUnloadedPages(conditions, null, condStr);
				}
			}
			// Runs after the defer level has ended, so listeners see the finished data.
			rowsetSession.CompleteExternalChange();
		}

		/// <summary>
		/// With names, the fetched sets are wrapped in a CachedDataSet keyed by each named view,
		/// and merged through DiagramChangeMerger. Without names, rows are copied into the tables
		/// of the same name, and AcceptChanges marks them Unchanged so they do not appear as
		/// pending changes.
		/// </summary>
		private void FillWithData(DataSet exposedZippedDataSet, DataSet internalZippedDataSet, string[] diagEntityNames)
		{
			bool exposedDataSetEC = exposedDataSet.EnforceConstraints;
			bool internalDataSetEC = internalDataSet.EnforceConstraints;
			exposedDataSet.EnforceConstraints = false;
			internalDataSet.EnforceConstraints = false;
			try
			{
				if (diagEntityNames != null)
				{
					SerializableDataSet serDataSet = new SerializableDataSet(exposedZippedDataSet, internalZippedDataSet);
					CachedDataSet cachedDataSet = new CachedDataSet(serDataSet, new CachedDataSetInfo(null));
					ListDictionary tables = new ListDictionary();
					foreach (string tableName in diagEntityNames)
					{
						SchemaObjects.TableView schemaEntity = diagram.TableViews[tableName];
						tables.Add(schemaEntity, cachedDataSet);
					}

					DiagramChangeMerger saveHelper = new DiagramChangeMerger(this);
					saveHelper.MergeChanges(tables, null);
				}
				else
				{
					if (exposedZippedDataSet != null)
					{
						foreach (DataTable dTable in exposedZippedDataSet.Tables)
						{
							// Rows are copied with ItemArray, which is positional, so source and
							// target tables must share the same column order.
							DataTable table = exposedDataSet.Tables[dTable.TableName];

							foreach (DataRow row in dTable.Rows)
							{
								table.Rows.Add(row.ItemArray);
							}
						}
					}
					exposedDataSet.AcceptChanges();
					if (internalZippedDataSet != null)
					{
						foreach (DataTable dTable in internalZippedDataSet.Tables)
						{
							DataTable table = internalDataSet.Tables[dTable.TableName];

							foreach (DataRow row in dTable.Rows)
							{
								table.Rows.Add(row.ItemArray);
							}
						}
					}
					internalDataSet.AcceptChanges();
				}
			}
			finally
			{
				exposedDataSet.EnforceConstraints	= exposedDataSetEC;
				internalDataSet.EnforceConstraints	= internalDataSetEC;
			}
		}

		/// <summary>
		/// Ends pending edits, gathers changed rows, strips unmapped columns and marks row
		/// positions. It then updates remotely or through a temporary session, and merges the
		/// results. Changes are accepted only when the merge reports no errors. Returns true when
		/// there was nothing to send.
		/// </summary>
		internal bool CommitChanges(ref string error, string[] tableNames, SchemaObjects.ConnectionCollection connections)
		{
			bool retVal = true;
			ArrayList rowsetsForEditing = new ArrayList();
			InternalRowset rowset;
			foreach (SchemaObjects.TableView tableView in diagram.TableViews)
			{
				rowset = FindRowsetForView(tableView);
				// Rows still in edit mode are collected first and then ended, so their pending
				// values are part of the changes.
				foreach (DataItem dataItem in rowset.RowsEditing)
				{
					rowsetsForEditing.Add(dataItem);
				}
			}
			foreach (DataItem dataItem in rowsetsForEditing)
			{
				((IEditableObject)dataItem).EndEdit();
			}
			ArrayList changedRowsets = (tableNames == null) ? null : new ArrayList();

			// Obtain dataset containing changes.
			DataSet exposedDataChanges = GetChangedDataSet(tableNames, DataRowStateEnum.Added | DataRowStateEnum.Deleted | DataRowStateEnum.Modified, changedRowsets);

			// There is nothing to update.
			if (exposedDataChanges == null)
			{
				// When there is nothing to update, the edits that were ended above are reopened so
				// callers find the rows as they left them.
				foreach (DataItem dataItem in rowsetsForEditing)
				{
					((IEditableObject)dataItem).BeginEdit();
				}
				return retVal;
			}

			// In each change table built from a simple table, columns are dropped unless a
			// non-internal RowsetField2 maps to them. The scan runs from the last column, so a
			// removal does not shift indices still to be checked. Removal failures are ignored.
			foreach (SchemaObjects.Table dataSchemaEntity in diagram.Schema.Tables)
			{
				if (dataSchemaEntity is SchemaObjects.SimpleTable)
				{
					InternalRowset rowset_ = FindRowsetForTable(dataSchemaEntity);

					if (rowset_ != null && exposedDataChanges.Tables.IndexOf(rowset_.Storage.TableName) != -1)
					{
						DataTable exposedDataChangesTable = exposedDataChanges.Tables[rowset_.Storage.TableName];
						for (int j = exposedDataChangesTable.Columns.Count - 1; j >= 0; j--)
						{
							bool found = false;
							foreach (RowsetField dataField in rowset_.Fields)
							{
								RowsetField2 schemaManagedDataField = dataField as RowsetField2;
								if (schemaManagedDataField != null && schemaManagedDataField.StorageColumn == j && !schemaManagedDataField.IsInternal)
								{
									found = true;
									break;
								}
							}
							if (!found)
							{
								try
								{
									exposedDataChangesTable.Columns.Remove(exposedDataChangesTable.Columns[j]);
								}
								catch
								{
								}
							}
						}
					}
				}
			}
			// Marking must happen before sending, so the returned rows can be matched back to
			// exposed rows.
			MarkPrimaryKeyMatches(exposedDataChanges);
			DataSet updatedDataSet;
			if (!IsLocal)
			{
				updatedDataSet = dataSet.RemoteDataService.UpdateDataRemote(dataSet.SchemaClassQualifiedName, diagram.Name, 
				exposedDataChanges, ref error, new SerializableConnections(connections).GetConnections(), dataSet.ExtendedProperties);
			}
			else
			{
				// Create temporary DiagramSession.
				DiagramSession session = new DiagramSession(dataSet, schemaDef, diagram);
				session.MergeIncoming(exposedDataChanges);

				rowsetSession.BeginForceDeferLevel();
				try
				{
					schemaDef.Schema.PrepareConnections();
					try
					{
						RemoteDataService rds = null;
						if (dataSet != null && dataSet.DataLibrary.Length > 0 && dataSet.SchemaDefComp != null)
						{
							// A remote service is used only with a DataLibrary and a schema
							// definition that runs at TwoTierClient or WebForms.
							// DiagramSessionCopy exposes the temporary session during that call.
							if (dataSet.SchemaDefComp.RunsAt == RunsAtEnum.TwoTierClient || dataSet.SchemaDefComp.RunsAt == RunsAtEnum.WebForms) rds = dataSet.RemoteDataService;
						}
						if (rds != null)
						{
							dataSet.DiagramSessionCopy = session;
							try
							{
								rds.Update(dataSet, connections, true);
							}
							finally
							{
								dataSet.DiagramSessionCopy = null;
							}
						}
						else
						{
							// Otherwise a RemoteUpdater works on the temporary session and is
							// closed in the finally.
							RemoteUpdater saveHelper = new RemoteUpdater(session);
							try
							{
								saveHelper.Update(connections, ref error, true);
							}
							finally
							{
								saveHelper.Close();
							}
						}
					}
					finally
					{
						schemaDef.Schema.ReleaseConnections();
					}
				}
				finally
				{
					rowsetSession.EndForceDeferLevel();
				}
				// Get updated exposed changes.
				updatedDataSet = session.ExposedDataSet;
			}
			// From here the result depends only on MergeResults.
			retVal = false;

			// Apply updates.
			rowsetSession.BeginForceDeferLevel();
			try
			{
				try
				{
					retVal = MergeResults(updatedDataSet);
				}
				finally
				{
					// The returned set is disposed after merging, whether or not the merge throws.
					updatedDataSet.Dispose();
				}
				if (retVal)
				{
					// On success, all rowsets accept their changes when no names were given;
					// otherwise only the rowsets found with changes in the named tables do.
					if (changedRowsets == null) rowsetSession.AcceptRowsetsChanges();
					else
					{
						foreach (InternalRowset irowset in changedRowsets)
						{
							irowset.AcceptChanges(true);
						}
					}
				}
				// Objects are restored and the external change is completed even when the merge
				// reported errors.
				rowsetSession.RestoreObjectsFromStorage(false);
				rowsetSession.CompleteExternalChange();
			}
			finally
			{
				rowsetSession.EndForceDeferLevel();
			}

			return retVal;
		}

		/// <summary>
		/// Without names, returns DataSet.GetChanges on the exposed set, which is null when nothing
		/// matches. With names, each name must be a simple table with a rowset that no MainEntity
		/// references. Each table with changed rows is added, and its rowset is recorded in
		/// resultingRowSets when a list is given. Returns null when no table had changes.
		/// </summary>
		internal DataSet GetChangedDataSet(string[] componentNames, DataRowStateEnum rowStates, ArrayList resultingRowSets)
		{
			DataSet changes;
			if (componentNames == null)
			{
				changes = exposedDataSet.GetChanges(RowStateConverter.ToDataRowState(rowStates));
			}
			else
			{
				bool changesFound = false;
				changes = new DataSet();
				// The invariant locale keeps the result independent of the user's culture.
				changes.Locale = CultureInfo.InvariantCulture;

				foreach (string componentName in componentNames)
				{
					SchemaObjects.Table dataSchemaEntity = diagram.Schema.Tables[componentName];
					if (dataSchemaEntity == null)
					{
						throw new InvalidDataOperationException(ErrorMessages.TableNotFound + componentName);
					}
					if (!(dataSchemaEntity is SchemaObjects.SimpleTable))
					{
						throw new InvalidDataOperationException(ErrorMessages.SimpleTableOnly);
					}

					InternalRowset rowset = FindRowsetForTable(dataSchemaEntity);
					if (rowset == null)
					{
						throw new InvalidDataOperationException(ErrorMessages.TableNotFound + componentName);
					}

					foreach (RowsetReference rowsetRef in rowset.ReferencingRowsets)
					{
						if (rowsetRef is MainEntity) 
						{
							throw new InvalidDataOperationException(ErrorMessages.VirtualSave);
						}
					}

					DataTable table = rowset.Storage.GetChanges(RowStateConverter.ToDataRowState(rowStates));
					if (table != null && table.Rows.Count > 0)
					{
						changes.Tables.Add(table);
						changesFound = true;
						if (resultingRowSets != null)
						{
							resultingRowSets.Add(rowset);
						}
					}
				}
				if (!changesFound)
				{
					changes = null;
				}
			}
			return changes;
		}

		/// <summary>
		/// Used on a temporary session. Rebuilds tables and relations, adds the mark column
		/// wherever the incoming table carries one, and merges the changes. It then drops deleted
		/// rows that need no restore, and prunes unchanged rows left with no related rows.
		/// </summary>
		internal void MergeIncoming(DataSet exposedChanges)
		{
			schemaDef.RevalidateDiagramSchema();

			DiagramLoader syncHelper = new DiagramLoader(this);
			syncHelper.BuildTablesAndRelations(true);

			schemaDef.RevalidateDataSchema(this);

			rowsetSession.RecreateMembersFromStorage(false);

			foreach (DataTable rowStatesTable in exposedChanges.Tables)
			{
				if (rowStatesTable.Columns.IndexOf(MarkColumnName) != -1)
				{
					int foundIndex = exposedDataSet.Tables.IndexOf(rowStatesTable.TableName);
					DataTable dataSetTable = exposedDataSet.Tables[foundIndex];

					foreach (DataColumn dc in dataSetTable.Columns) 
					{
						// All columns of a marked table are made nullable before the mark column
						// is added and the changes are merged in.
						dc.AllowDBNull = true;
					}

					dataSetTable.Columns.Add(MarkColumnName, typeof(int));
				}
			}
			exposedDataSet.EnforceConstraints	= false;
			internalDataSet.EnforceConstraints	= false;
			exposedDataSet.Merge(exposedChanges);
			rowsetSession.RestoreObjectsFromStorage(true);

			// While rows are removed below, the delete rule of every cascading relation is set to
			// None. The finally block puts each rule back by index from the parallel list.
			ArrayList originallyConstrainedRelations = new ArrayList();
			ArrayList originalActions = new ArrayList();
			foreach (DataRelation rel in exposedDataSet.Relations)
			{
				if (rel.ChildKeyConstraint != null && rel.ChildKeyConstraint.DeleteRule != Rule.None)
				{
					originallyConstrainedRelations.Add(rel);
					originalActions.Add(rel.ChildKeyConstraint.DeleteRule);
					rel.ChildKeyConstraint.DeleteRule = Rule.None;
				}
			}

			bool recreated;
			try
			{
				recreated = false;
				// Remove deleted rows which were only restored for aggregation.
				foreach (SchemaObjects.Relation dataSchemaRelation in diagram.Schema.Relations)
				{
					RelationMapper rowsetSbrInfo = RelationMapper.Find(this, dataSchemaRelation);
					if (rowsetSbrInfo != null)
					{
						foreach (RelationLink di in rowsetSbrInfo.DeletedSubRowInfos)
						{
							if (!di.NeedRestore)
							{
								rowsetSbrInfo.ParentRowset.Storage.Rows.Remove((DataRow)di.ParentSubRowInfo.DataRow);
								recreated = true;
							}
						}
					}
				}

				if (recreated)
				{
					// Repeats passes until one removes nothing, because removing a row can leave
					// others unlinked. An unchanged row stays if any relation gives it a parent or
					// a child. A row in a table with no relations is removed.
					bool barrier = false;
					while (!barrier)
					{
						barrier = true;
						foreach (SchemaObjects.Table dataSchemaEntity in diagram.Schema.Tables)
						{
							if (!(dataSchemaEntity is SchemaObjects.SimpleTable)) continue;

							InternalRowset rowset = FindRowsetForTable(dataSchemaEntity);

							if (rowset != null)
							{
								foreach (DataItem di in rowset.Rows)
								{
									if (di.RowStateInBackingStore == DataRowStateEnum.Unchanged)
									{
										// An unchanged row is kept only while it is linked to a parent or child row.
										bool needed = false;
										foreach (SchemaObjects.Relation rel in diagram.Schema.Relations)
										{
											if (rel.Child == dataSchemaEntity)
											{
												int parentRow = rowset.GetParentRow(rel.Name, di.RowNumber);
												needed = (parentRow != -1);
											}
											else if (rel.Parent == dataSchemaEntity)
											{
												int[] childRows = rowset.GetChildRows(rel.Name, di.RowNumber);
												needed = (childRows != null && childRows.Length > 0);
											}
											if (needed) 
											{
												break;
											}
										}
										if (!needed)
										{
											rowset.Storage.Rows.Remove((DataRow)di.DataRow);
											barrier = false;
										}
									}
								}
							}
						}
					}
				}
				// Rowset objects are rebuilt from storage again only when rows were removed.
				if (recreated)
					rowsetSession.RestoreObjectsFromStorage(true);
			}
			finally
			{
				// Recreate action list.
				for (int i = 0; i < originallyConstrainedRelations.Count; i++)
				{
					DataRelation rel = (DataRelation)originallyConstrainedRelations[i];
					rel.ChildKeyConstraint.DeleteRule = (Rule)originalActions[i];
				}
			}

			isDataSchemaValid	= true;
			isDataValid			= true;
		}

		/// <summary>
		/// For each change table present in the exposed set, not yet marked, with changed rows and
		/// a fully mappable key: every non-deleted row gets mark -1. Then each Added or Modified
		/// exposed row writes its index into the first change row whose key matches. Example:
		/// exposed row 3, modified, original key 42 marks the change row whose original key is 42
		/// with 3. Tables without a usable key get no mark column.
		/// </summary>
		internal void MarkPrimaryKeyMatches(DataSet exposedChanges)
		{
			// Mark each changed row with the position of the matching row in the exposed dataset.
			foreach (DataTable table in exposedChanges.Tables)
			{
				if (exposedDataSet.Tables.IndexOf(table.TableName) != -1 && !table.Columns.Contains(MarkColumnName))
				{
					EntityDataTable rsTable = exposedDataSet.Tables[table.TableName] as EntityDataTable;
					InternalRowset tableManager = rsTable.Manager;

					int rowsWithChanges = 0;
					foreach (DataRow row in table.Rows)
					{
						if (row.RowState != DataRowState.Unchanged) rowsWithChanges++;
					}
					if (rowsWithChanges == 0) continue;

					RowsetField[] primaryKeyFields = tableManager.PrimaryKey;

					if (primaryKeyFields != null && primaryKeyFields.Length > 0)
					{
						RowsetField2[]	primaryKeySMDataFields = new RowsetField2[primaryKeyFields.Length];
						int[] primaryKeyTableColumns = new int[primaryKeyFields.Length];

						// The loop stops once a key field is not a RowsetField2 or its column is
						// missing from the change table.
						for (int i = 0; primaryKeySMDataFields != null && i < primaryKeyFields.Length; i++)
						{
							primaryKeySMDataFields[i] = (primaryKeyFields[i] as RowsetField2);
							if (primaryKeySMDataFields[i] == null)
							{
								primaryKeySMDataFields = null;
							}
							else
							{
								int storageColumn = primaryKeySMDataFields[i].StorageColumn;
								string columnName = rsTable.Columns[storageColumn].ColumnName;
								primaryKeyTableColumns[i] = table.Columns.IndexOf(columnName);
								if (primaryKeyTableColumns[i] == -1)
								{
									primaryKeySMDataFields = null;
								}
							}
						}
						if (primaryKeySMDataFields != null)
						{
							object[] pkValues = new object[primaryKeyFields.Length];
							int positionColumn = table.Columns.Add(MarkColumnName, typeof(int)).Ordinal;
							foreach (DataRow row in table.Rows)
							{
								// Deleted rows are skipped because their current values cannot be
								// written.
								if (row.RowState != DataRowState.Deleted)
								{
									row[positionColumn] = -1;
								}
							}
							for (int i = 0; i < rsTable.Rows.Count; i++)
							{
								DataRow rsRow = rsTable.Rows[i];
								if (rsRow.RowState != DataRowState.Unchanged && rsRow.RowState != DataRowState.Deleted)
								{
									DataRowVersion version = DataRowVersion.Original;
									// Modified rows are compared by their original key, so an
									// edited key still matches; Added rows have no original
									// version, so their current values are used.
									if (rsRow.RowState == DataRowState.Added) version = DataRowVersion.Default;
									for (int j = 0; j < primaryKeyFields.Length; j++)
									{
										pkValues[j] = rsRow[primaryKeySMDataFields[j].StorageColumn, version];
									}
									foreach (DataRow tRow in table.Rows)
									{
										// Rows without the chosen version, such as Added rows when
										// comparing originals, are skipped.
										if (!tRow.HasVersion(version)) continue;
										bool fit = true;
										for (int j = 0; fit && j < primaryKeyFields.Length; j++)
										{
											object val = tRow[primaryKeyTableColumns[j], version];
											if (!val.Equals(pkValues[j])) fit = false;
										}
										if (fit)
										{
											tRow[positionColumn] = i;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each marked change table, copies returned values into the exposed row at each mark,
		/// records row errors and removes the consumed rows. The rest is merged by ADO.NET Merge.
		/// Returns false if any row error or copy failure was seen.
		/// </summary>
		internal bool MergeResults(DataSet newDataSet)
		{
			bool retVal = true;

			bool enforceConstraintsInitial	= exposedDataSet.EnforceConstraints;
			exposedDataSet.EnforceConstraints	= false;

			ArrayList pkChangedItems = new ArrayList();
			// Constraints are off and delete rules set to None on the returned set, so removing
			// consumed rows below does not cascade to their children.
			newDataSet.EnforceConstraints = false;
			foreach (DataRelation rel in newDataSet.Relations)
			{
				ForeignKeyConstraint constraint = rel.ChildKeyConstraint;
				if (constraint != null)
				{
					constraint.DeleteRule = Rule.None;
				}
			}

			foreach (DataTable changesTable in newDataSet.Tables)
			{
				if (exposedDataSet.Tables.IndexOf(changesTable.TableName) == -1) continue;

				DataTable targetTable = exposedDataSet.Tables[changesTable.TableName];
				int markColumn = changesTable.Columns.IndexOf(MarkColumnName);
				// Tables without a mark column are handled only by the final Merge.
				if (markColumn == -1) continue;

				int cacheIndex = FindTableCacheIndex(targetTable.TableName, true);
				SimpleEntityRowset rowset = (cacheIndex >= 0 ? GetTableCacheRowset(cacheIndex) : null) as SimpleEntityRowset;
				bool hasVirtualReferencing = rowset != null && rowset.HasVirtualReferencing();

				foreach (DataRow row in changesTable.Rows)
				{
					if (row.RowState == DataRowState.Unchanged || row.RowState == DataRowState.Deleted) continue;

					object mark = row[markColumn];
					// A non-int or out-of-range mark is reset to -1, leaving that row for Merge.
					if (!(mark is int))
					{
						row[markColumn] = -1;
						continue;
					}
					int position = (int)mark;
					if (position < 0 || position >= targetTable.Rows.Count)
					{
						row[markColumn] = -1;
						continue;
					}

					EntityDataRow targetRow = (EntityDataRow)targetTable.Rows[position];
					targetRow.RowError = row.RowError;
					if (!TextHelper.IsEmpty(targetRow.RowError))
					{
						retVal = false;
					}
					try
					{
						// For rowsets that virtual views reference, the key is stored before
						// values are overwritten; ProcessStoredPkChanged runs for each such item
						// after the merge.
						if (hasVirtualReferencing && targetRow.ItemIndex >= 0 && targetRow.ItemIndex < rowset.Rows.Count)
						{
							DataItem item = (DataItem)rowset.Rows[targetRow.ItemIndex];
							item.StorePrimaryKey();
							pkChangedItems.Add(item);
						}
						bool isAdded = targetRow.RowState == DataRowState.Added;
						foreach (DataColumn column in changesTable.Columns)
						{
							int targetIndex = targetTable.Columns.IndexOf(column.ColumnName);
							if (targetIndex == -1) continue;

							DataColumn targetColumn = targetTable.Columns[targetIndex];
							object value = row[column];
							// Added rows take every non-null returned value, such as a generated
							// key. Other rows take only values that differ, so equal values are
							// not rewritten.
							if (isAdded ? !Convert.IsDBNull(value) : !value.Equals(targetRow[targetColumn]))
							{
								targetRow[targetColumn] = value;
							}
						}
					}
					catch (Exception e)
					{
						// A failure while copying becomes the row's error, unless the server
						// already set one.
						retVal = false;
						if (TextHelper.IsEmpty(targetRow.RowError))
						{
							targetRow.RowError = e.Message;
						}
					}
				}

				// Consumed rows are removed so Merge does not add them a second time; going
				// backwards keeps the remaining indices valid.
				for (int i = changesTable.Rows.Count - 1; i >= 0; i--)
				{
					DataRow row = changesTable.Rows[i];
					if (row.RowState != DataRowState.Unchanged && row.RowState != DataRowState.Deleted && (int)row[markColumn] != -1)
					{
						changesTable.Rows.RemoveAt(i);
					}
				}
			}

			// preserveChanges is false, so merged values overwrite exposed values; columns the
			// exposed set lacks are ignored.
			exposedDataSet.Merge(newDataSet, false, MissingSchemaAction.Ignore);

			exposedDataSet.EnforceConstraints	= enforceConstraintsInitial;

			if (retVal)
			{
				foreach (DataTable table in newDataSet.Tables)
				{
					// Once an error is found, later tables are skipped.
					if (!retVal) continue;
					foreach (DataRow row in table.Rows)
					{
						if (!TextHelper.IsEmpty(row.RowError))
						{
							retVal = false;
							break;
						}
					}
				}
			}

			foreach (DataItem item in pkChangedItems)
			{
				item.ProcessStoredPkChanged();
			}

			return retVal;
		}

		/// <summary>
		/// Replaces both sets and passes them to the rowset session; the ExposedDataSet and
		/// InternalDataSet setters change only this object's field.
		/// </summary>
		internal void SetDataSets(DataSet exposed, DataSet internalData)
		{
			exposedDataSet = exposed;
			internalDataSet = internalData;
			rowsetSession.SetDataSets(exposedDataSet, internalDataSet);
		}

		/// <summary>
		/// Returns the index of the first table map whose table name matches, or -1; MergeResults
		/// pairs it with GetTableCacheRowset.
		/// </summary>
		internal int FindTableCacheIndex(string tableName, bool ignoreCase)
		{
			for (int i = 0; i < sbrManagers.Count; i++)
			{
				TableRowsetMap diRowsetInfo = (TableRowsetMap)sbrManagers[i];
				if (string.Compare(diRowsetInfo.MappedTable.Name, tableName, ignoreCase, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		internal InternalRowset GetTableCacheRowset(int index)
		{
			TableRowsetMap retVal = (TableRowsetMap)sbrManagers[index];
			return retVal.MappedRowset;
		}

		/// <summary>
		/// Each map is asked for the table; the first non-null rowset wins, and null means the
		/// table is not registered.
		/// </summary>
		internal InternalRowset FindRowsetForTable(SchemaObjects.Table tableSchema)
		{
			foreach (TableRowsetMap diToRowsetInfo in sbrManagers)
			{
				InternalRowset simpleRowset = diToRowsetInfo.GetRowset(tableSchema);
				if (simpleRowset != null)
				{
					return simpleRowset;
				}
			}
			return null;
		}

		/// <summary>
		/// Index of the first view map whose view name matches, or -1; ClearRowsets pairs it with
		/// GetRowsetCacheRowset.
		/// </summary>
		internal int FindRowsetCacheIndex(string diagEntityName, bool ignoreCase)
		{
			for (int i = 0; i < rowsetSessionMembers.Count; i++)
			{
				TableViewRowsetMap diToRowsetInfo = (TableViewRowsetMap)rowsetSessionMembers[i];
				if (string.Compare(diToRowsetInfo.MappedTableView.Name, diagEntityName, ignoreCase, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		internal InternalRowset GetRowsetCacheRowset(int index)
		{
			TableViewRowsetMap retVal = (TableViewRowsetMap)rowsetSessionMembers[index];
			return retVal.MappedRowset;
		}

		internal InternalRowset FindRowsetForView(SchemaObjects.TableView tableView)
		{
			foreach (TableViewRowsetMap diToRowsetInfo in rowsetSessionMembers)
			{
				InternalRowset rowset = diToRowsetInfo.GetRowset(tableView);
				if (rowset != null)
				{
					return rowset;
				}
			}
			return null;
		}

		internal TableViewEntry FindViewCache(SchemaObjects.TableView tableView)
		{
			foreach (TableViewRowsetMap diToRowsetInfo in rowsetSessionMembers)
			{
				TableViewEntry switchInfo = diToRowsetInfo.GetData(tableView);
				if (switchInfo != null)
				{
					return switchInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Only the first map that owns the table is searched for the field; the result is null
		/// when no map owns it.
		/// </summary>
		internal RowsetField FindFieldCacheForTable(SchemaObjects.Table schemaTable, SchemaObjects.Field schemaField)
		{
			foreach (TableRowsetMap diRowsetInfo in sbrManagers)
			{
				if (diRowsetInfo.GetRowset(schemaTable) != null)
				{
					return diRowsetInfo.FindRowset(schemaField);
				}
			}
			return null;
		}

		internal RowsetField FindFieldCacheForView(SchemaObjects.TableView schemaEntity, SchemaObjects.Field schemaField)
		{
			foreach (TableViewRowsetMap diRowsetInfo in rowsetSessionMembers)
			{
				if (diRowsetInfo.GetRowset(schemaEntity) != null)
				{
					return diRowsetInfo.FindRowset(schemaField);
				}
			}
			return null;
		}

		/// <summary>
		/// directionIsValid comes from the matching map, and is false when no map matches.
		/// </summary>
		internal DataRelation FindRelation(SchemaObjects.Relation schemaRelation, out bool directionIsValid)
		{
			foreach (RelationMap rowsetSbrInfo in rlaManagers)
			{
				DataRelation foundRel = rowsetSbrInfo.GetDataRelation(schemaRelation, out directionIsValid);
				if (foundRel != null)
				{
					return foundRel;
				}
			}
			directionIsValid = false;
			return null;
		}

		/// <summary>
		/// Adding is idempotent: a table that already has a rowset keeps its first entry.
		/// </summary>
		internal void AddTableCache(SchemaObjects.Table schemaDataEntity, InternalRowset simpleEntityRowset)
		{
			if (FindRowsetForTable(schemaDataEntity) == null)
			{
				sbrManagers.Add(new TableRowsetMap(schemaDataEntity, simpleEntityRowset));
			}
		}

		internal void AddRowsetCache(SchemaObjects.TableView diagramEntity, InternalRowset rowset)
		{
			if (FindRowsetForView(diagramEntity) == null)
			{
				rowsetSessionMembers.Add(new TableViewRowsetMap(diagramEntity, rowset));
			}
		}

		/// <summary>
		/// Does nothing when the table has no map yet, so AddTableCache must run first;
		/// SetViewFieldCache and SetViewCache follow the same rule for views.
		/// </summary>
		internal void SetTableFieldCache(SchemaObjects.Table schemaDataEntity, SchemaObjects.Field dataSchemaEntityField, RowsetField field)
		{
			foreach (TableRowsetMap diRowsetInfo in sbrManagers)
			{
				if (diRowsetInfo.GetRowset(schemaDataEntity) != null)
				{
					diRowsetInfo.AddRowset(dataSchemaEntityField, field);
					return;
				}
			}
		}

		internal void SetViewFieldCache(SchemaObjects.TableView diagramEntity, SchemaObjects.Field dataSchemaEntityField, RowsetField field)
		{
			foreach (TableViewRowsetMap diRowsetInfo in rowsetSessionMembers)
			{
				if (diRowsetInfo.GetRowset(diagramEntity) != null)
				{
					diRowsetInfo.AddRowset(dataSchemaEntityField, field);
					return;
				}
			}
		}

		internal void AddRelationCache(SchemaObjects.Relation dataSchemaRelation, DataRelation dataRelation, bool isParentDirection)
		{
			bool directionIsValid;
			if (FindRelation(dataSchemaRelation, out directionIsValid) == null)
			{
				rlaManagers.Add(new RelationMap(dataSchemaRelation, dataRelation, isParentDirection));
			}
		}

		internal void SetViewCache(SchemaObjects.TableView diagramEntity, TableViewEntry viewEntry)
		{
			foreach (TableViewRowsetMap diRowsetInfo in rowsetSessionMembers)
			{
				if (diRowsetInfo.GetRowset(diagramEntity) != null)
				{
					diRowsetInfo.SetData(viewEntry);
					return;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1.Data.SchemaObjects.Diagram OwnerDiagram
		{
			get { return diagram; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1DataSet DataSet
		{
			get
			{
				return dataSet;
			}
			// Also updates the rowset session's data set. A non-null value brings its schema
			// definition and is told that this is its DiagramSession; null leaves schemaDef
			// unchanged.
			set
			{
				dataSet = value;
				if (rowsetSession != null)
				{
					rowsetSession.coreDataSet = dataSet;
				}
				if (dataSet != null)
				{
					schemaDef = dataSet.SchemaDefComp;
					dataSet.DiagramSession = this;
				}
			}
		}

		internal C1.Data.SchemaObjects.Schema Schema
		{
			get { return diagram.Schema; }
		}

		internal C1SchemaDef SchemaDefinition
		{
			get { return schemaDef; }
			set { schemaDef = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowsetSession RowsetSession
		{
			get { return rowsetSession; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSet ExposedDataSet
		{
			get { return exposedDataSet; }
			set { exposedDataSet = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSet InternalDataSet
		{
			get { return internalDataSet; }
			set { internalDataSet = value; }
		}

		internal int TableCacheCount
		{
			get { return sbrManagers.Count; }
		}
		internal int RowsetCacheCount
		{
			get { return rowsetSessionMembers.Count; }
		}
		internal bool IsLoaded
		{
			get { return isDataSchemaValid; }
		}
		internal bool HasPendingMerge
		{
			get { return isDataValid; }
			set { isDataValid = value; }
		}

		/// <summary>
		/// True only when the data set runs in process; the local Fill revalidates the data schema
		/// only then.
		/// </summary>
		internal bool HasSchemaChanges
		{
			get { return dataSet != null && dataSet.RunsInProcess; }
		}
		/// <summary>
		/// A session without a data set counts as local, so Fill takes FillEx only when a data set
		/// is present.
		/// </summary>
		internal bool IsLocal
		{
			get { return dataSet == null || dataSet.IsLocalAccess; }
		}
		/// <summary>
		/// Both cache properties return null without a data set.
		/// </summary>
		internal IC1DataCache DataCache
		{
			get
			{
				if (dataSet == null)
					return null;
				return dataSet.Cache;
			}
		}
		internal IC1DataChangesCache ChangesDataCache
		{
			get
			{
				if (dataSet == null)
					return null;
				return dataSet.ChangesCache;
			}
		}
	}
}
#pragma warning restore 1591
