using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.Win.C1List.Designer
{
	/// <summary>
	/// Summary description for GridDataTypeEditor.
	/// </summary>
	internal class GridDataTypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_edSvc;
		private ListBox m_lbTypes;
		private bool m_picked;

		/// <summary>
		/// One list box is built per editor and reused on every edit.
		/// </summary>
		public GridDataTypeEditor()
		{
			// create list of enum types that can be used as data types for columns.
			m_lbTypes = new ListBox();
			m_lbTypes.BorderStyle = BorderStyle.None;
			m_lbTypes.Click += new EventHandler(lbTypes_Click);
			foreach (TypeCode type in Enum.GetValues(typeof(TypeCode)))
				m_lbTypes.Items.Add(type);
		}

		#region UITypeEditor overrides
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// exclude design mode
			if (context == null || context.Instance == null)
				return base.GetEditStyle(context);
			// standard DropDown presentation
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// exclude design mode
			if (context == null || context.Instance == null || provider == null)
				return value;
			// get edit service
			m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (m_edSvc == null)
				return value;
			// drop-down the list box
			m_lbTypes.SelectedItem = Type.GetTypeCode((System.Type)value);
			m_picked = false;
			// Blocks until the drop-down closes, so the selection read below is the user's final
			// pick.
			m_edSvc.DropDownControl(m_lbTypes);
			// return value
			try
			{
				// The list shows TypeCode names, so "System." plus the name resolves to the
				// matching framework type, e.g. Int32 gives System.Int32. Names with no such type
				// yield null rather than the old value.
				if (m_picked)
					value = System.Type.GetType("System." + m_lbTypes.Text);
			}
			catch
			{
				// do nothing (for unsupported types)
			}
			return value;
		}
		#endregion

		#region lbTypes
		/// <summary>
		/// A click ends editing at once; without it the drop-down stays open until focus leaves.
		/// </summary>
		private void lbTypes_Click(object sender, EventArgs e)
		{
			m_picked = true;
			if (m_edSvc != null)
				m_edSvc.CloseDropDown();
		}
		#endregion
	}
}
