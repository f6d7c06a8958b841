using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.MellaTro.Settings
{
    /// <summary>
    /// Drop-down editor for an enum property of flags. Each nonzero member becomes a check box, and
    /// the checked names are converted back into the combined value.
    /// </summary>
    internal class FlagsUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// The list box and these fields are reused across EditValue calls, which is why the items
        /// are cleared each time.
        /// </summary>
        IWindowsFormsEditorService _edSvc;
        CheckedListBox _listBox;
        bool _cancel, _checking;

        public FlagsUITypeEditor()
        {
            //create the listbox which we'll use as the dropdown
            _listBox = new CheckedListBox();
            _listBox.BorderStyle = BorderStyle.None;  
            _listBox.CheckOnClick = true;
            _listBox.ThreeDCheckBoxes = false;
            _listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
            _listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
        }

        //indicates whether the UITypeEditor provides a form-based (modal) dialog, drop down dialog, or no UI dialog.
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        //edits the value of the specified object using the editor style indicated by GetEditStyle.
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            //get editor service
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service there is no host to drop down into, so the value is
            // returned unchanged.
            if (_edSvc == null)
                return value;
            //clear the current list of items
            _listBox.Items.Clear();
            //populate the items in the list box
            foreach (object enumValue in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
            {
                // Zero is skipped because value & 0 always equals 0, so it would always show as
                // checked.
                if ((int)enumValue != 0)
                {
                    // The property type must be an enum based on int, as these unboxing casts
                    // require. A member counts as checked only when all its bits are set. With
                    // A=1, B=2, AB=3 and value 1, AB stays unchecked.
                    CheckState cs = ((int)value & (int)enumValue) == (int)enumValue ?
                        CheckState.Checked : CheckState.Unchecked;
                    _listBox.Items.Add(enumValue, cs);
                }
            }
            //show the list box in a drop-down
            _cancel = false;
            // Blocks until the drop-down is closed.
            _edSvc.DropDownControl(_listBox);
            //if escape was not pressed
            if (!_cancel)
            {
                //build a string value based on the items that were checked
                StringBuilder sb = new StringBuilder();
                foreach (object item in _listBox.CheckedItems)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.Append(item.ToString());
                }
                //convert the string value
                string sval = sb.Length > 0 ? sb.ToString() : "0";
                // The names are joined with ", " so the enum converter parses them as a
                // combination. "0" stands for no flags.
                value = ctx.PropertyDescriptor.Converter.ConvertFrom(sval);
            }
            return value;
        }

      void _listBox_KeyPress(object sender, KeyPressEventArgs e)
      {
         char ch = e.KeyChar;
         // '\r' is Enter and 27 is Escape. Only Escape sets _cancel, which keeps the original
         // value.
         if (ch == '\r')
         {
            //enter key pressed; close the dropdown
            if (_edSvc != null)
               _edSvc.CloseDropDown();
         }
         else if (ch == 27)
         {
            //escape key pressed; close the dropdown and set the cancel flag
            _cancel = true;
            if (_edSvc != null)
               _edSvc.CloseDropDown();
         }
      }

        /// <summary>
        /// Performs additional processing when the checked items value changes.
        /// </summary>
        void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // SetItemChecked below raises ItemCheck again, and this flag turns those nested calls
            // into no-ops.
            if (!_checking) //prevent recursive calls
            {
                _checking = true;

                //collect the flags that are checked except the one
                //that is being changed
                int flags = 0;
                for (int i = 0; i < _listBox.Items.Count; i++)
                {
                    // During ItemCheck the changing item still reports its old state, so it is
                    // skipped here and its new state is taken from e.NewValue.
                    if (i != e.Index && _listBox.GetItemChecked(i))
                        flags |= (int)_listBox.Items[i];
                }
                //check or uncheck the currently changing one
                if (e.NewValue == CheckState.Checked)
                    flags |= (int)_listBox.Items[e.Index];
                else
                    flags &= ~(int)_listBox.Items[e.Index];
                //update item checkstates
                for (int i = 0; i < _listBox.Items.Count; i++)
                {
                    // Recomputing every item keeps combined members in step with their parts.
                    // Unchecking AB=3 clears bits 1 and 2, so A and B uncheck too, and checking A
                    // and B checks AB.
                    bool check = (flags & (int)_listBox.Items[i]) == (int)_listBox.Items[i];
                    _listBox.SetItemChecked(i, check);
                }

                _checking = false;
            }
        }
    }
}
