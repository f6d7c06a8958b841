using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.C1DataExtender.Design {
	/// <summary>
	/// The UI type editor that allows user to visually edit the VDL property in a C1DataView through its UI
	/// interface. It allows user to either type in part of the text on the left, then edit the VDL using the
	/// hotkeyed sub-tags on the right side, or type all VDL text in the text box on the right).  Click the validate
	/// the VDL as you type it.  To get help with the VDL tags, click on the help button to bring up a small help form
	/// which include 1) partial sample VDL for for the appropriate tag and lists the availabe sub-tags.  Click on a sub-tag
	/// at the bottom will popup another modeless dialog with help on that sub-tag.
	/// </summary>
	public class VDLEditor : UITypeEditor
	{
		/// <summary>
		/// Gets the editor style used by the EditValue method.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <returns>An enumeration indicating the editing style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Retrieve an object representing the editor's UI and the contents of the object
		/// being edited.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <param name="provider">The service provider object.</param>
		/// <param name="value">The value of the object to edit.</param>
		/// <returns>
		/// Return the new value for the object. typically this method returns the same
		/// object as the value argument.
		/// </returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value)
		{
			if (context == null)
				return value;
			C1DataView dataView = context.Instance as C1DataView;
			if (dataView == null)
				return value;
			// The form edits dataView directly; its dialog result is never read.
			VDLBuilderForm dlg = new VDLBuilderForm(dataView);
			IUIService uiService = null;
			if (provider != null) {
				uiService = (IUIService)provider.GetService(typeof(IUIService));
			}
			// IUIService parents the dialog to the designer window. Without it, a plain ShowDialog
			// is used.
			if (uiService != null) {
				uiService.ShowDialog(dlg);
			} else {
				dlg.ShowDialog();
			}

			// Returns the view's Definition after the dialog closes, whatever the dialog result.
			// The property therefore takes whatever the form left on the view.
			return dataView.Definition;
		}
	}
}
