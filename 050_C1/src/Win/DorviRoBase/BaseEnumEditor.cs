/*
 * Shows a property-grid drop-down list for picking a value. EditValue gets the editor service and
 * has the subclass fill a ListBox with strings. It preselects the entry that matches the current
 * value, then blocks in DropDownControl until a click closes the list. Subclasses supply the items
 * and the mapping between values and strings in both directions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase
{
	public abstract class BaseEnumEditor : UITypeEditor
	{
		/// <summary>
		/// Set only while the drop-down is open, so that OnListBoxClick can close it; it is cleared
		/// as soon as DropDownControl returns.
		/// </summary>
		private IWindowsFormsEditorService m_edSvc;

		protected BaseEnumEditor()
		{
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// The drop-down is offered only when there is an instance being edited; in all other
			// cases the base style applies.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}


		protected abstract void FillListBox(ListBox box, ITypeDescriptorContext context);

		protected abstract string stringFromObject(object value);
		protected abstract object objectFromString(string value);

		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			if ((context == null) || (provider == null))
				return value;
			
			m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (m_edSvc == null)
				return value;

			ListBox box = new ListBox();
			box.IntegralHeight = false;
			box.Click += new EventHandler(OnListBoxClick);
			box.BorderStyle = BorderStyle.None;
			FillListBox(box, context);
			// Fits the list to its items plus half an item of slack, but only ever shrinks it
			// below the default client height, never grows it.
			int height = box.PreferredHeight + box.ItemHeight/2;
			if (height < box.ClientSize.Height)
				box.ClientSize = new Size(box.ClientSize.Width, height);

			int index = -1;
			string str = stringFromObject(value);
			if (str != null)
				index = box.Items.IndexOf(str);
			if (index > -1)
				box.SelectedIndex = index;

			m_edSvc.DropDownControl(box);
			m_edSvc = null;
			object o = box.SelectedItem;
			// If nothing is selected, or the selected string maps to null, the original value is
			// returned unchanged.
			if (o == null)
				return value;
			o = objectFromString((string)box.Items[box.SelectedIndex]);
			if (o == null)
				return value;
			return (o);
		}

		private void OnListBoxClick(object sender, EventArgs e)
		{
			m_edSvc.CloseDropDown();
		}
	}
}
