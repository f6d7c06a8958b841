// Written from its callers (compiled by 486_C1 and, under C1RIBBON, by the older ribbon 111_C1WinC1Ribbon, with the
// older names its designers call): the ribbon's item model (RibbonItem, the owner and deserialization interfaces, the
// item list kinds) stood in no part. Members are those the ribbon's files call; the behaviour is the ribbon's own:
// each item knows its owner, raises Click, has a view element and saves itself to and loads itself from XML.
using System;
#if !C1RIBBON
using C1.Win.Ribbon.Design;
#endif
using System.ComponentModel;
using System.Xml;
using C1.Framework;

#if C1RIBBON
namespace C1.Win.C1Ribbon
#else
namespace C1.Win.Ribbon
#endif
{
	/// <summary>The item lists that an item can hold.</summary>
	internal enum ItemListType
	{
		Items,
		RightPaneItems,
		ExtraItems
	}
#if C1RIBBON

	/// <summary>The item lists as the older designers name them.</summary>
	internal enum ElementKind
	{
		Items,
		MenuItems,
		OwnerEdit
	}
#endif

	/// <summary>The kind of an item, as its XML element and the designers know it.</summary>
	internal enum RibbonItemTypeCode
	{
		Unknown,
		Tab,
		Group,
		ContextualTabGroup,
		Button,
		ToggleButton,
		SplitButton,
		Menu,
		Separator,
		Label,
		CheckBox,
		ComboBox,
		TextBox,
		Gallery,
		ToggleGroup,
		ToolBar,
#if !C1RIBBON
		ConfigToolBar,
#endif
		TopToolBar,
		BottomToolBar,
		Qat,
		ApplicationMenu,
		ControlHost,
		TrackBar,
		RadioButton,
		ProgressBar
	}

	/// <summary>What an item needs from the control that loads it: the items loaded so far, by name.</summary>
	internal interface ISupportDeserialization
	{
		/// <summary>Notes an item read from XML so that later references to its name find it.</summary>
		void RegisterItem(RibbonItem item);

		/// <summary>The item read under the given name, or null.</summary>
		RibbonItem FindItem(string name);
	}

	/// <summary>A node of the ribbon's item tree.</summary>
	internal interface IRibbonItem
	{
		/// <summary>The item or control that holds this one.</summary>
		IRibbonItem Owner { get; }

		/// <summary>The list of the given kind, or null if the item has none.</summary>
		RibbonItemCollectionBase GetItems(ItemListType listType);

		/// <summary>The item's view element.</summary>
		XRibbonElement XRibbonElement { get; }

		/// <summary>The caption of the collection editor for one of the item's lists.</summary>
		string GetEditorCaption(ItemListType listType);

		/// <summary>The kinds of item the collection editor offers for one of the item's lists.</summary>
		Type[] GetEditorNewItemTypes(ItemListType listType);
#if !C1RIBBON

		/// <summary>The item's name.</summary>
		string Name { get; }

		/// <summary>The item's text as its label shows it.</summary>
		string TextLabel { get; }

		/// <summary>The ribbon or status bar of the item.</summary>
		IRibbonControl RibbonControl { get; }

		/// <summary>The design container of the item, or null.</summary>
		IContainer Container { get; }

		/// <summary>True if the item has a place in the tab order.</summary>
		bool SupportTabIndex { get; }

		/// <summary>The item's place in the tab order.</summary>
		int TabIndex { get; set; }
#endif
	}

	/// <summary>The control (ribbon or status bar) at the root of an item tree.</summary>
	internal interface IRibbonControl
	{
		/// <summary>Lays the items out again (and repaints them).</summary>
		void UpdateState(bool layout, bool repaint);

		/// <summary>True while the control is being initialized or loaded.</summary>
		bool Initializing { get; }

#if !C1RIBBON
		/// <summary>The designer of the control on a design surface, or null.</summary>
		IRibbonClientDesigner ClientDesigner { get; }

		/// <summary>True if the control stands on a design surface.</summary>
		bool DesignMode { get; }

		/// <summary>True if the control takes the focus (for keyboard navigation).</summary>
		bool Selectable { get; }

		/// <summary>The control that had the focus before this one took it.</summary>
		System.Windows.Forms.Control PreviousFocus { get; set; }
#endif
	}

	/// <summary>
	/// The base class of everything a ribbon or status bar shows: tabs, groups, buttons and the other items.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
#if C1RIBBON
	[Designer(typeof(C1.Win.C1Ribbon.Design.RibbonItemDesigner))]
#else
	[Designer(typeof(C1.Win.Ribbon.Design.RibbonItemDesigner))]
#endif
	public abstract partial class RibbonItem : Component, IRibbonItem
	{
		private string _name = string.Empty;
		private string _text = string.Empty;
		private string _toolTip = string.Empty;
		private bool _enabled = true;
		private bool _visible = true;
		private object _tag;
		private XRibbonElement _element;
		private bool? _canBeAddedToQat;
		internal IRibbonItem _owner;
		/// <summary>For a copy (one the quick access toolbar shows), the item it stands for.</summary>
		internal RibbonItem _original;

		/// <summary>Occurs when the item is clicked.</summary>
		public event EventHandler Click;

		/// <summary>Gets or sets the name by which the item is found in its collection and in XML.</summary>
		[DefaultValue("")]
		public string Name
		{
			get
			{
				// On a design surface the site names the component.
				if (Site != null && !string.IsNullOrEmpty(Site.Name))
					return Site.Name;
				return _name;
			}
			set { _name = value ?? string.Empty; }
		}

		/// <summary>Gets or sets the text that the item shows.</summary>
		[DefaultValue("")]
		public virtual string Text
		{
			get { return _original != null ? _original.Text : _text; }
			set
			{
				value = value ?? string.Empty;
				if (_text != value)
				{
					_text = value;
					Refresh(true);
				}
			}
		}

		/// <summary>Gets or sets the tooltip text of the item.</summary>
		[DefaultValue("")]
		public string ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = value ?? string.Empty; }
		}

