using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Action list for <see cref="C1NavBarPanel"/> objects.
	/// Container for actions and logic used to present Task Panels in the Visual Designer.
	/// </summary>
	internal class C1NavBarPanelActionList : DesignerActionList
	{
		private C1NavBarPanelDesigner _parent;

		internal C1NavBarPanelActionList(C1NavBarPanelDesigner parent)
			: base(parent.Component)
		{
			_parent = parent;
			// The smart tag panel is not opened automatically when the component is selected.
			AutoShow = false;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			// The method names must match the public methods below, because the designer invokes
			// them by name.
			items.Add(
			  new DesignerActionMethodItem(this,
				"CreateSectionHeader", CommandStrings.Strings.CreateSectionHeaderActionText, true));

			items.Add(
			  new DesignerActionMethodItem(this,
				"CreateHorizontalRule", CommandStrings.Strings.CreateHorizontalRuleActionText, true));

			items.Add(
			  new DesignerActionMethodItem(this,
				"CreateDockedPanel", CommandStrings.Strings.CreateDockedPanelActionText, true));

			return items;
		}

		public void CreateDockedPanel()
		{
			NavBarSmartTag.CreateDockedPanel(_parent.Panel);
		}

		public void CreateSectionHeader()
		{
			NavBarSmartTag.CreateSectionGroup(_parent.Panel);
		}

		public void CreateHorizontalRule()
		{
			NavBarSmartTag.CreateHorizontalRule(_parent.Panel);
		}
	}

	/// <summary>
	/// Designer for navigation bar separators.
	/// </summary>
	internal class C1NavBarSeparatorDesigner : ControlDesigner
	{
		/// <summary>
		/// Initializes a newly created component.
		/// </summary>
		/// <param name="defaultValues">A dictionary of default values for the component.</param>
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			Control control = (Control)Control;
			// Horizontal rules get a thin 2-pixel line, and every other separator gets 19 pixels
			// for a section header's text.
			control.Height = control is C1NavBarHorizontalRule ? 2 : 19;
			control.Dock = DockStyle.Top;
			// Shows the generated component name as the initial caption.
			control.Text = control.Name;
		}


		/// <summary>
		/// Determines whether the specified designer can be added as a child to the current designer.
		/// </summary>
		/// <returns>
		/// true if the designer can be added to the parent designer; otherwise, false.
		/// </returns>
		/// <param name="parentDesigner">The parent designer with which to determine whether designers are nestable.</param>
		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			// Walks up from the proposed parent through its ancestors, so a separator may be
			// dropped into a container nested at any depth inside a panel. A null designer, or a
			// parent chain that never reaches a panel, rejects the drop.
			if (parentDesigner != null)
			{
				for (Control c = parentDesigner.Component as Control; c != null; c = c.Parent)
				{
					if (c is C1NavBarPanel)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the selection rules that indicate the movement capabilities of a component.
		/// </summary>
		/// <returns>A bitwise combination of the <see cref="T:System.Windows.Forms.Design.SelectionRules"/> values.</returns>
		public override SelectionRules SelectionRules
		{
			get
			{
				// Clears the sizing and moving bits so the separator keeps the height and top
				// docking set at creation. Any other rules from the base class are kept as they
				// are.
				return base.SelectionRules & ~(SelectionRules.AllSizeable | SelectionRules.Moveable);
			}
		}
	}
}
