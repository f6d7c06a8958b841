// Written from the callers (TreeModel, the collections, the search services): the tree view's enumerations, its
// event argument types and their handlers, which stand in no part.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    /// <summary>How many nodes may be selected at once (TreeModel.CheckSelectedMode).</summary>
    public enum C1TreeViewSelectionMode
    {
        None,
        Single,
        Multi,
        MultiSibling,
        /// <summary>As a list box (the data filter's property list): a pick replaces the selection, the modifier key adds.</summary>
        List
    }

    /// <summary>The key that adds a node to the selection.</summary>
    public enum SelectionModifier
    {
        Ctrl,
        Shift,
        /// <summary>One node, or more while Ctrl is held (the data filter's property list).</summary>
        OneOrMoreWithCtrlKey
    }

    /// <summary>How a cell edit starts.</summary>
    public enum C1TreeViewEditMode
    {
        Normal,
        DoubleClick
    }

    /// <summary>How the search services compare a node's text with the value sought.</summary>
    public enum ComparisonType
    {
        Equal,
        StartsWith,
        Contains
    }

    /// <summary>OneWay only fills the tree from the data; TwoWay also writes the tree's edits back.</summary>
    public enum BindingMode
    {
        OneWay,
        TwoWay
    }

    /// <summary>What changed in the tree (TreeModel.OnTreeChanged).</summary>
    public enum C1TreeViewChangedAction
    {
        AddedNode,
        InsertedNode,
        RemovedNode,
        MovedNode,
        ClearedNode,
        NodeChanged,
        AddedColunm,
        InsertColumn,
        RemovedColumn,
        Reset,
        Invalidate,
        UpdateCheckBoxes,
        UpdateImages,
        UpdateStyleNode,
        UpdateColumnHeader,
        ExpandedNode
    }

    public class C1TreeViewEventArgs : EventArgs
    {
        public C1TreeViewEventArgs(C1TreeNode node)
        {
            Node = node;
        }

        public C1TreeNode Node { get; private set; }
    }

    public class C1TreeViewCancelEventArgs : CancelEventArgs
    {
        public C1TreeViewCancelEventArgs(C1TreeNode node)
        {
            Node = node;
        }

        public C1TreeNode Node { get; private set; }
    }

    public class C1TreeViewChangedEventArgs : EventArgs
    {
        public C1TreeViewChangedAction Action { get; set; }
        public C1TreeNode Node { get; set; }
        public C1TreeNode ParentNode { get; set; }
        public C1TreeNode[] NodeChilds { get; set; }
        public C1TreeColumn Column { get; set; }
        public int NewIndex { get; set; }
        public int OldIndex { get; set; }
    }

    public class C1TreeViewNodeCellEventArgs : EventArgs
    {
        public C1TreeNode Node { get; set; }
        public int ColumnIndex { get; set; }
    }

    public class C1TreeViewNodeCellCancelEventArgs : CancelEventArgs
    {
        public C1TreeNode Node { get; set; }
        public int ColumnIndex { get; set; }
    }

    public class C1TreeViewToolTipTextEventArgs : C1TreeViewNodeCellEventArgs
    {
        public string ToolTipText { get; set; }
    }

    public class C1TreeViewItemDragEventArgs : EventArgs
    {
        public C1TreeNode Node { get; set; }
        public MouseButtons Button { get; set; }
    }

    public class C1TreeViewNodeSellaRexsEventArgs : EventArgs
    {
        public C1TreeNode Node { get; set; }
        public int ColumnIndex { get; set; }
        public TreeNodeSellaRexs NodeSellaRexs { get; set; }
    }

    public class C1TreeViewNodeStylesEventArgs : EventArgs
    {
        public C1TreeNode Node { get; set; }
        public TreeNodeSellaRexs NodeStyles { get; set; }
    }

    public delegate void C1TreeViewEventHandler(object sender, C1TreeViewEventArgs e);
    public delegate void C1TreeViewCancelEventHandler(object sender, C1TreeViewCancelEventArgs e);
    public delegate void C1TreeViewChangedEventHandler(object sender, C1TreeViewChangedEventArgs e);
    public delegate void C1TreeViewNodeCellEventHandler(object sender, C1TreeViewNodeCellEventArgs e);
    public delegate void C1TreeViewNodeCellCancelEventHandler(object sender, C1TreeViewNodeCellCancelEventArgs e);
    public delegate void C1TreeViewToolTipTextEventHandler(object sender, C1TreeViewToolTipTextEventArgs e);
    public delegate void C1TreeViewItemDragEventHandler(object sender, C1TreeViewItemDragEventArgs e);
    public delegate void C1TreeViewNodeSellaRexsEventHandler(object sender, C1TreeViewNodeSellaRexsEventArgs e);
    public delegate void C1TreeViewNodeStylesEventHandler(object sender, C1TreeViewNodeStylesEventArgs e);
}
