// Written from their callers, standing in no part: ValueListForm, the dialog C1ValueListUITypeEditor shows (the
// value list control of ValueItemsForm.cs with OK and Cancel), and C1ValueItemUITypeEditor, the editor ValueItems'
// Editor attribute names (it edits the value items in ValueItemsForm, as the column action list does).
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1TrueDBGrid.Design.UIEditors
{
	internal class ValueListForm : Form
	{
		private readonly ValueListCtl _list = new ValueListCtl();

		public ValueListForm()
		{
			_list.Dock = DockStyle.Fill;
			DialogButtons.Layout(this, "ValueItem Collection", new System.Drawing.Size(420, 320), _list);
		}

		/// <summary>The value list the dialog edits.</summary>
		public ValueListCtl ValueListControl
		{
			get { return _list; }
		}
	}

	internal class C1ValueItemUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return context == null || context.Instance == null ? base.GetEditStyle(context) : UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ValueItems items = value as ValueItems;
			IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (context == null || items == null || edSvc == null)
				return value;
			using (ValueItemsForm form = new ValueItemsForm())
			{
				form.SetObjectValues(items);
				if (edSvc.ShowDialog(form) == DialogResult.OK)
				{
					form.GetObjectValues(items);
					context.OnComponentChanged();
				}
			}
			return value;
		}
	}
}
