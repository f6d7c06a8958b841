/*
 * Drop-down property editor for choosing a Type from the names of the TypeCode values. One list
 * box is built in the constructor and reused for every edit. EditValue preselects the current
 * type's code, shows the list and blocks until it closes. A click sets m_picked and closes the
 * list. Only then is the clicked name turned back into a Type. The editor service and the flag are
 * the state that EditValue and the click handler share.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.ComponentModel;

    internal class GridDataTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService m_edSvc;
        private ListBox m_lbTypes;
        private bool m_picked;

        public GridDataTypeEditor()
        {
            m_lbTypes = new ListBox();
            m_lbTypes.BorderStyle = BorderStyle.None;
            m_lbTypes.Click += new EventHandler(lbTypes_Click);

            // Every TypeCode value is listed, including Empty, Object and DBNull.
            foreach (TypeCode tc in Enum.GetValues(typeof(TypeCode)) )
            {
                m_lbTypes.Items.Add(tc);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return base.GetEditStyle (context);

            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
                return value;

            m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (m_edSvc == null)
                return value;

            // The value must be a Type or null; typeof(int) selects Int32, a type with no code of
            // its own such as Guid selects Object, and null selects Empty.
            m_lbTypes.SelectedItem = Type.GetTypeCode((Type)value);
            // Clearing the flag keeps a pick from an earlier edit from counting for this one.
            m_picked = false;

            // DropDownControl blocks until CloseDropDown is called or the user dismisses the list.
            m_edSvc.DropDownControl(m_lbTypes);
            try
            {
                // The chosen name is prefixed with "System." to look it up as a type. A name with
                // no matching type gives null; closing the list without clicking keeps the value.
                if (m_picked)
                    value = Type.GetType("System." + m_lbTypes.Text);
            }
            catch { }
            return value;
        }

        /// <summary>
        /// Runs while DropDownControl is still blocking in EditValue. Closing the list here lets
        /// EditValue resume and read the selection.
        /// </summary>
        private void lbTypes_Click(object sender, EventArgs e)
        {
            m_picked = true;
            if (m_edSvc != null)
                m_edSvc.CloseDropDown();
        }
    }
}
