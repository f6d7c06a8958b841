using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Base class for objects that have names associated with themselves.
	/// </summary>
	/// <remarks>
	/// Objects of such type can be added into a NamedCollection
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class NamedObject : OwnedObject, INamedObject, ICloneableObject
	{
		/// <summary>
		/// Uniqueness is enforced by the owning collection through INamedObjectOwner, not by this
		/// class.
		/// </summary>
		private string _name;

		#region Framework overrides

		/// <summary>
		/// Sets the name of this object
		/// </summary>
        protected virtual void SetName(string value)
        {
            // Only an owner that is an INamedObjectOwner validates names. An unowned object can
            // take any name.
            INamedObjectOwner owner = Owner as INamedObjectOwner;
            if(owner != null)
            {
                // CheckName throws on a duplicate before _name changes, so a failed rename keeps
                // the old name.
                owner.CheckName(this, _name, value);
            }
            _name = value;
		}
		#endregion

        #region Methods
        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        public NamedObject Clone()
        {
            // Whether the copy gets Name depends on the derived AssignFrom. The copy itself has no
            // owner.
            NamedObject item = (NamedObject)CreateSame();
            item.AssignFrom(this);
            return item;
        }
        #endregion

        #region Properties
		/// <summary>
		/// The name of this object
		/// </summary>
		/// <remarks>
		/// Name should be unique across objects inside a NamedCollection
        /// </remarks>
		[DefaultValue(null)]
		public string Name
		{
			get { return _name; }
			set
			{
				// Without this guard, setting the current name again would reach CheckName, find
				// the object's own entry, and throw.
				if(_name == value)
				{
					return;
				}
				SetName(value);
			}
		}
		#endregion
    }

    /// <summary>
	/// Base class for collection that have an owner.
	/// This class is not intended to be used.
    /// </summary>
	/// <typeparam name="TItem">The type of elements in the collection.</typeparam>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NamedCollection<TItem> : OwnedCollection<TItem>,
    	INamedObjectOwner where TItem : INamedObject, IOwnedObject, ICloneableObject
    {
		#region fields

		/// <summary>
		/// Maps each non-empty name to its item. It is created lazily and is null after a clear.
		/// </summary>
		Dictionary<string, TItem> _namesTable;

		#endregion

		#region overrides

        /// <summary>
        /// Clears all the contents of the collection.
        /// </summary>
        protected override void ClearItems()
        {
        	// Base clears ownership first. The table is then dropped and rebuilt on the next
        	// CheckName.
        	base.ClearItems();
        	_namesTable = null;
        }

        /// <summary>
        /// Inserts a new item into the specified location in the collection.
        /// </summary>
        /// <param name="index">The index location of the new item.</param>
        /// <param name="item">The new item.</param>
        protected override void InsertItem(int index, TItem item)
        {
            if(item != null && item.Owner != null)
            {
                throw new Exception(Strings.ItemAlreadyHasOwner);
            }
            // The name is registered before insertion because base InsertItem sets the owner. Null
            // or empty names are not tracked.
            CheckName(item, null, item.Name);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Removes the item at the specified index location.
        /// </summary>
        /// <param name="index">The index location of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            TItem item = this[index];
            // Entries are removed by the item's current name after the base removal has released
            // ownership.
            base.RemoveItem(index);
            if(_namesTable != null && item.Name != null)
            {
            	_namesTable.Remove(item.Name);
            }
        }

        /// <summary>
        /// Replaces the item at the specifided index location with a new item.
        /// </summary>
        /// <param name="index">The index location of the existing item.</param>
        /// <param name="item">The new item.</param>
        protected override void SetItem(int index, TItem item)
        {
            if(item != null && item.Owner != null){
                throw new Exception(Strings.ItemAlreadyHasOwner);
            }
            // The new name is checked while the old item's name is still registered. Replacing an
            // item named "A" with another item named "A" therefore throws.
            CheckName(item, null, item.Name);
            TItem item0 = this[index];
            base.SetItem(index, item);
            if(_namesTable != null && item0.Name != null)
            {
	            // The old item's name is dropped only after the replacement succeeds.
	            _namesTable.Remove(item0.Name);
            }
        }
        #endregion

        #region methods
		/// <summary>
		/// Checks whether object with such name exists in the collection.
		/// If some item has been renamed should update table of names of the owner.
		/// </summary>
		/// <param name="oldName">Old name of the object</param>
		/// <param name="newName">New name of the object</param>
		/// <exception cref="System.ArgumentException">
		/// if object with specified name already exist in the collection
		/// </exception>
		public virtual void CheckName(INamedObject item, string oldName, string newName)
        {
            // Null and empty names are never stored, so any number of items may be unnamed.
            if(string.IsNullOrEmpty(newName))
            {
                if(oldName != null && _namesTable != null)
                {
                    _namesTable.Remove(oldName);
                }
                return;
            }
            if(_namesTable == null)
            {
                _namesTable = new Dictionary<string, TItem>();
            }
            // Lookup uses the dictionary's default string comparer, so "A" and "a" count as
            // different names.
            if(_namesTable.ContainsKey(newName)){
                throw new Exception(string.Format(Strings.NameAlreadyExists, GetType().Name, newName));
            }
            // The new name is added before the old one is removed. If the add throws, the old
            // entry stays in place.
            _namesTable.Add(newName, (TItem)item);
            if(oldName != null)
            {
                _namesTable.Remove(oldName);
            }
        }

		/// <summary>
		/// Returns index of the item in the collection for the given item name.
		/// </summary>
		/// <param name="name">Name of the item.</param>
		public int IndexOfName(string name)
        {
            // Null, empty or unknown names give -1.
            if(name == null || name.Length == 0 || _namesTable == null || _namesTable.Count == 0)
            {
                return -1;
            }
            TItem item;
            if(_namesTable.TryGetValue(name, out item))
            {
                // The name lookup is by hash, but IndexOf then scans the list linearly.
                return IndexOf(item);
            }
            return -1;
        }

		/// <summary>
		/// Returns item in the collection for the given item name.
		/// </summary>
		/// <param name="name">Name of the item.</param>
        public TItem FindByName(string name)
        {
            // Null, empty or unknown names give default(TItem), which is null for reference types.
            if(name == null || name.Length == 0 || _namesTable == null || _namesTable.Count == 0)
            {
                return default(TItem);
            }
            TItem item;
            if(_namesTable.TryGetValue(name, out item))
            {
                return item;
            }
            return default(TItem);
		}

		/// <summary>
		/// Sets items of this collection to items of another collection.
		/// </summary>
		/// <param name="source">A collection that should be copied.</param>
		public override void AssignFrom(OwnedCollection<TItem> source)
		{
			if(_namesTable != null)
			{
				_namesTable.Clear();
			}
			Clear();
			foreach(TItem itemSource in source)
			{
				TItem itemDest = (TItem)itemSource.CreateSame();
				itemDest.AssignFrom(itemSource);
				// Name is set before Add, while the copy has no owner, so no check happens here.
				// Add then validates it against this collection's table.
				itemDest.Name = itemSource.Name;
				Add(itemDest);
			}
		}

		#endregion
		
		#region properties
		/// <summary>
		/// Get item from the collection by item name.
		/// </summary>
		public TItem this[string name]
		{
			get{ return FindByName(name);}
		}
		#endregion
	}
}
