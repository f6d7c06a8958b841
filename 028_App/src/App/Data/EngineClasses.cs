/*
 * Fetches rows for a composite table view whose data comes from several relation levels, each a
 * cursor on its own connection over joined or linked tables. ComplexRowset owns the ordered
 * levels: OpenCursor opens them in turn, AdvanceCursor moves the deepest level that can still
 * advance and backs up to shallower ones when it cannot, and FetchRow merges the values of every
 * level into one output row. Each RelationLevel builds a TableDataReader from its RelationLink
 * objects. Each link then writes its fetched row number into its key column of the merged row, or
 * -1 while its level is open.
 */
using System;
using System.Collections;
using System.Data.Common;

using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;
namespace C1.Data {
	#region ComplexRowset
	internal class ComplexRowset:VirtualFetcherBase {

		/// <summary>
		/// Index of the level being advanced: FetchRange resets it to 0, AdvanceCursor starts it at
		/// the last level, and FetchRowAt lowers it.
		/// </summary>
		int upto;
		ArrayList list = new ArrayList();
		internal ComplexRowset(DiagramSession diagramSession, TableView tableView,RowsetBase parent):base(diagramSession,tableView,parent,null) {
		}
		internal void AddLevel(RelationLevel cursor) {
			list.Add(cursor);
		}
		internal override void FetchSegment(FilterConditions filters, VirtualFetchInfo virtInfo,int start,int size) {
			// Virtual segment fetching works only with exactly one level, so two or more levels
			// with a virtual fetch info throw and name the table.
			if(virtInfo!=null && list.Count!=1) {
				throw new SchemaException(Messages.VirtualCompositeConnectionError,tableView.Table.Name,tableView.Table.GetType());
			}
			foreach(RelationLevel cursor in list) {
				cursor.FetchSegment(filters,virtInfo,start,size);
			}
		}
		/// <summary>
		/// Opens levels in order and stops at the first one whose IsOpen is true after
		/// UpdateOpenState, so later levels are not opened here.
		/// </summary>
		internal override void OpenCursor() {
			foreach(RelationLevel cursor in list) {
				cursor.OpenCursor();
				cursor.UpdateOpenState();
				if(cursor.IsOpen)
					break;
			}
		}
		internal override void CloseCursor() {
			foreach(RelationLevel cursor in list) {
				cursor.CloseCursor();
			}
		}
		internal override int FetchRange(FilterConditions filters,VirtualFetchInfo virtInfo,int start, int size,DateTime beginFillTime) {
			upto=0;
			return base.FetchRange (filters,virtInfo,start, size,beginFillTime);
		}
		internal override bool AdvanceCursor(bool moveLast) {
			// Example with three levels: if level 2 cannot advance but level 1 can, FetchRowAt
			// leaves upto at 1, and the loop below re-queries level 2 and stops at the first level
			// that is left open.
			upto=list.Count-1;
			if (! FetchRowAt(moveLast))
				return false;
			for (int i=upto+1;i<list.Count;i++) {
				RelationLevel cursor=GetLevel(i);
				cursor.UpdateOpenState();
				if (cursor.IsOpen)
					break;
			}

			return true;
		}
		internal override int FetchRow(DataSession session, bool modified) {
			// One array covers every output column; each level fills only the columns of its own
			// links.
			object[] rowValues=new object[OutputRowset.GetStorage().Columns.Count];
			foreach (RelationLevel cursor in list) {
				cursor.FillValues(rowValues, modified);
			}
			// When rows are being collected, the array is buffered for a later ApplyRows, and -1
			// is returned instead of a row number.
			if (collectedRows != null) {
				collectedRows.Add (rowValues);
				return -1;
			}
			else {
				DataItem item=this.OutputRowset.AddRow(rowValues);
				if (! modified)
					item.ResetStorage();
				return item.RowNo;
			}
		}
		
