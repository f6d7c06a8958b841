/*
 * Turns an items source into a tree of TreeItem nodes by one of three routes, chosen in
 * ParseDataToHierarchical. Collection views with groups become one node per group, sources given
 * child paths are walked down their nested child collections, and flat sources are grouped on
 * successive name fields. Names come from group keys or from name properties read through
 * DataUtils.GetValue, and values from the binding property through GetValidDouble. The
 * comma-separated name and path lists are consumed one entry per level: Slice copies a list and
 * Shift takes its head, so each sibling still sees the caller's list intact.
 */
namespace DorviRo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using Windows.UI.Xaml.Data;

    internal class HierarchicalUtils
    {
        /// <summary>
        /// bindingName and childItemsPath are comma-separated lists with one entry per tree level.
        /// A collection view with at least one group takes precedence and ignores both lists.
        /// Without a child path the source is read as flat rows; for example, bindingName
        /// "Region,Product" gives Region nodes with Product children.
        /// </summary>
        public static List<TreeItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
        {
            List<TreeItem> items = new List<TreeItem>();
            List<string> binds = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(new[] { ',' }).ToList();

            ICollectionView cv = itemsSource as ICollectionView;
            if (cv != null && cv.CollectionGroups.Count > 0)
            {
                return ParseGroupCV(cv, binding);
            }

            // deal with non collectionview data
            if(!string.IsNullOrEmpty(childItemsPath))
            {
                List<string> paths = childItemsPath.Split(new[] { ',' }).ToList();
                items = ParseItems(itemsSource, binding, binds, paths);
            }
            else
            {
                items = ParseFlatItems(itemsSource, binding, binds);
            }
            return items;
        }

        /// <summary>
        /// Each top-level group becomes one root node, and ParseGroup handles its subgroups
        /// recursively.
        /// </summary>
        public static List<TreeItem> ParseGroupCV(ICollectionView view, string binding)
        {
            List<TreeItem> items = new List<TreeItem>();
            var groupItems = view.CollectionGroups;
            for (int i = 0; i < groupItems.Count; i++)
            {
                var group = groupItems[i] as C1.Xaml.CollectionViewGroup;
                items.Add(ParseGroup(group, binding));
            }
            return items;
        }

        /// <summary>
        /// Nodes are named from the group key and gather every underlying item in
        /// OriginalFlatItems. Value is read only from data items, so a node whose subgroups all
        /// have names keeps Value 0.
        /// </summary>
        public static TreeItem ParseGroup(C1.Xaml.CollectionViewGroup group, string binding)
        {
            TreeItem item = new TreeItem() { Name = group.Name.ToString() };
            if (group.Items.Count > 0 && group.Items[0] is C1.Xaml.CollectionViewGroup)
            {
                foreach (var g in group.Items)
                {
                    C1.Xaml.CollectionViewGroup gp = g as C1.Xaml.CollectionViewGroup;
                    // A subgroup without a name adds no child node. Its first bottom-level item
                    // supplies this node's value instead, and a later unnamed subgroup overwrites
                    // that value.
                    if (gp != null && gp.Name == null)
                    {
                        var obj = ParseGroupWithNullableName(gp, binding);
                        item.Value = GetValidDouble(obj, binding);
                        item.OriginalFlatItems.Add(obj);
                        continue;
                    }
                    TreeItem tempItem = ParseGroup(gp, binding);
                    item.Items.Add(tempItem);
                    item.OriginalFlatItems.AddRange(tempItem.OriginalFlatItems);
                }
            }
            else
            {
                // In a bottom-level group only the first item is read, both for Value and for
                // OriginalFlatItems.
                var obj = group.Items[0];
                item.Value = GetValidDouble(obj, binding);
                item.OriginalFlatItems.Add(obj);
            }
            return item;
        }

        /// <summary>
        /// Descends through first items until it reaches a bottom-level group, then returns that
        /// group's first data item.
        /// </summary>
        static private object ParseGroupWithNullableName(C1.Xaml.CollectionViewGroup group, string binding)
        {
            if (group.IsBottomLevel)
            {
                return group.Items[0];
            }
            return ParseGroupWithNullableName(group.Items[0] as C1.Xaml.CollectionViewGroup, binding);
        }

        /// <summary>
        /// Rows are merged into the list as they are read, so a later row with a name already seen
        /// joins the existing node. A source that is not IEnumerable gives an empty list.
        /// </summary>
        public static List<TreeItem> ParseFlatItems(object itemsSource, string binding, List<string> bindingName)
        {
            List<TreeItem> items = new List<TreeItem>();
            IEnumerable source = itemsSource as IEnumerable;
            if (source != null)
            {
                foreach (var item in source)
                {
                    ParseFlatItem(items, item, binding, bindingName);
                }
            }
            return items;
        }

        /// <summary>
        /// parentItem is passed only from the multi-name branch of ParseItem; the other branch
        /// assigns parents after this call returns.
        /// </summary>
        static private List<TreeItem> ParseItems(object itemsSource, string binding, List<string> bindingName, List<string> childItemsPath, TreeItem parentItem = null)
        {
            List<TreeItem> items = new List<TreeItem>();
            IEnumerable source = itemsSource as IEnumerable;
            if (source != null)
            {
                foreach (var item in source)
                {
                    TreeItem treeItem = ParseItem(item, binding, bindingName, childItemsPath);
                    if(parentItem != null)
                    {
                        treeItem.ParentItem = parentItem;
                    }
                    items.Add(treeItem);
                }
            }
            return items;
        }

        static private TreeItem ParseItem(object item, string binding, List<string> bindingName, List<string> childItemsPath)
        {
            TreeItem treeItem = new TreeItem() { OriginalItem = item };
            List<string> nextChildrenPaths;
            string curPath = string.Empty;
            curPath = childItemsPath.First();    //pick up first path as childItemsPath
             
            // With several paths, the first one is used at this level and the rest go to the
            // children. A single path is reused at every depth, so uniformly self-nesting data
            // needs only one entry.
            if (childItemsPath.Count > 1)
            {
                nextChildrenPaths = Slice(childItemsPath);
                curPath = Shift(nextChildrenPaths);
            }
            else
            {
                nextChildrenPaths = childItemsPath;
                curPath = childItemsPath.First();
            }

            // more than 1 bindingName
            if (bindingName.Count > 1)
            {
                List<string> nextBinds = Slice(bindingName);
                string tempBindName = Shift(nextBinds);
                treeItem.NameField = tempBindName;
                treeItem.Name = DataUtils.GetValue(item, tempBindName) as string;
                var childItems = DataUtils.GetValue(item, curPath);

                if(nextBinds.Count == 0)
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
                else if (childItems is IEnumerable && !(childItems is string))
                {
                    IEnumerable children = childItems as IEnumerable;
                    if (children.GetEnumerator().MoveNext())
                    {
                        treeItem.Items = ParseItems(children, binding, nextBinds, nextChildrenPaths, treeItem);
                    }
                    else
                    {
                        treeItem.Value = GetValidDouble(item, binding);
                    }
                }
                else
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
            }
            else
            {
                // With zero or one name field, the same field (if any) names every deeper level,
                // because bindingName is passed down unchanged.
                if (bindingName.Count > 0)
                {
                    treeItem.NameField = bindingName.First();
                    treeItem.Name = DataUtils.GetValue(item, treeItem.NameField) as string;
                }
                IEnumerable children = DataUtils.GetValue(item, curPath) as IEnumerable;
                // Only nodes without children read Value, so inner nodes keep 0.
                if (children != null && children.GetEnumerator().MoveNext())
                {
                    treeItem.Items = ParseItems(children, binding, bindingName, nextChildrenPaths);
                }
                else
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
                // ensure that child items have the `ParentItem` property
                foreach ( var child in treeItem.Items)
                {
                    child.ParentItem = treeItem;
                }
            };
            return treeItem;
        }

        /// <summary>
        /// Places one flat row into the tree, one level per name field. A row whose name field does
        /// not yield a string is dropped at that level and at every level below it. Example: names
        /// Region,Product with rows (East,A,5) and (East,B,3) give one East node with Value 5,
        /// taken from the first row. It has children A=5 and B=3, and both rows sit in East's
        /// OriginalFlatItems.
        /// </summary>
        static private void ParseFlatItem(List<TreeItem> items, object item, string binding, List<string> bindingName)
        {
            if (bindingName.Count == 0) { return; }
            // Copying before Shift keeps bindingName intact for the next row, which is parsed with
            // the same list.
            var nextBinds = Slice(bindingName);
            string curBind = Shift(nextBinds).Trim();
            string itemName = DataUtils.GetValue(item, curBind) as string;
            if (itemName == null) { return; }
            TreeItem treeItem;

            // At the last level every row becomes its own leaf, even when names repeat; rows are
            // merged only at the upper levels.
            if (nextBinds.Count == 0)
            {
                treeItem = new TreeItem() { Name = itemName, NameField = curBind, Value = GetValidDouble(item, binding) };
                items.Add(treeItem);
                treeItem.OriginalFlatItems.Add(item);
                return;
            }

            // Matching uses string.Equals, so it is exact and case-sensitive, and the first
            // sibling with that name is taken.
            var tempItems = from bi in items where bi.Name.Equals(itemName) select bi;
            if (tempItems.Any())
            {
                treeItem = tempItems.First();
            }
            else
            {
                treeItem = new TreeItem() { Name = itemName, NameField = curBind, Value = GetValidDouble(item, binding) };
                items.Add(treeItem);
            }
            treeItem.OriginalFlatItems.Add(item);
            ParseFlatItem(treeItem.Items, item, binding, nextBinds);
        }

        /// <summary>
        /// A shallow copy lets Shift consume the head without changing the list the caller is still
        /// using.
        /// </summary>
        static private List<string> Slice(List<string> source)
        {
            List<string> target = new List<string>();
            source.ForEach((item) => { target.Add(item); });
            return target;
        }

        /// <summary>
        /// Removes and returns the first entry. First throws on an empty list, so every caller
        /// shifts only lists it has checked are non-empty.
        /// </summary>
        static private string Shift(List<string> list)
        {
            string val = list.First();
            list.RemoveAt(0);
            return val;
        }

        /// <summary>
        /// An empty property name and any number rejected by DataUtils.IsValid both yield 0, so
        /// Value never holds a number IsValid refuses.
        /// </summary>
        static private double GetValidDouble(object obj, string property)
        {
            if (string.IsNullOrEmpty(property))
            {
                return 0;
            }
            var val = DataUtils.GetValue(obj, property);
            double number = DataUtils.ToDouble(val);
            if (!DataUtils.IsValid(number))
            {
                return 0;
            }
            return number;
        }
    }
}
