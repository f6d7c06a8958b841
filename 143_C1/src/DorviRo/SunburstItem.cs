/*
 * A tree node with a name, a value, child items, a parent link and the source objects it came
 * from. Setting RootIndex on a node pushes the value down through every descendant, and selecting
 * a node selects its whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    internal class SunburstItem
    {
        private bool _isSelected = false;
        private int _rootIndex;
        public SunburstItem()
        {
            this.Items = new List<SunburstItem>();
            this.OriginalFlatItems = new List<object>();
        }

        public string Name { get; set; }
        public double Value { get; set; }
        public List<SunburstItem> Items { get; set; }
        public string NameField { get; set; }
        public SunburstItem ParentItem { get; set; }

        public int RootIndex
        {
            get
            {
                return _rootIndex;
            }
            set
            {
                _rootIndex = value;
                // Each child's own setter repeats this, so setting 2 on a root gives every node
                // below it RootIndex 2.
                this.Items.ForEach(val => val.RootIndex = _rootIndex);
            }
        }
        public int Index { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Only true cascades; setting false clears this node alone and leaves its children
                // as they were.
                if (_isSelected)
                {
                    this.Items.ForEach(val => val.IsSelected = true);
                }
            }
        }
        public bool HasItems
        {
            get
            {
                return this.Items.Any();
            }
        }

        public object OriginalItem
        {
            get;
            set;
        }

        public List<object> OriginalFlatItems { get; set; }
    }
}
