// Written from its callers (the items collection and the bound data collection set it, C1ComboBoxItemEx reads it):
// whether the combo box made this item to wrap a data item, rather than being given the item itself, and the data
// item it stands for (its own SetField reads it).
namespace C1.WPF.Input
{
    public partial class C1ComboBoxItem
    {
        /// <summary>
        /// Gets or sets whether the combo box created this item around its <see cref="ListView.ListViewItem.Content"/>.
        /// </summary>
        public bool IsGenerated { get; set; }

        /// <summary>
        /// The data item this entry stands for: a generated wrapper's content, else the entry itself.
        /// </summary>
        internal object GetActualItem() => IsGenerated ? Content : this;
    }
}
