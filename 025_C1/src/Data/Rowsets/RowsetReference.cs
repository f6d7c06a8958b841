using System;
using System.ComponentModel;

namespace C1.Data {
// Base class of a reference between two rowsets.
	internal abstract class RowsetReference {

	protected InternalRowset OwnerRowset;
	protected InternalRowset ReferencedRowset;
	readonly C1.Data.SchemaObjects.TableView _entity;

	internal abstract int GetRowNumber(int ownrow);
	internal abstract void CollectRowNumbers(System.Collections.ArrayList res, int p_foreignRow);
	internal abstract void AddPlaceholderRow(EntityDataRow ctDr);

	string m_relationName = "";

	/// <summary>
	/// The constructor registers the reference with its owner, so creating one changes the owner's
	/// reference list.
	/// </summary>
	internal RowsetReference(
		InternalRowset ownerRowset,
		InternalRowset referencedRowset,
		C1.Data.SchemaObjects.TableView diagramEntity) {

		this.OwnerRowset = ownerRowset;
		this.ReferencedRowset = referencedRowset;

		OwnerRowset.RowsetReferences.Add(this);
		_entity = diagramEntity;
	}

	/// <summary>
	/// Returns the first matching owner row, or -1 when no owner row points at the given row.
	/// </summary>
	internal virtual int FindRowNumber(int row) {
		System.Collections.ArrayList res = new System.Collections.ArrayList();
		CollectRowNumbers(res, row);

		if(res.Count == 0)
			return -1;
		return (int) res[0];
	}

	internal virtual void ResetChildren() {
		foreach(RowsetReference ir in ReferencedRowset.RowsetReferences) {
			ir.ResetChildren();
		}
	}

	internal virtual void PropagateRowChange(int prow) {
		foreach(RowsetReference rel in ReferencedRowset.RowsetReferences) {
			rel.PropagateRowChange(prow);
		}
	}

	/// <summary>
	/// Every child is visited even after a match, so no child evaluation is skipped.
	/// </summary>
	internal virtual bool AnyReferenceMatches(DataItem item) {
		bool returnIt = false;
		foreach(RowsetReference rel in ReferencedRowset.RowsetReferences) {
			if(rel.AnyReferenceMatches(item))
				returnIt = true;
		}
		return returnIt;
	}

	internal bool HasReferenceRows() {
		return this.AnyReferenceMatches(null);
	}
	
	internal virtual bool TrySetReference(DataItem dr, RowsetReference rel, int row) {
		DataItem referenced = GetReferencedRow(dr);
		if(referenced != null)
			return referenced.ApplyPendingReferenceAssignment(rel, row);
		else
			return false;
	}

	/// <summary>
	/// Determines if the item can be removed through this reference.
	/// </summary>
	internal virtual bool IsRemovable(ActionItem r) {
		if(r is ReadOnlyItem)
			return false;
		return true;
	}

	internal virtual PendingChange MapChangeEvent(PendingChange p) {
		return new PendingChange(OwnerRowset, null, RowChangeKind.UpdateSrc, ListChangedType.ItemChanged, null, null, null, null);
	}

	internal virtual bool Required {
		get {
			return false;
		}
	}

	/// <summary>
	/// Determines the DiagramEntity (TableView) this relation depends on
	/// </summary>
	internal C1.Data.SchemaObjects.TableView DiagramEntity {
		get {
			return _entity;
		}
	}

	internal DataItem GetRowByNumber(int row) {
		int destRow = GetRowNumber(row);
		// Row numbers outside the referenced rowset give null, never an exception.
		if(destRow < 0 || destRow >= ReferencedRowset.Rows.Count)
			return null;
		return (DataItem) ReferencedRowset.Rows[destRow];
	}

	internal DataItem GetReferencedRow(DataItem dr) {
		return GetRowByNumber(dr.IndexInCollection);
	}

	internal DataItem GetRelatedRow(DataItem dr, RowsetReference newOwnerRef) {

		DataItem deputy = GetReferencedRow(dr);
		if(deputy == null)
			return null;

		// If it is the same relation, return the referenced item
		if(IsSameRelation(newOwnerRef))
			return deputy;
		
		// Return the Inner referer
		return deputy.GetInnerReferer(newOwnerRef);
	}

	/// <summary>
	/// Rowsets are compared by name and the diagram entity by reference.
	/// </summary>
	internal bool IsSameRelation(RowsetReference rel) {
		if(OwnerRowset.Name == rel.OwnerRowset.Name &&
			ReferencedRowset.Name == rel.ReferencedRowset.Name &&
			_entity == rel._entity)
			return true;
		
		return false;
	}

	#region Propertys

	internal InternalRowset Owner {
		get {
			return OwnerRowset;
		}
	}

	internal InternalRowset Referenced {
		get {
			return ReferencedRowset;
		}
	}

	/// <summary>
	/// Contains a name of this relationship. It is defined for internal purpouses,
	/// but can be modified from outside.
	/// </summary>
	internal string RelationName {
		get {
			return m_relationName;
		}
		set {
			m_relationName = value;
		}
	}

	/// <summary>
	/// Determines if the items in the referenced rowset are readonly, false otherwise.
	/// </summary>
	
	internal bool IsReadOnly {
		get {
			if(ReferencedRowset.ReadOnly)
				return true;

			if(_entity != null && _entity.EffectiveReadOnly)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Determines if the items in the referenced rowset can be instantiated.
	/// </summary>
	internal bool CanAddNew {
		get {
			if(!ReferencedRowset.AllowAddNew)
				return false;

			if(_entity != null && !_entity.EffectiveAllowAddNew)
				return false;

			if(IsReadOnly)
				return false;
	
			return true;
		}
	}

	internal bool CanDelete {
		get {
			if(!ReferencedRowset.AllowDelete)
				return false;

			if(_entity != null && !_entity.EffectiveAllowDelete)
				return false;

			if(IsReadOnly)
				return false;
	
			return true;
		}
	}

	#endregion

} // internal class RowsetReference

} // namespace C1.Data
