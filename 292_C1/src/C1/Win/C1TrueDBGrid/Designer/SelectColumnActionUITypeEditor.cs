using System;

namespace C1.Win.C1TrueDBGrid.Designer
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Used to select a column.
    /// </summary>
    public class SelectColumnActionUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so OnListBoxClick can close the drop-down; it is reassigned on every
        /// EditValue call.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;

        /// <summary>
        /// Initializes a new instance of SelectColumnActionUITypeEditor.
        /// </summary>
        public SelectColumnActionUITypeEditor()
            : base()
        {
        }

        /// <summary>
        /// GetEditStyle method specifies the editing style used by the EditValue method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides contextual information about a component and about the design environment.</param>
        /// <returns>A UITypeEditorEditStyle enumeration value 
        /// (DropDown, Modal, None or an implementation-dependent value) that indicates the style of editor used by the EditValue method. 
        /// If the UITypeEditor does not support the method, GetEditStyleNone is returned.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context instance the base style is returned, which for UITypeEditor is
            // None, so no drop-down button is shown.
            if (context != null && context.Instance != null)
                // Use the edit value dropdown box.
                return UITypeEditorEditStyle.DropDown;

            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Any click in the list, even on empty space below the items, closes the drop-down;
        /// EditValue then reads the selection.
        /// </summary>
        public void OnListBoxClick(object sender, EventArgs e)
        {
            edSvc.CloseDropDown();
        }

        /// <summary>
        /// EditValue method edits the specified object's value using the editor style indicated by the GetEditStyle method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">An object that represents the value to edit.</param>
        /// <returns>An object of the same type as value that represents the new value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                // If value is not a C1DisplayColumn, col is null and the col.View access below
                // throws.
                C1DisplayColumn col = value as C1DisplayColumn;
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    ListBox lb = new ListBox();
                    lb.IntegralHeight = false;
                    lb.Click += new EventHandler(OnListBoxClick);
                    lb.BorderStyle = BorderStyle.None;
                    lb.Dock = DockStyle.Fill;

                    // Stays -1 when the current column is not among the view's columns, leaving
                    // the list with no selection.
                    int selIndex = -1;

                    BaseGrid.View view = col.View;
                    int colCount = view.Columns.Count;
                    for (int i = 0; i < colCount; i++)
                    {
                        // Item i in the list mirrors column i of the view, so SelectedIndex maps
                        // straight back to view.Columns.
                        lb.Items.Add(view.Columns[i].ToString());

                        if (view.Columns[i] == col)
                            selIndex = i;
                    }

                    // Select current column.
                    if (selIndex > -1)
                        lb.SelectedIndex = selIndex;

                    // Blocks until the drop-down closes, by a click or by the user dismissing it.
                    edSvc.DropDownControl(lb);

                    // No selection means the user dismissed without choosing, so the original
                    // value is kept.
                    if (lb.SelectedItem == null)
                        return value;

                    return view.Columns[lb.SelectedIndex];
                }
            }
            return value;
        }
    }
}
