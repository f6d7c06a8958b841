// C1Menu stands in no part; written here from its callers (its items, item groups, group panel, item and binding
// collections and event args; 615's accordion designer and menu item editor), in the way of the other controls of this
// assembly (the toolbar's licence check, visual style, script control and JSON data field): the menu renders its items
// in its top group panel, items are declared in the page or bound from a hierarchical data source through the item
// bindings, and a click on an item without a URL posts back the item's path and raises ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.Licensing;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// A menu of items and submenus.
	/// </summary>
	[ToolboxData("<{0}:C1Menu runat=\"server\"></{0}:C1Menu>")]
	[ParseChildren(true, "Items")]
	[PersistChildren(false)]
	[DefaultEvent("ItemClick")]
	[LicenseProvider]
	public class C1Menu : C1ThemeableHierarchicalDataBoundControl, IC1MenuItemCollectionOwner, INamingContainer, IPostBackEventHandler
	{
		private static readonly object EventItemClick = new object();
		private static readonly object EventItemPropertyChanged = new object();

		private readonly bool _productLicensed;
		private readonly JsonSerializableHelper _jsonSerializableImpl;
		private C1MenuItemCollection _items;
		private C1MenuItemBindingCollection _dataBindings;
		private DOMScrollBehaviorSettings _scrollSettings;

		public C1Menu()
		{
			LicenseInfo info = ProviderInfo.Validate(typeof(C1Menu), this);
			_productLicensed = info.IsValid || info.IsLocalHost;
			_jsonSerializableImpl = new JsonSerializableHelper(this, this);
		}

		// a menu that another control of this assembly builds (the nav panel's outlook menu), validated with its key
		internal C1Menu(string key)
		{
			LicenseInfo info = ProviderInfo.Validate(typeof(C1Menu), this, System.Reflection.Assembly.GetCallingAssembly(), key);
			_productLicensed = info.IsValid || info.IsLocalHost;
			_jsonSerializableImpl = new JsonSerializableHelper(this, this);
		}

		/// <summary>The menu's items.</summary>
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[C1Description("C1Menu.Items")]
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

		/// <summary>How the items of a bound data source become menu items.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[C1Description("C1Menu.DataBindings")]
		public C1MenuItemBindingCollection DataBindings
		{
			get { return _dataBindings ?? (_dataBindings = new C1MenuItemBindingCollection(this)); }
		}

		/// <summary>The scroll settings of the menu's top group.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1Menu.ScrollSettings")]
		[Json(true)]
		public DOMScrollBehaviorSettings ScrollSettings
		{
			get { return _scrollSettings ?? (_scrollSettings = new DOMScrollBehaviorSettings()); }
		}

		/// <summary>The direction the menu's own items flow in.</summary>
		[DefaultValue(Orientation.Horizontal)]
		[C1Description("C1Menu.Orientation")]
		[Json(true, true, Orientation.Horizontal)]
		public Orientation Orientation
		{
			get { object o = ViewState["Orientation"]; return o == null ? Orientation.Horizontal : (Orientation)o; }
			set { ViewState["Orientation"] = value; }
		}

		/// <summary>Whether the menu's own items can be checked.</summary>
		[DefaultValue(false)]
		[C1Description("C1Menu.NestedGroupCheckable")]
		[Json(true)]
		public bool NestedGroupCheckable
		{
			get { object o = ViewState["NestedGroupCheckable"]; return o != null && (bool)o; }
			set { ViewState["NestedGroupCheckable"] = value; }
		}

		/// <summary>Raised when an item without a URL is clicked.</summary>
		[C1Description("C1Menu.ItemClick")]
		public event C1MenuEventHandler ItemClick
		{
			add { Events.AddHandler(EventItemClick, value); }
			remove { Events.RemoveHandler(EventItemClick, value); }
		}

		/// <summary>Raised when a property of an item changes once the item's state is tracked.</summary>
		public event C1ItemPropertyChangedEventHandler ItemPropertyChanged
		{
			add { Events.AddHandler(EventItemPropertyChanged, value); }
			remove { Events.RemoveHandler(EventItemPropertyChanged, value); }
		}

		protected virtual void OnItemClick(C1MenuEventArgs e)
		{
			C1MenuEventHandler handler = (C1MenuEventHandler)Events[EventItemClick];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void OnItemPropertyChanged(C1ItemPropertyChangedEventArgs e)
		{
			C1ItemPropertyChangedEventHandler handler = (C1ItemPropertyChangedEventHandler)Events[EventItemPropertyChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>The direction of the menu's own items.</summary>
		internal Orientation DetermineTopOrientation()
		{
			return Orientation;
		}

		/// <summary>
		/// The direction of an item's nested group: as set, else a submenu drops down vertically and an item group
		/// follows the group it stands in.
		/// </summary>
		internal static Orientation DetermineNestedGroupOrientation(C1MenuItemsOrientation orientation, C1MenuItemBase item)
		{
			switch (orientation)
			{
				case C1MenuItemsOrientation.Horizontal:
					return Orientation.Horizontal;
				case C1MenuItemsOrientation.Vertical:
					return Orientation.Vertical;
			}
			if (item is C1MenuItemGroup)
			{
				C1Menu menu = item.Owner as C1Menu;
				if (menu != null)
				{
					return menu.DetermineTopOrientation();
				}
				C1MenuItemBase owner = item.Owner as C1MenuItemBase;
				if (owner is INestedGroupSupport)
				{
					return DetermineNestedGroupOrientation(((INestedGroupSupport)owner).NestedGroupOrientation, owner);
				}
			}
			return Orientation.Vertical;
		}

		/// <summary>The classes of an item's image: none without an image, else its side of the text.</summary>
		internal static string DetermineImageCssClass(ImagePosition position, string imageUrl)
		{
			return string.IsNullOrEmpty(imageUrl) ? "" : "C1Image C1Image-" + position;
		}

		/// <summary>The link of an item: its URL, else on a page the postback of its path.</summary>
		internal string DetermineHrefAttribute(C1MenuItem item)
		{
			if (item.NavigateUrl.Length > 0)
			{
				return Page != null ? ResolveClientUrl(item.NavigateUrl) : item.NavigateUrl;
			}
			if (Page != null && item.Enabled)
			{
				return Page.ClientScript.GetPostBackClientHyperlink(this, GetItemPath(item));
			}
			return "javascript:void(0);";
		}

		/// <summary>The indices of an item and its owners from the top, joined with ':'.</summary>
		internal static string GetItemPath(C1MenuItemBase item)
		{
			string path = item.Index.ToString(System.Globalization.CultureInfo.InvariantCulture);
			for (C1MenuItemBase owner = item.Owner as C1MenuItemBase; owner != null; owner = owner.Owner as C1MenuItemBase)
			{
				path = owner.Index.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + path;
			}
			return path;
		}

		/// <summary>The item a path names, or null.</summary>
		internal C1MenuItemBase FindItemByPath(string path)
		{
			IC1MenuItemCollectionOwner owner = this;
			C1MenuItemBase item = null;
			foreach (string part in path.Split(':'))
			{
				int index;
				if (!int.TryParse(part, out index) || index < 0 || index >= owner.Items.Count)
				{
					return null;
				}
				item = owner.Items[index];
				owner = item;
			}
			return item;
		}

		/// <summary>The first item, in document order through the submenus, whose Value is the given value, or null.</summary>
		public C1MenuItemBase FindItemByValue(string value)
		{
			return FindItemByValue(Items, value);
		}

		private static C1MenuItemBase FindItemByValue(C1MenuItemCollection items, string value)
		{
			foreach (C1MenuItemBase item in items)
			{
				if (item.Value == value)
				{
					return item;
				}
				C1MenuItemBase found = FindItemByValue(item.Items, value);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			C1MenuItemBase item = FindItemByPath(eventArgument ?? "");
			if (item != null)
			{
				OnItemClick(new C1MenuEventArgs(item));
			}
		}

		/// <summary>Makes the menu's items from the bound hierarchical data.</summary>
		protected override void PerformDataBinding()
		{
			base.PerformDataBinding();
			if (!IsBoundUsingDataSourceID && DataSource == null)
			{
				return;
			}
			HierarchicalDataSourceView view = GetData("");
			IHierarchicalEnumerable data = view == null ? null : view.Select();
			Items.Clear();
			if (data != null)
			{
				BindItems(Items, data, 0);
			}
		}

		private void BindItems(C1MenuItemCollection items, IHierarchicalEnumerable data, int depth)
		{
			foreach (object dataItem in data)
			{
				IHierarchyData hierarchyData = data.GetHierarchyData(dataItem);
				C1MenuItemBinding binding = DataBindings.GetBinding(hierarchyData.Type, depth);
				C1MenuItem item = new C1MenuItem();
				object text = binding == null ? null : Field(hierarchyData, binding.TextField);
				if (text != null)
				{
					item.Text = binding.FormatString.Length > 0 ? string.Format(binding.FormatString, text) : Convert.ToString(text);
				}
				else
				{
					item.Text = hierarchyData.ToString();
				}
				object url = binding == null ? null : Field(hierarchyData, binding.NavigateUrlField);
				if (url != null)
				{
					item.NavigateUrl = Convert.ToString(url);
				}
				items.Add(item);
				if (hierarchyData.HasChildren)
				{
					BindItems(item.Items, hierarchyData.GetChildren(), depth + 1);
				}
			}
		}

		// The value of a field the data item has (an XML element's attribute, a row's column), else null.
		private static object Field(object dataItem, string name)
		{
			if (string.IsNullOrEmpty(name) || TypeDescriptor.GetProperties(dataItem).Find(name, true) == null)
			{
				return null;
			}
			return DataBinder.GetPropertyValue(dataItem, name);
		}

		/// <summary>Whether the client keeps the menu's submenus inside the window.</summary>
		[DefaultValue(false)]
		[C1Description("C1Menu.WindowCollisionDetection")]
		[Json(true)]
		public bool WindowCollisionDetection
		{
			get { object o = ViewState["WindowCollisionDetection"]; return o != null && (bool)o; }
			set { ViewState["WindowCollisionDetection"] = value; }
		}

		/// <summary>Whether the top group's items flow from left to right.</summary>
		[DefaultValue(false)]
		[Browsable(false)]
		public bool FlowRight
		{
			get { object o = ViewState["FlowRight"]; return o != null && (bool)o; }
			set { ViewState["FlowRight"] = value; }
		}

		/// <summary>The menu stands in no item: it has no owner.</summary>
		IC1MenuItemCollectionOwner IC1MenuItemCollectionOwner.Owner
		{
			get { return null; }
		}

		/// <summary>Set when the items were changed from outside (615's item editor): the next render makes the
		/// menu's child controls again.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		public bool IsDirty { get; set; }

		/// <summary>Saves the menu's layout, its items with them, as XML (C1MenuSerializer).</summary>
		public void SaveLayout(string filename)
		{
			new C1MenuSerializer(this).SaveLayout(filename);
		}

		/// <summary>Saves the menu's layout as XML to a stream.</summary>
		public void SaveLayout(System.IO.Stream stream)
		{
			new C1MenuSerializer(this).SaveLayout(stream);
		}

		/// <summary>Loads all of a saved layout; its items replace the menu's.</summary>
		public void LoadLayout(string filename)
		{
			LoadLayout(filename, LayoutType.All);
		}

		/// <summary>Loads the given parts of a saved layout.</summary>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			new C1MenuSerializer(this).LoadLayout(filename, layoutTypes);
			IsDirty = true;
		}

		/// <summary>Loads the given parts of a layout saved to a stream.</summary>
		public void LoadLayout(System.IO.Stream stream, LayoutType layoutTypes)
		{
			new C1MenuSerializer(this).LoadLayout(stream, layoutTypes);
			IsDirty = true;
		}

		protected override void CreateChildControls()
		{
			CreateChildControlsFromItems(false);
		}

		/// <summary>Puts the menu's items in its top group panel.</summary>
		protected virtual void CreateChildControlsFromItems(bool dataBinding)
		{
			Controls.Clear();
			C1MenuGroupPanel group = new C1MenuGroupPanel(this);
			group.FlowRight = FlowRight;
			foreach (C1MenuItemBase item in Items)
			{
				group.FlowPanel.Controls.Add(item);
			}
			Controls.Add(group);
		}

		protected override void OnPreRender(EventArgs e)
		{
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, Page, this);
			base.OnPreRender(e);
			if (!IsDesignMode)
			{
				ThemeHelper.RegisterRunTimeVisualStyle();
				CurrentScriptManager.RegisterScriptControl(this);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
			{
				Page.VerifyRenderingInServerForm(this);
			}
			C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment(writer, IsDesignMode);
			if (IsDirty)
			{
				ChildControlsCreated = false;
				IsDirty = false;
			}
			EnsureChildControls();
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			string css = "C1Menu C1Menu-C1" + Orientation + (VisualStyle.Length > 0 ? " C1Menu_" + VisualStyle : "");
			writer.AddAttribute(HtmlTextWriterAttribute.Class, (css + " " + CssClass).Trim());
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			RenderChildren(writer);
			RenderDesignTimeVisualStyle(writer);
			writer.RenderEndTag();
			if (!IsDesignMode)
			{
				_jsonSerializableImpl.RenderJsonDataField(writer);
				CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		/// <summary>Writes the visual style's links for the designer.</summary>
		protected virtual void RenderDesignTimeVisualStyle(HtmlTextWriter writer)
		{
			ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}

		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> result = base.GetScriptDescriptors();
			result.Add(new ScriptControlDescriptor("C1.Web.UI.Controls.C1Menu.C1Menu", ClientID));
			return result;
		}
	}
}
