/*
 * Searches the tree's nodes for text in one column and reveals the matches. For each search it
 * collapses the tree, expands the ancestors of each hit and selects it. Two strategies share the
 * same base. One collects every match in pre-order and, in multi-select mode, selects all of them.
 * The other stops at the first match it finds, searching depth-first or breadth-first. Both
 * compare cell text through the base's IsEquals and reveal nodes through ShowNode, so
 * ComparisonType takes effect for the next Search call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.TreeView
{
    #region SearchService

    internal class AllSearchService : BaseSearchService
    {
        /// <summary>
        /// Rebuilt on every Search call. It holds matches in pre-order: a parent before its
        /// children, and siblings in collection order.
        /// </summary>
        private List<C1TreeNode> _goals;

        public AllSearchService(TreeModel tree)
            : base(tree)
        {
        }

        public override bool Search(string value, int columnIndex = 0)
        {
            _goals = new List<C1TreeNode>();
            foreach (C1TreeNode item in TreeModel.Nodes) 
            {
                Search(item, value, columnIndex);
            }
            
            if (_goals.Count > 0)
            {
                // Nothing is changed when there is no match. Otherwise the current selection is
                // cleared first. In single mode only the first match in pre-order is selected.
                TreeModel.BeginUpdate();
                TreeModel.CollapseAll();
                foreach (C1TreeNode node in TreeModel.SelectedNodes)
                {
                    node.Selected = false;
                }

                if (TreeModel.SelectionMode == C1TreeViewSelectionMode.Multi)
                {
                    foreach (var node in _goals)
                    {
                        node.Selected = true;
                        ShowNode(node);
                    }
                }
                else
                {
                    _goals.First().Selected = true;
                    ShowNode(_goals.First());
                }

                TreeModel.EndUpdate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recursive pre-order walk: the node itself is tested before any of its children, which
        /// sets the order of _goals.
        /// </summary>
        private void Search(C1TreeNode parentNode, string value, int columnIndex)
        {
            if (IsEquals(parentNode.GetValue(columnIndex).ToString(), value))
            {
                _goals.Add(parentNode);
            }
            foreach (C1TreeNode node in parentNode.Nodes)
            {
                Search(node, value, columnIndex);
            }
        }
    }

    internal class AutoSearchService : BaseSearchService
    {
        /// <summary>
        /// True gives a depth-first pre-order search and false gives a level-order one. Each
        /// returns the first hit in its own order, so the two can differ. In DFS, a match deep
        /// under the first root beats a root-level match further down the list; in BFS the
        /// root-level match wins.
        /// </summary>
        public bool DFS { get; set; } = true;
        private C1TreeNode _goal = null;

        public AutoSearchService(TreeModel tree)
            : base(tree)
        {
        }

        #region DFS Search

        public override bool Search(string value, int columnIndex = 0)
        {
            _goal = null;
            if (DFS)
            {
                DfsSearch(TreeModel.Nodes, value, columnIndex);
            }
            else
            {
                BfsSearch(TreeModel.Nodes, value, columnIndex);
            }

            // The tree is collapsed even when nothing matched. ShowNode ignores null, so the
            // result is false with a collapsed tree.
            TreeModel.CollapseAll();
            ShowNode(_goal);
            return _goal != null;
        }

        private void DfsSearch(C1TreeNodeCollection nodes, string value, int columnIndex)
        {
            foreach (C1TreeNode node in nodes)
            {
                // Once a deeper recursion has set _goal, this check ends the remaining sibling
                // loops on the way back up.
                if (_goal != null)
                {
                    return;
                }

                if (IsEquals(node.GetValue(columnIndex).ToString(), value))
                {
                    _goal = node;
                    return;
                }

                DfsSearch(node.Nodes, value, columnIndex);
            }
        }

        #endregion

        #region BFS Search

        private void BfsSearch(C1TreeNodeCollection nodes, string value, int columnIndex)
        {
            // The queue is seeded with every root node, so all nodes of one depth are tested
            // before any deeper node.
            var queue = new Queue<C1TreeNode>(nodes);
            while (queue.Count > 0)
            {
                var node = queue.Dequeue();
                if (IsEquals(node.GetValue(columnIndex).ToString(), value))
                {
                    _goal = node;
                    return;
                }
                foreach (C1TreeNode childNode in node.Nodes)
                {
                    queue.Enqueue(childNode);
                }
            }
        }

        #endregion
    }
    #endregion

    #region BaseSearchServiceBase

    internal abstract class BaseSearchService
    {
        /// <summary>
        /// Default is a case-insensitive prefix match.
        /// </summary>
        public ComparisonType ComparisonType { get; set; } = ComparisonType.StartsWith;

        public BaseSearchService(TreeModel tree)
        {
            TreeModel = tree;
        }

        protected TreeModel TreeModel { get; }

        public abstract bool Search(string value, int columnIndex = 0);

        #region protected method

        /// <summary>
        /// StartsWith and the fallback whole-string equality ignore case under the invariant
        /// culture. Contains uses string.Contains, which is ordinal and therefore case-sensitive.
        /// Any ComparisonType other than StartsWith or Contains falls through to equality.
        /// </summary>
        protected bool IsEquals(string source, string sub)
        {
            switch (ComparisonType)
            {
                case ComparisonType.StartsWith:
                    return source.StartsWith(sub, StringComparison.InvariantCultureIgnoreCase);
                case ComparisonType.Contains:
                    return source.Contains(sub);
            }
            return source.Equals(sub, StringComparison.InvariantCultureIgnoreCase);
        }

        protected void ShowNode(C1TreeNode node)
        {
            if (node != null)
            {
                // Walks the ancestor chain through each collection's owning node and expands every
                // ancestor, up to the root collection whose Parent is null.
                var parentNodes = node.ParentCollection;
                while (parentNodes.Parent != null)
                {
                    parentNodes.Parent.Expand(false);
                    parentNodes = parentNodes.Parent.ParentCollection;
                }
                node.Selected = true;
            }
        }

        #endregion
    }
    #endregion
}
