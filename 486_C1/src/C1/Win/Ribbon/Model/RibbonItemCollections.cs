// Written from its callers (compiled by 486_C1 and, under C1RIBBON, by the older ribbon 111_C1WinC1Ribbon, where
// RibbonItemCollection is 393's): the ribbon's item collections stood in no part. An item added to a collection
// takes the collection's owner as its own, and an item taken out of one leaves the quick access toolbar too
// (unless the toolbar is held, as the collection editors do while they rebuild a list). The toolbar's lists
// hold copies of the items they show (a group shows as a group button). Each change lays the control out again.
using System;
#if !C1RIBBON
using C1.Win.Ribbon.Design;
#endif
using System.Collections;
using System.ComponentModel;
using System.Xml;

#if C1RIBBON
namespace C1.Win.C1Ribbon
#else
namespace C1.Win.Ribbon
#endif
{
	/// <summary>The base of the ribbon's item lists.</summary>
	[ListBindable(false)]
	public abstract class RibbonItemCollectionBase : CollectionBase
	{
		private readonly IRibbonItem _owner;
		private readonly ItemListType _listType;

		internal RibbonItemCollectionBase(IRibbonItem owner, ItemListType listType)
		{
			_owner = owner;
			_listType = listType;
		}

		/// <summary>The item or control that holds the list.</summary>
		internal IRibbonItem Owner
		{
			get { return _owner; }
		}

		/// <summary>Which of its owner's lists this is.</summary>
		internal ItemListType ListType
		{
			get { return _listType; }
		}

		/// <summary>False for lists that only refer to items that another list holds.</summary>
		internal virtual bool OwnsItems
		{
			get { return true; }
		}

		/// <summary>While true, items taken out of the list stay on the quick access toolbar.</summary>
		internal bool HoldQatItems { get; set; }

		/// <summary>The list's items, as they stand.</summary>
		internal ArrayList GetInnerList()
		{
			return new ArrayList(InnerList);
		}

		internal void InnerListCopyTo(RibbonItem[] array)
		{
			InnerList.CopyTo(array);
		}

		/// <summary>The kinds of command item the collection editors offer.</summary>
		internal static readonly Type[] CommandItemTypes = new Type[]
		{
			typeof(RibbonButton), typeof(RibbonToggleButton), typeof(RibbonSplitButton), typeof(RibbonMenu),
			typeof(RibbonCheckBox), typeof(RibbonRadioButton), typeof(RibbonComboBox), typeof(RibbonTextBox),
			typeof(RibbonLabel), typeof(RibbonGallery), typeof(RibbonToggleGroup), typeof(RibbonToolBar),
			typeof(RibbonSeparator), typeof(RibbonTrackBar), typeof(RibbonProgressBar), typeof(RibbonControlHost)
		};

		/// <summary>The ribbon the list's owner stands on, or null.</summary>
		internal C1Ribbon OwnerRibbon
		{
			get
			{
				IRibbonItem o = _owner;
				while (o != null && !(o is C1Ribbon))
					o = o.Owner;
				return o as C1Ribbon;
			}
		}

		/// <summary>Takes the copies of an item (and of the items it holds) off the ribbon's quick access toolbar.</summary>
		internal void RemoveItemFromQat(RibbonItem item)
		{
			C1Ribbon ribbon = OwnerRibbon;
			if (ribbon != null)
				ribbon.Qat.RemoveCopiesOf(item);
		}

		/// <summary>The type of item the list takes.</summary>
		internal virtual Type ItemType
		{
			get { return typeof(RibbonItem); }
		}

		/// <summary>Gets the item at the given index.</summary>
		public RibbonItem this[int index]
		{
			get { return (RibbonItem)InnerList[index]; }
		}

		/// <summary>Adds an item and returns its index.</summary>
		public int Add(RibbonItem item)
		{
			return List.Add(item);
		}

		/// <summary>Adds items in order.</summary>
		public void AddRange(RibbonItem[] items)
		{
			foreach (RibbonItem item in items)
				List.Add(item);
		}

		/// <summary>Inserts an item at the given index.</summary>
		public void Insert(int index, RibbonItem item)
		{
			List.Insert(index, item);
		}

		/// <summary>Removes an item.</summary>
		public void Remove(RibbonItem item)
		{
			List.Remove(item);
		}

		/// <summary>True if the list holds the item (or, on the quick access toolbar, a copy of it).</summary>
		public bool Contains(RibbonItem item)
		{
			return FindIndex(item) >= 0;
		}

		/// <summary>The index of the item (or, on the quick access toolbar, of its copy), or -1.</summary>
		public int IndexOf(RibbonItem item)
		{
			return FindIndex(item);
		}

		internal virtual int FindIndex(RibbonItem item)
		{
			return InnerList.IndexOf(item);
		}

		internal bool InnerListContains(RibbonItem item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>The first item of the given name, or null.</summary>
		public RibbonItem GetItemByName(string name)
		{
			foreach (RibbonItem item in InnerList)
				if (item.Name == name)
					return item;
			return null;
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!ItemType.IsInstanceOfType(value))
				throw new ArgumentException(string.Format("This collection takes {0} items.", ItemType.Name), "value");
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			if (InnerList.Contains(value))
				throw new ArgumentException("The item is already in this collection.", "value");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			RibbonItem item = (RibbonItem)value;
			if (OwnsItems)
			{
				// An item stands in one list: it leaves the one that held it.
				RibbonItemContainer old = item._owner as RibbonItemContainer;
				if (old != null && old != _owner && old.Items.Contains(item))
					old.Items.Remove(item);
				item._owner = _owner;
			}
			Changed();
		}

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			if (OwnsItems && !HoldQatItems && !(this is RibbonQatItemCollection))
				RemoveItemFromQat((RibbonItem)value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			RibbonItem item = (RibbonItem)value;
			if (OwnsItems && item._owner == _owner)
				item._owner = null;
			Changed();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnRemoveComplete(index, oldValue);
			OnInsertComplete(index, newValue);
		}

		protected override void OnClear()
		{
			if (OwnsItems)
				foreach (RibbonItem item in InnerList)
					if (item._owner == _owner)
						item._owner = null;
		}

		protected override void OnClearComplete()
		{
			Changed();
		}

		private void Changed()
		{
			RibbonItem owner = _owner as RibbonItem;
			if (owner != null)
				owner.Refresh(true);
			else
			{
				IRibbonControl rc = _owner as IRibbonControl;
				if (rc != null && !rc.Initializing)
					rc.UpdateState(true, true);
			}
		}

		/// <summary>Makes the item that an XML element describes and loads it; null for unknown elements.</summary>
		internal static RibbonItem CreateItem(XmlNode node, ISupportDeserialization rc)
		{
			if (node.NodeType != XmlNodeType.Element)
				return null;
			RibbonItem item;
			switch (node.Name)
			{
				case "tab": item = new RibbonTab(); break;
				case "group": item = new RibbonGroup(); break;
				case "contextualTabGroup": item = new RibbonContextualTabGroup(); break;
				case "button": item = new RibbonButton(); break;
				case "toggleButton": item = new RibbonToggleButton(); break;
				case "splitButton": item = new RibbonSplitButton(); break;
				case "menu": item = new RibbonMenu(); break;
				case "separator": item = new RibbonSeparator(); break;
				case "label": item = new RibbonLabel(); break;
				case "checkBox": item = new RibbonCheckBox(); break;
				case "comboBox": item = new RibbonComboBox(); break;
				case "textBox": item = new RibbonTextBox(); break;
				case "gallery": item = new RibbonGallery(); break;
				case "galleryItem": item = new RibbonGalleryItem(); break;
				case "toggleGroup": item = new RibbonToggleGroup(); break;
				case "toolBar": item = new RibbonToolBar(); break;
#if !C1RIBBON
				case "configToolBar": item = new RibbonConfigToolBar(); break;
#endif
				case "trackBar": item = new RibbonTrackBar(); break;
				case "radioButton": item = new RibbonRadioButton(); break;
				case "progressBar": item = new RibbonProgressBar(); break;
				default: return null;
			}
			item.Load(node, rc);
			return item;
		}
	}

#if !C1RIBBON
	/// <summary>A list of ribbon items of any kind.</summary>
	[Editor(typeof(C1.Win.Ribbon.Design.RibbonItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class RibbonItemCollection : RibbonItemCollectionBase
	{
		internal RibbonItemCollection(IRibbonItem owner, ItemListType listType) : base(owner, listType)
		{
		}

		/// <summary>Gets the item of the given name; an unknown name throws.</summary>
		public RibbonItem this[string name]
		{
			get
			{
				RibbonItem item = GetItemByName(name);
				if (item == null)
					throw new ArgumentOutOfRangeException("name", string.Format("No item named '{0}'.", name));
				return item;
			}
		}

		/// <summary>Adds a button with the given text and returns it.</summary>
		public RibbonItem Add(string text)
		{
			RibbonButton button = new RibbonButton(text);
			List.Add(button);
			return button;
		}
	}
#endif

	/// <summary>The ribbon's tabs.</summary>
	public class RibbonTabCollection : RibbonItemCollectionBase
	{
		internal RibbonTabCollection(IRibbonItem owner) : base(owner, ItemListType.Items)
		{
		}

		/// <summary>The ribbon the tabs stand on, or null.</summary>
		internal C1Ribbon Ribbon
		{
			get { return OwnerRibbon; }
		}

		internal override Type ItemType
		{
			get { return typeof(RibbonTab); }
		}

		/// <summary>Gets the tab at the given index.</summary>
		public new RibbonTab this[int index]
		{
			get { return (RibbonTab)InnerList[index]; }
		}

		/// <summary>Adds a tab with the given text and returns it.</summary>
		public RibbonTab Add(string text)
		{
			RibbonTab tab = new RibbonTab(text);
			List.Add(tab);
			return tab;
		}
	}

	/// <summary>A tab's groups.</summary>
#if !C1RIBBON
	[Editor(typeof(C1.Win.Ribbon.Design.RibbonGroupCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
	public class RibbonGroupCollection : RibbonItemCollectionBase
	{
		internal RibbonGroupCollection(IRibbonItem owner) : base(owner, ItemListType.Items)
		{
		}

		/// <summary>The tab that holds the groups.</summary>
		internal RibbonTab Tab
		{
			get { return (RibbonTab)Owner; }
		}

		/// <summary>Takes a group's button and its items' copies off the ribbon's quick access toolbar.</summary>
		internal void RemoveGroupFromQat(RibbonGroup group)
		{
			RemoveItemFromQat(group);
		}

		internal override Type ItemType
		{
			get { return typeof(RibbonGroup); }
		}

		/// <summary>Gets the group at the given index.</summary>
		public new RibbonGroup this[int index]
		{
			get { return (RibbonGroup)InnerList[index]; }
		}

		/// <summary>Adds a group with the given text and returns it.</summary>
		public RibbonGroup Add(string text)
		{
			RibbonGroup group = new RibbonGroup(text);
			List.Add(group);
			return group;
		}
	}

	/// <summary>The ribbon's contextual tab groups.</summary>
	public class RibbonContextualTabGroupCollection : RibbonItemCollectionBase
	{
		internal RibbonContextualTabGroupCollection(IRibbonItem owner) : base(owner, ItemListType.Items)
		{
		}

		/// <summary>The ribbon the tab groups stand on, or null.</summary>
		internal C1Ribbon Ribbon
		{
			get { return OwnerRibbon; }
		}

		internal override Type ItemType
		{
			get { return typeof(RibbonContextualTabGroup); }
		}

		/// <summary>Gets the contextual tab group at the given index.</summary>
		public new RibbonContextualTabGroup this[int index]
		{
			get { return (RibbonContextualTabGroup)InnerList[index]; }
		}
	}

	/// <summary>
	/// The quick access toolbar's lists. An item of the ribbon added here is shown by a copy of it (a group by a
	/// group button); the list finds the copy under the item it stands for.
	/// </summary>
	public class RibbonQatItemCollection : RibbonItemCollectionBase
	{
		internal RibbonQatItemCollection(IRibbonItem owner, ItemListType listType) : base(owner, listType)
		{
		}

		/// <summary>Adds an item: one that stands elsewhere is added as a copy, a group as its group button.</summary>
		public new int Add(RibbonItem item)
		{
			return List.Add(ToEntry(item));
		}

		/// <summary>The entry the toolbar shows for an item.</summary>
		private RibbonItem ToEntry(RibbonItem item)
		{
			RibbonGroup group = item as RibbonGroup;
			if (group != null)
				return new RibbonQatGroupButton(group._original as RibbonGroup ?? group);
			if (item._original == null && item._owner != null && item._owner != Owner)
				return item.Clone();
			return item;
		}

		/// <summary>The index of the entry that is the item or stands for it, or -1.</summary>
		internal override int FindIndex(RibbonItem item)
		{
			for (int i = 0; i < InnerList.Count; i++)
				if (StandsFor((RibbonItem)InnerList[i], item))
					return i;
			return -1;
		}

		internal static bool StandsFor(RibbonItem entry, RibbonItem item)
		{
			RibbonQatGroupButton button = entry as RibbonQatGroupButton;
			return entry == item || (entry._original != null && entry._original == item)
				|| (button != null && button.InnerGroup == item);
		}

		/// <summary>Empties the list, disposing the copies it held.</summary>
		internal void ClearAndDisposeItemsDirect()
		{
			RibbonItem[] entries = new RibbonItem[Count];
			InnerListCopyTo(entries);
			Clear();
			foreach (RibbonItem entry in entries)
				if (entry._original != null || entry is RibbonQatGroupButton)
					entry.Dispose();
		}
	}
}
