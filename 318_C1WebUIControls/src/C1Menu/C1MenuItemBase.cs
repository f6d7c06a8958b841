// C1MenuItemBase and the menu's interfaces, event args and enumerations stand in no part; written here from their
// callers (the menu item and item group, the item collection, the group panel and the menu's event args; 615's menu
// item editor, which deletes an item from its Owner and copies items with their Items through C1MenuSerializer).
// An item is a list item of its owner's group: the item's own contents (its link, written by C1MenuItem), then its items in a
// nested group panel (a hidden submenu, or inline for an item group).
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>Something that holds menu items: the menu, or an item with items of its own.</summary>
	public interface IC1MenuItemCollectionOwner
	{
		C1MenuItemCollection Items { get; }

		/// <summary>The owner that holds this one among its items (null for the menu); 615's item editor deletes
		/// an item from it.</summary>
		IC1MenuItemCollectionOwner Owner { get; }
	}

	/// <summary>The settings of the group that shows an owner's items.</summary>
	public interface INestedGroupSupport
	{
		string NestedGroupCssClass { get; }
		bool NestedGroupCheckable { get; }
		C1MenuItemsOrientation NestedGroupOrientation { get; }
		Unit NestedGroupWidth { get; }
		Unit NestedGroupHeight { get; }
	}

	/// <summary>The direction a group's items flow in.</summary>
	public enum C1MenuItemsOrientation
	{
		/// <summary>As the menu decides: a submenu drops down vertically, an item group follows its own group.</summary>
		Auto,
		Horizontal,
		Vertical
	}

	/// <summary>Where an item's image stands beside its text.</summary>
	public enum ImagePosition
	{
		Left,
		Right
	}

	/// <summary>The heading level of a header item.</summary>
	public enum HeaderType
	{
		H1,
		H2,
		H3,
		H4,
		H5,
		H6
	}

	/// <summary>What changed in an item collection.</summary>
	public enum ChangeStatus
	{
		ItemAdd,
		ItemRemove
	}

	/// <summary>The item an item collection added or removed.</summary>
	public class C1MenuItemCollectionChangedEventArgs : EventArgs
	{
		public C1MenuItemCollectionChangedEventArgs(IC1MenuItemCollectionOwner item)
		{
			Item = item;
		}

		public IC1MenuItemCollectionOwner Item { get; private set; }

		public ChangeStatus Status { get; set; }
	}

	/// <summary>Handles a click on a menu item.</summary>
	public delegate void C1MenuEventHandler(object sender, C1MenuEventArgs e);

	/// <summary>Handles a change of an item's property.</summary>
	public delegate void C1ItemPropertyChangedEventHandler(object sender, C1ItemPropertyChangedEventArgs e);

	/// <summary>
	/// The base of the menu's items and item groups.
	/// </summary>
	[ParseChildren(true, "Items")]
	public abstract class C1MenuItemBase : UIElement, IC1MenuItemCollectionOwner
	{
		private C1MenuItemCollection _items;
		private IC1MenuItemCollectionOwner _owner;
		private DOMScrollBehaviorSettings _scrollSettings;

		protected C1MenuItemBase() : base(HtmlTextWriterTag.Li)
		{
		}

		/// <summary>The item's items, shown in its nested group.</summary>
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		public C1MenuItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					_items = new C1MenuItemCollection(this);
					_items.OnCollectionChanged += delegate { ChildControlsCreated = false; };
				}
				return _items;
			}
		}

		/// <summary>The scroll settings of the item's nested group.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DOMScrollBehaviorSettings ScrollSettings
		{
			get { return _scrollSettings ?? (_scrollSettings = new DOMScrollBehaviorSettings()); }
		}

		/// <summary>The content the item shows instead of its text, when the page gives one.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[DefaultValue(null)]
		public ITemplate Template { get; set; }

		/// <summary>The menu or item that holds this item.</summary>
		[Browsable(false)]
		public IC1MenuItemCollectionOwner Owner
		{
			get { return _owner; }
		}

		/// <summary>The item's place among its owner's items; -1 when it has no owner.</summary>
		[Browsable(false)]
		public int Index
		{
			get { return _owner == null ? -1 : _owner.Items.IndexOf(this); }
		}

		/// <summary>The menu the item stands in.</summary>
		[Browsable(false)]
		public C1Menu Menu
		{
			get
			{
				IC1MenuItemCollectionOwner owner = _owner;
				while (owner is C1MenuItemBase)
				{
					owner = ((C1MenuItemBase)owner)._owner;
				}
				return owner as C1Menu;
			}
		}

		internal void SetParent(IC1MenuItemCollectionOwner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// The level of the item: 1 for the menu's own items, one more for each submenu below; an item group's items
		/// stand at the group's level.
		/// </summary>
		internal int CalculateCurretLevel()
		{
			int level = 1;
			for (C1MenuItemBase owner = _owner as C1MenuItemBase; owner != null; owner = owner._owner as C1MenuItemBase)
			{
				if (!(owner is C1MenuItemGroup))
				{
					level++;
				}
			}
			return level;
		}

		/// <summary>Whether the item shows its template.</summary>
		protected bool IsTemplated()
		{
			return Template != null;
		}

		/// <summary>Renders the item's template.</summary>
		protected void RenderTemplateContainer(HtmlTextWriter writer)
		{
			Control container = new Control();
			Template.InstantiateIn(container);
			container.RenderControl(writer);
		}

		/// <summary>Tells the menu that a property of the item changed, once the item's state is tracked.</summary>
		protected void RaiseItemPropertyChangedConditional(C1ItemPropertyChangedEventArgs e)
		{
			C1Menu menu = Menu;
			if (menu != null && IsTrackingViewState)
			{
				menu.OnItemPropertyChanged(e);
			}
		}

		protected void RaiseItemPropertyChangedConditional(C1MenuItemBase item, string propertyName, object newValue)
		{
			RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(item, propertyName, newValue));
		}

		/// <summary>The classes of the item's list element: its place in its group and its state.</summary>
		protected virtual string DetermineListItemCssClasses()
		{
			string css = "C1ListItem";
			int index = Index;
			if (index == 0)
			{
				css += " C1FirstItem";
			}
			if (_owner != null && index == _owner.Items.Count - 1)
			{
				css += " C1LastItem";
			}
			if (!Enabled)
			{
				css += " C1Disabled";
			}
			return css;
		}

		/// <summary>A value the item carries to the client (the nav panel's buttons carry their pane's id).</summary>
		[DefaultValue("")]
		[Json(true)]
		public string Value
		{
			get { object o = ViewState["Value"]; return o == null ? "" : (string)o; }
			set { ViewState["Value"] = value; }
		}

		/// <summary>Whether the item is shown; a hidden item stays in the list, so indexes stay aligned.</summary>
		[DefaultValue(true)]
		[Json(true)]
		public bool DisplayVisible
		{
			get { object o = ViewState["DisplayVisible"]; return o == null || (bool)o; }
			set { ViewState["DisplayVisible"] = value; }
		}

		/// <summary>Renders the item's own contents (nothing for an item group).</summary>
		protected virtual void RenderItemContents(HtmlTextWriter writer)
		{
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			if (Items.Count > 0)
			{
				C1MenuGroupPanel group = new C1MenuGroupPanel(this);
				foreach (C1MenuItemBase item in Items)
				{
					group.FlowPanel.Controls.Add(item);
				}
				Controls.Add(group);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			EnsureChildControls();
			string css = (DetermineListItemCssClasses() + " " + CssClass).Trim();
			writer.AddAttribute(HtmlTextWriterAttribute.Class, css);
			if (!Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			}
			if (!Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			}
			if (!DisplayVisible)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Li);
			RenderItemContents(writer);
			RenderChildren(writer);
			writer.RenderEndTag();
		}
	}
}
