// C1Tab, ITabOwner, ITabBindingFields and OverlapOrder stand in no part; written here from their callers (the tab
// strip, its tab collection and tab group, the tab control): a tab is a list item of its group holding a link with
// its text and image; a tab with tabs of its own renders them in a nested group. Tabs are created by the page's
// markup, bound from data (a data item's fields, or an XML element's attributes, named by the strip's Data*Field
// properties) and restored from the client's JSON state.
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace C1.Web.UI.Controls
{
	/// <summary>The order in which overlapping tabs lie over each other.</summary>
	public enum OverlapOrder
	{
		/// <summary>Each tab lies over the tabs before it.</summary>
		Ascending,
		/// <summary>Each tab lies over the tabs after it.</summary>
		Descending
	}
}

namespace C1.Web.UI.Controls.C1TabStrip
{
	/// <summary>Something that holds tabs: the tab strip, or a tab with tabs of its own.</summary>
	public interface ITabOwner
	{
		/// <summary>The tabs it holds.</summary>
		C1TabCollection Tabs { get; }

		/// <summary>What holds it; null for the tab strip.</summary>
		ITabOwner Owner { get; }
	}

	/// <summary>The names of the data fields that tabs are bound from.</summary>
	public interface ITabBindingFields
	{
		string DataTextField { get; }
		string DataValueField { get; }
		string DataUrlField { get; }
		string MasterID { get; }
		string ParentID { get; }
	}

	/// <summary>
	/// A tab of a C1TabStrip.
	/// </summary>
	[ToolboxItem(false)]
	[ParseChildren(true, "Tabs")]
	public class C1Tab : WebControl, ITabOwner
	{
		private C1TabCollection _tabs;
		private ITabOwner _owner;
		internal bool _breakNext;

		public C1Tab() : base(HtmlTextWriterTag.Li)
		{
		}

