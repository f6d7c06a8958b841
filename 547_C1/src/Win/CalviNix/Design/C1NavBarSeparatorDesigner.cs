/*
 * Sets design-time rules for navigation bar separators: new ones get a default height and top
 * docking, can only be placed inside a C1NavBarPanel, and cannot be moved or resized by hand.
 */
#region Using directives

using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections;
#endregion

namespace C1.Win.CalviNix.Design
{
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    [DoNotObfuscateType]
	internal class C1NavBarSeparatorDesigner : ControlDesigner
	{
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);

			Control cthis = this.Control;
			// Horizontal rules start 2 pixels tall; other separators start 19.
			cthis.Height = this.Control is C1NavBarHorizontalRule ? 2 : 19;
			cthis.Dock = DockStyle.Top;
			cthis.Text = cthis.Name;
		}

		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			if(parentDesigner != null)
			{
				// Walks up from the proposed parent, so a panel at any depth above it qualifies.
				for(Control c = parentDesigner.Component as Control; c != null; c = c.Parent)
					if(c is C1NavBarPanel)
						return true;
			}
			return false;
		}

		public override SelectionRules SelectionRules
		{
			// Clears moving and all four edge-resize flags, keeping the other base rules.
			get { return base.SelectionRules & ~(SelectionRules.Moveable | SelectionRules.BottomSizeable | SelectionRules.TopSizeable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable); }
		}
    }
}
