/*
 * Holds helper types for building and refreshing table views. ViewNode and ViewNodeCollection keep
 * an ordered list of view nodes that can be looked up by TableView, and AliasedViewNode gives a
 * table source an alias. VirtualSegment takes a snapshot of a virtual data source when it is
 * constructed: copies of the reference and storage DataSets, plus a key for every fetched view
 * row, stamped with the source's change counter. SyncRows later merges the snapshot's storage rows
 * back into the live rowsets. It reuses or appends parent-table rows, re-adds view rows whose
 * links all resolve, then restores pending deletions and additions. Release disposes the copied
 * DataSets.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	#region ViewNode

	/// <summary>
	/// Plain field holder; Index starts at -1 and nothing in this type assigns it.
	/// </summary>
	internal class ViewNode
	{
		internal TableView View ;
		internal RelationBinding Parent ;
		internal ViewNode Next ; 
		internal ViewRelation Relation ; 
		internal int Index = -1; 
	}

	#endregion ViewNode
	
	#region ViewNodeCollection

	/// <summary>
	/// Keeps nodes in the order AddNode created them; lookups are by position or by TableView
	/// reference.
	/// </summary>
	internal class ViewNodeCollection
	{
		TableView key ; 
		ArrayList order = new ArrayList(); 

		internal ViewNodeCollection( TableView p_key )
		{
			key = p_key ; 
		}
		internal ViewNode AddNode()
		{
			ViewNode res = new ViewNode();
			order.Add( res );
			return res ; 
		}

		internal ViewNode GetNode(int index)
		{
			return (ViewNode)order[index] ; 
		}

		/// <summary>
		/// Linear scan comparing View by reference; returns the first match, or null when no node
		/// holds that view.
		/// </summary>
		internal ViewNode FindNode( TableView p_key )
		{
			for( int i=0; i < order.Count; i++ )
			{
				if( GetNode(i).View == p_key )
					return GetNode(i); 
			}
			return null ; 
		}

		internal int Count
		{
			get { return order.Count; }
		}
	}
	#endregion ViewNodeCollection


	#region AliasedViewNode

	internal class AliasedViewNode : TableSource
	{
		string alias = "" ;

		internal AliasedViewNode( QueryBuilderBase list , TableView tv , AliasedViewNode p_parent , ViewRelation relation ):
			base( list , tv , p_parent , relation)
		{
			// Uses the table view's own alias when it has one; an empty alias falls back to an
			// identifier made from the view name.
			alias = tableView.Alias;
			if( alias.Length == 0 )
				alias = IdentifierHelper.ToIdentifier(tableView.Name) ; 
		}

		internal string Alias
		{
			get { return alias ; }
		}

		/// <summary>
		/// Replaces the alias as given, with no check for empty or repeated values.
		/// </summary>
		internal void SetAlias( string value )
		{
			alias = value ;
		}

		internal string TableName
		{
			// Requires the view's table to be a DbTable; the cast throws otherwise.
			get { return ((DbTable)tableView.Table).DbTableName ; }
		}
	}
	#endregion AliasedViewNode

	#region VirtualSegment

	/// <summary>
	/// Snapshot of one virtual data source at construction time: keys holds one KeyValue per
	/// fetched view row in fetch order, and Position records the change counter at that moment.
	/// </summary>
	internal class VirtualSegment
	{
		class MarkedRow
		{
			internal SimpleTableRow Row ; 
			/// <summary>
			/// Set when a live row is already taken, so SyncRows will not overwrite it with an
			/// unmatched storage row.
			/// </summary>
			internal bool IsMatched ; 
		}

		class PositionedRow
		{
			internal DataRow DataRow ; 
			/// <summary>
			/// Position of the storage row in the live rowset; -1 means not yet placed and -2 means
			/// the row is deleted there.
			/// </summary>
			internal int Index = -1 ; 
		}

		VirtualDataSource m_commandSession ; 
		RowsetBase m_rowsetSession ; 
		/// <summary>
		/// Built only when the data source has a sort list; otherwise it stays null and GetViewRow
		/// reads keys instead.
		/// </summary>
		ArrayList sortKeys ;
		bool m_isPartial ;
		bool m_isReadOnly ;
		int position ; 
		DataSet storageDataSet = new DataSet() ;
		DataSet refDataSet = new DataSet();
		ArrayList keys = new ArrayList(); 
		internal DataSet SourceDataSet{ get { return storageDataSet ; }}
		internal DataSet TargetDataSet { get { return refDataSet ; }}
		internal int RowCount{ get { return keys.Count ; }}
		internal bool IsPartial {get{return m_isPartial;}}
		internal bool IsReadOnly {get{return m_isReadOnly;}}
		internal int Position{get{return position;}}

		internal VirtualSegment( VirtualDataSource p_commandSession , DiagramSession ds , DataSet p_storageDataSet , DataSet p_refDataSet , bool p_isPartial , bool p_isReadOnly)
		{
			m_commandSession = p_commandSession;
			m_rowsetSession = m_commandSession.GetRowset(); 
			m_isPartial = p_isPartial;
			m_isReadOnly = p_isReadOnly;
		
			storageDataSet.Locale = p_storageDataSet.Locale;
			refDataSet.Locale = p_refDataSet.Locale;

			// save refs
			foreach( DataTable dt in p_refDataSet.Tables )
			{
				// Only the rowset's own table is copied with its rows; every other reference table
				// gets its schema only.
				CopyTable(p_refDataSet , refDataSet , dt.TableName , dt.TableName == m_rowsetSession.GetTableName());
			}
			
			// save storage
			{
				ArrayList arAll = new ArrayList();
				// Names of tables reached through the rowset's links, each listed once; only these
				// storage tables keep their rows in the snapshot.
				m_rowsetSession.CollectLinks(arAll , false ); 

				// save active tables

				StringCollection arTables = new StringCollection();
				foreach( RowBinding node in arAll )
				{
					if( !arTables.Contains( node.Target().GetTableName()) )
						arTables.Add(node.Target().GetTableName());
				}
				// save inactive datatables: 

				foreach( DataTable dt in p_storageDataSet.Tables)
				{
					CopyTable( p_storageDataSet , storageDataSet , dt.TableName , arTables.Contains( dt.TableName ));
				}

				// save active rows
				{
					RowsetBase r = ds.FindViewRowset(m_commandSession.GetTableView());
					if (m_commandSession.GetSortList() != null)
						sortKeys = new ArrayList ();   // for sorting

					EntityItem[] cd = m_commandSession.ResolveColumns(r);
					KeyValue previous = null ; 
					foreach( DataItem di in r.GetItems() )
					{
						KeyValue key = new KeyValue(di , cd ); 
						key.SetSortOrder(m_commandSession.GetSortList()); 
						keys.Add(key);
						
						if( m_commandSession.GetSortList() != null ){
							KeyValue k = new KeyValue( r.GetRowValues(di.RowNo) , m_rowsetSession );
							sortKeys.Add( k);
							// With a sort list, two consecutive view rows whose keys compare equal
							// cannot be told apart, so construction fails with a SchemaException;
							// without a sort list this check does not run.
							if( previous != null && key.CompareTo( previous ) == 0  )
								throw new SchemaException( ResourceStrings.FillSortUniqueKeyMessage , m_commandSession.GetTableView().Name , typeof( TableView ));

						}
						previous = key ; 
					}
					m_commandSession.IncrementChangeCounter();
					// Read after the increment, so Position is the counter's new value.
					position = m_commandSession.GetChangeCounter();
				}
			}
		}
        
		internal void Release()
		{
			storageDataSet.Dispose();
			refDataSet.Dispose();
		}

		#region Reporting functions
		internal KeyValue GetRow(int index)
		{
			// An index at or past the end clamps to the last key, e.g. index 12 with 10 keys
			// returns keys[9]; an empty segment returns null.
			if( index >= keys.Count )
				return ( keys.Count > 0 ) ? GetRow( keys.Count - 1 ) : null ; 
			
			return (KeyValue)keys[index] ; 
		}

		internal KeyValue GetViewRow(int index)
		{
			// Without a sort list the view order is the key order.
			if( m_commandSession.GetSortList() == null ) 
			{
				return GetRow( index);
			}
			if( index >= sortKeys.Count )
				return ( sortKeys.Count > 0 ) ? GetRow( sortKeys.Count - 1 ) : null ; 
			
			return (KeyValue)sortKeys[index] ; 
		}

		internal int IndexOf(KeyValue k)
		{
			// ArrayList.BinarySearch assumes keys is in the order KeyValue.CompareTo defines; a
			// miss returns the bitwise complement of the insertion point.
			return keys.BinarySearch(k);
		}

		/// <summary>
		/// found is both input and output: passed true, only an exact match counts; passed false,
		/// an insertion point strictly inside the segment is also accepted. Returns -1 on failure,
		/// otherwise the distance from the segment's middle. For example, with 10 rows a hit at
		/// index 2 gives |5-2| = 3, and an insertion point of 8 also gives 3.
		/// </summary>
		internal int FindPosition( KeyValue  k , ref bool found )
		{
			bool inplace = found ;
			int dummy = IndexOf(k);
			if( dummy < 0 )
			{
				found = false ;
				if( inplace )
					return -1 ; 
				dummy = ~dummy ; 
				// An insertion point before the first key or after the last lies outside this
				// segment.
				if( dummy == 0 || dummy >= keys.Count )
					return -1 ; 
				// dummy > 0 && dummy < keys.Count
			}
			else
				found = true ; 
			// ignore the sign
			int i = this.RowCount/2 - dummy ; 
			return ( i >= 0 ) ? i : -i ; 
		}
		#endregion 

		#region updating functions

		/// <summary>
		/// Works in three stages. It captures pending additions, then refreshes each exposed
		/// table's live rows while recording where each storage row landed. Finally it rebuilds the
		/// view rowset from fetched rows whose links all resolve. With keepCurrentDistinctRecords,
		/// existing live rows are neither overwritten nor cleared; minRefreshedKey, when given,
		/// skips fetched rows at or before it.
		/// </summary>
		internal void SyncRows (bool keepCurrentDistinctRecords , KeyValue minRefreshedKey )
		{
			// Reusing free row slots is attempted only when the source has a nonzero maximum
			// segment count.
			bool optimize = m_commandSession.GetMaxSegmentCount() != 0;

			ArrayList originalRows = null ; 
			ArrayList originalKeys = null ; 
			// Rows the user has added are saved, from live storage when still present or else from
			// their recorded values, because ResetItems below clears them; they are re-added at
			// the end.
			if( !keepCurrentDistinctRecords )
			{
				originalRows = new ArrayList();
				originalKeys = new ArrayList();
				ArrayList l = m_rowsetSession.Events().GetAddedRows();
				foreach( KeyValue k in l)
				{
					int index = m_rowsetSession.IndexOfValues(k.Values);
					if( index >= 0 )
					{
						originalRows.Add( ((DataItem)m_rowsetSession.GetItems()[index]).StorageRow.ItemArray );
						originalKeys.Add(k );
					}
					else if( k.RowValues != null )
					{
						originalRows.Add( k.RowValues);
						originalKeys.Add( k );
					}
				}
			}
			// refresh datatables:
			ListDictionary tables = new ListDictionary();

			// order the exposed tables so that a table follows all of its child tables
			ArrayList orderedTables = new ArrayList();
			bool added = true;
			// Each pass appends tables whose child tables are all already listed, until a pass
			// adds nothing; a table whose children never get listed, such as one in a relation
			// cycle, is left out.
			while (added)
			{
				added = false;
				foreach (DataTable dt in m_commandSession.GetSourceSession().ExposedDataSet.Tables)
				{
					if (orderedTables.Contains(dt))
						continue;
					bool hasUnorderedChild = false;
					if (dt.ChildRelations != null)
					{
						foreach (DataRelation relation in dt.ChildRelations)
						{
							if (!orderedTables.Contains(relation.ChildTable))
							{
								hasUnorderedChild = true;
								break;
							}
						}
					}
					if (!hasUnorderedChild)
					{
						orderedTables.Add(dt);
						added = true;
					}
				}
			}
			int lastOrdered = orderedTables.Count - 1;

			for (int tableIndex = 0; tableIndex < m_commandSession.GetSourceSession().ExposedDataSet.Tables.Count; tableIndex++)
			{
				RowsetTable tve = (RowsetTable)m_commandSession.GetSourceSession().ExposedDataSet.Tables[tableIndex];
				DataTable storageTable = storageDataSet.Tables[tve.TableName];
				// An empty snapshot table is skipped and gets no entry in tables.
				if( storageTable.Rows.Count == 0 ) 
					continue ; 

				// A table is treated as simple when optimization is on and its index in the
				// exposed table list is no greater than the last index of the ordered list.
				bool thisTableSimple = tableIndex <= lastOrdered && optimize ;
				SimpleEntityRowset r = tve.Owner() as SimpleEntityRowset ;  

				ArrayList refsInRow =null ; 
				
				// One MarkedRow per live row of the table, in row order, so refsInRow[n] describes
				// row n.
				if( thisTableSimple ){ 
					// mark the slots that are regenerated :
					refsInRow = new ArrayList ();
					for( int i=0; i<r.GetItems().Count; i++ )
					{
						MarkedRow mr = new MarkedRow();
						refsInRow.Add( mr );
						mr.Row = r.GetItems()[i] as SimpleTableRow ;
					}

					// mark also those that are used as parents in the row sets depending on this table
					foreach( RowsetBase r2 in m_commandSession.GetSourceSession().RowsetSession.Rowsets )
					{
						if( r2 == m_rowsetSession || r2.GetSegments() == null )
							continue ; 
						// Live rows referenced through the binding whose target is this table are
						// marked matched, so they are never reused for unmatched storage rows.
						ArrayList arParents = new ArrayList();
						m_rowsetSession.CollectLinks(arParents , true );
						RowBinding refer = null; 
						foreach( RowBinding p in arParents )
						{
							if( p.Target() == r )
							{
								refer = p ; break ; 
							}
						}
						
						if( refer != null )
						{
							foreach( DataItem di in r2.GetItems() )
							{
								DataItem dropRef= refer.GetRowAt(di.RowNo);

								if( dropRef == null )
									continue ; 

								MarkedRow p = ( (MarkedRow) refsInRow[dropRef.RowNo] ) ; 
								p.IsMatched = true ; 
								
							}
						}
					}
				}

				ArrayList dataSetItem = new ArrayList(); 
				tables.Add( storageTable.TableName , dataSetItem);
				foreach (DataRow row in storageTable.Rows)
				{
					PositionedRow ned = new PositionedRow();dataSetItem.Add(ned);
					ned.DataRow = row ; 
					object[] keyValues = GetTableKeyFieldValues( r, row ) ;
					// Keys are mapped back to their original values so a row whose key the user
					// edited is still found by its fetched key.
					keyValues = r.Events().GetOriginalValues(keyValues); 
					DataRowStateEnum rs = r.Events().GetRowStateByValues(keyValues);
					if( rs == DataRowStateEnum.Deleted )
					{
						ned.Index = -2 ;
						continue ; 
					}

					int pos = ((RowsetBase)r).IndexOfValues(keyValues);
					
					if (pos != -1)
					{
						ned.Index = pos ; 
						if( !keepCurrentDistinctRecords )
						{
							SimpleTableRow stri = r.GetItems()[pos] as SimpleTableRow ; 
							if( thisTableSimple )
							{
								MarkedRow b = ( (MarkedRow) refsInRow[pos] ) ; 
								b.IsMatched = true ; 
							}
                            // Rows the user modified or added keep their edits; other matched rows
                            // take the fetched values and AcceptChanges, so no pending change is
                            // left.
                            if (rs != DataRowStateEnum.Modified && rs != DataRowStateEnum.Added)
                            {
                                // If the row has been modified. let the ui keep it this way
                                stri.StorageRow.ItemArray = row.ItemArray;
                                stri.StorageRow.AcceptChanges();
                            }
						}
					}
				}

				int pos2 = -1;
				foreach (PositionedRow ne in dataSetItem)
				{
                    bool withInTable = false;
					// Only rows with no live counterpart are handled here; deleted rows keep their
					// -2 marker.
					if (ne.Index < 0 && ne.Index != -2)
					{
						DataRow row = ne.DataRow;
						// no record found in the result set -> try static records:
						if (thisTableSimple )
						{
							// The scan starts after the last reused slot, so each slot is reused
							// at most once and in increasing order; slots with static references,
							// pending changes or child rows are skipped.
							for (int k = pos2 + 1; k < refsInRow.Count; k++)
							{
								MarkedRow p = ( (MarkedRow) refsInRow[k] ) ; 
								if( !p.IsMatched )
								{
									SimpleTableRow stri2 = p.Row ; 
									if(stri2.StaticRefCount > 0)
										continue ; 

									
									DataRowStateEnum rowStatus = stri2.Rowset.Events().GetRowState( new KeyValue(stri2, stri2.Rowset.GetColumns()) );
									if( rowStatus == DataRowStateEnum.Unchanged )
									{
										// reuse the row only if it has no child rows
										bool hasParent = false ;
										foreach( DataRelation dr in r.GetStorage().ChildRelations )
										{
											DataRow[] drs = stri2.StorageRow.GetChildRows(dr);
											if(drs != null && drs.Length > 0)
											{
												hasParent = true ; 
												break; 
											}
										}
										if( !hasParent )
										{
											stri2.StorageRow.ItemArray = row.ItemArray;
											stri2.StorageRow.AcceptChanges();
											p.IsMatched = true ; 
											pos2 = k ; // position of last item that was refreshed
											ne.Index = k;   // position of the item where this dataset item was located
											withInTable = true ; 
											break ; 
										}
									}
								}
							}
						}
						if (!withInTable )
						{
							if( thisTableSimple )
							{
								// Once no free slot is found, later rows of this table skip the
								// scan and are appended directly.
								pos2 = refsInRow.Count ;  
							}
                            ne.Index = r.AddRow(row.ItemArray).RowNo; 
						}
					}
				}
			}

			#region refresh linked rows
			{
                // Pending deletions are taken before ResetItems so they can be restored
                // afterwards.
                DataTable removedRows = m_rowsetSession.GetStorage().GetChanges(DataRowState.Deleted); 
                RowsetBase m = m_commandSession.GetFetchSession().FindViewRowset(m_commandSession.GetTableView());
				if (!keepCurrentDistinctRecords)
				{
					m_rowsetSession.ResetItems();
				}
				ArrayList refs = new ArrayList(); 
				m_rowsetSession.CollectLinks(refs , true );

				int[] arPositions = new int[refs.Count] ; 
				EntityItem[] di2 = m_commandSession.ResolveColumns(m);
				
                foreach (DataItem di in m.GetItems())
				{
					// Fetched rows whose key compares at or before minRefreshedKey are skipped.
					if (minRefreshedKey != null)
					{
						KeyValue k = new KeyValue(di , di2 );
						k.SetSortOrder(m_commandSession.GetSortList()); 
						if (k.CompareTo (minRefreshedKey )  <= 0)
							continue ;
					}
					// continue to refresh this DataItem
					bool found = true ; 
					// Every link must resolve to a placed row of a simple entity rowset; a missing
					// referenced row, another kind of target, or a negative Index drops this
					// fetched row.
					for (int i = 0; i < refs.Count; i++)
					{
						int index = -1; 
						RowBinding pr = (RowBinding)refs[i];
						if( pr.Target() is SimpleEntityRowset)
						{
							string tableName = pr.Target().GetTableName();
							DataItem refItem = pr.GetRowAt(di.RowNo);
							if (refItem != null)
							{
								int rowNo = refItem.RowNo;
								ArrayList tr = (ArrayList)tables[tableName];
								// tables maps each refreshed table name to its PositionedRow list
								// in storage row order, so the referenced row number indexes it
								// directly.
								PositionedRow ne = (PositionedRow)tr[rowNo];
								index = ne.Index;
							}
						}
						if (index < 0)
						{
							found = false ; 
							break ; 
						}
						arPositions[i] = index ; 
					}
					if (!found)
					{
						continue ;

					}
					// Each new view row is bound to its resolved parent positions and then
					// accepted, so it carries no pending change.
					DataItem oRow = m_rowsetSession.AddRow(di.StorageRow.ItemArray);
					for (int i = 0; i < refs.Count; i++)
					{
						RowBinding pr = (RowBinding)refs[i];
						oRow.HasRelatedRow(pr , arPositions[i]);
					}
					oRow.StorageRow.AcceptChanges();
				}
				if (!keepCurrentDistinctRecords)
				{
					if (removedRows != null)
					{
						// RejectChanges on the copy brings the deleted rows back with their
						// values; each is re-added, accepted and deleted again so it stays a
						// pending deletion.
						removedRows.RejectChanges();
						foreach (DataRow dr in removedRows.Rows)
						{
                            DataRow r2 = m_rowsetSession.GetStorage().Rows.Add(dr.ItemArray);
                            r2.AcceptChanges();
							r2.Delete();
						}
					}
					if (originalRows != null)
					{
						for (int i = 0; i < originalRows.Count; i++)
						{
							KeyValue k = (KeyValue)originalKeys[i];
							// Saved added rows are re-added with their recorded Accepted flag.
							m_rowsetSession.AddRow((object[])originalRows[i], k.Accepted );
						}
					}
					m_rowsetSession.HasChildErrors();
				}
			}
			#endregion refresh linked rows
		}
		#endregion updating functions
	

		#region private functions
		/// <summary>
		/// Collects the row's values for the rowset's columns in column order; a rowset with no
		/// columns throws a SchemaException, because its rows could not be matched.
		/// </summary>
		private static object[] GetTableKeyFieldValues(SimpleEntityRowset r , DataRow row)
		{
			EntityItem[] cols = r.GetColumns() ; 
			if( cols == null || cols.Length == 0 )
				throw new SchemaException( ResourceStrings.VirtualPrimaryKeyMessage , r.GetTable().Name , r.GetTable().GetType() ); 
			
			object[] arKeys = new object[cols.Length]; 
			for( int i=0; i<cols.Length; i ++ )
			{
				StoredColumnField cell = cols[i] as StoredColumnField;
				arKeys[i] = row[cell.ColumnIndex()];
			}
			return arKeys ; 
		}

		private DataTable CopyTable(DataSet src , DataSet dst , string tableName , bool addData )
		{
			DataTable dtSource = src.Tables[tableName]; 
			// Copy keeps the rows while Clone takes only the schema; the cast needs the source
			// table to be a RowsetTable.
			RowsetTable storage = (RowsetTable) (addData ?  dtSource.Copy() : dtSource.Clone() );
			dst.Tables.Add(storage);

			return storage; 
		}
		#endregion private functions
	}

	#endregion VirtualSegment
}
