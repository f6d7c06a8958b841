/*
 * Edits a flags enum property in the designer through a dropdown checked list. EditValue fills the
 * list with each nonzero enum value, checked when all of its bits are set in the current value,
 * and shows the list through the editor service. On close it joins the checked names with commas
 * and converts them back through the property's converter. The ItemCheck handler keeps checks
 * consistent across values that share bits, and the KeyPress handler lets Escape cancel and Enter
 * accept. The same list box and flags are reused for every edit.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;

namespace C1.Win.LandeRoChecker
{
    internal class FlagEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _svc;
        private CheckedListBox _listBox;
        /// <summary>
        /// Set by Escape; when true, EditValue returns the incoming value unchanged.
        /// </summary>
        private bool _cancel;
        /// <summary>
        /// Guards ItemCheck against re-entry, because SetItemChecked raises ItemCheck again.
        /// </summary>
        private bool _busy;

        //---------------------------------------------------------
        // ** ctor

        public FlagEditor()
        {
            _listBox = new CheckedListBox();
            _listBox.BorderStyle = BorderStyle.None;
            _listBox.CheckOnClick = true;
            _listBox.ThreeDCheckBoxes = false;
            _listBox.KeyPress += _listBox_KeyPress;
            _listBox.ItemCheck += _listBox_ItemCheck;
        }

        //---------------------------------------------------------
        // ** UITypeEditor

        // indicate that we show a dropdown
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        // edit the value and return the serialized version
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            // get service
            _svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_svc == null)
            {
                return value;
            }

			// populate list
			_listBox.Items.Clear();
			foreach (object v in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				// A zero member would always test as fully set, so it is left out of the list.
				if ((int)v == 0) continue;
				CheckState state = ((int)value & (int)v) == (int)v ? CheckState.Checked : CheckState.Unchecked;
				_listBox.Items.Add(v, state);
			}

            // show the listBox
            _cancel = false;
            // Blocks until the dropdown closes.
            _svc.DropDownControl(_listBox);


            // return serialized result
            if (!_cancel)
            {
                StringBuilder sb = new StringBuilder();
                foreach (object v in _listBox.CheckedItems)
                {
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(v.ToString());
                }
				// With nothing checked, "0" is converted so the converter gets the zero value
				// instead of an empty string.
				string s = sb.Length > 0 ? sb.ToString() : "0";
                value = ctx.PropertyDescriptor.Converter.ConvertFrom(s);
            }
            return value;
		}

		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)27:
					_cancel = true;
                    if (_svc != null) _svc.CloseDropDown();
					break;
				case (char)13:
                    if (_svc != null) _svc.CloseDropDown();
					break;
			}
		}
		private void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!_busy)
			{
				_busy = true;
				// Rebuilds the bit mask from the other checked items plus the new state of this
				// one, then rechecks every item whose bits are all in the mask. Example with A=1,
				// B=2, AB=3: checking B while A is checked gives mask 3, so AB is checked too.
				// Unchecking AB clears bits 1 and 2, so A and B are unchecked as well.
				int flag = 0;
				for (int i = 0; i < _listBox.Items.Count; i++)
				{
					if (i != e.Index && _listBox.GetItemChecked(i))
					{
						flag |= (int)_listBox.Items[i];
					}
				}
				if (e.NewValue == CheckState.Checked)
				{
					flag |= (int)_listBox.Items[e.Index];
				}
				else
				{
					flag &= ~(int)_listBox.Items[e.Index];
				}
				for (int i = 0; i < _listBox.Items.Count; i++)
				{
					bool check = ((flag & (int)_listBox.Items[i]) == (int)_listBox.Items[i]);
					_listBox.SetItemChecked(i, check);
				}
				_busy = false;
			}
		}
	}

}
