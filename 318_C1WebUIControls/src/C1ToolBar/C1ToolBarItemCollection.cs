using System;
using System.Collections.Generic;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design.WebControls;

namespace C1.Web.UI.Controls.C1ToolBar
{
    /// <summary>
    /// Represents the collection of toolbar items owned by a toolbar or a toolbar group.
    /// </summary>
    public class C1ToolBarItemCollection : C1.Web.UI.Collections.C1ObservableItemCollection<IC1ToolBarItemCollectionOwner, IC1ToolBarItemCollectionOwner>, IStateManager
    {
        /// <summary>
        /// Created lazily by the ViewState property, so a collection that never writes to it saves
        /// a null first slot.
        /// </summary>
        StateBag _viewState;
        bool _isTrackingViewState;
        private EventHandler _itemChanged;

        /// <summary>Fires when the collection changes.</summary>
        public event EventHandler ItemChanged
        {
            // Synchronized accessors lock the instance, so concurrent subscription cannot lose a
            // handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this._itemChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this._itemChanged -= value;
            }
        }

        #region Event

        private System.ComponentModel.EventHandlerList _events;
        /// <summary>
        /// Keys into the EventHandlerList; these are instance fields, so each collection uses its
        /// own string objects as keys.
        /// </summary>
        private string CollectionChangedEvent = "CollectionChangedEvent";
        private string BeforeCollectionChangedEvent = "BeforeCollectionChangedEvent";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToolBarItemCollection"/> class.
        /// </summary>
        public C1ToolBarItemCollection(IC1ToolBarItemCollectionOwner owner)
            : base(owner)
        {
            _events = new System.ComponentModel.EventHandlerList();
        }

        /// <summary>
        /// Gets the list of event handlers attached to the collection.
        /// </summary>
        public System.ComponentModel.EventHandlerList Events
        {
            get { return _events; }
        }


        /// <summary>
        /// Occurs when the collection changed, Some property changed on inner items or collection changed
        /// </summary>
        public event EventHandler OnCollectionChanged
        {
            add
            {
                _events.AddHandler(CollectionChangedEvent, value);
            }
            remove
            {
                _events.RemoveHandler(CollectionChangedEvent, value);
            }
        }

        internal event EventHandler OnBeforeCollectionChanged
        {
            add
            {
                _events.AddHandler(BeforeCollectionChangedEvent, value);
            }
            remove
            {
                _events.RemoveHandler(BeforeCollectionChangedEvent, value);
            }
        }

        private void RaiseCollectionChangedEvent(IC1ToolBarItemCollectionOwner item, ChangeStatus status)
        {
            EventHandler _evhCollChanged = (EventHandler)(Events[CollectionChangedEvent]);
            if (_evhCollChanged != null)
            {
                C1ToolBarItemCollectionChangedEventArgs _evh = new C1ToolBarItemCollectionChangedEventArgs(item);
                _evh.Status = status;

                _evhCollChanged(this, _evh);
            }
        }

        private void RaiseBeforeCollectionChangedEvent(IC1ToolBarItemCollectionOwner item, ChangeStatus status)
        {
            EventHandler _evhCollChanged = (EventHandler)(Events[BeforeCollectionChangedEvent]);
            if (_evhCollChanged != null)
            {
                C1ToolBarItemCollectionChangedEventArgs _evh = new C1ToolBarItemCollectionChangedEventArgs(item);
                _evh.Status = status;

                _evhCollChanged(this, _evh);
            }
        }
        #endregion

        #region Add/Remove Item

        /// <summary>
        /// Adds a item to the collection !
        /// </summary>
        public void Add(IC1ToolBarItemCollectionOwner item)
        {
            // A null item is silently ignored rather than inserted.
            if (item != null)
            {
                Insert(this.Count, item);
            }
        }

