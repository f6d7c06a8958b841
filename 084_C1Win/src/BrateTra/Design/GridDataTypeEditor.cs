/*
 * Lists every TypeCode value in a borderless list box shown as a property-grid drop-down, then
 * turns the clicked entry back into a Type. EditValue preselects the current type's code and opens
 * the drop-down, which waits until it is closed. The click handler sets the picked flag and closes
 * the drop-down, and only then is a new value built. Closing without a click keeps the old value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.BrateTra.Design
{
	/// <summary>
	/// Drop-down UITypeEditor for selecting a column data type.
	/// </summary>
	internal class GridDataTypeEditor : UITypeEditor
	{
		IWindowsFormsEditorService m_edSvc = null;
		ListBox m_lbTypes;
		/// <summary>
		/// Reset before every drop-down so that a click left over from an earlier edit is not
		/// counted.
		/// </summary>
		bool m_picked;
		
		public GridDataTypeEditor()
		{
			m_lbTypes = new ListBox();
			m_lbTypes.BorderStyle = BorderStyle.None; 
			m_lbTypes.Click += new EventHandler(lbTypes_Click);
			foreach (TypeCode tc in Enum.GetValues(typeof (TypeCode)))
			{
				m_lbTypes.Items.Add(tc);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null) return base.GetEditStyle (context);
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null) return value;
			// get the appropriate editor service
			m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (m_edSvc == null) return value;
			
			m_lbTypes.SelectedItem = Type.GetTypeCode((Type)value);
			m_picked = false;
			m_edSvc.DropDownControl(m_lbTypes);
			try
			{
				// The entry's text is put after "System.", so Int32 becomes "System.Int32"; a
				// failed lookup is swallowed and the old value is returned.
				if (m_picked) value = Type.GetType("System." + m_lbTypes.Text);
			}
			catch {}
			return value;
		}

		private void lbTypes_Click(object sender, EventArgs e)
		{
			m_picked = true;
			if (m_edSvc != null) m_edSvc.CloseDropDown();
		}
	}
}
