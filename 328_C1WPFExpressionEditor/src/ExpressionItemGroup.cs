/*
 * Holds a named tree of expression items, where each group keeps its own item list and a list of
 * child groups that Add fills.
 */
using C1.ExpressionEditor.Engine;
using System.Collections.Generic;

namespace C1.WPF.ExpressionEditor
{
    internal class ExpressionItemGroup
    {
        public ExpressionItemGroup(string groupName)
        {
            GroupName = groupName;
            SubGroups = new List<ExpressionItemGroup>();
            Items = new List<ExpressionItem>() ;
        }
        /// <summary>
        /// Stores the caller's list itself rather than a copy, so later changes to that list show
        /// in Items.
        /// </summary>
        public ExpressionItemGroup(string groupName,List<ExpressionItem> items)
        {
            GroupName = groupName;
            SubGroups = new List<ExpressionItemGroup>();
            Items = items;
        }
        public string GroupName { get; set; }
        public List<ExpressionItemGroup> SubGroups { get; set; }
        public List<ExpressionItem> Items { get; set; }



        public void Add(string subGroup,List<ExpressionItem> items)
        {
            // The initializer replaces the empty list made by the one-argument constructor with
            // the given list.
            SubGroups.Add(new ExpressionItemGroup(subGroup) { Items = items });
        }
    }
}