        /// <summary>
        /// Adds an array of items to the collection.
        /// </summary>
        public void AddRange(IC1ToolBarItemCollectionOwner[] items)
        {
            if (items != null)
            {
                foreach (IC1ToolBarItemCollectionOwner item in items)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Adds a C1ToolBarItemBase object to the collection at the specified 
        /// zero-based index.
        /// </summary>
        public void Insert(int index, IC1ToolBarItemCollectionOwner item)
        {
            // Index is set before insertion so the list's handler can place the control at the
            // same position among its siblings.
            item.Index = index;
            // Before-handlers run while the item is not yet in the collection; after-handlers run
            // once it is.
            RaiseBeforeCollectionChangedEvent(item, ChangeStatus.ItemAdd);
            base.Insert(index, item);
            this.RaiseCollectionChangedEvent(item, ChangeStatus.ItemAdd);
        }

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>   
        public void Remove(IC1ToolBarItemCollectionOwner child)
        {
            RaiseBeforeCollectionChangedEvent(child, ChangeStatus.ItemRemove);
            base.Remove(child);
            this.RaiseCollectionChangedEvent(child, ChangeStatus.ItemRemove);
        }

        /// <summary>
        /// Gets a C1ToolBarItemBase object from the Items collection at the specified index
        /// in order to remove it.
        /// </summary>
        public void RemoveAt(int index)
        {
            // The indexer casts to C1ToolBarItemBase, so an index out of range throws here before
            // any event fires.
            IC1ToolBarItemCollectionOwner child = this[index];
            if (child == null)
                return;

            RaiseBeforeCollectionChangedEvent(child, ChangeStatus.ItemRemove);
            base.RemoveAt(index);
            this.RaiseCollectionChangedEvent(child, ChangeStatus.ItemRemove);
        }

        #endregion

        #region ChangeNotifiction

        protected override void ClearItems()
        {
            base.ClearItems();
            if (this._itemChanged != null)
            {
                this._itemChanged(this, System.EventArgs.Empty);
            }
        }

        protected override void SetItem(int index, IC1ToolBarItemCollectionOwner item)
        {
            base.SetItem(index, item);
            item.Owner = base.Owner;
            if (this._itemChanged != null)
            {
                this._itemChanged(this, System.EventArgs.Empty);
            }
        }

        protected override void InsertItem(int index, IC1ToolBarItemCollectionOwner item)
        {
            base.InsertItem(index, item);
            // The owner is assigned after the base insert, so every path that adds an item,
            // including the indexer, reparents it.
            item.Owner = base.Owner;
            if (this._itemChanged != null)
            {
                this._itemChanged(this, System.EventArgs.Empty);
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (this._itemChanged != null)
            {
                this._itemChanged(this, System.EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Return the index of the specified item
        /// </summary>
        public int IndexOf(IC1ToolBarItemCollectionOwner item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Gets corresponding collection item.
        /// </summary>     
        public C1ToolBarItemBase this[int index]
        {
            get
            {
                return (C1ToolBarItemBase)base[index];
            }
            set
            {
                // Assigning the same instance or a null, or replacing a null slot, raises no
                // events; a null value leaves the slot unchanged.
                if (this[index] != value)
                {
                    IC1ToolBarItemCollectionOwner newItem = value;
                    IC1ToolBarItemCollectionOwner oldItem = this[index];
                    if (newItem != null && oldItem != null)
                    {
                        RaiseBeforeCollectionChangedEvent(oldItem, ChangeStatus.ItemRemove);
                        RaiseBeforeCollectionChangedEvent(newItem, ChangeStatus.ItemAdd);

                        base[index] = value;

                        RaiseCollectionChangedEvent(oldItem, ChangeStatus.ItemRemove);
                        RaiseCollectionChangedEvent(newItem, ChangeStatus.ItemAdd);
                    }
                }
            }
        }

        #region IStateManager

        void IStateManager.LoadViewState(Object state)
        {
            LoadViewState(state);
        }

        Object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return IsTrackingViewState; }
        }

        StateBag ViewState
        {
            get
            {
                if (_viewState == null)
                {
                    // Keys are case-sensitive. If tracking has already started, the new bag starts
                    // tracking at once so its first writes are saved.
                    _viewState = new StateBag(/*ignoreCase=*/false);
                    if (_isTrackingViewState)
                    {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }

                return _viewState;
            }
        }

        /// <summary>
        /// Restores view-state information from a previous page request that was saved
        /// by the <see cref="SaveViewState"/> method.
        /// </summary>
        /// <param name="state">An object that represents the control state to restore.</param>
        protected virtual void LoadViewState(object state)
        {
            // The state is a two-slot array: slot 0 holds the collection's own StateBag and slot 1
            // holds per-item state. Any other shape is ignored.
            object[] s = (object[])state;

            if (s != null && s.Length == 2)
            {
                if (s[0] != null)
                {
                    ((IStateManager)ViewState).LoadViewState(s[0]);
                }

                if (s[1] != null)
                {
                    LoadChildItemsViewState(s[1]);
                }

            }
        }

        /// <summary>
        /// Saves any state that was modified after the <see cref="TrackViewState"/>
        /// method was invoked.
        /// </summary>
        /// <returns>An object that contains the current view state of the control; 
        /// otherwise, if there is no view state associated with the control, null.</returns>
        protected virtual object SaveViewState()
        {
            Object[] state = new Object[2];
            if (_viewState != null)
            {
                state[0] = ((IStateManager)_viewState).SaveViewState();
            }
            state[1] = SaveChildItemsViewState();

            // Returns null when nothing changed, so the page stores no entry for this collection.
            if (state[0] == null && state[1] == null)
            {
                return null;
            }

            return state;
        }

        // Causes tracking of view state changes to the server control and all its child controls on the Web page.
        /// <summary>
        /// Causes ASP.NET server controls in Web Forms pages to track changes to their view state so 
        /// that these changes can be stored in the <see cref="StateBag"/> object for the <see cref="Control"/> object.
        /// </summary>
        protected void TrackViewState()
        {
            _isTrackingViewState = true;

            if (_viewState != null)
            {
                ((IStateManager)_viewState).TrackViewState();
            }

            TrackChildItemsViewState();
        }

        // Gets a value indicating whether the server control is saving changes to its view state.
        /// <summary>
        /// A value indicating whether a server control is saving changes to its view state.
        /// </summary>
        protected bool IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        #endregion

        #region ViewState Indexer
        private void LoadChildItemsViewState(Object state)
        {
            if (state == null)
            {
                return;
            }

            object[] myState = state as object[];
            if (myState == null)
            {
                return;
            }

            // Items are matched to saved state by position. Items must be recreated in the same
            // order before loading; extra saved entries or extra items are skipped.
            int length = Math.Min(this.Count, myState.Length);
            for (int i = 0; i < length; i++)
            {
                ((IStateManager)this[i]).LoadViewState(myState[i]);
            }
        }

        private Object SaveChildItemsViewState()
        {
            if (this.Count == 0)
            {
                return null;
            }

            // Create an array to contain all view states, even empty ones,
            // because ViewState is an array.
            object[] savedState = new object[this.Count];

            for (int i = 0; i < this.Count; i++)
            {
                savedState[i] = ((IStateManager)this[i]).SaveViewState();
            }

            return savedState;
        }

        private void TrackChildItemsViewState()
        {
            for (int i = 0; i < this.Count; i++)
            {
                ((IStateManager)this[i]).TrackViewState();
            }
        }

        #endregion

        #region View State Methods

        /// <summary>
        /// Marks the view state of the collection and of all its items as dirty.
        /// </summary>
        internal void SetDirty()
        {
            // Creates the bag if needed so the whole collection is written out on the next save.
            ViewState.SetDirty(true);
            for (int i = 0; i < Count; i++)
            {
                this[i].SetDirty();
            }
        }

        #endregion
    }
}
