/*
 * A column reference that also carries a DataRelation and links into a tree of references.
 * AddChild sets the child's parent and appends it; FindByRowset and FindEntityChild search the
 * subtree depth first, and FindEntityParent walks up the parent chain. Subclasses supply the key
 * handling through ComputeKey, SetKey and ApplyKey.
 */
using System.Data;

namespace C1.Data {
	internal abstract class RelationRowsetReference : ColumnRowsetReference {

		protected RelationRowsetReference ParentReference = null;
		protected System.Data.DataRelation RelationDefinition;

		internal abstract long ComputeKey(int row);
		internal abstract void SetKey(int row, EntityDataRow ctDr);
		internal abstract void ApplyKey(int row, EntityDataRow ctDr);

		protected System.Collections.ArrayList children = new System.Collections.ArrayList();

		internal RelationRowsetReference(
			InternalRowset secondaryRowset,
			InternalRowset referencedRowset,
			C1.Data.SchemaObjects.TableView diagramEntity,
			int rowNoOrdinal,
			System.Data.DataRelation referencedRelation)
				: base(secondaryRowset, referencedRowset, diagramEntity, rowNoOrdinal) {
			RelationDefinition = referencedRelation;
		}

		internal void AddChild(RelationRowsetReference child) {
			child.ParentReference = this;
			children.Add(child);
		}

		/// <summary>
		/// Checks this node first, then each child's whole subtree in order, returning the first
		/// match or null.
		/// </summary>
		internal RelationRowsetReference FindByRowset(InternalRowset rs) {
			if(ReferencedRowset == rs)
				return this;

			// Check the childs
			for(int i=0;i < children.Count;i++) {
				RelationRowsetReference rel = ((RelationRowsetReference) children[i]).FindByRowset(rs);
				if(rel != null)
					return rel;
			}
			// Not found
			return null;
		}


		internal MainEntity FindEntityChild() {
			// A child that is a MainEntity wins before its own descendants or later siblings are
			// looked at.
			for(int i=0; i < children.Count;i++) {
				RelationRowsetReference child = (RelationRowsetReference) children[i];
				if(child is MainEntity)
					return (MainEntity) child;
				MainEntity ert = child.FindEntityChild();
				if(ert != null)
					return ert;
			}
			return null;
		}

		internal MainEntity FindEntityParent() {

			// Returns the nearest MainEntity ancestor, or null when the root is reached without
			// one.
			if(ParentReference == null)
				return null;

			if(ParentReference is MainEntity)
				return (MainEntity) ParentReference;

			return ParentReference.FindEntityParent();

		}

		internal RelationRowsetReference Parent {
			get {
				return ParentReference;
			}
		}

		internal int ChildCount {
			get {
				return children.Count;
			}
		}

		internal RelationRowsetReference GetChild(int i) {
			return (RelationRowsetReference) children[i];
		}

		internal System.Data.DataRelation Relation {
			get {
				return RelationDefinition;
			}
		}
	}
	
}
