/*
 * Adapts the accordion designer to the navigation panel control. It replaces the message shown
 * when the control lacks an ID, creates new panes as nav panel panes, and defines the panel's own
 * smart-tag entries. The entries are added to a collection supplied by the accordion's action
 * list.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1NavPanel;
using C1.Web.UI.Controls.C1Accordion;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	public class C1NavPanelDesigner : C1AccordionDesigner
	{
		/// <summary>
		/// The message field belongs to the accordion designer; setting it here makes that designer
		/// use the nav-panel wording.
		/// </summary>
		public C1NavPanelDesigner()
		{
			must_have_id_message = C1Localizer.GetString("C1NavPanel.Exception.MustHaveID");
		}

		/// <summary>
		/// The pane is created through the designer host so it is sited in the design container. It
		/// is returned as the accordion pane type that the base designer works with.
		/// </summary>
		protected override C1AccordionPane CreateAccordionPane(IDesignerHost host)
		{
			return (C1NavPanelPane)host.CreateComponent(typeof(C1NavPanelPane));
		}

		#region actionlist

		/// <summary>
		/// Method entries invoke EditPanes, OnAddAccordionPane and OnRemoveAccordionPane on
		/// actionList by name. Property entries bind by name to properties of the action list that
		/// returns them, so renaming those members breaks the matching entry. The Layout and
		/// SelectedPaneProperties categories group the entries.
		/// </summary>
		internal override void FillControlDesignerActionItems(C1AccordionDesignerActionList actionList, DesignerActionItemCollection items)
		{
			DesignerActionMethodItem editPanesItem = new DesignerActionMethodItem(
				actionList,
				"EditPanes",
				C1Localizer.GetString("C1NavPanel.SmartTag.EditPanes"),
				"",
				C1Localizer.GetString("C1NavPanel.SmartTag.EditPanesDescription"),
				true);
			DesignerActionPropertyItem headerSizeItem = new DesignerActionPropertyItem(
				"DefaultHeaderSize",
				C1Localizer.GetString("C1NavPanel.SmartTag.DefaultHeaderSize"),
				"Layout");
			DesignerActionPropertyItem widthItem = new DesignerActionPropertyItem(
				"Width",
				C1Localizer.GetString("C1NavPanel.SmartTag.Width"),
				"Layout");
			DesignerActionPropertyItem heightItem = new DesignerActionPropertyItem(
				"Height",
				C1Localizer.GetString("C1NavPanel.SmartTag.Height"),
				"Layout");
			DesignerActionMethodItem addPaneItem = new DesignerActionMethodItem(
				actionList,
				"OnAddAccordionPane",
				C1Localizer.GetString("C1NavPanel.SmartTag.AddNewPane"),
				"SelectedPaneProperties",
				true);
			DesignerActionMethodItem removePaneItem = new DesignerActionMethodItem(
				actionList,
				"OnRemoveAccordionPane",
				C1Localizer.GetString("C1NavPanel.SmartTag.RemoveSelectedPane"),
				"SelectedPaneProperties",
				true);
			DesignerActionPropertyItem selectedIndexItem = new DesignerActionPropertyItem(
				"SelectedIndex",
				C1Localizer.GetString("C1NavPanel.SmartTag.SelectedIndex"),
				"SelectedPaneProperties");
			// This header titles the SelectedPaneProperties group with its localized caption.
			DesignerActionHeaderItem selectedPaneHeader = new DesignerActionHeaderItem(
				C1Localizer.GetString("C1NavPanel.SmartTag.SelectedPaneProperties"),
				"SelectedPaneProperties");
			DesignerActionPropertyItem buttonNameItem = new DesignerActionPropertyItem(
				"ButtonName",
				C1Localizer.GetString("C1NavPanel.SmartTag.ButtonName"),
				"SelectedPaneProperties");
			DesignerActionPropertyItem contentUrlItem = new DesignerActionPropertyItem(
				"ContentUrl",
				C1Localizer.GetString("C1NavPanel.SmartTag.ContentUrl"),
				"SelectedPaneProperties");
			DesignerActionPropertyItem displayVisibleItem = new DesignerActionPropertyItem(
				"DisplayVisible",
				C1Localizer.GetString("C1NavPanel.SmartTag.DisplayVisible"),
				"SelectedPaneProperties");
			DesignerActionPropertyItem removedItem = new DesignerActionPropertyItem(
				"Removed",
				C1Localizer.GetString("C1NavPanel.SmartTag.Removed"),
				"SelectedPaneProperties");

			// The order of these Add calls sets the order in which entries appear within each
			// category.
			items.Add(editPanesItem);
			items.Add(headerSizeItem);
			items.Add(widthItem);
			items.Add(heightItem);
			items.Add(addPaneItem);
			items.Add(removePaneItem);
			items.Add(selectedIndexItem);
			items.Add(selectedPaneHeader);
			items.Add(buttonNameItem);
			items.Add(contentUrlItem);
			items.Add(displayVisibleItem);
			items.Add(removedItem);
		}

		#endregion
	}
}
