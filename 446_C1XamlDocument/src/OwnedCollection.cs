namespace C1.Xaml.Document
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// Provides a base class with <see cref="Owner"/> property for a list of objects that
	/// may be accessed by index.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OwnedCollectionBase<TItem> : System.Collections.ObjectModel.Collection<TItem>, IOwnedObject
	{
		private object _owner;

		/// <summary>
		/// Raises when <see cref="Owner"/> is assigned.
		/// </summary>
		/// <param name="value">New owner.</param>
		protected virtual void SetOwner(object value)
		{
			_owner = value;
		}

		/// <summary>
		/// Gets or sets the owner of the collection.
		/// </summary>
		public object Owner
		{
			get { return _owner; }
			internal set
			{
				if (_owner == value)
					return;
				SetOwner(value);
			}
		}

		object IOwnedObject.Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
	}

	/// <summary>
	/// Represents a collection of items with requirements that item must support <see cref="ICloneableObject"/>
	/// interface and define <see cref="IOwnedObject.Owner"/> property to show item's owner.
	/// </summary>
	/// <typeparam name="TItem">Type of items.</typeparam>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OwnedCollection<TItem> : OwnedCollectionBase<TItem>, ICloneableObject
		where TItem : IOwnedObject, ICloneableObject
	{
		protected override void ClearItems()
		{
			// Owners are detached before the items are removed, so each cleared item can be
			// inserted into another collection afterwards.
			foreach (var item in this)
				if (item != null)
					item.Owner = null;
			base.ClearItems();
		}

		protected override void InsertItem(int index, TItem item)
		{
			// An item may belong to only one collection at a time. Null items are allowed and get
			// no owner.
			if ((item != null) && (item.Owner != null))
				throw new Exception(Strings.OwnedCollection.Errors.ItemAlreadyHasOwner);
			base.InsertItem(index, item);
			if (item != null)
				item.Owner = this;
		}

		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			if (item != null)
				item.Owner = null;
		}

		protected override void SetItem(int index, TItem item)
		{
			if ((item != null) && (item.Owner != null))
				throw new Exception(Strings.OwnedCollection.Errors.ItemAlreadyHasOwner);
			// The new item's ownership is checked before the old item is detached, so assigning an
			// item to its own slot throws.
			var oldItem = this[index];
			base.SetItem(index, item);
			if (item != null)
				item.Owner = this;
			if (oldItem != null)
				oldItem.Owner = null;
		}

		public virtual OwnedCollection<TItem> CreateSame()
		{
			return new OwnedCollection<TItem>();
		}
		public virtual void AssignFrom(OwnedCollection<TItem> source)
		{
			// Items are deep-copied through CreateSame and AssignFrom, so the source items keep
			// their owner.
			Clear();
			foreach (var item in source)
			{
				var dest = (TItem)item.CreateSame();
				dest.AssignFrom(item);
				Add(dest);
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

	/// <summary>
	/// Extends base <see cref="OwnedCollection{TItem}"/> to support quick item search by its
	/// name.
	/// </summary>
	/// <typeparam name="TItem">Type of items.</typeparam>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NamedCollection<TItem> : OwnedCollection<TItem>, INamedObjectOwner
		where TItem : INamedObject, IOwnedObject, ICloneableObject
	{
		private Dictionary<string, TItem> _namesTable;

		/// <summary>
		/// Dropping the table after the base clear means it is rebuilt lazily on the next name
		/// check.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			_namesTable = null;
		}

		protected override void InsertItem(int index, TItem item)
		{
			if ((item != null) && (item.Owner != null))
				throw new Exception(Strings.OwnedCollection.Errors.ItemAlreadyHasOwner);
			// The name is registered before insertion, so a duplicate name throws and leaves the
			// collection unchanged. A null item throws here.
			CheckName(item, null, item.Name);
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			if ((_namesTable != null) && (item.Name != null))
				_namesTable.Remove(item.Name);
		}

		protected override void SetItem(int index, TItem item)
		{
			if ((item != null) && (item.Owner != null))
				throw new Exception(Strings.OwnedCollection.Errors.ItemAlreadyHasOwner);
			// The new name is registered before the old item's name is removed, so reusing the
			// replaced item's name throws.
			CheckName(item, null, item.Name);
			var oldItem = this[index];
			base.SetItem(index, item);
			if ((_namesTable != null) && (oldItem.Name != null))
				_namesTable.Remove(oldItem.Name);
		}

		/// <summary>
		/// Checks an item name.
		/// </summary>
		/// <param name="item">Item to check.</param>
		/// <param name="oldName">Old name of the item.</param>
		/// <param name="newName">New name of the item.</param>
		/// <exception cref="Exception">When item with specified name already exists.</exception>
		public virtual void CheckName(INamedObject item, string oldName, string newName)
		{
			// Empty names are not indexed, so such items cannot be found by name and may repeat.
			if (string.IsNullOrEmpty(newName))
			{
				if ((oldName != null) && (_namesTable != null))
					_namesTable.Remove(oldName);
				return;
			}
			if (_namesTable == null)
				_namesTable = new Dictionary<string, TItem>();
			if (_namesTable.ContainsKey(newName))
				throw new Exception(string.Format(Strings.NamedCollection.Errors.NameAlreadyExists, newName));
			// The new name is added before the old one is removed, so renaming to the same name
			// throws as a duplicate.
			_namesTable.Add(newName, (TItem)item);
			if (oldName != null)
				_namesTable.Remove(oldName);
		}

		/// <summary>
		/// Gets the zero-based index in the collection of the object with specified name.
		/// </summary>
		/// <param name="name">Name of the item to get.</param>
		/// <returns>Zero-based index of the item.</returns>
		public int IndexOfName(string name)
		{
			TItem item;
			if ((name == null) || (name.Length == 0) ||
				(_namesTable == null) || (_namesTable.Count == 0) ||
				(!_namesTable.TryGetValue(name, out item)))
				return -1;
			return IndexOf(item);
		}

		/// <summary>
		/// Finds an item with by its name.
		/// Returns the first found object of the TItem type with Name property that is equal
		/// to searched value in <paramref name="name"/> parameter.
		/// </summary>
		/// <param name="name">Name of the item to get.</param>
		/// <returns>Found object or null.</returns>
		public TItem FindByName(string name)
		{
			TItem item;
			if ((name == null) || (name.Length == 0) ||
				(_namesTable == null) || (_namesTable.Count == 0) ||
				(!_namesTable.TryGetValue(name, out item)))
				return default(TItem);
			return item;
		}

		public override void AssignFrom(OwnedCollection<TItem> source)
		{
			if (_namesTable != null)
				_namesTable.Clear();
			Clear();
			foreach (var item in source)
			{
				var dest = (TItem)item.CreateSame();
				dest.AssignFrom(item);
				// Name is set after AssignFrom so the copy carries the source name. Add then
				// indexes it, which is why the table is cleared first.
				dest.Name = item.Name;
				Add(dest);
			}
		}

		/// <summary>
		/// Gets a object by its name.
		/// Returns the first found object of the TItem type with Name property that is equal
		/// to searched value in <paramref name="name"/> parameter.
		/// </summary>
		/// <param name="name">Name of the object to get.</param>
		/// <returns>Found object or null.</returns>
		public TItem this[string name]
		{
			get { return FindByName(name); }
		}
	}

	/// <summary>
	/// Represents a dictionary with the document variables.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Dictionary : NamedCollection<DictionaryItem>
	{
		/// <summary>
		/// Gets a unique name beginning with the prefix passed as the parameter.
		/// </summary>
		/// <param name="prefix">Prefix</param>
		/// <returns>Unique name</returns>
		public string GetUniqueName(string prefix)
		{
			// Returns the prefix unchanged when it is free; otherwise numbers from 1 upward. For
			// example, "Var" taken and "Var1" free gives "Var1".
			if (FindByName(prefix) == null)
				return prefix;

			var startNo = 1;
			string result;
			do
			{
				result = prefix + startNo.ToString();
				startNo++;
			} while (FindByName(result) != null);

			return result;
		}

		/// <summary>
		/// Gets or sets an owner document.
		/// </summary>
		public BeldaTor Document
		{
			get { return (BeldaTor)Owner; }
			set { Owner = value; }
		}
	}
}