#if !C1RIBBON
		/// <summary>Gets or sets the description line the item shows under its text (in a menu).</summary>
		[DefaultValue("")]
		public string Description
		{
			get { return _description; }
			set { _description = value ?? string.Empty; }
		}

		private string _description = string.Empty;

#endif
		/// <summary>Gets or sets whether the item answers the user.</summary>
		[DefaultValue(true)]
		public virtual bool Enabled
		{
			get { return _original != null ? _original.Enabled : _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Refresh(false);
				}
			}
		}

		/// <summary>Gets or sets whether the item is shown.</summary>
		[DefaultValue(true)]
		public virtual bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					Refresh(true);
				}
			}
		}

		/// <summary>Gets or sets data the program keeps with the item.</summary>
		[DefaultValue(null)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>Gets or sets whether the ribbon's quick access toolbar shows the item.</summary>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowInQat
		{
			get { return Ribbon != null && Ribbon.Qat.Items.Contains(this); }
			set
			{
				C1Ribbon ribbon = Ribbon;
				if (ribbon == null || value == ShowInQat)
					return;
				if (value)
					ribbon.Qat.Items.Add(this);
				else
					ribbon.Qat.RemoveCopiesOf(this);
			}
		}

		/// <summary>Gets the ribbon that shows the item, or null.</summary>
		[Browsable(false)]
		public C1Ribbon Ribbon
		{
			get { return RibbonControl as C1Ribbon; }
		}

		/// <summary>Gets the control at the root of the item's tree, or null.</summary>
		internal IRibbonControl RibbonControl
		{
			get
			{
				IRibbonItem o = _owner;
				while (o != null && !(o is IRibbonControl))
					o = o.Owner;
				return o as IRibbonControl;
			}
		}

		/// <summary>The item or control that holds this one.</summary>
		internal IRibbonItem Owner
		{
			get { return _owner; }
		}

		IRibbonItem IRibbonItem.Owner
		{
			get { return _owner; }
		}

		/// <summary>The item or control that holds this one (as the designers walk up the tree).</summary>
		internal IRibbonItem Parent
		{
			get { return _owner; }
		}

		/// <summary>The control that shows the item, or null.</summary>
		internal System.Windows.Forms.Control OwnerControl
		{
			get { return RibbonControl as System.Windows.Forms.Control; }
		}

		/// <summary>For a copy on the quick access toolbar, the item it stands for; else null.</summary>
		internal RibbonItem Original
		{
			get { return _original; }
		}

		/// <summary>Gets or sets whether the item may be put on the quick access toolbar (by default: if it is clicked).</summary>
		internal bool CanBeAddedToQat
		{
			get { return _canBeAddedToQat ?? XRibbonElement.CanBeAddedToQat; }
			set { _canBeAddedToQat = value; }
		}

		/// <summary>
		/// A copy of the item for another place (the quick access toolbar): it shows the item's text and state and
		/// a click on it clicks the item.
		/// </summary>
		internal RibbonItem Clone()
		{
			RibbonItem copy = (RibbonItem)Activator.CreateInstance(GetType(), true);
			RibbonItem original = _original ?? this;
			copy._original = original;
			copy._name = original.Name;
			copy._toolTip = original.ToolTip;
			copy._visible = original.Visible;
			copy._tag = original.Tag;
			RibbonItemContainer from = original as RibbonItemContainer;
			if (from != null)
				foreach (RibbonItem child in from.Items)
					((RibbonItemContainer)copy).Items.Add(child.Clone());
			return copy;
		}

		/// <summary>Gives an item just made by a designer its first text, from its kind.</summary>
		internal virtual void InitializeNew(RibbonItemCollectionBase collection)
		{
			if (_text.Length == 0 && XRibbonElement.CanBeAddedToQat)
			{
				string kind = GetType().Name;
				Text = kind.StartsWith("Ribbon") ? kind.Substring(6) : kind;
			}
		}

		internal void InitializeNew()
		{
			InitializeNew(null);
		}

		/// <summary>The text the collection editor lists the item under; empty to let it use the name and kind.</summary>
		internal virtual string GetCollectionEditorDisplayText()
		{
			return Text;
		}

#if !C1RIBBON
		/// <summary>
		/// Before the item is deleted on a design surface, deletes the items it holds there too (their designers
		/// clear tabs and groups).
		/// </summary>
		internal void ClearCollectionsOnDesignSurface(IRibbonClientDesigner designer)
		{
			foreach (ItemListType listType in new[] { ItemListType.Items, ItemListType.RightPaneItems, ItemListType.ExtraItems })
			{
				RibbonItemCollectionBase items = GetItems(listType);
				if (items == null || !items.OwnsItems)
					continue;
				RibbonItem[] children = new RibbonItem[items.Count];
				items.InnerListCopyTo(children);
				foreach (RibbonItem child in children)
				{
					if (child is RibbonTab)
						designer.SmartClear((RibbonTab)child);
					else if (child is RibbonGroup)
						designer.SmartClear((RibbonGroup)child);
					else
						child.ClearCollectionsOnDesignSurface(designer);
					if (child.Site != null)
						designer.DesignerHost.DestroyComponent(child);
				}
			}
		}
#endif
		/// <summary>True while the control that holds the item is being initialized.</summary>
		internal bool Initializing
		{
			get
			{
				IRibbonControl rc = RibbonControl;
				return rc == null || rc.Initializing;
			}
		}

		/// <summary>The item's view element, made on first use.</summary>
		internal XRibbonElement XRibbonElement
		{
			get
			{
				if (_element == null)
					CreateElement();
				return _element;
			}
			set { _element = value; }
		}

		XRibbonElement IRibbonItem.XRibbonElement
		{
			get { return XRibbonElement; }
		}

		/// <summary>Makes the item's view element.</summary>
		internal virtual void CreateElement()
		{
#if C1RIBBON
			XRibbonElement = new XRibbonElement(this);
#else
			// the element kinds the designers tell apart (Design/DesignHubLayer.cs)
			if (this is RibbonButton)
				XRibbonElement = new XRibbonButton(this);
			else if (this is RibbonMenu)
				XRibbonElement = new XRibbonMenu(this);
			else if (this is RibbonSplitButton)
				XRibbonElement = new XRibbonSplitButton(this);
			else if (this is RibbonGallery)
				XRibbonElement = new XRibbonGallery(this);
			else if (this is RibbonCheckBox)
				XRibbonElement = new XRibbonCheckBox(this);
			else if (this is RibbonQatGroupButton)
				XRibbonElement = new XRibbonGroupButton(this);
			else if (this is RibbonQat)
				XRibbonElement = new XRibbonQat(this);
			else
				XRibbonElement = new GroupElement(this);
#endif
		}

		/// <summary>Raises <see cref="Click"/> as the user's click does, if the item is enabled; a copy clicks its item.</summary>
		public void PerformClick()
		{
			if (_original != null)
				_original.PerformClick();
			else if (Enabled)
				OnClick(EventArgs.Empty);
		}

		/// <summary>Raises the <see cref="Click"/> event.</summary>
		protected virtual void OnClick(EventArgs e)
		{
			EventHandler h = Click;
			if (h != null)
				h(this, e);
		}

		internal void RaiseClick()
		{
			if (_original != null)
				_original.PerformClick();
			else
				OnClick(EventArgs.Empty);
		}

		/// <summary>The item's kind.</summary>
		internal virtual RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Unknown;
		}

		/// <summary>The caption of the collection editor for one of the item's lists.</summary>
		internal virtual string GetEditorCaption(ItemListType listType)
		{
			return null;
		}

		/// <summary>The item's list of the given kind; plain items hold none.</summary>
		internal virtual RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return null;
		}

		RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
		{
			return GetItems(listType);
		}

		string IRibbonItem.GetEditorCaption(ItemListType listType)
		{
			return GetEditorCaption(listType);
		}

		/// <summary>The kinds of item the collection editor offers for one of the item's lists.</summary>
		internal virtual Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			return GetItems(listType) == null ? null : RibbonItemCollectionBase.CommandItemTypes;
		}

		Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
		{
			return GetEditorNewItemTypes(listType);
		}

		/// <summary>Lays out (or repaints) the control that shows the item, unless it is being initialized.</summary>
		internal void Refresh(bool layout)
		{
			IRibbonControl rc = RibbonControl;
			if (rc != null && !rc.Initializing)
				rc.UpdateState(layout, true);
		}

		/// <summary>Reads the item's properties from its XML element.</summary>
		internal virtual void Load(XmlNode node, ISupportDeserialization rc)
		{
			if (string.IsNullOrEmpty(_name))
				Name = XmlUtil.Read(node, "id", string.Empty);
			Text = XmlUtil.Read(node, "text", string.Empty);
			ToolTip = XmlUtil.Read(node, "toolTip", string.Empty);
			Enabled = XmlUtil.Read(node, "enabled", true);
			Visible = XmlUtil.Read(node, "visible", true);
			if (rc != null)
				rc.RegisterItem(this);
		}

		/// <summary>Writes the item's properties as attributes of its XML element (opened by the caller).</summary>
		internal virtual void Save(XmlWriter writer)
		{
			SaveBase(writer);
		}

		/// <summary>Writes the properties every item has.</summary>
		internal void SaveBase(XmlWriter writer)
		{
			XmlUtil.Write(writer, "id", Name, string.Empty);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "toolTip", ToolTip, string.Empty);
			XmlUtil.Write(writer, "enabled", Enabled, true);
			XmlUtil.Write(writer, "visible", Visible, true);
		}

		/// <summary>
		/// Lets a copy go of the item it stands for (keeping the text and state it showed), as the designers do
		/// before they take the copy off the quick access toolbar and dispose of it; other items are tied to nothing.
		/// </summary>
		internal void Detach()
		{
			if (_original == null)
				return;
			_text = _original.Text;
			_enabled = _original.Enabled;
			_original = null;
		}

