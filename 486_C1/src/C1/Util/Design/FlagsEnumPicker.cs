using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Util.Design
{
    // This is designer's ComboBox with FlagsEnumEditor inside - used for System.Enum lists of flags.
	internal class FlagsEnumPicker : UITypeEditorControl
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FlagsEnumPicker"/> class.
        /// </summary>
        public FlagsEnumPicker() : base(new FlagsEnumEditor(), true)
        {
            // The style is fixed here because the hidden DropDownStyle property below ignores
            // assignments.
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Gets or sets a value specifying the style of the combo box.
        /// </summary>
        [Browsable(false)]
        public new ComboBoxStyle DropDownStyle
        {
            // Always reports DropDownList and drops any set, so the designer and callers cannot
            // switch to an editable combo.
            get { return ComboBoxStyle.DropDownList; }
            set { /*nothing*/ }
        }
	}
}
