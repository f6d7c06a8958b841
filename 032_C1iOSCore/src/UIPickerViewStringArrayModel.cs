/*
 * Single-column picker model that shows a list of strings and reports the chosen row through
 * SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace C1.iOS.Core
{
    internal class UIPickerViewStringArrayModel : UIPickerViewModel
	{
        public UIPickerViewStringArrayModel()
		{
            Items = new List<string>();
		}

        /// <summary>
        /// Callers fill this list directly; the picker shows one row for each entry in the list.
        /// </summary>
        public List<string> Items { get; private set; }

        public event EventHandler<SelectedItemEventArgs> SelectedItem;

        public override nint GetComponentCount(UIPickerView picker)
        {
            return 1;
        }

        public override nint GetRowsInComponent(UIPickerView picker, nint component)
        {
            return Items.Count();
        }

        public override string GetTitle(UIPickerView picker, nint row, nint component)
        {
            // Assumes the row is a valid index into Items; the component is ignored because there
            // is only one.
            return Items[(int)row];
        }

        /// <summary>
        /// Reports only the row index; the handler looks up the string in Items.
        /// </summary>
        public override void Selected(UIPickerView pickerView, nint row, nint component)
		{
            SelectedItem?.Invoke(this, new SelectedItemEventArgs((int)row));
		}

        internal class SelectedItemEventArgs : EventArgs
        {
            public SelectedItemEventArgs(int row)
            {
                Index = row;
            }

            public int Index { get; private set; }
        }
    }
}
