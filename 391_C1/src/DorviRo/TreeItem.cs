/*
 * Node of the tree built by HierarchicalUtils, holding a name and value, child nodes, a parent
 * link and the source objects behind it. RootIndex and IsSelected push their values down to the
 * node's descendants.
 */
using System;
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

        /// <summary>
        /// Set by the child-path parser; the flat and grouped parsers leave it null.
        /// </summary>
        public TreeItem ParentItem { get; set; }

        /// <summary>
        /// Setting it reaches every descendant, because each child's setter repeats the step for
        /// its own Items.
        /// </summary>
        public int RootIndex
        {
            get
            {
                return _rootIndex;
            }
            set
            {
                _rootIndex = value;
                Items.ForEach((val) => { val.RootIndex = _rootIndex; });
            }
        }

        public int Index { get; set; }

        /// <summary>
        /// Only true cascades, so clearing a node leaves its descendants selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                if (_isSelected)
                {
                    Items.ForEach((val) => { val.IsSelected = true; });
                }
            }
        }

        public bool HasItems
        {
            get
            {
                return Items.Any();
            }
        }

        /// <summary>
        /// Set only by the child-path parser; OriginalFlatItems is filled by the flat and grouped
        /// parsers instead.
        /// </summary>
        public object OriginalItem { get; set; }

        public List<object> OriginalFlatItems { get; set; }
    }
}
