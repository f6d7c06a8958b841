/*
 * Designer editor for a string property that opens ComboListForm modally and writes the edited
 * string back only when the dialog returns OK.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.BrateTra.Design
{
	internal class ComboListUITypeEditor : UITypeEditor
	{
		public ComboListUITypeEditor()
			: base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context and component instance it falls back to the base style, which
			// offers no dialog.
			if (context == null || context.Instance == null)
			{
				return base.GetEditStyle(context);
			}
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
			{
				return value;
			}
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
			{
				return value;
			}
			ComboListForm dlg = new ComboListForm();
			// A null value reaches the setter, which selects list mode.
			dlg.ComboList = (string)value;
			DialogResult dlgResult = service.ShowDialog(dlg);
			if (dlgResult == DialogResult.OK)
			{
				value = dlg.ComboList;
				// Tells the designer the component changed so the new string is recorded; on
				// Cancel the incoming value is returned unchanged.
				context.OnComponentChanged();
			}
			return value;
		}
	}
}
