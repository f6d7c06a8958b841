/*
 * Holds the exposed and internal DataSets for one diagram, together with lookup lists that tie
 * schema tables, table views and relations to their client rowsets. Filling goes through CL. When
 * bmv is false, the rows come from the GetDataRemote call on dataSet.xk() and are copied in by CP;
 * otherwise DiagramSessionCacheActions fills them in place. Saving goes through CQ. CS stamps each
 * changed row with the index of its cache row in MarkColumnName. The changes are then sent either
 * through UpdateDataRemote or through a second session loaded by CR, and CT writes the response
 * back by that index. The data-moving steps run between rowsetSession.MR and MS with constraint
 * enforcement switched off.
 */
namespace C1.Data.InternalImpl
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using C1.Data.SchemaObjects;

	public class DiagramSession
	{
		/// <summary>
		/// Name of the Int32 column that CS adds to change tables and CR adds to exposed tables; CT
		/// reads it to find the cache row each response row belongs to.
		/// </summary>
		internal const string MarkColumnName = "_C1Data_MarkColumn";

		private C1DataSet dataSet;
		private C1SchemaDef schemaDef;
		private Diagram diagram;
		private RowsetSession rowsetSession;
		/// <summary>
		/// Filled only through D5, D6 and D9. Each of these skips an entry whose table, view or
		/// relation is already registered, so lookups return the first registration.
		/// </summary>
		private ArrayList tableRowsets = new ArrayList();
		private ArrayList relationInfos = new ArrayList();
		private ArrayList viewRowsets = new ArrayList();
		/// <summary>
		/// Both sets are handed to the RowsetSession in the constructor. CU later swaps them and
		/// passes the new pair on through MN.
		/// </summary>
		private DataSet exposedData = new DataSet();
		private DataSet internalData = new DataSet();
		/// <summary>
		/// Set true only at the end of CL, on both the remote and the local path, and read through
		/// bms.
		/// </summary>
		private bool filled;

		/// <summary>
		/// dataSet may be null; bmt is then false and bmv true, and EnforceConstraints is not
		/// copied into rowsetSession.bsv.
		/// </summary>
		internal DiagramSession(C1DataSet dataSet, C1SchemaDef schemaDef, Diagram diagram)
		{
			this.dataSet = dataSet;
			this.schemaDef = schemaDef;
			this.diagram = diagram;
			rowsetSession = new RowsetSession(this.dataSet, exposedData, internalData);
			if (this.dataSet != null)
			{
				rowsetSession.bsv = this.dataSet.EnforceConstraints;
			}
		}

		/// <summary>
		/// An empty condition list is handled by CL the same way as a null one.
		/// </summary>
		internal void CJ(bool callInitCache, bool fillData)
		{
			FilterConditions conditions = new FilterConditions();
			CL(conditions, callInitCache, fillData, null, null, null);
		}

		internal void CK(FilterCondition expression, bool callInitCache, bool fillData)
		{
			FilterConditions conditions = new FilterConditions();
			conditions.Add(expression);
			CL(conditions, callInitCache, fillData, null, null, null);
		}

		/// <summary>
		/// Main fill routine. callInitCache calls schemaDef.NM and rebuilds the rowset setup, and
		/// fillData decides whether rows are loaded at all. A null diagEntityNames selects every
		/// table view not marked FillIgnore. Otherwise only the named views found in
		/// diagram.TableViews are used, and unknown names are skipped.
		/// </summary>
		internal void CL(FilterConditions conditions, bool callInitCache, bool fillData,
			VirtualFetchInfo virtualFetchInfo, string[] diagEntityNames, ConnectionCollection connections)
		{
			if (conditions == null)
			{
				conditions = new FilterConditions();
			}

			if (callInitCache)
			{
				schemaDef.NM();
			}

			// bmv is false only for a non-null dataSet whose blj is false; filling is then handed
			// to CO, which gets rows through dataSet.xk().
			if (!bmv)
			{
				CO(conditions, callInitCache, fillData, virtualFetchInfo, diagEntityNames, connections);
				filled = true;
				return;
			}

			// MR is paired with the MS in the outer finally, so MS runs even when the fill throws.
			rowsetSession.MR();
			try
			{
				// Both flags are saved before enforcement is switched off, and the inner finally
				// puts them back.
				bool oldEnforceConstraints = exposedData.EnforceConstraints;
				bool oldEnforceInternalConstraints = internalData.EnforceConstraints;
				exposedData.EnforceConstraints = false;
				internalData.EnforceConstraints = false;
				try
				{
					// filling all tables in the diagram
					// calculating list of tableViews
					ArrayList quickTableViews = new ArrayList();
					if (diagEntityNames == null)
					{
						foreach (TableView view in diagram.TableViews)
						{
							if (!view.FillIgnore)
							{
								quickTableViews.Add(view);
							}
						}
					}
					else
					{
						foreach (string diagEntityName in diagEntityNames)
						{
							int index = diagram.TableViews.IndexOf(diagEntityName);
							if (index != -1)
							{
								quickTableViews.Add(diagram.TableViews[index]);
							}
						}
					}

					DiagramSessionCacheActions actions = new DiagramSessionCacheActions(this);
					// With callInitCache, KP runs first, schemaDef.NO runs only when a dataSet is
					// attached, and MJ receives that same bmt flag. Without it, the selected views
					// are cleared through CN; a null name list clears all non-memory-resident
					// rowsets.
					if (callInitCache)
					{
						actions.KP();

						if (bmt)
						{
							schemaDef.NO(this);
						}

						rowsetSession.MJ(bmt);
					}
					else
					{
						CN(diagEntityNames, false);
					}

					if (fillData)
					{
						actions.KR(conditions, virtualFetchInfo, quickTableViews, connections);
					}
				}
				finally
				{
					// Re-enabling constraints on exposedData validates all rows. If that throws,
					// the names of tables with errors are joined after ResourceStrings.qr and
					// rethrown as a C1DataException that carries the original exception; errors in
					// tables A and B give qr + "A, B".
					try
					{
						exposedData.EnforceConstraints = oldEnforceConstraints;
					}
					catch (Exception ex)
					{
						string ss = "";
						// The name scan is guarded on its own, so a failure while collecting names
						// still lets the C1DataException be thrown with whatever names were
						// gathered.
						try
						{
							foreach (DataTable table in exposedData.Tables)
							{
								if (table.HasErrors)
								{
									if (ss.Length != 0) ss += ", ";
									ss += table.TableName;
								}
							}
						}
						catch
						{
						}
						ss = ResourceStrings.qr + ss;
						throw new C1DataException(ss, ex);
					}

					internalData.EnforceConstraints = oldEnforceInternalConstraints;
				}
			}
			finally
			{
				rowsetSession.MS();
			}

			filled = true;
		}

		/// <summary>
		/// Clears all but the memory-resident rowsets, calls MK and then drops dataSet and
		/// schemaDef directly. Afterwards bmt is false and bmv is true.
		/// </summary>
		internal void CM()
		{
			CN(null, false);
			rowsetSession.MK();

			dataSet = null;
			schemaDef = null;
		}

		/// <summary>
		/// Passing null clears every rowset in rowsetSession.bss, because explicitNames true skips
		/// the memory-resident exclusion in CN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear(string[] diagEntityNames)
		{
			CN(diagEntityNames, true);
		}

		/// <summary>
		/// Clears rowsets with exposedData enforcement off and restores the flag in finally. With
		/// names, each view found by a case-insensitive lookup is cleared unless dataSet reports it
		/// memory-resident. Without names, every rowset in bss is cleared. When explicitNames is
		/// false, memory-resident views and every rowset GB lists as reachable from them are kept.
		/// </summary>
		internal void CN(string[] diagEntityNames, bool explicitNames)
		{
			bool oldEnforceConstraints = exposedData.EnforceConstraints;
			exposedData.EnforceConstraints = false;

			try
			{
				if (diagEntityNames != null)
				{
					foreach (string diagEntityName in diagEntityNames)
					{
						// A name that matches no view gives -1 and is skipped.
						int tableViewIndex = CY(diagEntityName, true);
						if (tableViewIndex != -1)
						{
							ClientRowsetBase clientRowset = CZ(tableViewIndex);
							if (dataSet == null || !dataSet.IsMemoryResident((TableView)clientRowset.bni))
							{
								clientRowset.Clear();
							}
						}
					}
				}
				else
				{
					ArrayList memoryResidentStorageRowsets = null;

					// The keep list stays null when no view is memory-resident, and the check
					// below then clears every rowset.
					if (!explicitNames)
					{
						ArrayList tmpReachableRowsets = new ArrayList();
						foreach (TableView view in diagram.TableViews)
						{
							ClientRowsetBase clientRowset = D0(view);
							if (dataSet != null && clientRowset != null && dataSet.IsMemoryResident(view))
							{
								if (memoryResidentStorageRowsets == null)
								{
									memoryResidentStorageRowsets = new ArrayList();
								}
								memoryResidentStorageRowsets.Add(clientRowset);

								// tmpReachableRowsets is reused across views, so it is emptied
								// before GB fills it for this rowset.
								clientRowset.G9();
								tmpReachableRowsets.Clear();
								clientRowset.GB(tmpReachableRowsets, true);
								foreach (ReachableRowsetInfo info in tmpReachableRowsets)
								{
									// The Contains check lists a reachable rowset once, even when
									// several memory-resident views reach it.
									if (!memoryResidentStorageRowsets.Contains(info.bse))
									{
										memoryResidentStorageRowsets.Add(info.bse);
									}
								}
							}
						}
					}

					foreach (ClientRowsetBase clientRowset in rowsetSession.bss)
					{
						// A rowset is kept if either it or its StorageRowset is in the keep list.
						if (memoryResidentStorageRowsets == null
							|| (!memoryResidentStorageRowsets.Contains(clientRowset)
								&& !memoryResidentStorageRowsets.Contains(clientRowset.StorageRowset)))
						{
							clientRowset.Clear();
						}
					}
				}
			}
			finally
			{
				exposedData.EnforceConstraints = oldEnforceConstraints;
			}
		}

		/// <summary>
		/// Each call builds a new DiagramSessionChangesFacadeCache over this session and returns
		/// its LO result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetChanges GetChanges()
		{
			return new DiagramSessionChangesFacadeCache(this).LO();
		}

		/// <summary>
		/// Fill path used when bmv is false. Without fillData only the init step runs. Otherwise
		/// one SerializableDataSet comes back from GetDataRemote, with conditions and connections
		/// passed in serialized form; a null ConnectionCollection is sent as an empty string by mj.
		/// </summary>
		private void CO(FilterConditions conditions, bool callInitCache, bool fillData,
			VirtualFetchInfo virtualFetchInfo, string[] diagEntityNames, ConnectionCollection connections)
		{
			if (callInitCache)
			{
				DiagramSessionCacheActions actions = new DiagramSessionCacheActions(this);
				actions.KP();
				schemaDef.NO(this);
				rowsetSession.MJ(true);
			}

			if (!fillData)
			{
				return;
			}

			SerializableDataSet serializableDataSet = dataSet.xk().GetDataRemote(dataSet.bli, diagram.Name,
				new SerializableFilterConditions(conditions).EE(), virtualFetchInfo, diagEntityNames,
				new SerializableConnections(connections).mj());

			// BOF and EOF are copied back only for a virtual fetch.
			if (virtualFetchInfo != null)
			{
				virtualFetchInfo.BOF = serializableDataSet.BOF;
				virtualFetchInfo.EOF = serializableDataSet.EOF;
			}

			// when its time to restore objects from storage all data should be
			// present in dataset.
			rowsetSession.MR();
			try
			{
				// Old rows are cleared only when the init step did not run; null names clear every
				// rowset in bss, including memory-resident ones.
				if (!callInitCache)
				{
					Clear(diagEntityNames);
				}

				// CP copies the rows in before RestoreObjectsFromStorage runs, and both run
				// between MR and MS.
				CP(serializableDataSet.ExposedDataSet, serializableDataSet.InternalDataSet, diagEntityNames);

				rowsetSession.RestoreObjectsFromStorage(false);
			}
			finally
			{
				rowsetSession.MS();
			}

			// Each view rowset that has a bno receives the conditions and the table name that ED
			// gives for its view; virtual fetches skip this.
			foreach (TableViewRowsetInfo viewRowset in viewRowsets)
			{
				ClientRowsetBase clientRowset = viewRowset.bnb;
				if (clientRowset.bno != null &&
					virtualFetchInfo == null)
				{
					string tableName = FilterConditions.ED(conditions, (TableView)clientRowset.bni);
					clientRowset.bno.S1(conditions, null, tableName);
				}
			}

			rowsetSession.MO();
		}

		/// <summary>
		/// With names, the fetched pair is wrapped once in a CachedDataSet with null info. Each
		/// view is then added to one growing ListDictionary that is passed to a new facade's LN, so
		/// the n-th call sees n entries. Without names, the rows are appended by ItemArray to the
		/// same-named tables and then accepted.
		/// </summary>
		private void CP(DataSet exposedDataSet, DataSet internalDataSet, string[] diagEntityNames)
		{
			bool oldEnforceConstraints = exposedData.EnforceConstraints;
			bool oldEnforceInternalConstraints = internalData.EnforceConstraints;
			exposedData.EnforceConstraints = false;
			internalData.EnforceConstraints = false;
			try
			{
				if (diagEntityNames != null)
				{
					SerializableDataSet sds;
					CachedDataSet cds;
					ListDictionary fakeDataSets;

					sds = new SerializableDataSet(exposedDataSet, internalDataSet);
					cds = new CachedDataSet(sds, new CachedDataSetInfo(null));
					fakeDataSets = new ListDictionary();
					foreach (string entityName in diagEntityNames)
					{
						// A name repeated in diagEntityNames makes ListDictionary.Add throw,
						// because the same view key is added twice.
						TableView view = diagram.TableViews[entityName];
						fakeDataSets.Add(view, cds);

						DiagramSessionChangesFacadeCache facade = new DiagramSessionChangesFacadeCache(this);
						facade.LN(fakeDataSets, null);
					}
				}
				else
				{
					if (exposedDataSet != null)
					{
						foreach (DataTable table in exposedDataSet.Tables)
						{
							// Rows are matched to a target table only by TableName, and values are
							// copied through ItemArray.
							DataTable internalTable = exposedData.Tables[table.TableName];
							foreach (DataRow row in table.Rows)
							{
								internalTable.Rows.Add(row.ItemArray);
							}
						}
					}
					// AcceptChanges runs even when nothing was copied, so any changes already
					// pending in the set are committed too.
					exposedData.AcceptChanges();

					if (internalDataSet != null)
					{
						foreach (DataTable table in internalDataSet.Tables)
						{
							DataTable internalTable = internalData.Tables[table.TableName];
							foreach (DataRow row in table.Rows)
							{
								internalTable.Rows.Add(row.ItemArray);
							}
						}
					}
					internalData.AcceptChanges();
				}
			}
			finally
			{
				exposedData.EnforceConstraints = oldEnforceConstraints;
				internalData.EnforceConstraints = oldEnforceInternalConstraints;
			}
		}

		/// <summary>
		/// Saves pending changes. It returns true when there is nothing to save, or when CT reports
		/// a clean write-back. With names, each must be a SimpleTable with a rowset and no
		/// ReachableReverseRowsetInfo in bnt, and only those tables' changes are sent.
		/// </summary>
		internal bool CQ(ref string updateMessage, string[] diagEntityNames, ConnectionCollection connections)
		{
			bool result = true;

			// For all rowset in diagram end outstanding edits now
			ArrayList editedRows = new ArrayList();
			// Rows in bnq are copied to a separate list before EndEdit is called; the same list is
			// used to call BeginEdit again when nothing has changed.
			foreach (TableView entity in diagram.TableViews)
			{
				ClientRowsetBase clientRowset = D0(entity);
				foreach (StorageRowBase storageRow in clientRowset.bnq)
				{
					editedRows.Add(storageRow);
				}
			}
			foreach (StorageRowBase storageRow in editedRows)
			{
				((IEditableObject)storageRow).EndEdit();
			}

			DataSet changes;
			ArrayList dependents = null;
			if (diagEntityNames == null)
			{
				// GetChanges returns null when exposedData has no changes, and the null check
				// below treats that as nothing to save.
				changes = exposedData.GetChanges();
			}
			else
			{
				changes = new DataSet();
				dependents = new ArrayList();
				foreach (string diagEntityName in diagEntityNames)
				{
					Table table = diagram.Schema.Tables[diagEntityName];
					if (table == null)
					{
						throw new InvalidDataOperationException(ResourceStrings.ra + diagEntityName);
					}
					if (!(table is SimpleTable))
					{
						throw new InvalidDataOperationException(ResourceStrings.qv);
					}
					ClientRowsetBase clientRowset = CX(table);
					if (clientRowset == null)
					{
						throw new InvalidDataOperationException(ResourceStrings.ra + diagEntityName);
					}
					foreach (ReachableRowsetInfo info in clientRowset.bnt)
					{
						if (info is ReachableReverseRowsetInfo)
						{
							throw new InvalidDataOperationException(ResourceStrings.qu);
						}
					}
					// Tables whose GetChanges is null or empty are left out; only tables added
					// here go into dependents for FB.
					DataTable tableChanges = clientRowset.bnk.GetChanges();
					if (tableChanges != null && tableChanges.Rows.Count != 0)
					{
						changes.Tables.Add(tableChanges);
						dependents.Add(clientRowset);
					}
				}
			}

			// Check if there are any changes at all
			bool changesExists = false;
			if (changes != null)
			{
				foreach (DataTable table in changes.Tables)
				{
					if (table.Rows.Count != 0)
					{
						changesExists = true;
						break;
					}
				}
			}
			// BeginEdit undoes the earlier EndEdit calls, and true is returned without any update
			// call.
			if (!changesExists)
			{
				foreach (StorageRowBase storageRow in editedRows)
				{
					((IEditableObject)storageRow).BeginEdit();
				}
				return result;
			}

			// Clean possible unused columns from tables in session
			foreach (Table table in diagram.Schema.Tables)
			{
				if (table is SimpleTable)
				{
					ClientRowsetBase clientRowset = CX(table);
					if (clientRowset != null && changes.Tables.IndexOf(clientRowset.bnk.TableName) != -1)
					{
						DataTable changesTable = changes.Tables[clientRowset.bnk.TableName];
						for (int i = changesTable.Columns.Count - 1; i >= 0; i--)
						{
							bool columnExists = false;
							foreach (StorageObject storageObject in clientRowset.bnn)
							{
								DataColumnStorageObject storageColumn = storageObject as DataColumnStorageObject;
								if (storageColumn != null && storageColumn.brx == i && !storageColumn.brn)
								{
									columnExists = true;
									break;
								}
							}
							if (!columnExists)
							{
								try
								{
									changesTable.Columns.Remove(changesTable.Columns[i]);
								}
								catch
								{
								}
							}
						}
					}
				}
			}

			// CS must run before the changes leave the session, so that CT can map each response
			// row back to its cache row.
			CS(changes);

			DataSet responseDataSet;

			// Otherwise a second DiagramSession over the same dataSet, schemaDef and diagram is
			// loaded by CR and saved through TN, and TM always runs afterwards. That session's
			// ExposedDataSet then serves as the response.
			if (!bmv)
			{
				responseDataSet = dataSet.xk().UpdateDataRemote(dataSet.bli, diagram.Name, changes, ref updateMessage,
					new SerializableConnections(connections).mj());
			}
			else
			{
				DiagramSession dSession =
					new DiagramSession(dataSet, schemaDef, diagram);
				dSession.CR(changes);
				DiagramSessionActions actions = new DiagramSessionActions(dSession);
				try
				{
					actions.TN(connections, ref updateMessage);
				}
				finally
				{
					actions.TM();
				}

				responseDataSet = dSession.ExposedDataSet;
			}

			result = false;
			rowsetSession.MR();
			try
			{
				try
				{
					result = CT(responseDataSet);
				}
				finally
				{
					// The response set is disposed right after CT, whether CT returns or throws.
					responseDataSet.Dispose();
				}

				// Without names the whole session is accepted; with names only the rowsets in
				// dependents get FB(true).
				if (result)
				{
					if (dependents == null)
					{
						exposedData.AcceptChanges();
						internalData.AcceptChanges();
					}
					else
					{
						foreach (ClientRowsetBase clientRowset in dependents)
						{
							clientRowset.FB(true);
						}
					}
				}

				// These run whether or not CT succeeded, still inside the MR/MS bracket.
				rowsetSession.RestoreObjectsFromStorage(false);

				rowsetSession.MO();
			}
			finally
			{
				rowsetSession.MS();
			}

			return result;
		}

		/// <summary>
		/// Prepares this session as the local copy that CQ saves on the bmv path: KQ(true),
		/// schemaDef.NO and MJ(false) run before set is merged with enforcement off. If any
		/// relation row lacking bkv is removed, Unchanged rows that no schema relation links to
		/// another row are then removed in passes.
		/// </summary>
		internal void CR(DataSet set)
		{
			schemaDef.NM();
			DiagramSessionCacheActions actions = new DiagramSessionCacheActions(this);
			actions.KQ(true);

			// now init storage metadata
			schemaDef.NO(this);
			rowsetSession.MJ(false);

			foreach (DataTable addTable in set.Tables)
			{
				// For each table in set that carries the mark column, every existing column of the
				// matching exposed table is made to allow DBNull, and the Int32 mark column is
				// added to that table.
				if (addTable.Columns.IndexOf(MarkColumnName) != -1)
				{
					int index = exposedData.Tables.IndexOf(addTable.TableName);
					DataTable mergeTable = exposedData.Tables[index];
					foreach (DataColumn column in mergeTable.Columns)
					{
						column.AllowDBNull = true;
					}
					mergeTable.Columns.Add(MarkColumnName, typeof(Int32));
				}
			}
			exposedData.EnforceConstraints = false;
			internalData.EnforceConstraints = false;
			exposedData.Merge(set);
			rowsetSession.RestoreObjectsFromStorage(true);

			// DeleteRule is set to None for the duration on relations whose DeleteRule is not
			// None; the finally block restores the saved rules.
			ArrayList mUpdateRuleModifiedRelations = new ArrayList();
			ArrayList mUpdateRuleNewModifiedRelations = new ArrayList();
			foreach (DataRelation relation in exposedData.Relations)
			{
				if (relation.ChildKeyConstraint == null
					|| relation.ChildKeyConstraint.DeleteRule == Rule.None)
				{
					continue;
				}
				mUpdateRuleModifiedRelations.Add(relation);
				mUpdateRuleNewModifiedRelations.Add(relation.ChildKeyConstraint.DeleteRule);
				relation.ChildKeyConstraint.DeleteRule = Rule.None;
			}
			bool removeExtraRecords = false;

			try
			{
				removeExtraRecords = false;
				foreach (Relation relation in diagram.Schema.Relations)
				{
					ClientRelation clientRelation = ClientRelation.jt(this, relation);
					if (clientRelation == null)
					{
						continue;
					}
					// Each relation row without bkv has its bkt.boz row removed from bkk.bnk, and
					// the flag records that a removal happened.
					foreach (ClientRelationRow clientRelationRow in clientRelation.bkr)
					{
						if (clientRelationRow.bkv)
						{
							continue;
						}

						// mark row for deleting (see below)
						clientRelation.bkk.bnk.Rows.Remove(clientRelationRow.bkt.boz);
						removeExtraRecords = true;
					}
				}
				// Passes repeat while the last one removed something, because a removal can leave
				// another row with no related row. Only Unchanged rows are checked. A row stays if
				// any relation gives it a parent through FW, where table is child, or children
				// through FX, where table is parent.
				if (removeExtraRecords)
				{
					bool extraRemoveSession = true;

					while (extraRemoveSession)
					{
						extraRemoveSession = false;

						foreach (Table table in diagram.Schema.Tables)
						{
							if (!(table is SimpleTable))
							{
								continue;
							}
							ClientRowsetBase clientRowset = CX(table);
							if (clientRowset == null)
							{
								continue;
							}

							foreach (StorageRowBase storageRow in clientRowset.bnm)
							{
								if (storageRow.bov != DataRowStateEnum.Unchanged)
								{
									continue;
								}

								bool relatedTablePresent = false;
								foreach (Relation relation in diagram.Schema.Relations)
								{
									if ((object)relation.Child == (object)table)
									{
										int recIndex = clientRowset.FW(relation.Name, storageRow.box);
										// FW returning -1 counts as no related row; FX counts as
										// none when it returns null or an empty array.
										relatedTablePresent = !(recIndex == -1);
									}
									else if ((object)relation.Parent == (object)table)
									{
										int[] recIndexes = clientRowset.FX(relation.Name, storageRow.box);
										relatedTablePresent = (recIndexes != null && recIndexes.Length != 0);
									}
									if (relatedTablePresent)
									{
										break;
									}
								}
								if (!relatedTablePresent)
								{
									clientRowset.bnk.Rows.Remove(storageRow.boz);
									extraRemoveSession = true;
								}
							}
						}
					}
				}
				// Storage objects are restored a second time only if rows were removed.
				if (removeExtraRecords)
				{
					rowsetSession.RestoreObjectsFromStorage(true);
				}
			}
			finally
			{
				for (int i = 0; i < mUpdateRuleModifiedRelations.Count; i++)
				{
					DataRelation relation = (DataRelation)mUpdateRuleModifiedRelations[i];
					relation.ChildKeyConstraint.DeleteRule =
						(Rule)mUpdateRuleNewModifiedRelations[i];
				}
			}
		}

		/// <summary>
		/// For each change table that exists in exposedData and has changed rows, CS adds the mark
		/// column. It writes there the index in clientTable.Rows of the matching cache row, or -1.
		/// Matching uses the storage rowset's bnl columns, which must all be
		/// DataColumnStorageObject entries found by name in the change table; otherwise the table
		/// gets no mark column.
		/// </summary>
		private void CS(DataSet set)
		{
			foreach (DataTable changesTable in set.Tables)
			{
				if (exposedData.Tables.IndexOf(changesTable.TableName) == -1)
				{
					continue;
				}
				ClientRowset clientTable = exposedData.Tables[changesTable.TableName] as ClientRowset;
				ClientRowsetBase storageRowset = clientTable.bpk;

				// Count changed rows
				int rowCount = 0;
				foreach (DataRow row in changesTable.Rows)
				{
					if (row.RowState != DataRowState.Unchanged)
					{
						rowCount++;
					}
				}

				if (rowCount == 0)
				{
					continue;
				}

				StorageObject[] storageColumns = storageRowset.bnl;
				if (storageColumns == null || storageColumns.Length == 0)
				{
					continue;
				}

				DataColumnStorageObject[] indexStorages = new DataColumnStorageObject[storageColumns.Length];
				int[] cacheColumnsIndexes = new int[storageColumns.Length];
				// Setting indexStorages to null ends the loop at the next condition check and
				// makes the table be skipped below.
				for (int l = 0;
						(indexStorages != null) && (l < storageColumns.Length);
						l++)
				{
					indexStorages[l] = storageColumns[l] as DataColumnStorageObject;
					if (indexStorages[l] == null)
					{
						indexStorages = null;
						continue;
					}

					int storageColumnIndex = indexStorages[l].brx;
					string columnName = clientTable.Columns[storageColumnIndex].ColumnName;
					cacheColumnsIndexes[l] = changesTable.Columns.IndexOf(columnName);
					if (cacheColumnsIndexes[l] == -1)
					{
						indexStorages = null;
						continue;
					}
				}
				if (indexStorages == null)
				{
					continue;
				}

				Object[] indexValues = new Object[storageColumns.Length];
				// Deleted rows are left unstamped, since a deleted DataRow's values cannot be set;
				// all other rows start at -1.
				int countColumn = changesTable.Columns.Add(MarkColumnName, typeof(Int32)).Ordinal;
				foreach (DataRow row in changesTable.Rows)
				{
					if (row.RowState != DataRowState.Deleted)
					{
						row[countColumn] = -1;
					}
				}
				// Modified cache rows are matched by Original values and Added rows by Default
				// values. A Modified row at index 7 whose original key is 42 stamps 7 on the first
				// change row whose Original key is 42.
				for (int rowsRowIndex = 0; rowsRowIndex < clientTable.Rows.Count; rowsRowIndex++)
				{
					DataRow bugfreedRow = clientTable.Rows[rowsRowIndex];
					if (bugfreedRow.RowState == DataRowState.Unchanged
						|| bugfreedRow.RowState == DataRowState.Deleted)
					{
						continue;
					}
					DataRowVersion version = DataRowVersion.Original;
					if (bugfreedRow.RowState == DataRowState.Added)
					{
						version = DataRowVersion.Default;
					}
					for (int j = 0; j < storageColumns.Length; j++)
					{
						indexValues[j] =
							bugfreedRow[indexStorages[j].brx, version];
					}
					foreach (DataRow row in changesTable.Rows)
					{
						// An Added change row has no Original version, so it is skipped when
						// Original values are compared.
						if (!row.HasVersion(version))
						{
							continue;
						}
						bool fits = true;
						for (int j = 0; fits && j < storageColumns.Length; j++)
						{
							object changesTableValue =
								row[cacheColumnsIndexes[j], version];
							// Values are compared with Equals on boxed objects, so an Int32 5 and
							// an Int64 5 do not match.
							if (!changesTableValue.Equals(indexValues[j]))
							{
								fits = false;
								continue;
							}
						}
						if (fits)
						{
							row[countColumn] = rowsRowIndex;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a response back into exposedData and returns whether it came back clean. For each
		/// Added or Modified response row, the mark value picks the cache row, its RowError is
		/// copied, and same-named columns are written. Rows applied this way are removed from set,
		/// and the rest is merged with MissingSchemaAction.Ignore.
		/// </summary>
		private bool CT(DataSet set)
		{
			bool success = true;

			bool reenableEnforceConstraints = exposedData.EnforceConstraints;

			exposedData.EnforceConstraints = false;
			foreach (DataTable setTable in set.Tables)
			{
				if (exposedData.Tables.IndexOf(setTable.TableName) == -1)
				{
					continue;
				}
				DataTable cacheTable = exposedData.Tables[setTable.TableName];
				int setTableCountIndex = setTable.Columns.IndexOf(MarkColumnName);
				if (setTableCountIndex == -1)
				{
					continue;
				}
				foreach (DataRow setTableRow in setTable.Rows)
				{
					if (setTableRow.RowState == DataRowState.Unchanged
						|| setTableRow.RowState == DataRowState.Deleted)
					{
						continue;
					}

					object noAsObject = setTableRow[setTableCountIndex];
					// A mark that is not an Int32, such as DBNull, or that lies outside 0 to
					// Count-1 is reset to -1. With 10 cache rows, a mark of 10 becomes -1, and the
					// row is left for the Merge.
					if (!(noAsObject is Int32))
					{
						setTableRow[setTableCountIndex] = -1;
						continue;
					}
					Int32 rowNumber = (Int32)noAsObject;
					if (rowNumber < 0 || rowNumber >= cacheTable.Rows.Count)
					{
						setTableRow[setTableCountIndex] = -1;
						continue;
					}
					DataRow cacheTableRow =
						cacheTable.Rows[rowNumber];
					cacheTableRow.RowError = setTableRow.RowError;
					if (cacheTableRow.RowError != "")
					{
						success = false;
					}

					try
					{
						bool isAddition = (cacheTableRow.RowState
											  == DataRowState.Added);
						foreach (DataColumn setTableColumn in setTable.Columns)
						{
							int cacheRowColumnIndex = cacheTable.Columns.
								IndexOf(setTableColumn.ColumnName);
							if (cacheRowColumnIndex != -1)
							{
								DataColumn cacheRowColumn =
									cacheTable.Columns[cacheRowColumnIndex];
								Object value = setTableRow[setTableColumn];
								// For an Added cache row, DBNull values from the response are not
								// copied; for other rows, only values that differ are assigned.
								if (isAddition)
								{
									if (Convert.IsDBNull(value))
									{
										continue;
									}
								}
								else
								{
									if (value.Equals(cacheTableRow[cacheRowColumn]))
									{
										continue;
									}
								}
								cacheTableRow[cacheRowColumn] = value;
							}
						}
					}
					catch (Exception ex)
					{
						// A failure on one row makes the result false and stores the exception
						// message as the row error unless one is already set; later rows are still
						// processed.
						success = false;
						if (cacheTableRow.RowError == "")
						{
							cacheTableRow.RowError = ex.Message;
						}
					}
				}
				// The loop walks backwards so that RemoveAt keeps lower indexes valid. Rows marked
				// -1, and Unchanged or Deleted rows, stay in set for the Merge.
				for (int rowIndex = setTable.Rows.Count - 1; rowIndex >= 0; rowIndex--)
				{
					DataRow setTableRow =
						setTable.Rows[rowIndex];
					if (setTableRow.RowState == DataRowState.Unchanged
						|| setTableRow.RowState == DataRowState.Deleted
						|| (int)setTableRow[setTableCountIndex] == -1)
					{
						continue;
					}
					setTable.Rows.RemoveAt(rowIndex);
				}
			}
			try
			{
				// If Merge or re-enabling constraints throws, the result is false and the flag is
				// set again, with any further error ignored.
				exposedData.Merge(set, false, MissingSchemaAction.Ignore);
				exposedData.EnforceConstraints = reenableEnforceConstraints;
			}
			catch
			{
				success = false;
				try
				{
					exposedData.EnforceConstraints = reenableEnforceConstraints;
				}
				catch
				{
				}
			}

			// Even after a clean merge, a RowError on any row left in set makes the result false.
			if (success)
			{
				foreach (DataTable setTable in set.Tables)
				{
					if (success)
					{
						foreach (DataRow setTableRow in setTable.Rows)
						{
							if (setTableRow.RowError != "")
							{
								success = false;
								break;
							}
						}
					}
				}
			}

			return success;
		}

		#region RowsetRemoting addition methods

		/// <summary>
		/// Replaces both DataSets and passes the new pair to rowsetSession through MN.
		/// </summary>
		internal void CU(DataSet exposedDataSet, DataSet serverInternalDataSet)
		{
			exposedData = exposedDataSet;
			internalData = serverInternalDataSet;
			rowsetSession.MN(exposedData, internalData);
		}

		#endregion

		#region Rowset list accessors

		/// <summary>
		/// Returns the index of the first table rowset whose bmy.Name matches under String.Compare
		/// with the given case rule, or -1.
		/// </summary>
		internal int CV(string name, bool ignoreCase)
		{
			for (int i = 0; i < tableRowsets.Count; i++)
			{
				TableRowsetInfo tableRowset =
					(TableRowsetInfo)tableRowsets[i];
				if (String.Compare(tableRowset.bmy.Name, name, ignoreCase) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// There is no range check here; an index outside tableRowsets throws from the ArrayList
		/// indexer.
		/// </summary>
		internal ClientRowsetBase CW(int index)
		{
			TableRowsetInfo tableRowset =
				(TableRowsetInfo)tableRowsets[index];
			return tableRowset.bmz;
		}

		// Gets Rowset object corresponding to schema diagram Table object
		internal ClientRowsetBase CX(Table table)
		{
			foreach (TableRowsetInfo tableRowset in tableRowsets)
			{
				ClientRowsetBase result = tableRowset.DE(table);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Same search over viewRowsets by bna.Name; CN calls it case-insensitively.
		/// </summary>
		internal int CY(string name, bool ignoreCase)
		{
			for (int i = 0; i < viewRowsets.Count; i++)
			{
				TableViewRowsetInfo viewRowset = (TableViewRowsetInfo)viewRowsets[i];
				if (String.Compare(viewRowset.bna.Name, name, ignoreCase) == 0)
					return i;
			}
			return -1;
		}

		internal ClientRowsetBase CZ(int index)
		{
			TableViewRowsetInfo viewRowset =
				(TableViewRowsetInfo)viewRowsets[index];
			return viewRowset.bnb;
		}

		/// <summary>
		/// Returns null for an unregistered view, which D6 relies on to avoid adding a view twice.
		/// </summary>
		internal ClientRowsetBase D0(TableView view)
		{
			foreach (TableViewRowsetInfo viewRowset in viewRowsets)
			{
				ClientRowsetBase result = viewRowset.DF(view);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		internal RowsetFetchData D1(TableView view)
		{
			foreach (TableViewRowsetInfo viewRowset in viewRowsets)
			{
				RowsetFetchData result = viewRowset.DG(view);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Only the first matching table entry is asked; if its DB finds nothing for field, later
		/// entries are not tried.
		/// </summary>
		internal StorageObject D2
			(Table table, Field field)
		{
			foreach (TableRowsetInfo tableRowset in tableRowsets)
			{
				if (tableRowset.DE(table) != null)
				{
					StorageObject result =
						tableRowset.DB(field);
					return result;
				}
			}
			return null;
		}

		internal StorageObject D3
			(TableView view, Field field)
		{
			foreach (TableViewRowsetInfo viewRowset in viewRowsets)
			{
				if (viewRowset.DF(view) != null)
				{
					StorageObject result =
						viewRowset.DB(field);
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// viaMasterDetailsRelation is false whenever no entry matches.
		/// </summary>
		internal DataRelation D4(Relation diagramRelation,
			out bool viaMasterDetailsRelation)
		{
			foreach (VirtualRelationInfo virtualRelationInfo in relationInfos)
			{
				DataRelation result = virtualRelationInfo.DI(diagramRelation,
					out viaMasterDetailsRelation);
				if (result != null)
					return result;
			}
			viaMasterDetailsRelation = false;
			return null;
		}

		/// <summary>
		/// When CX already finds a rowset for table, the call does nothing, so the first
		/// registration stays.
		/// </summary>
		internal void D5(Table table, ClientRowsetBase clientRowset)
		{
			if (CX(table) == null)
			{
				tableRowsets.Add(new TableRowsetInfo(table, clientRowset));
			}
		}

		internal void D6(TableView view, ClientRowsetBase clientRowset)
		{
			if (D0(view) == null)
			{
				viewRowsets.Add(new TableViewRowsetInfo(view, clientRowset));
			}
		}

		/// <summary>
		/// Nothing happens for a table never registered through D5.
		/// </summary>
		internal void D7(Table table, Field field,
			StorageObject obj)
		{
			foreach (TableRowsetInfo tableRowset in tableRowsets)
			{
				if (tableRowset.DE(table) != null)
				{
					tableRowset.DC(field, obj);
					break;
				}
			}
		}

		internal void D8(TableView view, Field field,
			StorageObject obj)
		{
			foreach (TableViewRowsetInfo viewRowset in viewRowsets)
			{
				if (viewRowset.DF(view) != null)
				{
					viewRowset.DC(field, obj);
					break;
				}
			}
		}

		internal void D9(Relation diagramRelation, DataRelation relation,
			bool viaMasterDetailsRelation)
		{
			// ref1 only receives the out value and is not read.
			bool ref1;
			if (D4(diagramRelation, out ref1) == null)
			{
				relationInfos.Add(new VirtualRelationInfo(diagramRelation, relation,
					viaMasterDetailsRelation));
			}
		}

		internal void DA(TableView view, RowsetFetchData rowsetData)
		{
			foreach (TableViewRowsetInfo viewRowset in viewRowsets)
			{
				if (viewRowset.DF(view) != null)
				{
					viewRowset.DH(rowsetData);
					break;
				}
			}
		}

		#endregion

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Diagram OwnerDiagram
		{
			get
			{
				return diagram;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataSet DataSet
		{
			get
			{
				return dataSet;
			}
			// Also points rowsetSession.bsr at the new value. A non-null dataSet supplies
			// schemaDef from SchemaDefComp and gets this as its DiagramSession; setting null
			// leaves schemaDef unchanged.
			set
			{
				dataSet = value;
				if (rowsetSession != null)
				{
					rowsetSession.bsr = dataSet;
				}
				if (dataSet != null)
				{
					schemaDef = dataSet.SchemaDefComp;
					dataSet.DiagramSession = this;
				}
			}
		}

		internal Schema bmo
		{
			get
			{
				return diagram.Schema;
			}
		}

		internal C1SchemaDef bmp
		{
			get
			{
				return schemaDef;
			}
			set
			{
				schemaDef = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowsetSession RowsetSession
		{
			get
			{
				return rowsetSession;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSet ExposedDataSet
		{
			get
			{
				return exposedData;
			}
			// Only this field changes; unlike CU, no MN call is made.
			set
			{
				exposedData = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSet InternalDataSet
		{
			get
			{
				return internalData;
			}
			set
			{
				internalData = value;
			}
		}

		internal int bmq
		{
			get
			{
				return tableRowsets.Count;
			}
		}

		internal int bmr
		{
			get
			{
				return viewRowsets.Count;
			}
		}

		internal bool bms
		{
			get
			{
				return filled;
			}
		}

		internal bool bmt
		{
			get
			{
				return dataSet != null;
			}
		}

		internal bool bmu
		{
			get
			{
				return dataSet == null;
			}
		}

		/// <summary>
		/// True when there is no dataSet or its blj is true; CL and CQ then use the local path
		/// instead of the xk() calls.
		/// </summary>
		internal bool bmv
		{
			get
			{
				return dataSet == null || dataSet.blj;
			}
		}

		internal IC1DataCache bmw
		{
			get
			{
				// Both cache accessors return null when no dataSet is attached.
				if (dataSet == null)
				{
					return null;
				}
				return dataSet.Cache;
			}
		}

		internal IC1DataChangesCache bmx
		{
			get
			{
				if (dataSet == null)
				{
					return null;
				}
				return dataSet.ChangesCache;
			}
		}
	}
}
