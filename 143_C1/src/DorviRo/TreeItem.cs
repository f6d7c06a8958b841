/*
 * Node of a named, valued tree with child items, a parent link, a position index and a link back
 * to the source item. Setting RootIndex, or setting IsSelected to true, passes that value down
 * through every descendant.
 */
using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    internal class TreeItem
    {
        private bool _isSelected;
        private int _rootIndex;

        public TreeItem()
        {
            Items = new List<TreeItem>();
            OriginalFlatItems = new List<object>();
        }

        public string Name { get; set; }

        public double Value { get; set; }

        public List<TreeItem> Items { get; set; }

        public string NameField { get; set; }

        public TreeItem ParentItem { get; set; }

        public int RootIndex
        {
            get { return _rootIndex; }
            // The assignment recurses through the child setters, so the whole subtree gets the
            // same root index.
            set
            {
                _rootIndex = value;
                Items.ForEach(item => item.RootIndex = _rootIndex);
            }
        }

        public int Index { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            // Only true is passed down to the children; clearing the flag leaves the descendants
            // as they are.
            set
            {
                _isSelected = value;
                if (_isSelected)
                {
                    Items.ForEach(item => item.IsSelected = true);
                }
            }
        }

        public bool HasItems
        {
            get { return Items.Any(); }
        }

        public object OriginalItem { get; set; }

        public List<object> OriginalFlatItems { get; set; }
    }
}
