// Written from the callers (the data filter's FilterTreeView: its drag-over and drop handlers): where a dragged node
// lands beside the node under the mouse, which C1TreeView puts in the drag data as the mouse moves over its rows, and
// the test that keeps a node from being dropped into its own subtree. They stand in no part.
namespace C1.Win.TreeView
{
    /// <summary>Where a dropped node goes, beside the node it is dropped on.</summary>
    public enum DragDropPosition
    {
        /// <summary>Not over a node: nothing is dropped.</summary>
        None,
        /// <summary>Before the node, under the same parent (the top quarter of its row).</summary>
        Before,
        /// <summary>After the node, under the same parent (the bottom quarter of its row).</summary>
        After,
        /// <summary>Into the node, as its last child (the middle of its row).</summary>
        Child
    }

    public static class NodeHelper
    {
        /// <summary>Whether <paramref name="parent"/> is <paramref name="node"/> itself or one of its ancestors.</summary>
        public static bool CheckParentRecursively(C1TreeNode node, C1TreeNode parent)
        {
            if (parent == null)
            {
                return false;
            }
            for (C1TreeNode n = node; n != null; n = n.ParentCollection?.Parent)
            {
                if (n == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The drop position for a point <paramref name="y"/> pixels below the top of a row of the given height.</summary>
        internal static DragDropPosition PositionInRow(int y, int height)
        {
            if (height <= 0 || y < 0 || y >= height)
            {
                return DragDropPosition.None;
            }
            if (y < height / 4)
            {
                return DragDropPosition.Before;
            }
            if (y >= height - height / 4)
            {
                return DragDropPosition.After;
            }
            return DragDropPosition.Child;
        }
    }
}
