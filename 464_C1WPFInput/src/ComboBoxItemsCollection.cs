/*
 * Holds the combo box's item rows, either added directly or generated from a bound data source.
 * Add, Remove and Replace changes are copied into the attached list view's Items. BuildItems picks
 * a grouped or a flat row source, depending on whether the data source has group descriptions.
 * Clear and Dispose notify the combo box, drop the source and empty the list view. With no list
 * view attached, any change only marks the combo box as unbound.
 */
using System;
using C1.DataCollection;
using C1.WPF.ListView;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace C1.WPF.Input
{
    /// <summary>
    /// Represents a collection of <see cref="C1ComboBoxItem"/> objects.
    /// </summary>
    public class ComboBoxItemsCollection : C1DataCollectionList<C1ComboBoxItem>
    {
        internal C1ComboBox _comboBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxItemsCollection"/> class.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        public ComboBoxItemsCollection(C1ComboBox comboBox)
        : base(null)
        {
            _comboBox = comboBox;
        }

        internal C1ListView ListView { get; set; }

        /// <summary>
        /// Returns the data collections that correspond with this collection.
        /// </summary>
        protected override IDataCollection<C1ComboBoxItem> DataCollection
        {
            // Each read creates a new empty data collection over a new ObservableCollection, so
            // nothing stored through one result is seen by the next read.
            get { return IDataCollectionEx.AsDataCollection(new ObservableCollection<C1ComboBoxItem>()); }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Until ListView is assigned, item changes only mark the combo box as unbound and are
            // not copied anywhere.
            if (ListView == null)
            {
                _comboBox._isUnbound = true;
            }
            else
            {
                // Only Add, Remove and Replace are copied; Move and Reset leave ListView.Items
                // unchanged.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (C1ComboBoxItem item in e.NewItems)
                        {
                            item.ListView = ListView;
                            ListView.Items.Insert(e.NewStartingIndex, item);
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (C1ComboBoxItem item in e.OldItems)
                            ListView.Items.Remove(item);
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        foreach (C1ComboBoxItem item in e.OldItems)
                            ListView.Items.Remove(item);
                        foreach (C1ComboBoxItem item in e.NewItems)
                        {
                            item.ListView = ListView;
                            ListView.Items.Insert(e.NewStartingIndex, item);
                        }
                        break;
                }
            }

            // The base notification is raised after the list view has been updated.
            base.OnCollectionChanged(e);
        }


        internal void BuildItems(IDataCollection<object> itemsSource)
        {
            // The number of group descriptions is the nesting depth. Two descriptions build a
            // grouped source starting at level 2; none builds a flat bound source.
            var groupDescriptionCount = itemsSource.GetGroupDescriptions().Count;

            if (groupDescriptionCount > 0)
                SetSource(new ComboBoxGroupedItemsDataCollection(groupDescriptionCount, null, itemsSource, _comboBox));
            else
                SetSource(new ComboBoxBoundItemsDataCollecction(itemsSource, null, _comboBox));
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(object item)
        {
            // Existing rows are adopted and given this combo box as Owner. Any other object is
            // wrapped in a generated row whose Content is that object.
            if (item is C1ComboBoxItem comboBoxItem)
            {
                comboBoxItem.Owner = _comboBox;
                base.Add(comboBoxItem);
            }
            else
            {
                var newItem = new C1ComboBoxItem() { Content = item, IsGenerated = true, Owner = _comboBox };
                base.Add(newItem);
            }
        }

        /// <summary>
        /// Clears the items of this collection.
        /// </summary>
        public void Clear()
        {
            // The combo box is notified before the source is detached and the list view is
            // emptied.
            _comboBox.OnItemsCleared();
            SetSource(null);

            ListView?.Items?.Clear();
        }

        internal void Dispose()
        {
            // Same as Clear, except that the list view's Items are disposed rather than cleared.
            _comboBox.OnItemsCleared();
            SetSource(null);

            ListView?.Items?.Dispose();
        }
    }
}
