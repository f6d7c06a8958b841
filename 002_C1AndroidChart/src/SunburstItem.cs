/*
 * Node of a sunburst tree: a name with the field it came from, a value, child nodes, a parent link
 * and the source records it was built from. Items and OriginalFlatItems start empty so callers can
 * add without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Chart
{
    internal class SunburstItem
    {
        public SunburstItem()
        {
            Items = new List<SunburstItem>();
            OriginalFlatItems = new List<object>();
        }
        private bool _isSelected;
        private int _rootIndex;
        public string Name { get; set; }
        public double Value { get; set; }
        public List<SunburstItem> Items { get; set; }
        public string NameField { get; set; }
        public SunburstItem ParentItem { get; set; }

        /// <summary>
        /// Setting RootIndex copies it down the whole current subtree, since each child's setter
        /// repeats the push; children added later are not updated.
        /// </summary>
        public int RootIndex { get { return _rootIndex; } set { _rootIndex = value; Items.ForEach(val => val.RootIndex = _rootIndex); } }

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
                // Selecting cascades to all descendants; deselecting leaves them selected.
                if (_isSelected)
                {
                    Items.ForEach(val => val.IsSelected = true);
                }
            }
        }
        public bool HasItems => Items.Any();
        public object OriginalItem { get; set; }
        public List<object> OriginalFlatItems { get; set; }
    }
}
