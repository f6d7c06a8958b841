/*
 * Holds the C1DataView objects that belong to one C1DataViewSet. It builds on CollectionBase,
 * whose hooks require every item to be a C1DataView that is attached to no set and whose defined
 * name is unique, compared case-insensitively under the set's Locale. While the set is
 * initializing, Add only queues views; AddPendingViews later sends them through the normal Add
 * path. Inserting a view attaches it to the set and raises CollectionChanged. Removing or clearing
 * first drops the view's relations from the set's Relations (unless the set is initializing) and
 * then detaches the view. Replacing an item by index is refused.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.C1DataExtender
{
    [Editor(typeof(C1.C1DataExtender.Design.C1DataViewCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class C1DataViewCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// The owning set; the constructor rejects null, so ViewSet, Initializing and the Locale
        /// lookups can dereference it.
        /// </summary>
        private readonly C1DataViewSet _dataViewSet;
        /// <summary>
        /// Views queued by Add while the set is initializing; null when nothing is queued.
        /// </summary>
        private System.Collections.Generic.List<C1DataView> _initializingDataViews;
        private CollectionChangeEventHandler _collectionChanged;

        internal C1DataViewCollection(C1DataViewSet dataViewSet)
        {
            if (dataViewSet == null)
                throw new ArgumentNullException();
            _dataViewSet = dataViewSet;
        }

        public C1DataView this[int index]
        {
            get { return (C1DataView)InnerList[index]; }
        }

        /// <summary>
        /// Linear scan that compares names case-insensitively under ViewSet.Locale and returns the
        /// first match, or null when no view matches.
        /// </summary>
        public C1DataView this[string name]
        {
            get
            {
                foreach (C1DataView dataView in this)
                {
                    if (String.Compare(dataView.ViewName, name, true, this.ViewSet.Locale) == 0)
                        return dataView;
                }
                return null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int Add(C1DataView dataView)
        {
            // During initialization the view is only queued, and -1 is returned. No type,
            // ownership or name checks run until AddPendingViews replays the queue.
            if (Initializing)
            {
                if (_initializingDataViews == null)
                    _initializingDataViews = new System.Collections.Generic.List<C1DataView>();
                _initializingDataViews.Add(dataView);
                return -1;
            }

            // A view already in the list yields -1 here instead of reaching the exception that
            // OnInsert would throw.
            if (Contains(dataView))
                return -1;
            // List.Add runs OnValidate, OnInsert and OnInsertComplete in turn and returns the new
            // index.
            return List.Add(dataView);
        }

        public void Remove(C1DataView dataView)
        {
            List.Remove(dataView);
        }

        public bool Contains(C1DataView dataView)
        {
            return List.Contains(dataView);
        }

        internal C1DataViewSet ViewSet
        {
            get { return _dataViewSet; }
        }

        internal event CollectionChangeEventHandler CollectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _collectionChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _collectionChanged -= value;
            }
        }

        /// <summary>
        /// Every indexed replacement throws, so membership changes only through insert, remove and
        /// clear.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            throw new InvalidOperationException();
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is C1DataView))
                throw new ArgumentException();
        }

        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);
            C1DataView dataView = (C1DataView)value;
            // OnInsertComplete assigns ViewSet, so a view that is already a member of this set is
            // also rejected here, before the duplicate check below.
            if (dataView.ViewSet != null)
                throw new InvalidOperationException("C1DataView is already used in another C1DataViewSet.");
            if (Contains(dataView))
                throw new DuplicateNameException();
            // Names are compared only when both views have defined names, so undefined names may
            // repeat. For example, "Orders" against an existing "ORDERS" throws
            // DuplicateNameException.
            if (dataView.ViewNameDefined)
            {
                foreach (C1DataView dv in this)
                {
                    if (dv.ViewNameDefined && String.Compare(dataView.ViewName, dv.ViewName, true, this.ViewSet.Locale) == 0)
                        throw new DuplicateNameException();
                }
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            C1DataView dataView = (C1DataView)value;
            dataView.AssignViewSet(this.ViewSet);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected override void OnRemove(int index, object value)
        {
            base.OnRemove(index, value);
            C1DataView dataView = (C1DataView)value;
            // Relations are removed while the view is still attached. The view is then detached so
            // another set can accept it.
            RemoveDataView(dataView);
            dataView.AssignViewSet(null);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        protected override void OnClear()
        {
            base.OnClear();
            // OnClear runs before the inner list is emptied, so both loops still see every member.
            // Relations are removed for all views first, then all views are detached.
            foreach (C1DataView dataView in this)
            {
                RemoveDataView(dataView);
            }
            foreach (C1DataView dataView in this)
            {
                dataView.AssignViewSet(null);
            }
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // A clear removes several items at once, so it is reported as one Refresh with no
            // element.
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        /// <summary>
        /// Replays queued views through Add. Add queues again while Initializing is true, so the
        /// replay only takes effect once the set has left initialization. Duplicates in the queue
        /// return -1 silently.
        /// </summary>
        internal void AddPendingViews()
        {
            if (_initializingDataViews != null)
            {
                foreach (var dataView in _initializingDataViews)
                {
                    Add(dataView);
                }
                _initializingDataViews = null;
            }
        }

        private void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            if (_collectionChanged != null)
                _collectionChanged(this, e);
        }

        private void RemoveDataView(C1DataView dataView)
        {
            // While the set is initializing, relations are left untouched.
            if (ViewSet != null && ViewSet.Initializing)
                return;
            if (dataView.ParentRelation != null)
                ViewSet.Relations.Remove(dataView.ParentRelation);
            if (dataView.ChildRelations.Count > 0)
            {
                // The relations are copied into an array first, so the loop does not enumerate
                // ChildRelations while removals from Relations run.
                C1ViewRelation[] subRelations = new C1ViewRelation[dataView.ChildRelations.Count];
                dataView.ChildRelations.CopyTo(subRelations);
                foreach (C1ViewRelation subRelation in subRelations)
                {
                    ViewSet.Relations.Remove(subRelation);
                }
            }
        }

        private bool Initializing
        {
            get { return ViewSet.Initializing; }
        }
    }
}
