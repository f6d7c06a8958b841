using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Threading;

using C1.Data.SchemaObjects;

namespace C1.Data
{
	// Summary:
	//     Builds the rowsets and relations of a diagram and fills them with data.
	internal class DiagramLoader
	{
		private C1.Data.InternalImpl.DiagramSession session;
		private ArrayList tables = new ArrayList();
		private ArrayList relations = new ArrayList();
		

		internal DiagramLoader(C1.Data.InternalImpl.DiagramSession session)
		{
			this.session = session;
			//
			// collect the tables and relations used by the diagram
			this.session.OwnerDiagram.CollectOccurringEntities(tables, relations);
		}

		internal void BuildEntities()
		{
			// require primary keys and relations
			BuildTablesAndRelations(true);

			C1.Data.SchemaObjects.Diagram diagram = this.session.OwnerDiagram;
			foreach (C1.Data.SchemaObjects.TableView tv in diagram.TableViews)
			{
				CreateTableView(tv);
			}
			foreach (C1.Data.SchemaObjects.TableView tv in diagram.TableViews)
			{
				CreateCompositeTableView(tv);
			}
			foreach (C1.Data.SchemaObjects.ViewRelation vr in diagram.ViewRelations)
			{
				CreateViewRelation(vr);
			}
		}

		internal void BuildTablesAndRelations(bool useRelations)
		{
			//-------------------------------------------------------------
			// create ADO.NET object model (DataSet, DataTable, DataColumn)

			// first of all create tables
			foreach (Table dt in tables)
			{
				CreateTable(dt);
			}

			// create master-detail ADO.NET relations
			// non-overridable relations are created first,
			// overridable ones take their rules from them afterwards
			SimpleRelation sr;
			// Two passes over the same list: pass 0 takes only non-overridable relations, pass 1
			// only overridable ones. An overridable relation that maps onto an existing ADO.NET
			// relation copies its cascade rules from it, so the relations that own the rules must
			// already exist.
			for (int loopIndex = 0; loopIndex <= 1; loopIndex++)
			{
				foreach (Relation rel in relations)
				{
					sr = rel as SimpleRelation;
					if (sr != null)
					{
						if (sr.Overridable
							&& loopIndex == 0)
						{
							continue;
						}

						if (!sr.Overridable
							&& loopIndex == 1)
						{
							continue;
						}

						CreateRelation(sr, useRelations);
					}
				}
			}
		}

