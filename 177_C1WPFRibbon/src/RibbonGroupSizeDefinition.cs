using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Define resize modes of tools in a ribbon group.
    /// </summary>
    [System.Windows.Markup.ContentProperty("ToolSizes")]
    public class RibbonGroupSizeDefinition
    {
        /// <summary>
        /// Gets a list of tools' sizes.
        /// </summary>
        public RibbonToolSizeDefinitionCollection ToolSizes { get; } = new RibbonToolSizeDefinitionCollection();
    }

    /// <summary>
    /// Represents a collection of <see cref="RibbonToolSizeDefinition"/> objects.
    /// </summary>
    public class RibbonToolSizeDefinitionCollection: System.Collections.ObjectModel.ObservableCollection<RibbonToolSizeDefinition>
    {
    }

    /// <summary>
    /// Represents the size to show the tool in different modes.
    /// </summary>
    public class RibbonToolSizeDefinition
    {
        /// <summary>
        /// Get or set the size mode for the tool.
        /// </summary>
        public RibbonToolSize Size { get; set; }
        /// <summary>
        /// Get or set whether the tool label is visible in the mode.
        /// </summary>
        public bool IsLabelVisible { get; set; } = true;
    }

    /// <summary>
    /// Define resize modes of tools in a ribbon group.
    /// </summary>
    public class RibbonGroupSizeDefinitionCollection: ObservableCollection<RibbonGroupSizeDefinition>
    {
        /// <summary>
        /// Raised for any structural change to this collection and also for any change inside a
        /// member's ToolSizes, so one subscription covers both levels.
        /// </summary>
        internal event System.EventHandler DefinitionsChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroupSizeDefinitionCollection"/> class.
        /// </summary>
        public RibbonGroupSizeDefinitionCollection() { }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, RibbonGroupSizeDefinition item)
        {
            // The handler is attached before the base insert so that a change to the new item's
            // ToolSizes is reported from the moment it is in the list; the matching detach happens
            // in RemoveItem, SetItem and ClearItems.
            item.ToolSizes.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnControlSizesChanged);
            base.InsertItem(index, item);
            OnDefinitionsChanged();
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        /// <param name="index"> The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Detach before removal, while this[index] still refers to the outgoing item; after
            // base.RemoveItem the index points at a different definition.
            this[index].ToolSizes.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnControlSizesChanged);
            base.RemoveItem(index);
            OnDefinitionsChanged();
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        protected override void SetItem(int index, RibbonGroupSizeDefinition item)
        {
            // The old item is detached and the new one attached before the replacement, so a
            // replaced definition no longer raises DefinitionsChanged. Setting the same instance
            // leaves one handler, because the detach runs first.
            this[index].ToolSizes.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnControlSizesChanged);
            item.ToolSizes.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnControlSizesChanged);
            base.SetItem(index, item);
            OnDefinitionsChanged();
        }

        /// <summary>
        /// Moves the item at the specified index to a new location in the collection.
        /// </summary>
        /// <param name="oldIndex">The zero-based index specifying the location of the element to be moved.</param>
        /// <param name="newIndex">The zero-based index specifying the new location of the element.</param>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            // Only the order changes, so no subscription is touched, but listeners are still told
            // since size steps are read in sequence.
            base.MoveItem(oldIndex, newIndex);
            OnDefinitionsChanged();
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Handlers must be removed here because base.ClearItems empties the list and leaves no
            // way to reach the old items afterwards.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].ToolSizes.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnControlSizesChanged);
            }
            base.ClearItems();
            OnDefinitionsChanged();
        }

        private void OnControlSizesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnDefinitionsChanged();
        }

        /// <summary>
        /// Fires after the base call, so listeners see the collection in its new state. With no
        /// subscriber nothing happens.
        /// </summary>
        private void OnDefinitionsChanged()
        {
            DefinitionsChanged?.Invoke(this, new System.EventArgs());
        }
    }
}
