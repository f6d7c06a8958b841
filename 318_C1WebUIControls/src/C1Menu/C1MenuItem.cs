using System;
using System.Web.UI;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using C1.Web.UI.Utils;
using System.IO;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Sets options for one item in the <see cref="C1Menu"/>.
	/// 
	/// <para>This class is used in the C1Menu's Design View. One can use the C1Menu's
	/// Tasks to create and populate tabes with menu items.</para>
	/// </summary>
	[ToolboxItem(false)]
	[DefaultProperty("Text")]
	public class C1MenuItem : C1MenuItemBase, INestedGroupSupport
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItem"/> class.
		/// </summary>
		public C1MenuItem()
			: base()
		{ }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItem"/> class.
		/// </summary>
		/// <param name="text">
		/// The text displayed in the <see cref="C1MenuItem"/>.
		/// </param>
		public C1MenuItem(string text)
			: this()
		{
			// The setter runs after base construction, so the change notification fires for the
			// initial text as well.
			Text = text;
		}

		/// <summary>
		/// Gets or sets the animation effect name used to expand menu item child menu.
		/// </summary>
		[C1Description("C1MenuItem.ExpandAnimation")]
		[NotifyParentProperty(true)]
		[DefaultValue(AnimationEffect.None)]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, AnimationEffect.None)]
		[C1Category("Category.Behavior")]
		public AnimationEffect ExpandAnimation
		{
			get
			{
				// Nothing is stored until the setter runs, so the getter falls back to the same
				// default declared in DefaultValue and Json; keep all three in step.
				if (ViewState["ExpandAnimation"] != null)
				{
					return (AnimationEffect)ViewState["ExpandAnimation"];
				}
				return AnimationEffect.None;
			}
			set
			{
				ViewState["ExpandAnimation"] = value;
				// This uses the overload that takes sender, name and value, unlike most setters
				// here that build C1ItemPropertyChangedEventArgs.
				RaiseItemPropertyChangedConditional(this, "ExpandAnimation", value);
			}
		}
		
		/// <summary>
		/// Gets or set the expand animation duration.
		/// </summary>
		[C1Description("C1MenuItem.ExpandDuration")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(500)]
		[Json(true, true, 500)]
		[C1Category("Category.Behavior")]
		public int ExpandDuration
		{
			get
			{
				if (ViewState["ExpandDuration"] != null)
				{
					return (int)ViewState["ExpandDuration"];
				}
				return 500;
			}
			set
			{
				// Values below 1 are silently ignored, so the stored duration is always at least 1
				// and the previous value (or the default 500) stays in effect.
				if (value < 1) return;
				ViewState["ExpandDuration"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ExpandDuration", value));
			}
		}

		/// <summary>
		/// Gets or sets the expand delay.
		/// </summary>
		[C1Description("C1MenuItem.ExpandDelay")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(100)]
		[Json(true, true, 100)]
		[C1Category("Category.Behavior")]
		public int ExpandDelay
		{
			get
			{
				if (ViewState["ExpandDelay"] != null)
				{
					return (int)ViewState["ExpandDelay"];
				}
				return 100;
			}
			set
			{
				// Negative delays are dropped without error; zero is accepted, so the stored delay
				// is always 0 or more.
				if (value < 0) return;
				ViewState["ExpandDelay"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ExpandDelay", value));
			}
		}

		/// <summary>
		/// Gets or sets the expand animation easing.
		/// </summary>
		[C1Description("C1MenuItem.ExpandEasing")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(Easing.EaseInOutCubic)]
		[Json(true, true, Easing.EaseInOutCubic)]
		[C1Category("Category.Behavior")]
		public Easing ExpandEasing
		{
			get
			{
				if (ViewState["ExpandEasing"] != null)
				{
					return (Easing)ViewState["ExpandEasing"];
				}
				return Easing.EaseInOutCubic;
			}
			set
			{
				ViewState["ExpandEasing"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ExpandEasing", value));
			}
		}

		/// <summary>
		/// Gets or sets the animation effect name to use when collapsing menu item child menu.
		/// </summary>
		[C1Description("C1MenuItem.CollapseAnimation")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(AnimationEffect.None)]
		[Json(true, true, AnimationEffect.None)]
		[C1Category("Category.Behavior")]
		public AnimationEffect CollapseAnimation
		{
			get
			{
				if (ViewState["CollapseAnimation"] != null)
				{
					return (AnimationEffect)ViewState["CollapseAnimation"];
				}
				return AnimationEffect.None;
			}
			set
			{
				ViewState["CollapseAnimation"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "CollapseAnimation", value));
			}
		}

		/// <summary>
		/// Gets or sets the animation duration to use when collapsing menu item child menu.
		/// </summary>
		[C1Description("C1MenuItem.CollapseDuration")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(500)]
		[Json(true, true, 500)]
		[C1Category("Category.Behavior")]
		public int CollapseDuration
		{
			get
			{
				if (ViewState["CollapseDuration"] != null)
				{
					return (int)ViewState["CollapseDuration"];
				}
				return 500;
			}
			set
			{
				// Same rule as ExpandDuration: a value below 1 leaves the current collapse
				// duration unchanged and raises no change notification.
				if (value < 1) return;
				ViewState["CollapseDuration"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "CollapseDuration", value));
			}
		}

		/// <summary>
		/// Gets or sets the collapse delay.
		/// </summary>
		[C1Description("C1MenuItem.CollapseDelay")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(100)]
		[Json(true, true, 100)]
		[C1Category("Category.Behavior")]
		public int CollapseDelay
		{
			get
			{
				if (ViewState["CollapseDelay"] != null)
				{
					return (int)ViewState["CollapseDelay"];
				}
				return 100;
			}
			set
			{
				// Negative values are ignored and raise no notification; zero is kept, so the
				// collapse can start with no delay.
				if (value < 0) return;
				ViewState["CollapseDelay"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "CollapseDelay", value));
			}
		}

		/// <summary>
		/// Gets or sets the collapse animation easing.
		/// </summary>
		[C1Description("C1MenuItem.CollapseEasing")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(Easing.EaseInOutCubic)]
		[Json(true, true, Easing.EaseInOutCubic)]
		[C1Category("Category.Behavior")]
		public Easing CollapseEasing
		{
			get
			{
				if (ViewState["CollapseEasing"] != null)
				{
					return (Easing)ViewState["CollapseEasing"];
				}
				return Easing.EaseInOutCubic;
			}
			set
			{
				ViewState["CollapseEasing"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "CollapseEasing", value));
			}
		}

		
		#region INestedGroupSupport
		/// <summary>
		/// Gets or sets the css class name for nested menu group.
		/// </summary>
		[C1Description("C1MenuItem.NestedGroupCssClass")]
		[Layout(LayoutType.Appearance)]
		[DefaultValue("")]
		[C1Category("Category.Appearance")]
		public virtual string NestedGroupCssClass
		{
			// The Nested group settings raise no change notification, unlike the animation and
			// link properties above.
			get
			{
				if (ViewState["NestedGroupCssClass"] != null)
					return (string)ViewState["NestedGroupCssClass"];
				return "";
			}
			set
			{
				ViewState["NestedGroupCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value that indicates whether to show check-box at each item.
		/// </summary>
		[C1Description("C1MenuItem.NestedGroupCheckable")]
		[DefaultValue(false)]
		[Json(true)]
		[C1Category("Category.Behavior")]
		public virtual bool NestedGroupCheckable
		{
			get
			{
				return ViewState["NestedGroupCheckable"] != null ? (bool)ViewState["NestedGroupCheckable"] : false;
			}
			set
			{
				ViewState["NestedGroupCheckable"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the orientation of the nested menu items.
		/// </summary>
		[C1Description("C1MenuItem.NestedGroupOrientation")]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		[DefaultValue(C1MenuItemsOrientation.Auto)]
		[Json(true)]
		[C1Category("Category.Behavior")]
		public virtual C1MenuItemsOrientation NestedGroupOrientation
		{
			get
			{
				if (ViewState["NestedGroupOrientation"] != null)
					return (C1MenuItemsOrientation)ViewState["NestedGroupOrientation"];
				return C1MenuItemsOrientation.Auto;
			}
			set
			{
				ViewState["NestedGroupOrientation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the menu items.
		/// </summary>
		[C1Description("C1MenuItem.NestedGroupWidth")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue(typeof(Unit), "")]
		[Json(true, true, "")]
		[C1Category("Category.Behavior")]
		public virtual Unit NestedGroupWidth
		{
			get
			{
				if (ViewState["NestedGroupWidth"] != null)
					return (Unit)ViewState["NestedGroupWidth"];
				return Unit.Empty;
			}
			set
			{
				ViewState["NestedGroupWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the menu items.
		/// </summary>
		[C1Description("C1MenuItem.NestedGroupHeight")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue(typeof(Unit), "")]
		[Json(true, true, "")]
		[C1Category("Category.Behavior")]
		public virtual Unit NestedGroupHeight
		{
			get
			{
				if (ViewState["NestedGroupHeight"] != null)
					return (Unit)ViewState["NestedGroupHeight"];
				return Unit.Empty;
			}
			set
			{
				ViewState["NestedGroupHeight"] = value;
			}
		}

		#endregion

		/// <summary>
		/// Specifies the access key that allows you to quickly
		/// navigate to the Web server control.
		/// </summary>
		[C1Description("C1MenuItem.AccessKey")]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Accessibility")]
		[Json(true, true, "")]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
				RaiseItemPropertyChangedConditional(this, "AccessKey", value);
			}
		}

		/// <summary>
		/// Gets or sets a value determines whether this menu-item is check or not.
		/// </summary>
		[C1Description("C1MenuItem.Checked")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		public virtual bool Checked
		{
			get
			{
				return ViewState["Checked"] != null ? (bool)ViewState["Checked"] : false;
			}
			set
			{
				ViewState["Checked"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "Checked", value));
			}
		}

		/// <summary>
		/// Gets or sets the URL to link to when the item is clicked.
		/// </summary>
		[C1Description("C1MenuItem.NavigateUrl")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[UrlProperty()]
		[Bindable(true)]
		[C1Category("Category.Behavior")]
		public virtual string NavigateUrl
		{
			get
			{
				return ViewState["NavigateUrl"] == null
					? String.Empty
					: (string)ViewState["NavigateUrl"];
			}
			set
			{
				ViewState["NavigateUrl"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "NavigateUrl", value));
			}
		}

		/// <summary>
		/// Target options are: "_blank", "_top", "_self", "_parent".
		/// </summary>
		[C1Description("C1MenuItem.Target")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[C1Category("Category.Behavior")]
		public virtual string Target
		{
			get
			{
				return ViewState["Target"] == null ? String.Empty : (string)ViewState["Target"];
			}
			set
			{
				ViewState["Target"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "Target", value));
			}
		}

		/// <summary>
		/// Gets or sets the text caption for the item.
		/// </summary>
		[C1Description("C1MenuItem.Text")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[C1Category("Category.Behavior")]
		public virtual string Text
		{
			get
			{
				return ViewState["Text"] == null ? String.Empty : (string)ViewState["Text"];
			}
			set
			{
				ViewState["Text"] = value;
				RaiseItemPropertyChangedConditional(this, "Text", value);
			}
		}

		/// <summary>
		/// Gets or sets the image to display for the item.
		/// </summary>
		[C1Description("C1MenuItem.ImageUrl")]
		[Layout(LayoutType.Appearance)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[UrlProperty()]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[C1Category("Category.Appearance")]
		public virtual string ImageUrl
		{
			get
			{
				return ViewState["ImageUrl"] == null
					? String.Empty
					: (string)ViewState["ImageUrl"];
			}
			set
			{
				ViewState["ImageUrl"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ImageUrl", value));
			}
		}

		/// <summary>
		/// Gets or sets the disabled image to display for the button.
		/// </summary>
		[C1Description("C1MenuItem.DisabledImageUrl")]
		[Layout(LayoutType.Appearance)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[UrlProperty()]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[C1Category("Category.Appearance")]
		public virtual string DisabledImageUrl
		{
			get
			{
				return ViewState["DisabledImageUrl"] == null
					? String.Empty
					: (string)ViewState["DisabledImageUrl"];
			}
			set
			{
				ViewState["DisabledImageUrl"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "DisabledImageUrl", value));
			}
		}

		/// <summary>
		/// Gets or sets the image to display for the item when cursor over the item.
		/// </summary>
		[C1Description("C1MenuItem.MouseOverImageUrl")]
		[Layout(LayoutType.Appearance)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[UrlProperty()]
		[Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[C1Category("Category.Appearance")]
		public virtual string MouseOverImageUrl
		{
			get
			{
				return ViewState["MouseOverImageUrl"] == null
					? String.Empty
					: (string)ViewState["MouseOverImageUrl"];
			}
			set
			{
				ViewState["MouseOverImageUrl"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "MouseOverImageUrl", value));
			}
		}

		/// <summary>
		/// Gets or sets the position of the image in the item.
		/// </summary>
		[C1Description("C1MenuItem.ImagePosition")]
		[Layout(LayoutType.Appearance)]
		[DefaultValue(ImagePosition.Left)]
		[Json(true, true, ImagePosition.Left)]
		[C1Category("Category.Appearance")]
		public ImagePosition ImagePosition
		{
			get
			{
				if (ViewState["ImagePosition"] != null)
				{
					return (ImagePosition)ViewState["ImagePosition"];
				}
				return ImagePosition.Left;
			}
			set
			{
				ViewState["ImagePosition"] = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ImagePosition", value));
			}
		}

		/// <summary>
		/// Gets or sets the width of the image used in item.
		/// </summary>
		[C1Description("C1MenuItem.ImageWidth")]
		[DefaultValue(typeof(Unit), "")]
		[Json(true, true, "")]
		public virtual Unit ImageWidth
		{
			get
			{
				return this._imageWidth;
			}
			set
			{
				this._imageWidth = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ImageWidth", value));
			}
		}
		/// <summary>
		/// Image width and height live in plain fields, not ViewState, so values set after the
		/// initial load are not kept across postbacks the way the other properties are.
		/// </summary>
		Unit _imageWidth = Unit.Empty;

		/// <summary>
		/// Gets or sets the height of the image used in item.
		/// </summary>
		[C1Description("C1MenuItem.ImageHeight")]
		[DefaultValue(typeof(Unit), "")]
		[Json(true, true, "")]
		public virtual Unit ImageHeight
		{
			get
			{
				return this._imageHeight;
			}
			set
			{
				this._imageHeight = value;
				RaiseItemPropertyChangedConditional(new C1ItemPropertyChangedEventArgs(this, "ImageHeight", value));
			}
		}
		/// <summary>
		/// Like _imageWidth, this is a plain field and does not round-trip through ViewState.
		/// </summary>
		Unit _imageHeight = Unit.Empty;

		/// <summary>
		/// Gets or sets the tooltip to display for the current item.
		/// </summary>
		[C1Description("C1MenuItem.ToolTip")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
				RaiseItemPropertyChangedConditional(this, "ToolTip", value);
			}
		}

		/// <summary>
		/// Gets or sets the height of each menu item.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of each menu item.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Renders HTML opening anchor tag if <see cref="NavigateUrl"/> is specified.
		/// </summary>
		/// <param name="writer"><see cref="HtmlTextWriter"/> to write output to.</param>
		protected override void RenderItemContents(HtmlTextWriter writer)
		{
			string cssAdd = "";
			cssAdd = " C1Link";
			if (!Enabled)
				cssAdd += " C1Disabled";
			// C1Closed is added only when at least one child is visible; an item whose children
			// are all hidden renders as a leaf.
			if (Items.Count > 0)
			{
				bool hasVisible = false;
				for (int i = 0; i < Items.Count; i++)
				{
					if (this.Items[i].Visible)
					{
						hasVisible = true;
						break;
					}
				}
				if (hasVisible)
					cssAdd += " C1Closed";
			}
			if(Checked)
				cssAdd += " C1Checked";

			// The leading space is built in and then trimmed, so the class attribute never starts
			// with a blank, even when only C1Link is present.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssAdd.Trim());
			writer.AddAttribute(HtmlTextWriterAttribute.Href, Menu.DetermineHrefAttribute(this));
			if (Target.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Target, Target);
			// The first item of a top-level menu takes the menu's own AccessKey, which overrides
			// the item's key; otherwise the item's key is used when it is non-empty.
			if (Index == 0 && Owner is C1Menu && Menu.AccessKey != string.Empty)
				writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, Menu.AccessKey);
			else if(AccessKey != string.Empty)
				writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, AccessKey);

			writer.RenderBeginTag(HtmlTextWriterTag.A);

			// A templated item renders its template instead of the text node, so Text and the
			// images are not written in that case.
			if (IsTemplated())
				RenderTemplateContainer(writer);
			else
				RenderTextNode(writer);

			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders text and image if available.
		/// </summary>
		/// <param name="writer"><see cref="HtmlTextWriter"/> to write output to.</param>
		protected virtual void RenderTextNode(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1TextNode");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			// The image is written before the text only for Left and after it only for Right; any
			// other ImagePosition value renders text with no image.
			if (GetConditionalImageUrl() != string.Empty && ImagePosition == ImagePosition.Left)
				RenderImage(writer);
			writer.Write(Text);
			if (GetConditionalImageUrl() != String.Empty && ImagePosition == ImagePosition.Right)
				RenderImage(writer);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Determines which image url to use.
		/// </summary>
		/// <returns>Returns image url to use.</returns>
		private string GetConditionalImageUrl()
		{
			// The disabled image is used only when the item is disabled and DisabledImageUrl is
			// non-empty; otherwise ImageUrl is used, even for a disabled item.
			if (!this.Enabled && !string.IsNullOrEmpty(DisabledImageUrl))
				return DisabledImageUrl;
			else
			{
				return ImageUrl;
			}
		}

		/// <summary>
		/// Renders HTML img tag if <see cref="ImageUrl"/> is specified.
		/// </summary>
		/// <param name="writer"><see cref="HtmlTextWriter"/> to write output to.</param>
		private void RenderImage(HtmlTextWriter writer)
		{
			// The tooltip doubles as the alt text; an empty ToolTip yields an empty alt attribute.
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, ToolTip);
			// Resolve the image path; in design mode prefer the physical file when it exists.
			if (Page != null)
			{
				// Src is written only when the item is on a page, because ResolveClientUrl needs a
				// page context; without one the img has no src.
				string resolvedPath = ResolveClientUrl(GetConditionalImageUrl());
				// In the designer a client-relative URL cannot be loaded, so the physical file
				// path is used instead when that file exists on disk.
				if(DesignMode)
				{
					string physicalPath = Common.ResolvePhysicalPath(this.Menu, resolvedPath);
					if (File.Exists(physicalPath))
					{
						resolvedPath = physicalPath;
					}
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Src, resolvedPath);
			}
			// The CSS class is derived from the position and from the same conditional URL that
			// was chosen for src, so a disabled image gets classes that match it.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, C1Menu.DetermineImageCssClass(ImagePosition, GetConditionalImageUrl()));
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
			if (!ImageWidth.IsEmpty)
				writer.AddAttribute(HtmlTextWriterAttribute.Width, ImageWidth.ToString());
			if (!ImageHeight.IsEmpty)
				writer.AddAttribute(HtmlTextWriterAttribute.Height, ImageHeight.ToString());
			// The disabled attribute is added together with the C1Disabled class on the anchor, so
			// both the link and the image show the disabled state.
			if (!Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Determines the LI tag's class attributes for the item.
		/// </summary>
		/// <returns>Returns LI tag's class to render.</returns>
		protected override string DetermineListItemCssClasses()
		{
			// The base classes come first and C1MenuItem is appended after a space; this returns "
			// C1MenuItem" when the base returns an empty string.
			string cssClass = base.DetermineListItemCssClasses();
			cssClass += " ";
			cssClass += "C1MenuItem";
			return cssClass;
		}
	}
}
