using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// Builds the tree of a hierarchical chart (treemap, sunburst) from its bound data, for Windows Forms (the XAML
    /// version also reads grouped collection views, which a Windows Forms data source does not have). With
    /// childItemsPath (comma separated, one a level, the last reused below) each item is a node and its children
    /// are read from that property; else the rows are flat and bindingName (comma separated) names one level each:
    /// rows sharing a name at a level share a node, and each row makes a leaf at the last level. Node names come
    /// from bindingName, leaf values from binding (0 for none or an invalid number). Written from its callers
    /// (TreeMapRenderer, SunburstRenderer).
    /// </summary>
    internal class HierarchicalUtils
    {
        public static List<TreeItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
        {
            var names = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(',').Select(s => s.Trim()).ToList();
            var source = itemsSource as IEnumerable;
            if (source == null && itemsSource is IListSource)
                source = ((IListSource)itemsSource).GetList();
            var items = new List<TreeItem>();
            if (source == null)
                return items;
            if (!string.IsNullOrEmpty(childItemsPath))
                return ParseItems(source, binding, names, childItemsPath.Split(',').Select(s => s.Trim()).ToList(), null);
            if (names.Count == 0)
                return items;
            foreach (var row in source)
                ParseFlatItem(items, row, binding, names, 0);
            return items;
        }

        private static List<TreeItem> ParseItems(IEnumerable source, string binding, List<string> names, List<string> paths, TreeItem parent)
        {
            var items = new List<TreeItem>();
            foreach (var o in source)
            {
                var item = new TreeItem { OriginalItem = o, ParentItem = parent };
                if (names.Count > 0)
                {
                    item.NameField = names[0];
                    item.Name = DataUtils.GetValue(o, item.NameField) as string;
                }
                // a level past the last name keeps the last name; so does the last path
                var children = DataUtils.GetValue(o, paths[0]) as IEnumerable;
                if (children != null && !(children is string) && children.GetEnumerator().MoveNext())
                    item.Items = ParseItems(children, binding, names.Count > 1 ? names.Skip(1).ToList() : names,
                        paths.Count > 1 ? paths.Skip(1).ToList() : paths, item);
                else
                    item.Value = GetValidDouble(o, binding);
                items.Add(item);
            }
            return items;
        }

        private static void ParseFlatItem(List<TreeItem> items, object row, string binding, List<string> names, int level)
        {
            string field = names[level];
            var name = DataUtils.GetValue(row, field);
            // a row with no name at a level is left out there and below
            if (name == null || name is DBNull)
                return;
            string text = name.ToString();
            TreeItem item = level < names.Count - 1 ? items.FirstOrDefault(i => i.Name == text) : null;
            if (item == null)
            {
                item = new TreeItem { Name = text, NameField = field };
                items.Add(item);
            }
            item.OriginalFlatItems.Add(row);
            if (level == names.Count - 1)
                item.Value = GetValidDouble(row, binding);
            else
            {
                ParseFlatItem(item.Items, row, binding, names, level + 1);
                item.Items.ForEach(c => c.ParentItem = item);
            }
        }

        private static double GetValidDouble(object item, string binding)
        {
            if (string.IsNullOrEmpty(binding))
                return 0;
            double v = DataUtils.ToDouble(DataUtils.GetValue(item, binding));
            return DataUtils.IsValid(v) ? v : 0;
        }
    }
}
