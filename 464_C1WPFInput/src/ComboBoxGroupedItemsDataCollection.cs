/*
 * Flattens grouped data into one list of rows. For each group it builds a sequence holding the
 * group header row, followed by the member rows or, at deeper levels, the nested groups'
 * sequences; the base select-many collection concatenates these sequences. The level counts down
 * to 1, where member rows are produced.
 */
using System.Collections.Generic;
using C1.DataCollection;

namespace C1.WPF.Input
{
    internal class ComboBoxGroupedItemsDataCollection : C1SelectManyDataCollection<object, C1ComboBoxItem>
    {
        public ComboBoxGroupedItemsDataCollection(int level, C1ComboBoxGroupItem parentRow, IDataCollection<object> groups, C1ComboBox owner)
          : base(groups, (index, item) => CreateGroupCollection(level, parentRow, index, item, owner))
        {
        }

        /// <summary>
        /// With two group descriptions the root is built with level 2. Each top group then holds a
        /// level-1 collection, whose groups hold bound item rows.
        /// </summary>
        static IReadOnlyList<C1ComboBoxItem> CreateGroupCollection(int level, C1ComboBoxGroupItem parentRow, int index, object item, C1ComboBox owner)
        {
            var dataItem = item as IDataCollectionGroup<object, object>;

            var collection = new C1SequenceDataCollection<C1ComboBoxItem>();

            var groupIntem = new C1ComboBoxGroupItem(dataItem, index) { Parent = parentRow, Owner = owner };

            // Inject the group level
            if (level == 1)
                collection.Collections.Add(new ComboBoxBoundItemsDataCollecction(dataItem, groupIntem, owner));
            else
                collection.Collections.Add(new ComboBoxGroupedItemsDataCollection(level - 1, groupIntem, dataItem, owner));

            // The header is inserted at position 0 after the child was added, so the child ends up
            // at index 1, which Dispose relies on.
            collection.Collections.Insert(0, new C1WrapDataCollection<C1ComboBoxItem>(new[] { groupIntem }));

            return collection;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var parentSequenceDataCollection in InternalCollections)
                {
                    // Each group's sequence holds its child collection at index 1, and only those
                    // children are disposed here.
                    var childCollection = ((C1SequenceDataCollection<C1ComboBoxItem>)parentSequenceDataCollection).Collections[1];
                    if (childCollection is ComboBoxGroupedItemsDataCollection innerGroupedItems)
                        innerGroupedItems.Dispose();

                    if (childCollection is ComboBoxBoundItemsDataCollecction comboBoxBoundItems)
                        comboBoxBoundItems.Dispose();
                }
            }
        }
    }
}
