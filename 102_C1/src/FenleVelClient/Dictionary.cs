using System;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using System.Collections;
using System.Xml.Serialization;
using System.Reflection;
using System.Drawing.Design;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Class represents collection of DictionaryItem objects.
	/// See also OwnedCollection, DictionaryItem.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]	
	internal class Dictionary : OwnedCollection
	{
		private class NamesHashTable : Hashtable
		{
			public NamesHashTable(){}
		}

		/// <summary>
		/// Hashtable that is used to store and quickly find DictionaryItem objects by their names.
		/// </summary>
		private NamesHashTable		_namesTable;

		/// <summary>
		/// Initializes a new instance of the <see cref="Dictionary"/> class.
		/// </summary>
		internal Dictionary()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Dictionary"/> class with specified owner.
		/// </summary>
		/// <param name="owner">Owner to use.</param>
		internal Dictionary(ICollectionOwner owner)
			: base(owner)
		{
		}
		#region Overrides
		/// <summary>
		/// Called after clearing the collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			// synchronize local cache with collection
			_namesTable = null;
		}

		/// <summary>
		/// Called after some collection item had been removed.
		/// </summary>
		/// <param name="index">The index at which the value is being removed.</param>
		/// <param name="value">The value that is being removed.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			// The name cache is dropped on Clear and rebuilt lazily, so it may be null here;
			// removing the name lets the same name be used again.
			base.OnRemoveComplete(index, value);
			// synchronize local cache with collection
			if(_namesTable != null && ((DictionaryItem)value).Name != null)
			{
				_namesTable.Remove(((DictionaryItem)value).Name);
			}
		}
		
		/// <summary>
		/// Called after some collection item had been replaced.
		/// </summary>
		/// <param name="index">The index value of the collection that is being set.</param>
		/// <param name="oldValue">The value for the list element being replaced.</param>
		/// <param name="newValue">The replacement value for the list element.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// OnSet has already cached the new item's name, so only the replaced item's name has
			// to leave the cache.
			base.OnSetComplete(index, oldValue, newValue);
			// synchronize local cache with collection
			string oldName = ((DictionaryItem)oldValue).Name;
			if(_namesTable != null && oldName != null && oldValue != newValue && _namesTable[oldName] == oldValue)
			{
				// The entry is removed only while it still points to the replaced item, so an
				// entry taken over by the new item stays.
				_namesTable.Remove(oldName);
			}
		}

		/// <summary>
		/// Called before some collection item is replaced.
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// Runs before the slot changes, so a duplicate name throws and leaves the collection
			// untouched.
			base.OnSet(index, oldValue, newValue);
			DictionaryItem oldItem = (DictionaryItem)oldValue;
			DictionaryItem newItem = (DictionaryItem)newValue;
			// an item that keeps the replaced item's name takes over its cache entry
			if(_namesTable != null && oldItem.Name != null && oldItem.Name == newItem.Name && _namesTable[oldItem.Name] == oldItem)
			{
				_namesTable[oldItem.Name] = newItem;
				return;
			}
			// check
			CheckDictionaryItemName((DictionaryItem)newValue, ((DictionaryItem)newValue).Name);
		}

		/// <summary>
		/// Called before inserting a new item in the collection.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{
			// A duplicate name throws here, before the item is stored; an item with an empty name
			// is accepted but is never cached.
			base.OnInsert(index, value);
			// check
			CheckDictionaryItemName((DictionaryItem)value, ((DictionaryItem)value).Name);
		}

		/// <summary>
		/// Gets type of the DictionaryItem.
		/// </summary>
		/// <returns><see cref="DictionaryItem"/>.</returns>
		protected internal override Type GetItemType()
		{
			return typeof(DictionaryItem);
		}

		#endregion

		#region Private helpers
		/// <summary>
		/// Check name of dictionary item.
		/// </summary>
		/// <param name="di">Dictionary item.</param>
		/// <param name="newName">New name of dictioanry item.</param>
		/// <exception cref="System.Exception">Dictionary item with name already exists in the dictionary.</exception>
		internal void CheckDictionaryItemName(DictionaryItem di, string newName)		{

			// skip empty name
			if(newName == null || newName.Length == 0)
			{
				// An empty name is not cached, so such an item can be reached only by index.
				return;
			}

			if(_namesTable == null)
			{
				// The cache is created on first use, so an empty dictionary allocates no table.
				_namesTable = new NamesHashTable();
			}

			// check name
			if(_namesTable.ContainsKey(newName))
			{
				// The name is checked against every cached entry, including the item itself, so
				// renaming an item to its own name would throw; the Name setter returns before
				// reaching this.
				throw new Exception(string.Format("DictionaryItem with name [{0}] already exists.", newName));
			}
			// drop the previous name of a renamed item
			string oldName = di.Name;
			// On a rename, the item's old entry is removed only if it points to this item, so
			// another item's entry is never dropped.
			if(oldName != null && oldName != newName && _namesTable[oldName] == di)
			{
				_namesTable.Remove(oldName);
			}
			// add to names cache
			_namesTable.Add(newName, di);
		}

		internal bool ContainsItemName(string itemName)
		{
			// check
			if(_namesTable == null)
			{
				// With no cache nothing was ever added with a name, so no name can be present.
				return false;
			}
			return _namesTable.ContainsKey(itemName);
		}

		#endregion

		#region Public members
		/// <summary>
		/// Adds a DictionaryItem to the end of dictionary.
		/// </summary>
		/// <param name="di">DictionaryItem to be added to the end of the dictionary. The value can be null.</param>
		/// <returns>The zero-based index at which the DictionaryItem has been added.</returns>
		public int Add(DictionaryItem di)
		{
			// AddInt runs OnInsert, which rejects duplicate names and owned items before the item
			// is stored.
			return AddInt(di);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the dictionary.
		/// </summary>
		/// <param name="di">The DictionaryItem to remove from the dictionary.</param>
		public void Remove(DictionaryItem di)
		{
			RemoveInt(di);
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of a item with specified name within the dictionary.
		/// </summary>
		/// <param name="name">The name of dictionary item to locate in the dictionary.</param>
		/// <returns>The zero-based index of the first occurrence of value within the dictionary, if found; otherwise, -1.</returns>
		public int IndexOfName(string name)
		{
			// check
			if(name == null || name.Length == 0 || _namesTable == null ||
				_namesTable.Count == 0)
			{
				// Checks the same conditions as the name indexer so a missing name never reaches
				// the table.
				return -1;
			}

			// An unknown name yields null, and IndexOf(null) returns -1 because the dictionary
			// holds no null items.
			DictionaryItem di = (DictionaryItem)_namesTable[name];

			// return index of di
			return IndexOf(di);
		}

		/// <summary>
		/// Gets the <see cref="DictionaryItem"/> with specified name.
		/// Readonly.
		/// </summary>
		/// <value>The dictionary item with specified name.</value>
		public DictionaryItem this[string index]
		{
			get
			{
				// A Hashtable lookup with a null key throws, so null and empty names are answered
				// here as "not found".
				if(index == null || index.Length == 0 || _namesTable == null)
				{
					return null;
				}

				// Use local hashtable
				return (DictionaryItem)_namesTable[index];
			}
		}

		/// <summary>
		/// Gets or sets the DictionaryItem at the specified index.
		/// </summary>
		/// <value>The DictionaryItem at the specified index.</value>
		public DictionaryItem this[int index]
		{
			get
			{
				return (DictionaryItem)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}

		/// <summary>
		/// Null when the dictionary's owner is anything other than a C1PrintDocument, or when it
		/// has no owner.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				return Owner as C1PrintDocument;
			}
		}
		#endregion
	}
}
