/*
 * Handles navigation bar separators. A new separator docks to the top, with a height of 2 for a
 * horizontal rule and 19 otherwise, and takes its name as its text. It may sit anywhere under a
 * C1NavBarPanel and cannot be moved or resized.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	#region Designers

	internal class C1NavBarSeparatorDesigner : ControlDesigner
	{
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);
			Control c = Control;
			
			c.Height = c is C1NavBarHorizontalRule ? 2 : 19;
			c.Dock = DockStyle.Top;
			c.Text = c.Name;
		}

		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			// Walks up the parent chain from the parent designer's control and accepts the first
			// C1NavBarPanel it finds at any depth.
			if(parentDesigner != null)
			{
				Control c = parentDesigner.Component as Control;
				while(c != null)
				{
					if(c is C1NavBarPanel) return true;
					c = c.Parent;
				}
			}
			return false;
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				return base.SelectionRules & ~(SelectionRules.Moveable | SelectionRules.AllSizeable);
			}
		}
	}
	#endregion
}
