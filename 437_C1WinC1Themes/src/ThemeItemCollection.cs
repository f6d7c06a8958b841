// Written for this build from its callers (ThemeItem, C1Theme, the property and style classes, the
// serializer): the children of a theme item. Items are found by name or by a path of names separated by
// backslashes ("WinForms\Buttons\Button\BackColor"), relative to the collection. Serialized, the collection
// writes each item as an element named after its type with the item's name in its Name attribute; read, an
// item whose name is already present (one its owner creates in its constructor) is read in place, others are
// created from the type the element names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Represents the collection of child theme items of a <see cref="ThemeItem"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeItemCollection : IEnumerable<ThemeItem>, ISerializable
	{
		const char PathSeparator = '\\';

		readonly ThemeItem m_Owner;
		readonly List<ThemeItem> m_Items = new List<ThemeItem>();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Theme item owning the collection.</param>
		public ThemeItemCollection(ThemeItem owner)
		{
			m_Owner = owner;
		}

		/// <summary>
		/// Gets the theme item owning the collection.
		/// </summary>
		public ThemeItem Owner
		{
			get { return m_Owner; }
		}

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count
		{
			get { return m_Items.Count; }
		}

		/// <summary>
		/// Gets the item at the specified index.
		/// </summary>
		public ThemeItem this[int index]
		{
			get { return m_Items[index]; }
		}

		/// <summary>
		/// Gets the item with the specified name; null if there is none.
		/// </summary>
		public ThemeItem this[string name]
		{
			get
			{
				foreach (ThemeItem ti in m_Items)
				{
					if (ti.Name == name)
					{
						return ti;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the path the names of the items start with: the owner's full name and a separator; empty for
		/// the top item of a tree.
		/// </summary>
		public string Path
		{
			get
			{
				if (m_Owner == null || m_Owner.Parent == null)
				{
					return string.Empty;
				}
				return m_Owner.FullName + PathSeparator;
			}
		}

		/// <summary>
		/// Returns the index of the item; -1 if it is not in the collection.
		/// </summary>
		public int IndexOf(ThemeItem item)
		{
			return m_Items.IndexOf(item);
		}

		/// <summary>
		/// Returns the item at the specified path relative to this collection; null if there is none.
		/// </summary>
		public ThemeItem GetItemByPath(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			ThemeItemCollection items = this;
			ThemeItem ti = null;
			foreach (string name in path.Split(PathSeparator))
			{
				if (name.Length == 0)
				{
					continue;
				}
				if (items == null)
				{
					return null;
				}
				ti = items[name];
				if (ti == null)
				{
					return null;
				}
				items = ti.HasChildren ? ti.Children : null;
			}
			return ti;
		}

		/// <summary>
		/// Adds an item (internal use: checks no attributes).
		/// </summary>
		public void AddInt(ThemeItem item)
		{
			if (item.Name != null && this[item.Name] != null)
			{
				throw new Exception(string.Format(Strings.ItemAlreadyExists, item.Name, Path));
			}
			item.Owner = this;
			m_Items.Add(item);
		}

		/// <summary>
		/// Removes all items (internal use: checks no attributes).
		/// </summary>
		public void ClearInt()
		{
			foreach (ThemeItem ti in m_Items)
			{
				ti.Owner = null;
			}
			m_Items.Clear();
		}

		/// <summary>
		/// Checks that no other item has the new name of an item.
		/// </summary>
		internal void ChangeChildName(ThemeItem item, string newName)
		{
			ThemeItem other = this[newName];
			if (other != null && other != item)
			{
				throw new Exception(string.Format(Strings.ItemAlreadyExists, newName, Path));
			}
		}

		#region IEnumerable
		/// <summary>
		/// Returns an enumerator of the items.
		/// </summary>
		public IEnumerator<ThemeItem> GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}
		#endregion

		#region ISerializable
		void ISerializable.Reset()
		{
			// children an item creates itself stay and are reset; others are read again
			if (m_Owner != null && (m_Owner.Attrs & ThemeItemAttrs.InitChildren) == ThemeItemAttrs.InitChildren)
			{
				foreach (ThemeItem ti in m_Items)
				{
					((ISerializable)ti).Reset();
				}
				return;
			}
			ClearInt();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			if (type == null || !typeof(ThemeItem).IsAssignableFrom(type))
			{
				// not an item: left to the serializer to skip
				return;
			}
			ThemeItem ti = objectName == null ? null : this[objectName];
			if (ti != null && ti.GetType() == type)
			{
				serializer.ReadObject(ti);
				return;
			}
			ti = (ThemeItem)serializer.ReadObject(type);
			if (ti.Name != null && this[ti.Name] != null)
			{
				throw new SerializerException(string.Format(Strings.ItemAlreadyExists, ti.Name, Path), serializer.Reader);
			}
			AddInt(ti);
		}

		void ISerializable.Write(Serializer serializer)
		{
			foreach (ThemeItem ti in m_Items)
			{
				serializer.WriteObjectProp(null, ti, false);
			}
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}
		#endregion
	}
}
