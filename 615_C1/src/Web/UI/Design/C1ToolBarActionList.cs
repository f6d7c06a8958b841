/*
 * Builds the toolbar's smart-tag panel. Two method entries forward to the designer's item editor
 * and binding editor, and the base list's entries are appended after them.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	internal class C1ToolBarActionList : BaseDesignerActionList
	{
		private C1ToolBarDesigner _designer;

		public C1ToolBarActionList(C1ToolBarDesigner designer, IComponent component)
			: base(designer)
		{
			_designer = designer;
		}

		internal void EditItems()
		{
			_designer.EditItems();
		}

		internal void EditBindings()
		{
			_designer.EditBindings();
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			// Each entry names a method on this list by string, so the smart tag finds EditItems
			// and EditBindings by reflection, and renaming them breaks these entries.
			items.Add(new DesignerActionMethodItem(this, "EditItems", C1Localizer.GetString("C1ToolBar.SmartTag.EditToolBar"), "", C1Localizer.GetString("C1ToolBar.SmartTag.EditToolBarDescription"), true));
			items.Add(new DesignerActionMethodItem(this, "EditBindings", C1Localizer.GetString("C1ToolBar.SmartTag.EditToolBarDatabindings"), "", C1Localizer.GetString("C1ToolBar.SmartTag.EditToolBarDatabindingsDescription"), true));
			AddBaseSortedActionItems(items);
			return items;
		}
	}
}
