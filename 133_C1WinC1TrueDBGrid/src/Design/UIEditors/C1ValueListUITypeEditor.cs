/*
 * Lets a property grid edit a ValueItemCollection in a modal ValueListForm: the collection is
 * loaded into the form's ValueListCtl, and the edits are written back into that same object only
 * when the dialog returns OK, which is returned either way.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1TrueDBGrid.Design.UIEditors
{
	internal class C1ValueListUITypeEditor : UITypeEditor
	{
		public C1ValueListUITypeEditor()
			: base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Without a context or instance, the base edit style is used, so no dialog button is
			// shown.
			if(context == null || context.Instance == null)
				return base.GetEditStyle(context);
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if(context == null || context.Instance == null || provider == null)
				return value;

			// Access the Property Browser's UI display service
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
			if (edSvc == null)
				return value;

			C1.Win.C1TrueDBGrid.ValueItemCollection items = (C1.Win.C1TrueDBGrid.ValueItemCollection)value;
			ValueListForm dlg = new ValueListForm();
			ValueListCtl c = dlg.ValueListControl;
			if (items.m_owner != null)
				c.Translate = items.m_owner.Translate;
			c.SetVItems((C1.Win.C1TrueDBGrid.ValueItemCollection)value);

			// Show the form as a modal dialog
			if (edSvc.ShowDialog(dlg) == DialogResult.OK)
			{
				c.GetVItems((C1.Win.C1TrueDBGrid.ValueItemCollection)value);
				// The returned reference is unchanged, so the edit must be reported through the
				// context for the designer to notice it.
				context.OnComponentChanged();
			}
		
			return value;
		}
	}
}
