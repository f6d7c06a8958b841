/*
 * Lets the user pick a System.TypeCode from a drop-down list box and returns the matching System
 * type. EditValue opens the single list box through the editor service and blocks until lb_Click
 * records the pick and closes it; EditValue then reads the selection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1TrueDBGrid.Designer
{
	internal class TypeCodeEditor : System.Drawing.Design.UITypeEditor
	{
		private IWindowsFormsEditorService eSvc = null;
		private ListBox lb;
		private bool picked;

		public TypeCodeEditor()
		{
			lb = new ListBox();
			lb.BorderStyle = BorderStyle.None;
			lb.Click += new EventHandler(lb_Click);

			foreach (System.TypeCode t in Enum.GetValues(typeof(System.TypeCode)))
			{
				lb.Items.Add(t);
			}

		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context == null) || (context.Instance == null))
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.DropDown;

		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context == null) || (context.Instance == null) || (provider == null))
				return value;

			this.eSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (this.eSvc == null)
				return value;

			// Casts value to Type to preselect its type code in the list.
			lb.SelectedItem = System.Type.GetTypeCode((Type)value);
			// Reset so that closing the drop-down without a click keeps the original value.
			this.picked = false;
			this.eSvc.DropDownControl(lb);

			try
			{
				// Builds the type name from the item text, for example Int32 becomes
				// "System.Int32".
				if (this.picked)
					value = System.Type.GetType("System." + lb.Text);
			}
			catch
			{
			}

			return value;

		}

		private void lb_Click(object sender, EventArgs e)
		{
			this.picked = true;
			if (this.eSvc != null)
			{
				//Close the listbox
				this.eSvc.CloseDropDown();
			}
		}
	}
}
