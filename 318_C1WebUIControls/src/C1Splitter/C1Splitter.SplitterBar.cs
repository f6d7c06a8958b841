using System.ComponentModel;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Splitter
{
	/// <summary>
	/// Use the SplitterBar tag to configure splitter bar.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class SplitterBar : C1BaseStateManager
	{
		/// <summary>
		/// Owning splitter; every setter below calls back into it, so this must never be null when
		/// a property is assigned.
		/// </summary>
		internal C1Splitter _owner;

		internal SplitterBar(C1Splitter splitter)
		{
			// View state tracking is not started here, unlike the resize settings, so values set
			// before the owner starts tracking are not saved as dirty.
			_owner = splitter;
		}

		#region ** Basic Properties
		/// <summary>
		/// Gets or sets the width of the splitter bar in pixels.
		/// </summary> 
		[C1Category("Category.Appearance")]
		[DefaultValue(7)]
		[C1Description("C1Splitter.Bar.Width", "Gets or sets the width of the splitter bar in pixels.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public int Width
		{
			get
			{
				object o = ViewState["Width"];
				if (o != null)
				{
					return (int)o;
				}
				return 7;
			}
			set
			{
				// Zero is rejected as well as negatives, so the bar always has at least one pixel
				// of width.
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("Invalid Width");
				}
				// The owner is told to rebuild its children before the value is stored, so the
				// next child creation reads the new width.
				_owner.NotifyToCreateChildControls();
				ViewState["Width"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the css class name for rendering the splitter bar.
		/// </summary> 
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.CssClass", "Gets or sets the css class name for rendering the splitter bar.")]
		[NotifyParentProperty(true)]
		[Json(true)]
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
				// Changing the bar class affects both the child markup and the cached bar style,
				// so it calls both the rebuild and the ResetBarStyle call below.
				_owner.NotifyToCreateChildControls();
				ViewState["CssClass"] = value;
				// This runs after the store, so the reset style picks up the new class name.
				_owner.ResetBarStyle();
			}
		}

		/// <summary>
		/// Gets or sets the css class name for rendering the splitter bar while mouse is over it.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.HoverCssClass", "Gets or sets the css class name for rendering the splitter bar while mouse is over it.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public string HoverCssClass
		{
			get
			{
				object o = ViewState["HoverCssClass"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				// Hover, collapsed and drag classes only schedule a rebuild; unlike CssClass, they
				// do not reset the bar style.
				_owner.NotifyToCreateChildControls();
				ViewState["HoverCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the css class name for rendering the splitter bar while it is collapsed.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.CollapsedCssClass", "Gets or sets the css class name for rendering the splitter bar while it is collapsed.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public string CollapsedCssClass
		{
			get
			{
				object o = ViewState["CollapsedCssClass"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["CollapsedCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the css class name for rendering the splitter bar while it is beeing dragged.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.DragCssClass", "Gets or sets the css class name for rendering the splitter bar while it is beeing dragged.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public string DragCssClass
		{
			get
			{
				object o = ViewState["DragCssClass"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["DragCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the url of image that to collapse the splitter bar.
		/// </summary> 
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.CollapseImageUrl", "Gets or sets the url of image that to collapse the splitter bar.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CollapseImageUrl
		{
			get
			{
				object o = ViewState["CollapseImageUrl"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				// The image URLs are stored as given; an empty string, the default, means no image
				// has been configured.
				_owner.NotifyToCreateChildControls();
				ViewState["CollapseImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the url of image that to expand the splitter bar.
		/// </summary> 
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.ExpandImageUrl", "Gets or sets the url of image that to expand the splitter bar.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ExpandImageUrl
		{
			get
			{
				object o = ViewState["ExpandImageUrl"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["ExpandImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the url of image that to collapse the splitter bar when mouse is over it.
		/// </summary> 
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.CollapseHoverImageUrl", "Gets or sets the url of image that to collapse the splitter bar when mouse is over it.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CollapseHoverImageUrl
		{
			get
			{
				object o = ViewState["CollapseHoverImageUrl"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["CollapseHoverImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the url of image that to expand the splitter bar when mouse is over it.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.ExpandHoverImageUrl", "Gets or sets the url of image that to expand the splitter bar when mouse is over it.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		[System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ExpandHoverImageUrl
		{
			get
			{
				object o = ViewState["ExpandHoverImageUrl"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				_owner.NotifyToCreateChildControls();
				ViewState["ExpandHoverImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip when mouse is over the splitter bar.
		/// </summary> 
		[DefaultValue("")]
		[C1Description("C1Splitter.Bar.ToolTip", "Gets or sets the tooltip when mouse is over the splitter bar.")]
		[C1Category("Category.Appearance")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public string ToolTip
		{
			get
			{
				object o = ViewState["ToolTip"];
				if (o != null)
				{
					return (string)o;
				}
				return "";
			}
			set
			{
				// The tooltip also forces a child rebuild, because it is written into the rendered
				// bar.
				_owner.NotifyToCreateChildControls();
				ViewState["ToolTip"] = value;
			}
		}
		#endregion
	}
}
