// Written from their callers (241's C1TreeViewItem): where an item stands among its siblings (which line it draws)
// and how the tree view scrolls a selected item into view.
namespace C1.WPF.TreeView
{
    /// <summary>Where an item stands among its siblings, which decides the connecting line it draws.</summary>
    internal enum ItemPosition
    {
        /// <summary>An item with siblings after it.</summary>
        Normal,

        /// <summary>The last of its siblings.</summary>
        Last,

        /// <summary>The first top-level item of several.</summary>
        Root,

        /// <summary>The only top-level item.</summary>
        Exclusive,
    }

    /// <summary>Along which axes the tree view scrolls to show the item that gets the focus.</summary>
    public enum AutoScrollMode
    {
        None,
        VetricalOnly,
        Both,
    }
}
