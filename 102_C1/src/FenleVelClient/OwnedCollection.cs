using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using System.Reflection;
using System.Xml.Serialization;

using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Base class for all collections which can have owner.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	internal class OwnedCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Collection owner should implement ICollectionOwner interface.
		/// This owner can be initialized using constructor (see also 
		/// OwnedCollection(ICollectionOwner)).
		/// </summary>
		[C1ParentReference]
		private ICollectionOwner	_owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="OwnedCollection"/> class.
		/// </summary>
		protected OwnedCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OwnedCollection"/> class with specified owner.
		/// </summary>
		/// <param name="owner">Owner to use.</param>
		public OwnedCollection(ICollectionOwner owner)
		{
			// save owner
			_owner = owner;
		}
		#region Protected helpers
		/// <summary>
		/// Called before clearing the collection.
		/// </summary>
		protected override void OnClear()
		{
			// detach from our owner
			foreach(object val in this.InnerList)
			{
				// Items are released before the owner is told, so the owner sees them already
				// detached.
				IOwnedCollectionItem item = val as IOwnedCollectionItem;
				if(item != null)
				{
					item.Owner = null;
				}
			}
			if(_owner != null)
			{
				_owner.OnClear(this);
			}
			// base.OnClear runs after the owner hook.
			base.OnClear();
		}

		/// <summary>
		/// Called after clearing the collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			if(_owner != null)
			{
				_owner.OnClearComplete(this);
			}
			base.OnClearComplete();
		}

		/// <summary>
		/// Called before inserting a new item in the collection.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert the new item.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{
			// check type
			if(value is IOwnedCollectionItem && ((IOwnedCollectionItem)value).Owner != null)
			{
				// An item belongs to at most one collection; remove it from the old one first.
				throw new Exception("The added item already has the owner.");
			}

			// check if value type is of the expected type
			Type expType = GetItemType();
			if(expType != null && !expType.IsInstanceOfType(value))
			{
				// value.GetType() throws on a null item, so a null cannot be added while an item
				// type is set.
				throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", value.GetType().FullName, expType.FullName));
			}

			// pass to the next owner
			if(_owner != null)
			{
				// The owner sees the insert before the item is stored; throwing here cancels it.
				_owner.OnInsert(this, index, value);
			}
			base.OnInsert(index, value);
		}

		/// <summary>
		/// Called after some collection item had been inserted.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert the new item.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;

			// set owner
			if(item != null) 
			{
				// Ownership is set only after a successful store, so a failed insert leaves the
				// item free.
				item.Owner = this;
			}

			// pass to the next owner
			if(_owner != null)
			{
				_owner.OnInsertComplete(this, index, value);
			}
			base.OnInsertComplete(index, value);
		}

		/// <summary>
		/// Called before removing collection item.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemove(int index, object value)
		{
			// pass to the next owner
			if(_owner != null) 
				_owner.OnRemove(this, index, value);
			base.OnRemove(index, value);
		}

		/// <summary>
		/// Called after removing collection item.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			// detach from our owner
			if(item != null)
			{
				// Released before the owner is notified so the item can be added elsewhere.
				item.Owner = null;
			}
			// pass to the next owner
			if(_owner != null) 
			{
				_owner.OnRemoveComplete(this, index, value);
			}
			base.OnRemoveComplete(index, value);
		}

		/// <summary>
		/// Called before some collection item is replaced.
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// check type
			if(newValue is IOwnedCollectionItem && ((IOwnedCollectionItem)newValue).Owner != null)
			{
				// Same single-owner rule as OnInsert.
				throw new Exception("The added item already has the owner.");
			}

			// check type of the item
			Type expType = GetItemType();
			if(expType != null && !expType.IsInstanceOfType(newValue))
			{
				throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", newValue.GetType().FullName, expType.FullName));
			}
			// pass to the next owner
			if(_owner != null) 
			{
				_owner.OnSet(this, index, oldValue, newValue);
			}
			base.OnSet(index, oldValue, newValue);
		}

		/// <summary>
		/// Called after some collection item had been replaced.
		/// </summary>
		/// <param name="index">The index value of the collection that is being set.</param>
		/// <param name="oldValue">The value for the list element being replaced.</param>
		/// <param name="newValue">The replacement value for the list element.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			IOwnedCollectionItem item = newValue as IOwnedCollectionItem;
			
			// set owner
			if(item != null) 
			{
				// The new item is attached before the old one is detached; a no-op set of the same
				// item would end with no owner, but OnSet rejects that case because the item
				// already has an owner.
				item.Owner = this;
			}

			item = oldValue as IOwnedCollectionItem;
			if(item != null)
			{
				item.Owner = null;
			}

			// pass to the next owner
			if(_owner != null) 
			{	
				// The owner hears of the change only after both ownership changes.
				_owner.OnSetComplete(this, index, oldValue, newValue);
			}
			base.OnSetComplete(index, oldValue, newValue);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="item">Item to add to the collection.</param>
		/// <returns>The index of the item within the collection.</returns>
		protected int AddInt(object item)
		{
			// check in
			OnInsert(this.Count - 1, item);
			// add
			int index = this.InnerList.Add(item);
			// check out
			OnInsertComplete(index, item);
			// return index
			return index;
		}
		/// <summary>
		/// Inserts an item into the collection.
		/// </summary>
		/// <param name="index">A zero-based index of the collection. Item will be inserted before this index.</param>
		/// <param name="item">The item to insert.</param>
		protected void InsertInt(int index, object item)
		{
			// Goes through CollectionBase.List so all the hooks run.
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		protected void RemoveInt(object item)
		{
			// A linear search by Equals; an item that is not present is ignored.
			int index = IndexOf(item);
			// check
			if(index == -1)
			{
				return;
			}
			// check out
			OnRemove(index, item);

			// remove item
			this.InnerList.RemoveAt(index);

			// check in
			OnRemoveComplete(index, item);
		}

		/// <summary>
		/// Gets an item with the specified index.
		/// </summary>
		/// <param name="index">A zero-based index of the collection.</param>
		/// <returns>An item with the specified index.</returns>
		protected object GetByIndex(int index)
		{
			// Reads bypass the hooks; ArgumentOutOfRangeException on a bad index.
			return this.InnerList[index];
		}

		/// <summary>
		/// Sets an item with the specified index.
		/// </summary>
		/// <param name="index">A zero-based index of the collection.</param>
		/// <param name="value">A new value of the item.</param>
		protected void SetByIndex(int index, object value)
		{
			// Reading the old item first also throws on a bad index before any hook runs.
			object old = this.InnerList[index];
			OnSet(index, old, value);
			// Writes InnerList directly so CollectionBase does not run the hooks a second time.
			this.InnerList[index] = value;
			OnSetComplete(index, old, value);
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <param name="obj">The object to add.</param>
		/// <returns>The index of the added object.</returns>
		internal virtual int AddWhenDeserialize(object obj)
		{
			// Skips every check and leaves the item's owner unset; only the serializer should use
			// this.
			return this.InnerList.Add(obj);
		}
		#endregion

		#region ICollectionOwner

		/// <summary>
		/// For internal use (do not use it).
		/// </summary>
		internal ICollectionOwner OwnerInt
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		#endregion
		#region public methods
		/// <summary>
		/// Copies the state of the OwnedCollection from the specified source <see cref="OwnedCollection"/>.
		/// Items are cloned, so you should implement ICloneable interface on the collection items if you need
		/// to use AssignFrom or Clone method.
		/// </summary>
		/// <param name="source">The <see cref="OwnedCollection"/> that is the source of values to be assigned to this instance.</param>
		public virtual void AssignFrom(OwnedCollection source)
		{
			// Clear detaches the current items and notifies the owner before the clones are added.
			Clear();
			foreach(object o in source.InnerList)
			{
				ICloneable cloneable = o as ICloneable;
				if(cloneable != null)
				{
					AddInt(cloneable.Clone());
				}
				else
				{
					// Throwing mid-loop leaves the items copied so far in place.
					throw new Exception("Item of OwnedCollection does not support ICloneable interface.");
				}
			}
		}

		/// <summary>
		/// Returns the index of a item in the <see cref="OwnedCollection"/>.
		/// </summary>
		/// <param name="obj">The object to locate in the OwnedCollection.</param>
		/// <returns>The index of value if found in the list; otherwise, -1.</returns>
		public int IndexOf(object obj)
		{
			return InnerList.IndexOf(obj);
		}

		/// <summary>
		/// Exchange two items' position in the collection.
		/// </summary>
		/// <param name="item1">The index of first item on the collection.</param>
		/// <param name="item2">The index of second item on the collection.</param>
		public void Exchange(int item1, int item2)
		{
			// change keys in the collection
			object temp = this.InnerList[ item1 ];
			// A swap without hooks; ownership does not change and the Dictionary name cache is
			// unaffected.
			this.InnerList[ item1 ] = this.InnerList[ item2 ];
			this.InnerList[ item2 ] = temp;
		}
		#endregion
		#region public properties
		/// <summary>
		/// Gets the object that contains collection.
		/// </summary>
		[Browsable(false)]
		public ICollectionOwner Owner
		{
			get
			{
				return _owner;
			}
		}
		#endregion
		#region Must be overrided
		protected internal virtual Type GetItemType()
		{
			// Null disables the type check in OnInsert and OnSet.
			return null;
		}
		#endregion
	}
}
