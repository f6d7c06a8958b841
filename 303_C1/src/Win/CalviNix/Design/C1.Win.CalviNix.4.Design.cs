/*
 * Supplies design-time support for a navigation-bar panel and its separators: an action list
 * offers three smart-tag commands that pass the designer's panel to shared helpers, and a
 * separator designer sizes and docks new separators, accepts only parents inside a C1NavBarPanel,
 * and stops them being resized or moved.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SD = System.Drawing;
using SDD = System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	using C1.Win.CalviNix.CommandStrings;

	#region Design Time ActionLists
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1NavBarPanelActionList : DesignerActionList
	{
		/// <summary>
		/// Designer whose Panel each action hands to the helpers.
		/// </summary>
		private C1NavBarPanelDesigner _parent;

		#region Initialization
		internal C1NavBarPanelActionList(C1NavBarPanelDesigner parent) : base(parent.Component)
		{
			_parent = parent;
			// Keeps the smart-tag panel from opening by itself.
			this.AutoShow = false;			
		}
		#endregion
		#region ActionGlyph Methods
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Each item calls the public method of that name by reflection, so renaming one breaks
			// its item; true also lists it as a designer verb.
			return new DesignerActionItemCollection() 
			{
				new DesignerActionMethodItem(this, "CreateSectionHeader", Strings.CreateSectionHeaderActionText, true),
				new DesignerActionMethodItem(this, "CreateHorizontalRule", Strings.CreateHorizontalRuleActionText, true),
				new DesignerActionMethodItem(this, "CreateDockedPanel", Strings.CreateDockedPanelActionText, true)
			};
		}

		public void CreateDockedPanel() 
		{
			Utils.CreateDockedPanel(_parent.Panel);
		}

		public void CreateSectionHeader()
		{
			Utils.CreateSectionHeader(_parent.Panel);	
		}

		public void CreateHorizontalRule()
		{
			Utils.CreateHorizontalRule(_parent.Panel);
		}

		#endregion
	}
	#endregion

	#region Designers
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1NavBarSeparatorDesigner : ControlDesigner
	{
		#region Initialization
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);
			Control temp = Control;
			// A horizontal rule gets 2 pixels, any other separator 19.
			temp.Height =  temp is C1NavBarHorizontalRule? 2 : 19;
			temp.Dock = DockStyle.Top;
			temp.Text = temp.Name;
		}

		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			if (parentDesigner != null) 
			{
				Control parent = parentDesigner.Component as Control;
				// Walks up the parent chain, so any C1NavBarPanel ancestor qualifies; a null
				// designer or no such ancestor refuses.
				while (parent != null)
				{
					if (parent is C1NavBarPanel)
						return true;

					parent = parent.Parent;
				}
			}
			return false;
		}
		#endregion

		#region SelectionRules
		public override SelectionRules SelectionRules
		{
			get
			{
				// Clears only the size and move bits, keeping the rest.
				return base.SelectionRules & ~(SelectionRules.AllSizeable | SelectionRules.Moveable);
			}
		}
		#endregion
	}
	#endregion
}
