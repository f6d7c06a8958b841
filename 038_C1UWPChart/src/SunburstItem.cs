/*
 * Turns an items source into a tree of SunburstItem nodes for hierarchical charts.
 * ParseDataToHierarchical chooses one of three builders: the group levels of a grouped collection
 * view, nested child collections reached through comma-separated child paths, or flat records
 * merged into levels by comma-separated name properties. Each builder reads a node's value through
 * GetValidDouble, which turns a rejected number into 0. Slice and Shift let each recursion level
 * take the first remaining name or path from its own copy of the list, so sibling records keep
 * theirs intact. Nodes link back to their source data through OriginalItem or OriginalFlatItems.
 */
using C1.CollectionView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Acts as the original item for <see cref="HierarchicalChart{TData, TItem, TAnnotation}"/> classes.
    /// </summary>
    internal class SunburstItem
    {
        #region ctors

        /// <summary>
        /// Both lists start empty rather than null, so HasItems, the RootIndex and IsSelected
        /// cascades and the builders' Add calls work on a fresh node.
        /// </summary>
        public SunburstItem()
        {
            this.Items = new List<SunburstItem>();
            this.OriginalFlatItems = new List<object>();
        }

        #endregion

        #region Object Model

        /// <summary>
        /// Gets or sets the name of the item. For a data-generated item, it is assigned by a value of <see cref="NameField"/> property.
        /// Otherwise, it is assigned by the <see cref="Hierarchical.Name"/> property.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value for the item.
        /// For a data-generated item, it is assigned by a value of <see cref="Binding"/> property.
        /// Otherwise, it is assigned by the <see cref="Hierarchical.Value"/> property.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the sub level items.
        /// </summary>
        public List<SunburstItem> Items { get; set; }

        /// <summary>
        /// Gets or sets the value path to assign property <see cref="Name"/>.
        /// </summary>
        public string NameField { get; set; }

        /// <summary>
        /// Gets or sets the parent item.
        /// </summary>
        public SunburstItem ParentItem { get; set; }

        private int _rootIndex = 0;
        /// <summary>
        /// Gets or sets the parent item's index.
        /// </summary>
        public int RootIndex
        {
            get { return _rootIndex; }
            // Setting the index walks the whole subtree, because each child's own setter passes
            // the value on to its children.
            set
            {
                _rootIndex = value;
                Items.ForEach((val) => val.RootIndex = _rootIndex);
            }
        }

        /// <summary>
        /// Gets or sets the item's index.
        /// </summary>
        public int Index { get; set; }

        private bool _isSelected;
        /// <summary>
        /// Gets or sets a value indicates whether the item is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Selecting cascades to every descendant in the same way, but clearing resets only
                // this node and its children keep their selection.
                if (_isSelected)
                {
                    Items.ForEach((val) => val.IsSelected = true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item has sub level items.
        /// </summary>
        public bool HasItems { get { return Items.Any(); } }

        /// <summary>
        /// Gets or sets the original item.
        /// </summary>
        public object OriginalItem { get; set; }

        /// <summary>
        /// Gets or sets the original flat items.
        /// </summary>
        public List<object> OriginalFlatItems { get; set; }

        #endregion
    }

    internal class HierarchicalUtils
    {
        public static List<SunburstItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
        {
            List<SunburstItem> items = new List<SunburstItem>();
            // Names are split on commas but not trimmed here. ParseFlatItem trims each name and
            // ParseItem uses them as given. A null or empty name string gives an empty list.
            List<string> bindingNames = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(',').ToList();
            // The collection view path is taken only when the view has at least one group
            // description. The name list is ignored on this path, and node names come from the
            // group keys.
            if (itemsSource is ICollectionView<object> cv && cv.GetGroupDescriptions().Count > 0)
            {
                var groups = cv.GetGroupDescriptions();
                items = ParseGroupCV(cv, binding, groups, 0);

            }
            else if (!string.IsNullOrEmpty(childItemsPath))
            {
                var childItemsPaths = childItemsPath.Split(',').ToList();
                items = ParseItems(itemsSource, binding, bindingNames, childItemsPaths);
            }
            else
            {
                items = ParseFlatItems(itemsSource, binding, bindingNames);
            }
            return items;
        }

        /// <summary>
        /// Builds one node per group at the given level, counting group descriptions from 0. A
        /// group above the last level recurses into its subgroups and takes the sum of their
        /// values. A group at the last level sums the binding values of its raw records. For
        /// example, with two group descriptions, a level-0 group whose subgroups are worth 4 and 6
        /// gets 10.
        /// </summary>
        static List<SunburstItem> ParseGroupCV(IEnumerable<object> view, string binding, IReadOnlyList<GroupDescription> groups, int level)
        {
            List<SunburstItem> items = new List<SunburstItem>();
            var e = view.GetEnumerator();
            while (e.MoveNext())
            {
                // Each enumerated element is cast to a group, so the view passed in must yield
                // groups at this level.
                var grp = ((ICollectionViewGroup<object, object>)e.Current);
                SunburstItem parentItem = new SunburstItem() { Name = grp.Group.ToString() };
                // The group object itself, not its records, is kept as the source link.
                parentItem.OriginalFlatItems.Add(grp);
                if (level + 1 < groups.Count)
                {
                    parentItem.Items = ParseGroupCV(grp, binding, groups, level + 1);
                    parentItem.Value = 0;
                    for (int j = 0; j < parentItem.Items.Count; j++)
                    {
                        parentItem.Value += parentItem.Items[j].Value;
                    }
                }
                else // generate level
                {
                    var itms = grp.ToList();
                    for (int i = 0; i < itms.Count; i++)
                    {
                        double val = GetValidDouble(itms[i], binding);
                        parentItem.Value += val;
                    }
                }
                items.Add(parentItem);
            }
            return items;
        }

        /// <summary>
        /// A source that is not enumerable yields an empty list. Each record is merged into the
        /// shared top-level list, so records with equal names end up under one node.
        /// </summary>
        public static List<SunburstItem> ParseFlatItems(object itemsSource, string binding, List<string> bindingName)
        {
            List<SunburstItem> items = new List<SunburstItem>();
            if (itemsSource is IEnumerable iEnumerable)
            {
                foreach (object source in iEnumerable)
                {
                    ParseFlatItem(items, source, binding, bindingName);
                }
            }
            return items;
        }

        static List<SunburstItem> ParseItems(object itemsSource, string binding, List<string> bindingName, List<string> childItemsPath)
        {
            List<SunburstItem> items = new List<SunburstItem>();
            if (itemsSource is IEnumerable iEnumerable)
            {
                foreach (object source in iEnumerable)
                {
                    items.Add(ParseItem(source, binding, bindingName, childItemsPath));
                }
            }

            return items;
        }

        /// <summary>
        /// Builds one node from a nested record. The first name in bindingName names this node and
        /// the first child path finds its children, and the rest of each list goes down to the next
        /// level. Once only one child path is left, it is reused at every deeper level. For
        /// example, paths "Regions,Products" use Regions here and Products at every level below.
        /// </summary>
        static SunburstItem ParseItem(object item, string binding, List<string> bindingName, List<string> childItemsPath)
        {
            SunburstItem sunburstItem = new SunburstItem() { OriginalItem = item };

            string childItemsPathForCurrBindingName = childItemsPath.First();
            List<string> childItemsPathForNextBindingName = childItemsPath; // for the binding name that may exist on the next level (instead of the current level)
            if (childItemsPath.Count > 1)
            {
                // The copy keeps the caller's list whole for the sibling records that reuse it.
                childItemsPathForNextBindingName = Slice(childItemsPath);
                childItemsPathForCurrBindingName = Shift(childItemsPathForNextBindingName);
            }
            else
            {
                childItemsPathForNextBindingName = childItemsPath;
                childItemsPathForCurrBindingName = childItemsPath.First();
            }

            // With a single name left, the node becomes a leaf straight away, even if the record
            // has child items.
            if (bindingName.Count > 1)
            {
                List<string> bindingNameForNextBindingName = Slice(bindingName);
                string nextBindingName = Shift(bindingNameForNextBindingName);
                sunburstItem.NameField = nextBindingName;
                // Name is null when the property value is not a string, because it is read with
                // as.
                sunburstItem.Name = DataUtils.GetValue(item, nextBindingName) as string;
                var subItems = DataUtils.GetValue(item, childItemsPathForCurrBindingName);
                if (bindingNameForNextBindingName.Count == 0) // there's only one binding name left, but attempted to pass more binding names (eg. C1Sunburst.Binding="Sum(Col1)"  C1Sunburst.BindingName="Age,Name")
                {
                    sunburstItem.Value = GetValidDouble(item, binding);
                }
                else if (subItems != null && subItems.GetType().GetTypeInfo().IsGenericType)
                {
                    // Only collections whose runtime type is generic, such as List<T>, are
                    // descended into. An empty one, or any other value, makes this node a leaf
                    // with its own binding value.
                    IEnumerable enumirableSubItems = subItems as IEnumerable;
                    if (enumirableSubItems.GetEnumerator().MoveNext())
                    {
                        // A node with children keeps Value at 0, and its own binding value is not
                        // read.
                        sunburstItem.Items = ParseItems(enumirableSubItems, binding, bindingNameForNextBindingName, childItemsPathForNextBindingName);
                    }
                    else
                    {
                        sunburstItem.Value = GetValidDouble(item, binding);
                    }
                }
                else
                {
                    sunburstItem.Value = GetValidDouble(item, binding);
                }

            }
            else
            {
                sunburstItem.NameField = bindingName.First();
                sunburstItem.Name = DataUtils.GetValue(item, sunburstItem.NameField) as string;
                sunburstItem.Value = GetValidDouble(item, binding);
            }

            return sunburstItem;
        }

        /// <summary>
        /// Merges one flat record into one level of the tree. It takes the first remaining name and
        /// reads that property as the node name, where a null value gives an empty name. When no
        /// names remain it adds a leaf; otherwise it finds or creates the node with that name and
        /// recurses into its children with the rest. For example, with names "Country,City",
        /// records {US,NY}, {US,LA} and {UK,York} give US with children NY and LA, and UK with
        /// child York.
        /// </summary>
        static void ParseFlatItem(List<SunburstItem> items, object item, string binding, List<string> bindingName)
        {

            List<string> slicedBindingList = Slice(bindingName);
            string valueProperty = "";
            string itemName = "";
            if (slicedBindingList != null && slicedBindingList.Count > 0)
            {
                valueProperty = Shift(slicedBindingList).Trim();
                var v = DataUtils.GetValue(item, valueProperty);
                if (v != null)
                {
                    itemName = v.ToString();
                }
            }
            if (itemName == null)
            {
                return;
            }
            // At the last level records are appended without a name lookup, so two records with
            // the same last-level name give two leaves.
            if (slicedBindingList.Count == 0)
            {
                var sunburstItem = new SunburstItem()
                {
                    Name = itemName,
                    NameField = valueProperty,
                    Value = GetValidDouble(item, binding)
                };
                items.Add(sunburstItem);
                sunburstItem.OriginalFlatItems.Add(item);
            }
            else
            {
                // The lookup is by exact, case-sensitive name among the nodes of this level, and
                // the first match is used.
                var collection = items.Where((bi) => bi.Name.Equals(itemName));
                SunburstItem parentItem;
                if (collection.Any())
                {
                    parentItem = collection.First();
                }
                else
                {
                    // A node's value comes from the record that created it. Records merged into it
                    // later don't change Value.
                    parentItem = new SunburstItem()
                    {
                        Name = itemName,
                        NameField = valueProperty,
                        Value = GetValidDouble(item, binding)
                    };
                    items.Add(parentItem);
                }
                // Every record that passes through a node is recorded on it, so an upper node
                // lists all the records beneath it.
                parentItem.OriginalFlatItems.Add(item);
                if (slicedBindingList != null && slicedBindingList.Count > 0)
                {
                    ParseFlatItem(parentItem.Items, item, binding, slicedBindingList);
                }
            }
        }

        /// <summary>
        /// Makes a shallow copy, so Shift can consume it without changing the caller's list.
        /// </summary>
        static List<string> Slice(List<string> source)
        {
            var target = new List<string>();
            source.ForEach((item) => target.Add(item));
            return target;
        }

        /// <summary>
        /// Removes and returns the first entry. On an empty list, First throws
        /// InvalidOperationException.
        /// </summary>
        static string Shift(List<string> list)
        {
            string shift = list.First();
            list.RemoveAt(0);
            return shift;
        }

        /// <summary>
        /// Reads the property through DataUtils and returns 0 whenever DataUtils.IsValid rejects
        /// the converted number, so a rejected value adds nothing to the sums in ParseGroupCV.
        /// </summary>
        static double GetValidDouble(object obj, string property)
        {
            double val = DataUtils.ToDouble(DataUtils.GetValue(obj, property));
            if (!DataUtils.IsValid(val))
            {
                return 0;
            }
            return val;
        }
    }
}