		/// <summary>The text of the tab.</summary>
		[Layout(LayoutType.Appearance)]
		[Json(true, true, "")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>A value kept with the tab.</summary>
		[Layout(LayoutType.Appearance)]
		[Json(true, true, "")]
		[DefaultValue("")]
		public string Value
		{
			get { return (string)ViewState["Value"] ?? ""; }
			set { ViewState["Value"] = value; }
		}

		/// <summary>The URL the tab's link goes to.</summary>
		[Json(true, true, "")]
		[DefaultValue("")]
		public string NavigateUrl
		{
			get { return (string)ViewState["NavigateUrl"] ?? ""; }
			set { ViewState["NavigateUrl"] = value; }
		}

		/// <summary>The URL of the tab's image.</summary>
		[Json(true, true, "")]
		[DefaultValue("")]
		public string ImageUrl
		{
			get { return (string)ViewState["ImageUrl"] ?? ""; }
			set { ViewState["ImageUrl"] = value; }
		}

		/// <summary>Whether the tab starts a new row of tabs.</summary>
		[Json(true, true, false)]
		[DefaultValue(false)]
		public bool ForceNewLine
		{
			get { object o = ViewState["ForceNewLine"]; return o != null && (bool)o; }
			set { ViewState["ForceNewLine"] = value; }
		}

		/// <summary>The class of the group that shows this tab's tabs.</summary>
		[DefaultValue("")]
		public string GroupCssClass
		{
			get { return (string)ViewState["GroupCssClass"] ?? ""; }
			set { ViewState["GroupCssClass"] = value; }
		}

		/// <summary>The tabs of this tab.</summary>
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[Json(true)]
		public C1TabCollection Tabs
		{
			get { return _tabs ?? (_tabs = new C1TabCollection(this)); }
		}

		/// <summary>What holds this tab.</summary>
		[Browsable(false)]
		public ITabOwner Owner
		{
			get { return _owner; }
		}

		/// <summary>The tab's position among its owner's tabs (-1 while it has no owner).</summary>
		[Browsable(false)]
		public int Index
		{
			get { return _owner == null ? -1 : _owner.Tabs.IndexOf(this); }
		}

		/// <summary>The strip the tab is shown in.</summary>
		internal C1TabStrip TabStrip { get; set; }

		internal void SetOwner(ITabOwner owner)
		{
			_owner = owner;
		}

		/// <summary>Whether the tab's link goes to the given (page-relative) URL.</summary>
		internal bool IsNavigateUrl(string url, Page page)
		{
			if (NavigateUrl.Length == 0 || string.IsNullOrEmpty(url))
			{
				return false;
			}
			string own = page != null ? page.ResolveUrl(NavigateUrl) : NavigateUrl;
			string other = page != null ? page.ResolveUrl(url) : url;
			return string.Equals(own, other, System.StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Takes the text, value and URL from the fields of a data item the strip names (the strip's default
		/// names, "Text", "Value" and "Url", are taken where the item has them).</summary>
		internal void BindToData(object dataItem, ITabBindingFields fields)
		{
			Text = Field(dataItem, fields.DataTextField) ?? dataItem.ToString();
			Value = Field(dataItem, fields.DataValueField) ?? "";
			NavigateUrl = Field(dataItem, fields.DataUrlField) ?? "";
		}

		private static string Field(object dataItem, string name)
		{
			if (string.IsNullOrEmpty(name) || TypeDescriptor.GetProperties(dataItem).Find(name, true) == null)
			{
				return null;
			}
			return DataBinder.GetPropertyValue(dataItem, name, null);
		}

		/// <summary>Takes the text, value and URL from the attributes of an XML element the strip names.</summary>
		internal void BindToXmlElement(XmlElement element, ITabBindingFields fields)
		{
			Text = element.GetAttribute(fields.DataTextField.Length > 0 ? fields.DataTextField : "Text");
			Value = element.GetAttribute(fields.DataValueField.Length > 0 ? fields.DataValueField : "Value");
			NavigateUrl = element.GetAttribute(fields.DataUrlField.Length > 0 ? fields.DataUrlField : "NavigateUrl");
		}

		/// <summary>Takes the tab's state the client sent: its [Json] properties and its tabs.</summary>
		internal void LoadClientData(Hashtable data)
		{
			foreach (string key in data.Keys)
			{
				if (key == "Tabs")
				{
					ArrayList tabsData = data[key] as ArrayList;
					for (int i = 0; tabsData != null && i < tabsData.Count; i++)
					{
						if (i >= Tabs.Count)
						{
							Tabs.Add(new C1Tab());
						}
						Hashtable tabData = tabsData[i] as Hashtable;
						if (tabData != null)
						{
							Tabs[i].LoadClientData(tabData);
						}
					}
					continue;
				}
				PropertyInfo pi = GetType().GetProperty(key);
				if (pi != null && pi.CanWrite && pi.IsDefined(typeof(JsonAttribute), true))
				{
					pi.SetValue(this, data[key], null);
				}
			}
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			HyperLink link = new HyperLink();
			link.CssClass = "C1Link";
			link.NavigateUrl = NavigateUrl.Length > 0 ? NavigateUrl : "javascript:void(0);";
			link.ToolTip = ToolTip;
			link.Enabled = Enabled;
			if (ImageUrl.Length > 0)
			{
				Image image = new Image();
				image.ImageUrl = ImageUrl;
				image.CssClass = "C1Image";
				link.Controls.Add(image);
			}
			Label text = new Label();
			text.CssClass = "C1Text";
			text.Text = Text;
			link.Controls.Add(text);
			Controls.Add(link);
			if (Tabs.Count > 0 && TabStrip != null)
			{
				C1TabGroup group = new C1TabGroup(this, TabStrip);
				group.GroupCssClass = GroupCssClass;
				Controls.Add(group);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			EnsureChildControls();
			base.Render(writer);
		}
	}
}
