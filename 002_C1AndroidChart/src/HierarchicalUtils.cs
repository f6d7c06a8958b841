/*
 * Converts an items source into trees of TreeItem nodes for a treemap and SunburstItem nodes for a
 * sunburst. Trees are built one depth per comma-separated name field. They are built either by
 * following child collections named by childItemsPath or, with no path, by grouping flat records
 * on successive name fields, merging records that share a name at every level above the last.
 * Sunburst parsing can also read a grouped IDataCollection, summing values per group, and can
 * scale or interpolate the values of one top-level item by an animation factor. The static
 * childItemsPathCount is written before sunburst path parsing and read during it to recognise the
 * top level.
 */
using C1.DataCollection;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Chart
{
    internal class HierarchicalUtils
    {
        /// <summary>
        /// Number of child paths from the latest sunburst call that had a path; ParseItems compares
        /// it with the path list it receives to spot the top level. Being static, it is shared by
        /// all callers.
        /// </summary>
        static int childItemsPathCount;
        #region Treemap
        /// <summary>
        /// Both bindingName and childItemsPath are comma-separated, with one entry per depth. With
        /// no childItemsPath the records are flat and are grouped by the name fields; with no name
        /// the tree is empty.
        /// </summary>
        public static List<TreeItem> ParseTreeDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
        {
            var root = new List<TreeItem>();
            // Names are split but not trimmed here; only the flat treemap path trims each field
            // before use.
            var bindings = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(',').ToList();
            if (!string.IsNullOrEmpty(childItemsPath))
            {
                var childItemsPaths = childItemsPath.Split(',').ToList();
                root = ParseTreeItems(itemsSource, binding, bindings, childItemsPaths);
            }
            else
            {
                root = ParseTreeFlatItems(itemsSource, binding, bindings);
            }
            return root;
        }

        /// <summary>
        /// Feeds each record into ParseFlatItem against one shared root list, so records with the
        /// same top-level name end up under one node; a source that is not IEnumerable gives an
        /// empty list.
        /// </summary>
        public static List<TreeItem> ParseTreeFlatItems(object itemsSource, string binding, List<string> bindingName)
        {
            var root = new List<TreeItem>();

            (itemsSource as IEnumerable)?.Cast<object>().ToList().ForEach(item => ParseFlatItem(root, item, binding, bindingName));
            return root;
        }

        /// <summary>
        /// Builds one TreeItem per element of the source, in order; a non-enumerable source gives
        /// an empty list.
        /// </summary>
        static List<TreeItem> ParseTreeItems(object itemsSource, string binding, List<string> bindingName, List<string> childItemsPath)
        {
            var items = new List<TreeItem>();

            (itemsSource as IEnumerable)?.Cast<object>().ToList().ForEach(item => items.Add(ParseTreeItem(item, binding, bindingName, childItemsPath)));

            return items;
        }

        /// <summary>
        /// Builds the node for one record and, through ParseTreeItems, its subtree. Each depth
        /// consumes the first name field and the first child path; once a single path remains it is
        /// reused for every deeper level.
        /// </summary>
        static TreeItem ParseTreeItem(object item, string binding, List<string> bindingName, List<string> childItemsPath)
        {
            var treeItem = new TreeItem { OriginalItem = item };

            var currentChildItemsPath = string.Empty;
            List<string> updatedChildItemsPath;
            currentChildItemsPath = childItemsPath.First();
            if (childItemsPath.Count > 1)
            {
                // More than one path: this level uses the first and passes the rest down, e.g.
                // "Regions,Cities" reads Regions here and Cities one level deeper.
                updatedChildItemsPath = Slice(childItemsPath);
                currentChildItemsPath = Shift(updatedChildItemsPath);
            }
            else
            {
                // Last path: the same list is passed on, so that path names the children at every
                // deeper level.
                updatedChildItemsPath = childItemsPath;
                currentChildItemsPath = childItemsPath.First();
            }
            // Several name fields left: the first names this node and the rest go to the children.
            if (bindingName.Count > 1)
            {
                var updatedbindingName = Slice(bindingName);
                var currentBindingName = Shift(updatedbindingName);
                treeItem.NameField = currentBindingName;
                // A name value that is not a string gives a null Name.
                treeItem.Name = DataUtils.GetValue(item, currentBindingName) as string;
                var nextItems = DataUtils.GetValue(item, currentChildItemsPath);
                if (updatedbindingName.Count == 0)
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
                else if (nextItems is IEnumerable && !(nextItems is string))
                {
                    // Strings are excluded above because a string is itself IEnumerable. Children
                    // are parsed only if the collection has at least one element; an empty or
                    // missing collection makes this node a leaf valued from binding.
                    var nextItemsCast = nextItems as IEnumerable;
                    if (nextItemsCast.GetEnumerator().MoveNext())
                        treeItem.Items = ParseTreeItems(nextItemsCast, binding, updatedbindingName, updatedChildItemsPath);
                    else
                        treeItem.Value = GetValidDouble(item, binding);
                }
                else
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
            }
            else
            {
                // One name field or none: the field, if any, names this node and is passed
                // unchanged, so every deeper level uses the same field.
                if (bindingName.Count > 0)
                {
                    treeItem.NameField = bindingName.First();
                    treeItem.Name = DataUtils.GetValue(item, treeItem.NameField) as string;
                }
                var items = DataUtils.GetValue(item, currentChildItemsPath) as IEnumerable;
                // A null or empty child collection makes this node a leaf; branch nodes keep Value
                // at its default 0 here.
                if (items != null && items.GetEnumerator().MoveNext())
                    treeItem.Items = ParseTreeItems(items, binding, bindingName, updatedChildItemsPath);
                else
                    treeItem.Value = GetValidDouble(item, binding);
                // Links each child back to this node; when Items is still empty the loop does
                // nothing.
                foreach (TreeItem child in treeItem.Items)
                {
                    child.ParentItem = treeItem;
                }
            }
            return treeItem;
        }

        /// <summary>
        /// Inserts one flat record into the level items, descending one level per name field.
        /// Example with names "Region,City" and records (A, X, 1), (A, Y, 2), (B, X, 3): the root
        /// gets A valued 1 and B valued 3, A holds leaves X=1 and Y=2, and B holds X=3.
        /// </summary>
        static void ParseFlatItem(List<TreeItem> items, object item, string binding, List<string> bindingName)
        {
            if (bindingName.Count == 0) { return; }
            var updatedBindingName = Slice(bindingName);
            // The field is trimmed, so "Region, City" also works.
            var bindingNameField = Shift(updatedBindingName).Trim();
            var itemName = DataUtils.GetValue(item, bindingNameField) as string;
            // Records whose name value is null or not a string are skipped from this level down,
            // though entries already added to OriginalFlatItems at upper levels stay.
            if (itemName == null)
            {
                return;
            }
            // Last name field: every record adds its own leaf, so records with the same name are
            // not merged here.
            if (updatedBindingName.Count == 0)
            {
                var lastItem = new TreeItem
                {
                    Name = itemName,
                    NameField = bindingNameField,
                    Value = GetValidDouble(item, binding)
                };
                items.Add(lastItem);
                lastItem.OriginalFlatItems.Add(item);
            }
            else
            {
                // Above the last level, records with an equal name (ordinal string comparison)
                // share one node.
                var existingItems = items.Where(bi => bi.Name.Equals(itemName));
                TreeItem newItem;
                if (existingItems.Any())
                    newItem = existingItems.First();
                else
                {
                    // A new group node takes the value of the record that created it; later
                    // records joining it do not change its Value.
                    newItem = new TreeItem
                    {
                        Name = itemName,
                        NameField = bindingNameField,
                        Value = GetValidDouble(item, binding)
                    };
                    items.Add(newItem);
                }
                // Every record passing through the group is kept, so the node lists all its source
                // records.
                newItem.OriginalFlatItems.Add(item);
                ParseFlatItem(newItem.Items, item, binding, updatedBindingName);
            }
            return;
        }

        #endregion
        #region Sunburst
        /// <summary>
        /// Parses without animation: factor 1 and start index -1, so every value is taken as is.
        /// </summary>
        public static List<SunburstItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
        {
            var root = ParseDataToHierarchical(itemsSource, binding, bindingName, childItemsPath, 1, -1);
            return root;
        }
        /// <summary>
        /// startIndex picks the top-level element whose values are scaled by animationValue; with
        /// isReplace, that element is paired with originalItem and its values are interpolated
        /// between the two. A start index of -1 disables both.
        /// </summary>
        public static List<SunburstItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath, double animationValue, int startIndex, bool isReplace = false, object originalItem = null)
        {
            var root = new List<SunburstItem>();
            var bindings = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(',').ToList();

            var collectionViewList = itemsSource as IDataCollection<object>;
            // A grouped data collection takes priority: bindingName and childItemsPath are ignored
            // and the tree follows the group descriptions.
            if (collectionViewList != null && collectionViewList.GetGroupDescriptions().Count > 0)
            {
                var groups = collectionViewList.GetGroupDescriptions();
                root = ParseGroupCV(collectionViewList, binding, groups, 0);
                return root;
            }
            if (!string.IsNullOrEmpty(childItemsPath))
            {
                var childItemsPaths = childItemsPath.Split(',').ToList();
                // Stored before ParseItems runs, since it uses this count to tell the top level
                // from deeper ones.
                childItemsPathCount = childItemsPaths.Count;

                root = ParseItems(itemsSource, binding, bindings, childItemsPaths, animationValue, startIndex, isReplace, isMySub: false, originalItem: originalItem, originalItems: null);
            }
            else
            {
                root = ParseFlatItems(itemsSource, binding, bindings, animationValue, startIndex, isReplace, originalItem);
            }
            return root;
        }

        /// <summary>
        /// Builds one node per element and decides which elements animate. isMySub marks elements
        /// inside the animated subtree; originalItems is the matching child collection of the
        /// original record, read by position.
        /// </summary>
        static List<SunburstItem> ParseItems(object itemsSource, string binding, List<string> bindingName, List<string> childItemsPath, double animationValue, int startIndex, bool isReplace, bool isMySub = false, object originalItem = null, object originalItems = null)
        {
            var items = new List<SunburstItem>();
            List<object> originalItemsList = null;
            // Copied into a list so an original child can be picked by the same position as the
            // new child.
            if (isReplace && originalItems != null)
            {
                originalItemsList = new List<object>();
                foreach (var originalObj in (originalItems as IEnumerable))
                {
                    originalItemsList.Add(originalObj);
                }
            }
            int index = -1;
            (itemsSource as IEnumerable)?.Cast<object>().ToList().ForEach(item =>
            {
                // No animation: each element is taken at full value.
                if (startIndex == -1)
                {
                    items.Add(ParseItem(item, binding, bindingName, childItemsPath, 1, startIndex, false, false));
                }
                else
                {
                    index++;
                    // The path list has its full length only at the top level when more than one
                    // path is given; with one path every level matches. The element at startIndex
                    // becomes the root of the animated subtree.
                    if (!isMySub && childItemsPath.Count == childItemsPathCount && index == startIndex)
                    {
                        if (isReplace)
                            items.Add(ParseItem(item, binding, bindingName, childItemsPath, animationValue, startIndex, isReplace, true, originalItem));
                        else
                            items.Add(ParseItem(item, binding, bindingName, childItemsPath, animationValue, startIndex, false, true));
                    }
                    else if (isMySub)
                    {
                        // Inside the animated subtree every element animates; in replace mode it
                        // is paired with the original child at the same position, so the original
                        // collection needs at least as many elements.
                        if (isReplace)
                            items.Add(ParseItem(item, binding, bindingName, childItemsPath, animationValue, startIndex, isReplace, true, originalItemsList[index]));
                        else
                            items.Add(ParseItem(item, binding, bindingName, childItemsPath, animationValue, startIndex, false, true));
                    }
                    else
                    {
                        // Elements outside the animated subtree keep full value.
                        items.Add(ParseItem(item, binding, bindingName, childItemsPath, 1, startIndex, false));
                    }
                }
            });

            index = -1;
            return items;
        }

        /// <summary>
        /// Sunburst counterpart of ParseTreeItem, consuming name fields and paths the same way,
        /// plus value scaling. With isReplace, value = updated + (original - updated) *
        /// animationValue; e.g. original 10, updated 4, factor 0.25 gives 5.5, reaching the
        /// original at factor 1. Otherwise value = value * factor, e.g. 8 at 0.5 gives 4.
        /// </summary>
        static SunburstItem ParseItem(object item, string binding, List<string> bindingName, List<string> childItemsPath, double animationValue, int startIndex, bool isReplace, bool isMySub = false, object originalItem = null)
        {
            var sunburstItem = new SunburstItem { OriginalItem = item };

            var currentChildItemsPath = string.Empty;
            List<string> updatedChildItemsPath;
            currentChildItemsPath = childItemsPath.First();
            if (childItemsPath.Count > 1)
            {
                updatedChildItemsPath = Slice(childItemsPath);
                currentChildItemsPath = Shift(updatedChildItemsPath);
            }
            else
            {
                updatedChildItemsPath = childItemsPath;
                currentChildItemsPath = childItemsPath.First();
            }

            if (bindingName.Count > 1)
            {
                var updatedbindingName = Slice(bindingName);
                var currentBindingName = Shift(updatedbindingName);
                sunburstItem.NameField = currentBindingName;
                sunburstItem.Name = DataUtils.GetValue(item, currentBindingName) as string;
                var nextItems = DataUtils.GetValue(item, currentChildItemsPath);
                object nextOriginalItems = null;
                if (isReplace)
                {
                    // In replace mode the original record's child collection is read with the same
                    // path so it can be walked alongside the new one.
                    nextOriginalItems = DataUtils.GetValue(originalItem, currentChildItemsPath);
                }

                if (updatedbindingName.Count == 0)
                {
                    if (isReplace)
                    {
                        double originalValue = GetValidDouble(originalItem, binding);
                        double updatedValue = GetValidDouble(item, binding);
                        sunburstItem.Value = updatedValue + (originalValue - updatedValue) * animationValue;
                    }
                    else
                        sunburstItem.Value = GetValidDouble(item, binding) * animationValue;
                }
                else if (nextItems is IEnumerable && !(nextItems is string))
                {
                    var nextItemsCast = nextItems as IEnumerable;
                    var originalNextItemsCast = nextOriginalItems as IEnumerable;
                    if (nextItemsCast.GetEnumerator().MoveNext())
                    {
                        if (isReplace)
                        {
                            sunburstItem.Items = ParseItems(nextItemsCast, binding, updatedbindingName, updatedChildItemsPath, animationValue, startIndex, true, isMySub, originalItem, originalNextItemsCast);
                        }
                        else
                        {
                            // Outside the animated subtree children get start index -1, so they
                            // stay at full value.
                            sunburstItem.Items = ParseItems(nextItemsCast, binding, updatedbindingName, updatedChildItemsPath, animationValue, isMySub ? startIndex : -1, false, isMySub);
                        }
                    }
                    else
                    {
                        if (isReplace)
                        {
                            double originalValue = GetValidDouble(originalItem, binding);
                            double updatedValue = GetValidDouble(item, binding);
                            sunburstItem.Value = updatedValue + (originalValue - updatedValue) * animationValue;
                        }
                        else
                            sunburstItem.Value = GetValidDouble(item, binding) * animationValue;
                    }
                }
                else
                {
                    if (isReplace)
                    {
                        double originalValue = GetValidDouble(originalItem, binding);
                        double updatedValue = GetValidDouble(item, binding);
                        sunburstItem.Value = updatedValue + (originalValue - updatedValue) * animationValue;
                    }
                    else
                        sunburstItem.Value = GetValidDouble(item, binding) * animationValue;
                }
            }
            else
            {
                // With one name field the node is a leaf: no child collection is read at this
                // level.
                sunburstItem.NameField = bindingName.First();
                sunburstItem.Name = DataUtils.GetValue(item, sunburstItem.NameField) as string;
                if (isReplace)
                {
                    double originalValue = GetValidDouble(originalItem, binding);
                    double updatedValue = GetValidDouble(item, binding);
                    sunburstItem.Value = updatedValue + (originalValue - updatedValue) * animationValue;
                }
                else
                    sunburstItem.Value = GetValidDouble(item, binding) * animationValue;
            }
            return sunburstItem;
        }
        #region flatitems
        /// <summary>
        /// Inserts each flat record into one shared root. Only the record at position startIndex
        /// uses animationValue, isReplace and originalItem; all others, and every record when
        /// startIndex is -1, keep full value.
        /// </summary>
        public static List<SunburstItem> ParseFlatItems(object itemsSource, string binding, List<string> bindingName, double animationValue, int startIndex, bool isReplace, object originalItem = null)
        {
            var root = new List<SunburstItem>();
            int index = -1;
            (itemsSource as IEnumerable)?.Cast<object>().ToList().ForEach(item =>
            {
                if (startIndex == -1)
                {
                    ParseFlatItem(root, item, binding, bindingName, 1, false);
                }
                else
                {
                    if (++index == startIndex)
                        ParseFlatItem(root, item, binding, bindingName, animationValue, isReplace, originalItem);
                    else
                        ParseFlatItem(root, item, binding, bindingName, 1, false);
                }
            });

            index = -1;
            return root;
        }
        /// <summary>
        /// Sunburst counterpart of the treemap ParseFlatItem. Here the name is the value's
        /// ToString, so non-string fields work, and a null value gives an empty name rather than
        /// skipping the record. With no name fields at all, each record becomes a leaf with an
        /// empty name.
        /// </summary>
        static void ParseFlatItem(List<SunburstItem> items, object item, string binding, List<string> bindingName, double animationValue, bool isReplace, object originalItem = null)
        {
            var updatedBindingName = Slice(bindingName);
            var bindingNameField = string.Empty;
            var itemName = string.Empty;
            if (updatedBindingName != null && updatedBindingName.Count > 0)
            {
                bindingNameField = Shift(updatedBindingName).Trim();
                var data = DataUtils.GetValue(item, bindingNameField);
                if (data != null)
                {
                    itemName = data.ToString();
                }
            }
            if (itemName == null)
            {
                return;
            }
            // Last level: one leaf per record, with records of the same name not merged.
            if (updatedBindingName.Count == 0)
            {
                double sum = 0d;
                if (isReplace)
                {
                    double originalValue = GetValidDouble(originalItem, binding);
                    double updatedValue = GetValidDouble(item, binding);
                    sum = updatedValue + (originalValue - updatedValue) * animationValue;
                }
                else
                    sum = GetValidDouble(item, binding) * animationValue;
                var lastItem = new SunburstItem
                {
                    Name = itemName,
                    NameField = bindingNameField,
                    Value = sum
                };
                items.Add(lastItem);
                lastItem.OriginalFlatItems.Add(item);
            }
            else
            {
                // Groups match by name as in the treemap; an animated record joining an existing
                // group leaves that group's Value unchanged, and only nodes it creates carry the
                // scaled value.
                var existingItems = items.Where(bi => bi.Name.Equals(itemName));
                SunburstItem newItem;
                if (existingItems.Any())
                    newItem = existingItems.First();
                else
                {
                    double sum = 0d;
                    if (isReplace)
                    {
                        double originalValue = GetValidDouble(originalItem, binding);
                        double updatedValue = GetValidDouble(item, binding);
                        sum = updatedValue + (originalValue - updatedValue) * animationValue;
                    }
                    else
                        sum = GetValidDouble(item, binding) * animationValue;
                    newItem = new SunburstItem
                    {
                        Name = itemName,
                        NameField = bindingNameField,
                        Value = sum
                    };
                    items.Add(newItem);
                }
                newItem.OriginalFlatItems.Add(item);
                if (updatedBindingName != null && updatedBindingName.Count > 0)
                {
                    ParseFlatItem(newItem.Items, item, binding, updatedBindingName, animationValue, isReplace, originalItem);
                }
            }
            return;
        }
        #endregion
        #region group
        /// <summary>
        /// Builds one node per group of the grouped view, one depth per group description, starting
        /// at level 0. Example with two levels: leaf groups whose records hold 2 and 3, and 5, get
        /// Values 5 and 5, and their parent gets 10.
        /// </summary>
        static List<SunburstItem> ParseGroupCV(IEnumerable<object> view, string binding, IReadOnlyList<GroupDescription> groups, int level)
        {
            var root = new List<SunburstItem>();
            var viewList = view.GetEnumerator();
            while ((viewList).MoveNext())
            {
                // Each element of a grouped view is expected to be a group; the cast throws
                // otherwise.
                var group = (IDataCollectionGroup<object, object>)viewList.Current;

                var groupItem = new SunburstItem { Name = group.Group.ToString() };
                 // The group object itself, not its records, is stored as the source item.
                 groupItem.OriginalFlatItems.Add(group);
                // Not the deepest description yet: the group's elements are subgroups, and the
                // node's Value is the sum of theirs.
                if (level + 1 < groups.Count)
                {
                    groupItem.Items = ParseGroupCV(group, binding, groups, level + 1);
                    groupItem.Value = 0d;
                    for (int i = 0; i < groupItem.Items.Count; i++)
                    {
                        groupItem.Value += groupItem.Items[i].Value;
                    }
                }
                else
                {
                    // Deepest level: sum binding over the group's records, with invalid values
                    // counting as 0.
                    var items = group.ToList();
                    for (int i = 0; i < items.Count; i++)
                    {
                        double itemValue = GetValidDouble(items[i], binding);
                        groupItem.Value += itemValue;
                    }
                }
                root.Add(groupItem);
            }
            return root;
        }
        #endregion
        /// <summary>
        /// Returns a shallow copy so Shift can consume it without touching the caller's list, which
        /// is shared by sibling records at the same level; shifting the shared list would strip
        /// fields from the siblings that follow.
        /// </summary>
        static List<string> Slice(List<string> source)
        {
            var target = new List<string>();
            source.ForEach(item =>
            {
                target.Add(item);
            });
            return target;
        }

        /// <summary>
        /// Removes and returns the first entry, changing the list in place; throws on an empty
        /// list, so callers check the count first.
        /// </summary>
        static string Shift(List<string> list)
        {
            var firstItem = list.First();
            list.RemoveAt(0);
            return firstItem;
        }
        #endregion

        /// <summary>
        /// Reads the named property and converts it to a double; whatever DataUtils.IsValid rejects
        /// becomes 0, so such values count as 0 in leaves and sums.
        /// </summary>
        private static double GetValidDouble(object obj, string property)
        {
            var value = DataUtils.ToDouble(DataUtils.GetValue(obj, property));
            if (!DataUtils.IsValid(value))
                return 0;

            return value;
        }
    }
}
