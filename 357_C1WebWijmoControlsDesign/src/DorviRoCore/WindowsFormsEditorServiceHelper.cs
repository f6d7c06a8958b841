/*
 * Gives collection editors an editor service and a service provider tied to a component designer.
 * GetService returns this object when asked for IWindowsFormsEditorService and forwards every
 * other request to the designed component's site. It returns null if there is no component or no
 * site. The drop-down members do nothing, so only dialog-style editors show any UI.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
#region Helper Classes
	// This class is helper that returns a IWindowsFormsEditorService.  Since
	// WindowsFormsEditorService is a protected class it can only be instantiated
	// through its service object.

	internal sealed class WindowsFormsEditorServiceHelper : System.Windows.Forms.Design.IWindowsFormsEditorService, IServiceProvider
	{

		private ComponentDesigner _componentDesigner;

		public WindowsFormsEditorServiceHelper(ComponentDesigner componentDesigner)
		{
			this._componentDesigner = componentDesigner;
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return (IWindowsFormsEditorService)this;
			}
			else if (this._componentDesigner.Component != null)
			{
				ISite site = this._componentDesigner.Component.Site;
				if (site != null)
				{
					return site.GetService(serviceType);
				}
			}
			return null;
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// The IUIService comes from the component's site through GetService above. When the
			// site offers none, the dialog falls back to a plain modal ShowDialog.
			IUIService uiService = ((IUIService)((IServiceProvider)this).GetService(typeof(IUIService)));
			if (uiService != null)
			{
				return uiService.ShowDialog(dialog);
			}
			return dialog.ShowDialog();
		}
	}
#endregion
}
