// Written from its caller (UITypeEditors/SetFormatDialog): a format editor that the set-format dialog hosts
// finishes its setup when the dialog is loaded.
namespace C1.Web.Wijmo.Controls.Design.WijmoControlDesigners
{
	internal interface IFormatEditor
	{
		/// <summary>
		/// Called from the dialog's Load, once the editor sits in the shown dialog.
		/// </summary>
		void PostFormLoad();
	}
}
