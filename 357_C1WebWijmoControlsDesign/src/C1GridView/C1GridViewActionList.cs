using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Web.Wijmo.Controls.C1GridView;
using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1GridView
{
	/// <summary>
	/// Provides support for <see cref="ActionLists"/> on one or more attached controls.
	/// </summary>
	public class C1GridViewActionList : DesignerActionListBase
	{
		/// <summary>
		/// Provides access to a class that defines a collection of tasks for the C1GridView component.
		/// </summary>
		/// <param name="designer">
		/// An instance of a <see cref="C1GridViewDesigner"/> base class that enables interaction with the design-time environment.
		/// </param>
		public C1GridViewActionList(C1GridViewDesigner designer)
			: base(designer)
		{ 
		}

		/// <summary>
		/// Gets a collection of <see cref="DesignerActionItem">DesignerActionItems</see> to support in the SmartTag panel.
		/// </summary>
		/// <returns>
		/// A <see cref="DesignerActionItemCollection"/> containing all the <see cref="DesignerActionItem">DesignerActionItems</see>
		/// that are used to create the items on the smart tag panel. 
		/// </returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The three layout and builder actions share the "Action" category, so they are
			// grouped together in the panel.
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			// Add in each ActionItem within the control.
			items.Add(new DesignerActionMethodItem(this, "PropertyBuilder", C1Localizer.GetString("C1GridView.SmartTag.PropertyBuilder"), "Action", C1Localizer.GetString("C1GridView.SmartTag.PropertyBuilderDescription")));
			items.Add(new DesignerActionMethodItem(this, "LoadLayout", C1Localizer.GetString("C1GridView.SmartTag.LoadLayout"), "Action", C1Localizer.GetString("C1GridView.SmartTag.LoadLayoutDescription")));
			items.Add(new DesignerActionMethodItem(this, "SaveLayout", C1Localizer.GetString("C1GridView.SmartTag.SaveLayout"), "Action", C1Localizer.GetString("C1GridView.SmartTag.SaveLayoutDescription")));
			
			// Base entries are added after the grid's own actions.
			this.AddBaseSortedActionItems(items);

			return items;
		}

		/// <summary>
		/// Opens ItemsEditor dialog.
		/// </summary>
		public void PropertyBuilder()
		{
			((C1GridViewDesigner)this.Designer).PropertyBuilder(0);
		}

		
		/// <summary>
		/// Loads layout file.
		/// </summary>
		public void LoadLayout()
		{
			((C1GridViewDesigner)this.Designer).LoadLayout();
		}

		/// <summary>
		/// Saves layout file.
		/// </summary>
		public void SaveLayout()
		{
			((C1GridViewDesigner)this.Designer).SaveLayout();
		}

        /// <summary>
        /// Returning true enables the base class's conditional dependency handling for this list;
        /// what that handling covers is defined in the base.
        /// </summary>
        protected override bool SupportConditionalDependencies
        {
            get
            {
                return true;
            }
        }
	}
}
