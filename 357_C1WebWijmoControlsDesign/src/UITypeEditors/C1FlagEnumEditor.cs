/*
 * Shows a drop-down checked list in the Properties window for a flags enum value. It builds the
 * list for the value's own enum type and seeds it with the current value. It then waits until the
 * drop-down closes and reads the combined flags back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	internal class C1FlagEnumEditor : UITypeEditor
	{
		#region implementation

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null)
			{
				var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					var editor = new C1FlatEnumCheckedListBoxUI(this, value.GetType());
					if (editor != null)
					{
						editor.Start(editorService, value);
						// DropDownControl returns only when the drop-down closes, so Value is read
						// after it.
						editorService.DropDownControl(editor);
						value = editor.Value;

						editor.End();
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion
	}
}
