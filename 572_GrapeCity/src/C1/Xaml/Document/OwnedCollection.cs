using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Base class for objects that have an owner.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class OwnedObject : IOwnedObject, ICloneableObject
    {
        /// <summary>
        /// The internal Owner setter writes this field through SetOwner, while the IOwnedObject
        /// setter writes it directly.
        /// </summary>
        private object _owner;

        /// <summary>
        /// Creates a new object of the same type and sets its properties to their default values.
        /// </summary>
        /// <returns>A new object of the same type and with default property settings.</returns>
        public abstract object CreateSame();

        /// <summary>
        /// Sets properties of this object to  property values of another object of the same type.
        /// </summary>
        /// <param name="source">An object from which to assign property values</param>
        public abstract void AssignFrom(object source);

        /// <summary>
        /// Sets the owner of this object.
        /// </summary>
        /// <param name="value">An object that owns this object.</param>
        protected virtual void SetOwner(object value)
        {
            _owner = value;
        }

        /// <summary>
		/// The owner of the object (or null).
        /// </summary>
        public object Owner
        {
            get { return _owner; }
            internal set
            {
                // This is a reference comparison. Assigning the current owner again does not call
                // SetOwner.
                if(_owner == value)
                {
                    return;
                }
                SetOwner(value);
            }
        }

        object IOwnedObject.Owner
        {
            get { return _owner; }
            // This setter skips SetOwner, so overrides of SetOwner do not run when an owner is
            // assigned through the interface.
            set { _owner = value; }
        }
    }

	/// <summary>
	/// Base class for C1 collections without ownership checks.
	/// It's better to use derived OwnedCollection
	/// </summary>
	/// <typeparam name="TItem">The type of elements in the collection.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OwnedCollectionBase<TItem> : System.Collections.ObjectModel.Collection<TItem>, IOwnedObject
	{
		private object _owner;

        /// <summary>
        /// Sets the owner of this collection.
        /// </summary>
        /// <param name="value">An object that owns this collection.</param>
        protected virtual void SetOwner(object value)
		{
			_owner = value;
		}

        /// <summary>
        /// The owner of the collection (or null).
        /// </summary>
        public object Owner
		{
			get { return _owner; }
			internal set
			{
				// This is a reference comparison. Assigning the current owner again does not call
				// SetOwner.
				if(_owner == value)
				{
					return;
				}
				SetOwner(value);
			}
		}

		object IOwnedObject.Owner
		{
			get { return _owner; }
			// This setter skips SetOwner, so overrides of SetOwner do not run when an owner is
			// assigned through the interface.
			set { _owner = value; }
		}
	}

    /// <summary>
    /// Base class for collections that report item changes.
    /// </summary>
    /// <typeparam name="TItem">The type of elements in the collection.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NotifyCollection<TItem> : System.Collections.ObjectModel.Collection<TItem>, INotifyCollection
    {
        /// <summary>
        /// Occurs when the collection is about to be changed.
        /// </summary>
        public event NotifyCollectionEventHandler CollectionChanging;

        /// <summary>
        /// Occurs when the collection has been changed.
        /// </summary>
        public event NotifyCollectionEventHandler CollectionChanged;

        /// <summary>
        /// Clears all the content of the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // CollectionChanging fires before the list changes and CollectionChanged fires after.
            // A clear raises one pair for the whole collection, not one pair per item.
            if (CollectionChanging != null)
                CollectionChanging(this, NotifyCollectionEventArgs.Clear);
            base.ClearItems();
            if (CollectionChanged != null)
                CollectionChanged(this, NotifyCollectionEventArgs.Clear);
        }

        /// <summary>
        /// Inserts a new item into the specified location in the collection.
        /// </summary>
        /// <param name="index">The index location of the new item.</param>
        /// <param name="item">The new item.</param>
        protected override void InsertItem(int index, TItem item)
        {
            // Both events carry the same index. At Changing time the slot is still empty, and at
            // Changed time it holds the new item.
            if (CollectionChanging != null)
                CollectionChanging(this, new NotifyCollectionEventArgs(CollectionAction.Insert, index));
            base.InsertItem(index, item);
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionEventArgs(CollectionAction.Insert, index));
        }

        /// <summary>
        /// Removes the item at the specified index location.
        /// </summary>
        /// <param name="index">The index location of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            // At Changing time the item is still at index. At Changed time it is gone and later
            // items have shifted down by one.
            if (CollectionChanging != null)
                CollectionChanging(this, new NotifyCollectionEventArgs(CollectionAction.Remove, index));
            base.RemoveItem(index);
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionEventArgs(CollectionAction.Remove, index));
        }

        /// <summary>
        /// Replaces the item at the specifided index location with a new item.
        /// </summary>
        /// <param name="index">The index location of the existing item.</param>
        /// <param name="item">The new item.</param>
        protected override void SetItem(int index, TItem item)
        {
            // The count does not change. Only the item at index is replaced between the two
            // events.
            if (CollectionChanging != null)
                CollectionChanging(this, new NotifyCollectionEventArgs(CollectionAction.Set, index));
            base.SetItem(index, item);
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionEventArgs(CollectionAction.Set, index));
        }
    }

    /// <summary>
    /// Base class for collection that have an owner.
	/// This class is not intended to be used.
    /// </summary>
	/// <typeparam name="TItem">The type of elements in the collection.</typeparam>
	/// <remarks>
	/// Item type should additionally implement ICloneableObject to allow calling AssignFrom for the collection.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OwnedCollection<TItem> : OwnedCollectionBase<TItem>, ICloneableObject where TItem : IOwnedObject, ICloneableObject
    {
        /// <summary>
        /// Clears all the contents of the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Ownership is released while the items can still be enumerated. Once released, they
            // can be added to another owned collection.
            foreach (TItem item in this)
            {
                // TItem is constrained only to IOwnedObject, so this goes through the interface
                // setter and SetOwner is not called.
                item.Owner = null;
            }
            base.ClearItems();
        }

        /// <summary>
        /// Inserts a new item into the specified location in the collection.
        /// </summary>
        /// <param name="index">The index location of the new item.</param>
        /// <param name="item">The new item.</param>
        protected override void InsertItem(int index, TItem item)
        {
            // The check runs before insertion, so a rejected item leaves the collection unchanged.
            // Null items are allowed and never get an owner.
            if(item != null && item.Owner != null)
            {
                throw new Exception(Strings.ItemAlreadyHasOwner);
            }
            base.InsertItem(index, item);
			if(item != null)
			{
				// The owner is assigned only after the base insert succeeds.
				item.Owner = this;
			}
        }

        /// <summary>
        /// Removes the item at the specified index location.
        /// </summary>
        /// <param name="index">The index location of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read first because after RemoveItem the index may refer to a different
            // item or be out of range.
            TItem item = this[index];
            base.RemoveItem(index);
			if(item != null)
			{
				item.Owner = null;
			}
        }

        /// <summary>
        /// Replaces the item at the specifided index location with a new item.
        /// </summary>
        /// <param name="index">The index location of the existing item.</param>
        /// <param name="item">The new item.</param>
        protected override void SetItem(int index, TItem item)
        {
            // Putting an item back into its own slot throws as well, because it still has this
            // collection as its owner.
            if(item != null && item.Owner != null){
                throw new Exception(Strings.ItemAlreadyHasOwner);
            }
            // The old item is captured before replacement so that its ownership can be released
            // afterwards.
            TItem item0 = this[index];
            base.SetItem(index, item);
			if(item != null)
			{
				item.Owner = this;
			}
			if(item0 != null)
			{
				// The new item is given its owner before the old one is released.
				item0.Owner = null;
			}
        }
		
		/// <summary>
		/// Creates a new collecton of the same type.
		/// New collection is initialy empty and has no owner
		/// </summary>
		/// <returns>A new collection of the same type.</returns>
		public virtual OwnedCollection<TItem> CreateSame()
		{
			return new OwnedCollection<TItem>();
		}

		/// <summary>
		/// Sets items of this collection to items of another collection.
		/// </summary>
		/// <param name="source">A collection that should be copied.</param>
		public virtual void AssignFrom(OwnedCollection<TItem> source)
		{
			// Clear releases the current items' ownership first.
			Clear();
			foreach(TItem itemSource in source)
			{
				// Source items keep their owner. Fresh unowned copies are made, because InsertItem
				// rejects any item that already has one.
				TItem itemDest = (TItem)itemSource.CreateSame();
				itemDest.AssignFrom(itemSource);
				Add(itemDest);
			}
		}

		object ICloneableObject.CreateSame()
		{
			return CreateSame();
		}
		
		void ICloneableObject.AssignFrom(object source)
		{
			AssignFrom((OwnedCollection<TItem>)source);
		}
    }
}
