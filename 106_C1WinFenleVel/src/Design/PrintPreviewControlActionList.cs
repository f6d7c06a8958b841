/*
 * Supplies smart-tag check boxes for the print preview control designer, bound by name to the
 * three bool properties below. The getters read the control directly. The setters go through
 * _setValue, which changes the control through its property descriptor only when the value
 * differs.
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
	internal class PrintPreviewControlActionList : DesignerActionList
	{
		private C1PrintPreviewControlDesigner _designer;
		
		public PrintPreviewControlActionList(C1PrintPreviewControlDesigner designer)
			: base(designer.Component)
		{ 
			_designer = designer;
		}

		/// <summary>
		/// Setting through the PropertyDescriptor rather than directly lets the design-time change
		/// notifications run. It does nothing when there is no designer, no control, no such
		/// property or no change.
		/// </summary>
		private void _setValue(string propName, object value)
		{
			if(_designer == null)
				return;
			C1PrintPreviewControl ctl = _designer.Control;
			if(ctl == null)
				return;

			PropertyDescriptor prop = TypeDescriptor.GetProperties(ctl)[propName];
			if(prop != null && !prop.GetValue(ctl).Equals(value))
			{
				prop.SetValue(ctl, value);
			}
		}
		
		public override DesignerActionItemCollection GetSortedActionItems()
		{		
			if(_designer == null)
				return null;

			DesignerActionItemCollection ac = new DesignerActionItemCollection();
			// Each property item is bound by name, so these strings must match the public
			// properties of this list.
			ac.Add(new DesignerActionPropertyItem("ToolBarsVisible", Strings.PrintPreviewControl.Design.ToolBarsVisible));
			ac.Add(new DesignerActionPropertyItem("NavigationPanelVisible", Strings.PrintPreviewControl.Design.NavigationPanelVisible));
			ac.Add(new DesignerActionPropertyItem("StatusBarVisible", Strings.PrintPreviewControl.Design.StatusBarVisible));
			return ac;
		}

		public bool StatusBarVisible
		{
			get { return _designer.Control.StatusBarVisible; }
			set { _setValue("StatusBarVisible", value); }
		}

		public bool NavigationPanelVisible
		{
			get { return _designer.Control.NavigationPanelVisible; }
			set { _setValue("NavigationPanelVisible", value); }
		}

		/// <summary>
		/// Reads true when any preview action flag is set. Writing maps to All or None, so enabling
		/// it after a partial selection turns on every action.
		/// </summary>
		public bool ToolBarsVisible
		{ 
			get { return _designer.Control.AvailablePreviewActions != FenleVelActionFlags.None; }
			set 
			{ 
				if(value)
					_setValue("AvailablePreviewActions", FenleVelActionFlags.All);
				else
					_setValue("AvailablePreviewActions", FenleVelActionFlags.None);
			}
		}
	}
}
