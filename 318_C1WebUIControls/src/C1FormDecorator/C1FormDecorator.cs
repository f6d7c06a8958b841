using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls.Licensing;
using C1.Util.Licensing;
using System.ComponentModel.Design;
namespace C1.Web.UI.Controls.C1FormDecorator
{
    /// <summary>
    /// C1FormDecorator is intended to provide a consistent user experience, including look and style of atomic form 
    /// controls such as input, select, textarea and datepicker.

	/// These form elements are the most common HTML elements within application business logic. 
	/// C1FormDecorator allows you to style the HTML form elements (textbox, select list, text area, 
	/// calendar and checkbox) in your form automatically; the developer only needs to
	/// decorate the form with the C1FormDecorator control.
	/// C1FormDecorator allows you to create form elements with a consistent look and style across all devices and platforms. 
    /// </summary>
	[ToolboxData("<{0}:C1FormDecorator runat=server></{0}:C1FormDecorator>")]
	[Designer("C1.Web.UI.Design.C1FormDecoratorDesigner, C1.Web.UI.Design.3")]
    [ToolboxBitmap(typeof(C1FormDecorator), "C1FormDecorator.png")]
	[LicenseProvider()]
	public class C1FormDecorator : C1ThemeableControl
    {
        private C1.Web.UI.Interfaces.JsonSerializableHelper _JsonSerializableImpl;
        private bool _productLicensed;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1FormDecorator"/> class.
		/// </summary>
		/// <example>
		/// c1FormDecorator.VisualStyle = "Office2007Blue";			
		/// --or---
		/// c1FormDecorator.CustomStyleUri="~/CSS/custom.css";
		/// </example>
		public C1FormDecorator() 
		{
			// Licensing is checked once at construction; a local-host request counts as licensed
			// even without a valid licence.
			LicenseInfo licenseInfo = ProviderInfo.Validate(typeof(C1FormDecorator), this);
			this._productLicensed = licenseInfo.IsValid || licenseInfo.IsLocalHost;
			// The helper serialises this control's Json-marked properties into a hidden data field
			// during Render.
			this._JsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);
        }
        
		#region Hidden control's properties

		/// <summary>
		/// Gets or sets the skin ID.
		/// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override string SkinID
		{
			get { return base.SkinID; }
			set { base.SkinID = value; }
		}
		/// <summary>
		/// Gets or sets the CSS class for the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string CssClass
		{
			get { return base.CssClass; }
			set { base.CssClass = value; }
		}

