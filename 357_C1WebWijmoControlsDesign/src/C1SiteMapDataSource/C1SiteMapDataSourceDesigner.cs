namespace C1.Web.Wijmo.Controls.Design.C1SiteMapDataSource
{
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.Design.WebControls;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Security.Permissions;

	using C1.Web.Wijmo.Controls.C1SiteMapDataSource;
    using System;


	/// <summary>
	/// A designer for the C1SiteMapDataSource.
	/// </summary>
	/// <seealso cref="C1SiteMapDataSourceDesigner"/>
	[AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal), AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class C1SiteMapDataSourceDesigner : SiteMapDataSourceDesigner
	{
		private C1DesignTimeSiteMapProvider _designTimeSiteMapProvider;

		#region ** methods

		/// <summary>
		/// Renders a placeholder, since the data source has no visual output on the design surface.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml();
		}
		#endregion

		#region ** properties
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.Add(new C1SiteMapDataSourceActionList(this));
				return actionLists;
			}
		}
		public C1.Web.Wijmo.Controls.C1SiteMapDataSource.C1SiteMapDataSource SiteMapDataSource
		{
			get
			{
				return (C1.Web.Wijmo.Controls.C1SiteMapDataSource.C1SiteMapDataSource)Component;
			}
		}

		#endregion

		/// <summary>
		/// When overriden in a derived class, initializes the control designer and loads the specified component.
		/// </summary>
		/// <remarks>
		/// Overrides the default implementation to ensure that a proper chain of initializations is executed.
		/// </remarks>
		/// <param name="component">The control being designed.</param>
		public override void Initialize(IComponent component)
		{
			//Initialize default SiteMap.
			base.Initialize(component);
			//Create a new designtime SiteMapProvider for the memory SiteMap.
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			// Replaces the provider with a design-time one that reads the site map file in the
			// designer instead of through the runtime configuration.
			_designTimeSiteMapProvider = new C1DesignTimeSiteMapProvider(designerHost);
			_designTimeSiteMapProvider.SiteMapFile = SiteMapDataSource.SiteMapFile;
			SiteMapDataSource.Provider = _designTimeSiteMapProvider;
		}

		public override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// When the file changes, the provider's cached nodes are cleared before it is pointed
			// at the new file so stale nodes are not served.
			if (e.Member != null && string.Compare(e.Member.Name, "SiteMapFile") == 0)
			{
				_designTimeSiteMapProvider.Clear();
				_designTimeSiteMapProvider.SiteMapFile = (string)e.NewValue;
			}
			base.OnComponentChanged(sender, e);
		}

		public void RaiseDataSourceChangedEvent()
		{
			// The cache is cleared before raising the event so that listeners reload from the
			// saved file.
			_designTimeSiteMapProvider.Clear();
			OnDataSourceChanged(EventArgs.Empty);
		}

		public override DesignerHierarchicalDataSourceView GetView(string viewPath)
		{
			return new C1SiteMapDesignerDataSourceView(this, viewPath);
		}
	}


}
