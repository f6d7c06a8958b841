/*
 * Holds grid helpers for binding and selection. ValueTypeConverter lets an edited empty string
 * reach a Nullable<T> source as null. GroupHeaderConverter builds a group row's caption from its
 * group, grouping property and item count. SelectedItemList presents the data items of selected
 * rows as a non-generic list whose add and remove calls change row selection. CustomPropertyInfo
 * gives reflected properties and plain named, typed entries one shape.
 */
using System;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.FlexGrid
{
    // Value Converter for binding cell value with Column.DataType
    // It supports converting empty string to null when binding "Nullable<T>" (T: Enum or any "ValueType").
    internal class ValueTypeConverter : IValueConverter
    {
        // passed through
        object IValueConverter.Convert(object value, Type targetType, object parameter, string language)
        {
            return value;
        }
        // converting empty string to null when binding "Nullable<T>".
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Only for Nullable<T> targets does an empty string become null, so clearing a cell
            // sets the source to null; every other value, including empty strings for non-nullable
            // targets, goes back unchanged.
            if (targetType != null && targetType.IsConstructedGenericType && targetType.GetGenericTypeDefinition() == typeof(System.Nullable<>))
            {
                string str = value as string;
                if (str == String.Empty)
                {
                    return null;
                }
            }
            return value;
        }
    }

    // Value Converter for GroupHeader
    internal class GroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Acts only when the binding parameter is a GroupRow that has a group and the target is
        /// string; otherwise the value is returned as is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var gr = parameter as GroupRow;
            var group = gr != null ? gr.Group : null;
            if (group != null && gr != null && targetType == typeof(string))
            {
                // get group items, grid CV
                var cv = gr.Grid.CollectionView as IC1CollectionView;

                // get description
                object desc = null;
                int count = 0;
                // A CollectionViewGroup supplies its name and item count; any other group uses its
                // Group value and the size of GroupItems.
                var cvg = group as CollectionViewGroup;
                if (cvg != null)
                {
                    desc = cvg.Name;
                    count = cvg.ItemCount;
                }
                else
                {
                    desc = group.Group;
                    count = group.GroupItems.Count; 
                }

                // descriptor and item(s)
                string caption = count == 1 ? "item" : "items";

                // format description
                string sDesc = desc != null ? desc.ToString() : string.Empty;
                // A description whose text is the unset-value marker is shown as empty.
                if (sDesc == "{DependencyProperty.UnsetValue}")
                {
                    sDesc = string.Empty;
                }
                // Looks up the property group description for this row's nesting level, when the
                // view has one; the count is later written with n0, so 1234 shows as 1,234 in
                // cultures with comma grouping.
                var gd = cv != null && gr.Level < cv.GroupDescriptions.Count
                    ? cv.GroupDescriptions[gr.Level] as PropertyGroupDescription
                    : null;
                // Formatting needs a formattable description and a grid column named after the
                // grouping property that has a Format; if ToString throws, the plain text stays.
                if (desc is IFormattable && gd != null && gr.Grid.Columns.Contains(gd.PropertyName))
                {
                    // get column data map
                    var col = gr.Grid.Columns[gd.PropertyName];

                    // format string
                    if (col != null && !string.IsNullOrEmpty(col.Format) && desc is IFormattable)
                    {
                        try
                        {
                            sDesc = ((IFormattable)desc).ToString((string)col.Format, gr.Grid.GetCultureInfo());
                        }
                        catch { }
                    }
                }

                // format header
                return gd != null
                    ? string.Format("{0}: {1} ({2:n0} {3})", TrimBrackets(gd.PropertyName), sDesc, count, caption)
                    : string.Format("{0} ({1:n0} {2})", desc, count, caption);
            }
            return value;
        }

        /// <summary>
        /// Strips one pair of enclosing brackets, so a property path "[Country]" shows as
        /// "Country"; with value "Spain" and one item the header reads "Country: Spain (1 item)".
        /// </summary>
        static string TrimBrackets(string s)
        {
            return s != null && s.StartsWith("[") && s.EndsWith("]")
                ? s.Substring(1, s.Length - 2)
                : s;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return value;
        }
    }

    // Selected Items collection (like StdStyleClasses returned by object model)
    internal class SelectedItemList : System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
    {
        BrateTra _flex;
        System.Collections.Generic.List<object> _list;

        public SelectedItemList(BrateTra flex)
        {
            _flex = flex;
        }

        /// <summary>
        /// Builds the cached list on first use from the data items of selected rows, skipping rows
        /// without one; Add, Remove and Clear reset the cache so the next read rebuilds it.
        /// </summary>
        System.Collections.IList GetList()
        {
            // rebuild list if needed
            if (_list == null)
            {
                _list = new System.Collections.Generic.List<object>();
                foreach (var item in _flex.Rows.Selected)
                {
                    if (item.DataItem != null)
                    {
                        _list.Add(item.DataItem);
                    }
                }
            }

            // return list
            return _list;
        }

        /// <summary>
        /// Selects the first row whose data item equals value and returns that row's index, or -1
        /// when no row holds it; nothing is inserted into the cached list directly.
        /// </summary>
        int System.Collections.IList.Add(object value)
        {
            foreach (Row r in _flex.Rows)
            {
                if (System.Object.Equals(value, r.DataItem))
                {
                    _list = null;
                    r.Selected = true;
                    return r.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Clears the selection by selecting row -1 while keeping the current column span.
        /// </summary>
        void System.Collections.IList.Clear()
        {
            var rng = _flex.Selection;
            _flex.Select(-1, rng.Column, -1, rng.Column2, false);
            _list = null;
        }

        bool System.Collections.IList.Contains(object value)
        {
            return GetList().Contains(value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return GetList().IndexOf(value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reported as fixed-size and read-only; Insert and the indexer setter throw, while Add and
        /// Remove work by changing row selection.
        /// </summary>
        bool System.Collections.IList.IsFixedSize
        {
            get { return true; }
        }

        bool System.Collections.IList.IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Deselects only the first row whose data item equals value; values held by no row are
        /// ignored.
        /// </summary>
        void System.Collections.IList.Remove(object value)
        {
            foreach (Row r in _flex.Rows)
            {
                if (System.Object.Equals(value, r.DataItem))
                {
                    _list = null;
                    r.Selected = false;
                    break;
                }
            }
        }

        /// <summary>
        /// The index refers to the cached list of selected items; it is mapped to its item, which
        /// is then deselected through Remove.
        /// </summary>
        void System.Collections.IList.RemoveAt(int index)
        {
            var list = GetList();
            ((System.Collections.IList)this).Remove(list[index]);
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return GetList()[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            GetList().CopyTo(array, index);
        }

        int System.Collections.ICollection.Count
        {
            get { return GetList().Count; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return GetList().IsSynchronized; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return GetList().SyncRoot; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetList().GetEnumerator();
        }
    }

    // helper class to abstract PropertyInfo and cached DynamicObject "properties"
    internal class CustomPropertyInfo
    {
        string _name, _displayName;
        Type _type;
        bool _isReadOnly;
        System.Reflection.PropertyInfo _pi;

        /// <summary>
        /// Copies name, type and writability from a reflected property; the display name stays
        /// null, so DisplayName falls back to the name.
        /// </summary>
        public CustomPropertyInfo(System.Reflection.PropertyInfo pi)
        {
            _pi = pi;
            _name = pi.Name;
            _type = pi.PropertyType;
            _isReadOnly = !pi.CanWrite;
        }

        /// <summary>
        /// Describes an entry that has no reflected property, so PropertyInfo returns null for it.
        /// </summary>
        public CustomPropertyInfo(string name, string displayName, 
            Type type, bool isReadOnly)
        {
            _name = name;
            _displayName = displayName;
            _type = type;
            _isReadOnly = isReadOnly;
        }

        public System.Reflection.PropertyInfo PropertyInfo
        {
            get { return _pi; }
        }
        
        public string Name
        {
            get { return _name; }
        }
        
        public string DisplayName
        {
            get { return _displayName ?? _name; }
        }
        
        public Type PropertyType
        {
            get { return _type; }
        }
        
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }
    }

}
