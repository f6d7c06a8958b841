/*
 * Defines three kinds of link between two rowsets. DirectRowsetReference maps owner row n to
 * referenced row n, and NamedRowsetReference is that link with its own relation name.
 * ColumnRowsetReference instead keeps the referenced row number in an integer column of the
 * owner's storage table. RequiredRowsetReference marks the column link as required and sends item
 * changes and deletions back to the owner row that points at the changed item. For required links
 * whose owner is a virtual participant, BeginResolve records the row numbers owner rows will hold
 * once added referenced rows are left out, and EndResolve writes them back.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace C1.Data {

	internal class NamedRowsetReference : DirectRowsetReference {
	
		internal NamedRowsetReference(
			InternalRowset referencingRowset,
			InternalRowset referencedRowset,
			C1.Data.SchemaObjects.TableView diag) :
				base(referencingRowset, referencedRowset, diag) {

			// The name is the self prefix followed by the referencing rowset's name.
			RelationName = ErrorMessages.PrefixSelf + referencingRowset.Name;
		}
	}

	internal class RequiredRowsetReference : ColumnRowsetReference {
	
		internal RequiredRowsetReference(
			InternalRowset referencingRowset,
			InternalRowset referencedRowset,
			C1.Data.SchemaObjects.TableView diag,
			int rowNoOrdinal) :
				base(referencingRowset, referencedRowset, diag, rowNoOrdinal) {

			RelationName = ErrorMessages.PrefixErt1to1 + referencingRowset.Name;
		}

		internal override bool Required {
			get {
				return true;
			}
		}

		internal override PendingChange MapChangeEvent(PendingChange p) {
			if(p.Row != null &&
				(p.ChangeType == ListChangedType.ItemChanged ||
				p.ChangeType == ListChangedType.ItemDeleted)) {
				// A change raised by the owner rowset itself on a known row is forwarded for that
				// same row.
				if(p.SourceRowset == OwnerRowset && p.SourceRow != null) {
					return new PendingChange(OwnerRowset, p.SourceRow, RowChangeKind.UpdateSrc, p.ChangeType, 
						p.SourceRowset, p.SourceRow, p.SourceField, p.SourceRef);
				}
				else {
					// A change in the referenced rowset is mapped back to the first owner row that
					// points at it; if none does, -1 makes the event be dropped by returning null.
					int fromRow = FindRowNumber(p.Row.IndexInCollection);
					if(fromRow == -1)
						return null;
					return new PendingChange(OwnerRowset, (DataItem) OwnerRowset.Rows[fromRow], RowChangeKind.UpdateSrc, 
						p.ChangeType, p.SourceRowset, p.SourceRow, p.SourceField, p.SourceRef);
				}
			}

			// Other change types fall to the base, which reports a general item change with no
			// row.
			return base.MapChangeEvent(p);
		}

	}

	// Reference where the row number of the owner is the row number of the referenced rowset
	internal class DirectRowsetReference : RowsetReference {
	
		internal DirectRowsetReference(
			InternalRowset referencingRowset,
			InternalRowset referencedRowset,
			C1.Data.SchemaObjects.TableView diag) :
				base(referencingRowset, referencedRowset, diag) {
		}

		internal override int GetRowNumber(int foreignRow) {
			return foreignRow;
		}

		/// <summary>
		/// Nothing is stored here, since row numbers match one to one; the placeholder is passed on
		/// to the referenced rowset's own references.
		/// </summary>
		internal override void AddPlaceholderRow(EntityDataRow ctDr) {
			foreach(RowsetReference rel in ReferencedRowset.RowsetReferences) {
				rel.AddPlaceholderRow(ctDr);
			}
		}

		internal override void CollectRowNumbers(System.Collections.ArrayList res, int p_foreignRow) {
			res.Add(p_foreignRow);
		}

		internal override int FindRowNumber(int row) {
			return row;
		}

		internal override PendingChange MapChangeEvent(PendingChange p) {
			if(p.Row == null)
				return base.MapChangeEvent(p);
			// The referenced item's position is used directly as the owner row position.
			return new PendingChange(OwnerRowset, (DataItem) OwnerRowset.Rows[p.Row.IndexInCollection], RowChangeKind.UpdateSrc,
				p.ChangeType, p.SourceRowset, p.SourceRow, p.SourceField, p.SourceRef);
		}
	}

	// Reference that stores the referenced row number in a column of the owner rowset
	internal class ColumnRowsetReference : RowsetReference {
	
		// saves an indexing for easily change the row index that holds the reference
		protected int RowNoColumn;
		/// <summary>
		/// Starts true and is set true again by ResetChildren; it is read and cleared through
		/// IsRefreshPending.
		/// </summary>
		protected bool RefreshPending = true;

		private int [] _savedRowNumbers = null;
		private bool _resolving = false;
		private bool _resolveAborted = false;

		internal ColumnRowsetReference(
			InternalRowset referencingRowset,
			InternalRowset referencedRowset,
			C1.Data.SchemaObjects.TableView diag,
			int rowNoOrdinal) :
				base(referencingRowset, referencedRowset, diag) {
			RowNoColumn = rowNoOrdinal;
		}

		internal override int GetRowNumber(int p_foreignRow) {
			return (int) OwnerRowset.GetStorageRow(p_foreignRow)[RowNoColumn];
		}

		internal override void CollectRowNumbers(System.Collections.ArrayList res, int p_foreignRow) {
			// Builds a filter such as "[Ref]=5" for column Ref and foreign row 5; brackets are
			// added unless the name already starts with one. Only matches marked InstanceOnDataset
			// give their RowNoInRowset.
			string colName = OwnerRowset.Storage.Columns[RowNoColumn].ColumnName;

			if(colName[0] != '[')
				colName = "[" + colName + "]";

			colName = colName + "=" + p_foreignRow.ToString(System.Globalization.CultureInfo.InvariantCulture);

			DataRow [] drs = OwnerRowset.Storage.Select(colName);

			if(drs == null)
				return;

			for(int i=0;i < drs.Length;i++) {
				EntityDataRow ctdr = (EntityDataRow) drs[i];
				if(ctdr.InstanceOnDataset)
					res.Add(ctdr.RowNoInRowset);
			}
		}

		internal override void ResetChildren() {
			RefreshPending = true;
			base.ResetChildren();
		}

		internal override void AddPlaceholderRow(EntityDataRow ctDr) {
			// A new referenced item is created for each call, and its position becomes the owner
			// row's column value.
			DataItem referenced = ReferencedRowset.AddNew();
			// The new added item is "virtually" present in the referenced entity for the
			// current data row.
			referenced.InstanceOnDataset = true;
			ctDr[RowNoColumn] = referenced.IndexInCollection;
		}

		internal override bool TrySetReference(DataItem dr, RowsetReference rel, int row) {
			if(IsSameRelation(rel)) {
				// Row numbers equal to or past the referenced row count are rejected before the
				// column is written.
				if(row >= ReferencedRowset.Rows.Count) {
					throw new ArgumentException();
				}
				dr.CTDataRow[RowNoColumn] = row;
				return true;
			}
			else
				return base.TrySetReference(dr, rel, row);
		}

		internal void BeginResolve() {
			// Returns at once for links that are not required or when a resolve is already
			// running, so nested calls keep the first snapshot.
			if(!Required || _resolving)
				return;
			_resolving = true;
			_resolveAborted = false;
			_savedRowNumbers = null;
			if(IsVirtualRoot(this))
				SaveRowNumbers();
		}

		internal void EndResolve() {
			// The resolving flag is cleared even when nothing was saved or the resolve was
			// aborted.
			_resolving = false;
			if(!Required || _resolveAborted || _savedRowNumbers == null)
				return;
			try {
				EntityDataTable storage = Owner.Storage;
				for(int i=0;i < storage.Rows.Count;i++) {
					DataRow row = storage.Rows[i];
					bool deleted = row.RowState == DataRowState.Deleted;
					// Deleted rows are restored briefly so their column can be read and written,
					// then deleted again in the finally block; AcceptChanges keeps the correction
					// from showing as a pending change.
					if(deleted)
						row.RejectChanges();
					try {
						if(!row[RowNoOrdinal].Equals(_savedRowNumbers[i])) {
							row[RowNoOrdinal] = _savedRowNumbers[i];
							row.AcceptChanges();
						}
					}
					finally {
						if(deleted)
							row.Delete();
					}
				}
			}
			finally {
				_savedRowNumbers = null;
			}
		}

		internal static bool IsVirtualRoot(RowsetReference rel) {
			return rel != null && rel.Owner != null && rel.Owner.IsVirtualParticipant();
		}

		// Saves the referenced row numbers of the owner rows as they will be once the added
		// referenced rows are left out.
		private void SaveRowNumbers() {
			// Each referenced row gets the negative count of Added rows before it; for states
			// Unchanged, Added, Unchanged the offsets are 0, 0, -1, so a pointer to row 2 is saved
			// as 1.
			EntityDataTable referencedTable = Referenced.Storage;
			int referencedCount = referencedTable.Rows.Count;
			int [] offsets = new int[referencedCount];
			int shift = 0;
			for(int i=0;i < referencedCount;i++) {
				if(referencedTable.Rows[i].RowState != DataRowState.Added)
					offsets[i] = shift;
				else
					shift--;
			}

			EntityDataTable ownerTable = Owner.Storage;
			int ownerCount = ownerTable.Rows.Count;
			_savedRowNumbers = new int[ownerCount];
			int saved = 0;
			for(int i=0;i < ownerCount;i++) {
				EntityDataRow row = (EntityDataRow) ownerTable.Rows[i];
				// Added owner rows are skipped, so saved counts only the other rows.
				if(row.RowState != DataRowState.Added) {
					if(row.RowState == DataRowState.Deleted) {
						row.RejectChanges();
						try {
							// A deleted row's column value is used as the storage index as it
							// stands.
							int referencedRow = (int) row[RowNoOrdinal];
							_savedRowNumbers[saved] = referencedRow + offsets[referencedRow];
						}
						finally {
							row.Delete();
						}
					}
					else {
						int rowNo = (int) row[RowNoOrdinal];
						// A live row's value is a rowset position, so it is first turned into the
						// referenced row's original storage index.
						int originalRow = ((DataItem) Referenced.Rows[rowNo]).CTDataRow.OriginalRowNo;
						_savedRowNumbers[saved] = originalRow + offsets[originalRow];
					}
					saved++;
				}
			}
		}

		internal int RowNoOrdinal {
			get {
				return RowNoColumn;
			}
		}

		internal bool IsRefreshPending {
			get {
				return RefreshPending;
			}
			set {
				RefreshPending = value;
			}
		}

	} // class ColumnRowsetReference
} // namespace C1.Data
