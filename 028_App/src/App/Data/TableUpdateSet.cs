/*
 * Runs the row changes of a diagram session's tables in dependency order, inside optional
 * per-connection transactions. The constructor turns the schema's relations into row filters.
 * ApplyUpdates then orders the tables that have rows into a master list and a detail list
 * (InitDbConnections) and builds one row processor per master table (InitTableInfos). It runs the
 * detail pass before the master pass, with OnBeforeUpdate and OnAfterUpdate around the work.
 */
using System;
using System.Collections;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	internal class TableUpdateSet
	{  
		protected DiagramSession diagramSession;

		protected ArrayList tableUpdaters = new ArrayList();
		protected ArrayList masterTables = new ArrayList();
		protected ArrayList detailTables = new ArrayList();
        protected ArrayList relationLinks = new ArrayList();
		
		internal TableUpdateSet(DiagramSession dbDiagramSession)
		{
			this.diagramSession = dbDiagramSession;

            //Init Relation infos
            foreach (Relation relation in this.diagramSession.OwnerSchema.Relations)
            {
                // Relations for which FromRelation returns null are dropped; the rest are attached
                // later to the processor whose table is the filter's Child.
                RowFilter cascadeInfo = RowFilter.FromRelation(this.diagramSession, relation);
                if (cascadeInfo != null)
                    relationLinks.Add(cascadeInfo);
            }
        }
		internal void ResetUpdaters()
		{
			foreach(TableRowProcessor context in this.tableUpdaters)
            {
                context.ResetState();
			}
		}
		internal void ApplyUpdates(ConnectionCollection connectionCollection, ref string msg, bool useTransaction)
		{
			// Both calls run outside the try, so a failure here escapes without OnBeforeUpdate or
			// OnAfterUpdate. InitDbConnections must come first because InitTableInfos reads
			// masterTables.
			this.InitDbConnections();
			this.InitTableInfos(connectionCollection);       
						
			ArrayList usedConnections = new ArrayList();
			// One flag per entry of usedConnections marks a transaction begun here. Before each
			// Add, usedConnections.Count is the index the connection is about to get, which keeps
			// flags and connections aligned. Sizing by processor count suffices because each
			// processor adds at most one connection.
			BitArray beginTransFlags = new BitArray(this.tableUpdaters.Count, false);            
			Exception exp_Events = null;

			DataSetEventStatusEnum result = DataSetEventStatusEnum.Continue;

			try
			{
				//call events
				result = this.diagramSession.SchemaDef.OnBeforeUpdate(this.diagramSession.OwnerDiagram.Name, this.diagramSession, ref exp_Events);
				if (result == DataSetEventStatusEnum.ErrorsOccured)
				{
					if (exp_Events == null) exp_Events = new DbAccessException(Messages.ActionCanceledMessage);
					throw exp_Events;
				}
				// Skip bypasses all database work but still reaches OnAfterUpdate in the outer
				// finally block.
				if (result!=DataSetEventStatusEnum.Skip)
				{
					Exception exp_Updating = null;
					try
					{
						try
						{
							//------<< Update >>------
							//------<< Get dbConnections in use >>------
							foreach (TableRowProcessor context in this.tableUpdaters)
							{
								// Each distinct connection is opened once; no transaction is begun
								// on one already in a transaction, so its flag stays false.
								if (context.GetConnection() !=null && usedConnections.Contains(context.GetConnection()) == false )
								{
									context.GetConnection().Open();

									if (useTransaction && context.GetConnection().InTransaction == false)
									{
										context.GetConnection().BeginTransaction();
										beginTransFlags[usedConnections.Count] = true;
									}
									usedConnections.Add(context.GetConnection());
								}
							}

							//------<< Execute commands >>------
							bool isSkipped=false;
							RowEventStatusEnum batchResult = RowEventStatusEnum.Continue;

							string exceptionMessageEx = "";
							Exception exceptionEx = null;

							// Detail tables are processed first with the true flag, then master
							// tables with false. For each table only the first processor whose
							// table matches is used.
							foreach(DbTable table in this.detailTables)
							{
								foreach(TableRowProcessor context in tableUpdaters)
								{
									if (context.GetTable() == table)
									{
										batchResult = context.ProcessRows(ref exceptionMessageEx, ref exceptionEx, true);
										// The first message is stored in msg. If msg already holds
										// text, the batch is marked as skipped instead, and later
										// that clears both msg and exceptionEx.
										if (exceptionMessageEx.Length > 0)
										{
											if (DbValueHelper.IsNullOrEmptyValue(msg) == false)
											{
												isSkipped = true;
											}
											else
											{
												msg = exceptionMessageEx;
											}
										}
										break;
									}
								}
								// SkipAllRemainingRows from any processor ends this pass and also
								// prevents the master pass below.
								if (batchResult == RowEventStatusEnum.SkipAllRemainingRows) break;
							}

							if (batchResult != RowEventStatusEnum.SkipAllRemainingRows)
							{
								foreach(DbTable table in this.masterTables)
								{
									foreach(TableRowProcessor context in tableUpdaters)
									{
										if (context.GetTable() == table)
										{
											batchResult = context.ProcessRows(ref exceptionMessageEx, ref exceptionEx, false);
											if (exceptionMessageEx.Length > 0)
											{
												if (DbValueHelper.IsNullOrEmptyValue(msg) == false)
												{
													isSkipped = true;
												}
												else
												{
													msg = exceptionMessageEx;
												}
											}
											break;
										}
									}
									if (batchResult == RowEventStatusEnum.SkipAllRemainingRows) break;
								}
							}

							if (isSkipped)
							{
								msg = ""; exceptionEx = null;
							}

							//------<< Errors occured? >>------
							if (batchResult == RowEventStatusEnum.SkipAllRemainingRows)
							{
								throw new DbAccessException((DbValueHelper.IsNullOrEmptyValue(msg) == false) ? msg : Messages.UpdateFailedMessage, exceptionEx);
							}
						}
						catch(Exception x)
						{
							// Only transactions begun in this call are rolled back. Rollback
							// errors are ignored so the exception that caused the rollback is the
							// one rethrown.
							for (int nDbConn = 0; nDbConn < usedConnections.Count; nDbConn++ )
							{
								if (beginTransFlags[nDbConn])
								{
									try{((Connection)usedConnections[nDbConn]).RollbackTransaction();}
									catch{}
								}
							}
							exp_Updating = x;
							throw x;
						}

						try
						{
							//------<< CommitTransaction >>------
							for (int nDbConn = 0; nDbConn < usedConnections.Count; nDbConn++ )
							{
								if (beginTransFlags[nDbConn])
								{
									((Connection)usedConnections[nDbConn]).CommitTransaction();
								}
							}
						}
						catch(Exception x2)
						{
							exp_Updating = x2;
							throw x2;
						}
					}
					finally
					{
						//------<< Close all connections in use >>------
						Exception exp_Closing = null;
						// Only connections without a flag are closed here. The first close error
						// is kept and thrown only when no update or commit error is pending.
						for (int nDbConn = 0; nDbConn < usedConnections.Count; nDbConn++ )
						{
							if (beginTransFlags[nDbConn]==false)
							{
								try
								{
									((Connection)usedConnections[nDbConn]).Close();
								}
								catch (Exception x)
								{
									if (exp_Closing == null)
									{
										exp_Closing = x;
									}
								}
							}
						}
						if (exp_Updating == null && exp_Closing != null) throw exp_Closing;
					}
				}
			}
			catch (Exception x)
			{
				// Any failure, including a rethrown update or close error, is held until
				// OnAfterUpdate has seen it.
				exp_Events = x;
			}
			finally
			{
                if (exp_Events != null)
                    result = DataSetEventStatusEnum.ErrorsOccured;

                // Runs on every path through the try and receives ErrorsOccured whenever an
                // exception was captured. An exception from the handler itself replaces the held
                // one.
                try
                {
                    // regardless if any exception occured during the fill or not fire this event
                    result = this.diagramSession.SchemaDef.OnAfterUpdate(this.diagramSession.OwnerDiagram.Name
                        , this.diagramSession, result
                        , exp_Events);
                }
                catch (Exception err)
                {
                    result = DataSetEventStatusEnum.ErrorsOccured;
                    throw err;
                }

                // The captured exception is rethrown only if the handler still returns
                // ErrorsOccured; any other status swallows it.
                if (result == DataSetEventStatusEnum.ErrorsOccured
                    && exp_Events != null)
                    throw exp_Events;
            }
        }

		/// <summary>
		/// Processors are built only for masterTables, in that order, and each gets every relation
		/// filter whose Child is its table. The detail pass looks up these same processors.
		/// </summary>
		private void InitTableInfos(ConnectionCollection connectionCollection)
		{
			foreach(DbTable table in this.masterTables)
			{
				this.diagramSession.FindRowset(table);

				TableRowProcessor entity = new RowCommandBuilder(this, table, connectionCollection);

				this.tableUpdaters.Add(entity);

				foreach(RowFilter relation in this.relationLinks)
				{
					if (relation.Child == table)
						entity.AddFilter(relation);
				}
			}
		}

		/// <summary>
		/// Pass 0 fills masterTables and pass 1 fills detailTables. Each pass takes DbTable
		/// instances that are SimpleTable, whose rowset exists and has items.
		/// </summary>
		private void InitDbConnections()
		{
			RowsetBase currRowset;

			for (int nScanMode = 0; nScanMode <= 1; nScanMode++)
			{
				ArrayList targetArray = (nScanMode == 1) ? this.detailTables : this.masterTables;

				int restTableCount = this.diagramSession.OwnerSchema.Tables.Count;
				int nTable = 0;
				bool allowReleaseDependency = true;
				while (nTable < restTableCount)
				{
					int nPrev = nTable;

					foreach(Table table in this.diagramSession.OwnerSchema.Tables)
					{
						if (table is SimpleTable)
						{
							currRowset = this.diagramSession.FindRowset(table);

							if (currRowset != null &&
								currRowset.GetItems().Count!=0 &&
								table is DbTable &&
								targetArray.IndexOf(table) == -1)
							{
								bool hasTailRelation = false;

								if (allowReleaseDependency)
								{
									foreach(Relation relItem in this.diagramSession.OwnerSchema.Relations)
									{
										SimpleRelation relation = relItem as SimpleRelation;
										// Self relations are ignored. OneToMany takes Child as
										// parent and Parent as child, and ManyToOne the reverse.
										// The pair is swapped again when UpdateCascadeServer is
										// off, or in the detail pass. Example: a ManyToOne from A
										// to B with UpdateCascadeServer set makes B wait for A in
										// pass 0, and A wait for B in pass 1.
										if (relation != null && relation.Parent!=relation.Child)
										{
											Table parentTable = null, childTable = null;
											if (relation.Cardinality == RelationCardinalityEnum.OneToMany)
											{
												parentTable = relation.Child;
												childTable = relation.Parent;
											}
											else if (relation.Cardinality == RelationCardinalityEnum.ManyToOne)
											{
												parentTable = relation.Parent;
												childTable = relation.Child;
											}

											if (relation.UpdateCascadeServer == false || nScanMode == 1)
											{
												Table tableTemp = parentTable;
												parentTable = childTable;
												childTable = tableTemp;
											}

											// A table is held back while its parent in this
											// orientation has rows and has not yet been added.
											if (childTable == table &&
												parentTable != null &&
												targetArray.IndexOf(parentTable) == -1)
											{
												currRowset = this.diagramSession.FindRowset(parentTable);
												if (currRowset!=null && currRowset.GetItems().Count!=0)
												{
													hasTailRelation = true;
													break;
												}
											}
										}
									}
								}

								if (hasTailRelation == false)
								{
									targetArray.Add(table);
									nTable++;
								}
							}
						}
					}

					// A sweep that adds nothing turns dependency checks off. One more sweep then
					// adds every remaining candidate, such as tables in a relation cycle, and the
					// pass stops. Tables without rows never add to nTable, so the while condition
					// alone may not end the loop.
					if (allowReleaseDependency == false) break;

					if (nTable == nPrev)
					{
						//------<< Release un-often case "Circular linked relations" >>------
						allowReleaseDependency = false;
					}
				}
			}
		}

		internal DiagramSession GetDiagramSession()
		{
			return diagramSession;
		}
	}
}
