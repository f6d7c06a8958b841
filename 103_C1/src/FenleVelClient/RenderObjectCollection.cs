/*
 * An ordered collection of render objects. It also keeps a lazily created table from each item's
 * non-empty name to the item, so names are unique within one collection and can be looked up
 * directly. The insert, set, remove and clear hooks keep that table in step with the list.
 * CheckRenderObjectName adds a name, throws on a duplicate, and is also reachable through
 * IRenderObjectContainer. Anchor search and nested counting walk the child collections
 * recursively, while name lookups see only this collection's own items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// <C>RenderObjectCollection</C> represents a collection of RenderObjects. You use a
    /// RenderObjectCollection reference to get references to the elements of the collection.
    /// </summary>
    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderObjectCollection : OwnedCollection, IRenderObjectContainer
    {
        #region RenderObjectCollection Constructors

        /// <summary>
        ///    <para>Base constructor.</para>
        /// </summary>
        internal RenderObjectCollection()
            : base()
        {
        }

        /// <summary>
        ///    <para>For internal use.</para>
        /// </summary>
        internal RenderObjectCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        #endregion

        #region RenderObjectCollection Object Model

        private class NamesHashTable : System.Collections.Hashtable
        {
            public NamesHashTable()
                : base()
            {
            }
        }

        /// <summary>
        /// This stays null until the first item with a non-empty name arrives, and is reset to null
        /// on Clear. Lookups treat null as having no names.
        /// </summary>
        private NamesHashTable _namesTable;

        protected override void OnClearComplete()
        {
            _namesTable = null;
        }

        /// <summary>
        /// The item's name is dropped after removal so that the name can be used again.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (_namesTable != null)
                _namesTable.Remove(((RenderObject) value).Name);
        }

        protected override void OnSetComplete(int index, Object oldValue, Object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            // The old item's name is removed after the replacement unless it now maps to the new item;
            // the new name was already added in OnSet.
            string oldName = ((RenderObject) oldValue).Name;
            if (_namesTable != null && _namesTable[oldName] != newValue)
                _namesTable.Remove(oldName);
        }

        /// <summary>
        /// When the replacement has the same non-empty name as the item it replaces, the entry is
        /// simply pointed at the new item, because a duplicate check would fail on the old item's
        /// own entry. Otherwise the new name is checked and added first. For example, replacing "A"
        /// with "B" adds B here, and OnSetComplete then removes A.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            base.OnSet(index, oldValue, newValue);
            RenderObject newRO = (RenderObject) newValue;
            if (_namesTable != null && !String.IsNullOrEmpty(newRO.Name) && newRO.Name == ((RenderObject) oldValue).Name)
                _namesTable[newRO.Name] = newRO;
            else
                CheckRenderObjectName(newRO, newRO.Name);
        }

        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);
            // Every inserted item goes through the name check, so inserting a second item named
            // "Title" throws.
            CheckRenderObjectName((RenderObject) value, ((RenderObject) value).Name);
        }

        protected internal override System.Type GetItemType()
        {
            return typeof(RenderObject);
        }

        /// <summary>
        /// Counts each item plus every object nested under it. For example, two items, one of which
        /// holds three nested objects in total, give (1 + 0) + (1 + 3) = 5.
        /// </summary>
        internal int GetNestedObjectCount()
        {
            int count = 0;
            foreach (RenderObject obj in this)
            {
                count += 1 + obj.GetNestedObjectCount();
            }
            return count;
        }

        internal void CheckRenderObjectName(RenderObject ro, string newName)
        {
            // Null or empty names are never registered, so any number of unnamed items can
            // coexist.
            if (newName == null || newName.Length == 0)
                return;
            if (_namesTable == null)
                _namesTable = new NamesHashTable();
            if (_namesTable.ContainsKey(newName))
                throw new System.Exception(String.Format("Item with name [{0}] already exists.", newName));
            _namesTable.Add(newName, ro);
        }

        public int Add(RenderObject ro)
        {
            return this.AddInt(ro);
        }

        public void Remove(RenderObject ro)
        {
            this.RemoveInt(ro);
        }

        public void Insert(int index, RenderObject ro)
        {
            this.InsertInt(index, ro);
        }

        public int IndexOfName(string name)
        {
            // Combines the name lookup with a position lookup; an unknown name passes null to
            // IndexOf.
            RenderObject ro = this.FindByName(name);
            return this.IndexOf(ro);
        }

        /// <summary>
        /// Only direct items are found here; names of nested objects live in their parents' own
        /// collections.
        /// </summary>
        public RenderObject FindByName(string name)
        {
            if (name == null || name.Length == 0 || _namesTable == null || _namesTable.Count == 0)
                return null;
            return (RenderObject) _namesTable[name];
        }

        /// <summary>
        /// The search is depth-first, in collection order: an item's own anchors are checked before
        /// its children, and the first match wins. When nothing matches, both the result and anchor
        /// are null.
        /// </summary>
        public RenderObject FindByAnchorName(string anchorName, out C1Anchor anchor)
        {
            foreach (RenderObject ro in this)
            {
                if (ro.HasAnchors)
                {
                    anchor = ro.Anchors.FindByName(anchorName);
                    if (anchor != null)
                        return ro;
                }
                if (ro.HasChildren)
                {
                    RenderObject childRO = ro.Children.FindByAnchorName(anchorName, out anchor);
                    if (childRO != null)
                        return childRO;
                }
            }
            anchor = null;
            return null;
        }

        ///<summary>
        ///Indexer returns RenderObject by name.
        ///</summary>
        public RenderObject this[string index]
        {
            get
            {
                if (index == null || index.Length == 0 || _namesTable == null)
                    return null;
                return (RenderObject) _namesTable[index];
            }
        }

        ///<summary>
        ///Indexer returns current RenderObject at a specified index.
        ///</summary>
        ///<param name="index">
        ///Zero-based index of element.
        ///</param>
        public RenderObject this[int index]
        {
            get { return (RenderObject) GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        #endregion

        #region Implementation of: IRenderObjectContainer

        RenderObject IRenderObjectContainer.RenderObject
        {
            get
            {
                // The owner is returned only when it is a RenderObject; any other owner gives
                // null.
                return this.Owner as RenderObject;
            }
        }

        int IRenderObjectContainer.RenderObjectCount
        {
            get
            {
                return this.Count;
            }
        }

        RenderObject IRenderObjectContainer.this[int index]
        {
            get
            {
                return this[index];
            }
        }

        int IRenderObjectContainer.IndexOfRenderObject(RenderObject ro)
        {
            return this.IndexOf(ro);
        }

        void IRenderObjectContainer.CheckRenderObjectName(RenderObject ro, string newName)
        {
            CheckRenderObjectName(ro, newName);
        }

        #endregion
    }
}
