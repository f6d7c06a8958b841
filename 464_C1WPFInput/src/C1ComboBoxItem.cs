/*
 * Represents one row of the combo box list and keeps the owning combo box's selection in step when
 * the row's IsSelected changes. Rows built from a data collection take their Content from the
 * source entry at their data index. The overridden SetField pushes selection changes to the owner,
 * in either single or multiple selection mode.
 */
using C1.DataCollection;
using C1.WPF.ListView;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace C1.WPF.Input
{
    public partial class C1ComboBoxItem : ListView.ListViewItem
    {
        /// <summary>
        /// Set by the item collections when rows are created or added; while it is null, selection
        /// changes are not forwarded.
        /// </summary>
        internal C1ComboBox Owner;

        /// <summary>
        /// Returns the Parent of this ComboBoxItem.  Null if this item  is top-level.
        /// </summary>
        public new C1ComboBoxGroupItem Parent { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetField(ref _isEnabled, value); }
        }

        bool _isEnabled = true;

        public C1ComboBoxItem() : base()
        {        }

        public C1ComboBoxItem(IDataCollection<object> collection, int dataIndex)
            :  base()
        {
            this.DataIndex = dataIndex;
            DataCollection = collection;
            this.Content = collection[dataIndex];
        }

        protected internal override bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            bool res = base.SetField<T>(ref field, value, propertyName);

            // Only a real change of IsSelected is forwarded. It is skipped while the owner reports
            // ProcessingKeyboard, so changes made during keyboard handling are not pushed back to
            // it.
            if(res && propertyName == nameof(IsSelected) && Owner != null && !Owner.ProcessingKeyboard)
            {
                var item = GetActualItem();
                if (Owner.SelectionMode == C1ComboBoxSelectionMode.Single)
                {
                    if(IsSelected)
                        Owner.SelectedItem = item;
                    else if (Owner.SelectedItem == item)
                        Owner.SelectedIndex = -1;
                }
                else
                {
                    if (IsSelected)
                    {
                        // The Contains checks keep SelectedItems free of duplicates if the same
                        // change arrives twice.
                        if(!Owner.SelectedItems.Contains(item))
                            Owner.SelectedItems.Add(item);
                    }
                    else
                    {
                        if (Owner.SelectedItems.Contains(item))
                            Owner.SelectedItems.Remove(item);
                    }

                }
            }

            return res;
        }
    }
}
