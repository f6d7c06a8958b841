/*
 * Keeps a combo box's items as a flat observable list without duplicates. A C1ComboBoxItem is
 * stored as its Content rather than the wrapper, so each piece of content appears at most once.
 */
using System.Collections.ObjectModel;
using System.Windows.Automation;

namespace C1.WPF.Input
{
    internal class C1ComboBoxCollection : ObservableCollection<object>
    {
        C1ComboBox _combo;

        public C1ComboBoxCollection(C1ComboBox Combo)
        {
            _combo = Combo;
        }

        protected override void ClearItems()
        {
            lock (this)
            {
                // Removing from the front one item at a time raises a separate Remove notification
                // for each item.
                while (Count > 0)
                {
                    RemoveAt(0);
                }
            }
        }

        protected override void InsertItem(int index, object item)
        {
            if (!Contains(item))
            {
                if(item is C1ComboBoxItem comboBoxItem)
                {
                    // A wrapper whose Content is already in the list is dropped.
                    if (Contains(comboBoxItem.Content))
                        return;

                    base.InsertItem(index, comboBoxItem.Content);
                }
                else
                    base.InsertItem(index, item);
            }
        }
    }
}
