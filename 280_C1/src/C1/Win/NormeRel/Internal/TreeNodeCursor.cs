/*
 * Tracks an insertion point in a TreeView: a node collection, an index in it and a level counted
 * from 1. The first constructor starts just after the selected node among its siblings, or at the
 * end of the root list when nothing is selected. SetLevel then moves the point up to the roots or
 * down into the current node's children.
 */
namespace C1.Win.NormeRel.Internal
{
    using System.Windows.Forms;

    internal class TreeNodeCursor
    {
        protected int Level;
        protected int Index2;
        protected TreeView TreeView;
        protected TreeNode CurrentNode;
        protected TreeNodeCollection CurrentNodes;
        public TreeNodeCursor(TreeView treeView)
        {
            this.Level = 1;
            this.TreeView = treeView;
            this.CurrentNodes = this.TreeView.Nodes;
            this.Index2 = this.CurrentNodes.Count;
            this.CurrentNode = treeView.SelectedNode;
            if (this.CurrentNode != null)
            {
                this.Index2 = this.CurrentNode.Index + 1;
                // TreeNode.Level counts from 0 at the roots, so the cursor's level is one higher:
                // a root node gives 1.
                this.Level = this.CurrentNode.Level + 1;
                if (this.CurrentNode.Parent != null)
                {
                    this.CurrentNodes = this.CurrentNode.Parent.Nodes;
                }
            }
        }

        public TreeNodeCursor(TreeView treeView, int level, TreeNodeCollection nodes, int index)
        {
            this.TreeView = treeView;
            this.Level = level;
            this.CurrentNodes = nodes;
            this.Index2 = index;
        }

        /// <summary>
        /// Level 0 means the end of the root list, stored as level 1. A smaller level, when there
        /// is a current node, goes just after that node's top-level ancestor, however many levels
        /// are skipped. A larger level goes to the end of the current node's children. Otherwise
        /// only the level is stored. That is always the case after the second constructor, which
        /// sets no current node.
        /// </summary>
        public void SetLevel(int level)
        {
            if (level == 0)
            {
                level = 1;
                this.CurrentNodes = this.TreeView.Nodes;
                this.Index2 = this.CurrentNodes.Count;
            }
            else if ((this.CurrentNode != null) && (level < this.Level))
            {
                TreeNode parent = this.CurrentNode;
                while (parent.Parent != null)
                {
                    parent = parent.Parent;
                }
                this.Index2 = parent.Index + 1;
                this.CurrentNodes = this.TreeView.Nodes;
            }
            else if ((this.CurrentNode != null) && (level > this.Level))
            {
                this.CurrentNodes = this.CurrentNode.Nodes;
                this.Index2 = this.CurrentNodes.Count;
            }
            this.Level = level;
        }

        public int Index
        {
            get
            {
                return this.Index2;
            }
            set
            {
                this.Index2 = value;
            }
        }

        public int Level2
        {
            get
            {
                return this.Level;
            }
        }

        public TreeNodeCollection Nodes
        {
            get
            {
                return this.CurrentNodes;
            }
        }
    }
}