#if C1RIBBON
		/// <summary>The older designers' name for <see cref="Detach"/>: a copy lets go of its item before it is removed.</summary>
		internal void CancelPendingWork()
		{
			Detach();
		}

		/// <summary>
		/// The item's list of the given kind, as the older designers ask for it: the items, or the extra (menu) items;
		/// the items have no separate owner-edit list.
		/// </summary>
		internal RibbonItemCollectionBase GetItemCollection(ElementKind kind)
		{
			switch (kind)
			{
				case ElementKind.Items: return GetItems(ItemListType.Items);
				case ElementKind.MenuItems: return GetItems(ItemListType.ExtraItems);
				default: return null;
			}
		}

#endif
		/// <summary>Takes the item out of the list of its owner that holds it.</summary>
		private void RemoveFromOwner()
		{
			IRibbonItem owner = _owner;
			if (owner != null)
				foreach (ItemListType listType in new[] { ItemListType.Items, ItemListType.RightPaneItems, ItemListType.ExtraItems })
				{
					RibbonItemCollectionBase list = owner.GetItems(listType);
					if (list != null && list.InnerListContains(this))
					{
						list.Remove(this);
						break;
					}
				}
			_owner = null;
		}

		/// <summary>Shows the item's type and text.</summary>
#if !C1RIBBON
		private int _tabIndex;

		string IRibbonItem.TextLabel
		{
			get { return Text; }
		}

		IRibbonControl IRibbonItem.RibbonControl
		{
			get { return RibbonControl; }
		}

		/// <summary>Items have no place in the control's tab order.</summary>
		bool IRibbonItem.SupportTabIndex
		{
			get { return false; }
		}

		int IRibbonItem.TabIndex
		{
			get { return _tabIndex; }
			set { _tabIndex = value; }
		}

