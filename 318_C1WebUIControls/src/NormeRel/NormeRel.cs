// NormeRel: the HTML editor control stands in no part; written here from its callers (UI/RibbonUI.cs, the design and
// source views, the font lists, 615's NormeRelDesigner): a themeable control whose child controls are the editor the
// ribbon builds (header ribbon, body splitter with the design and source views, footer with the path selector and
// the mode switch), behind the licence check the other controls make.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.NormeRel.UI;

namespace C1.Web.UI.Controls.NormeRel
{
	/// <summary>
	/// HTML editor control.
	/// </summary>
	[ToolboxData("<{0}:NormeRel runat=\"server\"></{0}:NormeRel>")]
	[Designer("C1.Web.UI.Design.NormeRelDesigner, C1.Web.UI.Design.3")]
	[LicenseProvider()]
	public class NormeRel : C1ThemeableControl, INamingContainer
	{
		private bool _productLicensed;

		public NormeRel()
		{
			// the body's height is the editor's less the header's 100px and the footer's 60px (RibbonUI)
			this.Width = Unit.Parse("800");
			this.Height = Unit.Parse("500");

			C1.Util.Licensing.LicenseInfo licenseInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(NormeRel), this);
			_productLicensed = licenseInfo.IsValid || licenseInfo.IsLocalHost;
		}

		/// <summary>
		/// The view the editor shows: design, code or both split.
		/// </summary>
		[DefaultValue(EditorMode.WYSIWYG)]
		public EditorMode EditorMode
		{
			get
			{
				object o = ViewState["EditorMode"];
				return o == null ? EditorMode.WYSIWYG : (EditorMode)o;
			}
			set { ViewState["EditorMode"] = value; }
		}

		/// <summary>
		/// Whether the footer shows the path of the selected element.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowPathSelector
		{
			get
			{
				object o = ViewState["ShowPathSelector"];
				return o == null ? true : (bool)o;
			}
			set { ViewState["ShowPathSelector"] = value; }
		}

		/// <summary>
		/// The URL of a ribbon button's image, embedded in this assembly under the editor's images.
		/// </summary>
		internal string GetImageResource(string imageName, IconType iconType)
		{
			string resourceName = "C1.Web.UI.Controls.NormeRel.Images." + imageName;
			if (Page == null)
			{
				return resourceName;
			}
			return Page.ClientScript.GetWebResourceUrl(typeof(NormeRel), resourceName);
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			Controls.Add(new RibbonUI(this, IsDesignMode).Create());
		}

		protected override void OnPreRender(EventArgs e)
		{
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			EnsureChildControls();
			C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment(writer, IsDesignMode);
			base.Render(writer);
		}
	}
}
