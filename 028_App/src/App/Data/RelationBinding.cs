/*
 * Arranges relation bindings into a tree. AddChild links a child under this binding. The lookups
 * walk the tree down by target rowset or by binding type, or walk it up to the nearest
 * ParentRelationBinding. Subclasses supply GetParentKey, a stamp used to detect stale links, and
 * LoadRow and SaveRow, which carry a row down through the children.
 */
using System.Collections;
using System.Data;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal abstract class RelationBinding : IndexedRowBinding
    {
        /// <summary>
        /// Relation whose columns join the rows on the two sides of the binding.
        /// </summary>
        protected System.Data.DataRelation dataRelation;
        protected RelationBinding parentBinding;
        protected System.Collections.ArrayList childBindings = new System.Collections.ArrayList();

        internal RelationBinding(RowsetBase source, RowsetBase target, TableView view, int keyColumn, System.Data.DataRelation relation)
        :
      base(source, target, view, keyColumn)
        {
            this.dataRelation = relation;
        }

        /// <summary>
        /// Also sets the child's back link, so the child points to its most recent parent; adding
        /// the same child twice lists it twice.
        /// </summary>
        internal void AddChild(RelationBinding child)
        {
            child.parentBinding = this;
            this.childBindings.Add(child);
        }

        /// <summary>
        /// Depth-first search, starting with this binding, for the binding whose target is rowset;
        /// returns null if none matches.
        /// </summary>
        internal RelationBinding FindBinding(RowsetBase rowset)
        {
            if ((object)this.target == (object)rowset)
            {
                return this;
            }
            for (int i = 0; i < this.childBindings.Count; i++)
            {
                RelationBinding found = ((RelationBinding)this.childBindings[i]).FindBinding(rowset);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search of the descendants only, not of this binding itself, for the first
        /// ParentRelationBinding. It returns null when there is none, which callers treat as being
        /// at the bottom of the tree.
        /// </summary>
        internal ParentRelationBinding FindParentBinding()
        {
            for (int i = 0; i < this.childBindings.Count; i++)
            {
                RelationBinding child = (RelationBinding)this.childBindings[i];
                if (child as ParentRelationBinding != null)
                {
                    return (ParentRelationBinding)child;
                }
                ParentRelationBinding found = child.FindParentBinding();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks up the ancestors to the closest ParentRelationBinding; returns null if there is
        /// none or if this binding is the root.
        /// </summary>
        internal ParentRelationBinding FindNearestRoot()
        {
            if (this.parentBinding == null)
            {
                return null;
            }
            if (this.parentBinding as ParentRelationBinding != null)
            {
                return (ParentRelationBinding)this.parentBinding;
            }
            return this.parentBinding.FindNearestRoot();
        }

        internal RelationBinding Parent()
        {
            return this.parentBinding;
        }

        internal int ChildCount()
        {
            return this.childBindings.Count;
        }

        internal RelationBinding GetChild(int index)
        {
            return (RelationBinding)this.childBindings[index];
        }

        internal abstract long GetParentKey(int rowNo);

        internal abstract void LoadRow(int rowNo, TableRow row);

        internal abstract void SaveRow(int rowNo, TableRow row);

        internal System.Data.DataRelation Relation()
        {
            return this.dataRelation;
        }
    }
}