#endif
		public override string ToString()
		{
			return string.IsNullOrEmpty(Text) ? GetType().Name : GetType().Name + ": " + Text;
		}

		/// <summary>True once the item is disposed.</summary>
		[Browsable(false)]
		public bool IsDisposed { get; private set; }

		protected override void Dispose(bool disposing)
		{
			if (disposing && _owner != null)
				RemoveFromOwner();
			IsDisposed = true;
			base.Dispose(disposing);
		}
	}

	/// <summary>An item that holds other items.</summary>
	public abstract class RibbonItemContainer : RibbonItem
	{
		private RibbonItemCollection _items;

		/// <summary>Gets the items this one holds.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection Items
		{
			get
			{
				if (_items == null)
					_items = new RibbonItemCollection(this, ItemListType.Items);
				return _items;
			}
		}

		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			return listType == ItemListType.Items ? Items : null;
		}

		internal override void Load(XmlNode node, ISupportDeserialization rc)
		{
			base.Load(node, rc);
			RibbonItemCollectionBase items = GetItems(ItemListType.Items);
			items.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				RibbonItem item = RibbonItemCollectionBase.CreateItem(child, rc);
				if (item != null)
					items.Add(item);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			base.Save(writer);
			foreach (RibbonItem item in GetItems(ItemListType.Items))
				item.Save(writer);
		}
	}
}
