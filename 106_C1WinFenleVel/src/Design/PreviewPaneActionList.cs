/*
 * Supplies the smart-tag items for the preview pane designer. It offers integration commands only
 * while the pane has no print preview control. Each command forwards to the matching designer
 * method with this list as sender.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;
using System.Runtime.Versioning;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class PreviewPaneActionList : DesignerActionList
	{
		private FenleVelPaneDesigner _designer;
		
		public PreviewPaneActionList(FenleVelPaneDesigner designer)
			: base(designer.Component)
		{ 
			_designer = designer;
		}
		
		/// <summary>
		/// Once a preview control is attached, an empty collection is returned, so the integration
		/// header and commands disappear.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{		
			if(_designer == null)
				return null;
			DesignerActionItemCollection ac = new DesignerActionItemCollection();
			
			if(_designer.PrintPreviewControl == null)
			{
				ac.Add(new DesignerActionHeaderItem(Strings.PreviewPane.Design.Integration, "Integration"));
				// DesignerActionMethodItem finds the method by name through reflection, so these
				// strings must match the public method names below.
				ac.Add(new DesignerActionMethodItem(this, "CreatePreview", Strings.PreviewPane.Design.CreatePreview, "Integration", Strings.PreviewPane.Design.CreatePreviewDesc, true));
				ac.Add(new DesignerActionMethodItem(this, "CreateToolBars", Strings.PreviewPane.Design.CreateToolBars, "Integration", Strings.PreviewPane.Design.CreateToolBarsDesc, true));
				ac.Add(new DesignerActionMethodItem(this, "CreateStatusBar", Strings.PreviewPane.Design.CreateStatusBar, "Integration", Strings.PreviewPane.Design.CreateStatusBarDesc, true));
			}
			return ac;
		}

		/// <summary>
		/// Forwards to the designer with this list as sender and empty event arguments.
		/// </summary>
		public void CreatePreview()
		{
			_designer.CreatePreview(this, EventArgs.Empty);
		}
		
		public void CreateToolBars()
		{
			_designer.CreateToolbars(this, EventArgs.Empty);
		}

		public void CreateStatusBar()
		{
			_designer.CreateStatusBar(this, EventArgs.Empty);
		}

	}
}