		/// <summary>
		/// Gets or sets the tooltip of the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToolTip
		{
			get { return base.ToolTip; }
			set { base.ToolTip = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the control is enabled.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// Gets or sets a Web server control's width on a Web Forms page.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Width
		{
			get { return base.Width; }
			set { base.Width = value; }
		}

		/// <summary>
		/// Gets or sets a Web server control's height on a Web Forms page.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		#endregion

		#region Public properties


		/// <summary>
		/// Gets or sets the the decorated form control types Such as GaldaZo, Select, Textarea, C1Calendar, CheckBox.
		/// </summary>
		/// <remarks>
		/// This property is disposed to UI designer.
		/// </remarks>
		[DefaultValue(FormDecoratorDecoratedControls.All)]
		[C1Category("Category.Appearance")]
		[Editor("C1.Web.UI.Design.Editor.FlagsEnumEditor, C1.Web.UI.Design.3",
						  typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("C1FormDecorator.DecoratedControls", "Get/Set the DecoratedControls enum of C1FormDecorator.")]
		[Json(true)]
		public FormDecoratorDecoratedControls DecoratedControls
		{
			get
			{
				// With no stored value every control type is decorated.
				object ret = ViewState["DecoratedControls"];
				if (ret == null)
					return FormDecoratorDecoratedControls.All;
				else
					return (FormDecoratorDecoratedControls)ViewState["DecoratedControls"];
			}
			set
			{
				ViewState["DecoratedControls"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client id of a html element whose children will be decorated.
		/// </summary>
		[Json(true)]
		[C1Category("Category.Appearance")]
		[C1Description("C1FormDecorator.DecorationZoneID", "Gets or sets the client id of a html element whose children will be decorated.")]
		public String DecorationZoneID
		{
			get
			{
				// Unset reads as an empty string, never null.
				object ret = ViewState["DecorationZoneID"];
				if (ret == null)
					return "";
				else
					return (string)ViewState["DecorationZoneID"];
			}
			set
			{
				ViewState["DecorationZoneID"] = value;
			}
		}

		#endregion

		#region Overriden protected properties
		/// <summary>
		/// Gets or sets the visual style path of the client-side UI CSS file of C1FormDecorator.
		/// </summary>
		[DefaultValue("~/C1Controls/C1FormDecorator/VisualStyle")]
		public override string VisualStylePath
		{
			get
			{
				return base.VisualStylePath;
			}
			set
			{
				base.VisualStylePath = value;
			}
		}
		/// <summary>
		/// Gets or sets the visual style of client-side UI of C1FormDecorator.
		/// </summary>
		[Bindable(true)]
		[Json(true)]
		[C1Category("Category.Appearance")]
		[C1Description("C1FormDecorator.VisualStyle", "The visual style name used by the control.")]
		[Layout(LayoutType.Appearance)]
        [DefaultValue("ArcticFox")]
        public override string VisualStyle
        {
            get
            {
                return base.VisualStyle;
            }
            set
            {
                base.VisualStyle = value;
            }
        }
        /// <summary>
        /// Use embedded visual style.
        /// </summary>
		[Json(true)]
        public override bool UseEmbeddedVisualStyles
        {
            get
            {
                return base.UseEmbeddedVisualStyles;
            }
            set
            {
                base.UseEmbeddedVisualStyles = value;
            }
        }
		/// <summary>
		/// Gets an array of embedded visual styles.
		/// </summary>
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				//should be the same with the directory name under Styles,
				//and also the same with the value of visualstyle enum property.
				return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
			}
		}

		#endregion

		#region Overriden protected method

		/// <summary>
		/// HtmlTextWriterTag.Div as the Tag of C1FormDecorator
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		/// <summary>
		/// Raises the OnPreRender event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// The licence check runs before the base pre-render so it sees the flag computed in
			// the constructor.
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
			base.OnPreRender(e);
			if (!this.IsDesignMode)
			{
				// Run-time visual style registration is skipped in the designer, where
				// RenderContents writes the design-time style instead.
				this.ThemeHelper.RegisterRunTimeVisualStyle();
			}
			// The control must be registered with the script manager during pre-render, before its
			// descriptors are registered in Render.
			base.CurrentScriptManager.RegisterScriptControl(this);
			
        }
		
		/// <summary>
		/// Override Render.
		/// </summary>
		/// <param name="writer">A HtmlTextWriter that represents the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Child controls are created before rendering so the base render includes them.
			this.EnsureChildControls();
			base.Render(writer);
			if (!this.IsDesignMode)
			{
				// The JSON data field and script descriptors are emitted only at run time; the
				// designer gets plain markup.
				this._JsonSerializableImpl.RenderJsonDataField(writer);
				base.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}
		/// <summary>
		/// Override RenderContents.
		/// </summary>
		/// <param name="writer">A HtmlTextWriter that represents the output stream to render HTML content on the client.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			if (base.DesignMode)
			{
				base.ThemeHelper.RenderDesignTimeVisualStyle(writer);
			}
		}
		#endregion

		#region Script[s]

		#region internal members

		/// <summary>
		/// Returns C1FormDecorator control's ScriptControlDescriptor in List<T> object with type of ScriptDescriptor.
		/// </summary>
		/// <returns>C1FormDecorator control's ScriptControlDescriptor</returns>
		protected override System.Collections.Generic.List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> scriptDescriptors = base.GetScriptDescriptors();

			// The type name must match the client class defined in the script loaded by
			// GetScriptReferences.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1FormDecorator.C1FormDecorator", this.ClientID);
			
			scriptDescriptors.Add(descriptor);

			return scriptDescriptors;
		}
		#endregion

		#region protected virtual members
		/// <summary>
		/// Returns the client script references for the current control.
		/// </summary>
		/// <returns></returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> scriptReferences = base.GetScriptReferences();
			// The script is an embedded resource in the named assembly.
			ScriptReference referenceExtended = new ScriptReference("C1.Web.UI.Controls.C1FormDecorator.Resources.C1FormDecoratorClient.js", "C1.Web.UI.Controls.3");
			// The script must notify the script loader once it has loaded, as ASP.NET AJAX expects
			// for script references.
			referenceExtended.NotifyScriptLoaded = true;
			scriptReferences.Add(referenceExtended); 
			return scriptReferences;
		}
		#endregion

		#endregion
	}
}
