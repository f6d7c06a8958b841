/*
 * A grid combo box cell whose editor accepts typed text. It names EditableComboBoxControl as its
 * editing control, switches the hosted combo box to the DropDown style when editing starts and
 * seeds its text with the starting value. GetFormattedValue hands the value back untouched.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization.Advanced;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;
// the file names the grid's cell style DataGridViewSellaRex
using DataGridViewSellaRex = System.Windows.Forms.DataGridViewCellStyle;

namespace C1.C1DataExtender
{
    internal class EditableComboBoxCell: DataGridViewComboBoxCell
    {
        public override System.Type EditType
        {
            get
            {
                return typeof(EditableComboBoxControl);
            }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewSellaRex dataGridViewSellaRex)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewSellaRex);

            // The as-cast yields null if the grid hosts some other editing control, and then the
            // cell leaves it as the base set it up.
            ComboBox comboBox = DataGridView.EditingControl as ComboBox;
            if (comboBox != null)
            {
                comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                // Only a string is copied into the text, so any other starting value keeps the
                // text the base setup gave.
                if (initialFormattedValue is string)
                {
                    comboBox.Text = (string)initialFormattedValue;
                }
            }
        }

        /// <summary>
        /// No converter or item-list lookup runs here, so typed text that matches no item still
        /// shows.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewSellaRex sellaRex, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // do nothing to give value typed in the grid
            return value;
        }
    }
}
