/*
 * Supplies smart-tag commands for the site map data source designer. Create New Site Map is always
 * listed; Edit Site Map only when SiteMapFile is set. Both open C1SiteMapDataSourceDesignerForm on
 * an in-memory MicSiteMapNode and write a .sitemap file only when the dialog returns OK.
 */
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1SiteMapDataSource
{
	internal class C1SiteMapDataSourceActionList : DesignerActionListBase
	{
        #region ** fields and constructor
		private C1SiteMapDataSourceDesigner _designer = null;

		public C1SiteMapDataSourceActionList(C1SiteMapDataSourceDesigner designer) : base(designer)
        {
			_designer = designer;
		}
		#endregion ** end fields

		#region ** methods
		#region ** smart tag
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

			// The method name string must match the public CreateNewSiteMap method, which the
			// smart tag invokes by name.
			actionItems.Add(new DesignerActionMethodItem(this, "CreateNewSiteMap", C1Localizer.GetString("C1SiteMapDataSource.SmartTag.CreateNewSiteMap"), "", C1Localizer.GetString("C1SiteMapDataSource.SmartTag.CreateNewSiteMapDescription"), true));
			if (!string.IsNullOrEmpty(_designer.SiteMapDataSource.SiteMapFile))
			{
				actionItems.Add(new DesignerActionMethodItem(this, "EditSiteMap", C1Localizer.GetString("C1SiteMapDataSource.SmartTag.EditSiteMap"), "", C1Localizer.GetString("C1SiteMapDataSource.SmartTag.EditSiteMapDescription"), true));
			}

			AddBaseSortedActionItems(actionItems);

			return actionItems;
		}
		/// <summary>
		/// Saves the edited map as the first unused name in the project root: web.sitemap, then
		/// web1.sitemap, web2.sitemap and so on.
		/// </summary>
		public void CreateNewSiteMap()
		{
			IWebApplication webApplication = (IWebApplication)Component.Site.GetService(typeof(IWebApplication));
			MicSiteMapNode smNode = new MicSiteMapNode();
			smNode.Title="SiteMapNode";
			C1SiteMapDataSourceDesignerForm treeSiteMapDesignerForm = new C1SiteMapDataSourceDesignerForm(smNode);
			DialogResult result = treeSiteMapDesignerForm.ShowDialog();
			if (result == DialogResult.OK)
			{
				string physicalPath = webApplication.RootProjectItem.PhysicalPath;
				// Doubled braces survive this Format as {0}; e.g. root C:\Site\ gives
				// "C:\Site\web{0}.sitemap", so an empty argument yields web.sitemap and i = 1
				// yields web1.sitemap.
				string fileNameFormat = string.Format("{0}web{{0}}.sitemap", physicalPath);
				string fileName = string.Format(fileNameFormat, string.Empty);
				int i = 1;
				while (System.IO.File.Exists(fileName))
				{
					fileName = string.Format(fileNameFormat, i++);
				}
				smNode.SaveToSiteMapFile(fileName);
			}
		}
		/// <summary>
		/// Maps the SiteMapFile URL to a physical path, loads it, and overwrites the same file on
		/// OK. RaiseDataSourceChangedEvent then clears the designer's provider cache and announces
		/// the change.
		/// </summary>
		public void EditSiteMap()
		{
			IWebApplication webApplication = (IWebApplication)Component.Site.GetService(typeof(IWebApplication));
			string physicalPath = webApplication.GetProjectItemFromUrl(_designer.SiteMapDataSource.SiteMapFile).PhysicalPath;
			MicSiteMapNode smNode = new MicSiteMapNode();
			smNode.LoadFromSiteMapFile(physicalPath);
			C1SiteMapDataSourceDesignerForm treeSiteMapDesignerForm = new C1SiteMapDataSourceDesignerForm(smNode);
			DialogResult result = treeSiteMapDesignerForm.ShowDialog();
			if (result == DialogResult.OK)
			{
				smNode.SaveToSiteMapFile(physicalPath);
				_designer.RaiseDataSourceChangedEvent();
			}
		}
		#endregion
		#endregion
    }
}