		internal void FetchData(FilterConditions ado_criteria, VirtualFetchInfo virtualInfo, IList tableViewsToFill, C1.Data.SchemaObjects.ConnectionCollection connectionOverrides, bool connectionOverridesKeepConnectionsOpen)
		{
			C1.Data.SchemaObjects.Diagram owner = this.session.OwnerDiagram;

			// A null list means every table view of the diagram is filled.
			if (tableViewsToFill == null)
			{
				tableViewsToFill = owner.TableViews;
			}
			else if (tableViewsToFill is Array)
			{
				Array tablesToFillOrig = (Array)tableViewsToFill;
				// A string array is turned into TableView objects. Conversion stops at the first
				// element that is not a string, and names not found in the diagram are dropped, so
				// the result can be shorter than the input or even empty.
				if (tablesToFillOrig.Length > 0
					&& tablesToFillOrig.GetValue(0) is string)
				{
					ArrayList normalizedTablesToFill = new ArrayList();
					for (int i = 0; (i < tablesToFillOrig.Length && tablesToFillOrig.GetValue(i) is string); i++)
					{
						string name = (string)tablesToFillOrig.GetValue(i);
						if (owner.TableViews.Contains(name))
						{
							normalizedTablesToFill.Add(owner.TableViews[name]);
						}
					}
					C1.Data.SchemaObjects.TableView[] normalizedTablesToFillArray = new C1.Data.SchemaObjects.TableView[normalizedTablesToFill.Count];
					normalizedTablesToFill.CopyTo(normalizedTablesToFillArray, 0);
					tableViewsToFill = normalizedTablesToFillArray;
				}
			}

			ListDictionary trn_results = null;
			ArrayList tablesBlockToCache = null;
			// The cache monitor stays held for the whole fetch and is released only in the outer
			// finally. It is released early only when the data set is not cached, and in that case
			// toCache is cleared so the finally does not exit it a second time.
			bool toCache = (this.session.DataCache != null);
			if (toCache)
			{
				Monitor.Enter(this.session.DataCache);
			}

			try
			{
				if (toCache)
				{
					// Cached data can only be used when every table has a primary key and every
					// table view to fill is ReadWrite. Either violation throws while the cache
					// state is locked; the finally still unlocks it.
					if (this.session.DataCache.IsCached(this.session.DataSet))
					{
						this.session.DataCache.LoadStateAndLock(owner.Name.GetHashCode());
						// the transaction with this filter exists:
						// check tables
						foreach (C1.Data.SchemaObjects.Table t in tables)
						{
							bool foundPk = false;
							foreach (Field f in t.Fields)
							{
								if (f.PrimaryKey)
								{
									foundPk = true;
									break;
								}
							}

							if (!foundPk)
							{
								throw new SchemaException(ErrorMessages.NoPrimaryKey, t.Name, t.GetType());
							}
						}
						trn_results = new ListDictionary();
						// One stamp is taken per call and shared by every GetData lookup in this
						// fill.
						int loadTableStamp = this.session.DataCache.GetUniqueStamp();

						// take the cached data for every table view separately
						foreach (C1.Data.SchemaObjects.TableView tv in tableViewsToFill)
						{
							if (tv.DataAccessMode != DataAccessMode.ReadWrite)
							{
								throw new SchemaException(ErrorMessages.CachedAccessError, tv.Name, tv.GetType());
							}
							// Memory-resident views are never taken from the cache.
							if (IsTableViewInMemory(tv))
							{
								continue;
							}
							C1.Data.InternalImpl.CachedDataSet cachedSession = this.session.DataCache.GetData(owner.Name, ado_criteria, tv.Name, loadTableStamp);
							if (cachedSession != null)
							{
								trn_results.Add(tv, cachedSession);
							}
						}
					}
					else
					{
						toCache = false;
						Monitor.Exit(this.session.DataCache);
					}
				}

				ListDictionary htTableView2Builder = new ListDictionary();
				ArrayList connections = new ArrayList();

				// collect connections associated with tables
				foreach (C1.Data.SchemaObjects.TableView tv in tableViewsToFill)
				{
					// A virtual fetch is restricted to the single table view it names; every other
					// view is skipped.
					if (virtualInfo != null && virtualInfo.TableViewName != tv.Name)
					{
						continue;
					}
					SimpleTable st = tv.Table as SimpleTable;
					if (st == null)
					{
						continue;
					}

					// Views already answered from the cache get no reader and are merged after the
					// fetch.
					if (trn_results != null && trn_results.Contains(tv))
					{
						continue;
					}

					SimpleDiagramEntityRowset sdr = session.FindRowsetForView(tv) as SimpleDiagramEntityRowset;

					if (IsTableViewInMemory(tv))
					{
						CheckMemoryResidentReadOnly(sdr);
						// A memory-resident rowset is loaded only once. While it already holds
						// rows it is not fetched again; it is only checked to be read-only.
						if (sdr.Rows.Count != 0)
						{
							continue;
						}
					}

					C1.Data.SchemaObjects.Connection dc = null;
					if (st is DbTable)
					{
						dc = ((DbTable)st).Connection;
					}

					if (dc != null)
					{
						if (connectionOverrides != null)
						{
							// An override is looked up by the name of the schema connection. When
							// it matches, the override replaces that connection both for opening
							// and for the reader.
							C1.Data.SchemaObjects.Connection overridedConnection = connectionOverrides[dc.Name];
							if (overridedConnection != null)
							{
								dc = overridedConnection;
							}
						}

						// don't open one connection many times
						if (!connections.Contains(dc))
						{
							connections.Add(dc);
						}
					}

					RowsetFetcher writer = new TableViewRowWriter(this.session, tv, sdr, dc, sdr.SimpleEntityRef);

					htTableView2Builder.Add(sdr, writer);

					// Here the check is the cache itself and not toCache. Table names are
					// therefore still collected when the cache exists but the data set was not
					// cached; they are saved only when toCache is true.
					if (this.session.DataCache != null)
					{
						// we are in transaction context:
						// create a table list that should be cached
						if (tablesBlockToCache == null)
						{
							tablesBlockToCache = new ArrayList();
						}

						tablesBlockToCache.Add(tv.Name);
					}
				} // foreach (C1.Data.SchemaObjects.TableView tv in tables)


				StringCollection underlyingTablesBlockToUpdate = null;

				// prepare composite rowsets
				foreach (C1.Data.SchemaObjects.TableView tv in tableViewsToFill)
				{
					if (virtualInfo != null && virtualInfo.TableViewName != tv.Name)
					{
						continue;
					}

					C1.Data.SchemaObjects.CompositeTable ct = tv.Table as C1.Data.SchemaObjects.CompositeTable;
					if (ct == null)
					{
						continue;
					}

					if (trn_results != null && trn_results.Contains(tv))
					{
						continue;
					}

					ComplexDiagramEntityRowset cdr = session.FindRowsetForView(tv) as ComplexDiagramEntityRowset;

					if (IsTableViewInMemory(tv))
					{
						CheckMemoryResidentReadOnly(cdr);
						if (cdr.Rows.Count != 0)
						{
							continue;
						}
					}

					ComplexRowReader cyBuilder = new ComplexRowReader(this.session, tv, cdr);

					TableViewEntry ebi = session.FindViewCache(tv);
					C1.Data.SchemaObjects.Connection prev_successfull_conn = null;
					SegmentReader cyCurrConnBuildInfo = null;
					int connectionsCount = 0;
					int builderIndex = 0;
					// The entries of a composite view are grouped into segments, one for each run
					// of entries on the same connection. Each new run or null connection opens the
					// next segment index. A second segment throws unless the composite allows
					// multiple connections. It also throws when the view has a nonzero
					// FetchedRowCount, and so does a first segment without a connection.
					for (int i = 0; i < ebi.Count; i++)
					{
						EntityLink mi = ebi.GetEntry(i);
						C1.Data.SchemaObjects.Connection dc = null;

						C1.Data.SchemaObjects.DbTable rst = mi.TableView.Table as C1.Data.SchemaObjects.DbTable;
						if (rst != null)
						{
							dc = rst.Connection;
						}

						if (dc != null)
						{
							if (connectionOverrides != null)
							{
								C1.Data.SchemaObjects.Connection overridedConnection = connectionOverrides[dc.Name];
								if (overridedConnection != null)
								{
									dc = overridedConnection;
								}
							}

							// create a connections list for the next processing
							if (!connections.Contains(dc))
							{
								connections.Add(dc);
							}
						}

						// create separate segment reader for every connection
						if (cyCurrConnBuildInfo == null || dc == null || dc != prev_successfull_conn)
						{
							builderIndex = connectionsCount++;
							if (builderIndex > 0 && !ct.AllowMultipleConnections)
							{
								throw new SchemaException(ErrorMessages.NotSingleCompositeTableConnection, ct.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
							}
							if (builderIndex > 0 || dc == null)
							{
								if (tv.FetchedRowCount != 0)
								{
									throw new SchemaException(ErrorMessages.NoUpdatableJoin, ct.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
								}
							}
							cyCurrConnBuildInfo = new SegmentReader(cyBuilder, builderIndex, dc);
							cyBuilder.AddSegment(cyCurrConnBuildInfo);
							mi.BuilderIndex = builderIndex;
							prev_successfull_conn = dc;
						}
						else
						{
							mi.BuilderIndex = builderIndex;

							// check for bad reference
							if (mi.Parent.BuilderIndex != builderIndex)
							{
								throw new SchemaException(ErrorMessages.ForeignKeyViolation, mi.TableView.Name, typeof(C1.Data.SchemaObjects.TableView));
							}
						}

						if (mi.Entity is MainEntity)
						{
							cyCurrConnBuildInfo.AddDiagramRelation(mi.TableView, mi.ViewRelation, mi.Parent == null ? null : mi.Parent.TableView, (MainEntity)mi.Entity);
						}
						else
						{
							cyCurrConnBuildInfo.AddEntityRelation(mi.TableView, mi.ViewRelation, mi.Parent == null ? null : mi.Parent.TableView, (ForeignRowsetReference)mi.Entity);
						}
					} // for (int i = 0; i < ebi.Count; i++)

					htTableView2Builder.Add(cdr, cyBuilder);

					if (this.session.DataCache != null)
					{
						// we are in transaction context
						// create a table list that should be cached
						MainEntity mainEntity = cdr.ComplexEntity.LastMainEntity();
						// When the main entity skips its table script, its relation name is
						// recorded. It is stored with the cached set as an underlying table to
						// update.
						if (mainEntity != null
							&& mainEntity.SkipMainTableScript)
						{
							if (underlyingTablesBlockToUpdate == null)
							{
								underlyingTablesBlockToUpdate = new StringCollection();
							}
							underlyingTablesBlockToUpdate.Add(mainEntity.RelationName);
						}
						if (tablesBlockToCache == null)
						{
							tablesBlockToCache = new ArrayList();
						}
						tablesBlockToCache.Add(tv.Name);
					}
				} // foreach (C1.Data.SchemaObjects.TableView tv in tables)

				//
				// ... and fill them all in one step
				//
				System.Data.IDataReader reader = null;
				// The populating callback is raised once per diagram fill and never for virtual
				// fetches. Its matching PopulatedRowset runs in a finally, so it fires even when
				// the fill fails.
				if (virtualInfo == null)
				{
					// Due to interface changes in the global filtering code,
					// it is not possible at this moment to send this callback
					// through FillRowset method that is launched for every TableView.
					session.SchemaDefinition.PopulatingRowset(session, session.OwnerDiagram.Name, null, ado_criteria, DataSetEventStatusEnum.Continue, null, "", ref reader);
				}
				// open all connections, start transaction on connection objects
				// and fill the rowsets
				try
				{
					Exception fillException = null;
					ArrayList cyOpened = new ArrayList();
					// The bit index matches the connection's position in cyOpened. Because
					// connections are opened in list order, it also matches the index in
					// connections.
					BitArray cyTransactioned = new BitArray(connections.Count, false);
					try
					{
						foreach (C1.Data.SchemaObjects.Connection dc in connections)
						{
							// check connection opened
							dc.Open();

							// try to start transaction
							if (connectionOverridesKeepConnectionsOpen && !dc.InTransaction)
							{
								// start transaction on connection object
								dc.BeginTransaction();
								cyTransactioned[cyOpened.Count] = true;
							}
							cyOpened.Add(dc);
						}

						//
						// prepare data
						//
						try
						{
							// build the fill list ordered by fetch index
							ArrayList keyList = new ArrayList();
							ArrayList valueList = new ArrayList();

							System.Collections.IDictionaryEnumerator en = htTableView2Builder.GetEnumerator();
							// Insertion sort by FetchIndex. Equal indexes keep the enumeration
							// order, because an entry goes before the first entry with a strictly
							// larger index. Example: indexes 2, 1, 2 arriving in that order are
							// filled as 1, 2, 2.
							while(en.MoveNext())
							{
								DictionaryEntry entry = (DictionaryEntry)en.Current;
								InternalRowset rowset = (InternalRowset)entry.Key;
								bool added = false;
								for (int i = 0; i < keyList.Count; i++)
								{
									InternalRowset next = (InternalRowset)keyList[i];
									if (next.UserRowsetObj.FetchIndex > rowset.UserRowsetObj.FetchIndex)
									{
										keyList.Insert(i, rowset);
										valueList.Insert(i, (RowsetFetcher)entry.Value);
										added = true;
										break;
									}
								}
								if (!added)
								{
									keyList.Add(rowset);
									valueList.Add(entry.Value);
								}
							}
							// All rowsets receive the same start time for this fill.
							DateTime sd = DateTime.Now;
							for (int i = 0; i < valueList.Count; ++i)
							{
								FillRowset((InternalRowset)keyList[i], (RowsetFetcher)valueList[i], ado_criteria, virtualInfo, sd);
							}
						}
						catch (Exception e1)
						{
							// On a fill failure every started transaction is rolled back. Rollback
							// errors are swallowed, so the original exception is the one rethrown.
							for (int i = 0; i < connections.Count; i++)
							{
								if (cyTransactioned[i])
								{
									try
									{
										((C1.Data.SchemaObjects.Connection)connections[i]).RollbackTransaction();
									}
									catch
									{
									}
								}
							}
							fillException = e1;
							throw e1;
						}

						try
						{
							for (int i = 0; i < connections.Count; i++)
							{
								if (cyTransactioned[i])
								{
									((C1.Data.SchemaObjects.Connection)connections[i]).CommitTransaction();
								}
							}
						}
						catch (Exception e1)
						{
							fillException = e1;
							throw e1;
						}
					} // try for finally with opening with Open() list of connections
					finally
					{
						Exception closeException = null;
						// Only connections without a transaction of ours are closed. The first
						// close error is rethrown, but only when the fill itself succeeded, so it
						// never hides a fill or commit exception.
						for (int i = 0; i < connections.Count; i++)
						{
							if (!cyTransactioned[i])
							{
								try
								{
									((C1.Data.SchemaObjects.Connection)connections[i]).Close();
								}
								catch (Exception exc)
								{
									if (closeException == null)
									{
										closeException = exc;
									}
								}
							}
						}

						if (fillException == null && closeException != null)
						{
							throw closeException;
						}
					}
				}
				finally
				{
					if (virtualInfo == null)
					{
						session.SchemaDefinition.PopulatedRowset(session, session.OwnerDiagram.Name, null, ado_criteria, DataSetEventStatusEnum.Continue, null, "", reader);
					}
				}

				if (virtualInfo == null)
				{
					// After the fill, a filter condition that still targets a database-fetched
					// view throws. This covers composite views and DbTables with a connection, a
					// table name and no custom select command. Custom, resolved custom-sort,
					// memory-resident and cache-served conditions are exempt.
					foreach (FilterCondition fc in ado_criteria)
					{
						if (!fc.IsCustom
							&& fc.TableView != null
							&& !IsTableViewInMemory(fc.TableView)
							&& !(fc.hasCustomSort && fc.isResolved) // means that it really is custom filter
							&& !(trn_results != null && trn_results.Contains(fc.TableView))
							&& (fc.TableView.Table is C1.Data.SchemaObjects.CompositeTable ||
								(fc.TableView.Table is C1.Data.SchemaObjects.DbTable
								&& ((C1.Data.SchemaObjects.DbTable)fc.TableView.Table).Connection != null
								&& ((C1.Data.SchemaObjects.DbTable)fc.TableView.Table).DbTableName.Length != 0
								&& ((C1.Data.SchemaObjects.DbTable)fc.TableView.Table).SelectCommandText.Length == 0)))
						{
							throw new ArgumentException(ErrorMessages.FilterColumnIsNotSupported);
						}
					}
				}

				// save the loaded result set to cache if necessary
				if (toCache)
				{
					if (tablesBlockToCache != null)
					{
						// The whole exposed and internal data set is stored under the diagram name
						// and criteria. It is keyed by the table views fetched in this call.
						C1.Data.InternalImpl.CachedDataSet trnSession = new C1.Data.InternalImpl.CachedDataSet(new SerializableDataSet(this.session.ExposedDataSet, this.session.InternalDataSet), new C1.Data.InternalImpl.CachedDataSetInfo(underlyingTablesBlockToUpdate));
						this.session.DataCache.Add(owner.Name, ado_criteria, (string[])tablesBlockToCache.ToArray(typeof(string)), trnSession);
						this.session.DataCache.SaveState();
					}
				}
			}
			finally
			{
				// unlock the cache and leave the critical section
				if (toCache)
				{
					this.session.DataCache.UnlockState();
					Monitor.Exit(this.session.DataCache);
				}
			}

			// merge cached data and pending changes into the rowsets
			if (toCache)
			{
				C1.Data.InternalImpl.DiagramChangeMerger cyChanges = null;
				C1.Data.InternalImpl.DataSetChanges cee = session.ChangesDataCache.GetChanges(session.DataSet);
				if (trn_results != null || cee != null)
				{
					cyChanges = new C1.Data.InternalImpl.DiagramChangeMerger(session);
				}
				if (trn_results != null)
				{
					// update rowsets with data from cache
					cyChanges.MergeChanges(trn_results, cee);
				}
				if (cee != null)
				{
					// apply changes to the ADO.NET dataset
					cyChanges.ApplyChanges(cee);
				}
			}
		}

		private void CreateTable(C1.Data.SchemaObjects.Table table)
		{
			SimpleTable st = table as SimpleTable;

			if (st == null)
			{
				return;
			}

			// Each table rowset is registered before its columns are built. The field caches set
			// below are what CreateRelation later uses to map join fields to columns.
			SimpleEntityRowset rowset = new SimpleEntityRowset(st.Name, st);
			session.AddTableCache(st, rowset);

			SimpleTableRowWriter tb = new SimpleTableRowWriter(this.session, null, st, rowset, null);
			TableBuilder builder = new TableBuilder(tb, null, null, null, 0, 0);

			// logically, it could be the part of constructor
			builder.BuildTree(st);

			ArrayList pkColumns = new ArrayList();

			// prepare data types and create ADO.NET columns
			foreach (RowField r in ((FieldCollectionHolder)builder.Nodes[0]).Fields)
			{
				RowsetField2 column = (RowsetField2)rowset.AddField(r.Field);

				session.SetTableFieldCache((SimpleTable)r.Field.Table, r.Field, column);

				if (r.Field.PrimaryKey)
				{
					pkColumns.Add(column);
				}
			}

			// A table without key fields gets no ADO.NET primary key. FetchData rejects such
			// tables only when data comes from the cache.
			if (pkColumns.Count != 0)
			{
				rowset.SetPrimaryKey((RowsetField2[])pkColumns.ToArray(typeof(RowsetField2)));
			}

			rowset.Activate(this.session.RowsetSession, this.session.ExposedDataSet);
		}

		private string GetRelationName(DataColumn[] columns)
		{
			// here we are going to create a full column list,
			// sort them and then join them in a single string
			// we explicitly ignore a fact that the columns could be
			// reversed one way and direct another. not expected in the practice.
			ArrayList columnNames = new ArrayList();
			// The name is order-independent: column "Table.Column" strings are sorted and then
			// concatenated without separators. For example, Orders.B and Orders.A both yield
			// "Orders.AOrders.B".
			for (int i = 0; i < columns.Length; ++i)
			{
				DataColumn column = columns[i];
				columnNames.Add(column.Table.TableName + "." + column.ColumnName);
			}
			columnNames.Sort();
			string relName = "";
			for (int i = 0; i < columnNames.Count; ++i)
			{
				relName += columnNames[i];
			}
			return relName;
		}

		private void CreateRelation(SimpleRelation relation, bool useRelations)
		{
			// keep in mind: Diagram relation can exist independently from DataRelation
			if (!(relation.Parent is SimpleTable)
				|| !(relation.Child is SimpleTable))
			{
				throw new SchemaException(ErrorMessages.NotSimpleRelation + relation.Name, relation.Name, typeof(SimpleRelation));
			}

			SimpleEntityRowset left = this.session.FindRowsetForTable((SimpleTable)relation.Parent) as SimpleEntityRowset;
			SimpleEntityRowset right = this.session.FindRowsetForTable((SimpleTable)relation.Child) as SimpleEntityRowset;

			// A relation without joins is skipped for Express schemas and throws otherwise.
			if (relation.Joins.Count == 0)
			{
				if (relation.Schema.IsExpress)
				{
					// recover from ado.net schema issue while saving Express XSD file
					return;
				}

				throw new SchemaException(ErrorMessages.NoMatchingFieldsForRelation + relation.Name, relation.Name, typeof(SimpleRelation));
			}

			DataColumn[] leftColumns = new DataColumn[relation.Joins.Count];
			DataColumn[] rightColumns = new DataColumn[relation.Joins.Count];

			for (int i = 0; i < relation.Joins.Count; ++i)
			{
				JoinCondition jc = relation.Joins[i];

				RowsetField2 leftField = this.session.FindFieldCacheForTable((SimpleTable)jc.ParentField.Table, jc.ParentField) as RowsetField2;
				RowsetField2 rightField = this.session.FindFieldCacheForTable((SimpleTable)jc.ChildField.Table, jc.ChildField) as RowsetField2;

				leftColumns[i] = left.Storage.Columns[leftField.ColumnIndex];
				rightColumns[i] = right.Storage.Columns[rightField.ColumnIndex];
			}
			// auxiliary block that reverses parent and child if necessary
			if (relation.Cardinality == RelationCardinalityEnum.ManyToOne)
			{
				DataColumn[] tmp = rightColumns;
				rightColumns = leftColumns;
				leftColumns = tmp;
			}

			// at first, we are looking for the relation we have already created:
			// if we are creating the relation from the columns X to the columns Y,
			// we should consider a situations when we have a relation in a "wrong" direction
			// this recognition is important in the process of relation's attributes coordination
			SchemaRelationLink dsrel = null;
			bool reverse = false;
			string left_rel_name = GetRelationName(leftColumns);
			string right_rel_name = GetRelationName(rightColumns);
			// Existing ADO.NET relations are matched by column set in either direction. A match in
			// the opposite direction is rejected; a match in the same direction reuses that
			// relation.
			foreach (System.Data.DataRelation r in this.session.ExposedDataSet.Relations)
			{
				SchemaRelationLink relation1 = (SchemaRelationLink)r;
				string pname = GetRelationName(relation1.ParentColumns);
				string cname = GetRelationName(relation1.ChildColumns);
				if (left_rel_name == pname && right_rel_name == cname)
				{
					dsrel = relation1;
					break;
				}
				if (left_rel_name == cname && right_rel_name == pname)
				{
					reverse = true;
					dsrel = relation1;
					break;
				}
			} // foreach (DataRelation dr in this.session.ExposedDataSet.Relations)

			// if the ADO.NET relation was not found, create a new one
			// and assign cascade rules according to the annotations
			if (dsrel != null)
			{
				// The ADO.NET relation already existing:
				// this block is needed to recognize a situation
				// when we, for instance, try to establish a new
				// relation in the direction we got an already existing relation
				// NOTE: the message must include both names
				SimpleRelation r1 = dsrel.SimpleRelation;
				
				if (reverse)
				{
					throw new SchemaException(ErrorMessages.BadSiblingRelationDirection + relation.Name + ", " + r1.Name, "", typeof(SimpleRelation));
				}
				
				// An overridable relation adopts the rules of the existing one. A non-overridable
				// relation must match all four rules exactly or it throws.
				if (relation.Overridable)
				{
					relation.EnforceConstraints = r1.EnforceConstraints;
					relation.DeleteCascadeRule = r1.DeleteCascadeRule;
					relation.UpdateCascadeRule = r1.UpdateCascadeRule;
					relation.UpdateCascadeServer = r1.UpdateCascadeServer;
				}
				else
				{
					if (relation.EnforceConstraints != r1.EnforceConstraints)
					{
						throw new SchemaException(ErrorMessages.BadSiblingRelationNFE + relation.Name + ", " + r1.Name, "", typeof(SimpleRelation));
					}
					if (relation.DeleteCascadeRule != r1.DeleteCascadeRule)
					{
						throw new SchemaException(ErrorMessages.BadSiblingRelationDCR + relation.Name + ", " + r1.Name, "", typeof(SimpleRelation));
					}
					if (relation.UpdateCascadeRule != r1.UpdateCascadeRule)
					{
						throw new SchemaException(ErrorMessages.BadSiblingRelationUCR + relation.Name + ", " + r1.Name, "", typeof(SimpleRelation));
					}
					if (relation.UpdateCascadeServer != r1.UpdateCascadeServer)
					{
						throw new SchemaException(ErrorMessages.BadSiblingRelationUCR_2 + relation.Name + ", " + r1.Name, "", typeof(SimpleRelation));
					}
				}
				
			} // if (dsrel != null)
			else
			{
				reverse = false;
				// Without useRelations, a constraint is always created, with both rules set to
				// None.
				bool enforceConstraintsNew = relation.EnforceConstraints || !useRelations;
				dsrel = new SchemaRelationLink(relation, relation.Name, leftColumns, rightColumns, enforceConstraintsNew);
				this.session.ExposedDataSet.Relations.Add(dsrel);
				if (enforceConstraintsNew)
				{
					ForeignKeyConstraint fkc = dsrel.ChildKeyConstraint;

					if (!useRelations)
					{
						fkc.UpdateRule = Rule.None;
						fkc.DeleteRule = Rule.None;
					}
					else
					{
						switch (relation.UpdateCascadeRule)
						{
							case ReferentialIntegrityRuleEnum.Cascade:
								fkc.UpdateRule = Rule.Cascade;
								break;
							case ReferentialIntegrityRuleEnum.None:
								fkc.UpdateRule = Rule.None;
								break;
							case ReferentialIntegrityRuleEnum.SetDefault:
								fkc.UpdateRule = Rule.SetDefault;
								break;
							case ReferentialIntegrityRuleEnum.SetNull:
								fkc.UpdateRule = Rule.SetNull;
								break;
						}

						switch (relation.DeleteCascadeRule)
						{
							case ReferentialIntegrityRuleEnum.Cascade:
								fkc.DeleteRule = Rule.Cascade;
								break;
							case ReferentialIntegrityRuleEnum.None:
								fkc.DeleteRule = Rule.None;
								break;
							case ReferentialIntegrityRuleEnum.SetDefault:
								fkc.DeleteRule = Rule.SetDefault;
								break;
							case ReferentialIntegrityRuleEnum.SetNull:
								fkc.DeleteRule = Rule.SetNull;
								break;
						}
					}
				}
			} // if (dsrel != null){} else{}

			// forward records whether the diagram parent is the ADO.NET child side. It starts true
			// for ManyToOne and is flipped when an existing relation was matched in reverse.
			bool forward = (relation.Cardinality == RelationCardinalityEnum.ManyToOne);
			if (reverse)
			{
				forward = !forward;
			}

			// relate the diagram object to its peers
			this.session.AddRelationCache(relation, dsrel, forward);

			// create the Diagram-level relation
			RowsetRelation sr = new RowsetRelation(left, right, relation.Name, dsrel, forward);

			// relate the diagram objects to the diagram relation
			left.AddRelation(sr);
			right.AddRelation(sr);

			// make a virtual reference to perform the loading from the relation
			sr.ActivateReference();
		}

		private void CreateTableView(C1.Data.SchemaObjects.TableView tv)
		{
			SimpleTable st = tv.Table as SimpleTable;
			if (st == null)
			{
				return;
			}

			// A table view wraps the table rowset created by BuildTablesAndRelations, so the
			// tables must be built first.
			SimpleEntityRowset dr0 = this.session.FindRowsetForTable(st) as SimpleEntityRowset;
			SimpleDiagramEntityRowset dr = new SimpleDiagramEntityRowset(dr0, tv.Name, tv);
			session.AddRowsetCache(tv, dr);

			foreach (TableViewField item in tv.Fields)
			{
				RowsetField column;
				if (item.TableField != null)
				{
					RowsetField2 field = this.session.FindFieldCacheForTable(st, item.TableField) as RowsetField2;
					column = dr.AddField(item, field);
				}
				else
				{
					column = dr.AddStoredField(item);
				}

				session.SetViewFieldCache(tv, item, column);
			}

			dr.Activate(this.session.RowsetSession, this.session.InternalDataSet);
		}

		private void CreateViewRelation(C1.Data.SchemaObjects.ViewRelation vr)
		{
			C1.Data.SchemaObjects.TableView tv1 = vr.Parent;
			C1.Data.SchemaObjects.TableView tv2 = vr.Child;

			// get entities from stored entities collections
			InternalRowset rt1 = this.session.FindRowsetForView(tv1);
			InternalRowset rt2 = this.session.FindRowsetForView(tv2);

			ViewRowsetRelation rt3;
			// A view relation that fires GetRows has no data relation and no entity indexes, and
			// it is never forward.
			if (vr.GetRowsEvent)
			{
				rt3 = new ViewRowsetRelation(rt1, rt2, vr.Name, null, -1, -1, false, true, vr.OneWay);
				rt1.AddRelation(rt3);
				rt2.AddRelation(rt3);

				rt3.ActivateReference();

				return;
			}

			C1.Data.SchemaObjects.Relation rel = vr.Relation;
			if (rel == null)
			{
				throw new SchemaException(ErrorMessages.NoRelationForViewRelation + vr.Name, vr.Name, typeof(C1.Data.SchemaObjects.ViewRelation));
			}

			if (vr.Parent == null || vr.Child == null)
			{
				throw new SchemaException(ErrorMessages.NotSimpleRelation + vr.Name, vr.Name, typeof(C1.Data.SchemaObjects.ViewRelation));
			}
			
			SimpleRelation dsr = rel as SimpleRelation;
			CompositeRelation dcr = rel as CompositeRelation;

			C1.Data.SchemaObjects.Relation sr_rel = (dcr != null)
				? dcr.SimpleRelation
				: rel;

			bool forward;
			DataRelation sr = this.session.FindRelation(sr_rel, out forward);

			// reverse the relationship, if the view relation direction
			// on the data relation side is the same as property's relation direction
			Table relChild = tv2.Table;
			Table relParent = tv1.Table;
			bool createReverse = false;
			// For a simple relation, the direction is reversed when the view's child table is the
			// relation's parent. For a composite relation, it is reversed when a non-composite
			// side does not match. When both sides are composite, the child member view decides.
			if (dcr == null)
			{
				createReverse = (sr_rel.Parent == relChild);
			}
			else if (sr_rel.Parent != relParent
				&& !(relParent is CompositeTable)
				|| sr_rel.Child != relChild
				&& !(relChild is CompositeTable))
			{
				createReverse = true;
			}
			else if (relChild is CompositeTable
				&& relParent is CompositeTable
				&& dcr.ChildTableView != null)
			{
				createReverse = (dcr.ChildTableView.Table == sr_rel.Parent);
			}

			if (createReverse)
			{
				forward = !forward;
			}

			// now we need to initialize indexes of simple entities
			// in their composites these indices could differ
			int index_1 = -1;
			int index_2 = -1;

			C1.Data.SchemaObjects.TableView compositeForColumn1 = null;
			C1.Data.SchemaObjects.TableView compositeForColumn2 = null;
			if (dsr != null)
			{
				if (!(rt1 is SimpleDiagramEntityRowset) || !(rt2 is SimpleDiagramEntityRowset))
				{
					throw new SchemaException(ErrorMessages.NotSimpleRelation + vr.Name, vr.Name, typeof(C1.Data.SchemaObjects.ViewRelation));
				}
				index_1 = ((SimpleDiagramEntityRowset)rt1).SimpleEntityRef.Index;
				index_2 = ((SimpleDiagramEntityRowset)rt2).SimpleEntityRef.Index;
			}
			else if (dcr != null)
			{
				compositeForColumn1 = (createReverse) ? dcr.ChildTableView : dcr.ParentTableView;
				compositeForColumn2 = (createReverse) ? dcr.ParentTableView : dcr.ChildTableView;

				if (compositeForColumn1 != null)
				{
					TableViewEntry ctab1 = this.session.FindViewCache(tv1);
					EntityLink ebi = ctab1.Find(compositeForColumn1);
					index_1 = ebi.Entity.Index;
				}
				else
				{
					index_1 = ((SimpleDiagramEntityRowset)rt1).SimpleEntityRef.Index;
				}

				if (compositeForColumn2 != null)
				{
					TableViewEntry ctab2 = this.session.FindViewCache(tv2);
					EntityLink ebi = ctab2.Find(compositeForColumn2);
					index_2 = ebi.Entity.Index;
				}
				else
				{
					index_2 = ((SimpleDiagramEntityRowset)rt2).SimpleEntityRef.Index;
				}
			}

			// create a Diagram-level relation for the table views
			rt3 = new ViewRowsetRelation(rt1, rt2, vr.Name, sr, index_1, index_2, forward, false, false);

			// relate the operative objects to the operative relation
			rt1.AddRelation(rt3);
			rt2.AddRelation(rt3);

			// initialize the relation
			rt3.ActivateReference();

			// deal with composite relations
			if (dcr != null && !vr.GetRowsEvent)
			{
				// get parent and child composites
				ComplexDiagramEntityRowset rto_ct_t1 = rt1 as ComplexDiagramEntityRowset;
				ComplexDiagramEntityRowset rto_ct_t2 = rt2 as ComplexDiagramEntityRowset;
				InternalRowset dx1_pare = (rto_ct_t1 != null) ? rto_ct_t1.ComplexEntity : this.session.FindRowsetForTable(relParent);
				InternalRowset dx2_child = (rto_ct_t2 != null) ? rto_ct_t2.ComplexEntity : this.session.FindRowsetForTable(relChild);

				ViewRowsetRelation dx3_rels = null;
				if (rto_ct_t1 != null || rto_ct_t2 != null)
				{
					dx3_rels = new ViewRowsetRelation(
						dx1_pare,
						dx2_child,
						dcr.Name,
						sr,
						(rto_ct_t1 != null)
							? index_1
							: -1,
						(rto_ct_t2 != null)
							? index_2
							: -1,
						forward,
						false,
						false);
					dx1_pare.AddRelation(dx3_rels);
					dx2_child.AddRelation(dx3_rels);

					dx3_rels.ActivateReference();
				}
			} // if (dcr != null && !vr.GetRowsEvent)
		}

		private void CreateCompositeTableView(C1.Data.SchemaObjects.TableView tv)
		{
			C1.Data.SchemaObjects.CompositeTable compTable = tv.Table as C1.Data.SchemaObjects.CompositeTable;
			if (compTable == null)
			{
				return;
			}

			// The rowset and entry cache are registered before the members are built. FetchData
			// later finds them through FindRowsetForView and FindViewCache.
			ComplexDiagramEntityRowset dr = new ComplexDiagramEntityRowset(tv.Name, tv);
			session.AddRowsetCache(tv, dr);

			TableViewEntry builder = new TableViewEntry(tv);
			session.SetViewCache(tv, builder);

			C1.Data.SchemaObjects.Diagram dx = compTable.CompositeTableDef;
			// create an entity relation chain
			if (dx.TableViews.Count == 0)
			{
				throw new SchemaException(ErrorMessages.TableViewsAreEmpty + compTable.Name, compTable.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
			}

			C1.Data.SchemaObjects.TableView tv1 = dx.TableViews[0];

			// The walk up from the first member follows the first parent of each view. It stops at
			// a root or when it returns to a view already walked; still having parents after the
			// loop means a cycle.
			ArrayList walkedViews = new ArrayList();
			while (tv1.Parents.Count != 0)
			{
				walkedViews.Add(tv1);
				tv1 = tv1.Parents[0].Parent;
				if (walkedViews.Contains(tv1))
				{
					break;
				}
			}
			if (tv1.Parents.Count != 0)
			{
				throw new SchemaException(ErrorMessages.FoundACycle + compTable.Name, compTable.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
			}

			foreach (C1.Data.SchemaObjects.TableView member in dx.TableViews)
			{
				if (member.Parents.Count > 1)
				{
					throw new SchemaException(ErrorMessages.TooMuchParents + compTable.Name, compTable.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
				}
			}

			// ref_cue numbers the table aliases: the root alias uses 0, and each added member uses
			// the next number.
			int ref_cue = 0;

			// do fields base request for the first member without a parent member
			EntityLink eb1 = builder.CreateEntry();
			eb1.TableView = tv1;
			eb1.Parent = null;
			SimpleEntityRowset dr1 = this.session.FindRowsetForTable((SimpleTable)tv1.Table) as SimpleEntityRowset;
			string name1 = ErrorMessages.TableAliasPrefix + ref_cue.ToString(CultureInfo.InvariantCulture) + tv.Name;
			eb1.Entity = dr.ComplexEntity.AddMainEntity(dr1, null, tv1, null, name1);
			eb1.ViewRelation = null;

			//
			// performing the build from the parent at first ensures the failure
			// of a SQL statement trying to join parent level field and handle
			// close child tables.

			bool bool1 = true;
			while(bool1)
			{
				// Pass 0 adds only ManyToOne members as linked entities, and it repeats until
				// nothing more is added. Pass 1 then adds one round of other members as main
				// entities. The outer loop keeps going while pass 1 adds anything, so each level's
				// lookups are resolved before its collections.
				for (int i = 0; i <= 1; i++)
				{
					bool1 = true;
					while(bool1)
					{
						bool1 = false;

						foreach (C1.Data.SchemaObjects.TableView tv2 in dx.TableViews)
						{
							if (builder.Find(tv2) != null)
							{
								continue;
							}

							if (tv2.Parents.Count != 1)
							{
								throw new SchemaException(ErrorMessages.TooFewParents + compTable.Name, compTable.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
							}

							ViewRelation vr = tv2.Parents[0];

							if (vr == null || vr.Relation == null || !(vr.Relation is SimpleRelation))
							{
								throw new SchemaException(ErrorMessages.BadColumnInComposite + tv2.Name, tv2.Name, typeof(C1.Data.SchemaObjects.TableView));
							}

							if (((i == 0) ? true : false) != (vr.Cardinality == RelationCardinalityEnum.ManyToOne))
							{
								// reverse cardinality always invokes collection
								// in the entity > collection scheme
								// except composite child relations
								continue;
							}

							C1.Data.SchemaObjects.TableView tv3 = vr.Parent;
							EntityLink mi2 = builder.Find(tv3);
							// Members whose parent has not been placed yet are retried in a later
							// round.
							if (mi2 == null)
							{
								continue;
							}

							EntityLink mi3 = builder.CreateEntry();
							mi3.TableView = tv2;
							mi3.Parent = mi2;
							mi3.ViewRelation = vr;
							SimpleEntityRowset dr2 = this.session.FindRowsetForTable((SimpleTable)tv2.Table) as SimpleEntityRowset;

							bool forward;
							DataRelation rel_o = this.session.FindRelation(vr.Relation, out forward);

							string name2 = ErrorMessages.TableAliasPrefix + (++ref_cue).ToString(CultureInfo.InvariantCulture) + tv.Name;

							if (i == 0)
							{
								mi3.Entity = dr.ComplexEntity.AddLinkedEntity(dr2, mi2.Entity, tv2, rel_o, name2);
							}
							else
							{
								mi3.Entity = dr.ComplexEntity.AddMainEntity(dr2, mi2.Entity, tv2, rel_o, name2);
							}

							bool1 = true;
						}

						if (i == 1)
						{
							break;
						}
					}

				}
			}

			// preliminary checks
			foreach (C1.Data.SchemaObjects.TableView member in dx.TableViews)
			{
				if (builder.Find(member) == null)
				{
					throw new SchemaException(ErrorMessages.NotAllMembersAreReachable + compTable.Name, compTable.Name, typeof(C1.Data.SchemaObjects.CompositeTable));
				}
			}

			// finish the composite table definition
			foreach (C1.Data.SchemaObjects.TableField iq in compTable.Fields)
			{
				C1.Data.SchemaObjects.CompositeTableField ctf = iq as C1.Data.SchemaObjects.CompositeTableField;
				if (ctf == null)
				{
					throw new SchemaException(ErrorMessages.TableFieldNotComposite, compTable.Name + "." + iq.Name, typeof(C1.Data.SchemaObjects.TableField));
				}

				if (ctf.TableViewField != null)
				{
					RowsetField column = this.session.FindFieldCacheForTable((SimpleTable)ctf.TableViewField.TableField.Table, ctf.TableViewField.TableField);

					EntityLink edi = builder.Find(ctf.TableViewField.TableView);
					RowsetReference rdi = (edi == null) ? null : edi.Entity;

					// create simple field from the table view field
					dr.ComplexEntity.AddField(ctf, column, rdi);
				}
				else
				{
					// add stored field
					dr.ComplexEntity.AddStoredField(ctf);
				}
			}

			foreach (C1.Data.SchemaObjects.TableViewField tvf in tv.Fields)
			{
				RowsetField ds;
				if (tvf.TableField != null)
				{
					RowsetField column = null;
					// A view field is bound to the composite field that has the same table field.
					// If none matches, the column is null.
					foreach (RowsetField ds1 in dr.ComplexEntity.Fields)
					{
						if (ds1.TableField == tvf.TableField)
						{
							column = ds1;
							break;
						}
					}
					ds = dr.AddField(tvf, column);
				}
				else
				{
					ds = dr.AddStoredField(tvf);
				}

				this.session.SetViewFieldCache(tv, tvf, ds);
			}

			dr.Activate(this.session.RowsetSession, this.session.InternalDataSet);
		}

		private void FillRowset(InternalRowset rowset, RowsetFetcher fetcher, FilterConditions filter, VirtualFetchInfo virtualInfo, DateTime startTime)
		{
			// Request cached data
			VirtualFetchInfo originalVirtualInfo = virtualInfo;
			// Results are stored in the virtual cache only for normal fetches. Fill receives a
			// copy of the reference, so the caller's virtualInfo is not changed.
			bool checkCache = rowset.VirtualCache != null && virtualInfo == null;

			fetcher.Fill(filter, ref originalVirtualInfo, startTime);
			if (checkCache)
			{
				rowset.VirtualCache.Store(filter, originalVirtualInfo, originalVirtualInfo.Sort);
			}
		}

		// Summary:
		//     Checks whether the table view is memory resident in the owning data set.
		private bool IsTableViewInMemory(C1.Data.SchemaObjects.TableView tableView)
		{
			if (session.DataSet == null)
			{
				return false;
			}

			return session.DataSet.IsMemoryResident(tableView);
		}

		private void CheckMemoryResidentReadOnly(InternalRowset rowset)
		{
			if (!rowset.ReadOnly)
			{
				throw new SchemaException(ErrorMessages.MemoryResidentReadonlyError, rowset.SchemaEntity.Name, rowset.SchemaEntity.GetType());
			}

			// Memory-resident data may only reference read-only rowsets. Any indirectly referenced
			// rowset that is writable throws.
			ArrayList set = new ArrayList();
			rowset.GetIndirectReferences(set, true);

			foreach (RowsetReference pair in set)
			{
				InternalRowset referenced = pair.Referenced;
				if (!referenced.ReadOnly)
				{
					throw new SchemaException(ErrorMessages.MemoryResidentReadonlyError, rowset.SchemaEntity.Name, rowset.SchemaEntity.GetType());
				}
			}
		}
	}
}
