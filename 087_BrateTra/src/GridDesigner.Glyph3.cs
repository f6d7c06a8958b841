/*
 * Opens a modal GridStyleEditorForm on a SellaRexCollection property value and returns that same
 * object. When the form ends with OK, it raises changing and then changed notifications through
 * the context.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Design;

internal class GridStyleEditor : System.Drawing.Design.UITypeEditor
{
	public GridStyleEditor()
	{
	}
	
	public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
	{
		// Without a context or instance the base edit style is used, so the property shows no
		// modal button.
		if (context == null || context.Instance == null)
		{
			return base.GetEditStyle (context);
		}

		return System.Drawing.Design.UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, System.Object value)
	{
		if (context == null || context.Instance == null || provider == null)
		{
			// Missing context, instance, provider or editor service, or a value that is not a
			// collection, returns the value unchanged without showing a dialog.
			return value;
		}

		IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
		if (edSvc == null)
		{
			return value;
		}

		SellaRexCollection styles = value as SellaRexCollection;
		if (styles == null)
			return value;

		using (GridStyleEditorForm frm = new GridStyleEditorForm(styles))
		{
			// Show the modal UI service
			if (edSvc.ShowDialog(frm) == DialogResult.OK)
			{
				// The same instance is returned, so these notifications are raised only on OK,
				// changing before changed.
				context.OnComponentChanging();
				context.OnComponentChanged();
			}
		}

		return value;
	}
}
