namespace C1.Web.Wijmo.Controls.Design.C1AppView
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using C1.Web.Wijmo.Controls.C1AppView;
	using C1.Web.Wijmo.Controls.Design.Utils;

	/// <summary>
	/// Represents the System.Web.UI.Design.ControlDesigner for the 
	/// <see cref="AppViewPage"/> control.
	/// </summary>
	internal class AppViewPageDesigner : C1ControlDesinger
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AppViewPageDesigner"/> class.
		/// </summary>
		public AppViewPageDesigner()
			: base()
		{
		}

		/// <summary>
		/// Gets the design-time HTML for this instance control.
		/// </summary>
		/// <param name="regions">A System.Web.UI.Design.DesignerRegionCollection that contains the designer regions from which Microsoft Visual Studio will generate the final document.</param>
		/// <returns>
		/// The <style>div</style> HTML string with a <style>strong</style> label.
		/// </returns>
		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
			// Until both templates exist, a clickable placeholder region is shown instead of the
			// editable areas.
			if (AppViewPage.Header.Template == null
				|| AppViewPage.Content.Template == null)
			{
				DesignerRegion rgn = new DesignerRegion(this, "#addtemplates");
				regions.Add(rgn);
				string stl = "";
				// The page's explicit size is copied onto the placeholder so it occupies the same
				// space on the design surface.
				if (!AppViewPage.Height.IsEmpty || !AppViewPage.Width.IsEmpty)
				{
					stl = " style=\"";
					if (!AppViewPage.Width.IsEmpty)
						stl +="width:" + AppViewPage.Width.ToString() + ";";
					if (!AppViewPage.Height.IsEmpty)
						stl +="height:" + AppViewPage.Height.ToString() + ";";
					stl +="\"";
				}

				// Create empty design-time HTML
				string text = string.Format(Localization.C1Localizer.GetString("C1AppViewPageDesigner.Empty"), AppViewPage.GetType().Name);
				// Region index 0 ties this span to the "#addtemplates" region added above, which
				// makes a click on it reach OnClick.
				return string.Format("<div id=\"{0}\" {1}><span style=\"color:white;background-color:gray;cursor:pointer;\" {2}=\"0\">{3}</span></div>", 
					AppViewPage.ID, 
					stl,
					DesignerRegion.DesignerRegionAttributeName,
					text);
			}
			else
			{
				if (AppViewPage.Header.TemplateContainer != null && AppViewPage.Content.TemplateContainer != null)
				{
					regions.Add(new EditableDesignerRegion(this, "Header", false));
					regions.Add(new EditableDesignerRegion(this, "Content", false));
					// The header has a fixed height of 45px, and the content gets the rest. For
					// example, a height of 300 gives 255px. The Height unit type is not checked.
					AppViewPage.Header.TemplateContainer.Style.Add(HtmlTextWriterStyle.Height, string.Format("{0}px", 45));
					AppViewPage.Content.TemplateContainer.Style.Add(HtmlTextWriterStyle.Height, string.Format("{0}px", (AppViewPage.Height.Value - 45)));
					// These indices must follow the order in which the regions were added: Header
					// is 0 and Content is 1.
					AppViewPage.Header.TemplateContainer.Attributes[DesignerRegion.DesignerRegionAttributeName] = "0";
					AppViewPage.Content.TemplateContainer.Attributes[DesignerRegion.DesignerRegionAttributeName] = "1";
				}
			}
			
			return base.GetDesignTimeHtml();
		}

		/// <summary>
		/// Handles click on design-time element.
		/// </summary>
		/// <param name="e">A System.Web.UI.Design.DesignerRegionMouseEventArgs that provides information about the click event.</param>
		protected override void OnClick(DesignerRegionMouseEventArgs e)
		{
			if (e.Region != null
				&& e.Region.Name == "#addtemplates")
			{
				OnAddTemplates();
			}

			base.OnClick(e);
		}

		internal void OnAddTemplates()
		{
			// reset enable to refresh designer
			bool enabled = AppViewPage.Enabled;
			// Enabled is toggled and then restored so that a property change is raised and the
			// designer refreshes; the value ends where it started.
			TypeDescriptor.GetProperties(AppViewPage)["Enabled"].SetValue(AppViewPage, !enabled);
			TypeDescriptor.GetProperties(AppViewPage)["Enabled"].SetValue(AppViewPage, enabled);

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null)
			{
				using (DesignerTransaction transaction = host.CreateTransaction("Add new pane"))
				{
					AppViewPage.Header.Template = CreateTemplate();
					AppViewPage.Content.Template = CreateTemplate();

					// The HTML is refreshed before the commit, and the regions are updated
					// afterwards so they pick up the new templates.
					UpdateDesignTimeHtml();
					transaction.Commit();
					VSDesignerHelperMethods.UpdateDesigner(this.Component, "Header");
					VSDesignerHelperMethods.UpdateDesigner(this.Component, "Content");
				}
			}
		}

		private ITemplate CreateTemplate()
		{
			// A single space gives a non-null, empty template, which is what makes
			// GetDesignTimeHtml switch to editable regions.
			return ControlParser.ParseTemplate((IDesignerHost)GetService(typeof(IDesignerHost)), " ");
		}

		/// <summary>
		/// Initializes this designer.
		/// </summary>
		/// <param name="component">The component to initialize.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			SetViewFlags(ViewFlags.TemplateEditing, true);
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
		}

		/// <summary>
		/// Gets the content of the specified editable region.
		/// </summary>
		/// <param name="region">An System.Web.UI.Design.EditableDesignerRegion instance.</param>
		/// <returns>
		/// The serialized content of the editable region.
		/// </returns>
		public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
		{
			IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
			if (host != null)
			{
				ITemplate template = null;
				if (region.Name == "Header")
				{
					template = AppViewPage.Header.Template;
				}
				else if (region.Name == "Content")
				{
					template = AppViewPage.Content.Template;
				}

				if (template != null)
					return ControlPersister.PersistTemplate(template, host);
			}

			return string.Empty;
		}

		/// <summary>
		/// Sets the content of the specified editable region.
		/// </summary>
		/// <param name="region">An System.Web.UI.Design.EditableDesignerRegion instance.</param>
		/// <param name="content">The serialized content of the editable region.</param>
		public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
		{
			// A null content leaves both templates unchanged. A template that fails to parse also
			// changes nothing.
			if (content == null) return;

			IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));

			if (host != null)
			{
				ITemplate template = ControlParser.ParseTemplate(host, content);
				if (template != null)
				{
					if (region.Name == "Header")
					{
						AppViewPage.Header.Template = template;
					}
					else if (region.Name == "Content")
					{
						AppViewPage.Content.Template = template;
					}
				}
			}
		}

		private C1AppViewPage AppViewPage
		{
			get { return Component as C1AppViewPage; }
		}

	}
}
