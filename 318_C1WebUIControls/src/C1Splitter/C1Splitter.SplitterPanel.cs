#region ** imports
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;

#endregion

namespace C1.Web.UI.Controls.C1Splitter
{
	/// <summary>
	/// Specifies the container non-client layout of splitter panel.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistChildren(false)]
	[ParseChildren(true)]
	public class SplitterPanel : C1BaseStateManager
	{
	#region ** fields
		/// <summary>
		/// Owning splitter; Collapsed reads its other panel through it, so it must be set before
		/// any property is assigned.
		/// </summary>
		internal C1Splitter _owner;
		private ITemplate _ContentTemplate;
		/// <summary>
		/// This is compared against "panel1" and "panel2" to work out which side this panel is; any
		/// other value skips the paired-panel rules in Collapsed.
		/// </summary>
		internal string identity;
	#endregion

		internal SplitterPanel(C1Splitter splitter)
		{
			this._owner = splitter;
		}

		/// <summary>
		/// Specifies the content page template for the panel.
		/// </summary>
		[Browsable(false)]
		[TemplateInstance(TemplateInstance.Single)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ContentPanel))]
		[MergableProperty(false)]
		[NotifyParentProperty(true)]
		public ITemplate ContentTemplate
		{
			get
			{
				return _ContentTemplate;
			}
			set
			{
				_ContentTemplate = value;
			}
		}

		#region ** Behavior
		/// <summary>
		/// Gets or sets a value determining whether the splitter panel is collapsed or expanded.
		/// </summary>
		[Json(true), C1Category("Category.Appearance")]
		[DefaultValue(false), C1Description("C1Splitter.Panel.Collapsed", "Gets or sets a value determining whether splitter panel is collapsed or expanded.")]
		[NotifyParentProperty(true)]
		public bool Collapsed
		{
			get
			{
				object o = ViewState["Collapsed"];
				return o != null && (bool)o;
			}
			set
			{
				// Only one panel may be collapsed at a time: collapsing this panel first expands
				// the other one if it is collapsed.
				if (value && identity == "panel1" && _owner.Panel2.Collapsed)
				{
					_owner.Panel2.Collapsed = false;
				}
				if (value && identity == "panel2" && _owner.Panel1.Collapsed)
				{
					_owner.Panel1.Collapsed = false;
				}
				// Expanding panel2 while panel1 is expanded restores both panels, so the splitter
				// distance is reset to lay them out again.
				if (!value && identity == "panel2" && !_owner.Panel1.Collapsed)
				{
					_owner.ResetSplitterDistance();
				}
				// The rebuild is requested before the new state is stored, and the recursive call
				// on the other panel has already stored its own change.
				_owner.NotifyToCreateChildControls();
				ViewState["Collapsed"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the minimum distance in pixels when resizing the splitter.
		/// </summary>
		[DefaultValue(0), C1Category("Category.Appearance"), PersistenceMode(PersistenceMode.Attribute), Json(true)]
		[C1Description("C1Splitter.Panel.MinSize", "Gets or sets the minimum distance in pixels when resizing the splitter.")]
		[NotifyParentProperty(true)]
		public int MinSize
		{
			get
			{
				object o = ViewState["MinSize"];
				if (o != null)
				{
					return (int)o;
				}
				return 0;
			}
			set
			{
				// No range check is made here; the value is passed to the client as is.
				ViewState["MinSize"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of scroll bars to display for the panel.
		/// </summary>
		[DefaultValue(ScrollBars.Auto), C1Category("Category.Appearance"), C1Description("C1Splitter.Panel.ScrollBars", "Gets or sets the type of scroll bars to display for splitter panel.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public ScrollBars ScrollBars
		{
			get
			{
				object o = ViewState["ScrollBars"];
				if (o != null)
				{
					return (ScrollBars)o;
				}
				return ScrollBars.Auto;
			}
			set
			{
				ViewState["ScrollBars"] = value;
			}
		}
		#endregion

		#region ** appearance
		/// <summary>
		/// Gets or sets the background color for the panel.
		/// </summary>
		[Json(true)]
		[DefaultValue(typeof(System.Drawing.Color), ""), C1Category("Category.Appearance"), C1Description("C1Splitter.Panel.BackColor", "Gets or sets the background color for splitter panel.")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(WebColorConverter))]
		public System.Drawing.Color BackColor
		{
			get
			{
				object o = ViewState["BackColor"];
				if (o != null)
				{
					return (Color)o;
				}
				return Color.Empty;
			}
			set
			{
				// Colour, image and class changes all schedule a rebuild and then refresh the
				// panel style after the new value is stored.
				_owner.NotifyToCreateChildControls();
				ViewState["BackColor"] = value;
				_owner.ResetPanelStyle();
			}
		}
		/// <summary>
		/// Gets or sets the background image url for the panel.
		/// </summary>
		[DefaultValue(""), C1Category("Category.Appearance"), C1Description("C1Splitter.Panel.BackImageUrl", "Gets or sets the background image url for splitter panel.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string BackImageUrl
		{
			get
			{
				object o = ViewState["BackImageUrl"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["BackImageUrl"] = value;
				_owner.ResetPanelStyle();
			}
		}
		/// <summary>
		/// Gets or sets the css class name for the panel.
		/// </summary>
		[C1Category("Category.Appearance"), C1Description("C1Splitter.Panel.CssClass", "Gets or sets the css class name for splitter panel.")]
		[NotifyParentProperty(true)]
		[DefaultValue(""), Json(true)]
		public string CssClass
		{
			get
			{
				object o = ViewState["CssClass"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["CssClass"] = value;
				_owner.ResetPanelStyle();
			}
		}
		#endregion
	}
	/// <summary>
	/// Specifies the user content area within the <see cref="SplitterPanel"/>
	/// </summary>
	[ToolboxItem(false)]
	public class SplitterPanelItem : WebControl, INamingContainer
	{
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Inline 100% width and height are emitted before the base attributes, so the content
			// area fills the panel.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
			base.AddAttributesToRender(writer);
		}
	}
	
}