		internal override void ApplyRows(IList values, bool modified) {
			ComplexDiagramEntityRowset rowset=this.OutputRowset;
			DataItem item;
			foreach (object[] value in values) {
				item=rowset.AddRow(value);
				if (!modified) {
					item.ResetStorage();
				}

			}
		}
		/// <summary>
		/// Copies only the current columns of the first level into bufferedRows.
		/// </summary>
		internal override void CopyRow(DataSession session) {
			((RelationLevel)list [0]).CopyRow(bufferedRows);
		}
		/// <summary>
		/// A level advances only if it is not open and its own AdvanceCursor succeeds; otherwise
		/// the previous level is tried. This returns false once level 0 also fails, and the
		/// recursion is at most one call per level deep.
		/// </summary>
		bool FetchRowAt(bool moveLast) {
			RelationLevel cursor=GetLevel(upto);
			if(!cursor.IsOpen && cursor.AdvanceCursor(moveLast))
				return true;
			if (upto==0)
				return false;
			upto--;
			return FetchRowAt(moveLast);
		}
		internal RelationLevel GetLevel(int index) {
			return (RelationLevel) list[index];
		}

		ComplexDiagramEntityRowset OutputRowset {
			get {
				// The as cast yields null when the session's rowset for this view is not a
				// ComplexDiagramEntityRowset.
				ComplexDiagramEntityRowset ret=diagramSession.GetRowset(tableView) as ComplexDiagramEntityRowset;
				return ret;
			}
		}
	}
	#endregion
	#region RelationLevel
	internal class RelationLevel:VirtualFetcherBase {
		ComplexRowset owner;
		int index;
		/// <summary>
		/// Ordered; the first link decides whether this level reads from the fetch state of an
		/// earlier level.
		/// </summary>
		ArrayList links=new ArrayList();
		bool isOpen=true;
		internal RelationLevel(ComplexRowset owner,int index,C1.Data.SchemaObjects.Connection connection):base(owner.Session,owner.View,owner.Rowset,connection) {
			this.owner=owner;
			this.index=index;
		}
		internal void AddJoin(TableView tableView,ViewRelation relation,TableView childView,ParentRelationBinding binding) {
			RelationJoin link=new RelationJoin(diagramSession,tableView,connection,relation,childView,binding);
			links.Add(link);
		}
		internal void AddChildLink(TableView tableView,ViewRelation relation,TableView childView,ChildRelationBinding binding) {
			ChildRelationLink link=new ChildRelationLink(diagramSession,tableView,connection,relation,childView,binding);
			links.Add(link);
		}
		/// <summary>
		/// Throws when the level has no links. If the first link names a child view, earlier levels
		/// (0 up to index-1) are searched in order for a fetch state holding that view's entity,
		/// and the first match is passed to the reader as its source.
		/// </summary>
		internal override void FetchSegment(FilterConditions filters, VirtualFetchInfo virtInfo,int start,int size) {
			DataSession source=null;
			if (links.Count==0) {
				throw new DbAccessException(Messages.NoFieldsError);
			}
			RelationLink first=(RelationLink)links[0];
			if (first.ChildView!=null) {
				for (int i=0;source==null && i<index;i++) {
					RelationLevel level=owner.GetLevel(i);
					foreach (TableEntity entity in level.FetchState.GetEntities()) {
						if (entity.TableView==first.ChildView) {
							source=level.FetchState;
							break;
						}
					}
				}
			}
			RowsetReader reader=new TableDataReader(this,source,filters,virtInfo,start,size);
			// Kept for UpdateOpenState, FillValues and CopyRow, so FetchSegment must run before
			// any of them.
			fetchState=reader;
			foreach (RelationLink link in links) {
				TableEntity linkedEntity=null;
				if (link.ChildView!=null) {
					foreach (TableEntity entity in reader.GetEntities()) {
						if (entity.TableView==link.ChildView) {
							linkedEntity=entity;
							break;
						}
					}
					// Only the first link may take its child entity from the earlier level's
					// source; any later link whose child view is missing from this reader throws.
					// When nothing matches, the entity is added with a null linked entity.
					if (linkedEntity==null) {
						if (link!=first) {
							throw new DbAccessException(Messages.IncorrectCompositeJoinsError);
						}
						if (source!=null) {
							foreach (TableEntity entity in source.GetEntities()) {
								if (entity.TableView==link.ChildView) {
									linkedEntity=entity;
									break;
								}
							}
						}
					}
				}
				reader.AddEntity(link.View,linkedEntity,link.Relation);
			}
		}
		internal override int FetchRow(DataSession session, bool modified) {
			// Rows of a level are not produced here; ComplexRowset.FetchRow assembles them through
			// FillValues.
			return -1;
		}
		internal void UpdateOpenState() {
			// IsOpen is the negation of what ExecuteQuery returns on the current fetch state.
			this.isOpen=!fetchState.ExecuteQuery();
		}
		internal void FillValues(object[] values, bool modified) {
			for (int i=0;i<links.Count;i++) {
				GetLink(i).WriteValues(fetchState,values,IsOpen,modified);
			}
		}
		internal void CopyRow(ArrayList rows) {
			// The row is sized by the field count of the current fetch state and added to the
			// caller's list.
			object[] row=new object[fetchState.GetFieldCount()];
			for (int i=0;i<fetchState.GetFieldCount();i++) {
				row[i]=fetchState.GetColumnValue(i);
			}
			rows.Add(row);
		}
		RelationLink GetLink(int index) {
			return (RelationLink)links[index];
		}
		internal bool IsOpen {
			get {
				return this.isOpen;
			}
		}
	}
	#endregion
	#region RelationLink
	internal abstract class RelationLink:ComplexTableFetcher {
		ViewRelation relation;
		TableView childView;
		internal RelationLink(DiagramSession diagramSession,TableView tableView,C1.Data.SchemaObjects.Connection connection,ViewRelation relation,TableView childView,RelationBinding binding):base(diagramSession,tableView,null,connection,binding) {
			this.relation=relation;
			this.childView=childView;
		}
		/// <summary>
		/// While the level is open, it writes -1 to the key column and fetches nothing. Otherwise
		/// it stores the row number from the simple fetcher and deactivates the column mapping when
		/// that fetcher has no rows.
		/// </summary>
		internal virtual void WriteValues(DataSession session,object[] values,bool isOpen,bool modified) {
			if (isOpen) {
				values[columnMapping.KeyColumn]=-1;
				return;
			}
			int rowNo=simpleFetcher.FetchRow(session,modified);
			values[columnMapping.KeyColumn]=rowNo;
			if (!simpleFetcher.HasRows()) {
				columnMapping.SetActive(false);
			}
		}
		internal ViewRelation Relation {
			get {
				return relation;
			}
		}
		internal TableView ChildView {
			get {
				return childView;
			}
		}
	}
	internal class RelationJoin:RelationLink {
		internal RelationJoin(DiagramSession diagramSession,TableView tableView,C1.Data.SchemaObjects.Connection connection,ViewRelation relation,TableView childView,ParentRelationBinding binding):base(diagramSession,tableView,connection,relation,childView,binding) {
		}
	}
	internal class ChildRelationLink:RelationLink {
		ChildRelationBinding childBinding;
		internal ChildRelationLink(DiagramSession diagramSession,TableView tableView,C1.Data.SchemaObjects.Connection connection,ViewRelation relation,TableView childView,ChildRelationBinding binding):base(diagramSession,tableView,connection,relation,childView,binding) {
			childBinding=binding;
		}
		internal override void WriteValues(DataSession session,object[] values,bool isOpen,bool modified) {
			base.WriteValues(session,values,isOpen,modified);
			// Runs after the base write, so the secondary column is 0 whether or not the level was
			// open.
			values[childBinding.SecondaryColumn]=0;
		}
	}
	#endregion

}
