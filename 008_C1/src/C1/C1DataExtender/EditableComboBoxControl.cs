/*
 * Editing control for EditableComboBoxCell that starts in the DropDown style so text can be typed.
 * Each text change marks the grid's current cell dirty, so typed text counts as a pending edit
 * while the control is still open.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization.Advanced;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;

namespace C1.C1DataExtender
{
    internal class EditableComboBoxControl: DataGridViewComboBoxEditingControl
    {
        public EditableComboBoxControl() : base()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);

            // Like text box TextChanged, we notify the change at editing time
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

    }
}
