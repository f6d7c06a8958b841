/*
 * Provides an ASP.NET server control that renders a hidden tooltip popup as a tree of div elements
 * and hands its settings to an embedded client script. Most settings are kept in ViewState with
 * fixed defaults. During Render they are written into a JSON data field, and script descriptors
 * are registered with the current script manager. On postback, LoadPostData reads the same JSON
 * back and keeps a request key ID and value. During an asynchronous postback, OnPreRender empties
 * the inner UpdatePanel and raises AjaxUpdate with that key and panel. The layout methods pass the
 * whole control to a serializer to save or load its settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using C1.Util;
using C1.Web.UI.Controls.C1ComboBox;
using C1.Web.UI.Controls.Licensing;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Localization;
using C1.Web.UI.Utils;

[assembly: WebResource("C1.Web.UI.Controls.C1ToolTip.Resources.C1ToolTipClient.js", "application/x-javascript")]
[assembly: WebResource("C1.Web.UI.Controls.Shared.C1StaticResource.js", "application/x-javascript", PerformSubstitution = true)]

#pragma warning disable 1591

namespace C1.Web.UI.Controls.C1ToolTip
{
	/// <summary>
	/// The license provider attribute lets the constructor validate the license.
	/// ParseChildren(true) makes inner markup set properties such as Template and TargetControls
	/// instead of adding child controls. IPostBackDataHandler lets LoadPostData read the posted
	/// JSON data.
	/// </summary>
	[LicenseProvider()]
    [ToolboxData("<{0}:C1ToolTip runat=server></{0}:C1ToolTip>")]
	[ParseChildren(true)]
	[Designer("C1.Web.UI.Design.C1ToolTipDesigner, C1.Web.UI.Design.3")]
    [ToolboxBitmap(typeof(C1ToolTip), "C1ToolTip.png")]
	public class C1ToolTip : C1.Web.UI.C1ThemeableControl, INamingContainer, IPostBackDataHandler
	{
		// <div class="C1ToolTip C1ToolTip_{VisualStyle}">
		const string CONST_CSS_POSITION = "C1ttPosition";
		/// <summary>
		/// CSS class names put on the generated elements by CreateChildControls. The invisible
		/// class is appended to the close button class when CloseBehavior is Auto or Sticky.
		/// </summary>
		const string CONST_CSS_CALLOUT = "C1ttCallout";
		const string CONST_CSS_TITLEBAR = "C1ttTitleBar";
		const string CONST_CSS_TITLE = "C1ttTitle";
		const string CONST_CSS_CLOSEBUTTON = "C1ttCloseBtn";
		const string CONST_CSS_CONTENTBAR = "C1ttContentBar";
		const string CONST_CSS_SCROLLCONTAINER = "C1ttScrollContainer";
		const string CONST_CSS_INVISIBLE = "C1ttInvisible";

		/// <summary>
		/// Fixed IDs for the two lazily created inner controls. Inside this naming container they
		/// get the same client IDs on every request.
		/// </summary>
		const string CONST_ID_UPDATEPANEL = "C1ttUpdatepanelID";
		const string CONST_ID_ROUNDCORNERPANEL = "C1ttRoundCornerPanelID";

		// Jsonserializeble member variables
		C1.Web.UI.Interfaces.JsonSerializableHelper _jsonSerializeableImpl;

		/// <summary>
		/// Created on the first read of TargetControls, with this control passed as its owner.
		/// </summary>
		C1ToolTipTargetControlCollection _targetControls;
		/// <summary>
		/// Set from inner markup. CreateChildControls hands it to the UpdatePanel as its content
		/// template.
		/// </summary>
		ITemplate _template;
		/// <summary>
		/// Created on the first read of the UpdatePanel property and reused afterwards, including
		/// after CreateChildControls clears Controls.
		/// </summary>
		UpdatePanel _updatePanel;

		/// <summary>
		/// Created on the first read of ScrollSettings. Its content width and height are copied
		/// onto the content bar in CreateChildControls.
		/// </summary>
		DOMScrollBehaviorSettings _scrollSettings;
		/// <summary>
		/// Created on the first read of RoundCornerPanel. It wraps the title bar and scroll
		/// container inside the position element.
		/// </summary>
		C1RoundedCornerPanelBase _roundCornerPanel;

		// Children HTML elements, in order.
		HtmlGenericControl _position;
		HtmlGenericControl _callout;
		HtmlGenericControl _titleBar;
		HtmlGenericControl _titleElement;
		/// <summary>
		/// The close button is built as an anchor, not a div, so BuildHtmlElement also gives it an
		/// empty javascript href.
		/// </summary>
		HtmlGenericControl _closeBtn;
		HtmlGenericControl _contentBar;
		HtmlGenericControl _scrollContainer;

		/// <summary>
		/// True when license validation succeeded or the request is local. OnPreRender passes it to
		/// LicCheck.
		/// </summary>
		internal bool _productLicensed;

		/// <summary>
		/// Validates the license first, then builds the helper that writes and reads the JSON data
		/// field in Render and LoadPostData.
		/// </summary>
		public C1ToolTip()
		{
			C1.Util.Licensing.LicenseInfo licenseInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ToolTip), this);
			// A failed license on a local host still counts as licensed for this flag.
			_productLicensed = licenseInfo.IsValid || licenseInfo.IsLocalHost;

            // The control is passed twice, as both arguments of the helper.
            _jsonSerializeableImpl = new JsonSerializableHelper(this, this);
		}

		/// <summary>
		/// Hidden from the property grid and IntelliSense. It still reads and writes the base value
		/// unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}

		/// <summary>
		/// Lazily creates the rounded corner panel on first access, so every caller in
		/// CreateChildControls works with the same instance.
		/// </summary>
		C1RoundedCornerPanelBase RoundCornerPanel
		{
			get
			{
				if (_roundCornerPanel == null)
				{
					_roundCornerPanel = new C1RoundedCornerPanelBase();
					// The "C1tt" prefix matches the prefix of the CSS class constants above.
					_roundCornerPanel.ClassPrefix = "C1tt";
					_roundCornerPanel.ID = CONST_ID_ROUNDCORNERPANEL;
				}

				return _roundCornerPanel;
			}
		}

		#region ** picker
		/// <summary>
		/// Animation to display when performing show.
		/// </summary>
		[C1Description("C1ToolTip.ShowAnimation")]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[DefaultValue(AnimationEffect.Apply)]
		[Json(true, false, AnimationEffect.Apply)]
		public AnimationEffect ShowAnimation
		{
			// An unset ViewState entry yields AnimationEffect.Apply, which matches the
			// DefaultValue attribute.
			get
			{
				var obj = this.ViewState["ShowAnimation"];
				if (obj == null)
				{
					return AnimationEffect.Apply;
				}
				else
				{
					return (AnimationEffect)this.ViewState["ShowAnimation"];
				}
			}
			set
			{
				this.ViewState["ShowAnimation"] = value;
			}
		}

		/// <summary>
		/// Show animation length. The default is 500 when unset.
		/// </summary>
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[DefaultValue(500)]
		[C1Description("C1ToolTip.ShowDuration")]
		[Json(true, false, 500)]
		public int ShowDuration
		{
			get
			{
				var obj = this.ViewState["ShowDuration"];
				if (obj == null)
				{
					return 500;
				}
				else
				{
					return (int)this.ViewState["ShowDuration"];
				}
			}
			set
			{
				// Negative values are ignored without error. For example, setting -1 leaves 500 if
				// the property was never set, or the last stored value if it was.
				if (value < 0)
				{
					return;
				}
				this.ViewState["ShowDuration"] = value;
			}
		}

		/// <summary>
		/// Delay before showing, 100 by default. As with ShowDuration, the setter drops negative
		/// values.
		/// </summary>
		[C1Description("C1ToolTip.ShowDelay")]
		[C1Category("Category.Behavior")]
		[DefaultValue(100)]
		[Json(true, true, 100)]
		[Layout(LayoutType.Behavior)]
		public int ShowDelay
		{
			get
			{
				var obj = this.ViewState["ShowDelay"];
				if (obj == null)
				{
					return 100;
				}
				else
				{
					return (int)this.ViewState["ShowDelay"];
				}
			}
			set
			{
				if (value < 0)
				{
					return;
				}
				this.ViewState["ShowDelay"] = value;
			}
		}

		/// <summary>
		/// Falls back to Easing.InOutQuad when nothing has been stored.
		/// </summary>
		[C1Description("C1ToolTip.ShowEasing")]
		[Json(true, true, Easing.InOutQuad)]
		[DefaultValue(Easing.InOutQuad)]
		[NotifyParentProperty(true)]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		public Easing ShowEasing
		{
			get
			{
				var obj = this.ViewState["ShowEasing"];
				if (obj == null)
				{
					return Easing.InOutQuad;
				}
				else
				{
					return (Easing)this.ViewState["ShowEasing"];
				}
			}
			set
			{
				this.ViewState["ShowEasing"] = value;
			}
		}

		/// <summary>
		/// Animation to display when performing hide.
		/// </summary>
		[C1Description("C1ToolTip.HideAnimation")]
		[Layout(LayoutType.Behavior)]
		[Json(true, false, AnimationEffect.Apply)]
		[C1Category("Category.Behavior")]
		[DefaultValue(AnimationEffect.Apply)]
		public AnimationEffect HideAnimation
		{
			// Falls back to AnimationEffect.Apply when unset, like ShowAnimation.
			get
			{
				var obj = this.ViewState["HideAnimation"];
				if (obj == null)
				{
					return AnimationEffect.Apply;
				}
				else
				{
					return (AnimationEffect)this.ViewState["HideAnimation"];
				}
			}
			set
			{
				this.ViewState["HideAnimation"] = value;
			}
		}

		/// <summary>
		/// Hide animation length, 500 by default. Negative values are ignored by the setter.
		/// </summary>
		[DefaultValue(500)]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		[C1Description("C1ToolTip.HideDuration")]
		[Json(true, false, 500)]
		public int HideDuration
		{
			get
			{
				var obj = this.ViewState["HideDuration"];
				if (obj == null)
				{
					return 500;
				}
				else
				{
					return (int)this.ViewState["HideDuration"];
				}
			}
			set
			{
				if (value < 0)
				{
					return;
				}
				this.ViewState["HideDuration"] = value;
			}
		}

		/// <summary>
		/// Delay before hiding, 100 by default. Negative values are ignored.
		/// </summary>
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue(100)]
		[C1Description("C1ToolTip.HideDelay")]
		[Json(true, true, 100)]
		public int HideDelay
		{
			get
			{
				var obj = this.ViewState["HideDelay"];
				if (obj == null)
				{
					return 100;
				}
				else
				{
					return (int)this.ViewState["HideDelay"];
				}
			}
			set
			{
				if (value < 0)
				{
					return;
				}
				this.ViewState["HideDelay"] = value;
			}
		}

		/// <summary>
		/// Falls back to Easing.InOutQuad when unset.
		/// </summary>
		[C1Description("C1ToolTip.HideEasing")]
		[Json(true, true, Easing.InOutQuad)]
		[DefaultValue(Easing.InOutQuad)]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		public Easing HideEasing
		{
			get
			{
				var obj = this.ViewState["HideEasing"];
				if (obj == null)
				{
					return Easing.InOutQuad;
				}
				else
				{
					return (Easing)this.ViewState["HideEasing"];
				}
			}
			set
			{
				this.ViewState["HideEasing"] = value;
			}
		}

		/// <summary>
		/// Besides being serialized, this is read in CreateChildControls. Auto and Sticky render
		/// the close button with the invisible class, and any other value renders it without that
		/// class.
		/// </summary>
		[C1Category("Category.Behavior")]
		[Json(true, true, CloseBehavior.Auto)]
		[C1Description("C1ToolTip.CloseBehavior")]
		[DefaultValue(CloseBehavior.Auto)]
		[Layout(LayoutType.Behavior)]
		public CloseBehavior CloseBehavior
		{
			get
			{
				var obj = this.ViewState["CloseBehavior"];
				if (obj == null)
				{
					return CloseBehavior.Auto;
				}
				else
				{
					return (CloseBehavior)this.ViewState["CloseBehavior"];
				}
			}
			set
			{
				this.ViewState["CloseBehavior"] = value;
			}
		}

		/// <summary>
		/// Hidden from designers. It passes straight through to the base property.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}


		/// <summary>
		/// Defaults to 0. Negative values are dropped, so the stored value is never below zero.
		/// </summary>
		[C1Description("C1ToolTip.AutoCloseDelay")]
		[DefaultValue(0)]
		[C1Category("Category.Behavior")]
		[Json(true, true, 0)]
		[Layout(LayoutType.Behavior)]
		public int AutoCloseDelay
		{
			get
			{
				var obj = this.ViewState["AutoCloseDelay"];
				if (obj == null)
				{
					return 0;
				}
				else
				{
					return (int)this.ViewState["AutoCloseDelay"];
				}
			}
			set
			{
				if (value < 0)
				{
					return;
				}
				this.ViewState["AutoCloseDelay"] = value;
			}
		}

		/// <summary>
		/// Defaults to false when no value has been stored.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1ToolTip.AutoTooltipify")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[Layout(LayoutType.Behavior)]
		public bool AutoTooltipify
		{
			get
			{
				var obj = this.ViewState["AutoTooltipify"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)this.ViewState["AutoTooltipify"];
				}
			}
			set
			{
				this.ViewState["AutoTooltipify"] = value;
			}
		}

		/// <summary>
		/// A non-empty height is written as an inline style on both the root element and the scroll
		/// container in CreateChildControls.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue(typeof(Unit), "")]
		[Layout(LayoutType.Sizing)]
		[Json(true)]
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
		/// Defaults to false. The value only reaches the client through the JSON data.
		/// </summary>
		[C1Description("C1ToolTip.Modal")]
		[DefaultValue(false)]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[Json(true, true, false)]
		public bool Modal
		{
			get
			{
				var obj = this.ViewState["Modal"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)this.ViewState["Modal"];
				}
			}
			set
			{
				this.ViewState["Modal"] = value;
			}
		}

		/// <summary>
		/// Defaults to false when unset.
		/// </summary>
		[C1Description("C1ToolTip.MouseTrailing")]
		[DefaultValue(false)]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[Json(true, true, false)]
		public bool MouseTrailing
		{
			get
			{
				var obj = this.ViewState["MouseTrailing"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)this.ViewState["MouseTrailing"];
				}
			}
			set
			{
				this.ViewState["MouseTrailing"] = value;
			}
		}

		/// <summary>
		/// Horizontal offset. Unlike the timing properties, the setter accepts negative values.
		/// </summary>
		[Json(true, true, 0)]
		[C1Description("C1ToolTip.OffsetX")]
		[DefaultValue(0)]
		[Layout(LayoutType.Sizing)]
		[C1Category("Category.Appearance")]
		public int OffsetX
		{
			get
			{
				var obj = this.ViewState["OffsetX"];
				if (obj == null)
				{
					return 0;
				}
				else
				{
					return (int)this.ViewState["OffsetX"];
				}
			}
			set
			{
				this.ViewState["OffsetX"] = value;
			}
		}

		/// <summary>
		/// Vertical offset, default 0. Negative values are stored as given.
		/// </summary>
		[Json(true, true, 0)]
		[C1Description("C1ToolTip.OffsetY")]
		[DefaultValue(0)]
		[Layout(LayoutType.Sizing)]
		[C1Category("Category.Appearance")]
		public int OffsetY
		{
			get
			{
				var obj = this.ViewState["OffsetY"];
				if (obj == null)
				{
					return 0;
				}
				else
				{
					return (int)this.ViewState["OffsetY"];
				}
			}
			set
			{
				this.ViewState["OffsetY"] = value;
			}
		}

		/// <summary>
		/// The enum type shares the property's name, so the full namespace is written out to pick
		/// the type.
		/// </summary>
		[C1Description("C1ToolTip.Position")]
		[Json(true, true, C1.Web.UI.Controls.C1ToolTip.Position.Auto)]
		[DefaultValue(C1.Web.UI.Controls.C1ToolTip.Position.Auto)]
		[Layout(LayoutType.Sizing)]
		[C1Category("Category.Appearance")]
		public C1.Web.UI.Controls.C1ToolTip.Position Position
		{
			get
			{
				var obj = this.ViewState["Position"];
				if (obj == null)
				{
					return C1.Web.UI.Controls.C1ToolTip.Position.Auto;
				}
				else
				{
					return (C1.Web.UI.Controls.C1ToolTip.Position)this.ViewState["Position"];
				}
			}
			set
			{
				this.ViewState["Position"] = value;
			}
		}

		/// <summary>
		/// Defaults to RelativeTo.Element when unset, and is written out with the full namespace
		/// for the same reason as Position.
		/// </summary>
		[DefaultValue(C1.Web.UI.Controls.C1ToolTip.RelativeTo.Element)]
		[C1Description("C1ToolTip.RelativeTo")]
		[Json(true, true, C1.Web.UI.Controls.C1ToolTip.RelativeTo.Element)]
		[Layout(LayoutType.Sizing)]
		[C1Category("Category.Appearance")]
		public C1.Web.UI.Controls.C1ToolTip.RelativeTo RelativeTo
		{
			get
			{
				var obj = this.ViewState["RelativeTo"];
				if (obj == null)
				{
					return C1.Web.UI.Controls.C1ToolTip.RelativeTo.Element;
				}
				else
				{
					return (C1.Web.UI.Controls.C1ToolTip.RelativeTo)this.ViewState["RelativeTo"];
				}
			}
			set
			{
				this.ViewState["RelativeTo"] = value;
			}
		}

		/// <summary>
		/// One of the few boolean settings that defaults to true.
		/// </summary>
		[Json(true, true, true)]
		[C1Description("C1ToolTip.ShowCallOut")]
		[DefaultValue(true)]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		public bool ShowCallOut
		{
			get
			{
				var obj = this.ViewState["ShowCallOut"];
				if (obj == null)
				{
					return true;
				}
				else
				{
					return (bool)this.ViewState["ShowCallOut"];
				}
			}
			set
			{
				this.ViewState["ShowCallOut"] = value;
			}
		}

		/// <summary>
		/// Defaults to ShowEvent.OnMouseOver when unset.
		/// </summary>
		[DefaultValue(C1.Web.UI.Controls.C1ToolTip.ShowEvent.OnMouseOver)]
		[Json(true, true, C1.Web.UI.Controls.C1ToolTip.ShowEvent.OnMouseOver)]
		[C1Description("C1ToolTip.ShowEvent")]
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		public C1.Web.UI.Controls.C1ToolTip.ShowEvent ShowEvent
		{
			get
			{
				var obj = this.ViewState["ShowEvent"];
				if (obj == null)
				{
					return C1.Web.UI.Controls.C1ToolTip.ShowEvent.OnMouseOver;
				}
				else
				{
					return (C1.Web.UI.Controls.C1ToolTip.ShowEvent)this.ViewState["ShowEvent"];
				}
			}
			set
			{
				this.ViewState["ShowEvent"] = value;
			}
		}

		[Browsable(false)]
		[C1Description("C1ToolTip.TargetControls")]
		[C1Category("Category.Misc")]
		[MergableProperty(false)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.All)]
		[Layout(LayoutType.Bindings)]
		[Json(true)]
		public C1ToolTipTargetControlCollection TargetControls
		{
			// Never returns null. The collection is built on first access and is not kept in
			// ViewState.
			get
			{
				if (_targetControls == null)
				{
					_targetControls = new C1ToolTipTargetControlCollection(this);
				}

				return _targetControls;
			}
		}

        [Json(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
        [C1Description("C1ToolTip.ScrollSettings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public DOMScrollBehaviorSettings ScrollSettings
		{
			// Never returns null. A fresh settings object is made on first access.
			get
			{
				if (_scrollSettings == null)
				{
					_scrollSettings = new DOMScrollBehaviorSettings();
				}

				return _scrollSettings;
			}
		}

		[Browsable(false)]
		[Bindable(false)]
		[DefaultValue(null)]
		[C1Description("C1ToolTip.Template")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateInstance(TemplateInstance.Single)]
		public ITemplate Template
		{
			// With TemplateInstance.Single, the controls in the template can be reached as page
			// fields. The template is only applied in CreateChildControls, and only when it is not
			// null.
			get
			{
				return _template;
			}
			set
			{
				_template = value;
			}
		}

		[C1Category("Category.Behavior")]
		[C1Description("C1ToolTip.Text")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		public string Text
		{
			// The raw string is stored. On read it is passed through UTFSupport.EncodeString, and
			// an unset value returns an empty string without encoding.
			get
			{
				var obj = this.ViewState["Text"];
				if (obj == null)
				{
					return string.Empty;
				}
				else
				{
					return C1.Web.UI.Utils.UTFSupport.EncodeString((string)this.ViewState["Text"]);
				}
			}
			set
			{
				this.ViewState["Text"] = value;
			}
		}

		[C1Category("Category.Behavior")]
		[C1Description("C1ToolTip.Title")]
		[DefaultValue("")]
		[Layout(LayoutType.Behavior)]
		[Json(true, true, "")]
		public string Title
		{
			// Same pattern as Text: stored raw, encoded by UTFSupport.EncodeString when read, and
			// empty when unset.
			get
			{
				var obj = this.ViewState["Title"];
				if (obj == null)
				{
					return string.Empty;
				}
				else
				{
					return C1.Web.UI.Utils.UTFSupport.EncodeString((string)this.ViewState["Title"]);
				}
			}
			set
			{
				this.ViewState["Title"] = value;
			}
		}

		[DefaultValue("")]
		[C1Category("Category.Behavior")]
		[C1Description("C1ToolTip.ToolTipZoneID")]
		[Json(true, true, "")]
		[Layout(LayoutType.Behavior)]
		public string ToolTipZoneID
		{
			// Returned as stored, with no encoding, or an empty string when unset.
			get
			{
				var obj = this.ViewState["ToolTipZoneID"];
				if (obj == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["ToolTipZoneID"];
				}
			}
			set
			{
				this.ViewState["ToolTipZoneID"] = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public UpdatePanel UpdatePanel
		{
			// Lazily created with a fixed ID. Conditional mode keeps it from refreshing on every
			// asynchronous postback of the page. CreateChildControls places it inside the content
			// bar.
			get
			{
				if (_updatePanel == null)
				{
					_updatePanel = new UpdatePanel();
					_updatePanel.ID = CONST_ID_UPDATEPANEL;
					_updatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
				}
				return _updatePanel;
			}
		}

		[Json(true)]
		public override bool UseEmbeddedVisualStyles
		{
			// Overridden only to attach the Json attribute. The value is the base value.
			get
			{
				return base.UseEmbeddedVisualStyles;
			}
			set
			{
				base.UseEmbeddedVisualStyles = value;
			}
		}

		public override string[] EmbeddedVisualStyles
		{
			// A new array with the five built-in style names is returned on every read, so
			// changing the result does not affect later reads.
			get
			{
				return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
			}
		}

		[Json(true, true, false)]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue(false)]
		[C1Description("C1ToolTip.VisibleOnPageLoad")]
		public bool VisibleOnPageLoad
		{
			// Defaults to false. The server still renders the root with display:none, so any
			// showing on load happens client side.
			get
			{
				var obj = this.ViewState["VisibleOnPageLoad"];
				if (obj == null)
				{
					return false;
				}
				else
				{
					return (bool)this.ViewState["VisibleOnPageLoad"];
				}
			}
			set
			{
				this.ViewState["VisibleOnPageLoad"] = value;
			}
		}

		public override string VisualStyle
		{
			// A pass-through whose value GetVisualStyleCssClassName turns into the root CSS class.
			get
			{
				return base.VisualStyle;
			}
			set
			{
				base.VisualStyle = value;
			}
		}

		[DefaultValue("~/C1WebControls/VisualStyles")]
		public override string VisualStylePath
		{
			// Overridden to declare "~/C1WebControls/VisualStyles" as the designer default. The
			// getter returns the base value.
			get
			{
				return base.VisualStylePath;
			}
			set
			{
				base.VisualStylePath = value;
			}
		}

		[C1Category("Category.Appearance")]
		[DefaultValue(typeof(Unit), "")]
		[Json(true)]
		[Layout(LayoutType.Sizing)]
		public override Unit Width
		{
			// A non-empty width is copied as inline style onto the root element and the scroll
			// container in CreateChildControls.
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}
		#endregion
		#region ClientSideEvent
		[C1Category("Category.ClientSideEvents")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("args")]
		[C1Description("C1ToolTip.OnClientBeforeHide")]
		public string OnClientBeforeHide
		{
			// Client handler script for the event before hiding. An unset entry reads back as an
			// empty string.
			get
			{
				if (this.ViewState["OnClientBeforeHide"] == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["OnClientBeforeHide"];
				}
			}
			set
			{
				// An empty string is stored as null, so an empty assignment reads back the same as
				// never setting the property.
				this.ViewState["OnClientBeforeHide"] = value == string.Empty ? null : value;
			}
		}

		[C1Category("Category.ClientSideEvents")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("args")]
		[C1Description("C1ToolTip.OnClientBeforeShow")]
		public string OnClientBeforeShow
		{
			// Reads back an empty string when no handler script has been stored.
			get
			{
				if (this.ViewState["OnClientBeforeShow"] == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["OnClientBeforeShow"];
				}
			}
			set
			{
				// Empty input becomes null, as for the other client-event setters.
				this.ViewState["OnClientBeforeShow"] = value == string.Empty ? null : value;
			}
		}

		[C1Category("Category.ClientSideEvents")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("args")]
		[C1Description("C1ToolTip.OnClientHide")]
		public string OnClientHide
		{
			// Returns the stored handler for the hide event, or an empty string.
			get
			{
				if (this.ViewState["OnClientHide"] == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["OnClientHide"];
				}
			}
			set
			{
				// Empty strings are stored as null.
				this.ViewState["OnClientHide"] = value == string.Empty ? null : value;
			}
		}

		[C1Category("Category.ClientSideEvents")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("args")]
		[C1Description("C1ToolTip.OnClientShow")]
		public string OnClientShow
		{
			// Returns the stored handler for the show event, or an empty string.
			get
			{
				if (this.ViewState["OnClientShow"] == null)
				{
					return string.Empty;
				}
				else
				{
					return (string)this.ViewState["OnClientShow"];
				}
			}
			set
			{
				// Empty strings are stored as null.
				this.ViewState["OnClientShow"] = value == string.Empty ? null : value;
			}
		}
		#endregion

		/// <summary>
		/// The root element is a div. AddAttributesToRender puts the visual style class on it, and
		/// CreateChildControls hides it with display:none.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		/// <summary>
		/// The order matters. The async content refresh runs before base.OnPreRender, and the
		/// theme, script control and postback registrations run after it.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// Only on asynchronous postbacks is the content rebuilt. Full page requests skip the
			// AjaxUpdate event.
			if (ScriptManagerHelper.IsInAsyncPostback(this))
			{
				// Only the tooltip clientside will try to update it.
				UpdatePanel.ContentTemplateContainer.Controls.Clear();

				// If you want to change the ToolTip
				//  ex. change the "Text" only, handle the 'AjaxUpdate" event, and check the client side..
				C1ToolTipEventArgs args = new C1ToolTipEventArgs(this._requestKeyID, this._requestKeyValue);
				// Hands the emptied UpdatePanel to the handler, together with the request key ID
				// and value that LoadPostData saved earlier in the same request.
				args.UpdatePanel = UpdatePanel;


				// Runs any AjaxUpdate subscribers. With none, the panel stays empty.
				OnAjaxUpdate(args);

				// This is to prevent any controls we add are not inside the Content Panel.
				int count = UpdatePanel.ContentTemplateContainer.Controls.Count;
				// Debug.Assert only runs in debug builds. It checks that the content container is
				// empty after the handler returns.
				Debug.Assert(count == 0, "Allow to add child controls only in the Ajax Event handler.");
			}

			// Passes the license flag computed in the constructor to the shared license check.
			LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);

			// Base pre-render runs before this control registers itself as a script control.
			base.OnPreRender(e);

			// Add the runtime-theme CSS in Postback.
			this.ThemeHelper.RegisterRunTimeVisualStyle();

			// Register script
			this.CurrentScriptManager.RegisterScriptControl(this);

			// Request Postback work
			this.Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Renders the child tree first. In design mode the theme helper can then add the visual
		/// style markup after it.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);

			this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}

		/// <summary>
		/// Builds the root CSS class from the visual style class plus any user CssClass, then
		/// writes the base attributes.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			string cssClass = "";

			// With no user class, only the visual style class is used.
			if (this.CssClass != string.Empty)
			{
				cssClass = this.CssClass;
				// For example, VisualStyle "Vista" and CssClass "my" give "C1ToolTip_Vista my".
				cssClass = string.Format("{0} {1}", this.GetVisualStyleCssClassName(), cssClass);
			}
			else
			{
				cssClass = this.GetVisualStyleCssClassName();
			}

			// The combined value is written back into CssClass before base rendering, because the
			// base method reads CssClass to emit the class attribute.
			this.CssClass = cssClass;

			// Makes sure an ID attribute is emitted, because the script descriptor is keyed by
			// ClientID.
			this.EnsureID();

			base.AddAttributesToRender(writer);
		}

		/// <summary>
		/// Builds the markup root &gt; position &gt; [rounded corner panel (title bar with title
		/// and close link, then scroll container &gt; content bar &gt; UpdatePanel), callout].
		/// Clearing first keeps repeated calls from adding a second tree.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Removes any earlier children before the tree is rebuilt.
			this.Controls.Clear();
			base.CreateChildControls();

			// Lazy initialization for all HTMLElements, in the render hierarchy order.
			// position
			this._position = BuildHtmlElement(CONST_CSS_POSITION);
			// Add our root HtmlElement into control tree.
			this.Controls.Add(_position);

			// titlebar
			this._titleBar = BuildHtmlElement(CONST_CSS_TITLEBAR);

			// The title element is created empty, and the close button class depends on
			// CloseBehavior.
			this._titleElement = BuildHtmlElement(CONST_CSS_TITLE);
			// Auto and Sticky start with the close button hidden by the invisible class. Every
			// other behavior shows it.
			if (this.CloseBehavior == CloseBehavior.Auto || this.CloseBehavior == CloseBehavior.Sticky)
			{
				this._closeBtn = BuildHtmlElement(CONST_CSS_CLOSEBUTTON + " " + CONST_CSS_INVISIBLE, "a");
			}
			else
			{
				this._closeBtn = BuildHtmlElement(CONST_CSS_CLOSEBUTTON, "a");
			}

			_titleBar.Controls.Add(_titleElement);

			_titleBar.Controls.Add(_closeBtn);

			// The title bar goes into the rounded corner panel before the scroll container, which
			// sets their order in the output.
			RoundCornerPanel.AddChildControls(_titleBar);
			// scrollContainer
			this._scrollContainer = BuildHtmlElement(CONST_CSS_SCROLLCONTAINER);
			// The scroll container clips its content with overflow hidden. Scrolling itself is
			// left to the client side.
			_scrollContainer.Style.Add(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");

			this._contentBar = BuildHtmlElement(CONST_CSS_CONTENTBAR);
			_scrollContainer.Controls.Add(_contentBar);
			// rendering the updatepanel
			_contentBar.Controls.Add(this.UpdatePanel);
			// Without a template, the UpdatePanel renders with no content until an AjaxUpdate
			// handler adds some.
			if (this.Template != null)
			{
				this.UpdatePanel.ContentTemplate = this.Template;
			}

			// Added after the title bar, so the content area renders below the title.
			RoundCornerPanel.AddChildControls(_scrollContainer);

			// Specify the scrollContent with and height if needed.
			if (ScrollSettings.ScrollContentWidth != Unit.Empty)
			{
				// An explicit scroll content width goes on the content bar, not the container, so
				// the content can be wider than the visible area.
				_contentBar.Style.Add(System.Web.UI.HtmlTextWriterStyle.Width, ScrollSettings.ScrollContentWidth.ToString());
			}

			if (ScrollSettings.ScrollContentHeight != Unit.Empty)
			{
				// Likewise, an explicit content height goes on the content bar, so it can be
				// taller than the clipped container.
				_contentBar.Style.Add(System.Web.UI.HtmlTextWriterStyle.Height, ScrollSettings.ScrollContentHeight.ToString());
			}

			// append the round-conrner panel to the position control tree.
			_position.Controls.Add(RoundCornerPanel);

			// call out
			this._callout = BuildHtmlElement(CONST_CSS_CALLOUT);
			// The callout is a sibling after the rounded corner panel, inside the position
			// element.
			_position.Controls.Add(_callout);

			// set the tooltip POP as hidden by default.
			this.Style.Add(System.Web.UI.HtmlTextWriterStyle.Display, "none");

			// set the width/height if the width/height is not empty.
			if (this.Width != Unit.Empty)
			{
				// The same width goes on both the root and the scroll container. For example, a
				// Width of 200px yields width:200px on each.
				this.Style.Add(System.Web.UI.HtmlTextWriterStyle.Width, this.Width.ToString());
				_scrollContainer.Style.Add(System.Web.UI.HtmlTextWriterStyle.Width, this.Width.ToString());
			}

			if (this.Height != Unit.Empty)
			{
				// Height is applied in the same way as width, to both the root and the scroll
				// container.
				this.Style.Add(System.Web.UI.HtmlTextWriterStyle.Height, this.Height.ToString());
				_scrollContainer.Style.Add(System.Web.UI.HtmlTextWriterStyle.Height, this.Height.ToString());
			}
		}

		// Render the client side script
		protected override void Render(HtmlTextWriter writer)
		{
			// The license comment is written before anything else. EnsureChildControls then makes
			// sure the tree exists even if nothing has built it earlier in the page life cycle.
			C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment(writer, IsDesignMode);
			// Force all child controls are created.
			this.EnsureChildControls();

			// Base rendering emits the root div, with its attributes and children.
			base.Render(writer);

			// Register script, html descriptor
			if (!IsDesignMode)
			{
                // Serialize Json data
                this._jsonSerializeableImpl.RenderJsonDataField(writer);
				// Using the C1ScriptManager instance to render script.
				this.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		/// <summary>
		/// Appends one descriptor, for the client type C1.Web.UI.Controls.C1ToolTip.C1ToolTip,
		/// bound to this control's ClientID, to whatever the base returns.
		/// </summary>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> sds = base.GetScriptDescriptors();

			// The client object is created for the element whose id is ClientID, which
			// AddAttributesToRender ensures is written.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1ToolTip.C1ToolTip", this.ClientID);

			sds.Add(descriptor);
			return sds;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> scriptReferences = base.GetScriptReferences();
			// Points to the embedded client script declared by the WebResource attribute at the
			// top of this file, in the "C1.Web.UI.Controls.3" assembly.
			ScriptReference reference = new ScriptReference("C1.Web.UI.Controls.C1ToolTip.Resources.C1ToolTipClient.js", "C1.Web.UI.Controls.3");

			// Tell the client side script if the script has been completed successfully.
			reference.NotifyScriptLoaded = true;

			// Added after the base references, so base scripts are listed first.
			scriptReferences.Add(reference);

			return scriptReferences;
		}

		#region ** helper method
		/// <summary>
		/// Factory to build the HtmlElement structure with specific 'class' CSS style.
		/// The default element tag is "div".
		/// </summary>
		static HtmlGenericControl BuildHtmlElement(string cssClass)
		{
			// Shortcut that builds a div.
			return BuildHtmlElement(cssClass, "div");
		}

		/// <summary>
		/// Creates a generic HTML element with the given tag. A class attribute is added only when
		/// cssClass is non-empty.
		/// </summary>
		static HtmlGenericControl BuildHtmlElement(string cssClass, string tag)
		{
			HtmlGenericControl ctrl = new HtmlGenericControl(tag);

			if (!String.IsNullOrEmpty(cssClass))
			{
				ctrl.Attributes.Add("class", cssClass);
			}

			// The comparison ignores case, so "A" counts too. Anchors get a script href that does
			// nothing, which keeps them clickable without navigating.
			if (tag.ToLower() == "a")
			{
				ctrl.Attributes.Add("href", "javascript:void(0)");
			}

			return ctrl;
		}
		#endregion
		// Helper method
		internal String GetVisualStyleCssClassName()
		{
			// Maps the visual style to the root class name. For example, "Office2007Blue" gives
			// "C1ToolTip_Office2007Blue", and an empty style falls back to "C1ToolTip_ArcticFox".
			if (this.VisualStyle != string.Empty)
			{
				return string.Format("C1ToolTip_{0}", this.VisualStyle);
			}
			else
			{
				return "C1ToolTip_ArcticFox";
			}
		}

		#region ** ajax update
		/// <summary>
		/// AjaxUpdate event happens when the target control has been clicked and the control need update its content.
		/// </summary>
		[C1Description("C1ToolTip.AjaxUpdate")]
		[C1Category("Category.Action")]
		[Browsable(true)]
		public event C1ToolTipEventHandler AjaxUpdate;
		/// <summary>
		/// Raises AjaxUpdate only when there are subscribers. OnPreRender calls it during
		/// asynchronous postbacks.
		/// </summary>
		protected virtual void OnAjaxUpdate(C1ToolTipEventArgs e)
		{
			if (AjaxUpdate != null)
			{
				AjaxUpdate(this, e);
			}
		}
		#endregion

		#region IPostBackDataHandler
		/// <summary>
		/// Reads the posted JSON data through the helper and keeps the request key pair for
		/// OnPreRender.
		/// </summary>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// A null result, meaning no JSON data was found, leaves both request fields at their
			// previous values.
			Hashtable jsonData = this._jsonSerializeableImpl.GetJsonData(postCollection);

			var returnValue = true;

			if (jsonData != null)
			{
				var requestKeyValue = (string)jsonData["RequestKeyValue"];
				var requestKeyID = (string)jsonData["RequestKeyID"];

				// Both keys must be present. If only one arrives, neither field changes, so the ID
				// and value never come from different requests.
				if (requestKeyValue != null && requestKeyID != null)
				{
					this._requestKeyValue = requestKeyValue;
					this._requestKeyID = requestKeyID;
				}
			}

			// Always returns true, so the page framework always calls RaisePostDataChangedEvent
			// afterwards.
			return returnValue;
		}

		/// <summary>
		/// Intentionally empty. Posted data changes raise no server event.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		#endregion

		#region *movable getter & setter
		// Private members to sync value between outter communication: request by client, response by server.
		private string _requestKeyValue = "";
		/// <summary>
		/// Both fields start as empty strings and are replaced only in LoadPostData. They then flow
		/// into the AjaxUpdate event arguments.
		/// </summary>
		private string _requestKeyID = "";

		#endregion
		#region * layout implementation

		/// <summary>
		/// Each call creates a new serializer for this control and saves its layout to the given
		/// file.
		/// </summary>
		public void SaveLayout(string filename)
		{
			C1ToolTipSerializer c1Serializer = new C1ToolTipSerializer(this);
			c1Serializer.SaveLayout(filename);
		}

		public void SaveLayout(Stream stream)
		{
			C1ToolTipSerializer c1Serializer = new C1ToolTipSerializer(this);
			c1Serializer.SaveLayout(stream);
		}

		/// <summary>
		/// Loads every layout category, by passing LayoutType.All.
		/// </summary>
		public void LoadLayout(string filename)
		{
			LoadLayout(filename, LayoutType.All);
		}
		public void LoadLayout(Stream stream)
		{
			LoadLayout(stream, LayoutType.All);
		}

		/// <summary>
		/// The layoutTypes flags let the serializer restore only the chosen categories, such as
		/// Behavior or Sizing.
		/// </summary>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			C1ToolTipSerializer c1Serializer = new C1ToolTipSerializer(this);
			c1Serializer.LoadLayout(filename, layoutTypes);
		}
		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			C1ToolTipSerializer c1Serializer = new C1ToolTipSerializer(this);
			c1Serializer.LoadLayout(stream, layoutTypes);
		}

		#endregion
	}
}

#pragma warning restore 1591
